/*
 * Loads a JSON array of aircraft records from a text asset, overwrites each record's power and
 * cost based on its position, and indexes the records by id, by group and by power. Other code
 * uses these indexes to build AirModel instances. Pack builders pick aircraft in three ways: at
 * random by group, at random by power, or greedily by a total power. Both the builders and the
 * getters resolve ids through idsMap. The first instance to run Awake becomes the static Inst; any
 * later instance leaves it unchanged and parses nothing.
 */
using System;                              
using System.Text;
using System.Linq;
using System.Collections.Generic;

using SimpleJSON;
using UnityEngine;

public class AirManager : MonoBehaviour{
    #region Class Variables

    /// <summary>
    /// JSON source; its bytes are decoded as UTF-8 and must parse to an array of record objects.
    /// </summary>
    public TextAsset des;
    /// <summary>
    /// Parsed root, read by position; SetPowers and SetCosts write into these same nodes.
    /// </summary>
    private JSONNode data;
    /// <summary>
    /// Record id to record node; ids must be unique, because Dictionary.Add throws on a repeat.
    /// </summary>
    private Dictionary<int, JSONNode> idsMap;
    /// <summary>
    /// Assigned power to the ids having it, in data order; GeneratePack and AddRandomAirs draw from
    /// these lists.
    /// </summary>
    private Dictionary<int, List<int>> powerMap;
    /// <summary>
    /// Group to its ids, in data order; used by CreateRandomAirModel and GetAirsByGroup.
    /// </summary>
    private Dictionary<int, List<int>> groupMap;

    /// <summary>
    /// Available values of powers.
    /// </summary>
    private int[] powers = {1, 1, 2, 2, 5, 5, 10, 10, 15, 15, 20, 20, 25, 25, 30, 35, 35, 40, 50, 50};

    #endregion

    #region Class Accessors

    public static AirManager Inst { get; private set; }

    private void Awake() {
        if (Inst != null) {return;}
        Inst = this;

        string src = System.Text.Encoding.UTF8.GetString(des.bytes);
        data = JSON.Parse(src);

        // Powers and costs must be written before MakeMaps, or powerMap would group records by
        // whatever "power" the asset held.
        SetPowers();
        SetCosts();
        MakeMaps();
    }
    #endregion
    #region Class Functions

    private void MakeMaps() {
        idsMap = new Dictionary<int, JSONNode>();
        groupMap = new Dictionary<int, List<int>>();
        powerMap = new Dictionary<int, List<int>>();
        for (int i = 0; i < data.Count; i++) {
            idsMap.Add(data[i]["id"].AsInt, data[i]);
            List<int> value;
            // A missing key leaves value null, which triggers creating and registering a new list.
            groupMap.TryGetValue(data[i]["group"].AsInt, out value);
            if (value == null) {
                value = new List<int>();
                groupMap.Add(data[i]["group"].AsInt, value);
            }
            value.Add(data[i]["id"].AsInt);

            powerMap.TryGetValue(data[i]["power"].AsInt, out value);
            if (value == null) {
                value = new List<int>();
                powerMap.Add(data[i]["power"].AsInt, value);
            }
            value.Add(data[i]["id"].AsInt);
        }
    }

    private void SetPowers() {
        for (int i = 0; i < data.Count; i++) {
            // Integer division by five gives five records per entry: records 0–4 get powers[0]=1,
            // record 12 gets powers[2]=2, so the 20 entries cover at most 100 records.
            int index = (int)(i / 5f);
            data[i]["power"].AsInt = powers[index];
        }
    }
    private void SetCosts() {
        for (int i = 0; i < data.Count; i++) {
            // Cost rises by 20 per position: record 0 costs 10, record 3 costs 70.
            data[i]["cost"].AsInt = i * 20 + 10;
        }
    }

    /// <summary>
    /// Builds a fresh model with amount 1 and copies group, power, cost and skill from the record;
    /// the id must exist in idsMap.
    /// </summary>
    public AirModel CreateAirModel(int id) {
        var model = new AirModel();
        model.id = id;
        model.amount = 1;
        JSONNode node;
        idsMap.TryGetValue(id, out node);
        model.group = node["group"].AsInt;
        model.power = node["power"].AsInt;
        model.cost = node["cost"].AsInt;
        model.skill = node["skill"].AsInt;
        return model;
    }

    public AirModel CreateRandomAirModel(int group)
    {
        List<int> value;
        groupMap.TryGetValue(group, out value);
        // The integer Random.Range excludes its maximum, so index falls in 0..Count-1; the group
        // must exist in groupMap.
        int index = UnityEngine.Random.Range(0, value.Count);
        index = index >= value.Count ? value.Count - 1 : index;
        return CreateAirModel(value[index]);
    }

    public string GetName(int id) {
        JSONNode node = GetDescription(id);
        return node["name"].Value;
    }
    public int GetSpeed(int id) {
        JSONNode node = GetDescription(id);
        return node["speed"].AsInt;
    }
    public float GetRacing(int id) {
        JSONNode node = GetDescription(id);
        return node["racing"].AsFloat;
    }
    public int GetPower(int id) {
        JSONNode node = GetDescription(id);
        return node["power"].AsInt;
    }
    public int GetCapacity(int id) {
        JSONNode node = GetDescription(id);
        return node["capacity"].AsInt;
    }
    public int GetWeight(int id) {
        JSONNode node = GetDescription(id);
        return node["weight"].AsInt;
    }
    public int GetYear(int id) {
        JSONNode node = GetDescription(id);
        return node["year"].AsInt;
    }
    /// <summary>
    /// Returns the record's nested "des" object, which every public getter reads; GetPower
    /// therefore reads "des"/"power", not the top-level power set by SetPowers.
    /// </summary>
    private JSONNode GetDescription(int id) {
        JSONNode node;
        idsMap.TryGetValue(id, out node);
        return node["des"];
    }

    /// <summary>
    /// Greedy fill: start at ceil(totalPower/3) and walk the target power down. Whenever that power
    /// exists and still fits, take ids from the end of its list until the list runs out. Example
    /// with at least 20 records: totalPower 12 starts at 4, skips 4 and 3 (no such powers), then
    /// takes six power-2 aircraft.
    /// </summary>
    public AirModel[] GeneratePack(int totalPower) {
        int index = Mathf.CeilToInt(totalPower / 3f);
        // A negative total is forced to 1; a zero total skips the loop and returns an empty array.
        index = index < 0 ? 1 : index;

        List<AirModel> result = new List<AirModel>();
        int neededPower = index;
        int neededCount = 1;
        bool hasCount = false;
        List<int> list = null;
        while (totalPower > 0) {
            // Drop to the next lower power when this one is absent, its list is used up, or it
            // exceeds the remaining total; clearing hasCount makes the next power load its own
            // list.
            if (powerMap.ContainsKey(neededPower) == false || (neededCount < 0 && hasCount) || totalPower - neededPower < 0) {
                neededPower--;
                hasCount = false;
                continue;
            }
            if (!hasCount) {
                hasCount = true;
                powerMap.TryGetValue(neededPower, out list);
                // Ids are taken from the last index downward.
                neededCount = list.Count - 1;
            }
            AirModel model = CreateAirModel(list[neededCount]);
            // A skill-4 record is handed out as skill 3 with id 96; its group, power and cost stay
            // those of the drawn record.
            if (model.skill == 4)
            {
                model.skill = 3;
                model.id = 96;
            }
            result.Add(model);
            totalPower -= neededPower;
            neededCount--;
        }
        return result.ToArray();
    }

    public AirModel[] GetTrainingPack() {
        List<AirModel> result = new List<AirModel>();
        AddRandomAirs(result, 1, 10);
        AddRandomAirs(result, 1, 20);
        AddRandomAirs(result, 1, 30);
        AddRandomAirs(result, 1, 40);
        AddRandomAirs(result, 1, 50);
        return result.ToArray();
    }
    /// <summary>
    /// Eight aircraft: one of power 1, two each of powers 2, 5 and 10, and one of power 15.
    /// </summary>
    public AirModel[] GetStartPack() {
        List<AirModel> result = new List<AirModel>();
        AddRandomAirs(result, 1, 1);
        AddRandomAirs(result, 2, 2);
        AddRandomAirs(result, 2, 5);
        AddRandomAirs(result, 2, 10);
        AddRandomAirs(result, 1, 15);
        return result.ToArray();
    }
    /// <summary>
    /// Starts at a random index and takes consecutive ids, wrapping to 0. For example, a list of 10
    /// with start 9 and amount 2 yields indexes 9 then 0, so picks are distinct while amount is at
    /// most the list size.
    /// </summary>
    private void AddRandomAirs(List<AirModel> target, int amount, int power) {
        List<int> value;
        powerMap.TryGetValue(power, out value);
        int index = UnityEngine.Random.Range(0, value.Count);
        while (amount > 0) {
            if (index >= value.Count) {
                index = 0;
            }
            target.Add(CreateAirModel(value[index]));
            amount--;
            index++;
        }
    }
    /// <summary>
    /// Rebuilds the model from its record by id; only amount and shirt are carried over from the
    /// source.
    /// </summary>
    public AirModel Clone(AirModel value) {
        AirModel model = CreateAirModel(value.id);
        model.amount = value.amount;
        model.shirt = value.shirt;
        return model;
    }
    public AirModel[] ClonePack(AirModel[] value) {
        AirModel[] model = new AirModel[value.Length];
        for (int i = 0; i < model.Length; i ++) {
            model[i] = Clone(value[i]);
        }
        return model;
    }

    /// <summary>
    /// Sends the user's current pack from General and runs the request coroutine on the singleton.
    /// </summary>
    public void PackSaveToServer() {
        RequestServer request = ApiServer.PackSave(General.GetPack());
        Inst.StartCoroutine(request.Execute());
    }
    public AirModel[] GetAirsByGroup(int group, bool sort) {
        List<int> list;
        List<AirModel> result = new List<AirModel>();
        // An unknown group yields an empty array instead of failing.
        if (groupMap.TryGetValue(group, out list) == false) {
            list = new List<int>();
        }
        for (int i = 0; i < list.Count; i++) {
            result.Add(CreateAirModel(list[i]));            
        }
        AirModel[] model = result.ToArray();
        if(sort) {
            // Ascending by power; Array.Sort does not keep the order of equal powers.
            Array.Sort(model, delegate(AirModel x, AirModel y){return x.power.CompareTo(y.power);});
        }
        return model;
    }
    #endregion
}
