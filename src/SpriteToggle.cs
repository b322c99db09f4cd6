/*
 * Switches this object's Image between an on sprite and an off sprite through the On property.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteToggle : MonoBehaviour
{
	[SerializeField] private Sprite toggleOn;
	[SerializeField] private Sprite toggleOff;

	private Image image;
	private bool isOn;

	public bool On
	{
		get
		{
			return isOn;
		}
		set
		{
			// Awake must have run first, since image is null before it.
			image.sprite = value ? toggleOn : toggleOff;
			isOn = value;
		}
	}

	void Awake()
	{
		image = GetComponent<Image>();
	}
}
