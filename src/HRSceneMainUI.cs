/*
 * Runs the game's main hub screen as a GTScene. It loads the main UI prefab, finds its labels,
 * sprites, buttons, colliders and groups by GameObject name or local path, passes many of them to
 * HRLogicMainUI, and fills in the role's stats, currency and portrait. OnInitMsgData subscribes a
 * set of NotificationCenter messages whose handlers refresh single stats, badge counts, the reward
 * icon layout and a scrolling broadcast line. Clicks on the hub buttons are routed by GameObject
 * name to HRLogicMainUI.MainShowScene. The broadcast line runs as a loop: PlayBroadcastData starts
 * a tween, and the tween's finish callback starts the next message, with mPlayBroadcastFlag
 * recording whether that loop is running.
 */
using UnityEngine;
using PublicClass;

public class HRSceneMainUI : GTScene
{
	/// <summary>
	/// Role stat labels. They are found by GameObject name in OnInitSceneData and written by
	/// RefreshMainUIShowData and ReturnAutoRefreshRoleData.
	/// </summary>
	private UILabel mLabelRoleName;
	private UILabel mLabelRoleCombat;
	private UILabel mLabelRoleSilver;
	private UILabel mLabelRoleGold;
	private UILabel mLabelRoleVip;
	private UILabel mLabelRoleLevel;
	private UILabel mLabelRolePh;
	private UILabel mLabelRoleEndurance;
	
	/// <summary>
	/// Filled sprites whose fillAmount shows current value over maximum. mFilledSpriteph shows Phy
	/// and mFilledSpriteEndurancebg shows Pati, matching the labels mLabelRoleEndurance and
	/// mLabelRolePh.
	/// </summary>
	private UISprite mFilledSpriteEndurancebg;
	private UISprite mFilledSpriteph;
	private UISprite mFilledSpriteExp;
	private UISprite mSpriteRoleHead;
	
	/// <summary>
	/// Colliders of hub buttons. NovicetaskOpen uses their transform and size to place novice
	/// guides, and ReturnAutoRefreshRoleIconData uses the three top-right ones to hide and
	/// reposition icons.
	/// </summary>
	private BoxCollider mNoviceHome;
	private BoxCollider mNoviceCards;
	private BoxCollider mNoviceDuplicate;
	private BoxCollider mNoviceReward;
	private BoxCollider mNoviceShop;
	private BoxCollider mNoviceAthletics;
	private BoxCollider mNoviceDayTask;
	private BoxCollider mNoviceServerReward;
	private BoxCollider mNoviceLevelReward;

	private Transform mTranPublicScene;
    //聊天图标
    private GameObject mMoveTopGroup;
    private GameObject mChatobject;
	private GameObject mMailobject;

    //军团图标
    private GameObject mBottomBtnGroup;
    private GameObject mBottomGroupArmyCorp;

    /// <summary>
    /// Sprites, scroll bar, labels and buttons that are only collected here and handed over to
    /// HRLogicMainUI in InitData.
    /// </summary>
    private UISprite mSpriteBlack;
    private UISprite mSpriteScenePanel;
    private UISprite mSpriteArrowLeft;
    private UIScrollBar mUIScrollBar;

    private UISprite mSpriteLine;
    private UILabel mLabelTopTitle;
    private JALTENORImageButton mTopButton;

    private UILabel mLabelBottomText;
    private JALTENORImageButton mBottomBtnLeft;
    private JALTENORImageButton mBottomBtnRight;
    private JALTENORImageButton mBottomBtnCenter;

    private JALTENORImageButton mBtnInvitation;

    private JALTENORImageButton mBtnHome;

    /// <summary>
    /// Badge sprites on hub buttons. Each has a child "SubscriptLabel" that SetGameObjectLabelNum
    /// writes the count into.
    /// </summary>
    private UISprite mDuplicateSuperscript;
    private UISprite mAthleticsSuperscript;
    private UISprite mRewardSuperscript;
    private UISprite mMailSuperscript;
    private UISprite mCardsSuperscript;
    private UISprite mShopSuperscript;

    private UISprite mArmyCorpMemberSuperscript;

    private UISprite mDayTaskSuperscript;
    private UISprite mServerRewardSuperscript;
    private UISprite mLevelRewardSuperscript;

    private bool mNoviceKey;
    /// <summary>
    /// Width of the clip region the broadcast label scrolls across. It keeps 740 unless
    /// OnInitSceneData finds a UIPanel on the label's parent, in which case it takes that panel's
    /// clip width.
    /// </summary>
    private float mPanelWidth = 740.0f;

    private UILabel mLabelBroadcast;
    /// <summary>
    /// True while a broadcast tween chain is running. ReturnAddBroadcastData reads it so that a new
    /// message does not restart a tween that is already in flight.
    /// </summary>
    private bool mPlayBroadcastFlag;

    public HRSceneMainUI() : base()
	{
	}
	
	protected override void OnStart()
	{
		base.OnStart();
	}
	
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		// Stops any coroutines still running on this component when the scene is destroyed.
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
		// Lets the base class process the click first, then dispatches on the clicked object's
		// name.
		base.OnClickUIButton(click);			
		DealClickUIButton(click);
	}
	
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
		// Redraws every role stat when the base scene asks for a data refresh.
		RefreshMainUIShowData();
	}
	
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		// Prefab the base scene loads. The paths used in OnInitSceneData are relative to this
		// prefab's root.
		SetScenePath("UI/MainUI/PanelMainUIGroup.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();	
		// Subscribes the handlers before the completion flag is set, so messages sent after setup
		// reach this scene.
		RegisterMessage();
		SetMsgOverFlag(true);	
		// Asks HRLogicRole to recompute the main role's fight value, which RefreshMainUIShowData
		// later shows in mLabelRoleCombat.
		HRLogicRole.GetInstance().RefreshMainRoleFight();
	}

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // Without the loaded prefab root there is nothing to look up, so setup ends here and
        // InitData is not called.
        if (mUI == null)
        {
            return;
        }
        //首页图标
        mDuplicateSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnDuplicate/Subscript");
        mAthleticsSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnActivity/Subscript");
        mRewardSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnReward/Subscript");
        mMailSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupMainUI/GroupMail/MoveGroupMail/BtnMail/Subscript");
        mDayTaskSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupMainUI/GroupMail/MoveGroupMail/BtnDayTask/Subscript");
        mServerRewardSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupMainUI/GroupMail/MoveGroupMail/BtnServerReward/Subscript");
        mLevelRewardSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupMainUI/GroupMail/MoveGroupMail/BtnLevelReward/Subscript");
        mCardsSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnLineUp/Subscript");
        mShopSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnShop/Subscript");
        //军团管理员图标
        mArmyCorpMemberSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupMainUI/AnchorBottom/BottomGroupArmyCorp/BtnMember/Subscript");
        //新手任务
        mNoviceHome = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnHome");
        mNoviceCards = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnLineUp");
        mNoviceDuplicate = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnDuplicate");
        mNoviceReward = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnReward");
        mNoviceShop = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnShop");
        mNoviceAthletics = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupMainUI/AnchorBottom/BottomBtnGroup/BtnActivity");
        mNoviceDayTask = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupMainUI/GroupMail/MoveGroupMail/BtnDayTask");
        mNoviceServerReward = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupMainUI/GroupMail/MoveGroupMail/BtnServerReward");
        mNoviceLevelReward = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "GroupMainUI/GroupMail/MoveGroupMail/BtnLevelReward");

        // Posts the reward icon notification so ReturnAutoRefreshRoleIconData can hide or
        // reposition the server and level reward icons now that their colliders are known.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoRefreshRoleIconData");

		// Passing true includes inactive children. Each name is compared in an else-if chain, so
		// if two labels share a name, the one found later in the traversal overwrites the earlier
		// one.
		UILabel[] labels = mUI.GetComponentsInChildren<UILabel>(true);
		foreach (UILabel lab in labels)
		{            
            if (lab.gameObject.name == "LabelName")
            {
                mLabelRoleName = lab;
            }
            else if (lab.gameObject.name == "LabelPh")
            {
                mLabelRolePh = lab;
            }
            else if (lab.gameObject.name == "LabelEndurance")
            {
                mLabelRoleEndurance = lab;
            }
            else if (lab.gameObject.name == "LabelCombat")
            {
                mLabelRoleCombat = lab;
            }
            else if (lab.gameObject.name == "LabelSilver")
            {
                mLabelRoleSilver = lab;
            }
            else if (lab.gameObject.name == "LabelGold")
            {
                mLabelRoleGold = lab;
            }
            else if (lab.gameObject.name == "LabelVIP")
            {
                mLabelRoleVip = lab;
            }
            else if (lab.gameObject.name == "LabelLevel")
            {
                mLabelRoleLevel = lab;
            }
            else if (lab.gameObject.name == "LabelBroadcast")
            {
                mLabelBroadcast = lab;
                // The clip width of the broadcast label's parent panel is the width the ticker
                // scrolls across. NGUI keeps width and height in the z and w parts of
                // baseClipRegion.
                UIPanel panel = mLabelBroadcast.transform.parent.GetComponent<UIPanel>();
                if (panel != null)
                {
                    mPanelWidth = panel.baseClipRegion.z;
                }
                // Clears the label so nothing shows until PlayBroadcastData has a message.
                mLabelBroadcast.text = string.Empty;
            }
            else if (lab.gameObject.name == "LabelTitle")
            {
                mLabelTopTitle = lab;
            }
            else if (lab.gameObject.name == "LabelBottomText")
            {
                mLabelBottomText = lab;
            }
		}

        // Fetched by exact path. The loop further down looks for a scroll bar with the plain name
        // "ScrollBar" for a different purpose.
        mUIScrollBar = PublicFunction.GetComponentByLocalPath<UIScrollBar>(mUI, "GroupPublicScene/GroupPanel/ScrollBar");

		// Same name-matching scheme as the label loop, applied to sprites, including inactive
		// ones.
		UISprite[] sprites = mUI.GetComponentsInChildren<UISprite>(true);
		
		foreach (UISprite spr in sprites)
		{
			if (spr.gameObject.name == "SpriteBlood1")
			{
				mFilledSpriteph = spr;
			}
			else if (spr.gameObject.name == "SpriteBlood2")
			{
				mFilledSpriteEndurancebg = spr;
			}
            else if (spr.gameObject.name == "SpriteExp")
            {
                mFilledSpriteExp = spr;
            }
			else if (spr.gameObject.name == "SpriteRoleImage")
			{
				mSpriteRoleHead = spr;
			}
            else if (spr.gameObject.name == "SpriteBlack")
            {
                mSpriteBlack = spr;
            }
            else if (spr.gameObject.name == "SpriteScenePanel")
            {
                mSpriteScenePanel = spr;
            }
            else if (spr.gameObject.name == "SpriteArrowLeft")
            {
                mSpriteArrowLeft = spr;
            }
            else if (spr.gameObject.name == "SpriteLine")
            {
                mSpriteLine = spr;
            }
		}

		// Any UIScrollBar named "ScrollBar" becomes the chat object for now. The Transform loop
		// below runs afterwards and replaces it with "MoveGroupChat" when such a node exists, so
		// this value is kept only if that node is missing.
		UIScrollBar[] scrollbars = mUI.GetComponentsInChildren<UIScrollBar>(true);
		foreach (UIScrollBar scrollBar in scrollbars)
		{
			if (scrollBar.gameObject.name == "ScrollBar")
			{
				mChatobject = scrollBar.gameObject;
			}
		}
		JALTENORImageButton[] pButtons = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
        // The hub button recorded by the last click, stored in HRLogicMainUI by DealClickUIButton.
        // It is read before the loop so the matching button can be shown pressed when the scene is
        // rebuilt.
        MAINUIBUTTONTYPE buttonType = HRLogicMainUI.GetInstance().GetCurrentMainUIButtonType();
        
		foreach (JALTENORImageButton pButton in pButtons)
		{
            if (pButton.gameObject.name == "TopButton")
            {
                mTopButton = pButton;
            }
            else if (pButton.gameObject.name == "BottomBtnLeft")
            {
                mBottomBtnLeft = pButton;
            }
            else if (pButton.gameObject.name == "BottomBtnRight")
            {
                mBottomBtnRight = pButton;
            }
            else if (pButton.gameObject.name == "BottomBtnCenter")
            {
                mBottomBtnCenter = pButton;
            }
            else if (pButton.gameObject.name == "BtnInvitation")
            {
                mBtnInvitation = pButton;
            }
            else if (pButton.gameObject.name == "BtnHome")
            {
                mBtnHome = pButton;
            }
            
            // This check is separate from the else-if chain above, so it runs for every button.
            // For example, when the stored type is BtnShop, the button named "BtnShop" is set to
            // Downed even though it is not kept in a field.
            if (pButton.gameObject.name == buttonType.ToString())
            {
                pButton.currentType = JALTENORImageButton.BTNTYPE.Downed;
            }
		}

        // Groups are found by Transform name. They include inactive ones, and the last match for a
        // name wins.
        Transform[] trans = mUI.GetComponentsInChildren<Transform>(true);
        foreach (Transform tran in trans)
        {
            if (tran.gameObject.name == "MoveGroupChat")
            {
                mChatobject = tran.gameObject;
            }
            else if (tran.gameObject.name == "MoveGroupMail")
            {
                mMailobject = tran.gameObject;
            }
            else if (tran.gameObject.name == "BottomBtnGroup")
            {
                mBottomBtnGroup = tran.gameObject;
            }
            else if (tran.gameObject.name == "BottomGroupArmyCorp")
            {
                mBottomGroupArmyCorp = tran.gameObject;
            }
            else if (tran.gameObject.name == "GroupPublicScene")
            {
                mTranPublicScene = tran;
            }
            else if (tran.gameObject.name == "MoveTopGroup")
            {
                mMoveTopGroup = tran.gameObject;
            }
        }

		// InitData runs only after every lookup above, because it passes these fields to
		// HRLogicMainUI and reads them in RefreshMainUIShowData.
		InitData();

        //进入主界面自动开始新手任务
        NotificationCenter.DefaultCenter().PostNotification(this, "StartMainUINoviceTask");
	}
		
	private void RegisterMessage()
	{
		// Each string is the name of a private handler method of the same name below that takes a
		// Notification, so a handler and its string must be renamed together.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMainUIInitScene");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnAddBroadcastData");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnRefreshRoleData");		
		NotificationCenter.DefaultCenter().AddObserver(this,"ProcessVipRefresh");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnAutoRefreshRoleData");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnMainuiSuperscript");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnAutoRefreshRoleIconData");
		NotificationCenter.DefaultCenter().AddObserver(this,"StartMainUINoviceTask");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnContractionControl");		
	}

	private void ReturnMainUIInitScene(Notification ev)
	{
		// Reinitialising the hub only redraws the role stats. The cached references are not looked
		// up again.
		RefreshMainUIShowData();
	}

	private void StartMainUINoviceTask(Notification ev)
	{
		// Runs the same guide checks InitData runs, so the guides can be shown again after
		// returning to the hub.
		NovicetaskOpen();
	}

	private void ReturnContractionControl(Notification ev)
	{
		if(true != mNoviceKey)
		{
			return;
		}
	}	
	
	private void ReturnRefreshRoleData(Notification ev)
	{	
		// Stats are redrawn only after the scene has finished loading, because before that the
		// label and sprite fields are not yet assigned.
		if(GetLoadOverFlag())
		{			
			RefreshMainUIShowData();	
		}
	}

	private void ProcessVipRefresh(Notification ev)
	{
		if(mLabelRoleVip != null)
		{
			// Sets only the VIP number, without the "[b]" prefix that RefreshMainUIShowData adds.
			mLabelRoleVip.text = HRLogicVip.GetInstance().GetVIPLevel().ToString();
		}				
	}

	private void ReturnAutoRefreshRoleIconData(Notification ev)
	{
        // Only this collider is checked, although the code below also uses the server reward and
        // day task colliders.
        if (mNoviceLevelReward == null)
        {
            return;
        }


        // The flags say whether the server reward and level reward icons are shown. The day task
        // icon is moved so the row stays packed.
        bool severReward = HRLogicRole.GetInstance().GetRoleIconStateByType(ROLEICONTYPE.ServerReward);
        bool levelReward = HRLogicRole.GetInstance().GetRoleIconStateByType(ROLEICONTYPE.LevelReward);
        // Neither reward is shown: both are hidden and the day task takes the slot at x = -280.
        if (!levelReward && !severReward)
        {
            mNoviceLevelReward.gameObject.SetActive(false);
            mNoviceServerReward.gameObject.SetActive(false);
            mNoviceDayTask.transform.localPosition = new Vector3(-280, -215, 0);
        }
        else if (levelReward && !severReward)
        {
            mNoviceServerReward.gameObject.SetActive(false);
            mNoviceDayTask.transform.localPosition = new Vector3(-390, -215, 0);
        }
        else if (!levelReward && severReward)
        {
            mNoviceLevelReward.gameObject.SetActive(false);
            mNoviceServerReward.transform.localPosition = new Vector3(-280, -215, 0);
            mNoviceDayTask.transform.localPosition = new Vector3(-390, -215, 0);

        }  
	}
		
	private void InitData()
	{
        // Resets the badge state in HRLogicMainUI before any badge notifications arrive, then
        // starts the home music.
        HRLogicMainUI.GetInstance().InitSupersceipt();
        HRMusicManager.GetInstance().PlayMusic(MUSICTYPE.Home);

		HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(false);
        // Hands the collected objects to HRLogicMainUI. Any reference that was not found is passed
        // as null.
        HRLogicMainUI.GetInstance().InitMainTopScene(mMoveTopGroup);
        HRLogicMainUI.GetInstance().InitTranPublicScene(mTranPublicScene);
		HRLogicMainUI.GetInstance().InitHomeChatSceneBtn(mChatobject);		
		HRLogicMainUI.GetInstance().InitHomeMailSceneBtn(mMailobject);
        HRLogicMainUI.GetInstance().InitMainUIBottomBtnGroup(mBottomBtnGroup, mBottomGroupArmyCorp);
        HRLogicMainUI.GetInstance().InitSpriteBlack(mSpriteBlack);
        HRLogicMainUI.GetInstance().InitSpriteScenePanel(mSpriteScenePanel);
        HRLogicMainUI.GetInstance().InitSpriteArrowLeft(mSpriteArrowLeft);
        HRLogicMainUI.GetInstance().InitUIScrollBar(mUIScrollBar);
        HRLogicMainUI.GetInstance().InitSpriteLine(mSpriteLine);
        HRLogicMainUI.GetInstance().InitLabelTopTitle(mLabelTopTitle);
        HRLogicMainUI.GetInstance().InitTopButton(mTopButton);
        HRLogicMainUI.GetInstance().InitLabelBottomText(mLabelBottomText);
        HRLogicMainUI.GetInstance().InitBottomBtnLeft(mBottomBtnLeft);
        HRLogicMainUI.GetInstance().InitBottomBtnRight(mBottomBtnRight);
        HRLogicMainUI.GetInstance().InitBottomBtnCenter(mBottomBtnCenter);
        HRLogicMainUI.GetInstance().InitBtnInvitation(mBtnInvitation);
        
        


		// After the handover, the stats are drawn, the public scene is reset, the broadcast loop
		// starts if a message is waiting, and the novice guides are checked.
		RefreshMainUIShowData();
		InitPublicScene();
		PlayBroadcastData();
		NovicetaskOpen();
	}
	

	private void InitPublicScene()
	{
		// Shows the chat, mail and bottom button groups, then closes the public scene so the hub
		// opens without it.
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(true);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(true);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
		HRLogicMainUI.GetInstance().ClosePublicScene();
	}		
	
	private void RefreshMainUIShowData()
	{	
		// Every field below is read from this one RoleMessage snapshot, which the other methods in
		// this file also read field by field.
		RoleMessage tRoleMessage = HRLogicRole.GetInstance().GetMainRoleData();		
		mLabelRoleEndurance.text = string.Format("{0}/{1}", tRoleMessage.Phy.ToString(), tRoleMessage.PhyMaxLimit.ToString());
		mLabelRolePh.text = string.Format("{0}/{1}", tRoleMessage.Pati.ToString(), tRoleMessage.PatiMaxLimit.ToString());
		
		// Casting to float keeps the fraction. For example, Phy 30 with PhyMaxLimit 120 gives 30 /
		// 120 = 0.25, where integer division would give 0.
		mFilledSpriteph.fillAmount = (float)tRoleMessage.Phy / (float)tRoleMessage.PhyMaxLimit;
		mFilledSpriteEndurancebg.fillAmount = (float)tRoleMessage.Pati / (float)tRoleMessage.PatiMaxLimit;
		// The experience bar divides current Exp by the Exp in HRXmlTips' level-up row for the
		// current level. For example, 450 out of 1000 gives a fill of 0.45.
		mFilledSpriteExp.fillAmount = (float)tRoleMessage.Exp / (float)HRXmlTips.GetInstance().GetRoleUpLevelDataByLevel(tRoleMessage.Level).Exp;
		
		mLabelRoleName.text = tRoleMessage.UName;
		mLabelRoleCombat.text = tRoleMessage.Fight.ToString();
		mLabelRoleSilver.text = HRLogicRole.GetInstance().GetMainRoleSilverString();
        mLabelRoleGold.text = HRLogicRole.GetInstance().GetMainRoleGoldString();
        // The "[b]" prefix is NGUI bold markup placed before the VIP level.
        mLabelRoleVip.text = string.Format("{0}{1}", "[b]", HRLogicVip.GetInstance().GetVIPLevel().ToString());
		mLabelRoleLevel.text = tRoleMessage.Level.ToString();

		// The portrait is chosen by role sex and by the Star value of the general that
		// GetMilitaryGeneralFormWhereIds(1) returns. A value of 5 or more picks the "2" sprite,
		// and anything lower picks the "1" sprite.
		if (tRoleMessage.Sex == ROLESEXTYPE.Boy)
		{
            if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1).Star >= 5)
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSpriteRoleHead, "label_boy2");

            }
            else
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSpriteRoleHead, "label_boy1");
            }
		}
		else
		{
            if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1).Star >= 5)
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSpriteRoleHead, "label_girl2");
            }
            else
            {
                HRSceneManager.GetInstance().SetUISpriteName(mSpriteRoleHead, "label_girl1");
            }
		}

        // Clears the combat flag in HRLogicBag every time the hub stats are redrawn.
        HRLogicBag.GetHRLogicBag().SetCombatType(false);
        
	}

	/// <summary>
	/// Offers each novice guide id with the collider of the button it points at, in the listed
	/// order; the order is not sorted by id, for example 1127, 1128, 1126. The same collider serves
	/// several ids; for example, mNoviceCards is used for 1003, 1013, 1031, 1050, 1068 and 1128.
	/// Whether an id is actually shown is decided inside HRLogicNoviceGuide.
	/// </summary>
	private void NovicetaskOpen()
	{
        if (mNoviceCards != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1003, mNoviceCards.transform, mNoviceCards.size, false, true);
        } 

        if (mNoviceDuplicate != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1007, mNoviceDuplicate.transform, mNoviceDuplicate.size, false, true);
        }

        if (mNoviceCards != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1013, mNoviceCards.transform, mNoviceCards.size, false, true);
        }

        if (mNoviceDuplicate != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1018, mNoviceDuplicate.transform, mNoviceDuplicate.size, false, true);
        }

        if (mNoviceLevelReward != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1024, mNoviceLevelReward.transform, mNoviceLevelReward.size, false, true);
        }

        if (mNoviceShop != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1028, mNoviceShop.transform, mNoviceShop.size, false, true);
        }

        if (mNoviceCards != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1031, mNoviceCards.transform, mNoviceCards.size, false, true);
        }

        if (mNoviceDuplicate != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1040, mNoviceDuplicate.transform, mNoviceDuplicate.size, false, true);
        }

        if (mNoviceCards != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1050, mNoviceCards.transform, mNoviceCards.size, false, true);
        }

        if (mNoviceAthletics != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1060, mNoviceAthletics.transform, mNoviceAthletics.size, false, true);
        }

        if (mNoviceCards != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1068, mNoviceCards.transform, mNoviceCards.size, false, true);
        }

        if (mNoviceDayTask != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1074, mNoviceDayTask.transform, mNoviceDayTask.size, false, true);
        }

        if (mNoviceReward != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1078, mNoviceReward.transform, mNoviceReward.size, false, true);
        }

        if (mNoviceAthletics != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1082, mNoviceAthletics.transform, mNoviceAthletics.size, false, true);
        }

        if (mNoviceDuplicate != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1085, mNoviceDuplicate.transform, mNoviceDuplicate.size, false, true);
        }

        if (mNoviceAthletics != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1106, mNoviceAthletics.transform, mNoviceAthletics.size, false, true);
        }

        if (mNoviceHome != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1127, mNoviceHome.transform, mNoviceHome.size, false, true);
        }
        if (mNoviceCards != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1128, mNoviceCards.transform, mNoviceCards.size, false, true);
        }
        if (mNoviceDuplicate != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1126, mNoviceDuplicate.transform, mNoviceDuplicate.size, false, true);
        }
        if (mNoviceAthletics != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1134, mNoviceAthletics.transform, mNoviceAthletics.size, false, true);
        }         
	}
    private void DealClickUIButton(GameObject click)
    {
        // Posted on every click before the name is checked, even for names that match no branch
        // below.
        NotificationCenter.DefaultCenter().PostNotification(this, "DestroyEquipmentSuccinctFuntion");
        // Hub tab buttons store their type in HRLogicMainUI, close the current novice guide and
        // open their scene. The stored type is what OnInitSceneData reads to show the pressed
        // button.
        if (click.name.Equals("BtnHome"))
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnHome);
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene, true);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");

        }
        else if (click.name.Equals("BtnLineUp"))
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnLineUp);
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

            // Opening the lineup sets the last battle seat in HRLogicArray to 1, sets the
            // new-general count to 0 and posts the DAIMON badge type before the team scene opens.
            HRLogicArray.GetInstance().GetLastBattleSeat = 1;

            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMainUIMilitaryGeneralNewNum(0);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", MAINUISUPERSCRIPT.DAIMON);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeam), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);

        }
        else if (click.name.Equals("BtnDuplicate"))
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnDuplicate);
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

            //设置普通副本的返回类型
            HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.DUPLICATE);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneNormalDuplicate), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnActivity"))
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnActivity);
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivity), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnShop"))
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnShop);
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicShop.GetInstance().SetShopShowScenc(1);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneShop), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnMainRoleTips"))
        {
            // The role tips panel opens without recording a button type, so the pressed tab stays
            // unchanged.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMainUIRoleTips), ZalveFen.PANELTYPE.PanelBox, false);
        }
        else if (click.name.Equals("BtnChat"))
        {
            HRLogicChat.GetInstance().SetChatType(CHATTYPE.World);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneChat), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnDayTask"))
        {
            // The field on the opened scene is set after MainShowScene returns, which relies on
            // that call returning the scene object. GetComponent must find an HRSceneRegistration
            // on it.
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
            HRLogicGiftPack.GetInstance().SetRewardNum(1);
            GTScene scene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneRegistration), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
            HRSceneRegistration regisSce = scene.GetComponent<HRSceneRegistration>();
            regisSce.mIsRegustration = true;
        }
        else if (click.name.Equals("BtnServerReward"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneOpenGift), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnLevelReward"))
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneRankGift), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnSetting"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSetting), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnMail"))
        {
            HRLogicMail.GetInstance().SetOpenMailWay(OPENMAILWAY.FromHome);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMailFriend), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnReward"))
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnReward);
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnArmyCorp"))
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnArmyCorp);
            // InitPublicSceneData is called only when the scene is already loaded. A scene that is
            // still loading skips this call here.
            HRSceneArmyCorpMainScene scene =  (HRSceneArmyCorpMainScene)HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpMainScene), ZalveFen.PANELTYPE.PanelScene,true);
            if (scene != null && scene.GetLoadOverFlag())
            {
                scene.InitPublicSceneData();
            }


        }
        else if (click.name.Equals("BtnMember"))
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnMember);
            HRLogicArmyCorp.GetInstance().SetMemberSceneType(1);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyMember), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnLeaveMessage"))
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnLeaveMessage);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyNote), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnDynamic"))
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnDynamic);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyDynamic), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnHomeArmyCrop"))
        {
            // Returning home from the army corp view records BtnHome and sets mBtnHome to pressed
            // directly, because the pressed state from OnInitSceneData is only applied when the
            // hub is set up.
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnHome);
            
            if (mBtnHome != null)
            {
                mBtnHome.currentType = JALTENORImageButton.BTNTYPE.Downed;
            }
            // The army corp scene, if GTSceneManager finds one, is passed as an extra argument
            // when the home scene is shown.
            GTScene armyCorpScene = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneArmyCorpMainScene));           
            HRSceneHome scene = (HRSceneHome)HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene, true, armyCorpScene);
            // As with the army corp branch, InitPanel runs only on a home scene that has finished
            // loading.
            if (scene != null && scene.GetLoadOverFlag())
            {
                scene.InitPanel();
            }
        }        
    }

	private void ReturnAutoRefreshRoleData(Notification ev)
	{
		// Ignores updates until loading is done, because the labels below are used without null
		// checks.
		if (!GetLoadOverFlag())
		{
			return;
		}
				
		// The payload must be a boxed int or an int-based enum value. Unboxing any other type
		// throws InvalidCastException.
		ROLEDATATYPE refreshtype = (ROLEDATATYPE)(int)ev.data;
		switch (refreshtype)
		{
			case ROLEDATATYPE.Gold:
                mLabelRoleGold.text = HRLogicRole.GetInstance().GetMainRoleGoldString();
				break;
			case ROLEDATATYPE.Silver:
                mLabelRoleSilver.text = HRLogicRole.GetInstance().GetMainRoleSilverString();
				break;
			// Types that have no widget on the hub fall through without changes.
			case ROLEDATATYPE.GenerSoul:
				break;
			case ROLEDATATYPE.JadeSoul:
				break;
			case ROLEDATATYPE.LegionContr:
				break;
			// Pati and PatiMaxLimit both redraw the same text and bar, because either value
			// changes the ratio. For example, Pati 8 with PatiMaxLimit 20 shows "8/20" and a fill
			// of 0.4.
			case ROLEDATATYPE.Pati:
				mLabelRolePh.text = string.Format("{0}/{1}", HRLogicRole.GetInstance().GetMainRoleData().Pati.ToString(), HRLogicRole.GetInstance().GetMainRoleData().PatiMaxLimit.ToString());
				mFilledSpriteEndurancebg.fillAmount = (float)HRLogicRole.GetInstance().GetMainRoleData().Pati / (float)HRLogicRole.GetInstance().GetMainRoleData().PatiMaxLimit;
				break;
			// Phy and PhyMaxLimit likewise share one redraw of mLabelRoleEndurance and
			// mFilledSpriteph.
			case ROLEDATATYPE.Phy:
				mLabelRoleEndurance.text = string.Format("{0}/{1}", HRLogicRole.GetInstance().GetMainRoleData().Phy.ToString(), HRLogicRole.GetInstance().GetMainRoleData().PhyMaxLimit.ToString());
				mFilledSpriteph.fillAmount = (float)HRLogicRole.GetInstance().GetMainRoleData().Phy / (float)HRLogicRole.GetInstance().GetMainRoleData().PhyMaxLimit;
				break;
			case ROLEDATATYPE.Popular:
				break;
            case ROLEDATATYPE.Exp:
                // Same calculation as in RefreshMainUIShowData. A level change does not redraw
                // this bar unless an Exp update follows.
                mFilledSpriteExp.fillAmount = (float)HRLogicRole.GetInstance().GetMainRoleData().Exp / (float)HRXmlTips.GetInstance().GetRoleUpLevelDataByLevel(HRLogicRole.GetInstance().GetMainRoleData().Level).Exp;
				break;
			case ROLEDATATYPE.Level:
				mLabelRoleLevel.text = HRLogicRole.GetInstance().GetMainRoleData().Level.ToString();
				break;
			case ROLEDATATYPE.PatiMaxLimit:
				mLabelRolePh.text = string.Format("{0}/{1}", HRLogicRole.GetInstance().GetMainRoleData().Pati.ToString(), HRLogicRole.GetInstance().GetMainRoleData().PatiMaxLimit.ToString());
				mFilledSpriteEndurancebg.fillAmount = (float)HRLogicRole.GetInstance().GetMainRoleData().Pati / (float)HRLogicRole.GetInstance().GetMainRoleData().PatiMaxLimit;
				break;
			case ROLEDATATYPE.PhyMaxLimit:
				mLabelRoleEndurance.text = string.Format("{0}/{1}", HRLogicRole.GetInstance().GetMainRoleData().Phy.ToString(), HRLogicRole.GetInstance().GetMainRoleData().PhyMaxLimit.ToString());
				mFilledSpriteph.fillAmount = (float)HRLogicRole.GetInstance().GetMainRoleData().Phy / (float)HRLogicRole.GetInstance().GetMainRoleData().PhyMaxLimit;
				break;
				
			case ROLEDATATYPE.FightNum:
				mLabelRoleCombat.text = HRLogicRole.GetInstance().GetMainRoleData().Fight.ToString();
				break;
			default:				
				break;
		}
	}

    private void ReturnMainuiSuperscript(Notification ev)
    {
        // Same unboxing rule as ReturnAutoRefreshRoleData: the payload has to be a boxed int or an
        // int-based enum. Types with no case leave every badge unchanged.
        MAINUISUPERSCRIPT mainuitype = (MAINUISUPERSCRIPT)(int)ev.data;

        switch (mainuitype)
        {
            case MAINUISUPERSCRIPT.COPY:
                SetGameObjectLabelNum(mDuplicateSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(mainuitype));
                break;
            case MAINUISUPERSCRIPT.ATHLETICS:
                SetGameObjectLabelNum(mAthleticsSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(mainuitype));
                break;
            case MAINUISUPERSCRIPT.REWARD:
                // The reward badge is always hidden, whatever count HRLogicMainUI holds.
                SetGameObjectLabelNum(mRewardSuperscript, -1);
                break;
            case MAINUISUPERSCRIPT.MAIL:
                SetGameObjectLabelNum(mMailSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(mainuitype));
                break;
            case MAINUISUPERSCRIPT.DAYTASK:
                SetGameObjectLabelNum(mDayTaskSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(mainuitype));
                break;
            case MAINUISUPERSCRIPT.SERVERREWARD:
                SetGameObjectLabelNum(mServerRewardSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(mainuitype));
                break;
            case MAINUISUPERSCRIPT.LEVELREWARD:
                SetGameObjectLabelNum(mLevelRewardSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(mainuitype));
                break;
            case MAINUISUPERSCRIPT.DAIMON:
                SetGameObjectLabelNum(mCardsSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(mainuitype));
                break;
            case MAINUISUPERSCRIPT.SHOP:
                // Below level 5 the shop badge is hidden. From level 5 upward it shows the stored
                // count. For example, a level 4 role sees no shop badge whatever the count.
                if (HRLogicRole.GetInstance().GetMainRoleData().Level < 5)
                {
                    SetGameObjectLabelNum(mShopSuperscript, -1);
                }
                else
                {
                    SetGameObjectLabelNum(mShopSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(mainuitype));
                }
                break;
            case MAINUISUPERSCRIPT.ASSOCIATIONMEMBER:
                SetGameObjectLabelNum(mArmyCorpMemberSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(mainuitype));
                break;
            
            
        }
    }
    /// <summary>
    /// Maps a count to a badge state. A positive count shows the sprite with its number, so 3 shows
    /// "3". Zero shows the sprite with empty text, as a plain marker. A negative count hides it. A
    /// null sprite is ignored.
    /// </summary>
    private void SetGameObjectLabelNum(UISprite spr , int num)
    {
        if (spr != null)
        {
            // The child label is looked up on every call and is used only when the badge is shown.
            UILabel labelnum = PublicFunction.GetComponentByLocalPath<UILabel>(spr.gameObject, "SubscriptLabel");
            if (num > 0)
            {
                spr.transform.gameObject.SetActive(true);
               
                labelnum.text = num.ToString();
            }
            else if (num == 0)
            {
                spr.transform.gameObject.SetActive(true);
                labelnum.text = string.Empty;
            }
            else
            {
                spr.transform.gameObject.SetActive(false);
            }
        }
    }
	
	private void ReturnAddBroadcastData(Notification ev)
    {        
        // If the loop is already running, it reaches the new message through the finish callback,
        // so it is only started here when idle.
        if (!mPlayBroadcastFlag)
        {
            PlayBroadcastData();
        }
	}

    private void PlayBroadcastData()
    {
		
        if (mLabelBroadcast != null)
        {                        
            // When there is no message, the flag is cleared so that the next
            // ReturnAddBroadcastData restarts the loop.
            RoleBroadcastData msgData = HRLogicRole.GetInstance().GetBroadcastData();
			if (msgData != null)
			{
				// Moves the label's x to half the clip width before the text is set, so the tween
				// starts there and scrolls left.
				mLabelBroadcast.transform.localPosition = new Vector3(mPanelWidth / 2, mLabelBroadcast.transform.localPosition.y, mLabelBroadcast.transform.localPosition.z);
				mLabelBroadcast.text = msgData.Content;
        		TweenPosition tween = mLabelBroadcast.gameObject.GetComponent<TweenPosition>();
                
        		// The old tween is removed and a new one added, because its from, to and callback
        		// are set for each message.
        		if (tween != null)
        		{
        			Destroy(tween);
        		}
        		tween = mLabelBroadcast.gameObject.AddComponent<TweenPosition>();
        		tween.from = mLabelBroadcast.transform.localPosition;
        		// Moves left by the clip width plus the label width, so the text moves fully out
        		// of view. For example, with a width of 740 and a 260 wide label, x goes from 370
        		// to 370 - 1000 = -630.
        		tween.to = tween.from - new Vector3((mPanelWidth + mLabelBroadcast.width), 0, 0);
        		tween.style = UITweener.Style.Once;
        		// Speed is fixed at 100 units per second, so the 1000 unit example lasts 10
        		// seconds, and a longer message scrolls for longer.
        		tween.duration = (mPanelWidth + mLabelBroadcast.width) / 100.0f;
        		tween.eventReceiver = this.gameObject;
        		// NGUI calls this method by name on eventReceiver when the tween ends. Renaming
        		// OnFinishBroadcastTweenPosition stops the loop.
        		tween.callWhenFinished = "OnFinishBroadcastTweenPosition";

                mPlayBroadcastFlag = true;
			}
			else
			{
				mPlayBroadcastFlag = false;
			}
        }
    }
	
    private void OnFinishBroadcastTweenPosition()
    {
        // Starts the next message, so the loop continues as long as HRLogicRole returns broadcast
        // data.
        PlayBroadcastData();
    }
}
