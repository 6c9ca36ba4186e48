/*
 * Level button. SetData stores the config and lock state, swaps the locked and unlocked
 * backgrounds and text colour, and lights the earned stars. OnClick raises the static OnSelected
 * with the config, but only when the level is unlocked.
 */
using UnityEngine;

public class LevelSelectUIPrefab : MonoBehaviour
{
    public delegate void SelectAction(LevelCfg cfg);
    public static event SelectAction OnSelected;

    public Color lockTextColor;
    public Color unlockTextColor;
    public UnityEngine.UI.Image lockBg;
    public UnityEngine.UI.Image bg;
    public RectTransform lockStarsBGPanel;
    public RectTransform unlockStarsBgPanel;
    public RectTransform starsPanel;
    public UnityEngine.UI.Text numText;
    LevelCfg cfg;
    bool unlock;

    public void SetData(LevelCfg cfg, LevelModel model, bool unlock)
    {
        this.cfg = cfg;
        this.unlock = unlock;
        numText.text = cfg.level.ToString();
        numText.color = unlock ? unlockTextColor : lockTextColor;
        lockBg.gameObject.SetActive(!unlock);
        bg.gameObject.SetActive(unlock);
        lockStarsBGPanel.gameObject.SetActive(!unlock);
        unlockStarsBgPanel.gameObject.SetActive(unlock);
        // Looks at the first three children of starsPanel and skips any tagged Parent; when the
        // model is null, no stars are lit.
        for (int i = 0; i < 3; i++)
        {
            Transform child = starsPanel.GetChild(i);
            if (child.tag == "Parent")
            {
                continue;
            }

            // Star i is opaque when i is below the stars earned: with 2 stars, i 0 and 1 are lit
            // and i 2 stays transparent.
            child.GetComponent<UnityEngine.UI.Image>().color = model != null && i < model.stars ? new Color(1,1,1,1) : new Color(1,1,1,0);
        }
    }

    public void OnClick()
    {
        if (!unlock)
            return;

        if (OnSelected != null)
        {
            OnSelected(cfg);
        }
    }
}
