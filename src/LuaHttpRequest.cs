/*
 * Wraps a BestHTTP request so that Lua can build one, add headers and form fields, then send it
 * with Do. When the request completes, the Lua callback gets a status code and a body: 200 and the
 * response text on success, or -1 and an empty string for a missing or non-200 response.
 */
using System;
using BestHTTP;
using LuaInterface;
using UnityEngine.Networking;

/// <summary>
/// lua请求版本
/// </summary>
public class LuaHttpRequest
{
    private HTTPRequest request;

    public LuaHttpRequest(string url, string method = "get", LuaFunction func = null)
    {
        // Only the exact lowercase string "post" selects POST. Any other value, including "POST",
        // sends a GET.
        request = new HTTPRequest(new Uri(url), method.Equals("post") ? HTTPMethods.Post : HTTPMethods.Get, (request, response) =>
        {
            var data = string.Empty;
            int code = -1;
            if (response != null && response.StatusCode == 200)
            {
                data = response.DataAsText;
                code = response.StatusCode;
            }
            else if (response == null)
            {
                UnityEngine.Debug.LogError("Respones is null");
            }
            else
            {
                UnityEngine.Debug.LogError($"Respones is not right! data:{response.DataAsText} code:{response.StatusCode}");
            }
            // The Lua function is disposed and dropped after its first call, so it runs at most
            // once per request.
            if (func != null)
            {
                func.Call(code, data);
                func.Dispose();
                func = null;
            }
        });
    }

    public void AddHeader(string k,string v)
    {
        request.AddHeader(k,v);
    }
  
    public void AddField(string k,string v)
    {
        request.AddField(k,v);
    }

    public void Do()
    {
        // The request is given the highest possible priority value just before it is sent.
        request.Priority = int.MaxValue;
        request.Send();
    }
}
