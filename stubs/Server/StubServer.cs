// Stand-in of the game's web server: one process on 127.0.0.1 that the game reaches as its HTTP proxy, so it
// answers by path for every host name. It serves the sign-in, register, profile, settings, score, play, premium
// and lesson calls of src/ in the formats the scripts parse (Login.CallLogin/CallRegister, Common.ParseAPI,
// Game.MyBPI/GlobleBPI, Game.CallEditProfile, Common.ReadXML and the lesson downloaders).
using System.Net;
using System.Security.Cryptography;
using System.Text;

public static class StubServer
{
	// Score keys of the langscores answer, by the categories the games send with a play; lpi is the mean of the four.
	static readonly string[] Skills = { "wordrecall", "spelling", "speed", "perception", "lpi" };
	// The user record's keys for the same five scores.
	static readonly string[] RecordSkills = { "memory", "spelling", "verbal", "image", "lpi" };
	// Record keys game1..game8 by the game id a play sends, paired as in ScoreSceneController.GetGameArray.
	static readonly int[] GameIds = { 2, 5, 6, 8, 4, 3, 7, 1 };
	static readonly byte[] IV = { 1, 2, 3, 4, 5, 6, 6, 5, 4, 3, 2, 1, 7, 7, 7, 7 };

	// Starts listening on 127.0.0.1:port (0 picks a free port, see app.Urls); dataFile keeps users and plays;
	// key is the base64 key of Common.keyStr.
	public static WebApplication Start(int port, string dataFile, string key)
	{
		byte[] aesKey = Convert.FromBase64String(key)[..32];
		Store store = Store.Load(dataFile);
		Dictionary<int, string[][]> lessons = ReadLessons();
		byte[] png = Embedded("blank.png");
		// One silent MPEG-1 Layer III frame (128 kbit/s, 44.1 kHz, mono): the header, then zeros.
		byte[] mp3 = new byte[417];
		new byte[] { 0xFF, 0xFB, 0x90, 0xC0 }.CopyTo(mp3, 0);

		WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
		builder.Logging.ClearProviders();
		builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
		WebApplication app = builder.Build();

		// The user whose id Common.Getidenc encrypted: the inverse of Common.ConvertFun, then AES-256-CBC.
		User Who(Func<string, string> q)
		{
			byte[] data = Convert.FromBase64String(q("idenc").Replace('-', '/').Replace('_', '+').Replace('.', '='));
			using Aes aes = Aes.Create();
			aes.Key = aesKey;
			string id = Encoding.UTF8.GetString(aes.DecryptCbc(data, IV));
			return store.Users.Find(u => u.Id.ToString() == id) ?? throw new FormatException("unknown user " + id);
		}
		void Api(string path, Func<Func<string, string>, string> answer) => app.MapGet(path, (HttpContext c) =>
		{
			lock (store)
			{
				try
				{
					return Results.Text(answer(n => c.Request.Query[n].ToString()), "application/json; charset=utf-8");
				}
				catch (Exception e) when (e is FormatException || e is CryptographicException)
				{
					return Results.BadRequest(e.Message);
				}
			}
		});

		Api("/Brutal/resources/langlogin", q =>
		{
			User u = store.Users.Find(x => Same(x.Email, q("email")) && x.Password == q("password"));
			return u == null ? "{\"result\":\"login details invalid\"}" : Record(store, u, q("language"));
		});
		Api("/Brutal/resources/langreg2", q =>
		{
			User u = store.Users.Find(x => Same(x.Email, q("email")));
			if (q("isFacebook") == "y" && u != null && u.IsFacebook && u.Password == q("password"))
				return Record(store, u, q("language"));
			if (store.Users.Exists(x => Same(x.Username, q("username"))))
				return "{\"result\":\"username\"}";
			if (u != null)
				return "{\"result\":\"email\"}";
			u = new User { Id = store.Users.Count == 0 ? 1 : store.Users.Max(x => x.Id) + 1, Username = q("username"), Name = q("name"),
				Email = q("email"), Password = q("password"), IsFacebook = q("isFacebook") == "y" };
			store.Users.Add(u);
			store.Save();
			return "{\"id\":\"" + u.Id + "\"}";
		});
		Api("/Brutal/resources/langedit", q =>
		{
			User u = Who(q);
			if (store.Users.Exists(x => x != u && Same(x.Email, q("email"))))
				return "{\"result\":\"email\"}";
			u.Email = q("email");
			if (q("password") != string.Empty)
				u.Password = q("password");
			store.Save();
			return "{\"result\":\"ok\"}";
		});
		Api("/Brutal/resources/langsettings", q =>
		{
			User u = Who(q);
			u.Choices = q("sound");
			store.Save();
			return Obj(new List<(string, object)> { ("choices", u.Choices) });
		});
		Api("/Brutal/resources/langscores", q =>
		{
			User u = Who(q);
			Dictionary<int, int?[]> all = store.Plays.Where(p => Same(p.Language, q("language"))).GroupBy(p => p.User).ToDictionary(g => g.Key, g => Scores(g));
			int?[] mine = all.GetValueOrDefault(u.Id, new int?[5]);
			List<(string, object)> kv = new List<(string, object)>();
			// "score-percent": your score and the global mean, each as a percentage of the best user's score.
			for (int i = 0; i < 5; i++)
			{
				int[] s = all.Values.Where(v => v[i] != null).Select(v => v[i].Value).ToArray();
				int max = s.Length > 0 ? s.Max() : 0;
				kv.Add((Skills[i], Pair(mine[i] ?? 0, max)));
				kv.Add(("g" + Skills[i], Pair(s.Length > 0 ? s.Sum() / s.Length : 0, max)));
			}
			return Obj(kv);
		});
		Api("/service/resources/langplay", q =>
		{
			User u = Who(q);
			Play p = new Play { User = u.Id, Language = q("language"), Category = q("category"), GameId = int.Parse(q("gameid")), Score = int.Parse(q("score")),
				Lesson = q("lesson"), Xp = int.Parse(q("xp")), Results = q("results") };
			store.Plays.Add(p);
			u.Xp = p.Xp;
			store.Save();
			return "{\"result\":\"ok\"}";
		});
		Api("/service/resources/langpremium", q => Obj(new List<(string, object)> { ("paid", Who(q).Paid) }));

		IResult Lesson(int n, int m) => n == m && lessons.TryGetValue(n, out string[][] w) ? Results.Text(LessonXml(w), "text/xml; charset=utf-8") : Results.NotFound();
		// A word's picture or sound: ids run from 3 in each lesson.
		IResult Word(int n, int id, byte[] body, string type) => lessons.TryGetValue(n, out string[][] w) && id >= 3 && id < w.Length + 3 ? Results.Bytes(body, type) : Results.NotFound();
		app.MapGet("/imgsvr/lang/audio/{n:int}/lesson{m:int}.xml", (int n, int m) => Lesson(n, m));
		app.MapGet("/imgsvr/lang/languages/french/lesson{n:int}.xml", (int n) => Lesson(n, n));
		app.MapGet("/imgsvr/lang/images/{n:int}/{id:int}.png", (int n, int id) => Word(n, id, png, "image/png"));
		foreach (string audio in new[] { "audio", "languages/french/audio" })
			app.MapGet("/imgsvr/lang/" + audio + "/{n:int}/{id:int}.mp3", (int n, int id) => Word(n, id, mp3, "audio/mpeg"));
		app.Start();
		return app;
	}

	// The full user record of Common.ParseAPI: one flat object of string values, with no commas inside values.
	static string Record(Store store, User u, string language)
	{
		List<Play> plays = store.Plays.Where(p => p.User == u.Id && Same(p.Language, language)).ToList();
		List<(string, object)> kv = new List<(string, object)> { ("id", u.Id), ("username", u.Username), ("name", u.Name), ("email", u.Email),
			("paid", u.Paid), ("localpaid", u.Paid), ("xp", u.Xp), ("isFB", u.IsFacebook ? "y" : "n"), ("choices", u.Choices) };
		int?[] s = Scores(plays);
		for (int i = 0; i < 5; i++)
			kv.Add((RecordSkills[i], s[i] ?? 0));
		// gameN: best score, mean score and number of plays of that game.
		for (int i = 0; i < 8; i++)
		{
			int[] g = plays.Where(p => p.GameId == GameIds[i]).Select(p => p.Score).ToArray();
			kv.Add(("game" + (i + 1), g.Length == 0 ? "0-0-0" : g.Max() + "-" + g.Sum() / g.Length + "-" + g.Length));
		}
		// lessonN: the word results ("id-correct-incorrect" joined by "_") the last play of that lesson sent.
		for (int n = 1; n <= 50; n++)
			kv.Add(("lesson" + n, plays.LastOrDefault(p => p.Lesson == n.ToString())?.Results ?? string.Empty));
		return Obj(kv);
	}

	// One user's skill scores: the mean score of their plays in each category, then the mean of the four.
	static int?[] Scores(IEnumerable<Play> plays)
	{
		int?[] s = new int?[5];
		for (int i = 0; i < 4; i++)
		{
			int[] v = plays.Where(p => Same(p.Category, Skills[i])).Select(p => p.Score).ToArray();
			if (v.Length > 0)
				s[i] = v.Sum() / v.Length;
		}
		if (s.Any(x => x != null))
			s[4] = s.Take(4).Sum(x => x ?? 0) / 4;
		return s;
	}

	static string Pair(int score, int max) => score + "-" + (max > 0 ? Math.Clamp(score * 100 / max, 0, 100) : 0);

	static string Obj(List<(string, object)> kv) => "{" + string.Join(",", kv.Select(p => "\"" + p.Item1 + "\":\"" + string.Concat(p.Item2.ToString().Where(c => c != ',' && c != '"' && c != '\\')) + "\"")) + "}";

	static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

	static string LessonXml(string[][] words) => "<lesson>\n" + string.Concat(words.Select((w, i) => "<word><id>" + (i + 3) + "</id><englishtext>" + w[1]
		+ "</englishtext><frenchtext>" + w[2] + "</frenchtext><correct>0</correct></word>\n")) + "</lesson>\n";

	// lessons.txt: "lesson|English|French" lines; a lesson's word ids run from 3 in line order.
	static Dictionary<int, string[][]> ReadLessons() => Encoding.UTF8.GetString(Embedded("lessons.txt")).Split('\n')
		.Where(l => l.Length > 0 && l[0] != '#').Select(l => l.Split('|')).GroupBy(f => int.Parse(f[0])).ToDictionary(g => g.Key, g => g.ToArray());

	static byte[] Embedded(string name)
	{
		using MemoryStream m = new MemoryStream();
		typeof(StubServer).Assembly.GetManifestResourceStream(name).CopyTo(m);
		return m.ToArray();
	}
}
