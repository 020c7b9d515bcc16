// Stand-in for Unity's web requests (UnityEngine.Networking): a real HTTP request, that reaches only
// an address on this machine (there is no other network here). It is done on the first frame after
// the send, and that frame waits for the answer, so a request takes as many frames on any machine.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        Uri uri;
        HttpContent content;

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, string postData, string contentType)
        {
            Uri.TryCreate(uri, UriKind.Absolute, out Uri to);
            return new UnityWebRequest { uri = to, content = new StringContent(postData, Encoding.UTF8, contentType) };
        }

        public void SendWebRequest()
        {
            Task<HttpResponseMessage> sent = uri != null && uri.IsLoopback ? client.PostAsync(uri, content)
                : Task.FromException<HttpResponseMessage>(new HttpRequestException("not an address on this machine"));
            Engine.later(() =>
            {
                try { downloadHandler.text = sent.Result.Content.ReadAsStringAsync().Result; }
                catch (AggregateException) { error = "Cannot connect to destination host"; }
                isDone = true;
            });
        }

        public void Dispose() { content.Dispose(); }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }
}
