// The transfer core behind WWW and UnityWebRequest: a background task on one shared HttpClient (file:// read from disk); done flips last.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class HttpJob
    {
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            UseCookies = false,
            AutomaticDecompression = DecompressionMethods.All,
            MaxAutomaticRedirections = 32
        })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        volatile bool aborted;
        long received;
        long expected = -1;
        long sent;
        readonly long toSend;

        // Read only once Done is true.
        internal long status;
        internal string statusLine;
        internal byte[] data = new byte[0];
        internal string contentType;
        internal Dictionary<string, string> headers;
        internal string error;
        internal bool connectionError;

        internal HttpJob(string url, string method, byte[] body, List<KeyValuePair<string, string>> requestHeaders, int timeoutSeconds, Action<HttpJob> beforeDone)
        {
            toSend = body == null ? 0 : body.Length;
            if (timeoutSeconds > 0)
                cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            var headerList = requestHeaders == null ? new List<KeyValuePair<string, string>>() : requestHeaders.ToList();
            Task.Run(() => Run(url, method, body, headerList, beforeDone));
        }

        internal bool Done
        {
            get { return done; }
        }

        internal bool Aborted
        {
            get { return aborted; }
        }

        internal long Received
        {
            get { return Interlocked.Read(ref received); }
        }

        internal float DownloadProgress
        {
            get
            {
                if (done)
                    return 1f;
                long total = Interlocked.Read(ref expected);
                return total > 0 ? Math.Min(1f, (float)Received / total) : 0f;
            }
        }

        internal float UploadProgress
        {
            get { return done ? 1f : toSend == 0 ? 0f : (float)Interlocked.Read(ref sent) / toSend; }
        }

        internal void Abort()
        {
            if (done)
                return;
            aborted = true;
            cancel.Cancel();
        }

        static bool IsContentHeader(string name)
        {
            return name.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) || name.Equals("Expires", StringComparison.OrdinalIgnoreCase)
                || name.Equals("Last-Modified", StringComparison.OrdinalIgnoreCase) || name.Equals("Allow", StringComparison.OrdinalIgnoreCase);
        }

        async Task Run(string url, string method, byte[] body, List<KeyValuePair<string, string>> requestHeaders, Action<HttpJob> beforeDone)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                    throw new UriFormatException("URL is malformed: " + url);
                if (uri.IsFile)
                    ReadFile(uri.LocalPath);
                else
                    await Send(uri, method, body, requestHeaders);
            }
            catch (OperationCanceledException)
            {
                connectionError = true;
                error = aborted ? "Request aborted" : "Request timeout";
            }
            catch (HttpRequestException e)
            {
                connectionError = true;
                error = e.InnerException is SocketException se && (se.SocketErrorCode == SocketError.HostNotFound || se.SocketErrorCode == SocketError.NoData)
                    ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                connectionError = true;
                error = e.Message;
            }
            try
            {
                beforeDone?.Invoke(this);
            }
            catch (Exception e)
            {
                error = error ?? e.Message;
            }
            done = true;
        }

        void ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                connectionError = true;
                error = "Cannot connect to destination host";
                return;
            }
            data = File.ReadAllBytes(path);
            Interlocked.Exchange(ref received, data.Length);
            status = 200;
            statusLine = "HTTP/1.1 200 OK";
            headers = new Dictionary<string, string> { ["Content-Length"] = data.Length.ToString() };
        }

        async Task Send(Uri uri, string method, byte[] body, List<KeyValuePair<string, string>> requestHeaders)
        {
            using (var request = new HttpRequestMessage(new HttpMethod(method), uri))
            {
                if (body != null)
                    request.Content = new ByteArrayContent(body);
                foreach (var h in requestHeaders)
                {
                    if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (IsContentHeader(h.Key))
                    {
                        if (request.Content == null)
                            continue;
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else
                    {
                        request.Headers.Remove(h.Key);
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token))
                {
                    // In this stub the sent count jumps from zero to the full body size only once
                    // response headers arrive, so UploadProgress goes from 0 to 1 in one step,
                    // while Unity's UnityWebRequest reports upload progress as the body is sent.
                    Interlocked.Exchange(ref sent, toSend);
                    Interlocked.Exchange(ref expected, response.Content.Headers.ContentLength ?? -1);
                    var buffer = new MemoryStream();
                    using (Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token))
                    {
                        var chunk = new byte[16384];
                        int n;
                        while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0)
                        {
                            buffer.Write(chunk, 0, n);
                            Interlocked.Add(ref received, n);
                        }
                    }
                    var all = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var h in response.Headers.Concat(response.Content.Headers))
                        all[h.Key] = string.Join(", ", h.Value);
                    data = buffer.ToArray();
                    contentType = response.Content.Headers.ContentType?.ToString();
                    headers = all;
                    status = (int)response.StatusCode;
                    statusLine = "HTTP/" + response.Version.ToString(2) + " " + status + " " + response.ReasonPhrase;
                }
            }
        }
    }
}
