/*
 * Animates the number in this object's Text from its current value up to a target. RollByTime,
 * RollBySpeed and RollByTimeAcc record a start time and value; Update derives the shown value from
 * elapsed time each frame, clamps it at the target and, once there, stops and fires the completion
 * callback once. SetValue and the Stop methods cut a roll short, and every redraw goes through
 * UpdateText.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
using DG.Tweening;

[Serializable]
[RequireComponent(typeof(Text))]
public class RollingNumber : MonoBehaviour
{

	public bool autoScale;
	public float scaleSmall = 1;
	public float scaleLarge = 1;
	public int maxLengthLarge;
	public bool thousandComma = true;

	private Text textComp;
	private bool isRolling;
	//目标值
	private long targetValue;
	//当前值
	private double currentValue;
	//是否显示分隔符
	private bool separator;
	//速度
	private double rollSpeed;
	//lua回调
	private LuaFunction callbackOnComplete;
	private LuaFunction callbackOnChange;
	//开始时间
	private float startTime;
	//开始值
	private double startValue;

	//滚动的加速度
	private double rollAcc;
	//是否按加速度
	private bool isRollByAcc;

	void Awake()
	{
		textComp = GetComponent<Text>();
	}

	void Update()
	{
		if(!isRolling)
			return;

		// Only an upward count animates: if the target is at or below the current value, the else
		// branch snaps to it on the first frame.
		if(currentValue < targetValue)
		{
			if(isRollByAcc == true)
			{
				//路程[s] = 初始速度[m/s] × 时间[s] + 加速度[m/s²] × 时间[s] × 时间[s] / 2
				currentValue = startValue + rollAcc * (Time.time - startTime) * (Time.time - startTime) / 2;
			}
			else
			{
				// Time.time is scaled game time, so a changed timeScale speeds up or slows the
				// roll.
				currentValue = startValue + rollSpeed * (Time.time - startTime);
			}
			// The count stops at the target; the else branch completes on the following frame.
			if(currentValue > targetValue)
				currentValue = targetValue;
			UpdateText();
		}
		else
		{
			isRolling = false;
			// Snaps to the exact target to drop any double rounding before the final
			// text.
			currentValue = targetValue;
			UpdateText();
			if(callbackOnComplete != null)
			{
				callbackOnComplete.Call();
				callbackOnComplete = null;
			}
		}
	}

	void OnDestroy()
	{
		isRolling = false;
		textComp = null;
		callbackOnComplete = null;
	}

	void CheckComponent()
	{
		if(textComp == null)
		{
			textComp = GetComponent<Text>();
		}
	}

	void UpdateText()
	{
		string str = MakeString(currentValue);

		// The change callback fires only when the formatted text differs, so fractional steps that
		// round to the same string do not trigger it.
		if(str != textComp.text && callbackOnChange != null)
		{
			callbackOnChange.Call();
		}

		textComp.text = str;

		if(autoScale)
		{
			CheckLength(str);
		}
	}

	string MakeString(double value)
	{
		if(thousandComma)
		{
			// N0 rounds to a whole number and adds the culture's group separators, for example
			// 1234567 as 1,234,567 with commas.
			return value.ToString("N0");
		}
		else
		{
			return value.ToString("0");
		}
	}

	public string text
	{
		get { return textComp.text; }
		set { textComp.text = value; }
	}

	public void SetSeparator(bool separator)
	{
		this.separator = separator;
	}

	public void SetValue(long value)
	{
		CheckComponent();
		isRolling = false;
		targetValue = value;
		currentValue = value;

		UpdateText();
	}

	//检查是否需要缩放
	void CheckLength(string newString)
	{
		// Length counts separators too: with maxLengthLarge 9, 1,234,567 keeps scaleLarge and
		// 12,345,678 switches to scaleSmall.
		if(newString.Length > maxLengthLarge)
		{
			SetScaler(scaleSmall);
		}
		else
		{
			SetScaler(scaleLarge);
		}
	}

	void SetScaler(float scale)
	{
		textComp.transform.localScale = new Vector3(scale,scale,1.0f);
	}

	public long GetValue()
	{
		// Returns the target, not the value shown mid-roll; GetCurrentValue gives the latter.
		return targetValue;
	}

	public void RollByTime(long value,float time,LuaFunction callback)
	{
		CheckComponent();
		startTime = Time.time;
		startValue = currentValue;
		targetValue = value;
		// Speed is the gap divided by the duration: 0 to 1000 over 2 seconds rolls at 500 per
		// second.
		rollSpeed = (targetValue - currentValue) / time;
		callbackOnComplete = callback;
		isRollByAcc = false;
		isRolling = true;
	}

	public void RollBySpeed(long value,float speed,LuaFunction callback)
	{
		CheckComponent();
		startTime = Time.time;
		startValue = currentValue;
		targetValue = value;
		rollSpeed = speed;
		callbackOnComplete = callback;
		isRollByAcc = false;
		isRolling = true;
	}

	public void Stop()
	{
		// Freezes the shown value and leaves the completion callback stored, so StopToEnd can
		// still fire it.
		isRolling = false;
	}

	public void StopToEnd()
	{
		CheckComponent();
		isRolling = false;
		currentValue = targetValue;
		UpdateText();
		if(callbackOnComplete != null)
		{
			callbackOnComplete.Call();
			callbackOnComplete = null;
		}
	}

	public void StopToEndWithoutCallback()
	{
		CheckComponent();
		isRolling = false;
		currentValue = targetValue;
		UpdateText();
	}

	public void SetDisableState()
	{
		textComp.color = Color.grey;
	}

	public void SetEnableState()
	{
		textComp.color = Color.white;
	}

	public void SetColor(Color color)
	{
		textComp.color = color;
	}

	public Color GetColor()
	{
		return textComp.color;
	}

	public void SetCallbackOnChange(LuaFunction callback)
	{
		callbackOnChange = callback;
	}

	public void FadeIn(float duration)
	{
		Color color = textComp.color;
		// Starts from transparent; DOFade tweens from the current alpha.
		color.a = 0;
		textComp.color = color;
		textComp.gameObject.SetActive(true);

		textComp.DOFade(1f,duration);
	}

	public double GetCurrentValue()
	{
		return currentValue;
	}

	public void RollByTimeAcc(long value,float time,LuaFunction callback)
	{
		CheckComponent();
		startTime = Time.time;
		startValue = currentValue;
		targetValue = value;
		callbackOnComplete = callback;
		rollSpeed = 0;
		// Chosen so startValue plus rollAcc times t squared over 2 reaches the target at t equal
		// to time: 0 to 1000 over 2 seconds gives 500, showing 250 after 1 second and 1000 after
		// 2.
		rollAcc = 2 * (value - startValue) / (time * time);
		isRollByAcc = true;
		isRolling = true;
	}

	public bool IsRolling()
	{
		return isRolling;
	}
}
