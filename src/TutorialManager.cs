/*
 * Runs step-by-step tutorial panels when windows open. While enabled it listens to
 * BaseWindow.ShowActionEvent, finds the Item for the window that opened and shows that Item's
 * panel chain; the shared button advances through nextPanel. Completion is recorded per Item in
 * isShowed, mirrored into Settings.tutorialList on the main scene, and by window code in a
 * TutorialModel saved through LocalStorage. CheckTutorial switches tutorials off for good once
 * both the main and the level parts count as done.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
    [SerializeField]
    private BaseWindow startWindow;

    /// <summary>
    /// Each Item links a window to its first panel; isShowed true means its tutorial is still
    /// pending.
    /// </summary>
    [SerializeField]
    private Item[] list;

    [SerializeField]
    private UnityEngine.UI.Button button;

    public static TutorialManager Inst { get; private set; }
    public static bool Enable { get; set; }

    [System.Serializable]
    public struct Item
    {
        public BaseWindow window;
        public TutorialPanel tut;
        public bool isShowed;
    }

    void Start()
    {

    }

    private TutorialModel model;

    private static TutorialManager inst;
    /// <summary>
    /// Static, so the value survives scene loads; Awake sets it from the saved key and clears it
    /// once Enable has been switched on.
    /// </summary>
    private static bool firstStart;

    int count;

    void Awake()
    {
        // A key value of 1 means the tutorials were finished in an earlier session, so both done
        // flags are raised and firstStart stays false.
        int firstStartValue = PlayerPrefs.GetInt("firstStart", 0);
        if (firstStartValue == 1)
        {
            Settings.isShowTutorialLevel = true;
            Settings.isShowTutorialMain = true;
            firstStart = false;
        }
        else
        {
            if (Settings.start)
            {
                Settings.isShowTutorialLevel = false;
                Settings.isShowTutorialMain = false;
            }

            firstStart = true;
            if (Application.loadedLevelName == ScenesManager.MAIN_SCENE)
            {
                if (Settings.tutorialList == null)
                {
                    Settings.tutorialList = new bool[list.Length];
                    for (int i = 0; i < list.Length; i++)
                    {
                        Settings.tutorialList[i] = true;
                    }
                }
            }
            else
            if (!Settings.isShowTutorialLevel)
            {
                AllShow(true);
            }
        }
        // Copies the stored progress into the Items by index, so tutorialList and list must have
        // the same length.
        if (Application.loadedLevelName == ScenesManager.MAIN_SCENE && Settings.tutorialList != null)
        {
            for (int i = 0; i < list.Length; i++)
            {
                list[i].isShowed = Settings.tutorialList[i];
            }
        }

        if (Application.loadedLevelName != ScenesManager.MAIN_SCENE)
        {
            // In a level scene the tutorial starts only while the level part is not done, whereas
            // in the main scene any first start enables it. In both cases the start window's
            // tutorial is shown right away.
            if (!Settings.isShowTutorialLevel && firstStart)
            {
                Enable = true;
                firstStart = false;
                if (startWindow != null)
                    OnShowWindow(startWindow);
            }
        }
        else
            if (firstStart)
            {
                Enable = true;
                firstStart = false;
                if (startWindow != null)
                    OnShowWindow(startWindow);
            }

        Inst = this;
    }

    /// <summary>
    /// Shows the start window's tutorial on demand if its Item is still pending; OnShowWindow still
    /// skips codes that are already in the completed list.
    /// </summary>
    public void StartWindow()
    {
        if (Application.loadedLevelName == ScenesManager.MAIN_SCENE)
        {
            if (Settings.tutorialList == null)
            {
                Settings.tutorialList = new bool[list.Length];
                for (int i = 0; i < list.Length; i++)
                {
                    Settings.tutorialList[i] = true;
                }
            }
        }

        if (startWindow != null)
        {
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i].window == startWindow)
                {
                    if (list[i].isShowed)
                        OnShowWindow(startWindow);
                }
            }
        }
    }

    public void AllShow(bool show)
    {
        for (int i = 0; i < list.Length; i++)
        {
            list[i].isShowed = show;
        }
    }

    public void Reset()
    {
        model = new TutorialModel();
        SaveModel();
    }

    public TutorialModel GetModel()
    {
        // The stored model is loaded once, so windows finished earlier keep their tutorial done.
        if (model == null)
            model = LocalStorage.GetTutorial();
        // Older saves without a list get an empty one, so GetComplite and SetComplite always have
        // an array to read.
        if (model.compliteList == null)
        {
            model.compliteList = new int[0];
        }
        return model;
    }

    public void SaveModel()
    {
        LocalStorage.SetTutorial(model);
    }

    void OnEnable()
    {
        BaseWindow.ShowActionEvent += OnShowWindow;
    }

    void OnDisable()
    {
        BaseWindow.ShowActionEvent -= OnShowWindow;
    }

    /// <summary>
    /// Marks the current window's Items as done, updates the global flags and mirrors progress on
    /// the main scene. It then appends the code to the saved list without checking for duplicates.
    /// </summary>
    void SetComplite(int value)
    {
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].window == curWindow)
            {
                list[i].isShowed = false;
            }
        }
        CheckTutorial();
        if (Application.loadedLevelName == ScenesManager.MAIN_SCENE)
        {
            for (int i = 0; i < list.Length; i++)
            {
                Settings.tutorialList[i] = list[i].isShowed;
            }
        }
        // The array is copied into a list to append the code (for example, [3, 5] plus 7 becomes
        // [3, 5, 7]) and is saved immediately.
        List<int> completed = new List<int>(GetModel().compliteList);
        completed.Add(value);
        GetModel().compliteList = completed.ToArray();
        SaveModel();
    }

    bool GetComplite(int value)
    {
        int[] completed = GetModel().compliteList;
        for (int i = 0; i < completed.Length; i++)
        {
            if (completed[i] == value)
                return true;
        }
        return false;
    }

    private TutorialPanel curTut;
    private BaseWindow curWindow;

    /// <summary>
    /// Windows whose code is in the saved list are skipped. Otherwise, the first Item for this
    /// window starts its chain, but only if it is still pending.
    /// </summary>
    void OnShowWindow(BaseWindow window)
    {
        int code = window.GetCode();
        if (GetComplite(code))
            return;
        foreach (Item item in list)
        {
            if (item.window == window)
            {
                if (!item.isShowed)
                    break;

                curWindow = window;
                curTut = item.tut;
                button.gameObject.SetActive(true);
                OpenCurTut();
                break;
            }
        }
    }

    /// <summary>
    /// Hides the current panel and opens the next one; after the last panel it records the window
    /// as done and hides the button.
    /// </summary>
    public void OnClick()
    {
        if (curTut.nextPanel != null)
        {
            curTut.Hide();
            curTut = curTut.nextPanel;
            OpenCurTut();
        }
        else
        {
            SetComplite(curWindow.GetCode());
            button.gameObject.SetActive(false);
            curTut.Hide();
            curTut = null;
        }
    }

    /// <summary>
    /// Counts the Items that are no longer pending. In a level scene one is enough to mark the
    /// level part done, but in the main scene six are needed, so five done leaves it open.
    /// </summary>
    void CheckTutorial()
    {
        count = 0;
        for (int i = 0; i < list.Length; i++)
        {
            if (!list[i].isShowed)
            {
                count++;
            }
        }
        if (Application.loadedLevelName != ScenesManager.MAIN_SCENE)
        {
            if (count >= 1)
            {
                Settings.isShowTutorialLevel = true;
            }
        }
        else {
            if (count >= 6)
            {
                Settings.isShowTutorialMain = true;
            }
        }
        // Only when both parts are done are tutorials switched off and the firstStart key saved as
        // 1, which the next Awake reads.
        if (Settings.isShowTutorialMain && Settings.isShowTutorialLevel)
        {
            Enable = false;
            PlayerPrefs.SetInt("firstStart", 1);
            PlayerPrefs.SetInt("Enable", 0); //отключаем туториалы в левел меню
        }
    }

    void OpenCurTut()
    {
        if (!Enable)
        {
            button.gameObject.SetActive(false);
            return;
        }
        curTut.Show();
        SetLocalization(curTut);

    }

    void SetLocalization(TutorialPanel tutorialPanel) // добавляем возможность локализации для тутариолов
    {
        // A Russian system language switches the whole localization to ru-RU before the texts are
        // read.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            SmartLocalization.LanguageManager.Instance.ChangeLanguage("ru-RU");
        }
        UnityEngine.UI.Text[] texts = tutorialPanel.gameObject.GetComponentsInChildren<UnityEngine.UI.Text>();


        for (int i = 0; i < texts.Length; i++)
        {
            // Text written as prefix@KEY@suffix splits into three parts and is replaced by the
            // localized value for KEY. Other texts are left as they are.
            string[] tmpText = texts[i].text.Split('@');
            if (tmpText.Length == 3)
            {
                texts[i].text = SmartLocalization.LanguageManager.Instance.GetTextValue(tmpText[1]);
            }
        }
    }
}
