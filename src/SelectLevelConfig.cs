/*
 * Level config copied field by field from a LevelCfg, plus a PvP flag and the enemy pack that
 * Battle reads.
 */
using System;
[Serializable]
public class SelectLevelConfig : LevelCfg {
	public bool isPvp;
	public AirModel[] enemyPack;

	public SelectLevelConfig(LevelCfg levelCfg, bool isPvp) {
		phase = levelCfg.phase;
		level = levelCfg.level;
		icon = levelCfg.icon;
		needPower = levelCfg.needPower;
		needEnergy = levelCfg.needEnergy;
		this.isPvp = isPvp;
	}
}
