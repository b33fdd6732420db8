/*
 * Keeps the main character's state on the client and handles every role-related server exchange:
 * line check, login, logout, creation, random names, icon unlocks, power, stamina/breath timers,
 * the scrolling broadcast and other players' data. Each request method stores a caller-supplied
 * notification name, serializes a dictionary with single-letter keys to JSON and posts it as
 * "SendPhpMessage" with the name of its reply handler. Each reply handler updates mMainRoleData or
 * a cache when Result is 0, and most then repost the result to the stored name. Server pushes
 * (data updates, forced offline, icon states) reach handlers mapped through HRServerManager, and
 * attribute pushes can be buffered while a delay flag is set. A per-second tick counts down the
 * recovery timers and polls the broadcast, but only after a successful role login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;
using PublicClass;

public class HRLogicRole : GTLogic
{
    /// <summary>
    /// Single shared instance, created lazily by GetInstance and reused by every caller afterwards.
    /// </summary>
    protected static HRLogicRole mInstance;

    /// <summary>
    /// 角色逻辑实例化
    /// </summary>
    /// <returns></returns>
    public static HRLogicRole GetInstance()
    {
        if (mInstance == null)
        {
            // Created only on the first call; every later call returns the same cached object.
            mInstance = InstanceLogic<HRLogicRole>();
        }
        return mInstance;
    }

    protected override void OnClearData()
    {
        base.OnClearData();
        // Replacing the object rather than zeroing fields means any reference obtained earlier
        // from GetMainRoleData keeps the old values.
        mMainRoleData = new PublicClass.RoleMessage();
        mListBroadcastData.Clear();
        // Clearing the login flag stops DealSecondUpdate from counting down timers or polling the
        // broadcast until the next successful role login.
        mLoginRoleFlag = false;
        mListRoleRandomName.Clear();
        mDicRoleIconData.Clear();
        mDicTempMainRoleData.Clear();
        mDelaySaveMainRoleDataFlag = false;
    }

    //初始化
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        
        RegisterMessage();
        // Observers are registered by method name, so each string must match a private handler
        // below exactly or replies are never delivered.
        RegisterOnlyReceiveMessage();
    }

    protected override void OnDeltaUpdate(int sec)
    {
        base.OnDeltaUpdate(sec);
        // Each update pass gets one tick; the timers below drop by one unit per call, whatever
        // value sec carries.
        DealSecondUpdate(sec);
    }

    /// <summary>
    /// 注册消息处理函数
    /// </summary>
    private void RegisterMessage()
    {
        //角色登录线路检测服务器
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRoleLoginLineCountCheckBack");

        //角色登录
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRoleLoginBack");
        //角色登出
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRoleLoginOutBack");
        //角色创建
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRoleCreateBack");
        //角色随机名称
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetRoleRandomNameBack");
        //查看他人基础数据
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetOtherRoleDataBack");
        //走马灯数据
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetBroadcastingDataBack");
        //获取玩家战力
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetRoleFightBack");
        //角色增加体力气息
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAddRolePhyOrPatiBack");
        //刷新主角战力
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRefreshMainRoleFightBack");
    }

    /// <summary>
    /// 注册接收的消息处理函数
    /// </summary>
    private void RegisterOnlyReceiveMessage()
    {
        //角色基础数据主动更新
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAutoReceiveMainRoleDataUpdate");
        // Maps the pushed server message key to the handler name so the server can deliver it
        // without a matching client request.
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ROLE_DATA_UPDATE.ToString(), "ProcessAutoReceiveMainRoleDataUpdate", true);
        //角色被游戏踢下线
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAutoReceiveMainRoleForceOffline");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ROLE_FORCE_OFFLINE.ToString(), "ProcessAutoReceiveMainRoleForceOffline", true);
        //角色图标解锁
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInitRoleIconDataBack");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ROLE_ICON_SEND.ToString(), "ProcessInitRoleIconDataBack", true);
    }

    /// <summary>
    /// 每秒的循环处理
    /// </summary>
    private void DealSecondUpdate(int sec)
    {
        //连接状态变更
        if (HRServerManager.GetInstance().GetConnectServerState() == false)
        {
            // A lost connection drops the login flag, so countdowns and broadcast polling stop
            // until ProcessRoleLoginBack succeeds again.
            mLoginRoleFlag = false;
        }

        //已经登录
        if (mLoginRoleFlag == true)
        {
            int time = sec;
            //处理恢复时间
            if (GetMainRoleData() != null )
            {
                // Each timer has three states: positive counts down, zero is the expiry moment,
                // and -1 means idle until the server sets a new value.
                if (GetMainRoleData().PatiBackFullTime > 0)
                {
                    // Writes go to mMainRoleData, the same object GetMainRoleData returns.
                    mMainRoleData.PatiBackFullTime--;
                }
                else if (GetMainRoleData().PatiBackFullTime == 0)
                {
                    // Only marks the full-recovery countdown as finished; no request is sent for
                    // it.
                    mMainRoleData.PatiBackFullTime = -1;
                }

                // On expiry one Pati point is requested and the timer parks at -1, so the request
                // goes out once; ProcessAddRolePhyOrPatiBack restarts the countdown with the
                // server's next interval.
                if (GetMainRoleData().PatiRecoveryTime > 0)
                {
                    mMainRoleData.PatiRecoveryTime--;
                }
                else if (GetMainRoleData().PatiRecoveryTime == 0)
                {
                    //请求服务器加1气息
                    SendAddRolePhyOrPati(ROLEDATATYPE.Pati, string.Empty);
                    // Without parking at -1 the zero check would match on every tick and send a
                    // request each second.
                    mMainRoleData.PatiRecoveryTime = -1;
                }

                if (GetMainRoleData().PhyBackFullTime > 0)
                {
                    mMainRoleData.PhyBackFullTime--;
                }
                else if (GetMainRoleData().PhyBackFullTime == 0)
                {
                    mMainRoleData.PhyBackFullTime = -1;
                }

                // Same once-per-expiry pattern as Pati, but requesting one Phy point.
                if (GetMainRoleData().PhyRecoveryTime > 0)
                {
                    mMainRoleData.PhyRecoveryTime--;
                }
                else if (GetMainRoleData().PhyRecoveryTime == 0)
                {
                    //请求服务器加1体力
                    SendAddRolePhyOrPati(ROLEDATATYPE.Phy, string.Empty);
                    mMainRoleData.PhyRecoveryTime = -1;
                }
            }
            //拉取走马灯
            if (HRServerManager.GetInstance().GetConnectServerState() == true)
            {
                // With mAutoSendBroadcastDeltaTime at 15 this fires when sec is 14, 29, 44 and so
                // on, once every 15 values of sec.
                if (time % mAutoSendBroadcastDeltaTime == mAutoSendBroadcastDeltaTime - 1)
                {
                    SendGetBroadcastingData();
                }
            }         
        }
    }

    #region 消息处理函数

    /// 主角
    ///属性：RoleId,UName,Gold,Silver,LegionContr,GenerSoul,InMagicCube,JadeSoul,Exp,Level,Popular
    private PublicClass.RoleMessage mMainRoleData = new PublicClass.RoleMessage();
    /// <summary>
    /// 万文本资源
    /// </summary>
    string mTextWan = string.Empty;

    /// <summary>
    /// Never returns null in the shown code because the field is created at declaration and
    /// replaced in OnClearData.
    /// </summary>
    public PublicClass.RoleMessage GetMainRoleData()
    {
        return mMainRoleData;
    }

    /// <summary>
    /// 获取主角的金币数量
    /// </summary>
    /// <returns></returns>
    public string GetMainRoleGoldString()
    {
        // An empty string here means the template has not been loaded yet.
        if (mTextWan == string.Empty)
        {
            mTextWan = PLocalization.Localize("UIPublicStringWanText");
        }
        int gold = GetMainRoleData().Gold;
        // Only values strictly above 1,000,000 are shortened; 1,000,000 itself prints in full.
        if (gold > 1000000)
        {
            // Integer division drops the remainder, e.g. 2,345,678 becomes 234 before it is
            // formatted into the template.
            gold = gold / 10000;
            return string.Format(mTextWan, gold.ToString());
        }
        else
        {
            return gold.ToString();
        }
    }

    /// <summary>
    /// 获取主角的银元数量
    /// </summary>
    /// <returns></returns>
    public string GetMainRoleSilverString()
    {
        if (mTextWan == string.Empty)
        {
            mTextWan = PLocalization.Localize("UIPublicStringWanText");
        }
        // Same rule as gold: values above 1,000,000 are divided by 10,000 and shown through the
        // template.
        int silver = GetMainRoleData().Silver;
        if (silver > 1000000)
        {
            silver = silver / 10000;
            return string.Format(mTextWan, silver.ToString());
        }
        else
        {
            return silver.ToString();
        }
    }

    /// <summary>
    /// Last change amount per attribute, overwritten by every server push for that type.
    /// </summary>
    private Dictionary<ROLEDATATYPE, int> mDicDeltaMainRoleData = new Dictionary<ROLEDATATYPE, int>();

    /// <summary>
    /// 获取上次变换数据，服务器主动推送数据属性变化量
    /// PS:改变数据会调用特殊函数，避免全刷新的效率问题
    /// </summary>
    /// <returns></returns>
    public int GetDeltaMainRoleData(ROLEDATATYPE type)
    {
        // Types that have never been pushed report a change of 0.
        if (mDicDeltaMainRoleData.ContainsKey(type))
        {
            return mDicDeltaMainRoleData[type];
        }
        return 0;
    }

    #endregion 消息处理函数

    #region 服务函数

    /// <summary>
    /// 获取角色的卡牌图片id
    /// </summary>
    /// <param name="level">角色的阶数</param>
    /// <returns></returns>
    public int GetRoleCardImageId(ROLESEXTYPE sex, int level)
    {
        //1010011-男1阶|1010012-男2阶|1010021-女1阶|1010022-女2阶

        if (sex == ROLESEXTYPE.Boy)
        {
            // Only tier 5 selects the second-tier card image; every other level, including 0 or
            // negative, falls back to the first tier.
            if (level == 5)
            {
                return 1010012;
            }
            else
            {
                return 1010011;
            }
        }
        else
        {
            // Any sex other than Boy, including None, takes the female ids.
            if (level == 5)
            {
                return 1010022;
            }
            else
            {
                return 1010021;
            }
        }
    }

    /// <summary>
    /// 获取角色的头像图片id
    /// </summary>
    /// <param name="level">角色的阶数</param>
    /// <returns></returns>
    public int GetRoleIconImageId(ROLESEXTYPE sex, int level)
    {
        //2010011-男1阶|2010012-男2阶|2010021-女1阶|2010022-女2阶

        if (sex == ROLESEXTYPE.Boy)
        {
            // Same tier rule as the card ids: level 5 picks the second-tier icon, any other level
            // the first.
            if (level == 5)
            {
                return 2010012;
            }
            else
            {
                return 2010011;
            }
        }
        else
        {
            if (level == 5)
            {
                return 2010022;
            }
            else
            {
                return 2010021;
            }
        }
    }

    /// <summary>
    /// 根据角色的性别，阶级返回主角的卡牌Id
    /// </summary>
    /// <param name="sex"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetRoleHeroId(ROLESEXTYPE sex, int level)
    {
        // The level argument is ignored; only sex decides the id.
        if (sex == ROLESEXTYPE.Boy)
        {
            //99999-男，99998-女
            return 99999;
        }
        else
        {
            return 99998;
        }
    }

    public ROLESEXTYPE GetRoleSexById(int heroId)
    {
        // Inverse of GetRoleHeroId; any id other than the two role ids maps to None.
        if (heroId == 99999)
        {
            return ROLESEXTYPE.Boy;
        }
        else if (heroId == 99998)
        {
            return ROLESEXTYPE.Girl;
        }
        else
        {
            return ROLESEXTYPE.None;
        }
    }

    /// <summary>
    /// 判断角色输入名称的长度是否符合要求，并提示相应的信息
    /// </summary>
    /// <returns></returns>
    public bool JudgeRoleNameEnable(string name)
    {
        // Checks run in order and stop at the first failure, so only one warning is shown per
        // call.
        if (string.IsNullOrEmpty(name))
        {
            //显示相应的信息            
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRoleWarmingRoleNameEmpty"));

            return false;
        }
        // Length is measured by UIInput.GetStringLength and must be 4 to 12 inclusive; a value of
        // 3 or 13 fails.
        if (UIInput.GetStringLength(name) < 4 ||
            UIInput.GetStringLength(name) > 12)
        {
            //显示相应的信息
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRoleWarmingRoleNameLengthError"));

            return false;
        }
        // The character-set check is skipped when the game type is GameVietnam; other game types
        // must pass IsNumAndEnChAndChineseCh.
        if (GTSdkInformation.GetInstance().GetGameType() != PUBLICGAMETYPE.GameVietnam && !PublicFunction.IsNumAndEnChAndChineseCh(name))
        {
            //显示相应的信息       
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRoleWarmingRoleNameError"));

            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断主角的金币是否足够
    /// </summary>
    public bool JudgeRoleGoldIfEnough(int needNum)
    {
        // Enough gold returns true with no UI; shortfall opens the VIP reward scene as a panel box
        // before returning false.
        if (GetMainRoleData() != null &&
            GetMainRoleData().Gold >= needNum)
        {
            return true;
        }
        GTSceneManager.GetInstance().ShowScene(typeof(HRSceneVipRward), PANELTYPE.PanelBox);
        return false;
    }

    /// <summary>
    /// 判断主角的银元是否足够
    /// </summary>
    public bool JudgeRoleSilverIfEnough(int needNum, bool needWarming = true)
    {
        if (GetMainRoleData() != null &&
            GetMainRoleData().Silver >= needNum)
        {
            return true;
        }
        // Callers that handle the shortfall themselves pass false to suppress the warning text.
        if (needWarming == true)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPublicWarmingSiliverNotEnough"));
        }
        return false;
    }

    /// <summary>
    /// 判断主角的体力是否足够
    /// </summary>
    /// <param name="needNum"></param>
    /// <returns></returns>
    public bool JudgeRolePhyIfEnough(int needNum)
    {
        if (GetMainRoleData() != null &&
            GetMainRoleData().Phy >= needNum)
        {
            return true;
        }
        // Shortfall opens the bag tip for goods type 1; the Pati check uses type 2.
        HRLogicBag.GetHRLogicBag().ShowSceneToHRSceneBagTipsGoods(1);
        return false;
    }

    /// <summary>
    /// 判断主角的气息是否足够
    /// </summary>
    /// <param name="needNum"></param>
    /// <returns></returns>
    public bool JudgeRolePatiIfEnough(int needNum)
    {
        if (GetMainRoleData() != null &&
            GetMainRoleData().Pati >= needNum)
        {
            return true;
        }
        HRLogicBag.GetHRLogicBag().ShowSceneToHRSceneBagTipsGoods(2);
        return false;
    }

    #endregion 服务函数

    #region 线路检测

    /// <summary>
    /// 当前登录线路
    /// </summary>
    /// <returns></returns>
    public int GetCurrentRoleLineCount()
    {
        // Stays at -100 until a line check reply succeeds.
        return mCurrentRoleLineCount;
    }

    /// <summary>
    /// Sentinel -100 marks that no successful line check has been received yet.
    /// </summary>
    private int mCurrentRoleLineCount = -100;
    /// <summary>
    /// Attempt counter sent to the server with each line check; reset to 1 or incremented per call.
    /// </summary>
    private int mSendRoleLoginCheckCount = 1;
    private string mReturnRoleLoginLineCountCheckFunction;

    //发送角色登录线路检测服务器
    public void SendRoleLoginLineCountCheck(bool clearCount, string returnFunction)
    {
        if (clearCount == true)
        {
            // A fresh check sends "1"; each retry with clearCount false sends the next number,
            // e.g. 2, then 3.
            mSendRoleLoginCheckCount = 1;
        }
        else
        {
            mSendRoleLoginCheckCount++;
        }
        // Only one return name is kept, so a second call before the reply redirects the first
        // reply too.
        mReturnRoleLoginLineCountCheckFunction = returnFunction;
        
        Dictionary<string, string> messageData = new Dictionary<string, string>();
        messageData.Add("a", mSendRoleLoginCheckCount.ToString());
        
        string messageStr = PublicFunction.TransToJson(messageData);

        MessageData phpMessageData = new MessageData(SERVERMESSAGE.G_ROLE_LOGIN_CHECK, "ProcessRoleLoginLineCountCheckBack", messageStr, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", phpMessageData);
    }

    private void ProcessRoleLoginLineCountCheckBack(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {
            Dictionary<string, string> messageData = PublicFunction.DecodeJson(result.JsonData);
           
            // Only a successful reply updates the line; on failure the previous value or -100
            // remains.
            mCurrentRoleLineCount = PublicFunction.GetIntFromDic(messageData, "a");
        }

        // The result is forwarded whether or not it succeeded, so the caller must inspect Result.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRoleLoginLineCountCheckFunction, result);
    }

    #endregion

    #region 角色登录

    /// <summary>
    /// 获取角色的起始等级
    /// </summary>
    public int GetRoleStartLevel()
    {
        // Level captured at login time; later level-up pushes change mMainRoleData.Level but not
        // this value.
        return mRoleStartLevel;
    }

    /// <summary>
    /// Gate for DealSecondUpdate; set only by a successful login reply and cleared on disconnect or
    /// OnClearData.
    /// </summary>
    private bool mLoginRoleFlag = false;
    private int mRoleStartLevel = 0;

    /// <summary>
    /// 发送角色登陆,此时会判断账号也登录了
    /// </summary>
    public void SendRoleLogin(bool newRole, string returnFunction)
    {
        // Sets up login's push handlers before the role login request goes out.
        HRLogicLogin.GetInstance().InitAutoReceiveFunction();
        if (newRole == true)
        {
            // Stored as text because it is appended verbatim to the SDK report built in
            // ProcessRoleLoginBack.
            mNewRoleFlag = "1";
        }
        else
        {
            mNewRoleFlag = "0";
        }
        mReturnRoleLoginFunction = returnFunction;
        Dictionary<string, string> messageData = new Dictionary<string, string>();
        // Account, server and platform ids plus device details travel under keys a to g; the reply
        // uses a different key layout.
        messageData.Add("a", HRLogicLogin.GetInstance().GetCurrentAccountId());
        messageData.Add("b", HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerId.ToString());
        messageData.Add("c", GTSdkInformation.GetInstance().GetPlatformId().ToString());
        messageData.Add("d", HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerIndex.ToString());
        messageData.Add("e", GTSdkInformation.GetInstance().GetDeviceInformation());
        
        messageData.Add("f", GTSdkInformation.GetInstance().GetDeviceIdfa());
        messageData.Add("g", GTSdkInformation.GetInstance().GetDeviceMacId());
        
        string messageStr = PublicFunction.TransToJson(messageData);

        MessageData phpMessageData = new MessageData(SERVERMESSAGE.G_ROLE_LOGIN, "ProcessRoleLoginBack", messageStr, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", phpMessageData);
    }
    
    private void ProcessRoleLoginBack(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {
            Dictionary<string, string> messageData = PublicFunction.DecodeJson(result.JsonData);
            //RoleId,UName,Level,Exp,Sex,Phy,Pati,Gold,Silver,GenerSoul,JadeSoul,Popular,
            //属性：RoleId,UName,Gold,Silver,LegionContr,GenerSoul,InMagicCube,JadeSoul,Exp,Level,Popular
            mMainRoleData.RoleId = PublicFunction.GetLongFromDic(messageData, "a");
            // Reply keys a to s map to fields in a fixed order; a missing key yields whatever
            // GetIntFromDic or GetStringFromDic returns as default.
            mMainRoleData.UName = PublicFunction.GetStringFromDic(messageData, "b");            
            mMainRoleData.Level = PublicFunction.GetIntFromDic(messageData, "c");
            mMainRoleData.Exp = PublicFunction.GetIntFromDic(messageData, "d");
            mMainRoleData.Sex = (PublicClass.ROLESEXTYPE)PublicFunction.GetIntFromDic(messageData, "e");
            mMainRoleData.Phy = PublicFunction.GetIntFromDic(messageData, "f");
            mMainRoleData.Pati = PublicFunction.GetIntFromDic(messageData, "g");
            mMainRoleData.Gold = PublicFunction.GetIntFromDic(messageData, "h");
            mMainRoleData.Silver = PublicFunction.GetIntFromDic(messageData, "i");
            mMainRoleData.GenerSoul = PublicFunction.GetIntFromDic(messageData, "j");
            mMainRoleData.JadeSoul = PublicFunction.GetIntFromDic(messageData, "k");
            mMainRoleData.Popular = PublicFunction.GetIntFromDic(messageData, "l");
            mMainRoleData.LegionContr = PublicFunction.GetIntFromDic(messageData, "m");


            // Stamina and breath limits and the four timers are loaded here, which is what
            // DealSecondUpdate counts down once the login flag is set.
            mMainRoleData.PhyMaxLimit = PublicFunction.GetIntFromDic(messageData, "n");
            mMainRoleData.PatiMaxLimit = PublicFunction.GetIntFromDic(messageData, "o");
            mMainRoleData.PhyRecoveryTime = PublicFunction.GetIntFromDic(messageData, "p");
            mMainRoleData.PatiRecoveryTime = PublicFunction.GetIntFromDic(messageData, "q");
            mMainRoleData.PhyBackFullTime = PublicFunction.GetIntFromDic(messageData, "r");
            mMainRoleData.PatiBackFullTime = PublicFunction.GetIntFromDic(messageData, "s");            
            //已登录角色
            mLoginRoleFlag = true;

            //记录下来当前角色的等级
            mRoleStartLevel = mMainRoleData.Level;


            //上报角色信息给SDK
            LoginServerData loginServData = HRLogicLogin.GetInstance().GetCurrentLoginServerData();
            //角色Id,名称,等级，拥有元宝数
            string loginInfo = string.Format("{0}_{1}_{2}_{3}_{4}", mMainRoleData.RoleId.ToString(), mMainRoleData.UName, mMainRoleData.Level.ToString(), mMainRoleData.Gold.ToString(), mNewRoleFlag);
            //区Id,区名称，区Php服务器，区索引
            string serverInfo = string.Format("{0}_{1}_{2}_{3}", loginServData.ServerId.ToString(), loginServData.ServerName, loginServData.PhpIP, loginServData.ServerIndex.ToString());
            // The report joins fields with underscores, e.g. role 42 named "Ann" at level 10 with
            // 50 gold as a returning role gives "42_Ann_10_50_0".
            GTSdkInformation.GetInstance().UploadRoleInfo(loginInfo, serverInfo);
        }

        // Posted for failures too, so login UI gets every reply.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRoleLoginFunction, result);
    }

    #endregion 角色登录

    #region 角色登出

    /// <summary>
    /// 发送角色登出
    /// </summary>
    public void SendRoleLoginOut(string returnFunction)
    {
        mReturnRoleLoginOutFunction = returnFunction;
        Dictionary<string, string> messageData = new Dictionary<string, string>();

        // Uses the RoleId stored by the last login; after OnClearData it is the default of a fresh
        // RoleMessage.
        messageData.Add("a", GetMainRoleData().RoleId.ToString());
        string messageStr = PublicFunction.TransToJson(messageData);

        MessageData phpMessageData = new MessageData(SERVERMESSAGE.G_ROLE_LOGINOUT, "ProcessRoleLoginOutBack", messageStr, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", phpMessageData);
    }
    
    private void ProcessRoleLoginOutBack(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {
            
        }

        // The result is forwarded to the caller unchanged; nothing is cleared locally here.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRoleLoginOutFunction, result);
    }

    #endregion 角色登出

    #region 角色创建

    /// <summary>
    /// 发送角色创建
    /// </summary>
    public void SendRoleCreate(ROLESEXTYPE roleSex, string roleName, string returnFunction)
    {
        HRLogicLogin.GetInstance().InitAutoReceiveFunction();
        mReturnRoleCreateFunction = returnFunction;

        // Sex and name are written into mMainRoleData before the server answers and stay there
        // even if creation fails.
        mMainRoleData.Sex = roleSex;
        mMainRoleData.UName = roleName;

        Dictionary<string, string> messageData = new Dictionary<string, string>();

        messageData.Add("a", HRLogicLogin.GetInstance().GetCurrentAccountId());
        messageData.Add("b", roleName);
        // The enum is sent as its integer value in text form.
        int sex = (int)roleSex;
        messageData.Add("c", sex.ToString());
        messageData.Add("d", HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerId.ToString());
        messageData.Add("e", HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerIndex.ToString());

        string messageStr = PublicFunction.TransToJson(messageData);

        MessageData phpMessageData = new MessageData(SERVERMESSAGE.G_ROLE_CREATE, "ProcessRoleCreateBack", messageStr, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", phpMessageData);
    }

    private void ProcessRoleCreateBack(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {            
        }

        // Forwarded regardless of Result, leaving success handling to the caller.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRoleCreateFunction, result);
    }

    #endregion 角色创建

    #region 获取随机名称

    /// <summary>
    /// "1" for a newly created role, "0" otherwise; set by SendRoleLogin.
    /// </summary>
    private string mNewRoleFlag = "0";
    private string mReturnRoleLoginFunction;
    private string mReturnRoleLoginOutFunction;
    private string mReturnRoleCreateFunction;

    /// <summary>
    /// 列表
    /// </summary>
    private List<string> mListRoleRandomName = new List<string>();

    /// <summary>
    /// 获取随机名称
    /// </summary>
    /// <returns></returns>
    public string GetRoleRandomName()
    {
        // Each call hands out a name once; when the queue is empty it returns an empty string
        // instead of requesting more.
        if (mListRoleRandomName.Count > 0)
        {
            string name = mListRoleRandomName[0];            
            mListRoleRandomName.RemoveAt(0);
            return name;
        }
        return string.Empty;
    }

    public void SendGetRoleRandomName(ROLESEXTYPE roleSex, string returnFunction)
    {
        mReturnGetRoleRandomNameFunction = returnFunction;
        Dictionary<string, string> messageData = new Dictionary<string, string>();

        messageData.Add("a", HRLogicLogin.GetInstance().GetCurrentAccountId());
        int sex = (int)roleSex;
        // Sex is sent so the server can return names for that sex; the reply appends to whatever
        // is still queued.
        messageData.Add("b", sex.ToString());

        string messageStr = PublicFunction.TransToJson(messageData);

        MessageData phpMessageData = new MessageData(SERVERMESSAGE.G_ROLE_RAND_NAME_REQ, "ProcessGetRoleRandomNameBack", messageStr, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", phpMessageData);
    }

    private string mReturnGetRoleRandomNameFunction;

    private void ProcessGetRoleRandomNameBack(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {
            //Name
            Dictionary<int, Dictionary<string, string>> messageData = new Dictionary<int, Dictionary<string, string>>();

            PublicFunction.DecodeJson(result.JsonData, out messageData);
            // The reply is a map of entries, each holding one name under key "a"; every entry is
            // queued in dictionary order.
            if ((messageData != null) && (messageData.Count > 0))
            {
                foreach (Dictionary<string, string> value in messageData.Values)
                {
                    string name = PublicFunction.GetStringFromDic(value, "a");
                    mListRoleRandomName.Add(name);
                }
            }            
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetRoleRandomNameFunction, result);
    }


    #endregion 获取随机名称        

    #region 角色图标解锁

    /// <summary>
    /// 角色主动技能解锁开关状态描述，True-已解锁(服务器默认状态)，False-未解锁
    /// </summary>
    private Dictionary<ROLEICONTYPE, bool> mDicRoleIconData = new Dictionary<ROLEICONTYPE, bool>();

    /// <summary>
    /// 根据角色技能类型获取开关状态
    /// </summary>
    public bool GetRoleIconStateByType(ROLEICONTYPE type)
    {
        // A type never received from the server reads as true.
        if ((mDicRoleIconData.ContainsKey(type) == true) && (mDicRoleIconData[type] == false))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 设定图标解锁状态
    /// </summary>
    /// <param name="type"></param>
    /// <param name="state"></param>
    public void SetRoleIconStateByType(ROLEICONTYPE type, bool state)
    {
        // Adds the type on first use, otherwise overwrites, so repeated calls keep one entry per
        // type.
        if (mDicRoleIconData.ContainsKey(type) == false)
        {
            mDicRoleIconData.Add(type, state);
        
        }
        else
        {
            mDicRoleIconData[type] = state;
        }
    }

    /// <summary>
    /// 初始化发送图标解锁状态
    /// </summary>
    public void RegisterSendInitRoleIconDataMessage()
    {        
        // Clears the cached states and return name so following icon pushes take the auto-refresh
        // path in ProcessInitRoleIconDataBack.
        mReturnInitRoleIconDataFunction = string.Empty;
        mDicRoleIconData.Clear();
        // The initial G_ROLE_ICON message and the later G_ROLE_ICON_SEND pushes both land in the
        // same handler.
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ROLE_ICON.ToString(), "ProcessInitRoleIconDataBack", true);
    }

    private string mReturnInitRoleIconDataFunction;

    private void ProcessInitRoleIconDataBack(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {
            //IconType, isLock
            //id,back,close,1/0
            Dictionary<int, Dictionary<string, string>> messageData = new Dictionary<int, Dictionary<string, string>>();

            PublicFunction.DecodeJson(result.JsonData, out messageData);
            foreach (Dictionary<string, string> value in messageData.Values)
            {
                // Key "a" is the icon type and "b" the state; only 1 means unlocked, any other
                // number locks it.
                ROLEICONTYPE type = (ROLEICONTYPE)PublicFunction.GetIntFromDic(value, "a");
                int state = PublicFunction.GetIntFromDic(value, "b");
                // Entries not in this reply keep their previous state, so a partial push only
                // changes the listed types.
                if (mDicRoleIconData.ContainsKey(type) == false)
                {
                    if (state == 1)
                    {
                        mDicRoleIconData.Add(type, true);
                    }
                    else
                    {
                        mDicRoleIconData.Add(type, false);
                    }
                }
                else
                {
                    if (state == 1)
                    {
                        mDicRoleIconData[type] = true;
                    }
                    else
                    {
                        mDicRoleIconData[type] = false;
                    }
                }

            }
        }
        //判定是否为空
        if (string.IsNullOrEmpty(mReturnInitRoleIconDataFunction) == false)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, mReturnInitRoleIconDataFunction, result);
            // The return name is used once and cleared so later pushes do not reach the same
            // caller again.
            mReturnInitRoleIconDataFunction = string.Empty;
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoRefreshRoleIconData");
        }
    }

    #endregion 角色图标解锁

    #region 角色属性变化服务器主动推送

    /// <summary>
    /// While true, pushed attribute values are held in mDicTempMainRoleData instead of being
    /// applied.
    /// </summary>
    private bool mDelaySaveMainRoleDataFlag = false;
    //缓存数据信道，战斗过程中避免跳时刷新的问题
    private Dictionary<ROLEDATATYPE, int> mDicTempMainRoleData = new Dictionary<ROLEDATATYPE, int>();

    /// <summary>
    /// 获取角色数据是否处于缓存状态
    /// </summary>
    /// <returns></returns>
    public bool GetDelaySaveMainRoleDataFlag()
    {
        return mDelaySaveMainRoleDataFlag;
    }

    public void SetDelaySaveMainRoleDataFlag(bool flag)
    {
        // Setting the same value twice does nothing, so a flush happens only on a true-to-false
        // change.
        if (flag != mDelaySaveMainRoleDataFlag)
        {
            //从真变假，说明需要保存数据
            if (flag == false)
            {
                // Buffered values are applied through SaveMainRoleDataUpdate, which also posts the
                // usual refresh notifications for each type.
                foreach(ROLEDATATYPE type in mDicTempMainRoleData.Keys)
                {
                    int num = mDicTempMainRoleData[type];
                    SaveMainRoleDataUpdate(type, num);
                }
                // Cleared after the flush so the next buffering period starts empty.
                mDicTempMainRoleData.Clear();
            }
            mDelaySaveMainRoleDataFlag = flag;
        }
    }

    /// <summary>
    /// 延后显示APK升阶的信息
    /// </summary>
    private bool mDelayShowSceneRoleUpLevelFlag = false;

    /// <summary>
    /// Broadcast poll period in ticks, used by the modulo test in DealSecondUpdate.
    /// </summary>
    private int mAutoSendBroadcastDeltaTime = 15;

    /// <summary>
    /// 自动接受服务器消息
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessAutoReceiveMainRoleDataUpdate(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {
            //ROLEDATATYPE = datatype,dataNum,dataDelta
            Dictionary<int, Dictionary<string, string>> messageData = new Dictionary<int, Dictionary<string, string>>();

            // Each entry carries the type under "a", the new absolute value under "b" and the
            // change under "c".
            PublicFunction.DecodeJson(result.JsonData, out messageData);
            foreach (Dictionary<string, string> value in messageData.Values)
            {
                ROLEDATATYPE dataType = (ROLEDATATYPE)PublicFunction.GetIntFromDic(value, "a");
                int dataNum = PublicFunction.GetIntFromDic(value, "b");
                int dataDelta = PublicFunction.GetIntFromDic(value, "c");

                if (DebugLogSwitch == true)
                {
                    Debug.Log("MainRoleDataUpdate:Type=" + dataType + "/Num=" + dataNum + "/Delta=" + dataDelta);
                }
                // The delta is recorded even while buffering, so GetDeltaMainRoleData reflects
                // pushes that have not been applied yet.
                if (mDicDeltaMainRoleData.ContainsKey(dataType) != true)
                {
                    mDicDeltaMainRoleData.Add(dataType, dataDelta);
                }
                else
                {
                    mDicDeltaMainRoleData[dataType] = dataDelta;
                }

                //判定是缓存还是直接保存，如果当前处于缓存状态，则说明是战斗中，需要特殊处理
                if (mDelaySaveMainRoleDataFlag == true)
                {
                    if (mDicTempMainRoleData.ContainsKey(dataType) == false)
                    {
                        mDicTempMainRoleData.Add(dataType, dataNum);
                    }
                    else
                    {
                        mDicTempMainRoleData[dataType] = dataNum;
                    }
                }
                else
                {
                    SaveMainRoleDataUpdate(dataType, dataNum);
                }
            }
        }
    }

    /// <summary>
    /// 保存角色数据变化
    /// </summary>
    /// <param name="dataType"></param>
    /// <param name="num"></param>
    private void SaveMainRoleDataUpdate(ROLEDATATYPE dataType, int num)
    {
        switch (dataType)
        {
            case ROLEDATATYPE.Gold:
                {
                    // An increase also posts "ReturnGoldChangeVipRefresh"; a decrease or equal
                    // value is stored without it.
                    if (mMainRoleData.Gold < num)
                    {
                        mMainRoleData.Gold = num;
                        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnGoldChangeVipRefresh");
                    }
                    else
                    {
                        mMainRoleData.Gold = num;
                    }
                }
                break;
            case ROLEDATATYPE.Silver:
                {
                    mMainRoleData.Silver = num;
                }
                break;
            case ROLEDATATYPE.GenerSoul:
                {
                    mMainRoleData.GenerSoul = num;
                }
                break;
            case ROLEDATATYPE.JadeSoul:
                {
                    mMainRoleData.JadeSoul = num;
                }
                break;
            case ROLEDATATYPE.LegionContr:
                {
                    mMainRoleData.LegionContr = num;
                }
                break;
            case ROLEDATATYPE.Pati:
                {
                    mMainRoleData.Pati = num;
                }
                break;
            case ROLEDATATYPE.Phy:
                {
                    mMainRoleData.Phy = num;
                }
                break;
            case ROLEDATATYPE.Popular:
                {
                    mMainRoleData.Popular = num;
                }
                break;
            case ROLEDATATYPE.Exp:
                {
                    mMainRoleData.Exp = num;
                }
                break;
            case ROLEDATATYPE.PatiMaxLimit:
                {
                    mMainRoleData.PatiMaxLimit = num;
                }
                break;
            case ROLEDATATYPE.PhyMaxLimit:
                {
                    mMainRoleData.PhyMaxLimit = num;
                }
                break;
            case ROLEDATATYPE.PhyRecoveryTime:
                {
                    mMainRoleData.PhyRecoveryTime = num;
                }
                break;
            case ROLEDATATYPE.PhyBackFullTime:
                {
                    mMainRoleData.PhyBackFullTime = num;
                }
                break;
            case ROLEDATATYPE.PatiRecoveryTime:
                {
                    mMainRoleData.PatiRecoveryTime = num;
                }
                break;
            case ROLEDATATYPE.PatiBackFullTime:
                {
                    mMainRoleData.PatiBackFullTime = num;
                }
                break;
            // Types not listed in this switch are not stored, but still reach the refresh
            // notification after it.
            case ROLEDATATYPE.FirstEncharge:
                {
                    mMainRoleData.FirstEncharge = num;
                }
                break;                  
            case ROLEDATATYPE.Level:
                {
                    // Only a higher level is applied; an equal or lower pushed level is ignored.
                    if (mMainRoleData.Level < num)
                    {
                        mMainRoleData.Level = num;
                        
                        //判定是否处于战斗结算场景中
                        GTScene scene1 = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatSettlementCopy));
                        GTScene scene2 = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatSettlementPVP));
                        // Either settlement scene being present defers the level-up screen until
                        // DelayShowSceneRoleUpLevel is called.
                        if (scene1 != null || scene2 != null)
                        {
                            //延时返回
                            mDelayShowSceneRoleUpLevelFlag = true;
                        }
                        else
                        {
                            //显示分享界面
                            StartCoroutine(StartAsynShowSceneRoleUpLevel());
                        }
                    }
                }
                break;             
        }
        // Timer pushes are stored without a refresh notification; every other type posts
        // "ReturnAutoRefreshRoleData" with its type.
        if (dataType == ROLEDATATYPE.PhyBackFullTime || dataType == ROLEDATATYPE.PhyRecoveryTime ||
            dataType == ROLEDATATYPE.PatiBackFullTime || dataType == ROLEDATATYPE.PatiRecoveryTime)
        {
            //时间星系刷新过多
        }
        else
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoRefreshRoleData", dataType);
        }
    }

    /// <summary>
    /// 延迟显示升级界面
    /// </summary>
    /// <returns></returns>
    public bool DelayShowSceneRoleUpLevel()
    {
        // Returns true and starts the screen only once per deferred level-up, since the flag is
        // cleared first.
        if (mDelayShowSceneRoleUpLevelFlag == true)
        {
            mDelayShowSceneRoleUpLevelFlag = false;
            StartCoroutine(StartAsynShowSceneRoleUpLevel());
            return true;
        }
        return false;
    }

    /// <summary>
    /// 显示APK升阶界面
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartAsynShowSceneRoleUpLevel()
    {
        // Yielding a non-special value resumes on the next frame, so this polls every frame until
        // scene loading ends.
        while (GTSceneManager.GetInstance().GetLoadingSceneFlag() == true)
        {
            yield return 1;
        }

        GTSceneManager.GetInstance().ShowScene(typeof(HRSceneRoleUpLevel), PANELTYPE.PanelBox);
    }

    #endregion        

    #region 查看他人角色信息

    /// <summary>
    /// 发送查看好友角色信息
    /// </summary>
    public void SendGetOtherRoleData(int roleId, int serverId, string returnFunction)
    {
        // Only the return name is stored; the reply data is forwarded to the caller without being
        // cached here.
        mReturnGetOtherRoleDataFunction = returnFunction;
        Dictionary<string, string> messageData = new Dictionary<string, string>();

        messageData.Add("a", roleId.ToString());
        messageData.Add("b", serverId.ToString());
        string messageStr = PublicFunction.TransToJson(messageData);

        MessageData phpMessageData = new MessageData(SERVERMESSAGE.G_ROLE_OTHER_INFO_REQ, "ProcessGetOtherRoleDataBack", messageStr, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", phpMessageData);
    }

    private string mReturnGetOtherRoleDataFunction;

    private void ProcessGetOtherRoleDataBack(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {

        }
        // The caller receives the raw result and reads the other player's data from it.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetOtherRoleDataFunction, result);
    }

    #endregion 查看他人角色信息

    #region 角色被强制踢下线

    /// <summary>
    /// 角色被服务器踢下线
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessAutoReceiveMainRoleForceOffline(Notification ev)
    {
        ResultData result = ev.data as ResultData;        
        // Only successful pushes are acted on; a failed one is dropped with no notification.
        if (result.Result == 0)
        {
            Dictionary<string, string> messageData = PublicFunction.DecodeJson(result.JsonData);
            string reason = PublicFunction.GetStringFromDic(messageData, "a");

            // The reason string under key "a" is passed on as the notification data.
            NotificationCenter.DefaultCenter().PostNotification(this, "ProcessLimitForceOfflineBack", reason);
        }
    }

    #endregion 角色被强制踢下线

    #region 走马灯

    /// <summary>
    /// Set when server broadcast entries arrive; tells the next GetBroadcastData call to drop
    /// queued Local entries.
    /// </summary>
    private bool mAllowRemoveLocalFlag = false;

    /// <summary>
    /// FIFO queue of broadcast entries; replies append, GetBroadcastData takes from the front.
    /// </summary>
    private List<RoleBroadcastData> mListBroadcastData = new List<RoleBroadcastData>();
    /// <summary>
    /// Localized fallback texts, loaded once on first need and reused afterwards.
    /// </summary>
    private List<string> mListLocalBoradcastContent = new List<string>();
    /// <summary>
    /// 获取走马灯数据
    /// </summary>
    /// <returns></returns>
    public RoleBroadcastData GetBroadcastData()
    {
        if (mListBroadcastData.Count > 0)
        {
            // The purge runs once per batch of server data, because the flag is cleared before the
            // loop.
            if (mAllowRemoveLocalFlag == true)
            {
                mAllowRemoveLocalFlag = false;
                int listCount = mListBroadcastData.Count - 1;
                // Walking backwards lets RemoveAt shift later items without skipping the next
                // index.
                for (int i = listCount; i >= 0; i--)
                {
                    if (i >= 0 && i < mListBroadcastData.Count)
                    {
                        RoleBroadcastData data = mListBroadcastData[i];
                        if (data != null &&
                            data.Type == ROLEBROADCASTTYPE.Local)
                        {
                            mListBroadcastData.RemoveAt(i);
                        }
                    }
                }
            }

            // Checked again because the purge may have emptied the queue, in which case null is
            // returned.
            if (mListBroadcastData.Count > 0)
            {
                RoleBroadcastData broadcastData = mListBroadcastData[0];
                mListBroadcastData.RemoveAt(0);
                return broadcastData;
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// 发送走马灯数据
    /// </summary>
    public void SendGetBroadcastingData()
    {

        Dictionary<string, string> messageData = new Dictionary<string, string>();
        // Sent on the polling schedule from DealSecondUpdate as well as by direct callers.
        messageData.Add("a", GetMainRoleData().RoleId.ToString());

        string messageStr = PublicFunction.TransToJson(messageData);

        MessageData phpMessageData = new MessageData(SERVERMESSAGE.G_ROLE_BROADCAST_DATA, "ProcessGetBroadcastingDataBack", messageStr, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", phpMessageData);
    }

    private void ProcessGetBroadcastingDataBack(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        // Result 0 with an empty payload adds nothing and posts nothing.
        if (result.Result == 0 &&
            string.IsNullOrEmpty(result.JsonData) == false)
        {
            Dictionary<int, Dictionary<string, string>> messageData = new Dictionary<int, Dictionary<string, string>>();

            PublicFunction.DecodeJson(result.JsonData, out messageData);
            foreach (Dictionary<string, string> value in messageData.Values)
            {
                RoleBroadcastData data = new RoleBroadcastData();

                data.Type = (ROLEBROADCASTTYPE)PublicFunction.GetIntFromDic(value, "a");
                string content = PublicFunction.GetStringFromDic(value, "b");
                //添加可点击的文本触发格式
                content = content.Replace("(", "[");
                content = content.Replace(")", "]");
                data.Content = content;
                mListBroadcastData.Add(data);
                // Marks that server data exists so the next read removes any Local fallback
                // entries still queued.
                mAllowRemoveLocalFlag = true;
            }

            if (mListBroadcastData.Count > 0)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAddBroadcastData");
            }
        }
        else if (result.Result == 1 &&
            mListBroadcastData.Count <= 0)
        {
            //自己本地添加走马灯
            if (mListLocalBoradcastContent.Count <= 0)
            {
                // Keys are built as "UIPublicTextLocalSystemBroadcast" plus 1 to 19, giving
                // nineteen cached texts.
                for (int i = 1; i <= 19; i++)
                {
                    mListLocalBoradcastContent.Add(PLocalization.Localize("UIPublicTextLocalSystemBroadcast" + i.ToString()));
                }
            }

            for (int i = 1; i < mListLocalBoradcastContent.Count; i++)
            {
                RoleBroadcastData data = new RoleBroadcastData();
                data.Type = ROLEBROADCASTTYPE.Local;
                data.Content = mListLocalBoradcastContent[i];
                mListBroadcastData.Add(data);
            }
            // Cleared so the fallback entries just queued are not purged on the next read.
            mAllowRemoveLocalFlag = false;
            if (mListBroadcastData.Count > 0)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAddBroadcastData");
            }
        }
    }

    #endregion 走马灯

    #region 获取玩家战力

    /// <summary>
    /// 刷新主角战力
    /// </summary>
    public void RefreshMainRoleFight()
    {
        // Routes the reply through ReturnRefreshMainRoleFightBack, which then announces a FightNum
        // refresh.
        SendGetRoleFight("ReturnRefreshMainRoleFightBack");
    }

    /// <summary>
    /// 主角战力刷新返回
    /// </summary>
    private void ReturnRefreshMainRoleFightBack(Notification ev)
    {
        // Fires after ProcessGetRoleFightBack has stored the new value, whatever the Result was.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoRefreshRoleData", ROLEDATATYPE.FightNum);
    }

    /// <summary>
    /// 抗服务器连续发送炸弹
    /// </summary>
    public void RegisterSendGetRoleFightMessage()
    {
        // Clears the return name and maps G_GET_FIGHT pushes to the same handler used for
        // requests.
        mReturnGetRoleFightFunction = string.Empty;
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_GET_FIGHT.ToString(), "ProcessGetRoleFightBack", true);

    }

    /// <summary>
    /// 玩家角色获得战力
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendGetRoleFight(string returnFunction)
    {
        // Overwrites any pending return name; a push or reply arriving later goes to this latest
        // name.
        mReturnGetRoleFightFunction = returnFunction;
        Dictionary<string, string> messageData = new Dictionary<string, string>();
        messageData.Add("a", GetMainRoleData().RoleId.ToString());

        string messageStr = PublicFunction.TransToJson(messageData);

        MessageData phpMessageData = new MessageData(SERVERMESSAGE.G_GET_FIGHT, "ProcessGetRoleFightBack", messageStr, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", phpMessageData);
    }

    private string mReturnGetRoleFightFunction;

    private void ProcessGetRoleFightBack(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {
            Dictionary<string, string> messageData = PublicFunction.DecodeJson(result.JsonData);
            //num   当前总战力数
            mMainRoleData.Fight = PublicFunction.GetIntFromDic(messageData, "a");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGetRoleFightFunction, result);
    }

    #endregion

    #region 体力气息角色

    /// <summary>
    /// 增加体力气息的数量
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendAddRolePhyOrPati(ROLEDATATYPE type, string returnFunction)
    {
        int need = 0;
        // Pati is encoded as 1 and Phy as 2; any other type leaves need at 0 and sends nothing.
        if (type == ROLEDATATYPE.Pati)
        {
            need = 1;
        }
        else if (type == ROLEDATATYPE.Phy)
        {
            need = 2;
        }

        if (need == 1 || need == 2)
        {

            // The return name is updated only when a request is sent; calls from DealSecondUpdate
            // pass an empty string.
            mReturnAddRolePhyOrPatiFunction = returnFunction;
            Dictionary<string, string> messageData = new Dictionary<string, string>();
            ///a 账号Id
            ///b 1-气息;2-体力
            messageData.Add("a", GetMainRoleData().RoleId.ToString());
            messageData.Add("b", need.ToString());

            string messageStr = PublicFunction.TransToJson(messageData);

            MessageData phpMessageData = new MessageData(SERVERMESSAGE.G_ROLE_TIMER, "ProcessAddRolePhyOrPatiBack", messageStr, false);
            NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", phpMessageData);
        }
    }

    private string mReturnAddRolePhyOrPatiFunction;

    private void ProcessAddRolePhyOrPatiBack(Notification ev)
    {
        ResultData result = ev.data as ResultData;
        if (result.Result == 0)
        {
            Dictionary<string, string> messageData = PublicFunction.DecodeJson(result.JsonData);
            // The reply gives the next countdown under "a", which restarts the timer parked at -1
            // by DealSecondUpdate.
            int needTime = PublicFunction.GetIntFromDic(messageData, "a");
            int type = PublicFunction.GetIntFromDic(messageData, "b");
            
            // A type other than 1 or 2 changes neither timer.
            if (type == 1)
            {
                mMainRoleData.PatiRecoveryTime = needTime;
            }
            else if (type == 2)
            {
                mMainRoleData.PhyRecoveryTime = needTime;
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnAddRolePhyOrPatiFunction, result);
    }

    #endregion 体力气息角色

    #region 本地缓存

    /// <summary>
    /// 获取系统
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetSaveValueByKey(string key)
    {
        // Keys are scoped by concatenating server index, role id and key, e.g. index 3, role 1024
        // and "Music" give "31024Music".
        string keyStr = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerIndex.ToString() + GetMainRoleData().RoleId.ToString() + key;
        string val = string.Empty;
        
        // A missing key returns an empty string, so callers cannot tell it apart from a stored
        // empty value.
        if (PlayerPrefs.HasKey(keyStr))
        {
            val = PlayerPrefs.GetString(keyStr);
        }
        return val;
    }

    /// <summary>
    /// 设置系统
    /// </summary>
    /// <param name="key"></param>
    /// <param name="val"></param>
    public void SetSaveValueByKey(string key, string val)
    {
        // Uses the same key construction as GetSaveValueByKey, so both must stay in step for reads
        // to find writes.
        string keyStr = HRLogicLogin.GetInstance().GetCurrentLoginServerData().ServerIndex.ToString() + GetMainRoleData().RoleId.ToString() + key;
        PlayerPrefs.SetString(keyStr, val);
    }

    #endregion 本地缓存
}
