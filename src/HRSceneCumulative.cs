/*
 * Runs the cumulative-recharge panel. OnInitMsgData shows the waiting screen and requests the
 * panel data. The reply hides that screen and marks the message stage done. OnInitSceneData finds
 * the panel objects, sets up the shared main UI bars, wires every active collider, and, on the
 * "S1" template, attaches HRPlaneTopUpFeedback to the scroll view and fills the list through
 * JALTENORWrapContent. Loading is allowed to finish only two frames later. A data refresh destroys
 * the item copies and requests the data again under a second reply name, whose handler rebuilds
 * the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PublicClass;
using ZalveFen;


/// <summary>
/// 累充
/// </summary>
public class HRSceneCumulative : GTScene {
    /// <summary>
    /// The "S1" template row and its parent "Items" object, found by fixed paths in InitData.
    /// </summary>
    private GameObject mS1;
    private GameObject mItems;
    private GameObject mPanelMove;
    private UILabel mBuyGoldNums;
    protected UIScrollView mUIScrollView;
    /// <summary>
    /// Component on the scroll view that supplies the wrap content's item and click callbacks.
    /// </summary>
    private HRPlaneTopUpFeedback move;
    /// <summary>
    /// Keyed by each entry's LimitGold, and taken again from the shop logic on each InitItem.
    /// </summary>
    private Dictionary<int, int> mConsumptionAmountDic = new Dictionary<int, int>();
    private List<ActivityGoodsData> mCumulativeDataList = new List<ActivityGoodsData>();
    protected GameObject mGameObjectViews;
    protected UIPanel mPanelFirst;
    /// <summary>
    /// Reset to zero only when the list is rebuilt after a reconnect.
    /// </summary>
    protected Vector2 mMainVector2;
    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch)
        {
        }
    }
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        this.StopAllCoroutines();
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
        // Any data refresh is treated as a reconnect and reloads the whole list.
        NetworkErrorConnect();
    }
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MysteryShop/PanelCumulative.prefab");
    }
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        // Shown before the request; either reply handler hides it again.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicMysteryShop.GetInstance().SendCumulativeInit("ReturnPanelCumulativeInit");
    }
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // Runs before the wiring loop, so mS1, mItems and mPanelMove are already set from their
        // fixed paths.
        InitData(mUI);
        
        //初始化按钮送事件
        BoxCollider[] temp = mUI.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider btncol in temp)
        {
            UIEventListener uil = UIEventListener.Get(btncol.gameObject);
            uil.onClick = ClickUIButton;
            // Only the collider named "S1" triggers the scroll-view setup and the first list
            // build.
            if (btncol.gameObject.name == "S1")
            {
                mS1 = btncol.gameObject;
                if (mUI.GetComponentInChildren<UIScrollView>() != null)
                {
                    mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
                    mGameObjectViews = mUIScrollView.gameObject;
                    move = mUIScrollView.gameObject.AddComponent<HRPlaneTopUpFeedback>();
                    InitItem();
                }
            }
        }
        // InitItem stops all coroutines, so it must run before this coroutine starts; calling it
        // within the next two frames would cancel the delay and leave the allow flag false.
        SetAllowOverFlag(false);
        StartCoroutine(DelayAllowLoadOver());
    }

    IEnumerator DelayAllowLoadOver()
    {
        // In a Unity coroutine a plain value like 1 waits one frame, so the flag is set two frames
        // later.
        yield return 1;
        yield return 1;
        SetAllowOverFlag(true);
    }

    #region 数据处理

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnPanelCumulativeInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnCumulativeNetworkInit");
    }

    private void ReturnPanelCumulativeInit(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        SetMsgOverFlag(true);
    }

    private void ReturnCumulativeNetworkInit(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // InitData ignores its argument and always reads paths under this.gameObject.
        InitData(this.gameObject);
        mMainVector2 = new Vector2(0, 0);
        // Rebuilds the list after NetworkErrorConnect has already removed the old item copies.
        InitItem();
    }

    #endregion
    #region SceneDataInit
    private void InitData(GameObject ui)
    {
        // All paths are relative to this.gameObject, not to the ui parameter.
        mS1 = (PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelCumulative/PanelMove/Items/S1")).gameObject;
        mItems = (PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelCumulative/PanelMove/Items")).gameObject;
        mPanelMove= (PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelCumulative/PanelMove")).gameObject;
        mBuyGoldNums = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelCumulative/PanelContent/AnchorTop/Time/BuyGoldNums");
        mPanelFirst = mPanelMove.GetComponent<UIPanel>();
        if (mBuyGoldNums != null)
        {
            // "[b]" is NGUI bold markup placed before the time text from the shop logic.
            mBuyGoldNums.text ="[b]" + HRLogicMysteryShop.GetInstance().CumulativeTime;
        }

        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);//关闭底部接口
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(false);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        HRLogicMainUI.GetInstance().SetTopTitleState(string.Empty);
        HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", this.ClickBtnLeftState);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", this.ClickBtnRightState);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
        HRLogicMainUI.GetInstance().ShowPublicScene();
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
    }

    private void InitItem()
    {
        // If the scroll view has no feedback component yet, a new one is added and stored in move.
        HRPlaneTopUpFeedback showSrollView = mGameObjectViews.GetComponent<HRPlaneTopUpFeedback>();
        if (showSrollView == null)
        {
            move = mGameObjectViews.AddComponent<HRPlaneTopUpFeedback>();
            Destroy(showSrollView);
        }

        this.StopAllCoroutines();
        mConsumptionAmountDic = HRLogicMysteryShop.GetInstance().mConsumptionAmountDic;
        mCumulativeDataList = HRLogicMysteryShop.GetInstance().GetConsumptionList;
        if (move != null)
        {
            int tempMaxNumber = 0;
            for (int i = 0, max = mConsumptionAmountDic.Count; i < max; i++)
            {
                if (i < mConsumptionAmountDic.Count - 3)
                {
                    int tempInt = 0;
                    // The dictionary is indexed by the LimitGold of the list entry at the same
                    // position i.
                    mConsumptionAmountDic.TryGetValue(mCumulativeDataList[i].LimitGold, out tempInt);
                    if (tempInt == 1)
                    {
                        tempMaxNumber = i;
                    }
                }
            }
            if (tempMaxNumber > mConsumptionAmountDic.Count - 3)
            {
                tempMaxNumber = mConsumptionAmountDic.Count - 3;
            }
            // The feedback component gets the dictionary before the wrap content starts calling
            // its callbacks.
            move.InitData(2, mConsumptionAmountDic);
            int count = mConsumptionAmountDic.Count;
            //扩展GameObj下面Items下面的数据
            if (count > 0)
            {
                JALTENORWrapContent temp = mItems.GetComponent<JALTENORWrapContent>();
                // The row count comes from the list, while the gate above uses the dictionary
                // count.
                temp.maxNum = mCumulativeDataList.Count;
                temp.wrapContent = false;
                temp.first = 0;
                temp.updateItemCallback = move.OnInitMoveItemData;
                temp.clickCallback = move.OnClickPanelButton;
                // Reset rebuilds the rows from index 0 without wrapping, using the callbacks set
                // just above.
                temp.Reset();
            }
        }
    }

    private void DestroyItem()
    {
        // Runs only when both objects were found by InitData.
        if (mItems != null && mS1 != null)
        {
            PublicFunction.DestoryTargeAllChildren(mItems, mS1);
        }
    }
    #endregion

    #region 私有函数
    //断线重连
    private void NetworkErrorConnect()
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        DestroyItem();
        // Uses a different reply name from the first load, so ReturnCumulativeNetworkInit rebuilds
        // the list instead of only setting the message flag.
        HRLogicMysteryShop.GetInstance().SendCumulativeInit("ReturnCumulativeNetworkInit");
    }

    /// <summary>
    /// 先默认写详细页面 回到神秘商店
    /// </summary>
    /// <param name="click"></param>
    private void ClickBtnLeftState(GameObject click)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward), PANELTYPE.PanelBoxNoEffect, true);
    }

    /// <summary>
    /// 回到主界面
    /// </summary>
    /// <param name="click"></param>
    private void ClickBtnRightState(GameObject click)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }
    #endregion

}
