/*
 * Shows a scrollable list of activity entries sent by the server, and lets the player open the
 * matching activity screen, claim a gift or close the panel. OnInitMsgData registers observers,
 * shows the waiting overlay and sends the activity init request; ReturnSceneReward hides the
 * overlay and, on success, caches the activity id list. OnInitSceneData attaches click listeners,
 * sets up the shared main UI frame and calls InitData, which gives the list count and row
 * callbacks to the wrap content. Each row is named after its activity id, so
 * DealClickUIButtonRward can read that id back from the clicked button's parent and dispatch on
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// 领取界面
/// </summary>
public class HRSceneReward:GTScene {

    /// <summary>
    /// Set in OnInitSceneData to the collider object named "Item"; if several share that name, the
    /// last one found wins.
    /// </summary>
    protected GameObject mItem;                                                           // 条目

    /// <summary>
    /// Holder of the JALTENORWrapContent that InitData configures; found by local path in
    /// OnInitSceneData.
    /// </summary>
    protected GameObject mItems;                                                          // 条目列表

    protected int mNum;

    /// <summary>
    /// Passed to the main UI so its shared scroll bar follows this list.
    /// </summary>
    protected UIScrollView mUIScrollView;

    /// <summary>
    /// Activity ids in display order; row index i shows mOpenActivityList[i]. It stays empty until
    /// a successful ReturnSceneReward replaces it, and InitData sizes the list from its count.
    /// </summary>
    private List<int> mOpenActivityList = new List<int>();                        // 开服活动列表

    /// <summary>
    /// Reloaded every time a row is filled in InitItemDatasRward.
    /// </summary>
    protected List<int> mGeneralIDList = new List<int>();                         // 神将ID列表

    /// <summary>
    /// Overwritten once per god id in InitItemDatasRward, so after that loop it holds the data for
    /// the last id in mGeneralIDList.
    /// </summary>
    protected PublicClass.MilitaryGeneralData mGeneralDatass;                   // 神将数据
    #region 公共开始，更新，销毁

    protected override void OnStart() {
        base.OnStart();
    }
    /// <summary>
    /// onDestory.
    /// </summary>
    protected override void OnOnDestroy() {
        base.OnOnDestroy();
        //主动停止掉该Monobehavior上的所有协程
        StopAllCoroutines();
    }
    /// <summary>
    /// Update.
    /// </summary>
    protected override void OnUpdate() {
        base.OnUpdate();
    }
    /// <summary>
    /// LateUpdate.
    /// </summary>
    protected override void OnLateUpdate() {
        base.OnLateUpdate();
    }
    /// <summary>
    /// OnSecondUpdate.
    /// </summary>
    protected override void OnSecondUpdate() {
        base.OnSecondUpdate();
    }
    #endregion

    #region 鼠标控制
    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="click"></param>
    protected override void OnClickUIButton(GameObject click) {
        base.OnClickUIButton(click);

        // Uses the same handler that the wrap content's clickCallback uses, so fixed buttons and
        // list rows share one dispatch.
        DealClickUIButtonRward(click);
    }
    #endregion

    #region 界面刷新
    /// <summary>
    /// refresh.
    /// </summary>
    protected override void OnRefreshData() {
        base.OnRefreshData();
    }
    #endregion

    #region 初始化数据
    /// <summary>
    /// 初始化路径
    /// </summary>
    protected override void OnInitScenePath() {
        base.OnInitScenePath();
        // The child path "PanelRward/PanelList/Items" used in OnInitSceneData starts under this
        // prefab's root name.
        SetScenePath("UI/GiftPack/PanelRward.prefab");
    }

    /// <summary>
    /// 初始化发送协议
    /// </summary>
    protected override void OnInitMsgData() {
        base.OnInitMsgData();

        // The observers must be registered before the request goes out, or the reply posted under
        // "ReturnSceneReward" would find no listener.
        RegisterMessage();
        // Hidden again in ReturnSceneReward, whatever result comes back.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicMysteryShop.GetInstance().SendActivityInit("ReturnSceneReward");
    }
    /// <summary>
    /// 接到界面刷新数据
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnSceneReward(Notification ev) {
        ResultData result = (ResultData)ev.data;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // On a nonzero result the message flag is not set and mOpenActivityList keeps its previous
        // contents, which is empty on first open.
        if (result.Result == 0) {
            SetMsgOverFlag(true);
            mOpenActivityList = HRLogicMysteryShop.GetInstance().GetOpenActivityList(); //开服活动
        }
    }
    /// <summary>
    /// 初始化UI数据
    /// </summary>
    protected override void OnInitSceneData() {
        base.OnInitSceneData();
        if (mUI != null) {
            // Passing true also includes inactive children, so hidden buttons get a listener too;
            // each collider's onClick is replaced with ClickUIButton.
            BoxCollider[] btn = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider item in btn) {
                UIEventListener listerner = UIEventListener.Get(item.gameObject);
                listerner.onClick = ClickUIButton;
                if (item.gameObject.name == "Item") {
                    mItem = item.gameObject;
                }
            }

            mItems = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelRward/PanelList/Items").gameObject;
            mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
            // Sets up the shared frame: chat and mail panels hidden, bottom bar, black backdrop
            // and top line shown, the title set from a localized key, and the left and right
            // bottom buttons given sprites but no callbacks.
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);                                                    // 底下按钮
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIGiftPackBtn12"));                // 开服活动标题
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", null);                      // 左边按钮
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", null);                     // 右边按钮
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            HRLogicMainUI.GetInstance().ShowPublicScene();
        }
        // Called whether or not mUI was found; the row count it uses comes from whatever
        // mOpenActivityList holds at this point.
        InitData();
    }
    #endregion

    #region 发送数据监听
    /// <summary>
    /// 发送数据监听
    /// </summary>
    private void RegisterMessage() {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitOpenGift");                         //领取开服活动发送信息成功
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnOnClickOpenGift");                      //选择开服活动
        // The same name is passed to SendServerDraw in the BtnGet branch of
        // DealClickUIButtonRward.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGetOpenGift");                          //领取开服活动
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneReward");                          //刷新界面
    }

    private void ReturnOnClickOpenGift(Notification ev) {

    }
    #endregion

    #region 开服活动界面显示
    /// <summary>
    /// 开服活动和新手功能开启界面
    /// </summary>
    private void InitData() {
        // Asks for guide step 1079 with no target yet; if it will play, the overlay is shown
        // (second argument false) until ItemMoveFinishBackRward attaches the guide to row 0 and
        // hides the overlay again.
        bool isPlayNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1079, null, Vector2.zero, false, false);
        if (isPlayNoviceGuide == true) {
            HRSceneManager.GetInstance().ShowWaitingScene(true, false);
        }

        JALTENORWrapContent putiItemList = mItems.GetComponent<JALTENORWrapContent>();
        // With an empty list maxNum is 0 and no rows are filled.
        putiItemList.maxNum = mOpenActivityList.Count;                                                              //返回开服活动的数量
        putiItemList.first = 0;
        // The wrap content calls this callback with a row object and index each time a row needs
        // its data.
        putiItemList.updateItemCallback = InitItemDatasRward;
        putiItemList.clickCallback = DealClickUIButtonRward;
        putiItemList.moveEffectFinishCallback = ItemMoveFinishBackRward;
        putiItemList.Reset(true, true);
    }
    /// <summary>
    /// 设置开服活动条目
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    private void InitItemDatasRward(GameObject item, int index) {
        if (item == null) {
            return;
        }
        // The index is used directly, so it must stay below the count given as maxNum in InitData.
        // Example: with the list {7, 2, 11}, index 1 gives id 2, background UI_204, label
        // "text_activity_2" and row name "2".
        int id = mOpenActivityList[index];
        UISprite listSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel");    //背景图
        UISprite listLabel = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/BtnActiveName");    //名字
        // BtnSpritePanel is the clickable part of the row, which matches the branch of the same
        // name in DealClickUIButtonRward.
        listSprite.GetComponent<BoxCollider>().enabled = true;

        //赋值开服活动的背景图
        if (id == 7) {
            // Several ids share a background: 8, 11 and 13 use UI_203, and 9, 12 and 14 use
            // UI_202. An id missing from this chain leaves the row's sprite as it was before.
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_201");                              //开服活动背景
        } else if (id == 9) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_202");                              //新服活动背景
        } else if (id == 8) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_203");                              //开服七日整点活动
        } else if (id == 2) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_204");                              //神秘成长
        } else if (id == 1) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_205");                              //神秘礼包
        } else if (id == 5) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_206");                              //神将试炼
        } else if (id == 6) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_207");                              //福利活动
        } else if (id == 10) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_208");                              //寻宝
        } else if (id == 11) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_203");                              //天天充值
        } else if (id == 12) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_202");                              //天天消费
        } else if (id == 13) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_203");                              //充值返利
        } else if (id == 14) {
            HRSceneManager.GetInstance().SetUISpriteName(listSprite, "UI_202");                              //消费返利
        }

        // The label sprite name is built from the id, so every id shown needs a sprite named
        // text_activity_<id>.
        HRSceneManager.GetInstance().SetUISpriteName(listLabel, string.Format("text_activity_{0}", id.ToString()));

        // Resizes the label to the native size of its newly set sprite.
        listLabel.MakePixelPerfect();                                                                       //开服活动 id 如 text_activity_7
        // The click handler reads this name back through clickBtn.transform.parent.name to get the
        // activity id, because BtnSpritePanel is a direct child of the row.
        item.name = id.ToString();
        //根据ID查神将表数据
        mGeneralIDList = HRLogicShop.GetInstance().GetGodIDList;
        for (int i = 0; i < mGeneralIDList.Count; i++) {
            // Runs once for every god id on every row fill; only the last lookup is left in
            // mGeneralDatass.
            mGeneralDatass = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mGeneralIDList[i]);
        }
    }
    /// <summary>
    /// 移动新手引导
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    private void ItemMoveFinishBackRward(GameObject item, int index) {
        UISprite sprite = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel");
        // Only the first row gets the guide. It is targeted at that row's background, with the
        // collider's size as the highlight area.
        if (index == 0) {
            bool isPlayNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1079, sprite.transform, sprite.GetComponent<BoxCollider>().size, false, true);
            if (isPlayNoviceGuide == true) {
                // Clears the overlay that InitData showed while the guide was waiting for a
                // target.
                HRSceneManager.GetInstance().ShowWaitingScene(false);
                UIDragScrollView drag = sprite.GetComponent<BoxCollider>().GetComponent<UIDragScrollView>();
                if (drag != null) {
                    // Dragging the highlighted row then no longer scrolls the list.
                    drag.enabled = false;
                }
            }
        }
    }
    #endregion

    #region 按钮控制
    /// <summary>
    /// 点击按钮处理
    /// </summary>
    /// <param name="clickBtn"></param>
    private void DealClickUIButtonRward(GameObject clickBtn) {
        if (DebugLogSwitch) {
            Debug.Log("Click=" + clickBtn.name);
        }
        // Button names are matched exactly and are case sensitive.
        if (clickBtn.name.Equals("BtnClose"))               // 关闭
        {
            // Destroying the scene runs OnOnDestroy, which stops this object's coroutines.
            GTSceneManager.GetInstance().DestoryScene(this);
        } else if (clickBtn.name.Equals("BtnGet"))           // 领取
          {
            int giftID = 0;
            // If the parent's name is not a number, TryParse leaves giftID at 0.
            int.TryParse(clickBtn.transform.parent.name, out giftID);
            if (DebugLogSwitch) {
                Debug.Log("使用的物体ID = " + giftID + "物体名字叫" + giftID);
            }
            // The gift data is looked up before the bag check, so the lookup runs even when the
            // claim is then cancelled.
            PublicClass.GiftRankData data = HRLogicGiftPack.GetInstance().GetGiftOpenDataList()[giftID];
            // When the bag is full nothing is sent and no overlay is shown.
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData()) {
                return;
            }
            // The request carries the gift's Days value; the reply is posted as ReturnGetOpenGift,
            // and the overlay is shown right after sending.
            HRLogicGiftPack.GetInstance().SendServerDraw("ReturnGetOpenGift", data.Days);
            HRSceneManager.GetInstance().ShowWaitingScene(true);
        } else if (clickBtn.name.Equals("BtnSpritePanel"))         // 进入对应界面
          {
            int awardID = 0;
            // This is the id that InitItemDatasRward wrote into the row's name.
            int.TryParse(clickBtn.transform.parent.name, out awardID);
            if (DebugLogSwitch) {
                Debug.Log("使用的物体ID = " + awardID + "物体名字叫" + awardID);
            }
            if (awardID == 7)                                           //开服活动
            {
                // Most branches close the novice guide before opening their target scene.
                HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTopUpFeedback), PANELTYPE.PanelBoxNoEffect, true, null, true);
            } else if (awardID == 9)                                  // 新服活动
              {
                HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIntoers), PANELTYPE.PanelBoxNoEffect, true, null, true);
            } else if (awardID == 8)                                 // 开服七日整点活动
              {
                HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneCumulative), PANELTYPE.PanelBoxNoEffect, true, null, true);
            } else if (awardID == 2)                                //神秘成长
              {
                HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMysteryGrowth), PANELTYPE.PanelBoxNoEffect, true, null, true);
            } else if (awardID == 1)                                //神秘礼包
              {
                HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMysteryGiftBag), PANELTYPE.PanelBoxNoEffect, true, null, true);
            } else if (awardID == 5)               // 信奉
              {
                HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();                                                                                 //新手引导
                // The guide is already closed when this check runs; below level 25 a warning is
                // shown and nothing opens, so level 25 is the first level that gets through.
                if (HRLogicRole.GetInstance().GetMainRoleData().Level < 25) {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIDailyTasksLable24"));
                    return;
                }
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneGodWill), PANELTYPE.PanelBoxNoEffect, true, null, true);
            } else if (awardID == 6)                   // 福利活动
              {
                HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneWelfareActivities), PANELTYPE.PanelBoxNoEffect, true, null, true);
            } else if (awardID == 10) {
                // Here the guide is closed only when the scene actually opens; for example level
                // 29 gets the warning and keeps the guide.
                if (HRLogicRole.GetInstance().GetMainRoleData().Level >= 30) {
                    HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
                    HRLogicMainUI.GetInstance().MainShowScene(typeof(HRScenUnchartenTreaure), PANELTYPE.PanelBoxNoEffect, true, null, true);
                } else {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate39"));
                }
            } else if (awardID == 11) {
                // Ids 11 to 14 open no scene here. Each sets activity type 1 to 4 and sends its
                // own init request with an empty callback name, and none of them closes the guide.
                HRLogicOperatingActivity.GetInstance().SetActivityType(1);
                HRLogicOperatingActivity.GetInstance().SendRepeatedDailyRechargeInit(string.Empty);
            } else if (awardID == 12) {
                HRLogicOperatingActivity.GetInstance().SetActivityType(2);
                HRLogicOperatingActivity.GetInstance().SendRepeatedDailyConsumptionInit(string.Empty);
            } else if (awardID == 13) {
                HRLogicOperatingActivity.GetInstance().SetActivityType(3);
                HRLogicOperatingActivity.GetInstance().SendReRechargeInit(string.Empty);
            } else if (awardID == 14) {
                HRLogicOperatingActivity.GetInstance().SetActivityType(4);
                HRLogicOperatingActivity.GetInstance().SendReConsumptionInit(string.Empty);
            }
        }
    }
    #endregion
}
