using UnityEngine;
using System.Collections.Generic;
using PublicClass;

/// <summary>
/// Client-side owner of the player's costume bag. Where is 1 for the worn costume and 0 for the
/// others. Server replies arrive as notifications named after the Process methods, and each
/// request reports back by posting the name the caller passed in.
/// </summary>
public class HRLogicFashion : GTLogic
{
    protected static HRLogicFashion mInstance = null;

    protected List<FashionBag> mListFashionBag = new List<FashionBag>();

    private string mReturnFashionListInitFunction;
    private string mReturnFashionLevelUPFunction;
    private int mFashionLevelUPId;
    private string mReturnFashionTobodyFunction;
    private int mFashionTobodyId;

    public HRLogicFashion()
        : base()
    {
        // Registered at construction, because the first request is sent right after the logic is
        // created and before Start runs.
        RegisterMessage();
    }

    public static HRLogicFashion GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = GTLogic.InstanceLogic<HRLogicFashion>();
        }
        return mInstance;
    }

    protected override void OnClearData()
    {
        base.OnClearData();
        mListFashionBag.Clear();
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetFashionListInitDataBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessFashionLevelUPDataBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessFashionTobodyDataBack");
    }

    #region 时装列表

    /// <summary>
    /// All costumes, worn one included, as a new list.
    /// </summary>
    public List<FashionBag> GetmListFashionBag()
    {
        return new List<FashionBag>(mListFashionBag);
    }

    /// <summary>
    /// Costumes for the furnace. Type 0 is the breakdown list: every costume not worn. Type 3 is
    /// the reset list: costumes not worn that have been strengthened (Level above 0).
    /// </summary>
    public List<FashionBag> GetmListFashionBag(int type)
    {
        List<FashionBag> list = new List<FashionBag>();
        foreach (FashionBag bag in mListFashionBag)
        {
            if (bag.Where != 0)
            {
                continue;
            }
            if (type == 3 && bag.Level <= 0)
            {
                continue;
            }
            list.Add(bag);
        }
        return list;
    }

    /// <summary>
    /// The worn costume, or an empty entry (id 0, FashionID 0) when none is worn.
    /// </summary>
    public FashionBag GetWhereFashionBag()
    {
        foreach (FashionBag bag in mListFashionBag)
        {
            if (bag.Where == 1)
            {
                return bag;
            }
        }
        return new FashionBag();
    }

    /// <summary>
    /// Looks a costume up by its bag id; null when the bag has no such entry.
    /// </summary>
    public FashionBag GetFashionBagByID(int id)
    {
        foreach (FashionBag bag in mListFashionBag)
        {
            if (bag.id == id)
            {
                return bag;
            }
        }
        return null;
    }

    public void RemoveFashionBag(FashionBag bag)
    {
        mListFashionBag.Remove(bag);
    }

    /// <summary>
    /// After a reset in the furnace the costume is back at level 0.
    /// </summary>
    public void ResetFashion(int id)
    {
        FashionBag bag = GetFashionBagByID(id);
        if (bag != null)
        {
            bag.Level = 0;
        }
    }

    /// <summary>
    /// Stat text for base + level * gain. Whole numbers show without decimals, others with one:
    /// 115 gives "115", 12.5 gives "12.5".
    /// </summary>
    public string CountNumType(double num)
    {
        return num.ToString("0.#");
    }

    #endregion

    #region 网络消息

    public void SendGetFashionListInitData(string returnFunction)
    {
        mReturnFashionListInitFunction = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        MessageData messageData = new MessageData(SERVERMESSAGE.G_FASHION_LIST_INIT, "ProcessGetFashionListInitDataBack", PublicFunction.TransToJson(json), false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    /// <summary>
    /// Reply "a" is the list of costumes: a bag id, b costume id, c level, d 1 when worn.
    /// </summary>
    private void ProcessGetFashionListInitDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            mListFashionBag.Clear();
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dicKey;
            PublicFunction.DecodeJson(resultData.JsonData, out dicKey);
            Dictionary<string, Dictionary<string, string>> dicData = PublicFunction.GetDicFromDic(dicKey, "a");
            if (dicData != null)
            {
                foreach (Dictionary<string, string> dic in dicData.Values)
                {
                    FashionBag bag = new FashionBag();
                    bag.id = PublicFunction.GetIntFromDic(dic, "a");
                    bag.FashionID = PublicFunction.GetIntFromDic(dic, "b");
                    bag.Level = PublicFunction.GetIntFromDic(dic, "c");
                    bag.Where = PublicFunction.GetIntFromDic(dic, "d");
                    mListFashionBag.Add(bag);
                }
            }
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnFashionListInitFunction, resultData);
    }

    /// <summary>
    /// Strengthens a costume by one level; the gold and material are taken by the server.
    /// </summary>
    public void SendFashionLevelUPData(int id, string returnFunction)
    {
        mFashionLevelUPId = id;
        mReturnFashionLevelUPFunction = returnFunction;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", id.ToString());
        MessageData messageData = new MessageData(SERVERMESSAGE.G_FASHION_LEVELUP, "ProcessFashionLevelUPDataBack", PublicFunction.TransToJson(json), false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    /// <summary>
    /// Reply "a" is the new level. A failure shows the server's text.
    /// </summary>
    private void ProcessFashionLevelUPDataBack(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            FashionBag bag = GetFashionBagByID(mFashionLevelUPId);
            if (bag != null)
            {
                bag.Level = PublicFunction.GetIntFromDic(PublicFunction.DecodeJson(resultData.JsonData), "a");
            }
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(resultData.Detail);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnFashionLevelUPFunction, resultData);
    }

    /// <summary>
    /// Puts a costume on; the one worn before comes off.
    /// </summary>
    public void SendFashionTobodyData(int id, string returnFunction)
    {
        mFashionTobodyId = id;
        mReturnFashionTobodyFunction = returnFunction;
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", id.ToString());
        MessageData messageData = new MessageData(SERVERMESSAGE.G_FASHION_TOBODY, "ProcessFashionTobodyDataBack", PublicFunction.TransToJson(json), false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    private void ProcessFashionTobodyDataBack(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            foreach (FashionBag bag in mListFashionBag)
            {
                bag.Where = (bag.id == mFashionTobodyId) ? 1 : 0;
            }
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(resultData.Detail);
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnFashionTobodyFunction, resultData);
    }

    #endregion
}
