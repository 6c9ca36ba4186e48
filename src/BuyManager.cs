/*
 * Describes coin packages sold for real money. GetList creates ids from Settings.BUY_REAL_COUNT
 * down to 1, so the largest package comes first. CreateBuyModel reads price and coin amount from
 * parallel arrays at id-1.
 */
using System.Linq;
using System.Collections.Generic;

using SimpleJSON;
using UnityEngine;

public class BuyManager : MonoBehaviour{
    #region Class Variables

    /// <summary>
    /// Parallel to coins by index: id 1 has costReal 1 and 330 coins, id 6 has 26 and 81000; ids
    /// outside 1–6 fall off the arrays.
    /// </summary>
    private static float[] costsReal = { 1, 2, 5, 10, 15, 26 };
    private static int[] coins = { 330, 1000, 3000, 9000, 27000, 81000 };
    #endregion

    #region Class Accessors

    public static BuyManager Inst { get; private set; }

    private void Awake() {
        if (Inst != null) { return; }
        Inst = this;
    }
    #endregion

    #region Class Functions

    public BuyModel[] GetList() {
        List<BuyModel> result = new List<BuyModel>();
        for (int i = Settings.BUY_REAL_COUNT - 1; i > -1; i--)
        {
            result.Add(CreateBuyModel(i+1));
        }
        return result.ToArray();
    }

    public BuyModel CreateBuyModel(int id)
    {
        return new BuyModel() { id = id, name = "coin_package_" + id, costReal = costsReal[id - 1], coins = coins[id - 1] };
    }
    #endregion
}
