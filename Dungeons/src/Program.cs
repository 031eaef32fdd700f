using System;

namespace Dungeons
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Disposing the game releases its graphics and content when Run returns.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
