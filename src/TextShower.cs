/*
 * Show sets the text, sets the scale to zero and starts the animation. Each frame the scale grows
 * by speedScale per second. Once it reaches scaleStart, the alpha also falls by speedFade per
 * second, and the object is destroyed when the next step would take alpha below zero. Starting
 * from alpha 1, that is about 1.25 seconds of growth followed by 0.5 seconds of fading.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextShower : MonoBehaviour {

	private bool play;
	private CanvasGroup canvasGroup;
	private float speedScale = 2.0f;
	private float speedFade = 2.0f;

	private float scaleStart = 2.5f;

	public void Show(string value){
		play = true;
		GetComponent<Text> ().text = value;
		SetScale (0);
	}

	void Start () {
		// Needs a CanvasGroup on the object, which Update reads on every frame while playing.
		canvasGroup = GetComponent<CanvasGroup> ();
	}
	

	void Update () {
		if (!play)
			return;
		
		float incScale = Time.deltaTime * speedScale;
		float incFade = Time.deltaTime * speedFade;

		if (canvasGroup.alpha - incFade < 0) {
			play = false;
			Destroy (gameObject);
			return;
		}
		
		if (transform.localScale.x >= scaleStart) {
			canvasGroup.alpha -= incFade;
		}

		SetScale (transform.localScale.x + incScale);

	}

	private void SetScale(float value){
		transform.localScale = new Vector3 (value, value, value);
	}

}
