/*
 * Turns a swipe into forces on the stacked AirController pieces. OnSwipe handles the player and
 * SwipeEnemy handles the enemy, and each first checks ProgressController's PermissionStep and
 * CurrentEnemyStep. Attack then pushes every piece that is in game, and AttackActionEvent is
 * raised so ProgressController can process the result of the step.
 */
using UnityEngine;
using System;

public class AttackController : MonoBehaviour {

	public LevelController levelController;
	public ProgressController progressController;
	public static event EventController.AttackAction AttackActionEvent;
	
	
	/// <summary>
	/// Player entry point. It does nothing while no step is permitted or while it is the enemy's
	/// turn.
	/// </summary>
	public void OnSwipe (Vector2 direction, float speed)	{
		if(!progressController.PermissionStep || progressController.CurrentEnemyStep) {
			return;
		}
		Attack (direction, speed,false);
		AttackActionEvent (false);
		
	}
	
	/// <summary>
	/// Enemy entry point, the mirror of OnSwipe. It acts only on a permitted enemy step.
	/// </summary>
	public void SwipeEnemy (Vector2 direction, float speed){
		if(!progressController.PermissionStep || !progressController.CurrentEnemyStep) {
			return;
		}
		Attack (direction, speed, true);	
		AttackActionEvent (true);
	}
	
	private void Attack(Vector2 direction, float speed, bool enemy){
		SoundManager.Inst.PlaySingle (SoundManager.Inst.hitSound);
		/* Sort by Y axis bottom facing to up*/
		AirController[] airs = levelController.GetAirs ();
		// Sorts pieces by y in ascending order, so the countdown loop below visits them from the
		// highest to the lowest.
		Array.Sort (airs, (AirController x, AirController y) => x.gameObject.GetComponent<Transform> ().position.y.
			CompareTo (y.gameObject.GetComponent<Transform> ().position.y));

		int i = airs.Length;

		
		float startStepSpeed = speed * Settings.CATALYST_ATTACK;
		
		float stepSpeed = startStepSpeed;

		// The force compounds down the stack. Each in-game piece multiplies stepSpeed before its
		// own push, so lower pieces get the product of every factor above them. Pieces out of game
		// leave stepSpeed unchanged.
		while (--i > -1) {		
			if(!airs[i].InGame) {
				continue;
			}
			stepSpeed *= Settings.PENETRATION_ATTACK;
			// power / 10 is integer division, so a power of 25 gives an exponent of 2 and a power
			// of 9 gives an exponent of 0, which is a factor of 1.
			stepSpeed *= Mathf.Pow(Settings.PENETRATION_OF_POWER_ATTACK, airs[i].Model.power / 10);
			// The 2D swipe is mapped onto the world's horizontal plane: swipe x goes to world x,
			// swipe y goes to world z, and world y is 0.
			airs[i].SetAttack (new Vector3 (direction.x, 0, direction.y) * stepSpeed, enemy);
		}
	}
	

	
	
}
