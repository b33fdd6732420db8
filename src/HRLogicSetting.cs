/*
 * Handles the settings screen's server traffic: redeeming a gift code, reporting a game share, and
 * remembering which settings tab to reopen. SendGetGiftExchangeData stores a reply notification
 * name and posts the code through the shared SendPhpMessage channel.
 * ProcessGetGiftExchangeDataBack then parses the returned rewards into mListGiftExchangeRewardData
 * and posts the stored name, so the caller can read them through GetListGiftExchangeRewardData. A
 * share goes from the SDK share call to CallBackShareApp, then to SendSharingOurGameRequestData,
 * whose reply shows a prompt. Callers reach this state through GetInstance, which creates one
 * instance lazily.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class HRLogicSetting : GTLogic
{
    /// <summary>
    /// 系统设置-礼包兑换
    /// </summary>
    private static HRLogicSetting mInstance;

    /// <summary>
    /// Notification name posted when a gift exchange reply arrives. Each SendGetGiftExchangeData
    /// call overwrites it, so the reply goes to the name given by the most recent call.
    /// </summary>
    private string mReturnGiftExchangeDataFunction;

    /// <summary>
    /// 返回奖励物品数据
    /// </summary>
    private List<PublicClass.PublicRewardData> mListGiftExchangeRewardData = new List<PublicClass.PublicRewardData>();


    /// <summary>
    /// Settings tab to show when the settings scene opens, stored as a SettingReturnState value
    /// cast to int and starting at Function. HRSceneSetting writes it on tab clicks and resets it
    /// to Function when the scene is destroyed.
    /// </summary>
    private int mReturnSettingState = (int)SettingReturnState.Function;

    /// <summary>
    /// Creates the instance on the first call and returns the cached one on later calls.
    /// </summary>
    public static HRLogicSetting GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = InstanceLogic<HRLogicSetting>();
        }
        return mInstance;
    }

    /// <summary>
    /// Only the reward list is cleared; the stored reply name and the tab state keep their values.
    /// </summary>
    protected override void OnClearData()
    {
        base.OnClearData();
        mListGiftExchangeRewardData.Clear();
    }

    protected override void OnRegesterNotification()
    {

        base.OnRegesterNotification();
        RegisterMessage();

    }

    /// <summary>
    /// These observer names are the same strings given as callback names in the MessageData built
    /// by the two send methods, so server replies reach the matching Process methods.
    /// </summary>
    private void RegisterMessage()
    {
        //注册礼包兑换返回数据
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetGiftExchangeDataBack");
        //分享的接口返回数据
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessSharingOurGameDataBack");
    }

    /// <summary>
    /// 这里把list重新赋一份值给外面的东西
    /// </summary>
    /// <returns></returns>
    public List<PublicClass.PublicRewardData> GetListGiftExchangeRewardData()
    {
        // Returns a new list holding the same entries, so a caller can add or remove items without
        // changing the stored rewards.
        List<PublicClass.PublicRewardData> data = new List<PublicClass.PublicRewardData>();
        foreach (PublicClass.PublicRewardData temp in mListGiftExchangeRewardData)
        {
            data.Add(temp);
        }
        return data;
    }

    /// <summary>
    /// 默认分享
    /// </summary>
    public void SharingOurGameToEveryBody()
    {
        // The parameterless overload shares to CircleOfFriends.
        SharingOurGameToEveryBody(PublicClass.THEWAYOFSHARE.CircleOfFriends);

    }

    /// <summary>
    /// 不同渠道分享
    /// </summary>
    /// <param name="way"></param>
    public void SharingOurGameToEveryBody(PublicClass.THEWAYOFSHARE way)
    {
        // None does nothing, CircleOfFriends starts an SDK share, and every other channel only
        // shows a "not yet open" warning.
        switch (way)
        {
            case PublicClass.THEWAYOFSHARE.None:
                break;
            case PublicClass.THEWAYOFSHARE.CircleOfFriends:
                // The game object name and "CallBackShareApp" are handed to the SDK as the target
                // for its result callback.
                GTSdkInformation.GetInstance().ShearApp("欢迎来到魔法女神Online", "魔法女神", "www.game-portal.example", gameObject.name, "CallBackShareApp");
                break;
            case PublicClass.THEWAYOFSHARE.SinaMcroblog:
                HRSceneManager.GetInstance().AddDisplayWarmingText("此功能暂未开放");
                break;
            default:
                HRSceneManager.GetInstance().AddDisplayWarmingText("此功能暂未开放");
                break;
        }
    }

    private void CallBackShareApp(string result)
    {
        // Only a result of "0" reports the share to the server; any other result is ignored
        // without a message.
        if (result.Equals("0"))
        {
            SendSharingOurGameRequestData();
        }
    }

    #region 通用接口
    /// <summary>
    /// Appends the pieces in order. Capacity only presizes the builder, so longer input still
    /// works, and an empty array yields an empty string.
    /// </summary>
    public static string GetStringFromStringBuilder(string[] arraryStr, int capacity)
    {
        StringBuilder sb = new StringBuilder(capacity);
        for (int i = 0; i < arraryStr.Length; i++)
        {
            sb.Append(arraryStr[i]);
        }
        return sb.ToString();
    }
    #endregion

    #region 获取礼包兑换数据
    /// <summary>
    /// 发送礼包兑换请求
    /// </summary>
    public void SendGetGiftExchangeData(string returnFunction, string strGiftExchangeCode)
    {
        // Stored before sending so that ProcessGetGiftExchangeDataBack knows which notification to
        // post back.
        mReturnGiftExchangeDataFunction = returnFunction;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // The code is sent under key "a" of the JSON body; the rewards in the reply come back
        // under key "b".
        dic.Add("a", strGiftExchangeCode);
        string senJson = PublicFunction.TransToJson(dic);
        MessageData mess = new MessageData(SERVERMESSAGE.G_PACKAGECON_INIT, "ProcessGetGiftExchangeDataBack", senJson, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", mess);
    }

    private void ProcessGetGiftExchangeDataBack(Notification ev)
    {

        // The reply name is posted at the end whatever the result, so the receiver must check
        // res.Result itself. The list is rebuilt only on OK with a non-empty body; otherwise the
        // previous rewards remain.
        ResultData res = (ResultData)ev.data;

        if (res.Result == (int)MESSAGERESULT.OK)
        {
            Dictionary<string, string> dic = PublicFunction.DecodeJson(res.JsonData);
            if (dic.Count > 0)
            {
                mListGiftExchangeRewardData.Clear();
                // Field b holds id-count pairs joined by '_', with each pair joined by '-'. For
                // example, "10001-2_20005-10" yields id 10001 with count 2 and id 20005 with count
                // 10.
                string[] itemparameter = PublicFunction.GetStringFromDic(dic, "b").Split('_');
                for (int index = 0; index < itemparameter.Length; ++index)
                {
                    string[] tempData1 = itemparameter[index].Split('-');
                    PublicClass.PublicRewardData temp = new PublicClass.PublicRewardData();
                    if (tempData1.Length < 2 || int.TryParse(tempData1[0], out temp.Id) == false)
                    {
                        // A pair without '-', a non-numeric id, or an empty field, is skipped. Later
                        // rewards are still parsed and the reply notification is still posted.
                        continue;
                    }
                    // All four tables are queried, and the id range checks below pick which result
                    // is used.
                    PublicClass.PropsData tempPropsData = HRXmlProps.GetInstance().GetPropsDataForID(temp.Id);
                    PublicClass.EquipmentData tempEquipData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(temp.Id);
                    PublicClass.MilitaryGeneralData tempGeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(temp.Id);
                    PublicClass.FashionData tempFashonData = HRXmlEquipment.GetInstance().GetFashionDataforID(temp.Id);
                    // Level, image and name come from the table whose id range contains the id and
                    // which has an entry for it. For example, 10001 takes the equipment branch and
                    // 20005 takes the props branch. An id in no range, or one missing from its
                    // table, is still added with those fields left at their defaults.
                    if ((temp.Id >= 10000 && temp.Id <= 16000) && tempEquipData != null)
                    {
                        temp.Level = tempEquipData.EquipQuaLevel;
                        temp.ImageId = tempEquipData.IconID;
                        temp.Name = tempEquipData.EquipName;
                    }
                    else if ((temp.Id >= 20000 && temp.Id <= 24004) && tempPropsData != null)
                    {
                        temp.Level = tempPropsData.Quality;
                        temp.ImageId = tempPropsData.IconID;
                        temp.Name = tempPropsData.Name;
                    }
                    else if ((temp.Id >= 60001 && temp.Id <= 60500) && tempGeneralData != null)
                    {
                        temp.Level = tempGeneralData.Quality;
                        temp.ImageId = tempGeneralData.IconImageID;
                        temp.Name = tempGeneralData.Name;
                    }
                    else if ((temp.Id >= 25001 && temp.Id <= 25008) && tempFashonData != null)
                    {
                        temp.Level = tempFashonData.EquipQualevel;
                        temp.ImageId = tempFashonData.IconID;
                        temp.Name = tempFashonData.Fashion;
                    }
                    // An unparsable count leaves Num at 0.
                    int.TryParse(tempData1[1], out temp.Num);
                    mListGiftExchangeRewardData.Add(temp);
                }

            }
        }
        // Posted even on failure so the receiver's handler runs every time; HRSceneGiftExchange
        // hides its waiting scene there.
        NotificationCenter.DefaultCenter().PostNotification(this, mReturnGiftExchangeDataFunction, res);
    }

    #endregion

    #region 分享游戏
    /// <summary>
    /// 发送分享游戏请求
    /// </summary>
    public void SendSharingOurGameRequestData()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // The share report sends an empty JSON object.
        string senJson = PublicFunction.TransToJson(dic);
        MessageData mess = new MessageData(SERVERMESSAGE.G_DAYLY_SHARE, "ProcessSharingOurGameDataBack", senJson, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", mess);


    }

    private void ProcessSharingOurGameDataBack(Notification ev)
    {

        ResultData res = (ResultData)(ev.data);

        // On OK the text under key "a" is shown as a scene prompt; a failed reply shows nothing.
        if (res.Result == (int)MESSAGERESULT.OK)
        {
            Dictionary<string, string> dic = PublicFunction.DecodeJson(res.JsonData);

            string str = PublicFunction.GetStringFromDic(dic, "a");

            HRSceneManager.GetInstance().ShowScenePromptText(str, string.Empty);


        }
    }

    #endregion

    #region 设置

    /// <summary>
    /// Takes a SettingReturnState value cast to int with no range check. An unknown value makes
    /// HRSceneSetting keep its default tab highlights.
    /// </summary>
    public void SetReturnSettingState(int state)
    {
        mReturnSettingState = state;
    }

    public int GetReturnSettingState()
    {
        return mReturnSettingState;
    }
    #endregion
}
