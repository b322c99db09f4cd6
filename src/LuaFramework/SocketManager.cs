using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// One TCP connection to the game server. A frame is its body's length (a big-endian ushort)
    /// and the body; a message's body is its code (a big-endian ushort) and its UTF-8 text.
    /// Received bodies and the connect, exception and disconnect events are queued with AddEvent
    /// from the network threads and passed to Lua's Network.OnSocket(code, buffer) on the main
    /// thread.
    /// </summary>
    public class SocketManager : Manager
    {
        static readonly Queue<KeyValuePair<int, ByteBuffer>> events = new Queue<KeyValuePair<int, ByteBuffer>>();
        volatile TcpClient client;

        public static void AddEvent(int _event, ByteBuffer data)
        {
            lock (events)
            {
                events.Enqueue(new KeyValuePair<int, ByteBuffer>(_event, data));
            }
        }

        void Update()
        {
            while (true)
            {
                KeyValuePair<int, ByteBuffer> e;
                lock (events)
                {
                    if (events.Count == 0) return;
                    e = events.Dequeue();
                }
                Util.CallMethod("Network", "OnSocket", e.Key, e.Value);
            }
        }

        /// <summary>
        /// Connects in the background, closing the connection there was; then the Connect event
        /// and the messages come, until the Disconnect (closed by the server) or Exception event.
        /// </summary>
        public void SendConnect(string ip, int port)
        {
            Close();
            client = new TcpClient { NoDelay = true };
            Receive(client, ip, port);
        }

        async void Receive(TcpClient c, string ip, int port)
        {
            int code = Protocal.Disconnect;
            string reason = "closed by the server";
            try
            {
                await c.ConnectAsync(ip, port);
                AddEvent(Protocal.Connect, null);
                NetworkStream stream = c.GetStream();
                var buffer = new byte[4096];
                var pending = new List<byte>();
                int n;
                while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    // A read may end inside a frame or hold several: take every whole frame.
                    pending.AddRange(new ArraySegment<byte>(buffer, 0, n));
                    byte[] data = pending.ToArray();
                    int used = 0;
                    while (data.Length - used >= 2)
                    {
                        int length = Converter.GetBigEndian(BitConverter.ToUInt16(data, used));
                        if (data.Length - used - 2 < length) break;
                        AddEvent(Protocal.Message, new ByteBuffer(new ArraySegment<byte>(data, used + 2, length).ToArray()));
                        used += 2 + length;
                    }
                    pending.RemoveRange(0, used);
                }
            }
            catch (Exception e)
            {
                code = Protocal.Exception;
                reason = e.Message;
            }
            if (c == client)
            {
                Debug.LogWarning("Socket " + code + ": " + reason);
                AddEvent(code, null);
            }
        }

        /// <summary>
        /// Sends one frame holding the message code and the text.
        /// </summary>
        public void SendMessage(ushort net, string protoName)
        {
            if (client == null || !client.Connected)
            {
                Debug.LogError("Socket not connected: message " + net + " not sent");
                return;
            }
            byte[] text = Encoding.UTF8.GetBytes(protoName);
            var frame = new ByteBuffer();
            frame.WriteShort((ushort)(2 + text.Length));
            frame.WriteShort(net);
            frame.WriteBytes(text);
            byte[] bytes = frame.ToBytes();
            client.GetStream().Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Closes the connection; no event follows.
        /// </summary>
        public void Close()
        {
            TcpClient c = client;
            client = null;
            if (c != null) c.Close();
        }

        void OnDestroy()
        {
            Close();
        }
    }
}
