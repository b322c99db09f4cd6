/*
 * Shows a sprite from the inherited array, looked up by name, on this object's Image, falling back
 * to defSprite when no name matches.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageSpritesContainer : SpriteContainer
{
	public Sprite defSprite;
	public bool autoNativeSize;

	private Image ui;

	void Awake()
	{
		GetUI();
	}

	void GetUI()
	{
		ui = GetComponent<Image>();
	}

	public void ShowSprite(string id)
	{
		if(ui == null)
		{
			GetUI();
		}

		Sprite spr = Get(id);

		ui.sprite = spr ? spr : defSprite;
		if(autoNativeSize)
		{
			ui.SetNativeSize();
		}
	}
}
