// Stand-in for the Unity engine parts the log viewer calls: Camera, Canvas, render textures and a
// blank PNG screenshot, and the legacy log callback.
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); } }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
        public RenderTexture targetTexture { get; set; }
        /// <summary>Nothing is drawn.</summary>
        public void Render() { }
    }

    public partial class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public partial class RenderTexture : Texture
    {
        /// <summary>
        /// Width, height and depth are dropped here; a Unity RenderTexture is made with that size
        /// and depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
        public static RenderTexture active { get; set; }
    }

    /// <summary>Blank placeholder: no pixels are kept; EncodeToPNG gives a black image of its size.</summary>
    public partial class Texture2D : Texture
    {
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var head = new byte[13];
            PutInt(head, 0, width);
            PutInt(head, 4, height);
            head[8] = 8;
            head[9] = 2;
            Chunk(png, "IHDR", head);
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + 3 * width];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            PutInt(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            data.CopyTo(b, 8);
            uint c = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (uint)-(int)(c & 1));
            }
            PutInt(b, 8 + data.Length, (int)~c);
            s.Write(b, 0, b.Length);
        }
    }

    public static partial class Application
    {
        static LogCallback legacyLogCallback;

        /// <summary>The one legacy handler: registering replaces the previous one.</summary>
        public static void RegisterLogCallback(LogCallback handler)
        {
            if (legacyLogCallback != null) logMessageReceived -= legacyLogCallback;
            legacyLogCallback = handler;
            if (handler != null) logMessageReceived += handler;
        }
    }
}

