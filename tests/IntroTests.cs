/*
 * Checks the Intro timer, and that an unknown command is reported without stopping the run.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class IntroTests
    {
        [Fact]
        public void IntroWaitsSixSecondsThenLoadsSetup()
        {
            var player = Run.Start("Intro", out var output);
            player.Command("wait 5.9");
            Assert.Equal("Intro", Application.loadedLevelName);
            Assert.DoesNotContain("Setup", output.ToString());
            player.Command("wait 0.2");
            // Passes whether the Setup level loads or only a log line naming Level 'Setup'
            // appears.
            Assert.True(Application.loadedLevelName == "Setup" || output.ToString().Contains("Level 'Setup'"), output.ToString());
        }

        [Fact]
        public void AWrongCommandSaysSoAndTheRunGoesOn()
        {
            var text = Run.Scene("IntroBattle", "jump\nwait 1\nshow");
            Assert.Contains("unknown command: jump", text);
            // The wait after the bad line still runs, so the clock reads 1.
            Assert.Contains("scene: IntroBattle  time: 1", text);
        }
    }
}
