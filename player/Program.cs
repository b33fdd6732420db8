// The start of the game: boots the startup scene and reads typed commands from standard input
// between frames.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Player
{
    public static class Program
    {
        /// <summary>Where the account server is when neither --account nor GAME_ACCOUNT_URL says.</summary>
        public const string DefaultAccountUrl = "http://127.0.0.1:18051/service1/run.php?content=";

        public static int Main(string[] args)
        {
            string accountUrl = Environment.GetEnvironmentVariable("GAME_ACCOUNT_URL");
            // GAME_ACCOUNT_URL is read first and any --account overrides it, the last one winning;
            // the i + 1 bound skips a trailing --account that has no value.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--account")
                {
                    accountUrl = args[i + 1];
                }
            }
            if (string.IsNullOrEmpty(accountUrl))
            {
                accountUrl = DefaultAccountUrl;
            }

            BlockingCollection<string> commands = new BlockingCollection<string>();
            // Console.ReadLine blocks, so a separate thread queues the lines while the main loop
            // keeps running frames; end of input calls CompleteAdding.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    commands.Add(line);
                }
                commands.CompleteAdding();
            });
            // A background thread does not keep the process alive after Main returns while
            // ReadLine is still blocked.
            reader.IsBackground = true;
            reader.Start();

            GamePlayer player = new GamePlayer();
            // The whole argument list is passed as options; Boot only looks for its own switches.
            player.Boot(accountUrl, args);
            while (!player.Quit)
            {
                string line;
                // TryTake does not block, and a frame runs only when no command is queued.
                if (commands.TryTake(out line))
                {
                    Console.WriteLine("> " + line);
                    string output = player.Execute(line);
                    if (output.Length > 0)
                    {
                        Console.WriteLine(output);
                    }
                }
                else if (commands.IsCompleted)
                {
                    break;
                }
                else
                {
                    player.Frame();
                }
            }
            return 0;
        }
    }
}
