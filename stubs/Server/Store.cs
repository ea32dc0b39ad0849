// Stand-in of the game's web server: the users, plays and settings it keeps, in one JSON file.
using System.Text.Encodings.Web;
using System.Text.Json;

class User
{
	public int Id { get; set; }
	public string Username { get; set; }
	public string Name { get; set; }
	public string Email { get; set; }
	public string Password { get; set; }
	public bool IsFacebook { get; set; }
	public string Choices { get; set; } = "yy";
	public int Xp { get; set; } = 1;
	// Paid-until date. Store purchases cannot be verified here, so nothing ever moves it.
	public string Paid { get; set; } = "0002-12-31";
}

class Play
{
	public int User { get; set; }
	public string Language { get; set; }
	public string Category { get; set; }
	public int GameId { get; set; }
	public int Score { get; set; }
	public string Lesson { get; set; }
	public int Xp { get; set; }
	public string Results { get; set; }
}

class Store
{
	static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	string file;
	public List<User> Users { get; set; } = new List<User>();
	public List<Play> Plays { get; set; } = new List<Play>();

	public static Store Load(string file)
	{
		Store s = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file), Options) : new Store();
		s.file = file;
		return s;
	}

	public void Save()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
		File.WriteAllText(file, JsonSerializer.Serialize(this, Options));
	}
}
