/*
 * Serializable coin pack: id, name, the coins it grants and its real-money price.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BuyModel
{
    public int id;
    public string name;
    public int coins;
    public float costReal;
}
