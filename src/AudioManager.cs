using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioManager : MonoBehaviour, IAudioManager
{
    private bool _fromSingletone;
    private static AudioManager _i;

    private List<AudioSource> Clips = new List<AudioSource>();

    void Start()
    {
        // Clips is filled only here, so an AudioSource added as a child later is not found by
        // name.
        Clips = GetComponentsInChildren<AudioSource>().ToList();
        if (_i != null && !_fromSingletone)
        {
            Debug.LogError("Audio manager loaded twice");
        }
        _i = this;
    }

    public static AudioManager I
    {
        get
        {
            if (_i == null)
            {
                var go = new GameObject("AudioManager");
                var manager = go.AddComponent<AudioManager>();
                manager._fromSingletone = true;
                _i = manager;
            }
            return _i;
        }
    }

    public AudioSource Play(string sound)
    {

        var clip = this.GetAudio(sound);
        if (clip != null)
        {
            clip.Play();
            return clip;
        }
        // On a miss, every known source name is logged before the warning, and the caller gets
        // null.
        foreach (var audioSource in Clips)
        {
            Debug.Log(audioSource.gameObject.name);
        }
        Debug.LogWarning("No sound: " + sound);
        return null;
    }

	public bool IsPlaying(string soud)
	{
		AudioSource clip = this.GetAudio(soud);
        return clip != null && clip.isPlaying;
	}

    public AudioSource GetAudio(string sound)
    {
        return Clips.Find(p => p.gameObject.name == sound);
    }

}
