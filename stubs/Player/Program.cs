// Stand-in for Unity's player (not Unity's code): the program's start. It starts the server stand-in on
// 127.0.0.1 (unless STANDIN_SERVER already names one), opens the scene and runs frames by the clock,
// reading the commands from standard input until quit or the end of input.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PlayerStandIn
{
    public static class Program
    {
        public const string ServerSetting = "STANDIN_SERVER";

        public static int Main(string[] args)
        {
            GameServerStandIn.Server server = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(ServerSetting)))
            {
                int port = GameServerStandIn.Server.FreePort();
                server = new GameServerStandIn.Server(port);
                server.Start();
                Environment.SetEnvironmentVariable(ServerSetting, "127.0.0.1:" + port);
                Console.WriteLine("Server stand-in on 127.0.0.1:" + port);
            }

            var commands = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    commands.Add(line);
                commands.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            var player = new Player(Console.Out, true);
            player.Load();
            while (!player.Quit)
            {
                string command;
                if (commands.TryTake(out command, (int) (Player.FrameTime * 1000)))
                    player.Execute(command);
                else if (commands.IsCompleted)
                    break;
                player.Frame();
            }

            if (server != null)
                server.Stop();
            return 0;
        }
    }
}
