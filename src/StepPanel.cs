/*
 * The panel where the player picks a control method and starts a turn. Init sets the welcome text
 * and decides whether to offer the button for expendable 3. OnStartStep passes the method to the
 * progress controller and opens the direction panel unless the method is 0. OnFirstExpend uses up
 * expendable 3 and makes an immediate attack.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;

public class StepPanel : BasePanel 
{

	public ProgressController progressController;
	public DirectionPanel directionPanel;
	public Button touchBtn;
	public Button voiceBtn;
	public Button ctrlBtn;

	public Button firstEButton;

	public Text welcomText;

	private int controlMethod;

	public override int GetCode ()
	{
		return 2;
	}

	protected override void Init (BaseCfg cfg){
		base.Init (cfg);
		// The config must be a StepCfg, because the cast throws for any other type.
		StepCfg stepCfg = (StepCfg) cfg;
		welcomText.text = stepCfg.detectStep ? LanguageManager.Instance.GetTextValue("STEP_BATTLE_WINDOW_YOU_STEP_DES") : LanguageManager.Instance.GetTextValue("STEP_BATTLE_WINDOW_DETECTED_DES");
		// The button is offered only when the progress controller's DetectedStep is false and the
		// player owns expendable 3.
		firstEButton.gameObject.SetActive(!progressController.DetectedStep && General.Has(ExpendableManager.Inst.CreateExpendableModel(3)));
	}

	void Start()
	{
		UpdateStateButtons();
	}

	public void SetControlMethod(int value){
		controlMethod = value;
		UpdateStateButtons();
	}

	/// <summary>
	/// The button for the current method is disabled and the other two are enabled. Method 0 is
	/// touch, 1 is voice and 2 is ctrl.
	/// </summary>
	private void UpdateStateButtons(){
		touchBtn.interactable = (controlMethod != 0);
		voiceBtn.interactable = (controlMethod != 1);
		ctrlBtn.interactable = (controlMethod != 2);
	}

	public void OnStartStep(){
		progressController.StartPlayerStep(controlMethod);
		// Method 0 goes straight to the progress controller; methods 1 and 2 first go through the
		// direction and power panels.
		if(controlMethod != 0){
			directionPanel.controlMethod = controlMethod;
			directionPanel.Show(null);
		}
		Hide();
	}

	public void OnFirstExpend(){
		firstEButton.gameObject.SetActive(false);
		progressController.useFirst = true;
		progressController.OnAttack(false);
		General.Remove(ExpendableManager.Inst.CreateExpendableModel(3));
		Hide();
	}
}
