/*
 * Holds static battle state and starts battles or training. StartBattle clones the player pack,
 * sets the Gambit flag from it and applies the selected shirt. It then builds the enemy pack,
 * merges both, counts Doubles across the merged pack and sorts it by power, highest first. Finally
 * it loads scene "Level_phase_level", for example "Level_2_3".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Battle
{
	public static AirModel[] Pack { get; private set; }
	public static bool Gambit { get; private set; }
	public static int Doubles { get; private set; }
	public static SelectLevelConfig levelCfg;

	public static void StartBattle(AirModel[] playerPack, SelectLevelConfig cfg)
	{
		levelCfg = cfg;		
		string sceneName = "Level_" + cfg.phase + "_" + cfg.level;

		playerPack = AirManager.Inst.ClonePack(playerPack);
        AnalysisPlayerPack(playerPack);
		SetPlayerShirt(playerPack, General.GetSelectedShirtId());

		var enemyPack = CreateEnemyPack(cfg);
		Pack = UnionPacks(playerPack, enemyPack);
		AnalysisCommonPack(Pack);

		SortPack(Pack);
		ScenesManager.LoadScene(sceneName);
	}

	public static void StartTraining(SelectLevelConfig cfg)
	{
		levelCfg = cfg;
		// Training is never PvP. The enemy pack is the training pack itself.
		cfg.isPvp = false;
		string sceneName = "Level_" + cfg.phase + "_" + cfg.level;

		Pack = AirManager.Inst.GetTrainingPack();
		AnalysisPlayerPack(Pack);
		SetPlayerShirt(Pack, General.GetSelectedShirtId());

		AnalysisCommonPack(Pack);
		SortPack(Pack);
		cfg.enemyPack = Pack;

		ScenesManager.LoadScene(sceneName);
	}
		
	static AirModel[] CreateEnemyPack(SelectLevelConfig cfg)
	{
		// PvE generates a fresh pack whose power matches needPower.
		if (!cfg.isPvp)
			return AirManager.Inst.GeneratePack(cfg.needPower);

		int needPower = cfg.needPower;
		SortPack(cfg.enemyPack);
		var airs = new List<AirModel>();
		// Walks the descending-sorted pack from its end, so the weakest cards come first, and
		// skips any card that would overshoot. With needPower 10 and powers [6,4,3], it takes 3
		// then 4, skips 6 and leaves 3 to generate.
		for (int i = cfg.enemyPack.Length - 1; i >= 0 && needPower > 0; i--)
		{
			if (needPower - cfg.enemyPack[i].power < 0) continue;
			needPower -= cfg.enemyPack[i].power;
			airs.Add(cfg.enemyPack[i]);
		}

		// Generated filler cards take the shirt of the strongest enemy card after sorting, or 0
		// when the enemy pack is empty.
		int shirt = cfg.enemyPack.Length > 0 ? cfg.enemyPack[0].shirt : 0;
		var addAirs = needPower > 0 ? AirManager.Inst.GeneratePack(needPower) : new AirModel[0];
		foreach (var air in addAirs)
		{
			air.shirt = shirt;
			airs.Add(air);
		}

		return airs.ToArray();
	}

	static void AnalysisPlayerPack(AirModel[] airs)
	{
		// Gambit is true when any player card has skill 1.
		Gambit = false;
		foreach (var air in airs)
			if(air.skill == 1)
				Gambit = true;
	}

	static void AnalysisCommonPack(AirModel[] airs)
	{
		// Doubles counts skill-3 cards across both packs combined.
		Doubles = 0;
		foreach (var air in airs)
			if (air.skill == 3)
				Doubles++;
	}

	static void SetPlayerShirt(AirModel[] pack, int shirtId)
	{
		foreach (var air in pack)
			air.shirt = shirtId;
	}

	public static void ReStartBattlePvE()
	{
		ScenesManager.ReloadScene();
	}

	static AirModel[] UnionPacks(AirModel[] pack1, AirModel[] pack2)
	{
		// Player cards come first, then enemy cards, under Union's rules on duplicates.
		return pack1.Union(pack2).ToArray();
	}

	static void SortPack(AirModel[] pack)
	{
		// Sorts in place by power, highest first; the order of equal powers is not kept.
		Array.Sort(pack, (x, y) => y.power.CompareTo(x.power));
	}
}
