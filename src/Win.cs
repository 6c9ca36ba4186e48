/*
 * Static rules for the results of a finished level. A win adds coins based on power, and outside
 * PvP it records the best star count per phase and level. It also counts levels won from the saved
 * level records.
 */
using UnityEngine;

public class Win {

	public Win(){
	}
	public static int GetWinCoins(WinCfg cfg)
	{
		if(!cfg.isWin){
			return 0;
		}
		// Uses the total power on a 3-star win and the power won otherwise, divided by 2.5 and
		// floored, with a minimum of 1. For example, a win power of 12 gives floor(4.8) = 4, and 2
		// gives floor(0.8) = 0, which is raised to 1.
		int coins = Mathf.FloorToInt(((cfg.winStars == 3)? cfg.totalPower : cfg.winPower) / 2.5f);
		coins = Mathf.Max(1, coins);
		return coins; 
	}
	
	public static void SetWin(WinCfg cfg)
	{
		SetCoins(cfg);
		SetWinStars(cfg);
	}
	
	private static void SetCoins(WinCfg cfg)
	{
		General.SetCoins(General.GetCoins() + GetWinCoins(cfg));
	}
	
	private static void SetWinStars(WinCfg cfg)
	{
		if(cfg.isPvp){
			return;
		}
		LevelModel level = Level.GetLevel(cfg.phase, cfg.level);
		if(level != null){
			// A replay never lowers stars: the saved count becomes the larger of the old and new
			// values, then the levels are saved.
			level.stars = (level.stars < cfg.winStars)? cfg.winStars : level.stars;
			Level.SaveLevels();
		}else{
			level = new LevelModel();
			level.phase = cfg.phase;
			level.level = cfg.level;
			level.stars = cfg.winStars;
			Level.Add(level);
		}
	}
	
	public static int GetAmountWinLevels(int phase)
	{
		int count = 0;
		LevelModel[] models = Level.GetLevels();
		for(int i=0; i<models.Length; i++){
			if(phase == models[i].phase){
				// A saved level counts as won when it has at least one star.
				count += (models[i].stars > 0)? 1 : 0;
			}
		}
		return count;
	}
	
	public static int GetAmountWinPhase()
	{
		int count = 0;
		LevelModel[] models = Level.GetLevels();
		for(int i=0; i<models.Length; i++){
			count += (models[i].stars > 0)? 1 : 0;
		}
		// The number of won levels across all phases is divided by 7 and truncated. For example,
		// 15 won levels gives 2.
		return (int)(count/7f);
	}
}
