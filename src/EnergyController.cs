/*
 * Once per second, adds one energy for each full ENERGY_INTERVAL since the stored timestamp. The
 * total is capped at ENERGY_START_CAPACITY plus the number of phase wins.
 */
using System;
using UnityEngine;

public class EnergyController : MonoBehaviour
{
	private float lastTime;
	private float needInterval = 1;

	void Update ()
	{
		var newTime = Time.time;
		if (newTime - lastTime >= needInterval)
		{
			lastTime = newTime;
			Process();
		}
	}

	void Process()
	{
		DateTime epochStart = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
		var currentEpochTime = (DateTime.UtcNow - epochStart).TotalSeconds;
		var lastTime = General.GetLastAddedEnergy();
		// A stored time below 1000 counts as never set: the time is stored and nothing is added.
		if (lastTime < 1000)
		{
			General.SetLastAddedEnergy(currentEpochTime);
			return;
		}
		// 250 seconds elapsed with an interval of 100 gives delta 2. The timestamp is then reset
		// to now, so the remaining 50 seconds are not carried over.
		var delta = (int)((currentEpochTime - lastTime) / Settings.ENERGY_INTERVAL);
		if (delta == 0) return;

		General.SetLastAddedEnergy(currentEpochTime);
		var currentEnergy = General.GetEnergy();
		var maxCapacity = Settings.ENERGY_START_CAPACITY + Win.GetAmountWinPhase();
		if (currentEnergy + delta <= maxCapacity)
			General.SetEnergy(currentEnergy + delta);
		else if (currentEnergy < maxCapacity)
			General.SetEnergy(maxCapacity);


	}
	
	public static int GetEnergy(int power)
	{
		// This is 2% of power, floored and kept within 1–12: power 300 gives 6, and 40 gives 1.
		var res = Mathf.FloorToInt(power * 0.02f);
		res = Mathf.Max(1, res);
		res = Mathf.Min(12, res);
		return res;
	}
}
