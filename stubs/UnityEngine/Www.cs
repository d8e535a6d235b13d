// Engine stand-in (not Unity): WWW and WWWForm; file:// URLs read from disk, http(s):// fetched for real on a background thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// WWWForm builds a request body and its matching Content-Type, and WWW hands every outcome to
    /// Finish, which sets bytes, error and progress under a lock before raising done, so readers
    /// that check done see a complete result.
    /// </summary>
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
        readonly string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        /// <summary>
        /// In this stub the encoding is ignored and the value is always sent as UTF-8, while Unity
        /// encodes the value with the given encoding.
        /// </summary>
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, "file.dat", null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream")); }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"" } }; }
        }
        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                    return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value))));
                var ms = new MemoryStream();
                Action<string> w = s => { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
                foreach (var f in fields)
                    w("--" + boundary + "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in files)
                {
                    w("--" + boundary + "\r\nContent-Type: " + f.Item4 + "\r\nContent-disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\n\r\n");
                    ms.Write(f.Item2, 0, f.Item2.Length);
                    w("\r\n");
                }
                w("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    public class WWW : IDisposable
    {
        readonly string m_url;
        volatile bool done;
        byte[] m_bytes;
        string m_error;
        float m_progress;
        Dictionary<string, string> m_headers = new Dictionary<string, string>();
        HttpWebRequest request;
        Texture2D m_texture;
        AssetBundle m_bundle;
        bool disposed;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_url = url;
            string path;
            if (IsHttp(url)) { var t = new Thread(() => Fetch(postData, headers)) { IsBackground = true, Name = "WWW" }; t.Start(); }
            else if ((path = LocalPath(url)) != null) ReadFile(path);
            else Finish(null, "<url> malformed");
        }

        /// <summary>
        /// Nothing is cached here: version and crc are ignored and every call downloads or reads
        /// again, whereas Unity keeps the downloaded file in its cache and reuses it for the same
        /// version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

        static bool IsHttp(string url) { return url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)); }
        static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                var p = UnEscapeURL(url.Substring(7).Replace("+", "%2B"));
                if (p.Length > 3 && p[0] == '/' && p[2] == ':') p = p.Substring(1);
                return p;
            }
            return File.Exists(url) ? url : null;
        }

        void ReadFile(string path)
        {
            try { Finish(File.ReadAllBytes(path), null); }
            catch (Exception e) { Finish(null, "Couldn't open file " + path + " (" + e.Message + ")"); }
        }

        void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                request = (HttpWebRequest)WebRequest.Create(m_url);
                request.Timeout = 30000;
                request.ReadWriteTimeout = 30000;
                if (headers != null)
                    foreach (var h in headers)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = h.Value;
                        else if (h.Key.Equals("User-Agent", StringComparison.OrdinalIgnoreCase)) request.UserAgent = h.Value;
                        else request.Headers[h.Key] = h.Value;
                    }
                if (postData != null)
                {
                    request.Method = "POST";
                    if (request.ContentType == null) request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = postData.Length;
                    using (var s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                HttpWebResponse resp;
                string err = null;
                try { resp = (HttpWebResponse)request.GetResponse(); }
                catch (WebException we) when (we.Response is HttpWebResponse)
                {
                    resp = (HttpWebResponse)we.Response;
                    err = (int)resp.StatusCode + " " + resp.StatusDescription;
                }
                using (resp)
                {
                    var hd = new Dictionary<string, string> { { "STATUS", "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.StatusDescription } };
                    foreach (string k in resp.Headers.AllKeys) hd[k.ToUpperInvariant()] = resp.Headers[k];
                    m_headers = hd;
                    long total = resp.ContentLength;
                    var ms = new MemoryStream();
                    using (var s = resp.GetResponseStream())
                    {
                        var buf = new byte[16384];
                        int n;
                        while ((n = s.Read(buf, 0, buf.Length)) > 0)
                        {
                            if (disposed) { Finish(null, "aborted"); return; }
                            ms.Write(buf, 0, n);
                            if (total > 0) m_progress = Math.Min(0.99f, (float)ms.Length / total);
                        }
                    }
                    Finish(ms.ToArray(), err);
                }
            }
            catch (Exception e) { Finish(null, e.Message); }
        }

        void Finish(byte[] data, string error)
        {
            lock (this) { m_bytes = data ?? new byte[0]; m_error = error; m_progress = 1f; }
            done = true;
        }

        public string url { get { return m_url; } }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : m_progress; } }
        public string error { get { lock (this) return m_error; } }
        public byte[] bytes { get { lock (this) return done ? m_bytes : new byte[0]; } }
        public int size { get { return bytes.Length; } }
        public string text { get { return done ? DecodeText(bytes) : ""; } }
        public Dictionary<string, string> responseHeaders { get { return m_headers; } }
        public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
        public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
        public AssetBundle assetBundle
        {
            get
            {
                if (m_bundle == null && done && m_error == null) m_bundle = AssetBundle.FromBytes(bytes, Path.GetFileNameWithoutExtension(new Uri(m_url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(m_url).AbsolutePath : m_url));
                return m_bundle;
            }
        }
        /// <summary>
        /// The clip gets only the URL as its name and none of the downloaded audio, and the flags
        /// and audio type are ignored, whereas Unity decodes the bytes into the clip.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD) { return new AudioClip { name = m_url }; }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD); }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { return GetAudioClip(threeD); }
        public void LoadImageIntoTexture(Texture2D tex) { if (done && tex != null) tex.LoadImage(bytes); }
        public void Dispose() { disposed = true; try { if (request != null && !done) request.Abort(); } catch { } }

        internal static string DecodeText(byte[] b)
        {
            if (b == null) return "";
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (var b in e.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '*') sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
        public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
        public static string UnEscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            var bytes = new List<byte>();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '+') bytes.Add((byte)' ');
                else if (c == '%' && i + 2 < s.Length && IsHex(s[i + 1]) && IsHex(s[i + 2])) { bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
                else bytes.AddRange(e.GetBytes(c.ToString()));
            }
            return e.GetString(bytes.ToArray());
        }
        static bool IsHex(char c) { return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F'); }
    }
}
