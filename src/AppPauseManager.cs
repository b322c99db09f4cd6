/*
 * Forwards Unity's application focus, pause and quit callbacks to the Lua AppPauseUtil methods,
 * passing along Unity's flag where one exists.
 */
using UnityEngine;

public class AppPauseManager : MonoBehaviour
{

    void OnApplicationFocus(bool focus)
	{
		LuaFramework.Util.CallMethod("AppPauseUtil", "OnApplicationFocus", focus);
	}

	void OnApplicationPause(bool pause)
	{
        LuaFramework.Util.CallMethod("AppPauseUtil", "OnApplicationPause", pause);
	}

	void OnApplicationQuit()
	{
        LuaFramework.Util.CallMethod("AppPauseUtil", "OnApplicationQuit");
	}
}
