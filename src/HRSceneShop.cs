/*
 * Runs the shop screen with four top tabs, a timed free-recruit area and a scrolling list of props
 * or gift packs. Loading starts in OnInitScenePath, which shows a waiting overlay, asks shop logic
 * for data and registers notification observers. A successful ReturnShopInit lets the scene finish
 * loading, and FindChildrens then caches widgets by name, sets up the shared main UI and calls
 * InitData to restore the last tab. The props and packs tabs configure one wrap-content list:
 * InitShopData fills each visible row, and ButtonEvent handles clicks according to the clicked
 * object's name. OnSecondUpdate calls RefreshTimeData each time to refresh the countdown labels
 * and free-recruit markers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;
using PublicClass;

public class HRSceneShop : GTScene
{
	/// <summary>
	/// Scroll panel shared by the props and packs tabs. FindChildrens hides it, and click2, click3
	/// and OpenShopProps show it again.
	/// </summary>
	protected GameObject mPanelMove  = null;	//移动GameObject
	/// <summary>
	/// The tavern panel is never deactivated. List tabs move it to (2000,2000), off screen, and
	/// click1 moves it back to (0,-11).
	/// </summary>
	protected GameObject mPanelTavern = null;	//tavernGameObject
	/// <summary>
	/// Template row under PanelMove. It is renamed "0" when found, the same name SetPropsItem gives
	/// the recruit-token row.
	/// </summary>
	protected GameObject mItem = null;
	protected GameObject mTavern = null;
	/// <summary>
	/// Holds the JALTENORWrapContent that every list tab reconfigures through maxNum, first, its
	/// callbacks and Reset.
	/// </summary>
	protected GameObject mItems = null;


	protected Vector2 mClipOffset;


	// 武将招募时间
	protected UILabel mLabelGeneralTime = null;
	// 神品招募时间
	protected UILabel mLabelGodTime = null;

	//小蚂蚱
	protected UISprite mSpriteDot=null;

	/// <summary>
	/// Countdowns read from shop logic. Zero makes the matching label show the localized free text;
	/// any other value is formatted by TransTimeSecondIntToString.
	/// </summary>
	protected int mGtime;
	protected int mDtime;
	/// <summary>
	/// Flags from shop logic. Zero selects the "_2" sprite for the matching free-recruit marker,
	/// and any other value selects "_1".
	/// </summary>
	protected int mSpriteGodbugbol;
	protected int mSpriteGenterbugbol;

	protected UILabel mLabelName = null;		//名字
	protected UILabel mLabelLv = null;		//等级
	protected UILabel mLabelGold = null;		//金币
	protected UILabel mLabelSilver = null;		//银币
    protected UILabel mLabel1st = null;     //充值时节
    protected BoxCollider mBtnPacks = null; //特惠礼包按钮
    protected BoxCollider mBtnRecharge = null;  //充值
	protected BoxCollider mBtnTips = null; //千里遇尚香 标题版

	protected GameObject mBtnGeneral = null;

	protected UISprite mSpriteGodbug = null;		//武将招募（免费次数）
	protected UISprite mSpriteGeneralBug = null;		//神品招募（免费次数）
	/// <summary>
	/// ButtonEvent reads this to decide whether BtnBuy opens the item purchase scene (true) or the
	/// gift purchase scene (false).
	/// </summary>
	protected bool mIsProps = false;
    /// <summary>
    /// Together with mIsInitOver, this defers an OpenShopProps call made before InitData has run,
    /// and InitData replays it once.
    /// </summary>
    private bool mIsFromOther = false; //是否从抢购界面跳转过来的
    private bool mIsInitOver = false;    //是否已经初始化完成
    /// <summary>
    /// Current tab number, 1 to 4, set by each tab handler. RefreshList rebuilds the list only when
    /// it is 2 or 3.
    /// </summary>
    private int mListNum;
	/// <summary>
	/// InitShopData reads this to pick the props or packs layout for a row. Every path that sets
	/// mIsProps sets this to the same value.
	/// </summary>
	protected bool IsProps;

	/// <summary>
	/// Incremented once for every props row past index 0 and once for every packs row that is
	/// filled. Nothing in this class resets it.
	/// </summary>
	public int Count = 0;

	/// <summary>
	/// Per-row widget references. InitShopData overwrites them for each row it fills, so they
	/// always point into the row filled most recently.
	/// </summary>
	protected GameObject mPacks = null;
	protected GameObject mProps = null;
	protected UILabel mLabelCanBuy = null;
	protected UILabel mLabelExplanation = null;
	protected UILabel mLabelPropsName = null;
	protected UILabel mLabelVipName = null;
	protected UILabel mLabelPrice = null;
	protected UILabel mLabelOriginal = null;
	protected JALTENORImageButton mButton = null;
	protected UISprite mSpriteMain = null;
	protected UISprite mSpriteQuality = null;
	protected UISprite mSpriteGold1 = null;
	protected UISprite mSpriteGold2 = null;
	protected UISprite mSpriteG = null;
	protected UISprite mSpriteGOd = null;
	protected UILabel mLableXian = null;
	protected UILabel mLableType = null;

	
	protected override void OnStart()
	{
		base.OnStart();
	}

	/// <summary>
	/// Runs the base teardown, then stops any coroutines still running on this behaviour.
	/// </summary>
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

		// Called on each second tick so the countdown labels and markers follow shop logic's
		// current values.
		RefreshTimeData();
	}

	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);

		// Every click goes through ButtonEvent, which tells buttons apart only by their GameObject
		// name.
		ButtonEvent(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		// The waiting overlay stays up until ReturnShopInit hides it. The string passed here is
		// the name of the notification that carries the reply.
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicShop.GetInstance().InitShopData("ReturnShopInit");

		RegisterMessage();

		base.OnInitScenePath();

		// Prefab loaded as this scene's UI. FindChildrens relies on the names of the children
		// inside it.
		SetScenePath("UI/Shop/PanelMall.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		// Widget lookup only runs after the prefab has produced mUI.
		if ( this.mUI != null)
		{
			FindChildrens();
		}
	}
	
	/// <summary>
	/// Subscribes this scene to notification names. Replies to requests from this class come back
	/// under the names passed to HRLogicShop, such as ReturnRecruitWarrior and
	/// ReturnRecruitGeneral.
	/// </summary>
	private void RegisterMessage()
	{		
		//初始化商店数据
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnShopInit");

		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGeneral");			//武将招募
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitWarrior");			//神品招募
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");		//刷新主角数据

		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitToken");		//获取招募令返回

		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneShopOpenNoviceGuide"); //开启新手引导



		NotificationCenter.DefaultCenter().AddObserver(this, "OpenShopProps");  //开启道具界面



		//请求十连抽武将返回
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodOnce");

        //刷新List
        NotificationCenter.DefaultCenter().AddObserver(this, "RefreshList");

		//隐藏商店红点
		NotificationCenter.DefaultCenter().AddObserver(this, "HideShopDot");

        
	}

	private void ReturnShopInit(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData data = (ResultData)ev.data;
		// Result zero marks the message phase as done so scene setup can continue. Any other
		// result shows data.Detail as a warning and destroys this scene.
		if (data != null && data.Result == 0)
		{
			SetMsgOverFlag(true);
		}
		else
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(data.Detail);
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}

	/// <summary>
	/// Matches descendants by name. In the if/else chain only the first matching branch applies to
	/// a transform, so the two "Item" entries are told apart by their grandparent's name.
	/// </summary>
	private void FindChildrens()
	{
        // Both lists come from the shop XML data. The props list later drives the row count of tab
        // 2, and the packs list the row count of tab 3.
        mShopPropList = HRXmlShop.GetInstance().GetShopXmlInfoList;
        mShopPackList = HRXmlShop.GetInstance().GetGiftXmlInfolList;
        UIScrollView panelScrollView = null;

        // The true argument includes inactive children. Without it, objects under a hidden panel
        // would not be found.
        Transform[] ts = mUI.GetComponentsInChildren<Transform>(true);
		foreach (Transform tran in ts)
        {
            if (tran.name == "PanelMove")
            {
                panelScrollView = tran.GetComponent<UIScrollView>();
				
				mPanelMove = tran.gameObject;
				// The list stays hidden until a list tab is chosen. InitData only shows it again
				// if the saved tab is 2 or 3.
				mPanelMove.SetActive(false);
            }
			else if (tran.name == "PanelTavern")
			{
				mPanelTavern = tran.gameObject;
			}
			else if (tran.name == "Item" && tran.parent.parent.name == "PanelMove")
			{
				mItem = tran.gameObject;
				mItem.name="0";
			}
			else if (tran.name == "Item" && tran.parent.parent.name == "PanelTavern")
			{
				mTavern = tran.gameObject;
			}
			else if (tran.name == "Items" && tran.parent.name == "PanelMove")
			{
				mItems = tran.gameObject;
			}
			
            else if (tran.name == "LabelGeneralTime")
			{
				mLabelGeneralTime = tran.GetComponent<UILabel>();	
			}
            else if (tran.name == "LabelGodTime")
            {
                mLabelGodTime = tran.GetComponent<UILabel>();
            }
            else if (tran.name == "LabelSilver")
            {
                mLabelSilver = tran.GetComponent<UILabel>();
            }
            else if (tran.name == "LabelNa")
            {
                mLabelName = tran.GetComponent<UILabel>();
            }
            else if (tran.name == "LabelLv")
            {
                mLabelLv = tran.GetComponent<UILabel>();
            }
            else if (tran.name == "LabelGold")
            {
                mLabelGold = tran.GetComponent<UILabel>();
            }
            else if (tran.name == "Label1st")
            {
                mLabel1st = tran.GetComponent<UILabel>();
            }
            else if (tran.name == "BtnPacks")
            {
                mBtnPacks = tran.GetComponent<BoxCollider>();
            }
			else if (tran.name == "BtnRecharge")
            {
				mBtnRecharge = tran.GetComponent<BoxCollider>();
            }
			else if (tran.name == "SpriteDot")
			{
				mSpriteDot = tran.GetComponent<UISprite>();
			}
            else if (tran.name == "BtnGeneral")
            {
				mBtnGeneral = tran.gameObject;
            }
            else if (tran.name == "SpriteGodBug")
            {
                 mSpriteGodbug= tran.GetComponent<UISprite>();
            }
            else if (tran.name == "SpriteGeneralBug")
            {
                 mSpriteGeneralBug= tran.GetComponent<UISprite>();
            }
        }
		
		// Sets up the shared main UI for a normal-sized panel: chat and mail hidden, bottom
		// buttons and top line shown, and the scroll bar tied to PanelMove's scroll view.
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
		HRLogicMainUI.GetInstance().SetBottomBtnState(true);

		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
		HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
		HRLogicMainUI.GetInstance().SetScrollBarState(panelScrollView);
		HRLogicMainUI.GetInstance().SetTopLineState(true);
		HRLogicMainUI.GetInstance().SetTopTitleState(null);

		// Builds four top tabs that call click1 to click4. Each tab starts Downed when
		// GetShopShowScenc equals its number, so the saved tab appears pressed.
		List<LabButtonData> topBtnList = new List<LabButtonData>();
		LabButtonData topBtnData = new LabButtonData();
		//酒馆
		topBtnData.BtnName = PLocalization.Localize("UIShopBtnTavern");
		if (HRLogicShop.GetInstance().GetShopShowScenc() == 1)
			topBtnData.BtnType = JALTENORImageButton.BTNTYPE.Downed;
		else
			topBtnData.BtnType = JALTENORImageButton.BTNTYPE.Normal;
		topBtnData.ClickCallback = click1;
		topBtnList.Add(topBtnData);
		
		LabButtonData topBtnData1 = new LabButtonData();
		topBtnData1.BtnName = PLocalization.Localize("UIShopBtnTavern1");
		if (HRLogicShop.GetInstance().GetShopShowScenc() == 2)
			topBtnData1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
		else
			topBtnData1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
		topBtnData1.ClickCallback = click2;
		topBtnList.Add(topBtnData1);
		
		LabButtonData topBtnData2 = new LabButtonData();
		topBtnData2.BtnName = PLocalization.Localize("UIShopBtnPacks");
		if (HRLogicShop.GetInstance().GetShopShowScenc() == 3)
			topBtnData2.BtnType = JALTENORImageButton.BTNTYPE.Downed;
		else
			topBtnData2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
		topBtnData2.ClickCallback = click3;
		topBtnList.Add(topBtnData2);

		LabButtonData topBtnData3 = new LabButtonData();
		topBtnData3.BtnName = PLocalization.Localize("UIShopBtnTavern2");
		if (HRLogicShop.GetInstance().GetShopShowScenc() == 4)
			topBtnData3.BtnType = JALTENORImageButton.BTNTYPE.Downed;
		else
			topBtnData3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
		topBtnData3.ClickCallback = click4;
		topBtnList.Add(topBtnData3);
		
		HRLogicMainUI.GetInstance().SetBottomTextState(null);
		HRLogicMainUI.GetInstance().SetTopButtonState(topBtnList);
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n",null);
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n",null);
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty,null);
		HRLogicMainUI.GetInstance().ShowPublicScene();

        // InitData runs after the tab buttons exist, because the tab handler it replays changes
        // the same panels.
        InitData();

        // mBtnGeneral must have a BoxCollider. Its size tells novice guide 1029 how large an area
        // to highlight.
        Vector2 boxSize = mBtnGeneral.GetComponent<BoxCollider>().size;
        HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1029, mBtnGeneral.transform, boxSize,false,true);//招募武将引导
	}

	//酒馆
	void click1(GameObject button)
	{
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

		// Tavern tab: saves tab 1, hides the list and brings the tavern panel back into view.
		mListNum = 1;
        HRLogicShop.GetInstance().SetShopShowScenc(1);

		mPanelMove.SetActive(false);
		mPanelTavern.transform.localPosition = new Vector3(0,-11,0);

	}

	//道具
	void click2(GameObject button)
	{
		    HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

        HRLogicShop.GetInstance().SetShopShowScenc(2);
		mListNum = 2;
		
		mPanelTavern.transform.localPosition = new Vector3(2000,2000,0);
		mPanelMove.SetActive(true);

		UIScrollView panelScrollView  = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove" );
		JALTENORWrapContent m_Panel = mItems.GetComponent<JALTENORWrapContent>();
		panelScrollView.transform.localPosition = new Vector3(0f, -35f, 0);
		// Row 0 is the recruit-token row and prop i appears at row i+1. For example, 5 props give
		// maxNum 6 and rows 0 to 5, and row 3 shows prop index 2.
		int PropNum=mShopPropList.Count;
		
		m_Panel.maxNum = PropNum +1;
		m_Panel.first = 0;
		// The list calls InitShopData to fill each row and ButtonEvent for clicks inside rows.
		m_Panel.updateItemCallback = InitShopData;
		m_Panel.clickCallback = ButtonEvent;
		
		m_Panel.Reset( true ,true);

        mIsProps = true;
		IsProps = true;
	}

        

	//礼包
	void click3(GameObject button)
	{
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        
        HRLogicShop.GetInstance().SetShopShowScenc(3);
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
		mListNum = 3;
		mPanelTavern.transform.localPosition = new Vector3(2000,2000,0);
		mPanelMove.SetActive(true);

		UIScrollView panelScrollView  = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove" );
		JALTENORWrapContent m_Panel = mItems.GetComponent<JALTENORWrapContent>();
		panelScrollView.transform.localPosition = new Vector3(0f, -35f, 0);

		List<ShopGiftXmlInfo> shopInfoList = new List<ShopGiftXmlInfo>();
		// Counts the packs whose Vip requirement is at most the player's VIP level plus 3. For
		// example, at VIP 2, packs with Vip up to 5 are counted.
		for (int i = 0; i < mShopPackList.Count; i++)
		{
			if (HRLogicVip.GetInstance().GetVIPLevel() + 3 >= mShopPackList[i].Vip)
			{
				shopInfoList .Add(mShopPackList [i]);
			}
		}
		
		// Only the count comes from the filter. SetPacksItem reads rows by index from the full
		// mShopPackList, so row i shows the i-th pack of that list.
		int PackNum=shopInfoList.Count;
		m_Panel.maxNum = PackNum;
		m_Panel.first = 0;
		m_Panel.updateItemCallback = InitShopData;
		m_Panel.clickCallback = ButtonEvent;
		
		m_Panel.Reset( true ,true);

        mIsProps = false;
		IsProps = false;
	}

	//VIP
	void click4(GameObject button)
	{
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        HRLogicShop.GetInstance().SetShopShowScenc(4);
		mListNum = 4;

		// Tab 4 opens the VIP scene through the main UI instead of a list. If no scene comes back,
		// the top buttons return to their previous pressed state, but tab 4 has already been
		// saved.
		GTScene vipScene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneVip), PANELTYPE.PanelBoxNoEffect, true, null, true);
		if (vipScene == null)
		{
			HRLogicMainUI.GetInstance().ReBackTopButtonLastClickState();
		}

	}




	/// <summary>
	/// Reads all four values from shop logic on every call and updates only the widgets
	/// FindChildrens found. Labels are formatted from the getters again rather than from the cached
	/// fields.
	/// </summary>
	private void RefreshTimeData()
	{
		mGtime = HRLogicShop.GetInstance().GetGeneralsTime;
        mDtime = HRLogicShop.GetInstance().GetGodTime;
		mSpriteGodbugbol=HRLogicShop.GetInstance().GetIsCanGet();
		mSpriteGenterbugbol=HRLogicShop.GetInstance().GetGeneralsTimes;
		
		if (mLabelGeneralTime != null)
        {
			if (mGtime == 0)
			{
				// The "[00ff00]" prefix is an NGUI colour tag, so the free text is drawn in green.
				mLabelGeneralTime.text = string.Format("[00ff00]{0}", PLocalization.Localize("UIShopGodLabelFree"));
			}
			else
			{
				
				mLabelGeneralTime.text = string.Format(PLocalization.Localize("UIShopLabelDownTime"),PublicFunction.TransTimeSecondIntToString(HRLogicShop.GetInstance().GetGeneralsTime));
			}
			
        }
        if (mLabelGodTime != null)
        {
			if (mDtime == 0)
			{
				mLabelGodTime.text = string.Format("[00ff00]{0}", PLocalization.Localize("UIShopGodLabelFree"));
			}
			else
			{
				mLabelGodTime.text = string.Format(PLocalization.Localize("UIShopLabelDownTime"),PublicFunction.TransTimeSecondIntToString(HRLogicShop.GetInstance().GetGodTime));
			}
        }
		if (mSpriteGodbug != null)
		{
			if (mSpriteGodbugbol == 0)
				HRSceneManager.GetInstance().SetUISpriteName(mSpriteGodbug,"panel_106_2_2");
			else
				HRSceneManager.GetInstance().SetUISpriteName(mSpriteGodbug,"panel_106_2_1");
		}
		if (mSpriteGeneralBug != null)
		{
			if (mSpriteGenterbugbol == 0)
				HRSceneManager.GetInstance().SetUISpriteName(mSpriteGeneralBug,"panel_106_1_2");
			else
				HRSceneManager.GetInstance().SetUISpriteName(mSpriteGeneralBug,"panel_106_1_1");
		}
	}

	/// <summary>
	/// The countdown fields are loaded first and the labels refreshed before the saved tab is
	/// replayed. Tab 4 has no branch here, so the VIP scene is not reopened automatically.
	/// </summary>
	public void InitData()
	{
		mGtime = HRLogicShop.GetInstance().GetGeneralsTime;
		mDtime = HRLogicShop.GetInstance().GetGodTime;
		RefreshTimeData();
        if (HRLogicShop.GetInstance().GetShopShowScenc() == 1)
        {
            click1(null);
        }
        else if (HRLogicShop.GetInstance().GetShopShowScenc() == 2)
        {
            click2(null);
        }
        else if (HRLogicShop.GetInstance().GetShopShowScenc() == 3)
        {
            click3(null);
        }

        // The pending flag is read before mIsInitOver is set to true, so a deferred OpenShopProps
        // runs exactly once and gets past its own guard.
        bool replayProps = mIsFromOther && !mIsInitOver;
        mIsInitOver = true;
        if (replayProps)
        {
            OpenShopProps();
        }
	}
	/// <summary>
	/// Buttons are matched by exact GameObject name. Several names have empty branches and do
	/// nothing.
	/// </summary>
	void ButtonEvent(GameObject button)
	{
		if ( DebugLogSwitch )
			Debug.Log( "Click=" + button.name );

		if (button.name.Equals("BtnTavern"))
		{
			
		}
		else if (button.name.Equals("BtnIntoer"))
		{
			GTSceneManager.GetInstance().ShowScene(typeof(HRScenePrevie),PANELTYPE.PanelBox);
		}
		else if (button.name.Equals("BtnPacks"))
		{
		}
		else if(button.name.Equals("BtnGod"))
		{
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneShopGeneral),PANELTYPE.PanelBox);
		}
		else if(button.name.Equals("BtnTen"))
		{
			//请求十连抽神品
			HRLogicShop.GetInstance().SendShopRecruitTen("ReturnRecruitGodTen");
		}
		else if(button.name.Equals("BtnBuy"))
		{
			//抢购道具
			GTScene shopScene = null;
			//通过物品编号打开购买页面
			int goodsID = 0;
			// List rows are named after their goods ID (see SetPropsItem and SetPacksItem), so the
			// buy button reads the ID from its parent. A parent name that is not a number cancels
			// the click.
			if (!int.TryParse(button.transform.parent.name, out goodsID))
			{
				return;
			}
			//抢购道具类型
			if (mIsProps)
			{
				// Row "0" is the recruit-token row. Its buy button sends a type 1 recruit instead
				// of opening a purchase.
				if (button.transform.parent.name == "0")
				{
					HRLogicShop.GetInstance().ShopRecruit(1, "ReturnRecruitWarrior");
					return;
				}
				// A limit of zero means nothing is left to buy, so only a warning is shown.
				// SetPropsItem treats -999 as having no limit to display.
				if (HRLogicShop.GetInstance().GetmLimitByID(goodsID) == 0)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIShopLabelDetail2"));
					return;
				}
				shopScene = GTSceneManager.GetInstance().ShowScene(typeof(HRSceneShopping),PANELTYPE.PanelBox);
				if (shopScene != null)
				{
					HRSceneShopping resultScene = shopScene.gameObject.GetComponent<HRSceneShopping>();
					// Hands the goods ID and the clicked row to the purchase scene right after it
					// opens.
					resultScene.GoodsID = goodsID;
					resultScene.GoodsItem = button.transform.parent.gameObject;
				}
			}
			else
			{
				//购买礼包
				shopScene = GTSceneManager.GetInstance().ShowScene(typeof(HRSceneBuyGift),PANELTYPE.PanelBox);
				if (shopScene != null)
				{
					HRSceneBuyGift resultScene = shopScene.gameObject.GetComponent<HRSceneBuyGift>();
					resultScene.GiftID = goodsID;
					resultScene.GoodsBtn = button.GetComponent<JALTENORImageButton>();
				}
			}

		}
		else if(button.name.Equals("BtnBuyGift"))
		{
            GTScene shopScene = null;
            int GiftID = 0;
            if (!int.TryParse(button.transform.parent.name, out GiftID))
            {
                return;
            }
            // Unlike BtnBuy in packs mode, this opens the gift purchase through the main UI with
            // PanelBoxNoEffect.
            shopScene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBuyGift), PANELTYPE.PanelBoxNoEffect, true);
            //购买礼包
            if (shopScene != null)
            {
                HRSceneBuyGift resultScene = shopScene.gameObject.GetComponent<HRSceneBuyGift>();
                resultScene.GiftID = GiftID;
                resultScene.GoodsBtn = button.GetComponent<JALTENORImageButton>();
            }
		}
		else if(button.name.Equals("BtnWarrior"))
		{
			//请求免费单抽武将
			HRLogicShop.GetInstance().ShopRecruit(1, "ReturnRecruitWarrior");
		}
		else if(button.name.Equals("BtnGeneral"))
		{
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
			//请求免费单抽神品
			if (HRLogicShop.GetInstance().GetIsFree)
			{
                HRLogicShop.GetInstance().ShopRecruit(2, "ReturnRecruitGeneral");
			}
			else
			{
                if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(80) == true)
                {
                    HRLogicShop.GetInstance().ShopRecruit(2, "ReturnRecruitGeneral");
					HRSceneManager.GetInstance().ShowWaitingScene(true);
                }
              
			}
			
		}
		else if(button.name.Equals("BtnPreview"))
		{
			GTSceneManager.GetInstance().ShowScene(typeof(HRScenePrevie),PANELTYPE.PanelBox);
		}
		else if(button.name.Equals("BtnRecharge"))
		{
		}
        else if (button.name.Equals("SpriteMain"))
        {
            int index = 0;
            PublicClass.ShopGiftXmlInfo itemInfo = new PublicClass.ShopGiftXmlInfo();
            // The pack icon's grandparent is the row, which is named after its GiftID. The loop
            // keeps the last pack with a matching ID, and if none matches, the preview receives a
            // new, empty info object.
            if (int.TryParse(button.transform.parent.parent.name, out index))
            {
                foreach (PublicClass.ShopGiftXmlInfo item in mShopPackList)
                {
                    if (item.GiftID == index)
                    {
                        itemInfo = item;
                    }
                }
                HRSceneVIPPreview giftScene = GTSceneManager.GetInstance().ShowScene(typeof(HRSceneVIPPreview), PANELTYPE.PanelBox).GetComponent<HRSceneVIPPreview>();
                giftScene.GiftInfo = itemInfo;
            }
        }
		else if (button.name.Equals(string.Empty))
		{
		}
                      
	}

    /// <summary>
    /// Marks the request as pending first. Before InitData it stops there, and InitData calls it
    /// again later.
    /// </summary>
    public void OpenShopProps()
    {
        mIsFromOther = true;
        if (!mIsInitOver)
        {
            return;
        }

        // Only the button named BtnProps is shown pressed. Every other JALTENORImageButton under
        // mUI is set back to Normal.
        JALTENORImageButton[] btns = mUI.GetComponentsInChildren<JALTENORImageButton>();
        foreach (JALTENORImageButton item in btns)
        {
            if (item.name.Equals("BtnProps"))
            {
                item.currentType = JALTENORImageButton.BTNTYPE.Downed;
            }
            else
            {
                item.currentType = JALTENORImageButton.BTNTYPE.Normal;
            }
        }

        // From here the code repeats the tab 2 setup from click2, then clears the pending flag.
        HRLogicShop.GetInstance().SetShopShowScenc(2);
        mListNum = 2;
        mPanelTavern.transform.localPosition = new Vector3(2000, 2000, 0);
        mPanelMove.SetActive(true);

        UIScrollView panelScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove");
        JALTENORWrapContent m_Panel = mItems.GetComponent<JALTENORWrapContent>();
        panelScrollView.transform.localPosition = new Vector3(0f, -35f, 0);
        int PropNum = mShopPropList.Count;

        m_Panel.maxNum = PropNum + 1;
        m_Panel.first = 0;
        m_Panel.updateItemCallback = InitShopData;
        m_Panel.clickCallback = ButtonEvent;

        m_Panel.Reset(true, true);

        mIsProps = true;
        IsProps = true;
        mIsFromOther = false;
    }

    /// <summary>
    /// Rebuilds the current list with Reset(false, true) and does nothing on tabs 1 and 4. The tab
    /// 2 branch keeps the clickCallback assigned earlier.
    /// </summary>
    private void RefreshList()
    {
        if (mListNum == 2)
        {
            UIScrollView panelScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove");
            JALTENORWrapContent m_Panel = mItems.GetComponent<JALTENORWrapContent>();
            panelScrollView.transform.localPosition = new Vector3(0f, -35f, 0);
            int PropNum = mShopPropList.Count;

            m_Panel.maxNum = PropNum + 1;
            m_Panel.first = 0;
            m_Panel.updateItemCallback = InitShopData;
            m_Panel.Reset(false, true);

            mIsProps = true;
            IsProps = true;
        }
        else if (mListNum == 3)
        {
            UIScrollView panelScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove");
            JALTENORWrapContent m_Panel = mItems.GetComponent<JALTENORWrapContent>();
            panelScrollView.transform.localPosition = new Vector3(0f, -35f, 0);

            List<ShopGiftXmlInfo> shopInfoList = new List<ShopGiftXmlInfo>();
            for (int i = 0; i < mShopPackList.Count; i++)
            {
                // Same VIP plus 3 filter as click3, used only to count rows.
                if (HRLogicVip.GetInstance().GetVIPLevel() + 3 >= mShopPackList[i].Vip)
                {
                    shopInfoList.Add(mShopPackList[i]);
                }
            }

            int PackNum = shopInfoList.Count;
            m_Panel.maxNum = PackNum;
            m_Panel.first = 0;
            m_Panel.updateItemCallback = InitShopData;
            m_Panel.clickCallback = ButtonEvent;

            m_Panel.Reset(false, true);

            mIsProps = false;
            IsProps = false;
        }
    }

    /// <summary>
    /// On success, plays the gain effect and opens two scenes together. The second scene is the
    /// merchants result, which is marked as a single draw with recruit type 2. On failure nothing
    /// is shown.
    /// </summary>
    private void ReturnRecruitWarrior(Notification ev)
	{
		ResultData data = (ResultData)ev.data;
		if (data != null && data.Result == 0)
		{
			HRLogicCombat.GetInstance().ShowGetEffect(2, "GetShowScene1");

            List<System.Type> panelScenList = new List<System.Type>();
            List<PANELTYPE> panelList = new List<PANELTYPE>();

            panelScenList.Add(typeof(HRSceneGetEffect));
            panelList.Add(PANELTYPE.PanelBoxNoEffect);
            panelScenList.Add(typeof(HRSceneMerchants));
            panelList.Add(PANELTYPE.PanelBoxNoEffect);
            if (panelScenList.Count < 2)
            {
                return;
            }

            // Index 1 matches HRSceneMerchants, the second type added to panelScenList.
            GTScene shopScene = GTSceneManager.GetInstance().ShowScene(panelScenList, panelList, null, false)[1];

            if (shopScene == null)
            {
                return;
            }

            HRSceneMerchants resultScene = shopScene.gameObject.GetComponent<HRSceneMerchants>();

            resultScene.IsOnce = true;
            resultScene.ReuitrType = 2;
		}
	}

    private void ReturnRecruitGeneral(Notification ev)
    {
        // Hides the waiting overlay shown by the paid recruit path before checking the result.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData data = (ResultData)ev.data;
		if (data != null && data.Result == 0)
		{
			HRLogicCombat.GetInstance().ShowGetEffect(2, "GetShowScene1");

            List<System.Type> panelScenList = new List<System.Type>();
            List<PANELTYPE> panelList = new List<PANELTYPE>();

            panelScenList.Add(typeof(HRSceneGetEffect));
            panelList.Add(PANELTYPE.PanelBoxNoEffect);
            panelScenList.Add(typeof(HRSceneMerchants));
            panelList.Add(PANELTYPE.PanelBoxNoEffect);
            if (panelScenList.Count < 2)
            {
                return;
            }

            GTScene shopScene = GTSceneManager.GetInstance().ShowScene(panelScenList, panelList, null, false)[1];

            if (shopScene == null)
            {
                return;
            }

            HRSceneMerchants resultScene = shopScene.gameObject.GetComponent<HRSceneMerchants>();

            resultScene.IsOnce = true;
            // The general recruit result uses type 1, while the warrior reply uses type 2.
            resultScene.ReuitrType = 1;
        }
        else
        {
            // On failure, the server's detail text is shown as a warning.
            HRSceneManager.GetInstance().AddDisplayWarmingText(data.Detail);
        }
	}
	private void ReturnAutoRefreshRoleData(Notification ev)
	{
	}

	/// <summary>
	/// Loaded in FindChildrens. Row indexes from the wrap list point into these lists.
	/// </summary>
	protected List<PublicClass.ShopPropsXmlInfo> mShopPropList = new List<PublicClass.ShopPropsXmlInfo>();
	protected List<PublicClass.ShopGiftXmlInfo> mShopPackList = new List<PublicClass.ShopGiftXmlInfo>();
    /// <summary>
    /// InitShopData sets these to the same list objects as the protected fields before filling each
    /// row.
    /// </summary>
    public List<PublicClass.ShopPropsXmlInfo> ShopPropList = new List<ShopPropsXmlInfo>();
    public List<PublicClass.ShopGiftXmlInfo> ShopPackList = new List<ShopGiftXmlInfo>();
	
	/// <summary>
	/// Gift status list from shop logic, reloaded by SetPacksItem and indexed by the same row index
	/// as ShopPackList.
	/// </summary>
	private List<PublicClass.ShopGiftInfo> infos = new List<ShopGiftInfo>();

	/// <summary>
	/// Wrap-list callback for one visible row. It finds the row's shared widgets, then uses IsProps
	/// to show either the Props or the Packs sub-panel and fill it.
	/// </summary>
	private void InitShopData(GameObject item, int index)
	{
        ShopPackList = mShopPackList;
        ShopPropList = mShopPropList;

        Transform[] ts = item.GetComponentsInChildren<Transform>(true);
        foreach (Transform tran in ts)
        {
			if (tran.name == "Packs")
            {
				mPacks = tran.gameObject;
            }
            else if (tran.name == "Props")
            {
				mProps = tran.gameObject;
            }
            else if (tran.name == "SpriteMain")
            {
				mSpriteMain = tran.GetComponent<UISprite>();
            }
            else if (tran.name == "SpriteQuality")
            {
                mSpriteQuality = tran.GetComponent<UISprite>();
            }
            else if (tran.name == "SpriteGOD")
            {
                mSpriteGOd = tran.GetComponent<UISprite>();
            }
        }

		if (IsProps)
		{
			mPacks.SetActive(false);
			mProps.SetActive(true);
            // With the icon's collider off, prop icons cannot fire the "SpriteMain" click that
            // opens the VIP gift preview. Only pack icons do that.
            mSpriteMain.GetComponent<BoxCollider>().enabled = false;
			ts = mProps.GetComponentsInChildren<Transform>(true);
			foreach (Transform tran in ts)
			{
                if (tran.name == "LabelExplanation")
				{
					mLabelExplanation = tran.GetComponent<UILabel>();
				}
				else if(tran.name == "LabelPropsName")
				{
					mLabelPropsName = tran.GetComponent<UILabel>();
				}
				else if(tran.name == "LabelPrice")
				{
					mLabelPrice = tran.GetComponent<UILabel>();
				}
                else if(tran.name == "LabelProp")
                {
                    mLableXian = tran.GetComponent<UILabel>();
                }
			}
			SetPropsItem(item, index); 
		}
		else
		{
            mSpriteMain.GetComponent<BoxCollider>().enabled = true;
			mProps.SetActive(false);
			mPacks.SetActive(true);
			ts = mPacks.GetComponentsInChildren<Transform>(true);
			foreach (Transform tran in ts)
			{
				if (tran.name == "LabelExplanation")
				{
					mLabelExplanation = tran.GetComponent<UILabel>();
				}
				else if(tran.name == "LabelVipName")
				{
					mLabelVipName = tran.GetComponent<UILabel>();
				}
				else if(tran.name == "LabelPrice")
				{
					mLabelPrice = tran.GetComponent<UILabel>();
				}
                else if(tran.name == "LabelType")
                {
                    mLableType = tran.GetComponent<UILabel>();
					// The type label starts hidden on every row. SetPacksItem turns it back on
					// only for gifts whose status is 2.
					mLableType.enabled=false;
                }
			}

			SetPacksItem(item, index); 
		}
	}

	/// <summary>
	/// Row 0 is a fixed recruit-token row with its own layout and localized texts. Every other row
	/// shows ShopPropList[index - 1], with a price based on today's use count.
	/// </summary>
	private void SetPropsItem(GameObject item, int index)
	{
		//武将道具
        if (index == 0)
        {
			mSpriteGOd.enabled = false;
			// The name "0" is what ButtonEvent checks to send a recruit instead of opening a
			// purchase.
			item.name = "0";
			mLabelPrice.transform.localPosition = new Vector3(218f, 42f, 0f);
			mLabelPrice.fontSize = 23;
            mLabelPropsName.text = PLocalization.Localize("UIDailyTasksLable17");
            mLabelPrice.text = PLocalization.Localize("UIDailyTasksLable18");;
            mLabelExplanation.text = PLocalization.Localize("UIDailyTasksLable19");

            mLableXian.transform.localPosition = new Vector3(226, -22);
            mLableXian.fontSize = 23;
            String strRecruitToken = HRLogicShop.GetInstance().GetRecruitToken.ToString();
            // Fills the "{0}" placeholder with the player's current recruit-token count.
            mLableXian.text = PLocalization.Localize("UIDailyTasksLable23").Replace("{0}", strRecruitToken);
			HRSceneManager.GetInstance().SetPublicIconImage(0, mSpriteMain, 203012 ,mSpriteQuality, 4, true);
		}
		else
		{
			mSpriteGOd.enabled = true;
            mLabelPrice.transform.localPosition = new Vector3(265, 42);
            mLableXian.transform.localPosition = new Vector3(-12, 37);
            mLableXian.fontSize = 20;

			mLabelPrice.fontSize = 28;

			if (ShopPropList != null)
			{
				PublicClass.ShopPropsXmlInfo itemInfo = new PublicClass.ShopPropsXmlInfo();
				itemInfo = ShopPropList[index - 1];
				PublicClass.PropsData mProps = HRXmlProps.GetInstance().GetPropsDataForID(itemInfo.GoodsID);
				//保存当日已使用道具次数
				int propsNum = HRLogicShop.GetInstance().GetShopPropsInfoByID(itemInfo.GoodsID).PropsNum + 1;

				int Price = 0;
				//根据抢购类型获取价格
                if (itemInfo.GoodsID == 20015 || itemInfo.GoodsID == 20016)    //点金手指
                {
                    if (propsNum > 0)
                    {
                        Price = itemInfo.Basic * propsNum;
                    }
                    else
                    {
                        Price = itemInfo.Basic;
                    }
                }
                else if (itemInfo.GoodsID == 20007 || itemInfo.GoodsID == 20008)    //银袋袋
                {
                    if (propsNum > 0)
                    {
                        Price = itemInfo.Basic + (propsNum - 1) * (itemInfo.Basic / 2);
                    }
                    else
                    {
                        Price = itemInfo.Basic;
                    }
                }
                else
                {

                    Price = itemInfo.Basic;
                }

				
				Count ++;

				//抢购列表刷新数据
				PublicClass.PropsData itemData = HRXmlProps.GetInstance().GetPropsDataForID(itemInfo.GoodsID);
				// Naming the row after its goods ID is what lets ButtonEvent parse the ID from a
				// buy button's parent.
				item.name = itemInfo.GoodsID.ToString();
				mLabelPropsName.text = mProps.Name.ToString();
				mLabelPrice.text = Price.ToString();
				mLabelExplanation.text = itemData.Depict;
				// -999 clears the limit text. Any other value, including 0, is put into the
				// localized limit template.
				if (HRLogicShop.GetInstance().GetmLimitByID(itemInfo.GoodsID) == -999)
				{
					mLableXian.text = null;
				}
				else
				{
                    mLableXian.text = PLocalization.Localize("UIDailyTasksLable20").Replace("{0}", HRLogicShop.GetInstance().GetmLimitByID(itemInfo.GoodsID).ToString());
                }

							
				if (itemData != null)
				{
					HRSceneManager.GetInstance().SetPublicIconImage(itemData.ItemID, mSpriteMain, itemData.IconID, mSpriteQuality, itemData.Quality, true);
				}
			}

		}

	}

    /// <summary>
    /// Fills a pack row from ShopPackList and the gift status list at the same index, so the two
    /// lists must line up row for row.
    /// </summary>
    private void SetPacksItem(GameObject item, int index)
    {
        if (ShopPackList != null)
        {
            mSpriteGOd.enabled = true;
            PublicClass.ShopGiftXmlInfo itemInfo = new PublicClass.ShopGiftXmlInfo();
            itemInfo = ShopPackList[index];
			infos = HRLogicShop.GetInstance().GetShopGiftInfoList;
			// Status 2 shows the type label that InitShopData hid.
			if (infos[index].GiftStatus ==2 )
			{
				mLableType.enabled=true;
			}
			else
			{
				mLableType.enabled=false;
			}

            Count++;
            PublicClass.PropsData giftData = HRXmlProps.GetInstance().GetPropsDataForID(itemInfo.GiftID);
            // The row takes the GiftID as its name. BtnBuy and BtnBuyGift parse it from there, and
            // the icon click parses it through the grandparent.
            item.name = itemInfo.GiftID.ToString();
            mLabelVipName.text = itemInfo.GiftName.ToString();
            mLabelPrice.text = itemInfo.Value.ToString();
            // Fills the explanation template's "{0}" with the pack's Vip requirement.
            mLabelExplanation.text = PLocalization.Localize("UIShopPackLabelExplanation").Replace("{0}", itemInfo.Vip.ToString());

            if (giftData != null)
            {
                HRSceneManager.GetInstance().SetPublicIconImage(itemInfo.GiftID, mSpriteMain, giftData.IconID, mSpriteQuality, giftData.Quality, true);
            }
        }
    }
}
