// Stand-in for UnityEngine.Networking.UnityWebRequest and UnityEngine.WWWForm: requests are sent for
// real through HttpClient (nothing adds a field to a form, so the body is empty); the operation
// completes when the response arrives.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
    }
}

namespace UnityEngine.Networking
{
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
    }

    public sealed class DownloadHandler
    {
        readonly object gate;
        string body;
        internal DownloadHandler(object gate) { this.gate = gate; }
        public string text { get { lock (gate) return body; } internal set { body = value; } }
    }

    /// <summary>
    /// The response is written by a worker thread under <c>gate</c>, which also marks the operation
    /// done; the getters take the same lock, so once isDone reads true they see the whole response.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly object gate = new object();
        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        long code;
        string failure;
        bool networkFailed;

        public string url { get; }
        public DownloadHandler downloadHandler { get; }
        public long responseCode { get { lock (gate) return code; } }
        public string error { get { lock (gate) return failure; } }
        public bool isNetworkError { get { lock (gate) return networkFailed; } }
        public bool isHttpError { get { lock (gate) return code >= 400; } }

        UnityWebRequest(string url)
        {
            this.url = url;
            downloadHandler = new DownloadHandler(gate);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest(uri); }

        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var message = new HttpRequestMessage(HttpMethod.Post, url);
            foreach (var h in requestHeaders) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
            _ = Send(message, op);
            return op;
        }

        async Task Send(HttpRequestMessage message, UnityWebRequestAsyncOperation op)
        {
            long status = 0;
            string body = null, problem = null;
            bool network = false;
            try
            {
                using (message)
                using (var response = await client.SendAsync(message, cancel.Token).ConfigureAwait(false))
                {
                    status = (long)response.StatusCode;
                    body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) problem = $"HTTP/{response.Version} {status} {response.ReasonPhrase}";
                }
            }
            catch (Exception e)
            {
                network = true;
                problem = e is OperationCanceledException ? "Request aborted" : e.Message;
            }
            lock (gate)
            {
                code = status;
                failure = problem;
                networkFailed = network;
                downloadHandler.text = body;
                op.Complete();
            }
        }

        /// <summary>Aborts a request still on its way.</summary>
        public void Dispose() { cancel.Cancel(); }
    }
}
