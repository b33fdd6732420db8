/*
 * Keeps the player's VIP level, VIP experience, recharge offers and latest order id, and runs the
 * request and reply exchanges for them over NotificationCenter. Each Send method stores the
 * caller's return notification name, packs its arguments into a JSON dictionary with short keys,
 * and posts a MessageData on "SendPhpMessage" that names the matching Process handler. That
 * handler is registered as an observer in the constructor. It updates cached state when Result is
 * 0, then reposts the same ResultData to the stored name whether or not the request succeeded.
 * Server-sent VIP updates arrive through ProcessVipRefresh, and payment confirmation posts a form
 * straight to the pay server from a coroutine.
 */
using ZalveFen;
using Ionic.Zlib;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PublicClass;


public class HRLogicVip : GTLogic
{
    /// <summary>
    /// Created on the first GetInstance call through InstanceLogic, so every caller shares the
    /// cached VIP state below.
    /// </summary>
    private static HRLogicVip mInstance = null;

    /// <summary>
    /// Holds the recharge offers from the last successful init reply, in the order the reply's "c"
    /// dictionary enumerates them. GetListRecharge hands out this same list, so it changes in place
    /// on the next successful init.
    /// </summary>
    private List<Recharge> mListRecharge = new List<Recharge>();
    private int mVIPLevel;
    private int mVIPExp;

    /// <summary>
    /// One return notification name per request type. Each Send call overwrites its slot, so if a
    /// second request of the same type goes out before the first reply arrives, both replies are
    /// forwarded to the later name.
    /// </summary>
    private string mInitVipFunction;
    private string mCurrentOrderId;
    private string mVipFastPayFunction;
    private string mRechargePayFunction;
    private string mBuyCardFunction;
    /// <summary>
    /// Observers are registered here, before any Send call can run, because each reply reaches its
    /// Process handler by the name given in the MessageData.
    /// </summary>
    public HRLogicVip()
    {
        DebugLogSwitch = true;
        RegisterMessage();
    }


    public static HRLogicVip GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = InstanceLogic<HRLogicVip>();
        }
        return mInstance;
    }


    protected override void OnClearData()
    {
        base.OnClearData();
        if (DebugLogSwitch)
        {

        }
    }

    void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessmInitVip");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessRechargePayFunction");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessVipFastPayFunction");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessInitRechargeFunctionFunction");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessBuyCardFunction");

        RegisterOnlyReceiveMessage();
    }

    /// <summary>
    /// Maps G_VIP_UPDATE to ProcessVipRefresh in the server manager, so server-sent VIP updates are
    /// handled even though no method here sends that message.
    /// </summary>
    void RegisterOnlyReceiveMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessVipRefresh");
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_VIP_UPDATE.ToString(), "ProcessVipRefresh", true);
    }

    /// <summary>
    /// Level and experience are replaced from keys "a" and "b" only on success. The ResultData is
    /// rebroadcast as "ReturnVipRefresh" either way, so listeners must check Result themselves.
    /// </summary>
    void ProcessVipRefresh(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            Dictionary<string, string> dic = PublicFunction.DecodeJson(rd.JsonData);
            mVIPLevel = PublicFunction.GetIntFromDic(dic, "a");
            mVIPExp = PublicFunction.GetIntFromDic(dic, "b");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnVipRefresh", rd);
    }

    public int GetVIPLevel()
    {
        return mVIPLevel;
    }

    public int GetVIPExp()
    {
        return mVIPExp;
    }
    public List<Recharge> GetListRecharge()
    {
        return mListRecharge;
    }

    /// <summary>
    /// Clears the init return name and maps G_VIP_INIT to ProcessmInitVip in the server manager, so
    /// init replies not started by SendInitVip are still processed and are not forwarded to an
    /// earlier caller's name.
    /// </summary>
    public void RegisterSendInitVipMessage()
    {
        mInitVipFunction = string.Empty;
        HRServerManager.GetInstance().AddMessageToDic(SERVERMESSAGE.G_VIP_INIT.ToString(), "ProcessmInitVip", true);
    }


    /// <summary>
    /// Requests VIP state for the main role. HRLogicRole must already hold a main role, because its
    /// RoleId is read directly.
    /// </summary>
    public void SendInitVip(string returnFunction)
    {
        mInitVipFunction = returnFunction;
        Dictionary<string, string> dicInitVip = new Dictionary<string, string>();
        string roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dicInitVip.Add("a", roleId);
        string jInitVip = PublicFunction.TransToJson(dicInitVip);
        MessageData md = new MessageData(SERVERMESSAGE.G_VIP_INIT, "ProcessmInitVip", jInitVip, false);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    void ProcessmInitVip(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            // The reply nests three levels deep: top-level keys "a" and "b" hold level and
            // experience, and "c" maps each offer to its own field dictionary.
            Dictionary<string, Dictionary<string, Dictionary<string, string>>> dic = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();
            PublicFunction.DecodeJson(rd.JsonData, out dic);
            mVIPLevel = PublicFunction.GetIntFromDic(dic, "a");
            mVIPExp = PublicFunction.GetIntFromDic(dic, "b");
            // The list is cleared only inside the success branch, so a failed reply leaves the
            // previous offers in place.
            mListRecharge.Clear();
            Dictionary<string, Dictionary<string, string>> dicRecharge = PublicFunction.GetDicFromDic(dic, "c");
            foreach (Dictionary<string, string> dicR in dicRecharge.Values)
            {
                Recharge recharge = new Recharge();
                recharge.Id = PublicFunction.GetIntFromDic(dicR, "a");
                recharge.Prices = PublicFunction.GetIntFromDic(dicR, "b");
                recharge.Gold = PublicFunction.GetIntFromDic(dicR, "c");
                recharge.IconId = PublicFunction.GetIntFromDic(dicR, "d");
                recharge.State = PublicFunction.GetIntFromDic(dicR, "e");
                recharge.Name = PublicFunction.GetStringFromDic(dicR, "f");
                recharge.Description = PublicFunction.GetStringFromDic(dicR, "g");
                recharge.Money = PublicFunction.GetStringFromDic(dicR, "h");
                recharge.Type = PublicFunction.GetStringFromDic(dicR, "i");
                
                mListRecharge.Add(recharge);
            }
        }
        // Forwarded even on failure, so callers read rd.Result to tell the outcomes apart.
        NotificationCenter.DefaultCenter().PostNotification(this, mInitVipFunction, rd);
    }

    public string GetCurrentOrderId()
    {
        return mCurrentOrderId;
    }



    //发送快速充值
    public void SendVipFastPay(string returnFunction, int pay, string type, bool isTest)
    {
        // Asks the server for a new order id for amount pay of the given type. The reply is
        // handled by ProcessVipFastPayFunction.
        mVipFastPayFunction = returnFunction;
        Dictionary<string, string> dicVarFastPay = new Dictionary<string, string>();
        dicVarFastPay.Add("a", pay.ToString());
        dicVarFastPay.Add("b", type);
        if (isTest) //true就是1
        {
            dicVarFastPay.Add("c", "1");
        }
        else
        {
            dicVarFastPay.Add("c", "0");
        }
        string jVarFastPay = PublicFunction.TransToJson(dicVarFastPay);
        MessageData md = new MessageData(SERVERMESSAGE.G_REQUEST_ORDERID, "ProcessVipFastPayFunction", jVarFastPay);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    void ProcessVipFastPayFunction(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            Dictionary<string, string> dic = PublicFunction.DecodeJson(rd.JsonData);
            // mCurrentOrderId changes only on success, so after a failed request GetCurrentOrderId
            // still returns the previous order's id.
            mCurrentOrderId = PublicFunction.GetStringFromDic(dic, "a");
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mVipFastPayFunction, rd);
    }

    //请求充值
    public void SendRecharcePay(string returnFunction,string recharge)
    {
        // Sends the main role's id with the caller's recharge string. The reply feeds no cached
        // state, so ProcessRechargePayFunction only forwards it.
        mRechargePayFunction = returnFunction;
        Dictionary<string, string> dicRePay = new Dictionary<string, string>();
        string roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();

        dicRePay.Add("a", roleId);
        dicRePay.Add("b", recharge);
        string jrePay = PublicFunction.TransToJson(dicRePay);
        MessageData md = new MessageData(SERVERMESSAGE.G_RECHARGE_PAY, "ProcessRechargePayFunction", jrePay);
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    void ProcessRechargePayFunction(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mRechargePayFunction, rd);
    }

    public void SendPaymentLogin(string orderId, string orderString, string returnFunction, bool isPay)
    {
        // The return name travels with the coroutine instead of a field, so overlapping payment
        // confirmations each report to their own caller.
        StartCoroutine(DelaySendPaymentLoginMessage(orderId, orderString, returnFunction, isPay));
    }

    IEnumerator DelaySendPaymentLoginMessage(string orderId, string orderString, string returnFunction, bool isPay)
    {
        WWWForm form = new WWWForm();
        form.AddField("a", orderId);
        form.AddField("b", orderString);
        // Flag "c" is "0" when isPay is true and "1" otherwise, which is the reverse of the isTest
        // encoding in SendVipFastPay.
        if (isPay)
        {
            form.AddField("c", "0");
        }
        else
        {
            form.AddField("c", "1");
        }
        WWW getData = new WWW(HRLogicLogin.GetInstance().GetPublicPayServerUrl(), form);
        LogManager.Log(this, string.Format("URL={0}/{1}", HRLogicLogin.GetInstance().GetPublicPayServerUrl(), form));

        yield return getData;
        // Result codes: 21 for a transport error, 0 for body "0", 1 for body "1" with a localized
        // failure text, 2 for any other body passed through as Detail, and 22 for an exception
        // while reading. For example, a body of " 1\n" trims to "1" and yields Result 1.
        ResultData resultData = new ResultData();
        try
        {
            if (getData.error != null)
            {
                Debug.LogError(string.Format("GetData Error={0}", getData.error));
                resultData.Result = 21;
                resultData.Detail = getData.error;
            }
            else
            {
                string getContent = getData.text.Trim();
                LogManager.Log(this, string.Format("GetContent={0}", getContent));
                if (getContent == "0")
                {
                    resultData.Result = 0;
                }
                else if (getContent == "1")
                {
                    resultData.Result = 1;
                    resultData.Detail = PLocalization.Localize("UIRechargeResultFail");
                }
                else
                {
                    resultData.Result = 2;
                    resultData.Detail = getContent;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
            resultData.Result = 22;
            resultData.Detail = ex.Message;
        }
        // Posted after the try block, so every outcome, exceptions included, is reported through
        // the same notification.
        NotificationCenter.DefaultCenter().PostNotification(this, returnFunction, resultData);
    }


    //----充值卡---------
    public void SendBuyCard(string returnFunction)
    {
        // Requests a recharge card for the main role. As with recharge pay, the handler adds
        // nothing to the cached state and only forwards the result.
        mBuyCardFunction = returnFunction;
        Dictionary<string, string> dicRePay = new Dictionary<string, string>();
        string roleId = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
        dicRePay.Add("a", roleId);
        string jrePay = PublicFunction.TransToJson(dicRePay);
        MessageData md = new MessageData(SERVERMESSAGE.G_RECHARGE_BUY_CARD, "ProcessBuyCardFunction", jrePay);
 
        NotificationCenter.DefaultCenter().PostNotification(this, "SendPhpMessage", md);
    }

    void ProcessBuyCardFunction(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
        }
        NotificationCenter.DefaultCenter().PostNotification(this, mBuyCardFunction, rd);
    }
}
