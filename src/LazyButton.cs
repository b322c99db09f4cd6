/*
 * Each time the object is enabled, the button's target graphic stops taking raycasts for delay
 * seconds, so it cannot be clicked right away.
 */
using UnityEngine;
using UnityEngine.UI;

public class LazyButton : MonoBehaviour
{
	public float delay;
	private Button button;

	void Awake()
	{
		button = GetComponent<Button>();
	}

	void OnEnable()
	{
		button.targetGraphic.raycastTarget = false;
		Invoke("EnableButton",delay);
	}

	void EnableButton()
	{
		button.targetGraphic.raycastTarget = true;
	}
}
