// The host's start: does what Unity does when the game is launched.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using OBTAVEL;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Launcher
    {
        /// <summary>Started with --debug: the debug-only objects are added to the scenes.</summary>
        public static bool Debug;

        /// <summary>Resets the engine, registers every scene setup, runs the startup hooks and loads the first scene.</summary>
        public static void Start(string scene = null, bool debug = false, string dataFolder = null)
        {
            Debug = debug;
            dataFolder ??= Path.Combine(Path.GetTempPath(), "hospital-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataFolder);
            Host.Reset(dataFolder);
            Host.SetScreen(1920, 1080);
            foreach (var type in typeof(Launcher).Assembly.GetTypes().Where(t => t.Namespace == "Example.Scenes"))
            {
                var name = type.GetField("Name", BindingFlags.Public | BindingFlags.Static);
                var build = type.GetMethod("Build", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
                if (name != null && build != null)
                    Host.RegisterScene((string)name.GetValue(null), () => build.Invoke(null, null));
            }
            Host.Startup(typeof(OBTAVELSettings).Assembly);
            SceneManager.LoadScene(scene ?? OBTAVELSettings.settings.first_scene.ToString());
            // The frame that loads the scene, then its first frame (Start, Update) before any input, as in Unity.
            Host.Step(Player.FrameStep);
            Host.Step(Player.FrameStep);
        }
    }
}
