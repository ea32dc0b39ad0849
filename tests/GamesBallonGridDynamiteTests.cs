// Ballon, Grid and Dynamite, entered with the hub's game button on lesson 6 (phrases of several words) at
// level 17 (Harness.Enter): a right answer, a wrong one and the end loading ScoreScene.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("game")]
public class GamesBallonGridDynamiteTests
{
	static bool Spelled(TextMesh t) { return !Common.CheckWord(t.text.Replace("\n", " ")); }

	// Taps rising balloons: every rightly spelled one (CORRECT, 10 points) until one of them was a phrase wrapped on two
	// lines, and one misspelled (INCORRECT, -10 points and 10 s). The short words count as mastered, so come up less.
	[Fact]
	public void BallonRightWrappedPhraseWrongSpellingAndEnd()
	{
		BallonController c = Harness.Enter<BallonController>("Balloon", "Ballon", 17, 6);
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
			float left = Harness.Countdown().value;
			Harness.Tap(t.transform.parent);
			score = Mathf.Max(0, score + (right ? 10 : -10));
			wrapped |= right && t.text.Contains("\n");
			wrong |= !right;
			Assert.Equal(right ? "CORRECT" : "INCORRECT", c.resultText.text);
			Assert.True(c.scoreText.text == score.ToString() && (right || Harness.Countdown().value < left - 9));
		}
		Harness.End(score);
	}

	// A game starts at the level-1 speed whatever an earlier one left, and the speed rises once at a 30-second mark
	// even while the help holds the timer on it; Escape from the help leaves the Menu's games running.
	[Fact]
	public void BallonSpeedStartsAtLevelOneAndRisesOnceAMark()
	{
		StaticController.ballonSpeed = 9;
		BallonController c = Harness.Enter<BallonController>("Balloon", "Ballon", 17, 6);
		Assert.Equal(2.5f, StaticController.ballonSpeed);
		Harness.Tap(GameObject.Find("ControlHelp").transform);
		c.timer = 90.5f;
		Harness.Run(1);
		Assert.Equal(3.6f, StaticController.ballonSpeed, 3);
		Engine.Key(KeyCode.Escape);
		Harness.Run(0.2f);
		Assert.True(Application.loadedLevelName == "Menu" && Time.timeScale == 1);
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
		GridController g = Harness.Enter<GridController>("Grid", "Grid", 17, 6);
		List<string> w = Harness.Controls("Button").FindAll(d => d.Style.StartsWith("Bubble")).ConvertAll(d => d.Text);
		Assert.Equal(3, w.Count);
		Harness.Click(Tile(w[0]), 0.2f);
		Harness.Press(w[0]);
		Assert.True(Harness.Has("CORRECT!") && g.scoreText.text == "10");
		// A bubble pressed before a new tile is chosen waits for the tile.
		Harness.Press(w[1]);
		Assert.False(Harness.Has("INCORRECT!"));
		float left = Harness.Countdown().value;
		Harness.Click(Tile(w[1], w[0]), 0.2f);
		Harness.Press(w[1]);
		Assert.True(Harness.Has("INCORRECT!") && g.scoreText.text == "10" && Harness.Countdown().value < left - 9);
		Harness.Click(Tile(w[2]), 0.2f);
		Harness.Press(w[2]);
		Assert.True(Harness.Until(() => g == null));
		Harness.Run(0.5f);
		Assert.Equal("20", ((GridController)Object.FindObjectOfType(typeof(GridController))).scoreText.text);
		Harness.End(20);
	}

	[Fact]
	public void DynamiteRightWordWrongWordContinueAndEnd()
	{
		Dynamite d = Harness.Enter<Dynamite>("Dynamite", "Dynamite", 17, 6);
		Assert.True(Harness.Until(() => d.canClick && !d.bAnswered));
		Harness.Tap(d.words.Find(w => w.name == d.curWord.text).transform);
		Assert.True(d.score == 100 && d.txtTile.text == "1" && Engine.Log.Contains("sound: Hot_right"));
		Assert.True(Harness.Until(() => d.canClick && !d.bAnswered));
		float left = Harness.Countdown().value;
		Harness.Tap(d.words.Find(w => w.name != d.curWord.text).transform);
		Assert.True(d.score == 100 && d.txtTrail.text == "2" && d.txtTile.text == "1" && Harness.Countdown().value < left - 9);
		Harness.Run(1);
		Harness.Tap(d.msgWord.transform);
		Assert.True(Harness.Until(() => d.canClick && !d.bAnswered));
		Harness.End(100);
	}
}
