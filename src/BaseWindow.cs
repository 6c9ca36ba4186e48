/*
 * Base for all windows. Show runs Init with the config, activates the object, calls AfterShow,
 * sets up button sounds and texts, then raises the static ShowActionEvent. Hide calls ReInit,
 * deactivates the object and plays the door-close sound unless enableHideSound is false.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseWindow : BaseLocalizationUI 
{

    public delegate void ShowAction(BaseWindow window);
	public static event ShowAction ShowActionEvent;
	public bool startActive;

	public abstract int GetCode();

    protected bool isInit = false;
    protected bool enableHideSound = true;

    public void Show(BaseCfg cfg)
	{
        Init(cfg);
        gameObject.SetActive(true);
        AfterShow();

        SoundManager.Inst.InitButtons();
		SetTexts();

        if (ShowActionEvent != null) 
		{
            ShowActionEvent(this);
        }
    }

	public void Hide()
	{
        ReInit();
        gameObject.SetActive(false);

        if (enableHideSound)
		{
            SoundManager.Inst.PlaySingle(SoundManager.Inst.doorCloseSound);
        }
    }

    protected virtual void Init(BaseCfg cfg)
	{
        isInit = true;
    }

    protected virtual void ReInit()
	{
    }

    protected virtual void SetTexts()
	{
    }

    protected virtual void AfterShow()
	{
	}
    
    public virtual void UpdateView()
	{
	}


	/// <summary>
	/// Show calls Init before SetActive(true), so the first Awake then sees isInit set and does not
	/// switch the window back to startActive.
	/// </summary>
	void Awake () {
		if (!isInit)
			gameObject.SetActive (startActive);
	}
}
