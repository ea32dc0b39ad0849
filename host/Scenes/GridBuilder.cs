// The Grid scene as the editor would have built it: GridController on GameController (AudioSource for its sounds) with
// the nine picture and three word styles, score and result texts, the tutorial, the text border and the bubble object
// whose children mark the three word rows, the control panel and the iGUI countdown (iGUICode_Grid with Controller).
using UnityEngine;

namespace Host
{
	static class GridBuilder
	{
		public static void Build()
		{
			Make.Camera();
			GameObject gc = BallonBuilder.Controller();
			GridController c = gc.AddComponent<GridController>();
			c.BackMusic = BallonBuilder.Music(gc, "GridMusic");
			c.styleGrid = Make.Styles("Grid", 9);
			c.styleBubble = Make.Styles("Bubble", 3);
			foreach (GUIStyle s in c.styleBubble)
				s.fontSize = 24;
			c.scoreText = BallonBuilder.Text("Score", null, new Vector3(0.5f, 4.5f, -1));
			c.congrats = BallonBuilder.GuiText("Congrats", 0.5f, 0.6f);
			c.levelComplete = BallonBuilder.GuiText("LevelComplete", 0.5f, 0.5f);
			c.tutorial = BallonBuilder.Tutorial("GridTutorial");
			// Word rows: 28 design units high from 220, 35 apart, on a 326-unit design height (80 pixels a unit here).
			c.bubbleObject = Make.Obj("Bubbles");
			for (int i = 0; i < 3; i++)
				Make.Obj("Bubble" + i, c.bubbleObject).transform.position = new Vector3(0, 5 - (234 + 35 * i) * 800f / 326 / 80, 0);
			c.textBorderObject = BallonBuilder.Quad("TextBorder", null, new Vector3(0, 0, 0), new Vector3(5.8f, 0.9f, 1), false);
			BallonBuilder.Panel();
			BallonBuilder.Countdown(120).Controller = c;
		}
	}
}
