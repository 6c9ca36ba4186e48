/*
 * The first step of a throw. An arrow spins at speed degrees per second until OnFinish stops it.
 * Its angle then becomes a direction, which is passed to the power panel along with the chosen
 * control method before that panel is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DirectionPanel : BasePanel
{

	public PowerPanel powerPanel;
	public float sensivity = 1f;
	public Button startButton;
	public int controlMethod;

	public float speed;
	public GameObject arrow;
	private bool isStop;

	public static event EventController.SwipeAction SwipeActionEvent;

	public override int GetCode ()
	{
		return 1;
	}

	protected override void Init (BaseCfg cfg){
		base.Init (cfg);
		startButton.gameObject.SetActive(true);
		isStop = false;
		enableHideSound = false;
	}

	private void Update()
	{
		if(isStop){
			return;
		}
		// The angle step is reduced modulo 360, and spinning stops for good once isStop is set.
		arrow.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, (speed * Time.deltaTime) % 360));
	}

	/// <summary>
	/// Turns the arrow's z angle into the unit vector it points along, starting from straight up.
	/// For example, 0° gives (0, 1) and 90° gives (-1, 0), because a positive z turn is
	/// counterclockwise.
	/// </summary>
	public Vector3 GetDirection(){
		float zRot = arrow.GetComponent<RectTransform>().rotation.eulerAngles.z;
		Vector3 value = Vector3.zero;
		value.y = Mathf.Cos(Mathf.Deg2Rad * zRot);
		value.x = Mathf.Sin(Mathf.Deg2Rad * zRot);
		value.x *= -1;
		value.Normalize();
		return value;
	}

	public void OnFinish(){
		startButton.gameObject.SetActive(false);
		isStop = true;
		Vector3 direction = GetDirection();
		powerPanel.controlMethod = controlMethod;
		powerPanel.direction = new Vector2(direction.x, direction.y);
		powerPanel.Show (null);
	}
}
