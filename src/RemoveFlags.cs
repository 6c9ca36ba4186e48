/*
 * In Start it shifts every LevelFlag beneath this object horizontally by the ratio of the current
 * width to oldWidth. The y positions are left unchanged.
 */
using UnityEngine;

public class RemoveFlags : MonoBehaviour {

	public float oldWidth = 2732;

	// Use this for initialization
	void Start () {
		LevelFlag[] flag = gameObject.GetComponentsInChildren<LevelFlag>();
		float width = GetComponent<RectTransform>().rect.width;
		// For example, a width of 1366 gives a scale of 0.5, so a flag at x = 1000 moves to 500.
		float scale = width / oldWidth;

		foreach(LevelFlag value in flag){
			RectTransform rect = value.GetComponent<RectTransform>();
			rect.anchoredPosition = new Vector2 (rect.anchoredPosition.x * scale, rect.anchoredPosition.y);
		}
	}

}
