// Stand-in of UnityEngine.Networking's download/upload handlers (DownloadHandlerBuffer, DownloadHandlerTexture, UploadHandlerRaw).
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        byte[] m_Data;
        public bool isDone { get; private set; }
        public byte[] data { get { return m_Data; } }
        public string text { get { return m_Data == null ? "" : Encoding.UTF8.GetString(m_Data); } }

        internal virtual void Receive(byte[] body) { m_Data = body ?? new byte[0]; isDone = true; }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;
        bool m_Decoded;

        public DownloadHandlerTexture() : this(true) { }
        /// <summary>
        /// The readable flag is ignored here, unlike Unity, where it decides whether the decoded
        /// texture's pixels stay readable from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        // Decoded on first use, on the main thread; null when the body is no PNG/JPEG image.
        public Texture2D texture
        {
            get
            {
                if (!m_Decoded && isDone) { m_Decoded = true; m_Texture = ImageData.Decode(data); }
                return m_Texture;
            }
        }
    }

    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}
