/*
 * Client-side logic singleton for the contest (arena) feature. Each Send method stores a
 * caller-chosen notification name, then posts a request through the "SendPhpMessage" notification
 * with a callback name. The matching private Process method decodes the reply's nested JSON
 * dictionaries into fields and lists, then re-posts the ResultData to the stored name. Because
 * each return name lives in a single field, only the most recent caller of a given Send method is
 * notified. Endurance, rank, points, the refresh countdown and the opponent, ranking and enemy
 * lists are shared state read through getters. Starting a fight needs SetTheCenterType,
 * SetEnemiesName and SetTheEnemiesID first, because ReturnContestEnterInspection reads those
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class HRLogicContest : GTLogic
{
    #region 单件

    /// <summary>
    /// Cached singleton, filled on the first GetInstance call.
    /// </summary>
    protected static HRLogicContest mInstance;
    /// <summary>
    /// Current endurance, parsed from the first half of a "current_limit" string in init and
    /// refresh replies.
    /// </summary>
    private int mEndurance;
    private int mEnduranceLimit;
    private int mRank;
    /// <summary>
    /// Points total, overwritten by init, refresh and rank replies.
    /// </summary>
    private int mIntegration;
    private List<PublicClass.Contest> mContestList = new List<PublicClass.Contest>();
    /// <summary>
    /// Refresh countdown, set by the server or to 10 after a successful refresh, and lowered by
    /// OnDeltaUpdate.
    /// </summary>
    private int mRefreshTime;
    private int mClosed; //是否关闭
    private bool mShowEarnPoints;
    /// <summary>
    /// Chooses the branch in ReturnContestEnterInspection: 1 uses SetCopyInfo(2, 0, 0), any other
    /// value uses SetCopyInfo(1, 0, 0).
    /// </summary>
    private int mTheCenterType;
    private string mEnemiesName;
    /// <summary>
    /// Opponent id passed to SetCombatInitialBattle when a fight starts; 0 until SetTheEnemiesID is
    /// called.
    /// </summary>
    private long mEnemiesID;
    private List<PublicClass.ContestRank> mContestRankList = new List<PublicClass.ContestRank>();
    /// <summary>
    /// Notification names supplied by callers; each Process method posts its result to the matching
    /// field.
    /// </summary>
    private string mReturnForumDataInitFunction;
    private string mReturnContestRefresh;
    private string mReturnContestRank;
    private string mReturnContestEnemies;
    private string mReturnContestInspection;
    private List<PublicClass.ContestEnemies> mContestEnemiesList = new List<PublicClass.ContestEnemies>();
    private int mIsContestOrEnemiesScene = 1; //1是比武场，2是挑战敌人

    /// <summary>
    /// Created once via GTLogic.InstanceLogic and returned unchanged on later calls.
    /// </summary>
    public static HRLogicContest GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = GTLogic.InstanceLogic<HRLogicContest>();
        }

        return mInstance;
    }

    #endregion

    #region 虚函数

    protected override void OnClearData()
    {
        base.OnClearData();
        if (DebugLogSwitch)
        {
        }
    }

    /// <summary>
    /// Lowers the countdown by exactly one per call, whatever sec holds, and stops at zero.
    /// </summary>
    protected override void OnDeltaUpdate(int sec)
    {
        if (mRefreshTime > 0)
        {
            mRefreshTime--;
        }
    }

    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        RegisterMessage();
    }

    /// <summary>
    /// Each name matches a private method of the same name here and the callback names given to
    /// MessageData below, so keep all three in step when renaming.
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessContestDataInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessContestRefresh");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessContestRank");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessContestEnemies");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessContestInspection");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnContestInspection");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnContestEnterInspection");
    }

    public void RegisterOnlyReceiveMessage()
    {
    }

    #endregion

    #region 基础字段获取

    public int GetEndurance()
    {
        return mEndurance;
    }

    public int GetEnduranceLimit()
    {
        return mEnduranceLimit;
    }

    public int GetRank()
    {
        return mRank;
    }

    public int GetIntegration()
    {
        return mIntegration;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so later replies that Clear or Add are visible to
    /// anyone holding it.
    /// </summary>
    public List<PublicClass.Contest> GetContestList()
    {
        return mContestList;
    }

    public int GetRefreshTime()
    {
        return mRefreshTime;
    }

    public int GetClosed()
    {
        return mClosed;
    }

    public List<PublicClass.ContestRank> GetContestRank()
    {
        return mContestRankList;
    }

    public List<PublicClass.ContestEnemies> GetContestEnemies()
    {
        return mContestEnemiesList;
    }

    public int GetIsContestOrEnemiesScene()
    {
        return mIsContestOrEnemiesScene;
    }

    #endregion

    #region 设置

    public void SetIsContestOrEnemiesScene(int scene)
    {
        mIsContestOrEnemiesScene = scene;
    }

    public void SetShowEarnPoints(bool key)
    {
        mShowEarnPoints = key;
    }

    public bool GetShowEarnPoints()
    {
        return mShowEarnPoints;
    }

    public void SetTheCenterType(int type)
    {
        mTheCenterType = type;
    }

    public void SetEnemiesName(string name)
    {
        mEnemiesName = name;
    }

    public void SetTheEnemiesID(long num)
    {
        mEnemiesID = num;
    }

    #endregion

    #region 数据初始化

    /// <summary>
    /// Sends the main role's id under key "a"; the reply arrives in ProcessContestDataInit.
    /// </summary>
    public void SendContestDataInit(string returnFunction)
    {
        mReturnForumDataInitFunction = returnFunction;
        Dictionary<string, string> poster = new Dictionary<string, string>();
        poster.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        string jsonData = PublicFunction.TransToJson(poster);
        MessageData data = new MessageData(SERVERMESSAGE.G_CONTEST_INIT, "ProcessContestDataInit",
            jsonData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", data);
    }

    /// <summary>
    /// Replaces all contest fields from an init reply, then forwards the result to the caller.
    /// </summary>
    private void ProcessContestDataInit(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        // The list is cleared before the result code is checked, so a failed reply leaves it
        // empty.
        mContestList.Clear();
        if (result.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic;
            PublicFunction.DecodeJson(result.JsonData, out dic);
            // Key "a" holds "current_limit", e.g. "3_10" gives mEndurance 3 and mEnduranceLimit
            // 10. TryParse leaves 0 for a part that is not numeric.
            string enduranceResult = PublicFunction.GetStringFromDic(dic, "a");
            string[] enduranceStr = enduranceResult.Split('_');
            int.TryParse(enduranceStr[0], out mEndurance);
            int.TryParse(enduranceStr[1], out mEnduranceLimit);
            mRank = PublicFunction.GetIntFromDic(dic, "b");
            mIntegration = PublicFunction.GetIntFromDic(dic, "c");
            mRefreshTime = PublicFunction.GetIntFromDic(dic, "d");
            // Key "e" holds the opponent entries, one inner dictionary each; key "f" holds the
            // closed flag.
            Dictionary<string, Dictionary<string, string>> dicTwo =
                PublicFunction.GetDicFromDic(dic, "e");
            mClosed = PublicFunction.GetIntFromDic(dic, "f");
            foreach (Dictionary<string, string> progress in dicTwo.Values)
            {
                PublicClass.Contest contest = new PublicClass.Contest();
                contest.RoleName = PublicFunction.GetStringFromDic(progress, "a");
                contest.RoleLevel = PublicFunction.GetIntFromDic(progress, "b");
                contest.RoleIntegration = PublicFunction.GetIntFromDic(progress, "c");
                // long.Parse throws on a missing or non-numeric id, unlike the TryParse calls
                // above.
                contest.RoleId = long.Parse(PublicFunction.GetStringFromDic(progress, "d"));
                contest.Star = PublicFunction.GetIntFromDic(progress, "e");
                // A value of 1 maps to Boy; every other value, including a missing key read as 0
                // or otherwise, maps to Girl.
                int sex = PublicFunction.GetIntFromDic(progress, "f");
                if (sex == 1)
                {
                    contest.Sex = PublicClass.ROLESEXTYPE.Boy;
                }
                else
                {
                    contest.Sex = PublicClass.ROLESEXTYPE.Girl;
                }
                contest.Rank = PublicFunction.GetIntFromDic(progress, "g");

                mContestList.Add(contest);
            }
        }
        else
        {
        }
        // Posted for every result code, so callers must check result.Result themselves.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnForumDataInitFunction, result);
    }

    #endregion

    #region 刷新

    public void SendContestRefresh(string returnFunction)
    {
        mReturnContestRefresh = returnFunction;
        Dictionary<string, string> poster = new Dictionary<string, string>();
        poster.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        string jsonData = PublicFunction.TransToJson(poster);
        MessageData data = new MessageData(SERVERMESSAGE.G_CONTEST_REFRESH, "ProcessContestRefresh",
            jsonData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", data);
    }

    /// <summary>
    /// Key "a" is the remaining cooldown. When it is nonzero, the list and stats stay as they were
    /// and only the countdown changes. At zero, the opponents, endurance, rank and points are
    /// replaced and the countdown restarts at 10.
    /// </summary>
    private void ProcessContestRefresh(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic;
            PublicFunction.DecodeJson(result.JsonData, out dic);
            mRefreshTime = PublicFunction.GetIntFromDic(dic, "a");
            if (mRefreshTime == 0)
            {
                mRefreshTime = 10;
                mContestList.Clear();
                // Unlike the init reply, entries here carry no "g" key, so Rank keeps the Contest
                // default for refreshed opponents.
                Dictionary<string, Dictionary<string, string>> dicTwo = PublicFunction.GetDicFromDic(dic, "b");
                foreach (Dictionary<string, string> progress in dicTwo.Values)
                {
                    PublicClass.Contest contest = new PublicClass.Contest();
                    contest.RoleName = PublicFunction.GetStringFromDic(progress, "a");
                    contest.RoleLevel = PublicFunction.GetIntFromDic(progress, "b");
                    contest.RoleIntegration = PublicFunction.GetIntFromDic(progress, "c");
                    contest.RoleId = long.Parse(PublicFunction.GetStringFromDic(progress, "d"));
                    contest.Star = PublicFunction.GetIntFromDic(progress, "e");
                    int sex = PublicFunction.GetIntFromDic(progress, "f");
                    if (sex == 1)
                    {
                        contest.Sex = PublicClass.ROLESEXTYPE.Boy;
                    }
                    else
                    {
                        contest.Sex = PublicClass.ROLESEXTYPE.Girl;
                    }
                    mContestList.Add(contest);
                }
                // In this reply, endurance is under "c", rank under "d" and points under "e", not
                // the keys the init reply uses.
                string enduranceResult = PublicFunction.GetStringFromDic(dic, "c");
                string[] enduranceStr = enduranceResult.Split('_');
                int.TryParse(enduranceStr[0], out mEndurance);
                int.TryParse(enduranceStr[1], out mEnduranceLimit);
                mRank = PublicFunction.GetIntFromDic(dic, "d");
                mIntegration = PublicFunction.GetIntFromDic(dic, "e");
            }
        }
        else
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnContestRefresh, result);
    }

    #endregion

    #region 比武场排行榜

    /// <summary>
    /// The ranking list is cleared when the request is sent, so it stays empty until the reply is
    /// handled.
    /// </summary>
    public void SendContestRank(string returnFunction)
    {
        mReturnContestRank = returnFunction;
        mContestRankList.Clear();
        Dictionary<string, string> poster = new Dictionary<string, string>();
        poster.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        string jsonData = PublicFunction.TransToJson(poster);
        MessageData data = new MessageData(SERVERMESSAGE.G_CONTEST_RANKING, "ProcessContestRank",
            jsonData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", data);
    }

    private void ProcessContestRank(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic;
            PublicFunction.DecodeJson(result.JsonData, out dic);
            // Key "a" holds "rank_points", e.g. "12_350" sets mRank 12 and mIntegration 350.
            string rankResult = PublicFunction.GetStringFromDic(dic, "a");
            string[] rankStr = rankResult.Split('_');
            int.TryParse(rankStr[0], out mRank);
            int.TryParse(rankStr[1], out mIntegration);
            // Each entry under "b" uses keys "a" through "h" for rank, name, level, army corps,
            // sex as a raw int, id, stars and score.
            Dictionary<string, Dictionary<string, string>> dicTwo = PublicFunction.GetDicFromDic(dic, "b");
            foreach (Dictionary<string, string> progress in dicTwo.Values)
            {
                PublicClass.ContestRank contestrank = new PublicClass.ContestRank();
                contestrank.Rank = PublicFunction.GetIntFromDic(progress, "a");
                contestrank.RoleName = PublicFunction.GetStringFromDic(progress, "b");
                contestrank.RoleLevel = PublicFunction.GetIntFromDic(progress, "c");
                contestrank.RoleArmyCorp = PublicFunction.GetStringFromDic(progress, "d");
                contestrank.RoleSex = PublicFunction.GetIntFromDic(progress, "e");
                contestrank.RoleId = PublicFunction.GetLongFromDic(progress, "f");
                contestrank.RoleStar = PublicFunction.GetIntFromDic(progress, "g");
                contestrank.Score = PublicFunction.GetIntFromDic(progress, "h");
                mContestRankList.Add(contestrank);
            }
        }
        else
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnContestRank, result);
    }

    #endregion

    #region 敌人

    /// <summary>
    /// With num 0 the enemy list is cleared first. Any other num keeps the existing entries, and
    /// the reply's entries are appended to them. num is sent as key "a" in place of the role id.
    /// </summary>
    public void SendContestEnemies(string returnFunction, long num = 0)
    {
        if (num == 0)
        {
            mContestEnemiesList.Clear();
        }
        mReturnContestEnemies = returnFunction;
        Dictionary<string, string> poster = new Dictionary<string, string>();
        poster.Add("a", num.ToString());
        string jsonData = PublicFunction.TransToJson(poster);
        MessageData data = new MessageData(SERVERMESSAGE.G_CONTEST_ENEMIES, "ProcessContestEnemies",
            jsonData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", data);
    }

    private void ProcessContestEnemies(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            // This reply decodes as an int-keyed map of entries, not the three-level string map
            // the other replies use.
            Dictionary<int, Dictionary<string, string>> dic;
            PublicFunction.DecodeJson(result.JsonData, out dic);
            foreach (Dictionary<string, string> progress in dic.Values)
            {
                PublicClass.ContestEnemies contestenemies = new PublicClass.ContestEnemies();
                contestenemies.RoleId = PublicFunction.GetLongFromDic(progress, "a");
                contestenemies.RoleName = PublicFunction.GetStringFromDic(progress, "b");
                contestenemies.RoleLevel = PublicFunction.GetIntFromDic(progress, "c");
                // Key "d" lists stars as "id-star" pairs joined by '_', e.g. "101-3_205-5" adds
                // RoleStar (101, 3) and (205, 5). Each pair needs a '-' for info[1] to exist.
                string enduranceResult = PublicFunction.GetStringFromDic(progress, "d");
                string[] rankStr = enduranceResult.Split('_');
                foreach (string str in rankStr)
                {
                    string[] info = str.Split('-');
                    PublicClass.ContestEnemies.RoleStar roleStar = new PublicClass.ContestEnemies.RoleStar();
                    int.TryParse(info[0], out roleStar.id);
                    int.TryParse(info[1], out roleStar.star);
                    contestenemies.Enemieslist.Add(roleStar);
                }
                // Same sex mapping as the contest entries: 1 is Boy, anything else Girl.
                int sex = PublicFunction.GetIntFromDic(progress, "e");
                contestenemies.EnemiesCombat = PublicFunction.GetIntFromDic(progress, "f");
                if (sex == 1)
                {
                    contestenemies.RoleSex = PublicClass.ROLESEXTYPE.Boy;
                }
                else
                {
                    contestenemies.RoleSex = PublicClass.ROLESEXTYPE.Girl;
                }
                mContestEnemiesList.Add(contestenemies);
            }
        }
        else
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnContestEnemies, result);
    }

    #endregion

    #region 进入竞技场/检查

    /// <summary>
    /// Sends an empty payload; the reply goes to ProcessContestInspection.
    /// </summary>
    public void SendContestInspection(string returnFunction)
    {
        mReturnContestInspection = returnFunction;
        Dictionary<string, string> poster = new Dictionary<string, string>();
        string jsonData = PublicFunction.TransToJson(poster);
        MessageData data = new MessageData(SERVERMESSAGE.G_CONTEST_CHECK, "ProcessContestInspection",
            jsonData, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", data);
    }

    /// <summary>
    /// Forwards the raw result without reading it or changing state.
    /// </summary>
    private void ProcessContestInspection(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnContestInspection, result);
    }

    /// <summary>
    /// Result 0 posts ReturnContestEnterInspection, which this object also observes, so the fight
    /// setup below runs. Codes 1 and 2, and any others, end here without further action.
    /// </summary>
    private void ReturnContestInspection(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnContestEnterInspection");
        }
        else if (result.Result == 1)
        {
            //已经排过了
        }
        else if (result.Result == 2)
        {
            //时间还没到
        }
    }

    /// <summary>
    /// Returns early without starting a fight when the bag check reports full. Both branches pass
    /// the stored enemy name and id, so the setters must run before this notification.
    /// </summary>
    private void ReturnContestEnterInspection(Notification ev)
    {
        if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
        {
            return;
        }
        if (mTheCenterType == 1)
        {
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }
            HRLogicCombat.GetInstance().SetCopyInfo(2, 0, 0);
            HRLogicCombat.GetInstance().SetmName2(mEnemiesName);
            HRLogicCombat.GetInstance().SetCombatInitialBattle(mEnemiesID, null, PublicClass.COMBATTYPE.Tournament);

        }
        else
        {
            HRLogicCombat.GetInstance().SetCopyInfo(1, 0, 0);
            HRLogicCombat.GetInstance().SetmName2(mEnemiesName);
            HRLogicCombat.GetInstance().SetCombatInitialBattle(mEnemiesID, null, PublicClass.COMBATTYPE.Tournament);
        }

    }

    #endregion
}
