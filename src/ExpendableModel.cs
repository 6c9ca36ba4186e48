/*
 * Serializable consumable: the inherited id and cost plus a count that defaults to one.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ExpendableModel : BaseTradeModel
{
    public int amount = 1;
}
