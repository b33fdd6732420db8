/*
 * Shows the daily task list and three point-reward boxes, and sends the player to the scene that
 * matches a task. OnInitMsgData registers this object for notifications and requests task data,
 * and OnInitSceneData wires buttons, sets up the shared main UI frame and builds the list through
 * InitData. InitData gives the row count to a wrap-content component, which fills rows through
 * InitItemDatas and sends row clicks to DealClickUIButton. A task's BtnGet posts a notification
 * that this same object observes, and its handler opens the scene for that task. OnRefreshData
 * asks for the data again under a different reply name, and that reply rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;


public class HRSceneDailyTasks : GTScene {

	/// <summary>
	/// Set in OnInitSceneData to the collider object named "Item"; if several share that name, the
	/// last one found wins.
	/// </summary>
	protected GameObject	mItem;
	/// <summary>
	/// Object that holds the JALTENORWrapContent; InitData reads it, so it must be found first.
	/// </summary>
	protected GameObject	mItems;
	/// <summary>
	/// Reset to 0 each time OnRefreshData runs.
	/// </summary>
	protected int			mNum;
	protected UIScrollView mUIScrollView;
	/// <summary>
	/// Starts true, so the first build calls Reset(true, true); the refresh reply sets it false,
	/// and later rebuilds call Reset(false, true).
	/// </summary>
	protected bool mtypeBol = true;
	/// <summary>
	/// Overwritten by every InitItemDatas call with the label of the row being filled, so it only
	/// points at the row filled last.
	/// </summary>
	protected UILabel mLabelBtnTextGet;
	/// <summary>
	/// Reassigned from GetDask at each row fill; the row index from the wrap content is looked up
	/// in this list.
	/// </summary>
	protected List<PublicClass.DailyTasks> mList = new List<PublicClass.DailyTasks>();
	
	//------------------------------------------------------
	// æˆå‘˜å‡½æ•°																			
	//------------------------------------------------------
	protected override void OnStart()
	{
		base.OnStart();
	}
	
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		// Stops any coroutines running on this behaviour once the base teardown is done.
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
		
		// Clicks from the listeners attached in OnInitSceneData arrive here after base handling.
		// They share DealClickUIButton with the row clicks that the wrap content forwards.
		DealClickUIButton(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
		
		// The waiting indicator stays up until ReturnOnClickDalilyTaskGift hides it.
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		// The reply name passed here is ReturnOnClickDalilyTaskGift, not ReturnInitDailyTasks, so
		// a refresh rebuilds the list instead of only raising the message-done flag.
		HRLogicDailyTasks.GetInstance().SendInitDailyTasks("ReturnOnClickDalilyTaskGift");
		mNum = 0;
	}
	//------------------------------------------------------
	//åŠ è½½SCENEèµ„æº
	//------------------------------------------------------
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		
		// The component paths used below start with "PanelDailyTasks/…" relative to this object,
		// matching the root of this prefab.
		SetScenePath("UI/GiftPack/PanelDailyTasks.prefab");
	}

	//--------------------------------------------------------
	//åˆå§‹åŒ–æ¶ˆæ¯
	//--------------------------------------------------------
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		// Observers are registered before the request goes out, so the reply name passed in the
		// request already has an observer.
		RegisterMessage ();
		HRLogicDailyTasks.GetInstance().SendInitDailyTasks("ReturnInitDailyTasks");
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		
		if(mUI != null)
		{
			// Passing true also returns colliders on inactive objects, so buttons that start
			// hidden still get the click listener.
			BoxCollider[] butList = mUI.GetComponentsInChildren<BoxCollider>(true);	
			foreach(BoxCollider bc in butList)
			{
				UIEventListener listener = UIEventListener.Get(bc.gameObject);
				listener.onClick = ClickUIButton;
				if(bc.gameObject.name == "Item")
				{
					mItem = bc.gameObject;
				}
			}
		}
		// The first scroll view under the UI is handed to the main UI so its scrollbar follows
		// this list.
		mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
		mItems = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelDailyTasks/PanelList/Items").gameObject;
		
		// Sets the shared main UI frame for this panel: chat and mail hidden, the black backdrop
		// and top line shown, the title from a localized key, and the side bottom buttons and
		// centre button given false as their first argument.
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
		HRLogicMainUI.GetInstance().SetBottomBtnState(true);
		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
		HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
		HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);

		HRLogicMainUI.GetInstance().SetTopLineState(true);
		HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize ("UIWordBossBtn13"));
		HRLogicMainUI.GetInstance().SetBottomTextState(null);
		HRLogicMainUI.GetInstance().SetTopButtonState(null);
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", null);
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", null);
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
		
		HRLogicMainUI.GetInstance().ShowPublicScene();
		
		// Runs last, because it needs mItems, which is found just above.
		InitData();
	}
	#region æ¶ˆæ¯ æœ¬ç±»ä½¿ç”¨
	private void RegisterMessage ()
	{
		// Each registered name matches a private method of this class. The RetrunDestoryThis names
		// are posted only from DealClickUIButton, one per task id.
		NotificationCenter.DefaultCenter().AddObserver (this, "ReturnInitDailyTasks");
		NotificationCenter.DefaultCenter().AddObserver (this, "ReturnOnClickDalilyTaskGift");
		//note é“¶è¡Œ
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis");
		//note å†›å›¢
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis1");
		//note   æ·˜é‡‘
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis2");
		//note ç«žæŠ€åœº
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis3");
		//note æ‚¬èµ
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis4");
		//note ç•Œé¢   
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis5");
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis6");
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis7");
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis8");
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis9");
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis10");
		NotificationCenter.DefaultCenter ().AddObserver (this, "RetrunDestoryThis11");
	}

	private void ReturnInitDailyTasks (Notification ev)
	{


		// Only marks the message step as finished; the list itself is built in OnInitSceneData and
		// InitData.
		SetMsgOverFlag(true);
	}
	//note æ”¶åˆ°é¢†å–å¥–åŠ±çš„æ¶ˆæ¯
	private void ReturnOnClickDalilyTaskGift (Notification ev)
	{

		// Reply to the OnRefreshData request. It hides the waiting indicator, clears mtypeBol and
		// rebuilds the list and box states from the fresh data.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		mtypeBol = false;
		InitData();
	}
	
	//note åˆ é™¤ä¸€ä¸ªCå¤–çš„ç•Œé¢ è·³å…¥ä¸€ä¸ªç•Œé¢
	private void RetrunDestoryThis()
	{ 
		// Posted for task id 1. The duplicate back type is set before the elite duplicate scene
		// opens.
		HRLogicDuplicate.GetInstance ().SetCurrentbackType (HRLogicDuplicate.BACKCOMBATTYPE.ELITS);
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEliteDuplicate), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}
	
	private void RetrunDestoryThis1()
	{
		// Posted for task id 2; sets the DUPLICATE back type before opening the normal duplicate
		// scene.
		HRLogicDuplicate.GetInstance ().SetCurrentbackType (HRLogicDuplicate.BACKCOMBATTYPE.DUPLICATE);
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneNormalDuplicate), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}
	
	private void RetrunDestoryThis2()
	{
		// Posted for task id 3.
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndiana), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}
	
	private void RetrunDestoryThis3()
	{
		// Posted for task id 4. The flag is set on the HRSceneArena component of the scene object
		// returned by MainShowScene.
		GTScene sc = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArena), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
		sc.GetComponent<HRSceneArena> ().IsFromActivity = true;
	}
	
	private void RetrunDestoryThis4()
	{
		// Posted for task id 5; sets the ACTIVE back type before the scene opens.
		HRLogicDuplicate.GetInstance ().SetCurrentbackType (HRLogicDuplicate.BACKCOMBATTYPE.ACTIVE);
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivityDuplicatePass), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}
	private void RetrunDestoryThis5()
	{
		// Posted for task id 6, which DealClickUIButton only posts when the main role's level is
		// 35 or higher.
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneAstrologyForum), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}
	private void RetrunDestoryThis6()
	{
		// Posted for task id 7, which has the same level-35 gate; the soul info open mode is set
		// before the scene opens.
		HRLogicSoulSystem.GetInstance().SetOpenSoulInfoWay(PublicClass.OPENSOULINFOWAY.FromSoulList);
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulClifford), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}
	private void RetrunDestoryThis7()
	{

		// Posted for task id 8; the equipment logic is set before the equipment scene opens.
		HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(1);
		HRLogicMainUI.GetInstance().MainShowScene (typeof(HRSceneEquipment), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}

	private void RetrunDestoryThis8()
	{
		// Posted for task id 9.
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTrialTower), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}
	private void RetrunDestoryThis9()
	{

		// Posted for task id 10.
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneWordBoss), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}
	private void RetrunDestoryThis10()
	{
		// Posted for task id 11.
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFriend), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}
	private void RetrunDestoryThis11()
	{
		// Posted for task id 12.
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFamousGeneral), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}
	#endregion


	
	
	private void InitData()
	{
		// Refreshes the box states and the wrap content, then writes the points label, all from
		// the current data of the logic singleton.
		UILabel LabelCurrentCredit = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelDailyTasks/PanelBack/AchorTop/LabelCurrentCredit");
		List<PublicClass.DailyTasks> lis = HRLogicDailyTasks.GetInstance ().GetDask ();
		ReturnBtnState();
	
		JALTENORWrapContent JALTENORWrapContent = mItems.GetComponent<JALTENORWrapContent> ();
		JALTENORWrapContent.first = 0.0f;
		// The row count comes straight from the task list; an empty list gives maxNum 0.
		JALTENORWrapContent.maxNum = lis.Count;
		// The wrap content calls InitItemDatas for each row it shows and passes row clicks to
		// DealClickUIButton.
		JALTENORWrapContent.updateItemCallback=InitItemDatas;
		JALTENORWrapContent.clickCallback = DealClickUIButton;
		if (mtypeBol) {
				JALTENORWrapContent.Reset (true,true);
		}
		else {
			JALTENORWrapContent.Reset (false,true);
		}
		// For 45 points this gives "[00FF00]45/[-][FFFF00]100[-]": "45/" in green, then a fixed
		// "100" in yellow, the same value as the top reward tier below.
		LabelCurrentCredit.text = string.Format ("[00FF00]{0}{1}[-][FFFF00]{2}[-]",HRLogicDailyTasks.GetInstance().GetGottaPoints().ToString(),"/","100");
		
	}
	/// <summary>
	/// note è¿”å›žæŒ‰é’®çš„çŠ¶æ€
	/// </summary>
	private void ReturnBtnState ()
	{
		//note   æ‹¿åˆ°æŒ‰é’®çŠ¶æ€
		UISprite  BtnPointsReceived = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelDailyTasks/PanelBack/AchorTop/BtnPointsReceived");
		// The three box sprites are paired by list index with the three icon ids added below.
		UISprite  BtnPointsReceived1 = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelDailyTasks/PanelBack/AchorTop/BtnPointsReceived1");
		UISprite  BtnPointsReceived2 = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelDailyTasks/PanelBack/AchorTop/BtnPointsReceived2");
		List<UISprite> listSprite = new List<UISprite> ();
		listSprite.Add (BtnPointsReceived);
		listSprite.Add (BtnPointsReceived1);
		listSprite.Add (BtnPointsReceived2);
		List<int> IDNumSprite = new List<int> ();
		IDNumSprite.Add (203001);
		IDNumSprite.Add (203003);
		IDNumSprite.Add (203005);


		
		// Box i reads its state from OPENDASK value i+1. For example, i = 2 uses
		// BtnPointsReceived2, icon id 203005 and (OPENDASK)3.
		for (int i = 0; i < 3; i++) 
				{
			HRLogicDailyTasks.OPENDASK currentDaskOpen =(HRLogicDailyTasks.OPENDASK)( i+1);
			UISprite U = listSprite[i];
			int num = IDNumSprite[i];
			int OpenDataDask = HRLogicDailyTasks.GetInstance().GetBoxStateByDask(currentDaskOpen);
			if(OpenDataDask == 1)
			{
				// State 1 sets the icon with true as the last argument and hides the first child.
				HRSceneManager.GetInstance().SetPublicIconImage(num,U, num, null, 0,true);
				//note é—ªå…‰ æ˜¾ç¤º
				if(U.transform.childCount>0)
				{
					U.transform.GetChild(0).gameObject.SetActive(false);
				}
				U.transform.parent.gameObject.SetActive(true);
			}
			else if(OpenDataDask == 2)
			{
										
				// State 2 is the only state that shows the first child.
				HRSceneManager.GetInstance().SetPublicIconImage(num,U, num, null, 0,true);
				//note é—ªå…‰ æ˜¾ç¤º
				if(U.transform.childCount>0)
				{
					U.transform.GetChild(0).gameObject.SetActive(true);
				}
				U.transform.parent.gameObject.SetActive(true);
			}
			else if(OpenDataDask == 0 )
			{	
				                 //note å…³é—­

				HRSceneManager.GetInstance().SetPublicIconImage(num,U, num, null, 0,false);
				//note é—ªå…‰ æ˜¾ç¤º
				if(U.transform.childCount>0)
				{
					U.transform.GetChild(0).gameObject.SetActive(false);
				}
				// States 0, 1 and 2 each turn the parent back on, so a box hidden by an earlier
				// call can reappear.
				U.transform.parent.gameObject.SetActive(true);

			}
			else 
			{
				// Any other state hides the whole box by turning off its parent.
				U.transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// note åˆå§‹åŒ–çŽ©æ‰€æœ‰çš„æ•°æ®
	/// </summary>
	/// <param name="item">   item .</param>
	/// <param name="index">   listNUMBER å¤§å°.</param>
	private void InitItemDatas (GameObject  item, int index)
	{
		// Rows handed over without an object are skipped.
		if (item == null) 
		{
			return;
		}
		UILabel labelSchedule = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelSchedule");
		UILabel labelTntegration = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelIntegration");
		UILabel labelTarget = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelTarget");
		UILabel labelDuplicate = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelDuplicate");
		UISprite SpriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SpriteIcon");
		UISprite SpriteIconQulity = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SpriteIcon/SpriteIconQulity");//ICON
		JALTENORImageButton BtnGet = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(item.gameObject, "BtnSpritePanel/BtnGet");
		// The button text starts as UIDailyTasksBtn. It stays that way for task ids outside 1–12,
		// whose button type is not touched here.
		mLabelBtnTextGet = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/BtnGet/LabelBtnTextGet");
		mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
		//æŽ¨åˆ¤
		
		mList =	HRLogicDailyTasks.GetInstance().GetDask();
		// Ids 1 through 12 take the same steps. The button is Disabled and relabelled only when
		// progress exactly equals TaskNum: 5/5 disables it, while 3/5 leaves it Normal, and so
		// does 6/5, since the test is equality.
		if(mList[index].DailyTasksId == 1)
		{
	
			if(mList[index].TaskProgress == mList[index].TaskNum)
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}
		else if(mList[index].DailyTasksId == 2)
		{
			if(mList[index].TaskProgress ==  mList[index].TaskNum)
			{
				
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}else if(mList[index].DailyTasksId == 3)
		{
			if(mList[index].TaskProgress ==  mList[index].TaskNum)
			{
				
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}else if(mList[index].DailyTasksId == 4)
		{
			if(mList[index].TaskProgress == mList[index].TaskNum)
			{
				
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}else if(mList[index].DailyTasksId == 5)
		{
		
			if(mList[index].TaskProgress ==  mList[index].TaskNum)
			{
				
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}else if(mList[index].DailyTasksId == 6)
		{
			if(mList[index].TaskProgress ==  mList[index].TaskNum)
			{
				
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}else if(mList[index].DailyTasksId == 7)
		{
			if(mList[index].TaskProgress ==  mList[index].TaskNum)
			{
				
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}else if(mList[index].DailyTasksId == 8)
		{
			if(mList[index].TaskProgress ==  mList[index].TaskNum)
			{
				
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}else if(mList[index].DailyTasksId == 9)
		{
			if(mList[index].TaskProgress ==  mList[index].TaskNum)
			{
				
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}else if(mList[index].DailyTasksId == 10)
		{
			if(mList[index].TaskProgress ==  mList[index].TaskNum)
			{
				
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}
		else if(mList[index].DailyTasksId == 11)
		{
			if(mList[index].TaskProgress == mList[index].TaskNum)
			{
				
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}else if(mList[index].DailyTasksId == 12)
		{
			if(mList[index].TaskProgress ==  mList[index].TaskNum)
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Disabled;
				mLabelBtnTextGet.text=PLocalization.Localize("UIDailyTasksLable8");
			}
			else
			{
				BtnGet.GetComponent<JALTENORImageButton>().currentType = JALTENORImageButton.BTNTYPE.Normal;
				mLabelBtnTextGet.text = PLocalization.Localize("UIDailyTasksBtn");
			}
		}
		//æŽ¨åˆ¤
		labelDuplicate.text = mList[index].TaskTitle;
		labelTntegration.text = mList[index].Integration.ToString();
		labelTarget.text = mList[index].TaskTypes;
		// The "{0}" in the localized string is replaced with progress and target, for example
		// "3/5".
		labelSchedule.text = PLocalization.Localize("UIDailyTasksLable4").Replace("{0}",mList[index].TaskProgress.ToString()+"/" + mList[index].TaskNum.ToString());
		// The icon and its quality frame both come from the task's Spriteid.
		HRSceneManager.GetInstance().SetPublicIconImage(mList[index].Spriteid, SpriteIcon, mList[index].Spriteid, SpriteIconQulity, 4 , true);
	}
	
	/// <summary>
	/// çŽ©å®¶ç‚¹å‡»æŒ‰é’®ï¼Œå¤„ç†ç»“æžœ
	/// </summary>
	/// <param name="clickBtn"></param>
	private void DealClickUIButton(GameObject clickBtn)
	{
		// Buttons are told apart only by their object name.
		if(DebugLogSwitch)Debug.Log("Click=" + clickBtn.name);
		if(clickBtn.name.Equals("BtnClose"))
		{
			// Closes this scene through the scene manager.
			ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if(clickBtn.name.Equals("BtnPointsReceived"))
		{
			ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneTaskRward), ZalveFen.PANELTYPE.PanelBox);
			// The three boxes open the same reward scene and differ only in the point tier they
			// set: 30, 60 or 100.
			HRLogicDailyTasks.GetInstance().SetIntegration(30);
		
		}
		else if(clickBtn.name.Equals("BtnPointsReceived1"))
		{
			ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneTaskRward), ZalveFen.PANELTYPE.PanelBox);
			HRLogicDailyTasks.GetInstance().SetIntegration(60);	
		}
		else if(clickBtn.name.Equals("BtnPointsReceived2"))
		{
			ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneTaskRward), ZalveFen.PANELTYPE.PanelBox);
			HRLogicDailyTasks.GetInstance().SetIntegration(100);	
		}
		else if(clickBtn.name.Equals("BtnGet"))
		{
			int currentnum = 0;
			// The row index is read from the name of the button's grandparent: a row named "3"
			// gives index 3 into the task list. If the name is not a number, TryParse leaves 0, so
			// the first task is used.
			int.TryParse(clickBtn.transform.parent.parent.name,out currentnum);
			if(DebugLogSwitch)Debug.Log("使用的物体ID = "+currentnum + "物体名字叫" + currentnum);
			List<PublicClass.DailyTasks> lis = HRLogicDailyTasks.GetInstance ().GetDask ();
			// Task id n posts the notification for handler n−1: id 1 posts RetrunDestoryThis and
			// id 12 posts RetrunDestoryThis11. An id outside 1–12 posts nothing.
			if (lis[currentnum].DailyTasksId == 1) 
			{
				NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis");
			}
			else if (lis[currentnum].DailyTasksId == 2)
			{	{
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis1");
				}
			}
			else
				if (lis[currentnum].DailyTasksId == 3)
			{	
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis2");
			}
			else
				if (lis[currentnum].DailyTasksId == 4)
			{	
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis3");
			}
			else
				if (lis[currentnum].DailyTasksId == 5)
			{
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis4");
			}
			else
				if (lis[currentnum].DailyTasksId == 6)
			{	
				// Ids 6 and 7 need the main role at level 35 or above. Below that, each shows its
				// own localized warning instead of posting.
				if(HRLogicRole.GetInstance().GetMainRoleData().Level>=35)
				{
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis5");
				}
				else{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickTreasureHunt"));
				}
			}
			else 
				if (lis[currentnum].DailyTasksId == 7)
			{	
				if(HRLogicRole.GetInstance().GetMainRoleData().Level>=35)
				{	
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis6");
				}
				else{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIDailyTasksLable10"));
				}
			}
			else
			 if (lis[currentnum].DailyTasksId == 8)
			{	
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis7");
			}
			else
				  if (lis[currentnum].DailyTasksId == 9)
			{	
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis8");
			}
			else
				  if (lis[currentnum].DailyTasksId == 10)
			{
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis9");
			}
			else
				  if (lis[currentnum].DailyTasksId == 11)
			{	
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis10");
			}
			else
				  if (lis[currentnum].DailyTasksId == 12)
			{	
					NotificationCenter.DefaultCenter().PostNotification (this, "RetrunDestoryThis11");
			}
		}
		else if(clickBtn.name.Equals("BtnGroup"))
		{
			int currentnum = 0;
			// The parent name is also parsed as a whole number. A name such as "2-5" fails that
			// parse and leaves currentnum at 0.
			int.TryParse(clickBtn.transform.parent.name,out currentnum);
			int pagenum = 0;
			int variablesnum =0;
			// A parent named "2-5" splits into page 2 and entry 5, which OpenTips receives
			// together with the Home UI type.
			string[] number = clickBtn.transform.parent.name.Split('-');
			int.TryParse(number[0],out pagenum);
			int.TryParse(number[1],out variablesnum);
			//note   跳转成说明界面
			HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Home, pagenum, variablesnum);
		}
	}
}
