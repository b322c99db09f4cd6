// Stand-in for the game's server (the real server can't be had here): version check, files, TCP echo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer {
    /// <summary>What POST Version/checkAppVersion answers; may be changed between requests.</summary>
    public class VersionSettings {
        public int code = 0;
        public string message = "";
        public string bigVersion = "1.0";
        public int bigVersionCompatible = 0;
        public int smallVersion = 0;
        public bool? hasUpdate;          // null: true when the client's smallVersion < smallVersion
        public bool forceUpdate;
        public string package = "";      // file under the root, served at files/<package>
        public string md5;               // null: md5 of the served package file
    }

    public class Server : IDisposable {
        private readonly string root;
        private int httpPort;
        private HttpListener http;
        private TcpListener tcp;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private readonly object gate = new object();

        public string BaseUrl { get; private set; }
        public int TcpPort { get; private set; }
        public VersionSettings Settings { get; }
        public List<string> Log { get; } = new List<string>();
        public int FailNextFileRequests;
        /// <summary>Files are sent whole whatever the Range, or chunked without a Content-Length, as some servers do.</summary>
        public bool IgnoreRange, Chunked;

        public Server(string root, VersionSettings settings, int httpPort = 0, int tcpPort = 0) {
            this.root = Path.GetFullPath(root);
            Settings = settings ?? new VersionSettings();
            this.httpPort = httpPort;
            TcpPort = tcpPort;
        }

        public void Start() {
            tcp = new TcpListener(IPAddress.Loopback, TcpPort);
            tcp.Start();
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            if (httpPort == 0) {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                httpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + httpPort + "/";
            http = new HttpListener();
            http.Prefixes.Add(BaseUrl);
            http.Start();
            Task.Run(AcceptHttp);
            Task.Run(AcceptTcp);
        }

        public int Requests(string pathPrefix) {
            string prefix = pathPrefix.StartsWith("/") ? pathPrefix : "/" + pathPrefix;
            int count = 0;
            lock (Log) {
                foreach (string line in Log) {
                    if (line.Substring(line.IndexOf(' ') + 1).StartsWith(prefix)) count++;
                }
            }
            return count;
        }

        public void Dispose() {
            try { http?.Close(); } catch (Exception) { }
            tcp?.Stop();
            lock (clients) {
                foreach (TcpClient client in clients) client.Close();
                clients.Clear();
            }
        }

        private async Task AcceptHttp() {
            while (true) {
                HttpListenerContext context;
                try { context = await http.GetContextAsync(); } catch (Exception) { return; }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context) {
            HttpListenerRequest request = context.Request;
            HttpListenerResponse response = context.Response;
            string path = request.Url.AbsolutePath;
            string line = request.HttpMethod + " " + request.Url.PathAndQuery;
            try {
                if (request.HttpMethod == "POST" && path == "/Version/checkAppVersion") {
                    Dictionary<string, string> form = ReadForm(request);
                    string small = Field(form, "smallVersion");
                    AddLog(line + " appId=" + Field(form, "appId") + " bigVersion=" + Field(form, "bigVersion") + " smallVersion=" + small);
                    Answer(response, 200, "application/json; charset=utf-8", CheckVersion(int.TryParse(small, out int s) ? s : 0));
                } else if (request.HttpMethod == "GET" && path.StartsWith("/files/")) {
                    string range = request.Headers["Range"];
                    AddLog(range == null ? line : line + " Range " + range);
                    ServeFile(response, Uri.UnescapeDataString(path.Substring("/files/".Length)), range);
                } else {
                    AddLog(line);
                    if (request.HttpMethod == "POST" && path == "/echo") {
                        Answer(response, 200, "text/plain; charset=utf-8", ReadBody(request));
                    } else {
                        Answer(response, 404, "text/plain", "not found");
                    }
                }
            } catch (Exception) {
                try { response.Abort(); } catch (Exception) { }
            }
        }

        private string CheckVersion(int clientSmall) {
            VersionSettings s = Settings;
            string md5 = s.md5;
            if (md5 == null) {
                string file = Path.Combine(root, s.package ?? "");
                md5 = File.Exists(file) ? Convert.ToHexStringLower(MD5.HashData(File.ReadAllBytes(file))) : "";
            }
            var data = new {
                bigVersion = s.bigVersion, bigVersionCompatible = s.bigVersionCompatible, smallVersion = s.smallVersion,
                packageUrl = BaseUrl + "files/" + s.package, hasUpdate = s.hasUpdate ?? clientSmall < s.smallVersion,
                forceUpdate = s.forceUpdate, md5 = md5
            };
            JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            return JsonSerializer.Serialize(new { code = s.code, message = s.message, data = data }, options);
        }

        private void ServeFile(HttpListenerResponse response, string relative, string range) {
            string file = Path.GetFullPath(Path.Combine(root, relative));
            if (!file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file)) {
                Answer(response, 404, "text/plain", "not found");
                return;
            }
            using (FileStream stream = File.OpenRead(file)) {
                long total = stream.Length, start = 0, end = total - 1;
                response.ContentType = "application/octet-stream";
                response.AddHeader("Accept-Ranges", "bytes");
                string[] parts = range != null && range.StartsWith("bytes=") && !IgnoreRange ? range.Substring(6).Split('-') : new string[0];
                if (parts.Length == 2 && long.TryParse(parts[0], out start)) {
                    if (long.TryParse(parts[1], out long last)) end = Math.Min(last, total - 1);
                    if (start >= total || end < start) {
                        response.AddHeader("Content-Range", "bytes */" + total);
                        Answer(response, 416, "text/plain", "");
                        return;
                    }
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range", "bytes " + start + "-" + end + "/" + total);
                }
                long count = end - start + 1;
                if (Chunked) response.SendChunked = true; else response.ContentLength64 = count;
                bool fail = false;
                lock (gate) {
                    if (FailNextFileRequests > 0) {
                        FailNextFileRequests--;
                        fail = true;
                    }
                }
                long left = fail ? count / 2 : count;
                stream.Position = start;
                byte[] buffer = new byte[64 * 1024];
                while (left > 0) {
                    int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                    if (read <= 0) break;
                    response.OutputStream.Write(buffer, 0, read);
                    left -= read;
                }
                if (fail) {
                    response.OutputStream.Flush();
                    // The client gets time to read the half it was sent before the connection drops.
                    System.Threading.Thread.Sleep(200);
                    response.Abort();
                } else {
                    response.Close();
                }
            }
        }

        private async Task AcceptTcp() {
            while (true) {
                TcpClient client;
                try { client = await tcp.AcceptTcpClientAsync(); } catch (Exception) { return; }
                lock (clients) clients.Add(client);
                _ = Task.Run(() => Echo(client));
            }
        }

        // A frame is a 2-byte big-endian length N, then N bytes; each whole frame goes back unchanged.
        private void Echo(TcpClient client) {
            try {
                NetworkStream stream = client.GetStream();
                byte[] head = new byte[2];
                while (true) {
                    stream.ReadExactly(head, 0, 2);
                    byte[] frame = new byte[2 + (head[0] << 8 | head[1])];
                    head.CopyTo(frame, 0);
                    stream.ReadExactly(frame, 2, frame.Length - 2);
                    stream.Write(frame, 0, frame.Length);
                }
            } catch (Exception) {
            } finally {
                lock (clients) clients.Remove(client);
                client.Close();
            }
        }

        private void AddLog(string line) {
            lock (Log) Log.Add(line);
        }

        private static string Field(Dictionary<string, string> form, string name) {
            return form.TryGetValue(name, out string value) ? value : "";
        }

        private static string ReadBody(HttpListenerRequest request) {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) return reader.ReadToEnd();
        }

        private static Dictionary<string, string> ReadForm(HttpListenerRequest request) {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string body = ReadBody(request);
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
                string[] kv = pair.Split('=', 2);
                form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            return form;
        }

        private static void Answer(HttpListenerResponse response, int status, string contentType, string text) {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
