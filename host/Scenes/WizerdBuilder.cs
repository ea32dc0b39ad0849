// The old Wizerd scene (IMGUI): WizerdController on "WizerdBackground" (it adds the AudioSource the sound row plays
// on), the tile style, four picture styles, the score texts and the tutorial overlay.
using UnityEngine;

namespace Host
{
	static class WizerdBuilder
	{
		public static void Build()
		{
			Make.Camera();
			WizerdController w = Make.Obj("WizerdBackground").AddComponent<WizerdController>();
			w.stl = Make.Style("Tile");
			w.stl2 = Make.Styles("Picture", 4);
			OldGame.Texts(out w.scoreText, out w.congrats, out w.levelComplete);
			w.tutorial = OldGame.Tutorial("WizerdTutorial");
		}
	}

	// The parts the Wizerd and Ladder scenes share.
	static class OldGame
	{
		public static void Texts(out GUIText score, out GUIText congrats, out GUIText complete)
		{
			score = BallonBuilder.GuiText("ScoreText", 0.8f, 0.97f);
			congrats = BallonBuilder.GuiText("Congrats", 0.3f, 0.6f);
			complete = BallonBuilder.GuiText("LevelComplete", 0.3f, 0.5f);
		}

		// A full-screen picture, shown while the tutorial button is toggled on.
		public static GameObject Tutorial(string name)
		{
			GameObject go = Make.Obj(name);
			go.transform.position = new Vector3(0.5f, 0.5f, 0);
			go.transform.localScale = new Vector3(1, 1, 1);
			go.AddComponent<GUITexture>().texture = Make.Tex(name);
			return go;
		}
	}
}
