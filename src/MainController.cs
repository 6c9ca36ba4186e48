/*
 * Checks once in Awake that all five controller references are assigned and logs an error if any
 * is missing; the scene keeps running either way.
 */
using UnityEngine;

public class MainController : MonoBehaviour {
	
	public AttackController attackController;
	public EventController eventController;
	public LevelController levelController;
	public ProgressController progressController;
	public ZoneController zoneController;
	
	void Awake(){

		if (attackController == null || eventController == null || levelController == null
		    || progressController == null || zoneController == null) {
			
			Debug.LogError("Not exist a controller");
			
		}
	}
	
	
}
