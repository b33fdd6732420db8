/*
 * Caches the player's army corps state on the client and runs every corps request against the
 * server: own corps data, browsing and applying to corps, members and applicants, shop, hall
 * construction, temple visits, activity log and message board. Each public Send method stores the
 * caller's callback name, plus any argument it needs later, then posts SendPhpMessage with a
 * MessageData naming a private Process handler registered in RegisterMessage. When the reply
 * arrives, that handler decodes the JSON and updates the cached fields only when Result is 0. It
 * then posts the stored callback name with the ResultData, and the UI reads the cache through the
 * Get methods.
 */
using System;
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

/// <summary>
/// One shared instance is reached through GetInstance, and GTLogic supplies the lifecycle hooks
/// overridden here. Each request kind keeps a single callback field. If a second request of the
/// same kind is sent before the first reply arrives, both replies are posted to the later caller's
/// callback name.
/// </summary>
public class HRLogicArmyCorp : GTLogic
{
    //单例模式对象
    protected static HRLogicArmyCorp mInstance = null;

    /// <summary>
    /// Which corps screen is active. ReturnLoadArmyCorpMainScene sets MAINUI when the player has a
    /// corps and NOTSCNEN when not; SetArmycorpSceneType updates it as screens change.
    /// </summary>
    private PublicClass.ARMYCORPSCENETYPE mArmycorpSceneType = PublicClass.ARMYCORPSCENETYPE.MAINUI;

    /// <summary>
    /// 军团场景的上层
    /// </summary>
    private GTScene mOpenArmycorpCurrentScene = null;

    /// <summary>
    /// 贡献
    /// </summary>
    private int mContribution = 0;

    /// <summary>
    /// The player's own rank in the corps, read from key g on init and set to MEMBER locally after
    /// a successful transfer. ArmyCorpArmyApplyNumMark shows the applicant badge only for ranks
    /// other than MEMBER.
    /// </summary>
    private PublicClass.ARMYCORPMEMBERTYPE mArmycorpMenberType = PublicClass.ARMYCORPMEMBERTYPE.MEMBER;

    /// <summary>
    /// The player's own corps record, where Id 0 means no corps. Leave, disband and the disband
    /// push all reset Id to 0. ReturnLoadArmyCorpMainScene reads it to choose between the main
    /// screen and the corps list.
    /// </summary>
    private PublicClass.ArmyCorpData mSelfArmyCorpData = new PublicClass.ArmyCorpData();

    /// <summary>
    /// Cooldown value that GetArmyCorpCDTime formats as seconds and OnDeltaUpdate lowers by one per
    /// call. It is loaded from key k on init and set to 43200 locally after a disband.
    /// </summary>
    private long mArmyCorpCDTime = 0;

    /// <summary>
    /// Treasure stock keyed by item key (field b of each shop entry), valued by remaining count.
    /// Only the first entry per key is kept, and each treasure purchase decrements it.
    /// </summary>
    private Dictionary<string, int> mDicTreasure = new Dictionary<string, int>();

    /// <summary>
    /// Regular shop stock, keyed by the first two dash parts of each item triple joined with an
    /// underscore and valued by remaining count.
    /// </summary>
    private Dictionary<string, int> mDicShopProps = new Dictionary<string, int>();

    /// <summary>
    /// The same keys as mDicShopProps, kept in display order, which is ascending OpenLevel after
    /// each shop reply.
    /// </summary>
    private List<string> mListShopProps = new List<string>();

    /// <summary>
    /// Maps each treasure key to the server record id from field a. Buying a treasure sends this
    /// record id rather than the key, so the shop must be loaded before
    /// SendArmyCorpShopBuyTreasure.
    /// </summary>
    private Dictionary<string, int> mDicTreasureId = new Dictionary<string, int>();

    /// <summary>
    /// Corps shown in the browse or search list, keyed by corps id. Paged replies append here, and
    /// page 1 clears it first.
    /// </summary>
    private Dictionary<int, PublicClass.ArmyCorpData> mDicArmyCorpData = new Dictionary<int, PublicClass.ArmyCorpData>();

    /// <summary>
    /// Corps the player has already applied to, keyed by id. It is filled from key b of the list
    /// reply and kept in step by ProcessAddArmyCorp and ProcessCancelArmyCorp.
    /// </summary>
    private Dictionary<int, PublicClass.ArmyCorpData> mApplyList = new Dictionary<int, PublicClass.ArmyCorpData>();

    /// <summary>
    /// This field and the other mReturn and mProcess string fields hold the notification name a
    /// caller passed to a Send method. The matching handler posts that name once the reply is
    /// handled.
    /// </summary>
    private string mReturnArmyCorpInit;

    /// <summary>
    /// Building targeted by the last upgrade request. ProcessArmyCorpUpLevel maps 1 to Level, 2 to
    /// ShopLevel, 3 to TempleLevel and 4 to FBLevel.
    /// </summary>
    private int mUplevelId = 0;

    private string mReturnSendArmyCorpUpLevel;

    private string mReturnArmyCorpLoadingMessageFunction;

    /// <summary>
    /// Bulletin text sent by the last notice change. It is copied into the cached record only if
    /// the server accepts it.
    /// </summary>
    private string mChangeNoticeContent = string.Empty;

    private string mReturnArmyChangeNotice;

    /// <summary>
    /// New password from the last change request, applied to the cached record only on success.
    /// </summary>
    private string mChangePassword = string.Empty;

    private string mReturnArmyChangePassWorld;

    /// <summary>
    /// Declaration text from the last change request, applied to Manifesto only on success.
    /// </summary>
    private string mChangeDeclaration;

    private string mReturnArmyChangeDeclaration;

    private string mReturnArmyDisband;

    /// <summary>
    /// Countdown until the shop restocks, read from key c of the shop reply. It drops by one per
    /// OnDeltaUpdate call and stops at zero.
    /// </summary>
    private long mRemainingRefreshTime = 0;

    private string mReturnArmyCorpShopInitData;

    private string mReturnArmyCorpShopBuyProps;

    /// <summary>
    /// Key of the last bought regular item, rebuilt from the reply as id, underscore, count.
    /// </summary>
    private string mBuyPropsId = string.Empty;

    private string mReturnArmyCorpShopBuyTreasure;

    private string mBuyTreasure;

    /// <summary>
    /// Page number of the current list or search request. Page 1 clears earlier results before the
    /// reply is merged.
    /// </summary>
    private int mSendArmyCorpNum = 0;

    private string mReturnArmyCorpListInitData;

    /// <summary>
    /// Total corps count reported by the server: key c for a list reply, key b for a search.
    /// JudgeArmyCorpIsCreate compares it with the loaded count.
    /// </summary>
    private int mSendArmyCorpAllNum = 0;

    /// <summary>
    /// Number of corps newly added by the last list or search reply; ids already present are not
    /// counted.
    /// </summary>
    private int mCreateArmyCorpListNum = 0;

    /// <summary>
    /// Member screen mode. Setting mode 2 through SetMemberSceneType also resets the applicant sort
    /// to TIME.
    /// </summary>
    private int mMemberSceneType = 1;

    /// <summary>
    /// Current members keyed by role id, rebuilt on each successful member list reply.
    /// GetArmyCorpMemberDataById returns these stored objects, so edits made by a caller reach the
    /// cache.
    /// </summary>
    private Dictionary<long, PublicClass.ArmyCorpMemberData> mDicArmyCorpMemberData = new Dictionary<long, PublicClass.ArmyCorpMemberData>();

    /// <summary>
    /// Pending applicants keyed by role id, holding the same objects as
    /// mListArmyCorpApplyMemberData. Accepting or refusing removes an applicant from both.
    /// </summary>
    private Dictionary<long, PublicClass.ArmyCorpMemberData> mDicArmyCorpApplyList = new Dictionary<long, PublicClass.ArmyCorpMemberData>();

    private SORTTYPE mSortType = SORTTYPE.TIME;

    /// <summary>
    /// Null until the first successful member list reply. After that it holds a clone of the
    /// player's own entry at index 0, followed by the other members sorted by CompareList.
    /// </summary>
    private List<PublicClass.ArmyCorpMemberData> mListArmyCorpMemberData;

    private List<PublicClass.ArmyCorpMemberData> mListArmyCorpApplyMemberData = new List<PublicClass.ArmyCorpMemberData>();
    /// <summary>
    /// Activity log in reply order; GetListArmyCorpDynamicData returns it reversed.
    /// </summary>
    private List<PublicClass.ArmyCorpDynamicData> mListArmyCorpDynamicData = new List<PublicClass.ArmyCorpDynamicData>();

    /// <summary>
    /// Hall donation records. Local construction inserts at the front and caps the list at five
    /// entries.
    /// </summary>
    private List<PublicClass.ArmyHallInfo> mArmyHallInfoList = new List<PublicClass.ArmyHallInfo>();

    /// <summary>
    /// Message board notes in page order. Notes the player sends are appended at the end.
    /// </summary>
    private List<PublicClass.ArmycorpNoteData> mListMessage = new List<PublicClass.ArmycorpNoteData>();

    ///用于记录当前是否是查找军团状态
    private bool mIsFindFlag = false;

    /// <summary>
    /// Name used in the last search, returned by GetFinArmyCorpName.
    /// </summary>
    private string mFinArmyCorpName;

    private string mReturnArmyCorpFindListData;

    /// <summary>
    /// Corps id of the pending application, read back by ProcessAddArmyCorp.
    /// </summary>
    private int mAddId = 0;

    private string mReturnAddArmyCorp;

    /// <summary>
    /// Corps id of the pending cancellation, read back by ProcessCancelArmyCorp.
    /// </summary>
    private int mCancelId = 0;

    private string mReturnCancelArmyCorp;

    private string mReturnCreateArmyCorp;

    private string mReturnArmyCorpMemberListInitData;

    private string mReturnArmyCorpApplyList;

    /// <summary>
    /// Role id of the applicant being accepted or refused. Both requests share it, so a later
    /// accept or refuse overwrites it before an earlier reply is handled.
    /// </summary>
    private long mApplyRoleId = 0;

    private string mReturnArmyCorpApply;

    private string mReturnArmyCorpRefApply;

    private string mReturnArmyCorpOnKeyRef;

    private string mReturnArmyCorpLeave;

    private string mReturnArmyCorpImpeach;

    /// <summary>
    /// Role id of the member being kicked, read by ProcessArmyCorpKicketOut.
    /// </summary>
    private long mKicketOutRoleId;

    private string mReturnArmyCorpKicketOut;

    /// <summary>
    /// Role id of the member being promoted, read by ProcessArmyCorpPostUp.
    /// </summary>
    private long mPostUpId;
    private string mReturnArmyCorpPostUp;

    /// <summary>
    /// Role id of the member being demoted, read by ProcessArmyCorpPostDown.
    /// </summary>
    private long mPostDownId;

    private string mReturnArmyCorpPostDown;

    /// <summary>
    /// Role id receiving leadership, read by ProcessArmyCorpTransfer.
    /// </summary>
    private long mTransferRoleId = 0;

    private string mReturnArmyCorpTransfer;

    private string mReturnArmyCorpMemberDynamicInitData = null;

    /// <summary>
    /// Pending application count behind the badge. It is set by the apply-num reply, the
    /// apply-update push or a loaded applicant list, and lowered by one on each successful accept
    /// or refuse.
    /// </summary>
    private int mArmyCorpArmyApplyAllNum = 0;
    private string mReturnArmyCorpArmyApply;

    /// <summary>
    /// Plain value stored by SetOtherState and returned by GetOtherState.
    /// ReturnLoadArmyCorpMainScene sets it to 0 when the player has no corps.
    /// </summary>
    private int OtherState = 0;

    private string mProcessArmyHallInit;

    /// <summary>
    /// Donation tier of the last construction request. ProcessArmyCorpConstruct records 200 for
    /// tier 1, 600 for tier 2 and 1000 for any other tier.
    /// </summary>
    private int mArmyCorpConstructType = 0;

    private string mReturnProcessArmyCorpConstruct;

    /// <summary>
    /// True when the init reply's key p is zero or below; false again after a successful
    /// construction.
    /// </summary>
    private bool mConstructionFlag = false;

    private string mProcessArmyCorpGuanGongTempleInit;

    /// <summary>
    /// True when the temple init reply's visit value is anything but 1; cleared after a successful
    /// visit. GetVisitNum reads it for the badge.
    /// </summary>
    private bool mTempFlag = false;

    /// <summary>
    /// Remaining visit count, from key a of temple init and visit replies.
    /// </summary>
    private int SurplusVisitNum = 0;

    /// <summary>
    /// Raw visit value from key b of the temple init reply.
    /// </summary>
    public int VisitNum;

    private string mProcessArmyCorpGuanGongTempVisit;

    private string mReturnArmyCorpMessageInit;

    /// <summary>
    /// Page number of the next message board request. Page 1 clears mListMessage when its reply
    /// arrives.
    /// </summary>
    private int mSendArmyCorpMessageNum = 1;

    private string mSendArmyCorpMessage;

    /// <summary>
    /// Text of the last sent note, used to build the local copy once the server accepts it.
    /// </summary>
    private string mSendArmyCorpMessageContent;

    /// <summary>
    /// Remaining note allowance, from key c of a board reply or key a of a send reply.
    /// </summary>
    private int mRemainMessageNum;

    private string mReturnInvitedPlayersList;

    /// <summary>
    /// Team ids collected from invitation replies. ProcessInvitedPlayersList appends to it, and
    /// GetTeamList returns this same list.
    /// </summary>
    private List<int> mTeamList = new List<int>();
    /// <summary>
    /// Flag that only SetArmyCorpDuplicateShow writes and GetArmyCorpDuplicateShow reads.
    /// </summary>
    private bool isShowArmyCorpDuplicate = false;
    /// <summary>
    /// Sort order for the applicant list, used by CompareArmyCorpApplyList. RANK has no case of its
    /// own and falls into the default branch, which sorts by Rank ascending.
    /// </summary>
    public enum SORTTYPE
    {
        TIME = 1,
        LEVEL = 2,
        COMBAT = 3,
        RANK = 4,
    }

    public HRLogicArmyCorp()
    {
    }

    /// <summary>
    /// Creates the shared instance through InstanceLogic on first use and returns that same object
    /// on every later call.
    /// </summary>
    public static HRLogicArmyCorp GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = InstanceLogic<HRLogicArmyCorp>();
        }
        return mInstance;
    }

    // 清除数据
    protected override void OnClearData()
    {
        // Resets the cache after the base class: scene type MAINUI, zero contribution and
        // cooldown, a fresh own corps record, and empty shop, corps, hall and applicant
        // collections. mListArmyCorpMemberData is cleared only when it exists, because it stays
        // null until the first member list reply.
        base.OnClearData();
        mArmycorpSceneType = PublicClass.ARMYCORPSCENETYPE.MAINUI;
        mContribution = 0;
        mSelfArmyCorpData = null;
        mSelfArmyCorpData = new PublicClass.ArmyCorpData();
        mDicShopProps.Clear();
        mDicArmyCorpData.Clear();
        mArmyCorpCDTime = 0;
        mConstructionFlag = false;
        mArmyHallInfoList.Clear();
        mArmyCorpCDTime = 0;
        mChangeNoticeContent = string.Empty;
        mConstructionFlag = false;
        mContribution = 0;
        mDicArmyCorpApplyList.Clear();
        mListArmyCorpApplyMemberData.Clear();
        if (mListArmyCorpMemberData != null)
        {
            mListArmyCorpMemberData.Clear();
        }
        mOpenArmycorpCurrentScene = null;
        mBuyPropsId = string.Empty;
        mChangeNoticeContent = string.Empty;
        mConstructionFlag = false;
        // Passes the shared instance to DestroyObject once the fields are reset.
        DestroyObject(mInstance);
    }

    // 注册消息
    protected override void OnRegesterNotification()
    {
        // Runs the base registration first, then adds this class's notification and server push
        // handlers.
        base.OnRegesterNotification();
        RegisterMessage();
    }
    protected override void OnDeltaUpdate(int sec)
    {
        // The base loop passes sec, but OnSecondFunction lowers each timer by exactly one per
        // call, whatever sec holds.
        base.OnDeltaUpdate(sec);
        OnSecondFunction();
    }
    #region 内部函数

    private void OnSecondFunction()
    {
        // Both countdowns stop at zero, and GetArmyCorpCDTime treats zero as no cooldown. For
        // example, a cooldown of 3 reads 2, 1, 0 over three calls and then stays at 0.
        if (mRemainingRefreshTime > 0)
        {
            mRemainingRefreshTime--;
        }
        if (mArmyCorpCDTime > 0)
        {
            mArmyCorpCDTime--;
        }
    }

    private void RegisterMessage()
    {
        // Each name here is both a handler method of this class and the string passed to
        // MessageData or PostNotification, so renaming a handler means changing both. The three
        // ReturnArmyCorpLoadingMessage names are the steps of SendArmyCorpLoadingMessage.
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpShopInitData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpInitData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpListInitData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpFindListData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAddArmyCorp");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCancelArmyCorp");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCreateArmyCorp");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpUpLevel");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpShopInitData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpShopBuyProps");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpShopBuyTreasure");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyChangeNotice");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpMemberListInitData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpApplyList");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpApply");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpRefApply");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpOnKeyRef");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpConstruct");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyHallInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnLoadArmyCorpMainScene");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpLeave");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpGuanGongTempleInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpGuanGongTempleVisit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpMemberDynamicInitData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyChangePassWorld");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyChangeDeclaration");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyDisband");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpImpeach");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpKicketOut");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpPostUp");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpPostDown");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpTransfer");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpArmyApply");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpApplyUpatae");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpMessageInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpMessage");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpLoadingMessage1Back");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpLoadingMessage2Back");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpLoadingMessage3Back");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInvitedPlayersList");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpDisbandUpatae");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnShowScenePromptText1");

        // Binds server-pushed message keys to handlers, so applicant-count changes and corps
        // disbanding reach this class without any request being sent.
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARMY_APPLY_UPDATE.ToString(), "ProcessArmyCorpApplyUpatae", true);
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARMY_DISBAND_UPDATE.ToString(), "ProcessArmyCorpDisbandUpatae", true);

    }
    #endregion
    #region 军团场景的

    /// <summary>
    /// 发送消息获取军团初始化信息
    /// </summary>
    /// <param name="scene"></param>
    public void LoadArmyCorpMainScene(GTScene scene)
    {
        // Players below level 20 get a warning text and no request is sent. GetArmyCorpMark uses
        // the same level threshold for the badge.
        if (HRLogicRole.GetInstance().GetMainRoleData().Level < 20)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("LogicArmyCorpLevelUnlock1"));
            return;
        }

        // The waiting overlay stays up until ReturnLoadArmyCorpMainScene runs. The init handler
        // posts that name on success and on failure.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicArmyCorp.GetInstance().SendArmyCorpInitData("ReturnLoadArmyCorpMainScene");
    }

    private void ReturnLoadArmyCorpMainScene(Notification ev)
    {
        // Chooses the screen from the own corps id that ProcessArmyCorpInitData has just
        // refreshed: a non-zero id opens the corps main scene, and zero opens the corps list box.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        if (mSelfArmyCorpData.Id != 0)
        {
            mArmycorpSceneType = PublicClass.ARMYCORPSCENETYPE.MAINUI;
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpMainScene), PANELTYPE.PanelScene, true, null, true);
        }
        else
        {
            mArmycorpSceneType = PublicClass.ARMYCORPSCENETYPE.NOTSCNEN;
            HRLogicArmyCorp.GetInstance().SetOtherState(0);

            // Without a corps, the list box opens over an already open main scene if one exists,
            // otherwise on its own.
            GTScene scene111 = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneArmyCorpMainScene));
            if (scene111 != null)
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpList), PANELTYPE.PanelBoxNoEffect, true, scene111, true);
            }

            else
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpList), PANELTYPE.PanelBoxNoEffect, true, null, true);
            }
        }
    }


    public GTScene GetOpenArmycorpCurrentScene()
    {
        return mOpenArmycorpCurrentScene;
    }
    /// <summary>
    /// 保存军团处于的场景类型
    /// </summary>
    /// <param name="type"></param>
    public void SetArmycorpSceneType(PublicClass.ARMYCORPSCENETYPE type, GTScene scene)
    {
        // Stores the scene and the type. Every type except MAINUI and NOTE also posts
        // RefreshDataArmyCorpMainUI so the main screen reloads its data.
        if (mOpenArmycorpCurrentScene != scene)
        {
            mOpenArmycorpCurrentScene = scene;
        }


        if (mArmycorpSceneType != type)
        {
            mArmycorpSceneType = type;
        }

        if (type != PublicClass.ARMYCORPSCENETYPE.MAINUI && type != PublicClass.ARMYCORPSCENETYPE.NOTE)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "RefreshDataArmyCorpMainUI");
        }
    }
    /// <summary>
    /// 获取军团主界面的类型
    /// </summary>
    /// <returns></returns>
    public PublicClass.ARMYCORPSCENETYPE GetArmycorpSceneType()
    {
        return mArmycorpSceneType;
    }

    public void SetArmycorpMenberType(PublicClass.ARMYCORPMEMBERTYPE type)
    {
        if (mArmycorpMenberType != type)
        {
            mArmycorpMenberType = type;
        }
    }

    public PublicClass.ARMYCORPMEMBERTYPE GetArmycorpMenberType()
    {
        return mArmycorpMenberType;
    }

    /// <summary>
    /// 获取军团数据
    /// </summary>
    /// <returns></returns>
    public PublicClass.ArmyCorpData GetSelfArmyCorpData()
    {
        // Returns the cached object itself, so callers see later updates and any edits they make
        // change the cache.
        return mSelfArmyCorpData;
    }

    /// <summary>
    /// 获取贡献
    /// </summary>
    /// <returns></returns>
    public int GetContribution()
    {
        return mContribution;
    }

    /// <summary>
    /// 获取军团CD时间
    /// </summary>
    /// <returns></returns>
    public string GetArmyCorpCDTime()
    {
        // Returns null instead of a formatted string when no cooldown is running, so callers can
        // hide the timer.
        if (mArmyCorpCDTime == 0)
        {
            return null;
        }
        return PublicFunction.TransTimeSecondIntToString(mArmyCorpCDTime);
    }

    public void SendArmyCorpInitData(string returnFunction)
    {
        // Sends an empty JSON object; the reply fills mSelfArmyCorpData, the contribution, the
        // cooldown and the player's rank.
        mReturnArmyCorpInit = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_INIT, "ProcessArmyCorpInitData", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpInitData(Notification ev)
    {
        ResultData rd = ev.data as ResultData;
        // Fields are read only on success, but the stored callback is posted either way, so it
        // must check rd.Result itself.
        if (rd.Result == 0)
        {
            Dictionary<string, string> dicKey = PublicFunction.DecodeJson(rd.JsonData);
            // Reply keys map as follows: d Build, f Bulletin, a Id, c Level, l Manifesto, e
            // MemberNum, b Name, j online count, m PassWord, h contribution, o ShopLevel, n
            // TempleLevel, q FBLevel, k cooldown, g own rank.
            mSelfArmyCorpData.Build = PublicFunction.GetIntFromDic(dicKey, "d");
            mSelfArmyCorpData.Bulletin = PublicFunction.GetStringFromDic(dicKey, "f");
            mSelfArmyCorpData.Id = PublicFunction.GetIntFromDic(dicKey, "a");
            mSelfArmyCorpData.Level = PublicFunction.GetIntFromDic(dicKey, "c");
            mSelfArmyCorpData.Manifesto = PublicFunction.GetStringFromDic(dicKey, "l");
            mSelfArmyCorpData.MemberNum = PublicFunction.GetIntFromDic(dicKey, "e");
            mSelfArmyCorpData.Name = PublicFunction.GetStringFromDic(dicKey, "b");
            mSelfArmyCorpData.OnlineMemberNum = PublicFunction.GetIntFromDic(dicKey, "j");
            mSelfArmyCorpData.PassWord = PublicFunction.GetStringFromDic(dicKey, "m");
            mContribution = PublicFunction.GetIntFromDic(dicKey, "h");
            mSelfArmyCorpData.ShopLevel = PublicFunction.GetIntFromDic(dicKey, "o");
            mSelfArmyCorpData.TempleLevel = PublicFunction.GetIntFromDic(dicKey, "n");
            mSelfArmyCorpData.FBLevel = PublicFunction.GetIntFromDic(dicKey, "q");

            mArmyCorpCDTime = PublicFunction.GetLongFromDic(dicKey, "k");
            mArmycorpMenberType = (PublicClass.ARMYCORPMEMBERTYPE)PublicFunction.GetIntFromDic(dicKey, "g");
            // An empty manifesto or bulletin is replaced with localized default text, so neither
            // cached string is empty after a successful init.
            if (mSelfArmyCorpData.Manifesto == string.Empty)
            {
                mSelfArmyCorpData.Manifesto = PLocalization.Localize("UIArmyCorpDeclarationEditor5");
            }
            if (mSelfArmyCorpData.Bulletin == string.Empty)
            {
                mSelfArmyCorpData.Bulletin = PLocalization.Localize("UIArmyCorpDeclarationEditor6");
            }
            // Key p decides construction: any positive value clears mConstructionFlag, and zero or
            // a negative value sets it.
            int mGuildHallBuildNum = PublicFunction.GetIntFromDic(dicKey, "p");
            if (mGuildHallBuildNum > 0)
            {
                mConstructionFlag = false;
            }
            else
            {
                mConstructionFlag = true;
            }
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpInit, rd);
    }

    public int GetUpLevelId()
    {
        return mUplevelId;
    }

    public void SendArmyCorpUpLevel(int id, string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // The target id is remembered because the reply carries only the new Build total, not
        // which level rose.
        mUplevelId = id;
        mReturnSendArmyCorpUpLevel = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", id.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_BUILD_UP, "ProcessArmyCorpUpLevel", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpUpLevel(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            Dictionary<string, string> dicKey = PublicFunction.DecodeJson(rd.JsonData);
            // Build always takes the server value from key a, while the level increase is applied
            // locally. For example, mUplevelId 3 with TempleLevel 2 gives TempleLevel 3; ids
            // outside 1 to 4 change only Build.
            mSelfArmyCorpData.Build = PublicFunction.GetIntFromDic(dicKey, "a");
            if (mUplevelId == 1)
            {
                mSelfArmyCorpData.Level++;
            }
            else if (mUplevelId == 2)
            {
                mSelfArmyCorpData.ShopLevel++;
            }
            else if (mUplevelId == 3)
            {
                mSelfArmyCorpData.TempleLevel++;
            }
            else if (mUplevelId == 4)
            {
                mSelfArmyCorpData.FBLevel++;
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnSendArmyCorpUpLevel, rd);

    }

    /// <summary>
    /// Runs three requests in sequence: corps init, then temple init, then the applicant count,
    /// each started from the previous step's handler. Only the final step, or the first failure,
    /// posts the caller's callback.
    /// </summary>
    public void SendArmyCorpLoadingMessage(string returnFunction)
    {
        mReturnArmyCorpLoadingMessageFunction = returnFunction;
        SendArmyCorpInitData("ReturnArmyCorpLoadingMessage1Back");
    }

    private void ReturnArmyCorpLoadingMessage1Back(Notification ev)
    {
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            SendArmyCorpGuanGongTempleInit("ReturnArmyCorpLoadingMessage2Back");
        }
        else
        {
            // A failure at any step is reported with KeyMsg set to the applicant-count message
            // name, the same value the final step uses, so the caller sees one message key for the
            // whole chain.
            rd.KeyMsg = SERVERMESSAGE.G_ARMY_APPLY_NUM.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpLoadingMessageFunction, rd);
        }
    }

    private void ReturnArmyCorpLoadingMessage2Back(Notification ev)
    {
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            SendArmyCorpArmyApply("ReturnArmyCorpLoadingMessage3Back");
        }
        else
        {
            rd.KeyMsg = SERVERMESSAGE.G_ARMY_APPLY_NUM.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpLoadingMessageFunction, rd);
        }
    }

    private void ReturnArmyCorpLoadingMessage3Back(Notification ev)
    {
        ResultData rd = ev.data as ResultData;
        // The final step forwards the applicant-count result whether it succeeded or not.
        rd.KeyMsg = SERVERMESSAGE.G_ARMY_APPLY_NUM.ToString();
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpLoadingMessageFunction, rd);
    }

    public void SendArmyChangeNotice(string content, string returnFunction)
    {
        // The new bulletin is held until the reply arrives; the cache changes only if the server
        // accepts it.
        mChangeNoticeContent = content;
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        mReturnArmyChangeNotice = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", content);
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_MODIFY_NOTICE, "ProcessArmyChangeNotice", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyChangeNotice(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            mSelfArmyCorpData.Bulletin = mChangeNoticeContent;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyChangeNotice, rd);
    }

    public void SendArmyChangePassWorld(string oldPass, string newPass, string returnFunction)
    {
        // Only the new password is remembered for the cache; both passwords are sent, the new one
        // under key a and the old one under key b.
        mChangePassword = newPass;

        HRSceneManager.GetInstance().ShowWaitingScene(true);

        mReturnArmyChangePassWorld = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", newPass);
        json.Add("b", oldPass);
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_MODIFY_PWD, "ProcessArmyChangePassWorld", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessArmyChangePassWorld(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            mSelfArmyCorpData.PassWord = mChangePassword;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyChangePassWorld, rd);
    }

    public void SendArmyChangeDeclaration(string declaration, string returnFunction)
    {
        // The declaration is held until the reply arrives and becomes Manifesto only on success.
        mChangeDeclaration = declaration;
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        mReturnArmyChangeDeclaration = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", declaration);
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_MODIFY_MANIF, "ProcessArmyChangeDeclaration", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyChangeDeclaration(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            mSelfArmyCorpData.Manifesto = mChangeDeclaration;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyChangeDeclaration, rd);
    }

    public void SendArmyDisband(string pass, string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        mReturnArmyDisband = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", pass);
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_DISBAND, "ProcessArmyDisband", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyDisband(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // On success the own corps id and name are cleared and the 43200 cooldown starts
            // locally, without waiting for a new init reply.
            mSelfArmyCorpData.Id = 0;
            mSelfArmyCorpData.Name = string.Empty;
            mArmyCorpCDTime = 43200;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyDisband, rd);
    }

    //军团解散的时候的提醒
    private void ProcessArmyCorpDisbandUpatae(Notification ev)
    {
        // Handles the server push sent when the corps is disbanded. Id and name are cleared only
        // on Result 0, but the prompt is shown in every case; closing it runs
        // ReturnShowScenePromptText1.
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            mSelfArmyCorpData.Id = 0;
            mSelfArmyCorpData.Name = string.Empty;
        }

        HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UIEliteDuplicateRewardThree104"), "ReturnShowScenePromptText1");
    }
    private void ReturnShowScenePromptText1(Notification ev)
    {
        // Returns the main UI to its home layout, then closes public scenes and shows HRSceneHome,
        // leaving the corps screens behind after a disband.
        HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(true);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(true);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(false);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(false);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        HRLogicMainUI.GetInstance().SetBottomTextState(null);

        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "返回", null);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "主页", null);

        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "开始", null);
        HRLogicMainUI.GetInstance().ClosePublicScene();
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, false);
    }
    /// <summary>
    /// 获取公会商店的刷新时间 字符串类型
    /// </summary>
    /// <returns></returns>
    public string GetRemainingRefreshTime()
    {
        // Formats the shop restock countdown, which drops by one per OnDeltaUpdate call.
        return PublicFunction.TransTimeSecondIntToString(mRemainingRefreshTime);
    }

    /// <summary>
    /// 获取公会商店的刷新时间 类型为long
    /// </summary>
    /// <returns></returns>
    public long GetRemainingRefreshTimeToLong()
    {
        return mRemainingRefreshTime;
    }

    /// <summary>
    /// 获取商店珍品的Id
    /// </summary>
    /// <returns></returns>
    public List<string> GetListShopTreasure()
    {
        // Builds a new list of treasure keys in dictionary enumeration order, logging each key.
        List<string> listTreasureId = new List<string>();
        foreach (string key in mDicTreasure.Keys)
        {
            LogManager.Log(this, "珍品ID ===" + key);
            listTreasureId.Add(key);
        }
        return listTreasureId;
    }

    public int GetShopTreasureNum(string id)
    {
        int num = 0;
        // An unknown id is logged and reads as 0, the same as sold out.
        if (!mDicTreasure.TryGetValue(id, out num))
        {
            LogManager.Log(this, "DEV:当前Id不存在id：" + id);
        }
        return num;
    }

    public List<string> GetListShopProps()
    {
        return mListShopProps;
    }

    public string GetIdByShopIndex(int index)
    {
        // Reads mListShopProps directly; an index outside the list throws
        // ArgumentOutOfRangeException.
        return mListShopProps[index];
    }
    #region 排序函数
    int paixu(string a, string b)
    {
        // Comparison used by mListShopProps.Sort: ascending OpenLevel from the shop props table.
        // Both ids must exist in that table.
        PublicClass.ArmyCorpShopPropsData data1 = HRXmlArmyCorp.GetInstance().GetArmyCorpShopPropsDataById(a);
        PublicClass.ArmyCorpShopPropsData data2 = HRXmlArmyCorp.GetInstance().GetArmyCorpShopPropsDataById(b);
        return data1.OpenLevel.CompareTo(data2.OpenLevel);
    }
    #endregion
    public int GetShopPropsNum(string id)
    {
        int num = 0;
        if (!mDicShopProps.TryGetValue(id, out num))
        {
            LogManager.Log(this, "DEV:当前Id不存在id：" + id);
        }
        return num;
    }

    public void SendArmyCorpShopInitData(string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpShopInitData = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        // The request carries the own corps id, so init must have run first.
        json.Add("a", mSelfArmyCorpData.Id.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_SHOP_INIT, "ProcessArmyCorpShopInitData", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpShopInitData(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        // All four shop collections are cleared before the result is checked, so a failed reply
        // leaves the shop empty.
        mDicShopProps.Clear();
        mDicTreasure.Clear();
        mListShopProps.Clear();
        mDicTreasureId.Clear();
        if (rd.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic_1 = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(rd.JsonData, out dic_1);
            Dictionary<string, Dictionary<string, string>> mPropsDic = PublicFunction.GetDicFromDic(dic_1, "a");
            // Key c holds the restock countdown as a string and is parsed with long.Parse.
            mRemainingRefreshTime = long.Parse(PublicFunction.GetStringFromDic(dic_1, "c", null));

            foreach (Dictionary<string, string> dic in mPropsDic.Values)
            {
                string id = PublicFunction.GetStringFromDic(dic, "b");
                int num = PublicFunction.GetIntFromDic(dic, "c");
                int DataId = PublicFunction.GetIntFromDic(dic, "a");
                // For duplicate treasure keys, the record id takes the last value seen, while the
                // count keeps the first.
                if (mDicTreasureId.ContainsKey(id))
                {
                    mDicTreasureId[id] = DataId;
                }
                else
                {
                    mDicTreasureId.Add(id, DataId);
                }

                if (!mDicTreasure.ContainsKey(id))
                {
                    mDicTreasure.Add(id, num);
                }

            }
            // Key b lists regular items as dash-separated triples joined by underscores. For
            // example, 3-1-5_4-2-0 gives key 3_1 with count 5 and key 4_2 with count 0. Every
            // triple needs at least three parts, and the third must be an integer.
            string propsStr = PublicFunction.GetStringFromDic(dic_1, "b", null);
            string[] propsStrArr = propsStr.Split('_');
            foreach (string idstr in propsStrArr)
            {
                string tempId = idstr.Split('-')[0] + "_" + idstr.Split('-')[1];
                int num = int.Parse(idstr.Split('-')[2]);
                if (!mDicShopProps.ContainsKey(tempId))
                {
                    mDicShopProps.Add(tempId, num);
                    mListShopProps.Add(tempId);
                }
            }

            //按开放等级排序，准备页面的显示数据
            mListShopProps.Sort(paixu);
        }

        // The callback is posted whether the reply succeeded or not.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpShopInitData, rd);
    }

    public void SendArmyCorpShopBuyProps(string id, string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpShopBuyProps = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", id.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_SHOP_BUY_PRO, "ProcessArmyCorpShopBuyProps", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpShopBuyProps(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            Dictionary<string, string> dicKey = PublicFunction.DecodeJson(rd.JsonData);
            // The reply names the bought item by key a and count b, and joining them with an
            // underscore gives the mDicShopProps key. For example, a 3 and b 1 give 3_1: its stock
            // drops by one and its LossProv is subtracted from mContribution. The key must already
            // be in mDicShopProps, because the indexer is used.
            mBuyPropsId = PublicFunction.GetStringFromDic(dicKey, "a");
            int num = PublicFunction.GetIntFromDic(dicKey, "b");
            mBuyPropsId = mBuyPropsId + "_" + num;

            mDicShopProps[mBuyPropsId]--;
            mContribution -= HRXmlArmyCorp.GetInstance().GetArmyCorpShopPropsDataById(mBuyPropsId).LossProv;

        }

        // These notifications go out whatever the result, so the contribution display and badges
        // refresh after every purchase attempt.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnResContribution");
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpShopBuyProps, rd);
        NotificationCenter.DefaultCenter().PostNotification(this, "ProcessAutoArmyCorpApplyMainUI", rd);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATION);
    }

    public void SendArmyCorpShopBuyTreasure(string id, string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpShopBuyTreasure = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        // Looks up the server record id for the treasure key. The key must come from a loaded
        // shop, or the indexer throws KeyNotFoundException.
        json.Add("a", mDicTreasureId[id].ToString());

        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_SHOP_BUY_TRE, "ProcessArmyCorpShopBuyTreasure", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessArmyCorpShopBuyTreasure(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            Dictionary<string, string> dicKey = PublicFunction.DecodeJson(rd.JsonData);

            int propsid = PublicFunction.GetIntFromDic(dicKey, "a");
            int num = PublicFunction.GetIntFromDic(dicKey, "b");

            // Finds the bought treasure by rebuilding its key from reply keys a and b and
            // comparing it with every loaded key. A match lowers that treasure's stock and
            // subtracts its LossProv from mContribution.
            foreach (string key in mDicTreasureId.Keys)
            {
                if (propsid + "_" + num == key)
                {
                    mBuyTreasure = key;
                    mDicTreasure[key]--;
                    mContribution -= HRXmlArmyCorp.GetInstance().GetArmyCorpShopTreasureById(mBuyTreasure).LossProv;
                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnResContribution");
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpShopBuyTreasure, rd);
        NotificationCenter.DefaultCenter().PostNotification(this, "ProcessAutoArmyCorpApplyMainUI", rd);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATION);
    }

    public string GetArmyCorpTitleByType(PublicClass.ARMYCORPMEMBERTYPE type)
    {
        // HEAD and DEPUTYHEAD have their own localized titles; every other rank gets the member
        // title.
        if (type == PublicClass.ARMYCORPMEMBERTYPE.HEAD)
        {
            return PLocalization.Localize("LogicLogicArmyCorp9");//"会长";
        }
        if (type == PublicClass.ARMYCORPMEMBERTYPE.DEPUTYHEAD)
        {
            return PLocalization.Localize("LogicLogicArmyCorp10");//"副会长";
        }
        return PLocalization.Localize("LogicLogicArmyCorp11");//"会员";
    }

    /// <summary>
    /// 获取军团列表数据（已申请的在前）
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.ArmyCorpData> GetListArmyCorpData()
    {
        // Returns clones, with applied corps first and then listed corps whose id is not in
        // mApplyList. A corps present in both collections therefore appears once, at the top.
        List<PublicClass.ArmyCorpData> list = new List<PublicClass.ArmyCorpData>();
        foreach (PublicClass.ArmyCorpData data in mApplyList.Values)
        {
            if (!list.Contains(data))
            {
                list.Add(data.Clone());
            }
        }

        foreach (PublicClass.ArmyCorpData data in mDicArmyCorpData.Values)
        {
            if (!mApplyList.ContainsKey(data.Id) && (!list.Contains(data)))
            {
                list.Add(data.Clone());
            }
        }
        return list;
    }


    public PublicClass.ArmyCorpData GetArmyCorpDataByArmyCorpId(int id)
    {
        // Looks in the browse list first, then in the applied list, and logs and returns null when
        // neither holds the id. The result is the cached object, not a copy.
        PublicClass.ArmyCorpData tempData = null;
        if (!mDicArmyCorpData.TryGetValue(id, out tempData))
        {
            if (!mApplyList.TryGetValue(id, out tempData))
            {
                LogManager.Log(this, "DEV:当前军团不存在军团Id:" + id);
            }
        }
        return tempData;
    }


    /// <summary>
    /// 获取发送军团的数量
    /// </summary>
    /// <returns></returns>
    public int GetSendArmyCorpNum()
    {
        return mSendArmyCorpNum;
    }

    public void SendArmyCorpListInitData(int num, string returnFunction)
    {
        // A plain list request ends search mode. num is the page number, and page 1 wipes the
        // cached lists when the reply arrives.
        mIsFindFlag = false;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mSendArmyCorpNum = num;
        mReturnArmyCorpListInitData = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", num.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_LIST, "ProcessArmyCorpListInitData", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    /// <summary>
    /// 获取创建军团列表的数量
    /// </summary>
    /// <returns></returns>
    public int GetCreateArmyCorpListNum()
    {
        return mCreateArmyCorpListNum;
    }

    /// <summary>
    /// 判断是否能创建军团
    /// </summary>
    /// <returns></returns>
    public bool JudgeArmyCorpIsCreate()
    {
        // Returns true only when the server total exceeds both the number of corps loaded and 10.
        // For example, total 30 with 20 loaded gives true, while total 30 with 30 loaded, or total
        // 8, gives false.
        if (mSendArmyCorpAllNum <= mDicArmyCorpData.Count || mSendArmyCorpAllNum <= 10)
        {
            return false;
        }
        return true;
    }

    public bool GetIsFindFlag()
    {
        return mIsFindFlag;
    }

    private void ProcessArmyCorpListInitData(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        // Page 1 resets both corps collections and the total before the reply is read, even if the
        // request failed.
        if (mSendArmyCorpNum == 1)
        {
            mDicArmyCorpData.Clear();
            mApplyList.Clear();
            mSendArmyCorpAllNum = 0;
        }
        if (rd.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dicKey = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(rd.JsonData, out dicKey);
            Dictionary<string, Dictionary<string, string>> applyDic = PublicFunction.GetDicFromDic(dicKey, "b");
            Dictionary<string, Dictionary<string, string>> listDic = PublicFunction.GetDicFromDic(dicKey, "a");

            // Key c is the server's total corps count; key b holds the applied corps and key a the
            // listed page.
            mSendArmyCorpAllNum = PublicFunction.GetIntFromDic(dicKey, "c", null);

            foreach (Dictionary<string, string> dic in applyDic.Values)
            {

                PublicClass.ArmyCorpData tempdata = new PublicClass.ArmyCorpData();
                tempdata.Build = PublicFunction.GetIntFromDic(dic, "g");
                tempdata.Manifesto = PublicFunction.GetStringFromDic(dic, "f");
                tempdata.MemberNum = PublicFunction.GetIntFromDic(dic, "d");
                tempdata.Name = PublicFunction.GetStringFromDic(dic, "b");
                tempdata.OnlineMemberNum = PublicFunction.GetIntFromDic(dic, "e");
                tempdata.Id = PublicFunction.GetIntFromDic(dic, "a");
                tempdata.Level = PublicFunction.GetIntFromDic(dic, "c");
                tempdata.HeadName = PublicFunction.GetStringFromDic(dic, "j");
                tempdata.CarateTime = PublicFunction.GetStringFromDic(dic, "h");
                // HeadId is parsed with long.Parse, so a non-numeric value under key i throws.
                tempdata.HeadId = long.Parse(PublicFunction.GetStringFromDic(dic, "i"));
                tempdata.HeadLevel = PublicFunction.GetIntFromDic(dic, "k");
                tempdata.Rank = PublicFunction.GetIntFromDic(dic, "l");
                tempdata.TotalFightValue = PublicFunction.GetStringFromDic(dic, "m");
                // Corps from the applied section always carry StateFlag 1.
                tempdata.StateFlag = 1;
                if (!mApplyList.ContainsKey(tempdata.Id))
                {
                    mApplyList.Add(tempdata.Id, tempdata);
                }
            }

            // Counts only corps newly added by this reply; an id already listed is logged and
            // skipped.
            mCreateArmyCorpListNum = 0;
            foreach (Dictionary<string, string> dic in listDic.Values)
            {

                PublicClass.ArmyCorpData tempdata = new PublicClass.ArmyCorpData();
                tempdata.Build = PublicFunction.GetIntFromDic(dic, "g");
                tempdata.Manifesto = PublicFunction.GetStringFromDic(dic, "f");
                tempdata.MemberNum = PublicFunction.GetIntFromDic(dic, "d");
                tempdata.Name = PublicFunction.GetStringFromDic(dic, "b");
                tempdata.OnlineMemberNum = PublicFunction.GetIntFromDic(dic, "e");
                tempdata.Id = PublicFunction.GetIntFromDic(dic, "a");
                tempdata.Level = PublicFunction.GetIntFromDic(dic, "c");
                tempdata.HeadName = PublicFunction.GetStringFromDic(dic, "j");
                tempdata.CarateTime = PublicFunction.GetStringFromDic(dic, "h");
                tempdata.HeadId = long.Parse(PublicFunction.GetStringFromDic(dic, "i"));
                tempdata.HeadLevel = PublicFunction.GetIntFromDic(dic, "k");
                tempdata.Rank = PublicFunction.GetIntFromDic(dic, "l");
                tempdata.TotalFightValue = PublicFunction.GetStringFromDic(dic, "m");
                // StateFlag mirrors membership in mApplyList: 1 when the player has applied, 0
                // otherwise.
                if (mApplyList.ContainsKey(tempdata.Id))
                {
                    tempdata.StateFlag = 1;
                }
                else
                {
                    tempdata.StateFlag = 0;
                }

                if (!mDicArmyCorpData.ContainsKey(tempdata.Id))
                {
                    mDicArmyCorpData.Add(tempdata.Id, tempdata);
                    mCreateArmyCorpListNum++;
                }
                else
                {
                    Debug.LogError("存在相同的公会Id" + tempdata.Id);
                }
            }
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpListInitData, rd);
    }

    /// <summary>
    /// 获取当前申请查找的军团的名字
    /// </summary>
    /// <returns></returns>
    public string GetFinArmyCorpName()
    {
        return mFinArmyCorpName;
    }

    public void SendArmyCorpFindListData(int num, string name, string returnFunction)
    {
        // Search shares the page number and result dictionary with the plain list and turns
        // mIsFindFlag on; it shows no waiting overlay.
        mSendArmyCorpNum = num;
        mFinArmyCorpName = name;
        mIsFindFlag = true;
        mReturnArmyCorpFindListData = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", name);
        json.Add("b", num.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_SEARCH, "ProcessArmyCorpFindListData", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpFindListData(Notification ev)
    {
        // Page 1 clears listed corps and the total but keeps mApplyList, so StateFlag can still be
        // set from earlier applications.
        if (mSendArmyCorpNum == 1)
        {
            mDicArmyCorpData.Clear();
            mSendArmyCorpAllNum = 0;
        }

        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dicKey = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(rd.JsonData, out dicKey);
            Dictionary<string, Dictionary<string, string>> listDic = PublicFunction.GetDicFromDic(dicKey, "a");
            // In search replies the total comes from key b instead of key c.
            mSendArmyCorpAllNum = PublicFunction.GetIntFromDic(dicKey, "b", null);
            mCreateArmyCorpListNum = 0;
            foreach (Dictionary<string, string> dic in listDic.Values)
            {

                PublicClass.ArmyCorpData tempdata = new PublicClass.ArmyCorpData();
                tempdata.Build = PublicFunction.GetIntFromDic(dic, "g");
                tempdata.Manifesto = PublicFunction.GetStringFromDic(dic, "f");
                tempdata.MemberNum = PublicFunction.GetIntFromDic(dic, "d");
                tempdata.Name = PublicFunction.GetStringFromDic(dic, "b");
                tempdata.OnlineMemberNum = PublicFunction.GetIntFromDic(dic, "e");
                tempdata.Id = PublicFunction.GetIntFromDic(dic, "a");
                tempdata.Level = PublicFunction.GetIntFromDic(dic, "c");
                tempdata.HeadName = PublicFunction.GetStringFromDic(dic, "j");
                tempdata.CarateTime = PublicFunction.GetStringFromDic(dic, "h");
                tempdata.HeadId = long.Parse(PublicFunction.GetStringFromDic(dic, "i"));
                tempdata.HeadLevel = PublicFunction.GetIntFromDic(dic, "k");
                tempdata.Rank = PublicFunction.GetIntFromDic(dic, "l");
                tempdata.TotalFightValue = PublicFunction.GetStringFromDic(dic, "m");
                if (mApplyList.ContainsKey(tempdata.Id))
                {
                    tempdata.StateFlag = 1;
                }
                else
                {
                    tempdata.StateFlag = 0;
                }


                if (!mDicArmyCorpData.ContainsKey(tempdata.Id))
                {
                    mDicArmyCorpData.Add(tempdata.Id, tempdata);
                    mCreateArmyCorpListNum++;
                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpFindListData, rd);
    }
    /// <summary>
    /// 获取当前要申请加入的军团数据
    /// </summary>
    /// <returns></returns>
    public int GetCurrentAddId()
    {
        return mAddId;
    }

    public void SendAddArmyCorp(int id, string returnFunction)
    {

        // Remembers the id so the handler can mark that corps once the server accepts the
        // application.
        mAddId = id;
        mReturnAddArmyCorp = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", id.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_APPLY, "ProcessAddArmyCorp", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessAddArmyCorp(Notification ev)
    {
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // On success the listed corps gets StateFlag 1 and the same object is added to
            // mApplyList. The id is expected in mDicArmyCorpData, because the add reads it through
            // the indexer.
            if (mDicArmyCorpData.ContainsKey(mAddId))
            {
                mDicArmyCorpData[mAddId].StateFlag = 1;
            }
            if (!mApplyList.ContainsKey(mAddId))
            {
                mApplyList.Add(mAddId, mDicArmyCorpData[mAddId]);
            }
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnAddArmyCorp, rd);
    }

    /// <summary>
    /// 获取当前要取消申请加入的军团Id
    /// </summary>
    /// <returns></returns>
    public int GetCurrentCancelId()
    {
        return mCancelId;
    }

    public void SendCancelArmyCorp(int id, string returnFunction)
    {

        // Remembers the id so the handler can unmark that corps once the server accepts the
        // cancellation.
        mCancelId = id;
        mReturnCancelArmyCorp = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", id.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_CANCEL, "ProcessCancelArmyCorp", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessCancelArmyCorp(Notification ev)
    {
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // On success the listed corps returns to StateFlag 0 and leaves mApplyList; an id
            // found in neither collection is ignored.
            if (mDicArmyCorpData.ContainsKey(mCancelId))
            {
                mDicArmyCorpData[mCancelId].StateFlag = 0;
            }
            if (mApplyList.ContainsKey(mCancelId))
            {
                mApplyList.Remove(mCancelId);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnCancelArmyCorp, rd);
    }

    public void SendCreateArmyCorp(int type, string name, string returnFunction)
    {
        mReturnCreateArmyCorp = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        // Sends the creation type under key a and the name under key b.
        json.Add("a", type.ToString());
        json.Add("b", name.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_CREATE, "ProcessCreateArmyCorp", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }


    private void ProcessCreateArmyCorp(Notification ev)
    {

        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // Only the new corps id is stored, from key a. The other fields of mSelfArmyCorpData
            // keep their old values until the next init request.
            Dictionary<string, string> dicKey = PublicFunction.DecodeJson(rd.JsonData);
            mSelfArmyCorpData.Id = PublicFunction.GetIntFromDic(dicKey, "a");
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnCreateArmyCorp, rd);


    }

    public int GetMemberSceneType()
    {
        return mMemberSceneType;
    }

    public void SetMemberSceneType(int type)
    {
        // Switching to mode 2 also resets the applicant sort to TIME.
        if (type == 2)
        {
            mSortType = SORTTYPE.TIME;
        }
        mMemberSceneType = type;
        LogManager.Log(this, "SetMemberSceneType ----" + mMemberSceneType);
    }
    #region 军团成员列表

    public List<PublicClass.ArmyCorpMemberData> GetListArmyCorpMemberData()
    {
        return mListArmyCorpMemberData;
    }

    public PublicClass.ArmyCorpMemberData GetArmyCorpMemberDataByIndex(int index)
    {
        // Returns a clone, so caller edits do not reach the cache, or null when the index is past
        // the end. The member list must have loaded at least once, since it starts as null.
        if (mListArmyCorpMemberData.Count > index)
        {
            return mListArmyCorpMemberData[index].Clone();
        }
        return null;
    }

    public PublicClass.ArmyCorpMemberData GetArmyCorpMemberDataById(long index)
    {
        // Unlike the index getter, this returns the cached object itself, not a clone.
        if (mDicArmyCorpMemberData.ContainsKey(index))
        {
            return mDicArmyCorpMemberData[index];
        }
        return null;
    }

    /// <summary>
    /// 比较成员列表
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    int CompareList(PublicClass.ArmyCorpMemberData a, PublicClass.ArmyCorpMemberData b)
    {
        // Sort order: OnlineState ascending, so state 0 (online) comes first; then
        // AllContribution, Combat and Level descending; then InTime ascending as a string. For
        // example, two online members with contributions 500 and 300 sort the 500 first.
        if (a.OnlineState.CompareTo(b.OnlineState) == 0)
        {
            if (b.AllContribution.CompareTo(a.AllContribution) == 0)
            {
                if (b.Combat.CompareTo(a.Combat) == 0)
                {
                    if (b.Level.CompareTo(a.Level) == 0)
                    {
                        return a.InTime.CompareTo(b.InTime);
                    }
                    else
                    {
                        return b.Level.CompareTo(a.Level);
                    }
                }
                else
                {
                    return b.Combat.CompareTo(a.Combat);
                }
            }
            return b.AllContribution.CompareTo(a.AllContribution);
        }
        return a.OnlineState.CompareTo(b.OnlineState);
    }


    /// <summary>
    /// 将秒级时间戳转换为本地时间
    /// </summary>
    /// <param name="now"></param>
    /// <returns></returns>
    private DateTime GetNoralTime(string now)
    {
        // Appends seven zeros to a seconds count, which turns it into .NET ticks of 100
        // nanoseconds, and adds that span to the Unix epoch converted to local time. For example,
        // 60 becomes 600000000 ticks, which is 60 seconds. The string must hold digits only, or
        // long.Parse throws.
        string str = now;
        DateTime dt_1970 = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long tricks_1970 = long.Parse(str + "0000000");//日记记录的上次的时间
        TimeSpan toNow = new TimeSpan(tricks_1970);
        return dt_1970.Add(toNow);
    }

    private TimeSpan GetNowTimeDifference(string time)
    {
        DateTime date = GetNoralTime(time);
        // Elapsed time from the converted timestamp to the local clock now.
        return System.DateTime.Now.Subtract(date);
    }

    public void SendArmyCorpMemberListInitData(string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpMemberListInitData = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_MEMBER_LIST, "ProcessArmyCorpMemberListInitData", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);

    }

    private void ProcessArmyCorpMemberListInitData(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // Member caches are rebuilt and search mode is turned off only on success; a failed
            // reply keeps the previous lists.
            mDicArmyCorpMemberData.Clear();
            mDicArmyCorpApplyList.Clear();
            mIsFindFlag = false;

            if (mListArmyCorpMemberData == null)
            {
                mListArmyCorpMemberData = new List<PublicClass.ArmyCorpMemberData>();
            }
            mListArmyCorpMemberData.Clear();

            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dicKey = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            PublicFunction.DecodeJson(rd.JsonData, out dicKey);

            Dictionary<string, Dictionary<string, string>> dicData = PublicFunction.GetDicFromDic(dicKey, "a");

            foreach (Dictionary<string, string> dic in dicData.Values)
            {
                PublicClass.ArmyCorpMemberData memberData = new PublicClass.ArmyCorpMemberData();
                memberData.MemberType = (PublicClass.ARMYCORPMEMBERTYPE)PublicFunction.GetIntFromDic(dic, "h");
                memberData.Name = PublicFunction.GetStringFromDic(dic, "b");
                memberData.OnlineState = PublicFunction.GetIntFromDic(dic, "e");

                // Key l is seconds since the member was last online, split into whole days,
                // remaining hours and remaining minutes, with minutes raised to at least 1. For
                // example, 90061 gives 1 day, 1 hour, 1 minute; 3000 gives 0, 0, 50; and 30 gives
                // 1 minute.
                long onlineTime = PublicFunction.GetLongFromDic(dic, "l");

                long Day = onlineTime / 86400;
                long Hour = (onlineTime - Day * 3600 * 24) / 3600;
                long minute = (onlineTime - Day * 3600 * 24 - Hour * 3600) / 60;
                if (minute < 1)
                {
                    minute = 1;
                }
                // State 0 shows the online text; otherwise the largest non-zero unit is used. For
                // example, 90061 seconds picks the day text with 1, and 3000 picks the minute text
                // with 50.
                if (memberData.OnlineState == 0)
                {
                    memberData.OnlineDescription = PLocalization.Localize("LogicLogicArmyCorp1");//"在线";
                }
                else if (Day > 0)
                {
                    memberData.OnlineDescription = PLocalization.Localize("LogicLogicArmyCorp2").Replace("{0}", Day.ToString()).Replace("{1}", PLocalization.Localize("LogicLogicArmyCorp8"));//"{0}"天前;
                }
                else if (Hour > 0)
                {
                    memberData.OnlineDescription = PLocalization.Localize("LogicLogicArmyCorp2").Replace("{0}", Hour.ToString()).Replace("{1}", PLocalization.Localize("LogicLogicArmyCorp6"));//小时前
                }
                else
                {
                    memberData.OnlineDescription = PLocalization.Localize("LogicLogicArmyCorp2").Replace("{0}", minute.ToString()).Replace("{1}", PLocalization.Localize("LogicLogicArmyCorp7"));//分钟前
                }
                memberData.Rank = PublicFunction.GetIntFromDic(dic, "f");
                memberData.AllContribution = PublicFunction.GetIntFromDic(dic, "g");
                // Every member row gets the player's own spendable contribution, not that
                // member's.
                memberData.SurplusContribution = mContribution;
                memberData.Level = PublicFunction.GetIntFromDic(dic, "c");
                memberData.Combat = PublicFunction.GetIntFromDic(dic, "d");
                memberData.InTime = PublicFunction.GetStringFromDic(dic, "k");
                int Id = PublicFunction.GetIntFromDic(dic, "j");
                int inscription = PublicFunction.GetIntFromDic(dic, "i");
                // Key m divided by 86400 gives whole days, raised to at least 1. It is used only
                // when both the inscription and key j are zero or below.
                int buildTime = PublicFunction.GetIntFromDic(dic, "m") / 86400;
                if (buildTime < 1)
                {
                    buildTime = 1;
                }
                memberData.Sex = (PublicClass.ROLESEXTYPE)PublicFunction.GetIntFromDic(dic, "n");
                memberData.StarLevel = PublicFunction.GetIntFromDic(dic, "o");
                // Build description priority: a positive inscription shows text 5 with that
                // number; otherwise a positive key j shows text 4; otherwise text 3 with the day
                // count.
                if (inscription > 0)
                {
                    memberData.BulidDescription = PLocalization.Localize("LogicLogicArmyCorp5").Replace("{0}", inscription.ToString());
                }
                else if (Id > 0)
                {
                    memberData.BulidDescription = PLocalization.Localize("LogicLogicArmyCorp4");
                }
                else
                {
                    memberData.BulidDescription = PLocalization.Localize("LogicLogicArmyCorp3").Replace("{0}", buildTime.ToString());
                }

                // If the reply repeats a role id, the first entry is kept.
                memberData.Id = PublicFunction.GetLongFromDic(dic, "a");
                if (!mDicArmyCorpMemberData.ContainsKey(memberData.Id))
                {
                    mDicArmyCorpMemberData.Add(memberData.Id, memberData);
                }
            }

            foreach (PublicClass.ArmyCorpMemberData data in mDicArmyCorpMemberData.Values)
            {
                if (!mListArmyCorpMemberData.Contains(data))
                {
                    mListArmyCorpMemberData.Add(data);
                }
            }
            // The player's own entry is taken out, the rest are sorted, and a clone of the own
            // entry goes back at index 0, so the player always heads the list. The reply must
            // include the player's RoleId, or the dictionary indexer throws. Because index 0 is a
            // clone, later edits to the dictionary entry must also be made in the list.
            mListArmyCorpMemberData.Remove(mDicArmyCorpMemberData[HRLogicRole.GetInstance().GetMainRoleData().RoleId]);
            mListArmyCorpMemberData.Sort(CompareList);
            mListArmyCorpMemberData.Insert(0, mDicArmyCorpMemberData[HRLogicRole.GetInstance().GetMainRoleData().RoleId].Clone());

        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpMemberListInitData, rd);
    }

    #endregion

    #region 军团申请列表

    public void SetSortType(SORTTYPE type)
    {
        mSortType = type;
    }

    public SORTTYPE GetSortType()
    {
        return mSortType;
    }

    public PublicClass.ArmyCorpMemberData GetArmyCorpApplyMemberDataByIndex(int index)
    {
        if (mListArmyCorpApplyMemberData.Count > index)
        {
            return mListArmyCorpApplyMemberData[index].Clone();
        }
        return null;
    }

    public List<PublicClass.ArmyCorpMemberData> GetArmyCorpApplyList()
    {
        List<PublicClass.ArmyCorpMemberData> list = new List<PublicClass.ArmyCorpMemberData>();
        // Sorts the stored applicant list in place by the current sort type before copying, so the
        // cached order changes with each call.
        mListArmyCorpApplyMemberData.Sort(CompareArmyCorpApplyList);
        foreach (PublicClass.ArmyCorpMemberData data in mListArmyCorpApplyMemberData)
        {
            PublicClass.ArmyCorpMemberData tempData = data.Clone();
            list.Add(tempData);
        }
        return list;
    }

    /// <summary>
    /// 比较申请列表
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    int CompareArmyCorpApplyList(PublicClass.ArmyCorpMemberData a, PublicClass.ArmyCorpMemberData b)
    {
        // TIME sorts InTime descending as strings, LEVEL and COMBAT sort descending, and any other
        // type, RANK included, sorts by Rank ascending.
        switch (mSortType)
        {
            case SORTTYPE.TIME:
                return b.InTime.CompareTo(a.InTime);
            case SORTTYPE.LEVEL:
                return b.Level.CompareTo(a.Level);
            case SORTTYPE.COMBAT:
                return b.Combat.CompareTo(a.Combat);
            default:
                return a.Rank.CompareTo(b.Rank);
        }
    }

    public void SendArmyCorpApplyList(string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpApplyList = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        // Requests applicants of the own corps id, so init must have run first.
        json.Add("a", mSelfArmyCorpData.Id.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_APPLY_LIST, "ProcessArmyCorpApplyList", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpApplyList(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // Both applicant collections are rebuilt from the reply, whose entries are keyed by
            // integers, and the pending count is then set to the number loaded.
            mDicArmyCorpApplyList.Clear();
            mListArmyCorpApplyMemberData.Clear();
            Dictionary<int, Dictionary<string, string>> dicKey = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(rd.JsonData, out dicKey);
            if (dicKey != null)
            {
                foreach (Dictionary<string, string> dic in dicKey.Values)
                {
                    PublicClass.ArmyCorpMemberData tempdata = new PublicClass.ArmyCorpMemberData();
                    tempdata.Id = PublicFunction.GetLongFromDic(dic, "a");
                    tempdata.InTime = PublicFunction.GetStringFromDic(dic, "c");
                    tempdata.Level = PublicFunction.GetIntFromDic(dic, "b");
                    tempdata.Name = PublicFunction.GetStringFromDic(dic, "d");
                    tempdata.Combat = PublicFunction.GetIntFromDic(dic, "e");
                    tempdata.Rank = PublicFunction.GetIntFromDic(dic, "f");
                    tempdata.Sex = (PublicClass.ROLESEXTYPE)PublicFunction.GetIntFromDic(dic, "g");
                    tempdata.StarLevel = PublicFunction.GetIntFromDic(dic, "h");
                    if (!mListArmyCorpApplyMemberData.Contains(tempdata))
                    {
                        mListArmyCorpApplyMemberData.Add(tempdata);
                    }
                    if (!mDicArmyCorpApplyList.ContainsKey(tempdata.Id))
                    {
                        mDicArmyCorpApplyList.Add(tempdata.Id, tempdata);
                    }
                }
                ArmyCorpArmyApplyAllNum = mListArmyCorpApplyMemberData.Count;
            }
        }
        // Both badge kinds refresh after every applicant list reply, successful or not.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpApplyList, rd);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATION);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATIONMEMBER);
    }

    public void SendArmyCorpApply(long applyRoleId, string returnFunction)
    {
        // Accept and refuse share mApplyRoleId, which their handlers read back.
        mApplyRoleId = applyRoleId;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpApply = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", mSelfArmyCorpData.Id.ToString());
        json.Add("b", applyRoleId.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_AGREE_APPLY, "ProcessArmyCorpApply", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpApply(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // On success, an applicant known to the cache leaves both collections, the pending
            // count drops by one and the badges refresh. An unknown role id changes nothing, but
            // the callback is still posted.
            if (mDicArmyCorpApplyList.ContainsKey(mApplyRoleId))
            {
                if (mListArmyCorpApplyMemberData.Contains(mDicArmyCorpApplyList[mApplyRoleId]))
                {
                    mListArmyCorpApplyMemberData.Remove(mDicArmyCorpApplyList[mApplyRoleId]);
                }
                mArmyCorpArmyApplyAllNum--;

                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATION);
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATIONMEMBER);
                NotificationCenter.DefaultCenter().PostNotification(this, "ProcessAutoArmyCorpApplyMainUI", rd);
                mDicArmyCorpApplyList.Remove(mApplyRoleId);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpApply, rd);
    }

    public void SendArmyCorpRefApply(long applyRoleId, string returnFunction)
    {
        mApplyRoleId = applyRoleId;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpRefApply = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", mSelfArmyCorpData.Id.ToString());
        json.Add("b", applyRoleId.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_REF_APPLY, "ProcessArmyCorpRefApply", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpRefApply(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // Refusing works like accepting: the applicant leaves the list and the dictionary, the
            // count drops by one and the badges refresh.
            if (mDicArmyCorpApplyList.ContainsKey(mApplyRoleId))
            {
                for (int i = 0; i < mListArmyCorpApplyMemberData.Count; i++)
                {
                    if (mListArmyCorpApplyMemberData[i] == mDicArmyCorpApplyList[mApplyRoleId])
                    {
                        mListArmyCorpApplyMemberData.Remove(mDicArmyCorpApplyList[mApplyRoleId]);
                    }
                }
                mDicArmyCorpApplyList.Remove(mApplyRoleId);
                mArmyCorpArmyApplyAllNum--;

                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATION);
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATIONMEMBER);
                NotificationCenter.DefaultCenter().PostNotification(this, "ProcessAutoArmyCorpApplyMainUI", rd);
            }
        }
        LogManager.Log(this, "mReturnArmyCorpRefApply ===" + mReturnArmyCorpRefApply);
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpRefApply, rd);
    }

    public void SendArmyCorpOnKeyRef(string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpOnKeyRef = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", mSelfArmyCorpData.Id.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_ONEKEY_REF, "ProcessArmyCorpOnKeyRef", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpOnKeyRef(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // One-key refusal empties both applicant collections on success.
            mDicArmyCorpApplyList.Clear();
            mListArmyCorpApplyMemberData.Clear();
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpOnKeyRef, rd);
    }



    public void SendArmyCorpLeave(string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpLeave = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_LEAVE, "ProcessArmyCorpLeave", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpLeave(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // Leaving clears the own corps id and name, so the next corps entry opens the corps
            // list.
            mSelfArmyCorpData.Id = 0;
            mSelfArmyCorpData.Name = string.Empty;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpLeave, rd);
    }

    public void SendArmyCorpImpeach(long roleId, string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpImpeach = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", roleId.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_IMPEACH, "ProcessArmyCorpImpeach", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpImpeach(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // A successful impeachment marks the player's own dictionary entry as HEAD, if that
            // entry is loaded.
            if (mDicArmyCorpMemberData.ContainsKey(HRLogicRole.GetInstance().GetMainRoleData().RoleId))
            {
                mDicArmyCorpMemberData[HRLogicRole.GetInstance().GetMainRoleData().RoleId].MemberType = PublicClass.ARMYCORPMEMBERTYPE.HEAD;
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpImpeach, rd);
    }

    public long GetKicketOutRoleId()
    {
        return mKicketOutRoleId;
    }

    public void SendArmyCorpKicketOut(long roleId, string returnFunction)
    {
        mKicketOutRoleId = roleId;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpKicketOut = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", roleId.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_KICKET_OUT, "ProcessArmyCorpKicketOut", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpKicketOut(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            if (mDicArmyCorpMemberData.ContainsKey(mKicketOutRoleId))
            {
                mDicArmyCorpMemberData.Remove(mKicketOutRoleId);
            }
            // The loop looks for the list entry whose Id matches the kicked role, with the last
            // match winning, and that entry is then removed from the list.
            PublicClass.ArmyCorpMemberData data = new PublicClass.ArmyCorpMemberData();
            foreach (PublicClass.ArmyCorpMemberData temp in mListArmyCorpMemberData)
            {
                if (temp.Id == mKicketOutRoleId)
                {
                    data = temp;
                }
            }
            if (mListArmyCorpMemberData.Contains(data))
            {
                mListArmyCorpMemberData.Remove(data);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpKicketOut, rd);
    }


    /// <summary>
    /// 获取副指挥官Id
    /// </summary>
    /// <returns></returns>
    public long GetPostUpId()
    {
        return mPostUpId;
    }

    public void SendArmyCorpPostUp(long roleId, string returnFunction)
    {
        mPostUpId = roleId;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpPostUp = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", roleId.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_POST_UP, "ProcessArmyCorpPostUp", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpPostUp(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;

        if (rd.Result == 0)
        {
            // Marks the promoted member as DEPUTYHEAD in the member dictionary and in every
            // mListArmyCorpApplyMemberData entry with that id.
            if (mDicArmyCorpMemberData.ContainsKey(mPostUpId))
            {
                mDicArmyCorpMemberData[mPostUpId].MemberType = PublicClass.ARMYCORPMEMBERTYPE.DEPUTYHEAD;
            }
            foreach (PublicClass.ArmyCorpMemberData data in mListArmyCorpApplyMemberData)
            {
                if (data.Id == mPostUpId)
                {
                    data.MemberType = PublicClass.ARMYCORPMEMBERTYPE.DEPUTYHEAD;
                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpPostUp, rd);
    }

    /// <summary>
    /// 获取会员Id
    /// </summary>
    /// <returns></returns>
    public long GetPostDownId()
    {
        return mPostDownId;
    }

    public void SendArmyCorpPostDown(long roleId, string returnFunction)
    {
        mPostDownId = roleId;

        //发送请求
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpPostDown = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", roleId.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_POST_DOWN, "ProcessArmyCorpPostDown", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpPostDown(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // Demotion updates both the dictionary entry and any list entry with the id. These can
            // be separate objects, since index 0 of the list is a clone.
            if (mDicArmyCorpMemberData.ContainsKey(mPostDownId))
            {
                mDicArmyCorpMemberData[mPostDownId].MemberType = PublicClass.ARMYCORPMEMBERTYPE.MEMBER;
            }

            foreach (PublicClass.ArmyCorpMemberData data in mListArmyCorpMemberData)
            {
                if (data.Id == mPostDownId)
                {
                    data.MemberType = PublicClass.ARMYCORPMEMBERTYPE.MEMBER;
                }
            }



        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpPostDown, rd);
    }

    /// <summary>
    /// 获取移交玩家Id
    /// </summary>
    /// <returns></returns>
    public long GetTransferRoleId()
    {
        return mTransferRoleId;
    }

    public void SendArmyCorpTransfer(long roleId, string passWord, string returnFunction)
    {
        mTransferRoleId = roleId;
        //发送请求
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpTransfer = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", roleId.ToString());
        json.Add("b", passWord);
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_TRANSFER, "ProcessArmyCorpTransfer", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpTransfer(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // A successful transfer makes the target HEAD and the player MEMBER in both the
            // dictionary and the list, because the player's list entry is a clone the dictionary
            // update does not reach. HeadId and mArmycorpMenberType change too, and the main UI is
            // told to refresh.
            mSelfArmyCorpData.HeadId = mTransferRoleId;
            mArmycorpMenberType = PublicClass.ARMYCORPMEMBERTYPE.MEMBER;
            if (mDicArmyCorpMemberData.ContainsKey(mTransferRoleId))
            {
                mDicArmyCorpMemberData[mTransferRoleId].MemberType = PublicClass.ARMYCORPMEMBERTYPE.HEAD;
            }

            foreach (PublicClass.ArmyCorpMemberData data in mListArmyCorpMemberData)
            {
                if (data.Id == mTransferRoleId)
                {
                    data.MemberType = PublicClass.ARMYCORPMEMBERTYPE.HEAD;
                }
            }

            if (mDicArmyCorpMemberData.ContainsKey(HRLogicRole.GetInstance().GetMainRoleData().RoleId))
            {
                mDicArmyCorpMemberData[HRLogicRole.GetInstance().GetMainRoleData().RoleId].MemberType = PublicClass.ARMYCORPMEMBERTYPE.MEMBER;
            }

            foreach (PublicClass.ArmyCorpMemberData data in mListArmyCorpMemberData)
            {
                if (data.Id == HRLogicRole.GetInstance().GetMainRoleData().RoleId)
                {
                    data.MemberType = PublicClass.ARMYCORPMEMBERTYPE.MEMBER;
                }
            }
            NotificationCenter.DefaultCenter().PostNotification(this, "RefreshDataArmyCorpMainUI");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpTransfer, rd);
    }

    #endregion

    public PublicClass.ArmyCorpDynamicData GetArmyCorpDynamicDataByIndex(int index)
    {
        // Returns a clone of the entry at that index, or logs and returns null when the index is
        // past the end.
        if (mListArmyCorpDynamicData.Count > index)
        {
            return mListArmyCorpDynamicData[index].Clone();
        }
        LogManager.Log(this, "DEV:当前ID不存在军团动态列表中id =" + index);
        return null;
    }

    /// <summary>
    /// 获取军团动态数据列表
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.ArmyCorpDynamicData> GetListArmyCorpDynamicData()
    {
        List<PublicClass.ArmyCorpDynamicData> tempList = new List<PublicClass.ArmyCorpDynamicData>();
        // Walks the log from the end, so the reply's last entry comes first, cloning each one.
        for (int i = mListArmyCorpDynamicData.Count - 1; i >= 0; i--)
        {
            PublicClass.ArmyCorpDynamicData tempData = mListArmyCorpDynamicData[i];
            tempList.Add(tempData.Clone());
        }
        return tempList;
    }

    public void SendArmyCorpMemberDynamicInitData(string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpMemberDynamicInitData = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_LOG_INIT, "ProcessArmyCorpMemberDynamicInitData", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessArmyCorpMemberDynamicInitData(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> dicKey = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(rd.JsonData, out dicKey);
            // The old log is cleared only on success, so a failed reply keeps the previous
            // entries.
            mListArmyCorpDynamicData.Clear();
            if (dicKey != null)
            {
                foreach (Dictionary<string, string> dic in dicKey.Values)
                {
                    PublicClass.ArmyCorpDynamicData data = new PublicClass.ArmyCorpDynamicData();
                    // Wraps the text in color markup: it opens in ffff00, each underscore switches
                    // to ffffff and each hyphen closes a color. For example, A_B- becomes
                    // [ffff00]A[ffffff]B[-][-].
                    data.Content = "[ffff00]" + PublicFunction.GetStringFromDic(dic, "d").Replace("_", "[ffffff]").Replace("-", "[-]") + "[-]";
                    data.RoleID = PublicFunction.GetLongFromDic(dic, "a");
                    data.Sex = (PublicClass.ROLESEXTYPE)PublicFunction.GetIntFromDic(dic, "e");
                    data.StarLevel = PublicFunction.GetIntFromDic(dic, "f");
                    data.Level = PublicFunction.GetIntFromDic(dic, "b");
                    data.Time = PublicFunction.GetStringFromDic(dic, "c");
                    // Plus signs in the time string are turned into spaces for display.
                    if (data.Time.Contains("+"))
                    {
                        data.Time = data.Time.Replace("+", " ");
                    }
                    mListArmyCorpDynamicData.Add(data);
                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpMemberDynamicInitData, rd);
    }

    #endregion



    #region 军团红点功能（更新申请标记 ）

    public bool ArmyCorpIsHaveArmyApply
    {
        get
        {
            // True while at least one application is pending.
            if (ArmyCorpArmyApplyAllNum > 0)
            {
                return true;
            }
            return false;
        }
    }

    public int ArmyCorpArmyApplyNumMark()
    {
        // Returns 0 to show the applicant badge and -1 to hide it. Only ranks other than MEMBER
        // with pending applications get 0.
        if (HRLogicArmyCorp.GetInstance().GetArmycorpMenberType() != PublicClass.ARMYCORPMEMBERTYPE.MEMBER)
        {
            if (mArmyCorpArmyApplyAllNum > 0)
            {
                return 0;
            }
            return -1;
        }
        return -1;
    }


    public int ArmyCorpArmyApplyAllNum
    {
        get
        {
            return mArmyCorpArmyApplyAllNum;
        }
        set
        {
            mArmyCorpArmyApplyAllNum = value;
        }
    }

    /// <summary>
    /// 注册发送军团主页面的申请总数的协议
    /// </summary>
    public void RegisterSendArmyCorpArmyApplyMessage()
    {
        // Clears the stored callback name and routes server pushes of the applicant-count message
        // to ProcessArmyCorpArmyApply, so pushed counts update the cache the same way as requested
        // ones.
        mReturnArmyCorpArmyApply = string.Empty;
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARMY_APPLY_NUM.ToString(), "ProcessArmyCorpArmyApply", true);
    }

    /// <summary>
    /// 发送请求获取军团主界面的申请总数
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendArmyCorpArmyApply(string returnFunction)
    {
        // Unlike most requests here, this one shows no waiting overlay, which lets it run silently
        // as the last step of the loading chain.
        mReturnArmyCorpArmyApply = returnFunction;

        Dictionary<string, string> json = new Dictionary<string, string>();
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_APPLY_NUM, "ProcessArmyCorpArmyApply", data, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);

    }

    private void ProcessArmyCorpArmyApply(Notification ev)
    {
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            Dictionary<string, string> dic_1 = PublicFunction.DecodeJson(rd.JsonData);
            // Key a is the total number of pending applications.
            mArmyCorpArmyApplyAllNum = PublicFunction.GetIntFromDic(dic_1, "a");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpArmyApply, rd);
    }


    /// <summary>
    /// 军团申请列表改变时接受主动推送更新申请标识
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessArmyCorpApplyUpatae(Notification ev)
    {
        // Handles the pushed applicant update. The count changes only on success, but the badges
        // and the main UI notification are posted in every case.
        ResultData rd = ev.data as ResultData;

        if (rd.Result == 0)
        {
            Dictionary<string, string> dic_1 = PublicFunction.DecodeJson(rd.JsonData);
            mArmyCorpArmyApplyAllNum = PublicFunction.GetIntFromDic(dic_1, "a");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATION);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATIONMEMBER);
        NotificationCenter.DefaultCenter().PostNotification(this, "ProcessAutoArmyCorpApplyMainUI", rd);
    }


    #endregion

    #region  右侧功能模块按钮

    public void SetOtherState(int state)
    {
        OtherState = state;
    }

    public int GetOtherState()
    {
        return OtherState;
    }
    /// <summary>
    /// 获取大厅信息
    /// </summary>
    /// <param name="funtion"></param>
    public void SendArmyHallInit(string funtion)
    {

        // Shows the waiting overlay; ProcessArmyHallInit hides it again and posts the stored name.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mProcessArmyHallInit = funtion;
        Dictionary<string, string> json = new Dictionary<string, string>();
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_HALL_INIT, "ProcessArmyHallInit", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    public List<PublicClass.ArmyHallInfo> GetArmyHallInfoList()
    {
        List<PublicClass.ArmyHallInfo> list = new List<PublicClass.ArmyHallInfo>();
        int num = mArmyHallInfoList.Count;
        // Returns a new list in reverse order of mArmyHallInfoList; the entries are the cached
        // objects.
        for (int i = num - 1; i >= 0; i--)
        {
            list.Add(mArmyHallInfoList[i]);
        }
        return list;
    }


    /// <summary>
    /// 获取当前是否可以建设的标识
    /// </summary>
    /// <returns></returns>
    public bool GetConstructionFlag()
    {
        return mConstructionFlag;
    }

    private void ProcessArmyHallInit(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        // The list is cleared before the result is checked, so a failed reply leaves no hall
        // records. Entries with Id 0 are skipped.
        mArmyHallInfoList.Clear();
        if (rd.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> dicKey = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(rd.JsonData, out dicKey);
            if (dicKey != null)
            {
                foreach (Dictionary<string, string> dic in dicKey.Values)
                {
                    PublicClass.ArmyHallInfo tempInfo = new PublicClass.ArmyHallInfo();
                    tempInfo.Id = PublicFunction.GetLongFromDic(dic, "a");
                    tempInfo.Name = PublicFunction.GetStringFromDic(dic, "b");
                    tempInfo.Construction = PublicFunction.GetIntFromDic(dic, "c");
                    if (tempInfo.Id != 0)
                    {
                        mArmyHallInfoList.Add(tempInfo);
                    }
                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessArmyHallInit, rd);
    }


    public void SendArmyCorpConstruct(int type, string returnFunction)
    {
        // The tier is remembered so the handler can build the local donation record.
        mArmyCorpConstructType = type;

        mReturnProcessArmyCorpConstruct = returnFunction;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", type.ToString());
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_CONSTRUCT, "ProcessArmyCorpConstruct", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpConstruct(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // On success, construction is closed again, Build and contribution take the server
            // values from keys a and b, and a record for the player goes to the front. Tier 1
            // records 200, tier 2 records 600, and any other tier records 1000.
            mConstructionFlag = false;
            Dictionary<string, string> dicKey = PublicFunction.DecodeJson(rd.JsonData);
            mSelfArmyCorpData.Build = PublicFunction.GetIntFromDic(dicKey, "a");
            mContribution = PublicFunction.GetIntFromDic(dicKey, "b");
            PublicClass.ArmyHallInfo tempInfo = new PublicClass.ArmyHallInfo();
            tempInfo.Id = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
            tempInfo.Name = HRLogicRole.GetInstance().GetMainRoleData().UName;
            if (mArmyCorpConstructType == 1)
            {
                tempInfo.Construction = 200;
            }
            else if (mArmyCorpConstructType == 2)
            {
                tempInfo.Construction = 600;
            }
            else
            {
                tempInfo.Construction = 1000;
            }
            // Keeps at most five records. When five are already present, the fifth is dropped
            // before inserting, so the count stays at five.
            if (mArmyHallInfoList.Count >= 5)
            {
                mArmyHallInfoList.RemoveAt(4);
            }
            mArmyHallInfoList.Insert(0, tempInfo);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnProcessArmyCorpConstruct, rd);

        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATION);
        NotificationCenter.DefaultCenter().PostNotification(this, "ProcessAutoArmyCorpApplyMainUI", rd);
    }


    public void SendArmyCorpGuanGongTempleInit(string funtion)
    {
        // Shows no waiting overlay, because this request also runs as the second step of
        // SendArmyCorpLoadingMessage.
        mProcessArmyCorpGuanGongTempleInit = funtion;
        Dictionary<string, string> json = new Dictionary<string, string>();
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_TEMPLE_INIT, "ProcessArmyCorpGuanGongTempleInit", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    public bool GetTempFlag()
    {
        return mTempFlag;
    }

    public int GetSurplusVisitNum()
    {
        return SurplusVisitNum;
    }

    public int GetVisitNum()
    {

        // Returns 0 (show the visit badge) only when a visit is available and contribution is
        // above 50; otherwise -1. For example, mTempFlag true with contribution 51 gives 0, and
        // with 50 gives -1.
        if (mTempFlag)
        {
            if (GetContribution() > 50)
            {
                return 0;
            }
            return -1;
        }
        return -1;
    }
    /// <summary>
    /// 军团的标识
    /// </summary>
    /// <returns></returns>
    public int GetArmyCorpMark()
    {
        //是否参拜标识
        int ArmyConstruction = GetVisitNum();
        // Combines the visit and applicant marks. Players below level 20 always get -1; otherwise
        // the result is 0 if either mark is 0.
        int ArmyConst = ArmyCorpArmyApplyNumMark();
        int level = HRLogicRole.GetInstance().GetMainRoleData().Level;
        if (level < 20)
        {
            return -1;
        }
        if (ArmyConstruction == 0 || ArmyConst == 0)
        {
            return 0;
        }
        return -1;
    }
    private void ProcessArmyCorpGuanGongTempleInit(Notification ev)
    {
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            Dictionary<string, string> dicKey = PublicFunction.DecodeJson(rd.JsonData);
            SurplusVisitNum = PublicFunction.GetIntFromDic(dicKey, "a");
            VisitNum = PublicFunction.GetIntFromDic(dicKey, "b");
            // A visit value of 1 marks the visit as used; any other value leaves a visit
            // available.
            if (VisitNum == 1)
            {
                mTempFlag = false;
            }
            else
            {
                mTempFlag = true;
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessArmyCorpGuanGongTempleInit, rd);
    }


    /// <summary>
    /// 参拜发送协议
    /// </summary>
    /// <param name="funtion"></param>
    public void SendArmyCorpGuanGongTempleVisit(string funtion)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mProcessArmyCorpGuanGongTempVisit = funtion;
        Dictionary<string, string> json = new Dictionary<string, string>();
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_TEMPLE_PAY, "ProcessArmyCorpGuanGongTempleVisit", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessArmyCorpGuanGongTempleVisit(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // A successful visit closes visiting and takes the remaining count and the new
            // contribution from keys a and b.
            mTempFlag = false;
            Dictionary<string, string> dicKey = PublicFunction.DecodeJson(rd.JsonData);
            SurplusVisitNum = PublicFunction.GetIntFromDic(dicKey, "a");
            mContribution = PublicFunction.GetIntFromDic(dicKey, "b");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessArmyCorpGuanGongTempVisit, rd);

        //参拜同时更新首页的显示
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATION);
        NotificationCenter.DefaultCenter().PostNotification(this, "ProcessAutoArmyCorpApplyMainUI", rd);


    }

    /// <summary>
    /// 发送请求获取军团留言
    /// </summary>
    public void SendArmyCorpMessageInit(string funtion, int num)
    {
        // num is the page to request. ProcessArmyCorpMessageInit calls this again with the next
        // page until all notes are loaded.
        mSendArmyCorpMessageNum = num;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnArmyCorpMessageInit = funtion;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", mSendArmyCorpMessageNum + "");
        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_MESSAGE_INIT, "ProcessArmyCorpMessageInit", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }


    public List<PublicClass.ArmycorpNoteData> GetListMessage()
    {
        // Returns a new list, but the notes in it are the cached objects.
        return new List<PublicClass.ArmycorpNoteData>(mListMessage);
    }

    public PublicClass.ArmycorpNoteData GetArmycorpNoteDataByIndex(int index)
    {
        if (mListMessage.Count <= index)
        {
            return null;
        }
        return mListMessage[index];
    }

    private void ProcessArmyCorpMessageInit(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            // Page 1 clears the board, and later pages append to it.
            if (mSendArmyCorpMessageNum == 1)
            {
                mListMessage.Clear();
            }
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dicKey = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(rd.JsonData, out dicKey);
            // Key b is the total note count and key c the remaining allowance; each entry under
            // key a becomes one note.
            int allnum = PublicFunction.GetIntFromDic(dicKey, "b", null);
            mRemainMessageNum = PublicFunction.GetIntFromDic(dicKey, "c", null);
            Dictionary<string, Dictionary<string, string>> Dic = PublicFunction.GetDicFromDic(dicKey, "a");
            foreach (Dictionary<string, string> mdic in Dic.Values)
            {
                PublicClass.ArmycorpNoteData tempdate = new PublicClass.ArmycorpNoteData();
                tempdate.Content = PublicFunction.GetStringFromDic(mdic, "g");
                tempdate.RoleId = PublicFunction.GetLongFromDic(mdic, "a");
                tempdate.Level = PublicFunction.GetIntFromDic(mdic, "c");
                tempdate.RoleName = PublicFunction.GetStringFromDic(mdic, "b");
                tempdate.Sex = (PublicClass.ROLESEXTYPE)PublicFunction.GetIntFromDic(mdic, "d");
                tempdate.StraLevel = PublicFunction.GetIntFromDic(mdic, "e");
                tempdate.time = PublicFunction.GetStringFromDic(mdic, "h");
                tempdate.type = (PublicClass.ARMYCORPMEMBERTYPE)PublicFunction.GetIntFromDic(mdic, "f");
                tempdate.VIP = PublicFunction.GetIntFromDic(mdic, "i");
                mListMessage.Add(tempdate);
            }


            // While fewer notes are loaded than the total, the next page is requested at once and
            // the callback is held back; only the last page, or a failure, posts it. For example,
            // with a total of 25 and 10 notes per page, pages 1, 2 and 3 are fetched before the
            // caller hears back.
            if (mListMessage.Count < allnum)
            {
                mSendArmyCorpMessageNum++;
                SendArmyCorpMessageInit(mReturnArmyCorpMessageInit, mSendArmyCorpMessageNum);
                return;
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArmyCorpMessageInit, rd);
    }

    /// <summary>
    /// 发送军团留言
    /// </summary>
    /// <param name="funtion"></param>
    /// <param name="content"></param>
    public void SendArmyCorpMessage(string funtion, string content)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // The content is kept so the handler can add the note locally without reloading the board.
        mSendArmyCorpMessageContent = content;
        mSendArmyCorpMessage = funtion;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", content);

        string data = PublicFunction.TransToJson(json);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMY_MESSAGE, "ProcessArmyCorpMessage", data);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    public int GetRemainMessageNum()
    {
        return mRemainMessageNum;
    }

    private void ProcessArmyCorpMessage(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = ev.data as ResultData;
        if (rd.Result == 0)
        {
            Dictionary<string, string> dicKey = PublicFunction.DecodeJson(rd.JsonData);
            // On success, the remaining allowance comes from key a. A note built from the main
            // role's data, the player's rank and the current local time formatted as yyyy-MM-dd
            // HH:mm is appended to the board.
            mRemainMessageNum = PublicFunction.GetIntFromDic(dicKey, "a");
            PublicClass.ArmycorpNoteData tempdata = new PublicClass.ArmycorpNoteData();
            tempdata.Content = mSendArmyCorpMessageContent;
            tempdata.Level = HRLogicRole.GetInstance().GetMainRoleData().Level;
            tempdata.RoleName = HRLogicRole.GetInstance().GetMainRoleData().UName;
            tempdata.Sex = HRLogicRole.GetInstance().GetMainRoleData().Sex;
            tempdata.StraLevel = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1).Star;
            tempdata.RoleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
            tempdata.VIP = HRLogicRole.GetInstance().GetMainRoleData().VIP;
            tempdata.time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            tempdata.type = mArmycorpMenberType;
            mListMessage.Add(tempdata);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mSendArmyCorpMessage, rd);
    }


    #endregion

    /// <summary>
    /// 请求邀请列表对应的队伍ID
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendInvitedPlayersList(string returnFunction)
    {
        mReturnInvitedPlayersList = returnFunction;
        // Sends an empty object; the reply lists invitations with their team ids.
        Dictionary<string, string> js = new Dictionary<string, string>();
        string igg = PublicFunction.TransToJson(js);
        MessageData mgg = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_ACCEPTINVITEINIT, "ProcessInvitedPlayersList", igg);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", mgg);
    }

    /// <summary>
    /// 邀请列表的ID对应的队伍ID
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessInvitedPlayersList(Notification ev)
    {
        ResultData dt = ev.data as ResultData;
        if (dt.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> dicKey = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(dt.JsonData, out dicKey);
            // Only positive TeamID values are appended to mTeamList.
            foreach (Dictionary<string, string> dic in dicKey.Values)
            {
                int bb = 0;
                bb = PublicFunction.GetIntFromDic(dic, "TeamID");
                if (bb > 0)
                {
                    mTeamList.Add(bb);

                }
            }

        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnInvitedPlayersList, dt);
    }

    /// <summary>
    /// 获取队伍的Id数组
    /// </summary>
    /// <returns></returns>
    public List<int> GetTeamList()
    {
        // Returns the cached list itself, not a copy.
        return mTeamList;
    }

    /// <summary>
    /// 设置军团副本的状态
    /// </summary>
    /// <param name="isShow"></param>
    public void SetArmyCorpDuplicateShow(bool isShow)
    {
        isShowArmyCorpDuplicate = isShow;
    }
    /// <summary>
    /// 获得军团副本的状态
    /// </summary>
    /// <returns></returns>
    public bool GetArmyCorpDuplicateShow()
    {
        return isShowArmyCorpDuplicate;
    }
}
