/*
 * Drives the login sequence behind the login background: network check, optional activation-code
 * check, platform SDK initialisation, version check, resource check, choice of login type, account
 * login and server list. Each step sends a request or shows a prompt that names a notification,
 * and the handler registered under that name picks the next step, so the chain advances only
 * through these callbacks. A failed network check or a -100 result shows a prompt whose reply
 * reruns the network check after one second. The update type is kept between the version check and
 * the update-prompt clicks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// 登陆bg场景
/// </summary>
public class HRSceneLoginBg : GTScene
{
    /// <summary>
    /// 清除账号
    /// </summary>
    public bool ClearAccountFlag = false;

    /// <summary>
    /// 当前更新类型
    /// </summary>
    PublicClass.LOGINUPDATETYPE mCurrentUpdateType;

    /// <summary>
    /// First自动登陆标记
    /// </summary>
    static bool mFirstAutoLoginFlag = true;

    /**************************************************************************/
    //protected override
    /// <summary>
    /// 开始
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        StopAllCoroutines();
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Polled every frame, so a ClearAccountFlag set from outside is acted on during the next
        // update.
        UpdateData();
    }

    /// <summary>
    /// 延迟更新
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    /// <summary>
    /// One秒更新
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    /// <summary>
    /// 点击UI按钮
    /// </summary>
    /// <param name="click"></param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    /// <summary>
    /// 初始化场景PATH
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        // The game type checks come before the platform check, so either of the first two game
        // types gets its own prefab even on the iOS app platform; only other types on that
        // platform use PanelLoginBg2.
        if (GTSdkInformation.GetInstance().GetGameType() == PublicClass.PUBLICGAMETYPE.FangKaiNaYaoJing)
        {
            SetScenePath("UI/Login/PanelLoginBg3.prefab");
        }
        else if (GTSdkInformation.GetInstance().GetGameType() == PublicClass.PUBLICGAMETYPE.MagicTitan)
        {
            SetScenePath("UI/Login/PanelLoginBg0.prefab");
        }
        else if(GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_APP)
        {
            SetScenePath("UI/Login/PanelLoginBg2.prefab");
        }
        else
        {
            SetScenePath("UI/Login/PanelLoginBg.prefab");
        }
    }

    /// <summary>
    /// 初始化消息数据
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        RegisterMessage();
        // The message stage is marked finished in DelayLoadPublicAsset, only after the waiting
        // panel's setup coroutine has ended.
        StartCoroutine(DelayLoadPublicAsset());
    }

    /// <summary>
    /// 初始化场景数据
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            InitData(mUI);
        }
    }

    /***************************************************************/
    /// <summary>
    /// 注册消息
    /// </summary>
    void RegisterMessage()
    {
        // Each name matches a handler method in this class, and the same names are passed with
        // requests so that replies return here. The verification name is also posted by the
        // activation-code box after a successful entry.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginBgCheckActiveCodeVerificationBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginBgCheckResourceUpdateBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginBgCheckVersionUpdateBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginBgVersionUpdateClickBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginBgGetServerListBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginBgLoginAccountBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginBgLoginTypeBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginBgNetworkPromptBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneLoginBgSDKInitCallBack");
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    void UpdateData()
    {
        // The flag is public and set elsewhere; the stored account and password are cleared once
        // and the flag is reset, so they are not cleared again on later frames.
        if (ClearAccountFlag)
        {
            ClearAccountFlag = false;

            HRLogicLogin.GetInstance().ClearCurrentAccount();
            HRLogicLogin.GetInstance().ClearCurrentPassword();
        }
    }

    /// <summary>
    /// 关闭自动登陆
    /// </summary>
    public void CloseAutoLogin()
    {
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="go"></param>
    void InitData(GameObject go)
    {
        if (go != null)
        {
            // The anti-addiction sprite is only ever switched on here, never off, so its hidden
            // state comes from the prefab.
            if (HRServerManager.GetInstance().SwitchAntiAddiction == true)
            {
                Transform authentication = PublicFunction.GetComponentByLocalPath<Transform>(go, "GroupLogo/AnchorTopRight/SpriteAntiAddiction");
                if (authentication != null)
                {
                    authentication.gameObject.SetActive(true);
                }
            }

            // 版本号
            UILabel labelVersion = PublicFunction.GetComponentByLocalPath<UILabel>(go, "GroupLogo/AnchorBottomRight/LabelVersion");
            if (labelVersion != null)
            {
                labelVersion.text = string.Format("V{0}", GTSdkInformation.GetInstance().GetGameVersionInformation());
            }

            // The login sequence starts here, after the version label has been set.
            StartCoroutine(DelayInitData());
        }

        // Login music plays even when the panel object is null.
        HRMusicManager.GetInstance().PlayMusic(MUSICTYPE.Login);
    }

    /// <summary>
    /// 延迟加载公共Asset
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayLoadPublicAsset()
    {
        yield return StartCoroutine(HRSceneManager.GetInstance().DelayInitModelPanelWaiting());
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 延迟初始化数据
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayInitData()
    {
        // The flash panel closes and the waiting panel shows first. The warning panel setup, the
        // network check after a 0.5-second wait, and the FPS setup then run one after another. The
        // FPS step starts as soon as DelayCheckNetwork returns, not when the callback chain it
        // began has finished.
        HRSceneManager.GetInstance().ClosePanelFlash(true, 0.1f);

        HRSceneManager.GetInstance().ShowWaitingScene(true);

        // 初始化警告Model界面
        yield return StartCoroutine(HRSceneManager.GetInstance().DelayInitModelPanelWarming());
        if (DebugLogSwitch)
        {
            Debug.Log("DelayInitData2=" + Time.time);
        }

        // 延迟检查网络(这里多加0.5秒的时间是防止资源更新窗口刚关闭，就打开界面的连接问题)
        yield return StartCoroutine(DelayCheckNetwork(0.5f));

        // 初始化FPS数据
        yield return StartCoroutine(HRSceneManager.GetInstance().InitFPSData());
    }

    /// <summary>
    /// 延迟检查网络
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator DelayCheckNetwork(float time)
    {
        // The waiting panel is shown here again because the network prompt handler also starts
        // this coroutine on its own.
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        if (DebugLogSwitch)
        {
            Debug.Log("DelayCheckNetwork1=" + Time.time);
        }

        // 等待检查网络是否成功
        yield return new WaitForSeconds(time);

        // The network state is read only once after the wait; any further attempt comes through
        // the prompt's reply handler.
        bool result = GTSdkInformation.GetInstance().GetNetWorkState();

        if (DebugLogSwitch)
        {
            Debug.Log("DelayCheckNetwork2=" + result + "/" + Time.time);
        }

        // 如果断网,那么检查激活码也无需要做了，远端下载资源，也不会继续
        if (result == false)
        {
            // Offline: hides waiting, shows a prompt whose reply restarts this check after one
            // second, and posts a request to clear server data.
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            HRSceneManager.GetInstance().ShowSceneLimitLoginPromptText(PLocalization.Localize("UIPublicPromptLabelNetworkError"), "ReturnSceneLoginBgNetworkPromptBack");

            // 清除ServerData数据
            NotificationCenter.DefaultCenter().PostNotification(this, "CloseAndClearServerData");
        }
        else
        {
            // 如果开启了激活码校验，那么检查激活码，否则直接登陆
            if (HRServerManager.GetInstance().mSetActiveCode == true)
            {
                // With activation codes switched on, the code check runs first and its success
                // handler calls InitLoginData; otherwise login starts directly.
                InitCheckActiveCodeData();
            }
            else
            {
                InitLoginData();
            }
        }
    }

    /// <summary>
    /// 返回场景登陆背景网络提示 的回调
    /// </summary>
    /// <param name="ev"></param>
    void ReturnSceneLoginBgNetworkPromptBack(Notification ev)
    {
        // Retries the network check with a one-second wait, instead of the 0.5 seconds used at
        // first start.
        StartCoroutine(DelayCheckNetwork(1));
    }

    /// <summary>
    /// 初始化检查激活码数据
    /// </summary>
    void InitCheckActiveCodeData()
    {
        // 从本地读取数据
        string gameActiveCode = HRLogicLogin.GetInstance().GetCurrentGameActiveCode();

        // An empty or missing stored code hides waiting and opens the entry box; a stored code is
        // checked with the server again in the verification state.
        if (string.IsNullOrEmpty(gameActiveCode))
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            // 激活码为空就是需要玩家输入了
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginActiveCode), PANELTYPE.PanelBox);
        }
        else
        {
            // 再验证一次激活码是否正确
            HRLogicLogin.GetInstance().SendCheckGameActiveCode(gameActiveCode, PublicClass.LOGINACTIVECODESTATE.Verification,
                "ReturnSceneLoginBgCheckActiveCodeVerificationBack");
        }
    }

    /// <summary>
    /// 返回场景登陆背景检视激活码校验 的回调
    /// </summary>
    /// <param name="ev"></param>
    void ReturnSceneLoginBgCheckActiveCodeVerificationBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        // Result 0 shows waiting and continues to login, -100 is treated as a network failure with
        // the retry prompt, and any other result opens the code entry box.
        if (resultData.Result == 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);

            InitLoginData();
        }
        else if (resultData.Result == -100)
        {
            // 网络状态不好
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            HRSceneManager.GetInstance().ShowSceneLimitLoginPromptText(PLocalization.Localize("UIPublicPromptLabelNetworkError"), "ReturnSceneLoginBgNetworkPromptBack");

            // 清除ServerData数据
            NotificationCenter.DefaultCenter().PostNotification(this, "CloseAndClearServerData");

        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginActiveCode), PANELTYPE.PanelBox);
        }
    }

    /// <summary>
    /// 初始化登陆数据
    /// </summary>
    void InitLoginData()
    {
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);

        // 1是显示Ad，0是不显示Ad
        int loginResult = 0;
        // The init callback name is set before Init is called, so the SDK's reply can reach
        // ReturnSceneLoginBgSDKInitCallBack.
        GTSdkInformation.GetInstance().SetCallBackInitFunctionName("ReturnSceneLoginBgSDKInitCallBack");
        // The account's ad flag decides the argument: 1 when ads may be shown, 0 otherwise.
        if (HRLogicLogin.GetInstance().GetCurrentAccountAllowShowAdFlag() == true)
        {
            loginResult = GTSdkInformation.GetInstance().Init(1);
        }
        else
        {
            loginResult = GTSdkInformation.GetInstance().Init(0);
        }

        LogManager.Log(this, string.Format("InitLoginData={0}", loginResult));

        // When Init returns 1, SDK login is marked and this method stops; the flow resumes only
        // through the SDK init callback. Any other value marks own-account login and goes straight
        // to the version check.
        if (loginResult == 1)
        {
            // 使用SDK登陆
            HRLogicLogin.GetInstance().SetCurrentLoginByOtherType(true);
        }
        else
        {
            HRLogicLogin.GetInstance().SetCurrentLoginByOtherType(false);

            InitCheckUpdateData();
        }
    }

    /// <summary>
    /// 返回场景登陆背景SDK初始化 的回调
    /// </summary>
    /// <param name="ev"></param>
    void ReturnSceneLoginBgSDKInitCallBack(Notification ev)
    {
        string result = (string)ev.data;

        // Any non-empty string counts as success and moves on to the version check. Null or empty
        // hides waiting and shows a warning, and the flow stops there with no retry prompt.
        if (string.IsNullOrEmpty(result) == false)
        {
            InitCheckUpdateData();
        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UILoginWarmingSDKInitFail"));
        }
    }

    /// <summary>
    /// 初始化检查更新数据
    /// </summary>
    void InitCheckUpdateData()
    {
        HRLogicLogin.GetInstance().SendCheckVersionUpdate("ReturnSceneLoginBgCheckVersionUpdateBack");
    }

    /// <summary>
    /// 返回场景登陆背景检查版本更新 的回调
    /// </summary>
    /// <param name="ev"></param>
    void ReturnSceneLoginBgCheckVersionUpdateBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Stored so the click handler can show the update prompt again with the same type.
            mCurrentUpdateType = HRLogicLogin.GetInstance().GetCurrentUpdateType();

            // None skips the prompt and checks resources directly; any other update type hides
            // waiting, shows the prompt and waits for a click.
            if (mCurrentUpdateType == PublicClass.LOGINUPDATETYPE.None)
            {
                HRLogicLogin.GetInstance().SendCheckResourceUpdate("ReturnSceneLoginBgCheckResourceUpdateBack");
            }
            else
            {
                HRSceneManager.GetInstance().ShowWaitingScene(false);

                HRSceneManager.GetInstance().ShowSceneVersionUpdatePrompt(mCurrentUpdateType, "ReturnSceneLoginBgVersionUpdateClickBack");
            }
        }
        else if (resultData.Result == -100)
        {
            // 网络状态不好
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            HRSceneManager.GetInstance().ShowSceneLimitLoginPromptText(PLocalization.Localize("UIPublicPromptLabelNetworkError"), "ReturnSceneLoginBgNetworkPromptBack");

            // 清除ServerData数据
            NotificationCenter.DefaultCenter().PostNotification(this, "CloseAndClearServerData");
        }
        else
        {
            // 版本控制返回错误
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            // Other errors show the server's Detail text both as a warning and in a prompt wired
            // to the network retry, so replying reruns the network check and the whole sequence
            // after it.
            HRSceneManager.GetInstance().AddDisplayWarmingText(resultData.Detail);

            HRSceneManager.GetInstance().ShowSceneLimitLoginPromptText(resultData.Detail, "ReturnSceneLoginBgNetworkPromptBack");
        }
    }

    /// <summary>
    /// 返回场景登陆背景版本更新按钮点击 的回调
    /// </summary>
    /// <param name="ev"></param>
    void ReturnSceneLoginBgVersionUpdateClickBack(Notification ev)
    {
        int clickType = (int)ev.data;

        // Click 1 opens the update URL and shows the prompt again, keeping the player on it; 3
        // only shows it again. Any other value shows waiting and continues to the resource check.
        if (clickType == 1)
        {
            string browseURL = HRLogicLogin.GetInstance().GetCurrentUpdateURL();

            Application.OpenURL(browseURL);

            HRSceneManager.GetInstance().ShowSceneVersionUpdatePrompt(mCurrentUpdateType, "ReturnSceneLoginBgVersionUpdateClickBack");
        }
        else if (clickType == 3)
        {
            HRSceneManager.GetInstance().ShowSceneVersionUpdatePrompt(mCurrentUpdateType, "ReturnSceneLoginBgVersionUpdateClickBack");
        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);

            HRLogicLogin.GetInstance().SendCheckResourceUpdate("ReturnSceneLoginBgCheckResourceUpdateBack");
        }
    }

    /// <summary>
    /// 返回场景登陆背景检查资源更新 的回调
    /// </summary>
    /// <param name="ev"></param>
    void ReturnSceneLoginBgCheckResourceUpdateBack(Notification ev)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("ReturnSceneLoginBgCheckResourceUpdateBack=" + Time.time);
        }

        // The reply payload is not read; the flow continues to the login type whatever the
        // resource check returned.
        InitCheckLoginType();
    }

    /// <summary>
    /// 初始化检查登陆类型
    /// </summary>
    void InitCheckLoginType()
    {
        // XML loading runs as its own coroutine and is not waited for; the login type check goes
        // on in the same frame.
        StartCoroutine(HRLogicLogin.GetInstance().DelayInitXmlDataLoadingStart());

        bool loginByOtherType = HRLogicLogin.GetInstance().GetCurrentLoginByOtherType();

        LogManager.Log(this, string.Format("InitCheckLoginType/loginByOtherType={0}", loginByOtherType));

        // 如果不是SDK登陆，那么直接自己登陆
        if (loginByOtherType == false)
        {
            // Own-account login posts code 3 to the login-type handler, which that handler treats
            // as neither failure (1) nor cancel (2).
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnSceneLoginBgLoginTypeBack", 3);
        }
        else
        {
            // 显示LoginMain界面,这里会让MainBg界面等待,黑屏等待
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginMain), PANELTYPE.PanelBox);

            // 打开SDK登陆界面
            GTSdkInformation.GetInstance().SetCallBackLoginFunctionName("ReturnSceneLoginBgLoginTypeBack");
            GTSdkInformation.GetInstance().SetCallBackLoginOutFunctionName("LoginOutAccountCallBack");

            HRLogicLogin.GetInstance().OpenSceneAccountLogin();
        }
    }

    /// <summary>
    /// 返回场景登陆背景登陆类型 的回调
    /// </summary>
    /// <param name="ev"></param>
    void ReturnSceneLoginBgLoginTypeBack(Notification ev)
    {
        int result = (int)ev.data;

        // The payload must be a boxed int, or the unboxing cast throws. Codes 1 (SDK login failed)
        // and 2 (cancelled) clear the server-list and login-success flags, and only 1 shows a
        // warning; any other code goes on to log in.
        if (result == 1)
        {
            // 进行登陆SDK回掉失败,这里将数据清除
            HRLogicLogin.GetInstance().ClearServerListInitOverFlag();
            HRLogicLogin.GetInstance().ClearAccountLoginSuccessFlag();

            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UILoginWarmingSDKLoginFail"));
        }
        else if (result == 2)
        {
            // 点击取消登陆按钮,那么这里将数据清除
            HRLogicLogin.GetInstance().ClearServerListInitOverFlag();
            HRLogicLogin.GetInstance().ClearAccountLoginSuccessFlag();

        }
        else
        {
            bool loginByOtherType = HRLogicLogin.GetInstance().GetCurrentLoginByOtherType();

            LogManager.Log(this, string.Format("ReturnSceneLoginBgLoginTypeBack={0}", loginByOtherType));

            if (loginByOtherType == true)
            {
                // SDK login sends the account reported by the SDK together with a fixed password
                // string.
                string currentAccount = GTSdkInformation.GetInstance().GetAccount();
                string currentPassword = "1111111111";

                LogManager.Log(this, string.Format("ReturnSceneLoginBgLoginTypeBack/SDK={0}", currentAccount));

                HRLogicLogin.GetInstance().SendAccountLogin(currentAccount, currentPassword, "ReturnSceneLoginBgLoginAccountBack");
            }
            else
            {
                string currentAccount = HRLogicLogin.GetInstance().GetCurrentAccount();
                string currentPassword = HRLogicLogin.GetInstance().GetCurrentPassword();

                // A missing saved account or password opens the account login screen instead of
                // sending a login.
                if (string.IsNullOrEmpty(currentAccount) == true || string.IsNullOrEmpty(currentPassword) == true)
                {
                    HRLogicLogin.GetInstance().OpenSceneAccountLogin();
                }
                else
                {
                    // The flag is static, so it outlives this scene instance: only the first reply
                    // in the process that finds saved credentials logs in automatically. Any later
                    // one opens the account login screen.
                    if (mFirstAutoLoginFlag == true)
                    {
                        mFirstAutoLoginFlag = false;

                        // 显示LoginMain界面,这里会让MainBg界面等待,黑屏等待
                        GTSceneManager.GetInstance().ShowScene(typeof(HRSceneLoginMain), PANELTYPE.PanelBox);

                        HRLogicLogin.GetInstance().SendAccountLogin(currentAccount, currentPassword, "ReturnSceneLoginBgLoginAccountBack");
                    }
                    else
                    {
                        HRLogicLogin.GetInstance().OpenSceneAccountLogin();
                    }
                }
            }
        }
    }

    /// <summary>
    /// 返回场景登陆背景登陆账号 的回调
    /// </summary>
    /// <param name="ev"></param>
    void ReturnSceneLoginBgLoginAccountBack(Notification ev)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("ReturnSceneLoginBgLoginAccountBack=" + Time.time);
        }

        // A null payload falls through to the last branch and opens the account login screen.
        ResultData resultData = (ResultData)ev.data;

        // 登陆成功了,那么发送服务器列表数据
        if (resultData != null && resultData.Result == 0)
        {
            // Login succeeded, so the full server list is requested next, and the waiting panel
            // stays up until that reply arrives.
            HRLogicLogin.GetInstance().SendGetServerListAllData("ReturnSceneLoginBgGetServerListBack");
        }
        else if (resultData != null && resultData.Result == -100)
        {
            // 网络状态不好
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            HRSceneManager.GetInstance().ShowSceneLimitLoginPromptText(PLocalization.Localize("UIPublicPromptLabelNetworkError"), "ReturnSceneLoginBgNetworkPromptBack");

            // 清除ServerData数据
            NotificationCenter.DefaultCenter().PostNotification(this, "CloseAndClearServerData");
        }
        else
        {
            // 登陆服务器失败，那么打开账号界面
            HRLogicLogin.GetInstance().OpenSceneAccountLogin();
        }
    }

    /// <summary>
    /// 返回场景登陆背景获取服务器列表 的回调
    /// </summary>
    /// <param name="ev"></param>
    void ReturnSceneLoginBgGetServerListBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        // Success hides waiting and asks the LoginMain panel to refresh, which ends the chain;
        // failure opens the account login screen.
        if (resultData != null && resultData.Result == 0)
        {
            //隐藏waiting界面
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            // 刷新LoginMain界面
            NotificationCenter.DefaultCenter().PostNotification(this, "RefreshSceneLoginMainData");
        }
        else
        {
            // 登陆服务器失败，那么打开账号界面
            HRLogicLogin.GetInstance().OpenSceneAccountLogin();
        }
    }
}
