// Stand-in for Unity's engine (not Unity's code): WWW does real HTTP and file reads. The code's
// hosts are placeholders (*.example); the setting STANDIN_SERVER (host:port) sends them to the local
// server stand-in. No other address is reached: a request to one fails with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Requests made here fail after 30 seconds, while Unity's WWW has no timeout of its own.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool _done;
        private byte[] _bytes = new byte[0];
        private string _error;

        public string url { get; private set; }
        public bool isDone { get { return _done; } }
        public string error { get { return _error; } }
        public byte[] bytes { get { return _bytes; } }
        public int size { get { return _bytes == null ? 0 : _bytes.Length; } }
        public string text { get { return _bytes == null ? "" : Encoding.UTF8.GetString(_bytes); } }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public override bool keepWaiting { get { return !_done; } }

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Run(postData, headers));
        }

        /// <summary>Where a URL of the code really goes here, or null with the reason when it may not go anywhere.</summary>
        public static Uri Route(string url, out string refusal)
        {
            refusal = null;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) { refusal = "Malformed URL: " + url; return null; }
            if (uri.IsFile) return uri;
            if (uri.Host.EndsWith(".example", StringComparison.OrdinalIgnoreCase) || uri.Host == "example")
            {
                var server = Environment.GetEnvironmentVariable("STANDIN_SERVER");
                if (string.IsNullOrEmpty(server)) { refusal = "Cannot resolve destination host (STANDIN_SERVER is not set)"; return null; }
                return new Uri("http://" + server + uri.PathAndQuery);
            }
            IPAddress ip;
            if (uri.IsLoopback || (IPAddress.TryParse(uri.Host, out ip) && IPAddress.IsLoopback(ip))) return uri;
            refusal = "Cannot connect to destination host " + uri.Host + " (the stand-in reaches only this machine)";
            return null;
        }

        private async Task Run(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                string refusal;
                var target = Route(url, out refusal);
                if (target == null) { _error = refusal; return; }
                if (target.IsFile)
                {
                    if (File.Exists(target.LocalPath)) _bytes = File.ReadAllBytes(target.LocalPath);
                    else _error = "Couldn't open file " + target.LocalPath;
                    return;
                }
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.Remove(h.Key);
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using (var response = await _client.SendAsync(request))
                {
                    _bytes = await response.Content.ReadAsByteArrayAsync();
                    foreach (var h in response.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    responseHeaders["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                _done = true;
            }
        }

        public Texture2D texture
        {
            get { var t = new Texture2D(2, 2); t.LoadImage(_bytes); return t; }
        }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(_bytes); }
        public void Dispose() { }
    }

    public class WWWForm
    {
        private readonly List<string> _fields = new List<string>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public void AddField(string fieldName, string value) { _fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? "")); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", _fields)); } }
    }
}
