namespace PublicClass
{
	// Numbers written out are the ones the code compares with table, server or layout values;
	// the rest only need to differ from each other.

	// Building ids of the corps tables: 1 is the corps level (the hall screen), 2 the shop,
	// 3 the temple, 4 the duplicate. The up-level box names them by the member an id matches
	// (HRLogicArmyCorpBoxManager.GetBulidNameByBulidId): FLAG the hall, MELART the shop,
	// HALL the temple, CENTUN the duplicate.
	public enum ARMYCORPBULID
	{
		FLAG = 1,
		MELART = 2,
		TEMPLE = 3,
		HALL = 3,
		CENTUN = 4,
	}

	public enum ARMYCORPMEMBERTYPE
	{
		MEMBER, DEPUTYHEAD, HEAD,
	}

	public enum ARMYCORPSCENETYPE
	{
		NOTSCNEN, MAINUI, HALL, TEMPLE, SHOP, MEMBER, DYNAMIC, NOTE, ARMYCORPLIST,
	}

	// Same numbers as HRSceneManager.BAGFULLTYPE.
	public enum BAGINFOTYPE
	{
		TREASURE = 1, EQUIPMENT, MILITARYGENERAL, PROP, EQUIPMENTFRAGMENT,
	}

	public enum BufferIDs
	{
		DEFAULTBUFF = 0,
	}

	// 1 world, 2 private, 3 corps, 4 GM: the channel numbers of the chat tabs.
	public enum CHATTYPE
	{
		Null = 0,
		World = 1,
		Private = 2,
		Legion = 3,
		GM = 4,
	}

	// OutOfTheWay of a combat card; the tables leave it 0 for a card on the field from the start.
	public enum COMBATCARDSTATUS
	{
		NORMAL = 0, DIE, GETOUT_NOMAL, GETOUT,
	}

	// Map weather: 1 leaves, 2 rain.
	public enum COMBATMAPWEATHERTYPE
	{
		WEATHER4 = 4,
	}

	// Hit result 2 shows effect 1002.
	public enum COMBATRESULT
	{
		CRIT = 2,
	}

	// CombatGet type of the spoils of a people fight (settlements ask for types 0 and 9).
	public enum COMBATRLUES
	{
		PEOPLE = 9,
	}

	// Slots 1 to 6 of each line; 0 is the middle.
	public enum COMBATROLEPOSITION
	{
		POS_ZHONGJIAN = 0,
		POS_1 = 1,
		POS_6 = 6,
	}

	// Camp 1 is the player's side, drawn at the bottom.
	public enum COMBATSIDE
	{
		SIDE_BODY = 1,
		SIDE_TOP = 2,
	}

	// Anger is full at 4.
	public enum COMBATSKILLTYPE
	{
		BIGSKILL = 4,
	}

	// IsLive 1 is alive, 2 and 3 dead.
	public enum COMBATSTATE
	{
		IS_LIVE = 1,
	}

	// Sent to the server as the combat type and used as the map id.
	public enum COMBATTYPE
	{
		NomerMonster, SpecialMonster, ActivityMonster, TreeMonster, Fiend, Panda, Player, PVEPeople,
		Arena, Tournament, Plunder, DVD, Testtower, GeneralCard,
	}

	public enum DUPLICATEDIFFICULTY
	{
		EASY = 1,
	}

	// Three chest buttons.
	public enum DUPLICATEPASSPLCE
	{
		MAX = 3,
	}

	public enum DUPLICATEREWARDICONTYPE
	{
		SMALLBOXBG, MIDBOXBG, LARGEBOXBG,
	}

	public enum DUPLICATEWAVE
	{
		ONE = 1,
	}

	// Width in pixels of one star.
	public enum DUPLICATEWIDTHOFSTAR
	{
		VALUEOFSTAR = 30,
	}

	// Mail type ids.
	public enum EMAILTYPE
	{
		EMAILTYPE_ADDALLY = 20,
		EMAILTYPE_ADDALLYHAVE = 21,
		EMAILTYPE_ADDALLYREFUSE = 22,
		EMAILTYPE_GIVEGOODS = 23,
		EMAILTYPE_SUBGOODS = 25,
		EMAILTYPE_ACTIVITY = 26,
	}

	// Monster column of the general table.
	public enum EMilitaryGeneralForce
	{
		Strong_Boss = 1,
	}

	// Same numbers as the equipment place of each slot.
	public enum EQUIPTYPE
	{
		Helmet = 1, Jewelry, Weapon, Armor, Book, Horse,
	}

	// Equipment places 1 to 4.
	public enum EquipMentPlaceType
	{
		Rider = 1, Sport, Math, Fine,
	}

	// Suit column: 0 is no set.
	public enum EquipSuitStatus
	{
		EquipSuitNot = 0,
	}

	// Reset reply: 1 can fight again at once, 0 a vigor item was spent.
	public enum FIGHTTYPEENUM
	{
		CLEAR = 0,
	}

	// Gift state from the server: 0 not yet, 1 taken, 2 can be taken.
	public enum GIFTTYPE
	{
		CanNotGet = 0,
		Geted = 1,
		CanGet = 2,
	}

	// 1 asks for the whole list; place 5 is a fragment in the bag.
	public enum GOODPLACETYPE
	{
		TG_P_HUMAN = 1,
		TG_P_BAG = 5,
	}

	public enum GUIDEDISPLAYTYPE
	{
		TextContent, ClickPrompt, NewSystem, SelectBtn,
	}

	// Indexes of the mail screen's top buttons.
	public enum HR_MAINUI_TOPMENUTYPE
	{
		TOP_MENU_COUNTRY = 1,
		TOP_MENU_ALLPICTURELOOK = 2,
		TOP_MENU_SYSTEM = 3,
	}

	public enum HeroExpandTypes
	{
		GETCOMBAT = 0,
	}

	// Icon types: 3 general, 9 the player's role, 10 monster.
	public enum ICONTYPE
	{
		General = 3,
		Hero = 9,
		Monster = 10,
	}

	// Quality levels run from 1.
	public enum ITEMPINZHIENUM
	{
		WHITE = 1,
	}

	// Names are the main screen's button objects.
	public enum MAINUIBUTTONTYPE
	{
		BtnHome, BtnLineUp, BtnDuplicate, BtnActivity, BtnShop, BtnReward, BtnArmyCorp, BtnMember,
		BtnLeaveMessage, BtnDynamic,
	}

	public enum MAINUISUPERSCRIPT
	{
		DAYTASKS, TREVIFOUNTAIN, WAREHOUSE, MAIL, DAYTASK, SERVERREWARD, LEVELREWARD, REWARD,
		MYSTERYTRADERS, DAIMON, ATHLETICS, COPY, ASSOCIATION, ASSOCIATIONMEMBER, DRAGONTREASURE,
		FAMOUSGENERAL, SHOP,
	}

	// Scene ids of the tips tables; GENERAL, MENGJIANG and MONSTER are icon types (see ICONTYPE).
	public enum MAINUITYPE
	{
		Home, LineUp, Duplicate,
		GENERAL = 3,
		Activity, Shop, Backpack, Equipment, General,
		MENGJIANG = 9,
		MONSTER = 10,
		Protagonist, MilitaryGeneralAdvanced, OthersMilitaryGeneral, ArmyCorp, Astrology,
		GuildWarEmbattle, Illustrations, Indiana, TrialTower, TIPS_OTHER,
	}

	// Item ids of b_props_tb: VIGOR is 体力丹.
	public enum MATERIAID
	{
		VIGOR = 20007,
	}

	// Monster column of the general table.
	public enum MONSTERORPLAYER
	{
		MONSTER = 1,
	}

	public enum MYSTERYSHOP
	{
		Null,
	}

	public enum NOVICEGUIDE
	{
		GuideSceneLevel,
	}

	// Guide event ids.
	public enum NOVICEGUIDEENUM
	{
		ID1009 = 1009,
		ID1020 = 1020,
		ID1042 = 1042,
		ID1045 = 1045,
		ID1123 = 1123,
	}

	public enum NOVICE_GROUP_INDEX
	{
		NewSystem_Personal_Go_Mail, NewSystem_Praise_Go_Return,
	}

	public enum OPENMAILWAY
	{
		FromHome,
	}

	public enum OPENSOULINFOWAY
	{
		FromSoulIntro, FromSoulList, FromSoulBag, FromEquipSoul,
	}

	// Result 0 is success.
	public enum OPERATERESULTENUM
	{
		SUCCEED = 0,
	}

	// Last digit of a plot id (10 * id + type), so below 10.
	public enum PLOTDIALOGUEEVENTTYPE
	{
		EventTypeNone = 0, CombatStart, CombatEnd, CombatMonsterStart, CombatMonsterEnd, CombatCallNPC,
	}

	// Icon types. JudgtPropIdType gives 0 unknown, 1 general, 2 equipment; the others sit above
	// the icon types the callers pass (1, 3, 9 to 18).
	public enum PROPTYPE
	{
		EQUIPMENT = 2,
		ZHIBI = 19, SOWRD, FIREARM, CASSOCK, CASQUE, NECKLACE, SHOES, HORSE,
		PDIFENCE, PHIT, MDIFENCE, MHIT, DART, TREASURE,
	}

	// Key of a combat number font ("1" to "4").
	public enum PUBLICUIEFFECT
	{
		TWINKLE = 4,
	}

	// End of a card in a round; 0 fights on.
	public enum PlayerHurtType
	{
		Win = 1,
		Die = 2,
	}

	// Result 0 is success.
	public enum RESULTTYPE
	{
		SUCCESS = 0,
	}

	public enum ROLEBROADCASTTYPE
	{
		Local,
	}

	public enum ROLEDATATYPE
	{
		Level, Exp, Phy, Pati, Gold, Silver, GenerSoul, JadeSoul, Popular, LegionContr,
		PhyMaxLimit, PatiMaxLimit, PhyRecoveryTime, PatiRecoveryTime, PhyBackFullTime, PatiBackFullTime,
		FirstEncharge, FightNum,
	}

	public enum ROLEICONTYPE
	{
		LevelReward, ServerReward,
	}

	// Server sex: 0 girl, 1 boy.
	public enum ROLESEXTYPE
	{
		None = -1,
		Girl = 0,
		Boy = 1,
		WOMEN = 2,
	}

	// Card show ids of the player's role.
	public enum SEXIMAGEID
	{
		GIRL = 99998,
		BOY = 99999,
	}

	public enum SOULSTATE
	{
		OfTrue, VirtualCents, YuenSin, WangXian, EmperorXian,
	}

	public enum THEWAYOFSHARE
	{
		None, CircleOfFriends, SinaMcroblog,
	}

	public enum TIPSTYPE
	{
		Props, Equipment, Treasure, Generals, Hero, Fashion,
	}

	// Icon types of equipment places 1 to 4.
	public enum TipsPreIconType
	{
		Icon1 = 11, Icon2, Icon3, Icon4,
	}

	public enum move_EFFECT
	{
		PK,
	}
}
