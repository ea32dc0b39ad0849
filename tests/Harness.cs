// Test harness: the server stand-in in-process on a free 127.0.0.1 port (reached through http_proxy), a fresh data
// folder per test, the host's scene builders, and helpers that drive the screen through the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using UnityEngine;
using iGUI;
using Xunit;

public static class Harness
{
	public static int Port;
	static string root;
	static int runs;
	static HttpClient http;

	// Once per test run: server, settings, builders.
	public static void Init([CallerFilePath] string self = "")
	{
		if (root != null)
			return;
		root = Path.Combine(Path.GetTempPath(), "langgame-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(root);
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(root, true); } catch (IOException) { } };
		string key = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
		Port = new Uri(StubServer.Start(0, Path.Combine(root, "server.json"), key).Urls.First()).Port;
		Common.keyStr = key;
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
		Environment.SetEnvironmentVariable("no_proxy", "");
		string top = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(self), ".."));
		Environment.SetEnvironmentVariable("LANGGAME_RESOURCES", Path.Combine(top, "src", "Resources"));
		Environment.SetEnvironmentVariable("LANGGAME_FB_PROFILE", Path.Combine(top, "stubs", "Engine", "Plugins", "facebook-profile.json"));
		http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy("http://127.0.0.1:" + Port), UseProxy = true });
		Host.Program.Register();
	}

	// A fresh data folder, the engine reset, `before` (e.g. saved PlayerPrefs), then the scene and half a second.
	public static void Start(string scene, Action before = null)
	{
		Init();
		string data = Path.Combine(root, "data" + ++runs);
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("LANGGAME_DATA", data);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Port);
		Engine.Reset();
		// Game keeps its window state in statics; a fresh app starts with them at their first values.
		foreach (string f in new[] { "l_boolBuy", "l_boolLessons" })
			typeof(Game).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(Game).GetField("ShowFirstLine", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		if (before != null)
			before();
		Engine.Load(scene);
		Run(0.5f);
	}

	// Cuts the game off the network until the next Start: its requests go to a closed port.
	public static void Offline() { Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:1"); }

	public static string Data { get { return Environment.GetEnvironmentVariable("LANGGAME_DATA"); } }

	public static void Run(float seconds) { Engine.Run(seconds); }

	// Frames until the condition holds (at most `seconds` of game time); true if it held.
	public static bool Until(Func<bool> done, float seconds = 10)
	{
		for (float t = 0; t < seconds && !done(); t += 1 / 30f)
			Engine.Step();
		return done();
	}

	static bool OnScreen(Rect r) { return r.center.x >= 0 && r.center.x < Screen.width && r.center.y >= 0 && r.center.y < Screen.height; }

	// Enabled on-screen controls of the last frame whose kind contains `kind`, in draw order.
	public static List<GUI.Drawn> Controls(string kind)
	{
		return GUI.LastFrame.FindAll(d => d.Enabled && OnScreen(d.Rect) && d.Kind.Contains(kind));
	}

	public static void Click(float x, float y, float seconds = 1) { Engine.Press(x, y); Run(seconds); }

	public static void Click(Rect r, float seconds = 1) { Click(r.center.x, r.center.y, seconds); }

	// Presses the first enabled on-screen control showing `text`.
	public static void Press(string text, float seconds = 1)
	{
		List<GUI.Drawn> l = GUI.LastFrame.FindAll(d => d.Enabled && OnScreen(d.Rect) && d.Text != null && d.Text.Contains(text));
		Assert.True(l.Count > 0, "no enabled control showing \"" + text + "\"");
		Click(l[0].Rect, seconds);
	}

	public static void Type(string text) { Engine.Type(text); Run(0.2f); }

	public static void Fill(int field, string text) { Click(Controls("Field")[field].Rect, 0.2f); Type(text); }

	// The first enabled on-screen button drawn with style or texture `name`, else such a texture; null if none.
	public static GUI.Drawn Find(string name)
	{
		return Controls("Button").Find(d => d.Style == name || d.Texture == name) ?? Controls("Texture").Find(d => d.Texture == name);
	}

	public static void Tap(string name, float seconds = 1)
	{
		GUI.Drawn d = Find(name);
		Assert.True(d != null, "no " + name);
		Click(d.Rect, seconds);
	}

	// A world object's place in GUI pixels, and a press there.
	public static Vector2 At(Transform t) { Vector3 p = Camera.main.WorldToScreenPoint(t.position); return new Vector2(p.x, Screen.height - p.y); }

	public static void Tap(Transform t) { Vector2 p = At(t); Click(p.x, p.y, 0.2f); }

	// Drags `a` onto `b`, then frames until `settled`.
	public static void Drag(Transform a, Transform b, Func<bool> settled)
	{
		Vector2 p = At(a), q = At(b);
		Engine.Drag(p.x, p.y, q.x, q.y);
		Run(0.5f);
		Assert.True(Until(settled));
	}

	// Any on-screen control, TextMesh or GUIText showing `text`.
	public static bool Has(string text)
	{
		if (GUI.LastFrame.Exists(d => OnScreen(d.Rect) && d.Text != null && d.Text.Contains(text)))
			return true;
		foreach (TextMesh t in (TextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
			if (t.text != null && t.text.Contains(text))
				return true;
		foreach (GUIText t in (GUIText[])UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
			if (t.text != null && t.text.Contains(text))
				return true;
		return false;
	}

	// A GET to the server stand-in as the game would send it (host names go through the proxy).
	public static string Get(string url) { Init(); return http.GetStringAsync(url).Result; }

	static int users;
	public static string NewName() { return "u" + ++users + "x" + DateTime.UtcNow.Ticks / 10000 % 1000000; }

	// Registers a user at the server; returns its reply.
	public static string Register(string user, string email, string password)
	{
		return Get("http://www.api-host.example:8080/Brutal/resources/langreg2?username=" + user + "&email=" + WWW.EscapeURL(email) + "&name=Tess&password=" + password
			+ "&operatingSystem=test&processorType=test&deviceType=Handheld&deviceName=test&deviceModel=test&isFacebook=n&isGuest=n&language=French");
	}

	// Saved login details as the Login scene keeps them.
	public static void Save(string email, string password)
	{
		PlayerPrefs.SetInt("PlayerUserID", 0);
		PlayerPrefs.SetString("Email", email);
		PlayerPrefs.SetString("Password", password);
		PlayerPrefs.Save();
	}

	// A fresh user registered at the server with password "secret"; returns the e-mail (its user name before the @).
	public static string NewUser()
	{
		string user = NewName();
		Register(user, user + "@t.example", "secret");
		return user + "@t.example";
	}

	// Signed in by the Login scene's auto-login with saved details (a fresh user's unless given), ending in Game;
	// returns the e-mail.
	public static string SignIn(string email = null)
	{
		email = email ?? NewUser();
		Start("Login", () => Save(email, "secret"));
		Assert.True(Until(() => Application.loadedLevelName == "Game"), "auto-login did not reach Game");
		Run(1);
		return email;
	}

	// Signed in as a new user, past the hub's three tutorial pages; returns the e-mail.
	public static string Hub()
	{
		string email = SignIn();
		Assert.True(Until(() => Find("Tutorial1") != null));
		for (int i = 1; i <= 3; i++)
			Tap("Tutorial" + i, 0.2f);
		return email;
	}

	// A hub menu entry by its label (whose button covers the left half), opening the menu first if it is closed.
	public static void Menu(string entry)
	{
		if (!Has("Logout"))
			Tap("m_styleMenuButton");
		Rect l = Controls("Label").Find(d => d.Text == entry).Rect;
		Click(l.x + 20, l.center.y, 2);
	}

	// Signed in at `level` (tutorial seen), `lesson` downloaded from the hub's lesson list (scrolled by a drag so that
	// lesson 6 shows; the download makes it the current lesson), the game's icon pressed in the hub and its first-run
	// help (which `pauses` the game) closed by a tap.
	public static T Enter<T>(string icon, string scene, int level, int lesson, bool pauses = false) where T : UnityEngine.Object
	{
		SignIn();
		PlayerPrefs.SetInt("Tutorial", 1);
		Common.XPPoint = (level - 1) * Constants.XPLevel;
		Engine.Load("Game");
		Run(1);
		Menu("Lessons");
		Engine.Drag(240, 700, 240, 500);
		Run(1);
		Press("Lesson - " + lesson);
		Assert.True(Until(() => Find("m_styleMenuButton") != null, 20));
		Menu("Games");
		Tap(icon);
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.True(!pauses || Time.timeScale == 0, "the help does not pause");
		Click(240, 700, 2);
		Assert.Equal(1f, Time.timeScale);
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	public static iGUICountdown Countdown() { return (iGUICountdown)UnityEngine.Object.FindObjectOfType(typeof(iGUICountdown)); }

	// A game's end: ScoreScene loaded with the score.
	public static void End(int score)
	{
		Assert.True(Until(() => Application.loadedLevelName == "ScoreScene", 150));
		Assert.Equal(score, StaticController.score);
	}
}
