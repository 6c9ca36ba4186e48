/*
 * Describes the purchasable boosts and what opening one yields. GetList builds
 * Settings.BOOST_COUNT models numbered from 1, with prices from costs. Open maps a boost id to a
 * fixed set of groups and draws one random aircraft per entry through AirManager.Inst, so
 * AirManager must be initialised first.
 */
using System.Linq;
using System.Collections.Generic;

using SimpleJSON;
using UnityEngine;

public class BoostManager : MonoBehaviour{
    #region Class Variables

    /// <summary>
    /// Price by position, read as costs[id-1]: id 1 costs 300, id 3 costs 2700; BOOST_COUNT must
    /// not exceed the three entries.
    /// </summary>
    private static int[] costs = { 300, 900, 2700 };
    #endregion

    #region Class Accessors

    public static BoostManager Inst { get; private set; }

    private void Awake() {
        // The first instance becomes Inst; later ones are ignored.
        if (Inst != null) { return; }
        Inst = this;
    }
    #endregion

    #region Class Functions

    public BoostModel[] GetList() {
        List<BoostModel> result = new List<BoostModel>();
        for (int i = 0; i < Settings.BOOST_COUNT; i++)
        {
            BoostModel model = new BoostModel();
            model.id = i + 1;
            model.cost = costs[i];
            result.Add(model);
        }
        return result.ToArray();
    }

    /// <summary>
    /// Boost 1 gives three group-1 aircraft, boost 2 gives five from groups 1–4, boost 3 gives
    /// seven from groups 2–5, and any other id gives an empty array. Each draw is independent, so
    /// duplicates can occur.
    /// </summary>
    public AirModel[] Open(BoostModel boostModel) {
        List<AirModel> result = new List<AirModel>();
        switch (boostModel.id) {
            case 1:
                result.Add(AirManager.Inst.CreateRandomAirModel(1));
                result.Add(AirManager.Inst.CreateRandomAirModel(1));
                result.Add(AirManager.Inst.CreateRandomAirModel(1));
                break;
            case 2:
                result.Add(AirManager.Inst.CreateRandomAirModel(1));
                result.Add(AirManager.Inst.CreateRandomAirModel(1));
                result.Add(AirManager.Inst.CreateRandomAirModel(2));
                result.Add(AirManager.Inst.CreateRandomAirModel(3));
                result.Add(AirManager.Inst.CreateRandomAirModel(4));
                break;
            case 3:
                result.Add(AirManager.Inst.CreateRandomAirModel(2));
                result.Add(AirManager.Inst.CreateRandomAirModel(2));
                result.Add(AirManager.Inst.CreateRandomAirModel(3));
                result.Add(AirManager.Inst.CreateRandomAirModel(3));
                result.Add(AirManager.Inst.CreateRandomAirModel(4));
                result.Add(AirManager.Inst.CreateRandomAirModel(4));
                result.Add(AirManager.Inst.CreateRandomAirModel(5));
                break;
        }
        return result.ToArray();
    }

    #endregion
}
