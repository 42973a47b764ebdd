// Stand-in for the game's server and content host (not the real server): an HTTP listener on 127.0.0.1 that
// answers the connection probe, serves content/ and answers the game's API calls (see Api).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServerStandIn
{
    /// <summary>
    /// Routes: /check/ (the connection probe), /content/... and /bf/content/... (files under the
    /// content folder: STANDIN_CONTENT_DIR, else the copy of the repository's content/ built beside the server), and any
    /// .../api.php (the API, form fields in, JSON out).
    /// </summary>
    public class Server
    {
        public const string ContentSetting = "STANDIN_CONTENT_DIR";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Api _api;

        public string ContentDir { get; private set; }

        /// <summary>The API methods called so far, in the order they came.</summary>
        public readonly ConcurrentQueue<string> Methods = new ConcurrentQueue<string>();

        /// <param name="dataDir">where the API's answers are read from (a test's own progress); else data/ beside the server</param>
        public Server(int port, string dataDir = null)
        {
            ContentDir = Environment.GetEnvironmentVariable(ContentSetting);
            if (string.IsNullOrEmpty(ContentDir))
            {
                ContentDir = Path.Combine(AppContext.BaseDirectory, "content");
            }
            _api = new Api(dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"));
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>A loopback port free at the moment (for a server and its STANDIN_SERVER setting).</summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            _listener.Close();
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var ignored = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path == "/check/" || path == "/check")
                {
                    Send(response, 200, "text/plain", Encoding.UTF8.GetBytes("ok"));
                }
                else if (path.EndsWith("/api.php", StringComparison.Ordinal))
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    Dictionary<string, string> fields = Api.ParseForm(body + "&" + context.Request.Url.Query.TrimStart('?'));
                    string method;
                    Methods.Enqueue(fields.TryGetValue("method", out method) ? method : null);
                    Send(response, 200, "application/json", Encoding.UTF8.GetBytes(_api.Answer(fields)));
                }
                else
                {
                    string file = ContentFile(path);
                    if (file != null && File.Exists(file))
                    {
                        Send(response, 200, "application/octet-stream", File.ReadAllBytes(file));
                    }
                    else
                    {
                        Send(response, 404, "text/plain", Encoding.UTF8.GetBytes("not found: " + path));
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e);
                try
                {
                    Send(response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// /bf/content/xml/en/texts_1.xml and /content/xml/en/texts_1.xml are both
        /// content/xml/en/texts_1.xml; nothing outside the content folder is served.
        /// </summary>
        private string ContentFile(string path)
        {
            if (path.StartsWith("/bf/", StringComparison.Ordinal))
            {
                path = path.Substring(3);
            }
            if (!path.StartsWith("/content/", StringComparison.Ordinal))
            {
                return null;
            }
            string root = Path.GetFullPath(ContentDir);
            string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(path.Substring("/content/".Length))));
            return file.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.Ordinal) ? file : null;
        }

        private static void Send(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
