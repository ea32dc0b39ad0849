/*
 * Plays sound effects through the attached AudioSource, but only while the shared sound setting is
 * on. Clips come from either the Resources folder or the `Common.ClipByEng` name lookup. The
 * static `use` field lets other scripts reach the first instance that starts. The `store` list of
 * named clips is searched by name or by clip.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class AudioStore : MonoBehaviour
{
    /// <summary>
    /// Set only when empty, so the first AudioStore to run Start keeps it and later instances leave
    /// it unchanged.
    /// </summary>
    public static AudioStore use;
    public List<AudioPack> store = new List<AudioPack>();
    
    // Use this for initialization
    void Start()
    {
        if (use == null)
        {
            use = this;
        }
    }

    public void OddClip(string Name)
    {
        // Every play method checks `Common.Sound` for the exact string "y"; any other value plays
        // nothing.
        if (Common.Sound == "y")
        {
            // The clip is loaded from the Resources path "audios/Hot_" plus the name, so
            // OddClip("fire") loads "audios/Hot_fire".
            audio.PlayOneShot((AudioClip)Resources.Load("audios/Hot_" + Name, typeof(AudioClip)));
        }
    }

    public void playSound(string name)
    {
        if (Common.Sound == "y")
        {
            audio.PlayOneShot(Common.ClipByEng(name));
        }
    }
    
    public void playSound(string name, int vol)
    {
        if (Common.Sound == "y")
        {
            // The int `vol` becomes the one-shot volume scale, so only whole-number scales can be
            // passed: 0 is silent and 1 is normal.
            audio.PlayOneShot(Common.ClipByEng(name), vol);
        }
    }
    
    public void playSound(AudioSource audSource, string name)
    {
        if (Common.Sound == "y")
        {
            audSource.PlayOneShot(Common.ClipByEng(name));
        }
    }
    
    public void playSound(AudioSource audSource, string name, int vol)
    {
        if (Common.Sound == "y")
        {
            audSource.PlayOneShot(Common.ClipByEng(name), vol);
        }
    }
    
    public int getAudioIndex(string audName)    // with name
    {
        for(int i=0;i<store.Count;i++)
        {
            if(store[i].name == audName)
                return i;
        }
        // A name that is not found returns 0, the same index as the first entry.
        return 0;
    }
    
    int getAudioIndex(AudioClip audClip) // with clip
    {
        for(int i=0;i<store.Count;i++)
        {
            if(store[i].clip == audClip)
            {
                return i;
            }
        }
        return 0;
    }
    
    AudioClip getAudioClip(string audName)    // with name
    {
        for(int i=0;i<store.Count;i++)
        {
            if(store[i].name == audName)
                return store[i].clip;
        }
        // Unlike the index lookups, a miss here returns null.
        return null;    
    }
}
