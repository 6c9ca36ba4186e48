/*
 * The top bar that shows energy, coins, stars, aircraft count and total weight. It refreshes
 * whenever General reports a change. When Trade reports that energy has run out, it closes every
 * other window in allWindow and opens the energy window. A change in the star total is also sent
 * to the server as a "pve" rating.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpPanel : BasePanel 
{
	public FixedScale energyProgress;
	public Text coinsValueText;
	public Text pointsValueText;
	public Text powersValeText;
	public Text weightValeText;
	[SerializeField]private EnergyWindow energyWindow;

	public GameObject[] allWindow;

	private int oldPoints;

	public override int GetCode(){
		return 4;
	}

	private void OnEnable()
	{
		// Subscribed while enabled, as OnDisable unsubscribes.
		General.ChangeActionEvent += OnChangeData;
		Trade.EndedEnergyActionEvent += OnEndedEnergy;
	}

	private void OnDisable()
	{
		General.ChangeActionEvent -= OnChangeData;
		Trade.EndedEnergyActionEvent -= OnEndedEnergy;
	}

	private void OnEndedEnergy()
	{
		// Does nothing if the energy window is already showing.
		if(!energyWindow.gameObject.activeSelf){
			OnEnergyBuy();
		}
	}

	private void OnChangeData(){
		UpdateData();
	}

	public void UpdateData(){
		energyProgress.SetValue(General.GetEnergy());
		coinsValueText.text = General.GetCoins().ToString();
		UpdatePoints();
		UpdatePowers();
		UpdateWeight();
	}

	public void UpdatePowers()
	{
		int count = 0;
		int power = 0;
		AirModel[] models = General.GetPack(false);
		for (int i = 0; i < models.Length; i++){
			count += models[i].amount;
			// power is accumulated here but not used afterwards.
			power += models[i].power * models[i].amount;
		}
		// The count of planes is shown against the number of cars in the game; the computed power
		// is not shown.
		powersValeText.text = count.ToString() + "/" + Settings.TOTAL_AIRS_IN_GAME;
	}

	/// <summary>
	/// Weight adds each model's power once, not multiplied by its amount as in UpdatePowers. For
	/// example, two models of power 3 and 5 give 8, whatever their amounts.
	/// </summary>
	public void UpdateWeight()
	{
		int weight = 0;
		AirModel[] models = General.GetPack(false);
		for (int i = 0; i < models.Length; i++){
			weight += models[i].power;
		}
		weightValeText.text = weight.ToString();
	}

	public void UpdatePoints()
	{
		int newPointsValue = Level.GetStars();
		pointsValueText.text = newPointsValue.ToString();
		// oldPoints starts at 0, so the first call sends a rating only if the player has any
		// stars. After that, a rating is sent only when the total changes.
		if(oldPoints != newPointsValue){
			oldPoints = newPointsValue;
			RequestServer request = ApiServer.RatingInsert("pve", newPointsValue);
			StartCoroutine(request.Execute());
		}
	}

	public void OnEnergyBuy()
	{
		for (int i = 0; i < allWindow.Length; i++){
			if(allWindow[i].activeSelf){
				// Each active entry must have a BaseWindow component.
				allWindow[i].GetComponent<BaseWindow>().Hide();
			}
		}
		energyWindow.Show(null);
	}

}
