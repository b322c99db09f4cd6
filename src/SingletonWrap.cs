using System;
using LuaInterface;
using MyGame.GameObjects.Components;

/// <summary>
/// The Singleton base that manager wraps name (DownloadManagerWrap, UnzipManagerWrap): its
/// Instance, so scripts reach the manager as DownloadManager.Instance.
/// </summary>
public static class SingletonWrap<T> where T : UnityEngine.Component
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Singleton<T>), typeof(UnityEngine.MonoBehaviour), null);
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		ToLua.Push(L, Singleton<T>.Instance);
		return 1;
	}
}
