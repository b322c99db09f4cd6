// Stand-in for the Unity engine's WWW: fetches a file path, file:// or http(s) URL on a pool thread.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(() =>
            {
                try
                {
                    if (url.StartsWith("http://") || url.StartsWith("https://"))
                    {
                        using (var resp = client.GetAsync(url).Result)
                        {
                            bytes = resp.Content.ReadAsByteArrayAsync().Result;
                            if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        }
                    }
                    else bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
                }
                catch (Exception e) { error = e.Message; bytes = new byte[0]; }
                done = true;
            });
        }

        public string url { get; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public string error { get; private set; }
        public bool isDone { get { return done; } }
        /// <summary>
        /// Goes straight from 0 to 1 when the fetch ends; Unity's WWW reports download progress in
        /// between.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
        public override bool keepWaiting { get { return !done; } }
        public void Dispose() { }
    }
}
