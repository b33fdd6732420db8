using System.Collections;
using System.Collections.Generic;
using PublicClass;
using UnityEngine;

/// <summary>
/// The campaign tables: normal duplicates (chapters) with their passes, monster waves and star
/// chests, elite duplicates, activity duplicates and the money tree. Each group of tables is read
/// from SQLite on the first call of a getter that needs it.
/// Ids: normal duplicates 87000 up, their passes 80001 up (numbered on across duplicates, so the
/// pass after the last of one duplicate is the first of the next), elites 88000 up, activities
/// 89000 up.
/// </summary>
public class HRXmlDuplicate
{
	private static HRXmlDuplicate mInstance;

	// b_duplicate_tb
	private Dictionary<int, DuplicateCommonUnlockInfo> mDicCommonUnlock = new Dictionary<int, DuplicateCommonUnlockInfo>();
	private List<DuplicatePassDataEdit> mListCommonEdit = new List<DuplicatePassDataEdit>();
	// b_duplicate_pass_tb
	private Dictionary<int, DuplicatePassData> mDicPassData = new Dictionary<int, DuplicatePassData>();
	// b_duplicate_location_tb, by id and by pass id * 10 + difficulty (waves in table order)
	private Dictionary<int, DuplicatePassLocationData> mDicLocation = new Dictionary<int, DuplicatePassLocationData>();
	private Dictionary<int, List<DuplicatePassLocationData>> mDicLocationWaves = new Dictionary<int, List<DuplicatePassLocationData>>();
	// b_duplicate_reward_tb
	private Dictionary<int, List<DuplicateReward>> mDicReward = new Dictionary<int, List<DuplicateReward>>();
	// b_duplicate_elite_tb
	private Dictionary<int, DuplicateEliteUnlockInfo> mDicEliteUnlock = new Dictionary<int, DuplicateEliteUnlockInfo>();
	private Dictionary<int, DuplicatePassDataEdit> mDicEliteEdit = new Dictionary<int, DuplicatePassDataEdit>();
	private Dictionary<int, DuplicateEliteReward> mDicEliteReward = new Dictionary<int, DuplicateEliteReward>();
	// b_duplicate_elite_location_tb
	private Dictionary<int, ElitesDuplicateLocationData> mDicEliteLocation = new Dictionary<int, ElitesDuplicateLocationData>();
	private Dictionary<int, List<int>> mDicEliteLocationIds = new Dictionary<int, List<int>>();
	// b_duplicate_activity_tb / b_duplicate_activity_monster_tb
	private Dictionary<int, ActivitesDuplicateData> mDicActivity = new Dictionary<int, ActivitesDuplicateData>();
	private Dictionary<int, ActivitesDuplicateData.MonsterInfo> mDicActivityMonster = new Dictionary<int, ActivitesDuplicateData.MonsterInfo>();
	// b_duplicate_moneytree_tb: damage threshold -> gold
	private Dictionary<int, int> mMoneyRewardDic = new Dictionary<int, int>();

	public static HRXmlDuplicate GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new HRXmlDuplicate();
		}
		return mInstance;
	}

	/// <summary>
	/// Yields once; the tables load on first call to their getters.
	/// </summary>
	public IEnumerator ReadXmlDataAsyncLoadingStart()
	{
		yield return 1;
	}

	public IEnumerator ReadXmlDataAsyncLoadingEnd()
	{
		yield return 1;
	}

	#region 普通副本
	private void AddSqlCommon()
	{
		if (mDicCommonUnlock.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_duplicate_tb");
			while (query.Step())
			{
				DuplicateCommonUnlockInfo info = new DuplicateCommonUnlockInfo();
				info.Id = query.GetInteger("ID");
				info.Name = query.GetString("Name");
				info.Difficulty = query.GetInteger("Difficulty");
				mDicCommonUnlock[info.Id] = info;
				DuplicatePassDataEdit edit = new DuplicatePassDataEdit();
				edit.Id = info.Id;
				edit.SceneId = query.GetInteger("SceneID");
				edit.Coordinate = new Vector2(query.GetInteger("X"), query.GetInteger("Y"));
				mListCommonEdit.Add(edit);
			}
		}
	}

	/// <summary>
	/// Name and highest difficulty (stars per pass) of a normal duplicate, or null.
	/// </summary>
	public DuplicateCommonUnlockInfo GetDuplicateCommonUnlockInfoByDuplicateId(int duplicateId)
	{
		AddSqlCommon();
		DuplicateCommonUnlockInfo info = null;
		mDicCommonUnlock.TryGetValue(duplicateId, out info);
		return info;
	}

	/// <summary>
	/// The map a duplicate is drawn on, or 0.
	/// </summary>
	public int GetSceneIdByDuplicateId(int duplicateId)
	{
		AddSqlCommon();
		DuplicatePassDataEdit edit = mListCommonEdit.Find(x => x.Id == duplicateId);
		return edit != null ? edit.SceneId : 0;
	}

	/// <summary>
	/// A duplicate's place on a map, or null when it is not on that map.
	/// </summary>
	public DuplicatePassDataEdit GetDuplicatePassDataBySceneAndId(int sceneId, int duplicateId)
	{
		AddSqlCommon();
		return mListCommonEdit.Find(x => x.SceneId == sceneId && x.Id == duplicateId);
	}

	public List<DuplicatePassDataEdit> GetDuplicatePassDataListBySceneId(int sceneId)
	{
		AddSqlCommon();
		return mListCommonEdit.FindAll(x => x.SceneId == sceneId);
	}

	/// <summary>
	/// The stars a duplicate can give: its passes times its difficulty.
	/// </summary>
	public int GetDuplicateAllStarByDuplicateId(int duplicateId)
	{
		DuplicateCommonUnlockInfo info = GetDuplicateCommonUnlockInfoByDuplicateId(duplicateId);
		return info != null ? GetListPassDataByDuplicateId(duplicateId).Count * info.Difficulty : 0;
	}

	/// <summary>
	/// The three star chests of a duplicate in table order (fewest stars first).
	/// </summary>
	public List<DuplicateReward> GetListDuplicateRewardById(int duplicateId)
	{
		if (mDicReward.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_duplicate_reward_tb");
			while (query.Step())
			{
				int id = query.GetInteger("DuplicateID");
				DuplicateReward reward = new DuplicateReward();
				reward.Star = query.GetInteger("Star");
				reward.Silver = query.GetInteger("Silver");
				reward.Gold = query.GetInteger("Gold");
				for (int i = 1; i <= 2; i++)
				{
					int goodsId = query.GetInteger("ItemID" + i);
					if (goodsId != 0)
					{
						reward.DicGoods[goodsId] = query.GetInteger("Numb" + i);
					}
				}
				if (!mDicReward.ContainsKey(id))
				{
					mDicReward.Add(id, new List<DuplicateReward>());
				}
				mDicReward[id].Add(reward);
			}
		}
		List<DuplicateReward> list = null;
		mDicReward.TryGetValue(duplicateId, out list);
		return list != null ? list : new List<DuplicateReward>();
	}
	#endregion

	#region 普通副本关卡
	private void AddSqlPassData()
	{
		if (mDicPassData.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_duplicate_pass_tb");
			while (query.Step())
			{
				DuplicatePassData data = new DuplicatePassData();
				data.PassId = query.GetInteger("PassID");
				data.DuplicateId = query.GetInteger("DuplicateID");
				data.Location = query.GetInteger("Location");
				data.Consume = query.GetInteger("Consume");
				data.Time = query.GetInteger("Time");
				data.SweepTime = query.GetInteger("SweepTime");
				// Goods: the ids the pass can drop, separated by ','.
				foreach (string goods in query.GetString("Goods").Split(','))
				{
					int goodsId = 0;
					if (int.TryParse(goods, out goodsId))
					{
						data.ListGoods.Add(goodsId);
					}
				}
				mDicPassData[data.PassId] = data;
			}
		}
	}

	/// <summary>
	/// A pass by its id, or null.
	/// </summary>
	public DuplicatePassData GetDuplicatePassDataByPassId(int passId)
	{
		AddSqlPassData();
		DuplicatePassData data = null;
		mDicPassData.TryGetValue(passId, out data);
		return data;
	}

	/// <summary>
	/// The pass ids of a duplicate, lowest first.
	/// </summary>
	public List<int> GetListPassDataByDuplicateId(int duplicateId)
	{
		AddSqlPassData();
		List<int> list = new List<int>();
		foreach (DuplicatePassData data in mDicPassData.Values)
		{
			if (data.DuplicateId == duplicateId)
			{
				list.Add(data.PassId);
			}
		}
		list.Sort();
		return list;
	}

	/// <summary>
	/// The last pass of a duplicate, or 0.
	/// </summary>
	public int GetMaxPassDataIdByDuplicateId(int duplicateId)
	{
		List<int> list = GetListPassDataByDuplicateId(duplicateId);
		return list.Count > 0 ? list[list.Count - 1] : 0;
	}

	/// <summary>
	/// The duplicates with a pass that drops these goods, each once, in pass order.
	/// </summary>
	public List<int> GetListDuplicateIdByPropsId(int propsId)
	{
		AddSqlPassData();
		List<int> list = new List<int>();
		foreach (DuplicatePassData data in mDicPassData.Values)
		{
			if (data.ListGoods.Contains(propsId) && !list.Contains(data.DuplicateId))
			{
				list.Add(data.DuplicateId);
			}
		}
		return list;
	}

	private void AddSqlLocation()
	{
		if (mDicLocation.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_duplicate_location_tb");
			while (query.Step())
			{
				DuplicatePassLocationData data = new DuplicatePassLocationData();
				data.Id = query.GetInteger("ID");
				data.WaveNum = query.GetInteger("WaveNum");
				data.Name = query.GetString("Name");
				data.IconId = query.GetInteger("IconID");
				data.OutType = query.GetInteger("OutType");
				data.Location1 = query.GetInteger("Location1");
				data.Location2 = query.GetInteger("Location2");
				data.Location3 = query.GetInteger("Location3");
				data.Location4 = query.GetInteger("Location4");
				data.Location5 = query.GetInteger("Location5");
				data.Location6 = query.GetInteger("Location6");
				data.IsBigL1 = query.GetInteger("IsBigL1");
				data.IsBigL2 = query.GetInteger("IsBigL2");
				data.IsBigL3 = query.GetInteger("IsBigL3");
				data.IsBigL4 = query.GetInteger("IsBigL4");
				data.IsBigL5 = query.GetInteger("IsBigL5");
				data.IsBigL6 = query.GetInteger("IsBigL6");
				mDicLocation[data.Id] = data;
				int key = query.GetInteger("PassID") * 10 + query.GetInteger("Difficulty");
				if (!mDicLocationWaves.ContainsKey(key))
				{
					mDicLocationWaves.Add(key, new List<DuplicatePassLocationData>());
				}
				mDicLocationWaves[key].Add(data);
			}
		}
	}

	/// <summary>
	/// One wave of a pass by the wave's id, or null.
	/// </summary>
	public DuplicatePassLocationData GetDuplicatePassLocationDataById(int id)
	{
		AddSqlLocation();
		DuplicatePassLocationData data = null;
		mDicLocation.TryGetValue(id, out data);
		return data;
	}

	/// <summary>
	/// The waves of a pass at a difficulty, in table (wave) order; empty when there are none.
	/// </summary>
	public List<DuplicatePassLocationData> GetListDuplicatePassLocationDataWaveNum(int passId, int difficulty)
	{
		AddSqlLocation();
		List<DuplicatePassLocationData> list = null;
		mDicLocationWaves.TryGetValue(passId * 10 + difficulty, out list);
		return list != null ? new List<DuplicatePassLocationData>(list) : new List<DuplicatePassLocationData>();
	}

	public DuplicatePassLocationData GetDuplicatePassLocationDataByPassIdAndDifficultyIdAndWaveNum(int passId, int difficulty, int waveNum)
	{
		return GetListDuplicatePassLocationDataWaveNum(passId, difficulty).Find(x => x.WaveNum == waveNum);
	}
	#endregion

	#region 精英副本
	private void AddSqlElite()
	{
		if (mDicEliteUnlock.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_duplicate_elite_tb");
			while (query.Step())
			{
				DuplicateEliteUnlockInfo info = new DuplicateEliteUnlockInfo();
				info.Id = query.GetInteger("ID");
				info.Name = query.GetString("Name");
				info.UnlockDuplicateId = query.GetInteger("UnlockDuplicateID");
				info.UnlockDuplicateEliteId = query.GetInteger("UnlockEliteID");
				mDicEliteUnlock[info.Id] = info;
				DuplicatePassDataEdit edit = new DuplicatePassDataEdit();
				edit.Id = info.Id;
				edit.SceneId = query.GetInteger("SceneID");
				edit.Coordinate = new Vector2(query.GetInteger("X"), query.GetInteger("Y"));
				mDicEliteEdit[info.Id] = edit;
				DuplicateEliteReward reward = new DuplicateEliteReward();
				reward.Silver = query.GetInteger("Silver");
				reward.Soul = query.GetInteger("Soul");
				foreach (string goods in query.GetString("Goods").Split(','))
				{
					int goodsId = 0;
					if (int.TryParse(goods, out goodsId))
					{
						reward.ListGoods.Add(goodsId);
					}
				}
				mDicEliteReward[info.Id] = reward;
			}
		}
	}

	/// <summary>
	/// An elite with the normal duplicate and the elite that open it, or null.
	/// </summary>
	public DuplicateEliteUnlockInfo GetDuplicateEliteUnlockInfoById(int eliteId)
	{
		AddSqlElite();
		DuplicateEliteUnlockInfo info = null;
		mDicEliteUnlock.TryGetValue(eliteId, out info);
		return info;
	}

	/// <summary>
	/// An elite's place on its map, or null.
	/// </summary>
	public DuplicatePassDataEdit GetDuplicateEliteEditorByDunID(int eliteId)
	{
		AddSqlElite();
		DuplicatePassDataEdit edit = null;
		mDicEliteEdit.TryGetValue(eliteId, out edit);
		return edit;
	}

	/// <summary>
	/// Silver, souls and goods of an elite, or null.
	/// </summary>
	public DuplicateEliteReward GetDuplicateEliteRewardById(int eliteId)
	{
		AddSqlElite();
		DuplicateEliteReward reward = null;
		mDicEliteReward.TryGetValue(eliteId, out reward);
		return reward;
	}

	private void AddSqlEliteLocation()
	{
		if (mDicEliteLocation.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_duplicate_elite_location_tb");
			while (query.Step())
			{
				ElitesDuplicateLocationData data = new ElitesDuplicateLocationData();
				int id = query.GetInteger("ID");
				int eliteId = query.GetInteger("EliteID");
				data.WaveNum = query.GetInteger("WaveNum");
				data.Name = query.GetString("Name");
				data.Location1 = query.GetInteger("Location1");
				data.Location2 = query.GetInteger("Location2");
				data.Location3 = query.GetInteger("Location3");
				data.Location4 = query.GetInteger("Location4");
				data.Location5 = query.GetInteger("Location5");
				data.Location6 = query.GetInteger("Location6");
				data.IsBigL1 = query.GetInteger("IsBigL1");
				data.IsBigL2 = query.GetInteger("IsBigL2");
				data.IsBigL3 = query.GetInteger("IsBigL3");
				data.IsBigL4 = query.GetInteger("IsBigL4");
				data.IsBigL5 = query.GetInteger("IsBigL5");
				data.IsBigL6 = query.GetInteger("IsBigL6");
				mDicEliteLocation[id] = data;
				if (!mDicEliteLocationIds.ContainsKey(eliteId))
				{
					mDicEliteLocationIds.Add(eliteId, new List<int>());
				}
				mDicEliteLocationIds[eliteId].Add(id);
			}
		}
	}

	/// <summary>
	/// The wave ids of an elite in table (wave) order.
	/// </summary>
	public List<int> GetListElitesDuplicateLocationId(int eliteId)
	{
		AddSqlEliteLocation();
		List<int> list = null;
		mDicEliteLocationIds.TryGetValue(eliteId, out list);
		return list != null ? new List<int>(list) : new List<int>();
	}

	public ElitesDuplicateLocationData GetElitesDuplicateLocationDataById(int id)
	{
		AddSqlEliteLocation();
		ElitesDuplicateLocationData data = null;
		mDicEliteLocation.TryGetValue(id, out data);
		return data;
	}
	#endregion

	#region 活动副本
	private void AddSqlActivity()
	{
		if (mDicActivity.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_duplicate_activity_tb");
			while (query.Step())
			{
				ActivitesDuplicateData data = new ActivitesDuplicateData();
				data.Id = query.GetInteger("ID");
				data.Name = query.GetString("Name");
				data.ImageID = query.GetInteger("ImageID");
				// 0: open, 1: closed.
				data.flag = query.GetInteger("Flag");
				mDicActivity[data.Id] = data;
			}
			query = GTXml.GetInstance().GetSQLiteQuery("b_duplicate_activity_monster_tb");
			while (query.Step())
			{
				ActivitesDuplicateData.MonsterInfo info = new ActivitesDuplicateData.MonsterInfo();
				info.Id = query.GetInteger("ID");
				info.WaveNumber = query.GetInteger("WaveNumber");
				info.Location1 = query.GetInteger("Location1");
				info.Location2 = query.GetInteger("Location2");
				info.Location3 = query.GetInteger("Location3");
				info.Location4 = query.GetInteger("Location4");
				info.Location5 = query.GetInteger("Location5");
				info.Location6 = query.GetInteger("Location6");
				mDicActivityMonster[info.Id] = info;
				ActivitesDuplicateData data = null;
				if (mDicActivity.TryGetValue(query.GetInteger("ActivityID"), out data))
				{
					data.ListMonsterInfo.Add(info);
				}
			}
		}
	}

	/// <summary>
	/// An activity duplicate with its waves in ListMonsterInfo, or null.
	/// </summary>
	public ActivitesDuplicateData GetActivitesDuplicateDataByID(int id)
	{
		AddSqlActivity();
		ActivitesDuplicateData data = null;
		mDicActivity.TryGetValue(id, out data);
		return data;
	}

	/// <summary>
	/// One wave of an activity duplicate by the wave's id, or null.
	/// </summary>
	public ActivitesDuplicateData.MonsterInfo GetActivitesDuplicateDataMonsterInfoByID(int id)
	{
		AddSqlActivity();
		ActivitesDuplicateData.MonsterInfo info = null;
		mDicActivityMonster.TryGetValue(id, out info);
		return info;
	}
	#endregion

	#region 摇钱树
	/// <summary>
	/// Damage threshold -> gold given once the damage reaches it.
	/// </summary>
	public Dictionary<int, int> GetmMoneyRewardDic()
	{
		if (mMoneyRewardDic.Count <= 0)
		{
			SQLiteQuery query = GTXml.GetInstance().GetSQLiteQuery("b_duplicate_moneytree_tb");
			while (query.Step())
			{
				mMoneyRewardDic[query.GetInteger("Hurt")] = query.GetInteger("Gold");
			}
		}
		return mMoneyRewardDic;
	}

	/// <summary>
	/// The damage thresholds in table order.
	/// </summary>
	public List<int> GetListMoneyHurts()
	{
		return new List<int>(GetmMoneyRewardDic().Keys);
	}

	/// <summary>
	/// The gold of a damage threshold, or 0.
	/// </summary>
	public int GetMoneyAwardByHurt(int hurt)
	{
		int gold = 0;
		GetmMoneyRewardDic().TryGetValue(hurt, out gold);
		return gold;
	}
	#endregion
}
