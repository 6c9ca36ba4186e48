/*
 * Plays music and sound effects from one GameObject. Start loads the clips from the asset bundle,
 * sets the singleton and subscribes to the user's sound and music toggles. Init then adds the
 * looping music source, applies the saved volumes and hooks scene Buttons to a click sound.
 * Effects play through a pool of AudioSources on setObj that are reused when idle and added to
 * when all are busy, so Init must run before any PlaySingle. OnDestroy removes the settings
 * subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    public AudioClip levelMusic_1;
    public AudioClip levelMusic_2;
    public AudioClip levelMusic_3;
    public AudioClip menuMusic;
    public AudioClip shopMusic;
    public AudioClip buttonClickSound;
    public AudioClip carStartSound;
    public AudioClip cardsFailSound;
    public AudioClip doorCloseSound;
    public AudioClip pageTurnSound;
    public AudioClip univrsalPopSound;
    public AudioClip hitSound;

    private List<AudioSource> efxSources;
    private AudioSource musicSource;
    private GameObject setObj;

    private static SoundManager inst;

    public static SoundManager Inst
    {
        get { return inst; }
    }

    void Start()
    {
        InitSoundAndMusic();
        // inst is set after the clips load, so Inst is null until this object's Start has run.
        inst = this;
        UserSettings.UpdateSoundActionEvent += HandleUpdateSoundActionEvent;
        UserSettings.UpdateMusicActionEvent += HandleUpdateMusicActionEvent;
        Init(gameObject);
        PlayMusic(menuMusic);
    }

    void InitSoundAndMusic()
    {
        // Each clip field is filled from the bundle by a fixed id, replacing anything assigned in
        // the Inspector.
        levelMusic_1 = AssetBundleUnload.Instance.GetSoundById(10);
        levelMusic_2 = AssetBundleUnload.Instance.GetSoundById(11);
        levelMusic_3 = AssetBundleUnload.Instance.GetSoundById(12);
        menuMusic = AssetBundleUnload.Instance.GetSoundById(8);
        shopMusic = AssetBundleUnload.Instance.GetSoundById(9);
        buttonClickSound = AssetBundleUnload.Instance.GetSoundById(1);
        carStartSound = AssetBundleUnload.Instance.GetSoundById(2);
        cardsFailSound = AssetBundleUnload.Instance.GetSoundById(3);
        doorCloseSound = AssetBundleUnload.Instance.GetSoundById(4);
        pageTurnSound = AssetBundleUnload.Instance.GetSoundById(6);
        univrsalPopSound = AssetBundleUnload.Instance.GetSoundById(7);
        hitSound = AssetBundleUnload.Instance.GetSoundById(5);
    }

    void OnDestroy()
    {
        UserSettings.UpdateSoundActionEvent -= HandleUpdateSoundActionEvent;
        UserSettings.UpdateMusicActionEvent -= HandleUpdateMusicActionEvent;
    }

    void InitVolume()
    {
        HandleUpdateSoundActionEvent(UserSettings.SoundEnable);
        HandleUpdateMusicActionEvent(UserSettings.MusicEnable);
    }

    /// <summary>
    /// When enabled, effects play at 0.5 and music at 0.31. curEfxVolume is the volume new effects
    /// use, and it drops to 0 when sound is off.
    /// </summary>
    float efxVolume = 0.5f;
    float musicVolume = 0.31f;
    float curEfxVolume = 0.5f;

    public void Init(GameObject setObj)
    {
        this.setObj = setObj;
        efxSources = new List<AudioSource>();
        // Music has its own source, which is kept out of efxSources so the effect pool never picks
        // it.
        musicSource = setObj.AddComponent<AudioSource>();
        musicSource.volume = musicVolume;
        musicSource.loop = true;
        InitVolume();
        //************      BUTTONS     ****************
        InitButtons();
    }

    UnityEngine.UI.Button[] buttons;

    public void InitButtons()
    {
        // Listeners from an earlier scan are removed first, so calling this again after new
        // buttons appear does not double the click sound.
        if (buttons != null)
            for (int i = 0; i < buttons.Length; i++)
                buttons[i].onClick.RemoveListener(OnClick);
        // Only buttons that are active when this runs get hooked; buttons created later need
        // another InitButtons call.
        buttons = FindObjectsOfType<UnityEngine.UI.Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onClick.AddListener(OnClick);
        }

    }

    private void OnClick()
    {
        PlaySingle(buttonClickSound);
    }

    private void HandleUpdateMusicActionEvent(bool value)
    {
        musicSource.volume = value ? musicVolume : 0;
    }

    private void HandleUpdateSoundActionEvent(bool value)
    {
        for (int i = efxSources.Count - 1; i > -1; i--)
        {
            // Only idle sources get the new volume. Sources still playing keep their volume, and
            // PlaySingle applies curEfxVolume the next time they are used.
            if (!efxSources[i].isPlaying)
                efxSources[i].volume = value ? efxVolume : 0;
        }
        curEfxVolume = value ? efxVolume : 0;
    }

    /// <summary>
    /// Walks backwards so that RemoveAt does not shift unvisited items past the index.
    /// </summary>
    private void ClearEfxSources() //очищает источники звука
    {
        for (int i = efxSources.Count - 1; i > -1; i--)
        {
            if (!efxSources[i].isPlaying)
            {
                Destroy(efxSources[i]);
                efxSources.RemoveAt(i);
            }
        }
    }

    public void PlaySingle(AudioClip clip) //звуки
    {
        AudioSource source = null;
        // Reuses the idle source with the highest index. If none is idle, a new AudioSource is
        // added and kept, so the pool grows to the largest number of effects that have overlapped.
        for (int i = efxSources.Count - 1; i > -1; i--)
        {
            if (!efxSources[i].isPlaying)
            {
                source = efxSources[i];
                break;
            }
        }

        if (source == null)
        {
            source = setObj.AddComponent<AudioSource>();
            efxSources.Add(source);
        }

        source.volume = curEfxVolume;
        source.clip = clip;
        source.Play();
    }

    public void PlayMusic(AudioClip clip) //саундтрек
    {
        musicSource.clip = clip;
        musicSource.loop = true;
        musicSource.Play();
    }
}
