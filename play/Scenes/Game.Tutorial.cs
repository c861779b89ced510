using UnityEngine;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>Issue 9: the tutorial's buttons, the pause and settings panel with its buttons and sliders, PuppetMaster's
        /// screen, trace, player and camera buttons, and an effect that plays its sound from the camera's library.</summary>
        static partial void TutorialSoundSettingsParts(GameRefs g)
        {
            GameObject gui = g.gui.gameObject, pm = g.puppetMaster.gameObject;
            void Buttons(GameObject panel, GameObject target, params (string label, string method)[] list)
            {
                foreach (var (label, method) in list) Button(label, target, method, parent: panel);
            }

            Buttons(g.gui.tutorialMovePanel.gameObject, gui, ("Try Attacks", "TutorialAttack1"));
            g.gui.skipTutorialButtonLabel.text = "Skip";
            Buttons(g.gui.skipTutorialButtonLabel.gameObject, gui, ("Skip Tutorial", "SkipTutorial"));
            Buttons(g.gui.pauseButton.gameObject, gui, ("Pause", "PauseGame"));

            var panel = Obj("settingsPanel", g.ui);
            panel.Add<UIPanel>();
            Buttons(panel, gui, ("Resume", "ResumeGame"), ("Quit Match", "QuitMatch"), ("End Game", "EndGame"), ("Level Up", "NextLevel"),
                ("Level Down", "PrevLevel"), ("Speed 1", "SetSpeed1"), ("Speed 2", "SetSpeed2"), ("Speed 3", "SetSpeed3"), ("Control", "ToggleControl"));
            Buttons(panel, pm, ("Screen 3:2", "SetSmallScreen"), ("Screen 4:3", "SetMediumScreen"), ("Screen 16:9", "SetLargeScreen"), ("Trace", "TraceOn"),
                ("One Player", "Set1Player"), ("Two Players", "Set2Player"), ("Track Hero", "TrackHero"));
            foreach (var (label, slider, method) in new[] { ("Music Volume", g.gui.musicSlider, "OnMusicSliderChange"),
                ("Effects Volume", g.gui.sfxSlider, "OnSFXSliderChange"), ("Sensitivity", g.gui.sensitivitySlider, "OnSensitivitySliderChange") })
                Slider(label, slider, gui, method, panel);

            // The pick-up effect, made when a weapon is picked up, plays library clip 4 on a free channel.
            g.cameraController.pickupVFX.Add<AudioMover>(a => a.audioClipLibraryIndex = 4);
        }
    }
}
