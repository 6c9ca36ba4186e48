/*
 * Main menu that hides itself and shows the window for each button. The PvP button is enabled only
 * after a ping to the server reports a positive time. Start begins the ping, and if
 * isFromWinWindow was set before this scene loaded, it goes straight to the quest map. Update
 * polls the ping each frame until it finishes, then applies the result and destroys the ping.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainWindow : BaseWindow
{
    /// <summary>
    /// Static so that it outlives the scene load; WinWindow.OnExit sets it, and
    /// CheckOpenQuestWindow clears it on first read.
    /// </summary>
    public static bool isFromWinWindow = false;

    [SerializeField] private Button pvpButton;

    Ping ping;

    public QuestMapWindow questMapWindow;
    public ShopWindow shopWindow;
    public PvPWindow pvpWindow;
    public AlbumWindow albumWindow;
    public RatingWindow ratingWindow;
    public InventoryWindow inventoryWindow;

	public override int GetCode()
	{
		return 8;
	}

    protected override void Init (BaseCfg cfg)
    {
        base.Init (cfg);
        SoundManager.Inst.PlayMusic(SoundManager.Inst.menuMusic);
    }

    void Start ()
    {
        CheckConnect();

        CheckOpenQuestWindow();
    }

    void CheckOpenQuestWindow ()
    {
        if (isFromWinWindow) {
            isFromWinWindow = false;
            OnStartPvE();
        }
    }

    void CheckConnect ()
    {
        // PvP stays disabled until the ping result arrives.
        pvpButton.interactable = false;
        ping = ApiServer.GetPing();
    }

    void Update ()
    {
        // The ping is null once its result has been handled, so later frames do nothing.
        if (ping == null) {
            return;
        }
        if (ping.isDone)
        {
            // A time of zero or below leaves PvP disabled.
            pvpButton.interactable = ping.time > 0;
            Debug.Log(ping.ip);
            Debug.Log(ping.time);
            Debug.Log(ping.isDone);
            ping.DestroyPing();
            ping = null;
        }
    }

	public void OnStartPvE()
	{
		Hide();	
		questMapWindow.Show(null);
	}

    public void OnStartPvP()
    {
        Hide(); 
        pvpWindow.Show(null);
    }

	public void OnStartTraining()
	{
		Hide ();
		// Training starts through the quest map window without showing it.
		questMapWindow.OnSelectTraining();
	}

	public void OnShop()
	{
		Hide();
		shopWindow.Show(null);	
	}

    public void OnAlbum()
    {
        Hide();
        albumWindow.Show(null);
    }
	
	public void OnRating()
	{
	    Hide();
        ratingWindow.Show(null);
	}

	public void OnInventory()
	{
		Hide();
		inventoryWindow.Show(null);
	}
	
	public void OnQuit()
	{
		Application.Quit();
	}
}
