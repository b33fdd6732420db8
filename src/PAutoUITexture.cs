/*
 * Loads a texture asynchronously through GTResourceManager and puts it on the UITexture of the
 * same object, either at Start when AutoDownload is set or whenever a caller runs InitData.
 * InitData records the path, then DelayLoadTexture does the load and tracks progress in
 * mDownloadingFlag and LoadOverFlag. It also keeps the loaded asset's name so OnDestroy can unload
 * its bundle.
 */
using UnityEngine;
using System.Collections;
using ZalveFen;

[AddComponentMenu("Custom/PAutoUITexture")]
public class PAutoUITexture : MonoBehaviour
{
    public bool AutoDownload;
    public string TexPath = "Texture/BackGround/BgLogin.jpg";

    public bool PixelSnap;

    /// <summary>
    /// 0 before any load, 1 while DelayLoadTexture waits, 2 once it ends; stays unchanged if the
    /// path is empty or there is no UITexture.
    /// </summary>
    private int mDownloadingFlag;
    private string mAssetKey;

    public bool LoadOverFlag;

    void Start()
    {
        if (AutoDownload)
        {
            StartCoroutine(InitData(AutoDownload));
        }
    }

    void OnDestroy()
    {
        if (!string.IsNullOrEmpty(mAssetKey))
        {
            GTResourceManager.UnloadAssetBundle(mAssetKey, false);
        }
    }

    public IEnumerator InitData(bool autoLoad)
    {
        yield return StartCoroutine(InitData(TexPath, autoLoad));
    }

    public IEnumerator InitData(string path,bool autoLoad)
    {
        // A repeat request for the path already loading is ignored; a different path starts
        // another load.
        if (mDownloadingFlag == 1 && path == TexPath)
        {
            yield break;
        }

        TexPath = path; 
 	 	AutoDownload = autoLoad; 
 	 	
 	 	if (AutoDownload) 
 	 	{ 
 	 		AutoDownload = false; 
 	 		enabled = true; 
 	 		yield return StartCoroutine(DelayLoadTexture(TexPath)); 
 	 	}
   
    }

    IEnumerator DelayLoadTexture(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            yield break;
        }

        UITexture tex = GetComponent<UITexture>();
        if (tex == null)
        {
            yield break;
        }
        
        mDownloadingFlag = 1;
        LoadOverFlag = false;
        GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
        yield return StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(Texture)));
        if (holder.obj != null)
        {
            tex.mainTexture = (Texture)holder.obj;
            if (PixelSnap)
            {
                tex.MakePixelPerfect();
            }
            
           mAssetKey = holder.Name;
        }
        mDownloadingFlag = 2;
        
        // Set even when holder.obj came back null, so it marks completion rather than success.
        LoadOverFlag = true;
    }
}
