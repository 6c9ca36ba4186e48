// The build settings: each scene built in code as the Unity scene holds it (shared/SCENES.md), in build order.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// The objects of the current scene that the screen shows.
    /// </summary>
    public static List<GameObject> screens = new List<GameObject>();

    public static Text loadingText;

    public static void Register()
    {
        SceneManager.AddScene("Loader", Loader);
        SceneManager.AddScene(ScenesManager.PRELOADER_SCENE, Preloader);
        SceneManager.AddScene(ScenesManager.MAIN_SCENE, MainScene);
        for (int phase = 1; phase <= 9; phase++)
            for (int level = 0; level <= 7; level++)
                SceneManager.AddScene("Level_" + phase + "_" + level, LevelScene);
        RegisterPrefabs();
    }

    static Transform Canvas(string name)
    {
        screens.Clear();
        GameObject canvas = Ui.Node(null, name);
        screens.Add(canvas);
        return canvas.transform;
    }

    static RectTransform Bar(Transform parent, float width)
    {
        var bar = (RectTransform)Ui.Image(parent, "ProgressBar").transform;
        bar.sizeDelta = new Vector2(width, 20);
        return bar;
    }

    /// <summary>
    /// Scene 0: loads all art and sound; the loader object outlives the scene.
    /// </summary>
    static void Loader()
    {
        Transform canvas = Canvas("LoaderCanvas");
        var loader = new GameObject("AssetBundleUnload").AddComponent<AssetBundleUnload>();
        loader.progressTransform = Bar(canvas, 400);
        loader.preloaderText = loadingText = Ui.Text(canvas, "Loading");
        loader.infoText = Ui.Text(canvas, "Info");
        loader.SoundList = new List<GameObject>();
        loader.ComicsList = new List<GameObject>();
        loader.CartoonsList = new List<GameObject>();
        loader.ShirtList = new List<GameObject>();
        loader.BoostsList = new List<GameObject>();
        loader.ExpendablesList = new List<GameObject>();
        loader.WindowsList = new List<GameObject>();
        loader.SoundNames = new[] { "button_click", "car_start", "cards_fail", "door_close", "hit", "page_turn", "pop" };
        loader.MusicNames = new[] { "menu", "shop", "level_1", "level_2", "level_3" };
        loader.WindowsNames = new[] { "window_bg", "window_frame", "window_header", "window_footer" };
        new GameObject("LangDetected").AddComponent<LangDetectedController>();
    }

    /// <summary>
    /// Scene 1: loads the scene asked for, with a progress bar.
    /// </summary>
    static void Preloader()
    {
        Transform canvas = Canvas("PreloaderCanvas");
        var manager = new GameObject("ScenesManager").AddComponent<ScenesManager>();
        manager.progressTransform = Bar(canvas, 400);
        manager.preloaderText = loadingText = Ui.Text(canvas, "Loading");
    }
}
