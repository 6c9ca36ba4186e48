/*
 * Spawns the stack of AirController pieces above a column, sorts them into lists by skill number,
 * and scales their power. InitLevel chooses between a single-piece pack built from the first
 * Battle.Pack entry and the full pack, depending on detectStep. SetBattlePack replaces the old
 * pieces and then raises ReadyLevelActionEvent for ProgressController. OnRebuildLevel either
 * reinitialises the level or restacks only the pieces still in game. SaveWeight and StartWeight
 * store and restore starting power through Settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {
	
	#region Variables
	
	public GameObject airPrefab;
	public float spacing = 0.2f;
	public GameObject column;
	
	/// <summary>
	/// Pieces from the latest SetBattlePack. The array index is the stack slot a piece was created
	/// in. The four lists hold the pieces with skill 4, 5, 3 and 1.
	/// </summary>
	private AirController[] airs;
	private List<AirController> leaderPack = new List<AirController>();
	private List<AirController> jokerPack = new List<AirController>();
	private List<AirController> doublePack = new List<AirController>();
	private List<AirController> gambitPack = new List<AirController>();
	
	#endregion
	
	#region Unity API
	
	private Transform tfColumn;
	/// <summary>
	/// When false, InitLevel spawns only one piece. It becomes true in the scene "Level_2_0", or
	/// when OnRebuildLevel is called with true.
	/// </summary>
	private bool detectStep;

	
	public static event EventController.ReadyLevelAction ReadyLevelActionEvent;
	
	void Start () {
		tfColumn = column.GetComponent<Transform>();

		if (ScenesManager.CurScene == "Level_2_0")
			detectStep = true;

		InitLevel();
		InitMusic ();	
	}

	/// <summary>
	/// Restores each piece's power from Settings.weightStart, keyed by model id. Every id must
	/// already be present from SaveWeight, because the dictionary indexer throws
	/// KeyNotFoundException for a missing key.
	/// </summary>
	public void StartWeight(){
		for (int i = 0; i < airs.Length; i++) {
			airs[i].Model.power = Settings.weightStart[airs[i].Model.id];
		}
	}

	/// <summary>
	/// Rebuilds the saved weights. For a repeated id only the first power is kept, but TotalPower
	/// adds every entry. For example, ids 1 and 1 with powers 10 and 20 give weightStart {1: 10}
	/// and TotalPower 30.
	/// </summary>
	public void SaveWeight(AirModel[] pack){	
		Settings.weightStart = new Dictionary<int, int>();
		Settings.TotalPower = 0;
		for (int i = 0; i < pack.Length; i++) {
			if(!Settings.weightStart.ContainsKey(pack[i].id)){
				Settings.weightStart.Add(pack[i].id, pack[i].power);
			}
			Settings.TotalPower += pack[i].power;
		}
	}
	
	private void InitMusic(){
		SoundManager.Inst.Init (Camera.main.gameObject);
		
		// Levels 1–2 play the first track, levels 3–5 the second, and any higher level the third.
		if(Battle.levelCfg.level <= 2){
			SoundManager.Inst.PlayMusic(SoundManager.Inst.levelMusic_1);	
		}else if(Battle.levelCfg.level <= 5) {
			SoundManager.Inst.PlayMusic(SoundManager.Inst.levelMusic_2);	
		} else {
			SoundManager.Inst.PlayMusic(SoundManager.Inst.levelMusic_3);	
		}
	}

	#endregion

	/* InitLevel Method init a current level*/
	void InitLevel(){

		// First phase: a one-element pack holding Battle.Pack[0], whose power is remembered in
		// Settings.startPower. Otherwise the first model's power is reset from startPower and the
		// whole pack is spawned.
		if (!detectStep) {
			AirModel[] p = new AirModel[1];
			p [0] = Battle.Pack [0];
			Settings.startPower = p [0].power;
			SetBattlePack (p);

			if(Application.loadedLevelName != "Level_2_0") { 
				// Three calls multiply power by EXPENDABLE_WEIGHT_REMOVE three times. Each call
				// floors the result and raises it to 1 if it falls to 0 or below.
				ChangeWeight (Settings.EXPENDABLE_WEIGHT_REMOVE);
				ChangeWeight (Settings.EXPENDABLE_WEIGHT_REMOVE);
				ChangeWeight (Settings.EXPENDABLE_WEIGHT_REMOVE);
			}
		} else {
			if(Application.loadedLevelName != "Level_2_0") { 
				Battle.Pack[0].power = Settings.startPower;
			}
			SetBattlePack (Battle.Pack);
			ChangeWeight (Settings.EXPENDABLE_WEIGHT_REMOVE);
			ChangeWeight (Settings.EXPENDABLE_WEIGHT_REMOVE);
			ChangeWeight (Settings.EXPENDABLE_WEIGHT_REMOVE);
		}
	}

	private void RemoveAirs(){
		leaderPack.Clear ();
		jokerPack.Clear ();
		doublePack.Clear ();
		gambitPack.Clear ();

		if (airs == null)
			return;
		for (int i = 0; i < airs.Length; i++) {
			Destroy(airs[i].gameObject);
		}
	}
	/* SetBattlepack method instances a posebale airs*/
	void SetBattlePack(AirModel[] airModels){		
		
		// The skill lists are cleared and the old objects destroyed before the array is replaced,
		// so no list keeps a piece that no longer exists.
		RemoveAirs ();

		int l = airModels.Length;
		airs = new AirController[l];
		
		for (int i = 0; i < l; i++) {
			airs [i] = InitAir(airModels[i], i);
			
			// A piece has one skill value, so it joins at most one list. Skills other than 1, 3, 4
			// and 5 join none.
			if(airs[i].Model.skill == 4) {
				leaderPack.Add(airs[i]);
			}
			
			if(airs[i].Model.skill == 5) {
				jokerPack.Add(airs[i]);
			}
			
			if(airs[i].Model.skill == 3) {
				doublePack.Add(airs[i]);
			}
			
			if(airs[i].Model.skill == 1) {
				gambitPack.Add(airs[i]);
			}

		}
		// Raised only after every piece exists, so OnReadyLevel's GetAirs and TotalAmount see the
		// new set.
		ReadyLevelActionEvent (detectStep);
		
	}
	
	/* InitAir method create new air to the battle*/
	AirController InitAir(AirModel model, int index){
		GameObject newAir = Instantiate (airPrefab, CreatePosition (index), CreateRotation(index));
		return newAir.GetComponent<AirPrefab>().Init(model);
	}


	/* CreatePosition method create new air's position*/
	Vector3 CreatePosition(int index){
		// Slot height is column y plus its y scale plus 0.1 plus spacing times index. For example,
		// column y 0, scale 1, spacing 0.2 and index 2 give y = 0 + 1 + 0.1 + 0.4 = 1.5.
		return new Vector3 (tfColumn.position.x, tfColumn.position.y + tfColumn.localScale.y + 0.1f + spacing * index, tfColumn.position.z);
	}

	/* CreateRotation method create new air's rotation*/
	Quaternion CreateRotation(int index){
		// Every slot gets the same 90° rotation about x, whatever the index.
		return Quaternion.Euler (90, 0, 0);
	}

	/* GetAirs returns an array of initiated airs*/
	public AirController[] GetAirs(){
		return airs;
	}
	
	/// <summary>
	/// ToArray returns a new array, so callers cannot change the grouping lists.
	/// </summary>
	public AirController[] GetLeaderAirs(){
		return leaderPack.ToArray ();
	}
	
	public AirController[] GetJokerAirs(){
		return jokerPack.ToArray ();
	}
	
	public AirController[] GetDoublerAirs(){
		return doublePack.ToArray ();
	}
	
	public AirController[] GetGambitAirs(){
		return gambitPack.ToArray ();
	}

	/// <summary>
	/// With true, detectStep is set and the whole level is rebuilt. With false, the pieces still in
	/// game are moved into consecutive slots from 0, which closes gaps left by removed pieces, and
	/// their velocity is cleared.
	/// </summary>
	public void OnRebuildLevel(bool isDetectStep){
		if (isDetectStep) {
			detectStep = isDetectStep;
			InitLevel();
			return;
		}
		int ind = 0;
		for (int i = 0; i < airs.Length; i++) {
			if (!airs[i].InGame)
				continue;
			airs[i].gameObject.transform.position = CreatePosition(ind);
			airs[i].gameObject.transform.rotation = CreateRotation(ind);
			airs[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
			ind++;
		}
	}
	
	/// <summary>
	/// Power is multiplied and floored, with a minimum of 1. For example, 7 × 0.5 = 3.5 becomes 3,
	/// and 1 × 0.5 = 0.5 becomes 0 and is then raised to 1.
	/// </summary>
	public void ChangeWeight(float value){
		foreach (AirController air in airs) {
			
			air.Model.power = Mathf.FloorToInt(air.Model.power * value);
			
			if(air.Model.power <= 0) {
				air.Model.power = 1;	
			}
		}
		
	}
	
	
	/// <summary>
	/// Integer halving with the same minimum: 5 becomes 2, and 1 becomes 0 and is then raised to 1.
	/// </summary>
	public void ChangeWeight2() {
		foreach (AirController air in airs) {
			air.Model.power = air.Model.power / 2;
			if(air.Model.power <= 0) {
				air.Model.power = 1;	
			}
		}
	}

	
	/// <summary>
	/// Passes the factor to the column's RotationPhysic. Nothing happens if the column has none.
	/// </summary>
	public void ChangeColumnSpeed(float value) {
		RotationPhysic rot = column.GetComponent<RotationPhysic>();
		if (rot != null) {
			rot.MultiplyForPlayer(value);
		}
	}
	
}
