// The start of the game: filled in by the issue "The start".
namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            System.Console.WriteLine("Player: the start is not written yet");
            return 0;
        }
    }
}
