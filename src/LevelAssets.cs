/*
 * Builds level configs from phase and level alone. Required power is (phase − 1) × 50 + level × 5,
 * and energy comes from that power, so phase 2, level 3 needs 65 power and 1 energy. GetInst
 * returns the first instance that ran Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelAssets : MonoBehaviour
{
	private static LevelAssets inst;

	void Start()
	{
		if (null == inst)
			inst = this;
	}

	public static LevelAssets GetInst()
	{
		return inst;
	}

	public LevelCfg GetLevelCfg(int phase, int level)
	{
		var levelCfg = new LevelCfg()
		{
			phase = phase,
			level = level,
			icon = (Texture2D)AirAssets.GetInst().GetLevelIcon(phase, level),
			needPower = (phase - 1) * 50 + level * 5,
		};
		levelCfg.needEnergy = EnergyController.GetEnergy(levelCfg.needPower);
		return levelCfg;
	}

	public LevelCfg GetRandomLevelCfg()
	{
		// Integer Random.Range excludes its upper bound, so phase falls in 1–9 and level in 1–6.
		return GetLevelCfg(UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 7));
	}

	public LevelCfg[] GetLevelCfgs(int phase)
	{
		var res = new List<LevelCfg>();
		for (var i = 0; i < 7; i++)
		{
			res.Add(GetLevelCfg(phase, i+1));
		}
		return res.ToArray();
	}
}
