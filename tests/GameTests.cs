/*
 * Drives Unity scenes through a Player that takes text commands such as "wait", "show" and
 * "click", writes what it sees to a StringWriter, and then checks that text and the live objects.
 * Start seeds PlayerPrefs with a fixed new-game profile, lays the caller's key/value pairs over it
 * and starts the scene. Play builds on Start for the Game scene, runs a command script and fails
 * on any logged exception. Master finds the PuppetMaster of whatever scene is loaded, and
 * LootTests reuses Start and Master through a static import.
 */
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        /// <summary>Starts the scene on the prefs that Setup's New Easy writes, changed by the pairs given (int, float or string).</summary>
        internal static Player Start(string scene, out StringWriter output, params object[] prefs)
        {
            output = new StringWriter();
            var player = new Player(output, Run.NewDataFolder(), 1);
            PlayerPrefs.SetInt("HEROLEVEL_KarateKnight", 1);
            PlayerPrefs.SetInt("HERO_KarateKnightENEMYLEVEL_Bandit", 1);
            PlayerPrefs.SetInt("EnemyIndex", 2);
            PlayerPrefs.SetString("DeviceAspect", "4:3");
            PlayerPrefs.SetString("GAMESTATE", "NEWGAME");
            PlayerPrefs.SetString("DIFFICULTY", "easy");
            PlayerPrefs.SetFloat("MASTERLEVEL", 1);
            // Pairs run key, value: an int value goes to SetInt, a float to SetFloat, and anything
            // else is cast to string. So "MASTERLEVEL", 3f writes a float, while "MASTERLEVEL", 3
            // would write an int. Later pairs overwrite the defaults above, for example
            // "EnemyIndex", 8 replaces 2. An odd count runs past the array, and a non-string key
            // or value of another type throws on the cast.
            for (int i = 0; i < prefs.Length; i += 2)
                if (prefs[i + 1] is int n) PlayerPrefs.SetInt((string)prefs[i], n);
                else if (prefs[i + 1] is float f) PlayerPrefs.SetFloat((string)prefs[i], f);
                else PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
            // The output is the failure message, so a scene that will not start shows its log.
            Assert.True(player.Start(scene), output.ToString());
            return player;
        }

        static string Play(string commands, params object[] prefs)
        {
            var player = Start("Game", out var output, prefs);
            // The leading half-second wait lets the scene run its first frames before the script
            // starts; each line of the script is one command.
            foreach (var line in ("wait 0.5\n" + commands).Split('\n')) player.Command(line);
            Assert.DoesNotContain("Exception", output.ToString());
            return output.ToString();
        }

        /// <summary>
        /// It is looked up by name on every use, so it reflects the scene loaded at that moment.
        /// </summary>
        internal static PuppetMaster Master => GameObject.Find("PuppetMaster").GetComponent<PuppetMaster>();

        [Fact]
        public void ANewGameStartsTheTutorialFightOfTheKnightAgainstTheDamsel()
        {
            var player = Start("GameTraining", out var output);
            player.Command("wait 3.5");
            player.Command("show");
            Assert.Equal("Karate Knight", Master.heroScript.puppetName);
            Assert.Equal("Damsel", Master.enemyScript.puppetName);
            Assert.True(Master.heroMaxHitpoints > 0 && Master.enemyMaxHitpoints > 0);
            Assert.Contains("text alertLabel: Round 1", output.ToString());
            Assert.Contains("panel tutorialMovePanel: Panel In", output.ToString());
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Theory]
        [InlineData("TRAINING", "text alertLabel: Round 1")]
        [InlineData("CHOOSEHERO", "panel chooseHeroPanel: Panel In")]
        [InlineData("CHOOSEENEMY", "panel chooseHeroPanel: Panel In")]
        [InlineData("NEWMATCH", "panel chooseHeroPanel: Panel In")]
        [InlineData("UNLOCKPUPPET", "text unlockLabelInfo: A knight of fists and feet")]
        [InlineData("UNLOCKASSET", "text puppetUnlockLabel: Sword")]
        [InlineData("UNLOCKENEMY", "panel unlockedEnemyPanel: Panel In")]
        [InlineData("SHOWSTORE", "panel storePanel: Panel In")]
        public void TheGameStateOpensItsPanel(string state, string shown)
        {
            // Each row sets GAMESTATE and one unlocked weapon for hero 0, then looks for the text
            // that state's panel puts up in the show dump.
            var text = Play("show", "GAMESTATE", state, "UnlockedWeaponAmount_0", 1);
            Assert.Contains(shown, text);
        }

        [Fact]
        public void ChoosingTheHeroAndEnemyStartsTheFight()
        {
            // Four shows split into five parts: shows[0] is whatever came before the first show,
            // and shows[1] to shows[4] follow each step in turn.
            var text = Play("show\nclick Next Hero\nshow\nclick Prev Hero\nclick Choose Enemy\nshow\nclick Start Fight\nshow", "GAMESTATE", "CHOOSEHERO");
            var shows = text.Split("scene: Game ");
            Assert.Contains("text heroNamePlate: Karate Knight", shows[1]);
            Assert.Contains("text heroNamePlate: Damsel", shows[2]);
            Assert.Contains("text HeroLock: locked", shows[2]);
            Assert.DoesNotContain("button: Choose Enemy", shows[2]);
            Assert.Contains("text enemyNamePlate: Bandit", shows[3]);
            Assert.Contains("value enemyAttackMeter: 0.4", shows[3]);
            Assert.Contains("value enemyDefenseMeter: 0.2", shows[3]);
            Assert.DoesNotContain("HeroLock", shows[3]);
            Assert.Contains("text alertLabel: Round 1", shows[4]);
            // Starting the fight leaves the saved state at CHOOSEENEMY and an Enemy object in the
            // scene.
            Assert.Equal("CHOOSEENEMY", PlayerPrefs.GetString("GAMESTATE"));
            Assert.NotNull(GameObject.Find("Enemy"));
        }

        [Theory]
        [InlineData(0, 8, "Next Enemy", "Bandit")]
        [InlineData(1, 8, "Next Enemy", "Bandit")]
        [InlineData(3, 2, "Next Enemy", "Pirate")]
        [InlineData(0, 2, "Prev Enemy", "Dragon")]
        [InlineData(1, 2, "Prev Enemy", "Dragon")]
        public void NextAndPrevEnemySkipTheDamselTheHeroAndForTheDamselTheKnight(int hero, int enemy, string button, string shown)
        {
            // Rows give the hero index, the starting enemy index, the button, and the plate
            // expected after one click; for example, hero 0 with enemy 8 and Next Enemy lands on
            // Bandit.
            var text = Play("click " + button + "\nshow", "GAMESTATE", "CHOOSEHERO", "HeroIndex", hero, "EnemyIndex", enemy);
            Assert.Contains("text enemyNamePlate: " + shown, text);
        }

        [Theory]
        [InlineData("HEROLEVEL_Damsel", 0, "click Next Hero", "HeroLock")]
        [InlineData("HEROLEVEL_Damsel", 1, "click Next Hero", "HeroLock")]
        [InlineData("HERO_KarateKnightENEMYLEVEL_Leo", 0, "click Choose Enemy\nclick Next Enemy", "EnemyLock")]
        [InlineData("HERO_KarateKnightENEMYLEVEL_Leo", 1, "click Choose Enemy\nclick Next Enemy", "EnemyLock")]
        public void HeroesAndEnemiesNotYetWonAreLocked(string pref, int level, string clicks, string lockName)
        {
            var text = Play(clicks + "\nshow", "GAMESTATE", "CHOOSEHERO", pref, level);
            // A level of 0 locks the puppet and also hides the button that moves on: Choose Enemy
            // for a hero, Start Fight for an enemy. Both checks therefore flip together.
            Assert.Equal(level == 0, text.Contains("text " + lockName + ": locked"));
            Assert.Equal(level == 0, !text.Contains(lockName == "HeroLock" ? "button: Choose Enemy" : "button: Start Fight"));
        }

        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        [InlineData(3)]
        public void TheHeroPanelOffersTheUnlockedWeapons(int amount)
        {
            var text = Play("show", "GAMESTATE", "CHOOSEHERO", "UnlockedWeaponAmount_0", amount);
            // Slot i is locked exactly when i exceeds the unlocked amount, so amount 2 leaves
            // Weapon 1 and 2 open and Weapon 3 locked.
            for (int i = 1; i <= 3; i++) Assert.Equal(i > amount, text.Contains($"text Weapon {i} lock: locked"));
        }

        [Fact]
        public void AWeaponIsEquippedAndToggledOffEquipsTheBody()
        {
            // Clicking the same weapon twice toggles it. The first click equips the Sword; the
            // second clears the choice, so the hero fights with "body" and ChoosenWeaponIndex_0 is
            // saved as 0.
            var text = Play("click Weapon 1\nshow\nclick Weapon 1\nshow", "GAMESTATE", "CHOOSEHERO", "UnlockedWeaponAmount_0", 1);
            var shows = text.Split("scene: Game ");
            Assert.Contains("text weaponCurrentLabel: Sword", shows[1]);
            Assert.Contains("text weaponCurrentLabel: no weapon selected", shows[2]);
            Assert.Equal("body", Master.heroScript.whichWeapon);
            Assert.Equal(0, PlayerPrefs.GetInt("ChoosenWeaponIndex_0"));
        }

        [Fact]
        public void TheDragonChoosesAnUnlockedBreath()
        {
            // With hero index 8 and two unlocked projectiles, the label prompts for a breath
            // before any choice, slot 3 is locked and slot 2 is not. Choosing slot 2 saves 2 under
            // ChoosenProjectileIndex_8.
            var text = Play("show\nclick Projectile 2\nshow", "GAMESTATE", "CHOOSEHERO", "HeroIndex", 8, "UnlockedProjectileAmount_8", 2);
            Assert.Contains("text projectileCurrentLabel: choose a dragon's breath", text);
            Assert.Contains("text Projectile 3 lock: locked", text);
            Assert.DoesNotContain("text Projectile 2 lock: locked", text);
            Assert.Contains("text projectileCurrentLabel: Ice Breath", text);
            Assert.Equal(2, PlayerPrefs.GetInt("ChoosenProjectileIndex_8"));
        }

        [Fact]
        public void SwitchChangeHeroAndNextMatch()
        {
            // Starts on an unlocked hero 1, switches hero, goes to the enemy panel and back with
            // Change Hero, then takes the next match.
            var text = Play("click Switch Hero\nshow\nclick Choose Enemy\nclick Change Hero\nshow\nclick Next Match\nshow",
                "GAMESTATE", "CHOOSEHERO", "HeroIndex", 1, "HEROLEVEL_Damsel", 1, "HighHeroIndex", 0, "HighEnemyIndex", 4);
            var shows = text.Split("scene: Game ");
            Assert.Contains("text heroNamePlate: Karate Knight", shows[1]);
            Assert.Contains("panel chooseEnemyPanel: Panel In, Panel Out", shows[2]);
            // Panel states accumulate, so returning with Change Hero leaves the hero panel at In,
            // Out, In.
            Assert.Contains("panel chooseHeroPanel: Panel In, Panel Out, Panel In", shows[2]);
            Assert.Contains("text enemyNamePlate: Pirate", shows[3]);
        }

        [Fact]
        public void BattleMakerAddsTheHeroAndEnemy()
        {
            var text = Play("click Choose Battle\nclick Battle Next Hero\nclick Battle Next Enemy", "GAMESTATE", "CHOOSEHERO");
            // Carriage returns are stripped so the check works whatever line ending the log uses.
            Assert.Contains("we are choosing puppets\nKarateKnight", text.Replace("\r", ""));
            Assert.Equal(-30, GameObject.Find("Hero").transform.position.x);
            Assert.Equal(30, GameObject.Find("Enemy").transform.position.x);
        }

        [Fact]
        public void IntroFlyOverScreamsBreathesFireTwiceThenLoadsTraining()
        {
            // The times add up from the start: the scream is out by 1.1 s, one jaw animation has
            // played by 2.1 s, two have played by 5.1 s, and the level changes between 7.9 s and
            // 8.1 s.
            var player = Run.Start("IntroFlyOver", out var output);
            player.Command("wait 1.1");
            player.Command("show");
            Assert.Contains("sound: scream on Scream", output.ToString());
            player.Command("wait 1");
            Assert.Single(GameObject.Find("Dragon/skeleton/head_bone/jaw").GetComponent<Animation>().played);
            Assert.NotNull(GameObject.Find("Dragon/Dragon_FireBreath(Clone)"));
            player.Command("wait 3");
            Assert.Equal(2, GameObject.Find("Dragon/skeleton/head_bone/jaw").GetComponent<Animation>().played.Count);
            player.Command("wait 2.8");
            Assert.Equal("IntroFlyOver", Application.loadedLevelName);
            player.Command("wait 0.2");
            Assert.Equal("GameTraining", Application.loadedLevelName);
        }

        [Fact]
        public void IntroFlyOverSkipLoadsTrainingAtOnce()
        {
            // Skip changes scene at once, so the following show already reports GameTraining.
            Assert.Contains("scene: GameTraining", Run.Scene("IntroFlyOver", "click Skip\nshow"));
        }
    }
}
