// Ballon, Grid and Dynamite (issue 7), entered with the hub's game button on lesson 6 (phrases of several words) at
// level 17: the first run's help closed by a tap, a right answer, a wrong one and the end loading ScoreScene.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using iGUI;
using UnityEngine;
using Xunit;

[Collection("game")]
public class GamesBallonGridDynamiteTests
{
	static T Enter<T>(string icon, string scene) where T : Object
	{
		Harness.SignIn();
		PlayerPrefs.SetInt("Tutorial", 1);
		foreach (string f in new[] { "l_boolBuy", "l_boolLessons" })
			typeof(Game).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Common.XPPoint = 16 * Constants.XPLevel;
		Engine.Load("Game");
		Harness.Run(1);
		((Game)Object.FindObjectOfType(typeof(Game))).StartCoroutine(Common.Downloader(new List<string> { "6" }, "Receiver_1"));
		Assert.True(Harness.Until(() => File.Exists(Path.Combine(Harness.Data, "lesson6", "images", "14.png"))));
		Harness.Run(2);
		Harness.Click(Harness.Controls("Button").Find(d => d.Style == icon).Rect);
		Assert.Equal(scene, Application.loadedLevelName);
		Harness.Click(240, 700, 2);
		return (T)Object.FindObjectOfType(typeof(T));
	}

	static void Tap(Transform t) { Vector3 p = Camera.main.WorldToScreenPoint(t.position); Harness.Click(p.x, Screen.height - p.y, 0.2f); }
	static iGUICountdown Countdown() { return (iGUICountdown)Object.FindObjectOfType(typeof(iGUICountdown)); }

	static void End(int score)
	{
		Assert.True(Harness.Until(() => Application.loadedLevelName == "ScoreScene", 150));
		Assert.Equal(score, StaticController.score);
	}

	static bool Spelled(TextMesh t) { return !Common.CheckWord(t.text.Replace("\n", " ")); }

	// Taps rising balloons: every rightly spelled one (CORRECT, 10 points) until one of them was a phrase wrapped on two
	// lines, and one misspelled (INCORRECT, -10 points and 10 s). The short words count as mastered, so come up less.
	[Fact]
	public void BallonRightWrappedPhraseWrongSpellingAndEnd()
	{
		BallonController c = Enter<BallonController>("Balloon", "Ballon");
		for (int i = 0; i < Common.XMLData.Count; i++)
			if (Common.XMLData[i].French.Length <= Constants.WordWrapLength)
				Common.Lesson6[i, 0] = 10;
		int score = 0;
		bool wrapped = false, wrong = false;
		while (!wrapped || !wrong)
		{
			TextMesh t = null;
			Assert.True(Harness.Until(() => (t = System.Array.Find((TextMesh[])Object.FindObjectsOfType(typeof(TextMesh)),
				x => x.name == "Word" && x.text != "" && x.transform.position.y < 4 && (!wrong || Spelled(x)))) != null, 60));
			bool right = Spelled(t);
			float left = Countdown().value;
			Tap(t.transform.parent);
			score = Mathf.Max(0, score + (right ? 10 : -10));
			wrapped |= right && t.text.Contains("\n");
			wrong |= !right;
			Assert.Equal(right ? "CORRECT" : "INCORRECT", c.resultText.text);
			Assert.True(c.scoreText.text == score.ToString() && (right || Countdown().value < left - 9));
		}
		End(score);
	}

	// The picture of a word (its texture is named by the word's id) or, with other, a picture of neither word.
	static Rect Tile(string word, string other = null)
	{
		string a = Common.XMLData.Find(d => d.French == word).ID, b = other == null ? null : Common.XMLData.Find(d => d.French == other).ID;
		return Harness.Controls("Button").Find(d => d.Style.StartsWith("Grid") && (b == null ? d.Texture == a : d.Texture != a && d.Texture != b)).Rect;
	}

	[Fact]
	public void GridRightPairWrongPairRoundReloadsAndEnd()
	{
		GridController g = Enter<GridController>("Grid", "Grid");
		List<string> w = Harness.Controls("Button").FindAll(d => d.Style.StartsWith("Bubble")).ConvertAll(d => d.Text);
		Assert.Equal(3, w.Count);
		Harness.Click(Tile(w[0]), 0.2f);
		Harness.Press(w[0]);
		Assert.True(Harness.Has("CORRECT!") && g.scoreText.text == "10");
		float left = Countdown().value;
		Harness.Click(Tile(w[1], w[0]), 0.2f);
		Harness.Press(w[1]);
		Assert.True(Harness.Has("INCORRECT!") && g.scoreText.text == "10" && Countdown().value < left - 9);
		Harness.Click(Tile(w[2]), 0.2f);
		Harness.Press(w[2]);
		Assert.True(Harness.Until(() => g == null));
		Harness.Run(0.5f);
		Assert.Equal("20", ((GridController)Object.FindObjectOfType(typeof(GridController))).scoreText.text);
		End(20);
	}

	[Fact]
	public void DynamiteRightWordWrongWordContinueAndEnd()
	{
		Dynamite d = Enter<Dynamite>("Dynamite", "Dynamite");
		Assert.True(Harness.Until(() => d.canClick && !d.bAnswered));
		Tap(d.words.Find(w => w.name == d.curWord.text).transform);
		Assert.True(d.score == 100 && d.txtTile.text == "1" && Engine.Log.Contains("sound: Hot_right"));
		Assert.True(Harness.Until(() => d.canClick && !d.bAnswered));
		float left = Countdown().value;
		Tap(d.words.Find(w => w.name != d.curWord.text).transform);
		Assert.True(d.score == 100 && d.txtTrail.text == "2" && d.txtTile.text == "1" && Countdown().value < left - 9);
		Harness.Run(1);
		Tap(d.msgWord.transform);
		Assert.True(Harness.Until(() => d.canClick && !d.bAnswered));
		End(100);
	}
}
