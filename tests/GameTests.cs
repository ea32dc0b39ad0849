// The Game scene's jobs (issue 6), each from a fresh sign-in (level 1, unpaid). Buttons without text are taken by
// their style or texture name (see GameBuilder); menu entries by their label, whose button covers the left half.
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("game")]
public class GameTests
{
	public GameTests()
	{
		Harness.Init();
		// Game keeps its window state in statics; a fresh app starts with them closed.
		foreach (string f in new[] { "l_boolBuy", "l_boolLessons" })
			typeof(Game).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(Game).GetField("ShowFirstLine", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
	}

	static GUI.Drawn Find(string name)
	{
		return Harness.Controls("Button").Find(d => d.Style == name || d.Texture == name) ?? Harness.Controls("Texture").Find(d => d.Texture == name);
	}

	static void Tap(string name, float seconds = 1)
	{
		GUI.Drawn d = Find(name);
		Assert.True(d != null, "no " + name);
		Harness.Click(d.Rect, seconds);
	}

	// Signed in as a new user (registered with `email` if given), past the tutorial; returns the user's email.
	static string Hub(string email = null)
	{
		if (email == null)
			Harness.SignIn();
		else
		{
			Harness.Register(Harness.NewName(), email, "secret");
			Harness.Start("Login", () => Harness.Save(email, "secret"));
		}
		Assert.True(Harness.Until(() => Find("Tutorial1") != null));
		for (int i = 1; i <= 3; i++)
			Tap("Tutorial" + i, 0.2f);
		return Common.Email;
	}

	static void Entry(string name)
	{
		if (!Harness.Has("Logout"))
			Tap("m_styleMenuButton");
		GUI.Drawn l = Harness.Controls("Label").Find(d => d.Text == name);
		Harness.Click(l.Rect.x + 20, l.Rect.center.y, 2);
	}

	static void Fill(int field, string text) { Harness.Click(Harness.Controls("Field")[field].Rect, 0.2f); Harness.Type(text); }

	static string Record(string email, string password)
	{
		return Harness.Get("http://www.api-host.example:8080/Brutal/resources/langlogin?email=" + WWW.EscapeURL(email) + "&password=" + password + "&language=French");
	}

	static void Play(string id, string category, int score)
	{
		Harness.Get("http://www.langgame.example:8080/service/resources/langplay?idenc=" + Common.GetEncryped(id) + "&category=" + category
			+ "&gameid=1&score=" + score + "&lesson=1&xp=1&language=French&results=");
	}

	[Fact]
	public void WizardAndBalloonLoadTheirScenes()
	{
		Hub();
		Tap("Wizard", 0.2f);
		Assert.Equal("Wizard2", Application.loadedLevelName);
		Engine.Load("Game");
		Harness.Run(1);
		Tap("Balloon", 0.2f);
		Assert.Equal("Ballon", Application.loadedLevelName);
	}

	[Fact]
	public void LockedGamesOpenTheUnlockWindowWhereBuyingAnswersUnpaid()
	{
		Hub();
		string[] games = { "Ladder", "Kite", "Dynamite", "Grid", "Lemmings", "HotAirBalloon" };
		for (int i = 0; i < games.Length; i++)
		{
			Tap(games[i]);
			Assert.True(Harness.Has("You Need to reach <color=red>LEVEL " + (i + 1) * 4 + "<"), games[i]);
			Tap("CloseButton");
			Assert.NotNull(Find(games[i]));
		}
		Tap("Unlock");
		Assert.True(Harness.Has("Unlock Full Access") && !Harness.Has("LEVEL"));
		Tap("Buy1");
		Tap("BuyAll");
		Assert.False(Common.IsPaid);
		Assert.True(Harness.Has("Unlock Full Access"));
		Tap("CloseButton");
		Tap("MoreGames");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Chartboost"));
		Assert.NotNull(Find("MoreGames"));
	}

	[Fact]
	public void TutorialShowsThreePagesOnce()
	{
		Harness.SignIn();
		Assert.True(Harness.Until(() => Find("Tutorial1") != null));
		Assert.Null(Find("Wizard"));
		Tap("Tutorial1", 0.2f);
		Tap("Tutorial2", 0.2f);
		Tap("Tutorial3", 0.2f);
		Assert.NotNull(Find("Wizard"));
		Engine.Load("Game");
		Harness.Run(2);
		Assert.Null(Find("Tutorial1"));
		Assert.NotNull(Find("Wizard"));
	}

	[Fact]
	public void MenuOpensClosesAndReachesItsScreens()
	{
		Hub();
		Tap("m_styleMenuButton");
		Assert.True(Harness.Has("Logout") && Find("Wizard") == null);
		Entry("Games");
		Assert.True(!Harness.Has("Logout") && Find("Wizard") != null);
		string[] entries = { "Lessons", "Edit Profile", "Profile & Stats", "Settings" }, marks = { "LessonBar", "EditProfilePad", "Stats", "SettingPanel" };
		for (int i = 0; i < entries.Length; i++)
		{
			Entry(entries[i]);
			Assert.True(Find(marks[i]) != null && !Harness.Has("Logout"), entries[i]);
			Tap("m_styleMenuButton", 2);
			Assert.True(Harness.Has("Logout"), "back from " + entries[i]);
		}
	}

	[Fact]
	public void LessonsShowTheLevelLockAndLessonOnesWordLists()
	{
		Hub();
		Common.Lesson1[0, 0] = 4;
		Common.Lesson1[20, 0] = 10;
		Tap("MenuLessons");
		Assert.True(Harness.Has("Lesson - 5") && Harness.Has("Numbers"));
		Harness.Press("Lesson - 2");
		Assert.True(Harness.Has("LEVEL 2<"));
		Tap("CloseButton");
		Harness.Press("Unlock All Games & Lessons");
		Assert.True(Harness.Has("Unlock Full Access") && !Harness.Has("LEVEL"));
		Tap("CloseButton");
		Harness.Press("Lesson - 1");
		Assert.True(Harness.Has("\tone") && Harness.Has("\tun") && !Harness.Has("vingt et un"));
		Assert.Equal(0.4f, Find("FullBar").Rect.width / Find("EmptyBar").Rect.width, 2);
		Harness.Press("\tone");
		Assert.Contains("sound: 4", Engine.Log);
		Harness.Press("Mastered");
		Assert.True(Harness.Has("\tvingt et un") && !Harness.Has("\tone"));
		Assert.Single(Harness.Controls("Button").FindAll(d => d.Style == "m_styleMenuLable"));
		Harness.Press("Unmastered");
		Assert.True(Harness.Has("\tone"));
	}

	[Fact]
	public void AnUnlockedLessonIsDownloadedAndThenOpens()
	{
		Hub();
		Common.XPPoint = 300;
		Tap("MenuLessons");
		Harness.Press("Lesson - 2", 0.2f);
		Assert.True(Harness.Has("Downloading Lesson"));
		Assert.True(Harness.Until(() => !Harness.Has("Downloading Lesson")));
		Assert.Equal(14, Directory.GetFiles(Path.Combine(Harness.Data, "lesson2", "images"), "*.png").Length);
		Harness.Press("Lesson - 2");
		Assert.True(Harness.Has("Unmastered") && Harness.Has("\tMonday") && Harness.Has("\tlundi"));
	}

	[Fact]
	public void EditProfileValidatesAndSavesOnTheServer()
	{
		string email = Hub(Harness.NewName() + "@te.example");
		Harness.Register(Harness.NewName(), email + "x", "secret");
		Entry("Edit Profile");
		Fill(1, "ab");
		Tap("m_styleTitleText", 0.5f);
		Assert.True(Harness.Has("Password is too small"));
		Fill(1, "cd");
		Fill(0, "x");
		Tap("m_styleTitleText", 0.5f);
		Assert.True(Harness.Has("Email Already Exist"));
		Fill(0, "y");
		Tap("m_styleTitleText", 0.5f);
		Assert.True(Harness.Has("Edit Successful"));
		Assert.Contains("\"id\"", Record(email + "xy", "abcd"));
		Assert.Equal(email + "xy", PlayerPrefs.GetString("Email"));
		Fill(0, "!");
		Tap("m_styleTitleText", 0.5f);
		Assert.True(Harness.Has("Enter Valid E-Mail"));
		Fill(0, new string('\b', 40));
		Tap("m_styleTitleText", 0.5f);
		Assert.True(Harness.Has("Enter Email Address"));
	}

	[Fact]
	public void ProfileShowsStatsAndYourSkillTheBpi()
	{
		Hub();
		string other = Harness.Register(Harness.NewName(), Harness.NewName() + "@test.example", "secret").Split('"')[3];
		Play(PlayerPrefs.GetInt("PlayerUserID").ToString(), "wordrecall", 80);
		Play(other, "wordrecall", 40);
		Common.Lesson1[0, 0] = 10;
		Entry("Profile & Stats");
		Assert.True(Harness.Has("Tess"));
		Assert.Equal(new[] { "1", "1", "1", "0" }, Harness.Controls("Label").FindAll(d => d.Style == "m_styleMasterTab").ConvertAll(d => d.Text));
		Tap("m_styleYourSkill", 2);
		Assert.True(Harness.Has("Your BPI") && Harness.Has(" 80") && Harness.Has(" 20"));
		// The global figures take in every test's plays, so they are read from the server's own answer.
		string scores = Harness.Get("http://www.lessonserver.example:8080/Brutal/resources/langscores?idenc=" + Common.Getidenc() + "&language=French");
		Harness.Press("Global BPI");
		foreach (string key in new[] { "gwordrecall", "glpi" })
			Assert.True(Harness.Has(" " + scores.Split("\"" + key + "\":\"")[1].Split('-')[0]), key);
		Assert.False(Harness.Has(" 80"));
		Harness.Press("Your BPI");
		Assert.True(Harness.Has(" 80"));
	}

	[Fact]
	public void SettingsToggleAndAreSavedOnTheServer()
	{
		string email = Hub();
		Entry("Settings");
		Harness.Click(Harness.Controls("Button")[1].Rect);
		Assert.Equal(0, GameObject.Find("BackMusic").GetComponent<AudioSource>().volume);
		Harness.Click(Harness.Controls("Button")[2].Rect);
		Assert.Equal(2, Harness.Controls("Texture").FindAll(d => d.Texture == "Off").Count);
		Tap("m_styleMenuButton", 2);
		Assert.True(Harness.Has("Logout"));
		Assert.Contains("\"choices\":\"nn\"", Record(email, "secret"));
	}

	[Fact]
	public void LogoutClearsTheUserAndReturnsToLogin()
	{
		Hub();
		Entry("Logout");
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Equal(-1, PlayerPrefs.GetInt("PlayerUserID"));
		Assert.Equal("", PlayerPrefs.GetString("Email"));
		Hub();
		Assert.True(Find("Wizard").Rect.x < 100);
	}

	[Fact]
	public void AdsNeverLoadAndTheHubKeepsWorking()
	{
		Hub();
		int fails = Engine.Log.FindAll(l => l.Contains("HandleFailedToReceiveAd")).Count;
		Assert.True(fails > 0 && Engine.Log.Exists(l => l.Contains("HandleInterstitialFailedToLoad")));
		Harness.Run(16);
		Assert.True(Engine.Log.FindAll(l => l.Contains("HandleFailedToReceiveAd")).Count > fails);
		Tap("Balloon", 0.2f);
		Assert.Contains("Interstitial is not ready yet.", Engine.Log);
		Assert.Equal("Ballon", Application.loadedLevelName);
	}
}
