/*
 * In-level panel for the consumable buttons. Each press spends one expendable of its kind through
 * General.Remove, blocks all four buttons for two seconds, refreshes their visibility and applies
 * its effect. Visibility comes from General.Has for each kind. It is refreshed at Start, after
 * every spend and whenever LevelController raises ReadyLevelActionEvent. Both weight buttons use
 * expendable id 1, brake uses 2 and replay uses 4.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using System.Collections;

public class LevelUIPrefab : MonoBehaviour
{
    public StepPanel stepPanel;

    public ProgressController progressController;
    public LevelController levelController;

    public Button WeightAddEButton;
    public Button WeightRemoveEButton;
    public Button BrakeEButton;
    public Button ReplayEButton;
    /// <summary>
    /// Free replay taken from Battle.Gambit; it is consumed by the first replay press, before any
    /// expendable is spent.
    /// </summary>
    bool gambit;

    void Start()
    {
        Settings.isExit = false;
        gambit = Battle.Gambit;
        // States are refreshed on both sides of CountingConstWeight because the replay button
        // reads progressController state.
        UpdateStates();
        progressController.CountingConstWeight();
        UpdateStates();
    }

    void OnEnable()
    {       
        // Subscribed only while enabled, so a disabled panel receives no events.
        LevelController.ReadyLevelActionEvent += OnReadyLevelActionEvent;
    }

    void OnDisable()
    {        
        LevelController.ReadyLevelActionEvent -= OnReadyLevelActionEvent;
    }

    void OnReadyLevelActionEvent(bool detected)
    {        
        UpdateStates();
    }

    /// <summary>
    /// Weight add and weight remove spend the same id 1, so one stock feeds both buttons.
    /// </summary>
    public void OnWeightAddExpend()
    {        
        General.Remove(ExpendableManager.Inst.CreateExpendableModel(1));
        StartCoroutine(MiniPause());
        UpdateStates();
        levelController.ChangeWeight(Settings.EXPENDABLE_WEIGHT_ADD);
    }

    public void OnWeightRemoveExpend()
    {        
        General.Remove(ExpendableManager.Inst.CreateExpendableModel(1));
        StartCoroutine(MiniPause());
        UpdateStates();
        levelController.ChangeWeight(Settings.EXPENDABLE_WEIGHT_REMOVE);
    }

    public void OnBrakeExpend()
    {        
        General.Remove(ExpendableManager.Inst.CreateExpendableModel(2));
        StartCoroutine(MiniPause());
        UpdateStates();
        levelController.ChangeColumnSpeed(Settings.EXPENDABLE_BRAKE);
    }

    public void OnReplay()
    {        
        // With the gambit still unused, the press consumes the gambit and leaves the expendable
        // count alone.
        if (gambit)
            gambit = false;
        else
            General.Remove(ExpendableManager.Inst.CreateExpendableModel(4));
        StartCoroutine(MiniPause());
        UpdateStates();
        progressController.useReplay = true;
    }

    void UpdateStates()
    {        
        WeightAddEButton.gameObject.SetActive(General.Has(ExpendableManager.Inst.CreateExpendableModel(1)));
        
        // Mirrors the add button, since both buttons spend the same id.
        WeightRemoveEButton.gameObject.SetActive(WeightAddEButton.gameObject.activeSelf);

        BrakeEButton.gameObject.SetActive(General.Has(ExpendableManager.Inst.CreateExpendableModel(2)));

        // && binds tighter than ||. Replay therefore shows when a replay expendable is held, or
        // when the gambit is unused and neither DetectedStep nor CurrentEnemyStep is set.
        ReplayEButton.gameObject.SetActive(General.Has(ExpendableManager.Inst.CreateExpendableModel(4)) 
            || gambit && !progressController.DetectedStep && !progressController.CurrentEnemyStep); 
    }

    IEnumerator MiniPause()
    {
        
        // All four buttons are blocked together, so presses during the two-second wait cannot
        // stack.
        WeightAddEButton.interactable = false;
        WeightRemoveEButton.interactable = false;
        BrakeEButton.interactable = false;
        ReplayEButton.interactable = false;
        yield return new WaitForSeconds(2.0f);
        WeightAddEButton.interactable = true;
        WeightRemoveEButton.interactable = true;
        BrakeEButton.interactable = true;
        ReplayEButton.interactable = true;
    }

    public void OnMenu()
    {
        // Start resets this flag to false when the next level opens.
        Settings.isExit = true;
        ScenesManager.LoadScene(ScenesManager.MAIN_SCENE);
    }

}
