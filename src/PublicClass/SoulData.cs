/*
 * Field records. SoulSystemData extends XmlRuleAttributeData, so one object carries both sets of
 * fields, and SoulRealmAndNendGoldData can make a shallow copy of itself.
 */
using System;
using System.Collections.Generic;

namespace PublicClass
{
	public class XmlRuleAttributeData
	{
		public int RuleId;
		public int IdOnly;
		public int ImageId;
		public string Name;
		public int Type;
		public int Stars;
		public int QuaLevel;
		public int Level;
		public string AttriId;
		public int AttriValue;
	}

	/// <summary>
	/// A rule the player owns: the table row it comes from plus the server's fields.
	/// </summary>
	public class SoulSystemData : XmlRuleAttributeData
	{
		public int Id;
		public int SoulId;
		public int MilitaryId;
		public int WhereId;
		/// <summary>
		/// Lv sits beside the inherited Level field; they are separate fields and nothing here
		/// keeps them equal.
		/// </summary>
		public int Lv;
		public int AllExp;
		public int NowExp;
		public int ExpNow;
		public int ExpTotal;
	}

	public class SoulRealmAndNendGoldData
	{
		public int Id;
		public string Name;
		public int NeedGold;

		public SoulRealmAndNendGoldData GetClone()
		{
			return (SoulRealmAndNendGoldData)MemberwiseClone();
		}
	}

	public class XmlAllSoulData
	{
		public int FinDMG;
		public int FinReDMG;
	}

	public class XmlRuleNameData
	{
		public int RuleId;
		public string RuleName;
	}

	public class XmlUpLevelExpData
	{
		public int Level;
		public int RuleType;
		/// <summary>
		/// Starts empty; Add throws on a duplicate key, while assigning through the indexer
		/// overwrites the existing value.
		/// </summary>
		public Dictionary<int, int> DicRuleLvExpByQuality = new Dictionary<int, int>();
	}
}
