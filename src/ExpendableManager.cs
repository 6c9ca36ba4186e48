/*
 * Describes consumable items for sale. GetList creates Settings.EXPENDABLE_COUNT models numbered
 * from 1, each with amount 1 and price costs[id-1], then sorts them by price. With all five ids
 * the order is therefore 2, 1, 3, 4, 5.
 */
using System;                              
using System.Linq;
using System.Collections.Generic;

using SimpleJSON;
using UnityEngine;

public class ExpendableManager : MonoBehaviour{
    #region Class Variables

    /// <summary>
    /// Indexed by id-1: id 2 is cheapest at 50; EXPENDABLE_COUNT must not exceed five.
    /// </summary>
    private static int[] costs = { 100, 50, 150, 200, 250 };
    #endregion

    #region Class Accessors

    public static ExpendableManager Inst { get; private set; }

    private void Awake() {
        if (Inst != null) { return; }
        Inst = this;
    }
    #endregion

    #region Class Functions

    public ExpendableModel[] GetList() {
        List<ExpendableModel> result = new List<ExpendableModel>();
        for (int i = 0; i < Settings.EXPENDABLE_COUNT;i++) {
            result.Add(CreateExpendableModel(i + 1));
        }
        result.Sort(delegate(ExpendableModel a, ExpendableModel b) { return a.cost.CompareTo(b.cost); });
        return result.ToArray();
    }

    public ExpendableModel CreateExpendableModel(int id)
    {
        return new ExpendableModel() { id = id, cost = costs[id - 1], amount = 1 };
    }
    #endregion
}
