/*
 * Keeps the client-side state of one combat at a time as a lazily created singleton. It asks the
 * game server for a battle, parses the returned cards, rewards and result, pulls the turn-by-turn
 * battle report in numbered chunks, and afterwards routes the player back to the scene that
 * matches the combat type. Requests are posted as "SendPhpMessage" notifications, and replies come
 * back to private handlers registered by method name, so each handler's name must keep matching
 * its string. SetCombatInitialBattle either plays a locally configured list of battle ids or calls
 * SendCombatListGet, whose handler ProcessCombatListGet then starts the report fetch. A second
 * path drives multi-player combats: a server push fills a header, then two chunk loops fetch the
 * card list and the replay list, while getters expose the shared fields to the combat scenes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;

//战斗管理器
public class HRLogicCombat : GTLogic
{
    /// <summary>
    /// Single shared instance, created on the first GetInstance call and returned on every later
    /// call.
    /// </summary>
    protected static HRLogicCombat mInstance;

    //战斗请求CombatList成功
    protected bool mBegin = false;
    /// <summary>
    /// mPlayXml and mJump are only stored and read through their accessors; nothing in this class
    /// branches on them.
    /// </summary>
    protected bool mPlayXml = false;
    protected bool mJump = false;
    /// <summary>
    /// Damage total read from key "o" of the combat-start reply in ProcessCombatListGet and exposed
    /// through GetmHarm.
    /// </summary>
    protected int mHarm = 0;

    //是否正在播放
    protected bool mIsPlaying = false;

    //战斗类型
    protected COMBATTYPE mType;

    //战斗中奖励基础数据 物品数量
    protected int mPropNum = 0;      //物品数量 
    /// <summary>
    /// Soul, prop, exp and endurance counts come from keys f, e, g and i of the combat-start reply;
    /// ProcessCombatPeopleBeginGetNews overwrites only mExpNum and mGold.
    /// </summary>
    protected int mSoulNum = 0;      //魂数量 
    protected int mExpNum = 0;       //经验数量 
    protected int mEnduranceNum = 0;       //耐力 
    /// <summary>
    /// Both power values come from keys j and k of the combat-start reply. mGold comes from key l
    /// there, or from key m of the multi-player header.
    /// </summary>
    protected int mFigth1 = 0;   //战斗前战斗力
    protected int mFigth2 = 0;   //战斗后战斗力
    protected int mGold = 0;    //游戏中【铜钱 】数量
    /// <summary>
    /// When null, the next successful combat-start reply triggers the chunked report fetch. When
    /// set, the ids are played from local config and the server report is not requested
    /// automatically.
    /// </summary>
    protected List<int> mBattleListID = null; //ID列表
    //战斗中奖励列表数据
    protected List<CombatGet> mListGetAll = new List<CombatGet>();

    //战斗卡牌列表基础数据
    protected List<CombatCard> mListCardAll = new List<CombatCard>();
    /// <summary>
    /// Re-entry guard for SetCombatInitialBattle. It is set when a battle starts and cleared by
    /// OnEndPlayCombatClick, by GotoFirstCopy, or when the supplied id list is empty.
    /// </summary>
    protected bool mIsCombatIng = false;   //是否正在战斗中

    protected bool mIsNpc = false;   //是否可以换头

    //战斗前副本基础数据
    protected float mFast = 1.0f;
    protected bool mTrust = true;
    /// <summary>
    /// Chapter, copy and level ids are sent as keys f, g and h of every combat-start request.
    /// SetCombatInitialBattle zeroes them before a server combat unless the type is Tournament.
    /// </summary>
    protected int mCheckpoint = 0;//章节ID
    protected int mCopy = 0;//副本ID
    protected int mLevel = 0;//关卡ID
    protected string mCopyName = string.Empty;//战斗开始之前，副本名称
    /// <summary>
    /// When true together with mLevel 1, a NomerMonster start plays the configured battle list for
    /// mCheckpoint/mCopy instead of asking the server.
    /// </summary>
    protected bool mFirst = false;//副本是否第一次收到评分奖励

    /// <summary>
    /// Sent as key i of the combat-start request. After a Plunder combat it is matched against
    /// reward ids to choose the return scene. It is zeroed before server combats of any other type.
    /// </summary>
    protected int mRob = 0;

    /// <summary>
    /// Defaults to 3 and is reset to 3 for ActivityMonster and Panda starts; the six-argument
    /// SetCopyInfo overwrites it.
    /// </summary>
    protected int mAllStar = 3;

    /// <summary>
    /// False while a combat-start request is in flight. Set back to true once its reply is handled,
    /// whatever the result code.
    /// </summary>
    protected bool mNewsIsOver = false;


    //请求CombatList，返回通知id
    private string mReturnCombatListGet = null;

    /// <summary>
    /// Flag that GetOutBackHome polls after a failed load. SetMoverActive(false) at each start
    /// rearms the wait, and only SetMoverActive changes it.
    /// </summary>
    protected bool mOver = false;

    // 获取CombatNewsList //评论的数量

    protected int mListCombatNewCountAll;
    /// <summary>
    /// Total report rows and rows per request, both taken from the combat-start reply.
    /// SendCombatNewsListGetStart0 splits its requests with them, and loading is complete when the
    /// received row count meets the total.
    /// </summary>
    protected int mListCombatNewCountEach; //CombatList获取成功，获得的，数据容量
    /// <summary>
    /// Replaced by key d of the start reply, then again by the id passed to
    /// SendCombatNewsListGetStart.
    /// </summary>
    protected int mCombatID;  //战斗ID
    /// <summary>
    /// Reset to zero when any chunked fetch starts, and advanced by one chunk size after each
    /// incomplete solo report reply.
    /// </summary>
    protected int mDicCount;
    /// <summary>
    /// CardID of the last parsed card of camp 1 (mID1) and of any other camp (mID2). With several
    /// cards per side, the last one enumerated wins.
    /// </summary>
    protected long mID1;
    protected long mID2;

    //战报
    protected Dictionary<int, CombatNews> mDicAllNews = new Dictionary<int, CombatNews>();
    /// <summary>
    /// Holds one empty CombatNews per received report row and serves only as a counter against
    /// mListCombatNewCountAll. The parsed data lives in mDicAllNews, keyed by report id.
    /// </summary>
    protected List<CombatNews> mListAllNews = new List<CombatNews>();
    //战报成功，获取返回通知id
    private string mReturnCombatNewsListGet = null;
    //战斗胜负结果，true胜，false败
    protected bool mResult = false;

    //回复生命
    private SelfCombatPlayer mReturnCombatReviveSelf = null;
    /// <summary>
    /// Notification name posted after every revive reply, whether it succeeded or not.
    /// </summary>
    private string mReturnCombatRevive = null;

    /// <summary>
    /// Callback name stored by ShowGetEffect so the effect scene can read it back.
    /// </summary>
    public string mFunctionName = null;

    private int mGetEffectType = 1;//1胜利，2失败

    #region 多人战斗胜利  失败
    //多人战斗胜利  失败
    //自己ID
    protected long mCombatPeopleId = 0;
    /// <summary>
    /// Multi-player header: combat type, plus total and per-request counts for the card stream
    /// (AllNews/EachNews) and the replay stream (ReportAllNews/ReportEachNews). All are set by
    /// ProcessCombatPeopleBeginGetNews.
    /// </summary>
    protected int mCombatPeopleType = 1;
    protected int mCombatPeopleAllNews;
    protected int mCombatPeopleEachNews;
    protected int mCombatPeopleReportAllNews;
    protected int mCombatPeopleReportEachNews;
    public string mPeopleName1 = string.Empty;//胜利者名字
    public string mPeopleName2 = string.Empty;//失败者名字
    public int mAllNum = 0;//总伤害
    /// <summary>
    /// True from SendCombatPeopleBegin until the card stream completes or a card chunk fails.
    /// </summary>
    public bool mIsLoading = false;

    //返回的战斗数据
    private string mReturnCombatPeopleListGet = null;
    //返回的战报数据
    protected Dictionary<int, List<CombatCardPeople>> mDicCombatPeopleNews = new Dictionary<int, List<CombatCardPeople>>();
    /// <summary>
    /// Flat list of every multi-player card row received. Its Count is compared with
    /// mCombatPeopleAllNews to detect completion.
    /// </summary>
    protected List<CombatCardPeople> mListCombatPeopleNews = new List<CombatCardPeople>();
   
    //回放战斗ID
    protected long mCombatPeopleReportId = 0;
    /// <summary>
    /// True while replay chunks are loading; cleared when all have arrived or a chunk fails.
    /// </summary>
    public bool mLoadingReport = false;
    //返回的回放战报数据
    protected List<CombatCardPeopleNews> mListCombatPeopleReportNews = new List<CombatCardPeopleNews>();
    /// <summary>
    /// Replay rows keyed by round. Only the first row of each round is kept here, while
    /// mListCombatPeopleReportNews keeps them all.
    /// </summary>
    protected Dictionary<int, CombatCardPeopleNews> mDicCombatPeopleReportNews = new Dictionary<int, CombatCardPeopleNews>();
    /// <summary>
    /// Notification name posted when the replay stream is complete.
    /// </summary>
    private string mReturnCombatPeopleListReportGet = null;

    #endregion
    /// <summary>
    /// Read only by OpenReprotList.
    /// </summary>
    public bool mOpenReoprt = false;
    public void SetmFast(float key)
    {
        mFast = key;
    }
    
    /// <summary>
    /// Returns the speed stored by SetmFast.
    /// </summary>
    public float GetmFast0()
    {
        return mFast;
    }
    
    /// <summary>
    /// Returns a fixed 1.0 whatever SetmFast stored; GetmFast0 is the accessor that reads the
    /// stored value.
    /// </summary>
    public float GetmFast()
    {
        
        return 1.0f; 
    }

    public float GetmFastTest()
    {
        return 1.0f;
    }

    public bool GetmBegin()
    {
        return mBegin;
    }
    public void SetmBegin(bool key)
    {
        mBegin = key;
    }

    public bool GetmPlayXml()
    {
        return mPlayXml;
    }
    public void SetmPlayXml(bool key)
    {
        mPlayXml = key;
    }

    public bool GetmJump()
    {
     
        return mJump;
    }
    public void SetmJump(bool key)
    {
        mJump = key;
    }

    public bool GetmTrust()
    {
        return mTrust;
    }
    public void SetmTrust(bool key)
    {
        mTrust = key;
    }

    public int GetmHarm()
    {
    
        return mHarm;
    }

    protected string mName2 = string.Empty;

    public string GetmName2()
    {
        return mName2;
    }

    public void SetmName2(string name)
    {
        mName2 = name;
    }

    public bool GetmIsPlaying()
    {
        return mIsPlaying;
    }

    public void SetmIsPlaying(bool key)
    {
        mIsPlaying = key;
    }

    public COMBATTYPE GetmType()
    {
        return mType;
    }

    public int GetmPropNum()
    {
        return mPropNum;
    }

    public int GetmSoulNum()
    {
        return mSoulNum;
    }

    public int GetmExpNum()
    {
        return mExpNum;
    }

    public int GetmEnduranceNum()
    {
        return mEnduranceNum;
    }

    //根据物品ID获取奖励数量
    public int GetNumByID(int id)
    {
        // Linear scan of the reward list. Returns the Num of the first entry with this item id, or
        // 0 when none matches, so a result of 0 can mean either an absent item or a zero count.
        for (int i = 0, count = mListGetAll.Count; i < count; i++)
        {
            if (mListGetAll[i].ID == id)
            {
                return mListGetAll[i].Num;
            }
        }
        return 0;
    }

    public int GetmFigth1()
    {
        return mFigth1;
    }

    public int GetmFigth2()
    {
        return mFigth2;
    }

    public int GetmGold()
    {
        return mGold;
    }

    public List<CombatCard> GetmListCardAll()
    {
        return mListCardAll;
    }

    //获取己方卡牌列表
    public List<CombatCard> GetmListCardAll(int id)
    {
        // Has two sources. For a NomerMonster combat with a configured CombatBase, the configured
        // cards of both camps are patched in place and that same list is returned. Otherwise the
        // player's side is built from formation slots 1 to 6.
        CombatBase combatBase = HRXmlCombat.GetInstance().GetCombatBaseForID(id);
        if (combatBase != null && mType == COMBATTYPE.NomerMonster)
        {
            for (int i = 0, count = combatBase.listCard.Count; i < count; i++)
            {
                CombatCard card = combatBase.listCard[i];
                // Camp 1 cards take the main role id and a fixed LastAngry of 2.
                if (card.Camp == 1)
                {
                    card.CardID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
                    card.LastAngry = 2;
                }
                // These two show ids are replaced by the general in formation slot 1: its Star
                // minus one becomes the quality and its GeneralId the show id, with Type forced to
                // 6.
                if (card.CardShowID == 99999 || card.CardShowID == 99998)
                {
                    card.Quality = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1).Star - 1;
                    card.CardShowID = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1).GeneralId;
                    card.Type = 6;
                }
                else
                {
                    // Other configured cards take their quality through ReturnQualityByShowID and
                    // their type from the monster table.
                    card.Quality = ReturnQualityByShowID(card.CardShowID);
                    card.Type = HRXmlCombat.GetInstance().GetMonsterForID(card.CardShowID).Type;
                }
            }
            return combatBase.listCard;
        }

        List<CombatCard> cardList = new List<CombatCard>();
        // Empty slots are skipped, so the list holds 0 to 6 cards. Positon keeps the slot number,
        // not the list index.
        for (int position = 1; position <= 6; position++)
        {
            MilitaryGeneralData general = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereId(position);
            if (general != null)
            {
                CombatCard card = new CombatCard();
                card.Camp = 1;
                card.CardShowID = general.GeneralId;
                card.OutOfTheWay = 0;
                // Star is shifted down by one, similar to the offset that ProcessCombatListGet and
                // ReturnQualityByShowID apply to qualities above 1.
                card.Quality = general.Star - 1;
                card.Name = general.Name;
                card.Positon = position;
                card.Type = general.Camp;
                // Show ids above 99000 also copy the FashionID of the bag returned by
                // GetWhereFashionBag.
                if (card.CardShowID > 99000)
                {
                    FashionBag fashionBag = HRLogicFashion.GetInstance().GetWhereFashionBag();
                    card.Fashion = fashionBag.FashionID;
                }
                cardList.Add(card);
            }
        }
        return cardList;
    }

    //获取怪物卡牌列表
    public List<CombatCard> GetmListMonsterCardAll(int id, out int outtype)
    {
        // outtype starts at 2 and is replaced only by a configured OutType, taken from the combat
        // base or the pass location data.
        List<CombatCard> cardList = new List<CombatCard>();
        outtype = 2;
        CombatBase combatBase = HRXmlCombat.GetInstance().GetCombatBaseForID(id);
        // A configured CombatBase wins for NomerMonster combats. Its list is returned as-is apart
        // from Type, so the caller receives both camps.
        if (combatBase != null && mType == COMBATTYPE.NomerMonster)
        {
            outtype = combatBase.OutType;
            for (int i = 0, count = combatBase.listCard.Count; i < count; i++)
            {
                CombatCard card = combatBase.listCard[i];
                if (card.CardShowID == 99999 || card.CardShowID == 99998)
                {
                    card.Type = 6;
                }
                else
                {
                    card.Type = HRXmlCombat.GetInstance().GetMonsterForID(card.CardShowID).Type;
                }
            }
            return combatBase.listCard;
        }

        // For the remaining types, the enemy lineup is six show ids, one per position, read from
        // the duplicate tables. isBigs stays all zero for activity and Panda combats.
        int[] locations = null;
        int[] isBigs = null;
        if (mType == COMBATTYPE.ActivityMonster || mType == COMBATTYPE.Panda)
        {
            ActivitesDuplicateData.MonsterInfo monsterInfo = HRXmlDuplicate.GetInstance().GetActivitesDuplicateDataMonsterInfoByID(id);
            if (monsterInfo != null)
            {
                outtype = 2;
                locations = new int[] { monsterInfo.Location1, monsterInfo.Location2, monsterInfo.Location3,
                                        monsterInfo.Location4, monsterInfo.Location5, monsterInfo.Location6 };
                isBigs = new int[6];
            }
        }
        else if (mType == COMBATTYPE.SpecialMonster)
        {
            ElitesDuplicateLocationData eliteData = HRXmlDuplicate.GetInstance().GetElitesDuplicateLocationDataById(id);
            if (eliteData != null)
            {
                outtype = 2;
                locations = new int[] { eliteData.Location1, eliteData.Location2, eliteData.Location3,
                                        eliteData.Location4, eliteData.Location5, eliteData.Location6 };
                isBigs = new int[] { eliteData.IsBigL1, eliteData.IsBigL2, eliteData.IsBigL3,
                                     eliteData.IsBigL4, eliteData.IsBigL5, eliteData.IsBigL6 };
            }
        }
        else if (mType == COMBATTYPE.NomerMonster)
        {
            // Reached when a NomerMonster id has no CombatBase entry; the pass location data
            // supplies the lineup and its own OutType.
            DuplicatePassLocationData passData = HRXmlDuplicate.GetInstance().GetDuplicatePassLocationDataById(id);
            if (passData != null)
            {
                outtype = passData.OutType;
                locations = new int[] { passData.Location1, passData.Location2, passData.Location3,
                                        passData.Location4, passData.Location5, passData.Location6 };
                isBigs = new int[] { passData.IsBigL1, passData.IsBigL2, passData.IsBigL3,
                                     passData.IsBigL4, passData.IsBigL5, passData.IsBigL6 };
            }
        }
        else if (mType == COMBATTYPE.Testtower)
        {
            // Trial-tower lineups come ready-made from the test combat table. Each card gets its
            // quality recomputed and OutOfTheWay set to 10, and the method returns before the
            // location loop.
            CombatBase testBase = HRXmlCombat.GetInstance().GetTestCombatBaseForID(id);
            if (testBase != null)
            {
                outtype = 2;
                for (int i = 0, count = testBase.listCard.Count; i < count; i++)
                {
                    testBase.listCard[i].Quality = ReturnQualityByShowID(testBase.listCard[i].CardShowID);
                    testBase.listCard[i].OutOfTheWay = 10;
                }
                return testBase.listCard;
            }
        }

        // Each non-zero location becomes an enemy card at position index+1. For example, locations
        // {0, X, 0, 0, 0, Y} give two cards at positions 2 and 6. When no table row is found,
        // locations stays null and an empty list is returned.
        if (locations != null)
        {
            for (int i = 0; i < locations.Length; i++)
            {
                if (locations[i] != 0)
                {
                    CombatCard card = new CombatCard();
                    card.Camp = 2;
                    card.CardShowID = locations[i];
                    card.Positon = i + 1;
                    card.IsBig = isBigs[i];
                    card.CardID = 0;
                    card.Quality = ReturnQualityByShowID(card.CardShowID);
                    cardList.Add(card);
                }
            }
        }

        // Type comes from the monster table. A show id missing from the table keeps the card's
        // default Type and is logged.
        for (int i = 0; i < cardList.Count; i++)
        {
            Monster monster = HRXmlCombat.GetInstance().GetMonsterForID(cardList[i].CardShowID);
            if (monster != null)
            {
                cardList[i].Type = monster.Type;
            }
            else
            {
                Debug.Log(cardList[i].CardShowID + "is not in monster");
            }
        }
        return cardList;
    }

    /// <summary>
    /// Maps a monster's table quality to the display quality. Values above 1 drop by one (4 becomes
    /// 3), values of 1 or less are kept, and an unknown id yields 1.
    /// </summary>
    private int ReturnQualityByShowID(int ID)
    {
        Monster monster = HRXmlCombat.GetInstance().GetMonsterForID(ID);
        if (monster != null)
        {
            if (monster.Quality > 1)
            {
                return monster.Quality - 1;
            }
            return monster.Quality;
        }
        return 1;
    }

    public List<CombatGet> GetmListGetAll()
    {
        // Returns a new list holding the same CombatGet entries, so callers can add or remove
        // items without touching mListGetAll.
        return new List<CombatGet>(mListGetAll);
    }

    /// <summary>
    /// Filters rewards by Type and keeps the original order; the two-argument overload accepts
    /// either of two types.
    /// </summary>
    public List<CombatGet> GetmListGetAllByType(int type)
    {
        List<CombatGet> tmpList = new List<CombatGet>();
        for (int i = 0, count = mListGetAll.Count; i < count; i++)
        {
            if (mListGetAll[i].Type == type)
            {
                tmpList.Add(mListGetAll[i]);
            }
        }
        return tmpList;
    }

    public List<CombatGet> GetmListGetAllByType(int type, int type2)
    {
        List<CombatGet> tmpList = new List<CombatGet>();
        for (int i = 0, count = mListGetAll.Count; i < count; i++)
        {
            if (mListGetAll[i].Type == type || mListGetAll[i].Type == type2)
            {
                tmpList.Add(mListGetAll[i]);
            }
        }
        return tmpList;
    }

    public List<int> GetmBattleListID()
    {
        return mBattleListID;
    }

    public void SetmIsCombatIng(bool active)
    {
        mIsCombatIng = active;
    }

    public void SetmIsNpc(bool active)
    {
        mIsNpc = active;
    }

    public bool GetmIsNpc()
    {
        return mIsNpc;
    }

    /// <summary>
    /// Lazy singleton accessor; InstanceLogic is called only when no instance is cached yet.
    /// </summary>
    public static HRLogicCombat GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = InstanceLogic<HRLogicCombat>();
        }
        return mInstance;
    }

    protected override void OnClearData()
    {
        base.OnClearData();
    }

    /// <summary>
    /// Each observer is bound by handler method name, so renaming any Process* method breaks its
    /// delivery. Runs through OnRegesterNotification.
    /// </summary>
    private void RegisterMessage()
    {
        //【01-S111战斗获取信息】 
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCombatListGet");
        //服务器返回的CombatList有数据
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSetCombatInitialBattle");

        //【02-S112战斗过程】
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCombatNewsListGet");

        //回复生命
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCombatRevive");

        //是否有战斗返回
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCombatPeopleListGet");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCombatPeopleListReportGet");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCombatPeopleBegin");
        RegisterOnlyReceiveMessage();
    }


    /// <summary>
    /// Besides adding the observer, maps the G_MANY_COMBAT_UPDATE server message to
    /// ProcessCombatPeopleBeginGetNews, which is how multi-player results reach this class without
    /// a request of its own. It is public, so it can be called on its own as well as from
    /// RegisterMessage.
    /// </summary>
    public void RegisterOnlyReceiveMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCombatPeopleBeginGetNews");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_MANY_COMBAT_UPDATE.ToString(), "ProcessCombatPeopleBeginGetNews", true);
    }

    //细节
    protected override void OnRegesterNotification()
    {
        // The base registration runs first, then this class's own observers.
        base.OnRegesterNotification();
        RegisterMessage();
    }

    //获取是否第一次进本
    public bool GetmIsFirst()
    {
        return mFirst;
    }

    public int GetmAllStar()
    {
        return mAllStar;
    }

    //服务器返回的CombatList有数据
    public void SetCombatInitialBattle(long id, List<int> listID, COMBATTYPE type)
    {
        // A second call while a combat is active is ignored, so the previous combat must end
        // through OnEndPlayCombatClick before another can start.
        if (mIsCombatIng)
        {
            return;
        }
        // Rearms the GetOutBackHome wait for this combat.
        SetMoverActive(false);
        mIsCombatIng = true;
        HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(true);
        HRLogicBag.GetHRLogicBag().SetCombatType(true);


        HRSceneManager.GetInstance().ShowWaitingScene(true);

        // Some types get fixed ids and battle lists. TreeMonster always uses server id 1, while
        // ActivityMonster and Panda replace the list contents with three fixed battle ids, reset
        // stars to three and swap in their own id.
        if (type == COMBATTYPE.TreeMonster)
        {
            id = 1;
        }

        if (type == COMBATTYPE.ActivityMonster)
        {
            // The caller's list object is cleared and refilled in place, so the caller sees the
            // new ids too.
            listID.Clear();
            listID.Add(2);
            listID.Add(3);
            listID.Add(4);
            mAllStar = 3;
            id = 89001;
        }

        if (type == COMBATTYPE.Panda)
        {
            listID.Clear();
            listID.Add(5);
            listID.Add(6);
            listID.Add(7);
            mAllStar = 3;
            id = 89002;
        }
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // Guide path: a null list with id 9901 plays the configured battles of 87000/80000
        // locally. It marks the copy as first and level 1 and opens the combat scenes without
        // contacting the server. An empty config list falls through to the later paths.
        if (listID == null && id == 9901)
        {
            //战斗引导第一副本
            List<int> mCombatlist = HRXmlCombat.GetInstance().GetCombatBaseListForID(87000, 80000);
            if (mCombatlist.Count > 0)
            {
                mFirst = true;
                mLevel = 1;
                HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(true);
                HRLogicBag.GetHRLogicBag().SetCombatType(true);
                mBattleListID = new List<int>();
                mBattleListID.Clear();
                mBattleListID = mCombatlist;
                List<GTScene> openSceneList = GTSceneManager.GetInstance().GetOpenSceneList();

                List<Type> sceneClasses = new List<Type>();
                List<PANELTYPE> panelClasses = new List<PANELTYPE>();
                sceneClasses.Add(typeof(HRSceneCombat));
                panelClasses.Add(PANELTYPE.PanelScene);
                sceneClasses.Add(typeof(HRSceneCombatUI));
                panelClasses.Add(PANELTYPE.PanelMainUI);
                GTSceneManager.GetInstance().ShowScene(sceneClasses, panelClasses, openSceneList, true);
                mType = type;
                return;
            }
        }

        // A first visit at level 1 of a NomerMonster copy plays the configured battles for the
        // current mCheckpoint/mCopy; GotoFirstCopy relies on this branch.
        if (type == COMBATTYPE.NomerMonster && mFirst && mLevel == 1)
        {
            List<int> mCombatlist = HRXmlCombat.GetInstance().GetCombatBaseListForID(mCheckpoint, mCopy);
            if (mCombatlist.Count > 0)
            {
                HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(true);
                HRLogicBag.GetHRLogicBag().SetCombatType(true); 
                mBattleListID = new List<int>();
                mBattleListID.Clear();
                mBattleListID = mCombatlist;
                List<GTScene> openSceneList = GTSceneManager.GetInstance().GetOpenSceneList();

                List<Type> sceneClasses = new List<Type>();
                List<PANELTYPE> panelClasses = new List<PANELTYPE>();
                sceneClasses.Add(typeof(HRSceneCombat));
                panelClasses.Add(PANELTYPE.PanelScene);
                sceneClasses.Add(typeof(HRSceneCombatUI));
                panelClasses.Add(PANELTYPE.PanelMainUI);
                GTSceneManager.GetInstance().ShowScene(sceneClasses, panelClasses, openSceneList, true);
                mType = type;
                return;
            }
        }

        HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(true);
        HRLogicBag.GetHRLogicBag().SetCombatType(true);
        // mBattleListID ends up referencing the caller's list, or null. This decides later whether
        // ProcessCombatListGet fetches the server report.
        mBattleListID = new List<int>();
        mBattleListID.Clear();
        mBattleListID = listID;
        if (listID != null)
        {
            // A non-empty list is played locally and no request is sent.
            if (listID.Count > 0)
            {
                List<GTScene> openSceneList = GTSceneManager.GetInstance().GetOpenSceneList();

                List<Type> sceneClasses = new List<Type>();
                List<PANELTYPE> panelClasses = new List<PANELTYPE>();
                sceneClasses.Add(typeof(HRSceneCombat));
                panelClasses.Add(PANELTYPE.PanelScene);
                sceneClasses.Add(typeof(HRSceneCombatUI));
                panelClasses.Add(PANELTYPE.PanelMainUI);
                GTSceneManager.GetInstance().ShowScene(sceneClasses, panelClasses, openSceneList);
                mType = type;
            }
            else
            {
                // An empty list cannot be played, so the guard flag is released and the waiting
                // scene hidden, letting a later start go through.
                Debug.LogError("警告！你传过来的战斗中没有ID需要打");
                mIsCombatIng = false;
                HRSceneManager.GetInstance().ShowWaitingScene(false);
            }
        }
        else
        {
            // Server path: mType is set before the request, so the reply handler and the later
            // exit routing see this combat's type.
            mType = type;
            //调用CombatList获取过程 
            //id为服务器战斗ID
            if (mType != COMBATTYPE.Tournament)
            {
                // Tournament keeps its copy info and Plunder keeps its rob id; every other server
                // combat sends zeros for them.
                SetCopyInfo(0, 0, 0);
            }
            if (mType != COMBATTYPE.Plunder)
            {
                SetmRobInfo(0);
            }
            // Sent with an empty callback name, so the notification that ProcessCombatListGet
            // posts after parsing carries an empty name while the report fetch starts.
            SendCombatListGet(id, type, string.Empty);
            List<GTScene> openSceneList = GTSceneManager.GetInstance().GetOpenSceneList();

            List<Type> sceneClasses = new List<Type>();
            List<PANELTYPE> panelClasses = new List<PANELTYPE>();
            sceneClasses.Add(typeof(HRSceneCombat));
            panelClasses.Add(PANELTYPE.PanelScene);
            sceneClasses.Add(typeof(HRSceneCombatUI));
            panelClasses.Add(PANELTYPE.PanelMainUI);
            GTSceneManager.GetInstance().ShowScene(sceneClasses, panelClasses, openSceneList);
        }
    }

    /// <summary>
    /// Has no body. SendCombatListGetByMail names it as its post-load notification, so that post
    /// does no work in this class.
    /// </summary>
    private void ReturnSetCombatInitialBattle(Notification ev)
    {
    }

    /// <summary>
    /// The other overloads chain to this one; the longer ones first set the name, the first-visit
    /// flag and the star count.
    /// </summary>
    public void SetCopyInfo(int Checkpoint, int Copy, int Level)
    {
        mCheckpoint = Checkpoint;
        mCopy = Copy;
        mLevel = Level;
    }
    public int GetmCopy()
    {
        return mCopy;
    }
    public void SetCopyInfo(int Checkpoint, int Copy, int Level, string Name)
    {

        mCopyName = Name;

        SetCopyInfo(Checkpoint, Copy, Level);
    }
    public void SetCopyInfo(int Checkpoint, int Copy, int Level, string Name, bool isfirst)
    {
        mFirst = isfirst;
        mCopyName = Name;

        SetCopyInfo(Checkpoint, Copy, Level);
    }
    public void SetCopyInfo(int Checkpoint, int Copy, int Level, string Name, bool isfirst, int AllStar)
    {
        mAllStar = AllStar;
        mFirst = isfirst;
        mCopyName = Name;

        SetCopyInfo(Checkpoint, Copy, Level);
    }
    public void SetmRobInfo(int Rob)
    {
        mRob = Rob;
    }
    public int GetmLevel()
    {
        return mLevel;
    }

    public string GetmCopyName()
    {
        return mCopyName;
    }
    public void SetmCopyName(string name)
    {
        mCopyName = name;
    }
    #region 战斗粗线数据
    // 战斗计算

    public bool GetmNewsIsOver()
    {
        return mNewsIsOver;
    }


    //竞技场-选中的敌人的ID
    //从竞技场获取战斗列表，群英擂台，无尽战场，叛军领袖转战斗系统
    //type 战斗类型
    public void SendCombatListGet(long monsterID, COMBATTYPE type, string returnFunction)
    {
        // Marks the reply as pending; ProcessCombatListGet sets it back to true for any result
        // code.
        mNewsIsOver = false;
        // A Player combat leaves the previous mType in place.
        if (type != COMBATTYPE.Player)
        {
            mType = type;
        }
        mReturnCombatListGet = returnFunction;
        long playID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
        int roleServerid = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerId;

        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        // Payload keys: a is the role id, b and d both the login server id, c the target or
        // monster id, and e the numeric combat type. The stored chapter, copy, level and rob id
        // follow, so SetCopyInfo and SetmRobInfo must run before this call.
        sendDic.Add("a", playID.ToString());
        sendDic.Add("b", roleServerid.ToString());
        sendDic.Add("c", monsterID.ToString());
        sendDic.Add("d", roleServerid.ToString());
        sendDic.Add("e", ((int)type).ToString()); //战斗类型
        sendDic.Add("f", mCheckpoint.ToString());
        sendDic.Add("g", mCopy.ToString());
        sendDic.Add("h", mLevel.ToString());
        sendDic.Add("i", mRob.ToString());
        string jsonstr = PublicFunction.TransToJson(sendDic);
        // The reply is routed to ProcessCombatListGet by the handler name given here.
        MessageData mdCombatList
            = new MessageData(SERVERMESSAGE.G_COMBAT_BEGIN,
                            "ProcessCombatListGet",
                            jsonstr, false);
        NotificationCenter.DefaultCenter().
            PostNotification(this, "SendPhpMessage", mdCombatList);
    }

    private void ProcessCombatListGet(Notification ev)
    {
        //处理CombatList 过程
        ResultData resultData = (ResultData)ev.data;
        // Result 0 is success. -1 shows the network prompt and restores the UI, and any other code
        // waits for mOver and then leaves combat.
        if (resultData.Result == 0)
        {
            //处理data

            //滤空 mListCardAll
            mListCardAll.Clear();

            // Reply shape: key a maps to per-card dictionaries, h maps to reward dictionaries, and
            // the other keys are scalars read from the same nested dictionary.
            Dictionary<string,
                   Dictionary<string,
                          Dictionary<string, string>>>
                dicLevel1 = new Dictionary<string,
                        Dictionary<string,
                            Dictionary<string, string>>>();
            PublicFunction.DecodeJson(resultData.JsonData, out dicLevel1);
            Dictionary<string
                , Dictionary<string, string>>
                dicCardAll =
                PublicFunction.GetDicFromDic(dicLevel1, "a");

            //依次获得每一个IDCard
            foreach (Dictionary<string, string>
                    dic in dicCardAll.Values)
            {
                // Card keys: a Positon, b Camp, c Fullblood, d LastAngry, e CardShowID, g CardID,
                // h IsLive, i Quality, j sex, and k Fashion, which is only read for show ids of
                // 99000 and up.
                CombatCard tmpCardCombat = new CombatCard();
                #region 赋值
                tmpCardCombat.Positon =
                    PublicFunction.GetIntFromDic(dic, "a");
                tmpCardCombat.Camp =
                    PublicFunction.GetIntFromDic(dic, "b");
                tmpCardCombat.Fullblood =
                    PublicFunction.GetIntFromDic(dic, "c");
                tmpCardCombat.LastAngry =
                   PublicFunction.GetIntFromDic(dic, "d");
                tmpCardCombat.CardShowID =
                  PublicFunction.GetIntFromDic(dic, "e");
                tmpCardCombat.CardID =
                    PublicFunction.GetLongFromDic(dic, "g");
                tmpCardCombat.IsLive =
                   PublicFunction.GetIntFromDic(dic, "h");

                // Type comes from the general table's Camp and stays at its default when the show
                // id is not a general; the same lookup is repeated below for Name.
                MilitaryGeneralData tmpM = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(tmpCardCombat.CardShowID);
                if (tmpM != null)
                {
                    tmpCardCombat.Type = tmpM.Camp;

                }

                tmpCardCombat.Quality =
                  PublicFunction.GetIntFromDic(dic, "i");
                
                // A server quality above 1 is shifted down by one, so 5 becomes 4 while 1 stays 1.
                if (tmpCardCombat.Quality > 1)
                {
                    tmpCardCombat.Quality = tmpCardCombat.Quality - 1;
                }
                tmpCardCombat.sex =
                    PublicFunction.GetIntFromDic(dic, "j");
                if (tmpCardCombat.CardShowID >= 99000)
                {
                    tmpCardCombat.Fashion =
                PublicFunction.GetIntFromDic(dic, "k");
                }
                tmpCardCombat.OutOfTheWay = 0;
                // With several cards per camp, mID1 and mID2 end up holding the last card
                // enumerated for each side.
                if (tmpCardCombat.Camp == 1)
                {
                    mID1 = tmpCardCombat.CardID;
                }
                else
                {
                    mID2 = tmpCardCombat.CardID;
                }
                MilitaryGeneralData tmpMilitary = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(tmpCardCombat.CardShowID);
                if (tmpMilitary != null)
                {
                    tmpCardCombat.Name = tmpMilitary.Name;
                }
                #endregion
                //压栈
                mListCardAll.Add(tmpCardCombat);
            }

            //对ParamData 相应数据赋值 
            mListCombatNewCountAll =
                 PublicFunction.GetIntFromDic(dicLevel1, "b");
            // Keys b and c set the report total and chunk size that SendCombatNewsListGetStart0
            // reads, so they must be parsed before the fetch below starts.
            mListCombatNewCountEach =
                PublicFunction.GetIntFromDic(dicLevel1, "c");
            mCombatID =
               PublicFunction.GetIntFromDic(dicLevel1, "d");
            mFigth1 =
                PublicFunction.GetIntFromDic(dicLevel1, "j");
            mFigth2 =
               PublicFunction.GetIntFromDic(dicLevel1, "k");
            mGold =
                PublicFunction.GetIntFromDic(dicLevel1, "l");
            mSoulNum =
                PublicFunction.GetIntFromDic(dicLevel1, "f");
            mPropNum =
                PublicFunction.GetIntFromDic(dicLevel1, "e");
            mExpNum = PublicFunction.GetIntFromDic(dicLevel1, "g"); ;
            mEnduranceNum = PublicFunction.GetIntFromDic(dicLevel1, "i"); ;

            mHarm = PublicFunction.GetIntFromDic(dicLevel1, "o");

            // Key n equal to 1 records a victory; any other value records a defeat.
            int tmpResult =
                PublicFunction.GetIntFromDic(dicLevel1, "n");
            if (tmpResult == 1)
            {
                mResult = true;
            }
            else
            {
                mResult = false;
            }

            //滤空 mListGetAll
            mListGetAll.Clear();

            // Rewards are rebuilt from key h, using a for Type, b for ID and c for Num; the
            // multi-player parser uses a different key order.
            Dictionary<string, Dictionary<string, string>>
                dicGetAll = PublicFunction.GetDicFromDic(dicLevel1, "h");

            //依次获得每一个IDGet
            foreach (Dictionary<string, string>
                    dicGet in dicGetAll.Values)
            {
                CombatGet tmpGetCombat = new CombatGet();
                #region 赋值
                tmpGetCombat.Type =
                    PublicFunction.GetIntFromDic(dicGet, "a");
                tmpGetCombat.ID =
                    PublicFunction.GetIntFromDic(dicGet, "b");
                tmpGetCombat.Num =
                    PublicFunction.GetIntFromDic(dicGet, "c");
                #endregion 压栈
                mListGetAll.Add(tmpGetCombat);
            }

            
            // Set before the follow-up posts, so observers of the return notification already see
            // the reply as handled.
            mNewsIsOver = true;

            //发出战斗开始请求，isAdd标记是否从演练场调用
            if (mBattleListID == null)
            {
                // With no local battle list, the report fetch starts here. StartCoroutine runs the
                // loop up to its first yield, so the first chunk request goes out before the
                // return notification below is posted.
                int combatId = mCombatID;
                SendCombatNewsListGetStart(combatId, "BeginPlayCombat");
                NotificationCenter.DefaultCenter()
                .PostNotification(this, mReturnCombatListGet, resultData);
            }
            else
            {
                // With a local battle list the report is not fetched. A non-zero report count
                // posts the stored return notification; a zero count goes straight to
                // BeginPlayCombat.
                if (mListCombatNewCountAll != 0)
                {
                    NotificationCenter.DefaultCenter()
                .PostNotification(this, mReturnCombatListGet, resultData);
                }
                else
                {
                    NotificationCenter.DefaultCenter()
                    .PostNotification(this, "BeginPlayCombat", resultData);
                }
            }
        }
        else if (resultData.Result == -1)
        {
            // The failure paths also release the reply flag and hide the waiting scene.
            mNewsIsOver = true;
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            NotificationCenter.DefaultCenter().PostNotification(this,  "SetUIBeginShow", true);
            NotificationCenter.DefaultCenter().PostNotification(this, "DealShowSceneNetworkPrompt", true);
        }
        else
        {
            mNewsIsOver = true;
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            // The exit waits until mOver becomes true through SetMoverActive(true).
            StartCoroutine(GetOutBackHome());
        }

    }

    /// <summary>
    /// Polls mOver once per frame, since yielding a plain value waits one frame, then runs the
    /// normal exit with no clicked object.
    /// </summary>
    private IEnumerator GetOutBackHome()
    {
        while(!mOver)
        {
            yield return 1;
        }
        OnEndPlayCombatClick(null);
    }

    public void SetMoverActive(bool active)
    {
        mOver = active;
    }

    /// <summary>
    /// Replays a combat by id. The type becomes DVD, no local list is set so the reply starts the
    /// report fetch, and the empty ReturnSetCombatInitialBattle serves as the return notification.
    /// The reply reaches the same ProcessCombatListGet handler as a normal start.
    /// </summary>
    public void SendCombatListGetByMail(int CombatID)
    {
        SetMoverActive(false);
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mBattleListID = null;
        mType = COMBATTYPE.DVD;
        mReturnCombatListGet = "ReturnSetCombatInitialBattle";
        mNewsIsOver = false;
        // The three multi-player scenes are appended to the open-scene list passed to ShowScene,
        // together with whatever is already open.
        List<GTScene> openSceneList = GTSceneManager.GetInstance().GetOpenSceneList();
        GTScene temp = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatPeople));
        GTScene temp2 = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatPeopleSettlementCopy));
        GTScene temp3 = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRScenePeopleReport));
        openSceneList.Add(temp);
        openSceneList.Add(temp2);
        openSceneList.Add(temp3);
        List<Type> sceneClasses = new List<Type>();
        List<PANELTYPE> panelClasses = new List<PANELTYPE>();
        sceneClasses.Add(typeof(HRSceneCombatUI));
        panelClasses.Add(PANELTYPE.PanelMainUI);
        sceneClasses.Add(typeof(HRSceneCombat));
        panelClasses.Add(PANELTYPE.PanelScene);
        GTSceneManager.GetInstance().ShowScene(sceneClasses, panelClasses, openSceneList);


        // Only the combat id is sent, under key a, using the by-id start message.
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", CombatID.ToString());
        string jsonstr = PublicFunction.TransToJson(sendDic);
        MessageData mdCombatList
            = new MessageData(SERVERMESSAGE.G_COMBAT_BEGIN_COMBATID,
                            "ProcessCombatListGet",
                            jsonstr, false);
        NotificationCenter.DefaultCenter().
            PostNotification(this, "SendPhpMessage", mdCombatList);
 
        
    }


    public int GetmListCombatNewCountAll()
    {
        return mListCombatNewCountAll;
    }

    public int GetmCombatID()
    {
        return mCombatID;
    }

    public long GetmID1()
    {
        return mID1;
    }
    public long GetmID2()
    {
      
        return mID2;
    }

    /// <summary>
    /// Compares received rows, not distinct report ids, with the announced total; rows that merge
    /// into an existing report still count.
    /// </summary>
    public bool JudgeIsGetAllNew()
    {
        if (mListAllNews.Count >= mListCombatNewCountAll)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Must run after the start reply has set mListCombatNewCountAll and mListCombatNewCountEach,
    /// because the loop reads both. Earlier report data is cleared first so a new fetch never mixes
    /// with the last one.
    /// </summary>
    public void SendCombatNewsListGetStart(int ID, string returnFunction)
    {
        mDicCount = 0;
        mCombatID = ID;
        mReturnCombatNewsListGet = returnFunction; 
        mListAllNews.Clear();
        mDicAllNews.Clear();
        StartCoroutine(SendCombatNewsListGetStart0());
    }

    //获得战报列表
    //入口函数 发出一系列的端口 
    private IEnumerator SendCombatNewsListGetStart0()
    {

        //分次次获得数据，每次传数量，开始数
        int count = 0;
        // Ranges are zero-based and inclusive. For example, with a total of 25 and chunks of 10,
        // the loop sends 0-9 and 10-19 and stops at 20 because 29 is not below 25; the remainder
        // 25 % 10 = 5 then sends 20-24. A total of 20 sends 0-9 and 10-19 with no remainder.
        int Start = 0;
        while (Start + mListCombatNewCountEach - 1 < mListCombatNewCountAll)
        {
            SendCombatNewsListGet(mCombatID, (Start), (Start + mListCombatNewCountEach - 1));
            count++;
            Start += mListCombatNewCountEach;
            // Two frames pass between chunk requests.
            yield return 1;
            yield return 1;
            // At most 200 full chunks are requested; the remainder request below is still sent
            // after the cap.
            if (count >= 200)
            {
                break;
            }
        }

        int last = mListCombatNewCountAll % mListCombatNewCountEach;
        if (last > 0)
        {
            SendCombatNewsListGet(mCombatID, (mListCombatNewCountAll - last), (mListCombatNewCountAll - 1));
        }
    }

    /// <summary>
    /// Requests rows Start to End of report ID; the replies go to ProcessCombatNewsListGet.
    /// </summary>
    public void SendCombatNewsListGet(int ID, int Start, int End)
    {
        Dictionary<string, string> sendDic = new Dictionary<string, string>();

        sendDic.Add("a", ID.ToString());
        sendDic.Add("b", Start.ToString());
        sendDic.Add("c", End.ToString());
        string jsonstr = PublicFunction.TransToJson(sendDic);
        MessageData mdCombatUpdata
            = new MessageData(SERVERMESSAGE.G_COMBAT_UPDATE,
                            "ProcessCombatNewsListGet",
                            jsonstr, false);
        NotificationCenter.DefaultCenter().
            PostNotification(this, "SendPhpMessage", mdCombatUpdata);

    }

    /// <summary>
    /// Returns reports ordered by id from 1 up to the dictionary's count, which assumes ids run
    /// contiguously from 1. For example, keys {1, 2, 4} give a count of 3, so reports 1 and 2 are
    /// returned, 3 is logged as missing and 4 is never reached.
    /// </summary>
    public List<CombatNews> GetmDicAllNews()
    {
        List<CombatNews> tmpList = new List<CombatNews>();
        
        for (int i = 1; i <= mDicAllNews.Count; i++)
        {
            if (mDicAllNews.ContainsKey(i))
            {
                tmpList.Add(mDicAllNews[i]);
            }
            else
            {
                LogManager.LogError(this, "战斗出手顺序ID缺少 " + i.ToString());
                
            }
        }
        return tmpList;
    }

    /// <summary>
    /// Merges a chunk of report rows into mDicAllNews. Each row carries a report id (m) and a tag
    /// (j): tag 1 fills the report's single Attacker, and any other tag appends one AttackedNews. A
    /// report is created on first sight and extended by later rows from any chunk. For example,
    /// three rows with m=3, one with j=1 and two with j=0, give report 3 an attacker and two
    /// attacked entries and add three rows to the count.
    /// </summary>
    private void ProcessCombatNewsListGet(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>>
               dicCount = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(resultData.JsonData, out dicCount);
            //依次获得每一次战报
            foreach (Dictionary<string, string>
                    dic in dicCount.Values)
            {
                int kid = PublicFunction.GetIntFromDic(dic, "m");
                    if (!mDicAllNews.ContainsKey(kid))
                    {
                        CombatNews tmpCombatNew = new CombatNews();
                        tmpCombatNew.ID = kid;
                        int tmpTag = PublicFunction.GetIntFromDic(dic, "j");
                        // Row keys: a AttackPosion, b Camp, c Blood, d Type, e Harms, f Treat, g
                        // buff, n buffNew, h isLive, i Angry, k Round (stored on the report), l
                        // Skill, o AngryChange, p IsFree. List fields are split from strings and
                        // left untouched when the string is empty.
                        if (tmpTag == 1)
                        {

                            //赋值攻击者数据
                            tmpCombatNew.Attacker.AttackPosion =
                                PublicFunction.GetIntFromDic(dic, "a");
                            tmpCombatNew.Attacker.Camp =
                                PublicFunction.GetIntFromDic(dic, "b");
                            tmpCombatNew.Attacker.Blood =
                                PublicFunction.GetIntFromDic(dic, "c");
                            string tmpTypeStr =
                                PublicFunction.GetStringFromDic(dic, "d");
                            if (tmpTypeStr != string.Empty)
                            {
                                tmpCombatNew.Attacker.Type =
                                PublicFunction.GetListIntBySplitString(tmpTypeStr);
                            }
                            string tmpHaber =
                                PublicFunction.GetStringFromDic(dic, "e");
                            if (tmpHaber != string.Empty)
                            {
                                tmpCombatNew.Attacker.Harms =
                                    PublicFunction.GetListIntBySplitString(tmpHaber);
                            }

                            tmpCombatNew.Attacker.Treat = PublicFunction.GetIntFromDic(dic, "f");
                            string tmpbuff = PublicFunction.GetStringFromDic(dic, "g");
                            if (tmpbuff != string.Empty)
                            {
                                tmpCombatNew.Attacker.buff = PublicFunction.GetListIntBySplitString(tmpbuff);
                            }


                            string tmpbuffNew = PublicFunction.GetStringFromDic(dic, "n");
                            if (tmpbuffNew != string.Empty)
                            {
                                tmpCombatNew.Attacker.buffNew = PublicFunction.GetListIntBySplitString(tmpbuffNew);
                            }

                            tmpCombatNew.Attacker.isLive =
                                PublicFunction.GetIntFromDic(dic, "h");
                            tmpCombatNew.Attacker.Angry =
                                PublicFunction.GetIntFromDic(dic, "i");
                            tmpCombatNew.Round =
                                PublicFunction.GetIntFromDic(dic, "k");
                            tmpCombatNew.Attacker.Skill = PublicFunction.GetIntFromDic(dic, "l");
                                                
                            tmpCombatNew.Attacker.AngryChange = PublicFunction.GetIntFromDic(dic, "o");
                           
                            tmpCombatNew.Attacker.IsFree = PublicFunction.GetIntFromDic(dic, "p");
                        }
                        else
                        {
                            //赋值防守者数据
                            AttackedNews tmpAttacked = new AttackedNews();
                            // Each defender row becomes a separate entry, in the order the rows
                            // are enumerated.
                            tmpAttacked.AttackPosion =
                                PublicFunction.GetIntFromDic(dic, "a");
                            tmpAttacked.Camp =
                              PublicFunction.GetIntFromDic(dic, "b");
                            tmpAttacked.Blood =
                                PublicFunction.GetIntFromDic(dic, "c");
                            string tmpTypeStr =
                                PublicFunction.GetStringFromDic(dic, "d");
                            if (tmpTypeStr != string.Empty)
                            {
                                tmpAttacked.Type =
                                PublicFunction.GetListIntBySplitString(tmpTypeStr);
                            }
                            string tmpHaber =
                                PublicFunction.GetStringFromDic(dic, "e");
                            if (tmpHaber != string.Empty)
                            {
                                tmpAttacked.Harms =
                                    PublicFunction.GetListIntBySplitString(tmpHaber);
                            }

                            tmpAttacked.Treat = PublicFunction.GetIntFromDic(dic, "f");
                            string tmpbuff = PublicFunction.GetStringFromDic(dic, "g");
                            if (tmpbuff != string.Empty)
                            {
                                tmpAttacked.buff = PublicFunction.GetListIntBySplitString(tmpbuff);
                            }


                            string tmpbuffNew = PublicFunction.GetStringFromDic(dic, "n");
                            if (tmpbuffNew != string.Empty)
                            {
                                tmpAttacked.buffNew = PublicFunction.GetListIntBySplitString(tmpbuffNew);
                            }

                            tmpAttacked.isLive =
                                PublicFunction.GetIntFromDic(dic, "h");
                            tmpAttacked.Angry =
                                PublicFunction.GetIntFromDic(dic, "i");

                            tmpCombatNew.Round =
                               PublicFunction.GetIntFromDic(dic, "k");
                            tmpAttacked.Skill = PublicFunction.GetIntFromDic(dic, "l");
                            tmpAttacked.AngryChange = PublicFunction.GetIntFromDic(dic, "o");
                           
                            tmpAttacked.IsFree = PublicFunction.GetIntFromDic(dic, "p");

                            tmpCombatNew.ListAttacked.Add(tmpAttacked);
                        }
                        mDicAllNews.Add(tmpCombatNew.ID, tmpCombatNew);
                    }
                    else
                    {
                        // Existing report: an attacker row overwrites the attacker fields, a
                        // defender row is appended, and Round takes each row's value.
                        CombatNews tmpCombatNew = mDicAllNews[kid];
                        tmpCombatNew.ID = kid;
                        int tmpTag = PublicFunction.GetIntFromDic(dic, "j");
                        if (tmpTag == 1)
                        {

                            //赋值攻击者数据
                            tmpCombatNew.Attacker.Angry =
                                PublicFunction.GetIntFromDic(dic, "i");
                            tmpCombatNew.Attacker.AttackPosion =
                                PublicFunction.GetIntFromDic(dic, "a");
                            tmpCombatNew.Attacker.Camp =
                                PublicFunction.GetIntFromDic(dic, "b");
                            tmpCombatNew.Attacker.Blood =
                                PublicFunction.GetIntFromDic(dic, "c");
                            string tmpTypeStr =
                                PublicFunction.GetStringFromDic(dic, "d");
                            if (tmpTypeStr != string.Empty)
                            {
                                tmpCombatNew.Attacker.Type =
                                PublicFunction.GetListIntBySplitString(tmpTypeStr);
                            }
                            string tmpHaber =
                                PublicFunction.GetStringFromDic(dic, "e");
                            if (tmpHaber != string.Empty)
                            {
                                tmpCombatNew.Attacker.Harms =
                                    PublicFunction.GetListIntBySplitString(tmpHaber);
                            }

                            tmpCombatNew.Attacker.Treat = PublicFunction.GetIntFromDic(dic, "f");
                            string tmpbuff = PublicFunction.GetStringFromDic(dic, "g");
                            if (tmpbuff != string.Empty)
                            {
                                tmpCombatNew.Attacker.buff = PublicFunction.GetListIntBySplitString(tmpbuff);
                            }


                            string tmpbuffNew = PublicFunction.GetStringFromDic(dic, "n");
                            if (tmpbuffNew != string.Empty)
                            {
                                tmpCombatNew.Attacker.buffNew = PublicFunction.GetListIntBySplitString(tmpbuffNew);
                            }
                          

                            tmpCombatNew.Attacker.isLive =
                                PublicFunction.GetIntFromDic(dic, "h");

                            tmpCombatNew.Round =
                               PublicFunction.GetIntFromDic(dic, "k");
                            tmpCombatNew.Attacker.Skill = PublicFunction.GetIntFromDic(dic, "l");
                            tmpCombatNew.Attacker.AngryChange = PublicFunction.GetIntFromDic(dic, "o");
                         
                            tmpCombatNew.Attacker.IsFree = PublicFunction.GetIntFromDic(dic, "p");
                        }
                        else
                        {
                            //赋值防守者数据
                            AttackedNews tmpAttacked = new AttackedNews();
                            tmpAttacked.Angry =
                                PublicFunction.GetIntFromDic(dic, "i");
                            tmpAttacked.AttackPosion =
                                PublicFunction.GetIntFromDic(dic, "a");
                            tmpAttacked.Camp =
                              PublicFunction.GetIntFromDic(dic, "b");
                            tmpAttacked.Blood =
                                PublicFunction.GetIntFromDic(dic, "c");
                            string tmpTypeStr =
                               PublicFunction.GetStringFromDic(dic, "d");
                            if (tmpTypeStr != string.Empty)
                            {
                                tmpAttacked.Type =
                                PublicFunction.GetListIntBySplitString(tmpTypeStr);
                            }
                            string tmpHaber =
                                PublicFunction.GetStringFromDic(dic, "e");
                            if (tmpHaber != string.Empty)
                            {
                                tmpAttacked.Harms =
                                    PublicFunction.GetListIntBySplitString(tmpHaber);
                            }

                            tmpAttacked.Treat = PublicFunction.GetIntFromDic(dic, "f");
                            string tmpbuff = PublicFunction.GetStringFromDic(dic, "g");
                            if (tmpbuff != string.Empty)
                            {
                                tmpAttacked.buff = PublicFunction.GetListIntBySplitString(tmpbuff);
                            }


                            string tmpbuffNew = PublicFunction.GetStringFromDic(dic, "n");
                            if (tmpbuffNew != string.Empty)
                            {
                                tmpAttacked.buffNew = PublicFunction.GetListIntBySplitString(tmpbuffNew);
                            }

                            tmpAttacked.isLive =
                                PublicFunction.GetIntFromDic(dic, "h");

                            tmpCombatNew.Round =
                                PublicFunction.GetIntFromDic(dic, "k");
                            tmpAttacked.Skill = PublicFunction.GetIntFromDic(dic, "l");
                            tmpAttacked.AngryChange = PublicFunction.GetIntFromDic(dic, "o");

                            tmpAttacked.IsFree = PublicFunction.GetIntFromDic(dic, "p");

                            tmpCombatNew.ListAttacked.Add(tmpAttacked);
                        }
                
                }

                
                // An empty placeholder per row, added only so that mListAllNews.Count tracks how
                // many rows have arrived.
                CombatNews tmp1 = new CombatNews();

                //压栈
                mListAllNews.Add(tmp1);
            }
        }

        // Checked for every reply, failed ones included. A failed chunk adds no rows, so it
        // reaches completion only if the total was already met.
        if (mListAllNews.Count >= mListCombatNewCountAll)
        {
            NotificationCenter.DefaultCenter()
                 .PostNotification(this, mReturnCombatNewsListGet, resultData);
        }
        else
        {
            // While incomplete, the shared counter moves on by one chunk size.
            mDicCount += mListCombatNewCountEach;
        }
    }

    public bool GetmResult()
    {
        return mResult;
    }

    public void SetmResult(bool active)
    {
        mResult = active;
    }
    
    //战斗出来
    public void OnEndPlayCombatClick(GameObject obj)
    {
        // Releases the re-entry guard so SetCombatInitialBattle accepts the next combat.
        mIsCombatIng = false;
        List<string> loadEffectFromBundleList = new List<string>();
        loadEffectFromBundleList.Add("nuqi");
        GTResourceManager.UnloadCombatEffectAsset(loadEffectFromBundleList);


        // Resets playback speed and stops every coroutine on this component. That includes
        // unfinished chunk fetches, GetOutBackHome waits, revive coroutines and animations started
        // through PlayFail0 or PlayVictory0.
        Time.timeScale = 1.0f;
        StopAllCoroutines();


        NotificationCenter.DefaultCenter().PostNotification(this, "DealShowSceneNetworkPrompt", true);

        // GeneralCard has its own if, outside the chain below; types with no branch, such as
        // Player, get only the reset steps above.
        if (mType == COMBATTYPE.GeneralCard)
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }

        // The copy-based types (ActivityMonster, NomerMonster, SpecialMonster, Panda, TreeMonster)
        // all reload the duplicate view; the others open their own scene.
        if(mType == COMBATTYPE.ActivityMonster)
        {
            HRLogicDuplicate.GetInstance().LoadDuplicate();
        }
        else if (mType == COMBATTYPE.Arena)
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArena), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        else if (mType == COMBATTYPE.Fiend)
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneWordBoss), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        else if (mType == COMBATTYPE.NomerMonster)
        {
            HRLogicDuplicate.GetInstance().LoadDuplicate();
        }
        else if(mType == COMBATTYPE.SpecialMonster || mType == COMBATTYPE.Panda)
        {
            HRLogicDuplicate.GetInstance().LoadDuplicate();
        }
        else if (mType == COMBATTYPE.Plunder)
        {
            // Plunder returns to HRSceneIndiana when the rewards include the robbed item (mRob)
            // with Type 1 or 2, and to HRSceneIndianaIng otherwise.
            if (FindGetPropNameByID(mRob) == true)
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndiana), PANELTYPE.PanelBoxNoEffect, true, null, true);
            }
            else
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndianaIng), PANELTYPE.PanelBoxNoEffect, true, null, true);
            }

        }
        else if (mType == COMBATTYPE.Testtower)
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTrialTower), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        else if (mType == COMBATTYPE.Tournament)
        {
            HRLogicContest.GetInstance().SetShowEarnPoints(true);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneContest), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        else if(mType == COMBATTYPE.TreeMonster)
        {
            HRLogicDuplicate.GetInstance().LoadDuplicate();
        }
        else if(mType == COMBATTYPE.DVD)
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMailMailSystem), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        else if (mType == COMBATTYPE.PVEPeople)
        {
            // Army-corps PVEPeople combats reopen the army-corps main scene with its duplicate
            // view enabled.
            HRLogicArmyCorp.GetInstance().SetArmyCorpDuplicateShow(true);
            HRLogicArmyCorp.GetInstance().LoadArmyCorpMainScene(null);
        }
    }

    /// <summary>
    /// Scans a copy of the rewards for an entry with this ID whose Type is 1 or 2; an ID match with
    /// any other type keeps the scan going.
    /// </summary>
    private bool FindGetPropNameByID(int ID)
    {
        List<CombatGet> tmpList = new List<CombatGet>();
        tmpList = HRLogicCombat.GetInstance().GetmListGetAll();
        for (int i = 0; i < tmpList.Count; i++)
        {
            if (tmpList[i].ID == ID)
            {
                if (tmpList[i].Type == 1 || tmpList[i].Type == 2)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first reward with this Type, or the default value of CombatGet when none
    /// matches.
    /// </summary>
    public CombatGet GetPropByType(int type)
    {
        List<CombatGet> tmpList = new List<CombatGet>();
        tmpList = HRLogicCombat.GetInstance().GetmListGetAll();
        return tmpList.Find(x => x.Type == type);
    }

    /// <summary>
    /// 回复战斗卡牌
    /// </summary>
    public void SendCombatRevive(long ID, SelfCombatPlayer script,string returnfunction)
    {
        // The player script and callback are kept in fields, so only the latest revive request is
        // tracked; a second call before the reply replaces both.
        mReturnCombatReviveSelf = script;
        mReturnCombatRevive = returnfunction;
        long roleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", roleID.ToString());
        sendDic.Add("b", ID.ToString());

        string jsonstr = PublicFunction.TransToJson(sendDic);
        MessageData MdDungeonPeopleFight
            = new MessageData(SERVERMESSAGE.G_COMBAT_REVIVE,
                            "ProcessCombatRevive",
                            jsonstr, false);
        NotificationCenter.DefaultCenter().
            PostNotification(this, "SendPhpMessage", MdDungeonPeopleFight);
    }

    private void ProcessCombatRevive(Notification ev )
    {
        ResultData resultData = (ResultData)ev.data;
        // Results 0 and 5 both count as success for the card update; the callback below is posted
        // for every result.
        if (resultData.Result == 0 || resultData.Result == 5)
        {
           
            Dictionary<string, string> dic =
                PublicFunction.DecodeJson(resultData.JsonData);
            // Key a is compared with the CardShowID of camp 1 cards. Every match marks the card
            // alive and starts the stored player's InitData and SetPlayLiveEffectBefore2(0) on
            // this component, so StopAllCoroutines in OnEndPlayCombatClick stops them too.
            int tmpID = PublicFunction.GetIntFromDic(dic, "a");

            for (int i = 0; i < mListCardAll.Count; i++)
            {
                if (mListCardAll[i].Camp == 1 && mListCardAll[i].CardShowID == tmpID)
                {
                    mListCardAll[i].IsLive = 1;
                    mReturnCombatReviveSelf.mCombatCard.IsLive = 1;
                    StartCoroutine(mReturnCombatReviveSelf.InitData());
                    StartCoroutine(mReturnCombatReviveSelf.SetPlayLiveEffectBefore2(0));



                }
            }
        }



        NotificationCenter.DefaultCenter().
            PostNotification(this, mReturnCombatRevive, resultData);
    }

    //重新设置所有CardIDLive
    public void SetCardIdLiveOrDeath(int cardid,int live)
    {
        // Matches camp 1 cards by CardShowID, not CardID, and sets IsLive on each match.
        for (int i = 0, j = mListCardAll.Count; i < j; i++)
        {
            if (mListCardAll[i].Camp == 1 && mListCardAll[i].CardShowID == cardid)
            {

                mListCardAll[i].IsLive = live;
            }
        }
    }

    /// <summary>
    /// Returns the wave count and sets Name for the combat id, choosing the source table by mType
    /// in the same order as GetmListMonsterCardAll. A NomerMonster id without a CombatBase falls
    /// through to the pass location data. Trial-tower combats report one wave, and when nothing
    /// matches the result is 0 with an empty name.
    /// </summary>
    public int GetmCopyNameAndWave(int id,out string Name)
    {
        Name = string.Empty;
        CombatBase tmpBase = HRXmlCombat.GetInstance().GetCombatBaseForID(id);
        if (tmpBase != null && mType == COMBATTYPE.NomerMonster)
        {
            Name = tmpBase.Name;
            return tmpBase.wave;
        }
        else if (mType == COMBATTYPE.ActivityMonster || mType == COMBATTYPE.Panda)
        {
            ActivitesDuplicateData.MonsterInfo tmpBase1 = HRXmlDuplicate.GetInstance().GetActivitesDuplicateDataMonsterInfoByID(id);
            if (tmpBase1 != null)
            {
                if (mType == COMBATTYPE.ActivityMonster)
                {
                    Name = PLocalization.Localize("UICombatCopy2");
                }
                if (mType == COMBATTYPE.Panda)
                {
                    Name = PLocalization.Localize("UICombatCopy1");
                }
                return tmpBase1.WaveNumber;
            }
        }
        else if (mType == COMBATTYPE.SpecialMonster)
        {
            ElitesDuplicateLocationData tmpEliteBase = HRXmlDuplicate.GetInstance().GetElitesDuplicateLocationDataById(id);
            if (tmpEliteBase != null)
            {
                Name = tmpEliteBase.Name;
                return tmpEliteBase.WaveNum;
            }
        }
        else if (mType == COMBATTYPE.NomerMonster)
        {

            DuplicatePassLocationData tmpPassBase = HRXmlDuplicate.GetInstance().GetDuplicatePassLocationDataById(id);
            if (tmpPassBase != null)
            {
                Name = tmpPassBase.Name;
                return tmpPassBase.WaveNum;
            }
        }
        else if (mType == COMBATTYPE.Testtower)
        {
            CombatBase tmpTestBase = HRXmlCombat.GetInstance().GetTestCombatBaseForID(id);
            if (tmpTestBase != null)
            {
                Name = tmpTestBase.Name;
                return 1;
            }
        }
       
        return 0;
    }

    /// <summary>
    /// Starts copy 87000, pass 80001, difficulty 1 as a first visit with one star. Because mFirst
    /// is true and mLevel is 1, SetCombatInitialBattle takes its configured-list branch for
    /// 87000/80001. If that list is empty, it falls back to a server start with id 0.
    /// </summary>
    public void GotoFirstCopy()
    {
        // Cleared first so the re-entry guard does not reject the start below.
        mIsCombatIng = false;
        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.DUPLICATE);
        HRLogicDuplicate.GetInstance().SetCombatDuplicateId(87000);
        HRLogicDuplicate.GetInstance().SetCombatPassId(80001);
        HRLogicDuplicate.GetInstance().SetCombatDifficulty(1);

        DuplicateCommonUnlockInfo tmpDate = HRXmlDuplicate.GetInstance().GetDuplicateCommonUnlockInfoByDuplicateId(87000);
        HRLogicCombat.GetInstance().SetCopyInfo(87000, 80001, 1, tmpDate.Name, true, 1);
        HRLogicCombat.GetInstance().SetCombatInitialBattle(0, null, COMBATTYPE.NomerMonster);
        // Hides the waiting scene that SetCombatInitialBattle showed.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    /// <summary>
    /// Picks a sprite by appending the level to a fixed name prefix; a null sprite is only logged.
    /// SetGeneralCardPanel1 does the same with another prefix.
    /// </summary>
    public void SetGeneralCardPanel(UISprite sprite,int level)
    {
        if (null != sprite)
        {
            GTResourceManager.SetSpriteName(sprite, string.Format("label_191_{0}", level.ToString()));
        }
        else
        {
            Debug.LogError(string.Format("SetGeneralCardPanel sprite null/level={0}", level.ToString()));
        }
    }

    public void SetGeneralCardPanel1(UISprite sprite, int level)
    {
        if (null != sprite)
        {
            GTResourceManager.SetSpriteName(sprite, string.Format("label_201_46_{0}", level.ToString()));
        }
        else
        {
            Debug.LogError(string.Format("SetGeneralCardPanel sprite null/level={0}", level.ToString()));
        }
    }


    /// <summary>
    /// Fail animation. After 0.2 s, each child without a TweenColor gets one that fades alpha from
    /// 0 to 1 over 0.2 s. After another 0.2 s, the children named "0", "1" and so on switch one
    /// every 0.1 s to the sprite whose name has its last character replaced by "2".
    /// </summary>
    public IEnumerator  PlayFail(GameObject obj)
    {
        if (obj != null)
        {


            yield return new WaitForSeconds(0.2f);
            Transform tran = obj.transform;
            for (int i = 0; i < tran.childCount; i++)
            {
                GameObject child = tran.GetChild(i).gameObject;
                TweenColor script = child.GetComponent<TweenColor>();
                // Children that already carry a TweenColor are not replayed.
                if (script == null)
                {
                    script = child.AddComponent<TweenColor>();
                    script.from = new Color(1, 1, 1, 0);
                    script.to = new Color(1, 1, 1, 1);
                    script.duration = 0.2f;
                    script.ResetToBeginning();
                    script.Play(true);
                }
            }

            yield return new WaitForSeconds(0.2f);

            // The outer index is the child name looked for, so the order follows names rather than
            // hierarchy order, and children with other names are never changed.
            for (int j = 0; j < tran.childCount; j++)
            {
                for (int m = 0; m < tran.childCount; m++)
                {

                    GameObject tmpChild = tran.GetChild(m).gameObject;
                    if (tmpChild.name == j.ToString())
                    {


                        UISprite tmpSprite = tmpChild.GetComponent<UISprite>();
                        if (tmpSprite != null)
                        {
                            HRSceneManager.GetInstance().SetUISpriteName(tmpSprite, tmpSprite.spriteName.Substring(0, tmpSprite.spriteName.Length - 1) + "2");
                        }
                    }
                }
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    /// <summary>
    /// Victory sweep. After 1 s, each step i gives the child named i the sprite ending in "2" and
    /// every other child the one ending in "1", 0.05 s per step. A final pass resets them all to
    /// "1". With three children, 0 is highlighted first, then 1, then 2, then none.
    /// </summary>
    public IEnumerator PlayVictory2(GameObject obj)
    {
        yield return new WaitForSeconds(1);
        if (obj != null)
        {
            Transform tran = obj.transform;
            for (int i = 0; i < tran.childCount; i++)
            {
                if (tran != null)
                {
                    for (int j = 0; j < tran.childCount; j++)
                    {
                        GameObject tmpChild = tran.GetChild(j).gameObject;
                        if (tmpChild.name == i.ToString())
                        {

                            UISprite tmpSprite = tmpChild.GetComponent<UISprite>();
                            if (tmpSprite != null)
                            {
                                HRSceneManager.GetInstance().SetUISpriteName(tmpSprite, tmpSprite.spriteName.Substring(0, tmpSprite.spriteName.Length - 1) + "2");
                            }

                        }
                        else
                        {
                            UISprite tmpSprite = tmpChild.GetComponent<UISprite>();
                            if (tmpSprite != null)
                            {
                                HRSceneManager.GetInstance().SetUISpriteName(tmpSprite, tmpSprite.spriteName.Substring(0, tmpSprite.spriteName.Length - 1) + "1");
                            }
                        }
                    }
                }
                yield return new WaitForSeconds(0.05f);

            }


            if (tran != null)
            {
                for (int i = 0; i < tran.childCount; i++)
                {
                    GameObject tmpChild = tran.GetChild(i).gameObject;

                    UISprite tmpSprite = tmpChild.GetComponent<UISprite>();
                    if (tmpSprite != null)
                    {
                        HRSceneManager.GetInstance().SetUISpriteName(tmpSprite, tmpSprite.spriteName.Substring(0, tmpSprite.spriteName.Length - 1) + "1");
                    }

                }
            }
        }
    }

    /// <summary>
    /// Pops the children named 0, 1 and so on one at a time from scale 3 down to 1 over 0.15 s
    /// each, adding a TweenScale where missing.
    /// </summary>
    public IEnumerator PlayVictory1(GameObject obj)
    {
        
        if (obj != null)
        {
            Transform tran = obj.transform;
            for (int i = 0; i < tran.childCount; i++)
            {
                if (tran != null)
                {
                    for (int j = 0; j < tran.childCount; j++)
                    {
                        GameObject tmpChild = tran.GetChild(j).gameObject;
                        if (tmpChild.name == i.ToString())
                        {

                            TweenScale tmpScript = tmpChild.GetComponent<TweenScale>();
                            if (tmpScript == null)
                            {
                                tmpScript = tmpChild.AddComponent<TweenScale>();
                            }
                            if (tmpScript != null)
                            {
                                tmpScript.from = new Vector3(3, 3, 1);
                                tmpScript.to = new Vector3(1, 1, 1);
                                tmpScript.duration = 0.15f;
                                tmpScript.ResetToBeginning();
                                tmpScript.enabled = true;
                                tmpScript.Play(true);

                            }
                        }
                    }
                }

                yield return new WaitForSeconds(0.15f);
            }
        }
    }

    /// <summary>
    /// Shrinks every child to near zero first, so children not yet reached by PlayVictory1 stay
    /// invisible, then runs the pop and the sweep in parallel. With three children the pops end at
    /// 0.45 s, before the sweep starts at 1 s. Children whose names are not indices stay shrunk.
    /// </summary>
    public void PlayVictory0(GameObject obj)
    {
        if (obj != null)
        {
            Transform tran = obj.transform;
            for (int i = 0; i < tran.childCount; i++)
            {
                GameObject child = tran.GetChild(i).gameObject;
                child.transform.localScale = new Vector3(0.001f, 0.001f, 1);
            }
            StartCoroutine(PlayVictory1(obj));
            StartCoroutine(PlayVictory2(obj));
            
        }

       

    }

    /// <summary>
    /// Starts PlayFail on this component when obj is set, so OnEndPlayCombatClick can stop it.
    /// </summary>
    public void PlayFail0(GameObject obj)
    {
        if (obj != null)
        {
            StartCoroutine(PlayFail(obj));
        }
    }

    public int GetEffectType()
    {
        return mGetEffectType;
    }

    public string GetmFunctionName()
    {
        return mFunctionName;
    }

    /// <summary>
    /// The type and callback are stored even when no HRSceneGetEffect is open; PlayEffectShow is
    /// posted only when one is.
    /// </summary>
    public void ShowGetEffect(int Type,string FunctionName)
    {
        mGetEffectType = Type;
        mFunctionName = FunctionName;
        GTScene scene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneGetEffect));
        if(scene != null)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "PlayEffectShow");
        }
    }


    #endregion

    #region 多人战斗


    /// <summary>
    /// Opens the multi-player combat scene alongside the scenes already open.
    /// </summary>
    private void GotoCombatPeople()
    {
        List<GTScene> openSceneList = GTSceneManager.GetInstance().GetOpenSceneList();

        List<Type> sceneClasses = new List<Type>();
        List<PANELTYPE> panelClasses = new List<PANELTYPE>();
        sceneClasses.Add(typeof(HRSceneCombatPeople));
        panelClasses.Add(PANELTYPE.PanelScene);
        GTSceneManager.GetInstance().ShowScene(sceneClasses, panelClasses, openSceneList, true);
    }

    /// <summary>
    /// Sends the multi-player start and shows the waiting scene. Payload: a role id, b login server
    /// id, c team id, d copy or monster id, e combat type. The direct reply only reports errors;
    /// the success data arrives later as the G_MANY_COMBAT_UPDATE push handled by
    /// ProcessCombatPeopleBeginGetNews.
    /// </summary>
    public void SendCombatPeopleBegin(long monsterID, long TeamID, COMBATTYPE type, string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mIsLoading = true;
        if (type != COMBATTYPE.Player)
        {
            mType = type;
        }
        long playID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
        int roleServerid = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerId;

        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", playID.ToString());
        sendDic.Add("b", roleServerid.ToString());
     
        sendDic.Add("c", TeamID.ToString());
        //新增副本ID
        sendDic.Add("d", monsterID.ToString());
        sendDic.Add("e", ((int)type).ToString());
        string jsonstr = PublicFunction.TransToJson(sendDic);
        MessageData mdCombatList
            = new MessageData(SERVERMESSAGE.G_MANY_COMBAT_BEGIN,
                            "ProcessCombatPeopleBegin",
                            jsonstr, false);
        NotificationCenter.DefaultCenter().
            PostNotification(this, "SendPhpMessage", mdCombatList);
    }

    /// <summary>
    /// Handles only failure: the waiting scene is hidden and the server detail shown. On success
    /// the waiting scene stays up for the push.
    /// </summary>
    private void ProcessCombatPeopleBegin(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result != 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            HRSceneManager.GetInstance().AddDisplayWarmingText(resultData.Detail);
        }
    }

    /// <summary>
    /// Handles the multi-player result push. It sets the type to PVEPeople and reads the header
    /// counts, names, damage, exp, gold, result and rewards. It then starts both chunked fetches
    /// and opens the multi-player scene.
    /// </summary>
    private void ProcessCombatPeopleBeginGetNews(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            mType = PublicClass.COMBATTYPE.PVEPeople;
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic1 = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(resultData.JsonData, out dic1);
            // The combat id is read through the int accessor and widened to long.
            mCombatPeopleId = PublicFunction.GetIntFromDic(dic1, "a");
            mCombatPeopleType = PublicFunction.GetIntFromDic(dic1, "b");
            mCombatPeopleAllNews = PublicFunction.GetIntFromDic(dic1, "c");
            mCombatPeopleEachNews = PublicFunction.GetIntFromDic(dic1, "d");
            mCombatPeopleReportAllNews = PublicFunction.GetIntFromDic(dic1, "e");
            mCombatPeopleReportEachNews = PublicFunction.GetIntFromDic(dic1, "f");
            mPeopleName1 = PublicFunction.GetStringFromDic(dic1, "h");
            mPeopleName2 = PublicFunction.GetStringFromDic(dic1, "i");
            mAllNum = PublicFunction.GetIntFromDic(dic1, "k");

            mExpNum = PublicFunction.GetIntFromDic(dic1, "l");
            mGold = PublicFunction.GetIntFromDic(dic1, "m");

            // Key j equal to 1 records a win; anything else records a loss.
            int tmpResult =
                PublicFunction.GetIntFromDic(dic1, "j");
            if (tmpResult == 1)
            {
                mResult = true;
            }
            else
            {
                mResult = false;
            }

            mListGetAll.Clear();

            Dictionary<string, Dictionary<string, string>>
                dicGetAll = PublicFunction.GetDicFromDic(dic1, "g");

            //依次获得每一个IDGet
            foreach (Dictionary<string, string>
                    dicGet in dicGetAll.Values)
            {
                CombatGet tmpGetCombat = new CombatGet();
                #region 赋值
                // Rewards here use c for Type, a for ID and b for Num, unlike the solo reply.
                tmpGetCombat.Type =
                    PublicFunction.GetIntFromDic(dicGet, "c");
                tmpGetCombat.ID =
                    PublicFunction.GetIntFromDic(dicGet, "a");
                tmpGetCombat.Num =
                    PublicFunction.GetIntFromDic(dicGet, "b");
                #endregion 压栈
                mListGetAll.Add(tmpGetCombat);
            }
            
            // Both streams start with empty callback names; their completion shows as mIsLoading
            // and mLoadingReport turning false.
            SendCombatPeopleNewsListGetStart(mCombatPeopleId, string.Empty);
            SendCombatPeopleNewsListReportGetStart(mCombatPeopleId, string.Empty);
            GotoCombatPeople();

            HRLogicGiftPack.GetInstance().SetArmyDupli(1);
        }
    }

    public Dictionary<int, List<CombatCardPeople>> GetmDicCombatPeopleNews()
    {
        return mDicCombatPeopleNews;
    }
    /// <summary>
    /// 获取战报打包方式
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="returnFunction"></param>
    public void SendCombatPeopleNewsListGetStart(long ID, string returnFunction)
    {
        // Clears earlier card data before starting the loop; mCombatPeopleAllNews and
        // mCombatPeopleEachNews must already be set by the push handler.
        mIsLoading = true;
        mDicCount = 0;
        mCombatPeopleId = ID;
        mDicCombatPeopleNews.Clear();
        mListCombatPeopleNews.Clear();
        mReturnCombatPeopleListGet = returnFunction;
        StartCoroutine(SendCombatPeopleNewsListGetStart0());
    }
    //获得战报列表
    //入口函数 发出一系列的端口 
    private IEnumerator SendCombatPeopleNewsListGetStart0()
    {

        //分次次获得数据，每次传数量，开始数
        int count = 0;
        // Ranges here are one-based and inclusive. With a total of 25 and chunks of 10, the loop
        // sends 1-10 and 11-20 and stops at 21 since 30 exceeds 25; the remainder 5 then sends
        // 21-25. A total of 20 sends 1-10 and 11-20 with no remainder.
        int Start = 1;
        while (Start + mCombatPeopleEachNews - 1 <= mCombatPeopleAllNews)
        {
            SendCombatPeopleListGet(mCombatPeopleId, (Start), (Start + mCombatPeopleEachNews - 1));
            count++;
            Start += mCombatPeopleEachNews;
            yield return 1;
            yield return 1;

            // The same cap of 200 full chunks and the same two-frame gap as the solo report fetch.
            if (count >= 200)
            {
                break;
            }
        }

        int last = mCombatPeopleAllNews % mCombatPeopleEachNews;
        if (last > 0)
        {
            SendCombatPeopleListGet(mCombatPeopleId, (mCombatPeopleAllNews - last + 1), (mCombatPeopleAllNews));
        }
    }

    /// <summary>
    /// The replies go to ProcessCombatPeopleListGet.
    /// </summary>
    public void SendCombatPeopleListGet(long CombatID, int start, int end)
    {
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", CombatID.ToString());
        sendDic.Add("b", start.ToString());
        sendDic.Add("c", end.ToString());
        string jsonstr = PublicFunction.TransToJson(sendDic);
        MessageData mdCombatList
            = new MessageData(SERVERMESSAGE.G_MANY_COMBAT_BEGIN_COMBATID,
                            "ProcessCombatPeopleListGet",
                            jsonstr, false);
        NotificationCenter.DefaultCenter().
            PostNotification(this, "SendPhpMessage", mdCombatList);
    }

    /// <summary>
    /// Appends each card row to the flat list and groups rows by their ID in mDicCombatPeopleNews.
    /// On a failed chunk it clears mIsLoading, hides the waiting scene and waits for mOver before
    /// leaving combat.
    /// </summary>
    private void ProcessCombatPeopleListGet(Notification ev)
    {
        //处理CombatList 过程
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            
            Dictionary<int,
                   Dictionary<string, string>>
                dicLevel1 = new Dictionary<int,
                       Dictionary<string,  string>>();
            PublicFunction.DecodeJson(resultData.JsonData, out dicLevel1);
           
                    //依次获得每一个IDCard
                    foreach (Dictionary<string, string>
                            dic in dicLevel1.Values)
                    {
                        // Row keys: a ID, b CardID, c Name, d Camp, e CardShowID, f Quality, g
                        // Type, h Positon, i OldPosion, j WinTime, k AllWinTime, l Harm, m
                        // Fullblood, n Lastblood, o End.
                        List<CombatCardPeople> tmpList = new List<CombatCardPeople>();
                        CombatCardPeople tmpCardCombat = new CombatCardPeople();
                        #region 赋值
                        tmpCardCombat.ID =
                            PublicFunction.GetIntFromDic(dic, "a");
                        tmpCardCombat.CardID =
                            PublicFunction.GetLongFromDic(dic, "b");
                        tmpCardCombat.Name =
                                PublicFunction.GetStringFromDic(dic, "c");
                        tmpCardCombat.Camp =
                                PublicFunction.GetIntFromDic(dic, "d");
                        tmpCardCombat.CardShowID =
                            PublicFunction.GetIntFromDic(dic, "e");
                        tmpCardCombat.Quality =
                           PublicFunction.GetIntFromDic(dic, "f");
                        // When CardID, cast to int, is an army-corps duplicate entry, the show id
                        // becomes its RankMonster and the quality becomes that monster's raw table
                        // quality, without the minus-one shift used elsewhere.
                        ArmyCorpDuplicateData tmpNewData = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataMonsterForid((int)tmpCardCombat.CardID);
                        if(tmpNewData != null)
                        {
                            tmpCardCombat.CardShowID = tmpNewData.RankMonster;
                            Monster tmpMonster = HRXmlCombat.GetInstance().GetMonsterForID(tmpCardCombat.CardShowID);
                            if(tmpMonster != null)
                            {
                                tmpCardCombat.Quality = tmpMonster.Quality;
                            }
                        }
                           
                        
                        tmpCardCombat.Type =
                        PublicFunction.GetIntFromDic(dic, "g");
                        tmpCardCombat.Positon =
                           PublicFunction.GetIntFromDic(dic, "h");
                        tmpCardCombat.OldPosion =
                             PublicFunction.GetIntFromDic(dic, "i");
                        tmpCardCombat.WinTime =
                              PublicFunction.GetIntFromDic(dic, "j");
                        tmpCardCombat.AllWinTime =
                           PublicFunction.GetIntFromDic(dic, "k");
                        tmpCardCombat.Harm =
                             PublicFunction.GetIntFromDic(dic, "l");

                        tmpCardCombat.Fullblood =
                             PublicFunction.GetIntFromDic(dic, "m");
                        tmpCardCombat.Lastblood =
                            PublicFunction.GetIntFromDic(dic, "n");
                        tmpCardCombat.End =
                             PublicFunction.GetIntFromDic(dic, "o");
                        //压栈
                        mListCombatPeopleNews.Add(tmpCardCombat);
                        tmpList.Add(tmpCardCombat);
                        // The first row for an ID stores its own fresh list; later rows with that
                        // ID append to it.
                        if (mDicCombatPeopleNews.ContainsKey(tmpCardCombat.ID))
                        {
                            mDicCombatPeopleNews[tmpCardCombat.ID].Add(tmpCardCombat);
                        }
                        else
                        {
                            mDicCombatPeopleNews.Add(tmpCardCombat.ID, tmpList);
                        }
                        #endregion
                    }
        }
        else  
        {
            mIsLoading = false;
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            StartCoroutine(GetOutBackHome());
        }
        // Completion is checked after every reply. Once the flat list reaches the announced total,
        // the loading flag clears and the stored notification is posted.
        if (mListCombatPeopleNews.Count >= mCombatPeopleAllNews)
        {
            mIsLoading = false;
            NotificationCenter.DefaultCenter()
                 .PostNotification(this, mReturnCombatPeopleListGet, resultData);
        }
    }

    /// <summary>
    /// 准备回放
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="returnFunction"></param>
    public void SendCombatPeopleNewsListReportGetStart(long ID, string returnFunction)
    {
        // Resets mDicCount, which the other fetches also use, and clears earlier replay data
        // before the loop starts.
        mDicCount = 0;
        mCombatPeopleReportId = ID;
        mDicCombatPeopleReportNews.Clear();
        mListCombatPeopleReportNews.Clear();
        mReturnCombatPeopleListReportGet = returnFunction;
        StartCoroutine(SendCombatPeopleNewsListReportGetStart0());
        // Set after StartCoroutine, which has by then already sent the first chunk request.
        mLoadingReport = true;
    }
    //获得战报列表回放的
    //入口函数 发出一系列的端口 
    private IEnumerator SendCombatPeopleNewsListReportGetStart0()
    {

        //分次次获得数据，每次传数量，开始数
        int count = 0;
        // Same one-based inclusive splitting as the card stream, using the replay counts.
        int Start = 1;
        while (Start + mCombatPeopleReportEachNews - 1 <= mCombatPeopleReportAllNews)
        {
            SendCombatPeopleListReportGet(mCombatPeopleReportId, (Start), (Start + mCombatPeopleReportEachNews - 1));
            count++;
            Start += mCombatPeopleReportEachNews;
            yield return 1;
            yield return 1;

            if (count >= 200)
            {
                break;
            }
        }

        int last = mCombatPeopleReportAllNews % mCombatPeopleReportEachNews;
        if (last > 0)
        {
            SendCombatPeopleListReportGet(mCombatPeopleReportId, (mCombatPeopleReportAllNews - last + 1), (mCombatPeopleReportAllNews));
        }
    }

    public void SendCombatPeopleListReportGet(long CombatID, int start, int end)
    {
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", CombatID.ToString());
        sendDic.Add("b", start.ToString());
        sendDic.Add("c", end.ToString());
        string jsonstr = PublicFunction.TransToJson(sendDic);
        MessageData mdCombatList
            = new MessageData(SERVERMESSAGE.G_MANY_COMBAT_REPORT_LIST,
                            "ProcessCombatPeopleListReportGet",
                            jsonstr, false);
        NotificationCenter.DefaultCenter().
            PostNotification(this, "SendPhpMessage", mdCombatList);
    }

    public Dictionary<int, CombatCardPeopleNews> GetmDicCombatPeopleReportNews()
    {
        return mDicCombatPeopleReportNews;
    }

    /// <summary>
    /// Parses replay rows: a is Round; b, c, d and e are the first card's CardID, Name, CardShowID
    /// and Quality; f, g, h and i are the second card's; j is Type and k is CombatID. Both cards
    /// get the same army-corps show id and quality override as the card stream.
    /// </summary>
    private void ProcessCombatPeopleListReportGet(Notification ev)
    {
        //处理CombatList 过程
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            
            Dictionary<int,
                   Dictionary<string,  string>>
                dicLevel1 = new Dictionary<int,
                         Dictionary<string,  string>>();
            PublicFunction.DecodeJson(resultData.JsonData, out dicLevel1);
           
                    //依次获得每一个IDCard
                    foreach (Dictionary<string, string>
                            dic in dicLevel1.Values)
                    {
                        CombatCardPeopleNews tmp = new CombatCardPeopleNews();
                        #region 赋值
                        tmp.Round =
                            PublicFunction.GetIntFromDic(dic, "a");
                        tmp.CardID1=
                            PublicFunction.GetLongFromDic(dic, "b");
                        tmp.Name1 =
                                PublicFunction.GetStringFromDic(dic, "c");
                        tmp.CardShowID1 =
                                PublicFunction.GetIntFromDic(dic, "d");
                        tmp.Quality1 =
                            PublicFunction.GetIntFromDic(dic, "e");
                        ArmyCorpDuplicateData tmpNewData = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataMonsterForid((int)tmp.CardID1);
                        if (tmpNewData != null)
                        {
                            tmp.CardShowID1 = tmpNewData.RankMonster;
                            Monster tmpMonster = HRXmlCombat.GetInstance().GetMonsterForID(tmp.CardShowID1);
                            if (tmpMonster != null)
                            {
                                tmp.Quality1 = tmpMonster.Quality;
                            }
                        }

                        tmp.CardID2 =
                           PublicFunction.GetLongFromDic(dic, "f");
                        tmp.Name2 =
                            PublicFunction.GetStringFromDic(dic, "g");
                        tmp.CardShowID2 =
                           PublicFunction.GetIntFromDic(dic, "h");
                        tmp.Quality2 =
                            PublicFunction.GetIntFromDic(dic, "i");
                        ArmyCorpDuplicateData tmpNewData2 = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataMonsterForid((int)tmp.CardID2);
                        if (tmpNewData2 != null)
                        {
                            tmp.CardShowID2 = tmpNewData2.RankMonster;
                            Monster tmpMonster = HRXmlCombat.GetInstance().GetMonsterForID(tmp.CardShowID2);

                            if (tmpMonster != null)
                            {
                                tmp.Quality2 = tmpMonster.Quality;
                            }
                            // Logs the overridden quality and show id of the second card at error
                            // level whenever the override applies.
                            Debug.LogError(tmp.Quality2.ToString() +"  " + tmp.CardShowID2.ToString());
                        }
                        tmp.Type =
                            PublicFunction.GetIntFromDic(dic, "j");
                        tmp.CombatID =
                             PublicFunction.GetIntFromDic(dic, "k");
                        
                        //压栈
                        mListCombatPeopleReportNews.Add(tmp);
                        // Only the first row of a round enters the dictionary; later rows of that
                        // round stay only in the flat list.
                        if (!mDicCombatPeopleReportNews.ContainsKey(tmp.Round))
                        {
                            mDicCombatPeopleReportNews.Add(tmp.Round, tmp);
                        }
                        #endregion
                    }
             
               
        }
        else 
        {
            // A failed chunk clears the flag and waits for mOver before leaving combat; unlike the
            // card stream, it leaves the waiting scene as it is.
            mLoadingReport = false;
            StartCoroutine(GetOutBackHome());
        }
        // Completion counts every row in the flat list, including repeated rounds.
        if (mListCombatPeopleReportNews.Count >= mCombatPeopleReportAllNews)
        {
            mLoadingReport = false;
            NotificationCenter.DefaultCenter()
                 .PostNotification(this, mReturnCombatPeopleListReportGet, resultData);
        }
    }

    /// <summary>
    /// Destroys any existing HRScenePeopleReport object, then asks the scene manager to show the
    /// report scene as a box panel.
    /// </summary>
    public void OpenReprotList(bool active)
    {
        GTScene temp = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRScenePeopleReport));
        
        if (temp != null)
        {
            GameObject.Destroy(temp.gameObject);
        }
        active = mOpenReoprt;
        GTSceneManager.GetInstance().ShowScene(typeof(HRScenePeopleReport), PANELTYPE.PanelBox);

    }
    #endregion
}
