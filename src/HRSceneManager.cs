/*
 * Acts as the central UI hub: Start finds the UI root, scene root, camera and flash panel under
 * this object's parent, defers first-scene setup by one frame, and registers three notification
 * handlers. From then on its Update calls GTSceneManager.Update each frame and also runs the FPS
 * counter and the delayed reveal of the waiting animation. The warning, floating-text and waiting
 * panels are loaded lazily by coroutines, and the matching Show or Add methods only take effect
 * after those coroutines finish. These shared panels sit at or just above
 * GTSceneManager.GroupSceneData.MaxDepthLimit, so they draw over ordinary scenes. Prompts, reward
 * lists and bag-full warnings open through GTSceneManager.ShowScene with localized text. Icon,
 * card and avatar helpers set NGUI sprites and textures, loading textures asynchronously through
 * GTResourceManager.
 */
using UnityEngine;
using ZalveFen;
using System.Collections;
using System.Collections.Generic;
using System.Text;

// 场景管理类
public class HRSceneManager : MonoBehaviour
{
    /// <summary>
    /// Single shared instance returned by GetInstance. Start also claims it while it is still
    /// unset, so whichever manager starts or is looked up first keeps it, and later ones leave it
    /// unchanged.
    /// </summary>
    protected static HRSceneManager mInstance;

    #region public Var

    // 第一个场景
    public static readonly System.Type FirstSceneType = typeof(HRSceneLoadResource);
    /// <summary>
    /// Gate checked by both ModifyCameraPosition methods. While it is false, camera move requests
    /// are dropped, not queued.
    /// </summary>
    private bool mAllowModifyCameraPosition = true;
    /// <summary>
    /// Chooses between the live screen size and a fixed 768 by 1024 size in GetCurrentScreenSize.
    /// It starts true, and no member of this class assigns it afterwards.
    /// </summary>
    private static bool mAutoFixScreenFlag = true;

    #endregion

    #region private Var

    /// <summary>
    /// These four references are filled in Start by matching object names under this object's
    /// parent, and each stays null when no object of that name is found. The prefab loaders parent
    /// their objects under mUIParent, so they depend on Start having found it.
    /// </summary>
    private Transform mUIParent = null;
    private Transform mSceneParent = null;
    private Camera mMainCamera = null;
    private GameObject mPanelFlash = null;

    // 计算帧率 和 DelTime
    private float mFrameTime = -1.0f;
    /// <summary>
    /// Frame count of the last completed window; this is the number shown on the FPS label. The
    /// unnumbered mFrameTime above starts at -1 to mark that no window has begun yet.
    /// </summary>
    private int mFramFPS = 60;
    /// <summary>
    /// Frames seen since the current window began; reset to zero each time the label is refreshed.
    /// </summary>
    private int mFrameCount = 0;
    /// <summary>
    /// Label template; UpdateFPSData replaces only the literal {0}, with the frame count.
    /// </summary>
    private string mFPSModel = "FPS={0}";
    private UILabel mLabelFPS = null;
    // 震动animation
    private Animation mAnimScreenMove = null;

    // 常用的Prafab
    private GameObject mModelPanelWarming = null;
    /// <summary>
    /// Copy of the warning panel currently on screen. AddDisplayWarmingText destroys it before
    /// making a new copy, so this class shows at most one warning at a time.
    /// </summary>
    private GameObject mCurrentPanelWarming = null;
    // 飘字
    private UILabel mLabelModelUpFly = null;
    /// <summary>
    /// Sprite found inside the floating-text panel. InitUpFlyData makes it black with alpha 1/255,
    /// and GetWidgetParticleBase hands it out.
    /// </summary>
    private UISprite mSpriteBase = null;
    /// <summary>
    /// Queue of pending floating texts. The entry being shown stays at index 0 until its 0.5 second
    /// slot ends, so a non-empty list means a display chain is already running.
    /// </summary>
    private List<string> mListUpFlyText = new List<string>();
    // 头像贴图
    private Dictionary<string, Texture> mDicCardTexture = new Dictionary<string, Texture>();
    // 等待界面
    private GameObject mModelPanelWaiting = null;
    private Transform mGroupDisplayWaiting = null;   // 界面动画组
    /// <summary>
    /// Set when the waiting screen is shown with display true. UpdateWaitingEffect clears it once
    /// it reveals the animation group.
    /// </summary>
    private bool mWaitingEffectOpenFlag = false;
    /// <summary>
    /// Time.time when the waiting screen was last shown with display true. The group is revealed
    /// once more than 0.5 seconds have passed since then.
    /// </summary>
    private float mWaitingEffectTime = 0;
    // 服务器提示框
    private HRScenePrompt mSceneNetworkPrompt = null;
    // 太阳
    private GameObject mModelPanelSunny = null;
    #endregion

    #region public function

    public static HRSceneManager GetInstance()
    {
        if (mInstance == null)
        {
            lock (typeof(HRSceneManager))
            {
                // An instance already placed in the scene is used first. If none is found, a new
                // GameObject is created that carries only this component. Its Start then looks
                // through transform.parent.
                mInstance = FindObjectOfType<HRSceneManager>();
                if (mInstance == null)
                {
                    mInstance = new GameObject(typeof(HRSceneManager).Name).AddComponent<HRSceneManager>();
                }
            }
        }
        return mInstance;
    }
    public Transform GetUIParent()
    {
        return mUIParent;
    }
    public Transform GetSceneParent()
    {
        return mSceneParent;
    }
    public Camera GetMainCamera()
    {
        return mMainCamera;
    }
    public void SetAllowModifyCameraPosition(bool flag)
    {
        mAllowModifyCameraPosition = flag;
    }
    public void ModifyCameraPositionX(float v)
    {
        // Moves only the camera's local x and keeps y and z. The call is ignored when Start found
        // no camera or while camera moves are disabled.
        if (mMainCamera != null && mAllowModifyCameraPosition)
        {
            mMainCamera.transform.localPosition = new Vector3(v, mMainCamera.transform.localPosition.y, mMainCamera.transform.localPosition.z);
        }
    }
    public void ModifyCameraPosition(float x, float y)
    {
        // Sets local x and y together and keeps the camera's local z, under the same two
        // conditions as ModifyCameraPositionX.
        if ((mMainCamera != null) && mAllowModifyCameraPosition)
        {
            mMainCamera.transform.localPosition = new Vector3(x, y, mMainCamera.transform.localPosition.z);
        }
    }

    public void FixCameraPosition(Vector3 pos, List<GTScene> listExpectScene)
    { }

    public void ClosePanelFlash(bool delay, float delayTime)
    {
        // Does nothing once the flash panel is gone, including after InitFlashScene destroyed it.
        // Unity's overloaded equality treats a destroyed object as null.
        if (mPanelFlash != null)
        {
            if (delay)
            {
                // With delay, Unity destroys the object after delayTime seconds instead of at the
                // end of the current frame.
                Destroy(mPanelFlash, delayTime);
            }
            else
            {
                Destroy(mPanelFlash);
            }
        }
    }
    #endregion

    #region Unity Function
    void Start()
    {
        // 初始化帧率
        Application.targetFrameRate = 60;
        // 设置后台不睡眠
        Application.runInBackground = true;
        // Auto-rotation is allowed between the two portrait orientations only; both landscape
        // sides are turned off.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;

        // An instance already set by GetInstance or by an earlier manager is kept, but this
        // component still runs all of the setup below.
        if (mInstance == null)
        {
            mInstance = this;
        }

        // Covers the parent itself and all of its active descendants, this object included;
        // inactive objects are skipped because includeInactive defaults to false. If two objects
        // share one of the four names, the one later in hierarchy order wins.
        Transform[] transformList = transform.parent.GetComponentsInChildren<Transform>();
        for (int i = 0, max = transformList.Length; i < max; i++)
        {
            Transform tempView = transformList[i];
            if (tempView.gameObject.name == "UIParent")
            {
                mUIParent = tempView;
            }
            else if (tempView.gameObject.name == "SceneParent")
            {
                mSceneParent = tempView;
            }
            else if (tempView.gameObject.name == "Camera")
            {
                // mMainCamera stays null if the object named Camera has no Camera component.
                mMainCamera = tempView.GetComponent<Camera>();
            }
            else if (tempView.gameObject.name == "PanelFlash")
            {
                mPanelFlash = tempView.gameObject;
            }
        }

        HRMusicManager.GetInstance().GetMusicVolume();
        HRMusicManager.GetInstance().GetVoiceVolume();

        // First-scene setup runs in a coroutine, while the notification observers below are
        // registered during this same Start call.
        StartCoroutine(DelayInitFirstScene());

        OnRegisterMessage();
    }
    private void OnRegisterMessage()
    {
        // Each name registered here matches a private method of this class that takes a
        // Notification.
        NotificationCenter.DefaultCenter().AddObserver(this, "DealShowSceneNetworkPrompt");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGameSDKRechargeByOnlyCallBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAPPRechargeByOnlyBack");
    }
    /// <summary>
    /// delay 初始化第一个场景
    /// </summary>
    IEnumerator DelayInitFirstScene()
    {
        // Yielding a plain value makes Unity resume the coroutine on the next frame, so the flash
        // panel and first scene are set up one frame after Start.
        yield return 1;
        InitFlashScene();

        // With mModifyIP set, the shared font and UI assets are loaded first and the test-data
        // scene opens on the network panel layer. Otherwise FirstSceneType opens on the scene
        // layer without waiting for those assets here.
        if (HRServerManager.GetInstance().mModifyIP)
        {
            yield return StartCoroutine(GTResourceManager.DelayLoadLocalPublicFontAsset());
            yield return StartCoroutine(GTResourceManager.DelayLoadLocalPublicUIAsset());

            GTSceneManager.GetInstance().InitData(typeof(HRSceneTestData), PANELTYPE.PanelNetwork);
        }
        else
        {
            GTSceneManager.GetInstance().InitData(FirstSceneType, PANELTYPE.PanelScene);
        }
    }
    /// <summary>
    /// // 初始化第二个闪光场景
    /// </summary>
    private void InitFlashScene()
    {
        // Nothing to do when Start found no PanelFlash object.
        if (mPanelFlash == null)
        {
            return;
        }

        if (HRServerManager.GetInstance().mHaveSecondFlash)
        {
            // One above the depth limit puts the flash above the warning, waiting and FPS panels,
            // which sit at the limit itself. The z value follows the same rule of depth times
            // pLayerSizeZ: with a limit of 20 and a layer size of 10, the panel gets depth 21 and
            // z = -210.
            int newDepth = GTSceneManager.GroupSceneData.MaxDepthLimit + 1;
            mPanelFlash.transform.localPosition = new Vector3(0, 0, -1 * newDepth * GTSceneManager.pLayerSizeZ);
            // Without a UIPanel, only the position changes; depth and alpha stay as they are in
            // the prefab.
            UIPanel tempPanel = mPanelFlash.GetComponent<UIPanel>();
            if (tempPanel != null)
            {
                tempPanel.depth = newDepth;
                tempPanel.alpha = 1;
            }
        }
        else
        {
            // Without a second flash the panel is destroyed here, and ClosePanelFlash later finds
            // nothing to close.
            Destroy(mPanelFlash);
        }
    }
    private void Update()
    {
        // FPS counting runs only while the server manager enables it, and UpdateFPSData does
        // nothing more until InitFPSData has found a label.
        if (HRServerManager.GetInstance().mShowFPS)
        {
            UpdateFPSData();
        }
        // GTSceneManager.Update is called from this Update each frame, after the FPS step and
        // before the waiting-screen check.
        GTSceneManager.GetInstance().Update();

        UpdateWaitingEffect();
    }
    #endregion

    /// <summary>
    /// 初始化FPS
    /// </summary>
    public IEnumerator InitFPSData()
    {
        // Returns at once when FPS display is off or the label already exists. mLabelFPS is set
        // only after the load finishes, so a second call made during the load starts another load.
        if (!HRServerManager.GetInstance().mShowFPS)
        {
            yield break;
        }

        if (mLabelFPS != null)
        {
            yield break;
        }
        string mScenePath = "Public/PanelFPS.prefab";

        GTResourceManager.GameObjectHolder holder = new GTResourceManager.GameObjectHolder();
        // 读取一个场景
        yield return StartCoroutine(GTResourceManager.CreateUIGameObjectAsync(holder, mScenePath, true, mUIParent.parent, true));

        // The FPS panel is parented to mUIParent's parent, beside the UI root and not inside it,
        // and its depth is set to the depth limit.
        if (holder != null && holder.obj != null)
        {
            mLabelFPS = holder.obj.GetComponentInChildren<UILabel>();
            UIPanel tempPanel = holder.obj.GetComponent<UIPanel>();
            if (tempPanel != null)
            {
                tempPanel.depth = GTSceneManager.GroupSceneData.MaxDepthLimit;
            }
        }
    }

    private void UpdateFPSData()
    {
        if (mLabelFPS != null)
        {
            mFrameCount++;
            // Because mFrameTime starts at -1, the first counted frame becomes the start of the
            // first window.
            if (mFrameTime < 0)
            {
                mFrameTime = Time.time;
            }

            // At a steady 60 frames per second, the first window counts its own starting frame and
            // closes on the 62nd frame, at 61/60 s, showing FPS=62. Each later window starts from
            // 0 and closes on its 61st frame, showing FPS=61.
            if (Time.time - mFrameTime > 1.0f)
            {
                mFrameTime = Time.time;
                mFramFPS = mFrameCount;
                mFrameCount = 0;

                mLabelFPS.text = mFPSModel.Replace("{0}", mFramFPS.ToString());
            }
        }
    }

    /// <summary>
    /// 程序关闭将数据库的连接关闭
    /// </summary>
    void OnApplicationQuit()
    {
        // Closes the GTXml database and clears GTResourceManager's cache, then asks Unity to
        // unload unreferenced assets and runs a garbage collection. The unload is started but not
        // awaited here.
        GTXml.GetInstance().CloseDB();
        GTResourceManager.ClearCachedResource();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// 处理本地消息推送
    /// </summary>
    public void DealLocalPushMessage()
    {
        // Clears with argument 0, then re-adds every entry from HRXmlVip's dictionary, passing
        // each entry's minute, hour, day, month, year, content and state fields in that order.
        GTSdkInformation.GetInstance().ClearLocalPushMessage(0);
        Dictionary<int, PublicClass.LocalPushData> dic = HRXmlVip.GetInstance().GetDicLocalPushData();
        foreach (PublicClass.LocalPushData data in dic.Values)
        {
            GTSdkInformation.GetInstance().AddLocalPushMessage(data.Minutes, data.Hour, data.Day, data.Month, data.Year, data.Content, data.State);
        }
    }

    // 自动适配屏幕还是固定修改适配
    public static bool GetAutoFixScreenFlag()
    {
        return mAutoFixScreenFlag;
    }
    // 取得当前屏幕大小
    public static Vector2 GetCurrentScreenSize()
    {
        // Returns 768 by 1024 only when automatic fitting is off. Otherwise it returns the current
        // Screen width and height in pixels.
        Vector2 sizeVector = new Vector2(768.0f, 1024.0f);
        if (mAutoFixScreenFlag)
        {
            sizeVector = new Vector2(Screen.width, Screen.height);
        }
        return sizeVector;
    }
    public void PlayScreenMove()
    {
        // The Animation on the UI root is looked up once and cached. This requires Start to have
        // found UIParent, because the lookup goes through mUIParent.
        if (mAnimScreenMove == null)
        {
            mAnimScreenMove = mUIParent.GetComponent<Animation>();
        }

        if (mAnimScreenMove != null)
        {
            // Calling Stop before Play restarts the default clip from its beginning even while a
            // shake is running. The Animation on this object, if it has one, is restarted the same
            // way.
            mAnimScreenMove.Stop();
            mAnimScreenMove.Play();
        }

        Animation tempAnimation = GetComponent<Animation>();
        if (tempAnimation != null)
        {
            tempAnimation.Stop();
            tempAnimation.Play();
        }
    }
    /// <summary>
    /// 界面振动
    /// </summary>
    /// <param name="clipName"></param>
    public void PlayScreenMove(string clipName)
    {
        // Works like the parameterless version, except that both animations play the named clip
        // instead of their default clip.
        if (mAnimScreenMove == null)
        {
            mAnimScreenMove = mUIParent.GetComponent<Animation>();
        }

        if (mAnimScreenMove != null)
        {
            mAnimScreenMove.Stop();
            mAnimScreenMove.Play(clipName);
        }

        Animation tempAnimation = GetComponent<Animation>();
        if (tempAnimation != null)
        {
            tempAnimation.Stop();
            tempAnimation.Play(clipName);
        }
    }

    public void ResetScreenPosition()
    {
        // Returns the UI and scene roots to local origin; a root that Start did not find is
        // skipped.
        if (mUIParent != null)
        {
            mUIParent.localPosition = Vector3.zero;
        }
        if (mSceneParent != null)
        {
            mSceneParent.localPosition = Vector3.zero;
        }
    }

    public void ReleaseUnUsedAssets()
    {
        // Runs as a coroutine so that the garbage collection waits until Unity's unused-asset
        // unload has completed.
        StartCoroutine(DelayReleaseUnUsedAssets());
    }

    IEnumerator DelayReleaseUnUsedAssets()
    {
        // Yielding the AsyncOperation resumes the coroutine only after the unload finishes.
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void RefreshMainUIData()
    {
    }

    #region 飘字提示和警告语

    public IEnumerator DelayInitModelPanelWarming()
    {
        // The warning template is loaded once; later calls return at once because the template is
        // kept.
        if (mModelPanelWarming != null)
        {
            yield break;
        }

        GTResourceManager.GameObjectHolder holder = new GTResourceManager.GameObjectHolder();
        // The holder receives the created object. If creation fails, holder.obj stays null and no
        // template is set.
        yield return StartCoroutine(GTResourceManager.CreateUIGameObjectAsync(holder, "Public/PanelWarming.prefab", true, mUIParent, true));

        if (holder != null && holder.obj != null)
        {
            mModelPanelWarming = holder.obj;
            UIPanel tempPanel = mModelPanelWarming.GetComponent<UIPanel>();
            if (tempPanel != null)
            {
                tempPanel.depth = GTSceneManager.GroupSceneData.MaxDepthLimit;
            }
            // Placed on the depth-limit z layer, the same layer as the waiting panel.
            mModelPanelWarming.transform.localPosition = new Vector3(0, 0, -1 * GTSceneManager.GroupSceneData.MaxDepthLimit * GTSceneManager.pLayerSizeZ);

            // The floating-text panel is cloned from this template before the template is hidden,
            // so floating text depends on the warning prefab having loaded.
            InitUpFlyData(mModelPanelWarming);

            // The template itself stays inactive; AddDisplayWarmingText shows copies of it.
            mModelPanelWarming.SetActive(false);
        }
    }
    public void AddDisplayWarmingText(string text)
    {
        // Null or empty text is ignored and leaves any current warning on screen.
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        if (mCurrentPanelWarming != null)
        {
            Destroy(mCurrentPanelWarming);
        }
        if (mModelPanelWarming != null)
        {
            // Each warning is a fresh copy under the template's parent, reset to local origin and
            // driven by an EffectWarming component added here. Nothing is shown before
            // DelayInitModelPanelWarming has loaded the template.
            GameObject tempGameObject = Instantiate(mModelPanelWarming) as GameObject;
            tempGameObject.transform.parent = mModelPanelWarming.transform.parent;
            tempGameObject.transform.localPosition = Vector3.zero;
            tempGameObject.transform.localEulerAngles = Vector3.zero;
            tempGameObject.transform.localScale = Vector3.one;
            tempGameObject.SetActive(true);

            EffectWarming script = tempGameObject.AddComponent<EffectWarming>();
            if (script != null)
            {
                script.InitData(text, 1000);
            }
            mCurrentPanelWarming = tempGameObject;
        }
    }

    public UIWidget GetWidgetParticleBase()
    {
        return mSpriteBase;
    }
    private void InitUpFlyData(GameObject model)
    {
        if (model != null)
        {
            // The clone keeps the template's components, including its label and sprite. It is
            // renamed PanelUpFly and placed on the depth-limit z layer.
            GameObject tempGameObject = Instantiate(model) as GameObject;
            tempGameObject.name = "PanelUpFly";
            tempGameObject.transform.parent = model.transform.parent;
            tempGameObject.transform.localPosition = new Vector3(0, 0, -1 * GTSceneManager.GroupSceneData.MaxDepthLimit * GTSceneManager.pLayerSizeZ);
            tempGameObject.transform.localEulerAngles = Vector3.zero;
            tempGameObject.transform.localScale = Vector3.one;
            UIPanel panel = tempGameObject.GetComponent<UIPanel>();
            panel.alpha = 1;

            mLabelModelUpFly = tempGameObject.GetComponentInChildren<UILabel>();
            mSpriteBase = tempGameObject.GetComponentInChildren<UISprite>();
            if (mSpriteBase != null)
            {
                // Black with alpha 1/255: nearly invisible, but not zero.
                mSpriteBase.color = new Color(0, 0, 0, 0.003921569f);
            }

            // The clone is forced active because it holds the label that ShowUpFlyText copies. The
            // label itself is disabled and fully transparent below, so the clone shows nothing on
            // its own.
            if (!tempGameObject.activeSelf)
            {
                tempGameObject.SetActive(true);
            }
            // Every floating text copied from this label inherits these settings: size 30, black
            // outline, green text.
            mLabelModelUpFly.fontSize = 30;
            mLabelModelUpFly.effectStyle = UILabel.Effect.Outline;
            mLabelModelUpFly.effectColor = Color.black;
            mLabelModelUpFly.color = new Color(Color.green.r, Color.green.g, Color.green.b, 0);
            mLabelModelUpFly.enabled = false;
        }
    }
    public void ClearUpFlyTextList()
    {
        // Dropping pending texts does not stop a copy already on screen or a DelayCreateUpFlyText
        // wait already under way; that wait finds the list empty and ends.
        mListUpFlyText.Clear();
    }

    public void AddUpFlyTextToList(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        // Only the first queued entry starts a display; later entries wait for the chain in
        // DelayCreateUpFlyText. For example, adding A, B and C in one frame shows A at once, B
        // after 0.5 s and C after 1.0 s, and the list is empty again after 1.5 s.
        mListUpFlyText.Add(text);
        if (mListUpFlyText.Count == 1)
        {
            ShowUpFlyText();
        }
    }
    private void ShowUpFlyText()
    {
        // mLabelModelUpFly is read here without a null check, so DelayInitModelPanelWarming must
        // have completed before any text is queued.
        if (mListUpFlyText.Count <= 0)
        {
            return;
        }

        string showText = mListUpFlyText[0];
        // Each text gets its own copy of the template label, so several can be on screen at once
        // while earlier ones are still rising.
        GameObject tempSprite = Instantiate(mLabelModelUpFly.gameObject) as GameObject;
        tempSprite.transform.parent = mLabelModelUpFly.transform.parent;
        tempSprite.transform.localPosition = new Vector3(0, 0, 0);
        tempSprite.transform.localEulerAngles = Vector3.zero;
        tempSprite.transform.localScale = Vector3.one;
        tempSprite.SetActive(true);
        UILabel tempLabel = tempSprite.GetComponent<UILabel>();
        if (tempLabel != null)
        {
            tempLabel.text = showText;
            tempLabel.enabled = true;
            tempLabel.color = new Color(tempLabel.color.r, tempLabel.color.g, tempLabel.color.b, 1);
            // The copy rises from local origin to y = 150 over 1.5 s. The colour tween holds full
            // alpha for 1.0 s and then fades to zero over 0.5 s, so the fade and the movement end
            // together when the copy is destroyed at 1.5 s.
            TweenPosition tempTweenPosition = tempSprite.AddComponent<TweenPosition>();
            if (tempTweenPosition != null)
            {
                tempTweenPosition.method = UITweener.Method.EaseOut;
                tempTweenPosition.duration = 1.5f;
                tempTweenPosition.from = tempSprite.transform.localPosition;
                tempTweenPosition.to = new Vector3(0, 150, 0);
            }

            TweenColor tempTweenColor = tempSprite.AddComponent<TweenColor>();
            if (tempTweenColor != null)
            {
                tempTweenColor.method = UITweener.Method.Linear;
                tempTweenColor.duration = 0.5f;
                tempTweenColor.delay = 1.0f;
                tempTweenColor.from = tempLabel.color;
                tempTweenColor.to = new Color(tempLabel.color.r, tempLabel.color.g, tempLabel.color.b, 0);
            }

            Destroy(tempSprite, 1.5f);
        }
        else
        {
            Destroy(tempSprite);
        }

        // The shown entry is not removed yet; it stays at index 0 until DelayCreateUpFlyText has
        // waited 0.5 s.
        if (mListUpFlyText.Count > 0)
        {
            StartCoroutine(DelayCreateUpFlyText());
        }
    }
    IEnumerator DelayCreateUpFlyText()
    {
        // This 0.5 s wait spaces successive texts, separately from the 1.5 s each copy stays on
        // screen.
        yield return new WaitForSeconds(0.5f);

        if (mListUpFlyText.Count > 0)
        {
            mListUpFlyText.RemoveAt(0);
        }
        if (mListUpFlyText.Count > 0)
        {
            ShowUpFlyText();
        }
    }

    #endregion

    #region 等待界面
    // 界面等待
    public bool GetWaitingSceneState()
    {
        // Returns false when the waiting panel was never loaded.
        if (mModelPanelWaiting != null)
        {
            return mModelPanelWaiting.activeSelf;
        }
        return false;
    }
    public void ShowWaitingScene(bool enable)
    {
        // Shows the animation group after the default half-second delay.
        ShowWaitingScene(enable, true);
    }
    public void ShowWaitingScene(bool enable, bool display)
    {
        if (mModelPanelWaiting != null)
        {
            // SetActive is called only when the state actually changes.
            if (mModelPanelWaiting.activeSelf != enable)
            {
                mModelPanelWaiting.SetActive(enable);
            }
        }
        if (enable)
        {
            if (mGroupDisplayWaiting != null)
            {
                // The group is hidden on every show, so a short wait shows only the bare panel.
                // With display true, UpdateWaitingEffect reveals the group after more than 0.5 s;
                // shown at t = 3.0 s, the group appears on the first frame after t = 3.5 s.
                mGroupDisplayWaiting.gameObject.SetActive(false);
                if (display)
                {
                    mWaitingEffectOpenFlag = true;
                    mWaitingEffectTime = Time.time;
                }
                else
                {
                    mWaitingEffectOpenFlag = false;
                }
            } else
            {
                mWaitingEffectOpenFlag = false;
            }
        } else
        {
            // Hiding clears the pending reveal, so a wait shorter than half a second never shows
            // the group.
            mWaitingEffectOpenFlag = false;
        }
    }

    void UpdateWaitingEffect()
    {
        if (mWaitingEffectOpenFlag)
        {
            // The reveal happens once: the flag is cleared on the frame the group appears, so
            // later frames skip this block until the next ShowWaitingScene.
            if (Time.time - mWaitingEffectTime > 0.5f)
            {
                mWaitingEffectOpenFlag = false;
                mWaitingEffectTime = Time.time;

                if (mGroupDisplayWaiting != null)
                {
                    if (!mGroupDisplayWaiting.gameObject.activeSelf)
                    {
                        mGroupDisplayWaiting.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    public IEnumerator DelayInitModelPanelWaiting()
    {
        // The waiting panel is loaded once; later calls return at once.
        if (mModelPanelWaiting != null)
        {
            yield break;
        }

        GTResourceManager.GameObjectHolder holder = new GTResourceManager.GameObjectHolder();
        yield return StartCoroutine(GTResourceManager.CreateUIGameObjectAsync(holder, "Public/PanelWaiting.prefab", true, mUIParent, true));

        if (holder != null && holder.obj != null)
        {
            mModelPanelWaiting = holder.obj;
            UIPanel tempPanel = mModelPanelWaiting.GetComponent<UIPanel>();
            if (tempPanel != null)
            {
                tempPanel.depth = GTSceneManager.GroupSceneData.MaxDepthLimit;
            }
            // Child lookups use paths relative to the panel root, and any missing child gives
            // null.
            UISprite spriteGirl = PublicFunction.GetComponentByLocalPath<UISprite>(mModelPanelWaiting, "GroupDisplay/SpriteGirl");
            UISprite spriteRotate = PublicFunction.GetComponentByLocalPath<UISprite>(mModelPanelWaiting, "GroupDisplay/SpriteRotate");
            mGroupDisplayWaiting = PublicFunction.GetComponentByLocalPath<Transform>(mModelPanelWaiting, "GroupDisplay");
            mModelPanelWaiting.transform.localPosition = new Vector3(0, 0, -1 * GTSceneManager.GroupSceneData.MaxDepthLimit * GTSceneManager.pLayerSizeZ);
            // The panel starts hidden; ShowWaitingScene activates it.
            mModelPanelWaiting.SetActive(false);
            if (spriteGirl != null)
            {
                // When the girl sprite exists, it gets a looping frame animation at 15 frames per
                // second built from sprites that share the given prefix, and the rotate sprite's
                // object is destroyed.
                JALTENORSpriteAnimation anim = spriteGirl.gameObject.AddComponent<JALTENORSpriteAnimation>();
                anim.FPS = 15;
                anim.Prefix = "label_effect_wait_";
                anim.LoopType = JALTENORSpriteAnimation.LOOPTYPE.Loop;
                anim.Snap = true;
                anim.MultiAtlas = false;
                Destroy(spriteRotate.gameObject);
            }
        }
    }

    #endregion

    #region 服务器提示框

    public void ShowSceneVersionUpdatePrompt(PublicClass.LOGINUPDATETYPE type, string returnFunction)
    {
        // Only the forced and non-forced update types open a prompt; any other type returns
        // without showing anything.
        if (type == PublicClass.LOGINUPDATETYPE.ForcedUpdate || type == PublicClass.LOGINUPDATETYPE.NonForcedUpdate)
        {
            HRScenePrompt newScene = (HRScenePrompt)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePrompt), PANELTYPE.PanelNetwork, true);
            if (newScene != null)
            {
                string titleText = PLocalization.Localize("UIPublicPromptTitlePrompt");
                string enterText = PLocalization.Localize("UIPublicPromptBtnEnter");
                string cancelText = string.Empty;

                string text = string.Empty;
                // The forced variant leaves the cancel text empty, while the non-forced variant
                // supplies a cancel label. Every button and the close action report to the same
                // returnFunction.
                if (type == PublicClass.LOGINUPDATETYPE.ForcedUpdate)
                {
                    cancelText = string.Empty;
                    text = PLocalization.Localize("UIPublicPromptLabelVersionForcedUpdate");
                }
                else
                {
                    cancelText = PLocalization.Localize("UIPublicPromptBtnCancel");
                    text = PLocalization.Localize("UIPublicPromptLabelVersionNonForcedUpdate");
                }

                newScene.InitPromptData(titleText, text, returnFunction, returnFunction, returnFunction, enterText, cancelText, false);
            }
        }
    }

    // 提示框网络通信 场景
    public void ShowSceneNetworkPromptText(string text, string returnFunction)
    {
        // mSceneNetworkPrompt tracks one network prompt and is shared with
        // ShowScenePromptSingleText. While it is set, both methods return without opening
        // anything.
        if (mSceneNetworkPrompt != null)
            return;

        mSceneNetworkPrompt = (HRScenePrompt)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePrompt), PANELTYPE.PanelNetwork, true);
        if (mSceneNetworkPrompt != null)
        {
            bool closeEnable = false;
            // The prompt's last argument is true only while a combat scene exists.
            GTScene combatScene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombat));
            if (combatScene != null)
            {
                closeEnable = true;
            }

            string titleText = PLocalization.Localize("UIPublicPromptTitlePrompt");
            string enterText = PLocalization.Localize("UIPublicPromptBtnNetworkReLogin");
            string cancelText = PLocalization.Localize("UIPublicPromptBtnNetworkReConnect");

            GTScene loginBgScene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneLoginBg));
            // While the login background scene exists, the cancel text, which holds the reconnect
            // label, is emptied.
            if (loginBgScene != null)
            {
                cancelText = string.Empty;
            }
            mSceneNetworkPrompt.InitPromptData(titleText, text, returnFunction, returnFunction, returnFunction, enterText, cancelText, false, closeEnable);
        }
    }

    public HRScenePrompt GetSceneNetworkPrompt()
    {
        return mSceneNetworkPrompt;
    }

    /// <summary>
    /// 处理显示网络提示框
    /// </summary>
    private void DealShowSceneNetworkPrompt(Notification ev)
    {
        // Moves an existing network prompt through CorrectToPosZero when the notification arrives;
        // with no prompt tracked, nothing happens.
        if (mSceneNetworkPrompt != null)
        {
            mSceneNetworkPrompt.CorrectToPosZero();
        }
    }

    // 提示框
    /**顶号 提示框 Sprite*/
    public void ShowSceneLimitLoginPromptText(string text, string returnFunction)
    {
        // Unlike the network prompt, this prompt is neither tracked nor guarded, so each call
        // opens another one on the network layer. It passes null as the cancel text and false as
        // the last argument.
        HRScenePrompt newScene = (HRScenePrompt)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePrompt), PANELTYPE.PanelNetwork, true);
        if (newScene != null)
        {
            bool cancelEnable = false;

            string titleText = PLocalization.Localize("UIPublicPromptTitlePrompt");
            string enterText = PLocalization.Localize("UIPublicPromptBtnNetworkReLogin");
            newScene.InitPromptData(titleText, text, returnFunction, returnFunction, returnFunction, enterText, null, false, cancelEnable);
        }
    }

    public void ShowScenePromptSingleText(string text, string returnFunction)
    {
        // Shares the single-prompt guard with ShowSceneNetworkPromptText, so an open prompt from
        // either method blocks the other.
        if (mSceneNetworkPrompt != null)
        {
            return;
        }

        mSceneNetworkPrompt = (HRScenePrompt)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePrompt), PANELTYPE.PanelNetwork, true);
        if (mSceneNetworkPrompt != null)
        {
            bool closeEnable = false;
            GTScene combatScene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombat));
            if (combatScene != null)
            {
                closeEnable = true;
            }

            string titleText = PLocalization.Localize("UIPublicPromptTitlePrompt");
            string enterText = PLocalization.Localize("UIPublicPromptBtnNetworkReLogin");
            // Uses the same layout as the network prompt, except that the cancel text is always
            // empty.
            mSceneNetworkPrompt.InitPromptData(titleText, text, returnFunction, returnFunction, returnFunction, enterText, string.Empty, false, closeEnable);
        }
    }

    /// <summary>
    /// 弹出提示框
    /// 带确认和取消操作按钮
    /// </summary>
    public void ShowScenePromptText(string text, string returnFunction)
    {
        // Both buttons and the close action report to the one returnFunction.
        string titleText = PLocalization.Localize("UIPublicPromptTitlePrompt");
        string enterText = PLocalization.Localize("UIPublicPromptBtnEnter");
        string cancelText = PLocalization.Localize("UIPublicPromptBtnCancel");
        ShowScenePromptText(titleText, text, returnFunction, returnFunction, returnFunction, enterText, cancelText, true);
    }

    /// <summary>
    /// 弹出提示框
    /// 带确认和取消操作按钮
    /// 确认和取消操作调用不同函数
    /// </summary>
    public void ShowScenePromptText(string text, string returnEnter, string returnCancel, string returnClose)
    {
        // Enter, cancel and close each report to their own function name.
        string titleText = PLocalization.Localize("UIPublicPromptTitlePrompt");
        string enterText = PLocalization.Localize("UIPublicPromptBtnEnter");
        string cancelText = PLocalization.Localize("UIPublicPromptBtnCancel");
        ShowScenePromptText(titleText, text, returnEnter, returnCancel, returnClose, enterText, cancelText, true);
    }

    public void ShowScenePromptText(string title, string text, string returnEnter, string returnCancel, string returnClose, string btnEnterName, string btnCancelName, bool isClose)
    {
        // General prompts open on the PanelBox layer, while the network and update prompts use
        // PanelNetwork. This overload has no guard, so repeated calls open several prompts.
        HRScenePrompt script = (HRScenePrompt)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePrompt), PANELTYPE.PanelBox, true);
        if (script != null)
        {
            script.InitPromptData(title, text, returnEnter, returnCancel, returnClose, btnEnterName, btnCancelName, isClose);
        }
    }

    #endregion

    #region 奖励列表界面

    public void ShowSceneGetRewardList(List<PublicClass.PublicRewardData> list, string returnFunction)
    {
        // ShowSceneGetRewardList and ShowSceneRewardList open the same scene and differ only in
        // the localized title key.
        HRSceneGetRewardList tempScript = (HRSceneGetRewardList)GTSceneManager.GetInstance().ShowScene(typeof(HRSceneGetRewardList), PANELTYPE.PanelBox);
        if (tempScript != null)
        {
            string titleLabel = PLocalization.Localize("UIPublicLabelGetRewardListText");
            tempScript.InitListData(list, titleLabel, returnFunction);
        }
    }

    public void ShowSceneRewardList(List<PublicClass.PublicRewardData> list, string returnFunction)
    {
        HRSceneGetRewardList tempScript = (HRSceneGetRewardList)GTSceneManager.GetInstance().ShowScene(typeof(HRSceneGetRewardList), PANELTYPE.PanelBox);
        if (tempScript != null)
        {
            string titleLabel = PLocalization.Localize("UIPublicLabelRewardListText");
            tempScript.InitListData(list, titleLabel, returnFunction);
        }
    }

    #endregion

    #region 道具列表相关
    // 设置道具icon
    public void SetPublicIconImage(int propId, UISprite spriteIcon, int imageId, UISprite spriteQuality = null, int qualityLevel = 1, bool enable = true)
    {
        // Defaults: haveLabel false and haveText true.
        SetPublicIconImage(propId, spriteIcon, imageId, spriteQuality, qualityLevel, enable, false);
    }

    public void SetPublicIconImage(int propId, UISprite spriteIcon, int imageId, UISprite spriteQuality, int qualityLevel, bool enable, bool haveLabel)
    {
        SetPublicIconImage(propId, spriteIcon, imageId, spriteQuality, qualityLevel, enable, haveLabel, true);
    }

    public void SetPublicIconImage(int propId, UISprite spriteIcon, int imageId, UISprite spriteQuality, int qualityLevel, bool enable, bool haveLabel, bool haveText)
    {
        if (spriteQuality != null)
        {
            // A level outside 1 to 4 is reset to 1, but only when a quality sprite is supplied;
            // without one, the unchecked value is passed on to SetPublicIconEffect.
            if (qualityLevel < 1 || qualityLevel > 4)
            {
                Debug.LogWarning(string.Format("SetPublicIconImage Error/starLevel={0}/ImageId={1}", qualityLevel, imageId));
                qualityLevel = 1;
            }
        }

        int depthMax = 0;
        if (spriteIcon != null)
        {
            // The sprite name is the image id as text. Ids 92000 through 92018 keep their
            // pixel-perfect size, and every other id is forced to 96 by 96.
            GTResourceManager.SetSpriteIcon(spriteIcon, imageId.ToString(), enable);

            if (imageId >= 92000 && imageId <= 92018)
            {
                spriteIcon.type = UIBasicSprite.Type.Simple;
                spriteIcon.PMakePixelPerfect();
            }
            else
            {
                spriteIcon.type = UIBasicSprite.Type.Simple;
                spriteIcon.width = 96;
                spriteIcon.height = 96;
            }
            spriteIcon.enabled = true;

            depthMax = spriteIcon.depth;
        }
        else
        {
            Debug.LogWarning(string.Format("SetPublicIconImage spriteIcon null/imageId={0}", imageId));
        }

        if (spriteQuality != null)
        {
            // The frame sprite name is the quality level, plus 10 when haveLabel is set; quality 3
            // gives sprite 3, or sprite 13 with a label.
            int qualityName = qualityLevel;
            //加过标签ID
            if (haveLabel)
            {
                qualityName = qualityLevel + 10;
            }

            GTResourceManager.SetSpriteIcon(spriteQuality, qualityName.ToString(), enable);
            spriteQuality.type = UIBasicSprite.Type.Simple;
            spriteQuality.width = 100;
            spriteQuality.height = 100;
            spriteQuality.enabled = true;

            // Swaps depths when the frame is below the icon, so the frame draws on top: icon 5 and
            // frame 3 become icon 3 and frame 5.
            if (spriteIcon != null)
            {
                int spriteIconDepth = spriteIcon.depth;
                if (spriteQuality.depth < spriteIconDepth)
                {
                    spriteIcon.depth = spriteQuality.depth;
                    spriteQuality.depth = spriteIconDepth;
                }
            }

            // depthMax ends up as the higher depth of icon and frame, and overlays are added three
            // above it; in the swap example it is 5, so new overlays get depth 8.
            if (spriteQuality.depth > depthMax)
            {
                depthMax = spriteQuality.depth;
            }
        }
        // This runs even when spriteIcon is null, in which case SetPublicIconEffect returns at
        // once.
        SetPublicIconEffect(spriteIcon, depthMax, propId, qualityLevel, enable, haveText);
    }
    // 设置IconQuality上的特效
    private void SetPublicIconEffect(UISprite sprite, int depth, int propId, int quality, bool enable, bool haveText)
    {
        // The overlays are children of the icon sprite, so without it there is nothing to update.
        if (sprite == null)
        {
            return;
        }

        bool haveParticle = false;
        bool haveFragment = false;
        // With enable false, neither overlay is wanted, so any existing ones are hidden below.
        if (enable)
        {
            if (propId >= 22001 && propId <= 22119)       // 人物碎片
            {
                haveFragment = true;
            }
            else if (propId >= 23001 && propId <= 23231)  // 装备碎片
            {
                haveFragment = true;
            }
            else
            {
                switch (propId)
                {
                    case 10012:   // 刀盾手
                    case 10013:
                    case 10017:
                    case 10018:
                    case 11012:   // 弓箭手
                    case 11013:
                    case 11017:
                    case 11018:
                    case 13012:   // 法师
                    case 13013:
                    case 13017:
                    case 13018:
                    case 12008:   // 重甲
                    case 12012:
                    case 12013:
                    case 12018:
                    case 12019:
                    case 10008:   // 布甲
                    case 11008:   // 轻甲
                    case 13008:   // 长袍
                        haveParticle = true;
                        break;
                    default:
                        break;
                }
            }
        }


        UISprite haveTextSprite = null;
        UISprite haveEffectSprite = null;
        // Only direct children are scanned, and overlays are identified by name. Children named
        // _IconLabelPanel or _IconLabelName are passed over, and if two children share an overlay
        // name, the later one wins.
        if (sprite.transform.childCount > 0)
        {
            for (int i = 0; i < sprite.transform.childCount; i++)
            {
                Transform tempTransform = sprite.transform.GetChild(i);
                if (tempTransform.gameObject.name.Equals("_IconLabelPanel"))
                {
                    continue;
                }
                else if (tempTransform.gameObject.name.Equals("_IconSpriteFragment"))
                {
                    haveTextSprite = tempTransform.GetComponent<UISprite>();
                }
                else if (tempTransform.gameObject.name.Equals("_IconFlashEffect"))
                {
                    haveEffectSprite = tempTransform.GetComponent<UISprite>();
                }
                else if (tempTransform.gameObject.name.Equals("_IconLabelName"))
                {
                    continue;
                }
            }
        }

        if (haveFragment)
        {
            if (enable)
            {
                // A fragment overlay is created once and then reused. Its sprite, depth and size
                // are set only at creation, so a reused overlay keeps its original depth.
                if (haveTextSprite == null)
                {
                    GameObject tempGameObject = new GameObject("_IconSpriteFragment");
                    haveTextSprite = tempGameObject.AddComponent<UISprite>();
                    haveTextSprite.transform.parent = sprite.transform;
                    haveTextSprite.transform.localPosition = Vector3.zero;
                    haveTextSprite.transform.localEulerAngles = Vector3.zero;
                    haveTextSprite.transform.localScale = new Vector3(1, 1, 1);
                    SetUISpriteName(haveTextSprite, "label_110_1");
                    haveTextSprite.depth = depth + 3;
                    haveTextSprite.type = UIBasicSprite.Type.Simple;
                    haveTextSprite.PMakePixelPerfect();
                }
                haveTextSprite.gameObject.SetActive(true);
            }
            else
            {
                if (haveTextSprite != null)
                {
                    haveTextSprite.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (haveTextSprite != null)
            {
                haveTextSprite.gameObject.SetActive(false);
            }
        }

        if (haveParticle)
        {
            if (enable)
            {
                // A newly created effect object is active from the start; an existing one is
                // reactivated.
                if (haveEffectSprite == null)
                {
                    GameObject tempGameObject = new GameObject("_IconFlashEffect");
                    haveEffectSprite = tempGameObject.AddComponent<UISprite>();
                    haveEffectSprite.transform.parent = sprite.transform;
                    haveEffectSprite.transform.localPosition = Vector3.zero;
                    haveEffectSprite.transform.localEulerAngles = Vector3.zero;
                    haveEffectSprite.transform.localScale = new Vector3(1, 1, 1);
                    haveEffectSprite.depth = depth + 3;
                    haveEffectSprite.type = UIBasicSprite.Type.Simple;
                }
                else
                {
                    haveEffectSprite.gameObject.SetActive(true);
                }

                // The starting frame sprite and the animation prefix are set on every call. FPS
                // 10, looping and snapping are set only when the animation component is first
                // added.
                if (haveEffectSprite != null)
                {
                    GTResourceManager.SetSpriteIcon(haveEffectSprite, "baise_00000", true);
                    JALTENORSpriteAnimation script = haveEffectSprite.gameObject.GetComponent<JALTENORSpriteAnimation>();
                    if (script == null)
                    {
                        script = haveEffectSprite.gameObject.AddComponent<JALTENORSpriteAnimation>();
                        script.FPS = 10;
                        script.LoopType = JALTENORSpriteAnimation.LOOPTYPE.Loop;
                        script.Snap = true;
                        script.MultiAtlas = false;
                    }
                    script.namePrefix = "baise_";
                    haveEffectSprite.PMakePixelPerfect();
                }
            }
            else
            {
                if (haveEffectSprite != null)
                {
                    haveEffectSprite.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (haveEffectSprite != null)
            {
                haveEffectSprite.gameObject.SetActive(false);
            }
        }
    }

    public void SetPublicLabelColor(UILabel label, int starLevel)
    {
        // A null label logs a warning and returns with nothing changed.
        if (label == null)
        {
            Debug.LogWarning(string.Format("SetPublicLabelColor label null/starLevel={0}", starLevel));
            return;
        }

        // Out-of-range levels are logged and treated as 1, which gives white.
        if (starLevel < 1 || starLevel > 4)
        {
            Debug.LogWarning(string.Format("SetPublicLabelColor Error/starLevel={0}", starLevel));
            starLevel = 1;
        }

        // Levels map to RGB values: 4 is (255, 126, 0), 3 is (255, 51, 255), 2 is (0, 255, 255),
        // and 1 is white. GetPublicNameColor uses the same colours written as hex.
        Color colorFlag = Color.white;
        if (starLevel == 4)
        {
            colorFlag = new Color(255.0f / 255.0f, 126.0f / 255.0f, 00.0f / 255.0f);
        }
        else if (starLevel == 3)
        {
            colorFlag = new Color(255.0f / 255.0f, 51.0f / 255.0f, 255.0f / 255.0f);
        }
        else if (starLevel == 2)
        {
            colorFlag = new Color(0.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
        }
        else
        {
            colorFlag = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
        }
        label.color = colorFlag;
    }
    public string GetPublicNameColor(string text, int starLevel)
    {
        // Null or empty text is returned unchanged, without colour markup, after a warning.
        if (string.IsNullOrEmpty(text))
        {
            Debug.LogWarning(string.Format("SetPublicLabelColor label null/starLevel={0}", starLevel));
            return text;
        }
        if (starLevel < 1 || starLevel > 4)
        {
            Debug.LogWarning(string.Format("SetPublicLabelColor Error/starLevel={0}", starLevel));
            starLevel = 1;
        }

        // Wraps the text in NGUI colour markup, where [-] ends the colour;
        // GetPublicNameColor("Axe", 4) returns [FF7E00]Axe[-].
        StringBuilder sb = new StringBuilder();
        if (starLevel == 4)
        {
            sb.Append("[FF7E00]");
        }
        else if (starLevel == 3)
        {
            sb.Append("[FF33FF]");
        }
        else if (starLevel == 2)
        {
            sb.Append("[00FFFF]");
        }
        else
        {
            sb.Append("[FFFFFF]");
        }
        sb.Append(text);
        sb.Append("[-]");

        return sb.ToString();
    }

    /// <summary>
    /// 设置BottomLabel的类型和材质
    /// </summary>
    public void SetPublicIconType(UISprite background, UILabel label, int type)
    {
        // Does nothing unless both background and label are given.
        if (background != null && label != null)
        {
            // Five prop types share one background colour and three share a second. Every other
            // type, including unknown values, gets the default colour.
            switch (type)
            {
                case (int)PublicClass.PROPTYPE.ZHIBI:
                case (int)PublicClass.PROPTYPE.SOWRD:
                case (int)PublicClass.PROPTYPE.FIREARM:
                case (int)PublicClass.PROPTYPE.CASSOCK:
                case (int)PublicClass.PROPTYPE.CASQUE:
                    {
                        background.color = new Color(0.76862746f, 0.14509805f, 0.8862745f, 1.0f);
                        break;
                    }
                case (int)PublicClass.PROPTYPE.NECKLACE:
                case (int)PublicClass.PROPTYPE.SHOES:
                case (int)PublicClass.PROPTYPE.HORSE:
                    {
                        background.color = new Color(0.72156864f, 0.5568628f, 0.23529412f, 1.0f);
                        break;
                    }
                default:
                    {
                        background.color = new Color(0.18039216f, 0.6431373f, 0.69803923f, 1.0f);
                        break;
                    }
            }

            label.color = Color.white;
            // The label colour is reset to white, and its text is looked up under the key with the
            // numeric type appended; type 7 uses UIPublicTextPropTypeName7.
            label.text = PLocalization.Localize(string.Format("UIPublicTextPropTypeName{0}", type.ToString()));
        }
    }

    /// <summary>
    /// 设置英雄背景角落类型
    /// </summary>
    public void SetPublicIconType(UISprite background, int type)
    {

    }
    /// <summary>
    /// 设置阵营符
    /// </summary>
    public void SetPublicCampType(UISprite sprite, int campType)
    {
        // The sprite name is text_101_ followed by the camp number, and the sprite is then sized
        // pixel-perfect. A null sprite is ignored without a warning.
        if (sprite != null)
        {
            SetUISpriteName(sprite, string.Format("text_101_{0}", campType));
            sprite.PMakePixelPerfect();
        }
    }

    public void SetUITextureColorEnable(UITexture tex, bool enbale)
    {
        if (tex != null)
        {
            Shader tempShader = null;
            // Enabled uses the colored transparent shader and disabled uses the gray variant, both
            // found by name through Shader.Find. The shader is assigned only when it differs from
            // the current one.
            if (enbale)
            {
                tempShader = Shader.Find("Unlit/Transparent Colored");
            }
            else
            {
                tempShader = Shader.Find("Unlit/Transparent Colored Gray");
            }

            if (tex.shader != tempShader)
            {
                tex.shader = tempShader;
            }
        }
        else
        {
            Debug.LogWarning(string.Format("SetUITextureColorEnable tex null/enbale={0}", enbale));
        }
    }

    /// <summary>
    /// 更改UISprite Sprite
    /// </summary>
    public void SetUISpriteName(UISprite sprite, string spriteName)
    {
        // Null-checked route to GTResourceManager.SetSpriteName; a null sprite only logs a
        // warning.
        if (sprite != null)
        {
            GTResourceManager.SetSpriteName(sprite, spriteName);
        }
        else
        {
            Debug.LogWarning(string.Format("SetUISpriteName sprite null/spriteName={0}", spriteName));
        }
    }

    /// <summary>
    /// 设置装备卡牌
    /// </summary>
    public void SetEquipCardPanel(UISprite sprite, int level)
    {
        if (sprite != null)
        {
            // The sprite name is label_190_ followed by the level; SetGeneralCardPanel uses the
            // same pattern.
            GTResourceManager.SetSpriteName(sprite, string.Format("label_190_{0}", level));
        }
        else
        {
            Debug.LogWarning(string.Format("SetEquipCardPanel sprite null/level={0}", level));
        }
    }

    /// <summary>
    /// 设置武将卡牌
    /// </summary>
    public void SetGeneralCardPanel(UISprite sprite, int level)
    {
        if (sprite != null)
        {
            GTResourceManager.SetSpriteName(sprite, string.Format("label_190_{0}", level));
        }
        else
        {
            Debug.LogWarning(string.Format("SetGeneralCardPanel sprite null/level={0}", level));
        }
    }

    // 设置公用的卡牌图片
    public void SetPublicCardImage(UITexture tex, int imageId, float scale = 1f)
    {
        // Id 0 is rejected with a warning. A null texture is accepted here and then ignored by the
        // coroutine.
        if (imageId == 0)
        {
            Debug.LogWarning(string.Format("SetPublicCardImage Error/ImageId={0}", imageId));
            return;
        }

        StartCoroutine(DelaySetPublicCardImage(tex, imageId, scale));
    }
    public IEnumerator DelaySetPublicCardImage(UITexture tex, int imageId, float scale)
    {
        if (tex != null)
        {
            string texName = imageId.ToString();
            // Loading is skipped when the widget already shows a texture named after the id; in
            // that case the coroutine only makes sure the widget is enabled.
            if (tex.mainTexture == null || tex.mainTexture.name != texName)
            {
                yield return StartCoroutine(DelayLoadPublicCardImage(texName));

                // mDicCardTexture works as a hand-off from DelayLoadPublicCardImage: the texture
                // is taken and its entry removed at once, so textures are not cached between
                // calls. If the load failed, the old texture stays.
                if (mDicCardTexture.ContainsKey(texName))
                {
                    tex.mainTexture = mDicCardTexture[texName];
                    mDicCardTexture.Remove(texName);
                }
            }
            // tex is checked again because the widget may have been destroyed during the load.
            if (tex != null && !tex.enabled)
            {
                tex.enabled = true;
            }
        }
    }
    public IEnumerator DelayLoadPublicCardImage(string texName)
    {
        if (!mDicCardTexture.ContainsKey(texName))
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Texture/Card/");
            sb.Append(texName);

            // Two specific ids are loaded as .png and all others as .jpg; id 10005, for example,
            // loads Texture/Card/10005.jpg.
            if (texName == "73078" || texName == "78000")
            {
                sb.Append(".png");
            }
            else
            {
                sb.Append(".jpg");
            }

            GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
            yield return StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, sb.ToString(), typeof(Texture)));
            if (holder.obj != null)
            {
                // Checked again after the wait, because another load of the same name may have
                // added an entry in the meantime.
                if (!mDicCardTexture.ContainsKey(texName))
                {
                    mDicCardTexture.Add(texName, (Texture)holder.obj);
                }

                // Once the texture is stored, the holder's reference is dropped and
                // GTResourceManager unloads the asset bundle for that path.
                holder.obj = null;
                GTResourceManager.UnloadAssetBundle(sb.ToString());
            }
        }
    }

    // 设置公用的卡牌正面图片
    public void SetPublicCard2Image(UITexture tex, string texName)
    {
        // Card-front images are always .png files under Texture/Card2, and the texture is replaced
        // on every call without comparing names.
        if (tex == null)
            return;

        StartCoroutine(DelayLoadPublicCard2Image(tex, texName));
    }
    private IEnumerator DelayLoadPublicCard2Image(UITexture tex, string texName)
    {
        if (tex == null)
            yield break;

        StringBuilder sb = new StringBuilder();
        sb.Append("Texture/Card2/");
        sb.Append(texName);
        sb.Append(".png");

        GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
        yield return StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, sb.ToString(), typeof(Texture)));
        if (holder.obj != null)
        {
            tex.mainTexture = (Texture)holder.obj;
            holder.obj = null;
            GTResourceManager.UnloadAssetBundle(sb.ToString());
        }
    }

    // 设置通用人物头像
    public void SetPublicAvatarImage(UITexture tex, PublicClass.ROLESEXTYPE sex)
    {
        // WOMEN selects image 10002, and any other value selects 10001. This overload skips the
        // null and zero checks of the int overload, but the coroutine still ignores a null
        // texture.
        int imageId = 10001;
        if (sex == PublicClass.ROLESEXTYPE.WOMEN)
        {
            imageId = 10002;
        }

        StartCoroutine(DelaySetPublicAvatarImage(tex, imageId));
    }
    public void SetPublicAvatarImage(UITexture tex, int imageId)
    {
        if (tex == null)
        {
            Debug.LogWarning(string.Format("SetPublicCardImage tex is null/ImageId={0}", imageId));
            return;
        }
        if (imageId == 0)
        {
            Debug.LogWarning(string.Format("SetPublicCardImage Error/ImageId={0}", imageId));
            return;
        }

        StartCoroutine(DelaySetPublicAvatarImage(tex, imageId));
    }
    private IEnumerator DelaySetPublicAvatarImage(UITexture tex, int imageId)
    {
        if (tex != null)
        {
            // Loads Texture/Avatar/<id>.png only when the current texture's name differs from the
            // id, then resizes the widget to the texture's own width and height. No asset bundle
            // is unloaded afterwards.
            if (tex.mainTexture == null || tex.mainTexture.name != imageId.ToString())
            {
                string path = "Texture/Avatar/" + imageId.ToString() + ".png";

                GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
                yield return StartCoroutine(GTResourceManager.ResourcesLoadAsync(holder, path, typeof(Texture)));
                if (holder.obj != null && tex != null)
                {
                    Texture tempTex = (Texture)holder.obj;
                    tex.mainTexture = tempTex;
                    tex.width = tempTex.width;
                    tex.height = tempTex.height;
                }
            }
            if (tex != null && !tex.enabled)
            {
                tex.enabled = true;
            }
        }
    }

    /// <summary>
    /// 设置通用头像表情
    /// </summary>
    public void SetPublicExpressionImage(UISprite sprite, int id)
    {
        if (sprite == null)
        {
            Debug.LogWarning("sprite is null/id=" + id);
            return;
        }

        // Ids of zero or below leave the sprite unchanged. A positive id selects the sprite named
        // by that number and sizes it pixel-perfect.
        if (id > 0)
        {
            SetUISpriteName(sprite, id.ToString());
            sprite.MakePixelPerfect();
        }
    }

    // 背包是否已满
    public bool JudgeBagIfFullByType(BAGFULLTYPE type)
    {
        // Each category maps to one capacity check: Treasure and Prop use the bag check with 2 and
        // 1, Equipment and EquipmentFragment use the equipment check with 1 and 2, and General
        // uses the general check. A full category opens the bag-full prompt with the matching info
        // type and returns true; None and any category with room return false.
        switch (type)
        {
            case BAGFULLTYPE.Treasure:
                {
                    if (HRLogicBag.GetHRLogicBag().GetBagTypesSignExceedsCaps(2))
                    {
                        HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
                        if (script != null)
                        {
                            script.SetData((int)PublicClass.BAGINFOTYPE.TREASURE);
                        }
                        return true;
                    }
                    break;
                }
            case BAGFULLTYPE.Equipment:
                {
                    if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentTypesSignExceedsCaps(1))
                    {
                        HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
                        if (script != null)
                        {
                            script.SetData((int)PublicClass.BAGINFOTYPE.EQUIPMENT);
                        }
                        return true;
                    }
                    break;
                }
            case BAGFULLTYPE.General:
                {
                    if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTypesSignExceedsCaps())
                    {
                        HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
                        if (script != null)
                        {
                            script.SetData((int)PublicClass.BAGINFOTYPE.MILITARYGENERAL);
                        }
                        return true;
                    }
                    break;
                }
            case BAGFULLTYPE.Prop:
                {
                    if (HRLogicBag.GetHRLogicBag().GetBagTypesSignExceedsCaps(1))
                    {
                        HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
                        if (script != null)
                        {
                            script.SetData((int)PublicClass.BAGINFOTYPE.PROP);
                        }
                        return true;
                    }
                    break;
                }
            case BAGFULLTYPE.EquipmentFragment:
                {
                    if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentTypesSignExceedsCaps(2))
                    {
                        HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
                        if (script != null)
                        {
                            script.SetData((int)PublicClass.BAGINFOTYPE.EQUIPMENTFRAGMENT);
                        }
                        return true;
                    }
                    break;
                }
        }
        return false;
    }

    /// <summary>
    /// 背包是否已满 排除type
    /// </summary>
    /// <param name='type'>
    /// Type.
    /// </param>
    public bool JudgeBagIfFullApartType(BAGFULLTYPE type)
    {
        // Checks run in a fixed order and stop at the first full category, so at most one prompt
        // opens: treasure, equipment, equipment fragment, prop, general. The excluded type skips
        // only the treasure, equipment and general checks, so JudgeBagIfFullApartType(Prop) still
        // returns true when the prop bag is full.
        if (type != BAGFULLTYPE.Treasure && HRLogicBag.GetHRLogicBag().GetBagTypesSignExceedsCaps(2))
        {
            HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
            if (script != null)
            {
                script.SetData((int)PublicClass.BAGINFOTYPE.TREASURE);
            }
            return true;
        }

        if (type != BAGFULLTYPE.Equipment && HRLogicEquipment.GetHRLogicEquipment().GetEquipmentTypesSignExceedsCaps(1))
        {
            HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
            if (script != null)
            {
                script.SetData((int)PublicClass.BAGINFOTYPE.EQUIPMENT);
            }
            return true;
        }
        if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentTypesSignExceedsCaps(2))
        {
            HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
            if (script != null)
            {
                script.SetData((int)PublicClass.BAGINFOTYPE.EQUIPMENTFRAGMENT);
            }
            return true;
        }

        if (HRLogicBag.GetHRLogicBag().GetBagTypesSignExceedsCaps(1))
        {
            HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
            if (script != null)
            {
                script.SetData((int)PublicClass.BAGINFOTYPE.PROP);
            }
            return true;
        }
        if (type != BAGFULLTYPE.General && HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTypesSignExceedsCaps())
        {
            HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
            if (script != null)
            {
                script.SetData((int)PublicClass.BAGINFOTYPE.MILITARYGENERAL);
            }
            return true;
        }

        return false;
    }
    /// <summary>
    /// 背包是否已满
    /// </summary>
    public bool JudgeBagIfFullByData()
    {
        // Uses the same order as JudgeBagIfFullApartType with nothing excluded: treasure,
        // equipment, equipment fragment, prop, general. The first full category opens its prompt
        // and returns true.
        if (HRLogicBag.GetHRLogicBag().GetBagTypesSignExceedsCaps(2))
        {
            HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
            if (script != null)
            {
                script.SetData((int)PublicClass.BAGINFOTYPE.TREASURE);
            }
            return true;
        }

        if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentTypesSignExceedsCaps(1))
        {
            HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
            if (script != null)
            {
                script.SetData((int)PublicClass.BAGINFOTYPE.EQUIPMENT);
            }
            return true;
        }
        if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentTypesSignExceedsCaps(2))
        {
            HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
            if (script != null)
            {
                script.SetData((int)PublicClass.BAGINFOTYPE.EQUIPMENTFRAGMENT);
            }
            return true;
        }

        if (HRLogicBag.GetHRLogicBag().GetBagTypesSignExceedsCaps(1))
        {
            HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
            if (script != null)
            {
                script.SetData((int)PublicClass.BAGINFOTYPE.PROP);
            }
            return true;
        }
        if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTypesSignExceedsCaps())
        {
            HRScenePromptBagFull script = (HRScenePromptBagFull)GTSceneManager.GetInstance().ShowScene(typeof(HRScenePromptBagFull), PANELTYPE.PanelBox);
            if (script != null)
            {
                script.SetData((int)PublicClass.BAGINFOTYPE.MILITARYGENERAL);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// 背包是否已满
    /// </summary>
    public bool JudgeBagIfFullByData(int id)
    {
        // Delegates to the parameterless check; the id is not passed on.
        return JudgeBagIfFullByData();
    }

    public bool JudgeBagIfFullByData(List<int> list)
    {
        // Delegates to the parameterless check; the list's contents do not affect the result.
        return JudgeBagIfFullByData();
    }
    #endregion

    #region 场景太阳
    public IEnumerator DelayPlayPanelSunny()
    {
        // Each call loads and creates a new sun panel, and mModelPanelSunny keeps only the newest
        // one. Its depth is the limit plus two, one above the flash panel.
        GTResourceManager.GameObjectHolder holder = new GTResourceManager.GameObjectHolder();
        yield return StartCoroutine(GTResourceManager.CreateUIGameObjectAsync(holder, "Public/PanelSunny.prefab", true, mUIParent, true));
        if (holder != null && holder.obj != null)
        {
            Animation anim = holder.obj.GetComponentInChildren<Animation>();
            if (anim != null)
            {
                anim.Play("OpenSunny");
            }
            UIPanel tempPanel = holder.obj.GetComponent<UIPanel>();
            if (tempPanel != null)
            {
                tempPanel.depth = GTSceneManager.GroupSceneData.MaxDepthLimit + 2;
            }
            mModelPanelSunny = holder.obj;
        }
    }

    public void ClosePanelSunny()
    {
        // Plays the closing clip on the first Animation found under the panel, then destroys the
        // panel 2 s later.
        if (mModelPanelSunny != null)
        {
            Animation anim = mModelPanelSunny.GetComponentInChildren<Animation>();
            if (anim != null)
            {
                anim.Play("StopSunny");
            }
            Destroy(mModelPanelSunny, 2.0f);
        }
    }
    #endregion


    /// <summary>
    /// 显示异灵印章特效
    /// </summary>
    public IEnumerator DelayDisplayHolyGhostEffect(string str, Transform parent)
    {
        yield break;
    }

    public void PlayParticleEffect(GameObject effect, bool play)
    {
        if (effect != null)
        {
            // Inactive children are included, so animations and particle systems under hidden
            // objects are handled too.
            Animation[] animList = effect.GetComponentsInChildren<Animation>(true);
            if (play)
            {
                ParticleSystem[] particleSystems = effect.GetComponentsInChildren<ParticleSystem>(true);
                if (particleSystems != null && particleSystems.Length > 0)
                {
                    for (int i = 0, max = particleSystems.Length; i < max; i++)
                    {
                        ParticleSystem particleView = particleSystems[i];
                        if (particleView != null)
                        {
                            // Clearing removes particles left from an earlier run before the
                            // restart.
                            particleView.Clear();
                        }
                    }
                }
                if (animList != null && animList.Length > 0)
                {
                    for (int i = 0, max = animList.Length; i < max; i++)
                    {
                        Animation animView = animList[i];
                        if (animView != null)
                        {
                            animView.Play(PlayMode.StopAll);
                        }
                    }
                }
                // Turning the object off and on again triggers activation once more, which
                // restarts particle systems set to play on awake; the animations were already
                // restarted above with PlayMode.StopAll.
                effect.SetActive(false);
                effect.SetActive(true);
            }
            else
            {
                if (animList != null && animList.Length > 0)
                {
                    for (int i = 0, max = animList.Length; i < max; i++)
                    {
                        Animation animView = animList[i];
                        if (animView != null)
                        {
                            animView.Stop();
                        }
                    }
                }
                // Stopping halts every animation and hides the object; particle systems are not
                // cleared on this path.
                effect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 根据道具id判断属于那种类型的道具
    /// </summary>
    public int JudgtPropIdType(int propId, bool equipmentDetail = false)
    {
        // The bounds are exclusive: 60001 through 60229, plus ids 99998 and 99999, return 1, while
        // 60230 falls through to 0.
        if (propId > 60000 && propId < 60230)//60000-60229为元宝类型
        {
            return 1;
        }
        else if (propId == 99998 || propId == 99999)
        {
            return 1;
        }
        else if (propId > 10000 && propId < 16000)
        {
            // Ids 10001 through 15999 count as equipment. With equipmentDetail, each band of 100
            // ids gives a finer type; for example, 11050 returns PHIT and 10150 falls back to
            // EQUIPMENT.
            if (equipmentDetail)//装备类型
            {
                if (propId > 10000 && propId < 10100)
                {
                    return (int)PublicClass.PROPTYPE.PDIFENCE;
                }
                if (propId > 11000 && propId < 11100)
                {
                    return (int)PublicClass.PROPTYPE.PHIT;
                }
                if (propId > 12000 && propId < 12100)
                {
                    return (int)PublicClass.PROPTYPE.MDIFENCE;
                }
                if (propId > 13000 && propId < 13100)
                {
                    return (int)PublicClass.PROPTYPE.MHIT;
                }
                if ((propId > 14000 && propId < 14100) || propId == 16000)
                {
                    return (int)PublicClass.PROPTYPE.DART;
                }
                if (propId > 15000 && propId < 15100)
                {
                    return (int)PublicClass.PROPTYPE.TREASURE;
                }
                return (int)PublicClass.PROPTYPE.EQUIPMENT;//装备类型
            }
            return (int)PublicClass.PROPTYPE.EQUIPMENT;//装备类型
        }
        // Every other id, including 10000 and 60000, returns 0.
        return 0;        //未知类型
    }

    #region sdk 充值回调
    private void ReturnGameSDKRechargeByOnlyCallBack(Notification ev)
    {
        // ev.data is cast to a string. Close ends the flow without a message, any other non-empty
        // result is passed on through SendPaymentLogin, and a null or empty result shows the
        // recharge failure text.
        string result = (string)ev.data;
        Debug.Log("HR1-1:" + result);
        if (!string.IsNullOrEmpty(result))
        {
            Debug.Log("HR1-2:==" + result);
            if (result.Equals("Close"))
            {
                Debug.Log("HR1-3:");
            }
            else
            {
                Debug.Log("HR1-4:");
                // The callback name passed here matches the observer name registered in
                // OnRegisterMessage.
                HRLogicVip.GetInstance().SendPaymentLogin(string.Empty, result, "ReturnAPPRechargeByOnlyBack", true);
                Debug.Log(string.Format("HR1-5:={0}", result));
            }
        }
        else
        {
            GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRechargeResultFail"));
            Debug.Log("HR1-6:");
        }
    }

    private void ReturnAPPRechargeByOnlyBack(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        Debug.Log(string.Format("HR1-10:={0}", data.Result.ToString()));

        // Result 0 shows the success text and requests VIP data again through SendInitVip. Result
        // 1 and every other value show the Detail text from the result.
        if (data.Result == 0)
        {
            GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRechargeResultSuccess"));
            HRLogicVip.GetInstance().SendInitVip(string.Empty);
        }
        else if (data.Result == 1)
        {
            GetInstance().AddDisplayWarmingText(data.Detail);
        }
        else
        {
            GetInstance().AddDisplayWarmingText(data.Detail);
        }
    }
    #endregion

    // 背包类型
    public enum BAGFULLTYPE
    {
        /// <summary>
        /// None has no case in JudgeBagIfFullByType, so it returns false there; passed to
        /// JudgeBagIfFullApartType, it excludes nothing.
        /// </summary>
        None = 0,

        Treasure = 1,
        Equipment = 2,
        General = 3,
        Prop = 4,
        EquipmentFragment = 5,
    }
}
