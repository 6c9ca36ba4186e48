// Stand-in for the AssetBundles manager: the game's art and sound are missing, so each load gives, one frame later,
// a blank placeholder sprite or a silent clip named as asked.
using System;
using System.Collections;
using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// Run as a coroutine: it waits one frame, then it is done.
    /// </summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        bool waited;

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            bool wait = !waited;
            waited = true;
            return wait;
        }

        public void Reset()
        {
            waited = false;
        }
    }

    public class AssetBundleLoadManifestOperation : AssetBundleLoadOperation
    {
    }

    public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        public abstract T GetAsset<T>() where T : UnityEngine.Object;
    }

    class PlaceholderOperation : AssetBundleLoadAssetOperation
    {
        UnityEngine.Object asset;

        /// <summary>
        /// Sprites are the size of a card's art (1024 x 768), which every rect the game cuts fits in; clips last a
        /// second.
        /// </summary>
        public PlaceholderOperation(string assetName, Type type)
        {
            if (type == typeof(AudioClip))
                asset = AudioClip.Create(assetName, 44100, 1, 44100, false);
            else
                asset = Sprite.Create(new Texture2D(1024, 768) { name = assetName }, new Rect(0, 0, 1024, 768), new Vector2(0.5f, 0.5f));
            asset.name = assetName;
        }

        public override T GetAsset<T>()
        {
            return asset as T;
        }
    }

    public static class AssetBundleManager
    {
        public static string BaseDownloadingURL { get; private set; }

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            BaseDownloadingURL = absolutePath;
        }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            return new AssetBundleLoadManifestOperation();
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            return new PlaceholderOperation(assetName, type);
        }
    }
}
