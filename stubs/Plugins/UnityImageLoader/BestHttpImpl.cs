// Stand-in for UnityImageLoader's BestHttpImpl (UnityImageLoader.Http): GETs a URL through HttpClient and answers on the main thread, from a coroutine on a runner object kept across scenes.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace UnityImageLoader.Http
{
    public class BestHttpImpl
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        class Reply
        {
            public byte[] body;
            public int status;
            public string error;
            public volatile float progress;
        }

        // onComplete gets the body, the HTTP status (0 when no answer came) and whether it was a 2xx answer; onProgress gets the share received, 0..1.
        public void Get(string url, Action<byte[], int, bool> onComplete, Action<float> onProgress)
        {
            var reply = new Reply();
            CancellationToken token = BestHTTP.HTTPManager.Token;
            Task task = Task.Run(() => Fetch(url, reply, token));
            Runner.Run(Wait(url, task, reply, onComplete, onProgress));
        }

        static async Task Fetch(string url, Reply reply, CancellationToken token)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    reply.body = await File.ReadAllBytesAsync(new Uri(url).LocalPath, token);
                    reply.status = 200;
                    return;
                }
                using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token))
                using (Stream stream = await response.Content.ReadAsStreamAsync(token))
                {
                    long total = response.Content.Headers.ContentLength ?? -1;
                    var received = new MemoryStream();
                    var buffer = new byte[81920];
                    int n;
                    while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                    {
                        received.Write(buffer, 0, n);
                        if (total > 0)
                        {
                            reply.progress = Math.Min(1f, received.Length / (float)total);
                        }
                    }
                    reply.body = received.ToArray();
                    reply.status = (int)response.StatusCode;
                }
            }
            catch (Exception e)
            {
                reply.body = null;
                reply.status = 0;
                reply.error = token.IsCancellationRequested ? "aborted" : e.Message;
            }
        }

        static IEnumerator Wait(string url, Task task, Reply reply, Action<byte[], int, bool> onComplete, Action<float> onProgress)
        {
            float shown = 0f;
            while (!task.IsCompleted)
            {
                if (onProgress != null && reply.progress > shown)
                {
                    shown = reply.progress;
                    onProgress(shown);
                }
                yield return null;
            }
            bool ok = reply.status >= 200 && reply.status < 300 && reply.body != null;
            if (!ok)
            {
                Debug.LogWarning("BestHttpImpl: GET " + url + " failed: " + (reply.error ?? "HTTP " + reply.status));
            }
            else if (onProgress != null && shown < 1f)
            {
                onProgress(1f);
            }
            if (onComplete != null)
            {
                onComplete(reply.body, reply.status, ok);
            }
        }

        class Runner : MonoBehaviour
        {
            static Runner instance;

            public static void Run(IEnumerator routine)
            {
                if (instance == null)
                {
                    var go = new GameObject("UnityImageLoader");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<Runner>();
                }
                instance.StartCoroutine(routine);
            }
        }
    }
}
