// Stands in for Unity's engine: Animator, AnimatorStateInfo and StateMachineBehaviour, driven by an
// AnimatorController that the host's scene setup builds (the data an .controller asset would hold).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }

	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	/// <summary>Host-side controller data: states (name, length, loop), parameters with defaults,
	/// transitions on a trigger, a bool or the end of a state, animation events and state behaviours.
	/// The first state added is the default state.</summary>
	public class AnimatorController : RuntimeAnimatorController
	{
		internal class State
		{
			public string name;
			public float length;
			public bool loop;
			public readonly List<(float time, string method, object arg)> events = new List<(float, string, object)>();
			public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
		}
		internal class Transition
		{
			public string from, to, parameter;   // from null: any state; parameter null: when the state ends
			public bool value = true;
		}

		internal readonly List<State> states = new List<State>();
		internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		internal readonly List<Transition> transitions = new List<Transition>();
		internal readonly HashSet<string> triggers = new HashSet<string>();

		public AnimatorController AddState(string name, float length = 1, bool loop = false)
		{
			states.Add(new State { name = name, length = length, loop = loop });
			return this;
		}
		public AnimatorController AddBool(string name, bool value = false) { parameters[name] = value; return this; }
		public AnimatorController AddTrigger(string name) { parameters[name] = false; triggers.Add(name); return this; }
		/// <summary>from → to when the parameter (a trigger, or a bool equal to value) holds; no parameter: when from ends.</summary>
		public AnimatorController AddTransition(string from, string to, string parameter = null, bool value = true)
		{
			transitions.Add(new Transition { from = from, to = to, parameter = parameter, value = value });
			return this;
		}
		public AnimatorController AddEvent(string state, float time, string method, object arg = null)
		{
			Find(state).events.Add((time, method, arg));
			return this;
		}
		public AnimatorController AddBehaviour(string state, StateMachineBehaviour behaviour)
		{
			Find(state).behaviours.Add(behaviour);
			return this;
		}
		internal State Find(string name) => states.FirstOrDefault(s => s.name == name);
	}

	public struct AnimatorStateInfo
	{
		public float length { get; internal set; }
	}

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController controllerAsset;
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		AnimatorController.State state;
		string playNext;
		bool entering;
		float stateTime;
		public AnimatorUpdateMode updateMode;

		AnimatorController Data => controllerAsset as AnimatorController;
		public RuntimeAnimatorController runtimeAnimatorController { get => controllerAsset; set { controllerAsset = value; Rebind(); } }

		void Rebind()
		{
			values.Clear();
			if (Data == null) { state = null; return; }
			foreach (var p in Data.parameters) values[p.Key] = p.Value;
			state = Data.states.FirstOrDefault();
			stateTime = 0;
			entering = true;
		}

		internal override void OnEngineEnable(bool on) { if (on && Data != null) Rebind(); }

		void Set(string name, object value)
		{
			if (Data != null && !Data.parameters.ContainsKey(name)) { Debug.LogWarning("Parameter '" + name + "' does not exist."); return; }
			values[name] = value;
		}
		T Get<T>(string name) => values.TryGetValue(name, out object v) && v is T t ? t : default;

		public void SetBool(string name, bool value) => Set(name, value);
		public bool GetBool(string name) => Get<bool>(name);
		public void SetTrigger(string name) => Set(name, true);
		public void Play(string stateName) => playNext = stateName;

		/// <summary>The state being played; a Play() takes effect at the next animator update, as in Unity.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = state?.length ?? 0 };

		/// <summary>Each frame after Update: the state's time runs, its events fire, transitions are taken.</summary>
		internal static void Tick()
		{
			foreach (GameObject go in Engine.Objects.ToArray())
				foreach (Animator a in go.GetComponents<Animator>())
					if (a.enabledSent && a.Data != null) a.Advance(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
		}

		void Advance(float dt)
		{
			if (playNext != null && Data.Find(playNext) is AnimatorController.State s) Enter(s);
			playNext = null;
			entering = false;
			if (state == null) return;
			float before = stateTime;
			stateTime += dt;
			foreach (var e in state.events)
			{
				bool passed = Crossings(stateTime, e.time) > Crossings(before, e.time);
				if (passed) Engine.SendToObject(gameObject, e.method, e.arg == null ? new object[0] : new[] { e.arg });
			}
			foreach (AnimatorController.Transition t in Data.transitions)
			{
				if (t.from != null && t.from != state.name || t.to == state.name && t.from == null) continue;
				bool go;
				if (t.parameter == null) go = stateTime >= state.length;
				else if (Data.triggers.Contains(t.parameter)) { go = Get<bool>(t.parameter); if (go) values[t.parameter] = false; }
				else go = Get<bool>(t.parameter) == t.value;
				if (go && Data.Find(t.to) is AnimatorController.State next) { Enter(next); break; }
			}
		}

		double Crossings(float t, float at) => t <= at ? 0 : state.loop && state.length > 0 ? Math.Ceiling((t - at) / state.length) : 1;

		void Enter(AnimatorController.State next)
		{
			if (state != null && !entering) Exit();
			state = next;
			stateTime = 0;
			entering = false;
		}

		void Exit()
		{
			AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
			foreach (StateMachineBehaviour b in state.behaviours.ToArray())
			{
				try { b.OnStateExit(this, info, 0); }
				catch (Exception e) { Engine.Report(e); }
			}
		}
	}
}
