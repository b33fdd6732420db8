/*
 * Data holders for combat: card lists, attack records and the timing, sound and effect settings of
 * skills. CombatBase holds CombatCard entries, and CombatNews holds one attacker and a list of
 * attacked records of the same AttackedNews type. CombatEffect groups Attack entries from this
 * file with the SkillMusic, Sound and Spell entries defined in CombatMapData.cs. Constructors
 * create every list, so lists are never null on a new object, and some strings are set to empty.
 */
using System.Collections.Generic;

namespace PublicClass
{
	public class Attack
	{
		public float AtkAnimation;
		public string AtkEffect;
		public float AtkEffectWaitTime;
		public float AtkTime;

		/// <summary>
		/// AtkEffect begins as an empty string, so an attack with no effect name reads as empty,
		/// not null.
		/// </summary>
		public Attack()
		{
			AtkEffect = string.Empty;
		}
	}

	public class AttackedNews
	{
		public int Angry;
		public int AngryChange;
		public int AttackPosion;
		public int Blood;
		public int Camp;
		/// <summary>
		/// Harms, Type, buff and buffNew are separate lists. Nothing in this class keeps their
		/// lengths matched, so code pairing them by index must check each count.
		/// </summary>
		public List<int> Harms;
		public int IsFree;
		public int Skill;
		public int Treat;
		public List<int> Type;
		public List<int> buff;
		public List<int> buffNew;
		public int isLive;

		/// <summary>Lists left out of a record stay empty rather than null.</summary>
		public AttackedNews()
		{
			Harms = new List<int>();
			Type = new List<int>();
			buff = new List<int>();
			buffNew = new List<int>();
		}
	}

	public class CardSound
	{
		public List<string> AngrySound;
		public List<string> AtkSound;
		public List<string> DeathSound;
		public int HeroID;

		/// <summary>
		/// The three sound lists start empty, so a hero with no sounds of one kind gives an empty
		/// list rather than null.
		/// </summary>
		public CardSound()
		{
			AtkSound = new List<string>();
			DeathSound = new List<string>();
			AngrySound = new List<string>();
		}
	}

	public class CombatBase
	{
		public int CombatID;
		public int FbID;
		public int GetReward;
		public int GkID;
		public int Id;
		public string Name;
		public int OutType;
		public List<CombatCard> listCard;
		public int wave;

		public CombatBase()
		{
			listCard = new List<CombatCard>();
		}
	}

	public class CombatBuff
	{
		public string BuffID;
		public string Effect;
		public int Type;

		/// <summary>
		/// Effect starts empty, while BuffID stays null until set.
		/// </summary>
		public CombatBuff()
		{
			Effect = string.Empty;
		}
	}

	public class CombatCard
	{
		public int Camp;
		/// <summary>
		/// CardID is a 64-bit long, while CardShowID is a separate int. CombatCardPeopleNews keeps
		/// the same pair for each of its two cards.
		/// </summary>
		public long CardID;
		public int CardShowID;
		public int Fashion;
		public int Fullblood;
		public int IsBig;
		public int IsLive;
		public int LastAngry;
		public int Lastblood;
		public List<int> ListBuff;
		public string Name;
		public int OutOfTheWay;
		public int Positon;
		public int Quality;
		public int Type;
		public int sex;

		public CombatCard()
		{
			ListBuff = new List<int>();
		}
	}

	public class CombatCardPeople
	{
		public int AllWinTime;
		public int Camp;
		public long CardID;
		public int CardShowID;
		public int End;
		public int Fullblood;
		public int Harm;
		public int ID;
		public int Lastblood;
		public string Name;
		public int OldPosion;
		public int Positon;
		public int Quality;
		public int Type;
		public int WinTime;
	}

	/// <summary>
	/// Fields come in pairs suffixed 1 and 2, one set for each of two cards in the same record.
	/// </summary>
	public class CombatCardPeopleNews
	{
		public long CardID1;
		public long CardID2;
		public int CardShowID1;
		public int CardShowID2;
		public int CombatID;
		public string Name1;
		public string Name2;
		public int Quality1;
		public int Quality2;
		public int Round;
		public int Type;
	}

	public class CombatCopyName
	{
		public int All;
		public int Id;
		public int Wave;
	}

	public class CombatEffect
	{
		public List<Attack> ListAttack;
		public List<SkillMusic> ListSkillMusic;
		public List<Sound> ListSound;
		public List<Spell> ListSpell;
		public float ScreenVibration;
		public float SkillAnimation;
		public string SkillEffect;
		public float SkillEffectWaitTime;
		public int SkillID;
		public int SkillID2;
		public string SkillName;
		public float SkillType;
		public float Style;
		public float TimeEach;
		public float TimeWait;

		/// <summary>
		/// All four sub-lists start empty, while SkillEffect and SkillName remain null until
		/// assigned.
		/// </summary>
		public CombatEffect()
		{
			ListSkillMusic = new List<SkillMusic>();
			ListAttack = new List<Attack>();
			ListSound = new List<Sound>();
			ListSpell = new List<Spell>();
		}
	}

	public class CombatEffectBasics
	{
		public string EffectID;
		public int EffectType;
		public float EulerAngles;
		public int ImageBegin;
		public int ImageEnd;
		public string ImageID;
		public float KeepDirection;
		public float MoveX;
		public float MoveY;
		public float MoveZ;
		public float PlayDeltaTime;
		public float PlayNum;
		public float Rotation;
		public float RotationY;
		public float Size;
		public float Style;
	}

	public class CombatGet
	{
		public int ID;
		public int Num;
		public int Type;
	}

	public class CombatNews
	{
		public AttackedNews Attacker;
		public int ID;
		public List<AttackedNews> ListAttacked;
		public int Round;

		/// <summary>The attacker is filled in place, so it exists from the start.</summary>
		public CombatNews()
		{
			Attacker = new AttackedNews();
			ListAttacked = new List<AttackedNews>();
		}
	}

	public class EffectInfo
	{
		public string MapEffectID;
		public float MapX;
		public float MapY;
		public float Size;
	}

	public class EmbattleInfo
	{
		public int CardID;
		public int GeneralCamp;
		public string GeneralName;
		public int GeneralStar;
		public int GeneralsID;
		public int GeneralsLevel;
		public int LocationID;
	}
}
