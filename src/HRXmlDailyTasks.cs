using System.Collections;
using System.Collections.Generic;
using PublicClass;

/// <summary>
/// The daily tasks and the rewards of the activity tiers (30, 60, 100 points), read from SQLite.
/// </summary>
public class HRXmlDailyTasks
{
	private static HRXmlDailyTasks mInstance;

	private Dictionary<int, DailyTasks> mDicIntegrationReward = new Dictionary<int, DailyTasks>();

	public static HRXmlDailyTasks GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new HRXmlDailyTasks();
		}
		return mInstance;
	}

	/// <summary>
	/// Yields once; the tables are read when their getters are called.
	/// </summary>
	public IEnumerator ReadXmlDataAsyncLoadingStart()
	{
		yield return 1;
	}

	public IEnumerator ReadXmlDataAsyncLoadingEnd()
	{
		yield return 1;
	}

	/// <summary>
	/// Every task of b_daily_tasks_tb, as new objects on each call: the caller stores them and sets
	/// the progress the server reports, so no progress carries over from an earlier call.
	/// </summary>
	public List<DailyTasks> GetDaliyTask()
	{
		List<DailyTasks> list = new List<DailyTasks>();
		SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_daily_tasks_tb");
		while (query.Step())
		{
			DailyTasks task = new DailyTasks();
			task.DailyTasksId = query.GetInteger("ID");
			task.TaskTitle = query.GetString("Title");
			task.TaskTypes = query.GetString("Types");
			task.Integration = query.GetInteger("Integration");
			task.Spriteid = query.GetInteger("IconID");
			list.Add(task);
		}
		return list;
	}

	/// <summary>
	/// The reward of an activity tier, its goods in DailyTasksGiftList in table order; null for a
	/// value that is no tier.
	/// </summary>
	public DailyTasks GetDicDaliyTaskDataforIntegration(int integration)
	{
		if (mDicIntegrationReward.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_daily_tasks_reward_tb");
			while (query.Step())
			{
				int key = query.GetInteger("Integration");
				DailyTasks tier = null;
				if (!mDicIntegrationReward.TryGetValue(key, out tier))
				{
					tier = new DailyTasks();
					tier.Integration = key;
					mDicIntegrationReward.Add(key, tier);
				}
				DailyTasks.DailyTasksGift gift = new DailyTasks.DailyTasksGift();
				gift.Goodsid = query.GetInteger("ItemID");
				gift.GoodsName = query.GetString("Name");
				gift.GoodsNum = query.GetInteger("Num");
				tier.DailyTasksGiftList.Add(gift);
			}
		}
		DailyTasks result = null;
		mDicIntegrationReward.TryGetValue(integration, out result);
		return result;
	}
}
