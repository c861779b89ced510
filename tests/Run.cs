/*
 * Starts a Play.Player on a named scene with a fixed seed and a new or given data folder, and
 * fails with the printed output if the start fails. Parallel runs are turned off because the tests
 * share static engine state such as PlayerPrefs, Screen size and the loaded level.
 */
using System;
using System.IO;
using Play;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs a scene through play/ as the start does, in a new data folder, and answers what it printed.</summary>
    public static class Run
    {
        /// <summary>
        /// Builds a fresh GUID-named path under the temp folder, but does not create it.
        /// </summary>
        public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

        public static Player Start(string scene, out StringWriter output, string data = null, int seed = 1)
        {
            output = new StringWriter();
            var player = new Player(output, data ?? NewDataFolder(), seed);
            Assert.True(player.Start(scene), output.ToString());
            return player;
        }

        public static string Scene(string scene, string commands, string data = null)
        {
            var player = Start(scene, out var output, data);
            // Lines after a quit are skipped, so the commands stop once the player has quit.
            foreach (var line in commands.Split('\n')) if (!player.Quit) player.Command(line);
            return output.ToString();
        }
    }
}
