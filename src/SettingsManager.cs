/*
 * Keeps the music and effects switches. Each toggle method sets the flag, swaps the icon and the
 * on/off buttons, and stores the choice in PlayerPrefs. Start replays the saved choices through
 * the same methods, with both switches on when nothing is saved.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour {
    public static SettingsManager Instance;
    public bool isMusic = false;
    public bool isEffect = false;

    [Space(5)]
    public UI2DSprite musicIcon;
    public Sprite musicOn,musicOff;
    public GameObject btnMusicOn, btnMusicOff;

    [Space(5)]
    public UI2DSprite effectIcon;
    public Sprite effectOn, effectOff;
    public GameObject btnEffectOn, btnEffectOff;

    void Awake() {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        if (PlayerPrefs.GetInt("MusicOn", 1) == 1)
            ToggleMusicOn();
        else
            ToggleMusicOff();
        if (PlayerPrefs.GetInt("EffectOn", 1) == 1)
            ToggleEffectsOn();
        else
            ToggleEffectsOff();
    }

    void SaveM() {
        // Music off mutes SoundPlayer, while the effects flag is only stored here.
        SoundPlayer.Instance.MuteSounds(!isMusic);
        if (isMusic)
            PlayerPrefs.SetInt("MusicOn", 1);
        else
            PlayerPrefs.SetInt("MusicOn", 0);
    }

    void SaveE() {
        if (isEffect)
            PlayerPrefs.SetInt("EffectOn", 1);
        else
            PlayerPrefs.SetInt("EffectOn", 0);
    }

    public void ToggleMusicOn() {
        isMusic = true;
        musicIcon.sprite2D = musicOn;
        btnMusicOn.SetActive(true);
        btnMusicOff.SetActive(false);
        SaveM();
    }

    public void ToggleMusicOff() {
        isMusic = false;
        musicIcon.sprite2D = musicOff;
        btnMusicOn.SetActive(false);
        btnMusicOff.SetActive(true);
        SaveM();
    }

    public void ToggleEffectsOn() {
        isEffect = true;
        effectIcon.sprite2D = effectOn;
        btnEffectOn.SetActive(true);
        btnEffectOff.SetActive(false);
        SaveE();
    }

    public void ToggleEffectsOff() {
        isEffect = false;
        effectIcon.sprite2D = effectOff;
        btnEffectOn.SetActive(false);
        btnEffectOff.SetActive(true);
        SaveE();
    }
}
