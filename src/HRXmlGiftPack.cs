using System.Collections;
using System.Collections.Generic;
using PublicClass;

/// <summary>
/// Level gifts, daily login gifts and the waits of the online gifts, read from SQLite on the first
/// call of each getter.
/// </summary>
public class HRXmlGiftPack
{
	private static HRXmlGiftPack mInstance;

	private Dictionary<int, GiftRankData> mDicLevelGift = new Dictionary<int, GiftRankData>();
	private Dictionary<int, GiftRankData> mDicDayGift = new Dictionary<int, GiftRankData>();
	private Dictionary<int, GiftRankData> mDicOnlineGift = new Dictionary<int, GiftRankData>();

	public static HRXmlGiftPack GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new HRXmlGiftPack();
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

	/// <summary>
	/// The gift of a role level, or null.
	/// </summary>
	public GiftRankData GetGiftPackDataforLevels(int level)
	{
		if (mDicLevelGift.Count <= 0)
		{
			ReadGifts("b_gift_level_tb", "Level", mDicLevelGift);
		}
		GiftRankData data = null;
		mDicLevelGift.TryGetValue(level, out data);
		return data;
	}

	/// <summary>
	/// The gift of a login day (1 = first day), or null.
	/// </summary>
	public GiftRankData GetGiftPackDataforDays(int day)
	{
		if (mDicDayGift.Count <= 0)
		{
			ReadGifts("b_gift_login_tb", "Day", mDicDayGift);
		}
		GiftRankData data = null;
		mDicDayGift.TryGetValue(day, out data);
		return data;
	}

	/// <summary>
	/// The online gift with this number (1 = first); Time is the wait in seconds before it opens.
	/// </summary>
	public GiftRankData GetRwardDataeDicnums(int nums)
	{
		if (mDicOnlineGift.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_gift_online_tb");
			while (query.Step())
			{
				GiftRankData data = new GiftRankData();
				data.Nums = query.GetInteger("Num");
				data.Time = query.GetInteger("Time");
				mDicOnlineGift[data.Nums] = data;
			}
		}
		GiftRankData result = null;
		mDicOnlineGift.TryGetValue(nums, out result);
		return result;
	}

	// Rows keyed by the given column, each with up to three goods (ID1/Numb1 ...; id 0 = none).
	private void ReadGifts(string table, string keyColumn, Dictionary<int, GiftRankData> dic)
	{
		SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery(table);
		while (query.Step())
		{
			GiftRankData data = new GiftRankData();
			int key = query.GetInteger(keyColumn);
			if (keyColumn == "Level")
			{
				data.Levels = key;
			}
			else
			{
				data.Days = key;
			}
			for (int i = 1; i <= 3; i++)
			{
				GiftPackData goods = new GiftPackData();
				goods.GoodsId = query.GetInteger("ID" + i);
				goods.GoodsNum = query.GetInteger("Numb" + i);
				if (goods.GoodsId != 0)
				{
					data.GiftList.Add(goods);
				}
			}
			dic[key] = data;
		}
	}
}
