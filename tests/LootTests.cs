/*
 * Exercises drops and pickups in a running fight: potions, gold chests, projectile cupboards,
 * dropped weapons and some trigger contacts. Each test starts the Game scene through
 * GameTests.Start, reaches the scene's SetMaster, hero and GUI through the shared Master, and
 * triggers drops by calling SetMaster directly. "contact A B" commands make the named objects
 * touch, and Loot lists what lies under PuppetPieces. Timing checks rely on the waits adding up
 * from the half second Fight already spent.
 */
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;
using static Tests.GameTests;

namespace Tests
{
    public class LootTests
    {
        /// <summary>A new game's fight, half a second in, with the power-up potion of the start on the stage.</summary>
        static Player Fight(out StringWriter output, params object[] prefs)
        {
            var player = Start("Game", out output, prefs);
            // Half a second in, the opening potion is already on the stage, as the first test
            // asserts.
            player.Command("wait 0.5");
            return player;
        }

        static SetMaster Set => Master.setMaster;
        static PuppetScript Hero => Master.heroScript;
        static GUIController Gui => Master.guiController.GetComponent<GUIController>();
        /// <summary>
        /// Lists the names of the direct children of PuppetPieces only, in child order.
        /// </summary>
        static string[] Loot => GameObject.Find("PuppetPieces").transform.Cast<Transform>().Select(t => t.name).ToArray();
        static GameObject Find(string name) => GameObject.Find(name);
        /// <summary>
        /// The leading space separates the two contact arguments, so "contact PowerUpPotion(Clone)"
        /// + HeroHead touches the potion with the hero's head bone.
        /// </summary>
        const string HeroHead = " Hero/skeleton/head_bone";

        [Fact]
        public void ThePowerUpPotionOfTheStartPowersUpTheHeroOnContact()
        {
            var player = Fight(out var output);
            Assert.Equal(new[] { "PowerUpPotion(Clone)" }, Loot);
            player.Command("contact PowerUpPotion(Clone)" + HeroHead);
            Assert.True(Master.isHeroPoweredUp);
            Assert.True(Gui.heroPowerUpMeterFX.emit);
            Assert.All(Hero.bodyTrails, t => Assert.True(t.activeSelf));
            Assert.Empty(Loot);
            Assert.NotNull(Find("LootSparkle(Clone)"));
            player.Command("wait 1.6");
            Assert.Null(Find("LootSparkle(Clone)"));
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void GoldChestsDroppedAtEachWinRaiseTheGoldInTheTally()
        {
            var player = Fight(out var output);
            int chests = 0;
            // Each of three rounds waits four seconds, kills the enemy and counts its 2 to 5
            // chests. The next wait is 8 s, or 11 s after the last round so the tally is up.
            for (int round = 0; round < 3; round++)
            {
                player.Command("wait 4");
                Master.Death("Enemy");
                int n = Loot.Count(l => l == "GoldChest(Clone)");
                Assert.InRange(n, 2, 5);
                chests += n;
                player.Command("wait " + (round < 2 ? 8 : 11));
            }
            player.Command("show");
            // Every chest is worth 10 gold here, so rounds of 3, 4 and 2 chests give 90.
            Assert.Equal(10 * chests, Master.gold);
            Assert.Contains("text tallyGoldLabel: " + Master.gold, output.ToString());
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Theory]
        [InlineData(3, "-50 -4 42")]
        [InlineData(4, "-50 -15 20 55")]
        public void LootDropManySpacesItsDropsBy140OverTheirCountFromMinus50(int count, string xs)
        {
            Fight(out _);
            // The rows fit an integer step of 140 / count from −50: a count of 3 gives a step of
            // 46, so −50, −4, 42; a count of 4 gives 35, so −50, −15, 20, 55.
            Set.LootDropMany(Set.lootGoldChest, count);
            var chests = GameObject.Find("PuppetPieces").transform.Cast<Transform>().Where(t => t.name == "GoldChest(Clone)").ToList();
            Assert.Equal(xs, string.Join(" ", chests.Select(t => t.position.x)));
            Assert.All(chests, t => Assert.InRange(t.position.y, 0, 39));
        }

        [Fact]
        public void OnlyOneTrackedDropIsOnTheStageAtATime()
        {
            var player = Fight(out _);
            // Neither drop appears while the opening potion is still out; six seconds later the
            // potion is gone and the health drop goes through.
            Set.ProjectileDrop(1);
            Set.HealthUpDrop();
            Assert.Equal(new[] { "PowerUpPotion(Clone)" }, Loot);
            player.Command("wait 6");
            Set.HealthUpDrop();
            Assert.Equal(new[] { "HealthPotion(Clone)" }, Loot);
        }

        [Theory]
        [InlineData(0, 0, true)]
        [InlineData(5, 0, false)]
        [InlineData(0, 5, null)]
        public void TheProjectileDropIsHeldAtTutorialStep5AndRefusedAtFiveProjectiles(int step, int count, bool? timed)
        {
            var player = Fight(out _);
            player.Command("wait 6");
            // Tutorial step 5 makes the cupboard untimed, five carried projectiles make the drop
            // refuse, and the default row gets a timed drop.
            Master.tutorialCounter = step;
            Hero.projectileCount = count;
            Set.ProjectileDrop(1);
            if (timed == null) { Assert.Empty(Loot); return; }
            var loot = Set.currentDrop.GetComponent<LootScript>();
            Assert.Equal(timed, loot.isTimed);
            Assert.Equal(1, loot.projectileIndex);
            var shown = Set.currentDrop.transform.GetChild(0);
            Assert.Equal("KarateKnight_ThrowingStar(Clone)", shown.name);
            player.Command("wait 1");
            // A second after the drop, the star shown in the cupboard sits at x −47.
            Assert.Equal(-47, shown.position.x);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LootCountsDownItsSecondsThenBreaksOrFloatsAway(bool autoBreak)
        {
            var player = Fight(out _);
            var loot = Set.currentDrop.GetComponent<LootScript>();
            loot.autoBreak = autoBreak;
            // With Fight's 0.5 s, the loot has hovered at y 50 for 4.9 s. By 5.1 s it has either
            // broken, leaving a sparkle, or is still there and rising; in the second case it is
            // gone a second later.
            player.Command("wait 4.4");
            Assert.Equal(50, loot.transform.position.y);
            player.Command("wait 0.2");
            // Unity's bool conversion of an object is false once it is destroyed, so this checks
            // whether the loot still exists.
            Assert.Equal(!autoBreak, (bool)loot);
            Assert.Equal(autoBreak, Find("LootSparkle(Clone)") != null);
            if (autoBreak) return;
            Assert.True(loot.transform.position.y > 50);
            player.Command("wait 1");
            Assert.False(loot);
        }

        [Fact]
        public void AnEnemyTouchLeavesTheLootInOnePlayer()
        {
            var player = Fight(out _);
            player.Command("contact PowerUpPotion(Clone) Enemy/skeleton/head_bone");
            Assert.Equal(new[] { "PowerUpPotion(Clone)" }, Loot);
            Assert.False(Master.isEnemyPoweredUp);
        }

        [Fact]
        public void PickUpsAddProjectilesHealthAndGoldAndACutPieceSoundsOnTheFloor()
        {
            // MASTERLEVEL is passed as a float so that Start writes it with SetFloat.
            var player = Fight(out var output, "MASTERLEVEL", 3f);
            player.Command("wait 6");
            Hero.projectileCount = 2;
            Set.ProjectileDrop(1);
            player.Command("contact ProjectileCupboard(Clone)" + HeroHead);
            // Picking up the cupboard takes the hero from 2 to 3 projectiles and lights three
            // badges.
            Assert.Equal(3, Hero.projectileCount);
            Assert.Equal(3, Gui.heroProjectileBadges.Count(b => b));
            Assert.Equal(150, Master.bitsPieces);
            player.Command("contact LootDebris(Clone)/CutPiece Floor");
            player.Command("show");
            Assert.Contains("sound: cutColliderClip on SFX", output.ToString());
            player.Command("wait 2");
            Assert.Null(Find("LootDebris(Clone)"));
            // Each drop is touched before the next frame, whose Start phase would have started it.
            Master.heroHitpoints = 10;
            Set.HealthUpDrop();
            player.Command("contact HealthPotion(Clone)" + HeroHead);
            // A health potion adds 30% of the maximum, so 10 hitpoints become 10 + 0.3 × max,
            // checked to three decimals.
            Assert.Equal(10 + Master.heroMaxHitpoints * .3f, Master.heroHitpoints, 3);
            Master.heroHitpoints = Master.heroMaxHitpoints - 1;
            // HeroHealthUp stops at the maximum: max − 1 ends at max, not above it.
            Master.HeroHealthUp();
            Assert.Equal(Master.heroMaxHitpoints, Master.heroHitpoints);
            Set.GoldDrop();
            player.Command("contact GoldChest(Clone)" + HeroHead);
            // At MASTERLEVEL 3 the one chest gives 30 gold, against 10 per chest in the default
            // fight.
            Assert.Equal(30, Master.gold);
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void APickedUpProjectileIsThrownByLeftAndRemovedPastTheStage()
        {
            var player = Fight(out var output);
            player.Command("wait 6");
            Set.ProjectileDrop(1);
            player.Command("contact ProjectileCupboard(Clone)" + HeroHead);
            // The pickup adds one to the hero's starting two, so three badges show; a throw with
            // left hides one.
            Assert.Equal(3, Gui.heroProjectileBadges.Count(b => b && b.activeSelf));
            player.Command("press left");
            player.Command("wait 0.3");
            Assert.Equal(2, Gui.heroProjectileBadges.Count(b => b && b.activeSelf));
            var star = Find("KarateKnight_ThrowingStar(Clone)").transform;
            float x = star.position.x;
            player.Command("wait 0.5");
            // Over half a second the star moves between 37 and 38 units, and it is destroyed
            // within two more seconds.
            Assert.InRange(star.position.x - x, 37, 38);
            player.Command("wait 2");
            Assert.False(star);
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Theory]
        [InlineData("Hero", 10, 0)]
        [InlineData("Enemy", -10, 180)]
        public void AWeaponShootsItsProjectileFromItsSide(string side, float ahead, float yaw)
        {
            var player = Fight(out _);
            var root = Find(side).transform;
            // Takes the slot 1 weapon of puppet 6 and parents it to the given side, so the shot
            // follows that side's direction.
            var wand = (GameObject)Object.Instantiate(Master.puppets[6].GetComponent<PuppetScript>().allWeapons[1]);
            wand.transform.parent = root;
            var weapon = wand.GetComponent<Weapon>();
            weapon.ShootProjectile();
            var shot = weapon.thisProjectile.transform;
            // Hero shots start 10 ahead at yaw 0; enemy shots start 10 behind, turned 180 degrees.
            // After 0.4 s each has moved about three times that offset further, for example a hero
            // shot goes from x + 10 to about x + 40.
            Assert.Equal(root.position.x + ahead, shot.position.x);
            Assert.Equal(yaw, shot.eulerAngles.y, 3);
            player.Command("wait 0.4");
            Assert.InRange((shot.position.x - root.position.x - ahead) / ahead, 2.9, 3.1);
        }

        [Theory]
        [InlineData(true, false, true)]
        [InlineData(false, false, false)]
        [InlineData(true, true, false)]
        public void ADroppedWeaponIsTakenIntoSlot1ByALivingNonDragon(bool alive, bool dragon, bool taken)
        {
            var player = Fight(out var output);
            var enemy = Master.enemyScript;
            string name = enemy.activeWeapon.name;
            // After 1.1 s the dropped weapon lies under PuppetPieces, where contact with the
            // hero's AutoAttack finds it.
            enemy.StartCoroutine(enemy.DropWeapon());
            player.Command("wait 1.1");
            Hero.isAlive = alive;
            Hero.isDragon = dragon;
            player.Command("contact PuppetPieces/" + name + " Hero/AutoAttack");
            Assert.Equal(taken, Find("PuppetPieces/" + name) == null);
            Assert.Equal(taken, Hero.activeWeapon && Hero.activeWeapon.name == name);
            if (!taken) return;
            // The taken weapon goes into slot 1 as the prefab loaded by its name without
            // "(Clone)", and it becomes the current weapon.
            Assert.Same(Resources.Load(name.Replace("(Clone)", "")), Hero.allWeapons[1]);
            Assert.Equal(1, Hero.currentWeaponIndex);
            player.Command("wait 1");
            Assert.DoesNotContain("finding weapon", output.ToString());
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void TheKillingFloorDestroysAWeapon()
        {
            var player = Fight(out _);
            var weapon = Master.enemyScript.activeWeapon;
            player.Command("contact KillingFloor " + weapon.name);
            // Uses Unity's null check, so the weapon counts as destroyed after the floor contact.
            Assert.False(weapon);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheAutoAttackTriggerSwipesDownUnlessTheHeroBlocks(bool blocking)
        {
            var player = Fight(out _);
            // heroIsBlocking is static and outlives this test, so it is reset at the end.
            PuppetMaster.heroIsBlocking = blocking;
            player.Command("contact Hero/AutoAttack Enemy/AttackReach stay");
            Assert.Equal(!blocking, Master.heroIsAttacking);
            Assert.Equal(!blocking, Master.lastAttackString == "Down");
            PuppetMaster.heroIsBlocking = false;
        }

        [Fact]
        public void TheWizardsStickyHitDamagesItsPuppetASecondLater()
        {
            var player = Fight(out _);
            var sticky = Master.puppets[6].GetComponent<PuppetScript>().allWeapons[2].GetComponent<Weapon>().hitParticleFX;
            ((GameObject)Object.Instantiate(sticky)).transform.parent = Find("Enemy").transform;
            // The hero hit lock is set and the health is read first; the sticky effect has dealt
            // nothing at 0.9 s and has done damage by 1.1 s.
            Master.heroHitLock = true;
            float hp = Master.enemyHitpoints;
            player.Command("wait 0.9");
            Assert.Equal(hp, Master.enemyHitpoints);
            player.Command("wait 0.2");
            Assert.True(Master.enemyHitpoints < hp);
        }
    }
}
