/*
 * Data holders for the Duplicate records: unlock info, pass progress, monster location layouts,
 * rewards and ranking rows. DuplicatePassDataEdit stores a UnityEngine Vector2 coordinate, which
 * is why that namespace is imported. Only DuplicateCommonServer offers a copy method. The other
 * classes are plain records whose collections are created in their constructors.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PublicClass
{
	public class ActivitesDuplicateData
	{
		public int ChallengingTimes;
		public int Consume;
		public string Directions;
		public int Id;
		public int ImageID;
		public int LeaveNum;
		public List<MonsterInfo> ListMonsterInfo;
		public string Name;
		public string UnlockDes;
		public int flag;

		/// <summary>
		/// Each monster entry has six location slots, Location1 to Location6, plus the wave number
		/// it belongs to.
		/// </summary>
		public class MonsterInfo
		{
			public int Id;
			public int Location1;
			public int Location2;
			public int Location3;
			public int Location4;
			public int Location5;
			public int Location6;
			public int WaveNumber;
		}

		public ActivitesDuplicateData()
		{
			ListMonsterInfo = new List<MonsterInfo>();
		}
	}

	public class ArmyCorpDuplicateData
	{
		public int AllRankNum;
		public int ArmyId;
		public int CombatNum;
		public int CopyId;
		public string CopyName;
		public string CopyOpen1;
		public string CopyOpen2;
		public int CopyOpen3;
		public string IconName;
		public int Iconid;
		public int Isleader;
		public int Oldid;
		public string RankCreatName;
		public string RankDuplicaName;
		public int RankMonster;
		public string RankName;
		public int RankNum;
		public string RankTime;
		public int Rankid;
		public long RoleCreatID;
		public long RoleID;
		public int RoleLevel;
		public int Sex;
		public int Siver;
		public int Stars;
		public int State;
		public int TeamId;
		public int TeamNum;
		public int proprsID;
	}

	public class DuplicateChartsData
	{
		public int CurrentDuplicateId;
		public int Gender;
		public long Id;
		public int Ranking;
		public int lv;
		public string name;
		public int progressNum;
	}

	public class DuplicateCommonServer
	{
		public int Id;
		public List<PassData> ListPassData;
		public int UnLockFlag;

		public class PassData
		{
			public int CDNum;
			public int ChallengesNum;
			public int Id;
			public int StarNum;
		}

		public DuplicateCommonServer()
		{
			ListPassData = new List<PassData>();
		}

		/// <summary>Copies the stage list and its entries, so the copy can be changed freely.</summary>
		public DuplicateCommonServer Clone()
		{
			// MemberwiseClone copies Id and UnLockFlag but would leave the list shared, so the
			// next line replaces it with a fresh list.
			DuplicateCommonServer copy = (DuplicateCommonServer)MemberwiseClone();
			copy.ListPassData = new List<PassData>();
			// Each PassData is rebuilt with all four of its fields, so a field added to PassData
			// must be added here too or the copy will lose it. ListPassData must not be null, or
			// the foreach throws.
			foreach (PassData pass in ListPassData)
			{
				copy.ListPassData.Add(new PassData { Id = pass.Id, StarNum = pass.StarNum, CDNum = pass.CDNum, ChallengesNum = pass.ChallengesNum });
			}
			return copy;
		}
	}

	public class DuplicateCommonUnlockInfo
	{
		public int Difficulty;
		public int Id;
		public string Name;
	}

	public class DuplicateEliteReward
	{
		public List<int> ListGoods;
		public int Silver;
		public int Soul;

		public DuplicateEliteReward()
		{
			ListGoods = new List<int>();
		}
	}

	public class DuplicateEliteUnlockInfo
	{
		public int Id;
		public string Name;
		public int UnlockDuplicateEliteId;
		public int UnlockDuplicateId;
	}

	public class DuplicateLienSettledAward
	{
		/// <summary>
		/// Both award maps start empty. Dictionary.Add throws on a repeated key, so merging the
		/// same id twice needs the indexer or a summed value.
		/// </summary>
		public Dictionary<int, int> DicCards;
		public Dictionary<int, int> DicGoods;
		public int Exp;
		public int Gold;
		public int Soul;

		public DuplicateLienSettledAward()
		{
			DicGoods = new Dictionary<int, int>();
			DicCards = new Dictionary<int, int>();
		}
	}

	public class DuplicatePassData
	{
		public int Consume;
		public int DuplicateId;
		public List<int> ListGoods;
		public int Location;
		public int PassId;
		public int SweepTime;
		public int Time;

		public DuplicatePassData()
		{
			ListGoods = new List<int>();
		}
	}

	public class DuplicatePassDataEdit
	{
		/// <summary>
		/// Vector2 is a struct, so assigning this record's Coordinate elsewhere copies the value
		/// rather than sharing it.
		/// </summary>
		public Vector2 Coordinate;
		public int Id;
		public int SceneId;
	}

	/// <summary>
	/// The six LocationN fields pair by number with the six IsBigLN fields, so slot 3 reads
	/// Location3 together with IsBigL3.
	/// </summary>
	public class DuplicatePassLocationData
	{
		public int IconId;
		public int Id;
		public int IsBigL1;
		public int IsBigL2;
		public int IsBigL3;
		public int IsBigL4;
		public int IsBigL5;
		public int IsBigL6;
		public int Location1;
		public int Location2;
		public int Location3;
		public int Location4;
		public int Location5;
		public int Location6;
		public string Name;
		public int OutType;
		public int WaveNum;
	}

	public class DuplicateReward
	{
		public Dictionary<int, int> DicGoods;
		public int Gold;
		public int Silver;
		public int Star;

		public DuplicateReward()
		{
			DicGoods = new Dictionary<int, int>();
		}
	}

	/// <summary>
	/// Same six slot pairs as DuplicatePassLocationData, without its IconId, Id and OutType fields.
	/// </summary>
	public class ElitesDuplicateLocationData
	{
		public int IsBigL1;
		public int IsBigL2;
		public int IsBigL3;
		public int IsBigL4;
		public int IsBigL5;
		public int IsBigL6;
		public int Location1;
		public int Location2;
		public int Location3;
		public int Location4;
		public int Location5;
		public int Location6;
		public string Name;
		public int WaveNum;
	}
}
