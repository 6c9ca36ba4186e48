/*
 * Car selection before a battle: it lists the player's pack and shows the selected total power
 * against the required power. Start is enabled only when the totals match exactly and Trade.Check
 * allows the level. Level 0, which SelectLevelWindow.Training sets, is always allowed.
 * OnStartBattle pays through Trade.Buy, records the selection, plays the engine start sound and
 * starts the battle after 3 seconds. battleIsStarting blocks a second press during that wait.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class SelectAirWindow : BaseWindow
{
	public MainWindow mainWindow;
	public SelectLevelWindow selectLevelWindow;
	public AirContentBlock containerContent;
    public Text energyText;
    public Text powerText;
    public Image levelIcomImage;
    public Image image;
    public Button startButton;
	
	/// <summary>
	/// Filled in Init; it must be a SelectLevelConfig, or the cast throws.
	/// </summary>
	private SelectLevelConfig cfg;
    private int amountSelectedAirs;
    private bool battleIsStarting;
    private AirModel[] selectedPack;

    public override int GetCode()
    {
        return 12;
    }

    protected override void Init (BaseCfg cfg)
    {
        base.Init (cfg);
        image.sprite = AssetBundleUnload.Instance.GetWindowsById(1);
        battleIsStarting = false;
		this.cfg = (SelectLevelConfig)cfg;
        InitStaticData();
        AirModel[] models = General.GetPack(true);
        containerContent.Init(models, this, true, false, false);
        UpdateView();
    }

    void InitStaticData ()
    {
        Rect rect = new Rect(0, 0, this.cfg.icon.width, this.cfg.icon.height);
        Vector2 piv = new Vector2(0.5f, 0.5f);
        Sprite sp = Sprite.Create(this.cfg.icon, rect, piv);
        levelIcomImage.sprite = sp;
        // The energy text is set once per Init from the config and does not change with the
        // selection.
        energyText.text = this.cfg.needEnergy.ToString();
    }

    protected override void ReInit ()
    {
        base.ReInit ();
        containerContent.ReInit();
    }

    public override void UpdateView ()
    {
        base.UpdateView ();
        AirModel[] models = containerContent.GetSelected();
        int totalPower = 0;
        amountSelectedAirs = 0;
        // For example, selected powers 60 and 40 give a total of 100 and a count of 2.
        for (int i = 0; i < models.Length; i++) {
            totalPower += models[i].power;
            ++amountSelectedAirs;
        }
        // Shown as "total / needed", for example "80 / 100".
        powerText.text = totalPower + " / " + cfg.needPower;
        if (cfg.level != 0){
            // With 100 needed, 60 + 40 enables Start but 60 + 50 does not.
            startButton.interactable = totalPower == cfg.needPower && Trade.Check(cfg);
        } else {
            startButton.interactable = true;
        }
    }

    public void OnStartBattle ()
    {
        if (battleIsStarting) {
            return;
        }
        // The flag is set right after paying, so repeated clicks during the 3-second wait do not
        // pay again.
        Trade.Buy(cfg);
        battleIsStarting = true;
        // The selection read at click time is the one passed to Battle.StartBattle.
        selectedPack = containerContent.GetSelected();
        StartCoroutine(CoroutinePlayStartSound());
    }

    IEnumerator CoroutinePlayStartSound ()
    {
        SoundManager.Inst.PlaySingle(SoundManager.Inst.carStartSound);
        yield return new WaitForSeconds(3);
        Battle.StartBattle(selectedPack, cfg);
    }

	public void OnClose()
	{
		Hide();	
		// Closing returns to the main menu for PvP and to the level list otherwise.
		if (cfg.isPvp) {
			mainWindow.Show(null);
		} else {
			selectLevelWindow.Show(null);
		}
	}
}
