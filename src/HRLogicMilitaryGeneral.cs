using System.Collections.Generic;
using UnityEngine;


public class HRLogicMilitaryGeneral : GTLogic
{
    protected static HRLogicMilitaryGeneral mHRLogicMilitaryGeneral = null;

    
    private string mReturnGetMilitaryGeneralListAllDataFunction = "";
    private string mReturnGetMilitaryGeneralListNumFunction = "";
    private int mMilitaryGeneralListAllNum = 0;
    private int mMilitaryGeneralListRequestNum = 0;
    private string mReturnGetMilitaryGeneralListDataFunction = "";
    private string mReturnGetWuhunListAllDataFunction = "";
    private string mReturnGetWuhunListNumFunction = "";
    private int mWuhunListAllNum = 0;
    private int mWuhunListRequestNum = 0;
    private string mReturnGetWuhunListDataFunction = "";
    private string mReturnMilitaryGeneralSellBagFragmentGoodsFunction = "";
    private string mReturnMilitaryGeneralExpansionFunction = "";
    private int mReturnMilitaryGeneralRecruitId = 0;
    private string mReturnMilitaryGeneralRecruitFunction = "";
    private PublicClass.MilitaryGeneralData mReturnMilitaryGeneralAdvancedData = null;
    private string mReturnMilitaryGeneralAdvancedFunction = "";
    private int mReturnMilitaryGeneralStrengthenWithUpLvbol = 0;
    private string mReturnMilitaryGeneralStrengthenWithUpLvFunction = "";
    private List<PublicClass.MainSellData> mReturnMilitaryGeneralSellBagFragmentGoodsList = new List<PublicClass.MainSellData>();
    protected List<PublicClass.MainSellData> mSellDataList = new List<PublicClass.MainSellData>();

    protected List<PublicClass.MilitaryGeneralData> mListWuhunData = new List<PublicClass.MilitaryGeneralData>();
    protected List<PublicClass.MilitaryGeneralData> mListMilitaryGeneralData = new List<PublicClass.MilitaryGeneralData>();
    protected List<PublicClass.MilitaryGeneralStrengthenData> mListMilitaryGeneralStrengthenData = new List<PublicClass.MilitaryGeneralStrengthenData>();

    protected int mSellSign = 0;

    public static bool mMilitaryGeneralType = true;   //当前是武将强化界面(true)或者碎片武将界面(false)
    protected bool mChangeType = false;
    protected Vector3 mChangeVector = new Vector3();
    
    public static int mMainAdvancedMilitaryGeneralId = 0;   //主界面点击时记录点击的武将唯一id
    public static int mMainAdvancedMilitaryStrengthenId = 0;   //主界面点击时记录点击的武将强化的唯一id
    protected int mMilitaryGeneralTreasureCapacityMaxNum = 45;  //武将背包最大数量
    private int mMainUIMilitaryGeneralNewNum = 0;

    //构造函数  
    public HRLogicMilitaryGeneral()
    {
        RegisterMessage();
    }


    //初始化全局单件
    public static HRLogicMilitaryGeneral GetHRLogicMilitaryGeneral()
    {
        if (mHRLogicMilitaryGeneral == null)
        {
            mHRLogicMilitaryGeneral = HRLogicMilitaryGeneral.InstanceLogic<HRLogicMilitaryGeneral>();
        }

        return mHRLogicMilitaryGeneral;
    }

    protected override void OnClearData()
    {
        base.OnClearData();

        mListWuhunData.Clear();
        mListMilitaryGeneralData.Clear();
        mListMilitaryGeneralStrengthenData.Clear();

        mMilitaryGeneralTreasureCapacityMaxNum = 0;
    }

    private void RegisterMessage()
    {
        //武将背包初始化
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMilitaryGeneralDataInit");
       
        //武魂背包初始化
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessWuhunDataInit");

        //武将拓展背包
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMilitaryGeneralExpansion");

        //武将进阶
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMilitaryGeneralAdvanced");

        //武魂招募
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMilitaryGeneralRecruit");

        //武将专出
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMilitaryGeneralSellBagFragmentGoods");

        //武将强化
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMilitaryGeneralStrengthenWithUpLv");



        //请求武将数量
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetMilitaryGeneralListGetNumBack");

        //请求武将列表
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetMilitaryGeneralListGetDataBack");

        //请求武将数量
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetMilitaryGeneralListNumBack");

        //请求武将列表
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetMilitaryGeneralListDataBack");



       //请求武魂数量
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetWuhunListGetNumBack");

        //请求武魂列表
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetWuhunListGetDataBack");
        //请求武魂数量
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetWuhunListNumBack");

        //请求武魂列表
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetWuhunListDataBack");



        //主界面切场景
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneMilitaryGeneralAutomatic");

        //主界面到场景
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneMilitaryGeneral");

        //主界面到武魂界面
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneMilitaryGeneralChip");


        //主界面召唤界面
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneMilitaryGeneralSell");

        //主界面扩充界面
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowSceneToHRSceneMilitaryGeneralExtended");

        NotificationCenter.DefaultCenter().AddObserver(this, "SendMilitaryGeneralBigDataToLogic");
        NotificationCenter.DefaultCenter().AddObserver(this, "DestroyEquipmentSuccinctFuntion");
        RegisterOnlyReceiveMessage();
    }
    public void RegisterOnlyReceiveMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetMilitaryGeneralListDataBackPush");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_MILITARY_GENERAL_SEND_TO_CLIENT.ToString(), "ProcessGetMilitaryGeneralListDataBackPush", true);

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetMilitaryGeneralListDataBackChangePush");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_MILITARY_CHANG_SEND_TO_CLIENT.ToString(), "ProcessGetMilitaryGeneralListDataBackChangePush", true);

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetWuhunListDataBackPush");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_WUSOUL_SEND_TO_CLIENT.ToString(), "ProcessGetWuhunListDataBackPush", true);
    }

    private void DestroyEquipmentSuccinctFuntion()
    {
        mChangeType= false;
    }
    //初始化列表数据##############################################################武将
    public void SendGetMilitaryGeneralListAllData(string returnFunction)
    {
        mReturnGetMilitaryGeneralListAllDataFunction = returnFunction;

        SendGetMilitaryGeneralListNum("ProcessGetMilitaryGeneralListGetNumBack");
    }
    private void ProcessGetMilitaryGeneralListGetNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            mListMilitaryGeneralData.Clear();
            mListMilitaryGeneralStrengthenData.Clear();

            int indexStart = mListMilitaryGeneralData.Count;
            int indexEnd = mListMilitaryGeneralData.Count + mMilitaryGeneralListRequestNum;
            if (indexEnd > mMilitaryGeneralListAllNum)
            {
                indexEnd = mMilitaryGeneralListAllNum;
            }
            SendGetMilitaryGeneralListData(indexStart, indexEnd, "ProcessGetMilitaryGeneralListGetDataBack");
        }
        else
        {
            resultData.KeyMsg = SERVERMESSAGE.G_MILITARY_GENERAL_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetMilitaryGeneralListAllDataFunction, resultData);
        }
    }
    private void ProcessGetMilitaryGeneralListGetDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (DebugLogSwitch) Debug.Log("Code=" + resultData.Result + "/DicCount=" + mListMilitaryGeneralData.Count + "/AllNum=" + mMilitaryGeneralListAllNum);

        if (resultData.Result == 0)
        {
            if (mListMilitaryGeneralData.Count < mMilitaryGeneralListAllNum)
            {
                int indexStart = mListMilitaryGeneralData.Count;
                int indexEnd = mListMilitaryGeneralData.Count + mMilitaryGeneralListRequestNum;
                if (indexEnd > mMilitaryGeneralListAllNum)
                {
                    indexEnd = mMilitaryGeneralListAllNum;
                }
                SendGetMilitaryGeneralListData(indexStart, indexEnd, "ProcessGetMilitaryGeneralListGetDataBack");
            }
            else
            {
                resultData.KeyMsg = SERVERMESSAGE.G_MILITARY_GENERAL_INIT.ToString();
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetMilitaryGeneralListAllDataFunction, resultData);
            }
        }
        else
        {
            resultData.KeyMsg = SERVERMESSAGE.G_MILITARY_GENERAL_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetMilitaryGeneralListAllDataFunction, resultData);
        }
    }
    private void SendGetMilitaryGeneralListNum(string returnFunction)
    {
        mReturnGetMilitaryGeneralListNumFunction = returnFunction;

        Dictionary<string, string> sendDictionary = new Dictionary<string, string>();

        string sendString = PublicFunction.TransToJson(sendDictionary);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_MILITARY_GENERAL_NUM, "ProcessGetMilitaryGeneralListNumBack", sendString);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessGetMilitaryGeneralListNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            Dictionary<string, string> receivedDic = PublicFunction.DecodeJson(resultData.JsonData);

            mMilitaryGeneralTreasureCapacityMaxNum = PublicFunction.GetIntFromDic(receivedDic, "a");
            mMilitaryGeneralListRequestNum = PublicFunction.GetIntFromDic(receivedDic, "b");
            mMilitaryGeneralListAllNum = PublicFunction.GetIntFromDic(receivedDic, "c");
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetMilitaryGeneralListNumFunction, resultData);
    }
    private void SendGetMilitaryGeneralListData(int indexStart, int indexEnd, string returnFunction)
    {
        mReturnGetMilitaryGeneralListDataFunction = returnFunction;

        Dictionary<string, string> sendDictionary = new Dictionary<string, string>();

        sendDictionary.Add("a", indexStart.ToString());
        sendDictionary.Add("b", mMilitaryGeneralListRequestNum.ToString());



        string sendString = PublicFunction.TransToJson(sendDictionary);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_MILITARY_GENERAL_INIT, "ProcessGetMilitaryGeneralListDataBack", sendString);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessGetMilitaryGeneralListDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> receivedDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            PublicFunction.DecodeJson(resultData.JsonData, out receivedDic);

            Dictionary<string, Dictionary<string, string>> dicMssage = PublicFunction.GetDicFromDic(receivedDic, "a");
            

            foreach (Dictionary<string, string> dicTemp in dicMssage.Values)
            {
                PublicClass.MilitaryGeneralData militaryGeneralData = new PublicClass.MilitaryGeneralData();
                PublicClass.MilitaryGeneralStrengthenData militaryGeneralStrengthenDataData = new PublicClass.MilitaryGeneralStrengthenData();
                
                militaryGeneralData.GeneralId = PublicFunction.GetIntFromDic(dicTemp, "b");
                militaryGeneralData.Name = PublicFunction.GetStringFromDic(dicTemp, "c");
                militaryGeneralData.Id = PublicFunction.GetIntFromDic(dicTemp, "d");
                militaryGeneralData.GeneralBattle = PublicFunction.GetIntFromDic(dicTemp, "e");
                militaryGeneralData.Camp = PublicFunction.GetIntFromDic(dicTemp, "g");
                militaryGeneralData.Lv = PublicFunction.GetIntFromDic(dicTemp, "h");
                militaryGeneralData.LvUp = PublicFunction.GetIntFromDic(dicTemp, "i");
                militaryGeneralData.Skeleton = PublicFunction.GetIntFromDic(dicTemp, "j");
                militaryGeneralData.Captain = PublicFunction.GetIntFromDic(dicTemp, "k");
                militaryGeneralData.Force = PublicFunction.GetIntFromDic(dicTemp, "l");
                militaryGeneralData.Wisdom = PublicFunction.GetIntFromDic(dicTemp, "m");
                float HP = PublicFunction.GetFloatFromDic(dicTemp, "n");
                militaryGeneralData.HP = (int)HP;
                float Atk = PublicFunction.GetFloatFromDic(dicTemp, "r");
                militaryGeneralData.Atk = (int)Atk;
                float Def = PublicFunction.GetFloatFromDic(dicTemp, "s");
                militaryGeneralData.Def = (int)Def;
                float MagDef = PublicFunction.GetFloatFromDic(dicTemp, "t");
                militaryGeneralData.MagDef = (int)MagDef;
                militaryGeneralData.Classes = PublicFunction.GetIntFromDic(dicTemp, "u");
                militaryGeneralData.Exp = PublicFunction.GetIntFromDic(dicTemp, "v");

                militaryGeneralData.Fetters = PublicFunction.GetStringFromDic(dicTemp, "w");
                string[] SplitFetters = militaryGeneralData.Fetters.Split(new char[] { '_' });
                foreach (string FettersId in SplitFetters)
                {
                    int FettersIdInt = 0;
                    if (int.TryParse(FettersId, out FettersIdInt))
                    {
                        militaryGeneralData.FettersList.Add(FettersIdInt);
                    }
                    else
                    {
                        if (DebugLogSwitch)
                            Debug.LogWarning("The value \"" + FettersId + "\"can't be converted to int .  -Message from Generals Init .");
                    }
                }

                PublicClass.MilitaryGeneralData mData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(militaryGeneralData.GeneralId);
                if (mData != null)
                {
                    militaryGeneralData.Vaule = mData.Vaule;
                    militaryGeneralData.COR1ID = mData.COR1ID;
                    militaryGeneralData.COR2ID = mData.COR2ID;
                    militaryGeneralData.COR3ID = mData.COR3ID;
                    militaryGeneralData.COR4ID = mData.COR4ID;
                    militaryGeneralData.COR5ID = mData.COR5ID;
                    militaryGeneralData.COR6ID = mData.COR6ID;
                    militaryGeneralData.CORIDList = mData.CORIDList;
                    militaryGeneralData.CardImageID = mData.CardImageID;
                    militaryGeneralData.Quality = mData.Quality;
                    militaryGeneralData.Moster = mData.Moster;
                }
                else
                {
                    militaryGeneralData.Vaule = 0;
                }

                militaryGeneralData.Star = PublicFunction.GetIntFromDic(dicTemp, "f");
                if (militaryGeneralData.GeneralId >= 99990)
                {
                    militaryGeneralData.Camp = mData.Camp; ;
                    if (militaryGeneralData.Star > 1)
                    {
                        militaryGeneralData.Quality = militaryGeneralData.Star - 1;
                    }
                    else if (militaryGeneralData.Star == 1)
                    {
                        militaryGeneralData.Quality = 1;
                    }
                }



            

                militaryGeneralStrengthenDataData.Id = militaryGeneralData.Id;
                militaryGeneralStrengthenDataData.Choose = false;
                militaryGeneralStrengthenDataData.AllExp = militaryGeneralData.Exp;
                militaryGeneralStrengthenDataData.Lv = militaryGeneralData.Lv;
                militaryGeneralStrengthenDataData.GeneralId = militaryGeneralData.GeneralId;
                militaryGeneralStrengthenDataData.GeneralBattle = militaryGeneralData.GeneralBattle;
                militaryGeneralStrengthenDataData.Star = militaryGeneralData.Star;
                militaryGeneralStrengthenDataData.LvUp = militaryGeneralData.LvUp;
                militaryGeneralStrengthenDataData.Name = militaryGeneralData.Name;
                militaryGeneralStrengthenDataData.Camp = militaryGeneralData.Camp;
                militaryGeneralStrengthenDataData.Skeleton = militaryGeneralData.Skeleton;
                mListMilitaryGeneralStrengthenData.Add(militaryGeneralStrengthenDataData);

                mListMilitaryGeneralData.Add(militaryGeneralData);
            }
            mListMilitaryGeneralStrengthenData.Sort((PublicClass.MilitaryGeneralStrengthenData a, PublicClass.MilitaryGeneralStrengthenData b) =>
            {
                return b.AllExp.CompareTo(a.AllExp);
            });
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetMilitaryGeneralListDataFunction, resultData);
    }


    //初始化列表数据##############################################################武魂
    public void SendGetWuhunListAllData(string returnFunction)
    {
        mReturnGetWuhunListAllDataFunction = returnFunction;

        SendGetWuhunListNum("ProcessGetWuhunListGetNumBack");
    }
    private void ProcessGetWuhunListGetNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            mListWuhunData.Clear();

            int indexStart = mListWuhunData.Count;
            int indexEnd = mListWuhunData.Count + mWuhunListRequestNum;
            if (indexEnd > mWuhunListAllNum)
            {
                indexEnd = mWuhunListAllNum;
            }
            SendGetWuhunListData(indexStart, indexEnd, "ProcessGetWuhunListGetDataBack");
        }
        else
        {
            resultData.KeyMsg = SERVERMESSAGE.G_WUSOUL_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetWuhunListAllDataFunction, resultData);
        }
    }
    private void ProcessGetWuhunListGetDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (DebugLogSwitch) Debug.Log("Code=" + resultData.Result + "/DicCount=" + mListWuhunData.Count + "/AllNum=" + mWuhunListAllNum);

        if (resultData.Result == 0)
        {
            if (mListWuhunData.Count < mWuhunListAllNum)
            {
                int indexStart = mListWuhunData.Count;
                int indexEnd = mListWuhunData.Count + mWuhunListRequestNum;
                if (indexEnd > mWuhunListAllNum)
                {
                    indexEnd = mWuhunListAllNum;
                }
                SendGetWuhunListData(indexStart, indexEnd, "ProcessGetWuhunListGetDataBack");
            }
            else
            {
                resultData.KeyMsg = SERVERMESSAGE.G_WUSOUL_INIT.ToString();
                NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetWuhunListAllDataFunction, resultData);
            }
        }
        else
        {
            resultData.KeyMsg = SERVERMESSAGE.G_WUSOUL_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetWuhunListAllDataFunction, resultData);
        }
    }
    private void SendGetWuhunListNum(string returnFunction)
    {
        mReturnGetWuhunListNumFunction = returnFunction;

        Dictionary<string, string> sendDictionary = new Dictionary<string, string>();

        string sendString = PublicFunction.TransToJson(sendDictionary);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_WUSOUL_NUM, "ProcessGetWuhunListNumBack", sendString);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessGetWuhunListNumBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            Dictionary<string, string> receivedDic = PublicFunction.DecodeJson(resultData.JsonData);

            mWuhunListAllNum = PublicFunction.GetIntFromDic(receivedDic, "a");
            mWuhunListRequestNum = PublicFunction.GetIntFromDic(receivedDic, "b");
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetWuhunListNumFunction, resultData);
    }
    private void SendGetWuhunListData(int indexStart, int indexEnd, string returnFunction)
    {
        mReturnGetWuhunListDataFunction = returnFunction;

        Dictionary<string, string> sendDictionary = new Dictionary<string, string>();

        sendDictionary.Add("a", indexStart.ToString());
        sendDictionary.Add("b", mWuhunListRequestNum.ToString());

        string sendString = PublicFunction.TransToJson(sendDictionary);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_WUSOUL_INIT, "ProcessGetWuhunListDataBack", sendString);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessGetWuhunListDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> receivedDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            PublicFunction.DecodeJson(resultData.JsonData, out receivedDic);

            Dictionary<string, Dictionary<string, string>> dicMssage = PublicFunction.GetDicFromDic(receivedDic, "a");


            foreach (Dictionary<string, string> dicTemp in dicMssage.Values)
            {
                PublicClass.MilitaryGeneralData data = new PublicClass.MilitaryGeneralData();

                data.Id = PublicFunction.GetIntFromDic(dicTemp, "a");
                data.WuhunId = PublicFunction.GetIntFromDic(dicTemp, "b");
                data.Schedule = PublicFunction.GetIntFromDic(dicTemp, "c");
                data.GeneralId = PublicFunction.GetIntFromDic(dicTemp, "d");



                PublicClass.MilitaryGeneralData mData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.GeneralId);
                if (mData != null)
                {
                    data.Name = mData.Name;
                    data.Star = mData.Star;
                    data.Camp = mData.Camp;
                }

                data.Lv = 1;



                mListWuhunData.Add(data);
            }
        }

        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetWuhunListDataFunction, resultData);
    }



    public void SendMilitaryGeneralSellBagFragmentGoods(List<PublicClass.MainSellData> selllist, string returnFunction)
    {
        //显示等待界面
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        mReturnMilitaryGeneralSellBagFragmentGoodsList = selllist;
        mReturnMilitaryGeneralSellBagFragmentGoodsFunction = returnFunction;


        string selllistStr = string.Empty;
        if (selllist.Count <= 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError666"));
            return;
        }
        selllistStr = selllist[0].Id.ToString() + "_" + selllist[0].GoodsId.ToString();

        for (int Temp = 0; Temp < selllist.Count; Temp++)
        {
            if (Temp != 0)
            {
                selllistStr += "-" + selllist[Temp].Id + "_" + selllist[Temp].GoodsId;
            }
        }

        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        sendDic.Add("b", selllistStr);

        string sendJson = PublicFunction.TransToJson(sendDic);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_MILITARY_SELL, "ProcessMilitaryGeneralSellBagFragmentGoods", sendJson);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessMilitaryGeneralSellBagFragmentGoods(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0 && mReturnMilitaryGeneralSellBagFragmentGoodsList.Count >= 0)
        {
            for (int Temp = 0; Temp < mReturnMilitaryGeneralSellBagFragmentGoodsList.Count; Temp++)
            {
                for (int i = 0; i < mListMilitaryGeneralData.Count; i++)
                {
                    if (mListMilitaryGeneralData[i].Id == mReturnMilitaryGeneralSellBagFragmentGoodsList[Temp].Id)
                    {
                        mListMilitaryGeneralData.Remove(mListMilitaryGeneralData[i]);
                    }
                }
            }
            for (int Temp = 0; Temp < mReturnMilitaryGeneralSellBagFragmentGoodsList.Count; Temp++)
            {
                for (int i = 0; i < mListMilitaryGeneralStrengthenData.Count; i++)
                {
                    if (mListMilitaryGeneralStrengthenData[i].Id == mReturnMilitaryGeneralSellBagFragmentGoodsList[Temp].Id)
                    {
                        mListMilitaryGeneralStrengthenData.Remove(mListMilitaryGeneralStrengthenData[i]);
                    }
                }
            }
        }



        NotificationCenter.DefaultCenter().PostNotification(this, mReturnMilitaryGeneralSellBagFragmentGoodsFunction);

        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }


    //武将扩充背包
    public void SendMilitaryGeneralExpansion(string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        mReturnMilitaryGeneralExpansionFunction = returnFunction;

        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());


        string sendJson = PublicFunction.TransToJson(sendDic);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_MILITARY_BACKPACK, "ProcessMilitaryGeneralExpansion", sendJson);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessMilitaryGeneralExpansion(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            mMilitaryGeneralTreasureCapacityMaxNum += 5;
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnMilitaryGeneralExpansionFunction, resultData);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnMilitaryGeneralExpansionFunction, resultData);
        }

        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }


    //武魂招募
    public void SendMilitaryGeneralRecruit(int id, int militaryid, string returnFunction)
    {
        mReturnMilitaryGeneralRecruitId = id;
        mReturnMilitaryGeneralRecruitFunction = returnFunction;

        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        sendDic.Add("b", id.ToString());
        sendDic.Add("c", militaryid.ToString());
        string sendJson = PublicFunction.TransToJson(sendDic);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_WUSOUL_RECRUIT, "ProcessMilitaryGeneralRecruit", sendJson);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessMilitaryGeneralRecruit(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            for (int Temp = 0; Temp < mListWuhunData.Count; Temp++)
            {
                if (mListWuhunData[Temp].Id == mReturnMilitaryGeneralRecruitId)
                {
                    mListWuhunData.Remove(mListWuhunData[Temp]);
                }
            }
        }

       

        //红点提示
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript",PublicClass.MAINUISUPERSCRIPT.DAIMON);
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnMilitaryGeneralRecruitFunction, resultData);
    }


    //武将进阶
    public void SendMilitaryGeneralAdvanced(string returnFunction)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        mReturnMilitaryGeneralAdvancedFunction = returnFunction;

        Dictionary<string, string> sendDic = new Dictionary<string, string>();
        sendDic.Add("a", mMainAdvancedMilitaryGeneralId.ToString());
       
        //进阶武将数据
        mReturnMilitaryGeneralAdvancedData = GetListMilitaryGeneralData(mMainAdvancedMilitaryGeneralId);


        string sendJson = PublicFunction.TransToJson(sendDic);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_MILITARY_ADVANCED, "ProcessMilitaryGeneralAdvanced", sendJson);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    public PublicClass.MilitaryGeneralData GetReturnMilitaryGeneralAdvancedData()
    {
        if (mReturnMilitaryGeneralAdvancedData == null)
        {
            mReturnMilitaryGeneralAdvancedData = GetListMilitaryGeneralData(mMainAdvancedMilitaryGeneralId);
        }
       
        return mReturnMilitaryGeneralAdvancedData;
    }
    private void ProcessMilitaryGeneralAdvanced(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> receivedDic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(resultData.JsonData, out receivedDic);
            Dictionary<string, Dictionary<string, string>> dicTemp0 = PublicFunction.GetDicFromDic(receivedDic, "a");

           
            // 宝物背包删除摧毁的宝物
            foreach (Dictionary<string, string> dic in dicTemp0.Values)
            {
                int uniqueId = PublicFunction.GetIntFromDic(dic, "a");
                int propId = PublicFunction.GetIntFromDic(dic, "b");
                PublicClass.BagData bagData = HRLogicBag.GetHRLogicBag().GetOneBag2Data(uniqueId);
                if (bagData != null)
                {
                    HRLogicBag.GetHRLogicBag().DestroyListBag2Data(bagData);
                }
                else
                {
                    Debug.LogError("背包不存在该宝物，唯一id=" + uniqueId + "宝物id=" + propId);
                }

               
            }


            //武将背包删除摧毁的武魂武将
            Dictionary<string, Dictionary<string, string>> dicTemp = PublicFunction.GetDicFromDic(receivedDic, "b");
            foreach (Dictionary<string, string> dic in dicTemp.Values)
            {
                int uniqueId = PublicFunction.GetIntFromDic(dic, "a");
                int generaId = PublicFunction.GetIntFromDic(dic, "b");
                PublicClass.MilitaryGeneralData MilData = GetListMilitaryGeneralData(uniqueId);
                if (MilData != null)
                {
                    DestroyListMilitaryGeneralData(MilData);
                }
                else
                {
                    Debug.LogError("背包不存在该武将，唯一id=" + uniqueId + "武将id=" + generaId);
                }
            }

            //增加道具至武将背包

            //前端数据
            int adanceMainId = GetMainAdvancedMilitaryGeneralId();
            PublicClass.MilitaryGeneralData mMilitaryGeneralData = GetListMilitaryGeneralData(adanceMainId);

            //进阶消耗材料
            PublicClass.MilitaryGeneralUpLvData mMilitaryGeneralUpLvData =  HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataForID(mMilitaryGeneralData.GeneralId, mMilitaryGeneralData.LvUp);
            if (mMilitaryGeneralUpLvData != null)
            {
                if (mMilitaryGeneralUpLvData.ItemID1 > 0)
                {
                    HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(mMilitaryGeneralUpLvData.ItemID1, mMilitaryGeneralUpLvData.Number1);
                }
                if (mMilitaryGeneralUpLvData.ItemID2 > 0)
                {
                    HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(mMilitaryGeneralUpLvData.ItemID2, mMilitaryGeneralUpLvData.Number2);
                }
                if (mMilitaryGeneralUpLvData.ItemID3 > 0)
                {
                    HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(mMilitaryGeneralUpLvData.ItemID3, mMilitaryGeneralUpLvData.Number3);
                }
            }
            
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnMilitaryGeneralAdvancedFunction, resultData);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnMilitaryGeneralAdvancedFunction, resultData);
        }

        HRLogicRole.GetInstance().RefreshMainRoleFight();
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }


    //强化武将
    public void SendMilitaryGeneralStrengthenWithUpLv(int exp, int lv, int bol, string returnFunction)
    {
        if (DebugLogSwitch) Debug.Log("mMainAdvancedMilitaryStrengthenId =" + mMainAdvancedMilitaryStrengthenId);



        HRSceneManager.GetInstance().ShowWaitingScene(true);

        mReturnMilitaryGeneralStrengthenWithUpLvbol = bol;
        mReturnMilitaryGeneralStrengthenWithUpLvFunction = returnFunction;

        Dictionary<string, string> sendDic = new Dictionary<string, string>();

        // 经验
        if (bol == 1)
        {
            sendDic.Add("a", "1"); 
        }
        else
        {
            sendDic.Add("a", "2"); 
        }

        sendDic.Add("b", mMainAdvancedMilitaryStrengthenId.ToString());


        //武将ID列表
       if (bol == 1)
       {
           string Id = string.Empty;
           for (int Temp = 0; Temp < GetListMilitaryGeneralStrengthenData().Count; Temp++)
           {
               if (GetListMilitaryGeneralStrengthenData()[Temp].Choose)
               {
                   if (GetListMilitaryGeneralStrengthenData()[Temp].Id == mMainAdvancedMilitaryStrengthenId)
                   {
                       continue;
                   }

                   if (Id == string.Empty)
                   {
                       Id = GetListMilitaryGeneralStrengthenData()[Temp].Id.ToString();
                   }
                   else
                   {
                       Id += "-" + GetListMilitaryGeneralStrengthenData()[Temp].Id.ToString();
                   }
               }
           }
           sendDic.Add("c", Id);
       }
       else if (bol == 2)
       {
           sendDic.Add("c", "1"); 
       }
       else if (bol == 3)
       {
           sendDic.Add("c", "5"); 
       }

        string sendJson = PublicFunction.TransToJson(sendDic);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_MILITARY_STRENGTHEN, "ProcessMilitaryGeneralStrengthenWithUpLv", sendJson);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcessMilitaryGeneralStrengthenWithUpLv(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            if (mReturnMilitaryGeneralStrengthenWithUpLvbol == 1)
            {
                List<PublicClass.MilitaryGeneralStrengthenData> list = new List<PublicClass.MilitaryGeneralStrengthenData>();

                for (int Temp = 0; Temp < GetListMilitaryGeneralStrengthenData().Count; Temp++)
                {
                    if (GetListMilitaryGeneralStrengthenData()[Temp].Choose == true)
                    {
                        list.Add(GetListMilitaryGeneralStrengthenData()[Temp]);
                    }
                }

                for (int Temp = 0; Temp < list.Count; Temp++)
                {
                    for (int i = 0; i < mListMilitaryGeneralStrengthenData.Count; i++)
                    {
                        if (list[Temp].Id == mListMilitaryGeneralStrengthenData[i].Id)
                        {
                            mListMilitaryGeneralStrengthenData.Remove(mListMilitaryGeneralStrengthenData[i]);
                        }
                    }
                }
                for (int Temp = 0; Temp < list.Count; Temp++)
                {
                    for (int i = 0; i < mListMilitaryGeneralData.Count; i++)
                    {
                        if (list[Temp].Id == mListMilitaryGeneralData[i].Id)
                        {
                            mListMilitaryGeneralData.Remove(mListMilitaryGeneralData[i]);
                        }
                    }
                }
            }
            else
            {
                for (int Temp = 0; Temp < mListMilitaryGeneralStrengthenData.Count; Temp++)
                {
                    if (mListMilitaryGeneralStrengthenData[Temp].Choose == true)
                    {
                        mListMilitaryGeneralStrengthenData[Temp].Choose = false;
                    }
                }
            }
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnMilitaryGeneralStrengthenWithUpLvFunction, resultData);
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnMilitaryGeneralStrengthenWithUpLvFunction, resultData);
        }


        HRLogicRole.GetInstance().RefreshMainRoleFight();
    }


    //武将推送
    private void ProcessGetMilitaryGeneralListDataBackPush(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            Dictionary<string, string> receivedDic = PublicFunction.DecodeJson(resultData.JsonData);
                PublicClass.MilitaryGeneralData militaryGeneralData = new PublicClass.MilitaryGeneralData();
                PublicClass.MilitaryGeneralStrengthenData militaryGeneralStrengthenDataData = new PublicClass.MilitaryGeneralStrengthenData();

                militaryGeneralData.GeneralId = PublicFunction.GetIntFromDic(receivedDic, "b");
                militaryGeneralData.Name = PublicFunction.GetStringFromDic(receivedDic, "c");
                militaryGeneralData.Id = PublicFunction.GetIntFromDic(receivedDic, "d");
                militaryGeneralData.GeneralBattle = PublicFunction.GetIntFromDic(receivedDic, "e");
                militaryGeneralData.Camp = PublicFunction.GetIntFromDic(receivedDic, "g");
                militaryGeneralData.Lv = PublicFunction.GetIntFromDic(receivedDic, "h");
                militaryGeneralData.LvUp = PublicFunction.GetIntFromDic(receivedDic, "i");
                militaryGeneralData.Skeleton = PublicFunction.GetIntFromDic(receivedDic, "j");
                militaryGeneralData.Captain = PublicFunction.GetIntFromDic(receivedDic, "k");
                militaryGeneralData.Force = PublicFunction.GetIntFromDic(receivedDic, "l");
                militaryGeneralData.Wisdom = PublicFunction.GetIntFromDic(receivedDic, "m");
                float HP = PublicFunction.GetFloatFromDic(receivedDic, "n");
                militaryGeneralData.HP = (int)HP;
                float Atk = PublicFunction.GetFloatFromDic(receivedDic, "r");
                militaryGeneralData.Atk = (int)Atk;
                float Def = PublicFunction.GetFloatFromDic(receivedDic, "s");
                militaryGeneralData.Def = (int)Def;
                float MagDef = PublicFunction.GetFloatFromDic(receivedDic, "t");
                militaryGeneralData.MagDef = (int)MagDef;
                militaryGeneralData.Classes = PublicFunction.GetIntFromDic(receivedDic, "u");
                militaryGeneralData.Exp = PublicFunction.GetIntFromDic(receivedDic, "v");

                militaryGeneralData.Fetters = PublicFunction.GetStringFromDic(receivedDic, "w");
                string[] SplitFetters = militaryGeneralData.Fetters.Split(new char[] { '_' });
                foreach (string FettersId in SplitFetters)
                {
                    int FettersIdInt = 0;
                    if (int.TryParse(FettersId, out FettersIdInt))
                    {
                        militaryGeneralData.FettersList.Add(FettersIdInt);
                    }
                    else
                    {
                        if (DebugLogSwitch)
                            Debug.LogWarning("The value \"" + FettersId + "\"can't be converted to int .  -Message from Generals Init .");
                    }
                }


                PublicClass.MilitaryGeneralData mData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(militaryGeneralData.GeneralId);
                if (mData != null)
                {
                    militaryGeneralData.Vaule = mData.Vaule;
                    militaryGeneralData.COR1ID = mData.COR1ID;
                    militaryGeneralData.COR2ID = mData.COR2ID;
                    militaryGeneralData.COR3ID = mData.COR3ID;
                    militaryGeneralData.COR4ID = mData.COR4ID;
                    militaryGeneralData.COR5ID = mData.COR5ID;
                    militaryGeneralData.COR6ID = mData.COR6ID;
                    militaryGeneralData.CORIDList = mData.CORIDList;
                    militaryGeneralData.CardImageID = mData.CardImageID;
                    militaryGeneralData.Quality = mData.Quality;
                    militaryGeneralData.Moster = mData.Moster;
                }
                else
                {
                    militaryGeneralData.Vaule = 0;
                }

                militaryGeneralData.Star = PublicFunction.GetIntFromDic(receivedDic, "f");
                if (militaryGeneralData.GeneralId >= 99990)
                {
                    militaryGeneralData.Camp = mData.Camp; 
                    if (militaryGeneralData.Star > 1)
                    {
                        militaryGeneralData.Quality = militaryGeneralData.Star - 1;
                    }
                    else if (militaryGeneralData.Star == 1)
                    {
                        militaryGeneralData.Quality = 1;
                    }
                }

               
                militaryGeneralStrengthenDataData.Id = militaryGeneralData.Id;
                militaryGeneralStrengthenDataData.Choose = false;
                militaryGeneralStrengthenDataData.AllExp = militaryGeneralData.Exp;
                militaryGeneralStrengthenDataData.Lv = militaryGeneralData.Lv;
                militaryGeneralStrengthenDataData.GeneralId = militaryGeneralData.GeneralId;
                militaryGeneralStrengthenDataData.GeneralBattle = militaryGeneralData.GeneralBattle;
                militaryGeneralStrengthenDataData.Star = militaryGeneralData.Star;
                militaryGeneralStrengthenDataData.LvUp = militaryGeneralData.LvUp;
                militaryGeneralStrengthenDataData.Name = militaryGeneralData.Name;
                militaryGeneralStrengthenDataData.Camp = militaryGeneralData.Camp;
                militaryGeneralStrengthenDataData.Skeleton = militaryGeneralData.Skeleton;
                mListMilitaryGeneralStrengthenData.Add(militaryGeneralStrengthenDataData);
                
                mListMilitaryGeneralData.Add(militaryGeneralData);


                if (militaryGeneralData.Star >= 4)
                {
                    mMainUIMilitaryGeneralNewNum++;

                    PublicClass.MAINUISUPERSCRIPT main = PublicClass.MAINUISUPERSCRIPT.DAIMON;
                    if (!HRLogicBag.GetHRLogicBag().GetCombatType())
                    {
                        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", main);
                    }
                }
        }

        NotificationCenter.DefaultCenter().PostNotification(this, "GeneralInfoChange");

        mListMilitaryGeneralStrengthenData.Sort((PublicClass.MilitaryGeneralStrengthenData a, PublicClass.MilitaryGeneralStrengthenData b) =>
        {
            return b.AllExp.CompareTo(a.AllExp);
        });

    }
    private void ProcessGetMilitaryGeneralListDataBackChangePush(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            Dictionary<int, Dictionary<string, string>> receivedDic = new Dictionary<int, Dictionary<string, string>>();


            PublicFunction.DecodeJson(resultData.JsonData, out receivedDic);

            foreach (Dictionary<string, string> dicTemp in receivedDic.Values)
            {
                PublicClass.MilitaryGeneralData militaryGeneralData = new PublicClass.MilitaryGeneralData();
                PublicClass.MilitaryGeneralStrengthenData militaryGeneralStrengthenDataData = new PublicClass.MilitaryGeneralStrengthenData();
                
                militaryGeneralData.GeneralId = PublicFunction.GetIntFromDic(dicTemp, "b");
                militaryGeneralData.Name = PublicFunction.GetStringFromDic(dicTemp, "c");
                militaryGeneralData.Id = PublicFunction.GetIntFromDic(dicTemp, "d");
                militaryGeneralData.GeneralBattle = PublicFunction.GetIntFromDic(dicTemp, "e");
                militaryGeneralData.Camp = PublicFunction.GetIntFromDic(dicTemp, "g");
                militaryGeneralData.Lv = PublicFunction.GetIntFromDic(dicTemp, "h");
                militaryGeneralData.LvUp = PublicFunction.GetIntFromDic(dicTemp, "i");
                militaryGeneralData.Skeleton = PublicFunction.GetIntFromDic(dicTemp, "j");
                militaryGeneralData.Captain = PublicFunction.GetIntFromDic(dicTemp, "k");
                militaryGeneralData.Force = PublicFunction.GetIntFromDic(dicTemp, "l");
                militaryGeneralData.Wisdom = PublicFunction.GetIntFromDic(dicTemp, "m");
                float HP = PublicFunction.GetFloatFromDic(dicTemp, "n");
                militaryGeneralData.HP = (int)HP;
                float Atk = PublicFunction.GetFloatFromDic(dicTemp, "r");
                militaryGeneralData.Atk = (int)Atk;
                float Def = PublicFunction.GetFloatFromDic(dicTemp, "s");
                militaryGeneralData.Def = (int)Def;
                float MagDef = PublicFunction.GetFloatFromDic(dicTemp, "t");
                militaryGeneralData.MagDef = (int)MagDef;
                militaryGeneralData.Classes = PublicFunction.GetIntFromDic(dicTemp, "u");
                militaryGeneralData.Exp = PublicFunction.GetIntFromDic(dicTemp, "v");

                militaryGeneralData.Fetters = PublicFunction.GetStringFromDic(dicTemp, "w");
                string[] SplitFetters = militaryGeneralData.Fetters.Split(new char[] { '_' });
                foreach (string FettersId in SplitFetters)
                {
                    int FettersIdInt = 0;
                    if (int.TryParse(FettersId, out FettersIdInt))
                    {
                        militaryGeneralData.FettersList.Add(FettersIdInt);
                    }
                    else
                    {
                        if (DebugLogSwitch)
                            Debug.LogWarning("The value \"" + FettersId + "\"can't be converted to int .  -Message from Generals Init .");
                    }
                }



                PublicClass.MilitaryGeneralData mData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(militaryGeneralData.GeneralId);
                if (mData != null)
                {
                    militaryGeneralData.Vaule = mData.Vaule;
                    militaryGeneralData.COR1ID = mData.COR1ID;
                    militaryGeneralData.COR2ID = mData.COR2ID;
                    militaryGeneralData.COR3ID = mData.COR3ID;
                    militaryGeneralData.COR4ID = mData.COR4ID;
                    militaryGeneralData.COR5ID = mData.COR5ID;
                    militaryGeneralData.COR6ID = mData.COR6ID;
                    militaryGeneralData.CORIDList = mData.CORIDList;
                    militaryGeneralData.Quality = mData.Quality;
                    militaryGeneralData.CardImageID = mData.CardImageID;
                    militaryGeneralData.Moster = mData.Moster;
                }
                else
                {
                    militaryGeneralData.Vaule = 0;
                }
                militaryGeneralData.Star = PublicFunction.GetIntFromDic(dicTemp, "f");

                if (militaryGeneralData.GeneralId >= 99990)
                {
                    militaryGeneralData.Camp = mData.Camp; 
                    if (militaryGeneralData.Star > 1)
                    {
                        militaryGeneralData.Quality = militaryGeneralData.Star - 1;
                    }
                    else if (militaryGeneralData.Star == 1)
                    {
                        militaryGeneralData.Quality = 1;
                    }
                }

                militaryGeneralStrengthenDataData.Id = militaryGeneralData.Id;
                militaryGeneralStrengthenDataData.AllExp = militaryGeneralData.Exp;
                militaryGeneralStrengthenDataData.Lv = militaryGeneralData.Lv;
                militaryGeneralStrengthenDataData.GeneralId = militaryGeneralData.GeneralId;
                militaryGeneralStrengthenDataData.GeneralBattle = militaryGeneralData.GeneralBattle;
                militaryGeneralStrengthenDataData.Star = militaryGeneralData.Star;
                militaryGeneralStrengthenDataData.LvUp = militaryGeneralData.LvUp;
                militaryGeneralStrengthenDataData.Name = militaryGeneralData.Name;
                militaryGeneralStrengthenDataData.Camp = militaryGeneralData.Camp;
                militaryGeneralStrengthenDataData.Skeleton = militaryGeneralData.Skeleton;

                for (int Temp = 0; Temp < mListMilitaryGeneralData.Count; Temp++)
                {
                    if (mListMilitaryGeneralData[Temp].Id == militaryGeneralData.Id)
                    {
                        mListMilitaryGeneralData[Temp] = militaryGeneralData;
                    }
                }

                for (int Temp = 0; Temp < mListMilitaryGeneralStrengthenData.Count; Temp++)
                {
                    if (mListMilitaryGeneralStrengthenData[Temp].Id == militaryGeneralStrengthenDataData.Id)
                    {
                        mListMilitaryGeneralStrengthenData[Temp] = militaryGeneralStrengthenDataData;
                    }
                }
            }
        }

        HRLogicRole.GetInstance().RefreshMainRoleFight();
        NotificationCenter.DefaultCenter().PostNotification(this, "GeneralInfoChange");
    }

    private void ProcessGetWuhunListDataBackPush(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;

        if (resultData.Result == 0)
        {
            Dictionary<string, string> receivedDic = PublicFunction.DecodeJson(resultData.JsonData);
            
                PublicClass.MilitaryGeneralData data = new PublicClass.MilitaryGeneralData();

                data.Id = PublicFunction.GetIntFromDic(receivedDic, "a");
                data.WuhunId = PublicFunction.GetIntFromDic(receivedDic, "b");
                data.Schedule = PublicFunction.GetIntFromDic(receivedDic, "c");
                data.GeneralId = PublicFunction.GetIntFromDic(receivedDic, "d");



                PublicClass.MilitaryGeneralData mData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.GeneralId);
                if (mData != null)
                {
                    data.Name = mData.Name;
                    data.Star = mData.Star;
                    data.Camp = mData.Camp;
                }
                else
                {
                    Debug.LogError("没有找到该武将id"+data.GeneralId);
                }

                data.Lv = 1;

                for (int Temp = 0; Temp < mListWuhunData.Count; Temp++)
                {
                    if (mListWuhunData[Temp].Id == data.Id)
                    {
                        mListWuhunData[Temp].Schedule = data.Schedule;
                        return;
                    }
                }

                mListWuhunData.Add(data);
        }

        HRLogicRole.GetInstance().RefreshMainRoleFight();
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.DAIMON);
    }





    //设置专出列表
    public void SetSellDataList(List<PublicClass.MainSellData> list)
    {
        mSellDataList.Clear();
        mSellDataList = list;
    }
    //得到专出列表
    public List<PublicClass.MainSellData> GetSellDataList()
    {
        return mSellDataList;
    }
    //设置专出分类
    public void SetSellSign(int type)
    {
        mSellSign = type;
    }
    //得到专出分类
    public int GetSellSign()
    {
        return mSellSign;
    }

    public void SetMilitaryGeneralCardDatas(UITexture card, UISprite cardCase, UISprite sprStar, UISprite camp, UILabel labName, int id, string name, int star, int bigLv, int campId)
    {
        HRSceneManager.GetInstance().SetUISpriteName(camp, "label_802_" + campId);
        camp.enabled = true;


        HRSceneManager.GetInstance().SetUISpriteName(cardCase, "label_800_" + (star - 1));
        cardCase.enabled = true;
        sprStar.SetDimensions(star * 30, 29);
        sprStar.enabled = true;
        labName.text = name;

        labName.enabled = true;
    }



    public List<PublicClass.MilitaryGeneralData> GetListWuhunData()
    {
        return new List<PublicClass.MilitaryGeneralData>(mListWuhunData);
    }
    public List<PublicClass.MilitaryGeneralData> GetListMilitaryGeneralData()
    {
        return new List<PublicClass.MilitaryGeneralData>(mListMilitaryGeneralData);
    }
    public void DestroyListMilitaryGeneralData(PublicClass.MilitaryGeneralData data)
    {
        for (int Temp = 0; Temp < mListMilitaryGeneralStrengthenData.Count; Temp++)
        {
            if (mListMilitaryGeneralStrengthenData[Temp].Id == data.Id)
            {
                mListMilitaryGeneralStrengthenData.Remove(mListMilitaryGeneralStrengthenData[Temp]);
            }
        }

        mListMilitaryGeneralData.Remove(data);
    }

    //改变武将出售选中状态
    public void ChangeMainMilitaryGeneralId(bool bol, int id)
    {
        for (int Temp = 0; Temp < mListMilitaryGeneralData.Count; Temp++)
        {
            if (mListMilitaryGeneralData[Temp].Id == id)
            {
                mListMilitaryGeneralData[Temp].SellChoose = bol;
            }
        }
    }
    //获得武将在哪里
    public PublicClass.MilitaryGeneralData GetMilitaryGeneralFormWhereId(int id)
    {
        PublicClass.MilitaryGeneralData datas = new PublicClass.MilitaryGeneralData();

        for (int Temp = 0; Temp < mListMilitaryGeneralData.Count; Temp++)
        {
            if (mListMilitaryGeneralData[Temp].Classes == id)
            {
                datas = mListMilitaryGeneralData[Temp];
                return datas; 
            }
        }

        return null;
    }
    //获得武将在哪里
    public PublicClass.MilitaryGeneralData GetMilitaryGeneralFormWhereIds(int id)
    {
        PublicClass.MilitaryGeneralData datas = new PublicClass.MilitaryGeneralData(); 

        for (int Temp = 0; Temp < mListMilitaryGeneralData.Count; Temp++)
        {
            if (mListMilitaryGeneralData[Temp].GeneralBattle == id)
            {
                datas = mListMilitaryGeneralData[Temp];
                return datas;
            }
        }

        return null;
    }

    //通过id获得列表数据
    public PublicClass.MilitaryGeneralData GetListWuhunData(int id)
    {
        for (int Temp = 0; Temp < mListWuhunData.Count; Temp++)
        {
            if (mListWuhunData[Temp].Id == id)
            {
                return mListWuhunData[Temp];
            }
        }

        return null;
    }
    //通过id获得列表数据
    public PublicClass.MilitaryGeneralData GetListMilitaryGeneralData(int id)
    {
        for (int Temp = 0; Temp < mListMilitaryGeneralData.Count; Temp++)
        {
            if (mListMilitaryGeneralData[Temp].Id == id)
            {
                return mListMilitaryGeneralData[Temp];
            }
        }

        return null;
    }


    //判断武将中是否有1号位武将进阶至2级以上
    public bool MilitaryGeneralLvBig1Type()
    {
        //获得武将在哪里
        if (GetMilitaryGeneralFormWhereIds(1).LvUp < 1)
        {
            return true;
        }
        return false;
    }

    //判断武将中是否有2号位武将
    public bool MilitaryGeneralHave2BattleType()
    {
        if (GetMilitaryGeneralFormWhereIds(2) == null)
        {
            return true;
        }
        return false;
    }


    //判断武将中是否有3号位武将
    public bool MilitaryGeneralHave3BattleType()
    {
        if (GetMilitaryGeneralFormWhereIds(3) == null)
        {
            return true;
        }
        return false;
    }

    //判断武将中是否有3号位武将是否满级
    public bool MilitaryGeneral3BattleStrengthenType()
    {
        if (GetMilitaryGeneralFormWhereIds(3) != null)
        {
            if (GetMilitaryGeneralFormWhereIds(3).Lv <= 1)
            {
                return true;
            }

            return false;
        }

        return false;
    }



    //得到武将是否在战斗当中
    public List<PublicClass.MilitaryGeneralData> GetGeneralsAreBattle( bool isbattle)
    {
        List<PublicClass.MilitaryGeneralData> mAbs = new List<PublicClass.MilitaryGeneralData>();

        foreach (PublicClass.MilitaryGeneralData mLis in  GetListMilitaryGeneralData(1, 1))
        {
            if (isbattle && mLis.GeneralBattle != 0)
            {
                mAbs.Add(mLis);
            }
            else if(!isbattle && mLis.GeneralBattle == 0)
            {
                mAbs.Add(mLis);
            }
            
        }

        //返回
        return new List<PublicClass.MilitaryGeneralData>(mAbs);

    }

    //改变武将战斗位置
    public void SetGeneralBattleByIDAndLocation(int id, int location)
    {
        for (int Temp = 0; Temp < mListMilitaryGeneralData.Count; Temp++)
        {
            if (mListMilitaryGeneralData[Temp].Id == id)
            {
                mListMilitaryGeneralData[Temp].GeneralBattle = location;
                
            }
            else if (mListMilitaryGeneralData[Temp].Id != id && mListMilitaryGeneralData[Temp].GeneralBattle == location)
            {
                mListMilitaryGeneralData[Temp].GeneralBattle = 0;
            }
        }

        for (int Temp = 0; Temp < mListMilitaryGeneralStrengthenData.Count; Temp++)
        {
            if (mListMilitaryGeneralStrengthenData[Temp].Id == id)
            {
                mListMilitaryGeneralStrengthenData[Temp].GeneralBattle = location;

            }
            else if (mListMilitaryGeneralStrengthenData[Temp].Id != id && mListMilitaryGeneralStrengthenData[Temp].GeneralBattle == location)
            {
                mListMilitaryGeneralStrengthenData[Temp].GeneralBattle = 0;
            }
        }
    }



    //数据排序
    private int CompareList(PublicClass.MilitaryGeneralData a, PublicClass.MilitaryGeneralData b)
    {
        int nABattle = a.GeneralBattle;
        int BBattle = b.GeneralBattle;

        // 出战
        if (nABattle != 0)
        {
            nABattle = 5;
        }
        // 出战
        if (BBattle != 0)
        {
            BBattle = 5;
        }


        // 出战
        if (BBattle.CompareTo(nABattle) == 0)
        {
            // 星
            if (b.Star.CompareTo(a.Star) == 0)
            {
                // 进阶
                if (b.LvUp.CompareTo(a.LvUp) == 0)
                {
                    // 等级
                    if (b.Lv.CompareTo(a.Lv) == 0)
                    {
                        // 战力
                        if (b.Skeleton.CompareTo(a.Skeleton) == 0)
                        {
                            return b.GeneralId.CompareTo(a.GeneralId);
                        }
                        return b.Skeleton.CompareTo(a.Skeleton);
                    }
                    return b.Lv.CompareTo(a.Lv);
                }
                return b.LvUp.CompareTo(a.LvUp);

            }
            return b.Star.CompareTo(a.Star);
        }
        return BBattle.CompareTo(nABattle);
    }
    private int CompareListNum(PublicClass.MilitaryGeneralData a, PublicClass.MilitaryGeneralData b)
    {

        if (b.Schedule.CompareTo(a.Schedule) == 0)
        {
            return b.GeneralId.CompareTo(a.GeneralId);
        }
        return b.Schedule.CompareTo(a.Schedule);
    }

    //得到武将列表数据
    public List<PublicClass.MilitaryGeneralData> GetListMilitaryGeneralData(int Place, int isSell)
    {
        List<PublicClass.MilitaryGeneralData> mAbs = new List<PublicClass.MilitaryGeneralData>(mListMilitaryGeneralData);

        PublicClass.MilitaryGeneralData mNullMllitaryGeneralData = null;

        if (Place == 1)
        {
            //离场专出
            if (isSell == 1)
            {
                for (int Temp = mAbs.Count - 1; Temp >= 0; Temp--)
                {
                    if (mAbs[Temp].GeneralId == 99999 || mAbs[Temp].GeneralId == 99998)
                    {
                        mNullMllitaryGeneralData = mAbs[Temp];
                        mAbs.Remove(mAbs[Temp]);
                    }
                }

                mAbs.Sort(this.CompareList);
                mAbs.Insert(0, mNullMllitaryGeneralData);
            }
            else if (isSell == 2)
            {
                mAbs.Clear();
                for (int Temp = 11; Temp > 0; Temp--)
                {
                    for (int i = mListMilitaryGeneralData.Count - 1; i >= 0; i--)
                    {
                        if (mListMilitaryGeneralData[i].Skeleton  == Temp)
                        {
                            if (BattleOfTheGeneralsHaveBeenProcessed(true, mListMilitaryGeneralData[i]) != null)
                            {
                                mAbs.Add(BattleOfTheGeneralsHaveBeenProcessed(true, mListMilitaryGeneralData[i]));
                            }
                        }
                    }
                }
            }
        }
        else if (Place == 2)
        {
            mAbs.Clear();
            List<PublicClass.MilitaryGeneralData> mBbs = new List<PublicClass.MilitaryGeneralData>();
            for (int Temp = 0; Temp < mListWuhunData.Count; Temp++)
            {
                if (mListWuhunData[Temp].Star == 5 && mListWuhunData[Temp].Schedule >= 30)
                {
                    if (BattleOfTheGeneralsHaveBeenProcessed(true, mListWuhunData[Temp]) != null)
                    {
                        mAbs.Add(BattleOfTheGeneralsHaveBeenProcessed(true, mListWuhunData[Temp]));
                    }
                }
            }

            for (int Temp = 0; Temp < mListWuhunData.Count; Temp++)
            {
                if (mListWuhunData[Temp].Star == 4 && mListWuhunData[Temp].Schedule >= 15)
                {
                    if (BattleOfTheGeneralsHaveBeenProcessed(true, mListWuhunData[Temp]) != null)
                    {
                        mAbs.Add(BattleOfTheGeneralsHaveBeenProcessed(true, mListWuhunData[Temp]));
                    }
                }
            }

           
            for (int Temp = 0; Temp < mListWuhunData.Count; Temp++)
            {
                if (mListWuhunData[Temp].Star == 5 && mListWuhunData[Temp].Schedule < 30)
                {
                    if (BattleOfTheGeneralsHaveBeenProcessed(true, mListWuhunData[Temp]) != null)
                    {
                        mBbs.Add(BattleOfTheGeneralsHaveBeenProcessed(true, mListWuhunData[Temp]));
                    }
                }
            }

            mBbs.Sort(this.CompareListNum);
            for (int Temp = 0; Temp < mBbs.Count; Temp++)
            {
                mAbs.Add(mBbs[Temp]); 
            }

            mBbs.Clear();

            for (int Temp = 0; Temp < mListWuhunData.Count; Temp++)
            {
                if (mListWuhunData[Temp].Star == 4 && mListWuhunData[Temp].Schedule < 15)
                {
                    if (BattleOfTheGeneralsHaveBeenProcessed(true, mListWuhunData[Temp]) != null)
                    {
                        mBbs.Add(BattleOfTheGeneralsHaveBeenProcessed(true, mListWuhunData[Temp]));
                    }
                }
            }

            mBbs.Sort(this.CompareListNum);

            for (int Temp = 0; Temp < mBbs.Count; Temp++)
            {
                mAbs.Add(mBbs[Temp]);
            }
            mBbs.Clear();
        }
        //返回
        return new List<PublicClass.MilitaryGeneralData>(mAbs);
    }

    public bool JudgeCanGetMilitary()
    {
        bool bol = false;
        for (int Temp = 0; Temp < mListWuhunData.Count; Temp++)
        {
            if (mListWuhunData[Temp].Star == 5 && mListWuhunData[Temp].Schedule >= 30)
            {
                if (BattleOfTheGeneralsHaveBeenProcessed(true, mListWuhunData[Temp]) != null)
                {
                    bol = true;
                    return bol;
                }
            }
        }

        for (int Temp = 0; Temp < mListWuhunData.Count; Temp++)
        {
            if (mListWuhunData[Temp].Star == 4 && mListWuhunData[Temp].Schedule >= 15)
            {
                if (BattleOfTheGeneralsHaveBeenProcessed(true, mListWuhunData[Temp]) != null)
                {
                    bol = true;
                    return bol;
                }
            }
        }

        return bol;
    }



    //得到列表list
    public List<PublicClass.MilitaryGeneralData> GetListMilitaryGeneralDatas()
    {

        List<PublicClass.MilitaryGeneralData> mAbs = new List<PublicClass.MilitaryGeneralData>(mListMilitaryGeneralData);

        PublicClass.MilitaryGeneralData mNullMllitaryGeneralData = null;
        bool BUIGenerMainFull = false;

        for (int Temp = mAbs.Count - 1; Temp >= 0; Temp--)
        {
            if (mAbs[Temp].GeneralId == 99999 || mAbs[Temp].GeneralId == 99998)
            {
                //武将进阶等级
                if (mAbs[Temp].LvUp >= 6)
                {
                    mAbs.Remove(mAbs[Temp]);
                    BUIGenerMainFull = true;
                }
                else
                {
                    mNullMllitaryGeneralData = mAbs[Temp];
                    mAbs.Remove(mAbs[Temp]);
                }
            }
            else
            {
                if (mAbs[Temp].Star < 4 || mAbs[Temp].LvUp >= 7)
                {
                    mAbs.Remove(mAbs[Temp]);
                }
            }
        }

        mAbs.Sort(this.CompareList);

        if (BUIGenerMainFull)
        {
            if (DebugLogSwitch)
                Debug.Log("主角已经进阶到满级");
        }
        else
        {
            mAbs.Insert(0, mNullMllitaryGeneralData);
        }
        
        //返回
        return new List<PublicClass.MilitaryGeneralData>(mAbs);
    }
    //得到强化列表list
    public List<PublicClass.MilitaryGeneralStrengthenData> GetListMilitaryGeneralStrengthenData()
    {
        List<PublicClass.MilitaryGeneralStrengthenData> mAbs = new List<PublicClass.MilitaryGeneralStrengthenData>();

        for (int Temp = 0; Temp < mListMilitaryGeneralStrengthenData.Count; Temp++)
        {
            if (mListMilitaryGeneralStrengthenData[Temp].GeneralId != 99999
                && mListMilitaryGeneralStrengthenData[Temp].GeneralId != 99998
                && mListMilitaryGeneralStrengthenData[Temp].GeneralBattle == 0
                && mListMilitaryGeneralStrengthenData[Temp].AllExp >= 0
                && mListMilitaryGeneralStrengthenData[Temp].LvUp <= 0
                && mListMilitaryGeneralStrengthenData[Temp].Star <= 4
                && mListMilitaryGeneralStrengthenData[Temp].Id != mMainAdvancedMilitaryStrengthenId)
            {
                mAbs.Add(mListMilitaryGeneralStrengthenData[Temp]);
            }
        }

        mAbs.Sort(this.CompareListExp);

        return new List<PublicClass.MilitaryGeneralStrengthenData>(mAbs);
    }

    //数据经验排序
    private int CompareListExp(PublicClass.MilitaryGeneralStrengthenData a, PublicClass.MilitaryGeneralStrengthenData b)
    {
        if (b.AllExp.CompareTo(a.AllExp) == 0)
        {
            if (b.Star.CompareTo(a.Star) == 0)
            {
                return b.GeneralId.CompareTo(a.GeneralId);
            }
            return b.Star.CompareTo(a.Star);
        }
        return b.AllExp.CompareTo(a.AllExp);

    }

    //按出战状态筛选武将（排除主角）
    private PublicClass.MilitaryGeneralData BattleOfTheGeneralsHaveBeenProcessed(bool bol, PublicClass.MilitaryGeneralData lists)
    {
        if (lists.GeneralId != 99999 && lists.GeneralId != 99998)
        {
            //出战武将
            if (!bol)
            {
                if (lists.GeneralBattle != 0)
                {
                    return lists;
                }
            }
            else if (bol)
            {
                if (lists.GeneralBattle == 0)
                {
                    return lists;
                }
            }
        }
        
        return null;
    }


    //当前是武将强化界面(true)或者碎片武将界面(false)
    public bool GetMilitaryGeneralType()
    {
        return mMilitaryGeneralType;
    }
    public void SetMilitaryGeneralType(bool bol)
    {
        mMilitaryGeneralType = bol;
        mChangeType = false;
    }

    //置换武将复合强化
    public Vector3 GetChangeVector()
    {
        return mChangeVector;
    }
    public void SetChangeVector(Vector3 ve)
    {
        mChangeVector = ve;
    }

    //置换武将复合强化
    public bool GetChangeType()
    {
        return false;
    }
    public void SetChangeType(bool ve)
    {
        mChangeType = ve;
    }



    //武将背包显示的最大数量
    public int GetMilitaryGeneralTreasureCapacityMaxNum()
    {
        return mMilitaryGeneralTreasureCapacityMaxNum;
    }

    //现在点开的武将进阶id
    public int GetMainAdvancedMilitaryGeneralId()
    {
        return mMainAdvancedMilitaryGeneralId;
    }
    public void SetMainAdvancedMilitaryGeneralId(int bol)
    {
        mMainAdvancedMilitaryGeneralId = bol;
    }

    //现在点开的武将进阶作为强化材料的Id
    public int GetMainAdvancedMilitaryStrengthenId()
    {
        return mMainAdvancedMilitaryStrengthenId;
    }
    public void SetMainAdvancedMilitaryStrengthenId(int bol)
    {
        mMainAdvancedMilitaryStrengthenId = bol;
    }



    //改变作为强化武将的选中与否（HRLogicMilitaryGeneral.ProcessMilitaryGeneralStrengthenWithUpLv）
    public void ChangeMainAdvancedMilitaryStrengthenId(bool bol, int id)
    {
        for (int Temp = 0; Temp < mListMilitaryGeneralStrengthenData.Count; Temp++)
        {
            if (mListMilitaryGeneralStrengthenData[Temp].Id == id)
            {
                mListMilitaryGeneralStrengthenData[Temp].Choose = bol;
            }
        }
    }




    //武将背包是否已满
    public bool GetMilitaryGeneralTypesSignExceedsCaps()
    {

        int neTemp = mListMilitaryGeneralData.Count;
        int mnpeTemp = mMilitaryGeneralTreasureCapacityMaxNum;
        if (neTemp >= mnpeTemp)
        {
            return true;
        }
        return false;
    }


    //红点武将数量
    public int GetMainUIMilitaryGeneralNewNum()
    {
        if (HRLogicArray.GetInstance().GetFriendsMark() == 0 || GetHRLogicMilitaryGeneral().JudgeCanGetMilitary())
        {
            //去掉红点
            return 0;
        }

        return -1;
    }
    //红点武将数量
    public void SetMainUIMilitaryGeneralNewNum(int num)
    {
        mMainUIMilitaryGeneralNewNum = num;
    }
        //通用武将卡片
    public void SetMilitaryCard(UISprite spr, int GeneralId, int id1, int Quas, int lv, int camp)
    {

        UILabel mLabelLv = spr.gameObject.GetComponentByLocalPath<UILabel>("LabelLevel");
        UISprite mSpriteURL = spr;
        UISprite mSpriteLog9 = spr.gameObject.GetComponentByLocalPath<UISprite>("SpriteIconQulity");
        UISprite mGaheng = spr.gameObject.GetComponentByLocalPath<UISprite>("SpritePanelCamp/SpriteCamp");
        HRSceneManager.GetInstance().SetUISpriteName(mGaheng, "text_101_" + camp);
        mGaheng.MakePixelPerfect();
        mGaheng.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        if (lv > 0)//Lv为0级，不显示Label
        {
            HRSceneManager.GetInstance().SetPublicIconImage(GeneralId, mSpriteURL, id1, mSpriteLog9, Quas, true,true);
            mLabelLv.text = string.Format(PLocalization.Localize("UIRoleLevelLable6"), lv);

            
        }
        else
        {
            HRSceneManager.GetInstance().SetPublicIconImage(GeneralId, mSpriteURL, id1, mSpriteLog9, Quas, true, false);
            mLabelLv.text = string.Empty;
        }
    }
    //武将卡片外面显示档次、名称
    public void SetMilitaryCard(UISprite spr, int GeneralId, int id1, int Quas, int camp)
    {
        SetMilitaryCard(spr, GeneralId, id1, Quas, -1, camp);
    }
    public void SetMilitaryCardData(GameObject spr, int Id)
    {
        UILabel mData1 = spr.gameObject.GetComponentByLocalPath<UILabel>("SpriteData1/LabelData1");
        UILabel mData2 = spr.gameObject.GetComponentByLocalPath<UILabel>("SpriteData2/LabelData2");
        UILabel mData3 = spr.gameObject.GetComponentByLocalPath<UILabel>("SpriteData3/LabelData3");
        UILabel mData4 = spr.gameObject.GetComponentByLocalPath<UILabel>("SpriteData4/LabelData4");
        if (Id == 0)
        {
            mData1.text = "-";
            mData2.text = "-";
            mData3.text = "-";
            mData4.text = "-";
        }
        else
        {
            PublicClass.MilitaryGeneralData mGeneralData = GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(Id);
            if (mGeneralData != null)
            {
                mData1.text = mGeneralData.Atk.ToString();
                mData2.text = mGeneralData.HP.ToString();
                mData3.text = mGeneralData.Def.ToString();
                mData4.text = mGeneralData.MagDef.ToString();
            }
            else
            {
                Debug.LogError("No find id = " + Id);
            }
        }
    }

    public void SetMilitaryGeneralCardDatas(UISprite card,int id,bool bol)
    {
        UITexture cardTexture = card.gameObject.GetComponentByLocalPath<UITexture>("TextureCard");
        UISprite cardCase = card.gameObject.GetComponentByLocalPath<UISprite>("SpriteCamp");
        UISprite sprStar = card.gameObject.GetComponentByLocalPath<UISprite>("SpriteStar");
        UILabel name = card.gameObject.GetComponentByLocalPath<UILabel>("LabelName");
        UILabel LV = card.gameObject.GetComponentByLocalPath<UILabel>("LabelLevel");

        PublicClass.MilitaryGeneralData mMilitaryGeneralData = GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(id);
        
    
         
        if (mMilitaryGeneralData != null)
        {
            HRSceneManager.GetInstance().SetUISpriteName(cardCase, "text_101_" + mMilitaryGeneralData.Camp);
            cardCase.MakePixelPerfect();
            sprStar.SetDimensions(18, 17 * mMilitaryGeneralData.Star);
            name.text = mMilitaryGeneralData.Name;
            LV.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}",mMilitaryGeneralData.Lv.ToString());
            int mImageID = HRLogicTips.GetInstance().GetPropsImageIDForID(mMilitaryGeneralData.GeneralId, 1);
            if (mMilitaryGeneralData.GeneralId >= 99990)
            {
                mImageID = HRLogicRole.GetInstance().GetRoleCardImageId(HRLogicRole.GetInstance().GetRoleSexById(mMilitaryGeneralData.GeneralId), mMilitaryGeneralData.Star);
            }
            HRSceneManager.GetInstance().SetPublicCardImage(cardTexture, mImageID,0.7f);
            cardCase.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);

            HRSceneManager.GetInstance().SetGeneralCardPanel(card, mMilitaryGeneralData.Quality);
            HRSceneManager.GetInstance().SetUISpriteName(card, "label_190_"+mMilitaryGeneralData.Quality);
        }
      
        if (bol && mMilitaryGeneralData != null)
        {
            name.text = mMilitaryGeneralData.Name + "[00FF00]+" + mMilitaryGeneralData.LvUp;
        }
        

    }
    public void SetMilitaryGeneralCardDatas(UISprite card, int id, int showlv)
    {
        SetMilitaryGeneralCardDatas(card, id, true);

        UILabel name = card.gameObject.GetComponentByLocalPath<UILabel>("LabelName");

        PublicClass.MilitaryGeneralData mMilitaryGeneralData = GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(id);
        if(mMilitaryGeneralData != null)
        {
            name.text = mMilitaryGeneralData.Name + "[00FF00]+" + showlv;
        }

    }

    // Scene跳转函数##########################################
   
    private void ShowSceneToHRSceneMilitaryGeneralAutomatic()
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneral));
    }
    private void ShowSceneToHRSceneMilitaryGeneral()
    {
        GetHRLogicMilitaryGeneral().SetMilitaryGeneralType(true);
        NotificationCenter.DefaultCenter().PostNotification(null, "ReturnMilitaryGeneralEquipmentDataInitPush");
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralStrengthen));
       
    }
    private void ShowSceneToHRSceneMilitaryGeneralChip()
    {
        GetHRLogicMilitaryGeneral().SetMilitaryGeneralType(false);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneral));
    }


    private void ShowSceneToHRSceneMilitaryGeneralSell()
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralSell));
    }
    private void ShowSceneToHRSceneMilitaryGeneralExtended()
    {
        string messageInfo = null;
        int temp = mMilitaryGeneralTreasureCapacityMaxNum - 100;
        temp = temp / 5;

        messageInfo = PLocalization.Localize("UIMilitaryGeneralLabelMoreBig1").Replace("{0}", (temp * 25 + 25).ToString());
        HRSceneManager.GetInstance().ShowScenePromptText(messageInfo, "SendMilitaryGeneralBigDataToLogic");
    }


    private void SendMilitaryGeneralBigDataToLogic(Notification ev)
    {
        int temp = mMilitaryGeneralTreasureCapacityMaxNum - 100;
        temp = temp / 5;
        temp = temp * 25 + 25;
        if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(temp))
        {
            GetHRLogicMilitaryGeneral().SendMilitaryGeneralExpansion("InitMilitaryGeneralCarryNumberData");
        }
    }
}
