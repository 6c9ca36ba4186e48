/*
 * Fills the block with one boost item for each model the boost manager lists, in list order.
 */
using UnityEngine;

public class BoostContentBlock : BaseContentBlock {

	[SerializeField]private GameObject boostUIPrefab;
	
	public void Init(){
		ReInit();
		BoostModel[] models = BoostManager.Inst.GetList();
		for (int i = 0; i < models.Length; i++){
			CreateBoost(models[i]);
		}
	}
	
	private void CreateBoost(BoostModel model){
		GameObject obj = GameObject.Instantiate(boostUIPrefab);
		obj.transform.SetParent(transform, false);
		BoostUIPrefab prefab = obj.GetComponent<BoostUIPrefab>();
		prefab.Model = model;
	}
}
