// The Lemming scene as the editor would have built it: GameManager and its AudioSource on the main camera (which
// receives CliffRoute's GameOver and the Buttons' ButtonClick), the letter prefab (TextMesh, collider sized to the tile
// scale the script gives), questText, CliffRoute (speed 0: still until the first word adds a cliff) with the walking
// lemming (lemmingPlayer frames, Rigidbody, so it stands on the cliffs), two cliffs under it
// and three cliff prefabs, a backdrop collider behind everything (a tile dropped off the tiles lands on it and goes
// back), the help quad, the control panel and the countdown (GameMan). Shared parts come from BallonBuilder.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static class LemmingBuilder
	{
		public static void Build()
		{
			GameObject cam = Make.Camera(2.5f);
			cam.AddComponent<AudioSource>();
			GameManager g = cam.AddComponent<GameManager>();
			g.BackMusic = BallonBuilder.Music(cam, "LemmingMusic");
			g.txtmeshScore = BallonBuilder.Text("Score", null, new Vector3(0.8f, 2.3f, -1));
			g.txtmeshScore.text = "0";
			g.questText = BallonBuilder.Text("QuestText", null, new Vector3(0, 1.6f, 3));
			GameObject l = BallonBuilder.Quad("Letter", null, Vector3.zero, Vector3.one, true);
			l.GetComponent<BoxCollider>().size = new Vector3(12, 12, 1);
			l.AddComponent<TextMesh>().text = "";
			g.letterPrefab = Engine.Prefab(l);
			CliffRoute r = Make.Obj("CliffRoute").AddComponent<CliffRoute>();
			r.speed = 0;
			r.lemming = BallonBuilder.Quad("Lemming", null, new Vector3(-0.5f, -0.9f, 5), new Vector3(0.25f, 0.3f, 0.25f), true);
			r.lemming.AddComponent<Rigidbody>();
			r.lemming.AddComponent<lemmingPlayer>().framSteps = new Texture2D[] { Make.Tex("step0"), Make.Tex("step1"), Make.Tex("step2"), Make.Tex("jump") };
			r.cliffPrefab = new GameObject[3];
			r.cliffs = new List<Transform>();
			for (int i = 0; i < 3; i++)
			{
				r.cliffPrefab[i] = Engine.Prefab(Cliff("Cliff" + (i + 1), null, 0));
				if (i < 2)
					r.cliffs.Add(Cliff("Cliff" + (i + 1), r.gameObject, i * 1.2f - 0.6f).transform);
			}
			BallonBuilder.Quad("Backdrop", null, new Vector3(0, 0, 10), new Vector3(10, 10, 1), true);
			g.HelpQuad = BallonBuilder.Tutorial("LemmingTutorial", "Main Camera");
			BallonBuilder.Panel("Main Camera");
			BallonBuilder.Countdown(120).GameMan = g;
		}

		// A cliff block (turned as AddCliff turns them), its top at y -1.1.
		static GameObject Cliff(string name, GameObject parent, float x)
		{
			GameObject go = BallonBuilder.Quad(name, parent, new Vector3(x, -1.6f, 5), new Vector3(1.1f, 1, 1), true);
			go.transform.rotation = Quaternion.Euler(270, 0, 0);
			return go;
		}
	}
}
