// Stands in for Unity's engine: Instantiate's deep copy of a hierarchy. References to objects inside
// the copied hierarchy point into the copy; lists and arrays are new; the game's scripts keep only
// their serialised fields, as Unity's copy does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original)
		{
			if (!(original is GameObject) && !(original is Component))
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(), 0, typeof(Object));
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.Loading++;
			GameObject root;
			try
			{
				root = Shell(source, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component c) CopyFields(c, pair.Value, map, 0, c is Transform ? typeof(Transform) : typeof(Component));
				root.name = source.name + "(Clone)";
			}
			finally { Engine.Loading--; }
			Engine.Refresh(root);
			return (Object)map[original];
		}

		/// <summary>The objects and components of the copy, unfilled, parented as in the original.</summary>
		static GameObject Shell(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			if (source.transform is RectTransform) go.AddComponent<RectTransform>();
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					var copy = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(copy);
					map[c] = copy;
				}
			if (!source.activeSelf) go.SetActive(false);
			foreach (Transform child in source.transform.children)
			{
				GameObject kid = Shell(child.gameObject, map);
				kid.transform.parentTf = go.transform;
				go.transform.children.Add(kid.transform);
			}
			return go;
		}

		static bool EngineType(Type t) => t.Assembly == typeof(Cloner).Assembly;

		/// <summary>Fields below Component: all of them for the engine's (and stand-ins') own types,
		/// the serialised ones for the game's scripts.</summary>
		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth, Type stop)
		{
			for (Type t = from.GetType(); t != null && t != stop && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly && !EngineType(t) || f.IsLiteral) continue;
					if (!EngineType(t) && (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !JsonUtility.Serialisable(f.FieldType))) continue;
					f.SetValue(to, Copy(f.GetValue(from), map, depth));
				}
		}

		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out object inside) ? inside : o;
			if (v is Delegate d)	// a listener on a copied component calls the copy, as a persistent listener would
				return Delegate.Combine(d.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out object to)
					? Delegate.CreateDelegate(x.GetType(), to, x.Method) : x).ToArray());
			if (v is Array a)
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			Type t = v.GetType();
			if (v is IList list && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object item in list) nl.Add(Copy(item, map, depth + 1));
				return nl;
			}
			if (v is IDictionary dict && t.IsGenericType)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) nd[e.Key] = Copy(e.Value, map, depth + 1);
				return nd;
			}
			if (t.IsValueType && t.Namespace == "UnityEngine") return v;
			if (depth > 10 || !(t.IsDefined(typeof(SerializableAttribute), false) || EngineType(t))) return v;
			object copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
			CopyFields(v, copy, map, depth + 1, typeof(object));
			return copy;
		}
	}
}
