// The Ballon scene as the editor would have built it: BallonController on the object named and tagged GameController
// (its AudioSource plays the right/wrong sounds), four balloon prefabs (BallonScript, BallonClicked, a child TextMesh),
// score and result texts, the tutorial, the control panel (ControlPlay, help, music Buttons) and the iGUI countdown whose
// code is iGUICode_Grid with BController set. The shared parts (panel, countdown, tutorial, texts) serve Grid and
// Dynamite too.
using UnityEngine;
using iGUI;

namespace Host
{
	static class BallonBuilder
	{
		public static void Build()
		{
			Make.Camera();
			GameObject gc = Controller();
			gc.tag = "GameController";
			BallonController c = gc.AddComponent<BallonController>();
			c.BackMusic = Music(gc, "BalloonMusic");
			c.ballonTimeGap = 3;
			c.timer = 120;
			GameObject[] b = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				b[i] = Quad("ballon" + (i + 1), null, Vector3.zero, new Vector3(1.4f, 1.8f, 1), true);
				BallonScript s = b[i].AddComponent<BallonScript>();
				BallonClicked k = b[i].AddComponent<BallonClicked>();
				k.positiveValue = 10;
				k.negetiveValue = -10;
				k.lifeTime = 5;
				s.guiWord = Text("Word", b[i], new Vector3(0, 0, -0.1f));
				Engine.Prefab(b[i]);
			}
			c.ballon1 = b[0]; c.ballon2 = b[1]; c.ballon3 = b[2]; c.ballon4 = b[3];
			c.scoreText = Text("Score", null, new Vector3(0.5f, 4.5f, -1));
			c.resultText = GuiText("Result", 0.5f, 0.75f);
			c.tutorial = Tutorial("BalloonTutorial");
			Panel();
			Countdown(120).BController = c;
		}

		// The object the Buttons send ButtonClick to, with the AudioSource the scripts play their sounds on.
		internal static GameObject Controller()
		{
			GameObject go = Make.Obj("GameController");
			go.AddComponent<AudioSource>();
			return go;
		}

		// A background-music source under parent with a blank clip named as its track.
		internal static AudioSource Music(GameObject parent, string clip)
		{
			AudioSource a = Make.Obj("BackMusic", parent).AddComponent<AudioSource>();
			a.clip = new AudioClip { name = clip };
			return a;
		}

		// A textured quad (MeshRenderer with a blank texture named like it), optionally with a box collider.
		internal static GameObject Quad(string name, GameObject parent, Vector3 pos, Vector3 scale, bool collider)
		{
			GameObject go = Make.Obj(name, parent);
			go.transform.localPosition = pos;
			go.transform.localScale = scale;
			go.AddComponent<MeshRenderer>().material = new Material { mainTexture = Make.Tex(name) };
			if (collider)
				go.AddComponent<BoxCollider>();
			return go;
		}

		// A TextMesh with its MeshRenderer, as the editor adds them together.
		internal static TextMesh Text(string name, GameObject parent, Vector3 pos)
		{
			GameObject go = Make.Obj(name, parent);
			go.transform.localPosition = pos;
			go.AddComponent<MeshRenderer>();
			TextMesh t = go.AddComponent<TextMesh>();
			t.text = "";
			return t;
		}

		// A GUIText at a viewport position.
		internal static GUIText GuiText(string name, float x, float y, string text = "")
		{
			GameObject go = Make.Obj(name);
			go.transform.position = new Vector3(x, y, 0);
			GUIText t = go.AddComponent<GUIText>();
			t.text = text;
			return t;
		}

		// The full-screen help picture, in front of the play field; tapping it is the help button again. Starts hidden.
		internal static GameObject Tutorial(string name, string controller = "GameController")
		{
			GameObject go = Quad(name, null, new Vector3(0, 0, -1), new Vector3(6, 10, 1), true);
			Button h = go.AddComponent<Button>();
			h.ID = "Help";
			h.GameController = controller;
			go.SetActive(false);
			return go;
		}

		// The control panel (ControlPanel pins it to the top left): play/pause, help and music Buttons for the controller.
		internal static void Panel(string controller = "GameController")
		{
			GameObject p = Make.Obj("ControlPanel");
			p.transform.position = new Vector3(0, 0, -2);
			p.transform.localScale = new Vector3(3, 1, 1);
			p.AddComponent<ControlPanel>();
			string[] ids = { "Play", "Help", "MusicOn" };
			string[] off = { "Pause", "Help", "MusicOff" };
			for (int i = 0; i < 3; i++)
			{
				GameObject go = Quad(i == 0 ? "ControlPlay" : "Control" + ids[i], p, new Vector3(i / 3f - 1 / 3f, 0, 0), new Vector3(0.3f, 1, 1), true);
				Button bt = go.AddComponent<Button>();
				bt.ID = ids[i];
				bt.GameController = controller;
				bt.Mat1 = go.renderer.material;
				bt.Mat2 = new Material { mainTexture = Make.Tex(off[i]) };
			}
		}

		// The iGUI root whose code is iGUICode_Grid, with countdown1 (seconds) at the top right.
		internal static iGUICode_Grid Countdown(float seconds)
		{
			GameObject go = Make.Obj("iGUIRoot");
			iGUICode_Grid code = go.AddComponent<iGUICode_Grid>();
			iGUIRoot root = go.AddComponent<iGUIRoot>();
			iGUICountdown cd = root.addElement<iGUICountdown>("countdown1", new Rect(380, 10, 90, 40));
			cd.value = seconds;
			cd.style = Make.Style("countdown", null, 28);
			return code;
		}
	}
}
