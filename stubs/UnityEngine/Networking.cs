// Stand-in for UnityEngine.Networking.UnityWebRequest: a real HTTP GET through HttpClient that finishes in the background while frames go on.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler { public string text { get; internal set; } }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get => webRequest.isDone; internal set { } }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        Task task;
        volatile bool done;

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone => done;

        public UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        // Unity frees the request's native buffers here; this stand-in holds none.
        public void Dispose() { }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task ??= Task.Run(Fetch);
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        // A connection failure is a network error; a status outside 2xx, an HTTP error.
        async Task Fetch()
        {
            try
            {
                using var resp = await client.GetAsync(url);
                downloadHandler.text = await resp.Content.ReadAsStringAsync();
                isHttpError = !resp.IsSuccessStatusCode;
            }
            catch (Exception) { isNetworkError = true; }
            finally { done = true; }
        }
    }
}
