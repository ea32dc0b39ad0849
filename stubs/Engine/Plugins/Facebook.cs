// Stands in for the Facebook SDK (FB, FBResult, Facebook.HttpMethod) as src/ calls it. Signing in reads the
// profile from facebook-profile.json (path in LANGGAME_FB_PROFILE, else found by walking up from the working
// folder or the program's folder to stubs/Engine/Plugins/); "/me?fields=..." answers id and the asked fields
// from it as JSON; Feed writes the post to the log.
using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET }
}

public class FBResult
{
	public string Text, Error;
	public FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
	public static bool IsInitialized, IsLoggedIn;
	static JsonObject profile;

	public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
	{
		IsInitialized = true;
		onInitComplete();
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		string path = Environment.GetEnvironmentVariable("LANGGAME_FB_PROFILE"), rel = "stubs/Engine/Plugins/facebook-profile.json";
		if (string.IsNullOrEmpty(path)) path = Engine.Up(rel, File.Exists) ?? rel;
		try { profile = JsonNode.Parse(File.ReadAllText(path)).AsObject(); }
		catch (Exception e) { callback(new FBResult(null, "login failed: cannot read the profile: " + e.Message)); return; }
		IsLoggedIn = true;
		callback(new FBResult("{\"user_id\":\"" + profile["id"] + "\"}", null));
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback)
	{
		string[] parts = query.Split('?');
		if (!IsLoggedIn || parts[0] != "/me") { callback(new FBResult(null, IsLoggedIn ? "unknown path " + parts[0] : "not logged in")); return; }
		JsonObject answer = new JsonObject { ["id"] = profile["id"]?.DeepClone() };
		if (parts.Length > 1 && parts[1].StartsWith("fields="))
			foreach (string field in parts[1].Substring(7).Split(','))
				if (profile[field] != null) answer[field] = profile[field].DeepClone();
		callback(new FBResult(answer.ToJsonString(new System.Text.Json.JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }), null));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, Action<FBResult> callback)
	{
		Debug.Log("FB feed post: to '" + toId + "' link '" + link + "' name '" + linkName + "' caption '" + linkCaption + "' description '" + linkDescription + "' picture '" + picture + "'");
	}
}
