/*
 * Asks a yes or no question and reports the answer through the static ChooseActionEvent. Init sets
 * isReady, and OnOk or OnClose act only while it is set. Each clears it, hides the window and then
 * raises the event with true or false, so one Show gives at most one answer.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmWindow : BaseWindow
{

    public delegate void ChooseAction(bool result);
    public static event ChooseAction ChooseActionEvent;


    [SerializeField]
    private Text valueText;

	public Image image;

    /// <summary>
    /// Set by Init and cleared by the first button press, so repeated clicks do nothing.
    /// </summary>
    private bool isReady = false;

    public override int GetCode()
    {
        return 0;
    }

    protected override void Init(BaseCfg cfg)
    {
        base.Init(cfg);
        image.sprite = AssetBundleUnload.Instance.GetWindowsById(1);
        isReady = true;
    }

    protected override void SetTexts()
    {
        valueText.text = LanguageManager.Instance.GetTextValue("CONFIRM_WINDOW_VALUE");
    }

    public void OnOk()
    {
        if (!isReady)
            return;

        isReady = false;
        Hide();

        if (ChooseActionEvent != null)
            ChooseActionEvent(true);
    }

    public void OnClose()
    {
        if (!isReady)
            return;

        isReady = false;
        Hide();

        if (ChooseActionEvent != null)
            ChooseActionEvent(false);
    }

}
