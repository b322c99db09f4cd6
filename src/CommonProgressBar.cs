/*
 * Shows progress on a filled Image, with an optional label as a percent, as current/max, or as
 * custom text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonProgressBar : MonoBehaviour
{
	[SerializeField]
	Image imgFill;
	[SerializeField]
	Text textProgress;

	public void ShowProgressWithPercent( float percent )
	{
		imgFill.fillAmount = percent;
		if (textProgress)
		{
			// percent is a 0..1 fraction; 0.456 shows 46%.
			textProgress.text = string.Format("{0}%",Mathf.RoundToInt(percent*100));
		}
	}

	public void ShowProgressWithNum ( int current, int max )
	{
		if (max == 0)
		{
			Debug.LogError("max cannot equal zero");
			return;
		}

		// The cast avoids integer division, so 3 of 4 gives 0.75, not 0.
		imgFill.fillAmount = (float)current / max;
		if (textProgress)
		{
			textProgress.text = string.Format("{0}/{1}", current, max);
		}
	}

	public void ShowProgressWithText( float percent, string text )
	{
		imgFill.fillAmount = percent;
		if (textProgress)
		{
			textProgress.text = text;
		}
	}
}
