using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageUVAnimation : MonoBehaviour
{
	public Vector2 speed;

	private Vector2 offset;
	private Image image;

	// Update is called once per frame
	void Update()
	{
		if(image == null)
		{
			image = GetComponent<Image>();
			// The material is shared (the default UI one when none is set), so this image scrolls
			// its own copy and not every Image using it.
			image.material = new Material(image.material);
		}
		offset += Time.deltaTime * speed;
		image.material.mainTextureOffset = offset;
	}
}
