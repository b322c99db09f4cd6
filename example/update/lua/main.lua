-- The game's Lua entry, shipped in the hot update: LuaManager runs this file, then Main().
require "config"  -- SERVER_URL, written into the update by the example's Package.MakeUpdateZip

Util = LuaFramework.Util

-- AppPauseManager forwards the app's focus, pause and quit here through Util.CallMethod.
AppPauseUtil = {}

function AppPauseUtil.OnApplicationFocus(focus)
    print("AppPauseUtil.OnApplicationFocus", focus)
end

function AppPauseUtil.OnApplicationPause(pause)
    print("AppPauseUtil.OnApplicationPause", pause)
end

function AppPauseUtil.OnApplicationQuit()
    print("AppPauseUtil.OnApplicationQuit")
end

function Main()
    Util.Log("Lua Main: hot update running")
    Util.Log("Lua data path: " .. Util.DataPath)
    local path = Util.DataPath .. "download/hello.txt"
    DownloadManager.Instance:Download(SERVER_URL, "files/hello.txt", path, 0,
        function(e) Util.Log("Lua download progress: " .. e.Progress .. "%") end,
        function(e) Util.Log("Lua downloaded " .. e.Url .. ": " .. Util.GetFileText(e.LocalPath)) end,
        function(e) Util.LogError("Lua download failed " .. e.Url .. ": " .. e.Error.ErrorMsg) end)
end
