// Wizard2 and Ladder2 (issue 9), entered with the hub's game button on lesson 5 (phrases of several words): the first
// run's help closed by a tap, a swap, a solved board (40 points, its four words credited) and the countdown's end
// loading ScoreScene with the score.
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("game")]
public class GamesWizardLadderTests
{
	// Signed in as a level-5 player (XP set: lesson 5 and Ladder open without a purchase), past the hub's tutorial;
	// lesson 5 downloaded from the hub's lesson list; back to the games and the game's icon pressed; help closed.
	static void Enter(string icon, string scene)
	{
		Harness.SignIn();
		PlayerPrefs.SetInt("Tutorial", 1);
		foreach (string f in new[] { "l_boolBuy", "l_boolLessons" })
			typeof(Game).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Common.XPPoint = 1200;
		Engine.Load("Game");
		Harness.Run(1);
		Menu("Lessons");
		Harness.Press("Lesson - 5");
		Assert.True(Harness.Until(() => Harness.Controls("Button").Exists(d => d.Style == "m_styleMenuButton"), 20));
		Menu("Games");
		Harness.Click(Harness.Controls("Button").Find(d => d.Style == icon).Rect);
		Assert.Equal(scene, Application.loadedLevelName);
		Harness.Click(240, 400);
	}

	static void Menu(string entry)
	{
		Harness.Click(Harness.Controls("Button").Find(d => d.Style == "m_styleMenuButton").Rect);
		Rect l = Harness.Controls("Label").Find(d => d.Text == entry).Rect;
		Harness.Click(l.x + 20, l.center.y, 2);
	}

	static Vector2 At(GameObject g) { Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position); return new Vector2(p.x, Screen.height - p.y); }

	// Drags `a` onto `b` and waits until the tiles have settled.
	static void Swap(GameObject a, GameObject b, System.Func<GameObject> moving)
	{
		Vector2 p = At(a), q = At(b);
		Engine.Drag(p.x, p.y, q.x, q.y);
		Harness.Run(0.5f);
		Assert.True(Harness.Until(() => moving() == null));
	}

	static void End(int score)
	{
		Harness.Run(0.2f);
		Assert.Equal(4, StaticController.CorrectList.Count);
		Assert.True(Harness.Has(score.ToString()));
		Assert.True(Harness.Until(() => Application.loadedLevelName == "ScoreScene", 65));
		Assert.Equal(score, StaticController.score);
	}

	[Fact]
	public void WizardSwapSolveAndEnd()
	{
		Enter("Wizard", "Wizard2");
		WizardSceneManager m = (WizardSceneManager)Object.FindObjectOfType(typeof(WizardSceneManager));
		Assert.Contains(" ", m.MyDataset1[0].GetComponentInChildren<TextMesh>().text);
		for (int swaps = 0; m.SolvedPuzzles == 0; swaps++)
		{
			// The first tile (English, French, picture) not in its word's sound-tile column, and the tile of its row there.
			int i = System.Array.FindIndex(m.AllSets, a => a.tag != "WizardRow4" && a.transform.position.x != m.AllSets[System.Array.IndexOf(m.AllSets, a) | 3].transform.position.x);
			GameObject t = m.AllSets[i], o = System.Array.Find(new[] { m.MyDataset1, m.MyDataset2, m.MyDataset3 }[i % 4], x => x.transform.position.x == m.AllSets[i | 3].transform.position.x);
			Vector3 tp = t.transform.position, op = o.transform.position;
			Swap(t, o, () => m.PrimaryObject);
			Assert.True(swaps > 0 || t.transform.position == op && o.transform.position == tp);
		}
		End(40);
	}

	[Fact]
	public void LadderSwapSolveAndEnd()
	{
		Enter("Ladder", "Ladder2");
		LadderSceneManager m = (LadderSceneManager)Object.FindObjectOfType(typeof(LadderSceneManager));
		Assert.Contains(" ", m.MyDataset1[0].GetComponentInChildren<TextMesh>().text);
		for (int swaps = 0; m.SolvedPuzzles == 0; swaps++)
		{
			// The first French tile not facing its English word, and the French tile there.
			int n = System.Array.FindIndex(m.MyDataset2, f => f.transform.position.y != m.MyDataset1[System.Array.IndexOf(m.MyDataset2, f)].transform.position.y);
			GameObject t = m.MyDataset2[n], o = System.Array.Find(m.MyDataset2, x => x.transform.position.y == m.MyDataset1[n].transform.position.y);
			float ty = t.transform.position.y;
			Swap(t, o, () => m.PrimaryObject);
			Assert.True(swaps > 0 || o.transform.position.y == ty);
		}
		End(40);
	}
}
