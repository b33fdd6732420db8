/*
 * Shows the bag as a scrolling list whose rows can be ticked and then sold together. Scene setup
 * finds widgets by object name and configures the shared main UI, then InitPropsList loads either
 * the treasure list or the goods list, clears any selection through InitData, and gives the row
 * count and callbacks to the wrap-content component. Ticking a row edits mChooseListData.
 * CalculateTheTotalPrice then posts the count, the total and a snapshot list, and this scene
 * registers for those same names; its handlers update the labels and mSellBagDataList. The sell
 * button turns that snapshot into sell records and opens the confirmation scene, and
 * ReturnBagSellGoods reloads everything after a sale.
 */
using UnityEngine;
using System.Collections.Generic;

public class HRSceneBagSell : GTScene
{
	protected GameObject mPanelMove = null;
	protected GameObject mGameObjectItem = null;
	protected GameObject mGameObjectItems = null;
	protected GameObject mGameObjectViews = null;
	protected GameObject mBtnTagSwitchCase = null;

	/// <summary>
	/// Row count of the current list and the capacity shown beside it; both are set in
	/// InitPropsList and used in the bottom text.
	/// </summary>
	protected int mWearNum = 0;
	protected int mWearMaxNum = 0;

	protected UIScrollView mUIScrollView = null;
	public UILabel mLabelText1 = null;
	protected UIPanel mPanelFirst = null;
	/// <summary>
	/// Clip offset of the scroll panel as found at scene setup; InitPropsList writes it back so
	/// every reload starts from the initial scroll position.
	/// </summary>
	protected Vector2 mMainVector2 = Vector2.zero;
	/// <summary>
	/// Selected count and total price as last received from the notifications; the sell label is
	/// built from both.
	/// </summary>
	protected int mMainSellNum = 0;
	protected int mMainSellExp = 0;

	/// <summary>
	/// Replaced, not edited, each time ProcessGetAllSellList arrives.
	/// </summary>
	protected List<PublicClass.BagData> mSellBagDataList = new List<PublicClass.BagData>();  //要出售的物品

	/// <summary>
	/// Set in InitData; it decides which block a row shows, the star offset and the total-price
	/// rule.
	/// </summary>
	protected bool pBoolBagType = false; //物体类型 true 为宝物false 为物品

	// 当前所有视图
	protected Dictionary<int, PublicClass.BagData> mChooseListData = new Dictionary<int, PublicClass.BagData>();
	/// <summary>
	/// Rows currently listed; a position in this list is the row index used by InitItemData and by
	/// click handling. Selections are kept in mChooseListData, keyed by each item's Id.
	/// </summary>
	protected List<PublicClass.BagData> mListBagData = new List<PublicClass.BagData>();

	#region 功能函数
	// 开始时处理数据
	protected override void OnStart()
	{
		// 父类处理
		base.OnStart();

		if (DebugLogSwitch)
		{
		}
	}

	// 结束时处理的函数
	protected override void OnOnDestroy()
	{
		// Stops any coroutine started on this scene so none keeps running after it is destroyed.
		base.OnOnDestroy();

		// 关闭协调
		StopAllCoroutines();
	}

	// 更新数据
	protected override void OnUpdate()
	{
		base.OnUpdate();
	}

	// 更新数据完成
	protected override void OnLateUpdate()
	{
		base.OnLateUpdate();
	}

	// 秒处理函数
	protected override void OnSecondUpdate()
	{
		base.OnSecondUpdate();
	}

	// 处理UIButton的消息
	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);

		// The base class and this scene's dispatcher both see each click; the wrap content also
		// routes row clicks straight to DealClickUIButton.
		DealClickUIButton(click);
	}
	#endregion

	#region 生命周期接口 数据接口
	// 刷新数据
	protected override void OnRefreshData()
	{
		// Reloads the list, passing false to the wrap content Reset, where scene setup passes
		// true.
		base.OnRefreshData();

		// 通用刷新一次
		InitPropsList(false);
	}

	// 返回场景的路径
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();

		SetScenePath("UI/Bag/PanelBagSell.prefab");
	}

	// 消息数据初始化
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();

		// 设置消息的接受标记
		SetMsgOverFlag(true);

		RegisterMessage();
	}

	// 初始化场景数据
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();

		//物品
		if (null != mUI)
		{
			// Widgets are found by object name across the whole prefab; if two children share a
			// name, the last one visited wins.
			Transform[] TransformList = mUI.GetComponentsInChildren<Transform>();
			foreach (Transform tf in TransformList)
			{
				if (tf.gameObject.name == "Items")
				{
					mGameObjectItems = tf.gameObject;
				}
				else if (tf.gameObject.name == "BtnGoodsData")
				{
					// The row template is the parent of its BtnGoodsData button; the scroll view
					// lookup runs each time that name is met.
					mGameObjectItem = tf.transform.parent.gameObject;
					if (mUI.GetComponentInChildren<UIScrollView>() != null)
					{
						mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
						mGameObjectViews = mUIScrollView.gameObject;
					}
				}

				else if (tf.gameObject.name == "LabelTextSellShow")
				{
					mLabelText1 = tf.GetComponent<UILabel>();
				}
				else if (tf.gameObject.name == "PanelMove")
				{
					mPanelMove = tf.gameObject;
				}
			}

			// Needs a scroll view to have been found above, otherwise mGameObjectViews is still
			// null here.
			mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();
			mMainVector2 = mPanelFirst.clipOffset;

			//公用底部 数据
			//公用聊天频道界面是否显示
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
			//公用邮件界面是否显示
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
			//公用英雄界面是否显示
			HRLogicMainUI.GetInstance().SetBottomBtnState(false);

			HRLogicMainUI.GetInstance().SetSpriteBlackState(true);

			//设置单个界面相加
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			//设置箭头提示左右箭头是否显示
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);

			HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);

			//设置上部分线
			HRLogicMainUI.GetInstance().SetTopLineState(true);
			//设置头部标题
			HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIEquipmentTextSell1"));

			//设置头部按钮
			HRLogicMainUI.GetInstance().SetTopButtonState(null);

			//设置底部标题名
			HRLogicMainUI.GetInstance().SetBottomTextState(null);

			// Left and right bottom buttons lead back to the previous list scene and to home; the
			// centre button starts a sale.
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", OnClickBtn3);
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", OnClickBtn4);

			//设置底部按钮
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true,
																PLocalization.Localize("UIMilitaryChooseGeneralTipsWhithSellb"),
																OnClickBtn6);
			//显示背景界面
			HRLogicMainUI.GetInstance().ShowPublicScene();


			// The first load passes true to the wrap content Reset, unlike later refreshes.
			InitPropsList(true);
		}
	}

	void OnClickBtn3(GameObject go)
	{
		// With the equipment flag set, returns to the equipment scene; otherwise sets bag type 1
		// and returns to the bag scene.
		if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType())
		{
			//所有装备
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralType(true);
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
		}
		else
		{
			//背包物品
			HRLogicBag.GetHRLogicBag().SetBagType1(1);
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBag), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
		}
	}

	void OnClickBtn4(GameObject go)
	{
		// Closes any novice guide before switching to home, then posts ReturnRefreshHomeScene.
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene, true, null, true);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
	}

	void OnClickBtn6(GameObject go)
	{
		// Same flow as the BtnSell branch of DealClickUIButton. Treasure mode (type 3 with the
		// equipment flag) sends sell sign 4; every other case sends sign 2.
		if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 3 && HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType())
		{
			if (mSellBagDataList.Count > 0)
			{
				List<PublicClass.MainSellData> dl = new List<PublicClass.MainSellData>();
				for (int i = 0; i < mSellBagDataList.Count; i++)
				{
					PublicClass.MainSellData md = new PublicClass.MainSellData();
					md.Id = mSellBagDataList[i].Id;
					md.GoodsId = mSellBagDataList[i].GoodsId;
					// Lv is set to -1. Price is unit price times count: a price of 5 with a count
					// of 3 gives 15.
					md.Lv = -1;
					md.Num = mSellBagDataList[i].GoodsNum;
					md.Price = mSellBagDataList[i].GoodsSellPrice * mSellBagDataList[i].GoodsNum;
					dl.Add(md);
				}

				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellDataList(dl);
				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellSign(4);
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralSellTip), ZalveFen.PANELTYPE.PanelBox, false, null, false);
			}
			else
			{
				// With nothing selected, only a warning text is shown and no scene opens.
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextError6"));
				if (DebugLogSwitch)
				{
					Debug.Log("没有选择卖出的物品 ");
				}
			}
		}
		else
		{

			if (mSellBagDataList.Count > 0)
			{
				List<PublicClass.MainSellData> dl = new List<PublicClass.MainSellData>();
				for (int i = 0; i < mSellBagDataList.Count; i++)
				{
					PublicClass.MainSellData md = new PublicClass.MainSellData();
					md.Id = mSellBagDataList[i].Id;
					md.GoodsId = mSellBagDataList[i].GoodsId;
					md.Lv = -1;
					md.Num = mSellBagDataList[i].GoodsNum;
					md.Price = mSellBagDataList[i].GoodsSellPrice * mSellBagDataList[i].GoodsNum;
					dl.Add(md);
				}

				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellDataList(dl);
				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellSign(2);
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralSellTip), ZalveFen.PANELTYPE.PanelBox, false, null, false);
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

	}

	// 消息注册
	void RegisterMessage()
	{
		// The first three names are posted by CalculateTheTotalPrice from this same scene and
		// match the handler methods below.
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetAllSellNum");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetAllSellPrice");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessGetAllSellList");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagSellGoods");

		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessSendBagSellGoods");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessSendBag2SellGoods");
	}

	void ProcessSendBagSellGoods(Notification ev)
	{
	}

	void ProcessSendBag2SellGoods(Notification ev)
	{
	}

	void ProcessGetAllSellNum(Notification ev)
	{
		// ev.data must be a boxed int. The label also uses mMainSellExp, which still holds the old
		// total until ProcessGetAllSellPrice follows.
		mMainSellNum = (int)ev.data;
		mLabelText1.text = PLocalization.Localize("UIMilitaryChooseGeneralSellByTo").Replace("{0}", mMainSellNum.ToString()).Replace("{1}", mMainSellExp.ToString());

		// With the equipment flag, the bottom text shows the selected count, the row count and the
		// capacity; otherwise it shows only the selected count and the row count.
		if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType())
		{
			HRLogicMainUI.GetInstance().SetBottomTextState(
															PLocalization.Localize("UIMilitaryChooseGeneralSellByToHave").Replace("{0}", mMainSellNum.ToString()).Replace("{1}", mWearNum.ToString()).Replace("{2}", mWearMaxNum.ToString()));
		}
		else
		{
			HRLogicMainUI.GetInstance().SetBottomTextState(
															PLocalization.Localize("UIMilitaryChooseGeneralSellByToHaveNo").Replace("{0}", mMainSellNum.ToString()).Replace("{1}", mWearNum.ToString()));
		}
	}

	void ProcessGetAllSellPrice(Notification ev)
	{
		mMainSellExp = (int)ev.data;

		// Arrives right after the count, so this rewrite leaves the label holding the new count
		// and the new total together.
		mLabelText1.text = PLocalization.Localize("UIMilitaryChooseGeneralSellByTo").Replace("{0}", mMainSellNum.ToString()).Replace("{1}", mMainSellExp.ToString());
	}

	void ProcessGetAllSellList(Notification ev)
	{
		// Takes the posted list object itself as the sell selection; CalculateTheTotalPrice builds
		// a new one on each call.
		mSellBagDataList = (List<PublicClass.BagData>)ev.data;
	}

	// 消息处理 出售返回
	void ReturnBagSellGoods(Notification ev)
	{
		if (DebugLogSwitch)
		{
			Debug.Log("批量出售商品返回成功 ");
		}

		// InitPropsList already clears the selection and posts zero values; the counters are then
		// zeroed again and a zero count is posted once more.
		InitPropsList(false);
		mMainSellNum = 0;
		mMainSellExp = 0;
		NotificationCenter.DefaultCenter().PostNotification(this, "ProcessGetAllSellNum", mMainSellNum);
	}
	#endregion

	//根据初始化物品列表
	void InitPropsList(bool bol)
	{
		// A SpringPanel left on the scroll view would keep moving the panel; removing it before
		// clipOffset is reset stops it from pulling the list away.
		SpringPanel helpMoveScript = mGameObjectViews.GetComponent<SpringPanel>();
		if (helpMoveScript != null)
		{
			Destroy(helpMoveScript);
		}

		mPanelFirst.clipOffset = mMainVector2;
		mPanelMove.transform.localPosition = new Vector3(0, -60, 0);
		// Zeroed first so the bottom text built below shows no selection.
		mMainSellNum = 0;

		mListBagData.Clear();
		// Treasure mode is type 3 with the equipment flag set and lists treasures against treasure
		// capacity; every other case lists goods against goods capacity.
		if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 3 && HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType())
		{
			HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIEquipmentTextSell3"));
			mListBagData = HRLogicBag.GetHRLogicBag().GetListBagData((int)UnitManager.BAGDATATYPE.TreasureData, (int)UnitManager.BAGTYPE.Equipment);
			mWearNum = mListBagData.Count;

			if (DebugLogSwitch)
			{
				Debug.Log("开始创建 ，个数为 " + mWearNum);
			}

			mWearMaxNum = HRLogicBag.GetHRLogicBag().GetBagTreasureCapacityMaxNum();

			HRLogicMainUI.GetInstance().SetBottomTextState(
															PLocalization.Localize("UIMilitaryChooseGeneralSellByToHave").Replace("{0}", mMainSellNum.ToString()).Replace("{1}", mWearNum.ToString()).Replace("{2}", mWearMaxNum.ToString()));
		}
		else
		{
			HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIEquipmentTextSell2"));
			mListBagData = HRLogicBag.GetHRLogicBag().GetListBagData((int)UnitManager.BAGDATATYPE.GoodsData, (int)UnitManager.BAGTYPE.Equipment);
			mWearNum = mListBagData.Count;

			if (DebugLogSwitch)
			{
				Debug.Log("开始创建 ，个数为 " + mWearNum);
			}

			mWearMaxNum = HRLogicBag.GetHRLogicBag().GetBagGoodsCapacityMaxNum();

			HRLogicMainUI.GetInstance().SetBottomTextState(
				PLocalization.Localize("UIMilitaryChooseGeneralSellByToHaveNo").Replace("{0}", mMainSellNum.ToString()).Replace("{1}", mWearNum.ToString()));
		}


		// InitData reloads mListBagData by its own rule and clears the selection; mWearNum keeps
		// the count taken above.
		InitData();

		JALTENORWrapContent mJALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
		// The wrap content gets the row count, starts at index 0, fills rows through InitItemData
		// and sends clicks to DealClickUIButton.
		mJALTENORWrapContent.maxNum = mWearNum;
		mJALTENORWrapContent.first = 0;
		mJALTENORWrapContent.updateItemCallback = InitItemData;
		mJALTENORWrapContent.clickCallback = DealClickUIButton;
		mJALTENORWrapContent.Reset(bol, true);
	}

	//重新设置物品列表并清空选择
	public void InitData()
	{
		// The bag flag picks goods or treasure, but treasure mode from the equipment logic forces
		// it to true.
		pBoolBagType = HRLogicBag.GetHRLogicBag().GetBagType(); //true为装备 false为物品
		mListBagData.Clear();
		if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 3 && HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType())
		{
			pBoolBagType = true;
		}
		if (!pBoolBagType)//物品
		{
			mListBagData = HRLogicBag.GetHRLogicBag().GetListBagData((int)UnitManager.BAGDATATYPE.GoodsData, (int)UnitManager.BAGTYPE.Equipment);
		}
		else
		{
			mListBagData = HRLogicBag.GetHRLogicBag().GetListBagData((int)UnitManager.BAGDATATYPE.TreasureData, (int)UnitManager.BAGTYPE.Equipment);
		}

		// Clearing Choose on every row matters because InitItemData redraws each tick from this
		// flag.
		for (int i = 0; i < mListBagData.Count; i++)
		{
			mListBagData[i].Choose = false;
		}
		mSellBagDataList.Clear();

		mChooseListData.Clear();

		// With nothing chosen, this posts a count of 0, a total of 0 and an empty list.
		CalculateTheTotalPrice();
	}

	// 初始化列表项数据
	void InitItemData(GameObject item, int index)
	{
		if (null == item)
		{
			return;
		}


		PublicClass.BagData itemData = null;
		// An index past the end of the list leaves the row untouched.
		if (mListBagData.Count > index)
		{
			itemData = mListBagData[index];
		}
		else
		{
			return;
		}

		Transform GoodData = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "GoodData");
		Transform TreasureData = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "TreasureData");

		UISprite SpriteGoods = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteGoods");
		UISprite SpriteGoodsCase = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteGoodsCase");
		UISprite SpriteHook = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteHook");  //是否选择出售
		UILabel LabelName = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelName");
		UILabel LabelGolds = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelGolds");

		UILabel LabelLv = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "TreasureData/LabelLv");
		UILabel LabelText2 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "TreasureData/LabelText2");
		UILabel LabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "GoodData/LabelNum");
		UILabel LabelText = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "GoodData/LabelText1");

		int star = 0;
		// Goods rows show the GoodData block and treasure rows the TreasureData block. The other
		// block is shrunk to a scale of 0.001 rather than deactivated, and treasures use one star
		// less.
		if (!pBoolBagType)
		{
			star = itemData.GoodsStar;
			GoodData.transform.localScale = new Vector3(1, 1, 1);
			TreasureData.transform.localScale = new Vector3(0.001f, 0.001f, 1);
		}
		else
		{
			star = itemData.GoodsStar - 1;
			GoodData.transform.localScale = new Vector3(0.001f, 0.001f, 1);
			TreasureData.transform.localScale = new Vector3(1, 1, 1);
		}


		// The tick follows the data flag, so it never carries over from whatever the row showed
		// before.
		if (itemData.Choose)
		{
			SpriteHook.enabled = true;
		}
		else
		{
			SpriteHook.enabled = false;
		}

		int imageID = HRLogicTips.GetInstance().GetPropsImageIDForID(itemData.GoodsId, (int)UnitManager.BAGTYPE.Equipment);
		// The star is kept at 1 or more. A treasure with GoodsStar 2 becomes 1, and goods with
		// GoodsStar 0 also become 1.
		if (star <= 1)
		{
			star = 1;
		}
		HRSceneManager.GetInstance().SetPublicIconImage(itemData.GoodsId,
																					SpriteGoods,
																					imageID,
																					SpriteGoodsCase,
																					star,
																					true);

		SpriteGoods.transform.localScale = new Vector3(1.1f, 1.1f, 1);
		SpriteGoodsCase.transform.localScale = new Vector3(1.1f, 1.1f, 1);
		// Each label is set only if it is found under the row.
		if (null != LabelName)
		{
			LabelName.text = itemData.GoodsName;
			HRSceneManager.GetInstance().SetPublicLabelColor(LabelName, star);
		}

		if (null != LabelLv)
		{
			LabelLv.text = string.Format("[b]Lv{0}", itemData.GoodsLv.ToString());
		}

		if (null != LabelText)
		{
			LabelText.text = itemData.GoodsText.ToString();
		}

		if (null != LabelText2)
		{
			LabelText2.text = itemData.GoodsText.ToString();
		}

		if (null != LabelNum)
		{
			LabelNum.text = PLocalization.Localize("UIPropsLabelTextType5").Replace("{0}", itemData.GoodsNum.ToString());
		}

		if (null != LabelGolds)
		{
			// Shows the unit price, not the price times the count.
			LabelGolds.text = itemData.GoodsSellPrice.ToString();
		}

	}

	//计算总价
	void CalculateTheTotalPrice()
	{
		int TheTotalPrice = 0;
		int number = 0;

		// This is the number of chosen entries, not the sum of their quantities.
		number = mChooseListData.Count;
		TheTotalPrice = 0;
		List<PublicClass.BagData> mChooseData = new List<PublicClass.BagData>();
		mChooseData.Clear();
		foreach (PublicClass.BagData item in mChooseListData.Values)
		{
			mChooseData.Add(item);
			// Goods add price times count, while treasures add their price once. For example,
			// goods priced 5 with count 3 plus a treasure priced 20 give a total of 35.
			if (!pBoolBagType)
			{
				TheTotalPrice += (item.GoodsSellPrice * item.GoodsNum);
			}
			else
			{
				TheTotalPrice += item.GoodsSellPrice;
			}
		}

		// Order matters: the count goes first and the total second, so the label ends with both
		// new values; the list goes last and fills mSellBagDataList.
		NotificationCenter.DefaultCenter().PostNotification(this, "ProcessGetAllSellNum", number);
		NotificationCenter.DefaultCenter().PostNotification(this, "ProcessGetAllSellPrice", TheTotalPrice);
		NotificationCenter.DefaultCenter().PostNotification(this, "ProcessGetAllSellList", mChooseData);
	}

	// 处理点击
	void DealClickUIButton(GameObject clickBtn)
	{
		if (DebugLogSwitch)
		{
			Debug.Log("Click=" + clickBtn.name);
		}

		// BtnBack only clears the equipment flag here.
		if (clickBtn.name.Equals("BtnBack"))
		{
			HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType(false);
		}
		else if (clickBtn.name.Equals("BtnSell"))
		{
			//出售
			if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 3 && HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType())
			{
				if (mSellBagDataList.Count > 0)
				{
					List<PublicClass.MainSellData> dl = new List<PublicClass.MainSellData>();
					for (int i = 0; i < mSellBagDataList.Count; i++)
					{
						PublicClass.MainSellData md = new PublicClass.MainSellData();
						md.Id = mSellBagDataList[i].Id;
						md.GoodsId = mSellBagDataList[i].GoodsId;
						md.Lv = -1;
						md.Num = mSellBagDataList[i].GoodsNum;
						md.Price = mSellBagDataList[i].GoodsSellPrice * mSellBagDataList[i].GoodsNum;
						dl.Add(md);
					}

					HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellDataList(dl);
					HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellSign(4);
					HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralSellTip), ZalveFen.PANELTYPE.PanelBox, false, null, false);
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
			else
			{

				if (mSellBagDataList.Count > 0)
				{
					List<PublicClass.MainSellData> dl = new List<PublicClass.MainSellData>();
					for (int i = 0; i < mSellBagDataList.Count; i++)
					{
						PublicClass.MainSellData md = new PublicClass.MainSellData();
						md.Id = mSellBagDataList[i].Id;
						md.GoodsId = mSellBagDataList[i].GoodsId;
						md.Lv = -1;
						md.Num = mSellBagDataList[i].GoodsNum;
						md.Price = mSellBagDataList[i].GoodsSellPrice * mSellBagDataList[i].GoodsNum;
						dl.Add(md);
					}

					HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellDataList(dl);
					HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellSign(2);
					HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralSellTip), ZalveFen.PANELTYPE.PanelBox, false, null, false);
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
		}
		else if (clickBtn.name == "BtnGoodsData")
		{
			int index = 0;
			// The row index comes from the parent's name; if the name does not parse, index is 0
			// and the first row is used.
			int.TryParse(clickBtn.transform.parent.name, out index);

			if (DebugLogSwitch)
			{
				Debug.Log("使用的物体ID = " + index + "物体名字叫" + index);
			}
			// Treasure mode opens treasure tips, otherwise props tips, both looked up by the
			// item's Id.
			if (HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType1() == 3 &&
				HRLogicEquipment.GetHRLogicEquipment().GetEquipmentType())
			{
				PublicClass.BagData BagData = mListBagData[index];
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Backpack, BagData.Id, PublicClass.TIPSTYPE.Treasure);

			}
			else
			{
				PublicClass.BagData BagData = mListBagData[index];
				HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Backpack, BagData.Id, PublicClass.TIPSTYPE.Props);
			}



		}
		else if (clickBtn.name == "BtnChooseCase")
		{
			int index = 0;
			int.TryParse(clickBtn.transform.parent.name, out index);
			if (DebugLogSwitch)
			{
				Debug.Log("点击到的物体ID = " + clickBtn.transform.parent.name);
			}

			// Searches inactive children too, so the hook is found wherever it sits under the row.
			Transform[] TransformList = clickBtn.transform.parent.GetComponentsInChildren<Transform>(true);
			foreach (Transform tf in TransformList)
			{
				if (tf.name == "SpriteHook")
				{
					UISprite spriteHook = tf.GetComponent<UISprite>();
					if (spriteHook != null)
					{

						// The hook's enabled state, not the Choose flag, decides whether this
						// click selects or deselects.
						if (!spriteHook.enabled)
						{
							spriteHook.enabled = true;

							// Selections are keyed by Id; if the Id is already present, only an
							// error is logged and nothing is added.
							if (!mChooseListData.ContainsKey(mListBagData[index].Id))
							{
								if (DebugLogSwitch)
								{
									Debug.Log("选择物体ID = " + mListBagData[index].Id);
								}
								mChooseListData.Add(mListBagData[index].Id, mListBagData[index]);
								mListBagData[index].Choose = true;
							}
							else
							{
								if (DebugLogSwitch)
								{
									Debug.LogError("物品ID异常 = " + mListBagData[index].Id);
								}
							}
						}
						else
						{
							spriteHook.enabled = false;

							if (mChooseListData.ContainsKey(mListBagData[index].Id))
							{
								if (DebugLogSwitch)
								{
									Debug.Log("去除选择物体ID = " + mListBagData[index].Id);
								}
								// Removal clears both the dictionary entry and the row's Choose
								// flag, so a redraw shows no tick.
								mChooseListData.Remove(mListBagData[index].Id);
								mListBagData[index].Choose = false;
							}
							else
							{
								if (DebugLogSwitch)
								{
									Debug.LogError("物品ID异常 = " + mListBagData[index].Id);
								}
							}

						}
					}
				}
			}

			// Recounts after every toggle so the labels and the sell list follow the current
			// selection.
			CalculateTheTotalPrice();
		}
	}
}
