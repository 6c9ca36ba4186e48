/*
 * Returns textures and prefabs for cards, shirts, boosts, expendables, comics, avatars, skills,
 * money, level icons and UI. Some come from the downloaded sprites in AssetBundleUnload.Instance,
 * which must have finished loading first, and the rest from Resources paths or inspector arrays.
 * GetInst returns the first instance that ran Awake.
 */
using UnityEngine;
using System.Collections;

public class AirAssets : MonoBehaviour
{
	private static AirAssets inst;
	public Texture[] shirtTextures;
	public Texture[] baseTextures;

	private AssetBundle bundle;

	void Awake()
	{
		Resources.UnloadUnusedAssets();

		// Later instances leave inst unchanged, so the first one that wakes stays the shared one.
		if (null == inst)
			inst = this;
	}

	public static AirAssets GetInst()
	{
		return inst;
	}

	public Texture GetCar(int id)
	{
		Debug.Log(id);
		return AssetBundleUnload.Instance.GetCardByName(id);

	}

	IEnumerator Wait()
	{
		while (!Caching.ready)
			yield return null;

		WWW www = WWW.LoadFromCacheOrDownload("file:///D:/UnityProjects/Airs/client/airs/AssetBundles/Android/scene-bundle", 1);
		yield return www;

		// Load and retrieve the AssetBundle
		AssetBundle bundle = www.assetBundle;

		www.Dispose();
	}
	public Texture GetShirt(int id)
	{
		return AssetBundleUnload.Instance.GetShirtById(id).texture;
	}
	public Texture GetBase(int id)
	{
		// Ids start at 1, so id 1 maps to baseTextures[0].
		return baseTextures[id - 1];
	}

	public Texture GetBoost(int id)
	{
		return AssetBundleUnload.Instance.GetBoostsById(id).texture;
	}

	public Texture GetAvatar(int id)
	{
		// Positive ids load the numbered file, while 0 or a negative id loads "player".
		return Resources.Load<Texture>("Images/Avatars/" + (id > 0 ? id.ToString() : "player"));
	}

	public Texture GetExpendable(int id)
	{
		return AssetBundleUnload.Instance.GetExpendablesById(id).texture;
	}

	public Texture GetSkill(int id)
	{
		return Resources.Load<Texture>("Images/Skills/" + id.ToString());
	}
	
	public Texture GetCartoon(int id)
	{
		return AssetBundleUnload.Instance.GetComicsById(id).texture;
	}

	public Texture GetBuy(int id)
	{
		return Resources.Load<Texture>("Images/Money/" + id.ToString());
	}

	public Texture GetLevelIcon(int phase, int level)
	{
		// Level 7 maps to "boss", so phase 2, level 7 loads "lev_2_boss" and phase 2, level 3
		// loads "lev_2_3".
		return Resources.Load<Texture>("Images/UI/LevelIcons/lev_" + phase + "_" + (level != 7 ? level.ToString() : "boss"));
	}

	public GameObject GetLevelUIPrefab()
	{
		return Resources.Load<GameObject>("Prefabs/LevelUIPrefab");
	}

	public GameObject GetShowerPrefab()
	{
		return Resources.Load<GameObject>("Prefabs/ShowerPrefab");
	}
}
