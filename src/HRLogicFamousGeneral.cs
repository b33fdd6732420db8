/*
 * Holds the player's famous generals on the client and keeps them in step with the server. A list
 * load first asks for the total and the page size. SendSycleInit and ProcessFamousGeneralInit then
 * call each other, one page per reply, until the last page arrives and the caller's named
 * notification is posted. Upgrades keep the general ID in mFamousGeneralID, because the reply
 * carries none and must be applied to the right entry. Server pushes add generals and raise
 * per-camp counters. Every parsed general is filled out from the XML table through
 * ComplementFamousGeneralInfoByID.
 */
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;
using PublicClass;

public class HRLogicFamousGeneral : GTLogic
{
    protected static HRLogicFamousGeneral mInstance;
    /// <summary>
    /// Name of the notification posted to the caller once every page of the list has arrived.
    /// </summary>
    protected string mProcessGeneralInitFunction;
    private List<FamousGeneralXmlInfo> FamousGeneralXmlInfoList = new List<FamousGeneralXmlInfo>();
    /// <summary>
    /// Read by GetAddNumByCamp and GetAddFamousGeneralInfoByID. Generals received by push go into
    /// FamousGeneralXmlInfoList, the camp counters and this list.
    /// </summary>
    private List<FamousGeneralXmlInfo> mAddFamousGenerals = new List<FamousGeneralXmlInfo>();
    /// <summary>
    /// Total number of generals reported by the count reply; it drives the paging in SendSycleInit.
    /// </summary>
    private int mAllNum;
    /// <summary>
    /// Page size reported by the count reply; each page request asks for this many generals.
    /// </summary>
    private int mNum;
    /// <summary>
    /// Pages requested so far in the current load; multiplied by mNum to get the next start offset.
    /// </summary>
    private int mTimes;
    /// <summary>
    /// Start offset of the page most recently requested; ProcessFamousGeneralInit compares it with
    /// mAllNum to find the last page.
    /// </summary>
    private int mStart;
    protected string mProcessGeneralUpgradeFunction;
    /// <summary>
    /// General targeted by the pending upgrade, since ProcessUpgrade reads no ID from its reply.
    /// </summary>
    protected int mFamousGeneralID;
    /// <summary>
    /// Set from the count reply's "c" and from the upgrade reply's "e"; read through GetGoodSun,
    /// which the achievement scene uses as progress.
    /// </summary>
    private int mSum;
    /// <summary>
    /// Taken from the upgrade reply's "c" and read through GetIsCrit.
    /// </summary>
    private int mIsCrit;
    /// <summary>
    /// Plain stored value for callers; this class only resets it to 0 in OnClearData.
    /// </summary>
    private int mLastLocation;

    /// <summary>
    /// Counts of pushed generals per camp, raised in AuotProcessGeneral: camp 1 raises AddNatural,
    /// 2 AddDark, 3 AddLight and 4 AddSpatiotemporal.
    /// </summary>
    public int AddNatural;
    public int AddSpatiotemporal;
    public int AddLight;
    public int AddDark;
    
    public static HRLogicFamousGeneral GetInstance()
    {
        // Created on the first call and cached, so later calls return the same object.
        if (mInstance == null)
        {
            mInstance = InstanceLogic<HRLogicFamousGeneral>();
        }
        return mInstance;
    }

    protected override void OnClearData()
    {
        base.OnClearData();

        // Drops the loaded list and the upgrade state; mAddFamousGenerals, the Add counters,
        // mAllNum and mNum are not reset here.
        FamousGeneralXmlInfoList.Clear();
        mSum = 0;
        mIsCrit = 0;
        mFamousGeneralID = 0;
        mLastLocation = 0;
        mTimes = 0;
        if (DebugLogSwitch)
        {

        }
    }

    /// <summary>
    /// Registers the server push handler first, then the reply handlers for the count, list and
    /// upgrade requests.
    /// </summary>
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification ();
        RegisterOnlyReceiveMessage();
        RegisterMessage();
    }
    
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessFamousGeneralInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessFamousGeneralNum");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessUpgrade");
    }
    public void RegisterOnlyReceiveMessage()
    {   
        NotificationCenter.DefaultCenter().AddObserver(this, "AuotProcessGeneral");
        // Maps the server's G_FAMOUS_GENERAL_UPDATE message to the AuotProcessGeneral
        // notification, so pushed generals reach this class without any request.
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_FAMOUS_GENERAL_UPDATE.ToString(), "AuotProcessGeneral", true);
    }

    #region 名将列表查询
    /// <summary>
    /// 名将列表查询
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendFamousGeneralInit(string returnFunction)
    {
        // Starts a full list load: it resets the paging counters, keeps the caller's notification
        // name and asks the server for the count first; ProcessFamousGeneralNum then requests the
        // pages.
        mSum = 0;
        mTimes = 0;
        mStart = 0;
        mProcessGeneralInitFunction = returnFunction;
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        string json = PublicFunction.TransToJson(sendDic);
        MessageData sendData = new MessageData(SERVERMESSAGE.G_FAMOUS_GENERAL_NUM, "ProcessFamousGeneralNum", json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sendData);
    }
    private void ProcessFamousGeneralNum(Notification ev)
    {
        ResultData msg = ev.data as ResultData;
        Dictionary<string, string> redic = PublicFunction.DecodeJson(msg.JsonData);
        // Cleared before any page arrives so a reload does not duplicate entries; it is also
        // cleared when the reply failed, and in that case no page is requested and the caller is
        // not notified.
        FamousGeneralXmlInfoList.Clear();
        if (msg.Result == 0)
        {
            // Reply keys: "a" is the total number of generals, "b" the page size and "c" the value
            // exposed by GetGoodSun.
            mAllNum = PublicFunction.GetIntFromDic(redic, "a");
            mNum = PublicFunction.GetIntFromDic(redic, "b");
            mSum = PublicFunction.GetIntFromDic(redic, "c");
            SendSycleInit();
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(msg.Detail);
        }
    }
    private void SendSycleInit()
    {
        // Fewer generals than one page: a single request from offset 0 covers them all, and mTimes
        // stays unchanged.
        if (mAllNum < mNum)
        {
            SendFamousGeneralInit(0, mNum);
        }
        else
        {
            // Both branches compute len as the page count rounded up. For example, 25 generals
            // with page size 10 give len 3 and requests at offsets 0, 10 and 20, and each request
            // increments mTimes.
            if (mAllNum % mNum == 0)
            {
                int len = mAllNum / mNum;
                if (mTimes <= len)
                {
                    int start = mTimes * mNum;//从0开始
                    mTimes++;
                    SendFamousGeneralInit(start, mNum);
                }
            }
            else if (mAllNum % mNum != 0)
            {
                int len = (mAllNum / mNum) + 1;
                if (mTimes <= len)
                {
                    int start = mTimes * mNum;//从0开始
                    mTimes++;
                    SendFamousGeneralInit(start, mNum);
                }
            }
           
        }
    }
    private void SendFamousGeneralInit(int start,int num)
    {
        // Stored so the reply handler knows which page it received.
        mStart = start;
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        // "a" is the start offset and "b" the number of generals wanted.
        sendDic.Add("a", start.ToString());
        sendDic.Add("b", num.ToString());
        string json = PublicFunction.TransToJson(sendDic);
        MessageData sendData = new MessageData(SERVERMESSAGE.G_FAMOUS_GENERAL_INIT, "ProcessFamousGeneralInit", json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sendData);
    }
    private void ProcessFamousGeneralInit(Notification ev)
    {
        ResultData msg = ev.data as ResultData;
        Dictionary<string, Dictionary<string, Dictionary<string, string>>> redic
    = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
        // The reply holds, under "a", a map of general entries, and each entry is a map of fields.
        PublicFunction.DecodeJson(msg.JsonData, out redic);
        if (msg.Result == 0)
        {

            // Each entry gives the ID in "a", the level in "b", the current exp in "c", the camp
            // in "d" and the crit in "e"; the table fields are filled in before the entry is
            // appended.
            Dictionary<string, Dictionary<string, string>> FamousDic = PublicFunction.GetDicFromDic(redic, "a");
            foreach (var var in FamousDic.Values)
            {
                FamousGeneralXmlInfo data = new FamousGeneralXmlInfo();
                data.GeneralID = PublicFunction.GetIntFromDic(var, "a");
                data.Level = PublicFunction.GetIntFromDic(var, "b");
                data.NowExp = PublicFunction.GetIntFromDic(var, "c");
                data.Camp = PublicFunction.GetIntFromDic(var, "d");
                data.Crit = PublicFunction.GetFloatFromDic(var, "e");
                ComplementFamousGeneralInfoByID(data);
                FamousGeneralXmlInfoList.Add(data);
            }
         
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(msg.Detail);
        }
        // Last-page test: it passes when no more than one page remains past mStart. With 25
        // generals and page size 10, offsets 0 and 10 leave 25 and 15, so more pages are
        // requested; offset 20 leaves 5, so the caller is notified. The test also runs after a
        // failed page reply, so paging continues.
        if (mAllNum - mStart <= mNum)
        {
            // The caller receives the last page's reply with KeyMsg set to the list-init message
            // name; the counters are then reset for the next load.
            msg.KeyMsg = SERVERMESSAGE.G_FAMOUS_GENERAL_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mProcessGeneralInitFunction, msg);
            mAllNum = 0;
            mStart = 0;
            mTimes = 0;
            mNum = 0;
        }
        else
        {
            SendSycleInit();
        }
    }
    #endregion

    #region 名将次上升级

    /// <summary>
    /// 名将升级
    /// </summary>
    /// <param name="generalsid">名将ID</param>
    /// <param name="propsid">名将经验道具ID</param>
    public void SendUpgrade(int generalsid, int propsid, string returnFunction)
    {
        // Shows the waiting scene until ProcessUpgrade hides it, and keeps the general ID because
        // the reply does not carry it. Request keys: "a" is the general ID and "b" the item ID.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mProcessGeneralUpgradeFunction = returnFunction;
        mFamousGeneralID = generalsid;
        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", generalsid.ToString());
        sendDic.Add("b", propsid.ToString());
        string json = PublicFunction.TransToJson(sendDic);
        MessageData sendData = new MessageData(SERVERMESSAGE.G_FAMOUS_GENERAL_GOODLEVLE_UP, "ProcessUpgrade", json, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", sendData);
    }
    private void ProcessUpgrade(Notification ev)
    {
        ResultData msg = ev.data as ResultData;
        Dictionary<string, string> redic = PublicFunction.DecodeJson(msg.JsonData);
        if (msg.Result == 0)
        {

            // Updates the first entry with the pending ID from reply keys "a" (level), "b" (exp)
            // and "d" (crit), then refreshes its table fields for the new level; if no entry
            // matches, only mIsCrit and mSum change.
            foreach (FamousGeneralXmlInfo var in FamousGeneralXmlInfoList)
            {
                if (var.GeneralID == mFamousGeneralID)
                {
                    var.Level = PublicFunction.GetIntFromDic(redic, "a");
                    var.NowExp = PublicFunction.GetIntFromDic(redic, "b");
                    var.Crit = PublicFunction.GetFloatFromDic(redic, "d");
                    ComplementFamousGeneralInfoByID(var);
                    break;
                }
            }
            mIsCrit = PublicFunction.GetIntFromDic(redic, "c");
            mSum = PublicFunction.GetIntFromDic(redic, "e");
        }
        else
        {

        }
        // The caller is notified and the waiting scene is hidden whether or not the upgrade
        // succeeded, so the caller must check msg.Result.
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessGeneralUpgradeFunction, msg);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }
    #endregion

    #region 名将自动接收结果返回

    private void AuotProcessGeneral(Notification ev)
    {
        ResultData msg = ev.data as ResultData;
        Dictionary<string, string> redic = PublicFunction.DecodeJson(msg.JsonData);
        if (msg.Result == 0)
        {
            // Parsed with the same keys as a list entry, then added to both the main list and
            // mAddFamousGenerals.
            FamousGeneralXmlInfo data = new FamousGeneralXmlInfo();
            data.GeneralID = PublicFunction.GetIntFromDic(redic, "a");
            data.Level = PublicFunction.GetIntFromDic(redic, "b");
            data.NowExp = PublicFunction.GetIntFromDic(redic, "c");
            data.Camp = PublicFunction.GetIntFromDic(redic, "d");
            data.Crit = PublicFunction.GetFloatFromDic(redic, "e");
            ComplementFamousGeneralInfoByID(data);
            FamousGeneralXmlInfoList.Add(data);
            mAddFamousGenerals.Add(data);

            // Camps outside 1 to 4 raise no counter, but they are still counted by
            // GetAddNumByCamp, which reads mAddFamousGenerals.
            switch (data.Camp)
            {
                case 1:
                    AddNatural++;
                    break;
                case 2:
                    AddDark++;
                    break;
                case 3:
                    AddLight++;
                    break;
                case 4:
                    AddSpatiotemporal++;
                    break;
            }



        }
        else
        {
          
        }
    }
    #endregion

    #region 属性
    public int GetGoodSun
    {
        get
        {
            return mSum;
        }
    }
    public int GetIsCrit
    {
        get
        {
            return mIsCrit;
        }
    }
    private void ComplementFamousGeneralInfoByID(FamousGeneralXmlInfo data)
    {
        // Table stats come from the row one level above the current one, so a level 3 general gets
        // the level 4 row. When no such row exists, the values already on data stay as they were.
        int genlevel = data.Level + 1;
        FamousGeneralXmlInfo info = HRXmlFamousGeneral.GetInstance().GetFamousGeneralXmlInfoByIDAndLevel(data.GeneralID, genlevel);
        if (info != null)
        {
            data.CardImageID = info.CardImageID;
            data.AtkAdd = info.AtkAdd;
            data.HPAdd = info.HPAdd;
            data.DefAdd = info.DefAdd;
            data.MagDefAdd = info.MagDefAdd;
            data.Exp = info.Exp;
            data.Quality = info.Quality;
        }
        else
        {

        }
    }

    /// <summary>
    /// 名将列表
    /// </summary>
    public List<FamousGeneralXmlInfo> GetFamousGeneralList 
    { 
        // Returns the live list itself, not a copy, or null when it is empty, so callers must test
        // for null rather than Count.
        get 
        {
          List<FamousGeneralXmlInfo> list = FamousGeneralXmlInfoList;
          if (list != null && list.Count > 0)
          {
              return list;
          }
          return null;
        } 
    }
    public FamousGeneralXmlInfo GetFamousGeneralByID(int id)
    {
        foreach (FamousGeneralXmlInfo var in FamousGeneralXmlInfoList)
        {
            if (var.GeneralID == id)
            {
                return var;
            }
        }
        return null;
    }
    
    public List<FamousGeneralXmlInfo> GetFamousGeneralListByCamp(int camp)
    {
        // Returns null, not an empty list, when no general has the camp.
        List<FamousGeneralXmlInfo> list = new List<FamousGeneralXmlInfo>();
        foreach (FamousGeneralXmlInfo var in FamousGeneralXmlInfoList)
        {
            if (var.Camp == camp)
            {
                list.Add(var);
            }
        }
        if (list != null && list.Count > 0)
        {
            return list;
        }
        return null;
    }
    public List<FamousGeneralXmlInfo> GetFamousGeneralListByStar(int star)
    {
        // Matches on Quality, which comes from the XML row in ComplementFamousGeneralInfoByID;
        // unlike the camp query, this returns an empty list when nothing matches.
        List<FamousGeneralXmlInfo> allist = new List<FamousGeneralXmlInfo>(FamousGeneralXmlInfoList);
        List<FamousGeneralXmlInfo> list = new List<FamousGeneralXmlInfo>();
        for (int i = 0; i < allist.Count; i++)
        {
            if (allist[i].Quality == star)
            {
                list.Add(allist[i]);
            }

        }
        return list;
    }
    public int LastLocation
    {
        get{
            return mLastLocation;
        }
        set{
            mLastLocation = value;
        }
    }
    /// <summary>
    /// 判断是否可以获得名将
    /// </summary>
    /// <returns>-1：不可以；0：可以</returns>
    public int GetAddNum
    {
        get
        {
            // Returns -1 when the main role is below level 18 or when no pushed general has raised
            // a camp counter; otherwise it returns 0.
            if (HRLogicRole.GetInstance().GetMainRoleData().Level < 18)
            {
                return -1;
            }
            if (AddNatural + AddSpatiotemporal + AddLight + AddDark == 0)
            {
                return -1;
            }
            return 0;
        }
    }
    public int GetAddNumss
    {
        // Uses the same two checks as GetAddNum but returns the sum of the four camp counters; for
        // example, 2 Natural pushes and 1 Light push give 3.
        get
        {
            if (HRLogicRole.GetInstance().GetMainRoleData().Level < 18)
            {
                return -1;
            }
            if (AddNatural + AddSpatiotemporal + AddLight + AddDark == 0)
            {
                return -1;
            }
            return AddNatural + AddSpatiotemporal + AddLight + AddDark;
        }
    }

    public int GetAddNumByCamp(int camp)
    {
        int value = 0;
        // Counts from mAddFamousGenerals, so camps outside 1 to 4 are counted too.
        foreach (FamousGeneralXmlInfo var in mAddFamousGenerals)
        {
            if(camp == var.Camp)
            {
                value++;
            }
        }
        return value;
    }
    public FamousGeneralXmlInfo GetAddFamousGeneralInfoByID(int id)
    {
        List<FamousGeneralXmlInfo> list = new List<FamousGeneralXmlInfo>(mAddFamousGenerals);
        // Searches a copy of the pushed list and returns the first general with the ID, or null
        // when none matches.
        return list.Find(delegate(FamousGeneralXmlInfo x) { return x.GeneralID == id; });
    }
    #endregion
}
