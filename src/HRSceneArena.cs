/*
 * Runs the arena panel. It asks the server for arena data when the scene path is set, finds labels
 * and buttons by object name once the UI exists, and fills a recycled scrolling list of players
 * through UpdateItem. The opponent tab and the leaderboard tab share one list: mArenaInfoList
 * points at whichever player list is shown, and mIsArena picks the row layout. Server replies
 * arrive as notifications whose names match the handler methods registered in RegisterMessage. The
 * scene may finish, and the waiting screen is hidden, only after ArenaInitOver is set, either by
 * the init reply or by drawing row 0. Click handlers read the IDs they act on from the parent
 * object's name, which is why UpdateItem renames each row to its player ID.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 竞技场系列
/// </summary>
public class HRSceneArena : GTScene
{
    /// <summary>
    /// 竞技场一切就绪
    /// </summary>
    public bool ArenaAllowOver = false;
    /// <summary>
    /// Set when the init reply arrives or when row 0 is drawn. WhenArenaAllowOver does nothing
    /// until this is true.
    /// </summary>
    public bool ArenaInitOver = false;

    /// <summary>
    /// 玩家排名
    /// </summary>
    private UILabel mLabelRankingNum;

    /// <summary>
    /// 玩家声望
    /// </summary>
    private UILabel mLabelPrestigeNum;

    /// <summary>
    /// 挑战时间
    /// </summary>
    private UILabel mLabelTime;

    /// <summary>
    /// 自己倒计时
    /// </summary>
    private UILabel mLabelCountdown;

    /// <summary>
    /// 给你银两
    /// </summary>
    private UILabel mLabelED;

    /// <summary>
    /// 竞技场个人布阵按钮
    /// </summary>
    private GameObject mBtnArraySelf;

    /// <summary>
    /// Passed together with mItem when OpenFromOther clears the row container, so both are named to
    /// DestoryTargeAllChildren.
    /// </summary>
    private GameObject mGoods;

    /// <summary>
    /// Row template found by the name "Item". Its parent carries the wrap component that clones
    /// rows, and the template itself is hidden after setup.
    /// </summary>
    private GameObject mItem;

    /// <summary>
    /// 幸运按钮
    /// </summary>
    private GameObject mBtnLucky;

    /// <summary>
    /// 倒计时
    /// </summary>
    private int mDownTime;

    /// <summary>
    /// The first UIScrollView under the panel. It is captured when "Item" is met and is reset when
    /// the opponent tab is reopened.
    /// </summary>
    private UIScrollView mScrollView;

    /// <summary>
    /// Main role ID. UpdateItem compares each row's player ID with it to style the player's own
    /// row.
    /// </summary>
    private long mRoleID;

    /// <summary>
    /// Opponent picked by the last challenge click. ReturnCombatVerification and ReturnEmbattle
    /// start the arena combat with it.
    /// </summary>
    private long mPlayID;

    /// <summary>
    /// Name read from the clicked row's LabelName. It is handed to combat together with mPlayID.
    /// </summary>
    private string mPlayName;

    /// <summary>
    /// Leaderboard-only node. It is switched on whenever the ranking tab is shown.
    /// </summary>
    private GameObject mRanking;

    /// <summary>
    /// Wrap component taken from the template's parent. Each refill sets maxNum, first and both
    /// callbacks, then calls Reset.
    /// </summary>
    private JALTENORWrapContent mJALTENORWrapContent;

    /// <summary>
    /// 起始条目
    /// </summary>
    private int mStartItem;

    /// <summary>
    /// Opponent list from HRLogicArena. InitData(GameObject) searches it for the player's own entry
    /// to choose the first visible row.
    /// </summary>
    private List<PublicClass.ArenaPlayerInfo> mArenaPlayerInfoList = new List<PublicClass.ArenaPlayerInfo>();

    /// <summary>
    /// 竞技场排行榜列表
    /// </summary>
    private List<PublicClass.ArenaPlayerInfo> mRankPlayerInfoList = new List<PublicClass.ArenaPlayerInfo>();

    /// <summary>
    /// 幸运玩家列表
    /// </summary>
    private List<PublicClass.ArenaLuckyInfo> mArenaLuckyInfoList;

    /// <summary>
    /// The list UpdateItem indexes into. It is assigned either the opponent list or the rank list,
    /// so it must be pointed at the right one before Reset redraws rows.
    /// </summary>
    private List<PublicClass.ArenaPlayerInfo> mArenaInfoList = new List<PublicClass.ArenaPlayerInfo>();

    /// <summary>
    /// True selects the opponent row layout with a challenge button. False selects the leaderboard
    /// layout with a formation button and team names.
    /// </summary>
    private bool mIsArena = true;

    /// <summary>
    /// 是否从活动进入标志
    /// </summary>
    public bool IsFromActivity = false;

    /// <summary>
    /// 是否从其他界面默认打开标志
    /// </summary>
    private bool mIsFromOther = false;

    /// <summary>
    /// 是否已执行初始化标志
    /// </summary>
    private bool mIsInitOver = false;

    /// <summary>
    /// 当前选中的是排行榜
    /// </summary>
    private bool mIsRanking = false;

    /// <summary>
    /// Raises the start event.
    /// </summary>
    protected override void OnStart()
    {
        // Clearing the allow-over flag before base start keeps the scene from finishing until
        // WhenArenaAllowOver sets it again after the init reply.
        SetAllowOverFlag(false);
        base.OnStart();
    }

    /// <summary>
    /// Raises the on destroy event.
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops the delayed AddDisplayWarmingText and ClickAthletics coroutines so they do not
        // touch UI after teardown.
        StopAllCoroutines();
    }

    /// <summary>
    /// Raises the update event.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// Raises the late update event.
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();

    }

    /// <summary>
    /// Raises the second update event.
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
        // Called once a second. A negative remaining time skips the update. Zero shows the
        // DownTime3 text instead of a clock in both the top label and the player's own row.
        mDownTime = HRLogicArena.GetInstance().GetLastTime();
        if (mDownTime >= 0 && mUI != null && mLabelTime != null)
        {            
            if (mDownTime > 0)
            {
                mLabelTime.text = string.Format(PLocalization.Localize("UIArenaLabelDownTime"), PublicFunction.TransTimeSecondIntToString(mDownTime));
            }else {
                mLabelTime.text = string.Format(PLocalization.Localize("UIArenaLabelDownTime"), PLocalization.Localize("UIArenaLabelDownTime3"));
            }

            string strCountDown = string.Empty;
            if (mDownTime > 0)
            {
                strCountDown = string.Format(PLocalization.Localize("UIArenaLabelDownTime2"), PublicFunction.TransTimeSecondIntToString(mDownTime));
            }
            else
            {
                strCountDown = string.Format(PLocalization.Localize("UIArenaLabelDownTime2"), PLocalization.Localize("UIArenaLabelDownTime3"));
            }
            // mLabelCountdown is only assigned when UpdateItem draws the player's own row, so it
            // can still be null before that.
            if(mLabelCountdown != null)
             mLabelCountdown.text = strCountDown;
        }
    }
    /// <summary>
    /// 按钮响应
    /// </summary>
    /// <param name="click"></param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // Routes panel clicks to the same dispatcher that list rows and bottom buttons use.
        DealClickUIButton(click);
    }
    /// <summary>
    /// Raises the refresh data event.
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        // The request is sent before the prefab path is set, so the reply may arrive while the UI
        // is still loading. The waiting screen stays up until WhenArenaAllowOver runs.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        //发协议 
        HRLogicArena.GetInstance().SendArenaInit("ReturnArenaInit");

        base.OnInitScenePath();
        SetScenePath("UI/Arena/PanelArenaMain.prefab");
    }

    /// <summary>
    /// 初始化消息相应的数据
    /// </summary>
    protected override void OnInitMsgData()
    {
        // Observers are added before the base call so that replies to requests already sent can
        // reach their handlers.
        RegisterMessage();
        base.OnInitMsgData();
    }

    /// <summary>
    /// Raises the init scene data event.
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            // The opponent list must be loaded before InitData(GameObject) searches it for the
            // player's own entry.
            mArenaPlayerInfoList = HRLogicArena.GetInstance().GetArenaPlayerInfoList;
            BoxCollider[] boxColliders = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider collider in boxColliders)
            {
                if (collider.gameObject.name == "Item")
                {

                }
            }
            InitData(mUI);
        }
    }


    /// <summary>
    /// Registers the message.　
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArenaInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArenaRankInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnCombatVerification");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArenaExchange");
        NotificationCenter.DefaultCenter().AddObserver(this, "OpenFromOther");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEmbattle");
    }


    /// <summary>
    /// Return the arena init
    /// </summary>
    /// <param name="ev"></param>
    void ReturnArenaInit(Notification ev)
    {
        ArenaInitOver = true;
        // Result and Detail are read from the payload; when the payload is null no text is
        // shown.
        ResultData mResultData = (ResultData)ev.data;
        if (mResultData != null && mResultData.Result == 0)
        {
            // A successful reply marks message data as complete. A failed reply only shows its
            // Detail text, but the scene is still released below.
            SetMsgOverFlag(true);
        }
        else if (mResultData != null)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(mResultData.Detail);
        }

        WhenArenaAllowOver();
    }

    /// <summary>
    /// Shared release point. Once ArenaInitOver is true it lets the scene finish and hides the
    /// waiting screen. It is safe to reach more than once.
    /// </summary>
    public void WhenArenaAllowOver()
    {
        if (ArenaInitOver)
        {
            SetAllowOverFlag(true);
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }
    }
    /// <summary>
    /// Return the arena rank init
    /// </summary>
    /// <param name="ev"></param>
    void ReturnArenaRankInit(Notification ev)
    {
        ResultData mResultData = (ResultData)ev.data;
        if (mResultData != null && mResultData.Result == 0)
        {
            // On success both lists are reloaded from HRLogicArena, the shown list switches to the
            // ranking, old rows are removed, and the wrap content restarts at row 0.
            mRankPlayerInfoList = HRLogicArena.GetInstance().GetRankPlayerInfoList;
            mArenaPlayerInfoList = HRLogicArena.GetInstance().GetArenaPlayerInfoList;
            mArenaInfoList.Clear();
            mArenaInfoList = mRankPlayerInfoList;
            PublicFunction.DestoryTargeAllChildren(mItem.transform.parent.gameObject, mItem);
            mJALTENORWrapContent.maxNum = mArenaInfoList.Count;
            mJALTENORWrapContent.first = 0;
            mJALTENORWrapContent.clickCallback = DealClickUIButton;
            mJALTENORWrapContent.updateItemCallback = UpdateItem;
            // Reset redraws the visible rows through UpdateItem. mIsArena was already set to false
            // by the tab handler, so rows use the leaderboard layout.
            mJALTENORWrapContent.Reset(true, true);
        }
        else if (mResultData != null)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(mResultData.Detail);
        }
        // The waiting screen shown by the ranking click is hidden whatever the result.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    /// <summary>
    /// 挑战返回
    /// </summary>
    /// <param name="ev"></param>
    void ReturnCombatVerification(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData mResultData = (ResultData)ev.data;
        if (mResultData != null && mResultData.Result == 0)
        {
            // mPlayID and mPlayName were stored by the BtnChallenge click that sent this
            // verification.
            HRLogicCombat.GetInstance().SetmName2(mPlayName);
            HRLogicCombat.GetInstance().SetCombatInitialBattle(mPlayID, null, PublicClass.COMBATTYPE.Arena);
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(mResultData.Detail);
        }
    }

    /// <summary>
    /// 布阵返回 
    /// </summary>
    /// <param name="ev"></param>
    void ReturnEmbattle(Notification ev)
    {
        // Sent back from the formation screen opened by BtnArraySelf. On success it starts arena
        // combat against the last challenged player in the same way as ReturnCombatVerification.
        ResultData mResultData = (ResultData)ev.data;
        if (mResultData != null && mResultData.Result == 0)
        {
            HRLogicCombat.GetInstance().SetmName2(mPlayName);
            HRLogicCombat.GetInstance().SetCombatInitialBattle(mPlayID, null, PublicClass.COMBATTYPE.Arena);
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(mResultData.Detail);
        }
    }


    void ReturnArenaExchange(Notification ev)
    {
        // On success the prestige label is refreshed from the main role data. The reply's Detail
        // text is shown in both cases.
        ResultData mResultData = (ResultData)ev.data;
        if (mResultData != null && mResultData.Result == 0)
        {
            PublicClass.RoleMessage roleMessage = HRLogicRole.GetInstance().GetMainRoleData();
            mLabelPrestigeNum.text = roleMessage.Popular.ToString();
        }
        else
        {

        }
        HRSceneManager.GetInstance().AddDisplayWarmingText(mResultData.Detail);
    }

    /// <summary>
    /// 数据初始化
    /// </summary>
    private void InitData(GameObject ui)
    {

        // Own role ID used below to locate the player's entry in the opponent list.
        mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
        mArenaLuckyInfoList = HRLogicArena.GetInstance().GetArenaLuckyInfoList;

        //查找 节点
        foreach (Transform item in mUI.GetComponentsInChildren<Transform>(true))
        {
            //玩家声望
            if (item.name == "LabelPrestigeNum")
            {
                mLabelPrestigeNum = item.GetComponent<UILabel>();
            }
            //玩家排名
            else if (item.name == "LabelRankingNum")
            {
                mLabelRankingNum = item.GetComponent<UILabel>();
            }
            //挑战计时
            else if (item.name == "LabelTime")
            {
                mLabelTime = item.GetComponent<UILabel>();
            }
            else if (item.name == "LabelED")
            {
                mLabelED = item.GetComponent<UILabel>();
            }
            else if (item.name == "BtnArraySelf")
            {
                mBtnArraySelf = item.gameObject;
            }
            else if (item.name == "Goods")
            {
                mGoods = item.gameObject;
            }
            else if (item.name == "Item")
            {
                mItem = item.gameObject;
                // The scroll view is taken from the first UIScrollView anywhere under the panel,
                // not from the Item node itself.
                UIScrollView temp = mUI.GetComponentInChildren<UIScrollView>();
                mScrollView = temp;
            }
            else if (item.name == "BtnLucky")
            {
                mBtnLucky = item.gameObject;
            }
            else if (item.name == "BtnExchange")//兑换
            {
                continue;
            }
            else if (item.name == "Ranking")
            {
                mRanking = item.gameObject;
            }
        }

        //查找自己
        for (int i = 0; i < mArenaPlayerInfoList.Count; i++)
        {
            if (mArenaPlayerInfoList[i].ID == mRoleID)
            {
                if (i == mArenaPlayerInfoList.Count - 1 && mArenaPlayerInfoList.Count > 1)//多余对手的 靠前显示一个
                {
                    mStartItem = i - 1;
                }
                else
                {
                    mStartItem = i;
                }
            }
        }

        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(mScrollView);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        mArenaInfoList.Clear();
        // The wrap component must be fetched before InitData() starts the coroutine that
        // configures it.
        mJALTENORWrapContent = mItem.transform.parent.GetComponent<JALTENORWrapContent>();
        InitData();
        // The template is hidden so only the wrap content's rows are shown.
        mItem.SetActive(false);

    }
    /// <summary>
    /// Refreshes lists and header labels, then hides the opponent-tab controls until the delayed
    /// coroutine decides which tab to open.
    /// </summary>
    void InitData()
    {
        mRankPlayerInfoList = HRLogicArena.GetInstance().GetRankPlayerInfoList;
        mArenaPlayerInfoList = HRLogicArena.GetInstance().GetArenaPlayerInfoList;
        mDownTime = HRLogicArena.GetInstance().GetLastTime();
        PublicClass.RoleMessage roleMessage = HRLogicRole.GetInstance().GetMainRoleData();
        mLabelPrestigeNum.text = roleMessage.Popular.ToString();
        mLabelRankingNum.text = HRLogicArena.GetInstance().GetSelfRank.ToString();

        if (mDownTime > 0)
        {
            mLabelTime.text = string.Format(PLocalization.Localize("UIArenaLabelDownTime"), PublicFunction.TransTimeSecondIntToString(mDownTime));
        }
        else
        {
            // With no time left, the countdown format is filled with the DownTime3 text.
            mLabelTime.text = string.Format(PLocalization.Localize("UIArenaLabelDownTime2"), PLocalization.Localize("UIArenaLabelDownTime3"));
        }
        mBtnLucky.SetActive(false);
        mBtnLucky.SetActive(false);
        mLabelED.enabled = false;
        mLabelTime.enabled = false;
        NGUITools.SetActive(mBtnArraySelf, false);
        // Tab setup is deferred to a coroutine so the shared main UI can settle first.
        StartCoroutine(AddDisplayWarmingText());

    }

    private IEnumerator AddDisplayWarmingText()
    {
        // Each yield waits one frame, four frames in all, before touching the shared top and
        // bottom bars.
        yield return 1;
        yield return 1;
        yield return 1;
        yield return 1;
        if (!IsFromActivity)
        {
            // Shows the stored rank-change message unless the panel was opened from an activity,
            // then clears the second rank-change field.
            HRSceneManager.GetInstance().AddDisplayWarmingText(HRLogicArena.GetInstance().GetArenaRankChange);
            HRLogicArena.GetInstance().GetmArenaRankChange2 = string.Empty;
        }
        // A pending SetFromOther or OpenFromOther request takes priority. mIsInitOver is set first
        // so that OpenFromOther does not return early.
        if (mIsFromOther)
        {
            mIsInitOver = true;
            OpenFromOther(mIsRanking);
        }
        else
        {
            // If OpenFromOther has already finished the setup, the default tab is not built again.
            if (mIsInitOver)
            {
                yield break;
            }
            // Default tab layout: the athletics tab is pressed, and the ranking and exchange tabs
            // are normal. Each tab calls its own handler.
            List<PublicClass.LabButtonData> listBtns = new List<PublicClass.LabButtonData>();
            PublicClass.LabButtonData btn1 = new PublicClass.LabButtonData();
            btn1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            btn1.ClickCallback = DealClickAthletics;
            btn1.BtnName = PLocalization.Localize("UIArenaLabelAthletics");
            PublicClass.LabButtonData btn2 = new PublicClass.LabButtonData();
            btn2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            btn2.ClickCallback = DealClickRanking;
            btn2.BtnName = PLocalization.Localize("UIArenaLabelRanking");
            PublicClass.LabButtonData btn3 = new PublicClass.LabButtonData();
            btn3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            btn3.ClickCallback = DealClickExchange;
            btn3.BtnName = PLocalization.Localize("UIArenaLabelExchange");
            listBtns.Add(btn1);
            listBtns.Add(btn2);
            listBtns.Add(btn3);
            HRLogicMainUI.GetInstance().SetTopButtonState(listBtns);


            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", DealClickUIButton);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", DealClickUIButton);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "[b]确定", DealClickUIButton);
            HRLogicMainUI.GetInstance().ShowPublicScene();

            // The opponent list is shown, scrolled so that mStartItem is the first row.
            mArenaInfoList = mArenaPlayerInfoList;
            mJALTENORWrapContent.maxNum = mArenaPlayerInfoList.Count;
            mJALTENORWrapContent.first = mStartItem;
            mJALTENORWrapContent.clickCallback = DealClickUIButton;
            mJALTENORWrapContent.updateItemCallback = UpdateItem;
            mJALTENORWrapContent.Reset(true, true);

            mBtnLucky.SetActive(false);
            mLabelED.enabled = true;
            mLabelTime.enabled = true;
            NGUITools.SetActive(mBtnArraySelf, true);

            btn1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            btn2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        }
    }

    /// <summary>
    /// 设置从其他界面进入，默认进入哪一个界面
    /// </summary>
    public void SetFromOther(bool isRank)
    {
        // Both flags take the same value, so passing false also cancels the from-other path in the
        // coroutine.
        mIsRanking = isRank;
        mIsFromOther = isRank;
    }

    /// <summary>
    /// Opens the panel on a chosen tab. Before the coroutine has set mIsInitOver, it only records
    /// the request and returns, and the coroutine replays it after four frames. Both branches clear
    /// mIsFromOther and mIsInitOver at the end, so a later call is deferred again.
    /// </summary>
    public void OpenFromOther(bool isRank)
    {
        mIsRanking = isRank;
        mIsFromOther = true;
        if (!mIsInitOver)
        {
            return;
        }

        List<PublicClass.LabButtonData> listBtns = new List<PublicClass.LabButtonData>();
        PublicClass.LabButtonData btn1 = new PublicClass.LabButtonData();
        PublicClass.LabButtonData btn2 = new PublicClass.LabButtonData();
        PublicClass.LabButtonData btn3 = new PublicClass.LabButtonData();
        btn3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        btn3.ClickCallback = DealClickExchange;
        btn3.BtnName = PLocalization.Localize("UIArenaLabelExchange");

        // Opponent tab: the controls, top tabs and bottom bar are set as in the default setup,
        // then the old rows are cleared and the list is rebuilt from mStartItem.
        if (!isRank)
        {
            mBtnLucky.SetActive(false);
            mLabelED.enabled = true;
            mLabelTime.enabled = true;
            NGUITools.SetActive(mBtnArraySelf, true);

            btn1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            btn2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            btn1.ClickCallback = DealClickAthletics;
            btn1.BtnName = PLocalization.Localize("UIArenaLabelAthletics");
            btn2.ClickCallback = DealClickRanking;
            btn2.BtnName = PLocalization.Localize("UIArenaLabelRanking");
            listBtns.Add(btn1);
            listBtns.Add(btn2);
            listBtns.Add(btn3);
            HRLogicMainUI.GetInstance().SetTopButtonState(listBtns);

            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", DealClickUIButton);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", DealClickUIButton);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "[b]确定", DealClickUIButton);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            mIsFromOther = false;
            mIsInitOver = false;

            mArenaInfoList = mArenaPlayerInfoList;
            PublicFunction.DestoryTargeAllChildren(mItem.transform.parent.gameObject, mItem, mGoods);
            mJALTENORWrapContent.maxNum = mArenaInfoList.Count;
            mJALTENORWrapContent.first = mStartItem;
            mJALTENORWrapContent.clickCallback = DealClickUIButton;
            mJALTENORWrapContent.updateItemCallback = UpdateItem;
            mJALTENORWrapContent.Reset(true, true);


            // This path draws rows locally without waiting for a server reply, so it marks the
            // arena ready and releases the scene itself.
            ArenaAllowOver = true;
            ArenaInitOver = true;
            WhenArenaAllowOver();
        }
        else
        {
            // Ranking tab: the leaderboard controls are shown and a rank request is sent.
            // ReturnArenaRankInit fills the list when the reply arrives.
            mIsArena = false;
            mBtnLucky.SetActive(true);
            mLabelED.enabled = false;
            NGUITools.SetActive(mBtnArraySelf, false);
            mLabelTime.enabled = false;
            mRanking.SetActive(true);
            HRLogicArena.GetInstance().SendArenaRankInit("ReturnArenaRankInit");

            btn1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            btn2.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            btn1.ClickCallback = DealClickAthletics;
            btn1.BtnName = PLocalization.Localize("UIArenaLabelAthletics");
            btn2.ClickCallback = DealClickRanking;
            btn2.BtnName = PLocalization.Localize("UIArenaLabelRanking");
            listBtns.Add(btn1);
            listBtns.Add(btn2);
            listBtns.Add(btn3);
            HRLogicMainUI.GetInstance().SetTopButtonState(listBtns);

            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", DealClickUIButton);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", DealClickUIButton);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "[b]确定", DealClickUIButton);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            mIsFromOther = false;
            mIsInitOver = false;
        }
    }
    /// <summary>
    ///Deal Click the UI button
    /// </summary>
    /// <param name="click"></param>
    private void DealClickUIButton(GameObject click)
    {
        // Single dispatcher keyed on the clicked object's name. Row buttons find their player or
        // goods ID through the parent object's name.
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnBack"))//关闭界面
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivity), ZalveFen.PANELTYPE.PanelBox, true, null, true);
        }
        else if (click.name.Equals("BtnRanking"))//排行榜
        {
            // Same view switch as DealClickRanking, but mIsArena is not changed here.
            mBtnLucky.SetActive(true);
            mLabelED.enabled = false;
            NGUITools.SetActive(mBtnArraySelf, false);
            mLabelTime.enabled = false;
            mRanking.SetActive(true);
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicArena.GetInstance().SendArenaRankInit("ReturnArenaRankInit");

            //switch top button state
            foreach (JALTENORImageButton btn in click.transform.parent.GetComponentsInChildren<JALTENORImageButton>(true))
            {
                if (btn.name != click.name)
                {
                    btn.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
                else
                {
                    btn.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
            }
        }
        else if (click.name.Equals("BtnChallenge"))//挑战
        {
            // The challenge stops here when JudgeRolePatiIfEnough(2) returns false.
            if (!HRLogicRole.GetInstance().JudgeRolePatiIfEnough(2))
            {
                return;
            }

            long roleID = 0;

            // The row was renamed to its player ID in UpdateItem, so the ID is parsed back from
            // the parent name. A name that does not parse ends the click silently.
            if (long.TryParse(click.transform.parent.name, out roleID))
            {
                mPlayID = roleID;
                mPlayName = PublicFunction.GetComponentByLocalPath<UILabel>(click.transform.parent.gameObject, "LabelName").text;
                // The opponent is stored both here and in HRLogicArena, and
                // ReturnCombatVerification reads the local copies.
                HRLogicArena.GetInstance().GetAndSetPlayID = mPlayID;
                HRLogicArena.GetInstance().GetAndSetPlayName = mPlayName;
                if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
                {
                    return;
                }
                HRLogicArena.GetInstance().SendCombatVerification(roleID, "ReturnCombatVerification");
            }
        }
        else if (click.name.Equals("BtnBuy"))//购买
        {
            int ID = 0;
            int num = 0;

            // The parent name is expected as "ID_num". For example "1001_5" gives ID 1001 and num
            // 5. A part that fails to parse leaves its value at 0.
            string[] IDsub = click.transform.parent.name.Split('_');
            if (!int.TryParse(IDsub[0], out ID))
            {

            }
            if (!int.TryParse(IDsub[1], out num))
            {

            }

            // An item whose ID and count both match an entry with BuyNum below 1 shows the
            // UIArenaPropsNo warning instead of the buy panel.
            foreach (PublicClass.ArenaPropsInfo prosInfo in HRLogicArena.GetInstance().GetArenaPropsInfoList)
            {
                if (prosInfo.ID == ID && prosInfo.Num == num && prosInfo.BuyNum < 1)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArenaPropsNo"));
                    return;
                }
            }

            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }
            // The buy panel receives the raw "ID_num" name and the row object to work on.
            GTScene scene = ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneArenaBuy), ZalveFen.PANELTYPE.PanelBox);
            HRSceneArenaBuy sceneBuy = scene.GetComponent<HRSceneArenaBuy>();
            sceneBuy.GoodsInfo = click.transform.parent.name;
            sceneBuy.GoodsItem = click.transform.parent.gameObject;
        }
        else if (click.name.Equals("BtnArray"))//布阵
        {
            long roleID = 0;
            // Shows the formation of the player whose ID is the row name.
            if (long.TryParse(click.transform.parent.name, out roleID))
            {
                HRLogicArray.GetInstance().ShopOtherArray(roleID);
            }
        }
        else if (click.name.Equals("BtnLucky"))//幸运玩家
        {
            ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneArenaLucky), ZalveFen.PANELTYPE.PanelBox);
        }
        else if (click.name.Equals("BtnArraySelf"))//个人布阵
        {
            // Opens the player's own formation. Its reply arrives through the "ReturnEmbattle"
            // notification.
            HRLogicArray.GetInstance().OpenHRSceneEmbattle(false, typeof(HRSceneArena), "ReturnEmbattle", true);
        }
        else if (click.name.Equals("SpriteMain"))
        {
            int itemID = 0;
            int index = 0;
            // Same "first_second" parent-name format as BtnBuy. Here the parts are an item ID and
            // an index for the tips panel.
            string[] IDsub = click.transform.parent.name.Split('_');
            if (!int.TryParse(IDsub[0], out itemID))
            {

            }
            if (!int.TryParse(IDsub[1], out index))
            {

            }
            HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Home, itemID, index);
        }
    }

    /// <summary>
    /// 页签按钮 
    /// </summary>
    /// <param name="click">Click.</param>
    private void DealClickAthletics(GameObject click)
    {
        // Returns to the opponent tab: it restores the opponent controls, resets the scroll
        // position, and redraws the opponent list starting from mStartItem.
        mBtnLucky.SetActive(false);
        mLabelED.enabled = true;
        NGUITools.SetActive(mBtnArraySelf, true);
        mLabelTime.enabled = true;
        mIsArena = true;
        mArenaInfoList = mArenaPlayerInfoList;
        mScrollView.ResetPosition();
        mJALTENORWrapContent.maxNum = mArenaPlayerInfoList.Count;
        mJALTENORWrapContent.first = mStartItem;
        mJALTENORWrapContent.clickCallback = DealClickUIButton;
        mJALTENORWrapContent.updateItemCallback = UpdateItem;
        mJALTENORWrapContent.Reset(true, true);
        StartCoroutine(ClickAthletics());
        mIsArena = true;
    }

    /// <summary>
    /// Waits one frame and does nothing more.
    /// </summary>
    private IEnumerator ClickAthletics()
    {
        yield return 1;
    }

    /// <summary>
    /// 兑换
    /// </summary>
    /// <param name="click"></param>
    private void DealClickExchange(GameObject click)
    {
        // Opens the arena shop and passes this scene to MainShowScene.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArenaShop), ZalveFen.PANELTYPE.PanelBoxNoEffect, false, this, true);
    }

    /// <summary>
    /// Switches to leaderboard mode before requesting data, so the rows drawn in
    /// ReturnArenaRankInit use the ranking layout.
    /// </summary>
    private void DealClickRanking(GameObject click)
    {
        mIsArena = false;
        mBtnLucky.SetActive(true);
        mLabelED.enabled = false;
        NGUITools.SetActive(mBtnArraySelf, false);
        mLabelTime.enabled = false;
        mRanking.SetActive(true);
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicArena.GetInstance().SendArenaRankInit("ReturnArenaRankInit");
    }

    /// <summary>
    /// 刷新队伍信息
    /// </summary>
    /// <param name="item">Item</param>
    /// <param name="index">Index</param>
    void UpdateItem(GameObject item, int index)
    {
        GameObject btnArray = null;
        GameObject btnChallenge = null;
        UILabel labelLevel = null;
        UILabel labelMoney = null;
        UILabel labelName = null;
        UILabel labelPrestige = null;
        UILabel labelRanking = null;
        UILabel labelCountdown = null;
        UISprite spriteLucky = null;
        UISprite spriteAvatar_1 = null;
        UISprite spriteAvatar_2 = null;
        UISprite spriteAvatar_3 = null;
        UISprite spriteAvatar_4 = null;
        UISprite spriteQuality_1 = null;
        UISprite spriteQuality_2 = null;
        UISprite spriteQuality_3 = null;
        UISprite spriteQuality_4 = null;
        UISprite spriteBG = null;
        PublicClass.ArenaPlayerInfo arenaPlayerInfo  = new PublicClass.ArenaPlayerInfo();
        if(mArenaInfoList != null)
        {
            arenaPlayerInfo = mArenaInfoList[index];
        }

        // Child lookup is by exact name, including inactive children. Every node named below is
        // used afterwards.
        foreach (Transform item1 in item.GetComponentsInChildren<Transform>(true))
        {
            if (item1.name == "BtnArray")//布阵
            {
                btnArray = item1.gameObject;
            }
            else if (item1.name == "BtnChallenge")//挑战
            {
                btnChallenge = item1.gameObject;
            }
            else if (item1.name == "LabelCountdown")//冷却
            {
                labelCountdown = item1.GetComponent<UILabel>();
            }
            else if (item1.name == "LabelLevel")//等级
            {
                labelLevel = item1.GetComponent<UILabel>();
            }
            else if (item1.name == "LabelMoney")//银两
            {
                labelMoney = item1.GetComponent<UILabel>();
            }
            else if (item1.name == "LabelName")//名字
            {
                labelName = item1.GetComponent<UILabel>();
            }
            else if (item1.name == "LabelPrestige")//声望
            {
                labelPrestige = item1.GetComponent<UILabel>();
            }
            else if (item1.name == "LabelRanking")//排名
            {
                labelRanking = item1.GetComponent<UILabel>();
            }
            else if (item1.name == "LabelLucky")//幸运
            {
                spriteLucky = item1.GetComponent<UISprite>();
                spriteLucky.enabled = false;
            }
            else if (item1.name == "SpriteAvatar1")//头像
            {
                spriteAvatar_1 = item1.GetComponent<UISprite>();
                spriteAvatar_1.atlas = null;
            }
            else if (item1.name == "SpriteAvatar2")
            {
                spriteAvatar_2 = item1.GetComponent<UISprite>();
                spriteAvatar_2.atlas = null;
            }
            else if (item1.name == "SpriteAvatar3")
            {
                spriteAvatar_3 = item1.GetComponent<UISprite>();

                spriteAvatar_3.atlas = null;
            }
            else if (item1.name == "SpriteAvatar4")
            {
                spriteAvatar_4 = item1.GetComponent<UISprite>();
                spriteAvatar_4.atlas = null;
            }
            else if (item1.name == "SpriteQuality1")//边框
            {
                spriteQuality_1 = item1.GetComponent<UISprite>();
                spriteQuality_1.atlas = null;
            }
            else if (item1.name == "SpriteQuality2")
            {
                spriteQuality_2 = item1.GetComponent<UISprite>();
                spriteQuality_2.atlas = null;
            }
            else if (item1.name == "SpriteQuality3")
            {
                spriteQuality_3 = item1.GetComponent<UISprite>();
                spriteQuality_3.atlas = null;
            }
            else if (item1.name == "SpriteQuality4")
            {
                spriteQuality_4 = item1.GetComponent<UISprite>();
                spriteQuality_4.atlas = null;
            }
            else if (item1.name == "SpriteBG")//边框
            {
                spriteBG = item1.GetComponent<UISprite>();
            }
        }
        //显示等级
        labelLevel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), arenaPlayerInfo.Level);

        //查找幸运玩家
        foreach (PublicClass.ArenaLuckyInfo luckyInfo in mArenaLuckyInfoList)
        {
            if (luckyInfo.Rank == arenaPlayerInfo.Rank)
            {
                spriteLucky.enabled = true;
            }
        }

        //索引、排行
        labelRanking.text = string.Format(PLocalization.Localize("UIArenaLabelRank"), arenaPlayerInfo.Rank);

        //显示声望
        labelPrestige.text = string.Format(PLocalization.Localize("UIArenaLabelPlayPrestige"), arenaPlayerInfo.Prestige);

        //银两 根据等级计算
        int silver = arenaPlayerInfo.Silver * HRLogicRole.GetInstance().GetMainRoleData().Level;
        labelMoney.text = silver.ToString();

        // The drawn row's id is kept locally; the challenge handler sets mPlayID from the
        // clicked row before it is used for combat.
        long playID = arenaPlayerInfo.ID;
        // The row is renamed to the player ID so that the BtnChallenge and BtnArray handlers can
        // parse it back.
        item.name = playID.ToString();
        labelCountdown.enabled = true;
        if (mIsArena)
        {
            btnChallenge.SetActive(true);
            spriteBG.color = Color.white;
            labelName.text = arenaPlayerInfo.Name;
            btnArray.SetActive(false);
            // The player's own row shows the challenge countdown, uses the panel_list_5 background
            // and cannot be challenged. Its label is kept in mLabelCountdown so OnSecondUpdate can
            // refresh it each second.
            if (playID == mRoleID)
            {
                string strCountDown = string.Empty;
                int downTime = HRLogicArena.GetInstance().GetLastTime();
                if (downTime > 0)
                {
                    strCountDown = string.Format(PLocalization.Localize("UIArenaLabelDownTime2"), PublicFunction.TransTimeSecondIntToString(downTime));
                }
                else
                {
                    strCountDown = string.Format(PLocalization.Localize("UIArenaLabelDownTime2"), PLocalization.Localize("UIArenaLabelDownTime3"));
                }
                labelCountdown.text = strCountDown;
                mLabelCountdown = labelCountdown;
                HRSceneManager.GetInstance().SetUISpriteName(spriteBG, "panel_list_5");
                btnChallenge.SetActive(false);

            }
            else
            {
                HRSceneManager.GetInstance().SetUISpriteName(spriteBG, "panel_list_4");
                labelCountdown.enabled = false;
            }
        }
        else
        {
            // A non-empty team name is appended in yellow. With a null CorpsName the name label is
            // left unchanged.
            if (arenaPlayerInfo.CorpsName != null)
            {
                if (arenaPlayerInfo.CorpsName.Equals(string.Empty))
                {
                    labelName.text = arenaPlayerInfo.Name;
                }
                else
                {
                    labelName.text = string.Format("{0}  [FFFF00]【{1}】", arenaPlayerInfo.Name, arenaPlayerInfo.CorpsName);
                }
            }
            btnArray.SetActive(true);
            btnChallenge.SetActive(false);
            // On the leaderboard, the player's own row counts down to 22:00:00 local time.
            if (playID == mRoleID)
            {
                string strCountDown = string.Empty;

                int dayFormatSecond = 0; //当前时间格式化秒
                dayFormatSecond = PublicFunction.ConvertTimeToSecond(DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second);
                int dayRefreshTimeSecond = 0; //每天更新格式化时分秒
                dayRefreshTimeSecond = PublicFunction.ConvertTimeToSecond("22:00:00");
                int lastTime;

                // Example: at 21:30:00 the converted values are 79200 and 77400, so 1800 seconds
                // are shown. At 22:10:00 the result is -600, which is within 1800 seconds after
                // the mark, so the DownTime3 text is shown.
                lastTime = dayRefreshTimeSecond - dayFormatSecond;
                if (lastTime > 0)
                {
                    strCountDown = string.Format(PLocalization.Localize("UIArenaLabelDownTime2"), PublicFunction.TransTimeSecondIntToString(lastTime));
                }
                else if (lastTime > -1800)
                {
                    strCountDown = string.Format(PLocalization.Localize("UIArenaLabelDownTime2"), PLocalization.Localize("UIArenaLabelDownTime3"));
                }
                else //时间为负
                {
                    // More than 30 minutes past the mark, the count rolls to the next day. At
                    // 23:00:00, 79200 - 82800 + 86400 = 82800 seconds.
                    int tempSecond = dayRefreshTimeSecond - dayFormatSecond + 24 * 60 * 60;
                    strCountDown = string.Format(PLocalization.Localize("UIArenaLabelDownTime2"), PublicFunction.TransTimeSecondIntToString(tempSecond));
                }

                labelCountdown.text = strCountDown;
                mLabelCountdown = labelCountdown;
                btnArray.SetActive(false);
            }
            else
            {
                labelCountdown.enabled = false;
            }

        }

        //显示整编
        if (arenaPlayerInfo.GeneralsIDList != null && arenaPlayerInfo.GeneralsIDList.Count > 0)
        {
            // IDs of 99996 or more use the role icon chosen by Sex and Star. Their star count is
            // shown as Star - 1 when Star is above 1, as 1 when Star is 1, and as 0 otherwise. For
            // example, Star 3 shows 2.
            if (arenaPlayerInfo.GeneralsIDList[0] >= 99996)
            {
                int iconImageID = HRLogicRole.GetInstance().GetRoleIconImageId(arenaPlayerInfo.Sex, arenaPlayerInfo.Star);
                int generalStar = 0;
                if (arenaPlayerInfo.Star > 1)
                {
                    generalStar = arenaPlayerInfo.Star - 1;
                }
                else if (arenaPlayerInfo.Star == 1)
                {
                    generalStar = 1;
                }
                HRSceneManager.GetInstance().SetPublicIconImage(arenaPlayerInfo.GeneralsIDList[0], spriteAvatar_1, iconImageID, spriteQuality_1, generalStar, true);
            }
            else
            {
                // Other IDs take their icon and quality from the general's entry in
                // HRXmlMilitaryGeneral.
                HRSceneManager.GetInstance().SetPublicIconImage(arenaPlayerInfo.GeneralsIDList[0], spriteAvatar_1, HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(arenaPlayerInfo.GeneralsIDList[0]).IconImageID, spriteQuality_1, HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(arenaPlayerInfo.GeneralsIDList[0]).Quality, true);
            }
        }
        if (arenaPlayerInfo.GeneralsIDList != null && arenaPlayerInfo.GeneralsIDList.Count > 1)
        {
            if (arenaPlayerInfo.GeneralsIDList[1] >= 99996)
            {
                int iconImageID = HRLogicRole.GetInstance().GetRoleIconImageId(arenaPlayerInfo.Sex, arenaPlayerInfo.Star);
                int generalStar = 0;
                if (arenaPlayerInfo.Star > 1)
                {
                    generalStar = arenaPlayerInfo.Star - 1;
                }
                else if (arenaPlayerInfo.Star == 1)
                {
                    generalStar = 1;
                }
                HRSceneManager.GetInstance().SetPublicIconImage(arenaPlayerInfo.GeneralsIDList[1], spriteAvatar_2, iconImageID, spriteQuality_2, generalStar, true);
            }
            else
            {
                HRSceneManager.GetInstance().SetPublicIconImage(arenaPlayerInfo.GeneralsIDList[1], spriteAvatar_2, HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(arenaPlayerInfo.GeneralsIDList[1]).IconImageID, spriteQuality_2, HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(arenaPlayerInfo.GeneralsIDList[1]).Quality, true);
            }
        }
        if (arenaPlayerInfo.GeneralsIDList != null && arenaPlayerInfo.GeneralsIDList.Count > 2)
        {
            if (arenaPlayerInfo.GeneralsIDList[2] >= 99996)
            {
                int iconImageID = HRLogicRole.GetInstance().GetRoleIconImageId(arenaPlayerInfo.Sex, arenaPlayerInfo.Star);
                int generalStar = 0;
                if (arenaPlayerInfo.Star > 1)
                {
                    generalStar = arenaPlayerInfo.Star - 1;
                }
                else if (arenaPlayerInfo.Star == 1)
                {
                    generalStar = 1;
                }
                HRSceneManager.GetInstance().SetPublicIconImage(arenaPlayerInfo.GeneralsIDList[2], spriteAvatar_3, iconImageID, spriteQuality_3, generalStar, true);
            }
            else
            {
                HRSceneManager.GetInstance().SetPublicIconImage(arenaPlayerInfo.GeneralsIDList[2], spriteAvatar_3, HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(arenaPlayerInfo.GeneralsIDList[2]).IconImageID, spriteQuality_3, HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(arenaPlayerInfo.GeneralsIDList[2]).Quality, true);
            }
        }
        if (arenaPlayerInfo.GeneralsIDList != null && arenaPlayerInfo.GeneralsIDList.Count > 3)
        {
            if (arenaPlayerInfo.GeneralsIDList[3] >= 99996)
            {
                int iconImageID = HRLogicRole.GetInstance().GetRoleIconImageId(arenaPlayerInfo.Sex, arenaPlayerInfo.Star);
                int generalStar = 0;
                if (arenaPlayerInfo.Star > 1)
                {
                    generalStar = arenaPlayerInfo.Star - 1;
                }
                else if (arenaPlayerInfo.Star == 1)
                {
                    generalStar = 1;
                }
                HRSceneManager.GetInstance().SetPublicIconImage(arenaPlayerInfo.GeneralsIDList[3], spriteAvatar_4, iconImageID, spriteQuality_4, generalStar, true);
            }
            else
            {
                HRSceneManager.GetInstance().SetPublicIconImage(arenaPlayerInfo.GeneralsIDList[3], spriteAvatar_4, HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(arenaPlayerInfo.GeneralsIDList[3]).IconImageID, spriteQuality_4, HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(arenaPlayerInfo.GeneralsIDList[3]).Quality, true);
            }
        }

        // Drawing the first row counts as the arena being ready and releases the scene, even when
        // the init reply has not yet arrived.
        if (index == 0)
        {
            ArenaAllowOver = ArenaInitOver = true;
            WhenArenaAllowOver();
        }

        // Rows are activated last, after all their content is set.
        item.SetActive(true);
    }
}
