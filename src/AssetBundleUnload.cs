/*
 * A persistent preloader that downloads every sprite and audio clip from asset bundles, in a fixed
 * order, and shows progress. Each asset is wrapped in an inactive child GameObject and appended to
 * its category list, and the background is loaded last. After that the loader switches to build
 * scene 1. The Get methods take 1-based ids (id 1 reads index 0), so they work only after the loop
 * filling that list has finished.
 */
using AssetBundles;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AssetBundleUnload : MonoBehaviour {
	/// <summary>
	/// Set in Awake; a later instance overwrites it.
	/// </summary>
	public static AssetBundleUnload Instance;
	public List<GameObject> List;
	public List<GameObject> SoundList;
	public List<GameObject> ComicsList;
	public List<GameObject> CartoonsList;
	public List<GameObject> ShirtList;
	public List<GameObject> BoostsList;
	public List<GameObject> ExpendablesList;
    /// <summary>
    /// SoundNames, MusicNames and WindowsNames are indexed with i-1 inside loops of 7, 5 and 4
    /// steps. They must therefore hold at least that many names.
    /// </summary>
    public List<GameObject> WindowsList;

    public string[] SoundNames;
    public string[] MusicNames;
    public string[] WindowsNames;

	public GameObject BG;

	/// <summary>
	/// True while Update redraws the bar; it is cleared just before the scene change.
	/// </summary>
	bool load;
	public RectTransform progressTransform;
	public Text preloaderText;
	public Text infoText;
	/// <summary>
	/// The bar's full width, read once in Start; progress 100 maps to it.
	/// </summary>
	float maxWidth;
	float progress;
	/// <summary>
	/// Used as a lower bound on the bar's width, in the same units as sizeDelta.
	/// </summary>
	public float minPercent = 20;

	void Awake() {
		Instance = this;
	}

	void Start () {
        infoText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("FIRST_INFO");
		load = true;
		maxWidth = progressTransform.rect.width;
		// Only List is created here. The other lists are the component's serialized lists and are
		// appended to as they stand.
		List = new List<GameObject>();
		// Keeps this object and all asset holders parented to it alive across LoadLevel, so the
		// getters keep working in later scenes.
		DontDestroyOnLoad(gameObject);
		try{
			StartCoroutine(DownloadAndCache());
		} catch (Exception e) {
			preloaderText.text = "No internet connection";
			StopCoroutine(DownloadAndCache());
			StartCoroutine(WaitSec());
		}
	}

	IEnumerator WaitSec()
	{
		yield return new WaitForSeconds(1);
		StartCoroutine(DownloadAndCache());
	}

	void Update()
	{
		if (load)
		{ 
			var px = progressTransform.sizeDelta;
			// With progress 50 and maxWidth 400, the width is ceil(0.5 × 400) = 200. At progress 0
			// it is raised to minPercent.
			px.x = Mathf.Ceil(progress / 100f * maxWidth);
            px.x = Mathf.Max(px.x, minPercent);
			progressTransform.sizeDelta = px;
			// Shows the localized label followed by the rounded-up percentage.
			preloaderText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("LOADING_TEXT") + Mathf.Ceil(progress) + "%";
		}
	}

	IEnumerator DownloadAndCache ()
	{
		AssetBundleManager.SetSourceAssetBundleURL("http://assets.example/air/AssetBundles/");
		progress = 0;
		// делаем первый запрос на скачивание манифеста.
		AssetBundleLoadManifestOperation request = AssetBundleManager.Initialize ();
		if (request != null)
			yield return StartCoroutine (request);

		// Air sprite i comes from bundle "resources/images/airs/i" with asset name i, so List[i-1]
		// holds air i.
		for (int i = 1; i <= Settings.TOTAL_AIRS_IN_GAME; i++) {
			AssetBundleLoadAssetOperation request1 = AssetBundleManager.LoadAssetAsync("resources/images/airs/" + i, i.ToString(), typeof(Sprite));
			// A null operation (no connection) is asked for again a second later, so the load goes on
			// where it stopped.
			if (request1 == null)
				{ yield return new WaitForSeconds(1); i--; continue; }
			yield return StartCoroutine(request1);
			// 143 loads in total (100+7+5+9+6+4+3+4+4, background last) each add 0.6993007,
			// about 100/143, so the bar reaches 100 at the end.
			progress += 0.6993007f;

            // The holder is made inactive so its renderer never draws, and parented here so it
            // persists with the loader.
            GameObject go = Instantiate(new GameObject());
			go.SetActive(false);
            go.AddComponent<SpriteRenderer>();
            go.GetComponent<SpriteRenderer>().sprite = request1.GetAsset<Sprite>();
            go.transform.SetParent(gameObject.transform);

            List.Add(go);
        }

		for (int i = 1; i <= 7; i++) 
		{
			// Seven sounds go into SoundList first, so GetSoundById reaches them with ids 1 to 7.
			AssetBundleLoadAssetOperation request1 = AssetBundleManager.LoadAssetAsync("resources/sounds/" + i, SoundNames[i-1], typeof(AudioClip));
			if (request1 == null)
				{ yield return new WaitForSeconds(1); i--; continue; }
			yield return StartCoroutine(request1);
			progress += 0.6993007f;
            GameObject go = Instantiate(new GameObject());
			go.SetActive(false);
			go.AddComponent<AudioSource>();
			go.GetComponent<AudioSource>().clip = request1.GetAsset<AudioClip>();
			go.transform.SetParent(gameObject.transform);
			
			SoundList.Add(go);
		}

		for (int i = 1; i <= 5; i++) 
		{
			// Music is appended to the same SoundList after the seven sounds, so music i is
			// reached with GetSoundById(7 + i), for example id 8 for music 1.
			AssetBundleLoadAssetOperation request1 = AssetBundleManager.LoadAssetAsync("resources/sounds/music/" + i, MusicNames[i-1], typeof(AudioClip));
			if (request1 == null)
				{ yield return new WaitForSeconds(1); i--; continue; }
			yield return StartCoroutine(request1);
			progress += 0.6993007f;
            GameObject go = Instantiate(new GameObject());
			go.SetActive(false);
			go.AddComponent<AudioSource>();
			go.GetComponent<AudioSource>().clip = request1.GetAsset<AudioClip>();
			go.transform.SetParent(gameObject.transform);
			
			SoundList.Add(go);
        }

		for (int i = 1; i <= 9; i++) 
		{
			AssetBundleLoadAssetOperation request1 = AssetBundleManager.LoadAssetAsync("resources/images/comics/" + i, i.ToString(), typeof(Sprite));
			if (request1 == null)
				{ yield return new WaitForSeconds(1); i--; continue; }
			yield return StartCoroutine(request1);
			progress += 0.6993007f;

            GameObject go = Instantiate(new GameObject());
			go.SetActive(false);
			go.AddComponent<Image>();
			go.GetComponent<Image>().sprite = request1.GetAsset<Sprite>();
			go.transform.SetParent(gameObject.transform);

			ComicsList.Add(go);
        }

		for (int i = 1; i <= 6; i++) 
		{
			AssetBundleLoadAssetOperation request1 = AssetBundleManager.LoadAssetAsync("resources/images/cartoons/" + i, i.ToString(), typeof(Sprite));
			if (request1 == null)
				{ yield return new WaitForSeconds(1); i--; continue; }
			yield return StartCoroutine(request1);
			progress += 0.6993007f;

            GameObject go = Instantiate(new GameObject());
			go.SetActive(false);
			go.AddComponent<Image>();
			go.GetComponent<Image>().sprite = request1.GetAsset<Sprite>();
			go.transform.SetParent(gameObject.transform);

			CartoonsList.Add(go);
        }

		for (int i = 1; i <= Settings.TOTAL_SHIRTS_IN_GAME; i++) 
		{
			// Shirt asset names carry a "shirt_" prefix, unlike the plain numbers used for the
			// other images.
			AssetBundleLoadAssetOperation request1 = AssetBundleManager.LoadAssetAsync("resources/images/shirts/" + i, "shirt_" + i.ToString(), typeof(Sprite));
			if (request1 == null)
				{ yield return new WaitForSeconds(1); i--; continue; }
			yield return StartCoroutine(request1);
			progress += 0.6993007f;

			GameObject go = Instantiate(new GameObject());
			go.SetActive(false);
			go.AddComponent<Image>();
			go.GetComponent<Image>().sprite = request1.GetAsset<Sprite>();
			go.transform.SetParent(gameObject.transform);

			ShirtList.Add(go);
        }

		for (int i = 1; i <= Settings.BOOST_COUNT; i++) 
		{
			AssetBundleLoadAssetOperation request1 = AssetBundleManager.LoadAssetAsync("resources/images/boosts/" + i, i.ToString(), typeof(Sprite));
			if (request1 == null)
				{ yield return new WaitForSeconds(1); i--; continue; }
			yield return StartCoroutine(request1);
			progress += 0.6993007f;

            GameObject go = Instantiate(new GameObject());
			go.SetActive(false);
			go.AddComponent<Image>();
			go.GetComponent<Image>().sprite = request1.GetAsset<Sprite>();
			go.transform.SetParent(gameObject.transform);

			BoostsList.Add(go);
        }

		for (int i = 1; i <= Settings.EXPENDABLE_COUNT; i++) 
		{
			AssetBundleLoadAssetOperation request1 = AssetBundleManager.LoadAssetAsync("resources/images/expendables/" + i, i.ToString(), typeof(Sprite));
			if (request1 == null)
				{ yield return new WaitForSeconds(1); i--; continue; }
			yield return StartCoroutine(request1);
			progress += 0.6993007f;

            GameObject go = Instantiate(new GameObject());
			go.SetActive(false);
			go.AddComponent<Image>();
			go.GetComponent<Image>().sprite = request1.GetAsset<Sprite>();
			go.transform.SetParent(gameObject.transform);

			ExpendablesList.Add(go);
        }

        for (int i = 1; i <= 4; i++)
        {
            // Window sprites take their asset names from WindowsNames rather than from the index.
            AssetBundleLoadAssetOperation request1 = AssetBundleManager.LoadAssetAsync("resources/images/ui/windows/" + i, WindowsNames[i - 1], typeof(Sprite));
            if (request1 == null)
                { yield return new WaitForSeconds(1); i--; continue; }
            yield return StartCoroutine(request1);
            progress += 0.6993007f;

            GameObject go = Instantiate(new GameObject());
            go.SetActive(false);
            go.AddComponent<Image>();
            go.GetComponent<Image>().sprite = request1.GetAsset<Sprite>();
            go.transform.SetParent(gameObject.transform);

            WindowsList.Add(go);
        }



        // The background retries a null operation in a loop until it gets one, then adds the last
        // progress step.
        AssetBundleLoadAssetOperation requestBG = AssetBundleManager.LoadAssetAsync("resources/images/gamebackground", "game_background", typeof(Sprite));
		while (requestBG == null) {
			yield return new WaitForSeconds(1);
			requestBG = AssetBundleManager.LoadAssetAsync("resources/images/gamebackground", "game_background", typeof(Sprite));
		}
		yield return StartCoroutine(requestBG);
		progress += 0.6993007f;

		BG = Instantiate(new GameObject());
		BG.SetActive(false);
		BG.AddComponent<Image>();
		BG.GetComponent<Image>().sprite = requestBG.GetAsset<Sprite>();
		BG.transform.SetParent(gameObject.transform);

		// Stops the bar updates before leaving the preloader scene.
		load = false;

		Application.LoadLevel(1);
	}

	public Texture GetCardByName(int id)
	{
		// id 1 gives the texture of the first air sprite loaded; id 0 or an id above the count of
		// loaded airs is out of range.
		return List[id-1].GetComponent<SpriteRenderer>().sprite.texture;
	}

	public AudioClip GetSoundById(int id)
	{
		// Covers both sounds (ids 1–7) and music (ids 8–12) because they share one list.
		return SoundList[id-1].GetComponent<AudioSource>().clip;
	}

	public Sprite GetComicsById(int id)
	{
		return ComicsList[id-1].GetComponent<Image>().sprite;
	}

	public Sprite GetCartoonsById(int id)
	{
		return CartoonsList[id-1].GetComponent<Image>().sprite;
	}

	public Sprite GetShirtById(int id)
	{
		return ShirtList[id-1].GetComponent<Image>().sprite;
	}

	public Sprite GetBoostsById(int id)
	{
		return BoostsList[id-1].GetComponent<Image>().sprite;
	}

	public Sprite GetExpendablesById(int id)
	{
		return ExpendablesList[id-1].GetComponent<Image>().sprite;
	}

    public Sprite GetWindowsById(int id)
    {
        return WindowsList[id - 1].GetComponent<Image>().sprite;
    }



}
