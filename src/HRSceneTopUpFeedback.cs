/*
 * Shows the top-up feedback reward list inside the shared main UI frame. Message init requests the
 * feedback data from the server behind a waiting overlay. Scene init then locates the panel parts,
 * fills the time label, configures the frame's bars and bottom buttons, and routes every collider
 * click to ClickUIButton. Once the S1 row and a scroll view are found, it builds the list through
 * HRPlaneTopUpFeedback and a JALTENORWrapContent, and load completion is held back for two frames.
 * A data refresh destroys the rows, clears the time label and requests again, rebuilding on the
 * reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PublicClass;

public class HRSceneTopUpFeedback : GTScene 
{

    #region scene light
    GameObject mS1 = null;
    GameObject mItems = null;
    GameObject mPanelMove = null;
    UILabel mBuyGoldNums = null;
    /// <summary>
    /// Filled from the logic's mTopUpFeedbackAmountDic and looked up by each list entry's
    /// LimitGold; its Count also bounds the row scan in InitItem.
    /// </summary>
    Dictionary<int, int> mConsumptionAmountDic = new Dictionary<int, int>();

    //充值反馈活动表
    List<PublicClass.ActivityGoodsData> mCumulativeDataList = new List<PublicClass.ActivityGoodsData>();


    /// <summary>
    /// 充值反馈的 info
    /// </summary>
    protected UIScrollView mUIScrollView = null;
    HRPlaneTopUpFeedback mHRPlaneTopUpFeedback = null;
    protected GameObject mGameObjectViews = null;
    protected UIPanel mPanelFirst = null;
    /// <summary>
    /// Set from the move panel's clip offset in InitData and reset to zero on a refresh reply.
    /// </summary>
    protected Vector2 mMainVector2 = new Vector2();

    #endregion

    #region Main
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        // 停止当前的所有协成 否则出错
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
    }


    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        NetworkErrorConnect();
    }
    #endregion
    #region Init Function
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MysteryShop/PanelTopUpFeedback.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        // 显示执行等待
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        HRLogicMysteryShop.GetInstance().SendTopUpFeedbackInit("ReturnTopUpFeedbackInit");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            InitData(mUI);
            BoxCollider[] tmpBoxCollider = mUI.GetComponentsInChildren<BoxCollider>();
            for (int i = 0, length = tmpBoxCollider.Length; i < length; i++)
            {
                BoxCollider item = tmpBoxCollider[i];
                UIEventListener tmpEvent = UIEventListener.Get(item.gameObject);
                tmpEvent.onClick = ClickUIButton;
                // Only the collider named S1 triggers the scroll view lookup and InitItem; without
                // a scroll view the list is not built.
                if (item.gameObject.name == "S1")
                {
                    mS1 = item.gameObject;
                    if (mUI.GetComponentInChildren<UIScrollView>() != null)
                    {
                        mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
                        mGameObjectViews = mUIScrollView.gameObject;
                        InitItem();
                    }
                }
            }
            SetAllowOverFlag(false);
            StartCoroutine(DelayAllowLoadOver());
        }
    }

    /// <summary>
    /// In a Unity coroutine each yield of a plain value waits one frame, so load completion is
    /// allowed two frames after scene data init.
    /// </summary>
    IEnumerator DelayAllowLoadOver()
    {
        yield return 1;
        yield return 1;

        SetAllowOverFlag(true);
    }
    #endregion

    #region private function

    void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnTopUpFeedbackInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnTopUpFeedbackNetworkInit");
    }

    void ReturnTopUpFeedbackInit(Notification ev)
    {
        // 隐藏执行等待
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        SetMsgOverFlag(true);
    }

    void ReturnTopUpFeedbackNetworkInit(Notification ev)
    {
        // 隐藏执行等待
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // Rebuilds the UI from this scene's GameObject, then zeroes mMainVector2, which InitData
        // has just set from the clip offset.
        InitData(this.gameObject);
        mMainVector2 = new Vector2(0, 0);
        InitItem();
    }
    //功能初始化
    void InitData(GameObject ui)
    {
        //初始化充值结束时间和活动时间
        //初始化UI
        mS1 = PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelTopUpFeedback/PanelMove/Items/S1").gameObject;
        // Like the S1 lookup above, every path starts from this.gameObject under
        // PanelTopUpFeedback; the ui argument is not used for these lookups.
        mItems = PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelTopUpFeedback/PanelMove/Items").gameObject;
        mPanelMove = PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelTopUpFeedback/PanelMove").gameObject;
        mBuyGoldNums = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelTopUpFeedback/PanelContent/AnchorTop/Time/BuyGoldNums");
        if (mBuyGoldNums != null)
        {
            // "[b]" is NGUI bold markup placed before the logic's TopUpFeedbackTime text.
            mBuyGoldNums.text = "[b]" + HRLogicMysteryShop.GetInstance().TopUpFeedbackTime;
        }
        mPanelFirst = mPanelMove.GetComponent<UIPanel>();
        mMainVector2 = mPanelFirst.clipOffset;
        // Configures the shared main UI frame for this panel: chat, mail, bottom bar, arrows and
        // top line off, black backdrop on, and the bottom left and right buttons bound to
        // ClickBtnLeftState and ClickBtnRightState before ShowPublicScene.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(false);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        HRLogicMainUI.GetInstance().SetTopTitleState(string.Empty);
        HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ClickBtnLeftState);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ClickBtnRightState);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
        HRLogicMainUI.GetInstance().ShowPublicScene();
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
    }
    /// <summary>
    /// Init the item.
    /// </summary>
    void InitItem()
    {
        // An existing plane component on the scroll view is reused, so repeated InitItem calls on
        // refresh do not add a second one.
        mHRPlaneTopUpFeedback = mGameObjectViews.GetComponent<HRPlaneTopUpFeedback>();
        if (mHRPlaneTopUpFeedback == null)
        {
            mHRPlaneTopUpFeedback = mGameObjectViews.AddComponent<HRPlaneTopUpFeedback>();
        }
        //消费额度
        mConsumptionAmountDic = HRLogicMysteryShop.GetInstance().mTopUpFeedbackAmountDic;
        //累计消费表格
        mCumulativeDataList = HRLogicMysteryShop.GetInstance().GetTopUpFeedbackList;
        if (mHRPlaneTopUpFeedback != null)
        {
            int tmpNum = 0;
            // Scans indices below Count - 3 and keeps the last one whose LimitGold maps to 1 in
            // the dictionary, capped at Count - 3. With 6 entries only indices 0 to 2 are checked,
            // so if 0 and 2 map to 1 the result is 2; with fewer than 4 entries no index qualifies
            // and it stays 0.
            for (int i = 0, length = mConsumptionAmountDic.Count; i < length; i++)
            {
                if (i < mConsumptionAmountDic.Count - 3)
                {
                    int tmpLimitGold = 0;
                    mConsumptionAmountDic.TryGetValue(mCumulativeDataList[i].LimitGold, out tmpLimitGold);
                    if (tmpLimitGold == 1)
                    {
                        tmpNum = i;
                    }
                }
            }
            if (tmpNum > mConsumptionAmountDic.Count - 3)
            {
                tmpNum = mConsumptionAmountDic.Count - 3;
            }
            mHRPlaneTopUpFeedback.InitData(1, mConsumptionAmountDic);
            int allnum = mConsumptionAmountDic.Count;
            // The wrap content is set up only when the dictionary has entries; its row count comes
            // from the list, and row filling and clicks go to the plane's callbacks.
            if (allnum > 0)
            {
                JALTENORWrapContent itemWrap = mItems.GetComponent<JALTENORWrapContent>();
                itemWrap.maxNum = mCumulativeDataList.Count;
                itemWrap.wrapContent = false;
                itemWrap.first = 0.0f;
                itemWrap.updateItemCallback = mHRPlaneTopUpFeedback.OnInitMoveItemData;
                itemWrap.clickCallback = mHRPlaneTopUpFeedback.OnClickPanelButton;
                itemWrap.Reset(false, true);
            }
        }
    }
    void DestroyItem()
    {
        //销毁表格的方法
        if (mItems != null && mS1 != null)
        {
            // Skipped when either reference is missing, such as a refresh before InitData has run.
            PublicFunction.DestoryTargeAllChildren(mItems, mS1);
        }
    }
    void NetworkErrorConnect()
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        DestroyItem();
        // Cleared while waiting; InitData refills it when ReturnTopUpFeedbackNetworkInit arrives.
        mBuyGoldNums.text = string.Empty;
        HRLogicMysteryShop.GetInstance().SendTopUpFeedbackInit("ReturnTopUpFeedbackNetworkInit");
    }
    void ClickBtnLeftState(GameObject click)
    {
        // The left bottom button opens the reward scene.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
    }
    void ClickBtnRightState(GameObject click)
    {
        // The right bottom button shows the home scene and then posts ReturnRefreshHomeScene.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene, true, null, true);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }

    #endregion
}
