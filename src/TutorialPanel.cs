/*
 * Shows or hides its own GameObject and holds a link to the next panel.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour {

	public TutorialPanel nextPanel;

	public void Show(){
		gameObject.SetActive (true);
	}

	public void Hide(){
		gameObject.SetActive (false);
	}

}
