/*
 * Posts the app id and the two version values as form fields to the version-check endpoint, then
 * hands the parsed reply to one handler as an OutputStruct. The constructor wraps that handler
 * into the inherited finishedHandler, and doRequest builds the BestHTTP request whose callback
 * calls it. An empty reply, or an exception while parsing, becomes code 2 with a message.
 * SetRequestData has to run before doRequest, because the form fields are read from inputData.
 */
using UnityEngine;
using BestHTTP;
using System;
using LuaFramework;
using System.Security.Cryptography.X509Certificates;
using MyGame.NetWork;

public class CheckUpdateHttpRequest : MyHttpRequest
{
    public delegate void GetUpdateHandler(OutputStruct outputStruct);

    /// <summary>
    /// Until SetRequestData runs, its strings are null and smallVersion is 0.
    /// </summary>
    public InputStruct inputData;

    public CheckUpdateHttpRequest(GetUpdateHandler completedHandler)
        : base()
    {
        finishedHandler = (request, response) =>
        {
            // With no handler the reply is not looked at at all, and the log line below is skipped
            // too.
            if (completedHandler != null)
            {
                // Set just before the handler runs, so the handler's own exception does not call it again with code 2.
                bool handled = false;
                try
                {
                    Debug.Log("服务器请求返回：" + (response != null ? response.DataAsText : null));
                    if (response == null || string.IsNullOrEmpty(response.DataAsText))
                    {
                        OutputStruct outputStruct = new OutputStruct();
                        outputStruct.code = 2;
                        outputStruct.message = "服务器返回值为空";
                        handled = true;
                        completedHandler(outputStruct);
                        return;
                    }

                    // JsonUtility leaves missing keys at their defaults, so a body without "code"
                    // parses with code 0 and is handled as success. Malformed JSON throws and
                    // reaches the catch below.
                    OutputStruct output = JsonUtility.FromJson<OutputStruct>(response.DataAsText);
                    handled = true;
                    completedHandler(output);
                }
                catch (Exception e) when (!handled)
                {
                    OutputStruct outputStruct = new OutputStruct();
                    outputStruct.code = 2;
                    outputStruct.message = e.Message;
                    completedHandler(outputStruct);
                }
            }
        };
    }

    public void SetRequestData(string appId, string bigVersion, int smallVersion)
    {
        inputData.appId = appId;
        inputData.bigVersion = bigVersion;
        inputData.smallVersion = smallVersion;
    }

    public override void doRequest()
    {
        // The callback forwards to whatever finishedHandler holds when the reply arrives, so the
        // constructor's wrapper is what runs.
        HTTPRequest request = new HTTPRequest(new Uri(Url()), HTTPMethods.Post, (request_, response) =>
        {
            if (finishedHandler != null)
            {
                finishedHandler(request_, response);
            }
            else
            {
                Debug.LogWarning("Request has no finishedHandler");
            }
        });
        request.AddField("appId", inputData.appId);
        request.AddField("bigVersion", inputData.bigVersion);
        // The int is sent as decimal text; for example, 12 becomes "12".
        request.AddField("smallVersion", inputData.smallVersion.ToString());
        request.Send();
    }

    public override string Url()
    {
        // No separator is inserted, so HTTP_SERVER_IP must end with a slash for the path to join
        // correctly.
        return AppConst.HTTP_SERVER_IP + "Version/checkAppVersion";
    }

    /// <summary>
    /// Marked Serializable so JsonUtility can read and write it; each field name is the matching
    /// JSON key.
    /// </summary>
    [Serializable]
    public struct InputStruct
    {
        public string appId;
        public string bigVersion;
        public int smallVersion;
    }

    [Serializable]
    public struct OutputStruct
    {
        public int code;
        public string message;
        public VersionData data;

        /// <summary>
        /// data is formatted by the default struct ToString, which prints the type name and not its
        /// fields.
        /// </summary>
        public override string ToString()
        {
            return string.Format("code:{0}, message:{1}, data:{2}", code,
                                   message, data);
        }
    }

    [Serializable]
    public struct VersionData
    {
        /// <summary>
        /// CheckResVersion compares this as an exact string with Application.version, and copies
        /// packageUrl and md5 onto the workflow when hasUpdate is set.
        /// </summary>
        public string bigVersion;
        public int bigVersionCompatible;
        public int smallVersion;
        public string packageUrl;
        public bool hasUpdate;
        public bool forceUpdate;
        public string md5;

    }
}
