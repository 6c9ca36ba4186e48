/*
 * Serializable level description: phase, level, icon, and the power and energy it requires.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelCfg : BaseCfg {
	public int phase;
	public int level;
	public Texture2D icon;
	public int needPower;
	public int needEnergy;


}
