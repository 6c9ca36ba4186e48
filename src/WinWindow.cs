/*
 * End-of-battle result screen filled from a WinCfg. It shows a localised win or loss title, the
 * won and total amounts and power, up to three stars lit by winStars, and the coins from
 * Win.GetWinCoins. Replay is enabled only if Trade.Check allows Battle.levelCfg, and it pays for
 * that level again before restarting the PvE battle. Exit sets MainWindow.isFromWinWindow and
 * loads the main scene, so the menu reopens the quest map.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class WinWindow : BaseWindow
{
	[SerializeField] private Button replayButton;
	public Text titleText;
	public Text coinsText;
	public Text amountText;
	public Text powerText;

	public StarScript[] stars;

    public override int GetCode()
    {
        return 0;
    }

    protected override void Init (BaseCfg cfg)
    {
        base.Init (cfg);
        // The config must be a WinCfg, or this cast throws.
        WinCfg wcfg = (WinCfg)cfg;
        titleText.text = wcfg.isWin ? LanguageManager.Instance.GetTextValue("WIN_WINDOW_WIN_DES") : LanguageManager.Instance.GetTextValue("WIN_WINDOW_FALL_DES");
        amountText.text = LanguageManager.Instance.GetTextValue("WIN_WINDOW_AMOUNT_DES") + wcfg.winAmount + " / " + wcfg.totalAmount;
        powerText.text = LanguageManager.Instance.GetTextValue("WIN_WINDOW_POWER_DES") + wcfg.winPower + " / " + wcfg.totalPower;
        // Stars light in order; for example, winStars 2 lights the first two stars and leaves the
        // third dark.
        stars[0].IsActive = wcfg.winStars > 0;
        stars[1].IsActive = wcfg.winStars > 1;
        stars[2].IsActive = wcfg.winStars > 2;
        coinsText.text = Win.GetWinCoins(wcfg).ToString();
        replayButton.interactable = Trade.Check(Battle.levelCfg);
    }

    public void OnReplay ()
	{
        // The level is paid for again before the battle restarts, matching the check that enabled
        // the button.
        Trade.Buy(Battle.levelCfg);
        Battle.ReStartBattlePvE();
    }

	public void OnExit()
	{
        MainWindow.isFromWinWindow = true;
        ScenesManager.LoadScene(ScenesManager.MAIN_SCENE);
    }
}
