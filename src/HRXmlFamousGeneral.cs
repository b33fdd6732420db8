using System.Collections;
using System.Collections.Generic;
using PublicClass;

/// <summary>
/// Famous generals' affection levels, the gifts that raise affection and the affection
/// milestones, read from SQLite on the first call of each getter.
/// </summary>
public class HRXmlFamousGeneral
{
	private static HRXmlFamousGeneral mInstance;

	// Rows of b_famous_general_tb in table order, with the property text of each level.
	private List<FamousGeneralXmlInfo> mFamousGeneralList = new List<FamousGeneralXmlInfo>();
	private List<string> mPropertyList = new List<string>();
	private Dictionary<int, BagData> mDicFamousGift = new Dictionary<int, BagData>();
	private List<AchievementXmlInfo> mAchievementXmlInfoList = new List<AchievementXmlInfo>();

	public static HRXmlFamousGeneral GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new HRXmlFamousGeneral();
		}
		return mInstance;
	}

	/// <summary>
	/// Yields once; the tables load on first call to their getter.
	/// </summary>
	public IEnumerator ReadXmlDataAsyncLoadingStart()
	{
		yield return 1;
	}

	public IEnumerator ReadXmlDataAsyncLoadingEnd()
	{
		yield return 1;
	}

	#region b_famous_general_tb
	private void AddSqlFamousGeneral()
	{
		if (mFamousGeneralList.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_famous_general_tb");
			while (query.Step())
			{
				FamousGeneralXmlInfo info = new FamousGeneralXmlInfo();
				info.GeneralID = query.GetInteger("GeneralID");
				info.Level = query.GetInteger("Level");
				info.CardImageID = query.GetInteger("ImageID");
				info.Quality = query.GetInteger("Quality");
				info.Exp = query.GetInteger("Exp");
				info.AtkAdd = query.GetInteger("AtkAdd");
				info.HPAdd = query.GetInteger("HPAdd");
				info.DefAdd = query.GetInteger("DefAdd");
				info.MagDefAdd = query.GetInteger("MagDefAdd");
				mFamousGeneralList.Add(info);
				mPropertyList.Add(query.GetString("Property"));
			}
		}
	}

	/// <summary>
	/// The row of a general at an affection level, or null.
	/// </summary>
	public FamousGeneralXmlInfo GetFamousGeneralXmlInfoByIDAndLevel(int generalId, int level)
	{
		AddSqlFamousGeneral();
		return mFamousGeneralList.Find(x => x.GeneralID == generalId && x.Level == level);
	}

	/// <summary>
	/// The property text of each affection level of a general, in table (level) order, so entry i is
	/// level i+1. The texts hold {0} and {1} for the colours the screen fills in.
	/// </summary>
	public List<string> GetPropertyByGeneralID(int generalId)
	{
		AddSqlFamousGeneral();
		List<string> list = new List<string>();
		for (int i = 0; i < mFamousGeneralList.Count; i++)
		{
			if (mFamousGeneralList[i].GeneralID == generalId)
			{
				list.Add(mPropertyList[i]);
			}
		}
		return list;
	}
	#endregion

	#region b_famous_gift_tb
	/// <summary>
	/// A gift by its goods id: GoodFeel is the affection it gives and GoodsText its name as shown in
	/// the messages. Null for goods that are no gift.
	/// </summary>
	public BagData GetDicFamousGiftByID(int goodsId)
	{
		if (mDicFamousGift.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_famous_gift_tb");
			while (query.Step())
			{
				BagData data = new BagData();
				data.GoodsId = query.GetInteger("ItemID");
				data.GoodFeel = query.GetInteger("GoodFeel");
				data.GoodsText = query.GetString("Text");
				mDicFamousGift[data.GoodsId] = data;
			}
		}
		BagData result = null;
		mDicFamousGift.TryGetValue(goodsId, out result);
		return result;
	}
	#endregion

	#region b_famous_achievement_tb
	/// <summary>
	/// The affection milestones in table order.
	/// </summary>
	public List<AchievementXmlInfo> GetAchievementXmlInfoList
	{
		get
		{
			if (mAchievementXmlInfoList.Count <= 0)
			{
				SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_famous_achievement_tb");
				while (query.Step())
				{
					AchievementXmlInfo info = new AchievementXmlInfo();
					info.Name = query.GetString("Name");
					info.Condition = query.GetInteger("Condition");
					info.Reward = query.GetInteger("Reward");
					mAchievementXmlInfoList.Add(info);
				}
			}
			return mAchievementXmlInfoList;
		}
	}
	#endregion
}
