// Stand-in for UnityEngine.Input (one pointer that is both touch 0 and mouse button 0, keys) and the OnMouse*
// messages, fed frame by frame from Engine.Press/Drag/Key.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	/// <summary>
	/// Only three of Unity's key codes exist here, with Unity's numbers.
	/// </summary>
	public enum KeyCode { Backspace = 8, Escape = 27, Space = 32 }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static readonly Queue<(TouchPhase phase, Vector2 pos)> frames = new Queue<(TouchPhase, Vector2)>();
		internal static List<KeyCode> keysQueued = new List<KeyCode>();
		static List<KeyCode> keys = new List<KeyCode>();
		static Touch[] current = new Touch[0];
		static Vector2 mouse;
		static GameObject mouseTarget;

		// GUI pixels (origin top left) to screen pixels (origin bottom left).
		internal static void Queue(TouchPhase phase, float x, float y) { frames.Enqueue((phase, new Vector2(x, Screen.height - y))); }

		internal static void Clear()
		{
			frames.Clear(); keysQueued.Clear(); keys.Clear();
			current = new Touch[0]; mouse = Vector2.zero; mouseTarget = null;
		}

		internal static void NextFrame()
		{
			keys = keysQueued; keysQueued = new List<KeyCode>();
			if (frames.Count == 0) { current = new Touch[0]; return; }
			var (phase, pos) = frames.Dequeue();
			// Each step takes at most one queued pointer event, with deltaTime fixed at 1/30 s,
			// and the same pointer also serves as the mouse, while Unity reads touches and mouse
			// from the device.
			current = new[] { new Touch { phase = phase, position = pos, deltaPosition = phase == TouchPhase.Began ? Vector2.zero : pos - mouse, deltaTime = 1f / 30f } };
			mouse = pos;
		}

		public static Touch[] touches { get { return current.ToArray(); } }
		public static int touchCount { get { return current.Length; } }
		public static Vector3 mousePosition { get { return mouse; } }
		static bool Phase(int button, TouchPhase p) { return button == 0 && current.Length > 0 && current[0].phase == p; }
		public static bool GetMouseButtonDown(int button) { return Phase(button, TouchPhase.Began); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		// The object under the pointer: a GUITexture/GUIText first, else the nearest collider the main camera's ray hits.
		static GameObject Under(Vector2 p)
		{
			GUIElement gui = Object.FindObjectsOfType(typeof(GUIElement)).Cast<GUIElement>().Where(e => e.enabled && e.GetScreenRect().Contains(p))
				.OrderByDescending(e => e.transform.position.z).FirstOrDefault();
			if (gui != null) return gui.gameObject;
			Camera cam = Camera.main;
			return cam != null && Physics.Raycast(cam.ScreenPointToRay(p), out RaycastHit hit) ? hit.collider.gameObject : null;
		}

		static void Send(GameObject g, string message)
		{
			foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToArray())
				if (m.Live) Engine.Call(m, message);
		}

		internal static void SendMouseEvents()
		{
			bool up = Phase(0, TouchPhase.Ended);
			if (GetMouseButtonDown(0) && (mouseTarget = Under(mouse)) != null) Send(mouseTarget, "OnMouseDown");
			else if (current.Length > 0 && !up && mouseTarget) Send(mouseTarget, "OnMouseDrag");
			if (up && mouseTarget)
			{
				GameObject target = mouseTarget;
				mouseTarget = null;
				Send(target, "OnMouseUp");
				if (Under(mouse) == target) Send(target, "OnMouseUpAsButton");
			}
		}
	}
}
