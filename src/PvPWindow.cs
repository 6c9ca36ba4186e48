/*
 * PvP setup screen where a slider picks how much total car power to fight with. The slider is
 * capped at the summed power of the player's pack, and the energy cost shown follows the slider.
 * Init fills the slider and texts and picks a random level with its icon. OnStartBattle asks the
 * server for an opponent at the slider's power. On success, OnBattleFind stores the enemy id in
 * Names.Enemy and passes the level, enemy pack, energy and power on to SelectAirWindow. On error,
 * only the error text is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PvPWindow : BaseWindow
{
	public MainWindow mainWindow;
	public SelectAirWindow selectAirWindow;
    public Slider powerSlider;
    public Text leftText;
    public Text centerText;
    public Text rightText;
    public Text costEnergy;
    public Image levelIcomImage;
    [SerializeField] private Text errorText;

    /// <summary>
    /// Level picked at random in GenerateLevel; it is reused for the battle config in OnBattleFind.
    /// </summary>
    private LevelCfg lvlConfig;
    public Image image;

    public override int GetCode()
    {
        return 9;
    }

    protected override void Init (BaseCfg cfg)
    {
        base.Init (cfg);
        image.sprite = AssetBundleUnload.Instance.GetWindowsById(1);
        InitSlider();
        UpdateTexts();

        GenerateLevel();
    }

    protected void OnEnable()
    {
        base.OnEnable();
        errorText.gameObject.SetActive(false);
    }

    void InitSlider ()
    {
        // Sorts the pack by power, highest first, using AirSort.
        Array.Sort(General.GetPack(), AirSort);
        AirModel[] airs = General.GetPack();
        int maxPower = 0;
        for (int i = 0; i < airs.Length; i++) {
            // The maximum is the sum of all powers; for example, cars of 30, 20 and 10 give 60.
            maxPower += airs[i].power;
        }
        powerSlider.maxValue = maxPower;
        // The minimum is 1 unless the pack has no power at all, in which case the range is 0 to 0.
        powerSlider.minValue = maxPower == 0 ? 0 : 1;
    }

    void GenerateLevel ()
    {
        lvlConfig = LevelAssets.GetInst().GetRandomLevelCfg();
        Rect rect = new Rect(0, 0, lvlConfig.icon.width, lvlConfig.icon.height);
        Vector2 piv = new Vector2(0.5f, 0.5f);
        // The sprite covers the whole texture, with its pivot at the centre.
        Sprite sp = Sprite.Create(lvlConfig.icon, rect, piv);
        levelIcomImage.sprite = sp;
    }

    void UpdateTexts ()
    {
        leftText.text = powerSlider.minValue.ToString();
        centerText.text = powerSlider.value.ToString();
        rightText.text = powerSlider.maxValue.ToString();
        // The energy cost uses the slider value truncated to an int.
        costEnergy.text = EnergyController.GetEnergy((int)powerSlider.value).ToString();
    }

    public void OnChangeSlider()
    {
        UpdateTexts();
    }

    private int AirSort(AirModel a, AirModel b)
    {
        // Negating the comparison gives descending order, so power 30 sorts before power 10.
        return a.power.CompareTo(b.power) * -1;
    }

    public void OnStartBattle ()
    {
        // CeilToInt rounds a fractional slider value up; for example, 12.3 is sent as 13.
        RequestServer request = ApiServer.BattleFind(1, Mathf.CeilToInt(powerSlider.value));
        request.Completed += OnBattleFind;
        StartCoroutine(request.Execute());
    }

    void OnBattleFind (RequestServer request)
    {
        // The error text is visible exactly when the request failed; OnEnable hides it again.
        errorText.gameObject.SetActive(request.error != null);
        if (request.error != null) {
            return;
        }
        BattleFindResponse response = new BattleFindResponse(request.result);
        Hide();
        SelectLevelConfig cfg = new SelectLevelConfig(lvlConfig, true);
        cfg.enemyPack = response.pack;
        if (response.id != string.Empty) {
            Names.Enemy = response.id;
        } else {
            Names.Enemy = string.Empty;
        }
        cfg.needEnergy = EnergyController.GetEnergy((int)powerSlider.value);
        // SelectAirWindow compares this required power with the total power of the cars the player
        // picks.
        cfg.needPower = (int)powerSlider.value;
        selectAirWindow.Show(cfg);
    }

    void OnInfoUser (RequestServer request)
    {
        if (request.error != null) {
            return;
        }

        InfoUserResponse response = new InfoUserResponse(request.result);
        Names.Enemy = response.name;
    }

    public void OnClose()
    {
        Hide();
        mainWindow.Show(null);
    }
}
