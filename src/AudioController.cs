/*
 * Plays or stops the assigned music source so it matches an on or off music setting.
 */
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
    public AudioSource musicAudio;

    public void SetMusicState(bool isOn)
    {
        if (isOn)
        {
            musicAudio.Play();
        }
        else
        {
            musicAudio.Stop();
        }
    }
}
