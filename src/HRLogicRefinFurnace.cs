/*
 * Gathers refine and rebirth candidates from the equipment, general, bag and fashion modules,
 * tracks what the player selects among them, and runs the refine and rebirth requests.
 * ProcessRefinInit filters and sorts local module data into paired refine and rebirth lists. The
 * UI then selects one entry by index (mDownIdSwitch, with its list chosen by mDownTypeSwitch) or
 * several entries by index keys (mDicAll). Each Send method stores a callback name, builds a JSON
 * payload with keys "a" and "b", and posts it as "SendPhpMessage". The matching Process handler
 * then builds reward entries, removes consumed items from their owning modules and posts the
 * stored callback name with the result. For multi-selection, the GetNow...All methods must run
 * before SendRefinMessage, because it serializes the lists they rebuild.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PublicClass;

public class HRLogicRefinFurnace : GTLogic
{
	//单例
	protected static HRLogicRefinFurnace mInstance;
	
	//初始化
	private List<EquipmentData> mEquipmentData = new List<EquipmentData>();	//装备
	/// <summary>
	/// The refine candidate lists are refilled by ProcessRefinInit and indexed by mDownIdSwitch or
	/// by the keys of mDicAll.
	/// </summary>
	private List<MilitaryGeneralData> mMilitaryGeneralData = new List<MilitaryGeneralData>();	//武将
	private List<BagData> mBagData = new List<BagData>();	//物品
	/// <summary>
	/// Not filled by ProcessRefinInit; GetFashionData reloads it from the fashion module's list 0
	/// on every call.
	/// </summary>
	private List<PublicClass.FashionBag> mFashionData = new List<PublicClass.FashionBag>();	//时装
	
	//重生背包
	private List<MilitaryGeneralData> mRebirthData = new List<MilitaryGeneralData>();	//武将
	/// <summary>
	/// Rebirth candidates for a single selection, indexed by mDownIdSwitch in SendRebirthMessage
	/// and its handler.
	/// </summary>
	private List<EquipmentData> mRebirthEquipmentData = new List<EquipmentData>();	//装备
	private List<BagData> mRebirthBagData = new List<BagData>();	//物品
	/// <summary>
	/// Reloaded from the fashion module's list 3 by GetRebirthtFashionData.
	/// </summary>
	private List<PublicClass.FashionBag> mRebirthFashionData = new List<PublicClass.FashionBag>();	//时装
	
	/// <summary>
	/// Notification name posted once ProcessRefinInit has rebuilt the lists.
	/// </summary>
	private string mProcessRefinInit;
	
	public int mTag = 1;
	
	/// <summary>
	/// Committed selection index into the list picked by mDownTypeSwitch. -1 means nothing is
	/// selected. SendIconSwitch checks for this value, but the GetNow... indexers do not.
	/// </summary>
	private int mDownIdSwitch = -1;	//武将ID转换
	/// <summary>
	/// Pending index recorded by SendDownIdSwitch. It only becomes mDownIdSwitch through
	/// SetDownIdSwitch, but fashion rebirth (type 8) reads it directly.
	/// </summary>
	private int mDownIdSwitchNow = -1;	//武将ID转换
	/// <summary>
	/// Type codes as used below: 1 general, 2 equipment, 3 bag item, 4 fashion for refining; 5
	/// general, 6 equipment, 7 bag item, 8 fashion for rebirth; -1 after a reset.
	/// </summary>
	private int mDownTypeSwitch = -1;	//数据类型转换
	/// <summary>
	/// Only stored and returned by its getter and setter.
	/// </summary>
	private int mDownTagSwitch = 1;	//隐藏转换 1可见 0不可见
	
	private string mProcessDownIdSwitch;
	
	private string mProcessIconSwitch;
	
	/// <summary>
	/// Icon id set by SendIconSwitch from the selected entry; it stays 0 for type codes without a
	/// branch.
	/// </summary>
	private int mPicId;
	private string mPicName;
	
	//一键转换数据
	private List<EquipmentData> mNowEquipmentDataListAll = new List<EquipmentData>();	//装备
	/// <summary>
	/// Rebuilt from mDicAll keys by the GetNow...All methods. SendRefinMessage serializes these
	/// lists, and the refine reply removes their items from the owning modules.
	/// </summary>
	private List<MilitaryGeneralData> mNowMilitaryGeneralDataListAll = new List<MilitaryGeneralData>();	//武将
	
	private List<BagData> mNowBagDataListAll = new List<BagData>();	//物品
	private List<PublicClass.FashionBag> mNowFashionDataListAll = new List<PublicClass.FashionBag>();	//时装
	
	/// <summary>
	/// Keys are indices into the refine list of the current type. Values equal the keys whenever
	/// this class fills the dictionary. mDicAllTemporary holds a pending multi-selection until
	/// SendIconSwitchAll commits it.
	/// </summary>
	private Dictionary<int,int> mDicAll = new Dictionary<int, int>();
	private Dictionary<int,int> mDicAllTemporary = new Dictionary<int, int>();
	
	//精炼返回奖励
	public List<PublicClass.PublicRewardData> mProcessRefinMessageList = new List<PublicClass.PublicRewardData>();
	
	private string mProcessRefinMessage;	//精炼回调
	
	private string mReturnFashionResolveDataFunction;	//分解时装返回
	
	/// <summary>
	/// Only stored and returned through SetNewType and GetNewType.
	/// </summary>
	private int NowType = 1;
	//重生
	public int mListType = 1; //重生类型
	/// <summary>
	/// Template id of the entry being reborn. ProcessRebirthMessage uses it to decide whether to
	/// add copies of a reborn general.
	/// </summary>
	private int mNowRebirtID;
	private string mProcessRebirthMessage;	//重生回调
	
	//重生返回奖励
	public List<PublicRewardData> mProcessRebirthList = new List<PublicRewardData>();
	
	/// <summary>
	/// Callback name posted when the fashion rebirth reply arrives.
	/// </summary>
	private string mReturnFashionRebornDataFunction;	//时装重生返回 
	
	//单例模式  获取实例
	public static HRLogicRefinFurnace GetInstance()
	{
		// First call creates the instance through GTLogic.InstanceLogic; later calls return the
		// same object.
		if (mInstance == null)
		{
			mInstance = GTLogic.InstanceLogic<HRLogicRefinFurnace>();
		}
		return mInstance;
	}
	
	//清除数据
	protected override void OnClearData()
	{
		base.OnClearData();
		// The reset below runs only when DebugLogSwitch is true. Otherwise the lists keep their
		// contents until the next ProcessRefinInit. The fashion lists are not touched here in
		// either case.
		if (DebugLogSwitch)
		{
			mDownIdSwitch = -1;
			mDownTypeSwitch = -1;
			
			mEquipmentData.Clear();	//装备
			mRebirthEquipmentData.Clear();	//装备
			
			mMilitaryGeneralData.Clear();	//武将
			mRebirthData.Clear();	//武将
			
			mBagData.Clear();	//物品
			mRebirthBagData.Clear();
		}
	}
	
	//启动IO监听协议号
	protected override void OnRegesterNotification()
	{
		base.OnRegesterNotification();
		// Each observed name matches a private handler below and the reply name passed in the
		// MessageData of the matching Send method.
		RegisterMessage();
	}
	
	//注册消息机制
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRefinInit");	//初始化返回
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRefinMessage");	//精炼返回
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetFashionResolveDataBack");	//时装分解返回
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetFashionRebornDataBack");	//时装重生返回
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRebirthMessage");	//重生返回
	}
		
	//发送初始化
	public void SendRefinInit(string funtion)
	{
		// Posted at the end of ProcessRefinInit once the lists are ready.
		mProcessRefinInit = funtion;
		if (DebugLogSwitch)
		{
			Debug.Log("初始化");
		}
		
		// New dictionaries are assigned instead of clearing the old ones, so any dictionary handed
		// in through SetDicAll or SetDicAllCount is left unchanged.
		mDicAll = new Dictionary<int, int>();
		mDicAllTemporary = new Dictionary<int, int>();
		
		// Called directly with null, so no server request is made. The lists are rebuilt from
		// local module data and the callback is posted before this method returns.
		ProcessRefinInit(null);
	}
	
	public List<EquipmentData> GetEquipmentData()
	{
		// Returns a new list holding the same element objects, so callers can reorder or trim it
		// without changing the indices used by the selection state.
		int num = mEquipmentData.Count;
		List<EquipmentData> ListTemp = new List<EquipmentData>();
		for (int i = 0 ; i < num ; i++)
		{
			ListTemp.Add(mEquipmentData[i]);
		}
		return ListTemp;
	}
	
	public List<MilitaryGeneralData> GetMilitaryGeneralData()
	{
		int num = mMilitaryGeneralData.Count;
		List<MilitaryGeneralData> ListTemp = new List<MilitaryGeneralData>();
		for (int i = 0 ; i < num ; i++)
		{
			ListTemp.Add(mMilitaryGeneralData[i]);
		}
		return ListTemp;
	}
	
	public List<BagData> GetBagData()
	{
		int num = mBagData.Count;
		List<BagData> ListTemp = new List<BagData>();
		for (int i = 0 ; i < num ; i++)
		{
			ListTemp.Add(mBagData[i]);
		}
		return ListTemp;
	}
	
	public List<PublicClass.FashionBag> GetFashionData()
	{
		// Replaces mFashionData on every call; later indexing by mDownIdSwitch uses this newest
		// list.
		mFashionData = HRLogicFashion.GetInstance().GetmListFashionBag(0);
		return mFashionData;
	}

	public List<MilitaryGeneralData> GetRebirthData()
	{
		int num = mRebirthData.Count;
		List<MilitaryGeneralData> ListTemp = new List<MilitaryGeneralData>();
		for (int i = 0 ; i < num ; i++)
		{
			ListTemp.Add(mRebirthData[i]);
		}
		return ListTemp;
	}
	
	public List<EquipmentData> GetRebirthEquipmentData()
	{
		int num = mRebirthEquipmentData.Count;
		List<EquipmentData> ListTemp = new List<EquipmentData>();
		for (int i = 0 ; i < num ; i++)
		{
			ListTemp.Add(mRebirthEquipmentData[i]);
		}
		return ListTemp;
	}
	
	public List<BagData> GetRebirthtBagData()
	{
		int num = mRebirthBagData.Count;
		List<BagData> ListTemp = new List<BagData>();
		for (int i = 0 ; i < num ; i++)
		{
			ListTemp.Add(mRebirthBagData[i]);
		}
		return ListTemp;
	}
	
	public List<PublicClass.FashionBag> GetRebirthtFashionData()
	{
		mRebirthFashionData = HRLogicFashion.GetInstance().GetmListFashionBag(3);
		return mRebirthFashionData;
	}
	
    //初始化返回
	private void ProcessRefinInit(Notification ev)
	{
		if (DebugLogSwitch)
		{
			Debug.Log("初始化返回");
		}
		mEquipmentData.Clear();	//装备
		mRebirthEquipmentData.Clear();	//装备
		
		mMilitaryGeneralData.Clear();	//武将
		mRebirthData.Clear();	//武将
		
		mBagData.Clear();	//物品
		mRebirthBagData.Clear();	//物品
		
		mDownIdSwitch = -1;	//武将ID转换
		mDownTypeSwitch = -1;	//数据类型转换
		
		//装备
		List<EquipmentData> EquipList = HRLogicEquipment.GetHRLogicEquipment().GetAllListEquipmentData();
		// Sorts ascending by star level, then quality, then GoodsLv, so selection indices refer to
		// this order.
		EquipList.Sort(CompareEquipmentData);
		int num = EquipList.Count;
		for (int i = 0 ; i < num ; i++)
		{
			EquipmentData data = EquipList[i];
			// Refine takes unworn 3- or 4-star items; rebirth takes unworn 5-star items with
			// nonzero GoodsLv. The star conditions do not overlap, so no item lands in both lists.
			if (data.Place != 5) //判断不要为宝物
			{
				if ((data.EquipSTARlEVEL == 3 || data.EquipSTARlEVEL == 4) && data.EquipmentID == 0)//data.EquipmentID == 0 未穿戴的
				{
					mEquipmentData.Add(data);
				}
				
				if (data.EquipSTARlEVEL == 5 && (data.GoodsLv != 0 && data.EquipmentID == 0)) 
				{
					mRebirthEquipmentData.Add(data);
				}
			}
		}
		
		//武将
		List<MilitaryGeneralData> MilitaryGeneralList = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData();	//授衔有数据
		// Sorts ascending by Star, then Skeleton, then Lv, which fixes the index order of both
		// general lists.
		MilitaryGeneralList.Sort(CompareRefinFurnace);	//排序
		if (DebugLogSwitch)
		{
			Debug.Log("有" + MilitaryGeneralList.Count + "个武将");
		}
		num = MilitaryGeneralList.Count;
		for (int i = 0  ; i < num ; i++)
		{
			MilitaryGeneralData data = MilitaryGeneralList[i];
			// The two tests overlap. For example, a general with Star 4, LvUp 0, Lv 3 and
			// GeneralBattle 0 goes into both the refine and the rebirth list.
			if (data.Star >= 4 && data.LvUp == 0 && data.GeneralBattle == 0 && data.LvUp == 0)
			{
				mMilitaryGeneralData.Add(data);
			}
			
			if (data.Star >= 4 && data.Lv >= 2 && data.GeneralBattle == 0) 
			{
				mRebirthData.Add(data);
			}
		}
		
		//物品
		List<BagData> bagDataList = HRLogicBag.GetHRLogicBag().GetListBag2Data();	//有数据
		for (int i = 0 ; i < bagDataList.Count ; i++)
		{
			// Bag items with these GoodsId values are left out of both lists.
			if (bagDataList[i].GoodsId == 14013 || bagDataList[i].GoodsId == 14006 ||
				bagDataList[i].GoodsId == 15013 || bagDataList[i].GoodsId == 15006 || bagDataList[i].GoodsId == 16000)
			{
				continue;
			}
			
			// Refine needs star 5, WhereId 0 and quality above 2; rebirth needs star 4 or more and
			// GoodsLv above 0. For example, a star 4 item with GoodsLv 2 goes to rebirth only.
			if (bagDataList[i].GoodsStar >= 4)
			{
				if(bagDataList[i].GoodsStar == 5)
				{
					if (bagDataList[i].WhereId == 0 && bagDataList[i].GoodsQuality > 2)
					{
						mBagData.Add(bagDataList[i]);
					}
				}
				if(bagDataList[i].GoodsLv > 0)
				{
					mRebirthBagData.Add(bagDataList[i]);
				}
			}
		}
		
		// Only the refine bag list is sorted, ascending by GoodsLv; the rebirth bag list keeps the
		// bag module's order.
		mBagData.Sort(CompareBag);
		
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessRefinInit);
	}
	
	//获取当前装备
	public EquipmentData GetNowEquipmentData()
	{
		// Throws ArgumentOutOfRangeException while mDownIdSwitch is -1 or past the end of the
		// list, so SetDownIdSwitch must have committed a valid index first.
		return mEquipmentData[mDownIdSwitch];
	}
	
	//获取当前武将
	public MilitaryGeneralData GetNowMilitaryGenera()
	{
		return mMilitaryGeneralData[mDownIdSwitch];
	}
	
	//获取当前物品
	public BagData GetNowBagData()
	{
		return mBagData[mDownIdSwitch];
	}
	
	public FashionBag GetNowFashionData()
	{
		// Reloads the fashion list before indexing, so the index applies to the current fashion
		// data.
		GetFashionData();
		return mFashionData[mDownIdSwitch];
	}
	
	//重生获取当前装备
	public EquipmentData GetNowRebirthEquipmentData()
	{
		return mRebirthEquipmentData[mDownIdSwitch];
	}
	
	//重生获取当前武将
	public MilitaryGeneralData GetNowRebirthData()
	{
		return mRebirthData[mDownIdSwitch];
	}
	
	//重生获取当前物品
	public BagData GetNowRebirthBagData()
	{
		return mRebirthBagData[mDownIdSwitch];
	}
	
	
	//发送武将ID转换
	public void SendDownIdSwitch(string funtion, int downId, int type, int bl)
	{
		// Records the pending index and type without committing the index. The integer bl travels
		// to the listener as the Detail string of the result.
		mProcessDownIdSwitch = funtion;
		
		mDownIdSwitchNow = downId;
		mDownTypeSwitch = type;
		LogManager.Log(this, "mDownIdSwitchNow ==" + mDownIdSwitchNow + "/mDownTypeSwitch ==" + mDownTypeSwitch);
		ResultData result = new ResultData();
		result.Detail = bl.ToString();	//重生才有用
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessDownIdSwitch, result);
	}
	
	//武将ID转换
	public void SetDownIdSwitch()
	{
		// Commits the pending index recorded by SendDownIdSwitch.
		mDownIdSwitch = mDownIdSwitchNow;
	}
	
	//隐藏转换
	public int GetDownTagSwitch()
	{
		return mDownTagSwitch;
	}
	
	//隐藏转换
	public void SetDownTagSwitch(int tag)
	{
		mDownTagSwitch = tag;
	}
	
	//数据类型转换
	public int GetDownTypeSwitch()
	{
		return mDownTypeSwitch;
	}
	
	//数据类型转换
	public void SetDownTypeSwitch(int type)
	{
		mDownTypeSwitch = type;
	}
	
	//获取转换武将idID转换
	public int GetDownIdSwitch()
	{
		return mDownIdSwitch;
	}
	
	//精炼重置数据
	public void RefinResetData()
	{
		// Same reset as the start of SendRefinInit, without rebuilding the lists.
		mDicAll = new Dictionary<int, int>();
		mDicAllTemporary = new Dictionary<int, int>();
		
		mDownIdSwitch = -1;	//武将ID转换
		mDownTypeSwitch = -1;	//数据类型转换
		
	}
	
	//发送barID转换
	public void SendIconSwitch(string funtion)
	{
		// With mDownIdSwitch at -1 this block is skipped, so mPicId and mProcessIconSwitch keep
		// their earlier values, and the notification below still goes to the earlier name.
		if (mDownIdSwitch >= 0)
		{
			int tag = 0;
			if (mDownTypeSwitch == 1)
			{
				// Refine generals report Id, while rebirth generals (type 5) report GeneralId.
				// Type 8 has no branch, so tag stays 0.
				tag = mMilitaryGeneralData[mDownIdSwitch].Id;
			}
			else if (mDownTypeSwitch == 2)
			{
				tag = mEquipmentData[mDownIdSwitch].EquipID;
			}
			else if (mDownTypeSwitch == 3)
			{
				tag = mBagData[mDownIdSwitch].GoodsId;
			}
			else if (mDownTypeSwitch == 4)
			{
				tag = GetFashionData()[mDownIdSwitch].FashionID;
			}else if (mDownTypeSwitch == 5)
			{
				tag = mRebirthData[mDownIdSwitch].GeneralId;
			}
			else if (mDownTypeSwitch == 6)
			{
				tag = mRebirthEquipmentData[mDownIdSwitch].EquipID;
			}
			else if (mDownTypeSwitch == 7)
			{
				tag = mRebirthBagData[mDownIdSwitch].GoodsId;
			}		
			mProcessIconSwitch = funtion;
			mPicId = tag;
		}
		ProcessIconSwitch(null);
	}
	
	public int GetPicId()
	{
		return mPicId;
	}
	
	public string GetPicName()
	{
		return mPicName;
	}
	
    //barID转换
	private void ProcessIconSwitch (Notification ev)
	{
		// mPicName is reset on every icon switch, so GetPicName returns string.Empty afterwards.
		mPicName = string.Empty;
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessIconSwitch);
	}
	
	//一键添加材料
	public List<EquipmentData> GetNowEquipmentDataListAll()
	{
		
		// Reuses and returns the same list object, so a list a caller kept from an earlier call
		// changes when this runs again. For example, with mDicAll keys 2 and 5 the list holds the
		// entries at indices 2 and 5, in dictionary enumeration order.
		mNowEquipmentDataListAll.Clear();
		if (mEquipmentData.Count > 0)
		{
			foreach (int i in mDicAll.Keys)
			{
				mNowEquipmentDataListAll.Add(mEquipmentData[i]);
			}
		}
		return mNowEquipmentDataListAll;
	}
	
	public List<MilitaryGeneralData> GetNowMilitaryGeneraAll()
	{
		
		mNowMilitaryGeneralDataListAll.Clear();
		if (mMilitaryGeneralData.Count > 0)
		{
			foreach (int i in mDicAll.Keys)
			{
				mNowMilitaryGeneralDataListAll.Add(mMilitaryGeneralData[i]);
			}
		}
		return mNowMilitaryGeneralDataListAll;
	}
	
	public List<BagData> GetNowBagDataAll()
	{
		
		mNowBagDataListAll.Clear();
		if (mBagData.Count > 0)
		{
			foreach (int i in mDicAll.Keys)
			{
				mNowBagDataListAll.Add(mBagData[i]);
			}
		}
		return mNowBagDataListAll;
	}
	
	//时装
	public List<PublicClass.FashionBag> GetNowFashionDataAll()
	{
		mNowFashionDataListAll.Clear();
		// Reloads mFashionData first so the mDicAll indices apply to the current fashion list.
		GetFashionData();
		if (mFashionData.Count > 0)
		{
			foreach (int i in mDicAll.Keys)
			{
				mNowFashionDataListAll.Add(mFashionData[i]);
			}
		}
		return mNowFashionDataListAll;

	}
	
	public int GetDicAllCount()
	{
		return mDicAll.Count;
	}
	
	//点击清除界面  记录用
	public int GetDicAllTemporary()
	{
		// Returns the number of pending selections, not the dictionary itself.
		return mDicAllTemporary.Count;
	}
	
	public void SetDicAllCount(Dictionary<int,int> dicAll)
	{
		// Keeps the caller's dictionary by reference, so later edits by the caller show up here.
		mDicAllTemporary = dicAll;
	}
	
	public Dictionary<int, int> GetDicAll()
	{
		// Returns a fresh copy whose values equal its keys, so callers can edit it without
		// changing mDicAll.
		Dictionary<int, int> dic = new Dictionary<int, int>();
		if (mDicAll.Count > 0)
		{
			foreach(int Id in mDicAll.Keys)
			{
				dic.Add(Id, Id);
			}
		}
		return dic;
	}
	public void SetDicAll(Dictionary<int,int> dicAll)
	{
		// Keeps the caller's dictionary by reference. SendIconSwitchAll later clears and refills
		// that same object.
		mDicAll = dicAll;
	}
	
	//武将ID转换
	public void SendDownIdSwitchAll(string funtion, Dictionary<int,int> dic, int type)
	{
		// Stores the pending multi-selection and notifies listeners; mDicAll is unchanged until
		// SendIconSwitchAll.
		mDicAllTemporary = dic;
		NotificationCenter.DefaultCenter().PostNotification(this, funtion);
	}
	
    //barID转换
	public void SendIconSwitchAll(string funtion)
	{
		// Shows the waiting scene, then commits the pending selection by copying its keys into
		// mDicAll with each value equal to its key.
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		mDicAll.Clear();
		if (mDicAllTemporary.Count > 0)
		{
			foreach(int Id in mDicAllTemporary.Keys)
			{
				mDicAll.Add(Id, Id);
			}
		}
		NotificationCenter.DefaultCenter().PostNotification(this, funtion);
	}
	
	//发送精炼消息
	public void SendRefinMessage(string funtion, long mId)
	{
		//精炼和脱部读取
		mProcessRefinMessageList.Clear();
		
		// Joins the ids of the last rebuilt mNow...ListAll with "_". For example, ids 101, 205 and
		// 309 give "101_205_309"; an empty list leaves the string empty.
		string MaterialStr = string.Empty;
		LogManager.Log(this, "mDownTypeSwitch == " + mDownTypeSwitch);
		if (mDownTypeSwitch == 1)
		{
			for (int i = 0; i < mNowMilitaryGeneralDataListAll.Count; i++)
			{
				if (i == 0)
				{
					MaterialStr = mNowMilitaryGeneralDataListAll[i].Id.ToString();
				}
				else
				{
					StringBuilder sb = new StringBuilder(MaterialStr);
					sb.Append("_");
					sb.Append(mNowMilitaryGeneralDataListAll[i].Id.ToString());
					MaterialStr = sb.ToString();
				}
			}
		}
		else if (mDownTypeSwitch == 2)
		{
			for (int i = 0; i < mNowEquipmentDataListAll.Count; i++)
			{
				if (i == 0)
				{
					MaterialStr = mNowEquipmentDataListAll[i].EquipID.ToString();
				}
				else
				{
					StringBuilder sb = new StringBuilder(MaterialStr);
					sb.Append("_");
					sb.Append(mNowEquipmentDataListAll[i].EquipID.ToString());
					MaterialStr = sb.ToString();
				}
			}
		}
		else if (mDownTypeSwitch == 3)
		{
			for (int i = 0; i < mNowBagDataListAll.Count; i++)
			{
				if (i == 0)
				{
					// Bag materials are sent by their Id, while the icon path uses GoodsId.
					MaterialStr = mNowBagDataListAll[i].Id.ToString();
				}
				else
				{
					StringBuilder sb = new StringBuilder(MaterialStr);
					sb.Append("_");
					sb.Append(mNowBagDataListAll[i].Id.ToString());
					MaterialStr = sb.ToString();
				}
			}
		}
		else if (mDownTypeSwitch == 4)
		{
			for (int i = 0; i < mNowFashionDataListAll.Count; i++)
			{
				if (i == 0)
				{
					MaterialStr = mNowFashionDataListAll[i].id.ToString();
				}
				else
				{
					StringBuilder sb = new StringBuilder(MaterialStr);
					sb.Append("_");
					sb.Append(mNowFashionDataListAll[i].id.ToString());
					MaterialStr = sb.ToString();
				}
			}
			// Fashion materials go through the resolve request instead, so mProcessRefinMessage
			// keeps its earlier value.
			SendFashionResolveData(funtion, MaterialStr);
			return;
		}
		
		mProcessRefinMessage = funtion;
		Dictionary<string, string> tempDic = new Dictionary<string, string>();
		// Payload "a" is the type code and "b" is the joined material string.
		tempDic.Add("a", mDownTypeSwitch.ToString());
		tempDic.Add("b", MaterialStr.ToString());
		string data = PublicFunction.TransToJson(tempDic);
		// The reply is routed back under the name "ProcessRefinMessage", which RegisterMessage
		// observes.
		MessageData messageData = new MessageData(SERVERMESSAGE.G_REFINFURNACE_INIT, "ProcessRefinMessage", data, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
	}
	
	//精炼返回
	private void ProcessRefinMessage(Notification ev)
	{
		ResultData result = (ResultData)ev.data;
		// Result 0 is handled as success. Any other result skips straight to posting the callback
		// with the result unchanged.
		if (result.Result == 0)
		{
			// Clears the multi-selection once the server accepts the refine.
			mDicAll = new Dictionary<int, int>();
			
			//精炼和脱部读取
			Dictionary<string, Dictionary<string, Dictionary<string, string>>> mDicGroup = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
			PublicFunction.DecodeJson(result.JsonData, out mDicGroup);
			// "b" holds one entry per reward, with "a" as the item id and "b" as the count; the
			// outer "a" echoes the type code.
			Dictionary<string, Dictionary<string, string>> mDicGroupMaterial = PublicFunction.GetDicFromDic(mDicGroup, "b");
			int mType = PublicFunction.GetIntFromDic(mDicGroup, "a");
			foreach (Dictionary<string, string> p in mDicGroupMaterial.Values)
			{
				PublicRewardData reward = new PublicRewardData();
				reward.Id = PublicFunction.GetIntFromDic(p, "a");
				// Display level is derived per kind: equipment and treasure use star level minus
				// 1, generals use Star minus 1 with a floor of 1, and props use Quality minus 1.
				// For example, a Star 1 general gives 0, which becomes level 1.
				int image = HRLogicTips.GetInstance().GetPropsImageIDForID(reward.Id, MakeAssetType.PropIcon);
				reward.ImageId = image;
				reward.Num = PublicFunction.GetIntFromDic(p, "b");
				TIPSTYPE type = HRLogicTips.GetInstance().GetTipsTypeforID(reward.Id);
				if(type == TIPSTYPE.Equipment)
				{
					EquipmentData equipmentData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(reward.Id);
					reward.Name = equipmentData.EquipName;
					reward.Level = equipmentData.EquipSTARlEVEL - 1;
				}
				else if(type == TIPSTYPE.Generals)
				{
					MilitaryGeneralData generalData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(reward.Id);
					reward.Name = generalData.Name;
					if (generalData.Star - 1> 0)
					{
						reward.Level = generalData.Star - 1;
					}
					else
					{
						reward.Level = 1;
					}
				}
				else if(type == TIPSTYPE.Props)
				{
					PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(reward.Id);
					reward.Name = propsData.Name;
					reward.Level = propsData.Quality - 1;
				}
				else if(type == TIPSTYPE.Treasure)
				{
					EquipmentData propsData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(reward.Id);
					reward.Name = propsData.EquipName;
					reward.Level = propsData.EquipSTARlEVEL - 1;
				}
				mProcessRefinMessageList.Add(reward);
			}
			
			//通知背包模块
			if (DebugLogSwitch)
			{
				Debug.Log("通知背包模块");
			}
			// The items to remove are chosen by the type echoed in the reply, not by
			// mDownTypeSwitch.
			if(mType == 1)
			{
				for (int i = 0; i < mNowMilitaryGeneralDataListAll.Count; i++)
				{
					HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().DestroyListMilitaryGeneralData(mNowMilitaryGeneralDataListAll[i]);
				}
			}
			else if(mType == 2)
			{
				for (int i = 0; i < mNowEquipmentDataListAll.Count; i++)
				{
					HRLogicEquipment.GetHRLogicEquipment().DestroyListEquipmentData(mNowEquipmentDataListAll[i]);
				}
			}
			else if (mType == 3)
			{
				for (int i = 0; i < mNowBagDataListAll.Count; i++)
				{
					HRLogicBag.GetHRLogicBag().DestroyListBag2Data(mNowBagDataListAll[i]);
				}
			}
			else if (mType == 4)
			{
				for (int i = 0; i < mNowFashionDataListAll.Count; i++)
				{
					HRLogicFashion.GetInstance().RemoveFashionBag(mNowFashionDataListAll[i]);
				}
			}
		}
		// Posted whether or not the refine succeeded, so listeners must check result.Result.
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessRefinMessage, result);
	}
	
	
	//发送时装分解
	public void SendFashionResolveData(string returnFunction,string id)
	{
		LogManager.Log(this, "id ====" + id);
		// Posted by ProcessGetFashionResolveDataBack when the reply arrives.
		mReturnFashionResolveDataFunction = returnFunction;
		Dictionary<string, string> tempDic = new Dictionary<string, string>();
		tempDic.Add("a", id);
		string data = PublicFunction.TransToJson(tempDic);
		MessageData messageData = new MessageData(SERVERMESSAGE.G_FASHION_RESOLVE,"ProcessGetFashionResolveDataBack", data, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
	}
	
	//时装分解返回
	private void ProcessGetFashionResolveDataBack(Notification ev)
	{
		ResultData result = (ResultData)ev.data;
		if (result.Result == 0)
		{
			// The reward list is not cleared here; SendRefinMessage clears it before taking this
			// path for type 4.
			mDicAll = new Dictionary<int, int>();
			
			Dictionary<string, string> dic = PublicFunction.DecodeJson(result.JsonData);
			int yuan = PublicFunction.GetIntFromDic(dic, "a");
			int heart = PublicFunction.GetIntFromDic(dic, "b");
			
			PublicRewardData reward1 = new PublicRewardData();
			PublicRewardData reward2 = new PublicRewardData();
			PropsData propsData1 = HRXmlProps.GetInstance().GetPropsDataForID(24001);
			PropsData propsData2 = HRXmlProps.GetInstance().GetPropsDataForID(20062);
			// A reward is added only when its count is nonzero, so the list can end up with zero,
			// one or two entries.
			if(yuan != 0)
			{
				reward1.Num = yuan;
				reward1.Id = propsData1.ItemID;
				reward1.ImageId = propsData1.IconID;
				reward1.Name = propsData1.Name;
				// Uses Quality unchanged here, while refine rewards use Quality minus 1.
				reward1.Level = propsData1.Quality;
				mProcessRefinMessageList.Add(reward1);
			}
			if(heart != 0)
			{
				reward2.Num = heart;
				reward2.Id = propsData2.ItemID;
				reward2.ImageId = propsData2.IconID;
				reward2.Name = propsData2.Name;
				reward2.Level = propsData2.Quality;
				mProcessRefinMessageList.Add(reward2);
			}
			
			
			//通知背包模块
			if (DebugLogSwitch)
			{
				Debug.Log("通知背包模块");
			}
			// Removes every fashion item that was part of the multi-selection from the fashion
			// module.
			for (int i = 0; i < mNowFashionDataListAll.Count; i++)
			{
				HRLogicFashion.GetInstance().RemoveFashionBag(mNowFashionDataListAll[i]);
			}
		}
		NotificationCenter.DefaultCenter().PostNotification(this, mReturnFashionResolveDataFunction, result);
	}
	
	//发送重生消息
	public void SendRebirthMessage(string funtion, long mId)
	{
		LogManager.Log(this, "mDownTypeSwitch ===" + mDownTypeSwitch);
		// The waiting scene is hidden again by both rebirth handlers.
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		mProcessRebirthList.Clear();
		int mConsumeID = 0;
		int type = 0;
		if (mDownTypeSwitch == 5)
		{
			// Types 5 to 7 use the committed index and map to the request type 1 to 3. Any other
			// type code leaves both type and mConsumeID at 0.
			MilitaryGeneralData data = mRebirthData[mDownIdSwitch];
			mConsumeID = data.Id;
			mNowRebirtID = data.GeneralId;
			type = 1;
		}
		else if (mDownTypeSwitch == 6)
		{
			EquipmentData data = mRebirthEquipmentData[mDownIdSwitch];
			mConsumeID = data.EquipID;
			mNowRebirtID = data.EquipMainId;
			type = 2;
		}
		else if (mDownTypeSwitch == 7)
		{
			BagData data = mRebirthBagData[mDownIdSwitch];
			mConsumeID = data.Id;
			mNowRebirtID = data.GoodsId;
			type = 3;
		}
		else if (mDownTypeSwitch == 8)
		{
			LogManager.Log(this,"mRebirthFashionData ==" + mRebirthFashionData.Count + "/mDownIdSwitchNow ==" + mDownIdSwitchNow);
			// Reloads the rebirth fashion list and indexes it with the pending mDownIdSwitchNow.
			GetRebirthtFashionData();
			FashionBag data = mRebirthFashionData[mDownIdSwitchNow];
			mConsumeID = data.id;
			mNowRebirtID = data.FashionID;
			SendFashionRebornData(funtion, mConsumeID);
			return;
		}
		mProcessRebirthMessage = funtion;
		Dictionary<string, string> tempDic = new Dictionary<string, string>();
		tempDic.Add("a", type.ToString());
		tempDic.Add("b", mConsumeID.ToString());
		string sendData = PublicFunction.TransToJson(tempDic);
		MessageData messageData = new MessageData(SERVERMESSAGE.G_REFINFURNACE_REBIRTH,"ProcessRebirthMessage", sendData, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
	}
	
	//重生返回
	private void ProcessRebirthMessage(Notification ev)
	{
		ResultData result = (ResultData)ev.data;
		// Hides the waiting scene before checking the result, so it closes on failure too.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		if (result.Result == 0)
		{
			//精炼和脱部读取
			Dictionary<string, Dictionary<string, Dictionary<string, string>>> mDicGroup = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
			PublicFunction.DecodeJson(result.JsonData, out mDicGroup);
			Dictionary<string, Dictionary<string, string>> mDicGroupMaterial = PublicFunction.GetDicFromDic(mDicGroup, "b");
			foreach (Dictionary<string, string> p in mDicGroupMaterial.Values)
			{
				PublicRewardData reward = new PublicRewardData();
				reward.Id = PublicFunction.GetIntFromDic(p, "a");
				int image = HRLogicTips.GetInstance().GetPropsImageIDForID(reward.Id, MakeAssetType.PropIcon);
				reward.ImageId = image;
				reward.Num = PublicFunction.GetIntFromDic(p, "b");
				TIPSTYPE type = HRLogicTips.GetInstance().GetTipsTypeforID(reward.Id);
				// Rebirth levels use star minus 1 when the star is positive, otherwise 1. Props
				// use Quality unchanged. For example, an equipment star of 3 gives 2, and 0 gives
				// 1.
				if(type == TIPSTYPE.Equipment)
				{
					EquipmentData equipmentData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(reward.Id);
					reward.Name = equipmentData.EquipName;
					if (equipmentData.EquipSTARlEVEL > 0)
					{
						reward.Level = equipmentData.EquipSTARlEVEL - 1;
					}
					else
					{
						reward.Level = 1;
					}
				}
				else if(type == TIPSTYPE.Generals)
				{
					MilitaryGeneralData generalData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(reward.Id);
					reward.Name = generalData.Name;
					if (generalData.Star > 0)
					{
						reward.Level = generalData.Star - 1;
					}
					else
					{
						reward.Level = 1;
					}
				}
				else if(type == TIPSTYPE.Props)
				{
					PropsData propsData = HRXmlProps.GetInstance().GetPropsDataForID(reward.Id);
					reward.Name = propsData.Name;
					if (propsData.Quality > 0)
					{
						reward.Level = propsData.Quality;
					}
					else
					{
						reward.Level = 1;
					}
				}
				else if(type == TIPSTYPE.Treasure)
				{
					EquipmentData propsData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(reward.Id);
					reward.Name = propsData.EquipName;
					if (propsData.EquipSTARlEVEL > 0)
					{
						reward.Level = propsData.EquipSTARlEVEL - 1;
					}
					else
					{
						reward.Level = 1;
					}
				}
				mProcessRebirthList.Add(reward);
			}
			
			PublicRewardData reward2 = new PublicRewardData();
			
			// For a reborn general, the same reward object is added once for each step of LvUp
			// above 4: 7 gives 3 entries, 6 gives 2, 5 gives 1, anything else none. Its Level is
			// Star without the minus 1.
			TIPSTYPE types = HRLogicTips.GetInstance().GetTipsTypeforID(mNowRebirtID);
			int numRow = 1;
			if(types == TIPSTYPE.Generals)
			{
				reward2.Id = mNowRebirtID;
				int image = HRLogicTips.GetInstance().GetPropsImageIDForID(reward2.Id, MakeAssetType.PropIcon);
				reward2.ImageId = image;
				reward2.Num = 1;
				MilitaryGeneralData generalData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mNowRebirtID);
				reward2.Name = generalData.Name;
				if (generalData.Star > 0)
				{
					reward2.Level = generalData.Star;
				}
				else
				{
					reward2.Level = 1;
				}
				numRow = generalData.LvUp;
				if (numRow == 7)
				{
					numRow = 3;
				}
				else if (numRow == 6)
				{
					numRow = 2;
				}
				else if (numRow == 5)
				{
					numRow = 1;
				}
				else
				{
					numRow = 0;
				}
				for (int i = 0; i < numRow; i++)
				{
					mProcessRebirthList.Add(reward2);
				}
			}
			
			// Only rebirth generals and equipment are removed from their modules here; bag item
			// rebirth (type 7) leaves the bag unchanged.
			if(mDownTypeSwitch == 5)
			{
				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().DestroyListMilitaryGeneralData(mRebirthData[mDownIdSwitch]);
			}
			else if(mDownTypeSwitch == 6)
			{
				HRLogicEquipment.GetHRLogicEquipment().DestroyListEquipmentData(mRebirthEquipmentData[mDownIdSwitch]);
			}
			
		}
		NotificationCenter.DefaultCenter().PostNotification(this, mProcessRebirthMessage, result);
	}
	
	//发送重生时装
	public void SendFashionRebornData(string returnFunction,int id)
	{
		LogManager.Log(this, "SendFashionRebornData ===" + id);
		// Posted by ProcessGetFashionRebornDataBack when the reply arrives.
		mReturnFashionRebornDataFunction = returnFunction;
		Dictionary<string, string> tempDic = new Dictionary<string, string>();
		tempDic.Add("a", id.ToString());
		string data = PublicFunction.TransToJson(tempDic);
		MessageData messageData = new MessageData(SERVERMESSAGE.G_FASHION_REBORN,"ProcessGetFashionRebornDataBack", data, false);
		NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
	}
	
	//时装重生返回
	private void ProcessGetFashionRebornDataBack(Notification ev)
	{
		ResultData result = (ResultData)ev.data;
		// Hides the waiting scene opened by SendRebirthMessage, whatever the result.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		if (result.Result == 0)
		{
			Dictionary<string, string> dic = PublicFunction.DecodeJson(result.JsonData);
			int yuan = PublicFunction.GetIntFromDic(dic, "a");
			int heart = PublicFunction.GetIntFromDic(dic, "b");
			
			PublicRewardData reward1 = new PublicRewardData();
			PublicRewardData reward2 = new PublicRewardData();
			PropsData propsData1 = HRXmlProps.GetInstance().GetPropsDataForID(24001);
			PropsData propsData2 = HRXmlProps.GetInstance().GetPropsDataForID(20062);
			
			// Both rewards are added even when a count is 0, unlike the resolve handler.
			reward1.Num = yuan;
			reward1.Id = propsData1.ItemID;
			reward1.ImageId = propsData1.IconID;
			reward1.Name = propsData1.Name;
			if (propsData1.Quality > 0)
			{
				reward1.Level = propsData1.Quality;
			}
			else
			{
				reward1.Level = 1;
			}
			
			reward2.Num = heart;
			reward2.Id = propsData2.ItemID;
			reward2.ImageId = propsData2.IconID;
			reward2.Name = propsData2.Name;
			if (propsData2.Quality > 0)
			{
				reward2.Level = propsData2.Quality;
			}
			else
			{
				reward2.Level = 1;
			}
			
			mProcessRebirthList.Add(reward1);
			mProcessRebirthList.Add(reward2);
			// Resets the fashion at index mDownIdSwitch of the rebirth fashion list as last loaded
			// by SendRebirthMessage.
			HRLogicFashion.GetInstance().ResetFashion(mRebirthFashionData[mDownIdSwitch].id);
		}
		NotificationCenter.DefaultCenter().PostNotification(this, mReturnFashionRebornDataFunction, result);
	}

	
	public void SetNewType (int type)
	{
		NowType = type;
	}
	
	public int GetNewType()
	{		
		return NowType;
	}
	
	/// <summary>
	/// Returns 1 when m1 ranks higher, so List.Sort places the lowest Star first, then the lowest
	/// Skeleton, then the lowest Lv. For example, Star 4 against Star 5 returns -1 and the Star 4
	/// general comes first.
	/// </summary>
	private int CompareRefinFurnace (MilitaryGeneralData m1, MilitaryGeneralData m2)
	{
		if(m1.Star > m2.Star)
		{
			return 1;
		}
		else if(m1.Star == m2.Star)
		{
			if(m1.Skeleton > m2.Skeleton)	//品级
			{
				return 1;
			}
			else if(m1.Skeleton ==  m2.Skeleton)
			{
				if(m1.Lv > m2.Lv)		//等级
				{
					return 1;
				}
				else if(m1.Lv == m2.Lv)
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}
			else
			{
				return -1;
			}
		}
		else
		{
			return -1;
		}
		
	}
	
	/// <summary>
	/// Ascending by star level, then EquipQuaLevel, then GoodsLv; equal items return 0, and
	/// List.Sort may then order them either way.
	/// </summary>
	private int CompareEquipmentData(EquipmentData e1,EquipmentData e2)
	{
		if (e1.EquipSTARlEVEL > e2.EquipSTARlEVEL) 
		{
			return 1;
		}
		else if (e1.EquipSTARlEVEL == e2.EquipSTARlEVEL) 
		{
			if (e1.EquipQuaLevel > e2.EquipQuaLevel) 
			{
				return 1;
			}
			else if (e1.EquipQuaLevel == e2.EquipQuaLevel)
			{
				if (e1.GoodsLv > e2.GoodsLv) 
				{
					return 1;
				}
				else if (e1.GoodsLv == e2.GoodsLv)
				{
					return 0;
				}
				else 
				{
					return -1;
				}
			}
			else 
			{
				return -1;
			}
		}
		else 
		{
			return -1;
		}
	}
	
	/// <summary>
	/// Ascending by GoodsLv only; items with equal GoodsLv keep no guaranteed order.
	/// </summary>
	private int CompareBag(BagData b1,BagData b2)
	{
		if (b1.GoodsLv > b2.GoodsLv) 
		{
			return 1;
		}
		else if (b1.GoodsLv == b2.GoodsLv) 
		{
			return 0;
		}
		else 
		{
			return -1;
		}
	}
}
