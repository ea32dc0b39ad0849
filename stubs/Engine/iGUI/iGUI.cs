// Stand-in for the iGUI toolkit (namespaces iGUI and iGUI.Tween): an iGUIRoot draws its elements with IMGUI in its OnGUI.
// Creation API for scene builders:
//   iGUIRoot root = go.AddComponent<iGUIRoot>();      // go also holds the scene's iGUICode_* component
//   iGUICountdown c = root.addElement<iGUICountdown>("countdown1", new Rect(10, 10, 100, 40));  // pixels, relative to the container
//   c.value = 60; button.label = "Pause"; button.style = aStyle;   // style null: the default skin's style
//   container.addElement<iGUIMyTile>("tile1", rect);   // any iGUIContainer (root, iGUICustomContainer) takes elements
// Each element is a behaviour on its own child object named after its variable. Fields of the iGUICode_* component named
// like an element are set to it (fields of type iGUIRoot to the root) when the element is added and in the root's Awake.
// A disabled element is drawn disabled (never clicked) and does not update, so a disabled countdown stops; an inactive
// element object is not drawn. Events go by SendMessage (DontRequireReceiver) to the root's object:
// <variable>_Click(button), <variable>_Complete(countdown, once on reaching 0), <variable>_ValueChange(checkbox group).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace iGUI
{
	public class iGUIElement : MonoBehaviour
	{
		public string variableName;
		public Rect positionAndSize;
		public string label = "";
		public GUIStyle style;
		public iGUIContainer container;
		internal bool created;

		public iGUIRoot root { get { return container == null ? this as iGUIRoot : container.root; } }
		public Rect rect
		{
			get
			{
				if (container == null) return new Rect(0, 0, Screen.width, Screen.height);
				Rect c = container.rect, p = positionAndSize;
				return new Rect(c.x + p.x, c.y + p.y, p.width, p.height);
			}
		}

		public virtual void onCreate() { }
		internal virtual void create() { created = true; onCreate(); }
		protected virtual void draw() { }

		internal void drawNow()
		{
			if (!created) create();
			bool was = GUI.enabled;
			GUI.enabled = was && enabled;
			draw();
			GUI.enabled = was;
		}

		protected void send(string evt) { root.gameObject.SendMessage(variableName + evt, this, SendMessageOptions.DontRequireReceiver); }

		public static GUIStyle getCopyStyle(string styleName, string fallback)
		{
			GUIStyle s = GUI.skin.FindStyle(styleName) ?? GUI.skin.FindStyle(fallback);
			return s == null ? new GUIStyle() : new GUIStyle(s);
		}
	}

	public class iGUIContainer : iGUIElement
	{
		public List<iGUIElement> items = new List<iGUIElement>();

		public T addElement<T>(string variableName, Rect positionAndSize) where T : iGUIElement
		{
			GameObject go = new GameObject(variableName);
			go.transform.parent = transform;
			T e = go.AddComponent<T>();
			e.variableName = variableName;
			e.positionAndSize = positionAndSize;
			e.container = this;
			items.Add(e);
			root.bind(e);
			return e;
		}

		protected virtual void beforeInitItems() { }
		protected virtual void afterInitItems() { }
		protected virtual void beforeDrawItems() { }
		protected virtual void afterDrawItems() { }

		internal override void create()
		{
			base.create();
			beforeInitItems();
			foreach (iGUIElement e in items)
				if (!e.created) e.create();
			afterInitItems();
		}

		protected override void draw()
		{
			beforeDrawItems();
			foreach (iGUIElement e in items.ToArray())
				if (e != null && e.gameObject.activeSelf) e.drawNow();
			afterDrawItems();
		}
	}

	public class iGUIRoot : iGUIContainer
	{
		void Awake() { bind(GetComponentsInChildren<iGUIElement>(true)); }
		void OnGUI() { drawNow(); }

		internal void bind(params iGUIElement[] elements)
		{
			foreach (MonoBehaviour code in GetComponentsInChildren<MonoBehaviour>(true))
				if (code.gameObject == gameObject && code.GetType().Name.StartsWith("iGUICode_"))
					foreach (FieldInfo f in code.GetType().GetFields())
						foreach (iGUIElement e in elements)
							if (f.FieldType.IsInstanceOfType(e) && (f.Name == e.variableName || e == this)) f.SetValue(code, e);
		}
	}

	public class iGUICustomContainer : iGUIContainer { }

	public class iGUICustomElement : iGUIElement
	{
		protected virtual void customDraw() { }
		protected override void draw() { customDraw(); }
	}

	public class iGUIButton : iGUIElement
	{
		protected override void draw() { if (GUI.Button(rect, label, style ?? GUI.skin.button)) send("_Click"); }
	}

	public class iGUILabel : iGUIElement
	{
		protected override void draw() { GUI.Label(rect, label, style ?? GUI.skin.label); }
	}

	// Counts value (seconds) down in scaled time while enabled and shows it in whole seconds.
	public class iGUICountdown : iGUIElement
	{
		public float value;
		bool done;

		void Update()
		{
			if (value > 0) { done = false; value = Mathf.Max(0, value - Time.deltaTime); }
			if (value <= 0 && !done) { done = true; send("_Complete"); }
		}

		protected override void draw() { GUI.Label(rect, Mathf.CeilToInt(value).ToString(), style ?? GUI.skin.label); }
	}

	// One box a row; options[i] labels box i.
	public class iGUICheckboxGroup : iGUIElement
	{
		public List<bool> values = new List<bool>();
		public string[] options = new string[0];

		protected override void draw()
		{
			Rect r = rect;
			float h = r.height / Mathf.Max(1, values.Count);
			for (int i = 0; i < values.Count; i++)
				if (GUI.Control("Toggle", new Rect(r.x, r.y + i * h, r.width, h), (values[i] ? "[x] " : "[ ] ") + (i < options.Length ? options[i] : ""), style, true))
				{
					values[i] = !values[i];
					send("_ValueChange");
				}
		}
	}

	public class iGUIProgressBar : iGUIElement
	{
		public float value;
		protected override void draw() { GUI.Control("ProgressBar", rect, Mathf.F(value, "0.##"), style, false); }
	}

	public class iGUILoadingIndicator : iGUIElement { }
	public class iGUISlideShow : iGUIElement { }
	public class iGUINumberField : iGUIElement { }
}

namespace iGUI.Tween { }
