// Shared helpers for the scene builders, which play the Unity editor's part: objects, the main camera,
// blank textures and GUIStyles set up as the inspector would. Others may add small helpers at the end only.
using UnityEngine;

namespace Host
{
	static class Make
	{
		// A scene object, optionally under a parent.
		public static GameObject Obj(string name, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
				go.transform.parent = parent.transform;
			return go;
		}

		// "Main Camera" tagged MainCamera, orthographic, looking at the origin from z -10.
		public static GameObject Camera(float size = 5f)
		{
			GameObject go = Obj("Main Camera");
			go.tag = "MainCamera";
			go.transform.position = new Vector3(0, 0, -10);
			UnityEngine.Camera cam = go.AddComponent<UnityEngine.Camera>();
			cam.orthographicSize = size;
			return go;
		}

		// A blank texture with a name (what the editor would have assigned).
		public static Texture2D Tex(string name, int w = 64, int h = 64)
		{
			Texture2D t = new Texture2D(w, h);
			t.name = name;
			return t;
		}

		// A GUIStyle with a name, centred text and an optional background.
		public static GUIStyle Style(string name, Texture bg = null, int fontSize = 0)
		{
			GUIStyle s = new GUIStyle();
			s.name = name;
			s.fontSize = fontSize;
			s.alignment = TextAnchor.MiddleCenter;
			s.wordWrap = true;
			s.normal.background = bg as Texture2D;
			s.normal.textColor = Color.white;
			return s;
		}

		// n styles named prefix0 .. prefix(n-1).
		public static GUIStyle[] Styles(string prefix, int n)
		{
			GUIStyle[] a = new GUIStyle[n];
			for (int i = 0; i < n; i++)
				a[i] = Style(prefix + i);
			return a;
		}

		// Every GUIStyle and Texture field of a script set as in the inspector: a style or blank texture named after it.
		public static void Named(Component c)
		{
			foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
				if (f.FieldType == typeof(GUIStyle))
					f.SetValue(c, Style(f.Name));
				else if (f.FieldType == typeof(Texture))
					f.SetValue(c, Tex(f.Name));
		}
	}
}
