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
		}
		offset += Time.deltaTime * speed;
		// The material is shared unless replaced, so every Image using it scrolls together.
		image.material.mainTextureOffset = offset;
	}
}
