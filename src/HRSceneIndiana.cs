/*
 * Runs a treasure-composition screen. It loads a panel prefab, reads treasure data from
 * HRLogicIndiana, and shows it in two JALTENORWrapContent lists: a top strip of small icons, and a
 * main list whose cells show one treasure with up to six chip slots around it. OnInitMsgData
 * registers notification observers and requests the data; the reply hides the waiting screen.
 * OnInitSceneData caches nodes, sets up the shared main UI and builds both lists through
 * InitPropsList. Clicks go through DealClickUIButton. A compose request replies to
 * ReturnIndianaMixInitBack, which plays the chip-flying animation; after two seconds ShowUpdatas
 * opens the reward tip and rebuilds the lists. The current treasure id lives in HRLogicIndiana,
 * and every callback reads it back from there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// Scene controller built on GTScene's lifecycle hooks. Several registered notification names match
/// handler methods of the same name further down, and those handlers receive the replies to
/// requests sent through HRLogicIndiana.
/// </summary>
public class HRSceneIndiana : GTScene
{
    /// <summary>
    /// Each main-list cell in InitDataSelf copies the material textures of these two renderers into
    /// its SpriteMax1 and SpriteMax2 textures.
    /// </summary>
    private MeshRenderer mHeCheng001; //按钮的顶層icon，compond的立面
    private MeshRenderer mHeCheng002;

    /// <summary>
    /// The scroll view on this node is disabled while the novice guide for installing treasures is
    /// shown.
    /// </summary>
    protected GameObject mPanelMove;          //滑动的item
    /// <summary>
    /// Kept hidden. MixIndianaChip clones it as a three-second effect whenever a composition
    /// succeeds.
    /// </summary>
    protected GameObject mMaxMaya;
    protected GameObject mNewComMont;

    protected UILabel mLabelFreeWarTime;     //自由抢夺的剩余时间
    protected Dictionary<int, GameObject> mDicObjList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Maps a top-strip index to the cell object that was first filled for it. Later fills of the
    /// same index do not replace the entry.
    /// </summary>
    protected Dictionary<int, GameObject> mDicObjLists = new Dictionary<int, GameObject>();
    /// <summary>
    /// Host of the main wrap list. Its cells are filled by InitDataSelf, and its centre callback is
    /// WhenDragFinish1.
    /// </summary>
    protected GameObject mItemsChird;
    protected GameObject mItem;
    protected GameObject mGameObjectItem;
    /// <summary>
    /// Host of the top icon strip. Its cells are filled by InitItemData, and it is scrolled by
    /// AlignTheVerticalPosition.
    /// </summary>
    protected GameObject mGameObjectItems;
    protected GameObject mGameObjectViews;
    protected UILabel mLabelWearNum;             //宝物装备数量
    protected int mWearNum;
    protected int mWearMaxNum;

    protected UIScrollView mUIScrollView;

    /// <summary>
    /// The main-list cell currently taken as selected. A click, the centre callback, or
    /// InitDataSelf sets it when it fills the main treasure's cell. WhenDragFinish1 compares
    /// against it to ignore a repeat centring.
    /// </summary>
    protected GameObject mMainMaxObj;           //当前点击的宝物的obj
    /// <summary>
    /// Set to true when a click starts the selection change. The next WhenDragFinish1 then clears
    /// it instead of posting AlignTheVerticalPosition, so the top strip is not moved a second time.
    /// </summary>
    private bool mFinishType;
    /// <summary>
    /// Snapshot of HRLogicIndiana's type flag, taken in InitData. False selects list 1 from
    /// GetAllListIndianaData, and true selects list 2.
    /// </summary>
    protected bool mIndianaType;                //宝物装备、背包切换的数据结构
    protected int mMainSellId;                 //主按钮的Id
    protected UISprite mSpriteCase;              //装备框        

    private UISprite mMainSprite;               //主按钮的icon
    private GameObject mObjType1;               //子icon的obj
    private GameObject mObjType2;
    private GameObject mObjType3;
    private GameObject mObjType4;
    private GameObject mObjType5;
    private GameObject mObjType6;


    /// <summary>
    /// Chip ids per slot, indexed by WhereNum 1 to 6. A value of 0 means the slot has no chip, and
    /// MixIndianaChip only animates slots whose id is above 0.
    /// </summary>
    private int mIndianaId1;
    private int mIndianaId2;
    private int mIndianaId3;
    private int mIndianaId4;
    private int mIndianaId5;
    private int mIndianaId6;

    /// <summary>
    /// Held chip counts per slot, also indexed by WhereNum 1 to 6. They are read from
    /// HRLogicIndiana's record, while the ids come from HRXmlIndiana's record.
    /// </summary>
    private int mIndianaNum1;
    private int mIndianaNum2;
    private int mIndianaNum3;
    private int mIndianaNum4;
    private int mIndianaNum5;
    private int mIndianaNum6;




    /// <summary>
    /// Holds a whole IndianaData, not an id. Within one call it is switched between the list entry,
    /// the HRXmlIndiana record and the HRLogicIndiana record for the same EquipId.
    /// </summary>
    public PublicClass.IndianaData mMainIndianaId;

    /// <summary>
    /// Replaced in InitData by the list for the current type. Cell indexes from both wrap lists,
    /// and indexes parsed from cell names, point into this list.
    /// </summary>
    protected List<PublicClass.IndianaData> mListIndianaData = new List<PublicClass.IndianaData>();
    protected List<GameObject> mListObjData = new List<GameObject>();

    /// <summary>
    /// EquipId of the treasure being composed. Only OnClickBtn5 sets it, and ShowUpdatas reads it
    /// to open the reward tip.
    /// </summary>
    protected int mTipsID;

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
        // Stops a pending ShowUpdatas, so it cannot open a tip or post a rebuild after the scene
        // is gone.
        this.StopAllCoroutines();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Runs every frame. When the remaining seconds are positive, the label shows the localized
        // text with "{0}" replaced by a newline plus the formatted time. At 0 or below the label
        // is cleared, so an expired timer leaves no text.
        int LessTime = HRLogicIndiana.GetHRLogicIndiana().GetLessTime();
        string mTimeName = PublicFunction.TransTimeSecondIntToString(LessTime);
        if (mLabelFreeWarTime != null)
        {
            if (LessTime > 0)
            {
                mLabelFreeWarTime.text = PLocalization.Localize("UIPropsLabelTextTypeTimeLess").Replace("{0}", "\n" + mTimeName);
            }
            else
            {
                mLabelFreeWarTime.text = string.Empty;
            }
        }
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

        // Asks for the full list again. The reply arrives as InitIndianaMixInitBack, which
        // rebuilds both lists through InitPropsList.
        HRLogicIndiana.GetHRLogicIndiana().SendGetIndianaListAllData("InitIndianaMixInitBack");
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/Indiana/PanelIndiana.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // Observers are added before the request goes out, so the reply named below has a
        // registered handler when it arrives.
        RegisterMessage();

        // The waiting screen stays up until ReturnIndianaDataInitBack hides it and sets the
        // message-over flag.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicIndiana.GetHRLogicIndiana().SendGetIndianaListAllData("ReturnIndianaDataInitBack");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            // All paths are relative to this scene's root object and must match the prefab
            // hierarchy exactly.
            mGameObjectItems = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndiana/AnchorTopUp2/PanelMoveTip/Items").gameObject;
            mGameObjectItem = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndiana/AnchorTopUp2/PanelMoveTip/Items/Item").gameObject;
            mGameObjectViews = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndiana/AnchorTopUp2/PanelMoveTip").gameObject;
            mItemsChird = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndiana/AnchorList/PanelMove/ItemsChird").gameObject;
            mItem = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndiana/AnchorList/PanelMove/ItemsChird/Item").gameObject;
            mUIScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(gameObject, "PanelIndiana/AnchorTopUp2/PanelMoveTip");
            mPanelMove = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndiana/AnchorList/PanelMove").gameObject;
            mLabelFreeWarTime = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelIndiana/PanelBottom/CenterTOP/LabelFreeWarTime");

            mMaxMaya = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndiana/AnchorList/MaxMaya").gameObject;
            PFixParticle mMaxCaxParticle = PublicFunction.GetComponentByLocalPath<PFixParticle>(gameObject, "PanelIndiana/AnchorList/MaxMaya/Up");
            mHeCheng001 = PublicFunction.GetComponentByLocalPath<MeshRenderer>(gameObject, "PanelIndiana/AnchorList/MaxMaya/Boll/dt/hecheng01");
            mHeCheng002 = PublicFunction.GetComponentByLocalPath<MeshRenderer>(gameObject, "PanelIndiana/AnchorList/MaxMaya/Boll/dt/hecheng02");
            // The MaxMaya/Up particle is tied to the shared particle widget from the scene
            // manager. Cells reassign the separate Boll particle later.
            mMaxCaxParticle.widget = HRSceneManager.GetInstance().GetWidgetParticleBase();

            // MaxMaya is hidden at start because it serves only as the source that MixIndianaChip
            // clones.
            mMaxMaya.SetActive(false);

            mNewComMont = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndiana/AnchorList/NewComMont").gameObject;
            // If the guide step is shown around NewComMont, using its collider size as the
            // highlight area, dragging the main list is switched off.
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)HRLogicNoviceGuide.NOVICEGUIDETYPE.AN_ZHUANG_BAO_WU,
                mNewComMont.transform, (Vector2)mNewComMont.GetComponentInChildren<BoxCollider>().size, false, true))
            {
                mPanelMove.GetComponent<UIScrollView>().enabled = false;
            }

            if (mItem != null)
            {
                // The template cell is hidden; only the copies made by the wrap list are shown.
                mItem.SetActive(false);
            }


            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);                               //右上角远程信息按钮的显示与否
            HRLogicMainUI.GetInstance().SetBottomBtnState(false);                                    //右上角的4个按钮
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);                                   //是否关闭黑色编设置
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);                                   //页面是否需要设置显示为中央大板子
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);                            //方向按键的显示与否
            HRLogicMainUI.GetInstance().SetScrollBarState(null);                                     //设置滑动条
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(null);

            // Two top tabs are built. The first tab (Type1 label) calls OnClickBtn2, which selects
            // type true. The second tab (Type2 label) calls OnClickBtn1, which selects type false.
            List<PublicClass.LabButtonData> tmpLabButtonDataList = new List<PublicClass.LabButtonData>();

            PublicClass.LabButtonData tmp1LabButtonData = new PublicClass.LabButtonData();
            tmp1LabButtonData.BtnName = PLocalization.Localize("UIPropsLabelTextTypeTimeType1");
            tmp1LabButtonData.ClickCallback = OnClickBtn2;
            tmpLabButtonDataList.Add(tmp1LabButtonData);

            PublicClass.LabButtonData tmp2LabButtonData = new PublicClass.LabButtonData();
            tmp2LabButtonData.BtnName = PLocalization.Localize("UIPropsLabelTextTypeTimeType2");
            tmp2LabButtonData.ClickCallback = OnClickBtn1;
            tmpLabButtonDataList.Add(tmp2LabButtonData);

            // The tab matching the current type starts pressed. With type true the first tab is
            // Downed; with type false the second is.
            if (HRLogicIndiana.GetHRLogicIndiana().GetIndianaType())
            {
                tmp2LabButtonData.BtnType = JALTENORImageButton.BTNTYPE.Normal;
                tmp1LabButtonData.BtnType = JALTENORImageButton.BTNTYPE.Downed;
            }
            else
            {
                tmp2LabButtonData.BtnType = JALTENORImageButton.BTNTYPE.Downed;
                tmp1LabButtonData.BtnType = JALTENORImageButton.BTNTYPE.Normal;
            }

            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetTopButtonState(tmpLabButtonDataList);

            // The bottom bar is wired up: the left button goes back to the activity scene, the
            // right one goes home, and the centre one composes through OnClickBtn5.
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", OnClickBtn3);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", OnClickBtn4);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UIPropsLabelTextType9"), OnClickBtn5);

            HRLogicMainUI.GetInstance().ShowPublicScene(); //可以用来适目前 所在scene的界面

            // The lists are built before the tab red dots are set. Both read the current type and
            // the main id from HRLogicIndiana.
            InitPropsList();
            InitDataScript1();
        }
    }

    //场景状态显示
    private void OnClickBtn1(GameObject go)
    {
        // Only acts when the type actually changes, so tapping the active tab does not rebuild the
        // lists.
        if (HRLogicIndiana.GetHRLogicIndiana().GetIndianaType())
        {
            HRLogicIndiana.GetHRLogicIndiana().SetIndianaType(false);
            InitPropsList();
        }
    }
    private void OnClickBtn2(GameObject go)
    {
        if (!HRLogicIndiana.GetHRLogicIndiana().GetIndianaType())
        {
            HRLogicIndiana.GetHRLogicIndiana().SetIndianaType(true);
            InitPropsList();
        }
    }
    private void OnClickBtn3(GameObject go)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivity), PANELTYPE.PanelBoxNoEffect, true);
    }
    private void OnClickBtn4(GameObject go)
    {
        // The guide is closed before leaving for home, and then a refresh notice is posted for the
        // home scene.
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }
    private void OnClickBtn5(GameObject go)
    {
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        // A full bag cancels the composition before any data is read.
        if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
        {
            return;
        }
        int indianaId = HRLogicIndiana.GetHRLogicIndiana().GetMainIndianaId();
        PublicClass.IndianaData mIndiana = HRLogicIndiana.GetHRLogicIndiana().GetListIndianaData(indianaId);

        if (mIndiana != null)
        {
            mTipsID = mIndiana.EquipId;

            // Counts slots holding at least one chip, not total pieces. For example, with
            // ChipAllNum 4 and counts {2,0,1,1}, numint is 3, which is less than 4, so the warning
            // text is shown.
            int numint = 0;

            foreach (PublicClass.IndianaChipData mcip in mIndiana.ChipList.Values)
            {
                Debug.LogError("chip.ChipNum" + mcip.ChipNum);
                if (mcip.ChipNum > 0)
                {
                    numint++;
                }
            }
            Debug.LogError("data" + numint);

            if (numint >= mIndiana.ChipAllNum)
            {
                // The mix flag blocks repeat requests. It is set before sending, cleared in
                // ReturnIndianaMixInitBack on failure, and cleared by ShowUpdatas after a success.
                if (!HRLogicIndiana.GetHRLogicIndiana().GetIndianaMixType())
                {
                    HRLogicIndiana.GetHRLogicIndiana().SetIndianaMixType(true);
                    HRLogicIndiana.GetHRLogicIndiana().SendIndianaMixData("ReturnIndianaMixInitBack");
                }
                else
                {
                    //防止重复
                }
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError12"));
            }
        }
        else
        {
            Debug.LogError("抢夺的宝物id异常 id = " + indianaId);
        }
    }


    /// <summary>
    /// Sets the red-dot state of top buttons 0 and 1. The state is 0 when the matching treasure or
    /// scroll flag equals 1, otherwise -1.
    /// </summary>
    private void InitDataScript1()
    {
        //判断是否有宝物可收集
        if (HRLogicIndiana.GetHRLogicIndiana().GetIndianaTreasure() == 1)
        {
            HRLogicMainUI.GetInstance().SetTopButtonPointState(0, 0);
        }
        else
        {
            HRLogicMainUI.GetInstance().SetTopButtonPointState(0, -1);
        }
        //判断是是否有卷轴可收集
        if (HRLogicIndiana.GetHRLogicIndiana().GetIndianaScript() == 1)
        {
            HRLogicMainUI.GetInstance().SetTopButtonPointState(1, 0);
        }
        else
        {
            HRLogicMainUI.GetInstance().SetTopButtonPointState(1, -1);
        }
    }


    //场景状态显示完

    private void RegisterMessage()
    {
        //监听刷宝物数据的消息
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnIndianaDataInitBack");
        // Going to the capture scene is a two-step flow: this notice sends the list request, and
        // ReturnIndianaBagDataInitBack opens the scene when the reply arrives.
        NotificationCenter.DefaultCenter().AddObserver(this, "FromeIndianaGotoSceneIndianaIng");
        NotificationCenter.DefaultCenter().AddObserver(this, "InitIndianaMixInitBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnIndianaMixInitBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "AlignTheVerticalPosition");
        NotificationCenter.DefaultCenter().AddObserver(this, "AlignTheVerticalPositionToMove");

        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnIndianaBagDataInitBack");
        //Data接收消息总线

        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnProcessRepete");
        NotificationCenter.DefaultCenter().AddObserver(this, "InitDataScript");
    }

    //消息自己处理
    private void ReturnProcessRepete(Notification ev)
    {
        // Redraws the existing cells of both lists without changing their counts or start
        // positions.
        JALTENORWrapContent mJALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        mJALTENORWrapContent.RefreshList();

        JALTENORWrapContent mJALTENORWrapContent1 = mItemsChird.GetComponent<JALTENORWrapContent>();
        mJALTENORWrapContent1.RefreshList();

    }
    //前往宝物抢夺

    void FromeIndianaGotoSceneIndianaIng(Notification ev)
    {
        // Requests the list data first; the scene opens only in the reply handler.
        HRLogicIndiana.GetHRLogicIndiana().SendGetIndianaRpgListData("ReturnIndianaBagDataInitBack");
    }


    void InitIndianaMixInitBack(Notification ev)
    {
        InitPropsList();
    }



    void ReturnIndianaBagDataInitBack(Notification ev)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndianaIng), PANELTYPE.PanelBoxNoEffect, true);
    }

    //宝物合成
    void ReturnIndianaMixInitBack(Notification ev)
    {
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        // ev.data must be a ResultData. A Result of 0 counts as success and starts the animation,
        // sound and data reset. Any other value only clears the mix flag, so the player can try
        // again.
        ResultData mResul = (ResultData)ev.data;
        if (mResul.Result == 0)
        {
            MixIndianaChip(mMaxMaya);
            HRMusicManager.GetInstance().PlayVoice("ui_003", 1f);
            HRLogicIndiana.GetHRLogicIndiana().InitIndianaNumAndId();
        }
        else
        {
            HRLogicIndiana.GetHRLogicIndiana().SetIndianaMixType(false);
        }
    }

    void ReturnIndianaDataInitBack(Notification ev)
    {
        // Reply to the request sent in OnInitMsgData. It marks the messages as done and removes
        // the waiting screen.
        SetMsgOverFlag(true);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }



    //宝物整体物体加载
    private void InitPropsList()
    {
        // Any running ShowUpdatas coroutine is stopped before the lists are rebuilt.
        base.StopAllCoroutines();
        int mPr;
        // Type false reads list 1 and type true reads list 2. The same choice is made again in
        // InitData for mListIndianaData.
        List<PublicClass.IndianaData> mListIndianaDatas = new List<PublicClass.IndianaData>();
        if (!HRLogicIndiana.GetHRLogicIndiana().GetIndianaType())
        {
            mListIndianaDatas = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaData(1);
        }
        else
        {
            mListIndianaDatas = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaData(2);
        }
        mPr = mListIndianaDatas.Count;
        InitData();
        int mPros = 0;
        // mPros ends as the last index whose EquipId equals the main id. It stays 0 when no entry
        // matches.
        for (int i = 0; i < mListIndianaDatas.Count; i++)
        {
            if (mListIndianaDatas[i].EquipId == HRLogicIndiana.GetHRLogicIndiana().GetMainIndianaId())
            {
                mPros = i;
            }
        }

        //这里是 ListIndianaData[mPros]的data是当前HRLogicIndiana.GetHRLogicIndiana().GetMainIndianaId的data

        JALTENORWrapContent mJALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        mJALTENORWrapContent.maxNum = mPr;

        // The top strip starts at 0 while the main treasure is within the first five entries.
        // Otherwise it starts at the main treasure. For example, mPros 3 gives first 0, and mPros
        // 7 gives first 7.
        if (mPros <= 4)
        {
            mJALTENORWrapContent.first = 0;
        }
        else
        {
            mJALTENORWrapContent.first = mPros;
        }

        // The fill and click callbacks are assigned before Reset is called on the strip.
        mJALTENORWrapContent.updateItemCallback = InitItemData;
        mJALTENORWrapContent.clickCallback = DealClickUIButton;
        mJALTENORWrapContent.Reset(false, true);

        JALTENORWrapContent mJALTENORWrapContent1 = mItemsChird.GetComponent<JALTENORWrapContent>();
        mJALTENORWrapContent1.maxNum = mPr;
        // Unlike the strip, the main list always starts directly at the main treasure's index.
        mJALTENORWrapContent1.first = mPros;

        mJALTENORWrapContent1.updateItemCallback = InitDataSelf;
        mJALTENORWrapContent1.clickCallback = DealClickUIButton;
        // Centring a cell reports it to WhenDragFinish1, which turns that cell into the new main
        // treasure.
        mJALTENORWrapContent1.centerCallback = WhenDragFinish1;
        mJALTENORWrapContent1.Reset(false, true);
    }

    private void WhenDragFinish1(GameObject obj)
    {
        if (DebugLogSwitch)
        {
            Debug.LogError("obj.name = " + obj.name);
        }
        JALTENORWrapContent mJALTENORWrapContent = mItemsChird.GetComponent<JALTENORWrapContent>();

        // Centring the cell that is already selected does nothing except hide the waiting screen.
        if (mMainMaxObj == obj)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            return;
        }
        int mGetIndex = mJALTENORWrapContent.GetIndex(obj);
        mMainMaxObj = obj;

        // The index comes from the wrap list and is used as-is against mListIndianaData, so both
        // must describe the same list.
        HRLogicIndiana.GetHRLogicIndiana().SetMainIndianaId(mListIndianaData[mGetIndex].EquipId);
        if (mFinishType)
        {
            mFinishType = false;
        }
        else
        {
            // A drag, with no click before it, moves the top strip to match. A click path has
            // already scrolled, so it only clears mFinishType.
            NotificationCenter.DefaultCenter().PostNotification(this, "AlignTheVerticalPosition", mGetIndex);
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    void AlignTheVerticalPosition(Notification ev)
    {
        int Count = (int)ev.data;
        JALTENORWrapContent mJALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();

        // Clamps the strip so it never starts past the last five entries. With 10 entries: Count 7
        // gives 10 <= 12, so it springs to 5; Count 3 springs to 3. With fewer than 5 entries it
        // always springs to 0.
        if (mListIndianaData.Count <= Count + 5 && mListIndianaData.Count >= 5)
        {
            mJALTENORWrapContent.SpringList(mListIndianaData.Count - 5, 10);
        }
        else if (mListIndianaData.Count < 5)
        {
            mJALTENORWrapContent.SpringList(0, 10);
        }
        else
        {
            mJALTENORWrapContent.SpringList(Count, 10);
        }
        // The refresh redraws strip cells so the highlight frame follows the new main id.
        mJALTENORWrapContent.RefreshList();
    }

    void AlignTheVerticalPositionToMove(Notification ev)
    {
        int Count = (int)ev.data;
        JALTENORWrapContent mJALTENORWrapContent = mItemsChird.GetComponent<JALTENORWrapContent>();
        // Springs the main list to the clicked index. The strip is only redrawn here, not
        // scrolled.
        mJALTENORWrapContent.SpringList(Count, 10);

        JALTENORWrapContent mJALTENORWrapContent1 = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        mJALTENORWrapContent1.RefreshList();
    }

    public void InitData()
    {
        // Observers are registered again on every rebuild, and then the cached objects and list
        // are reset.
        RegisterMessage();
        mListObjData.Clear();
        mIndianaType = HRLogicIndiana.GetHRLogicIndiana().GetIndianaType();
        mListIndianaData.Clear();
        // The list is picked from the type snapshot taken just above.
        if (!mIndianaType)
        {
            mListIndianaData = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaData(1);
        }
        else
        {
            mListIndianaData = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaData(2);
        }
    }

    private void InitItemData(GameObject item, int index)
    {
        if (item == null)
        {
            return;
        }
        // index is the strip position and maps straight into mListIndianaData.
        PublicClass.IndianaData mindianadata = mListIndianaData[index];
        if (!mDicObjLists.ContainsKey(index))
        {
            mDicObjLists.Add(index, item);
        }

        UISprite spr1 = null;
        UISprite sprcase = null;
        UISprite spr2 = null;

        spr1 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteGoods");
        sprcase = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteGoodsCase");
        mSpriteCase = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteCase");
        spr2 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteScript");
        // The scroll marker starts hidden and is shown only once the held-slot count reaches
        // ChipAllNum. Since numint never decreases, it stays on once reached. For example,
        // ChipAllNum 3 with counts 1,0,2,1 reaches 3 on the fourth chip.
        spr2.enabled = false;                               //默认状态物体不显示

        if (mindianadata != null)
        {
            int numint = 0;
            // Chip counts are read from HRLogicIndiana's record for this EquipId rather than from
            // the list entry.
            PublicClass.IndianaData mIndiana = HRLogicIndiana.GetHRLogicIndiana().GetListIndianaData(mListIndianaData[index].EquipId);

            foreach (PublicClass.IndianaChipData mcip in mIndiana.ChipList.Values)
            {
                if (mcip.ChipNum > 0)
                {
                    numint++;
                }
                if (numint >= mListIndianaData[index].ChipAllNum)
                {
                    spr2.enabled = true;
                }
                else
                {
                    spr2.enabled = false;
                }

            }

        }
        int iconid = HRLogicTips.GetInstance().GetPropsImageIDForID(mindianadata.EquipId, MakeAssetType.PropIcon);  //获取Icon名

        // The list entry's Quality minus one is passed as the frame quality.
        HRSceneManager.GetInstance().SetPublicIconImage(mindianadata.EquipId, spr1, iconid, sprcase, mindianadata.Quality - 1, true);  //设置ICon

        spr1.transform.localScale = new Vector3(1, 1, 1);
        sprcase.transform.localScale = new Vector3(1, 1, 1);

        // The cell is named with its index. DealClickUIButton parses the parent's name back with
        // int.TryParse, which yields 0 when parsing fails.
        item.name = index.ToString();
        if (mindianadata.EquipId == HRLogicIndiana.GetHRLogicIndiana().GetMainIndianaId())
        {
            // Only the main treasure's cell shows its frame. mSpriteCase keeps the frame of the
            // last cell that was filled.
            mSpriteCase.enabled = true;
        }
        else
        {
            mSpriteCase.enabled = false;
        }
    }

    //检查哪个宝物是此刻需要合成的宝物
    private void SetEnterOnlyObj()
    {
        JALTENORWrapContent mJALTENORWrapContent = mItemsChird.GetComponent<JALTENORWrapContent>();
        if (mMainMaxObj == null)
        {
            Debug.LogError("mMainMaxObj = null");
        }
        // The index is taken from the main list's wrap content and then used against the list for
        // the current type.
        int index = mJALTENORWrapContent.GetIndex(mMainMaxObj);   //获取当前物体 index

        // The slot nodes and the main sprite are taken from the selected cell, so the animation
        // starts and ends on that cell.
        mObjType1 = PublicFunction.GetComponentByLocalPath<Transform>(mMainMaxObj.gameObject, "ObjType1").gameObject;
        mObjType2 = PublicFunction.GetComponentByLocalPath<Transform>(mMainMaxObj.gameObject, "ObjType2").gameObject;
        mObjType3 = PublicFunction.GetComponentByLocalPath<Transform>(mMainMaxObj.gameObject, "ObjType3").gameObject;
        mObjType4 = PublicFunction.GetComponentByLocalPath<Transform>(mMainMaxObj.gameObject, "ObjType4").gameObject;
        mObjType5 = PublicFunction.GetComponentByLocalPath<Transform>(mMainMaxObj.gameObject, "ObjType5").gameObject;
        mObjType6 = PublicFunction.GetComponentByLocalPath<Transform>(mMainMaxObj.gameObject, "ObjType6").gameObject;
        mMainSprite = PublicFunction.GetComponentByLocalPath<UISprite>(mMainMaxObj.gameObject, "SpritePanel");
        if (!HRLogicIndiana.GetHRLogicIndiana().GetIndianaType())
        {
            mMainIndianaId = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaData(1)[index];
        }
        else
        {
            mMainIndianaId = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaData(2)[index];
        }
        // Chip ids come from the HRXmlIndiana record for this EquipId.
        mMainIndianaId = HRXmlIndiana.GetInstance().GetIndianaDataforID(mMainIndianaId.EquipId);
        // Slot fields are written only for WhereNum values 1 to 6 found in ChipList. Any other
        // slot keeps the value it held before.
        foreach (PublicClass.IndianaChipData mc in mMainIndianaId.ChipList.Values)
        {
            if (mc.WhereNum == 1)
            {
                mIndianaId1 = mc.ChipID;
            }
            else if (mc.WhereNum == 2)
            {
                mIndianaId2 = mc.ChipID;
            }
            else if (mc.WhereNum == 3)
            {
                mIndianaId3 = mc.ChipID;
            }
            else if (mc.WhereNum == 4)
            {
                mIndianaId4 = mc.ChipID;
            }
            else if (mc.WhereNum == 5)
            {
                mIndianaId5 = mc.ChipID;
            }
            else if (mc.WhereNum == 6)
            {
                mIndianaId6 = mc.ChipID;
            }
        }

        // Held counts come from HRLogicIndiana's record for the same EquipId.
        mMainIndianaId = HRLogicIndiana.GetHRLogicIndiana().GetListIndianaData(mMainIndianaId.EquipId);

        foreach (PublicClass.IndianaChipData mc in mMainIndianaId.ChipList.Values)
        {
            if (mc.WhereNum == 1)
            {
                mIndianaNum1 = mc.ChipNum;
            }
            else if (mc.WhereNum == 2)
            {
                mIndianaNum2 = mc.ChipNum;
            }
            else if (mc.WhereNum == 3)
            {
                mIndianaNum3 = mc.ChipNum;
            }
            else if (mc.WhereNum == 4)
            {
                mIndianaNum4 = mc.ChipNum;
            }
            else if (mc.WhereNum == 5)
            {
                mIndianaNum5 = mc.ChipNum;
            }
            else if (mc.WhereNum == 6)
            {
                mIndianaNum6 = mc.ChipNum;
            }
        }
    }

    //当可以合成时，动态生成子宝物动画
    private void MixIndianaChip(GameObject obj)
    {
        // SetEnterOnlyObj must run first, because BuildItemsWithIndianas reads the slot objects
        // and mMainSprite it sets.
        SetEnterOnlyObj();
        HRLogicIndiana.GetHRLogicIndiana().RefashMixdata();
        // The MaxMaya clone shares the template's parent, rotation and scale. Its final local
        // position is zero; it is activated and destroyed after 3 seconds.
        GameObject mMaxParticle = Instantiate(obj) as GameObject;
        mMaxParticle.transform.parent = obj.transform.parent;
        mMaxParticle.transform.localEulerAngles = obj.transform.localEulerAngles;
        mMaxParticle.transform.localScale = obj.transform.localScale;
        mMaxParticle.transform.localPosition = Vector3.one;
        mMaxParticle.transform.localPosition = Vector3.zero;
        mMaxParticle.SetActive(true);
        Destroy(mMaxParticle, 3);


        // Every slot with a chip id gets a flying copy. The depth offsets 2, 4, … 12 keep later
        // slots above earlier ones. Only slot 1 passes true, so ShowUpdatas starts once, and only
        // when slot 1 has a chip.
        if (mIndianaId1 > 0)
        {
            BuildItemsWithIndianas(mObjType1, 2, true);
        }
        if (mIndianaId2 > 0)
        {
            BuildItemsWithIndianas(mObjType2, 4, false);
        }
        if (mIndianaId3 > 0)
        {

            BuildItemsWithIndianas(mObjType3, 6, false);
        }
        if (mIndianaId4 > 0)
        {
            BuildItemsWithIndianas(mObjType4, 8, false);
        }
        if (mIndianaId5 > 0)
        {

            BuildItemsWithIndianas(mObjType5, 10, false);
        }
        if (mIndianaId6 > 0)
        {
            BuildItemsWithIndianas(mObjType6, 12, false);
        }
    }



    private void BuildItemsWithIndianas(GameObject obj, int cd, bool bol)
    {
        // The copy hides its count label, background panels and button; the button is shrunk to
        // 0.001 so only the icon flies.
        GameObject mObj = Instantiate(obj) as GameObject;
        UILabel lad = PublicFunction.GetComponentByLocalPath<UILabel>(mObj.gameObject, "LabelNum");
        lad.text = string.Empty;
        UISprite spr1 = PublicFunction.GetComponentByLocalPath<UISprite>(mObj.gameObject, "SpritePanel1");
        spr1.enabled = false;
        UISprite spr2 = PublicFunction.GetComponentByLocalPath<UISprite>(mObj.gameObject, "SpritePanelBack");
        spr2.enabled = false;
        Transform sprbt = PublicFunction.GetComponentByLocalPath<Transform>(mObj.gameObject, "BtnGoodsData");
        sprbt.transform.localScale = new Vector3(0.001f, 0.001f, 1);
        UISprite spr3 = PublicFunction.GetComponentByLocalPath<UISprite>(mObj.gameObject, "SpriteGoods");
        // The icon's depth is 23+cd and its frame's is 22+cd, so the icon draws above its frame.
        // For example, cd 4 gives 27 and 26.
        spr3.depth = 23 + cd;
        UISprite spr4 = PublicFunction.GetComponentByLocalPath<UISprite>(mObj.gameObject, "SpriteGoodsCase");
        spr4.depth = 22 + cd;
        mObj.transform.parent = obj.transform.parent;
        mObj.transform.localEulerAngles = obj.transform.localEulerAngles;
        mObj.transform.localScale = obj.transform.localScale;
        mObj.transform.localPosition = obj.transform.localPosition;

        // The copy moves from the slot's transform to the main sprite's over 1.5 seconds and is
        // destroyed at 2 seconds, after the move is done.
        TweenTransform twendposition = mObj.AddComponent<TweenTransform>();
        twendposition.from = obj.transform;
        twendposition.to = mMainSprite.transform;
        twendposition.duration = 1.5f;
        Destroy(mObj, 2);

        if (bol)
        {
            StartCoroutine(ShowUpdatas());
        }
    }

    IEnumerator ShowUpdatas()
    {
        // The two-second wait matches the copies' lifetime. Only after that is the reward tip
        // opened, the lists rebuilt and the mix flag cleared.
        yield return new WaitForSeconds(2);
        HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Indiana, mTipsID, 1);
        NotificationCenter.DefaultCenter().PostNotification(this, "InitIndianaMixInitBack");
        HRLogicIndiana.GetHRLogicIndiana().SetIndianaMixType(false);
        HRSceneManager.GetInstance().ShowWaitingScene(false, false);
    }


    //point出来的是当前所选的物体，整所需的东西
    private void OnClickBtnGoodsDataShow()
    {
        // mMainIndianaId must already hold the clicked entry; BtnGoodsDataShow assigns it just
        // before this call.
        HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Indiana, mMainIndianaId.EquipId, 1);
    }

    public void InitDataSelf(GameObject item, int index)
    {
        // Fills one main-list cell. The index picks the entry from list 1 or list 2 according to
        // the current type.
        if (!HRLogicIndiana.GetHRLogicIndiana().GetIndianaType())
        {
            mMainIndianaId = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaData(1)[index];
        }
        else
        {
            mMainIndianaId = HRLogicIndiana.GetHRLogicIndiana().GetAllListIndianaData(2)[index];
        }
        // The cell holding the main treasure becomes mMainMaxObj. Since this runs for every filled
        // cell, a fill of the main index updates the selection.
        if (mMainIndianaId.EquipId == HRLogicIndiana.GetHRLogicIndiana().GetMainIndianaId())
        {
            mMainMaxObj = item;
        }

        //物体位置数值
        Vector3 mPos0 = new Vector3(3000, 3000, 0);
        // Slot layouts for 3, 4, 5 and 6 chips, in local units around the centre. mPos0 parks
        // unused slots far outside the view; those slots are also deactivated.
        Vector3 mPos1_0 = new Vector3(0, 130, 0), mPos1_1 = new Vector3(130, -80, 0), mPos1_2 = new Vector3(-130, -80, 0);
        Vector3 mPos2_0 = new Vector3(0, 130, 0), mPos2_1 = new Vector3(130, 0, 0), mPos2_2 = new Vector3(0, -140, 0), mPos2_3 = new Vector3(-130, 0, 0);
        Vector3 mPos3_0 = new Vector3(0, 130, 0), mPos3_1 = new Vector3(130, 25, 0), mPos3_2 = new Vector3(75, -130, 0), mPos3_3 = new Vector3(-75, -130, 0), mPos3_4 = new Vector3(-130, 25, 0);
        Vector3 mPos4_0 = new Vector3(-75, 130, 0), mPos4_1 = new Vector3(75, 130, 0), mPos4_2 = new Vector3(130, 0, 0), mPos4_3 = new Vector3(75, -130, 0), mPos4_4 = new Vector3(-75, -130, 0), mPos4_5 = new Vector3(-130, 0, 0);

        //找节点
        UILabel mMaxSellLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelType");
        mMainSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpritePanel");
        UISprite mMaxSPriteCases = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteTreasureIconCase");

        UISprite spr1 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType1/SpriteGoods");
        UISprite spr2 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType2/SpriteGoods");
        UISprite spr3 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType3/SpriteGoods");
        UISprite spr4 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType4/SpriteGoods");
        UISprite spr5 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType5/SpriteGoods");
        UISprite spr6 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType6/SpriteGoods");

        UISprite sprs1 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType1/SpriteGoodsCase");
        UISprite sprs2 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType2/SpriteGoodsCase");
        UISprite sprs3 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType3/SpriteGoodsCase");
        UISprite sprs4 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType4/SpriteGoodsCase");
        UISprite sprs5 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType5/SpriteGoodsCase");
        UISprite sprs6 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType6/SpriteGoodsCase");

        UISprite spr1s = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType1/SpritePanel1");
        UISprite spr2s = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType2/SpritePanel1");
        UISprite spr3s = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType3/SpritePanel1");
        UISprite spr4s = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType4/SpritePanel1");
        UISprite spr5s = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType5/SpritePanel1");
        UISprite spr6s = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "ObjType6/SpritePanel1");

        UILabel lab1 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "ObjType1/LabelNum");
        UILabel lab2 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "ObjType2/LabelNum");
        UILabel lab3 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "ObjType3/LabelNum");
        UILabel lab4 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "ObjType4/LabelNum");
        UILabel lab5 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "ObjType5/LabelNum");
        UILabel lab6 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "ObjType6/LabelNum");

        UITexture s1 = PublicFunction.GetComponentByLocalPath<UITexture>(item.gameObject, "SpriteMax1");
        UITexture s2 = PublicFunction.GetComponentByLocalPath<UITexture>(item.gameObject, "SpriteMax2");

        PFixParticle mMaxCaxParticle = PublicFunction.GetComponentByLocalPath<PFixParticle>(gameObject, "PanelIndiana/AnchorList/MaxMaya/Boll");
        // One shared particle under MaxMaya/Boll is pointed at this cell's label and its render
        // queue is reset. It ends up tied to the last cell filled.
        mMaxCaxParticle.widget = mMaxSellLabel;   //设置天簇节点用的
        mMaxCaxParticle.ResetRenderQueue();

        s1.mainTexture = mHeCheng001.material.mainTexture;
        s2.mainTexture = mHeCheng002.material.mainTexture;

        if (mMaxSellLabel != null)
        {
            // The name and quality colour are set only when HRLogicIndiana has a record for this
            // EquipId; otherwise an error is logged.
            if (HRLogicIndiana.GetHRLogicIndiana().GetListIndianaData(mMainIndianaId.EquipId) != null)
            {
                mMaxSellLabel.text = HRLogicIndiana.GetHRLogicIndiana().GetListIndianaData(mMainIndianaId.EquipId).EquipName.ToString();
                HRSceneManager.GetInstance().SetPublicLabelColor(mMaxSellLabel, mMainIndianaId.Quality - 1);
            }
            else
            {
                Debug.LogError("不存在该宝物" + mMainIndianaId.EquipId);
            }
        }


        mObjType1 = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "ObjType1").gameObject;
        mObjType2 = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "ObjType2").gameObject;
        mObjType3 = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "ObjType3").gameObject;
        mObjType4 = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "ObjType4").gameObject;
        mObjType5 = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "ObjType5").gameObject;
        mObjType6 = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "ObjType6").gameObject;
        // Repeats SetEnterOnlyObj's id-then-count reading, but first zeroes all twelve slot
        // fields, so chips missing from ChipList read as empty.
        mMainIndianaId = HRXmlIndiana.GetInstance().GetIndianaDataforID(mMainIndianaId.EquipId);
        mIndianaId1 = 0;
        mIndianaId2 = 0;
        mIndianaId3 = 0;
        mIndianaId4 = 0;
        mIndianaId5 = 0;
        mIndianaId6 = 0;
        mIndianaNum1 = 0;
        mIndianaNum2 = 0;
        mIndianaNum3 = 0;
        mIndianaNum4 = 0;
        mIndianaNum5 = 0;
        mIndianaNum6 = 0;

        foreach (PublicClass.IndianaChipData mc in mMainIndianaId.ChipList.Values)
        {
            if (mc.WhereNum == 1)
            {
                mIndianaId1 = mc.ChipID;
            }
            else if (mc.WhereNum == 2)
            {
                mIndianaId2 = mc.ChipID;
            }
            else if (mc.WhereNum == 3)
            {
                mIndianaId3 = mc.ChipID;
            }
            else if (mc.WhereNum == 4)
            {
                mIndianaId4 = mc.ChipID;
            }
            else if (mc.WhereNum == 5)
            {
                mIndianaId5 = mc.ChipID;
            }
            else if (mc.WhereNum == 6)
            {
                mIndianaId6 = mc.ChipID;
            }
        }

        mMainIndianaId = HRLogicIndiana.GetHRLogicIndiana().GetListIndianaData(mMainIndianaId.EquipId);
        // ChipAllNum from the HRLogicIndiana record decides the layout. Values other than 3 to 6
        // leave positions and icons as they were, with slots 4 to 6 active.
        int mChipAllNum = mMainIndianaId.ChipAllNum;


        foreach (PublicClass.IndianaChipData mc in mMainIndianaId.ChipList.Values)
        {
            if (mc.WhereNum == 1)
            {
                mIndianaNum1 = mc.ChipNum;
            }
            else if (mc.WhereNum == 2)
            {
                mIndianaNum2 = mc.ChipNum;
            }
            else if (mc.WhereNum == 3)
            {
                mIndianaNum3 = mc.ChipNum;
            }
            else if (mc.WhereNum == 4)
            {
                mIndianaNum4 = mc.ChipNum;
            }
            else if (mc.WhereNum == 5)
            {
                mIndianaNum5 = mc.ChipNum;
            }
            else if (mc.WhereNum == 6)
            {
                mIndianaNum6 = mc.ChipNum;
            }
        }

        // Slots 4 to 6 are switched back on first, because a reused cell may have had them turned
        // off by a smaller layout.
        mObjType4.SetActive(true);
        mObjType5.SetActive(true);
        mObjType6.SetActive(true);
        if (mChipAllNum == 3)
        {
            GiveObjData(spr1, sprs1, mIndianaId1, mIndianaNum1, lab1, 4, spr1s);
            GiveObjData(spr2, sprs2, mIndianaId2, mIndianaNum2, lab2, 4, spr2s);
            GiveObjData(spr3, sprs3, mIndianaId3, mIndianaNum3, lab3, 4, spr3s);

            mObjType1.transform.localPosition = mPos1_0;
            mObjType2.transform.localPosition = mPos1_1;
            mObjType3.transform.localPosition = mPos1_2;
            mObjType4.transform.localPosition = mPos0;
            mObjType5.transform.localPosition = mPos0;
            mObjType6.transform.localPosition = mPos0;

            mObjType4.SetActive(false);
            mObjType5.SetActive(false);
            mObjType6.SetActive(false);
        }
        else if (mChipAllNum == 4)
        {

            GiveObjData(spr1, sprs1, mIndianaId1, mIndianaNum1, lab1, 4, spr1s);
            GiveObjData(spr2, sprs2, mIndianaId2, mIndianaNum2, lab2, 4, spr2s);
            GiveObjData(spr3, sprs3, mIndianaId3, mIndianaNum3, lab3, 4, spr3s);
            GiveObjData(spr4, sprs4, mIndianaId4, mIndianaNum4, lab4, 4, spr4s);

            mObjType1.transform.localPosition = mPos2_0;
            mObjType2.transform.localPosition = mPos2_1;
            mObjType3.transform.localPosition = mPos2_2;
            mObjType4.transform.localPosition = mPos2_3;
            mObjType5.transform.localPosition = mPos0;
            mObjType6.transform.localPosition = mPos0;

            mObjType5.SetActive(false);
            mObjType6.SetActive(false);
        }
        else if (mChipAllNum == 5)
        {

            GiveObjData(spr1, sprs1, mIndianaId1, mIndianaNum1, lab1, 4, spr1s);
            GiveObjData(spr2, sprs2, mIndianaId2, mIndianaNum2, lab2, 4, spr2s);
            GiveObjData(spr3, sprs3, mIndianaId3, mIndianaNum3, lab3, 4, spr3s);
            GiveObjData(spr4, sprs4, mIndianaId4, mIndianaNum4, lab4, 4, spr4s);
            GiveObjData(spr5, sprs5, mIndianaId5, mIndianaNum5, lab5, 4, spr5s);

            mObjType1.transform.localPosition = mPos3_0;
            mObjType2.transform.localPosition = mPos3_1;
            mObjType3.transform.localPosition = mPos3_2;
            mObjType4.transform.localPosition = mPos3_3;
            mObjType5.transform.localPosition = mPos3_4;
            mObjType6.transform.localPosition = mPos0;

            mObjType6.SetActive(false);
        }
        else if (mChipAllNum == 6)
        {
            GiveObjData(spr1, sprs1, mIndianaId1, mIndianaNum1, lab1, 4, spr1s);
            GiveObjData(spr2, sprs2, mIndianaId2, mIndianaNum2, lab2, 4, spr2s);
            GiveObjData(spr3, sprs3, mIndianaId3, mIndianaNum3, lab3, 4, spr3s);
            GiveObjData(spr4, sprs4, mIndianaId4, mIndianaNum4, lab4, 4, spr4s);
            GiveObjData(spr5, sprs5, mIndianaId5, mIndianaNum5, lab5, 4, spr5s);
            GiveObjData(spr6, sprs6, mIndianaId6, mIndianaNum6, lab6, 4, spr6s);

            mObjType1.transform.localPosition = mPos4_0;
            mObjType2.transform.localPosition = mPos4_1;
            mObjType3.transform.localPosition = mPos4_2;
            mObjType4.transform.localPosition = mPos4_3;
            mObjType5.transform.localPosition = mPos4_4;
            mObjType6.transform.localPosition = mPos4_5;
        }

        if (mMainSprite != null)
        {
            int mIconSid = HRLogicTips.GetInstance().GetPropsImageIDForID(mMainIndianaId.EquipId, MakeAssetType.PropIcon);
            mMainSprite.transform.localScale = new Vector3(1, 1, 1);

            PublicClass.EquipmentData mMainIndianaData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mMainIndianaId.EquipId);
            // The main icon's frame quality is the equipment star level minus one, raised to at
            // least 1. For example, star 1 gives 0, which becomes 1, and star 4 gives 3.
            int mQualit = mMainIndianaData.EquipSTARlEVEL - 1;
            if (mQualit <= 1)
            {
                mQualit = 1;
            }
            HRSceneManager.GetInstance().SetPublicIconImage(mMainIndianaId.EquipId, mMainSprite, mIconSid, mMaxSPriteCases, mQualit, true);
            mMainSprite.transform.localScale = new Vector3(1, 1, 1);
            mMaxSPriteCases.transform.localScale = new Vector3(1, 1, 1);
            // Sizes are set after the icon call, so they override whatever size the icon image
            // brought.
            mMainSprite.SetDimensions(105, 105);
            mMaxSPriteCases.SetDimensions(110, 110);

        }
    }

    private void GiveObjData(UISprite spr, UISprite sprcase, int id, int mIndianaNum, UILabel lab, int star, UISprite cases)
    {
        // Both branches set the same icon and sizes. An empty slot gets a 0.6 grey tint and passes
        // false as the last icon flag; a held slot gets white and passes true. The count label is
        // filled either way, so an empty slot shows 0.
        if (mIndianaNum <= 0)  //没有的宝物碎片
        {
            if (spr != null)
            {
                int mIconSid1 = HRLogicTips.GetInstance().GetPropsImageIDForID(id, MakeAssetType.PropIcon);//common_011物体icon
                int mIconStar = HRLogicTips.GetInstance().GetPropsQualityForID(id);      //common_034物体icon颜色模块

                lab.color = new Color(0.6f, 0.6f, 0.6f);
                cases.color = new Color(0.6f, 0.6f, 0.6f);

                spr.transform.localScale = new Vector3(1, 1, 1);
                sprcase.transform.localScale = new Vector3(1, 1, 1);
                int mqulityd = mIconStar;
                // Chip quality is raised to at least 1 before it is used as the frame quality.
                if (mqulityd <= 1)
                {
                    mqulityd = 1;
                }
                HRSceneManager.GetInstance().SetPublicIconImage(id, spr, mIconSid1, sprcase, mqulityd, false);//设置ICon
                spr.SetDimensions(95, 95);
                sprcase.SetDimensions(100, 100);

                lab.text = mIndianaNum.ToString();
            }
        }
        else  //有的宝物碎片
        {
            if (spr != null)
            {
                int mIconSid = HRLogicTips.GetInstance().GetPropsImageIDForID(id, MakeAssetType.PropIcon);//common_011物体icon
                int mIconStar = HRLogicTips.GetInstance().GetPropsQualityForID(id);      //common_034物体icon颜色模块
                lab.color = new Color(1f, 1f, 1f);
                cases.color = new Color(1f, 1f, 1f);
                spr.transform.localScale = new Vector3(1, 1, 1);
                sprcase.transform.localScale = new Vector3(1, 1, 1);
                int mqulity = mIconStar;
                if (mqulity <= 1)
                {
                    mqulity = 1;
                }
                HRSceneManager.GetInstance().SetPublicIconImage(id, spr, mIconSid, sprcase, mqulity, true);//设置ICon
                spr.SetDimensions(95, 95);
                sprcase.SetDimensions(100, 100);

                lab.text = mIndianaNum.ToString();
            }
        }

    }

    //宝物整体操作按钮 
    void DealClickUIButton(GameObject clickBtn)
    {
        // Every branch below is a separate check on the clicked object's name. The final slot loop
        // checks the parent's name on every click.
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }

        //标签切换1
        if (clickBtn.name.Equals("BtnTagSwitch1"))
        {
            // The tag buttons set the type and rebuild even when it is unchanged, unlike
            // OnClickBtn1 and OnClickBtn2.
            HRLogicIndiana.GetHRLogicIndiana().SetIndianaType(false);
            InitPropsList();
        }
        //标签切换2
        if (clickBtn.name.Equals("BtnTagSwitch2"))
        {
            HRLogicIndiana.GetHRLogicIndiana().SetIndianaType(true);
            InitPropsList();
        }
        //押运设置
        if (clickBtn.name.Equals("BtnManoeuvering"))
        {
            HRLogicArray.GetInstance().OpenHRSceneEmbattle(false, typeof(HRSceneIndiana), string.Empty, true);
        }
        //自有抢夺次数
        if (clickBtn.name.Equals("BtnFreeWar"))
        {
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneIndianaFreeWar), PANELTYPE.PanelBox);
        }
        // 合成宝物
        if (clickBtn.name.Equals("BtnSynthesis"))
        {
            Debug.LogError("num" + 2222);
            // Same held-slot check as OnClickBtn5, but this path shows the waiting screen, skips
            // the bag check and does not set mTipsID.
            if (!HRLogicIndiana.GetHRLogicIndiana().GetIndianaMixType())
            {
                int indianaId = HRLogicIndiana.GetHRLogicIndiana().GetMainIndianaId();
                PublicClass.IndianaData mMaxIndiana = HRLogicIndiana.GetHRLogicIndiana().GetListIndianaData(indianaId);   //获取当前点击的item的Indiana大数据中的主宝物的id ListIndianaData
                if (mMaxIndiana != null)
                {
                    int numint = 0;
                    foreach (PublicClass.IndianaChipData mcip in mMaxIndiana.ChipList.Values)
                    {
                        if (mcip.ChipNum > 0)
                        {
                            numint++;
                        }
                    }
                    if (numint >= mMaxIndiana.ChipAllNum)
                    {
                        HRSceneManager.GetInstance().ShowWaitingScene(true);
                        HRLogicIndiana.GetHRLogicIndiana().SetIndianaMixType(true);
                        HRLogicIndiana.GetHRLogicIndiana().SendIndianaMixData("ReturnIndianaMixInitBack");
                    }
                    else
                    {
                        HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError12"));
                    }
                }
                else
                {
                    Debug.LogError("抢夺的宝物id异常 id = " + indianaId);
                }
            }
            else
            {
                //防止重复
            }
        }
        // 返回主界面
        if (clickBtn.name.Equals("BtnBack"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivity), PANELTYPE.PanelBoxNoEffect, true);
        }


        //点击宝物 highlight宝物，切换节点,并跳入宝物tip界面  此处clickBtn.transform获取的上一个节点
        if (clickBtn.name == "BtnGoodsDatas")
        {
            int indexint = 0;
            // The index comes from the parent cell's name, which InitItemData set. A name that is
            // not a number gives index 0.
            int.TryParse((clickBtn.transform.parent).name, out indexint);
            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + indexint + "物体名字叫" + indexint);
            }
            // Marks the change as click-driven, so the next WhenDragFinish1 skips realigning the
            // top strip; AlignTheVerticalPositionToMove scrolls the main list instead.
            mFinishType = true;
            HRSceneManager.GetInstance().ShowWaitingScene(true, false);
            mMainMaxObj = clickBtn.transform.parent.gameObject;
            HRLogicIndiana.GetHRLogicIndiana().SetMainIndianaId(mListIndianaData[indexint].EquipId);
            NotificationCenter.DefaultCenter().PostNotification(this, "AlignTheVerticalPositionToMove", indexint);

        }

        //点击物体按钮，弹出宝物tip界面
        if (clickBtn.name == "BtnGoodsDataShow")
        {
            int indexint = 0;
            int.TryParse(clickBtn.transform.parent.name, out indexint);

            // The entry at the parsed index becomes mMainIndianaId, which OnClickBtnGoodsDataShow
            // reads.
            mMainIndianaId = mListIndianaData[indexint];
            OnClickBtnGoodsDataShow();
        }

        //弹出二级宝物界面  此时为宝物碎片的
        for (int i = 0; i < 6; i++)
        {
            // A parent named ObjType1 to ObjType6 maps to WhereNum 1 to 6. The chip id is looked
            // up in the HRXmlIndiana record of the current main treasure and stays 0 when no chip
            // has that WhereNum.
            if (clickBtn.transform.parent.name == "ObjType" + (i + 1))
            {
                mFinishType = true;
                int tmpShow = 0;
                foreach (PublicClass.IndianaChipData mc in HRXmlIndiana.GetInstance().GetIndianaDataforID(HRLogicIndiana.GetHRLogicIndiana().GetMainIndianaId()).ChipList.Values)
                {
                    if (mc.WhereNum == i + 1)
                    {
                        tmpShow = mc.ChipID;
                    }
                }
                HRLogicIndiana.GetHRLogicIndiana().SetMainIndianaChipId(tmpShow);
                HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
                GTSceneManager.GetInstance().ShowScene(typeof(HRSceneIndianaTips), PANELTYPE.PanelBox);
            }
        }
    }


    /// <summary>
    /// Neither the press branch nor the release branch changes any state. Names starting with an
    /// underscore only return early.
    /// </summary>
    void OnButtonPress(GameObject button, bool press)
    {
        if (press)
        {
            // 按下
        }
        else
        {
            // 松开
            if (button.name.StartsWith("_"))
            {
                // 以下划线开头的例外
                return;
            }
        }
    }

}
