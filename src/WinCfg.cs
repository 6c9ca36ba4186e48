/*
 * Copies battle totals from a ProgressController and derives stars and the win flag. The stars
 * come from the share of power won: at 60% with thresholds 30, 50 and 80, the result is two stars.
 * A lone mega fail or a lone mega win overrides this to 3 or 0, depending on whose step it was.
 */
using System;
using UnityEngine;
using SmartLocalization;

[Serializable]
public class WinCfg : BaseCfg {
	public bool isWin;
	public int phase;
	public int level;
	public int totalAmount;
	public int winAmount;
	public int totalPower;
	public int winPower;
    public bool isPvp;
    public int winStars;

	public WinCfg Init(ProgressController progressController) {
		totalPower = progressController.TotalPower;
		totalAmount = progressController.TotalAmount;
		winAmount = progressController.ImAmountWin;
		winPower = progressController.ImPowerWin;

		// A totalPower of 0 with winPower 0 gives NaN, which fails every threshold and yields 0
		// stars.
		var percent = (float)winPower / totalPower * 100;

        winStars = 0;
		winStars += percent >= Settings.ONE_STAR_MIN_VALUE ? 1 : 0;
        winStars += percent >= Settings.TWO_STAR_MIN_VALUE ? 1 : 0;
        winStars += percent >= Settings.THREE_STAR_MIN_VALUE ? 1 : 0;

        if (progressController.IsMegaFail && !progressController.IsMegaWin)
            winStars = progressController.CurrentEnemyStep ? 3 : 0;

		if (!progressController.IsMegaFail && progressController.IsMegaWin)
            winStars = progressController.CurrentEnemyStep ? 0 : 3;

        isWin = winStars > 0;

        isPvp = progressController.isPvp;
		return this;
	}
}
