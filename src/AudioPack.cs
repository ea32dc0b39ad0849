using UnityEngine;

/// <summary>
/// A named clip, set in the inspector in AudioStore.store.
/// </summary>
[System.Serializable]
public class AudioPack
{
	public string name;
	public AudioClip clip;
}
