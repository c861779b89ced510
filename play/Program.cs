/*
 * Reads the command line: --data and --seed each take the next argument, and any other argument
 * becomes the scene, the last one winning. Then a player on the console starts that scene,
 * returning 1 if it fails. Each input line runs as a command until quit or end of input.
 */
using System;
using System.IO;

namespace Play
{
    /// <summary>The start: dotnet run --project play -- [SCENE] [--data DIR] [--seed N], then typed commands.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = "Intro", data = Path.Combine(Environment.CurrentDirectory, "playerdata");
            int? seed = null;
            for (int i = 0; i < args.Length; i++)
            {
                // A trailing --data or --seed with no value falls through to the else branch and
                // becomes the scene name.
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
                else scene = args[i];
            }
            var player = new Player(Console.Out, data, seed);
            if (!player.Start(scene)) return 1;
            string line;
            while (!player.Quit && (line = Console.ReadLine()) != null)
                player.Command(line);
            return 0;
        }
    }
}
