/*
 * Caches and exchanges lineup data for the player's own formation and for another player's
 * formation, using a notification hub for every request and reply. Each Send method stores the
 * caller's callback notification name in a field and builds a short-keyed parameter dictionary. It
 * serializes that dictionary to JSON and posts it as "SendPhpMessage" together with the name of
 * the matching Process handler. The handlers are subscribed in RegisterMessage; each one reads the
 * ResultData reply, updates cached state on success where it does so, and posts the reply on to
 * the stored callback name. The own lineup lives in mDicEmbattleInfo keyed by location, while
 * ProcessArrayInit fills the other player's generals, equipment, treasures, souls and profile
 * values, which are read through getters. Each request type keeps only one callback field, so a
 * second send of the same type before the first reply arrives sends both replies to the newer
 * name.
 */
using System;
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

/// <summary>
/// The handler names passed to each MessageData match the names registered in RegisterMessage and
/// the private Process method names. Keep all three in step when renaming any of them.
/// </summary>
public class HRLogicArray : GTLogic
{
    /// <summary>
    /// The shared instance handed out by GetInstance; it stays null until the first call.
    /// </summary>
    protected static HRLogicArray mInstance;

    private float cardFirst;
    /// <summary>
    /// The main role's id, read once at construction. The own-lineup requests (init, change and
    /// revise) send it under key "a".
    /// </summary>
    private long mRoleID;

    public HRLogicArray()
    {
        // On a freshly constructed object this field is still 0, so the main role data must
        // already be available from HRLogicRole when GetInstance first runs.
        if (mRoleID == 0)
        {
            mRoleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId;
        }
    }

    #region GetInstance
    public static HRLogicArray GetInstance()
    {
        if (mInstance == null)
        {
            // Only the first call creates the object; every later call returns the cached one, so
            // all callers share the same lineup and other-player state.
            mInstance = InstanceLogic<HRLogicArray>();
        }
        return mInstance;
    }

    #endregion

    #region 

    protected override void OnClearData()
    {
        // The base clear runs first; this class then empties the own-lineup cache and the
        // other-player general, equipment and treasure lists.
        base.OnClearData();
        if (DebugLogSwitch) { }
        mDicEmbattleInfo.Clear();
        mOtherGeneralInfo.Clear();
        mOtherEquipmentData.Clear();
        mOtherTreasureList.Clear();
    }

    #endregion

    #region 

    protected override void OnRegesterNotification()
    {
        // Hooks this object's Process handlers into the notification center whenever the base
        // class registers its notifications.
        base.OnRegesterNotification();
        RegisterMessage();
    }

    #endregion

    #region

    //注册或移除
    private void RegisterMessage()
    {
        // Each string here is the handler name that one of the Send methods passes to MessageData.
        // Registering it is what lets the matching private Process method receive the server's
        // ResultData.
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEmbattleInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEmbattleChange");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEmbattleRevise");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipChange");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessUnloadEquip");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGeneralsBattle");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessPartnersChange");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessOneKeyEquip");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArrayInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessTreasureChange");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessTreasureUnload");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessSoulChange");


    }
    #endregion
    #region CardFirstSelect

    /// <summary>
    /// Only stores and logs the value; no range or validity check is made.
    /// </summary>
    public void setCardFirst(float  i)
    {
        LogManager.Log(this, "setCardFirst =====" + i);
        cardFirst = i;
    }

    public float  getCardFirst()
    {
        LogManager.Log(this, "getCardFirst =====" + cardFirst);
        return cardFirst;
    }

    #endregion

    #region Embattle parameter and function


    /// <summary>
    /// Starts at seat 1 and is read and written only through the GetLastBattleSeat property in this
    /// class.
    /// </summary>
    private int mLastBattleSeat = 1;
    /// <summary>
    /// The own lineup keyed by LocationID. ProcessEmbattleInit and ProcessEmbattleChange rebuild
    /// it; ProcessEmbattleRevise edits it in place.
    /// </summary>
    private Dictionary<int,PublicClass.EmbattleInfo> mDicEmbattleInfo = new Dictionary<int,PublicClass.EmbattleInfo>();
    /// <summary>
    /// Holds the list given to the latest SendEmbattleChange so that a successful reply can rebuild
    /// mDicEmbattleInfo from it. The caller's list object itself is kept, so later changes the
    /// caller makes to that list show up here.
    /// </summary>
    private List<PublicClass.EmbattleInfo> mEmbattleChangList = new List<PublicClass.EmbattleInfo>();

    #region GetFunction
    public int GetLastBattleSeat { get { return mLastBattleSeat; } set { mLastBattleSeat = value; } }
    /// <summary>
    /// Returns a new list on each call, so callers can add or remove items freely. The EmbattleInfo
    /// objects inside are the cached ones, though, and changing their fields changes
    /// mDicEmbattleInfo. Item order follows the dictionary's value enumeration, not LocationID.
    /// </summary>
    public List<PublicClass.EmbattleInfo> GetEmbattleInfoList
    {
        get
        {
            if (mDicEmbattleInfo.Count < 1 && mDicEmbattleInfo == null)
            {
                return null;
            }
            List<PublicClass.EmbattleInfo> list = new List<PublicClass.EmbattleInfo>();
            foreach (PublicClass.EmbattleInfo info in mDicEmbattleInfo.Values)
            {
                list.Add(info);
            }
            return new List<PublicClass.EmbattleInfo>(list);
        }
    }
    /// <summary>
    /// Returns the cached entry for a location, or null when no general sits there.
    /// </summary>
    public PublicClass.EmbattleInfo GetDicEmbattleInfoByLocation(int location)
    {
        if (mDicEmbattleInfo != null)
        {
            PublicClass.EmbattleInfo tempInfo= new PublicClass.EmbattleInfo();
            if (mDicEmbattleInfo.TryGetValue(location, out tempInfo))
            {
                return tempInfo;
            }
            else
            {
                return null; 
            }
        }
        else
        {
            return null;
        }
    }
    
    /// <summary>
    /// Returns the live dictionary rather than a copy, so any change a caller makes alters the
    /// cached lineup directly.
    /// </summary>
    public Dictionary<int, PublicClass.EmbattleInfo> GetDicEmbattleInfo
    {
        get
        {
            Dictionary<int, PublicClass.EmbattleInfo> info = mDicEmbattleInfo;
            if (info != null)
            {
                return  info;
            }
            else
            {
                return null;
            }
        }
    }
    #endregion

    #region SendEmbattleInit

    //发送数据
    public void SendEmbattleInit(string returnFunction)
    {
        // Remembered so that ProcessEmbattleInit knows which notification should receive the
        // outcome.
        mReturnEmbattleInitFunction = returnFunction;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        paraDic.Add("a", mRoleID.ToString());//玩家ID
        string json = PublicFunction.TransToJson(paraDic);
        // The second argument names the handler for the reply; it has to match an observer added
        // in RegisterMessage.
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_ARRAY_LINEUP_INIT,
                  "ProcessEmbattleInit",
                  json, false);
        // The request only goes out through the notification center; whatever observes
        // "SendPhpMessage" does the actual sending.
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessEmbattleInit(Notification ev)
    {
        // Builds the lineup from the reply. Each inner dictionary gives the location (a), general
        // id (b) and level (c), and HRXmlMilitaryGeneral's static data supplies star, camp, name
        // and card image.
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            // The cache is cleared only on success, so after a failed reply the earlier lineup is
            // kept.
            mDicEmbattleInfo.Clear();
            Dictionary<int, Dictionary<string, string>> dic = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(rd.JsonData, out dic);

            foreach (Dictionary<string, string> disItem in dic.Values)
            {
                PublicClass.EmbattleInfo info = new PublicClass.EmbattleInfo();
                info.LocationID = PublicFunction.GetIntFromDic(disItem, "a");
                info.GeneralsID = PublicFunction.GetIntFromDic(disItem, "b");
                info.GeneralsLevel = PublicFunction.GetIntFromDic(disItem, "c");
                // When two entries share a location, the first one decoded is kept and the rest
                // are dropped.
                if (!mDicEmbattleInfo.ContainsKey(info.LocationID))
                {
                    // General ids missing from the static table are still stored, just without
                    // star, camp, name or card id.
                    if (HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(info.GeneralsID) != null)
                    {
                        PublicClass.MilitaryGeneralData tempGeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(info.GeneralsID);
                        info.GeneralStar = tempGeneralData.Star;
                        info.GeneralCamp = tempGeneralData.Camp;
                        info.GeneralName = tempGeneralData.Name;
                        info.CardID = tempGeneralData.CardImageID;
                        // Ids above 99990 take their star from the general returned by
                        // GetMilitaryGeneralFormWhereIds(1) instead of the static table. For
                        // example, id 99995 gets that general's Star but keeps the table's name,
                        // camp and card id.
                        if (info.GeneralsID > 99990)
                        {
                            PublicClass.MilitaryGeneralData mainData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1);
                            info.GeneralStar = mainData.Star;
                        }
                    }

                    mDicEmbattleInfo.Add(info.LocationID, info);
                }
            }
        }
        //加有内容判断
        if (mDicEmbattleInfo.Count < 1)
        {
            // An empty cache is reported to the caller as result 1 with the localized
            // UIArrayDetail1 text instead of the server reply. This covers a successful reply with
            // no entries and a failed reply when nothing was cached before.
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEmbattleInitFunction,
                new ResultData(1, PLocalization.Localize("UIArrayDetail1"), String.Empty));
        }
        else
        {
            // Otherwise the server reply is forwarded unchanged, including a failed reply when an
            // older lineup is still cached.
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEmbattleInitFunction, rd);
        }
    }
    #endregion

    #region OpenHRSceneEmbattle

    enum NowComeScene
    {
        sceneChooseList,
        scenePartners,
    }


    private string mReturnEmbattleInitFunction;
    private string mReturnBottomBtnCenter;
    private bool mIsShowDuplicateType;
    /// <summary>
    /// The scene type the embattle screen should go back to, set by each OpenHRSceneEmbattle call.
    /// </summary>
    private Type mReturnBackSceneType;
    private bool mIsShowCenterButton;

    /// <summary>
    /// 获取底部中央按钮文字
    /// </summary>
    public string ReturnBottomBtnCenter { get { return mReturnBottomBtnCenter; } }

    /// <summary>
    /// //获取是否显示伙伴重复类型
    /// </summary>
    public bool IsShowDuplicateType { get { return mIsShowDuplicateType; } }

    /// <summary>
    /// 获取这次调用其他场景返回去的时候应该返回的场景类型
    /// </summary>
    public Type ReturnBackSceneType { get { return mReturnBackSceneType; } }
    /// <summary>
    /// Every call to the three-argument OpenHRSceneEmbattle sets this to false; only the
    /// four-argument overload can make it true.
    /// </summary>
    public bool IsShowCenterButton { get { return mIsShowCenterButton; } }

    /// <summary>
    /// 点击不同按钮打开阵型界面
    /// </summary>
    /// <param name="isShowDuplicateType"></param>
    /// <param name="returnBackSceneType"></param>
    /// <param name="returnBottomBtnCenter"></param>
    public void OpenHRSceneEmbattle(bool isShowDuplicateType, Type returnBackSceneType, string returnBottomBtnCenter)
    {
        mReturnBackSceneType = returnBackSceneType;
        mReturnBottomBtnCenter = returnBottomBtnCenter;
        mIsShowDuplicateType = isShowDuplicateType;
        mIsShowCenterButton = false;
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEmbattle), PANELTYPE.PanelBoxNoEffect, true);
    }
    /// <summary>
    /// 主界面点击角色跳转到阵型
    /// </summary>
    /// <param name="isShowDuplicateType"></param>
    /// <param name="returnBackSceneType"></param>
    /// <param name="returnBottomBtnCenter"></param>
    /// <param name="IsShowCenterButton"></param>
    public void OpenHRSceneEmbattle
        (bool isShowDuplicateType, Type returnBackSceneType,
        string returnBottomBtnCenter, bool IsShowCenterButton)
    {
        // The three-argument overload resets mIsShowCenterButton to false, so the flag has to be
        // assigned after that call. Swapping these two lines would always leave it false.
        OpenHRSceneEmbattle(isShowDuplicateType, returnBackSceneType, returnBottomBtnCenter);
        mIsShowCenterButton = IsShowCenterButton;
    }
    #endregion

    #region SendEmbattleChange

    private string mReturnEmbattleChangFunction;
    //发送数据
    /// <summary>
    /// 更换武将
    /// </summary>
    /// <param name="locationlist">阵型武将列表</param>
    /// <param name="returnFunction"></param>
    public void SendEmbattleChange(List<PublicClass.EmbattleInfo> locationlist, string returnFunction)
    {
        // Both the callback name and the list are stored here because ProcessEmbattleChange needs
        // them when the reply arrives.
        mReturnEmbattleChangFunction = returnFunction;
        mEmbattleChangList = locationlist;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        paraDic.Add("a", mRoleID.ToString());//玩家ID
        // Slot keys come from list order, not from LocationID: the first item is sent as p1, the
        // second as p2, and so on. For three generals with ids 101, 0 and 205 the parameters are a
        // = role id, p1 = 101, p2 = 0 and p3 = 205.
        for (int i = 0; i < locationlist.Count; i++)
        {
            int location = i + 1;
            paraDic.Add(string.Format("p{0}", location), locationlist[i].GeneralsID.ToString());
        }
        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_ARRAY_LINEUP_REPLACE_ALL,
                  "ProcessEmbattleChange",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessEmbattleChange(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            // On success the cache is rebuilt from the stored list, keyed by each item's
            // LocationID. So the LocationIDs in that list, not the p-numbers that were sent,
            // decide the cached slots, and duplicate LocationIDs keep the first item.
            mDicEmbattleInfo.Clear();

            foreach (PublicClass.EmbattleInfo listItem in mEmbattleChangList)
            {
                if (!mDicEmbattleInfo.ContainsKey(listItem.LocationID))
                {
                    mDicEmbattleInfo.Add(listItem.LocationID, listItem);
                }
            }
        }
        else if (rd.Result == -1)
        { 
            // Result -1 also asks the scene layer to show its network prompt. For any non-zero
            // result the cache is left as it was.
            NotificationCenter.DefaultCenter().PostNotification(this, "DealShowSceneNetworkPrompt", true);
        }
        // The callback always receives the reply, whatever the result.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnEmbattleChangFunction, rd);
    }
    #endregion

    #region SendEmbattleRevise
    /// <summary>
    /// The two location strings from the latest SendEmbattleRevise, parsed again in
    /// ProcessEmbattleRevise when the reply arrives.
    /// </summary>
    private string mEmbattleLocation1;
    private string mEmbattleLocation2;
    private string mReturnEmbattleReviseFunction;

    //发送数据
    public void SendEmbattleRevise(string location1, string location2, string returnFunction)
    {
        // The raw strings are stored unchecked; a string that is not an integer becomes location 0
        // in the reply handler.
        mEmbattleLocation1 = location1;
        mEmbattleLocation2 = location2;
        mReturnEmbattleReviseFunction = returnFunction;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        paraDic.Add("a", mRoleID.ToString());//玩家ID
        paraDic.Add("b", location1);
        paraDic.Add("c", location2);
        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_ARRAY_LINEUP_REPLACE_SINGLE,
                  "ProcessEmbattleRevise",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessEmbattleRevise(Notification ev)
    {
        // Both locations start at 0 and stay 0 when parsing fails.
        int location1 = 0;
        int location2 = 0;
        if (!Int32.TryParse(mEmbattleLocation1, out location1))
        { }
        if (!Int32.TryParse(mEmbattleLocation2, out location2))
        { }
        ResultData rd = (ResultData)ev.data;
        PublicClass.EmbattleInfo embattleInfo = new PublicClass.EmbattleInfo();
        if (rd.Result == 0)
        {
            // If the target slot is empty and the source slot is filled, the general moves. With a
            // cached slot 1 holding general 501 at level 20 and a revise from "1" to "3", slot 1
            // is removed and slot 3 gets a new entry with id 501 and level 20. Only id and level
            // are copied, so the new entry's star, camp, name and card id stay at their defaults.
            if (!mDicEmbattleInfo.ContainsKey(location2) && mDicEmbattleInfo.ContainsKey(location1))
            {
                embattleInfo.LocationID = location2;
                embattleInfo.GeneralsID = mDicEmbattleInfo[location1].GeneralsID;
                embattleInfo.GeneralsLevel = mDicEmbattleInfo[location1].GeneralsLevel;
                mDicEmbattleInfo.Remove(location1);
                mDicEmbattleInfo.Add(location2, embattleInfo);
            }
            else
            {
                // Otherwise the two slots swap generals. The loop copies slot 1's id and level
                // into the temporary entry; then slot 1 takes slot 2's values and slot 2 takes the
                // saved ones, so {1: 501, 2: 502} becomes {1: 502, 2: 501}. Only GeneralsID and
                // GeneralsLevel are swapped; every other field stays with its slot object. Both
                // locations must already be cached here, or the dictionary indexers throw.
                foreach (PublicClass.EmbattleInfo info in mDicEmbattleInfo.Values) //临时保存location2的值
                {
                    if (info.LocationID.ToString() == mEmbattleLocation1 && Int32.TryParse(mEmbattleLocation2, out embattleInfo.LocationID))
                    {
                        embattleInfo.GeneralsID = info.GeneralsID;
                        embattleInfo.GeneralsLevel = info.GeneralsLevel;
                    }
                }

                mDicEmbattleInfo[location1].GeneralsID = mDicEmbattleInfo[location2].GeneralsID;
                mDicEmbattleInfo[location1].GeneralsLevel = mDicEmbattleInfo[location2].GeneralsLevel;
                mDicEmbattleInfo[location2].GeneralsID = embattleInfo.GeneralsID;
                mDicEmbattleInfo[location2].GeneralsLevel = embattleInfo.GeneralsLevel;
            }
        }
        // The callback receives the reply whether or not the cache changed.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnEmbattleReviseFunction, rd);
    }
    #endregion

    #endregion

    #region Other Array
    /// <summary>
    /// 前往其他玩家的阵型界面
    /// </summary>
    /// <param name="id"></param>
    public void ShopOtherArray(long id)
    {
        // Opens the other-player array scene through the main UI and then hands that scene the
        // role id to show.
        HRSceneOtherArray otherArray = (HRSceneOtherArray)HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneOtherArray), PANELTYPE.PanelBox, false);
        otherArray.RoleID = id;
    }
    /// <summary>
    /// The other player's data, filled only by ProcessArrayInit and read through getters that
    /// return new lists.
    /// </summary>
    private List<PublicClass.MilitaryGeneralData> mOtherGeneralInfo = new List<PublicClass.MilitaryGeneralData>();
    private List<PublicClass.EquipmentData> mOtherEquipmentData = new List<PublicClass.EquipmentData>();
    private List<PublicClass.BagData> mOtherTreasureList = new List<PublicClass.BagData>();
    private List<PublicClass.SoulSystemData> mOtherSoulList = new List<PublicClass.SoulSystemData>();
    /// <summary>
    /// The other player's profile values, set only by successful ProcessArrayInit replies (and
    /// SetOtherRoleSex for the sex). A failed reply leaves the earlier values in place.
    /// </summary>
    private PublicClass.ROLESEXTYPE mRoleSex;
    private string mLegionName;
    private int mCombatValue;
    private int mRoleLevel;

    #region OtherArray Get Data

    /// <summary>
    /// A new list on each call: callers cannot change the cached list itself, but the items are the
    /// shared cached objects.
    /// </summary>
    public List<PublicClass.MilitaryGeneralData> GetOtherGeneralInfo
    {
        get {
            return new List<PublicClass.MilitaryGeneralData>(mOtherGeneralInfo);
        }
    }

    public List<PublicClass.EquipmentData> GetOtherEquipmentList
    {
        get {
            return new List<PublicClass.EquipmentData>(mOtherEquipmentData);
        }
    }

    /// <summary>
    /// Searches a copy of the list for the first item with the given EquipID and returns null when
    /// none matches.
    /// </summary>
    public PublicClass.EquipmentData GetOtherEquipmentInfoByID(int id)
    {
        List<PublicClass.EquipmentData> list = new List<PublicClass.EquipmentData>(mOtherEquipmentData);
        return list.Find(x => x.EquipID == id);
    }

    public List<PublicClass.BagData> GetOtherTreasureList
    {
        get
        {
            return new List<PublicClass.BagData>(mOtherTreasureList);
        }
    }

    /// <summary>
    /// The same lookup as GetOtherEquipmentInfoByID, matching on BagData.Id instead.
    /// </summary>
    public PublicClass.BagData GetOtherTreasureInfoByID(int id)
    {
        List<PublicClass.BagData> list = new List<PublicClass.BagData>(mOtherTreasureList);
        return list.Find(x => x.Id == id);
    }

    public List<PublicClass.SoulSystemData> GetOtherSoulList
    {
        get
        {
            return new List<PublicClass.SoulSystemData>(mOtherSoulList);
        }
    }
    public PublicClass.ROLESEXTYPE GetOtherRoleSex
    {
        get { return mRoleSex; }
    }
    public string GetOtherLegionName
    {
        get { return mLegionName; }
    }
    public int GetOtherCombatValue
    {
        get { return mCombatValue; }
    }
    public int GetOtherRoleLevel
    {
        get { return mRoleLevel; }
    }
    
    #endregion

    #region OtherArray SendAndProcess
    private string mReturnArrayInitFunction;

    //发送数据
    public void SendArrayInit(long roleid, string returnFunction)
    {
        mReturnArrayInitFunction = returnFunction;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();

        // The requested role id comes from the parameter, not from mRoleID.
        paraDic.Add("a", roleid.ToString()); //被部武将信息的角色ID

        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_ARRAY_LINEUP_REPLACE_INIT,
                  "ProcessArrayInit",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessArrayInit(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        Dictionary<string, Dictionary<string, Dictionary<string, string>>> mDic =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        // The reply groups its sections by key: a is generals, b equipment, c treasures, d souls
        // and e profile values.
        PublicFunction.DecodeJson(rd.JsonData, out mDic);

        // The four lists are emptied before the result is checked. A failed reply therefore leaves
        // them empty while the profile values keep their old contents.
        mOtherGeneralInfo.Clear();
        mOtherEquipmentData.Clear();
        mOtherTreasureList.Clear();
        mOtherSoulList.Clear();
        if (rd.Result == 0)
        {
            //武将阵型信息
            Dictionary<string, Dictionary<string, string>> tempGeneralInfo =
                PublicFunction.GetDicFromDic(mDic, "a");
            // Each general's fields come from single-letter keys. HP, attack, defense and magic
            // defense arrive as floats and are truncated to int, so 152.9 becomes 152.
            foreach (Dictionary<string, string> item in tempGeneralInfo.Values)
            {
                PublicClass.MilitaryGeneralData data = new PublicClass.MilitaryGeneralData();
                data.GeneralId = PublicFunction.GetIntFromDic(item, "b");
                data.Name = PublicFunction.GetStringFromDic(item, "c");
                data.Id = PublicFunction.GetIntFromDic(item, "d");
                data.GeneralBattle = PublicFunction.GetIntFromDic(item, "e");
                data.Star = PublicFunction.GetIntFromDic(item, "f");
                data.Camp = PublicFunction.GetIntFromDic(item, "g");
                data.Lv = PublicFunction.GetIntFromDic(item, "h");
                data.LvUp = PublicFunction.GetIntFromDic(item, "i");
                data.Skeleton = PublicFunction.GetIntFromDic(item, "j");
                data.Captain = PublicFunction.GetIntFromDic(item, "k");
                data.Force = PublicFunction.GetIntFromDic(item, "l");
                data.Wisdom = PublicFunction.GetIntFromDic(item, "m");
                data.HP = (int)PublicFunction.GetFloatFromDic(item, "n");
                data.Atk = (int)PublicFunction.GetFloatFromDic(item, "r");
                data.Def = (int)PublicFunction.GetFloatFromDic(item, "s");
                data.MagDef = (int)PublicFunction.GetFloatFromDic(item, "t");
                data.Fetters = PublicFunction.GetStringFromDic(item, "w");
                //羁绊武将ID需要拆出来
                string[] str = data.Fetters.Split('_');
                foreach (string item2 in str)
                {
                    int temp = 0;
                    if (Int32.TryParse(item2, out temp))
                    {
                        data.FettersList.Add(temp);
                    }
                    else if (DebugLogSwitch) { Debug.LogWarning("The value \"" + item2 + "\"can't be converted to int .  -Message from Array Init ."); }

                }
                // Card image and quality come from the static table when it knows the general id;
                // otherwise they keep their defaults.
                PublicClass.MilitaryGeneralData tempData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.GeneralId);
                if (tempData != null)
                {
                    data.CardImageID = tempData.CardImageID;
                    data.Quality = tempData.Quality;
                }
                // For ids above 99990, quality is instead derived from star and overrides the
                // table value. Star 4 gives quality 3, star 2 gives 1, and star 1 or lower also
                // gives 1.
                if (data.GeneralId > 99990)
                {
                    if (data.Star > 1)
                    {
                        data.Quality = data.Star - 1;
                    }
                    else
                    {
                        data.Quality = 1;
                    }
                }
                mOtherGeneralInfo.Add(data);
            }


            //装备阵型信息
            Dictionary<string, Dictionary<string, string>> tempEquipInfo =
                PublicFunction.GetDicFromDic(mDic, "b");
            foreach (Dictionary<string, string> item in tempEquipInfo.Values)
            {
                PublicClass.EquipmentData data = new PublicClass.EquipmentData();
                data.EquipID = PublicFunction.GetIntFromDic(item, "a");
                data.EquipMainId = PublicFunction.GetIntFromDic(item, "b");
                data.Place = PublicFunction.GetIntFromDic(item, "c");
                data.EquipSTARlEVEL = PublicFunction.GetIntFromDic(item, "d");
                data.GoodsLv = PublicFunction.GetIntFromDic(item, "e");
                data.EquipmentID = PublicFunction.GetIntFromDic(item, "f");
                // Name, icon and image come from the static equipment table keyed by EquipMainId,
                // when the table has that id.
                PublicClass.EquipmentData tempData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(data.EquipMainId);
                if (tempData != null)
                {
                    data.EquipName = tempData.EquipName;
                    data.IconID = tempData.IconID;
                    data.ImageID = tempData.ImageID;
                }
                mOtherEquipmentData.Add(data);
            }

            //宝物武将信息
            Dictionary<string, Dictionary<string, string>> tempTreasureInfo =
                PublicFunction.GetDicFromDic(mDic, "c");
            foreach (Dictionary<string, string> item in tempTreasureInfo.Values)
            {
                PublicClass.BagData data = new PublicClass.BagData();
                data.Id = PublicFunction.GetIntFromDic(item, "a");
                data.GoodsId = PublicFunction.GetIntFromDic(item, "b");
                data.GoodsType = PublicFunction.GetIntFromDic(item, "c");
                data.GoodsStar = PublicFunction.GetIntFromDic(item, "d");
                data.GoodsLv = PublicFunction.GetIntFromDic(item, "e");
                data.WhereId = PublicFunction.GetIntFromDic(item, "f");
                data.DiamondsLv = PublicFunction.GetIntFromDic(item, "g");
                // Treasure names are looked up in the equipment table by GoodsId; an unknown id
                // leaves GoodsName unset.
                PublicClass.EquipmentData tempData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(data.GoodsId);
                if (tempData != null)
                {
                    data.GoodsName = tempData.EquipName;
                }
                mOtherTreasureList.Add(data);
            }


            //战魂信息
            Dictionary<string, Dictionary<string, string>> tempSoulInfo =
               PublicFunction.GetDicFromDic(mDic, "d");
            foreach (Dictionary<string, string> item in tempSoulInfo.Values)
            {
                PublicClass.SoulSystemData data = new PublicClass.SoulSystemData();
                data.Id = PublicFunction.GetIntFromDic(item, "a");
                data.SoulId = PublicFunction.GetIntFromDic(item, "b");
                data.MilitaryId = PublicFunction.GetIntFromDic(item, "c");
                data.WhereId = PublicFunction.GetIntFromDic(item, "d");
                data.Lv = PublicFunction.GetIntFromDic(item, "e");
                PublicClass.XmlRuleAttributeData tempData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(data.RuleId);
                if (tempData != null)
                {
                    data.Name = tempData.Name;
                    data.Stars = tempData.Stars;
                    data.QuaLevel = tempData.QuaLevel;
                }
                mOtherSoulList.Add(data);
            }

            // Sex 0 maps to Girl and 1 to Boy. Any other value leaves mRoleSex unchanged, which
            // may be a value set earlier through SetOtherRoleSex.
            int sex = PublicFunction.GetIntFromDic(mDic, "e", "a");
            if (sex.Equals(0)) { mRoleSex = PublicClass.ROLESEXTYPE.Girl; }
            else if (sex.Equals(1)) { mRoleSex = PublicClass.ROLESEXTYPE.Boy; }

            //玩家军团名称
            mLegionName = PublicFunction.GetStringFromDic(mDic, "e", "b");
            //玩家总战力
            mCombatValue = PublicFunction.GetIntFromDic(mDic, "e", "c");
            //玩家等级
            mRoleLevel = PublicFunction.GetIntFromDic(mDic, "e", "d");
        }
        else if (DebugLogSwitch) { Debug.Log("Error:" + rd.Detail); }

        // Posted for every reply, failures included.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnArrayInitFunction, rd);
    }


    #endregion




    #endregion

    #region SendGeneralsBattle
    private string mReturnGeneralsBattleFunction;
    //发送数据
    public void SendGeneralsBattle(int location, int privateID, string returnFunction)
    {
        mReturnGeneralsBattleFunction = returnFunction;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        // Only the slot and the general's unique id are sent; the own role id is not part of this
        // request.
        paraDic.Add("a", location.ToString());//阵型位置
        paraDic.Add("b", privateID.ToString());//武将唯一ID
        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_ARRAY_LINEUP_REPLACE_UP,
                  "ProcessGeneralsBattle",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessGeneralsBattle(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        // The decoded data is not kept and no cached lineup changes for this reply; the caller
        // gets only the ResultData.
        PublicFunction.DecodeJson(rd.JsonData);
        if (rd.Result == 0)
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGeneralsBattleFunction, rd);
    }
    #endregion

    #region SendPartnersChange
    private string mReturnPartnersChangeFuntion;

    //发送数据
    public void SendPartnersChange(List<PublicClass.MilitaryGeneralData> datalist, string returnFunction)
    {
        mReturnPartnersChangeFuntion = returnFunction;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        string combinationGenerlID = string.Empty;
        // Joins the unique ids with hyphens in list order. Ids 12, 7 and 30 give "12-7-30", a
        // single item gives just its id, and an empty list sends an empty string.
        for (int i = 0; i < datalist.Count; i++)
        {
            if (i == 0)
            {
                combinationGenerlID = datalist[i].Id.ToString();
            }
            else
            {
                combinationGenerlID = string.Format("{0}-{1}", combinationGenerlID, datalist[i].Id.ToString());
            }
        }
        paraDic.Add("a", combinationGenerlID);
        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                   SERVERMESSAGE.G_ARRAY_LINEUP_REPLACE_MORE,
                  "ProcessPartnersChange",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessPartnersChange(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        PublicFunction.DecodeJson(rd.JsonData);
        if (rd.Result == 0)
        { }
        // The main UI superscript notice for DAIMON is posted before the caller's callback,
        // whatever the result.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.DAIMON);
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnPartnersChangeFuntion, rd);
    }
    #endregion

    #region SendEquipChange
    private string mReturnEquipChangeFunction;
    //发送数据
    public void SendEquipChange(int location, int privateID, string returnFunction)
    {
        // A zero or negative id is rejected locally with a warning text. No request is sent, so no
        // callback is ever posted for that call.
        if (privateID <= 0)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArrayErrorText1"));
            return;
        }

        // The waiting scene is shown only when a request is actually sent; ProcessEquipChange
        // hides it after posting the callback.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnEquipChangeFunction = returnFunction;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        paraDic.Add("a", privateID.ToString()); //唯一ID
        paraDic.Add("b", location.ToString());//位置ID
        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_EQUIPMENT_CHANGE,
                  "ProcessEquipChange",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessEquipChange(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        PublicFunction.DecodeJson(rd.JsonData);
        if (rd.Result == 0)
        {
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipChangeFunction, rd);
        // Hidden only after the callback notification has been posted.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }
    #endregion
    #region SendUnloadEquip
    protected string mReturnUnloadEquipFunction;
    //发送数据
    public void SendUnloadEquip(int privateID, string returnFunction)
    {
        // Shown before sending and hidden in ProcessUnloadEquip once the callback is posted; if no
        // reply arrives, it stays shown.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnUnloadEquipFunction = returnFunction;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        paraDic.Add("a", privateID.ToString());//配置中武将唯一ID
        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_EQUIPMENT_OFF,
                  "ProcessUnloadEquip",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessUnloadEquip(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        PublicFunction.DecodeJson(rd.JsonData);
        if (rd.Result == 0)
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnUnloadEquipFunction, rd);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }
    #endregion

    #region SendOneKeyEquip
    protected string mReturnOneKeyEquipFunction;
    //发送数据
    public void SendOneKeyEquip(string str, int location , string returnFunction)
    {
        // The str value is sent as given under key a, with the location under b. Unlike
        // SendEquipChange, no waiting scene is shown and the id is not checked.
        mReturnOneKeyEquipFunction = returnFunction;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        paraDic.Add("a", str);//唯一ID
        paraDic.Add("b", location.ToString());//位置ID
        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_EQUIPMENT_KEY,
                  "ProcessOneKeyEquip",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }
    //接收数据并处理
    private void ProcessOneKeyEquip(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        PublicFunction.DecodeJson(rd.JsonData);
        if (rd.Result == 0)
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnOneKeyEquipFunction, rd);
    }
    #endregion

    #region SendTreasureChange
    private string mReturnTreasureChangeFunction;

    //发送数据
    public void SendTreasureChange(int location, int privateID, string returnFunction)
    {
        // No id check or waiting scene here, unlike SendEquipChange.
        mReturnTreasureChangeFunction = returnFunction;

        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        paraDic.Add("a", privateID.ToString()); //唯一ID
        paraDic.Add("b", location.ToString());//位置ID
        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_TREASURE_CHANGE,
                  "ProcessTreasureChange",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessTreasureChange(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        PublicFunction.DecodeJson(rd.JsonData);
        if (rd.Result == 0)
        { }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnTreasureChangeFunction, rd);
    }

    #endregion



    #region SendTreasureUnload
    private string mReturnTreasureUnloadFunction;

    //发送数据
    public void SendTreasureUnload(int privateID, string returnFunction)
    {
        // Shown before sending and hidden by ProcessTreasureUnload after it posts the callback.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnTreasureUnloadFunction = returnFunction;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        paraDic.Add("a", privateID.ToString());//宝物唯一ID
        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_TREASURE_OFF,
                  "ProcessTreasureUnload",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessTreasureUnload(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        PublicFunction.DecodeJson(rd.JsonData);
        if (rd.Result == 0)
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnTreasureUnloadFunction, rd);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    #endregion


    #region SendSoulChange
    private string mReturnSoulChangeFunction;
    /// <summary>
    /// The values of the latest SendSoulChange, applied to the soul data only when the server reply
    /// succeeds.
    /// </summary>
    private int mPrivateIDSoul;
    private int mPlaceIDSoul;
    private int mLocationSoul;

    /// <summary>
    /// 点击已穿戴界面的更换按钮所传的值
    /// </summary>
    /// <param name="privateID"></param>
    /// <param name="placeID"></param>
    /// <param name="location"></param>
    /// <param name="returnFunction"></param>
    public void SendSoulChange(int privateID, int placeID, int location, string returnFunction)
    {
        mReturnSoulChangeFunction = returnFunction;
        Dictionary<string, string> paraDic = new Dictionary<string, string>();
        mPrivateIDSoul = privateID;
        mPlaceIDSoul = placeID;
        mLocationSoul = location;
        paraDic.Add("a", privateID.ToString()); //战魂唯一ID
        paraDic.Add("b", placeID.ToString());//武将placID
        paraDic.Add("c", location.ToString());//位置

        string json = PublicFunction.TransToJson(paraDic);
        MessageData md = new MessageData(
                  SERVERMESSAGE.G_SOUL_ADD_ONBODY,
                  "ProcessSoulChange",
                  json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    //接收数据并处理
    private void ProcessSoulChange(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        PublicFunction.DecodeJson(rd.JsonData);
        // On success, order matters. The replaced soul is unloaded first, using the id the soul
        // system saved earlier; that saved id is then reset to 0; only then is the new soul placed
        // using the private id, place id and location stored at send time.
        if (rd.Result == 0)
        {

            //清除被替换战魂数据
            HRLogicSoulSystem.GetInstance().UnloadSoul(HRLogicSoulSystem.GetInstance().GetUnloadSoulId());

            //清除保存被替换战魂ID
            HRLogicSoulSystem.GetInstance().SetUnloadSoulId(0);
            //服务器返回值成功后直接改变当前战魂数据

            HRLogicSoulSystem.GetInstance().SetOneSoulSystemDataWhereSit(mPrivateIDSoul, mPlaceIDSoul, mLocationSoul);

        }
        // The callback receives the reply whatever the result; on failure the soul data is left as
        // it was.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnSoulChangeFunction, rd);
    }
    #endregion

    #region RemindPartners

    /// <summary>
    /// 处理提醒伙伴
    /// </summary>   

    public int GetFriendsMark()
    {

        // Counts the battling generals whose GeneralBattle is negative and compares that count
        // with a threshold taken from the main role's level. Returns 0 when the threshold is
        // greater than the count and -1 otherwise.
        int num = 0;
        int level = 0;
        int returnValue;
        mRoleLevel = HRLogicRole.GetInstance().GetMainRoleData().Level;

        // Walks the list returned by GetGeneralsAreBattle(true) and counts each entry with a
        // negative GeneralBattle.
        foreach (PublicClass.MilitaryGeneralData itemdata in HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true))
        {
            if (itemdata.GeneralBattle < 0)
            {
                num++;
            }
        }
        // The threshold by level: below 25 it is 0, 25–29 gives 1, 30–39 gives 2, 40–49 gives 3,
        // 50–59 gives 4, 60–79 gives 5, and 80 or more gives 6.
        if (mRoleLevel >= 25 && mRoleLevel < 30)
        {
            level = 1;
        }
        else if (mRoleLevel >= 30 && mRoleLevel < 40)
        {
            level = 2;
        }
        else if (mRoleLevel >= 40 && mRoleLevel < 50)
        {
            level = 3;
        }
        else if (mRoleLevel >= 50 && mRoleLevel < 60)
        {
            level = 4;
        }
        else if (mRoleLevel >= 60 && mRoleLevel < 80)
        {
            level = 5;
        }
        else if (mRoleLevel >= 80)
        {
            level = 6;
        }

        // Example: at level 35 the threshold is 2, so one counted general returns 0 and two or
        // more return -1. Below level 25 the threshold is 0, which no count can be lower than, so
        // the result is always -1.
        if (level > num)
        {
            returnValue = 0;
        }
        else
        {
            returnValue = -1;
        }

        return returnValue;
    }

    

    #endregion

    #region OtherFunction

    /// <summary>
    /// Sets the value returned by GetOtherRoleSex. A later successful ProcessArrayInit reply with
    /// sex 0 or 1 overwrites it.
    /// </summary>
    public void SetOtherRoleSex(PublicClass.ROLESEXTYPE sex)
    {
        mRoleSex = sex;
    }

    #endregion

}
