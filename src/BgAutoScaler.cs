/*
 * Scales a background image uniformly at Start so it covers the screen with a small overscan,
 * unless auto is off, no image is set, or it is already large enough.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgAutoScaler : MonoBehaviour
{
	public Image image;
	public bool auto = true;
	float overscan = 1.02f;
	// Use this for initialization
	void Start ()
	{
		if ( ! auto )
		{
			return;
		}

		if (image == null)
		{
			return;
		}
		int screenW = Screen.width;
		int screenH = Screen.height;
		float imgW = image.rectTransform.rect.width;
		float imgH = image.rectTransform.rect.height;
		Debug.Log ("screen =" + screenW + "x"+ screenH);
		Debug.Log ("image =" + imgW + "x" + imgH);

		if (imgW >= screenW * overscan && imgH >= screenH * overscan)
		{
			return;
		}

		float scaleW = screenW / imgW;
		float scaleH = screenH / imgH;
		float scale = 1;
		// The larger factor is taken so both sides cover. Example: a 1920x1080 screen and a
		// 1280x720 image give 1.5 for both, so the scale is 1.5; it is never below 1.02.
		if (scaleW >= scaleH)
		{
			scale = scaleW < overscan ? overscan : scaleW;
		}
		else
		{
			scale = scaleH < overscan ? overscan : scaleH;
		}
		Debug.Log ("背景图缩放比例 = " + scale);
		image.rectTransform.localScale = new Vector3 ( scale, scale, 1f );
	}
}
