// Stands in for Unity's engine: Component, Behaviour (enabled) and MonoBehaviour
// (coroutines, Invoke/InvokeRepeating/CancelInvoke).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, enabledSent, started;

		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			set { if (on == value) return; on = value; if (go != null) Engine.Refresh(go); }
		}
		public bool isActiveAndEnabled => on && go != null && go.activeInHierarchy;
		/// <summary>The engine's own components (AudioSource, Animator) react here to being enabled or disabled.</summary>
		internal virtual void OnEngineEnable(bool on) { }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => Engine.Invokes.Add(new Engine.Delayed(this, methodName, Time.time + time, -1));
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invokes.Add(new Engine.Delayed(this, methodName, Time.time + time, repeatRate));
		/// <summary>
		/// This stub only has the form that cancels every pending Invoke of this behaviour, while
		/// Unity also has an overload that takes a method name.
		/// </summary>
		public void CancelInvoke() => Engine.Invokes.RemoveAll(c => ReferenceEquals(c.owner, this));

		public static void print(object message) => Debug.Log(message);
	}
}
