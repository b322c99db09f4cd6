/*
 * Switches the screen between portrait and landscape-left, and reports the design and device
 * width-to-height ratios, logging each value.
 */
using UnityEngine;

public static class ScreenManager
{
	public static void SetScreenPortrait() {
		Debug.Log("切到竖屏");
		Screen.orientation = ScreenOrientation.Portrait;  // 设置屏幕竖屏
    }
	public static void SetScreenLandscape() {
		Debug.Log("切到横屏");
        Screen.orientation = ScreenOrientation.LandscapeLeft;
   }

	public static float GetDesignAspectRatio()
	{
		//获取设计长宽比
		int _designWidth = 1920;
		int _designHeight = 1080;
		// The float cast avoids integer division: 1920/1080 gives about 1.778 rather than 1.
		float _designAspectRatio = (float)_designWidth / _designHeight;
		// The ratio is argument {0} but is printed last, after the width and height.
		Debug.Log(string.Format("设计长[{1}] 设计宽[{2}] 设计长宽比[{0}]", _designAspectRatio,_designWidth,_designHeight));
		return _designAspectRatio;
	}
	public static float GetDeviceAspectRatio()
	{
		//获取实际长宽比
		int _deviceWidth = Screen.width;
		int _deviceHeight = Screen.height;
		// Example: a 2340 by 1080 screen gives about 2.167.
		float _deviceAspectRatio = (float)_deviceWidth / _deviceHeight;
		Debug.Log(string.Format("实际长[{1}] 实际宽[{2}] 实际长宽比[{0}]", _deviceAspectRatio,_deviceWidth,_deviceHeight));
		return _deviceAspectRatio;
	}
}
