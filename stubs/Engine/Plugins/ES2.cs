// Stands in for Easy Save 2 (ES2) as src/ calls it: LoadImage and LoadAudio read the downloaded lesson files;
// a missing file gives null, as Resources.Load does.
using System.IO;
using UnityEngine;

public static class ES2
{
	public static Texture2D LoadImage(string path) { return File.Exists(path) ? Texture2D.FromFile(path) : null; }
	public static AudioClip LoadAudio(string path) { return File.Exists(path) ? AudioClip.FromFile(path) : null; }
}
