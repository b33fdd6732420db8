/*
 * Keeps the client-side state of several timed activities and exchanges it with the server through
 * NotificationCenter; the activities are roast chicken, growth plan, mystery shop, GodWill draws
 * and ranking, welfare, cumulative consumption, top-up rebate, card flip and treasure digging. A
 * request starts in a public SendX method. It stores the caller's notification name in a field,
 * wraps a small JSON object and the name of a private ProcessX handler in a MessageData, and posts
 * it as "SendPhpMessage". The reply arrives as a Notification carrying a ResultData. ProcessX
 * parses its JsonData into the fields here and, in most cases, re-posts the ResultData under the
 * stored name. Each SendX keeps only one stored name, so a second call before the reply arrives
 * replaces the first caller's name. OnDeltaUpdate drives the mystery shop refresh countdown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class HRLogicMysteryShop : GTLogic
{
    /// <summary>
    /// Cached singleton shared by every caller; GetInstance fills it on first use.
    /// </summary>
    protected static HRLogicMysteryShop mInstance;
    private GameObject mChildScene;
    private Transform mMysteryShopScene;
    /// <summary>
    /// Creates the instance through GTLogic.InstanceLogic only while the static field is null, so
    /// every later call returns the same object and all UI code reads and writes the same activity
    /// state.
    /// </summary>
    public static HRLogicMysteryShop GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = GTLogic.InstanceLogic<HRLogicMysteryShop>();
        }
        return mInstance;
    }
    /// <summary>
    /// Adds nothing to the base clearing, so the activity fields of this class keep their values
    /// across it.
    /// </summary>
    protected override void OnClearData()
    {
        base.OnClearData();
    }
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        // Without this call none of the ProcessX observers are added, and replies naming those
        // handlers would find no observer here.
        RegisterMessage();
    }
    protected override void OnDeltaUpdate(int sec)
    {
        base.OnDeltaUpdate(sec);
        // Called once per update whatever sec holds, so the shop countdown drops by exactly one
        // per call, not by sec.
        OnSecondFunction();
    }
    /// <summary>
    /// Each name added here must stay equal both to the name of a private handler below and to the
    /// callback name its SendX puts into the MessageData; renaming a handler means changing all
    /// three places.
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRoastChicken");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRoastChickenInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessReceiveGrowth");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessWelfareActivities");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessReceiveGrowthInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessReceiveGrowthBuy");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMysteryShopInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMysteryShopExchange");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMysteryShopRefresh");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGodWillInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGodWillFree");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGodWillGold");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGodWillRank");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCumulativeInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCumulativeReceive");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessTopUpFeedbackInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessTopUpFeedbackReceive");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessFlipCARDSInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessFlipCARDS");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessActivityInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessUnchartedTreasure");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDigtreasure");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDigtreasureShow");
        // The rank push is registered separately because no SendX requests it; the server sends it
        // on its own.
        RegisterOnlyReceiveMessage();
    }
    public void RegisterOnlyReceiveMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRank");
        // Routes the server message G_TIMELIMITGOD_RANK_UPDATE to the "ProcessRank" observer, so
        // ranking updates can arrive without any request from this class.
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_TIMELIMITGOD_RANK_UPDATE.ToString(), "ProcessRank", true);
    }
    /// <summary>
    /// Replaces mGodWillTopDataList with the pushed ranking. The list is cleared before the result
    /// is checked, so a failed push leaves it empty. On success each entry gives Ranking from "a",
    /// Name from "b" and Integral from "c", in the decoded dictionary's enumeration order.
    /// Listeners get the raw result under "Returnfreash" in both cases.
    /// </summary>
    private void ProcessRank(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        mGodWillTopDataList.Clear();
        if (result.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> index = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(result.JsonData, out index);
            foreach (var v in index.Values)
            {
	            var mGodWillTopData = new PublicClass.GodWillTopData();
	            mGodWillTopData.Ranking  = PublicFunction.GetIntFromDic(v, "a");
	            mGodWillTopData.Name     = PublicFunction.GetStringFromDic(v, "b");
	            mGodWillTopData.Integral = PublicFunction.GetIntFromDic(v, "c");
	            mGodWillTopDataList.Add(mGodWillTopData);
            }
        }
	    NotificationCenter.DefaultCenter().PostNotification(this, "Returnfreash", result);
    }
    /// <summary>
    /// Set to 1 by ProcessActivityInit when any id from 93031 to 93038 is open; nothing here sets
    /// it back to 0.
    /// </summary>
    protected int mGodWill = 0;
    /// <summary>
    /// Overwritten from field "a" of every roast chicken init reply, whatever its result.
    /// </summary>
    public string mStartTime = string.Empty;
    /// <summary>
    /// Only stored and read back through SetSetUiSCene and GetSetUiSCene; no request here uses it.
    /// </summary>
    protected int mSetScene = 0;
    /// <summary>
    /// Stores references only; this class neither creates nor destroys these scene objects.
    /// </summary>
    public void SetChildScene(GameObject tra)
    {
        this.mChildScene = tra;
    }
    public GameObject GetChildScene()
    {
        return this.mChildScene;
    }
    public void SetMysteryShopScene(Transform tra)
    {
        this.mMysteryShopScene = tra;
    }
    public Transform GetMysteryShopScene()
    {
        return this.mMysteryShopScene;
    }
    /// <summary>
    /// Set by ProcessActivityInit from the last id in 93021–93027 it meets: 93021 gives 1, 93022
    /// gives 2, 93024 gives 5, and 93023, 93025, 93026 and 93027 give 9. It keeps its old value
    /// when none of those ids is open.
    /// </summary>
    protected int mSetUiSprite = 0;


    //开启活动
    //1..充值返利
    //2..消费返利
    //3..每日签到
    //4..吃元宝加水晶
    //5..限时神将
    //6..战神
    //7..烤鸡
    //8..拜年
    //9..成长计划
    //10..神秘商人
    //11..翻牌
    //12..淘金
    //13..超值限购
    //14..循环充值
    private PublicClass.MYSTERYSHOP mWindowType = PublicClass.MYSTERYSHOP.Null;
    /// <summary>
    /// Which activity window is current; it starts at MYSTERYSHOP.Null and only SetWindowType
    /// changes it.
    /// </summary>
    public PublicClass.MYSTERYSHOP   GetWindowType()                            { 
    	return this.mWindowType;                                    
    }
    public void SetWindowType(PublicClass.MYSTERYSHOP type)                     {
    	this.mWindowType = type; 
    }
    // 存储上线以开启的活动
    private List<int> mOpenActivityList = new List<int>();
    /// <summary>
    /// Returns a copy, so callers can change the returned list without touching mOpenActivityList.
    /// The copy is in the ascending order ProcessActivityInit left, and it is empty until a
    /// successful activity init reply.
    /// </summary>
    public List<int> GetOpenActivityList()
    {
        List<int> temp = new List<int>();
        int num = mOpenActivityList.Count;
        for (int i = 0; i < num; ++i)
        {
            temp.Add(mOpenActivityList[i]);
        }
        return temp;
    }
    public void OpenActivityInit()
    {
        
    }
    /// <summary>
    /// Notification name for the activity init result; replaced on every SendActivityInit.
    /// </summary>
    private string mProcessActivityInit = string.Empty;
    public GTScene mNowScene;
    public void SendActivityInit(string fun)
    {
        // The open activity list is cleared before sending, so GetOpenActivityList returns an
        // empty list between the request and its reply. The request body is an empty JSON object.
        mProcessActivityInit = fun;
        mOpenActivityList.Clear();
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_OPTACTVT_INIT, "ProcessActivityInit", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    public int GetGodWill()
    {
        return this.mGodWill;
    }
    public void SetSetUiSCene(int type)
    {
    	mSetScene = type; 
    }
    public int GetSetUiSCene()
    {
    	return this.mSetScene; 
    }
    public int GetSetUiSprite()
    {
    	return this.mSetUiSprite; 
    }
    /// <summary>
    /// Turns the server's open activity ids into the small activity numbers used by the list above
    /// and also starts a roast chicken init request. Each raw id from field "a" is mapped by range
    /// or exact match. An id matching no case is kept unchanged, and several raw ids can yield the
    /// same number, so the list may hold duplicates.
    /// </summary>
    private void ProcessActivityInit(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        if (callBack.Result == 0)
        {
            // The roast chicken init is sent with an empty follow-up name, which replaces any name
            // a caller stored in mProcessRoastChickenInit. Its reply still updates mCanEat,
            // mStartTime and the activity superscript.
            SendRoastChickenInit(string.Empty);
            Dictionary<int, Dictionary<string, string>> JsonDataDic = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(callBack.JsonData, out JsonDataDic);
            foreach (var v in JsonDataDic.Values)
            {
                int tempId = PublicFunction.GetIntFromDic(v, "a");
                // Example: id 93024 sets mSetUiSprite to 5 and becomes 6, and id 93025 sets it to
                // 9 and also becomes 6, so both add 6 to the list.
                if (tempId >= 93021 && tempId <= 93027)
                {
                    if (tempId == 93021)
                    {
                        mSetUiSprite = 1;
                    }
                    else if (tempId == 93022)
                    {
                        mSetUiSprite = 2;
                    }
                    else if (tempId == 93024)
                    {
                        mSetUiSprite = 5;
                    }
                    else
                    {
                        mSetUiSprite = 9;
                    }
                    tempId = 6;
                }
                else if (tempId >= 93031 && tempId < 93039)
                {
                    tempId = 5;
                    mGodWill = 1;
                }
                else if (tempId == 93012)
                {
                    tempId = 8;
                }
                else if (tempId == 93013)
                {
                    tempId = 7;
                }
                else if (tempId == 93014)
                {
                    tempId = 9;
                }
                else if (tempId >= 93040 && tempId <= 93041)
                {
                    tempId = 0;
                }
                else if (tempId == 93016)
                {
                    tempId = 2;
                }
                else if (tempId == 93017)
                {
                    tempId = 0;
                }
                else if (tempId == 93018)
                {
                    tempId = 1;
                }
                else if (tempId == 93019)
                {
                    tempId = 10;
                }
                else if (tempId == 93042)
                {
                    tempId = 12;
                }
                else if (tempId == 93043)
                {
                    tempId = 11;
                }
                else if (tempId == 93044)
                {
                    tempId = 14;
                }
                else if (tempId == 93045)
                {
                    tempId = 13;
                }
                // Zero marks an id that must not appear in the list.
                if (tempId != 0)
                {
                    mOpenActivityList.Add(tempId);
                }
            }
            // Sorting gives callers the activities in number order; raw ids 93019, 93012, 93018
            // map to 10, 8, 1 and end as 1, 8, 10.
            mOpenActivityList.Sort();
        }
        // Posted whatever the result; on failure the list stays empty because SendActivityInit
        // cleared it.
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessActivityInit, callBack);
    }
    private void OpenActivity()
    {
        
    }

    //烤鸡
    private int mCanEat = 0;
    /// <summary>
    /// Maps the stored state to the value callers see. mCanEat 1 (init Result 0) gives 2. mCanEat 0
    /// (init Result 1, a successful eat, or no init yet) gives 3. mCanEat 2 (any other init result)
    /// gives 1.
    /// </summary>
    public int GetCanEat()
    {
        if (mCanEat == 1)
        {
            return 2;
        }
        else if (mCanEat == 0)
        {
            return 3;
        }
        else
        {
            return 1;
        }
    }
    /// <summary>
    /// Follow-up name for the init reply; it starts null, and ProcessActivityInit sets it to the
    /// empty string.
    /// </summary>
    private string mProcessRoastChickenInit = null;
    public void SendRoastChickenInit(string funtion)
    {
        mProcessRoastChickenInit = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_EAT_CHICKEN_INIT, "ProcessRoastChickenInit", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    /// <summary>
    /// Result 0 turns on the activity flag of HRLogicPushMainAll and refreshes its superscript
    /// before setting mCanEat to 1; other results only change mCanEat.
    /// </summary>
    private void ProcessRoastChickenInit(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        if (callBack.Result == 0)
        {
            HRLogicPushMainAll.GetInstance().mActivityState = true;
            HRLogicPushMainAll.GetInstance().ExcitingActivitiesSuperscript();
            mCanEat = 1;
        }
        else if (callBack.Result == 1)
        {
            mCanEat = 0;
        }
        else
        {
            mCanEat = 2;
        }
        // JsonData is decoded for every result, so mStartTime is overwritten from "a" even when
        // the request failed.
        Dictionary<string, string> userDicInfo = PublicFunction.DecodeJson(callBack.JsonData);
        mStartTime = PublicFunction.GetStringFromDic(userDicInfo, "a");
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessRoastChickenInit, callBack);
    }
    
    private string mProcessRoastChicken;
    /// <summary>
    /// Sends the eat request with an empty JSON body; ProcessRoastChicken handles the reply.
    /// </summary>
    public void SendRoastChicken(string funtion)
    {
        mProcessRoastChicken = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_EAT_CHICKEN, "ProcessRoastChicken", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessRoastChicken(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        // On success the chicken counts as eaten: mCanEat returns to 0, so GetCanEat gives 3, the
        // superscript flag is cleared and refreshed, and a localized warning text is shown. A
        // failure changes no state but is still forwarded.
        if (callBack.Result == 0)
        {
            mCanEat = 0;
            HRLogicPushMainAll.GetInstance().mActivityState = false;
            HRLogicPushMainAll.GetInstance().ExcitingActivitiesSuperscript();
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMySteryShopTopTitleChickenConten"));
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessRoastChicken, callBack);
    }

    //成长计划
    private Dictionary<int, int> mGrowthDataDic = new Dictionary<int, int>();
    /// <summary>
    /// Returns the live dictionary of growth item id to YesOnNo flag, not a copy; each successful
    /// growth init rebuilds it.
    /// </summary>
    public Dictionary<int, int> GetGrowthDataDic()
    {
        return this.mGrowthDataDic;
    }
    private string mProcessReceiveGrowthInit = string.Empty;
    public void SendReceiveGrowthInit(string funtion)
    {
        mProcessReceiveGrowthInit = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        // The body carries the main role id as "a", so HRLogicRole must already hold the main role
        // data.
        tData.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_GROWTH_PLAN_INIT, "ProcessReceiveGrowthInit", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessReceiveGrowthInit(Notification ev)
    {

        ResultData callBack = (ResultData)ev.data;
        if (DebugLogSwitch)
        {
            Debug.Log("服务器返回");
        }
        // On success the dictionary is emptied before refilling. mIsGrowth comes from top-level
        // "c", and each item under "a" gives its id from "a" and its flag from "b". Dictionary.Add
        // throws on a repeated id, so the reply must not list one id twice.
        if (callBack.Result == 0)
        {
            mGrowthDataDic.Clear();
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> tempDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(callBack.JsonData, out tempDic);
            Dictionary<string, Dictionary<string, string>> itemDic = PublicFunction.GetDicFromDic(tempDic, "a");
            mIsGrowth = PublicFunction.GetIntFromDic(tempDic, "c", null);
            
                    foreach (var v in itemDic.Values)
                    {
                        PublicClass.GrowthData itemData = new PublicClass.GrowthData();
                        itemData.id = PublicFunction.GetIntFromDic(v, "a");
                        itemData.YesOnNo = PublicFunction.GetIntFromDic(v, "b");
                        mGrowthDataDic.Add(itemData.id, itemData.YesOnNo);
                    }
            
            
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mProcessReceiveGrowthInit, callBack);
    }

    /// <summary>
    /// Read from "c" of the growth init reply; holds 0 until the first successful one.
    /// </summary>
    private int mIsGrowth;
    public int GetIsGrowth()
    {
        return this.mIsGrowth;
    }
    /// <summary>
    /// Stored for callers only; no request here reads it.
    /// </summary>
    private int mGrowthDownID;
    public void SetGrowthDownID(int id)
    {
        mGrowthDownID = id;
    }
    public int GetGrowthDownID()
    {
        return this.mGrowthDownID;
    }
    /// <summary>
    /// Set by callers through SetGrowthData; nothing here fills it from the server.
    /// </summary>
    private PublicClass.GrowthData mGrowthData;
    public PublicClass.GrowthData GetGrowthData()
    {
        return this.mGrowthData;
    }
    public void SetGrowthData(PublicClass.GrowthData gg)
    { 
        mGrowthData = gg; 
    }
    private string mProcessReceiveGrowth;
    /// <summary>
    /// Sends the role id as "a" and the chosen item id as "b". The reply is forwarded without
    /// updating mGrowthDataDic, so its flags stay as they were until the next growth init reply.
    /// </summary>
    public void SendReceiveGrowth(string funtion,int id)
    {
        mProcessReceiveGrowth = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        tData.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString().ToString());
        tData.Add("b", id.ToString());
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_GROWTH_PLAN_RECEIVE, "ProcessReceiveGrowth", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessReceiveGrowth(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessReceiveGrowth, callBack);
    }
    private string mProcessReceiveGrowthBuy;
    /// <summary>
    /// Buy request for the main role. Its reply changes no field here either, so mIsGrowth keeps
    /// its old value until the next growth init.
    /// </summary>
    public void SendReceiveGrowthBuy(string funtion)
    {
        mProcessReceiveGrowthBuy = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        tData.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString().ToString());
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_GROWTH_PLAN_BUY, "ProcessReceiveGrowthBuy", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessReceiveGrowthBuy(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessReceiveGrowthBuy, callBack);
    }

    public GameObject mNowMysteryShopObject;
    public GameObject mNowDownMysteryShopButObj;
    public string mNowDownMysteryShopButBtn = string.Empty;
    /// <summary>
    /// Shop items keyed by OnlyId. Init and refresh replies clear and rebuild it, and a successful
    /// exchange sets BuyNum of one item to 1.
    /// </summary>
    protected Dictionary<int, PublicClass.MysteryShopData> mDicShopData = new Dictionary<int, PublicClass.MysteryShopData>();
    //返回显示list
    public List<PublicClass.MysteryShopData> GetNowMysteryShopList()
    {
        // Copies the values into a new list in dictionary enumeration order. The list is new, but
        // the items are the same objects held in mDicShopData, so changing an item changes the
        // shop state.
        List<PublicClass.MysteryShopData>callBack = new List<PublicClass.MysteryShopData>();
        foreach (var v in mDicShopData.Values)
        {
	        
            callBack.Add(v);
        }
        return callBack;
    }
    /// <summary>
    /// Seconds until the shop refreshes, from "c" of the init reply; OnSecondFunction counts it
    /// down.
    /// </summary>
    private int mMysteryShopRefreshTime;
    public int GetMysteryShopRefreshTime()
    {
    	return this.mMysteryShopRefreshTime;
    }
    /// <summary>
    /// Updated from "b" of the init reply and from "a" of a successful exchange reply.
    /// </summary>
    private int mMysteryShopSoulOfJadeNum;
    public int GetMysteryShopSoulOfJadeNum()
    {
    	return this.mMysteryShopSoulOfJadeNum;
    }
    /// <summary>
    /// Taken from "d" of the init reply but from "b" of a refresh reply.
    /// </summary>
    private int mMysteryShopRefreshNums;
    public int GetMysteryShopRefreshNums()
    {
    	return this.mMysteryShopRefreshNums;
    }
    private string mProcessMysteryShopInit = string.Empty;
    /// <summary>
    /// Sends an empty request body; the reply fills the shop items and the three counters.
    /// </summary>
    public void SendMysteryShopInit(string funtion)
    {
        mProcessMysteryShopInit = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_MYSHOP_INIT, "ProcessMysteryShopInit", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    /// <summary>
    /// Sends the same message with the same handler and stored name as SendMysteryShopInit, so both
    /// calls behave alike.
    /// </summary>
    public void SendMysteryShopInitTui(string funtion)
    {
        mProcessMysteryShopInit = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_MYSHOP_INIT, "ProcessMysteryShopInit", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessMysteryShopInit(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        // On success the shop is cleared and rebuilt from "a". Each item takes OnlyId from "a", Id
        // from "b", BuyNum from "c", Typ from "d" and Nums from "e". When two items share an
        // OnlyId the first is kept. A failed reply leaves the old items and counters in place.
        if (callBack.Result == 0)
        {
            mDicShopData.Clear();
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> tempDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(callBack.JsonData, out tempDic);
            Dictionary<string, Dictionary<string, string>> itemDic = PublicFunction.GetDicFromDic(tempDic, "a");
            mMysteryShopSoulOfJadeNum = PublicFunction.GetIntFromDic(tempDic, "b", null);
            mMysteryShopRefreshTime = PublicFunction.GetIntFromDic(tempDic, "c", null);
            mMysteryShopRefreshNums = PublicFunction.GetIntFromDic(tempDic, "d", null);
            foreach (var v in itemDic.Values)
            {
                PublicClass.MysteryShopData itemData = new PublicClass.MysteryShopData();
                itemData.OnlyId = PublicFunction.GetIntFromDic(v, "a");
                itemData.Id = PublicFunction.GetIntFromDic(v, "b");
                itemData.BuyNum = PublicFunction.GetIntFromDic(v, "c");
                itemData.Typ = PublicFunction.GetIntFromDic(v, "d");
                itemData.Nums = PublicFunction.GetIntFromDic(v, "e");
                if (!mDicShopData.ContainsKey(itemData.OnlyId))
                {
                    mDicShopData.Add(itemData.OnlyId, itemData);
                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessMysteryShopInit, callBack);
    }
    private string mProcessMysteryShopRefresh;
    /// <summary>
    /// Kept so the reply handler knows which kind of refresh was sent.
    /// </summary>
    private int mProcessMysteryShopRefreshType;
    public void SendMysteryShopRefresh(string funtion,int type)
    {
    	// Sends type as "a" and remembers it for the reply.
    	mProcessMysteryShopRefresh = funtion;
        mProcessMysteryShopRefreshType = type;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        tData.Add("a", type.ToString());
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_MYSHOP_REFRESH, "ProcessMysteryShopRefresh", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessMysteryShopRefresh(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        if (callBack.Result == 0)
        {
            // Only a type 1 refresh changes the bag, through ChangeMainBagStrengthenId with 20017
            // and 1; other types leave it alone.
            if (mProcessMysteryShopRefreshType == 1)
            {
                HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(20017, 1);
            }
            // The refresh reply carries the new items in "a" and the refresh count in "b"; it
            // leaves the jade count and the countdown as they were.
            mDicShopData.Clear();
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> tempDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(callBack.JsonData, out tempDic);
            Dictionary<string, Dictionary<string, string>> itemDic = PublicFunction.GetDicFromDic(tempDic, "a");
            mMysteryShopRefreshNums = PublicFunction.GetIntFromDic(tempDic, "b", null);
            foreach (var v in itemDic.Values)
            {
                PublicClass.MysteryShopData itemData = new PublicClass.MysteryShopData();
                itemData.OnlyId = PublicFunction.GetIntFromDic(v, "a");
                itemData.Id = PublicFunction.GetIntFromDic(v, "b");
                itemData.BuyNum = PublicFunction.GetIntFromDic(v, "c");
                itemData.Typ = PublicFunction.GetIntFromDic(v, "d");
                itemData.Nums = PublicFunction.GetIntFromDic(v, "e");
                if (!mDicShopData.ContainsKey(itemData.OnlyId))
                {
                    mDicShopData.Add(itemData.OnlyId, itemData);
                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessMysteryShopRefresh, callBack);
    }
    private string mProcessMysteryShopExchange;
    /// <summary>
    /// OnlyId of the item in the pending exchange; read back when its reply arrives.
    /// </summary>
    private int mOnyid = 0;
    public void SendMysteryShopExchange(string funtion, int onlyID)
    {
        // The waiting scene shown here is hidden again at the start of ProcessMysteryShopExchange,
        // for any result.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mProcessMysteryShopExchange = funtion;
        mOnyid = onlyID;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        tData.Add("a", onlyID.ToString());
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_MYSHOP_EXCHANGE, "ProcessMysteryShopExchange", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessMysteryShopExchange(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData callBack = (ResultData)ev.data;
        // Decoded before the result check, so JsonData must decode whatever the result.
        Dictionary<string, string> userDicInfo = PublicFunction.DecodeJson(callBack.JsonData);
        if (callBack.Result == 0)
        {
            mMysteryShopSoulOfJadeNum = PublicFunction.GetIntFromDic(userDicInfo, "a");
            // Uses the id stored at send time. The item must still be in mDicShopData, since the
            // Dictionary indexer throws KeyNotFoundException for a missing key.
            this.mDicShopData[this.mOnyid].BuyNum = 1;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessMysteryShopExchange, callBack);
    }

    /// <summary>
    /// Shared init data for the GodWill window. Its Reward and Military collections are emptied by
    /// SendGodWillInit, not by the reply handler.
    /// </summary>
    private PublicClass.GodWillRecruitReturnInitData mGodWillRecruitReturnInitData = new PublicClass.GodWillRecruitReturnInitData();
    public PublicClass.GodWillRecruitReturnInitData GetGodWillRecruitReturnInitData()
    {
        return this.mGodWillRecruitReturnInitData;
    }
    private string mProcessGodWillInit = string.Empty;
    public void SendGodWillInit(string funtion)
    {
        mProcessGodWillInit = funtion;
        // Clearing before the request keeps a repeated init from appending Military entries twice
        // or skipping Reward ids that are already present.
        mGodWillRecruitReturnInitData.Reward.Clear();
        mGodWillRecruitReturnInitData.Military.Clear();
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_TIMELIMITGOD_INIT, "ProcessGodWillInit", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessGodWillInit(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        // On success this fills mGodWillRecruitReturnInitData: the time text from "a" and "b",
        // Countdown from "c", FreeCountdown from "d", NeedGold from "e", the Military list from
        // "f", Ranking from "g", Integral from "h", the AlsoNum text from "i" and Reward from "j".
        // mGoldFreeOfCharge comes from "k".
        if (callBack.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> mInitDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(callBack.JsonData, out mInitDic);
            string tempStartTime = null;
            string tempEndTime = null;
            tempStartTime = PublicFunction.GetStringFromDic(mInitDic, "a", null);
            tempEndTime = PublicFunction.GetStringFromDic(mInitDic, "b", null);
            mGoldFreeOfCharge = PublicFunction.GetIntFromDic(mInitDic, "k", null);
            // Both times must be non-null and contain '_', since index 1 of the split array is
            // read. Only the part after '_' has '-' replaced with ':', so "A_12-30" becomes "A
            // 12:30". The text is "[b]" plus the start, the localized UIGodWillTimeDay text, a
            // line break, then the end.
            string[] tempArrS = tempStartTime.Split('_');
            string[] tempArrE = tempEndTime.Split('_');
            var temp = new StringBuilder("[b]" + tempArrS[0]);
            temp.Append(" ");
            temp.Append(tempArrS[1].Replace('-', ':'));
            temp.Append(PLocalization.Localize("UIGodWillTimeDay"));
            temp.Append("\n");
            temp.Append(tempArrE[0]);
            temp.Append(" ");
            temp.Append(tempArrE[1].Replace('-', ':'));
            mGodWillRecruitReturnInitData.AcitvityTime = temp.ToString();
            mGodWillRecruitReturnInitData.Countdown = PublicFunction.GetIntFromDic(mInitDic, "c", null);
            mGodWillRecruitReturnInitData.FreeCountdown = PublicFunction.GetIntFromDic(mInitDic, "d", null);
            mGodWillRecruitReturnInitData.NeedGold = PublicFunction.GetIntFromDic(mInitDic, "e", null);
            string tempGenerals = PublicFunction.GetStringFromDic(mInitDic, "f", null);
            // Ids in "f" are joined with '_'. A part that does not parse yields id 0, and each
            // lookup result is appended in the order given.
            string[] tmpGenerals = tempGenerals.Split('_');
            for (int i = 0, maxcount = tmpGenerals.Length; i < maxcount; i++)
            {
                int tempid = 0;
                int.TryParse(tmpGenerals[i], out tempid);
                PublicClass.MilitaryGeneralData tempdate = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(tempid);
                mGodWillRecruitReturnInitData.Military.Add(tempdate);
            }
            mGodWillRecruitReturnInitData.Ranking = PublicFunction.GetIntFromDic(mInitDic, "g", null);
            mGodWillRecruitReturnInitData.Integral = PublicFunction.GetIntFromDic(mInitDic, "h", null);
            var tempagenum = PublicFunction.GetIntFromDic(mInitDic, "i", null);

            // The raw count goes to mAlsoNum. The text uses UIGodWillRecruitReturnLabelPrompt1
            // with {0} replaced by the count when it is positive and the plain prompt when it is
            // 0; a negative count keeps the previous text.
            mAlsoNum = tempagenum;
            if (tempagenum > 0)
            {
               
                mGodWillRecruitReturnInitData.AlsoNum = PLocalization.Localize("UIGodWillRecruitReturnLabelPrompt1");
                mGodWillRecruitReturnInitData.AlsoNum = mGodWillRecruitReturnInitData.AlsoNum.Replace("{0}", tempagenum.ToString());
            }
            else if (tempagenum == 0)
            {
                mGodWillRecruitReturnInitData.AlsoNum = PLocalization.Localize("UIGodWillRecruitReturnLabelPrompt");
            }
            Dictionary<string, Dictionary<string, string>> tempRewards = PublicFunction.GetDicFromDic(mInitDic, "j");
            // Each reward entry gives an id in "a" and a '_'-separated list of general ids in "c",
            // which becomes a list of names joined with "、". For "c" = "101_102" the text is the
            // name of 101, then "、", then the name of 102. A failed lookup logs an error: for the
            // first id a fixed fallback text replaces the name, and for a later id only the
            // separator is added.
            foreach (var v in tempRewards.Values)
            {
                int tempId = PublicFunction.GetIntFromDic(v, "a");
                string tempStrs = PublicFunction.GetStringFromDic(v, "c");
                string tempRewardsup = string.Empty;
                string[] tmStrs = tempStrs.Split('_');
                for (int i = 0, maxcount = tmStrs.Length; i < maxcount; i++)
                {
                    int tempid = 0;
                    int.TryParse(tmStrs[i], out tempid);
                    if (tempid != 0)
                    {
                        var tempdate = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(tempid);
                        if (i == 0)
                        {
                            if (tempdate != null)
                            {
                                tempRewardsup = tempdate.Name;
                            }
                            else
                            {
                                Debug.LogError("查表失败：id=" + tempid);
                                tempRewardsup = "111";
                            }
                        }
                        else
                        {
                            var strBuilder = new StringBuilder(tempRewardsup);
                            strBuilder.Append("、");
                            if (tempdate != null)
                            {
                                tempRewardsup = tempdate.Name;
                                strBuilder.Append(tempRewardsup);
                            }
                            else
                            {
                                Debug.LogError("查表失败：id=" + tempid);
                                tempRewardsup = "111";
                            }
                            tempRewardsup = strBuilder.ToString();
                        }
                    }
                    else
                    {
                        // A part that parses to 0 replaces the text built so far with the whole
                        // raw "c" string; later parts then append to that string.
                        tempRewardsup = tempStrs;
                    }
                }
                // An id already present keeps its first text.
                if (mGodWillRecruitReturnInitData.Reward.ContainsKey(tempId))
                {
                    continue;
                }
                else
                {
                    mGodWillRecruitReturnInitData.Reward.Add(tempId, tempRewardsup);
                }
            }

        }
        // Posted whatever the result; on failure the collections stay empty because
        // SendGodWillInit cleared them.
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessGodWillInit, callBack);
    }
    /// <summary>
    /// Read from "k" of the init reply and from "e" of the free and gold draw replies.
    /// </summary>
    public int mGoldFreeOfCharge = 0;
    /// <summary>
    /// Shared by the requested ranking and the pushed ProcessRank, so whichever reply arrives last
    /// decides its content.
    /// </summary>
    public List<PublicClass.GodWillTopData> mGodWillTopDataList = new List<PublicClass.GodWillTopData>();
    private string mProcessGodWillRank;
    public void SendGodWillRank(string funtion)
    {
        mProcessGodWillRank = funtion;
        // Empties the ranking before the request, so it stays empty if the reply fails.
        mGodWillTopDataList.Clear();
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_TIMELIMITGOD_RANK, "ProcessGodWillRank", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessGodWillRank(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        // Builds the same entries as ProcessRank, with Ranking from "a", Name from "b" and
        // Integral from "c", but posts under the caller's stored name.
        if (callBack.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> mInitDic = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(callBack.JsonData, out mInitDic);
            mGodWillTopDataList.Clear();
            foreach (var v in mInitDic.Values) 
            {
                PublicClass.GodWillTopData tempPublicClass = new PublicClass.GodWillTopData();
                tempPublicClass.Ranking = PublicFunction.GetIntFromDic(v, "a");
                tempPublicClass.Name = PublicFunction.GetStringFromDic(v, "b");
                tempPublicClass.Integral = PublicFunction.GetIntFromDic(v, "c");
                mGodWillTopDataList.Add(tempPublicClass);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessGodWillRank, callBack);
    }

    /// <summary>
    /// Result of the latest free or gold draw: Integral and Ranking from both, and AlsoNums from
    /// the free draw only.
    /// </summary>
    public PublicClass.GodWillRewardContentData mGodWillRewardContentData = new PublicClass.GodWillRewardContentData();
    /// <summary>
    /// Replaced by a table lookup on each successful free or gold draw.
    /// </summary>
    public PublicClass.MilitaryGeneralData mNowMilitaryGeneralData = new PublicClass.MilitaryGeneralData();

    /// <summary>
    /// Copies only Name, Star, Quality, GeneralId and Camp into a new object; any other field of
    /// the copy keeps its default. It reads mNowMilitaryGeneralData, so that field must be
    /// non-null.
    /// </summary>
    public PublicClass.MilitaryGeneralData GetMilitaryGeneralDataClone()
    {
        var tmpMCs = new PublicClass.MilitaryGeneralData();
        tmpMCs.Name = mNowMilitaryGeneralData.Name;
        tmpMCs.Star = mNowMilitaryGeneralData.Star;
        tmpMCs.Quality = mNowMilitaryGeneralData.Quality;
        tmpMCs.GeneralId = mNowMilitaryGeneralData.GeneralId;
        tmpMCs.Camp = mNowMilitaryGeneralData.Camp;
        return tmpMCs;
    }
    private string mProcessGodWillFree;
    public void SendGodWillFree(string funtion)
    {
        mProcessGodWillFree = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_TIMELIMITGOD_FREE, "ProcessGodWillFree", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessGodWillFree(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        // A successful free draw reads the general id from "a" and looks it up in
        // HRXmlMilitaryGeneral. It then stores Integral from "b", Ranking from "c", AlsoNums from
        // "d" and the free-of-charge value from "e".
        if (callBack.Result == 0)
        {
            Dictionary<string, string> tempDic = PublicFunction.DecodeJson(callBack.JsonData);
            int tempids = PublicFunction.GetIntFromDic(tempDic, "a");
            mNowMilitaryGeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(tempids);
            mGodWillRewardContentData.Integral = PublicFunction.GetIntFromDic(tempDic, "b");
            mGodWillRewardContentData.Ranking = PublicFunction.GetIntFromDic(tempDic, "c");
            mGodWillRewardContentData.AlsoNums = PublicFunction.GetIntFromDic(tempDic, "d");
            mGoldFreeOfCharge = PublicFunction.GetIntFromDic(tempDic, "e");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessGodWillFree, callBack);
    }
    private string mProcessGodWillGold;
    /// <summary>
    /// Set from "i" of the init reply and from "d" of the gold draw reply.
    /// </summary>
    public int mAlsoNum = 0;
    public void SendGodWillGold(string funtion)
    {
        mProcessGodWillGold = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_TIMELIMITGOD_GOLD, "ProcessGodWillGold", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessGodWillGold(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        // Same layout as the free draw, except that "d" goes to mAlsoNum instead of
        // mGodWillRewardContentData.AlsoNums.
        if (callBack.Result == 0)
        {
            Dictionary<string, string> tempDic = PublicFunction.DecodeJson(callBack.JsonData);
            int tempids = PublicFunction.GetIntFromDic(tempDic, "a");
            mNowMilitaryGeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(tempids);
            mGodWillRewardContentData.Integral = PublicFunction.GetIntFromDic(tempDic, "b");
            mGodWillRewardContentData.Ranking = PublicFunction.GetIntFromDic(tempDic, "c");
            int tempanums = PublicFunction.GetIntFromDic(tempDic, "d");
            mGoldFreeOfCharge = PublicFunction.GetIntFromDic(tempDic, "e");
            mAlsoNum = tempanums;
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessGodWillGold, callBack);
    }
    /// <summary>
    /// Welfare activity data filled by ProcessWelfareActivities; ConList is cleared only on a
    /// successful reply.
    /// </summary>
    public PublicClass.WelfareActivities mWelfareActivities = new PublicClass.WelfareActivities();
    private string mProcessWelfareActivities;
    public void SendWelfareActivities(string funtion)
    {
        mProcessWelfareActivities = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_WELFARE_INIT, "ProcessWelfareActivities", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessWelfareActivities(Notification ev)
    {
        // Hides the waiting scene for every result. It posts to the caller's name only on success,
        // and then with null data instead of the ResultData; a failed reply posts nothing.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData callBack = (ResultData)ev.data;
        if (callBack.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> mInitDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(callBack.JsonData, out mInitDic);
            string tempStartTime = null;
            string tempEndTime = null;
            tempStartTime = PublicFunction.GetStringFromDic(mInitDic, "a", null);
            tempEndTime = PublicFunction.GetStringFromDic(mInitDic, "b", null);
            string[] tempArrS = tempStartTime.Split('_');
            string[] tempArrE = tempEndTime.Split('_');
            // The time text is the localized UIMysteryShopActivityTimeTitle, then the start date
            // and time, " - ", and the end date and time. As in the GodWill init, each time needs
            // a '_', and '-' becomes ':' only after it.
            var temp = new StringBuilder(PLocalization.Localize("UIMysteryShopActivityTimeTitle"));
            temp.Append(tempArrS[0]);
            temp.Append(" ");
            temp.Append(tempArrS[1].Replace('-', ':'));
            temp.Append(" ");
            temp.Append("-");
            temp.Append(" ");
            temp.Append(tempArrE[0]);
            temp.Append(" ");
            temp.Append(tempArrE[1].Replace('-', ':'));
            mWelfareActivities.Time = temp.ToString();
            // Type comes from "c", the title from "d", and the reward strings from "b" of each
            // entry under "e".
            mWelfareActivities.Type = PublicFunction.GetIntFromDic(mInitDic, "c", null);
            mWelfareActivities.Tiele = PublicFunction.GetStringFromDic(mInitDic, "d", null);
            mWelfareActivities.ConList.Clear();
            Dictionary<string, Dictionary<string, string>> tempRewards = PublicFunction.GetDicFromDic(mInitDic, "e");
            foreach (var v in tempRewards.Values)
            {
                string tempStrs = PublicFunction.GetStringFromDic(v, "b");
                Debug.LogError(tempStrs);
                
                mWelfareActivities.ConList.Add(tempStrs);
                
            }
            NotificationCenter.DefaultCenter().PostNotification(this, mProcessWelfareActivities, null);
        }
    }
    //累计消费
    public string CumulativeTime = string.Empty;
    /// <summary>
    /// Total consumed, from "c" of the cumulative init reply.
    /// </summary>
    public int ConsumptionAmount = 0;
    /// <summary>
    /// Maps id "a" to count "b" for each entry under "d". It is cleared in SendCumulativeInit and
    /// filled with Add, so a repeated id, or a second reply without a new send, throws.
    /// </summary>
    public Dictionary<int, int> mConsumptionAmountDic = new Dictionary<int, int>();
    private List<PublicClass.ActivityGoodsData> mConsumptionList = new List<PublicClass.ActivityGoodsData>();
    private string mProcessCumulativeInit;
    public void SendCumulativeInit(string funtion)
    {
        mProcessCumulativeInit = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        // Only the id-to-count map is cleared at send time; the other cumulative fields keep their
        // old values until a successful reply.
        mConsumptionAmountDic.Clear();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_SUMCONSUME_INIT, "ProcessCumulativeInit", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    public List<PublicClass.ActivityGoodsData> GetConsumptionList
    { 
        // Returns the live list, not a copy.
        get { return mConsumptionList; } 
    }
    private void ProcessCumulativeInit(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        // On success: CumulativeTime from "a" and "b", ConsumptionAmount from "c", the id-to-count
        // map from "d", and one ActivityGoodsData per entry under "h". Its PrizeStr is split on
        // '_' into ActivityGoodsList, and its BaseGolds becomes LimitGold; PrizeStr "1_2_3" gives
        // the list "1", "2", "3".
        if (callBack.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> mInitDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(callBack.JsonData, out mInitDic);
            string tempStartTime = null;
            string tempEndTime = null;
            tempStartTime = PublicFunction.GetStringFromDic(mInitDic, "a", null);
            tempEndTime = PublicFunction.GetStringFromDic(mInitDic, "b", null);
            string[] tempArrS = tempStartTime.Split('_');
            string[] tempArrE = tempEndTime.Split('_');
            var temp = new StringBuilder(PLocalization.Localize("UIMysteryShopActivityTimeTitle"));
            temp.Append(tempArrS[0]);
            temp.Append(" ");
            temp.Append(tempArrS[1].Replace('-', ':'));
            temp.Append(" ");
            temp.Append("-");
            temp.Append(" ");
            temp.Append(tempArrE[0]);
            temp.Append(" ");
            temp.Append(tempArrE[1].Replace('-', ':'));
            CumulativeTime = temp.ToString();
            ConsumptionAmount = PublicFunction.GetIntFromDic(mInitDic, "c", null);
            Dictionary<string, Dictionary<string, string>> itemDic = PublicFunction.GetDicFromDic(mInitDic, "d");
            foreach (var v in itemDic.Values)
            {
                int tempNums = PublicFunction.GetIntFromDic(v, "b");
                int tempId = PublicFunction.GetIntFromDic(v, "a");
                mConsumptionAmountDic.Add(tempId, tempNums);
            }
            mConsumptionList.Clear();
            Dictionary<string, Dictionary<string, string>> tempDic = PublicFunction.GetDicFromDic(mInitDic, "h");
            foreach (var v in tempDic.Values)
            {
                PublicClass.ActivityGoodsData tempData = new PublicClass.ActivityGoodsData();
                string tempPrizeRStr = PublicFunction.GetStringFromDic(v, "PrizeStr");
                int tempLimitGold = PublicFunction.GetIntFromDic(v, "BaseGolds");
                List<string> tempArray = new List<string>();
                string[] tempStrArray = tempPrizeRStr.Split('_');
                for (int i = 0; i < tempStrArray.Length; i++)
                {
                    tempArray.Add(tempStrArray[i]);
                }
                tempData.ActivityGoodsList = tempArray;
                tempData.LimitGold = tempLimitGold;
                mConsumptionList.Add(tempData);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessCumulativeInit, callBack);
    }
    private string mProcessCumulativeReceive;
    public void SendCumulativeReceive(string funtion,int nums)
    {
        mProcessCumulativeReceive = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        // Sends nums as "a". The reply is forwarded without changing any field, so the amounts
        // stay as they were until the next cumulative init.
        tData.Add("a", nums.ToString());
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_SUMCONSUME_AWARD, "ProcessCumulativeReceive", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessCumulativeReceive(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessCumulativeReceive, callBack);
    }
    //充值返利
    public string TopUpFeedbackTime = string.Empty;
    /// <summary>
    /// Top-up total, from "c" of its init reply.
    /// </summary>
    public int TopUpFeedbackAmount = 0;
    /// <summary>
    /// Same kind of id-to-count map as the cumulative one, filled from "d" of the top-up init reply
    /// with the same rule on duplicates.
    /// </summary>
    public Dictionary<int, int> mTopUpFeedbackAmountDic = new Dictionary<int, int>();
    private List<PublicClass.ActivityGoodsData> mTopUpFeedbackList = new List<PublicClass.ActivityGoodsData>();
    private string mProcessTopUpFeedbackInit;
    public void SendTopUpFeedbackInit(string funtion)
    {
        mProcessTopUpFeedbackInit = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        // Only this map is cleared at send time; the time, total and goods list wait for the
        // reply.
        mTopUpFeedbackAmountDic.Clear();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_TOPUPPRIZE_INIT, "ProcessTopUpFeedbackInit", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    public List<PublicClass.ActivityGoodsData> GetTopUpFeedbackList
    {
        get { return mTopUpFeedbackList; }
    }
    private void ProcessTopUpFeedbackInit(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        // Parses the same layout as ProcessCumulativeInit into the top-up fields, including the
        // '_' split of each PrizeStr.
        if (callBack.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> mInitDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(callBack.JsonData, out mInitDic);
            string tempStartTime = null;
            string tempEndTime = null;
            tempStartTime = PublicFunction.GetStringFromDic(mInitDic, "a", null);
            tempEndTime = PublicFunction.GetStringFromDic(mInitDic, "b", null);
            string[] tempArrS = tempStartTime.Split('_');
            string[] tempArrE = tempEndTime.Split('_');
            var temp = new StringBuilder(PLocalization.Localize("UIMysteryShopActivityTimeTitle"));
            temp.Append(tempArrS[0]);
            temp.Append(" ");
            temp.Append(tempArrS[1].Replace('-', ':'));
            temp.Append(" ");
            temp.Append("-");
            temp.Append(" ");
            temp.Append(tempArrE[0]);
            temp.Append(" ");
            temp.Append(tempArrE[1].Replace('-', ':'));
            TopUpFeedbackTime = temp.ToString();
            TopUpFeedbackAmount = PublicFunction.GetIntFromDic(mInitDic, "c", null);
            Dictionary<string, Dictionary<string, string>> itemDic = PublicFunction.GetDicFromDic(mInitDic, "d");
            foreach (var v in itemDic.Values)
            {
                int tempNums = PublicFunction.GetIntFromDic(v, "b");
                int tempId = PublicFunction.GetIntFromDic(v, "a");
                mTopUpFeedbackAmountDic.Add(tempId, tempNums);
            }
            mTopUpFeedbackList.Clear();
            Dictionary<string, Dictionary<string, string>> tempDic = PublicFunction.GetDicFromDic(mInitDic, "h");
            foreach (var v in tempDic.Values)
            {
                PublicClass.ActivityGoodsData tempData = new PublicClass.ActivityGoodsData();
                string tempPrizeRStr = PublicFunction.GetStringFromDic(v, "PrizeStr");
                int tempLimitGold = PublicFunction.GetIntFromDic(v, "BaseGolds");
                List<string> tempArray = new List<string>();
                string[] tempStrArray = tempPrizeRStr.Split('_');
                for (int i = 0; i < tempStrArray.Length; i++)
                {
                    tempArray.Add(tempStrArray[i]);
                }
                tempData.ActivityGoodsList = tempArray;
                tempData.LimitGold = tempLimitGold;
                mTopUpFeedbackList.Add(tempData);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessTopUpFeedbackInit, callBack);
    }
    private string mProcessTopUpFeedbackReceive;
    public void SendTopUpFeedbackReceive(string funtion, int nums)
    {
        mProcessTopUpFeedbackReceive = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        // Sends nums as "a" and only forwards the reply.
        tData.Add("a", nums.ToString());
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_TOPUPPRIZE_AWARD, "ProcessTopUpFeedbackReceive", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessTopUpFeedbackReceive(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessTopUpFeedbackReceive, callBack);
    }
    /// <summary>
    /// Card flip state from the init reply: mFlipCARDSIntegral from "a", mFlipCARDSNums from "b",
    /// mFlipCARD from "e", mFlipCARDDeatil from "f", and mFlipCARDTime from "c" and "d".
    /// </summary>
    public int mFlipCARDSNums = 0;
    public int mFlipCARDSIntegral = 0;
    public string mFlipCARD = string.Empty;
    public string mFlipCARDTime = string.Empty;
    public string mFlipCARDLastTime = string.Empty;
    public string mFlipCARDDeatil = string.Empty;
    /// <summary>
    /// Rebuilt on each successful flip and kept sorted with the larger Yes values first.
    /// </summary>
    public List<PublicClass.FilpCARDSData> mFilpCARDSDataList = new List<PublicClass.FilpCARDSData>();
    private string mProcessFlipCARDSInit;
    public void SendFlipCARDSInit(string funtion)
    {
        mProcessFlipCARDSInit = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_TURNOVERPOINTS_INIT, "ProcessFlipCARDSInit", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessFlipCARDSInit(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        if (callBack.Result == 0)
        {
            // The reply is one flat dictionary rather than nested maps; the time text is built as
            // in the other activities, with the same '_' rule.
            Dictionary<string, string> tempDic = PublicFunction.DecodeJson(callBack.JsonData);
            mFlipCARDSIntegral = PublicFunction.GetIntFromDic(tempDic, "a");
            mFlipCARDSNums = PublicFunction.GetIntFromDic(tempDic, "b");
            mFlipCARD = PublicFunction.GetStringFromDic(tempDic, "e");
            mFlipCARDDeatil = PublicFunction.GetStringFromDic(tempDic, "f");
            string tempStartTime = null;
            string tempEndTime = null;
            tempStartTime = PublicFunction.GetStringFromDic(tempDic, "c");
            tempEndTime = PublicFunction.GetStringFromDic(tempDic, "d");
            string[] tempArrS = tempStartTime.Split('_');
            string[] tempArrE = tempEndTime.Split('_');
            var temp = new StringBuilder(PLocalization.Localize("UIMysteryShopActivityTimeTitle"));
            temp.Append(tempArrS[0]);
            temp.Append(" ");
            temp.Append(tempArrS[1].Replace('-', ':'));
            temp.Append(" ");
            temp.Append("-");
            temp.Append(" ");
            temp.Append(tempArrE[0]);
            temp.Append(" ");
            temp.Append(tempArrE[1].Replace('-', ':'));
            mFlipCARDTime = temp.ToString();
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessFlipCARDSInit, callBack);
    }
    private string mProcessFlipCARDS;
    public void SendFlipCARDS(string funtion)
    {
        mProcessFlipCARDS = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_TURNOVERPOINTS_AWARD, "ProcessFlipCARDS", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessFlipCARDS(Notification ev)
    {
        ResultData callBack = (ResultData)ev.data;
        // A successful reply replaces the list with entries of Id from "a", Nums from "b" and Yes
        // from "c".
        if (callBack.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> itemDic = new Dictionary<int,  Dictionary<string, string>>();
            PublicFunction.DecodeJson(callBack.JsonData, out itemDic);
            mFilpCARDSDataList.Clear();
            foreach (var v in itemDic.Values)
            {
                PublicClass.FilpCARDSData itemData = new PublicClass.FilpCARDSData();
                itemData.Id = PublicFunction.GetIntFromDic(v, "a");
                itemData.Nums = PublicFunction.GetIntFromDic(v, "b");
                itemData.Yes = PublicFunction.GetIntFromDic(v, "c");
                mFilpCARDSDataList.Add(itemData);
            }
        }
        // Sorting runs for every result, so a failed reply re-sorts the previous list.
        mFilpCARDSDataList.Sort(CompareFri);
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessFlipCARDS, callBack);
    }
    /// <summary>
    /// Orders by Yes, descending: a smaller Yes in f1 returns 1 and places f1 later, so Yes values
    /// 0, 2, 1 end as 2, 1, 0. List.Sort is not stable, so entries with equal Yes may change their
    /// relative order.
    /// </summary>
    private int CompareFri(PublicClass.FilpCARDSData f1, PublicClass.FilpCARDSData f2)
    {
        int tempscore = 0;
        if (f1.Yes < f2.Yes)
        {
            tempscore = 1;
        }
        else if (f1.Yes == f2.Yes)
        {
            tempscore = 0;
        }
        else
        {
            tempscore = -1;
        }
        return tempscore;
    }
    //淘金
    private string mFastTime;
    /// <summary>
    /// Time text of the treasure activity, built in ProcessUnchartedTreasure.
    /// </summary>
    public string GetFastTime()
    {
    	return this.mFastTime; 
    }
    /// <summary>
    /// Read from "c" of the treasure init reply.
    /// </summary>
    private int mSecondsTime;
    public int GetSecondsTime()
    {
    	return this.mSecondsTime; 
    }
    /// <summary>
    /// Read from "d" of the treasure init reply.
    /// </summary>
    private int mFreeTime;
    public int GetFreeTime()
    {
    	return this.mFreeTime; 
    }
    /// <summary>
    /// Read from "e" of the treasure init reply.
    /// </summary>
    private int mAllNum;
    public int GetAllNum()
    {
    	return this.mAllNum; 
    }
    private string mProcessUnchartedTreasure;
    public void SendUnchartedTreasureInit(string funtion)
    {
    	mProcessUnchartedTreasure = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_SEARCHTREASURE_INIT, "ProcessUnchartedTreasure", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessUnchartedTreasure(Notification ev)
    {
    	ResultData callBack = (ResultData)ev.data;
        // The reply is flat, as in the card flip init; times in "a" and "b" build mFastTime with
        // the shared title and format.
        if (callBack.Result == 0)
        {
        	Dictionary<string, string> tempDic = PublicFunction.DecodeJson(callBack.JsonData);
            mSecondsTime = PublicFunction.GetIntFromDic(tempDic, "c");
            mFreeTime = PublicFunction.GetIntFromDic(tempDic, "d");
            mAllNum = PublicFunction.GetIntFromDic(tempDic,"e");
            string tempStartTime = null;
            string tempEndTime = null;
            tempStartTime = PublicFunction.GetStringFromDic(tempDic, "a");
            tempEndTime = PublicFunction.GetStringFromDic(tempDic, "b");
            string[] tempArrS = tempStartTime.Split('_');
            string[] tempArrE = tempEndTime.Split('_');
            var temp = new StringBuilder(PLocalization.Localize("UIMysteryShopActivityTimeTitle"));
            temp.Append(tempArrS[0]);
            temp.Append(" ");
            temp.Append(tempArrS[1].Replace('-', ':'));
            temp.Append(" ");
            temp.Append("-");
            temp.Append(" ");
            temp.Append(tempArrE[0]);
            temp.Append(" ");
            temp.Append(tempArrE[1].Replace('-', ':'));
            mFastTime = temp.ToString();
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessUnchartedTreasure, callBack);
    }
    /// <summary>
    /// Items from the last dig. Every dig reply clears them, success or not, and GetListTreasure
    /// returns the live list.
    /// </summary>
    private List<PublicClass.IndianaDataTen> mListTreasure = new List<PublicClass.IndianaDataTen>(); 
    public List<PublicClass.IndianaDataTen> GetListTreasure()
    {
    	return this.mListTreasure; 
    }
    /// <summary>
    /// Preview items keyed by Propsid, so each prop appears once.
    /// </summary>
    private Dictionary<int, PublicClass.IndianaDataTen> mDicGiftLook = new Dictionary<int, PublicClass.IndianaDataTen>();
    public List<PublicClass.IndianaDataTen> GetGiftLoolListStar()
    {
        // Copies the values into a new list in dictionary enumeration order.
        List<PublicClass.IndianaDataTen> tempDicGiftLook = new List<PublicClass.IndianaDataTen>();
        foreach (var v in mDicGiftLook.Values)
        {
            tempDicGiftLook.Add(v);
        }
        return tempDicGiftLook;
    }
    private string mProcessDigtreasure;
    public void SendDigtreasure(string funtion,int num)
    {
    	mProcessDigtreasure = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        // Sends num as "a"; the reply handler does not use num.
        tData.Add("a", num.ToString());
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_SEARCHTREASURE_DIG, "ProcessDigtreasure", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessDigtreasure(Notification ev)
    {
    	ResultData callBack = (ResultData)ev.data;
        Dictionary<string, Dictionary<string, Dictionary<string, string>>> itemDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        // Decodes before checking the result and clears the list for every result, so after a
        // failure GetListTreasure returns an empty list. On success each entry of "a" gives PropId
        // and IconID, with a count of 1.
        PublicFunction.DecodeJson(callBack.JsonData, out itemDic);
        this.mListTreasure.Clear();
        if (callBack.Result == 0)
        {
            Dictionary<string, Dictionary<string, string>> itemDic2 = new Dictionary<string, Dictionary<string, string>>();
            itemDic2 = PublicFunction.GetDicFromDic(itemDic, "a");
            foreach (var v in itemDic2.Values)
            {
                PublicClass.IndianaDataTen temp = new PublicClass.IndianaDataTen();
                temp.Propsid = PublicFunction.GetIntFromDic(v, "PropId");
                temp.Iconid = PublicFunction.GetIntFromDic(v, "IconID");
                temp.PropsNum = 1;
                this.mListTreasure.Add(temp);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessDigtreasure, callBack);
    }
    private string mProcessDigtreasureShow;
    public void SendDigtreasureShow(string funtion)
    {
    	mProcessDigtreasureShow = funtion;
        Dictionary<string, string> tData = new Dictionary<string, string>();
        string mJsonDataString = PublicFunction.TransToJson(tData);
        MessageData sPCall = new MessageData(SERVERMESSAGE.G_SEARCHTREASURE_SHOW, "ProcessDigtreasureShow", mJsonDataString, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sPCall);
    }
    private void ProcessDigtreasureShow(Notification ev)
    {
    	ResultData callBack = (ResultData)ev.data;
        // Clears the preview for every result. On success, server ids from 25001 to 25008 are
        // looked up as fashion data and other ids as equipment data to get name and icon, and each
        // server item gets Star 5 and Effect 1.
        mDicGiftLook.Clear();
        if (callBack.Result == 0)
        {
        	Dictionary<int, Dictionary<string, string>> itemDic = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(callBack.JsonData, out itemDic);
            foreach (var v in itemDic.Values)
            {
            	PublicClass.IndianaDataTen temp = new PublicClass.IndianaDataTen();
                temp.Propsid = PublicFunction.GetIntFromDic(v, "PropId");
            	temp.PropsNum = 1;
                if (temp.Propsid >= 25001 && temp.Propsid <= 25008)
                {
                    // The lookup result is used directly, so each id must exist in its table.
                    PublicClass.FashionData tempFd = HRXmlEquipment.GetInstance().GetFashionDataforID(temp.Propsid);
                    temp.PropsName = tempFd.Fashion;
                    temp.Iconid = tempFd.IconID;
                }
                else
                {
                    PublicClass.EquipmentData tempED = HRXmlEquipment.GetInstance().GetEquipmentDataforID(temp.Propsid);
                    temp.Iconid = tempED.IconID;
                    temp.PropsName = tempED.EquipName;
                }
                temp.Star = 5;
                temp.Effect = 1;
                if (!mDicGiftLook.ContainsKey(temp.Propsid))
                {
                    mDicGiftLook.Add(temp.Propsid, temp);
                }
            }
            // After the server items, the gift list from HRXmlVip adds any prop id not yet
            // present, so a server entry wins over a gift-list entry with the same id.
            List<PublicClass.IndianaDataTen> tempList = HRXmlVip.GetInstance().GetGiftLookdataList();
            for (int i = 0; i < tempList.Count; i++)
            {
                if (!mDicGiftLook.ContainsKey(tempList[i].Propsid))
                {
                    mDicGiftLook.Add(tempList[i].Propsid, tempList[i]);
                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessDigtreasureShow, callBack);
    }

    private void OnSecondFunction()
    {
        // Counts the refresh time down by one per call while it is positive. When the count
        // reaches 0, mMysteryshop becomes 0 and "ReturnAutoMainuiSuperscript" is posted once with
        // MYSTERYTRADERS. Example: from 2, one call leaves 1 with the flag at 1; the next leaves
        // 0, sets the flag to 0 and posts. At 0 nothing changes until a new init reply sets the
        // time.
        if (this.mMysteryShopRefreshTime > 0)
        {
            this.mMysteryShopRefreshTime--;
            if (this.mMysteryShopRefreshTime == 0)
            {
                mMysteryshop = 0;
                PublicClass.MAINUISUPERSCRIPT type = PublicClass.MAINUISUPERSCRIPT.MYSTERYTRADERS;
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", type);
            }
            else 
            {
                mMysteryshop = 1;
            }
        }
        
    }
    /// <summary>
    /// Starts at 1 and becomes 0 only when the countdown hits zero; a later tick with time left
    /// sets it back to 1.
    /// </summary>
    protected int mMysteryshop = 1;
    public int GetMysteryshop()
    {
    	return this.mMysteryshop; 
    }
    /// <summary>
    /// Set by callers through SetFreeBol; nothing here reads it.
    /// </summary>
    private bool mFreeBol;
    public bool GetFreeBol()
    {
    	return this.mFreeBol; 
    }
    public void SetFreeBol(bool bol)
    {
    	mFreeBol = bol; 
    }
}
