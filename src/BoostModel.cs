/*
 * Serializable boost item that carries only the inherited id and cost.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BoostModel:BaseTradeModel
{
}
