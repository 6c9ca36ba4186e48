/*
 * Global tuning values and mutable state shared across scenes through static fields. The readonly
 * fields are fixed game values; the others are written at run time by other classes. The
 * reference-type fields without initializers (weightStart, tutorialList and lastAirs) start as
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Settings
{       
    public static readonly float CATALYST_ATTACK = 0.6f;
    public static readonly float PENETRATION_ATTACK = 0.9f;
    public static readonly float PENETRATION_OF_POWER_ATTACK = 0.9f;

    public static readonly float RESULT_STEP_TIME = 5.0f;
    public static readonly float WIN_ANGLE = 250.0f;
    public static readonly float DISPERSION_WIN_ANGLE = 45.0f;
    public static readonly float ENEMY_STEP_TIME = 2.0f;

    public static readonly float ONE_STAR_MIN_VALUE = 50.0f;
    public static readonly float TWO_STAR_MIN_VALUE = 75.0f;
    public static readonly float THREE_STAR_MIN_VALUE = 100.0f;

    public static readonly float START_STEP_DELAY = 0.5f;

    public static readonly int MAX_AMOUNT_AIRS_IN_GAME = 10;
    public static readonly int TOTAL_AIRS_IN_GAME = 100;
    public static readonly int TOTAL_SHIRTS_IN_GAME = 4;
    public static readonly int ENERGY_INTERVAL = 900;
    public static readonly int ENERGY_START_CAPACITY = 3;

    public static readonly int BOOST_COUNT = 3;
    public static readonly int EXPENDABLE_COUNT = 4;

    /// <summary>
    /// Factors passed by LevelUIPrefab: WEIGHT_ADD and WEIGHT_REMOVE to
    /// LevelController.ChangeWeight, and BRAKE to ChangeColumnSpeed.
    /// </summary>
    public static readonly float EXPENDABLE_WEIGHT_ADD = 2.0f;
    public static readonly float EXPENDABLE_WEIGHT_REMOVE = 0.5f;
    public static readonly float EXPENDABLE_WEIGHT_REMOVE2 = 1.0f;
    public static readonly float EXPENDABLE_BRAKE = 0.5f;

    public static readonly int BUY_REAL_COUNT = 6;

    public static Dictionary<int, int> weightStart;

    public static readonly float EXTRA_MOVE = 15.0f;

    public static int TotalPower;

    public static bool[] tutorialList;   

    public static bool isShowTutorialMain = false;
    public static bool isShowTutorialLevel = false;

    public static bool start = true;

    /// <summary>
    /// Fixed at nine entries, all 0 at start.
    /// </summary>
    public static int[] CartoonsOpen = new int[9];

    /// <summary>
    /// LevelUIPrefab sets this to false when a level starts and to true when leaving for the main
    /// scene.
    /// </summary>
    public static bool isExit = false;

    public static int startPower;

    public static int totalWeight;

    public static List<AirController> lastAirs;
}
