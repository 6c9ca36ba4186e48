/*
 * Wires the scene's controllers together through static events and declares the delegate types
 * those events use. A swipe from TouchController or PowerPanel reaches AttackController.OnSwipe.
 * The attack event reaches ProgressController.OnAttack. ProgressController's rebuild request
 * reaches LevelController.OnRebuildLevel, and LevelController's ready signal reaches
 * ProgressController.OnReadyLevel.
 */
using UnityEngine;

public class EventController : MonoBehaviour {

	public AttackController attackController;
	public ProgressController progressController;
	public LevelController levelController;

	/// <summary>
	/// Subscribing in Awake means the handlers are attached before LevelController.Start raises
	/// ReadyLevelActionEvent.
	/// </summary>
	void Awake(){
		TouchController.SwipeActionEvent  += attackController.OnSwipe;
		PowerPanel.SwipeActionEvent += attackController.OnSwipe;
		AttackController.AttackActionEvent += progressController.OnAttack;
		ProgressController.RebuildLevelProgressEvent += levelController.OnRebuildLevel;
		LevelController.ReadyLevelActionEvent += progressController.OnReadyLevel;
	}

	/// <summary>
	/// Each subscription is undone here. The events are static and would otherwise keep references
	/// to the destroyed controllers.
	/// </summary>
	void OnDisable(){
		TouchController.SwipeActionEvent  -= attackController.OnSwipe;
		PowerPanel.SwipeActionEvent -= attackController.OnSwipe;
		AttackController.AttackActionEvent -= progressController.OnAttack;
		ProgressController.RebuildLevelProgressEvent -= levelController.OnRebuildLevel;
		LevelController.ReadyLevelActionEvent -= progressController.OnReadyLevel;
	}
	
	public delegate void SwipeAction (Vector2 direction, float speed);
	public delegate void AttackAction (bool enemy);
	public delegate void UpdateProgressAction (ProgressController ProgressController);
	public delegate void ReadyLevelAction (bool detectStep);
	public delegate void RebuildLevelProgressAction (bool isDetectStep);
	
}
