/*
 * Serializable comic item that holds only the inherited id and cost.
 */
using UnityEngine;

[System.Serializable]
public class CartoonModel : BaseTradeModel { }
