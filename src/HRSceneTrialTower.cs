/*
 * Runs a tower-climbing screen. It reads tower state from HRLogicTrialTower and places a player
 * card and two opponent cards on a scrolling background, choosing positions by whether the floor
 * number is odd or even. It fills those cards from HRXmlTrialTower floor data and routes button
 * clicks to the reward, challenge, reset and sweep flows. Server replies come back through
 * NotificationCenter to the observer names registered in RegisterMessage; each handler re-reads
 * mLogicTrialTowerData and redraws. Confirm-first flows show a prompt, and a prompt reply of 1
 * sends the real request. Layout changes run as chains of TweenPosition finish callbacks, while
 * per-second and per-frame hooks drive the sweep countdown and the texture-loaded check.
 */
using ZalveFen;
using ProtoBuf;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 炼塔
/// </summary>
public class HRSceneTrialTower : GTScene 
{
    #region 属性

    // 是否允许移动标志
    private bool mMoveFinishState = false;

    // 偶数挑战
    private GameObject mChallageEven = null;

    // 奇数挑战
    private GameObject mChallageOdd1 = null;

    // 挑战按钮到Main
    private GameObject mBtnChallageMain = null;

    // 我的卡
    private GameObject mMyCard = null;

    // 背景移动
    private GameObject mMoveBG = null;

    // 标签 胜利条件
    private UILabel mLabelVictoryCondition = null;

    // 标签 奖励银币值
    private UILabel mLabelRewardSilverCoins = null;

    // 标签 奖励魂玉值
    private UILabel mLabelRewardJadeSoulCoins = null;

    // 标签 剩余挑战次数值
    private UILabel mLabelRemainAgainTimes = null;

    // 标签 扫荡
    private UILabel mLabelSweep = null;

    // 标签 扫荡时间
    private UILabel mLabelSweepTime = null;

    // UI精灵 挑战次数1
    private UISprite mSpriteChallageTimes1 = null;

    // UI精灵 挑战次数2
    private UISprite mSpriteChallageTimes2 = null;

    // 动画 我的卡
    private TweenPosition mTPMyCard = null;

    // 动画 背景移动
    private TweenPosition mTPMoveBg = null;

    // 标签 怪物偶数
    private UILabel mLabelMonterEven = null;

    // 标签 怪物奇数
    private UILabel mLabelMonterOdd1 = null;

    // 精灵 怪物背景偶数
    private UISprite mSpriteMonterBgEven = null;

    // 精灵 怪物背景奇数
    private UISprite mSpriteMonterBgOdd1 = null;

    // 精灵 我的卡类型
    private UISprite mSpriteTypeMyCard = null;

    // 精灵 偶数类型
    private UISprite mSpriteTypeEven = null;

    // 精灵 奇数类型
    private UISprite mSpriteTypeOdd1 = null;

    // UI texture 怪物偶数
    private UITexture mTextureMonterEven = null;

    // UI texture 怪物奇数
    private UITexture mTextureMonterOdd1 = null;

    // UI texture 我的卡
    private UITexture mTextureMyCard = null;

    // 精灵 挑战次数1的默认名称
    private string mSpriteChallageTimes1Name = string.Empty;

    // 精灵 挑战次数2的默认名称
    private string mSpriteChallageTimes2Name = string.Empty;

    // 精灵 我的卡精灵
    private UISprite mSpriteMyCard = null;

    // 标签 姓名
    private UILabel mLabelName = null;

    // 扫荡计时标志
    private bool mBoolSweepTimeFlag = false;

    // 炼塔逻辑数据
    private PublicClass.LogicTrialTowerData mLogicTrialTowerData = new PublicClass.LogicTrialTowerData();

    #endregion 属性

    #region 覆盖函数

    public HRSceneTrialTower()
        : base()
    { 
    }

    /// <summary>
    /// 场景的初始化函数
    /// 在该函数当中可以做一些初始化设置
    /// 比如：初始化变量、初始化GameObject、初始化所需数据等等
    /// </summary>
    protected override void OnStart()
    {
        // Shows the waiting overlay and blocks window switching until CheckIsOK finds the card
        // textures loaded and lifts both.
        base.OnStart();

        // 显示等待场景
        HRSceneManager.GetInstance().ShowWaitingScene(true, false);

        // 禁止窗口跳转
        SetAllowOverFlag(false);
    }

    /// <summary>
    /// 场景被删除时出发的函数
    /// 在该函数当中可以做一些删除操作
    /// 比如：停止释放资源的协同程序等
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        // 停止其他的协同程序
        StopAllCoroutines();
    }

    /// <summary>
    /// 场景每帧的刷新函数
    /// </summary>
    protected override void OnUpdate()
    {
        // CheckIsOK runs every frame and keeps re-issuing the overlay-off and allow-switch calls
        // once its conditions hold, so its cost is paid on every frame.
        base.OnUpdate();

        // 检查所有贴图是否已经加载完毕
        CheckIsOK();
    }

    /// <summary>
    /// 场景的每帧调用的最后一个函数
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    /// <summary>
    /// 场景每秒被调用时触发的函数
    /// 在该函数当中可以做一些定时操作
    /// 比如：检测时间间隔等
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();

        // 计算扫荡时间
        if (mBoolSweepTimeFlag.Equals(true))
        {
            // While a sweep is running, the label shows GetRemainSweepTime as formatted time once
            // per second. When the remaining time turns negative, the flag is cleared so later
            // ticks stop updating, and the text is emptied.
            if (mLabelSweepTime != null && HRLogicTrialTower.GetInstance().GetRemainSweepTime >= 0)
            {
                mLabelSweepTime.text = PublicFunction.TransTimeSecondIntToString(HRLogicTrialTower.GetInstance().GetRemainSweepTime);
            }
            else
            {
                mBoolSweepTimeFlag = false;
                mLabelSweepTime.text = string.Empty;
            }
        }

    }

    /// <summary>
    /// 场景按钮点击的回调方法
    /// </summary>
    /// <param name="click">被点击的按钮</param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        // 处理UIButton按钮被点击
        DealClickUIButton(click);
    }

    /// <summary>
    /// 当场景刷新数据时，调用该函数
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();

        // Stops the countdown until fresh data arrives. InitTrialTowerWindowInfo or a sweep reply
        // turns it back on.
        mBoolSweepTimeFlag = false;

        // 重置逻辑数据
        mLogicTrialTowerData = new PublicClass.LogicTrialTowerData();

        // 显示等待场景
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        // 发送获取炼塔逻辑数据
        HRLogicTrialTower.GetInstance().SendLogicGetInitTrialTowerData("ReturnSceneInitTrialTowerData");
    }

    #endregion 覆盖函数

    #region 初始化函数

    /// <summary>
    /// 初始化该场景的prefab路径
    /// 在其中设置mScenePath值即可
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        // The base class loads this prefab, and every lookup path in SearchForGameObject is
        // relative to its root.
        SetScenePath("UI/TrialTower/PanelTrialTower.prefab");
    }

    /// <summary>
    /// 当场景中需要显示数据时，启用该函数，进行赋值
    /// </summary>
    protected override void OnInitMsgData()
    {
        // RegisterMessage runs before the request is sent, so the ReturnSceneInitTrialTowerData
        // reply already has an observer when it arrives.
        base.OnInitMsgData();

        // 注册相关事件
        RegisterMessage();

        // 发送获取炼塔逻辑数据
        HRLogicTrialTower.GetInstance().SendLogicGetInitTrialTowerData("ReturnSceneInitTrialTowerData");
    }

    /// <summary>
    /// 初始化场景
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // All setup depends on mUI. The order is: take a data snapshot, configure the shared main
        // UI, find child objects, resolve the entry type, then lay out the screen.
        if (mUI != null)
        {
            // This scene keeps its own copy of the data. Every reply handler that changes tower
            // state re-reads it from HRLogicTrialTower.
            mLogicTrialTowerData = HRLogicTrialTower.GetInstance().GetLogicTrialTowerDataReadOnly();

            // Sets the shared main-UI frame for this panel: bottom buttons and the black sprite
            // are shown, and chat, mail, arrows, top line, title, scroll bar and side buttons are
            // turned off or cleared.
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(null);
            HRLogicMainUI.GetInstance().SetTopLineState(false);
            HRLogicMainUI.GetInstance().SetTopTitleState(null);
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, string.Empty, null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, string.Empty, null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);

            HRLogicMainUI.GetInstance().ShowPublicScene();

            // 搜索需要的GameObject
            SearchForGameObject();

            // The entry type is read once and then passed back through AssignEnterTrialTowerType
            // with a different argument per case. InitTrialTowerWindowInfo and SetMonterName read
            // the type again afterwards, so this switch must run before them.
            switch(HRLogicTrialTower.GetInstance().GetEnterTrialTowerType())
            {
                case (int)HRLogicTrialTower.TrialTowerType.TTT_Current:
                    {
                        HRLogicTrialTower.GetInstance().AssignEnterTrialTowerType();
                    }
                    break;

                case (int)HRLogicTrialTower.TrialTowerType.TTT_Next:
                    {
                        HRLogicTrialTower.GetInstance().AssignEnterTrialTowerType(true);

                        // 如果上次强攻成功，则计算开启宝箱奖励
                        if (HRLogicTrialTower.GetInstance().GetChallageVictoryFlag.Equals(true))
                        {
                            int floor = HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers();
                            // The box reward list opens only for positive multiples of 5. Floor 10
                            // qualifies (10 % 5 == 0), while floors 0 and 7 do not.
                            if (floor > 0 && floor % 5 == 0)
                            {
                                // The reward list comes from the XML data for that floor, so it
                                // matches what BtnReward shows when the next floor is that same
                                // floor.
                                HRSceneManager.GetInstance().ShowSceneGetRewardList(HRXmlTrialTower.GetInstance().GetListTrialTowerBoxRewardByFloor(floor), string.Empty);
                            }
                        }
                    }
                    break;

                case (int)HRLogicTrialTower.TrialTowerType.TTT_Challenge:
                    {
                        HRLogicTrialTower.GetInstance().AssignEnterTrialTowerType(false);
                    }
                    break;
            }

            // 初始化炼塔信息
            InitTrialTowerWindowInfo();

            //判断扫荡是否完成
            if(HRLogicRole.GetInstance().GetSaveValueByKey("Sweep").Equals("SweepOver"))
            {
                // The saved "Sweep" value is reset to "None" before the notice is shown, so a
                // finished sweep is announced only once across visits.
                HRLogicRole.GetInstance().SetSaveValueByKey("Sweep","None");
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelSweepPrompt9"));
            }

            // 更新炼塔窗口信息
            UpDateTrialTowerWindowInfo();
        }
        else
        {
            if (DebugLogSwitch.Equals(true))
            {
                // Without mUI, no lookups or layout happen. The error is logged only when
                // DebugLogSwitch is on.
                Debug.LogError("mUI is null");
            }
        }
    }

    #endregion 初始化函数

    #region 注册函数

    /// <summary>
    /// 注册相关事件
    /// </summary>
    private void RegisterMessage()
    {
        // Each name matches a handler method below and a callback string passed to
        // HRLogicTrialTower or to a prompt. A reply whose name is not registered here would not
        // reach this scene.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneInitTrialTowerData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneSweepRequestResult");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneCancelSweepRequestResult1");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneCancelSweepRequestResult2");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneResetChallageRequestResult1");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneResetChallageRequestResult2");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneBuyChallageTimesRequestResult1");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneBuyChallageTimesRequestResult2");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneTrialTowerChallengeVerifyResultRequestResult");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnTrialTowerSweepChangeResult");
    }

    /// <summary>
    /// 接受协议：获取炼塔初始化数据（回调）
    /// </summary>
    private void ReturnSceneInitTrialTowerData(Notification ev)
    {
        // 关闭等待场景
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        // Result 0 lets the scene finish its message stage. Any other value opens HRSceneActivity
        // in its place and destroys this scene.
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            SetMsgOverFlag(true);
        }
        else
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivity), PANELTYPE.PanelScene, false, this, true);
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    /// <summary>
    /// 购买挑战次数
    /// </summary>
    private void ReturnSceneBuyChallageTimesRequestResult1(Notification ev)
    {
        // ev.data is the prompt reply as an int. Only 1 sends the purchase request; any other
        // value ends the flow without feedback.
        int result = (int)ev.data;
        if (result == 1)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicTrialTower.GetInstance().SendLogicBuyChallageTimesRequestData("ReturnSceneBuyChallageTimesRequestResult2");
        }
    }

    /// <summary>
    /// 购买挑战次数 回调函数
    /// </summary>
    private void ReturnSceneBuyChallageTimesRequestResult2(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        // On success, the snapshot is re-read so ChallageTimes includes the purchase before the
        // two count sprites are redrawn. On failure nothing changes on screen.
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            mLogicTrialTowerData = HRLogicTrialTower.GetInstance().GetLogicTrialTowerDataReadOnly();

            SetSpritesChallageTimesActive();
        }
    }

    /// <summary>
    /// 重置挑战
    /// </summary>
    private void ReturnSceneResetChallageRequestResult1(Notification ev)
    {
        // Second half of the reset confirmation: a reply of 1 shows the overlay and sends the
        // reset request, whose answer goes to ReturnSceneResetChallageRequestResult2.
        int result = (int)ev.data;
        if (result == 1)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicTrialTower.GetInstance().SendLogicResetSweepRequestData("ReturnSceneResetChallageRequestResult2");
        }
    }

    /// <summary>
    /// 重置挑战 回调函数
    /// </summary>
    private void ReturnSceneResetChallageRequestResult2(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            // After a reset, the challenge button is shown again, the data is re-read, the entry
            // type is reassigned, and the whole window is redrawn from the new current floor.
            mBtnChallageMain.SetActive(true);

            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelResetChallagePrompt2"));

            mLogicTrialTowerData = HRLogicTrialTower.GetInstance().GetLogicTrialTowerDataReadOnly();

            HRLogicTrialTower.GetInstance().AssignEnterTrialTowerType();
            UpDateTrialTowerWindowInfo();
        }
    }

    /// <summary>
    /// 扫荡 回调函数
    /// </summary>
    private void ReturnSceneSweepRequestResult(Notification ev)
    {
        // Reply to the request sent from the HRSceneSweenpRequest dialog. BtnSweep set
        // ReturnSweepRequestFunction to this method's name before opening that dialog.
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            if (DebugLogSwitch.Equals(true))
            {
                Debug.LogError("开始扫荡");
            }

            // Challenging is hidden for the length of the sweep. Cancel and reset show the button
            // again.
            mBtnChallageMain.SetActive(false);

            // 关闭扫荡请求场景
            GTScene scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneSweenpRequest));
            // Closes the sweep dialog that BtnSweep opened, found by its type.
            GTSceneManager.GetInstance().DestoryScene(scene);

            // The notice names the floor after the current one, for example current 4 shows 5. It
            // is built before SetTrialTowerNextLayersAddSelf runs.
            HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UITrialTowerLabelSweepPrompt12"), (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() + 1).ToString()));

            HRLogicTrialTower.GetInstance().SetTrialTowerNextLayersAddSelf();

            mLogicTrialTowerData = HRLogicTrialTower.GetInstance().GetLogicTrialTowerDataReadOnly();

            if (mLabelSweepTime != null)
            {
                // Starts the per-second countdown in OnSecondUpdate and reveals the label's parent
                // group.
                mBoolSweepTimeFlag = true;

                mLabelSweepTime.text = PublicFunction.TransTimeSecondIntToString(HRLogicTrialTower.GetInstance().GetRemainSweepTime);

                mLabelSweepTime.transform.parent.gameObject.SetActive(true);
            }

            if (mLabelSweep == null)
                return ;

            // Clicks are dispatched by GameObject name, so renaming the button's parent makes the
            // next click take the BtnNotSweep branch of DealClickUIButton.
            mLabelSweep.transform.parent.name = "BtnNotSweep";
            mLabelSweep.text = PLocalization.Localize("UITrialTowerLabelBtnNotSweep");
        }
        else
        {
            // On failure, the server's detail text is shown and no button or label changes.
            HRSceneManager.GetInstance().AddDisplayWarmingText(result.Detail);
        }
    }

    /// <summary>
    /// 取消扫荡 中间处理函数
    /// </summary>
    private void ReturnSceneCancelSweepRequestResult1(Notification ev)
    {
        // First half of cancelling a sweep: only a prompt reply of 1 sends the cancel request,
        // answered in ReturnSceneCancelSweepRequestResult2.
        int result = (int)ev.data;
        if (result == 1)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicTrialTower.GetInstance().SendLogicCancelSweepRequestData("ReturnSceneCancelSweepRequestResult2");
        }
    }

    /// <summary>
    /// 取消扫荡 回调函数
    /// </summary>
    private void ReturnSceneCancelSweepRequestResult2(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            // 清除炼塔扫荡完成标志
            HRLogicRole.GetInstance().SetSaveValueByKey("Sweep", "None");

            // If the current floor still equals the floor recorded when the sweep started, no
            // floor was gained, and a different notice is shown than when floors were gained.
            if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() == HRLogicTrialTower.GetInstance().GetSweepStartLayer())
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelSweepPrompt10"));
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelSweepPrompt9"));
            }

            if (mLabelSweepTime != null)
            {
                // Stops the countdown, writes the remaining time once more, then hides the
                // countdown group.
                mBoolSweepTimeFlag = false;

                mLabelSweepTime.text = PublicFunction.TransTimeSecondIntToString(HRLogicTrialTower.GetInstance().GetRemainSweepTime);

                mLabelSweepTime.transform.parent.gameObject.SetActive(false);
            }

            if (mLabelSweep == null)
                return ;

            // The name goes back to BtnSweep so the next click routes to the start-sweep branch
            // again.
            mLabelSweep.transform.parent.name = "BtnSweep";
            mLabelSweep.text = PLocalization.Localize("UITrialTowerLabelBtnSweep");

            mBtnChallageMain.SetActive(true);

            // The entry type is reassigned before the redraw, because UpDateTrialTowerWindowInfo
            // and SetMonterName branch on it.
            HRLogicTrialTower.GetInstance().AssignEnterTrialTowerType();

            // 取消扫荡改变炼塔界面信息
            UpDateTrialTowerWindowInfo();
        }
    }

    /// <summary>
    /// 协议：发送请求通过挑战验证回调
    /// </summary>
    private void ReturnSceneTrialTowerChallengeVerifyResultRequestResult(Notification ev)
    {
        // Only result 0 continues. On success, the same notification that MoveFinishTweenPos can
        // post is sent to open the embattle screen; failures are ignored here.
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            if (DebugLogSwitch.Equals(true))
            {
                Debug.LogError("炼塔挑战验证成功");
            }

            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnDuplicatePassOpenTrialTowerHRSceneEmbattle");
        }
    }

    /// <summary>
    /// 炼塔扫荡状态改变
    /// </summary>
    private void OnTrialTowerSweepChangeResult()
    {
        // Called when the sweep advances a floor. It keeps the countdown running, announces the
        // next floor (current + 1), and starts the card-move animation chain.
        mBoolSweepTimeFlag = true;

        HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UITrialTowerLabelSweepPrompt12"), (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() + 1).ToString()));

        SweepMoveEffect();
    }

    #endregion 注册函数

    #region 动画函数

    /// <summary>
    /// 扫荡动画
    /// </summary>
    private void SweepMoveEffect()
    {
        // The layer is the current floor minus one, and its parity picks one of two zigzag paths.
        // For example, current 3 gives layer 2 (even), so the card moves from (167,-150) to
        // (-175,83). In C#, -1 % 2 is -1, so current 0 matches neither branch, and the tween keeps
        // its previous endpoints.
        int layer = HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers()- 1;

        // The tween is looked up lazily in case SearchForGameObject found none on the card.
        if (mTPMyCard == null)
        {
            mTPMyCard = mMyCard.GetComponent<TweenPosition>();
        }

        if (mTPMyCard != null)
        {
            if (layer % 2 == 0)
            {
                mTPMyCard.from = new Vector3(167.0f, -150.0f, 0.0f);
                mTPMyCard.to = new Vector3(-175.0f, 83.0f, 0.0f);
            }
            else if (layer % 2 == 1)
            {
                mTPMyCard.from = new Vector3(-175.0f, 83.0f, 0.0f);
                mTPMyCard.to = new Vector3(167.0f, 315.0f, 0.0f);
            }

            // ResetToBeginning is needed so a tween that has already played starts again from
            // "from". Its finish hands control to SweepEffectAfter1.
            mTPMyCard.ResetToBeginning();
            mTPMyCard.Play(true);
            mTPMyCard.SetOnFinished(SweepEffectAfter1);
        }
    }

    /// <summary>
    /// TP效果结束函数1
    /// </summary>
    private void SweepEffectAfter1()
    {
        // Unlike SweepMoveEffect, this uses the current floor without the minus one. It moves the
        // even card and the challenge button to the slot above the card's new position, then
        // starts the background scroll.
        int layer = HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers();

        if (layer % 2 == 0)
        {
            mChallageEven.transform.localPosition = new Vector3(-175.0f, 548.0f, 0.0f);
        }
        else if (layer % 2 == 1)
        {
            mChallageEven.transform.localPosition = new Vector3(167.0f, 1013.0f, 0.0f);
        }

        if (layer % 2 == 0)
        {
            mBtnChallageMain.transform.localPosition = new Vector3(-175.0f, 548.0f, 0.0f);
        }
        else if (layer % 2 == 1)
        {
            mBtnChallageMain.transform.localPosition = new Vector3(167.0f, 315.0f, 0.0f);
        }

        SweepEffectAfter2();
    }

    /// <summary>
    /// TP效果结束函数2
    /// </summary>
    private void SweepEffectAfter2()
    {
        // The background tween is added on demand and destroyed in TheSameChange, so each scroll
        // step uses a new component.
        if (mTPMoveBg == null)
        {
            mTPMoveBg = mMoveBG.AddComponent<TweenPosition>();
        }

        if (mTPMoveBg != null)
        {
            // Odd floors scroll from y 0 to -233, and even floors from -233 to -465. Two floors
            // therefore cover about one full background height before positions repeat.
            if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() % 2 == 1)
            {
                mTPMoveBg.from = new Vector3(0.0f, 0.0f, 0.0f);
                mTPMoveBg.to = new Vector3(0.0f, -233.0f, 0.0f);
            }
            else if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() % 2 == 0)
            {
                mTPMoveBg.from = new Vector3(0.0f, -233.0f, 0.0f);
                mTPMoveBg.to = new Vector3(0.0f, -465.0f, 0.0f);
            }

            mTPMoveBg.Play(true);
            mTPMoveBg.SetOnFinished(TheSameChange);
        }
    }

    /// <summary>
    /// 背景移动效果
    /// </summary>
    private void TheSameChange()
    {
        if (mTPMoveBg != null)
        {
            // The tween is removed before the redraw so UpDateTrialTowerWindowInfo can set
            // mMoveBG's position directly, without a leftover tween acting on it.
            UnityEngine.Object.Destroy(mTPMoveBg);
        }

        HRLogicTrialTower.GetInstance().AssignEnterTrialTowerType();

        UpDateTrialTowerWindowInfo();
    }

    /// <summary>
    /// 挑战胜利动画
    /// </summary>
    private void ChallageWinEffect()
    {
        // Same two paths as SweepMoveEffect, but this chain ends in MoveFinishTweenPos and hides
        // the challenge button while the card moves.
        int layer = HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() - 1;

        if (mTPMyCard == null)
        {
            mTPMyCard = mMyCard.GetComponent<TweenPosition>();
        }

        if (mTPMyCard != null)
        {
            if (layer % 2 == 0)
            {
                mTPMyCard.from = new Vector3(167.0f, -150.0f, 0.0f);
                mTPMyCard.to = new Vector3(-175.0f, 83.0f, 0.0f);
            }
            else if (layer % 2 == 1)
            {
                mTPMyCard.from = new Vector3(-175.0f, 83.0f, 0.0f);
                mTPMyCard.to = new Vector3(167.0f, 315.0f, 0.0f);
            }

            mTPMyCard.ResetToBeginning();
            mTPMyCard.Play(true);
            mBtnChallageMain.SetActive(false);
            // Clearing the flag makes MoveFinishTweenPos run the layout branch rather than the
            // branch that posts the embattle notification.
            mMoveFinishState = false;
            mTPMyCard.SetOnFinished(MoveFinishTweenPos);
        }
    }

    /// <summary>
    /// TP 移动结束回调函数
    /// </summary>
    private void MoveFinishTweenPos()
    {
        if (!mMoveFinishState)
        {

            // Parity of the new current floor places the even card one step ahead of the player:
            // odd floors put it at (-175,548), even floors at (167,780).
            int layer = HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers();

            if (layer % 2 == 0)
            {
                mChallageEven.transform.localPosition = new Vector3(167.0f, 780.0f, 0.0f);
            }
            else if (layer % 2 == 1)
            {
                mChallageEven.transform.localPosition = new Vector3(-175.0f, 548.0f, 0.0f);
            }

            // At or past the second-last table entry there is no further floor to preview, so the
            // even card is hidden. For example, with 30 entries, floor 29 or higher hides it.
            if (layer >= HRXmlTrialTower.GetInstance().GetTrialTowerData().Count - 1)
            {
                mChallageEven.SetActive(false);
            }
            else
            {
                PublicClass.XmlTrialTowerData xmlTrialTowerData = new PublicClass.XmlTrialTowerData();
                // In this branch, the even card previews floor current + 2 and the odd card floor
                // current + 1. Missing table rows leave that card's image and label unchanged.
                if (TryGetTrialTowerDataByLayer(HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() + 2, out xmlTrialTowerData).Equals(true))
                {
                    HRSceneManager.GetInstance().SetPublicCardImage(mTextureMonterEven, xmlTrialTowerData.ImageId, 1.5f);
                    HRSceneManager.GetInstance().SetGeneralCardPanel(mSpriteMonterBgEven, xmlTrialTowerData.Quality);
                    mLabelMonterEven.text = "第" + (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() + 2).ToString() + "层";
                }

                if (TryGetTrialTowerDataByLayer(HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() + 1, out xmlTrialTowerData).Equals(true))
                {
                    HRSceneManager.GetInstance().SetPublicCardImage(mTextureMonterOdd1, xmlTrialTowerData.ImageId, 1.5f);
                    HRSceneManager.GetInstance().SetGeneralCardPanel(mSpriteMonterBgOdd1, xmlTrialTowerData.Quality);
                    mLabelMonterOdd1.text = "第" + (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() + 1).ToString() + "层";
                }
            }

            if (layer % 2 == 0)
            {
                mBtnChallageMain.transform.localPosition = new Vector3(-175.0f, 548.0f, 0.0f);
            }
            else if (layer % 2 == 1)
            {
                mBtnChallageMain.transform.localPosition = new Vector3(167.0f, 315.0f, 0.0f);
            }

            // The background scroll runs only after the cards are repositioned. Its finish sets
            // the challenge button state in SetMonerType.
            MoveBgEffect();
        }
        else
        {
            // 退出本界面

            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnDuplicatePassOpenTrialTowerHRSceneEmbattle");
        }
    }

    /// <summary>
    /// 背景移动效果
    /// </summary>
    private void MoveBgEffect()
    {
        // Same add-on-demand tween as SweepEffectAfter2. This copy ends in SetMonerType and does
        // not trigger a full redraw.
        if (mTPMoveBg == null)
        {
            mTPMoveBg = mMoveBG.AddComponent<TweenPosition>();
        }

        if (mTPMoveBg != null)
        {
            // Same scroll ranges as SweepEffectAfter2: odd floors 0 to -233, even floors -233 to
            // -465.
            if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() % 2 == 1)
            {
                mTPMoveBg.from = new Vector3(0.0f, 0.0f, 0.0f);
                mTPMoveBg.to = new Vector3(0.0f, -233.0f, 0.0f);
            }
            else if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() % 2 == 0)
            {
                mTPMoveBg.from = new Vector3(0.0f, -233.0f, 0.0f);
                mTPMoveBg.to = new Vector3(0.0f, -465.0f, 0.0f);
            }

            mTPMoveBg.Play(true);
            mTPMoveBg.SetOnFinished(SetMonerType);
        }
    }

    /// <summary>
    /// 设置怪物状态
    /// </summary>
    private void SetMonerType()
    {
        // A current floor equal to the table count means the last floor has been cleared, so the
        // challenge button stays hidden.
        if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() == HRXmlTrialTower.GetInstance().GetTrialTowerData().Count)
        {
            mBtnChallageMain.SetActive(false);
        }
        else
        {
            mBtnChallageMain.SetActive(true);
        }

        if (mTPMoveBg != null)
        {
            // The tween component is removed so the next animation adds a new one.
            UnityEngine.Object.Destroy(mTPMoveBg);
        }
    }

    #endregion 动画函数

    #region 各种获取方法

    /// <summary>
    /// 通过层数获取炼塔数据
    /// </summary>
    private bool TryGetTrialTowerDataByLayer(int layer, out PublicClass.XmlTrialTowerData data)
    {
        // The out value is always overwritten by the lookup, so callers' pre-built objects are
        // discarded. Only a null lookup result gives false.
        data = HRXmlTrialTower.GetInstance().GetXmlTrialTowerData(layer);
        if (data != null)
        {
            return true;
        }

        return false;
    }

    #endregion 各种获取方法

    #region 不理解

    /// <summary>
    /// 查找游戏物体
    /// </summary>
    private void SearchForGameObject()
    {
        // Every path is relative to the prefab root set in OnInitScenePath. Several results are
        // dereferenced right away, so the prefab hierarchy and these paths must stay in step.
        mTextureMonterEven = PublicFunction.GetComponentByLocalPath<UITexture>(mUI, "PanelShow/MoveBG/AnchorCenter/ChallageEven/TextureMonterEven");
        mTextureMonterOdd1 = PublicFunction.GetComponentByLocalPath<UITexture>(mUI, "PanelShow/MoveBG/AnchorCenter/ChallageOdd1/TextureMonterOdd1");
        mTextureMyCard = PublicFunction.GetComponentByLocalPath<UITexture>(mUI, "PanelShow/MoveBG/AnchorCenter/MyCard/TextureMyCard");
        mLabelName= PublicFunction.GetComponentByLocalPath<UILabel>(mUI , "PanelShow/MoveBG/AnchorCenter/MyCard/LabelName");

        mSpriteChallageTimes1 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelShow/AnchorTop/Group/GroupTop2/SpriteChallageTimes1");
        // The sprite names set in the prefab become the two pip appearances that
        // SetSpritesChallageTimesActive swaps between.
        mSpriteChallageTimes1Name = mSpriteChallageTimes1.spriteName;
        mSpriteChallageTimes2 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelShow/AnchorTop/Group/GroupTop2/SpriteChallageTimes2");
        mSpriteChallageTimes2Name = mSpriteChallageTimes2.spriteName;

        mSpriteMonterBgEven = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelShow/MoveBG/AnchorCenter/ChallageEven/SpriteMonterBgEven");
        mSpriteMonterBgOdd1 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelShow/MoveBG/AnchorCenter/ChallageOdd1/SpriteMonterBgOdd1");
        mSpriteMyCard = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelShow/MoveBG/AnchorCenter/MyCard/SpriteMyCard");
        mSpriteTypeMyCard = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelShow/MoveBG/AnchorCenter/MyCard/SpriteTypeMyCard");
        mSpriteTypeEven = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelShow/MoveBG/AnchorCenter/ChallageEven/SpriteTypeEven");
        mSpriteTypeOdd1 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelShow/MoveBG/AnchorCenter/ChallageOdd1/SpriteTypeOdd1");
        // The card root is taken as the parent of SpriteMyCard rather than looked up by path, so
        // that sprite must stay a direct child of MyCard.
        mMyCard = mSpriteMyCard.transform.parent.gameObject;
        mTPMyCard = mMyCard.GetComponent<TweenPosition>();

        mLabelVictoryCondition = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelShow/AnchorTop/Group/GroupTop2/LabelVictoryCondition");

        mLabelRewardSilverCoins = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelShow/AnchorTop/Group/GroupTop3/LabelRewardSilverCoins");
        mLabelRewardJadeSoulCoins = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelShow/AnchorTop/Group/GroupTop3/LabelRewardJadeSoulCoins");
        mLabelRemainAgainTimes = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelShow/AnchorBottom/BtnReset/LabelRemainAgainTimes");
        mLabelSweep = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelShow/AnchorBottom/BtnSweep/LabelSweep");
        mLabelSweepTime = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelShow/AnchorBottom/GroupLabelCutTime/LabelSweepTime");

        mLabelMonterEven = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelShow/MoveBG/AnchorCenter/ChallageEven/LabelMonterEven");
        // The challenge card roots are the label parents ChallageEven and ChallageOdd1. Moving or
        // hiding them moves or hides the whole card.
        mChallageEven = mLabelMonterEven.gameObject.transform.parent.gameObject;
        mLabelMonterOdd1 = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelShow/MoveBG/AnchorCenter/ChallageOdd1/LabelMonterOdd1");
        mChallageOdd1 = mLabelMonterOdd1.gameObject.transform.parent.gameObject;

        // Two levels above ChallageOdd1 is MoveBG (ChallageOdd1 → AnchorCenter → MoveBG). This is
        // the object the background tweens scroll.
        mMoveBG = mChallageOdd1.transform.parent.parent.gameObject;
        
        mBtnChallageMain = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelShow/MoveBG/AnchorCenter/BtnChallageMain").gameObject;

        PAutoUITexture botton = PublicFunction.GetComponentByLocalPath<PAutoUITexture>(mUI, "PanelShow/TextureBg");
        // Sets the panel's background texture from a path inside this scene.
        botton.InitData("Texture/BackGround/Bg_102.jpg",true);
    }

    /// <summary>
    /// 初始化炼塔信息
    /// </summary>
    private void InitTrialTowerWindowInfo()
    {
        // SweepLayers above 0 is taken as a sweep in progress: the button becomes BtnNotSweep and
        // the countdown shows. A null mLabelSweep returns early and skips everything below,
        // including the name, card and layout.
        if (mLogicTrialTowerData.SweepLayers > 0)
        {
            if (mLabelSweep == null)
                return;

            mLabelSweep.transform.parent.name = "BtnNotSweep";
            mLabelSweep.text = PLocalization.Localize("UITrialTowerLabelBtnNotSweep");

            if (mLabelSweepTime != null)
            {
                mBoolSweepTimeFlag = true;

                mLabelSweepTime.text = PublicFunction.TransTimeSecondIntToString(HRLogicTrialTower.GetInstance().GetRemainSweepTime);

                mLabelSweepTime.transform.parent.gameObject.SetActive(true);
            }
        }
        else
        {
            if (mLabelSweep == null)
                return;

            mLabelSweep.transform.parent.name = "BtnSweep";
            mLabelSweep.text = PLocalization.Localize("UITrialTowerLabelBtnSweep");

            if (mLabelSweepTime != null)
            {
                mBoolSweepTimeFlag = false;

                mLabelSweepTime.text = PublicFunction.TransTimeSecondIntToString(HRLogicTrialTower.GetInstance().GetRemainSweepTime);

                mLabelSweepTime.transform.parent.gameObject.SetActive(false);
            }
        }

        // The player card shows the main role's name.
        if (mLabelName != null)
        {
            mLabelName.text = HRLogicRole.GetInstance().GetMainRoleData().UName;
        }

        if (mTextureMyCard != null)
        {
            // The card image comes from the general returned by GetMilitaryGeneralFormWhereIds(1):
            // the role's sex and that general's star pick the image id, and its quality sets the
            // frame. Camp type 6 is passed as a fixed value.
            PublicClass.MilitaryGeneralData militaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1);

            if (militaryGeneralData != null)
            {
                int iImageId = HRLogicRole.GetInstance().GetRoleCardImageId(HRLogicRole.GetInstance().GetMainRoleData().Sex, militaryGeneralData.Star);
                HRSceneManager.GetInstance().SetPublicCardImage(mTextureMyCard, iImageId, 1.0f);
                HRSceneManager.GetInstance().SetGeneralCardPanel(mSpriteMyCard, militaryGeneralData.Quality);
                HRSceneManager.GetInstance().SetPublicCampType(mSpriteTypeMyCard, 6);
            }
        }

        // When the entry type is not TTT_Current, a fought floor below the current floor plays the
        // win animation. Otherwise, the type is reset and the next floor's pass condition is shown
        // as a notice.
        if (HRLogicTrialTower.GetInstance().GetEnterTrialTowerType() != (int)HRLogicTrialTower.TrialTowerType.TTT_Current) //非当前层
        {
            // 挑战上一层
            if (HRLogicTrialTower.GetInstance().GetChallageLayers() < HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers())
            {
                ChallageWinEffect();
            }
            else
            {
                HRLogicTrialTower.GetInstance().AssignEnterTrialTowerType();

                PublicClass.XmlTrialTowerData temorData = HRXmlTrialTower.GetInstance().GetXmlTrialTowerData(HRLogicTrialTower.GetInstance().GetTrialTowerNextLayers());

                if (temorData != null)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UITrialTowerLabelSweepPrompt11"), GetPassdConditions(temorData.PassCond)));
                }
            }
          
        }

        // For TTT_Next, the pieces are placed one floor behind so the win animation starts from
        // there. For example, current 5 gives 4 (even): background at 0 and card at (167,-150),
        // which matches the "from" point in ChallageWinEffect.
        int oddevenP = HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() - 1;

        if (HRLogicTrialTower.GetInstance().GetEnterTrialTowerType() == (int)HRLogicTrialTower.TrialTowerType.TTT_Next) //挑战上层
        {
            if (oddevenP % 2 == 0)
            {
                mMoveBG.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                mMyCard.transform.localPosition = new Vector3(167.0f, -150.0f, 0.0f);
                mChallageOdd1.transform.localPosition = new Vector3(167.0f, 315.0f, 0.0f);
                mChallageEven.transform.localPosition = new Vector3(-175.0f, 83.0f, 0.0f);
                mBtnChallageMain.transform.localPosition = new Vector3(-175.0f, 83.0f, 0.0f);
            }
            else if (oddevenP % 2 == 1)
            {
                mMoveBG.transform.localPosition = new Vector3(0.0f, -233.0f, 0.0f);
                mMyCard.transform.localPosition = new Vector3(-175.0f, 83.0f, 0.0f);
                mChallageOdd1.transform.localPosition = new Vector3(-175.0f, 548.0f, 0.0f);
                mChallageEven.transform.localPosition = new Vector3(167.0f, 315.0f, 0.0f);
                mBtnChallageMain.transform.localPosition = new Vector3(167.0f, 315.0f, 0.0f);
            }
        }
    }

    /// <summary>
    /// 更新炼塔界面信息
    /// </summary>
    private void UpDateTrialTowerWindowInfo()
    {
        // For TTT_Current, the parity of the current floor itself picks the same two layouts. For
        // example, current 4 (even) places the card at (167,-150) and the challenge button at
        // (-175,83).
        if (HRLogicTrialTower.GetInstance().GetEnterTrialTowerType() == (int)HRLogicTrialTower.TrialTowerType.TTT_Current) //当前层
        {
            if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() % 2 == 0)
            {
                mMoveBG.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                mMyCard.transform.localPosition = new Vector3(167.0f, -150.0f, 0.0f);
                mChallageOdd1.transform.localPosition = new Vector3(167.0f, 315.0f, 0.0f);
                mChallageEven.transform.localPosition = new Vector3(-175.0f, 83.0f, 0.0f);
                mBtnChallageMain.transform.localPosition = new Vector3(-175.0f, 83.0f, 0.0f);
            }
            else if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() % 2 == 1)
            {
                mMoveBG.transform.localPosition = new Vector3(0.0f, -233.0f, 0.0f);
                mMyCard.transform.localPosition = new Vector3(-175.0f, 83.0f, 0.0f);
                mChallageOdd1.transform.localPosition = new Vector3(-175.0f, 548.0f, 0.0f);
                mChallageEven.transform.localPosition = new Vector3(167.0f, 315.0f, 0.0f);
                mBtnChallageMain.transform.localPosition = new Vector3(167.0f, 315.0f, 0.0f);
            }
        }

        PublicClass.XmlTrialTowerData xmlTrialTowerData = new PublicClass.XmlTrialTowerData();
        // The condition and reward labels describe the next floor. If that floor has no table row,
        // for example past the top, they show "------" and "0".
        if (TryGetTrialTowerDataByLayer(HRLogicTrialTower.GetInstance().GetTrialTowerNextLayers(), out xmlTrialTowerData).Equals(true))
        {
            if (mLabelVictoryCondition != null)
            {
                mLabelVictoryCondition.text = GetPassdConditions(xmlTrialTowerData.PassCond);
            }

            if (mLabelRewardSilverCoins != null)
            {
                mLabelRewardSilverCoins.text = xmlTrialTowerData.SliverRew.ToString();
                // The jade label is set under the silver label's null check, so both labels are
                // assumed to exist together.
                mLabelRewardJadeSoulCoins.text = xmlTrialTowerData.JadeSoulRew.ToString();
            }
        }
        else
        {
            if (mLabelVictoryCondition != null)
            {
                mLabelVictoryCondition.text = "------";
            }

            if (mLabelRewardSilverCoins != null)
            {
                mLabelRewardSilverCoins.text = "0";
                mLabelRewardJadeSoulCoins.text = "0";
            }
        }

        // SetMonterName turns the cards back on before hiding any beyond the table. It therefore
        // has to run after the layout above.
        SetMonterName();

        SetSpritesChallageTimesActive();

        if (mLabelRemainAgainTimes != null)
        {
            // The localized format receives RemainResetTimes as its argument.
            mLabelRemainAgainTimes.text = string.Format(PLocalization.Localize("UITrialTowerLabelBtnAgain"), mLogicTrialTowerData.RemainResetTimes.ToString());
        }
    }

    /// <summary>
    /// 检查物体是否可以使用
    /// </summary>
    private void CheckIsOK()
    {
        // Releases the overlay and navigation lock as soon as all three card textures are loaded.
        // On the floor one before the last table entry, the odd card's texture is not needed; on
        // the last floor, no texture is needed.
        if (mTextureMonterOdd1.mainTexture != null && mTextureMonterEven.mainTexture != null && mTextureMyCard.mainTexture != null)
        {
            // 关闭等待场景
            HRSceneManager.GetInstance().ShowWaitingScene(false, false);

            // 允许窗口跳转
            SetAllowOverFlag(true);

        }
        else if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() == (HRXmlTrialTower.GetInstance().GetTrialTowerData().Count - 1))
        {
            if (mTextureMonterEven.mainTexture != null && mTextureMyCard.mainTexture != null)
            {
                // 关闭等待场景
                HRSceneManager.GetInstance().ShowWaitingScene(false, false);

                // 允许窗口跳转
                SetAllowOverFlag(true);
            }
        }
        else if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() == HRXmlTrialTower.GetInstance().GetTrialTowerData().Count)
        {
            // 关闭等待场景
            HRSceneManager.GetInstance().ShowWaitingScene(false, false);

            // 允许窗口跳转
            SetAllowOverFlag(true);
        }
    }

    /// <summary>
    /// 获取通关条件
    /// </summary>
    private string GetPassdConditions(string strKey)
    {
        // The key has the form id_value. The id is looked up for its text, the value is appended,
        // and "%" follows when the id is "2". For example, "2_80" gives the text for "2" plus
        // "80%", and "3" alone gives only the text for "3".
        if (strKey == null)
        {
            return string.Empty;
        }

        string[] temp = strKey.Split(new Char[] { '_' });
        string strPassdConditions = HRXmlTrialTower.GetInstance().GetPassdContentById(temp[0]);
        if (temp.Length >= 2)
        {
            strPassdConditions += temp[1];

            if (temp[0] == "2")
            {
                strPassdConditions += "%";
            }
        }

        return strPassdConditions;
    }

    /// <summary>
    /// 设置挑战次数
    /// </summary>
    private void SetSpritesChallageTimesActive()
    {
        // ChallageTimes sets how many pips show the first appearance: 0 gives none, 1 gives the
        // first, 2 gives both. Any other value leaves the sprites as they are.
        if (mSpriteChallageTimes1 != null && mSpriteChallageTimes1 != null)
        {
            switch (mLogicTrialTowerData.ChallageTimes)
            {
                case 0:
                    {
                        HRSceneManager.GetInstance().SetUISpriteName(mSpriteChallageTimes1, mSpriteChallageTimes2Name);
                        HRSceneManager.GetInstance().SetUISpriteName(mSpriteChallageTimes2, mSpriteChallageTimes2Name);
                    }
                    break;

                case 1:
                    {
                        HRSceneManager.GetInstance().SetUISpriteName(mSpriteChallageTimes1, mSpriteChallageTimes1Name);
                        HRSceneManager.GetInstance().SetUISpriteName(mSpriteChallageTimes2, mSpriteChallageTimes2Name);
                    }
                    break;

                case 2:
                    {
                        HRSceneManager.GetInstance().SetUISpriteName(mSpriteChallageTimes1, mSpriteChallageTimes1Name);
                        HRSceneManager.GetInstance().SetUISpriteName(mSpriteChallageTimes2, mSpriteChallageTimes1Name);
                    }
                    break;
            }
        }
    }
    
    /// <summary>
    /// 设置怪物名称
    /// </summary>
    private void SetMonterName()
    {
        // Both cards are turned on first, and table bounds below may hide them again. TTT_Next
        // numbers the cards from the current floor; otherwise from current + 1. For example,
        // current 3 not in TTT_Next gives 4 and 5.
        mChallageEven.SetActive(true);
        mChallageOdd1.SetActive(true);

        int Even = 0;
        int Odd1 = 0;

        if (HRLogicTrialTower.GetInstance().GetEnterTrialTowerType() == (int)HRLogicTrialTower.TrialTowerType.TTT_Next)
        {
            Even = HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers();
            Odd1 = Even +1;
        }
        else
        {
            Even = HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() + 1;
            Odd1 = Even + 1;
        }

        if (mTextureMonterEven != null && mTextureMonterOdd1 != null)
        {
            PublicClass.XmlTrialTowerData xmlTrialTowerData = new PublicClass.XmlTrialTowerData();
            // An even-card floor past the table count hides that card and also the challenge
            // button, since no floor is left to fight.
            if (Even > HRXmlTrialTower.GetInstance().GetTrialTowerData().Count)
            {
                mChallageEven.SetActive(false);
                mBtnChallageMain.SetActive(false);
            }
            else
            {
                mChallageEven.SetActive(true);
                if (TryGetTrialTowerDataByLayer(Even, out xmlTrialTowerData).Equals(true))
                {
                    HRSceneManager.GetInstance().SetPublicCardImage(mTextureMonterEven, xmlTrialTowerData.ImageId, 1.5f);
                    HRSceneManager.GetInstance().SetPublicCampType(mSpriteTypeEven, xmlTrialTowerData.Camp);
                    HRSceneManager.GetInstance().SetGeneralCardPanel(mSpriteMonterBgEven, xmlTrialTowerData.Quality);
                }
            }

            // Only the odd card is hidden here. The challenge button stays as set by the even-card
            // check.
            if (Odd1 > HRXmlTrialTower.GetInstance().GetTrialTowerData().Count)
            {
                mChallageOdd1.SetActive(false);
            }
            else
            {
                mChallageOdd1.SetActive(true);
                if (TryGetTrialTowerDataByLayer(Odd1, out xmlTrialTowerData).Equals(true))
                {
                    HRSceneManager.GetInstance().SetPublicCardImage(mTextureMonterOdd1, xmlTrialTowerData.ImageId, 1.5f);
                    HRSceneManager.GetInstance().SetPublicCampType(mSpriteTypeOdd1, xmlTrialTowerData.Camp);
                    HRSceneManager.GetInstance().SetGeneralCardPanel(mSpriteMonterBgOdd1, xmlTrialTowerData.Quality);
                }
            }
        }

        // The floor labels are written even when their card is hidden, so they may show floors
        // past the table.
        if (mLabelMonterEven != null)
        {
            mLabelMonterEven.text = "第" + Even.ToString() + "层";
        }
        if (mLabelMonterOdd1 != null)
        {
            mLabelMonterOdd1.text = "第" + Odd1.ToString() + "层";
        }
    }

    /// <summary>
    /// 处理点击界面上的UI按钮
    /// 用于导航，开启其他界面
    /// </summary>
    private void DealClickUIButton(GameObject btn)
    {
        // Dispatch compares the clicked GameObject's name. The sweep button's name is changed at
        // runtime, so one object can reach either the BtnSweep or the BtnNotSweep branch.
        if (btn.name.Equals("BtnTreasurePreview"))   //宝箱预览
        {
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneClimbTowerReward1), null, PANELTYPE.PanelBox);
        }
        else if (btn.name.Equals("BtnRanking"))    //排名
        {
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneTrialTowerRankingList), null, PANELTYPE.PanelBox);
        }
        else if (btn.name.Equals("BtnReward"))    //礼包
        {
            // Shows the box rewards for the next floor, the same list OnInitSceneData opens on
            // multiples of 5.
            HRSceneManager.GetInstance().ShowSceneGetRewardList(HRXmlTrialTower.GetInstance().GetListTrialTowerBoxRewardByFloor(HRLogicTrialTower.GetInstance().GetTrialTowerNextLayers()), string.Empty);
        }
        else if (btn.name.Equals("BtnChallage"))    //挑战
        {
            // 只有在扫荡时间内禁止
            // 如果未在扫荡，如果今日免费次数用完，则直接购买挑战次数
            if (mBoolSweepTimeFlag.Equals(true))
            {
                // A running sweep blocks challenges before the remaining counts are checked.
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelChallageWhenSweepPrompt"));
            }
            else if (mLogicTrialTowerData.ChallageTimes < 1)
            {
                // With no challenges left, the prompt offers to buy one at (BuyTimes + 1) * 10.
                // For example, BuyTimes 2 gives 30. The prompt reply goes to
                // ReturnSceneBuyChallageTimesRequestResult1.
                HRSceneManager.GetInstance().ShowScenePromptText(string.Format(PLocalization.Localize("UITrialTowerLabelBuyChallageTimesPrompt"), ((mLogicTrialTowerData.BuyTimes + 1) * 10).ToString()), "ReturnSceneBuyChallageTimesRequestResult1");
            }
            else
            {
                // JudgeBagIfFullByData returning true stops the challenge here before any request
                // is sent.
                if (HRSceneManager.GetInstance().JudgeBagIfFullByData() == true)
                {
                    return;
                }
                // The challenged floor is recorded before verification. On return,
                // InitTrialTowerWindowInfo compares it with the current floor to decide whether to
                // play the win animation.
                HRLogicTrialTower.GetInstance().SetChallageLayers(HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers());
                HRLogicTrialTower.GetInstance().SendLogicChallengeVerifyRequestData("ReturnSceneTrialTowerChallengeVerifyResultRequestResult");
            }
        }
        else if (btn.name.Equals("BtnReset"))    //重置
        {
            // Reset checks run in this order: sweep in progress, no resets left, then current
            // floor below 1. Any of them only shows a notice.
            if (mBoolSweepTimeFlag.Equals(true))
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelResetChallagePrompt1"));
            }
            else if (mLogicTrialTowerData.RemainResetTimes < 1)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelChallageFreeTimesPrompt"));
            }
            else if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() < 1)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelResetChallagePrompt3"));
            }
            else if (mBoolSweepTimeFlag.Equals(false))
            {
                HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UITrialTowerLabelResetChallagePrompt0"), "ReturnSceneResetChallageRequestResult1");
            }
        }
        else if (btn.name.Equals("BtnSweep"))    //扫荡
        {
            // A sweep needs at least one recorded highest floor and a next floor no higher than
            // it. For example, with highest 10, current 9 can sweep (9 + 1 <= 10) but current 10
            // cannot.
            if(mLogicTrialTowerData.HighestLayers < 1)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelSweepPrompt7"));
            }
            else if (HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers() + 1 > mLogicTrialTowerData.HighestLayers)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UITrialTowerLabelSweepPrompt6"));
            }
            else
            {
                //纪录扫荡起始层数
                int layer = HRLogicTrialTower.GetInstance().GetTrialTowerCurrentLayers();
                // The start floor is saved so ReturnSceneCancelSweepRequestResult2 can tell
                // whether any floor was gained.
                HRLogicTrialTower.GetInstance().SetSweepStartLayer(layer);
                HRLogicTrialTower.GetInstance().ReturnSweepRequestFunction = "ReturnSceneSweepRequestResult";
                GTSceneManager.GetInstance().ShowScene(typeof(HRSceneSweenpRequest), null, PANELTYPE.PanelBox);
            }
        }
        else if (btn.name.Equals("BtnNotSweep"))    //结束扫荡
        {
            // Ending a sweep always asks for confirmation first. The reply goes to
            // ReturnSceneCancelSweepRequestResult1.
            HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UITrialTowerLabelSweepPrompt8"), "ReturnSceneCancelSweepRequestResult1");
        }
        else if (btn.name.Equals("BtnChangeArray"))    //调整阵容
        {
            // The entry type is reassigned before opening the embattle screen, which is given this
            // scene's type and the notification name
            // ReturnDuplicatePassOpenTrialTowerHRSceneEmbattle.
            HRLogicTrialTower.GetInstance().AssignEnterTrialTowerType();
            HRLogicArray.GetInstance().OpenHRSceneEmbattle(false, typeof(HRSceneTrialTower), "ReturnDuplicatePassOpenTrialTowerHRSceneEmbattle", true);
        }
    }

    #endregion 不理解
}
