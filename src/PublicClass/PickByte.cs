/*
 * Declares plain data holders used by UI and logic code: server list entries, illustration
 * records, chat, mail, army corps, friends, gifts and rewards, destiny and astrology entries. Most
 * carry only public fields. Several army corps types add Clone methods that copy their fields into
 * a new instance, and some constructors or field initializers set default values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PublicClass
{
	public class ModuleClass
	{
		public int ModelId; 
		public string ModelName; 
	}

	public class PublicRewardData
	{
		public int Id; 
		public int Level; 
	    public int ImageId;
		public string Name;
		public int Num; 
	}

	public class LoginServerData
	{
		public int ServerId; 
		public string ServerIndexName; 
		public int ServerIndex; 
		public string ServerName;
		public LOGINSERVERSTATE ServerState; 
		public int LastLoginState; 
		public int RecommendState;
		public string PhpLink; 
		public string PhpIP; 
		public int PhpPort;
		/// <summary>
		/// Leaves ServerName, ServerIndexName and RecommendState at type defaults, so ServerName is
		/// null until filled, while PhpLink and PhpIP start as empty strings.
		/// </summary>
		public LoginServerData () 
		{
			ServerId = 0; 
			ServerIndex = 0; 
			// Every new instance reports the New state until a caller overwrites it.
			ServerState = LOGINSERVERSTATE.New; 
			LastLoginState = 0; 
			
			PhpLink = string.Empty; 
			PhpIP = string.Empty; 
			PhpPort = 0; 
		}
	}


	public class IllustrationsHeroData
	{ 
	    public int Camp;
	    public int Stars;
	    public int HeroId;
	    public int IconId;
	    public string Name;
	    public int Quality;
	    public int Aptitude;
	}


	public class IllustrationsEquipmentData
	{
		public int Place;
	    public int Stars;
	    public int EquipId;
	    public int IconId;
	    public string Name;
	    public int Quality;
	}


	public class IllustrationsTreasureData
	{
		public int Place;
	    public int Stars;
	    public int TreasureId;
	    public int IconId;
	    public string Name;
	    public int Quality;
	}

	public class ChatData
	{
		public long PlayId; 
		public int Type; 
	    public int IsVIP;
	    public int Sex;
	    public int ReceiveSex;
		public long ObjID; 
	    /// <summary>
	    /// Content, RecordingTime and Time0 start as empty strings, while PlayName and
	    /// ReceivePlayName start null.
	    /// </summary>
	    public string Content = string.Empty;
		public string PlayName; 
		public string ReceivePlayName; 
	    public int OnlyID;
	    public int Position;
	    public long RecordingId;
	    public int Level;
		public string RecordingTime = string.Empty;
		public string Time0 = string.Empty;
	}

	public class ChatPlayInfo
	{
		public string Name = string.Empty; 
		 public int Level;
	   public string Array = string.Empty; 
	   public int CombatEffectiveness; 
	   public int Sex; 
	   public int Str; 
	   public string Gang = string.Empty; 
	   public long id; 
	   /// <summary>
	   /// Each instance gets its own list, so adding entries to one ChatPlayInfo never affects
	   /// another.
	   /// </summary>
	   public List<MilitaryGeneralData> mNowFriendMilitaryArrayList = new List<MilitaryGeneralData>(); 
	}

	public class ExpressionData
	{
	    public int ID;
	    public int ImagesID;
	    public int Code;
	    public int Type;
	    public string Name;
	}

	public class ChatDisplayData
	{
	    public ChatDisplayData.ContentType Type; 
	    public string Content; 
	    public int ImageId; 

	    /// <summary>
	    /// Leaves Type at Text, the first enum value, with Content null and ImageId 0.
	    /// </summary>
	    public ChatDisplayData() { }

	    public ChatDisplayData(ChatDisplayData.ContentType type, string content, int imageId)
	    {
	        Type = type; 
	        Content = content; 
	        ImageId = imageId; 
	    }

	    public enum ContentType
	    {
	        Text, 
	        FaceImage, 
	    }
	}

	public class ProblemData
	{
	    /// <summary>
	    /// Both strings start empty rather than null.
	    /// </summary>
	    public string Questions = "";
	    public string Answer = "";

	}

	public class LogicMailData
	{
		public int MailMenuType; //邮件菜单类型ID
		public int MailTypeId; //邮件类型ID
		public int MailId; //服务器下发的ＩＤ
		public int IsRead; //是否已读
		public int Lv; 
		public int Sex; 
		public string Date;
		public long MyRoleId;
		public long PlayerOrCombatOrUnionId;
		public string IcoList = string.Empty;
		public string Title = string.Empty;
	    /// <summary>
	    /// Created per instance; IcoList and Title start empty while Date starts null.
	    /// </summary>
	    public List<string> ListContentParam = new List<string>();
	}

	public class GoodsMailData
	{
		public int GoodsID;
		public int GoodsNum;

	}

	public class XmlMailData
	{
		public int MailTypeId;
		public string Name;
		public string Details;

	}

	public class MailMessageInfoDate
	{
		public int MailTypeId;
		public int Type;
		public long Id;
		public string IcoList = string.Empty;
		public string Sender = string.Empty;
		public string Conten = string.Empty;
	}

	public class ArmyCorpData
	{
		public int MemberNum;
		public int OnlineMemberNum;
		public int Id;
		public int Level;
		public string Name;
		public int Build;
		public string Manifesto;
		public string Bulletin;
		public int TempleLevel;
	    public int FBLevel;
		public int ShopLevel;

		public string HeadName; 
		public long HeadId; 
		public int HeadLevel; 
		public string CarateTime; 
		public int StateFlag; 
		public string PassWord; 
		public int Rank; 

		public string TotalFightValue; 

		public ArmyCorpData()
		{
			if (Manifesto == string.Empty) 
	        { 
	            Manifesto = PLocalization.Localize("UIArmyCorpDeclarationEditor5"); 
	        } 
			if (Bulletin == string.Empty) 
	        { 
				Bulletin = PLocalization.Localize("UIArmyCorpDeclarationEditor6"); 
	        }
		}

		public ArmyCorpData Clone()
		{
			// An empty Manifesto or Bulletin on this instance is replaced with its localized
			// default from PLocalization before copying, so both source and clone end up with that
			// text.
			if (Manifesto == string.Empty) 
	        { 
				Manifesto = PLocalization.Localize("UIArmyCorpDeclarationEditor5"); 
	        } 
			if (Bulletin == string.Empty) 
	        {
				Bulletin = PLocalization.Localize("UIArmyCorpDeclarationEditor6"); 
	        }
			// The new instance shares string references with the source; int and long fields are
			// copied by value.
			return new ArmyCorpData()
			{
				Build = Build, 
				Bulletin = Bulletin, 
				Id = Id, 
				Level = Level, 
				Manifesto = Manifesto, 
				MemberNum = MemberNum, 
				Name = Name, 
				OnlineMemberNum = OnlineMemberNum, 
				ShopLevel = ShopLevel, 
				TempleLevel = TempleLevel,
				HeadName = HeadName, 
				HeadLevel = HeadLevel, 
				HeadId = HeadId, 
				CarateTime = CarateTime, 
				PassWord = PassWord, 
				Rank = Rank, 
				TotalFightValue = TotalFightValue, 
	            FBLevel = FBLevel,
			}; 
		}
	}

	public class ArmyCorpShopPropsData
	{
		public string Key; 
		public int Id;
		public int Num;
		public int OpenLevel;
		public int LossProv;

		/// <summary>
		/// Since every field is a string or int, reassigning fields on the copy does not change the
		/// original.
		/// </summary>
		public ArmyCorpShopPropsData Clone()
		{
			return new ArmyCorpShopPropsData()
			{
				Id = Id, 
				LossProv = LossProv, 
				Num = Num,
				OpenLevel = OpenLevel, 
				Key = Key, 
			}; 
		}
	}

	public class ArmyCorpShopTreasure
	{
		public string Key; 
		public int Id;
		public int Num;
		public int LossProv; 
		
		/// <summary>
		/// Same field-by-field pattern as ArmyCorpShopPropsData.Clone, covering all four fields.
		/// </summary>
		public ArmyCorpShopTreasure Clone()
		{
			return new ArmyCorpShopTreasure()
			{
				Id = Id, 
				LossProv = LossProv, 
				Num = Num, 
				Key = Key, 
			}; 
		}
	}

	public class ArmyCorpTempleRewardData
	{
		public int Level; 
		public int Prestige; 
		public int Phy; 
		public int Silver; 
		
		/// <summary>
		/// Copies all four int fields into a new instance.
		/// </summary>
		public ArmyCorpTempleRewardData Clone()
		{
			return new ArmyCorpTempleRewardData()
			{
				Level = Level, 
				Phy = Phy, 
				Prestige = Prestige, 
				Silver = Silver, 
			}; 
		}
	}

	public class ArmyHallInfo
	{
		public long Id; 
		public string Name; 
		public int Construction; 
	}

	public class ArmyCorpMemberData
	{
		public ROLESEXTYPE Sex;
		public long Id;
		public string Name;
		public int Level;
		public int Combat;
		public int OnlineState;
		public string InTime;
		public string OnlineDescription;
		public string BulidDescription;
		public int Rank;
		public int AllContribution;
		public int SurplusContribution;
		public ARMYCORPMEMBERTYPE MemberType;
	    public int StarLevel;

		/// <summary>
		/// Copies every declared field, including the enum-typed Sex and MemberType, into a new
		/// ArmyCorpMemberData.
		/// </summary>
		public ArmyCorpMemberData Clone()
		{
			return new ArmyCorpMemberData()
			{
				Id = Id, 
				MemberType = MemberType, 
				Name = Name, 
				OnlineDescription = OnlineDescription, 
				Rank = Rank, 
				Combat = Combat, 
				SurplusContribution = SurplusContribution, 
				AllContribution = AllContribution, 
				BulidDescription = BulidDescription, 
				InTime = InTime, 
				Level = Level, 
				OnlineState = OnlineState, 
				Sex = Sex, 
	            StarLevel = StarLevel,
	        }; 
		}
	}

	public class ArmyCorpDynamicData
	{
	    /// <summary>
	    /// Defaults to Boy, so an entry built without a sex value carries that value.
	    /// </summary>
	    public ROLESEXTYPE Sex = ROLESEXTYPE.Boy;
		public long RoleID;
		public string Content;
		public string Time;
		public int Level;
	    public int StarLevel; 

		public ArmyCorpDynamicData Clone()
		{
			// String.Clone returns the same string instance, and it is called on Content and Time
			// directly, so both must be non-null or the clone throws NullReferenceException.
			return new ArmyCorpDynamicData()
			{
				Content = Content.Clone() as string, 
				Time = Time.Clone() as string, 
				Sex = Sex,
				Level = Level,
				RoleID = RoleID,
	            StarLevel = StarLevel, 
			}; 
		}
	}

	public class ArmycorpNoteData
	{
		public long RoleId;
		public string RoleName;
		public ROLESEXTYPE Sex;
		public int StraLevel;
		public ARMYCORPMEMBERTYPE type;
		public string Content;
		public string time;
		public int Level;
		public int VIP;
	}

	public class FriendData
	{
		public long FriendId;
		public string FriendName = string.Empty;
		public int Damage;
		public int Quality;
		public string GivingTime = string.Empty;
		public string LogTime = string.Empty;
		public int Online;
		public int IsRequest;
		public int IsEndurance;
	    public int OnlyID;
	    public int Sex;
	}

	public class Rwards
	{
	    public GameObject Rwardobj;
	    public int RwardId;

	}

	public class GiftRward
	{
	    public int Rwardtype;
	    public int Days;
	    public string title;
	    public string Description;
	    public string Description2;
	    public int Getgift;
	    public int Progress;
	}

	public class GiftRankData
	{
	    public int Levels;
	    public int Days;
	    public int GetGift;
	    public int Nums;
	    public int Time;
	    public string title;
	    public string Description;
	    public string Description2;
	    public int CanShow;
	    public int Iconid;
	    /// <summary>
	    /// Each GiftRankData owns its GiftList, created empty.
	    /// </summary>
	    public List<GiftPackData> GiftList = new List<GiftPackData>();

	    // GetGift的状态（同GIFTTYPE）
	    public enum GetGifts
	    {
	        /// <summary>
	        /// Explicit values 0 to 2 let the int GetGift field be cast to and compared with this
	        /// enum.
	        /// </summary>
	        Without = 0, 
	        Picked = 1, 
	        OnlyPickup = 2, 
	    }
	}

	public class GiftPackData
	{
	    public int GoodsId;
	    public int GoodsQuality;
	    public int GoodsNum;
	    public string GoodsName;
	    public bool GetGiftBtn;
	}

	public class RwardCeter
	{
	    public int RwardId;
	    public string Type;
	    public string Des;
	    public int FirstTime;
	    public int FirstTime1;
	    public int FirstTime2;
	    public int LastTime;
	    /// <summary>
	    /// Like GiftRankData, each instance owns an empty GiftPackData list from construction.
	    /// </summary>
	    public List<GiftPackData> GiftList = new List<GiftPackData>();
	}

	/// <summary>
	/// Declares no members, so instances carry no data.
	/// </summary>
	public class DailyGift
	{

	}

	public class LogicDestinyData
	{
	    public int DestinyLevel;
	    public int StarAmount;
	    public int Command;
	    public int Force;
	    public int Intelligence;
	    public int Attack;
	    public int PhysicalDefense;
	    public int HP;
	    public int MagicDefense;
	}

	public class XmlDestinyData
	{
	    public int DestinyLevel; 
	    public int DestinyId; 
	    public string StarName; 
	    public int HP;
	    public int Atk; 
	    public int Def;
	    public int MagDef;
	    public int Command; 
	    public int Str; 
	    public int Int; 
	    public int Stars; 
	    public int Silver;
	}

	public class TargetStar
	{
	    public int StarID; 
	    public int StarType;
	}

	public class StarReward
	{
	    public int StarCode;
	    public int StarNum;
	    public int RewardID; 
	    public int RewardNum; 
	}

	public class AstrologyForumBtn
	{
	    /// <summary>
	    /// Holds a button reference together with an integer id.
	    /// </summary>
	    public JALTENORImageButton StarBtn;
	    public int StarBtnID; 
	}

	public class AstrologyForumAward
	{
		public int	AwardKey;
		public int	StarNum;
	    public int AwardID; 
		public int	AwardNum; 
	    public int IsReceive; 
	}
}
