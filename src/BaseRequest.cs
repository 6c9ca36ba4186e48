/*
 * Request payloads that RequestServer encodes as JSON; their public fields form the body. Every
 * one derives from BaseRequest, so ApiServer can set user_id on it before sending.
 */
using System;
using UnityEngine;

public class BaseRequest
{
    public string user_id;
}

public class BattleFindRequest : BaseRequest
{
    public int from_strength;
    public int to_strength;

    public BattleFindRequest(int left, int right)
    {
        from_strength = left;
        to_strength = right;
    }
}

public class InfoUserRequest : BaseRequest
{
    public InfoUserRequest(string id)
    {
        // An empty id leaves user_id null, and ApiServer then fills in the stored id. A null id
        // passes this test but is replaced in the same way later.
        if (id != string.Empty)
            this.user_id = id;
    }
}

public class PackSaveRequest : BaseRequest
{
    public int strength;
    public string value;

    /// <summary>
    /// strength is the sum of each model's power; for example, powers 3, 5 and 2 give 10, and an
    /// empty pack gives 0. value is the JSON text of the pack with every double quote replaced by
    /// "!", and BattleFindResponse reverses this. The UTF8 encode and decode round trip returns the
    /// same text.
    /// </summary>
    public PackSaveRequest(AirModel[] pack)
    {
        strength = 0;
        foreach (var item in pack)
        {
            strength += item.power;
        }
        value = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(Unity.Helpers.JsonHelper.Json(pack))).Replace("\"", "!");
    }
}

public class RatingInsertRequest : BaseRequest
{
    public string type;
    public int value;

    public RatingInsertRequest(string type, int value)
    {
        this.type = type;
        this.value = value;
    }
}

public class RatingTop20Request : BaseRequest
{
    public string type;

    public RatingTop20Request(string type)
    {
        this.type = type;
    }
}

class UpdateUserRequest : BaseRequest
{
    public string name;
    public int coins;
    public int wins;
    public int losses;

    public UpdateUserRequest(string name, int coins, int wins, int losses)
    {
        this.name = name;
        this.coins = coins;
        this.wins = wins;
        this.losses = losses;
    }
}
