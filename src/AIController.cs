/*
 * Schedules and performs the enemy's move. OnMakeStep stores the airs and, after ENEMY_STEP_TIME
 * seconds, swipes the enemy in a random unit direction, with a force that grows with the airs'
 * total power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIController : MonoBehaviour
{
	public AttackController attackController;
	private AirController[] airs;

	public void OnMakeStep(AirController[] airs)
	{
		this.airs = airs;
		StartCoroutine(WaitStep());
	}

	private IEnumerator WaitStep()
	{
		yield return new WaitForSeconds(Settings.ENEMY_STEP_TIME);
		MakeStep();
	}

	void MakeStep()
	{
		var vector = Random.insideUnitCircle;
		vector.Normalize();
		attackController.SwipeEnemy(vector, GetPowerOfAttack());
	}

	private float GetPowerOfAttack()
	{
		var totalPower = GetTotalPower();
		// Below a total of 75 the factor is held at 1. A total of 150 gives 2, so the force is 45
		// ± 10, while 60 gives 22.5 ± 10.
		var res = totalPower / 75f;
		res = Mathf.Max(1f, res);
		return 22.5f * res + Random.Range(-10f, 10f);
	}

	private int GetTotalPower()
	{
		int res = 0;
		for (int i = 0; i < airs.Length; i++)
		{
			res += airs[i].Model.power;
		}
		return res;
	}

}
