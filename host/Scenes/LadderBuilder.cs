// The old Ladder scene (IMGUI): LadderController with its tile style, score texts and tutorial overlay.
using UnityEngine;

namespace Host
{
	static class LadderBuilder
	{
		public static void Build()
		{
			Make.Camera();
			LadderController l = Make.Obj("LadderBackground").AddComponent<LadderController>();
			l.stl = Make.Style("Tile");
			OldGame.Texts(out l.scoreText, out l.congrats, out l.levelComplete);
			l.tutorial = OldGame.Tutorial("LadderTutorial");
		}
	}
}
