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

	[Fact]
	public void BallonRightWrappedPhraseWrongSpellingAndEnd()
	{
		BallonController c = Enter<BallonController>("Balloon", "Ballon");
		int right = 0;
		bool wrapped = false, wrong = false;
		while (!wrapped || !wrong)
		{
			TextMesh t = null;
			Assert.True(Harness.Until(() => (t = System.Array.Find((TextMesh[])Object.FindObjectsOfType(typeof(TextMesh)), x => x.name == "Word" && x.text != "" && x.transform.position.y < 4)) != null, 20));
			bool spelled = !Common.CheckWord(t.text.Replace("\n", " ")), phrase = t.text.Contains("\n");
			if (!spelled && wrong)
			{
				Harness.Run(0.5f);
				continue;
			}
			float left = Countdown().value;
			Tap(t.transform.parent);
			Assert.Equal(spelled ? "CORRECT" : "INCORRECT", c.resultText.text);
			right += spelled ? 1 : 0;
			wrapped |= spelled && phrase;
			wrong |= !spelled;
			Assert.True(c.CorrectScore == right && (spelled || Countdown().value < left - 9));
		}
		End(10 * right);
	}

	static GUI.Drawn Tile(int id) { return Harness.Controls("Button").Find(d => d.Texture == id.ToString()); }
	static string Id(string french) { return Common.XMLData.Find(d => d.French == french).ID; }

	[Fact]
	public void GridRightPairWrongPairRoundReloadsAndEnd()
	{
		Enter<GridController>("Grid", "Grid");
		List<GUI.Drawn> words = Harness.Controls("Button").FindAll(d => d.Style.StartsWith("Bubble"));
		Assert.Equal(3, words.Count);
		Harness.Click(Harness.Controls("Button").Find(d => d.Texture == Id(words[0].Text)).Rect, 0.2f);
		Harness.Press(words[0].Text);
		Assert.True(Harness.Has("CORRECT!") && Harness.Has("10"));
		float left = Countdown().value;
		Harness.Click(Harness.Controls("Button").Find(d => d.Style.StartsWith("Grid") && d.Texture != Id(words[0].Text) && d.Texture != Id(words[1].Text)).Rect, 0.2f);
		Harness.Press(words[1].Text);
		Assert.True(Harness.Has("INCORRECT!") && Countdown().value < left - 9);
		Harness.Click(Harness.Controls("Button").Find(d => d.Texture == Id(words[2].Text)).Rect, 0.2f);
		Harness.Press(words[2].Text);
		Assert.True(Harness.Until(() => Countdown() != null && Harness.Controls("Button").Find(d => d.Text == words[0].Text) == null));
		Assert.Equal("Grid", Application.loadedLevelName);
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
