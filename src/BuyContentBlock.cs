/*
 * Fills the block with one buy item for each model the buy manager lists, with the last model
 * placed first.
 */
using UnityEngine;

public class BuyContentBlock : BaseContentBlock {

	[SerializeField]private GameObject buyItemUIPrefab;
	
	public void Init()
	{
		ReInit();
		BuyModel[] models = BuyManager.Inst.GetList();
		// Walks the list backwards, so the last model becomes the first child and shows first in
		// the layout.
		for (int i = models.Length - 1; i > -1; i--){
			CreateBuyItem(models[i]);
		}
	}
	
	private void CreateBuyItem(BuyModel model)
	{
		GameObject obj = GameObject.Instantiate(buyItemUIPrefab);
		obj.transform.SetParent(transform, false);
		BuyItemUIPrefab prefab = obj.GetComponent<BuyItemUIPrefab>();
		prefab.Model = model;	
	}
}
