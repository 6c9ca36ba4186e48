/*
 * Builds a scrolling album of the models in the selected group, each item marked as present or not
 * in the array returned by General.GetPack(false). Enabling the window or choosing a group runs
 * UpdateContent. It locks the group buttons, clears the old items and starts CreateContent. That
 * coroutine creates one item per model plus two empty items, subscribes OnClickAir to the static
 * item click event and unlocks every group button except the selected one. ClearContent undoes all
 * of this. Clicking an item opens infoWindow with its model.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlbumWindow : BaseWindow {


	public MainWindow mainWindow;
	public InfoWindow infoWindow;

	public GameObject contentPrefab;
	public RectTransform contentPanel;
	public Image image;
	 

	[SerializeField]
	Button[] groupButtons;
	/// <summary>
	/// One-based group number; the button at index selectedGroup-1 is the one kept
	/// non-interactable.
	/// </summary>
	int selectedGroup = 1;


	public override int GetCode()
	{
		return 5;
	}

	protected override void Init(BaseCfg cfg)
	{
		base.Init(cfg);
		image.sprite = AssetBundleUnload.Instance.GetWindowsById(1);
	}

	protected void OnEnable(){
		base.OnEnable ();
		UpdateContent ();
	}

	void UpdateContent(){
		for (int i = 0; i < groupButtons.Length; i++) {
			groupButtons[i].interactable = false;
		}

		// ClearContent calls StopAllCoroutines, so it must run before StartCoroutine or it would
		// stop the new build too.
		ClearContent();
		StartCoroutine (CreateContent ());
	}

	IEnumerator CreateContent(){

		AirModel[] pack = General.GetPack (false);

		yield return new WaitForSeconds(0.01f);
		
		AirModel[] models  = AirManager.Inst.GetAirsByGroup(selectedGroup, true);
		for (int i = 0; i < models.Length; i++) {
			var inst = GameObject.Instantiate (contentPrefab).GetComponent<AirAlbumUIPrefab> ();
			inst.transform.SetParent (contentPanel, false);
			inst.OwnerWindow = this;
			
			inst.Model = models[i];
			inst.IsExist = IsExistIn(models[i], pack);
		}
		
		AirAlbumUIPrefab emptyItem;
		
		for (int i = 0; i < 2; i++) {
			emptyItem = GameObject.Instantiate (contentPrefab).GetComponent<AirAlbumUIPrefab> ();
			emptyItem.transform.SetParent (contentPanel, false);
			emptyItem.OwnerWindow = this;
			
			emptyItem.IsExist = false;
		}
		// ClearContent removed this handler first, so a finished build leaves one subscription.
		AirAlbumUIPrefab.ClickActionEvent += OnClickAir;

		for (int i = 0; i < groupButtons.Length; i++) {
			groupButtons[i].interactable = (i == selectedGroup-1 ? false : true);
		}

		// Resets the scroll to its left end after the frame ends, once the new items are in place.
		yield return new WaitForEndOfFrame ();
		GetComponentInChildren<ScrollRect>().horizontalNormalizedPosition = 0;

	}

	void OnClickAir(AirModel model)
	{
		var cfg = new InfoCfg();
		cfg.air = model;

		infoWindow.Show(cfg);
	}

	/// <summary>
	/// Linear search by id: true as soon as one pack entry shares the model's id, false for an
	/// empty pack.
	/// </summary>
	bool IsExistIn(AirModel model, AirModel[] pack)
	{
		for (int i = 0; i < pack.Length; i++) {
			if (pack[i].id == model.id){
				return true;
			}
		}
		return false;
	}

	private void ClearContent()
	{
		StopAllCoroutines ();
		var actives = contentPanel.GetComponentsInChildren<AirAlbumUIPrefab>();
		for (int i = 0; i < actives.Length; i++) {
			Destroy(actives[i].gameObject);
		}

		AirAlbumUIPrefab.ClickActionEvent -= OnClickAir;
	}

	public void OnBack(){

		ClearContent();
		mainWindow.Show (null);
		Hide ();
	}

	public void SelectGroup(int value){
		selectedGroup = value;
		UpdateContent ();
	}


}
