// Stand-in for the game's servers (account server over HTTP, file server, game socket).
// Filled in by the issue "Game server stand-in"; not the real server.
namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            System.Console.WriteLine("GameServer stand-in: not written yet");
            return 0;
        }
    }
}
