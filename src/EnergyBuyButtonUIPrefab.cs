/*
 * Energy purchase button. Init shows and stores an energy amount and a price, and OnClick passes
 * both to Trade.BuyEnergy; before Init both values are 0.
 */
using UnityEngine;

public class EnergyBuyButtonUIPrefab : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Text energyText;

    [SerializeField]
    private UnityEngine.UI.Text costText;

    private int energy;
    private int cost;


    public void Init(int energy, int cost)
    {
        energyText.text = energy.ToString();
        costText.text = cost.ToString();
        this.energy = energy;
        this.cost = cost;
    }

    public void OnClick()
    {
        Trade.BuyEnergy(energy, cost);
    }
}
