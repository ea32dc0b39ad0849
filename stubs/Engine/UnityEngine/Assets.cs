// Stand-in for UnityEngine's assets and storage: Texture/Texture2D, Font, TextAsset, AudioClip, Resources.Load
// (files under src/Resources) and PlayerPrefs (a file in the data folder), written from how the scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public sealed class Texture2D : Texture
	{
		byte[] png;
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }
		// Takes PNG bytes; the size comes from the PNG header.
		public bool LoadImage(byte[] data)
		{
			// Only PNG bytes are taken, recognised by the signature letters, while Unity's
			// LoadImage also takes JPG. No pixels are decoded, so the texture keeps only the file
			// bytes and its size.
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			png = data;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
		/// <summary>
		/// Returns the bytes last given to LoadImage unchanged, or null if there were none, while
		/// Unity encodes the texture's pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return png; }
		internal static Texture2D FromFile(string file)
		{
			var tex = new Texture2D(0, 0) { name = Path.GetFileNameWithoutExtension(file) };
			tex.LoadImage(File.ReadAllBytes(file));
			return tex;
		}
	}

	public sealed class Font : Object { }

	public sealed class TextAsset : Object
	{
		internal byte[] data;
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public override string ToString() { return text; }
	}

	public sealed class AudioClip : Object
	{
		float seconds = 1f;
		public float length { get { return seconds; } }
		// Length from a WAV header (byte rate and data size); other formats count as one second.
		internal static AudioClip FromFile(string file)
		{
			var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
			byte[] d = File.ReadAllBytes(file);
			if (d.Length > 44 && Encoding.ASCII.GetString(d, 0, 4) == "RIFF" && Encoding.ASCII.GetString(d, 8, 4) == "WAVE")
				for (int i = 12; i + 8 <= d.Length; i += 8 + BitConverter.ToInt32(d, i + 4))
				{
					if (Encoding.ASCII.GetString(d, i, 4) == "fmt ") clip.seconds = BitConverter.ToInt32(d, i + 16);
					else if (Encoding.ASCII.GetString(d, i, 4) == "data") { clip.seconds = BitConverter.ToInt32(d, i + 4) / clip.seconds; break; }
				}
			return clip;
		}
	}

	public static class Resources
	{
		static readonly Dictionary<Type, string[]> extensions = new Dictionary<Type, string[]>
		{
			{ typeof(TextAsset), new[] { ".txt", ".xml", ".bytes" } },
			{ typeof(Texture2D), new[] { ".png" } },
			{ typeof(AudioClip), new[] { ".wav", ".mp3", ".ogg" } },
			{ typeof(Font), new[] { ".ttf" } },
		};
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			foreach (var kind in extensions)
				if (type.IsAssignableFrom(kind.Key))
					foreach (string ext in kind.Value)
					{
						string file = Path.Combine(Engine.ResourcesPath, path + ext);
						if (!File.Exists(file)) continue;
						if (!loaded.TryGetValue(file, out Object o)) loaded[file] = o = Read(file, kind.Key);
						return o;
					}
			return null;
		}

		static Object Read(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (type == typeof(TextAsset)) return new TextAsset { name = name, data = File.ReadAllBytes(file) };
			if (type == typeof(AudioClip)) return AudioClip.FromFile(file);
			if (type == typeof(Font)) return new Font { name = name };
			return Texture2D.FromFile(file);
		}

		/// <summary>
		/// This only empties the cache, so later loads build new objects; Unity's version returns
		/// an AsyncOperation and frees assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { loaded.Clear(); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath { get { return Path.Combine(Engine.DataPath, "playerprefs.txt"); } }
		static Dictionary<string, object> Prefs { get { if (prefs == null) Reload(); return prefs; } }

		// One pref a line: type letter, key and value, tab separated and escaped.
		internal static void Reload()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string v = Uri.UnescapeDataString(p[2]);
				prefs[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
			}
		}
		public static void Save()
		{
			File.WriteAllLines(FilePath, Prefs.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
				+ Uri.EscapeDataString(Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture))));
		}
		/// <summary>
		/// Each set writes the whole file at once, while Unity keeps changes in memory until Save
		/// is called or the application quits.
		/// </summary>
		static void Set(string key, object value) { Prefs[key] = value; Save(); }
		static T Get<T>(string key, T fallback) { return Prefs.TryGetValue(key, out object v) && v is T t ? t : fallback; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
	}
}
