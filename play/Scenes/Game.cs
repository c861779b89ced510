/*
 * Builds the objects of the fight scene and wires their references by hand: a camera with its
 * audio channels, the puppet and stage pieces, and the PuppetMaster, SetMaster, StoryTeller and
 * GUIController scripts, each filled through a configuring callback as it is added. The empty
 * holder objects are made first, so a script can be handed another script's object before that
 * script exists. Links that need a finished script, such as PuppetMaster's SetMaster, are set
 * afterwards. GuiParts then fills GUIController's widget fields, first one by one and finally by
 * reflection. GameRefs carries the main objects to the partial methods that other files may
 * implement, and those run last.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Play.Build;

namespace Play
{
    /// <summary>The main objects of the Game scene, for the parts that other files add.</summary>
    public class GameRefs
    {
        public PuppetMaster puppetMaster;
        public GUIController gui;
        public SetMaster setMaster;
        public StoryTeller story;
        public CameraController cameraController;
        public GameObject puppetPieces, stage, ui, hudRoot;
    }

    /// <summary>A scene checkbox as NGUI's: when enabled, a click flips it, sends its message and then fades the check sprite to the new state.</summary>
    public class SceneCheckbox : MonoBehaviour
    {
        /// <summary>
        /// target gets method by SendMessage after each flip, with no argument.
        /// </summary>
        public UICheckbox checkbox;
        public GameObject target;
        public string method;

        public void Toggle()
        {
            // A disabled checkbox ignores the click entirely: its state, the message and the
            // sprite all stay as they were.
            if (!checkbox.enabled) return;
            checkbox.isChecked = !checkbox.isChecked;
            // Sent after the flip, so a receiver that reads checkbox.isChecked sees the new state.
            target.SendMessage(method);
            // Alpha 1 shows the check mark and 0 hides it; a checkbox with no check sprite skips
            // this step.
            if (checkbox.checkSprite) checkbox.checkSprite.color = new Color(1, 1, 1, checkbox.isChecked ? 1 : 0);
        }
    }

    public static partial class Scenes
    {
        /// <summary>
        /// A partial method with no implementation in any file is removed by the compiler together
        /// with its calls, so each of these is optional.
        /// </summary>
        static partial void FightParts(GameRefs g);
        static partial void LootParts(GameRefs g);
        static partial void TutorialSoundSettingsParts(GameRefs g);
        static partial void StageParts(GameRefs g);

        /// <summary>The fight scene: the puppets, the stage, the menus and the fight, opened as GAMESTATE says.</summary>
        static void Game()
        {
            // Made in this order, so that PuppetMaster reads its prefs in Start before GUIController uses them.
            var cam = Camera(0, 28, -140);
            var g = new GameRefs { puppetPieces = Obj("PuppetPieces"), stage = Obj("Stage"), ui = Obj("UI Root") };
            // The four holders exist before their scripts, so PuppetMaster can be given guiGo and
            // storyGo's transform right away.
            GameObject pmGo = Obj("PuppetMaster"), smGo = Obj("SetMaster"), storyGo = Obj("StoryTeller"), guiGo = Obj("GUIController");
            g.hudRoot = Obj("HUDRoot", g.ui);
            g.hudRoot.Add<HUDRoot>();

            g.cameraController = cam.gameObject.Add<CameraController>(c =>
            {
                c.musicChannel = Obj("Music", cam.gameObject).Add<AudioSource>();
                // Six sound channels, named SFX 1 to SFX 6, all made under the camera's object.
                c.audioChannels = Enumerable.Range(1, 6).Select(i => Obj("SFX " + i, cam.gameObject).Add<AudioSource>()).ToArray();
                // Clip names take a space before the index: 16 clips named sfx 0 to sfx 15.
                c.audioClipLibrary = Clips("sfx", 16);
                c.swordHits = Clips("sword hit", 2); c.stickHits = Clips("stick hit", 2); c.swordMisses = Clips("sword miss", 2);
                // The chained assignment gives all four music slots the same one-clip array, so a
                // change to one slot's array shows in all four.
                c.musicLibrary_1_intro = c.musicLibrary_1_low = c.musicLibrary_1_mid = c.musicLibrary_1_hi = Clips("music", 1);
                c.pickupVFX = Prefab(Obj("PickupVFX"));
            });

            var puppets = Enumerable.Range(0, Puppets.Count).Select(i => Puppets.Puppet(i)).ToArray();
            GameObject Piece(string name, float x = 0, float y = 0) => Obj(name, g.stage, x, y);
            var rod = Piece("CurtainRod", 0, 39);
            g.puppetMaster = pmGo.Add<PuppetMaster>(p =>
            {
                p.puppets = puppets;
                p.guiController = guiGo;
                p.storyTeller = storyGo.transform;
                p.puppetPieces = g.puppetPieces.transform;
                p.curtainRod = rod.transform;
                p.leftStageCollider = Piece("LeftStageCollider", 150, 67);
                p.rightStageCollider = Piece("RightStageCollider", -140, 67);
                p.ceilingCollider = Piece("CeilingCollider", 0, 95);
                // All three bounds get the same tall 10 by 200 by 50 box collider.
                foreach (var c in new[] { p.leftStageCollider, p.rightStageCollider, p.ceilingCollider }) c.Add<BoxCollider>(b => b.size = new Vector3(10, 200, 50));
                p.testText = Obj("TestText", g.ui).Add<GUIText>();
                p.testDisplay = Obj("TestDisplay", g.ui).Add<GUIText>();
                p.blockDebrisFX = Prefab(Obj("BlockDebrisFX"));
                p.hitPointLevelModifier = 1; p.weaponLevelModifier = 1;
                // The walk range, 50 to 85, lies inside the floor-to-ceiling range of 45 to 90.
                p.ceilingHeight = 90; p.floorHeight = 45; p.walkCeiling = 85; p.walkFloor = 50;
                p.leftBounds = -50; p.rightBounds = 40; p.heroRightBound = 40;
                p.lineSize = .3f; p.inputAxisSpeed = 1; p.powerUpTimeLimit = 10; p.heroProjectileDropLimit = 3;
            });

            // The curtain is made under the rod that PuppetMaster already holds as curtainRod, and
            // the two curtain halves are made under the curtain.
            var curtain = Obj("Curtain", rod);
            curtain.Add<Animation>(a => a.clips.AddRange(new[] { Clip("open_curtain", 2), Clip("close_curtain", 2) }));
            var backdrop = Piece("Backdrop", 0, 40);
            backdrop.Add<Animation>(a => a.clips.Add(Clip("backdrop_down", 1)));
            g.setMaster = smGo.Add<SetMaster>(s =>
            {
                s.puppetMaster = g.puppetMaster;
                s.mainLight = Piece("Main Light", 0, 100).Add<Light>();
                s.curtain = curtain;
                s.leftCurtain = Obj("LeftCurtain", curtain, 91);
                s.rightCurtain = Obj("RightCurtain", curtain, -91);
                s.backdropRenderer = backdrop.Add<MeshRenderer>();
                var floor = Obj("Floor", g.stage, 0, 40, tag: "Floor");
                floor.Add<BoxCollider>(c => c.size = new Vector3(400, 2, 100));
                s.floorRenderer = floor.Add<MeshRenderer>();
                s.backdrops = puppets.Select(pp => new Texture { name = pp.name + " backdrop" }).ToArray();
                // Each puppet index i gets a colour that moves from white toward blue by 1/20 a
                // step: i = 0 gives (1, 1, 1) and i = 4 gives (0.8, 0.8, 1).
                s.backdropColor = puppets.Select((pp, i) => new Color(1 - i / 20f, 1 - i / 20f, 1)).ToArray();
                // ToArray makes separate copies, so the floor and light colours start equal to the
                // backdrop colours but can be changed apart from them.
                s.floorColor = s.backdropColor.ToArray();
                s.directionalLightColor = s.backdropColor.ToArray();
                // One set object per puppet, named after it, at the same index as its backdrop and
                // colours.
                s.stageSets = puppets.Select(pp => Piece(pp.name + " set")).ToArray();
                s.lootGoldChest = Loot("GoldChest", l => l.isGold = true);
                s.lootPowerUpPotion = Loot("PowerUpPotion", l => l.isPowerUp = true);
                s.lootHealthPotion = Loot("HealthPotion", l => { l.isHealth = true; l.healthAdd = 30; });
                s.lootSpeedPotion = Loot("SpeedPotion", l => l.isSpeed = true);
                s.lootProjectile = Loot("ProjectileCupboard", l => { l.isProjectile = true; l.projectileAmount = 3; });
                s.winnerFX = Prefab(Obj("WinnerFX"));
                s.winnerFX2 = Prefab(Obj("WinnerFX2"));
                // Needs at least two puppets; with fewer, the indexing throws and the scene is
                // left unfinished.
                s.damselRescuedPuppet = puppets[1];
                s.environmentFreq = 5;
            });
            // Set here rather than in PuppetMaster's callback, because g.setMaster is only filled
            // once SetMaster's callback has run.
            g.puppetMaster.setMaster = g.setMaster;

            g.story = storyGo.Add<StoryTeller>(s =>
            {
                s.stageBackdrop = Piece("StageBackdrop", 0, 40).Add<MeshRenderer>();
                s.stageSkirt = Piece("StageSkirt", 0, 20).Add<MeshRenderer>();
                s.spotLight = Piece("Spot Light", 0, 100).Add<Light>();
                // Material names take no space before the index: backdrop0 to backdrop3, and
                // floorskirt 0-0 to floorskirt 0-3 for episode 0.
                s.backdropMaterial = Materials("backdrop", 4);
                s.floorskirtMaterialEpisode0 = Materials("floorskirt 0-", 4);
                s.floorskirtMaterialEpisode1 = Materials("floorskirt 1-", 4);
                s.floorskirtMaterialEpisode2 = Materials("floorskirt 2-", 4);
                s.floorskirtMaterialEpisode3 = Materials("floorskirt 3-", 4);
                s.startColor = Color.white; s.endColor = new Color(1, .8f, .6f); s.lightSpeed = .01f;
                s.puppetPieces = g.puppetPieces.transform;
            });

            // GUIController comes last among the main scripts because it needs both the finished
            // PuppetMaster and the CameraController.
            g.gui = guiGo.Add<GUIController>(c => { c.puppetMaster = g.puppetMaster; c.cameraController = g.cameraController; });
            GuiParts(g.gui, g.ui);
            var battleMaker = Obj("BattleMaker");
            battleMaker.Add<BattleMaker>(b => b.puppetMaster = g.puppetMaster);
            // Each pair gives a button label and the BattleMaker method that Button is given for
            // that label, with the BattleMaker object as target.
            foreach (var (label, method) in new[] { ("Choose Battle", "ChooseBattle"), ("Battle Next Hero", "NextHero"), ("Battle Next Enemy", "NextEnemy") })
                Button(label, battleMaker, method);

            // Run after everything above, so their implementations find every field of g filled.
            FightParts(g);
            LootParts(g);
            TutorialSoundSettingsParts(g);
            StageParts(g);
        }

        /// <summary>The tutorial fight's scene: the same objects as Game.</summary>
        static void GameTraining() => Game();

        static AudioClip[] Clips(string name, int n) => Enumerable.Range(0, n).Select(i => new AudioClip { name = name + " " + i }).ToArray();
        static Material[] Materials(string name, int n) => Enumerable.Range(0, n).Select(i => new Material { name = name + i }).ToArray();

        /// <summary>
        /// Each loot prefab gets a trigger collider, a Rigidbody and a LootScript with shared
        /// defaults: destroyTime 5, breakPoint 1 and breakable. The set callback runs after the
        /// defaults, so a caller can override any of them.
        /// </summary>
        static GameObject Loot(string name, Action<LootScript> set)
        {
            var go = Obj(name);
            go.Add<BoxCollider>(c => c.isTrigger = true);
            go.Add<Rigidbody>();
            go.Add<LootScript>(l => { l.destroyTime = 5; l.breakPoint = 1; l.isBreakable = true; set(l); });
            return Prefab(go);
        }

        /// <summary>GUIController's widgets: every panel, label, slider, sprite, checkbox, button and effect that it touches, and the screen's buttons.</summary>
        static void GuiParts(GUIController c, GameObject ui)
        {
            var guiGo = c.gameObject;
            // Btn makes a button under ui that is given the GUIController's object and a method
            // name, adds a UIButton and, on request, a ButtonPulse, and answers the button's
            // object.
            GameObject Btn(string label, string method, bool pulse = false)
            {
                var b = Button(label, guiGo, method, parent: ui).gameObject;
                b.Add<UIButton>();
                if (pulse) b.Add<ButtonPulse>();
                return b;
            }
            c.chooseHero = Btn("Choose Hero", "ChooseHeroPanel").GetComponent<UIButton>();
            // selectHero and chooseEnemy are the same Choose Enemy button: selectHero holds its
            // object and chooseEnemy its UIButton.
            c.selectHero = Btn("Choose Enemy", "ChooseEnemyPanel", true);
            c.chooseEnemy = c.selectHero.GetComponent<UIButton>();
            c.startFight = Btn("Start Fight", "StartFight", true);
            c.nextHeroButton = Btn("Next Hero", "NextHero");
            c.prevHeroButton = Btn("Prev Hero", "PrevHero");
            // These buttons are only wired to their methods; no field keeps them.
            foreach (var (label, method) in new[] { ("Next Enemy", "NextEnemy"), ("Prev Enemy", "PrevEnemy"), ("Switch Hero", "SwitchHero"), ("Change Hero", "ChangeHero"),
                ("Next Match", "NextMatch"), ("Store", "OpenStore"), ("Close Store", "CloseStore"), ("Close Unlock", "CloseUnlockedPanel"), ("Close Enemy Unlock", "CloseUnlockedEnemyPanel") })
                Btn(label, method);

            GameObject Lock(string name, GameObject parent)
            {
                var go = Obj(name, parent);
                go.Add<UISprite>(s => s.spriteName = "lock");
                go.Add<UILabel>(l => l.text = "locked");
                return go;
            }
            c.heroLockGraphic = Lock("HeroLock", ui);
            c.enemyLockGraphic = Lock("EnemyLock", ui);
            // Both lock graphics start hidden.
            c.heroLockGraphic.SetActive(false);
            c.enemyLockGraphic.SetActive(false);

            // Weapons 1-3 and projectiles 1-3: a checkbox button each, with its lock icon.
            var boxes = new GameObject[6];
            for (int i = 0; i < 6; i++)
            {
                // i from 0 to 2 gives Weapon 1 to 3, and i from 3 to 5 gives Projectile 1 to 3.
                // The x position runs from -150 to 150 in steps of 60, all at y -200.
                string kind = i < 3 ? "Weapon" : "Projectile", n = (i % 3 + 1).ToString();
                var go = Obj(kind + " " + n, ui, i * 60 - 150, -200);
                var box = go.Add<UICheckbox>();
                // The message name joins kind and number, so i = 4 sends Projectile2Selected to
                // the GUIController's object.
                go.Add<SceneCheckbox>(s => { s.checkbox = box; s.target = guiGo; s.method = kind + n + "Selected"; });
                // A click calls Toggle on this same object, which SceneCheckbox answers, so the
                // checkbox flips before GUIController hears of it.
                go.Add<SceneButton>(b => { b.label = kind + " " + n; b.target = go; b.method = "Toggle"; });
                Lock(kind + " " + n + " lock", go);
                // GUIController needs public fields named like weapon1Button and
                // projectile3Checkbox. If one is missing, GetField returns null and the SetValue
                // call throws.
                typeof(GUIController).GetField(kind.ToLower() + n + "Button").SetValue(c, go);
                typeof(GUIController).GetField(kind.ToLower() + n + "Checkbox").SetValue(c, box);
                boxes[i] = go;
            }
            // Child 0 of each box is taken as its lock icon, which holds only while the lock made
            // above is that object's first child.
            c.iconLockedSprite = boxes.Select(b => b.transform.GetChild(0).gameObject).ToArray();

            c.hudTextPrefab = Prefab(Obj("HUDText"));
            c.hudTextPrefab.Add<HUDText>();
            c.projectileAmountBadge = Prefab(Obj("ProjectileBadge"));
            c.projectileAmountBadge.Add<UISprite>(s => s.spriteName = "projectile badge");
            c.livesAmountBadge = Prefab(Obj("LivesBadge"));
            c.livesAmountBadge.Add<UISprite>(s => s.spriteName = "heart badge");
            // Badge arrays of 8 and 4 slots, with every slot left null here.
            c.heroProjectileBadges = new GameObject[8];
            c.enemyProjectileBadges = new GameObject[8];
            c.heroLivesBadges = new GameObject[4];
            c.enemyLivesBadges = new GameObject[4];
            // Each of these fields gets a plain object under ui; FieldInfo.SetValue throws if a
            // field's type cannot hold a GameObject.
            foreach (var name in new[] { "fightChooserPanel", "watchR", "watchReplayButton" })
                typeof(GUIController).GetField(name).SetValue(c, Obj(name, ui));
            // The skip-tutorial pulse starts disabled.
            c.skipTutorialButtonPulse = Obj("SkipTutorialPulse", ui).Add<ButtonPulse>(p => p.enabled = false);
            c.showHealthHUD = true;

            // The rest by type: a panel with its In and Out animations, or a widget, each named as its field.
            foreach (var f in typeof(GUIController).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only fields that are still empty and of a Component type are filled, so every
                // field assigned above keeps its value. GameObject and array fields are not
                // Components and stay as they are.
                if (f.GetValue(c) != null || !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
                var go = Obj(f.Name, ui);
                // A panel's object gets an Animation with Panel In and Panel Out clips before the
                // UIPanel itself is added.
                if (f.FieldType == typeof(UIPanel)) go.Add<Animation>(a => a.clips.AddRange(new[] { Clip("Panel In", .5f), Clip("Panel Out", .5f) }));
                // AddComponent with the field's own type yields a component of that type, so the
                // field accepts it.
                f.SetValue(c, go.AddComponent(f.FieldType));
            }
        }
    }
}
