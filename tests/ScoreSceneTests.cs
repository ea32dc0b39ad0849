// ScoreScene's jobs, each after games chosen in the hub of a fresh sign-in (lesson 1, unpaid). Buttons
// without text are taken by their style or texture name (see ScoreSceneBuilder).
using UnityEngine;
using Xunit;

/// <summary>
/// Plays or fakes games from the hub, then checks ScoreScene's texts and buttons and the counters
/// in Common and StaticController. Play taps Wizard so the answers are reset, records answers
/// through Common, then calls StaticController.LoadScoreScene as a game would. A test can therefore
/// set the score and the answers exactly. These tests read Common.Game8 as Wizard's best score, its
/// average score and its play count.
/// </summary>
[Collection("game")]
public class ScoreSceneTests
{
	// Wizard chosen in the hub (which resets the answers), the answers given ("!word" wrong) and the result
	// reported as the games report it, then the score screen.
	static void Play(int score, params string[] answers)
	{
		// Game is loaded only when the current scene is another one, so Play can be called again
		// from ScoreScene.
		if (Application.loadedLevelName != "Game")
		{
			Engine.Load("Game");
			Harness.Run(1);
		}
		Harness.Tap("Wizard", 0.2f);
		foreach (string a in answers)
			if (a[0] == '!') Common.IncorrectAns(a.Substring(1)); else Common.CorrectAns(a);
		StaticController.LoadScoreScene(true, "Wizerd", "Perception", score, Common.GameName.Wizzard);
		Harness.Run(1.5f);
		Assert.Equal("ScoreScene", Application.loadedLevelName);
	}

	static string[] Times(int n, params string[] words)
	{
		// Repeats each word n times in a row: Times(2, "a", "b") gives a, a, b, b.
		string[] a = new string[n * words.Length];
		for (int i = 0; i < a.Length; i++)
			a[i] = words[i / n];
		return a;
	}

	[Fact]
	public void ScoreScreenShowsScoreHighScoreAndStats()
	{
		Harness.Hub();
		Harness.Tap("Wizard");
		Harness.Click(240, 400);
		// Wizard is left unanswered until it ends on its own, with a 70 s limit.
		Assert.True(Harness.Until(() => Application.loadedLevelName == "ScoreScene", 70), "Wizard did not end");
		Harness.Run(1);
		Assert.Contains(Engine.Log, l => l.StartsWith("didFailToLoadInterstitial"));
		Assert.True(Harness.Has("YOUR SCORE: 0") && Harness.Controls("Button").Exists(d => d.Style == "Continue"));
		Assert.Equal(new[] { 0, 0, 1 }, Common.Game8);
		Play(80);
		Assert.True(Harness.Has("CONGRATULATIONS") && Harness.Has("YOU RECEIVED NEW HIGH SCORE") && Harness.Has("80"));
		Play(20);
		Assert.True(Harness.Has("YOUR SCORE: 20") && Harness.Has("80"));
		// Scores of 0, 80 and 20 give a best of 80, an average of 100 / 3 rounded down to 33, and
		// 3 plays.
		Assert.Equal(new[] { 80, 33, 3 }, Common.Game8);
	}

	[Fact]
	public void ScoreGoesToTheServerAndComesBackOnSignIn()
	{
		string email = Harness.Hub();
		Play(40, "one", "one", "!two");
		Assert.True(Harness.Until(() => Engine.Log.Contains("{\"result\":\"ok\"}")));
		Harness.SignIn(email);
		Assert.Equal(9, Common.XPPoint);
		// Word one has 2 right and 0 wrong, and word two has 0 right and 1 wrong, as read back
		// after signing in again.
		Assert.Equal(new[] { 2, 0, 0, 1 }, new[] { Common.Lesson1[0, 0], Common.Lesson1[0, 1], Common.Lesson1[1, 0], Common.Lesson1[1, 1] });
		Assert.Equal(new[] { 40, 40, 1 }, Common.Game8);
	}

	[Fact]
	public void ScoreCardThenLessonListsThenHub()
	{
		Harness.Hub();
		Play(40, "one", "one", "!one", "two", "!three");
		Harness.Tap("Continue");
		// The card shows right/total for each answered word: one 2/3, two 1/1, three 0/1. Word
		// four, never answered, is absent.
		Assert.True(Harness.Has("\tone") && Harness.Has("2/3") && Harness.Has("1/1") && Harness.Has("0/1") && !Harness.Has("\tfour"));
		Harness.Press("\tone");
		Assert.Equal("sound: 4", Engine.Log[^1]);
		Harness.Tap("m_styleNextButton");
		Assert.True(Harness.Has("Unmastered") && Harness.Has("\tfour"));
		Harness.Press("\ttwo");
		Assert.Equal("sound: 5", Engine.Log[^1]);
		Harness.Press("Mastered");
		Assert.False(Harness.Has("\tfour"));
		Harness.Tap("m_styleBackButton");
		Assert.True(Harness.Has("2/3"));
		Harness.Tap("m_styleClose", 2);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void AchievementsAndLevelUpGiveTheirXPOnce()
	{
		Harness.Hub();
		Play(100, Times(10, "one"));
		Assert.True(Harness.Has("First word mastered"));
		Assert.Equal(1 + 40 + 50 + 50, Common.XPPoint);
		Harness.Tap("Skip");
		Assert.True(Harness.Has("CONGRATULATIONS") && !Harness.Has("First word mastered"));
		Play(100, Times(10, "one"));
		Assert.False(Harness.Has("First word mastered"));
		// 181 is 141 + 40: replaying adds the game's 40 again but no second reward for the
		// achievement.
		Assert.Equal(141 + 40, Common.XPPoint);
		Play(100, Times(10, "two", "three", "four"));
		Assert.Equal(181 + 120 + 150, Common.XPPoint);
		Assert.True(Harness.Has("You Unlock Lesson 2") && Harness.Has("Level 2"));
		Harness.Tap("Skip");
		Assert.False(Harness.Has("You Unlock Lesson"));
	}

	[Fact]
	public void ShareSignsInToFacebookThenPosts()
	{
		Harness.Hub();
		Play(60);
		// While logged out, the first share logs in and then posts; the second share posts without
		// another login call.
		FB.IsLoggedIn = false;
		Harness.Tap("AddToFacebook");
		Assert.Contains("FB Login Successful", Engine.Log);
		Assert.Single(Engine.Log, l => l.StartsWith("FB feed post") && l.Contains("I got 60"));
		Harness.Tap("AddToFacebook");
		Assert.Equal(2, Engine.Log.FindAll(l => l.StartsWith("FB feed post") && l.Contains("I got 60")).Count);
		Assert.Single(Engine.Log, l => l == "FB Login Call");
	}
}
