// The Kite scene as the editor would have built it: Kite on GameController (made first, so its Start reads the lesson
// before WordStore's), the rising word prefab (TextMesh, Rigidbody lifted by KitePrefab, "_word-col" collider on layer 8
// = hitLayer, "_word-back" with the word_sel animation), the "Word" parent, a ceiling and side walls the words pile up
// against, hit/try texts at "0", the help quad, WordStore, AudioStore, the control panel and the countdown (NewKite).
// Shared parts come from BallonBuilder.
using UnityEngine;

namespace Host
{
	static class KiteBuilder
	{
		public static void Build()
		{
			Make.Camera(2.5f);
			GameObject gc = BallonBuilder.Controller();
			Kite k = gc.AddComponent<Kite>();
			k.BackMusic = BallonBuilder.Music(gc, "KiteMusic");
			k.hitLayer = 1 << 8;
			k.txtmeshScore = BallonBuilder.Text("Score", null, new Vector3(0.8f, 2.3f, -1));
			k.txtmeshScore.text = "0";
			k.txtTile = BallonBuilder.GuiText("Hits", 0.1f, 0.03f, "0");
			k.txtTrail = BallonBuilder.GuiText("Tries", 0.3f, 0.03f, "0");
			k.wordTexs = new Texture2D[] { Make.Tex("word_english"), Make.Tex("word_french"), Make.Tex("word_selected") };
			GameObject w = Make.Obj("KiteWord");
			w.AddComponent<MeshRenderer>();
			w.AddComponent<TextMesh>().text = "";
			w.AddComponent<Rigidbody>();
			w.AddComponent<KitePrefab>().massCrate = 0;
			GameObject col = Make.Obj("_word-col", w);
			col.layer = 8;
			col.AddComponent<BoxCollider>().size = new Vector3(0.9f, 0.34f, 1);
			GameObject back = BallonBuilder.Quad("_word-back", w, new Vector3(0, 0, 0.1f), new Vector3(0.9f, 0.34f, 1), false);
			back.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.3f }, "word_sel");
			k.wordPrefab = Engine.Prefab(w);
			Make.Obj("Word");
			// The ceiling's underside at y 2 keeps the piled words below the control panel.
			Wall("Ceiling", 0, 3, 4, 2);
			Wall("WallLeft", -2.5f, 0, 2, 8);
			Wall("WallRight", 2.5f, 0, 2, 8);
			k.HelpQuad = BallonBuilder.Tutorial("KiteTutorial");
			Make.Obj("WordStore").AddComponent<WordStore>();
			Make.Obj("AudioStore").AddComponent<AudioStore>();
			BallonBuilder.Panel();
			BallonBuilder.Countdown(120).NewKite = k;
		}

		// A fixed box collider at z 3 (the play field's depth), w x h world units.
		static void Wall(string name, float x, float y, float w, float h)
		{
			GameObject go = Make.Obj(name);
			go.transform.position = new Vector3(x, y, 3);
			go.transform.localScale = new Vector3(w, h, 1);
			go.AddComponent<BoxCollider>();
		}
	}
}
