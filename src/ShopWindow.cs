/*
 * Shop with tabs for shirts, boosts, expendables and coin packs, all sharing one content panel
 * whose grid takes each block's cell size and column count. Init subscribes to the item click
 * events and to Trade's out-of-coins event, and ReInit removes them. Shirt, boost and expendable
 * clicks must first pass Trade.Check. The model is then stored while ConfirmWindow asks, and the
 * matching OnChose handler unsubscribes, buys on yes and redraws its tab. Coin packs go through
 * the platform store and are credited only when paid. Running out of coins switches to the
 * coin-pack tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopWindow : BaseWindow 
{
	[SerializeField] private MainWindow mainWindow;
	[SerializeField] private ConfirmWindow confirmWindow;
    [SerializeField] private BoosterAirWindow boosterAirWindow;
    public TogglePanel togglePanel;
    public RectTransform contentPanel;
    public Image image;

    /// <summary>
    /// These three fields hold the pending item between the click and the confirm answer; each is
    /// cleared after a successful buy.
    /// </summary>
    private ExpendableModel expendableSelected;
    private BoostModel boostSelected;
    private ShirtModel shirtSelected;

    public override int GetCode()
    {
        return 14;
    }

    protected override void Init (BaseCfg cfg)
	{
		base.Init (cfg);
        image.sprite = AssetBundleUnload.Instance.GetWindowsById(1);
        SoundManager.Inst.PlayMusic(SoundManager.Inst.shopMusic);
		CustomUIPrefab.ClickActionEvent += OnShirtSelected;
        BoostUIPrefab.ClickActionEvent += OnBoostSelected;
        ExpendableUIPrefab.ClickActionEvent += OnExpendableSelected;  
        BuyItemUIPrefab.ClickActionEvent += OnBuyItemSelected;
        Trade.EndedCoinsActionEvent += OnEndedCoins;
	}

	void OnEndedCoins ()
	{
		// Tab 1 is the coin-pack list, shown whenever Trade reports that coins ran out.
		togglePanel.SetSelect(1);
		OnBuyItems();
	}

	protected override void AfterShow()
	{
		// The shop always opens on tab 0 with the shirt list.
		togglePanel.SetSelect(0);
		OnCustom();
	}

	protected override void ReInit()
	{
		CustomUIPrefab.ClickActionEvent -= OnShirtSelected;
        BoostUIPrefab.ClickActionEvent -= OnBoostSelected;
        ExpendableUIPrefab.ClickActionEvent -= OnExpendableSelected;
        BuyItemUIPrefab.ClickActionEvent -= OnBuyItemSelected;
        Trade.EndedCoinsActionEvent -= OnEndedCoins;
	}

	public void OnClose()
	{
		Hide ();
		mainWindow.Show(null);	
	}

	private void OnExpendableSelected(ExpendableModel model)
	{
        // An item that fails Trade.Check is ignored without showing the confirm window.
        if (!Trade.Check(model)) {
			return;
		}
		expendableSelected = model;
		// Adds one subscription per click; OnChoseExpendable removes it before acting.
		ConfirmWindow.ChooseActionEvent += OnChoseExpendable;
        confirmWindow.Show(null);
	}

    private void OnBuyItemSelected (BuyModel model)
    {
        // The pack's name is the store's product id; only a paid purchase adds its coins.
        Billing.Store.Purchase(model.name, delegate (bool paid) {
            if (paid) {
                Trade.Buy(model);
            }
        });
    }

    private void OnBoostSelected (BoostModel model)
    {
        if (!Trade.Check(model)) {
            return;
        }
        boostSelected = model;
        ConfirmWindow.ChooseActionEvent += OnChoseBoost;
        confirmWindow.Show(null);
    }

    private void OnShirtSelected(ShirtModel model)
    {
        if (!Trade.Check(model)) {
            return;
        }
        shirtSelected = model;
        ConfirmWindow.ChooseActionEvent += OnChoseShirt;
        confirmWindow.Show(null);
    }

	private void OnChoseExpendable (bool result)
	{
        ConfirmWindow.ChooseActionEvent -= OnChoseExpendable;
        if (!result) {
            return;     
        }
        Trade.Buy(expendableSelected);
        expendableSelected = null;
        OnExpendable();
	}

    private void OnChoseBoost (bool result)
    {
        ConfirmWindow.ChooseActionEvent -= OnChoseBoost;
        if (!result) {
            return;     
        }
        // Checked again after the confirm; if the check fails, nothing is bought and the boost
        // stays selected.
        if (Trade.Check(boostSelected)) {
            // The result of Trade.Buy goes to BoosterAirWindow in an OpenBoosterCfg, and the shop
            // hides behind it.
            OpenBoosterCfg cfg = new OpenBoosterCfg(Trade.Buy(boostSelected));
            boosterAirWindow.Show(cfg);
            boostSelected = null;
            Hide();
        }
    }

    private void OnChoseShirt (bool result)
    {
        ConfirmWindow.ChooseActionEvent -= OnChoseShirt;
        if (!result) {
            return;     
        }
        Trade.Buy(shirtSelected);
        shirtSelected = null;
        OnCustom();
    }

    public void OnCustom ()
    {
        CustomContentBlock block = contentPanel.GetComponent<CustomContentBlock>();
        SetSettings(block);
        // InventoryWindow uses the same block with true and the selected shirt id instead of false
        // and 0.
        block.Init(false, 0);
    }

    public void OnBoost ()
    {
        BoostContentBlock block = contentPanel.GetComponent<BoostContentBlock>();
        SetSettings(block);
        block.Init();
    }

    public void OnExpendable()
    {
        ExpendableContentBlock block = contentPanel.GetComponent<ExpendableContentBlock>();
        SetSettings(block);
        block.Init(false);
    }

    public void OnBuyItems()
    {
        BuyContentBlock block = contentPanel.GetComponent<BuyContentBlock>();
        SetSettings(block);
        block.Init();
    }

    /// <summary>
    /// Copies the shown block's cell size and column count into the shared grid.
    /// </summary>
    private void SetSettings(BaseContentBlock block)
    {
        GridLayoutGroup grid = contentPanel.GetComponent<GridLayoutGroup>();
        grid.cellSize = block.cellSize;
        grid.constraintCount = block.constraintCount;
    }
}
