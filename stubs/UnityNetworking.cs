// Stand-in for Unity's web requests, WWW and Networking.UnityWebRequest, doing real HTTP asynchronously:
// isDone turns true when the reply is in. A URL with no scheme is http.
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Send turns the form, when given, into a form-encoded POST and otherwise sends a GET; WWW
    /// keeps the task and reads its result when asked, while UnityWebRequest copies the result into
    /// its properties once the task completes.
    /// </summary>
    static class Http
    {
        static readonly HttpClient client = new HttpClient();

        // A request that gets no reply gives code 0 and no body.
        internal static async Task<(long code, byte[] body)> Send(string url, WWWForm form, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url.Contains("://") ? url : "http://" + url);
            if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
            foreach (var header in headers) request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            try
            {
                HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                return ((long)response.StatusCode, await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
            }
            catch (HttpRequestException)
            {
                return (0, new byte[0]);
            }
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW
    {
        readonly Task<(long code, byte[] body)> reply;

        public WWW(string url, WWWForm form = null)
        {
            reply = Http.Send(url, form, new Dictionary<string, string>());
        }

        public bool isDone => reply.IsCompleted;
        public string text => Encoding.UTF8.GetString(reply.Result.body);
        // Null when the reply came with a success status.
        public string error => reply.Result.code == 0 ? "Cannot connect to destination host" : reply.Result.code >= 400 ? reply.Result.code + " error" : null;
        /// <summary>
        /// Copies the reply bytes into the texture unchanged, where Unity's WWW decodes them as a
        /// PNG or JPG image.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture) => texture.data = reply.Result.body;
        /// <summary>
        /// Does nothing here, while Unity frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : System.IDisposable
    {
        readonly string url;
        readonly WWWForm form;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        UnityWebRequest(string url, WWWForm form)
        {
            this.url = url;
            this.form = form;
        }

        public bool isNetworkError { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, null);
        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, formData);
        public void SetRequestHeader(string name, string value) => headers[name] = value;
        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { task = Receive() };
        public void Dispose() { }

        async Task Receive()
        {
            var (code, body) = await Http.Send(url, form, headers).ConfigureAwait(false);
            responseCode = code;
            isNetworkError = code == 0;
            downloadHandler.text = Encoding.UTF8.GetString(body);
        }
    }
}
