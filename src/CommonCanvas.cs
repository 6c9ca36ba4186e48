/*
 * In Awake it creates the level UI under this canvas and wires the two scene controllers into it.
 * The progress controller also gets a reference back to the step panel.
 */
using UnityEngine;

public class CommonCanvas : MonoBehaviour {

	public ProgressController progressController;
	public LevelController levelController;

	// Use this for initialization
	void Awake () {
		GameObject levelUIObj = Instantiate(AirAssets.GetInst().GetLevelUIPrefab());
		levelUIObj.transform.SetParent(transform, false);
		levelUIObj.GetComponent<LevelUIPrefab>().stepPanel.progressController = progressController;
		levelUIObj.GetComponent<LevelUIPrefab>().progressController = progressController;
		levelUIObj.GetComponent<LevelUIPrefab>().levelController = levelController;

		// Completes the two-way link, so the progress controller can drive the same step panel
		// that now holds a reference to it.
		progressController.stepPanel = levelUIObj.GetComponent<LevelUIPrefab>().stepPanel;
	}

	void OnDisable()
	{

	}
}
