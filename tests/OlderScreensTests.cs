// The older screens (Menu, Test, Master, Loading, DataDownloader, AutoDownloader, Wizerd, Ladder) driven
// from their scenes, and the public calls no scene makes, each through its own class on a bare stage.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the older scenes through the harness and checks what they show, log and save. It also
/// calls public methods of single components placed on an empty "Stage" scene. The constructor runs
/// before each test: it resets the harness and registers Stage as a scene holding only a main
/// camera at z = -10. Games that swap tiles are solved by Sort, which reads the tiles again after
/// every click, and their expected score is worked out from the swap count. The downloader tests
/// expect one saved picture per &lt;word&gt; element in the saved lesson XML.
/// </summary>
[Collection("game")]
public class OlderScreensTests
{
	public OlderScreensTests()
	{
		Harness.Init();
		// The MainCamera tag makes Camera.main return this camera, which the fixratio test reads.
		Engine.Scenes["Stage"] = () => { GameObject c = new GameObject("Main Camera") { tag = "MainCamera" }; c.transform.position = new Vector3(0, 0, -10); c.AddComponent<Camera>(); };
	}

	static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }
	/// <summary>
	/// The GameManager is disabled so its Update does not run; the Quest tests need only its
	/// fields, such as playLevel.
	/// </summary>
	static GameManager Manager() { GameManager m = Add<GameManager>("GameManager"); m.enabled = false; return m; }
	static bool Now(string level) { return Harness.Until(() => Application.loadedLevelName == level); }
	static List<string> Texts(string kind) { return Harness.Controls(kind).Select(d => d.Text).ToList(); }
	/// <summary>
	/// Signs in, loads Menu directly and runs 0.2 s so its buttons are drawn.
	/// </summary>
	static void SignedInMenu() { Harness.SignIn(); Engine.Load("Menu"); Harness.Run(0.2f); }

	[Fact]
	public void MenuButtonsLoadTheirScenesAndEscapeQuits()
	{
		SignedInMenu();
		// A game from here plays to its end as from the hub (answer lists and achievements unset, as at a fresh start),
		// and its score screen opens no empty achievement panel.
		PlayerPrefs.SetInt("BalloonTutorial", 1);
		StaticController.CorrectList = StaticController.IncorrectList = null;
		Common.AchievementName = null;
		Harness.Press("Ballon");
		// Ballon is left to play out by itself, with 130 s as the limit for reaching ScoreScene.
		Assert.True(Harness.Until(() => Application.loadedLevelName == "ScoreScene", 130));
		Harness.Run(2);
		Assert.False(Harness.Has("You Achieved below Achievements"));
		Engine.Load("Menu");
		Harness.Run(0.2f);
		// The Current / Mastered button loads the Master scene; every other label loads the scene
		// of the same name.
		string[] games = { "Test", "Current / Mastered", "Ballon", "Grid", "Wizard2", "Ladder2", "Lemming", "HotAirBalloon", "Dynamite", "Kite" };
		List<string> escaped = new List<string>();
		foreach (string g in games)
		{
			Harness.Press(g, 2);
			Assert.Equal(g.StartsWith("Current") ? "Master" : g, Application.loadedLevelName);
			// Escape is tried in each scene. Scenes where it returns to Menu are recorded, and the
			// rest are left by loading Menu directly.
			Engine.Key(KeyCode.Escape);
			Harness.Run(0.2f);
			if (Application.loadedLevelName == "Menu")
				escaped.Add(g);
			else
				Engine.Load("Menu");
			Harness.Run(0.2f);
		}
		// Only Ballon and Grid go back to Menu on Escape.
		Assert.Equal(new[] { "Ballon", "Grid" }, escaped);
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
		// Escape on Menu itself sets Engine.Quit.
		Engine.Key(KeyCode.Escape);
		Harness.Run(0.1f);
		Assert.True(Engine.Quit);
	}

	// Grid from here runs the hub's 120 s (a fresh app's GridTime is 0).
	[Fact]
	public void MenuGridRunsItsFullTime()
	{
		SignedInMenu();
		Common.GridTime = 0;
		Harness.Press("Grid", 5);
		// After 5 s, a countdown still above 100 shows that the full time was used and not the 0
		// held in GridTime.
		Assert.True(Application.loadedLevelName == "Grid" && Harness.Countdown().value > 100);
	}

	[Fact]
	public void TestListsTheWordsAndATapPlaysOne()
	{
		SignedInMenu();
		Harness.Press("Test");
		// Each word is listed as its English text, then its French text.
		Assert.Equal(new[] { "one", "un", "two", "deux" }, Texts("Label").Take(4));
		Assert.Equal("4", Harness.Controls("Texture")[0].Texture);
		// Button 2 plays sound 5, the sound ScoreSceneTests also hears for "two".
		Harness.Click(Harness.Controls("Button")[2].Rect);
		Assert.Contains("sound: 5", Engine.Log);
		Harness.Press("Menu");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void MasterShowsCountsAndSwitchesToMastered()
	{
		SignedInMenu();
		// The score screen's counts (right less wrong answers); 10 or more is mastered.
		Common.Lesson1[0, 0] = 3;
		Common.Lesson1[1, 0] = 12;
		Common.Lesson1[1, 1] = 1;
		Harness.Press("Current / Mastered");
		Assert.Equal(new[] { "one", "un", "3", "two", "deux", "11" }, Texts("Label").Take(6));
		Harness.Press("Current");
		Assert.Equal(new[] { "two", "deux", "10" }, Texts("Label"));
		Harness.Press("Master");
		Assert.Equal("one", Texts("Label")[0]);
		Harness.Press("Menu");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingCyclesDotsAndCloudsThenMenu()
	{
		Harness.Start("Loading");
		HashSet<string> dots = new HashSet<string>();
		// The dots cycle in the scene's single GUIText. Sixty engine steps are sampled so that all
		// four states are seen.
		GUIText text = (GUIText)UnityEngine.Object.FindObjectOfType(typeof(GUIText));
		for (int i = 0; i < 60; i++, Engine.Step())
			dots.Add(text.text);
		Assert.Superset(new HashSet<string> { "LOADING", "LOADING .", "LOADING . .", "LOADING . . ." }, dots);
		CloudMover cloud = (CloudMover)UnityEngine.Object.FindObjectOfType(typeof(CloudMover));
		float x = cloud.transform.position.x;
		Harness.Run(0.5f);
		Assert.True(cloud.transform.position.x > x);
		Assert.True(Now("Menu"));
	}

	/// <summary>
	/// Counts &lt;word&gt; elements; the downloader tests expect this many pictures per lesson.
	/// </summary>
	static int Words(string xml) { return XDocument.Load(xml).Descendants("word").Count(); }

	[Fact]
	public void DataDownloaderFetchesTickedLessonsThenSkipsThem()
	{
		Harness.Start("DataDownloader");
		// Pressing a lesson ticks it, and three are ticked before Download.
		foreach (string l in new[] { "Lesson 4", "Lesson 5", "Lesson 6" })
			Harness.Press(l, 0.1f);
		Harness.Press("Download", 0);
		List<float> bar = new List<float>();
		// The progress-bar text is collected on every poll until Menu loads, so the list records
		// the bar's whole run.
		Assert.True(Harness.Until(() => { bar.AddRange(Harness.Controls("ProgressBar").Select(d => float.Parse(d.Text))); return Application.loadedLevelName == "Menu"; }));
		// A value strictly between 0 and 100 proves partial progress was shown, and the last value
		// seen is 100.
		Assert.Contains(bar, v => v > 0 && v < 100);
		Assert.Equal(100, bar.Last());
		for (int n = 4; n <= 6; n++)
			Assert.Equal(Words(Harness.Data + "/lesson" + n + "/lesson" + n + ".xml"), Directory.GetFiles(Harness.Data + "/lesson" + n + "/images").Length);
		// LessonNum is saved as "4", the first of the ticked lessons.
		Assert.Equal("4", PlayerPrefs.GetString("LessonNum"));
		Engine.Load("DataDownloader");
		Harness.Run(0.2f);
		// Lesson 5 is already on disk, so ticking it and downloading goes to Menu within 0.1 s.
		Harness.Press("Lesson 5", 0.1f);
		Harness.Press("Download", 0.1f);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	// DownloadLesson by name: a lesson file or picture that fails is not saved; each picture is fetched once.
	[Fact]
	public void DataDownloaderFetchesALessonByName()
	{
		Harness.Start("DataDownloader");
		// SendMessage calls DownloadLesson by name on the Downloader object, with lessons 7 and 4
		// queued.
		GameObject.Find("Downloader").SendMessage("DownloadLesson", "7");
		GameObject.Find("Downloader").SendMessage("DownloadLesson", "4");
		Harness.Run(1);
		// Going offline after 1 s cuts lesson 4's pictures short.
		Harness.Offline();
		Assert.True(Now("Menu"));
		Assert.False(File.Exists(Harness.Data + "/lesson7/lesson7.xml"));
		Assert.Empty(Directory.GetFiles(Harness.Data + "/lesson4/images"));
		// A second run while online saves one picture per word.
		Harness.Start("DataDownloader");
		GameObject.Find("Downloader").SendMessage("DownloadLesson", "4");
		Assert.True(Now("Menu"));
		Assert.Equal(Words(Harness.Data + "/lesson4/lesson4.xml"), Directory.GetFiles(Harness.Data + "/lesson4/images").Length);
	}

	[Fact]
	public void AutoDownloaderSavesLessons4To6()
	{
		Harness.Start("AutoDownloader");
		// Waits for the first "Image File!" log line, then runs one more second before checking
		// the files.
		Assert.True(Harness.Until(() => Engine.Log.Contains("Image File!")));
		Harness.Run(1);
		for (int n = 4; n <= 6; n++)
		{
			// AutoDownloader uses a flat layout: lessonN.xml at the data root, with audios/N and
			// images/N folders. Each folder must hold one non-empty file per word.
			int words = Words(Harness.Data + "/lesson" + n + ".xml");
			Assert.True(words > 3);
			Assert.All(new[] { "/audios/", "/images/" }, d => Assert.Equal(words, Directory.GetFiles(Harness.Data + d + n).Count(f => new FileInfo(f).Length > 0)));
		}
	}

	// A lesson file left incomplete by an earlier run does not stop the other lessons' files.
	[Fact]
	public void AutoDownloaderGetsPastAnIncompleteLesson()
	{
		// The callback writes a cut-off lesson 4 before the scene starts.
		Harness.Start("AutoDownloader", () => File.WriteAllText(Harness.Data + "/lesson4.xml", "<lesson><word><id>3</id>"));
		Assert.True(Harness.Until(() => Engine.Log.Contains("Image File!")));
		Harness.Run(1);
		Assert.Equal(Words(Harness.Data + "/lesson6.xml"), Directory.GetFiles(Harness.Data + "/images/6").Length);
	}

	// lessonN.xml of Resources: English and French text (and id) to the word's id.
	static Dictionary<string, string> Ids(string lesson)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		foreach (XElement w in XDocument.Parse(Resources.Load<TextAsset>(lesson).text).Descendants("word"))
			d[(string)w.Element("englishtext")] = d[(string)w.Element("frenchtext")] = d[(string)w.Element("id")] = (string)w.Element("id");
		return d;
	}

	// Brings a row of tiles into the target order by pressing tile j (swaps it with tile j-1); returns the swaps.
	static int Sort(Func<List<GUI.Drawn>> row, Func<GUI.Drawn, string> key, List<string> target)
	{
		int swaps = 0;
		for (int k = 0; k < target.Count; k++)
			for (int j = row().FindIndex(d => key(d) == target[k]); j > k; j--, swaps++)
				Harness.Click(row()[j].Rect, 0.1f);
		return swaps;
	}

	static List<GUI.Drawn> Tiles(string level, Func<GUI.Drawn, bool> where, Func<GUI.Drawn, float> order)
	{
		// Returns an empty list once the scene has left, so FindIndex gives -1 and Sort's loops
		// stop.
		if (Application.loadedLevelName != level)
			return new List<GUI.Drawn>();
		// Only buttons with text or a texture count as tiles. order sets the row order: x across a
		// row, y down a column.
		return Harness.Controls("Button").Where(d => (d.Text != "" || d.Texture != null) && where(d)).OrderBy(order).ToList();
	}

	[Fact]
	public void WizerdSwapsCostPointsAndMatchingLoadsScoreScene()
	{
		Harness.Start("Wizerd");
		Dictionary<string, string> ids = Ids("lesson5");
		List<string> sounds = new List<string>();
		// The buttons below y 560 play sounds. The names logged, in click order, become the order
		// every row is sorted into.
		foreach (GUI.Drawn b in Harness.Controls("Button").Where(d => d.Rect.y > 560))
		{
			Harness.Click(b.Rect, 0.1f);
			sounds.Add(Engine.Log.Last().Replace("sound: ", ""));
		}
		float[] rows = Tiles("Wizerd", d => true, d => 0).Select(d => d.Rect.y).Distinct().OrderBy(y => y).ToArray();
		Func<List<GUI.Drawn>> english = () => Tiles("Wizerd", d => d.Rect.y == rows[0], d => d.Rect.x);
		// Swapping English tiles 0 and 1 costs 5 of the 200 points, leaving 195.
		Harness.Click(english()[1].Rect, 0.1f);
		Assert.True(Harness.Has("Score : 195"));
		int swaps = 1;
		foreach (float y in rows)
			swaps += Sort(() => Tiles("Wizerd", d => d.Rect.y == y, d => d.Rect.x), d => d.Text != "" ? ids[d.Text] : d.Texture, sounds);
		Assert.True(Now("ScoreScene"));
		// The score is 200 less 5 per swap; for example, 10 swaps leave 150.
		Assert.Equal(200 - 5 * swaps, StaticController.score);
		Assert.Equal("Wizerd", StaticController.previousLevel);
	}

	[Fact]
	public void LadderSwapsCostPointsAndMatchingLoadsScoreScene()
	{
		// Start is repeated until the Ladder scene is actually the one loaded.
		do
			Harness.Start("Ladder");
		while (Application.loadedLevelName != "Ladder");
		Dictionary<string, string> ids = Ids("lesson6");
		// The columns are split at x 240, and each is read top to bottom.
		Func<bool, List<GUI.Drawn>> column = right => Tiles("Ladder", d => d.Rect.x > 240 == right, d => d.Rect.y);
		// Line breaks inside a tile's text are removed before the id is looked up.
		Func<GUI.Drawn, string> id = d => ids[d.Text.Replace("\n", "")];
		Harness.Click(column(true)[1].Rect, 0.1f);
		// One swap costs 10 of 100, leaving 90, which is either shown on screen or already in the
		// score.
		Assert.True(Harness.Has("Score : 90") || StaticController.score == 90);
		// The right column is sorted into the left column's id order.
		int swaps = 1 + Sort(() => column(true), id, column(false).Select(id).ToList());
		Assert.True(Now("ScoreScene"));
		// The score stops at 0: 100 less 10 per swap, so 10 or more swaps give 0.
		Assert.Equal(Math.Max(0, 100 - 10 * swaps), StaticController.score);
	}

	// A lesson with more English entries than French ones sets the board up from the French count.
	[Fact]
	public void LadderTakesALessonWithMoreEnglishEntries()
	{
		// The resources variable is saved and pointed at a copy of lesson6 with one extra
		// English-only word, then restored after the start.
		string res = Environment.GetEnvironmentVariable("LANGGAME_RESOURCES");
		Harness.Start("Ladder", () =>
		{
			Directory.CreateDirectory(Harness.Data + "/res");
			File.WriteAllText(Harness.Data + "/res/lesson6.xml", Resources.Load<TextAsset>("lesson6").text.Replace("</lesson>", "<word><englishtext>extra</englishtext></word></lesson>"));
			Environment.SetEnvironmentVariable("LANGGAME_RESOURCES", Harness.Data + "/res");
		});
		Environment.SetEnvironmentVariable("LANGGAME_RESOURCES", res);
		Assert.DoesNotContain(Engine.Log, l => l.Contains("IndexOutOfRange"));
	}

	[Fact]
	public void QuestCompareShowsAnExpressionAndItsAnswer()
	{
		Harness.Start("Stage");
		GameManager m = Manager();
		QuestCompare q = Add<QuestCompare>("QuestCompare");
		q.txtExp = Add<GUIText>("Expression");
		for (int i = 0; i < 40; i++)
		{
			// playLevel cycles 0 to 3, so each level's problem is drawn ten times.
			m.playLevel = i % 4;
			q.SetProblem();
			// DataTable.Compute evaluates the shown expression, and the answer must match it to 3
			// decimal places.
			Assert.Equal(Convert.ToDouble(new DataTable().Compute(q.txtExp.text, null)), q.answer, 3);
		}
	}

	[Fact]
	public void QuestTimerBarShrinksWithTimeLeft()
	{
		Harness.Start("Stage");
		Manager();
		QuestTimer t = Add<QuestTimer>("QuestTimer");
		t.guiFore = Add<GUITexture>("Fore");
		t.guiFore.pixelInset = new Rect(0, 0, 200, 20);
		Harness.Run(0.1f);
		t.SetTimer();
		// The 200-wide bar is near 100 after 5 s and near 20 after 9 s, so it loses about 20 per
		// second.
		Harness.Run(5);
		Assert.InRange(t.guiFore.pixelInset.width, 98, 102);
		Harness.Run(4);
		Assert.InRange(t.guiFore.pixelInset.width, 18, 22);
	}

	[Fact]
	public void QuestAnswerSignShowsMoreOrLess()
	{
		Harness.Start("Stage");
		QuestAnswer a = Add<QuestAnswer>("QuestAnswer");
		a.guiSign = Add<GUITexture>("Sign");
		a.moreTex = new Texture2D(8, 8);
		a.lessTex = new Texture2D(8, 8);
		HashSet<bool> seen = new HashSet<bool>();
		// Forty calls are expected to give both signs, and the texture must match bSign every
		// time.
		for (int i = 0; i < 40; i++, seen.Add(a.bSign))
		{
			a.SetSign();
			Assert.Same(a.bSign ? a.moreTex : a.lessTex, a.guiSign.texture);
		}
		Assert.Equal(2, seen.Count);
	}

	[Fact]
	public void GUIScaleResetScaleScalesInsetsOnce()
	{
		Harness.Start("Stage");
		GUITexture gone = Add<GUITexture>("Gone"), tex = Add<GUITexture>("Tex");
		tex.pixelInset = new Rect(10, 20, 30, 40);
		GUIScale s = Add<GUIScale>("GUIScale");
		s.guiTexs = new GUITexture[0];
		s.baseResolution = new Vector2(240, 400);
		// With a 240 x 400 base on the 480 x 800 screen, every inset doubles: (10,20,30,40)
		// becomes (20,40,60,80). The base is then set to the screen size.
		s.resetScale();
		Assert.Equal(new Rect(20, 40, 60, 80), tex.pixelInset);
		Assert.Equal(new Vector2(480, 800), s.baseResolution);
		// A second call, with the base already equal to the screen, changes nothing.
		s.resetScale();
		Assert.Equal(new Rect(20, 40, 60, 80), tex.pixelInset);
		// A texture destroyed since it was collected is skipped; the rest still scale.
		UnityEngine.Object.Destroy(gone.gameObject);
		Harness.Run(0.1f);
		// Setting the base back to half the screen doubles the inset again, to (40,80,120,160).
		s.baseResolution = new Vector2(240, 400);
		s.resetScale();
		Assert.Equal(new Rect(40, 80, 120, 160), tex.pixelInset);
	}

	// The portrait 480 x 800 screen is taller than 1.6, so the view is letterboxed to 1.6 and centred.
	[Fact]
	public void FixratioLetterboxesTheScreenTo1Point6()
	{
		Harness.Start("Stage");
		Camera.main.gameObject.AddComponent<fixratio>();
		Harness.Run(0.1f);
		// On 480 x 800 the height-to-width ratio is 1.667. Cutting it to 1.6 leaves a height of
		// 1.6 / 1.667 = 0.96, centred with 0.02 above and below.
		Assert.Equal(new[] { 0f, 0.02f, 1f, 0.96f }, new[] { Camera.main.rect.x, Camera.main.rect.y, Camera.main.rect.width, Camera.main.rect.height }.Select(v => (float)Math.Round(v, 3)));
	}

	[Fact]
	public void MoveBallonTakesTheTouchedBalloonOneAtATime()
	{
		Harness.Start("Stage");
		BallonController b = Add<BallonController>("BallonController");
		b.enabled = false;
		GameObject touched = Add<BoxCollider>("touched").gameObject, other = Add<BoxCollider>("other").gameObject;
		other.transform.position = new Vector3(2, 3, 0);
		Engine.Press(240, 400);
		Harness.Run(0.1f);
		// Calling twice with other shows that the touched box is taken instead of the argument,
		// and only once: its scale becomes 0.22 and dragFlag is set.
		b.MoveBallon(other);
		b.MoveBallon(other);
		Assert.True(Common.dragFlag);
		Assert.Equal(0.22f, touched.transform.localScale.x, 4);
		Assert.Equal(1f, other.transform.localScale.x);
		Harness.Run(0.1f);
		// A frame later the touched box is gone and dragFlag is cleared.
		Assert.True(touched == null && !Common.dragFlag);
		// With the press away from the origin, the object passed in is the one removed.
		Engine.Press(10, 10);
		Harness.Run(0.1f);
		b.MoveBallon(other);
		Harness.Run(0.1f);
		Assert.True(other == null);
	}

	[Fact]
	public void DatabaseControllerGivesTheLessonsFrenchWords()
	{
		Harness.Start("Stage");
		Directory.CreateDirectory(Harness.Data + "/lesson4");
		File.WriteAllText(Harness.Data + "/lesson4/lesson4.xml", Harness.Get("http://lessons.example/imgsvr/lang/audio/4/lesson4.xml"));
		PlayerPrefs.SetString("LessonNum", "4");
		DatabaseController db = Add<DatabaseController>("DatabaseController");
		Harness.Run(0.1f);
		HashSet<string> seen = new HashSet<string>();
		// Three hundred random draws should cover every French word, and the set drawn must equal
		// GetFrench's list.
		for (int i = 0; i < 300; i++)
			seen.Add(db.getWord());
		Assert.Contains("janvier", seen);
		Assert.Equal(db.GetFrench().OrderBy(w => w), seen.OrderBy(w => w));
	}
}
