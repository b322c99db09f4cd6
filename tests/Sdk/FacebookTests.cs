using System;
using System.IO;
using Facebook.Unity;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>Facebook sign-in and the avatar through FacebookUtil, with Lua functions as its callbacks.</summary>
public class FacebookTests
{
    static readonly AccessToken Token = new AccessToken("tok-1", "user-7", new DateTime(2030, 1, 1), new[] { "public_profile", "email" }, null);

    /// <summary>A new start: the SDK not initialised, nobody logged in, a new FacebookUtil.</summary>
    static FacebookUtil NewStart()
    {
        FB.IsInitialized = false;
        FB.Calls.Clear();
        FB.Picture = null;
        AccessToken.CurrentAccessToken = null;
        FacebookUtil.Instance = null;
        return FacebookUtil.Instance;
    }

    [Fact]
    public void LoginIsCancelledUnlessGrantedAndRefreshFollowsTheLoginState()
    {
        using (new Device())
        using (var lua = new LuaState())
        {
            var fb = NewStart();
            // Logging in before Init: the callback is called with nothing, then released.
            var early = Device.Recorder(lua, "early");
            fb.Login(early);
            Assert.Equal((1, 0), (Device.Calls(lua, "early"), Device.Args(lua, "early").Length));
            Assert.Empty(FB.Calls);

            fb.Init();
            fb.Init();
            Assert.Equal(new[] { "Init", "ActivateApp", "ActivateApp" }, FB.Calls);

            // Cancelled (the default answer): no token, platform 0.
            fb.Login(Device.Recorder(lua, "login"));
            Assert.Equal(new object[] { null, 0d }, Device.Args(lua, "login"));
            Assert.Contains("LogInWithReadPermissions public_profile,email", FB.Calls);
            fb.RefreshAccessToken(Device.Recorder(lua, "refresh"));
            Assert.Equal(new object[] { null, 0d }, Device.Args(lua, "refresh"));

            // Granted by the test: the token and platform 1, also after a refresh.
            FB.GrantNextLogin(Token);
            fb.Login(Device.Recorder(lua, "login"));
            Assert.Equal(new object[] { Token, 1d }, Device.Args(lua, "login"));
            fb.RefreshAccessToken(Device.Recorder(lua, "refresh"));
            Assert.Equal(new object[] { Token, 1d }, Device.Args(lua, "refresh"));

            // Logged out, a refresh finds nobody.
            fb.LogOut();
            Assert.Null(AccessToken.CurrentAccessToken);
            fb.RefreshAccessToken(Device.Recorder(lua, "refresh"));
            Assert.Equal(new object[] { null, 0d }, Device.Args(lua, "refresh"));

            // The SDK's own screen pauses the game until it gives it back.
            FB.ShowGame(false);
            Assert.Equal(0f, Time.timeScale);
            FB.ShowGame(true);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void UserPhotoComesFromMemoryThenTheSavedFileThenTheGraph()
    {
        using (var device = new Device())
        using (var lua = new LuaState())
        {
            var fb = NewStart();
            fb.RequestUserPhoto(null);
            Assert.True(device.Logged("未注册回调 请求取消"));
            Assert.Empty(FB.Calls);

            // No picture from the Graph: a null sprite, nothing saved.
            fb.RequestUserPhoto(Device.Recorder(lua, "photo"));
            Assert.Equal(new object[] { null }, Device.Args(lua, "photo"));
            Assert.True(device.Logged("头像数据错误 no picture"));
            string file = Application.persistentDataPath + "/UserPhoto.png";
            Assert.False(File.Exists(file));

            // The Graph's picture is kept in memory and saved; the next request uses memory.
            FB.Calls.Clear();
            FB.Picture = new Texture2D(50, 40);
            fb.RequestUserPhoto(Device.Recorder(lua, "photo"));
            Assert.Same(FB.Picture, ((Sprite)Device.Args(lua, "photo")[0]).texture);
            Assert.True(File.Exists(file));
            fb.RequestUserPhoto(Device.Recorder(lua, "photo"));
            Assert.Same(FB.Picture, ((Sprite)Device.Args(lua, "photo")[0]).texture);
            Assert.Single(FB.Calls, "API GET /me/picture");

            // After a restart the saved file gives the picture at its own size, without the Graph.
            fb = NewStart();
            fb.RequestUserPhoto(Device.Recorder(lua, "photo"));
            var texture = ((Sprite)Device.Args(lua, "photo")[0]).texture;
            Assert.Equal((50, 40), (texture.width, texture.height));
            Assert.Empty(FB.Calls);
        }
    }

    [Fact]
    public void ScriptsLogInAndGetThePhotoThroughTheWraps()
    {
        using (new Device())
        using (var lua = LuaScript.BoundLua())
        {
            NewStart();
            FB.GrantNextLogin(Token);
            FB.Picture = new Texture2D(20, 20);
            var r = lua.DoString(@"local fb = FacebookUtil.Instance
                fb:Init()
                local got
                fb:Login(function(token, platform) got = token.UserId .. ' ' .. token.TokenString .. ' ' .. platform end)
                fb:RefreshAccessToken(function(token, platform) got = got .. ' ' .. tostring(token == Facebook.Unity.AccessToken.CurrentAccessToken) end)
                local photo
                fb:RequestUserPhoto(function(sprite) photo = sprite end)
                local last = Facebook.Unity.AccessToken.CurrentAccessToken.LastRefresh
                fb:LogOut()
                return got, photo, last, Facebook.Unity.AccessToken.CurrentAccessToken");
            Assert.Equal("user-7 tok-1 1 true", r[0]);
            Assert.Same(FB.Picture, ((Sprite)r[1]).texture);
            Assert.Null(r[2]);
            Assert.Null(r[3]);
            Assert.Contains("function expected, got number", LuaScript.Error(lua, "FacebookUtil.Instance:Login(1)"));
            Assert.Contains("AccessToken expected, got number", LuaScript.Error(lua, "Facebook.Unity.AccessToken.ToString(1)"));
        }
    }
}
