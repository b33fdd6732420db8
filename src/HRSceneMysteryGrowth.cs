/*
 * Runs the mystery shop's growth-fund panel. It loads its prefab, asks HRLogicMysteryShop for the
 * fund state, and fills a JALTENORWrapContent list through an HRPlaneGrowth component added to the
 * scroll view. OnInitMsgData registers three notifications and sends the init request, and the
 * reply stores the purchase state in mWhetherNotToBuy. OnRefreshData instead clears the cloned
 * rows and sends a second request, whose reply re-caches references and rebuilds the list.
 * InitXmlData caches child objects by name and sets the shared main UI bars. A buy click sends the
 * purchase request, and a successful reply disables the buy button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;

// 神秘商店中的成长基金
public class HRSceneMysteryGrowth: GTScene
{
    /// <summary>
    /// Node named Items. Its JALTENORWrapContent gets the row count and callbacks in InitItem, and
    /// it is passed with mS1 to DestoryTargeAllChildren in DestroyItem.
    /// </summary>
    private GameObject mItems;
    private GameObject mS1;
    private UIScrollView mUIScrollView;
    /// <summary>
    /// HRPlaneGrowth on the scroll view. InitItem hands it the growth config list and uses its
    /// methods as the row fill and row click callbacks.
    /// </summary>
    private HRPlaneGrowth move;
    private GameObject mGameObjectViews;
    /// <summary>
    /// Purchase state from HRLogicMysteryShop.GetIsGrowth. InitXmlData treats the value 2 as the
    /// state with the buy button disabled and the gold cost hidden.
    /// </summary>
    private int mWhetherNotToBuy;
    private GameObject mBtnBuy;
    private JALTENORImageButton mBtnBuyJaltenor;
    private GameObject mBuyGold;
    private UILabel mBuyGoldNums;
    /// <summary>
    /// Per-id status from HRLogicMysteryShop, replaced whole in InitItem. A status of 2 marks the
    /// entries InitItem uses to choose the starting row.
    /// </summary>
    private Dictionary<int, int> mGrowthDataDic = new Dictionary<int, int>();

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

    // UI按钮点击事件
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        DealClickUIButton(click);
    }

    // 数据刷新
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // Refresh does not reuse the current rows. NetworkErrorConnect clears them and re-requests
        // the fund data, and its reply handler rebuilds the list.
        NetworkErrorConnect();
    }

    // 场景路径初始化
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MysteryShop/PanelGrowth.prefab");
    }

    // 场景消息数据初始化
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        // The waiting overlay stays up until ReturnMysteryGrowthInit hides it. The string passed
        // matches a notification name registered in RegisterMessage.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicMysteryShop.GetInstance().SendReceiveGrowthInit("ReturnMysteryGrowthInit");
    }

    // 场景文件数据初始化
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            InitXmlData(mUI);

            // Every BoxCollider, inactive ones included, gets ClickUIButton as its click handler.
            BoxCollider[] mRoleInfo = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider go in mRoleInfo)
            {
                UIEventListener m = UIEventListener.Get(go.gameObject);
                m.onClick = ClickUIButton;
                if(DebugLogSwitch) Debug.Log("列表开始初始化" + go.gameObject.name);
                // The list is built only once a collider named S1 is met. HRPlaneGrowth is added
                // to the scroll view's object before InitItem looks for it there.
                if(go.gameObject.name=="S1")
                {
                    mS1  = go.gameObject;
                    if(mUI.GetComponentInChildren<UIScrollView>()!=null)
                    {
                        mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
                        mGameObjectViews = mUIScrollView.gameObject ;
                        move = mUIScrollView.gameObject.AddComponent<HRPlaneGrowth>();
                        InitItem();
                    }
                }
            }
        }
    }

    // 注册消息
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMysteryGrowthInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnNetworkErrorGrowthInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnReceiveGrowthBuy");
    }

    // 神秘商店成长基金
    private void ReturnMysteryGrowthInit(Notification ev)
    {
        // Marks the message as answered and hides the overlay whatever the result. Only a Result
        // of 0 updates the purchase state.
        SetMsgOverFlag(true);
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            mWhetherNotToBuy = HRLogicMysteryShop.GetInstance().GetIsGrowth();
        }
    }

    //神秘商店网络超时
    private void ReturnNetworkErrorGrowthInit(Notification ev)
    {
        // Re-caches child references from this scene's own object and reapplies the main UI bar
        // states before the list is rebuilt.
        InitXmlData(gameObject);

        mWhetherNotToBuy = HRLogicMysteryShop.GetInstance().GetIsGrowth();

        HRSceneManager.GetInstance().ShowWaitingScene(false);

        //初始化滚动
        if(mUI.GetComponentInChildren<UIScrollView>()!=null)
        {
            // Unlike OnInitSceneData, no HRPlaneGrowth is added here. InitItem adds one itself if
            // the scroll view's object lacks it.
            mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
            mGameObjectViews = mUIScrollView.gameObject ;
            InitItem();
        }
    }

    // 是否购买
    private void ReturnReceiveGrowthBuy(Notification ev)
    {
        // On Result 0 the button gets the same disabled state InitXmlData applies for purchase
        // state 2, and the gold cost is hidden. Other results leave the panel unchanged.
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            if(mBtnBuyJaltenor!=null)
            {
                mBtnBuyJaltenor.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                mBtnBuyJaltenor.label.text = PLocalization.Localize("UIMySteryShopLabel1GoldTag");
                SetBuyLabelGradient();
            }

            if(mBuyGold!=null)
            {
                mBuyGold.SetActive(false);
            }


        }
    }

    // scene数据初始化
    private void InitXmlData(GameObject ui)
    {
        // Scans every descendant, inactive ones included, and keeps references by exact name. When
        // names repeat, the last match in traversal order wins.
        Transform[] mRoleInfo = ui.GetComponentsInChildren<Transform>(true);
        foreach (Transform go in mRoleInfo)
        {
            if (go.gameObject.name == "PanelMove")
            {
                continue;
            }
            else if(go.gameObject.name == "Items")
            {
                mItems = go.gameObject;
            }
            else if(go.gameObject.name == "BtnBuy")
            {
                mBtnBuy =  go.gameObject;
                mBtnBuyJaltenor = mBtnBuy.GetComponent<JALTENORImageButton>();
            }
            else if(go.gameObject.name == "BuyGold")
            {
                mBuyGold = go.gameObject;
            }
            else if(go.gameObject.name == "BuyGoldNums")
            {
                mBuyGoldNums = go.gameObject.GetComponent<UILabel>();
            }
            else if(go.gameObject.name=="S1")
            {
                mS1  = go.gameObject;
            }
        }

        if(mBuyGoldNums!=null)
        {
            // The cost shown is the same 1000 that DealClickUIButton checks the role's gold
            // against before sending a buy request.
            mBuyGoldNums.text = "1000";
        }

        // State 2 hides the cost and disables the button, matching what ReturnReceiveGrowthBuy
        // does after a successful purchase.
        if(mWhetherNotToBuy == 2)
        {
            mBuyGold.SetActive(false);
            if(mBtnBuyJaltenor!=null)
            {
                mBtnBuyJaltenor.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                mBtnBuyJaltenor.label.text = PLocalization.Localize("UIMySteryShopLabel1GoldTag");
                SetBuyLabelGradient();
            }
        }

        // Sets up the shared main UI for this panel. Chat, mail and the bottom bar are hidden, the
        // black sprite is shown, and the left and right bottom buttons call ClickBtnLeftState and
        // ClickBtnRightState.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState();
        HRLogicMainUI.GetInstance().SetTopLineState(false);
        HRLogicMainUI.GetInstance().SetTopTitleState();
        HRLogicMainUI.GetInstance().SetTopTitleState(string.Empty);
        HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ClickBtnLeftState);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ClickBtnRightState);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty);
        HRLogicMainUI.GetInstance().ShowPublicScene();
        HRLogicMainUI.GetInstance().SetTopButtonState(); 
    }

    // 初始化item数据
    private void InitItem()
    {
        mGrowthDataDic = HRLogicMysteryShop.GetInstance().GetGrowthDataDic();

        // HRPlaneGrowth is added only when the view lacks one. Otherwise move keeps whatever it
        // already refers to.
        HRPlaneGrowth hRPlaneGrowth =  mGameObjectViews.GetComponent<HRPlaneGrowth>();
        if( hRPlaneGrowth == null)
        {
            move = mGameObjectViews.AddComponent<HRPlaneGrowth>();
        }
        if(move!=null)
        {
            int mHanddleMaxValue = 0;
            // The same config list feeds HRPlaneGrowth and sets the row count, so its order is the
            // row order.
            List<PublicClass.GrowthData> mGrowDataList = HRXmlCumulative.GetInstance().GetGrowthDicData();
            move.InitData(mGrowDataList);

            int mIdValue =0;
            int mFirstIndex=0;
            int mFirstIndexInit= 0;
            // Chooses the starting row. mFirstIndex ends as the id of the last entry with status
            // 2; TryGetValue gives 0 for a missing id. mFirstIndexInit ends as the id of the first
            // other entry whose Level the role has reached, and stays 0 if there is none.
            for (int i = 0, max = mGrowDataList.Count; i < max; i++)
            {
                if(i < mGrowDataList.Count)
                {
                    mGrowthDataDic.TryGetValue(mGrowDataList[i].id,out mIdValue);
                    if(mIdValue==2)
                    {
                        mFirstIndex = mGrowDataList[i].id;
                    }
                    else if(HRLogicRole.GetInstance().GetMainRoleData().Level >= mGrowDataList[i].Level && mFirstIndexInit==0)
                    {
                        mFirstIndexInit = mGrowDataList[i].id;
                    }
                }
            }


            // Caps the start at 5. Example: ids 1 to 8, with status 2 on ids 1 to 7, give 7,
            // capped to 5. If id 8 is then the first reachable entry, 8 is not below 5, so the
            // list starts at 5.
            if(mFirstIndex > 5)
            {
                mFirstIndex = 5;
            }

            // An earlier reachable entry wins, moved back one when above 1. Example: status 2 on
            // id 6 (capped to 5) and first reachable id 3 give a start of 2. With no reachable
            // entry, mFirstIndexInit is 0 and the start becomes 0.
            if(mFirstIndexInit < mFirstIndex)
            {
                if(mFirstIndexInit > 1)
                {
                    mFirstIndexInit--;
                }

                mFirstIndex = mFirstIndexInit;
            }


            // An empty config list leaves the wrap content untouched. Otherwise it gets one row
            // per entry, no wrapping, the chosen start and HRPlaneGrowth's handlers, and then
            // Reset rebuilds it.
            mHanddleMaxValue = mGrowDataList.Count;
            if(mHanddleMaxValue > 0)
            {
                JALTENORWrapContent mUIWrapContent = mItems.GetComponent<JALTENORWrapContent>();
                mUIWrapContent.maxNum = mHanddleMaxValue;
                mUIWrapContent.wrapContent = false;

                int mFirstIndexClie = mFirstIndex;
                    
                mUIWrapContent.first = mFirstIndexClie;
                mUIWrapContent.updateItemCallback = move.OnInitMoveItemData;
                mUIWrapContent.clickCallback = move.OnClickPanelButton;
                mUIWrapContent.Reset(true,true);
            }
        }
    }

    private IEnumerator Test()
    {
        yield return new WaitForSeconds(1.0f);
    }

    // UI点击按钮处理
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (clickBtn.name.Equals("BtnTop-up"))
        {
            HRLogicGiftPack.GetInstance().SetRewardNum(4);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneVip), PANELTYPE.PanelBoxNoEffect, true);
        }
        else
        {
            if (clickBtn.name.Equals("BtnBuy"))
            {
                // The buy request goes out only when JudgeRoleGoldIfEnough(1000) passes. Its reply
                // arrives as ReturnReceiveGrowthBuy.
                if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(1000))
                {
                    HRLogicMysteryShop.GetInstance().SendReceiveGrowthBuy("ReturnReceiveGrowthBuy");
                }
            }

        }
    }

    // 删除 mItems 下S1Clone
    private void DestroyItem()
    {
        // With both references cached they go straight to DestoryTargeAllChildren. Otherwise
        // InitXmlData looks them up first, which also reapplies the main UI states.
        if (mItems!= null && mS1!=null)
        {
            PublicFunction.DestoryTargeAllChildren(mItems,mS1);
        }
        else
        {
            InitXmlData(gameObject);
            PublicFunction.DestoryTargeAllChildren(mItems,mS1);
        }
    }

    // 网络连接
    private void NetworkErrorConnect()
    {
        // The overlay shown here is hidden by ReturnNetworkErrorGrowthInit, which also rebuilds
        // the rows cleared before the request.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        DestroyItem();
        HRLogicMysteryShop.GetInstance().SendReceiveGrowthInit("ReturnNetworkErrorGrowthInit");
    }

    /// <summary>
    /// Turns off the gradient on every descendant named Label under the buy button. Both callers
    /// check mBtnBuyJaltenor for null first.
    /// </summary>
    private void SetBuyLabelGradient()
    {
        Transform[] mRoleInfo = mBtnBuyJaltenor.gameObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform go in mRoleInfo)
        {
            if(go.gameObject.name == "Label")
            {
                UILabel mLabel = go.gameObject.GetComponent<UILabel>();
                if(mLabel!=null)
                {
                    mLabel.applyGradient = false;
                }
            }
        }
    }

    // 左侧按钮事件
    private void ClickBtnLeftState(GameObject click)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward), PANELTYPE.PanelBoxNoEffect, true);
    }

    // 右侧按钮事件
    private void ClickBtnRightState(GameObject click)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true);
        // After switching to the home scene, posts ReturnRefreshHomeScene so observers of that
        // name can refresh.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }

}
