// Stand-in of UnityEngine's WWW and WWWForm (real HTTP through HttpJob; asset bundles cannot be loaded here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpJob job;
        readonly bool isBundle;
        string bundleError;
        Texture2D m_Texture;
        bool m_Decoded;

        public WWW(string url) : this(url, false) { }

        WWW(string url, bool bundle)
        {
            this.url = url;
            isBundle = bundle;
            job = HttpJob.Start(url, "GET", null, null, 0);
        }

        public string url { get; private set; }
        public bool isDone { get { return job.isDone; } }
        public float progress { get { return job.isDone ? 1f : job.downloadProgress; } }
        public override bool keepWaiting { get { return !job.isDone; } }

        public string error
        {
            get
            {
                if (!job.isDone) return null;
                if (job.error != null) return job.networkError ? job.error : job.error.Replace("HTTP/1.1 ", "");
                if (isBundle) BundleError();
                return bundleError;
            }
        }

        public byte[] bytes { get { return job.isDone && job.data != null ? job.data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                if (!m_Decoded && job.isDone) { m_Decoded = true; m_Texture = ImageData.Decode(bytes); }
                return m_Texture;
            }
        }

        // No asset bundles in the stand-in: null, and the error says so.
        public AssetBundle assetBundle
        {
            get
            {
                if (job.isDone) BundleError();
                return null;
            }
        }

        void BundleError()
        {
            if (bundleError == null) bundleError = "The AssetBundle '" + url + "' can't be loaded (no asset bundles in this stand-in).";
        }

        public AudioClip GetAudioClip() { return GetAudioClip(true, false, AudioType.UNKNOWN); }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            // The threeD, stream and audioType arguments are ignored here, while Unity uses them
            // to set up and decode the clip.
            return AudioData.Clip(Path.GetFileNameWithoutExtension(url), bytes);
        }

        /// <summary>
        /// Version, hash and crc are ignored and nothing is cached, unlike Unity, which keeps
        /// downloaded bundles in its cache and reuses them by version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, true); }
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) { return new WWW(url, true); }

        public void Dispose() { }
    }

    public class WWWForm
    {
        class Part { public string name; public byte[] data; public string fileName; public string mime; }

        readonly List<Part> parts = new List<Part>();
        readonly string boundary = "----UnityForm" + Guid.NewGuid().ToString("N");
        bool binary;

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
        public void AddField(string fieldName, string value, Encoding e)
        {
            parts.Add(new Part { name = fieldName, data = e.GetBytes(value ?? ""), mime = "text/plain; charset=\"" + e.WebName + "\"" });
        }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            binary = true;
            parts.Add(new Part { name = fieldName, data = contents ?? new byte[0], fileName = fileName ?? "file.dat", mime = mimeType ?? "application/octet-stream" });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var h = new Dictionary<string, string>();
                h["Content-Type"] = binary ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";
                return h;
            }
        }

        // Fields only: url-encoded; with binary data: multipart/form-data.
        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                if (!binary)
                {
                    for (int i = 0; i < parts.Count; i++)
                    {
                        if (i > 0) ms.WriteByte((byte)'&');
                        Write(ms, Escape(Encoding.UTF8.GetBytes(parts[i].name)) + "=" + Escape(parts[i].data));
                    }
                    return ms.ToArray();
                }
                foreach (Part p in parts)
                {
                    Write(ms, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + p.name + "\"");
                    if (p.fileName != null) Write(ms, "; filename=\"" + p.fileName + "\"");
                    Write(ms, "\r\nContent-Type: " + p.mime + "\r\n\r\n");
                    ms.Write(p.data, 0, p.data.Length);
                    Write(ms, "\r\n");
                }
                Write(ms, "--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }

        static void Write(MemoryStream ms, string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }

        static string Escape(byte[] bytes)
        {
            var sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~') sb.Append(c);
                else sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
