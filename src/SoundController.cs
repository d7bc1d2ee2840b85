/*
 * Keeps a single sound-effect player alive across scene loads and destroys any later copy. It
 * offers mute control and one method per effect. Most effects use PlayOneShot with a fixed index
 * into SoundClips, so all the methods together need at least fourteen entries. The coin reward
 * instead loops a clip on the source itself and stops it after two seconds.
 */
using UnityEngine;
using DG.Tweening;
public class SoundController : MonoBehaviour
{
    public static SoundController Sound = null;
    public AudioClip[] SoundClips;
    public AudioSource audioSource;

    void Awake()
    {
        if (Sound == null)
        {
            DontDestroyOnLoad(gameObject);

            Sound = this;
        }
        else if (Sound != this)
        {
            Destroy(gameObject);
        }
    }

    public void SoundON()
    {
        audioSource.mute = false;
    }

    public void SoundOFF()
    {
        audioSource.mute = true;
    }

    public void StartButtonClick()
    {
        audioSource.PlayOneShot(SoundClips[0]);
    }

    public bool SoundState()
    {
        // True means muted, matching the sense of MusicController.BGMState.
        if (audioSource.mute)
            return true;
        else
            return false;
    }

    public void PickBackClick()
    {
        audioSource.PlayOneShot(SoundClips[1]);
    }
    public void PickRightClick()
    {
        audioSource.PlayOneShot(SoundClips[2]);
    }
    public void PickClick()
    {
        audioSource.PlayOneShot(SoundClips[3]);
    }
    public void CongratulationClick()
    {
        audioSource.PlayOneShot(SoundClips[4]);
    }
    public void ButtonClick()
    {
        audioSource.PlayOneShot(SoundClips[5]);
    }

    public void GameFinish()
    {
        // Index 12 sits after the star and banner clips that come later in this class.
        audioSource.PlayOneShot(SoundClips[12]);
    }
    public void TipsClick()
    {
        audioSource.PlayOneShot(SoundClips[6]);
    }
    public void ClickNot()
    {
        audioSource.PlayOneShot(SoundClips[7]);
    }
    public void FirstStar()
    {
        audioSource.PlayOneShot(SoundClips[8]);
    }
    public void ScendStar()
    {
        audioSource.PlayOneShot(SoundClips[9]);
    }
    public void ThridStar()
    {
        audioSource.PlayOneShot(SoundClips[10]);
    }
    public void BannerAppear()
    {
        audioSource.PlayOneShot(SoundClips[11]);
    }
    public void CoinAddReward()
    {
        // Setting clip and loop replaces whatever the source held, and loop stays true afterward.
        audioSource.clip = SoundClips[13];
        audioSource.loop = true;
        audioSource.Play();
        // DOVirtual.DelayedCall runs CloseCoinAdd two seconds later, so a reward started at t=5s
        // stops at t=7s.
        DG.Tweening.DOVirtual.DelayedCall(2, () =>
        {
            CloseCoinAdd();

        });
    }

    public void CloseCoinAdd()
    {
        // The isPlaying check skips Stop when the source is already idle.
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }



}
