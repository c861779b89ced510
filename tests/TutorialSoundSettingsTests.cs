/*
 * Drives the tutorial, sound and settings behaviour of the fight scenes. Fight starts GameTraining
 * or Game with fixed volume and sensitivity prefs plus any extra pairs, then waits into the
 * battle; it stores the player and output in fields that Do and Hit use. Do runs newline-separated
 * commands, returns only the output they added and fails if that text holds "Exception". Hit
 * presses an attack key and reports a hit on the enemy straight through ReceivedHit. The tests
 * then read the tutorial counter, channels, time scale, prefs and camera.
 */
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialSoundSettingsTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so these fields never carry over between
        /// tests.
        /// </summary>
        Player player;
        StringWriter output;

        /// <summary>Starts the tutorial fight (GameTraining on New Easy's prefs), or the fight of the knight against the bandit, run to the battle.</summary>
        void Fight(bool tutorial = true, params object[] prefs)
        {
            // The base prefs are music 0.4, effects 0.6 and sensitivity 0.5. Extra pairs such as
            // MASTERLEVEL are appended after them.
            player = GameTests.Start(tutorial ? "GameTraining" : "Game", out output, new object[] { "GAMESTATE", tutorial ? "NEWGAME" : "CHOOSEHERO",
                "MusicVolume", .4f, "SFXVolume", .6f, "SensitivitySlider", .5f }.Concat(prefs).ToArray());
            // The tutorial goes straight to its 3.5-second wait; the normal game first clicks
            // through the choose panels.
            Do(tutorial ? "wait 3.5" : "wait 0.5\nclick Choose Enemy\nclick Start Fight\nwait 3.5");
        }

        string Do(string commands)
        {
            // The current output length marks where this batch starts, so the returned text and
            // the Exception check cover only these commands.
            int from = output.ToString().Length;
            foreach (var line in commands.Split('\n')) player.Command(line);
            var text = output.ToString().Substring(from);
            Assert.DoesNotContain("Exception", text);
            return text;
        }

        static PuppetMaster Master => GameObject.Find("PuppetMaster").GetComponent<PuppetMaster>();
        static GUIController Gui => Master.guiController.GetComponent<GUIController>();
        static CameraController Cam => Camera.main.GetComponent<CameraController>();

        /// <summary>The hero's attack by its key, landing on the enemy while it lasts, as HitCollider reports a hit.</summary>
        void Hit(string key, float damage = 10)
        {
            Do("press " + key);
            // Each hit is reported straight after the key press, without a collider contact, with
            // the given damage.
            Master.ReceivedHit("Enemy", damage);
            Do("wait 0.3");
        }

        /// <summary>
        /// The walk through the tutorial goes as follows. The move panel stops the enemy, and Try
        /// Attacks opens the first attack panel. Right, down and up hits move the counter to 2, 3
        /// and 4, and a block after six seconds moves it to 5. Ten seconds later a projectile
        /// cupboard appears, and touching it gives three badges and step 6. A throw with left ends
        /// the tutorial: the counter goes back to 0, the enemy speed to 5 and the button label to
        /// Done.
        /// </summary>
        [Fact]
        public void TheTutorialGoesFromTheMovePanelThroughEachStepToDone()
        {
            Fight();
            Assert.Contains("panel tutorialMovePanel: Panel In", Do("show"));
            Assert.Equal(0, Master.enemyScript.moveSpeed);
            Assert.Contains("panel tutorialAttackPanel1: Panel In", Do("click Try Attacks\nshow"));
            foreach (var (key, step) in new[] { ("right", 2), ("down", 3), ("up", 4) })
            {
                Do("press " + key + "\ncontact Hero/skeleton/head_bone/neck/right_up_arm/right_elbow/right_hand Enemy/skeleton/head_bone\nwait 0.3");
                Assert.Equal(step, Master.tutorialCounter);
            }
            Do("wait 6\npress space");
            Assert.Equal(5, Master.tutorialCounter);
            Assert.Contains("ProjectileCupboard(Clone)", Do("wait 10\nobjects"));
            Assert.Contains("sprites heroPowerUpMeter: projectile badge x3", Do("contact Hero/skeleton/head_bone PuppetPieces/ProjectileCupboard(Clone)\nshow"));
            Assert.Equal(6, Master.tutorialCounter);
            var text = Do("press left\nwait 0.3\nshow");
            Assert.Equal(0, Master.tutorialCounter);
            Assert.Equal(5, Master.enemyScript.moveSpeed);
            Assert.Contains("text skipTutorialButtonLabel: Done", text);
            Assert.Contains("panel tutorialAttackPanel6: Panel In, Panel Out", text);
            // Once the tutorial is done, the Skip Tutorial button loads the Game scene.
            Assert.Contains("scene: Game ", Do("click Skip Tutorial\nshow"));
        }

        /// <summary>
        /// The step is set by calling the public TutorialAttackN method by reflection. The matching
        /// key moves the counter to step + 1 (step 1 right gives 2); a wrong key leaves it at the
        /// step number.
        /// </summary>
        [Theory]
        [InlineData(1, "right", 2)]
        [InlineData(1, "down", 1)]
        [InlineData(2, "down", 3)]
        [InlineData(2, "up", 2)]
        [InlineData(3, "up", 4)]
        [InlineData(3, "right", 3)]
        public void OnlyTheStepsOwnHitMovesTheTutorialOn(int step, string key, int next)
        {
            Fight();
            typeof(GUIController).GetMethod("TutorialAttack" + step).Invoke(Gui, null);
            Hit(key);
            Assert.Equal(next, Master.tutorialCounter);
        }

        /// <summary>
        /// A block at step 1 drops no cupboard. A cupboard dropped by hand and then picked up,
        /// followed by a throw, leaves the counter at 1 and two projectiles.
        /// </summary>
        [Fact]
        public void BlockingOutsideStepFourDropsNothingAndAThrowOutsideStepSixEndsNothing()
        {
            Fight();
            Do("click Try Attacks\nwait 6\npress space");
            Assert.DoesNotContain("ProjectileCupboard", Do("objects"));
            Master.setMaster.ProjectileDrop(1);
            Do("contact Hero/skeleton/head_bone PuppetPieces/ProjectileCupboard(Clone)\npress left");
            Assert.Equal(1, Master.tutorialCounter);
            Assert.Equal(2, Master.heroScript.projectileCount);
        }

        /// <summary>
        /// Against an enemy with 80 hit points, hits of 20, 20 and 25 leave 60, 40 and 15. The
        /// music moves from the intro to low, then mid, then hi.
        /// </summary>
        [Fact]
        public void TheMusicMovesFromIntroToLowMidAndHiAsTheEnemysHealthFalls()
        {
            Fight();
            Assert.Contains("sound: KarateKnight intro on Music", Do("show"));
            Assert.Equal(80, Master.enemyMaxHitpoints);
            foreach (var (damage, position) in new[] { (20, "low"), (20, "mid"), (25, "hi") })
            {
                Hit("down", damage);
                Assert.Contains("sound: Damsel " + position + " on Music", Do("show"));
            }
        }

        /// <summary>
        /// A 10-second clip is started near 1 second. The second call comes 9.5 seconds into it,
        /// while it still plays, so it is not restarted, and 0.6 seconds later the clip has ended
        /// and show lists nothing.
        /// </summary>
        [Fact]
        public void ANewMusicClipStartsAtOnceAndTheSameClipPlaysOn()
        {
            Fight();
            Cam.musicLibrary_1_low = new[] { new AudioClip { name = "low", length = 10 } };
            Do("wait 1");
            Cam.musicPositionLow();
            Assert.Contains("sound: low on Music", Do("show"));
            Do("wait 9.5");
            Cam.musicPositionLow();
            Assert.DoesNotContain("sound: low on Music", Do("wait 0.6\nshow"));
        }

        /// <summary>
        /// The sword hit takes channel 0 at pitch 1, and five stick hits take channels 1–5 at
        /// random pitches in [0.67, 1.1]. With every channel busy, sfx 9 is dropped. After 1.1
        /// seconds channel 0 is free again and takes it.
        /// </summary>
        [Fact]
        public void AnEffectTakesTheFirstFreeChannelAndIsDroppedWhenNoneIsFree()
        {
            Fight();
            Do("wait 2");
            Cam.PlaySwordHits();
            Assert.Equal(1, Cam.audioChannels[0].pitch);
            for (int i = 1; i < 6; i++)
            {
                Cam.PlayStickHits();
                Assert.InRange(Cam.audioChannels[i].pitch, .67f, 1.1f);
            }
            Assert.True(Cam.audioChannels.Skip(1).Select(c => c.pitch).Distinct().Count() > 1);
            Assert.All(Cam.audioChannels, c => Assert.True(c.isPlaying));
            Cam.PlayAudioFromLibraryNoPitch(9);
            Assert.DoesNotContain(Cam.audioChannels, c => c.clip.name == "sfx 9");
            Do("wait 1.1");
            Cam.PlayAudioFromLibraryNoPitch(9);
            Assert.Equal("sfx 9", Cam.audioChannels[0].clip.name);
        }

        /// <summary>
        /// PickupVFX plays library clip 4 on the SFX 1 channel within a frame.
        /// </summary>
        [Fact]
        public void ThePickupEffectPlaysItsLibraryClip()
        {
            Fight();
            Do("wait 2");
            Camera.main.SendMessage("PickupVFX", Vector3.zero);
            Assert.Contains("sound: sfx 4 on SFX 1", Do("frames 1\nshow"));
        }

        /// <summary>
        /// Effects at 1 gives an effects volume of 0.3, and a sensitivity of 1 gives a swipe speed
        /// of 0.4. While paused the time scale is 0, Time.time and the enemy stay still, and the
        /// sensitivity pref keeps its old 0.5. Resume writes all three sliders into the prefs and
        /// lets the enemy move again.
        /// </summary>
        [Fact]
        public void PauseStopsTheEnemyAndResumeSavesTheSlidersInThePrefs()
        {
            Fight(false);
            Do("slide Music Volume 0.2\nslide Effects Volume 1\nslide Sensitivity 1");
            Assert.Equal(.2f, Cam.musicChannel.volume);
            Assert.Equal(.3f, Cam.sfxChannelVolume, 4);
            Assert.Equal(.4f, Master.moveSwipeSpeed, 4);
            Cam.PlayAudioFromLibrary(1);
            Assert.Equal(.3f, Cam.audioChannels.First(c => c.clip && c.clip.name == "sfx 1").volume, 4);
            Do("click Pause");
            var enemy = Master.enemyTransform.transform.position;
            float time = Time.time;
            Do("wait 3");
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(time, Time.time);
            Assert.Equal(enemy, Master.enemyTransform.transform.position);
            Assert.Equal(.5f, PlayerPrefs.GetFloat("SensitivitySlider"));
            Do("click Resume\nwait 3");
            Assert.NotEqual(enemy, Master.enemyTransform.transform.position);
            Assert.Equal((.2f, 1f, 1f), (PlayerPrefs.GetFloat("MusicVolume"), PlayerPrefs.GetFloat("SFXVolume"), PlayerPrefs.GetFloat("SensitivitySlider")));
        }

        /// <summary>
        /// Pausing first means each quit must put the time scale back to 1. Quit Match loads Game
        /// with CHOOSEHERO, and End Game loads Setup with a state starting CHOOSEENEMY.
        /// </summary>
        [Theory]
        [InlineData("Quit Match", "Game", "CHOOSEHERO")]
        [InlineData("End Game", "Setup", "CHOOSEENEMY")]
        public void QuittingResumesTimeAndLoadsItsScene(string button, string scene, string state)
        {
            Fight(false);
            Assert.Contains("scene: " + scene + " ", Do("click Pause\nclick " + button + "\nshow"));
            Assert.Equal(1, Time.timeScale);
            Assert.StartsWith(state, PlayerPrefs.GetString("GAMESTATE"));
        }

        /// <summary>
        /// Only the first click gets the "click " prefix from the data row; the rest already hold
        /// it. A show follows every click. Starting at 1, up, down, down shows 2, 1, 1; starting at
        /// 9, up, up shows 10, 10. The pref ends at the last value shown.
        /// </summary>
        [Theory]
        [InlineData(1f, "Level Up\nclick Level Down\nclick Level Down", "2,1,1")]
        [InlineData(9f, "Level Up\nclick Level Up", "10,10")]
        public void TheMasterLevelStaysBetweenOneAndTen(float level, string clicks, string shown)
        {
            Fight(false, "MASTERLEVEL", level);
            // Each click is followed by its own show, so the level label is printed once for each
            // click.
            var text = Do(string.Join("\n", ("click " + clicks).Split('\n').Select(c => c + "\nshow")));
            var levels = text.Split('\n').Where(l => l.Contains("text heroLevelLabel: ")).Select(l => l.Split(": ")[1].Trim());
            Assert.Equal(shown, string.Join(",", levels));
            Assert.Equal(float.Parse(shown.Split(',').Last()), PlayerPrefs.GetFloat("MASTERLEVEL"));
        }

        /// <summary>
        /// The three buttons set swipe speeds of 0.05, 0.22 and 0.3.
        /// </summary>
        [Theory]
        [InlineData("Speed 1", .05f)]
        [InlineData("Speed 2", .22f)]
        [InlineData("Speed 3", .3f)]
        public void TheSpeedButtonsSetTheSwipeSpeed(string button, float speed)
        {
            Fight(false);
            Do("click " + button);
            Assert.Equal(speed, Master.moveSwipeSpeed);
        }

        /// <summary>
        /// By default a touch at (800, 300) starts an attack. After one Control press the same
        /// touch starts a move, and the label reads One Swipe. A second press gives Two Swipes and
        /// limits the swipe area to half the screen width. The "begininng" text is matched as
        /// printed.
        /// </summary>
        [Fact]
        public void OneSwipeUsesTheWholeScreenWidthForMovingAndTwoSwipesTheLeftHalf()
        {
            Fight(false);
            Assert.Contains("begininng attack ID", Do("touch 0 began 800 300\ntouch 0 ended 800 300"));
            var text = Do("click Control\nshow\ntouch 0 began 800 300\ntouch 0 ended 800 300");
            Assert.Contains("text controlLabel: One Swipe", text);
            Assert.Contains("begininng move ID", text);
            Assert.Contains("text controlLabel: Two Swipes", Do("click Control\nshow"));
            Assert.Equal(.5f, Master.screenWidthLimit);
        }

        [Theory]
        [InlineData("Screen 3:2", -55, 40, -140, 35, 155)]
        [InlineData("Screen 4:3", -50, 40, -115, 43, 150)]
        [InlineData("Screen 16:9", -70, 50, -140, 35, 165)]
        public void AScreenSizeMovesTheBoundsAndTheCamera(string button, float left, float right, float cameraZ, float fieldOfView, float stageX)
        {
            Fight(false);
            // Pressing 16:9 first gives each case the same starting layout, including the case
            // that presses 16:9 twice.
            Do("click Screen 16:9\nclick " + button);
            Assert.Equal((left, right), (Master.leftBounds, Master.rightBounds));
            Assert.Equal(cameraZ, Camera.main.transform.position.z);
            Assert.Equal(fieldOfView, Camera.main.fieldOfView);
            Assert.Equal(stageX, Master.leftStageCollider.transform.localPosition.x);
        }

        /// <summary>
        /// Track Hero narrows the field of view to 32 and, after three seconds, keeps the camera
        /// within 1 unit of the hero's CamTarget in x and y. A second press turns tracking off and
        /// puts the camera back at (0, 28, −115).
        /// </summary>
        [Fact]
        public void TrackHeroFollowsTheHerosCamTargetAndASecondPressReturnsTheCamera()
        {
            Fight(false);
            var target = GameObject.Find("Hero/CamTarget").transform;
            Do("click Track Hero\nwait 3");
            Assert.True(Cam.trackCamera);
            Assert.Equal(32, Camera.main.fieldOfView);
            Assert.InRange(Vector3.Distance(new Vector3(target.position.x, target.position.y, 0), new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0)), 0, 1);
            Do("click Track Hero\nframes 2");
            Assert.False(Cam.trackCamera);
            Assert.Equal(new Vector3(0, 28, -115), Camera.main.transform.position);
        }

        /// <summary>
        /// Trace shows a TestDisplay text that holds the screen-size setting, and a second press
        /// removes it within a frame.
        /// </summary>
        [Fact]
        public void TraceShowsTheSettingsAndASecondPressClearsThem()
        {
            Fight(false);
            Assert.Contains("guitext TestDisplay:   deviceScreenSize 4:3", Do("click Trace\npress right\nshow"));
            Assert.DoesNotContain("guitext TestDisplay", Do("click Trace\nframes 1\nshow"));
        }

        /// <summary>
        /// When the enemy touches the potion, the potion is gone with Two Players and still there
        /// with One Player.
        /// </summary>
        [Theory]
        [InlineData("Two Players", false)]
        [InlineData("One Player", true)]
        public void OnlyWithTwoPlayersTheEnemyTakesTheLoot(string button, bool stays)
        {
            Fight(false);
            var text = Do("click " + button + "\ncontact Enemy/skeleton/head_bone PuppetPieces/PowerUpPotion(Clone)\nobjects");
            Assert.Equal(stays, text.Contains("PowerUpPotion(Clone)"));
        }

        /// <summary>
        /// With showHealthHUD on, the hero and enemy texts are placed under HUDRoot and read "12
        /// +7" when joined; with it off HUDRoot holds no texts.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void HudTextsGoUnderTheHudRootWhenShown(bool shown)
        {
            Fight(false);
            Gui.showHealthHUD = shown;
            Gui.SetHeroHUDText("12");
            Gui.SetEnemyHUDText("7");
            var texts = GameObject.Find("UI Root/HUDRoot").transform.Cast<Transform>().Select(t => string.Join(",", t.GetComponent<HUDText>().texts));
            Assert.Equal(shown ? "12 +7" : "", string.Join(" ", texts));
        }
    }
}
