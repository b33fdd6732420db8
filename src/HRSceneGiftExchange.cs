/*
 * Shows the gift-code redemption panel. It finds the InputExcahgne field and, on BtnExchange,
 * sends the typed code through HRLogicSetting with ReturnSceneGiftExchangeData as the reply name.
 * That same name is registered as an observer here. Once the logic class has parsed the rewards,
 * the reply arrives in ReturnSceneGiftExchangeData, which hides the waiting scene and, on success,
 * shows the rewards and closes the panel.
 */
using UnityEngine;
using ZalveFen;
using System;

/// <summary>
/// 礼包兑换界面
/// </summary>
public class HRSceneGiftExchange : GTScene
{
    /// <summary>
    /// 初始化输入兑换码
    /// </summary>
    private UIInput mInputExcahgne;

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        StopAllCoroutines();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetMsgOverFlag(true);
        SetScenePath("UI/Setting/PanelGiftExchange.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            SearchForGameObject();
        }
        else if (DebugLogSwitch == true)
        {
            Debug.LogError("mUI is null");
        }
    }

    /// <summary>
    /// This observer name matches the reply name passed to SendGetGiftExchangeData in
    /// DealClickUIButton, which is how the parsed reply reaches this scene.
    /// </summary>
    private void RegisterMessage()
    {
        //注册接收礼包兑换返回数据
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneGiftExchangeData");
    }

    private void ReturnSceneGiftExchangeData(Notification ev)
    {
        // The waiting scene is hidden for every result. On failure the panel stays open so another
        // code can be tried.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData res = (ResultData)ev.data;

        if (res.Result == (int)MESSAGERESULT.OK)
        {
            // Reads the list that HRLogicSetting filled just before posting this notification.
            HRSceneManager.GetInstance().ShowSceneGetRewardList(HRLogicSetting.GetInstance().GetListGiftExchangeRewardData(), string.Empty);
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    private void SearchForGameObject()
    {

        // Also searches inactive children. If several inputs share the name, the last one found
        // wins; if none matches, the exchange button does nothing.
        UIInput[] panels = mUI.transform.GetComponentsInChildren<UIInput>(true);
        foreach (UIInput itemIpnut in panels)
        {
            if (itemIpnut.name.CompareTo("InputExcahgne") == 0)
            {
                mInputExcahgne = itemIpnut;
            }
        }
        InitGiftExchangeWindowInfo();
    }

    private void InitGiftExchangeWindowInfo()
    {
        if (mInputExcahgne != null)
        {
            mInputExcahgne.value = string.Empty;
            mInputExcahgne.defaultText = PLocalization.Localize("UISetttingInputLabelGiftExChnageCode");
        }
    }

    private void DealClickUIButton(UnityEngine.Object btn)
    {
        if (btn.name.CompareTo("BtnClose") == 0)
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (btn.name.CompareTo("BtnExchange") == 0)
        {
            if (mInputExcahgne == null)
            {
                return;
            }
            // Only a truly empty value is rejected, so a code made of spaces is sent as typed.
            if (mInputExcahgne.value == string.Empty)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISetttingLabelGiftExChnageCodeIsNullPrompt"));
            }
            else
            {
                // A full bag stops the request before the waiting scene is shown, so no wait
                // screen is left open.
                if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
                {
                    return;
                }
                HRSceneManager.GetInstance().ShowWaitingScene(true);

                HRLogicSetting.GetInstance().SendGetGiftExchangeData("ReturnSceneGiftExchangeData", mInputExcahgne.value);
            }
        }
    }
}
