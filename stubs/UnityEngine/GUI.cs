// Stands in for Unity's engine: immediate-mode GUI.Label (the host reads what was drawn) and GUIStyle.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static readonly List<string> Labels = new List<string>();
		public static void Label(Rect position, string text, GUIStyle style) => Labels.Add(text);
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}
}
