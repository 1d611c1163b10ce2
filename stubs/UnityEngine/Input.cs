// Stands in for Unity's engine: Input (pointer, buttons, keys and scroll that the host sets) and the
// OnMouseDown/Drag/Up messages to the topmost collider under the pointer.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Vector2 pointer;
		static bool held, wasHeld;
		static float scrollNext, scroll;
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static GameObject mouseTarget;

		public static Vector3 mousePosition => new Vector3(pointer.x, pointer.y, 0);
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;

		internal static void SetPointer(Vector2 screen, bool press) { pointer = screen; held = press; }
		internal static void PressKey(KeyCode key) => keysNext.Add(key);
		internal static void Scroll(float delta) => scrollNext += delta;

		internal static void Reset()
		{
			pointer = Vector2.zero; held = wasHeld = false; scroll = scrollNext = 0;
			keysNext.Clear(); keysDown.Clear(); mouseTarget = null;
		}

		/// <summary>Takes the host's input for this frame and sends the mouse messages, as Unity does before Update.</summary>
		internal static void BeginFrame()
		{
			keysDown.Clear();
			keysDown.UnionWith(keysNext);
			keysNext.Clear();
			scroll = scrollNext;
			scrollNext = 0;
			Camera cam = Camera.main;
			Collider2D hit = null;
			if (cam != null) hit = Physics2D.OverlapPoint(cam.ScreenToWorldPoint(mousePosition));
			if (GetMouseButtonDown(0))
			{
				mouseTarget = hit?.gameObject;
				if (mouseTarget != null) Engine.SendToObject(mouseTarget, "OnMouseDown");
			}
			else if (!held)
			{
				if (mouseTarget != null)
				{
					GameObject target = mouseTarget;
					mouseTarget = null;
					Engine.SendToObject(target, "OnMouseUp");
				}
			}
			else if (mouseTarget != null) Engine.SendToObject(mouseTarget, "OnMouseDrag");
		}

		internal static void EndFrame() => wasHeld = held;
	}

	public enum KeyCode { Escape = 27 }
}
