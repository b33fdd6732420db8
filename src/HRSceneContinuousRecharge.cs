/*
 * Runs the consecutive-day recharge or consumption activity screen, using data cached in
 * HRLogicOperatingActivity: a claim state per day, the list of daily prize bundles and the
 * remaining seconds. OnInitSceneData loads that data, binds the labels, sets up the shared main UI
 * frame, and fills an outer wrap list with one row per day. Each row holds an inner wrap list of
 * prize icons. OnSecondUpdate counts the remaining time down. Pressing a row's claim button sends
 * a request, and ReturnContinuousRechargeClick later marks that day as claimed and shows the
 * rewards. Activity type 1 shows recharge wording and type 2 shows consumption wording.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;
using PublicClass;

/// <summary>
/// 连续充值场景
/// </summary>
public class HRSceneContinuousRecharge : GTScene 
{
    private UILabel mLabelActivityName;        //活动名称
    private UILabel mLabelActivityContent;     //活动主要内容

    private UILabel mLabelDate;                //活动剩余时间
    private UILabel mLabelNum;                 //已连续充值天数
    private JALTENORWrapContent mWrap;              //每天已消费或者充值情况

    /// <summary>
    /// The keys are day numbers as found in ActivityGoodsData.Day. The values are read in
    /// ItemUpdate: 0 means the day cannot be claimed, 1 means it can be claimed and 2 means it has
    /// been claimed. Every day in the goods list must have a key, because ItemUpdate indexes this
    /// dictionary directly.
    /// </summary>
    private Dictionary<int, int> mStateListRecharge; //每天可领取的状态
    private List<ActivityGoodsData> mActivityGoodsDataList;


    /// <summary>
    /// Holds the remaining activity time in seconds. It is decremented once per OnSecondUpdate call
    /// and reset from the logic in OnInitSceneData and ReturnContinuousRechargeInit.
    /// </summary>
    private int mTime = 0;                     //倒计时

    /// <summary>
    /// Set in DealClickUIButton when a row's claim button is pressed. The claim response reads it
    /// to find the day and update the button.
    /// </summary>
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

        // Counting stops once mTime reaches 0. The decrement comes before formatting, so the label
        // shows the new value. For example, 90061 becomes 90060, which is 1 day, 1 hour and 1
        // minute. Leftover seconds are dropped.
        if (mTime != 0 && mLabelDate != null)
        {
            mTime -= 1;

            int day = 0;
            int hour = 0;
            int minute = 0;

            day = mTime / 86400;
            hour = (mTime - day * 60 * 60 * 24) / 3600;
            minute = (mTime - day * 60 * 60 * 24 - hour * 60 * 60) / 60;

            mLabelDate.text = string.Format(PLocalization.Localize("UIOperatingActivityText3"), day + "天"+hour+"时"+minute+"分");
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
        SetScenePath("UI/OperatingActivity/PanelContinuousRecharge.prefab");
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

        // If mUI is null, no data is cached and no widgets are bound.
        if (mUI != null)
        {
            mStateListRecharge = HRLogicOperatingActivity.GetInstance().GetStateListRecharge;
            mActivityGoodsDataList = HRLogicOperatingActivity.GetInstance().GetActivityGoodsDataList;
            mTime = HRLogicOperatingActivity.GetInstance().GetActivityTime;

            InitData(mUI);
        }
    }

    IEnumerator DelayAllowLoadOver()
    {
        // Each yield in a Unity coroutine resumes on a later frame, so SetAllowOverFlag runs three
        // frames after the start.
        yield return 1;
        yield return 1;
        yield return 1;

        SetAllowOverFlag(true);
    }

    #endregion

    #region Message

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnContinuousRechargeInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnContinuousRechargeClick");
    }

    //礼包初始化返回
    void ReturnContinuousRechargeInit(Notification ev)
    {
        ResultData _data = (ResultData)ev.data;

        //关闭等待界面
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        // A Result of 0 means success. On any other result, only the waiting screen is closed and
        // the cached data stays as it was.
        if (_data.Result == 0)
        {
            // This refreshes only the cached fields. The labels and the list are redrawn only by
            // UpdateInit.
            mStateListRecharge = HRLogicOperatingActivity.GetInstance().GetStateListRecharge;
            mActivityGoodsDataList = HRLogicOperatingActivity.GetInstance().GetActivityGoodsDataList;
            mTime = HRLogicOperatingActivity.GetInstance().GetActivityTime;
            SetMsgOverFlag(true);
        }
        
    }

    //领取返回
    void ReturnContinuousRechargeClick(Notification ev)
    {
        ResultData _data = (ResultData)ev.data;

        if (_data.Result == 0)
        {
            // After a successful claim, the label shows GetNowPlace as the count.
            mLabelNum.text = string.Format(PLocalization.Localize("UIOperatingActivityText1"), HRLogicOperatingActivity.GetInstance().GetNowPlace);
            
            // Remove followed by Add marks the clicked day as claimed (2). Add alone would throw
            // if the day was already a key; Remove does nothing when the key is missing.
            int clickDay = mActivityGoodsDataList[int.Parse(mClick.transform.parent.name)].Day;
            mStateListRecharge.Remove(clickDay);
            mStateListRecharge.Add(clickDay, 2);

            // Only the pressed button is changed. The wrap list is not reset, and the other rows
            // keep their current display.
            mClick.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mClick.label.text = "[b]已领取";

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
            mLabelDate = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Panel/AnchorTop/Panel/LabelDate");
            mLabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "Panel/AnchorTop/Panel/LabelNum");
            mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(ui, "PanelMove/Items");


            // Configures the shared main UI frame for this panel. The top bar is shown, while
            // chat, mail, arrows, the scroll bar and the title are hidden, and only the left and
            // right bottom buttons are enabled.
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

            // The left bottom button goes back to HRSceneReward and the right one goes to
            // HRSceneHome.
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
        // The refresh notification is posted after the home scene has been requested.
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


        int haveNum = 0;
        int nowPlace = HRLogicOperatingActivity.GetInstance().GetNowPlace;


        // Counts the completed days. If today's state is 0, today is not counted yet. For example,
        // with nowPlace 3 this gives 2. With state 1 or 2 it gives 3. If today has no key, a
        // warning is logged and the count stays 0.
        if (!mStateListRecharge.ContainsKey(nowPlace))
        {
            Debug.LogWarning(string.Format("nowPlace={0}", nowPlace.ToString()));
        }
        else if (mStateListRecharge[nowPlace] == 0)
        {
            haveNum = HRLogicOperatingActivity.GetInstance().GetNowPlace - 1;
        }
        else
        {
            haveNum = HRLogicOperatingActivity.GetInstance().GetNowPlace;
        }

        if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 1)
        {
            // Type 1 uses UIOperatingActivityText1, and every other type uses
            // UIOperatingActivityText2.
            mLabelNum.text = string.Format(PLocalization.Localize("UIOperatingActivityText1"), haveNum);
        }
        else
        {
            mLabelNum.text = string.Format(PLocalization.Localize("UIOperatingActivityText2"), haveNum);
        }


        int day = 0;
        int hour = 0;
        int minute = 0;

        // Uses the same split as OnSecondUpdate, but without the decrement, so the first label
        // shows the full remaining time.
        day = mTime / 86400;
        hour = (mTime - day * 60 * 60 * 24) / 3600;
        minute = (mTime - day * 60 * 60 * 24 - hour * 60 * 60) / 60;

        mLabelDate.text = string.Format(PLocalization.Localize("UIOperatingActivityText3"), day + "天" + hour + "时" + minute + "分");

        // The outer list has one row for each entry in mActivityGoodsDataList. Rows are filled by
        // ItemUpdate, and their clicks go to DealClickUIButton.
        mWrap.first = 0;
        mWrap.maxNum = mActivityGoodsDataList.Count;
        mWrap.updateItemCallback = ItemUpdate;
        mWrap.clickCallback = DealClickUIButton;
        mWrap.Reset(true, false);
    }

    void ItemUpdate(GameObject item, int index)
    {
        // Fills one day row. The index must be within mActivityGoodsDataList.
        ActivityGoodsData info = mActivityGoodsDataList[index];  //具体天数内容属性

        UILabel mContent = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelContent");
        UIScrollView mBtnScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(item, "ScrollView");
        // These locals hide the mWrap and mClick fields, so filling a row never changes the
        // fields.
        JALTENORWrapContent mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(item, "ScrollView/Items");
        JALTENORImageButton mClick = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(item, "BtnEnter");

        int chargeDay = info.Day;
        int limitGold = info.LimitGold;
        List<string> prizeList = info.ActivityGoodsList;
        // The log line lists every prize entry of the day.
        LogManager.Log(this, "goods ====" + string.Join("/", prizeList.ToArray()));

        int haveNum = 0;  //已经消费或者充值

        // Past days show the full limit, and future days show 0. Today shows the recharge amount
        // capped at the limit. For example, with a limit of 100, a recharge of 40 shows 40 and a
        // recharge of 150 shows 100.
        if (chargeDay < HRLogicOperatingActivity.GetInstance().GetNowPlace) //该天数小于当前天数
        {
            haveNum = limitGold;
        }
        else if (chargeDay == HRLogicOperatingActivity.GetInstance().GetNowPlace)//该天数等于当前天数
        {
            if (HRLogicOperatingActivity.GetInstance().GetTodayRecharge > limitGold)
            {
                haveNum = limitGold;
            }
            else
            {
                haveNum = HRLogicOperatingActivity.GetInstance().GetTodayRecharge;
            }
        }

        string str = string.Empty;

        // Any activity type other than 1 or 2 leaves the wording empty.
        if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 1)
        {
            str = "充值";
        }
        else if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 2)
        {
            str = "消费";
        }
        mContent.text = string.Format(PLocalization.Localize("UIOperatingActivityText4"), str, chargeDay, str, limitGold, haveNum, limitGold);

        // Throws KeyNotFoundException if this day has no entry in mStateListRecharge. A state
        // other than 0, 1 or 2 leaves the button as it was.
        int stateChange = mStateListRecharge[chargeDay];

        if (stateChange == 0)   //无法领取
        {
            mClick.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mClick.label.text = "[b]领取";
        }
        else if (stateChange == 1)   //可以领取
        {
            mClick.currentType = JALTENORImageButton.BTNTYPE.Normal;
            mClick.label.text = "[b]领取";
        }
        else if (stateChange == 2)   //已经领取
        {
            mClick.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mClick.label.text = "[b]已领取";
        }

        // The inner list has one icon for each prize string of the day. Its items are filled by
        // ItemIconUpdate.
        mWrap.first = 0;
        mWrap.maxNum = prizeList.Count;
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

        // Reaches the row from the icon through Items, then ScrollView, then the row. The row's
        // name must therefore be its index in mActivityGoodsDataList.
        int iP = int.Parse(item.transform.parent.parent.parent.name);

        string tipsStr = mActivityGoodsDataList[iP].ActivityGoodsList[index];
        // Each prize string must be "id-count" with integer parts. For example, "1001-5" gives id
        // 1001 and count 5. A string without '-' throws IndexOutOfRangeException, and a non-number
        // throws FormatException.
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
        // Logs the name of each clicked object when DebugLogSwitch is on.
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        // The parent name is sent as the row index, and both activity types reply through
        // "ReturnContinuousRechargeClick". The button is stored so that the reply can find this
        // row's day and disable the button.
        if (click.name.Equals("BtnEnter"))   //领取
        {
            if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 1)
            {
                HRLogicOperatingActivity.GetInstance().SendRepeatedDailyRechargeClick("ReturnContinuousRechargeClick", int.Parse(click.transform.parent.name));
            }
            else if (HRLogicOperatingActivity.GetInstance().GetActivityType() == 2)
            {
                HRLogicOperatingActivity.GetInstance().SendRepeatedDailyConsumptionClick("ReturnContinuousRechargeClick", int.Parse(click.transform.parent.name));
            }

            mClick = click.GetComponent<JALTENORImageButton>();
        }
        else if (click.name.Equals("BtnSpriteIcon"))   //点击对应Icon
        {

        }
    }
}
