/*
 * Data holders for bag items, refining and strengthening costs, equipment stats, fashion items and
 * the button fields of the equipment and general tip panels. EquipmentData is the only class with
 * nested mutable data. Its Clone copies the record and then copies the EquipmentSuccinctData it
 * points to, using that class's own Clone. The two tips-judge classes and EquipmentSuccinctData
 * hold only ints, so a MemberwiseClone of them is a full, independent copy.
 */
using System.Collections.Generic;

namespace PublicClass
{
	public class BagData
	{
		public int AllGoldNum;
		public bool Choose;
		public int DiamondsLv;
		public string Equipment;
		public int EquipmentId;
		public int GoodFeel;
		public int GoodsId;
		public int GoodsLv;
		public string GoodsName;
		public int GoodsNum;
		public int GoodsQuality;
		public int GoodsSellPrice;
		public int GoodsStar;
		public string GoodsText;
		public int GoodsType;
		public int Id;
		public int NowExp;
		public int ShowId;
		public int Use;
		public int WhereId;
	}

	public class BagRefine
	{
		public int AppAtk;
		public int AppHP;
		public int Id;
		public int LvUp;
		public int NeedGold;
		public int NeedId;
		public int NeedNum;
	}

	public class BagStreng
	{
		public int TreExp;
		public int TreLevel;
		public int TrePay;
		public int TreStarLevel;
	}

	public class EquipmentData
	{
		public int AllVaule;
		public float ApHeal;
		public float AppAtk;
		public float AppAtk1;
		public float AppAtk2;
		public float AppDef;
		public float AppHP;
		public float AppHP1;
		public float AppHP2;
		public float AppMagDef;
		public int Atk;
		public float Block;
		public float Crit;
		public float DeBlock;
		public float DeCrit;
		public int Def;
		public string Depict;
		public float Dod;
		public int EquipID;
		public int EquipMainId;
		public string EquipName;
		public int EquipQuaLevel;
		public int EquipSTARlEVEL;
		public string Equipment;
		public int EquipmentID;
		public int Exp;
		public int FinDMG;
		public int FinReDMG;
		public int GoodsLv;
		public int GoodsNum;
		public string GoodsText;
		public int GoodsType;
		public int HIT;
		public int HP;
		public int IconID;
		public int ImageID;
		public int MagDef;
		public int PileLimit;
		public int Place;
		public int Quality;
		public float ReDMG;
		public float ReMagDMG;
		public bool SellChoose;
		/// <summary>
		/// Refine data for this equipment. It may be null, and Clone keeps null as null.
		/// </summary>
		public EquipmentSuccinctData SuccinctDatas;
		public int SuccinctType;
		public int Suit;
		public int SuitId;
		public int Vaule;
		public int WhereId;

		/// <summary>Copy of the record; the refine data is copied too when there is any.</summary>
		public EquipmentData Clone()
		{
			// MemberwiseClone copies every value field and shares the strings, which are
			// immutable. It would also share SuccinctDatas, so that is copied below.
			EquipmentData copy = (EquipmentData)MemberwiseClone();
			if (SuccinctDatas != null)
			{
				// EquipmentSuccinctData.Clone returns object, hence the cast. The copy shares
				// nothing with the original because that class holds only ints.
				copy.SuccinctDatas = (EquipmentSuccinctData)SuccinctDatas.Clone();
			}
			return copy;
		}
	}

	public class EquipmentStrengthenData
	{
		public int StrengthenLv;
		public int StrengthenPlace;
		public int StrengthenStar2;
		public int StrengthenStar3;
		public int StrengthenStar4;
		public int StrengthenStar5;
	}

	public class EquipmentSuccinctData
	{
		/// <summary>
		/// Each of the six stats has a triple of fields: Limit, LimitAdd and LimitNow.
		/// </summary>
		public int AtkLimit;
		public int AtkLimitAdd;
		public int AtkLimitNow;
		public int DefLimit;
		public int DefLimitAdd;
		public int DefLimitNow;
		public int FinDMGLimit;
		public int FinDMGLimitAdd;
		public int FinDMGLimitNow;
		public int FinReDMGLimit;
		public int FinReDMGLimitAdd;
		public int FinReDMGLimitNow;
		public int HPLimit;
		public int HPLimitAdd;
		public int HPLimitNow;
		public int MagDefLimit;
		public int MagDefLimitAdd;
		public int MagDefLimitNow;
		public int MaxLevel;
		public int MinLevel;
		public int StarLevel;
		public int SuccinctPlace;

		/// <summary>
		/// Returns object, so callers must cast, as EquipmentData.Clone does.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}

	public class EquipmentTipsJudge
	{
		public int BtnNum;
		public int EnterBtn;
		public int RefiningBtn;
		public int ReplaceBtn;
		public int SceneID;
		public int StrengthenBtn;
		public int UnloadBtn;

		public EquipmentTipsJudge Clone()
		{
			return (EquipmentTipsJudge)MemberwiseClone();
		}
	}

	public class FashionBag
	{
		public int FashionID;
		public int Level;
		public int Where;
		public int id;
	}

	public class FashionData
	{
		public int Atk;
		public int AtkAdd;
		public string Attr;
		public string AttrDepict;
		public int Command;
		/// <summary>
		/// The Command, Ints and Str add values are doubles while the other add values are ints, so
		/// arithmetic mixing them promotes to double.
		/// </summary>
		public double CommandAdd;
		public int Def;
		public int DefAdd;
		public int EquipQualevel;
		public string Fashion;
		public int FashionID;
		public int HP;
		public int HPAdd;
		public int IconID;
		public int ImageID;
		public int Ints;
		public double IntsAdd;
		public int MagDefAdd;
		public int Magdef;
		public int Stars;
		public int Str;
		public double StrAdd;
	}

	public class FashionLevelUP
	{
		public int Item1ID;
		public int Item2ID;
		public int Level;
		public int Numb1;
		public int Numb2;
	}

	public class FattersData
	{
		public List<int> FatterMilitaryIdList;
		public int FattersId;
		public List<bool> IsActiveList;
		public int MilitaryId;

		/// <summary>
		/// Both lists start empty. Nothing here keeps FatterMilitaryIdList and IsActiveList the
		/// same length, so reading them by a shared index needs a length check.
		/// </summary>
		public FattersData()
		{
			FatterMilitaryIdList = new List<int>();
			IsActiveList = new List<bool>();
		}
	}

	public class GeneralTipsJudge
	{
		public int AdvancedBtn;
		public int BattleBtn;
		public int BtnNum;
		public int RepFriendBtn;
		public int ReplaceBtn;
		public int ReplacingGeneralsBtn;
		public int ReturnBtn;
		public int SceneID;
		public int StrengthenBtn;
		public int UnloadBtn;

		public GeneralTipsJudge Clone()
		{
			return (GeneralTipsJudge)MemberwiseClone();
		}
	}
}
