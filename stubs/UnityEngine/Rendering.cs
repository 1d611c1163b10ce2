// Stands in for Unity's engine: what the game draws with — Sprite, Font, renderers,
// ParticleSystem and Canvas (state only; nothing is drawn).
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Bounds bounds { get; internal set; }
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public Bounds bounds => sprite == null ? new Bounds(transform.position, Vector3.zero)
			: new Bounds(transform.TransformPoint(sprite.bounds.center), Vector3.Scale(sprite.bounds.size, transform.lossyScale));
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		bool playing;
		public bool isPlaying => playing;
		public void Play() => playing = true;
		public void Stop() => playing = false;
	}

	public class Canvas : Behaviour { }
}
