// The Wizard2 scene as the editor would have built it: WizardSceneManager on "SceneManager" with sixteen tiles in four
// columns (rows WizardRow1-4: English and French tiles with a "Text" TextMesh child, picture tiles, sound tiles with an
// AudioSource and WizzardAudio; rows 1-3 in MyDataset1-3), the ControlPlay/ControlSound/ControlHelp buttons and the
// HelpQuad (Button scripts sending ButtonClick to SceneManager), the "Score" TextMesh, "GameCompleteSound", BackMusic
// and an iGUIRoot with iGUICode_Wizard2 and countdown1. Ladder2Builder shares the helpers below.
using UnityEngine;

namespace Host
{
	static class Wizard2Builder
	{
		public static void Build()
		{
			Make.Camera();
			GameObject sm = Make.Obj("SceneManager");
			WizardSceneManager m = sm.AddComponent<WizardSceneManager>();
			m.MyDataset1 = new GameObject[4]; m.MyDataset2 = new GameObject[4]; m.MyDataset3 = new GameObject[4];
			m.AllSets = new GameObject[16];
			string[] kind = { "English", "French", "Picture", "Sound" };
			float[] rowY = { 2.3f, 0.9f, -0.6f, -2.1f };
			for (int w = 0; w < 4; w++)
				for (int r = 0; r < 4; r++)
				{
					GameObject t = Tile(kind[r] + (w + 1), "WizardRow" + (r + 1), new Vector3(-2.25f + 1.5f * w, rowY[r], 0), new Vector3(1.4f, r == 2 ? 1.4f : 1.2f, 1), r < 2);
					if (r == 3)
					{
						t.AddComponent<AudioSource>();
						t.AddComponent<WizzardAudio>().AudioNum = w;
					}
					m.AllSets[w * 4 + r] = t;
					if (r < 3)
						(r == 0 ? m.MyDataset1 : r == 1 ? m.MyDataset2 : m.MyDataset3)[w] = t;
				}
			m.B = false;
			Common(sm, 3.6f, out m.BackMusic, out m.Button_play, out m.Button_Sound, out m.Button_Help, out m.HelpQuad, out m.ScoreBoard);
			m.PlayButton = Make.Tex("PlayButton"); m.PauseButton = Make.Tex("PauseButton"); m.Help = Make.Tex("Help");
			m.SoundOn = Make.Tex("SoundOn"); m.SoundOff = Make.Tex("SoundOff");
			iGUI.iGUIRoot root = Make.Obj("iGUIRoot").AddComponent<iGUI.iGUIRoot>();
			root.gameObject.AddComponent<iGUICode_Wizard2>().manager = m;
			m.countdown1 = Countdown(root);
		}

		// A tile: renderer, box collider, tag; with a "Text" TextMesh child when it shows a word.
		internal static GameObject Tile(string name, string tag, Vector3 pos, Vector3 scale, bool text)
		{
			GameObject t = Make.Obj(name);
			t.tag = tag;
			t.transform.position = pos;
			t.transform.localScale = scale;
			t.AddComponent<MeshRenderer>();
			t.AddComponent<BoxCollider>();
			if (text)
			{
				GameObject tx = Make.Obj("Text", t);
				tx.transform.localPosition = new Vector3(0, 0, -0.1f);
				tx.AddComponent<TextMesh>();
				tx.AddComponent<MeshRenderer>();
			}
			return t;
		}

		// A 3D button (quad with a Button script sending ButtonClick(ID) to SceneManager).
		internal static GameObject Control(string name, string id, Vector3 pos, Vector3 scale, string mat1, string mat2)
		{
			GameObject b = Tile(name, "Untagged", pos, scale, false);
			Button s = b.AddComponent<Button>();
			s.ID = id;
			s.GameController = "SceneManager";
			s.Mat1 = new Material { name = mat1 };
			s.Mat2 = new Material { name = mat2 };
			b.renderer.material = s.Mat1;
			return b;
		}

		// What both games share: music, the three buttons, the help overlay (hidden), the score text, the solved sound.
		internal static void Common(GameObject sm, float scoreY, out AudioSource music, out GameObject play, out GameObject sound, out GameObject help, out GameObject helpQuad, out TextMesh score)
		{
			music = BallonBuilder.Music(sm, "BackMusic");
			play = Control("ControlPlay", "Play", new Vector3(-2.4f, 4.4f, 0), new Vector3(0.8f, 0.8f, 1), "PauseIcon", "PlayIcon");
			sound = Control("ControlSound", "MusicOn", new Vector3(-1.5f, 4.4f, 0), new Vector3(0.8f, 0.8f, 1), "SoundOnIcon", "SoundOffIcon");
			help = Control("ControlHelp", "Help", new Vector3(2.4f, 4.4f, 0), new Vector3(0.8f, 0.8f, 1), "HelpIcon", "HelpIcon");
			helpQuad = Control("HelpQuad", "Help", new Vector3(0, 0, -1), new Vector3(5.6f, 7.6f, 1), "HelpPage", "HelpPage");
			helpQuad.SetActive(false);
			GameObject s = Make.Obj("Score");
			s.transform.position = new Vector3(0, scoreY, 0);
			score = s.AddComponent<TextMesh>();
			s.AddComponent<MeshRenderer>();
			Make.Obj("GameCompleteSound").AddComponent<AudioSource>().clip = new AudioClip { name = "GameComplete" };
		}

		// The iGUI countdown: one minute, top centre.
		internal static iGUI.iGUICountdown Countdown(iGUI.iGUIRoot root)
		{
			iGUI.iGUICountdown c = root.addElement<iGUI.iGUICountdown>("countdown1", new Rect(190, 10, 100, 40));
			c.value = 60;
			return c;
		}
	}
}
