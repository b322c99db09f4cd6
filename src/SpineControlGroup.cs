/*
 * Forwards Play and Stop to each listed SpineControl and gives them consecutive sorting orders.
 */
using UnityEngine;

public class SpineControlGroup : MonoBehaviour 
{
	public SpineControl[] spinControlls;

	public void Play( bool loop )
	{
		foreach ( var spineCtrl in spinControlls )
		{
			spineCtrl.Play(loop);
		}
	}

	public void Stop()
	{
		foreach ( var spineCtrl in spinControlls )
		{
			spineCtrl.Stop();
		}
	}

	public void SetSortingOrder( int order )
	{
		// Example: order 10 with three controls gives 10, 11 and 12, so later entries draw above
		// earlier ones.
		int offset = 0;
		foreach ( var spineCtrl in spinControlls )
		{
			spineCtrl.SetSortingOrder(order+offset);
			offset++;
		}
	}
}
