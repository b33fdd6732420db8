/*
 * Shows a scrolling pick list for the refine furnace in one of two modes, held in mListType. Mode
 * 1 lets the player tick up to five rows and sends the whole set; other modes pick a single row
 * through a toggle. A list type code chooses the data: 1 to 4 are generals, equipment, bag items
 * and fashion, and 5 to 8 are their rebirth counterparts. Callers write the code to
 * HRLogicRefinFurnace with SetDownTypeSwitch before InitItem, which reads it back into mDownType,
 * clones the S1 row template under Items and hands row filling and clicks to JALTENORWrapContent.
 * Top tabs rebuild the list through SetHowMany, and the bottom bar buttons set up through
 * HRLogicMainUI leave the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;

public class HRSceneRefinFunraceListAll : GTScene
{
    /// <summary>
    /// Set in OnInitSceneData only when the UI holds a UIScrollView, and the first list is built
    /// only in that case.
    /// </summary>
    protected UIScrollView mUIScrollView;
    /// <summary>
    /// Row template copied by CloneItem. InitData finds it by the name S1, then OnInitSceneData
    /// replaces it with the parent of the collider named Select.
    /// </summary>
    private UnityEngine.GameObject mS1;
    /// <summary>
    /// If this object has a SpringPanel, it is disabled before each list switch so a running scroll
    /// spring stops before the rows are replaced.
    /// </summary>
    private UnityEngine.GameObject mPanelMove;
    /// <summary>
    /// Parent of the list rows and holder of the JALTENORWrapContent; its children are destroyed
    /// before each rebuild.
    /// </summary>
    private UnityEngine.GameObject mItems;
    /// <summary>
    /// Cached list sizes that InitItem uses only to decide whether to show the empty-list warning.
    /// They are read in OnInitSceneData and again in ReturnFriendInitNetWorkIe, so they can differ
    /// from the size InitItem reads fresh if a list changes in between.
    /// </summary>
    private int mMilitaryGeneralDataNum;
    private int mRebirthDataNum;
    private int mEquipmentDataNum;
    private int mRebirthEquipmentDataNum;
    private int mBagDataNum;
    private int mFashionDataNum;
    private int mRebirthBagDataNum;
    private int mRebirthFashionDataNum;
    protected UnityEngine.GameObject mGameObjectViews;
    /// <summary>
    /// List type code read from GetDownTypeSwitch in InitData. -1 means none: OnInitSceneData then
    /// starts on type 1 or 5, and the military tab shows as pressed.
    /// </summary>
    private int mTypeList;
    /// <summary>
    /// Tab last chosen through a BtnSelect handler (1 military, 2 equipment, 3 bag, 4 fashion).
    /// ReturnFriendInitNetWorkIe rebuilds that tab, or tab 1 for 0 or any other value.
    /// </summary>
    private int selectType;
    /// <summary>
    /// Toggle of the row picked last in single-pick mode; ClictSelect turns it off when a different
    /// row is picked.
    /// </summary>
    private UIToggle mPastObj;
    private string mUIEquipmentTypeWeapon;
    /// <summary>
    /// The row widget fields from here on are rebound by InitItemData for each row the wrap content
    /// fills, so they point at that row only until the next call.
    /// </summary>
    private UILabel mLevel;
    private UILabel mAdvancedLv;
    private UILabel mLevel1;
    private UILabel mHP;
    private UILabel mDamage;
    private UILabel mTypeLabel;
    private UILabel mName;
    private UISprite mSpriteStar1;
    private UISprite mPortrait;
    private UISprite mPortraitBk;
    private UISprite mCampSprite;
    private UnityEngine.GameObject mGeneralData;
    private UnityEngine.GameObject mTreasureData;
    private UnityEngine.GameObject mFashionData;
    private UILabel mFashionName;
    private UILabel mFashionLv;
    private UILabel mFashionContent;
    private UILabel mFashionDamage;
    private UILabel mFashionHP;
    private UILabel mFashionWF;
    private UILabel mFashionMF;
    private UISprite mFashionSprite;
    private UISprite mFashionSpriteQ;
    private UILabel mLabelName;
    private UISprite mSpriteGoods;
    private UISprite mSpriteGoodsCase;
    private UILabel mLabelText2;
    /// <summary>
    /// Reset to 0 by the InitData list methods in single-pick mode, and set to 1 after the first
    /// pick in ClictSelect.
    /// </summary>
    private int onlyOne;
    private UIToggle mNowDownObj;
    /// <summary>
    /// Prefix of the bottom counter text, as in prefix + "2/5". SetHowMany sets it, and so does
    /// InitData in mode 1; in other modes it stays empty until a tab is chosen.
    /// </summary>
    private string mHowManyLabel = string.Empty;
    /// <summary>
    /// Read from GetDownTagSwitch in InitData. The value 2 makes OnInitSceneData open the rebirth
    /// lists (types 5 to 8); any other value opens types 1 to 4.
    /// </summary>
    private int mTag = 1;
    /// <summary>
    /// List type the rows are drawn as. SetTypeInit branches on it, and SetDownType refreshes it
    /// from GetDownTypeSwitch.
    /// </summary>
    private int mDownType = 1;
    /// <summary>
    /// Data of the list on show, replaced by the InitData list methods. SetTypeInit reads the list
    /// that matches mDownType and leaves a row's widgets alone when its index is past the end.
    /// </summary>
    private List<PublicClass.EquipmentData> mListEquipmentData = new List<PublicClass.EquipmentData>();
    private List<PublicClass.MilitaryGeneralData> mListMilitaryGeneralData = new List<PublicClass.MilitaryGeneralData>();
    private List<PublicClass.BagData> mListBagData = new List<PublicClass.BagData>();
    private List<PublicClass.FashionBag> mListFashionData = new List<PublicClass.FashionBag>();
    /// <summary>
    /// 1 is the multi-pick mode with up to five ticks; other values are the single-pick toggle
    /// mode. OnInitMoveItemData rereads it from the logic instance for every row.
    /// </summary>
    private int mListType = 1;
    /// <summary>
    /// Ticked rows in mode 1, keyed by row index with the same number as the value. ClictSelect
    /// keeps it at five entries or fewer.
    /// </summary>
    private Dictionary<int, int> mSelectedDic = new Dictionary<int, int>();
    /// <summary>
    /// Row number of the last single pick, parsed from the row name; it is 0 when the name is not a
    /// number.
    /// </summary>
    private int mNowDownID = -1;

    protected override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// Stopping coroutines here also ends a pending ReturnFriendInitNetWorkIe, whose later steps
    /// rebuild rows under mItems.
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        // 关闭一下 加速垃圾回收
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

    // 点击按钮
    protected override void OnClickUIButton(UnityEngine.GameObject click)
    {
        // DealClickUIButton chooses the action by the clicked GameObject's name; names it does not
        // check do nothing.
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }
    // 刷新场景显示
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }
    // 模板场景的UI加载加载了 这个函数被调用
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/RefinFurnace/PanelRefinFurnaceListAll.prefab");
    }

    // 初始化消息数据
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before the post, so ReturnUILoadingBack is already listening
        // when the notification goes out and can set the message flag.
        RegisterMessage();
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUILoadingBack");
    }
    // 当需要初始化数据的时候执行该函数
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // Nothing is found or built when mUI is null.
        if (mUI != null)
        {
            // InitData overwrites this value with GetNewType, so GetNewType decides the mode for
            // the first build.
            mListType = HRLogicRefinFurnace.GetInstance().mListType;
            // InitData must run before the loop: it finds PanelMove, Items and S1, reads mTag and
            // mTypeList, and clears leftover rows.
            InitData(mUI);
            // The true argument includes inactive children, so hidden buttons get the click
            // handler too.
            UnityEngine.BoxCollider[] bColliders = mUI.GetComponentsInChildren<UnityEngine.BoxCollider>(true);
            foreach (UnityEngine.BoxCollider b in bColliders)
            {
                UIEventListener rEventListener = UIEventListener.Get(b.gameObject);
                rEventListener.onClick = ClickUIButton;
                // For each collider named Select, its parent becomes the row template and, if a
                // scroll view exists, the counts are read and the first list is built; the build
                // runs again for every such collider found.
                if (b.gameObject.name == "Select")
                {
                    mS1 = b.gameObject.transform.parent.gameObject;


                    if (mUI.GetComponentInChildren<UIScrollView>() != null)
                    {
                        mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
                        mGameObjectViews = mUIScrollView.gameObject;

                        // These are the same getters InitItem uses. Fashion passes 0 to
                        // GetmListFashionBag for type 4 and 3 for type 8.
                        mMilitaryGeneralDataNum = HRLogicRefinFurnace.GetInstance().GetMilitaryGeneralData().Count;
                        mEquipmentDataNum = HRLogicRefinFurnace.GetInstance().GetEquipmentData().Count;
                        mRebirthDataNum = HRLogicRefinFurnace.GetInstance().GetRebirthData().Count;
                        mRebirthEquipmentDataNum = HRLogicRefinFurnace.GetInstance().GetRebirthEquipmentData().Count;
                        mBagDataNum = HRLogicRefinFurnace.GetInstance().GetBagData().Count;
                        mFashionDataNum = HRLogicFashion.GetInstance().GetmListFashionBag(0).Count;
                        mRebirthBagDataNum = HRLogicRefinFurnace.GetInstance().GetRebirthtBagData().Count;
                        mRebirthFashionDataNum = HRLogicFashion.GetInstance().GetmListFashionBag(3).Count;

                        // For example, mTag 2 with mTypeList 6 builds the rebirth equipment list,
                        // and mTag 1 with mTypeList -1 writes 1 to the switch and builds the
                        // military list. A mTypeList outside the branch's range builds nothing.
                        if (mTag == 2)
                        {
                            if (mTypeList != -1)
                            {
                                if (mTypeList == 5)
                                {
                                    InitItem(mRebirthDataNum, 5);
                                }
                                else if (mTypeList == 6)
                                {
                                    InitItem(mRebirthEquipmentDataNum, 6);
                                }
                                else if (mTypeList == 7)
                                {
                                    InitItem(mRebirthBagDataNum, 7);
                                }
                                else if (mTypeList == 8)
                                {
                                    InitItem(mRebirthDataNum, 8);
                                }
                            }
                            else
                            {
                                // The switch is written before InitItem because SetDownType inside
                                // InitItem reads the type back from the logic instance.
                                HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(5);
                                InitItem(mRebirthDataNum, 5);
                            }
                        }
                        else
                        {
                            if (mTypeList != -1)
                            {
                                if (mTypeList == 1)
                                {
                                    InitItem(mMilitaryGeneralDataNum, 1);
                                }
                                else if (mTypeList == 2)
                                {
                                    InitItem(mEquipmentDataNum, 2);
                                }
                                else if (mTypeList == 3)
                                {
                                    InitItem(mBagDataNum, 3);
                                }
                                else if (mTypeList == 4)
                                {
                                    InitItem(mFashionDataNum, 4);
                                }
                            }
                            else
                            {
                                HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(1);
                                InitItem(mMilitaryGeneralDataNum, 1);
                            }
                        }
                        
                    }
                }
            }
        }
    }

    /// <summary>
    /// 好友初始化返回
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnFriendInitNetWork(Notification ev)
    {
        // The coroutine puts the rebuild on a later frame than the reset and the row removal.
        StartCoroutine(ReturnFriendInitNetWorkIe());
    }

    private IEnumerator ReturnFriendInitNetWorkIe()
    {
        HRLogicRefinFurnace.GetInstance().RefinResetData();
        PublicFunction.DestoryTargeAllChildren(mItems);
        // Yielding a plain number makes Unity resume on the next frame, not after two frames or
        // two seconds.
        yield return 2;

        // Counts are reread after the reset so that the empty-list warnings in InitItem match the
        // current lists.
        mMilitaryGeneralDataNum = HRLogicRefinFurnace.GetInstance().GetMilitaryGeneralData().Count;
        mEquipmentDataNum = HRLogicRefinFurnace.GetInstance().GetEquipmentData().Count;
        mRebirthDataNum = HRLogicRefinFurnace.GetInstance().GetRebirthData().Count;
        mRebirthEquipmentDataNum = HRLogicRefinFurnace.GetInstance().GetRebirthEquipmentData().Count;
        mBagDataNum = HRLogicRefinFurnace.GetInstance().GetBagData().Count;
        mFashionDataNum = HRLogicFashion.GetInstance().GetmListFashionBag(0).Count;
        mRebirthBagDataNum = HRLogicRefinFurnace.GetInstance().GetRebirthtBagData().Count;
        mRebirthFashionDataNum = HRLogicFashion.GetInstance().GetmListFashionBag(3).Count;

        // For example, after BtnSelectEquipment, selectType 2 rebuilds equipment or rebirth
        // equipment depending on mListType. Before any tab click it is 0, and the military list is
        // rebuilt.
        if (selectType == 1)
        {
            SetHowMany(1);
        }
        else if (selectType == 2)
        {
            SetHowMany(2);
        }
        else if (selectType == 3)
        {
            SetHowMany(3);
        }
        else if (selectType == 4)
        {
            SetHowMany(4);
        }
        else
        {
            SetHowMany(1);
        }

    }

    // 初始化列表数据
    private void InitItem(int addNum, int type)
    {
        // A fresh copy of the S1 template is put under Items before the list data is set;
        // JALTENORWrapContent then fills these rows through OnInitMoveItemData.
        CloneItem();
        // baseNum is the fresh size of the list actually bound, and it sizes the wrap content.
        // addNum from the caller only decides whether the empty-list warning shows.
        int baseNum = 0;
        // SetDownType takes mDownType from GetDownTypeSwitch, not from type, so callers must write
        // the switch first, as SetHowMany does; the rows are then drawn as that type.
        SetDownType(type);
        // Each type stores its list through an InitData method. In mode 1 that method also reloads
        // mSelectedDic from GetDicAll; in other modes it resets onlyOne. Types 5 to 8 use the same
        // stores as types 1 to 4.
        if (type == 1)
        {
            List<PublicClass.MilitaryGeneralData> mListMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetMilitaryGeneralData();
            baseNum = mListMilitaryGeneralData.Count;
            InitDataMilitaryGeneral(mListMilitaryGeneralData);
        }
        else if (type == 2)
        {
            List<PublicClass.EquipmentData> mListEquipmentData = HRLogicRefinFurnace.GetInstance().GetEquipmentData();
            baseNum = mListEquipmentData.Count;
            InitData(mListEquipmentData);
        }
        else if (type == 3)
        {
            List<PublicClass.BagData> mListBagData = HRLogicRefinFurnace.GetInstance().GetBagData();
            baseNum = mListBagData.Count;
            InitDataBag(mListBagData);
        }
        else if (type == 4)
        {
            List<PublicClass.FashionBag> mListBagData = HRLogicFashion.GetInstance().GetmListFashionBag(0);
            baseNum = mListBagData.Count;
            InitDataFashion(mListBagData);
        }
        else if (type == 5)
        {
            List<PublicClass.MilitaryGeneralData> mListMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetRebirthData();
            baseNum = mListMilitaryGeneralData.Count;
            InitDataMilitaryGeneral(mListMilitaryGeneralData);
        }
        else if (type == 6)
        {
            List<PublicClass.EquipmentData> mListEquipmentData = HRLogicRefinFurnace.GetInstance().GetRebirthEquipmentData();
            baseNum = mListEquipmentData.Count;
            InitData(mListEquipmentData);
        }
        else if (type == 7)
        {
            List<PublicClass.BagData> mListBagData = HRLogicRefinFurnace.GetInstance().GetRebirthtBagData();
            baseNum = mListBagData.Count;
            InitDataBag(mListBagData);
        }
        else if (type == 8)
        {
            List<PublicClass.FashionBag> mListBagData = HRLogicFashion.GetInstance().GetmListFashionBag(3);
            baseNum = mListBagData.Count;
            InitDataFashion(mListBagData);
        }

        //没有数据
        if (addNum <= 0)
        {
            // Each type from 1 to 8 has its own warning key, and any other type shows none. A
            // negative addNum counts as empty.
            if (type == 1)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError1"));
            }
            else if (type == 2)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError2"));
            }
            else if (type == 3)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError3"));
            }
            else if (type == 4)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError4"));
            }
            else if (type == 5)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError5"));
            }
            else if (type == 6)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError6"));
            }
            else if (type == 7)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError7"));
            }
            else if (type == 8)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError8"));
            }
        }

        // With no data the wrap content is neither resized nor reset. Otherwise maxNum takes the
        // list size (12 generals give 12) and first starts at 0.
        if (baseNum > 0)
        {
            JALTENORWrapContent mWrapContent = mItems.GetComponent<JALTENORWrapContent>();
            mWrapContent.maxNum = baseNum;
            mWrapContent.first = 0;
            mWrapContent.updateItemCallback = OnInitMoveItemData;
            mWrapContent.clickCallback = OnClickPanelButton;
            // Callbacks and maxNum are assigned before Reset, so the reset works with the new list
            // and handlers.
            mWrapContent.Reset(true, true);
        }
        // The waiting screen is hidden whether or not the list had data.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    // 注册消息
    void RegisterMessage()
    {
        // Each name matches a handler method in this class with the same name.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUILoadingBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessDownSwitchAll");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnFriendInitNetWork");
    }

    // 返回加载UI资源数据
    void ReturnUILoadingBack(Notification ev)
    {
        SetMsgOverFlag(true);
    }

    void ProcessDownSwitchAll(Notification ev)
    {
        // Mode 1 shows the logic's temporary pick count out of five, as in prefix + 3 + "/5".
        // Other modes read ev.data as ResultData and show 1/1 only when Detail is "1", otherwise
        // 0/1.
        if (mListType == 1)
        {
            int isSelect = HRLogicRefinFurnace.GetInstance().GetDicAllTemporary();
            SetBottomTextState(mHowManyLabel + isSelect + "/5");
        }
        else
        {
            ResultData resultData = (ResultData)ev.data;
            if (resultData.Detail == "1")
            {
                SetBottomTextState(mHowManyLabel + "1/1");
            }
            else
            {
                SetBottomTextState(mHowManyLabel + "0/1");
            }
        }
    }

    // 选择部队
    private void BtnSelectMilitary(UnityEngine.GameObject clickBtn)
    {
        // Each tab handler runs the same steps in order: stop the scroll spring, call
        // SetNowDownID(-1), reset the logic's picks, destroy the rows, rebuild through SetHowMany,
        // then record selectType for ReturnFriendInitNetWorkIe.
        if (mPanelMove.GetComponent<SpringPanel>() != null)
        {
            mPanelMove.GetComponent<SpringPanel>().enabled = false;
        }

        SetNowDownID(-1);
        HRLogicRefinFurnace.GetInstance().RefinResetData();
        PublicFunction.DestoryTargeAllChildren(mItems);
        SetHowMany(1);
        selectType = 1;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    // 选择装备
    private void BtnSelectEquipment(UnityEngine.GameObject clickBtn)
    {
        if (mPanelMove.GetComponent<SpringPanel>() != null)
        {
            mPanelMove.GetComponent<SpringPanel>().enabled = false;
        }
        SetNowDownID(-1);
        HRLogicRefinFurnace.GetInstance().RefinResetData();
        PublicFunction.DestoryTargeAllChildren(mItems);
        // Tab 2 builds type 6 when mListType is 2, and type 2 otherwise.
        SetHowMany(2);
        selectType = 2;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    // 选择时装
    private void BtnSelectFashion(UnityEngine.GameObject clickBtn)
    {
        if (mPanelMove.GetComponent<SpringPanel>() != null)
        {
            mPanelMove.GetComponent<SpringPanel>().enabled = false;
        }
        SetNowDownID(-1);
        HRLogicRefinFurnace.GetInstance().RefinResetData();
        PublicFunction.DestoryTargeAllChildren(mItems);
        // Tab 4 builds fashion type 8 when mListType is 2, and type 4 otherwise. InitData adds
        // this tab in both modes.
        SetHowMany(4);
        selectType = 4;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    // 选择宝物
    private void BtnSelectTreasure(UnityEngine.GameObject clickBtn)
    {
        if (mPanelMove.GetComponent<SpringPanel>() != null)
        {
            mPanelMove.GetComponent<SpringPanel>().enabled = false;
        }

        SetNowDownID(-1);
        HRLogicRefinFurnace.GetInstance().RefinResetData();
        PublicFunction.DestoryTargeAllChildren(mItems);
        // Tab 3 builds bag type 7 when mListType is 2, and type 3 otherwise. InitData adds this
        // tab only in mode 1.
        SetHowMany(3);
        selectType = 3;
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }
    private void DealClickUIButton(UnityEngine.GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            UnityEngine.Debug.Log("点击" + clickBtn.name);
        }

        // Button1 to Button3 rebuild the list like the matching tab handlers but leave selectType
        // unchanged, so a later ReturnFriendInitNetWork rebuild uses the tab picked through the
        // top bar.
        if (clickBtn.name.Equals("Button1"))//部队
        {
            if (mPanelMove.GetComponent<SpringPanel>() != null)
            {
                mPanelMove.GetComponent<SpringPanel>().enabled = false;
            }
            SetNowDownID(-1);
            HRLogicRefinFurnace.GetInstance().RefinResetData();
            PublicFunction.DestoryTargeAllChildren(mItems);
            SetHowMany(1);

        }
        else if (clickBtn.name.Equals("Button2"))//装备
        {
            if (mPanelMove.GetComponent<SpringPanel>() != null)
            {
                mPanelMove.GetComponent<SpringPanel>().enabled = false;
            }
            SetNowDownID(-1);
            HRLogicRefinFurnace.GetInstance().RefinResetData();
            PublicFunction.DestoryTargeAllChildren(mItems);
            SetHowMany(2);

        }
        else if (clickBtn.name.Equals("Button3"))//宝物
        {
            if (mPanelMove.GetComponent<SpringPanel>() != null)
            {
                mPanelMove.GetComponent<SpringPanel>().enabled = false;
            }

            SetNowDownID(-1);
            HRLogicRefinFurnace.GetInstance().RefinResetData();
            PublicFunction.DestoryTargeAllChildren(mItems);
            SetHowMany(3);

        }
        else if (clickBtn.name.Equals("ChatButton"))
        {
        }
        else if (clickBtn.name.Equals("BtnClose"))//点击关闭按钮
        {
            // Unlike ClickBtnLeftState, this branch neither resets the logic's picks nor destroys
            // the rows before closing.
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (clickBtn.name.Equals("Button4"))//时装待开
        {
            // Button4 shows a warning and builds no list.
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceFashionError"));
        }

    }

    private void InitData(UnityEngine.GameObject ui)
    {
        // mTag is read even when ui is null; the lookups below are not.
        mTag = HRLogicRefinFurnace.GetInstance().GetDownTagSwitch();
        if (ui != null)
        {
            HRLogicFriend.GetInstance().SetTag(1);
            // Searches every child, active or not, by exact name. If several share a name, the
            // last one found wins.
            UnityEngine.Transform[] temp = ui.GetComponentsInChildren<UnityEngine.Transform>(true);
            foreach (UnityEngine.Transform t in temp)
            {
                //UI初始化
                if (t.gameObject.name == "PanelMove")
                {
                    mPanelMove = t.gameObject;
                }
                else if (t.gameObject.name == "Items")
                {
                    mItems = t.gameObject;
                }
                else if (t.gameObject.name == "S1")
                {
                    mS1 = t.gameObject;
                }
            }

            mTypeList = HRLogicRefinFurnace.GetInstance().GetDownTypeSwitch();
            // Rows left from an earlier build are cleared before the first InitItem clones the
            // template again.
            PublicFunction.DestoryTargeAllChildren(mItems);
        }
        // GetNewType decides the mode: 1 gives the five-pick list with the bag tab, and other
        // values give the single pick without it.
        mListType = HRLogicRefinFurnace.GetInstance().GetNewType();
        // SetType(true) puts back this same bottom bar; SetType(false) clears it before the scene
        // is destroyed.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ClickBtnLeftState);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ClickBtnRightState);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UIRefinFurnaceLabe23"), ClickBtnCenterState);
        HRLogicMainUI.GetInstance().ShowPublicScene();
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        List<PublicClass.LabButtonData> mListButton = new List<PublicClass.LabButtonData>();
        PublicClass.LabButtonData mButtonData1 = new PublicClass.LabButtonData();
        PublicClass.LabButtonData mButtonData2 = new PublicClass.LabButtonData();
        PublicClass.LabButtonData mButtonData3 = new PublicClass.LabButtonData();
        PublicClass.LabButtonData mButtonData4 = new PublicClass.LabButtonData();
        mButtonData1.BtnName = PLocalization.Localize("UIRefinFurnaceBtnNameChooseMilitary");
        // A tab shows pressed when mTypeList is its normal or rebirth type. The military tab is
        // also pressed for -1, matching the default list that OnInitSceneData builds.
        if (mTypeList == 1 || mTypeList == 5 || mTypeList == -1)
        {
            mButtonData1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        }
        else
        {
            mButtonData1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        }
        mButtonData1.ClickCallback = BtnSelectMilitary;

        mButtonData2.BtnName = PLocalization.Localize("UIRefinFurnaceBtnNameChooseEquipment");
        if (mTypeList == 2 || mTypeList == 6)
        {
            mButtonData2.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        }
        else
        {
            mButtonData2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        }
        mButtonData2.ClickCallback = BtnSelectEquipment;

        mButtonData3.BtnName = PLocalization.Localize("UIRefinFurnaceLabeChooseBag");
        if (mTypeList == 3 || mTypeList == 7)
        {
            mButtonData3.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        }
        else
        {
            mButtonData3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        }
        mButtonData3.ClickCallback = BtnSelectTreasure;

        mButtonData4.BtnName = PLocalization.Localize("UIRefinFurnaceLabeChooseFashion");
        if (mTypeList == 4 || mTypeList == 8)
        {
            mButtonData4.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        }
        else
        {
            mButtonData4.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        }
        mButtonData4.ClickCallback = BtnSelectFashion;

        mListButton.Add(mButtonData1);
        mListButton.Add(mButtonData2);
        // Tab order is military, equipment, bag (mode 1 only), fashion.
        if (mListType == 1)
        {
            mHowManyLabel = PLocalization.Localize("UIRefinFurnaceLabeChooseMilitaryYes");
            
            // Mode 1 counts the picks already held, so 2 picks give prefix + "2/5". Other modes
            // show 1/1 when GetDownIdSwitch holds an id and 0/1 when it is -1.
            SetBottomTextState(mHowManyLabel + HRLogicRefinFurnace.GetInstance().GetDicAllCount().ToString() + "/5");
            mListButton.Add(mButtonData3);
        }
        else
        {
            if (HRLogicRefinFurnace.GetInstance().GetDownIdSwitch() == -1)
            {
                SetBottomTextState(mHowManyLabel + "0/1");
            }
            else
            {
                SetBottomTextState(mHowManyLabel + "1/1");
            }
        }
        mListButton.Add(mButtonData4);
        HRLogicMainUI.GetInstance().SetTopButtonState(mListButton);
    }

    /// <summary>
    /// 克隆物品
    /// </summary>
    private void CloneItem()
    {
        // Nothing is cloned when mS1 was not found. Setting transform.parent keeps world values,
        // so the copy's local position, scale and rotation are copied from the template
        // afterwards.
        if (mS1 != null)
        {
            UnityEngine.GameObject copy;
            copy = UnityEngine.Object.Instantiate(mS1) as UnityEngine.GameObject;
            copy.transform.parent = mItems.transform;
            copy.transform.localPosition = mS1.transform.localPosition;
            copy.transform.localScale = mS1.transform.localScale;
            copy.transform.localEulerAngles = mS1.transform.localEulerAngles;
        }
    }

    // 刷新类型
    private void SetType(bool bl)
    {
        // true rebuilds this scene's bottom bar. false clears the bar and puts back two top tabs,
        // refining and rebirth, bound to HRSceneRefinFurnace handlers; refining is pressed when
        // GetNewType is 1, and rebirth otherwise.
        if (bl)
        {
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ClickBtnLeftState);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ClickBtnRightState);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UIRefinFurnaceLabe23"), ClickBtnCenterState);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        }
        else
        {
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, string.Empty, null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, string.Empty, null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            List<PublicClass.LabButtonData> mButtns = new List<PublicClass.LabButtonData>();
            PublicClass.LabButtonData mButtonRefining = new PublicClass.LabButtonData();
            PublicClass.LabButtonData mButtonRebirth = new PublicClass.LabButtonData();
            mButtonRefining.BtnName = PLocalization.Localize("UIRefinFurnaceMenuTagRefining");
            mButtonRefining.ClickCallback = HRSceneRefinFurnace.GetInstance().OnClickBtnRefining;

            mButtonRebirth.BtnName = PLocalization.Localize("UIRefinFurnaceMenuTagRebirth");
            mButtonRebirth.ClickCallback = HRSceneRefinFurnace.GetInstance().OnClickBtnRebirth;

            if (HRLogicRefinFurnace.GetInstance().GetNewType() == 1)
            {
                mButtonRefining.BtnType = JALTENORImageButton.BTNTYPE.Downed;
                mButtonRebirth.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            }
            else
            {
                mButtonRefining.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                mButtonRebirth.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            }

            mButtns.Add(mButtonRefining);
            mButtns.Add(mButtonRebirth);
            HRLogicMainUI.GetInstance().SetTopButtonState(mButtns);
        }
    }

    private void ClickBtnLeftState(UnityEngine.GameObject click)
    {
        // If the refine furnace scene is open, it is moved 1000 units left on local x and the tag
        // notification is posted; the steps after this block run even when the scene is not found.
        GTScene mHRSceneRefinFurnace = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneRefinFurnace));
        if (mHRSceneRefinFurnace != null)
        {
            mHRSceneRefinFurnace.transform.localPosition = new UnityEngine.Vector3(mHRSceneRefinFurnace.transform.localPosition.x - 1000,
                mHRSceneRefinFurnace.transform.localPosition.y, mHRSceneRefinFurnace.transform.localPosition.z);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnsETMenuTag", null);
        }
        // The bar is handed back, mDownType is refreshed, the picks are reset and the rows
        // destroyed, all before this scene is destroyed.
        SetType(false);
        SetNowDownID(-1);
        SetDownType(1);
        HRLogicRefinFurnace.GetInstance().RefinResetData();
        PublicFunction.DestoryTargeAllChildren(mItems);
        GTSceneManager.GetInstance().DestoryScene(this);
    }

    private void ClickBtnRightState(UnityEngine.GameObject click)
    {
        // Switches to the home scene; this handler neither resets the picks nor destroys this
        // scene.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene, true, null, true);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }

    private void ClickBtnCenterState(UnityEngine.GameObject click)
    {
        GTScene  mHRSceneRefinFurnace = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneRefinFurnace));
        if (mHRSceneRefinFurnace != null)
        {
            mHRSceneRefinFurnace.transform.localPosition = new UnityEngine.Vector3(mHRSceneRefinFurnace.transform.localPosition.x - 1000,
                mHRSceneRefinFurnace.transform.localPosition.y, mHRSceneRefinFurnace.transform.localPosition.z);
            
        }
        SetType(false);
        // Mode 2 commits the single pick with SetDownIdSwitch and SendIconSwitch, while other
        // modes send all picks with SendIconSwitchAll. The scene is destroyed afterwards in either
        // case.
        if (mListType == 2)
        {
            HRLogicRefinFurnace.GetInstance().SetDownIdSwitch();
            HRLogicRefinFurnace.GetInstance().SendIconSwitch("SendIconReplace");
        }
        else
        {
            HRLogicRefinFurnace.GetInstance().SendIconSwitchAll("SendIconReplaceAll");
        }
        
        GTSceneManager.GetInstance().DestoryScene(this);
    }

    private void SetHowMany(int type)
    {
        // Each tab writes its list type to the switch before InitItem, because InitItem's
        // SetDownType reads it back. Type 1 takes the normal list only when mListType is 1, while
        // types 2 to 4 take the rebirth list only when mListType is 2. A type outside 1 to 4
        // builds nothing.
        if (mHowManyLabel != null)
        {
            if (type == 1)
            {
                mHowManyLabel = PLocalization.Localize("UIRefinFurnaceLabeChooseMilitaryYes");
                if (mListType == 1)
                {
                    HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(1);
                    InitItem(mMilitaryGeneralDataNum, 1);
                }
                else
                {
                    HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(5);
                    InitItem(mRebirthDataNum, 5);
                }

            }
            else if (type == 2)
            {
                mHowManyLabel = PLocalization.Localize("UIRefinFurnaceLabeChooseEquipmentYes");
                if (mListType == 2)
                {
                    HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(6);
                    InitItem(mRebirthEquipmentDataNum, 6);
                }
                else
                {
                    HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(2);
                    InitItem(mEquipmentDataNum, 2);
                }
                

            }
            else if (type == 3)
            {
                mHowManyLabel = PLocalization.Localize("UIRefinFurnaceLabeChooseBagYes");
                if (mListType == 2)
                {
                    HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(7);
                    InitItem(mRebirthBagDataNum, 7);
                }
                else
                {
                    HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(3);
                    InitItem(mBagDataNum, 3);
                }

            }
            else if (type == 4)
            {
                mHowManyLabel = PLocalization.Localize("UIRefinFurnaceLabeChooseFashionYes");
                if (mListType == 2)
                {
                    HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(8);
                    InitItem(mRebirthFashionDataNum, 8);
                }
                else
                {
                    HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(4);
                    InitItem(mFashionDataNum, 4);
                }
                
            }
        }
        // The counter restarts at zero after every rebuild, as in prefix + "0/5" in mode 1 or
        // prefix + "0/1" otherwise. Mode 1 also calls SendIconSwitchAll.
        if (mListType == 1)
        {
            SetBottomTextState(mHowManyLabel + "0/5");
            HRLogicRefinFurnace.GetInstance().SendIconSwitchAll("SendIconReplaceAll");
        }
        else
        {
            SetBottomTextState(mHowManyLabel + "0/1");
        }
    }

    private void SetBottomTextState(string str)
    {
        HRLogicMainUI.GetInstance().SetBottomTextState(str);
    }

    public void SetNowDownID(int id)
    {
    }

    public void SetDownType(int type)
    {
        mDownType = HRLogicRefinFurnace.GetInstance().GetDownTypeSwitch();
    }

    /// <summary>
    /// 初始化改造装备数据
    /// </summary>
    /// <param name="listEquipmentData"></param>
    public void InitData(List<PublicClass.EquipmentData> listEquipmentData)
    {
        // In mode 1 the old dictionary is cleared and then replaced by GetDicAll, so the rows
        // drawn afterwards show ticks from the logic's picks. In other modes onlyOne goes back to
        // 0.
        if (mListType == 1)
        {
            mSelectedDic.Clear();
            mSelectedDic = HRLogicRefinFurnace.GetInstance().GetDicAll();
            
        }
        else
        {
            onlyOne = 0;
            
        }
        mListEquipmentData = listEquipmentData;
    }

    // 初始化军队改造数据
    public void InitDataMilitaryGeneral(List<PublicClass.MilitaryGeneralData> listMilitaryGeneralData)
    {

        // Same selection handling as the equipment overload; stores the general or rebirth general
        // list for types 1 and 5.
        if (mListType == 1)
        {
            mSelectedDic.Clear();
            mSelectedDic = HRLogicRefinFurnace.GetInstance().GetDicAll();
            
        }
        else
        {
            onlyOne = 0;
        }
        mListMilitaryGeneralData = listMilitaryGeneralData;

    }

    // 选择到时装数据

    public void InitDataFashion(List<PublicClass.FashionBag> FashionData)
    {
        // Same selection handling; stores the fashion bag list for types 4 and 8.
        if (mListType == 1)
        {
            mSelectedDic.Clear();
            mSelectedDic = HRLogicRefinFurnace.GetInstance().GetDicAll();

        }
        else
        {
            onlyOne = 0;
        }
        mListFashionData = FashionData;
    }
    /// <summary>
    /// 初始化改造宝物数据
    /// </summary>
    /// <param name="bagData"></param>
    public void InitDataBag(List<PublicClass.BagData> bagData)
    {

        // Same selection handling; stores the bag list for types 3 and 7.
        if (mListType == 1)
        {
            mSelectedDic.Clear();
            mSelectedDic = HRLogicRefinFurnace.GetInstance().GetDicAll();
            
        }
        else
        {
            onlyOne = 0;
        }
        mListBagData = bagData;
    }

    /// <summary>
    /// 调用一下
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="index"></param>
    public void InitItemData(UnityEngine.GameObject obj, int index)
    {
        // In mode 1 the tick follows mSelectedDic for this index. ClictSelect keys entries by the
        // number parsed from the row name, so a row's name and its data index must agree for the
        // ticks to line up.
        if (mListType == 1)
        {
            UnityEngine.GameObject SelectState = GetState(obj);
            if (mSelectedDic.ContainsKey(index))
            {
                SelectState.SetActive(true);
            }
            else
            {
                SelectState.SetActive(false);
            }
            
        }

        // Lookups use fixed child paths in the row prefab. GeneralData, TreasureData, FashionData,
        // SelectAll and Select must exist, because .gameObject is read from them without a null
        // check.
        mLevel1 = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "TreasureData/Level");
        mLevel = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "GeneralData/Level");
        mAdvancedLv = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "GeneralData/AdvancedLv");
        mHP = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "GeneralData/HP");
        mDamage = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "GeneralData/Damage");
        mTypeLabel = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "GeneralData/TypeSprite/TypeLabel");
        mGeneralData = PublicFunction.GetComponentByLocalPath<UnityEngine.Transform>(obj, "GeneralData").gameObject;
        mTreasureData = PublicFunction.GetComponentByLocalPath<UnityEngine.Transform>(obj, "TreasureData").gameObject;
        mFashionData = PublicFunction.GetComponentByLocalPath<UnityEngine.Transform>(obj, "FashionData").gameObject;
        mName = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "GeneralData/Name");
        mPortrait = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "GeneralData/PortraitBk/Portrait");
        mLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "TreasureData/LabelName");
        mLabelText2 = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "TreasureData/LabelText2");
        mCampSprite = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "GeneralData/InfoBack/SpritePanelCamp/CampSprite");
        mSpriteGoods = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "TreasureData/SpriteGoods");
        mSpriteGoodsCase = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "TreasureData/SpriteGoodsCase");
        mPortraitBk = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "GeneralData/PortraitBk");
        mSpriteStar1 = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "GeneralData/SpriteStar1");
        UnityEngine.GameObject SelectAll = PublicFunction.GetComponentByLocalPath<UnityEngine.Transform>(obj, "SelectAll").gameObject;
        UnityEngine.GameObject Select = PublicFunction.GetComponentByLocalPath<UnityEngine.Transform>(obj, "Select").gameObject;

        // The fashion widgets are looked up under FashionData, which was found just above.
        mFashionName = PublicFunction.GetComponentByLocalPath<UILabel>(mFashionData, "Name");
        mFashionLv = PublicFunction.GetComponentByLocalPath<UILabel>(mFashionData, "Level");
        mFashionContent = PublicFunction.GetComponentByLocalPath<UILabel>(mFashionData, "LabelTZ");
        mFashionDamage = PublicFunction.GetComponentByLocalPath<UILabel>(mFashionData, "Damage");
        mFashionHP = PublicFunction.GetComponentByLocalPath<UILabel>(mFashionData, "HP");
        mFashionWF = PublicFunction.GetComponentByLocalPath<UILabel>(mFashionData, "WF");
        mFashionMF = PublicFunction.GetComponentByLocalPath<UILabel>(mFashionData, "MF");
        mFashionSprite = PublicFunction.GetComponentByLocalPath<UISprite>(mFashionData, "PortraitBk/Portrait");
        mFashionSpriteQ = PublicFunction.GetComponentByLocalPath<UISprite>(mFashionData, "PortraitBk");
        
        // SelectAll is shown only in mode 1 and Select only in mode 2; any other mode hides both.
        SelectAll.gameObject.SetActive(false);
        if (mListType == 1)
        {
            SelectAll.gameObject.SetActive(true);
        }

        Select.gameObject.SetActive(false);
        if (mListType == 2)
        {
            Select.gameObject.SetActive(true);
        }

        // Fills the panel that matches mDownType from the list stored for it.
        SetTypeInit(index);

        // A reused row gets its toggle switched on when its name equals the stored pick id, and
        // that toggle becomes mPastObj. A row whose name does not match is not switched off here.
        if (mListType == 2)
        {
            int id = HRLogicRefinFurnace.GetInstance().GetDownIdSwitch();
            if (obj.name.Equals(id.ToString()))
            {
                UIToggle mTog = PublicFunction.GetComponentByLocalPath<UIToggle>(obj.gameObject, "Select");
                
                mTog.value = true;
                mPastObj = mTog;
            }
        }
        
    }

    // 设置物品状态
    private UnityEngine.GameObject GetState(UnityEngine.GameObject obj)
    {
        // Rows must carry SelfRefinFurnaceIco; its Select object is the tick that is shown or
        // hidden.
        UnityEngine.GameObject Select = null;
        SelfRefinFurnaceIco bntMilitary = obj.GetComponent<SelfRefinFurnaceIco>();
        Select = bntMilitary.Select;
        return Select;
    }

    private void SetStars(int num)
    {
        // Width grows by 32 per star at a fixed height of 32, so 4 stars give 128 by 32.
        mSpriteStar1.SetDimensions(num * 32, 32);
    }

    private void SetTypeInit(int index)
    {
        // -1 is drawn as the general list, matching the default build. When index is past the end
        // of the list, the panel is still switched but its widgets keep their earlier content.
        if (mDownType == 1 || mDownType == 5 || mDownType == -1)
        {
            mGeneralData.SetActive(true);
            mTreasureData.SetActive(false);
            mFashionData.SetActive(false);
            if (mListMilitaryGeneralData.Count > index)
            {
                if (mLevel != null)
                {
                    mLevel.text = "Lv." + mListMilitaryGeneralData[index].Lv;
                }
                if (mAdvancedLv != null)
                {
                    mAdvancedLv.text = "[b]+" + mListMilitaryGeneralData[index].LvUp;
                }
                if (mName != null)
                {
                    mName.text = mListMilitaryGeneralData[index].Name;
                    HRSceneManager.GetInstance().SetPublicLabelColor(mName, mListMilitaryGeneralData[index].Quality);
                }
                if (mSpriteStar1 != null)
                {
                    // Only star values 1 to 5 resize the sprite; any other value leaves the width
                    // from the previous row.
                    int star = mListMilitaryGeneralData[index].Star;
                    if (star == 5)
                    {
                        SetStars(5);
                    }
                    else if (star == 4)
                    {
                        SetStars(4);
                    }
                    else if (star == 3)
                    {
                        SetStars(3);
                    }
                    else if (star == 2)
                    {
                        SetStars(2);
                    }
                    else if (star == 1)
                    {
                        SetStars(1);
                    }
                }
                if (mCampSprite != null)
                {
                    mCampSprite.gameObject.SetActive(true);
                    HRSceneManager.GetInstance().SetPublicCampType(mCampSprite, mListMilitaryGeneralData[index].Camp);
                }

                if (mPortrait != null)
                {
                    // The image id is looked up from the general id, then drawn with the quality
                    // into the portrait and its frame.
                    int imageID = HRLogicTips.GetInstance().GetPropsImageIDForID(mListMilitaryGeneralData[index].GeneralId, MakeAssetType.PropIcon);
                    HRSceneManager.GetInstance().SetPublicIconImage(mListMilitaryGeneralData[index].GeneralId, mPortrait, imageID, mPortraitBk, mListMilitaryGeneralData[index].Quality, true, true);
                }

                // These three labels must exist in the row, because they are set without a null
                // check.
                mDamage.text = mListMilitaryGeneralData[index].Atk.ToString();
                mHP.text = mListMilitaryGeneralData[index].HP.ToString();
                mTypeLabel.text = "[b]" + PLocalization.Localize("UIPublicTextPropTypeName3");
            }
        }
        else if (mDownType == 2 || mDownType == 6)
        {
            mGeneralData.SetActive(false);
            mTreasureData.SetActive(true);
            mFashionData.SetActive(false);
            // Equipment is shown in the TreasureData panel and coloured by its Quality.
            if (mListEquipmentData.Count > index)
            {
                if (mLabelName != null)
                {
                    mLabelName.text = mListEquipmentData[index].EquipName;
                    HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, mListEquipmentData[index].Quality);
                }
                if (mLevel1 != null)
                {
                    mLevel1.text = "Lv." + mListEquipmentData[index].GoodsLv;
                }
                if (mLabelText2 != null)
                {
                    mLabelText2.text = mListEquipmentData[index].Depict;
                }
                if (mSpriteGoods != null)
                {
                    if (mListType == 1)
                    {
                        int imageID = HRLogicTips.GetInstance().GetPropsImageIDForID(mListEquipmentData[index].EquipMainId, MakeAssetType.PropIcon);
                        HRSceneManager.GetInstance().SetPublicIconImage(mListEquipmentData[index].EquipMainId, mSpriteGoods, imageID, mSpriteGoodsCase, mListEquipmentData[index].Quality, true, true, false);
                    }
                    else
                    {
                        int imageID1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mListEquipmentData[index].EquipMainId, MakeAssetType.PropIcon);
                        HRSceneManager.GetInstance().SetPublicIconImage(mListEquipmentData[index].EquipMainId, mSpriteGoods, imageID1, mSpriteGoodsCase, mListEquipmentData[index].Quality, true, true, false);
                    }
                }
            }
        }
        else if (mDownType == 3 || mDownType == 7)
        {
            mGeneralData.SetActive(false);
            mTreasureData.SetActive(true);
            mFashionData.SetActive(false);
            if (mListBagData.Count > index)
            {
                if (mLabelName != null)
                {
                    mLabelName.text = mListBagData[index].GoodsName;
                    // Bag colour comes from GoodsStar minus one passed through StarConditions, so
                    // GoodsStar 3 gives StarConditions(2); the same value colours the icon frame
                    // below.
                    int returnStar = mListBagData[index].GoodsStar - 1;
                    returnStar = PublicFunction.StarConditions(returnStar);
                    HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, returnStar);
                }
                if (mLabelText2 != null)
                {
                    mLabelText2.text = mListBagData[index].GoodsText;
                }
                if (mLevel1 != null)
                {
                    mLevel1.text = "Lv." + mListBagData[index].GoodsLv;
                }
                if (mSpriteGoods != null)
                {
                    int imageID = HRLogicTips.GetInstance().GetPropsImageIDForID(mListBagData[index].GoodsId, MakeAssetType.PropIcon);
                    int returnStar1 = mListBagData[index].GoodsStar - 1;
                    returnStar1 = PublicFunction.StarConditions(returnStar1);
                    HRSceneManager.GetInstance().SetPublicIconImage(mListBagData[index].GoodsId, mSpriteGoods, imageID, mSpriteGoodsCase, returnStar1, true, true, false);
                }
            }
        }
        else if (mDownType == 4 || mDownType == 8)//时装数据
        {
            mGeneralData.SetActive(false);
            mTreasureData.SetActive(false);
            mFashionData.SetActive(true);
            if (mListFashionData.Count > index)
            {
                // Fashion text and stats come from the definition HRXmlEquipment returns for
                // FashionID, and the name and frame colour use Stars minus one.
                PublicClass.FashionData mMFash = HRXmlEquipment.GetInstance().GetFashionDataforID(mListFashionData[index].FashionID);
                if (mFashionLv != null)
                {
                    mFashionLv.text = "Lv." + mListFashionData[index].Level;
                }
                if (mFashionName != null)
                {
                    mFashionName.text = mMFash.Fashion;
                    HRSceneManager.GetInstance().SetPublicLabelColor(mFashionName, (mMFash.Stars - 1));
                }

                if (mFashionSprite != null)
                {
                    HRSceneManager.GetInstance().SetPublicIconImage(mMFash.FashionID, mFashionSprite, mMFash.IconID, mFashionSpriteQ, (mMFash.Stars - 1), true, true);
                }

                // Each stat is its base plus Level times its per-level bonus, so Atk 100 with
                // AtkAdd 5 at Level 3 shows 115. Command, Str and Ints go through CountNumType
                // into the localized format.
                mFashionContent.text = string.Format(PLocalization.Localize("UIRefinFurnaceFashionInfo"),
                    HRLogicFashion.GetInstance().CountNumType(mMFash.Command + mListFashionData[index].Level * mMFash.CommandAdd),
                    HRLogicFashion.GetInstance().CountNumType(mMFash.Str + mListFashionData[index].Level * mMFash.StrAdd),
                    HRLogicFashion.GetInstance().CountNumType(mMFash.Ints + mListFashionData[index].Level * mMFash.IntsAdd));

                mFashionDamage.text = (mMFash.Atk + mListFashionData[index].Level * mMFash.AtkAdd).ToString();
                mFashionHP.text = (mMFash.HP + mListFashionData[index].Level * mMFash.HPAdd).ToString();
                mFashionWF.text = (mMFash.Def + mListFashionData[index].Level * mMFash.DefAdd).ToString();
                mFashionMF.text = (mMFash.Magdef + mListFashionData[index].Level * mMFash.MagDefAdd).ToString();
            }
        }
    }

    private void SetGoodsClassify(int type, int index)
    {

    }
    
    
    

    /// <summary>
    /// 多选单选判断
    /// </summary>
    /// <param name="click"></param>
    private void ClictSelect(UnityEngine.GameObject click)
    {
        // click is the Select or SelectAll child, so its parent is the row whose name gives the
        // index. A name that is not a number gives 0.
        if (mListType == 1)
        {
            UnityEngine.GameObject Select = GetState(click.transform.parent.gameObject);
            int index = 0;
            int.TryParse(click.transform.parent.name ,out index);
            // Clicking a ticked row removes it, and an unticked row is added only while fewer than
            // five are held; a sixth pick shows a warning and leaves the set unchanged. After each
            // change, the whole dictionary goes to SendDownIdSwitchAll.
            if (mSelectedDic.ContainsKey(index))
            {
                Select.SetActive(false);
                mSelectedDic.Remove(index);
                HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", mSelectedDic, 1);
            }
            else
            {
                if (mSelectedDic.Count < 5)
                {
                    mSelectedDic.Add(index, index);
                    HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", mSelectedDic, 1);
                    Select.SetActive(true);
                }
                else
                {
                    string error = string.Empty;
                    // The warning key is chosen by the switch value, 1 to 4.
                    int mNum = HRLogicRefinFurnace.GetInstance().GetDownTypeSwitch();
                    if (mNum == 1)
                    {
                        error = PLocalization.Localize("UIRefinFurnaceLabeChooseEquipmentYesAll1");
                    }
                    else if (mNum == 2)
                    {
                        error = PLocalization.Localize("UIRefinFurnaceLabeChooseEquipmentYesAll2");
                    }
                    else if (mNum == 3)
                    {
                        error = PLocalization.Localize("UIRefinFurnaceLabeChooseEquipmentYesAll3");
                    }
                    else if (mNum == 4)
                    {
                        error = PLocalization.Localize("UIRefinFurnaceLabeChooseEquipmentYesAll4");
                    }
                    HRSceneManager.GetInstance().AddDisplayWarmingText(error);
                }
            }
        }
        else
        {
            // Single pick: the row number is sent with mDownType and 1 before the toggles are
            // adjusted.
            int.TryParse(click.transform.parent.name, out mNowDownID);
            HRLogicRefinFurnace.GetInstance().SendDownIdSwitch("ProcessDownSwitchAll", mNowDownID, mDownType, 1);
            UIToggle mtoggle = PublicFunction.GetComponentByLocalPath<UIToggle>(click.transform.parent.gameObject, "Select");
            if (mPastObj != null && mtoggle != null)
            {
                // Clicking the picked row again sends -1 with 0 when its toggle now reads false,
                // which clears the pick. Picking a different row turns the new toggle on and the
                // old one off, so one row stays picked. On the first click there is no earlier
                // toggle, so the new one is only remembered.
                if (mPastObj.Equals(mtoggle))
                {
                    if (mtoggle.value == true)
                    {
                        mtoggle.value = true;
                    }
                    else if (mtoggle.value == false)
                    {
                        mtoggle.value = false;
                        HRLogicRefinFurnace.GetInstance().SendDownIdSwitch("ProcessDownSwitchAll", -1, mDownType, 0);
                    }
                }
                else
                {
                    mtoggle.value = true;
                    mPastObj.value = false;
                }
            }
            mPastObj = mtoggle;
            if (onlyOne == 0)
            {
                onlyOne = 1;
            }
        }
    }




    /// <summary>
    /// 调用 物品克隆
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    public void OnInitMoveItemData(UnityEngine.GameObject item, int index)
    {
        // mListType is reread from the logic for every row, so rows drawn after a mode change
        // there follow the new mode.
        mListType = HRLogicRefinFurnace.GetInstance().mListType;
        
        InitItemData(item, index);
    }

    public void OnClickPanelButton(UnityEngine.GameObject click)
    {
        // Only the Select and SelectAll children trigger a pick. Both go to ClictSelect, which
        // chooses single or multi pick by mListType.
        if (click.gameObject.name == "Select")
        {
            ClictSelect(click);
        }
        else if (click.gameObject.name == "SelectAll")
        {
            ClictSelect(click);
        }
        
    }
}
