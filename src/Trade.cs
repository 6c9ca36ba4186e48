/*
 * Coin and energy transactions on the values General stores. The Check methods only test whether
 * something is affordable and raise an event on a shortage. The Buy methods subtract without
 * checking, so callers are expected to run Check first. BuyEnergy is the only purchase that checks
 * for itself.
 */
using UnityEngine;

public class Trade
{
    public delegate void EndedEnergyAction();
    public static event EndedEnergyAction EndedEnergyActionEvent;

    public delegate void EndedCoinsAction();
    public static event EndedCoinsAction EndedCoinsActionEvent;

    public static bool Check(BaseTradeModel model)
    {   
        // Equal coins are enough: a cost of 100 with 100 coins passes.
        bool result = General.GetCoins() >= model.cost;
        if ((!result) && (EndedCoinsActionEvent != null))
        {
            EndedCoinsActionEvent();            
        }
        return result;
    }

    public static bool Check(SelectLevelConfig config)
    {
        bool result = General.GetEnergy() >= config.needEnergy;
        if ((!result) && (EndedEnergyActionEvent != null))
        {
            EndedEnergyActionEvent();            
        }
        return result;
    }    

    public static void Buy(ShirtModel model)
    {
        
        // Coins are deducted without checking the balance, so a caller that skips Check can drive
        // coins below zero.
        General.SetCoins(General.GetCoins() - model.cost);
        General.Add(model);
    }

    public static void Buy(SelectLevelConfig config)
    {        
        General.SetEnergy(General.GetEnergy() - config.needEnergy);
    }

    /// <summary>
    /// Returns false and changes nothing when coins fall short; otherwise it adds the energy and
    /// then takes the cost.
    /// </summary>
    public static bool BuyEnergy(int energy, int cost)
    {
        if (General.GetCoins() < cost)
            return false;

        General.SetEnergy(General.GetEnergy() + energy);
        General.SetCoins(General.GetCoins() - cost);

        return true;
    }

    public static AirModel[] Buy(BoostModel model)
    {
        General.SetCoins(General.GetCoins() - model.cost);
        // Coins are deducted before BoostManager opens the boost, and the returned models are
        // added to the inventory and returned to the caller.
        AirModel[] result = BoostManager.Inst.Open(model);
        General.Add(result);

        return result;
    }

    public static void Buy(ExpendableModel model)
    {
        General.SetCoins(General.GetCoins() - model.cost);
        General.Add(model);
    }

    public static void Sell(AirModel model)
    {
        // The 10% refund is truncated by the int cast: a cost of 25 gives 2 coins.
        General.SetCoins(General.GetCoins() + (int)(model.cost * 0.1f));
        General.Remove(model);
    }

    public static void Buy(BuyModel model)
    {
        
        // Adds model.coins without spending anything.
        General.SetCoins(General.GetCoins() + model.coins);
    }
}
