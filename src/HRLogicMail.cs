/*
 * Keeps the client's mail state in one shared logic object. Requests go to the server through the
 * "SendPhpMessage" notification, and replies come back to private handlers whose names are passed
 * in each MessageData. Every Send method stores the caller's callback notification name in a
 * field, and its handler posts the ResultData back under that name, so only the latest caller of
 * each request kind is answered. Replies refill mListMailData and mMailGoodList and set the 0/-1
 * unread flags that MailSignType and the main-UI top buttons read. SendGetMailData chains three
 * inbox fetches, for menu types 11, 12 and 13, before answering its caller once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PublicClass;
/// <summary>
/// 邮件逻辑控制类
/// </summary>
public class HRLogicMail : GTLogic
{
    private static HRLogicMail mInstance = null;
    /// <summary>
    /// Creates the instance through GTLogic.InstanceLogic on the first call and returns that same
    /// object on every later call.
    /// </summary>
    public static HRLogicMail GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = GTLogic.InstanceLogic<HRLogicMail>();
        }
        return mInstance;
    }

    /// <summary>
    /// 邮件逻辑处理类构造函数
    /// </summary>
    public HRLogicMail()
    {
      
    }

    /// <summary>
    /// 清除数据时调用，实现数据的清除
    /// </summary>
    protected override void OnClearData()
    {
        base.OnClearData();
        // Only the mail list is emptied here; the unread flags, the goods list, the stored mail
        // record and the callback names keep their values.
        mListMailData.Clear();
    }

    /// <summary>
    /// 在父类实例化的时候被调用，实现注册通知消息
    /// </summary>
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        // RegisterMessage covers replies to requests this class sends, and
        // RegisterOnlyReceiveMessage covers the new-mail push the server sends unasked; both are
        // needed.
        RegisterMessage();
        RegisterOnlyReceiveMessage();
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
        // Each string is both the notification name and the method it invokes, so renaming a
        // handler means changing the string here and in the MessageData that names it as the
        // reply.
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetMailInitDataBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMailDelete");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMailAnnotation");
        NotificationCenter.DefaultCenter().AddObserver(this, "SendMailReceive");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMailReceive");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessMailSigncamp");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetMessgeMailData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetSetMailData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetFriendMailData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesMailAllGetFunctions");
    }

    /// <summary>
    /// 注册只接受不用发送的消息
    /// </summary>
    public void RegisterOnlyReceiveMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetNewMailIPromptDataBack");
        // Routes the server's G_MAIL_UPDATE push to the handler named above, so new-mail notices
        // arrive without any request from this class.
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_MAIL_UPDATE.ToString(), "ProcessGetNewMailIPromptDataBack", true);
    }

    /// <summary>
    /// 获取邮件可用数据类表
    /// </summary>
    /// <returns></returns>
    public List<LogicMailData> GetListMailData()
    {
        // Builds a new list of the same objects in three passes: unread mails (IsRead 0) first,
        // then read mails whose IcoList is not "0", then read mails whose IcoList is "0". Order
        // within each group follows mListMailData; for example, [A read "0", B unread, C read
        // "5-1"] becomes [B, C, A].
        List<LogicMailData> list = new List<LogicMailData>();
        for (int i = 0, j = mListMailData.Count; i < j; i++)
        {
            if (mListMailData[i].IsRead == 0) {
                list.Add(mListMailData[i]);
            }
        }
        for (int i = 0, j = mListMailData.Count; i < j; i++)
        {
            if (mListMailData[i].IsRead != 0 && mListMailData[i].IcoList != "0") {
                list.Add(mListMailData[i]);
            }
        }
        for (int i = 0, j = mListMailData.Count; i < j; i++)
        {
            if (mListMailData[i].IsRead != 0 && mListMailData[i].IcoList == "0") {
                list.Add(mListMailData[i]);
            }
        }

        return list;
    }

    /// <summary>
    /// 记录处理邮件的方式
    /// </summary>
    /// <param name="way"></param>
    public void SetOpenMailWay(OPENMAILWAY way)
    {
        this.mOpenMailWay = way;
    }

    /// <summary>
    /// 获取处理邮件的方式
    /// </summary>
    /// <returns></returns>
    public OPENMAILWAY GetOpenMailWay()
    {
        return mOpenMailWay;
    }

    /// <summary>
    /// 获取增加的邮件数量
    /// </summary>
    /// <returns></returns>
    public int GetAddMailAmount()
    {
        // Counts only the mails kept by the last successful init reply; records dropped for TypeID
        // 0 are not counted.
        return mAddMailAmount;
    }

    /// <summary>
    /// 设置邮件菜单类型为默认值
    /// </summary>
    public void SetMailMenuTypeDefaultVale()
    {
        // Resetting the remembered type to 0 makes the next SendGetMailInitData for any non-zero
        // type set mBoolIsTheSameMenuType to false; the cached mails are dropped as well.
        mMailMenuType = 0;
        mListMailData.Clear();
    }

    /// <summary>
    /// 发送获取邮件初始化数据消息
    /// </summary>
    public void SendGetMailInitData(string returnFunction, int menuType , int lastMailAmount = 0)
    {
        // The waiting overlay is shown for every init request, and no code in this class hides it.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        mReturnMailInitDataFunction = returnFunction;
        // The comparison runs before mMailMenuType is overwritten, so mBoolIsTheSameMenuType tells
        // whether this request repeats the previous menu type.
        if (mMailMenuType != menuType)
        {
            mBoolIsTheSameMenuType = false;
        }
        else
        {
            mBoolIsTheSameMenuType = true;
        }
        mMailMenuType = menuType;
        Dictionary<string, string> tempDic = new Dictionary<string, string>();
        // Request body: "a" carries the menu type and "b" carries lastMailAmount, both as strings.
        tempDic.Add("a", menuType.ToString());
        tempDic.Add("b", lastMailAmount.ToString());
        string tempJson = PublicFunction.TransToJson(tempDic);
        MessageData tempMessage = new MessageData(SERVERMESSAGE.G_Mail_INIT, "ProcessGetMailInitDataBack", tempJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", tempMessage);
    }
    //邮件菜单类型
    public int MailMenuType { get; set; }
    /// <summary>
    /// 接收处理获取邮件初始化数据反馈
    /// </summary>
    private void ProcessGetMailInitDataBack(Notification ev)
    {
        // On Result 0 the reply decodes to a map of records keyed by int. The cached list and the
        // counter are reset before refilling, so each successful reply replaces the earlier mails
        // rather than adding to them.
        ResultData resourceData = (ResultData)ev.data;
        if (resourceData.Result == 0)
        {
            
            Dictionary<int ,Dictionary<string, string>> tempDicOut = new Dictionary<int ,Dictionary<string, string>>();
            PublicFunction.DecodeJson(resourceData.JsonData, out tempDicOut);
            mListMailData.Clear();
            mAddMailAmount = 0;
            foreach (Dictionary<string, string> tempDataDic in tempDicOut.Values)
            {

                string tempDateTimeString = PublicFunction.GetStringFromDic(tempDataDic, "CreateDate");
                string tempCurrDateTimeString = PublicFunction.GetStringFromDic(tempDataDic, "Now");
                // Dates arrive with '+' in place of spaces and are restored before parsing. If
                // TryParse fails, the value stays DateTime.MinValue and is passed to DateDiff as
                // is.
                tempDateTimeString =  tempDateTimeString.Replace("+", " ");
                tempCurrDateTimeString = tempCurrDateTimeString.Replace("+", " ");

                DateTime tempDateTime;
                DateTime.TryParse(tempDateTimeString, out tempDateTime);
                DateTime tempCurrDateTime;
                DateTime.TryParse(tempCurrDateTimeString, out tempCurrDateTime);
                string tempDateTimeTotalHours = PublicFunction.DateDiff(tempDateTime, tempCurrDateTime);
                LogicMailData tempData = new LogicMailData();
                tempData.Date = tempDateTimeTotalHours;
                tempData.MailMenuType = PublicFunction.GetIntFromDic(tempDataDic, "TypeID");
                // A record whose TypeID reads as 0 is skipped before it is counted or cached.
                if (tempData.MailMenuType == 0)
                    continue;
                tempData.MailId = PublicFunction.GetIntFromDic(tempDataDic, "id");
                tempData.MailTypeId = PublicFunction.GetIntFromDic(tempDataDic, "DataRt");
                tempData.IsRead = PublicFunction.GetIntFromDic(tempDataDic, "IsRead");
                tempData.IcoList = PublicFunction.GetStringFromDic(tempDataDic, "PropsStr");
                tempData.Sex = PublicFunction.GetIntFromDic(tempDataDic, "Sex");
                tempData.Lv = PublicFunction.GetIntFromDic(tempDataDic, "Level");

                if (DebugLogSwitch) Debug.Log(tempData.MailTypeId);
                tempData.Title = PublicFunction.GetStringFromDic(tempDataDic, "DataDetail");
                
                // DataDetail is kept whole as Title and also split on '_' into ListContentParam.
                // One to four parts are copied, and five or more add nothing; for example,
                // "x_12_y" gives three params.
                string[] splitList = PublicFunction.GetStringFromDic(tempDataDic, "DataDetail").Split('_');
                if (splitList.Length == 1)
                {
                    tempData.ListContentParam.Add(splitList[0]);
                }
                else if (splitList.Length == 2)
                {
                    tempData.ListContentParam.Add(splitList[0]);
                    tempData.ListContentParam.Add(splitList[1]);

                }
                else if (splitList.Length == 3)
                {
                    tempData.ListContentParam.Add(splitList[0]);
                    tempData.ListContentParam.Add(splitList[1]);
                    tempData.ListContentParam.Add(splitList[2]);
                }
                else if (splitList.Length == 4)
                {
                    tempData.ListContentParam.Add(splitList[0]);
                    tempData.ListContentParam.Add(splitList[1]);
                    tempData.ListContentParam.Add(splitList[2]);
                    tempData.ListContentParam.Add(splitList[3]);
                }

                tempData.PlayerOrCombatOrUnionId = PublicFunction.GetLongFromDic(tempDataDic, "DataID");

                mAddMailAmount++;
                mListMailData.Add(tempData);
            }
        }
        // The callback is posted on success and on failure with the same ResultData; after a
        // failure the cached list keeps its previous contents.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnMailInitDataFunction, resourceData);
    }

    /// <summary>
    /// 获取附件中的奖品
    /// </summary>
    /// <returns></returns>
    public List<GoodsMailData> GetMailGiftList()
    {
        return mMailGoodList;
    }

    /// <summary>
    /// 发送一键提取所有物品消息
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendMailAllGet(string returnFunction)
    {
        // The request body is an empty JSON object; the reply lists the goods taken from all
        // mails.
        mReturnMailAllGetFunctions = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string tempJson = PublicFunction.TransToJson(dic);
        MessageData tempMessage = new MessageData(SERVERMESSAGE.G_Mail_EXTRACT_ALL_ITEMS, "ProcesMailAllGetFunctions", tempJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", tempMessage);
    }

    /// <summary>
    /// 处理来自服务端返回的一键提取所有物品消息
    /// </summary>
    /// <param name="ev"></param>
    private void ProcesMailAllGetFunctions(Notification ev)
    {
        ResultData tempResourceData = (ResultData)ev.data;
        if (tempResourceData.Result == 0)
        {
            // Reply field "a" is a '_'-joined list of "id-num" pairs: "101-2_305-10" gives goods
            // 101 with count 2 and 305 with count 10. The list is cleared only on success, so a
            // failed reply leaves the previous result for GetMailGiftList.
            Dictionary<string, string> tempDic = PublicFunction.DecodeJson(tempResourceData.JsonData);
            string strGoodsID = PublicFunction.GetStringFromDic(tempDic, "a");
            string[] strGood = strGoodsID.Split('_');
            mMailGoodList.Clear();
            foreach (string tpeLength in strGood)
            {
                GoodsMailData tempGoodsData = new GoodsMailData();
                // Each "_"-separated item is expected as "id-num"; an item without '-' (including
                // the single item an empty reply string yields) is skipped.
                string[] tempParts = tpeLength.Split('-');
                if (tempParts.Length < 2)
                    continue;
                // A non-numeric part leaves that field at 0, because int.TryParse writes 0 when it
                // fails.
                int.TryParse(tempParts[0], out tempGoodsData.GoodsID);
                int.TryParse(tempParts[1], out tempGoodsData.GoodsNum);
                mMailGoodList.Add(tempGoodsData);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnMailAllGetFunctions, tempResourceData);
    }

    /// <summary>
    /// 为了区分邮件标识界面显示效果
    /// </summary>
    public int MailSignType
    {
        get 
        {
            // The flags use 0 for unread mail and -1 for none (see ProcessMailSigncamp). The sign
            // is 0 when any of the three kinds has unread mail or the friends state is true, and
            // -1 otherwise. It is recomputed on every read, so a value from the setter lasts only
            // until the next get.
            if (mFriendCampTupe == 0 || mMessageMailData == 0 || mSystemsMail == 0 || HRLogicPushMainAll.GetInstance().GetFriendsState())
            {
                mMailSignType = 0;
            }
            else
            {
                mMailSignType = -1;
            }
            return mMailSignType; 
        }

        set { mMailSignType = value; }
    }

    /// <summary>
    /// 提示有无好友或阵营邮件／1／／－1／。
    /// </summary>
    public int FriendCampType()
    {
        // Returns 0 when friend or camp mail is unread and -1 otherwise, as set by
        // ProcessMailSigncamp and by the new-mail push.
        return mFriendCampTupe;
    }

    //提示有无私信／1／／－1／。
    public int GetMessageMailData()
    {
        return mMessageMailData;
    }

    //提示小喇叭邮件／1／／－1／
    public int GetSystemsMail()
    {
        return mSystemsMail;
    }

    public void SetSystemsMail(int num)
    {
        mSystemsMail = num;
    }

    //来自服务器的消息，提示新邮件提示
    public bool GetBoolNewMailFlag()
    {
        return mBoolNewMailFlag;
    }
    public void SetBoolNewMailFlag(bool flag)
    {
        mBoolNewMailFlag = flag;
    }
    /// <summary>
    /// 接收服务器返回的新邮件提醒
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessGetNewMailIPromptDataBack(Notification ev)
    {
        // Handles the unrequested G_MAIL_UPDATE push registered in RegisterOnlyReceiveMessage; a
        // reply with a non-zero Result changes nothing.
        if (DebugLogSwitch.Equals(true))
            Debug.LogError("来新邮件啦");
        ResultData tempResourceData = (ResultData)ev.data;
        if (tempResourceData.Result == 0)
        {
            //解析数据
            Dictionary<string, string> tempDic = PublicFunction.DecodeJson(tempResourceData.JsonData);
            // Field "a" names which mail kind changed. 13 sets the friend/camp flag to 0 and marks
            // the country top button; 12 does the same for system mail and the system button. Any
            // other value, 11 included, sets the message flag to 0 and passes -1 to the picture
            // top button.
            int type = PublicFunction.GetIntFromDic(tempDic, "a");
            //邮件信息1提供11，12，13的更新
            if ( type == 13)
            {
                   mFriendCampTupe = 0;
                   HRLogicMainUI.GetInstance().SetTopButtonPointState((int)HR_MAINUI_TOPMENUTYPE.TOP_MENU_COUNTRY, 0);

            }
            else if( type == 12)
            {
                mSystemsMail = 0;
                HRLogicMainUI.GetInstance().SetTopButtonPointState((int)HR_MAINUI_TOPMENUTYPE.TOP_MENU_SYSTEM, 0);
            }
            else
            {
                mMessageMailData = 0;
                HRLogicMainUI.GetInstance().SetTopButtonPointState((int)HR_MAINUI_TOPMENUTYPE.TOP_MENU_ALLPICTURELOOK, -1);
            }
            // Set on every successful push whatever the type; callers read and reset it through
            // GetBoolNewMailFlag and SetBoolNewMailFlag.
            mBoolNewMailFlag = true;
            //通知更新邮件在主界面中的效果
            MAINUISUPERSCRIPT tempFunctionObjectType = MAINUISUPERSCRIPT.MAIL;
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", tempFunctionObjectType);
        }
    }
    /// <summary>
    /// 存放邮件信息
    /// </summary>
    public void SetMailMessageAllType(int id,string icolist,string sender, int type, string content,long objId,GameObject item)
    {
        // Overwrites the one shared record field by field; the GameObject argument is not stored.
        mMailMessageAllType.MailTypeId = id;
        mMailMessageAllType.IcoList = icolist;
        mMailMessageAllType.Sender = sender;
        mMailMessageAllType.Type = type;
        mMailMessageAllType.Conten = content;
        mMailMessageAllType.Id = objId;
    }

    /// <summary>
    /// 返回邮件对象
    /// </summary>
    /// <returns></returns>
    public MailMessageInfoDate GetMailMessageAllType()
    {
        // Returns a fresh object with the stored values, so changes the caller makes do not alter
        // the stored record.
        return new MailMessageInfoDate()
        {
            MailTypeId = mMailMessageAllType.MailTypeId,
            IcoList = mMailMessageAllType.IcoList,
            Sender = mMailMessageAllType.Sender,
            Type = mMailMessageAllType.Type,
            Conten = mMailMessageAllType.Conten,
            Id = mMailMessageAllType.Id,

        };
    }

    /// <summary>
    /// 删除邮件
    /// </summary>
    public void SendMailDelete(string returnFunction, int mailId)
    {
        // Only one delete callback name is held, so a second delete sent before the first reply
        // sends both replies to the newer callback.
        mProcessMailDelete = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", mailId.ToString());
        string tempJson = PublicFunction.TransToJson(dic);
        MessageData tempMessage = new MessageData(SERVERMESSAGE.G_MAIL_DELETE, "ProcessMailDelete", tempJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", tempMessage);
    }
    private void ProcessMailDelete(Notification ev)
    {
        //如果第一次点开大喇叭时，删除这个邮件
        ResultData tempResourceData = (ResultData)ev.data;
        // Recomputes the system-mail flag from the cached list: 0 if any cached mail has IsRead 0,
        // else -1. The list itself is not changed here, and the callback is posted whatever the
        // reply's Result.
        int tempMailStateBools = 1;
        for (int i = 0; i < mListMailData.Count; i++)
        {
            if (mListMailData[i].IsRead == 0)
            {
                tempMailStateBools = 0;
            }
        }
        if (tempMailStateBools == 0)
        {
            mSystemsMail = 0;
        }
        else
        {
            mSystemsMail = -1;
        }
        //把消息传到回调函数中
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessMailDelete, tempResourceData);
    }

    /// <summary>
    /// 把邮件已读
    /// </summary>
    /// <returns></returns>
    public void SendMailAnnotation(string returnFunction, int mailId)
    {
        // The id is kept so the reply handler knows which cached mail to mark; like the callback
        // name, it holds only the latest request.
        mMailID = mailId;
        mProcessMailAnnotation = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", mailId.ToString());
        string tempJson = PublicFunction.TransToJson(dic);
        MessageData tempMessage = new MessageData(SERVERMESSAGE.G_MAIL_ISREAD, "ProcessMailAnnotation", tempJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", tempMessage);
    }
    private void ProcessMailAnnotation(Notification ev)
    {
        //如果第一次点开大喇叭时，把这个邮件设置成已读
        ResultData tempResourceData = (ResultData)ev.data;
        if (tempResourceData.Result == 0)
        {
            // On success, every cached mail with that id gets IsRead 1 before the flag is
            // recomputed. With two unread mails, marking one keeps the flag at 0; marking the last
            // one turns it to -1.
            for (int i = 0; i < mListMailData.Count; i++)
            {
                if (mListMailData[i].MailId == mMailID)
                {
                    mListMailData[i].IsRead = 1;
                }
            }
            int tempMailStateBools = 1;
            for (int i = 0; i < mListMailData.Count; i++)
            {
                if (mListMailData[i].IsRead == 0)
                {
                    tempMailStateBools = 0;
                }
            }
            if (tempMailStateBools == 0)
            {
                mSystemsMail = 0;
            }
            else
            {
                mSystemsMail = -1;
            }
        }
        //把消息传到回调函数中
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessMailAnnotation, tempResourceData);
    }


    /// <summary>
    ///查看各个小喇叭是否有新邮件,为了大界面的小喇叭显示而查看
    /// </summary>
    /// <returns></returns>
    public void SendMailSigncamp(string returnFunction)
    {
        mMailSigncamp = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string tempJson = PublicFunction.TransToJson(dic);
        MessageData tempMessage = new MessageData(SERVERMESSAGE.G_MAIL_NOREAD_NUM, "ProcessMailSigncamp", tempJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", tempMessage);
    }
    private void ProcessMailSigncamp(Notification ev)
    {

        ResultData tempResourceData = (ResultData)ev.data;
        if (tempResourceData.Result == 0)
        {
            Dictionary<string, string> tempDic = PublicFunction.DecodeJson(tempResourceData.JsonData);
            // Reply counts map as c to friend/camp, b to private messages and a to system mail. A
            // positive count sets the flag to 0, and zero or less sets -1. When Result is not 0,
            // all three flags keep their old values.
            int int1 = PublicFunction.GetIntFromDic(tempDic, "c");
            int int2 = PublicFunction.GetIntFromDic(tempDic, "b");
            int int3 = PublicFunction.GetIntFromDic(tempDic, "a");
            if (int1 > 0)
            {
                mFriendCampTupe = 0;
            }
            else
            {
                mFriendCampTupe = -1;
            }
            if (int2 > 0)
            {
                mMessageMailData = 0;
            }
            else
            {
                mMessageMailData = -1;
            }
            if (int3 > 0)
            {
                mSystemsMail = 0;
            }
            else
            {
                mSystemsMail = -1;
            }
        }
        //把消息传到回调函数中
        NotificationCenter.DefaultCenter().PostNotification(this, mMailSigncamp, tempResourceData);
    }
    /// <summary>
    /// 把附件中道具领取到自己的背包
    /// </summary>
    public void SendMailReceive(string returnFunction, int mailId)
    {
        mProcessMailReceive = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("a", mailId.ToString());
        string tempJson = PublicFunction.TransToJson(dic);
        MessageData tempMessage = new MessageData(SERVERMESSAGE.G_Mail_EXTRACT_THE_ITEMS, "ProcessMailReceive", tempJson);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", tempMessage);
    }
    private void ProcessMailReceive(Notification ev)
    {
        ResultData tempResourceData = (ResultData)ev.data;

        //判断是否所有的邮件都已经进行了读取
        int tempMailStateBools = 1;
        // Runs the same unread scan as after a delete: the system flag becomes 0 if any cached
        // mail is unread and -1 otherwise, whatever the reply's Result.
        for (int i = 0; i < mListMailData.Count; i++)
        {
            if (mListMailData[i].IsRead == 0)
            {
                tempMailStateBools = 0;
            }
        }
        if (tempMailStateBools == 0)
        {
            mSystemsMail = 0;
        }
        else
        {
            Debug.LogError(3);
            mSystemsMail = -1;
        }
        //把消息传到回调函数中
        NotificationCenter.DefaultCenter().PostNotification(this, mProcessMailReceive, tempResourceData);
    }

    /// <summary>
    /// 首先获取个人通知邮件信息
    /// </summary>
    public void SendGetMailData(string returnFunction)
    {
        // Starts a three-step chain: menu 11 with lastMailAmount 0, then 12 with 10, then 13 with
        // 20, each step sent from the previous step's reply handler. The caller's callback is
        // posted once, at the first failure or after step 13, with KeyMsg set to G_Mail_INIT.
        mReturnGetMaildata = returnFunction;
        SendGetMailInitData("ProcessGetMessgeMailData", 11, 0);
    }

    private void ProcessGetMessgeMailData(Notification ev)
    {
        ResultData tempResourceData = (ResultData)ev.data;
        if (tempResourceData.Result == 0)
        {//成功就向下接着走
            // Each successful step has already replaced mListMailData in
            // ProcessGetMailInitDataBack, so after the chain the cache holds the mails of the last
            // successful step.
            SendGetMailInitData("ProcessGetSetMailData", 12, 10);
        }
        else
        {//失败就直接返回
            tempResourceData.KeyMsg = SERVERMESSAGE.G_Mail_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetMaildata, tempResourceData);
        }
    }

    /// <summary>
    /// 获取系统邮件信息
    /// </summary>
    /// <returns></returns>
    private void ProcessGetSetMailData(Notification ev)
    {
        ResultData tempResourceData = (ResultData)ev.data;
        if (tempResourceData.Result == 0)
        {//成功就向下接着走
            SendGetMailInitData("ProcessGetFriendMailData", 13, 20);
        }
        else
        {//失败就直接返回
            tempResourceData.KeyMsg = SERVERMESSAGE.G_Mail_INIT.ToString();
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetMaildata, tempResourceData);
        }

    }
    /// <summary>
    /// 获取好友邮件信息
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessGetFriendMailData(Notification ev)
    {
        ResultData tempResourceData = (ResultData)ev.data;
        // Reached after step 13 whatever its Result; the caller gets that step's ResultData.
        tempResourceData.KeyMsg = SERVERMESSAGE.G_Mail_INIT.ToString();
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetMaildata, tempResourceData);
            
    }

    public GTScene mNowGTScene;
    /// <summary>
    /// Mail cache, refilled by each successful init reply and updated by read marks;
    /// GetListMailData returns a reordered new list of the same objects.
    /// </summary>
    private List<LogicMailData> mListMailData = new List<LogicMailData>();
    private int mAddMailAmount;
    private OPENMAILWAY mOpenMailWay = OPENMAILWAY.FromHome;
    private int mMailMenuType;
    public bool mBoolIsTheSameMenuType;
    private string mReturnMailInitDataFunction;
    private string mReturnMailAllGetFunctions;
    /// <summary>
    /// Unread flags use 0 for unread mail and -1 for none. This field and mMessageMailData start at
    /// 0 until a count reply or a push sets them, while mSystemsMail starts at -1.
    /// </summary>
    public int mFriendCampTupe;
    public int mMessageMailData;
    public int mSystemsMail = -1;
    private int mMailSignType =-1;
    /// <summary>
    /// Goods from the last successful take-all reply, returned directly by GetMailGiftList.
    /// </summary>
    private List<GoodsMailData> mMailGoodList =new List<GoodsMailData>();
    MailMessageInfoDate mMailMessageAllType=new MailMessageInfoDate();
    private bool mBoolNewMailFlag;

    /// <summary>
    /// Callback notification names, one per request kind; each Send method overwrites its own
    /// field.
    /// </summary>
    private string mProcessMailDelete;
    private int mMailID;

    private string mProcessMailAnnotation;
    private string mMailSigncamp;
    private string mProcessMailReceive;


    private string mReturnGetMaildata;


    
}
