/*
 * Plain data holders for activity, arena, contest, daily-task, recruit and growth records, with
 * public mutable fields and no behaviour. Classes that carry collections create them in their
 * constructors, so a new object has empty lists or dictionaries instead of null ones. Every other
 * reference field, such as the strings, starts as null until it is filled in.
 */
using System.Collections.Generic;

namespace PublicClass
{
	public class AchievementXmlInfo
	{
		public int Condition;
		public string Name;
		public int Reward;
	}

	public class ActivityGoodsData
	{
		public List<string> ActivityGoodsList;
		public int Day;
		public int LimitGold;
	}

	public class ActivityInfoXml
	{
		public int ActivityID;
		public int ActivityLevel;
		public string ActivityName;
		public string Description;
		public string ImagePath;
		public int ModuleID;
	}

	public class ArenaLuckyInfo
	{
		public int Gold;
		public string Name;
		public int Rank;
	}

	public class ArenaPlayerInfo
	{
		public string CorpsName;
		public List<int> GeneralsIDList;
		public long ID;
		public int Level;
		public string Name;
		public int Prestige;
		public int Rank;
		public ROLESEXTYPE Sex;
		public int Silver;
		public int Star;

		public ArenaPlayerInfo()
		{
			GeneralsIDList = new List<int>();
		}
	}

	public class ArenaPropsInfo
	{
		public int AllLimit;
		public int BuyNum;
		public int DayLimit;
		public int ID;
		public int Num;
		public int Prestige;
	}

	public class Contest
	{
		public int Rank;
		public long RoleId;
		public int RoleIntegration;
		public int RoleLevel;
		public string RoleName;
		public ROLESEXTYPE Sex;
		public int Star;
	}

	public class ContestEnemies
	{
		public int EnemiesCombat;
		public List<RoleStar> Enemieslist;
		public long RoleId;
		public int RoleLevel;
		public string RoleName;
		public ROLESEXTYPE RoleSex;

		/// <summary>
		/// Each entry of Enemieslist is one of these id and star pairs.
		/// </summary>
		public class RoleStar
		{
			public int id;
			public int star;
		}

		public ContestEnemies()
		{
			Enemieslist = new List<RoleStar>();
		}
	}

	/// <summary>
	/// Unlike Contest, which types the sex as ROLESEXTYPE, this record keeps RoleSex and RoleStar
	/// as plain ints, so a cast is needed to compare the two.
	/// </summary>
	public class ContestRank
	{
		public int Rank;
		public string RoleArmyCorp;
		public long RoleId;
		public int RoleLevel;
		public string RoleName;
		public int RoleSex;
		public int RoleStar;
		public int Score;

		/// <summary>
		/// RoleArmyCorp starts as an empty string, so it can be shown or compared without a null
		/// check even when no value is filled in.
		/// </summary>
		public ContestRank()
		{
			RoleArmyCorp = string.Empty;
		}
	}

	public class ContestReward
	{
		public List<RewardData> Rdatalist;
		public int RewardLv;
		public string RewardSay;

		public ContestReward()
		{
			Rdatalist = new List<RewardData>();
		}
	}

	/// <summary>
	/// Prizes sit in seven fixed slots, each an ID field paired with the Num field of the same
	/// number. There is no collection, so code reading them must name each slot, and an eighth
	/// prize would need a new field pair.
	/// </summary>
	public class CumulativeData
	{
		public int Gold;
		public int Prize1ID;
		public int Prize1Num;
		public int Prize2ID;
		public int Prize2Num;
		public int Prize3ID;
		public int Prize3Num;
		public int Prize4ID;
		public int Prize4Num;
		public int Prize5ID;
		public int Prize5Num;
		public int Prize6ID;
		public int Prize6Num;
		public int Prize7ID;
		public int Prize7Num;
	}

	public class DailyTasks
	{
		public List<DailyTasksGift> DailyTasksGiftList;
		public int DailyTasksId;
		public int Integration;
		public int Spriteid;
		public int TaskNum;
		public int TaskProgress;
		public string TaskTitle;
		public string TaskTypes;

		public class DailyTasksGift
		{
			public int Goodsid;
			public string GoodsName;
			public int GoodsNum;
		}

		/// <summary>
		/// Tasks with no gifts keep an empty gift list rather than null.
		/// </summary>
		public DailyTasks()
		{
			DailyTasksGiftList = new List<DailyTasksGift>();
		}
	}

	public class FamousGeneralXmlInfo
	{
		public int AtkAdd;
		public int Camp;
		public int CardImageID;
		public float Crit;
		public int DefAdd;
		public int Exp;
		public int GeneralID;
		public int HPAdd;
		public int Level;
		public int MagDefAdd;
		public int NowExp;
		public int Quality;
	}

	public class FilpCARDSData
	{
		public int Id;
		public int Nums;
		public int Yes;
	}

	public class GodWillRecruitReturnInitData
	{
		public string AcitvityTime;
		/// <summary>
		/// AlsoNum is text here, unlike the integer AlsoNums in GodWillRewardContentData, so it
		/// must be parsed before any arithmetic.
		/// </summary>
		public string AlsoNum;
		public int Countdown;
		public int FreeCountdown;
		public int Integral;
		public List<MilitaryGeneralData> Military;
		public int NeedGold;
		public int Ranking;
		public Dictionary<int, string> Reward;

		/// <summary>
		/// Both collections start empty. Reward is keyed by int, so adding the same key twice
		/// through Dictionary.Add throws, while the indexer overwrites.
		/// </summary>
		public GodWillRecruitReturnInitData()
		{
			Military = new List<MilitaryGeneralData>();
			Reward = new Dictionary<int, string>();
		}
	}

	public class GodWillRewardContentData
	{
		public int AlsoNums;
		public int Integral;
		public int Ranking;
	}

	public class GodWillTopData
	{
		public int Integral;
		public string Name;
		public int Ranking;
	}

	public class GrowthData
	{
		public int Gold;
		public int Level;
		public int YesOnNo;
		public int id;
	}
}
