/*
 * Drives the bag screen for two kinds of goods: the type 1 list of ordinary goods and a second
 * list, chosen by HRLogicBag's bag type. OnInitSceneData finds widgets by name, sets up the shared
 * main UI frame (top tabs, bottom return buttons, bag count label) and then calls InitPropsList.
 * InitPropsList calls BuildHRPanelPropsBag, which recounts goods, reloads mListBagData through
 * InitData and resets the JALTENORWrapContent list; that list then calls InitItemData to fill each
 * row. Clicks from the frame and from the rows both go to DealClickUIButton. Using an item stores
 * its Id in mMainSellId before SendBagUseFunction runs, and the reply notification
 * "ReturnBagUseGoods" reads that same Id back to update or remove rows.
 */
using UnityEngine;
using System.Collections.Generic;
using PublicClass;
using ZalveFen;

//背包界面（无分页）
public class HRSceneBag : GTScene
{
    //场景中 组件
    private UILabel mLabelHave;                          //携带
    /// <summary>
    /// Footer text under the list, set per bag type in BuildHRPanelPropsBag.
    /// </summary>
    protected UILabel mLabelBottom;

    /// <summary>
    /// Count taken before the latest recount in InitBagCarryNumberData; for type 1 the gap between
    /// it and mWearNum sets how many rows get appended.
    /// </summary>
    protected int mOldNum;													//用于检查是否需要刷新
    protected GameObject mBtnSell;
    protected GameObject mPanelMove;
    protected GameObject mGameObjectItem;											//动态创建的Item
    protected GameObject mGameObjectItems;											//动态创建的Item的父物体
    protected GameObject mGameObjectViews;											//Item的父物体的父物体

    /// <summary>
    /// Found by name during init and hidden there straight away.
    /// </summary>
    protected UISprite mSpriteWearNum;											//可佩戴数
    /// <summary>
    /// Current count shown in the "have" label: non-empty type 1 entries, or type 2 entries whose
    /// WhereId is 0.
    /// </summary>
    public int mWearNum;
    /// <summary>
    /// Capacity from HRLogicBag, separate for goods and for the second bag type.
    /// </summary>
    protected int mWearMaxNum;
    /// <summary>
    /// First UIScrollView under the loaded UI, found while scanning for the "Item" node.
    /// </summary>
    protected UIScrollView mUIScrollView;											//父物体

    //屏幕控制
    protected UIPanel mPanelFirst;
    /// <summary>
    /// Clip offset saved once at init; InitPropsList writes it back so each rebuild starts scrolled
    /// to the top.
    /// </summary>
    protected Vector2 mMainVector2;

    //数据
    //背包集合
    protected List<PublicClass.BagData> mListBagData = new List<PublicClass.BagData>();

    /// <summary>
    /// Bag entry Id (not list index) of the item last chosen for use; SendBagUseFunction and
    /// ReturnBagUseGoods both key on it.
    /// </summary>
    protected int mMainSellId;

    /// <summary>
    /// Copied from HRLogicBag.GetBagType1 in InitData; InitItemData uses it to choose which list to
    /// read.
    /// </summary>
    protected int mBagType = 1;												//背包页码1为普通物品    2为宝物
    /// <summary>
    /// InitItemData reassigns the name, count, text and use-button references from each row it
    /// fills, so they point at the last filled row; the other labels are written only when
    /// non-null.
    /// </summary>
    protected UILabel mLabelName;
    protected UILabel mLabelType;
    protected UILabel mLabelDiamondsLv;
    protected UILabel mLabelTypeText;
    protected UILabel mLabelEquipment;												//官将装备
    protected UILabel mLabelLv;
    protected UILabel mLabelQuality;
    protected UILabel mLabelStar;
    protected UILabel mLabelText2;
    protected UILabel mLabelNum;
    protected UILabel mLabelText1;
    /// <summary>
    /// Use button of the row being filled; its visibility depends on GoodsType, Use and GoodsId.
    /// </summary>
    protected Transform mBtnUseing;												//使用按钮

    protected override void OnStart()
    {
        base.OnStart();

        if (DebugLogSwitch)
        {
        }
    }

    protected override void OnOnDestroy()
    {
        // Stops any coroutines started on this behaviour before the scene is torn down.
        base.OnOnDestroy();
        //释放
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

        // Frame buttons and list rows share DealClickUIButton, so one handler covers every button
        // name.
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();

        // Rebuilds with false, so the wrap list is reset without the full-rebuild flag.
        InitPropsList(false);
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();


        // Prefabs loaded for this scene; mUI in OnInitSceneData is searched for the widgets they
        // contain.
        AddScenePath("UI/MilitaryGeneral/PanelMilitaryGeneral1.prefab");
        AddScenePath("UI/MilitaryGeneral/PanelBg1.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // Each name registered here matches a method of this class with the same name.
        RegisterMessage();

        // Raised only after every observer has been added.
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 数据初始化
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // Setup runs only when the UI has loaded; otherwise no fields are bound and later calls
        // that read them would fail.
        if (mUI != null)
        {
            // Walks every descendant and binds fields by GameObject name; if two nodes share a
            // name, the one visited later wins.
            Transform[] arr = mUI.GetComponentsInChildren<Transform>();
            foreach (Transform t in arr)
            {
                if (t.gameObject.name == "Items")
                {
                    mGameObjectItems = t.gameObject;
                }
                else if (t.gameObject.name == "Item")
                {
                    // The scroll view and its GameObject are bound only when an "Item" node is
                    // met, so mGameObjectViews stays null if the prefab has no such node.
                    mGameObjectItem = t.transform.gameObject;
                    if (mUI.GetComponentInChildren<UIScrollView>() != null)
                    {
                        mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
                        mGameObjectViews = mUIScrollView.gameObject;
                    }
                }
                else if (t.gameObject.name == "SpriteWearNum")
                {
                    mSpriteWearNum = t.GetComponent<UISprite>();
                    mSpriteWearNum.enabled = false;
                }
                else if (t.gameObject.name == "PanelMove")
                {
                    mPanelMove = t.gameObject;
                }
                else if (t.gameObject.name == "BtnSell")
                {
                    mBtnSell = t.gameObject;
                }
                else if (t.gameObject.name == "LabelHave")//携带
                {
                    mLabelHave = t.GetComponent<UILabel>();
                }
                else if (t.gameObject.name == "LabelBottom")
                {
                    mLabelBottom = t.GetComponent<UILabel>();
                }
            }

            //屏幕控制
            mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();
            mMainVector2 = mPanelFirst.clipOffset;

            HRLogicEquipment.GetHRLogicEquipment().setRootNum(0);
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);

            //设置主界面样式
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(null);
            //设置大button

            List<LabButtonData> _ListBtnData = new List<LabButtonData>();

            // Four top tabs; the first is shown pressed and its callback does nothing, so tapping
            // it stays here.
            LabButtonData _Btn1Data = new LabButtonData();
            _Btn1Data.BtnName = PLocalization.Localize("UIBagMainTypeText1");
            _Btn1Data.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            _Btn1Data.ClickCallback = OnClickBtn1;
            _ListBtnData.Add(_Btn1Data);

            // The tab callbacks do not follow list order: the 2nd tab calls OnClickBtn2 (equipment
            // type 1), the 3rd calls OnClickBtn4 (type 3) and the 4th calls OnClickBtn3 (type 2).
            LabButtonData _Btn2Data = new LabButtonData();
            _Btn2Data.BtnName = PLocalization.Localize("UIIllustrationsSliderEquipment");
            _Btn2Data.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            _Btn2Data.ClickCallback = OnClickBtn2;
            _ListBtnData.Add(_Btn2Data);

            LabButtonData _Btn3Data = new LabButtonData();
            _Btn3Data.BtnName = PLocalization.Localize("UIIllustrationsSliderTreasure");
            _Btn3Data.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            _Btn3Data.ClickCallback = OnClickBtn4;
            _ListBtnData.Add(_Btn3Data);

            LabButtonData _Btn4Data = new LabButtonData();
            _Btn4Data.BtnName = PLocalization.Localize("UIEquipmentText2");
            _Btn4Data.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            _Btn4Data.ClickCallback = OnClickBtn3;
            _ListBtnData.Add(_Btn4Data);

            //清空携带数据
            List<BagData> _ListBagData = new List<BagData>();
            _ListBagData = HRLogicBag.GetHRLogicBag().GetListBagData(1, 1);
            for (int i = _ListBagData.Count - 1; i >= 0; i--)
            {
                if (_ListBagData[i].GoodsNum < 1)
                {
                    HRLogicBag.GetHRLogicBag().DestroyListBagData(_ListBagData[i]);
                    _ListBagData.Remove(_ListBagData[i]);
                }
            }
            mWearNum = _ListBagData.Count;
            mWearMaxNum = HRLogicBag.GetHRLogicBag().GetBagGoodsCapacityMaxNum();
            // Starting with old equal to current means the next count refresh sees no new goods
            // and appends no rows.
            mOldNum = mWearNum;

            InitBagCarryNumberData(null);

            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetTopButtonState(_ListBtnData);
            // Both bottom buttons share the same return-home behaviour through OnClickBtn5 and
            // OnClickBtn6.
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", OnClickBtn5);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", OnClickBtn6);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            HRLogicMainUI.GetInstance().ShowPublicScene();

            //初始化容器
            InitPropsList(true);
        }
    }
    private void OnClickBtn1(GameObject go)
    {
    }
    private void OnClickBtn2(GameObject go)
    {
        // Sets the equipment page the equipment scene opens on, then shows that scene as a box
        // panel.
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(1);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment),
                                                    PANELTYPE.PanelBoxNoEffect,
                                                    true);
    }
    private void OnClickBtn3(GameObject go)
    {
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(2);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment),
                                                    PANELTYPE.PanelBoxNoEffect,
                                                    true);
    }
    private void OnClickBtn4(GameObject go)
    {
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(3);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment),
                                                    PANELTYPE.PanelBoxNoEffect,
                                                    true);
    }
    private void OnClickBtn5(GameObject go)
    {
        // Closes any novice guide, switches to the home scene and posts a notification so home
        // refreshes itself.
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome),
                                                    PANELTYPE.PanelScene);

        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }
    private void OnClickBtn6(GameObject go)
    {
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome),
                                                    PANELTYPE.PanelScene);

        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }


    #region 每个场景的通知
    private void RegisterMessage()
    {
        // Notification names map to handler methods below; "ReturnBagUseGoods" is also the reply
        // name passed to SendBagUseGoods.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagDataInitBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "InitBagCarryNumberData");
        NotificationCenter.DefaultCenter().AddObserver(this, "SceneJumpToFamousGeneral");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagUseGoodsPush2");

        NotificationCenter.DefaultCenter().AddObserver(this, "GoToSceneHRSceneBagTreasureAdvanced");
        NotificationCenter.DefaultCenter().AddObserver(this, "GoToSceneHRSceneBagTreasureStrengthen");
        NotificationCenter.DefaultCenter().AddObserver(this, "RegisterDoInitPropsList");

        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitWarrior");

        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagUseGoods");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagUseGoodsPush");
    }

    //请求道具列表
    void RegisterDoInitPropsList(Notification ev)
    {

        // Full refresh on request, then hides the waiting overlay.
        InitPropsList(false);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    //跳转到宝物进阶
    void GoToSceneHRSceneBagTreasureAdvanced()
    {

        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagTreasureAdvanced),
                                                    PANELTYPE.PanelBoxNoEffect,
                                                    true);
    }
    //跳转到宝物强化
    void GoToSceneHRSceneBagTreasureStrengthen()
    {

        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagTreasureStrengthen),
                                                    PANELTYPE.PanelBoxNoEffect,
                                                    true);
    }

    //背包数据初始化返回
    void ReturnBagDataInitBack(Notification ev)
    {
    }
    //跳转到官将选择
    void SceneJumpToFamousGeneral(Notification ev)
    {
        // Shown only from DealClickUIButton's GoodsType 2 path, once the role level check passes.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFamousGeneral),
                                                    PANELTYPE.PanelBoxNoEffect,
                                                    true);
    }

    //携带数刷新
    void InitBagCarryNumberData(Notification ev)
    {
        // Snapshot taken before recounting, so the difference below is the number of entries added
        // since the last refresh.
        mOldNum = mWearNum;

        List<BagData> _ListBagData = new List<BagData>();

        // Type 1 counts every non-empty entry after purging empty ones from HRLogicBag; the other
        // type counts only entries with WhereId 0.
        if (HRLogicBag.GetHRLogicBag().GetBagType1() == 1)
        {
            _ListBagData = HRLogicBag.GetHRLogicBag().GetListBagData(1, 1);
            for (int i = _ListBagData.Count - 1; i >= 0; i--)
            {
                if (_ListBagData[i].GoodsNum < 1)
                {
                    HRLogicBag.GetHRLogicBag().DestroyListBagData(_ListBagData[i]);
                    _ListBagData.Remove(_ListBagData[i]);
                }
            }
            mWearNum = _ListBagData.Count;
            mWearMaxNum = HRLogicBag.GetHRLogicBag().GetBagGoodsCapacityMaxNum();
            // The localized text has a "{0}" slot that is replaced with "current/max", for example
            // "12/50".
            mLabelHave.text = PLocalization.Localize("UIBagMainLabelHave").Replace("{0}", (mWearNum + "/" + mWearMaxNum).ToLower());

        }
        else
        {
            // For the second list, empty entries are dropped from the local copy only, then
            // entries whose WhereId is 0 are counted; for example WhereId values 0, 5, 0 give a
            // count of 2.
            _ListBagData = HRLogicBag.GetHRLogicBag().GetListBagData2();
            for (int i = 0; i < _ListBagData.Count; i++)
            {
                if (_ListBagData[i].GoodsNum < 1)
                {
                    _ListBagData.Remove(_ListBagData[i]);
                }
            }
            int num = 0;
            for (int i = 0; i < _ListBagData.Count; i++)
            {
                if (_ListBagData[i].WhereId == 0)
                {
                    num++;
                }
            }
            mWearNum = num;
            mWearMaxNum = HRLogicBag.GetHRLogicBag().GetBagTreasureCapacityMaxNum();
            mLabelHave.text = PLocalization.Localize("UIBagMainLabelHave").Replace("{0}", mWearNum + "/" + mWearMaxNum);
        }
        if (mWearNum > mOldNum)
        {
        }

        // Only type 1 appends rows: if mOldNum was 10 and the count is now 12, two notifications
        // are posted, each adding one row; a drop in count posts none.
        if (HRLogicBag.GetHRLogicBag().GetBagType1() == 1)
        {
            //添加新物品
            for (int i = 0; i < mWearNum - mOldNum; i++)
            {
                if (DebugLogSwitch)
                {
                    Debug.Log("添加道具:");
                }
                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnBagUseGoodsPush");
            }
        }

        if (DebugLogSwitch)
        {
            Debug.Log("携带数刷新 携带数:" + mWearNum + "/" + mWearMaxNum);
        }
    }


    //初始化道具容器
    void InitPropsList(bool bol)
    {
        //移除滚动脚本，重新定位
        SpringPanel _SpringPanel = mGameObjectViews.GetComponent<SpringPanel>();
        if (_SpringPanel != null)
        {
            Object.Destroy(_SpringPanel);
        }

        // Restores the clip offset saved at init, putting the scroll back at its start.
        mPanelFirst.clipOffset = mMainVector2;

        UIPanel _Panel = mPanelMove.GetComponent<UIPanel>();
        // Places mPanelMove, which holds the "GoodDatas" template used by InitItemData, at a fixed
        // local position.
        _Panel.transform.localPosition = new Vector3(0, -65f, 0);

        BuildHRPanelPropsBag(bol);
    }

    /// <summary>
    /// The flag is true on the first build and on tab switches, false on data refreshes; it is
    /// handed to JALTENORWrapContent.Reset and decides whether mOldNum is reset.
    /// </summary>
    void BuildHRPanelPropsBag(bool bol)
    {
        int _TempNum;
        List<BagData> _ListBagData = new List<BagData>();

        if (HRLogicBag.GetHRLogicBag().GetBagType1() == 1)
        {
            // Type 1 is purged backwards here too, deleting empty entries from HRLogicBag before
            // counting.
            _ListBagData = HRLogicBag.GetHRLogicBag().GetListBagData(1, 1);
            for (int i = _ListBagData.Count - 1; i >= 0; i--)
            {
                if (DebugLogSwitch)
                {
                    Debug.Log("开始查找 id =" + _ListBagData[i].Id + "/goodsid =" + _ListBagData[i].GoodsId + "/name =" + _ListBagData[i].GoodsName + "/num =" + _ListBagData[i].GoodsNum);
                }
                if (_ListBagData[i].GoodsNum < 1)
                {
                    if (DebugLogSwitch)
                    {
                        Debug.Log("数量为0，开始清除 id =" + _ListBagData[i].Id + "/goodsid =" + _ListBagData[i].GoodsId + "/name =" + _ListBagData[i].GoodsName + "/num =" + _ListBagData[i].GoodsNum);
                    }
                    HRLogicBag.GetHRLogicBag().DestroyListBagData(_ListBagData[i]);

                    _ListBagData.Remove(_ListBagData[i]);
                }
            }
            // This count becomes both mWearNum and the wrap list's row count.
            _TempNum = _ListBagData.Count;
            if (DebugLogSwitch)
            {
                Debug.Log("开始创建 ，个数为 " + _TempNum);
            }

            mWearNum = _TempNum;
            mWearMaxNum = HRLogicBag.GetHRLogicBag().GetBagGoodsCapacityMaxNum();
            mLabelBottom.text = PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError21");
        }
        else
        {
            // The second list is filtered locally without destroying entries in HRLogicBag.
            _ListBagData = HRLogicBag.GetHRLogicBag().GetListBagData2();
            for (int i = 0; i < _ListBagData.Count; i++)
            {
                if (_ListBagData[i].GoodsNum < 1)
                {
                    _ListBagData.Remove(_ListBagData[i]);
                }
            }
            _TempNum = _ListBagData.Count;
            if (DebugLogSwitch)
            {
                Debug.Log("开始创建 ，个数为 " + _TempNum);
            }

            mWearNum = _TempNum;
            mWearMaxNum = HRLogicBag.GetHRLogicBag().GetBagTreasureCapacityMaxNum();
            mLabelBottom.text = PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError22");
        }
        if (bol == true)
        {
            mOldNum = mWearNum;
        }
        //携带数刷新
        InitBagCarryNumberData(null);

        //动态创建data数据
        InitData();

        //开始创建wrapcontent
        JALTENORWrapContent _JALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        // The wrap list creates up to maxNum rows starting at index 0, calls InitItemData to fill
        // each one and sends row clicks to DealClickUIButton.
        _JALTENORWrapContent.maxNum = _TempNum;
        _JALTENORWrapContent.first = 0;
        _JALTENORWrapContent.updateItemCallback = InitItemData;
        _JALTENORWrapContent.clickCallback = DealClickUIButton;
        _JALTENORWrapContent.Reset(bol, true);
        if (HRLogicBag.GetHRLogicBag().GetBagType1() == 2)
        {
            // The sell button is hidden for type 2 by shrinking it to near-zero scale;
            // DealClickUIButton also deactivates it on the tab switch.
            mBtnSell.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        }
        else
        {
            mBtnSell.transform.localScale = new Vector3(1f, 1f, 1f);
        }

    }

    //发送使用背包道具请求
    void SendBagUseFunction()
    {
        // Looks the entry up by its Id, not by its row index.
        BagData _Data = HRLogicBag.GetHRLogicBag().GetOneBagData(mMainSellId);

        if (_Data != null)
        {
            int _Num = _Data.GoodsNum;
            // Ids 20001/20002, 20003/20004 and 20005/20006 form pairs: the usable count is capped
            // at the partner's holding, for example 5 of 20001 with 3 of 20002 gives 3.
            if (_Data.GoodsId == 20001)
            {
                if (_Num >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20002))
                {
                    _Num = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20002);
                }
            }
            else if (_Data.GoodsId == 20002)
            {
                if (_Num >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20001))
                {
                    _Num = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20001);
                }
            }
            else if (_Data.GoodsId == 20003)
            {
                if (_Num >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20004))
                {
                    _Num = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20004);
                }
            }
            else if (_Data.GoodsId == 20004)
            {
                if (_Num >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20003))
                {
                    _Num = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20003);
                }
            }
            else if (_Data.GoodsId == 20005)
            {
                if (_Num >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20006))
                {
                    _Num = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20006);
                }
            }
            else if (_Data.GoodsId == 20006)
            {
                if (_Num >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20005))
                {
                    _Num = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20005);
                }
            }

            // More than one usable opens the quantity picker with the Id stored in HRLogicBag; a
            // count of 1 or 0 sends a single use request directly.
            if (_Num > 1)
            {
                //弹出选择使用
                HRLogicBag.GetHRLogicBag().SetMainUseId(mMainSellId);
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagUseGoods),
                                                            PANELTYPE.PanelBox,
                                                            false);
            }
            else
            {
                //显示等待界面
                HRSceneManager.GetInstance().ShowWaitingScene(true);

                // The reply name matches the observer registered in RegisterMessage, so the answer
                // comes back to ReturnBagUseGoods.
                HRLogicBag.GetHRLogicBag().SendBagUseGoods(mMainSellId, "ReturnBagUseGoods");
            }
        }
        else
        {
            Debug.LogError("该道具id不存在：" + mMainSellId);
        }
    }

    void ReturnBagUseGoodsPush()
    {
        JALTENORWrapContent _JALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        // Adds one row to the wrap list; posted once per new entry from InitBagCarryNumberData.
        _JALTENORWrapContent.AppentItem(1);
    }


    //使用道具返回
    void ReturnBagUseGoods(Notification ev)
    {

        JALTENORWrapContent _JALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();

        // When the used entry has run out, the carried count drops by one before the label is
        // recounted below.
        if (HRLogicBag.GetHRLogicBag().GetOneBagData(mMainSellId).GoodsNum <= 0)
        {
            mWearNum--;
        }

        int _IntId = HRLogicBag.GetHRLogicBag().GetOneBagData(mMainSellId).GoodsId;

        // For a paired item, the partner entry in mListBagData is found and passed to
        // InitItemData0, which removes its row if its count has fallen below 1; for example using
        // 20003 checks the 20004 entry.
        if (_IntId == 20001)
        {
            for (int i = 0; i < mListBagData.Count; i++)
            {
                if (mListBagData[i].GoodsId == 20002)
                {
                    if (DebugLogSwitch)
                    {
                        Debug.Log("mListBagData[i].Id= " + mListBagData[i].Id);
                    }
                    InitItemData0(mListBagData[i].Id);
                    break;
                }
            }
        }
        if (_IntId == 20002)
        {
            for (int i = 0; i < mListBagData.Count; i++)
            {
                if (mListBagData[i].GoodsId == 20001)
                {
                    if (DebugLogSwitch)
                    {
                        Debug.Log("mListBagData[i].Id= " + mListBagData[i].Id);
                    }

                    InitItemData0(mListBagData[i].Id);
                    break;
                }
            }
        }
        if (_IntId == 20003)
        {

            for (int i = 0; i < mListBagData.Count; i++)
            {
                if (mListBagData[i].GoodsId == 20004)
                {
                    if (DebugLogSwitch)
                    {
                        Debug.Log("mListBagData[i].Id= " + mListBagData[i].Id);
                    }
                    InitItemData0(mListBagData[i].Id);
                    break;
                }
            }
        }
        if (_IntId == 20004)
        {
            for (int i = 0; i < mListBagData.Count; i++)
            {
                if (mListBagData[i].GoodsId == 20003)
                {
                    if (DebugLogSwitch)
                        Debug.Log("mListBagData[i].Id= " + mListBagData[i].Id);

                    InitItemData0(mListBagData[i].Id);
                    break;
                }
            }
        }
        if (_IntId == 20005)
        {

            for (int i = 0; i < mListBagData.Count; i++)
            {
                if (mListBagData[i].GoodsId == 20006)
                {
                    if (DebugLogSwitch)
                    {
                        Debug.Log("mListBagData[i].Id= " + mListBagData[i].Id);
                    }
                    InitItemData0(mListBagData[i].Id);
                    break;
                }
            }
        }
        if (_IntId == 20006)
        {
            for (int i = 0; i < mListBagData.Count; i++)
            {
                if (mListBagData[i].GoodsId == 20005)
                {
                    if (DebugLogSwitch)
                    {
                        Debug.Log("mListBagData[i].Id= " + mListBagData[i].Id);
                    }
                    InitItemData0(mListBagData[i].Id);
                    break;
                }
            }
        }
        // Reloads mListBagData from HRLogicBag so the search below sees counts after the use.
        InitData(false);
        if (DebugLogSwitch)
        {
            Debug.Log("物品使用返回成功 mMainSellId = " + mMainSellId);
        }

        // Finds the used entry by Id and lets InitItemData0 remove its row if it is now empty.
        for (int i = 0; i < mListBagData.Count; i++)
        {
            if (DebugLogSwitch)
            {
                Debug.LogError("查找中 = " + mListBagData[i].Id);
            }
            //移除后改变数量
            if (mListBagData[i].Id == mMainSellId)
            {
                if (DebugLogSwitch)
                {
                    Debug.Log("mListBagData[i].Id= " + mListBagData[i].Id);
                }
                InitItemData0(mListBagData[i].Id);
                break;
            }
        }

        // Posted with a null sender, so the label is recounted through the notification path.
        NotificationCenter.DefaultCenter().PostNotification(null, "InitBagCarryNumberData");
        // Redraws the visible rows so the updated counts show, then hides the overlay raised by
        // SendBagUseFunction.
        _JALTENORWrapContent.RefreshList();
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    /// <summary>
    /// 对应每条Item里数据的初始化
    /// </summary> 
    ///一部分在初始化容器数据里  一部分在刷新数据里
    ///初始化数据里  走一遍
    /// 使用按钮显示
    /// 
    /// 刷新数据里  每次创建走一遍
    /// 数量判断
    ///是否使用判断
    ///筛选条件判断
    public void InitData()
    {
        // Re-adds the observers every time, including on each rebuild through
        // BuildHRPanelPropsBag.
        RegisterMessage();

        InitData(false);
    }
    public void InitData(bool bol)
    {
        //物品按钮开关
        mBagType = HRLogicBag.GetHRLogicBag().GetBagType1();
        mListBagData.Clear();
        if (mBagType == 1)
        {
            mListBagData = HRLogicBag.GetHRLogicBag().GetListBagData(1, 1);
        }
        else
        {
            mListBagData = HRLogicBag.GetHRLogicBag().GetListBagData2();
        }
    }

    /// <summary> 
    /// 设置BAg每条Item里数据的数据
    /// </summary>
    /// <param name="tran">Item的数据列表子物体</param>
    /// <param name="obj">Item列表</param>
    private GameObject SetItemsData(Transform tran, GameObject obj)
    {
        // Finds a child of obj with the template's name, cloning the template there if none
        // exists, and returns that child.
        GameObject _mSkillObject = null;

        Transform _Tran = obj.transform;
        for (int i = 0; i < _Tran.childCount; i++)
        {
            GameObject _temGameObject = _Tran.GetChild(i).gameObject;

            // If several children share the name, the last one in child order is used.
            if (_temGameObject.name == tran.name)
            {
                _mSkillObject = _temGameObject;
            }
        }
        //判断如果没有加载过就加载
        if (_mSkillObject == null)
        {
            // The clone copies the row's rotation and scale, is placed at Vector3.one locally and
            // takes the template's name so the next call finds it instead of cloning again.
            _mSkillObject = Instantiate(tran.gameObject) as GameObject;
            _mSkillObject.transform.parent = obj.transform;
            _mSkillObject.transform.localEulerAngles = obj.transform.localEulerAngles;
            _mSkillObject.transform.localScale = obj.transform.localScale;
            _mSkillObject.transform.localPosition = Vector3.one;
            _mSkillObject.SetActive(true);
            _mSkillObject.name = tran.name;


            //注册点击事件
            BoxCollider[] _BoxCollidersList = _mSkillObject.transform.parent.gameObject.GetComponentsInChildren<BoxCollider>();
            if (_BoxCollidersList != null && _BoxCollidersList.Length > 0)
            {
                for (int j = 0; j < _BoxCollidersList.Length; j++)
                {
                    UIEventListener.Get(_BoxCollidersList[j].gameObject).onClick = DealClickUIButton;
                }
            }
        }
        return _mSkillObject;
    }


    /// <summary>
    /// 原型复制的方法，但是需要声明暂时保存数据的对象
    /// 首先调用  建立对象框架
    /// </summary>
    /// <param name="item">原型复制对象</param>
    /// <param name="index">当前下标</param>
    void InitItemData(GameObject item, int index)
    {
        // Called by JALTENORWrapContent for each visible row index; the list is reloaded on every
        // call so rows reflect current HRLogicBag data.
        if (item == null)
        {
            Debug.Log("item为空 ");
            return;
        }
        //数量过了  不设置数据
        if (mBagType == 1)
        {
            mListBagData = HRLogicBag.GetHRLogicBag().GetListBagData(1, 1);
        }
        else
        {
            mListBagData = HRLogicBag.GetHRLogicBag().GetListBagData2();
        }

        // An index past the end of the list means the row has no data, so the wrap list removes it
        // and nothing is filled.
        if (mListBagData.Count <= index)
        {
            JALTENORWrapContent _JALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();

            _JALTENORWrapContent.RemoveItem(index);
            return;
        }


        BagData data = mListBagData[index];
        // ShowId records which row shows this entry; InitItemData0 later uses it to remove the
        // matching row.
        mListBagData[index].ShowId = index;
        HRLogicBag.GetHRLogicBag().SetOneBagData(index, data.Id);

        if (item == null)
        {
            Debug.Log("item为空 ");
            return;
        }
        //数量为0 移除该容器
        if (data.GoodsNum < 1)
        {
            mListBagData.Remove(data);
            HRLogicBag.GetHRLogicBag().DestroyListBagData(data);
            InitData(false);
            JALTENORWrapContent _JALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();

            _JALTENORWrapContent.RemoveItem(data.ShowId);
            if (DebugLogSwitch)
            {
                Debug.Log("使用成功，目标移除 ");
            }
        }

        //获取对应的UI信息
        UISprite go = null;
        UISprite GoodsCase = null;

        if (DebugLogSwitch)
        {
            Debug.Log("mLoginBag == " + data.GoodsId);
        }
        // The row is named with the entry Id; DealClickUIButton parses this name from a button's
        // grandparent (button, GoodDatas, row) to find the entry again.
        item.name = data.Id.ToString();

        // Template child under mPanelMove, cloned into the row by SetItemsData when the row lacks
        // one.
        Transform _panelGameObjectData = PublicFunction.GetComponentByLocalPath<Transform>(mPanelMove.gameObject, "GoodDatas");
        _panelGameObjectData = SetItemsData(_panelGameObjectData, item).transform;
        _panelGameObjectData.transform.localScale = new Vector3(1f, 1f, 1f);

        // Widget lookups are relative to the row, so each fill rebinds these fields to the current
        // row's widgets.
        mLabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "GoodDatas/LabelNum");
        mLabelText1 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "GoodDatas/LabelText1");
        mBtnUseing = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "GoodDatas/BtnUseing");
        mLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "GoodDatas/LabelName");
        go = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "GoodDatas/BtnSpriteGoods");
        GoodsCase = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "GoodDatas/SpriteGoodsCase");
        //背景颜色以及物品星数
        int _ImageID = HRLogicTips.GetInstance().GetPropsImageIDForID(data.GoodsId, MakeAssetType.PropIcon);
        // The star count is raised to at least 1 before it sets icon frame and name colour; 0
        // becomes 1 and 3 stays 3.
        int _GoodsStar = data.GoodsStar;
        if (_GoodsStar <= 1)
        {
            _GoodsStar = 1;
        }

        HRSceneManager.GetInstance().SetPublicIconImage(data.GoodsId, go, _ImageID, GoodsCase, _GoodsStar, true);

        go.transform.localScale = new Vector3(1f, 1f, 1f);
        GoodsCase.transform.localScale = new Vector3(1f, 1f, 1f);

        //名字
        if (mLabelName != null)
        {
            mLabelName.text = data.GoodsName;
            HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, _GoodsStar);
        }

        //是否使用按钮显示
        mBtnUseing.gameObject.SetActive(true);

        // GoodsType 1 shows the button only when Use is 0 or less, type 2 always shows it, and
        // types 3 and 4 hide it.
        if (data.GoodsType == 1)
        {
            if (data.Use > 0)
            {
                mBtnUseing.gameObject.SetActive(false);
            }
            else
            {
                mBtnUseing.transform.localScale = new Vector3(1f, 1f, 1f);
                mBtnUseing.gameObject.SetActive(true);
            }
        }
        else if (data.GoodsType == 2)
        {
            mBtnUseing.transform.localScale = new Vector3(1f, 1f, 1f);
            mBtnUseing.gameObject.SetActive(true);
        }
        else if (data.GoodsType == 3)
        {
            mBtnUseing.gameObject.SetActive(false);
        }
        else if (data.GoodsType == 4)
        {
            mBtnUseing.gameObject.SetActive(false);
        }
        //特殊的道具使用按钮显示
        if (data.GoodsId == 20012)
        {
            mBtnUseing.transform.localScale = new Vector3(1f, 1f, 1f);
            mBtnUseing.gameObject.SetActive(true);
        }

        //类型判断--------------------装备部分非道具

        if (mLabelEquipment != null)
        {
            // A non-zero WhereId is looked up as a military general and its name fills the "{0}"
            // slot in the equipped-on text.
            if (data.WhereId != 0)
            {
                //获取该武将数据
                MilitaryGeneralData _MilitaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(data.WhereId);
                mLabelEquipment.text = PLocalization.Localize("UIEquipmentEquipmentIconSignType4").Replace("{0}", _MilitaryGeneralData.Name);
            }
            else
            {
                mLabelEquipment.text = string.Empty;
            }
        }

        //等级
        if (mLabelLv != null)
        {
            // The "[b]" prefix is NGUI markup for bold text.
            mLabelLv.text = string.Format("[b]Lv.{0}", data.GoodsLv.ToString());
        }
        //宝石等级
        if (mLabelDiamondsLv != null)
        {
            mLabelDiamondsLv.text = string.Format("[b]+{0}", data.DiamondsLv.ToString());

        }
        //品质
        if (mLabelQuality != null)
        {
            mLabelQuality.text = data.GoodsQuality.ToString();
        }
        //星数
        if (mLabelStar != null)
        {
            mLabelStar.text = data.GoodsStar.ToString();

        }
        //道具类型需要   数据操作和界面更新注意保持同步
        if (mLabelText1 != null)
        {
            mLabelText1.text = data.GoodsText.ToString();
        }
        if (mLabelText2 != null)
        {
            mLabelText2.text = data.GoodsText.ToString();
        }

        //数量显示
        if (mLabelNum != null)
        {
            // The localized count text gets the goods count in its "{0}" slot.
            mLabelNum.text = PLocalization.Localize("UIPropsLabelTextType5").Replace("{0}", data.GoodsNum.ToString());
        }
        if (data.GoodsNum < 1)
        {
            if (DebugLogSwitch)
            {
                Debug.Log("使用成功，目标移除 ");
            }
        }
    }


    /// <summary>
    /// The argument is a bag entry Id, the same key as mMainSellId, not a row index.
    /// </summary>
    void InitItemData0(int index)
    {
        BagData data = null;
        // Only an entry whose count is below 1 changes anything; a non-empty entry is left as it
        // is.
        data = HRLogicBag.GetHRLogicBag().GetOneBagData(index);

        //数量为0 移除该容器
        if (data.GoodsNum < 1)
        {
            mListBagData.Remove(data);
            HRLogicBag.GetHRLogicBag().DestroyListBagData(data);
            InitData(false);
            JALTENORWrapContent _JALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();

            // Uses the ShowId recorded the last time InitItemData filled this entry to remove the
            // matching row.
            _JALTENORWrapContent.RemoveItem(data.ShowId);
            if (DebugLogSwitch)
            {
                Debug.Log("使用成功，目标移除 ");
            }
        }
    }
    /// <summary>
    /// 处理按钮方法
    /// </summary>
    /// <param name="clickBtn">被点击的按钮</param>
    void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        // The tab buttons set the bag type in HRLogicBag and rebuild with true; the sell button is
        // shown only for type 1.
        if (clickBtn.name.Equals("BtnTagSwitch1"))
        {
            HRLogicBag.GetHRLogicBag().SetBagType1(1);
            InitPropsList(true);
            mBtnSell.SetActive(true);
        }
        else if (clickBtn.name.Equals("BtnTagSwitch2"))
        {
            HRLogicBag.GetHRLogicBag().SetBagType1(2);
            InitPropsList(true);
            mBtnSell.SetActive(false);
        }
        else if (clickBtn.name.Equals("BtnSell"))
        {
            // The sell scene opens with the equipment type flag set to false.
            HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType(false);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagSell),
                                                        PANELTYPE.PanelBoxNoEffect,
                                                        true);
        }
        else if (clickBtn.name.Equals("BtnBig"))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "ShowSceneToHRSceneBagExtended");
        }
        //1.使用  2.出售  共有属性 筛选属性
        if (clickBtn.gameObject.name == "BtnUseing")
        {
            int _index = 0;
            // The row's name holds the entry Id (set in InitItemData); if parsing fails, the Id
            // stays 0.
            int.TryParse(clickBtn.transform.parent.parent.name, out _index);

            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + _index + "物体名字叫" + _index);
            }

            //获取物体
            BagData _BagData = HRLogicBag.GetHRLogicBag().GetOneBagData(_index);
            // GoodsType 2 goes to the general selection scene only when the role level is at least
            // 18; below that, a warning text is shown instead.
            if (_BagData.GoodsType == 2)
            {
                if (DebugLogSwitch)
                {
                    Debug.Log("跳转到礼物界面 ");
                }
                if (HRLogicRole.GetInstance().GetMainRoleData().Level >= 18)
                {
                    NotificationCenter.DefaultCenter().PostNotification(null, "SceneJumpToFamousGeneral");
                }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickImmortals"));
                }
            }
            else
            {

                // Stored before any branch so SendBagUseFunction and the later reply work on this
                // entry.
                mMainSellId = _BagData.Id;
                // The listed goods are used only when JudgeBagIfFullByData returns false; the
                // final else sends any other goods without that check.
                if (_BagData.GoodsId == 20001 || _BagData.GoodsId == 20002 || _BagData.GoodsId == 20003 || _BagData.GoodsId == 20004 || _BagData.GoodsId == 20005 || _BagData.GoodsId == 20006)

                {

                    if (HRSceneManager.GetInstance().JudgeBagIfFullByData() == false)
                    {
                        SendBagUseFunction();
                    }
                }
                else if (_BagData.GoodsId == 20019)                     //智慧
                {

                    if (HRSceneManager.GetInstance().JudgeBagIfFullByData() == false)
                    {
                        SendBagUseFunction();
                    }
                }
                else if (_BagData.GoodsId == 20022)                     //精力药剂
                {

                    if (HRSceneManager.GetInstance().JudgeBagIfFullByData() == false)
                    {
                        SendBagUseFunction();
                    }
                }
                else if (_BagData.GoodsId == 20020 || _BagData.GoodsId == 20056)             //勇气
                {

                    if (HRSceneManager.GetInstance().JudgeBagIfFullByData() == false)
                    {
                        SendBagUseFunction();
                    }
                }
                else if (_BagData.GoodsId == 20030 || _BagData.GoodsId == 20031 || _BagData.GoodsId == 20032
                         || _BagData.GoodsId == 20033 || _BagData.GoodsId == 20034 || _BagData.GoodsId == 20035
                         || _BagData.GoodsId == 20036 || _BagData.GoodsId == 20037 || _BagData.GoodsId == 20038
                         || _BagData.GoodsId == 20039 || _BagData.GoodsId == 20040 || _BagData.GoodsId == 20023)  //礼物以及赠送体力
                {

                    if ((HRSceneManager.GetInstance().JudgeBagIfFullByData() == false))
                    {
                        SendBagUseFunction();
                    }
                }
                else if (_BagData.GoodsId == 20032 || _BagData.GoodsId == 20033 || _BagData.GoodsId == 20034
                           || _BagData.GoodsId == 20035 || _BagData.GoodsId == 20036 || _BagData.GoodsId == 20037 || _BagData.GoodsId == 20038
                               || _BagData.GoodsId == 20039 || _BagData.GoodsId == 20040)
                {

                    if ((HRSceneManager.GetInstance().JudgeBagIfFullByData() == false))
                    {
                        SendBagUseFunction();
                    }
                }
                else if (_BagData.GoodsId == 20036 || _BagData.GoodsId == 20037 || _BagData.GoodsId == 20038
                               || _BagData.GoodsId == 20039 || _BagData.GoodsId == 20040)         //美酒使用功能， 暂时无意义
                {

                    if ((HRSceneManager.GetInstance().JudgeBagIfFullByData() == false))
                    {
                        SendBagUseFunction();
                    }
                }
                else if (_BagData.GoodsId == 20012)                            // 使用竹简
                {
                    // Recruits through the shop; the reply comes back as "ReturnRecruitWarrior".
                    HRLogicShop.GetInstance().ShopRecruit(1,
                                                          "ReturnRecruitWarrior");
                }
                else                                                     //其他
                {

                    SendBagUseFunction();
                }
            }

        }
        else if (clickBtn.gameObject.name == "BtnSpriteGoods")
        {
            int _index = 0;
            // Same row-name parsing as the use button; the tips panel shows the goods id and
            // current count.
            int.TryParse(clickBtn.transform.parent.parent.name, out _index);

            //获取物体
            BagData _BagData = HRLogicBag.GetHRLogicBag().GetOneBagData(_index);
            HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Backpack,
                                               _BagData.GoodsId,
                                               _BagData.GoodsNum);
        }
        else if (clickBtn.gameObject.name == "BtnBottom")
        {
            HRLogicShop.GetInstance().OpenShopProps();
        }
    }

    void ReturnRecruitWarrior(Notification ev)
    {
        // Only a non-null result with Result 0 goes on to show the effect and the follow-up
        // scenes.
        ResultData _ResultData = (ResultData)ev.data;
        if (_ResultData != null)
        {
            if (_ResultData.Result == 0)
            {
                HRLogicCombat.GetInstance().ShowGetEffect(2, "GetShowScene1");

                //初始化显示界面
                List<System.Type> _ListSceneTypes = new List<System.Type>();
                List<PANELTYPE> _ListPanelTypes = new List<PANELTYPE>();

                // Both scenes are shown in one call; HRSceneMerchants is added second, so it is at
                // index 1 of the returned list.
                _ListSceneTypes.Add(typeof(HRSceneGetEffect));
                _ListPanelTypes.Add(PANELTYPE.PanelBoxNoEffect);
                _ListSceneTypes.Add(typeof(HRSceneMerchants));
                _ListPanelTypes.Add(PANELTYPE.PanelBoxNoEffect);



                if (_ListSceneTypes.Count < 2)
                {
                    return;
                }

                List<GTScene> _ListGTScene = GTSceneManager.GetInstance().ShowScene(_ListSceneTypes,
                                                                                _ListPanelTypes);
                GTScene _GTScene = _ListGTScene[1];

                if (_GTScene == null)
                {
                    return;
                }
                HRSceneMerchants myScene = _GTScene.GetComponent<HRSceneMerchants>();
                // Sets how the merchants scene opens before it shows its content.
                myScene.IsOnce = true;
                myScene.ReuitrType = 2;
                myScene.mBagtype = 1;

                JALTENORWrapContent _JALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
                // Refreshes the rows and the count after the recruit.
                _JALTENORWrapContent.RefreshList();
                InitBagCarryNumberData(null);
            }
        }
    }

    void ReturnBagUseGoodsPush2()
    {
        // Redraws the visible rows without changing the row count.
        JALTENORWrapContent _JALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        _JALTENORWrapContent.RefreshList();
    }
}
    #endregion
