/*
 * Loads asset bundles from disk through Unity's WWW and keeps the loaded bundle, its main object
 * and its dependencies in one record. A record's file name is its asset name plus the bundle
 * suffix. GetWWWLoadPathByRelativePath turns that name into a file URL and prefers the writable
 * data folder over the packaged streaming-assets folder. Load is a coroutine that walks the
 * dependency list before the record itself. Release and UnLoadAsset undo a load, and Release
 * clears the done flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;



class ABResource
{
    /// <summary>
    /// Appended to every asset name to form LocalPath, so "ui/login" becomes "ui/login.unity3d".
    /// </summary>
    const string mAssetbundleSuffix = ".unity3d";

    public string LocalPath;
    public string Name;
    public AssetBundle Bundle;
    /// <summary>
    /// Kept after a successful load so Release can unload its bundle and dispose it; it stays null
    /// until then.
    /// </summary>
    public WWW www;
    /// <summary>
    /// Set by Load only on success and cleared by Release; Load skips any record, main or
    /// dependency, whose flag is already true.
    /// </summary>
    public bool IsLoadDone;
    /// <summary>
    /// Starts empty and is filled by callers, not by this class; Load handles the entries from the
    /// last one to the first, then the record itself.
    /// </summary>
    public List<ABResource> Dependencies;
    public UnityEngine.Object MainObj;

    public ABResource(string assetName)
    {
        Name = assetName;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append(assetName);
        sb.Append(mAssetbundleSuffix);
        LocalPath = sb.ToString();

        Dependencies = new List<ABResource>();
    }

    /// <summary>
    /// Both caches are filled on first use and reused afterwards; an empty value counts as unset
    /// and is looked up again.
    /// </summary>
    static string mInternalAssetPath = null;
    static string mExternalAssetPath = null;


    public static string GetInternalAssetPath()
    {
        if (!string.IsNullOrEmpty(mInternalAssetPath))
            return mInternalAssetPath;

        mInternalAssetPath = Application.streamingAssetsPath;
        Debug.Log(string.Format("GetInternalAssetPath={0}", mInternalAssetPath));

        return mInternalAssetPath;
    }

    public static string GetExternalAssetPath()
    {
        if (!string.IsNullOrEmpty(mExternalAssetPath))
            return mExternalAssetPath;
        // On Android and WP8 the external location is the writable persistent data folder; on
        // every other platform it equals the streaming-assets folder, so the external check and
        // the fallback in GetWWWLoadPathByRelativePath look in the same place.
        if (Application.platform == RuntimePlatform.Android)
            mExternalAssetPath = Application.persistentDataPath;
        else if (Application.platform == RuntimePlatform.WP8Player)
            mExternalAssetPath = Application.persistentDataPath;
        else
            mExternalAssetPath = Application.streamingAssetsPath;

        Debug.Log("GetExternalAssetPath=" + mExternalAssetPath);
        return mExternalAssetPath;
    }

    /// <summary>
    /// 替换路径
    /// </summary>
    public static string TransToWWWPath(string assetPath)
    {
        string fullPathWithFileName = assetPath;
        if (!fullPathWithFileName.Contains("file://"))
        {
            fullPathWithFileName = string.Format("file://{0}", assetPath);
        }

        return fullPathWithFileName;
    }

    /// <summary>
    /// A separator is put before the path when it does not begin with one. The external
    /// copy wins when the file exists there; otherwise the bundled copy is used.
    /// </summary>
    public static string GetWWWLoadPathByRelativePath(string path)
    {
        if (!path.StartsWith("/") && !path.StartsWith("\\"))
            path = "/" + path;
        string str = path;
        // Example: "ui/a.unity3d" becomes "/ui/a.unity3d" and is looked for under the external
        // folder first.
        str = string.Format("{0}{1}", GetExternalAssetPath(), path);

        bool isExistExternal = File.Exists(str);

        if (!isExistExternal)
        {
            str = string.Format("{0}{1}", GetInternalAssetPath(), path);
        }

        str = TransToWWWPath(str);
        str = System.Uri.EscapeUriString(str);

        return str;
    }

    public void UnLoadAsset()
    {
        // Only the main object is released here; other assets that LoadAll brought in are not
        // touched.
        if (MainObj!=null)
        {
            Resources.UnloadAsset(MainObj);
        }
    }

    public void Release(bool unloadAll)
    {
        // A record loaded by Load goes through its WWW: the bundle is unloaded with the caller's
        // flag and the WWW is disposed. Otherwise only a full release does anything, by unloading
        // the main object.
        if (IsLoadDone && www != null && www.assetBundle != null)
        {
            www.assetBundle.Unload(unloadAll);
            www.Dispose();
        }
        else
        {
            if (unloadAll)
                UnLoadAsset();
        }
        // Cleared in every case so the next Load fetches the bundle again; dependencies keep their
        // own flags and are not released.
        IsLoadDone = false;
    }

    public IEnumerator Load(System.Action callback)
    {
        ABResource keyResouce = this;
        // A record that is already loaded still waits one frame before the callback runs, so the
        // callback never fires during the StartCoroutine call.
        if (keyResouce.IsLoadDone)
        {
            yield return null;
        }
        else
        {
            // Index -1 stands for the record itself. With two dependencies the order is
            // Dependencies[1], then Dependencies[0], then this record, and each one is awaited
            // before the next starts.
            for (int i = keyResouce.Dependencies.Count - 1; i >= -1; i--)
            {
                ABResource resource = keyResouce;
                if (i > -1)
                    resource = keyResouce.Dependencies[i];

                if (!resource.IsLoadDone)
                {
                    string path = ABResource.GetWWWLoadPathByRelativePath(resource.LocalPath);
                    Debug.Log("www=" + path + "/T=" + Time.time);
                    // This local WWW only reaches the record's field after a successful load.
                    WWW www = new WWW(path);

                    yield return www;
                    // Any exception here, such as one from a bundle that could not be read, is
                    // logged and the loop goes on to the next record.
                    try
                    {
                        AssetBundle bundle = www.assetBundle;
                        // IsLoadDone is set only after every step succeeds, so a failed load
                        // leaves the resource to be retried.
                        
                        bundle.LoadAll();
                        resource.www = www;
                        resource.Bundle = www.assetBundle;
                        resource.MainObj = bundle.mainAsset;
                        resource.IsLoadDone = true;

                        Debug.Log("Load Over=" + resource.MainObj.name + "/T=" + Time.time);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError(ex.Message);
                    }
                }
            }
        }

        // The callback runs whether or not any load failed, so callers must check IsLoadDone or
        // MainObj themselves.
        if (callback != null)
            callback();
    }
}
