/*
 * On Init it builds one buy button for each amount and price pair. OnCancel destroys those
 * buttons, shows the main window and hides this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyWindow : BaseWindow {
	
	[SerializeField] 
	RectTransform contentPanel;
	
	[SerializeField]
	GameObject energyButtonPrefab;

	public GameObject mainWindow;
	public Image image;
	
	/// <summary>
	/// Paired by index with energyPrice: Build reads energyPrice[i] for each i of energyItem, so
	/// both arrays need the same length.
	/// </summary>
	private int[] energyItem = new int[]{5, 10, 20};
	private int[] energyPrice = new int[]{150, 300, 600};
	
	public override int GetCode()
	{
		return 0;
	}

	protected override void Init(BaseCfg cfg)
	{
		base.Init(cfg);
		image.sprite = AssetBundleUnload.Instance.GetWindowsById(1);
		Build ();
	}

	private void Clear()
	{
		contentPanel.tag = "Parent";
		var actives = contentPanel.GetComponentsInChildren<EnergyBuyButtonUIPrefab>();
		// Walks from the last child to the first; Destroy takes effect at the end of the frame.
		for (int i = actives.Length-1; i > -1 ; i--) {
			Destroy(actives[i].gameObject);
		}
	}

	private void Build()
	{
		
		for (int i = 0; i < energyItem.Length; i++) {
			var inst = GameObject.Instantiate(energyButtonPrefab).GetComponent<EnergyBuyButtonUIPrefab>();
			inst.Init(energyItem[i], energyPrice[i]);
			inst.transform.SetParent(contentPanel, false);
		}

	}
	
	public void OnCancel()
	{
		Clear ();
		mainWindow.GetComponent<MainWindow>().Show (null);
		Hide ();
	}
}
