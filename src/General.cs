/*
 * Keeps the player's UserModel in a static field and exposes reads and changes to it. Init loads
 * the model from LocalStorage, fills in defaults and saves it, and it must run before any
 * accessor, because they all dereference Im. Each setter, Add and Remove writes to Im and then
 * calls SaveMyUser, which stores the model and raises ChangeActionEvent. Adding aircraft or
 * changing the shirt also pushes the pack to the server through AirManager.
 */
using System;                              
using System.Linq;
using System.Collections.Generic;

using SimpleJSON;

public class General{
    #region Events

    public delegate void ChangeAction();
    public static event ChangeAction ChangeActionEvent;

    #endregion

    #region Class Variables

    /// <summary>
    /// Null until Init runs.
    /// </summary>
    protected static UserModel Im;
    public static bool cartoonShowed = true;

    #endregion

    #region Class Functions

    public static void Init() {
        InitUser();
    }

    #region User Functions

    private static void InitUser() {
        Im = LocalStorage.GetMyInfoUser();
        ValidUser();
        SaveMyUser();
    }

    private static void SetDebugOptions(UserModel model) {
        model.coins = 500000;
    }

    /// <summary>
    /// A missing user gets start values; null arrays become empty ones so callers can iterate and
    /// copy them without checks.
    /// </summary>
    private static void ValidUser() {
        if (Im == null) {
            Im = new UserModel();
            SetStartOptions(Im);
        }
        if (Im.levels == null) { 
            Im.levels = new LevelModel[0]; 
        }
        if (Im.shirts == null) { 
            Im.shirts = new ShirtModel[0]; 
        }
        if (Im.expendables == null) {
            Im.expendables = new ExpendableModel[0];
        }
        if (Im.pack == null) {
            Im.pack = new AirModel[0];
        }
    }
    /// <summary>
    /// New players start with 600 coins, 12 energy and AirManager's eight-aircraft start pack, so
    /// AirManager.Inst must already exist.
    /// </summary>
    private static void SetStartOptions(UserModel model) {
        model.coins = 600;
        model.pack = AirManager.Inst.GetStartPack();
        model.energy = 12;
    }

    /// <summary>
    /// Persist first, then notify, so listeners read the stored state.
    /// </summary>
    protected static void SaveMyUser() {
        LocalStorage.SetMyInfoUser(Im);
        ChangeUserData();
    }

    private static void ChangeUserData() {
        if (ChangeActionEvent != null) {
            ChangeActionEvent();
        }
    }

    #endregion
    #region Accessors

    public static string GetId() {
        return Im.id;
    }
    public static void SetId(string value) {
        Im.id = value;
        SaveMyUser();
    }

    public static void SetCartoonOpen(int[] cartoons) {
        Im.CartoonsOpen = cartoons;
        SaveMyUser();
    }
    public static int[] GetCartoonOpen() {
        return Im.CartoonsOpen;
    }
    public static int GetSelectedShirtId() {
        return Im.selectedShirtId;
    }
    public static void SetSelectedShirtId(int id) {
        // The chosen shirt is stamped onto every aircraft in the pack before saving and syncing.
        Im.selectedShirtId = id;
        foreach (AirModel model in Im.pack) {
            model.shirt = id;
        }
        SaveMyUser();
        AirManager.Inst.PackSaveToServer();
    }
    public static double GetLastAddedEnergy() {
        return Im.lastAddedEnergy;
    }
    public static void SetLastAddedEnergy(double time) {
        Im.lastAddedEnergy = time;
        SaveMyUser();
    }
    public static int GetEnergy() {
        return Im.energy;
    }
    public static void SetEnergy(int value) {
        Im.energy = value;
        SaveMyUser();
    }
    public static int GetCoins() {
        return Im.coins;
    }
    public static void SetCoins(int value) {
        Im.coins = value;
        SaveMyUser();
    }
    public static void Add(ShirtModel model) {
        var list = new List<ShirtModel>(Im.shirts);
        list.Add(model);
        Im.shirts = list.ToArray();
        SaveMyUser();
    }
    public static void Add(AirModel model) {
        AddAir(model);
        SaveMyUser();
        AirManager.Inst.PackSaveToServer();
    }
    public static void Add(AirModel[] models) {
        foreach (AirModel model in models) {
            AddAir(model);
        }
        SaveMyUser();
        AirManager.Inst.PackSaveToServer();
    }
    /// <summary>
    /// An aircraft with a matching id only has its amount raised by one and the incoming model is
    /// dropped; otherwise the model itself is appended. For example, pack id 5 with amount 2 plus
    /// another id 5 gives amount 3. Callers save once after a batch.
    /// </summary>
    private static void AddAir(AirModel model) {
        var list = new List<AirModel>(Im.pack);
        bool has = false;
        foreach (AirModel airModel in list) {
            if (airModel.id == model.id) {
                airModel.amount++;
                has = true;
                break;
            }
        }
        if (!has) {
            list.Add(model);
        }
        Im.pack = list.ToArray();
    }
    /// <summary>
    /// Same merge rule as AddAir: a matching id raises its amount, otherwise the model is appended.
    /// </summary>
    public static void Add(ExpendableModel model) {
        var list = new List<ExpendableModel>(Im.expendables);
        bool has = false;
        foreach (ExpendableModel expModel in list) {
            if (expModel.id == model.id) {
                expModel.amount++;
                has = true;
                break;
            }
        }
        if (!has) {
            list.Add(model);
        }
        Im.expendables = list.ToArray();
        SaveMyUser();
    }

    public static bool Has(AirModel model) {
        foreach (var value in Im.pack) {
            if (value.id == model.id) {
                return true;
            }
        }
        return false;
    }
    public static bool Has(ShirtModel model) {
        foreach (var value in Im.shirts) {
            if (value.id == model.id) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Unlike the other Has overloads, an entry with amount 0 counts as absent.
    /// </summary>
    public static bool Has(ExpendableModel model) {
        foreach (var value in Im.expendables) {
            if (value.id == model.id && value.amount > 0) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lowers the amount of a matching id, or removes the entry when the amount is 1; the server
    /// pack is not updated here.
    /// </summary>
    public static void Remove(AirModel model) {
        var list = new List<AirModel>(Im.pack);
        for (int i = 0; i < list.Count; i++) {
            if (list[i].id == model.id) {
                if (list[i].amount > 1) {
                    list[i].amount--;
                } else {
                    list.RemoveAt(i);
                }
            }
        }
        Im.pack = list.ToArray();
        SaveMyUser();
    }

    public static void Remove(ExpendableModel model)
    {
        var list = new List<ExpendableModel>(Im.expendables);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == model.id)
            {
                if (list[i].amount > 1)
                {
                    list[i].amount--;
                }
                else
                {
                    list.RemoveAt(i);
                }
            }
        }
        Im.expendables = list.ToArray();
        SaveMyUser();
    }

    public static ExpendableModel[] GetExpendables() {
        return Im.expendables;
    }

    /// <summary>
    /// get pack of user.
    /// </summary>
    /// <param name="isSort">toggle on if need sort, by default false</param>
    /// <returns>AirModel[]</returns>
    public static AirModel[] GetPack(bool isSort = false) {
        // Sorting happens in place on the stored array, and the stored array itself is returned,
        // so changes a caller makes to its elements affect the user data.
        if (isSort) {
            Array.Sort(Im.pack, delegate(AirModel x, AirModel y){return x.power.CompareTo(y.power);});
        }
        return Im.pack;
    }
    #endregion
    #endregion
}
