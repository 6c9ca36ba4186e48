/*
 * Serializable plane card: the inherited id and cost plus group, skill, power, amount and a shirt
 * id.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AirModel : BaseTradeModel
{
    public int group;
    public int skill;
    public int power = 1; // сила - спаренность самолетов
    public int amount = 1;
    public int shirt = 1;
}
