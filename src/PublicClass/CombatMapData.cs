/*
 * Data holders for battle maps, map effects, monsters and the sound, music and spell timing
 * entries that CombatEffect lists. Map and MapEffect set their strings and list in field
 * initializers, so those members are never null on a new object.
 */
using System;
using System.Collections.Generic;

namespace PublicClass
{
	public class Map
	{
		public int ID;
		public string Map1 = string.Empty;
		public string Map2 = string.Empty;
		public string Map3 = string.Empty;
		public float EffectID;
	}

	public class MapEffect
	{
		public float ID;
		public float Type;
		/// <summary>
		/// Each MapEffect holds its EffectInfo entries, defined in CombatData.cs, in this list,
		/// which starts empty.
		/// </summary>
		public List<EffectInfo> listMapEffectInfo = new List<EffectInfo>();
	}

	public class Monster
	{
		public int ID;
		public int ImageID;
		public int IconID;
		public int Quality;
		public int skillid;
		public int angerskillid;
		public int HP;
		public int Type;
	}

	public class SkillMusic
	{
		public string SkillMusicID;
		public float MusicStartTime;
		public float MusicWaitTime;
		public float MusicEndTime;
	}

	public class Sound
	{
		public string SoundID;
		public float SoundWaitTime;
		public float SoundStartTime;
		public float SoundEndTime;
	}

	public class Spell
	{
		public string SpellEffect;
		public float SpellEffectWaitTime;
		public float SpellEffectType;
		public float SpellEffectSpeed;
		public float SpellEffectLastTime;
	}

	public class WordBoss
	{
		public long RoleId;
		public int RoleLevel;
		public string RoleName;
		public long RoleKill;
		public string RoleUnion;
		public int RoleRank;
	}
}
