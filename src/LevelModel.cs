/*
 * Serializable progress for one level: phase, level number and stars earned.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelModel
{
    public int phase;
    public int level;
    public int stars;
}
