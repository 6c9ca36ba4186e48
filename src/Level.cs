/*
 * Static lookups over the local player's level records in Im.levels, plus an insert-or-replace
 * that saves the whole user after each change. Level inherits from General and uses its Im and
 * SaveMyUser.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : General
{
    /// <summary>
    /// Linear search that returns the first match by phase and level, or null when there is none.
    /// </summary>
    public static LevelModel GetLevel(int phase, int level)
    {
        for (int i = 0; i < Im.levels.Length; i++)
        {
            if ((Im.levels[i].phase == phase) && (Im.levels[i].level == level))
            {
                return Im.levels[i];
            }
        }
        return null; 
    }    

    public static int GetStars()
    {
        return GetStarsAmount(0);        
    }   

    public static int GetStars(int phase)
    {
        return GetStarsAmount(phase);
    }

    /// <summary>
    /// Phase 0 means all phases. For example, with 3 stars in phase 1 and 2 in phase 2, phase 0
    /// gives 5 and phase 1 gives 3.
    /// </summary>
    private static int GetStarsAmount(int phase)
    {
        int result = 0;
        for (int i = 0; i < Im.levels.Length; i++)
            if ((phase == 0) || (phase == Im.levels[i].phase))
                result += Im.levels[i].stars;
        return result;
    }

    /// <summary>
    /// Removes the first record with the same phase and level and appends the new model. A replaced
    /// record therefore moves to the end, and the user is saved afterwards.
    /// </summary>
    public static void Add(LevelModel model)
    {
        List<LevelModel> list = new List<LevelModel>(Im.levels);
        for (int i = 0; i < list.Count; i++)
            if ((list[i].phase == model.phase) && (list[i].level == model.level))
            {
                list.RemoveAt(i);
                break;
            }
        list.Add(model);
        Im.levels = list.ToArray();
        SaveMyUser();
    }

    public static void SaveLevels()
    {
        SaveMyUser();
    }

    public static LevelModel[] GetLevels()
    {
        return Im.levels;
    }
}
