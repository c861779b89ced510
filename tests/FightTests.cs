/*
 * Plays whole fights through the scripted player and reads the results from PuppetMaster,
 * GUIController, PlayerPrefs and the collected output. Each test starts the Game scene from prefs
 * set to CHOOSEHERO plus its own key and value pairs, then clicks through the menus into a fight.
 * Hits are landed by giving the contact command two object paths, usually right after a key press
 * that starts an attack. Other tests call PuppetMaster methods directly, setting public fields, or
 * private ones by reflection, to check the damage, unlock and enemy-order rules without playing
 * frames. The output writer collects the log and the show dump, which the tests search for
 * messages and for any exception.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FightTests
    {
        /// <summary>
        /// Paths of names from a root object, in the form Transform.Find takes; they are passed to
        /// the contact command as the two objects touching.
        /// </summary>
        const string Fist = "Hero/skeleton/head_bone/neck/right_up_arm/right_elbow/right_hand", EnemyHead = "Enemy/skeleton/head_bone";

        /// <summary>
        /// Master and Gui are looked up again on every use, so after a scene reload they return the
        /// new objects. The lost-match test relies on this by comparing Master with the first
        /// instance to see the reload happen.
        /// </summary>
        static PuppetMaster Master => GameObject.Find("PuppetMaster").GetComponent<PuppetMaster>();
        static GUIController Gui => GameObject.Find("GUIController").GetComponent<GUIController>();
        static string Alert => Gui.alertLabel.text;
        /// <summary>
        /// Counts the active children of a health bar, the round badges; the first test expects one
        /// fewer enemy badge after each round won, 3 - round.
        /// </summary>
        static int Badges(UISlider bar) => bar.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
        /// <summary>
        /// Builds the same slash path from the root as Find reads, so an object found at run time,
        /// such as the enemy's current weapon, can be named in a contact command.
        /// </summary>
        static string PathOf(Transform t) => t.parent ? PathOf(t.parent) + "/" + t.name : t.name;
        /// <summary>
        /// Writes a private PuppetMaster instance field by name; a misspelt name makes GetField
        /// return null and SetValue throw.
        /// </summary>
        static void Set(string field, object value) => typeof(PuppetMaster).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Master, value);

        /// <summary>A new easy game's prefs, changed by the pairs given; the knight chooses the bandit and the fight is on.</summary>
        static Player Fight(out StringWriter output, params object[] prefs)
        {
            // Prefs start at the CHOOSEHERO state, and the caller's key and value pairs are
            // appended after that pair.
            var player = GameTests.Start("Game", out output, new object[] { "GAMESTATE", "CHOOSEHERO" }.Concat(prefs).ToArray());
            // Four seconds of game time pass in all, so the fight intro has ended when the test
            // goes on.
            foreach (var line in new[] { "wait 0.5", "click Choose Enemy", "click Start Fight", "wait 3.5" }) player.Command(line);
            return player;
        }

        /// <summary>
        /// A contact only counts while an attack is under way, so the right-arrow press comes
        /// first. The quarter second afterwards lets that attack end before the next one.
        /// </summary>
        static void Hit(Player player)
        {
            player.Command("press right");
            player.Command("contact " + Fist + " " + EnemyHead);
            player.Command("wait 0.25");
        }

        [Fact]
        public void HitsDuringAttacksWinThreeRoundsAndTheMatchThenTheTallyAndTheUnlock()
        {
            var player = Fight(out var output);
            Assert.Equal(new Vector3(-40, 69, 14), Master.heroTransform.transform.position);
            Assert.Equal(3, Badges(Gui.heroHealthBar));
            Assert.Equal("Round 1", Alert);
            Assert.Equal("intro", Gui.cameraController.musicLibrary_position);
            Assert.NotNull(GameObject.Find("PowerUpPotion(Clone)"));

            // A contact with no attack pressed has to leave the enemy bar full; only the Hit after
            // it lowers the bar.
            player.Command("contact " + Fist + " " + EnemyHead);
            Assert.Equal(1, Gui.enemyHealthBar.sliderValue);
            Hit(player);
            Assert.True(Gui.enemyHealthBar.sliderValue < 1);

            for (int round = 1; round <= 3; round++)
            {
                // Up to 40 hits per round, stopping as soon as the win alert shows.
                for (int i = 0; i < 40 && Alert != "WINNER!"; i++) Hit(player);
                Assert.Equal("WINNER!", Alert);
                Assert.Equal(3 - round, Badges(Gui.enemyHealthBar));
                if (round == 3) break;
                // About eight seconds pass between a round's end and the next round's alert. The
                // three seconds after that let the new round start before hitting again.
                player.Command("wait 8");
                Assert.Equal("Round " + (round + 1), Alert);
                Assert.Equal(1, Gui.enemyHealthBar.sliderValue);
                player.Command("wait 3");
            }
            // Winning the third round stores the first weapon unlock for hero 0, the unlock game
            // state, and the next enemy index, 3 after the bandit.
            Assert.Equal(1, PlayerPrefs.GetInt("UnlockedWeaponAmount_0"));
            Assert.Equal("UNLOCKASSET", PlayerPrefs.GetString("GAMESTATE"));
            Assert.Equal(3, PlayerPrefs.GetInt("EnemyIndex"));

            // At 7.9 seconds the tally is still counting, so the shown number is strictly between
            // 0 and the total. Three seconds later the match label shows total plus gold plus
            // bitsPieces.
            player.Command("wait 7.9");
            int total = Master.totalPoints, counted = int.Parse(Gui.tallyLabel.text);
            Assert.InRange(counted, 1, total - 1);
            player.Command("wait 3");
            Assert.Equal((total + Master.gold + Master.bitsPieces).ToString(), Gui.tallyMatchLabel.text);
            player.Command("click End Tally");
            player.Command("wait 0.5");
            player.Command("show");
            Assert.Contains("resetting match", output.ToString());
            Assert.Contains("text puppetUnlockLabel: Sword", output.ToString());
            Assert.Contains("panel unlockedPanel: Panel In", output.ToString());
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void TheEnemysHitsWinThreeRoundsAndTheMatchIsLost()
        {
            var player = Fight(out var output);
            var first = Master;
            // With the right arrow held, the hero keeps attacking while the enemy's weapon is made
            // to touch the hero's head on every frame in which both exist.
            player.Command("hold right");
            var alerts = new System.Collections.Generic.List<string>();
            bool roundWonCue = false;
            // Stops once Master is a new object, meaning the lost match reloaded the scene; 4000
            // passes is only a cap.
            for (int i = 0; i < 4000 && Master == first; i++)
            {
                // Once six alerts have been seen, the last being the third LOSER!, the music must
                // never switch to the round-won clip.
                if (alerts.Count == 6) roundWonCue |= Gui.cameraController.musicChannel.clip == Gui.cameraController.winRoundClip;
                var weapon = Master.enemyScript ? Master.enemyScript.activeWeapon : null;
                if (weapon && Master.heroTransform) player.Command("contact " + PathOf(weapon.transform) + " Hero/skeleton/head_bone");
                else player.Command("frames 1");
                // Keeps only the alerts from the first PuppetMaster and only when they change,
                // giving the ordered list of distinct alerts.
                if (Master == first && alerts.LastOrDefault() != Alert) alerts.Add(Alert);
            }
            Assert.Equal(new[] { "Round 1", "LOSER!", "Round 2", "LOSER!", "Round 3", "LOSER!" }, alerts);
            Assert.False(roundWonCue);
            Assert.Equal(1, PlayerPrefs.GetInt("MATCH"));
            Assert.Contains("resetting match", output.ToString());
            Assert.Equal("Game", Application.loadedLevelName);
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Theory]
        [InlineData("Enemy", 10, 1, 0f, false, false, 1, 10)]
        [InlineData("Enemy", 10, 2, .4f, false, false, 1, 20)]
        [InlineData("Enemy", .2f, 1, 0f, false, false, 1, 1)]
        [InlineData("Enemy", 10, 1, 0f, true, false, 1, 40)]
        [InlineData("Enemy", 5, 1, 6f, true, false, 2, 88)]
        [InlineData("Hero", 10, 1, 5f, false, false, 1, 16)]
        [InlineData("Hero", 10, 1, 0f, true, false, 1, 10)]
        [InlineData("Hero", 10, 1, 0f, true, true, 3, 120)]
        public void TheDamageSumsPowerLevelAndPowerUpAtLeastOneTimesFourOnFreeSpinsTimesMasterLevel(string receiver, float power, int levelModifier, float powerUp, bool spin, bool twoPlayers, float masterLevel, int damage)
        {
            Fight(out _);
            var m = Master;
            bool hero = receiver == "Hero";
            // Sets the receiver's opponent as the attacker: its power-up modifier (a private
            // field), its free-spin flag and its hit lock. The first hit below lands only with the
            // hit lock set.
            m.weaponLevelModifier = levelModifier; m.masterLevel = masterLevel; m.is2Player = twoPlayers;
            Set(hero ? "powerUpModifierEnemy" : "powerUpModifierHero", powerUp);
            if (hero) { m.enemyFreeSpinsExtraDamage = spin; m.enemyHitLock = true; } else { m.heroFreeSpinsExtraDamage = spin; m.heroHitLock = true; }
            float before = hero ? m.heroHitpoints : m.enemyHitpoints;
            m.ReceivedHit(receiver, power);
            Assert.Equal(damage, before - (hero ? m.heroHitpoints : m.enemyHitpoints));
            // The attacker's free-spin bonus is used up by the one hit.
            Assert.False(hero ? m.enemyFreeSpinsExtraDamage : m.heroFreeSpinsExtraDamage);
            // With both locks cleared, a second call must leave the hitpoints where the first left
            // them, so the total damage still equals the row's value.
            m.heroHitLock = m.enemyHitLock = false;
            m.ReceivedHit(receiver, power);
            Assert.Equal(damage, before - (hero ? m.heroHitpoints : m.enemyHitpoints));
        }

        [Theory]
        [InlineData("Enemy", 9, .9f, "low", false)]
        [InlineData("Enemy", 36, .6f, "mid", false)]
        [InlineData("Enemy", 72, .2f, "hi", true)]
        [InlineData("Hero", 30, .7f, "intro", false)]
        [InlineData("Hero", 80, .2f, "intro", true)]
        public void TheBarsShowTheHealthTheHeartPulsesUnderAThirdAndTheMusicRisesAsTheEnemyWeakens(string who, int damage, float bar, string music, bool pulse)
        {
            var player = Fight(out _);
            // Damage runs as a coroutine; a tenth of a second lets the bar, music and heart
            // update. For example, 72 damage to the enemy shows .2, switches the music to hi and
            // makes the heart pulse.
            Master.StartCoroutine(Master.Damage(who, damage));
            player.Command("wait 0.1");
            Assert.Equal(bar, (who == "Hero" ? Gui.heroHealthBar : Gui.enemyHealthBar).sliderValue, 3);
            Assert.Equal(music, Gui.cameraController.musicLibrary_position);
            Assert.Equal(pulse, (who == "Hero" ? Gui.heroHealthHeart : Gui.enemyHealthHeart).transform.localScale.x >= 62);
            // Exactly one HUD text is expected: the damage with a plus sign for the enemy and
            // plain for the hero.
            Assert.Equal((who == "Hero" ? "" : "+") + damage, GameObject.Find("UI Root/HUDRoot/HUDText(Clone)").GetComponent<HUDText>().texts.Single());
        }

        [Fact]
        public void ALandedHitMarksWhereItLandedAndShowsItsHudText()
        {
            var player = Fight(out var output);
            player.Command("press right");
            // The head's position is read before the contact, and the stored damage point must
            // equal it.
            var at = GameObject.Find(EnemyHead).transform.position;
            player.Command("contact " + Fist + " " + EnemyHead);
            Assert.Equal(at, Master.lastEnemyDamagePoint);
            // The enemy's hit only lands with its attack and hit lock set by hand, since no enemy
            // attack is running at that moment.
            Master.enemyIsAttacking = Master.enemyHitLock = true;
            at = GameObject.Find("Hero/skeleton/head_bone").transform.position;
            player.Command("contact " + PathOf(Master.enemyScript.activeWeapon.transform) + " Hero/skeleton/head_bone");
            Assert.Equal(at, Master.lastHeroDamagePoint);
            player.Command("show");
            // Each landed hit leaves one HUD line under UI Root in the show dump.
            Assert.Equal(2, output.ToString().Split("\n").Count(l => l.StartsWith("  hud UI Root: ")));
        }

        [Fact]
        public void ThreeHitsFillTheMeterToAPowerUpWhoseFreeSpinHitsFourTimesAsHard()
        {
            var player = Fight(out _);
            var m = Master;
            // Each point of damage dealt to the enemy adds .4 to the hero's power-up meter. The
            // third call fills it, which gives one free spin.
            foreach (var meter in new[] { .4f, .8f })
            {
                m.StartCoroutine(m.Damage("Enemy", 1));
                Assert.Equal(meter, Gui.heroPowerUpMeter.sliderValue, 3);
            }
            m.StartCoroutine(m.Damage("Enemy", 1));
            Assert.True(m.isHeroPoweredUp);
            Assert.Equal(1, m.heroFreeSpins);
            m.is2Player = true; m.enemyFreeSpins = 1;
            // In a two-player game AttackB spends only the hero's spin; the enemy's stays at 1.
            m.AttackB("hero");
            Assert.Equal(0, m.heroFreeSpins);
            Assert.Equal(1, m.enemyFreeSpins);
            m.is2Player = false;
            float before = m.enemyHitpoints;
            m.ReceivedHit("Enemy", 1);
            // A powered-up hit of power 1 takes (1 + 6) * 4 = 28.
            Assert.Equal((1 + 6) * 4, before - m.enemyHitpoints);
            // After 10.1 seconds the power-up has ended. The next hit starts the meter again at .4
            // and does not power up the hero.
            player.Command("wait 10.1");
            Assert.False(m.isHeroPoweredUp);
            m.StartCoroutine(m.Damage("Enemy", 1));
            Assert.False(m.isHeroPoweredUp);
            Assert.Equal(.4f, Gui.heroPowerUpMeter.sliderValue, 3);
        }

        [Fact]
        public void DeathComesAtZeroCutsTheStringsAndDropsTheWeaponAndTwoDeathsInARoundCountForNeither()
        {
            var player = Fight(out _);
            var m = Master;
            var enemy = m.enemyScript;
            var weapon = enemy.activeWeapon;
            // Bringing the enemy to one hitpoint keeps it alive; the next single point kills it.
            m.StartCoroutine(m.Damage("Enemy", (int)m.enemyHitpoints - 1));
            Assert.True(PuppetMaster.enemyIsAlive);
            m.StartCoroutine(m.Damage("Enemy", 1));
            Assert.False(PuppetMaster.enemyIsAlive);
            Assert.Equal("WINNER!", Alert);
            Assert.Null(enemy.mainString.connectedBody);
            Assert.Equal("PuppetPieces", weapon.transform.parent.name);
            // A second death in the same round gives DOUBLE DEATH. Each side loses a badge, and
            // neither side's round counter rises.
            m.Death("Hero");
            Assert.Equal("DOUBLE \nDEATH!", Alert);
            Assert.Equal(2, Badges(Gui.heroHealthBar));
            Assert.Equal(2, Badges(Gui.enemyHealthBar));
            Assert.Equal(0, (int)typeof(PuppetMaster).GetField("heroRoundCounter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m));
            player.Command("wait 8.1");
            Assert.Equal("Round 2", Alert);
        }

        [Theory]
        [InlineData(0, 2, 0, 0, 1, 0)]
        [InlineData(0, 4, 1, 0, 2, 0)]
        [InlineData(1, 6, 2, 0, 3, 0)]
        [InlineData(2, 0, 0, 0, 1, 0)]
        [InlineData(4, 3, 1, 0, 2, 0)]
        [InlineData(7, 5, 2, 0, 3, 0)]
        [InlineData(0, 4, 0, 0, 0, 0)]
        [InlineData(3, 5, 2, 0, 2, 0)]
        [InlineData(8, 0, 0, 0, 1, 1)]
        [InlineData(8, 5, 2, 2, 3, 3)]
        [InlineData(8, 3, 0, 0, 0, 0)]
        public void AMatchWonUnlocksTheNextWeaponOrForTheDragonTheNextBreath(int hero, int enemy, int weapons, int projectiles, int weaponsAfter, int projectilesAfter)
        {
            // The hero's weapon and projectile unlock counts are seeded in prefs before
            // CheckAssetUnlock runs.
            Fight(out _, "UnlockedWeaponAmount_" + hero, weapons, "UnlockedProjectileAmount_" + hero, projectiles);
            Master.heroIndex = hero; Master.enemyIndex = enemy;
            Master.CheckAssetUnlock();
            Assert.Equal(weaponsAfter, PlayerPrefs.GetInt("UnlockedWeaponAmount_" + hero));
            Assert.Equal(projectilesAfter, PlayerPrefs.GetInt("UnlockedProjectileAmount_" + hero));
            // The unlock game state follows only a change in the weapon count; otherwise the game
            // goes back to choosing an enemy.
            Assert.Equal(weaponsAfter != weapons ? "UNLOCKASSET" : "CHOOSEENEMY", PlayerPrefs.GetString("GAMESTATE"));
        }

        [Theory]
        [InlineData(0, 2, 3, "Leo", true)]
        [InlineData(2, 0, 2, "Bandit", true)]
        [InlineData(3, 7, 8, "Dragon", true)]
        [InlineData(0, 8, 0, "Bandit", false)]
        [InlineData(2, 8, 0, "KarateKnight", true)]
        [InlineData(1, 8, 2, "Bandit", true)]
        public void AMatchWonBringsTheNextEnemySkippingTheDamselAndTheDragonGivesTheKnightHisDamsel(int hero, int enemy, int next, string unlocked, bool ceiling)
        {
            var player = Fight(out var output);
            var m = Master;
            m.heroIndex = hero; m.enemyIndex = enemy;
            // Frame one then lets the changed health settle before MatchWon starts.
            m.AddHero(-20); m.AddEnemy(20);
            player.Command("frames 1");
            m.StartCoroutine(m.MatchWon());
            Assert.Equal(next, PlayerPrefs.GetInt("EnemyIndex"));
            Assert.Equal(1, PlayerPrefs.GetInt("HERO_" + m.puppets[hero].name + "ENEMYLEVEL_" + unlocked));
            Assert.Equal(ceiling, m.ceilingCollider.activeSelf);
            Assert.Equal(!ceiling, output.ToString().Contains("rescued damsel"));
        }

        [Theory]
        [InlineData("press right", "Forward", true)]
        [InlineData("press down", "Down", false)]
        [InlineData("press up", "Up", false)]
        [InlineData("press left", "Back", false)]
        [InlineData("press space", "Block", false)]
        [InlineData("touch 1 began 800 300\ntouch 1 moved 900 300", "Forward", false)]
        [InlineData("touch 1 began 800 300\ntouch 1 moved 800 400", "Up", false)]
        [InlineData("touch 1 began 800 300\ntouch 1 moved 800 200", "Down", false)]
        [InlineData("touch 1 began 800 300\ntouch 1 moved 700 300", "Back", false)]
        [InlineData("touch 1 began 800 300 2", "Block", false)]
        [InlineData("touch 1 began 800 300\ntouch 1 moved 810 310", null, false)]
        [InlineData("touch 1 began 100 300\ntouch 1 moved 300 300", null, true)]
        public void TheHeroAttacksAndBlocksByArrowsSpaceSwipesOnTheRightAndDoubleTap(string commands, string attack, bool movesRight)
        {
            var player = Fight(out _);
            float x = Master.heroTransform.transform.position.x;
            foreach (var line in commands.Split('\n')) player.Command(line);
            Assert.Equal(attack, Master.lastAttackString);
            Assert.Equal(attack == "Block", PuppetMaster.heroIsBlocking);
            Assert.Equal(movesRight, Master.heroTransform.transform.position.x > x);
        }

        [Fact]
        public void TheLeftHalfsTouchMovesTheHeroUpToTheScreensLeftBound()
        {
            // With a 16:9 aspect, sixty drags to x 0 stop the hero at -70 however far the finger
            // goes.
            var player = Fight(out _, "DeviceAspect", "16:9");
            player.Command("touch 1 began 300 300");
            for (int i = 0; i < 60; i++) player.Command("touch 1 moved 0 300");
            Assert.Equal(-70, Master.heroTransform.transform.position.x);
        }

        [Theory]
        [InlineData("Bandit", 2)]
        [InlineData("Dragon", 8)]
        public void TheEnemyMovesAttacksBlocksAndThrows(string enemy, int index)
        {
            // Selects the enemy by index and seeds the pref that unlocks it for the knight.
            var player = Fight(out _, "EnemyIndex", index, "HERO_KarateKnightENEMYLEVEL_" + enemy, 1);
            var m = Master;
            var start = m.enemyTransform.transform.position;
            bool attacked = false, blocked = false, thrown = false;
            player.Command("hold right");
            for (int i = 0; i < 600; i++)
            {
                // The right arrow stays held and the up arrow is pressed every 20 frames. Over 600
                // frames the enemy has to move, attack, block and throw at least once each.
                player.Command(i % 20 == 0 ? "press up" : "frames 1");
                attacked |= m.enemyIsAttacking;
                blocked |= PuppetMaster.enemyIsBlocking;
                thrown |= Engine.Objects.Any(g => g.GetComponent<ProjectileScript>() != null);
            }
            Assert.NotEqual(start, m.enemyTransform.transform.position);
            Assert.True(attacked && blocked && thrown);
        }
    }
}
