/*
 * Scene changes made through LoadScene go through a preloader scene. LoadScene records the
 * previous and target names, resets some Settings values and opens the preloader. The preloader's
 * instance then loads CurScene asynchronously and draws a progress bar. The first Start in the
 * process targets the Main scene.
 */
using System;                              
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ScenesManager : MonoBehaviour{
    #region Class Variables

    public static String PRELOADER_SCENE = "Preloader";
    public static String MAIN_SCENE = "Main";

    public RectTransform progressTransform;
    public Text preloaderText;
    private AsyncOperation async;
    private float maxWidth;
    public float minPercent = 20;

    static bool isFirstStart = true;
    #endregion

    #region Class Accessors
    public static String CurScene { get; private set; }
    public static String LastScene { get; private set; }
    
    #endregion

    #region Class Functions

    public static void LoadScene(String sceneName) {
        Settings.start = false;
        Settings.TotalPower = 0;
        LastScene = CurScene;
        CurScene = sceneName;
        // Only an existing dictionary is replaced with an empty one; a null one stays null.
        if (Settings.weightStart != null)
        {
            Settings.weightStart = new Dictionary<int, int>();
        }
        Application.LoadLevel(PRELOADER_SCENE);
    }

    public static void ReloadScene(){
        Application.LoadLevel(PRELOADER_SCENE);
    }

    IEnumerator StartLoading() {
        GC.Collect();
        Debug.Log("start loading " + CurScene);
        async = Application.LoadLevelAsync(CurScene);
        yield return async;
    }

    void Start() {
        maxWidth = progressTransform.rect.width;
        // The static flag survives scene loads, so only the very first preloader run overrides the
        // target.
        if (isFirstStart) {
            CurScene = MAIN_SCENE;
            isFirstStart = false;
        }
        StartCoroutine(StartLoading());
    }


    void Update() {
        if (async != null) {
            Vector2 newSize = progressTransform.sizeDelta;
            // Bar width is progress times full width, floored at minPercent pixels: width 400 at
            // progress 0.5 gives 200, and at 0.01 gives 4, which is raised to 20.
            newSize.x = Mathf.Ceil(async.progress * maxWidth);
            newSize.x = Mathf.Max(newSize.x, minPercent);
            progressTransform.sizeDelta = newSize;
            // Appends the progress rounded up to a whole percent.
            preloaderText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LOADING_TEXT") + Mathf.Ceil(async.progress * 100) + "%";
        }
    }

    #endregion
}
