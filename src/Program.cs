/*
 * Entry point: runs the game window and logs any exception that escapes it to error.log.
 */
using System;

namespace YAUTLFPSG
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            try
            {
                using var game = new GameForm();
                game.Run();
            }
            catch (Exception exception)
            {
                Logger.Log("error.log", exception.ToString());
            }
        }
    }
}
