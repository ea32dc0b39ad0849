// Kite, HotAirBalloon and Lemming (issue 8), entered with the hub's game button on lesson 6 (phrases of several
// words) with the xp of the level each needs: the first run's help closed by a tap, a right answer, a wrong one and
// the end loading ScoreScene with the score.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using iGUI;
using UnityEngine;
using Xunit;

[Collection("game")]
public class GamesKiteHotAirLemmingTests
{
	// Signed in; past the hub's tutorial; the hub started again at `level`, lesson 6 downloaded and chosen by the hub's
	// download; its game button (by icon style) pressed; the help closed.
	static T Enter<T>(string icon, string scene, int level) where T : Object
	{
		Harness.SignIn();
		PlayerPrefs.SetInt("Tutorial", 1);
		foreach (string f in new[] { "l_boolBuy", "l_boolLessons" })
			typeof(Game).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Common.XPPoint = (level - 1) * Constants.XPLevel;
		Engine.Load("Game");
		Harness.Run(1);
		((Game)Object.FindObjectOfType(typeof(Game))).StartCoroutine(Common.Downloader(new List<string> { "6" }, "Receiver_1"));
		Assert.True(Harness.Until(() => File.Exists(Path.Combine(Harness.Data, "lesson6", "images", "14.png"))));
		Harness.Run(2);
		Harness.Click(Harness.Controls("Button").Find(d => d.Style == icon).Rect);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(0f, Time.timeScale);
		Harness.Click(240, 400);
		Assert.Equal(1f, Time.timeScale);
		return (T)Object.FindObjectOfType(typeof(T));
	}

	static Vector2 At(Transform t) { Vector3 p = Camera.main.WorldToScreenPoint(t.position); return new Vector2(p.x, Screen.height - p.y); }
	static void Tap(Transform t) { Vector2 p = At(t); Harness.Click(p.x, p.y, 0.2f); }
	static iGUICountdown Countdown() { return (iGUICountdown)Object.FindObjectOfType(typeof(iGUICountdown)); }

	static void End(int score)
	{
		Assert.True(Harness.Until(() => Application.loadedLevelName == "ScoreScene", 150));
		Assert.Equal(score, StaticController.score);
	}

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
		Kite k = Enter<Kite>("Kite", "Kite", 8);
		Transform[] p = null;
		Assert.True(Harness.Until(() => (p = Pair(k, true)) != null, 40));
		Tap(p[0]);
		Tap(p[1]);
		Assert.True(k.score == 100 && k.txtTile.text == "1" && !p[0].collider.enabled);
		Assert.Contains("sound: Hot_right", Engine.Log);
		Harness.Run(1);
		Assert.True(Harness.Until(() => (p = Pair(k, false)) != null, 20));
		float left = Countdown().value;
		Tap(p[0]);
		Tap(p[1]);
		Assert.True(k.txtTrail.text == "2" && k.txtTile.text == "1" && Countdown().value < left - 9);
		End(k.score);
	}

	[Fact]
	public void HotAirBalloonPictureWrongPictureAndEnd()
	{
		HotAirBalloon h = Enter<HotAirBalloon>("HotAirBalloon", "HotAirBalloon", 24);
		Assert.True(Harness.Until(() => h.canClick));
		Assert.Equal(3, h.words.Count);
		Tap(h.curWord.transform);
		Assert.Equal("sound: " + Common.IDByName(h.qAnswer.engWord), Engine.Log.FindLast(l => l.StartsWith("sound:")));
		Tap(h.words.Find(w => w.name == h.qAnswer.engWord).transform);
		Assert.True(h.score == 100 && h.txtTile.text == "1");
		Harness.Run(1.5f);
		Assert.Equal(2, h.words.Count);
		float left = Countdown().value;
		Tap(h.words.Find(w => w.name != h.qAnswer.engWord).transform);
		Assert.True(h.score == 100 && h.txtTrail.text == "2" && Countdown().value < left - 9);
		Assert.True(Harness.Until(() => h.canClick && h.words.Count == 4));
		End(h.score);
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

	static void Swap(GameManager g, Transform a, Transform b)
	{
		Vector2 p = At(a), q = At(b);
		Engine.Drag(p.x, p.y, q.x, q.y);
		Harness.Run(0.3f);
		Assert.True(Harness.Until(() => g.PrimaryObject == null));
	}

	// A wrong swap first, then words spelled until one was a phrase; the lemming's fall ends the game.
	[Fact]
	public void LemmingWrongSwapSpelledWordsAndFall()
	{
		GameManager g = Enter<GameManager>("Lemmings", "Lemming", 20);
		string word = "";
		for (int n = 1; !word.Contains(" "); n++)
		{
			Assert.True(Harness.Until(() => g.questText.renderer.enabled));
			word = Common.XMLData.Find(d => d.English == g.questText.text).French;
			string target = word.Replace(" ", "");
			List<QuestLetter> l = g.questLetters;
			QuestLetter[] bad = null;
			foreach (QuestLetter a in l)
				foreach (QuestLetter b in l)
					if (n == 1 && bad == null && a.qTr.tag == b.qTr.tag && a.qChar != b.qChar && string.Concat(l.ConvertAll(q => q == a ? b.qChar : q == b ? a.qChar : q.qChar)) != target)
						bad = new[] { a, b };
			if (bad != null)
				Swap(g, bad[0].qTr, bad[1].qTr);
			List<QuestLetter> want = Spell(new List<QuestLetter>(l), l, 0, target);
			Assert.True(g.score == 100 * (n - 1) && want != null);
			for (int i = 0; i < want.Count; i++)
				if (l[i] != want[i])
					Swap(g, want[i].qTr, l[i].qTr);
			Assert.True(Harness.Until(() => g.score == 100 * n, 4) && (n > 1 || g.cliffRoute.cliffs.Count == 3));
		}
		Assert.True(Harness.Until(() => g.cliffRoute.lemming.transform.position.y < -2, 80));
		End(g.score);
	}
}
