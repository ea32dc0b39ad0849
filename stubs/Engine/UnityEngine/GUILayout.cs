// Stand-in for Unity's automatic-layout GUI (GUILayout, GUILayoutOption): an area or a scroll view stacks its
// controls top to bottom at its full width; a scroll view's content size is the one measured in the previous frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUILayoutOption
	{
		internal bool height;
		internal float value;
	}

	public static class GUILayout
	{
		class Column { public float y, width; public int view = -1; }

		static Stack<Column> columns = new Stack<Column>();
		static List<Vector2> sizes = new List<Vector2>(), lastSizes = new List<Vector2>();

		internal static void BeginFrame() { columns.Clear(); lastSizes = sizes; sizes = new List<Vector2>(); }

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { value = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { height = true, value = height }; }

		public static void BeginArea(Rect screenRect)
		{
			GUI.BeginGroup(screenRect);
			columns.Push(new Column { width = screenRect.width });
		}
		public static void EndArea() { columns.Pop(); GUI.EndGroup(); }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			Column c = columns.Peek();
			int n = sizes.Count;
			// The content size comes from the previous frame's measurement and is zero on the
			// first frame, while Unity measures it in a layout pass of the same frame.
			Vector2 size = n < lastSizes.Count ? lastSizes[n] : Vector2.zero;
			float w = c.width, h = size.y;
			foreach (GUILayoutOption o in options)
				if (o.height) h = o.value; else w = o.value;
			sizes.Add(size);
			scrollPosition = GUI.BeginScrollView(new Rect(0, c.y, w, h), scrollPosition, new Rect(0, 0, size.x, size.y), false, false);
			c.y += h;
			columns.Push(new Column { width = w, view = n });
			return scrollPosition;
		}
		public static void EndScrollView()
		{
			Column c = columns.Pop();
			sizes[c.view] = new Vector2(c.width, c.y);
			GUI.EndScrollView();
		}

		public static void Box(string text)
		{
			Column c = columns.Peek();
			float h = GUI.skin.box.Height(text, c.width);
			GUI.Box(new Rect(0, c.y, c.width, h), text);
			c.y += h;
		}
	}
}
