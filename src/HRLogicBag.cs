/*
 * Keeps the client's copy of the player's props bag and treasure bag. It loads both from the
 * server page by page and applies the results of use, sell, expand, refine and strengthen requests
 * to them. Each public Send method stores the caller's notification name in a field and posts a
 * MessageData to "SendPhpMessage"; the matching Process handler, registered by name in
 * RegisterMessage, updates mListBagData or mListBag2Data and then posts the stored name back. A
 * full load runs in two steps: a count request fills the total, page size and capacity, then data
 * requests repeat until the loaded plus skipped entries reach the total. Server pushes for props
 * and treasures merge into the same lists and bump a badge counter, and a set of getters hands the
 * bag scenes filtered, sorted copies.
 */
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

/// <summary>
    /// <para> 游戏逻辑类.</para>
    /// </summary>
public class HRLogicBag : GTLogic
{
    /// <summary>
    /// Cached instance behind GetHRLogicBag; it stays null until the first call creates it through
    /// InstanceLogic, and every later call returns the same object.
    /// </summary>
    protected static HRLogicBag mHRLogicBag = null;

    /// <summary>
    /// Caller's notification name for a full props load, posted once paging ends or fails. Each
    /// return field here holds a single name, so a second request of the same kind sent before the
    /// reply arrives replaces the first caller's name and only the later caller is told.
    /// </summary>
    private string mReturnGetBagPropsListAllDataFunction = null;          //返回方法

    /// <summary>
    /// Name the count reply is forwarded to; SendGetBagPropsListNum is only called from
    /// SendGetBagPropsListAllData, so during a load this is ProcessGetBagPropsListGetNumBack.
    /// </summary>
    private string mReturnGetBagPropsListNumFunction = null;              //返回方法

    /// <summary>
    /// Total props entries, from field "a" of the count reply; paging stops once loaded plus
    /// skipped entries reach it.
    /// </summary>
    private int mBagPropsListAllNum = 0;                                  //总数量

    /// <summary>
    /// Page size, from field "b" of the count reply; sent as field "b" of every page request and
    /// used to step the next start index.
    /// </summary>
    private int mBagPropsListRequestNum = 0;                              //每次加载数量

    /// <summary>
    /// Entries from page replies whose GoodsId has no props config. They are left out of
    /// mListBagData but still counted, so the next page starts after them. Reset to 0 when a new
    /// full load begins.
    /// </summary>
    private int mBagPropsListSkipNum = 0;                                 //跳过数量

    /// <summary>
    /// Name each page reply is forwarded to; during a full load it is
    /// ProcessGetBagPropsListGetDataBack, so every page reply decides whether to ask for the next.
    /// </summary>
    private string mReturnGetBagPropsListDataFunction = null;             //返回方法



    /// <summary>
    /// Caller's name for a full treasure load; plays the same role as the props field above, with
    /// results tagged G_TREASURE_BAG_INIT.
    /// </summary>
    private string mReturnGetBagTreasureListAllDataFunction = null;       //返回方法

    /// <summary>
    /// Name the treasure count reply is forwarded to during a full treasure load.
    /// </summary>
    private string mReturnGetBagTreasureListNumFunction = null;           //返回方法

    /// <summary>
    /// Total treasure entries, from field "a" of the treasure count reply.
    /// </summary>
    private int mBagTreasureListAllNum = 0;                               //总数量

    /// <summary>
    /// Treasure page size, from field "b" of the treasure count reply.
    /// </summary>
    private int mBagTreasureListRequestNum = 0;                           //每次加载数量

    /// <summary>
    /// Treasure entries dropped for unknown config ids during the current load; counted so paging
    /// does not stall on them.
    /// </summary>
    private int mBagTreasureListSkipNum = 0;                              //跳过数量

    /// <summary>
    /// Name each treasure page reply is forwarded to.
    /// </summary>
    private string mReturnGetBagTreasureListDataFunction = null;          //返回方法



    /// <summary>
    /// Config id (GoodsId) of the stack being used, read in SendBagUseGoods before the request is
    /// sent; the use handlers pick an extra warning text from it.
    /// </summary>
    private int mReturnBagGoodsShowId = 0;                                //返回物品用的器件id

    /// <summary>
    /// Unique Id of the stack being used; the use handlers find the stack to decrement by this
    /// value.
    /// </summary>
    private int mReturnBagGoodsId = 0;                                    //返回物品id

    /// <summary>
    /// Amount taken off the used stack, and off its paired stack, when the use reply succeeds; the
    /// single-use overload sets it to 1.
    /// </summary>
    private int mReturnBagGoodsNum = 0;                                   //返回物品数量

    /// <summary>
    /// Caller's name for the use reply; it is skipped in favour of RegisterDoInitPropsList when the
    /// handler decides the bag must be reloaded.
    /// </summary>
    private string mReturnBagUseGoodsFunction = null;                     //返回方法

    /// <summary>
    /// Caller's name for the props sell reply, posted without data whatever the Result.
    /// </summary>
    private string mReturnBagSellGoodsFunction = null;                    //返回方法

    /// <summary>
    /// Copy of the list passed to SendBagSellGoods; its unique Ids choose which props stacks are
    /// removed when the sale succeeds.
    /// </summary>
    private List<PublicClass.MainSellData> mReturnBagSellGoodsList = new List<PublicClass.MainSellData>();

    /// <summary>
    /// Caller's name for the treasure sell reply.
    /// </summary>
    private string mReturnBag2SellGoodsFunction = null;                   //返回方法

    /// <summary>
    /// Holds the caller's own list object from SendBag2SellGoods, so changes the caller makes
    /// before the reply alter which treasures get removed.
    /// </summary>
    private List<PublicClass.MainSellData> mReturnBag2SellGoodsList = new List<PublicClass.MainSellData>();

    /// <summary>
    /// Caller's name for the props expansion reply; receives the ResultData on success and failure
    /// alike.
    /// </summary>
    private string mReturnBagExpansionFunction = null;                    //返回方法 

    /// <summary>
    /// Caller's name for the treasure expansion reply.
    /// </summary>
    private string mReturnBagExpansionFragmentFunction = null;            //返回方法

    /// <summary>
    /// Caller's name for the refine reply; ChangeEquipLevel is posted right after it in both
    /// outcomes.
    /// </summary>
    private string mReturnBagTreasureAdvancedFunction = null;             //返回方法

    /// <summary>
    /// Caller's name for the strengthen reply.
    /// </summary>
    private string mReturnBagTreasureStrengthenWithUpLvFunction = null;   //返回方法

    /// <summary>
    /// Static, so it is shared by every caller in the process; read and written through GetBagType
    /// and SetBagType.
    /// </summary>
    public static bool mBagType = false;                                  //背包类型标记

    /// <summary>
    /// While true, pushes still update the lists and the badge counter but do not post the
    /// superscript refresh; SetCombatType(false) posts the refreshes.
    /// </summary>
    protected bool mCombatType = false;                                   //战斗类型标记

    /// <summary>
    /// Unique Id of the treasure being strengthened. SendBagTreasureStrengthenWithUpLv sends it as
    /// field "a", its reply rebuilds this treasure's level and text, and
    /// GetListBagDataStrengthenData filters candidates against it.
    /// </summary>
    public static int mMainBagStrengthenId = 0;                           //主界面背包物品装备强化

    /// <summary>
    /// Unique Id of the treasure being refined; SendBagTreasureAdvanced sends it and its reply
    /// raises that treasure's DiamondsLv by one.
    /// </summary>
    public static int mMainBagRefiningId = 0;                             //主界面背包物品装备精炼

    /// <summary>
    /// Static id kept for the bag scenes; only stored and returned here.
    /// </summary>
    public static int mMainWayToGetId = 0;                                //主界面背包物品图标路径id

    /// <summary>
    /// Static id kept for the bag scenes; only stored and returned through GetMainUseId and
    /// SetMainUseId.
    /// </summary>
    public static int mMainUseId = 0;

    /// <summary>
    /// Static int starting at 1; ShowSceneToHRSceneBag resets it to 1 before opening the bag scene.
    /// </summary>
    public static int mBagType1 = 1;

    /// <summary>
    /// Props stacks loaded from the G_PROPS_INIT pages and kept in step with pushes, uses and
    /// sales. Several stacks may share a GoodsId, each with its own unique Id, and a stack can stay
    /// in the list at 0 units after use.
    /// </summary>
    protected List<PublicClass.BagData> mListBagData = new List<PublicClass.BagData>();//物品数据

    /// <summary>
    /// Treasures, one entry per unique Id, each with GoodsNum 1 and a GoodsType of 3 or 4 taken
    /// from the slot code in the reply.
    /// </summary>
    protected List<PublicClass.BagData> mListBag2Data = new List<PublicClass.BagData>(); //装备数据

    /// <summary>
    /// Items granted by the last successful use reply; cleared at the start of each one and handed
    /// out as a copy by GetListBagDataAfterUse.
    /// </summary>
    protected List<PublicClass.BagData> mListBagDataAfterUse = new List<PublicClass.BagData>();//使用后物品数据

    /// <summary>
    /// Props capacity. Starts at 30, is replaced by field "c" of the count reply, rises by 5 per
    /// expansion and is set to 0 by OnClearData. Its distance from 30 also sets the expansion
    /// price.
    /// </summary>
    protected int mBagGoodsCapacityMaxNum = 30;       //物品最大容量

    /// <summary>
    /// Treasure capacity. Starts at 45, is replaced by field "c" of the treasure count reply and
    /// rises by 5 per expansion; its expansion price is still measured from 30.
    /// </summary>
    protected int mBagTreasureCapacityMaxNum = 45;  //物品最大容量

    /// <summary>
    /// Raised once per pushed props or treasure entry that has config; GetMainUIBagNewNum reports
    /// it minus one.
    /// </summary>
    private int mMainUIBagNewNum = 0;                                          //背包界面角标数量

    /// <summary>
    /// Reward list shown by HRSceneBagTips; replaced by the list passed to
    /// ShowSceneToHRSceneBagTips.
    /// </summary>
    private List<PublicClass.PublicRewardData> mListPublicRewardData = new List<PublicClass.PublicRewardData>();  //发奖信息
    
    /// <summary>
    /// Type value stored by ShowSceneToHRSceneBagTipsGoods and returned by GetPublicRewardDataType.
    /// </summary>
    private int mPublicRewardDataType = 0;                                     //发奖信息类型标记

    /// <summary>
    /// Registers every handler at construction, so the instance that GetHRLogicBag creates receives
    /// replies and pushes with no separate setup call.
    /// </summary>
    public HRLogicBag()
    {
        RegisterMessage();
    }

    /// <summary>
    /// Lazily creates the shared instance on first use and returns the cached one afterwards; all
    /// other classes reach the bag through this.
    /// </summary>
    public static HRLogicBag GetHRLogicBag()
    {
        if (mHRLogicBag == null)
        {
            mHRLogicBag = InstanceLogic<HRLogicBag>();
        }
        return mHRLogicBag;
    }

    /// <summary>
    /// Drops all cached bag state after the base class clears its own. Both capacities go to 0
    /// rather than back to 30 and 45, so until the next count replies arrive
    /// GetBagTypesSignExceedsCaps compares against 0 and the expansion price formula gives (0 - 30)
    /// / 5 * 25 + 25 = -125.
    /// </summary>
    protected override void OnClearData()
    {
        base.OnClearData();
        mListBagData.Clear();
        mListBag2Data.Clear();
        mListBagDataAfterUse.Clear();
        mBagGoodsCapacityMaxNum = 0;
        mBagTreasureCapacityMaxNum = 0;
    }

    /// <summary>
    /// Subscribes this object to every reply, push and scene-switch name it handles. Each string
    /// matches a method name in this class, so renaming a handler also means changing its string
    /// here and in any MessageData that names it.
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBagDataInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBagUseGoods");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBagUseGoodsNum");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBagSellGoods");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBag2SellGoods");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBagExpansion");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBagExpansionFragment");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBag2DataInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBagTreasureAdvanced");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBagTreasureStrengthenWithUpLv");

        //背包
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBagPropsListGetNumBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBagPropsListGetDataBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBagPropsListNumBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBagPropsListDataBack");
        //宝物
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBagTreasureListGetNumBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBagTreasureListGetDataBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBagTreasureListNumBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBagTreasureListDataBack");

        //界面跳转
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneBagAutomatic");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneBag");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneBagChip");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneBagSell");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneBagSell2");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneBagExtended");
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneBagChipExtended");
        NotificationCenter.DefaultCenter().AddObserver(this, "SendExpansionBigDataToLogic");
        NotificationCenter.DefaultCenter().AddObserver(this, "SendExpansionFragmentBigDataToLogic");

        // Push handlers are registered last, together with their server message mapping.
        RegisterOnlyReceiveMessage();
    }

    /// <summary>
    /// Sets up server-initiated updates: each push handler is subscribed by name and mapped in
    /// HRServerManager from the server message (G_TREASURE_UPDATE or G_PROPS_UPDATE) to that
    /// handler name, so pushes reach it without any matching Send call.
    /// </summary>
    public void RegisterOnlyReceiveMessage()
    {
        //宝物--主推
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBagTreasureListDataBackPush");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_TREASURE_UPDATE.ToString(), "ProcessGetBagTreasureListDataBackPush", true);
        //道具--主推
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBagPropsListDataBackPush");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_PROPS_UPDATE.ToString(), "ProcessGetBagPropsListDataBackPush", true);
    }

    /// <summary>
    /// 获取背包所有物品信息
    /// </summary>
    public void SendGetBagPropsListAllData(string returnFunction)
    {
        // Entry point of a full props reload: stores the caller's name, then sends the count
        // request whose reply is routed to ProcessGetBagPropsListGetNumBack. The caller is told
        // through its name with KeyMsg G_PROPS_INIT once paging finishes or a step fails.
        mReturnGetBagPropsListAllDataFunction = returnFunction;
        SendGetBagPropsListNum("ProcessGetBagPropsListGetNumBack");
    }

    /// <summary>
    /// Second step of a full load. After a successful count reply it clears the list and skip
    /// counter and asks for the first page; on a failed count it reports straight to the caller.
    /// </summary>
    private void ProcessGetBagPropsListGetNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            mListBagData.Clear();
            mBagPropsListSkipNum = 0;

            // With the list just cleared, the first page starts at 1; e.g. total 73 and page size
            // 30 give a range of 1 to 30. With a total of 0 the end clamps to 0 but a request
            // starting at 1 is still sent, and its reply then ends the load.
            int indexStart = mListBagData.Count + 1;
            int indexEnd = mListBagData.Count + mBagPropsListRequestNum;

            if (indexEnd > mBagPropsListAllNum)
            {
                indexEnd = mBagPropsListAllNum;
            }

            SendGetBagPropsListData(indexStart, indexEnd, "ProcessGetBagPropsListGetDataBack");
        }
        else
        {
            // Tagging the reply with G_PROPS_INIT lets the caller tell which load produced it.
            resultData.KeyMsg = SERVERMESSAGE.G_PROPS_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetBagPropsListAllDataFunction, resultData);
        }
    }

    /// <summary>
    /// Runs after each page reply: either requests the next page or finishes the load.
    /// </summary>
    private void ProcessGetBagPropsListGetDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (DebugLogSwitch)
        {
            Debug.Log("Code=" + resultData.Result + "/DicCount=" + mListBagData.Count + "/AllNum=" + mBagPropsListAllNum);
        }
        if (resultData.Result == 0)
        {
            // More pages are requested until the loaded count, including entries skipped for
            // missing config, reaches the total reported by the count request. Each request starts
            // at count + 1. Example: total 73, page size 30
            // gives starts at 1, 31 and 61. The caller's function is posted once, either when all
            // pages are in or on the first failure.
            if (mListBagData.Count + mBagPropsListSkipNum < mBagPropsListAllNum)
            {
                // The start skips past both kept and dropped entries, so an unknown config id does
                // not make the same range come back again; e.g. 28 kept and 2 skipped after the
                // first page give a next start of 31.
                int indexStart = mListBagData.Count + mBagPropsListSkipNum + 1;
                int indexEnd = mListBagData.Count + mBagPropsListSkipNum + mBagPropsListRequestNum;

                if (indexEnd > mBagPropsListAllNum)
                {
                    indexEnd = mBagPropsListAllNum;
                }
                SendGetBagPropsListData(indexStart, indexEnd, "ProcessGetBagPropsListGetDataBack");
            }
            else
            {
                resultData.KeyMsg = SERVERMESSAGE.G_PROPS_INIT.ToString();
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetBagPropsListAllDataFunction, resultData);
            }
        }
        else
        {
            resultData.KeyMsg = SERVERMESSAGE.G_PROPS_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetBagPropsListAllDataFunction, resultData);
        }
    }

    /// <summary>
    /// Sends an empty JSON object as G_PROPS_INIT1; the reply carries total, page size and
    /// capacity, handled by ProcessGetBagPropsListNumBack.
    /// </summary>
    private void SendGetBagPropsListNum(string returnFunction)
    {
        mReturnGetBagPropsListNumFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_PROPS_INIT1, "ProcessGetBagPropsListNumBack", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }

    /// <summary>
    /// Reads fields a, b and c only when Result is 0. The stored name is posted in both cases with
    /// the same ResultData, so the next step checks Result itself.
    /// </summary>
    private void ProcessGetBagPropsListNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> dic = PublicFunction.DecodeJson(resultData.JsonData);
            mBagPropsListAllNum = PublicFunction.GetIntFromDic(dic,"a");
            mBagPropsListRequestNum = PublicFunction.GetIntFromDic(dic,"b");
            mBagGoodsCapacityMaxNum = PublicFunction.GetIntFromDic(dic,"c");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetBagPropsListNumFunction, resultData);
    }

    /// <summary>
    /// Requests one page as G_PROPS_INIT, with the start index in field "a" and the page size in
    /// field "b".
    /// </summary>
    private void SendGetBagPropsListData(int indexStart, int indexEnd, string returnFunction)
    {
        mReturnGetBagPropsListDataFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", indexStart.ToString());
        dic.Add("b", mBagPropsListRequestNum.ToString());
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_PROPS_INIT, "ProcessGetBagPropsListDataBack", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }

    /// <summary>
    /// Appends one BagData per entry under reply key "a", copying display fields from the props
    /// config. Entries whose GoodsId has no config are logged and counted in mBagPropsListSkipNum
    /// rather than added. The stored name is posted whatever the Result.
    /// </summary>
    private void ProcessGetBagPropsListDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string,Dictionary<string,Dictionary<string,string>>> tundic = null;
            PublicFunction.DecodeJson(resultData.JsonData,out tundic);

            // Entries are keyed by string under "a"; only their values are read, so the keys'
            // order or content does not matter here.
            Dictionary<string, Dictionary<string, string>> resDic = PublicFunction.GetDicFromDic(tundic, "a");

            foreach (var v in resDic.Values)
            {
                PublicClass.BagData temp = new PublicClass.BagData();
                //唯一id
                temp.Id = PublicFunction.GetIntFromDic(v,"a");
                //物品id
                temp.GoodsId = PublicFunction.GetIntFromDic(v, "b");
                //物品数量
                temp.GoodsNum = PublicFunction.GetIntFromDic(v, "c");

                PublicClass.PropsData t_data = HRXmlProps.GetInstance().GetPropsDataForID(temp.GoodsId);
                if (t_data == null)
                {
                    Debug.LogError("GoodsId = " + temp.GoodsId);
                    // The dropped entry is counted so the paging arithmetic still matches the
                    // server's total.
                    mBagPropsListSkipNum++;
                    continue;
                }
                //物品品类
                temp.GoodsType = t_data.Type;
                //物品品质
                temp.GoodsQuality = t_data.EquipQuaLevel;
                //物品星级
                temp.GoodsStar = t_data.Quality;
                //物品说明
                temp.GoodsText = t_data.Depict;
                //物品价格
                temp.GoodsSellPrice = t_data.value;
                //物品名
                temp.GoodsName = t_data.Name;
                //物品是否可使用
                temp.Use = t_data.Use;
                // Inverts the config flag: a config Use of 0 or less is stored as 1, anything
                // positive as 0. GetListBagData(1, 2) offers for sale only stacks with Use 1, and
                // CompareList sorts Use 0 ahead of Use 1.
                if (temp.Use <= 0)
                {
                    temp.Use = 1;
                }
                else
                {
                    temp.Use = 0;
                }
                mListBagData.Add(temp);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetBagPropsListDataFunction, resultData);
    }


    /// <summary>
    /// 获取背包所有宝物信息
    /// </summary>
    public void SendGetBagTreasureListAllData(string returnFunction)
    {
        // Entry point of a full treasure reload, following the same two-step count-then-pages flow
        // as the props load and reporting with KeyMsg G_TREASURE_BAG_INIT.
        mReturnGetBagTreasureListAllDataFunction = returnFunction;
        SendGetBagTreasureListNum("ProcessGetBagTreasureListGetNumBack");
    }

    /// <summary>
    /// After a successful treasure count, clears the treasure list and its skip counter and
    /// requests the first page starting at 1; a failed count goes straight to the caller.
    /// </summary>
    private void ProcessGetBagTreasureListGetNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            mListBag2Data.Clear();
            mBagTreasureListSkipNum = 0;

            int indexStart = mListBag2Data.Count + 1;
            int indexEnd = mListBag2Data.Count + mBagTreasureListRequestNum;

            if (indexEnd > mBagTreasureListAllNum)
            {
                indexEnd = mBagTreasureListAllNum;
            }

            SendGetBagTreasureListData(indexStart, indexEnd, "ProcessGetBagTreasureListGetDataBack");
        }
        else
        {
            resultData.KeyMsg = SERVERMESSAGE.G_TREASURE_BAG_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetBagTreasureListAllDataFunction, resultData);
        }
    }

    /// <summary>
    /// Runs after each treasure page reply and either asks for the next page or reports to the
    /// caller.
    /// </summary>
    private void ProcessGetBagTreasureListGetDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (DebugLogSwitch)
        {
            Debug.LogError("Code=" + resultData.Result + "/DicCount=" + mListBag2Data.Count + "/AllNum=" + mBagTreasureListAllNum);
        }
        if (resultData.Result == 0)
        {
            // Treasure pages continue from count + 1 until the loaded count reaches the reported
            // total. Entries skipped in the data reply for unknown config ids are counted
            // separately and included in the count.
            if (mListBag2Data.Count + mBagTreasureListSkipNum < mBagTreasureListAllNum)
            {
                // E.g. total 50, page size 20, 20 kept and none skipped: the next start is 21 and
                // the end 40; after 40 kept the end clamps from 60 to 50.
                int indexStart = mListBag2Data.Count + mBagTreasureListSkipNum + 1;
                int indexEnd = mListBag2Data.Count + mBagTreasureListSkipNum + mBagTreasureListRequestNum;

                if (indexEnd > mBagTreasureListAllNum)
                {
                    indexEnd = mBagTreasureListAllNum;
                }

                SendGetBagTreasureListData(indexStart, indexEnd, "ProcessGetBagTreasureListGetDataBack");
            }
            else
            {
                resultData.KeyMsg = SERVERMESSAGE.G_TREASURE_BAG_INIT.ToString();
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetBagTreasureListAllDataFunction, resultData);
            }
        }
        else
        {
            resultData.KeyMsg = SERVERMESSAGE.G_TREASURE_BAG_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetBagTreasureListAllDataFunction, resultData);
        }
    }

    /// <summary>
    /// Sends an empty JSON object as G_TREASURE_BAG_INIT1 to learn the treasure total, page size
    /// and capacity.
    /// </summary>
    private void SendGetBagTreasureListNum(string returnFunction)
    {
        mReturnGetBagTreasureListNumFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_TREASURE_BAG_INIT1, "ProcessGetBagTreasureListNumBack", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }

    /// <summary>
    /// Reads fields a, b and c only on success, then forwards the same ResultData to the stored
    /// name either way.
    /// </summary>
    private void ProcessGetBagTreasureListNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> dic = PublicFunction.DecodeJson(resultData.JsonData);
            mBagTreasureListAllNum = PublicFunction.GetIntFromDic(dic,"a");
            mBagTreasureListRequestNum = PublicFunction.GetIntFromDic(dic,"b");
            mBagTreasureCapacityMaxNum = PublicFunction.GetIntFromDic(dic,"c");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetBagTreasureListNumFunction, resultData);
    }

    /// <summary>
    /// Requests one treasure page as G_TREASURE_BAG_INIT with the start in field "a" and the page
    /// size in field "b".
    /// </summary>
    private void SendGetBagTreasureListData(int indexStart, int indexEnd, string returnFunction)
    {
        mReturnGetBagTreasureListDataFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", indexStart.ToString());
        dic.Add("b", mBagTreasureListRequestNum.ToString());
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_TREASURE_BAG_INIT, "ProcessGetBagTreasureListDataBack", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }

    /// <summary>
    /// Builds one treasure per reply entry. Fields a to h hold unique Id, config id, slot code,
    /// level, worn position, accumulated cost, experience and DiamondsLv. Unknown config ids are
    /// logged and counted as skipped. The stored name is posted whatever the Result.
    /// </summary>
    private void ProcessGetBagTreasureListDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> tundic = null;
            PublicFunction.DecodeJson(resultData.JsonData, out tundic);

            Dictionary<string, Dictionary<string, string>> resDic = PublicFunction.GetDicFromDic(tundic, "a");

            foreach (var v in resDic.Values)
            {
                PublicClass.BagData temp = new PublicClass.BagData();
                //唯一id
                temp.Id = PublicFunction.GetIntFromDic(v, "a");
                //宝物id
                temp.GoodsId = PublicFunction.GetIntFromDic(v, "b");
                //品类id
                int type1 = PublicFunction.GetIntFromDic(v, "c");
                //宝物境界lv
                temp.GoodsLv = PublicFunction.GetIntFromDic(v, "d");
                //宝物位置
                temp.WhereId = PublicFunction.GetIntFromDic(v, "e");
                //累计花费 没用
                temp.AllGoldNum = PublicFunction.GetIntFromDic(v, "f");
                //当前境界经验
                temp.NowExp = PublicFunction.GetIntFromDic(v, "g");

                PublicClass.EquipmentData t_data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(temp.GoodsId);
                if (t_data == null)
                {
                    Debug.LogError("物品异常id = " + temp.GoodsId);
                    mBagTreasureListSkipNum++;
                    continue;
                }
                // Stored experience is the reply value plus the config's base Exp. The strengthen
                // and push handlers add the same base, so NowExp includes it for every treasure
                // built in this class.
                temp.NowExp += t_data.Exp;
                //宝物幻化lv
                temp.DiamondsLv = PublicFunction.GetIntFromDic(v, "h");

                // Slot codes 5 and 7 give GoodsType 3 and code 6 gives GoodsType 4; any other code
                // is logged and GoodsType keeps the value a new BagData starts with.
                if (type1 == 5 || type1 == 7)
                {
                    temp.GoodsType = 3;
                }
                else if (type1 == 6)
                {
                    temp.GoodsType = 4;
                }
                else
                {
                    Debug.LogError("装备类型异常，部位id = " + temp.GoodsType);
                }

                // Treasures are single items, so GoodsNum is 1; star, quality, price and name come
                // from the same config row.
                PublicClass.EquipmentData equipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(temp.GoodsId);
                temp.GoodsNum = 1;
                temp.GoodsQuality = equipData.EquipQuaLevel;
                temp.GoodsStar = equipData.EquipSTARlEVEL;
                temp.GoodsText = string.Empty;



                // Stat text: scaled stats show base plus per-level gain times GoodsLv, e.g.
                // AppAtk1 100, AppAtk2 10 and level 3 give 130; the other stats show the config
                // value unchanged. Only stats above zero appear, each followed by three spaces.
                if (equipData.AppAtk1 > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelAppAtk1").Replace("{0}", (equipData.AppAtk2 * temp.GoodsLv + equipData.AppAtk1).ToString()) + "   ";
                }
                if (equipData.AppHP1 > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelAppHP1").Replace("{0}", (equipData.AppHP2 * temp.GoodsLv + equipData.AppHP1).ToString()) + "   ";
                }
                if (equipData.ApHeal > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelApHeal").Replace("{0}", equipData.ApHeal.ToString()) + "   ";
                }
                if (equipData.Block > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelBlock").Replace("{0}", equipData.Block.ToString()) + "   ";
                }
                if (equipData.DeBlock > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelDeBlock").Replace("{0}", equipData.DeBlock.ToString()) + "   ";
                }
                if (equipData.Crit > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelCrit").Replace("{0}", equipData.Crit.ToString()) + "   ";
                }
                if (equipData.DeCrit > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelDeCrit").Replace("{0}", equipData.DeCrit.ToString()) + "   ";
                }
                if (equipData.HIT > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelHIT").Replace("{0}", equipData.HIT.ToString()) + "   ";
                }
                if (equipData.Dod > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelDod").Replace("{0}", equipData.Dod.ToString()) + "   ";
                }
                if (equipData.ReDMG > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelReDMG").Replace("{0}", equipData.ReDMG.ToString()) + "   ";
                }
                if (equipData.ReMagDMG > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelReMagDMG").Replace("{0}", equipData.ReMagDMG.ToString()) + "   ";
                }
                if (equipData.FinDMG > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelFinDMG").Replace("{0}", equipData.FinDMG.ToString()) + "   ";
                }
                if (equipData.FinReDMG > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelFinReDMG").Replace("{0}", equipData.FinReDMG.ToString()) + "   ";
                }


                // Atk, Def, MagDef and HP use the same base-plus-gain-times-level rule with their
                // App fields as the gain.
                if (equipData.Atk > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelAtk").Replace("{0}", (equipData.AppAtk * temp.GoodsLv + equipData.Atk).ToString()) + "   ";
                }
                if (equipData.Def > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelDef").Replace("{0}", (equipData.AppDef * temp.GoodsLv + equipData.Def).ToString()) + "   ";
                }
                if (equipData.MagDef > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelMagDef").Replace("{0}", (equipData.AppMagDef * temp.GoodsLv + equipData.MagDef).ToString()) + "   ";
                }
                if (equipData.HP > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelHP").Replace("{0}", (equipData.AppHP * temp.GoodsLv + equipData.HP).ToString()) + "   ";
                }
                // For these four config ids the whole text is replaced by the experience line,
                // dropping the stat parts built above; e.g. NowExp 250 fills the placeholder with
                // "+250". The same id list appears in the strengthen and push handlers and has to
                // be kept the same there.
                if (temp.GoodsId == 15006 || temp.GoodsId == 15013 || temp.GoodsId == 14006 || temp.GoodsId == 14013)
                {
                    temp.GoodsText = PLocalization.Localize("UITipsLabelExp").Replace("{0}", "+" + temp.NowExp.ToString()) + "   ";
                }


                temp.GoodsSellPrice = equipData.Vaule;
                temp.GoodsName = equipData.EquipName;
                mListBag2Data.Add(temp);
            }
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetBagTreasureListDataFunction, resultData);
    }

    /// <summary>
    /// 背包使用物品
    /// </summary>
    /// <param name="num">物品数量</param>
    /// <param name="goodsId">物品唯一id</param>
    /// <param name="returnFunction">返回方法</param>
    public void SendBagUseGoods(int num, int goodsId, string returnFunction)
    {
        // Uses num units of one props stack, with the reply going to ProcessBagUseGoodsNum. The
        // stack must be in mListBagData: GetOneBagData returns null for an unknown unique Id and
        // its GoodsId is read at once.
        mReturnBagGoodsNum = num;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnBagGoodsId = goodsId;
        mReturnBagGoodsShowId = GetOneBagData(mReturnBagGoodsId).GoodsId;
        mReturnBagUseGoodsFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", goodsId.ToString());
        dic.Add("b", num.ToString());
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_PROPS_USE, "ProcessBagUseGoodsNum", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }
    /// <summary>
    /// Uses one unit: no count field is sent, local bookkeeping assumes 1, and the reply goes to
    /// ProcessBagUseGoods, which shows rewards through HRSceneBagTips.
    /// </summary>
    public void SendBagUseGoods(int goodsId, string returnFunction)
    {
        mReturnBagGoodsNum = 1;                    
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnBagGoodsId = goodsId;
        mReturnBagGoodsShowId = GetOneBagData(mReturnBagGoodsId).GoodsId;
        mReturnBagUseGoodsFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", goodsId.ToString());
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_PROPS_USE, "ProcessBagUseGoods", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }

    /// <summary>
    /// Applies a single-use reply. On success it records the granted items, takes the used amount
    /// off the used stack and its paired stack, shows the rewards and any fixed warning text. It
    /// then posts the caller's name, or RegisterDoInitPropsList when a paired stack has run out or
    /// a granted props item is missing from the bag, and refreshes the role's fight value in every
    /// case.
    /// </summary>
    private void ProcessBagUseGoods(Notification ev)
    {
        // Posted with no sender before Result is checked, so it goes out on failure too.
        NotificationCenter.DefaultCenter().PostNotification(null, "ReturnDesHRSceneBagUseGoods");
        ResultData resultData = (ResultData)ev.data;
        bool judge = false;
        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(resultData.JsonData, out dic);

            Dictionary<string, Dictionary<string, string>> tundic = PublicFunction.GetDicFromDic(dic, "a");

            // Reply entries carry config id in "a", count in "b" and type in "c"; unique Ids are
            // not part of them.
            mListBagDataAfterUse.Clear();
            foreach (var v in tundic.Values)
            {

                PublicClass.BagData useAfter = new PublicClass.BagData();
                useAfter.GoodsId = PublicFunction.GetIntFromDic(v, "a");
                useAfter.GoodsNum = PublicFunction.GetIntFromDic(v, "b");
                useAfter.GoodsType = PublicFunction.GetIntFromDic(v, "c");
                mListBagDataAfterUse.Add(useAfter);
            }

            for (int i = 0; i < mListBagData.Count; i++)
            {
                if (mListBagData[i].Id == mReturnBagGoodsId)
                {
                    if (DebugLogSwitch)
                    {
                        Debug.Log("努力删除中 id =" + mListBagData[i].Id + "/goodsid =" + mListBagData[i].GoodsId + "/name =" + mListBagData[i].GoodsName + "/num =" + mListBagData[i].GoodsNum);
                    }
                    // Only stacks holding at least one unit are decremented. A stack reaching 0 or
                    // below stays in the list, which is what InputGoodsTypesChoose later looks
                    // for; e.g. 3 units used once leave 2.
                    if (mListBagData[i].GoodsNum >= 1)
                    {
                        if (DebugLogSwitch)
                        {
                            Debug.Log("删除完毕 id =" + mListBagData[i].Id + "/goodsid =" + mListBagData[i].GoodsId + "/name =" + mListBagData[i].GoodsName + "/num =" + mListBagData[i].GoodsNum);
                        }
                        mListBagData[i].GoodsNum -= mReturnBagGoodsNum;
                        //经验书上限判定
                        if (mListBagData[i].GoodsId == 20001)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20002 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                        else if (mListBagData[i].GoodsId == 20002)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20001 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                        else if (mListBagData[i].GoodsId == 20003)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20004 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                        else if (mListBagData[i].GoodsId == 20004)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20003 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                        else if (mListBagData[i].GoodsId == 20005)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20006 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                        else if (mListBagData[i].GoodsId == 20006)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20005 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            //---------------------------------------------------
            if (judge == false)
            {
                // A pair counts as exhausted only when both ids have a stack at 0 or below; the
                // first exhausted pair stops the remaining checks and leads to a full reload
                // instead of the caller's callback.
                judge = InputGoodsTypesChoose(20001, 20002); //检测C、D经验书是否有替代
            }
            if (judge == false)
            {
                judge = InputGoodsTypesChoose(20003, 20004);
            }
            if (judge == false)
            {
                judge = InputGoodsTypesChoose(20005, 20006);
            }
            //---------------------------------------------------
            List<PublicClass.PublicRewardData> ls = new List<PublicClass.PublicRewardData>();
            if (mListBagDataAfterUse.Count > 0 )
            {
                for (int j = 0; j < mListBagDataAfterUse.Count; j++)
                {    
                    // Each reward uses the reply's type field as ImageId, level 0, and a name from
                    // the config table that matches its tips type; other tips types leave Name
                    // unset.
                    PublicClass.PublicRewardData temppublicreward = new PublicClass.PublicRewardData();
                    temppublicreward.Id = mListBagDataAfterUse[j].GoodsId;
                    temppublicreward.ImageId = mListBagDataAfterUse[j].GoodsType;
                    temppublicreward.Level = 0;
                    temppublicreward.Num = mListBagDataAfterUse[j].GoodsNum;
                    PublicClass.TIPSTYPE t_tipstype = HRLogicTips.GetInstance().GetTipsTypeforID(temppublicreward.Id);
                    if (t_tipstype == PublicClass.TIPSTYPE.Equipment)
                    {
                        temppublicreward.Name = HRXmlEquipment.GetInstance().GetEquipmentDataforID(temppublicreward.Id).EquipName;
                    }
                    else if (t_tipstype == PublicClass.TIPSTYPE.Props)
                    {
                        temppublicreward.Name = HRXmlProps.GetInstance().GetPropsDataForID(temppublicreward.Id).Name;
                    }
                    else if (t_tipstype == PublicClass.TIPSTYPE.Treasure)
                    {
                        temppublicreward.Name = HRXmlEquipment.GetInstance().GetEquipmentDataforID(temppublicreward.Id).EquipName;
                    }
                    else if (t_tipstype == PublicClass.TIPSTYPE.Generals)
                    {
                        temppublicreward.Name = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(temppublicreward.Id).Name;
                    }
                    ls.Add(temppublicreward);
                    // A granted item of GoodsType 1 or 2 that GetGoodsNumFromId cannot find in any
                    // source sets judge, so the bag is reloaded rather than patched.
                    if (mListBagDataAfterUse[j].GoodsType == 1 || mListBagDataAfterUse[j].GoodsType == 2)
                    {
                        if (GetHRLogicBag().GetGoodsNumFromId(mListBagDataAfterUse[j].GoodsId) < 1)
                        {
                            judge = true;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
                // Rewards go to ShowSceneToHRSceneBagTips, which keeps this list object for the
                // tips scene.
                if (ls.Count > 0)
                {
                    ShowSceneToHRSceneBagTips(ls);
                }
                else
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                }
            }
            // A fixed set of config ids shows one extra warning whose localization key is the
            // prefix plus the id; ids not listed show nothing, so adding one needs both a branch
            // and a key.
            if (mReturnBagGoodsShowId == 20007)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20007"));
            }
            else if (mReturnBagGoodsShowId == 20008)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20008"));
            }
            else if (mReturnBagGoodsShowId == 20009)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20009"));
            }
            else if (mReturnBagGoodsShowId == 20010)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20010"));
            }
            else if (mReturnBagGoodsShowId == 20018)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20018"));
            }
            else if (mReturnBagGoodsShowId == 20024)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20024"));
            }
            else if (mReturnBagGoodsShowId == 20025)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20025"));
            }
            else if (mReturnBagGoodsShowId == 20026)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20026"));
            }
            else if (mReturnBagGoodsShowId == 20027)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20027"));
            }
            else if (mReturnBagGoodsShowId == 20028)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20028"));
            }
            else if (mReturnBagGoodsShowId == 20029)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20029"));
            }
            else if (mReturnBagGoodsShowId == 20050)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20050"));
            }
            else if (mReturnBagGoodsShowId == 20051)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20051"));
            }
            else if (mReturnBagGoodsShowId == 20052)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20052"));
            }
            else if (mReturnBagGoodsShowId == 20053)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20053"));
            }
            else if (mReturnBagGoodsShowId == 20054)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20054"));
            }
            else if (mReturnBagGoodsShowId == 20055)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20055"));
            }
            else if (mReturnBagGoodsShowId == 20059)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20059"));
            }
            else if (mReturnBagGoodsShowId == 20060)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20060"));
            }
        }
        // On a failed Result judge stays false, so the caller's name is posted, without data, just
        // as after an ordinary success.
        if (judge == false)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagUseGoodsFunction);
        }
        else if (judge == true)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "RegisterDoInitPropsList");
        }
        HRLogicRole.GetInstance().RefreshMainRoleFight();
    }

    /// <summary>
    /// Same flow as ProcessBagUseGoods for multi-unit use, with three differences: reward icons
    /// come from the props icon lookup and may be replaced, along with Level, by
    /// HRLogicDuplicate.GetNameByID; only granted GoodsType 1 items can trigger the reload; and
    /// rewards appear through ShowSceneGetRewardList instead of HRSceneBagTips.
    /// </summary>
    private void ProcessBagUseGoodsNum(Notification ev)
    {
        NotificationCenter.DefaultCenter().PostNotification(null, "ReturnDesHRSceneBagUseGoods");
        ResultData resultData = (ResultData)ev.data;
        bool judge = false;
        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(resultData.JsonData, out dic);

            Dictionary<string, Dictionary<string, string>> tundic = PublicFunction.GetDicFromDic(dic, "a");

            mListBagDataAfterUse.Clear();
            foreach (var v in tundic.Values)
            {
                
                PublicClass.BagData useAfter = new PublicClass.BagData();
                useAfter.GoodsId = PublicFunction.GetIntFromDic(v, "a");
                useAfter.GoodsNum = PublicFunction.GetIntFromDic(v, "b");
                useAfter.GoodsType = PublicFunction.GetIntFromDic(v, "c");
                mListBagDataAfterUse.Add(useAfter);
            }

            for (int i = 0; i < mListBagData.Count; i++)
            {
                if (mListBagData[i].Id == mReturnBagGoodsId)
                {
                    if (DebugLogSwitch)
                    {
                        Debug.Log("努力删除中 id =" + mListBagData[i].Id + "/goodsid =" + mListBagData[i].GoodsId + "/name =" + mListBagData[i].GoodsName + "/num =" + mListBagData[i].GoodsNum);
                    }
                    if (mListBagData[i].GoodsNum >= 1)
                    {
                        if (DebugLogSwitch)
                        {
                            Debug.Log("删除完毕 id =" + mListBagData[i].Id + "/goodsid =" + mListBagData[i].GoodsId + "/name =" + mListBagData[i].GoodsName + "/num =" + mListBagData[i].GoodsNum);
                        }
                        // E.g. a stack of 10 used with num 4 drops to 6, and a paired stack of 5
                        // also drops to 1.
                        mListBagData[i].GoodsNum -= mReturnBagGoodsNum;
                        //经验书上限判定
                        if (mListBagData[i].GoodsId == 20001)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20002 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                        else if (mListBagData[i].GoodsId == 20002)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20001 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                        else if (mListBagData[i].GoodsId == 20003)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20004 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                        else if (mListBagData[i].GoodsId == 20004)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20003 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                        else if (mListBagData[i].GoodsId == 20005)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20006 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                        else if (mListBagData[i].GoodsId == 20006)
                        {
                            for (int j = 0; j < mListBagData.Count; j++)
                            {
                                if (mListBagData[j].GoodsId == 20005 && mListBagData[j].GoodsNum >= 1)
                                {
                                    mListBagData[j].GoodsNum -= mReturnBagGoodsNum;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            
            //---------------------------------------------------
            if (judge == false)
            {
                // The same three pair checks as in the single-use handler decide between the
                // caller's name and a full reload.
                judge = InputGoodsTypesChoose(20001, 20002); //检测C、D经验书是否有替代
            }
            if (judge == false)
            {
                judge = InputGoodsTypesChoose(20003, 20004);
            }
            if (judge == false)
            {
                judge = InputGoodsTypesChoose(20005, 20006);
            }
            //---------------------------------------------------
            List<PublicClass.PublicRewardData> ls = new List<PublicClass.PublicRewardData>();

            if (mListBagDataAfterUse.Count > 0)
            {
                for (int j = 0; j < mListBagDataAfterUse.Count; j++)
                {
                    PublicClass.PublicRewardData temppublicreward = new PublicClass.PublicRewardData();
                    temppublicreward.Id = mListBagDataAfterUse[j].GoodsId;
                    // ImageId starts as the props icon id for this config id.
                    temppublicreward.ImageId = HRLogicTips.GetInstance().GetPropsImageIDForID(mListBagDataAfterUse[j].GoodsId, MakeAssetType.PropIcon);
                    temppublicreward.Level = 0;
                    // Level and ImageId are passed by ref and may both be overwritten here.
                    HRLogicDuplicate.GetInstance().GetNameByID(mListBagDataAfterUse[j].GoodsId, ref temppublicreward.Level, ref temppublicreward.ImageId);
                    temppublicreward.Num = mListBagDataAfterUse[j].GoodsNum;
                    PublicClass.TIPSTYPE t_tipstype = HRLogicTips.GetInstance().GetTipsTypeforID(temppublicreward.Id);
                    if (t_tipstype == PublicClass.TIPSTYPE.Equipment)
                    {
                        temppublicreward.Name = HRXmlEquipment.GetInstance().GetEquipmentDataforID(temppublicreward.Id).EquipName;
                    }
                    else if (t_tipstype == PublicClass.TIPSTYPE.Props)
                    {
                        temppublicreward.Name = HRXmlProps.GetInstance().GetPropsDataForID(temppublicreward.Id).Name;
                    }
                    else if (t_tipstype == PublicClass.TIPSTYPE.Treasure)
                    {
                        temppublicreward.Name = HRXmlEquipment.GetInstance().GetEquipmentDataforID(temppublicreward.Id).EquipName;
                    }
                    else if (t_tipstype == PublicClass.TIPSTYPE.Generals)
                    {
                        temppublicreward.Name = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(temppublicreward.Id).Name;
                    }                    
                    ls.Add(temppublicreward);
                    // Unlike the single-use handler, a granted GoodsType 2 item never triggers the
                    // reload here.
                    if (mListBagDataAfterUse[j].GoodsType == 1)
                    {
                        if (GetHRLogicBag().GetGoodsNumFromId(mListBagDataAfterUse[j].GoodsId) < 1)
                        {
                            judge = true;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }

                if (ls.Count > 0)
                {
                    // An empty title string is passed to the reward list scene.
                    HRSceneManager.GetInstance().ShowSceneGetRewardList(ls, string.Empty);
                }
                else
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(false);
                }
            }
            if (mReturnBagGoodsShowId == 20007)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20007"));
            }
            else if (mReturnBagGoodsShowId == 20008)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20008"));
            }
            else if (mReturnBagGoodsShowId == 20009)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20009"));
            }
            else if (mReturnBagGoodsShowId == 20010)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20010"));
            }
            else if (mReturnBagGoodsShowId == 20018)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20018"));
            }
            else if (mReturnBagGoodsShowId == 20024)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20024"));
            }
            else if (mReturnBagGoodsShowId == 20025)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20025"));
            }
            else if (mReturnBagGoodsShowId == 20026)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20026"));
            }
            else if (mReturnBagGoodsShowId == 20027)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20027"));
            }
            else if (mReturnBagGoodsShowId == 20028)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20028"));
            }
            else if (mReturnBagGoodsShowId == 20029)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20029"));
            }
            else if (mReturnBagGoodsShowId == 20050)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20050"));
            }
            else if (mReturnBagGoodsShowId == 20051)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20051"));
            }
            else if (mReturnBagGoodsShowId == 20052)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20052"));
            }
            else if (mReturnBagGoodsShowId == 20053)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20053"));
            }
            else if (mReturnBagGoodsShowId == 20054)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20054"));
            }
            else if (mReturnBagGoodsShowId == 20055)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20055"));
            }
            else if (mReturnBagGoodsShowId == 20059)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20059"));
            }
            else if (mReturnBagGoodsShowId == 20060)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainTypeTextUse20060"));
            }
        }

        // The chosen notification is posted after any reward scene has been asked to open.
        if (judge == false)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagUseGoodsFunction);
        }
        else if (judge == true)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "RegisterDoInitPropsList");
        }
        HRLogicRole.GetInstance().RefreshMainRoleFight();
    }

    /// <summary>
    /// 装备出售
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendBagSellGoods(List<PublicClass.MainSellData> selllist, string returnFunction)
    {
        // Sells props stacks by unique Id. The list is copied before anything is checked, so the
        // caller may reuse its own list. An empty list hides the waiting overlay, shows an error
        // text and sends nothing, so neither the reply handler nor the stored name is reached.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnBagSellGoodsList.Clear();
        mReturnBagSellGoodsList = new List<PublicClass.MainSellData>(selllist);
        mReturnBagSellGoodsFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string uiconfim = string.Empty;
        if (selllist.Count <= 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError6"));
            return;
        }
        // Ids are joined with dashes, e.g. 12, 40 and 7 give "12-40-7", sent as field "a" of
        // G_PROPS_SELL.
        uiconfim = selllist[0].Id.ToString();
        for (int i = 0; i < selllist.Count; i++)
        {
            if (i != 0)
            {
            uiconfim +=  "-" + selllist[i].Id;
            }
        }
        dic.Add("a", uiconfim);
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_PROPS_SELL, "ProcessBagSellGoods", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }

    /// <summary>
    /// Removes the sold stacks locally, then hides the waiting overlay and posts the stored name
    /// without data whatever the Result.
    /// </summary>
    private void ProcessBagSellGoods(Notification ev)
    {
        // Sold entries are matched by unique Id against the list kept from SendBagSellGoods. That
        // list is a copy of the caller's list, and entries are removed only on success.
        if (((ResultData)ev.data).Result == 0)
        {
            for (int i = 0; i < mReturnBagSellGoodsList.Count; i++)
            {
                for (int j = 0; j < mListBagData.Count; j++)
                {
                    if (mListBagData[j].Id == mReturnBagSellGoodsList[i].Id)
                    {
                        mListBagData.Remove(mListBagData[j]);
                    }
                }
            }
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagSellGoodsFunction);
    }

    /// <summary>
    /// 宝物出售
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendBag2SellGoods(List<PublicClass.MainSellData> selllist, string returnFunction)
    {
        // Sells treasures by unique Id as G_TREASURE_SELL, joining Ids with dashes like
        // SendBagSellGoods and stopping the same way on an empty list.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // The caller's list object is stored as is, not copied.
        mReturnBag2SellGoodsList = selllist;
        mReturnBag2SellGoodsFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string uiconfim = string.Empty;
        if (selllist.Count <= 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError6"));
            return;
        }
        uiconfim = selllist[0].Id.ToString();
        for (int i = 0; i < selllist.Count; i++)
        {
            if (i != 0)
            {
                uiconfim += "-" + selllist[i].Id;
            }
        }
        dic.Add("a", uiconfim);
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_TREASURE_SELL, "ProcessBag2SellGoods", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }

    /// <summary>
    /// Hides the waiting overlay and posts the stored name without data whatever the Result.
    /// </summary>
    private void ProcessBag2SellGoods(Notification ev)
    {
        // Matches by unique Id against the treasure list passed to SendBag2SellGoods, which is
        // the caller's own list. Entries are removed only on success.
        if (((ResultData)ev.data).Result == 0)
        {
            for (int i = 0; i < mReturnBag2SellGoodsList.Count; i++)
            {
                for (int j = 0; j < mListBag2Data.Count; j++)
                {
                    if (mListBag2Data[j].Id == mReturnBag2SellGoodsList[i].Id)
                    {
                        mListBag2Data.Remove(mListBag2Data[j]);
                    }
                }
            }
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnBag2SellGoodsFunction);
    }

    /// <summary>
    /// 背包扩展
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendBagExpansion(string returnFunction)
    {
        // Buys more props capacity with an empty JSON body; the price check happens earlier, in
        // SendExpansionBigDataToLogic.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnBagExpansionFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_PROPS_BAG_EXPAND, "ProcessBagExpansion", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }
    
    /// <summary>
    /// Both branches post the stored name with the ResultData, and the overlay is hidden
    /// afterwards.
    /// </summary>
    private void ProcessBagExpansion(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Capacity grows locally without a new count request, e.g. 30 becomes 35.
            mBagGoodsCapacityMaxNum += 5;
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagExpansionFunction, resultData);
        }
        else 
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagExpansionFunction, resultData);
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    /// <summary>
    /// Buys more treasure capacity as G_TREASURE_EXPAND with an empty JSON body.
    /// </summary>
    public void SendBagExpansionFragment(string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnBagExpansionFragmentFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_TREASURE_EXPAND, "ProcessBagExpansionFragment", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }

    private void ProcessBagExpansionFragment(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Treasure capacity grows by 5 locally, e.g. 45 becomes 50.
            mBagTreasureCapacityMaxNum += 5;
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagExpansionFragmentFunction, resultData);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagExpansionFragmentFunction, resultData);
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    /// <summary>
    /// 宝物进阶
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendBagTreasureAdvanced(string returnFunction)
    {
        // Refines the treasure whose unique Id is in mMainBagRefiningId, so SetMainBagRefiningId
        // has to be called first.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnBagTreasureAdvancedFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", mMainBagRefiningId.ToString());
        string json = PublicFunction.TransToJson(dic);
        MessageData msg = new MessageData(SERVERMESSAGE.G_TREASURE_REFINE, "ProcessBagTreasureAdvanced", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }

    /// <summary>
    /// Applies a refine reply; afterwards ReturnBagEquipmentDataInit is posted with no sender, the
    /// overlay is hidden and the fight value refreshed, on failure too.
    /// </summary>
    private void ProcessBagTreasureAdvanced(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Every entry with the refined Id gets one more DiamondsLv; e.g. 2 becomes 3.
            for (int i = 0; i < mListBag2Data.Count; i++)
            {
                if (mListBag2Data[i].Id == mMainBagRefiningId)
                {
                    mListBag2Data[i].DiamondsLv++;
                }
            }

            Dictionary<string, Dictionary<string, Dictionary<string, string>>> tundic = null;
            PublicFunction.DecodeJson(resultData.JsonData, out tundic);

            Dictionary<string, Dictionary<string, string>> resDic = PublicFunction.GetDicFromDic(tundic, "a");

            // Each entry under reply key "a" names, in its own field "a", a treasure used up by
            // the refine, and that treasure is removed.
            foreach (var v in resDic.Values)
            {
                int tempDMonsterRelation = PublicFunction.GetIntFromDic(v, "a");
                for (int i = 0; i < mListBag2Data.Count; i++)
                {
                    if (mListBag2Data[i].Id == tempDMonsterRelation)
                    {
                        mListBag2Data.Remove(mListBag2Data[i]);
                    }
                }

            }

            NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagTreasureAdvancedFunction, resultData);
            // ChangeEquipLevel follows the caller's name in both branches.
            NotificationCenter.DefaultCenter().PostNotification(this, "ChangeEquipLevel");
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagTreasureAdvancedFunction, resultData);
            NotificationCenter.DefaultCenter().PostNotification(this, "ChangeEquipLevel");
        }

        NotificationCenter.DefaultCenter().PostNotification(null, "ReturnBagEquipmentDataInit");


        HRSceneManager.GetInstance().ShowWaitingScene(false);
        HRLogicRole.GetInstance().RefreshMainRoleFight();
    }

    public void SendBagTreasureStrengthenWithUpLv(int lv, string returnFunction)
    {
        // Feeds every treasure marked Choose, set through ChangeMainBagStrengthenId(bool, int),
        // into the treasure in mMainBagStrengthenId. Choose flags are read here and again on
        // reply, so they should not change in between.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnBagTreasureStrengthenWithUpLvFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", mMainBagStrengthenId.ToString());

        string equipmentids = string.Empty;

        // Chosen Ids are joined with dashes in list order, e.g. 5 and 9 give "5-9"; with none
        // chosen, field "b" is an empty string.
        for (int i = 0; i < mListBag2Data.Count; i++)
        {
            if (mListBag2Data[i].Choose == true)
            {
                if (equipmentids ==string.Empty)
                {
                    equipmentids = mListBag2Data[i].Id.ToString();
                }
                else
                {
                    equipmentids = equipmentids + "-" + mListBag2Data[i].Id.ToString();
                }  
            }
        }
        dic.Add("b", equipmentids);
        string json = PublicFunction.TransToJson(dic);

        MessageData msg = new MessageData(SERVERMESSAGE.G_TREASURE_STRENG, "ProcessBagTreasureStrengthenWithUpLv", json);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", msg);
    }

    /// <summary>
    /// On success removes every chosen treasure, sets the target's level and experience from fields
    /// a and b, and rebuilds its text with the same rules as the full load.
    /// </summary>
    private void ProcessBagTreasureStrengthenWithUpLv(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            // Chosen entries are gathered first and then removed by Id in a second pass.
            List<PublicClass.BagData> templs = new List<PublicClass.BagData>();
            for (int i = 0; i < mListBag2Data.Count; i++)
            {
                if (mListBag2Data[i].Choose == true)
                {
                    templs.Add(mListBag2Data[i]);
                }
            }
            for (int i = 0; i < templs.Count; i++)
            {
                for (int j = 0; j < mListBag2Data.Count; j++)
                {
                    if (templs[i].Id == mListBag2Data[j].Id)
                    {
                        mListBag2Data.Remove(mListBag2Data[j]);
                    }
                }
            }

            // The reply holds the target's new level in "a" and experience without the config base
            // in "b".
            Dictionary<string, string> dic = PublicFunction.DecodeJson(resultData.JsonData);
            int afterlv = PublicFunction.GetIntFromDic(dic,"a");
            int afterexp = PublicFunction.GetIntFromDic(dic,"b");
            for (int i = 0; i < mListBag2Data.Count; i++)
            {
                if (mListBag2Data[i].Id == mMainBagStrengthenId)
                {
                    mListBag2Data[i].GoodsLv = afterlv;
                    PublicClass.EquipmentData equipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mListBag2Data[i].GoodsId);
                    // Adds the config's base Exp, matching how loaded treasures store NowExp.
                    mListBag2Data[i].NowExp = afterexp + equipData.Exp;
                    mListBag2Data[i].GoodsText = string.Empty;
                    if (equipData.AppAtk1 > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelAppAtk1").Replace("{0}", (equipData.AppAtk2 * mListBag2Data[i].GoodsLv + equipData.AppAtk1).ToString()) + "   ";
                    }
                    if (equipData.AppHP1 > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelAppHP1").Replace("{0}", (equipData.AppHP2 * mListBag2Data[i].GoodsLv + equipData.AppHP1).ToString()) + "   ";
                    }
                    if (equipData.ApHeal > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelApHeal").Replace("{0}", equipData.ApHeal.ToString()) + "   ";
                    }
                    if (equipData.Block > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelBlock").Replace("{0}", equipData.Block.ToString()) + "   ";
                    }
                    if (equipData.DeBlock > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelDeBlock").Replace("{0}", equipData.DeBlock.ToString()) + "   ";
                    }
                    if (equipData.Crit > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelCrit").Replace("{0}", equipData.Crit.ToString()) + "   ";
                    }
                    if (equipData.DeCrit > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelDeCrit").Replace("{0}", equipData.DeCrit.ToString()) + "   ";
                    } 
                    if (equipData.HIT > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelHIT").Replace("{0}", equipData.HIT.ToString()) + "   ";
                    }
                    if (equipData.Dod > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelDod").Replace("{0}", equipData.Dod.ToString()) + "   ";
                    }
                    if (equipData.ReDMG > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelReDMG").Replace("{0}", equipData.ReDMG.ToString()) + "   ";
                    }
                    if (equipData.ReMagDMG > 0f)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelReMagDMG").Replace("{0}", equipData.ReMagDMG.ToString()) + "   ";
                    }
                    if (equipData.FinDMG > 0)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelFinDMG").Replace("{0}", equipData.FinDMG.ToString()) + "   ";
                    }
                    if (equipData.FinReDMG > 0)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelFinReDMG").Replace("{0}", equipData.FinReDMG.ToString()) + "   ";
                    }
                    if (equipData.Atk > 0)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelAtk").Replace("{0}", (equipData.AppAtk * mListBag2Data[i].GoodsLv + equipData.Atk).ToString()) + "   ";
                    }
                    if (equipData.Def > 0)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelDef").Replace("{0}", (equipData.AppDef * mListBag2Data[i].GoodsLv + equipData.Def).ToString()) + "   ";
                    }
                    if (equipData.MagDef > 0)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelMagDef").Replace("{0}", (equipData.AppMagDef * mListBag2Data[i].GoodsLv + equipData.MagDef).ToString()) + "   ";
                    }
                    if (equipData.HP > 0)
                    {
                        mListBag2Data[i].GoodsText += PLocalization.Localize("UITipsLabelHP").Replace("{0}", (equipData.AppHP * mListBag2Data[i].GoodsLv + equipData.HP).ToString()) + "   ";
                    }
                    if (mListBag2Data[i].GoodsId == 15006 || mListBag2Data[i].GoodsId == 15013 || mListBag2Data[i].GoodsId == 14006 || mListBag2Data[i].GoodsId == 14013)
                    {
                        mListBag2Data[i].GoodsText = PLocalization.Localize("UITipsLabelExp").Replace("{0}", "+" + mListBag2Data[i].NowExp.ToString()) + "   ";
                    }
                }
            }

            NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagTreasureStrengthenWithUpLvFunction, resultData);
            NotificationCenter.DefaultCenter().PostNotification(this, "ChangeEquipLevel");
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnBagTreasureStrengthenWithUpLvFunction, resultData);
            NotificationCenter.DefaultCenter().PostNotification(this, "ChangeEquipLevel");
        }
        NotificationCenter.DefaultCenter().PostNotification(null, "ReturnBagEquipmentDataInit");
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        HRLogicRole.GetInstance().RefreshMainRoleFight();
    }

    /// <summary>
    /// 宝物--主推
    /// </summary>
    private void ProcessGetBagTreasureListDataBackPush(Notification ev)
    {
        // Adds each pushed treasure as a new entry with level, worn position, accumulated cost and
        // DiamondsLv set to 0; experience comes from field "d" here, not "g" as in the full load.
        // Unknown config ids are logged and dropped without touching the skip counter, and no
        // check is made for an entry with the same Id.
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> tundic = null;
            PublicFunction.DecodeJson(resultData.JsonData, out tundic);

            Dictionary<string, Dictionary<string, string>> resDic = PublicFunction.GetDicFromDic(tundic, "a");

            foreach (var v in resDic.Values)
            {
                PublicClass.BagData temp = new PublicClass.BagData();
                //唯一id
                temp.Id = PublicFunction.GetIntFromDic(v,"a");
                //宝物id
                temp.GoodsId = PublicFunction.GetIntFromDic(v, "b");
                //品类id
                int type1 = PublicFunction.GetIntFromDic(v, "c");
                //当前境界经验
                temp.NowExp = PublicFunction.GetIntFromDic(v, "d");
                if (DebugLogSwitch)
                {
                    Debug.Log("收到宝物主推 id = " + temp.Id);
                }
                //宝物境界lv
                temp.GoodsLv = 0;
                //宝物位置
                temp.WhereId = 0;
                //累计花费 没用
                temp.AllGoldNum = 0;
                // The config row is looked up before the slot code is mapped, so an unknown id is
                // dropped before any type work.
                PublicClass.EquipmentData equipData1 = HRXmlEquipment.GetInstance().GetEquipmentDataforID(temp.GoodsId);
                if (equipData1 == null)
                {
                    Debug.LogError("物品异常id = " + temp.GoodsId);
                    continue;
                }
                // Base Exp is added the same way as in the full load.
                temp.NowExp += equipData1.Exp;
                //宝物幻化lv
                temp.DiamondsLv = 0;
                
                if (type1 == 5 || type1 == 7)
                {
                    temp.GoodsType = 3;
                }
                else if (type1 == 6)
                {
                    temp.GoodsType = 4;
                }
                else
                {
                    Debug.LogError("装备类型异常，部位id = " + temp.GoodsType);
                }
                
                PublicClass.EquipmentData equipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(temp.GoodsId);
                temp.GoodsNum = 1;
                temp.GoodsQuality = equipData.EquipQuaLevel;
                temp.GoodsStar = equipData.EquipSTARlEVEL;
                temp.GoodsText = string.Empty;

                

                if (equipData.AppAtk1 > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelAppAtk1").Replace("{0}", (equipData.AppAtk2 * temp.GoodsLv + equipData.AppAtk1).ToString()) + "   ";
                }
                if (equipData.AppHP1 > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelAppHP1").Replace("{0}", (equipData.AppHP2 * temp.GoodsLv + equipData.AppHP1).ToString()) + "   ";
                }
                if (equipData.ApHeal > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelApHeal").Replace("{0}", equipData.ApHeal.ToString()) + "   ";
                }
                if (equipData.Block > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelBlock").Replace("{0}", equipData.Block.ToString()) + "   ";
                }
                if (equipData.DeBlock > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelDeBlock").Replace("{0}", equipData.DeBlock.ToString()) + "   ";
                }
                if (equipData.Crit > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelCrit").Replace("{0}", equipData.Crit.ToString()) + "   ";
                }
                if (equipData.DeCrit > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelDeCrit").Replace("{0}", equipData.DeCrit.ToString()) + "   ";
                }
                if (equipData.HIT > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelHIT").Replace("{0}", equipData.HIT.ToString()) + "   ";
                }
                if (equipData.Dod > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelDod").Replace("{0}", equipData.Dod.ToString()) + "   ";
                }
                if (equipData.ReDMG > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelReDMG").Replace("{0}", equipData.ReDMG.ToString()) + "   ";
                }
                if (equipData.ReMagDMG > 0f)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelReMagDMG").Replace("{0}", equipData.ReMagDMG.ToString()) + "   ";
                }
                if (equipData.FinDMG > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelFinDMG").Replace("{0}", equipData.FinDMG.ToString()) + "   ";
                }
                if (equipData.FinReDMG > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelFinReDMG").Replace("{0}", equipData.FinReDMG.ToString()) + "   ";
                }

                if (equipData.Atk > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelAtk").Replace("{0}", (equipData.AppAtk * temp.GoodsLv + equipData.Atk).ToString()) + "   ";
                }
                if (equipData.Def > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelDef").Replace("{0}", (equipData.AppDef * temp.GoodsLv + equipData.Def).ToString()) + "   ";
                }
                if (equipData.MagDef > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelMagDef").Replace("{0}", (equipData.AppMagDef * temp.GoodsLv + equipData.MagDef).ToString()) + "   ";
                }
                if (equipData.HP > 0)
                {
                    temp.GoodsText += PLocalization.Localize("UITipsLabelHP").Replace("{0}", (equipData.AppHP * temp.GoodsLv + equipData.HP).ToString()) + "   ";
                }
                if (temp.GoodsId == 15006 || temp.GoodsId == 15013 || temp.GoodsId == 14006 || temp.GoodsId == 14013)
                {
                    temp.GoodsText = PLocalization.Localize("UITipsLabelExp").Replace("{0}", "+" + temp.NowExp.ToString()) + "   ";
                }

                temp.GoodsSellPrice = equipData.Vaule;
                temp.GoodsName = equipData.EquipName;
                mListBag2Data.Add(temp);

                // Each added treasure raises the badge counter; the superscript refresh is posted
                // only outside combat.
                mMainUIBagNewNum++;
                PublicClass.MAINUISUPERSCRIPT tempmainuisuperscript = PublicClass.MAINUISUPERSCRIPT.WAREHOUSE;
                if (GetHRLogicBag().GetCombatType() == false)
                {
                    NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", tempmainuisuperscript);
                }
            }
        }

        HRLogicRole.GetInstance().RefreshMainRoleFight();
    }

    /// <summary>
    /// 道具--主推
    /// </summary>
    private void ProcessGetBagPropsListDataBackPush(Notification ev)
    {
        // Merges pushed props stacks and refreshes the fight value only for treasures, not here.
        // The reply here is keyed by int, unlike the string-keyed page replies, and has no "a"
        // wrapper.
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> tundic = null;
            PublicFunction.DecodeJson(resultData.JsonData, out tundic);

            foreach (var v in tundic.Values)
            {
                PublicClass.BagData temp = new PublicClass.BagData();
                bool isHave = false;
                //唯一id
                temp.Id = PublicFunction.GetIntFromDic(v,"a");
                //物品id
                temp.GoodsId = PublicFunction.GetIntFromDic(v, "b");
                //物品数量
                temp.GoodsNum = PublicFunction.GetIntFromDic(v, "c");

                // Entries without props config are logged and skipped, without affecting the badge
                // counter.
                PublicClass.PropsData t_data = HRXmlProps.GetInstance().GetPropsDataForID(temp.GoodsId);
                if (t_data == null)
                {
                    Debug.LogError("GoodsId = " + temp.GoodsId);
                    continue;
                }
                //物品品类
                temp.GoodsType = t_data.Type;
                //物品品质
                temp.GoodsQuality = t_data.EquipQuaLevel;
                //物品星级
                temp.GoodsStar = t_data.Quality;
                //物品说明
                temp.GoodsText = t_data.Depict;
                //物品价格
                temp.GoodsSellPrice = t_data.value;
                //物品名
                temp.GoodsName = t_data.Name;
                //物品是否可使用
                temp.Use = t_data.Use;
                if (temp.Use <= 0)
                {
                    temp.Use = 1;
                }
                else
                {
                    temp.Use = 0;
                }
                // Every stack with this unique Id gets the pushed count, replacing the old count
                // rather than adding to it; e.g. 3 followed by a push of 5 leaves 5. The search
                // does not stop at the first match.
                for (int i = 0; i < mListBagData.Count; i++)
                {
                    if (mListBagData[i].Id == temp.Id)
                    {
                        mListBagData[i].GoodsNum = temp.GoodsNum;
                        isHave = true;
                    }
                }
                if (isHave == false)
                {
                    // Only an unknown unique Id appends a new stack.
                    mListBagData.Add(temp);
                }
                // Counted for every pushed entry that has config, including updates to stacks
                // already loaded.
                mMainUIBagNewNum++;

                PublicClass.MAINUISUPERSCRIPT tempmainuisuperscript = PublicClass.MAINUISUPERSCRIPT.WAREHOUSE;
                if (GetHRLogicBag().GetCombatType() == false)
                {
                    NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", tempmainuisuperscript);
                }
                
            }
        }
    }

    /// <summary>
    /// 设置图片小图标id
    /// </summary>
    public void SetSmallIconType(UISprite spr, int type)
    {
        // Maps a small-icon type code to a sprite name and then resizes the sprite to its pixel
        // size. Codes not listed leave the sprite name unchanged but MakePixelPerfect still runs;
        // a null sprite only logs an error.
        if (spr != null)
        {
        switch (type)
        {
            case 1:
                GTResourceManager.SetSpriteName(spr, "label_201_42");
                break;
            case 2:
                GTResourceManager.SetSpriteName(spr, "label_201_41");
                break;
            case 3:
                GTResourceManager.SetSpriteName(spr, "label_201_43");
                break;
            case 4:
                GTResourceManager.SetSpriteName(spr, "label_208_16");
                break;
            case 5:
                GTResourceManager.SetSpriteName(spr, "label_201_40");
                break;
            case 6:
                GTResourceManager.SetSpriteName(spr, "label_201_37");
                break;
            case 7:
                GTResourceManager.SetSpriteName(spr, "label_201_3");
                break;
            case 8:
                GTResourceManager.SetSpriteName(spr, "label_201_39");
                break;
            case 11:
                GTResourceManager.SetSpriteName(spr, "label_201_5");
                break;
            case 12:
                GTResourceManager.SetSpriteName(spr, "label_201_4");
                break;
            case 13:
                GTResourceManager.SetSpriteName(spr, "label_201_7");
                break;
            case 14:
                GTResourceManager.SetSpriteName(spr, "label_201_3");
                break;
            case 15:
                GTResourceManager.SetSpriteName(spr, "label_201_23");
                break;
            case 16:
                GTResourceManager.SetSpriteName(spr, "label_201_6");
                break;
        }
        spr.MakePixelPerfect();

        }
        else
        {
            Debug.LogError("UISprite == null");
        }
    }

    /// <summary>
    /// 返回副本使用物品之后的信息
    /// </summary>
    public List<PublicClass.BagData> GetListBagDataAfterUse()
    {
        List<PublicClass.BagData> tp = mListBagDataAfterUse;
        // Returns a new list over the same BagData objects; BagData is a reference type, since its
        // fields are changed through the list indexer, so callers can reorder the copy but edits
        // to its entries change the bag itself.
        return new List<PublicClass.BagData>(tp);
    }

    /// <summary>
    /// 返回消耗品信息
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.BagData> GetListBagData()
    {
        List<PublicClass.BagData> tp = mListBagData;
        // Shallow copy of the props stacks, in their stored order.
        return new List<PublicClass.BagData>(tp);
    }

    /// <summary>
    /// 返回装备数据
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.BagData> GetListBag2Data()
    {
        List<PublicClass.BagData> tp = mListBag2Data;
        // Shallow copy of the treasures; their order depends on whether GetListBagData(2, 1) has
        // sorted the stored list.
        return new List<PublicClass.BagData>(tp);
    }

    /// <summary>
    /// 销毁消耗品list的数据
    /// </summary>
    public void DestroyListBagData(PublicClass.BagData datas)
    {
        // Removes the entry only when it is a props type, 1 or 2; List.Remove takes out the first
        // entry equal to it.
        if (datas.GoodsType == 1 || datas.GoodsType == 2)
        {
            mListBagData.Remove(datas);
        }
    }

    /// <summary>
    /// 销毁装备品list的数据
    /// </summary>
    public void DestroyListBag2Data(PublicClass.BagData datas)
    {
        // Removes the entry only when it is a treasure type, 3 or 4.
        if (datas.GoodsType == 3 || datas.GoodsType == 4)
        {
            mListBag2Data.Remove(datas);
        }
    }

    /// <summary>
    /// 判断宝物背包中是否有高品质的
    /// </summary>
    /// <returns></returns>
    public bool IsHaveHigherBag( PublicClass.BagData data)
    {
        // True when an unworn treasure, with WhereId 0 and EquipmentId not above 0, has the same
        // GoodsType and a strictly higher GoodsQuality than data; equal quality does not count.
        List<PublicClass.BagData> ttp = GetListBag2Data();
        bool IsHave = false;

        for (int i = 0; i < ttp.Count; i++)
        {
            if (ttp[i].EquipmentId > 0)
            {
                continue;
            }
            if (ttp[i].GoodsType == data.GoodsType && ttp[i].GoodsQuality > data.GoodsQuality && ttp[i].WhereId == 0)
            {
                IsHave = true;
                break;
            }
        }
        return IsHave;
    }

    /// <summary>
    /// 获取单个物品数据:返回数据：单个物品数据
    /// </summary>
    public PublicClass.BagData GetOneBagData(int Place)
    {
        // Finds a props stack by unique Id; returns null when none matches.
        return mListBagData.Find(x => x.Id == Place);
    }

    /// <summary>
    /// 获取单个物品显示数据:返回数据：单个物品数据
    /// </summary>
    public void SetOneBagData(int Showid , int id)
    {
        // Writes Showid into the props stack with unique Id id, only when its GoodsType is 1 or 2;
        // nothing is returned.
        for (int i = 0; i < mListBagData.Count; i++)
        {
            if (mListBagData[i].Id == id)
            {
                if (mListBagData[i].GoodsType == 1 || mListBagData[i].GoodsType == 2)
                {
                    mListBagData[i].ShowId = Showid;
                }
            }
        }
    }

    /// <summary>
    /// 获取单个宝物数据:返回数据：单个宝物数据
    /// </summary>
    public PublicClass.BagData GetOneBag2Data(int Place)
    {
        // Finds a treasure by unique Id; returns null when none matches.
        return mListBag2Data.Find(x => x.Id == Place);
    }

    /// <summary>
    ///  获取类型物品数据:返回数据：类型物品数据
    /// </summary>
    public List<PublicClass.BagData> GetBagDataByGoodsType(int type)
    {
        // Picks a source list by type, then keeps entries whose GoodsType equals type. Type 1 uses
        // the sorted props list, any other type up to 2 the star-ordered GetListBagData2, and
        // types above 2 the sorted treasure list, which also sorts mListBag2Data in place. Returns
        // null rather than an empty list when nothing matches; e.g. type 0 ends in null because
        // GetListBagData2 only holds GoodsType 2.
        List<PublicClass.BagData> mTemplist = new List<PublicClass.BagData>();
        List<PublicClass.BagData> mTemplist2 = new List<PublicClass.BagData>();
        if (type <= 2)
        {
            if (type == 1)
            {
                mTemplist = GetListBagData(1, 1);
            }
            else
            {
                mTemplist = GetListBagData2();
            }
        }
        else
        {
            mTemplist = GetListBagData(2, 1);
        }

        foreach (var item in mTemplist)
        {
            if (item.GoodsType == type)
            {
                mTemplist2.Add(item);
            }
        }

        if (mTemplist2 != null && mTemplist2.Count > 0)
        {
            return new List<PublicClass.BagData>(mTemplist2);
        }
        return null;
    }

    /// <summary>
    /// Sort order for bag lists: entries with WhereId 1 or more first, then Use 0 before Use 1,
    /// then higher DiamondsLv, star, level and quality, and finally higher GoodsId. E.g. two unworn
    /// entries with equal Use and DiamondsLv 2 and 1 put the 2 first.
    /// </summary>
    private int CompareList(PublicClass.BagData a, PublicClass.BagData b)
    {
        // Any WhereId of 1 or more ranks as 1, so worn entries are not ordered among themselves by
        // position.
        int arank = a.WhereId;
        int brank = b.WhereId;
        if (arank >= 1)
        {
            arank = 1;
        }
        if (brank >= 1)
        {
            brank = 1;
        }
        if (brank.CompareTo(arank) == 0)
        {
            if (a.Use.CompareTo(b.Use) == 0)
            {
                if (b.DiamondsLv.CompareTo(a.DiamondsLv) == 0)
                {
                    if (b.GoodsStar.CompareTo(a.GoodsStar) == 0)
                    {
                        if (b.GoodsLv.CompareTo(a.GoodsLv) == 0)
                        {
                            if (b.GoodsQuality.CompareTo(a.GoodsQuality) == 0)
                            {
                                return b.GoodsId.CompareTo(a.GoodsId);
                            }
                            else
                            {
                                return b.GoodsQuality.CompareTo(a.GoodsQuality);
                            }
                        }
                        else
                        {
                            return b.GoodsLv.CompareTo(a.GoodsLv);
                        }
                    }
                    else
                    {
                        return b.GoodsStar.CompareTo(a.GoodsStar);
                    }
                }
                else
                {
                    return b.DiamondsLv.CompareTo(a.DiamondsLv);
                }
            }
            else
            {
                return a.Use.CompareTo(b.Use);
            }
        }
        else
        {
            return brank.CompareTo(arank);
        }

    }

    /// <summary>
    /// 获取（物品/宝物数据）根据物品类型或者是副本选卖的数据
    /// </summary>
    public List<PublicClass.BagData> GetListBagData(int goodsType, int isSell)
    {
        // goodsType 1 means props and 2 treasures; isSell 1 gives all of that kind and 2 only
        // sellable ones. Sellable props are GoodsType 1 with a price above 0 and Use 1; sellable
        // treasures are type 3 or 4 with a price above 0, at most 3 stars and WhereId 0. Any other
        // pair returns an empty list. Results are sorted with CompareList.
        List<PublicClass.BagData> mStrengthenData = new List<PublicClass.BagData>();
        if (goodsType == 1)
        {
            if (isSell == 1)
            {
                for (int i = 0; i < mListBagData.Count; i++)
                {
                    if (mListBagData[i].GoodsType == 1 || mListBagData[i].GoodsType == 2)
                    {
                        mStrengthenData.Add(mListBagData[i]);
                    }
                }
                mStrengthenData.Sort(CompareList);
            }
            else if (isSell == 2)
            {
                for (int i = 0; i < mListBagData.Count; i++)
                {
                    if (mListBagData[i].GoodsType == 1 && mListBagData[i].GoodsSellPrice > 0 && mListBagData[i].Use == 1)
                    {
                        mStrengthenData.Add(mListBagData[i]);
                    }
                }
                mStrengthenData.Sort(CompareList);
            }
        }
        else if (goodsType == 2)
        {
            if (isSell == 1)
            {
                // Here the stored treasure list itself is sorted before the copy is made, so this
                // call also reorders mListBag2Data.
                mStrengthenData = mListBag2Data;
                mStrengthenData.Sort(CompareList);
            }
            else if (isSell == 2)
            {
                for (int i = 0; i < mListBag2Data.Count; i++)
                {
                    if (mListBag2Data[i].GoodsType == 3 || mListBag2Data[i].GoodsType == 4)
                    {
                        if (mListBag2Data[i].GoodsSellPrice > 0 && mListBag2Data[i].GoodsStar <= 3 && mListBag2Data[i].WhereId == 0)
                        {
                            mStrengthenData.Add(mListBag2Data[i]);
                        }
                    }
                }
                mStrengthenData.Sort(CompareList);
            }
        }

        return new List<PublicClass.BagData>(mStrengthenData);
    }

    /// <summary>
    /// 获取副本中背包物品数据
    /// </summary>
    public List<PublicClass.BagData> GetListBagData2()
    {
        // Props of GoodsType 2 ordered by star from 5 down to 1, keeping list order within each
        // star; stars outside 1 to 5 are left out.
        List<PublicClass.BagData> mStrengthenData = new List<PublicClass.BagData>();
        for (int i = 0; i < mListBagData.Count; i++)
        {
            if (mListBagData[i].GoodsType == 2 && mListBagData[i].GoodsStar == 5)
            {
                mStrengthenData.Add(mListBagData[i]);
            }
        }
        for (int i = 0; i < mListBagData.Count; i++)
        {
            if (mListBagData[i].GoodsType == 2 && mListBagData[i].GoodsStar == 4)
            {
                mStrengthenData.Add(mListBagData[i]);
            }
        }
        for (int i = 0; i < mListBagData.Count; i++)
        {
            if (mListBagData[i].GoodsType == 2 && mListBagData[i].GoodsStar == 3)
            {
                mStrengthenData.Add(mListBagData[i]);
            }
        }
        for (int i = 0; i < mListBagData.Count; i++)
        {
            if (mListBagData[i].GoodsType == 2 && mListBagData[i].GoodsStar == 2)
            {
                mStrengthenData.Add(mListBagData[i]);
            }
        }
        for (int i = 0; i < mListBagData.Count; i++)
        {
            if (mListBagData[i].GoodsType == 2 && mListBagData[i].GoodsStar == 1)
            {
                mStrengthenData.Add(mListBagData[i]);
            }
        }
        return new List<PublicClass.BagData>(mStrengthenData);
    }

    /// <summary>
    /// 获取背包类型
    /// </summary>
    /// <returns></returns>
    public bool GetBagType()
    {
        return mBagType;
    }

    /// <summary>
    /// 设置背包类型
    /// </summary>
    public void SetBagType(bool bol)
    {
        // Besides storing the static flag, resets the general logic's change type to false.
        mBagType = bol;
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeType(false);
    }

    public int GetBagType1()
    {
        return mBagType1;
    }

    public void SetBagType1(int bol)
    {
        mBagType1 = bol;
        // Same reset of the general logic's change type as SetBagType.
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeType(false);
    }

    /// <summary>
    /// 获取战斗背包类型
    /// </summary>
    /// <returns></returns>
    public bool GetCombatType()
    {
        return mCombatType;
    }

    /// <summary>
    /// 设置战斗背包类型
    /// </summary>
    public void SetCombatType(bool bol)
    {
        // Leaving combat posts superscript refreshes for WAREHOUSE and DAIMON, so badges that
        // pushes did not refresh during combat are updated.
        mCombatType = bol;
        if (bol == false)
        {
            PublicClass.MAINUISUPERSCRIPT tempmainuisuperscript = PublicClass.MAINUISUPERSCRIPT.WAREHOUSE;
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", tempmainuisuperscript);
            tempmainuisuperscript = PublicClass.MAINUISUPERSCRIPT.DAIMON;
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", tempmainuisuperscript);
        }
    }

    /// <summary>
    /// 背包物品容量的最大最大值的获取
    /// </summary>
    /// <returns></returns>
    public int GetBagGoodsCapacityMaxNum()
    {
        return mBagGoodsCapacityMaxNum;
    }

    /// <summary>
    /// 宝物容量的最大值的获取
    /// </summary>
    /// <returns></returns>
    public int GetBagTreasureCapacityMaxNum()
    {
        return mBagTreasureCapacityMaxNum;
    }

    /// <summary>
    /// 获取强化物品id
    /// </summary>
    public int GetMainBagStrengthenId()
    {
        return mMainBagStrengthenId;
    }

    /// <summary>
    /// 设置强化物品Id
    /// </summary>
    public void SetMainBagStrengthenId(int bol)
    {
        // Must be set before SendBagTreasureStrengthenWithUpLv and GetListBagDataStrengthenData,
        // which both read the static field.
        mMainBagStrengthenId = bol;
    }

    /// <summary>
    /// 改变强化物品Id
    /// </summary>
    public void ChangeMainBagStrengthenId(bool bol, int id)
    {
        // Sets Choose on the treasure with this unique Id; chosen treasures are the materials
        // sent, and then removed, by the strengthen request.
        for (int i = 0; i < mListBag2Data.Count; i++)
        {
            if (mListBag2Data[i].Id == id)
            {
                mListBag2Data[i].Choose = bol;
            }
        }
    }

    /// <summary>
    /// 获取当前物品背包中的指定物品数量：good_id是配表id number为需要减去的数量
    /// </summary>
    public void ChangeMainBagStrengthenId(int goodid, int num)
    {
        // Takes num units of config id goodid out of the props stacks. Stacks smaller than what
        // remains are removed and their count subtracted; a stack equal to what remains is removed
        // and the method ends; then the first stack larger than the rest is reduced by it. E.g.
        // stacks of 3 and 10 with num 5 leave one stack of 8.
        for (int i = 0; i < mListBagData.Count; i++)
        {
            if (mListBagData[i].GoodsId == goodid)
            {
                if (mListBagData[i].GoodsNum - num < 0)
                {
                    num -= mListBagData[i].GoodsNum;
                    mListBagData.Remove(mListBagData[i]);
                }
                else if (mListBagData[i].GoodsNum - num == 0)
                {
                    mListBagData.Remove(mListBagData[i]);
                    return;
                }
            }
        }
        // When no stack is larger than what remains, nothing more is taken and only a debug line
        // is logged.
        for (int i = 0; i < mListBagData.Count; i++)
        {
            if (mListBagData[i].GoodsId == goodid)
            {
                if (mListBagData[i].GoodsNum - num > 0)
                {
                    mListBagData[i].GoodsNum -= num;
                    break;
                }
                else  
                {
                    if (DebugLogSwitch)
                    {
                        Debug.Log("物品数量不足！");
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据物品的id获取背包中该物品数量
    /// </summary>
    public int GetGoodsNumFromId(int id)
    {
        // Searches sources in order and stops at the first with a non-zero total: props stacks by
        // GoodsId, then treasures, then equipment by EquipMainId summing GoodsNum, then generals
        // by GeneralId counting 1 each. E.g. props stacks of 4 and 6 return 10 without looking
        // further.
        int num = 0;
        List<PublicClass.BagData> mData = GetHRLogicBag().GetListBagData();
        for (int i = 0; i < mData.Count; i++)
        {
            if (mData[i].GoodsId == id)
            {
                num += mData[i].GoodsNum;
            }
        }
        if (num == 0)
        {
            List<PublicClass.BagData> mData1 = GetHRLogicBag().GetListBag2Data();
            for (int i = 0; i < mData1.Count; i++)
            {
                if (mData1[i].GoodsId == id)
                {
                    num += mData1[i].GoodsNum;
                }
            }            
        }
        if (num == 0)
        {
            List<PublicClass.EquipmentData> mData2 = HRLogicEquipment.GetHRLogicEquipment().GetAllListEquipmentData();
            for (int i = 0; i < mData2.Count; i++)
            {
                if (mData2[i].EquipMainId == id)
                {
                    num += mData2[i].GoodsNum;
                }
            }
        }
        if (num == 0)
        {
            List<PublicClass.MilitaryGeneralData> mData3 = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData();
            for (int i = 0; i < mData3.Count; i++)
            {
                if (mData3[i].GeneralId == id)
                {
                    num += 1;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// 获取可替代强化宝物的背包数据
    /// </summary>
    public List<PublicClass.BagData> GetListBagDataStrengthenData()
    {
        // Lists treasures that can be fed into the treasure in mMainBagStrengthenId. Each
        // candidate needs a config id other than 1, no EquipmentId, WhereId 0, NowExp not
        // negative, the target's GoodsType, and a unique Id other than the target's. The target
        // must be in mListBag2Data, since its GoodsType is read for each candidate.
        List<PublicClass.BagData> mStrengthenData = new List<PublicClass.BagData>();
        PublicClass.BagData bag2data = GetOneBag2Data(mMainBagStrengthenId);
        // Six passes set the order: star 5+ with quality below 3, star 4 below 3, star 5+ at 3 or
        // above, star 4 at 3 or above, star 3 above 3, then star 2 or less at any quality. A star
        // 3 treasure of quality 3 or less matches none of them.
        for (int i = 0; i < mListBag2Data.Count; i++)
        {
            if (mListBag2Data[i].GoodsId != 1
                && mListBag2Data[i].EquipmentId == 0 && mListBag2Data[i].WhereId == 0
                && mListBag2Data[i].NowExp >= 0 && bag2data.GoodsType == mListBag2Data[i].GoodsType
                && mListBag2Data[i].GoodsStar >= 5 && mListBag2Data[i].GoodsQuality < 3
                && mListBag2Data[i].Id != mMainBagStrengthenId)
            {
                mStrengthenData.Add(mListBag2Data[i]);
            }
        }
        for (int i = 0; i < mListBag2Data.Count; i++)
        {
            if (mListBag2Data[i].GoodsId != 1
                && mListBag2Data[i].EquipmentId == 0 && mListBag2Data[i].WhereId == 0
                && mListBag2Data[i].NowExp >= 0 && bag2data.GoodsType == mListBag2Data[i].GoodsType
                && mListBag2Data[i].GoodsStar == 4 && mListBag2Data[i].GoodsQuality < 3
                && mListBag2Data[i].Id != mMainBagStrengthenId)
            {
                mStrengthenData.Add(mListBag2Data[i]);
            }
        }
        for (int i = 0; i < mListBag2Data.Count; i++)
        {
            if (mListBag2Data[i].GoodsId != 1
                && mListBag2Data[i].EquipmentId == 0 && mListBag2Data[i].WhereId == 0
                && mListBag2Data[i].NowExp >= 0 && bag2data.GoodsType == mListBag2Data[i].GoodsType
                && mListBag2Data[i].GoodsStar >= 5 && mListBag2Data[i].GoodsQuality >= 3
                && mListBag2Data[i].Id != mMainBagStrengthenId)
            {
                mStrengthenData.Add(mListBag2Data[i]);
            }
        }
        for (int i = 0; i < mListBag2Data.Count; i++)
        {
            if (mListBag2Data[i].GoodsId != 1
                && mListBag2Data[i].EquipmentId == 0 && mListBag2Data[i].WhereId == 0
                && mListBag2Data[i].NowExp >= 0 && bag2data.GoodsType == mListBag2Data[i].GoodsType
                && mListBag2Data[i].GoodsStar == 4 && mListBag2Data[i].GoodsQuality >= 3
                && mListBag2Data[i].Id != mMainBagStrengthenId)
            {
                mStrengthenData.Add(mListBag2Data[i]);
            }
        }
        for (int i = 0; i < mListBag2Data.Count; i++)
        {
            if (mListBag2Data[i].GoodsId != 1
                && mListBag2Data[i].EquipmentId == 0 && mListBag2Data[i].WhereId == 0
                && mListBag2Data[i].NowExp >= 0 && bag2data.GoodsType == mListBag2Data[i].GoodsType
                && mListBag2Data[i].GoodsStar == 3 && mListBag2Data[i].GoodsQuality > 3
                && mListBag2Data[i].Id != mMainBagStrengthenId)
            {
                mStrengthenData.Add(mListBag2Data[i]);
            }
        }
        for (int i = 0; i < mListBag2Data.Count; i++)
        {
            if (mListBag2Data[i].GoodsId != 1
                && mListBag2Data[i].EquipmentId == 0 && mListBag2Data[i].WhereId == 0
                && mListBag2Data[i].NowExp >= 0 && bag2data.GoodsType == mListBag2Data[i].GoodsType
                && mListBag2Data[i].GoodsStar <= 2 && mListBag2Data[i].Id != mMainBagStrengthenId)
            {
                mStrengthenData.Add(mListBag2Data[i]);
            }
        }
        return new List<PublicClass.BagData>(mStrengthenData);
    }

    /// <summary>
    /// 设置已穿戴装备位置
    /// </summary>
    public void SetBag2DataUseByIDAndLocation(int id, int location, string name)
    {
        // Puts the treasure with this Id at location and stores name in Equipment; any other
        // treasure of the same GoodsType already at the same non-zero location is taken off.
        // Location 0 only unequips the target. The Id should be in the list, because its GoodsType
        // is read whenever another entry shares the location.
        PublicClass.BagData bag2data = GetOneBag2Data(id);

        for (int i = 0; i < mListBag2Data.Count; i++)
        {
            if (mListBag2Data[i].Id == id)
            {
                mListBag2Data[i].WhereId = location;
                mListBag2Data[i].Equipment = name;
            }
            else if (mListBag2Data[i].Id != id && mListBag2Data[i].WhereId == location && mListBag2Data[i].GoodsType == bag2data.GoodsType && location != 0)                      //已穿戴相同
            {
                // Taken-off treasures get WhereId 0 and an empty Equipment name.
                mListBag2Data[i].WhereId = 0;
                mListBag2Data[i].Equipment = string.Empty;                
            }
        }
    }

    /// <summary>
    /// True when some stack of id1 and some stack of id2 both hold 0 or less; a pair where only one
    /// side is used up gives false. The use handlers turn true into a full props reload.
    /// </summary>
    private bool InputGoodsTypesChoose(int id1, int id2)
    {
        for (int i = 0; i < mListBagData.Count; i++)
        {
            if (mListBagData[i].GoodsId == id1 && mListBagData[i].GoodsNum <= 0)
            {
                for (int j = 0; j < mListBagData.Count; j++)
                {
                    if (mListBagData[j].GoodsId == id2 && mListBagData[j].GoodsNum <= 0)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 获取精炼/突破宝物背包中道具得Id
    /// </summary>
    public int GetMainBagRefiningId()
    {
        return mMainBagRefiningId;
    }

    /// <summary>
    /// 设置精炼/突破宝物背包中道具得Id
    /// </summary>
    public void SetMainBagRefiningId(int bol)
    {
        // Must be set before SendBagTreasureAdvanced, which reads the static field.
        mMainBagRefiningId = bol;
    }

    /// <summary>
    /// 获取图标路径id
    /// </summary>
    public int GetMainWayToGetId()
    {
        return mMainWayToGetId;
    }

    /// <summary>
    /// 设置设置图标路径id
    /// </summary>
    public void SetMainWayToGetId(int bol)
    {
        mMainWayToGetId = bol;
    }

    /// <summary>
    /// 获取当前使用道具类型
    /// </summary>
    /// <returns></returns>
    public int GetMainUseId()
    {
        return mMainUseId;
    }

    /// <summary>
    /// 设置当前使用道具类型
    /// </summary>
    public void SetMainUseId(int bol)
    {
        mMainUseId = bol;
    }

    /// <summary>
    /// 根据id获取身上装备
    /// </summary>
    public List<PublicClass.BagData> GetBagDatasByOnlyIdWithWearList(int id)
    {
        // Returns treasures whose WhereId equals id; id 0 returns every unworn treasure.
        List<PublicClass.BagData> mbagData = new List<PublicClass.BagData>();
        for (int i = 0; i < mListBag2Data.Count; i++)
        {
            if (mListBag2Data[i].WhereId == id)
            {
                mbagData.Add(mListBag2Data[i]);
            }
        }
        return new List<PublicClass.BagData>(mbagData);
    }

    /// <summary>
    /// 背包物品容量的上线
    /// </summary>
    public bool GetBagTypesSignExceedsCaps(int type)
    {
        // True when the bag is full. Type 1 compares the number of props stacks, not units, with
        // the props capacity.
        int num = 0;
        int num1 = 0;
        if (type == 1)
        {
            num = mListBagData.Count;
            num1 = mBagGoodsCapacityMaxNum;
        }
        else if (type == 2)
        {
            num = mListBag2Data.Count;
            // Type 2 leaves out treasures with an EquipmentId or a WhereId; e.g. 45 treasures with
            // 3 worn against capacity 45 give 42 and false.
            for (int i = 0; i < mListBag2Data.Count; i++)
            {
                if (mListBag2Data[i].EquipmentId != 0 || mListBag2Data[i].WhereId != 0)
                {
                    num--;
                    if (DebugLogSwitch)
                    {
                        Debug.Log("发现目标:" + mListBag2Data[i].EquipmentId);
                    }
                }
            }
            num1 = mBagTreasureCapacityMaxNum;
        }
        else
        {
            if (DebugLogSwitch)
            {
                Debug.LogError("背包类型错误");
            }
        }

        // Any other type leaves both counts at 0, so the comparison returns true.
        if (num >= num1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }



    /// <summary>
    /// 获取背包界面角标数量
    /// </summary>
    public int GetMainUIBagNewNum()
    {
        // Returns the counter minus one, so a fresh counter of 0 reads as -1 and one pushed entry
        // reads as 0.
        return mMainUIBagNewNum - 1;
    }

    /// <summary>
    /// 设置背包界面角标数量
    /// </summary>
    public void SetMainUIBagNewNum(int num)
    {
        mMainUIBagNewNum = num;
    }

    /// <summary>
    /// 获取发奖信息
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.PublicRewardData> GetListPublicRewardData()
    {
        // Returns a copy of the stored reward list so callers cannot change it.
        return new List<PublicClass.PublicRewardData>(mListPublicRewardData);
    }

    /// <summary>
    /// 显示发奖界面
    /// </summary>
    /// <param name="list"></param>
    public void ShowSceneToHRSceneBagTips(List<PublicClass.PublicRewardData> list)
    {
        // Clears the previous list, then keeps the caller's list object for
        // GetListPublicRewardData and opens HRSceneBagTips as a box panel.
        mListPublicRewardData.Clear();
        mListPublicRewardData = list; 
        GTSceneManager.GetInstance().ShowScene(typeof(HRSceneBagTips), PANELTYPE.PanelBox);
    }

    /// <summary>
    /// 获取发奖信息类型标记
    /// </summary>
    /// <returns></returns>
    public int GetPublicRewardDataType()
    {
        return mPublicRewardDataType;
    }

    /// <summary>
    /// 显示发奖界面
    /// </summary>
    /// <param name="type"></param>
    public void ShowSceneToHRSceneBagTipsGoods(int type)
    {
        // The type is stored before the scene opens so it is available through
        // GetPublicRewardDataType.
        mPublicRewardDataType = type;
        GTSceneManager.GetInstance().ShowScene(typeof(HRSceneBagTipsGoods), PANELTYPE.PanelBox);
    }

    /// <summary>
    /// Opens the bag scene leaving mBagType1 as it is; ShowSceneToHRSceneBag sets it to 1 first.
    /// </summary>
    private void ShowSceneToHRSceneBagAutomatic()
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBag), PANELTYPE.PanelBoxNoEffect, true, null, true); 
    }

    private void ShowSceneToHRSceneBag()
    {
        GetHRLogicBag().SetBagType1(1);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBag), PANELTYPE.PanelBoxNoEffect, true, null, true); 
    }

    /// <summary>
    /// Opens the equipment scene after setting its type1 to 3.
    /// </summary>
    private void ShowSceneToHRSceneBagChip()
    {
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(3);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment), PANELTYPE.PanelBoxNoEffect, true, null, true); 
    }

    /// <summary>
    /// Opens HRSceneBagSell with the equipment logic's type flag false; ShowSceneToHRSceneBagSell2
    /// sets it true and type1 to 3.
    /// </summary>
    private void ShowSceneToHRSceneBagSell()
    {
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType(false);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagSell), PANELTYPE.PanelBoxNoEffect, true, null, true);  
    }

    private void ShowSceneToHRSceneBagSell2()
    {
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(3);
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType(true);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagSell), PANELTYPE.PanelBoxNoEffect, true, null, true);   
    }



    //--------扩展
    private void ShowSceneToHRSceneBagExtended()
    {
        // Shows the props expansion price and asks for confirmation, naming
        // SendExpansionBigDataToLogic as the confirm handler. Price is 25 per 5 slots above 30,
        // plus 25: capacity 30 costs 25, 45 costs (15 / 5) * 25 + 25 = 100, and with integer
        // division 47 also costs 100.
        string ss = null;
        int i = mBagGoodsCapacityMaxNum - 30;
        i /= 5; i = i * 25 + 25;
        ss = PLocalization.Localize("UIPropsLabelMoreBig1").Replace("{0}", i.ToString());
        HRSceneManager.GetInstance().ShowScenePromptText(ss, "SendExpansionBigDataToLogic");
    }

    private void ShowSceneToHRSceneBagChipExtended()
    {
        // Same price rule for the treasure bag, also measured from 30, so its starting capacity of
        // 45 already costs 100.
        string ss = null;
        int i = mBagTreasureCapacityMaxNum - 30;
        i /= 5; i = i * 25 + 25;
        ss = PLocalization.Localize("UIPropsLabelMoreBig2").Replace("{0}", i.ToString());
        HRSceneManager.GetInstance().ShowScenePromptText(ss, "SendExpansionFragmentBigDataToLogic");
    }

    private void SendExpansionBigDataToLogic(Notification ev)
    {
        // Recomputes the price at confirm time from the current capacity and sends the expansion
        // only if JudgeRoleGoldIfEnough passes; the reply is forwarded to InitBagCarryNumberData.
        int i = mBagGoodsCapacityMaxNum - 30;
        i /= 5; i = i * 25 + 25;
        if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(i))
        {
            GetHRLogicBag().SendBagExpansion("InitBagCarryNumberData");
        }
    }

    private void SendExpansionFragmentBigDataToLogic(Notification ev)
    {
        // Treasure counterpart: recomputes the price and, if the role check passes, sends the
        // treasure expansion with InitEquipmentCarryNumberData as the reply name.
        int i = mBagTreasureCapacityMaxNum - 30;
        i /= 5; i = i * 25 + 25;
        if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(i))
        {
            GetHRLogicBag().SendBagExpansionFragment("InitEquipmentCarryNumberData");
        }
    }
}
