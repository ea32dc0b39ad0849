// The HotAirBalloon scene as the editor would have built it: HotAirBalloon on GameController (made first, so its Start
// reads the lesson before WordStore's), the picture prefab (tagged "word", renderer, collider, layer 8 = hitLayer), the
// curWord TextMesh with its collider, the "Message" picture, the ticker, the balloon "_Balloon" (Balloon, kinematic
// Rigidbody, scaleup_balloon animation, child "_ball"), questOrder, hit/try texts at "0", the help quad, WordStore,
// AudioStore, the control panel and the countdown (AirBallooon). Shared parts come from BallonBuilder.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static class HotAirBalloonBuilder
	{
		public static void Build()
		{
			Make.Camera(2.5f);
			GameObject gc = BallonBuilder.Controller();
			HotAirBalloon h = gc.AddComponent<HotAirBalloon>();
			h.BackMusic = BallonBuilder.Music(gc, "HotAirBalloonMusic");
			h.hitLayer = 1 << 8;
			h.questOrder = new List<int> { 3, 4, 5, 6 };
			h.txtmeshScore = BallonBuilder.Text("Score", null, new Vector3(0.8f, 2.3f, -1));
			h.txtmeshScore.text = "0";
			h.txtTile = BallonBuilder.GuiText("Hits", 0.1f, 0.03f, "0");
			h.txtTrail = BallonBuilder.GuiText("Tries", 0.3f, 0.03f, "0");
			h.ticker = BallonBuilder.Quad("Ticker", null, new Vector3(0, 0, 2), new Vector3(0.3f, 0.3f, 0.3f), false);
			h.ticker.renderer.enabled = false;
			GameObject p = BallonBuilder.Quad("Picture", null, Vector3.zero, new Vector3(0.45f, 0.45f, 0.45f), true);
			p.tag = "word";
			p.layer = 8;
			h.wordPrefab = Engine.Prefab(p);
			h.curWord = BallonBuilder.Text("CurWord", null, new Vector3(0, 1.7f, 3));
			h.curWord.gameObject.layer = 8;
			h.curWord.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 0.4f, 1);
			BallonBuilder.Quad("Message", null, new Vector3(0, 0.5f, 2), new Vector3(2, 0.6f, 1), false).renderer.enabled = false;
			GameObject b = BallonBuilder.Quad("_Balloon", null, new Vector3(-0.7f, -1.5f, 3.5f), new Vector3(0.2f, 0.4f, 0.4f), false);
			b.AddComponent<Rigidbody>().isKinematic = true;
			Balloon bl = b.AddComponent<Balloon>();
			bl.Left = true;
			bl.Distance = 0.8f;
			b.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "scaleup_balloon");
			BallonBuilder.Quad("_ball", b, new Vector3(0, 0.75f, 0), new Vector3(1, 1.5f, 1), false);
			h.HelpQuad = BallonBuilder.Tutorial("HotAirBalloonTutorial");
			Make.Obj("WordStore").AddComponent<WordStore>();
			Make.Obj("AudioStore").AddComponent<AudioStore>();
			BallonBuilder.Panel();
			BallonBuilder.Countdown(120).AirBallooon = h;
		}
	}
}
