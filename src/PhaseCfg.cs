/*
 * Serializable config that holds only a phase number.
 */
using System;
using UnityEngine;

[Serializable]
public class PhaseCfg : BaseCfg {
	public int phase;

}
