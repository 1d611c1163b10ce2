// Stands in for Unity's UI ScrollRect (UnityEngine.UI): keeps its content, viewport, directions
// and normalized scroll positions; nothing scrolls by itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal = true;
		public bool vertical = true;

		public float horizontalNormalizedPosition { get; set; }
		public float verticalNormalizedPosition { get; set; } = 1f;
	}
}
