// Stands in for Unity's engine: Transform, the hierarchy with local and world position,
// rotation and scale (world values compose through the parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTf;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		internal void CopyInto(Transform t)
		{
			t.parentTf = parentTf; t.localPos = localPos; t.localRot = localRot; t.localScl = localScl;
			t.children.AddRange(children);
			foreach (Transform c in children) c.parentTf = t;
			if (parentTf != null) parentTf.children[parentTf.children.IndexOf(this)] = t;
		}

		public virtual Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => parentTf == null ? localPosition : parentTf.TransformPoint(localPosition);
			set => localPosition = parentTf == null ? value : parentTf.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentTf == null ? localRot : parentTf.rotation * localRot;
			set => localRot = parentTf == null ? value.Normalized() : Quaternion.Inverse(parentTf.rotation) * value.Normalized();
		}
		public Vector3 lossyScale => parentTf == null ? localScl : Vector3.Scale(parentTf.lossyScale, localScl);

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + localRot * Vector3.Scale(localScl, p);
			return parentTf == null ? v : parentTf.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTf != null) p = parentTf.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (p - localPosition);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public void Translate(Vector3 translation) => position += rotation * translation;

		public Transform parent { get => parentTf; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public void SetAsFirstSibling() { if (parentTf == null) return; parentTf.children.Remove(this); parentTf.children.Insert(0, this); }
		/// <summary>
		/// Enumerates a copy of the children taken at the call, so reparenting or removing children
		/// inside a foreach still visits each one; Unity's enumerator walks the live children by
		/// index.
		/// </summary>
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTf?.children.Remove(this);
			parentTf = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.Refresh(gameObject);
		}
	}
}
