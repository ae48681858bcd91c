using UnityEngine;

public interface IAudioManager
{
    AudioSource Play(string sound);
    bool IsPlaying(string sound);
    AudioSource GetAudio(string sound);
}
