// Stands in for Unity's engine: RectTransform (anchors, pivot, size; the anchored position is kept
// and the local position follows from the parent's rect, as in Unity).
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		Vector2 anchored, size = new Vector2(100, 100), pivotV = new Vector2(0.5f, 0.5f);
		Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f);

		internal RectTransform() { }

		// A canvas with no UI parent covers the screen, wherever its object hangs (the service canvas).
		bool IsRootCanvas => !(parentTf is RectTransform) && go != null && go.GetComponent<Canvas>() != null;
		Rect ParentRect => parentTf is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);
		Vector2 AnchorPoint
		{
			get { Rect r = ParentRect; Vector2 a = aMin + Vector2.Scale(aMax - aMin, pivotV); return r.min + Vector2.Scale(r.size, a); }
		}

		public override Vector3 localPosition
		{
			get => IsRootCanvas ? new Vector3(Screen.width / 2f, Screen.height / 2f, localPos.z) : new Vector3(AnchorPoint.x + anchored.x, AnchorPoint.y + anchored.y, localPos.z);
			set { anchored = new Vector2(value.x, value.y) - AnchorPoint; localPos.z = value.z; }
		}
		public Vector2 anchoredPosition { get => anchored; set => anchored = value; }
		public Vector2 sizeDelta { get => IsRootCanvas ? new Vector2(Screen.width, Screen.height) : size; set => size = value; }
		public Vector2 pivot { get => pivotV; set => pivotV = value; }
		public Vector2 anchorMin { get => aMin; set => aMin = value; }
		public Vector2 anchorMax { get => aMax; set => aMax = value; }
		public Rect rect
		{
			get
			{
				Vector2 s = sizeDelta + Vector2.Scale(ParentRect.size, aMax - aMin);
				return new Rect(-Vector2.Scale(pivotV, s), s);
			}
		}
	}
}
