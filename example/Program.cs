// The example: does Unity's part for the game — starts it, loads its scenes, runs the frames and
// feeds the player's input, typed one command a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // --debug may appear anywhere. The first argument not starting with "--" names the
            // scene, and when there is none Launcher loads the settings' first scene.
            bool debug = args.Contains("--debug");
            string scene = args.FirstOrDefault(a => !a.StartsWith("--"));
            // The game's data stays from run to run, as on a device.
            Launcher.Start(scene, debug, System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hospital"));
            string line;
            // The quit check comes before each read, so commands after a quit are not run.
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // Runs of spaces collapse into single separators. Blank lines and lines starting
                // with # are skipped without an echo.
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                try
                {
                    // Bad or missing numbers end here: "tap 1" throws IndexOutOfRange at w[2], and
                    // "wait x" throws a FormatException. Other exceptions are not caught.
                    Run(words);
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("? " + line + " (see README.md for the commands)");
                }
                // Runs after every command, including rejected ones.
                ShowLabels();
            }
            return 0;
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same under any system locale.
        /// </summary>
        static float F(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        static void Run(string[] w)
        {
            switch (w[0])
            {
                case "wait": Player.Wait(F(w[1])); break;
                case "tap": Player.Tap(F(w[1]), F(w[2])); break;
                case "drag": Player.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), w.Length > 5 ? F(w[5]) : 0.5f); break;
                case "press": Player.Press(F(w[1]), F(w[2])); break;
                case "move": Player.Move(F(w[1]), F(w[2]), w.Length > 3 ? F(w[3]) : 0.3f); break;
                case "release": Player.Release(); break;
                // Names may contain spaces; the remaining words are rejoined with single spaces.
                case "click": if (!Player.Click(string.Join(" ", w.Skip(1)))) Console.WriteLine(string.Join(" ", w.Skip(1)) + ": no active object of that name on the screen"); break;
                // Any word other than "up" swipes down.
                case "swipe": Player.Swipe(w[1] == "up"); break;
                case "key": Player.Key(Enum.Parse<KeyCode>(w[1], true)); break;
                case "scroll": Player.Scroll(F(w[1])); break;
                case "show": Console.WriteLine(Player.Show(string.Join(" ", w.Skip(1)))); break;
                case "objects":
                    foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
                        Console.WriteLine(Tree(t, ""));
                    break;
                // "app pause" pauses and any other word resumes. One frame then runs so the game
                // sees the change.
                case "app": Host.SetApplicationPaused(w[1] == "pause"); Host.Step(Player.FrameStep); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("? " + w[0] + " (see README.md for the commands)"); break;
            }
        }

        static string Tree(Transform t, string indent)
        {
            string text = indent + t.name;
            // Inactive children are skipped together with their subtrees, and each level indents
            // two more spaces.
            foreach (Transform child in t)
                if (child.gameObject.activeSelf)
                    text += "\n" + Tree(child, indent + "  ");
            return text;
        }

        static string lastLabels = "";

        /// <summary>Shows what the game drew with GUI.Label, when it changed.</summary>
        static void ShowLabels()
        {
            string labels = string.Join(" | ", Host.GuiLabels);
            // Prints only when the labels changed and are not empty. lastLabels is updated even
            // when empty, so labels that come back are printed again.
            if (labels != lastLabels && labels.Length > 0)
                Console.WriteLine("[gui] " + labels);
            lastLabels = labels;
        }
    }
}
