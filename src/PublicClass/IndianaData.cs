/*
 * Plain field records with no behaviour of their own. IndianaData owns a ChipList of
 * IndianaChipData entries, and the other classes stand alone. Every field keeps its type's default
 * until a caller sets it.
 */
using System;
using System.Collections.Generic;

namespace PublicClass
{
	public class IndianaChipData
	{
		public int ChipID;
		public int ChipNum;
		public int WhereNum;
		public int EquipId;
		public int ChipQuality;
		public string ChipName;
		public string ChipText;
	}

	public class IndianaData
	{
		public int EquipId;
		public string EquipName;
		public int EquipType;
		public int Quality;
		public int ChipAllNum;
		/// <summary>
		/// Created empty with each instance, so it is never null on a fresh object; the int key
		/// each chip goes under is chosen by whoever fills it.
		/// </summary>
		public Dictionary<int, IndianaChipData> ChipList = new Dictionary<int, IndianaChipData>();
	}

	public class IndianaDataTen
	{
		public int IndianaNum;
		public int SlverNum;
		public int ExpNum;
		public int Propsid;
		public int PropsNum;
		public string PropsName;
		public int Iconid;
		public int Star;
		public int Effect;
	}

	public class IndianaRpgData
	{
		public long Id;
		public string Name;
		public int Level;
		public int Type;
		public int GeneralId1;
		public int GeneralId2;
		public int GeneralId3;
		public int Star;
		public ROLESEXTYPE SexType;
		public string Probability;
		public int ProbabilityNum;
	}

	public class ImperialTombData
	{
		public int id;
		public string Name;
		public int Str;
	}
}
