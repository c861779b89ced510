/*
 * Drives the engine from typed text. The constructor resets the engine, sets the data folder, the
 * random seed, the debug sink and the build order, and installs Scene as the loader. Scene finds a
 * scene's builder by name, and Placeholders runs after each builder. Start loads the first scene.
 * Command splits a line into words and dispatches on the first one; most input commands then run
 * one frame so scripts see the change. The fingers map carries touch positions from one touch
 * command to the next. Show and Objects print the current state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Play
{
    /// <summary>Does the engine player's part: loads the scenes that play/ builds, runs the frame loop and takes typed commands.</summary>
    public class Player
    {
        /// <summary>
        /// Every report and error goes here, and the constructor also routes Debug output to it.
        /// </summary>
        readonly TextWriter output;
        /// <summary>The scenes by build index: Demos.cs loads index 0 for GameDemo and 1 for TrainingDemo.</summary>
        public static readonly string[] BuildOrder = { "GameDemo", "TrainingDemo", "Intro", "IntroBattle", "Setup", "IntroCottage", "IntroFlyOver", "Game", "GameTraining" };
        /// <summary>
        /// Last position per finger id, kept between touch commands so that a later phase gets its
        /// deltaPosition from the previous position.
        /// </summary>
        readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();

        public Player(TextWriter output, string dataFolder, int? seed = null)
        {
            this.output = output;
            // Reset comes first so the settings below apply to a fresh engine.
            Engine.Reset();
            Application.persistentDataPath = dataFolder;
            Directory.CreateDirectory(dataFolder);
            // With --seed the random sequence repeats from run to run; without it the tick count
            // makes each run differ.
            UnityEngine.Random.InitState(seed ?? Environment.TickCount);
            Debug.Sink = output.WriteLine;
            Engine.BuildOrder = BuildOrder;
            // The engine asks Scene for a builder by name, and a null result marks the scene as
            // unknown.
            Engine.SceneLoader = Scene;
        }

        /// <summary>
        /// Frames, Mouse and the input loop in Program stop as soon as this turns true.
        /// </summary>
        public bool Quit => Engine.Quitting;

        /// <summary>The builder of a scene that play/ knows: a static method of Scenes with the scene's name.</summary>
        static Action Scene(string name)
        {
            // Matches only a parameterless static method, public or not, with the scene's exact
            // name: "GameDemo" finds Scenes.GameDemo().
            var m = typeof(Scenes).GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return null;
            // Placeholders runs after the builder, so it fills only the fields the builder left
            // null.
            return () => { m.Invoke(null, null); Build.Placeholders(); };
        }

        public bool Start(string scene)
        {
            if (Engine.Load(scene)) return true;
            // The list names only the BuildOrder entries that have a builder in Scenes.
            output.WriteLine("No scene " + scene + " is built. Scenes: " + string.Join(", ", BuildOrder.Where(s => Scene(s) != null)));
            return false;
        }

        public void Frames(int n)
        {
            // Runs at most n frames and stops early once a frame quits; n of zero or less runs
            // none.
            for (int i = 0; i < n && !Quit; i++) Engine.Frame();
        }

        static readonly string Help = "commands: frames N | wait SECONDS | press KEY | hold KEY | release KEY | mouse X Y [FRAMES] | " +
            "touch FINGER PHASE X Y [TAPS] | click LABEL [#N] | type FIELD TEXT | slide LABEL VALUE | contact A B [enter|stay|exit] | " +
            "show | objects | prefs | quit";

        /// <summary>Runs one typed command.</summary>
        public void Command(string line)
        {
            // RemoveEmptyEntries keeps runs of spaces from making empty words. rest is everything
            // after the command word with its inner spaces kept, for key names and labels.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            string rest = line.Trim().Substring(words[0].Length).Trim();
            try
            {
                switch (words[0].ToLowerInvariant())
                {
                    case "frames": Frames(int.Parse(words[1])); break;
                    // Turns seconds into frames, rounding up. With a frame time of 0.02, "wait
                    // 0.05" gives ceil(2.5 − 0.001) = 3. The small subtraction keeps an exact 0.04
                    // at 2 frames even if float error lands just above 2.
                    case "wait": Frames((int)Math.Ceiling(Num(words[1]) / Engine.FrameTime - 1e-3)); break;
                    // The key is down for one frame and up for the next, so scripts see the press
                    // and the release in separate frames.
                    case "press": Input.Press(Key(rest)); Frames(1); Input.Release(Key(rest)); Frames(1); break;
                    case "hold": Input.Press(Key(rest)); Frames(1); break;
                    case "release": Input.Release(Key(rest)); Frames(1); break;
                    // Without a frame count the pointer jumps and no frame runs.
                    case "mouse": Mouse(Num(words[1]), Num(words[2]), words.Length > 3 ? int.Parse(words[3]) : 0); break;
                    case "touch": Touch(words); break;
                    case "click": Click(rest); break;
                    // The first word after "type" is the field number; the text after it is typed
                    // into that field.
                    case "type": GUI.Type(int.Parse(words[1]), rest.Substring(words[1].Length).Trim()); Frames(1); break;
                    // The last word is the value and the words between form the label: "slide
                    // Music Volume 0.5" gives label "Music Volume" and value 0.5.
                    case "slide": Slide(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Num(words[^1])); break;
                    case "contact": Contact(words); break;
                    case "show": Show(); break;
                    case "objects": Objects(); break;
                    case "prefs": foreach (var p in PlayerPrefs.All) output.WriteLine(p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture)); break;
                    case "quit": Engine.Quit(); break;
                    case "help": output.WriteLine(Help); break;
                    default: output.WriteLine("unknown command: " + words[0] + " (" + Help + ")"); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // Bad numbers, missing words and unknown enum names are reported, and reading goes
                // on. Any other exception propagates.
                output.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Invariant culture, so "0.5" parses the same under any locale.
        /// </summary>
        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>A key by its engine name or KeyCode; Fire1 and Fire3 are the left and middle mouse buttons.</summary>
        static KeyCode Key(string name) => name.ToLowerInvariant() switch
        {
            "fire1" => KeyCode.Mouse0,
            "fire2" => KeyCode.Mouse1,
            "fire3" => KeyCode.Mouse2,
            _ => Input.KeyFromName(name)
        };

        /// <summary>
        /// With frames above zero the pointer glides in a straight line, one frame per step, and
        /// ends exactly on the target. From (0,0) to (100,0) over 4 frames it moves to 25, 50, 75,
        /// then 100.
        /// </summary>
        void Mouse(float x, float y, int frames)
        {
            var from = Input.mousePosition;
            if (frames <= 0) { Input.mousePosition = new Vector3(x, y, 0); return; }
            for (int i = 1; i <= frames && !Quit; i++)
            {
                Input.mousePosition = Vector3.Lerp(from, new Vector3(x, y, 0), (float)i / frames);
                Engine.Frame();
            }
        }

        void Touch(string[] w)
        {
            int finger = int.Parse(w[1]);
            var phase = Enum.Parse<TouchPhase>(w[2], true);
            var pos = new Vector2(Num(w[3]), Num(w[4]));
            // The delta is zero for Began or for a finger's first report; otherwise it is the move
            // from the last report. (10,10) then Moved (15,12) gives (5,2).
            var delta = fingers.TryGetValue(finger, out var last) && phase != TouchPhase.Began ? pos - last : Vector2.zero;
            fingers[finger] = pos;
            var touch = new UnityEngine.Touch { fingerId = finger, phase = phase, position = pos, deltaPosition = delta, tapCount = w.Length > 5 ? int.Parse(w[5]) : 1 };
            // Replaces this finger's earlier touch and keeps every other finger's.
            Input.SetTouches(Input.touches.Where(t => t.fingerId != finger).Append(touch));
            Frames(1);
        }

        /// <summary>
        /// Only buttons on active objects with a target set count.
        /// </summary>
        static IEnumerable<SceneButton> SceneButtons => Engine.Objects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<SceneButton>()).Where(b => b.target);

        void Click(string label)
        {
            // Scene buttons come first, excluding sliders; Press ignores the 0 for a plain button.
            var button = SceneButtons.FirstOrDefault(b => b.label == label && !b.slider);
            if (button != null) { button.Press(0); Frames(1); return; }
            int hash = label.LastIndexOf(" #"), nth = 1;
            // "OK #2" picks the second drawn GUI button labelled OK. A suffix that isn't a number
            // leaves the label whole with nth 1.
            if (hash > 0 && int.TryParse(label.Substring(hash + 2), out nth)) label = label.Substring(0, hash); else nth = 1;
            // Reports the button as missing when fewer than nth buttons with that label are drawn.
            if (GUI.Drawn.Count(d => d == ("button", label)) < nth) { output.WriteLine("no button " + label); return; }
            GUI.Click(label, nth);
            Frames(1);
        }

        void Slide(string label, float value)
        {
            var slider = SceneButtons.FirstOrDefault(b => b.label == label && b.slider);
            if (slider == null) { output.WriteLine("no slider " + label); return; }
            slider.Press(value);
            Frames(1);
        }

        void Contact(string[] w)
        {
            // Finds both objects by name and reports the first one missing.
            GameObject a = GameObject.Find(w[1]), b = GameObject.Find(w[2]);
            if (!a || !b) { output.WriteLine("no object " + (!a ? w[1] : w[2])); return; }
            var phase = w.Length > 3 ? Enum.Parse<ContactPhase>(w[3], true) : ContactPhase.Enter;
            Physics.ReportContact(a, b, phase);
            Frames(1);
        }

        /// <summary>
        /// Up to two decimals with trailing zeros dropped: 2 gives "2", 1.5 gives "1.5", 0.123
        /// gives "0.12".
        /// </summary>
        static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

        void Show()
        {
            output.WriteLine("scene: " + Application.loadedLevelName + "  time: " + F(Time.time));
            foreach (var (kind, text) in GUI.Drawn) output.WriteLine("  " + kind + ": " + text);
            // The active objects are gathered once and shared by every section below.
            var live = Engine.Objects.Where(g => g.activeInHierarchy).ToList();
            foreach (var b in live.SelectMany(g => g.GetComponents<SceneButton>()))
                output.WriteLine("  " + (b.slider ? "slider: " + b.label + " = " + F(b.slider.sliderValue) : "button: " + b.label));
            foreach (var l in live.SelectMany(g => g.GetComponents<UILabel>()).Where(l => l.enabled && !string.IsNullOrEmpty(l.text)))
                output.WriteLine("  text " + l.name + ": " + l.text.Replace("\n", " / "));
            foreach (var t in live.SelectMany(g => g.GetComponents<GUIText>()).Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
                output.WriteLine("  guitext " + t.name + ": " + t.text.Replace("\n", " / "));
            foreach (var s in live.SelectMany(g => g.GetComponents<UISlider>()))
                output.WriteLine("  value " + s.name + ": " + F(s.sliderValue));
            // Sprites without a parent are skipped. The rest are counted per parent and sprite
            // name, so repeats print as one line with a count.
            foreach (var g in live.SelectMany(g => g.GetComponents<UISprite>()).Where(s => s.spriteName != null && s.transform.parent).GroupBy(s => s.transform.parent.name + ": " + s.spriteName))
                output.WriteLine("  sprites " + g.Key + " x" + g.Count());
            // Panels list every animation they have played. Other objects show only their last
            // animation, and only while it plays.
            foreach (var p in live.Where(g => g.GetComponent<UIPanel>() != null && g.GetComponent<Animation>() is Animation a && a.played.Count > 0))
                output.WriteLine("  panel " + p.name + ": " + string.Join(", ", p.GetComponent<Animation>().played));
            foreach (var a in live.Where(g => g.GetComponent<UIPanel>() == null).Select(g => g.GetComponent<Animation>()).Where(a => a != null && a.isPlaying))
                output.WriteLine("  animation " + a.name + ": " + a.played[^1]);
            foreach (var h in live.SelectMany(g => g.GetComponents<HUDText>()).Where(h => h.texts.Count > 0))
                output.WriteLine("  hud " + h.transform.root.name + ": " + string.Join(", ", h.texts));
            foreach (var s in Audio.Playing)
                output.WriteLine("  sound: " + (s.clip ? s.clip.name : "(none)") + " on " + s.name);
        }

        void Objects()
        {
            // Starts from root objects only; Tree reaches the children.
            foreach (var go in Engine.Objects.Where(g => g.transform.parent == null)) Tree(go.transform, 0);
        }

        void Tree(Transform t, int depth)
        {
            var p = t.position;
            // Indents two spaces per level and prints the world position. The tag shows only when
            // it isn't "Untagged", and inactive objects are marked.
            output.WriteLine(new string(' ', depth * 2) + t.name + " (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")"
                + (t.tag != "Untagged" ? " tag " + t.tag : "") + (t.gameObject.activeInHierarchy ? "" : " inactive"));
            foreach (Transform c in t) Tree(c, depth + 1);
        }
    }
}
