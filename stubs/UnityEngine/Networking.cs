// Stand-in for UnityEngine.Networking (UnityWebRequest, DownloadHandler, UploadHandler, UnityWebRequestAsyncOperation)
// and UnityEngine.WWW / WWWForm: real HTTP requests through System.Net.Http. A request runs in the background; EngineLoop
// notices at the start of a frame that it has finished, fills in the results and completes its operation, so that a
// coroutine that yields the operation (or the WWW) goes on in that frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal byte[] received;
        public byte[] data => received;
        /// <summary>
        /// The bytes are always decoded as UTF-8, while Unity takes the charset from the response's
        /// Content-Type when it names one.
        /// </summary>
        public string text => received == null ? null : Encoding.UTF8.GetString(received);
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) => www.downloadHandler?.text;
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbDELETE = "DELETE", kHttpVerbHEAD = "HEAD";

        static readonly HttpClient client = new HttpClient();
        static readonly List<UnityWebRequest> inFlight = new List<UnityWebRequest>();

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders;
        Task<(long code, byte[] body, Dictionary<string, string> headers, string error)> task;
        CancellationTokenSource cancel;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public string url { get; set; }
        public Uri uri { get => new Uri(url); set => url = value.ToString(); }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool isDone { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        /// <summary>
        /// Progress and downloadedBytes stay at zero until the request is finished and then jump,
        /// while Unity reports the fraction and bytes received so far.
        /// </summary>
        public float downloadProgress => isDone ? 1f : 0f;
        public float uploadProgress => isDone ? 1f : 0f;
        public ulong downloadedBytes => (ulong)(downloadHandler?.data?.Length ?? 0);

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);

        public static UnityWebRequest Post(string uri, string postData)
        {
            var up = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            var up = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")) { contentType = contentType };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            var up = new UploadHandlerRaw(form.data) { contentType = "application/x-www-form-urlencoded" };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }

        public static UnityWebRequest Put(string uri, string bodyData) =>
            new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData ?? "")));

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;
        public string GetRequestHeader(string name) => requestHeaders.TryGetValue(name, out var v) ? v : null;
        public string GetResponseHeader(string name) => responseHeaders != null && responseHeaders.TryGetValue(name.ToLowerInvariant(), out var v) ? v : null;
        public Dictionary<string, string> GetResponseHeaders() => responseHeaders;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns the same operation, while Unity throws an
            // InvalidOperationException for a request that has already been sent.
            if (operation != null) return operation;
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            task = Run(cancel.Token);
            inFlight.Add(this);
            return operation;
        }

        [Obsolete("Use SendWebRequest")] public UnityWebRequestAsyncOperation Send() => SendWebRequest();

        async Task<(long, byte[], Dictionary<string, string>, string)> Run(CancellationToken token)
        {
            try
            {
                using var msg = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler?.data != null)
                {
                    msg.Content = new ByteArrayContent(uploadHandler.data);
                    if (uploadHandler.contentType != null) msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                }
                foreach (var h in requestHeaders)
                    if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var resp = await client.SendAsync(msg, token).ConfigureAwait(false);
                var body = await resp.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                var headers = resp.Headers.Concat(resp.Content.Headers).ToDictionary(h => h.Key.ToLowerInvariant(), h => string.Join(", ", h.Value));
                return ((long)resp.StatusCode, body, headers, null);
            }
            catch (OperationCanceledException) { return (0, null, null, cancel.IsCancellationRequested && timeout > 0 ? "Request timeout" : "Request aborted"); }
            catch (Exception e) { return (0, null, null, e.InnerException?.Message ?? e.Message); }
        }

        /// <summary>Completes the requests that have finished (called by EngineLoop at the start of each frame).</summary>
        internal static void PollAll()
        {
            foreach (var r in inFlight.ToArray())
                if (r.task.IsCompleted) { inFlight.Remove(r); r.Finish(); }
        }

        void Finish()
        {
            var (code, body, headers, err) = task.Result;
            responseCode = code;
            responseHeaders = headers;
            // Unity's error for a protocol error also carries the status text after the code, as
            // in "HTTP/1.1 404 Not Found"; here the code stands alone.
            if (err != null) { error = err; result = Result.ConnectionError; }
            else if (code >= 400) { error = "HTTP/1.1 " + code; result = Result.ProtocolError; }
            else result = Result.Success;
            if (downloadHandler != null) { downloadHandler.received = body ?? new byte[0]; downloadHandler.isDone = true; }
            isDone = true;
            operation.Complete();
        }

        /// <summary>Waits (blocking) for the request's answer and completes it; for WWW's synchronous reads.</summary>
        internal void WaitNow()
        {
            if (task == null || isDone) return;
            task.Wait();
            inFlight.Remove(this);
            Finish();
        }

        public void Abort() => cancel?.Cancel();
        public void Dispose() { cancel?.Dispose(); }
    }
}

namespace UnityEngine
{
    /// <summary>The old request class: starts a request on creation; a coroutine can yield it.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form.data) { }

        public WWW(string url, byte[] postData)
        {
            request = postData == null ? UnityWebRequest.Get(url) : new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" });
            request.SendWebRequest();
        }

        public string url => request.url;
        public bool isDone => request.isDone;
        public override bool keepWaiting => !request.isDone;
        public string error => request.isDone ? request.error : null;
        /// <summary>
        /// This blocks until the answer comes for any URL, while Unity waits only for local files
        /// and otherwise logs an error and returns an empty string.
        /// </summary>
        public string text { get { request.WaitNow(); return request.downloadHandler.text ?? ""; } }
        public byte[] bytes { get { request.WaitNow(); return request.downloadHandler.data ?? new byte[0]; } }
        public Dictionary<string, string> responseHeaders => request.GetResponseHeaders() ?? new Dictionary<string, string>();
        public float progress => request.downloadProgress;
        public void Dispose() => request.Dispose();
        /// <summary>
        /// Spaces become %20 and a plus sign is left as it is when unescaping, while Unity's WWW
        /// writes a space as + and reads + back as a space.
        /// </summary>
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value) => fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
    }
}
