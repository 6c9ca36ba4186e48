/*
 * Lists the levels of one phase as buttons; a level is unlocked if it is the first one or the
 * previous level has at least one star. Init keeps the last PhaseCfg when it gets null, so
 * returning from car selection rebuilds the same phase. Picking a level hides this window and
 * opens SelectAirWindow. Training builds phase 2 and starts a training battle directly with level
 * 0, no energy, power 100 and the training icon.
 */
using UnityEngine.UI;
using UnityEngine;

public class SelectLevelWindow : BaseWindow
{
	public QuestMapWindow questMapWindow;
	public SelectAirWindow selectAirWindow;
	public RectTransform contentPanel;
	public GameObject levelSelectUIPrefab;
    public Texture2D iconTraining;
	
    public Image image;

	/// <summary>
	/// Kept across Show(null) calls; the first Init must receive a PhaseCfg for BuildLevels to have
	/// a phase.
	/// </summary>
	private PhaseCfg pcfg;

	public override int GetCode()
	{
		return 13;
	}

	protected override void Init(BaseCfg cfg)
	{
        base.Init(cfg);
        image.sprite = AssetBundleUnload.Instance.GetWindowsById(1);
        if (cfg != null) {
		    this.pcfg = (PhaseCfg)cfg;
		}
		ClearLevels();
		BuildLevels();
		// Subscribed on each Init and removed in ReInit, so selections reach this window only
		// while it is set up.
		LevelSelectUIPrefab.OnSelected += HandleOnSelected;
	}

	protected override void ReInit ()
	{
		base.ReInit ();
		LevelSelectUIPrefab.OnSelected -= HandleOnSelected;
	}

	void HandleOnSelected (LevelCfg cfg)
	{
		Hide();
		SelectLevelConfig scfg = new SelectLevelConfig(cfg, false);
		selectAirWindow.Show(scfg);
	}

	public void Training(LevelCfg cfg)
	{
		PhaseCfg pcfg = new PhaseCfg();
		pcfg.phase = 2;
		Init(pcfg);

		cfg.phase = 2;
        cfg.level = 0;
        cfg.needEnergy = 0;
        cfg.needPower = 100;
        cfg.icon = iconTraining;
		SelectLevelConfig scfg = new SelectLevelConfig(cfg, false);
		Battle.StartTraining(scfg);
	}

	private void ClearLevels()
	{
		// Children tagged Parent are kept; every other child is destroyed before the list is
		// rebuilt.
		for (int i = this.contentPanel.childCount - 1; i >= 0; i--) {
			Transform trans = this.contentPanel.GetChild(i);
			if (trans.tag == "Parent") {
				continue;
			}
			Destroy(trans.gameObject);
		}
	}

	private void BuildLevels()
	{
		LevelCfg[] levelCfgs = LevelAssets.GetInst().GetLevelCfgs(this.pcfg.phase);
		LevelSelectUIPrefab ui = null;
		LevelModel levelModel = null;
		LevelModel levelModelBefore = null;
		for (int i = 0; i < levelCfgs.Length; i++) {
			ui = Instantiate(this.levelSelectUIPrefab).GetComponent<LevelSelectUIPrefab>();
			ui.transform.SetParent(this.contentPanel, false);
			levelModel = Level.GetLevel(levelCfgs[i].phase, levelCfgs[i].level);
            // For example, if level A has 2 stars and level B has 0, then A is open as the first
            // level, B is open, and C is locked; a null model for the previous level also locks
            // the next one.
            ui.SetData(levelCfgs[i], levelModel, i == 0 || (levelModelBefore != null && levelModelBefore.stars > 0));
			levelModelBefore = levelModel;
		}
	}

	public void OnClose()
	{
		Hide();
		questMapWindow.Show(null);
	}
}
