// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP GET (HttpClient) run in the background;
// yielding SendWebRequest() in a coroutine resumes it when the request is done. A failed request sets
// isNetworkError and error; an HTTP error status sets isHttpError and error.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly string url;
        private Task sending;

        private UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        // Seconds; 0 = no limit.
        public int timeout { get; set; }

        public bool isNetworkError { get; private set; }

        public bool isHttpError { get; private set; }

        public string error { get; private set; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        internal bool Done
        {
            get { return sending.IsCompleted; }
        }

        /// <summary>
        /// Each call starts another send, whereas Unity throws when a request is sent twice.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            sending = Task.Run(Send);
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Send()
        {
            try
            {
                using (CancellationTokenSource limit = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource())
                using (HttpResponseMessage response = await client.GetAsync(url, limit.Token))
                {
                    downloadHandler.text = await response.Content.ReadAsStringAsync(limit.Token);
                    if (!response.IsSuccessStatusCode)
                    {
                        isHttpError = true;
                        error = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                // The message is the .NET exception text, not Unity's own error strings.
                error = e is OperationCanceledException ? "Request timeout" : e.Message;
            }
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        internal override bool Done
        {
            get { return request.Done; }
        }
    }
}
