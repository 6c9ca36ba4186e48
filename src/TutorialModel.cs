/*
 * Serializable list of window codes whose tutorials are finished.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TutorialModel
{
    public int[] compliteList;
}
