// Stands in for Unity's engine: the player loop behind the scenes (message dispatch, activation,
// coroutines, Invoke, Destroy and the order of one frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Delayed> Invokes = new List<Delayed>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<(Object obj, float at)> timedDestroy = new List<(Object, float)>();
		internal static int Loading;
		/// <summary>DOTween's own behaviour: its Update (the tweens) runs after the coroutines.</summary>
		const string TweenRunner = "DG.Tweening.Core.DOTweenComponent";

		internal class Delayed
		{
			internal MonoBehaviour owner; internal string method; internal float due, repeat;
			internal Delayed(MonoBehaviour o, string m, float d, float r) { owner = o; method = m; due = d; repeat = r; }
		}

		/// <summary>Destroys every object, also those that OnDisable/OnDestroy handlers create meanwhile.</summary>
		internal static void Clear()
		{
			Loading = 0;
			for (int round = 0; round < 10 && Objects.Count > 0; round++)
				foreach (GameObject go in Objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
			foreach (GameObject go in Objects) go.destroyed = true;
			foreach (MonoBehaviour mb in Behaviours) mb.destroyed = true;
			Objects.Clear(); Behaviours.Clear(); Coroutines.Clear(); Invokes.Clear(); toDestroy.Clear(); timedDestroy.Clear();
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo Find(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo[] all = t.GetMethods(Flags).Where(m => m.Name == name && !m.IsGenericMethod).ToArray();
				found = all.FirstOrDefault(m => m.GetParameters().Length == args) ?? all.FirstOrDefault(m => m.GetParameters().Length == 0);
			}
			return methods[(type, name, args)] = found;
		}

		internal static object Call(Object mb, string name, params object[] args)
		{
			MethodInfo m = Find(mb.GetType(), name, args.Length);
			if (m == null) return null;
			try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
			catch (Exception e) { Report(e); return null; }
		}

		/// <summary>Sends a message as Unity does; a message written as a coroutine is started as one.</summary>
		internal static object Send(MonoBehaviour mb, string name, params object[] args)
		{
			object r = Call(mb, name, args);
			if (r is IEnumerator e) StartCoroutine(mb, e);
			return r;
		}

		/// <summary>As GameObject.SendMessage: every behaviour of an active object, disabled ones too.</summary>
		internal static void SendToObject(GameObject go, string name, params object[] args)
		{
			// A message that no behaviour defines is dropped silently here, while Unity's
			// SendMessage by default logs an error about a missing receiver.
			if (go.activeInHierarchy)
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Send(mb, name, args);
		}

		/// <summary>A message to every enabled behaviour (OnApplicationPause, OnApplicationFocus, OnApplicationQuit).</summary>
		internal static void Broadcast(string name, params object[] args)
		{
			foreach (MonoBehaviour mb in Behaviours.ToArray()) if (mb.enabledSent && !mb.destroyed) Send(mb, name, args);
		}

		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim() ?? "";
			Host.Print("[exception] " + e.GetType().Name + ": " + e.Message + " " + at);
		}

		// ---- activation: Awake, OnEnable, OnDisable ----
		internal static void Refresh(GameObject go)
		{
			if (Loading > 0 || go == null || go.destroyed) return;
			foreach (Behaviour eb in go.components.OfType<Behaviour>().Where(b => !(b is MonoBehaviour)).ToArray())
				if (!eb.destroyed && eb.enabledSent != (eb.enabled && go.activeInHierarchy))
					eb.OnEngineEnable(eb.enabledSent = !eb.enabledSent);
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (!mb.awoken && go.activeInHierarchy) { mb.awoken = true; Send(mb, "Awake"); }
				bool want = mb.awoken && mb.enabled && go.activeInHierarchy && !mb.destroyed;
				if (want != mb.enabledSent) { mb.enabledSent = want; Send(mb, want ? "OnEnable" : "OnDisable"); }
			}
			if (!go.activeInHierarchy) Coroutines.RemoveAll(c => ReferenceEquals(c.owner.go, go) && (c.done = true));
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) =>
			Coroutines.RemoveAll(c => ReferenceEquals(c.owner, owner) && which(c) && (c.done = true));

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0) { Finish(co); return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(co); return; }
				if (co.done) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is Coroutine other && other.done) continue;
				co.wait = y;
				co.frame = Time.frameCount;
				co.since = Time.time;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			Coroutines.Remove(co);
		}

		static bool Ready(Coroutine co)
		{
			if (co.wait is WaitForEndOfFrame) return false;
			if (co.wait is Coroutine other) return other.done;
			if (co.wait is AsyncOperation op) return op.isDone;
			if (Time.frameCount <= co.frame) return false;
			if (co.wait is WaitForSeconds ws) return Time.time >= co.since + ws.seconds;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in Coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { Finish(co); continue; }
				bool ready = endOfFrame ? co.wait is WaitForEndOfFrame && co.frame <= Time.frameCount : Ready(co);
				if (ready) Advance(co);
			}
		}

		// ---- Invoke ----
		static void RunInvokes()
		{
			foreach (Delayed c in Invokes.ToArray())
			{
				if (!Invokes.Contains(c) || c.due > Time.time) continue;
				if (c.owner.destroyed) { Invokes.Remove(c); continue; }
				if (c.repeat > 0) c.due += c.repeat; else Invokes.Remove(c);
				Send(c.owner, c.method);
			}
		}

		// ---- Destroy ----
		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (t > 0) timedDestroy.Add((obj, Time.time + t));
			else if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				var all = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
				foreach (GameObject g in all) g.dying = true;
				foreach (GameObject g in all)
					foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray())
					{
						if (!b.enabledSent) continue;
						b.enabledSent = false;
						if (b is MonoBehaviour mb) Send(mb, "OnDisable"); else b.OnEngineEnable(false);
					}
				foreach (GameObject g in all)
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
						if (mb.awoken) Send(mb, "OnDestroy");
				go.transform.parentTf?.children.Remove(go.transform);
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
					Objects.Remove(g);
				}
			}
			else if (obj is Component c)
			{
				// This stub leaves a Transform in place without any message, while Unity logs an
				// error when asked to destroy one.
				if (c is Transform) return;
				if (c is MonoBehaviour mb)
				{
					if (mb.enabledSent) { mb.enabledSent = false; Send(mb, "OnDisable"); }
					if (mb.awoken) Send(mb, "OnDestroy");
				}
				c.go.components.Remove(c);
				Forget(c);
			}
			else obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				Behaviours.Remove(mb);
				Coroutines.RemoveAll(co => ReferenceEquals(co.owner, mb) && (co.done = true));
				Invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
			}
		}

		// ---- one frame ----
		internal static void Step(float dt)
		{
			Time.Advance(dt);
			foreach (MonoBehaviour mb in Behaviours.ToArray())
				if (mb.enabledSent && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
			// Contacts are worked out once per frame here and no FixedUpdate is sent, while Unity
			// steps physics and sends FixedUpdate on a fixed timestep, zero or more times per
			// frame.
			Physics2D.Contacts();
			Input.BeginFrame();
			var tweens = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in Behaviours.ToArray())
				if (mb.enabledSent && mb.started && !mb.destroyed)
				{
					if (mb.GetType().FullName == TweenRunner) tweens.Add(mb); else Send(mb, "Update");
				}
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in tweens) Send(mb, "Update");
			Animator.Tick();
			foreach (MonoBehaviour mb in Behaviours.ToArray())
				if (mb.enabledSent && mb.started && !mb.destroyed) Send(mb, "LateUpdate");
			GUI.Labels.Clear();
			// This stub sends OnGUI once per frame, while Unity sends it at least twice per frame
			// (layout and repaint) and again for each input event.
			foreach (MonoBehaviour mb in Behaviours.ToArray())
				if (mb.enabledSent && !mb.destroyed) Send(mb, "OnGUI");
			RunCoroutines(true);
			EndOfFrame();
			Input.EndFrame();
		}

		static void EndOfFrame()
		{
			foreach (var d in timedDestroy.ToArray())
				if (d.at <= Time.time) { timedDestroy.Remove(d); Destroy(d.obj, 0); }
			Flush();
			SceneManager.EndOfFrame();
			Flush();
		}

		static void Flush()
		{
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		/// <summary>The old scene's objects go (all but DontDestroyOnLoad), then the setup builds the new one;
		/// Awake/OnEnable run after it returns.</summary>
		internal static void LoadScene(Action unloaded, Action setup)
		{
			foreach (GameObject go in Objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(go);
			unloaded();
			Loading++;
			try { setup(); }
			finally { Loading--; }
			foreach (GameObject go in Objects.Where(g => g.transform.parent == null).ToArray()) Refresh(go);
		}
	}
}
