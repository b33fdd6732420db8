/*
 * Reads reward and shop tables from the game's SQLite data on first request and caches them in a
 * lazily created singleton. Cumulative consume prizes, top-up prizes, mystery shop items and
 * growth plan rows each have a getter. Each getter queries its table only while its cached list is
 * empty, then returns a new list over the cached entries. GetPublicRewardDataLists and the two
 * ID-list helpers index the cached consume or top-up lists, so the matching getter must run first.
 * The top-up reward helper parses "id-num" strings instead. Reward entries get their name, quality
 * and icon from GetName, which looks up equipment, general or props data by the ID's tips type.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ZalveFen;

/// <summary>
///	数据解析
/// </summary>
public class HRXmlCumulative
{
	#region Data
	private static HRXmlCumulative mInstance;																	// 单例
	/// <summary>
	/// Rows of b_sumconsume_prize_tb in query order. The index passed to the reward helpers is a
	/// position in this list.
	/// </summary>
	private List<PublicClass.CumulativeData> mCumulativeDataLists = new List<PublicClass.CumulativeData>();
	
	/// <summary>
	/// Shop rows. Name and ImgId are filled in lazily by GetMysteryShopData, not when the rows are
	/// loaded.
	/// </summary>
	private List<PublicClass.MysteryShopData> mMysteryShopData = new List<PublicClass.MysteryShopData>();

	private List<PublicClass.GrowthData> mGrowthDic  = new List<PublicClass.GrowthData>();
	
	
	/// <summary>
	/// Rows of b_topup_prize_tb, read into the same CumulativeData shape, with TopUpNum stored as
	/// Gold.
	/// </summary>
	private List<PublicClass.CumulativeData> mTopUpCumulativeDataList = new List<PublicClass.CumulativeData>();
	#endregion
	
	public HRXmlCumulative()
	{
		mTopUpCumulativeDataList.Clear();
		mGrowthDic.Clear();		
		mMysteryShopData.Clear();
	}
	
	/// <summary>
	/// Creates the single shared instance on the first call. Later calls return the same object.
	/// </summary>
	public static HRXmlCumulative GetInstance()
	{
		if(mInstance == null)
		{
			mInstance = new HRXmlCumulative();
		}
		return mInstance;
	}
	
	#region Method

	#region ReadXML Method
	/// <summary>
	/// Loads nothing: it yields once and ends, so a coroutine waiting on it resumes on the next
	/// step. The tables in this class are read lazily by the getters.
	/// </summary>
	public IEnumerator ReadXmlDataAsyncLoadingEnd()
    {
		yield return 1;
    } 
	#endregion

	#region 累计充值奖励
	public List<PublicClass.CumulativeData> GetCumulativeDatas()		// 获取数据
	{
		// A table with no rows leaves the cache empty, so the query runs again on every call.
		if(mCumulativeDataLists.Count <= 0)
		{
			SQLiteQuery proc = GTXml.GetInstance().GetSQLiteQuery("b_sumconsume_prize_tb");
			mCumulativeDataLists.Clear();
			// All seven ID/count slot pairs are copied as read. Zero IDs are filtered out later by
			// the helpers.
			while(proc.Step())
			{
				PublicClass.CumulativeData tData = new PublicClass.CumulativeData();
				tData.Gold = proc.GetInteger("Gold");
				tData.Prize1ID = proc.GetInteger("Prize1ID");
				tData.Prize1Num = proc.GetInteger("Prize1Num");
				
				tData.Prize2ID = proc.GetInteger("Prize2ID");
				tData.Prize2Num = proc.GetInteger("Prize2Num");
				
				tData.Prize3ID = proc.GetInteger("Prize3ID");
				tData.Prize3Num = proc.GetInteger("Prize3Num");
				
				tData.Prize4ID = proc.GetInteger("Prize4ID");
				tData.Prize4Num = proc.GetInteger("Prize4Num");
				
				tData.Prize5ID = proc.GetInteger("Prize5ID");				
				tData.Prize5Num = proc.GetInteger("Prize5Num");
				
				tData.Prize6ID = proc.GetInteger("Prize6ID");				
				tData.Prize6Num = proc.GetInteger("Prize6Num");
				
				tData.Prize7ID = proc.GetInteger("Prize7ID");				
				tData.Prize7Num = proc.GetInteger("Prize7Num");
				
				mCumulativeDataLists.Add(tData);
			}
		}
		// The caller gets a new list, so adding or removing items there leaves the cache's
		// contents unchanged.
		List<PublicClass.CumulativeData> tReturnDatas = new List<PublicClass.CumulativeData>();
		int tCount = mCumulativeDataLists.Count;
		for(int i = 0 ; i < tCount ; i ++)
		{
			tReturnDatas.Add(mCumulativeDataLists[i]);
		}
		return tReturnDatas;
	}
	
	// 获取属性
	public List<PublicClass.PublicRewardData> GetPublicRewardDataLists( int index )
	{
		// index is a position in the cached consume list. GetCumulativeDatas must have filled that
		// list and index must be in range, or the indexer throws. Slots are checked in order 1 to
		// 7 and only non-zero IDs produce entries: with Prize1ID 501, Prize2ID 0 and Prize3ID 502,
		// the result holds two rewards, 501 then 502.
		List<PublicClass.PublicRewardData> tDics = new List<PublicClass.PublicRewardData>();
		
		if(mCumulativeDataLists[index].Prize1ID!=0)
		{
			PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
			tPublicRewardData = GetName(mCumulativeDataLists[index].Prize1ID, index, mCumulativeDataLists[index].Prize1Num);
			tDics.Add(tPublicRewardData);
		}
			
		if(mCumulativeDataLists[index].Prize2ID!=0)
		{
			PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
			tPublicRewardData = GetName(mCumulativeDataLists[index].Prize2ID, index, mCumulativeDataLists[index].Prize2Num);
			tDics.Add(tPublicRewardData);
		}
		
		if(mCumulativeDataLists[index].Prize3ID!=0)
		{
			PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
			tPublicRewardData = GetName(mCumulativeDataLists[index].Prize3ID, index, mCumulativeDataLists[index].Prize3Num);
			tDics.Add(tPublicRewardData);
		}
		
		if(mCumulativeDataLists[index].Prize4ID!=0)
		{
			PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
			tPublicRewardData = GetName(mCumulativeDataLists[index].Prize4ID, index, mCumulativeDataLists[index].Prize4Num);
			tDics.Add(tPublicRewardData);
		}
		
		if(mCumulativeDataLists[index].Prize5ID!=0)
		{
			PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
			tPublicRewardData = GetName(mCumulativeDataLists[index].Prize5ID, index, mCumulativeDataLists[index].Prize5Num);
			tDics.Add(tPublicRewardData);
		}
		
		if(mCumulativeDataLists[index].Prize6ID!=0)
		{
			PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
			tPublicRewardData = GetName(mCumulativeDataLists[index].Prize6ID, index, mCumulativeDataLists[index].Prize6Num);
			tDics.Add(tPublicRewardData);
		}
		
		if(mCumulativeDataLists[index].Prize7ID!=0)
		{
			PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
			tPublicRewardData = GetName(mCumulativeDataLists[index].Prize7ID, index, mCumulativeDataLists[index].Prize7Num);
			tDics.Add(tPublicRewardData);
		}
		return tDics;
	}
	
	public List<int> GetIntListCu( int index )
	{
		// Walks the same seven slots as GetPublicRewardDataLists but returns only the non-zero
		// IDs, in slot order. The same precondition on index applies.
		List<int> intList = new List<int>();
		if(mCumulativeDataLists[index].Prize1ID!=0)
		{		
			intList.Add( mCumulativeDataLists[index].Prize1ID );
		}
		
		if(mCumulativeDataLists[index].Prize2ID!=0)
		{		
			intList.Add( mCumulativeDataLists[index].Prize2ID );
		}
		
		if(mCumulativeDataLists[index].Prize3ID!=0)
		{		
			intList.Add( mCumulativeDataLists[index].Prize3ID );
		}
		
		if(mCumulativeDataLists[index].Prize4ID!=0)
		{		
			intList.Add( mCumulativeDataLists[index].Prize4ID );
		}
		
		if(mCumulativeDataLists[index].Prize5ID!=0)
		{		
			intList.Add( mCumulativeDataLists[index].Prize5ID );
		}
		
		if(mCumulativeDataLists[index].Prize6ID!=0)
		{		
			intList.Add( mCumulativeDataLists[index].Prize6ID );
		}
		
		if(mCumulativeDataLists[index].Prize7ID!=0)
		{		
			intList.Add( mCumulativeDataLists[index].Prize7ID );
		}
		
		return intList;
	}
	
	#endregion

	#region 神秘商店物品
	public List<PublicClass.MysteryShopData> GetMysteryShopData()		// 获取数据
	{
		// Name is set to empty at load so that the loop below knows to resolve it.
		if(mMysteryShopData.Count <= 0)
		{
			SQLiteQuery proc = GTXml.GetInstance().GetSQLiteQuery("b_mysteryshop_tb");
			mMysteryShopData.Clear();
			while(proc.Step())
			{
				PublicClass.MysteryShopData tData = new PublicClass.MysteryShopData();
				tData.Id = proc.GetInteger("Item2ID");
				tData.Nums = proc.GetInteger("Numb");
				tData.Name = string.Empty;

				tData.Jade = proc.GetInteger("Jade");
				tData.RoleMoney = proc.GetInteger("RoleMoney");			
				tData.CompleteId = proc.GetInteger("FullID");
				
				mMysteryShopData.Add(tData);
			}
		}
		
		
		List<PublicClass.MysteryShopData> tReturnDatas = new List<PublicClass.MysteryShopData>();
		int tCount = mMysteryShopData.Count;
		for(int i = 0 ; i < tCount ; i ++)
		{
			// Each item's name is resolved once: after a lookup sets Name, later calls skip that
			// item. An ID whose tips type is none of the four handled kinds keeps an empty Name
			// and is looked up again on the next call.
			if(mMysteryShopData[i].Name == string.Empty)
			{
				PublicClass.TIPSTYPE Type = HRLogicTips.GetInstance().GetTipsTypeforID(mMysteryShopData[i].Id);
				if(Type == PublicClass.TIPSTYPE.Equipment)
				{
					PublicClass.EquipmentData tEquipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mMysteryShopData[i].Id);
					mMysteryShopData[i].Name = tEquipData.EquipName;
					// Equipment takes its icon from ImageID, while Treasure below takes
					// EquipMainId from the same equipment record.
					mMysteryShopData[i].ImgId = tEquipData.ImageID;
				}
				else if(Type == PublicClass.TIPSTYPE.Generals)
				{
					PublicClass.MilitaryGeneralData tGeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mMysteryShopData[i].Id);
					mMysteryShopData[i].Name = tGeneralData.Name;
					mMysteryShopData[i].ImgId = tGeneralData.IconImageID;
				}
				else if(Type == PublicClass.TIPSTYPE.Props)
				{
					PublicClass.PropsData tPropsdata = HRXmlProps.GetInstance().GetPropsDataForID(mMysteryShopData[i].Id);
					mMysteryShopData[i].Name = tPropsdata.Name;
					mMysteryShopData[i].ImgId = tPropsdata.ItemID;
				}
				else if(Type == PublicClass.TIPSTYPE.Treasure)
				{
					PublicClass.EquipmentData tEquipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mMysteryShopData[i].Id);
					mMysteryShopData[i].Name = tEquipData.EquipName;
					mMysteryShopData[i].ImgId = tEquipData.EquipMainId;
				}
			}
			// index is rewritten on every call to the item's position in the cached list. The
			// items returned are the cached objects themselves, so changes a caller makes to them
			// persist in the cache.
			mMysteryShopData[i].index = i;	
			tReturnDatas.Add(mMysteryShopData[i]);
		}
		return tReturnDatas;
	}	
	#endregion

	#region 成长计划
	public List<PublicClass.GrowthData> GetGrowthDicData() // 获取数据
	{
		// The Lev, Award and PlanID columns map to Level, Gold and id. The same empty-cache rule
		// as in the other getters applies.
		if(mGrowthDic.Count <= 0)
		{
			SQLiteQuery proc = GTXml.GetInstance().GetSQLiteQuery("b_growth_plan_tb");
			mGrowthDic.Clear();
			while(proc.Step())
			{
				PublicClass.GrowthData tData = new PublicClass.GrowthData();
				tData.Level = proc.GetInteger("Lev");
				tData.Gold = proc.GetInteger("Award");
				tData.id = proc.GetInteger("PlanID");
				
				mGrowthDic.Add(tData);
			}
		}
		List<PublicClass.GrowthData> tReturnDatas = new List<PublicClass.GrowthData>();
		int tCount = mGrowthDic.Count;
		for(int i = 0 ; i < tCount ; i ++)
		{
			tReturnDatas.Add(mGrowthDic[i]);
		}
		return tReturnDatas;
	}
	#endregion	

	#region 充值累计
	public List<PublicClass.CumulativeData> GetTopUpCumulativeData()		// 获取数据
	{
		// Caches the same way as GetCumulativeDatas, reading the ID1..ID7 and Num1..Num7 columns
		// into the seven prize slots.
		if(mTopUpCumulativeDataList.Count <= 0)
		{
			SQLiteQuery proc = GTXml.GetInstance().GetSQLiteQuery("b_topup_prize_tb");
			mTopUpCumulativeDataList.Clear();
			while(proc.Step())
			{
				PublicClass.CumulativeData tData = new PublicClass.CumulativeData();
				tData.Gold = proc.GetInteger("TopUpNum");
				tData.Prize1ID = proc.GetInteger("ID1");
				tData.Prize1Num = proc.GetInteger("Num1");
				
				tData.Prize2ID = proc.GetInteger("ID2");
				tData.Prize2Num = proc.GetInteger("Num2");
				
				tData.Prize3ID = proc.GetInteger("ID3");
				tData.Prize3Num = proc.GetInteger("Num3");
				
				tData.Prize4ID = proc.GetInteger("ID4");
				tData.Prize4Num = proc.GetInteger("Num4");
				
				tData.Prize5ID = proc.GetInteger("ID5");				
				tData.Prize5Num = proc.GetInteger("Num5");
				
				tData.Prize6ID = proc.GetInteger("ID6");				
				tData.Prize6Num = proc.GetInteger("Num6");
				
				tData.Prize7ID = proc.GetInteger("ID7");				
				tData.Prize7Num = proc.GetInteger("Num7");
				mTopUpCumulativeDataList.Add(tData);				
			}
		}
		List<PublicClass.CumulativeData> tReturnDatas = new List<PublicClass.CumulativeData>();
		int tCount = mTopUpCumulativeDataList.Count;
		for(int i = 0 ; i < tCount ; i ++)
		{
			tReturnDatas.Add(mTopUpCumulativeDataList[i]);
		}
		return tReturnDatas;
	}
	
	// 获取属性
	public List<PublicClass.PublicRewardData> GetTopUpPublicRewardDataList( int index , List<string> goodslist )
	{
		// Unlike GetPublicRewardDataLists, this ignores the cached table and parses goodslist,
		// reading only its first seven entries as "id-num" strings. For "2001-3" the ID is 2001
		// and the count is 3, while "0-5" is skipped. An entry without a dash makes jc[1] throw,
		// and non-numeric parts make int.Parse throw.
		List<PublicClass.PublicRewardData> tDics = new List<PublicClass.PublicRewardData>();
		if(goodslist.Count>0)
		{
			string[] jc = goodslist[0].Split('-');
			if(int.Parse(jc[0])!=0)
			{
				PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
				tPublicRewardData = GetName(int.Parse(jc[0]), index, int.Parse(jc[1]));
				tDics.Add(tPublicRewardData);
			}
		}
		if(goodslist.Count>1)
		{
			string[] jc = goodslist[1].Split('-');
			if(int.Parse(jc[0])!=0)
			{
				PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
				tPublicRewardData = GetName(int.Parse(jc[0]), index, int.Parse(jc[1]));
				tDics.Add(tPublicRewardData);
			}
		}
		if(goodslist.Count>2)
		{
			string[] jc = goodslist[2].Split('-');
			if(int.Parse(jc[0])!=0)
			{
				PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
				tPublicRewardData = GetName(int.Parse(jc[0]), index, int.Parse(jc[1]));
				tDics.Add(tPublicRewardData);
			}
		}
		if(goodslist.Count>3)
		{
			string[] jc = goodslist[3].Split('-');
			if(int.Parse(jc[0])!=0)
			{
				PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
				tPublicRewardData = GetName(int.Parse(jc[0]), index, int.Parse(jc[1]));
				tDics.Add(tPublicRewardData);
			}
		}
		if(goodslist.Count>4)
		{
			string[] jc = goodslist[4].Split('-');
			if(int.Parse(jc[0])!=0)
			{
				PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
				tPublicRewardData = GetName(int.Parse(jc[0]), index, int.Parse(jc[1]));
				tDics.Add(tPublicRewardData);
			}
		}
		if(goodslist.Count>5)
		{
			string[] jc = goodslist[5].Split('-');
			if(int.Parse(jc[0])!=0)
			{
				PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
				tPublicRewardData = GetName(int.Parse(jc[0]), index, int.Parse(jc[1]));
				tDics.Add(tPublicRewardData);
			}
		}
		if(goodslist.Count>6)
		{
			string[] jc = goodslist[6].Split('-');
			if(int.Parse(jc[0])!=0)
			{
				PublicClass.PublicRewardData tPublicRewardData = new PublicClass.PublicRewardData();
				tPublicRewardData = GetName(int.Parse(jc[0]), index, int.Parse(jc[1]));
				tDics.Add(tPublicRewardData);
			}
		}
		return tDics;
	}
	
	public List<int> GetIntListTopUp( int index )
	{
		// Works like GetIntListCu, but over the top-up cache. GetTopUpCumulativeData must have run
		// and index must be in range.
		List<int> intList = new List<int>();
		if(mTopUpCumulativeDataList[index].Prize1ID!=0)
		{		
			intList.Add( mTopUpCumulativeDataList[index].Prize1ID );
		}
		
		if(mTopUpCumulativeDataList[index].Prize2ID!=0)
		{		
			intList.Add( mTopUpCumulativeDataList[index].Prize2ID );
		}
		
		if(mTopUpCumulativeDataList[index].Prize3ID!=0)
		{		
			intList.Add( mTopUpCumulativeDataList[index].Prize3ID );
		}
		
		if(mTopUpCumulativeDataList[index].Prize4ID!=0)
		{		
			intList.Add( mTopUpCumulativeDataList[index].Prize4ID );
		}
		
		if(mTopUpCumulativeDataList[index].Prize5ID!=0)
		{		
			intList.Add( mTopUpCumulativeDataList[index].Prize5ID );
		}
		
		if(mTopUpCumulativeDataList[index].Prize6ID!=0)
		{		
			intList.Add( mTopUpCumulativeDataList[index].Prize6ID );
		}
		
		if(mTopUpCumulativeDataList[index].Prize7ID!=0)
		{		
			intList.Add( mTopUpCumulativeDataList[index].Prize7ID );
		}
		
		return intList;
	}
	
	#endregion
	
	#region PrivateMethod
	private PublicClass.PublicRewardData GetName(int id,int index,int num)
	{		
		// The icon ImageId comes from the tips logic for every ID, whatever its type. Name and
		// Level are filled only for equipment, generals, props or treasure; for any other type
		// they stay as the new object set them.
		PublicClass.PublicRewardData mPublicRewardData = new PublicClass.PublicRewardData();
		PublicClass.TIPSTYPE type = HRLogicTips.GetInstance().GetTipsTypeforID(id);
		int mPropsImageId = HRLogicTips.GetInstance().GetPropsImageIDForID(id, MakeAssetType.PropIcon) ;
		mPublicRewardData.Num = num;
		mPublicRewardData.Id = id;
		mPublicRewardData.ImageId = mPropsImageId;

		if(type == PublicClass.TIPSTYPE.Equipment)
		{
			PublicClass.EquipmentData tEquipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
			mPublicRewardData.Name = tEquipData.EquipName;
			mPublicRewardData.Level = tEquipData.Quality;
		}
		else if(type == PublicClass.TIPSTYPE.Generals)
		{
			PublicClass.MilitaryGeneralData tGeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
			mPublicRewardData.Name = tGeneralData.Name;
			mPublicRewardData.Level = tGeneralData.Quality;
		}
		else if(type == PublicClass.TIPSTYPE.Props)
		{
			PublicClass.PropsData tPropsdata = HRXmlProps.GetInstance().GetPropsDataForID(id);
			mPublicRewardData.Name = tPropsdata.Name;
			mPublicRewardData.Level = tPropsdata.Quality;
		}
		else if(type == PublicClass.TIPSTYPE.Treasure)
		{
			PublicClass.EquipmentData tEquipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
			mPublicRewardData.Name = tEquipData.EquipName;
			mPublicRewardData.Level = tEquipData.Quality;
		}
		
		return mPublicRewardData;
	}
	
	#endregion
	#endregion
}
