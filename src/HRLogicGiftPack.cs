/*
 * Keeps the client's state for several reward features and for team play in a corps dungeon, and
 * exchanges that state with the server through a notification hub. Most features follow one
 * pattern. A Send method stores the caller's reply name in a field and posts SendPhpMessage with a
 * handler name. That handler is observed in RegisterMessage; it updates fields when Result is zero
 * and then posts the result under the stored name. Server pushes registered in
 * RegisterOnlyReceiveMessage patch the same team tables with no request. A per-update countdown
 * drives the online reward, and the main UI is told to refresh through
 * ReturnAutoMainuiSuperscript.
 */
using ZalveFen;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 礼包管理逻辑
/// </summary>
public class HRLogicGiftPack : GTLogic
{
    #region Member variable
    /// <summary>
    /// Every observer is registered here, so no handler receives anything until the single instance
    /// exists. GetInstance creates that instance on its first call.
    /// </summary>
    public HRLogicGiftPack() : base() //构造函数
    {
        DebugLogSwitch = true;
        RegisterMessage();
    }
    //局内数据
    private static HRLogicGiftPack mInstance = null;
    /// <summary>
    /// Set by a successful reorder push and cleared by a join push or by a dismiss reply. Other
    /// code reads it through GetisSequence.
    /// </summary>
    private bool isSequence = false;
    
    //已经领取的等级礼包信息
    protected Dictionary<int, PublicClass.GiftRankData> mDicRankGift = new Dictionary<int, PublicClass.GiftRankData>();
    //等级礼包数据集合
    protected List<PublicClass.GiftRankData> mListRankGift = new List<PublicClass.GiftRankData>();
    //已经领取的开服礼包信息
    protected Dictionary<int, PublicClass.GiftRankData> mDicOpenGift = new Dictionary<int, PublicClass.GiftRankData>();
    //开服礼包数据集合
    protected List<PublicClass.GiftRankData> mListOpenGift = new List<PublicClass.GiftRankData>();
    
   
    /// <summary>
    /// Holds the leader's role id while a reorder push is walked. Rows after the leader copy it;
    /// rows before the leader inherit whatever the previous push left, or 0 at start.
    /// </summary>
    private long mCreateId;
    private int mGiftPackType;//礼包类型
    /// <summary>
    /// Role id from the last leave push. RankID below holds the team id from that same push.
    /// </summary>
    private long mDisid;
    private int RankID;//部队消散
    /// <summary>
    /// Team id from the last disband push. mReshID holds its dungeon id, which picks the dungeon
    /// whose TeamNum is lowered.
    /// </summary>
    private int mKiceout;
    private int mReshID;//被踢的部队ID
    private int mMothGiftType;//月卡礼包类型0可领取1已领取-1关闭
    private string mInitMonthGiftFunction;
    private string mGetMonthGiftFunction;
    /// <summary>
    /// Set to 1 by a successful create and to 2 by a successful join. It drops to 0 on leaving, on
    /// dismissing, when the main role is kicked or when the own team is disbanded. A team refresh
    /// recomputes it.
    /// </summary>
    private int mTrooRank;//是否军团 0无  1队长  2队员
    private bool mSiverBol = false;//是否通知银币改变
    
    /// <summary>
    /// Holds -1 when the open-server count is zero and 0 otherwise. The count push and the init
    /// reply both recompute it from mOpenGiftNum; a claim sets it to -1 once the count reaches 0.
    /// </summary>
    private int mOpenGiftBol = -1;//开服绑定
    private int mOpenGiftNum;//开服数量
    /// <summary>
    /// Count from a type-1 gift push. Each successful level claim lowers it by one.
    /// </summary>
    private int mLevelGiftNum;//等级数量
    
    
    /// <summary>
    /// Follows mLevelGiftNum: 0 while that count is positive and -1 otherwise, recomputed by the
    /// count push, the init reply and a claim that reaches zero.
    /// </summary>
    private int mLevelGiftBol = -1;//等级绑定
    /// <summary>
    /// Written only by SetRegistrationNum, and forced to -1 inside GetRewardGiftBol while the main
    /// role is below level 13. It is one of the three flags that decide that method's result.
    /// </summary>
    private int mRegistrationNum;
    private string mInitLevelGiftFunction;
    private string mLevelGiftGetFunction;
    /// <summary>
    /// Level taken from the last claim request, from the last state-1 entry added on load, or from
    /// the level echoed by a claim reply, whichever came last.
    /// </summary>
    private int mLevelGiftGetLevel;


    private string mReturnInitServerOpenFunctions;
    private string mReturnServerDrawFunctions;
    /// <summary>
    /// Day taken from the last claim request, from a state-1 entry seen on load, or from the day
    /// echoed by a claim reply. GetCurrentDay returns it.
    /// </summary>
    private int mDayss;

    /// <summary>
    /// Online reward claim counter. It is loaded from the init reply, overwritten by
    /// SendRewardDraw's argument and raised by one on a successful claim. At 7 or more,
    /// GetRewardGiftBol forces the online flag to -1.
    /// </summary>
    protected int mGetGiftPackNum;
    /// <summary>
    /// Holds 0 when an online reward can be claimed because the countdown hit zero, and -1 after a
    /// successful claim.
    /// </summary>
    private int mRewardGiftBol = -1;
    /// <summary>
    /// Countdown loaded from the init reply or from the gift table after a claim. OnSecondFunction
    /// lowers it by one per update and opens the reward when it reaches zero.
    /// </summary>
    private int mLessTime;
    private int mRewardGiftNum = -1;
    private string mReturnInitOnlineRewardFunctions;
    private string mReturnRewardDrawFunctions;
    private int mWelfaretype;
    private string mReturnVipWelfareInitFunctions;
    private string mReturnVipWelfareGetFunctions;
    /// <summary>
    /// Holds 0 when the VIP welfare init reports type 2, and -1 for any other type or after a
    /// successful claim. It starts at -1, so GetRewardGiftBol treats VIP as off until an init reply
    /// arrives.
    /// </summary>
    private int mVipNum = -1;
    //军团信息
    private int mArmyCorpDuplicateNum;
    private int mHelpNum;
    /// <summary>
    /// Dungeon list rebuilt by ProcesInitArmyCorpDuplicate. Create and disband pushes change
    /// TeamNum on the entries whose CopyId matches theirs.
    /// </summary>
    private List<PublicClass.ArmyCorpDuplicateData> mArmyCorpDuplicateData = new List<PublicClass.ArmyCorpDuplicateData>();
    /// <summary>
    /// Players offered for invitation, rebuilt by each successful ProcesInvitedPlayers and emptied
    /// by a failed one.
    /// </summary>
    private List<PublicClass.ArmyCorpDuplicateData> mInvitedPlayersList = new List<PublicClass.ArmyCorpDuplicateData>();
    private string mReturnInitArmyCorpDuplicateFunctions;
    private string mReturnSendInvitedPlayersFunctions;
    private string mReturnSendInvitedPlayersIdFunctions;
    /// <summary>
    /// Teams visible in the current dungeon, keyed by team id. ProcesInitTroops replaces it, and
    /// create, join, kick, leave, disband, dismiss and refresh traffic patches it.
    /// </summary>
    protected Dictionary<int, PublicClass.ArmyCorpDuplicateData> mDicArmyCorpDuplicateData = new Dictionary<int, PublicClass.ArmyCorpDuplicateData>();
    private string mReturnInitTroopsFunctions;
    private string mReturnChangePlayerSecquenceFunctions;
    //队伍数据
    private List<PublicClass.ArmyCorpDuplicateData> mNewSequenceRankList = new List<PublicClass.ArmyCorpDuplicateData>();
    /// <summary>
    /// Members of the main role's own team, keyed by role id. Entries can be the same objects held
    /// in mDicArmyCorpDuplicateData, so a RankNum change on one shows in both.
    /// </summary>
    protected Dictionary<long, PublicClass.ArmyCorpDuplicateData> mDicArmyRankDat = new Dictionary<long, PublicClass.ArmyCorpDuplicateData>();
    private string mReturnCreatRankFunctions;
    /// <summary>
    /// Id of the team the main role created or asked to join. Pushes compare their team id with it
    /// to decide whether a change concerns the own team.
    /// </summary>
    private int mAddUpdataRankid;
    private string mReturnAddRankFunctions;
    /// <summary>
    /// Team id from the last dismiss request; a dismiss reply with Result 0 or 1 removes that team.
    /// </summary>
    private int mRankid;
    private string mReturnDissMissFunctions;
    /// <summary>
    /// Team id from the last refresh request; the reply removes that team when it is empty or when
    /// the request fails.
    /// </summary>
    private int mUpdataid;
    private string mReturnRefashRankDataFunctions;
    private string mReturnKickedouFunctions;
    /// <summary>
    /// Role id from the last kick request, removed from the member table when the reply succeeds.
    /// </summary>
    private long mOtherid;
    private string mReturnGoawayFunctions;

    //邀请
    private int mInviteRankid;
    private int mInvitecopyID;
    private bool mInviteBol;
    private int mCopyid;
    /// <summary>
    /// Team id that only a successful create reply sets. Invite-by-id and reorder requests send it
    /// as field a.
    /// </summary>
    private int mRanksid;

    /// <summary>
    /// Invitations received by push, appended in arrival order and emptied only by
    /// ClearInvitedDataList.
    /// </summary>
    private List<PublicClass.ArmyCorpDuplicateData> mInvitedDataList = new List<PublicClass.ArmyCorpDuplicateData>();

    #endregion

    #region Base Method
    /// <summary>
    /// 获取单例实例
    /// </summary>
    /// <returns></returns>
    public static HRLogicGiftPack GetInstance()
    {
        // Creates the instance on the first call; because the constructor registers observers,
        // that first call also switches on message handling.
        if (mInstance == null)
        {
            mInstance = GTLogic.InstanceLogic<HRLogicGiftPack>();
        }
        return mInstance;
    }

    /// <summary>
    /// 清空数据
    /// </summary>
    protected override void OnClearData()
    {
        // Setting mLessTime to 0 also stops the online countdown, because OnSecondFunction only
        // acts on positive values. Team, invitation and flag fields are left as they are; Clean
        // empties the member table separately.
        base.OnClearData();
        mDicRankGift.Clear();
        mListRankGift.Clear();
        mDicOpenGift.Clear();
        mListOpenGift.Clear();
        mLessTime = 0;
        mGetGiftPackNum = 0;
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    protected override void OnDeltaUpdate(int sec)
    {
        base.OnDeltaUpdate(sec);
        // Each call moves the online countdown one step, so the countdown runs at the rate the
        // base class calls this method.
        OnSecondFunction();
    }

    #endregion

    #region Message

    private void RegisterMessage()
    {
        // These names must match the handler methods below and the handler strings passed into
        // MessageData by the Send methods. When renaming a handler, change all three together.
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesInitserverOpen"); // 服务器返回
       
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInitLevelGift");
        
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesInitOnlineReward");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesRewardDraw");

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessLevelGiftGet");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesServerDraw");
        
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesVipWelfareInitFunctions");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesVipWelfareGetFunctions");
        //军团副本

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesInitArmyCorpDuplicate");
        
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesInitTroops");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesCreatRank");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesAddRank");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesDismiss");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesKickedou");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesGoaway");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesskiceOutData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesInvitedPlayers");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesInvitedPlayersId");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesChangePlayerSecquence");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInvitedData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInitMonthGift");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetMonthGift");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesRefashRankData");

        // Push handlers are registered last, after all request-reply handlers.
        RegisterOnlyReceiveMessage();
    }

   /// <summary>
   /// Serves server pushes. Each server message id is mapped to a handler name through
   /// HRServerManager, and that same name is observed, so these handlers run with no Send call
   /// before them.
   /// </summary>
   public void RegisterOnlyReceiveMessage()
    {
        //直接通知类型
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGiftPackUpData"); //礼包
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_GIFTPACK_UPDATE.ToString(), "ProcessGiftPackUpData", true);

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessCreatRankData"); // 创建队伍
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARMYCORPDUPLICATE_CREATETEAM_UPDATE.ToString(), "ProcessCreatRankData", true);

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAddRankData");  //加入队伍
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARMYCORPDUPLICATE_JOINTEAM_UPDATE.ToString(), "ProcessAddRankData", true);

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessOutRankData");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARMYCORPDUPLICATE_KICK_UPDATE.ToString(), "ProcessOutRankData", true);//踢人

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDISRankData");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARMYCORPDUPLICATE_LEAVETEAM_UPDATE.ToString(), "ProcessDISRankData", true);//离队

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcesskiceOutData");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARMYCORPDUPLICATE_DISBANDTEAM_UPDATE.ToString(), "ProcesskiceOutData", true);// 队伍解散

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInvitedData"); //邀请
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARMYCORPDUPLICATE_INVITE_UPDATE.ToString(), "ProcessInvitedData", true);

        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessSequencePlayerData");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_ARMYCORPDUPLICATE_CHANGEPOSITION_UPDATE.ToString(), "ProcessSequencePlayerData", true);//队伍排序
    }


   /// <summary>
   /// Called from the join push and from the dismiss reply, so the reorder flag only survives until
   /// the team composition changes.
   /// </summary>
   public void ReSetisSequence()
   {
       isSequence = false;
   }

   public bool GetisSequence()
   {
       return isSequence;
   }
    /// <summary>
    /// 队伍排序
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessSequencePlayerData(Notification ev)
    {
        // Handles the reorder push. On success it rebuilds mNewSequenceRankList from the values
        // under key a, in the decoded dictionary's enumeration order, and sets isSequence.
        // ReturnChangeSequence is posted whatever the result.
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            isSequence = true;
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            PublicFunction.DecodeJson(result.JsonData,out dic);

            Dictionary<string, Dictionary<string, string>> roledic = PublicFunction.GetDicFromDic(dic, "a");
            mNewSequenceRankList.Clear();
            foreach (var item in roledic.Values)
            {
                PublicClass.ArmyCorpDuplicateData Data = new PublicClass.ArmyCorpDuplicateData();
                Data.RoleID = PublicFunction.GetLongFromDic(item, "RoleID");
                Data.RankName = PublicFunction.GetStringFromDic(item, "RoleName");
                Data.RoleLevel = PublicFunction.GetIntFromDic(item, "RoleLev");
                Data.CombatNum = PublicFunction.GetIntFromDic(item, "Fight");
                Data.ArmyId = PublicFunction.GetIntFromDic(item, "ArmyID");
                Data.RankDuplicaName = PublicFunction.GetStringFromDic(item, "ArmyName");
                Data.TeamId = PublicFunction.GetIntFromDic(item, "TeamID");
                Data.Isleader = PublicFunction.GetIntFromDic(item, "IsLeader");
                // Rows take RoleCreatID from the leader. With rows [member X, leader L, member Y],
                // L sets mCreateId and Y gets L. X gets the leader id left from an earlier push,
                // or 0 on the first push.
                if (Data.Isleader == 1)
                {
                    Data.RoleCreatID = Data.RoleID;
                    mCreateId = Data.RoleID;
                }
                else
                {
                    Data.RoleCreatID = mCreateId;
                }
                Data.Sex = PublicFunction.GetIntFromDic(item, "Sex");
                Data.Stars = PublicFunction.GetIntFromDic(item, "Star");
                mNewSequenceRankList.Add(Data);
                
            }

        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnChangeSequence", result);
    }
    /// <summary>
    /// 更新礼包数据
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessGiftPackUpData(Notification ev)
    {
        // Handles a count push for one gift kind. a = 1 updates the level gift count from b, a = 2
        // the open-server count; any other a only stores mGiftPackType. Example: a=2, b=0 sets
        // mOpenGiftBol to -1 and still posts SERVERREWARD, so the superscript refreshes.
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            
            
                Dictionary<string, string> dicGift = PublicFunction.DecodeJson(result.JsonData);

                mGiftPackType = PublicFunction.GetIntFromDic(dicGift, "a");


                if (mGiftPackType == 1)
                {
                    mLevelGiftNum = PublicFunction.GetIntFromDic(dicGift, "b");//等级礼包数量
                    if (mLevelGiftNum > 0)//等级礼包大于0
                    {
                        mLevelGiftBol = 0;//不绑定

                    }
                    else
                    {
                        mLevelGiftBol = -1;
                    }
                    PublicClass.MAINUISUPERSCRIPT mType = PublicClass.MAINUISUPERSCRIPT.LEVELREWARD;
                    NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mType);
                }
                if (mGiftPackType == 2)
                {
                    mOpenGiftNum = PublicFunction.GetIntFromDic(dicGift, "b");
                    if (mOpenGiftNum == 0)
                    {
                        mOpenGiftBol = -1;
                    }
                    else
                    {
                        mOpenGiftBol = 0;
                    }
                    PublicClass.MAINUISUPERSCRIPT mType = PublicClass.MAINUISUPERSCRIPT.SERVERREWARD;
                    NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mType);
                }
        }
    }

    /// <summary>
    /// 创建队伍
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessCreatRankData(Notification ev)
    {

        // Handles the push sent when any player creates a team. The creator becomes both RoleID
        // and RoleCreatID. An entry already stored under the same team id is kept, not
        // overwritten.
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            Dictionary<string, string> dic = PublicFunction.DecodeJson(result.JsonData);

            PublicClass.ArmyCorpDuplicateData Data = new PublicClass.ArmyCorpDuplicateData();

            Data.ArmyId = PublicFunction.GetIntFromDic(dic, "a");
            Data.CopyId = PublicFunction.GetIntFromDic(dic, "b");
            Data.RoleCreatID = PublicFunction.GetLongFromDic(dic, "c");
            Data.RoleID = Data.RoleCreatID;
            Data.RankName = Data.RankCreatName= PublicFunction.GetStringFromDic(dic, "d");
            Data.Rankid = PublicFunction.GetIntFromDic(dic, "e");
            Data.RankNum = PublicFunction.GetIntFromDic(dic, "f");
            Data.RankDuplicaName = PublicFunction.GetStringFromDic(dic, "g");
            Data.CombatNum = PublicFunction.GetIntFromDic(dic, "h");
            Data.Isleader = PublicFunction.GetIntFromDic(dic, "i");
            Data.Sex = PublicFunction.GetIntFromDic(dic, "j");

            if (!mDicArmyCorpDuplicateData.ContainsKey(Data.Rankid))
            {
                mDicArmyCorpDuplicateData.Add(Data.Rankid, Data);
            }
            // Every dungeon entry with the pushed CopyId gains one team. Both refresh
            // notifications go out even when Result is non-zero.
            for (int i = 0; i < mArmyCorpDuplicateData.Count; i++)
            {
                if (Data.CopyId == mArmyCorpDuplicateData[i].CopyId)
                {
                    mArmyCorpDuplicateData[i].TeamNum++;
                }
            }

        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnGreatRankUpadata", result);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnInitArmyCorpDuplicateRefash", result);
    }
    /// <summary>
    /// 加入队伍
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessAddRankData(Notification ev)
    {
        // Handles the push sent when someone joins a team. It clears the reorder flag, then either
        // adds the team or copies only the new head count j onto the stored entry.
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            ReSetisSequence();
            Dictionary<string, string> dic = PublicFunction.DecodeJson(result.JsonData);

            PublicClass.ArmyCorpDuplicateData Data = new PublicClass.ArmyCorpDuplicateData();
            Data.Rankid = PublicFunction.GetIntFromDic(dic, "b");
            Data.RankName = PublicFunction.GetStringFromDic(dic, "i");
            Data.RoleID = PublicFunction.GetLongFromDic(dic, "c");
            Data.RankDuplicaName = PublicFunction.GetStringFromDic(dic, "h");
            Data.Isleader = PublicFunction.GetIntFromDic(dic, "d");
            Data.RoleLevel = PublicFunction.GetIntFromDic(dic, "f");
            Data.CombatNum = PublicFunction.GetIntFromDic(dic, "g");
            Data.RankNum = PublicFunction.GetIntFromDic(dic, "j");
            Data.Sex = PublicFunction.GetIntFromDic(dic, "k");
            Data.RoleCreatID = PublicFunction.GetLongFromDic(dic, "m");
            Data.Oldid = PublicFunction.GetIntFromDic(dic, "e");
           
            if (!mDicArmyCorpDuplicateData.ContainsKey(Data.Rankid))
            {
                mDicArmyCorpDuplicateData.Add(Data.Rankid, Data);
            }
            else
            {
                mDicArmyCorpDuplicateData[Data.Rankid].RankNum = Data.RankNum;
            }
            // Only a join into the main role's own team (mAddUpdataRankid) becomes a member row. A
            // role already present is replaced by the newly built object.
            if (mAddUpdataRankid == Data.Rankid)
            {
                if (!mDicArmyRankDat.ContainsKey(Data.RoleID))
                {
                    mDicArmyRankDat.Add(Data.RoleID, Data);
                }
                else
                {
                    mDicArmyRankDat[Data.RoleID] = Data;
                }
            }
          
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAddRankUpadata", result);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnSequencePlayerListChange", result);
    }
    /// <summary>
    /// 踢人
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessOutRankData(Notification ev)
    {
        // Handles the kick push: a is the kicked role, b the team, c the new head count. The
        // kicked role's row leaves the member table and the team count is updated. If the kicked
        // role is the main role, the team rank falls to 0.
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            long roleid;
            int Rankid;
            int Num;
           
            Dictionary<string, string> dic = PublicFunction.DecodeJson(result.JsonData);

            roleid = PublicFunction.GetLongFromDic(dic, "a");
            Rankid = PublicFunction.GetIntFromDic(dic, "b");
            Num = PublicFunction.GetIntFromDic(dic, "c");
            if (mDicArmyRankDat.ContainsKey(roleid))
            {
                mDicArmyRankDat[roleid].RankNum = Num;
                mDicArmyRankDat.Remove(roleid);
            }
            if (mDicArmyCorpDuplicateData.ContainsKey(Rankid))
            {
                mDicArmyCorpDuplicateData[Rankid].RankNum = Num;
            }
            if (roleid == HRLogicRole.GetInstance().GetMainRoleData().RoleId)
            {
                mTrooRank = 0;
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnOutRankdata", result);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnSequencePlayerListChange", result);
    }

    /// <summary>
    /// 离队
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessDISRankData(Notification ev)
    {
        // Handles the leave push: a is the leaving role, b the team, c the new head count.
        // Dictionary.Remove returns false for a role that is not a member, so a leave from another
        // team does nothing to the member table.
        ResultData result = (ResultData)ev.data;
        if(result.Result==0)
        { 
           
                int Num;
                
                Dictionary<string, string> dic = PublicFunction.DecodeJson(result.JsonData);
                mDisid = PublicFunction.GetLongFromDic(dic, "a");
                RankID = PublicFunction.GetIntFromDic(dic, "b");
                Num = PublicFunction.GetIntFromDic(dic, "c");
                mDicArmyRankDat.Remove(mDisid);
                if (mDicArmyCorpDuplicateData.ContainsKey(RankID))
                {
                    mDicArmyCorpDuplicateData[RankID].RankNum = Num;
                }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnDisRank", result);
    }
    /// <summary>
    /// 收到邀请
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessInvitedData(Notification ev)
    {
        // Handles a push for an incoming invitation. The fields describe the inviting role and the
        // team and dungeon it invites into.
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            Dictionary<string, string> dic = PublicFunction.DecodeJson(result.JsonData);

            PublicClass.ArmyCorpDuplicateData Data = new PublicClass.ArmyCorpDuplicateData();
            Data.RoleCreatID = PublicFunction.GetLongFromDic(dic, "a");//邀请者ID
            Data.RankCreatName = PublicFunction.GetStringFromDic(dic, "b");//邀请者名称
            Data.RoleLevel = PublicFunction.GetIntFromDic(dic, "c");//等级
            Data.CombatNum = PublicFunction.GetIntFromDic(dic, "d");//战斗力
            Data.ArmyId = PublicFunction.GetIntFromDic(dic, "e");
            Data.RankDuplicaName = PublicFunction.GetStringFromDic(dic, "f");//军团名字
            Data.CopyId = PublicFunction.GetIntFromDic(dic, "g");//副本ID
            Data.TeamId = PublicFunction.GetIntFromDic(dic, "h");//队伍ID
            Data.RankNum = PublicFunction.GetIntFromDic(dic, "i");//队伍人数
            Data.Sex = PublicFunction.GetIntFromDic(dic, "j");//性别
            Data.Stars = PublicFunction.GetIntFromDic(dic, "k");//星级

            // Invitations sent by the main role are skipped. Every other push appends a new entry,
            // including a repeat from the same sender.
            if (Data.RoleCreatID != HRLogicRole.GetInstance().GetMainRoleData().RoleId)
            {
                mInvitedDataList.Add(Data);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnInvitedData", result);
    }

    /// <summary>
    /// Observes the ReturnInvitedData notification posted by ProcessInvitedData. On success it
    /// shows the main UI invitation button wired to ClickInvited.
    /// </summary>
    private void ReturnInvitedData(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            HRLogicMainUI.GetInstance().SetBtnInvitation(true, new UIEventListener.VoidDelegate(ClickInvited));
        }
    }

    /// <summary>
    /// 点击邀请按钮
    /// </summary>
    /// <param name="click"></param>
    private void ClickInvited(GameObject click)
    {
        // Opens the invitation acceptance scene as a panel box.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneAcceptInvitation), PANELTYPE.PanelBox, false, null, true);
    }

    /// <summary>
    /// 获取邀请列表
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.ArmyCorpDuplicateData> GetInvitedDataList()
    {
        // Returns the list itself, so a caller sees later appends and ClearInvitedDataList's
        // clearing.
        return mInvitedDataList;
    }

    /// <summary>
    /// 清空邀请列表
    /// </summary>
    public void ClearInvitedDataList()
    {
        // Empties the list and hides the invitation button together, so the button never stays up
        // over an empty list.
        mInvitedDataList.Clear();
        HRLogicMainUI.GetInstance().SetBtnInvitation(false, null);
    }
    /// <summary>
    /// 退出队伍
    /// </summary>
    /// <param name="ev"></param>
    private void ProcesskiceOutData(Notification ev)
    {
        // Handles the disband push: a is the disbanded team and b its dungeon.
        ResultData result = (ResultData)ev.data;

        bool bol = false;
        if (result.Result == 0)
        {
            Dictionary<string, string> dic = PublicFunction.DecodeJson(result.JsonData);
            mKiceout = PublicFunction.GetIntFromDic(dic, "a");
            mReshID = PublicFunction.GetIntFromDic(dic, "b");
            // A disband of the own team ends membership, and it also makes the ReturnKiceRankdata
            // post below happen.
            if (mAddUpdataRankid == mKiceout)
            {
                bol = true;
                mTrooRank = 0;
            }

            mDicArmyCorpDuplicateData.Remove(mKiceout);
            for (int i = 0; i < mArmyCorpDuplicateData.Count; i++)
            {
                if(mReshID==mArmyCorpDuplicateData[i].CopyId)
                {
                    // The count cannot go below zero: a TeamNum of 0 would become -1 and is set
                    // back to 0.
                    mArmyCorpDuplicateData[i].TeamNum--;
                    if(mArmyCorpDuplicateData[i].TeamNum<0)
                    {
                        mArmyCorpDuplicateData[i].TeamNum = 0;
                    }
                }
            }
        }
        // ReturnKiceRankdata is posted when the own team was disbanded or when the main role holds
        // no team. With mTrooRank already 0, every disband push triggers it, failed ones included.
        if(bol || mTrooRank==0)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnKiceRankdata", result);
        }
        
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnSequencePlayerListChange", result);
        NotificationCenter.DefaultCenter().PostNotification(this,"ReturnInitArmyCorpDuplicateRefash", result);
    }
    /// <summary>
    /// 月卡类型
    /// </summary>
    public int GetMothGift()
    {
        return mMothGiftType;
    }
    /// <summary>
    ///初始化月卡礼包状态
    /// </summary>
    public void SendInitMonthGift(string returnFunction)
    {
        // Only one month-card init can be outstanding. A second call before the reply replaces
        // mInitMonthGiftFunction, and the reply is then posted under the newer name; the other
        // Send methods here share this rule.
        mInitMonthGiftFunction = returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        string roleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();

        dicSend.Add("a", roleID);
        string jsonData = PublicFunction.TransToJson(dicSend);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_REQUEST_CARD_INIT, "ProcessInitMonthGift", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessInitMonthGift(Notification ev)
    {
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            Dictionary<string, string> dicRole = PublicFunction.DecodeJson(result.JsonData);

            mMothGiftType = PublicFunction.GetIntFromDic(dicRole, "a");//月卡领取状态
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mInitMonthGiftFunction, result);
    }

    /// <summary>
    /// 点击月卡礼包
    /// </summary>
    public void SendGetMonthGift(string returnFunction)
    {
        mGetMonthGiftFunction = returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        string roleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();

        dicSend.Add("a", roleID);
        string jsonData = PublicFunction.TransToJson(dicSend);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_REQUEST_CARD_CLICK, "ProcessGetMonthGift", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessGetMonthGift(Notification ev)
    {
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            
            // A successful claim marks the card as claimed locally without reading the reply body.
            mMothGiftType = 1;//月卡领取状态
        }
        else
        {
            
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mGetMonthGiftFunction, result);
    }
    /// <summary>
    /// 是否军团
    /// </summary>
    public int GetTrooRank()
    {
        return mTrooRank;
    }


    public bool GetSiveBol()
    {
        return mSiverBol;
    }
    /// <summary>
    /// 开服绑定
    /// </summary>
    /// <returns></returns>
    public int GetOpenGiftBol()
    {
        return mOpenGiftBol;
    }
    /// <summary>
    /// 开服数量
    /// </summary>
    /// <returns></returns>
    public int GetOpenGiftNum()
    {
        return mOpenGiftNum;
    }
    /// <summary>
    /// 等级绑定
    /// </summary>
    /// <returns></returns>
    public int GetLevelGiftBol()
    {
        return mLevelGiftBol;
    }
    /// <summary>
    /// 等级数量
    /// </summary>
    /// <returns></returns>
    public int GetLevelGift()
    {
        return mLevelGiftNum;
    }
    /// <summary>
    /// 登录奖励绑定
    /// </summary>
    /// <returns></returns>
    public int GetRewardGiftBol()
    {
        // Returns -1 only when all three sources are off: online reward, VIP welfare and
        // registration. It also writes fields: a claim counter of 7 or more forces the online flag
        // to -1, and a main role below level 13 forces the registration flag to -1 until
        // SetRegistrationNum changes it. Example: counter 7, level 20, mVipNum -1,
        // mRegistrationNum 0 gives 0.
        if (mGetGiftPackNum >= 7)
        {
            mRewardGiftBol = -1;
        }
        if (HRLogicRole.GetInstance().GetMainRoleData().Level < 13)
        {
            mRegistrationNum = -1;
        }

        if (mRewardGiftBol == -1 && mVipNum == -1 && mRegistrationNum == -1)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Also written by the VIP welfare init and claim replies, so whichever runs last decides the
    /// value.
    /// </summary>
    public void VipGiftBol(int num)
    {
        mVipNum = num;
    }
    public void SetRegistrationNum(int num)
    {
        mRegistrationNum = num;
    }
    /// <summary>
    /// 登录奖励数量
    /// </summary>
    /// <returns></returns>
    public int GetRewardGiftNum()
    {
        return mRewardGiftNum;
    }
    /// <summary>
    /// 通过等级查找等级礼包信息
    /// </summary>
    /// <param name="Level"></param>
    /// <returns></returns>
    public List<PublicClass.GiftPackData> GetListRankGift(int Level)
    {
        // Indexes the dictionary directly, so a level that was never loaded, or was claimed and
        // removed, throws KeyNotFoundException.
        return mDicRankGift[Level].GiftList;
    }

    public List<PublicClass.GiftRankData> GetGiftRankDataList()
    {
        // Returns a new list, so callers can reorder or drop items without touching mDicRankGift;
        // the items are the same objects, in dictionary enumeration order.
        List<PublicClass.GiftRankData> list = new List<PublicClass.GiftRankData>();

        foreach (PublicClass.GiftRankData Data in mDicRankGift.Values)
        {
            list.Add(Data);
        }
        return new List<PublicClass.GiftRankData>(list);
    }

    #endregion

    #region 等级礼包
    /// <summary>
    /// 注册初始化等级礼包状态返回消息
    /// </summary>
    public void RegisterSendInitLevelGiftMessage()
    {
        // Lets an init reply arrive unrequested. The reply name is cleared so the handler no
        // longer carries a previous caller's name.
        mInitLevelGiftFunction = string.Empty;
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_GIFTPACK_DJ_INIT.ToString(), "ProcessInitLevelGift", true);
    }
    /// <summary>
    /// 向服务器初始化等级礼包
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendInitLevelGift(string returnFunction)
    {
        // Only the main role id is sent; the reply goes to ProcessInitLevelGift.
        mInitLevelGiftFunction = returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        string roleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();

        dicSend.Add("a", roleID);
        string jsonData = PublicFunction.TransToJson(dicSend);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_GIFTPACK_DJ_INIT, "ProcessInitLevelGift", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 初始化等级礼包返回消息
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessInitLevelGift(Notification ev)
    {
        // Rebuilds mDicRankGift from the reply, then recomputes the level flag and posts to the
        // caller whatever the Result.
        ResultData result = (ResultData)ev.data;
        
        if (result.Result == 0)
        {
            Dictionary<string, string> dicRole = PublicFunction.DecodeJson(result.JsonData);

            string mStrGift = PublicFunction.GetStringFromDic(dicRole, "a");
            // String a holds level_state pairs joined by '-'. Example '10_1-20_2-30_0': level 10
            // has state 1, so it is added, stored in mLevelGiftGetLevel and removed at once;
            // levels 20 and 30 remain.
            string[] mListGift = mStrGift.Split('-');
            mDicRankGift.Clear();

            foreach (string str in mListGift)
            {
                // Pieces without an underscore are skipped. A number that fails to parse becomes
                // 0, because TryParse sets its out value to 0 on failure.
                if (str.Split('_').Length < 2)
                {
                    continue;
                }
                int LevelArray = 0;
                int.TryParse(str.Split('_')[0], out LevelArray);
                int GetArray = 0;
                int.TryParse(str.Split('_')[1], out GetArray);
                // A level listed twice updates the first entry's state, and this branch leaves
                // mLevelGiftGetLevel alone. So '10_2-10_1' ends with level 10 removed but not
                // remembered.
                if (mDicRankGift.ContainsKey(LevelArray))
                {
                    mDicRankGift[LevelArray].GetGift = GetArray;
                    mDicRankGift[LevelArray].Levels = LevelArray;
                }
                else
                {
                    PublicClass.GiftRankData RankArray = new PublicClass.GiftRankData();
                    RankArray.Levels = LevelArray;
                    RankArray.GetGift = GetArray;
                    if (RankArray.GetGift == 1)
                    {
                        mLevelGiftGetLevel = RankArray.Levels;
                    }

                    mDicRankGift.Add(RankArray.Levels, RankArray);
                }
                // Removing a state-1 entry here means the table only ever keeps levels in other
                // states.
                if (mDicRankGift[LevelArray].GetGift == 1)
                {
                    mDicRankGift.Remove(LevelArray);
                }
            }
            // Lights the level reward icon when the remembered level is still in the table and not
            // in state 1. The test is the same on every pass, and with an empty table the body
            // never runs.
            for (int i = 0; i < mDicRankGift.Count; i++)
            {

                if (mDicRankGift.ContainsKey(mLevelGiftGetLevel) && mDicRankGift[mLevelGiftGetLevel].GetGift != 1)
                {


                    HRLogicRole.GetInstance().SetRoleIconStateByType(PublicClass.ROLEICONTYPE.LevelReward, true);//个人信息按钮上的特效
                }
            }
            // The flag comes from mLevelGiftNum as last set by a count push or a claim, not from
            // this reply.
            if (mLevelGiftNum > 0)//等级礼包大于0
            {
                mLevelGiftBol = 0;//不绑定

            }
            else
            {
                mLevelGiftBol = -1;
            }
            PublicClass.MAINUISUPERSCRIPT mType = PublicClass.MAINUISUPERSCRIPT.LEVELREWARD;
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mType);
        }
        // The caller is notified even on failure and then gets the raw ResultData.
        NotificationCenter.DefaultCenter().PostNotification(this, mInitLevelGiftFunction, result);
    }

    /// <summary>
    /// 向服务器发送领取等级礼包
    /// </summary>
    /// <param name="returnFunction"></param>
    /// <param name="level"></param>
    public void SendLevelGiftGet(string returnFunction, int level)
    {
        // The level is stored before the reply arrives; a successful reply replaces it with the
        // level echoed in field a.
        mLevelGiftGetLevel = level;
        mLevelGiftGetFunction = returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("b", level.ToString());
        string jsonData = PublicFunction.TransToJson(dicSend);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_GIFTPACK_DJ_RECEIVE, "ProcessLevelGiftGet", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    /// <summary>
    /// 获取领取礼包的等级
    /// </summary>
    /// <returns></returns>
    public int GetLevelGiftGetLevel()
    {
        return mLevelGiftGetLevel;
    }

    /// <summary>
    ///  领取等级礼包返回
    /// </summary>
    /// <param name="ev"></param>
    private void ProcessLevelGiftGet(Notification ev)
    {
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            // On success the count drops by one, and the flag is hidden once the count reaches
            // exactly 0.
            mLevelGiftNum--;


            if (mLevelGiftNum == 0)//数量等于0也隐藏
            {
                mLevelGiftBol = -1;

            }


            Dictionary<string, string> dicGiftLogic = PublicFunction.DecodeJson(result.JsonData);

            // The server's echoed level decides which entry is removed, not the level that was
            // requested.
            mLevelGiftGetLevel = PublicFunction.GetIntFromDic(dicGiftLogic, "a");


            //级别，奖励
            if(mDicRankGift.ContainsKey(mLevelGiftGetLevel))
            {
                // Setting state 1 before removal only shows to callers still holding this object
                // from GetGiftRankDataList.
                mDicRankGift[mLevelGiftGetLevel].GetGift = 1;
            }
            mDicRankGift.Remove(mLevelGiftGetLevel);//领取后移除



            PublicClass.MAINUISUPERSCRIPT mType = PublicClass.MAINUISUPERSCRIPT.REWARD;
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mType);
            
        }
        else
        {

        }
        NotificationCenter.DefaultCenter().PostNotification(this, mLevelGiftGetFunction, result);
    }
    #endregion

    #region 开服礼包
    /// <summary>
    /// 通过天数查找开服礼包信息
    /// </summary>
    /// <param name="day"></param>
    /// <returns></returns>
    public List<PublicClass.GiftPackData> GetListOpenGift(int day)
    {
        // Same direct lookup as GetListRankGift: a day missing from mDicOpenGift throws
        // KeyNotFoundException.
        return mDicOpenGift[day].GiftList;
    }
    
    public List<PublicClass.GiftRankData> GetGiftOpenDataList()
    {
        List<PublicClass.GiftRankData> list = new List<PublicClass.GiftRankData>();

        foreach (PublicClass.GiftRankData Data in mDicOpenGift.Values)
        {
            list.Add(Data);
        }
        return new List<PublicClass.GiftRankData>(list);
    }

    public Dictionary<int, PublicClass.GiftRankData> GetListOpenGift()
    {
        // Returns the live dictionary, so callers see, and can change, the same table the handlers
        // update.
        return mDicOpenGift;
    }

    /// <summary>
    /// 向服务器发送开服礼包信息
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendInitServerOpen(string returnFunction)
    {
        // Sends an empty body; the reply goes to ProcesInitserverOpen.
        mReturnInitServerOpenFunctions = returnFunction;


        Dictionary<string, string> dicSend = new Dictionary<string, string>();
        string jsonData = PublicFunction.TransToJson(dicSend);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_GIFTPACK_KF_INIT, "ProcesInitserverOpen", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 开服礼包返回
    /// </summary>
    /// <param name="ev"></param>
    private void ProcesInitserverOpen(Notification ev)
    {
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            Dictionary<string, string> dicRole = PublicFunction.DecodeJson(result.JsonData);

            string mStrGift = PublicFunction.GetStringFromDic(dicRole, "a");
            // Same day_state format as the level list. mDicOpenGift is not cleared first, so days
            // from an earlier load stay unless this reply marks them state 1. Example '1_1-2_0':
            // day 1 sets mDayss to 1 and is removed below, while day 2 stays.
            string[] mListGift = mStrGift.Split('-');

            foreach (string str in mListGift)
            {
                if (str.Split('_').Length < 2)
                {
                    continue;
                }
                int DayArray = 0;
                int.TryParse(str.Split('_')[0], out DayArray);
                int GetArray = 0;
                int.TryParse(str.Split('_')[1], out GetArray);
                if (mDicOpenGift.ContainsKey(DayArray))
                {
                    mDicOpenGift[DayArray].GetGift = GetArray;
                    mDicOpenGift[DayArray].Days = DayArray;
                    if (mDicOpenGift[DayArray].GetGift == 1)
                    {
                        mDayss = mDicOpenGift[DayArray].Days;
                    }
                }
                else
                {
                    PublicClass.GiftRankData RankArray = new PublicClass.GiftRankData();
                    RankArray.Days = DayArray;
                    RankArray.GetGift = GetArray;
                    if (RankArray.GetGift == 1)
                    {
                        mDayss = RankArray.Days;
                    }

                    mDicOpenGift.Add(RankArray.Days, RankArray);
                }
            }
            // Lights the server reward icon when the remembered day is present and not yet in
            // state 1. This runs before claimed days are removed, so a day just marked 1 does not
            // light it.
            for (int i = 0; i < mDicOpenGift.Count; i++)
            {

                if (mDicOpenGift.ContainsKey(mDayss) && mDicOpenGift[mDayss].GetGift != 1)
                {
                    HRLogicRole.GetInstance().SetRoleIconStateByType(PublicClass.ROLEICONTYPE.ServerReward, true);//个人信息按钮上的特效
                }
            }
            // Iterates over a copy of the keys, because removing from a Dictionary while
            // enumerating its Keys throws InvalidOperationException.
            foreach (int day in new List<int>(mDicOpenGift.Keys))
            {
                if (mDicOpenGift.ContainsKey(day))
                {
                    if (mDicOpenGift[day].GetGift == 1)
                    {
                        mDicOpenGift.Remove(day);
                    }
                }
            }
            // The flag comes from mOpenGiftNum as last set by a count push or a claim.
            if (mOpenGiftNum == 0)
            {
                mOpenGiftBol = -1;
            }
            else
            {
                mOpenGiftBol = 0;
            }
            PublicClass.MAINUISUPERSCRIPT mType = PublicClass.MAINUISUPERSCRIPT.SERVERREWARD;
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mType);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnInitServerOpenFunctions, result);
    }
    /// <summary>
    /// 领取开服礼包
    /// </summary>
    /// <param name="returnFunction"></param>
    /// <param name="day"></param>
    public void SendServerDraw(string returnFunction, int day)
    {
        mReturnServerDrawFunctions = returnFunction;
        // The day is stored before sending; a successful reply replaces it with the day echoed in
        // field a.
        mDayss = day;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        string roleID = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();

        dicSend.Add("a", roleID);
        dicSend.Add("b", day.ToString());
        string jsonData = PublicFunction.TransToJson(dicSend);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_GIFTPACK_KF_RECEIVE, "ProcesServerDraw", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    public int GetCurrentDay()
    {
        return mDayss;
    }
    /// <summary>
    /// 开服礼包领取返回
    /// </summary>
    /// <param name="ev"></param>
    private void ProcesServerDraw(Notification ev)
    {
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            // On success the count drops by one and the flag is hidden at exactly 0. The echoed
            // day is then marked and removed, as in ProcessLevelGiftGet.
            mOpenGiftNum--;


            if (mOpenGiftNum == 0)//数量等于0也隐藏
            {
                mOpenGiftBol = -1;

            }

            Dictionary<string, string> dicGiftLogic = PublicFunction.DecodeJson(result.JsonData);

            mDayss = PublicFunction.GetIntFromDic(dicGiftLogic, "a");

            if (mDicOpenGift.ContainsKey(mDayss))
            {
                mDicOpenGift[mDayss].GetGift = 1;
            }

            mDicOpenGift.Remove(mDayss);//领取后移除

            PublicClass.MAINUISUPERSCRIPT mType = PublicClass.MAINUISUPERSCRIPT.REWARD;
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mType);

        }
        else
        {

        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnServerDrawFunctions, result);
    }

    #endregion

    #region 登录奖励
    /// <summary>
    /// 登录数量
    /// </summary>
    /// <returns></returns>
    public int GetGiftPackNum()
    {
        return mGetGiftPackNum;
    }
    /// <summary>
    /// 注册初始化在线奖励返回消息
    /// </summary>
    public void RegisterSendInitOnlineRewardMessage()
    {
        // Lets an init reply arrive unrequested, and clears the stored reply name first.
        mReturnInitOnlineRewardFunctions = string.Empty;
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_GIFTPACK_ZX_INIT.ToString(), "ProcesInitOnlineReward", true);
    }

    /// <summary>
    /// 初始化在线礼包
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendInitOnlineReward(string returnFunction)
    {
        mReturnInitOnlineRewardFunctions = returnFunction;


        Dictionary<string, string> dicSend = new Dictionary<string, string>();
        string jsonData = PublicFunction.TransToJson(dicSend);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_GIFTPACK_ZX_INIT, "ProcesInitOnlineReward", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 初始化在线礼包返回
    /// </summary>
    /// <param name="ev"></param>
    private void ProcesInitOnlineReward(Notification ev)
    {
        // Field b is the remaining countdown and a the claim counter. A countdown of 0 means a
        // reward is ready: the flag opens and the superscript and home button refresh. A positive
        // value is left for OnSecondFunction to count down.
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            Dictionary<string, string> dicRole = PublicFunction.DecodeJson(result.JsonData);

            mLessTime = PublicFunction.GetIntFromDic(dicRole, "b");
            mGetGiftPackNum = PublicFunction.GetIntFromDic(dicRole, "a");

            if (mLessTime == 0)
            {
                mRewardGiftBol = 0;

                PublicClass.MAINUISUPERSCRIPT mType = PublicClass.MAINUISUPERSCRIPT.REWARD;
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mType);
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIHomeButtonShow");
            }



        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnInitOnlineRewardFunctions, result);
    }
    /// <summary>
    /// 领取在线奖励
    /// </summary>
    /// <param name="returnFunction"></param>
    /// <param name="num"></param>
    public void SendRewardDraw(string returnFunction, int num)
    {
        mReturnRewardDrawFunctions = returnFunction;
        // The counter is overwritten with the caller's number before the reply comes back, and the
        // reply handler counts up from it.
        mGetGiftPackNum = num;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("b", num.ToString());
        string jsonData = PublicFunction.TransToJson(dicSend);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_GIFTPACK_ZX_RECEIVE, "ProcesRewardDraw", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 领取在线礼包返回
    /// </summary>
    /// <param name="ev"></param>
    private void ProcesRewardDraw(Notification ev)
    {
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            mRewardGiftBol = -1;
            // Example: SendRewardDraw(fn, 2) sets the counter to 2. Success raises it to 3, and
            // since 3 <= 7 the next countdown is entry 3's Time. When the counter reaches 8, the
            // countdown is 0 and no further timer runs.
            mGetGiftPackNum++;
            if (mGetGiftPackNum <= 7)
            {
                mLessTime= HRXmlGiftPack.GetInstance().GetRwardDataeDicnums(mGetGiftPackNum).Time;
            }
            else
            {
                mLessTime = 0;
            }
            PublicClass.MAINUISUPERSCRIPT mType = PublicClass.MAINUISUPERSCRIPT.REWARD;
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mType);

            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIHomeButtonShow");
        }
        else
        {

        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRewardDrawFunctions, result);
    }
    #endregion

   #region VIP福利
    /// <summary>
    ///福利ID
    /// </summary>
    public int GetWelfaretype()
    {
        return mWelfaretype;
    }
    public void SetWelFareType(int num)
    {
        mWelfaretype = num;
    }
    /// <summary>
    ///初始化Vip福利
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendVipWelfareInit(string returnFunction)
    {
        mReturnVipWelfareInitFunctions = returnFunction;


        Dictionary<string, string> dicSend = new Dictionary<string, string>();
        string jsonData = PublicFunction.TransToJson(dicSend);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_VIPDAILYWELFARE_INIT, "ProcesVipWelfareInitFunctions", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 初始化VIP福利返回
    /// </summary>
    /// <param name="ev"></param>
    private void ProcesVipWelfareInitFunctions(Notification ev)
    {
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            Dictionary<string, string> dicGift = PublicFunction.DecodeJson(result.JsonData);
            mWelfaretype = PublicFunction.GetIntFromDic(dicGift, "a");
            // Only type 2 marks VIP welfare as claimable; every other type turns it off.
            if (mWelfaretype == 2)
            {
                VipGiftBol(0);
            }
            else
            {
	            VipGiftBol(-1);
            }


        }
        else
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnVipWelfareInitFunctions, result);
    }
    /// <summary>
    ///领取Vip福利
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendVipWelfareGet(string returnFunction)
    {
        mReturnVipWelfareGetFunctions = returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();
        

        string jsonData = PublicFunction.TransToJson(dicSend);

        MessageData messageData = new MessageData(SERVERMESSAGE.G_VIPDAILYWELFARE_CLICK, "ProcesVipWelfareGetFunctions", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    /// <summary>
    /// 领取VIP福利返回
    /// </summary>
    /// <param name="ev"></param>
    private void ProcesVipWelfareGetFunctions(Notification ev)
    {
        ResultData result = (ResultData)ev.data;

        if (result.Result == 0)
        {
            // A successful claim turns VIP welfare off; a failure leaves the flag as it was.
            VipGiftBol(-1);
        }
        else
        {

        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnVipWelfareGetFunctions, result);
    }
    #endregion

    #region 军团

    /// <summary>
    /// 获取军团副本集合
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.ArmyCorpDuplicateData> GetArmyCorpDuplicateData()
    {
        // Returns the live list, so TeamNum changes from create and disband pushes show to holders
        // of it.
        return mArmyCorpDuplicateData;
    }
    /// <summary>
    /// 重置帮助次数
    /// </summary>
    /// <returns></returns>
    public int GetArmyCorpDuplicateNum()
    {
        return mArmyCorpDuplicateNum;
    }
    /// <summary>
    /// 军团伙伴协助次数
    /// </summary>
    /// <returns></returns>
    public int GetHelpNum()
    {
        return mHelpNum;
    }
    /// <summary>
    /// 初始化军团副本消息
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendInitArmyCorpDuplicate(string returnFunction, int Copyid)
    {//a.CopyID

        // Sends the dungeon id as a; the reply rebuilds the dungeon list.
        mReturnInitArmyCorpDuplicateFunctions = returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("a", Copyid.ToString());

        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_INIT, "ProcesInitArmyCorpDuplicate", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcesInitArmyCorpDuplicate(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        Dictionary<string, Dictionary<string, Dictionary<string, string>>> dicArmyCorp = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        // The body is decoded and the list cleared before Result is checked, so a failed reply
        // leaves the list empty.
        PublicFunction.DecodeJson(result.JsonData,out dicArmyCorp);

        mArmyCorpDuplicateData.Clear();

        if (result.Result == 0)
        {
            // a is the reset count and b the assist count, read from the top level of the decoded
            // reply; c holds one row per dungeon.
            mArmyCorpDuplicateNum = PublicFunction.GetIntFromDic(dicArmyCorp, "a");//重置次数
            mHelpNum = PublicFunction.GetIntFromDic(dicArmyCorp, "b");//军团协助次数
            Dictionary<string, Dictionary<string, string>> dicArmyCorpArray = PublicFunction.GetDicFromDic(dicArmyCorp, "c");//军务副本
            foreach (Dictionary<string, string> dicArmy in dicArmyCorpArray.Values)
            {
                PublicClass.ArmyCorpDuplicateData ArmyCorpDuplicateDataArray = new PublicClass.ArmyCorpDuplicateData();

                ArmyCorpDuplicateDataArray.CopyId = PublicFunction.GetIntFromDic(dicArmy, "CopyID");//副本ID
                ArmyCorpDuplicateDataArray.State = PublicFunction.GetIntFromDic(dicArmy, "State");//状态
                ArmyCorpDuplicateDataArray.TeamNum = PublicFunction.GetIntFromDic(dicArmy, "TeamNum");//队伍伙伴数量

                mArmyCorpDuplicateData.Add(ArmyCorpDuplicateDataArray);

            }

        }
        else
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnInitArmyCorpDuplicateFunctions, result);
    }
    /// <summary>
    /// 获取邀请队长列表
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.ArmyCorpDuplicateData> GetInvitedPlayersList()
    {
        return mInvitedPlayersList;
    }
    /// <summary>
    /// 邀请玩家
    /// </summary>
    public void SendInvitedPlayers(string returnFunction)
    {

        // Sends the dungeon id from SetCopyID and the own team id mAddUpdataRankid, so both must
        // be set before this call.
        mReturnSendInvitedPlayersFunctions = returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("a", mCopyid.ToString());
        dicSend.Add("b", mAddUpdataRankid.ToString());

        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_INVITEINIT, "ProcesInvitedPlayers", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcesInvitedPlayers(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            LogManager.Log(this, "ProcesInvitedPlayers");
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dicInvited = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

            PublicFunction.DecodeJson(result.JsonData,out dicInvited);

            Dictionary<string, Dictionary<string, string>> dicInvitedArray = PublicFunction.GetDicFromDic(dicInvited, "a");//玩家

            // The list is rebuilt on each success, and the main role is left out so it never
            // invites itself.
            mInvitedPlayersList.Clear();
            foreach (Dictionary<string, string> dicPlayers in dicInvitedArray.Values)
            {
                PublicClass.ArmyCorpDuplicateData ArmyCorpDuplicateDataArray = new PublicClass.ArmyCorpDuplicateData();

                ArmyCorpDuplicateDataArray.RoleID = PublicFunction.GetLongFromDic(dicPlayers, "RoleID");//玩家ID
                
                ArmyCorpDuplicateDataArray.RankName = PublicFunction.GetStringFromDic(dicPlayers, "RoleName");//名称
                
                ArmyCorpDuplicateDataArray.RoleLevel = PublicFunction.GetIntFromDic(dicPlayers, "RoleLev");//等级
                
                ArmyCorpDuplicateDataArray.CombatNum = PublicFunction.GetIntFromDic(dicPlayers, "Fight");//战斗力
                
                ArmyCorpDuplicateDataArray.ArmyId = PublicFunction.GetIntFromDic(dicPlayers, "ArmyID");//猎妖部队ID
                
                ArmyCorpDuplicateDataArray.RankDuplicaName = PublicFunction.GetStringFromDic(dicPlayers, "ArmyName");//猎妖部队
                
                ArmyCorpDuplicateDataArray.Sex = PublicFunction.GetIntFromDic(dicPlayers, "Sex");//性别
                
                ArmyCorpDuplicateDataArray.Stars = PublicFunction.GetIntFromDic(dicPlayers, "Star");//品质

                if (ArmyCorpDuplicateDataArray.RoleID != HRLogicRole.GetInstance().GetMainRoleData().RoleId)
                {
                    mInvitedPlayersList.Add(ArmyCorpDuplicateDataArray);
                }

            }

        }
        else
        {
            mInvitedPlayersList.Clear();
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnSendInvitedPlayersFunctions, result);
    }
    /// <summary>
    /// 再次邀请玩家
    /// </summary>
    public void SendInvitedPlayersId(string returnFunction, long roleid)
    {
        mReturnSendInvitedPlayersIdFunctions=returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        // Field a is mRanksid, which only a successful create sets, so this invite names the team
        // this player created.
        dicSend.Add("a", mRanksid.ToString());
        dicSend.Add("b", roleid.ToString());
        dicSend.Add("c", mCopyid.ToString());
        

        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_INVITE, "ProcesInvitedPlayersId", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }


    private void ProcesInvitedPlayersId(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        // Passes the reply straight to the caller without changing any state.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnSendInvitedPlayersIdFunctions, result);
    }
    /// <summary>
    ///获取军团队伍
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.ArmyCorpDuplicateData> GetTroopList()
    {
        // Returns a new list of the team objects, in dictionary enumeration order; changing the
        // list does not change the table.
        List<PublicClass.ArmyCorpDuplicateData> ArmyCorpDuplicateDataList = new List<PublicClass.ArmyCorpDuplicateData>();

        foreach (PublicClass.ArmyCorpDuplicateData Data in mDicArmyCorpDuplicateData.Values)
        {
            ArmyCorpDuplicateDataList.Add(Data);
        }
        return new List<PublicClass.ArmyCorpDuplicateData>(ArmyCorpDuplicateDataList);
        

    }
    /// <summary>
    /// 初始化军团队伍消息
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendInitTroops(string returnFunction, int dupliid)
    {//a.CopyID
        // Sends the dungeon id; the reply replaces the visible team table.
        mReturnInitTroopsFunctions = returnFunction;

        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("a", dupliid.ToString());

        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_ENTERINSTANCE, "ProcesInitTroops", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcesInitTroops(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        Dictionary<string, Dictionary<string, Dictionary<string, string>>> dicArmyTroops = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        PublicFunction.DecodeJson(result.JsonData,out dicArmyTroops);

        // The team table is emptied before Result is checked, so a failed reply leaves no teams
        // listed.
        mDicArmyCorpDuplicateData.Clear();

        if (result.Result == 0)
        {
            Dictionary<string, Dictionary<string, string>> dicArmyTroopsArray = PublicFunction.GetDicFromDic(dicArmyTroops, "a");//军团队伍
            foreach (Dictionary<string, string> dicTroops in dicArmyTroopsArray.Values)
            {
                PublicClass.ArmyCorpDuplicateData ItemArmyCorpDuplicateDataArray = new PublicClass.ArmyCorpDuplicateData();

                ItemArmyCorpDuplicateDataArray.Rankid = PublicFunction.GetIntFromDic(dicTroops, "TeamID");//队伍ID

                ItemArmyCorpDuplicateDataArray.RankName = PublicFunction.GetStringFromDic(dicTroops, "CreaterName");//队伍名称

                ItemArmyCorpDuplicateDataArray.RankTime = PublicFunction.GetStringFromDic(dicTroops, "CreateTime");//队伍时间

                ItemArmyCorpDuplicateDataArray.RankNum = PublicFunction.GetIntFromDic(dicTroops, "TeamerNum");//队伍数量

                ItemArmyCorpDuplicateDataArray.Sex = PublicFunction.GetIntFromDic(dicTroops, "Sex");//队长性别

                ItemArmyCorpDuplicateDataArray.RankDuplicaName = PublicFunction.GetStringFromDic(dicTroops, "ArmyName");//军团名字


                // When the reply lists the same TeamID twice, the first row is kept.
                if (!mDicArmyCorpDuplicateData.ContainsKey(ItemArmyCorpDuplicateDataArray.Rankid))
                {
                    mDicArmyCorpDuplicateData.Add(ItemArmyCorpDuplicateDataArray.Rankid, ItemArmyCorpDuplicateDataArray);
                }
            }

        }
        else
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnInitTroopsFunctions, result);
    }

    /// <summary>
    /// 更改玩家顺序消息
    /// </summary>
    /// <param name="returnFunction"></param>
    public void SendChangePlayerSecquence(string returnFunction, string str)
    {
        // str is sent unchanged as field b; building the order string is left to the caller.
        mReturnChangePlayerSecquenceFunctions = returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("a", mRanksid.ToString());
        dicSend.Add("b", str);


        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_CHANGEPOSITION, "ProcesChangePlayerSecquence", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcesChangePlayerSecquence(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            
        }
        else
        {
            // A failed reorder hides the waiting scene here; on success the scene is left as it
            // is.
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnChangePlayerSecquenceFunctions, result);
    }

    public List<PublicClass.ArmyCorpDuplicateData> GetNewSequenceRankList()
    {
        return mNewSequenceRankList;
    }

    /// <summary>
    /// 军团队员
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.ArmyCorpDuplicateData> GetRankList()
    {
        // Returns a new list of the own-team members; the items are the same objects stored in
        // mDicArmyRankDat.
        List<PublicClass.ArmyCorpDuplicateData> ArmyCorpDuplicateDataList = new List<PublicClass.ArmyCorpDuplicateData>();

        foreach (PublicClass.ArmyCorpDuplicateData Data in mDicArmyRankDat.Values)
        {
            ArmyCorpDuplicateDataList.Add(Data);
        }
        return new List<PublicClass.ArmyCorpDuplicateData>(ArmyCorpDuplicateDataList);
    }
    /// <summary>
    /// 创建队伍
    /// </summary>
    /// <param name="returnFunction"></param>
    /// <param name="copy"></param>
    /// <param name="dupliid"></param>
    public void SendCreatRank(string returnFunction, int copy, int dupliid)
    {
        // copy goes out as a and dupliid as b; the reply builds the creator's team entry.
        mReturnCreatRankFunctions=returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("a", copy.ToString());
        dicSend.Add("b", dupliid.ToString());
      

        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_CREATETEAM, "ProcesCreatRank", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcesCreatRank(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        // The member table is emptied before Result is checked, so a failed create leaves it
        // empty.
        mDicArmyRankDat.Clear();
        if (result.Result == 0)
        {
            
            Dictionary<string, string> dicArmyRnk = PublicFunction.DecodeJson(result.JsonData);

            PublicClass.ArmyCorpDuplicateData ItemArmyCorpDuplicateDataArray = new PublicClass.ArmyCorpDuplicateData();

            ItemArmyCorpDuplicateDataArray.Rankid = PublicFunction.GetIntFromDic(dicArmyRnk, "e");//队伍ID
            
            // Both ids take the new team id: mRanksid for invites and reorders, mAddUpdataRankid
            // for matching pushes to the own team.
            mRanksid = ItemArmyCorpDuplicateDataArray.Rankid;
            mAddUpdataRankid = ItemArmyCorpDuplicateDataArray.Rankid;
            ItemArmyCorpDuplicateDataArray.RankNum = PublicFunction.GetIntFromDic(dicArmyRnk, "f");//队伍人数

            ItemArmyCorpDuplicateDataArray.RankDuplicaName = PublicFunction.GetStringFromDic(dicArmyRnk, "g");//军团名字

            ItemArmyCorpDuplicateDataArray.RankName = ItemArmyCorpDuplicateDataArray.RankCreatName= PublicFunction.GetStringFromDic(dicArmyRnk, "d");//创建队伍的名字
            ItemArmyCorpDuplicateDataArray.RoleCreatID = PublicFunction.GetLongFromDic(dicArmyRnk, "c");//队长ID

            // Fight and level come from the local main role, not from the reply.
            ItemArmyCorpDuplicateDataArray.CombatNum = HRLogicRole.GetInstance().GetMainRoleData().Fight;//战斗力

            ItemArmyCorpDuplicateDataArray.RoleLevel = HRLogicRole.GetInstance().GetMainRoleData().Level;//等级

            ItemArmyCorpDuplicateDataArray.CopyId = PublicFunction.GetIntFromDic(dicArmyRnk, "b");//副本ID
            
            ItemArmyCorpDuplicateDataArray.Isleader = PublicFunction.GetIntFromDic(dicArmyRnk, "i");//队长

            ItemArmyCorpDuplicateDataArray.Sex = PublicFunction.GetIntFromDic(dicArmyRnk, "j");//性别

            ItemArmyCorpDuplicateDataArray.Stars = PublicFunction.GetIntFromDic(dicArmyRnk, "k");//星级


            // The creator is given position 1.
            ItemArmyCorpDuplicateDataArray.Oldid = 1;//顺序

            if (!mDicArmyCorpDuplicateData.ContainsKey(ItemArmyCorpDuplicateDataArray.Rankid))
            {
                mDicArmyCorpDuplicateData.Add(ItemArmyCorpDuplicateDataArray.Rankid, ItemArmyCorpDuplicateDataArray);
            }
            else
            {
                // Unlike the create push, which keeps an existing entry, this reply replaces it.
                // So whichever arrives first, the reply's object ends up in the team table.
                mDicArmyCorpDuplicateData[ItemArmyCorpDuplicateDataArray.Rankid] = ItemArmyCorpDuplicateDataArray;
            }
            // The member row is keyed by the leader id from field c.
            if (!mDicArmyRankDat.ContainsKey(ItemArmyCorpDuplicateDataArray.RoleCreatID))
            {
                mDicArmyRankDat.Add(ItemArmyCorpDuplicateDataArray.RoleCreatID, ItemArmyCorpDuplicateDataArray);
            }
            else
            {
                mDicArmyRankDat[ItemArmyCorpDuplicateDataArray.RoleCreatID] = ItemArmyCorpDuplicateDataArray;
            }
            
            mTrooRank = 1;

        }
        else
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnCreatRankFunctions, result);
    }
    /// <summary>
    /// 加入队伍
    /// </summary>
    /// <param name="returnFunction"></param>
    /// <param name="dupliid"></param>
    /// <param name="rankid"></param>
    /// <param name="num"></param>
    public void SendAddRank(string returnFunction, int dupliid, int rankid, int num)
    {
        mReturnAddRankFunctions = returnFunction;

        // The team id is stored at send time, so pushes for that team count as own-team traffic
        // even before the reply arrives.
        mAddUpdataRankid = rankid;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("a", dupliid.ToString());
        dicSend.Add("b", rankid.ToString());
        dicSend.Add("c", num.ToString());
        

        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_JOINTEAM, "ProcesAddRank", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    public int GetAddUpdataRankid()
    {
        return mAddUpdataRankid;
    }
    private void ProcesAddRank(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        Dictionary<string, Dictionary<string, Dictionary<string, string>>> dicArmyRnakSend = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        PublicFunction.DecodeJson(result.JsonData, out dicArmyRnakSend);

        // Members are emptied even on failure, so a failed join leaves the member table empty.
        mDicArmyRankDat.Clear();

        if (result.Result == 0)
        {
            Dictionary<string, Dictionary<string, string>> dicArmyRnakSenders = PublicFunction.GetDicFromDic(dicArmyRnakSend, "a");//队伍成员
            foreach (Dictionary<string, string> RnakSend in dicArmyRnakSenders.Values)
            {
                PublicClass.ArmyCorpDuplicateData ItemArmyCorpDuplicateDataArray = new PublicClass.ArmyCorpDuplicateData();

                ItemArmyCorpDuplicateDataArray.Rankid = PublicFunction.GetIntFromDic(RnakSend, "TeamID");//队伍ID

                ItemArmyCorpDuplicateDataArray.RankName = PublicFunction.GetStringFromDic(RnakSend, "RoleName");//队伍名称

                ItemArmyCorpDuplicateDataArray.RoleID = PublicFunction.GetLongFromDic(RnakSend, "RoleID");//玩家ID
                
                ItemArmyCorpDuplicateDataArray.RankDuplicaName = PublicFunction.GetStringFromDic(RnakSend, "ArmyName");//军团名字
                
                ItemArmyCorpDuplicateDataArray.Isleader = PublicFunction.GetIntFromDic(RnakSend, "IsLeader");//队长

                ItemArmyCorpDuplicateDataArray.RoleLevel = PublicFunction.GetIntFromDic(RnakSend, "RoleLev");//等级

                ItemArmyCorpDuplicateDataArray.CombatNum = PublicFunction.GetIntFromDic(RnakSend, "Fight");//战斗力

                ItemArmyCorpDuplicateDataArray.Sex = PublicFunction.GetIntFromDic(RnakSend, "Sex");//性别

                ItemArmyCorpDuplicateDataArray.Oldid = PublicFunction.GetIntFromDic(RnakSend, "OrderId");//顺序

                if (!mDicArmyRankDat.ContainsKey(ItemArmyCorpDuplicateDataArray.RoleID))
                {
                    mDicArmyRankDat.Add(ItemArmyCorpDuplicateDataArray.RoleID, ItemArmyCorpDuplicateDataArray);
                }
                else
                {
                    mDicArmyRankDat[ItemArmyCorpDuplicateDataArray.RoleID] = ItemArmyCorpDuplicateDataArray;
                }
            }

            // Team entries with the joined team id and a nonzero RoleID, such as those built by
            // the create or join pushes, are added as members if missing.
            foreach (PublicClass.ArmyCorpDuplicateData Dupli in mDicArmyCorpDuplicateData.Values)
            {
                if (mAddUpdataRankid == Dupli.Rankid)
                {
                    if (Dupli.RoleID != 0)
                    {
                        if (!mDicArmyRankDat.ContainsKey(Dupli.RoleID))
                        {
                            mDicArmyRankDat.Add(Dupli.RoleID, Dupli);
                        }
                    }
                }
            }
            // Every member then gets the member count as RankNum. Two rows from the reply plus one
            // merged entry give 3 on each; the merged entry is also the team table's object, so
            // that entry changes too.
            foreach (PublicClass.ArmyCorpDuplicateData Dupli in mDicArmyRankDat.Values)
            {
                Dupli.RankNum = mDicArmyRankDat.Count;
            }
            mTrooRank = 2;

        }
        else
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnAddRankFunctions, result);
    }
    /// <summary>
    /// 队伍解散
    /// </summary>
    /// <param name="returnFunction"></param>
    /// <param name="rankid"></param>
    /// <param name="duplild"></param>
    public void SendDissMiss(string returnFunction, int rankid, int duplild)
    {
        mReturnDissMissFunctions = returnFunction;
        // The team id is stored for the reply, which removes that team from the visible table.
        mRankid = rankid;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("a", rankid.ToString());
        dicSend.Add("b", duplild.ToString());


        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_DISBANDTEAM, "ProcesDismiss", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcesDismiss(Notification ev)
    {
        // The reorder flag is cleared before the result is read, so it is reset whatever the
        // server answers.
        ReSetisSequence();
        
        
        ResultData result = (ResultData)ev.data;
        // Results 0 and 1 both mean the team is gone; any other code leaves mTrooRank and the team
        // table unchanged.
        if(result.Result == 0)
        {
            mTrooRank = 0;
            if(mDicArmyCorpDuplicateData.ContainsKey(mRankid))
            {
                mDicArmyCorpDuplicateData.Remove(mRankid);
            }
        }
        else if (result.Result == 1)
        {
            mTrooRank = 0;
            if (mDicArmyCorpDuplicateData.ContainsKey(mRankid))
            {
                mDicArmyCorpDuplicateData.Remove(mRankid);
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnDissMissFunctions, result);
    }
    /// <summary>
    ///刷新队伍数据
    /// </summary>
    /// <param name="returnFunction"></param>
    /// <param name="rankid"></param>
    public void SendRefashRankData(string returnFunction, int rankid)
    {
        mReturnRefashRankDataFunctions = returnFunction;
        // The team id is stored so the reply can remove that team when it turns out to be empty or
        // the request fails.
        mUpdataid = rankid;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("a", rankid.ToString());
        

        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_TEAMEREFRESH, "ProcesRefashRankData", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcesRefashRankData(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            // This reply decodes straight into rows keyed by integer, unlike the nested replies
            // elsewhere.
            Dictionary<int, Dictionary<string, string>> dicArmyRnaks = new Dictionary<int, Dictionary<string, string>>();

             PublicFunction.DecodeJson(result.JsonData,out dicArmyRnaks);

            
            mDicArmyRankDat.Clear();

            // Any rows reset the rank to 0 first, and it becomes 1 or 2 only if the main role
            // appears. A refresh listing only other players marks the main role as teamless; an
            // empty reply leaves mTrooRank as it was.
            if (dicArmyRnaks.Count > 0)
            {
                mTrooRank = 0;
            }
            foreach (Dictionary<string, string> rank in dicArmyRnaks.Values)
            {
                PublicClass.ArmyCorpDuplicateData ItemArmyCorpDuplicateDataArray = new PublicClass.ArmyCorpDuplicateData();

                ItemArmyCorpDuplicateDataArray.Rankid = PublicFunction.GetIntFromDic(rank, "TeamID");//队伍ID

                ItemArmyCorpDuplicateDataArray.RankName = PublicFunction.GetStringFromDic(rank, "RoleName");//队伍名称

                ItemArmyCorpDuplicateDataArray.RoleID = PublicFunction.GetLongFromDic(rank, "RoleID");//玩家ID

                ItemArmyCorpDuplicateDataArray.RankDuplicaName = PublicFunction.GetStringFromDic(rank, "ArmyName");//军团名字

                ItemArmyCorpDuplicateDataArray.Isleader = PublicFunction.GetIntFromDic(rank, "IsLeader");//队长

                ItemArmyCorpDuplicateDataArray.RoleLevel = PublicFunction.GetIntFromDic(rank, "RoleLev");//等级

                ItemArmyCorpDuplicateDataArray.CombatNum = PublicFunction.GetIntFromDic(rank, "Fight");//战斗力

                ItemArmyCorpDuplicateDataArray.Sex = PublicFunction.GetIntFromDic(rank, "Sex");//性别

                ItemArmyCorpDuplicateDataArray.Oldid = PublicFunction.GetIntFromDic(rank, "OrderID");//顺序

                ItemArmyCorpDuplicateDataArray.RankNum = PublicFunction.GetIntFromDic(rank, "TeamerNum");//队伍人数

                // The visible team entry takes the server's TeamerNum. Member rows get their own
                // count below.
                if (mDicArmyCorpDuplicateData.ContainsKey(ItemArmyCorpDuplicateDataArray.Rankid))
                {
                    mDicArmyCorpDuplicateData[ItemArmyCorpDuplicateDataArray.Rankid].RankNum = ItemArmyCorpDuplicateDataArray.RankNum;
                }

                if (HRLogicRole.GetInstance().GetMainRoleData().RoleId == ItemArmyCorpDuplicateDataArray.RoleID)
                {
                    if (ItemArmyCorpDuplicateDataArray.Isleader == 1)
                    {
                        mTrooRank = 1;
                    }
                    else
                    {
                        mTrooRank = 2;
                    }
                }
                // A leader row marks itself as the team creator.
                if (ItemArmyCorpDuplicateDataArray.Isleader == 1)
                {
                    ItemArmyCorpDuplicateDataArray.RoleCreatID = ItemArmyCorpDuplicateDataArray.RoleID;
                }


                if (!mDicArmyRankDat.ContainsKey(ItemArmyCorpDuplicateDataArray.RoleID))
                {
                    mDicArmyRankDat.Add(ItemArmyCorpDuplicateDataArray.RoleID, ItemArmyCorpDuplicateDataArray);
                }
                else
                {
                    mDicArmyRankDat[ItemArmyCorpDuplicateDataArray.RoleID] = ItemArmyCorpDuplicateDataArray;
                }
            }

            // Each member's RankNum becomes the member count. Example: three rows with the main
            // role as non-leader give mTrooRank 2 and RankNum 3 on each row.
            foreach (PublicClass.ArmyCorpDuplicateData items in mDicArmyRankDat.Values)
            {
                items.RankNum = mDicArmyRankDat.Count;
            }
            // A successful refresh with no members removes the requested team, as a failed refresh
            // does below.
            if (mDicArmyRankDat.Count == 0)
            {
                if(mDicArmyCorpDuplicateData.ContainsKey(mUpdataid))
                {
                    mDicArmyCorpDuplicateData.Remove(mUpdataid);
                }

            }
        }
        else
        {
            if(mDicArmyCorpDuplicateData.ContainsKey(mUpdataid))
            {
                mDicArmyCorpDuplicateData.Remove(mUpdataid);
            }

        }


        NotificationCenter.DefaultCenter().PostNotification(this, mReturnRefashRankDataFunctions, result);
    }
    /// <summary>
    /// 踢人
    /// </summary>
    /// <param name="returnFunction"></param>
    /// <param name="rankid"></param>
    /// <param name="roleid"></param>
    /// <param name="num"></param>
    public void SendKickedout(string returnFunction, int rankid, long roleid, int num)
    {
        mReturnKickedouFunctions = returnFunction;
        // The target role is stored and removed from the member table only when the reply
        // succeeds. A kick push for the same role also removes it, and removing twice does nothing
        // more.
        mOtherid = roleid;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("a", rankid.ToString());
        dicSend.Add("b", roleid.ToString());
        dicSend.Add("c", num.ToString());


        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_KICK, "ProcesKickedou", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcesKickedou(Notification ev)
    {
        ResultData result = (ResultData)ev.data;

        if(result.Result == 0)
        {
            mDicArmyRankDat.Remove(mOtherid);

        }
        else
        {
            
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnKickedouFunctions, result);
    }
    /// <summary>
    /// 离开队伍
    /// </summary>
    /// <param name="returnFunction"></param>
    /// <param name="rankid"></param>
    /// <param name="dupliid"></param>
    public void SendGoaway(string returnFunction, int rankid, int dupliid)
    {
        mReturnGoawayFunctions = returnFunction;
        Dictionary<string, string> dicSend = new Dictionary<string, string>();

        dicSend.Add("a", rankid.ToString());
        dicSend.Add("b", dupliid.ToString());


        string jsonData = PublicFunction.TransToJson(dicSend);
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ARMYCORPDUPLICATE_LEAVETEAM, "ProcesGoaway", jsonData, false);

        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }
    private void ProcesGoaway(Notification ev)
    {
        // A successful leave clears the team rank and removes the main role from its own member
        // table; the rest of the members stay until a later reply or push replaces them.
        ResultData result = (ResultData)ev.data;

        if(result.Result == 0)
        {
            mTrooRank = 0;
            mDicArmyRankDat.Remove(HRLogicRole.GetInstance().GetMainRoleData().RoleId);
        }
        else
        {
            
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGoawayFunctions, result);
    }
    /// <summary>
    /// 在这里进行清除数据，不用单独设置继承方法。
    /// </summary>
    public void Clean()
    {
        // Clears only the own-team member table. Team listings, ranks and gift data are untouched.
        mDicArmyRankDat.Clear();

    }
    #endregion

    #region 每秒更新方法
    public int GetLessTime()
    {
        return mLessTime;
    }
    /// <summary>
    /// 每秒更新方法
    /// </summary>
    private void OnSecondFunction()
    {
        // Example: mLessTime 2 becomes 1 on one call and 0 on the next. That second call opens the
        // reward and posts REWARD once; later calls do nothing until a new countdown is loaded.
        if (mLessTime > 0)
        {
            mLessTime--;
            if (mLessTime == 0)
            {
                mRewardGiftBol = 0;

                PublicClass.MAINUISUPERSCRIPT mType = PublicClass.MAINUISUPERSCRIPT.REWARD;
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", mType);
            }
        }
    }
    #endregion

    #region 邀请
    /// <summary>
    /// 获取邀请队伍id
    /// </summary>
    /// <returns></returns>
    public int GetInviteRankid()
    {
        return mInviteRankid;
    }
    public bool GetInviteBol()
    {
        return mInviteBol;
    }
    public void SetInviteBol(bool bol)
    {
        mInviteBol = bol;
    }
    /// <summary>
    /// 邀请部队ID
    /// </summary>
    /// <returns></returns>
    public int GetInvitecopyID()
    {
        return mInvitecopyID;
    }
    /// <summary>
    /// Destroys obj if given and records copyid and Rankid as the invite target. It then sets
    /// mCopyid and mArmyNum, reads the dungeon's display data from HRXmlVip, and passes that data
    /// to a newly shown HRSceneTroops.
    /// </summary>
    public void OpenRankScene(int Rankid, GameObject obj, int copyid)
    {
        if (obj != null)
        {
            GameObject.Destroy(obj);
        }
        mInvitecopyID = copyid;
        mInviteRankid = Rankid;

        SetCopyID(copyid);
        SetArmyDupli(1);

        PublicClass.ArmyCorpDuplicateData dupliData = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(copyid);

        GTScene mArmyTroopScene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTroops), PANELTYPE.PanelBoxNoEffect, true);

        HRSceneTroops mHRSceneTroops = mArmyTroopScene.GetComponent<HRSceneTroops>();

        // mDulipID receives mArmyNum, which SetArmyDupli(1) set two steps earlier.
        mHRSceneTroops.mDulipID = mArmyNum;
        mHRSceneTroops.mIconID = dupliData.Iconid;
        mHRSceneTroops.mIconName = dupliData.IconName;
        mHRSceneTroops.mSiverNum = dupliData.Siver;
        // The invite flag is raised only after the scene is set up; SetInviteBol clears it.
        mInviteBol = true;

    }

    #endregion

    #region 是否有军团副本领奖数据
    /// <summary>
    /// 军团副本领奖
    /// </summary>
    /// <returns></returns>
    public int GetRankGiftPromptNum()
    {
        // Returns 0 when any stored level has state 2, and -1 otherwise, including when the table
        // is empty.
        if (mDicRankGift != null && mDicRankGift.Count > 0)
        {

            foreach (PublicClass.GiftRankData item in mDicRankGift.Values)
            {
                if (item.GetGift == 2)
                {
                    return 0;
                }
            }

        }
        return -1;
    }

    public bool GetRankGiftBol()
    {
        // Checks the entry under key 5. State 1 gives false, state 2 gives true, and any other
        // state falls through to true. Without that key the result is false.
        if (mDicRankGift.ContainsKey(5))
        {

            if (mDicRankGift[5].GetGift == 1)
            {
                return false;
            }
            else if (mDicRankGift[5].GetGift == 2)
            {
                return true;
            }
        }
        else
        {
            return false;
        }
        return true;
    }
    #endregion

    #region 领奖类型
    /// <summary>
    /// Starts at 1 and changes only through SetRewardNum; nothing else in this class reads it.
    /// </summary>
    private int mSetRewardNum = 1;
    public void SetRewardNum(int num)
    {
        mSetRewardNum = num;
    }
    public int GetReward()
    {
        return mSetRewardNum;
    }
    #endregion
    #region 军团类型
    /// <summary>
    /// Starts at 1; OpenRankScene sets it to 1 before passing it to the troops scene.
    /// </summary>
    private int mArmyNum = 1;
    public void SetArmyDupli(int num)
    {
        mArmyNum = num;
    }
    public int GetArmyNum()
    {
        return mArmyNum;
    }
    #endregion


    #region 当前副本ID
    /// <summary>
    /// 设置副本ID
    /// </summary>
    /// <param name="num"></param>
    public void SetCopyID(int num)
    {
        // Read by SendInvitedPlayers and SendInvitedPlayersId as the dungeon id they send, and
        // also set by OpenRankScene.
        mCopyid = num;
    }
    /// <summary>
    /// 获取副本ID
    /// </summary>
    /// <returns></returns>
    public int GetCopyID()
    {
        return mCopyid;
    }
    /// <summary>
    /// 获取队伍ID
    /// </summary>
    /// <returns></returns>
    public int GetRankID()
    {
        // Returns mRanksid, the team id set by a successful create reply.
        return mRanksid;
    }
    #endregion
}
