/*
 * Creates the xnaGlue game, calls Run on it, and disposes it once Run returns or throws.
 */
using Microsoft.Xna.Framework;
using PlatformLib;

namespace CyroRo
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (xnaGlue game = new xnaGlue())
            {
                game.Run();
            }
        }
    }
}
