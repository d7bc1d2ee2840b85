/*
 * Runs a settings panel with toggle buttons for background music and sound effects, plus a close
 * button. Start sets each toggle's sprite from the current mute state of the MusicController and
 * SoundController singletons, then wires up the handlers. Each click flips that controller's mute
 * flag and swaps the button sprite to match. A pointer-down hook on all three buttons plays the
 * shared click sound. Closing shrinks the panel background to zero and deactivates the object only
 * after the tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameSettings : MonoBehaviour
{
    public Sprite OnSprite;
    public Sprite OffSprite;
    public Button bgmbtn, soundbtn;
    public Transform SettingsBG;
    public Button closeBtn;

    private void Start()
    {
        // BGMState returns true when muted, so an unmuted music source shows OnSprite here.
        if (!MusicController.Music.BGMState())
        {
            bgmbtn.transform.GetComponent<Image>().overrideSprite = OnSprite;
        }
        else
        {
            bgmbtn.transform.GetComponent<Image>().overrideSprite = OffSprite;
        }
        if (!SoundController.Sound.SoundState())
        {
            soundbtn.transform.GetComponent<Image>().overrideSprite = OnSprite;
        }
        else
        {
            soundbtn.transform.GetComponent<Image>().overrideSprite = OffSprite;
        }
        closeBtn.onClick.AddListener(Closed);
        // The click sound is hooked to pointer-down, which fires before onClick, so it plays
        // before any toggle handler runs.
        EventTriggerListener.Get(closeBtn.gameObject).onDown += OnButtonCloick;

        bgmbtn.onClick.AddListener(BGMSettings);
        EventTriggerListener.Get(bgmbtn.gameObject).onDown += OnButtonCloick;

        soundbtn.onClick.AddListener(SoundSetting);
        EventTriggerListener.Get(soundbtn.gameObject).onDown += OnButtonCloick;
    }

    public void Closed()
    {
        // Deactivation waits for OnComplete so the InBack shrink stays visible, and SettingsBG is
        // left at zero scale after closing.
        SettingsBG.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    void OnButtonCloick(GameObject go)
    {
        SoundController.Sound.ButtonClick();
    }

    void BGMSettings()
    {
        // Unmuted means this press turns music off. SetNativeSize then resizes the image to the
        // newly shown sprite.
        if (!MusicController.Music.BGMState())
        {
            MusicController.Music.MusicOFF();
            bgmbtn.transform.GetComponent<Image>().overrideSprite = OffSprite;
            bgmbtn.transform.GetComponent<Image>().SetNativeSize();
            Debug.Log("开启音效");
        }
        else
        {
            MusicController.Music.MusicON();
            bgmbtn.transform.GetComponent<Image>().overrideSprite = OnSprite;
            bgmbtn.transform.GetComponent<Image>().SetNativeSize();
            Debug.Log("关闭音效");
        }
    }

    void SoundSetting()
    {
        // Same pattern as BGMSettings. SoundState is true when muted, so an unmuted source is
        // muted here.
        if (!SoundController.Sound.SoundState())
        {
            SoundController.Sound.SoundOFF();
            soundbtn.transform.GetComponent<Image>().overrideSprite = OffSprite;
            soundbtn.transform.GetComponent<Image>().SetNativeSize();
            Debug.Log("开启音效");
        }
        else
        {
            SoundController.Sound.SoundON();
            soundbtn.transform.GetComponent<Image>().overrideSprite = OnSprite;
            soundbtn.transform.GetComponent<Image>().SetNativeSize();
            Debug.Log("关闭音效");
        }
    }
}
