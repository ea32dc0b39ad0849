// Stands in for Easy Save 2 (ES2) as src/ calls it: LoadImage and LoadAudio read the downloaded lesson files;
// a missing file gives null, as Resources.Load does.
using System.IO;
using UnityEngine;

public static class ES2
{
	public static Texture2D LoadImage(string path)
	{
		if (!File.Exists(path)) return null;
		Texture2D tex = new Texture2D(0, 0) { name = Path.GetFileNameWithoutExtension(path) };
		tex.LoadImage(File.ReadAllBytes(path));
		return tex;
	}

	public static AudioClip LoadAudio(string path) { return File.Exists(path) ? AudioClip.FromFile(path) : null; }
}
