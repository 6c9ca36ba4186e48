/*
 * Fills the block with expendable items. When my is true they come from the player's own stock,
 * otherwise from the manager's full list.
 */
using UnityEngine;

public class ExpendableContentBlock : BaseContentBlock {

	[SerializeField]private GameObject expendableUIPrefab;

	public void Init(bool my){
		ReInit();
		ExpendableModel[] models = (!my)? ExpendableManager.Inst.GetList() : General.GetExpendables();
		for (int i = 0; i < models.Length; i++){
			CreateExpendable(models[i], my);
		}
	}

	private void CreateExpendable(ExpendableModel model, bool my){
		GameObject obj = GameObject.Instantiate(expendableUIPrefab);
		obj.transform.SetParent(transform, false);
		ExpendableUIPrefab prefab = obj.GetComponent<ExpendableUIPrefab>();
		// my is assigned before Model, so it is already set if the Model setter reads it.
		prefab.my = my;
		prefab.Model = model;
	}
}
