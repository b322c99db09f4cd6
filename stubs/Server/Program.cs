// Stand-in for the game's server (the real server can't be had here): the command-line entry.
using System;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace GameServer {
    public static class Program {
        public static int Main(string[] args) {
            string root = Directory.GetCurrentDirectory();
            int port = 8642, tcp = 8643;
            VersionSettings settings = new VersionSettings();
            for (int i = 0; i < args.Length; i += 2) {
                switch (i + 1 < args.Length ? args[i] : "") {
                    case "--root": root = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--tcp": tcp = int.Parse(args[i + 1]); break;
                    case "--settings":
                        JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
                        settings = JsonSerializer.Deserialize<VersionSettings>(File.ReadAllText(args[i + 1]), options);
                        break;
                    default:
                        Console.Error.WriteLine("usage: [--root DIR] [--port N] [--tcp N] [--settings FILE]");
                        return 2;
                }
            }
            using (Server server = new Server(root, settings, port, tcp)) {
                server.Start();
                Console.WriteLine("server stand-in on " + server.BaseUrl + ", tcp " + server.TcpPort);
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
