// The Game scene's jobs, each from a fresh sign-in (level 1, unpaid). Buttons without text are taken by
// their style or texture name (see GameBuilder); menu entries by their label, whose button covers the left half.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test class in the "game" collection shares the one in-process server and the game's static
/// state (Common, Engine, PlayerPrefs), and xUnit runs tests of a collection one after another, so
/// no two tests drive the engine at once.
/// </summary>
[Collection("game")]
public class GameTests
{
	/// <summary>
	/// Signs in at the server directly and returns its raw answer: the full user record, or
	/// {"result":"login details invalid"} when the e-mail (matched case-insensitively) and password
	/// do not match.
	/// </summary>
	static string Record(string email, string password)
	{
		return Harness.Get("http://www.api-host.example:8080/Brutal/resources/langlogin?email=" + WWW.EscapeURL(email) + "&password=" + password + "&language=French");
	}

	/// <summary>
	/// Records one play for user `id`; `category` must be one of the server's skill names for the
	/// score to count in the BPI. Common.GetEncryped can produce an idenc the server decrypts only
	/// because Harness.Init gave Common.keyStr the server's key. The server also sets the user's XP
	/// to this play's xp of 1.
	/// </summary>
	static void Play(string id, string category, int score)
	{
		Harness.Get("http://www.langgame.example:8080/service/resources/langplay?idenc=" + Common.GetEncryped(id) + "&category=" + category
			+ "&gameid=1&score=" + score + "&lesson=1&xp=1&language=French&results=");
	}

	[Fact]
	public void SelectGameLoadsWizardOrOpensTheUnlockWindowWhereBuyingAnswersUnpaid()
	{
		Harness.Hub();
		// Required levels are 4, 8, 12, 16, 20 and 24, from (i + 1) * 4; a fresh sign-in is level
		// 1, so each of these games opens its lock window instead of loading.
		string[] games = { "Ladder", "Kite", "Dynamite", "Grid", "Lemmings", "HotAirBalloon" };
		for (int i = 0; i < games.Length; i++)
		{
			Harness.Tap(games[i]);
			Assert.True(Harness.Has("You Need to reach <color=red>LEVEL " + (i + 1) * 4 + "<"), games[i]);
			Harness.Tap("CloseButton");
			Assert.NotNull(Harness.Find(games[i]));
		}
		Harness.Tap("Unlock");
		Assert.True(Harness.Has("Unlock Full Access") && !Harness.Has("LEVEL"));
		// Neither purchase button changes the paid flag, so the unlock window stays open.
		Harness.Tap("Buy1");
		Harness.Tap("BuyAll");
		Assert.False(Common.IsPaid);
		Assert.True(Harness.Has("Unlock Full Access"));
		Harness.Tap("CloseButton");
		Harness.Tap("MoreGames");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Chartboost"));
		Assert.NotNull(Harness.Find("MoreGames"));
		// Wizard has no level lock in this list and loads its scene directly.
		Harness.Tap("Wizard", 0.2f);
		Assert.Equal("Wizard2", Application.loadedLevelName);
	}

	[Fact]
	public void TutorialShowsThreePagesOnce()
	{
		Harness.SignIn();
		Assert.True(Harness.Until(() => Harness.Find("Tutorial1") != null));
		Assert.Null(Harness.Find("Wizard"));
		Harness.Tap("Tutorial1", 0.2f);
		Harness.Tap("Tutorial2", 0.2f);
		Harness.Tap("Tutorial3", 0.2f);
		Assert.NotNull(Harness.Find("Wizard"));
		// Reloading Game in the same run must not show the tutorial again.
		Engine.Load("Game");
		Harness.Run(2);
		Assert.Null(Harness.Find("Tutorial1"));
		Assert.NotNull(Harness.Find("Wizard"));
	}

	[Fact]
	public void MenuOpensClosesAndReachesItsScreens()
	{
		Harness.Hub();
		Harness.Tap("m_styleMenuButton");
		// The menu counts as open while "Logout" shows, and the hub's Wizard button is then
		// hidden.
		Assert.True(Harness.Has("Logout") && Harness.Find("Wizard") == null);
		Harness.Menu("Games");
		Assert.True(!Harness.Has("Logout") && Harness.Find("Wizard") != null);
		string[] entries = { "Lessons", "Edit Profile", "Profile & Stats", "Settings" }, marks = { "LessonBar", "EditProfilePad", "Stats", "SettingPanel" };
		for (int i = 0; i < entries.Length; i++)
		{
			Harness.Menu(entries[i]);
			Assert.True(Harness.Find(marks[i]) != null && !Harness.Has("Logout"), entries[i]);
			// From each screen the menu button leads back to the open menu.
			Harness.Tap("m_styleMenuButton", 2);
			Assert.True(Harness.Has("Logout"), "back from " + entries[i]);
		}
	}

	[Fact]
	public void LessonsShowTheLevelLockAndLessonOnesWordLists()
	{
		Harness.Hub();
		// Row 0 gets a count of 4 and row 20 a count of 10 before the list opens; the test expects
		// 10 to list row 20 ("vingt et un") under Mastered and the first word's bar at 0.4 of its
		// full width.
		Common.Lesson1[0, 0] = 4;
		Common.Lesson1[20, 0] = 10;
		Harness.Tap("MenuLessons");
		Assert.True(Harness.Has("Lesson - 5") && Harness.Has("Numbers"));
		Harness.Press("Lesson - 2");
		Assert.True(Harness.Has("LEVEL 2<"));
		Harness.Tap("CloseButton");
		Harness.Press("Unlock All Games & Lessons");
		Assert.True(Harness.Has("Unlock Full Access") && !Harness.Has("LEVEL"));
		Harness.Tap("CloseButton");
		Harness.Press("Lesson - 1");
		Assert.True(Harness.Has("\tone") && Harness.Has("\tun") && !Harness.Has("vingt et un"));
		Assert.Equal(0.4f, Harness.Find("FullBar").Rect.width / Harness.Find("EmptyBar").Rect.width, 2);
		Harness.Press("\tone");
		Assert.Contains("sound: 4", Engine.Log);
		Harness.Press("Mastered");
		Assert.True(Harness.Has("\tvingt et un") && !Harness.Has("\tone"));
		// The mastered view draws exactly one button with this style.
		Assert.Single(Harness.Controls("Button").FindAll(d => d.Style == "m_styleMenuLable"));
		Harness.Press("Unmastered");
		Assert.True(Harness.Has("\tone"));
	}

	[Fact]
	public void AnUnlockedLessonIsDownloadedAndThenOpens()
	{
		Harness.Hub();
		// Enough XP that lesson 2 downloads instead of showing its level lock.
		Common.XPPoint = 300;
		// An unfinished download left lesson 2's folder without pictures: the list offers it for download again.
		Directory.CreateDirectory(Path.Combine(Harness.Data, "lesson2", "images"));
		Harness.Tap("MenuLessons");
		Harness.Press("Lesson - 2", 0.2f);
		Assert.True(Harness.Has("Downloading Lesson"));
		Assert.True(Harness.Until(() => !Harness.Has("Downloading Lesson")));
		// Every picture is fetched although the folder existed.
		Assert.Equal(14, Directory.GetFiles(Path.Combine(Harness.Data, "lesson2", "images"), "*.png").Length);
		Harness.Press("Lesson - 2");
		Assert.True(Harness.Has("Unmastered") && Harness.Has("\tMonday") && Harness.Has("\tlundi"));
	}

	// A download cut off midway saves no empty picture, and a lesson file that fails is not saved, so both are fetched again.
	[Fact]
	public void ACutOffLessonDownloadSavesNoBrokenFiles()
	{
		Harness.Hub();
		Common.XPPoint = 600;
		Harness.Tap("MenuLessons");
		// Zero seconds after the press, so the download is caught while it runs.
		Harness.Press("Lesson - 2", 0);
		string images = Path.Combine(Harness.Data, "lesson2", "images");
		Assert.True(Harness.Until(() => Directory.Exists(images) && Directory.GetFiles(images).Length >= 5));
		// Requests now go to a closed port, so the rest of the download fails.
		Harness.Offline();
		Assert.True(Harness.Until(() => !Harness.Has("Downloading Lesson")));
		// Some pictures arrived before the cut and not all 14 of them.
		Assert.InRange(Directory.GetFiles(images).Length, 5, 13);
		Assert.All(Directory.GetFiles(images), f => Assert.True(new FileInfo(f).Length > 0));
		Harness.Press("Lesson - 3");
		Assert.False(File.Exists(Path.Combine(Harness.Data, "lesson3", "lesson3.xml")));
	}

	[Fact]
	public void EditProfileValidatesAndSavesOnTheServer()
	{
		// A second user holding email + "x" lets the edit below hit the server's e-mail clash.
		string email = Harness.Hub();
		Harness.Register(Harness.NewName(), email + "x", "secret");
		Harness.Menu("Edit Profile");
		// Fill appends to the field: "ab" then "cd" make the password "abcd", and "x" then "y"
		// turn the e-mail into email + "xy".
		Harness.Fill(1, "ab");
		// The save control has no text and is found by its style.
		Harness.Tap("m_styleTitleText", 0.5f);
		Assert.True(Harness.Has("Password is too small"));
		Harness.Fill(1, "cd");
		Harness.Fill(0, "x");
		Harness.Tap("m_styleTitleText", 0.5f);
		Assert.True(Harness.Has("Email Already Exist"));
		Harness.Fill(0, "y");
		Harness.Tap("m_styleTitleText", 0.5f);
		Assert.True(Harness.Has("Edit Successful"));
		// Only the new e-mail with the new password signs in.
		Assert.Contains("\"id\"", Record(email + "xy", "abcd"));
		Assert.Equal(email + "xy", PlayerPrefs.GetString("Email"));
		Harness.Fill(0, "!");
		Harness.Tap("m_styleTitleText", 0.5f);
		Assert.True(Harness.Has("Enter Valid E-Mail"));
		// Forty backspaces empty the e-mail field.
		Harness.Fill(0, new string('\b', 40));
		Harness.Tap("m_styleTitleText", 0.5f);
		Assert.True(Harness.Has("Enter Email Address"));
	}

	[Fact]
	public void ProfileShowsStatsAndYourSkillTheBpi()
	{
		Harness.Hub();
		// The register reply is {"id":"N"}; split on '"' it gives {, id, :, N, }, so index 3 is
		// the new user's id.
		string other = Harness.Register(Harness.NewName(), Harness.NewName() + "@test.example", "secret").Split('"')[3];
		// This user's only play is wordrecall 80, so the server's Scores give wordrecall 80 and
		// lpi (80 + 0 + 0 + 0) / 4 = 20, the " 80" and " 20" asserted below.
		Play(PlayerPrefs.GetInt("PlayerUserID").ToString(), "wordrecall", 80);
		Play(other, "wordrecall", 40);
		Common.Lesson1[0, 0] = 10;
		Harness.Menu("Profile & Stats");
		Assert.True(Harness.Has("Tess"));
		Assert.Equal(new[] { "1", "1", "1", "0" }, Harness.Controls("Label").FindAll(d => d.Style == "m_styleMasterTab").ConvertAll(d => d.Text));
		Harness.Tap("m_styleYourSkill", 2);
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
		string email = Harness.Hub();
		Harness.Menu("Settings");
		// The second and third enabled buttons are the two setting toggles; turning off the first
		// mutes the BackMusic source.
		Harness.Click(Harness.Controls("Button")[1].Rect);
		Assert.Equal(0, GameObject.Find("BackMusic").GetComponent<AudioSource>().volume);
		Harness.Click(Harness.Controls("Button")[2].Rect);
		Assert.Equal(2, Harness.Controls("Texture").FindAll(d => d.Texture == "Off").Count);
		Harness.Tap("m_styleMenuButton", 2);
		Assert.True(Harness.Has("Logout"));
		// The server keeps the sound query as choices, so both toggles off reads back as "nn".
		Assert.Contains("\"choices\":\"nn\"", Record(email, "secret"));
	}

	[Fact]
	public void LogoutClearsTheUserAndReturnsToLogin()
	{
		Harness.Hub();
		Harness.Menu("Logout");
		Assert.Equal("Login", Application.loadedLevelName);
		// Logout clears the saved user id to -1 and the e-mail to empty.
		Assert.Equal(-1, PlayerPrefs.GetInt("PlayerUserID"));
		Assert.Equal("", PlayerPrefs.GetString("Email"));
		Harness.Hub();
		// After a new sign-in the games list starts again with Wizard near the left edge.
		Assert.True(Harness.Find("Wizard").Rect.x < 100);
	}

	[Fact]
	public void AdsNeverLoadAndTheHubKeepsWorking()
	{
		Harness.Hub();
		// No ad loads through the stub proxy; each failed banner request is logged, and more
		// failures appearing within 20 s show the requests repeat.
		int fails = Engine.Log.FindAll(l => l.Contains("HandleFailedToReceiveAd")).Count;
		Assert.True(fails > 0 && Engine.Log.Exists(l => l.Contains("HandleInterstitialFailedToLoad")));
		Assert.True(Harness.Until(() => Engine.Log.FindAll(l => l.Contains("HandleFailedToReceiveAd")).Count > fails, 20));
		Harness.Tap("Balloon", 0.2f);
		// With no interstitial ready, the game loads its scene anyway.
		Assert.Contains("Interstitial is not ready yet.", Engine.Log);
		Assert.Equal("Ballon", Application.loadedLevelName);
	}
}
