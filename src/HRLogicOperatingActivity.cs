/*
 * Client-side logic for four server-backed activities: two day-based ones and two repeat ones.
 * Each Send method shows the waiting scene, remembers a notification name from the caller, and
 * posts "SendPhpMessage" with a server message id, a handler name and a JSON body. The matching
 * Process method hides the waiting scene. On Result 0 it fills this object's fields and then opens
 * a scene (init) or builds a reward list (claim). Last, it posts the result under the remembered
 * name. Claim handlers read what an earlier successful init stored, so an init must succeed before
 * its claim.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;
public class HRLogicOperatingActivity:GTLogic 
{
    /// <summary>
    /// Holds the single object that GetInstance creates on first use and returns afterwards.
    /// </summary>
    protected static HRLogicOperatingActivity mInstance;
    /// <summary>
    /// Notification name given to SendRepeatedDailyRechargeInit. ProcessRepeatedDailyRechargeInit
    /// posts the server result under it on success and on failure. A second call before the reply
    /// arrives replaces it.
    /// </summary>
    private string mReturnRepeatedDailyRechargeInit;

    /// <summary>
    /// Starts at 1. In this class it is only written by SetActivityType and only read by
    /// GetActivityType.
    /// </summary>
    private int mActivityType = 1;
    //每日持续充值初始化返回参数
    private Dictionary<int,int> mStateListRecharge = new Dictionary<int, int>();
    /// <summary>
    /// Holds one entry per object in the server's "a" field. The day-based claim handlers use only
    /// the entries whose Day equals mNowPlace.
    /// </summary>
    private List<PublicClass.ActivityGoodsData> mActivityGoodsDataList = new List<PublicClass.ActivityGoodsData>();
    /// <summary>
    /// Read from server field "b". Both day-based claim handlers compare it with each goods entry's
    /// Day.
    /// </summary>
    private int mNowPlace;//当前位置
    /// <summary>
    /// Read from server field "c" by both day-based init handlers, the consumption one included.
    /// </summary>
    private int mTodayRecharge;//今日充值金额
    private string mActiviyName;
    private string mActiviyContent;
    /// <summary>
    /// mActivityTime, mActiviyName and mActiviyContent are written by all four init handlers, so
    /// they hold the values from whichever init succeeded last.
    /// </summary>
    public int GetActivityTime { get { return mActivityTime; } }
    public string GetActiviyName { get { return mActiviyName; } }
    public string GetActiviyContent { get { return mActiviyContent; } }

    public int GetNowPlace { get { return mNowPlace; } }
    public int GetTodayRecharge { get { return mTodayRecharge;}}
    /// <summary>
    /// These getters return the live collections themselves, so callers see every later Clear and
    /// Add made by the handlers.
    /// </summary>
    public Dictionary<int, int> GetStateListRecharge { get { return mStateListRecharge; } }
    public List<PublicClass.ActivityGoodsData> GetActivityGoodsDataList { get { return mActivityGoodsDataList; } }
    /// <summary>
    /// Read from field "e" of every init reply.
    /// </summary>
    private int mActivityTime;
    //每日持续充值领奖过后返回的参数
    private string mReturnRepeatedDailyRechargeClick;

    /// <summary>
    /// Caller-given notification names for the day-based consumption pair, used the same way as
    /// mReturnRepeatedDailyRechargeInit.
    /// </summary>
    private string mReturnRepeatedDailyConsumptionInit;
    private string mReturnRepeatedDailyConsumptionClick;
    /// <summary>
    /// Rebuilt on each successful claim reply of any of the four activities, so it holds the
    /// rewards of the most recent claim.
    /// </summary>
    private List<PublicClass.PublicRewardData> mPublicRewardDataList = new List<PublicClass.PublicRewardData>();
    public List<PublicClass.PublicRewardData> GetPublicRewardDataList { get { return mPublicRewardDataList; } }


    /// <summary>
    /// Raw "a" string of the repeat init replies: pieces of the form "id-num" joined by
    /// underscores, kept unsplit until copied into mStrList.
    /// </summary>
    private string mReGoodsList;
    /// <summary>
    /// mBaseGold, mTotalGold and mNowGold come from fields "b", "c" and "d" of the repeat init
    /// replies. Each successful repeat claim subtracts mBaseGold from mNowGold locally.
    /// </summary>
    private int mBaseGold;
    private int mTotalGold;
    private int mNowGold;
    public int GetBaseGold { get { return mBaseGold; } }
    public int GetTotalGold { get { return mTotalGold; } }
    public int GetNowGold { get { return mNowGold; } }
    /// <summary>
    /// Pieces of mReGoodsList. For example, "101-5_202-1" gives "101-5" and "202-1". The repeat
    /// claim handlers parse these into rewards.
    /// </summary>
    private List<string> mStrList = new List<string>();
    public List<string> GetStrList { get { return mStrList; } }

    /// <summary>
    /// Caller-given notification names for the repeat recharge and repeat consumption pairs. Each
    /// is posted by its Process method with the reply.
    /// </summary>
    private string mReturnReRechargeInit;
    private string mReturnReRechargeClick;

    private string mReturnReConsumptionInit;
    private string mReturnReConsumptionClick;
	public HRLogicOperatingActivity () 
    {
		
	}
    /// <summary>
    /// Creates the object through GTLogic.InstanceLogic only while mInstance is null, then returns
    /// that same object on every later call.
    /// </summary>
    public static HRLogicOperatingActivity GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = GTLogic.InstanceLogic<HRLogicOperatingActivity>();
        }
        return mInstance;
    }
    protected override void OnClearData()
    {
        base.OnClearData();
    }

    /// <summary>
    /// Keeps the base registration first and then adds this object's observers by name.
    /// </summary>
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        RegisterMessage();
    }
    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
        // Each name here also appears as the handler name passed to MessageData in one Send method
        // and as the name of one private Process method. Keep all three identical when renaming.
        NotificationCenter.DefaultCenter().AddObserver(this,"ProcessRepeatedDailyRechargeInit");
        NotificationCenter.DefaultCenter().AddObserver(this,"ProcessRepeatedDailyRechargeClick");
        NotificationCenter.DefaultCenter().AddObserver(this,"ProcessRepeatedDailyConsumptionInit");
        NotificationCenter.DefaultCenter().AddObserver(this,"ProcessRepeatedDailyConsumptionClick");
        NotificationCenter.DefaultCenter().AddObserver(this,"ProcessReRechargeInit");
        NotificationCenter.DefaultCenter().AddObserver(this,"ProcessReRechargeClick");
        NotificationCenter.DefaultCenter().AddObserver(this,"ProcessReConsumptionInit");
        NotificationCenter.DefaultCenter().AddObserver(this,"ProcessReConsumptionClick");
    }

    public void RegisterOnlyReceiveMessage()
    {
    }

    /// <summary>
    /// Stores the value as given. No range check is made.
    /// </summary>
    public void SetActivityType(int type)
    {
        mActivityType = type;
    }

    public int GetActivityType()
    {
        return mActivityType;
    }

    /// <summary>
    /// 每日持续充值处理
    /// </summary>
    public void SendRepeatedDailyRechargeInit(string funtion)
    {
        // The matching Process method hides this waiting scene again before it looks at the
        // result.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // Stored so the reply handler can forward the result to whoever started the request.
        mReturnRepeatedDailyRechargeInit = funtion;
        // The init request has no parameters, so an empty dictionary is serialized.
        Dictionary<string, string> requestFormat = new Dictionary<string, string>();
        string jsonString = PublicFunction.TransToJson(requestFormat);
        //发送消息
        MessageData messageData = new MessageData(SERVERMESSAGE.G_DAIlYSUMTOPUP_INIT, "ProcessRepeatedDailyRechargeInit", jsonString);
        // messageData carries the server message id, the handler name registered in
        // RegisterMessage and the JSON body to whichever observer handles "SendPhpMessage".
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 处理每日持续充值初始化返回参数
    /// </summary>
    private void ProcessRepeatedDailyRechargeInit( Notification ev )
    {
        ResultData result = ev.data as ResultData;
        // Hidden before the result check, so a failed reply also removes the waiting scene.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // Only Result 0 is parsed. Any other value leaves every field and list untouched, and the
        // result is only forwarded below.
        if (result.Result == 0)
        {
            // Cleared first so a repeated init does not mix old and new entries. Dictionary.Add
            // below also throws ArgumentException on a key that is already present, so the clear
            // is needed for it too.
            mStateListRecharge.Clear();
            mActivityGoodsDataList.Clear();

            Dictionary<string, Dictionary<string, Dictionary<string,string>>> serverDataDic = new Dictionary<string, Dictionary<string, Dictionary<string,string>>>();

            // The reply decodes into nested dictionaries. "a" is taken out as a dictionary of
            // per-day dictionaries, and "b" through "g" are read from the same decoded object with
            // the int and string helpers.
            PublicFunction.DecodeJson(result.JsonData, out serverDataDic);
            Dictionary<string, Dictionary<string, string>> rewardDataDic =PublicFunction.GetDicFromDic(serverDataDic, "a");
            mNowPlace = PublicFunction.GetIntFromDic(serverDataDic, "b");
            mTodayRecharge = PublicFunction.GetIntFromDic(serverDataDic, "c");
            string receiveStr = PublicFunction.GetStringFromDic(serverDataDic, "d");
            mActivityTime = PublicFunction.GetIntFromDic(serverDataDic, "e");
            mActiviyName = PublicFunction.GetStringFromDic(serverDataDic, "f");
            mActiviyContent = PublicFunction.GetStringFromDic(serverDataDic, "g");
            // For example, "1-0_2-1" splits into "1-0" and "2-1", giving {1:0, 2:1}. A piece
            // without '-' is skipped. A non-numeric part makes int.Parse throw FormatException,
            // and a repeated first number makes Add throw.
            string[] strPackage = receiveStr.Split('_');
            for (int i = 0; i < strPackage.Length; i++)
            {
                string[] strList = strPackage[i].Split('-');
                if (strList.Length > 1)
                {
                    mStateListRecharge.Add(int.Parse(strList[0]), int.Parse(strList[1]));
                }
            }
            // Each value under "a" becomes one ActivityGoodsData. The list follows the
            // dictionary's enumeration order, not the Day values.
            foreach (Dictionary<string, string> _Dic in rewardDataDic.Values)
            {
                PublicClass.ActivityGoodsData dataGoodsData = new PublicClass.ActivityGoodsData();
                int Day = PublicFunction.GetIntFromDic(_Dic, "Day");
                string PrizeStr = PublicFunction.GetStringFromDic(_Dic, "PrizeStr");
                LogManager.Log(this, "PrizeStr ==="+PrizeStr);
                // PrizeStr pieces stay as strings; for example, "101-5_202-1" gives two entries.
                // They are parsed into ids and counts only when a claim reply arrives.
                string[] strPrize = PrizeStr.Split('_');
                // The server's "LimitGolds" value is stored on the entry as LimitGold.
                int LimitGolds = PublicFunction.GetIntFromDic(_Dic, "LimitGolds");
                List<string> strList = new List<string>();
                for (int i = 0; i < strPrize.Length; i++)
                {
                    strList.Add(strPrize[i]);
                }
                dataGoodsData.Day = Day;
                dataGoodsData.LimitGold = LimitGolds;
                dataGoodsData.ActivityGoodsList = strList;
                mActivityGoodsDataList.Add(dataGoodsData);
            }
            // Opens HRSceneContinuousRecharge only after every field and list above has been
            // filled.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneContinuousRecharge), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }

        // Posted on success and on failure with the same ResultData, so the caller reads Result
        // itself.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRepeatedDailyRechargeInit, result);
    }

    /// <summary>
    /// 每日持续充值奖励领取过后的处理
    /// </summary>
    public void SendRepeatedDailyRechargeClick(string funtion,int a)
    {
        // Same waiting-scene handling and callback bookkeeping as the init request, but with the
        // claim message id.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnRepeatedDailyRechargeClick = funtion;
        Dictionary<string, string> requestFormat = new Dictionary<string, string>();
        // The server receives a plus one: a = 0 is sent as "1", and a = 2 as "3".
        requestFormat.Add("a", (a + 1).ToString());
        string jsonString = PublicFunction.TransToJson(requestFormat);
        //发送消息
        MessageData messageData = new MessageData(SERVERMESSAGE.G_DAIlYSUMTOPUP_GETPRIZE, "ProcessRepeatedDailyRechargeClick", jsonString);
        // The reply is routed by the name ProcessRepeatedDailyRechargeClick, which RegisterMessage
        // observes.
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 处理每日持续充值奖励领取过后返回参数
    /// </summary>
    private void ProcessRepeatedDailyRechargeClick( Notification ev )
    {
        ResultData result = ev.data as ResultData;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // On success the reward list is built from locally stored init data. The reply's JsonData
        // is not read.
        if (result.Result == 0)
        {
            // Cleared even when no goods entry matches mNowPlace, which leaves the list empty.
            mPublicRewardDataList.Clear();
            for (int i = 0; i < mActivityGoodsDataList.Count; i++)
            {
                // Compares against mActivityGoodsDataList and mNowPlace from the last successful
                // day-based init. With no init yet, the list is empty and no rewards are produced.
                if (mActivityGoodsDataList[i].Day==mNowPlace)
                {
                    List<string> strList = mActivityGoodsDataList[i].ActivityGoodsList;
                    for (int j = 0; j < strList.Count; j++)
                    {
                        // Each piece must be "id-num"; for example, "101-5" gives Id 101 and Num
                        // 5. A piece without '-' throws IndexOutOfRangeException at newBg[1].
                        string[] newBg = strList[j].Split('-');
                        PublicClass.PublicRewardData RewardDataClass = new PublicClass.PublicRewardData();
                        RewardDataClass.Id = int.Parse(newBg[0]);
                        RewardDataClass.Num = int.Parse(newBg[1]);
                        //看看是道具还是装备或者武将
                        int imageId = HRLogicTips.GetInstance().GetPropsImageIDForID(RewardDataClass.Id, MakeAssetType.PropIcon);
                        // The image id is looked up for every reward before the type branch, so
                        // types with no branch below still get one.
                        RewardDataClass.ImageId = imageId;
                        // The type picks the data table that supplies Name and Level. A type
                        // matching none of the branches leaves Name and Level at their defaults.
                        PublicClass.TIPSTYPE tipstype = HRLogicTips.GetInstance().
                             GetTipsTypeforID(RewardDataClass.Id);
                        if (tipstype == PublicClass.TIPSTYPE.Equipment)
                        {
                            PublicClass.EquipmentData equipdata =
                                HRXmlEquipment.GetInstance().GetEquipmentDataforID(RewardDataClass.Id);
                                RewardDataClass.Name = equipdata.EquipName;
                            // Equipment star level is shifted down by one: 3 gives Level 2 and 1
                            // gives 0. A value of 0 or below gives Level 1.
                            if (equipdata.EquipSTARlEVEL>0)
                            {
                                RewardDataClass.Level = equipdata.EquipSTARlEVEL-1;
                            }
                            else
                            {
                                RewardDataClass.Level = 1;
                            }
                        }
                        else if (tipstype == PublicClass.TIPSTYPE.Generals)
                        {
                            PublicClass.MilitaryGeneralData militarydata =
                                HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(RewardDataClass.Id);
                                RewardDataClass.Name = militarydata.Name;
                            // Generals follow the same rule on Star: 5 gives 4, and 0 or below
                            // gives 1.
                            if (militarydata.Star > 0)
                            {
                                RewardDataClass.Level = militarydata.Star - 1;
                            }
                            else
                            {
                                RewardDataClass.Level = 1;
                            }
                        }
                        else if (tipstype == PublicClass.TIPSTYPE.Props)
                        {
                            PublicClass.PropsData propdata =
                                HRXmlProps.GetInstance().GetPropsDataForID(RewardDataClass.Id);
                                RewardDataClass.Name = propdata.Name;
                            // Props keep Quality unchanged: 4 gives Level 4. A value of 0 or below
                            // gives 1.
                            if (propdata.Quality > 0)
                            {
                                RewardDataClass.Level = propdata.Quality;
                            }
                            else
                            {
                                RewardDataClass.Level = 1;
                            }
                        }
                        else if (tipstype == PublicClass.TIPSTYPE.Treasure)
                        {
                            // Treasure reads the equipment table by the same id and uses the
                            // equipment star rule.
                            PublicClass.EquipmentData equipdata =
                                HRXmlEquipment.GetInstance().GetEquipmentDataforID(RewardDataClass.Id);
                                RewardDataClass.Name = equipdata.EquipName;
                            if (equipdata.EquipSTARlEVEL > 0)
                            {
                                RewardDataClass.Level = equipdata.EquipSTARlEVEL - 1;
                            }
                            else
                            {
                                RewardDataClass.Level = 1;
                            }
                        }
                        else if (tipstype == PublicClass.TIPSTYPE.Fashion)
                        {
                            // Fashion data comes from the equipment reader. Stars follow the
                            // minus-one rule, with 1 when the value is 0 or below.
                            PublicClass.FashionData fashiondata = HRXmlEquipment.GetInstance().GetFashionDataforID(RewardDataClass.Id);
                                    RewardDataClass.Name = fashiondata.Fashion;
                                if (fashiondata.Stars > 0)
                                {
                                    RewardDataClass.Level = fashiondata.Stars - 1;
                                }
                                else
                                {
                                    RewardDataClass.Level = 1;
                                }
                        }
                        // Added after the type branch, so every piece of the matching day adds
                        // exactly one entry, whatever its type.
                        mPublicRewardDataList.Add(RewardDataClass);

                    }
                }
            }
            
        }

        // Forwarded on failure too. In that case mPublicRewardDataList still holds the previous
        // claim's rewards.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRepeatedDailyRechargeClick, result);
    }


    /// <summary>
    /// 每日持续消费初始化
    /// </summary>
    public void SendRepeatedDailyConsumptionInit(string funtion)
    {
        // Same flow as SendRepeatedDailyRechargeInit, but with the consumption init message id and
        // its own callback name.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnRepeatedDailyConsumptionInit = funtion;
        Dictionary<string, string> requestFormat = new Dictionary<string, string>();
        string jsonString = PublicFunction.TransToJson(requestFormat);
        //发送消息
        MessageData messageData = new MessageData(SERVERMESSAGE.G_DAIlYSUMCOMSUME_INIT, "ProcessRepeatedDailyConsumptionInit", jsonString);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 处理每日持续消费初始化返回参数
    /// </summary>
    private void ProcessRepeatedDailyConsumptionInit(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        if (result.Result == 0)
        {
            // Writes into the same dictionary, goods list and fields as the recharge init. After
            // this reply, the getters with Recharge in their names return consumption data.
            mStateListRecharge.Clear();
            mActivityGoodsDataList.Clear();

            Dictionary<string, Dictionary<string, Dictionary<string, string>>> serverDataDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            PublicFunction.DecodeJson(result.JsonData, out serverDataDic);
            Dictionary<string, Dictionary<string, string>> rewardDataDic = PublicFunction.GetDicFromDic(serverDataDic, "a");
            mNowPlace = PublicFunction.GetIntFromDic(serverDataDic, "b");
            mTodayRecharge = PublicFunction.GetIntFromDic(serverDataDic, "c");
            string receiveStr = PublicFunction.GetStringFromDic(serverDataDic, "d");
            mActivityTime = PublicFunction.GetIntFromDic(serverDataDic, "e");
            mActiviyName = PublicFunction.GetStringFromDic(serverDataDic, "f");
            mActiviyContent = PublicFunction.GetStringFromDic(serverDataDic, "g");
            // Uses the same "x-y" underscore parsing as the recharge handler, with the same
            // exceptions on malformed or repeated pieces.
            string[] strPackage = receiveStr.Split('_');
            for (int i = 0; i < strPackage.Length; i++)
            {
                string[] strList = strPackage[i].Split('-');
                if (strList.Length > 1)
                {
                    mStateListRecharge.Add(int.Parse(strList[0]), int.Parse(strList[1]));
                }
            }
            // Builds goods entries exactly as the recharge handler does, but without logging
            // PrizeStr.
            foreach (Dictionary<string, string> _Dic in rewardDataDic.Values)
            {
                PublicClass.ActivityGoodsData dataGoodsData = new PublicClass.ActivityGoodsData();
                int Day = PublicFunction.GetIntFromDic(_Dic, "Day");
                string PrizeStr = PublicFunction.GetStringFromDic(_Dic, "PrizeStr");
                string[] strPrize = PrizeStr.Split('_');
                int LimitGolds = PublicFunction.GetIntFromDic(_Dic, "LimitGolds");
                List<string> strList = new List<string>();
                for (int i = 0; i < strPrize.Length; i++)
                {
                    strList.Add(strPrize[i]);
                }
                dataGoodsData.Day = Day;
                dataGoodsData.LimitGold = LimitGolds;
                dataGoodsData.ActivityGoodsList = strList;
                mActivityGoodsDataList.Add(dataGoodsData);
            }
            // Opens the same HRSceneContinuousRecharge scene as the recharge init.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneContinuousRecharge), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }

        // Forwarded on success and on failure, under the name given to
        // SendRepeatedDailyConsumptionInit.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRepeatedDailyConsumptionInit, result);
    }

    /// <summary>
    /// 每日持续消费处理
    /// </summary>
    public void SendRepeatedDailyConsumptionClick(string funtion ,int a)
    {
        // Shows the waiting scene that ProcessRepeatedDailyConsumptionClick hides.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnRepeatedDailyConsumptionClick = funtion;
        Dictionary<string, string> requestFormat = new Dictionary<string, string>();
        // Sent as a plus one, as in SendRepeatedDailyRechargeClick: a = 1 becomes "2".
        requestFormat.Add("a", (a + 1).ToString());
        string jsonString = PublicFunction.TransToJson(requestFormat);
        //发送消息
        MessageData messageData = new MessageData(SERVERMESSAGE.G_DAIlYSUMCOMSUME_GETPRIZE, "ProcessRepeatedDailyConsumptionClick", jsonString);
        // The reply is routed by the name ProcessRepeatedDailyConsumptionClick.
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 处理每日持续消费领取过后返回参数
    /// </summary>
    private void ProcessRepeatedDailyConsumptionClick(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        if (result.Result == 0)
        {
            // Clearing the list here discards any rewards left from an earlier claim of any
            // activity.
            mPublicRewardDataList.Clear();
            for (int i = 0; i < mActivityGoodsDataList.Count; i++)
            {
                // Matches on mNowPlace from whichever day-based init succeeded last, recharge or
                // consumption.
                if (mActivityGoodsDataList[i].Day == mNowPlace)
                {
                    List<string> strList = mActivityGoodsDataList[i].ActivityGoodsList;
                    for (int j = 0; j < strList.Count; j++)
                    {
                        // Same "id-num" format as the recharge claim; a piece without '-' throws
                        // at newBg[1].
                        string[] newBg = strList[j].Split('-');
                        PublicClass.PublicRewardData RewardDataClass = new PublicClass.PublicRewardData();
                        RewardDataClass.Id = int.Parse(newBg[0]);
                        RewardDataClass.Num = int.Parse(newBg[1]);
                        //看看是道具还是装备或者武将
                        int imageId = HRLogicTips.GetInstance().GetPropsImageIDForID(RewardDataClass.Id, MakeAssetType.PropIcon);
                        RewardDataClass.ImageId = imageId;
                        PublicClass.TIPSTYPE tipstype = HRLogicTips.GetInstance().
                             GetTipsTypeforID(RewardDataClass.Id);
                        // Same type rules as the recharge claim. Equipment, treasure, generals and
                        // fashion levels are the source star value minus one, props keep Quality,
                        // and the level is 1 when the source value is 0 or below.
                        if (tipstype == PublicClass.TIPSTYPE.Equipment)
                        {
                            PublicClass.EquipmentData equipdata =
                                HRXmlEquipment.GetInstance().GetEquipmentDataforID(RewardDataClass.Id);
                            RewardDataClass.Name = equipdata.EquipName;
                            if (equipdata.EquipSTARlEVEL > 0)
                            {
                                RewardDataClass.Level = equipdata.EquipSTARlEVEL - 1;
                            }
                            else
                            {
                                RewardDataClass.Level = 1;
                            }
                        }
                        else if (tipstype == PublicClass.TIPSTYPE.Generals)
                        {
                            PublicClass.MilitaryGeneralData militarydata =
                                HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(RewardDataClass.Id);
                            RewardDataClass.Name = militarydata.Name;
                            if (militarydata.Star > 0)
                            {
                                RewardDataClass.Level = militarydata.Star - 1;
                            }
                            else
                            {
                                RewardDataClass.Level = 1;
                            }
                        }
                        else if (tipstype == PublicClass.TIPSTYPE.Props)
                        {
                            PublicClass.PropsData propdata =
                                HRXmlProps.GetInstance().GetPropsDataForID(RewardDataClass.Id);
                            RewardDataClass.Name = propdata.Name;
                            if (propdata.Quality > 0)
                            {
                                RewardDataClass.Level = propdata.Quality;
                            }
                            else
                            {
                                RewardDataClass.Level = 1;
                            }
                        }
                        else if (tipstype == PublicClass.TIPSTYPE.Treasure)
                        {
                            PublicClass.EquipmentData equipdata =
                                HRXmlEquipment.GetInstance().GetEquipmentDataforID(RewardDataClass.Id);
                            RewardDataClass.Name = equipdata.EquipName;
                            if (equipdata.EquipSTARlEVEL > 0)
                            {
                                RewardDataClass.Level = equipdata.EquipSTARlEVEL - 1;
                            }
                            else
                            {
                                RewardDataClass.Level = 1;
                            }
                        }
                        else if (tipstype == PublicClass.TIPSTYPE.Fashion)
                        {
                            PublicClass.FashionData fashiondata = HRXmlEquipment.GetInstance().GetFashionDataforID(RewardDataClass.Id);
                            RewardDataClass.Name = fashiondata.Fashion;
                            if (fashiondata.Stars > 0)
                            {
                                RewardDataClass.Level = fashiondata.Stars - 1;
                            }
                            else
                            {
                                RewardDataClass.Level = 1;
                            }
                        }
                        // Exactly one entry is added per piece, whatever the type branch did.
                        mPublicRewardDataList.Add(RewardDataClass);

                    }
                }
            }

        }

        // Forwarded on success and on failure. On failure the reward list is left as it was.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRepeatedDailyConsumptionClick, result);
    }
    /// <summary>
    /// 充值初始化
    /// </summary>
    public void SendReRechargeInit(string funtion)
    {
        // Shown here and hidden by ProcessReRechargeInit.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnReRechargeInit = funtion;
        Dictionary<string, string> requestFormat = new Dictionary<string, string>();
       
        // The repeat init request carries no fields.
        string jsonString = PublicFunction.TransToJson(requestFormat);
        //发送消息
        MessageData messageData = new MessageData(SERVERMESSAGE.G_REPEATTOPUP_INIT,"ProcessReRechargeInit",jsonString);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 充值初始化返回
    /// </summary>
    private void ProcessReRechargeInit(Notification ev)
    {
        ResultData result = ev.data as ResultData;

        HRSceneManager.GetInstance().ShowWaitingScene(false);

        // Only Result 0 updates the gold fields and mStrList.
        if (result.Result == 0)
        {
            // mStrList is shared with the repeat consumption init, so the last init to succeed
            // decides which pieces a repeat claim uses.
            mStrList.Clear();

            // The repeat replies decode into one flat string dictionary, unlike the nested shape
            // of the day-based replies.
            Dictionary<string, string> serverDataDic = PublicFunction.DecodeJson(result.JsonData);
            mReGoodsList = PublicFunction.GetStringFromDic(serverDataDic, "a");
            mBaseGold = PublicFunction.GetIntFromDic(serverDataDic, "b");
            mTotalGold = PublicFunction.GetIntFromDic(serverDataDic, "c");
            mNowGold = PublicFunction.GetIntFromDic(serverDataDic, "d");
            // Overwrites the time, name and content fields that the other init handlers also
            // write.
            mActivityTime = PublicFunction.GetIntFromDic(serverDataDic, "e");
            mActiviyName = PublicFunction.GetStringFromDic(serverDataDic, "f");
            mActiviyContent = PublicFunction.GetStringFromDic(serverDataDic, "g");
            // For example, "101-5_202-1" gives two entries. An empty "a" gives one empty entry,
            // which makes int.Parse throw FormatException at claim time.
            string[] strReGoodsList = mReGoodsList.Split('_');
            for (int i = 0; i < strReGoodsList.Length; i++)
            {
                mStrList.Add(strReGoodsList[i]);
            }
            // Opens HRSceneReRecharge after the gold fields and mStrList are set.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReRecharge),PANELTYPE.PanelBoxNoEffect,true,null,true);
        }

        // Forwarded on success and on failure.
        NotificationCenter.DefaultCenter().PostNotification(this,mReturnReRechargeInit,result);
    }
    /// <summary>
    /// 充值
    /// </summary>
    public void SendReRechargeClick(string funtion)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // Remembered for ProcessReRechargeClick. A later call before the reply replaces it.
        mReturnReRechargeClick = funtion;

        // The repeat claim request is empty, unlike the day-based claims, which send a number.
        Dictionary<string, string> requestFormat = new Dictionary<string, string>();
       
        string jsonString = PublicFunction.TransToJson(requestFormat);
        //发送消息
        MessageData messageData = new MessageData(SERVERMESSAGE.G_REPEATTOPUP_GETPRIZE, "ProcessReRechargeClick", jsonString);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 充值返回
    /// </summary>
    private void ProcessReRechargeClick(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        if (result.Result == 0)
        {
            // A local adjustment without reading the reply; for example, mNowGold 250 and
            // mBaseGold 100 give 150. No lower bound is checked, so the value can go below zero.
            mNowGold -= mBaseGold;
            mPublicRewardDataList.Clear();
            // Every stored piece becomes a reward. There is no Day filter as in the day-based
            // claims.
            for (int i = 0; i < mStrList.Count; i++)
            {
                // Each piece must be "id-num"; for example, "202-1" gives Id 202 and Num 1.
                string[] newBg = mStrList[i].Split('-');
                PublicClass.PublicRewardData RewardDataClass = new PublicClass.PublicRewardData();
                RewardDataClass.Id = int.Parse(newBg[0]);
                RewardDataClass.Num = int.Parse(newBg[1]);
                //看看是道具还是装备或者武将
                int imageId = HRLogicTips.GetInstance().GetPropsImageIDForID(RewardDataClass.Id, MakeAssetType.PropIcon);
                RewardDataClass.ImageId = imageId;
                PublicClass.TIPSTYPE tipstype = HRLogicTips.GetInstance().
                    GetTipsTypeforID(RewardDataClass.Id);
                // Same type rules as the day-based claims: star values minus one, props Quality
                // unchanged, and 1 when the source value is 0 or below.
                if (tipstype == PublicClass.TIPSTYPE.Equipment)
                {
                    PublicClass.EquipmentData equipdata =
                        HRXmlEquipment.GetInstance().GetEquipmentDataforID(RewardDataClass.Id);
                    RewardDataClass.Name = equipdata.EquipName;
                    if (equipdata.EquipSTARlEVEL > 0)
                    {
                        RewardDataClass.Level = equipdata.EquipSTARlEVEL - 1;
                    }
                    else
                    {
                        RewardDataClass.Level = 1;
                    }
                }
                else if (tipstype == PublicClass.TIPSTYPE.Generals)
                {
                    PublicClass.MilitaryGeneralData militarydata =
                        HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(RewardDataClass.Id);
                    RewardDataClass.Name = militarydata.Name;
                    if (militarydata.Star > 0)
                    {
                        RewardDataClass.Level = militarydata.Star - 1;
                    }
                    else
                    {
                        RewardDataClass.Level = 1;
                    }
                }
                else if (tipstype == PublicClass.TIPSTYPE.Props)
                {
                    PublicClass.PropsData propdata =
                        HRXmlProps.GetInstance().GetPropsDataForID(RewardDataClass.Id);
                    RewardDataClass.Name = propdata.Name;
                    if (propdata.Quality > 0)
                    {
                        RewardDataClass.Level = propdata.Quality;
                    }
                    else
                    {
                        RewardDataClass.Level = 1;
                    }
                }
                else if (tipstype == PublicClass.TIPSTYPE.Treasure)
                {
                    PublicClass.EquipmentData equipdata =
                        HRXmlEquipment.GetInstance().GetEquipmentDataforID(RewardDataClass.Id);
                    RewardDataClass.Name = equipdata.EquipName;
                    if (equipdata.EquipSTARlEVEL > 0)
                    {
                        RewardDataClass.Level = equipdata.EquipSTARlEVEL - 1;
                    }
                    else
                    {
                        RewardDataClass.Level = 1;
                    }
                }
                else if (tipstype == PublicClass.TIPSTYPE.Fashion)
                {
                    PublicClass.FashionData fashiondata = HRXmlEquipment.GetInstance().GetFashionDataforID(RewardDataClass.Id);
                    RewardDataClass.Name = fashiondata.Fashion;
                    if (fashiondata.Stars > 0)
                    {
                        RewardDataClass.Level = fashiondata.Stars - 1;
                    }
                    else
                    {
                        RewardDataClass.Level = 1;
                    }
                }
                // One entry is added per piece in mStrList.
                mPublicRewardDataList.Add(RewardDataClass);
                
            }
           
        }

        // Forwarded on success and on failure. On failure mNowGold and the reward list are
        // unchanged.
        NotificationCenter.DefaultCenter().PostNotification(this,mReturnReRechargeClick,result);
    }

    /// <summary>
    /// 消费初始化
    /// </summary>
    public void SendReConsumptionInit(string funtion)
    {
        // Same flow as SendReRechargeInit, but with the repeat consumption message id.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnReConsumptionInit = funtion;

        Dictionary<string, string> requestFormat = new Dictionary<string, string>();

        string jsonString = PublicFunction.TransToJson(requestFormat);
        //发送消息
        MessageData messageData = new MessageData(SERVERMESSAGE.G_REPEATCOMSUME_INI, "ProcessReConsumptionInit", jsonString);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 消费初始化返回
    /// </summary>
    private void ProcessReConsumptionInit(Notification ev)
    {
        ResultData result = ev.data as ResultData;

        HRSceneManager.GetInstance().ShowWaitingScene(false);

        if (result.Result == 0)
        {
            // Shares mStrList and the gold fields with the repeat recharge init, so whichever
            // succeeded last wins.
            mStrList.Clear();

            // Decoded the same flat way, with the same keys "a" through "g".
            Dictionary<string, string> serverDataDic = PublicFunction.DecodeJson(result.JsonData);
            mReGoodsList = PublicFunction.GetStringFromDic(serverDataDic, "a");
            mBaseGold = PublicFunction.GetIntFromDic(serverDataDic, "b");
            mTotalGold = PublicFunction.GetIntFromDic(serverDataDic, "c");
            mNowGold = PublicFunction.GetIntFromDic(serverDataDic, "d");
            mActivityTime = PublicFunction.GetIntFromDic(serverDataDic, "e");
            mActiviyName = PublicFunction.GetStringFromDic(serverDataDic, "f");
            mActiviyContent = PublicFunction.GetStringFromDic(serverDataDic, "g");
            // Split on '_' exactly as in ProcessReRechargeInit.
            string[] strReGoodsList = mReGoodsList.Split('_');
            for (int i = 0; i < strReGoodsList.Length; i++)
            {
                mStrList.Add(strReGoodsList[i]);
            }
            // Opens the same HRSceneReRecharge scene as the repeat recharge init.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReRecharge), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }

        // Forwarded on success and on failure.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnReConsumptionInit, result);
    }
    /// <summary>
    /// 消费
    /// </summary>
    public void SendReConsumptionClick(string funtion)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnReConsumptionClick = funtion;

        // The repeat consumption claim request carries no fields.
        Dictionary<string, string> requestFormat = new Dictionary<string, string>();

        string jsonString = PublicFunction.TransToJson(requestFormat);
        //发送消息
        MessageData messageData = new MessageData(SERVERMESSAGE.G_REPEATCOMSUME_GETPRIZE, "ProcessReConsumptionClick", jsonString);
        // The reply is routed by the name ProcessReConsumptionClick.
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 消费返回
    /// </summary>
    private void ProcessReConsumptionClick(Notification ev)
    {
        ResultData result = ev.data as ResultData;

        HRSceneManager.GetInstance().ShowWaitingScene(false);
        if (result.Result == 0)
        {
            // Same local subtraction as the repeat recharge claim; for example, 300 minus 100
            // gives 200.
            mNowGold -= mBaseGold;
            mPublicRewardDataList.Clear();
            // Parses every piece of mStrList, the same way ProcessReRechargeClick does.
            for (int i = 0; i < mStrList.Count; i++)
            {
                string[] newBg = mStrList[i].Split('-');
                PublicClass.PublicRewardData RewardDataClass = new PublicClass.PublicRewardData();
                RewardDataClass.Id = int.Parse(newBg[0]);
                RewardDataClass.Num = int.Parse(newBg[1]);
                //看看是道具还是装备或者武将
                int imageId = HRLogicTips.GetInstance().GetPropsImageIDForID(RewardDataClass.Id, MakeAssetType.PropIcon);
                RewardDataClass.ImageId = imageId;
                PublicClass.TIPSTYPE tipstype = HRLogicTips.GetInstance().
                    GetTipsTypeforID(RewardDataClass.Id);
                // Same type rules as every other claim handler in this class.
                if (tipstype == PublicClass.TIPSTYPE.Equipment)
                {
                    PublicClass.EquipmentData equipdata =
                        HRXmlEquipment.GetInstance().GetEquipmentDataforID(RewardDataClass.Id);
                    RewardDataClass.Name = equipdata.EquipName;
                    if (equipdata.EquipSTARlEVEL > 0)
                    {
                        RewardDataClass.Level = equipdata.EquipSTARlEVEL - 1;
                    }
                    else
                    {
                        RewardDataClass.Level = 1;
                    }
                }
                else if (tipstype == PublicClass.TIPSTYPE.Generals)
                {
                    PublicClass.MilitaryGeneralData militarydata =
                        HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(RewardDataClass.Id);
                    RewardDataClass.Name = militarydata.Name;
                    if (militarydata.Star > 0)
                    {
                        RewardDataClass.Level = militarydata.Star - 1;
                    }
                    else
                    {
                        RewardDataClass.Level = 1;
                    }
                }
                else if (tipstype == PublicClass.TIPSTYPE.Props)
                {
                    PublicClass.PropsData propdata =
                        HRXmlProps.GetInstance().GetPropsDataForID(RewardDataClass.Id);
                    RewardDataClass.Name = propdata.Name;
                    if (propdata.Quality > 0)
                    {
                        RewardDataClass.Level = propdata.Quality;
                    }
                    else
                    {
                        RewardDataClass.Level = 1;
                    }
                }
                else if (tipstype == PublicClass.TIPSTYPE.Treasure)
                {
                    PublicClass.EquipmentData equipdata =
                        HRXmlEquipment.GetInstance().GetEquipmentDataforID(RewardDataClass.Id);
                    RewardDataClass.Name = equipdata.EquipName;
                    if (equipdata.EquipSTARlEVEL > 0)
                    {
                        RewardDataClass.Level = equipdata.EquipSTARlEVEL - 1;
                    }
                    else
                    {
                        RewardDataClass.Level = 1;
                    }
                }
                else if (tipstype == PublicClass.TIPSTYPE.Fashion)
                {
                    PublicClass.FashionData fashiondata = HRXmlEquipment.GetInstance().GetFashionDataforID(RewardDataClass.Id);
                    RewardDataClass.Name = fashiondata.Fashion;
                    if (fashiondata.Stars > 0)
                    {
                        RewardDataClass.Level = fashiondata.Stars - 1;
                    }
                    else
                    {
                        RewardDataClass.Level = 1;
                    }
                }
                // One entry is added per piece, whatever the type.
                mPublicRewardDataList.Add(RewardDataClass);

            }

        }

        // Forwarded on success and on failure, under the name given to SendReConsumptionClick.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnReConsumptionClick, result);
    }


}
