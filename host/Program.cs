// The start: builds the named scene (default Login) with the builders in host/Scenes and plays Unity's part,
// reading commands from stdin: show, press N, click X Y, drag X1 Y1 X2 Y2, type TEXT, key NAME, wait S, scene NAME, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Runs the registered scene builders from a console, so scenes can be driven without the Unity
	/// editor. Main registers every builder, loads the first scene, advances the engine once, and
	/// then sends each input line through Command. Every step goes through Do, which turns an
	/// exception into an "error:" line and prints any new Engine.Log entries, using printed as the
	/// cursor. Show numbers the controls from GUI.LastFrame, and press uses those same numbers.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Index of the first Engine.Log entry not yet printed; only Do advances it, so each entry
		/// is printed once.
		/// </summary>
		static int printed;

		// Every Host.<Scene>Builder with a static Build() becomes Engine.Scenes[<Scene>].
		public static void Register()
		{
			foreach (Type t in typeof(Program).Assembly.GetTypes())
			{
				// Type.EmptyTypes makes this match only a parameterless Build; the Substring below
				// removes the 7 letters of "Builder", so LoginBuilder is registered as "Login".
				MethodInfo m = t.GetMethod("Build", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null);
				if (t.Namespace == "Host" && t.Name.EndsWith("Builder") && m != null)
					Engine.Scenes[t.Name.Substring(0, t.Name.Length - 7)] = (Action)Delegate.CreateDelegate(typeof(Action), m);
			}
		}

		static void Main(string[] args)
		{
			string key = Environment.GetEnvironmentVariable("LANGGAME_KEY");
			if (!string.IsNullOrEmpty(key))
				Common.keyStr = key;
			Register();
			// The first argument, if any, names the starting scene.
			Do(() => { Engine.Load(args.Length > 0 ? args[0] : "Login"); Engine.Run(1); });
			string line;
			while (!Engine.Quit && (line = Prompt()) != null)
			{
				// Splitting into at most two parts keeps the spaces inside the rest, so "type good
				// morning" types "good morning".
				string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0)
					continue;
				string rest = w.Length > 1 ? w[1] : "";
				// quit is handled here, so it leaves the loop without another Engine.Run.
				if (w[0] == "quit")
					break;
				Do(() => Command(w[0], rest));
			}
		}

		static string Prompt()
		{
			Console.Write("> ");
			string line = Console.ReadLine();
			// When input comes from a file or pipe, echoing the line puts each command next to its
			// output.
			if (Console.IsInputRedirected && line != null)
				Console.WriteLine(line);
			return line;
		}

		static void Do(Action a)
		{
			// The log is flushed even after an exception, so output logged before the failure
			// still appears.
			try { a(); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
			while (printed < Engine.Log.Count)
				Console.WriteLine(Engine.Log[printed++]);
		}

		static float[] Nums(string s, int n)
		{
			string[] p = s.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// The count must match exactly; a token that is not a number makes float.Parse throw,
			// and Do reports that.
			if (p.Length != n)
				throw new ArgumentException("expected " + n + " numbers");
			return Array.ConvertAll(p, x => float.Parse(x, CultureInfo.InvariantCulture));
		}

		static void Command(string cmd, string rest)
		{
			switch (cmd)
			{
				// show and wait return early, skipping the Engine.Run(1) at the end; every other
				// command is followed by one Run(1) so its effect is processed.
				case "show": Show(); return;
				case "wait": Engine.Run(Nums(rest, 1)[0]); return;
				case "scene": Engine.Load(rest.Trim()); break;
				case "type": Engine.Type(rest); break;
				case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest.Trim(), true)); break;
				case "click": { float[] n = Nums(rest, 2); Engine.Press(n[0], n[1]); break; }
				case "drag": { float[] n = Nums(rest, 4); Engine.Drag(n[0], n[1], n[2], n[3]); break; }
				case "press":
				{
					List<GUI.Drawn> list = GUI.LastFrame;
					// N is the index that show printed; the press lands on the centre of that
					// control's rect.
					int i = (int)Nums(rest, 1)[0];
					if (i < 0 || i >= list.Count)
						throw new ArgumentException("no control " + i + " (show lists them)");
					Engine.Press(list[i].Rect.center.x, list[i].Rect.center.y);
					break;
				}
				default: throw new ArgumentException("commands: show, press N, click X Y, drag X1 Y1 X2 Y2, type TEXT, key NAME, wait SECONDS, scene NAME, quit");
			}
			Engine.Run(1);
		}

		static string R(Rect r)
		{
			// The "0" format rounds to whole pixels: (12.6, 3.2, 100, 20) prints as "(13,3
			// 100x20)".
			return string.Format(CultureInfo.InvariantCulture, "({0:0},{1:0} {2:0}x{3:0})", r.x, r.y, r.width, r.height);
		}

		static void Show()
		{
			List<GUI.Drawn> seen = GUI.LastFrame;
			Console.WriteLine("scene " + Application.loadedLevelName + ", controls:");
			for (int i = 0; i < seen.Count; i++)
			{
				GUI.Drawn d = seen[i];
				Console.WriteLine(i + " " + d.Kind + " " + R(d.Rect) + (string.IsNullOrEmpty(d.Text) ? "" : " \"" + Short(d.Text) + "\"")
					+ (string.IsNullOrEmpty(d.Style) ? "" : " style=" + d.Style) + (string.IsNullOrEmpty(d.Texture) ? "" : " tex=" + d.Texture) + (d.Enabled ? "" : " disabled"));
			}
			Console.WriteLine("objects:");
			// Objects are listed only when they have at least one of the components described
			// below.
			foreach (Transform t in (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
			{
				GameObject go = t.gameObject;
				string s = "";
				TextMesh tm = go.GetComponent<TextMesh>();
				GUIText gt = go.GetComponent<GUIText>();
				if (tm != null)
					s += " text \"" + tm.text + "\" at " + R(WorldRect(t.position, Vector3.zero));
				if (gt != null && gt.enabled)
					s += " guitext \"" + gt.text + "\" " + R(Gui(gt));
				BoxCollider bc = go.GetComponent<BoxCollider>();
				if (bc != null && bc.enabled)
					s += " collider " + R(WorldRect(t.TransformPoint(bc.center), Vector3.Scale(bc.size, t.lossyScale)));
				GUITexture tx = go.GetComponent<GUITexture>();
				if (tx != null && tx.enabled)
					s += " guitexture " + (tx.texture != null ? tx.texture.name + " " : "") + R(Gui(tx));
				if (s != "")
					Console.WriteLine("  " + go.name + s);
			}
		}

		static string Short(string s)
		{
			s = s.Replace("\n", "\\n");
			// Text longer than 100 characters becomes 97 characters plus "...", which is 100 in
			// total.
			return s.Length > 100 ? s.Substring(0, 97) + "..." : s;
		}

		// Screen rect (GUI pixels, origin top left) of a world box seen by the main camera.
		static Rect WorldRect(Vector3 c, Vector3 size)
		{
			Camera cam = Camera.main;
			// Without a main camera, the result is an empty rect.
			if (cam == null)
				return new Rect();
			Vector3 a = cam.WorldToScreenPoint(c - size / 2), b = cam.WorldToScreenPoint(c + size / 2);
			// Screen y grows upward and GUI y grows downward, so both are flipped. With
			// Screen.height 800 and screen y values of 100 and 150, the rect runs from 650 to 700.
			// When size is zero, the result is a zero-size rect at the point.
			return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Screen.height - Mathf.Max(a.y, b.y), Mathf.Max(a.x, b.x), Screen.height - Mathf.Min(a.y, b.y));
		}

		// A GUI element's screen rect (y up) in GUI pixels.
		static Rect Gui(GUIElement g)
		{
			Rect r = g.GetScreenRect();
			// The rect's top edge in GUI coordinates is Screen.height minus its screen yMax.
			return new Rect(r.x, Screen.height - r.yMax, r.width, r.height);
		}
	}
}
