// Stand-in for Unity's immediate-mode GUI class (GUI). Engine.Step runs one OnGUI pass a frame between BeginFrame and
// EndFrame; every control drawn is recorded (GUI.Drawn; LastFrame holds the last complete frame) with its absolute,
// visible screen rect (groups, scroll views and windows applied, clipped to them). A queued click is hit-tested on the
// frame after it is queued: the first enabled clickable control under the point in draw order, the controls of a window
// (then the window itself) before the rest. In the frame after that, the control drawn at that index returns true
// (button) or takes keyboard focus (text field). Queued text goes to the focused text field.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public class Drawn
		{
			public string Kind, Text, Style, Texture;
			public Rect Rect;
			public bool Enabled;
			internal string Name;
			internal int Window;
			internal bool Clickable;
		}

		public delegate void WindowFunction(int id);

		public static List<Drawn> LastFrame = new List<Drawn>();
		public static GUISkin skin = new GUISkin();
		public static bool enabled = true;
		public static Color backgroundColor = Color.white;

		static List<Drawn> frame = new List<Drawn>();
		static Queue<Vector2> clicks = new Queue<Vector2>();
		static Vector2? testing;
		static Vector2 clickAt;
		static int next = -1, hit = -1, focusIndex = -1, windows, window;
		static string nextKind, hitKind, nextName, focusName, typed = "";
		static Vector2 origin;
		static Rect clip;
		static Stack<(Vector2, Rect)> groups = new Stack<(Vector2, Rect)>();

		public static void QueueClick(Vector2 guiPos) { clicks.Enqueue(guiPos); }
		public static void QueueText(string text) { typed += text; }

		// Forgets clicks, focus, typed text and skin changes (Engine.Reset).
		internal static void Reset()
		{
			clicks.Clear(); testing = null; next = hit = focusIndex = -1; focusName = null; typed = "";
			LastFrame = new List<Drawn>(); skin = new GUISkin();
		}

		public static void BeginFrame()
		{
			frame = new List<Drawn>();
			hit = next; hitKind = nextKind; next = -1;
			testing = clicks.Count > 0 ? clicks.Dequeue() : null;
			enabled = true; backgroundColor = Color.white; nextName = null; windows = window = 0;
			groups.Clear(); origin = Vector2.zero; clip = Screen();
			GUILayout.BeginFrame();
		}

		public static void EndFrame()
		{
			if (testing != null)
			{
				for (int i = 0; i < frame.Count; i++)
				{
					Drawn d = frame[i];
					if (d.Clickable && d.Enabled && d.Rect.Contains(testing.Value) && (next < 0 || Order(d, i).CompareTo(Order(frame[next], next)) < 0))
						next = i;
				}
				nextKind = next < 0 ? null : frame[next].Kind;
				clickAt = testing.Value;
				if (nextKind != "TextField" && nextKind != "PasswordField") { focusName = null; focusIndex = -1; }
			}
			else if (hit < 0 && clicks.Count == 0) typed = "";
			testing = null;
			LastFrame = frame;
		}

		static (int, int, int, int) Order(Drawn d, int i) { return (d.Window == 0 ? 1 : 0, d.Window, d.Kind == "Window" ? 1 : 0, i); }

		static Rect Screen() { return new Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height); }

		static Rect Cut(Rect a, Rect b)
		{
			float x = Mathf.Max(a.x, b.x), y = Mathf.Max(a.y, b.y);
			return new Rect(x, y, Mathf.Max(0, Mathf.Min(a.xMax, b.xMax) - x), Mathf.Max(0, Mathf.Min(a.yMax, b.yMax) - y));
		}

		// Records a control; null when it lies wholly outside the current clip (not drawn).
		internal static Drawn Add(string kind, Rect r, string text, GUIStyle style, Texture image, bool clickable)
		{
			r = new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
			Rect v = Cut(r, clip);
			string name = nextName;
			nextName = null;
			if (r.width > 0 && r.height > 0 ? v.width <= 0 || v.height <= 0
				: clip.width <= 0 || clip.height <= 0 || r.x < clip.x || r.x > clip.xMax || r.y < clip.y || r.y > clip.yMax)
				return null;
			if (image == null && style != null) image = style.normal.background;
			Drawn d = new Drawn { Kind = kind, Rect = r.width > 0 && r.height > 0 ? v : r, Text = text ?? "", Style = style == null ? null : style.name,
				Texture = image == null ? null : image.name, Enabled = enabled, Name = name, Window = window, Clickable = clickable };
			frame.Add(d);
			return d;
		}

		// True when d is the control that gets this frame's click (same index and kind, still under the point).
		static bool Hit(Drawn d) { return d != null && hit >= 0 && hit < frame.Count && frame[hit] == d && d.Kind == hitKind && d.Enabled && d.Rect.Contains(clickAt); }

		internal static bool Control(string kind, Rect r, string text, GUIStyle style, bool clickable) { return Hit(Add(kind, r, text, style, null, clickable)); }

		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Control("Button", position, text, style, true); }
		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Control("Label", position, text, style, false); }
		public static void Box(Rect position, string text) { Box(position, text, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Control("Box", position, text, style, false); }
		public static void DrawTexture(Rect position, Texture image) { Add("Texture", position, null, null, image, false); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTexture(position, image); }

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return Field("TextField", position, text, '\0', maxLength, style); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
		{
			return Field("PasswordField", position, password, maskChar, maxLength, style);
		}

		static string Field(string kind, Rect position, string text, char mask, int maxLength, GUIStyle style)
		{
			text = text ?? "";
			Drawn d = Add(kind, position, mask == '\0' ? text : new string(mask, text.Length), style, null, true);
			if (d == null) return text;
			if (Hit(d)) { focusName = d.Name; focusIndex = d.Name == null ? frame.Count - 1 : -1; }
			if (d.Enabled && typed.Length > 0 && (d.Name != null ? d.Name == focusName : focusIndex == frame.Count - 1))
			{
				foreach (char c in typed) text = c != '\b' ? text + c : text.Substring(0, System.Math.Max(0, text.Length - 1));
				typed = "";
				if (maxLength > 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
				d.Text = mask == '\0' ? text : new string(mask, text.Length);
			}
			return text;
		}

		public static void SetNextControlName(string name) { nextName = name; }
		public static void FocusControl(string name) { focusName = name; focusIndex = -1; }

		public static void BeginGroup(Rect position) { Push(position, Vector2.zero); }
		public static void EndGroup() { (origin, clip) = groups.Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
			Push(position, scrollPosition);
			return scrollPosition;
		}
		public static void EndScrollView() { EndGroup(); }

		static void Push(Rect r, Vector2 scroll)
		{
			groups.Push((origin, clip));
			r = new Rect(r.x + origin.x, r.y + origin.y, r.width, r.height);
			clip = Cut(r, clip);
			origin = new Vector2(r.x - scroll.x, r.y - scroll.y);
		}

		// The window sits at clientRect on the screen (not moved by groups); its function runs at once, its controls inside it.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			int outer = window;
			groups.Push((origin, clip));
			origin = Vector2.zero; clip = Screen(); window = ++windows;
			Add("Window", clientRect, text, skin.window, null, true);
			origin = new Vector2(clientRect.x, clientRect.y); clip = Cut(clientRect, clip);
			func(id);
			(origin, clip) = groups.Pop();
			window = outer;
			return clientRect;
		}
	}
}
