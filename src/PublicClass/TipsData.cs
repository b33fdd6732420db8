/*
 * Field records with no logic except TreasureTipsJudge.Clone, which makes a shallow copy.
 */
using System;
using System.Collections.Generic;

namespace PublicClass
{
	public class TreasureFattersData
	{
		public int TreasureId;
		public int IconId;
		public int FattersId;
		public int MilitaryId;
		public string FattersContent;
		public int ImageId;
	}

	public class TreasureTipsJudge
	{
		public int SceneID;
		public int ReplaceBtn;
		public int UnloadBtn;
		public int StrengthenBtn;
		public int RefiningBtn;
		public int EnterBtn;
		public int EnterIndiana;
		public int BtnNum;

		/// <summary>
		/// MemberwiseClone copies all eight int fields by value, so the copy can be changed without
		/// affecting the original.
		/// </summary>
		public TreasureTipsJudge Clone()
		{
			return (TreasureTipsJudge)MemberwiseClone();
		}
	}

	public class TreasureUnlock
	{
		public int EquipID;
		public int Hp20;
		public int Atk20;
		public int dmg20;
		public int Redmg20;
		public int Blok40;
		public int DeBlok40;
		public int Dod40;
		public int DeCrit40;
		public int Heal40;
		public int Hit40;
		public int Crit40;
	}

	public class SuitEquipment
	{
		public int ID;
		public string Name;
		/// <summary>
		/// There are four ID fields but only three numbered stat sets (Def, MagDef, Atk, HP with
		/// suffixes 1 to 3), all kept as flat fields.
		/// </summary>
		public int ID1;
		public int ID2;
		public int ID3;
		public int ID4;
		public int Def1;
		public int MagDef1;
		public int Atk1;
		public int HP1;
		public int Def2;
		public int MagDef2;
		public int Atk2;
		public int HP2;
		public int Def3;
		public int MagDef3;
		public int Atk3;
		public int HP3;
	}

	public class RoleUplevelReward
	{
		public int Level;
		public int Exp;
		public int GoldAdd;
		public int PatiAdd;
		public int LinGenNum;
	}
}
