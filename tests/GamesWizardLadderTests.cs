// Wizard2 and Ladder2, entered with the hub's game button on lesson 5 (phrases of several words) at level 5,
// where Ladder opens without a purchase (Harness.Enter): a swap, a solved board (40 points, its four words credited)
// and the countdown's end loading ScoreScene with the score.
using UnityEngine;
using Xunit;

[Collection("game")]
public class GamesWizardLadderTests
{
	static void End(int score)
	{
		Harness.Run(0.2f);
		Assert.Equal(4, StaticController.CorrectList.Count);
		Assert.True(Harness.Has(score.ToString()));
		Harness.End(score);
	}

	[Fact]
	public void WizardSwapSolveAndEnd()
	{
		WizardSceneManager m = Harness.Enter<WizardSceneManager>("Wizard", "Wizard2", 5, 5);
		Assert.Contains(" ", m.MyDataset1[0].GetComponentInChildren<TextMesh>().text);
		for (int swaps = 0; m.SolvedPuzzles == 0; swaps++)
		{
			// The first tile (English, French, picture) not in its word's sound-tile column, and the tile of its row there.
			int i = System.Array.FindIndex(m.AllSets, a => a.tag != "WizardRow4" && a.transform.position.x != m.AllSets[System.Array.IndexOf(m.AllSets, a) | 3].transform.position.x);
			GameObject t = m.AllSets[i], o = System.Array.Find(new[] { m.MyDataset1, m.MyDataset2, m.MyDataset3 }[i % 4], x => x.transform.position.x == m.AllSets[i | 3].transform.position.x);
			Vector3 tp = t.transform.position, op = o.transform.position;
			Harness.Drag(t.transform, o.transform, () => m.PrimaryObject == null);
			Assert.True(swaps > 0 || t.transform.position == op && o.transform.position == tp);
		}
		End(40);
	}

	[Fact]
	public void LadderSwapSolveAndEnd()
	{
		LadderSceneManager m = Harness.Enter<LadderSceneManager>("Ladder", "Ladder2", 5, 5);
		Assert.Contains(" ", m.MyDataset1[0].GetComponentInChildren<TextMesh>().text);
		for (int swaps = 0; m.SolvedPuzzles == 0; swaps++)
		{
			// The first French tile not facing its English word, and the French tile there.
			int n = System.Array.FindIndex(m.MyDataset2, f => f.transform.position.y != m.MyDataset1[System.Array.IndexOf(m.MyDataset2, f)].transform.position.y);
			GameObject t = m.MyDataset2[n], o = System.Array.Find(m.MyDataset2, x => x.transform.position.y == m.MyDataset1[n].transform.position.y);
			float ty = t.transform.position.y;
			Harness.Drag(t.transform, o.transform, () => m.PrimaryObject == null);
			Assert.True(swaps > 0 || o.transform.position.y == ty);
		}
		End(40);
	}
}
