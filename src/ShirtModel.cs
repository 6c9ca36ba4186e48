/*
 * Serializable shirt item with only the inherited id and cost.
 */
using UnityEngine;

[System.Serializable]
public class ShirtModel : BaseTradeModel { }
