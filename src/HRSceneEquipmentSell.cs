/*
 * Runs the sell screen for the player's treasures or goods, chosen by GetEquipmentType1 (1 for
 * treasures, anything else for goods), and shows them in a scroll list that reuses its row
 * objects. The user ticks rows one at a time, or ticks whole star levels from a front panel, and
 * ticked items collect in mChooseListData keyed by EquipID. CalculateTheTotalPrice totals that
 * dictionary and posts count, price and list as notifications that this same scene observes, and
 * those observers write the labels and mSellEquipmentDataList. The centre bottom button turns that
 * list into sell records and opens the sell confirmation scene. A "ReturnEquipmentSellGoods"
 * notification rebuilds the list and clears every choice.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class HRSceneEquipmentSell : GTScene 
{
	/// <summary>
	/// DealClickUIButton dispatches on object names, so this button's name is switched between
	/// "BtnChooseAll" and "BtnChooseAll1" to record whether the next click ticks or unticks all
	/// three star boxes.
	/// </summary>
	protected GameObject mBtnChooseAll;
	protected GameObject mBtnSellLots;
	/// <summary>
	/// Put back at local position (0, -60, 0) on every rebuild in InitPropsList.
	/// </summary>
	protected GameObject mPanelMove;
	protected GameObject mGameObjectItem;
	protected GameObject mGameObjectItems;
	protected GameObject mGameObjectViews;
	/// <summary>
	/// The batch-by-star panel: AddPanelBoxPosEffect slides it in to the origin, and the close and
	/// save handlers hide it by moving it to y 5000.
	/// </summary>
	protected GameObject mPanelFront;
	/// <summary>
	/// The enabled state of each of the three hooks is the tick for star level 1, 2 or 3, and the
	/// BtnSave handler reads it.
	/// </summary>
	protected UISprite mSpriteHook1;
	protected UISprite mSpriteHook2;
	protected UISprite mSpriteHook3;
	/// <summary>
	/// Capacity shown as {2} in the bottom text, taken from the treasure or goods capacity
	/// depending on the item type.
	/// </summary>
	protected int mWearMaxNum;
	protected UIScrollView mUIScrollView;
	public UILabel mLabelText1;
	public UILabel mLabelChooseText;
	/// <summary>
	/// Replaced as a whole by ProcessGetAllSellList with the fresh list built in each
	/// CalculateTheTotalPrice call, so OnClickBtn6 and the BtnSell handler read the latest
	/// selection.
	/// </summary>
	protected List<PublicClass.EquipmentData> mSellEquipmentDataList = new List<PublicClass.EquipmentData>();//选择出售的物品
	protected UIPanel mPanelFirst;
	/// <summary>
	/// Captured once in OnInitSceneData and written back in InitPropsList, which returns the list
	/// to its starting scroll position.
	/// </summary>
	protected Vector2 mMainVector2;//最初的视觉矩形框，可视的框
	protected int mMainSellNum;//出售的物品数量
	protected int mMainSellExp;//出售能获得的经验
	protected int mHaveNum;//拥有装备数
	/// <summary>
	/// Set again by InitData on each row draw, and it picks both the price formula in
	/// CalculateTheTotalPrice and which detail block a row shows.
	/// </summary>
	protected int pBoolEquipmentType = 1;//1为宝物，2为装备
	/// <summary>
	/// Keyed by EquipID, so one item is counted at most once however many times it is chosen. The
	/// totals come from this dictionary only.
	/// </summary>
	protected Dictionary<int , PublicClass.EquipmentData> mChooseListData = new Dictionary<int , PublicClass.EquipmentData>();//选择的物体ID
	/// <summary>
	/// Reloaded by InitData every time a row is drawn. Row indexes parsed from object names index
	/// into this list.
	/// </summary>
	protected List<PublicClass.EquipmentData> mListEquipmentData = new List<PublicClass.EquipmentData>();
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
		DealClickUIButton(click);
	}
	protected override void OnRefreshData()
	{
		base.OnRefreshData ();
		// Rebuilds the list and drops all choices; it passes false to the grid's Reset, while the
		// first build passes true.
		InitPropsList(false);
	}
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/Equipment/PanelEquipmentSell.prefab");
	}
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		SetMsgOverFlag(true);
		// Subscribes to the names that CalculateTheTotalPrice posts, so the totals it computes
		// return through the observers into fields and labels.
		RegisterMessage();
	}
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (mUI != null) 
		{
			// Walks every descendant of the loaded prefab and matches nodes by name. "Items" sits
			// outside the else-if chain, so it is checked for every node.
			Transform[] 
			uiTransform = mUI.GetComponentsInChildren<Transform>();
			foreach (Transform _Transform in uiTransform) 
			{
				if (_Transform.gameObject.name == "Items")
				{
					mGameObjectItems = _Transform.gameObject;
				}
				if (_Transform.gameObject.name == "BtnGoodsData")
				{
					// "BtnGoodsData" lives inside the row template, so its parent is the template,
					// and the scroll view is looked up when that node is found.
					mGameObjectItem = _Transform.parent.gameObject;
					if (mUI.GetComponentInChildren<UIScrollView>() != null) 
					{
						mUIScrollView =  mUI.GetComponentInChildren<UIScrollView>();
						mGameObjectViews = mUIScrollView.gameObject;
					}
				}
				else if (_Transform.gameObject.name == "LabelTextSellShow")
				{
					mLabelText1 = _Transform.GetComponent<UILabel>();
				}
				else if (_Transform.gameObject.name == "LabelChooseText")
				{
					mLabelChooseText = _Transform.GetComponent<UILabel>();
				}
				else if (_Transform.gameObject.name == "PanelMove")
				{
					mPanelMove = _Transform.gameObject;
				}
				else if (_Transform.gameObject.name == "BtnSellLots")
				{
					mBtnSellLots = _Transform.gameObject;
				}
				else if (_Transform.gameObject.name == "BtnChooseAll")
				{
					mBtnChooseAll = _Transform.gameObject;
				}
				else if (_Transform.gameObject.name == "PanelFront")
				{
					mPanelFront = _Transform.gameObject;
				}
				else if (_Transform.gameObject.name == "SpriteHook1")
				{
					mSpriteHook1 = _Transform.gameObject.GetComponent<UISprite>();
				}
				else if (_Transform.gameObject.name == "SpriteHook2")
				{
					mSpriteHook2 = _Transform.gameObject.GetComponent<UISprite>();
				}
				else if (_Transform.gameObject.name == "SpriteHook3")
				{
					mSpriteHook3 = _Transform.gameObject.GetComponent<UISprite>();
				}
			}
			// mGameObjectViews is assigned only in the BtnGoodsData branch above; its UIPanel
			// gives the clip offset saved for later resets.
			mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();
			mMainVector2 = mPanelFirst.clipOffset;
			// Sets up the shared main UI for this screen: the left bottom button goes back to the
			// equipment scene, the right one goes home, and the centre one starts a sale.
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
			HRLogicMainUI.GetInstance().SetBottomBtnState(false);
			HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false , 0);
			HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
			HRLogicMainUI.GetInstance().SetTopLineState(true);
			HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIEquipmentTextSell1"));
			HRLogicMainUI.GetInstance().SetTopButtonState(null);
			HRLogicMainUI.GetInstance().SetBottomTextState(null);
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true , true ,"btn_130_n" , OnClickBtn3);
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(true , true , "btn_131_n" , OnClickBtn4);
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true , PLocalization.Localize("UIMilitaryChooseGeneralTipsWhithSellb"), OnClickBtn6);
			HRLogicMainUI.GetInstance().ShowPublicScene();

			// The first build passes true to the grid's Reset, while refreshes pass false.
			InitPropsList(true);
			// The batch panel starts with all three star boxes unticked.
			mSpriteHook1.enabled = false;
			mSpriteHook2.enabled = false;
			mSpriteHook3.enabled = false;
			// The batch-by-star button is offered only for type 1 (treasures).
			if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 1)
			{
				mBtnSellLots.SetActive(true);
			}
			else
			{
				mBtnSellLots.SetActive(false);
			}
		}
	}
	void OnClickBtn3(GameObject go) 
	{
		// Sets the military general type flag before going back to the equipment scene with the
		// box panel type.
		HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralType(true);
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment) , ZalveFen.PANELTYPE.PanelBoxNoEffect , true , null , true);
		
	}

	void OnClickBtn4(GameObject go) 
	{
		// Closes any novice guide, shows the home scene and posts "ReturnRefreshHomeScene" so the
		// home screen reloads its data.
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome) , ZalveFen.PANELTYPE.PanelScene , true , null , true);
		NotificationCenter.DefaultCenter().PostNotification (this , "ReturnRefreshHomeScene");
	}
	
	void OnClickBtn6(GameObject go) 
	{
		// With nothing chosen it shows the localized warning and opens no scene.
		if (mSellEquipmentDataList.Count > 0) 
		{
			if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 1)
			{
				if (mSellEquipmentDataList.Count > 0) 
				{
					// Treasure records carry Num 1, the item level, and Price = AllVaule + Vaule,
					// which matches the total in CalculateTheTotalPrice; sell sign 3 is stored for
					// the confirmation scene.
					var msgList = new List<PublicClass.MainSellData> (); 
					for (int i = 0; i < mSellEquipmentDataList.Count; i++) 
					{
						PublicClass.MainSellData msg = new PublicClass.MainSellData();
						msg.Id = mSellEquipmentDataList[i].EquipID;
						msg.GoodsId = mSellEquipmentDataList[i].EquipMainId;
						msg.Lv = mSellEquipmentDataList[i].GoodsLv;
						msg.Num = 1;
						msg.Price = mSellEquipmentDataList[i].AllVaule + mSellEquipmentDataList[i].Vaule;
						msgList.Add(msg);//选择的可出售装备
					}
					HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellDataList(msgList);
					HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellSign(3);
					HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralSellTip) , ZalveFen.PANELTYPE.PanelBox , false , null , false);
				}
			}
			else
			{
				// Goods records carry Lv -1, the whole stack count as Num, and only the per-unit
				// Vaule as Price. For example, Vaule 20 and GoodsNum 3 give Num 3 and Price 20,
				// with sell sign 5.
				var msgList = new List<PublicClass.MainSellData> (); 
				for (int i = 0; i < mSellEquipmentDataList.Count; i++) 
				{
					PublicClass.MainSellData msg = new PublicClass.MainSellData();
					msg.Id = mSellEquipmentDataList[i].EquipID;
					msg.GoodsId = mSellEquipmentDataList[i].EquipMainId;
					msg.Lv = -1;
					msg.Num = mSellEquipmentDataList[i].GoodsNum;
					msg.Price = mSellEquipmentDataList[i].Vaule;
					msgList.Add(msg);//选择的可出售装备
				}
				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellDataList(msgList);
				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellSign(5);
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralSellTip) , ZalveFen.PANELTYPE.PanelBox , false , null , false);
			}
		}
		else
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError6"));
			if (DebugLogSwitch) 
			{
				Debug.Log("没有选择卖出的物品 ");
			}
		}
	}  
	private void RegisterMessage()
	{
		// Each name here matches a method of the same name in this class that takes a
		// Notification.
		NotificationCenter.DefaultCenter().AddObserver (this ,"ProcessGetAllSellNum");
		NotificationCenter.DefaultCenter().AddObserver (this ,"ProcessGetAllSellPrice");
		NotificationCenter.DefaultCenter().AddObserver (this ,"ProcessGetAllSellList");
		NotificationCenter.DefaultCenter().AddObserver (this ,"ReturnEquipmentSellGoods");
		NotificationCenter.DefaultCenter().AddObserver (this ,"ProcessSendEquipmentSellBagGoods");
		NotificationCenter.DefaultCenter().AddObserver (this ,"ProcessSendEquipmentSellBagFragmentGoods");
	}
	void ProcessSendEquipmentSellBagGoods(Notification ev)//出售
	{
	   
	}
	void ProcessSendEquipmentSellBagFragmentGoods(Notification ev)//出售
	{
	 
	}
	void ProcessGetAllSellNum(Notification ev)//得到总的出售数量
	{
		// ev.data is cast straight to int. The top label pairs this count with the last price, and
		// the bottom text fills {0} chosen, {1} owned and {2} capacity, for example 3, 40 and 100.
		mMainSellNum = (int)ev.data;
		mLabelText1.text = PLocalization.Localize("UIMilitaryChooseGeneralSellByTo").Replace("{0}", mMainSellNum.ToString()).Replace("{1}", mMainSellExp.ToString());
		HRLogicMainUI.GetInstance().SetBottomTextState(PLocalization.Localize("UIMilitaryChooseGeneralSellByToHave").Replace("{0}",mMainSellNum.ToString()).Replace("{1}", mHaveNum.ToString()).Replace("{2}" , mWearMaxNum.ToString()));
	}
	void ProcessGetAllSellPrice(Notification ev)//得到总的出售得到经验
	{
		// Only the top label shows the price, so the bottom text is left alone here.
		mMainSellExp = (int)ev.data;
		mLabelText1.text = PLocalization.Localize("UIMilitaryChooseGeneralSellByTo").Replace("{0}", mMainSellNum.ToString()).Replace("{1}", mMainSellExp.ToString());
	}
	void ProcessGetAllSellList(Notification ev)//发送出售列表
	{
		// Stores the list reference posted by CalculateTheTotalPrice; a new list is posted on
		// every call, so no older list is changed afterwards.
		mSellEquipmentDataList = (List<PublicClass.EquipmentData>) ev.data;//选择的物体ID
	}
	void ReturnEquipmentSellGoods(Notification ev)
	{
		if (DebugLogSwitch) 
		{
			Debug.Log("批量出售商品返回成功 ");
		}
		// A completed sale rebuilds the list from the logic layer and clears every choice.
		InitPropsList(false);
	}
	private void InitPropsList(bool bol = false)
	{
		// Removes any running SpringPanel so an unfinished scroll spring does not pull the panel
		// away after the clip offset is restored.
		SpringPanel spring = mGameObjectViews.GetComponent<SpringPanel>();
		if (spring != null) 
		{
			Destroy(spring);
		}
		// Only the count is zeroed here. The label lines below therefore show 0 with the previous
		// price until CalculateTheTotalPrice, run on the cleared dictionary, posts 0, 0 and an
		// empty list.
		mMainSellNum = 0;
		mPanelFirst.clipOffset = mMainVector2;
		mPanelMove.transform.localPosition = new Vector3(0 , -60 , 0);
		List<PublicClass.EquipmentData> mList = new List<PublicClass.EquipmentData>();
		if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 1)
		{
			HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIEquipmentTextSell1"));
			// Treasures use GetListEquipmentData(1, 2) and treasure capacity; the else branch uses
			// (2, 2) and goods capacity. The row count is taken from this list.
			mList = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1 , 2);
			mHaveNum = mList.Count;
			if (DebugLogSwitch) 
			{
				Debug.Log("开始创建 ，个数为 " + mHaveNum);
			}
			mWearMaxNum = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentTreasureCapacityMaxNum();
		}
		else
		{
			HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIEquipmentTextSell4"));
			mList = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(2 , 2);
			mHaveNum = mList.Count;
			if (DebugLogSwitch) 
			{
				Debug.Log("开始创建 ，个数为 " + mHaveNum);
			}
			mWearMaxNum = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentGoodsCapacityMaxNum();
		}
		mLabelText1.text = PLocalization.Localize("UIMilitaryChooseGeneralSellByTo").Replace("{0}", mMainSellNum.ToString()).Replace("{1}", mMainSellExp.ToString());
		HRLogicMainUI.GetInstance().SetBottomTextState(PLocalization.Localize("UIMilitaryChooseGeneralSellByToHave").Replace("{0}",mMainSellNum.ToString()).Replace("{1}", mHaveNum.ToString()).Replace("{2}" , mWearMaxNum.ToString()));

		// Clears choices and resets SellChoose on the fetched items, so rows drawn after the reset
		// show no tick.
		mChooseListData.Clear();
		CalculateTheTotalPrice();
		for (int i = 0; i < mList.Count; i++) 
		{
			mList[i].SellChoose = false;
		}
		// The wrap content reuses row objects: maxNum bounds the index, InitItemData fills each
		// visible row, and clicks inside rows go to DealClickUIButton.
		var gridList = mGameObjectItems.GetComponent<JALTENORWrapContent>();
		gridList.maxNum = mHaveNum;//设置Item个数
		gridList.first = 0;
		gridList.updateItemCallback = InitItemData;
		gridList.clickCallback = DealClickUIButton;
		gridList.Reset(bol , true);
	}
	private void AddPanelBoxPosEffect(GameObject scene)
	{
		if (scene != null)
		{
			// Puts the panel 100 units below the origin and tweens it up to the origin over 0.2 s,
			// played once with no delay; a null scene is ignored.
			Vector3 posTwoak1 = new Vector3(0 , -100 , 0);
			Vector3 posTwoak2 = new Vector3(0 , 0 , 0);
			scene.gameObject.transform.localPosition = posTwoak1;
			TweenPosition TP = TweenPosition.Begin(scene.gameObject, 0.2f, posTwoak2);
			if (TP != null) 
			{
				TP.from = posTwoak1;
				TP.to = posTwoak2;
				TP.style = UITweener.Style.Once;
				TP.delay = 0;
			}
		}
	}
	public void InitData()//装备栏
	{
		// Reloads the type and the item list from the logic layer and then recalculates totals, so
		// every row draw also posts the three total notifications.
		pBoolEquipmentType = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1();
		mListEquipmentData.Clear();
		if (pBoolEquipmentType == 1)
		{
			mListEquipmentData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(1 , 2);
		}
		else
		{
			mListEquipmentData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(2 , 2);
		}
		CalculateTheTotalPrice();
	}
	public void CalculateAllSell(int id1 , int id2 , int id3)//是否一键出售
	{
		// Each argument is 1 to include star level 1, 2 or 3. Both branches first clear all
		// choices, so the result is exactly the union of the chosen levels, and all zeros leaves
		// nothing chosen.
		if (id1 == 0 && id2 == 0 && id3 == 0)
		{//完全不选择
			mChooseListData.Clear();
			for (int i = 0; i < mListEquipmentData.Count; i++) 
			{
				mListEquipmentData[i].SellChoose = false;
			}
			CalculateTheTotalPrice();
		}
		else
		{
			mChooseListData.Clear();
			for (int i = 0; i < mListEquipmentData.Count; i++) 
			{
				mListEquipmentData[i].SellChoose = false;
			}
			CalculateTheTotalPrice();
			// For example, with id1 = 1, id3 = 1 and stars [1, 2, 3, 1], indexes 0 and 3 and then
			// 2 are chosen, for a count of 3. The ContainsKey guard keeps an item from being added
			// twice.
			if (id1 == 1)
			{
				for (int i = 0; i < mListEquipmentData.Count; i++) 
				{
					if (mListEquipmentData[i].EquipSTARlEVEL == 1)
					{
						mListEquipmentData[i].SellChoose = true;
						if (!mChooseListData.ContainsKey(mListEquipmentData[i].EquipID))
						{
							mChooseListData.Add(mListEquipmentData[i].EquipID , mListEquipmentData[i]);
						}
						// Totals are recalculated after each match, so the last call posts the
						// final count and price.
						CalculateTheTotalPrice();
					}
				}
			}
			if (id2 == 1)
			{
				for (int i = 0; i < mListEquipmentData.Count; i++) 
				{
					if (mListEquipmentData[i].EquipSTARlEVEL == 2)
					{
						mListEquipmentData[i].SellChoose = true;
						if (!mChooseListData.ContainsKey(mListEquipmentData[i].EquipID))
						{
							mChooseListData.Add(mListEquipmentData[i].EquipID , mListEquipmentData[i]);
						}
						CalculateTheTotalPrice();
					}
				}
			}
			if (id3 == 1)
			{
				for (int i = 0; i < mListEquipmentData.Count; i++) 
				{
					if (mListEquipmentData[i].EquipSTARlEVEL == 3)
					{
						mListEquipmentData[i].SellChoose = true;
						if (!mChooseListData.ContainsKey(mListEquipmentData[i].EquipID))
						{
							mChooseListData.Add(mListEquipmentData[i].EquipID , mListEquipmentData[i]);
						}
						CalculateTheTotalPrice();
					}
				}
			}
		}
		// Redraws rows so each row's hook follows the SellChoose flags just set.
		var gridList = mGameObjectItems.GetComponent<JALTENORWrapContent>();
		if (gridList != null)
		{
			gridList.RefreshList();
		}
	}
	private void InitItemData(GameObject item, int index)
	{
		// Reloads mListEquipmentData before indexing, so the row uses the current list.
		InitData();//数据的初始化
		UILabel mLabelName = null;
		UILabel mLabelLv = null;
		UILabel mLabelStar = null;
		UILabel mLabelText2 = null;
		UILabel mLabelNum = null;
		UILabel mLabelText1 = null;
		UILabel mLabelGolds = null;

		if (item == null)
		{
			return;
		}
		// The row is named by its data index; the click handlers parse the parent name back into
		// this index.
		item.name = index.ToString();
		PublicClass.EquipmentData mEquipmentData = null;
		// An index past the end of the list leaves the row as it is and returns.
		if (mListEquipmentData.Count > index)
		{
			mEquipmentData = mListEquipmentData[index];
		}
		else
		{//修正服务器越界BUG
			if (DebugLogSwitch == false)
			{
				Debug.LogError("mListEquipmentData == " + mListEquipmentData.Count);
			}
			if (DebugLogSwitch == false)
			{
				Debug.LogError("index == " + index);
			}
			return;
		}
		UISprite mBtGoodsData = null;
		UISprite mBtnSpriteCase = null;
		Transform[] mTransformData = item.GetComponentsInChildren<Transform>(true);
		foreach (Transform var in mTransformData)
		{
			if (var.name == "GoodData")
			{
				// Goods rows show the "GoodData" block and treasure rows show "TreasureData"; the
				// hook sprite shows the item's SellChoose flag.
				if (pBoolEquipmentType == 2)
				{
					var.gameObject.SetActive(true);
				}
				else
				{
					var.gameObject.SetActive(false);
				}
			}
			else if (var.name == "TreasureData")
			{
				if (pBoolEquipmentType == 1)
				{
					var.gameObject.SetActive(true);
				}
				else
				{
					var.gameObject.SetActive(false);
				}
			}
			else if (var.name == "LabelName")
			{
				mLabelName = var.GetComponent<UILabel>();
			}
			else if (var.name == "LabelLv")
			{
				mLabelLv = var.GetComponent<UILabel>();
			}
			else if (var.name == "LabelStar")
			{
				mLabelStar = var.GetComponent<UILabel>();
			}
			else if (var.name == "LabelText2")
			{
				mLabelText2 = var.GetComponent<UILabel>();
			}
			else if (var.name == "LabelNum")
			{
				mLabelNum = var.GetComponent<UILabel>();
			}
			else if (var.name == "LabelText1")
			{
				mLabelText1 = var.GetComponent<UILabel>();
			}
			else if (var.name == "LabelGolds")
			{
				mLabelGolds = var.GetComponent<UILabel>();
			}
			else if (var.gameObject.name == "BtnGoodsData")
			{
				mBtGoodsData = var.GetComponent<UISprite>();
			}
			else if (var.gameObject.name == "SpriteGoodsCase")
			{
				mBtnSpriteCase = var.GetComponent<UISprite>();
			}
			else if (var.gameObject.name == "SpriteHook")
			{
				if (mEquipmentData.SellChoose == false)
				{
					 var.GetComponent<UISprite>().enabled = false;
				}
				else
				{
					var.GetComponent<UISprite>().enabled = true;
				}
			}
		}
		// The frame colour is star level minus 1, or the star level itself when Place is 5, with a
		// floor of 1. Star 3 gives 2 normally and 3 at Place 5, and star 1 gives 0, which becomes
		// 1.
		int mIconId = HRLogicTips.GetInstance().GetPropsImageIDForID(mEquipmentData.EquipMainId , MakeAssetType.PropIcon);
		int mColorNum = 0;
		mColorNum = mEquipmentData.EquipSTARlEVEL - 1;
		if (mEquipmentData.Place == 5)
		{
			mColorNum = mEquipmentData.EquipSTARlEVEL;
		}
		if (mColorNum <= 1)
		{
			mColorNum = 1;
		}
		HRSceneManager.GetInstance().SetPublicIconImage(mEquipmentData.EquipMainId , mBtGoodsData , mIconId , mBtnSpriteCase , mColorNum , true);//图片设置
		mBtGoodsData.transform.localScale = new Vector3(1 , 1 , 1);
		mBtnSpriteCase.transform.localScale = new Vector3(1 , 1 , 1);
		if (mLabelName != null)
		{
			// These label locals shadow the fields of the same name, so the scene's own
			// mLabelText1 is not touched.
			mLabelName.text = mEquipmentData.EquipName;
			HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName , mColorNum); //设置文本颜色
		}
		if (mLabelLv != null)
		{
			mLabelLv.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}" , mEquipmentData.GoodsLv.ToString());
		}
		if (mLabelStar != null)
		{
			mLabelStar.text = mEquipmentData.EquipSTARlEVEL.ToString();
		}
		if (mLabelText1 != null)
		{
			mLabelText1.text = mEquipmentData.Depict.ToString();
		}
		if (mLabelText2 != null)
		{
			mLabelText2.text = mEquipmentData.Depict.ToString();
		}
		if (mLabelNum != null)
		{
			mLabelNum.text = PLocalization.Localize("UIEquipmentTypeNum").Replace("{0}" , mEquipmentData.GoodsNum.ToString());
		}
		if (mLabelGolds != null)
		{
			// The row shows Vaule + AllVaule, and it does not multiply by stack count.
			mLabelGolds.text = (mEquipmentData.Vaule + mEquipmentData.AllVaule).ToString();
		}
	}
	private void CalculateTheTotalPrice()
	{
		int mNum = 0;
		int mSellNum = 0;
		// The count is the number of distinct chosen items, not the sum of stack sizes.
		mSellNum = mChooseListData.Count;
		mNum = 0;
		List<PublicClass.EquipmentData> mList = new List<PublicClass.EquipmentData>();
		mList.Clear();
		foreach(PublicClass.EquipmentData mEquipmentData in mChooseListData.Values)
		{
			mList.Add(mEquipmentData);
			// Goods price is Vaule × GoodsNum + AllVaule, so Vaule 5, count 4 and AllVaule 10 give
			// 30. Treasures add Vaule + AllVaule. With no choices this posts 0, 0 and an empty
			// list.
			if (pBoolEquipmentType == 2)
			{
				mNum += mEquipmentData.Vaule * mEquipmentData.GoodsNum + mEquipmentData.AllVaule;
			}
			else
			{
				mNum += mEquipmentData.Vaule + mEquipmentData.AllVaule;
			}
		}
		// The scene's own observers receive these three; the list arrives last, after the count
		// and the price.
		NotificationCenter.DefaultCenter().PostNotification (this , "ProcessGetAllSellNum" , mSellNum);//得到个数
		NotificationCenter.DefaultCenter().PostNotification (this , "ProcessGetAllSellPrice" , mNum);//得到价格
		NotificationCenter.DefaultCenter().PostNotification (this , "ProcessGetAllSellList" , mList);//得到列表
	}
	private void DealClickUIButton(GameObject clickBtn)
	{
			if (DebugLogSwitch)
			{
				Debug.Log("Click=" + clickBtn.name);
			}
			// Every branch matches on the clicked object's name, which includes the renamed
			// choose-all button.
			if (clickBtn.name.Equals("BtnBack"))
			{
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment) , ZalveFen.PANELTYPE.PanelBoxNoEffect , true , null , true);
			}
			else if (clickBtn.name.Equals("BtnSellLots"))
			{
				AddPanelBoxPosEffect(mPanelFront);
			}
			else if (clickBtn.name.Equals("BtnBackClose"))
			{
				// Closing hides the panel, clears the three ticks and sets the choose-all button
				// back to its untick state, leaving existing choices alone.
				mPanelFront.transform.localPosition = new Vector3(0 , 5000 , 0);
				mSpriteHook1.enabled = false;
				mSpriteHook2.enabled = false;
				mSpriteHook3.enabled = false;
				mBtnChooseAll.name = "BtnChooseAll";
				mLabelChooseText.text = PLocalization.Localize("UIEquipmentLabelBtnText1");
			}
			else if (clickBtn.name.Equals("BtnChooseAll"))
			{
				// Ticks all three levels and renames the button so that its next click reaches the
				// "BtnChooseAll1" branch, which unticks them.
				mSpriteHook1.enabled = true;
				mSpriteHook2.enabled = true;
				mSpriteHook3.enabled = true;
				mBtnChooseAll.name = "BtnChooseAll1";
				mLabelChooseText.text = PLocalization.Localize("UIEquipmentLabelBtnText2");
			}
			else if (clickBtn.name.Equals("BtnChooseAll1"))
			{
				mSpriteHook1.enabled = false;
				mSpriteHook2.enabled = false;
				mSpriteHook3.enabled = false;
				mBtnChooseAll.name = "BtnChooseAll";
				mLabelChooseText.text = PLocalization.Localize("UIEquipmentLabelBtnText1");
			}
			else if (clickBtn.name.Equals("BtnCase1"))
			{
				// Toggling a single level resets the choose-all button to its ticks-all name and
				// text.
				if (mSpriteHook1.enabled == false)
				{
					mSpriteHook1.enabled = true;
				}
				else
				{
					mSpriteHook1.enabled = false;
				}
				mBtnChooseAll.name = "BtnChooseAll";
				mLabelChooseText.text = PLocalization.Localize("UIEquipmentLabelBtnText1");
			}
			else if (clickBtn.name.Equals("BtnCase2"))
			{
				if (mSpriteHook2.enabled == false)
				{
					mSpriteHook2.enabled = true;
				}
				else
				{
					mSpriteHook2.enabled = false;
				}
				mBtnChooseAll.name = "BtnChooseAll";
				mLabelChooseText.text = PLocalization.Localize("UIEquipmentLabelBtnText1");
			}
			else if (clickBtn.name.Equals("BtnCase3"))
			{
				if (mSpriteHook3.enabled == false)
				{
					mSpriteHook3.enabled = true;
				}
				else
				{
					mSpriteHook3.enabled = false;
				}
				mBtnChooseAll.name = "BtnChooseAll";
				mLabelChooseText.text = PLocalization.Localize("UIEquipmentLabelBtnText1");
			}
			else if (clickBtn.name.Equals("BtnSave"))
			{
				// Turns the three hooks into 0/1 flags, applies them with CalculateAllSell, then
				// hides the panel and resets it as close does.
				int mBol1 = 0;
				int mBol2 = 0;
				int mBol3 = 0;
				if (mSpriteHook1.enabled == true)
				{
					mBol1 = 1;
				}
				if (mSpriteHook2.enabled == true)
				{
					mBol2 = 1;
				}
				if (mSpriteHook3.enabled == true)
				{
					mBol3 = 1;
				}
				CalculateAllSell(mBol1 , mBol2 , mBol3);
				if (DebugLogSwitch) 
				{
					Debug.Log("卖出了 " + mBol1 + "___" + mBol2 + "___" + mBol3 + "___");
				}
				mPanelFront.transform.localPosition = new Vector3(0 , 5000 , 0);
				mSpriteHook1.enabled = false;
				mSpriteHook2.enabled = false;
				mSpriteHook3.enabled = false;
				mBtnChooseAll.name = "BtnChooseAll";
				mLabelChooseText.text = PLocalization.Localize("UIEquipmentLabelBtnText1");
			}
			else if (clickBtn.name.Equals("BtnSell"))
			{//选择卖出物品
				// Shows a confirmation prompt with the chosen count and price, naming one of the
				// two sell observers by item type; with no choice it shows a warning.
				if (mSellEquipmentDataList.Count > 0)
				{
					if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 1)
					{
						string mString = PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError7").Replace("{0}" , mMainSellNum.ToString()).Replace("{1}" , mMainSellExp.ToString());
						HRSceneManager.GetInstance().ShowScenePromptText(mString , "ProcessSendEquipmentSellBagGoods" , string.Empty , string.Empty);
					}
					else
					{
						string mString = PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError7").Replace("{0}" , mMainSellNum.ToString()).Replace("{1}" , mMainSellExp.ToString());
						HRSceneManager.GetInstance().ShowScenePromptText(mString , "ProcessSendEquipmentSellBagFragmentGoods" , string.Empty , string.Empty);
					}
				}
				else
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError6"));
					if (DebugLogSwitch) 
					{
						Debug.Log("没有选择卖出的物品 ");
					}
				}
			}
			else if (clickBtn.name == "BtnGoodsData")
			{//点击每一栏
				// The index comes from the row's name; int.TryParse leaves mId at 0 when the name
				// is not a number.
				if (DebugLogSwitch) 
				{
					Debug.Log ("点击到的物体ID = " + clickBtn.transform.parent.name);
				}
				int mId = 0;
				int.TryParse(clickBtn.transform.parent.name , out mId);
				if (DebugLogSwitch) 
				{
					Debug.Log ("使用的物体ID = " + mId + "物体名字叫" + mId);
				}
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Equipment , mListEquipmentData[mId].EquipMainId , mListEquipmentData[mId].GoodsNum);
			}
			else if (clickBtn.name == "BtnChooseCase")
			{//选择选框
				// The row's hook sprite holds its tick here: ticking tells the logic layer and
				// adds the item by EquipID, unticking reverses both, and the totals are then
				// recalculated.
				int mId = 0;
				int.TryParse(clickBtn.transform.parent.name , out mId);
				if (DebugLogSwitch) 
				{
					Debug.Log ("点击到的物体ID = " + clickBtn.transform.parent.name);
				}
				Transform[] mTransformData = clickBtn.transform.parent.GetComponentsInChildren<Transform>(true);
				foreach (Transform var in mTransformData)
				{
					if (var.name == "SpriteHook")
					{
						UISprite mSelect = var.GetComponent<UISprite>();
						if (mSelect != null)
						{
							if (!mSelect.enabled)
							{
								HRLogicEquipment.GetHRLogicEquipment().ChangeMainEquipmentId(true , mListEquipmentData[mId].EquipID);
								mSelect.enabled = true;
								if (!mChooseListData.ContainsKey(mListEquipmentData[mId].EquipID))
								{
									if (DebugLogSwitch) 
									{
										Debug.Log ("选择物体ID = " + mListEquipmentData[mId].EquipID);
									}
									mChooseListData.Add(mListEquipmentData[mId].EquipID , mListEquipmentData[mId]);
								}
								else
								{
									if (DebugLogSwitch) 
									{
										Debug.LogError ("物品ID异常 = " + mListEquipmentData[mId].EquipID);

									}
								}
								 
							}
							else
							{
								mSelect.enabled = false;
								HRLogicEquipment.GetHRLogicEquipment().ChangeMainEquipmentId(false , mListEquipmentData[mId].EquipID);
								if (mChooseListData.ContainsKey(mListEquipmentData[mId].EquipID))
								{
									if (DebugLogSwitch) 
									{
										Debug.Log ("去除选择物体ID = " + mListEquipmentData[mId].EquipID);
									}
									mChooseListData.Remove(mListEquipmentData[mId].EquipID);
								}
								else
								{
									if (DebugLogSwitch) 
									{
										Debug.LogError ("物品ID异常 = " + mListEquipmentData[mId].EquipID);
									}
								}
							}
						}
					}
				}
				CalculateTheTotalPrice();
			}
	}
}
