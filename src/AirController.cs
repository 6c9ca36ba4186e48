/*
 * Tracks one air card through a throw. SetAttack sets its velocity and starts zone detection.
 * Update polls the white and black zones until the speed falls below 0.05, and Valid then decides
 * a win from the X rotation or a white-zone hit. A skill-2 card carries a heart that cancels its
 * first win.
 */
using UnityEngine;

public class AirController : MonoBehaviour
{
	public AirModel Model { get; private set; }
	public bool InDeck { get; private set; }
	public bool IsWin { get; private set; }
	public bool IsEnemy { get; private set; }
	public bool InGame { get; private set; }
	public bool IsGameOver { get { return hitBlackZone; } }
	public bool IsMegaWin { get { return hitWhiteZone; } }

	private AirPrefab prefab;
	private bool startDetect;
	private bool hitWhiteZone;
	private bool hitBlackZone;
	private bool heart;

	public AirController Init(AirModel model, AirPrefab prefab)
	{
		Model = model;
		this.prefab = prefab;
		Reset();
		return this;
	}

	public void ResetScore()
	{
		hitBlackZone = false;
		InGame = true;
		IsWin = false;
		IsEnemy = false;
	}

	public void Reset()
	{
		InGame = true;
		// The heart is armed only for skill 2 and is re-armed on every Reset.
		heart = Model.skill == 2;
	}

	public void SetAttack(Vector3 vector, bool enemy)
	{
		// Cards already won leave play through Valid, so they ignore later throws.
		if (!InGame)
			return;

		GetComponent<Rigidbody>().velocity = vector;
		IsEnemy = enemy;

		InDeck = true;
		startDetect = true;
		// Zone hits are cleared per throw because Update only ever sets them.
		hitWhiteZone = false;
		hitBlackZone = false;
	}

	public void Valid()
	{
		if (!InGame)
			return;
		
		ValidWin();
		// A won card drops out of play, so later Valid and SetAttack calls return at once.
		InGame = !IsWin;
	}

	void ValidWin()
	{
		var trans = GetComponent<Transform>();
		var minAngle = Settings.WIN_ANGLE - Settings.DISPERSION_WIN_ANGLE;
		var maxAngle = Settings.WIN_ANGLE + Settings.DISPERSION_WIN_ANGLE;
		// With WIN_ANGLE 90 and DISPERSION 5, any X angle from 85 to 95 counts as a win. A
		// white-zone hit during the throw also wins, whatever the angle.
		IsWin = (minAngle <= trans.eulerAngles.x && trans.eulerAngles.x <= maxAngle) || hitWhiteZone;
		// The heart absorbs exactly one win: it shows the message and the card stays in play.
		if (IsWin && heart) {
			TextShowerManager.Inst.Show(SmartLocalization.LanguageManager.Instance.GetTextValue("SHOWER_SKILL_2"));
				
			heart = false;
			IsWin = false;
		}
	}

	void OnCollisionEnter(Collision col)
	{	
		var objName = col.gameObject.name;
		// Hitting anything but another air or a Column means the card has left the deck. Hitting
		// another air also plays no sound.
		bool isAirPrefab = objName.IndexOf("AirPrefab") != -1;
		bool isColumn = objName.IndexOf("Column") != -1;
		if (!isAirPrefab && !isColumn) 
			InDeck = false;

		if (!isAirPrefab)
			checkAndPlaySound();
	}

	void checkAndPlaySound()
	{
		if (gameObject.GetComponent<Rigidbody>().velocity.sqrMagnitude > 10 && InGame && !InDeck)
			SoundManager.Inst.PlaySingle(SoundManager.Inst.cardsFailSound);
	}

	void Update()
	{
		if (!startDetect)
			return;

		// Detection ends once the card has almost stopped, which freezes the zone flags for Valid.
		if (GetComponent<Rigidbody>().velocity.magnitude < 0.05)
		{
			startDetect = false;
			return;
		}


		// The OR makes each hit stick for the rest of the throw, even after the card leaves the
		// zone.
		hitWhiteZone = hitWhiteZone || ZoneController.Inst.IsHitWhiteZone(gameObject); 
		hitBlackZone = hitBlackZone || ZoneController.Inst.IsHitBlackZone(gameObject);
	}

	public void SetRotWin()
	{
		var trans = GetComponent<Transform>();
		trans.rotation =  Quaternion.Euler(Settings.WIN_ANGLE, trans.eulerAngles.y, trans.eulerAngles.z);
	}

	public void SetRotOpposite()
	{
		var trans = GetComponent<Transform>();
		// Adds 180 degrees to X, turning the card over while keeping Y and Z.
		trans.rotation = Quaternion.Euler(trans.eulerAngles.x + 180, trans.eulerAngles.y, trans.eulerAngles.z);
	}
}
