using System;
using System.IO;

namespace LuaFramework
{
    /// <summary>
    /// The bytes of a socket message: written in the server's big-endian order, or the body of a
    /// received frame.
    /// </summary>
    public class ByteBuffer
    {
        readonly MemoryStream stream = new MemoryStream();

        public ByteBuffer()
        {
        }

        public ByteBuffer(byte[] data)
        {
            WriteBytes(data);
        }

        public void WriteShort(ushort v)
        {
            WriteBytes(BitConverter.GetBytes(Converter.GetBigEndian(v)));
        }

        public void WriteBytes(byte[] v)
        {
            stream.Write(v, 0, v.Length);
        }

        public byte[] ToBytes()
        {
            return stream.ToArray();
        }
    }
}
