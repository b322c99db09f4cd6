/*
 * Shows a wall-clock countdown in the Text on the same object and calls a Lua function once when
 * time runs out. BeginCountDown fixes the end time. Update then redraws when the clock second
 * changes, and UpdateTxtCountDown either formats the remaining time by mode or, once the end has
 * passed, stops counting and fires the callback.
 */
using DG.Tweening;
using LuaInterface;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{

	private Text txtCountDown;

	private int totalCountDown;
	private int currentValue;
	private bool counting;

	private DateTime startTime;
	private DateTime endTime;
	private DateTime nowTime;
	private TimeSpan timeLeft;

	private LuaFunction callback;

	public COUNT_DOWN_MODE mode;
	void Start()
	{
		BindUI();
	}

	// Update is called once per frame
	void Update()
	{
		if(counting)
		{
			// Only the seconds field is compared, so the text refreshes about once per second;
			// nowTime is updated inside UpdateTxtCountDown.
			if(DateTime.Now.Second != nowTime.Second)
			{
				UpdateTxtCountDown();
			}
		}
	}

	void BindUI()
	{
		txtCountDown = this.GetComponent<Text>();
	}

	void UpdateTxtCountDown()
	{
		nowTime = DateTime.Now;

		timeLeft = endTime.Subtract(nowTime);
		// The end counts only once the remaining time goes negative; with 90 seconds left the text
		// reads 00:01:30, or 30 in seconds-only mode.
		if(timeLeft.TotalSeconds < 0)
		{
			counting = false;
			if(callback != null)
			{
				callback.Call();
				callback = null;
			}
			Debug.Log("...倒计时结束!");
		}
		else
		{
			int hours = timeLeft.Hours;
			int minutes = timeLeft.Minutes;
			int seconds = timeLeft.Seconds;

			string strTimecount = "";
			switch(mode)
			{
				//时:分:秒
				case COUNT_DOWN_MODE.MODE_HOUR_MINUTE_SECOND:
					strTimecount = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes,seconds);
					break;

				//秒
				case COUNT_DOWN_MODE.MODE_SECOND_ONLY:
					strTimecount = string.Format("{0:D2}", seconds);
					break;

				default:
					strTimecount = string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes,seconds);
					break;
			}

			txtCountDown.text = strTimecount;
		}
	}

	public void BeginCountDown(int durationSeconds)
	{
		startTime = DateTime.Now;
		// A zero or negative duration ends at the first refresh after the start.
		endTime = startTime.AddSeconds(durationSeconds);
		Debug.Log("起始时间:" + startTime.ToString("yyyy/MM/dd HH:mm:ss") + startTime);
		Debug.Log("终止时间:" + endTime.ToString("yyyy/MM/dd HH:mm:ss") + endTime);

		counting = true;
	}

	public void SetCallback(LuaFunction callback)
	{
		this.callback = callback;
	}

	void OnDestroy()
	{
		callback = null;
	}
}
