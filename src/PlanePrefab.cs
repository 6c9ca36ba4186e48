/*
 * Component that holds one inspector-set string, vibraObjName, and has no logic.
 */
using UnityEngine;

public class PlanePrefab : MonoBehaviour
{
    public string vibraObjName;
}
