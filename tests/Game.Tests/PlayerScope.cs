using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using GameServerStandIn;
using PlayerStandIn;

namespace Game.Tests
{
    /// <summary>
    /// The program as a person starts it: the server stand-in on a free loopback port and the player in
    /// this process, driven with the commands a person types.
    /// </summary>
    public abstract class PlayerScope : EngineScope, IDisposable
    {
        protected readonly int Port;
        protected Server Server;
        protected readonly StringWriter Output = new StringWriter();
        protected Player Player;

        protected PlayerScope(bool startServer = true)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("STANDIN_SERVER", "127.0.0.1:" + Port);
            // The first start's consent (GDPRWarningStartupWindow) counts as given; ScreenJobsTests drops it.
            UnityEngine.PlayerPrefs.SetInt("LicenceAgreementAccepted", 1);
            if (startServer)
                StartServer();
        }

        protected void StartServer()
        {
            Server = new Server(Port);
            Server.Start();
        }

        /// <summary>
        /// Opens the scene again, as a new start of the program does: PlayerPrefs stay, the game's own
        /// static state starts over (the game's reset, Obnulyator2000, and the connection flag).
        /// </summary>
        protected void Start()
        {
            Obnulyator2000.KillInstance();
            main.isConnected = false;
            Player = new Player(Output, false);
            Player.Load();
        }

        /// <summary>What the command printed.</summary>
        protected string Run(string command)
        {
            Output.GetStringBuilder().Clear();
            Player.Execute(command);
            return Output.ToString();
        }

        /// <summary>Runs frames until the condition holds (false after 60 s of real time).</summary>
        protected bool WaitUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > 60)
                    return false;
                System.Threading.Thread.Sleep(1);
                Player.Frame();
            }
            return true;
        }

        /// <summary>The server stops and the game's static state is dropped, so later tests start clean.</summary>
        public new void Dispose()
        {
            if (Server != null)
                Server.Stop();
            if (Player != null)
                Obnulyator2000.KillInstance();
            main.isConnected = false;
            main.stage = null;
            com.evvidor.iso.IsoMath.transformationObject = null;
            base.Dispose();
        }
    }
}
