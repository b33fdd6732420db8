/*
 * Tower records. LogicMainRoleData, which holds only Level, is the base that RoleMessage extends.
 * LogicTrialTowerData has a copy constructor.
 */
using System;
using System.Collections.Generic;

namespace PublicClass
{
	public class LogicClimpTowerData
	{
		public long RoleId;
		public int Floor;
		public int Level;
		public string Name;
		public int Fashion;
		public int Ranking;
		public ROLESEXTYPE Sex;
		public int MGStars;
		public string ArmyName;
	}

	public class LogicMainRoleData
	{
		public int Level;
	}

	public class LogicTrialTowerData
	{
		public int CurrentLayers;
		public int HighestLayers;
		public int ChallageTimes;
		public int RemainResetTimes;
		public int BuyTimes;
		public int SweepStartTime;
		public int SweepTime;
		public int SweepEndTime;
		public int SweepLayers;

		/// <summary>
		/// This has to be declared because adding the copy constructor removes the implicit
		/// parameterless one.
		/// </summary>
		public LogicTrialTowerData() { }

		/// <summary>
		/// Copies the nine fields one by one, so a field added to the class must also be added
		/// here, or copies will carry its default. A null argument throws on the first read.
		/// </summary>
		public LogicTrialTowerData(LogicTrialTowerData data)
		{
			CurrentLayers = data.CurrentLayers;
			HighestLayers = data.HighestLayers;
			ChallageTimes = data.ChallageTimes;
			RemainResetTimes = data.RemainResetTimes;
			BuyTimes = data.BuyTimes;
			SweepStartTime = data.SweepStartTime;
			SweepTime = data.SweepTime;
			SweepEndTime = data.SweepEndTime;
			SweepLayers = data.SweepLayers;
		}
	}

	public class XmlTrialTowerData
	{
		public int TrialTowerId;
		public int Floor;
		public int ImageId;
		public string BossName;
		public string PassCond;
		public int SliverRew;
		public int JadeSoulRew;
		public int Camp;
		public int Quality;
		public Dictionary<int, int> DicTrialTowerReward = new Dictionary<int, int>();
	}
}
