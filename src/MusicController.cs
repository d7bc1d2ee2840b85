/*
 * Keeps a single background-music player alive across scene loads and destroys any later copy. It
 * exposes mute control and mute state.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public static MusicController Music = null;
    public AudioClip[] MusiClips;
    public AudioSource audioSource;
    void Awake()
    {
        if (Music == null)
        {
            DontDestroyOnLoad(gameObject);
            Music = this;
        }
        else if (Music != this)
        {
            Destroy(gameObject);
        }
    }

    public void MusicON()
    {
        audioSource.mute = false;
    }

    public void MusicOFF()
    {
        audioSource.mute = true;
    }


    public void BG_Play()
    {
        // Always plays the first clip, so MusiClips needs at least one entry.
        audioSource.clip = MusiClips[0];
        audioSource.Play();
    }


    public bool BGMState()
    {
        // True means muted, and callers branch on this inverted sense.
        if (audioSource.mute)
            return true;
        else
            return false;
    }
}
