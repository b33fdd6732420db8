using System.Collections;
using System.Collections.Generic;
using PublicClass;

/// <summary>
/// VIP levels and their privilege texts, the first-recharge gift, local pushes, the dig-treasure
/// preview and the corps duplicates. Each table is read from SQLite on the first call of its getter.
/// </summary>
public class HRXmlVip
{
	private static HRXmlVip mInstance;

	private List<VipDic> mVipDic = new List<VipDic>();
	private List<VipDic> mRechargeLable = new List<VipDic>();
	private List<GiftPackData> mListData = new List<GiftPackData>();
	private Dictionary<int, LocalPushData> mDicLocalPushData = new Dictionary<int, LocalPushData>();
	private List<IndianaDataTen> mGiftLookList = new List<IndianaDataTen>();
	private Dictionary<int, ArmyCorpDuplicateData> mDicArmyCorpDuplicate = new Dictionary<int, ArmyCorpDuplicateData>();
	private Dictionary<int, ArmyCorpDuplicateData> mDicArmyCorpMonster = new Dictionary<int, ArmyCorpDuplicateData>();
	private List<ArmyCorpDuplicateData> mArmyCorpReward = new List<ArmyCorpDuplicateData>();

	public static HRXmlVip GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new HRXmlVip();
		}
		return mInstance;
	}

	/// <summary>
	/// Yields once; the tables load on first call to their getter.
	/// </summary>
	public IEnumerator ReadXmlDataAsyncLoadingEnd()
	{
		yield return 1;
	}

	#region b_vip_tb / b_vip_privilege_tb
	/// <summary>
	/// One entry per level from 1 up: LevelsExp is the recharge needed to reach LevelsNum, so entry
	/// i is the target of a player at level i.
	/// </summary>
	public List<VipDic> GetVipDic()
	{
		if (mVipDic.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_vip_tb");
			while (query.Step())
			{
				VipDic data = new VipDic();
				data.LevelsNum = query.GetInteger("Level");
				data.LevelsExp = query.GetInteger("Exp");
				mVipDic.Add(data);
			}
		}
		return mVipDic;
	}

	/// <summary>
	/// The privilege lines of each level from 0 up, one entry per level in table order, so entry i
	/// is level i. Rows of one level are consecutive in the table.
	/// </summary>
	public List<VipDic> GetReachargeLable()
	{
		if (mRechargeLable.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_vip_privilege_tb");
			while (query.Step())
			{
				int level = query.GetInteger("Level");
				if (mRechargeLable.Count == 0 || mRechargeLable[mRechargeLable.Count - 1].LevelsNum != level)
				{
					VipDic data = new VipDic();
					data.LevelsNum = level;
					mRechargeLable.Add(data);
				}
				mRechargeLable[mRechargeLable.Count - 1].Vipdic.Add(query.GetString("Content"));
			}
		}
		return mRechargeLable;
	}
	#endregion

	#region b_vip_firstgift_tb
	/// <summary>
	/// The first-recharge gift, in table order.
	/// </summary>
	public List<GiftPackData> GetListData()
	{
		if (mListData.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_vip_firstgift_tb");
			while (query.Step())
			{
				GiftPackData data = new GiftPackData();
				data.GoodsId = query.GetInteger("ID");
				data.GoodsNum = query.GetInteger("Num");
				mListData.Add(data);
			}
		}
		return mListData;
	}
	#endregion

	#region b_local_push_tb
	public Dictionary<int, LocalPushData> GetDicLocalPushData()
	{
		if (mDicLocalPushData.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_local_push_tb");
			while (query.Step())
			{
				LocalPushData data = new LocalPushData();
				data.Minutes = query.GetInteger("Minutes");
				data.Hour = query.GetInteger("Hour");
				data.Day = query.GetInteger("Day");
				data.Month = query.GetInteger("Month");
				data.Year = query.GetInteger("Year");
				data.Content = query.GetString("Content");
				data.State = query.GetInteger("State");
				mDicLocalPushData[query.GetInteger("ID")] = data;
			}
		}
		return mDicLocalPushData;
	}
	#endregion

	#region b_vip_giftlook_tb
	/// <summary>
	/// The goods the dig-treasure preview always lists besides those the server sends.
	/// </summary>
	public List<IndianaDataTen> GetGiftLookdataList()
	{
		if (mGiftLookList.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_vip_giftlook_tb");
			while (query.Step())
			{
				IndianaDataTen data = new IndianaDataTen();
				data.Propsid = query.GetInteger("PropsID");
				data.PropsNum = query.GetInteger("Num");
				data.PropsName = query.GetString("Name");
				data.Iconid = query.GetInteger("IconID");
				mGiftLookList.Add(data);
			}
		}
		return mGiftLookList;
	}
	#endregion

	#region b_army_duplicate_tb / b_army_duplicate_monster_tb / b_army_duplicate_reward_tb
	/// <summary>
	/// The corps duplicate by its id, or null. RankMonster holds the boss's HP here.
	/// </summary>
	public ArmyCorpDuplicateData GetArmyCorpDuplicatedataForid(int id)
	{
		if (mDicArmyCorpDuplicate.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_army_duplicate_tb");
			while (query.Step())
			{
				ArmyCorpDuplicateData data = new ArmyCorpDuplicateData();
				data.CopyId = query.GetInteger("ID");
				data.CopyName = query.GetString("Name");
				data.CopyOpen1 = query.GetString("Open1");
				data.CopyOpen2 = query.GetString("Open2");
				data.IconName = query.GetString("IconName");
				data.Iconid = query.GetInteger("IconID");
				data.Siver = query.GetInteger("Silver");
				data.AllRankNum = query.GetInteger("PeopleNum");
				data.RankMonster = query.GetInteger("BossHP");
				mDicArmyCorpDuplicate[data.CopyId] = data;
			}
		}
		ArmyCorpDuplicateData result = null;
		mDicArmyCorpDuplicate.TryGetValue(id, out result);
		return result;
	}

	/// <summary>
	/// The corps duplicate monster shown for a combat card id, or null when the card is not one:
	/// RankMonster is its monster id and Iconid its icon.
	/// </summary>
	public ArmyCorpDuplicateData GetArmyCorpDuplicatedataMonsterForid(int id)
	{
		if (mDicArmyCorpMonster.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_army_duplicate_monster_tb");
			while (query.Step())
			{
				ArmyCorpDuplicateData data = new ArmyCorpDuplicateData();
				data.RankMonster = query.GetInteger("MonsterID");
				data.Iconid = query.GetInteger("IconID");
				mDicArmyCorpMonster[query.GetInteger("ID")] = data;
			}
		}
		ArmyCorpDuplicateData result = null;
		mDicArmyCorpMonster.TryGetValue(id, out result);
		return result;
	}

	/// <summary>
	/// The goods a corps duplicate can give, one entry per goods id in proprsID.
	/// </summary>
	public List<ArmyCorpDuplicateData> GetReward(int copyId)
	{
		if (mArmyCorpReward.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_army_duplicate_reward_tb");
			while (query.Step())
			{
				ArmyCorpDuplicateData data = new ArmyCorpDuplicateData();
				data.CopyId = query.GetInteger("CopyID");
				data.proprsID = query.GetInteger("PropsID");
				mArmyCorpReward.Add(data);
			}
		}
		return mArmyCorpReward.FindAll(x => x.CopyId == copyId);
	}
	#endregion
}
