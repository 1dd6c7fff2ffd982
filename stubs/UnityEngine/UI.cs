// Stand-in for Unity's engine (UnityEngine.UI): texts, images, buttons and shadows of the menus.
// Nothing is drawn: each holds its values, so the start can read what the texts show.

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter,
		MiddleLeft, MiddleRight,
	}

	public enum HorizontalWrapMode { Wrap }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Button : Behaviour { }

	public class Shadow : Behaviour
	{
		public Color effectColor { get; set; }
		public Vector2 effectDistance { get; set; }
	}
}
