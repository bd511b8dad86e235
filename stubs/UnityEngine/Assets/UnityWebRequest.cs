// Stand-in for Unity's UnityEngine.Networking: UnityWebRequest with its download and upload handlers, over the engine's HTTP core.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// SendWebRequest copies the headers and body into a single HttpJob, and that job's callback
    /// passes the whole reply to the download handler; result, error, responseCode and the response
    /// headers are then read from that job, and once it exists the request cannot be changed or
    /// sent again.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbCREATE = "CREATE";
        public const string kHttpVerbDELETE = "DELETE";

        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        readonly List<KeyValuePair<string, string>> requestHeaders = new List<KeyValuePair<string, string>>();
        HttpJob job;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest()
        {
            method = kHttpVerbGET;
        }

        public UnityWebRequest(string url) : this()
        {
            this.url = url;
        }

        public UnityWebRequest(Uri uri) : this(uri.AbsoluteUri)
        {
        }

        public UnityWebRequest(string url, string method) : this(url)
        {
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public int timeout { get; set; }
        /// <summary>
        /// redirectLimit, chunkedTransfer and useHttpContinue are stored but never passed to the
        /// transfer, unlike Unity, which applies them.
        /// </summary>
        public int redirectLimit { get; set; } = 32;
        public bool chunkedTransfer { get; set; }
        public bool useHttpContinue { get; set; } = true;
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;

        public Uri uri
        {
            get { return new Uri(url); }
            set { url = value.AbsoluteUri; }
        }

        public bool isModifiable
        {
            get { return job == null; }
        }

        public bool isDone
        {
            get { return job != null && job.Done; }
        }

        public Result result
        {
            get
            {
                if (!isDone)
                    return Result.InProgress;
                if (job.connectionError)
                    return Result.ConnectionError;
                if (job.status >= 400)
                    return Result.ProtocolError;
                return job.error != null ? Result.DataProcessingError : Result.Success;
            }
        }

        public bool isNetworkError
        {
            get { return result == Result.ConnectionError || result == Result.DataProcessingError; }
        }

        public bool isHttpError
        {
            get { return result == Result.ProtocolError; }
        }

        public string error
        {
            get
            {
                switch (result)
                {
                    case Result.ConnectionError:
                    case Result.DataProcessingError:
                        return job.error;
                    case Result.ProtocolError:
                        return job.statusLine;
                    default:
                        return null;
                }
            }
        }

        public long responseCode
        {
            get { return isDone ? job.status : 0; }
        }

        public float downloadProgress
        {
            get { return job == null ? -1f : job.DownloadProgress; }
        }

        public float uploadProgress
        {
            get { return job == null ? -1f : job.UploadProgress; }
        }

        public ulong downloadedBytes
        {
            get { return job == null ? 0ul : (ulong)job.Received; }
        }

        public ulong uploadedBytes
        {
            get { return job == null || uploadHandler == null ? 0ul : (ulong)(job.UploadProgress * (uploadHandler.data?.Length ?? 0)); }
        }

        public void SetRequestHeader(string name, string value)
        {
            if (job != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent and its request headers cannot be altered");
            requestHeaders.RemoveAll(h => h.Key.Equals(name, StringComparison.OrdinalIgnoreCase));
            requestHeaders.Add(new KeyValuePair<string, string>(name, value));
        }

        public string GetRequestHeader(string name)
        {
            return requestHeaders.Where(h => h.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Select(h => h.Value).FirstOrDefault();
        }

        public string GetResponseHeader(string name)
        {
            return isDone && job.headers != null && job.headers.TryGetValue(name, out string v) ? v : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return isDone && job.headers != null ? new Dictionary<string, string>(job.headers) : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (job != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again");
            var headers = requestHeaders.ToList();
            byte[] body = uploadHandler?.data;
            if (body != null && GetRequestHeader("Content-Type") == null)
                headers.Add(new KeyValuePair<string, string>("Content-Type", uploadHandler.contentType ?? "application/octet-stream"));
            DownloadHandler handler = downloadHandler;
            job = new HttpJob(url, method, body, headers, timeout, j =>
            {
                if (handler != null && !j.connectionError)
                    handler.Receive(j.data, j.contentType);
            });
            operation = new UnityWebRequestAsyncOperation(this);
            return operation;
        }

        public AsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            job?.Abort();
        }

        public void Dispose()
        {
            Abort();
            if (disposeDownloadHandlerOnDispose)
                downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose)
                uploadHandler?.Dispose();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbDELETE);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData));
        }

        // The string is sent url-escaped as a form body, as Unity's Post(string, string) does.
        public static UnityWebRequest Post(string uri, string postData)
        {
            var request = PostBytes(uri, string.IsNullOrEmpty(postData) ? null : Encoding.UTF8.GetBytes(WebUtility.UrlEncode(postData)));
            if (request.uploadHandler != null)
                request.uploadHandler.contentType = "application/x-www-form-urlencoded";
            return request;
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            var request = PostBytes(uri, Encoding.UTF8.GetBytes(postData ?? ""));
            request.uploadHandler.contentType = contentType;
            return request;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = PostBytes(uri, formData?.data);
            if (formData != null)
                foreach (var h in formData.headers)
                    request.SetRequestHeader(h.Key, h.Value);
            return request;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            foreach (var f in formFields)
                form.AddField(f.Key, f.Value);
            return Post(uri, form);
        }

        static UnityWebRequest PostBytes(string uri, byte[] body)
        {
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), body == null || body.Length == 0 ? null : new UploadHandlerRaw(body));
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }
    }

    // Done when its request is; the completed event is raised on the main thread in a later frame.
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
            NextFrames.When(() => request.isDone, Finish);
        }

        public UnityWebRequest webRequest { get; private set; }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }

        public override float progress
        {
            get { return isDone ? 1f : Math.Max(0f, webRequest.downloadProgress); }
        }
    }

    public class DownloadHandler : IDisposable
    {
        volatile byte[] received;
        volatile bool complete;

        // Called on the transfer's task with the whole reply, before the request counts as done.
        internal virtual void Receive(byte[] bytes, string contentType)
        {
            received = bytes;
            complete = true;
        }

        public bool isDone
        {
            get { return complete; }
        }

        public byte[] data
        {
            get { return GetData(); }
        }

        public string text
        {
            get { return GetText(); }
        }

        protected virtual byte[] GetData()
        {
            return received;
        }

        protected virtual string GetText()
        {
            byte[] d = GetData();
            return d == null ? null : Encoding.UTF8.GetString(d).TrimStart('\uFEFF');
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www)
        {
            return www.downloadHandler?.text;
        }
    }

    // The texture is made from the reply on the main thread when first asked for.
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        readonly bool readable;
        Texture2D made;

        public DownloadHandlerTexture() : this(true)
        {
        }

        public DownloadHandlerTexture(bool readable)
        {
            this.readable = readable;
        }

        public Texture2D texture
        {
            get
            {
                if (made == null && isDone)
                {
                    made = new Texture2D(2, 2);
                    made.LoadImage(GetData(), !readable);
                }
                return made;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            return (www.downloadHandler as DownloadHandlerTexture)?.texture;
        }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string url;
        readonly AudioType type;
        AudioClip made;

        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
            this.url = url;
            type = audioType;
        }

        public DownloadHandlerAudioClip(Uri uri, AudioType audioType) : this(uri.AbsoluteUri, audioType)
        {
        }

        /// <summary>
        /// Both flags are kept but ignored, and the clip is always built from the whole reply once
        /// it is done, unlike Unity, which can stream the audio or keep it compressed.
        /// </summary>
        public bool streamAudio { get; set; }
        public bool compressed { get; set; }

        public AudioClip audioClip
        {
            get
            {
                if (made == null && isDone)
                    made = AudioClip.FromData(GetData(), type, Path.GetFileNameWithoutExtension((url ?? "").Split('?')[0]));
                return made;
            }
        }

        public static AudioClip GetContent(UnityWebRequest www)
        {
            return (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;
        }
    }

    // Writes the reply to a file (creating its folder) before the request counts as done.
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        public DownloadHandlerFile(string path, bool append) : this(path)
        {
            this.append = append;
        }

        readonly bool append;

        /// <summary>
        /// Kept but never read, so nothing is deleted on abort, unlike Unity, which removes the
        /// partly written file when this is set.
        /// </summary>
        public bool removeFileOnAbort { get; set; }

        /// <summary>
        /// The whole reply is written in one step after the transfer, unlike Unity, which writes
        /// data to the file as it arrives.
        /// </summary>
        internal override void Receive(byte[] bytes, string contentType)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            using (var f = new FileStream(path, append ? FileMode.Append : FileMode.Create))
                f.Write(bytes, 0, bytes.Length);
            base.Receive(null, contentType);
        }

        protected override byte[] GetData()
        {
            throw new NotSupportedException("Raw data access is not supported");
        }

        protected override string GetText()
        {
            throw new NotSupportedException("String access is not supported");
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] body;

        public byte[] data
        {
            get { return body; }
        }

        public string contentType { get; set; }

        /// <summary>
        /// Always 0 in this stub, unlike Unity, which reports how far the upload has got.
        /// </summary>
        public float progress
        {
            get { return 0f; }
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            body = data;
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            return GetTexture(uri, false);
        }

        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
        }
    }
}
