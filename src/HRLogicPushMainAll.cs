/*
 * Keeps main-UI red-dot flags up to date from server pushes and a countdown. RegisterMessage, run
 * from OnRegesterNotification, subscribes this object to three notification names and links two
 * server message types to two of those names. When a push succeeds, its handler sets a flag that
 * the Get methods read and posts a main-UI superscript notification. A successful mystery-shop
 * push loads a refresh time and starts a countdown, which OnDeltaUpdate steps until it reaches
 * zero and sets mActivityStateMy.
 */
using UnityEngine;
//pushmianuiall推送数据
public class HRLogicPushMainAll : GTLogic
{
    protected static HRLogicPushMainAll mInstance;
    public bool mFriendsState;//体验邮件状态
    public bool mActivityStateMy = true;//道具活动状态
    public bool mActivityState;//欧气活动
    public bool mChatState;
    public bool mIsTimeUpdate;//定时器遍历状态
    /// <summary>
    /// Drops by one per OnSecondFunction call and is left at -1 after reaching zero, so the zero
    /// branch runs once per countdown.
    /// </summary>
    int MysteryTime;//神秘商店刷新剩余时间
    public HRLogicPushMainAll()
    {
    }
    //获取实例
    public static HRLogicPushMainAll GetInstance()
    {
        // Built on the first call through GTLogic.InstanceLogic and then reused.
        if (mInstance == null)
        {
            mInstance = GTLogic.InstanceLogic<HRLogicPushMainAll>();
        }
        return mInstance;
    }
    protected override void OnDeltaUpdate(int sec)
    {
        base.OnDeltaUpdate(sec);
        // Steps the countdown once per update call, whatever sec is, and only while it is running.
        if (mIsTimeUpdate)
        {
            OnSecondFunction();
        }
    }
    /// <summary>
    /// 推送体验邮件状态
    /// </summary>
    /// <returns></returns>
    public bool GetFriendsState()
    {
        return mFriendsState;        
    }
    /// <summary>
    /// 推送活动状态
    /// </summary>
    /// <returns></returns>
    public bool GetActivityState()
    {
        // False only when both flags are false; for example, mActivityStateMy false and
        // mActivityState true gives true.
        if (!mActivityStateMy && !mActivityState)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 推送聊天
    /// </summary>
    /// <returns></returns>
    public bool GetChatState()
    {
        return mChatState;
    }

    protected override void OnClearData()
    {
        base.OnClearData();
    }
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        RegisterMessage();
    }

    private void RegisterMessage()
    {
        // Each name matches a handler method on this class, such as ProcessMysteryManAll.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEnduranceSituation");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnActivitySituation");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMysteryManAll");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_EAT_CHICKEN_MSG.ToString(), "ReturnActivitySituation", true);
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_FRIEND_UPDATE.ToString(), "ReturnEnduranceSituation", true);
    }
    //主ui获取服务器数据
    public void SendLoadingMessage()
    {
        // Asks for initial friend and roast-chicken data, passing the reply notification names as
        // strings.
        HRLogicFriend.GetInstance().SendReceiveFriendNum("ReturnReceiveFriendNumBack");
        HRLogicMysteryShop.GetInstance().SendRoastChickenInit("ReturnRoastChickenInitBack");
    }
    /// <summary>
    /// 神秘商店推送
    /// </summary>
    /// <param name="ev"></param>
    void ProcessMysteryManAll(Notification ev)
    {
        ResultData resData = (ResultData)ev.data;
        // A nonzero Result leaves the countdown and the flags unchanged.
        if (resData.Result == 0)
        {
            MysteryTime = HRLogicMysteryShop.GetInstance().GetMysteryShopRefreshTime();
            mIsTimeUpdate = true;
        }
    }
    /// <summary>
    /// 体验邮件推送红点
    /// </summary>
    /// <param name="ev"></param>
    void ReturnEnduranceSituation(Notification ev)
    {
        ResultData resData = (ResultData)ev.data;
        if (resData.Result == 0)
        {
            mFriendsState = true;
            PublicClass.MAINUISUPERSCRIPT mainuiSuprScript = PublicClass.MAINUISUPERSCRIPT.MAIL;
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mainuiSuprScript);
        }
    }
    /// <summary>
    /// 活动红点推送
    /// </summary>
    /// <param name="ev"></param>
    void ReturnActivitySituation(Notification ev)
    {
        ResultData resData = (ResultData)ev.data;
        if (resData.Result == 0)
        {
            mActivityState = true;
            PublicClass.MAINUISUPERSCRIPT mainuiSuprScript = PublicClass.MAINUISUPERSCRIPT.MAIL;
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mainuiSuprScript);
        }
    }

    //使用定时器跑一秒钟
    void OnSecondFunction()
    {
        if (MysteryTime > 0)
        {
            MysteryTime--;
        }
        // Example: MysteryTime 2 becomes 1, then 0 on the next call, where this branch sets
        // mActivityStateMy, stops updates and drops the value to -1; a starting value of 0 fires
        // on the first call.
        if (MysteryTime == 0)
        {
            mActivityStateMy = true;
            mIsTimeUpdate = false;
            MysteryTime--;
        }
    }
    public void ExcitingActivitiesSuperscript()
    {

    }//武器活动
}
