/*
 * Keeps the client-side state of the arena: opponents to challenge, the top ranking, lucky-rank
 * gold rewards, the exchange shop stock, the player's own rank and a challenge cooldown in
 * seconds. Each Send method stores the caller's notification name and posts a JSON request through
 * the "SendPhpMessage" notification. The matching Process method, registered as an observer under
 * its own name, decodes the reply, rebuilds the caches and then posts the stored notification with
 * the ResultData. The public getters read these caches, fill reward and limit fields from the
 * HRXmlArena table and return rank-sorted lists. A server push about rank changes becomes a
 * localized prompt string, and a per-tick update counts the cooldown down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using ZalveFen;

public class HRLogicArena : GTLogic
{
    /// <summary>
    /// Shared instance, created on the first GetInstance call and reused afterwards.
    /// </summary>
    protected static HRLogicArena mInstance;
    //对战玩家
    private List<PublicClass.ArenaPlayerInfo> mArenaPlayerInfoList = new List<PublicClass.ArenaPlayerInfo>();
    //排行玩家
    private List<PublicClass.ArenaPlayerInfo> mRankPlayerInfoList = new List<PublicClass.ArenaPlayerInfo>();
    //幸运玩家排行金币信息
    private List<PublicClass.ArenaLuckyInfo> mArenaLuckyInfoList = new List<PublicClass.ArenaLuckyInfo>();
    //幸运玩家信息
    private List<PublicClass.ArenaLuckyInfo> mArenaLuckyPlayerList = new List<PublicClass.ArenaLuckyInfo>();
    //商店物品
    private Dictionary<string, PublicClass.ArenaPropsInfo> mDicArenaPropsInfo = new Dictionary<string, PublicClass.ArenaPropsInfo>();
    //自己排名
    private int mSelfRank = 0;
    //排名变更
    private string mArenaRankChange;
    //玩家ID
    private long mPlayID;
    //玩家名字
    private string mPlayName;
    //初始化返回的方法
    private string mProcessArenaInitFunction;
    //冷却倒计时时间戳（秒）
    protected int mLastTime = 0;
    //排名初始化返回的方法
    private string mProcessRankInitFunction;
    //挑战验证返回的方法
    private string mProcessCombatVerification;
    //购买奇遇返回的方法
    private string mProcessArenaExchangeFunction;
    //购买的物品
    private string mBuyPops;
    //购买的数量
    private int mBuyNum = 0;

    #region 初始化

    public static HRLogicArena GetInstance()
    {
        if(mInstance==null)
        {
            // Created through GTLogic.InstanceLogic rather than new, so the base class builds the
            // object.
            mInstance = GTLogic.InstanceLogic<HRLogicArena>();
        }
        return mInstance;
    }
    /// <summary>
    /// Empties every cached list and the shop dictionary and resets own rank, prompt text and the
    /// pending purchase; the cooldown, the opponent ID and name, and the stored callback names keep
    /// their values.
    /// </summary>
    protected override void OnClearData()
    {
        base.OnClearData();
        mArenaPlayerInfoList.Clear();
        mRankPlayerInfoList.Clear();
        mArenaLuckyInfoList.Clear();
        mArenaLuckyPlayerList.Clear();
        mDicArenaPropsInfo.Clear();
        mSelfRank = 0;
        mArenaRankChange = string.Empty;
        mBuyPops = string.Empty;
        mBuyNum = 0;
    }
    /// <summary>
    /// Hooks the arena's reply and push handlers into the notification center when the base class
    /// registers notifications.
    /// </summary>
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        RegisterMessage();
    }

    /// <summary>
    /// Called by the base class on each update tick; the cooldown is advanced through
    /// OnSecondFunction, which lowers it by exactly one per call.
    /// </summary>
    protected override void OnDeltaUpdate(int sec)
    {
        base.OnDeltaUpdate(sec);
        OnSecondFunction();        
    }

    #endregion
    #region 公开方法 得到变量值

    /// <summary>
    /// 得到冷却倒计时时间戳
    /// </summary>
    public int GetLastTime()
    {
        return mLastTime;
    }
    #endregion     

    #region 私有方法

    /// <summary>
    /// Counts the challenge cooldown down by one and clamps it at zero; a value already at or below
    /// zero is left untouched, so 0 means no cooldown.
    /// </summary>
    private void OnSecondFunction()
    {
        //竞技场冷却倒计时
        if (mLastTime > 0)
        {
            mLastTime--;
            if (mLastTime <= 0)
            {
                mLastTime = 0;
            }
        }
    }

    #endregion

    #region 消息相关

    /// <summary>
    /// Observers are registered by name: these strings are the same ones the Send methods pass in
    /// MessageData as the reply notification, and they match the handler method names below.
    /// </summary>
    private void RegisterMessage()
    {
        RegisterOnlyReceiveMessage();
        //自建立的消息要用notication监听到消息处理方法									
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArenaInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRankInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCombatVerification");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArenaExchange");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEmbattle");

    }

    public void RegisterOnlyReceiveMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArenaRankChange");

        // Maps the server's G_ARENA_RANK_UPDATE push to the "ProcessArenaRankChange" notification,
        // so rank changes arrive without a request from this class.
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARENA_RANK_UPDATE.ToString(), "ProcessArenaRankChange", true);
    }

    /// <summary>
    /// Write-only; stores the opponent ID that ReturnEmbattle later passes to the combat logic.
    /// </summary>
    public long GetAndSetPlayID 
    {
        set
        {
            mPlayID = value;
        }
    }

    /// <summary>
    /// Write-only; stores the opponent name that ReturnEmbattle hands to the combat logic.
    /// </summary>
    public string GetAndSetPlayName
    {
        set
        {
            mPlayName = value;
        }
    }

    /// <summary>
    /// Handles the "ReturnEmbattle" notification by starting an arena combat against the opponent
    /// set through GetAndSetPlayID and GetAndSetPlayName, so both setters must be called before
    /// this notification is posted.
    /// </summary>
    private void ReturnEmbattle()
    {
        HRLogicCombat.GetInstance().SetmName2(mPlayName);
        HRLogicCombat.GetInstance().SetCombatInitialBattle(mPlayID, null, PublicClass.COMBATTYPE.Arena);
    }

    /// <summary>
    /// Last localized prompt built by ProcessArenaRankChange; empty after OnClearData.
    /// </summary>
    public string GetArenaRankChange
    { 
        get 
        {
            return mArenaRankChange;
        }
    }

    /// <summary>
    /// Write-only companion of GetArenaRankChange, letting callers replace or reset the prompt once
    /// it has been shown.
    /// </summary>
    public string GetmArenaRankChange2
    {
        set
        {
            mArenaRankChange = value;
        }
    }

    /// <summary>
    /// 得到竞技场幸运玩家排行金币信息
    /// </summary>
    public List<PublicClass.ArenaLuckyInfo> GetArenaLuckyInfoList
    {
        get
        {
            // Returns the live cached list, not a copy; each ProcessRankInit clears and refills
            // it.
            return mArenaLuckyInfoList;
        }
    }

    /// <summary>
    /// 得到竞技场幸运玩家信息
    /// </summary>
    public List<PublicClass.ArenaLuckyInfo> GetArenaLuckyPlayerList
    {
        get
        {
            // Also the live list, rebuilt by ProcessRankInit from the reply's "c" section.
            return mArenaLuckyPlayerList;
        }
    }
	/// <summary>
	/// Builds a new list of shop entries: first those with BuyNum of one or more, then those with
	/// BuyNum of zero, each group in dictionary order; entries with a negative BuyNum are not
	/// returned. AllLimit, DayLimit and Prestige are copied from the HRXmlArena row for the entry's
	/// ID and Num into the cached object itself.
	/// </summary>
	public List<PublicClass.ArenaPropsInfo> GetArenaPropsInfoList
	{
		get
		{
		    List<PublicClass.ArenaPropsInfo> ArenaPropsInfoList = new List<PublicClass.ArenaPropsInfo>();
		    foreach (PublicClass.ArenaPropsInfo insideArenaPropsInfo in mDicArenaPropsInfo.Values)
		    {
			    PublicClass.ArenaPropsInfo xmlArenaPropsInfo = HRXmlArena.GetInstance().GetArenaPropsInfoByIDAndNum(insideArenaPropsInfo.ID, insideArenaPropsInfo.Num);
				if(insideArenaPropsInfo.BuyNum>=1)
				{
					insideArenaPropsInfo.AllLimit = xmlArenaPropsInfo.AllLimit;
					insideArenaPropsInfo.DayLimit = xmlArenaPropsInfo.DayLimit;
					insideArenaPropsInfo.Prestige = xmlArenaPropsInfo.Prestige;
					ArenaPropsInfoList.Add(insideArenaPropsInfo);
				}
				            
			}
			// Second pass appends the entries whose BuyNum is zero, so they always follow every
			// entry that still has purchases left.
			foreach (PublicClass.ArenaPropsInfo insideArenaPropsInfo in mDicArenaPropsInfo.Values)
		    {
				PublicClass.ArenaPropsInfo xmlArenaPropsInfo = HRXmlArena.GetInstance().GetArenaPropsInfoByIDAndNum(insideArenaPropsInfo.ID, insideArenaPropsInfo.Num);
				if (insideArenaPropsInfo.BuyNum == 0)
				{
					insideArenaPropsInfo.AllLimit = xmlArenaPropsInfo.AllLimit;
					insideArenaPropsInfo.DayLimit = xmlArenaPropsInfo.DayLimit;
					insideArenaPropsInfo.Prestige = xmlArenaPropsInfo.Prestige;
					ArenaPropsInfoList.Add(insideArenaPropsInfo);
				}
		    }
		    return ArenaPropsInfoList;
		}
	}
    /// <summary>
    /// 得到竞技场对战玩家
    /// </summary>
    public List<PublicClass.ArenaPlayerInfo> GetArenaPlayerInfoList
    {
        // Overwrites Silver and Prestige on each stored opponent with the reward row for its Rank,
        // then returns a new list ordered by ascending Rank; for ranks 120, 15 and 48 the result
        // is 15, 48, 120 while the cache keeps server order.
        get
        {
            foreach (PublicClass.ArenaPlayerInfo insideArenaPlayerInfo in mArenaPlayerInfoList)
            {
                PublicClass.ArenaPlayerInfo xmlArenaPlayerInfo = HRXmlArena.GetInstance().GetArenaPlayerInfoByRank(insideArenaPlayerInfo.Rank);
                insideArenaPlayerInfo.Silver = xmlArenaPlayerInfo.Silver;
                insideArenaPlayerInfo.Prestige = xmlArenaPlayerInfo.Prestige;
            } 
            List<PublicClass.ArenaPlayerInfo> ArenaPlayerInfoList = new List<PublicClass.ArenaPlayerInfo>(mArenaPlayerInfoList);
            ArenaPlayerInfoList = ArenaPlayerInfoList.OrderBy(s => s.Rank).ToList();             
            return ArenaPlayerInfoList;
        }
    }

    /// <summary>
    /// 得到竞技场排行玩家
    /// </summary>
    public List<PublicClass.ArenaPlayerInfo> GetRankPlayerInfoList
    {
        get
        {
            // myReturn starts as the cached list itself, but OrderBy(...).ToList() replaces it
            // with a new sorted list, so callers never reorder the cache; the Silver/Prestige
            // refresh above still writes into the shared entries.
            List<PublicClass.ArenaPlayerInfo> myReturn = mRankPlayerInfoList;
            foreach (PublicClass.ArenaPlayerInfo insideArenaPlayerInfo in mRankPlayerInfoList)
            {
                PublicClass.ArenaPlayerInfo xmlArenaPlayerInfo = HRXmlArena.GetInstance().GetArenaPlayerInfoByRank(insideArenaPlayerInfo.Rank);
                insideArenaPlayerInfo.Silver = xmlArenaPlayerInfo.Silver;
                insideArenaPlayerInfo.Prestige = xmlArenaPlayerInfo.Prestige;
            }  
            myReturn = myReturn.OrderBy(s => s.Rank).ToList();
            return myReturn;
        }
    }

    public int GetSelfRank
    {
        get
        {
            return mSelfRank;
        }
    }

    #endregion

    #region 公开的方法

    public void OpenArenaShop()
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArena), PANELTYPE.PanelBoxNoEffect);
        // Posted only after the arena scene has been shown.
        NotificationCenter.DefaultCenter().PostNotification(this, "OpenFromOther");
    }

    public void SendArenaInit(string returnFunction)
    {
        // Requests the ranking too, with an empty reply name, so the rank lists are refreshed with
        // every arena init.
        SendArenaRankInit(string.Empty);
        // Only one pending reply name is kept; a second SendArenaInit before the reply arrives
        // replaces it.
        mProcessArenaInitFunction = returnFunction;
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        // The init request carries an empty JSON object.
        string sendJson = PublicFunction.TransToJson(sendDic);
        MessageData message = new MessageData(SERVERMESSAGE.G_ARENA_INIT, "ProcessArenaInit", sendJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", message);
    }
    /// <summary>
    /// Reply handler for G_ARENA_INIT: opponents come from "a", shop stock strings from "b" and
    /// "c", own rank from "d" and the cooldown in seconds from "e".
    /// </summary>
    private void ProcessArenaInit(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        Dictionary<string, Dictionary<string, Dictionary<string, string>>> data = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        PublicFunction.DecodeJson(resultData.JsonData, out data);
        // Caches are cleared before the result check, so a failed reply leaves no opponents and an
        // empty shop.
        mArenaPlayerInfoList.Clear();
        mDicArenaPropsInfo.Clear();
        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, string>> challenge = PublicFunction.GetDicFromDic(data, "a");
            foreach (Dictionary<string, string> insideDic in challenge.Values)
            {
                PublicClass.ArenaPlayerInfo arenaPlayerInfo = new PublicClass.ArenaPlayerInfo();
                arenaPlayerInfo.ID = PublicFunction.GetLongFromDic(insideDic, "a");
                arenaPlayerInfo.Name = PublicFunction.GetStringFromDic(insideDic, "c");
                arenaPlayerInfo.Level = PublicFunction.GetIntFromDic(insideDic, "b");
                arenaPlayerInfo.Rank = PublicFunction.GetIntFromDic(insideDic, "d");
                // Up to four general IDs come from keys f to i; zero marks an empty slot and is
                // skipped, so GeneralsIDList may hold fewer than four.
                if (PublicFunction.GetIntFromDic(insideDic, "f") != 0)
                {
                    arenaPlayerInfo.GeneralsIDList.Add(PublicFunction.GetIntFromDic(insideDic, "f"));
                }              
                if (PublicFunction.GetIntFromDic(insideDic, "g") != 0)
                {
                    arenaPlayerInfo.GeneralsIDList.Add(PublicFunction.GetIntFromDic(insideDic, "g"));
                }
                if (PublicFunction.GetIntFromDic(insideDic, "h") != 0)
                {
                    arenaPlayerInfo.GeneralsIDList.Add(PublicFunction.GetIntFromDic(insideDic, "h"));
                }
                if (PublicFunction.GetIntFromDic(insideDic, "i") != 0)
                {
                    arenaPlayerInfo.GeneralsIDList.Add(PublicFunction.GetIntFromDic(insideDic, "i"));
                }
                // The entry is added before Sex and Star are set; the list holds the same object,
                // so those later assignments still appear in the cache.
                mArenaPlayerInfoList.Add(arenaPlayerInfo);

                // Key j gives sex: 0 is Girl, 1 is Boy, and any other value leaves Sex at its
                // initial value.
                int num = PublicFunction.GetIntFromDic(insideDic, "j");
                if (num.Equals(0))
                {
                    arenaPlayerInfo.Sex = PublicClass.ROLESEXTYPE.Girl;
                }
                else if (num.Equals(1))
                {
                    arenaPlayerInfo.Sex = PublicClass.ROLESEXTYPE.Boy;
                }
                arenaPlayerInfo.Star = PublicFunction.GetIntFromDic(insideDic, "k");
            }
            // Shop stock is one string of entries joined by '_', each "id-num-buyNum";
            // "101-5-2_102-1-0" caches two entries under keys "101_5" and "102_1" with BuyNum 2
            // and 0.
            string shopString = PublicFunction.GetStringFromDic(data, "b", null);
		    if (!string.IsNullOrEmpty(shopString))
		    {
                string[] propsList = shopString.Split('_');
                for (int i = 0; i < propsList.Length; i++)
                {
                    PublicClass.ArenaPropsInfo arenaPropsInfo = new PublicClass.ArenaPropsInfo();
                    string[] indexProps = propsList[i].Split('-');
                    int id = 0;
                    int num1 = 0;
                    int buyNum = 0;
                    // Entries whose three parts don't all parse as integers are skipped.
                    if (int.TryParse(indexProps[0], out id) && int.TryParse(indexProps[1], out num1) && int.TryParse(indexProps[2], out buyNum))
                    {
                        arenaPropsInfo.ID = id;
                        arenaPropsInfo.Num = num1;
                        arenaPropsInfo.BuyNum = buyNum;
						// An entry with num 0 is dropped, and for a repeated id_num key the first
						// entry wins.
						if (!mDicArenaPropsInfo.ContainsKey(string.Format("{0}_{1}", id, num1))&&num1 != 0)
						{
							mDicArenaPropsInfo.Add(string.Format("{0}_{1}", id, num1), arenaPropsInfo);
						}
                    }
                }	
		    }
		   
            // Stock from "c" uses the same format and goes into the same dictionary after "b", so
            // on a key clash the "b" entry is kept.
            string randomString = PublicFunction.GetStringFromDic(data, "c", null);
		    if (!string.IsNullOrEmpty(randomString)  )
		    {
                string[] propsArray = randomString.Split('_');
                for (int i = 0; i < propsArray.Length; i++)
                {
                    PublicClass.ArenaPropsInfo arenaPropsInfo = new PublicClass.ArenaPropsInfo();
                    string[] indexProps = propsArray[i].Split('-');
                    int id = 0;
                    int num1 = 0;
                    int buyNum = 0;
                    if (int.TryParse(indexProps[0], out id) && int.TryParse(indexProps[1], out num1) && int.TryParse(indexProps[2], out buyNum))
                    {
                        arenaPropsInfo.ID = id;
                        arenaPropsInfo.Num = num1;
                        arenaPropsInfo.BuyNum = buyNum;
						if (!mDicArenaPropsInfo.ContainsKey(string.Format("{0}_{1}", id, num1)) && num1 != 0)
						{
							mDicArenaPropsInfo.Add(string.Format("{0}_{1}", id, num1), arenaPropsInfo);
						}
                    }
                }
		    }
		   
           
            mSelfRank = PublicFunction.GetIntFromDic(data, "d", null);
            // Cooldown in seconds; OnSecondFunction counts it down from this value.
            mLastTime = PublicFunction.GetIntFromDic(data, "e", null);                       
        }
        // The caller's notification is posted on success and failure alike, carrying the
        // ResultData so the receiver can check Result.
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessArenaInitFunction, resultData);
    }

    /// <summary>
    /// Requests the top ranking and lucky-rank data; the reply is handled by ProcessRankInit.
    /// </summary>
    public void SendArenaRankInit(string returnFunction)
    {
        mProcessRankInitFunction = returnFunction;
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        string sendJson = PublicFunction.TransToJson(sendDic);
        MessageData message = new MessageData(SERVERMESSAGE.G_ARENA_RANK_INIT, "ProcessRankInit", sendJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", message);
    }
    /// <summary>
    /// Reply handler for G_ARENA_RANK_INIT: "a" holds top-ranked players (name at b, level at c,
    /// rank at d, corps name at e), "b" the gold reward per lucky rank and "c" the players holding
    /// a lucky rank with their gold and name.
    /// </summary>
    private void ProcessRankInit(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        Dictionary<string, Dictionary<string, Dictionary<string, string>>> data = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        PublicFunction.DecodeJson(resultData.JsonData, out data);
        // All three lists are emptied before the result check, so a failed reply leaves them
        // empty.
        mRankPlayerInfoList.Clear();
        mArenaLuckyInfoList.Clear();
        mArenaLuckyPlayerList.Clear();
        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, string>> topRank = PublicFunction.GetDicFromDic(data, "a");
            foreach (Dictionary<string, string> insideDic in topRank.Values)
            {
                PublicClass.ArenaPlayerInfo arenaPlayerInfo = new PublicClass.ArenaPlayerInfo();
                arenaPlayerInfo.ID = PublicFunction.GetLongFromDic(insideDic, "a");
                arenaPlayerInfo.Name = PublicFunction.GetStringFromDic(insideDic, "b");
                arenaPlayerInfo.Level = PublicFunction.GetIntFromDic(insideDic, "c");
                arenaPlayerInfo.Rank = PublicFunction.GetIntFromDic(insideDic, "d");
                arenaPlayerInfo.CorpsName = PublicFunction.GetStringFromDic(insideDic, "e");
                // Same slot rule as in ProcessArenaInit: only non-zero values of f to i become
                // general IDs.
                if (PublicFunction.GetIntFromDic(insideDic, "f") != 0)
                {
                    arenaPlayerInfo.GeneralsIDList.Add(PublicFunction.GetIntFromDic(insideDic, "f"));
                }
                if (PublicFunction.GetIntFromDic(insideDic, "g") != 0)
                {
                    arenaPlayerInfo.GeneralsIDList.Add(PublicFunction.GetIntFromDic(insideDic, "g"));
                }
                if (PublicFunction.GetIntFromDic(insideDic, "h") != 0)
                {
                    arenaPlayerInfo.GeneralsIDList.Add(PublicFunction.GetIntFromDic(insideDic, "h"));
                }
                if (PublicFunction.GetIntFromDic(insideDic, "i") != 0)
                {
                    arenaPlayerInfo.GeneralsIDList.Add(PublicFunction.GetIntFromDic(insideDic, "i"));
                }
                mRankPlayerInfoList.Add(arenaPlayerInfo);
                int num = PublicFunction.GetIntFromDic(insideDic, "j");
                if (num.Equals(0))
                {
                    arenaPlayerInfo.Sex = PublicClass.ROLESEXTYPE.Girl;
                }
                else if (num.Equals(1))
                {
                    arenaPlayerInfo.Sex = PublicClass.ROLESEXTYPE.Boy;
                }
                arenaPlayerInfo.Star = PublicFunction.GetIntFromDic(insideDic, "k");
            }
            Dictionary<string, Dictionary<string, string>> luckyRank = PublicFunction.GetDicFromDic(data, "b");
            foreach (Dictionary<string, string> insideDic in luckyRank.Values)
            {
                PublicClass.ArenaLuckyInfo arenaLuckyInfo = new PublicClass.ArenaLuckyInfo();
                arenaLuckyInfo.Rank = PublicFunction.GetIntFromDic(insideDic, "a");
                arenaLuckyInfo.Gold = PublicFunction.GetIntFromDic(insideDic, "b");
                mArenaLuckyInfoList.Add(arenaLuckyInfo);
            }
            Dictionary<string, Dictionary<string, string>> luckyPlayer = PublicFunction.GetDicFromDic(data, "c");
            foreach (Dictionary<string, string> insideDic in luckyPlayer.Values)
            {
                PublicClass.ArenaLuckyInfo arenaLuckyInfo = new PublicClass.ArenaLuckyInfo();
                arenaLuckyInfo.Rank = PublicFunction.GetIntFromDic(insideDic, "a");
                arenaLuckyInfo.Gold = PublicFunction.GetIntFromDic(insideDic, "b");
                arenaLuckyInfo.Name = PublicFunction.GetStringFromDic(insideDic, "c");
                mArenaLuckyPlayerList.Add(arenaLuckyInfo);
            }
        }
        // Posted on success and failure with the reply attached.
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessRankInitFunction, resultData);
    }
    /// <summary>
    /// 挑战验证
    /// </summary>
    public void SendCombatVerification(long id, string returnFunction)
    {
        // Sends the opponent's ID under key "a" as G_ARENA_CHALLENGE; the reply goes to
        // ProcessCombatVerification.
        mProcessCombatVerification = returnFunction;
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", id.ToString());
        string sendJson = PublicFunction.TransToJson(sendDic);
        MessageData message = new MessageData(SERVERMESSAGE.G_ARENA_CHALLENGE, "ProcessCombatVerification", sendJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", message);
    }
    /// <summary>
    /// Changes no cached state: the reply is decoded and forwarded unchanged, so the receiver
    /// decides from Result whether combat may start.
    /// </summary>
    private void ProcessCombatVerification(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        PublicFunction.DecodeJson(resultData.JsonData);
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessCombatVerification, resultData);
    }
    public void SendArenaExchange(string id, int num, string returnFunction)
    {
        // Remembers the item key and count so ProcessArenaExchange can adjust the cached stock
        // after the server confirms; only one pending purchase is tracked at a time.
        mBuyNum = num;
        mBuyPops = id;
        mProcessArenaExchangeFunction = returnFunction;
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", id);
        sendDic.Add("b", num.ToString());
        string sendJson = PublicFunction.TransToJson(sendDic);
        MessageData message = new MessageData(SERVERMESSAGE.G_ARENA_EXCHANGE, "ProcessArenaExchange", sendJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", message);
    }
    /// <summary>
    /// On success subtracts the purchased count from the cached BuyNum, so BuyNum 3 and a purchase
    /// of 2 leave 1. The cache is changed only when the id passed to SendArenaExchange equals one
    /// of the "id_num" keys built in ProcessArenaInit; otherwise the notification is just
    /// forwarded.
    /// </summary>
    private void ProcessArenaExchange(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        PublicFunction.DecodeJson(resultData.JsonData);
        if (resultData.Result == 0)
        {
            if (mDicArenaPropsInfo.ContainsKey(mBuyPops))
            {
                mDicArenaPropsInfo[mBuyPops].BuyNum = mDicArenaPropsInfo[mBuyPops].BuyNum - mBuyNum;
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessArenaExchangeFunction, resultData);
    }
    /// <summary>
    /// Handles the rank push mapped in RegisterOnlyReceiveMessage: key b is inserted into the
    /// prompt, a equal to 1 picks UIArenaPromptText1 and any other value UIArenaPromptText2. No
    /// notification is posted; the text is read through GetArenaRankChange.
    /// </summary>
    private void ProcessArenaRankChange(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        Dictionary<string, string> data = PublicFunction.DecodeJson(resultData.JsonData);
        // On a failed result the previous prompt text is kept.
        if (resultData.Result == 0)
        {
            mArenaRankChange = PublicFunction.GetStringFromDic(data, "b");
            if (PublicFunction.GetIntFromDic(data, "a") == 1)
            {
                mArenaRankChange = string.Format(PLocalization.Localize("UIArenaPromptText1"), mArenaRankChange);
            }
            else
            {
                mArenaRankChange = string.Format(PLocalization.Localize("UIArenaPromptText2"), mArenaRankChange);
            }
        }
    }

    #endregion
}
