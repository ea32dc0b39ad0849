// Kite, HotAirBalloon and Lemming, entered with the hub's game button on lesson 6 (phrases of several
// words) at the level each needs (Harness.Enter): a right answer, a wrong one and the end loading ScoreScene.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("game")]
public class GamesKiteHotAirLemmingTests
{
	// Two resting words: a and then b, right when b is named after a's text; the right pair holds a phrase.
	static Transform[] Pair(Kite k, bool right)
	{
		List<GameObject> w = k.words.FindAll(g => g.rigidbody.velocity.magnitude < 0.2f);
		foreach (GameObject a in w)
			foreach (GameObject b in w)
			{
				string text = a.GetComponent<TextMesh>().text.Replace("\n", " ");
				if (a != b && (b.name == text) == right && (!right || text.Contains(" ") || b.name.Contains(" ")))
					return new[] { a.transform.Find("_word-col"), b.transform.Find("_word-col") };
			}
		return null;
	}

	[Fact]
	public void KitePairWrongPairAndEnd()
	{
		Kite k = Harness.Enter<Kite>("Kite", "Kite", 8, 6, true);
		Transform[] p = null;
		Assert.True(Harness.Until(() => (p = Pair(k, true)) != null, 40));
		Harness.Tap(p[0]);
		Harness.Tap(p[1]);
		Assert.True(k.score == 100 && k.txtTile.text == "1" && !p[0].collider.enabled);
		Assert.Contains("sound: Hot_right", Engine.Log);
		Harness.Run(1);
		Assert.True(Harness.Until(() => (p = Pair(k, false)) != null, 20));
		float left = Harness.Countdown().value;
		Harness.Tap(p[0]);
		Harness.Tap(p[1]);
		Assert.True(k.txtTrail.text == "2" && k.txtTile.text == "1" && Harness.Countdown().value < left - 9);
		Harness.End(k.score);
	}

	[Fact]
	public void HotAirBalloonPictureWrongPictureAndEnd()
	{
		HotAirBalloon h = Harness.Enter<HotAirBalloon>("HotAirBalloon", "HotAirBalloon", 24, 6, true);
		Assert.True(Harness.Until(() => h.canClick));
		Assert.Equal(3, h.words.Count);
		Harness.Tap(h.curWord.transform);
		Assert.Equal("sound: " + Common.IDByName(h.qAnswer.engWord), Engine.Log.FindLast(l => l.StartsWith("sound:")));
		// The right picture tapped twice before it goes counts once.
		Transform right = h.words.Find(w => w.name == h.qAnswer.engWord).transform;
		Harness.Tap(right);
		Harness.Tap(right);
		Assert.True(h.score == 100 && h.txtTile.text == "1");
		Harness.Run(1.5f);
		Assert.Equal(2, h.words.Count);
		float left = Harness.Countdown().value;
		Harness.Tap(h.words.Find(w => w.name != h.qAnswer.engWord).transform);
		Assert.True(h.score == 100 && h.txtTrail.text == "2" && Harness.Countdown().value < left - 9);
		Assert.True(Harness.Until(() => h.canClick && h.words.Count == 4));
		Harness.End(h.score);
	}

	// Tile order spelling `rest` from slot i on, each slot keeping tiles of its own row (tag).
	static List<QuestLetter> Spell(List<QuestLetter> slots, List<QuestLetter> left, int i, string rest)
	{
		if (left.Count == 0)
			return rest == "" ? new List<QuestLetter>() : null;
		foreach (QuestLetter q in left)
			if (q.qTr.tag == slots[i].qTr.tag && rest.StartsWith(q.qChar))
			{
				List<QuestLetter> r = Spell(slots, left.FindAll(x => x != q), i + 1, rest.Substring(q.qChar.Length));
				if (r != null) { r.Insert(0, q); return r; }
			}
		return null;
	}

	// A wrong swap first, then words spelled until one was a phrase; the lemming's fall ends the game.
	[Fact]
	public void LemmingWrongSwapSpelledWordsAndFall()
	{
		GameManager g = Harness.Enter<GameManager>("Lemmings", "Lemming", 20, 6, true);
		string word = "";
		for (int n = 1; n <= 2 || !word.Contains(" "); n++)
		{
			Assert.True(Harness.Until(() => g.questText.renderer.enabled));
			word = Common.XMLData.Find(d => d.English == g.questText.text).French;
			string target = word.Replace(" ", "");
			List<QuestLetter> l = g.questLetters;
			QuestLetter[] bad = null;
			foreach (QuestLetter a in l)
				foreach (QuestLetter b in l)
					if (n <= 2 && bad == null && a.qTr.tag == b.qTr.tag && a.qChar != b.qChar && string.Concat(l.ConvertAll(q => q == a ? b.qChar : q == b ? a.qChar : q.qChar)) != target)
						bad = new[] { a, b };
			if (bad != null) // the new word's tiles swap too
			{
				Vector3 at = bad[0].qTr.position;
				Harness.Drag(bad[0].qTr, bad[1].qTr, () => g.PrimaryObject == null);
				Assert.NotEqual(at, bad[0].qTr.position);
			}
			List<QuestLetter> want = Spell(new List<QuestLetter>(l), l, 0, target);
			Assert.True(g.score == 100 * (n - 1) && want != null);
			for (int i = 0; i < want.Count; i++)
				if (l[i] != want[i])
					Harness.Drag(want[i].qTr, l[i].qTr, () => g.PrimaryObject == null);
			if (n == 1) // a tile dropped back on its place while the right word is rewarded counts no second time
			{
				Harness.Drag(l[0].qTr, l[0].qTr, () => g.PrimaryObject == null);
				// a tile let go off its row late in the wait is still sliding back when the next word loads
				Vector2 p = Harness.At(l[0].qTr);
				Harness.Run(0.5f);
				Engine.Drag(p.x, p.y, 470, 790);
				Harness.Run(3);
			}
			Assert.True(Harness.Until(() => g.score == 100 * n, 4) && (n > 1 || g.cliffRoute.cliffs.Count == 3));
		}
		Assert.True(Harness.Until(() => g.cliffRoute.lemming.transform.position.y < -2, 80));
		Harness.End(g.score);
	}
}
