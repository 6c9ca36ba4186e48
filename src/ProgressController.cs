/*
 * Runs the turn loop and the scoring. OnAttack blocks input and, after RESULT_STEP_TIME,
 * ProcessResultStep applies the skill checks, recounts the score, and publishes
 * UpdateProgressActionEvent. It then either ends the phase or level, or passes the turn to the AI
 * or to the player's start dialog. CountingResult validates each piece, sums the power won by each
 * side, sets the mega win and fail flags, and decides whether the side that just moved earns an
 * extra move. State is shared with LevelController, through its piece arrays and weights, and with
 * Settings, through TotalPower and lastAirs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class ProgressController : MonoBehaviour {

	public LevelController levelController;
	public AIController aiController;
	public GameObject WinWindowPrefab;
	public RectTransform parentWindow;
	public StepPanel stepPanel;
	
	public bool isPvp;
	public bool useReplay;
	public bool useFirst;

	/// <summary>
	/// The column's RotationPhysic, which is told through SetStep whose turn it is.
	/// </summary>
	private RotationPhysic columnRot;
	
	/// <summary>
	/// Power won by each side at the previous count. It is the baseline for the gain checked for an
	/// extra move.
	/// </summary>
	private int imOldPerWin;
	private int enemyOldPerWin;
	/// <summary>
	/// When set, the next RefreshLevelAndCurrentStep keeps the current turn instead of flipping it,
	/// and then clears the flag.
	/// </summary>
	private bool extraMove;
	private int winStars;
	/// <summary>
	/// Makes sure the single-doubler message in CheckDoubles is shown at most once.
	/// </summary>
	private bool show = true;


	

	public bool IsMegaFail { get; private set; }
	public bool IsMegaWin { get; private set;}
	public bool CurrentEnemyStep { get; private set; }
	/// <summary>
	/// AttackController accepts a swipe only while this is true.
	/// </summary>
	public bool PermissionStep { get; private set;}
	
	public int ImAmountWin { get; private set; }
	public int ImPowerWin { get; private set; }
	
	public int EnemyAmountWin  { get; private set; }
	public int EnemyPowerWin  { get; private set; }
	
	public int TotalAmount  { get; private set; }
	public int TotalPower  { get; private set; }
	public bool DetectedStep  { get; private set; }
	
	/// <summary>
	/// Snapshot of Settings.TotalPower. It is refilled by CountingConstWeight whenever it is still
	/// 0.
	/// </summary>
	public int ConsTotalPower  { get; private set; }
	
	
	
	public static event EventController.UpdateProgressAction UpdateProgressActionEvent;
	public static event EventController.RebuildLevelProgressAction RebuildLevelProgressEvent;

	void Start(){
		Settings.lastAirs = new List<AirController> ();
		columnRot = levelController.column.GetComponent<RotationPhysic>();
		ConsTotalPower = Settings.TotalPower;
	}

	/// <summary>
	/// PermissionStep is cleared at once, so further swipes during the wait are ignored until the
	/// turn is handed out again.
	/// </summary>
	public void OnAttack(bool enemy){
		PermissionStep = false;
		StartCoroutine (WaitProcessResultStep ());
	}
	
	IEnumerator WaitProcessResultStep(){
		yield return new WaitForSeconds (Settings.RESULT_STEP_TIME);
		ProcessResultStep ();
	}

	/// <summary>
	/// Validates the in-game joker pieces. The first one found winning stops the search, shows the
	/// message, and calls SetRotOpposite on every piece that is in game and not in the deck.
	/// </summary>
	private void CheckJokers(){
		
		AirController[] airs = levelController.GetJokerAirs ();
		bool isWin = false;
		foreach (AirController air in airs) {
			if (!air.InGame)
				continue;
			air.Valid();
			if(air.IsWin){
				isWin = true;
				break;
			}
		}
		if (!isWin)
			return;
		TextShowerManager.Inst.Show (LanguageManager.Instance.GetTextValue ("SHOWER_SKILL_5"));
		AirController[] allAirs = levelController.GetAirs();
		
		foreach (AirController air in allAirs) {
			
			if(!air.InGame || air.InDeck) {
				continue;
			}
			air.SetRotOpposite();
			
		}
		
	}
	
	/// <summary>
	/// Works like CheckJokers but uses leader pieces and SetRotWin, and returns whether a leader
	/// won. ProcessResultStep runs CheckJokers only when this returns false.
	/// </summary>
	private bool CheckLeaders(){
		
		AirController[] airs = levelController.GetLeaderAirs ();
		bool isWin = false;
		foreach (AirController air in airs) {
			if (!air.InGame)
				continue;
			air.Valid();
			if(air.IsWin){
				isWin = true;
				break;
			}
		}
		if (!isWin)
			return false;
		TextShowerManager.Inst.Show (LanguageManager.Instance.GetTextValue ("SHOWER_SKILL_4"));	
		AirController[] allAirs = levelController.GetAirs();
		
		foreach (AirController air in allAirs) {
			
			if(!air.InGame || air.InDeck) {
				continue;
			}
			air.SetRotWin();
			
		}
		
		return true;
	}
	
	/// <summary>
	/// If Battle.Doubles is 0 or 1, it returns false; with exactly 1, it validates the doublers and
	/// shows the message once. If Battle.Doubles is above 1, it returns true when any skill-3 piece
	/// is in the deck. CountingResult then skips Valid for skill-3 pieces.
	/// </summary>
	private bool CheckDoubles(){
		bool isWin = false;
		if (Battle.Doubles <= 1) {
			if(Battle.Doubles  == 1 && show){
				AirController[] airs = levelController.GetDoublerAirs ();

				foreach (AirController air in airs) {
					if (!air.InGame)
						continue;
					air.Valid();
					if(air.IsWin){
						isWin = true;
						break;
					}
				}
				if(isWin){
					TextShowerManager.Inst.Show (LanguageManager.Instance.GetTextValue ("SHOWER_SKILL_3"));
					show = false;
				}		
				
			}
			
			return false;
		}
		AirController[] allAirs = levelController.GetAirs ();

		foreach (AirController air in allAirs) {
			if (air.Model.skill == 3 && air.InDeck) {
				TextShowerManager.Inst.Show (LanguageManager.Instance.GetTextValue ("SHOWER_SKILL_3"));	
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs only when Battle.Gambit is set. If any in-game gambit piece wins, the message is shown
	/// once for each skill-1 piece among all pieces.
	/// </summary>
	private void CheckGambit(){
		if (!Battle.Gambit)
			return;
		bool isWin = false;
		AirController[] airs = levelController.GetGambitAirs ();

		foreach (AirController air in airs) {
			if (!air.InGame)
				continue;
			air.Valid();
			if(air.IsWin){
				isWin = true;
				break;
			}
		}
		
		if (isWin) {
			AirController[] allAirs = levelController.GetAirs();

			foreach (AirController air in allAirs) {
				
				if(air.Model.skill == 1) {
					TextShowerManager.Inst.Show (LanguageManager.Instance.GetTextValue ("SHOWER_SKILL_1"));
				}
				
			}
		}
		
	}
	
	//проверим нужно ли еще шагать или закончилась битва
	private void ProcessResultStep () {

		// With useReplay set, the skill checks and counting are skipped.
		// RefreshLevelAndCurrentStep then clears useReplay and leaves the turn unchanged.
		if (!useReplay) {
			if (!CheckLeaders ()) {
				CheckJokers();
			}

			CheckGambit ();
		
			CheckDoubles ();

			CountingResult ();
		}

		UpdateProgressActionEvent (this);

		// If DetectedStep is already set, the result window is shown. Otherwise the first phase
		// ends: the enemy opens the next phase only if the player won no power and useFirst is
		// off. RebuildLevelProgressEvent(true) makes LevelController rebuild with the full pack,
		// which leads back into OnReadyLevel.
		if ((IsFinish () && !useReplay) || useFirst) {
			if (DetectedStep) {
				StartCoroutine (ShowResultWindow ());
			} else {
				DetectedStep = true;

				CurrentEnemyStep = ImPowerWin == 0 && !useFirst;
				columnRot.SetStep (CurrentEnemyStep);

				useFirst = false;
				
				RebuildLevelProgressEvent (true);
			}
		} else {
			RefreshLevelAndCurrentStep();		

			// In the scene "Level_2_0" the turn always goes back to the player.
			if(ScenesManager.CurScene == "Level_2_0") {
				CurrentEnemyStep = false;
			}

			// An AI turn gets permission at once so SwipeEnemy is accepted. A player turn waits
			// for StartPlayerStep from the dialog.
			PermissionStep = CurrentEnemyStep;

			if (CurrentEnemyStep) {
				aiController.OnMakeStep (levelController.GetAirs ());
			} else {
				ShowStartStepDialog();
			}
		}
	}
	
	/// <summary>
	/// The in-game pieces are restacked first. The turn then flips unless an extra move was earned,
	/// and extraMove is consumed either way.
	/// </summary>
	private void RefreshLevelAndCurrentStep() {
	
		RebuildLevelProgressEvent (false);

		if (!useReplay) {		
			
			if (!extraMove) {
				CurrentEnemyStep = !CurrentEnemyStep;
				columnRot.SetStep (CurrentEnemyStep);
			}
			
			extraMove = false;
			
		} else {
			useReplay = false;
		}	
		
	}
	
	
	/// <summary>
	/// Starting weights are restored before the final count. A win is recorded and sent to the
	/// server only outside "Level_2_0". The window appears after a 2-second scaled-time wait and is
	/// parented without keeping world position, so it takes the parent's layout.
	/// </summary>
	private IEnumerator ShowResultWindow(){
		levelController.StartWeight ();
		CountingResult ();
		
		
		WinCfg winCfg = new WinCfg ().Init (this);
		winCfg.phase = Battle.levelCfg.phase;
		winCfg.level = Battle.levelCfg.level;
		
		if (ScenesManager.CurScene != "Level_2_0" && winCfg.isWin) {
			Win.SetWin (winCfg);
			SaveToServer(winCfg);
		}

		yield return new WaitForSeconds (2f);

		GameObject window =  Instantiate (WinWindowPrefab);
		window.transform.SetParent(parentWindow, false);
		window.GetComponent<WinWindow>().Show (winCfg);
		print ("IsGameOver : " + IsMegaFail + " IsMegaWin : " + IsMegaWin);
	}
	
	
	private void CountingResultFinal(){
		AirController[] airs = levelController.GetAirs();
		
		bool doubles = CheckDoubles();
		
		IsMegaFail = false;
		IsMegaWin = false;
		
		int im = ImAmountWin;
		int imPower = ImPowerWin;
		
		int enemy = EnemyAmountWin;
		int enemyPower = EnemyPowerWin;
		
		int total = TotalPower;
		
		ImAmountWin = 0;
		ImPowerWin = 0;
		
		EnemyAmountWin = 0;
		EnemyPowerWin = 0;
		
		TotalPower = 0;
		
		AirController current;
		AirModel model;
		
		List<AirController> lastAirs = new List<AirController>();
		for (int i = 0; i < TotalAmount; i++) {
			
			current = airs[i];
			model = current.Model;
			
			TotalPower += model.power;
			
			if (!doubles || current.Model.skill != 3) {				
				bool inGame = current.InGame;
				current.Valid ();
				if(inGame != current.InGame){
					lastAirs.Add(current);
				}
			}
			
			if (current.IsGameOver) {
				return;
			}
			
			if (IsMegaFail) {
				ImAmountWin = im;
				ImPowerWin = imPower;
				
				EnemyAmountWin = enemy;
				EnemyPowerWin = enemyPower;
				
				TotalPower = total;
				ResetAirs(new List<AirController>(airs));
				return;
			}
			
			if (!current.InGame) {
				ImAmountWin += current.IsWin && !current.IsEnemy ? 1 : 0;
				ImPowerWin += current.IsWin && !current.IsEnemy ? model.power : 0;
				
				EnemyAmountWin += current.IsWin && current.IsEnemy ? 1 : 0;
				EnemyPowerWin += current.IsWin && current.IsEnemy ? model.power : 0;
			}
			
		}

	}
	
	/// <summary>
	/// Before counting, it saves the weights if Settings.TotalPower is 0 during the detected step,
	/// or restores them if TotalPower is non-zero. It saves the previous counters, zeroes them, and
	/// walks the first TotalAmount pieces. Pieces whose InGame changed during Valid are collected.
	/// After the loop, a mega win stands only if the opponent of the side whose turn it is has won
	/// no pieces.
	/// </summary>
	private void CountingResult(){

		if (Settings.TotalPower == 0 && DetectedStep) {
			levelController.SaveWeight (Battle.Pack);
		} else if (Settings.TotalPower != 0) {
			levelController.StartWeight ();
		}
		
		AirController[] airs = levelController.GetAirs();
		
		bool doubles = CheckDoubles();
		CheckGambit ();
		
		IsMegaFail = false;
		IsMegaWin = false;
		
		int im = ImAmountWin;
		int imPower = ImPowerWin;
		
		int enemy = EnemyAmountWin;
		int enemyPower = EnemyPowerWin;		
		
		int total = TotalPower;
		
		ImAmountWin = 0;
		ImPowerWin = 0;
		
		EnemyAmountWin = 0;
		EnemyPowerWin = 0;
		
		TotalPower = 0;

		AirController current;
		AirModel model;
		
		List<AirController> lastAirs = new List<AirController>();
		// TotalAmount is set from the piece count in OnReadyLevel.
		for (int i = 0; i < TotalAmount; i++) {
			
			current = airs[i];
			model = current.Model;

			TotalPower += model.power;
			
			if (!doubles || current.Model.skill != 3) {				
				bool inGame = current.InGame;
				current.Valid ();
				if(inGame != current.InGame){
					lastAirs.Add(current);
				}
			}
			
			// On game over or mega fail, the previous counters are restored and the pieces changed
			// by this count are reset before the early return, so Settings.lastAirs keeps its old
			// contents.
			if (current.IsGameOver) {
				ImAmountWin = im;
				ImPowerWin = imPower;
				
				EnemyAmountWin = enemy;
				EnemyPowerWin = enemyPower;
				
				TotalPower = total;
				ResetAirs(lastAirs);
				return;
			}
			
			if (IsMegaFail) {
				ImAmountWin = im;
				ImPowerWin = imPower;
				
				EnemyAmountWin = enemy;
				EnemyPowerWin = enemyPower;
				
				TotalPower = total;		
				ResetAirs(lastAirs);
				return;
			}
			
			// One mega-winning piece is enough to set the flag.
			IsMegaWin =  current.IsMegaWin || IsMegaWin;
			
			
			// Only pieces that have left the game score. Their win counts for the side given by
			// IsEnemy.
			if (!current.InGame) {
				ImAmountWin += current.IsWin && !current.IsEnemy ? 1 : 0;
				ImPowerWin += current.IsWin && !current.IsEnemy ? model.power : 0;
				
				EnemyAmountWin += current.IsWin && current.IsEnemy ? 1 : 0;
				EnemyPowerWin += current.IsWin && current.IsEnemy ? model.power : 0;
			}
			
			
		}
		
		//здесь надо проверить что у нас остались на полосе значит аи не выиграл		
		IsMegaWin = !CurrentEnemyStep ? IsMegaWin && EnemyAmountWin == 0 : IsMegaWin && ImAmountWin == 0;
		
		if (ConsTotalPower == 0) {
			CountingConstWeight();
		}
		
		// Pieces that left the game in this count are kept for the next ResetAirs, which does not
		// reset them.
		Settings.lastAirs = lastAirs;
		
		if (DetectedStep) {
			if (CurrentEnemyStep) {
				// Gain is the share of total power won since the last count, using integer
				// division. For example, with TotalPower 200, EnemyPowerWin 60 and a previous
				// value of 20, the gain is 40 × 100 / 200 = 20, and an extra move is earned if 20
				// ≥ EXTRA_MOVE.
				int gainPercent = (EnemyPowerWin - enemyOldPerWin) * 100 / TotalPower;
				extraMove = gainPercent >= Settings.EXTRA_MOVE;
				enemyOldPerWin = EnemyPowerWin;
			}else {
				int gainPercent = (ImPowerWin - imOldPerWin) * 100 / TotalPower;
				extraMove = gainPercent >= Settings.EXTRA_MOVE;
				imOldPerWin = ImPowerWin;
			}
		}
		
	}

	/// <summary>
	/// Calls ResetScore on each listed piece that is not in Settings.lastAirs. It then does the
	/// same ConsTotalPower and extra-move step as the end of CountingResult, using the restored
	/// counters.
	/// </summary>
	private void ResetAirs(List<AirController> list) {

		for (int i = 0; i < list.Count; i++) {
			bool is_last = false;
			for (int j = 0; j < Settings.lastAirs.Count; j++) {
				if (list[i] == Settings.lastAirs[j]){
					is_last = true;
				}
			}

			if(!is_last){
				list[i].ResetScore();
			}
		}

		if (ConsTotalPower == 0) {
			CountingConstWeight();
		}
		

		if (DetectedStep) {
			if (CurrentEnemyStep) {
				int gainPercent = (EnemyPowerWin - enemyOldPerWin) * 100 / TotalPower;
				extraMove = gainPercent >= Settings.EXTRA_MOVE;
				enemyOldPerWin = EnemyPowerWin;
			}else {
				int gainPercent = (ImPowerWin - imOldPerWin) * 100 / TotalPower;
				extraMove = gainPercent >= Settings.EXTRA_MOVE;
				imOldPerWin = ImPowerWin;
			}
		}
		
	}
	
	/* IsFinish method check if the level is completed*/
	private bool IsFinish(){
		
		if (IsMegaWin) {
			return true;
		}
		
		if (((float)EnemyPowerWin / TotalPower) * 100 >= Settings.ONE_STAR_MIN_VALUE) {
			return true;
		}
		
		if (TotalPower == EnemyPowerWin + ImPowerWin){
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Called after every SetBattlePack. It refreshes isPvp, DetectedStep and TotalAmount, and
	/// starts the turn through the player dialog or the AI, the AI being given permission at once.
	/// It then counts and publishes the progress if any listener is attached.
	/// </summary>
	public void OnReadyLevel(bool detectStep){
		this.isPvp = Battle.levelCfg.isPvp;

		DetectedStep = detectStep;
		
		AirController[] airs = levelController.GetAirs();
		TotalAmount = airs.Length;
		
		if (!CurrentEnemyStep) {
			ShowStartStepDialog();
		} else {
			PermissionStep = true;
			aiController.OnMakeStep (levelController.GetAirs ());
		}
		CountingResult ();
		
		if(UpdateProgressActionEvent != null)
			UpdateProgressActionEvent (this);
	}
	
	
	public void CountingConstWeight(){
		ConsTotalPower = Settings.TotalPower;
	}
	
	
	protected void ShowStartStepDialog(){		
		StepCfg stepCfg = new StepCfg ();
		stepCfg.detectStep = DetectedStep;
		
		stepPanel.Show (stepCfg);
	}
	
	/// <summary>
	/// Control method 0 grants the step only after START_STEP_DELAY and re-enables touch input. Any
	/// other value grants the step at once and leaves TouchController.isWork unchanged.
	/// </summary>
	public void StartPlayerStep(int controlMethod) {
		if (controlMethod == 0) {			
			StartCoroutine (WaitStartForTouch());
		} else {
			PermissionStep = true;
		}
	}
	
	IEnumerator WaitStartForTouch(){
		yield return new WaitForSeconds (Settings.START_STEP_DELAY);
		PermissionStep = true;
		TouchController.isWork = true;
	}

	/// <summary>
	/// winStars is stored for the callback. The rating insert is sent only after the info request
	/// completes.
	/// </summary>
	private void SaveToServer(WinCfg winCfg){
		winStars = winCfg.winStars;

		RequestServer request;

		request = ApiServer.RatingInfo();
		request.Completed += OnRatingInfo;
		StartCoroutine(request.Execute());
	}

	/// <summary>
	/// On error nothing is sent. For PvP the new rating is the current pvp value plus the stars
	/// won, and for PvE it is Level.GetStars().
	/// </summary>
	private void OnRatingInfo(RequestServer request){
		if (request.error == null) {
			RatingInfoResponse ratingInfoResponse = new RatingInfoResponse(request.result);
			Debug.Log(ratingInfoResponse.pvp + winStars);
			
			RequestServer requestInsert = ApiServer.RatingInsert(isPvp ? "pvp" : "pve", isPvp ? (ratingInfoResponse.pvp + winStars) : Level.GetStars());
			StartCoroutine(requestInsert.Execute());
			
		}
	}
	
}
