/*
 * Keeps one button selected: clicking a button makes it non-interactable and makes every other
 * button interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class TogglePanel : MonoBehaviour {

	public Button[] buttons;

	void Awake () {
		for (int i = 0; i < buttons.Length; i++) {
			// A copy of i per pass, so each listener captures its own index instead of the loop's
			// final value.
			int index = i;
			buttons[i].onClick.AddListener (() => {OnClick(index);});
		}
	}

	protected void OnClick(int index){
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].interactable = i == index ? false : true;
		}
	}

	void Destroy(){
		for (int i = 0; i < buttons.Length; i++) {
			int index = i;
			buttons[i].onClick.RemoveListener (() => {OnClick(index);});
		}
	}

	public void SetSelect(int index){
		OnClick(index);
	}

}
