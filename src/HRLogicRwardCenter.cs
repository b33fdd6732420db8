/*
 * Keeps the player's daily sign-in state and reward-center entries on the client and exchanges
 * them with the server through NotificationCenter. Each Send method stores a caller-given callback
 * notification name and posts "SendPhpMessage" with a MessageData. That MessageData carries a JSON
 * body and the name of the matching Process handler. When the reply arrives under that name, the
 * handler updates the shared dictionaries and then posts the ResultData to the stored callback.
 * Only one callback name and one pending id (mDay, mRwardid) are kept per request kind, so a
 * second request of the same kind before the reply replaces them. OnDeltaUpdate counts down each
 * reward entry's LastTime, and GetGiftRewardDataList merges rewards from other logic classes with
 * the sign-in days into one display order.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System;
using Object = UnityEngine.Object;
using UnityEngine;

public class HRLogicRwardCenter : GTLogic
{
    /// <summary>
    /// Lazily created singleton, filled by GetInstance through GTLogic.InstanceLogic on first use.
    /// </summary>
    protected static HRLogicRwardCenter mInstance;
    /// <summary>
    /// Each mReturn…/m…Function field holds the notification name the matching Process handler
    /// posts its ResultData to once the reply is handled.
    /// </summary>
    private string mReturnInitRegistrationFunctions;//签到
    private string mReturnRegistrationDrawFunctions;
    /// <summary>
    /// Sign-in day in focus: set by SendRegistrationDraw, or by ProcesInitRegistration to the last
    /// day in the reply whose flag is 1. ProcesRegistrationDraw indexes mDicRegistration with it.
    /// </summary>
    private int mDay;
    /// <summary>
    /// 0 after the server reports sign-in is possible, -1 after it reports it is not or after a
    /// successful draw.
    /// </summary>
    public int mRegistrationTypeBol;
    private string mReturnRegistrationTypeFunctions;
    private string mReturnInitRwardCenterFunction;
    private string mRwardCenterGetFunction;
    /// <summary>
    /// Id of the reward-center entry last sent for claiming; ProcessRwardCenterGet removes it on
    /// success.
    /// </summary>
    private int mRwardid;
    private string mRwardCenterGetAllFunction;
    
    /// <summary>
    /// Sign-in entries keyed by day number; GetGift holds the flag parsed from the server reply.
    /// </summary>
    protected Dictionary<int, PublicClass.GiftRankData> mDicRegistration = new Dictionary<int, PublicClass.GiftRankData>();//签到信息
    protected List<PublicClass.GiftRankData> mListRegistration = new List<PublicClass.GiftRankData>();
    protected Dictionary<int, PublicClass.RwardCeter> mDicRward = new Dictionary<int, PublicClass.RwardCeter>();
    protected List<PublicClass.RwardCeter> mListRward = new List<PublicClass.RwardCeter>();//奖励东西
    public static HRLogicRwardCenter GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = GTLogic.InstanceLogic<HRLogicRwardCenter>();
        }
        return mInstance;
    }
    /// <summary>
    /// Only reward-center entries are cleared here; sign-in data stays until the next init reply
    /// replaces it.
    /// </summary>
    protected override void OnClearData()
    {
        base.OnClearData();
        mDicRward.Clear();
    }

    /// <summary>
    /// 监听消息
    /// </summary>
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        RegisterMessage();
        
    }
    /// <summary>
    /// 秒倒计时
    /// </summary>
    /// <param name="sec"></param>
    protected override void OnDeltaUpdate(int sec)
    {
        base.OnDeltaUpdate(sec);
        // OnSecondFunction ignores sec, so every call lowers each LastTime by exactly one whatever
        // sec is.
        OnSecondFunction();
    }

    #region 消息处理
    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
        // Each observer name must equal both a private handler name below and the name put into
        // the MessageData, or replies are never handled.
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesInitRegistration");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInitRwardCenter");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRwardCenterGet");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesRegistrationDraw");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRwardCenterGetAll");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesRegistrationTypeFunctions");
        
      
    }
   

    public List<PublicClass.GiftPackData> GetListRegistration(int day)
    {
        // Throws KeyNotFoundException when the day has not been loaded by ProcesInitRegistration.
        return mDicRegistration[day].GiftList;
        
    }
    public List<PublicClass.GiftRankData> GetGiftRegistrationDataList()
    {
        List<PublicClass.GiftRankData> list = new List<PublicClass.GiftRankData>();
        foreach( PublicClass.GiftRankData he in mDicRegistration.Values)
        {

            list.Add(he);
        }
        // Returns a fresh list, so callers can reorder or shrink it without touching the
        // dictionary, but the GiftRankData objects are shared.
        return new List<PublicClass.GiftRankData>(list);
    }

    public Dictionary<int, PublicClass.GiftRankData> GetListOpenGift()
    {
        // Returns the live dictionary, not a copy; changes made by callers affect this class.
        return mDicRegistration;
    }
    /// <summary>
    /// 签到
    /// </summary>
    public void RegisterSendInitRegistrationMessage()
    {
        // Resets the init callback and hands the init route to HRServerManager under the same
        // handler name used by SendInitRegistration.
        mReturnInitRegistrationFunctions = string.Empty;
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_REGISTRATION_INIT.ToString(), "ProcesInitRegistration", true);
    }
    public void SendInitRegistration(string returnFunction)
    {
       
        mReturnInitRegistrationFunctions = returnFunction;
        Dictionary<string, string> dicJsonData = new Dictionary<string, string>();
        // The main role's id is sent as field "a".
        string rid = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dicJsonData.Add("a", rid);
        string strdata = PublicFunction.TransToJson(dicJsonData);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_REGISTRATION_INIT, "ProcesInitRegistration", strdata, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage",messageData);
	
    }
    private void ProcesInitRegistration(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> resultDic = PublicFunction.DecodeJson(resultData.JsonData);
            string datas = PublicFunction.GetStringFromDic(resultDic, "a");
            // Data "a" has the form "day-flag_day-flag", e.g. "1-1_2-1_3-0". An entry without a
            // '-' is skipped. An unparsable number becomes 0.
            string[] rewarfdata1 = datas.Split('_');
            // Cleared before parsing so days absent from the new reply do not linger.
            mDicRegistration.Clear();
            for (int i = 0; i < rewarfdata1.Length;i++ )
            {
                if (rewarfdata1[i].Split('-').Length < 2)
                {
                    continue;
                }
                int a=0;
                int.TryParse(rewarfdata1[i].Split('-')[0], out a);
                int b = 0;
                int.TryParse(rewarfdata1[i].Split('-')[1], out b);
                // A day repeated in the reply keeps one entry, with the later flag overwriting the
                // earlier one.
                if(mDicRegistration.ContainsKey(a))
                {
                    mDicRegistration[a].GetGift = b;
                    mDicRegistration[a].Days = a;
                    if(mDicRegistration[a].GetGift==1)
                    {
                       
                       // mDay ends as the last flagged day in reply order, e.g. "1-1_2-1_3-0"
                       // gives mDay 2; if no day has flag 1, mDay keeps its previous value.
                       mDay = mDicRegistration[a].Days;
                    }
                    
                    continue;
                }
                PublicClass.GiftRankData data = new PublicClass.GiftRankData();
                data.Days = a;
                data.GetGift = b;
                if( data.GetGift==1)
                 {
                      mDay = data.Days;
                 }
               
                mDicRegistration.Add(data.Days, data);

            }

           
        }
        
        // Posted on failure too, so the callback must check resultData.Result itself.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnInitRegistrationFunctions, resultData);
    }

    public void SendRegistrationDraw(string returnFunction,int day)
    {
        mReturnRegistrationDrawFunctions = returnFunction;
        // Stored before sending because the reply handler has no other way to know which day was
        // drawn.
        mDay = day;
        Dictionary<string, string> dicJsonData = new Dictionary<string, string>();
        dicJsonData.Add("a",day.ToString());
        string strdata = PublicFunction.TransToJson(dicJsonData);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_REGISTRATION_CLICK, "ProcesRegistrationDraw", strdata, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage",messageData);
	
    }
    public int GetRegistrationDay()
    {
        return mDay;
    }
    private void ProcesRegistrationDraw(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // A successful draw closes sign-in for now: both this flag and the gift-pack logic's
            // registration number become -1.
            mRegistrationTypeBol = -1;
            HRLogicGiftPack.GetInstance().SetRegistrationNum(-1);
            // Marks the drawn day as claimed locally without reloading; throws if mDay is not a
            // key in mDicRegistration.
            mDicRegistration[mDay].GetGift = 1;

        }
        else
        {

        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRegistrationDrawFunctions, resultData);
    }

    public int GetRegistrationTypeBol()
    {
        return mRegistrationTypeBol;
    }
    public void SendRegistrationType(string returnFunction)
    {
        mReturnRegistrationTypeFunctions = returnFunction;
        Dictionary<string, string> dicJsonData = new Dictionary<string, string>();
        // The availability query sends an empty JSON object; the server decides from the session
        // alone.
        string strdata = PublicFunction.TransToJson(dicJsonData);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_REGISTRATION_CAN, "ProcesRegistrationTypeFunctions", strdata, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage",messageData);
	
    }
    private void ProcesRegistrationTypeFunctions(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            mRegistrationTypeBol = 0;
            // Below level 13 the flag still becomes 0, but the gift-pack logic's registration
            // number is left unchanged.
            if (HRLogicRole.GetInstance().GetMainRoleData().Level >= 13)
            {
                HRLogicGiftPack.GetInstance().SetRegistrationNum(0);
            }
           
        }
        else
        {
           
            mRegistrationTypeBol = -1;
            HRLogicGiftPack.GetInstance().SetRegistrationNum(-1);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRegistrationTypeFunctions, resultData);
    }

    //奖励
    public List<PublicClass.GiftPackData> GetListRward(int rwardid)
    {
        // Throws KeyNotFoundException when the id is not loaded or was already removed by a claim.
        return mDicRward[rwardid].GiftList;

    }
    public List<PublicClass.RwardCeter> GetGiftRwardDataList()
    {
        List<PublicClass.RwardCeter> list = new List<PublicClass.RwardCeter>();
        foreach(PublicClass.RwardCeter it in mDicRward.Values)
        {
           
            list.Add(it);
        }
        return new List<PublicClass.RwardCeter>(list);
    }



    /// <summary>
    /// 获取奖励中心的信息
    /// </summary>
    public void SendInitRwardCenter(string returnFunction)
    {
        mReturnInitRwardCenterFunction = returnFunction;
        Dictionary<string, string> dicJsonData = new Dictionary<string, string>();
        dicJsonData.Add("a",HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        string strdata = PublicFunction.TransToJson(dicJsonData);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_AWARD_CENTER_INIT, "ProcessInitRwardCenter", strdata, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);

    }
    private void ProcessInitRwardCenter(Notification ev) 
    {
        ResultData resultData = (ResultData)ev.data;
        if(resultData.Result==0)
        {
            Dictionary<int, Dictionary<string, string>> resultDic = new Dictionary<int, Dictionary<string, string>>();
           
            // The reply decodes to one inner field dictionary per reward-center entry; the outer
            // int keys are not used.
            PublicFunction.DecodeJson(resultData.JsonData,out  resultDic);
            mDicRward.Clear();
            foreach( Dictionary<string,string> dit in resultDic.Values)
            {
                PublicClass.RwardCeter rward = new PublicClass.RwardCeter();
                rward.RwardId = PublicFunction.GetIntFromDic(dit,"a");
                rward.Type = PublicFunction.GetStringFromDic(dit, "b");
                rward.Des = PublicFunction.GetStringFromDic(dit, "c");
                string da=PublicFunction.GetStringFromDic(dit, "d");
                // Field "d" lists items as "goodsId-num_goodsId-num", e.g. "5-2_7-1" yields goods
                // 5×2 and 7×1; the first part without a '-' stops parsing, dropping any items
                // after it.
                string[] dd = da.Split('_');
                for(int i=0;i<dd.Length;i++)
                {
                    PublicClass.GiftPackData data = new PublicClass.GiftPackData();
                    string[] ee= dd[i].Split('-');
                    if( ee.Length<2)
                    {
                        break;
                    }
                    int.TryParse(ee[0] ,out data.GoodsId);
                    int.TryParse(ee[1], out data.GoodsNum);
					rward.GiftList.Add(data);
                  
                }
                string time=PublicFunction.GetStringFromDic(dit, "e");
                // Field "e" must hold at least three '-'-separated parts, or indexing time1
                // throws; parts that are not numbers become 0.
                string[] time1 = time.Split('-');
                int.TryParse(time1[0], out rward.FirstTime);
                int.TryParse(time1[1], out rward.FirstTime1);
                int.TryParse(time1[2], out rward.FirstTime2);
                // LastTime is then counted down by one per OnDeltaUpdate call until it reaches 0.
                rward.LastTime= PublicFunction.GetIntFromDic(dit, "f");
                // If an id appears twice in the reply, the first entry is kept and later ones are
                // discarded.
                if(!mDicRward.ContainsKey(rward.RwardId))
                {
                    mDicRward.Add(rward.RwardId, rward);
                  }
                
            }

        }
        else
        {
            
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnInitRwardCenterFunction, resultData);
    }
    public void SendRwardCenterGet(string returnFunction, int id)
    {
        mRwardCenterGetFunction = returnFunction;
        // Remembered so ProcessRwardCenterGet knows which entry to drop; GetRwardid exposes it to
        // the UI.
        mRwardid = id;

        Dictionary<string, string> dicJsonData = new Dictionary<string, string>();
        string rid = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dicJsonData.Add("a", rid);
        dicJsonData.Add("b", id.ToString());
        string strdata = PublicFunction.TransToJson(dicJsonData);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_AWARD_CENTER_RECEIVE, "ProcessRwardCenterGet", strdata, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);

    }
    public int GetRwardid()
    {
        return mRwardid;
    }
    private void ProcessRwardCenterGet (Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Removes the claimed entry locally and tells the home UI to refresh its button state
            // before the caller is notified.
            mDicRward.Remove(mRwardid);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIHomeButtonShow");
           
          
        }
        else
        {

        }
        NotificationCenter.DefaultCenter().PostNotification(this, mRwardCenterGetFunction,resultData);
    }
    public void SendRwardCenterGetAll(string returnFunction)
    {
        mRwardCenterGetAllFunction = returnFunction;
        Dictionary<string, string> dicJsonData = new Dictionary<string, string>();
        string rid = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dicJsonData.Add("a",rid);
        string strdata = PublicFunction.TransToJson(dicJsonData);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_AWARD_CENTER_RECEIVE_ALL, "ProcessRwardCenterGetAll", strdata, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessRwardCenterGetAll(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Claim-all success empties the whole local list instead of reloading it.
            mDicRward.Clear();
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIHomeButtonShow");
        }
        else
        {

        }
        NotificationCenter.DefaultCenter().PostNotification(this, mRwardCenterGetAllFunction, resultData);
    }
    #endregion
    /// <summary>
    /// Returns 0 for an unknown id, logging the miss only when DebugLogSwitch is on.
    /// </summary>
    public int GetLastTimeById(int id)
    {
        PublicClass.RwardCeter rw = null;
        if(!mDicRward.TryGetValue(id,out rw))
        {
            if(DebugLogSwitch)
            {
                UnityEngine.Debug.LogError("当前ID不存在字典中Id：" + id);
            }
        }
        if(rw!=null)
        {
            return rw.LastTime;
        }
        return 0;
    }
    private void OnSecondFunction()
    {
        foreach(PublicClass.RwardCeter rc in mDicRward.Values)
        {
            // Stops at 0, so LastTime never goes negative.
            if (rc.LastTime > 0)
            {
                rc.LastTime--;
            }
        }
    }

    /// <summary>
    /// Builds four fixed entries from other logic classes, then one per sign-in day, and returns
    /// them ordered with claimable entries (Getgift 2) first.
    /// </summary>
    public List<PublicClass.GiftRward> GetGiftRewardDataList()
    {
        List<PublicClass.GiftRward> list = new List<PublicClass.GiftRward>();
       
        PublicClass.GiftRward gf = new PublicClass.GiftRward();
        gf.Rwardtype = (int)RewardType.BluePackage;
        gf.title = string.Format(PLocalization.Localize("UIDailyTasksLable38"));
        gf.Getgift = HRLogicGiftPack.GetInstance().GetWelfaretype();
        gf.Description = PLocalization.Localize("UIDailyTasksLable39");
        PublicClass.GiftRward gf1 = new PublicClass.GiftRward();
        gf1.Rwardtype =(int)RewardType.MysteryShop;
        gf1.title = PLocalization.Localize("UIMySteryShopLabel1Eat");
        gf1.Getgift = HRLogicMysteryShop.GetInstance().GetCanEat();
        gf1.Description = PLocalization.Localize("UIGiftPackBtn8");
        PublicClass.GiftRward gf2 = new PublicClass.GiftRward();
        gf2.Rwardtype =(int)RewardType.MonthCard;
        gf2.title = PLocalization.Localize("UIArmyCorpDuplicate42");
        gf2.Getgift = HRLogicGiftPack.GetInstance().GetMothGift();
        gf2.Description = PLocalization.Localize("UIArmyCorpDuplicate41");
        PublicClass.GiftRward gf3 = new PublicClass.GiftRward();
        gf3.Rwardtype =(int)RewardType.ActiveViewButton;
        gf3.title = PLocalization.Localize("UIGiftPackLabelOnlineRward");
        // The online reward is claimable (2) only when GetLessTime reports no time left; otherwise
        // it gets 3.
        if (HRLogicGiftPack.GetInstance().GetLessTime() == 0)
        {
            gf3.Getgift = 2;

        }
        else
        {
            gf3.Getgift = 3;
        }
        list.Add(gf);
        list.Add(gf1);
        list.Add(gf2);
        list.Add(gf3);
        foreach(PublicClass.GiftRankData it in mDicRegistration.Values)
        {
            
            PublicClass.GiftRward  gf4 = new PublicClass.GiftRward();
            gf4.title = PLocalization.Localize("UIShopLableTianJia8").Replace("{0}", it.Days.ToString());
            gf4.Rwardtype = (int)RewardType.signInData;
            gf4.Days = it.Days;
            // Players below level 13 see every sign-in day as 3, so those days never land in the
            // claimable group.
            if (HRLogicRole.GetInstance().GetMainRoleData().Level < 13)
            {
                gf4.Getgift = 3;
            }
            else
            {
                
                gf4.Getgift = it.GetGift;
            }
            gf4.Description = PLocalization.Localize("UIShopLableTianJia9").Replace("{0}", it.Days.ToString());
            list.Add(gf4);
                
            
        }
		// The online reward entry is dropped when GetGiftPackNum exceeds 7.
		if(HRLogicGiftPack.GetInstance().GetGiftPackNum()>7)
		{
			list.Remove(gf3);
		}

    								
        
        // Order: every Getgift 2 entry in build order, then the rest grouped as BluePackage,
        // MysteryShop, MonthCard, sign-in days, online reward. E.g. if only MonthCard and day 3
        // are claimable, the list starts MonthCard, day 3, then BluePackage.
        List<PublicClass.GiftRward> newlist1 = new List<PublicClass.GiftRward>();
       //2为可领取的
        for (int i = 0; i < list.Count;i++ )
        {
            if(list[i].Getgift == 2)
            {

                newlist1.Add(list[i]);
            }

        }
        for (int i = 0; i < list.Count;i++ )
        {
            if (list[i].Getgift != 2)
            {
                if (list[i].Rwardtype == (int)RewardType.BluePackage)
                {
                    newlist1.Add(list[i]);
                }
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Getgift != 2)
            {
                if (list[i].Rwardtype == (int)RewardType.MysteryShop)
                {
                    newlist1.Add(list[i]);
                }
            }
        }
        
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Getgift != 2)
            {
                if (list[i].Rwardtype == (int)RewardType.MonthCard)
                {
                    newlist1.Add(list[i]);
                }
            }
        }
        for (int i = 0; i < list.Count;i++ )
        {
            if (list[i].Getgift != 2)
            {
                if (list[i].Rwardtype == (int)RewardType.signInData)
                {
                    newlist1.Add(list[i]);
                }

            }
        }
        for (int i = 0; i < list.Count;i++ )
        {
            if (list[i].Getgift != 2)
            {
                if (list[i].Rwardtype == (int)RewardType.ActiveViewButton)
                {
                    newlist1.Add(list[i]);
                }

            }
        }
        return new List<PublicClass.GiftRward>(newlist1);
            

        
        
       
        
        
    }
    /// <summary>
    /// The result depends only on f1: 1 when its Getgift is 2, otherwise -1; f2 is never read.
    /// </summary>
    private int CompareFri(PublicClass.GiftRward f1, PublicClass.GiftRward f2)
    {
        int num = 0;
        if (f1.Getgift == 2)
        {
            num = 1;
        }
        else
        {
            num = -1;
        }
        return num;
    }
}
