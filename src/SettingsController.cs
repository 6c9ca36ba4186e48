/*
 * Drives the settings menu. Open and Close switch the menu and its buttons on or off, and the
 * sound, music and tutorial buttons toggle flags in UserSettings and TutorialManager. Each handler
 * ends with UpdateButtons, so the buttons always reflect the current flags.
 */
using UnityEngine;

public class SettingsController : MonoBehaviour
{
    [SerializeField]
    private GameObject menu;
    [SerializeField]
    private GameObject openButton;
    [SerializeField]
    private GameObject closeButton;
    [SerializeField]
    private GameObject soundButton;
    [SerializeField]
    private GameObject musicButton;
    [SerializeField]
    private GameObject tutorialButton;

    /// <summary>
    /// Starts false, so after Awake only the open button is active.
    /// </summary>
    private bool isOpen;

    public static SettingsController Inst { get; private set; }
    #region Unity API

    private void Awake()
    {
        // UserSettings is initialised before UpdateButtons reads its sound and music flags.
        UserSettings.Init();
        UpdateButtons();
    }

    #endregion

    #region API

    public void OnOpen()
    {
        isOpen = true;
        UpdateButtons();
    }

    public void OnClose()
    {
        isOpen = false;
        UpdateButtons();
    }

    public void UpdateButtons()
    {
        openButton.SetActive(!isOpen);
        closeButton.SetActive(isOpen);

        menu.SetActive(isOpen);

        soundButton.SetActive(isOpen);
        // An enabled option sets its button's CanvasGroup alpha to 0 and a disabled one sets it to
        // 1. The button stays active whenever the menu is open.
        soundButton.GetComponent<CanvasGroup>().alpha = UserSettings.SoundEnable ? 0 : 1;
        musicButton.SetActive(isOpen);
        musicButton.GetComponent<CanvasGroup>().alpha = UserSettings.MusicEnable ? 0 : 1;
        
        tutorialButton.SetActive(isOpen);
        tutorialButton.GetComponent<CanvasGroup>().alpha = TutorialManager.Enable ? 0 : 1;
    }

    public void OnSound()
    {
        UserSettings.SoundEnable = !UserSettings.SoundEnable;
        UpdateButtons();
    }

    public void OnMusic()
    {
        UserSettings.MusicEnable = !UserSettings.MusicEnable;
        UpdateButtons();
    }
    
    public void OnTutorial()
    {
        TutorialManager.Enable = !TutorialManager.Enable;
        // Turning the tutorial on clears the "shown" flags and the finished windows and resets
        // firstStart so the tutorial runs from the beginning; turning it off sets the reverse.
        if (TutorialManager.Enable)
        {
            // The choice is written to PlayerPrefs under "Enable" and "firstStart", so it is kept
            // between sessions.
            PlayerPrefs.SetInt("Enable", 1);
            PlayerPrefs.SetInt("firstStart", 0);
            Settings.isShowTutorialLevel = false;
            Settings.isShowTutorialMain = false;
            TutorialManager.Inst.AllShow(true);
            TutorialManager.Inst.Reset();
            TutorialManager.Inst.StartWindow();
        }
        else
        {
            PlayerPrefs.SetInt("Enable", 0);
            PlayerPrefs.SetInt("firstStart", 1);
            Settings.isShowTutorialLevel = true;
            Settings.isShowTutorialMain = true;
            TutorialManager.Inst.AllShow(false);
        }
        // Refreshes the tutorial button's alpha to match the new TutorialManager.Enable value.
        UpdateButtons();
    }

    #endregion
}
