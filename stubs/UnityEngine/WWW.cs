// Stand-in for the Unity engine: WWW and WWWForm, a real HTTP request (GET, or POST of the form's fields).
// The standard http_proxy setting points the game's server hosts at a local stand-in.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>Yielding it waits until the request is done (at most 10 s here).</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly Dictionary<string, HttpClient> _clients = new Dictionary<string, HttpClient>();
        readonly Task<HttpResponseMessage> _request;
        string _text;
        string _error;
        bool _done;

        public WWW(string url)
        {
            this.url = url;
            _request = Client().GetAsync(url);
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            _request = Client().PostAsync(url, new FormUrlEncodedContent(form.fields));
        }

        public string url;

        /// <summary>The http_proxy setting is read at each request, so a host may change it between runs.</summary>
        static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? "";
            HttpClient client;
            if (!_clients.TryGetValue(proxy, out client))
            {
                HttpClientHandler handler = new HttpClientHandler();
                if (proxy != "") handler.Proxy = new WebProxy(proxy);
                else handler.UseProxy = false;
                client = new HttpClient(handler);
                _clients[proxy] = client;
            }
            return client;
        }

        public float progress { get { return isDone ? 1f : 0f; } }
        public bool isDone { get { Finish(false); return _done; } }
        public string text { get { Finish(true); return _text; } }
        public string error { get { Finish(true); return _error; } }
        public override bool keepWaiting { get { Finish(true); return !_done; } }

        void Finish(bool wait)
        {
            if (_done) return;
            try
            {
                if (wait) ((Task)_request).Wait(TimeSpan.FromSeconds(10));
            }
            catch (AggregateException)
            {
            }
            if (!_request.IsCompleted) return;
            _done = true;
            _text = "";
            try
            {
                HttpResponseMessage response = _request.Result;
                _text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                _error = e.GetBaseException().Message;
            }
        }

        public void Dispose() { }
    }
}
