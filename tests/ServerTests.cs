/*
 * Runs xUnit tests against a server started by StubServer over a temporary JSON file, sending
 * every request through that server as an HTTP proxy so the example host names in the URLs reach
 * it. Each test instance gets its own file and server; Restart swaps in a new server over the same
 * file, and Dispose stops it and deletes the file. Answers are flat quoted key-value strings read
 * with Value, and player ids go out encrypted by Idenc.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Xunit;

// The server stand-in's answers that src/ parses, asked through it as an HTTP proxy as the game does.
public class ServerTests : IDisposable
{
	/// <summary>
	/// Base64 of the 32-byte AES-256 key; the same string is handed to StubServer, so ids Idenc
	/// encrypts match what the server expects.
	/// </summary>
	const string Key = "AAECAwQFBgcICQoLDA0ODxAREhMUFRYXGBkaGxwdHh8=";
	const string Api = "http://www.api-host.example:8080/Brutal/resources/";
	const string Service = "http://www.langgame.example:8080/service/resources/";
	/// <summary>
	/// A fresh GUID per instance, and xUnit builds one instance per test, so no two tests share
	/// stored players.
	/// </summary>
	readonly string file = Path.Combine(Path.GetTempPath(), "server-test-" + Guid.NewGuid() + ".json");
	WebApplication app;
	HttpClient http;

	public ServerTests() => Restart();

	void Restart()
	{
		// Null on the first call; otherwise the old server is stopped before a new one is started
		// on the same file.
		app?.DisposeAsync().AsTask().Wait();
		app = StubServer.Start(0, file, Key);
		http = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(app.Urls.First()), UseProxy = true });
	}

	public void Dispose()
	{
		app.DisposeAsync().AsTask().Wait();
		File.Delete(file);
	}

	/// <summary>
	/// Blocks on the result; GetStringAsync throws on a non-success status, so error codes are
	/// checked with GetAsync instead.
	/// </summary>
	string Get(string url) => http.GetStringAsync(url).Result;

	string Register(string user, string mail, string fb = "n") => Get(Api + "langreg2?username=" + user + "&email=" + mail + "&name=Ann%2C+B&password=pw12&isFacebook=" + fb + "&isGuest=n&language=French");

	// Common.Getidenc: AES-256-CBC of the id with the shared key, base64 with / + = written as - _ .
	static string Idenc(int id)
	{
		using Aes aes = Aes.Create();
		aes.Key = Convert.FromBase64String(Key);
		// The id is UTF-8 of its decimal digits with a fixed IV, so an id always encrypts to the
		// same string; id 1 pads to one 16-byte block, giving 24 base64 characters ending in two
		// dots.
		byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(id.ToString()), new byte[] { 1, 2, 3, 4, 5, 6, 6, 5, 4, 3, 2, 1, 7, 7, 7, 7 });
		return Convert.ToBase64String(data).Replace('/', '-').Replace('+', '_').Replace('=', '.');
	}

	// The value of "key" in a flat answer, read as Common.ParseAPI and Game.MyBPI read it.
	static string Value(string answer, string key) => answer.Trim('{', '}').Split(',').First(s => s.Split('"')[1] == key).Split('"')[3];

	[Fact]
	public void RegisterRefusesTakenNamesAndLoginChecksPassword()
	{
		Assert.Equal("{\"id\":\"1\"}", Register("ann", "ann%40x.com"));
		// Names and mails are expected to clash regardless of letter case.
		Assert.Contains("\"result\":\"username\"", Register("ANN", "other%40x.com"));
		Assert.Contains("\"result\":\"email\"", Register("ann2", "Ann%40x.com"));
		Assert.Contains("\"result\":\"login details invalid\"", Get(Api + "langlogin?email=ann%40x.com&password=wrong&language=French"));
		// The login after the restart can only succeed if the first server wrote the player to the
		// file.
		Restart();
		string record = Get(Api + "langlogin?email=ann%40x.com&password=pw12&language=French");
		// Five parts per entry means no value holds a stray quote or comma, which is why "Ann, B"
		// must come back as "Ann B".
		Assert.All(record.Trim('{', '}').Split(','), s => Assert.Equal(5, s.Split('"').Length));
		Assert.Equal("1", Value(record, "id"));
		Assert.Equal("ann", Value(record, "username"));
		Assert.Equal("Ann B", Value(record, "name"));
		Assert.Equal("0-0-0", Value(record, "game8"));
		Assert.Equal("", Value(record, "lesson50"));
		// A Facebook user who registers again gets the full record back.
		Assert.Equal("{\"id\":\"2\"}", Register("bobfb", "bob%40x.com", "y"));
		Assert.Equal("2", Value(Register("bobfb", "bob%40x.com", "y"), "id"));
	}

	[Fact]
	public void PlaysAreStoredAndScored()
	{
		Register("ann", "ann%40x.com");
		Register("bob", "bob%40x.com");
		Assert.Equal("0-0", Value(Get(Api + "langscores?idenc=" + Idenc(1) + "&language=French"), "spelling"));
		Get(Service + "langplay?idenc=" + Idenc(1) + "&category=Spelling&gameid=7&score=40&lesson=1&xp=45&language=French&results=4-1-0_5-0-2");
		foreach (int score in new[] { 20, 30 })
			Get(Service + "langplay?idenc=" + Idenc(2) + "&category=Spelling&gameid=7&score=" + score + "&lesson=1&xp=5&language=French&results=4-0-1");
		string bpi = Get(Api + "langscores?idenc=" + Idenc(2) + "&language=French");
		Assert.Equal("25-62", Value(bpi, "spelling"));
		Assert.Equal("32-80", Value(bpi, "gspelling"));
		Assert.Equal("6-60", Value(bpi, "lpi"));
		string record = Get(Api + "langlogin?email=ann%40x.com&password=pw12&language=French");
		Assert.Equal("4-1-0_5-0-2", Value(record, "lesson1"));
		Assert.Equal("40-40-1", Value(record, "game7"));
		Assert.Equal("45", Value(record, "xp"));
		// An id that was never registered must give 400 rather than an answer.
		Assert.Equal(HttpStatusCode.BadRequest, http.GetAsync(Api + "langscores?idenc=" + Idenc(9) + "&language=French").Result.StatusCode);
	}

	[Fact]
	public void PaidDateIsNeverInTheFuture()
	{
		Register("ann", "ann%40x.com");
		string premium = Get(Service + "langpremium?idenc=" + Idenc(1) + "&length=12&language=All");
		string record = Get(Api + "langlogin?email=ann%40x.com&password=pw12&language=French");
		foreach (string paid in new[] { Value(premium, "paid"), Value(record, "paid"), Value(record, "localpaid") })
			Assert.True(Convert.ToDateTime(paid) < DateTime.Now, paid);
	}

	[Fact]
	public void LessonsTwoToSixHaveConsecutiveIdsAndImages()
	{
		for (int n = 2; n <= 6; n++)
		{
			string xml = Get("http://lessons.example/imgsvr/lang/audio/" + n + "/lesson" + n + ".xml");
			Assert.Equal(xml, Get("http://www.langgame.example/imgsvr/lang/languages/french/lesson" + n + ".xml"));
			var doc = System.Xml.Linq.XDocument.Parse(xml);
			int[] ids = doc.Descendants("id").Select(e => int.Parse(e.Value)).ToArray();
			Assert.True(ids.Length >= 9);
			// Ids must start at 3 and rise by one with no gaps.
			Assert.Equal(Enumerable.Range(3, ids.Length), ids);
			Assert.Contains(doc.Descendants("frenchtext"), e => e.Value.Contains(' '));
			Assert.Equal(HttpStatusCode.OK, http.GetAsync("http://lessons.example/imgsvr/lang/images/" + n + "/" + ids[^1] + ".png").Result.StatusCode);
			// The image after the last id must be missing, so images end exactly where the ids do.
			Assert.Equal(HttpStatusCode.NotFound, http.GetAsync("http://lessons.example/imgsvr/lang/images/" + n + "/" + (ids[^1] + 1) + ".png").Result.StatusCode);
		}
	}
}
