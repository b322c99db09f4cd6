/*
 * Drives SocketManager over real loopback TCP and checks what reaches Lua through a handler that
 * records each event code and each message body. The first test connects to the server's TCP echo
 * from Lua and sends from the connect callback. The second plays the peer itself with a
 * TcpListener: it writes length-prefixed frames in pieces, then closes, then refuses a reconnect.
 * Events decodes the recorded Lua tables on each call, so every assertion reads the Lua state
 * afresh.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GameServer;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>SocketManager against the server stand-in's TCP echo, its events handled by Lua's Network.OnSocket.</summary>
public class SocketTests
{
    /// <summary>
    /// The handler keeps every code in order, runs OnConnect on code 101 and keeps buffers only for
    /// code 104, so the body list holds message payloads alone.
    /// </summary>
    const string Handler = @"
Network = { codes = {}, bodies = {} }
function Network.OnSocket(code, buffer)
  table.insert(Network.codes, code)
  if code == 101 and Network.OnConnect then Network.OnConnect() end
  if code == 104 then table.insert(Network.bodies, buffer) end
end
function Network.Events() return Network.codes, Network.bodies end
";

    /// <summary>The event codes and the message bodies ("code:text") Lua's handler got.</summary>
    static (int[], string[]) Events()
    {
        var r = Util.CallMethod("Network", "Events");
        // Each ByteBuffer's bytes start with a two-byte big-endian code and then UTF-8 text, so 00
        // 02 followed by the bytes of 'wörld' decodes as "2:wörld".
        var bodies = ((LuaTable)r[1]).ToArray().Select(b => ((ByteBuffer)b).ToBytes());
        // Lua numbers come back as doubles, hence the cast through double before int.
        return (((LuaTable)r[0]).ToArray().Select(c => (int)(double)c).ToArray(), bodies.Select(b => (b[0] << 8 | b[1]) + ":" + Encoding.UTF8.GetString(b, 2, b.Length - 2)).ToArray());
    }

    [Fact]
    public void LuaConnectsSendsTwoMessagesAndGetsBothBack()
    {
        using (var server = new Server(System.IO.Path.GetTempPath(), null))
        using (var s = new AssetStage())
        {
            server.Start();
            Player.RealTimePacing = 0.03f;
            // OnConnect sends both messages only once the connect event has reached Lua;
            // Network.Close sends after closing so the not-connected path runs.
            s.StartLua(Handler + @"
function Main()
  Network.OnConnect = function() SocketManager:SendMessage(1, 'hello') SocketManager:SendMessage(2, 'wörld') end
  SocketManager:SendConnect('127.0.0.1', " + server.TcpPort + @")
end
function Network.Close() SocketManager:Close() SocketManager:SendMessage(3, 'late') end");
            // The echo returns both messages, so two bodies mean the whole round trip finished.
            Assert.True(Player.RunUntil(() => Events().Item2.Length == 2, 3000));
            Assert.Equal(new[] { Protocal.Connect, Protocal.Message, Protocal.Message }, Events().Item1);
            Assert.Equal(new[] { "1:hello", "2:wörld" }, Events().Item2);

            // Closed from Lua: nothing more is sent, and no event follows.
            Util.CallMethod("Network", "Close");
            Assert.True(s.Logged("Socket not connected: message 3 not sent"));
            // The sleep and extra frames give any late event time to surface; the count must stay
            // at three, so a close made from Lua raises no further event.
            Thread.Sleep(200);
            Player.RunFrames(5);
            Assert.Equal(3, Events().Item1.Length);
        }
    }

    static byte[] Frame(ushort code, string text)
    {
        // Frame layout is a two-byte big-endian length, then a body of a two-byte big-endian code
        // plus UTF-8 text; Frame(8, "a") is 00 03 00 08 61.
        var body = new[] { (byte)(code >> 8), (byte)code }.Concat(Encoding.UTF8.GetBytes(text)).ToArray();
        return new[] { (byte)(body.Length >> 8), (byte)body.Length }.Concat(body).ToArray();
    }

    [Fact]
    public void FramesComeWholeWhateverTheReadsAndTheConnectionsEndIsAnEvent()
    {
        using (var s = new AssetStage())
        {
            Player.RealTimePacing = 0.03f;
            s.StartLua(Handler + "function Main() end");
            var socket = s.Manager.GetComponent<SocketManager>();
            // Sending before any connect only logs and raises no event.
            socket.SendMessage(1, "early");
            Assert.True(s.Logged("Socket not connected: message 1 not sent"));
            // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint.
            var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            int port = ((IPEndPoint)peer.LocalEndpoint).Port;
            socket.SendConnect("127.0.0.1", port);
            // Blocks until SocketManager's connect reaches the listener.
            using (var client = peer.AcceptTcpClient())
            {
                // NoDelay and the sleeps send each write on its own. The reader sees the
                // 302-byte-body frame as byte 0, then bytes 1-2 across the length/code boundary,
                // then the rest; afterwards two whole frames arrive in one write.
                client.NoDelay = true;
                var stream = client.GetStream();
                byte[] split = Frame(7, new string('x', 300)), both = Frame(8, "a").Concat(Frame(9, "b")).ToArray();
                foreach (var (from, to) in new[] { (0, 1), (1, 3), (3, split.Length) })
                {
                    stream.Write(split, from, to - from);
                    Thread.Sleep(50);
                }
                stream.Write(both, 0, both.Length);
                Assert.True(Player.RunUntil(() => Events().Item2.Length == 3, 3000));
            }
            // Leaving the using block disposes the client and closes the peer's end, which must
            // show up as a Disconnect event.
            Assert.True(Player.RunUntil(() => Events().Item1.Last() == Protocal.Disconnect, 3000));
            Assert.Equal(new[] { "7:" + new string('x', 300), "8:a", "9:b" }, Events().Item2);

            peer.Stop();
            // With the listener stopped the connect is refused, and Lua gets an Exception event
            // instead of a Connect.
            socket.SendConnect("127.0.0.1", port);
            Assert.True(Player.RunUntil(() => Events().Item1.Last() == Protocal.Exception, 3000));
            Assert.Equal(new[] { Protocal.Connect, 104, 104, 104, Protocal.Disconnect, Protocal.Exception }, Events().Item1);
        }
    }
}
