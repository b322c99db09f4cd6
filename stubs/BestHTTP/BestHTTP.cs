// Stand-in for BestHTTP on the framework's HttpClient: requests run on a pool thread and their
// callbacks are delivered on the main thread by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Post }
    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public static partial class HTTPManager
    {
        /// <summary>
        /// Nothing in this stub reads this limit, so requests to one server run without the
        /// per-server connection cap BestHTTP applies.
        /// </summary>
        public static byte MaxConnectionPerServer = 4;
        internal static readonly HttpClient Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
    }

    public partial class HTTPRequest : IDisposable
    {
        readonly OnRequestFinishedDelegate callback;
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        long rangeFrom = -1;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }
        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            this.callback = callback;
        }

        public Uri Uri { get; }
        public HTTPMethods MethodType { get; set; }
        public HTTPRequestStates State { get; internal set; }
        public Exception Exception { get; private set; }
        public HTTPResponse Response { get; private set; }
        public bool UseStreaming { get; set; }
        public int StreamFragmentSize { get; set; } = 4096;
        /// <summary>
        /// DisableCache and Priority are kept but never read here, whereas BestHTTP uses them to
        /// skip its cache and to order queued requests.
        /// </summary>
        public bool DisableCache { get; set; }
        public int Priority { get; set; }
        /// <summary>
        /// Fixed at 60 seconds here, and it bounds only the wait for response headers; in BestHTTP,
        /// Timeout is a settable TimeSpan.
        /// </summary>
        const int Timeout = 60; // seconds

        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddHeader(string name, string value) { headers[name] = value; }
        public void SetRangeHeader(int firstBytePos) { rangeFrom = firstBytePos; }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            Task.Run(Run);
            return this;
        }

        public void Abort()
        {
            if (State >= HTTPRequestStates.Finished) return;
            cancel.Cancel();
            State = HTTPRequestStates.Aborted;
            Player.Post(() => callback?.Invoke(this, null));
        }

        public void Dispose() { cancel.Cancel(); }

        async Task Run()
        {
            var method = new HttpMethod(MethodType.ToString().ToUpperInvariant());
            var msg = new HttpRequestMessage(method, Uri);
            foreach (var h in headers) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
            if (rangeFrom >= 0) msg.Headers.Range = new RangeHeaderValue(rangeFrom, null);
            if (fields.Count > 0) msg.Content = new FormUrlEncodedContent(fields);
            try
            {
                using (var resp = await HTTPManager.Client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, cancel.Token).WaitAsync(TimeSpan.FromSeconds(Timeout)))
                {
                    var response = new HTTPResponse(resp);
                    var stream = await resp.Content.ReadAsStreamAsync(cancel.Token);
                    if (!UseStreaming || !response.IsSuccess)
                    {
                        var mem = new System.IO.MemoryStream();
                        await stream.CopyToAsync(mem, cancel.Token);
                        response.Data = mem.ToArray();
                        Deliver(HTTPRequestStates.Finished, response, null, false);
                        return;
                    }
                    var buffer = new byte[Math.Max(StreamFragmentSize, 1)];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0)
                        Deliver(HTTPRequestStates.Processing, response, buffer.Take(read).ToArray(), false);
                    Deliver(HTTPRequestStates.Finished, response, null, true);
                }
            }
            catch (Exception e)
            {
                if (cancel.IsCancellationRequested) return;
                Exception = e;
                var state = e is TimeoutException ? HTTPRequestStates.TimedOut : HTTPRequestStates.Error;
                Player.Post(() => { if (State >= HTTPRequestStates.Finished) return; State = state; callback?.Invoke(this, null); });
            }
        }

        void Deliver(HTTPRequestStates state, HTTPResponse response, byte[] fragment, bool finished)
        {
            Player.Post(() =>
            {
                if (State >= HTTPRequestStates.Finished) return;
                State = state;
                Response = response;
                response.fragments = fragment == null ? null : new List<byte[]> { fragment };
                response.IsStreamingFinished = finished;
                callback?.Invoke(this, response);
            });
        }
    }

    public partial class HTTPResponse
    {
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        internal List<byte[]> fragments;

        internal HTTPResponse(HttpResponseMessage message)
        {
            foreach (var h in message.Headers.Concat(message.Content.Headers)) headers[h.Key] = h.Value.FirstOrDefault();
            StatusCode = (int)message.StatusCode;
            Message = message.ReasonPhrase;
        }

        public int StatusCode { get; }
        public string Message { get; }
        public byte[] Data { get; internal set; }
        public string DataAsText { get { return Data == null ? null : System.Text.Encoding.UTF8.GetString(Data); } }
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300 || StatusCode == 304; } }
        public bool IsStreamingFinished { get; internal set; }

        public string GetFirstHeaderValue(string name)
        {
            return headers.TryGetValue(name, out var v) ? v : null;
        }

        /// <summary>The fragments received since the last callback; null when there are none.</summary>
        public List<byte[]> GetStreamedFragments()
        {
            var f = fragments;
            fragments = null;
            return f;
        }
    }
}
