// Stand-in for Unity's GUI looks: GUIStyle (its name is what the recorded frame shows as the style), GUIStyleState,
// GUISkin (the default skin's named styles) and TextAnchor.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
		internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
	}

	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState(), onActive = new GUIStyleState();
		public int fontSize;
		public Font font;
		public TextAnchor alignment;
		public bool wordWrap, richText;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = other.normal.Copy(); onActive = other.onActive.Copy();
			fontSize = other.fontSize; font = other.font; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText;
		}

		// Approximate height of text at this width: characters 0.6 of the font size wide, lines 1.2 of it high.
		internal float Height(string text, float width)
		{
			float size = fontSize > 0 ? fontSize : 13, lines = 0;
			foreach (string line in (text ?? "").Split('\n'))
				lines += wordWrap && width > 0 ? Mathf.Max(1, Mathf.Ceil(line.Length * size * 0.6f / width)) : 1;
			return lines * size * 1.2f;
		}
	}

	public class GUISkin
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" }, label = new GUIStyle { name = "label" },
			window = new GUIStyle { name = "window" };

		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new[] { box, button, label, window })
				if (s.name == styleName) return s;
			return null;
		}
	}
}
