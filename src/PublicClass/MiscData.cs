/*
 * Field-only records with no logic. NoviceGuideData and PlotData each own a list, of GuideBaseData
 * and PlotDialogueData, that starts empty. RoleMessage extends LogicMainRoleData, so it also
 * carries that class's Level field.
 */
using System;
using System.Collections.Generic;

namespace PublicClass
{
	public class NoviceGuideData
	{
		public int EventId;
		public int OpenLevel;
		public int LevelIndex;
		public int GroupType;
		/// <summary>
		/// Starts empty for every instance; List keeps insertion order, so entries are read back in
		/// the order they were added.
		/// </summary>
		public List<GuideBaseData> ListBaseData = new List<GuideBaseData>();
	}

	public class GuideBaseData
	{
		public GUIDEDISPLAYTYPE DisplayType;
		public string Description;
		public string Description1;
		public string Description2;
		public int VoiceId;
	}

	public class LabButtonData
	{
		public string BtnName;
		public JALTENORImageButton.BTNTYPE BtnType;
		/// <summary>
		/// Stays null until assigned, and invoking a null delegate throws, so whoever calls it must
		/// check first.
		/// </summary>
		public UIEventListener.VoidDelegate ClickCallback;
		/// <summary>
		/// The red dot shows when this is 0 or more, so by default (-1) it is hidden.
		/// </summary>
		public int PromptNum = -1;
	}

	public class LocalPushData
	{
		/// <summary>
		/// The date and time are kept as five separate integers rather than a DateTime, so nothing
		/// here checks that they form a real date.
		/// </summary>
		public int Minutes;
		public int Hour;
		public int Day;
		public int Month;
		public int Year;
		public string Content;
		public int State;
	}

	public class PlotData
	{
		public int Id;
		public int PlotId;
		public List<PlotDialogueData> ListPlotDialogueData = new List<PlotDialogueData>();
	}

	public class PlotDialogueData
	{
		public int IndexId;
		public ANCHORTYPE AnchorType;
		public int CharId;
		public string Content;
		public int ImageId;
		/// <summary>
		/// CharId, ImageId and Name repeat PlotCharacterData's fields, but nothing here links the
		/// two classes, so keeping them in step is up to the code that fills them.
		/// </summary>
		public string Name;

		/// <summary>
		/// The side of the speaker, read from the table's AnchorType column.
		/// </summary>
		public enum ANCHORTYPE
		{
			LEFT,
			RIGHT,
		}
	}

	public class PlotCharacterData
	{
		public int CharId;
		public int ImageId;
		public string Name;
	}

	public class RoleBroadcastData
	{
		public ROLEBROADCASTTYPE Type;
		public string Content;
	}

	/// <summary>
	/// The player's own role.
	/// </summary>
	public class RoleMessage : LogicMainRoleData
	{
		public long RoleId;
		public string UName;
		public int Exp;
		public ROLESEXTYPE Sex;
		public int VIP;
		public int Fight;
		public int Phy;
		public int Pati;
		public int Gold;
		public int Silver;
		public int GenerSoul;
		public int JadeSoul;
		public int Popular;
		public int LegionContr;
		public int PhyMaxLimit;
		public int PatiMaxLimit;
		public int PhyRecoveryTime;
		public int PatiRecoveryTime;
		public int PhyBackFullTime;
		public int PatiBackFullTime;
		public int FirstEncharge;
	}

	public class SettingInfo
	{
		public string BtnName;
		public string BtnLabel;
		public string Name;
		public string picName;
	}
}
