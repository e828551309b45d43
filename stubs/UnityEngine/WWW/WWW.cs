// Stand-in for UnityEngine.WWW (Unity 5), own code: a real HTTP request made with HttpClient in the background.
// Every request goes to the local server stand-in at
// 127.0.0.1:$GAME_SERVER_PORT (default 18080), keeping the original path and query, so no run calls a
// host that the game's code names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>How long a coroutine polling this request blocks the frame for the reply, so that replies
        /// from the local server arrive on the frame they are first awaited and runs repeat exactly. 0 = never block.</summary>
        public static int SyncWaitMilliseconds = 10000;

        readonly Task _task;
        volatile bool _done;
        byte[] _bytes = new byte[0];
        string _error;
        Dictionary<string, string> _headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }

        /// <summary>A POST of postData (a GET when postData is null) with these request headers.</summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            _task = Task.Run(() => Send(Redirect(url), postData, headers));
        }

        public string error { get { return _done ? _error : null; } }
        public string text { get { return _done ? Encoding.UTF8.GetString(_bytes) : ""; } }

        /// <summary>Header names in upper case, plus "STATUS" with the status line.</summary>
        public Dictionary<string, string> responseHeaders { get { return _done ? _headers : new Dictionary<string, string>(); } }

        public override bool keepWaiting
        {
            get
            {
                if (!_done && SyncWaitMilliseconds > 0) _task.Wait(SyncWaitMilliseconds);
                return !_done;
            }
        }

        static string Redirect(string url)
        {
            string target = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "18080");
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return target.TrimEnd('/') + "/" + url.TrimStart('/');
            return target.TrimEnd('/') + uri.PathAndQuery;
        }

        async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using (var response = await Client.SendAsync(request).ConfigureAwait(false))
                {
                    _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    var map = new Dictionary<string, string>();
                    map["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (var h in response.Headers.Concat(response.Content.Headers))
                        map[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    _headers = map;
                    if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
            }
            finally
            {
                _done = true;
            }
        }
    }
}
