// Stand-in for the game's server and content host (not the real server): see Server.
using System;
using System.Threading;

namespace GameServerStandIn
{
    /// <summary>
    /// Starts the server on 127.0.0.1 at the port STANDIN_SERVER_PORT names (8765 when unset) and
    /// runs until it is stopped. The game reaches it when STANDIN_SERVER is 127.0.0.1:port.
    /// </summary>
    public static class Program
    {
        public const string PortSetting = "STANDIN_SERVER_PORT";
        public const int DefaultPort = 8765;

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            string setting = Environment.GetEnvironmentVariable(PortSetting);
            if (!string.IsNullOrEmpty(setting) && !int.TryParse(setting, out port))
            {
                Console.Error.WriteLine(PortSetting + " is not a port number: " + setting);
                return 1;
            }

            var server = new Server(port);
            server.Start();
            Console.WriteLine("GameServer stand-in on http://127.0.0.1:" + port + "/ (content: " + server.ContentDir + ")");
            Console.WriteLine("Start the game with STANDIN_SERVER=127.0.0.1:" + port);

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
