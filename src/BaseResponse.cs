/*
 * Typed views over the SimpleJSON result node that RequestServer stores in its result field. Each
 * constructor reads its fields directly from that node, and the base class does nothing with it.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public class BaseResponse
{
    public BaseResponse(JSONNode data)
    {

    }
}

public class BattleFindResponse : BaseResponse
{
    public string id;
    public AirModel[] pack;

    /// <summary>
    /// Reverses PackSaveRequest's encoding. Each "!" becomes a quote again, the first and last
    /// characters are cut off, and the rest is wrapped in brackets. For example, [{"id":7}] becomes
    /// {"id":7} and then [{"id":7}] again before parsing.
    /// </summary>
    public BattleFindResponse(JSONNode data)
        : base(data)
    {        
        // id takes the opponent's user_name field, not a user id.
        id = data["user_name"].Value;
        var listAirs = new List<AirModel>();
        string value = data["pack_value"].Value.Replace("!", "\"");
        // A value shorter than two characters makes Substring throw.
        value = value.Substring(1, value.Length - 2);
        var obj = JSON.Parse("[" + value + "]");
        int shirt = obj.Count > -1 ? obj[0]["shirt"].AsInt : 0;
        for (int i = 0; i < obj.Count; i++)
        {
            // Only each entry's id is read; every other field comes from
            // AirManager.CreateAirModel.
            var air = AirManager.Inst.CreateAirModel(obj[i]["id"].AsInt);
            // Every model gets the shirt of the first entry.
            air.shirt = shirt;
            listAirs.Add(air);
        }
        pack = listAirs.ToArray();
    }
}

public class InfoUserResponse : BaseResponse
{
    public string id;
    public string name;
    public int coins;
    public int wins;
    public int losses;

    public InfoUserResponse(JSONNode data)
        : base(data)
    {
        id = data["user_id"].Value;
        name = data["name"].Value;
        this.coins = data["coins"].AsInt;
        this.wins = data["wins"].AsInt;
        this.losses = data["losses"].AsInt;
    }
}

public class RatingInfoResponse : BaseResponse
{
    public int pvp;
    public int pve;

    public RatingInfoResponse(JSONNode data)
        : base(data)
    {
        pvp = data["pvp_value"].AsInt;
        this.pve = data["pve_value"].AsInt;
    }
}

public class RatingTop20Response : BaseResponse
{
    public List<Item> list = new List<Item>();

    public struct Item
    {
        public string id;
        public int rating;
    }

    public RatingTop20Response(JSONNode data)
        : base(data)
    {
        Item item;
        // The node itself is the array, and each element's user_id and value become one Item, kept
        // in server order.
        for (int i = 0; i < data.Count; i++)
        {
            item = new Item();
            item.id = data[i]["user_id"].Value;
            item.rating = data[i]["value"].AsInt;
            list.Add(item);
        }
    }
}

public class RegistrationResponse : BaseResponse
{
    public string id;
    public RegistrationResponse(JSONNode data)
        : base(data)
    {
        // The registration result is a bare value, read directly as the new id string.
        this.id = data.Value;
    }
}
