// Stand-in for Unity's UnityEngine.WWW and WWWForm (the engine is not here): real HTTP; isDone and the results come on a frame after the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly HttpJob job;
        private AssetBundle bundle;
        private int cacheVersion = -1;

        public WWW(string url) : this(url, null, null, "GET")
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers, "POST")
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null, postData == null ? "GET" : "POST")
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, headers, postData == null ? "GET" : "POST")
        {
        }

        private WWW(string url, byte[] postData, Dictionary<string, string> headers, string method)
        {
            this.url = url;
            job = new HttpJob(method, url, postData, headers, 0, null);
        }

        private WWW(string url, int version) : this(url, null, null, "GET")
        {
            cacheVersion = version;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, version);
        }

        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            // The crc is ignored here; Unity checks the downloaded bundle against it.
            return new WWW(url, version);
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return job.done; }
        }

        public float progress
        {
            // Jumps from 0 to 1 here; Unity's value rises as the data arrives.
            get { return job.done ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !job.done; }
        }

        public string error
        {
            get { return job.Error; }
        }

        public byte[] bytes
        {
            get { return job.Body; }
        }

        public int bytesDownloaded
        {
            get { return job.Body.Length; }
        }

        public string text
        {
            get
            {
                byte[] data = job.Body;
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                if (job.done && !job.IsNetworkError)
                {
                    result["STATUS"] = "HTTP/1.1 " + job.ResponseCode;
                }
                foreach (KeyValuePair<string, string> h in job.Headers)
                {
                    result[h.Key.ToUpperInvariant()] = h.Value;
                }
                return result;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!job.done || job.Error != null)
                {
                    return null;
                }
                if (bundle == null)
                {
                    string path = url;
                    int query = path.IndexOf('?');
                    if (query >= 0)
                    {
                        path = path.Substring(0, query);
                    }
                    // The bundle only takes the last segment of the URL as its name; the
                    // downloaded bytes are not read, unlike Unity's.
                    bundle = new AssetBundle(Assets.LastSegment(path));
                    if (cacheVersion >= 0)
                    {
                        Caching.MarkCached(url, cacheVersion);
                    }
                }
                return bundle;
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(Assets.LastSegment(url ?? ""));
                t.LoadImage(bytes);
                return t;
            }
        }

        // A placeholder clip named after the file asked for; null until the download is done well.
        public AudioClip GetAudioClip()
        {
            if (!job.done || job.Error != null)
            {
                return null;
            }
            return new AudioClip(Assets.LastSegment(url ?? ""));
        }

        /// <summary>
        /// Does nothing here; Unity's stops the download and frees what it holds.
        /// </summary>
        public void Dispose()
        {
        }

        public static string EscapeURL(string s)
        {
            return EscapeURL(s, Encoding.UTF8);
        }

        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null)
            {
                return null;
            }
            // The Encoding argument is ignored here and UTF-8 is always used, where Unity encodes
            // with the one passed.
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return UnEscapeURL(s, Encoding.UTF8);
        }

        public static string UnEscapeURL(string s, Encoding e)
        {
            if (s == null)
            {
                return null;
            }
            // As in EscapeURL, the Encoding argument is ignored here and UTF-8 is always used.
            return WebUtility.UrlDecode(s);
        }
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();
        private readonly string boundary = "standin" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            files.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            // The file name is dropped here, so the part is written as the field name plus ".dat";
            // Unity writes the given name into the part header.
            AddBinaryData(fieldName, contents);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            // The file name and MIME type are both dropped here, so the part is sent as
            // application/octet-stream; Unity writes both into the part header.
            AddBinaryData(fieldName, contents);
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                result["Content-Type"] = files.Count == 0
                    ? "application/x-www-form-urlencoded"
                    : "multipart/form-data; boundary=\"" + boundary + "\"";
                return result;
            }
        }

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (KeyValuePair<string, string> f in fields)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append('&');
                        }
                        sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    foreach (KeyValuePair<string, string> f in fields)
                    {
                        Write(ms, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                    }
                    foreach (KeyValuePair<string, byte[]> f in files)
                    {
                        Write(ms, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"; filename=\"" + f.Key + ".dat\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                        ms.Write(f.Value, 0, f.Value.Length);
                        Write(ms, "\r\n");
                    }
                    Write(ms, "--" + boundary + "--\r\n");
                    return ms.ToArray();
                }
            }
        }

        private static void Write(Stream s, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            s.Write(b, 0, b.Length);
        }
    }
}
