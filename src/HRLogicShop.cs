/**
商店逻辑
**/
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Shop state reached through GetInstance. Each public request method stores the caller's
/// notification name and posts a MessageData to "SendPhpMessage" that names one of the private
/// Process handlers. That handler decodes the ResultData, updates the fields below only when Result
/// is 0, and then reposts the ResultData under the stored name, so callers hear about failures as
/// well as successes. OnSecondUpdate ticks down the draw countdowns received here.
/// </summary>
public class HRLogicShop : GTLogic
{
	#region 字段
	/// <summary>
	/// Created on the first GetInstance call; OnClearData does not reset it.
	/// </summary>
	protected static HRLogicShop mInstance = null;
	/// <summary>
	/// Keyed by PropsID and filled from the "g" string of the init reply; ProcessGoodsBuy then
	/// updates PropsNum in place.
	/// </summary>
	protected Dictionary<int, PublicClass.ShopPropsInfo> mDicShopPropsInfo = new Dictionary<int, PublicClass.ShopPropsInfo>();
	/// <summary>
	/// Keyed by GiftID and filled from the "h" string of the init reply. ShopGiftPush treats
	/// GiftStatus 1 as buyable, and ProcessPacksBuy sets 2 after a purchase.
	/// </summary>
	protected Dictionary<int, PublicClass.ShopGiftInfo> mDicShopGiftInfo = new Dictionary<int, PublicClass.ShopGiftInfo>();
    /// <summary>
    /// Overwritten by every GetmLimitByID call and set to null by OnClearData, so it is only
    /// meaningful right after GetmLimitByID.
    /// </summary>
    protected PublicClass.ShopPropsXmlInfo mShopPropsXmlInfo = new PublicClass.ShopPropsXmlInfo();
	protected int mBuyTimes = 0;
    /// <summary>
    /// Set true by ShopGiftPush when a gift is buyable at the current VIP level; only
    /// ProcessPacksBuy sets it back to false.
    /// </summary>
    private bool mIsCanBuy = false; 
    protected int mIsCanGet = 0;
	#endregion
	
	//消息处理
	protected string mProcessShopInitFunction = null;

    /// <summary>
    /// Hold only the most recent ShopGoodsBuy request; ProcessGoodsBuy reads both when the reply
    /// arrives.
    /// </summary>
    protected string mReturnGoodsBuyFunction = null;
    protected int mBuyGoodsID = 0;

    protected string mReturnPacksBuyFunction = null;
	/// <summary>
	/// Gift ID of the latest ShopPacksBuy call, which ProcessPacksBuy uses to mark that gift as
	/// bought.
	/// </summary>
	private int mGoodsid=0;

	/// <summary>
	/// Set from the single-draw reply and reset to 0 before each reply is read, so it is 0 after a
	/// failed draw.
	/// </summary>
	protected int mGeneralsID = 0;
	/// <summary>
	/// Countdown lowered by one per OnSecondUpdate call. While it is above 0, type 2 draws are
	/// gold-checked and sent with b = 2, and GetShopGuideStatus returns false.
	/// </summary>
	protected int mGeneralsTime = 0;
    protected int mGeneralsTimes = 0;
    /// <summary>
    /// Countdown for type 3 draws, lowered in the same way as mGeneralsTime.
    /// </summary>
    protected int mGodTime = 0;
    protected int mGodTimes = 0;
    /// <summary>
    /// Set from key "f" of the init reply and from the bag count of item 20012 after a type 1 draw;
    /// it can also be set through GetRecruitToken.
    /// </summary>
    protected int mRecruitToken=0;

    //是否本服限免 
    private bool mIsFree=false;
    private int mIsShopFree = 0; //-1无免费 0有免费
    protected int mIsGodfree = 0; //-1无免费 0有免费
    protected int mISOncefree = 0; //-1无免费 0有免费

    protected string mReturnRecruitFunction = null;
    protected int mRecruitType = 0;
    protected string mReturnRecruitTenFunction = null;

    /// <summary>
    /// Generals from the last successful ten-draw. GetGodIDList returns this same list object,
    /// which the next successful ten-draw clears and refills.
    /// </summary>
    protected List<int> mGodIDList = new List<int>();

    /// <summary>
    /// 1 until SetShopShowScenc is called; OpenShopProps and a successful gift purchase set it to
    /// 2.
    /// </summary>
    protected int mShopType = 1;

    public HRLogicShop() : base()
	{
		
	}

	/// <summary>
	/// 获取获取HRLogicShop自身的实例
	/// </summary>
	/// <returns>
	/// A <see cref="HRLogicShop"/>
	/// </returns>
	public static HRLogicShop GetInstance()
	{
		// Created on first use through InstanceLogic; later calls return the same object.
		if(HRLogicShop.mInstance == null)
		{
            HRLogicShop.mInstance = HRLogicShop.InstanceLogic<HRLogicShop>();
		}
		
		return HRLogicShop.mInstance;
	}
    /// <summary>
    /// 退出场景或者其他时候清空数据
    /// </summary>
    protected override void OnClearData()
    {
        base.OnClearData();
		
        if (DebugLogSwitch)
        {
            
        }

		// Only the shop lists, the cached XML row and the purchase count are reset; the draw
		// countdowns, the free flags and mIsCanBuy keep their values.
		mDicShopPropsInfo.Clear();
		mDicShopGiftInfo.Clear();
        mShopPropsXmlInfo = null;
		mBuyTimes = 0;
    }

    /// <summary>
    /// 这里添加消息监听和注销，当NotificationCenter的DefaultCenter实例监听到有通知消息时，对应的函数将会自动调用
    /// </summary>
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        RegisterMessage();
    }

    protected override void OnDeltaUpdate(int sec)
    {
        base.OnDeltaUpdate(sec);
        // The sec argument is not used, so each call moves the countdowns by exactly one.
        OnSecondUpdate();
    }

    private void RegisterMessage()
    {
        // Keep these strings, the handler names passed in each MessageData, and the private method
        // names identical.
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessShopInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGoodsBuy");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessShopRecruit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessShopRecruitTen");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessPacksBuy");
    }

    public List<PublicClass.ShopPropsInfo> GetShopPropsInfoList
    {
        get
        {
            // Builds a new list in dictionary order. It returns null, not an empty list, when
            // there are no items, so callers must test for null.
            List<PublicClass.ShopPropsInfo> list = new List<PublicClass.ShopPropsInfo>();
            foreach (PublicClass.ShopPropsInfo data in mDicShopPropsInfo.Values)
            {
                list.Add(data);
            }
            if (list != null && list.Count > 0)
            {
                return list;
            }
            return null;
        }
    }

    public PublicClass.ShopPropsInfo GetShopPropsInfoByID(int id)
    {
        PublicClass.ShopPropsInfo data = new PublicClass.ShopPropsInfo();
        // TryGetValue replaces the new object; an unknown id returns null.
        if (mDicShopPropsInfo.TryGetValue(id, out data))
        {
            return data;
        }
        return null;
    }

    public List<PublicClass.ShopGiftInfo> GetShopGiftInfoList
    {
        get
        {
            // Follows the same null-when-empty rule as GetShopPropsInfoList.
            List<PublicClass.ShopGiftInfo> list = new List<PublicClass.ShopGiftInfo>();
            foreach (PublicClass.ShopGiftInfo data in mDicShopGiftInfo.Values)
            {
                list.Add(data);
            }
            if (list != null && list.Count > 0)
            {
                return list;
            }
            return null;
        }
    }

    public PublicClass.ShopGiftInfo GetShopGiftInfoByID(int id)
    {
        PublicClass.ShopGiftInfo data = new PublicClass.ShopGiftInfo();
        if (mDicShopGiftInfo.TryGetValue(id, out data))
        {
            return data;
        }
        return null;
    }

    /// <summary>
    /// 获取购买的次数
    /// </summary>
    /// <returns></returns>
    public int GetBuyTimes
    {
        get
        {
            int time = mBuyTimes;
            return time;
        }
    }
	
	public int GetmLimitByID(int id)
	{
		
		// Reads the item's XML row, picks the per-VIP cap for the player's VIP level from 0 to 10,
		// and returns the cap minus the count already recorded for the item. For example, a cap of
		// 5 with PropsNum 2 gives 3. The item must be in mDicShopPropsInfo, because its PropsNum
		// is read without a null check.
		int vipLv = HRLogicVip.GetInstance().GetVIPLevel();
        mShopPropsXmlInfo = HRXmlShop.GetInstance().GetShopXmlInfoBuyID(id);
        int viplimit = 0;
		switch(vipLv)
		{
		case 0:
			viplimit = mShopPropsXmlInfo.Vip0;
			break;
		case 1:
			viplimit = mShopPropsXmlInfo.Vip1;
			break;
		case 2:
			viplimit = mShopPropsXmlInfo.Vip2;
			break;
		case 3:
			viplimit = mShopPropsXmlInfo.Vip3;
			break;
		case 4:
			viplimit = mShopPropsXmlInfo.Vip4;
			break;
		case 5:
			viplimit = mShopPropsXmlInfo.Vip5;
			break;
		case 6:
			viplimit = mShopPropsXmlInfo.Vip6;
			break;
		case 7:
			viplimit = mShopPropsXmlInfo.Vip7;
			break;
		case 8:
			viplimit = mShopPropsXmlInfo.Vip8;
			break;
        case 9:
            viplimit = mShopPropsXmlInfo.Vip9;
            break;
        case 10:
            viplimit = mShopPropsXmlInfo.Vip10;
            break;
        }
		// A cap of 0 in the XML, or any VIP level outside 0 to 10 (which leaves viplimit at 0),
		// returns -999 instead of a remaining count.
		if(viplimit == 0)
		{
			return -999;
		}
		return viplimit - GetShopPropsInfoByID(id).PropsNum;
	}
	/// <summary>
	/// 判断抢购是否需要推送
	/// </summary>
	/// <returns></returns>
	private void ShopGiftPush()
	{
        // Sets mIsCanBuy when any gift has status 1 and a VIP requirement no higher than the
        // player's level, stopping at the first match. It never clears the flag, so a caller that
        // needs a fresh answer must reset mIsCanBuy first, as ProcessPacksBuy does.
        int vipLv = HRLogicVip.GetInstance().GetVIPLevel();
		foreach (PublicClass.ShopGiftInfo gift in this.mDicShopGiftInfo.Values)
		{
            PublicClass.ShopGiftXmlInfo data = HRXmlShop.GetInstance().GetGiftXmlInfoBuyID(gift.GiftID);
            if (gift.GiftStatus == 1 && data.Vip <= vipLv)
			{
                mIsCanBuy = true;
				break;
			}
		}

	}

    /// <summary>
    /// 打开神秘商店界面
    /// </summary>
    /// <returns></returns>
	public void OpenShopProps()
	{
        // View 2 is recorded before the shop scene opens, so the value is already in place when
        // the scene is shown.
        GetInstance().SetShopShowScenc(2);
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneShop), global::ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
	}
	/// <summary>
	/// 获取当前 因为等级不足着的数量
	/// </summary>
	/// <returns></returns>
	public int GetIsCanGet()
	{
        // Holds key "e" from the latest init reply or single-draw reply.
        return mIsCanGet;
	}

	//商店初始化
	public void InitShopData(string Function)
	{
		// Sends an empty request. Function names the notification that ProcessShopInit posts once
		// the reply has been stored.
		mProcessShopInitFunction = Function;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		string json = PublicFunction.TransToJson(dic);
		MessageData md = new MessageData(SERVERMESSAGE.G_SHOP_PUB_INIT, "ProcessShopInit", json);
		
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
	}
	private void ProcessShopInit(Notification ev)
	{
        ResultData rd = (ResultData)ev.data;
        Dictionary<string, string> dic = PublicFunction.DecodeJson(rd.JsonData);
		
		// Both lists are emptied before Result is checked, so a failed reply leaves them empty
		// while the counters keep their old values.
		mDicShopPropsInfo.Clear();
		mDicShopGiftInfo.Clear();
        if (rd.Result == 0)
		{
            //物品类型1道具2宝箱3装备4武将5符文6宝物
			mGeneralsTime = PublicFunction.GetIntFromDic(dic, "a");
			mGeneralsTimes = PublicFunction.GetIntFromDic(dic, "b");
			mGodTime = PublicFunction.GetIntFromDic(dic, "c");
			mGodTimes = PublicFunction.GetIntFromDic(dic, "d");
			mIsCanGet = PublicFunction.GetIntFromDic(dic, "e");
			mRecruitToken = PublicFunction.GetIntFromDic(dic, "f");

			// Key "g" holds "_"-separated "id-count" pairs. For "101-2_105-0" the list gets item
			// 101 with PropsNum 2 and item 105 with 0. Pairs that fail to parse are skipped, and a
			// repeated id keeps its first count.
			string gid = PublicFunction.GetStringFromDic(dic, "g");
			string[] gsid = gid.Split('_');

			foreach (string str in gsid)
			{
				PublicClass.ShopPropsInfo propsinfo = new PublicClass.ShopPropsInfo();
				
				string[] ss = str.Split('-');
				
				if (int.TryParse(ss[0], out propsinfo.PropsID) && int.TryParse(ss[1], out propsinfo.PropsNum))
				{
					if (!mDicShopPropsInfo.ContainsKey(propsinfo.PropsID))
					{
						mDicShopPropsInfo.Add(propsinfo.PropsID, propsinfo);
					}
				}
			}
			
			// Key "h" uses the same format, but each pair is a gift id and its status.
			string gift = PublicFunction.GetStringFromDic(dic, "h");
			string[] gsift = gift.Split('_');
			
			foreach (string str in gsift)
			{
				PublicClass.ShopGiftInfo propsinfo = new PublicClass.ShopGiftInfo();
				
				string[] ss = str.Split('-');
				
				if (int.TryParse(ss[0], out propsinfo.GiftID) && int.TryParse(ss[1], out propsinfo.GiftStatus))
				{
					if (!mDicShopGiftInfo.ContainsKey(propsinfo.GiftID))
					{
						mDicShopGiftInfo.Add(propsinfo.GiftID, propsinfo);
					}
				}
			}
		}
		// Runs after both lists are rebuilt, even on failure, so the buyable flag is checked
		// against the new gift list.
		ShopGiftPush();
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessShopInitFunction, rd);
	}

	public void ShopGoodsBuy(int goodsID, int num, string Function)
	{

        // Shows the waiting overlay, which ProcessGoodsBuy hides after the reply arrives; num is
        // sent as key "b".
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnGoodsBuyFunction = Function;
        mBuyGoodsID = goodsID;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        //id
        dic.Add("a", goodsID.ToString());
        //类型
        dic.Add("b", num.ToString());
        
        string json = PublicFunction.TransToJson(dic);
        MessageData md = new MessageData(SERVERMESSAGE.G_SHOP_PROPS_BUY, "ProcessGoodsBuy", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
	}

    private void ProcessGoodsBuy(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        Dictionary<string, string> dic = PublicFunction.DecodeJson(rd.JsonData);
        if (rd.Result == 0)
		{
			// The server's key "a" replaces both the item's recorded count and mBuyTimes. The item
			// must still be in the props dictionary, because the lookup result is used without a
			// null check.
			mBuyTimes = GetShopPropsInfoByID(mBuyGoodsID).PropsNum = PublicFunction.GetIntFromDic(dic, "a");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGoodsBuyFunction, rd);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }
	public void ShopPacksBuy(int goodsID, string returnFunction)
	{
		// The gift id is kept so the reply handler can mark this gift as bought.
		this.mGoodsid=goodsID;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
		mReturnPacksBuyFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", goodsID.ToString());
		string json = PublicFunction.TransToJson(dic);
		MessageData md = new MessageData(SERVERMESSAGE.G_SHOP_GITE_BUY, "ProcessPacksBuy", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
	}
	private void ProcessPacksBuy(Notification ev)
	{
		ResultData rd = (ResultData)ev.data;
		Dictionary<string, string> dic = PublicFunction.DecodeJson(rd.JsonData);
        if (rd.Result == 0)
        {
            PublicClass.ShopGiftInfo data = new PublicClass.ShopGiftInfo();
            if (mDicShopGiftInfo.TryGetValue(mGoodsid, out data))
            {
                // Status 2 takes the gift out of ShopGiftPush's status-1 check. The flag is
                // cleared first, so the recheck leaves it false when no other gift qualifies.
                data.GiftStatus = 2;
				mIsCanBuy = false;
				ShopGiftPush();
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnPacksBuyFunction, rd);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

	/// <summary>
	/// 获取将领时的武将ID
	/// </summary>
	public int GetGeneralsI
	{
		get 
		{
			return mGeneralsID;
		}
	}

	/// <summary>
	/// 可将领次数
	/// </summary>
	public int GetGeneralsTime
	{ 
		get
		{
			int Time = mGeneralsTime;
			return Time;
		}
	}
    /// <summary>
    /// 总将领次数
    /// </summary>
    public int GetGeneralsTimes
    {
        get
        {
            int Time = mGeneralsTimes;
            return Time;
        }
    }
	/// <summary>
	/// 可神将次数
	/// </summary>
	/// <returns></returns>
	public int GetGodTime
	{
        get
        {
            int Time = mGodTime;
            return Time;
        }
	}
    /// <summary>
    /// 总神将次数
    /// </summary>
    public int GetGodTimes
    {
        get
        {
            int Time = mGodTimes;
            return Time;
        }
    }
	/// <summary>
	/// 获取招将令牌的数量
	/// </summary>
	/// <returns></returns>
	public int GetRecruitToken
	{
        get
        {
            int Time = mRecruitToken;
            return Time;
        }
        set
        {
            mRecruitToken = value;
        }
	}

    public List<int> GetGodIDList
    {
        get
        {
            List<int> list = mGodIDList;
            return list;
        }
    }

    /// <summary>
    /// Returns -1 only when both the God flag and the single-draw flag are -1, meaning both
    /// countdowns were still running at the last tick; otherwise it returns 0. The result is also
    /// stored in mIsShopFree.
    /// </summary>
    public int GetIsShopFree()
    {
        if (mIsGodfree == -1 && mISOncefree == -1)
        {
            mIsShopFree = -1;
        }
        else
        {
            mIsShopFree = 0;
        }
        return mIsShopFree;
    }

	/// <summary>
	/// Lowers each draw countdown by one while it is above zero. A countdown that is still running
	/// sets its flag to -1, the tick that takes it to 0 sets the flag to 0, and every such tick
	/// posts a SHOP superscript refresh. mIsFree turns true when a countdown is already 0 at the
	/// start of a tick, and turns false only when both are still running afterwards. Example: with
	/// mGodTime 2 and mGeneralsTime 0, the first call gives 1, mIsGodfree -1 and mIsFree true; the
	/// second call gives 0 and mIsGodfree 0.
	/// </summary>
	private void OnSecondUpdate()
	{
        if (mGodTime > 0)
        {
            mGodTime--;
            if (mGodTime == 0)
            {
                mIsGodfree = 0;
                PublicClass.MAINUISUPERSCRIPT GOD = PublicClass.MAINUISUPERSCRIPT.SHOP;
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", GOD);
            }
            else
            {
                mIsGodfree = -1;
                PublicClass.MAINUISUPERSCRIPT GOD = PublicClass.MAINUISUPERSCRIPT.SHOP;
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", GOD);
            }
        }
        else if (!mIsFree)
        { 
            mIsFree = true;
        }

        if (mGeneralsTime > 0)
        {
            mGeneralsTime--;
            if (mGeneralsTime == 0)
            {
                mISOncefree = 0;
                PublicClass.MAINUISUPERSCRIPT REBU = PublicClass.MAINUISUPERSCRIPT.SHOP;
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", REBU);
            }
            else
            {
                mISOncefree = -1;
                PublicClass.MAINUISUPERSCRIPT REBU = PublicClass.MAINUISUPERSCRIPT.SHOP;
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", REBU);
            }
        }
        else if (!mIsFree)
        {
            mIsFree = true;
        }

        if (mGodTime > 0 && mGeneralsTime > 0)
        {
            mIsFree = false;
        }
	}
    /// <summary>
    /// 判断免费次数是否用完
    /// </summary>
    /// <returns></returns>
    public bool GetIsFree
    {
        get
        {
            // True when a gift is buyable or when some draw countdown has reached zero.
            bool isFree = false;
            if (mIsCanBuy || mIsFree)
            {
                isFree = true;
            }
            return isFree;
        }
    }
    public bool GetIsCanBuy
    {
        get { return mIsCanBuy; }
    }
    /// <summary>
    /// 获取普通招将魔盒中将领数据
    /// </summary>
    public PublicClass.MilitaryGeneralData GetRecruitGeneralData
    {
        get
        {
            // Looks up the general from the last single draw by mGeneralsID.
            PublicClass.MilitaryGeneralData data = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mGeneralsID);
            if (data != null)
            {
                return data;
            }
            return null;
        }
    }
    public List<PublicClass.MilitaryGeneralData> GetGetRecruitGeneralDataList
    {
        get
        {
            // Ids with no XML data are left out, so the result can be shorter than mGodIDList.
            List<PublicClass.MilitaryGeneralData> list = new List<PublicClass.MilitaryGeneralData>();
            if (mGodIDList != null)
            {
                foreach (int id in mGodIDList)
                {
                    PublicClass.MilitaryGeneralData data = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
                    if (data != null)
                    {
                        list.Add(data);
                    }
                }
                return list;
            }
            return null;
        }
    }
    /// <summary>
    /// 判断是否在武将引导中
    /// </summary>
    /// <returns></returns>
    public bool GetShopGuideStatus()
    {
        // True only when the single-draw countdown is over and the player owns no general with
        // Quality above 3.
        List<PublicClass.MilitaryGeneralData> list = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData();
        int num = 0;
        foreach (PublicClass.MilitaryGeneralData data in list)
        {
            if (data.Quality > 3)
            { 
                num++;
            }
        }
        if (mGeneralsTime < 1 && num < 1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 武将招将
    /// </summary>
    /// <param name="type">1表示1次10钻石 2表示1次独立招将 3表示1次必神将</param>
    public void ShopRecruit(int type, string Function)
    {
        // Key "b" defaults to 1. For type 2 or 3, while the matching countdown is still running, a
        // gold check (80 or 280) must pass and 2 is sent. Example: type 3 with mGodTime 30 needs
        // 280 gold and sends b = 2, while mGodTime 0 sends b = 1 with no check. A failed check
        // returns before anything is sent, so nothing is posted to Function.
        int remainingnum = 1;
        mReturnRecruitFunction = Function;
        mRecruitType = type;
        switch (type)
        {
            case 2:
                if (mGeneralsTime > 0)
                {
                    if (!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(80))
                    {
                        return;
                    }
                    remainingnum = 2;
                }
                break;
            case 3:
                if (mGodTime > 0)
                {
                    if (!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(280))
                    {
                        return;
                    }
                    remainingnum = 2;
                }
                break;
            default:
                break;
        }
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        Dictionary<string, string> dic = new Dictionary<string, string>();
        //招将类型
        dic.Add("a", type.ToString());
        dic.Add("b", remainingnum.ToString());
        string json = PublicFunction.TransToJson(dic);
        MessageData md = new MessageData(SERVERMESSAGE.G_SHOP_PUB_DRAW, "ProcessShopRecruit", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }
    private void ProcessShopRecruit(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        Dictionary<string, string> dic = PublicFunction.DecodeJson(rd.JsonData);
        // Cleared first so that a failed reply leaves no general from an earlier draw.
        mGeneralsID = 0;
        if (rd.Result == 0)
        {
            //武将ID
            mGeneralsID =  PublicFunction.GetIntFromDic(dic, "a");
            //普通的次数
            mGeneralsTime = PublicFunction.GetIntFromDic(dic, "b");
            //神将次数
            mGodTime = PublicFunction.GetIntFromDic(dic, "c");
            //神将的总次数
            mGodTimes = PublicFunction.GetIntFromDic(dic, "d");
            //当前等级不能购买的抢购数
            mIsCanGet = PublicFunction.GetIntFromDic(dic, "e");

			// In this reply key "f" is the single-draw total, whereas in the init reply "f" is the
			// token count.
			mGeneralsTimes = PublicFunction.GetIntFromDic(dic, "f");

            //令牌
            if (mRecruitType == 1)
            {
                // For type 1 the bag entry for item 20012 is changed, and the token count is
                // re-read from the bag rather than taken from the reply.
                HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(20012, 1);
                this.mRecruitToken = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20012);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRecruitFunction, rd);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }
    /// <summary>
    /// 招十次的协议
    /// </summary>
    public void SendShopRecruitTen(string returnFunction)
    {
        // The gold check runs before the waiting overlay appears and before the notification name
        // is stored, so a failed check posts nothing.
        if (!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(2680))
        {
            return;
        }
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnRecruitTenFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string json = PublicFunction.TransToJson(dic);
        MessageData md = new MessageData(SERVERMESSAGE.G_SHOP_PUB_TEN, "ProcessShopRecruitTen", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }
    private void ProcessShopRecruitTen(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        // This reply nests three levels: under key "a", each drawn entry maps to its own fields,
        // and that entry's "a" field is a general id.
        Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        PublicFunction.DecodeJson(rd.JsonData, out dic);
        if (rd.Result == 0)
        {
            // Cleared only on success, so a failed ten-draw leaves the previous list in place.
            mGodIDList.Clear();
            Dictionary<string, Dictionary<string, string>> dictionary = PublicFunction.GetDicFromDic(dic, "a");
            //神将的总次数
            mGodTimes = PublicFunction.GetIntFromDic(dic, "b");
            foreach (Dictionary <string, string> list in dictionary.Values)
            {
                int num = PublicFunction.GetIntFromDic(list, "a");
                mGodIDList.Add(num);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRecruitTenFunction, rd);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    public void SetShopShowScenc(int type)
    {
        // Stores the view number that GetShopShowScenc returns; the value is not validated.
        mShopType = type;
    }

    public int GetShopShowScenc()
    {
        return mShopType;
    }
}
