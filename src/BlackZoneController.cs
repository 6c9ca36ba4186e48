/*
 * Enables the box collider on start; when rotating, orbits center at speed degrees per second.
 */
using UnityEngine;

public class BlackZoneController : MonoBehaviour {
	public Vector3 center;
	public float speed;
	public float radius;
	public bool isRotation;

	void Start () {
		GetComponent<BoxCollider>().enabled = true;
	}

	void Update () {
		if (!isRotation)
			return;

		transform.RotateAround(center, Vector3.up * radius, speed * Time.deltaTime);
	}
}
