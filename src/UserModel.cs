/*
 * Serializable player profile: coins, energy and its last-added time, owned planes, shirts and
 * consumables, level progress, opened comics, and the selected shirt, which defaults to 1.
 */
using UnityEngine;
using System;

[System.Serializable]
public class UserModel
{
    public string id;
    public string name;
    public int coins;
    public int energy;
    public AirModel[] pack;
    public LevelModel[] levels;
    public ShirtModel[] shirts;
    public ExpendableModel[] expendables;
    public double lastAddedEnergy;
    public int[] CartoonsOpen;

    public int selectedShirtId = 1;
}
