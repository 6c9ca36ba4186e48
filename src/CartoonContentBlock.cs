/*
 * Shows the cartoons the player has opened as items that cost 500. The open flags are rebuilt on
 * every Init from PlayerPrefs keys CartoonOpen1 to CartoonOpen9 into Settings.CartoonsOpen.
 */
using UnityEngine;

public class CartoonContentBlock : BaseContentBlock {

	[SerializeField]private GameObject customUIPrefab;
	
	public void Init(bool my, int selectedId){
		ReInit();
		if (PlayerPrefs.HasKey("CartoonOpen1")) {
			Settings.CartoonsOpen = new int[9];
			for(int i=0; i<9; i++){
				Settings.CartoonsOpen[i] = PlayerPrefs.GetInt("CartoonOpen"+(i+1));
			}
		} else {
			// With no saved key the array stays all zeros, so no item is created.
			Settings.CartoonsOpen = new int[9];
		}
		
		for(int i=0; i<9; i++){
			// Only a flag of exactly 1 counts as open, and the array index i maps to cartoon id i
			// + 1.
			if(Settings.CartoonsOpen[i] == 1){
				CreateCartoon(i+1, my);
			}
		}
	}
	
	private void CreateCartoon(int id, bool my){
		CartoonModel model = new CartoonModel();
		model.id = id;
		model.cost = 500;

		GameObject obj = GameObject.Instantiate(customUIPrefab);
		obj.transform.SetParent(transform, false);
		CartoonUIPrefab prefab = obj.GetComponent<CartoonUIPrefab>();
		prefab.Model = model;
		prefab.isMy = my;
		prefab.UpdateView();
	}
}
