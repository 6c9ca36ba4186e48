/*
 * Plane pack holding an untyped ArrayList; the constructor and load do nothing.
 */
using UnityEngine;
using System.Collections;

public class PackModel
{
    public ArrayList airs;

    public PackModel()
    {
    }

    public void load(string userId)
    {

    }
}
