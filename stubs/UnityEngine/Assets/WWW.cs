// Stand-in for Unity's WWW and WWWForm: real HTTP (or file://) on a background task; a coroutine waits on it across frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly HttpJob job;
        readonly string requestUrl;

        public WWW(string url) : this(url, null, new Dictionary<string, string>())
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" })
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            requestUrl = url;
            job = new HttpJob(url, postData == null ? "GET" : "POST", postData, headers?.ToList(), 0, null);
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        // A WWW disposed before its reply came never finishes.
        public bool isDone
        {
            get { return job.Done && !job.Aborted; }
        }

        public string url
        {
            get { return requestUrl; }
        }

        public float progress
        {
            get { return isDone ? 1f : job.DownloadProgress; }
        }

        public float uploadProgress
        {
            get { return job.UploadProgress; }
        }

        public int bytesDownloaded
        {
            get { return (int)job.Received; }
        }

        public string error
        {
            get
            {
                if (!isDone)
                    return null;
                if (job.error != null)
                    return job.error;
                if (job.status >= 400)
                    return job.status + " " + ReasonOf(job.statusLine);
                return null;
            }
        }

        static string ReasonOf(string statusLine)
        {
            string[] parts = (statusLine ?? "").Split(new[] { ' ' }, 3);
            return parts.Length == 3 ? parts[2] : "";
        }

        public byte[] bytes
        {
            get { return isDone ? job.data : new byte[0]; }
        }

        public string text
        {
            get { return isDone ? Encoding.UTF8.GetString(job.data).TrimStart('\uFEFF') : ""; }
        }

        // Header names in capitals, with the status line under "STATUS", as Unity gives them.
        public Dictionary<string, string> responseHeaders
        {
            get
            {
                var result = new Dictionary<string, string>();
                if (!isDone || job.headers == null)
                    return result;
                foreach (var h in job.headers)
                    result[h.Key.ToUpperInvariant()] = h.Value;
                result["STATUS"] = job.statusLine;
                return result;
            }
        }

        // A new texture from the reply each time it is asked for.
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (isDone)
                    t.LoadImage(job.data);
                return t;
            }
        }

        public Texture2D textureNonReadable
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (isDone)
                    t.LoadImage(job.data, true);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (isDone)
                tex.LoadImage(job.data);
        }

        public AudioClip audioClip
        {
            get { return GetAudioClip(true); }
        }

        public AudioClip GetAudioClip(bool threeD)
        {
            return GetAudioClip(threeD, false);
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return GetAudioClip(threeD, stream, AudioType.UNKNOWN);
        }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return AudioClip.FromData(isDone ? job.data : null, audioType, Path.GetFileNameWithoutExtension(requestUrl.Split('?')[0]));
        }

        public AssetBundle assetBundle
        {
            get { return isDone ? AssetBundle.LoadFromMemory(job.data) : null; }
        }

        public void Dispose()
        {
            job.Abort();
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static string EscapeURL(string s, Encoding e)
        {
            // The encoding argument is ignored here, because WebUtility.UrlEncode always encodes
            // as UTF-8; Unity escapes with the encoding it is given.
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }

        public static string UnEscapeURL(string s, Encoding e)
        {
            // The encoding argument is ignored here, because WebUtility.UrlDecode always decodes
            // as UTF-8; Unity unescapes with the encoding it is given.
            return WebUtility.UrlDecode(s);
        }
    }

    // Form fields for a POST: url-encoded, or multipart/form-data once binary data is added.
    public class WWWForm
    {
        readonly List<(string name, byte[] value, string fileName, string mimeType)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary;
        bool multipart;

        public WWWForm()
        {
            var rng = new System.Random();
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            boundary = new string(Enumerable.Range(0, 40).Select(_ => chars[rng.Next(chars.Length)]).ToArray());
        }

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            fields.Add((fieldName, e.GetBytes(value ?? ""), null, "text/plain; charset=\"" + e.WebName + "\""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            multipart = true;
            fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    ["Content-Type"] = multipart ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded"
                };
            }
        }

        public byte[] data
        {
            get
            {
                var o = new MemoryStream();
                void Put(string s)
                {
                    byte[] b = Encoding.UTF8.GetBytes(s);
                    o.Write(b, 0, b.Length);
                }
                if (!multipart)
                {
                    Put(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(f.value)))));
                    return o.ToArray();
                }
                foreach (var f in fields)
                {
                    Put("--" + boundary + "\r\n");
                    Put("Content-Disposition: form-data; name=\"" + f.name + "\"" + (f.fileName != null ? "; filename=\"" + f.fileName + "\"" : "") + "\r\n");
                    Put("Content-Type: " + f.mimeType + "\r\n\r\n");
                    o.Write(f.value, 0, f.value.Length);
                    Put("\r\n");
                }
                Put("--" + boundary + "--\r\n");
                return o.ToArray();
            }
        }
    }
}
