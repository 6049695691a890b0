// Stand-in of Unity's decoding of downloaded media: textures (PNG/JPEG, size only) and audio clips (length estimated).
namespace UnityEngine.Networking
{
    internal static class ImageData
    {
        // Null when the bytes are no picture Unity can read.
        public static Texture2D Decode(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return null;
            var t = new Texture2D(2, 2);
            return t.LoadImage(bytes) ? t : null;
        }
    }

    internal static class AudioData
    {
        // WAV: from its header; anything else is taken as 128 kbit/s MP3.
        public static AudioClip Clip(string name, byte[] bytes)
        {
            float seconds = bytes.Length * 8f / 128000f;
            if (bytes.Length >= 44 && bytes[0] == 'R' && bytes[1] == 'I' && bytes[8] == 'W')
            {
                int byteRate = bytes[28] | (bytes[29] << 8) | (bytes[30] << 16) | (bytes[31] << 24);
                seconds = byteRate > 0 ? (bytes.Length - 44f) / byteRate : 0f;
            }
            return new AudioClip { name = name, length = seconds };
        }
    }
}
