/*
 * Reads a single-finger swipe while isWork is true. It turns the distance from start to end into a
 * unit direction and a speed in inches per second. It then switches itself off and raises
 * SwipeActionEvent; ProgressController turns isWork back on for the next player step.
 */
using UnityEngine;
using System;

public class TouchController : MonoBehaviour {
	public static bool isWork = false;
	
	private Vector2 direction;

	
	public static event EventController.SwipeAction SwipeActionEvent;


	/// <summary>
	/// Scales deltaPosition by the ratio of frame time to touch time. If the touch's deltaTime is
	/// 0, the ratio is NaN or infinite and falls back to 1.
	/// </summary>
	public static Vector2 FixTouchDelta(Touch aT) {
		float tVal = Time.deltaTime / aT.deltaTime;
		if (float.IsNaN(tVal) || float.IsInfinity(tVal)) {
			tVal = 1;
		}
		return aT.deltaPosition * tVal;
	}
	
	private float speed;
	private float startTime;


	void Update () {

		if (!isWork)
			return;
	
		// Zero or several touches are ignored, so only one-finger swipes count.
		if (Input.touches.Length != 1)
			return;

		Touch finger = Input.touches [0];

		if (finger.phase == TouchPhase.Began) {
			direction = new Vector2 (finger.position.x, finger.position.y);
			speed = 0;	
			startTime = Time.time;
		} 


		if (finger.phase == TouchPhase.Ended) {
			// direction holds the start point until this step. Start minus end, normalised and
			// negated, gives the unit vector from start to end. Speed is distance over Screen.dpi:
			// 320 px at 160 dpi is 2 inches, and over 0.5 s that gives 4.
			direction = direction - finger.position;
			speed = direction.magnitude / Screen.dpi;
			direction.Normalize();
			direction = direction * -1;
			endCalculate();
		}
	}

	private void CalculateSpeed(float addSpeed){
		speed = (speed + addSpeed) / 2;
	}

	private void endCalculate() {
		// isWork is cleared before raising the event, so one swipe produces one attack.
		isWork = false;
		SwipeActionEvent (direction, speed / (Time.time - startTime));
	}
	
	public void OnTestVelocity() {
		SwipeActionEvent (new Vector2 (1, 1), 20);
	}
	
}
