// The Kite scene as the editor would have built it: Kite on GameController (made first, so its Start reads the lesson
// before WordStore's), the rising word prefab (TextMesh, Rigidbody lifted by KitePrefab, "_word-col" collider on layer 8
// = hitLayer, "_word-back" with the word_sel animation), the "Word" parent, a ceiling and side walls the words pile up
// against, hit/try texts at "0", the help quad, WordStore, AudioStore, the control panel and the countdown (NewKite).
// Shared parts come from BallonBuilder; Contact below serves Lemming too.
using System;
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
			w.AddComponent<Contact>();
			GameObject col = Make.Obj("_word-col", w);
			col.layer = 8;
			col.AddComponent<BoxCollider>().size = new Vector3(0.9f, 0.34f, 1);
			GameObject back = BallonBuilder.Quad("_word-back", w, new Vector3(0, 0, 0.1f), new Vector3(0.9f, 0.34f, 1), false);
			back.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.3f }, "word_sel");
			k.wordPrefab = Engine.Prefab(w);
			Make.Obj("Word");
			Wall("Ceiling", 0, 3.5f, 4, 2);
			Wall("WallLeft", -2.5f, 0, 2, 8);
			Wall("WallRight", 2.5f, 0, 2, 8);
			k.HelpQuad = BallonBuilder.Tutorial("KiteTutorial");
			Make.Obj("WordStore").AddComponent<WordStore>();
			Make.Obj("AudioStore").AddComponent<AudioStore>();
			BallonBuilder.Panel();
			BallonBuilder.Countdown(120).NewKite = k;
		}

		// A fixed box collider at z 3 (the play field's depth), w x h world units.
		internal static GameObject Wall(string name, float x, float y, float w, float h)
		{
			GameObject go = Make.Obj(name);
			go.transform.position = new Vector3(x, y, 3);
			go.transform.localScale = new Vector3(w, h, 1);
			go.AddComponent<BoxCollider>();
			return go;
		}
	}

	// Stands in for the physics engine's contacts, which the engine stand-in leaves out: each fixed step this body's
	// enabled box colliders are pushed out of every other enabled box they overlap (world axes, rotation ignored) along
	// the shallower of x and y, and the body's speed into that box stops; a body already moving out is left to the other.
	class Contact : MonoBehaviour
	{
		void FixedUpdate()
		{
			BoxCollider[] mine = GetComponentsInChildren<BoxCollider>();
			Vector3 v = rigidbody.velocity;
			foreach (BoxCollider a in mine)
				foreach (BoxCollider b in FindObjectsOfType(typeof(BoxCollider)))
				{
					if (!a.enabled || !b.enabled || Array.IndexOf(mine, b) >= 0)
						continue;
					Vector3 pa = a.transform.TransformPoint(a.center), pb = b.transform.TransformPoint(b.center);
					Vector3 sa = Vector3.Scale(a.size, a.transform.lossyScale), sb = Vector3.Scale(b.size, b.transform.lossyScale);
					float[] o = new float[3];
					for (int i = 0; i < 3; i++)
						o[i] = (Math.Abs(sa[i]) + Math.Abs(sb[i])) / 2 - Math.Abs(pa[i] - pb[i]);
					if (o[0] <= 0 || o[1] <= 0 || o[2] <= 0)
						continue;
					Vector3 d = o[0] < o[1] ? new Vector3(pa.x < pb.x ? -o[0] : o[0], 0, 0) : new Vector3(0, pa.y <= pb.y ? -o[1] : o[1], 0);
					if (d.x * v.x > 0 || d.y * v.y > 0)
						continue;
					transform.position += d;
					Vector3 w = rigidbody.velocity;
					rigidbody.velocity = new Vector3(d.x != 0 ? 0 : w.x, d.y != 0 ? 0 : w.y, w.z);
				}
		}
	}
}
