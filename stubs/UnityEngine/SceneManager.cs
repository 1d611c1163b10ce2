// Stands in for Unity's engine: SceneManager, Scene and AsyncOperation. A scene is a setup that
// the host registers; loading takes effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		internal void Complete() { progress = 1; isDone = true; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Scene(string name) { this.name = name; }
		public string name { get; }
	}

	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> setups = new Dictionary<string, Action>();
		internal static string activeName;
		static string pending;
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

		/// <summary>
		/// Before the first scene switch this gives a Scene whose name is null; in Unity a running
		/// game always has an active scene.
		/// </summary>
		public static Scene GetActiveScene() => new Scene(activeName);

		public static void LoadScene(string sceneName)
		{
			if (Known(sceneName)) pending = sceneName;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			if (!Known(sceneName)) return null;
			var op = new AsyncOperation { scene = sceneName };
			loads.Add(op);
			return op;
		}

		static bool Known(string name)
		{
			if (setups.ContainsKey(name)) return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			return false;
		}

		internal static void Reset()
		{
			activeName = pending = null;
			loads.Clear();
		}

		/// <summary>Async loads move on a step a frame (0.3, 0.6, 0.9), then switch.</summary>
		internal static void EndOfFrame()
		{
			AsyncOperation ready = null;
			foreach (AsyncOperation op in loads.ToArray())
			{
				op.progress = Math.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && ready == null) ready = op;
			}
			if (ready != null) { loads.Remove(ready); pending = ready.scene; }
			if (pending == null) return;
			string name = pending;
			pending = null;
			Engine.LoadScene(() =>
			{
				activeName = name;
				Host.Print("[scene] " + name);
			}, setups[name]);
			ready?.Complete();
		}
	}
}
