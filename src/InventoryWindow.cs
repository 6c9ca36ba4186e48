/*
 * Inventory screen that fills one shared content panel with whichever content block the active tab
 * asks for. The tabs are repeat cars (amount above 1), expendables, shirts, cartoons, or the whole
 * pack for selling. Each tab gets its block component from contentPanel, initialises it, and
 * copies the block's cell size and column count into the panel's GridLayoutGroup through
 * SetSettings. flagSell records whether the car list is the sell list. UpdateView, run when a car
 * is picked, then opens either the confirm window to sell it or the info window to show it. The
 * shirt click event is subscribed in Init and removed in ReInit.
 */
using UnityEngine.UI;
using UnityEngine;

public class InventoryWindow : BaseWindow
{
	public MainWindow mainWindow;
	public InfoWindow infoWindow;
	public ConfirmWindow confirmWindow;
	public TogglePanel togglePanel;
    public Image image;
	public RectTransform contentPanel;
    /// <summary>
    /// Set to true only by OnSell and to false by OnRepeat; UpdateView reads it to choose between
    /// selling and showing info.
    /// </summary>
    private bool flagSell;
    /// <summary>
    /// Car waiting for the confirm answer; it is set in UpdateView and sold in OnChoseAir.
    /// </summary>
    private AirModel selectedAirModel;

	public override int GetCode()
	{
		return 7;
	}

    protected override void Init (BaseCfg cfg)
    {
        base.Init (cfg);
        image.sprite = AssetBundleUnload.Instance.GetWindowsById(1);
        CustomUIPrefab.ClickActionEvent += OnShirtSelected;
    }

    protected override void AfterShow ()
    {
        // The window always opens on tab 0 with the repeat list, whatever tab was open before.
        togglePanel.SetSelect(0);
        OnRepeat();
    }

    protected override void ReInit ()
    {
        CustomUIPrefab.ClickActionEvent -= OnShirtSelected;
    }

    private void OnShirtSelected (ShirtModel model)
    {
        // The chosen shirt id is stored through General, and the shirt tab is rebuilt with that
        // id.
        General.SetSelectedShirtId(model.id);
        OnCustom();
    }

	public void OnRepeat()
	{
        flagSell = false;
		AirContentBlock block = contentPanel.GetComponent<AirContentBlock>();

        System.Collections.Generic.List<AirModel> airModelsRepeat = new System.Collections.Generic.List<AirModel>();
        AirModel[] airModels = General.GetPack();
        for (int i = 0; i < airModels.Length; i++)
        {
            // Only cars owned more than once are listed; for example, amounts 1, 3 and 2 give a
            // list of the last two.
            if (airModels[i].amount > 1) {
                airModelsRepeat.Add(airModels[i]);
            }
        }

        block.Init(airModelsRepeat.ToArray(), this, false, false, false);

        SetSettings(block);
	}

	public void OnExpend()
	{
        ExpendableContentBlock block = contentPanel.GetComponent<ExpendableContentBlock>();
        SetSettings(block);
        block.Init(true);
	}

	public void OnCustom()
	{
		CustomContentBlock block = contentPanel.GetComponent<CustomContentBlock>();
        block.Init(true, General.GetSelectedShirtId());
        SetSettings(block);
	}

    public void OnCartoon()
    {
        CartoonContentBlock block = contentPanel.GetComponent<CartoonContentBlock>();
        block.Init(true, 1);
        SetSettings(block);
    }

    public void OnSell()
    {
        flagSell = true;
        AirContentBlock block = contentPanel.GetComponent<AirContentBlock>();
        block.Init(General.GetPack(), this, false, true, true);
        SetSettings(block);
    }

    public override void UpdateView ()
    {
        // Takes the first selected car, so at least one car must be selected when this runs.
        AirModel selectedAir = contentPanel.GetComponent<AirContentBlock>().GetSelected()[0];
        if (flagSell) {
            // Each sell click adds one subscription, and OnChoseAir removes it before acting, so
            // one answer is handled once.
            ConfirmWindow.ChooseActionEvent += OnChoseAir;
            selectedAirModel = selectedAir;
            confirmWindow.Show(null);
        }else {
            InfoCfg cfg = new InfoCfg();
            cfg.air = selectedAir;
            infoWindow.Show(cfg);
        }
		
        // Clears the selection so the same car can be picked again.
        contentPanel.GetComponent<AirContentBlock>().UnSelections();
    }

	void OnChoseAir (bool result)
	{
        // The handler unsubscribes before checking the answer, so a cancel also detaches it.
        ConfirmWindow.ChooseActionEvent -= OnChoseAir;
        if (!result) {
            return;	
        }
        Trade.Sell(selectedAirModel);
        // The sell list is rebuilt from the pack after the sale.
        OnSell();
	}

	public void OnClose()
	{
		Hide();
		mainWindow.Show(null);
	}

	/// <summary>
	/// Makes the shared grid match the block being shown; each tab method calls this for its own
	/// block.
	/// </summary>
	private void SetSettings(BaseContentBlock block)
	{
		GridLayoutGroup grid = contentPanel.GetComponent<GridLayoutGroup>();
		grid.cellSize = block.cellSize;
		grid.constraintCount = block.constraintCount;
	}
}
