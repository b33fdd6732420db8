/*
 * Runs the cumulative recharge or consumption activity screen. Activity type 3 shows recharge
 * wording and type 4 shows consumption wording. The total amount, the base amount per claim and
 * the unclaimed remainder are read from HRLogicOperatingActivity. From these the screen works out
 * how many claims have been used and how many are open, and it enables a single claim button only
 * while claims remain. One wrap list shows the prize strings from GetStrList, and a per-second
 * countdown updates the remaining time. The claim response recomputes the same figures and shows
 * the reward list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;
using PublicClass;

/// <summary>
/// 累计充值、消费
/// </summary>
public class HRSceneReRecharge : GTScene
{
    private UILabel mLabelActivityName;        //活动名称
    private UILabel mLabelActivityContent;     //活动主要内容

    private UILabel mLabelDate;                //活动剩余时间
    private UILabel mLabelNum;                 //已累计充值重置 X次
    private UILabel mLabelNowGold;             //目前累计充值数
    private UILabel mLabelGetNum;              //可以获得的钻石数

    private JALTENORWrapContent mWrap;              //每天已消费或者充值情况

    private Dictionary<int, int> mStateListRecharge; //每天可领取的状态
    private List<ActivityGoodsData> mActivityGoodsDataList;


    /// <summary>
    /// Holds the remaining activity time in seconds. It is loaded in OnInitSceneData and
    /// ReturnReRechargeInit and decremented in OnSecondUpdate.
    /// </summary>
    private int mTime = 0;                     //倒计时

    private JALTENORImageButton mClick;             //领取按钮

    #region SceneFunction

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        //停止本场景的所有协成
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

        // Counting stops at 0. After the decrement, the seconds are split into whole days, hours
        // and minutes, and the leftover seconds are dropped. For example, 3725 becomes 3724, which
        // is 0 days, 1 hour and 2 minutes.
        if (mTime != 0 && mLabelDate != null)
        {
            mTime -= 1;

            int day = 0;
            int hour = 0;
            int minute = 0;

            day = mTime / 86400;
            hour = (mTime - day * 60 * 60 * 24) / 3600;
            minute = (mTime - day * 60 * 60 * 24 - hour * 60 * 60) / 60;

            mLabelDate.text = string.Format(PLocalization.Localize("UIOperatingActivityText3"), day + "天" + hour + "时" + minute + "分");
        }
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
        SetScenePath("UI/OperatingActivity/PanelReRecharge.prefab");
    }

    protected override void OnInitMsgData()
    {
        // The observer names are the same as the two handler methods in the Message region.
        RegisterMessage();
        base.OnInitMsgData();

        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            // Only the time is cached here. The totals are read again from the logic in
            // UpdateInit.
            mTime = HRLogicOperatingActivity.GetInstance().GetActivityTime;

            InitData(mUI);
        }
    }

    IEnumerator DelayAllowLoadOver()
    {
        yield return 1;
        yield return 1;
        yield return 1;

        SetAllowOverFlag(true);
    }

    #endregion

    #region Message

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnReRechargeInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnReRechargeClick");
    }

    //礼包初始化返回
    void ReturnReRechargeInit(Notification ev)
    {
        ResultData _data = (ResultData)ev.data;

        //关闭等待界面
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        // A Result of 0 means success. On any other result, only the waiting screen is closed.
        if (_data.Result == 0)
        {
            mTime = HRLogicOperatingActivity.GetInstance().GetActivityTime;
            SetMsgOverFlag(true);
        }

    }

    //领取返回
    void ReturnReRechargeClick(Notification ev)
    {
        ResultData _data = (ResultData)ev.data;

        if (_data.Result == 0)
        {
            int num = 0;           //新领取次数
            int haveGetNum = 0;    //已经领取次数

            int retotalGold = HRLogicOperatingActivity.GetInstance().GetTotalGold;
            int baseGold = HRLogicOperatingActivity.GetInstance().GetBaseGold;
            int haveGetGold = HRLogicOperatingActivity.GetInstance().GetNowGold;

            // This is the same calculation as UpdateInit, run again with the totals after the
            // claim. baseGold must not be zero, because integer division by zero throws.
            haveGetNum = (retotalGold - haveGetGold) / baseGold;
            num = retotalGold / baseGold - haveGetNum;


            string str = string.Empty;
            // Any activity type other than 3 or 4 leaves the wording empty.
            if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 3)
            {
                str = "充值";
            }
            else if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 4)
            {
                str = "消费";
            }

            // "[0ff00f]" and "[-]" are NGUI colour markup. They colour the number and then restore
            // the previous colour.
            mLabelGetNum.text = string.Format(PLocalization.Localize("UIOperatingActivityText8"), "[0ff00f]" + haveGetNum + "[-]");
            mLabelNowGold.text = string.Format(PLocalization.Localize("UIOperatingActivityText7"), str, "[0ff00f]" + retotalGold + "[-]");
            mLabelNum.text = string.Format(PLocalization.Localize("UIOperatingActivityText6"), num);

            // The claim button is looked up by path each time rather than stored. It is enabled
            // only while num is above 0.
            if (num > 0)
            {
                PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mUI, "Panel/AnchorBottom/BtnEnter").currentType = JALTENORImageButton.BTNTYPE.Normal;
            }
            else
            {
                PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mUI, "Panel/AnchorBottom/BtnEnter").currentType = JALTENORImageButton.BTNTYPE.Disabled;
            }


            // Shows the reward list that the logic holds after the claim.
            List<PublicRewardData> mRewardList = HRLogicOperatingActivity.GetInstance().GetPublicRewardDataList;

            HRSceneManager.GetInstance().ShowSceneGetRewardList(mRewardList, "");
        }
    }

    #endregion

    #region ClickButton

    private void InitData(GameObject ui)
    {
        if (ui != null)
        {
            mLabelActivityName = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Panel/AnchorTop/Panel/LabelActivityName");
            mLabelActivityContent = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Panel/AnchorTop/Panel/LabelActivityContent");
            // Unlike the consecutive-day panel, the date and count labels here sit under
            // Panel/AnchorCenter.
            mLabelDate = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Panel/AnchorCenter/LabelDate");
            mLabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Panel/AnchorCenter/LabelNum");
            mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(ui, "PanelMove/Items");
            mLabelNowGold = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Panel/AnchorCenter/LabelNowGold");
            mLabelGetNum = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Panel/AnchorCenter/LabelGetNum");

            HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
            HRLogicMainUI.GetInstance().SetBottomBtnState(false);

            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);

            HRLogicMainUI.GetInstance().SetScrollBarState(null);

            HRLogicMainUI.GetInstance().SetTopLineState(false);

            HRLogicMainUI.GetInstance().SetTopTitleState(string.Empty);
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);

            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ReturnBack);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ReturnHome);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);

            HRLogicMainUI.GetInstance().ShowPublicScene();

            UpdateInit();
        }
    }

    private void ReturnBack(GameObject obj)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward), PANELTYPE.PanelBoxNoEffect, true);
    }

    private void ReturnHome(GameObject obj)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }

    #endregion
    /// <summary>
    /// 更新数据
    /// </summary>
    private void UpdateInit()
    {
        mLabelActivityName.text = HRLogicOperatingActivity.GetInstance().GetActiviyName;
        mLabelActivityContent.text = HRLogicOperatingActivity.GetInstance().GetActiviyContent;

        // Types 3 and 4 choose the wording. Any other type leaves it empty.
        string str = string.Empty;
        if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 3)
        {
            str = "充值";
        }
        else if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 4)
        {
            str = "消费";
        }

        int num = 0;           //新领取次数
        int haveGetNum = 0;    //已经领取次数

        int retotalGold = HRLogicOperatingActivity.GetInstance().GetTotalGold;
        int baseGold = HRLogicOperatingActivity.GetInstance().GetBaseGold;
        int haveGetGold = HRLogicOperatingActivity.GetInstance().GetNowGold;

        // Integer division is used. For example, with a total of 350, a base of 100 and a
        // remainder of 150, this gives (350 - 150) / 100 = 2. Below, num is 350 / 100 - 2 = 1.
        haveGetNum = (retotalGold - haveGetGold) / baseGold;

        num = retotalGold / baseGold - haveGetNum;


        mLabelGetNum.text = string.Format(PLocalization.Localize("UIOperatingActivityText8"), "[0ff00f]" + haveGetNum + "[-]");
        mLabelNowGold.text = string.Format(PLocalization.Localize("UIOperatingActivityText7"), str, "[0ff00f]" + retotalGold + "[-]");
        mLabelNum.text = string.Format(PLocalization.Localize("UIOperatingActivityText6"), num);

        if (num > 0)
        {
            PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mUI, "Panel/AnchorBottom/BtnEnter").currentType = JALTENORImageButton.BTNTYPE.Normal;
        }
        else
        {
            PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mUI, "Panel/AnchorBottom/BtnEnter").currentType = JALTENORImageButton.BTNTYPE.Disabled;
        }
        

        int day = 0;
        int hour = 0;
        int minute = 0;

        day = mTime / 86400;
        hour = (mTime - day * 60 * 60 * 24) / 3600;
        minute = (mTime - day * 60 * 60 * 24 - hour * 60 * 60) / 60;

        mLabelDate.text = string.Format(PLocalization.Localize("UIOperatingActivityText3"), day + "天" + hour + "时" + minute + "分");

        mWrap.first = 0;
        // The list length comes from GetStrList, and ItemIconUpdate indexes the same list. Both
        // must be read while the list is unchanged.
        mWrap.maxNum = HRLogicOperatingActivity.GetInstance().GetStrList.Count;
        mWrap.updateItemCallback = ItemIconUpdate;
        mWrap.clickCallback = DealClickUIButton;
        mWrap.Reset(false, true);
    }

    void ItemIconUpdate(GameObject item, int index)
    {
        UILabel mName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
        UISprite mSpriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnSpriteIcon");
        UISprite mQualityIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteQuality");
        UILabel mNum = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelNum");

        // The index comes straight from the wrap list, so there is no row lookup as in the
        // consecutive-day panel.
        string tipsStr = HRLogicOperatingActivity.GetInstance().GetStrList[index];
        // Each entry must be "id-count" with integer parts. A string without '-' throws
        // IndexOutOfRangeException, and a non-number throws FormatException.
        string[] fieldItemString = tipsStr.Split('-');
        int fieldID = int.Parse(fieldItemString[0]);
        int fieldNum = int.Parse(fieldItemString[1]);

        mNum.text = fieldNum.ToString();

        int iTipeIconr = 0;
        int quality = 0;
        string tipName = string.Empty;

        PublicClass.TIPSTYPE tipsTyp = HRLogicTips.GetInstance().GetTipsTypeforID(fieldID);

        // Quality is the star level minus one for equipment, generals, treasure and fashion, and
        // the raw quality for props. A value of 0 or less becomes 1. An unmatched type keeps
        // quality 0, icon 0 and an empty name.
        if (tipsTyp == PublicClass.TIPSTYPE.Equipment)
        {
            PublicClass.EquipmentData info = HRXmlEquipment.GetInstance().GetEquipmentDataforID(fieldID);
            if (info.EquipSTARlEVEL > 0)
            {
                quality = info.EquipSTARlEVEL - 1;
            }
            else
            {
                quality = 1;
            }

            iTipeIconr = info.IconID;
            tipName = info.EquipName;
        }
        else if (tipsTyp == PublicClass.TIPSTYPE.Generals)
        {
            PublicClass.MilitaryGeneralData info = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(fieldID);
            if (info.Star > 0)
            {
                quality = info.Star - 1;
            }
            else
            {
                quality = 1;
            }
            iTipeIconr = info.IconImageID;
            tipName = info.Name;
        }
        else if (tipsTyp == PublicClass.TIPSTYPE.Props)
        {
            PublicClass.PropsData info = HRXmlProps.GetInstance().GetPropsDataForID(fieldID);
            if (info.Quality > 0)
            {
                quality = info.Quality;
            }
            else
            {
                quality = 1;
            }

            iTipeIconr = info.IconID;
            tipName = info.Name;
        }
        else if (tipsTyp == PublicClass.TIPSTYPE.Treasure)
        {
            PublicClass.EquipmentData info = HRXmlEquipment.GetInstance().GetEquipmentDataforID(fieldID);
            if (info.EquipSTARlEVEL > 0)
            {
                quality = info.EquipSTARlEVEL - 1;
            }
            else
            {
                quality = 1;
            }

            iTipeIconr = info.IconID;
            tipName = info.EquipName;
        }
        else if (tipsTyp == PublicClass.TIPSTYPE.Fashion)
        {
            PublicClass.FashionData info = HRXmlEquipment.GetInstance().GetFashionDataforID(fieldID);
            if (info.Stars > 0)
            {
                quality = info.Stars - 1;
            }
            else
            {
                quality = 1;
            }


            iTipeIconr = info.IconID;
            tipName = info.Fashion;
        }

        HRSceneManager.GetInstance().SetPublicIconImage(fieldID, mSpriteIcon, iTipeIconr, mQualityIcon, quality, true);
        mName.text = tipName;

        // The name colour follows the same quality value used for the frame.
        HRSceneManager.GetInstance().SetPublicLabelColor(mName, quality);
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        // No index is sent, because there is a single claim button. Types 3 and 4 both reply
        // through "ReturnReRechargeClick", and any other type sends nothing.
        if (click.name.Equals("BtnEnter"))   //领取
        {
            if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 3)
            {
                HRLogicOperatingActivity.GetInstance().SendReRechargeClick("ReturnReRechargeClick");
            }
            else if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 4)
            {
                HRLogicOperatingActivity.GetInstance().SendReConsumptionClick("ReturnReRechargeClick");
            }
            
        }
        else if (click.name.Equals("BtnSpriteIcon"))   //点击对应Icon
        {

        }
    }
}
