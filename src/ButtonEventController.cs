/*
 * Turns pointer events on a Button into either a Lua click callback or a Lua long-press callback.
 * Pointer down records the time, and Update checks it each frame. Once the trigger time passes,
 * the long-press callback fires once, and the press is marked so the release will not also click.
 * A release without a long press fires the click. Leaving the button, or any event while the
 * button is not interactable, cancels the press.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using LuaInterface;

public class ButtonEventController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	#region 数据定义

	LuaFunction clickCallback;
	LuaFunction longPressCallback;

	private bool isPointerDown;				 //指针是否已经按下
	private float timePointerDown;			 //指针按下的时间
	private float longPressTriggerTime = 0.5f;		 //长按触发时间
	private bool isLongPressState;			 //长按状态
	private Button button;

	#endregion

	#region 接口函数

	private void Awake()
	{
		// Every pointer handler reads button.interactable, so a missing Button is only logged
		// here.
		button = GetComponent<Button>();
		if (button == null)
		{
			Debug.LogError("按钮控件不存在" + name);
		}
	}

	private void Update()
	{
		if (isPointerDown && !isLongPressState)
		{
			CheckLongPress();
		}
	}
	#endregion

	#region IPointerDownHandler & IPointerUpHandler & IPointerExitHandler 接口函数

	void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
	{
		if (!button.interactable)
		{
			ResetState();
			return;
		}

		ResetState();
		timePointerDown = Time.time;
		isPointerDown = true;
	}

	void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
	{
		if (!button.interactable)
		{
			ResetState();
			return;
		}

		if (isPointerDown)
		{
			// A press that already fired the long-press callback ends without a click.
			if (!isLongPressState)
			{
				if (clickCallback != null)
				{
					clickCallback.Call();
				}
				else
				{
					Debug.LogError("未注册按钮点击事件!");
				}
			}
		}
		ResetState();
	}

	void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
	{
		if (!button.interactable)
		{
			ResetState();
			return;
		}

		if (isPointerDown)
		{
			ResetState();
		}
	}
	#endregion

	#region 内部功能函数
	private void ResetState()
	{
		isLongPressState = false;
		isPointerDown = false;
	}

	private void CheckLongPress()
	{
		// isLongPressState keeps this from firing more than once per press; only ResetState clears
		// it.
		if (isPointerDown &&
			!isLongPressState && Time.time - timePointerDown >= longPressTriggerTime)
		{
			timePointerDown = Time.time;
			isLongPressState = true;
			if (longPressCallback != null)
			{
				longPressCallback.Call();
			}
			else
			{
				Debug.LogError("未注册按钮长按事件!");
			}
		}
	}

	#endregion

	#region 外部功能函数

	public void RegClickCallback(LuaFunction callback)
	{
		clickCallback = callback;
	}

	/// <summary>
	/// The delay is per button and is replaced on each registration, defaulting to 0.5 seconds.
	/// </summary>
	public void RegLongPressCallback(LuaFunction callback, float triggerTime = 0.5f)
	{
		longPressTriggerTime = triggerTime;
		longPressCallback = callback;
	}

	public void UnRegAllCallbacks()
	{
		clickCallback = null;
		longPressCallback = null;
	}
	#endregion
}
