/*
 * Sets a Text's string and scales its transform uniformly: more than length characters uses
 * scaleSmall, otherwise scaleLarge, so with length 6 "1234567" gets scaleSmall.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextAutoScaler : MonoBehaviour 
{
	public Text textComp;
	public string text
	{
		get 
		{
			return textComp.text;
		}
		set 
		{
			SetValue(value);
		}
	}

	public int length;
	public float scaleSmall = 1f;
	public float scaleLarge = 1f;

    private void SetValue(string value)
	{
		if(textComp == null)
		{
			Debug.LogError("TextAutoScaler未挂载Text组件");
			return;
		}
		textComp.text = value;
		if(value.Length > length)
		{
			SetScaler(scaleSmall);
		}
		else
		{
			SetScaler(scaleLarge);
		}
	}

	private void SetScaler(float scale)
	{
		textComp.transform.localScale = Vector3.one * scale;
	}
}
