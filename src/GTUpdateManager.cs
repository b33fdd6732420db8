/*
 * Drives the startup resource update for the login flow and hands off to the login scene when it
 * finishes. StartInitData checks the network and chains server lookups through notification
 * callbacks. When asset bundles are enabled, Update starts BeginLoad, which fetches a pack
 * descriptor, compares it with the local GTGamePackage.xml and downloads the server manifest.
 * Either the whole resource zip is fetched and unpacked, or only the changed bundles are fetched
 * one at a time. Download callbacks only set flags such as mComplete, mIsRequestLoad and
 * mInstallAPK, and Update acts on them next frame. Progress fields and the label text are
 * refreshed by the same Update loop.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ionic.Zip;
using System.Threading;
using System.Security.Cryptography;
using ZalveFen;

/// <summary>
/// MonoBehaviour that owns the whole update pass. Its state lives in instance fields, except
/// mXmlUrl, which is static and shared by all instances.
/// </summary>
public class GTUpdateManager : MonoBehaviour
{
    public delegate void CallBackDelegate();
    public enum PLATFORM
    {
        IOS = 0,
        Android = 1,
        PC = 2,
        Count = 3,
    }

    /// <summary>
    /// Local description of the running program, built by SetupProgram. Its version and channel
    /// form the pack URL.
    /// </summary>
    private GTGamePackage.MainProgram mProgram = null;
    /// <summary>
    /// Manifest freshly downloaded from the server. It is the target state of this update pass.
    /// </summary>
    private GTGamePackage mGame = null;
    /// <summary>
    /// Manifest read from the local GTGamePackage.xml. It stays null when none could be parsed,
    /// which selects the full-zip path. It is rewritten after each successful install step.
    /// </summary>
    private GTGamePackage mExist = null;
    /// <summary>
    /// Set when updating is finished or skipped. Update clears it and starts DelayLoadLocalResource
    /// once.
    /// </summary>
    private bool mComplete = false;
    /// <summary>
    /// Path of a downloaded program package. Update installs it and then clears the field.
    /// </summary>
    private string mInstallAPK = null;
    /// <summary>
    /// Keys are bundle paths starting at "/Res/" whose content changed. DelayLoadLocalResource
    /// checks specific keys to reload fonts and text, then clears the set.
    /// </summary>
    private Dictionary<string, bool> mDicNeedReloadAsset = new Dictionary<string, bool>();
    /// <summary>
    /// Gates the Debug.Log calls. StartInitData forces it off, so only warnings are logged after
    /// startup.
    /// </summary>
    private bool mDebugLogSwitch = true;

    private enum TEXTTYPE
    {
        None,
        DownloadingResource,
        LoadingLocalResource,
        CheckingResourceFile,
        RequestFileServerError,
        InstallingGame,
        DownloadingGame,
        UnZipingResource,
        CheckNeedDownload,
        LocalNetworkError
    }
    private enum DOWNLOADTYPE
    {
        None,
        DownloadZip,
        DownloadAssetBundle,
    }

    /// <summary>
    /// Set by SetDownloadType from download callbacks. UpdateUIData reads it and resets it to None
    /// after wiring the start button, so each request is handled once.
    /// </summary>
    private DOWNLOADTYPE mCurrentDownloadType = DOWNLOADTYPE.None;
    /// <summary>
    /// Total bytes of the pending download. It is the second value in the progress text.
    /// </summary>
    private long mCurrentDownloadSize = 0;
    /// <summary>
    /// Bytes received so far. It starts at the resumed temp-file length and grows with each read
    /// and each unzipped entry.
    /// </summary>
    private long mCurrentHaveDownloadSize = 0;
    /// <summary>
    /// Records which download is waiting for user confirmation and its byte size. UpdateUIData
    /// turns this into the confirm prompt on the next frame.
    /// </summary>
    private void SetDownloadType(DOWNLOADTYPE type,long size)
    {
        mCurrentDownloadType = type;
        mCurrentDownloadSize = size;
    }

    /// <summary>
    /// Name of the resource folder. It is used both to find "/Res/" in URLs and as the unpack
    /// target folder next to the zip.
    /// </summary>
    private static readonly string ResDirRoot = "Res";
    /// <summary>
    /// URL of the pack descriptor endpoint, built by GetPackUrl and read by DelayRequestPackUrl.
    /// </summary>
    private static string mXmlUrl; 
    /// <summary>
    /// Trimmed text returned by the pack descriptor. BeginLoad expects '#'-separated fields: the
    /// manifest URL first and the resource version third.
    /// </summary>
    private string mRequestPackUrl = string.Empty;
    /// <summary>
    /// Set to (re)start BeginLoad on the next Update. Failed downloads set it again to retry the
    /// whole check.
    /// </summary>
    private bool mIsRequestLoad;
    /// <summary>
    /// Set by OnDestroy or onPause. It stops the bundle chain from queuing the next file or
    /// retrying.
    /// </summary>
    private bool mIsStop = false;
    /// <summary>
    /// Whether this run updates asset bundles at all. It is decided in StartInitData.
    /// </summary>
    private bool mAssetLoadFromBundle;
    /// <summary>
    /// Bundles still to fetch, in order. The same list object is passed as the request info, so
    /// removing its head in the completion callback advances this queue.
    /// </summary>
    private List<GTGamePackage.Resource> mTempNeedDownloadList = new List<GTGamePackage.Resource>();
	
    private HRSceneLoadResource mHRSceneLoadResource = null;
    private BoxCollider mBtnEnter = null;
    private UILabel mLabelText = null;
    private TEXTTYPE mCurrentTextType = TEXTTYPE.None;
    private float mCountRefreshTime = 0.0f;
    private string mBaseTextFormat = string.Empty;
    /// <summary>
    /// Caches the scene and the button and label found under GroupText. SetSpriteText uses these
    /// references without further null checks, apart from the label.
    /// </summary>
    private void InitUIData(HRSceneLoadResource scene)
    {
        mHRSceneLoadResource = scene;
        mBtnEnter = PublicFunction.GetComponentByLocalPath<BoxCollider>(this.gameObject, "GroupText/BtnEnter");
        mLabelText = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "GroupText/LabelText");
    }
    /// <summary>
    /// Runs every frame from Update and applies deferred UI state in three steps. First, a pending
    /// download request shows the size prompt and binds the button to the matching download.
    /// Second, a queued text type is applied and the refresh timer is zeroed. Third, the progress
    /// text is refreshed at most every 0.5 seconds of unscaled time.
    /// </summary>
    private void UpdateUIData()
    {
        if (mCurrentDownloadType == DOWNLOADTYPE.DownloadZip)
        {
            mCurrentDownloadType = DOWNLOADTYPE.None;
            ResetSpriteText(TEXTTYPE.CheckNeedDownload);
            UIEventListener.Get(mBtnEnter.gameObject).onClick = OnClickStartDownloadZip;
        }
        else if (mCurrentDownloadType == DOWNLOADTYPE.DownloadAssetBundle)
        {
            mCurrentDownloadType = DOWNLOADTYPE.None;
            ResetSpriteText(TEXTTYPE.CheckNeedDownload);
            UIEventListener.Get(mBtnEnter.gameObject).onClick = OnClickStartDownloadAssetbundle;
        }
        // Resetting the timer here makes the progress refresh below run in this same frame, right
        // after the new text is set.
        if (mCurrentTextType != TEXTTYPE.None)
        {
            mCountRefreshTime = 0.0f;
            SetSpriteText(mCurrentTextType);
            mCurrentTextType = TEXTTYPE.None;
        }
        mCountRefreshTime -= RealTime.deltaTime;
        if (mCountRefreshTime <= 0.0f)
        {
            mCountRefreshTime = 0.5f;
            RefreshDownloadScale();
        }
    }
    private void OnClickStartDownloadZip(GameObject go)
    {
        DownloadZip();
    }
    private void OnClickStartDownloadAssetbundle(GameObject go)
    {
        DownloadAssetbundle();
    }
	
    /// <summary>
    /// Runs after updating ends. It shows the loading text and waits one frame, then reloads
    /// localization and the dynamic font only if their bundles were replaced. It then opens the XML
    /// database, loads the shared UI assets and switches to the login scene.
    /// </summary>
    private IEnumerator DelayLoadLocalResource()
    {
        ResetSpriteText(TEXTTYPE.LoadingLocalResource);
        yield return 1;
        // The keys match those added in UpdateAssetbundle, which cut each URL at its last "/Res/".
        if (mDicNeedReloadAsset.ContainsKey("/Res/XML/Language/Chinese.txt.unity3d"))
        {
            PLocalization.GetInstance().ReloadTxt();
            if (mDebugLogSwitch)
                Debug.Log("Reload Chinese.txt");
            yield return 1;
        }
        if (mDicNeedReloadAsset.ContainsKey("/Res/Font/DynamicFont/DynamicFont1.ttf.unity3d"))
        {
            yield return StartCoroutine(GTResourceManager.DelayLoadLocalPublicFontAsset());
            if (mDebugLogSwitch)
                Debug.Log("Reload DynamicFont1.ttf");
            yield return 1;
        }
        GTXml.GetInstance().OpenDB(GTResourceManager.GetAssetLoadFromBundleSwitch());
        yield return 1;
        yield return StartCoroutine(GTResourceManager.DelayLoadLocalPublicUIAsset());
        GTSceneManager.GetInstance().GotoScene(typeof(HRSceneLoginBg), PANELTYPE.PanelMainUI);
        // Cleared after the scene switch so a later pass does not reload the same assets again.
        mDicNeedReloadAsset.Clear();
    }
    /// <summary>
    /// Rewrites the label from mBaseTextFormat, which is non-empty only in the downloading states.
    /// Sizes are shown in MB when the total exceeds 1 MB, otherwise in KB, rounded to three
    /// decimals. For example, 524288 of 524288 bytes gives 0.5 MB, which is not above 1, so the
    /// label shows "512KB" for both values.
    /// </summary>
    private void RefreshDownloadScale()
    {
        if (mLabelText != null && !string.IsNullOrEmpty(mBaseTextFormat))
        {
            double haveSize = (double)mCurrentHaveDownloadSize / 1024.0 / 1024.0;
            double allSize = (double)mCurrentDownloadSize / 1024.0 / 1024.0;
            string haveSizeText = string.Empty;
            string allSizeText = string.Empty;
            if (allSize > 1.0)
            {
                allSize = Math.Round(allSize, 3);
                haveSize = Math.Round(haveSize, 3);
                haveSizeText = string.Format("{0}MB", haveSize.ToString());
                allSizeText = string.Format("{0}MB", allSize.ToString());
            }
            else
            {
                allSize = Math.Round(allSize * 1024.0, 3);
                haveSize = Math.Round(haveSize * 1024.0, 3);
                haveSizeText = string.Format("{0}KB", haveSize.ToString());
                allSizeText = string.Format("{0}KB", allSize.ToString());
            }
            mLabelText.text = string.Format(mBaseTextFormat, haveSizeText ,allSizeText);
        }
    }
    /// <summary>
    /// Only queues the text type. UpdateUIData applies it on the next frame, so download callbacks
    /// never touch the label directly.
    /// </summary>
    private void ResetSpriteText(TEXTTYPE type)
    {
        mCurrentTextType = type;
    }
    /// <summary>
    /// Applies a text state right away. Each case sets the second effect, the button visibility and
    /// the label. Only the two downloading states keep a format string that RefreshDownloadScale
    /// later fills with the current and total sizes.
    /// </summary>
    private void SetSpriteText(TEXTTYPE type)
    {
        if (mLabelText != null)
        {
            switch (type)
            {
                case TEXTTYPE.CheckingResourceFile:
                    mHRSceneLoadResource.ResetSecondEffect();
                    mBtnEnter.gameObject.SetActive(false);
                    mBaseTextFormat = string.Empty;
                    mLabelText.text = PLocalization.Localize("UILoginLabelUpdateResourceCheckingResourceFile");
                    break;
                case TEXTTYPE.DownloadingGame:
                    mHRSceneLoadResource.ResetSecondEffect();
                    mBtnEnter.gameObject.SetActive(false);
                    mBaseTextFormat = PLocalization.Localize("UILoginLabelUpdateResourceDownloadingGame");
                    mLabelText.text = string.Format(mBaseTextFormat, mCurrentHaveDownloadSize.ToString(), mCurrentDownloadSize.ToString());
                    break;
                case TEXTTYPE.InstallingGame:
                    mHRSceneLoadResource.ResetSecondEffect();
                    mBtnEnter.gameObject.SetActive(false);
                    mBaseTextFormat = string.Empty;
                    mLabelText.text = PLocalization.Localize("UILoginLabelUpdateResourceInstallingGame");
                    break;
                case TEXTTYPE.DownloadingResource:
                    mHRSceneLoadResource.ResetSecondEffect();
                    mBtnEnter.gameObject.SetActive(false);
                    mBaseTextFormat = PLocalization.Localize("UILoginLabelUpdateResourceDownloadingResource");
                    mLabelText.text = string.Format(mBaseTextFormat, mCurrentHaveDownloadSize.ToString(), mCurrentDownloadSize.ToString());
                    break;
                case TEXTTYPE.UnZipingResource:
                    mHRSceneLoadResource.ResetSecondEffect();
                    mBtnEnter.gameObject.SetActive(false);
                    mBaseTextFormat = string.Empty;
                    mLabelText.text = PLocalization.Localize("UILoginLabelUpdateResourceUnZipingResource");
                    break;
                case TEXTTYPE.LoadingLocalResource:
                    mHRSceneLoadResource.ResetSecondEffect();
                    mBtnEnter.gameObject.SetActive(false);
                    mBaseTextFormat = string.Empty;
                    mLabelText.text = PLocalization.Localize("UILoginLabelUpdateResourceLoadingLocalResource");
                    break;
                // Both error states close the effect and hide the button. No retry path starts
                // from here.
                case TEXTTYPE.RequestFileServerError:
                    mHRSceneLoadResource.CloseSecondEffect();
                    mBtnEnter.gameObject.SetActive(false);
                    mBaseTextFormat = string.Empty;
                    mLabelText.text = PLocalization.Localize("UILoginLabelUpdateResourceRequestFileServerError");
                    break;
                case TEXTTYPE.LocalNetworkError:
                    mHRSceneLoadResource.CloseSecondEffect();
                    mBtnEnter.gameObject.SetActive(false);
                    mBaseTextFormat = string.Empty;
                    mLabelText.text = PLocalization.Localize("UIPublicPromptLabelNetworkError");
                    break;
                // The only state that shows the enter button. Its label holds the pending total
                // size, using the same MB/KB rule as RefreshDownloadScale.
                case TEXTTYPE.CheckNeedDownload:
                    mHRSceneLoadResource.CloseSecondEffect();
                    mBtnEnter.gameObject.SetActive(true);
                    mBaseTextFormat = string.Empty;
                    double allSize = (double)mCurrentDownloadSize / 1024.0 / 1024.0;
                    string allSizeText = string.Empty;
                    if (allSize > 1.0)
                    {
                        allSize = Math.Round(allSize, 3);
                        allSizeText = string.Format("{0}MB", allSize.ToString());
                    }
                    else
                    {
                        allSize = Math.Round(allSize * 1024.0, 3);
                        allSizeText = string.Format("{0}KB", allSize.ToString());
                    }
                    mLabelText.text = string.Format(PLocalization.Localize("UILoginLabelUpdateResourceCheckNeedDownload"), allSizeText);
                    break;
            }
        }
    }

    /// <summary>
    /// Entry point called with the loading scene. The update mode is decided first: it is off when
    /// the resource manager does not load from bundles or on a Windows player, and otherwise
    /// follows the server manager flag. Observers must be registered before the first request,
    /// because the reply arrives through one of the registered notification names.
    /// </summary>
    public void StartInitData(HRSceneLoadResource scene)
    {
        if (!GTResourceManager.GetAssetLoadFromBundleSwitch())
        {
            mAssetLoadFromBundle = false;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            mAssetLoadFromBundle = false;
        }
        else
        {
            mAssetLoadFromBundle = HRServerManager.GetInstance().mDownloadAssetBundleFlag;
        }
        mDebugLogSwitch = false;
        mDicNeedReloadAsset.Clear();
        RegisterMessage();
        InitUIData(scene);
        bool netState = GTSdkInformation.GetInstance().GetNetWorkState();
        if (netState)
        {
            SetSpriteText(TEXTTYPE.CheckingResourceFile);
            // The string passed names the notification that carries the reply. It matches
            // ReturnSceneLoadGetAccountServerUrlBack below.
            HRLogicLogin.GetInstance().SendGetAccountServerData("ReturnSceneLoadGetAccountServerUrlBack");
        }
        else
        {
            SetSpriteText(TEXTTYPE.LocalNetworkError);
        }
    }
    /// <summary>
    /// Builds the program description and pack URL before raising mIsRequestLoad. BeginLoad needs
    /// mXmlUrl to be set.
    /// </summary>
    private void StartInitDownload()
    {
        SetupProgram();
        mIsStop = false;
        mIsRequestLoad = true;
    }
    /// <summary>
    /// Each notification name matches a private handler method in this class.
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoadGetAccountServerUrlBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoadGetAccountServerUrlBack2");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoadGetDownloadResourceUrlBack");
    }
    /// <summary>
    /// First account-server reply. A Result other than -100 moves on to the download-URL request.
    /// -100 triggers exactly one more account request, answered by the Back2 handler.
    /// </summary>
    private void ReturnSceneLoadGetAccountServerUrlBack(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result != -100)
        {
            HRLogicLogin.GetInstance().SendGetSpecialServerData("ReturnSceneLoadGetDownloadResourceUrlBack");
        }
        else
        {
            HRLogicLogin.GetInstance().SendGetAccountServerData("ReturnSceneLoadGetAccountServerUrlBack2");
        } 
    }
    /// <summary>
    /// Second attempt. Here a -100 result ends the flow with the server error text instead of
    /// retrying again.
    /// </summary>
    private void ReturnSceneLoadGetAccountServerUrlBack2(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result != -100)
        {
            HRLogicLogin.GetInstance().SendGetSpecialServerData("ReturnSceneLoadGetDownloadResourceUrlBack");
        }
        else
        {
            SetSpriteText(TEXTTYPE.RequestFileServerError);
        } 
    }
    /// <summary>
    /// With the download URL known, either finish at once when bundle updating is off or start the
    /// download check. A -100 result shows the server error.
    /// </summary>
    private void ReturnSceneLoadGetDownloadResourceUrlBack(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result != -100)
        {
            if (!mAssetLoadFromBundle)
            {
                mIsRequestLoad = false;
                mComplete = true;
                HRSceneManager.GetInstance().ClosePanelFlash(false,0.0f);
            }
            else
            {
                StartInitDownload();
            }
        }
        else
        {
            SetSpriteText(TEXTTYPE.RequestFileServerError);
        } 
    }
	
    /// <summary>
    /// The system and platform are always Android here, whatever the runtime platform. mXmlUrl is
    /// derived from the fields set just above.
    /// </summary>
    private void SetupProgram()
    {
        mProgram = new GTGamePackage.MainProgram();
        mProgram.system = GTGamePackage.MainProgram.System.Android;
        mProgram.platform = PLATFORM.Android.ToString();
        mProgram.version = GetGameVersion();
        mProgram.channel = GTSdkInformation.GetInstance().GetChannelName();
        mXmlUrl = GetPackUrl(false);
    }
    /// <summary>
    /// Keeps only the major and minor parts of a three-part version. For example, "1.4.7" becomes
    /// "1.4.0". Strings with any other number of parts are returned unchanged.
    /// </summary>
    private string GetGameVersion()
    {
        string version = string.Format("{0}", GTSdkInformation.GetInstance().GetGameVersionInformation());
        string[] array = version.Split(new char[]{'.'});
        if (array != null && array.Length == 3)
        {
            version = string.Format("{0}.{1}.0", array[0], array[1]);
        }
        return version;
    }
    /// <summary>
    /// Polls the flags that callbacks set. Completion starts resource loading, a pending package
    /// path is installed once, and a load request starts BeginLoad. UI refresh runs last so it sees
    /// text queued in this frame.
    /// </summary>
    private void Update()
    {
        if (mComplete)
        {
            mComplete = false;
            StartCoroutine(DelayLoadLocalResource());
        }
        if (!string.IsNullOrEmpty(mInstallAPK))
        {
            InstallAPK(mInstallAPK);
            mInstallAPK = null;
        }
        if(mIsRequestLoad)
        {
            mIsRequestLoad = false;
            StartCoroutine(BeginLoad());
        }
        UpdateUIData();
    }
    private void onPause()
    {
        mIsStop = true;
    }
    private void onRest()
    {
        if (mIsStop)
        {
            mIsStop = false;
        }
    }
    /// <summary>
    /// Marks the pass stopped, so bundle chains do not continue, and drops pending downloader
    /// requests.
    /// </summary>
    private void OnDestroy()
    {
        mIsStop = true;
        GTFileDownloader.ClearRequests();
        Resources.UnloadUnusedAssets();
    }
    private IEnumerator DestroyUpdateManager()
    {
        yield return new WaitForSeconds(1.0f);
        GameObject.Destroy(this.gameObject);
    }
    /// <summary>
    /// Main check coroutine. It waits a second, fetches the pack descriptor and validates that it
    /// mentions "xml". It then loads the local manifest and, if the server resource version in
    /// field 2 equals the local one, finishes without downloading. Otherwise it requests the server
    /// manifest from field 0.
    /// </summary>
    private IEnumerator BeginLoad()
    {
        mIsRequestLoad = false;
        yield return new WaitForSeconds(1.0f);
        yield return StartCoroutine(DelayRequestPackUrl());
        if (mDebugLogSwitch)
            Debug.Log(string.Format("BeginLoad Url={0}", mRequestPackUrl));

        // Any descriptor fetch failure leaves mRequestPackUrl empty, so it ends up here and shows
        // the server error.
        if (string.IsNullOrEmpty(mRequestPackUrl) || !mRequestPackUrl.Contains("xml"))
        {
            Debug.LogWarning(string.Format("BeginLoad mRequestPackUrl Error#Url={0}", mRequestPackUrl));
            yield return new WaitForSeconds(1.0f);
            ResetSpriteText(TEXTTYPE.RequestFileServerError);
        }
        else
        {
            yield return 1;
            string[] pa = mRequestPackUrl.Split(new string[] { @"#" }, System.StringSplitOptions.None);
            if (pa.Length > 0)
            {
                yield return StartCoroutine(CheckExistXml());
                if (pa.Length >= 3 && mExist != null)
                {
                    int netVer = 0;
                    // int.TryParse sets netVer to 0 when parsing fails. That 0 is still compared
                    // with the local version below, but it is copied into the manifest only on
                    // success.
                    bool failSwitch = int.TryParse(pa[2], out netVer);
                    if (mExist.program.resVer == netVer)
                    {
                        mComplete = true;
                        if (mDebugLogSwitch)
                            Debug.Log(string.Format("BeginLoad Exist resVer equal={0}", netVer.ToString()));
                        yield break;
                    }
                    if (failSwitch)
                    {
                        if (mDebugLogSwitch)
                            Debug.Log(string.Format("BeginLoad Local={0}/Server={1}", mExist.program.resVer.ToString(), netVer.ToString()));
                        // The local manifest takes the server version now, so the version is
                        // written once the files it covers are installed.
                        mExist.program.resVer = netVer;
                    }
                }
                yield return 1;
                // Only the completion callback is given, so the manifest bytes gather in
                // state.requestData and are parsed in OnDownloadXmlComplete.
                GTFileDownloader.Request(pa[0], 0, 0, null, OnDownloadXmlComplete, null, null, string.Empty);
            }
            else
            {
                Debug.LogWarning(string.Format("BeginLoad mRequestPackUrl Split Error#Url={0}", mRequestPackUrl));
                ResetSpriteText(TEXTTYPE.RequestFileServerError);
            }
        }
    }
    /// <summary>
    /// Parses the server manifest and picks the update path. The local resource version is carried
    /// over, because the server manifest does not supply the one BeginLoad adopted. With no local
    /// manifest, the full zip is queued for confirmation. Otherwise the bundle lists are compared.
    /// </summary>
    private void OnDownloadXmlComplete(GTFileDownloader.RequestState state, int size, string md5)
    {
        mGame = GTGamePackage.ReadXml(state.requestData.ToArray());
        if (mDebugLogSwitch)
            Debug.Log(string.Format("OnDownloadXmlComplete={0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}", size.ToString(), mGame.program.system, mGame.program.platform, mGame.program.channel, mGame.program.version, mGame.program.size, mGame.program.url, mGame.program.forceUpdate, mGame.program.downloaded, mGame.program.md5));
        if (mGame != null)
        {
            if (mExist != null)
            {
                mGame.program.resVer = mExist.program.resVer;
            }
            if (mExist == null)
            {
                if (mDebugLogSwitch)
                    Debug.Log("DownloadZip");
                SetDownloadType(DOWNLOADTYPE.DownloadZip,mGame.zip.size);
            }
            else
            {
                if (mDebugLogSwitch)
                    Debug.Log("UpdateAssetbundle");
                UpdateAssetbundle();
            }
        }
    }
    /// <summary>
    /// Loads GTGamePackage.xml from the path ABResource gives and parses it into mExist. An
    /// unreadable file reaches ReadXml, whose result decides whether the full-zip path is taken.
    /// </summary>
    private IEnumerator CheckExistXml()
    {
        string xmlPath = ABResource.GetWWWLoadPathByRelativePath(string.Format("/{0}.xml", typeof(GTGamePackage).Name));
        if (mDebugLogSwitch)
            Debug.Log(string.Format("CheckExistXml xmlPath={0}", xmlPath));

        if (!string.IsNullOrEmpty(xmlPath))
        {
            WWW www = new WWW(xmlPath);
            yield return www;
            mExist = GTGamePackage.ReadXml(www.bytes);
        }
        else if (mExist != null)
        {
            mExist.program.channel = mProgram.channel;
            mExist.program.version = mProgram.version;
            mExist.program.platform = mProgram.platform;
            mExist.program.system = mProgram.system;
            mExist.program.resVer = -1;
        }
    }
    /// <summary>
    /// Compares the local program with the server manifest for the same system, platform and
    /// channel. A different version, or a different md5 from the local manifest, starts a program
    /// download and returns false.
    /// </summary>
    private bool CheckProgram()
    {
        if (mProgram.system == mGame.program.system &&
            mProgram.platform == mGame.program.platform &&
            mProgram.channel == mGame.program.channel)
        {
            if (mProgram.version != mGame.program.version)
            {
                if (mDebugLogSwitch)
                    Debug.Log(string.Format("CheckProgram Version Not Equel/Local={0}/Server={1}", mProgram.version, mGame.program.version));
                DownloadProgram(mGame.program);
                return false;
            }
            else if (mExist != null && mExist.program.md5 != mGame.program.md5)
            {
                if (mDebugLogSwitch)
                    Debug.Log(string.Format("CheckProgram md5 Not Equel/Exist={0}/Server={1}", mExist.program.md5,mGame.program.md5));
                DownloadProgram(mGame.program);
                return false;
            }
        }
        return true;
    }
    private string GetFileDir(string url, GTGamePackage game)
    {
        if (url.Contains(string.Format("/{0}/", ResDirRoot)))
        {
            string temp = url.Substring(url.LastIndexOf(string.Format("/{0}/", ResDirRoot)));
            temp = string.Format("{0}{1}", ABResource.GetExternalAssetPath(), temp);
            temp = temp.Substring(0, temp.LastIndexOf('/'));
            return temp;
        }
        else
        {
            string temp = url.Substring(url.LastIndexOf('/') + 1);
            temp = string.Format("{0}/{1}", ABResource.GetExternalAssetPath(), temp);
            temp = temp.Substring(0, temp.LastIndexOf('/'));
            return temp;
        }
    }
    private string GetTempFilePath(string url, string version, GTGamePackage game)
    {
        string temp = url.Substring(url.LastIndexOf('/') + 1);
        temp = string.Format("{0}_{1}.tmp", version, temp);
        temp = string.Format("{0}/{1}", GetFileDir(url, game), temp);
        return temp;
    }
    private string GetFilePath(string url, GTGamePackage game)
    {
        string temp = url.Substring(url.LastIndexOf('/') + 1);
        temp = string.Format("{0}/{1}", GetFileDir(url, game), temp);
        return temp;
    }
    /// <summary>
    /// Downloads with resume. An existing temp file sets the start offset to its length and the end
    /// to the full size, and counts those bytes as already received. If the offset already equals
    /// the size, the callback runs at once with size 0 and the expected md5, with no request.
    /// Without a temp file, begin and end are both 0.
    /// </summary>
    private void DonwloadFileWithVersion(string url, GTFileDownloader.OnDownloadComplete callback, string version, long size, string md5, object info)
    {
        string tempPath = GetTempFilePath(url, version, mGame);
        if (mDebugLogSwitch)
            Debug.Log(string.Format("DonwloadFileWithVersion/TempPath={0}", tempPath));

        int begin = 0;
        int end = 0;
        if (File.Exists(tempPath))
        {
            long tempLength = new FileInfo(tempPath).Length;
            begin = (int)tempLength;
            end = (int)size;
            mCurrentHaveDownloadSize = tempLength;
        }
        if (mDebugLogSwitch)
            Debug.Log(string.Format("DonwloadFileWithVersion/begin={0}/size={1}", begin.ToString(), size.ToString()));

        // A zero-size entry with no temp file also takes this branch, so the callback receives a
        // state that has no received data.
        if (begin == size)
        {
            if (callback != null)
            {
                GTFileDownloader.RequestState state = new GTFileDownloader.RequestState();
                state.url = url;
                state.version = version;
                state.info = info;
                callback(state, 0, md5);
            }
        }
        else
        {
            // The folder must exist before the read callback appends to the temp file inside it.
            string dir = GetFileDir(url, mGame);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (mDebugLogSwitch)
                Debug.Log(string.Format("DonwloadFileWithVersion/dir={0}#url={1}", dir, url));

            GTFileDownloader.Request(url, begin, end, OnDonwloadFileWithVersionRead, callback, version, info, md5);
        }
    }
    /// <summary>
    /// Appends each received chunk to the temp file and adds it to the progress counter. Chunks
    /// must arrive in order for the file to match the md5.
    /// </summary>
    private void OnDonwloadFileWithVersionRead(GTFileDownloader.RequestState state, int size)
    {
        string tempPath = GetTempFilePath(state.url, state.version, mGame);
        FileStream fs = File.Open(tempPath, FileMode.Append, FileAccess.Write);
        if (fs != null)
        {
            fs.Write(state.bufferRead, 0, size);
            fs.Close();
        }
        mCurrentHaveDownloadSize += size;
    }
    private void DownloadProgram(GTGamePackage.MainProgram program)
    {
        ResetSpriteText(TEXTTYPE.DownloadingGame);
        DonwloadFileWithVersion(program.url, OnDownloadProgramComplete, program.version, program.size, program.md5, program);
    }
    /// <summary>
    /// Verifies the downloaded package. A missing temp file or an md5 mismatch restarts the whole
    /// check through mIsRequestLoad. On success the file replaces any older copy, the manifest
    /// records the new program, and the path is handed to Update for installation.
    /// </summary>
    private void OnDownloadProgramComplete(GTFileDownloader.RequestState state, int size, string md5)
    {
        string tempPath = GetTempFilePath(state.url, state.version, mGame);
        string path = GetFilePath(state.url, mGame);
        if (!File.Exists(tempPath))
        {
            if (mDebugLogSwitch)
                Debug.Log(string.Format("OnDownloadProgramComplete file not exist/tempPath={0}", tempPath));
            mIsRequestLoad = true;
            return;
        }
        string tempMd5 = Md5File(tempPath);
        if (md5 != tempMd5)
        {
            if (mDebugLogSwitch)
                Debug.Log(string.Format("OnDownloadProgramComplete md5 not equel/md5={0}/downloadmd5={1}", md5, tempMd5));
            mIsRequestLoad = true;
            return;
        }
        // state.info is the MainProgram passed by DownloadProgram. It is marked downloaded before
        // it is stored into the manifest.
        GTGamePackage.MainProgram program = state.info as GTGamePackage.MainProgram;
        program.downloaded = true;
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        File.Move(tempPath, path);
        if (mExist != null)
        {
            mExist.program = program;
            mExist.webRoot = mGame.webRoot;
            mExist.WriteXml(ABResource.GetExternalAssetPath());
        }
        else 
        {
            mGame.WriteXml(ABResource.GetExternalAssetPath());
        }
        mInstallAPK = path;
        if (mDebugLogSwitch)
            Debug.Log(string.Format("OnDownloadProgramComplete/mInstallAPK={0}", mInstallAPK));
    }
    private void InstallAPK(string path)
    {
        ResetSpriteText(TEXTTYPE.InstallingGame);
        if (mDebugLogSwitch)
            Debug.Log(string.Format("InstallAPK/path={0}", path));

        GTSdkInformation.GetInstance().InstallApk(path);
    }
    /// <summary>
    /// Starts the full resource zip download after the user confirms. The zip version selects the
    /// temp-file name, so an interrupted download resumes.
    /// </summary>
    private void DownloadZip()
    {
        ResetSpriteText(TEXTTYPE.DownloadingResource);
        if (mDebugLogSwitch)
            Debug.Log(string.Format("DownloadZip/Url={0}/Size={1}/Md5={2}", mGame.zip.url, mGame.zip.size, mGame.zip.md5));
        DonwloadFileWithVersion(mGame.zip.url, OnDownloadZipComplete, mGame.zip.version.ToString(), mGame.zip.size, mGame.zip.md5, null);
    }
    /// <summary>
    /// Finishes the zip step. Size -1 or an empty md5 shows the server error. A missing temp file
    /// retries the check, and a bad md5 deletes the temp file before retrying. On success it moves
    /// the zip into place, deletes the old Res folder, unpacks, and saves the manifest. A failed
    /// unpack deletes the zip and retries.
    /// </summary>
    private void OnDownloadZipComplete(GTFileDownloader.RequestState state, int size, string md5)
    {
        if (mDebugLogSwitch)
            Debug.Log(string.Format("OnDownloadZipComplete/Url={0}/Size={1}/Md5={2}", state.url, size, md5));
        if (size == -1 || string.IsNullOrEmpty(md5))
        {
            ResetSpriteText(TEXTTYPE.RequestFileServerError);
            return;
        }
        string tempPath = GetTempFilePath(state.url, state.version, mGame);
        string path = GetFilePath(state.url, mGame);
        mGame.zip.downloaded = true;
        if (!File.Exists(tempPath))
        {
            mIsRequestLoad = true;
            return;
        }
        string tempMd5 = Md5File(tempPath); 
        if (tempMd5 == null || tempMd5 != md5)
        {
            File.Delete(tempPath);
            mIsRequestLoad = true;
            return;
        }
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        File.Move(tempPath, path);
        StringBuilder TEMP = new StringBuilder();
        TEMP.Append(new FileInfo(path).DirectoryName);
        TEMP.Append("/");
        TEMP.Append(ResDirRoot);
        if (Directory.Exists(TEMP.ToString()))
        {
            Directory.Delete(TEMP.ToString(), true);
        }
        bool unZipSwitch = Unzip(path);
        if (!unZipSwitch)
        {
            File.Delete(path);
            mIsRequestLoad = true;
            return;
        }
        if (mExist != null)
        {
            mExist.zip = mGame.zip;
            mExist.webRoot = mGame.webRoot;
            mExist.WriteXml(ABResource.GetExternalAssetPath());
        }
        else
        {
            mGame.WriteXml(ABResource.GetExternalAssetPath());
        }
    }
    /// <summary>
    /// Extracts into "Res.tmp" beside the zip, then swaps it into "Res". A failure part way through
    /// leaves Res untouched except for what the caller already deleted. Entries resolving outside
    /// the zip's folder are skipped. Success copies the bundle list into the local manifest and
    /// sets mComplete. Any exception returns false.
    /// </summary>
    private bool Unzip(string path)
    {
        ResetSpriteText(TEXTTYPE.UnZipingResource);
        try
        {
            StringBuilder tempPath = new StringBuilder();
            tempPath.Append(new FileInfo(path).DirectoryName);
            tempPath.Append("/");
            tempPath.Append(ResDirRoot);
            tempPath.Append(".tmp");
            StringBuilder orflPath = new StringBuilder();
            orflPath.Append(new FileInfo(path).DirectoryName);
            orflPath.Append("/");
            orflPath.Append(ResDirRoot);
            if (Directory.Exists(tempPath.ToString()))
            {
                Directory.Delete(tempPath.ToString(), true);
            }
            ReadOptions options = new ReadOptions();
            options.Encoding = Encoding.UTF8;
            using (ZipFile zip = ZipFile.Read(path, options))
            {
                foreach (ZipEntry entry in zip)
                {
                    if (!IsInsideFolder(new FileInfo(path).DirectoryName, entry.FileName))
                    {
                        Debug.LogWarning(string.Format("Unzip skip entry outside folder={0}", entry.FileName));
                        continue;
                    }
                    string fileName = string.Format("{0}/{1}", new FileInfo(path).DirectoryName, entry.FileName);
                    string rootPrefix = string.Format("{0}/{1}", new FileInfo(path).DirectoryName, ResDirRoot);
                    // Redirects entries under Res into the staging folder. For example,
                    // "<dir>/Res/UI/a" becomes "<dir>/Res.tmp/UI/a", while entries outside Res are
                    // written in place.
                    if (fileName.StartsWith(rootPrefix, StringComparison.Ordinal))
                    {
                        fileName = string.Format("{0}.tmp{1}", rootPrefix, fileName.Substring(rootPrefix.Length));
                    }
                    if (entry.IsDirectory)
                    {
                        if (!Directory.Exists(fileName))
                        {
                            Directory.CreateDirectory(fileName);
                        }
                    }
                    else
                    {
                        FileStream fs = File.OpenWrite(fileName);
                        entry.Extract(fs);
                        fs.Close();
                        // Progress uses compressed entry sizes, since totals come from the zip
                        // size.
                        mCurrentHaveDownloadSize += entry.CompressedSize;
                        Thread.Sleep(1);
                    }
                }
            }
            if (Directory.Exists(orflPath.ToString()))
            {
                Directory.Delete(orflPath.ToString(), true);
            }
            Directory.Move(tempPath.ToString(), orflPath.ToString());
            if (mExist != null)
            {
                mExist.assetbundles = mGame.assetbundles;
                mExist.webRoot = mGame.webRoot;
                mExist.WriteXml(ABResource.GetExternalAssetPath());
            }
            mComplete = true;
        }
        catch (Exception ex)
        {
            Debug.LogWarning(string.Format("Unzip Error={0}", ex.Message));
            return false;
        }
        return true;
    }
    /// <summary>
    /// Builds the list of bundles to fetch by keying both manifests on the URL part from the last
    /// "/Res/". The first entry wins for duplicate keys. A server entry is fetched when it is new
    /// or its size or md5 differs. Entries found only locally are ignored. A URL without "/Res/"
    /// makes Substring throw, which the catch only logs, so neither download nor completion
    /// follows.
    /// </summary>
    private void UpdateAssetbundle()
    {
        try
        {
            if (mExist != null)
            {
                Dictionary<string, GTGamePackage.Resource> temp1 = new Dictionary<string, GTGamePackage.Resource>();
                Dictionary<string, GTGamePackage.Resource> temp2 = new Dictionary<string, GTGamePackage.Resource>();
                List<GTGamePackage.Resource> needDownloadlist = new List<GTGamePackage.Resource>();
                for (int i = 0, max = mExist.assetbundles.Count; i < max; i++)
                {
                    GTGamePackage.Resource TEMP1 = mExist.assetbundles[i];
                    string tempUrl = TEMP1.url.Substring(TEMP1.url.LastIndexOf("/Res/"));
                    if (!temp1.ContainsKey(tempUrl))
                    {
                        temp1.Add(tempUrl, TEMP1);
                    }
                }
                for (int i = 0, max = mGame.assetbundles.Count; i < max; i++)
                {
                    GTGamePackage.Resource TEMP1 = mGame.assetbundles[i];
                    string tempUrl = TEMP1.url.Substring(TEMP1.url.LastIndexOf("/Res/"));
                    if (!temp2.ContainsKey(tempUrl))
                    {
                        temp2.Add(tempUrl, TEMP1);
                    }
                }
                Int64 needDownloadSize = 0;
                needDownloadlist.Clear();
                foreach (KeyValuePair<string,GTGamePackage.Resource> kp in temp2)
                {
                    if (temp1.ContainsKey(kp.Key))
                    {
                        GTGamePackage.Resource tempVersion1 = temp1[kp.Key];
                        if (tempVersion1.size != kp.Value.size || tempVersion1.md5 != kp.Value.md5)
                        {
                            needDownloadlist.Add(kp.Value);
                            needDownloadSize += kp.Value.size;
                            if (!mDicNeedReloadAsset.ContainsKey(kp.Key))
                            {
                                mDicNeedReloadAsset.Add(kp.Key, true);
                            }
                            if (mDebugLogSwitch)
                                Debug.Log(string.Format("Add Download1={0}+{1}+{2}+{3}", kp.Value.size, kp.Value.md5, kp.Value.url,kp.Key));
                            if (mDebugLogSwitch)
                                Debug.Log(string.Format("Add Download2={0}+{1}+{2}", tempVersion1.size, tempVersion1.md5, tempVersion1.url));
                        }
                    }
                    else
                    {
                        needDownloadlist.Add(kp.Value);
                        needDownloadSize += kp.Value.size;
                        if (!mDicNeedReloadAsset.ContainsKey(kp.Key))
                        {
                            mDicNeedReloadAsset.Add(kp.Key, true);
                        }
                        if (mDebugLogSwitch)
                            Debug.Log(string.Format("Add Download(No Exist Key)={0}+{1}+{2}", kp.Key,kp.Value.size, kp.Value.url));
                    }
                }
                if (mDebugLogSwitch)
                    Debug.Log(string.Format("UpdateAssetbundle needDownload={0}", needDownloadlist.Count.ToString()));
                // Changed bundles wait for the user's click. With none, the server manifest is
                // saved and loading goes straight on.
                if (needDownloadlist.Count > 0)
                {
                    mTempNeedDownloadList.Clear();
                    mTempNeedDownloadList = needDownloadlist;
                    SetDownloadType(DOWNLOADTYPE.DownloadAssetBundle, needDownloadSize);
                }
                else
                {
                    mTempNeedDownloadList.Clear();
                    if (mGame != null)
                    {
                        mGame.WriteXml(ABResource.GetExternalAssetPath());
                    }
                    mComplete = true;
                }
            }
            else
            {
                mTempNeedDownloadList.Clear();
                if (mGame != null)
                {
                    mGame.WriteXml(ABResource.GetExternalAssetPath());
                }
                mComplete = true;
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.StackTrace);
        }
    }
    /// <summary>
    /// Fetches the head of the queue. The queue itself travels as request info, so the completion
    /// handler can move on to the next entry.
    /// </summary>
    private void DownloadAssetbundle()
    {
        if (mTempNeedDownloadList.Count > 0)
        {
            ResetSpriteText(TEXTTYPE.DownloadingResource);
            DonwloadFileWithVersion(mTempNeedDownloadList[0].url, OnDownloadAssetbundleComplete, mTempNeedDownloadList[0].version.ToString(), mTempNeedDownloadList[0].size, mTempNeedDownloadList[0].md5, mTempNeedDownloadList);
        }
    }
    /// <summary>
    /// Handles one finished bundle. A missing or mismatched file is deleted and the same head is
    /// fetched again, unless stopped. A good file replaces the installed copy, and its entry in the
    /// local manifest is replaced or appended, then saved, so progress persists per bundle. The
    /// head is then removed and the next one fetched until the queue is empty or stopped.
    /// </summary>
    private void OnDownloadAssetbundleComplete(GTFileDownloader.RequestState state, int size, string md5)
    {
        string tempPath = GetTempFilePath(state.url, state.version, mGame);
        string path = GetFilePath(state.url, mGame);
        if (mDebugLogSwitch)
            Debug.Log(string.Format("OnDownloadAssetbundleComplete*url={0}*tempPath={1}*path={2}", state.url, tempPath, path));

        List<GTGamePackage.Resource> data = state.info as List<GTGamePackage.Resource>;
        data[0].downloaded = true;
        // Md5File returns null when the temp file is missing, which counts as a mismatch here.
        string tempMd5 = Md5File(tempPath);
        if (tempMd5 != md5)
        {
            if (File.Exists(tempPath))
            {
                File.Delete(tempPath);
            }
            if (!mIsStop)
            {
                ResetSpriteText(TEXTTYPE.DownloadingResource);
                DonwloadFileWithVersion(data[0].url, OnDownloadAssetbundleComplete, data[0].version.ToString(), data[0].size, data[0].md5, data);
            }
            else
            {
                // When stopped, the remaining bundles are dropped and loading continues with what
                // is installed.
                mTempNeedDownloadList.Clear();
                mComplete = true;
            }
            return;
        }
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        File.Move(tempPath, path);
        if (mExist != null)
        {
            string tempUrl = state.url.Substring(state.url.LastIndexOf(string.Format("/{0}/", ResDirRoot)));
            int index = -1;
            for (int i = 0; i < mExist.assetbundles.Count; i++)
            {
                string tempUrlA = mExist.assetbundles[i].url.Substring(mExist.assetbundles[i].url.LastIndexOf(string.Format("/{0}/", ResDirRoot)));
                if (tempUrl == tempUrlA)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
            {
                mExist.assetbundles.Add(data[0]);
            }
            else
            {
                mExist.assetbundles[index] = data[0];
            }
            mExist.WriteXml(ABResource.GetExternalAssetPath());

        }      
        data.RemoveAt(0);
        if (data.Count > 0 && !mIsStop)
        {
            ResetSpriteText(TEXTTYPE.DownloadingResource);
            DonwloadFileWithVersion(data[0].url, OnDownloadAssetbundleComplete, data[0].version.ToString(), data[0].size, data[0].md5, data);
        }
        else
        {
            // data and mTempNeedDownloadList are the same list, so this only ensures it ends
            // empty.
            mTempNeedDownloadList.Clear();
            mComplete = true;
        }
    }
    /// <summary>
    /// Fetches the pack descriptor from mXmlUrl and stores its trimmed text. On any error,
    /// mRequestPackUrl keeps its previous value, and BeginLoad validates it.
    /// </summary>
    private IEnumerator DelayRequestPackUrl()
    {
        System.Text.StringBuilder TEMP = new System.Text.StringBuilder();
        TEMP.Append(mXmlUrl);
        string url = TEMP.ToString();
        if (mDebugLogSwitch)
            Debug.Log(string.Format("RequestPackUrl={0}", url));

        WWW getData = new WWW(url);
        yield return getData;
        try
        {
            if (getData.error != null)
            {
                Debug.LogWarning(getData.error);
            }
            else
            {
                mRequestPackUrl = getData.text.Trim();
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
    }
    /// <summary>
    /// Builds "&lt;download root&gt;&lt;platform&gt;/&lt;channel&gt;/v&lt;version&gt;/XML.php". For
    /// example, platform "Android", channel "c1" and version "1.4.0" give
    /// "&lt;root&gt;Android/c1/v1.4.0/XML.php".
    /// </summary>
    private string GetPackUrl(bool isTest)
    {
        string version = mProgram.version;
        string channel = mProgram.channel;
        string platform = mProgram.platform;
        return string.Format("{0}{1}/{2}/v{3}/XML.php", HRLogicLogin.GetInstance().GetDownloadResourceUrl(), platform, channel, version);
    }
    /// <summary>
    /// Resolves the entry against the base folder and requires the result to start with the base
    /// plus a separator. For example, base "/a/b" and entry "../bc/x" resolve to "/a/bc/x", which
    /// fails. Without the trailing separator, that path would pass.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string relativePath)
    {
        string root = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Path.Combine(root, relativePath));
        return full.StartsWith(root, StringComparison.Ordinal);
    }
    /// <summary>
    /// Hashes the whole file in memory and returns lowercase hex. Each byte is padded to two
    /// digits, so 0x0a gives "0a". Returns null for a missing file.
    /// </summary>
    private static string Md5File(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        byte[] output = File.ReadAllBytes(path);
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] fileMd5 = md5.ComputeHash(output);
        md5.Clear();
        StringWriter sw = new StringWriter();
        for (int i = 0; i < fileMd5.Length; i++)
        {
            sw.Write(fileMd5[i].ToString("x").PadLeft(2, '0'));
        }
        return sw.ToString();
    }
}
