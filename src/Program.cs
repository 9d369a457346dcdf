/*
 * Creates the game, runs its loop until the window closes, then disposes it.
 */
namespace HeliChase
{
    static class Program
    {
        static void Main()
        {
            using (var game = new HeliChase())
                game.Run();
        }
    }
}
