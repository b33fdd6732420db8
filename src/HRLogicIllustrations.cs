using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the ids of the heroes, equipment and treasures the player has collected, which light
/// up their icons in the illustrations screen.
/// </summary>
public class HRLogicIllustrations : GTLogic
{
    protected static HRLogicIllustrations mInstance = null;

    private List<int> mListIllustrationsId = new List<int>();

    private string mReturnInitIllustrationsDataFunction;

    public HRLogicIllustrations()
        : base()
    {
        RegisterMessage();
    }

    public static HRLogicIllustrations GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = GTLogic.InstanceLogic<HRLogicIllustrations>();
        }
        return mInstance;
    }

    protected override void OnClearData()
    {
        base.OnClearData();
        mListIllustrationsId.Clear();
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetInitIllustrationsDataBack");
    }

    /// <summary>
    /// A copy, since the screen clears the list it holds before asking again.
    /// </summary>
    public List<int> GetListIllustrationsId()
    {
        return new List<int>(mListIllustrationsId);
    }

    public void SendGetInitIllustrationsData(string returnFunction)
    {
        mReturnInitIllustrationsDataFunction = returnFunction;
        Dictionary<string, string> json = new Dictionary<string, string>();
        json.Add("a", HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString());
        MessageData messageData = new MessageData(SERVERMESSAGE.G_ILLUSTRATIONS_INIT, "ProcessGetInitIllustrationsDataBack", PublicFunction.TransToJson(json), false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", messageData);
    }

    /// <summary>
    /// Reply "a" lists the collected ids separated by commas, for example "10001,20003".
    /// </summary>
    private void ProcessGetInitIllustrationsDataBack(Notification ev)
    {
        ResultData resultData = (ResultData)ev.data;
        if (resultData.Result == 0)
        {
            Dictionary<string, string> dic = PublicFunction.DecodeJson(resultData.JsonData);
            mListIllustrationsId = PublicFunction.GetListIntBySplitString(PublicFunction.GetStringFromDic(dic, "a"), ',');
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnInitIllustrationsDataFunction, resultData);
    }
}
