/*
 * Builds a list of aircraft items from an array of models and later reads back which of them the
 * player has selected. Init clears the block, creates one item per model and keeps them in airs,
 * in the same order as the models. GetSelected and UnSelections then walk that array.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AirContentBlock : BaseContentBlock
{
	public GameObject airUIPrefab;

	public AirUIPrefab[] airs{ get; private set; }

	public void Init(AirModel[] pack, BaseWindow window, bool useLight, bool showCost, bool forSell){
		ReInit();
		// ReInit has already queued the child objects for destruction, and this pass also destroys
		// any items from the previous Init before the array is replaced.
		if (airs != null) {
			for (int i = 0; i < airs.Length; i++) {
				if(airs[i] != null && airs[i].gameObject != null){
					GameObject.Destroy(airs[i].gameObject);
				}
			}
			airs = null;
		}

		airs = new AirUIPrefab[pack.Length];
		for (int i = 0; i < airs.Length; i++) {
			airs[i] = CreateAirs();
			airs[i].useLight = useLight;
			airs[i].isShowCost = showCost;
			airs[i].forSell = forSell;
			// The display flags are set before Model, so they are already in place when the model
			// is assigned.
			airs[i].Model = pack[i];
			airs[i].OwnerWindow = window;
		}
		
	}
	
	private AirUIPrefab CreateAirs()
	{
		GameObject obj = Instantiate(airUIPrefab, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 0));
		obj.transform.SetParent(transform, false);
		return obj.GetComponent<AirUIPrefab>();
	}

	/// <summary>
	/// Collects the models of selected items in display order, and returns an empty array when none
	/// is selected.
	/// </summary>
	public AirModel[] GetSelected()
	{
		List<AirModel> list = new List<AirModel>();
		for (int i = 0; i < airs.Length; i++) {
			if(airs[i].isSelected){
				list.Add(airs[i].Model);
			}
		}
		return list.ToArray();
	}

	public void UnSelections()
	{
		for (int i = 0; i < airs.Length; i++) {
			airs[i].UnSelect();
		}
	}
}
