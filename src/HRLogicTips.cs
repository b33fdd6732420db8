/*
 * Builds the data that the tip panels for equipment, treasure, generals, props and fashion show,
 * then asks the scene manager to open the matching panel. An id is first sorted by numeric range
 * into a TIPSTYPE; its table data is then loaded from the XML singletons into fields, and a button
 * layout (a TipsJudge) is picked from the calling scene, and the public getters hand that state
 * out. Opening by an owned-instance id goes through the TIPSTYPE overload, which stores the
 * player's own general, equipment or bag record and sets OnlyMessage before calling the id
 * overload. The first Show getter called after that lays the stored record over the table data and
 * clears the flag. Viewing another player's general needs SetOthersMilitaryGeneralData to be
 * called first.
 */
using ZalveFen;
using PublicClass;
using UnityEngine;

public class HRLogicTips : GTLogic
{
    #region Instance pointer
    /// <summary>
    /// Filled lazily by GetInstance and kept for later calls.
    /// </summary>
    protected static HRLogicTips mInstance;
    /// <summary>
    /// Notification name that RegisterMessage subscribes this object to.
    /// </summary>
    private const string MESSAGE_DISPOSE = "MESSAGE_DISPOSE";
    /// <summary>
    /// Count passed to the plain props open; it is not changed when other kinds of tip are opened.
    /// </summary>
    protected int mPropsNum;
    /// <summary>
    /// Set by the TIPSTYPE overload of OpenTips and cleared by whichever of
    /// GetShowMilitaryGeneralData, GetShowEquipmentdata or GetShowTreasuredata runs first. One flag
    /// serves all three, so only that first getter applies the stored instance record.
    /// </summary>
    private bool OnlyMessage;
    /// <summary>
    /// True only while the TIPSTYPE overload is running, so the nested id overload keeps
    /// OnlyMessage instead of clearing it.
    /// </summary>
    private bool mInstanceOpening;
    protected PropsData mPropsData = new PropsData();
    /// <summary>
    /// Player-owned general record stored by an instance open; GetShowMilitaryGeneralData copies
    /// from it, and the General-scene button logic reads its GeneralBattle and Star.
    /// </summary>
    protected PublicClass.MilitaryGeneralData mOnlyMilitaryGeneralData = new PublicClass.MilitaryGeneralData();
    protected PublicClass.MilitaryGeneralData mMilitaryGeneralData = new PublicClass.MilitaryGeneralData();
    protected GeneralTipsJudge mGeneralTipsJudge = new GeneralTipsJudge();
    protected bool SuitEquipmentKey;
    protected EquipmentTipsJudge mEquipmentTipsJudge = new EquipmentTipsJudge();
    protected EquipmentData mShowEquipmentdate = new EquipmentData();
    /// <summary>
    /// Player-owned equipment record stored by an instance open and laid over mShowEquipmentdate by
    /// GetShowEquipmentdata.
    /// </summary>
    protected EquipmentData mOnlyShowEquipmentdate = new EquipmentData();
    protected TreasureTipsJudge mTreasureTipsJudge = new TreasureTipsJudge();
    protected EquipmentData mShowTreasuredate = new EquipmentData();
    /// <summary>
    /// Bag id from the last treasure instance open, not the goods id; GetShowTreasuredata writes it
    /// into EquipID.
    /// </summary>
    protected int TreasureOnlyid;
    /// <summary>
    /// Strengthenlv, Advancedlv, OSrar and OName hold another player's general as given to
    /// SetOthersMilitaryGeneralData, and they keep their values until the next call.
    /// </summary>
    private int Strengthenlv;
    private int Advancedlv;
    private int OSrar;
    private string OName;
    /// <summary>
    /// Set only by a Fashion open, just before the fashion panel is shown.
    /// </summary>
    public int mFashionID;

    public static HRLogicTips GetInstance()
    {
        if (mInstance == null)
        {
            // The cache is filled only on this first call, and later calls return the same object.
            mInstance = InstanceLogic<HRLogicTips>();
        }

        return mInstance;
    }
    #endregion

    #region Data Operations

    #region MVC API

    protected override void OnClearData()
    {
        base.OnClearData();
        if (DebugLogSwitch)
        {
        }
    }

    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        // Subscribes to MESSAGE_DISPOSE each time the base class runs the registration step.
        RegisterMessage();
    }

    /// <summary>
    /// Add notifications that process
    /// </summary>
    void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, MESSAGE_DISPOSE);

    }
    #endregion
    #endregion

    #region external call
    /// <summary>
    /// Only receive messages for notification registration
    /// </summary>
    public void RegisterOnlyReceiveMessage()
    {

    }

    public int GetPropsNum()
    {
        // Reflects only the most recent props open that was not in the General scene.
        return mPropsNum;
    }

    public PropsData GetPropsdataForID()
    {
        return mPropsData.Clone();
    }
    public PublicClass.MilitaryGeneralData GetShowMilitaryGeneralData()
    {
        // When an instance open is pending, the stored record is copied field by field onto the
        // table-based data, so the shown general carries the player's own level, stats and star.
        // COR ids are not copied, so the ones set in OpenTips stay.
        if (OnlyMessage)
        {
            // Ids above 99990 are mapped by the main role's Sex: 99999 for Boy and 99998
            // otherwise. For example, a stored 99998 shown for a Boy role becomes 99999.
            if (mOnlyMilitaryGeneralData.GeneralId > 99990)
            {
                if (HRLogicRole.GetInstance().GetMainRoleData().Sex == ROLESEXTYPE.Boy)
                {
                    mMilitaryGeneralData.GeneralId = 99999;
                }
                else
                {
                    mMilitaryGeneralData.GeneralId = 99998;
                }
            }
            else
            {
                mMilitaryGeneralData.GeneralId = mOnlyMilitaryGeneralData.GeneralId;
            }
            // Name is overwritten here too, so the name written by OpenTips is replaced by the
            // stored record's name.
            mMilitaryGeneralData.Name = mOnlyMilitaryGeneralData.Name;
            mMilitaryGeneralData.Id = mOnlyMilitaryGeneralData.Id;
            mMilitaryGeneralData.GeneralBattle = mOnlyMilitaryGeneralData.GeneralBattle;
            mMilitaryGeneralData.Lv = mOnlyMilitaryGeneralData.Lv;
            mMilitaryGeneralData.LvUp = mOnlyMilitaryGeneralData.LvUp;
            mMilitaryGeneralData.Skeleton = mOnlyMilitaryGeneralData.Skeleton;
            mMilitaryGeneralData.Captain = mOnlyMilitaryGeneralData.Captain;
            mMilitaryGeneralData.Force = mOnlyMilitaryGeneralData.Force;
            mMilitaryGeneralData.Wisdom = mOnlyMilitaryGeneralData.Wisdom;
            mMilitaryGeneralData.HP = mOnlyMilitaryGeneralData.HP;
            mMilitaryGeneralData.Atk = mOnlyMilitaryGeneralData.Atk;
            mMilitaryGeneralData.Def = mOnlyMilitaryGeneralData.Def;
            mMilitaryGeneralData.MagDef = mOnlyMilitaryGeneralData.MagDef;
            mMilitaryGeneralData.Classes = mOnlyMilitaryGeneralData.Classes;
            mMilitaryGeneralData.Exp = mOnlyMilitaryGeneralData.Exp;
            mMilitaryGeneralData.Fetters = mOnlyMilitaryGeneralData.Fetters;
            mMilitaryGeneralData.Vaule = mOnlyMilitaryGeneralData.Vaule;
            mMilitaryGeneralData.Star = mOnlyMilitaryGeneralData.Star;
            mMilitaryGeneralData.Quality = mOnlyMilitaryGeneralData.Quality;
            // Clearing here means a second call returns the already-merged data without copying
            // again.
            OnlyMessage = false;
        }
        return mMilitaryGeneralData;
    }

    public GeneralTipsJudge GetGeneralTipsJudge()
    {

        return mGeneralTipsJudge.Clone();
    }

    public bool GetSuitEquipmentKey()
    {
        return SuitEquipmentKey;
    }

    public EquipmentTipsJudge GetEquipmentTipsJudge()
    {
        return mEquipmentTipsJudge.Clone();
    }
    public EquipmentData GetShowEquipmentdata()
    {
        // Only the id, goods level, succinct values, suit and suit id are laid over the table
        // data; every other field keeps its table value.
        if (OnlyMessage)
        {
            mShowEquipmentdate.EquipID = mOnlyShowEquipmentdate.EquipID;
            mShowEquipmentdate.GoodsLv = mOnlyShowEquipmentdate.GoodsLv;
            // A fresh EquipmentSuccinctData receives the six limit values. If the stored record
            // has none, the succinct data from the table stays as it was.
            if (mOnlyShowEquipmentdate.SuccinctDatas != null)
            {
                mShowEquipmentdate.SuccinctDatas = new EquipmentSuccinctData();
                mShowEquipmentdate.SuccinctDatas.HPLimitNow = mOnlyShowEquipmentdate.SuccinctDatas.HPLimitNow;
                mShowEquipmentdate.SuccinctDatas.FinReDMGLimitNow = mOnlyShowEquipmentdate.SuccinctDatas.FinReDMGLimitNow;
                mShowEquipmentdate.SuccinctDatas.FinDMGLimitNow = mOnlyShowEquipmentdate.SuccinctDatas.FinDMGLimitNow;
                mShowEquipmentdate.SuccinctDatas.DefLimitNow = mOnlyShowEquipmentdate.SuccinctDatas.DefLimitNow;
                mShowEquipmentdate.SuccinctDatas.MagDefLimitNow = mOnlyShowEquipmentdate.SuccinctDatas.MagDefLimitNow;
                mShowEquipmentdate.SuccinctDatas.AtkLimitNow = mOnlyShowEquipmentdate.SuccinctDatas.AtkLimitNow;
            }
            mShowEquipmentdate.Suit = mOnlyShowEquipmentdate.Suit;
            mShowEquipmentdate.SuitId = mOnlyShowEquipmentdate.SuitId;
            OnlyMessage = false;
        }
        return mShowEquipmentdate.Clone();
    }

    public TreasureTipsJudge GetTreasureTipsJudge()
    {
        return mTreasureTipsJudge.Clone();
    }
    public EquipmentData GetShowTreasuredata()
    {
        if (OnlyMessage)
        {
            // EquipID becomes the bag id stored by the instance open, not the goods id that was
            // used to load the table row.
            mShowTreasuredate.EquipID = TreasureOnlyid;
            OnlyMessage = false;
        }
        return mShowTreasuredate.Clone();
    }
    /// <summary>
    /// Has to be called before OpenTips with MAINUITYPE.OthersMilitaryGeneral, because that branch
    /// reads these four fields. If it never ran, Strengthenlv is 0 and the level factor there is
    /// -1.
    /// </summary>
    public void SetOthersMilitaryGeneralData(int Slv, int Alv, string name, int star)
    {
        Strengthenlv = Slv;
        Advancedlv = Alv;
        OName = name;
        OSrar = star;
    }

    public void OpenTips(MAINUITYPE scene, int id, int num)
    {
        // A plain call clears any flag left by an earlier instance open whose getter never ran, so
        // stale owned data is not laid over this tip.
        if (!mInstanceOpening) OnlyMessage = false;
        // These ids leave without changing any state or opening a panel.
        if (id == 24001 || id == 24002 || id == 24003 || id == 24004 || id == 24005 || id == 24006 || id == 98000) return;
        TIPSTYPE tipsType = GetTipsTypeforID(id);
        // Fashion ids have no branch here. Fashion tips open only through the TIPSTYPE overload,
        // which shows the fashion panel directly.
        if (tipsType == TIPSTYPE.Treasure)
        {
            mShowTreasuredate = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
            if (mShowTreasuredate == null) return;
            // In the advance scene the layout is built here rather than read from the table.
            // BtnNum 1 matches the one flag, EnterIndiana, that is set to 1.
            if (scene == MAINUITYPE.MilitaryGeneralAdvanced)
            {
                mTreasureTipsJudge = new TreasureTipsJudge();
                mTreasureTipsJudge.BtnNum = 1;
                mTreasureTipsJudge.EnterBtn = 2;
                mTreasureTipsJudge.EnterIndiana = 1;
                mTreasureTipsJudge.RefiningBtn = 2;
                mTreasureTipsJudge.ReplaceBtn = 2;
                mTreasureTipsJudge.StrengthenBtn = 2;
                mTreasureTipsJudge.UnloadBtn = 2;
            }
            else
            {
                mTreasureTipsJudge = new TreasureTipsJudge();
                mTreasureTipsJudge = HRXmlTips.GetInstance().GetTreasureTipsJudge(scene);
            }
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneTreasureTips), PANELTYPE.PanelBox);
        }
        else if (tipsType == TIPSTYPE.Props)//道具类型
        {
            if (scene == MAINUITYPE.General)
            {
                // In the General scene a props id is shown as the general named by its
                // FinishedProductID, using the Home layout and the general tips panel.
                mPropsData = HRXmlProps.GetInstance().GetPropsDataForID(id);
                mMilitaryGeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mPropsData.FinishedProductID);
                if (mMilitaryGeneralData == null) return;
                mGeneralTipsJudge = HRXmlTips.GetInstance().GetGeneralTipsJudge(MAINUITYPE.Home);
                GTSceneManager.GetInstance().ShowScene(typeof(HRSceneMilitaryGeneraTips), PANELTYPE.PanelBoxNoEffect);
            }
            else
            {
                // The count is stored before the lookup, so it changes even when the id has no
                // props row and the method returns.
                mPropsNum = num;
                mPropsData = HRXmlProps.GetInstance().GetPropsDataForID(id);
                if (mPropsData == null) return;
                GTSceneManager.GetInstance().ShowScene(typeof(HRScenePropsTips), PANELTYPE.PanelBox);
            }
        }
        else if (tipsType == TIPSTYPE.Generals || tipsType == TIPSTYPE.Hero)
        {
            mMilitaryGeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
            if (mMilitaryGeneralData == null) return;
            // Another player's general gets its stats rebuilt from the levels given to
            // SetOthersMilitaryGeneralData, and it always uses the Home button layout.
            if (scene == MAINUITYPE.OthersMilitaryGeneral)
            {
                if (id == 99999 || id == 99998)
                {
                    mMilitaryGeneralData.Name = OName;
                    mMilitaryGeneralData.COR1ID = 50244;
                    mMilitaryGeneralData.COR2ID = 50245;
                    mMilitaryGeneralData.COR3ID = 50246;
                    mMilitaryGeneralData.COR4ID = 50247;
                    mMilitaryGeneralData.COR5ID = 50248;
                    mMilitaryGeneralData.COR6ID = 50270;
                }

                // Level factor: each strengthen level above 1 adds one per-level increment, so
                // Strengthenlv 5 gives 4 increments.
                int i = Strengthenlv - 1;
                MilitaryGeneralUpLvData mMilitaryGeneralUpLvData = new MilitaryGeneralUpLvData();
                // Advancement bonus is the sum from GetAdvancedataabyLevel when Advancedlv is
                // above 0; otherwise the four bonuses are set to zero.
                if (Advancedlv > 0)
                {
                    mMilitaryGeneralUpLvData = GetAdvancedataabyLevel(Advancedlv, id);
                }
                else
                {
                    mMilitaryGeneralUpLvData.HPAdd = 0;
                    mMilitaryGeneralUpLvData.AtkAdd = 0;
                    mMilitaryGeneralUpLvData.DefAdd = 0;
                    mMilitaryGeneralUpLvData.MagDefAdd = 0;
                }
                mMilitaryGeneralData.Lv = Strengthenlv;
                mMilitaryGeneralData.LvUp = Advancedlv;
                mMilitaryGeneralData.Star = OSrar;
                // For 99999 and 99998 the per-level increment comes from the tips table, keyed by
                // star and advancement level, rather than from the general's own Add values. The
                // lookup is repeated once for each stat.
                if (id == 99999 || id == 99998)
                {
                    mMilitaryGeneralData.HP = mMilitaryGeneralData.HP + i * HRXmlTips.GetInstance().GetMilitaryGeneralUpLvDataForStarOrLv(OSrar, Advancedlv).HPAdd + mMilitaryGeneralUpLvData.HPAdd;
                    mMilitaryGeneralData.Atk = mMilitaryGeneralData.Atk + i * HRXmlTips.GetInstance().GetMilitaryGeneralUpLvDataForStarOrLv(OSrar, Advancedlv).AtkAdd + mMilitaryGeneralUpLvData.AtkAdd;
                    mMilitaryGeneralData.Def = mMilitaryGeneralData.Def + i * HRXmlTips.GetInstance().GetMilitaryGeneralUpLvDataForStarOrLv(OSrar, Advancedlv).DefAdd + mMilitaryGeneralUpLvData.DefAdd;
                    mMilitaryGeneralData.MagDef = mMilitaryGeneralData.MagDef + i * HRXmlTips.GetInstance().GetMilitaryGeneralUpLvDataForStarOrLv(OSrar, Advancedlv).MagDefAdd + mMilitaryGeneralUpLvData.MagDefAdd;
                }
                else
                {
                    // Worked example: HP 1000, AddHP 20, Strengthenlv 5 and an advancement HPAdd
                    // of 150 give 1000 + 4*20 + 150 = 1230. The product is cast to int before it
                    // is added.
                    mMilitaryGeneralData.HP = mMilitaryGeneralData.HP + (int)(i * mMilitaryGeneralData.AddHP) + mMilitaryGeneralUpLvData.HPAdd;
                    mMilitaryGeneralData.Atk = mMilitaryGeneralData.Atk + (int)(i * mMilitaryGeneralData.AddAtk) + mMilitaryGeneralUpLvData.AtkAdd;
                    mMilitaryGeneralData.Def = mMilitaryGeneralData.Def + (int)(i * mMilitaryGeneralData.AddDef) + mMilitaryGeneralUpLvData.DefAdd;
                    mMilitaryGeneralData.MagDef = mMilitaryGeneralData.MagDef + (int)(i * mMilitaryGeneralData.AddMagDef) + mMilitaryGeneralUpLvData.MagDefAdd;
                }
                mGeneralTipsJudge = HRXmlTips.GetInstance().GetGeneralTipsJudge(MAINUITYPE.Home);
            }
            else
            {
                // The player's own general. For 99999 and 99998 the name and level come from the
                // main role, and the layout comes from the table for the scene.
                if (id == 99999 || id == 99998)
                {
                    mMilitaryGeneralData.Name = HRLogicRole.GetInstance().GetMainRoleData().UName;
                    mMilitaryGeneralData.Lv = HRLogicRole.GetInstance().GetMainRoleData().Level;
                    mMilitaryGeneralData.COR1ID = 50244;
                    mMilitaryGeneralData.COR2ID = 50245;
                    mMilitaryGeneralData.COR3ID = 50246;
                    mMilitaryGeneralData.COR4ID = 50247;
                    mMilitaryGeneralData.COR5ID = 50248;
                    mMilitaryGeneralData.COR6ID = 50270;
                    mGeneralTipsJudge = HRXmlTips.GetInstance().GetGeneralTipsJudge(scene);
                }
                else
                {
                    // General scene layouts depend on the stored instance record. GeneralBattle 0
                    // gives the battle variant, and any other value gives the unload variant.
                    if (scene == MAINUITYPE.General)
                    {
                        // mOnlyMilitaryGeneralData is only refreshed by an instance open, so a
                        // plain open here reads whatever record that call stored last.
                        if (mOnlyMilitaryGeneralData.GeneralBattle == 0)
                        {
                            mGeneralTipsJudge = new GeneralTipsJudge();
                            mGeneralTipsJudge.BattleBtn = 1;
                            mGeneralTipsJudge.RepFriendBtn = 2;
                            mGeneralTipsJudge.ReplaceBtn = 2;
                            mGeneralTipsJudge.ReplacingGeneralsBtn = 2;
                            mGeneralTipsJudge.ReturnBtn = 1;
                            mGeneralTipsJudge.UnloadBtn = 2;
                            mGeneralTipsJudge.StrengthenBtn = 1;
                            // Star 3 or below sets AdvancedBtn to 2, and BtnNum drops from 4 to 3.
                            // In both variants BtnNum equals the number of flags set to 1.
                            if (mOnlyMilitaryGeneralData.Star <= 3)
                            {
                                mGeneralTipsJudge.AdvancedBtn = 2;
                                mGeneralTipsJudge.BtnNum = 3;
                            }
                            else
                            {
                                mGeneralTipsJudge.AdvancedBtn = 1;
                                mGeneralTipsJudge.BtnNum = 4;
                            }
                        }
                        else
                        {
                            mGeneralTipsJudge = new GeneralTipsJudge();
                            mGeneralTipsJudge.ReplacingGeneralsBtn = 2;
                            mGeneralTipsJudge.BattleBtn = 2;
                            mGeneralTipsJudge.RepFriendBtn = 2;
                            mGeneralTipsJudge.ReplaceBtn = 2;
                            mGeneralTipsJudge.ReturnBtn = 1;
                            mGeneralTipsJudge.UnloadBtn = 1;
                            mGeneralTipsJudge.StrengthenBtn = 1;
                            if (mOnlyMilitaryGeneralData.Star <= 3)
                            {
                                mGeneralTipsJudge.AdvancedBtn = 2;
                                mGeneralTipsJudge.BtnNum = 3;
                            }
                            else
                            {
                                mGeneralTipsJudge.AdvancedBtn = 1;
                                mGeneralTipsJudge.BtnNum = 4;
                            }

                        }
                    }
                    else if (scene == MAINUITYPE.GuildWarEmbattle)
                    {
                        // The table layout is loaded, and for star 3 or below an advance flag of 1
                        // is turned to 2 and BtnNum is lowered by one to match. For example,
                        // BtnNum 4 becomes 3.
                        mGeneralTipsJudge = HRXmlTips.GetInstance().GetGeneralTipsJudge(scene);
                        if (mOnlyMilitaryGeneralData.Star <= 3)
                        {
                            if (mGeneralTipsJudge.AdvancedBtn == 1)
                            {
                                mGeneralTipsJudge.AdvancedBtn = 2;
                                mGeneralTipsJudge.BtnNum = mGeneralTipsJudge.BtnNum - 1;
                            }

                        }
                    }
                    else
                    {
                        // Same star rule as the GuildWarEmbattle branch, applied to the table
                        // layout of any other scene.
                        mGeneralTipsJudge = HRXmlTips.GetInstance().GetGeneralTipsJudge(scene);
                        if (mOnlyMilitaryGeneralData.Star <= 3)
                        {
                            if (mGeneralTipsJudge.AdvancedBtn == 1)
                            {
                                mGeneralTipsJudge.AdvancedBtn = 2;
                                mGeneralTipsJudge.BtnNum = mGeneralTipsJudge.BtnNum - 1;
                            }

                        }
                    }
                }
            }
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneMilitaryGeneraTips), PANELTYPE.PanelBoxNoEffect);
        }
        else if (tipsType == TIPSTYPE.Equipment)
        {
            mShowEquipmentdate = HRXmlEquipment.GetInstance().GetEquipmentDataforID(id);
            if (mShowEquipmentdate == null) return;
            // SuitEquipmentKey is true for any nonzero Suit value and false for 0.
            if (mShowEquipmentdate.Suit == 0)
            {
                SuitEquipmentKey = false;
            }
            else
            {
                SuitEquipmentKey = true;
            }
            mEquipmentTipsJudge = HRXmlTips.GetInstance().GetEquipmentTipsJudge(scene);
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneEquipmentTips), PANELTYPE.PanelBox);
        }

    }

    /// <summary>
    /// Adds the table value of every advancement step above 1, so lv 1 or less gives all zeros.
    /// Each pass looks up level i, so the result is the sum of the entries for levels 2 to lv. For
    /// example, lv 3 adds the level 3 and level 2 entries.
    /// </summary>
    MilitaryGeneralUpLvData GetAdvancedataabyLevel(int lv, int id)
    {
        // Per-level values are fetched again for each of the four stats on every pass of the loop.
        MilitaryGeneralUpLvData addMilitaryGeneralUpLvData = new MilitaryGeneralUpLvData();
        if (lv > 1)
        {
            for (int i = lv; i > 1; i--)
            {
                addMilitaryGeneralUpLvData.HPAdd += HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataForID(id, i).HPAdd;
                addMilitaryGeneralUpLvData.AtkAdd += HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataForID(id, i).AtkAdd;
                addMilitaryGeneralUpLvData.DefAdd += HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataForID(id, i).DefAdd;
                addMilitaryGeneralUpLvData.MagDefAdd += HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataForID(id, i).MagDefAdd;
            }
        }
        return addMilitaryGeneralUpLvData;
    }

    public void OpenTips(MAINUITYPE scene, int id, TIPSTYPE tips)
    {
        // Both flags are raised before the nested call, so its first line keeps OnlyMessage set.
        // mInstanceOpening is lowered only after the nested call returns.
        OnlyMessage = true;
        mInstanceOpening = true;
        if (tips == TIPSTYPE.Generals)
        {
            // The general's table id comes from the stored record's GeneralId, not from the
            // instance id passed in.
            mOnlyMilitaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(id);
            OpenTips(scene, mOnlyMilitaryGeneralData.GeneralId, 0);
        }
        else if (tips == TIPSTYPE.Equipment)
        {
            mOnlyShowEquipmentdate = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(id);
            OpenTips(scene, mOnlyShowEquipmentdate.EquipMainId, 0);
        }
        else if (tips == TIPSTYPE.Treasure)
        {
            // For treasure, the bag record supplies the goods id used for the table lookup, while
            // the bag id itself is kept in TreasureOnlyid.
            BagData mineral = HRLogicBag.GetHRLogicBag().GetOneBag2Data(id);
            TreasureOnlyid = id;
            OpenTips(scene, mineral.GoodsId, 0);
        }
        else if (tips == TIPSTYPE.Fashion)
        {
            // Fashion skips the id overload; the fashion panel is opened straight away and
            // OnlyMessage stays set.
            mFashionID = id;
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneFashionTips), PANELTYPE.PanelBoxNoEffect);
        }
        mInstanceOpening = false;
    }
    #endregion
    #region tool method

    /// <summary>
    /// Hero ids (99999 and 99998) and fashion ids fall to the default and give 0. Ids outside every
    /// range are typed as Treasure and looked up in the equipment table.
    /// </summary>
    public int GetPropsQualityForID(int id)
    {
        TIPSTYPE tipsType = GetTipsTypeforID(id);
        switch (tipsType)
        {
            case TIPSTYPE.Equipment:
            case TIPSTYPE.Treasure:
                return HRXmlEquipment.GetInstance().GetEquipmentDataforID(id).EquipSTARlEVEL;
            case TIPSTYPE.Generals:
                return HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id).Star;
            case TIPSTYPE.Props:
                return HRXmlProps.GetInstance().GetPropsDataForID(id).Quality;

            default:
                return 0;
        }


    }

    /// <summary>
    /// Text field per type: Depict for equipment, treasure and props, and GeneralText for generals.
    /// Hero and fashion ids give an empty string.
    /// </summary>
    public string GetPropsTextForID(int id)
    {
        TIPSTYPE tipsType = GetTipsTypeforID(id);
        switch (tipsType)
        {
            case TIPSTYPE.Equipment:
            case TIPSTYPE.Treasure:
                return HRXmlEquipment.GetInstance().GetEquipmentDataforID(id).Depict;
            case TIPSTYPE.Generals:
                return HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id).GeneralText;
            case TIPSTYPE.Props:
                return HRXmlProps.GetInstance().GetPropsDataForID(id).Depict;

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// typs 1 picks the large picture (ImageID or CardImageID), and any other value picks the icon.
    /// Props always return IconID, whatever typs is. Unlike the quality and text lookups, Hero ids
    /// are handled here.
    /// </summary>
    public int GetPropsImageIDForID(int id, int typs)
    {
        TIPSTYPE tipsType = GetTipsTypeforID(id);
        switch (tipsType)
        {
            case TIPSTYPE.Equipment:
            case TIPSTYPE.Treasure:
                if (typs == 1)
                {
                    return HRXmlEquipment.GetInstance().GetEquipmentDataforID(id).ImageID;
                }
                return HRXmlEquipment.GetInstance().GetEquipmentDataforID(id).IconID;
            case TIPSTYPE.Hero:
            case TIPSTYPE.Generals:
                if (typs == 1)
                {
                    return HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id).CardImageID;
                }
                return HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id).IconImageID;
            case TIPSTYPE.Props:

                return HRXmlProps.GetInstance().GetPropsDataForID(id).IconID;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Traces: 99999 gives Hero, 12000 gives Equipment, 15000 gives Treasure, 25003 gives Fashion
    /// and 25009 gives Props. 20016 is kept out of the props range and becomes Generals, as does
    /// 65000. Any id matched by no range, such as 5000 or 40000, falls through to Treasure.
    /// </summary>
    public TIPSTYPE GetTipsTypeforID(int id)
    {
        if (id == 99999 || id == 99998)
        {
            return TIPSTYPE.Hero;
        }
        else if (id >= 10000 && id < 14000)
        {
            return TIPSTYPE.Equipment;
        }
        else if (id >= 14000 && id < 20000)
        {
            return TIPSTYPE.Treasure;
        }
        else if (id >= 20000 && id < 30000 && id != 20016)
        {
            if (id >= 25001 && id < 25009)
            {
                return TIPSTYPE.Fashion;
            }
            else
            {

                return TIPSTYPE.Props;
            }
        }
        else if (id >= 60000 && id < 70000 || id == 20016)
        {
            return TIPSTYPE.Generals;
        }

        return TIPSTYPE.Treasure;
    }


    /// <summary>
    /// Only the label's text is set, picked from the star: 1 and 2 use the Class1 key, 3 to 5 use
    /// Class2 to Class4, and any other value falls back to Class1.
    /// </summary>
    public void SetVisibilityLabelColor(UILabel label,int Star)
    {
        switch (Star)
        {
            case 1:
            case 2:
                label.text = PLocalization.Localize("GeneralsVisibilityClass1");
                break;
            case 3:
                label.text = PLocalization.Localize("GeneralsVisibilityClass2");
                break;
            case 4:
                label.text = PLocalization.Localize("GeneralsVisibilityClass3");
                break;
            case 5:
                label.text = PLocalization.Localize("GeneralsVisibilityClass4");
                break;
            default:
                label.text = PLocalization.Localize("GeneralsVisibilityClass1");
                break;

        }
    }
    #endregion
}
