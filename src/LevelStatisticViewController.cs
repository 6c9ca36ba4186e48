/*
 * Fills the level statistics panel for the player ("im") side and the enemy side. Start sets the
 * avatars, names and static labels, and hides the enemy side and the training-only objects in
 * scene "Level_2_0". After that, each progress event received while the panel is enabled rewrites
 * the title, the total, and each side's win count and power percentage. In PvP the player's name
 * comes back later from an asynchronous server request.
 */
using UnityEngine;

using SmartLocalization;
using UnityEngine.UI;
using System;

public class LevelStatisticViewController : MonoBehaviour{

	[SerializeField]private Text commonTitleText;
	[SerializeField]private Text totalAmountValueText;

	[SerializeField]private Text imAmountLabelText;
	[SerializeField]private Text imAmountValueText;
	[SerializeField]private Text imPercentLabelText;
	[SerializeField]private Text imPercentValueText;

	[SerializeField]private Text enemyAmountLabelText;
	[SerializeField]private Text enemyAmountValueText;
	[SerializeField]private Text enemyPercentLabelText;
	[SerializeField]private Text enemyPercentValueText;

	[SerializeField]private Image imAvatar;
	[SerializeField]private Image enemyAvatar;

	[SerializeField]private Text imNameText;
	[SerializeField]private Text enemyNameText;

	[SerializeField]private GameObject[] hideWhenDetecting;
	[SerializeField]private GameObject[] hideInTraining;
	[SerializeField]private Text[] cardText;

	/// <summary>
	/// Subscribed while enabled, as OnDisable unsubscribes.
	/// </summary>
	private void OnEnable(){
		ProgressController.UpdateProgressActionEvent += OnUpdateProgress;
	}

	// Use this for initialization
	void Start () {
		SetAvatars();
		enemyPercentLabelText.text = LanguageManager.Instance.GetTextValue("PROGRESS");
		imPercentLabelText.text = LanguageManager.Instance.GetTextValue("PROGRESS");
		cardText[0].text = LanguageManager.Instance.GetTextValue("CARD");
		cardText[1].text = LanguageManager.Instance.GetTextValue("CARD");
		// This scene is treated as training, so the enemy column and the hideInTraining objects
		// are hidden and the title uses the training name.
		if(ScenesManager.CurScene == "Level_2_0"){
			enemyNameText.enabled = false;
			enemyAvatar.enabled = false;
			enemyAmountLabelText.enabled = false;
			enemyAmountValueText.enabled = false;
			enemyPercentLabelText.enabled = false;
			enemyPercentValueText.enabled = false;
			for(int i=0; i<hideInTraining.Length; i++){
				hideInTraining[i].SetActive(false);
			}
			commonTitleText.text = LanguageManager.Instance.GetTextValue("TRAINING_NAME");
		}
	}

	/// <summary>
	/// In PvP the avatars are hidden and the name texts are shown; otherwise the reverse. The
	/// player's avatar id is 0, and the enemy's avatar id is the level phase.
	/// </summary>
	private void SetAvatars(){
		imAvatar.gameObject.SetActive(!Battle.levelCfg.isPvp);
		imAvatar.sprite = CreateSprite(0);
		imAvatar.SetNativeSize();

		enemyAvatar.gameObject.SetActive(!Battle.levelCfg.isPvp);
		enemyAvatar.sprite = CreateSprite(Battle.levelCfg.phase);
		enemyAvatar.SetNativeSize();

		imNameText.text = LanguageManager.Instance.GetTextValue("STATISTIC_LEVEL_IM_NAME");
		imNameText.gameObject.SetActive(Battle.levelCfg.isPvp);
		enemyNameText.text = LanguageManager.Instance.GetTextValue("STATISTIC_LEVEL_ENEMY_NAME");
		enemyNameText.gameObject.SetActive(Battle.levelCfg.isPvp);

		if(Battle.levelCfg.isPvp){
			// The localized name texts stay on screen until OnInfoUser replaces them. If the
			// request fails, they remain.
			RequestServer request = ApiServer.InfoUser(string.Empty);
			request.Completed += OnInfoUser;
			StartCoroutine(request.Execute());
		}
	}

	private void OnInfoUser(RequestServer request){
		if(request.error == null){
			InfoUserResponse response = new InfoUserResponse(request.result);
			imNameText.text = response.name;
			// A random name from Names.RandNames is used when no enemy name is stored, or when it
			// matches the player's name. This keeps both sides from showing the same name. Range's
			// integer upper bound is exclusive, so any index in the array can be picked.
			if(Names.Enemy == string.Empty || Names.Enemy == null || imNameText.text == Names.Enemy){
				enemyNameText.text = Names.RandNames[UnityEngine.Random.Range(0, Names.RandNames.Length)];
			}else{
				enemyNameText.text = Names.Enemy;
			}
		}
	}

	/// <summary>
	/// Makes a new sprite that covers the whole avatar texture, with its pivot at the centre. The
	/// asset is cast to Texture2D, so it must be one.
	/// </summary>
	private Sprite CreateSprite(int id){
		Texture2D texture = (Texture2D)AirAssets.GetInst().GetAvatar(id);
		Rect rect = new Rect(0, 0, texture.width, texture.height);
		Vector2 pivot = new Vector2(0.5f, 0.5f);
		return Sprite.Create(texture, rect, pivot);
	}

	void OnDisable()
	{
		ProgressController.UpdateProgressActionEvent -= OnUpdateProgress;
	}

	public void OnUpdateProgress(ProgressController progressController){
		// The key suffix is 2 for PvP and 1 otherwise. In the training scene the next lines
		// overwrite the result.
		commonTitleText.text = LanguageManager.Instance.GetTextValue("STATISTIC_LEVEL_GAME_TYPE_" + ((Battle.levelCfg.isPvp)? 2 : 1));
		//Common layer
		if(ScenesManager.CurScene == "Level_2_0"){
			commonTitleText.text = LanguageManager.Instance.GetTextValue("TRAINING_NAME");
		}
		totalAmountValueText.text = progressController.TotalAmount.ToString();
		//im layer
		int winCount = progressController.ImAmountWin;
		// A side's percentage is its power won as a share of the total power, rounded. For
		// example, 37 out of 120 gives 30.83, which shows as 31%.
		int winPercent = Mathf.RoundToInt(progressController.ImPowerWin * 100 / (float)progressController.TotalPower);

		imAmountLabelText.text = LanguageManager.Instance.GetTextValue("STATISTIC_LEVEL_IM");
		imAmountValueText.text = winCount.ToString();
		imPercentValueText.text = winPercent + "%";

		//enemy layer
		winCount = progressController.EnemyAmountWin;
		winPercent = Mathf.RoundToInt(progressController.EnemyPowerWin * 100 / (float)progressController.TotalPower);
		enemyAmountLabelText.text = LanguageManager.Instance.GetTextValue("STATISTIC_LEVEL_ENEMY");
		enemyAmountValueText.text = winCount.ToString();
		enemyPercentValueText.text = winPercent + "%";

		// These objects are active exactly while the progress controller reports a detected step,
		// and inactive otherwise.
		for(int i=0; i<hideWhenDetecting.Length; i++){
			hideWhenDetecting[i].SetActive(progressController.DetectedStep);
		}

		progressController.levelController.ChangeWeight(Settings.EXPENDABLE_WEIGHT_REMOVE);
		progressController.levelController.ChangeWeight(Settings.EXPENDABLE_WEIGHT_REMOVE);
		progressController.levelController.ChangeWeight(Settings.EXPENDABLE_WEIGHT_REMOVE);
	}
}
