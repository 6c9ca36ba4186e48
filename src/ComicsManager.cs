/*
 * Shows a comic panel after certain level scenes, marks that comic as unlocked and persists the
 * unlock flags. Start loads nine sprites, ensures a flags array exists, then inspects
 * ScenesManager.LastScene to decide whether to show a panel or hide everything. ShowComics picks
 * the sprite from a digit, saves the flags, fills localized texts and starts a coroutine that
 * hides the panel after four seconds. Meanwhile Update grows the panel and fades the image.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;
using UnityEngine.UI;

public class ComicsManager : MonoBehaviour
{
    public Sprite[] comicsList;
    
    public Image curComics;
    public Text cardName;
 
    public Text Title;
    public GameObject back;
    [SerializeField]
    private bool show = false;
    private bool isDefault = false;
    // Use this for initialization
    void Start()
    {
        // Comic ids 1–9 are stored at indexes 0–8.
        comicsList = new Sprite[9];
        for (int i = 1; i <= 9; i++)
        {
                comicsList[i-1] = AssetBundleUnload.Instance.GetComicsById(i);
        }
        show = false;
        // A missing "CartoonOpen1" key means flags were never saved, so an all-zero array of nine
        // is stored through General first.
        if (!PlayerPrefs.HasKey("CartoonOpen1"))
        {
            Settings.CartoonsOpen = new int[9];
            General.SetCartoonOpen(Settings.CartoonsOpen);

        }
        // Read back from General so that Settings and the user data share one array, which
        // ShowComics then edits.
        Settings.CartoonsOpen = General.GetCartoonOpen();
        if (ScenesManager.LastScene != null)
        {
            // Requires at least one previous scene, a last character of '7', and Settings.isExit
            // being false.
            if (ScenesManager.LastScene[ScenesManager.LastScene.Length - 1] == '7' && !Settings.isExit)
            {
                // The seventh character of the scene name must be a digit; it is parsed as the
                // group passed to Win.GetAmountWinLevels.
                int win = Win.GetAmountWinLevels(int.Parse(ScenesManager.LastScene[6].ToString()));
                // Needs seven or more won levels, and an eighth character other than '0'; the
                // comic shown is chosen by that seventh character.
                if (win >= 7 && ScenesManager.LastScene[7] != '0')
                {
                    ShowComics(ScenesManager.LastScene[6]);
                }

            }
            else
            {
                // Any other previous scene, or none at all, hides the panel, title and back
                // button.
                gameObject.SetActive(false);
                Title.enabled = false;
                back.SetActive(false);
            }
        }
        else 
        {
            gameObject.SetActive(false);
            Title.enabled = false;
            back.SetActive(false);
        }
    }

    /// <summary>
    /// Digits '1'–'9' select sprite p-1 and set that flag; any other character hides everything
    /// instead.
    /// </summary>
    private void ShowComics(char p)
    {
        switch (p)
        {
            case '1':
                curComics.sprite = comicsList[0];
                Settings.CartoonsOpen[0] = 1;
                break;
            case '2':
                curComics.sprite = comicsList[1];
                Settings.CartoonsOpen[1] = 1;
                break;
            case '3':
                curComics.sprite = comicsList[2];
                Settings.CartoonsOpen[2] = 1;
                break;
            case '4':
                curComics.sprite = comicsList[3];
                Settings.CartoonsOpen[3] = 1;
                break;
            case '5':
                curComics.sprite = comicsList[4];
                Settings.CartoonsOpen[4] = 1;
                break;
            case '6':
                curComics.sprite = comicsList[5];
                Settings.CartoonsOpen[5] = 1;
                break;
            case '7':
                curComics.sprite = comicsList[6];
                Settings.CartoonsOpen[6] = 1;
                break;
            case '8':
                curComics.sprite = comicsList[7];
                Settings.CartoonsOpen[7] = 1;
                break;
            case '9':
                curComics.sprite = comicsList[8];
                Settings.CartoonsOpen[8] = 1;
                break;
            default:
                gameObject.SetActive(false);
                Title.enabled = false;
                back.SetActive(false);
                isDefault = true;
                break;

        }

        if (!isDefault)
        {
            SaveOpenedCartoon();
            Title.enabled = true;
            back.SetActive(true);
            // Keys are built from the digit and from the full previous scene name.
            Title.text = LanguageManager.Instance.GetTextValue("COMICS_TITLE_" + p);         
            cardName.text = LanguageManager.Instance.GetTextValue("Comics_" + ScenesManager.LastScene);
            
            gameObject.SetActive(true);

            show = true;

            StartCoroutine(DisableShow());
        }
        else
        {
            // Reset so the next call starts from the normal path.
            isDefault = false;
        }
    }

    private void SaveOpenedCartoon()
    {
        // Writes each flag as CartoonOpen1..CartoonOpen9, then saves the same array through
        // General, which stores the user and raises its change event.
        for (int i = 0; i < Settings.CartoonsOpen.Length; i++)
        {
            PlayerPrefs.SetInt("CartoonOpen" + (i + 1).ToString(), Settings.CartoonsOpen[i]);
        }
        General.SetCartoonOpen(Settings.CartoonsOpen);
    }
    // Update is called once per frame
    void Update()
    {
        if (show)
        {
            // Per second, scale grows by 0.2 on x and y and alpha falls by 0.05, so over the
            // four-second show that is +0.8 scale and −0.2 alpha.
            gameObject.transform.localScale += new Vector3(0.2f * Time.deltaTime, 0.2f * Time.deltaTime, 0f);

            curComics.color -= new Color(0, 0, 0, 0.05f * Time.deltaTime);
        }
    }
    IEnumerator DisableShow()
    {
        // Ends the animation and hides the panel four seconds after ShowComics started it.
        yield return new WaitForSeconds(4);
        show = false;
        gameObject.SetActive(false);
        Title.enabled = false;
        back.SetActive(false);
    }
}
