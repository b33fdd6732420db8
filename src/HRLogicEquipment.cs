/*
 * Keeps the client's copy of the player's equipment and equipment fragments in one list, and keeps
 * it in step with the server through request/reply messages and server pushes. Each public Send
 * method stores its callback name, and often the target id, in fields. It then posts a
 * SendPhpMessage request, and the matching Process handler applies the reply to the list and posts
 * the stored callback name; because each field holds one value, a second request of the same kind
 * sent before the reply replaces the first. A full load pages equipment first and then fragments,
 * chaining handlers through notifications, with shared counters deciding where each page starts.
 * Strengthen and refine replies recompute attack, HP, defence and description text from static
 * table data, and UI panels and capacity checks read the list back through filtered, sorted
 * copies.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PublicClass;
using ZalveFen;

/// <summary>
/// Logic singleton obtained through GetHRLogicEquipment. All list and counter state lives in
/// instance fields, except mEquipmentType1, mMainEquipmentId and mMainSuccinctId. Those are static,
/// so they are shared no matter how the instance is reached.
/// </summary>
public class HRLogicEquipment : GTLogic
{
    #region Event |Varies
    //单例实体
    protected static HRLogicEquipment mHRLogicEquipment = null;

    /// <summary>
    /// Combined total of equipment rows plus fragment rows. It is set to the equipment count when
    /// that count arrives and then raised by the fragment count. Both paging loops stop when list
    /// count plus skipped rows reaches it.
    /// </summary>
    private int mAllEquipmentListAllNum;

    /// <summary>
    /// Callback name the whole equipment-then-fragment load ends with. It is handed on to
    /// SendGetEquipmentChipListAllData, whose handlers post it after the last fragment page or
    /// after any failure.
    /// </summary>
    private string mReturnGetEquipmentListAllDataFunction;

    private string mReturnGetEquipmentListNumFunction;

    /// <summary>
    /// Equipment-only row count from the count reply "a". It caps the end position of equipment
    /// pages, and the fragment start position subtracts it so that fragment positions restart at 1.
    /// OnClearData resets it to 0.
    /// </summary>
    private int mEquipmentListAllNum;
    /// <summary>
    /// Page size from the count reply "b", sent as "b" with every equipment page request.
    /// </summary>
    private int mEquipmentListRequestNum;
    /// <summary>
    /// Rows received but not kept, because their main id is missing from the static table or their
    /// Place is outside 1–4. Adding it to the list count moves the next start past those rows: with
    /// 20 rows received and 2 skipped, 18 + 2 + 1 gives a next start of 21.
    /// </summary>
    private int mEquipmentListSkipNum;

    private string mReturnGetEquipmentListDataFunction;

    private string mReturnGetEquipmentChipListAllDataFunction;

    private string mReturnGetEquipmentChipListNumFunction;

    /// <summary>
    /// Fragment count and fragment page size from the fragment count reply; the count is also added
    /// into mAllEquipmentListAllNum.
    /// </summary>
    private int mEquipmentChipListAllNum;
    private int mEquipmentChipListRequestNum;

    private string mReturnGetEquipmentChipListDataFunction;

    /// <summary>
    /// EquipID chosen by SendEquipmentUseGoods and matched by ProcessEquipmentUseGoods.
    /// </summary>
    private int mReturnEquipmentEquipID;

    private string mReturnEquipmentUseGoodsFunction;

    /// <summary>
    /// Items of the pending bag sale. Each SendEquipmentSellBagGoods call replaces this list, and
    /// when the reply arrives each item's Id is matched against EquipID.
    /// </summary>
    private List<MainSellData> mReturnEquipmentSellBagGoodsList = new List<MainSellData>();
    private string mReturnEquipmentSellBagGoodsFunction;

    /// <summary>
    /// Same as the bag sale list, but for fragment sales through SendEquipmentSellBagFragmentGoods.
    /// </summary>
    private List<MainSellData> mReturnEquipmentSellBagFragmentGoodsList = new List<MainSellData>();
    private string mReturnEquipmentSellBagFragmentGoodsFunction;

    private string mReturnEquipmentExpansionFunction;

    /// <summary>
    /// Target EquipID of a combination request, used by ProcessEquipmentSynthesis to drop the entry
    /// once its count is below 1.
    /// </summary>
    private int mReturnEquipmentSynthesisId;
    private string mReturnEquipmentSynthesisFunction;

    private string mReturnEquipmentExpansionFragmentFunction;

    /// <summary>
    /// Strengthen request state: the cost added to AllVaule on success, the target EquipID, and the
    /// value from reply key "b" exposed by GetReturnEquipmentStrengthenLevel. The level field is
    /// set to 0 when each request starts.
    /// </summary>
    private int mReturnEquipmentStrengthenCose;
    private string mReturnEquipmentStrengthenFunction;
    private int mReturnEquipmentStrengthenId;
    private int mReturnEquipmentStrengthenLevel;

    private string mReturnEquipmentStrengthenAutomaticFunction;
    private int mReturnEquipmentStrengthenAutomaticId;
    /// <summary>
    /// Per-step costs of the latest automatic strengthen, in the order the reply's entries are
    /// enumerated. Both reply branches clear it before refilling.
    /// </summary>
    private List<int> mReturnEquipmentStrengthenAutomaticListInt = new List<int>();

    /// <summary>
    /// Refine request state. The count is written into SuccinctType and scales the bag change, the
    /// type selects the multiplier, and the id is shared with the accept and cancel requests.
    /// </summary>
    private string mReturnEquipmentSuccinctFunction;
    private int mReturnEquipmentSuccinctId;
    private int mReturnEquipmentSuccinctNum;
    private int mReturnEquipmentSuccinctType;

    private string mReturnEquipmentSuccinctUseFunction;

    private string mReturnEquipmentSuccinctUseNoFunction;

    /// <summary>
    /// Static ids kept only through their getters and setters here; every instance sees the same
    /// values.
    /// </summary>
    public static int mMainEquipmentId;
    public static int mMainSuccinctId;
    #endregion |Varies
    //Equipment Datas
    protected List<EquipmentData> mListEquipmentData = new List<EquipmentData>();

    //装备状态（True为使用，False为未使用）
    protected bool mEquipmentType = true;

    /// <summary>
    /// Fragment capacity, from the fragment count reply "c" and raised by 5 on each successful
    /// fragment expansion. GetEquipmentTypesSignExceedsCaps compares the fragment count against it.
    /// </summary>
    protected int mEquipmentGoodsCapacityMaxNum;

    /// <summary>
    /// Equipment capacity, from the equipment count reply "c" and raised by 5 on each successful
    /// equipment expansion. The expansion price formula is based on it.
    /// </summary>
    protected int mEquipmentTreasureCapacityMaxNum;

    /// <summary>
    /// Count of equipment pushed by the server since the caller last reset it through
    /// SetMainUIEquipmentNewNum.
    /// </summary>
    private int mMainUIEquipmentNewNum;

    /// <summary>
    /// View scroll and state values that this class only stores for UI code through plain getters
    /// and setters.
    /// </summary>
    private float MoveViewFirst = 0;
    private bool isMoveFirst = false;
    private int rootNum = 0;

    //======================================================

    public HRLogicEquipment()
        : base()
    {
        //注册消息监听
        RegisterMessage();
    }

    //装备状态（1为使用，2为碎片）
    public static int mEquipmentType1 = 1;


    /// <summary>
    /// get instance
    /// </summary>
    public static HRLogicEquipment GetHRLogicEquipment()
    {
        // Created on first request through GTLogic.InstanceLogic; the constructor registers every
        // observer at that point, so handlers exist before any request is sent.
        if (mHRLogicEquipment == null)
        {
            mHRLogicEquipment = GTLogic.InstanceLogic<HRLogicEquipment>();
        }

        return mHRLogicEquipment;
    }

    /// <summary>
    /// Resets the equipment count, the list and both capacities. The paging counters are set again
    /// at the start of the next full load: the skip count when the equipment count reply succeeds,
    /// and the combined total when the count arrives.
    /// </summary>
    protected override void OnClearData()
    {
        base.OnClearData();

        mEquipmentListAllNum = 0;
        mListEquipmentData.Clear();

        mEquipmentTreasureCapacityMaxNum = 0;

        mEquipmentGoodsCapacityMaxNum = 0;
    }

    //注册消息监听
    private void RegisterMessage()
    {
        // Each name registered here is also the name of a method in this class. Server replies
        // named in MessageData and the internal hops of the paging chain are posted under these
        // same names.
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentDataInit");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentUseGoods");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentSellGoods");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentExpansion");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentExpansionSynthesis");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentExpansionFragment");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentStrengthen");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentStrengthenAutomatic");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentSuccinct");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentSynthesis");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentSellBagFragmentGoods");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentSellBagGoods");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentSuccinctDataInit");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentSuccinctUse");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessEquipmentSuccinctUseNo");

        // The three hops of the equipment stage of a full load: the count step, each page step,
        // and the bridge into the fragment stage.
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentListGetNumBackRetrun");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentListGetNumBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentListGetDataBack");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentListNumBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentListDataBack");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentChipListGetNumBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentChipListGetDataBack");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentChipListNumBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentChipListDataBack");

        // Scene-opening requests; all of them except the automatic one set mEquipmentType1 before
        // opening.
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneEquipmentAutomatic");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneEquipment");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneEquipmentChip");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneEquipmentSell");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneEquipmentExtended");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneEquipmentChipExtended");

        // Targets of the expansion confirmation prompts shown by the two Extended openers.
        NotificationCenter.DefaultCenter().AddObserver(this, "SendEquipmentExpansionBigDataToLogic");
        NotificationCenter.DefaultCenter().AddObserver(this, "SendEquipmentExpansionFragmentBigDataToLogic");

        // Push handlers are registered as part of construction, so server updates are applied even
        // before any full load has run.
        RegisterOnlyReceiveMessage();
    }

    //注册仅接收消息
    public void RegisterOnlyReceiveMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentListDataBackPush");
        // Maps the server's push message ids to the notification names above, so unrequested
        // equipment and fragment updates reach the two Push handlers.
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_EQUIPMENT_UPDATE.ToString(), "ProcessGetEquipmentListDataBackPush", true);

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetEquipmentChipListDataBackPush");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_EQUIPMENT_SD_UPDATE.ToString(), "ProcessGetEquipmentChipListDataBackPush", true);

    }

    /// <summary>
    /// Starts a full reload. The chain runs: count request, then ProcessGetEquipmentListGetNumBack,
    /// then equipment pages until the combined total is reached, then
    /// ProcessGetEquipmentListGetNumBackRetrun, then the fragment count and pages, and finally the
    /// stored callback.
    /// </summary>
    public void SendGetEquipmentListAllData(string returnFunction)
    {
        mReturnGetEquipmentListAllDataFunction = returnFunction;

        SendGetEquipmentListNum("ProcessGetEquipmentListGetNumBack");
    }

    /// <summary>
    /// Bridge from the equipment stage to the fragment stage. It is reached after the last
    /// equipment page and after any equipment-stage failure, so the fragment load runs in every
    /// case.
    /// </summary>
    private void ProcessGetEquipmentListGetNumBackRetrun(Notification ev)
    {
        SendGetEquipmentChipListAllData(mReturnGetEquipmentListAllDataFunction);
    }

    private void ProcessGetEquipmentListGetNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        // Only a successful count clears the list and the skip counter. After a failure the old
        // list stays and the chain moves straight on to fragments.
        if (resultData.Result == 0)
        {
            mListEquipmentData.Clear();
            mEquipmentListSkipNum = 0;
            // IndexEnd holds the 1-based start position that reaches the server as "a". IndexStart
            // is page size capped at the equipment count; with a count of 45 and a page size of 20
            // the first request starts at 1. A count of 0 still sends one request, after which the
            // page step finishes at once.
            int IndexEnd = mListEquipmentData.Count + 1;
            int IndexStart = mListEquipmentData.Count + mEquipmentListRequestNum;
            if (IndexStart > mEquipmentListAllNum)
            {
                IndexStart = mEquipmentListAllNum;
            }

            SendGetEquipmentListData(IndexEnd, IndexStart, "ProcessGetEquipmentListGetDataBack");
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ProcessGetEquipmentListGetNumBackRetrun", resultData);
        }
    }

    private void ProcessGetEquipmentListGetDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (DebugLogSwitch)
        {
            Debug.Log("Code=" + resultData.Result + "/DicCount=" + mListEquipmentData.Count + "/AllNum=" + mEquipmentListAllNum);
        }
        if (resultData.Result == 0)
        {
            // Trace with 45 equipment rows and a page size of 20: after the first page 20 < 45, so
            // the next start is 21; after the second, 40 < 45 gives 41; after the third, 45 is not
            // below 45, so the bridge is posted. At this stage the combined total still equals the
            // equipment count.
            if (mListEquipmentData.Count + mEquipmentListSkipNum < mAllEquipmentListAllNum)
            {
                int IndexEnd = mListEquipmentData.Count + mEquipmentListSkipNum + 1;
                int IndexStart = mListEquipmentData.Count + mEquipmentListSkipNum + mEquipmentListRequestNum;
                if (IndexStart > mEquipmentListAllNum)
                {
                    IndexStart = mEquipmentListAllNum;
                }

                SendGetEquipmentListData(IndexEnd, IndexStart, "ProcessGetEquipmentListGetDataBack");
            }
            else
            {
                // Either the last page arrived or a page failed; both paths continue with
                // fragments via the bridge.
                NotificationCenter.DefaultCenter().PostNotification(this, "ProcessGetEquipmentListGetNumBackRetrun", resultData);
            }
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ProcessGetEquipmentListGetNumBackRetrun", resultData);
        }
    }

    /// <summary>
    /// Requests the equipment count, page size and capacity with an empty JSON body. The reply
    /// comes back as ProcessGetEquipmentListNumBack, which forwards it to the name stored here.
    /// </summary>
    private void SendGetEquipmentListNum(string returnFunction)
    {
        mReturnGetEquipmentListNumFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();

        string sendData = PublicFunction.TransToJson(pData);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_BAG_INIT1, "ProcessGetEquipmentListNumBack", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);

    }

    private void ProcessGetEquipmentListNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Reply key "a" is the equipment count, "b" the page size and "c" the equipment
            // capacity. The combined total starts out equal to the equipment count and grows when
            // the fragment count arrives.
            Dictionary<string, string> Data = PublicFunction.DecodeJson(resultData.JsonData);

            mEquipmentListAllNum = PublicFunction.GetIntFromDic(Data, "a");
            mAllEquipmentListAllNum = mEquipmentListAllNum;
            mEquipmentListRequestNum = PublicFunction.GetIntFromDic(Data, "b");

            mEquipmentTreasureCapacityMaxNum = PublicFunction.GetIntFromDic(Data, "c");
        }

        // Forwarded whether or not the request succeeded, so the next handler checks Result
        // itself.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetEquipmentListNumFunction, resultData);
    }

    /// <summary>
    /// The server receives the first argument as "a", the start position, and the stored page size
    /// as "b". The page's rows come back through ProcessGetEquipmentListDataBack.
    /// </summary>
    private void SendGetEquipmentListData(int indexStart, int indexEnd, string returnFunction)
    {
        mReturnGetEquipmentListDataFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();
        pData.Add("a", indexStart.ToString());
        pData.Add("b", mEquipmentListRequestNum.ToString());

        string sendData = PublicFunction.TransToJson(pData);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_BAG_INIT, "ProcessGetEquipmentListDataBack", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    private void ProcessGetEquipmentListDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> Data = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            // The reply holds a dictionary of rows under key "a", each row a string dictionary
            // keyed by single letters.
            PublicFunction.DecodeJson(resultData.JsonData, out Data);

            Dictionary<string, Dictionary<string, string>> Datas = PublicFunction.GetDicFromDic(Data, "a");
            foreach (Dictionary<string, string> serverdata in Datas.Values)
            {
                EquipmentData datas = new EquipmentData();
                // Row keys: "a" unique EquipID, "b" main id into the static equipment table, "c"
                // Place, "e" level, "f" location id, "g" accumulated value, "t" SuccinctType, "u"
                // SuitId.
                datas.EquipID = PublicFunction.GetIntFromDic(serverdata, "a");

                datas.EquipMainId = PublicFunction.GetIntFromDic(serverdata, "b");

                // Static definition supplying quality, stars, name, base stats and per-level
                // growth; without it the row is skipped.
                EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(datas.EquipMainId);

                datas.Place = PublicFunction.GetIntFromDic(serverdata, "c");
                datas.GoodsLv = PublicFunction.GetIntFromDic(serverdata, "e");
                datas.EquipmentID = PublicFunction.GetIntFromDic(serverdata, "f");
                datas.Equipment = datas.EquipmentID.ToString();
                datas.AllVaule = PublicFunction.GetIntFromDic(serverdata, "g");
                datas.SuccinctType = PublicFunction.GetIntFromDic(serverdata, "t");
                datas.SuitId = PublicFunction.GetIntFromDic(serverdata, "u");

                if (data != null)
                {
                    datas.Quality = data.Quality;
                    datas.EquipSTARlEVEL = data.EquipSTARlEVEL;
                    datas.EquipName = data.EquipName;
                    datas.GoodsNum = 1;
                    // A location id of 0 gives an empty Equipment string. Any other id replaces it
                    // with a fixed string literal, so the numeric text set just above is only kept
                    // for 0.
                    if (datas.Equipment == "0")
                    {
                        datas.Equipment = string.Empty;
                    }
                    else
                    {
                        datas.Equipment = "意式巧克力";
                    }
                    datas.Vaule = data.Vaule;
                    datas.Suit = data.Suit;
                    datas.EquipQuaLevel = data.EquipQuaLevel;
                    EquipmentSuccinctData datasdata = new EquipmentSuccinctData();
                    datasdata = null;
                    // This one main id looks up its refine entry one star level lower than its
                    // static star level; every other id uses its own star level together with
                    // Place and level.
                    if (datas.EquipMainId == 12015)
                    {
                        datasdata = HRXmlEquipment.GetInstance().GetEquipmentSuccinctDataforID(datas.EquipSTARlEVEL - 1, datas.Place, datas.GoodsLv);
                    }
                    else
                    {
                        datasdata = HRXmlEquipment.GetInstance().GetEquipmentSuccinctDataforID(datas.EquipSTARlEVEL, datas.Place, datas.GoodsLv);
                    }
                    if (datasdata != null)
                    {
                        // Keys "h"–"m" are the applied refine amounts (the Now fields), and keys
                        // "n"–"s" are pending amounts from a refine not yet accepted or cancelled
                        // (the Add fields). They are written onto the entry returned by the table
                        // lookup.
                        datasdata.SuccinctPlace = datas.Place;
                        datasdata.StarLevel = data.EquipSTARlEVEL;
                        datasdata.HPLimitNow = PublicFunction.GetIntFromDic(serverdata, "h");
                        datasdata.AtkLimitNow = PublicFunction.GetIntFromDic(serverdata, "i");
                        datasdata.DefLimitNow = PublicFunction.GetIntFromDic(serverdata, "j");
                        datasdata.MagDefLimitNow = PublicFunction.GetIntFromDic(serverdata, "k");
                        datasdata.FinDMGLimitNow = PublicFunction.GetIntFromDic(serverdata, "l");
                        datasdata.FinReDMGLimitNow = PublicFunction.GetIntFromDic(serverdata, "m");

                        datasdata.HPLimitAdd = PublicFunction.GetIntFromDic(serverdata, "n");
                        datasdata.AtkLimitAdd = PublicFunction.GetIntFromDic(serverdata, "o");
                        datasdata.DefLimitAdd = PublicFunction.GetIntFromDic(serverdata, "p");
                        datasdata.MagDefLimitAdd = PublicFunction.GetIntFromDic(serverdata, "q");
                        datasdata.FinDMGLimitAdd = PublicFunction.GetIntFromDic(serverdata, "r");
                        datasdata.FinReDMGLimitAdd = PublicFunction.GetIntFromDic(serverdata, "s");

                    }
                    else
                    {
                        // With no table entry, a fresh refine object with all amounts 0 is used,
                        // so the stat sums below still work.
                        datasdata = new EquipmentSuccinctData();
                        datasdata.SuccinctPlace = datas.Place;
                        datasdata.StarLevel = data.EquipSTARlEVEL;
                        datasdata.HPLimitNow = 0;
                        datasdata.AtkLimitNow = 0;
                        datasdata.DefLimitNow = 0;
                        datasdata.MagDefLimitNow = 0;
                        datasdata.FinDMGLimitNow = 0;
                        datasdata.FinReDMGLimitNow = 0;

                        datasdata.HPLimitAdd = 0;
                        datasdata.AtkLimitAdd = 0;
                        datasdata.DefLimitAdd = 0;
                        datasdata.MagDefLimitAdd = 0;
                        datasdata.FinDMGLimitAdd = 0;
                        datasdata.FinReDMGLimitAdd = 0;
                    }
                    // Each stat is base + truncated growth × level + applied refine amount. With
                    // base Atk 100, growth 2.5, level 3 and AtkLimitNow 6, the result is 100 + 7 +
                    // 6 = 113; the int cast drops any fraction of the growth product.
                    datas.Atk = data.Atk + (int)(data.AppAtk * datas.GoodsLv) + datasdata.AtkLimitNow;

                    datas.HP = data.HP + (int)(data.AppHP * datas.GoodsLv) + datasdata.HPLimitNow;

                    datas.Def = data.Def + (int)(data.AppDef * datas.GoodsLv) + datasdata.DefLimitNow;

                    datas.MagDef = data.MagDef + (int)(data.AppMagDef * datas.GoodsLv) + datasdata.MagDefLimitNow;

                    datas.AppAtk = data.AppAtk;
                    datas.AppHP = data.AppHP;
                    datas.AppDef = data.AppDef;
                    datas.AppMagDef = data.AppMagDef;

                    datas.SuccinctDatas = datasdata;

                    // Places 1–4 are the only ones kept. Each gets a description from localized
                    // labels and its main stats: place 1 shows MagDef and HP, place 2 HP, place 3
                    // Atk, and place 4 Def and HP.
                    if (datas.Place == 1)
                    {
                        datas.Depict = PLocalization.Localize("UIEquipmentPropertyText2") + "+" + datas.MagDef + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + datas.HP;
                        mListEquipmentData.Add(datas);
                    }
                    else if (datas.Place == 2)
                    {
                        datas.Depict = PLocalization.Localize("UIEquipmentPropertyText4") + "+" + datas.HP;
                        mListEquipmentData.Add(datas);
                    }
                    else if (datas.Place == 3)
                    {
                        datas.Depict = PLocalization.Localize("UIEquipmentPropertyText1") + "+" + datas.Atk;
                        mListEquipmentData.Add(datas);
                    }
                    else if (datas.Place == 4)
                    {
                        datas.Depict = PLocalization.Localize("UIEquipmentPropertyText3") + "+" + datas.Def + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + datas.HP;
                        mListEquipmentData.Add(datas);
                    }
                    else
                    {
                        // Any other Place is logged and counted as skipped rather than added,
                        // which keeps the paging arithmetic in step.
                        datas.Depict = null;
                        Debug.LogError("装备类型错误 ，id=" + datas.EquipID);
                        mEquipmentListSkipNum++;
                    }
                }
                else
                {
                    // Rows whose main id is not in the static table are also counted as skipped.
                    Debug.LogWarning(" datas is null, can not found id :" + datas.EquipMainId);
                    mEquipmentListSkipNum++;
                    continue;
                }

            }
        }
        // Posts the stored page-step name, ProcessGetEquipmentListGetDataBack, for both success
        // and failure so that the chain always advances.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetEquipmentListDataFunction, resultData);
    }

    /// <summary>
    /// Fragment stage of a full load; it can also be called alone, but its start positions depend
    /// on the equipment counters already in place.
    /// </summary>
    public void SendGetEquipmentChipListAllData(string returnFunction)
    {
        mReturnGetEquipmentChipListAllDataFunction = returnFunction;

        SendGetEquipmentChipListNum("ProcessGetEquipmentChipListGetNumBack");
    }

    private void ProcessGetEquipmentChipListGetNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // The fragment start index is offset by the equipment rows already received. With 40
            // equipment rows received and a count of 40, the first fragment request starts at 1.
            int IndexEnd = mListEquipmentData.Count + mEquipmentListSkipNum + 1 - mEquipmentListAllNum;
            // IndexStart is list count plus fragment page size, capped at the fragment count. Only
            // IndexEnd, the start position, is sent to the server as "a".
            int IndexStart = mListEquipmentData.Count + mEquipmentChipListRequestNum;
            if (IndexStart > mEquipmentChipListAllNum)
            {
                IndexStart = mEquipmentChipListAllNum;
            }

            SendGetEquipmentChipListData(IndexEnd, IndexStart, "ProcessGetEquipmentChipListGetDataBack");
        }
        else
        {
            // KeyMsg is set to the fragment page message id before the final callback is posted,
            // on both the success and failure paths.
            resultData.KeyMsg = SERVERMESSAGE.G_EQUIPMENT_SHRED_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetEquipmentChipListAllDataFunction, resultData);
        }
    }

    private void ProcessGetEquipmentChipListGetDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (DebugLogSwitch)
        {
            Debug.Log("Code=" + resultData.Result + "/DicCount=" + mListEquipmentData.Count + "/AllNum=" + mEquipmentChipListAllNum);
        }
        if (resultData.Result == 0)
        {
            // Continues while list count plus skipped rows is below the equipment-plus-fragment
            // total. With 45 equipment rows and 12 fragments the total is 57: the first fragment
            // page starts at 1, and after 12 fragment rows 57 is no longer below 57, so the stored
            // callback is posted.
            if (mListEquipmentData.Count + mEquipmentListSkipNum < mAllEquipmentListAllNum)
            {
                int IndexEnd = mListEquipmentData.Count + mEquipmentListSkipNum + 1 - mEquipmentListAllNum;
                int IndexStart = mListEquipmentData.Count + mEquipmentChipListRequestNum;
                if (IndexStart > mEquipmentChipListAllNum)
                {
                    IndexStart = mEquipmentChipListAllNum;
                }

                SendGetEquipmentChipListData(IndexEnd, IndexStart, "ProcessGetEquipmentChipListGetDataBack");
            }
            else
            {
                resultData.KeyMsg = SERVERMESSAGE.G_EQUIPMENT_SHRED_INIT.ToString();
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetEquipmentChipListAllDataFunction, resultData);
            }
        }
        else
        {
            resultData.KeyMsg = SERVERMESSAGE.G_EQUIPMENT_SHRED_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetEquipmentChipListAllDataFunction, resultData);
        }
    }

    private void SendGetEquipmentChipListNum(string returnFunction)
    {
        mReturnGetEquipmentChipListNumFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();

        string sendData = PublicFunction.TransToJson(pData);
        // Requests the fragment count, page size and fragment capacity with an empty body; the
        // reply arrives as ProcessGetEquipmentChipListNumBack.
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_SHRED_INIT1, "ProcessGetEquipmentChipListNumBack", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    private void ProcessGetEquipmentChipListNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> Data = PublicFunction.DecodeJson(resultData.JsonData);

            // Reply key "a" is the fragment count, which is added to the combined total; "b" is
            // the page size and "c" the fragment capacity.
            mEquipmentChipListAllNum = PublicFunction.GetIntFromDic(Data, "a");
            mAllEquipmentListAllNum += mEquipmentChipListAllNum;
            mEquipmentChipListRequestNum = PublicFunction.GetIntFromDic(Data, "b");
            mEquipmentGoodsCapacityMaxNum = PublicFunction.GetIntFromDic(Data, "c");
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetEquipmentChipListNumFunction, resultData);
    }

    private void SendGetEquipmentChipListData(int indexStart, int indexEnd, string returnFunction)
    {
        mReturnGetEquipmentChipListDataFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();
        pData.Add("a", indexStart.ToString());
        // The server receives the start position as "a" and the fragment page size as "b"; rows
        // come back through ProcessGetEquipmentChipListDataBack.
        pData.Add("b", mEquipmentChipListRequestNum.ToString());

        string sendData = PublicFunction.TransToJson(pData);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_SHRED_INIT, "ProcessGetEquipmentChipListDataBack", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    private void ProcessGetEquipmentChipListDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> Data = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(resultData.JsonData, out Data);

            Dictionary<string, Dictionary<string, string>> Datas = PublicFunction.GetDicFromDic(Data, "a");
            // Every fragment row is appended, even when its props entry is missing, so list count
            // grows by exactly the rows received and no skip count is needed here.
            foreach (Dictionary<string, string> serverdata in Datas.Values)
            {
                EquipmentData datas = new EquipmentData();
                datas.EquipID = PublicFunction.GetIntFromDic(serverdata, "a");
                datas.EquipMainId = PublicFunction.GetIntFromDic(serverdata, "b");
                PropsData data = HRXmlProps.GetInstance().GetPropsDataForID(datas.EquipMainId);
                // Key "c" is the stack count for fragments, whereas equipment rows always get a
                // count of 1.
                datas.GoodsNum = PublicFunction.GetIntFromDic(serverdata, "c");

                // Place 5 marks an entry as a fragment. The filters, the sort and the strengthen
                // handler tell fragments from equipment this way.
                datas.Place = 5;
                datas.Equipment = string.Empty;
                if (data != null)
                {
                    // A fragment's star level comes from the props table's Quality. The
                    // combination thresholds in CompareList and
                    // DetermineWhetherTheEquipmentCanBeSynthesized read this value.
                    datas.EquipSTARlEVEL = data.Quality;
                    datas.EquipName = data.Name;
                    datas.GoodsLv = 1;
                    datas.AllVaule = 0;
                    datas.Vaule = data.value;
                    datas.Suit = 0;
                    datas.Depict = data.Depict;
                    datas.EquipQuaLevel = data.EquipQuaLevel;
                }
                else
                {
                    if (DebugLogSwitch)
                    {
                        Debug.LogError("关键字不存在！id = " + datas.EquipID);
                    }
                }

                mListEquipmentData.Add(datas);
            }
        }

        // Posts the stored page-step name whether or not the page succeeded, so the loop or the
        // final callback always follows.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetEquipmentChipListDataFunction, resultData);
    }

    /// <summary>
    /// Local-only use, with no server message. The handler is called directly with a null
    /// notification rather than through NotificationCenter.
    /// </summary>
    public void SendEquipmentUseGoods(int EquipID, string returnFunction)
    {
        mReturnEquipmentEquipID = EquipID;
        mReturnEquipmentUseGoodsFunction = returnFunction;

        ProcessEquipmentUseGoods(null);
    }

    private void ProcessEquipmentUseGoods(Notification ev)
    {
        // Every entry with the chosen EquipID is examined. A count of at least 1 is decremented; a
        // count of 0 removes the entry. So an item used with count 1 drops to 0 and stays listed
        // until the next use.
        for (int i = 0; i < mListEquipmentData.Count; i++)
        {
            if (mListEquipmentData[i].EquipID == mReturnEquipmentEquipID)
            {
                if (mListEquipmentData[i].GoodsNum >= 1)
                {
                    mListEquipmentData[i].GoodsNum--;
                }
                else
                {
                    mListEquipmentData.Remove(mListEquipmentData[i]);
                    if (DebugLogSwitch)
                    {
                        Debug.LogError("逻辑层删除使用的物品数据:");
                    }
                }
            }
        }

        // The role's fight value is recomputed before the caller's callback, which is posted
        // without data.
        HRLogicRole.GetInstance().RefreshMainRoleFight();
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentUseGoodsFunction);
    }

    /// <summary>
    /// Sells equipment. The waiting overlay is shown first, so every path must hide it again.
    /// </summary>
    public void SendEquipmentSellBagGoods(List<MainSellData> selllist, string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnEquipmentSellBagGoodsList = selllist;
        mReturnEquipmentSellBagGoodsFunction = returnFunction;
        string msg = string.Empty;
        // An empty list hides the overlay, shows a warning text and returns without sending
        // anything or posting the callback.
        if (selllist.Count <= 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError6"));
            return;
        }

        // Ids are joined with "-", so ids 7, 12 and 30 are sent as "7-12-30". Key "a" is a fixed
        // value.
        msg = selllist[0].Id.ToString();
        for (int i = 0; i < selllist.Count; i++)
        {
            if (i != 0)
            {
                msg = msg + "-" + selllist[i].Id;
            }
        }

        Dictionary<string, string> sendtext = new Dictionary<string, string>();
        sendtext.Add("a", "19");
        sendtext.Add("b", msg);

        string sendData = PublicFunction.TransToJson(sendtext);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_SELL, "ProcessEquipmentSellBagGoods", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    /// <summary>
    /// Removes every sold id from the local list, only when the server reports success.
    /// </summary>
    private void ProcessEquipmentSellBagGoods(Notification ev)
    {
        if (((ResultData)ev.data).Result == 0)
        {
            for (int i = 0; i < mReturnEquipmentSellBagGoodsList.Count; i++)
            {
                for (int j = 0; j < mListEquipmentData.Count; j++)
                {
                    if (mListEquipmentData[j].EquipID == mReturnEquipmentSellBagGoodsList[i].Id)
                    {
                        mListEquipmentData.Remove(mListEquipmentData[j]);
                    }
                }
            }
        }
        // The overlay is hidden and the callback posted without data on both success and failure;
        // callers cannot see the result from this notification.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentSellBagGoodsFunction);
    }

    public void SendEquipmentSellBagFragmentGoods(List<MainSellData> selllist, string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnEquipmentSellBagFragmentGoodsList = selllist;
        mReturnEquipmentSellBagFragmentGoodsFunction = returnFunction;
        string msg = string.Empty;

        // Unlike the bag sale, an empty list still sends a request, with an empty "b".
        if (selllist.Count > 0)
        {
            msg = selllist[0].Id.ToString();
            for (int i = 0; i < selllist.Count; i++)
            {
                if (i != 0)
                {
                    msg = msg + "-" + selllist[i].Id;
                }
            }
        }

        Dictionary<string, string> sendtext = new Dictionary<string, string>();
        sendtext.Add("a", "19");
        sendtext.Add("b", msg);

        string sendData = PublicFunction.TransToJson(sendtext);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_SHRED_SELL, "ProcessEquipmentSellBagFragmentGoods", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    private void ProcessEquipmentSellBagFragmentGoods(Notification ev)
    {
        // Count is never negative, so this branch runs whenever the server reports success.
        if (((ResultData)ev.data).Result == 0 && mReturnEquipmentSellBagFragmentGoodsList.Count >= 0)
        {
            for (int i = 0; i < mReturnEquipmentSellBagFragmentGoodsList.Count; i++)
            {
                for (int j = 0; j < mListEquipmentData.Count; j++)
                {
                    if (mListEquipmentData[j].EquipID == mReturnEquipmentSellBagFragmentGoodsList[i].Id)
                    {
                        mListEquipmentData.Remove(mListEquipmentData[j]);
                    }
                }
            }
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentSellBagFragmentGoodsFunction);
    }

    public void SendEquipmentExpansion(string returnFunction)
    {
        // Sends the main role id as "a" to expand equipment capacity. The overlay is hidden by the
        // handler after the callback has been posted.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnEquipmentExpansionFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();
        pData.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());

        string sendData = PublicFunction.TransToJson(pData);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_EXPAND, "ProcessEquipmentExpansion", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    private void ProcessEquipmentExpansion(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Success adds 5 slots locally without rereading the capacity from the server; the
            // callback gets the reply data in both branches.
            mEquipmentTreasureCapacityMaxNum += 5;

            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentExpansionFunction, resultData);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentExpansionFunction, resultData);
        }

        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }


    public void SendEquipmentSynthesis(int id, string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // The id is stored so the handler can find the fragment entry once the server confirms the
        // combination.
        mReturnEquipmentSynthesisId = id;
        mReturnEquipmentSynthesisFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();
        pData.Add("a", id.ToString());

        string sendData = PublicFunction.TransToJson(pData);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_MIX, "ProcessEquipmentSynthesis", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }


    /// <summary>
    /// A successful combination removes the fragment entry locally once the count pushed before
    /// the reply (G_EQUIPMENT_SD_UPDATE) left none. The caller is notified
    /// only on success, and on failure only the overlay is cleared.
    /// </summary>
    private void ProcessEquipmentSynthesis(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            for (int i = 0; i < mListEquipmentData.Count; i++)
            {
                if (mListEquipmentData[i].EquipID == mReturnEquipmentSynthesisId && mListEquipmentData[i].GoodsNum < 1)
                {
                    mListEquipmentData.Remove(mListEquipmentData[i]);
                }
            }

            // Posted with a null sender, unlike the other callbacks in this class.
            NotificationCenter.DefaultCenter().PostNotification(null, mReturnEquipmentSynthesisFunction, resultData);
        }

        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    public void SendEquipmentExpansionFragment(string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnEquipmentExpansionFragmentFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();
        pData.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());

        string sendData = PublicFunction.TransToJson(pData);
        // Same pattern as the equipment expansion, but for fragment capacity; success adds 5
        // fragment slots.
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_SD_EXPAND, "ProcessEquipmentExpansionFragment", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    private void ProcessEquipmentExpansionFragment(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            mEquipmentGoodsCapacityMaxNum += 5;

            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentExpansionFragmentFunction, resultData);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentExpansionFragmentFunction, resultData);
        }

        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    public void SendEquipmentStrengthen(int expcose, int id, string returnFunction)
    {
        // The request is sent only if some entry has this EquipID. An id of 0 never passes,
        // because a match would leave the marker at 0. A missing id is logged and no overlay is
        // shown.
        int ids = 0;
        for (int i = 0; i < mListEquipmentData.Count; i++)
        {
            if (id == mListEquipmentData[i].EquipID)
            {
                ids = id;
            }
        }
        if (ids == 0)
        {
            Debug.LogError("该装备已经不存在了");
            return;
        }
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // The expected cost is kept for the reply, because the reply only returns levels. The
        // stored level is zeroed so a failed request leaves GetReturnEquipmentStrengthenLevel at
        // 0.
        mReturnEquipmentStrengthenCose = expcose;
        mReturnEquipmentStrengthenLevel = 0;
        mReturnEquipmentStrengthenId = id;
        mReturnEquipmentStrengthenFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();
        pData.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        pData.Add("b", id.ToString());

        string sendData = PublicFunction.TransToJson(pData);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_STRENG, "ProcessEquipmentStrengthen", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    public int GetReturnEquipmentStrengthenLevel()
    {
        return mReturnEquipmentStrengthenLevel;
    }

    private void ProcessEquipmentStrengthen(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> Data = PublicFunction.DecodeJson(resultData.JsonData);
            // Reply key "a" is the new level, and "b" is kept for
            // GetReturnEquipmentStrengthenLevel. A new level of 0 leaves every entry unchanged.
            int lv = PublicFunction.GetIntFromDic(Data, "a");
            mReturnEquipmentStrengthenLevel = PublicFunction.GetIntFromDic(Data, "b");
            for (int i = 0; i < mListEquipmentData.Count; i++)
            {
                // Fragments (Place 5) are never strengthened here, even if their EquipID matches.
                if (mListEquipmentData[i].EquipID == mReturnEquipmentStrengthenId && mListEquipmentData[i].Place != 5 && lv != 0)
                {
                    mListEquipmentData[i].GoodsLv = lv;
                    // AllVaule grows by the caller-supplied cost, so the figure passed to
                    // SendEquipmentStrengthen is what is recorded.
                    mListEquipmentData[i].AllVaule += mReturnEquipmentStrengthenCose;

                    LogManager.Log(this, "mListEquipmentData[i].EquipID ===" + mListEquipmentData[i].EquipID);

                    LogManager.Log(this, "mReturnEquipmentStrengthenId == " + mReturnEquipmentStrengthenId);

                    EquipmentData datas = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mListEquipmentData[i].EquipMainId);

                    // Without static data only logs are written; the entry keeps its new level and
                    // AllVaule but its old stats and description.
                    if (datas == null)
                    {
                        LogManager.Log(this, "datas.AppAtk ====" + mListEquipmentData[i].EquipMainId);

                        LogManager.Log(this, "----/mListEquipmentData[i].SuccinctDatas.AtkLimitNow =" + mListEquipmentData[i].SuccinctDatas.AtkLimitNow);
                    }
                    else
                    {
                        // Stats are rebuilt with the same formula as the load, using the entry's
                        // applied refine amounts and the new level.
                        mListEquipmentData[i].Atk = datas.Atk + (int)(datas.AppAtk * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.AtkLimitNow;


                        mListEquipmentData[i].HP = datas.HP + (int)(datas.AppHP * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.HPLimitNow;

                        mListEquipmentData[i].Def = datas.Def + (int)(datas.AppDef * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.DefLimitNow;

                        mListEquipmentData[i].MagDef = datas.MagDef + (int)(datas.AppMagDef * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.MagDefLimitNow;

                        mListEquipmentData[i].AppAtk = datas.AppAtk;
                        mListEquipmentData[i].AppHP = datas.AppHP;
                        mListEquipmentData[i].AppDef = datas.AppDef;
                        mListEquipmentData[i].AppMagDef = datas.AppMagDef;

                        if (mListEquipmentData[i].Place == 1)
                        {
                            mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText2") + "+" + mListEquipmentData[i].MagDef + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                        }
                        else if (mListEquipmentData[i].Place == 2)
                        {
                            mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                        }
                        else if (mListEquipmentData[i].Place == 3)
                        {
                            mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText1") + "+" + mListEquipmentData[i].Atk;
                        }
                        else if (mListEquipmentData[i].Place == 4)
                        {
                            mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText3") + "+" + mListEquipmentData[i].Def + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                        }
                        else
                        {
                            mListEquipmentData[i].Depict = null;
                            Debug.LogError("装备类型错误 ，id=" + mListEquipmentData[i].EquipID);
                        }

                        // The refine caps (the Limit fields) are refreshed from the table entry
                        // for the new level, while applied and pending amounts stay as they were.
                        // With no table entry the old caps remain.
                        EquipmentSuccinctData datasdata = new EquipmentSuccinctData();
                        if (mListEquipmentData[i].EquipMainId == 12015)
                        {
                            datasdata = HRXmlEquipment.GetInstance().GetEquipmentSuccinctDataforID(mListEquipmentData[i].EquipSTARlEVEL - 1, mListEquipmentData[i].Place, mListEquipmentData[i].GoodsLv);
                        }
                        else
                        {
                            datasdata = HRXmlEquipment.GetInstance().GetEquipmentSuccinctDataforID(mListEquipmentData[i].EquipSTARlEVEL, mListEquipmentData[i].Place, mListEquipmentData[i].GoodsLv);
                        }
                        if (datasdata != null)
                        {
                            mListEquipmentData[i].SuccinctDatas.HPLimit = datasdata.HPLimit;
                            mListEquipmentData[i].SuccinctDatas.AtkLimit = datasdata.AtkLimit;
                            mListEquipmentData[i].SuccinctDatas.DefLimit = datasdata.DefLimit;
                            mListEquipmentData[i].SuccinctDatas.MagDefLimit = datasdata.MagDefLimit;
                            mListEquipmentData[i].SuccinctDatas.FinDMGLimit = datasdata.FinDMGLimit;
                            mListEquipmentData[i].SuccinctDatas.FinReDMGLimit = datasdata.FinReDMGLimit;
                        }
                    }
                }
            }
            // On success, level-change and panel-refresh notifications go out before the caller's
            // callback.
            NotificationCenter.DefaultCenter().PostNotification(this, "ChangeEquipLevel");
            NotificationCenter.DefaultCenter().PostNotification(this, "InitHRPanelPropsEquipmentDatas");
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentStrengthenFunction, resultData);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentStrengthenFunction, resultData);
        }
        // Fight value refresh and overlay hiding run on both paths.
        HRLogicRole.GetInstance().RefreshMainRoleFight();
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    public void SendEquipmentStrengthenAutomatic(int id, string returnFunction)
    {
        // Same existence check as the manual strengthen: an unknown id, or id 0, only logs and
        // returns.
        int ids = 0;
        for (int i = 0; i < mListEquipmentData.Count; i++)
        {
            if (id == mListEquipmentData[i].EquipID)
            {
                ids = id;
            }
        }
        if (ids == 0)
        {
            Debug.LogError("该装备已经不存在了");
            return;
        }
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnEquipmentStrengthenAutomaticId = id;
        mReturnEquipmentStrengthenAutomaticFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();
        pData.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        pData.Add("b", id.ToString());

        string sendData = PublicFunction.TransToJson(pData);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_AU_STRENG, "ProcessEquipmentStrengthenAutomatic", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    public List<int> GetReturnEquipmentStrengthenAutomaticListInt()
    {
        // Returns the internal list itself, not a copy, so the next automatic strengthen reply
        // clears and refills what a caller is holding.
        List<int> int1 = mReturnEquipmentStrengthenAutomaticListInt;

        return int1;
    }

    private void ProcessEquipmentStrengthenAutomatic(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> Data = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(resultData.JsonData, out Data);

            Dictionary<string, Dictionary<string, string>> Datas = PublicFunction.GetDicFromDic(Data, "a");
            // Reply key "b" is the total cost of all steps, added to AllVaule once; "a" holds one
            // entry per step.
            int TotalCost = PublicFunction.GetIntFromDic(Data, "b", null);
            mReturnEquipmentStrengthenAutomaticListInt.Clear();
            int lv = 0;
            // Each step appends its cost. lv ends as the level of the last entry enumerated, which
            // becomes the item's level; with no steps lv stays 0 and no entry changes.
            foreach (Dictionary<string, string> serverdata in Datas.Values)
            {
                lv = PublicFunction.GetIntFromDic(serverdata, "a");
                int cost = PublicFunction.GetIntFromDic(serverdata, "b");
                mReturnEquipmentStrengthenAutomaticListInt.Add(cost);
            }
            for (int i = 0; i < mListEquipmentData.Count; i++)
            {
                // Unlike the manual strengthen, there is no Place 5 check here; the id match alone
                // selects the entry.
                if (mListEquipmentData[i].EquipID == mReturnEquipmentStrengthenAutomaticId && lv != 0)
                {
                    mListEquipmentData[i].GoodsLv = lv;
                    mListEquipmentData[i].AllVaule += TotalCost;

                    EquipmentData datas = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mListEquipmentData[i].EquipMainId);

                    // Same stat formula as the load; the refine caps are then refreshed for the
                    // new level.
                    mListEquipmentData[i].Atk = datas.Atk + (int)(datas.AppAtk * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.AtkLimitNow;

                    mListEquipmentData[i].HP = datas.HP + (int)(datas.AppHP * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.HPLimitNow;

                    mListEquipmentData[i].Def = datas.Def + (int)(datas.AppDef * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.DefLimitNow;

                    mListEquipmentData[i].MagDef = datas.MagDef + (int)(datas.AppMagDef * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.MagDefLimitNow;

                    mListEquipmentData[i].AppAtk = datas.AppAtk;
                    mListEquipmentData[i].AppHP = datas.AppHP;
                    mListEquipmentData[i].AppDef = datas.AppDef;
                    mListEquipmentData[i].AppMagDef = datas.AppMagDef;

                    if (mListEquipmentData[i].Place == 1)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText2") + "+" + mListEquipmentData[i].MagDef + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                    }
                    else if (mListEquipmentData[i].Place == 2)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                    }
                    else if (mListEquipmentData[i].Place == 3)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText1") + "+" + mListEquipmentData[i].Atk;
                    }
                    else if (mListEquipmentData[i].Place == 4)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText3") + "+" + mListEquipmentData[i].Def + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                    }
                    else
                    {
                        mListEquipmentData[i].Depict = null;
                        Debug.LogError("装备类型错误 ，id=" + mListEquipmentData[i].EquipID);
                    }

                    EquipmentSuccinctData datasdata = new EquipmentSuccinctData();
                    if (mListEquipmentData[i].EquipMainId == 12015)
                    {
                        datasdata = HRXmlEquipment.GetInstance().GetEquipmentSuccinctDataforID(mListEquipmentData[i].EquipSTARlEVEL - 1, mListEquipmentData[i].Place, mListEquipmentData[i].GoodsLv);
                    }
                    else
                    {
                        datasdata = HRXmlEquipment.GetInstance().GetEquipmentSuccinctDataforID(mListEquipmentData[i].EquipSTARlEVEL, mListEquipmentData[i].Place, mListEquipmentData[i].GoodsLv);
                    }
                    if (datasdata != null)
                    {
                        mListEquipmentData[i].SuccinctDatas.HPLimit = datasdata.HPLimit;
                        mListEquipmentData[i].SuccinctDatas.AtkLimit = datasdata.AtkLimit;
                        mListEquipmentData[i].SuccinctDatas.DefLimit = datasdata.DefLimit;
                        mListEquipmentData[i].SuccinctDatas.MagDefLimit = datasdata.MagDefLimit;
                        mListEquipmentData[i].SuccinctDatas.FinDMGLimit = datasdata.FinDMGLimit;
                        mListEquipmentData[i].SuccinctDatas.FinReDMGLimit = datasdata.FinReDMGLimit;
                    }
                }
            }
            NotificationCenter.DefaultCenter().PostNotification(this, "ChangeEquipLevel");
            NotificationCenter.DefaultCenter().PostNotification(this, "InitHRPanelPropsEquipmentDatas");
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentStrengthenAutomaticFunction, resultData);
        }
        else
        {
            // The failure branch still reads the steps from the reply and applies the last level,
            // but it does not add any cost to AllVaule. A missing refine table entry is logged.
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> Data = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(resultData.JsonData, out Data);

            Dictionary<string, Dictionary<string, string>> Datas = PublicFunction.GetDicFromDic(Data, "a");
            int lv = 0;
            mReturnEquipmentStrengthenAutomaticListInt.Clear();
            foreach (Dictionary<string, string> serverdata in Datas.Values)
            {
                lv = PublicFunction.GetIntFromDic(serverdata, "a");
                int cost = PublicFunction.GetIntFromDic(serverdata, "b");
                mReturnEquipmentStrengthenAutomaticListInt.Add(cost);
            }
            for (int i = 0; i < mListEquipmentData.Count; i++)
            {
                if (mListEquipmentData[i].EquipID == mReturnEquipmentStrengthenAutomaticId && lv != 0)
                {
                    mListEquipmentData[i].GoodsLv = lv;

                    EquipmentData datas = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mListEquipmentData[i].EquipMainId);

                    mListEquipmentData[i].Atk = datas.Atk + (int)(datas.AppAtk * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.AtkLimitNow;

                    mListEquipmentData[i].HP = datas.HP + (int)(datas.AppHP * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.HPLimitNow;

                    mListEquipmentData[i].Def = datas.Def + (int)(datas.AppDef * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.DefLimitNow;

                    mListEquipmentData[i].MagDef = datas.MagDef + (int)(datas.AppMagDef * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.MagDefLimitNow;

                    mListEquipmentData[i].AppAtk = datas.AppAtk;
                    mListEquipmentData[i].AppHP = datas.AppHP;
                    mListEquipmentData[i].AppDef = datas.AppDef;
                    mListEquipmentData[i].AppMagDef = datas.AppMagDef;

                    if (mListEquipmentData[i].Place == 1)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText2") + "+" + mListEquipmentData[i].MagDef + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                    }
                    else if (mListEquipmentData[i].Place == 2)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                    }
                    else if (mListEquipmentData[i].Place == 3)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText1") + "+" + mListEquipmentData[i].Atk;
                    }
                    else if (mListEquipmentData[i].Place == 4)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText3") + "+" + mListEquipmentData[i].Def + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                    }
                    else
                    {
                        mListEquipmentData[i].Depict = null;
                        Debug.LogError("装备类型错误 ，id=" + mListEquipmentData[i].EquipID);
                    }

                    EquipmentSuccinctData datasdata = new EquipmentSuccinctData();
                    if (mListEquipmentData[i].EquipMainId == 12015)
                    {
                        datasdata = HRXmlEquipment.GetInstance().GetEquipmentSuccinctDataforID(mListEquipmentData[i].EquipSTARlEVEL - 1, mListEquipmentData[i].Place, mListEquipmentData[i].GoodsLv);
                    }
                    else
                    {
                        datasdata = HRXmlEquipment.GetInstance().GetEquipmentSuccinctDataforID(mListEquipmentData[i].EquipSTARlEVEL, mListEquipmentData[i].Place, mListEquipmentData[i].GoodsLv);
                    }
                    if (datasdata != null)
                    {
                        mListEquipmentData[i].SuccinctDatas.HPLimit = datasdata.HPLimit;
                        mListEquipmentData[i].SuccinctDatas.AtkLimit = datasdata.AtkLimit;
                        mListEquipmentData[i].SuccinctDatas.DefLimit = datasdata.DefLimit;
                        mListEquipmentData[i].SuccinctDatas.MagDefLimit = datasdata.MagDefLimit;
                        mListEquipmentData[i].SuccinctDatas.FinDMGLimit = datasdata.FinDMGLimit;
                        mListEquipmentData[i].SuccinctDatas.FinReDMGLimit = datasdata.FinReDMGLimit;
                    }
                    else
                    {
                        Debug.LogError("mListEquipmentSuccinctData == null");
                    }
                }
            }
            // The panel and level notifications and the callback are posted on failure as well, so
            // the UI reflects any level that was applied.
            NotificationCenter.DefaultCenter().PostNotification(this, "ChangeEquipLevel");
            NotificationCenter.DefaultCenter().PostNotification(this, "InitHRPanelPropsEquipmentDatas");
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentStrengthenAutomaticFunction, resultData);
        }
        HRLogicRole.GetInstance().RefreshMainRoleFight();
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    public void SendEquipmentSuccinct(int num, int type, int id, string returnFunction)
    {
        // Unknown or zero ids stop here with a log and no overlay.
        int ids = 0;
        for (int i = 0; i < mListEquipmentData.Count; i++)
        {
            if (id == mListEquipmentData[i].EquipID)
            {
                ids = id;
            }
        }
        if (ids == 0)
        {
            Debug.LogError("该装备已经不存在了");
            return;
        }

        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnEquipmentSuccinctNum = num;
        mReturnEquipmentSuccinctId = id;
        mReturnEquipmentSuccinctFunction = returnFunction;
        mReturnEquipmentSuccinctType = type;

        // Sends role id "a", EquipID "b", refine type "c" and count "d"; the reply goes to
        // ProcessEquipmentSuccinct.
        Dictionary<string, string> pData = new Dictionary<string, string>();
        pData.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        pData.Add("b", id.ToString());
        pData.Add("c", type.ToString());
        pData.Add("d", num.ToString());

        string sendData = PublicFunction.TransToJson(pData);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_WASH, "ProcessEquipmentSuccinct", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    private void ProcessEquipmentSuccinct(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> Data = PublicFunction.DecodeJson(resultData.JsonData);
            // Reply keys "a"–"f" are the new pending amounts for HP, attack, defence, magic
            // defence and the two final-damage values. They overwrite the Add fields, and stats
            // are not recomputed until the refine is accepted.
            int vhplimit = PublicFunction.GetIntFromDic(Data, "a");
            int vatklimit = PublicFunction.GetIntFromDic(Data, "b");

            int vdeflimit = PublicFunction.GetIntFromDic(Data, "c");
            int vmagdeflimit = PublicFunction.GetIntFromDic(Data, "d");
            int vfindmglimit = PublicFunction.GetIntFromDic(Data, "e");
            int vfinredmglimit = PublicFunction.GetIntFromDic(Data, "f");
            for (int i = 0; i < mListEquipmentData.Count; i++)
            {
                if (mListEquipmentData[i].EquipID == mReturnEquipmentSuccinctId)
                {
                    // The first matching entry takes the requested count as its SuccinctType;
                    // accepting or cancelling sets it back to 0.
                    mListEquipmentData[i].SuccinctType = mReturnEquipmentSuccinctNum;
                    mListEquipmentData[i].SuccinctDatas.HPLimitAdd = vhplimit;
                    mListEquipmentData[i].SuccinctDatas.AtkLimitAdd = vatklimit;

                    mListEquipmentData[i].SuccinctDatas.DefLimitAdd = vdeflimit;
                    mListEquipmentData[i].SuccinctDatas.MagDefLimitAdd = vmagdeflimit;
                    mListEquipmentData[i].SuccinctDatas.FinDMGLimitAdd = vfindmglimit;
                    mListEquipmentData[i].SuccinctDatas.FinReDMGLimitAdd = vfinredmglimit;
                    break;
                }
            }
            // The bag change for item 20013, the item GetPurificationStoneNum counts, is scaled by
            // type. Type 1 passes twice the count, so type 1 with count 5 passes 10; types 2 and 3
            // pass the count itself, and any other type changes nothing.
            if (mReturnEquipmentSuccinctType == 1)
            {
                HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(20013, 2 * mReturnEquipmentSuccinctNum);
            }
            else if (mReturnEquipmentSuccinctType == 2)
            {
                HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(20013, 1 * mReturnEquipmentSuccinctNum);
            }
            else if (mReturnEquipmentSuccinctType == 3)
            {
                HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(20013, 1 * mReturnEquipmentSuccinctNum);
            }

            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentSuccinctFunction, resultData);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentSuccinctFunction, resultData);
        }
        HRLogicRole.GetInstance().RefreshMainRoleFight();
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    public void SendEquipmentSuccinctUse(int id, string returnFunction)
    {
        int ids = 0;
        for (int i = 0; i < mListEquipmentData.Count; i++)
        {
            if (id == mListEquipmentData[i].EquipID)
            {
                ids = id;
            }
        }
        if (ids == 0)
        {
            Debug.LogError("该装备已经不存在了");
            return;
        }
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // Accepting reuses the shared refine id field, so it refers to whichever refine was
        // requested or accepted last.
        mReturnEquipmentSuccinctId = id;
        mReturnEquipmentSuccinctUseFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();
        pData.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        pData.Add("b", id.ToString());

        string sendData = PublicFunction.TransToJson(pData);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_WASH_CH, "ProcessEquipmentSuccinctUse", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    private void ProcessEquipmentSuccinctUse(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            for (int i = 0; i < mListEquipmentData.Count; i++)
            {
                if (mListEquipmentData[i].EquipID == mReturnEquipmentSuccinctId)
                {
                    mListEquipmentData[i].SuccinctType = 0;
                    // Pending amounts are added into the applied amounts and then zeroed.
                    // AtkLimitNow 10 with AtkLimitAdd 4 becomes 14, and Atk is then rebuilt as
                    // base + growth + 14.
                    mListEquipmentData[i].SuccinctDatas.HPLimitNow += mListEquipmentData[i].SuccinctDatas.HPLimitAdd;
                    mListEquipmentData[i].SuccinctDatas.AtkLimitNow += mListEquipmentData[i].SuccinctDatas.AtkLimitAdd;

                    mListEquipmentData[i].SuccinctDatas.DefLimitNow += mListEquipmentData[i].SuccinctDatas.DefLimitAdd;
                    mListEquipmentData[i].SuccinctDatas.MagDefLimitNow += mListEquipmentData[i].SuccinctDatas.MagDefLimitAdd;
                    mListEquipmentData[i].SuccinctDatas.FinDMGLimitNow += mListEquipmentData[i].SuccinctDatas.FinDMGLimitAdd;
                    mListEquipmentData[i].SuccinctDatas.FinReDMGLimitNow += mListEquipmentData[i].SuccinctDatas.FinReDMGLimitAdd;

                    mListEquipmentData[i].SuccinctDatas.HPLimitAdd = 0;
                    mListEquipmentData[i].SuccinctDatas.AtkLimitAdd = 0;

                    mListEquipmentData[i].SuccinctDatas.DefLimitAdd = 0;
                    mListEquipmentData[i].SuccinctDatas.MagDefLimitAdd = 0;
                    mListEquipmentData[i].SuccinctDatas.FinDMGLimitAdd = 0;
                    mListEquipmentData[i].SuccinctDatas.FinReDMGLimitAdd = 0;

                    // Stats and description are rebuilt with the same formula as the load. Only
                    // the first matching entry is updated because of the break.
                    EquipmentData datas = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mListEquipmentData[i].EquipMainId);

                    mListEquipmentData[i].Atk = datas.Atk + (int)(datas.AppAtk * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.AtkLimitNow;

                    mListEquipmentData[i].HP = datas.HP + (int)(datas.AppHP * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.HPLimitNow;

                    mListEquipmentData[i].Def = datas.Def + (int)(datas.AppDef * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.DefLimitNow;

                    mListEquipmentData[i].MagDef = datas.MagDef + (int)(datas.AppMagDef * mListEquipmentData[i].GoodsLv) + mListEquipmentData[i].SuccinctDatas.MagDefLimitNow;

                    mListEquipmentData[i].AppAtk = datas.AppAtk;
                    mListEquipmentData[i].AppHP = datas.AppHP;
                    mListEquipmentData[i].AppDef = datas.AppDef;
                    mListEquipmentData[i].AppMagDef = datas.AppMagDef;
                    if (mListEquipmentData[i].Place == 1)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText2") + "+" + mListEquipmentData[i].MagDef + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                    }
                    else if (mListEquipmentData[i].Place == 2)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                    }
                    else if (mListEquipmentData[i].Place == 3)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText1") + "+" + mListEquipmentData[i].Atk;
                    }
                    else if (mListEquipmentData[i].Place == 4)
                    {
                        mListEquipmentData[i].Depict = PLocalization.Localize("UIEquipmentPropertyText3") + "+" + mListEquipmentData[i].Def + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + mListEquipmentData[i].HP;
                    }
                    else
                    {
                        mListEquipmentData[i].Depict = null;
                        Debug.LogError("装备类型错误 ，id=" + mListEquipmentData[i].EquipID);
                    }
                    break;
                }
            }

            // The caller's callback is posted before the panel and level notifications, the
            // reverse of the strengthen handlers.
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentSuccinctUseFunction, resultData);
            NotificationCenter.DefaultCenter().PostNotification(this, "InitHRPanelPropsEquipmentDatas");
            NotificationCenter.DefaultCenter().PostNotification(this, "ChangeEquipLevel");
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentSuccinctUseFunction, resultData);
        }

        HRLogicRole.GetInstance().RefreshMainRoleFight();
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    public void SendEquipmentSuccinctUseNo(int id, string returnFunction)
    {
        int ids = 0;
        for (int i = 0; i < mListEquipmentData.Count; i++)
        {
            if (id == mListEquipmentData[i].EquipID)
            {
                ids = id;
            }
        }
        if (ids == 0)
        {
            Debug.LogError("该装备已经不存在了");
            return;
        }
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnEquipmentSuccinctId = id;
        mReturnEquipmentSuccinctUseNoFunction = returnFunction;

        Dictionary<string, string> pData = new Dictionary<string, string>();
        // Cancelling sends only the EquipID as "a", with no role id.
        pData.Add("a", id.ToString());

        string sendData = PublicFunction.TransToJson(pData);
        MessageData msgdata = new MessageData(SERVERMESSAGE.G_EQUIPMENT_WASH_CANCEL, "ProcessEquipmentSuccinctUseNo", sendData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msgdata);
    }

    private void ProcessEquipmentSuccinctUseNo(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            for (int i = 0; i < mListEquipmentData.Count; i++)
            {
                if (mListEquipmentData[i].EquipID == mReturnEquipmentSuccinctId)
                {
                    // Discards the pending amounts. Stats need no rebuild because they depend only
                    // on the applied amounts.
                    mListEquipmentData[i].SuccinctType = 0;
                    mListEquipmentData[i].SuccinctDatas.HPLimitAdd = 0;
                    mListEquipmentData[i].SuccinctDatas.AtkLimitAdd = 0;

                    mListEquipmentData[i].SuccinctDatas.DefLimitAdd = 0;
                    mListEquipmentData[i].SuccinctDatas.MagDefLimitAdd = 0;
                    mListEquipmentData[i].SuccinctDatas.FinDMGLimitAdd = 0;
                    mListEquipmentData[i].SuccinctDatas.FinReDMGLimitAdd = 0;
                    break;
                }
            }

            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentSuccinctUseNoFunction, resultData);
            NotificationCenter.DefaultCenter().PostNotification(this, "InitHRPanelPropsEquipmentDatas");
            NotificationCenter.DefaultCenter().PostNotification(this, "ChangeEquipLevel");
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnEquipmentSuccinctUseNoFunction, resultData);
        }

        // Unlike accept, cancel does not refresh the role's fight value, since no stat changed.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    /// <summary>
    /// Server push for one newly obtained equipment item. It is appended without checking whether
    /// the EquipID already exists in the list.
    /// </summary>
    private void ProcessGetEquipmentListDataBackPush(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> Data = PublicFunction.DecodeJson(resultData.JsonData);


            EquipmentData datas = new EquipmentData();
            datas.EquipID = PublicFunction.GetIntFromDic(Data, "a");

            datas.EquipMainId = PublicFunction.GetIntFromDic(Data, "b");

            // Push keys are "a" EquipID, "b" main id, "c" Place and "f" SuitId. A new item starts
            // at level 0, with no location, no accumulated value and no pending refine.
            datas.Place = PublicFunction.GetIntFromDic(Data, "c");
            datas.SuccinctType = 0;
            datas.SuitId = PublicFunction.GetIntFromDic(Data, "f");
            if (DebugLogSwitch)
            {
                Debug.Log("收到装备主推 id = " + datas.EquipID);
            }
            EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(datas.EquipMainId);

            datas.GoodsLv = 0;
            datas.EquipmentID = 0;
            datas.Equipment = string.Empty;
            datas.AllVaule = 0;
            if (data != null)
            {
                datas.Quality = data.Quality;
                datas.EquipSTARlEVEL = data.EquipSTARlEVEL;
            }
            else
            {
                // An unknown main id returns early, so nothing is added and the fight value is not
                // refreshed.
                Debug.LogWarning(" datas is null, can not found id :" + datas.EquipMainId);
                return;
            }

            datas.EquipName = data.EquipName;
            datas.GoodsNum = 1;
            datas.Vaule = data.Vaule;
            datas.Suit = data.Suit;
            EquipmentSuccinctData datasdata = new EquipmentSuccinctData();
            // The refine entry is looked up at level 0 with the same one-star-lower rule; without
            // an entry, all refine amounts are 0.
            if (datas.EquipMainId == 12015)
            {
                datasdata = HRXmlEquipment.GetInstance().GetEquipmentSuccinctDataforID(datas.EquipSTARlEVEL - 1, datas.Place, datas.GoodsLv);
            }
            else
            {
                datasdata = HRXmlEquipment.GetInstance().GetEquipmentSuccinctDataforID(datas.EquipSTARlEVEL, datas.Place, datas.GoodsLv);
            }
            if (datasdata == null)
            {
                datasdata = new EquipmentSuccinctData();
                datasdata.SuccinctPlace = datas.Place;
                datasdata.StarLevel = data.EquipSTARlEVEL;
                datasdata.HPLimitNow = 0;
                datasdata.AtkLimitNow = 0;
                datasdata.DefLimitNow = 0;
                datasdata.MagDefLimitNow = 0;
                datasdata.FinDMGLimitNow = 0;
                datasdata.FinReDMGLimitNow = 0;
                datasdata.HPLimitAdd = 0;
                datasdata.AtkLimitAdd = 0;
                datasdata.DefLimitAdd = 0;
                datasdata.MagDefLimitAdd = 0;
                datasdata.FinDMGLimitAdd = 0;
                datasdata.FinReDMGLimitAdd = 0;
            }
            datas.SuccinctDatas = datasdata;

            // With level 0 the growth term is 0, so each stat is the base value plus the refine
            // entry's applied amount.
            datas.Atk = data.Atk + (int)(data.AppAtk * datas.GoodsLv) + datas.SuccinctDatas.AtkLimitNow;

            datas.HP = data.HP + (int)(data.AppHP * datas.GoodsLv) + datas.SuccinctDatas.HPLimitNow;

            datas.Def = data.Def + (int)(data.AppDef * datas.GoodsLv) + datas.SuccinctDatas.DefLimitNow;

            datas.MagDef = data.MagDef + (int)(data.AppMagDef * datas.GoodsLv) + datas.SuccinctDatas.MagDefLimitNow;

            datas.AppAtk = data.AppAtk;
            datas.AppHP = data.AppHP;
            datas.AppDef = data.AppDef;
            datas.AppMagDef = data.AppMagDef;
            if (datas.Place == 1)
            {
                datas.Depict = PLocalization.Localize("UIEquipmentPropertyText2") + "+" + datas.MagDef + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + datas.HP;
            }
            else if (datas.Place == 2)
            {
                datas.Depict = PLocalization.Localize("UIEquipmentPropertyText4") + "+" + datas.HP;
            }
            else if (datas.Place == 3)
            {
                datas.Depict = PLocalization.Localize("UIEquipmentPropertyText1") + "+" + datas.Atk;
            }
            else if (datas.Place == 4)
            {
                datas.Depict = PLocalization.Localize("UIEquipmentPropertyText3") + "+" + datas.Def + "   " + PLocalization.Localize("UIEquipmentPropertyText4") + "+" + datas.HP;
            }
            else
            {
                datas.Depict = null;
                Debug.LogError("装备类型错误 ，id=" + datas.EquipID);
            }

            datas.EquipQuaLevel = data.EquipQuaLevel;
            // Unlike the paged load, an unknown Place is still added here, with a null
            // description.
            mListEquipmentData.Add(datas);

            // Each push adds one to the new-item counter. The warehouse badge notification is
            // posted only while GetCombatType reports false.
            mMainUIEquipmentNewNum++;
            MAINUISUPERSCRIPT type = MAINUISUPERSCRIPT.WAREHOUSE;
            if (!HRLogicBag.GetHRLogicBag().GetCombatType())
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", type);
            }
        }
        // Runs for any push that gets past the early return, including one whose Result is
        // non-zero.
        HRLogicRole.GetInstance().RefreshMainRoleFight();
    }

    /// <summary>
    /// Server push carrying fragment counts, keyed by integer in the JSON.
    /// </summary>
    private void ProcessGetEquipmentChipListDataBackPush(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> Data = new Dictionary<int, Dictionary<string, string>>();
            PublicFunction.DecodeJson(resultData.JsonData, out Data);

            foreach (Dictionary<string, string> serverdata in Data.Values)
            {
                EquipmentData datas = new EquipmentData();
                datas.EquipID = PublicFunction.GetIntFromDic(serverdata, "a");
                datas.EquipMainId = PublicFunction.GetIntFromDic(serverdata, "b");
                datas.GoodsNum = PublicFunction.GetIntFromDic(serverdata, "c");
                if (DebugLogSwitch)
                {
                    Debug.Log("收到装备碎片主推 id = " + datas.EquipID);
                }
                PropsData data = HRXmlProps.GetInstance().GetPropsDataForID(datas.EquipMainId);


                datas.Place = 5;
                datas.Equipment = string.Empty;
                if (data != null)
                {
                    datas.EquipSTARlEVEL = data.Quality;
                    datas.GoodsLv = 1;
                    datas.AllVaule = 0;
                    datas.EquipName = data.Name;
                    datas.Vaule = data.value;
                    datas.Suit = 0;
                    datas.Depict = data.Depict;
                    datas.EquipQuaLevel = data.EquipQuaLevel;
                }
                else
                {
                    if (DebugLogSwitch)
                    {
                        Debug.LogError("关键字不存在！id = " + datas.EquipID);
                    }
                }
                // An existing EquipID only has its count replaced by the pushed count; an unknown
                // one is appended as a new Place 5 entry. This push is how a combination's
                // fragment count drops before the combination reply arrives.
                bool bol = true;
                for (int i = 0; i < mListEquipmentData.Count; i++)
                {
                    if (mListEquipmentData[i].EquipID == datas.EquipID)
                    {
                        mListEquipmentData[i].GoodsNum = datas.GoodsNum;
                        bol = false;
                        break;
                    }
                }
                if (bol)
                {
                    mListEquipmentData.Add(datas);
                }


            }

        }

    }

    /// <summary>
    /// Fills a card from the static table by main id. The grade sprite name is a fixed prefix
    /// followed by Place, and the star sprite is 32 wide and 30 high per star, so 3 stars gives
    /// 32×90. Each null widget is logged and skipped.
    /// </summary>
    public void SetEquipmentDataCardDatas(UILabel Name, UISprite Gread, UISprite Star, int Id)
    {
        EquipmentData datas = HRXmlEquipment.GetInstance().GetEquipmentDataforID(Id);
        if (datas != null)
        {
            if (Name != null)
            {
                Name.text = datas.EquipName;
            }
            else
            {
                Debug.LogError("Name==null");
            }

            if (Gread != null)
            {
                HRSceneManager.GetInstance().SetUISpriteName(Gread, "text_101_1" + datas.Place);
            }
            else
            {
                Debug.LogError("Gread==null");
            }

            if (Star != null)
            {
                Star.SetDimensions(32, 30 * datas.EquipSTARlEVEL);
            }
            else
            {
                Debug.LogError("Star==null");
            }
        }
        else
        {
            Debug.LogError("装备列表中未找到id = " + Id);
        }
    }

    public string GetSuitTbFromXML(int id)
    {
        string str = string.Empty;
        // Looks up the owned item by EquipID. An item not placed at any location returns only its
        // own main id as text, and a missing item returns an empty string.
        EquipmentData data = GetListEquipmentData(id);
        if (data != null)
        {
            if (data.EquipmentID == 0)
            {
                str = data.EquipMainId.ToString();
                return str;
            }
            // Collects the main ids of every item at the same location that is one of the suit's
            // four members, joined with "_", for example "1201_1202".
            int SuitId = HRXmlEquipment.GetInstance().GetSuitIDForID(data.EquipMainId);
            SuitEquipment mSuitEquipmentData = HRXmlEquipment.GetInstance().GetSuitEquipmentData(SuitId);
            for (int i = 0; i < mListEquipmentData.Count; i++)
            {
                if (mListEquipmentData[i].EquipmentID == data.EquipmentID)
                {
                    if (mListEquipmentData[i].EquipMainId == mSuitEquipmentData.ID1 || mListEquipmentData[i].EquipMainId == mSuitEquipmentData.ID2
                        || mListEquipmentData[i].EquipMainId == mSuitEquipmentData.ID3 || mListEquipmentData[i].EquipMainId == mSuitEquipmentData.ID4)
                    {
                        if (str == string.Empty)
                        {
                            str = mListEquipmentData[i].EquipMainId.ToString();
                        }
                        else
                        {
                            str = str + "_" + mListEquipmentData[i].EquipMainId.ToString();
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogError("背包里不包含这个唯一id=" + id);
        }

        return str;
    }

    public List<EquipmentData> GetAllListEquipmentData()
    {
        // Shallow copy: adding or removing entries does not affect the stored list, but the
        // entries are the same objects.
        return new List<EquipmentData>(mListEquipmentData);
    }

    public void DestroyListEquipmentData(EquipmentData data)
    {
        // Removes by reference, so it only works with an object taken from this list, for example
        // through the copies returned here.
        mListEquipmentData.Remove(data);
    }

    /// <summary>
    /// Returns every entry whose location id equals the argument, including equipment and fragments
    /// alike.
    /// </summary>
    public List<EquipmentData> GetEquipmentDatasByOnlyIdWithWearList(int id)
    {
        List<EquipmentData> datas = new List<EquipmentData>();
        for (int i = 0; i < mListEquipmentData.Count; i++)
        {
            if(mListEquipmentData[i].EquipmentID == id)
            {
                datas.Add(mListEquipmentData[i]);
            }
        }
        return new List<EquipmentData>(datas);
    }

    public void SetEquipmentUseByIDAndLocation(int id, int location, string name)
    {
        // Places the item at a location and takes any other item with the same Place off that
        // location, so putting a place-3 item at location 2 clears the place-3 item previously
        // there. Location 0 only takes this item off, without clearing others.
        EquipmentData datas = GetListEquipmentData(id);
        for (int i = 0; i < mListEquipmentData.Count; i++)
        {
            if (mListEquipmentData[i].EquipID == id)
            {
                mListEquipmentData[i].EquipmentID = location;
                mListEquipmentData[i].Equipment = name;
            }
            else if (mListEquipmentData[i].EquipID != id && mListEquipmentData[i].EquipmentID == location && mListEquipmentData[i].Place == datas.Place && location != 0)
            {
                mListEquipmentData[i].EquipmentID = 0;
                mListEquipmentData[i].Equipment = string.Empty;
            }

        }
    }

    /// <summary>
    /// Sets the sale-selection flag on every entry with this EquipID.
    /// </summary>
    public void ChangeMainEquipmentId(bool bol, int id)
    {
        for (int i = 0; i < mListEquipmentData.Count; i++)
        {
            if (mListEquipmentData[i].EquipID == id)
            {
                mListEquipmentData[i].SellChoose = bol;
            }
        }
    }

    /// <summary>
    /// Looks up by EquipID despite the parameter name, returning the first match or null.
    /// </summary>
    public EquipmentData GetListEquipmentData(int Place)
    {
        EquipmentData datas = new EquipmentData();
        for (int i = 0; i < mListEquipmentData.Count; i++)
        {
            if (mListEquipmentData[i].EquipID == Place)
            {
                datas = mListEquipmentData[i];
                return datas;
            }
        }

        return null;
    }

    /// <summary>
    /// Place 1 lists equipment (every Place except 5), and Place 2 lists fragments; any other value
    /// returns an empty list. With isSell 1 all matches are returned; otherwise equipment is
    /// limited to unplaced items of at most 3 stars, and fragments to unplaced ones.
    /// </summary>
    public List<EquipmentData> GetListEquipmentData(int Place, int isSell)
    {
        List<EquipmentData> datas = new List<EquipmentData>();

        if (Place == 1)
        {
            if (isSell == 1)
            {
                for (int i = 0; i < mListEquipmentData.Count; i++)
                {
                    if (mListEquipmentData[i].Place != 5)
                    {
                        datas.Add(mListEquipmentData[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < mListEquipmentData.Count; i++)
                {
                    if (mListEquipmentData[i].Place != 5 && mListEquipmentData[i].EquipSTARlEVEL <= 3 && mListEquipmentData[i].EquipmentID == 0)
                    {
                        datas.Add(mListEquipmentData[i]);
                    }
                }
            }
        }
        else if (Place == 2)
        {
            if (isSell == 1)
            {
                for (int i = 0; i < mListEquipmentData.Count; i++)
                {
                    if (mListEquipmentData[i].Place == 5)
                    {
                        datas.Add(mListEquipmentData[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < mListEquipmentData.Count; i++)
                {
                    if (mListEquipmentData[i].Place == 5 && mListEquipmentData[i].EquipmentID == 0)
                    {
                        datas.Add(mListEquipmentData[i]);
                    }
                }
            }
        }

        // Sorted with CompareList, then returned as a new list so callers cannot reorder the
        // stored one.
        datas.Sort(CompareList);

        return new List<EquipmentData>(datas);
    }

    /// <summary>
    /// Orders entries so that fragments ready for combination come first. Ties are broken by placed
    /// before unplaced, then by higher stars, larger count, higher level, higher EquipQuaLevel and
    /// higher Place, and finally by ascending main id.
    /// </summary>
    private int CompareList(EquipmentData a, EquipmentData b)
    {
        int aequip;
        int bequip;
        aequip = a.EquipmentID;
        bequip = b.EquipmentID;
        if (aequip >= 1)
        {
            aequip = 1;
        }
        if (bequip >= 1)
        {
            bequip = 1;
        }
        int str = 0;
        int bstr = 0;
        // Readiness score: 4 stars with at least 10 pieces scores 999, 3 stars with at least 5
        // scores 888, anything else 0. A 4-star stack of 12 therefore sorts ahead of a 3-star
        // stack of 6, which sorts ahead of all unready entries.
        if (a.EquipSTARlEVEL == 4 && a.GoodsNum >= 10)
        {
            str = 999;
        }
        else if (a.EquipSTARlEVEL == 3 && a.GoodsNum >= 5)
        {
            str = 888;
        }
        if (b.EquipSTARlEVEL == 4 && b.GoodsNum >= 10)
        {
            bstr = 999;
        }
        else if (b.EquipSTARlEVEL == 3 && b.GoodsNum >= 5)
        {
            bstr = 888;
        }
        // b is compared with a at each level, which gives descending order for that key.
        if (bstr.CompareTo(str) == 0)
        {
            if (bequip.CompareTo(aequip) == 0)
            {
                if (b.EquipSTARlEVEL.CompareTo(a.EquipSTARlEVEL) == 0)
                {
                    if (b.GoodsNum.CompareTo(a.GoodsNum) == 0)
                    {
                        if (b.GoodsLv.CompareTo(a.GoodsLv) == 0)
                        {
                            if (b.EquipQuaLevel.CompareTo(a.EquipQuaLevel) == 0)
                            {
                                if (b.Place.CompareTo(a.Place) == 0)
                                {
                                    return a.EquipMainId.CompareTo(b.EquipMainId);
                                }
                                return b.Place.CompareTo(a.Place);
                            }
                            return b.EquipQuaLevel.CompareTo(a.EquipQuaLevel);
                        }
                        return b.GoodsLv.CompareTo(a.GoodsLv);
                    }
                    return b.GoodsNum.CompareTo(a.GoodsNum);
                }
                return b.EquipSTARlEVEL.CompareTo(a.EquipSTARlEVEL);
            }
            return bequip.CompareTo(aequip);
        }
        else
        {
            return bstr.CompareTo(str);
        }
    }

    /// <summary>
    /// 取得装备状态
    /// </summary>
    /// <returns></returns>
    public bool GetEquipmentType()
    {
        return mEquipmentType;
    }

    /// <summary>
    /// 设置装备状态
    /// </summary>
    public void SetEquipmentType(bool bol)
    {
        // Setting the bool state also calls SetChangeType(false) on the military general logic.
        mEquipmentType = bol;
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeType(false);
    }

    /// <summary>
    /// 取得装备状态
    /// </summary>
    /// <returns></returns>
    public int GetEquipmentType1()
    {
        return mEquipmentType1;
    }

    /// <summary>
    /// 设置装备状态
    /// </summary>
    public void SetEquipmentType1(int bol)
    {
        // Writes the static shared state, 1 or 2 as the scene openers use it, and also calls
        // SetChangeType(false).
        mEquipmentType1 = bol; 
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeType(false);
    }

    public int GetMainEquipmentId()
    {
        return mMainEquipmentId;
    }

    public void SetMainEquipmentId(int bol)
    {
        mMainEquipmentId = bol;
    }

    public int GetMainSuccinctId()
    {
        return mMainSuccinctId;
    }

    public void SetMainSuccinctId(int bol)
    {
        mMainSuccinctId = bol;
    }

    public int GetEquipmentGoodsCapacityMaxNum()
    {
        return mEquipmentGoodsCapacityMaxNum;
    }

    public int GetEquipmentTreasureCapacityMaxNum()
    {
        return mEquipmentTreasureCapacityMaxNum;
    }

    public int GetPurificationStoneNum()
    {
        int num = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20013);

        return num;
    }

    public bool GetEquipmentTypesSignExceedsCaps(int type)
    {
        int num = 0;
        int numMax = 0;

        // Type 1 counts unplaced equipment against the equipment capacity, and type 2 counts every
        // fragment against the fragment capacity. Any other type leaves both values at 0, so 0 >=
        // 0 and the result is true.
        if (type == 1) //equipment
        {
            List<EquipmentData> datas = GetListEquipmentData(1, 1);
            List<EquipmentData> groceryList = new List<EquipmentData>();
            for(int i = 0;i < datas.Count; i++)
            {
                if(datas[i].EquipmentID == 0)
                {
                    groceryList.Add(datas[i]);
                }
            }
            num = groceryList.Count;
            numMax = mEquipmentTreasureCapacityMaxNum;
        }
        else if (type == 2)  //equipment chip
        {
            num = GetListEquipmentData(2, 1).Count;
            numMax = mEquipmentGoodsCapacityMaxNum;
        }
        else
        {
            if (DebugLogSwitch)
            {
                Debug.LogError("装备类型错误");
            }
        }

        // Reaching capacity exactly already counts as full: 30 unplaced items with a capacity of
        // 30 returns true.
        if (num >= numMax)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 得到背包上新获得的物品提示的数量
    /// </summary>
    /// <returns></returns>
    public int GetMainUIEquipmentNewNum()
    {
        return mMainUIEquipmentNewNum;
    }

    /// <summary>
    /// 重置背包上新获得的物品提示的数量
    /// </summary>
    public void SetMainUIEquipmentNewNum(int num)
    {
        mMainUIEquipmentNewNum = num;
    }

    public void setMoveViewFirst(float first)
    {
        MoveViewFirst = first;
    }

    public float getMoveViewFirst()
    {
        return MoveViewFirst;
    }

    public void setIsMoveFirst(bool ismovefirst)
    {
        isMoveFirst = ismovefirst;
    }

    public bool getIsMoveFirst()
    {
        return isMoveFirst;
    }

    public int getRootNum()
    {
        return rootNum;
    }

    public void setRootNum(int state)
    {
        rootNum = state;
    }

    /// <summary>
    /// True when some unplaced equipment item with the same Place has a higher EquipQuaLevel than
    /// the given item.
    /// </summary>
    public bool IsHaveHigherEquipment(EquipmentData data)
    {
        List<EquipmentData> datas = GetListEquipmentData(1, 1);
        bool bol = false;
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].EquipmentID <= 0)
            {
                if (datas[i].Place == data.Place && datas[i].EquipQuaLevel > data.EquipQuaLevel)
                {
                    bol = true;
                    break;
                }
            }
        }
        return bol;
    }

    /// <summary>
    /// Counts fragment entries ready for combination, using the same thresholds as the readiness
    /// score in CompareList.
    /// </summary>
    public int DetermineWhetherTheEquipmentCanBeSynthesized()
    {
        int num = 0;
        for(int i = 0;i < mListEquipmentData.Count; i++)
        {
            if(mListEquipmentData[i].Place == 5)
            {
                if(mListEquipmentData[i].EquipSTARlEVEL == 4)
                {
                    if(mListEquipmentData[i].GoodsNum >= 10)
                    {
                        num++;
                    }
                }
                else if(mListEquipmentData[i].EquipSTARlEVEL == 3)
                {
                    if (mListEquipmentData[i].GoodsNum >= 5)
                    {
                        num++;
                    }
                }
            }
        }

        return num;
    }

    private void ShowSceneToHRSceneEquipmentAutomatic()
    {
        // Opens the equipment scene without touching mEquipmentType1, so it shows whichever mode
        // was set last.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    private void ShowSceneToHRSceneEquipment()
    {
        // Each opener sets the static mode first (1 for equipment and sale, 2 for fragments) so
        // the scene reads it when it opens.
        GetHRLogicEquipment().SetEquipmentType1(1);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    private void ShowSceneToHRSceneEquipmentChip()
    {
        GetHRLogicEquipment().SetEquipmentType1(2);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    private void ShowSceneToHRSceneEquipmentSell()
    {
        GetHRLogicEquipment().SetEquipmentType1(1);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipmentSell), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    private void ShowSceneToHRSceneEquipmentExtended()
    {
        string text = null;
        // Price of the next equipment expansion: ((capacity − 30) / 5) × 25 + 25, using integer
        // division. A capacity of 40 gives 75, and so does 42.
        int i = mEquipmentTreasureCapacityMaxNum - 30;
        i /= 5;
        i = i * 25 + 25; //UIEquipmentLabelMoreBig1
        text = PLocalization.Localize("UIEquipmentLabelMoreBig1").Replace("{0}", i.ToString());
        HRSceneManager.GetInstance().ShowScenePromptText(text, "SendEquipmentExpansionBigDataToLogic", string.Empty, string.Empty);
    }

    private void ShowSceneToHRSceneEquipmentChipExtended()
    {
        string text = null;
        // Fragment price uses a base of 50 instead of 30. A capacity of 50 gives 25, and each
        // successful expansion adds 5 slots, which adds 25 to the price.
        int i = mEquipmentGoodsCapacityMaxNum - 50;
        i /= 5;
        i = i * 25 + 25;
        text = PLocalization.Localize("UIEquipmentLabelMoreBig2").Replace("{0}", i.ToString()); //UIEquipmentLabelMoreBig2
        HRSceneManager.GetInstance().ShowScenePromptText(text, "SendEquipmentExpansionFragmentBigDataToLogic", string.Empty, string.Empty);
    }

    private void SendEquipmentExpansionBigDataToLogic(Notification ev)
    {
        // Recomputes the same price after confirmation and sends the expansion only if the role
        // has enough gold; the result then goes to InitEquipmentCarryNumberData.
        int i = mEquipmentTreasureCapacityMaxNum - 30;
        i /= 5;
        i = i * 25 + 25;
        if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(i))
        {
            GetHRLogicEquipment().SendEquipmentExpansion("InitEquipmentCarryNumberData");
        }
    }

    private void SendEquipmentExpansionFragmentBigDataToLogic(Notification ev)
    {
        // Same check-then-send for fragment capacity, using the fragment price formula.
        int i = mEquipmentGoodsCapacityMaxNum - 50;
        i /= 5;
        i = i * 25 + 25;

        if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(i))
        {
            GetHRLogicEquipment().SendEquipmentExpansionFragment("InitEquipmentCarryNumberData");
        }
    }
}
