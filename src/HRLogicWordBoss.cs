/*
 * Keeps the client-side state of a world boss activity and exchanges it with the server through
 * NotificationCenter. Each Send method stores the caller's return notification name and builds a
 * small JSON dictionary, which holds the main role id under "a" except for inspiration. It then
 * posts "SendPhpMessage" with a MessageData that names the matching Process handler. That handler
 * decodes the reply, copies the fields into members only when Result is 0, and reposts the same
 * ResultData under the stored return name, so screens read the values through the getters. Two
 * server pushes, boss HP and activity end, arrive without a request. A per-update tick counts four
 * timers down to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class HRLogicWordBoss : GTLogic {
    /// <summary>
    /// Lazily filled by GetInstance; the constructor does not assign it.
    /// </summary>
    private static HRLogicWordBoss mInstance = null;

    // 是否直接跳过战斗  
    protected bool mAttckWordbossbol = false;

    // 当前血量
    private int mCurrentblood;
    // 最后一击的职业
    private string mCurrentRoleName;
    // 当前别人的伤害
    private int mCurrentHurt;
    // 当前自己的伤害
    private int mCurrentMyHurt;
    // 当前自己的名字
    private string mCurrentMyRoleName;
    // Kil的人的id
    private long mKillId;

    // 世界bosslevel的数量
    private int mLevelsNum;
    // 职业状态
    private string mRoleName;
    // 活动状态
    private int mState;
    // 第一名名字
    private string mRoleName1;
    // 第二名名字
    private string mRoleName2;
    // 第三名名字
    private string mRoleName3;
    // 活动时间
    private string mActivetime;

    // 世界boss初始化消息
    private string mInitWordBossFunction;

    // 排行榜初始化消息
    private string mInitRankListFunction;

    // 复活消耗的钻石 string转int
    private int mResurreGold;
    // 复活消息
    private string mResurrectionFunction;

    // 倒计时
    private int mLessTime;


    // 鼓舞的状态
    protected int mInspirationtype;

    // 增加伤害
    protected int mBonudamage;

    // 鼓舞CD
    protected int mCoolingtime;

    // 鼓舞的消息
    private string mInspirationFunction;

    // kil的人的名字
    private string mKillName;

    // 声望奖励
    private int mRankPrestige;
    // 灵币奖励
    private int mRankSiver;

    // 声望奖励
    private int mKillPrestige;
    // 灵币奖励
    private int mKillSiver;


    // 造成的伤害排名
    private int mHurtRank;
    // combo the最大数量
    private int mHurtkill;

    // 结算的消息
    private string mWordBossEndFunction;



    // 微笑的CD 
    private int mSmilTime;

    // 当前排名
    private int mCurrentRank;

    // 连击次数
    private int mNumAttack;

    // 连击伤害
    private int mAttackHurt;

    // 复活CD
    private int mResurrection;

    // 需要灵晶还是灵币
    private int mNeedType;

    // 血量数值
    private long mBolld;

    // 自动攻击消息
    private string mAutoAttackFunction;

    /// <summary>
    /// Rebuilt from scratch on each successful rank reply; a failed reply leaves the previous rows
    /// in place.
    /// </summary>
    protected List<PublicClass.WordBoss> mList = new List<PublicClass.WordBoss>();

    //消息检测
    private string mWordBossBegainFunction;

    /// <summary>
    /// Registering in the constructor means the observers exist as soon as InstanceLogic builds the
    /// object, before any Send call can expect a reply.
    /// </summary>
    public HRLogicWordBoss() {
        DebugLogSwitch = true;

        RegisterMessage();
    }

    public static HRLogicWordBoss GetInstance() {
        if (mInstance == null) {
            // Only the first call creates the instance; every later call returns the cached one.
            mInstance = InstanceLogic<HRLogicWordBoss>();
        }
        return mInstance;
    }

    protected override void OnClearData() {
        base.OnClearData();
        if (DebugLogSwitch) {
        }
    }

    /// <summary>
    /// The counters drop by exactly one per call; sec is passed only to the base class, so a call
    /// covering several seconds still subtracts one.
    /// </summary>
    protected override void OnDeltaUpdate(int sec) {
        base.OnDeltaUpdate(sec);
        // Runs after the base update, so anything the base does with sec happens before the
        // countdowns move.
        OnSecondFunction();
    }

    #region 通讯函数

    /// <summary>
    /// The Process names registered here are the same strings passed as the reply name in each
    /// MessageData, so renaming a handler or the string alone breaks the reply path.
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInitWordBossFunction");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInitRankListFunction");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessResurrectionFunction");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAttackFunction");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAutoAttackFunction");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInspirationFunction");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessWordBossEndFunction");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessWordBossBegainFunction");

        // These two form a chain: ReturnCombatBeagin sends the check with "ReturnWordBossBegain"
        // as its return name, and that handler then starts combat.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnCombatBeagin");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnWordBossBegain");
        
        RegisterOnlyReceiveMessage();
    }

    private void RegisterOnlyReceiveMessage()
    {
        // 血量的推送
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLableRefresh");

        // 世界boss结束推送
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessWordBossClose");

        // Binds the pushed HP and end messages to the two handlers registered just above, so their
        // data arrives with no prior Send.
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_WORLD_BOSS_HP_SEND.ToString(),"ProcessLableRefresh",true);
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_WORLDBOSS_END.ToString(),"ProcessWordBossClose", true);
    }

    #endregion

    public bool GetAttckWordbossbol()
    {
        // Set to true by every end push, whatever its result; otherwise it changes only through
        // SetAttckWordbossbol.
        return mAttckWordbossbol;
    }

    public void SetAttckWordbossbol(bool wordbossbol)
    {
        mAttckWordbossbol = wordbossbol;
    }

    // 获取血量数据
    public int GetCurrentblood()
    {
        return mCurrentblood;
    }

    public void SetCurrentblood(int blood)
    {
        mCurrentblood = blood;
    }

    // 获取最后一击职业Id
    public string GetCurrentRoleName()
    {
        return mCurrentRoleName;
    }

    // 获取造成伤害数值
    public int GetCurrentHurt()
    {
        return mCurrentHurt;
    }

    // 获取自己造成伤害隔壁
    public int GetCurrentMyHurt()
    {
        return mCurrentMyHurt;
    }

    // 获取自己最后一击的名字
    public string GetCurrentMyRoleName()
    {
        return mCurrentMyRoleName;
    }

    // 获取kill的id
    public long GetKillId()
    {
        return mKillId;
    }

    /// <summary>
    /// Handles the HP push: "a" is the remaining blood, "b" the damage of the hit and "c" the name
    /// of the hitter.
    /// </summary>
    private void ProcessLableRefresh(Notification ev)
    {

        ResultData mResultData = (ResultData)ev.data;
        if (mResultData.Result == 0)
        {
            Dictionary<string, string> tJsonToDic = PublicFunction.DecodeJson(mResultData.JsonData);
            mCurrentblood = PublicFunction.GetIntFromDic(tJsonToDic, "a");
            mCurrentHurt = PublicFunction.GetIntFromDic(tJsonToDic, "b");
            mCurrentRoleName = PublicFunction.GetStringFromDic(tJsonToDic, "c");
            // The own fields are written only when the hitter is the main role and are never
            // cleared, so they keep the last own hit. Example: a push of a=5000, b=120 and c equal
            // to the main role's UName sets blood to 5000 and both hurt fields to 120.
            if (mCurrentRoleName == HRLogicRole.GetInstance().GetMainRoleData().UName)
            {
                mCurrentMyHurt = mCurrentHurt;
                mCurrentMyRoleName = mCurrentRoleName;
            }
        }
        // 成功还是失败都应该发送
        // 战斗界面过来的，阻止发送消息
        if (HRLogicBag.GetHRLogicBag().GetCombatType())
        {
            return;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnLableRefresh", mResultData);
    }

    /// <summary>
    /// Handles the end push; the kill id is read only on success.
    /// </summary>
    private void ProcessWordBossClose(Notification ev)
    {

        ResultData mResultData = (ResultData)ev.data;
        if (mResultData.Result == 0)
        {
            Dictionary<string, string> tJsonToDic = PublicFunction.DecodeJson(mResultData.JsonData);
            mKillId = PublicFunction.GetLongFromDic(tJsonToDic, "a");
        }
        // 成功还是失败都应该发送
        mAttckWordbossbol = true;

        // 战斗界面过来的，阻止发送消息
        if (HRLogicBag.GetHRLogicBag().GetCombatType())
        {
            return;
        }

        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnWordBossClose", mResultData);
    }
    // 获取level的数量
    public int GetLevelsNum()
    {
        return mLevelsNum;
    }

    // 获取活动状态
    public int GetState()
    {
        // Filled from key "a" of the init reply; the value 2 selects the not-open layout in
        // ProcessInitWordBossFunction.
        return mState;
    }

    public void SetState(int State)
    {
        mState = State;
    }

    // 获取职业状态
    public string GetRoleName()
    {
        return mRoleName;
    }

    // 获取第一个职业含有名字
    // 如果不等于1，需要过滤该名字
    public string GetReturnRoleName1()
    {
        // Holds key "c" of the init reply only when the state is 2; in other states this field
        // keeps its earlier value.
        return mRoleName1;
    }

    public string GetReturnRoleName2()
    {
        return mRoleName2;
    }

    public string GetReturnRoleName3()
    {
        return mRoleName3;
    }

    public string GetActivetime()
    {
        return mActivetime;
    }

    // 发送初始化世界boss
    public void SendInitWordboss(string returnFunction)
    {
        // Only one pending return name is kept, so a second call before the reply makes both
        // replies go to the newer name.
        mInitWordBossFunction = returnFunction;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        string roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dic.Add("a", roleId);
        string mJson = PublicFunction.TransToJson(dic);

        MessageData mMessageData = new MessageData(SERVERMESSAGE.G_WORLDBOSS_INIT, "ProcessInitWordBossFunction", mJson, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", mMessageData);
    }

    /// <summary>
    /// The meaning of keys "b" to "l" depends on the state in "a": state 2 carries the ranking
    /// names, the countdown and the activity time, while any other state carries the battle values.
    /// Fields of the branch not taken keep their old values, and the reply is forwarded even when
    /// Result is not 0.
    /// </summary>
    private void ProcessInitWordBossFunction(Notification ev)
    {

        ResultData mResultData = (ResultData)ev.data;
        if (mResultData.Result == 0)
        {
            Dictionary<string, string> tJsonToDic = PublicFunction.DecodeJson(mResultData.JsonData);
            mState = PublicFunction.GetIntFromDic(tJsonToDic, "a");
            // 未开启
            if (mState == 2)
            {
                mLevelsNum = PublicFunction.GetIntFromDic(tJsonToDic, "b");
                mRoleName1 = PublicFunction.GetStringFromDic(tJsonToDic, "c");
                mRoleName2 = PublicFunction.GetStringFromDic(tJsonToDic, "d");
                mRoleName3 = PublicFunction.GetStringFromDic(tJsonToDic, "e");
                mRoleName = PublicFunction.GetStringFromDic(tJsonToDic, "f");
                mLessTime = PublicFunction.GetIntFromDic(tJsonToDic, "g");
                mActivetime = PublicFunction.GetStringFromDic(tJsonToDic, "h");
            }
            else
            {
                mLevelsNum = PublicFunction.GetIntFromDic(tJsonToDic, "b");
                // mBolld is a long but is read with GetIntFromDic, so it only ever holds values
                // within the int range.
                mBolld = PublicFunction.GetIntFromDic(tJsonToDic, "c");
                mSmilTime = PublicFunction.GetIntFromDic(tJsonToDic, "d");
                mBonudamage = PublicFunction.GetIntFromDic(tJsonToDic, "e");
                mResurreGold = PublicFunction.GetIntFromDic(tJsonToDic, "f");
                mNumAttack = PublicFunction.GetIntFromDic(tJsonToDic, "g");
                mAttackHurt = PublicFunction.GetIntFromDic(tJsonToDic, "h");
                mCurrentRank = PublicFunction.GetIntFromDic(tJsonToDic, "i");
                mResurrection = PublicFunction.GetIntFromDic(tJsonToDic, "j");
                mNeedType = PublicFunction.GetIntFromDic(tJsonToDic, "k");
                mCurrentblood = PublicFunction.GetIntFromDic(tJsonToDic, "l");
            }
            
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mInitWordBossFunction, mResultData);
    }

    public List<PublicClass.WordBoss> GetReturnList() {
        // Returns a shallow copy of the list, so callers cannot add or remove rows in mList,
        // though the row objects themselves are shared.
        return new List<PublicClass.WordBoss>(mList);
    }

    // 发送排行榜排行
    public void SendInitRankList(string returnFunction) {
        // A second call before the reply overwrites this name, the same as in the other Send
        // methods.
        mInitRankListFunction = returnFunction;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        string roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dic.Add("a", roleId);
        string mJson = PublicFunction.TransToJson(dic);

        MessageData mMessageData = new MessageData(SERVERMESSAGE.G_WORLDBOSS_RANK, "ProcessInitRankListFunction", mJson, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", mMessageData);
    }

    /// <summary>
    /// The reply decodes into rows keyed by int. The list order follows the enumeration of
    /// dic.Values, and nothing here sorts by RoleRank, which is copied from key "f".
    /// </summary>
    private void ProcessInitRankListFunction(Notification ev)
    {

        ResultData mResultData = (ResultData)ev.data;
        if (mResultData.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> dic = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(mResultData.JsonData, out dic);

            // Cleared only inside the success branch, so a failed request never empties a list
            // that is already shown.
            mList.Clear();

            foreach (Dictionary<string, string> content in dic.Values)
            {

                PublicClass.WordBoss mdictArmy = new PublicClass.WordBoss();

                mdictArmy.RoleId = PublicFunction.GetLongFromDic(content, "a");
                mdictArmy.RoleLevel = PublicFunction.GetIntFromDic(content, "b");
                mdictArmy.RoleName = PublicFunction.GetStringFromDic(content, "c");
                mdictArmy.RoleKill = PublicFunction.GetLongFromDic(content, "d");
                mdictArmy.RoleUnion = PublicFunction.GetStringFromDic(content, "e");

                mdictArmy.RoleRank = PublicFunction.GetIntFromDic(content, "f");

                mList.Add(mdictArmy);
            }
        }
        else
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mInitRankListFunction, mResultData);
    }

    // 获取复活需要消耗的
    public int GetResurreGold()
    {
        return mResurreGold;
    }

    // 发送复活
    public void SendResurrection(string returnFunction)
    {
        mResurrectionFunction = returnFunction;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        string roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dic.Add("a", roleId);
        string mJson = PublicFunction.TransToJson(dic);

        MessageData mMessageData = new MessageData(SERVERMESSAGE.G_WORLDBOSS_RESURRECTION, "ProcessResurrectionFunction", mJson, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", mMessageData);
    }

    /// <summary>
    /// On success "a" gives the new resurrection cost, and the resurrection countdown is zeroed, so
    /// GetResurrection reads 0 right after a successful revive.
    /// </summary>
    private void ProcessResurrectionFunction(Notification ev)
    {

        ResultData mResultData = (ResultData)ev.data;
        if (mResultData.Result == 0)
        {
            Dictionary<string, string> tJsonToDic = PublicFunction.DecodeJson(mResultData.JsonData);
            mResurreGold = PublicFunction.GetIntFromDic(tJsonToDic, "a");
            mResurrection = 0;   // 成功了才会重置CD
        }
        // Forwarded on every result so the caller can react to failures too; on failure the cost
        // and countdown are unchanged.
        NotificationCenter.DefaultCenter().PostNotification(this, mResurrectionFunction, mResultData);
    }

    // 获取鼓舞状态
    public int GetInspirationtype()
    {
        return mInspirationtype;
    }

    // 获取增加伤害
    public int GetBonudamage()
    {
        return mBonudamage;
    }

    // 获取鼓舞CD
    public int GetCoolingtime()
    {
        return mCoolingtime;
    }

    // 发送鼓舞
    public void SendInspiration(string returnFunction, int type)
    {
        // Unlike the other requests this one sends the inspiration type under "a" rather than the
        // role id.
        mInspirationFunction = returnFunction;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", type.ToString());
        string mJson = PublicFunction.TransToJson(dic);

        MessageData mMessageData = new MessageData(SERVERMESSAGE.G_WORLDBOSS_INSPIRE, "ProcessInspirationFunction", mJson, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", mMessageData);
    }

    /// <summary>
    /// On success, "a" holds the inspiration type. Type 0 reads both the bonus damage and the
    /// cooldown. Any other type reads only the bonus, and the cooldown keeps its current value and
    /// keeps ticking.
    /// </summary>
    private void ProcessInspirationFunction(Notification ev)
    {

        ResultData mResultData = (ResultData)ev.data;
        if (mResultData.Result == 0)
        {
            Dictionary<string, string> tJsonToDic = PublicFunction.DecodeJson(mResultData.JsonData);
            mInspirationtype = PublicFunction.GetIntFromDic(tJsonToDic, "a");

            // 灵晶
            if (mInspirationtype == 0)
            {
                mBonudamage = PublicFunction.GetIntFromDic(tJsonToDic, "b");
                mCoolingtime = PublicFunction.GetIntFromDic(tJsonToDic, "c");
            }
            else
            {
                mBonudamage = PublicFunction.GetIntFromDic(tJsonToDic, "b");
            }
        }
        // 灵币不足
        if (mResultData.Result == 6)
        {
            mCoolingtime = 30;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mInspirationFunction, mResultData);
    }

    // 获取第一击击杀者
    public string GetKillName()
    {
        return mKillName;
    }

    // 获取声望
    public int GetRankPrestige()
    {
        return mRankPrestige;
    }

    // 获取灵币
    public int GetRankSiver()
    {
        return mRankSiver;
    }

    // 获取声望
    public int GetKillPrestige()
    {
        return mKillPrestige;
    }

    // 获取灵币
    public int GetKillSiver()
    {
        return mKillSiver;
    }

    // 获取伤害排行
    public int GetHurtRank()
    {
        return mHurtRank;
    }

    // 获取连击
    public int GetHurtkill()
    {
        return mHurtkill;
    }

    // 发送结算信息
    public void SendWordBossEnd(string returnFunction)
    {
        // The reply fills the settlement getters (kill name, combo, damage rank and the two pairs
        // of rewards), so read them only after the return notification arrives.
        mWordBossEndFunction = returnFunction;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        string roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dic.Add("a", roleId);
        string mJson = PublicFunction.TransToJson(dic);

        MessageData mMessageData = new MessageData(SERVERMESSAGE.G_WORLDBOSS_CLOSEACCOUNTS, "ProcessWordBossEndFunction", mJson, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", mMessageData);
    }

    /// <summary>
    /// Keys "a" to "g" map in order to kill name, combo, damage rank, rank silver, rank prestige,
    /// kill silver and kill prestige; a failed reply leaves the previous settlement values.
    /// </summary>
    private void ProcessWordBossEndFunction(Notification ev)
    {

        ResultData mResultData = (ResultData)ev.data;
        if (mResultData.Result == 0)
        {
            Dictionary<string, string> tJsonToDic = PublicFunction.DecodeJson(mResultData.JsonData);
            mKillName = PublicFunction.GetStringFromDic(tJsonToDic, "a");   // kil名字
            mHurtkill = PublicFunction.GetIntFromDic(tJsonToDic, "b");  // 连击
            mHurtRank = PublicFunction.GetIntFromDic(tJsonToDic, "c");  // 伤害排行

            mRankSiver = PublicFunction.GetIntFromDic(tJsonToDic, "d");   // 排名灵币
            mRankPrestige = PublicFunction.GetIntFromDic(tJsonToDic, "e");   // 排名声望

            mKillSiver = PublicFunction.GetIntFromDic(tJsonToDic, "f");   // kill灵币
            mKillPrestige = PublicFunction.GetIntFromDic(tJsonToDic, "g");   // kill声望
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mWordBossEndFunction, mResultData);
    }

    // 倒计时获取
    public int GetSmilTime()
    {
        return mSmilTime;
    }

    // 倒计时充值
    public void SetSmilTime(int time)
    {
        mSmilTime = time;
    }

    // 当前排名
    public int GetCurrentRank()
    {
        return mCurrentRank;
    }

    // 连击次数
    public int GetNumAttack()
    {
        return mNumAttack;
    }

    // 连击伤害
    public int GetAttackHurt()
    {
        return mAttackHurt;
    }

    // 复活cd
    public int GetResurrection()
    {
        // The resurrection countdown is set by the init reply (key "j") and the auto-attack reply
        // (key "a"), zeroed by a successful resurrection, and reduced by one per tick.
        return mResurrection;
    }

    // 需要灵晶还是灵币
    public int GetNeedType()
    {
        return mNeedType;
    }

    // 血量数值
    public long GetBolld()
    {
        // Only the init reply in a state other than 2 sets this, from key "c".
        return mBolld;
    }


    // 发送自动攻击
    public void SendAutoAttack(string returnFunction)
    {
        mAutoAttackFunction = returnFunction;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        string roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dic.Add("a", roleId);
        string mJson = PublicFunction.TransToJson(dic);

        // Built with the three-argument MessageData constructor, unlike the init, rank,
        // resurrection, inspiration and settlement requests, which pass false as a fourth
        // argument.
        MessageData mMessageData = new MessageData(SERVERMESSAGE.G_WORLDBOSS_AUTOHIT, "ProcessAutoAttackFunction", mJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", mMessageData);
    }

    /// <summary>
    /// On success the reply replaces the resurrection countdown, combo count, combo damage and
    /// current rank with the server's values rather than adding to them.
    /// </summary>
    private void ProcessAutoAttackFunction(Notification ev)
    {

        ResultData mResultData = (ResultData)ev.data;
        if (mResultData.Result == 0)
        {
            Dictionary<string, string> tJsonToDic = PublicFunction.DecodeJson(mResultData.JsonData);
            mResurrection = PublicFunction.GetIntFromDic(tJsonToDic, "a");
            mNumAttack = PublicFunction.GetIntFromDic(tJsonToDic, "b");
            mAttackHurt = PublicFunction.GetIntFromDic(tJsonToDic, "c");
            mCurrentRank = PublicFunction.GetIntFromDic(tJsonToDic, "d");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mAutoAttackFunction, mResultData);
    }

    // 发送消息检测
    public void SendWordBossBegain(string returnFunction)
    {
        mWordBossBegainFunction = returnFunction;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        string roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dic.Add("a", roleId);
        string mJson = PublicFunction.TransToJson(dic);

        MessageData mMessageData = new MessageData(SERVERMESSAGE.G_WORLDBOSS_CHECK, "ProcessWordBossBegainFunction", mJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", mMessageData);
    }

    /// <summary>
    /// Stores no state; it only forwards the check result to the stored name, which is
    /// "ReturnWordBossBegain" when started from ReturnCombatBeagin.
    /// </summary>
    private void ProcessWordBossBegainFunction(Notification ev)
    {
        ResultData mResultData = (ResultData)ev.data;
        if (mResultData.Result == 0)
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mWordBossBegainFunction, mResultData);
    }

    // 页面计时器（秒）
    private void OnSecondFunction()
    {
        // Each counter stops at 0 and never goes negative. Example: mSmilTime at 3 reads 2, 1, 0,
        // 0 over four ticks.
        if (mLessTime > 0)
        {
            --mLessTime;
        }

        if (mSmilTime > 0)
        {
            --mSmilTime;
        }

        if (mResurrection > 0)
        {
            --mResurrection;
        }

        if (mCoolingtime > 0)
        {
            --mCoolingtime;
        }

    }

    // 倒计时获取
    public int GetLessTime()
    {
        // Set by the init reply only when the state is 2 (key "g"), or by SetLessTime, and counted
        // down once per tick.
        return mLessTime;
    }

    // 倒计时充值
    public void SetLessTime(int time)
    {
        // A value set here is counted down by the next ticks like any server value; a negative
        // value is left unchanged because the tick only decrements positive values.
        mLessTime = time;
    }

    // 连接通讯
    void ReturnCombatBeagin()
    {
        // 世界boss战斗检测
        GetInstance().SendWordBossBegain("ReturnWordBossBegain");
    }

    // 世界boss检测是否成功
    void ReturnWordBossBegain(Notification ev)
    {
        // On a successful check the combat settings are set with 78000 and the Fiend combat type;
        // on failure nothing happens, so no combat is prepared.
        ResultData mResultData = (ResultData)ev.data;
        // 成功
        if (mResultData.Result == 0)
        {
            // 设置战斗全局属性
            HRLogicCombat.GetInstance().SetCombatInitialBattle(78000, null, PublicClass.COMBATTYPE.Fiend);
        }
        else
        {
        }
    }
}
