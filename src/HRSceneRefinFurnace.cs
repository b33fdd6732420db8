/*
 * Runs the refining-furnace screen, which has two modes. In refining mode, up to five items of one
 * category (generals, equipment, treasures or fashion) fill five slots and are refined together.
 * In rebirth mode, one picked item fills a single slot and the gold cost is shown. Requests go
 * through HRLogicRefinFurnace, each carrying the name of a notification to post back; the handlers
 * registered in RegisterMessage copy the logic object's lists and selection into the UI, and most
 * of them close the waiting overlay. The logic singleton holds the category switch, the selection
 * dictionaries and the current item, while this class keeps the per-category paging cursors, the
 * current mode and whether the last finished action was a refine or a rebirth. InitData has to run
 * before any handler or click, because they dereference the UI references it fills. A successful
 * refine or rebirth ends by playing the fenjie effect, whose finish notification shows the reward
 * list and reloads the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ZalveFen;
using PublicClass;

public class HRSceneRefinFurnace : GTScene
{
    //静态实例变量
    protected static HRSceneRefinFurnace mInstance;
    /// <summary>
    /// Set true when a refine reply reports success and false when a rebirth reply arrives.
    /// ReturnRefinFurnaceEffectsOver reads it to choose which reward list to show and which reload
    /// to run.
    /// </summary>
    private bool idReturnType;

    //主UI上的对象

    //炼化按钮
    private GameObject mRefinFurnaceButton;
    //增加装备按钮
    private GameObject mAddEquipmentButton;
    //增加武将按钮
    private GameObject mAddMilitaryGeneralButton;
    //增加时装按钮
    private GameObject mAddFashionButton;
    //增加宝物按钮
    private GameObject mAddTreasureButton;

    /// <summary>
    /// Labels inside the four add buttons. SetMenuLabel writes the shared text mBackupStr4 into the
    /// label of the category whose batch is loaded and the default texts into the others.
    /// </summary>
    private UILabel mAddEquipmentLabel;

    private UILabel mAddMilitaryGeneralLabel;

    private UILabel mAddTreasureLabel;

    private UILabel mAddFashionLabel;

    //重生按钮
    private GameObject mRebirthButton;
    //重生金币标题
    private GameObject mLabelGoldTitle;
    //重生金币数量
    private UILabel mGoldNums;
    //文字提示标题
    private UILabel mLabelTitle;

    //武将名字
    private UILabel mMilitaryGeneralName;

    //武将icon背景
    private UISprite mIcoBG;

    //武将图片
    private UISprite mPortraitBk;
    //没有武将的状态
    private GameObject mIcoChanging;
    //没有武将的状态
    private GameObject mIcoChanging1;
    //没有武将的状态
    private GameObject mIcoChanging2;
    //没有武将的状态
    private GameObject mIcoChanging3;
    //没有武将的状态
    private GameObject mIcoChanging4;
    //没有武将的状态
    private GameObject mIcoChanging5;
    //icobox0
    private GameObject mIcoButton;
    //icobox1
    private GameObject mIcoButton1;
    //icobox2
    private GameObject mIcoButton2;
    //icobox3
    private GameObject mIcoButton3;
    //icobox4
    private GameObject mIcoButton4;
    //icobox5
    private GameObject mIcoButton5;

    /// <summary>
    /// Batch picked by the latest add-button click, keyed and valued by the same position in the
    /// category list, for example {5:5, 6:6, 7:7} for the second batch of a list with eight items.
    /// It is cleared before each batch and handed to the logic object by SendDownIdSwitchAll.
    /// </summary>
    private Dictionary<int, int> mSelectedDic = new Dictionary<int, int>();

    /// <summary>
    /// Local copies of the logic object's candidate lists, refreshed by each init reply.
    /// ClickAddClassify reads only their counts to page through them; the slots themselves are
    /// filled from the logic object's current lists.
    /// </summary>
    private List<EquipmentData> mEquipmentData = new List<EquipmentData>();
    private List<MilitaryGeneralData> mMilitaryGeneralData = new List<MilitaryGeneralData>();
    private List<BagData> mBagData = new List<BagData>();
    private List<FashionBag> mFashionData = new List<FashionBag>();
    /// <summary>
    /// Paging cursors, one per category: the list position where the next add-button click starts
    /// its batch. Each wraps to 0 once it reaches its list's count. A successful refine, and an
    /// empty pick in SendIconReplace, zero the general, equipment and treasure cursors but leave
    /// the fashion cursor as it is.
    /// </summary>
    private int mAddMilitaryGeneralButtonNum = 0;
    private int mAddEquipmentButtonNum = 0;
    private int mAddTreasureButtonNum = 0;
    private int mAddFashionButtonNum = 0;

    //卡牌按钮默认文字
    private string mBackupStr1;
    //装备按钮默认文字
    private string mBackupStr2;
    //宝物按钮默认文字
    private string mBackupStr3;
    //时装按钮默认文字
    private string mBackupStr5;
    //装备和卡牌按钮共同默认文字
    private string mBackupStr4;

    /// <summary>
    /// Current mode, 1 for refining and 2 for rebirth, set by the two top tabs. A slot click uses
    /// it to tell the logic object which mode the list scene is opened from. It starts at 1,
    /// matching the refining tab that InitData shows as pressed.
    /// </summary>
    private int NowType = 1;

    /// <summary>
    /// Reused by SendRefining, where each appended name creates a new builder seeded with the names
    /// collected so far.
    /// </summary>
    private StringBuilder mStringBuilder;

    /// <summary>
    /// Title and button texts of the confirmation prompt that SendRefining shows when the batch
    /// holds high-star items; loaded once in InitData.
    /// </summary>
    private string mPromptTitle;
    private string mPromptYes;
    private string mPromptNo;

    /// <summary>
    /// Effect object played after a successful refine or rebirth. InitData hides it, and each run
    /// adds a ConcealEffect configured with a time of 2 and the notification name
    /// ReturnRefinFurnaceEffectsOver.
    /// </summary>
    private GameObject mFenjie;

    private UIScrollView mUIScrollView;


    //构造函数
    public HRSceneRefinFurnace()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
        if(DebugLogSwitch)
        {
        }
    }

    

    /// <summary>
    /// Sets the logic object's type back to 1, the value the refining tab sets, so a rebirth type
    /// does not outlive the scene. Stopping the coroutines also cancels a pending
    /// LaterWaitingClose, so it cannot close the overlay after the scene is gone.
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
		HRLogicRefinFurnace.GetInstance().SetNewType(1);

        //把协程的方法设置为结束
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
        // Base handling runs first; name-based dispatch follows in DealClickUIButton.
        base.OnClickUIButton(click);

        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();

        // A refresh asks for the init data again, with ReturnFriendInitNetWork as the reply.
        // Unlike the first-load reply, that handler also clears the slots and resets the
        // add-button labels.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicRefinFurnace.GetInstance().SendRefinInit("ReturnFriendInitNetWork");
    }

    protected override void OnInitScenePath()
    {   
        base.OnInitScenePath();
        // InitData looks up children of this prefab by exact name, so renaming a child breaks the
        // matching lookup.
        SetScenePath("UI/RefinFurnace/PanelRefinFurnace.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before the init request is sent, so its reply has a handler
        // waiting.
        RegisterMessage();
        // Below role level 16 only a warning is shown. No request is sent, the overlay is not
        // opened and the local candidate lists stay empty, so every add click then takes the
        // empty-list branch of ClickAddClassify.
        if(HRLogicRole.GetInstance().GetMainRoleData().Level < 16)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceOpenError"));
        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicRefinFurnace.GetInstance().SendRefinInit("RetrunFriendInitData");
        }
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        //按钮监听
        if (mUI != null)
        {
            // Every BoxCollider under the UI, inactive ones included, gets ClickUIButton as its
            // click handler. Clicks are told apart later only by the object's name.
            BoxCollider[] tCombs = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider tComb in tCombs)
            {
                UIEventListener tUIEventListener = UIEventListener.Get(tComb.gameObject);
                tUIEventListener.onClick = ClickUIButton;
            }
        }
        // InitData runs after the listeners are attached and fills every reference the handlers
        // use.
        InitData(mUI);
    }

    //--注册消息
    private void RegisterMessage()
    {
        // Each name matches a private handler below that takes a Notification. Requests in this
        // class pass these same strings as their reply names, so renaming a handler means changing
        // the string here and at every request that uses it.
        NotificationCenter.DefaultCenter().AddObserver(this, "RetrunFriendInitData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnFriendInitNetWork");
        NotificationCenter.DefaultCenter().AddObserver(this, "RetrunFriendInitData2");
        NotificationCenter.DefaultCenter().AddObserver(this, "RetrunFriendInitData3");
        NotificationCenter.DefaultCenter().AddObserver(this, "SendIconReplace");
        NotificationCenter.DefaultCenter().AddObserver(this, "RetrunRefinFurnaceButton");
        NotificationCenter.DefaultCenter().AddObserver(this, "RetrunRebirthButton");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnsETMenuTag");
        NotificationCenter.DefaultCenter().AddObserver(this, "SendIconReplaceAll");
        NotificationCenter.DefaultCenter().AddObserver(this, "SendRefinMessageInfo");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRefinFurnaceEffectsOver");
    }

    //记录实例
    public static HRSceneRefinFurnace GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = ((HRSceneRefinFurnace)ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneRefinFurnace)));
        }
        return mInstance;
    }

    private void RetrunFriendInitData(Notification ev)
    {
        // First-load reply: marks the message phase done, copies the four candidate lists and
        // closes the overlay, without touching the slots or labels.
        SetMsgOverFlag(true);
        if (DebugLogSwitch)
        {
            UnityEngine.Debug.Log("初始化返回");
        }
        mEquipmentData = HRLogicRefinFurnace.GetInstance().GetEquipmentData();
        mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetMilitaryGeneralData();
        mBagData = HRLogicRefinFurnace.GetInstance().GetBagData();
        // Fashion candidates come from HRLogicFashion with argument 0, not from the furnace logic;
        // the same call is used in all four reload paths.
        mFashionData = HRLogicFashion.GetInstance().GetmListFashionBag(0);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    private void ReturnFriendInitNetWork(Notification ev)
    {
        // Reply to OnRefreshData: both selection dictionaries and the five slots are cleared
        // before the lists are reloaded, then all labels return to their defaults.
        DataReset(3);
        mEquipmentData = HRLogicRefinFurnace.GetInstance().GetEquipmentData();
        mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetMilitaryGeneralData();
        mBagData = HRLogicRefinFurnace.GetInstance().GetBagData();
        mFashionData = HRLogicFashion.GetInstance().GetmListFashionBag(0);
        SetMenuLabel(0);
        HRSceneManager.GetInstance().ShowWaitingScene(false);

    }

    private void RetrunFriendInitData2(Notification ev)
    {
        // Reply requested after a rebirth. DataReset(2) switches to the single rebirth slot, shows
        // the empty marker and clears the selections; the logic object's own selection is reset
        // before the lists are read back.
        DataReset(2);
        HRLogicRefinFurnace.GetInstance().RefinResetData();
        mEquipmentData = HRLogicRefinFurnace.GetInstance().GetEquipmentData();
        mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetMilitaryGeneralData();
        mBagData = HRLogicRefinFurnace.GetInstance().GetBagData();
        mFashionData = HRLogicFashion.GetInstance().GetmListFashionBag(0);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    private void RetrunFriendInitData3(Notification ev)
    {
        // Reply to the init request sent after a successful refine. It starts the effect and keeps
        // the overlay up, and ReturnRefinFurnaceEffectsOver does the rest. Without the effect
        // object nothing further happens here.
        if (mFenjie != null)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true, false);
            var concealEffect = mFenjie.AddComponent<ConcealEffect>();
            concealEffect.time = 2f;
            concealEffect.returnString = "ReturnRefinFurnaceEffectsOver";
            mFenjie.SetActive(true);
        }
    }

    private void SendIconReplace(Notification ev)
    {
        // GetDownIdSwitch gives the list position of the item picked for the single slot, or -1
        // when none is picked. The position is copied into the general, equipment and treasure
        // cursors, so the next add-button batch in those categories starts there.
        mAddMilitaryGeneralButtonNum = HRLogicRefinFurnace.GetInstance().GetDownIdSwitch();
        mAddEquipmentButtonNum = mAddMilitaryGeneralButtonNum;
        mAddTreasureButtonNum = mAddMilitaryGeneralButtonNum;
        if(mAddMilitaryGeneralButtonNum != -1)
        {
            // SetSendIconReplace fills the portrait and the name, and in the rebirth categories
            // also the gold label. After that the empty marker is hidden and the portrait and name
            // are shown.
            SetSendIconReplace();
            //没有武将的状态
            mIcoChanging.SetActive(false);

            mIcoBG.gameObject.SetActive(true);

            mIcoBG.enabled = true;
            mPortraitBk.enabled = true;

            mMilitaryGeneralName.gameObject.SetActive(true);
        }
        else
        {
            // Nothing selected, so the rebirth slot is emptied. This also resets the gold label to
            // "0" through SetIconBox. The refining cursors restart from the first position.
            mAddMilitaryGeneralButtonNum = 0;
            mAddEquipmentButtonNum = 0;
            mAddTreasureButtonNum = 0;
            SetIconBox(mIcoButton, false, 0, 5);
        }
    }

    private void RetrunRefinFurnaceButton(Notification ev)
    {
        if (DebugLogSwitch)
        {
            UnityEngine.Debug.Log("炼化返回");
        }

        // A Result of 0 is treated as success. Any other value only closes the overlay opened by
        // SendRefinMessageInfo.
        ResultData data = ((ResultData)ev.data);
        if (0 == data.Result)
        {
            HRMusicManager.GetInstance().PlayVoice("ui_001",2.0f);
                // Read by ReturnRefinFurnaceEffectsOver to show the refine rewards rather than the
                // rebirth ones.
                idReturnType = true;

                mAddMilitaryGeneralButtonNum = 0;
                mAddEquipmentButtonNum = 0;
                mAddTreasureButtonNum = 0;

                // The init data is requested again with RetrunFriendInitData3 as reply, which
                // starts the effect. The overlay opened for the refine stays up until
                // LaterWaitingClose closes it.
                HRLogicRefinFurnace.GetInstance().SendRefinInit("RetrunFriendInitData3");
                // Resets the logic object's selection and shows the refine button, the add buttons
                // and the five-slot grid again.
                SetMenuTag(1);
        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }

        //直接调用
        SetMenuLabel(0);
    }

    private void RetrunRebirthButton(Notification ev)
    {
        if (DebugLogSwitch)
        {
            UnityEngine.Debug.Log("重生返回");
        }

        // No result code is checked here: the reply alone starts the effect, and false makes the
        // effect's end show the rebirth rewards.
        idReturnType = false;
        if (mFenjie != null)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true, false);
            var concealEffect = mFenjie.AddComponent<ConcealEffect>();
            concealEffect.time = 2f;
            concealEffect.returnString = "ReturnRefinFurnaceEffectsOver";
            mFenjie.SetActive(true);
        }
    }

    private void ReturnRefinFurnaceEffectsOver(Notification ev)
    {
        if (idReturnType)
        {
            // Refine branch: shows the refine rewards, clears the selections and slots, resets the
            // logic selection and reloads the candidate lists, then hides the effect object.
            HRSceneManager.GetInstance().ShowSceneGetRewardList(HRLogicRefinFurnace.GetInstance().mProcessRefinMessageList, string.Empty);
            DataReset(3);
            HRLogicRefinFurnace.GetInstance().RefinResetData();
            mEquipmentData = HRLogicRefinFurnace.GetInstance().GetEquipmentData();
            mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetMilitaryGeneralData();
            mBagData = HRLogicRefinFurnace.GetInstance().GetBagData();
            mFashionData = HRLogicFashion.GetInstance().GetmListFashionBag(0);
            mFenjie.SetActive(false);
        }
        else
        {
            // Rebirth branch: shows the rebirth rewards, sets the cost back to "0" and requests
            // fresh data with RetrunFriendInitData2 as reply, which restores the empty rebirth
            // slot.
            HRSceneManager.GetInstance().ShowSceneGetRewardList(HRLogicRefinFurnace.GetInstance().mProcessRebirthList, string.Empty);
            mGoldNums.text = "0";
            HRLogicRefinFurnace.GetInstance().SendRefinInit("RetrunFriendInitData2");
        }
        // In both branches the overlay is closed one second later by the coroutine, not here.
        StartCoroutine(LaterWaitingClose());
    }

    private IEnumerator LaterWaitingClose()
    {
        yield return new UnityEngine.WaitForSeconds(1.0f);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    private void SendRefinMessageInfo(Notification ev)
    {
        // Reached in two ways: from the confirmation prompt, whose confirm notification name is
        // SendRefinMessageInfo, or directly from SendRefining with null. The argument is not read.
        // The refine request carries RetrunRefinFurnaceButton as its reply.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicRefinFurnace.GetInstance().SendRefinMessage("RetrunRefinFurnaceButton", 1L);
    }

    private void SendIconReplaceAll(Notification ev)
    {
        // Reply to SendIconSwitchAll, the slot refresh that ClickAddClassify requests after each
        // batch.
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        // tNum is the number of selected items and tTypeNum their category, 1 to 4. The matching
        // category's label is switched to the shared text. The first tNum slots are filled with
        // positions 0 to tNum-1 of the logic object's current list for that category, and the
        // remaining slots are cleared. Example: tNum 3 with type 2 fills slots 1 to 3 with
        // equipment 0, 1 and 2 and clears slots 4 and 5.
        var tNum = HRLogicRefinFurnace.GetInstance().GetDicAllCount();
        var tTypeNum = HRLogicRefinFurnace.GetInstance().GetDownTypeSwitch();
        if(tNum> 0)
        {
            if (tTypeNum == 1)
            {
                SetMenuLabel(1);
            }
            else if (tTypeNum == 2)
            {
                SetMenuLabel(2);
            }
            else if (tTypeNum == 3)
            {
                SetMenuLabel(3);
            }
            else if (tTypeNum == 4)
            {
                SetMenuLabel(4);
            }

            // A count above 5 matches no branch here, so all five slots keep their previous
            // contents.
            if (tNum == 1)
            {
                SetIconBox(mIcoButton1, true, 0, tTypeNum);
                SetIconBox(mIcoButton2, false, 0, 0);
                SetIconBox(mIcoButton3, false, 0, 0);
                SetIconBox(mIcoButton4, false, 0, 0);
                SetIconBox(mIcoButton5, false, 0, 0);
            }
            else if (tNum == 2)
            {
                SetIconBox(mIcoButton1, true, 0, tTypeNum);
                SetIconBox(mIcoButton2, true, 1, tTypeNum);
                SetIconBox(mIcoButton3, false, 0, 0);
                SetIconBox(mIcoButton4, false, 0, 0);
                SetIconBox(mIcoButton5, false, 0, 0);
            }
            else if (tNum == 3)
            {
                SetIconBox(mIcoButton1, true, 0, tTypeNum);
                SetIconBox(mIcoButton2, true, 1, tTypeNum);
                SetIconBox(mIcoButton3, true, 2, tTypeNum);
                SetIconBox(mIcoButton4, false, 0, 0);
                SetIconBox(mIcoButton5, false, 0, 0);
            }
            else if (tNum == 4)
            {
                SetIconBox(mIcoButton1, true, 0, tTypeNum);
                SetIconBox(mIcoButton2, true, 1, tTypeNum);
                SetIconBox(mIcoButton3, true, 2, tTypeNum);
                SetIconBox(mIcoButton4, true, 3, tTypeNum);
                SetIconBox(mIcoButton5, false, 0, 0);
            }
            else if (tNum == 5)
            {
                SetIconBox(mIcoButton1, true, 0, tTypeNum);
                SetIconBox(mIcoButton2, true, 1, tTypeNum);
                SetIconBox(mIcoButton3, true, 2, tTypeNum);
                SetIconBox(mIcoButton4, true, 3, tTypeNum);
                SetIconBox(mIcoButton5, true, 4, tTypeNum);
            }
        }
		else
		{
			// With nothing selected every slot is cleared, which also resets the gold label to
			// "0".
			SetIconBox(mIcoButton1, false, 0, 0);
			SetIconBox(mIcoButton2, false, 0, 0);
			SetIconBox(mIcoButton3, false, 0, 0);
			SetIconBox(mIcoButton4, false, 0, 0);
			SetIconBox(mIcoButton5, false, 0, 0);
		}

    }

    public void OnClickBtnRefining(GameObject obj)
    {
        // Refining tab callback. SetMenuTag(1) resets the logic selection and shows the grid, then
        // the labels are reset and the logic type is set to 1.
        NowType = 1;
        //刷新主界面的标签
        SetMenuTag(1);
        SetMenuLabel(0);
        HRLogicRefinFurnace.GetInstance().SetNewType(1);
    }

    public void OnClickBtnRebirth(GameObject obj)
    {
        // Rebirth tab callback. SetMenuTag(2) switches to the single slot and clears the
        // selections; the add-button labels are not touched here.
        NowType = 2;
        SetMenuTag(2);
        HRLogicRefinFurnace.GetInstance().SetNewType(2);
    }

    //--处理按钮点击
    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            UnityEngine.Debug.Log("Click=" + click.name);
        }
        // Any click closes the novice guide before its name is examined.
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        if (click.name.Equals("ExplainButton"))
        {
            //跳转到说明界面
            ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneRefinFurnaceExplain), ZalveFen.PANELTYPE.PanelBox);
        }
        else if (click.name.Equals("RefinFurnaceButton"))//点击炼化按钮
        {
            // Refining goes ahead only when at least one item is selected; see
            // ClickRefinFurnaceButton.
            ClickRefinFurnaceButton();
        }
        else if (click.name.Equals("RebirthButton"))//点击重生按钮
        {
            // Rebirth needs a picked item, room in the bag and enough gold; see
            // ClickRebirthButton.
            ClickRebirthButton();
        }
        else if (click.name.Equals("AddMilitaryGeneralButton"))//增加武将按钮
        {
            // The numbers passed here are the category codes used by SetMenuLabel and the logic
            // object's category switch: 1 generals, 2 equipment, 3 treasure, 4 fashion.
            ClickAddClassify(1);
        }
        else if (click.name.Equals("AddEquipmentButton"))//增加装备按钮
        {
            ClickAddClassify(2);
        }
        else if (click.name.Equals("AddTreasureButton"))//增加宝物按钮
        {
            ClickAddClassify(3);
        }
        else if (click.name.Equals("StoreButton"))//跳转至神秘商店
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMysteryShop),
                ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        else if (click.name.Equals("AddFashionButton"))//增加时装按钮
        {
            ClickAddClassify(4);
        }
        else if (click.name.StartsWith("IcoButton"))//点击头像按钮
        {
            // The prefix test matches the rebirth slot IcoButton and the refine slots IcoButton1
            // to IcoButton5 alike, so any slot opens the list scene. mListType and the tag switch
            // receive the current mode; when NowType is neither 1 nor 2, the click does nothing.
            if (NowType == 1)
            {
                HRLogicRefinFurnace.GetInstance().mListType = 1;
                HRLogicRefinFurnace.GetInstance().SetDownTagSwitch(1);

                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneRefinFunraceListAll),
                    ZalveFen.PANELTYPE.PanelBoxNoEffect, false, null, true);

                // This scene is then moved 1000 units along its local x axis while the list scene
                // is shown, and each slot click adds another 1000.
                var tGTScene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneRefinFurnace));
                if (tGTScene != null)
                {
                    tGTScene.transform.localPosition = new UnityEngine.Vector3(tGTScene.transform.localPosition.x + 1000f,
                        tGTScene.transform.localPosition.y, tGTScene.transform.localPosition.z);
                }
            }
            else if (NowType == 2)
            {
                HRLogicRefinFurnace.GetInstance().mListType = 2;
                HRLogicRefinFurnace.GetInstance().SetDownTagSwitch(2);

                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneRefinFunraceListAll),
                    ZalveFen.PANELTYPE.PanelBoxNoEffect, false, null, true);

                // Same shift as in the refining branch, applied when the list is opened in rebirth
                // mode.
                var tGTScene = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneRefinFurnace));
                if (tGTScene != null)
                {
                    tGTScene.transform.localPosition = new UnityEngine.Vector3(tGTScene.transform.localPosition.x + 1000f,
                        tGTScene.transform.localPosition.y, tGTScene.transform.localPosition.z);
                }
            }
        }
    }

    //--获取按钮组件
    private void InitData(GameObject ui)
    {
        // Walks every transform, inactive ones included, and keeps references by exact object
        // name. If two objects share a name, the one visited last wins. Names not listed are
        // ignored, and StoreButton is skipped explicitly.
        UnityEngine.Transform[] tTransforms = ui.GetComponentsInChildren<UnityEngine.Transform>(true);
        foreach (UnityEngine.Transform tTransform in tTransforms)
        {
            if (tTransform.gameObject.name == "RefinFurnaceButton")
            {
                mRefinFurnaceButton = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "AddEquipmentButton")
            {
                mAddEquipmentButton = tTransform.gameObject;
            }
            else if(tTransform.gameObject.name == "AddFashionButton")
            {
                mAddFashionButton = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "AddMilitaryGeneralButton")
            {
                mAddMilitaryGeneralButton = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "AddTreasureButton")
            {
                mAddTreasureButton = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "AddEquipmentLabel")
            {
                mAddEquipmentLabel = tTransform.gameObject.GetComponent<UILabel>();
            }
            else if (tTransform.gameObject.name == "AddMilitaryGeneralLabel")
            {
                mAddMilitaryGeneralLabel = tTransform.gameObject.GetComponent<UILabel>();
            }
            else if (tTransform.gameObject.name == "AddTreasureLabel")
            {
                mAddTreasureLabel = tTransform.gameObject.GetComponent<UILabel>();
            }
            else if (tTransform.gameObject.name == "AddFashionLabel")
            {
                mAddFashionLabel = tTransform.gameObject.GetComponent<UILabel>();
            }
            else if (tTransform.gameObject.name == "RebirthButton")
            {
                mRebirthButton = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "LabelGoldTitle")
            {
                mLabelGoldTitle = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "MilitaryGeneralNames")
            {
                // The shared name label of the large slot is the child named MilitaryGeneralNames;
                // the five small slots carry their own name labels on SelfRefinFurnaceIco.
                mMilitaryGeneralName = tTransform.gameObject.GetComponent<UILabel>();
            }
            else if (tTransform.gameObject.name == "IcoChanging")
            {
                mIcoChanging = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "IcoButton")
            {
                mIcoButton = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "IcoButton1")
            {
                mIcoButton1 = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "IcoButton2")
            {
                mIcoButton2 = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "IcoButton3")
            {
                mIcoButton3 = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "IcoButton4")
            {
                mIcoButton4 = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "IcoButton5")
            {
                mIcoButton5 = tTransform.gameObject;
            }
            else if (tTransform.gameObject.name == "Portraits")
            {
                // Portraits holds the large portrait sprite and PortraitBkSs its frame; both are
                // enabled or hidden together by SendIconReplace and DataReset.
                mIcoBG= tTransform.gameObject.GetComponent<UISprite>();
            }
            else if (tTransform.gameObject.name == "PortraitBkSs")
            {
                mPortraitBk = tTransform.gameObject.GetComponent<UISprite>();
            }
            else if (tTransform.gameObject.name == "GoldNums")
            {
                // The gold label doubles as the rebirth cost: ClickRebirthButton parses its text.
                mGoldNums = tTransform.gameObject.GetComponent<UILabel>();
            }
            else if (tTransform.gameObject.name == "StoreButton")
            {
                continue;
            }
            else if (tTransform.gameObject.name == "fenjie")
            {
                mFenjie = tTransform.gameObject;
                // The effect object starts hidden; only the refine and rebirth replies show it.
                mFenjie.SetActive(false);
            }
        }

        // Default texts of the add buttons, plus mBackupStr4, which SetMenuLabel puts on the
        // button of the category whose batch is loaded.
        mBackupStr1 = PLocalization.Localize("UIRefinFurnaceBtnNameAddMilitary");
        mBackupStr2 = PLocalization.Localize("UIRefinFurnaceBtnNameAddEquipment");
        mBackupStr3 = PLocalization.Localize("UIRefinFurnaceLabeAddtreasure");
        mBackupStr5 = PLocalization.Localize("UIRefinFurnaceBtnNameAddFashion");
        mBackupStr4 = PLocalization.Localize("UIRefinFurnaceLabe27");

        mPromptTitle = PLocalization.Localize("UIRefinFurnaceRefiningPromptTitle");
        mPromptYes = PLocalization.Localize("UIRefinFurnaceRefiningPromptYes");
        mPromptNo = PLocalization.Localize("UIRefinFurnaceRefiningPromptNo");


        // mIcoButton1 must have been found here, because its collider anchors a novice-guide step,
        // passed as a constant, at the first refine slot.
        BoxCollider tComb = mIcoButton1.GetComponent<BoxCollider>();
        if (tComb != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1091, tComb.transform, tComb.size, false, true);
        }

        // Shared main-UI setup: chat and mail hidden, bottom buttons and background on, no arrows,
        // scroll bar or title, and the bottom text and the three bottom buttons blanked.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);

        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);

        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);

        List<LabButtonData> mLabButtonList = new List<LabButtonData>();
        LabButtonData mTempData = new LabButtonData();
        LabButtonData mTempData2 = new LabButtonData();

        mTempData.BtnName = PLocalization.Localize("UIRefinFurnaceMenuTagRefining");
        // The refining tab starts pressed, matching NowType's starting value of 1; the rebirth tab
        // starts normal.
        mTempData.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        mTempData.ClickCallback = OnClickBtnRefining;

        mTempData2.BtnName = PLocalization.Localize("UIRefinFurnaceMenuTagRebirth");
        mTempData2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        mTempData2.ClickCallback = OnClickBtnRebirth;

        mLabButtonList.Add(mTempData);
        mLabButtonList.Add(mTempData2);

        HRLogicMainUI.GetInstance().SetTopButtonState(mLabButtonList);

        HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);//底部文字提示
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, string.Empty, null);//左边按钮
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, string.Empty, null);//右边按钮
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);//中间按钮

        // Shown only after every part of the shared UI above has been configured.
        HRLogicMainUI.GetInstance().ShowPublicScene();
    }

    private void ReturnsETMenuTag(Notification ev)
    {
        // Reply after a category change. Selections and slots are cleared first. Categories above
        // 4 are rebirth categories and get the single-slot layout, while 1 to 4 get the five-slot
        // grid. Labels return to defaults either way.
        LogManager.Log(this, "type ==="+HRLogicRefinFurnace.GetInstance().GetDownTypeSwitch());
        DataReset(3);
        if (HRLogicRefinFurnace.GetInstance().GetDownTypeSwitch() > 4)
        {
            DataReset(2);
            SetMenuLabel(0);
        }
        else
        {
            DataReset(1);
            SetMenuLabel(0);
        }
    }

    public void ReFreshRefinFurnace(int i)
    {
        // Public entry that only forwards to SetMenuTag, so other code can switch between the
        // refining (1) and rebirth (2) layouts.
        SetMenuTag(i);
    }

    private void SetMenuTag(int tag)
    {
        // Each call first resets the logic object's selection and stores the tag there. Tag 1
        // shows the refine and add buttons and hides the rebirth button and gold title; tag 2 does
        // the reverse. DataReset(1) only swaps to the five slots without clearing them, whereas
        // DataReset(2) also clears them. Any other tag changes only the logic object.
        HRLogicRefinFurnace.GetInstance().RefinResetData();
        HRLogicRefinFurnace.GetInstance().mTag = tag;
        if (tag == 1)
        {
            mRefinFurnaceButton.SetActive(true);
            mAddEquipmentButton.SetActive(true);
            mAddMilitaryGeneralButton.SetActive(true);
            mAddFashionButton.SetActive(true);
            mAddTreasureButton.SetActive(true);

            mRebirthButton.SetActive(false);
            mLabelGoldTitle.SetActive(false);

            DataReset(1);
        }
        else if (tag == 2)
        {
            mRefinFurnaceButton.SetActive(false);
            mAddEquipmentButton.SetActive(false);
            mAddFashionButton.SetActive(false);
            mAddMilitaryGeneralButton.SetActive(false);
            mAddTreasureButton.SetActive(false);

            mRebirthButton.SetActive(true);
            mLabelGoldTitle.SetActive(true);

            DataReset(2);
        }
    }

    private void SetSendIconReplace()
    {
        // Category of the single current item. Values 1 to 4 are the refining categories (general,
        // equipment, treasure, fashion), and 5 to 8 are the same categories in rebirth. Each
        // branch fetches the current item, sets the large portrait and name, and colours the name
        // by quality. The rebirth branches also write the gold label, which ClickRebirthButton
        // later parses as the cost.
        var tTypeCountNum = HRLogicRefinFurnace.GetInstance().GetDownTypeSwitch();
        if (tTypeCountNum == 1)
        {
            MilitaryGeneralData mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetNowMilitaryGenera();
            // The icon id is looked up in HRLogicTips from the item id, and the item's quality
            // drives both the frame and the name colour.
            int mIdNumIce = HRLogicTips.GetInstance().GetPropsImageIDForID(mMilitaryGeneralData.GeneralId, MakeAssetType.PropIcon);
            HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralData.GeneralId, mIcoBG, mIdNumIce, mPortraitBk, mMilitaryGeneralData.Quality, true);
            mMilitaryGeneralName.text = mMilitaryGeneralData.Name;
            HRSceneManager.GetInstance().SetPublicLabelColor(mMilitaryGeneralName, mMilitaryGeneralData.Quality);

        }
        else if (tTypeCountNum == 2)
        {
            EquipmentData mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetNowEquipmentData();
            int mIdNumIce = HRLogicTips.GetInstance().GetPropsImageIDForID(mMilitaryGeneralData.EquipMainId, MakeAssetType.PropIcon);
            HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralData.EquipMainId, mIcoBG, mIdNumIce, mPortraitBk, mMilitaryGeneralData.Quality, true);
            mMilitaryGeneralName.text = mMilitaryGeneralData.EquipName;
            HRSceneManager.GetInstance().SetPublicLabelColor(mMilitaryGeneralName, mMilitaryGeneralData.Quality);

        }
        else if (tTypeCountNum == 3)
        {
            BagData mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetNowBagData();
            int mIdNumIce = HRLogicTips.GetInstance().GetPropsImageIDForID(mMilitaryGeneralData.GoodsId, MakeAssetType.PropIcon);
            // The treasure's star count minus one goes through PublicFunction.StarConditions, and
            // the result takes the place of quality for the frame and the name colour.
            var tLevel = mMilitaryGeneralData.GoodsStar - 1;
            tLevel = PublicFunction.StarConditions(tLevel);
            HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralData.GoodsId, mIcoBG, mIdNumIce, mPortraitBk, tLevel, true);
            mMilitaryGeneralName.text = mMilitaryGeneralData.GoodsName;
            HRSceneManager.GetInstance().SetPublicLabelColor(mMilitaryGeneralName, tLevel);

        }
        else if (tTypeCountNum == 4)
        {
            FashionBag mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetNowFashionData();
            // Fashion icon and name come from the XML entry found by FashionID. In this category
            // the icon receives Stars and the name colour receives Stars-1.
            FashionData mMilitaryGeneralDatafa = HRXmlEquipment.GetInstance().GetFashionDataforID(mMilitaryGeneralData.FashionID);

            HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralData.FashionID, mIcoBG, mMilitaryGeneralDatafa.IconID, mPortraitBk, mMilitaryGeneralDatafa.Stars, true);
            mMilitaryGeneralName.text = mMilitaryGeneralDatafa.Fashion;

            HRSceneManager.GetInstance().SetPublicLabelColor(mMilitaryGeneralName, mMilitaryGeneralDatafa.Stars - 1);

        }
        else if (tTypeCountNum == 5)
        {
            MilitaryGeneralData mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetNowRebirthData();
            int mIdNumIce = HRLogicTips.GetInstance().GetPropsImageIDForID(mMilitaryGeneralData.GeneralId, MakeAssetType.PropIcon);
            HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralData.GeneralId, mIcoBG, mIdNumIce, mPortraitBk, mMilitaryGeneralData.Quality, true);
            mMilitaryGeneralName.text = mMilitaryGeneralData.Name;

            // General rebirth cost is (1 + LvUp) times 10 gold at 4 stars and times 20 at 5 stars.
            // Example: LvUp 3 at 5 stars gives (1+3)*20 = 80. Other star counts leave the gold
            // label with its previous text.
            if (mMilitaryGeneralData.Star == 4)
            {
                mGoldNums.text = ((1 + mMilitaryGeneralData.LvUp) * 10).ToString();
            }
            else if (mMilitaryGeneralData.Star == 5)
            {
                mGoldNums.text = ((1 + mMilitaryGeneralData.LvUp) * 20).ToString();
            }
            HRSceneManager.GetInstance().SetPublicLabelColor(mMilitaryGeneralName, mMilitaryGeneralData.Quality);

        }
        else if (tTypeCountNum == 6)
        {
            EquipmentData mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetNowRebirthEquipmentData();
            int mIdNumIce = HRLogicTips.GetInstance().GetPropsImageIDForID(mMilitaryGeneralData.EquipMainId, MakeAssetType.PropIcon);
			HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralData.EquipMainId, mIcoBG, mIdNumIce, mPortraitBk, mMilitaryGeneralData.Quality, true);
            mMilitaryGeneralName.text = mMilitaryGeneralData.EquipName;
            // Equipment rebirth shows a fixed cost of 50.
            mGoldNums.text = "50";
            HRSceneManager.GetInstance().SetPublicLabelColor(mMilitaryGeneralName, mMilitaryGeneralData.Quality);

        }
        else if (tTypeCountNum == 7)
        {
            BagData mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetNowRebirthBagData();
            int mTempId = HRLogicTips.GetInstance().GetPropsImageIDForID(mMilitaryGeneralData.GoodsId, MakeAssetType.PropIcon);
            var tLevel = mMilitaryGeneralData.GoodsStar - 1;
            tLevel = PublicFunction.StarConditions(tLevel);
            HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralData.GoodsId, mIcoBG, mTempId, mPortraitBk, tLevel, true);
            mMilitaryGeneralName.text = mMilitaryGeneralData.GoodsName;

			// Treasure rebirth shows 20 at 4 stars and 50 at 5 stars; other star counts leave the
			// label unchanged.
			if (mMilitaryGeneralData.GoodsStar == 4)
			{
				mGoldNums.text = "20";
			}
			else if (mMilitaryGeneralData.GoodsStar == 5)
			{
				mGoldNums.text = "50";
			}

            HRSceneManager.GetInstance().SetPublicLabelColor(mMilitaryGeneralName, tLevel);

        }
        else if (tTypeCountNum == 8)
        {
            // Fashion rebirth reads the same current-fashion getter as category 4. Its cost is
            // level times 20, so level 3 shows 60.
            FashionBag mMilitaryGeneralData = HRLogicRefinFurnace.GetInstance().GetNowFashionData();
            FashionData mMilitaryGeneralDatafa = HRXmlEquipment.GetInstance().GetFashionDataforID(mMilitaryGeneralData.FashionID);

            HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralData.FashionID, mIcoBG, mMilitaryGeneralDatafa.IconID, mPortraitBk, mMilitaryGeneralDatafa.Stars - 1, true);
            mMilitaryGeneralName.text = mMilitaryGeneralDatafa.Fashion;

            mGoldNums.text = (mMilitaryGeneralData.Level * 20).ToString();

            HRSceneManager.GetInstance().SetPublicLabelColor(mMilitaryGeneralName, mMilitaryGeneralDatafa.Stars - 1);

        }
    }

    private void SendRefining()
    {
        // Before refining, the batch is searched for high-value items: generals and treasures with
        // 5 stars, equipment whose EquipSTARlEVEL is 4, and fashion whose XML Stars is 5. If any
        // are found, their names fill a localized prompt whose confirm notification is
        // SendRefinMessageInfo; otherwise the request goes out at once. A category outside 1 to 4
        // sends nothing.
        var tTypeCountNum = HRLogicRefinFurnace.GetInstance().GetDownTypeSwitch();
        bool tHas = false;
        if (tTypeCountNum == 1)
        {
            var tMilitaryGeneralNames = string.Empty;
            List<MilitaryGeneralData> mMilitaryGeneralNameList = HRLogicRefinFurnace.GetInstance().GetNowMilitaryGeneraAll();
            for (int i = 0; i < mMilitaryGeneralNameList.Count; i++)
            {
                LogManager.Log(this, "Name = " + mMilitaryGeneralNameList[i].Name);
                if (mMilitaryGeneralNameList[i].Star == 5)
                {
                    // The "、" separator is added unless the item is the last entry of the whole
                    // list; a trailing one is trimmed before the names are shown.
                    if (i < mMilitaryGeneralNameList.Count - 1)
                    {
                        tHas = true;
                        mStringBuilder = new StringBuilder(tMilitaryGeneralNames);
                        mStringBuilder.Append("【");
                        mStringBuilder.Append(mMilitaryGeneralNameList[i].Name);
                        mStringBuilder.Append("】、");
                        tMilitaryGeneralNames = mStringBuilder.ToString();
                    }
                    else
                    {
                        tHas = true;
                        mStringBuilder = new StringBuilder(tMilitaryGeneralNames);
                        mStringBuilder.Append("【");
                        mStringBuilder.Append(mMilitaryGeneralNameList[i].Name);
                        mStringBuilder.Append("】");
                        tMilitaryGeneralNames = mStringBuilder.ToString();
                    }
                }
            }
            // Example: a batch of A (5 stars) then B (3 stars) builds "【A】、", which is trimmed to
            // "【A】"; A and B both at 5 stars give "【A】、【B】". The result replaces "{0}" in the
            // localized template.
            if (tHas)
            {
				string tContent = PLocalization.Localize("UIRefinFurnaceRefiningPrompt1");
				tContent = tContent.Replace("{0}", tMilitaryGeneralNames.TrimEnd('、'));
				HRSceneManager.GetInstance().ShowScenePromptText(mPromptTitle,
                    tContent, "SendRefinMessageInfo", 
                    string.Empty, string.Empty, mPromptYes, mPromptNo, true);
            }
            else
            {
                SendRefinMessageInfo(null);
            }
        }
        else if (tTypeCountNum == 2)
        {
            var tEquipmentNames = string.Empty;
            // Same name collection as for generals, reading EquipName.
            List<EquipmentData> mEquipmentNameList = HRLogicRefinFurnace.GetInstance().GetNowEquipmentDataListAll();
            for (int i = 0; i < mEquipmentNameList.Count; i++)
            {
                if (mEquipmentNameList[i].EquipSTARlEVEL == 4)
                {
                    if (i < mEquipmentNameList.Count - 1)
                    {
                        tHas = true;
                        mStringBuilder = new StringBuilder(tEquipmentNames);
                        mStringBuilder.Append("【");
                        mStringBuilder.Append(mEquipmentNameList[i].EquipName);
                        mStringBuilder.Append("】、");
                        tEquipmentNames = mStringBuilder.ToString();
                    }
                    else
                    {
                        tHas = true;
                        mStringBuilder = new StringBuilder(tEquipmentNames);
                        mStringBuilder.Append("【");
                        mStringBuilder.Append(mEquipmentNameList[i].EquipName);
                        mStringBuilder.Append("】");
                        tEquipmentNames = mStringBuilder.ToString();
                    }
                }
            }
            if (tHas)
            {
				string tContent = PLocalization.Localize("UIRefinFurnaceRefiningPrompt2");
				tContent = tContent.Replace("{0}", tEquipmentNames.TrimEnd('、'));
				HRSceneManager.GetInstance().ShowScenePromptText(mPromptTitle,
					tContent, "SendRefinMessageInfo",
					string.Empty, string.Empty, mPromptYes, mPromptNo, true);
            }
            else
            {
                SendRefinMessageInfo(null);
            }
            
        }
        else if (tTypeCountNum == 3)
        {
            var tBagNames = string.Empty;
            // Same collection over the current treasure batch, reading GoodsName and GoodsStar.
            List<BagData> mBagNameList = HRLogicRefinFurnace.GetInstance().GetNowBagDataAll();
            for (int i = 0; i < mBagNameList.Count; i++)
            {
                if (mBagNameList[i].GoodsStar == 5)
                {
                    if (i < mBagNameList.Count - 1)
                    {
                        tHas = true;
                        mStringBuilder = new StringBuilder(tBagNames);
                        mStringBuilder.Append("【");
                        mStringBuilder.Append(mBagNameList[i].GoodsName);
                        mStringBuilder.Append("】、");
                        tBagNames = mStringBuilder.ToString();
                    }
                    else
                    {
                        tHas = true;
                        mStringBuilder = new StringBuilder(tBagNames);
                        mStringBuilder.Append("【");
                        mStringBuilder.Append(mBagNameList[i].GoodsName);
                        mStringBuilder.Append("】");
                        tBagNames = mStringBuilder.ToString();
                    }
                }
            }
            if (tHas)
            {
				string tContent = PLocalization.Localize("UIRefinFurnaceRefiningPrompt3");
				tContent = tContent.Replace("{0}", tBagNames.TrimEnd('、'));
				HRSceneManager.GetInstance().ShowScenePromptText(mPromptTitle,
					tContent, "SendRefinMessageInfo",
					string.Empty, string.Empty, mPromptYes, mPromptNo, true);
            }
            else
            {
                SendRefinMessageInfo(null);
            }
        }
        else if (tTypeCountNum == 4)
        {
            var tFashionName = string.Empty;
            List<FashionBag> mFashionNameList = HRLogicRefinFurnace.GetInstance().GetNowFashionDataAll();
            for (int i = 0; i < mFashionNameList.Count; i++)
            {
                var tFashionBar = mFashionNameList[i];
                // The fashion star count and display name come from the XML entry of each item,
                // not from the bag entry.
                FashionData mFashionData = HRXmlEquipment.GetInstance().GetFashionDataforID(tFashionBar.FashionID);
                if (mFashionData.Stars == 5)
                {
                    if (i < mFashionNameList.Count - 1)
                    {
                        tHas = true;
                        mStringBuilder = new StringBuilder(tFashionName);
                        mStringBuilder.Append("【");
                        mStringBuilder.Append(mFashionData.Fashion);
                        mStringBuilder.Append("】、");
                        tFashionName = mStringBuilder.ToString();
                    }
                    else
                    {
                        tHas = true;
                        mStringBuilder = new StringBuilder(tFashionName);
                        mStringBuilder.Append("【");
                        mStringBuilder.Append(mFashionData.Fashion);
                        mStringBuilder.Append("】");
                        tFashionName = mStringBuilder.ToString();
                    }
                }
            }
            if (tHas)
            {
				string tContent = PLocalization.Localize("UIRefinFurnaceRefiningPrompt4");
				tContent = tContent.Replace("{0}", tFashionName.TrimEnd('、'));
				HRSceneManager.GetInstance().ShowScenePromptText(mPromptTitle,
					tContent, "SendRefinMessageInfo",
					string.Empty, string.Empty, mPromptYes, mPromptNo, true);
            }
            else
            {
                SendRefinMessageInfo(null);
            }
        }
    }

    /// <summary>
    /// Tag numbers follow the category codes of ClickAddClassify: 1 generals, 2 equipment, 3
    /// treasure, 4 fashion. The chosen category's label gets mBackupStr4 and the others their
    /// defaults; 0 restores every default, and other values change nothing. Each label is
    /// null-checked because InitData may not have found it.
    /// </summary>
    private void SetMenuLabel(int tag)
    {
        if (tag == 1)
        {
            if (mAddEquipmentLabel != null)
            {
                mAddEquipmentLabel.text = mBackupStr2;
            }
            if (mAddMilitaryGeneralLabel != null)
            {
                mAddMilitaryGeneralLabel.text = mBackupStr4;
            }
            if (mAddTreasureLabel != null)
            {
                mAddTreasureLabel.text = mBackupStr3;
            }
            if (mAddFashionLabel != null)
            {
                mAddFashionLabel.text = mBackupStr5;
            }
        }
        else if (tag == 2)
        {
            if (mAddEquipmentLabel != null)
            {
                mAddEquipmentLabel.text = mBackupStr4;
            }
            if (mAddMilitaryGeneralLabel != null)
            {
                mAddMilitaryGeneralLabel.text = mBackupStr1;
            }
            if (mAddTreasureLabel != null)
            {
                mAddTreasureLabel.text = mBackupStr3;
            }
            if (mAddFashionLabel != null)
            {
                mAddFashionLabel.text = mBackupStr5;
            }
        }
        else if (tag == 3)
        {
            if (mAddEquipmentLabel != null)
            {
                mAddEquipmentLabel.text = mBackupStr2;
            }
            if (mAddMilitaryGeneralLabel != null)
            {
                mAddMilitaryGeneralLabel.text = mBackupStr1;
            }
            if (mAddTreasureLabel != null)
            {
                mAddTreasureLabel.text = mBackupStr4;
            }
            if (mAddFashionLabel != null)
            {
                mAddFashionLabel.text = mBackupStr5;
            }
        }
        else if (tag == 4)
        {
            if (mAddEquipmentLabel != null)
            {
                mAddEquipmentLabel.text = mBackupStr2;
            }
            if (mAddMilitaryGeneralLabel != null)
            {
                mAddMilitaryGeneralLabel.text = mBackupStr1;
            }
            if (mAddTreasureLabel != null)
            {
                mAddTreasureLabel.text = mBackupStr3;
            }
            if (mAddFashionLabel != null)
            {
                mAddFashionLabel.text = mBackupStr4;
            }
        }
        else if (tag == 0)
        {
            if (mAddEquipmentLabel != null)
            {
                mAddEquipmentLabel.text = mBackupStr2;
            }
            if (mAddMilitaryGeneralLabel != null)
            {
                mAddMilitaryGeneralLabel.text = mBackupStr1;
            }
            if (mAddTreasureLabel != null)
            {
                mAddTreasureLabel.text = mBackupStr3;
            }
            if (mAddFashionLabel != null)
            {
                mAddFashionLabel.text = mBackupStr5;
            }
        }

    }

    /// <summary>
    /// Type 2 builds the rebirth layout and is then rewritten to 3, so the clearing step below runs
    /// as well. Type 1 only swaps to the five-slot grid and clears nothing. Type 3 hands the logic
    /// object fresh empty selection dictionaries and empties the five slots; emptying a slot also
    /// puts "0" in the gold label.
    /// </summary>
    private void DataReset(int type)
    {
        if (type == 2)
        {
            mIcoButton.SetActive(true);
            mIcoButton1.SetActive(false);
            mIcoButton2.SetActive(false);
            mIcoButton3.SetActive(false);
            mIcoButton4.SetActive(false);
            mIcoButton5.SetActive(false);

            mIcoBG.enabled = false;

            mPortraitBk.enabled = false;

            //没有武将的状态
            mIcoChanging.SetActive(true);

            mIcoBG.gameObject.SetActive(false);

            // Only the name label is null-checked in this step; the other references used here are
            // dereferenced directly.
            if (mMilitaryGeneralName != null)
            {
                mMilitaryGeneralName.gameObject.SetActive(false);

            }

            type = 3;
        }
        else if (type == 1)
        {
            mIcoButton.SetActive(false);
            mIcoButton1.SetActive(true);
            mIcoButton2.SetActive(true);
            mIcoButton3.SetActive(true);
            mIcoButton4.SetActive(true);
            mIcoButton5.SetActive(true);
        }

        if (type == 3)
        {
            // Fresh dictionaries replace the logic object's selections rather than clearing the
            // ones it holds.
            HRLogicRefinFurnace.GetInstance().SetDicAll(new Dictionary<int, int>());
            HRLogicRefinFurnace.GetInstance().SetDicAllCount(new Dictionary<int, int>());

            SetIconBox(mIcoButton1, false, 0, 0);
            SetIconBox(mIcoButton2, false, 0, 0);
            SetIconBox(mIcoButton3, false, 0, 0);
            SetIconBox(mIcoButton4, false, 0, 0);
            SetIconBox(mIcoButton5, false, 0, 0);
        }
    }

    /// <summary>
    /// Fills or empties one slot through its SelfRefinFurnaceIco component, which the object must
    /// carry. With bol true, the portrait and frame are shown and, for types 1 to 4, filled from
    /// position index of the logic object's current list for that category, so index must be below
    /// that list's count. With bol false, index and type are ignored: name, portrait and frame are
    /// hidden and the shared gold label is reset to "0".
    /// </summary>
    private void SetIconBox(GameObject obj, bool bol, int index, int type)
    {
        SelfRefinFurnaceIco tSelfRefinFurnaceIco = obj.GetComponent<SelfRefinFurnaceIco>();
        UISprite tPortrait = tSelfRefinFurnaceIco.mPortrait;
        UISprite tPortraitBkS = tSelfRefinFurnaceIco.mPortraitBkS;
        UILabel tMilitaryGeneralName = tSelfRefinFurnaceIco.mMilitaryGeneralName;
        GameObject tIcoChanging = tSelfRefinFurnaceIco.mIcoChanging;
        UISprite tSprite = tIcoChanging.GetComponent<UISprite>();
        if (bol)
        {
            tPortrait.gameObject.SetActive(true);
            tPortraitBkS.gameObject.SetActive(true);
            if (type == 1)
            {
                // Generals are read from the current general batch at position index; the name
                // label is shown and coloured by quality.
                List<MilitaryGeneralData> mMilitaryGeneralNameList = HRLogicRefinFurnace.GetInstance().GetNowMilitaryGeneraAll();
                int mIdNumIce = HRLogicTips.GetInstance().GetPropsImageIDForID(mMilitaryGeneralNameList[index].GeneralId, MakeAssetType.PropIcon);
                HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralNameList[index].GeneralId, tPortrait, mIdNumIce, tPortraitBkS, mMilitaryGeneralNameList[index].Quality, true);

                tMilitaryGeneralName.text = mMilitaryGeneralNameList[index].Name;
                tMilitaryGeneralName.gameObject.SetActive(true);
                HRSceneManager.GetInstance().SetPublicLabelColor(tMilitaryGeneralName, mMilitaryGeneralNameList[index].Quality);

            }
            else if (type == 2)
            {
                List<EquipmentData> mMilitaryGeneralNameList = HRLogicRefinFurnace.GetInstance().GetNowEquipmentDataListAll();
                int mIdNumIce = HRLogicTips.GetInstance().GetPropsImageIDForID(mMilitaryGeneralNameList[index].EquipMainId, MakeAssetType.PropIcon);
                HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralNameList[index].EquipMainId, tPortrait, mIdNumIce, tPortraitBkS, mMilitaryGeneralNameList[index].Quality, true);
                tMilitaryGeneralName.text = mMilitaryGeneralNameList[index].EquipName;
                tMilitaryGeneralName.gameObject.SetActive(true);
                HRSceneManager.GetInstance().SetPublicLabelColor(tMilitaryGeneralName, mMilitaryGeneralNameList[index].Quality);

            }
            else if (type == 3)
            {
                List<BagData> mMilitaryGeneralNameList = HRLogicRefinFurnace.GetInstance().GetNowBagDataAll();
                int mIdNumIce = HRLogicTips.GetInstance().GetPropsImageIDForID(mMilitaryGeneralNameList[index].GoodsId, MakeAssetType.PropIcon);

                // Same star conversion as in SetSendIconReplace: the star count minus one through
                // PublicFunction.StarConditions.
                var tLevel = mMilitaryGeneralNameList[index].GoodsStar - 1;
                tLevel = PublicFunction.StarConditions(tLevel);

                HRSceneManager.GetInstance().SetPublicIconImage(mMilitaryGeneralNameList[index].GoodsId, tPortrait, mIdNumIce, tPortraitBkS, tLevel, true);
                tMilitaryGeneralName.text = mMilitaryGeneralNameList[index].GoodsName;
                tMilitaryGeneralName.gameObject.SetActive(true);
                HRSceneManager.GetInstance().SetPublicLabelColor(tMilitaryGeneralName, tLevel);

            }
            else if (type == 4)
            {
                List<FashionBag> mMilitaryGeneralNameList = HRLogicRefinFurnace.GetInstance().GetNowFashionDataAll();
                var tFushionData = mMilitaryGeneralNameList[index];
                var tFushionDataExtend = HRXmlEquipment.GetInstance().GetFashionDataforID(tFushionData.FashionID);
                // Fashion icon id and stars come from the XML entry; frame and name colour both
                // use Stars-1 here.
                HRSceneManager.GetInstance().SetPublicIconImage(tFushionData.FashionID, tPortrait, tFushionDataExtend.IconID, tPortraitBkS, tFushionDataExtend.Stars - 1, true);
                tMilitaryGeneralName.text = tFushionDataExtend.Fashion;
                tMilitaryGeneralName.gameObject.SetActive(true);
                HRSceneManager.GetInstance().SetPublicLabelColor(tMilitaryGeneralName, tFushionDataExtend.Stars - 1);
            }
        }
        else
        {
            // Clearing any slot, small or large, also resets the rebirth cost text.
            tMilitaryGeneralName.gameObject.SetActive(false);
            tPortrait.gameObject.SetActive(false);
            tPortraitBkS.gameObject.SetActive(false);
            mGoldNums.text = "0";
        }
        if (tSprite != null)
        {
            // The empty-marker sprite's tint is reset on every call, whether the slot was filled
            // or cleared.
            tSprite.color = new Color(255, 255, 255, 255);
        }
    }

    private void ClickRefinFurnaceButton()
    {
        // With an empty selection a warning is shown and no request is sent.
        if (HRLogicRefinFurnace.GetInstance().GetDicAllCount() <= 0)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeError1"));
        }
        else
        {
            SendRefining();
        }
    }

    private void ClickRebirthButton()
    {
        // -1 means no item is picked for rebirth, so only a warning is shown.
        if (HRLogicRefinFurnace.GetInstance().GetDownIdSwitch() == -1)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeError2"));
        }
        else
        {
            // Continues only when JudgeBagIfFullByData returns false.
            if(!HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                int mGoldNum = 0;
                // The cost is whatever number the gold label shows, or 0 if the text does not
                // parse. The request, with RetrunRebirthButton as reply, is sent only when
                // JudgeRoleGoldIfEnough accepts that amount.
                int.TryParse(mGoldNums.text, out mGoldNum);
            if(HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(mGoldNum))
                {
                    HRLogicRefinFurnace.GetInstance().SendRebirthMessage("RetrunRebirthButton", HRLogicRole.GetInstance().GetMainRoleData().RoleId);
                }
            }
        }
    }

    /// <summary>
    /// Each add-button click loads the next batch of up to five items from its category. An empty
    /// list shows a warning, sends an empty selection, requests a slot refresh and resets labels
    /// and slots. Otherwise the category switch is set, the cursor wraps to 0 once it reaches the
    /// count, and consecutive positions from the cursor are added until five are taken or the list
    /// ends. Example with 12 items: successive clicks give 0 to 4, 5 to 9, 10 and 11, then 0 to 4
    /// again.
    /// </summary>
    private void ClickAddClassify(int type)
    {
        if(type == 1)
        {
            if (mMilitaryGeneralData.Count == 0)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError1"));
                HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", new Dictionary<int, int>(), 1);
                HRLogicRefinFurnace.GetInstance().SendIconSwitchAll("SendIconReplaceAll");
                SetMenuLabel(0);
                DataReset(3);
            }
            else
            {
                // Cleared first, because Add throws on a key that is already present, and after a
                // wrap the new positions would repeat the old ones.
                mSelectedDic.Clear();
                HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(1);
                // A cursor left at or past the end, for example after the list shrank on reload,
                // starts over from 0.
                if (mAddMilitaryGeneralButtonNum >= mMilitaryGeneralData.Count)
                {
                    mAddMilitaryGeneralButtonNum = 0;
                }
                if ((mMilitaryGeneralData.Count - mAddMilitaryGeneralButtonNum) >= 5)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        mSelectedDic.Add(mAddMilitaryGeneralButtonNum, mAddMilitaryGeneralButtonNum);
                        ++mAddMilitaryGeneralButtonNum;
                    }
                    HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", mSelectedDic, 1);

                }
                else if ((mMilitaryGeneralData.Count - mAddMilitaryGeneralButtonNum) < 5)
                {
                    // pEnd is the number of items left, for example 12 - 10 = 2, so the last batch
                    // can be shorter than five.
                    var pEnd = mMilitaryGeneralData.Count - mAddMilitaryGeneralButtonNum;
                    for (int i = 0; i < pEnd; i++)
                    {
                        mSelectedDic.Add(mAddMilitaryGeneralButtonNum, mAddMilitaryGeneralButtonNum);
                        ++mAddMilitaryGeneralButtonNum;
                    }
                    HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", mSelectedDic, 1);
                }
                // The slot refresh is requested after the batch has been sent; its reply
                // SendIconReplaceAll reads the count and category back from the logic object.
                HRLogicRefinFurnace.GetInstance().SendIconSwitchAll("SendIconReplaceAll");
                SetMenuLabel(1);
            }
        }
        else if(type == 2)
        {
            if (mEquipmentData.Count == 0)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError2"));
                // For equipment the general label is also set back directly before the same reset
                // to defaults.
                if (mAddMilitaryGeneralLabel != null)
                {
                    mAddMilitaryGeneralLabel.text = mBackupStr1;
                }
                HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", new Dictionary<int, int>(), 1);
                HRLogicRefinFurnace.GetInstance().SendIconSwitchAll("SendIconReplaceAll");
                SetMenuLabel(0);
                DataReset(3);
            }
            else
            {
                // Same paging as for generals, using the equipment cursor; here the category
                // switch is set before the batch dictionary is cleared.
                HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(2);

                mSelectedDic.Clear();
                if (mAddEquipmentButtonNum >= mEquipmentData.Count)
                {
                    mAddEquipmentButtonNum = 0;
                }
                if ((mEquipmentData.Count - mAddEquipmentButtonNum) >= 5)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        mSelectedDic.Add(mAddEquipmentButtonNum, mAddEquipmentButtonNum);
                        ++mAddEquipmentButtonNum;
                    }
                    HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", mSelectedDic, 1);

                }
                else if ((mEquipmentData.Count - mAddEquipmentButtonNum) < 5)
                {
                    var pEnd = mEquipmentData.Count - mAddEquipmentButtonNum;
                    for (int i = 0; i < pEnd; i++)
                    {
                        mSelectedDic.Add(mAddEquipmentButtonNum, mAddEquipmentButtonNum);
                        ++mAddEquipmentButtonNum;
                    }
                    HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", mSelectedDic, 1);
                }
                HRLogicRefinFurnace.GetInstance().SendIconSwitchAll("SendIconReplaceAll");
                SetMenuLabel(2);
            }
        }
        else if (type == 3)
        {
            if (mBagData.Count == 0)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError3"));
                HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", new Dictionary<int, int>(), 1);
                HRLogicRefinFurnace.GetInstance().SendIconSwitchAll("SendIconReplaceAll");
                SetMenuLabel(0);
                DataReset(3);
            }
            else
            {
                mSelectedDic.Clear();
                // Same paging with the treasure cursor, which a successful refine also zeroes.
                HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(3);
                if (mAddTreasureButtonNum >= mBagData.Count)
                {
                    mAddTreasureButtonNum = 0;
                }
                if ((mBagData.Count - mAddTreasureButtonNum) >= 5)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        mSelectedDic.Add(mAddTreasureButtonNum, mAddTreasureButtonNum);
                        ++mAddTreasureButtonNum;
                    }
                    HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", mSelectedDic, 1);

                }
                else if ((mBagData.Count - mAddTreasureButtonNum) < 5)
                {
                    var pEnd = mBagData.Count - mAddTreasureButtonNum;
                    for (int i = 0; i < pEnd; i++)
                    {
                        mSelectedDic.Add(mAddTreasureButtonNum, mAddTreasureButtonNum);
                        ++mAddTreasureButtonNum;
                    }
                    HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", mSelectedDic, 1);
                }
                HRLogicRefinFurnace.GetInstance().SendIconSwitchAll("SendIconReplaceAll");
                SetMenuLabel(3);
            }
        }
        else if (type == 4)
        {
            if (mFashionData.Count == 0)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRefinFurnaceLabeListError4"));
                HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", new Dictionary<int, int>(), 1);
                HRLogicRefinFurnace.GetInstance().SendIconSwitchAll("SendIconReplaceAll");
                SetMenuLabel(0);
                DataReset(3);
            }
            else
            {
                mSelectedDic.Clear();
                // Same paging with the fashion cursor, which only this wrap-around moves back to
                // 0.
                HRLogicRefinFurnace.GetInstance().SetDownTypeSwitch(4);
                if (mAddFashionButtonNum >= mFashionData.Count)
                {
                    mAddFashionButtonNum = 0;
                }
                if ((mFashionData.Count - mAddFashionButtonNum) >= 5)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        mSelectedDic.Add(mAddFashionButtonNum, mAddFashionButtonNum);
                        ++mAddFashionButtonNum;
                    }
                    HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", mSelectedDic, 1);
                }
                else if ((mFashionData.Count - mAddFashionButtonNum) < 5)
                {
                    var pEnd = mFashionData.Count - mAddFashionButtonNum;
                    for (int i = 0; i < pEnd; i++)
                    {
                        mSelectedDic.Add(mAddFashionButtonNum, mAddFashionButtonNum);
                        ++mAddFashionButtonNum;
                    }
                    HRLogicRefinFurnace.GetInstance().SendDownIdSwitchAll("ProcessDownSwitchAll", mSelectedDic, 1);
                }
                HRLogicRefinFurnace.GetInstance().SendIconSwitchAll("SendIconReplaceAll");
                SetMenuLabel(4);
            }
        }
    }
}
