// The Dynamite scene as the editor would have built it: Dynamite on GameController (made first, so its Start reads the
// lesson before WordStore's), the word prefab (tagged "word" on layer 8 with a button child, the hitLayer), the target
// word, the continue message (below the screen until its clips bring it up), the ticker, score texts, the help quad,
// the Coil with its fuse and explosion prefab, WordStore, AudioStore, the control panel and the iGUI countdown
// (iGUICode_Grid with Dyn).
using UnityEngine;

namespace Host
{
	static class DynamiteBuilder
	{
		public static void Build()
		{
			Make.Camera();
			GameObject gc = BallonBuilder.Controller();
			Dynamite d = gc.AddComponent<Dynamite>();
			d.BackMusic = BallonBuilder.Music(gc, "DynamiteMusic");
			d.hitLayer = 1 << 8;
			d.txtmeshScore = BallonBuilder.Text("Score", null, new Vector3(0.5f, 4.5f, -1));
			d.txtScore = BallonBuilder.GuiText("ScoreText", 0.75f, 0.9f, "0");
			d.txtTile = BallonBuilder.GuiText("Hits", 0.1f, 0.1f, "0");
			d.txtTrail = BallonBuilder.GuiText("Tries", 0.3f, 0.1f, "0");
			GameObject w = Word("Word", new Vector3(0, 0, 3), new Vector3(3, 0.36f, 0.2f), "correct_word");
			w.tag = "word";
			d.wordPrefab = Engine.Prefab(w);
			d.curWord = BallonBuilder.Text("CurWord", null, new Vector3(0, 2.2f, 3));
			// The continue message waits below the screen; its clips slide it up to y -1.6 and back down.
			d.msgWord = Word("Continue", new Vector3(0, -7, 3), new Vector3(4, 0.5f, 0.2f));
			d.msgWord.GetComponent<TextMesh>().text = "Tap here to continue";
			d.msgWord.animation.AddClip(Slide(-7, -1.6f), "continue_appear");
			d.msgWord.animation.AddClip(Slide(-1.6f, -7), "continue_disappear");
			d.ticker = BallonBuilder.Quad("Ticker", null, new Vector3(0, 0, 2), new Vector3(0.5f, 0.5f, 1), false);
			d.ticker.renderer.enabled = false;
			d.HelpQuad = BallonBuilder.Tutorial("DynamiteTutorial");
			Coil c = Make.Obj("Coil").AddComponent<Coil>();
			c.coilMat = new Material();
			c.coilFire = BallonBuilder.Quad("CoilFire", null, new Vector3(0, -3.3f, 4), new Vector3(3, 0.3f, 1), false);
			Clips(c.coilFire, 4, "coil_fire");
			BallonBuilder.Quad("Flame", c.coilFire, Vector3.zero, new Vector3(0.1f, 1, 1), false);
			c.dynimate = Engine.Prefab(BallonBuilder.Quad("Explosion", null, Vector3.zero, new Vector3(2, 2, 1), false));
			c.dynimate_back = BallonBuilder.Quad("DynamiteBack", null, new Vector3(-1.5f, -3.3f, 5), new Vector3(1, 1.5f, 1), false);
			Make.Obj("WordStore").AddComponent<WordStore>();
			Make.Obj("AudioStore").AddComponent<AudioStore>();
			BallonBuilder.Panel();
			BallonBuilder.Countdown(120).Dyn = d;
		}

		// A clickable word on layer 8: TextMesh and box collider on the root, its button picture as child 0.
		static GameObject Word(string name, Vector3 pos, Vector3 size, params string[] clips)
		{
			GameObject go = Make.Obj(name);
			go.layer = 8;
			go.transform.position = pos;
			go.AddComponent<MeshRenderer>();
			go.AddComponent<TextMesh>().text = "";
			go.AddComponent<BoxCollider>().size = size;
			Clips(go, 0.5f, clips);
			BallonBuilder.Quad("Button", go, new Vector3(0, 0, 0.1f), size, false);
			return go;
		}

		// A half-second clip that moves its object at x 0, z 3 from y `from` to y `to`.
		static AnimationClip Slide(float from, float to)
		{
			return new AnimationClip { length = 0.5f, curves = (go, t) => go.transform.position = new Vector3(0, Mathf.Lerp(from, to, t / 0.5f), 3) };
		}

		// An Animation with the named clips of the given length (curves that change nothing).
		static void Clips(GameObject go, float length, params string[] names)
		{
			Animation a = go.AddComponent<Animation>();
			foreach (string n in names)
				a.AddClip(new AnimationClip { length = length }, n);
		}
	}
}
