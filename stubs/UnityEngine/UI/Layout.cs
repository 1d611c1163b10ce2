// Stands in for Unity's UI layout and effect components (UnityEngine.UI): layout groups, Mask,
// Shadow/Outline and GraphicRaycaster keep their settings; nothing is laid out or drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutGroup : UIBehaviour
	{
		public RectOffset padding { get; set; } = new RectOffset(0, 0, 0, 0);
	}

	public class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class Mask : UIBehaviour { }

	public class Shadow : UIBehaviour { }

	public class Outline : Shadow { }

	public class GraphicRaycaster : UIBehaviour { }
}
