/*
 * Hides every GameObject in monos on Start, then reactivates each one after the delay at the same
 * index in delay_sceond_list, using one coroutine per object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace Hugula.Utils
{
	public class MultiDelay : MonoBehaviour
	{
		[HideInInspector]
		public List<float> delay_sceond_list;
		[HideInInspector]
		public GameObject[] monos;

		public int Length {
			get {
				if (monos != null)
						return monos.Length;

				return 0;
			}
		}
	
		void Start ()
		{
				// delay_sceond_list needs at least as many entries as monos has. When monos is
				// null, Length is 0 and nothing happens.
				for (int i =Length,j=0; j< i; j++) {
					monos[j].SetActive(false);
					StartCoroutine (DelayFuc (delegate(GameObject go) {
							go.SetActive (true);
					}, monos [j], delay_sceond_list [j]));
				}
		}

		public static IEnumerator DelayFuc (Action<GameObject> action, GameObject go, float delaySeconds)
		{
				yield return new WaitForSeconds (delaySeconds);
				action.Invoke(go);
		}
	}
}
