/*
 * Common serializable id and cost that all tradeable item models extend.
 */
using UnityEngine;

[System.Serializable]
public class BaseTradeModel
{
    public int id;
    public int cost;
}
