/*
 * Singleton game logic that fetches star-gazing pavilion state from the server, caches the reply
 * fields and serves them to the UI through getters and parsed lists. Each feature pairs a Send
 * method with a private Process handler. The Send method stores the caller's return notification
 * name, builds a JSON payload keyed by the main role id and posts it as "SendPhpMessage". The
 * matching Process handler decodes the reply, updates the cached strings and counters on success,
 * and forwards the result to the stored name. Cached strings separate entries with '_' and fields
 * within an entry with '-', and the getters parse them on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using PublicClass;
using System;

///
/// 业务逻辑部分-观星阁业务逻辑
/// 
public class HRLogicAstrologyForum : GTLogic
{
    protected override void OnClearData()
    {
        // The base class clears its own state first, before any clearing done here.
        base.OnClearData();

        if (DebugLogSwitch)
        {
        }
    }

    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        // Observers are added by string name. These names match the private Process methods and
        // the handler names placed in each MessageData, so renaming a handler means renaming all
        // three places.
        RegisterMessage();
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAstrologyForumDataInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessClickAstrologyDataInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRefreshStarList");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessOpenAstrologyReward");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessReceiveAstrologyReward");
    }

    public void RegisterOnlyReceiveMessage()
    {

    }

    public static HRLogicAstrologyForum GetInstance()
    {
        // The instance is created through InstanceLogic on the first call and reused after that,
        // so every caller shares the same cached state.
        if (mInstance == null)
        {
            mInstance = InstanceLogic<HRLogicAstrologyForum>();
        }
        return mInstance;
    }

    /** 当前的目标星宿列表 */
    public List<TargetStar> GetTargetStarList()
    {
        // Exactly four entries are read from mTargetStar, each in "id-type" form, such as
        // "3-1_5-2_8-0_9-1". The string must be non-null and hold at least four entries, each
        // containing a '-'. With fewer, indexing ts or st throws IndexOutOfRangeException.
        List<TargetStar> targetList = new List<TargetStar>();
        string[] ts = mTargetStar.Split(new Char[] { '_' });
        for(int i = 0; i < 4; i++)
        {
            TargetStar starTemp = new TargetStar();
            string[] st = ts[i].Split(new Char[] { '-' });
            // If TryParse fails, the out field is set to 0, so a malformed id or type becomes 0
            // instead of raising an error.
            int.TryParse(st[0], out starTemp.StarID);
            int.TryParse(st[1], out starTemp.StarType);
            // An entry equal to one already in the list, judged by TargetStar's equality, is
            // skipped, so the result can hold fewer than four items.
            if(!targetList.Contains(starTemp))
            {
                targetList.Add(starTemp);
            }
        }
        return targetList;
    }

    /** 激活的星宿列表 */
    public List<int> GetAstrologyStarList()
    {
        // Every '_'-separated entry is added, in string order. An entry that does not parse is
        // still added, as 0.
        List<int> astrologyStarList = new List<int>();
        string[] st = mAstrologyStar.Split(new Char[] { '_' });
        foreach(var star in st)
        {
            int temp;
            int.TryParse(star, out temp);
            astrologyStarList.Add(temp);
        }
        return astrologyStarList;
    }

    /** 宝箱奖励字典 */
    public Dictionary<int, AstrologyForumAward> GetAstrologyAwardDic()
    {
        // This returns the cached dictionary itself, not a copy, so any change a caller makes also
        // changes the state used by GetAstrologyAwardNum.
        return AwardDic;
    }

    /** 获取宝箱个数 */
    public int GetAstrologyAwardNum()
    {
        // mAwardNum becomes the highest index i whose StarNum threshold is at or below mStarNum.
        // With thresholds 10, 20 and 30 and mStarNum 25, it becomes 2. If no threshold is met,
        // mAwardNum keeps its previous value. The config keys must run from 1 to Count without
        // gaps, or the lookup throws KeyNotFoundException.
        Dictionary<int, StarReward> starReward = HRXmlAstrologyForumAward.GetInstance().GetStarRewardDic();
        for(int i = 1; i <= starReward.Count; i++)
        {
            if (starReward[i].StarNum <= mStarNum)
            {
                mAwardNum = i;
            }
        }
        if(AwardDic != null)
        {
            // The claimed count is rebuilt from AwardDic on every call, so this value replaces the
            // increment made in ProcessReceiveAstrologyReward. It counts IsReceive == 2 as
            // claimed. Keys must again run from 1 to Count.
            mAlreadyAwardNum = 0;
            for (int i = 1; i <= AwardDic.Count; i++)
            {
                if(AwardDic[i].IsReceive == 2)
                {
                    mAlreadyAwardNum++;
                }
            }
        }
        // The result is earned boxes minus claimed boxes. With 2 earned and 1 claimed, it returns
        // 1.
        return mAwardNum - mAlreadyAwardNum;
    }

    /** 小红点 */
    public int GetAstrologyAward()
    {
        // Returns 0 when a box can be claimed or gazes remain, and -1 otherwise. Calling this also
        // refreshes mAwardNum and mAlreadyAwardNum as a side effect.
        if (GetAstrologyAwardNum() > 0 || mAstrologyNum > 0)
        {
            return 0;
        }
        return -1;
    }
    
    public Dictionary<int, AstrologyForumAward> GetTmpAstrologyAwardDic()
    {
        // This returns the same dictionary instance as GetAstrologyAwardDic.
        return AwardDic;
    }

    /** 星数 */
    public int GetStarNum()
    {
        return mStarNum;
    }

    /** 可观星次数 */
    public int GetAstrologyNum()
    {
        return mAstrologyNum;
    }

    /** 免费重置次数 */
    public int GetFreeRefreshNum()
    {
        return mFreeRefreshNum;
    }

    /** 可领取星宿界面的星宿id */
    public int GetRewardStar()
    {
        return mRewardStar;
    }

    /** 可领取星宿界面的星宿key */
    public int GetRewardStarKey()
    {
        return mRewardStarKey;
    }

    /** 清除符合条件的星宿次数 */
    public int GetmCrystalBall()
    {
        return mCrystalBall;
    }



    /** 观星阁界面初始化数据--------------------------------------------------------------- */
    public void RegisterSendAstrologyForumDataInitMessage()
    {
        // Clears the return name, then registers the init handler with the server manager under
        // the message id's string form.
        mReturnForumDataInitFunction = string.Empty;
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ASTROLOGY_INIT.ToString(), "ProcessAstrologyForumDataInit", true);
    }
    
    public void SendAstrologyForumDataInit(string returnFunction)
    {
        // The name is stored before posting because the reply handler reads it later. A second
        // call made before the reply arrives overwrites it, and both replies then go to the newer
        // name.
        mReturnForumDataInitFunction = returnFunction;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        string json = PublicFunction.TransToJson(param);
        // The handler name in MessageData must match a registered observer, so that the reply
        // reaches ProcessAstrologyForumDataInit.
        MessageData md = new MessageData(SERVERMESSAGE.G_ASTROLOGY_INIT, "ProcessAstrologyForumDataInit", json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    private void ProcessAstrologyForumDataInit(Notification ev)
    {
        // The cast assumes the notification's data is always a ResultData.
        ResultData data = (ResultData)ev.data;
        if(data.Result == 0)
        {
            // On success, keys a to g fill the target stars, the activated stars and the counters.
            // On failure, the cached state is left unchanged, but the caller is still notified
            // with the same data.
            Dictionary<string, string> forumdt = PublicFunction.DecodeJson(data.JsonData);
            mTargetStar = PublicFunction.GetStringFromDic(forumdt, "a");
            mAstrologyStar = PublicFunction.GetStringFromDic(forumdt, "b");
            mStarNum = PublicFunction.GetIntFromDic(forumdt, "c");
            mAstrologyNum = PublicFunction.GetIntFromDic(forumdt, "d");
            mFreeRefreshNum = PublicFunction.GetIntFromDic(forumdt, "e");
            mRewardStar = PublicFunction.GetIntFromDic(forumdt, "f");
            mCrystalBall = PublicFunction.GetIntFromDic(forumdt, "g");
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnForumDataInitFunction, data);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnForumDataInitFunction, data);
        }
    }
    /** 观星阁界面初始化数据结束--------------------------------------------------------------- */



    /** 点击星宿更新星宿信息--------------------------------------------------------------- */
    public void SendClickAstrologyDataInit(string returnFunction, int id)
    {
        mReturnClickAstrologyDataInitFunction = returnFunction;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        // The clicked star id is sent as "b", next to the role id in "a".
        param.Add("b", id.ToString());
        string json = PublicFunction.TransToJson(param);
        MessageData md = new MessageData(SERVERMESSAGE.G_ASTROLOGY_CLICK, "ProcessClickAstrologyDataInit", json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    private void ProcessClickAstrologyDataInit(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            Dictionary<string, string> forumdt = PublicFunction.DecodeJson(data.JsonData);
            // This reply uses different keys from the init reply. "a" holds the activated stars
            // and "f" holds the target stars, and "g" fills mRewardStarKey, which only this reply
            // sets.
            mAstrologyStar = PublicFunction.GetStringFromDic(forumdt, "a");
            mStarNum = PublicFunction.GetIntFromDic(forumdt, "b");
            mAstrologyNum = PublicFunction.GetIntFromDic(forumdt, "c");
            mRewardStar = PublicFunction.GetIntFromDic(forumdt, "e");
            mTargetStar = PublicFunction.GetStringFromDic(forumdt, "f");
            mRewardStarKey = PublicFunction.GetIntFromDic(forumdt, "g");
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnClickAstrologyDataInitFunction, data);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnClickAstrologyDataInitFunction, data);
        }
    }
    /** 点击星宿更新星宿信息结束--------------------------------------------------------------- */



    /** 刷新星宿列表--------------------------------------------------------------- */
    public void SendRefreshStarList(string returnFunction)
    {
        mReturnRefreshStarListFunction = returnFunction;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        string json = PublicFunction.TransToJson(param);
        MessageData md = new MessageData(SERVERMESSAGE.G_ASTROLOGY_REFRESH, "ProcessRefreshStarList", json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    private void ProcessRefreshStarList(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            Dictionary<string, string> forumdt = PublicFunction.DecodeJson(data.JsonData);
            mAstrologyStar = PublicFunction.GetStringFromDic(forumdt, "a");
            mFreeRefreshNum = PublicFunction.GetIntFromDic(forumdt, "b");
            mCrystalBall = PublicFunction.GetIntFromDic(forumdt, "c");
            // When the reply's free-reset count is not 1, the bag is updated with
            // ChangeMainBagStrengthenId(20063, 1) before the counter is used any further.
            if(mFreeRefreshNum != 1)
            {
                HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(20063, 1);
            }
            // After any successful refresh, the free-reset counter is forced to 0, whatever the
            // server returned.
            mFreeRefreshNum = 0; 
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnRefreshStarListFunction, data);
        }
        else if(data.Result != 1)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnRefreshStarListFunction, data);
        }
        
    }
    /** 刷新星宿列表结束--------------------------------------------------------------- */



    /** 查看宝箱奖励--------------------------------------------------------------- */
    public void RegisterSendOpenAstrologyRewardMessage()
    {
        // Clears the return name, then registers the prize-info handler with the server manager.
        mReturnOpenAstrologyRewardFunction = string.Empty;
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_PRIZE_INFO.ToString(), "ProcessOpenAstrologyReward", true);
    }

    public void SendOpenAstrologyReward(string returnFunction)
    {
        mReturnOpenAstrologyRewardFunction = returnFunction;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        string json = PublicFunction.TransToJson(param);
        MessageData md = new MessageData(SERVERMESSAGE.G_PRIZE_INFO, "ProcessOpenAstrologyReward", json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    private void ProcessOpenAstrologyReward(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            Dictionary<string, string> forumdt = PublicFunction.DecodeJson(data.JsonData);
            mAward = PublicFunction.GetStringFromDic(forumdt, "a");
            // The dictionary is cleared before it is rebuilt, so keys missing from the new reply
            // are dropped.
            AwardDic.Clear();
            string[] targetAw = mAward.Split(new Char[] { '_' });
            // Exactly ten "key-state" entries are read. A shorter string, or an entry with no '-',
            // throws IndexOutOfRangeException.
            for (int i = 0; i < 10; i++)
            {
                AstrologyForumAward awardTemp = new AstrologyForumAward();
                string[] afaw = targetAw[i].Split(new Char[] { '-' });
                int keyTemp = 0;
                int.TryParse(afaw[0], out keyTemp);
                awardTemp.AwardKey = keyTemp;
                // The key's star threshold and reward come from the XML config. Only the claim
                // state, IsReceive, comes from the reply.
                StarReward reward = HRXmlAstrologyForumAward.GetInstance().GetStarReward(awardTemp.AwardKey);
                awardTemp.StarNum = reward.StarNum;
                awardTemp.AwardID = reward.RewardID;
                awardTemp.AwardNum = reward.RewardNum;
                int.TryParse(afaw[1], out awardTemp.IsReceive);
                // When a key appears twice, the first entry is kept.
                if (!AwardDic.ContainsKey(awardTemp.AwardKey))
                {
                    AwardDic.Add(awardTemp.AwardKey, awardTemp);
                }
            }
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnOpenAstrologyRewardFunction, data);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnOpenAstrologyRewardFunction, data);
        }
    }
    /** 查看宝箱奖励结束--------------------------------------------------------------- */



    /** 领取宝箱奖励--------------------------------------------------------------- */
    public void SendReceiveAstrologyReward(string returnFunction)
    {
        mReturnReceiveAstrologyRewardFunction = returnFunction;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        string json = PublicFunction.TransToJson(param);
        MessageData md = new MessageData(SERVERMESSAGE.G_ASTROLOGY_AWARD, "ProcessReceiveAstrologyReward", json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    private void ProcessReceiveAstrologyReward(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            // This increment lasts only until the next GetAstrologyAwardNum call, which recounts
            // claims from AwardDic.
            mAlreadyAwardNum ++;
            Dictionary<string, string> forumdt = PublicFunction.DecodeJson(data.JsonData);
            int tempId = PublicFunction.GetIntFromDic(forumdt, "a");
            // The returned key must already be in AwardDic, so the prize-info reply has to arrive
            // before a claim. Otherwise, the indexer throws KeyNotFoundException.
            AwardDic[tempId].IsReceive = 2;

            // Two fixed notifications go out before the caller's own callback: one for the box
            // count and one for the main UI badge.
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAstrologyForumAwardsNumBack");
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", MAINUISUPERSCRIPT.DRAGONTREASURE);

            NotificationCenter.DefaultCenter().PostNotification(this, mReturnReceiveAstrologyRewardFunction, data);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnReceiveAstrologyRewardFunction, data);
        }
    }
    /** 领取宝箱奖励结束--------------------------------------------------------------- */



    /** 服务器返回信息 */
    private Dictionary<int, AstrologyForumAward> AwardDic = new Dictionary<int,AstrologyForumAward>();

    public HRLogicAstrologyForum()
    {
    }

    /// <summary>
    /// This is set lazily by GetInstance and is shared by all callers.
    /// </summary>
    protected static HRLogicAstrologyForum mInstance;

    /** 目标星宿 */
    private string mTargetStar;
    /** 已激活的星宿 */
    private string mAstrologyStar;
    /** 奖励信息 */
    private string mAward;
    /** 宝箱数 */
    private int mAwardNum;
    /** 已领取数 */
    private int mAlreadyAwardNum;
    /** 星数 */
    private int mStarNum;
    /** 观星次数 */
    private int mAstrologyNum;
    /** 免费重置次数 */
    private int mFreeRefreshNum;
    /** 可洗练星宿界面显示的星宿 */
    private int mRewardStar;
    /** 可洗练星宿界面显示的星宿的key */
    private int mRewardStarKey;
    /** 刷新星宿所需水晶 */
    private int mCrystalBall;


    /// <summary>
    /// Each of these fields holds the notification name from the latest matching Send call. The
    /// Process handlers post the reply to that name, and the Register methods reset it to empty.
    /// </summary>
    private string mReturnForumDataInitFunction;
    
    private string mReturnClickAstrologyDataInitFunction;

    private string mReturnRefreshStarListFunction;

    private string mReturnOpenAstrologyRewardFunction;

    private string mReturnReceiveAstrologyRewardFunction;

}
