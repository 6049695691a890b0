// Stand-in of Unity's native web-request engine: one request run with .NET's HttpClient on a worker thread (file:// read from disk).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class HttpJob
    {
        static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();

        // Results, written by the worker before `done` is set.
        public long responseCode;
        public byte[] data;
        public string error;
        public bool networkError;
        public volatile float downloadProgress;
        volatile bool done;
        public bool isDone { get { return done; } }
        static int running;
        // Requests under way (counted in UnityHost.PendingWork, however their caller waits for them).
        public static int Running { get { return running; } }
        /// <summary>
        /// Any code outside 200–299 counts as an HTTP error here, while Unity's UnityWebRequest
        /// reports a protocol error only for codes of 400 and above.
        /// </summary>
        public bool httpError { get { return done && !networkError && (responseCode < 200 || responseCode >= 300); } }

        public static HttpJob Start(string url, string method, byte[] body, Dictionary<string, string> headers, int timeoutSeconds)
        {
            var job = new HttpJob();
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            if (string.IsNullOrEmpty(proxy)) proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
            var copy = headers != null ? new Dictionary<string, string>(headers) : new Dictionary<string, string>();
            Interlocked.Increment(ref running);
            Task.Run(() => job.Run(url, method ?? "GET", body, copy, timeoutSeconds, proxy));
            return job;
        }

        static HttpClient Client(string proxy)
        {
            string key = proxy ?? "";
            lock (clients)
            {
                HttpClient c;
                if (!clients.TryGetValue(key, out c))
                {
                    var handler = string.IsNullOrEmpty(proxy)
                        ? new HttpClientHandler { UseProxy = false }
                        : new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true };
                    c = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
                    clients[key] = c;
                }
                return c;
            }
        }

        void Run(string url, string method, byte[] body, Dictionary<string, string> headers, int timeoutSeconds, string proxy)
        {
            try
            {
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(url);
                else Send(url, method, body, headers, timeoutSeconds, proxy);
            }
            catch (Exception e)
            {
                networkError = true;
                error = e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host (" + Inner(e).Message + ")";
            }
            finally
            {
                downloadProgress = 1f;
                done = true;
                Interlocked.Decrement(ref running);
            }
        }

        static Exception Inner(Exception e) { while (e.InnerException != null) e = e.InnerException; return e; }

        void ReadFile(string url)
        {
            string path = Uri.UnescapeDataString(url.Substring("file://".Length));
            if (!File.Exists(path))
            {
                networkError = true;
                error = "Cannot connect to destination host (no file " + path + ")";
                return;
            }
            data = File.ReadAllBytes(path);
            responseCode = 200;
        }

        void Send(string url, string method, byte[] body, Dictionary<string, string> headers, int timeoutSeconds, string proxy)
        {
            // The proxy (the server stand-in) speaks plain HTTP: an https URL goes to it as a plain request for the same host and path.
            if (!string.IsNullOrEmpty(proxy) && url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) url = "http://" + url.Substring(8);
            using (var cts = timeoutSeconds > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)) : new CancellationTokenSource())
            using (var request = new HttpRequestMessage(new HttpMethod(method), url))
            {
                if (body != null) request.Content = new ByteArrayContent(body);
                foreach (var h in headers)
                {
                    if (request.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                    if (request.Content == null) request.Content = new ByteArrayContent(new byte[0]);
                    request.Content.Headers.Remove(h.Key);
                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using (HttpResponseMessage response = Client(proxy).SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cts.Token).GetAwaiter().GetResult())
                {
                    responseCode = (long)response.StatusCode;
                    long? total = response.Content.Headers.ContentLength;
                    using (Stream s = response.Content.ReadAsStreamAsync(cts.Token).GetAwaiter().GetResult())
                    using (var ms = new MemoryStream())
                    {
                        var buf = new byte[16384];
                        int n;
                        while ((n = s.ReadAsync(buf, 0, buf.Length, cts.Token).GetAwaiter().GetResult()) > 0)
                        {
                            ms.Write(buf, 0, n);
                            if (total > 0) downloadProgress = Math.Min(0.99f, (float)ms.Length / total.Value);
                        }
                        data = ms.ToArray();
                    }
                    if (responseCode < 200 || responseCode >= 300)
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
        }
    }
}
