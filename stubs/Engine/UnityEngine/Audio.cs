// Stand-in for UnityEngine's AudioSource and AudioListener: nothing is heard; every sound played is written to the
// log as "sound: <clip name>".
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		float startedAt = float.NegativeInfinity;
		public bool isPlaying { get { return clip != null && Time.realtimeSinceStartup - startedAt < clip.length; } }

		static void Played(AudioClip c)
		{
			if (c == null) Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
			else Debug.Log("sound: " + c.name);
		}
		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			if (clip == null) { Debug.LogWarning("AudioSource has no clip to play."); return; }
			startedAt = Time.realtimeSinceStartup;
			Played(clip);
		}
		/// <summary>
		/// volumeScale is ignored in this stub, unlike Unity, which scales the one-shot's volume by
		/// it.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale = 1f) { Played(c); }
		public void Pause() { startedAt = float.NegativeInfinity; }
		public void Stop() { startedAt = float.NegativeInfinity; }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
