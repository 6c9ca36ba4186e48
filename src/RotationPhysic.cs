using UnityEngine;

/// <summary>
/// Turns the column about the vertical axis at speed degrees per second. During the player's steps the speed is
/// multiplied by the player's factor, which the brake booster lowers.
/// </summary>
public class RotationPhysic : MonoBehaviour
{
	public float speed = 30f;

	private float playerFactor = 1f;
	private bool enemyStep;

	void Update()
	{
		float value = enemyStep ? speed : speed * playerFactor;
		transform.Rotate(new Vector3(0, value * Time.deltaTime, 0));
	}

	public void SetStep(bool enemyStep)
	{
		this.enemyStep = enemyStep;
	}

	public void MultiplyForPlayer(float value)
	{
		playerFactor *= value;
	}
}
