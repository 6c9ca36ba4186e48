/*
 * Shows the details of the model held in an InfoCfg. Init stores the config, then InitAir builds a
 * sprite from the model's texture, fills in power and cost, and writes each description line from
 * a localized template with a value from AirManager. The skill image is hidden.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class InfoWindow : BaseWindow
{

    [SerializeField]
    private Image airImage;

    [SerializeField]
    private Image skillImage;

    [SerializeField]
    private Text powerText;

    [SerializeField]
    private Text costText;

    [SerializeField]
    private Text nameDesText;

    [SerializeField]
    private Text speedDesText;

    [SerializeField]
    private Text racingDesText;

    [SerializeField]
    private Text powerDesText;

    [SerializeField]
    private Text capacityDesText;

    [SerializeField]
    private Text weightDesText;

    [SerializeField]
    private Text yearDesText;

    private InfoCfg config;

    public override int GetCode()
    {
        return 6;
    }

    protected override void Init(BaseCfg cfg)
    {
        base.Init(cfg);
        // Any config that is not an InfoCfg throws here, before any view is filled.
        config = (InfoCfg) cfg;
        InitAir();
    }

    private void InitAir()
    {
        // An explicit reference cast, so an asset that is not a Texture2D throws
        // InvalidCastException.
        Texture2D tex = (Texture2D)AirAssets.GetInst().GetCar(config.air.id);
        // Fixed 1024 by 768 area from the bottom-left corner; Sprite.Create needs this rect to lie
        // inside the texture.
        Rect rect = new Rect(0, 0, 1024, 768);
        Vector2 pivot = new Vector2(0.5f, 0.5f);
        Sprite newSprite = Sprite.Create(tex, rect, pivot);
        airImage.sprite = newSprite;
        powerText.text = config.air.power.ToString();
        costText.text = config.air.cost.ToString();
        InitDescription(config.air.id);
        InitSkill(config.air.skill);
    }

    private void InitDescription(int id)
    {
        // Each template is a composite format string whose {0} receives the value AirManager gives
        // for this id.
        nameDesText.text = string.Format(LanguageManager.Instance.GetTextValue("INFO_WINDOW_DES_NAME"), AirManager.Inst.GetName(id));
        speedDesText.text = string.Format(LanguageManager.Instance.GetTextValue("INFO_WINDOW_DES_SPEED"), AirManager.Inst.GetSpeed(id));
        racingDesText.text = string.Format(LanguageManager.Instance.GetTextValue("INFO_WINDOW_DES_RACING"), AirManager.Inst.GetRacing(id));
        powerDesText.text = string.Format(LanguageManager.Instance.GetTextValue("INFO_WINDOW_DES_POWER"), AirManager.Inst.GetPower(id));
        capacityDesText.text = string.Format(LanguageManager.Instance.GetTextValue("INFO_WINDOW_DES_CAPACITY"), AirManager.Inst.GetCapacity(id));
        weightDesText.text = string.Format(LanguageManager.Instance.GetTextValue("INFO_WINDOW_DES_WEIGHT"), AirManager.Inst.GetWeight(id));
        yearDesText.text = string.Format(LanguageManager.Instance.GetTextValue("INFO_WINDOW_DES_YEAR"), AirManager.Inst.GetYear(id));
    }

    private void InitSkill(int skillId)
    {
        skillImage.gameObject.SetActive(false);
    }

}
