// Stand-in for the Unity engine's Texture2D.LoadImage: the blank placeholder takes the size of the
// PNG image it is given, nothing else.
namespace UnityEngine
{
    public partial class Texture2D
    {
        /// <summary>Takes the size of the PNG image in data; other data gives false and no change.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }
}
