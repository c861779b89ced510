/*
 * Builds the main menu and the cottage intro. Setup gets a camera, a device-prefs object given a
 * fixed model string, and one Setup object holding two animated panels. The start panel has
 * Resume, Training and two control buttons; the new-game panel has three difficulty buttons, a
 * label and an exit object. All of these are handed to the Setup script. IntroCottage places a
 * dragon with an attach point, a damsel with her scream sound, and the IntroStart script with a
 * Skip button.
 */
using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>The main menu: the new-game panel on a first run, else the start panel with Resume.</summary>
        static void Setup()
        {
            Camera();
            Obj("DevicePrefs").Add<SetDevicePrefs>(d => d.deviceModel = "iPhone5,1");
            var setup = Obj("Setup");
            GameObject Panel(string name)
            {
                var panel = Obj(name, setup);
                panel.Add<UIPanel>();
                panel.Add<Animation>(a => a.clip = Clip("Panel_Down"));
                return panel;
            }
            // Answers the button's ButtonPulse, disabled so that no difficulty button pulses at
            // first.
            ButtonPulse Difficulty(GameObject panel, string label, string method) =>
                Button(label, setup, method, parent: panel).gameObject.Add<ButtonPulse>(p => p.enabled = false);

            GameObject newPanel = Panel("NewGamePanel"), startPanel = Panel("StartPanel");
            // Resume goes through LoadLevelOnClick, which holds Game as the level to load; the
            // button calls that script's OnClick.
            var loader = Obj("Resume", startPanel).Add<LoadLevelOnClick>(l => l.levelName = "Game").gameObject;
            Button("Resume", loader, "OnClick", parent: startPanel);
            Button("Training", setup, "GameTraining", parent: startPanel);
            Button("Swipe", setup, "ChangeControlSwipe", parent: startPanel);
            Button("Button", setup, "ChangeControlButton", parent: startPanel);
            setup.Add<Setup>(s =>
            {
                s.newPanel = newPanel;
                s.startPanel = startPanel;
                s.easyButton = Difficulty(newPanel, "New Easy", "NewEasyGame");
                s.mediumButton = Difficulty(newPanel, "New Medium", "NewMediumGame");
                s.hardButton = Difficulty(newPanel, "New Hard", "NewHardGame");
                s.difficultyLabel = Obj("DifficultyLabel", newPanel);
                s.difficultyLabel.Add<UILabel>(l => l.text = "Difficulty");
                s.difficultyExit = Obj("DifficultyExit", newPanel);
            });
        }

        /// <summary>The cottage intro: the dragon grabs the damsel at 4.5 s, she screams, IntroFlyOver loads at 7 s.</summary>
        static void IntroCottage()
        {
            Camera();
            var dragon = Obj("Dragon", null, -8, 6);
            // Made under the dragon, 1.5 below it, so it follows the dragon.
            var attach = Obj("AttachPoint", dragon, 0, -1.5f);
            var damsel = Obj("Damsel", null, 2, 0);
            var intro = Obj("IntroStart").Add<IntroStart>(i =>
            {
                i.dragon = dragon;
                i.damsel = damsel;
                i.attachpoint = attach.transform;
                // The scream source sits on the damsel and is handed to IntroStart.
                i.scream = damsel.Add<AudioSource>(a => a.clip = new AudioClip { name = "Scream" });
            });
            Button("Skip", intro.gameObject, "Skip");
        }
    }
}
