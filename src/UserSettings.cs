/*
 * Keeps sound and music switches in static fields mirrored to PlayerPrefs as 1 or 0. Each setter
 * stores the value, persists it and notifies subscribers, even when the value has not changed.
 * Init restores both switches with 1 as the default, so a first run has both on. Subscribers
 * registered before Init receive the starting state.
 */
using UnityEngine;

public class UserSettings {
    #region Class Variables

    private static bool soundEnable;
    private static bool musicEnable;

    public static event UpdateSoundAction UpdateSoundActionEvent;
    public static event UpdateMusicAction UpdateMusicActionEvent;

    #endregion

    #region Accessors

    /// <summary>
    /// 设置音效开关
    /// </summary>
    public static bool SoundEnable {
        get { return soundEnable; }
        // Any assignment persists and raises UpdateSoundActionEvent; subscribers get the new
        // value.
        set {
            soundEnable = value;
            if (value) {
                PlayerPrefs.SetInt("soundEnable", 1);
            } else {
                PlayerPrefs.SetInt("soundEnable", 0);
            }
            if (UpdateSoundActionEvent != null) {
                UpdateSoundActionEvent(value);
            }
        }
    }

    /// <summary>
    /// 设置音乐开关
    /// </summary>
    public static bool MusicEnable {
        get { return musicEnable; }
        // Same pattern as SoundEnable, under the "musicEnable" key.
        set {
            musicEnable = value;
            if (value) {
                PlayerPrefs.SetInt("musicEnable", 1);
            } else {
                PlayerPrefs.SetInt("musicEnable", 0);
            }
            if (UpdateMusicActionEvent != null) {
                UpdateMusicActionEvent(value);
            }
        }
    }

    #endregion

    #region Class Functions

    public static void Init() {
        // Anything other than 1 counts as off; going through the properties rewrites the key and
        // fires the event.
        int musicOn = PlayerPrefs.GetInt("musicEnable", 1);
        if (musicOn == 1) {
            MusicEnable = true;
        }
        else {
            MusicEnable = false;
        }

        int soundOn = PlayerPrefs.GetInt("soundEnable", 1);
        if (soundOn == 1) {
            SoundEnable = true;
        }
        else {
            SoundEnable = false;
        }
    }

    #endregion

    #region Class Delegates
    /// <summary>
    /// Subscribers receive the new on/off state.
    /// </summary>
    public delegate void UpdateSoundAction(bool value);

    public delegate void UpdateMusicAction(bool value);

    #endregion
}
