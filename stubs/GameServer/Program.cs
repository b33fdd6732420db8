// Stands in for the game's servers (account server over HTTP, file server, game socket); not the real server.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace GameServer
{
    /// <summary>The whole stand-in in one process, listening on 127.0.0.1 only. Tests start it
    /// in-process: <c>using var host = GameServerHost.Start(0, 0);</c> (0 picks free ports).</summary>
    public sealed class GameServerHost : IDisposable
    {
        HttpSide mHttp;
        SocketSide mSocket;

        public ServerState State { get; private set; }
        public int HttpPort => mHttp.Port;
        public int SocketPort => mSocket.Port;
        public string Host => "127.0.0.1";
        public string BaseUrl => string.Format("http://127.0.0.1:{0}/", HttpPort);
        /// <summary>What the client's TpNetPublic.PHPLinkAccount should be (ends in "content=").</summary>
        public string AccountUrl => BaseUrl + "service1/run.php?content=";
        /// <summary>The download root the client gets as resource URL (G_GET_SERVER_CNF type 1).</summary>
        public string FilesUrl => BaseUrl + "files/";
        public ConcurrentDictionary<Session, bool> Sessions { get; } = new ConcurrentDictionary<Session, bool>();
        /// <summary>Log lines go here (default: the console).</summary>
        public Action<string> Logger { get; set; } = Console.WriteLine;

        /// <summary>Starts both listeners. seedPath null: seed.json beside the program.</summary>
        public static GameServerHost Start(int httpPort = 0, int socketPort = 0, string seedPath = null)
        {
            GameServerHost host = new GameServerHost();
            host.State = ServerState.Load(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            host.mSocket = new SocketSide(host, socketPort);
            try
            {
                host.mHttp = new HttpSide(host, httpPort);
            }
            catch
            {
                host.mSocket.Stop();
                throw;
            }
            return host;
        }

        public void Log(string line)
        {
            Action<string> logger = Logger;
            logger?.Invoke(line);
        }

        public void Dispose()
        {
            mHttp?.Stop();
            mSocket?.Stop();
        }
    }

    public static class Program
    {
        /// <summary>Options: --http-port N, --socket-port N, --seed PATH, --quiet; or the variables
        /// GAMESERVER_HTTP_PORT, GAMESERVER_SOCKET_PORT, GAMESERVER_SEED. Defaults 18051, 18052.</summary>
        public static int Main(string[] args)
        {
            int httpPort = Env("GAMESERVER_HTTP_PORT", 18051);
            int socketPort = Env("GAMESERVER_SOCKET_PORT", 18052);
            string seed = Environment.GetEnvironmentVariable("GAMESERVER_SEED");
            bool quiet = false;
            for (int i = 0; i < args.Length; i++)
            {
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--http-port": httpPort = int.Parse(next); i++; break;
                    case "--socket-port": socketPort = int.Parse(next); i++; break;
                    case "--seed": seed = next; i++; break;
                    case "--quiet": quiet = true; break;
                    default:
                        Console.Error.WriteLine("usage: GameServer [--http-port N] [--socket-port N] [--seed PATH] [--quiet]");
                        return 2;
                }
            }
            using GameServerHost host = GameServerHost.Start(httpPort, socketPort, seed);
            if (quiet) host.Logger = null;
            Console.WriteLine("GameServer stand-in listening: account {0} files {1} game socket {2}:{3}",
                host.AccountUrl, host.FilesUrl, host.Host, host.SocketPort);
            ManualResetEventSlim stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            return 0;
        }

        static int Env(string name, int def) =>
            int.TryParse(Environment.GetEnvironmentVariable(name), out int v) ? v : def;
    }
}
