// Stand-in for Unity's UnityWebRequest: a real HTTP GET through HttpClient.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string url;
        private HttpResponseMessage response;

        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        private UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url);
        }

        public bool isNetworkError
        {
            get { return error != null; }
        }

        public long responseCode
        {
            get { return response == null ? 0 : (long)response.StatusCode; }
        }

        public AsyncOperation SendWebRequest()
        {
            AsyncOperation op = new AsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    // A failing status code leaves error null, unlike Unity, which also sets error
                    // for HTTP errors; requests here stop after ten seconds, while Unity's have no
                    // timeout by default.
                    response = await client.GetAsync(url);
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                op.progress = 1f;
                op.isDone = true;
            });
            return op;
        }

        public string GetResponseHeader(string name)
        {
            if (response == null)
            {
                return null;
            }
            if (response.Headers.TryGetValues(name, out var values) || response.Content.Headers.TryGetValues(name, out values))
            {
                return string.Join(",", values);
            }
            return null;
        }

        public void Dispose()
        {
            response?.Dispose();
        }
    }
}
