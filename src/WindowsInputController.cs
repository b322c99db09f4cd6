/*
 * Turns three keys into clicks on three UI buttons, enabled in Start only on the Windows editor
 * and player. Update checks the keys in order, so at most one button fires per frame, with spin
 * checked first.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowsInputController : MonoBehaviour
{
	public bool isOn;

	public Button btnSpin, btnDecrease, btnIncrease;

	public KeyCode keySpin = KeyCode.Space;
	public KeyCode keyDecrease = KeyCode.LeftArrow;
	public KeyCode keyIncrease = KeyCode.RightArrow;

	private void Start()
	{
		Debug.LogWarning("当前系统平台:" + Application.platform);
		
		switch (Application.platform)
		{
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.WindowsPlayer:
				Debug.Log("开启键盘控制 (空格=SPIN 左箭头=减注 右箭头=加注");
				isOn = true;
				break;
			default:
				Debug.Log("关闭键盘控制");
				isOn = false;
				break;
		}
	}

	private void Update()
	{
		
		// anyKeyDown skips the three key checks on frames without a new key press.
		if (isOn && Input.anyKeyDown)
		{
			if (Input.GetKeyDown(keySpin))
			{
				btnSpin.onClick.Invoke();
			}
			else if (Input.GetKeyDown(keyDecrease))
			{
				btnDecrease.onClick.Invoke();
			}
			else if (Input.GetKeyDown(keyIncrease))
			{
				btnIncrease.onClick.Invoke();
			}
		}
	}
}
