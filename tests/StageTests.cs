/*
 * Exercises the stage of the Game and intro scenes. The set, story and puppet masters are looked
 * up by object name, and set pieces are built by hand. Fight seeds, through GameTests.Start, the
 * prefs that a chosen hero and enemy need and then clicks through the choose panels into the
 * fight, while Game only starts the scene and steps two frames. The tests write public fields or
 * call methods directly, advance time with wait or frames, and assert positions, colours and
 * printed output. Static fields such as SetMaster.moveSpeed are reset in finally blocks because
 * they outlive a single test.
 */
using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StageTests
    {
        /// <summary>
        /// The position in this array is the HeroIndex or EnemyIndex value: 0 is KarateKnight, 2 is
        /// Bandit, 3 is Leo, 5 is Ninja and 8 is Dragon.
        /// </summary>
        static readonly string[] Names = { "KarateKnight", "Damsel", "Bandit", "Leo", "Pirate", "Ninja", "Wizard", "BlackKnight", "Dragon" };
        /// <summary>
        /// Hierarchy path of the knight's sword clone in the hero's right hand, used as the source
        /// object of contact commands.
        /// </summary>
        const string Sword = "Hero/skeleton/head_bone/neck/right_up_arm/right_elbow/right_hand/KarateKnight_Sword(Clone)";
        static SetMaster Set => GameObject.Find("SetMaster").GetComponent<SetMaster>();
        static StoryTeller Story => GameObject.Find("StoryTeller").GetComponent<StoryTeller>();
        static PuppetMaster Master => GameObject.Find("PuppetMaster").GetComponent<PuppetMaster>();
        /// <summary>
        /// Unlike GameObject.Find, this returns every object in Engine.Objects with the exact name,
        /// so duplicates can be counted or filtered.
        /// </summary>
        static GameObject[] Named(string name) => Engine.Objects.Where(g => g.name == name).ToArray();

        /// <summary>A fight of hero against enemy, started from the choose panels, the hero holding its Sword.</summary>
        static Player Fight(int enemy, out StringWriter output, int hero = 0)
        {
            // The prefs are given as key/value pairs. The level key joins both names, so hero 0
            // against enemy 8 gives "HERO_KarateKnightENEMYLEVEL_Dragon"; one unlocked weapon with
            // index 1 chosen gives the hero its sword.
            var player = GameTests.Start("Game", out output, "GAMESTATE", "CHOOSEHERO", "HeroIndex", hero, "EnemyIndex", enemy, "HEROLEVEL_" + Names[hero], 1,
                "HERO_" + Names[hero] + "ENEMYLEVEL_" + Names[enemy], 1, "UnlockedWeaponAmount_" + hero, 1, "ChoosenWeaponIndex_" + hero, 1);
            // Half a second passes before the first click, and the clicks go in panel order: enemy
            // first, then the fight.
            foreach (var c in new[] { "wait 0.5", "click Choose Enemy", "click Start Fight" }) player.Command(c);
            return player;
        }

        static Player Game(out StringWriter output, params object[] prefs)
        {
            var player = GameTests.Start("Game", out output, prefs);
            player.Command("frames 2");
            return player;
        }

        /// <summary>
        /// Three Victory messages against the dragon give one WinnerFX after 3.1 seconds and the
        /// second effect only after two more. The damsel stands at (0, 69, 14) only when the hero
        /// is the knight (index 0) and not when it is the Ninja (index 5).
        /// </summary>
        [Theory]
        [InlineData(0, true)]
        [InlineData(5, false)]
        public void TheFightOpensTheStageAndBeatingTheDragonWithTheKnightRescuesTheDamsel(int hero, bool rescued)
        {
            var player = Fight(8, out var output, hero);
            player.Command("show");
            Assert.Contains("animation Curtain: open_curtain", output.ToString());
            Assert.Contains("animation Backdrop: backdrop_down", output.ToString());
            Assert.Equal("Dragon backdrop", Set.backdropRenderer.material.mainTexture.name);
            for (int i = 0; i < 3; i++) Master.SendMessage("Victory");
            player.Command("wait 3.1");
            Assert.Single(Named("WinnerFX(Clone)"));
            Assert.Empty(Named("WinnerFX2(Clone)"));
            Assert.Equal(rescued, GameObject.Find("Damsel(Clone)") is GameObject d && d.transform.position == new Vector3(0, 69, 14));
            player.Command("wait 2");
            Assert.Single(Named("WinnerFX2(Clone)"));
            Assert.DoesNotContain("Exception", output.ToString());
        }

        /// <summary>
        /// After 3.5 seconds, pressing right and touching the enemy's head with the sword lowers
        /// the enemy's health bar.
        /// </summary>
        [Fact]
        public void TheSwordHitsTheEnemyAndItsBladeKillsTheBatForGoldAndHealthTillItsLoopsRunOut()
        {
            var player = Fight(2, out var output);
            player.Command("wait 3.5");
            player.Command("press right");
            player.Command("contact " + Sword + " Enemy/skeleton/head_bone");
            Assert.True(Master.guiController.GetComponent<GUIController>().enemyHealthBar.sliderValue < 1);
            var bat = GameObject.Find("Bat");
            // The bat hangs two levels below stageSets[2], the set of the Bandit (enemy index 2).
            Assert.Same(Set.stageSets[2], bat.transform.parent.parent.gameObject);
            int gold = Master.gold;
            // Health is lowered by 40 first so the gains from the kills have room to show.
            float health = Master.heroHitpoints -= 40;
            // The first blade contact gives no gold, and each of the next three gives 5 gold and
            // 10 health. Gold after kill 2 is therefore gold + 10, and the bat is destroyed after
            // the third kill, at which point the Unity object converts to false.
            player.Command("contact " + Sword + "/Blade Bat");
            Assert.Equal(gold, Master.gold);
            for (int kill = 1; kill <= 3; kill++)
            {
                player.Command("contact " + Sword + "/Blade Bat");
                Assert.Equal(gold + 5 * kill, Master.gold);
                Assert.Equal(health + 10 * kill, Master.heroHitpoints);
                Assert.Equal(kill < 3, (bool)bat);
            }
            // AddHealth(50) is expected to stop at heroMaxHitpoints and not go past it.
            Master.AddHealth(50);
            Assert.Equal(Master.heroMaxHitpoints, Master.heroHitpoints);
            Assert.DoesNotContain("Exception", output.ToString());
        }

        /// <summary>
        /// One second into IntroBattle several scene behaviours are checked. The knight's string
        /// runs from the elbow to (-30, 149), the spot light aims at the knight and the sails sit
        /// at 120°. The coin has turned, the 20-point lightning stays in x ∈ [0, 80) and is not
        /// flat, and the ambient light is interpolated by Time.time × 0.1.
        /// </summary>
        [Fact]
        public void TheSceneBehavioursMoveInTheBattleIntro()
        {
            var player = Run.Start("IntroBattle", out var output);
            player.Command("wait 1");
            var knight = GameObject.Find("KarateKnight").transform;
            var elbow = knight.Find("skeleton/head_bone/neck/left_up_arm/left_elbow").position;
            Assert.Equal(new[] { elbow, new Vector3(-30, 149, elbow.z) }, knight.Find("LeftElbowStringObject").GetComponent<LineRenderer>().positions);
            var spot = GameObject.Find("Spot Light").transform;
            Assert.True(Vector3.Distance(spot.rotation * Vector3.forward, (knight.position - spot.position).normalized) < 1e-3f);
            Assert.Equal(120, GameObject.Find("Windmill/Sails").transform.localEulerAngles.z, 2);
            Assert.NotEqual(Quaternion.identity, GameObject.Find("Coin").transform.rotation);
            var line = GameObject.Find("Lightning").GetComponent<LineRenderer>().positions;
            Assert.True(line.Length == 20 && line.All(p => p.x >= 0 && p.x < 80) && line.Distinct().Count() > 1);
            Assert.Equal(Color.Lerp(Color.white, new Color(1, .5f, .3f), Time.time * .1f), RenderSettings.ambientLight);
            // A radar exit sends nothing for an untagged puppet. Once the black knight is tagged
            // MyPuppet, the same exit sends StopAttackRoutine exactly once, and it finds no
            // receiver.
            player.Command("contact KarateKnight/Radar BlackKnight exit");
            Assert.DoesNotContain("StopAttackRoutine", output.ToString());
            GameObject.Find("BlackKnight").tag = "MyPuppet";
            player.Command("contact KarateKnight/Radar BlackKnight exit");
            Assert.Single(output.ToString().Split('\n'), l => l.Contains("SendMessage StopAttackRoutine has no receiver!"));
            Assert.DoesNotContain("Exception", output.ToString());
        }

        /// <summary>
        /// Six seconds into Intro the Setup scene is loaded and PlayerData is still present. The
        /// default 1024×768 screen gives "4:3" (ratio 1.33), and the SetDevicePref message changes
        /// the aspect to "16:9".
        /// </summary>
        [Fact]
        public void ThePlayerDataOutlivesTheIntroAndDevicePrefsSetTheAspectByModel()
        {
            var player = Run.Start("Intro", out _);
            player.Command("wait 6.1");
            Assert.Equal("Setup", Application.loadedLevelName);
            Assert.NotNull(GameObject.Find("PlayerData").GetComponent<PlayerData>());
            Assert.Equal("4:3", PlayerPrefs.GetString("DeviceAspect"));
            GameObject.Find("DevicePrefs").SendMessage("SetDevicePref");
            Assert.Equal("16:9", PlayerPrefs.GetString("DeviceAspect"));
        }

        /// <summary>
        /// Each aspect sets its own backdrop width and height, floor width and curtain offset. The
        /// curtains sit mirrored at +x and −x.
        /// </summary>
        [Theory]
        [InlineData("3:2", 200, 330, 93)]
        [InlineData("4:3", 203, 280, 91)]
        [InlineData("16:9", 218, 340, 106)]
        public void TheScreenSizeSetsTheBackdropFloorAndCurtains(string aspect, float backdrop, float floor, float curtain)
        {
            Game(out _, "DeviceAspect", aspect);
            // The backdrop height also depends on the aspect: 153 for 16:9, 155 for 4:3 and 154
            // for 3:2.
            Assert.Equal(new Vector3(backdrop, aspect == "16:9" ? 153 : aspect == "4:3" ? 155 : 154, 1), Set.backdropRenderer.transform.localScale);
            Assert.Equal(new Vector3(floor, 160, 50), Set.floorRenderer.transform.localScale);
            Assert.Equal(curtain, Set.leftCurtain.transform.position.x);
            Assert.Equal(-curtain, Set.rightCurtain.transform.position.x);
        }

        [Fact]
        public void FadeOutDarkensTheShownBackdropToBlackInASecondAndSetBGShowsOneSetInItsColours()
        {
            var player = Game(out _);
            player.Command("wait 1");
            // Set 2 is shown first so the fade starts from a known colour.
            Set.SetBG(2);
            Set.SendMessage("FadeOut");
            player.Command("wait 0.15");
            var fading = Set.backdropRenderer.material.color;
            Assert.NotEqual(Color.black, fading);
            // Partway through the fade the backdrop is not yet black, and its red-to-blue ratio is
            // 0.9 to three places.
            Assert.Equal(.9f, fading.r / fading.b, 3);
            // A second later the backdrop and floor are black and the main light is at 0.
            player.Command("wait 1");
            Assert.Equal(Color.black, Set.backdropRenderer.material.color);
            Assert.Equal(Color.black, Set.floorRenderer.material.color);
            Assert.Equal(0, Set.mainLight.intensity);
            // SetBG(3) activates only stage set 3 among the nine and applies the colours and light
            // of index 3, with Leo's backdrop, matching Names[3].
            Set.SetBG(3);
            Assert.Equal(new[] { 3 }, Enumerable.Range(0, 9).Where(i => Set.stageSets[i].activeSelf));
            Assert.Equal(Set.backdropColor[3], Set.backdropRenderer.material.color);
            Assert.Equal(Set.floorColor[3], Set.floorRenderer.material.color);
            Assert.Equal(Set.directionalLightColor[3], Set.mainLight.color);
            Assert.Equal("Leo backdrop", Set.backdropRenderer.material.mainTexture.name);
        }

        /// <summary>
        /// Eight NextBattle calls add eight enemies at (50, 70, 14). They come in Names order from
        /// index 2, with "Black Knight" spelled with a space, and the eighth wraps back to Bandit.
        /// </summary>
        [Fact]
        public void NextBattleAddsTheEnemiesInTurnNamedEnemy()
        {
            Game(out _);
            for (int i = 0; i < 8; i++) Story.NextBattle();
            var added = Named("Enemy").Where(g => g.transform.position == new Vector3(50, 70, 14)).Select(g => g.GetComponent<PuppetScript>().puppetName);
            Assert.Equal(new[] { "Bandit", "Leo", "Pirate", "Ninja", "Wizard", "Black Knight", "Dragon", "Bandit" }, added);
        }

        /// <summary>
        /// BeginJourney shows journey 0 and turns the journey flag on. At move speed 2, 1.1 seconds
        /// reach destination 0: the set stops, the journey flag clears and a Bandit is added.
        /// </summary>
        [Fact]
        public void TheJourneyScrollsToItsDestinationOnceWhichAddsTheEnemyAndPlotThenTheNextJourney()
        {
            var player = Game(out var output);
            Story.SendMessage("BeginJourney");
            Assert.True(Story.journey[0].activeSelf && PuppetMaster.isJourneyOn);
            SetMaster.moveSpeed = 2;
            try
            {
                player.Command("wait 1.1");
                Assert.True(Story.destination[0].activeSelf);
                Assert.Equal(0, SetMaster.moveSpeed);
                var scrolled = Story.stageBackdrop.material.mainTextureOffset.x;
                Assert.True(scrolled > 0);
                // The skirt offset moves 5/3 as far as the backdrop offset: a backdrop shift of
                // 0.3 means a skirt shift of 0.5.
                Assert.Equal(scrolled * 5 / 3, Story.stageSkirt.material.mainTextureOffset.x, 4);
                Assert.False(PuppetMaster.isJourneyOn);
                Assert.Equal("Bandit", Named("Enemy").Single(g => g.transform.position == new Vector3(50, 70, 14)).GetComponent<PuppetScript>().puppetName);
                player.Command("wait 1");
                Assert.Equal(0, Story.destinationIndex);
                // The first NextPlotText call leaves journey 1 hidden and the second shows it,
                // with the skirt material "floorskirt 0-1".
                Story.NextPlotText();
                Assert.False(Story.journey[1].activeSelf);
                Story.NextPlotText();
                Assert.True(Story.journey[1].activeSelf);
                Assert.Equal("floorskirt 0-1", Story.stageSkirt.material.name);
            }
            finally { SetMaster.moveSpeed = 0; }
            Assert.DoesNotContain("Exception", output.ToString());
        }

        /// <summary>
        /// After two seconds the battle spot light has reached (1, .8, .6). Turning on destination
        /// 0 and sending SendLighting sets the spot light to 0.5% of the way from (1, .7, .5) to
        /// (.3, .3, .6) one frame later. It also drops the main light below 0.2, and the main light
        /// reaches 1.5 after 1.6 more seconds.
        /// </summary>
        [Fact]
        public void TheBattleStageLightFadesToTheEndColourAndADestinationsLightingRestartsItAndFadesIn()
        {
            var player = Game(out _);
            Assert.Equal("battleBackdropMaterial", Story.stageBackdrop.material.name);
            Assert.Equal("battlefloorskirtMaterial", Story.stageSkirt.material.name);
            player.Command("wait 2");
            Assert.Equal(new Color(1, .8f, .6f), Story.spotLight.color);
            Story.destination[0].SetActive(true);
            player.Command("frames 1");
            Story.destination[0].SendMessage("SendLighting");
            player.Command("frames 1");
            Assert.Equal(Color.Lerp(new Color(1, .7f, .5f), new Color(.3f, .3f, .6f), .005f), Story.spotLight.color);
            Assert.True(Set.mainLight.intensity < .2f);
            player.Command("wait 1.6");
            Assert.Equal(1.5f, Set.mainLight.intensity);
        }

        /// <summary>
        /// Creates a GameObject named after T at (x, 0, 0), adds T and applies set before
        /// returning, so the fields are in place before the next frame is stepped.
        /// </summary>
        static T Piece<T>(float x, Action<T> set) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.position = new Vector3(x, 0, 0);
            var c = go.AddComponent<T>();
            set(c);
            return c;
        }

        /// <summary>
        /// Both types expose the public fields layerBound and loopAmount, which are set by
        /// reflection. With bound −100, two loops and move speed 2, the layer is still active at
        /// 2.9 seconds and off by 3.1.
        /// </summary>
        [Theory]
        [InlineData(typeof(SetLayerEnemyEmitter))]
        [InlineData(typeof(MarkerTrackScript))]
        public void ALayerMovingWithTheSetWrapsLoopAmountTimesThenGoesOff(Type type)
        {
            var player = Game(out _);
            // Only the GameObject is used here; the type under test is added on the next line.
            var layer = Piece<Component>(0, c => { });
            var c = layer.gameObject.AddComponent(type);
            type.GetField("layerBound").SetValue(c, -100);
            type.GetField("loopAmount").SetValue(c, 2);
            SetMaster.moveSpeed = 2;
            try
            {
                player.Command("wait 2.9");
                Assert.True(layer.gameObject.activeSelf);
                player.Command("wait 0.2");
                Assert.False(layer.gameObject.activeSelf);
            }
            finally { SetMaster.moveSpeed = 0; }
        }

        /// <summary>
        /// A piece starting at −90 with bounds ±100 and speed 60 is at its right bound, 100, after
        /// 11 frames. The scrolling enemy is at 0 after 12 frames and destroyed after 11 more, once
        /// its two loops are used up.
        /// </summary>
        [Fact]
        public void ASetPieceWrapsToItsRightBoundAndAScrollingEnemyIsGoneAfterItsLoops()
        {
            var player = Game(out _);
            var piece = Piece<SetPieceMover>(-90, m => { m.leftBound = -100; m.rightBound = 100; m.myMoveSpeed = 60; });
            var enemy = Piece<ScrollingEnemy>(0, e => { e.leftBound = -10; e.myMoveSpeed = 60; e.loopAmount = 2; });
            player.Command("frames 11");
            Assert.Equal(100, piece.transform.position.x);
            player.Command("frames 1");
            Assert.Equal(0, enemy.transform.position.x);
            player.Command("frames 11");
            Assert.False(enemy);
        }

        /// <summary>
        /// StickyDamage placed under the hero, with the enemy hit lock set, leaves health unchanged
        /// at 0.9 seconds and has dealt damage by 1.1 seconds.
        /// </summary>
        [Fact]
        public void StickyDamageHitsItsPuppetAfterOneSecond()
        {
            var player = Fight(2, out _);
            player.Command("wait 3.1");
            float health = Master.heroHitpoints;
            var sticky = new GameObject("Sticky");
            sticky.transform.parent = GameObject.Find("Hero").transform;
            sticky.AddComponent<StickyDamage>().damage = 10;
            Master.enemyHitLock = true;
            player.Command("wait 0.9");
            Assert.Equal(health, Master.heroHitpoints);
            player.Command("wait 0.2");
            Assert.True(Master.heroHitpoints < health);
        }
    }
}
