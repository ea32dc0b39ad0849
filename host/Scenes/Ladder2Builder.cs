// The Ladder2 scene as the editor would have built it: LadderSceneManager on "SceneManager" with a ladder of four
// rungs, English tiles on the left (MyDataset1, WizardRow1) and French tiles on the right (MyDataset2, WizardRow2), each
// with a "Text" TextMesh child; the buttons, help overlay, score text and sounds of Wizard2Builder.Common; an iGUIRoot
// with iGUICode_Ladder2 and countdown1.
using UnityEngine;

namespace Host
{
	static class Ladder2Builder
	{
		public static void Build()
		{
			Make.Camera();
			GameObject sm = Make.Obj("SceneManager");
			LadderSceneManager m = sm.AddComponent<LadderSceneManager>();
			m.MyDataset1 = new GameObject[4]; m.MyDataset2 = new GameObject[4]; m.AllSets = new GameObject[8];
			for (int n = 0; n < 4; n++)
				for (int c = 0; c < 2; c++)
				{
					GameObject t = Wizard2Builder.Tile((c == 0 ? "English" : "French") + (n + 1), "WizardRow" + (c + 1), new Vector3(c == 0 ? -1.4f : 1.4f, 2.25f - 1.5f * n, 0), new Vector3(2.6f, 1.3f, 1), true);
					(c == 0 ? m.MyDataset1 : m.MyDataset2)[n] = m.AllSets[n * 2 + c] = t;
				}
			m.B = false;
			Wizard2Builder.Common(sm, 3.6f, out m.BackMusic, out m.Button_play, out m.Button_Sound, out m.Button_Help, out m.HelpQuad, out m.ScoreBoard);
			m.PlayButton = Make.Tex("PlayButton"); m.PauseButton = Make.Tex("PauseButton"); m.Help = Make.Tex("Help");
			m.SoundOn = Make.Tex("SoundOn"); m.SoundOff = Make.Tex("SoundOff");
			iGUI.iGUIRoot root = Make.Obj("iGUIRoot").AddComponent<iGUI.iGUIRoot>();
			root.gameObject.AddComponent<iGUICode_Ladder2>().manager = m;
			m.countdown1 = Wizard2Builder.Countdown(root);
		}
	}
}
