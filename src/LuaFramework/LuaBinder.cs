using LuaInterface;

namespace LuaFramework
{
    /// <summary>
    /// Registers the wrapped C# classes with Lua, each in the module its wrap's name gives:
    /// LuaFramework_X is LuaFramework.X, DG_Tweening_Plugins_Options_X is
    /// DG.Tweening.Plugins.Options.X, Facebook_Unity_X is Facebook.Unity.X, the rest are global.
    /// A wrap that joins the build adds its Register line to its module's group; the generic
    /// bases its BeginClass names get a SingletonWrap line (so scripts reach X.Instance).
    /// </summary>
    public static class LuaBinder
    {
        public static void Bind(LuaState L)
        {
            L.BeginModule(null);
            DownloadManagerWrap.Register(L);
            DownloadQueryResultWrap.Register(L);
            DownloadEventArgWrap.Register(L);
            DownloadProgressChangedEventArgWrap.Register(L);
            DownloadSuccessedEventArgWrap.Register(L);
            DownloadFailedEventArgWrap.Register(L);
            DownloadErrorInfoWrap.Register(L);
            DownloadErrorTypeWrap.Register(L);
            WorkerStateWrap.Register(L);
            UnzipManagerWrap.Register(L);
            FileStorage.FileStorageWrap.Register(L);
            LuaHttpRequestWrap.Register(L);
            FacebookUtilWrap.Register(L);
            FirebaseHelperWrap.Register(L);
            IAPUtilWrap.Register(L);
            WriteFilesWrap.Register(L);
            AutoScrollWindowWrap.Register(L);
            TextAutoScalerWrap.Register(L);
            InfiniteScrollerWrap.Register(L);
            SpriteToggleWrap.Register(L);
            SpriteContainerWrap.Register(L);
            ImageSpritesContainerWrap.Register(L);
            InputFieldControllerWrap.Register(L);
            TransformControllerWrap.Register(L);
            UIPositionTempFixerWrap.Register(L);
            InstanceMemoryWrap.Register(L);
            WheelRotatorWrap.Register(L);
            VibratorWrap.Register(L);
            SpineControlWrap.Register(L);
            SpineControlGroupWrap.Register(L);
            SingletonWrap<DownloadManager>.Register(L);
            SingletonWrap<UnzipManager>.Register(L);
            L.BeginModule("LuaFramework");
            LuaFramework_UtilWrap.Register(L);
            LuaFramework_ResourceManagerWrap.Register(L);
            LuaFramework_SocketManagerWrap.Register(L);
            L.EndModule();
            L.BeginModule("DG");
            L.BeginModule("Tweening");
            L.BeginModule("Plugins");
            L.BeginModule("Options");
            DG_Tweening_Plugins_Options_ColorOptionsWrap.Register(L);
            DG_Tweening_Plugins_Options_NoOptionsWrap.Register(L);
            L.EndModule();
            L.EndModule();
            L.EndModule();
            L.EndModule();
            L.BeginModule("Facebook");
            L.BeginModule("Unity");
            Facebook_Unity_AccessTokenWrap.Register(L);
            L.EndModule();
            L.EndModule();
            L.EndModule();
        }
    }
}
