/*
 * Runs an inventory panel that shows one of three categories in a recycled scrolling list. The
 * category is the equipment type number held by HRLogicEquipment: 1, 2 or 3. After the panel
 * loads, OnInitSceneData finds named child objects, sets up the shared main UI and four top tabs,
 * and then calls InitPropsList. InitPropsList resets the scroll state and reloads the category's
 * data through InitData. It then refreshes the carry-count label and gives the JALTENORWrapContent
 * a row count and two callbacks. The wrap fills each row by index from mListEquipmentData or
 * mListBagData through InitItemData. It also sends clicks to DealClickUIButton, which works out
 * the row index from parent object names. Before opening a detail scene, the click handler saves
 * the scroll position in HRLogicEquipment, and the next InitPropsList restores it.
 */
using UnityEngine;

using System.Collections.Generic;
public class HRSceneEquipment : GTScene
{
    protected override void    OnStart() {
    	base.OnStart();
    	
        if (DebugLogSwitch)
        {
        }
    }

	protected override void OnOnDestroy ()
	{
		base.OnOnDestroy ();
		// Stops every coroutine started on this component, so none keeps running against a panel
		// that is being destroyed.
		StopAllCoroutines();
	}
    protected override void    OnUpdate()
    {
    	base.OnUpdate();
    }
    
    protected override void    OnLateUpdate() {
        base.OnLateUpdate();
    }
    
    protected override void    OnSecondUpdate() {
        base.OnSecondUpdate();
    }
    /// <summary>
    /// 处理点击UIButton相关功能
    /// 可以根据按键名称或按键脚本中tag字符来识别按键
    /// </summary>
    protected override void OnClickUIButton(GameObject click) {
        base.OnClickUIButton(click);

        // Every UI button click goes to the same name-based dispatcher that the list rows use.
        DealClickUIButton(click);
    }

    protected override void    OnRefreshData() {
        base.OnRefreshData();
        // A data refresh rebuilds the list for the current category and passes false to the wrap's
        // Reset. Tab switches and the first build pass true.
        InitPropsList(false);
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        // This prefab path is what the base scene loads as mUI before OnInitSceneData runs.
        SetScenePath("UI/Equipment/PanelEquipment1.prefab");

    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // InitData calls RegisterMessage again on every list rebuild, not only here.
        RegisterMessage();
        // 消息初始化结束后需要设置消息初始化完成标志位为true
        SetMsgOverFlag(true);
    }

    //加载面板以及模型完成后 做的数据处理 
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            // Walks every descendant once and matches names exactly. If several objects share one
            // of these names, the last one visited is kept.
            Transform[] transform = mUI.GetComponentsInChildren<Transform>();
            for (int i = 0; i < transform.Length; i++)
            {
                if (transform[i].gameObject.name == "Items")
                {
                    mGameObjectItems = transform[i].gameObject;
                }
                else if (transform[i].gameObject.name == "BtnGoodsData")
                {
                    // The row template is the parent of the icon button. The scroll view is looked
                    // up only when a BtnGoodsData is found, so mGameObjectViews stays null without
                    // one.
                    mGameObjectItem = transform[i].parent.gameObject;
                    if (mUI.GetComponentInChildren<UIScrollView>() != null)
                    {
                        mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
                        mGameObjectViews = mUIScrollView.gameObject;
                    }
                }
                else if (transform[i].gameObject.name == "PanelMove")
                {
                    mPanelMove = transform[i].gameObject;
                }
                else if (transform[i].gameObject.name == "LabelBottom")
                {
                    mLabelBottom = transform[i].GetComponent<UILabel>();
                }
                else if (transform[i].gameObject.name == "LabelHave")
                {
                    mLabelHave = transform[i].GetComponent<UILabel>();
                }
            }
            // Needs mGameObjectViews from the scan above and a UIPanel on it. Without them this
            // line throws.
            mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();
            // Saves the starting clip offset so that InitPropsList can put the scroll view back at
            // its origin on every rebuild.
            mMainVector2 = mPanelFirst.clipOffset;
            //-----------------------------
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetBottomTextState();
            HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState();
            // Builds four tabs in this display order: props, equipment, treasure, then the
            // UIEquipmentText2 tab. The third tab selects type 3 and the fourth selects type 2.
            List<PublicClass.LabButtonData> listbuttonData = new List<PublicClass.LabButtonData>();
            PublicClass.LabButtonData btnData1 = new PublicClass.LabButtonData();
            btnData1.BtnName = PLocalization.Localize("UIBagMainTypeText1");
            btnData1.ClickCallback = OnClickBtn1;
            listbuttonData.Add(btnData1);
            PublicClass.LabButtonData btnData2 = new PublicClass.LabButtonData();
            btnData2.BtnName = PLocalization.Localize("UIIllustrationsSliderEquipment");
            btnData2.ClickCallback = OnClickBtn2;
            listbuttonData.Add(btnData2);
            PublicClass.LabButtonData btnData4 = new PublicClass.LabButtonData();
            btnData4.BtnName = PLocalization.Localize("UIIllustrationsSliderTreasure");
            btnData4.ClickCallback = OnClickBtn4;
            listbuttonData.Add(btnData4);
            PublicClass.LabButtonData btnData3 = new PublicClass.LabButtonData();
            btnData3.BtnName = PLocalization.Localize("UIEquipmentText2");
            btnData3.ClickCallback = OnClickBtn3;
            listbuttonData.Add(btnData3);

            // The stored type decides which tab starts Downed. For example, type 2 marks btnData3,
            // the fourth tab. A value outside 1–3 leaves every tab at its default state and skips
            // this count refresh, although InitPropsList still refreshes the count.
            int equipmentType = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1();
            if (equipmentType ==1)
            {
                btnData1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                btnData2.BtnType = JALTENORImageButton.BTNTYPE.Downed;
                btnData3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                btnData4.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                InitEquipmentCarryNumberData();
            }
            else if (equipmentType == 2)
            {
                btnData1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                btnData2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                btnData3.BtnType = JALTENORImageButton.BTNTYPE.Downed;
                btnData4.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                
                InitEquipmentCarryNumberData();
            }
            else if (equipmentType ==3)
            {
                btnData1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                btnData2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                btnData3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                btnData4.BtnType = JALTENORImageButton.BTNTYPE.Downed;
                InitEquipmentCarryNumberData();
            }
            HRLogicMainUI.GetInstance().SetTopButtonState(listbuttonData);
            // The left and right bottom buttons both return to the home scene through identical
            // handlers.
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", OnClickBtn5);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", OnClickBtn6);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false);

			//准备结束,做切屏动画的操作
			HRLogicMainUI.GetInstance().ShowPublicScene();
            // Builds the list only after the shared UI has been shown.
            InitPropsList(true);
        }
    }
    /// <summary>
    /// 道具
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBtn1(GameObject go)
    {
        // The props tab does not filter this list. It sets the bag category to 1 and switches to
        // the bag scene.
        HRLogicBag.GetHRLogicBag().SetBagType1(1);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBag), ZalveFen.PANELTYPE.PanelBoxNoEffect);
    }
    /// <summary>
    /// 装备
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBtn2(GameObject go)
    {
        // Clicking the tab that is already active does nothing. Otherwise it stores type 1,
        // refreshes the carry count and rebuilds the list, and InitPropsList refreshes the count
        // once more.
        if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() != 1)
        {
            HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(1);
            InitEquipmentCarryNumberData();
            InitPropsList(true);
        }
    }
    /// <summary>
    /// 材料
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBtn3(GameObject go)
    {
        // Same pattern for type 2, the fourth tab in display order.
        if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() != 2)
        {
            HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(2);
            InitEquipmentCarryNumberData();
            InitPropsList(true);
        }
    }
    /// <summary>
    /// 宝物
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBtn4(GameObject go)
    {
        // Same pattern for type 3, the third tab in display order.
        if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() != 3)
        {
            HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(3);
            InitEquipmentCarryNumberData();
            InitPropsList(true);
        }
    }
    /// <summary>
    /// 返回按键
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBtn5(GameObject go)
    {
        // Closes any open novice guide before leaving, then posts ReturnRefreshHomeScene so that
        // observers of that name can refresh the home scene.
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }
    /// <summary>
    /// Does the same as OnClickBtn5 and is bound to the right bottom button.
    /// </summary>
    private void OnClickBtn6(GameObject go)
    {
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }
    #region 功能函数
    //消息注册
    private void RegisterMessage()
    {
        // Each observed name matches a method declared in this class. Some of these names are also
        // posted from DealClickUIButton, or passed as a callback name to the synthesis request.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEquipmentDataInitBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagEquipmentDataInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "InitEquipmentCarryNumberData");
        NotificationCenter.DefaultCenter().AddObserver(this, "EquipmentGotoSceneToHRSceneEquipmentSuccinct");
        NotificationCenter.DefaultCenter().AddObserver(this, "EquipmentGotoSceneToHRSceneEquipmentStrengthen");
        NotificationCenter.DefaultCenter().AddObserver(this, "GoToSceneHRSceneBagTreasureAdvanced");
        NotificationCenter.DefaultCenter().AddObserver(this, "GoToSceneHRSceneBagTreasureStrengthen");
    }
    void EquipmentGotoSceneToHRSceneEquipmentStrengthen(Notification ev)
    {
        // Runs after DealClickUIButton has stored the equipment id and the first visible row
        // index.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipmentStrengthen), ZalveFen.PANELTYPE.PanelBoxNoEffect);
    }
    void EquipmentGotoSceneToHRSceneEquipmentSuccinct(Notification ev)
    {
        // Saves mPanelMove's current local position in HRLogicMilitaryGeneral.
        // PushMilitaryGeneralSizeAndTran reads it back through GetChangeVector when GetChangeType
        // is true.
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeVector(mPanelMove.transform.localPosition);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipmentSuccinct), ZalveFen.PANELTYPE.PanelBoxNoEffect);
    }
    /// <summary>
    /// Unlike the other handlers it takes no Notification. It runs after the treasure refining id
    /// and the scroll position have been saved.
    /// </summary>
    void GoToSceneHRSceneBagTreasureAdvanced()
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagTreasureAdvanced), ZalveFen.PANELTYPE.PanelBoxNoEffect);
    }

    /// <summary>
    /// Runs after the treasure strengthen id and the scroll position have been saved.
    /// </summary>
    void GoToSceneHRSceneBagTreasureStrengthen()
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagTreasureStrengthen), ZalveFen.PANELTYPE.PanelBoxNoEffect);
    }
    private void ReturnBagEquipmentDataInit(Notification ev)
    {
        // This name is passed to SendEquipmentSynthesis, so a synthesis reply rebuilds the list
        // with Reset(false).
        InitPropsList(false);
    }
    private void ReturnEquipmentDataInitBack(Notification ev)
    {

    }
    //数据为零时处理 以及携带数处理
    private void InitEquipmentCarryNumberData(Notification ev = null)
    {
        // Sets the "have" label to available/capacity. Type 1 counts entries with EquipmentID 0
        // and uses the treasure-capacity getter. Type 2 counts every entry and uses the
        // goods-capacity getter. Any other type counts bag entries with WhereId 0. It needs
        // mLabelHave from OnInitSceneData, and the optional Notification lets it be observed by
        // name.
        List<PublicClass.EquipmentData> listEquipmentData = new List<PublicClass.EquipmentData>();
        if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 1)
        {
            listEquipmentData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1, (int)PublicClass.GOODPLACETYPE.TG_P_HUMAN);
            // Starts from the full count and takes one away for each entry tied to an id. For
            // example, 10 entries with 3 nonzero EquipmentIDs give 7, and the label shows "7/max".
            mWearNum = listEquipmentData.Count;
            if (listEquipmentData.Count >= 0)
            {
                for (int i = 0; i < listEquipmentData.Count; i++)
                {
                    // A nonzero EquipmentID is the id that InitItemData resolves to a general's
                    // name, so those entries are not counted as available.
                    if (listEquipmentData[i].EquipmentID != 0)
                    {
                        mWearNum--;
                    }
                }
            }
            mWearMaxNum = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentTreasureCapacityMaxNum();
            mLabelHave.text = PLocalization.Localize("UIBagMainLabelHave").Replace("{0}", mWearNum + "/" + mWearMaxNum);
        }
        else if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 2)
        {
            listEquipmentData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(2, (int)PublicClass.GOODPLACETYPE.TG_P_HUMAN);
            mWearNum = listEquipmentData.Count;
            mWearMaxNum = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentGoodsCapacityMaxNum();
            mLabelHave.text = PLocalization.Localize("UIBagMainLabelHave").Replace("{0}", listEquipmentData.Count + "/" + mWearMaxNum);
        }
        else
        {
            // Any type other than 1 or 2, including 3, reads the bag list with category 2.
            List<PublicClass.BagData> listEquipmentData1 = HRLogicBag.GetHRLogicBag().GetListBagData(2, (int)PublicClass.GOODPLACETYPE.TG_P_HUMAN);
            mWearNum = listEquipmentData1.Count;
            if (listEquipmentData1.Count >= 0)
            {
                for (int i = 0; i < listEquipmentData1.Count; i++)
                {
                    // WhereId plays the same role for bag entries as EquipmentID does above.
                    if (listEquipmentData1[i].WhereId != 0)
                    {
                        mWearNum--;
                    }
                }
            }
            mWearMaxNum = HRLogicBag.GetHRLogicBag().GetBagTreasureCapacityMaxNum();
            mLabelHave.text = PLocalization.Localize("UIBagMainLabelHave").Replace("{0}", mWearNum + "/" + mWearMaxNum);
        }
        if (DebugLogSwitch)
        {
            Debug.Log("携带数刷新 携带数:" + mWearNum + "/" + mWearMaxNum);
        }
    }
    //初始化装备列表
    private void InitPropsList(bool bol)
    {
        // Destroying any SpringPanel on the scroll view stops an NGUI spring still moving it, so
        // the offset reset below is not pulled away again.
        SpringPanel springPanel = mGameObjectViews.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            Destroy(springPanel);
        }
        // Puts the clip offset back to the value saved when the scene loaded.
        mPanelFirst.clipOffset = mMainVector2;
        //恢复到原始的位移尺寸
        mPanelMove.transform.localPosition = new Vector3(0, -65, 0);
        // The type is read once here and decides the row count and the bottom label. InitData
        // reads it again for the data lists.
        int equipmentType = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1();
        // When the general flag is set, springs mPanelMove toward the position that was saved
        // before a detail scene opened.
        if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetChangeType())
        {
            PushMilitaryGeneralSizeAndTran();
        }
        // maxNum is the row count given to the wrap. A type outside 1–3 leaves it at 0, so the
        // list is empty.
        int maxNum = 0;
        if (equipmentType == 1)
        {
            maxNum = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1, (int)PublicClass.GOODPLACETYPE.TG_P_HUMAN).Count;
            if (DebugLogSwitch)
            {
                Debug.Log("开始创建 ，个数为 " + maxNum);
            }
            // InitEquipmentCarryNumberData below assigns mWearMaxNum again, so that call sets the
            // value the label shows.
            mWearMaxNum = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentGoodsCapacityMaxNum();
            mLabelBottom.text = PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError23");
        }
        else if (equipmentType == 2)
        {
            maxNum = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(2, (int)PublicClass.GOODPLACETYPE.TG_P_HUMAN).Count;
            if (DebugLogSwitch)
            {
                Debug.Log("开始创建 ，个数为 " + maxNum);
            }
            mWearMaxNum = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentTreasureCapacityMaxNum();
            mLabelBottom.text = PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError24");
        }
        else if (equipmentType == 3)
        {
            maxNum = HRLogicBag.GetHRLogicBag().GetListBagData(2, (int)PublicClass.GOODPLACETYPE.TG_P_HUMAN).Count;
            if (DebugLogSwitch)
            {
                Debug.Log("开始创建 ，个数为 " + maxNum);
            }
            mWearMaxNum = HRLogicBag.GetHRLogicBag().GetBagTreasureCapacityMaxNum();
            mLabelBottom.text = PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError25");
        }
        // InitData must run before the wrap resets, because the row callback indexes into the
        // lists it loads.
        InitData();
        InitEquipmentCarryNumberData();
        //初始化数据
        JALTENORWrapContent wrap = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        // Kept so that the click handlers can read the current first visible index before they
        // leave the scene.
        mWrap = wrap;
        wrap.maxNum = maxNum;
        // The saved position is used once. The first index comes from HRLogicEquipment, and then
        // both the value and the flag are cleared, so the next rebuild starts at 0.
        if (HRLogicEquipment.GetHRLogicEquipment().getIsMoveFirst())
        {
            wrap.first = HRLogicEquipment.GetHRLogicEquipment().getMoveViewFirst();
            HRLogicEquipment.GetHRLogicEquipment().setMoveViewFirst(0);
            HRLogicEquipment.GetHRLogicEquipment().setIsMoveFirst(false);
        }
        else
        {
            wrap.first = 0f;
        }
            // The wrap calls back per row to fill it and passes row clicks to the shared
            // dispatcher.
            wrap.updateItemCallback = OnInitMoveItemDataTest;
        wrap.clickCallback = DealClickUIButton;
        // Rebuilds the visible rows using maxNum and first as set above.
        wrap.Reset(bol);

    }

    public void OnInitMoveItemDataTest(GameObject item, int index)
    {
        // Records each row the wrap hands out. The list is cleared in InitData on every rebuild.
        mListObjData.Add(item);
        InitItemData(item, index);

    }

    //初始化数据列表
    public void InitData()
    {
        // Registers the observers again on each rebuild, clears the row list and caches the type
        // that InitItemData and DealClickUIButton index by.
        RegisterMessage();
        mListObjData.Clear();
        mEquipmentType = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1();
        
        // For type 3 only mListBagData is reloaded and the equipment list stays cleared. For types
        // 1 and 2, mListBagData keeps whatever it held before.
        mListEquipmentData.Clear();
        if (mEquipmentType == 1)
        {
            mListEquipmentData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1, (int)PublicClass.GOODPLACETYPE.TG_P_HUMAN);
        }
        else if (mEquipmentType == 2)
        {
            mListEquipmentData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(2, (int)PublicClass.GOODPLACETYPE.TG_P_HUMAN);
        }
        else if (mEquipmentType == 3)
        {
            mListBagData = HRLogicBag.GetHRLogicBag().GetListBagData(2, (int)PublicClass.GOODPLACETYPE.TG_P_HUMAN);
        }

    }
    //初始化数据到显示界面上
    private GameObject SetItemsData(Transform tran, GameObject obj)
    {
        // Makes sure the row obj has one sub-panel named like the template tran, cloning it if
        // needed. Recycled rows can show a different category from the one they were built for.
        Transform itemTran = obj.transform;
        //检索多余的子物体 清楚掉
        for (int j = 0; j < itemTran.childCount; j++)
        {
            GameObject gameObjsss = itemTran.GetChild(j).gameObject;
            // Removes sub-panels from other categories. For example, with template TreasureData,
            // the GoodData and TreasureData1 children are destroyed. Destroy is deferred to the
            // end of the frame, so they still exist in the loop below but cannot match tran.name.
            if (gameObjsss.name == "GoodData" && gameObjsss.name != tran.name)
            {
                Destroy(gameObjsss);
            }
            else if (gameObjsss.name == "TreasureData" && gameObjsss.name != tran.name)
            {
                Destroy(gameObjsss);
            }
            else if (gameObjsss.name == "TreasureData1" && gameObjsss.name != tran.name)
            {
                Destroy(gameObjsss);
            }
        }

        //判断子物体是否为了创建而创建
        GameObject gameObject = null;
        itemTran = obj.transform;
        for (int j = 0; j < itemTran.childCount; j++)
        {
            GameObject gameObjsss = itemTran.GetChild(j).gameObject;
            // If several children match, the last one is used.
            if (gameObjsss.name == tran.name)
            {
                gameObject = gameObjsss;
            }
        }

        if (gameObject == null)
        {
            //开始创建
            gameObject = Instantiate(tran.gameObject) as GameObject;
            gameObject.transform.parent = obj.transform;
            gameObject.transform.localEulerAngles = obj.transform.localEulerAngles;
            gameObject.transform.localScale = obj.transform.localScale;
            // The clone copies the row's rotation and scale and is placed at local (1,1,1).
            gameObject.transform.localPosition = Vector3.one;
            gameObject.SetActive(true);
            gameObject.name = tran.name;
            //赋予碰撞体功能
            BoxCollider[] boxCollider = gameObject.gameObject.GetComponentsInChildren<BoxCollider>();
            if (boxCollider != null && boxCollider.Length > 0)
            {
                for (int i = 0; i < boxCollider.Length; i++)
                {
                    UIEventListener.Get(boxCollider[i].gameObject).onClick = DealClickUIButton;
                }
            }
        }
        return gameObject;
    }
    //数据转化对应
    private void InitItemData(GameObject item, int index)
    {
        // A null row is skipped without changes.
        if (item == null)
        {
            return;
        }
        PublicClass.EquipmentData listEquipmentData = null;
        PublicClass.BagData listBagData = null;
        if (DebugLogSwitch)
        {
            Debug.Log("mLoginEquipment == " + index);
        }
        // Templates under mPanelMove: GoodData serves type 2, TreasureData type 1 and
        // TreasureData1 type 3.
        Transform itemTranWay1 = PublicFunction.GetComponentByLocalPath<Transform>(mPanelMove.gameObject, "GoodData");
        Transform itemTranWay2 = PublicFunction.GetComponentByLocalPath<Transform>(mPanelMove.gameObject, "TreasureData");
        Transform itemTranWay3 = PublicFunction.GetComponentByLocalPath<Transform>(mPanelMove.gameObject, "TreasureData1");
        // Icon, frame and name widgets that every row shares, whatever its category.
        UISprite spriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnGoodsData");
        UISprite spriteframe = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteGoodsCase");
        UILabel Label = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelName");
        // Types other than 3 read mListEquipmentData[index]. The index must fall within the list
        // InitData loaded, and maxNum in InitPropsList matches that count.
        if (mEquipmentType != 3)
        {
            listEquipmentData = mListEquipmentData[index];
            int startLevel = 0;
            if (mEquipmentType == 1)
            {
                GameObject gameObject = SetItemsData(itemTranWay2, item);
                itemTranWay2 = gameObject.transform;
                itemTranWay2.transform.localScale = new Vector3(1, 1, 1);
                // Type 1 uses the star level minus one, type 2 uses it as is, and the clamp below
                // keeps it at least 1. For example, star 1 gives 0 and is clamped to 1, and star 4
                // gives 3. These labels are fields, so each one keeps the value from the last row
                // that assigned it.
                startLevel = listEquipmentData.EquipSTARlEVEL - 1;
                mLabelEquipment = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "TreasureData/LabelEquipment");
                mLabelLv = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "TreasureData/LabelLv");
                mLabelText2 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "TreasureData/LabelText2");
            }
            else if (mEquipmentType == 2)
            {
                GameObject gameObject = SetItemsData(itemTranWay1, item);
                itemTranWay1 = gameObject.transform;
                itemTranWay1.transform.localScale = new Vector3(1, 1, 1);
                startLevel = listEquipmentData.EquipSTARlEVEL;
                mLabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "GoodData/LabelNum");
                mLabelText1 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "GoodData/LabelText1");
                mBtnUseing = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "GoodData/BtnUseing").gameObject;
                mSpriteAn = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "GoodData/SpriteAn");
            }
            // An icon id of 0 is only logged, and the row is still drawn.
            int iconId = HRLogicTips.GetInstance().GetPropsImageIDForID(listEquipmentData.EquipMainId, MakeAssetType.PropIcon);
            if (startLevel <= 1)
            {
                startLevel = 1;
            }
            if (iconId == 0)
            {
                Debug.Log("基础id异常 = " + listEquipmentData.EquipMainId);
            }
            int equipmentType1 = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1();
            // Type 2 calls the icon setter without the extra trailing true that the other types
            // pass.
            if (equipmentType1 == 2)
            {
                HRSceneManager.GetInstance().SetPublicIconImage(listEquipmentData.EquipMainId, spriteIcon, iconId, spriteframe, startLevel, true);
            }
            else
            {
                HRSceneManager.GetInstance().SetPublicIconImage(listEquipmentData.EquipMainId, spriteIcon, iconId, spriteframe, startLevel, true, true);
            }

            spriteIcon.transform.localScale = new Vector3(1, 1, 1);
            spriteframe.transform.localScale = new Vector3(1, 1, 1);
            // The synthesis button shows only for items whose place is the bag. It needs at least
            // 5 copies at star 3 or lower, or at least 10 at star 4 or higher. For example, star 2
            // with 6 copies shows it, and star 5 with 8 copies hides it.
            if (mBtnUseing != null)
            {
                if (listEquipmentData.Place == (int)PublicClass.GOODPLACETYPE.TG_P_BAG)
                {
                    if (listEquipmentData.EquipSTARlEVEL <= 3 && listEquipmentData.GoodsNum >= 5)//合成用物
                    {
                        NGUITools.SetActive(mBtnUseing, true);
                        mBtnUseing.transform.localScale = new Vector3(1, 1, 1);
                        mSpriteAn.enabled = false;
                    }
                    else if (listEquipmentData.EquipSTARlEVEL >= 4 && listEquipmentData.GoodsNum >= 10)//合成用物
                    {
                        NGUITools.SetActive(mBtnUseing, true);
                        mBtnUseing.transform.localScale = new Vector3(1, 1, 1);
                        mSpriteAn.enabled = false;
                    }
                    else
                    {
                        NGUITools.SetActive(mBtnUseing, false);
                        // Besides being deactivated, the hidden button is shrunk to 0.001 scale,
                        // and the synthesis effect sprite is turned back on.
                        mBtnUseing.transform.localScale = new Vector3(0.001f, 0.001f, 1);
                        mSpriteAn.enabled = true;
                    }
                }
                else//其他区域类型不能合成
                {
                    NGUITools.SetActive(mBtnUseing, false);
                    mBtnUseing.transform.localScale = new Vector3(0.001f, 0.001f, 1);
                    mSpriteAn.enabled = true;
                }
            }
            if (Label != null)
            {
                Label.text = listEquipmentData.EquipName;
                // The name colour follows the clamped startLevel, not the raw star level.
                HRSceneManager.GetInstance().SetPublicLabelColor(Label, startLevel);
            }
            if (mLabelEquipment != null)
            {
                // A nonzero EquipmentID is resolved to a general, and that general's name fills
                // the localized template. Zero clears the label.
                if (listEquipmentData.EquipmentID != 0)
                {
                    PublicClass.MilitaryGeneralData militaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(listEquipmentData.EquipmentID);
                    mLabelEquipment.text = PLocalization.Localize("UIEquipmentEquipmentIconSignType4").Replace("{0}", militaryGeneralData.Name);
                }
                else
                {
                    mLabelEquipment.text = string.Empty;
                }
            }
            if (mLabelLv != null)
            {
                mLabelLv.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", listEquipmentData.GoodsLv.ToString());
            }
            if (mLabelText1 != null)
            {
                mLabelText1.text = listEquipmentData.Depict.ToString();
            }
            if (mLabelText2 != null)
            {
                mLabelText2.text = listEquipmentData.Depict.ToString();
            }
            if (mLabelNum != null)
            {
                mLabelNum.text = PLocalization.Localize("UIEquipmentTypeNum").Replace("{0}", listEquipmentData.GoodsNum.ToString());
            }
            // An entry with zero count only writes a log line here. The row is not removed.
            if (listEquipmentData.GoodsNum < 1)//移除物体
            {
                if (DebugLogSwitch)
                {
                    Debug.Log("使用成功，目标移除 ");
                }
            }
        }
        else
        {
            // Treasure rows use the bag entry and local label variables found under the
            // TreasureData1 sub-panel.
            listBagData = mListBagData[index];
            //初始化宝物装备按键组
            GameObject gameObject = SetItemsData(itemTranWay3, item);
            itemTranWay3 = gameObject.transform;
            itemTranWay3.transform.localScale = new Vector3(1, 1, 1);
            UILabel mLabelDiamondsLv = null;
            UILabel mLabelEquipment1 = null;
            UILabel mLabelLv1 = null;
            UILabel mLabelText21 = null;
            mLabelDiamondsLv = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "TreasureData1/LabelDiamondsLv1");
            mLabelEquipment1 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "TreasureData1/LabelEquipment1");
            mLabelLv1 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "TreasureData1/LabelLv1");
            mLabelText21 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "TreasureData1/LabelText21");
            int iconId = HRLogicTips.GetInstance().GetPropsImageIDForID(listBagData.GoodsId, MakeAssetType.PropIcon);
            // Same rule as type 1: star minus one, clamped to at least 1. For example, star 5
            // gives 4.
            int startLevel = listBagData.GoodsStar - 1;
            if (startLevel <= 1)
            {
                startLevel = 1;
            }
            HRSceneManager.GetInstance().SetPublicIconImage(listBagData.GoodsId, spriteIcon, iconId, spriteframe, startLevel, true, true);

            spriteIcon.transform.localScale = new Vector3(1, 1, 1);
            spriteframe.transform.localScale = new Vector3(1, 1, 1);
            if (Label != null)
            {
                Label.text = listBagData.GoodsName;
                HRSceneManager.GetInstance().SetPublicLabelColor(Label, startLevel);
            }
            if (mLabelEquipment1 != null)
            {
                // WhereId works like EquipmentID above and names the general the treasure is
                // attached to.
                if (listBagData.WhereId != 0)
                {
                    PublicClass.MilitaryGeneralData data = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(listBagData.WhereId);
                    mLabelEquipment1.text = PLocalization.Localize("UIEquipmentEquipmentIconSignType4").Replace("{0}", data.Name);
                }
                else
                {
                    mLabelEquipment1.text = string.Empty;
                }
            }
            if (mLabelLv1 != null)
            {
                mLabelLv1.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", listBagData.GoodsLv.ToString());
            }
            if (mLabelDiamondsLv != null)
            {
                // The [b] prefix is NGUI markup that renders the refine level in bold.
                mLabelDiamondsLv.text = string.Format("[b]{0}", listBagData.DiamondsLv);
            }
            if (mLabelText21 != null)
            {
                mLabelText21.text = listBagData.GoodsText.ToString();
            }
        }
    }
    /// <summary>
    /// 将武将按键推进专属空间内
    /// </summary>
    public void PushMilitaryGeneralSizeAndTran()
    {
        // Adds a SpringPanel to mPanelMove if there is none. It springs toward the vector saved in
        // HRLogicMilitaryGeneral, and strength 1000 makes the move fast.
        SpringPanel springPanel = mPanelMove.GetComponent<SpringPanel>();
        if (springPanel == null)
        {
            springPanel = mPanelMove.gameObject.AddComponent<SpringPanel>();
        }
        springPanel.target = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetChangeVector();
        springPanel.strength = 1000;
    }
    //处理点击按键
    private void DealClickUIButton(GameObject clickBtn)
    {
        // Dispatches on the clicked object's name. The first chain handles tabs and bottom
        // actions, and the separate chain below handles row buttons.
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        // Unlike OnClickBtn2–4, these name switches rebuild the list even when the type is already
        // set.
        if (clickBtn.name.Equals("BtnTagSwitch1"))//道具
        {
            HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(1);
            InitPropsList(true);
        }
        else if (clickBtn.name.Equals("BtnTagSwitch2"))//装备
        {
            HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(2);
            InitPropsList(true);
        }
        else if (clickBtn.name.Equals("BtnTagSwitch3"))//材料
        {
            HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(3);
            InitPropsList(true);
        }
        else if (clickBtn.name.Equals("BtnSell"))//出售
        {
            // Type 3 flags the sell mode and opens the bag sell scene directly. The other types
            // post a notification for the equipment sell scene.
            if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 3)
            {
                HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType(true);
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBagSell), ZalveFen.PANELTYPE.PanelBoxNoEffect);
            }
            else
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "ShowSceneToHRSceneEquipmentSell");
            }
        }
        else if (clickBtn.name.Equals("BtnBig"))//扩展
        {
            if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 1)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "ShowSceneToHRSceneEquipmentExtended");
            }
            else if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 2)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "ShowSceneToHRSceneEquipmentChipExtended");
            }
            else
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "ShowSceneToHRSceneBagChipExtended");
            }
        }
        // Row indexes come from object names. BtnGoodsData sits directly under the row, so its
        // parent's name is read. If parsing fails, TryParse leaves 0, which selects the first
        // entry.
        if (clickBtn.name == "BtnGoodsData")//出物品图标按钮
        {
            int equipmentId = 0;
            int.TryParse(clickBtn.transform.parent.name, out equipmentId);
            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + equipmentId + "物体名字叫" + equipmentId);
            }
            if (mEquipmentType == 1)
            {
                // The tips call differs by type. Type 1 passes EquipID, type 2 passes EquipMainId
                // with the count, and treasure passes the bag Id.
                HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Equipment, mListEquipmentData[equipmentId].EquipID, PublicClass.TIPSTYPE.Equipment);
            }
            else if (mEquipmentType == 2)
            {
                HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Backpack, mListEquipmentData[equipmentId].EquipMainId, mListEquipmentData[equipmentId].GoodsNum);
            }
            else
            {
                HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Backpack, mListBagData[equipmentId].Id, PublicClass.TIPSTYPE.Treasure);
            }
        }
        else if (clickBtn.name == "BtnUseing")//使用物体按钮
        {
            // When the bag is full, no request is sent from here.
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                //装备数目达上线 具体参看 JudgeBagIfFullByData
            }
            else
            {
                int equipmentId = 0;
                // The use button sits inside a sub-panel, so the row name is two levels up.
                int.TryParse(clickBtn.transform.parent.parent.name, out equipmentId);
                if (DebugLogSwitch)
                {
                    Debug.Log("使用的物体ID = " + equipmentId + "物体名字叫" + equipmentId + mListEquipmentData[equipmentId].EquipMainId);
                }
                mMainSellId = mListEquipmentData[equipmentId].EquipID;
                // Sends a synthesis request with the callback name ReturnBagEquipmentDataInit.
                // That name is observed, so its handler rebuilds the list.
                HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSynthesis(mMainSellId, "ReturnBagEquipmentDataInit");
            }
        }
        else if (clickBtn.name == "BtnWay")//获得途径按钮
        {
            int equipmentId = 0;
            int.TryParse(clickBtn.transform.parent.parent.name, out equipmentId);
            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + equipmentId + "物体名字叫" + equipmentId);
            }
            // Stores the item's main id and opens the way-to-get popup as a PanelBox through
            // GTSceneManager.
            HRLogicBag.GetHRLogicBag().SetMainWayToGetId(mListEquipmentData[equipmentId].EquipMainId);
            ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneWayToGet), ZalveFen.PANELTYPE.PanelBox);
        }
        else if (clickBtn.name == "BtnRefining")//精炼按钮
        {

            if (DebugLogSwitch)
            {
                Debug.Log("精炼的物品ID = " + clickBtn.transform.parent.name);
            }
            int equipmentId = 0;
            int.TryParse(clickBtn.transform.parent.parent.name, out equipmentId);
            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + equipmentId + "物体名字叫" + equipmentId);
            }
            // Refining needs role level 26 or higher and star level 4 or higher. For example,
            // level 30 with star 3 shows UIEquipmentTextError1. The first visible index is saved
            // so the list can return to it.
            if (HRLogicRole.GetInstance().GetMainRoleData().Level >= 26)
            {
                if (mListEquipmentData[equipmentId].EquipSTARlEVEL >= 4)
                {
                    HRLogicEquipment.GetHRLogicEquipment().SetMainSuccinctId(mListEquipmentData[equipmentId].EquipID);
                    HRLogicEquipment.GetHRLogicEquipment().setMoveViewFirst(mWrap.GetCurrentFirst());
                    NotificationCenter.DefaultCenter().PostNotification(this, "EquipmentGotoSceneToHRSceneEquipmentSuccinct");
                }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIEquipmentTextError1"));
                }
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIBagMainLevelDetail").Replace("{0}", 26.ToString()));
            }
        }
        else if (clickBtn.name == "BtnStrengthen")//加强按钮
        {
            if (DebugLogSwitch)
            {
                Debug.Log("强化的物品ID = " + clickBtn.transform.parent.name);
            }
            int equipmentId = 0;
            int.TryParse(clickBtn.transform.parent.parent.name, out equipmentId);
            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + mListEquipmentData[equipmentId].EquipID + "物体名字叫" + equipmentId);
            }
            // Strengthening has no checks here. It saves the scroll index and the equipment id,
            // then posts the notification whose handler opens the strengthen scene.
            HRLogicEquipment.GetHRLogicEquipment().setMoveViewFirst(mWrap.GetCurrentFirst());
            HRLogicEquipment.GetHRLogicEquipment().SetMainEquipmentId(mListEquipmentData[equipmentId].EquipID);
            NotificationCenter.DefaultCenter().PostNotification(this, "EquipmentGotoSceneToHRSceneEquipmentStrengthen");
        }
        else if (clickBtn.name == "BtnRefining1")//精炼按钮 宝物
        {

            if (DebugLogSwitch)
            {
                Debug.Log("精炼的物品ID = " + clickBtn.transform.parent.name);
            }
            int equipmentId = 0;
            int.TryParse(clickBtn.transform.parent.parent.name, out equipmentId);
            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + mListBagData[equipmentId].Id + "物体名字叫" + equipmentId);
            }
            // Treasure refining needs level 34 or higher, star 4 or higher, quality above 5 and
            // DiamondsLv below 10. For example, star 4, quality 6 and DiamondsLv 10 shows
            // UIPropsLabelTextError13. Quality 5 fails with UIPropsLabelTextError1.
            if (HRLogicRole.GetInstance().GetMainRoleData().Level >= 34)
            {
                if (mListBagData[equipmentId].GoodsStar >= 4 && mListBagData[equipmentId].GoodsQuality > 5)
                {
                    if (mListBagData[equipmentId].DiamondsLv >= 10)
                    {
                        HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError13"));
                    }
                    else
                    {
                        HRLogicBag.GetHRLogicBag().SetMainBagRefiningId(mListBagData[equipmentId].Id);
                        HRLogicEquipment.GetHRLogicEquipment().setMoveViewFirst(mWrap.GetCurrentFirst());
                        NotificationCenter.DefaultCenter().PostNotification(this, "GoToSceneHRSceneBagTreasureAdvanced");
                    }
                }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError1"));
                }
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError14"));
            }
        }
        else if (clickBtn.name == "BtnStrengthen1")//加强按钮 宝物
        {
            if (DebugLogSwitch)
            {
                Debug.Log("强化的物品ID = " + clickBtn.transform.parent.name);
            }
            int equipmentId = 0;
            int.TryParse(clickBtn.transform.parent.parent.name, out equipmentId);
            // Treasure strengthening is allowed only below level 40. An item at 40 shows
            // UIPropsLabelTextError2.
            if (mListBagData[equipmentId].GoodsLv < 40)
            {
                if (DebugLogSwitch)
                {
                    Debug.Log("使用的物体ID = " + equipmentId + "物体名字叫" + equipmentId);
                }
                HRLogicBag.GetHRLogicBag().SetMainBagStrengthenId(mListBagData[equipmentId].Id);
                HRLogicEquipment.GetHRLogicEquipment().setMoveViewFirst(mWrap.GetCurrentFirst());
                NotificationCenter.DefaultCenter().PostNotification(this, "GoToSceneHRSceneBagTreasureStrengthen");
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError2"));
            }
        }
        else if (clickBtn.name == "BtnBottom")
        {
            // All three types open the same props shop.
            if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 1)
            {
                HRLogicShop.GetInstance().OpenShopProps();
            }
            else if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 2)
            {
                HRLogicShop.GetInstance().OpenShopProps();
            }
            else if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 3)
            {
                HRLogicShop.GetInstance().OpenShopProps();
            }
        }
    }
    #endregion
    #region 参数值
    /// <summary>
    /// Parent of the row sub-panel templates. It also moves as a whole: it is reset to (0,-65,0) on
    /// rebuild and may be sprung to a saved position.
    /// </summary>
    protected GameObject mPanelMove;
    protected GameObject mGameObjectItem;
    protected GameObject mGameObjectItems;
    protected GameObject mGameObjectViews;
    /// <summary>
    /// Loaded in InitData for types 1 and 2 and indexed by row number in InitItemData and
    /// DealClickUIButton.
    /// </summary>
    protected List<PublicClass.EquipmentData> mListEquipmentData = new List<PublicClass.EquipmentData>();
    protected List<PublicClass.BagData> mListBagData = new List<PublicClass.BagData>();//材料数据
    /// <summary>
    /// 物体列表
    /// </summary>
    protected List<GameObject> mListObjData = new List<GameObject>();
    /// <summary>
    /// 属于哪一类的装备列表
    /// </summary>
    protected int mEquipmentType = 1;
    /// <summary>
    /// 穿戴数
    /// </summary>
    protected int mWearNum;

    /// <summary>
    /// Shows a per-type localized message, set in InitPropsList.
    /// </summary>
    protected UILabel mLabelBottom;


    /// <summary>
    /// 穿戴最大数
    /// </summary>
    protected int mWearMaxNum;
    /// <summary>
    /// Shows the available/capacity text written by InitEquipmentCarryNumberData.
    /// </summary>
    private UILabel mLabelHave;
    /// <summary>
    /// ScrollView UI 
    /// </summary>
    protected UIScrollView mUIScrollView;
    /// <summary>
    /// The scroll view's UIPanel, whose clip offset is reset to mMainVector2 on every rebuild.
    /// </summary>
    protected UIPanel mPanelFirst;
    protected Vector2 mMainVector2;
    /// <summary>
    /// Set on each InitPropsList and read through GetCurrentFirst before the scene leaves for a
    /// detail view.
    /// </summary>
    private JALTENORWrapContent mWrap;
    /// <summary>
    /// 合成的物品ID
    /// </summary>
    protected int mMainSellId = 0;
    #region 控件
    /// <summary>
    /// 名称
    /// </summary>
    protected UILabel mLabelEquipment;
    /// <summary>
    /// 等级
    /// </summary>
    protected UILabel mLabelLv;
    /// <summary>
    /// 详情
    /// </summary>
    protected UILabel mLabelText2;
    /// <summary>
    /// 数量
    /// </summary>
    protected UILabel mLabelNum;
    /// <summary>
    /// 详情
    /// </summary>
    protected UILabel mLabelText1;
    /// <summary>
    /// 使用按键
    /// </summary>
    protected GameObject mBtnUseing;
    /// <summary>
    /// 合成光效
    /// </summary>
    protected UISprite mSpriteAn = null;
    #endregion
    #endregion
}
