// The "Level_<phase>_<level>" scenes (one builder; "Level_2_0" is training).
using UnityEngine;

static partial class Scenes
{
    static void LevelScene()
    {
        Canvas("LevelCanvas");
    }

    static void RegisterPrefabs()
    {
    }
}
