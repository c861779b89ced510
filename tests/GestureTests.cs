/*
 * Checks the GestureSystem, which turns a held mouse stroke into a list of direction codes and
 * matches it against named samples loaded from Gestures.txt. Tests either feed mouse and key
 * commands to a Player, or set m_ByteArray directly and call StopMouseRecord and GetCurrentGesture
 * through Match. WithFile gives a scene a fresh data folder holding a chosen gestures file. Names
 * and Clones read back the loaded samples and the spawned objects, and the training tests record,
 * name, add and delete samples and then read the saved file.
 */
using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GestureTests
    {
        /// <summary>
        /// From a start at 300 200 the four legs go up, right, down and left, which records the
        /// codes 0246 that the recording test asserts.
        /// </summary>
        const string SquareMoves = "mouse 300 450 8\nmouse 550 450 8\nmouse 550 200 8\nmouse 300 200 8";
        const string TriangleMoves = "mouse 500 500 8\nmouse 600 300 8\nmouse 400 300 8";
        const string ShiftR = "hold LeftShift\npress R\nrelease LeftShift";
        /// <summary>
        /// Thirteen points around 500 400 at radius 120, spaced 30 degrees apart, start and end at
        /// 500 520 so the loop closes; only the first point gets 0 as its last number.
        /// </summary>
        static readonly string CircleMoves = string.Join("\n", Enumerable.Range(0, 13).Select(i =>
            $"mouse {500 + 120 * Math.Sin(Math.PI * i / 6):0} {400 + 120 * Math.Cos(Math.PI * i / 6):0} {(i == 0 ? 0 : 3)}"));

        static GestureSystem GS => GameObject.Find("GestureSystem").GetComponent<GestureSystem>();
        /// <summary>
        /// Instantiated copies carry the "(Clone)" suffix, so this counts spawned copies of a
        /// prefab by its base name.
        /// </summary>
        static int Clones(string name) => Engine.Objects.Count(g => g.name == name + "(Clone)");
        static void Do(Player player, string commands) { foreach (var line in commands.Split('\n')) player.Command(line); }
        /// <summary>
        /// The cursor is placed before Fire1 is held, so the stroke starts at from rather than
        /// wherever the last one ended.
        /// </summary>
        static string Stroke(string from, string moves) => $"mouse {from}\nhold Fire1\n{moves}\nrelease Fire1";
        /// <summary>
        /// Gives one name per loaded sample in list order, so a name with two samples appears
        /// twice.
        /// </summary>
        static string Names(GestureSystem gs) => string.Join(" ", gs.m_Gestures.Select(g => g.Output));

        /// <summary>A scene started on a data folder holding this Gestures.txt (none when null).</summary>
        static GestureSystem WithFile(string text, string scene = "GameDemo")
        {
            var data = Run.NewDataFolder();
            Directory.CreateDirectory(data);
            // A null text writes no file, which lets tests see the default gestures; the file
            // holds one "name codes" line per sample.
            if (text != null) File.WriteAllText(Path.Combine(data, "Gestures.txt"), text);
            Run.Start(scene, out _, data);
            return GS;
        }

        static string Match(GestureSystem gs, string codes)
        {
            // Each digit character becomes its int value, so "0246" gives 0, 2, 4, 6.
            gs.m_ByteArray = codes.Select(c => c - '0').ToList();
            gs.StopMouseRecord();
            return gs.GetCurrentGesture();
        }

        [Fact]
        public void GameDemoSpawnsOneSquareForASquareOneCircleForACircleAndNothingForAScribble()
        {
            var player = Run.Start("GameDemo", out _);
            Do(player, "mouse 300 200\nhold Fire1");
            var particle = GameObject.Find("Particle(Clone)").transform;
            float y = particle.position.y;
            // Only the first leg runs here, to check that the particle follows the held cursor
            // upward before the stroke ends.
            Do(player, SquareMoves.Split('\n', 2)[0]);
            Assert.True(particle.position.y > y + 1);
            Do(player, SquareMoves.Split('\n', 2)[1] + "\nrelease Fire1\nframes 5");
            Assert.Equal((1, 0), (Clones("Square"), Clones("Circle")));
            Assert.Equal(new Vector3(0, 2, 0), GameObject.Find("Square(Clone)").transform.position);
            Do(player, Stroke("500 520", CircleMoves));
            Assert.Equal((1, 1), (Clones("Square"), Clones("Circle")));
            // A short zigzag from 500 400 matches neither shape, so the counts stay at one each
            // and a single trail particle remains.
            Do(player, Stroke("500 400", "mouse 530 430 2\nmouse 500 460 2\nmouse 530 490 2"));
            Assert.Equal((1, 1), (Clones("Square"), Clones("Circle")));
            Assert.Single(Engine.Objects, g => g.name == "Particle(Clone)");
        }

        [Fact]
        public void TrainingDemoStoresANewGestureThatARestartListsAndGameDemoRecognisesAndXDeletes()
        {
            var data = Run.NewDataFolder();
            var player = Run.Start("TrainingDemo", out var output, data);
            Do(player, $"mouse 400 300\n{ShiftR}\n{TriangleMoves}\n{ShiftR}\nshow");
            // The label shows the recorded codes as one digit string.
            Assert.Contains("label: " + string.Concat(GS.m_ByteArray), output.ToString());
            Assert.NotEmpty(GS.m_ByteArray);
            Do(player, "type 1 Triangle\nclick Create");

            player = Run.Start("TrainingDemo", out output, data);
            // The restart on the same data folder must list the saved Triangle, and the GameDemo
            // stroke then recognises it without spawning a square or circle.
            Do(player, "frames 1\nshow\nclick GameDemo\n" + Stroke("400 300", TriangleMoves));
            Assert.Contains("label: Triangle", output.ToString());
            Assert.Equal("Triangle", GS.GetLastRecognicedGesture());
            Assert.Equal((0, 0), (Clones("Square"), Clones("Circle")));

            Do(player, "click TrainingDemo\nframes 1\nclick X #3");
            Assert.Equal("Square Circle Square Circle", Names(GS));
            Assert.DoesNotContain("Triangle", File.ReadAllText(Path.Combine(data, "Gestures.txt")));
            // Typing an empty entry and then "-" into field 0 leaves MaxCostToMatchGesture at 0,
            // with no exception.
            Do(player, "type 0 \nframes 1\nshow\ntype 0 -\nframes 1");
            Assert.Equal(0, GS.MaxCostToMatchGesture);
            Assert.Contains("field: 0", output.ToString());
            Assert.DoesNotContain("Exception", output.ToString());
        }

        [Fact]
        public void DemosButtonsLoadTrainingDemoAndGameDemo()
        {
            var player = Run.Start("GameDemo", out _);
            Do(player, "frames 1\nclick TrainingDemo");
            Assert.Equal("TrainingDemo", Application.loadedLevelName);
            Do(player, "frames 1\nclick GameDemo");
            Assert.Equal("GameDemo", Application.loadedLevelName);
        }

        [Theory]
        [InlineData(ShiftR, ShiftR)]
        [InlineData("hold Fire3", "release Fire3")]
        [InlineData("click Record Shift+R (MMB down and hold)", "click Stop Record (Shift+R) (MMB up)")]
        public void EachWayOfRecordingTakesTheStrokeAndPlusAddsItAsAnotherSample(string start, string stop)
        {
            var data = Run.NewDataFolder();
            var player = Run.Start("TrainingDemo", out _, data);
            Do(player, $"frames 1\nmouse 300 200\n{start}\n{SquareMoves}\n{stop}");
            Assert.Equal("0246", string.Concat(GS.m_ByteArray));
            Do(player, "click + #1");
            Assert.Equal("Square Circle Square Circle Square", Names(GS));
            // Plus appends the recording as a new sample line at the end of the file.
            Assert.EndsWith("Square 0246\n", File.ReadAllText(Path.Combine(data, "Gestures.txt")));
        }

        [Theory]
        [InlineData("mouse 500 600 10", "0")]
        [InlineData("mouse 700 400 10", "2")]
        [InlineData("mouse 500 200 10", "4")]
        [InlineData("mouse 300 400 10", "6")]
        [InlineData("mouse 540 400 1", "")]
        [InlineData("mouse 520 400 1\nmouse 541 400 1", "2")]
        [InlineData("mouse 700 400 10\nmouse 700 600 10", "20")]
        public void AStrokeGivesOneCodeForEachTurnInStepsOfOverFortyPixels(string moves, string codes)
        {
            var player = Run.Start("GameDemo", out _);
            Do(player, "mouse 500 400\nhold Fire1\n" + moves);
            // From 500 400, a move along +y gives 0, +x gives 2, −y gives 4 and −x gives 6. A
            // 40-pixel move gives nothing, 41 pixels over two moves gives one code, and a turn
            // adds a second code.
            Assert.Equal(codes, string.Concat(GS.m_ByteArray));
        }

        [Theory]
        [InlineData("0246", "0246", true)]
        [InlineData("0246", "02", true)]
        [InlineData("0246", "0", false)]
        [InlineData("0246", "1357", false)]
        [InlineData("01234567012345", "0123456701", true)]
        [InlineData("01234567012345", "012345670", false)]
        public void GetGestureMatchesWithinOnePlusAThirdOfTheSampleAndUnderMaxCost(string sample, string stroke, bool matches)
        {
            var gs = WithFile("A " + sample + "\n");
            // In these rows a 4-code sample accepts a 2-code stroke but not a 1-code one, and a
            // 14-code sample accepts 10 codes but not 9; 1357 against 0246 fails too.
            Assert.Equal(matches ? "A" : "none", Match(gs, stroke));
        }

        [Fact]
        public void GetGestureTakesTheNearestSampleAndGetCurrentGestureAnswersOnce()
        {
            var gs = WithFile("Square 0246\nCircle 01234567\nSquare 2460\n");
            // 1234567 is nearest the Circle sample; a second GetCurrentGesture returns none, while
            // the last recognised name stays Circle.
            Assert.Equal("Circle", Match(gs, "1234567"));
            Assert.Equal("none", gs.GetCurrentGesture());
            Assert.Equal("Circle", gs.GetLastRecognicedGesture());
            Match(gs, "2460");
            // RecognicedGesture is the list index of the matched sample: 2460 is the third sample,
            // so its index is 2.
            Assert.Equal(2, gs.RecognicedGesture);
        }

        [Theory]
        [InlineData(null, "Square Circle Square Circle")]
        [InlineData("", "Square Circle Square Circle")]
        [InlineData("Zig 35\n", "Zig")]
        [InlineData(" 0246\nSquare 0246\n", "Square")]
        public void LoadReadsThePersistentFileBeforeTheAssetAndSkipsBlankNames(string file, string names)
        {
            // A null or empty file falls back to the four default samples, and a line with a blank
            // name is skipped.
            Assert.Equal(names, Names(WithFile(file)));
        }

        [Fact]
        public void DeleteGestureRemovesEverySampleOfTheNameSavesAndLeavesNoRecognisedGesture()
        {
            var gs = WithFile("A 02\nB 46\nA 24\n");
            Assert.Equal("B", Match(gs, "46"));
            gs.DeleteGesture("A");
            Assert.Equal("B", Names(gs));
            Assert.Equal("none", gs.GetLastRecognicedGesture());
            // The file is read back from Application.persistentDataPath, which here is the folder
            // WithFile filled.
            Assert.Equal("B 46\n", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Gestures.txt")));
        }
    }
}
