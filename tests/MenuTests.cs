/*
 * Drives the intro and setup scenes through Run.Start and the player's text commands, then checks
 * the loaded scene, the PlayerPrefs values and the printed output. Timed checks bracket a
 * deadline: they wait just short of it, assert that nothing has happened yet, then step past it
 * and assert the change. The resume test reuses one data folder for two starts and expects a pref
 * written between the runs to be seen by the second.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// A scene counts as loaded if it is the current level or if the output holds the text
        /// "Level '&lt;scene&gt;'", so either form of evidence passes the check.
        /// </summary>
        static bool Loads(string scene, string output) => Application.loadedLevelName == scene || output.Contains("Level '" + scene + "'");

        /// <summary>
        /// At 4.5 seconds the damsel still has no parent. Two frames later the dragon holds her at
        /// (-8, 4.5, 0) and the scream has been printed.
        /// </summary>
        [Fact]
        public void IntroCottageGrabsTheDamselAt4Point5SecondsAndLoadsIntroFlyOverAt7()
        {
            var player = Run.Start("IntroCottage", out var output);
            player.Command("wait 4.5");
            Assert.Null(GameObject.Find("Damsel").transform.parent);
            player.Command("frames 2");
            player.Command("show");
            Assert.Equal(GameObject.Find("Dragon").transform, GameObject.Find("Damsel").transform.parent);
            Assert.Equal(new Vector3(-8, 4.5f, 0), GameObject.Find("Damsel").transform.position);
            Assert.Contains("sound: Scream on Damsel", output.ToString());
            // The 2.4-second wait stops short of the IntroFlyOver load and the extra 0.1 seconds
            // crosses it, which pins the change to that step.
            player.Command("wait 2.4");
            Assert.False(Loads("IntroFlyOver", output.ToString()));
            player.Command("wait 0.1");
            Assert.True(Loads("IntroFlyOver", output.ToString()), output.ToString());
        }

        /// <summary>
        /// Skip loads the next scene on the click itself, with no wait command in between.
        /// </summary>
        [Fact]
        public void SkipLoadsIntroFlyOverAtOnce()
        {
            var player = Run.Start("IntroCottage", out var output);
            player.Command("click Skip");
            Assert.True(Loads("IntroFlyOver", output.ToString()), output.ToString());
        }

        /// <summary>
        /// After the 15-second wait IntroBattle is still the loaded level; the switch to
        /// IntroCottage shows up only after two more frames.
        /// </summary>
        [Fact]
        public void IntroBattleLoadsIntroCottageAfter15Seconds()
        {
            var player = Run.Start("IntroBattle", out _);
            player.Command("wait 15");
            Assert.Equal("IntroBattle", Application.loadedLevelName);
            player.Command("frames 2");
            Assert.Equal("IntroCottage", Application.loadedLevelName);
        }

        /// <summary>
        /// With a fresh data folder the first frame lowers NewGamePanel and never mentions
        /// StartPanel. After the New Medium click, Setup stays loaded for 29 frames and
        /// IntroCottage is loaded one frame later, with the game state, difficulty and master level
        /// saved.
        /// </summary>
        [Fact]
        public void ANewMediumGameLoadsIntroCottage31FramesLaterAndALaterRunResumes()
        {
            var data = Run.NewDataFolder();
            var player = Run.Start("Setup", out var output, data);
            player.Command("frames 1");
            player.Command("show");
            Assert.Contains("panel NewGamePanel: Panel_Down", output.ToString());
            Assert.DoesNotContain("StartPanel", output.ToString());
            player.Command("click New Medium");
            player.Command("frames 29");
            Assert.Equal("Setup", Application.loadedLevelName);
            player.Command("frames 1");
            Assert.Equal("IntroCottage", Application.loadedLevelName);
            Assert.Equal("NEWGAME", PlayerPrefs.GetString("GAMESTATE"));
            Assert.Equal("medium", PlayerPrefs.GetString("DIFFICULTY"));
            Assert.Equal(3f, PlayerPrefs.GetFloat("MASTERLEVEL"));

            // Set between the two runs so the second start must leave EnemyIndex at 4 and offer
            // Resume through StartPanel in place of the new-game panel.
            PlayerPrefs.SetInt("EnemyIndex", 4);
            player = Run.Start("Setup", out output, data);
            player.Command("frames 1");
            player.Command("show");
            Assert.Equal(4, PlayerPrefs.GetInt("EnemyIndex"));
            Assert.Contains("panel StartPanel: Panel_Down", output.ToString());
            Assert.DoesNotContain("NewGamePanel", output.ToString());
            player.Command("click Resume");
            Assert.True(Loads("Game", output.ToString()), output.ToString());
        }

        /// <summary>
        /// The control buttons write their own label into ControlType, and Training marks the state
        /// and loads GameTraining. A second, fresh Setup run quits on escape.
        /// </summary>
        [Fact]
        public void TrainingControlsAndEscape()
        {
            var player = Run.Start("Setup", out var output);
            player.Command("click Button");
            Assert.Equal("Button", PlayerPrefs.GetString("ControlType"));
            player.Command("click Swipe");
            Assert.Equal("Swipe", PlayerPrefs.GetString("ControlType"));
            player.Command("click Training");
            Assert.Equal("TRAINING", PlayerPrefs.GetString("GAMESTATE"));
            Assert.True(Loads("GameTraining", output.ToString()), output.ToString());
            player = Run.Start("Setup", out _);
            player.Command("press escape");
            Assert.True(player.Quit);
        }

        /// <summary>
        /// The mapping checked here is easy to 1, medium to 3 and hard to 6, with GAMESTATE set to
        /// NEWGAME in every case.
        /// </summary>
        [Theory]
        [InlineData("New Easy", "easy", 1)]
        [InlineData("New Medium", "medium", 3)]
        [InlineData("New Hard", "hard", 6)]
        public void EachDifficultySetsItsMasterLevel(string button, string difficulty, float level)
        {
            var player = Run.Start("Setup", out _);
            player.Command("click " + button);
            Assert.Equal("NEWGAME", PlayerPrefs.GetString("GAMESTATE"));
            Assert.Equal(difficulty, PlayerPrefs.GetString("DIFFICULTY"));
            Assert.Equal(level, PlayerPrefs.GetFloat("MASTERLEVEL"));
        }

        /// <summary>
        /// The prefs are written after the start, so they are in place before the click. GOLD
        /// survives only when UNLOCKED is the string "true"; "false" and a missing key both clear
        /// it. The difficulty and a knight hero level of 1 are written in all three cases.
        /// </summary>
        [Theory]
        [InlineData("true", true)]
        [InlineData("false", false)]
        [InlineData(null, false)]
        public void ANewGameKeepsThePrefsOnlyWhenUnlocked(string unlocked, bool kept)
        {
            var player = Run.Start("Setup", out _);
            if (unlocked != null) PlayerPrefs.SetString("UNLOCKED", unlocked);
            PlayerPrefs.SetInt("GOLD", 500);
            player.Command("click New Hard");
            Assert.Equal(kept, PlayerPrefs.HasKey("GOLD"));
            Assert.Equal("hard", PlayerPrefs.GetString("DIFFICULTY"));
            Assert.Equal(1, PlayerPrefs.GetInt("HEROLEVEL_KarateKnight"));
        }

        /// <summary>
        /// The screen ratio picks the label: 1920/1080 ≈ 1.78 gives "16:9", 1600/1000 = 1.6 gives
        /// "3:2" and 1330/1000 = 1.33 gives "4:3".
        /// </summary>
        [Theory]
        [InlineData(1920, 1080, "16:9")]
        [InlineData(1600, 1000, "3:2")]
        [InlineData(1330, 1000, "4:3")]
        public void TheDeviceAspectComesFromTheCamera(int width, int height, string aspect)
        {
            // Screen size is static, so the finally block puts back 1024×768 for the tests that
            // follow.
            Screen.width = width;
            Screen.height = height;
            try
            {
                Run.Start("Setup", out _).Command("frames 1");
                Assert.Equal(aspect, PlayerPrefs.GetString("DeviceAspect"));
            }
            finally { Screen.width = 1024; Screen.height = 768; }
        }

        /// <summary>
        /// Half a second after the start exactly one of the three new-game buttons is pulsing and
        /// scaled above 1. An unknown or missing saved difficulty falls back to New Medium.
        /// </summary>
        [Theory]
        [InlineData("easy", "New Easy")]
        [InlineData("hard", "New Hard")]
        [InlineData("medium", "New Medium")]
        [InlineData("odd", "New Medium")]
        [InlineData(null, "New Medium")]
        public void TheSavedDifficultyPulsesFallingBackToMedium(string saved, string pulsing)
        {
            var player = Run.Start("Setup", out _);
            if (saved != null) PlayerPrefs.SetString("DIFFICULTY", saved);
            player.Command("wait 0.5");
            foreach (var label in new[] { "New Easy", "New Medium", "New Hard" })
            {
                var button = GameObject.Find("Setup/NewGamePanel/Button " + label);
                Assert.Equal(label == pulsing, button.GetComponent<ButtonPulse>().enabled);
                Assert.Equal(label == pulsing, button.transform.localScale.x > 1);
            }
        }
    }
}
