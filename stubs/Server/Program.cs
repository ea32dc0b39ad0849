// Start of the stand-in of the game's web server. Settings: --port N (or LANGGAME_PORT, default 8089),
// --data FILE (or LANGGAME_SERVER_DATA, default data/server.json), --key BASE64 (or LANGGAME_KEY: base64 of
// 32 bytes, the same key the game's Common.keyStr is given).
string Setting(string name, string env, string fallback)
{
	int i = Array.IndexOf(args, "--" + name);
	string v = i >= 0 && i + 1 < args.Length ? args[i + 1] : Environment.GetEnvironmentVariable(env);
	return string.IsNullOrEmpty(v) ? fallback : v;
}
string key = Setting("key", "LANGGAME_KEY", null);
if (key == null)
{
	Console.Error.WriteLine("server: give the key with --key or LANGGAME_KEY (base64 of 32 bytes, as the game's)");
	return 2;
}
string data = Setting("data", "LANGGAME_SERVER_DATA", "data/server.json");
WebApplication app = StubServer.Start(int.Parse(Setting("port", "LANGGAME_PORT", "8089")), data, key);
Console.WriteLine("server: listening on " + string.Join(" ", app.Urls) + ", data in " + Path.GetFullPath(data));
app.WaitForShutdown();
return 0;
