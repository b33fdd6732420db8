/*
 * Keeps the client-side cache of the player's rules (法则) and sends the related server requests. It
 * loads the owned list in pages, merges server pushes into it, and sends realization, guiding and
 * experience-feeding requests. Each request posts a MessageData on "SendPhpMessage" that names a
 * reply handler here. That handler parses the reply, updates state and re-posts the ResultData to
 * a callback name the caller gave. Each request kind keeps its callback name in a single field, so
 * a second request of the same kind sent before the reply arrives changes where the first reply
 * goes. mDicSoulSystemData and mInitSoulDataList are filled with the same SoulSystemData objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A single shared instance is created through GetInstance and InstanceLogic; building one
/// registers all of its observers.
/// </summary>
public class HRLogicSoulSystem : GTLogic
{
    /// <summary>
    /// Set on the first GetInstance call; every caller that goes through GetInstance shares this
    /// object and its caches.
    /// </summary>
    private static HRLogicSoulSystem mInstance;

    private string mReturnGetSoulSystemListAllDataFunction;//所有请求返回回调

    private string mReturnGetSoulSystemListNumFunction;//数量请求返回回调
    private int mSoulSystemListAllNum;//法则列表，总数
    private int mSoulSystemListRequestNum;//法则列表，每次请求个数

    private string mReturnGetSoulSystemListDataFunction;//数据请求
    /// <summary>
    /// Id of the latest rule added to the caches; updated only when a list page or push brings an
    /// id not yet cached.
    /// </summary>
    private int mLastSoulDataId;
    /// <summary>
    /// After each page, the cache size is compared with this value to tell whether that page added
    /// anything.
    /// </summary>
    private int mSoulSystemListRequestStart;//法则列表，本次请求起始

    private int mUnloadId;//卸下的法则Id

    private string mReturnSoulRealizationFunction;//领悟
    private string mReturnImmortalGuidingFunction;//仙人指路

    /// <summary>
    /// Rules sent as experience material, kept until the reply so they can be dropped from both
    /// caches on success.
    /// </summary>
    private List<PublicClass.SoulSystemData> mReturnSoulSystemUpLevelList;//增加经验法则的回调
    private string mReturnSoulSystemUpLevelFunction;//增加经验回调

    /// <summary>
    /// Set by the count, realization and guiding replies; GetRealmId turns non-positive values into
    /// 1.
    /// </summary>
    protected int mRealmId;         //法则所属地域

    /// <summary>
    /// Holds only the entries of the most recent push; each successful push replaces it rather than
    /// adding to it.
    /// </summary>
    protected List<PublicClass.SoulSystemData> mListGetSoulSystemData = new List<PublicClass.SoulSystemData>();//获得的法则(系统推送)
    private List<PublicClass.SoulSystemData> mInitSoulDataList = new List<PublicClass.SoulSystemData>();//玩家的所有法则
    private Dictionary<int, PublicClass.SoulSystemData> mDicSoulSystemData = new Dictionary<int, PublicClass.SoulSystemData>(); //已经获得的其他的法则

    private PublicClass.OPENSOULINFOWAY mOpenSoulInfoWay; //打开法则界面的原因
    private PublicClass.XmlRuleAttributeData mXmlRuleAttributeData = new PublicClass.XmlRuleAttributeData(); //XmlRuleAttributeData
    private int mRuleId; //法则XmlId

    /// <summary>
    /// The experience reply also reads this field to find the rule to update, so it must still hold
    /// that rule's id when the reply arrives.
    /// </summary>
    private int mIdOnly; //法则唯一Id
    private int mPlaid; //法则类型（云法io 星法）

    public int mVectorNumsX;
    public int mVectorNums;
    public Vector3 mSoulVectorTo;
    public GameObject mNowDownBtnToggle;

    public int mNowMaxIndex = 0;
    public int mNowMinIndex = 0;

    private bool isRePlace = false;  /// 判断法则是不是脱下 替换   因为替换 左下角她在播放 所以要判断 下  是不是替换 

    /// <summary>
    /// Hit rule ids; AddHitRuleId and RemoveHitRuleId keep each id in the list at most once.
    /// </summary>
    List<int> mListHitRuleId = new List<int>();
    public List<int> GetListHitRuleId()
    {
        // Returns a copy, so changes made by callers don't reach the stored list.
        return new List<int>(mListHitRuleId);
    }
    public void ClearListHitRuleId()
    {
        mListHitRuleId.Clear();
    }
    public void AddHitRuleId(int id)
    {
        if (!mListHitRuleId.Contains(id))
        {
            mListHitRuleId.Add(id);
        }
    }
    public void RemoveHitRuleId(int id)
    {
        if (mListHitRuleId.Contains(id))
        {
            mListHitRuleId.Remove(id);
        }
    }

    List<PublicClass.SoulSystemData> SelectedRulesList = new List<PublicClass.SoulSystemData>();
    /// <summary>
    /// Both the getter and the setter copy the list, so later Add or Remove on either side doesn't
    /// affect the other; the SoulSystemData objects inside are still shared.
    /// </summary>
    public List<PublicClass.SoulSystemData> GetSelectedRulesList
    {
        get
        { 
            return new List<PublicClass.SoulSystemData>(SelectedRulesList); 
        }
        set
        {
            SelectedRulesList = new List<PublicClass.SoulSystemData>(value);
        }
    }

    /// <summary>
    /// Starts at 1; this class only stores and returns it.
    /// </summary>
    int mLocation = 1;
    public int GetNowLocation
    {
        get { return mLocation; }
        set { mLocation = value; }
    }

    public int GetNowPlaid
    {
        get { return mPlaid; }
        set { mPlaid = value; }
    }

    List<int> mListHitRuleStars = new List<int>();
    public void SetListHitRuleStars(List<int> list)
    {
        // Keeps the caller's list itself, not a copy, so the caller's later edits and
        // ClearListHitRuleStars act on the same list.
        mListHitRuleStars = list;
    }
    public void ClearListHitRuleStars()
    {
        mListHitRuleStars.Clear();
    }
    public List<int> GetListHitRuleStars()
    {
        return new List<int>(mListHitRuleStars);

    }

    /// <summary>
    /// Returns the callback name saved by the last OpenSoulInformationView call; it is empty after
    /// the overloads that take no callback.
    /// </summary>
    public string GetRetrnFuntion()
    {
        return mReturnFunction;
    }

    public HRLogicSoulSystem()
    {
        // Observers are registered at construction, so replies are handled only once an instance
        // exists.
        RegisterMessage();
    }

    public static HRLogicSoulSystem GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = HRLogicSoulSystem.InstanceLogic<HRLogicSoulSystem>();
        }
        return mInstance;
    }
    protected override void OnClearData()
    {
        // Empties the push list, the id dictionary and both hit lists; mInitSoulDataList, the
        // stored ids and the callback names keep their values.
        base.OnClearData();

        mListGetSoulSystemData.Clear();
        mDicSoulSystemData.Clear();

        mListHitRuleId.Clear();
        mListHitRuleStars.Clear();
    }

    void RegisterMessage()
    {
        // Each observer name matches a method in this class; posting that name calls the method
        // with a Notification, both for server replies and for the internal paging callbacks.
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetSoulSystemListGetNumBack");//数量请求
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetSoulSystemListGetDataBack");//数据请求

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetSoulSystemListNumBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetSoulSystemListDataBack");//数据请求

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessSoulRealization");//领悟
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessImmortalGuiding");//仙人指路

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessSoulSystemUpLevel");//法则升级

        RegisterOnlyReceiveMessage();
    }

    #region ------下行解析

    public void RegisterOnlyReceiveMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetSoulSystemListDataBackPush");//数据请求
        // Tells the server manager to route unrequested G_SOUL_UPDATE messages to
        // ProcessGetSoulSystemListDataBackPush.
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_SOUL_UPDATE.ToString(), "ProcessGetSoulSystemListDataBackPush", true);
    }

    #endregion

    #region 接口

    public void SendGetSoulSystemListAllData(string returnFunction)//首先请求数量  根据数量循环请求数据
    {
        // Starts a full reload. The count reply triggers the first page, and each page reply
        // triggers the next. Only the end of paging or a failure posts to returnFunction.
        mReturnGetSoulSystemListAllDataFunction = returnFunction;//请求返回  
        SendGetSoulSystemListNum("ProcessGetSoulSystemListGetNumBack");
    }

    void ProcessGetSoulSystemListGetNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Both caches are emptied before paging so the reload rebuilds them; mDicCount is
            // therefore 0 and the first page starts at index 0.
            mDicSoulSystemData.Clear();
            mInitSoulDataList.Clear();
            int mDicCount = mDicSoulSystemData.Count;
            // The end index is start plus page size, capped at the total; e.g. page size 20 and
            // total 45 give end 20. Only start and page size are sent, not the end.
            int endNum = mDicSoulSystemData.Count + mSoulSystemListRequestNum;
            if (endNum > mSoulSystemListAllNum)
            {
                endNum = mSoulSystemListAllNum;
            }

            // A total of 0 leaves nothing to page, so the caller is told at once.
            if (mSoulSystemListAllNum == 0)  //当法则数量为 0 的时候 
            {
                // Every completion, success or failure, reaches the caller with KeyMsg set to the
                // count message's key.
                resultData.KeyMsg = SERVERMESSAGE.G_SOUL_NEEDTIME.ToString();
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetSoulSystemListAllDataFunction, resultData);
            }
            else
            {
                SendGetSoulSystemListData(mDicCount, endNum, "ProcessGetSoulSystemListGetDataBack");
            }
        }
        else
        {
            resultData.KeyMsg = SERVERMESSAGE.G_SOUL_NEEDTIME.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetSoulSystemListAllDataFunction, resultData);
        }
    }

    void ProcessGetSoulSystemListGetDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (DebugLogSwitch)
        {
            Debug.Log("Code=" + resultData.Result + "/DicCount=" + mDicSoulSystemData.Count + "/AllNum=" + mSoulSystemListAllNum);
        }
        if (resultData.Result == 0)
        {
            // Paging continues only while the cache holds fewer rules than the server's total and
            // the last page added new rules. The next start is the cache size, capped at the total.
            if (mDicSoulSystemData.Count < mSoulSystemListAllNum && mDicSoulSystemData.Count > mSoulSystemListRequestStart)
            {
                // With page size 20 and total 45: after the first page the cache holds 20 (more
                // than start 0), so start becomes 20; then 40, with end 60 capped to 45; after 45
                // the Count < total test fails and the caller is notified.
                int startNum = mDicSoulSystemData.Count;
                int endNum = mDicSoulSystemData.Count + mSoulSystemListRequestNum;
                if (endNum > mSoulSystemListAllNum)
                {
                    endNum = mSoulSystemListAllNum;
                }
                SendGetSoulSystemListData(startNum, endNum, "ProcessGetSoulSystemListGetDataBack");
            }
            else
            {
                // Also reached when a page added nothing, e.g. it held only cached ids or entries
                // with h not 0; without the start check the same request would repeat.
                resultData.KeyMsg = SERVERMESSAGE.G_SOUL_NEEDTIME.ToString();
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetSoulSystemListAllDataFunction, resultData);
            }
        }
        else
        {
            resultData.KeyMsg = SERVERMESSAGE.G_SOUL_NEEDTIME.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetSoulSystemListAllDataFunction, resultData);
        }
    }

    void SendGetSoulSystemListNum(string returnFunction)//请求大小
    {

        // The reply goes to ProcessGetSoulSystemListNumBack, which then posts to this stored name.
        mReturnGetSoulSystemListNumFunction = returnFunction;
        Dictionary<String, String> _sendJsonData = new Dictionary<string, string>();

        string senddata = PublicFunction.TransToJson(_sendJsonData);
        // The count request sends an empty JSON object as its body.
        MessageData md = new MessageData(SERVERMESSAGE.G_SOUL_NEEDTIME, "ProcessGetSoulSystemListNumBack", senddata);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    void ProcessGetSoulSystemListNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> var_Dic = PublicFunction.DecodeJson(resultData.JsonData);
            // a is the page size, b the total rule count and c the realm id; on a failed result
            // all three keep their previous values.
            mSoulSystemListRequestNum = PublicFunction.GetIntFromDic(var_Dic, "a");

            mSoulSystemListAllNum = PublicFunction.GetIntFromDic(var_Dic, "b");

            mRealmId = PublicFunction.GetIntFromDic(var_Dic, "c");

        }
        // Posted on success and on failure; during a full reload it reaches
        // ProcessGetSoulSystemListGetNumBack.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetSoulSystemListNumFunction, resultData);
    }

    void SendGetSoulSystemListData(int indexStart, int indexEnd, string returnFunction)//请求数据
    {
        mReturnGetSoulSystemListDataFunction = returnFunction;
        // Recorded so the paging step can tell whether this page grew the cache.
        mSoulSystemListRequestStart = indexStart;
        Dictionary<String, String> _sendJsonData = new Dictionary<string, string>();

        // a is the start index and b the page size from the count reply; indexEnd is not sent.
        _sendJsonData.Add("a", indexStart.ToString());
        _sendJsonData.Add("b", mSoulSystemListRequestNum.ToString());

        string senddata = PublicFunction.TransToJson(_sendJsonData);
        MessageData md = new MessageData(SERVERMESSAGE.G_SOUL_INIT_LIST, "ProcessGetSoulSystemListDataBack", senddata);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    void ProcessGetSoulSystemListDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> var_Dic = new Dictionary<int, Dictionary<string, string>>();
            // The reply decodes into a map of entries, each a string map of single-letter fields.
            PublicFunction.DecodeJson(resultData.JsonData, out var_Dic);
            foreach (Dictionary<string, string> ds in var_Dic.Values)
            {
                PublicClass.SoulSystemData data = new PublicClass.SoulSystemData();
                // Only entries whose h field is 0 are read; all others are dropped and never reach
                // the caches.
                int pili = PublicFunction.GetIntFromDic(ds, "h");
                if (pili == 0)//天仙
                {
                    // a is the unique Id, b the rule XmlId (SoulId), c MilitaryId, d WhereId, e
                    // the level (set on both Lv and Level), f AllExp and g NowExp.
                    data.Id = PublicFunction.GetIntFromDic(ds, "a");
                    data.SoulId = PublicFunction.GetIntFromDic(ds, "b");
                    data.MilitaryId = PublicFunction.GetIntFromDic(ds, "c");
                    data.WhereId = PublicFunction.GetIntFromDic(ds, "d");
                    data.Lv = data.Level = PublicFunction.GetIntFromDic(ds, "e");
                    data.AllExp = PublicFunction.GetIntFromDic(ds, "f");
                    data.NowExp = PublicFunction.GetIntFromDic(ds, "g");
                    // The rule table supplies name, stars, quality level and type; ExpTotal is
                    // then looked up from type, level and stars.
                    PublicClass.XmlRuleAttributeData _xmlRuleAttributeData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(data.SoulId);
                    if (_xmlRuleAttributeData == null)
                    {
                        // A missing table entry only logs a warning; the rule is still cached with
                        // those fields left at their defaults.
                        LogManager.LogWarning(this, string.Format("XmlRuleAttributeData null/Id={0}", data.SoulId.ToString()));
                    }
                    else
                    {
                        data.AttriId = _xmlRuleAttributeData.AttriId;
                        data.Name = _xmlRuleAttributeData.Name;
                        data.Stars = _xmlRuleAttributeData.Stars;
                        data.QuaLevel = _xmlRuleAttributeData.QuaLevel;
                        data.Type = _xmlRuleAttributeData.Type;
                        data.ExpTotal = HRXmlSoulSystem.GetInstance().GetCurrentLevelExp(data.Type, data.Lv, data.Stars);
                    }

                    // Ids already cached, from this page or an earlier one, are ignored, so the
                    // first object seen is kept. The same object goes into both the dictionary and
                    // the list.
                    if (!mDicSoulSystemData.ContainsKey(data.Id))
                    {
                        mDicSoulSystemData.Add(data.Id, data);
                        mLastSoulDataId = data.Id;
                        mInitSoulDataList.Add(data);
                    }

                }
            }
        }
        // Posted whatever the result; during a full reload this is
        // ProcessGetSoulSystemListGetDataBack.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetSoulSystemListDataFunction, resultData);
    }

    #endregion

    #region ------法则背包接口
    /// <summary>
    /// 拿到最新获得的法则Id
    /// </summary>
    /// <returns></returns>
    public int GetLastSoulDataId()
    {
        // Stays 0 until a page or push adds a new id; removals don't change it.
        return mLastSoulDataId;
    }

    /// <summary>
    /// 得到玩家获得的所有法则数据
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.SoulSystemData> GetSoulDataList()
    {
        // Returns the live list, not a copy, so callers see and make changes to the cache
        // directly.
        return mInitSoulDataList;
    }

    public void SetUnloadSoulId(int id)
    {
        mUnloadId = id;
    }

    public int GetUnloadSoulId()
    {
        return mUnloadId;
    }

    /// <summary>
    /// 替换或者装载法则
    /// </summary>
    /// <param name="id"></param>
    /// <param name="WhereId"></param>
    public void UpDateSoul(int id, int WhereId)
    {
        // Changes WhereId in place. Because the dictionary stores the same object, the sorted bag
        // views show the change too.
        for (int i = 0; i < mInitSoulDataList.Count; i++)
        {
            if (mInitSoulDataList[i].Id == id)
            {
                mInitSoulDataList[i].WhereId = WhereId;

            }

        }
    }

    public void UnloadSoul(int id)
    {
        for (int i = 0; i < mInitSoulDataList.Count; i++)
        {
            if (mInitSoulDataList[i].Id == id)
            {
                // With WhereId and MilitaryId at 0, the rule counts as unequipped in CompareList
                // and in the bag filters.
                mInitSoulDataList[i].WhereId = 0;
                mInitSoulDataList[i].MilitaryId = 0;
            }
        }
    }

    /// <summary>
    /// 领悟
    /// </summary>
    /// <param name="num"></param>
    public void SendSoulRealization(int num, string returnFunction)
    {
        mReturnSoulRealizationFunction = returnFunction;
        Dictionary<String, String> _sendJsonData = new Dictionary<string, string>();
        // a carries num; on success the reply's a field becomes the new realm id.
        _sendJsonData.Add("a", num.ToString());

        string senddata = PublicFunction.TransToJson(_sendJsonData);
        MessageData md = new MessageData(SERVERMESSAGE.G_SOUL_LINGWU, "ProcessSoulRealization", senddata);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    void ProcessSoulRealization(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> var_Dic = PublicFunction.DecodeJson(resultData.JsonData);
            mRealmId = PublicFunction.GetIntFromDic(var_Dic, "a");//法则新区域
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnSoulRealizationFunction, resultData);
    }

    /// <summary>
    /// 仙人指路
    /// </summary>
    public void SendImmortalGuiding(string returnFunction)
    {
        mReturnImmortalGuidingFunction = returnFunction;
        Dictionary<String, String> _sendJsonData = new Dictionary<string, string>();

        string senddata = PublicFunction.TransToJson(_sendJsonData);
        // The body is empty; on success the reply's a field overwrites mRealmId.
        MessageData md = new MessageData(SERVERMESSAGE.G_SOUL_XIANRENZHILU, "ProcessImmortalGuiding", senddata);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    void ProcessImmortalGuiding(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> var_Dic = PublicFunction.DecodeJson(resultData.JsonData);
            mRealmId = PublicFunction.GetIntFromDic(var_Dic, "a");//新法则Id
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnImmortalGuidingFunction, resultData);
    }

    /// <summary>
    /// 法则增加经验
    /// </summary>
    public void SendSoulSystemUpLevel(int id, List<PublicClass.SoulSystemData> lists, string returnFunction)
    {
        mReturnSoulSystemUpLevelFunction = returnFunction;
        // The caller's list reference is kept as it is; changing that list before the reply
        // changes which rules get removed.
        mReturnSoulSystemUpLevelList = lists;

        Dictionary<String, String> _sendJsonData = new Dictionary<string, string>();
        string idList = string.Empty;
        // ProcessSoulSystemUpLevel updates whichever id mIdOnly holds when the reply arrives.
        // Setting GetIdOnly or calling OpenSoulInformationView in between moves the update to
        // another rule.
        mIdOnly = id;

        if (lists.Count >= 0)
        {
            // Joins the Ids with underscores, e.g. Ids 5, 9 and 12 give "5_9_12"; an empty list
            // gives an empty string.
            for (int i = 0; i < lists.Count; i++)
            {
                if (i == 0)
                {
                    idList = lists[i].Id + string.Empty;
                }
                else
                {
                    idList = idList + '_' + lists[i].Id;
                }
            }
        }
        // a is the rule receiving experience, b the underscore-joined ids of the material rules.
        _sendJsonData.Add("a", id.ToString());
        _sendJsonData.Add("b", idList.ToString());

        string senddata = PublicFunction.TransToJson(_sendJsonData);
        MessageData md = new MessageData(SERVERMESSAGE.G_SOUL_UPEXP, "ProcessSoulSystemUpLevel", senddata);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    void ProcessSoulSystemUpLevel(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> var_Dic = PublicFunction.DecodeJson(resultData.JsonData);

            // The target is updated only if it is cached. Reply fields b, c and d become NowExp,
            // level and AllExp, and ExpTotal is recomputed for the new level.
            if (mDicSoulSystemData.ContainsKey(mIdOnly))
            {
                mDicSoulSystemData[mIdOnly].NowExp = PublicFunction.GetIntFromDic(var_Dic, "b");
                mDicSoulSystemData[mIdOnly].Level = mDicSoulSystemData[mIdOnly].Lv = PublicFunction.GetIntFromDic(var_Dic, "c");
                mDicSoulSystemData[mIdOnly].AllExp = PublicFunction.GetIntFromDic(var_Dic, "d");
                mDicSoulSystemData[mIdOnly].ExpTotal = HRXmlSoulSystem.GetInstance().GetCurrentLevelExp(mDicSoulSystemData[mIdOnly].Type, mDicSoulSystemData[mIdOnly].Level, mDicSoulSystemData[mIdOnly].Stars);
            }

            // Every material rule is removed from both the dictionary and the owned list.
            for (int i = 0; i < mReturnSoulSystemUpLevelList.Count; i++)
            {
                mDicSoulSystemData.Remove(mReturnSoulSystemUpLevelList[i].Id);
                mInitSoulDataList.Remove(mInitSoulDataList.Find(d => d.Id == mReturnSoulSystemUpLevelList[i].Id));
            }
        }
        // Posted whether or not the upgrade succeeded; on failure neither cache is touched.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnSoulSystemUpLevelFunction, resultData);
    }

    #region -----本服数据缓存

    void ProcessGetSoulSystemListDataBackPush(Notification ev)
    {
        // Handles unrequested G_SOUL_UPDATE messages. Entries are merged into the caches, and
        // ReturnSoulActivePush is posted even when Result is non-zero.
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> var_Dic = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(resultData.JsonData, out var_Dic);
            // Cleared only on success, so a failed push leaves the previous push list in place.
            mListGetSoulSystemData.Clear();

            foreach (Dictionary<string, string> ds in var_Dic.Values)
            {
                PublicClass.SoulSystemData data = new PublicClass.SoulSystemData();
                int pili = PublicFunction.GetIntFromDic(ds, "h");
                if (pili == 0)//天仙
                {
                    data.Id = PublicFunction.GetIntFromDic(ds, "a");
                    // Entries with a non-positive id are logged and skipped, so they reach no list
                    // or dictionary.
                    if (data.Id <= 0)
                    {
                        Debug.LogError("法则Id异常 = 法则唯一Id +" + data.Id + " + data.SoulId = " + data.SoulId);
                        continue;
                    }
                    data.SoulId = PublicFunction.GetIntFromDic(ds, "b");
                    data.MilitaryId = PublicFunction.GetIntFromDic(ds, "c");
                    data.WhereId = PublicFunction.GetIntFromDic(ds, "d");
                    data.Lv = data.Level = PublicFunction.GetIntFromDic(ds, "e");
                    data.AllExp = PublicFunction.GetIntFromDic(ds, "f");
                    data.NowExp = PublicFunction.GetIntFromDic(ds, "g");
                    PublicClass.XmlRuleAttributeData _xmlRuleAttributeData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(data.SoulId);
                    // Unlike the paged load, a missing table entry is logged as an error here; the
                    // entry is still stored.
                    if (_xmlRuleAttributeData == null)
                    {
                        Debug.LogError("法则XMLId异常： 法则唯一Id=" + data.Id + "=" + data.SoulId);
                    }
                    else
                    {
                        data.AttriId = _xmlRuleAttributeData.AttriId;
                        data.Name = _xmlRuleAttributeData.Name;
                        data.Stars = _xmlRuleAttributeData.Stars;
                        data.QuaLevel = _xmlRuleAttributeData.QuaLevel;
                        data.Type = _xmlRuleAttributeData.Type;
                        data.ExpTotal = HRXmlSoulSystem.GetInstance().GetCurrentLevelExp(data.Type, data.Lv, data.Stars);
                    }

                    // Every accepted entry goes into the push list, including entries whose id is
                    // already cached.
                    mListGetSoulSystemData.Add(data);

                    // A new id is added to the dictionary and to the owned list. For a known id
                    // the entry is replaced with the new object in both the dictionary and the
                    // owned list.
                    if (!mDicSoulSystemData.ContainsKey(data.Id))
                    {
                        mDicSoulSystemData.Add(data.Id, data);
                        mLastSoulDataId = data.Id;
                        mInitSoulDataList.Add(data);

                    }
                    else
                    {
                        mDicSoulSystemData[data.Id] = data;
                        // Replacing the slot keeps its position in mInitSoulDataList; if the id is
                        // not in that list, only the dictionary is updated.
                        int index = mInitSoulDataList.FindIndex(d => d.Id == data.Id);
                        if (index >= 0)
                        {
                            mInitSoulDataList[index] = data;
                        }
                    }


                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnSoulActivePush", resultData);

        if (DebugLogSwitch.Equals(true))
        {
            Debug.LogError("mListGetSoulSystemData.Count =" + mListGetSoulSystemData.Count);
            Debug.LogError("mDicSoulSystemData.Count = " + mDicSoulSystemData.Count);
        }

    }

    public List<PublicClass.SoulSystemData> GetListGetSoulSystemData()
    {
        // Copy of the latest push's entries only.
        return new List<PublicClass.SoulSystemData>(mListGetSoulSystemData);
    }

    public List<PublicClass.SoulSystemData> GetSoulSystemDatasByOnlyIdWithWearList(int id)
    {
        // Returns the rules whose MilitaryId equals id, in CompareList order.
        // SortDicSoulSystemData builds and sorts a new list on every call, and this loop calls it
        // in each test and index.
        List<PublicClass.SoulSystemData> list = new List<PublicClass.SoulSystemData>();
        for (int i = 0; i < SortDicSoulSystemData().Count; i++)
        {
            if (SortDicSoulSystemData()[i].MilitaryId == id)
            {
                list.Add(SortDicSoulSystemData()[i]);
            }
        }
        return new List<PublicClass.SoulSystemData>(list);
    }

    public PublicClass.SoulSystemData GetDicSoulSystemData(int id)
    {
        PublicClass.SoulSystemData data = new PublicClass.SoulSystemData();
        // TryGetValue overwrites the new object, so an unknown id returns null.
        mDicSoulSystemData.TryGetValue(id, out data);
        if (DebugLogSwitch.Equals(true))
        {
            Debug.LogError(string.Format("data.Id = {0}/data.NowExp = {1}", data.Id.ToString(), data.NowExp.ToString()));
        }
        return data;
    }

    /// <summary>
    /// 获取所有列表的数据   不排序
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.SoulSystemData> GetAllListSoulSystemDataNotSort()
    {
        // Returns owned rules with both MilitaryId and WhereId at or below 0, in the order they
        // were added; the Contains check drops repeats of the same object.
        List<PublicClass.SoulSystemData> _list = new List<PublicClass.SoulSystemData>();
        foreach (PublicClass.SoulSystemData l in mInitSoulDataList)
        {
            if (!_list.Contains(l))
            {
                if (l.MilitaryId <= 0 && l.WhereId <= 0)
                {
                    _list.Add(l);
                }
            }
        }
        return new List<PublicClass.SoulSystemData>(_list);
    }

    public List<PublicClass.SoulSystemData> GetAllListSoulSystemDataInBag()
    {
        // Returns every rule in the dictionary, equipped or not, sorted by CompareList.
        return new List<PublicClass.SoulSystemData>(SortDicSoulSystemData());
    }

    public int GetAllListSoulSystemDataInBagAmount()
    {
        // Counts dictionary entries, which can differ from mInitSoulDataList's count, e.g. after
        // OnClearData empties only the dictionary.
        return mDicSoulSystemData.Count;
    }

    private List<PublicClass.SoulSystemData> SortDicSoulSystemData()
    {
        // Copies the dictionary values, sorts them and returns a new list on each call, so callers
        // can change the result without touching the cache.
        List<PublicClass.SoulSystemData> _list = new List<PublicClass.SoulSystemData>();
        if (DebugLogSwitch.Equals(true))
        {
            Debug.LogError("mDicSoulSystemData.Count = " + mDicSoulSystemData.Count);
        }
        foreach (PublicClass.SoulSystemData l in mDicSoulSystemData.Values)
        {
            if (!_list.Contains(l))
            {
                _list.Add(l);
            }
        }

        // List.Sort is not stable, so rules equal on every key, such as two copies of the same
        // XmlId at the same level, can come back in either order.
        _list.Sort(CompareList);

        if (DebugLogSwitch.Equals(true))
        {
            foreach (PublicClass.SoulSystemData l in _list)
            {
                Debug.LogError(string.Format("法则Id = {0}/法则类型 = {1}法则名称 = {2}/法则XmlId = {3}/法则星数 = {4}/法则等级 = {5}/法则当前经验 = {6}/武将Id = {7}/卡槽Id = {8}", l.Id.ToString(), l.Type.ToString(), l.Name, l.SoulId.ToString(), l.Stars.ToString(), l.Lv.ToString(), l.ExpNow.ToString(), l.MilitaryId.ToString(), l.WhereId.ToString()));
            }
            Debug.LogError("证道排序完毕");
        }

        return new List<PublicClass.SoulSystemData>(_list);
    }

    /// <summary>
    /// 已装备的
    /// 按星级
    /// 按质变等级
    /// 按等级
    /// 按法则id
    /// </summary>
    int CompareList(PublicClass.SoulSystemData a, PublicClass.SoulSystemData b)
    {
        //法则是否穿戴
        int WhereId_a = a.WhereId;
        // Resulting order: equipped first, then more Stars, higher QuaLevel, higher Lv, then lower
        // SoulId. E.g. two unequipped 4-star rules with QuaLevel 1 and 2 put the QuaLevel 2 one
        // first.
        int WhereId_b = b.WhereId;
        // Any WhereId of 1 or more counts as equipped, so slot numbers don't order equipped rules
        // among themselves; WhereId 2 and 5 both become 1 and fall through to stars.
        if (WhereId_a >= 1) { WhereId_a = 1; }
        if (WhereId_b >= 1) { WhereId_b = 1; }

        if (WhereId_b.CompareTo(WhereId_a) == 0)
        {
            //法则星级
            if (b.Stars.CompareTo(a.Stars) == 0)
            {
                //法则质变等级
                if (b.QuaLevel.CompareTo(a.QuaLevel) == 0)
                {
                    //法则等级
                    if (b.Lv.CompareTo(a.Lv) == 0)
                    {
                        //法则xmlId
                        return a.SoulId.CompareTo(b.SoulId);
                    }
                    else
                    {
                        return b.Lv.CompareTo(a.Lv);
                    }
                }
                else
                {
                    return b.QuaLevel.CompareTo(a.QuaLevel);
                }
            }
            else
            {
                return b.Stars.CompareTo(a.Stars);
            }
        }
        else
        {
            // Exactly one side is equipped here. The raw WhereId comparison gives the same sign as
            // the clamped one, because the equipped side has WhereId >= 1 and the other < 1.
            return b.WhereId.CompareTo(a.WhereId);
        }
    }
    #endregion

    /// <summary>
    /// 法则升级增加经验里面递归排序 使用
    /// </summary>
    /// <param name="IsUpLie"></param>
    /// <returns></returns>
    public List<PublicClass.SoulSystemData> GetAllListSoulSystemData(bool IsUpLie)
    {

        // true returns rules with MilitaryId above 0, false those at or below 0; both come in
        // CompareList order.
        List<PublicClass.SoulSystemData> list = new List<PublicClass.SoulSystemData>();
        if (IsUpLie)
        {
            foreach (PublicClass.SoulSystemData l in SortDicSoulSystemData())
            {
                if (l.MilitaryId > 0)
                {
                    if (!list.Contains(l))
                    {
                        list.Add(l);
                    }
                }
            }
        }
        else
        {
            foreach (PublicClass.SoulSystemData l in SortDicSoulSystemData())
            {
                if (l.MilitaryId <= 0)
                {
                    if (!list.Contains(l))
                    {
                        list.Add(l);
                    }
                }
            }
        }
        return new List<PublicClass.SoulSystemData>(list);
    }

    public List<PublicClass.SoulSystemData> SetOneSoulSystemDataWhereSit(int Id, int MilitaryId, int WhereId)
    {
        List<PublicClass.SoulSystemData> _list = new List<PublicClass.SoulSystemData>();
        // Changes MilitaryId and WhereId in place on the shared object, so mInitSoulDataList sees
        // the change; an unknown Id changes nothing. The returned list is always new and empty.
        if (mDicSoulSystemData.ContainsKey(Id))
        {
            mDicSoulSystemData[Id].MilitaryId = MilitaryId;
            mDicSoulSystemData[Id].WhereId = WhereId;
        }

        return new List<PublicClass.SoulSystemData>(_list);
    }

    /// <summary>
    /// 法则所属地域
    /// </summary>
    /// <returns></returns>
    public int GetRealmId()
    {
        // Non-positive realm ids, including an unset 0, are stored and returned as 1.
        if (mRealmId <= 0)
        {
            mRealmId = 1;
        }
        return mRealmId;
    }

    /// <summary>
    /// 设置打开法则打开界面的原因
    /// </summary>
    /// <param name="way"></param>
    public void SetOpenSoulInfoWay(PublicClass.OPENSOULINFOWAY way)
    {
        mOpenSoulInfoWay = way;
    }

    /// <summary>
    /// 获取到打开法则界面的原因
    /// </summary>
    /// <returns></returns>
    public PublicClass.OPENSOULINFOWAY GetOpenSoulInfoWay()
    {
        return mOpenSoulInfoWay;
    }

    public int GetRuleId()
    {
        return mRuleId;
    }

    /// <summary>
    /// 获取法则的XmlRuleAttributeData对象
    /// </summary>
    /// <returns></returns>
    public PublicClass.XmlRuleAttributeData GetXmlRuleAttributeData()
    {
        return mXmlRuleAttributeData;
    }

    public int GetIdOnly
    {
        set { mIdOnly = value; }
        get { return mIdOnly; }
    }

    private string mReturnFunction;

    /// <summary>
    /// 法则 
    /// </summary>
    /// <param name="way"></param>
    /// <param name="idOnlyOrRuleId"></param>
    public void OpenSoulInformationView(PublicClass.OPENSOULINFOWAY way, int idOnlyOrRuleId)
    {
        // Passes an empty callback name, so GetRetrnFuntion returns an empty string afterwards.
        OpenSoulInformationView(way, idOnlyOrRuleId, string.Empty);
    }

    public void OpenSoulInformationView(int ruleId)
    {

        // Shows a rule by its XmlId, as if opened from the intro.
        OpenSoulInformationView(PublicClass.OPENSOULINFOWAY.FromSoulIntro, ruleId, string.Empty);

    }

    public void OpenSoulInformationView(PublicClass.OPENSOULINFOWAY way, int isOnlyOrRuleId, string returnFunction)//根据获得法则情况得到解析显示的view
    {
        mOpenSoulInfoWay = way;

        mReturnFunction = returnFunction;

        // FromSoulIntro treats the number as a rule XmlId, while list, bag and equip treat it as a
        // unique Id. Any other way stores neither, so mRuleId and mIdOnly keep their earlier
        // values.
        switch (way)
        {
            case PublicClass.OPENSOULINFOWAY.FromSoulIntro:
                {
                    mRuleId = isOnlyOrRuleId;
                }
                break;
            case PublicClass.OPENSOULINFOWAY.FromSoulList:
            case PublicClass.OPENSOULINFOWAY.FromSoulBag:
            case PublicClass.OPENSOULINFOWAY.FromEquipSoul:
                {
                    mIdOnly = isOnlyOrRuleId;
                }
                break;
        }

        // The information scene is opened only after the way, the id and the callback name are
        // stored.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulInformation), ZalveFen.PANELTYPE.PanelBox, false);
    }

    public void OpenUPLevelView(PublicClass.OPENSOULINFOWAY way, Type typeTo, ZalveFen.PANELTYPE panelType)
    {
        // Forwards only the stored mIdOnly; way, typeTo and panelType are not read.
        OpenUPLevelView(mIdOnly);
    }

    public void OpenUPLevelView(int idOnly)
    {

    }

    public Vector3 GetSoulVectorTo()
    {
        // x = -300 + 150 * mVectorNums, e.g. 0 gives -300, 2 gives 0 and 4 gives 300;
        // mSoulVectorTo is not read.
        return new Vector3(-300 + mVectorNums * 150, 0, 0);
    }

    public void SetIsRePlace(bool b)
    {
        isRePlace = b;
    }

    public bool GetIsRePlace()
    {
        return isRePlace;
    }
    #endregion

}
