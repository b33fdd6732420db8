/*
 * Data holders for generals: their stats, skill, COR and fetter ids, gift slots, level-up costs,
 * strengthening experience and sell entries. MilitaryGeneralData is the only class with
 * collections and the only one with a copy method, which gives the copy its own lists.
 */
using System;
using System.Collections.Generic;

namespace PublicClass
{
	public class MilitaryGeneralData
	{
		public int Id;
		public int GeneralId;
		public string Name;
		public string GeneralText;
		public int GeneralType;
		public int GeneralBattle;
		public int CardImageID;
		public int IconImageID;
		public int Moster;
		public int Quality;
		public int Star;
		public int Camp;
		public int Lv;
		public int LvUp;
		public int Exp;
		public int Skeleton;
		public int Captain;
		public int Force;
		public int Wisdom;
		public int HP;
		public int Atk;
		public int Def;
		public int MagDef;
		public float ApHeal;
		public float TheraVa;
		public float IsTheraVa;
		public int FinHarm;
		public int FinFreHarm;
		public float AddHP;
		public float AddAtk;
		public float AddDef;
		public float AddMagDef;
		public int SkillID;
		public int AgSkillID;
		/// <summary>
		/// The six numbered COR fields and CORIDList are separate stores, and nothing in this class
		/// fills one from the other.
		/// </summary>
		public int COR1ID;
		public int COR2ID;
		public int COR3ID;
		public int COR4ID;
		public int COR5ID;
		public int COR6ID;
		public List<int> CORIDList = new List<int>();
		/// <summary>
		/// Fetters is a string and FettersList a list of ints, and this class does not convert
		/// between them.
		/// </summary>
		public string Fetters;
		public List<int> FettersList = new List<int>();
		public int Classes;
		public int Vaule;
		public int WuhunId;
		public int Schedule;
		public bool SellChoose;

		/// <summary>
		/// Copy whose bond and fetter lists are new lists, so changing the copy leaves this entry as it is.
		/// </summary>
		public MilitaryGeneralData IClone()
		{
			// MemberwiseClone shares both lists, so each is replaced below by a new list with the
			// same ids in the same order. Both must be non-null, since the List constructor throws
			// on null.
			MilitaryGeneralData data = (MilitaryGeneralData)MemberwiseClone();
			data.CORIDList = new List<int>(CORIDList);
			data.FettersList = new List<int>(FettersList);
			return data;
		}
	}

	public class MilitaryGeneralDataCorrelation
	{
		public int CorID;
		public string CorName;
		public string CorResult;
		public int CorType;
		public int CorHeroID;
		public int Type;
		public int CorVar;
		public string AllCorID;
	}

	public class MilitaryGeneralGift
	{
		public int GiftID;
		public string GiftName;
		public string GiftExplain;
	}

	public class MilitaryGeneralGiftBinding
	{
		/// <summary>
		/// Gifts sit in six numbered slots, each a GiftID with the UnlockLevel and HeroLevLim of
		/// the same number.
		/// </summary>
		public int HeroID;
		public int GiftID1;
		public int UnlockLevel1;
		public int HeroLevLim1;
		public int GiftID2;
		public int UnlockLevel2;
		public int HeroLevLim2;
		public int GiftID3;
		public int UnlockLevel3;
		public int HeroLevLim3;
		public int GiftID4;
		public int UnlockLevel4;
		public int HeroLevLim4;
		public int GiftID5;
		public int UnlockLevel5;
		public int HeroLevLim5;
		public int GiftID6;
		public int UnlockLevel6;
		public int HeroLevLim6;
	}

	/// <summary>
	/// Colour grades of a general; the lowest, GREEN, is grade 1 (the grade is star minus one).
	/// </summary>
	public enum MilitaryGeneralRed
	{
		GREEN = 1,
	}

	public class MilitaryGeneralSkill
	{
		public int SkillID;
		public string SkillName;
		public int ConsAng;
		public string SkillExplain;
	}

	public class MilitaryGeneralStrengthenData
	{
		public int Id;
		public int GeneralId;
		public string Name;
		public bool Choose;
		public int AllExp;
		public int Lv;
		public int LvUp;
		public int Star;
		public int Camp;
		public int Skeleton;
		public int GeneralBattle;
	}

	public class MilitaryGeneralStrengthenExpData
	{
		public int Quality;
		public int Level;
		public int LevelExp;
	}

	public class MilitaryGeneralUpLvData
	{
		public int HeroID;
		public int AdvancedLevel;
		/// <summary>
		/// Three numbered item slots, each an ItemID with the Number of the same suffix.
		/// </summary>
		public int ItemID1;
		public int Number1;
		public int ItemID2;
		public int Number2;
		public int ItemID3;
		public int Number3;
		public int AdvLevelCond;
		public int ConsSilver;
		public int HPAdd;
		public int AtkAdd;
		public int DefAdd;
		public int MagDefAdd;
	}

	public class MainSellData
	{
		public int Id;
		public int GoodsId;
		public int Lv;
		public int Num;
		public int Price;
	}
}
