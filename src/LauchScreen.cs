/*
 * Starts loading the scene named SceneLoading in the background but holds its activation until
 * totalTime seconds have passed, so the switch waits for whichever is later, that delay or the
 * load.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LauchScreen : MonoBehaviour
{
	public float totalTime;
	private AsyncOperation operation;
	void Start()
	{
		StartCoroutine(Lauching());

	}

	IEnumerator Lauching()
	{
		operation = SceneManager.LoadSceneAsync("SceneLoading");
		operation.allowSceneActivation = false;
		yield return new WaitForSeconds(totalTime);
		operation.allowSceneActivation = true;
	}
}
