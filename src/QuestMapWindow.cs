/*
 * Quest map where each LevelFlag child stands for a phase. A phase opens only when the player's
 * total stars reach its needStars. Start colours each flag as locked, ready (no stars in that
 * phase yet), complete (7 or more won levels) or in progress. OnSelectPhase repeats the star check
 * before showing SelectLevelWindow for that phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestMapWindow : BaseWindow
{
	public MainWindow mainWindow;
	public SelectLevelWindow selectLevelWindow;
    [SerializeField] private GameObject toBeObject;
    public Color lockColor;
    public Color completeColor;
    public Color processColor;
    public Color readyColor;

	public override int GetCode()
	{
		return 10;
	}

    protected override void AfterShow ()
    {
    }

    public void OnSelectPhase (int phase)
    {
        LevelFlag[] flags = GetComponentsInChildren<LevelFlag>();
        int stars = Level.GetStars();
        // Only the first flag with a matching phase is checked; if no flag matches, the phase
        // opens anyway.
        foreach(LevelFlag lf in flags) {
            if (lf.numPhase == phase) {
                if (lf.needStars > stars) {
                    return;
                }
                break;
            }
        }
        PhaseCfg cfg = new PhaseCfg();
        cfg.phase = phase;
        selectLevelWindow.Show(cfg);
        Hide();
    }

    public void OnSelectTraining()
    {
        LevelCfg cfg = new LevelCfg();
        // SelectLevelWindow.Training overwrites this phase with 2.
        cfg.phase = 5;
        selectLevelWindow.Training(cfg);
        Hide();
    }

    void Start ()
    {
        LevelFlag[] flags = GetComponentsInChildren<LevelFlag>();
        int nowStars = Level.GetStars();
        foreach(LevelFlag lf in flags) {
            int phaseStars = Level.GetStars(lf.numPhase);
            int amountWinLevels = Win.GetAmountWinLevels(lf.numPhase);
            // For example, needStars 10 with 12 stars unlocks the flag; 0 stars in the phase makes
            // it ready; 7 or more won levels make it complete.
            if (lf.needStars <= nowStars) {
                if (phaseStars == 0) {
                    lf.SetColor(readyColor);
                } else {
                    lf.SetColor(amountWinLevels >= 7 ? completeColor : processColor);
                }
            } else {
                lf.SetColor(lockColor);
            }
        }
    }

    public void OnBack()
    {
        Hide();
        mainWindow.Show(null);
    }
}
