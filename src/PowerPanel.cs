/*
 * The second step of a throw, which sets its power. With control method 2 the arrow swings back
 * and forth and the finish button ends the step. With method 1 the arrow follows the microphone
 * level until recording stops. Either way OnFinish hides this panel and the direction panel, then
 * raises SwipeActionEvent with the stored direction and the power read from the arrow angle.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerPanel : BasePanel 
{

	public DirectionPanel directionPanel;
	public Button finishButton;
	public Button voiceButton;

	public GameObject arrow;
	public Vector2 direction;

	public int controlMethod;

	private bool nowChange;

	private bool waitEndRecord;
	public float speed = 30f;
	public float sensivity = 1f;

	/// <summary>
	/// Angles strictly between leftValue and rightValue lie outside the swing. The arrow moves
	/// through z ≤ leftValue and z ≥ rightValue, passing through 0°.
	/// </summary>
	public float rightValue = 165f;
	public float leftValue = 95f;

	[SerializeField]private float leftAngel = 137f;
	[SerializeField]private float rightAngel = 223f;

	private int rotDirection = 1;

	public static event EventController.SwipeAction SwipeActionEvent;

	public override int GetCode ()
	{
		return 3;
	}

	private void Update(){
		if(controlMethod == 1){
			VoiceUpdate();
		}
		if(controlMethod == 2){
			ControlUpdate();
		}
	}

	private void VoiceUpdate(){
		if(!waitEndRecord)
			return;
		
		MicrophoneController controller = GetComponent<MicrophoneController>();

		SetPower(controller.Power);

		if(!controller.IsRecord){
			waitEndRecord = false;
			OnFinish();
		}
	}

	/// <summary>
	/// When a frame's step carries the arrow into the excluded band, the direction flips on the
	/// first such frame only, and the arrow snaps to the nearer edge. nowChange keeps it from
	/// flipping again while it is still being pushed back.
	/// </summary>
	private void ControlUpdate(){
		float zRot = arrow.GetComponent<RectTransform>().rotation.eulerAngles.z;
		AddRotate();
		if(zRot < rightValue && zRot > leftValue){
			if(!nowChange){
				rotDirection *= -1;
			}
			nowChange = true;
			RectTransform rect = arrow.GetComponent<RectTransform>();
			if(rightValue - zRot > zRot - leftValue){
				rect.eulerAngles = new Vector3(rect.eulerAngles.x, rect.eulerAngles.y, leftValue);
			}else{
				rect.eulerAngles = new Vector3(rect.eulerAngles.x, rect.eulerAngles.y, rightValue);
			}
		}else{
			nowChange = false;
		}
	}

	private void AddRotate()
	{
		float value = (speed * Time.deltaTime) * rotDirection;
		RectTransform rect = arrow.GetComponent<RectTransform>();
		rect.Rotate(new Vector3(0, 0, value));
	}

	/// <summary>
	/// Measures power as degrees swung from leftValue, first down towards 0° and then on from 360°.
	/// With the defaults, z = 95 gives 0, z = 0 gives 95, and z = 350 gives 10 + 95 = 105. The
	/// result is scaled by sensivity.
	/// </summary>
	public float GetPower(){
		float zRot = arrow.GetComponent<RectTransform>().rotation.eulerAngles.z;
		float value = leftValue;
		if( zRot <= leftValue){
			value = (zRot - leftValue) * -1;
		}else if( zRot >= rightValue){
			value = ((zRot - 360) * -1) + leftValue;
		}
		return value * sensivity;
	}

	/// <summary>
	/// The inverse of GetPower for non-negative values. A power of 105 with sensivity 1 gives z =
	/// -10, which Euler stores as 350°, and GetPower reads that back as 105.
	/// </summary>
	private void SetPower(float value){
		value /= sensivity;
		float zRot = leftValue - value;
		zRot = (zRot <= leftValue)? zRot : (360 - value) + leftValue;
		arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, zRot));
	}

	protected override void Init (BaseCfg cfg){
		base.Init (cfg);
		finishButton.gameObject.SetActive(controlMethod == 2);
		voiceButton.gameObject.SetActive(controlMethod == 1);
		// The arrow starts at leftValue, where GetPower gives 0.
		arrow.transform.rotation = Quaternion.Euler(new Vector3(0, 0, leftValue));
		enableHideSound = false;
	}

	public void OnFinish(){
		directionPanel.Hide();
		Hide();
		SwipeActionEvent(direction, GetPower());
	}

	public void OnVoice(){
		GetComponent<MicrophoneController>().StartRecord();
		waitEndRecord = true;
	}
}
