/*
 * Hides this GameObject and its children on Start, then shows them again after delayTime seconds.
 */
using UnityEngine;

namespace Hugula.Utils
{
	public class Delay : MonoBehaviour
	{

		public float delayTime = 1f;//延迟显示时间

		// Use this for initialization
		void Start ()
		{
				gameObject.SetActiveRecursively (false);
				Invoke ("DelayFunc", delayTime);
		}
		
		void DelayFunc ()
		{
				gameObject.SetActiveRecursively (true);
		}
    }
}
