/*
 * Keeps the main role's destiny-wheel data and works out whether the wheel can be promoted, which
 * decides a main-UI superscript. SendGetDestinyInitData and SendGetDestinyPromoteData post server
 * requests through "SendPhpMessage". The replies come back by notification to
 * ProcessGetDestinyDataBack and ProcessGetDestinyPromoteDataBack, which pass each result on to the
 * notification name the caller supplied. The init reply fills the cached stats. Then the init
 * handler, the refresh handler and SetCurrentStar check the star count and silver against the
 * table entry for the destiny level. They store the outcome in DestinyAble and post
 * "ReturnAutoMainuiSuperscript".
 */
using UnityEngine;
using System.Collections.Generic;

public class HRLogicDestiny : GTLogic
{
	
	/// <summary>
	/// Created on the first GetInstance call and reused after that.
	/// </summary>
	static HRLogicDestiny mInstance;
	
	/// <summary>
	/// Filled only by a successful init reply, and replaced with an empty object when the data is
	/// cleared.
	/// </summary>
	PublicClass.LogicDestinyData mLogicDestinyData = new PublicClass.LogicDestinyData();
	/// <summary>
	/// There is one pending target for each kind of request, so a second send before the reply
	/// arrives overwrites the first caller's name.
	/// </summary>
	private string mReturnDestinyInitDataFunction;
	private string mReturnDestinyPromoteDataFunction;
	
	/// <summary>
	/// 0 means the stars and silver meet the current level's table entry, and -1 means they do not.
	/// Like any int field, it reads 0 until one of the checks sets it.
	/// </summary>
	int DestinyAble;

	public HRLogicDestiny()
	{
	}

	public static  HRLogicDestiny GetInstance() 
	{
		if (mInstance == null)
        {
			mInstance = InstanceLogic<HRLogicDestiny>();
		}
        return mInstance;
    }

    protected override void OnClearData ()
    {
        base.OnClearData ();
		mLogicDestinyData = new PublicClass.LogicDestinyData();
    }
    
    protected override void OnRegesterNotification ()
    {
        base.OnRegesterNotification ();
        RegisterMessage();
    }
    
    #region 初始化信息
	void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessGetDestinyDataBack");
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessGetDestinyPromoteDataBack");
		// Each registered name matches one of the handler methods below.
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnRefreshDestinyDuplicateStarBack");
	}
	
	#endregion
	
	//返回
	public  PublicClass.LogicDestinyData GetLogicDestinyData()
	{
		// Callers get a new object, so editing it leaves the cache unchanged.
		PublicClass.LogicDestinyData mTempData = new PublicClass.LogicDestinyData();
		mTempData.Attack = mLogicDestinyData.Attack;
		mTempData.DestinyLevel = mLogicDestinyData.DestinyLevel;
		mTempData.Force = mLogicDestinyData.Force;
		mTempData.HP = mLogicDestinyData.HP;
		mTempData.Intelligence = mLogicDestinyData.Intelligence;
		mTempData.Command = mLogicDestinyData.Command;
		mTempData.MagicDefense = mLogicDestinyData.MagicDefense;
		mTempData.PhysicalDefense = mLogicDestinyData.PhysicalDefense;
		mTempData.StarAmount = mLogicDestinyData.StarAmount;
		return mTempData;
	}
	
	//是命运之轮，提示基本数据输入成功
	//消息是：ReturnRefreshDestinyDuplicateStarBack
	public void RefreshDestinyDuputileStar()
	{
		// Reuses the init request, but routes its forwarded result to
		// ReturnRefreshDestinyDuplicateStarBack, which runs the promotion check again.
		SendGetDestinyInitData("ReturnRefreshDestinyDuplicateStarBack");
	}

	void ReturnRefreshDestinyDuplicateStarBack(Notification ev)
	{
		ResultData mResultData = (ResultData)ev.data;
		
		int destinyLevel;
		destinyLevel = mLogicDestinyData.DestinyLevel;
		int star;
		star = mLogicDestinyData.StarAmount;
		Dictionary<int, PublicClass.XmlDestinyData> currentDestiny = new Dictionary<int, PublicClass.XmlDestinyData>();//现在的等级信息
		currentDestiny = HRXmlDestiny.GetInstance().GetXmlDestinyData();
		PublicClass. XmlDestinyData xmlCurrentDestiny = new PublicClass.XmlDestinyData();
		// The first else belongs to the inner if and the second to the outer one. If the level has
		// no table entry, the method returns without changing DestinyAble or posting. Example: 6
		// stars against a table Stars of 5, with 900 silver against a table Silver of 800, sets
		// the flag to 0.
		if(currentDestiny.TryGetValue(destinyLevel, out xmlCurrentDestiny))
		if(star >= xmlCurrentDestiny.Stars && HRLogicRole.GetInstance().GetMainRoleData().Silver >= xmlCurrentDestiny.Silver)
		{
			DestinyAble = 0;
		}
		else
		{
			DestinyAble = -1;
		}
		else
		return;
		
		// Reached in both branches whenever the level exists in the table.
		NotificationCenter.DefaultCenter().PostNotification(this,"ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.TREVIFOUNTAIN);
	}
	
//	发送获取命运之轮初始化信息
	public void SendGetDestinyInitData(string returnFunction)
	{
		// Stored before sending, so the reply handler knows where to forward the result.
		mReturnDestinyInitDataFunction = returnFunction;
		Dictionary<string,string> mJobDic = new Dictionary<string, string>();
		long roleId;
		roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
		mJobDic.Add("a", roleId.ToString());
		string sendjosn = PublicFunction.TransToJson(mJobDic);
        MessageData messagedat = new MessageData(SERVERMESSAGE.G_DESTINY_INIT,"ProcessGetDestinyDataBack",sendjosn,false);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage", messagedat);
	}
	
	//返还服务器返还，并传递到相应的界面。收到返还后，将其保存。
	void ProcessGetDestinyDataBack(Notification ev)
	{
		ResultData mResultData = (ResultData)ev.data;
		// Only Result 0 updates the cache. Any other result is still forwarded, and the check
		// below then reruns on the old values.
		if(mResultData.Result == 0)
		{
			Dictionary<string,string> decodeJson =  PublicFunction.DecodeJson(mResultData.JsonData);
			string emptyString;
			// A reply without key "a" exits here, so nothing is forwarded and the superscript is
			// not posted.
			if(decodeJson.TryGetValue("a",out emptyString) == false){return;}
			mLogicDestinyData.DestinyLevel = PublicFunction.GetIntFromDic(decodeJson, "a");
			mLogicDestinyData.StarAmount = PublicFunction.GetIntFromDic(decodeJson, "b");
			mLogicDestinyData.HP = PublicFunction.GetIntFromDic(decodeJson, "c");
			mLogicDestinyData.Attack = PublicFunction.GetIntFromDic(decodeJson, "d");
			mLogicDestinyData.PhysicalDefense = PublicFunction.GetIntFromDic(decodeJson, "e");
			mLogicDestinyData.MagicDefense = PublicFunction.GetIntFromDic(decodeJson, "f");
			mLogicDestinyData.Command = PublicFunction.GetIntFromDic(decodeJson, "g");
			mLogicDestinyData.Force = PublicFunction.GetIntFromDic(decodeJson, "h");
			mLogicDestinyData.Intelligence = PublicFunction.GetIntFromDic(decodeJson, "i");
		}
		
		// Forwarded before the flag is recomputed, so listeners on this name still see the old
		// DestinyAble.
		NotificationCenter.DefaultCenter().PostNotification(this,mReturnDestinyInitDataFunction,mResultData);
		
		int destinyLevel;
		destinyLevel = mLogicDestinyData.DestinyLevel;
		int star;
		star = mLogicDestinyData.StarAmount;
		Dictionary<int, PublicClass.XmlDestinyData> currentDestiny = new Dictionary<int, PublicClass.XmlDestinyData>();//现在的等级信息
		currentDestiny = HRXmlDestiny.GetInstance().GetXmlDestinyData();
		PublicClass. XmlDestinyData xmlCurrentDestiny = new PublicClass.XmlDestinyData();
		// The same nested check as in the refresh handler; the second else again returns early
		// when the level is missing from the table.
		if(currentDestiny.TryGetValue(destinyLevel, out xmlCurrentDestiny))
		if( star >= xmlCurrentDestiny.Stars && HRLogicRole.GetInstance().GetMainRoleData().Silver >= xmlCurrentDestiny.Silver)
		{
			DestinyAble = 0;
		}
		else
		{
			DestinyAble = -1;
		}
		else
		return;

		NotificationCenter.DefaultCenter().PostNotification(this,"ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.TREVIFOUNTAIN);
	}
	
//	发送命运之轮激活请求
	public void SendGetDestinyPromoteData(string returnFunction)
	{
		mReturnDestinyPromoteDataFunction = returnFunction;
		
		long roleId;
		roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
		Dictionary<string,string> mJobDic = new Dictionary<string, string>();
		mJobDic.Add("a", roleId.ToString());	
		string sendjosn = PublicFunction.TransToJson(mJobDic);			
        MessageData messagedat = new MessageData(SERVERMESSAGE.G_DESTINY_ACTIVATING,"ProcessGetDestinyPromoteDataBack",sendjosn,false);
		NotificationCenter.DefaultCenter().PostNotification(this,"SendPhpMessage", messagedat);
	}
	
	//激活命运之轮的消息返回
	void ProcessGetDestinyPromoteDataBack(Notification ev)
	{
		ResultData mResultData = (ResultData)ev.data;						
		// The promote reply changes neither the cached stats nor DestinyAble; those change only on
		// a later init reply or SetCurrentStar call.
		NotificationCenter.DefaultCenter().PostNotification(this,mReturnDestinyPromoteDataFunction,mResultData);
		NotificationCenter.DefaultCenter().PostNotification(this,"ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.TREVIFOUNTAIN);
	}
	
	
	public int ReturnDestinyAble()
	{
		int nowMainRoleLevel;
		nowMainRoleLevel = HRLogicRole.GetInstance().GetMainRoleData().Level;
		// Below role level 22 the answer is -1 whatever flag is stored. From level 22 up, the
		// stored flag is returned.
		if(nowMainRoleLevel < 22)
			return -1;
		return DestinyAble;
	}
	
	public void SetCurrentStar(int star ,int destinyLevel)
	{
		// Uses the star count and level passed in rather than the cached ones, and does not save
		// them into the cache.
		Dictionary<int, PublicClass.XmlDestinyData> currentDestiny = new Dictionary<int, PublicClass.XmlDestinyData>();//现在的等级信息
		currentDestiny = HRXmlDestiny.GetInstance().GetXmlDestinyData();
		PublicClass. XmlDestinyData xmlCurrentDestiny = new PublicClass.XmlDestinyData();
		if(currentDestiny.TryGetValue(destinyLevel, out xmlCurrentDestiny))
		if( star >= xmlCurrentDestiny.Stars && HRLogicRole.GetInstance().GetMainRoleData().Silver >= xmlCurrentDestiny.Silver)
		{
			DestinyAble = 0;
		}
		else
		{
			DestinyAble = -1;
		}
		else
		return;
		
		NotificationCenter.DefaultCenter().PostNotification(this,"ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.TREVIFOUNTAIN);
	}
	

}
