/*
 * Lists shirts with ids up to Settings.TOTAL_SHIRTS_IN_GAME: owned ones when my is true, shop ones
 * otherwise. Each shirt costs 500.
 */
using UnityEngine;

public class CustomContentBlock : BaseContentBlock {

	[SerializeField]private GameObject customUIPrefab;
	
	public void Init(bool my, int selectedId){
		ReInit();
		// The upper bound is inclusive. For example, with a total of 5 the player's view checks
		// ids 1 to 5 and the shop view checks ids 2 to 5.
		for(int i= my ? 1 : 2; i<(Settings.TOTAL_SHIRTS_IN_GAME + 1); i++){
			CreateShirt(i, my, selectedId == i);
		}
	}
	
	private void CreateShirt(int id, bool my, bool selected){
		ShirtModel model = new ShirtModel();
		model.id = id;
		model.cost = 500;
		if(!my && General.Has(model)){
			return;
		}
		// Shirt 1 always shows in the player's own list, even though ownership is not checked for
		// it.
		if(my && !General.Has(model) && model.id != 1){
			return;
		}
		GameObject obj = GameObject.Instantiate(customUIPrefab);
		obj.transform.SetParent(transform, false);
		CustomUIPrefab prefab = obj.GetComponent<CustomUIPrefab>();
		prefab.Model = model;
		prefab.isMy = my;
		prefab.isSelected = selected;
		prefab.UpdateView();
	}
}
