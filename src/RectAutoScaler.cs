/*
 * At start, uniformly scales the assigned RectTransform so it covers the screen, comparing its
 * rect size with the screen size in pixels. It does nothing when auto is off, when no transform is
 * set, or when both sides already exceed the screen by the overscan factor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RectAutoScaler : MonoBehaviour
{
	public RectTransform rectTransform;

	public bool auto = true;

	float overscan = 1.02f;

	// Use this for initialization
	void Start()
	{
		if(!auto)
			return;

		if(rectTransform == null)
			return;

		int screenWidth = Screen.width;
		int screenHeight = Screen.height;

		float rectWidth = rectTransform.rect.width;
		float rectHeight = rectTransform.rect.height;

		Debug.Log("screen ="+screenWidth+"x"+screenHeight);
		Debug.Log("rectTransform ="+rectWidth+"x"+rectHeight);

		if(rectWidth >= screenWidth * overscan && rectHeight >= screenHeight * overscan)
			return;

		//计算 缩放比例
		float scaleWidth = screenWidth / rectWidth;
		float scaleHeight = screenHeight / rectHeight;

		float scale = 0;

		// The larger ratio is taken so both sides cover: for a 1920x1080 screen and a 1600x1200
		// rect, 1.2 beats 0.9 and gives 1920x1440.
		if(scaleWidth >= scaleHeight)
		{
			// Never scales below overscan, so a rect already nearly screen-sized still grows by 2%.
			if(scaleWidth < overscan)
			{
				scale = overscan;
			}
			else
			{
				scale = scaleWidth;
			}
		}
		else
		{
			if(scaleHeight < overscan)
			{
				scale = overscan;
			}
			else
			{
				scale = scaleHeight;
			}
		}

		Debug.Log("节点缩放比例 = "+scale);

		rectTransform.localScale = new Vector3(scale,scale,1);
	}
}
