/*
 * Runs the army corp shop panel, which has two tabs, treasure and props, that share one
 * wrap-content list. OnInitMsgData requests the shop data, and the reply sets mInitFlag.
 * OnInitSceneData fills the header labels, sets up the shared main UI with its two top tab
 * buttons, and builds the treasure list. Switching tabs swaps the list's row count and its
 * callbacks and records the tab in mState. Clicking BtnConvert on a row stores the row and its
 * key, opens a confirmation prompt, and sends a purchase. The purchase reply then updates that
 * row's remaining-count label. Each second the refresh countdown is shown, and when it reaches 0
 * the shop data is requested again.
 */
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

public class HRSceneArmyCorpShop : GTScene
{
	private UIScrollView mUIScrollView;

	/// <summary>
	/// This holds the LabelTime label, which OnSecondUpdate rewrites each second. It is hidden
	/// while the props tab is shown.
	/// </summary>
	private UILabel mLabelRemainingRefreshTime;

	/// <summary>
	/// This label is shown and hidden together with mLabelRemainingRefreshTime.
	/// </summary>
	private UILabel mLabelTimeObj;

	/// <summary>
	/// This is true only after ReturnArmyCorpShopInitData receives Result 0.
	/// </summary>
	private bool mInitFlag;

	/// <summary>
	/// The treasure tab and the props tab reuse this one list. Each tab switch replaces maxNum and
	/// both callbacks and then calls Reset.
	/// </summary>
	private JALTENORWrapContent mWrop;

	private UILabel mLabelContribution;

	/// <summary>
	/// A value of 0 means the treasure tab and 1 means the props tab. A timed refresh rebuilds the
	/// list only while this is 0.
	/// </summary>
	private int mState;

	/// <summary>
	/// This is the row whose button was clicked last. Both purchase replies use it to update only
	/// that row's LabelSurplusNum.
	/// </summary>
	private GameObject mCurrentClickObj;

	/// <summary>
	/// This is the name of the clicked row, which the update callbacks set to the item Key. The
	/// purchase sends started from the prompt read it later, so it must still hold the row that was
	/// confirmed.
	/// </summary>
	private string key = string.Empty;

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
		if (mLabelRemainingRefreshTime != null)
		{
			mLabelRemainingRefreshTime.text = HRLogicArmyCorp.GetInstance().GetRemainingRefreshTime();
		}
		// When the countdown reads 0, new shop data is requested, and the reply goes to
		// ReturnRefreshArmyCorpShop.
		if (HRLogicArmyCorp.GetInstance().GetRemainingRefreshTimeToLong() == 0L)
		{
			HRLogicArmyCorp.GetInstance().SendArmyCorpShopInitData("ReturnRefreshArmyCorpShop");
		}
	}

	private void ReturnRefreshArmyCorpShop(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		// The treasure list is rebuilt only if the refresh succeeded and the treasure tab is
		// active. If the props tab is open, its list is left as it is.
		if (resultData.Result == 0 && mState == 0)
		{
			mLabelRemainingRefreshTime.gameObject.SetActive(true);
			mLabelTimeObj.gameObject.SetActive(true);
			mWrop.maxNum = HRLogicArmyCorp.GetInstance().GetListShopTreasure().Count;
			mWrop.first = 0f;
			mWrop.updateItemCallback = UpdateItemDataTreasure;
			mWrop.clickCallback = OnClickPanelButtonTreasure;
			mWrop.Reset();
		}
	}

	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/ArmyCorp/PanelArmycorpShop.prefab");
		// Registers this scene with the corp logic as the SHOP scene type.
		HRLogicArmyCorp.GetInstance().SetArmycorpSceneType(PublicClass.ARMYCORPSCENETYPE.SHOP, this);
	}

	protected override void OnInitMsgData()
	{
		RegisterMessage();
		base.OnInitMsgData();
		// The reply to this initial request goes to ReturnArmyCorpShopInitData, which sets
		// mInitFlag and the message-over flag.
		HRLogicArmyCorp.GetInstance().SendArmyCorpShopInitData("ReturnArmyCorpShopInitData");
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		PublicClass.ArmyCorpData selfArmyCorpData = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData();
		if (mUI != null)
		{
			// If the init reply has already come back without success, the scene is destroyed.
			if (!mInitFlag && GetMsgOverFlag())
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
			mWrop = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove/Items");
			UILabel[] componentsInChildren = mUI.GetComponentsInChildren<UILabel>(true);
			// Header labels are matched by GameObject name. The contribution label and the time
			// label are also kept in fields so later code can update them.
			for (int num = componentsInChildren.Length - 1; num >= 0; num--)
			{
				UILabel uILabel = componentsInChildren[num];
				if (uILabel.gameObject.name == "LabelBuild")
				{
					uILabel.text = selfArmyCorpData.Build.ToString();
				}
				else if (uILabel.gameObject.name == "LabelContribution")
				{
					mLabelContribution = uILabel;
					uILabel.text = HRLogicArmyCorp.GetInstance().GetContribution().ToString();
				}
				else if (uILabel.gameObject.name == "LabelLevel")
				{
					uILabel.text = selfArmyCorpData.ShopLevel.ToString();
				}
				else if (uILabel.gameObject.name == "LabelNeedLevel")
				{
					// Shows the cost returned for id 2 at the next shop level. For example, at
					// ShopLevel 3 it looks up level 4.
					uILabel.text = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(2, selfArmyCorpData.ShopLevel + 1).ToString();
				}
				else if (uILabel.gameObject.name == "LabelTime")
				{
					uILabel.text = HRLogicArmyCorp.GetInstance().GetRemainingRefreshTime();
					mLabelRemainingRefreshTime = uILabel;
				}
				else if (uILabel.gameObject.name == "LabelTimeObj")
				{
					mLabelTimeObj = uILabel;
				}
				else if (uILabel.gameObject.name == "LabelGold")
				{
					uILabel.text = HRLogicRole.GetInstance().GetMainRoleGoldString();
				}
				else if (uILabel.gameObject.name == "LabelSilver")
				{
					uILabel.text = HRLogicRole.GetInstance().GetMainRoleSilverString();
				}
				else if (uILabel.gameObject.name == "LabelCombatPower")
				{
					uILabel.text = HRLogicRole.GetInstance().GetMainRoleData().Phy.ToString();
				}
				else if (uILabel.gameObject.name == "LabelOpenLevel")
				{
					uILabel.gameObject.SetActive(false);
				}
				else if (uILabel.gameObject.name == "LabelLvNum")
				{
					uILabel.text = HRLogicRole.GetInstance().GetMainRoleData().Level.ToString();
				}
				else if (uILabel.gameObject.name == "LabelName")
				{
					uILabel.text = HRLogicRole.GetInstance().GetMainRoleData().UName;
				}
			}
			JALTENORImageButton[] componentsInChildren2 = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
			for (int num2 = componentsInChildren2.Length - 1; num2 >= 0; num2--)
			{
				JALTENORImageButton jalteNorImageButton = componentsInChildren2[num2];
				if (jalteNorImageButton.gameObject.name == "BtnTreasure")
				{
					// Shows the treasure tab button as pressed, because the treasure list is the
					// one built first.
					jalteNorImageButton.currentType = JALTENORImageButton.BTNTYPE.Downed;
					mLabelRemainingRefreshTime.gameObject.SetActive(true);
					mLabelTimeObj.gameObject.SetActive(true);
				}
			}
			mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
			HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
			HRLogicMainUI.GetInstance().SetBottomBtnState(false, true);
			HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
			HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
			HRLogicMainUI.GetInstance().SetTopLineState(true);
			HRLogicMainUI.GetInstance().SetTopTitleState();
			// Builds the two top tab buttons. The first starts pressed and calls InitShopTreasure,
			// and the second starts normal and calls InitShopProps.
			List<PublicClass.LabButtonData> list = new List<PublicClass.LabButtonData>();
			PublicClass.LabButtonData labButtonData = new PublicClass.LabButtonData();
			PublicClass.LabButtonData labButtonData2 = new PublicClass.LabButtonData();
			labButtonData.BtnName = PLocalization.Localize("UIArmyCorpMainScenelanbel11");
			labButtonData.BtnType = JALTENORImageButton.BTNTYPE.Downed;
			labButtonData.ClickCallback = InitShopTreasure;
			labButtonData2.BtnName = PLocalization.Localize("UIArmyCorpMainScenelanbel12");
			labButtonData2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
			labButtonData2.ClickCallback = InitShopProps;
			list.Add(labButtonData);
			list.Add(labButtonData2);
			HRLogicMainUI.GetInstance().SetTopButtonState(list);
			HRLogicMainUI.GetInstance().SetBottomTextState();
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "btn_130_n");
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "btn_131_n");
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState();
			HRLogicMainUI.GetInstance().ShowPublicScene();
			mLabelRemainingRefreshTime.gameObject.SetActive(true);
			mLabelTimeObj.gameObject.SetActive(true);
			// Builds the treasure list, which is the default view. It uses the same steps as
			// InitShopTreasure, but mState keeps its current value.
			mWrop.maxNum = HRLogicArmyCorp.GetInstance().GetListShopTreasure().Count;
			mWrop.first = 0f;
			mWrop.updateItemCallback = UpdateItemDataTreasure;
			mWrop.clickCallback = OnClickPanelButtonTreasure;
			mWrop.Reset();
		}
	}

	/// <summary>
	/// These names must match the callback strings passed to the Send calls and to
	/// ShowScenePromptText. The two names ending in "This" are the confirmation-prompt callbacks
	/// that start the purchases.
	/// </summary>
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpShopInitData");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnResContribution");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendArmyCorpShopBuyProps");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendArmyCorpShopBuyTreasure");
		NotificationCenter.DefaultCenter().AddObserver(this, "SendArmyCorpShopBuyTreasureThis");
		NotificationCenter.DefaultCenter().AddObserver(this, "SendArmyCorpShopBuyPropsThis");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRefreshArmyCorpShop");
	}

	private void ReturnResContribution()
	{
		mLabelContribution.text = HRLogicArmyCorp.GetInstance().GetContribution().ToString();
	}

	private void ReturnArmyCorpShopInitData(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		// Result 0 marks initialization as successful. On any other result, the scene is destroyed
		// if its UI already exists. If the UI does not exist yet, OnInitSceneData destroys it
		// through the flag check.
		if (resultData.Result == 0)
		{
			mInitFlag = true;
		}
		else
		{
			mInitFlag = false;
			if (mUI != null)
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
		}
		// Set on both success and failure, so OnInitSceneData can tell that the reply has arrived.
		SetMsgOverFlag(true);
	}

	/// <summary>
	/// Switches to the props tab. It records state 1, hides the refresh timer labels, and points
	/// the list at the props count and the props callbacks.
	/// </summary>
	private void InitShopProps(GameObject obj)
	{
		mState = 1;
		mLabelRemainingRefreshTime.gameObject.SetActive(false);
		mLabelTimeObj.gameObject.SetActive(false);
		mWrop.maxNum = HRLogicArmyCorp.GetInstance().GetListShopProps().Count;
		mWrop.first = 0f;
		mWrop.updateItemCallback = UpdateItemData;
		mWrop.clickCallback = OnClickPanelButton;
		mWrop.Reset();
	}

	/// <summary>
	/// Switches back to the treasure tab. It records state 0, shows the timer labels, and points
	/// the list at the treasure count and the treasure callbacks.
	/// </summary>
	private void InitShopTreasure(GameObject obj)
	{
		mState = 0;
		mLabelRemainingRefreshTime.gameObject.SetActive(true);
		mLabelTimeObj.gameObject.SetActive(true);
		mWrop.maxNum = HRLogicArmyCorp.GetInstance().GetListShopTreasure().Count;
		mWrop.first = 0f;
		mWrop.updateItemCallback = UpdateItemDataTreasure;
		mWrop.clickCallback = OnClickPanelButtonTreasure;
		mWrop.Reset();
	}

	private void UpdateItemDataTreasure(GameObject item, int index)
	{
		List<string> listShopTreasure = HRLogicArmyCorp.GetInstance().GetListShopTreasure();
		// An index at or past the end of the treasure list leaves the row unchanged.
		if (listShopTreasure.Count <= index)
		{
			return;
		}
		PublicClass.ArmyCorpShopTreasure armyCorpShopTreasureById = HRXmlArmyCorp.GetInstance().GetArmyCorpShopTreasureById(listShopTreasure[index]);
		if (armyCorpShopTreasureById == null)
		{
			return;
		}
		// The row is renamed to the item Key, because the click handlers and purchase replies read
		// the key back from the row's name.
		item.name = armyCorpShopTreasureById.Key;
		UILabel[] componentsInChildren = item.gameObject.transform.GetComponentsInChildren<UILabel>();
		string empty = string.Empty;
		int result = 0;
		int result2 = 0;
		// The name lookup also fills two values by ref, and these are passed to SetPublicIconImage
		// with the icon sprite and the quality sprite.
		empty = HRLogicDuplicate.GetInstance().GetNameByID(armyCorpShopTreasureById.Id, ref result2, ref result);
		for (int num = componentsInChildren.Length - 1; num >= 0; num--)
		{
			UILabel uILabel = componentsInChildren[num];
			if (uILabel.name == "LabelName")
			{
				uILabel.text = empty;
			}
			else if (uILabel.name == "LabelNeddContribution")
			{
				uILabel.text = armyCorpShopTreasureById.LossProv + PLocalization.Localize("UIArmyCorpMainScenelanbel13");
			}
			else if (uILabel.name == "LabelNum")
			{
				uILabel.text = armyCorpShopTreasureById.Num.ToString();
			}
			else if (uILabel.name == "LabelSurplusNum")
			{
				// Puts the remaining purchase count for this key into the {0} placeholder.
				uILabel.text = PLocalization.Localize("UIArmyCorpPanelShopTreasure1").Replace("{0}", HRLogicArmyCorp.GetInstance().GetShopTreasureNum(armyCorpShopTreasureById.Key).ToString());
			}
			else if (uILabel.name == "LabelOpenLevel")
			{
				uILabel.gameObject.SetActive(false);
			}
		}
		UISprite[] componentsInChildren2 = item.gameObject.transform.GetComponentsInChildren<UISprite>();
		UISprite uISprite = null;
		UISprite uISprite2 = null;
		for (int num2 = componentsInChildren2.Length - 1; num2 >= 0; num2--)
		{
			UISprite uISprite3 = componentsInChildren2[num2];
			if (uISprite3.name == "BtnProps")
			{
				uISprite = uISprite3;
			}
			else if (uISprite3.name == "SpriteQuality")
			{
				uISprite2 = uISprite3;
			}
			else if (uISprite3.name == "SpriteFlag")
			{
				// The SpriteFlag's parent is shown on treasure rows. UpdateItemData hides it on
				// props rows.
				uISprite3.transform.parent.gameObject.SetActive(true);
			}
		}
		HRSceneManager.GetInstance().SetPublicIconImage(armyCorpShopTreasureById.Id, uISprite, result, uISprite2, result2, true);
	}

	private void OnClickPanelButtonTreasure(GameObject click)
	{
		mCurrentClickObj = click.gameObject.transform.parent.gameObject;
		// The key is the row name, split on '_'. For example, "12_3" gives an index of 12 and an
		// lvpos of 3 for OpenTips. Both parts are parsed before the button is checked, so every
		// row name must have two integer parts separated by '_'.
		key = click.gameObject.transform.parent.gameObject.name;
		int index = int.Parse(key.Split('_')[0]);
		int lvpos = int.Parse(key.Split('_')[1]);
		if (click.name == "BtnConvert")
		{
			string strContents = PLocalization.Localize("UIArmyCorpShopSubmit");
			PublicClass.ArmyCorpShopTreasure armyCorpShopTreasureById = HRXmlArmyCorp.GetInstance().GetArmyCorpShopTreasureById(key);
			PublicClass.ArmyCorpData selfArmyCorpData = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData();
			int contribution = HRLogicArmyCorp.GetInstance().GetContribution();
			int shopTreasureNum = HRLogicArmyCorp.GetInstance().GetShopTreasureNum(key);
			// The confirmation prompt opens only when contribution covers LossProv and some stock
			// remains. Otherwise one warning is shown, with stock checked before contribution.
			if (contribution >= armyCorpShopTreasureById.LossProv && shopTreasureNum > 0)
			{
				HRSceneManager.GetInstance().ShowScenePromptText(strContents, "SendArmyCorpShopBuyTreasureThis");
			}
			else
			{
				if (shopTreasureNum <= 0)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpSumNoEnough"));
					return;
				}
				if (contribution < armyCorpShopTreasureById.LossProv)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpContributionNoEnough"));
				}
				return;
			}
		}
		// A BtnConvert click has already returned or opened the prompt by this point, so only the
		// props icon opens the tips.
		if (click.name == "BtnProps")
		{
			HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.ArmyCorp, index, lvpos);
		}
	}

	private void SendArmyCorpShopBuyTreasureThis()
	{
		HRLogicArmyCorp.GetInstance().SendArmyCorpShopBuyTreasure(key, "ReturnSendArmyCorpShopBuyTreasure");
	}

	private void ReturnSendArmyCorpShopBuyTreasure(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		// On failure, the reply's Detail text is shown as it is.
		if (resultData.Result != 0)
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(resultData.Detail);
			return;
		}
		HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPanelArmycorpShop1"));
		// After a purchase, only the clicked row's remaining count is rewritten, using the row
		// name as the key.
		if (mCurrentClickObj != null)
		{
			UILabel[] componentsInChildren = mCurrentClickObj.GetComponentsInChildren<UILabel>(true);
			foreach (UILabel uILabel in componentsInChildren)
			{
				if (uILabel != null && uILabel.name == "LabelSurplusNum")
				{
					uILabel.text = PLocalization.Localize("UIArmyCorpPanelShopTreasure1").Replace("{0}", HRLogicArmyCorp.GetInstance().GetShopTreasureNum(mCurrentClickObj.name).ToString());
				}
			}
		}
	}

	private void UpdateItemData(GameObject item, int index)
	{
		// Props rows get their id from the logic by index, not from a list, so no bounds check is
		// made here. A null config entry leaves the row unchanged.
		string idByShopIndex = HRLogicArmyCorp.GetInstance().GetIdByShopIndex(index);
		PublicClass.ArmyCorpShopPropsData armyCorpShopPropsDataById = HRXmlArmyCorp.GetInstance().GetArmyCorpShopPropsDataById(idByShopIndex);
		if (armyCorpShopPropsDataById == null)
		{
			return;
		}
		item.name = armyCorpShopPropsDataById.Key;
		UILabel[] componentsInChildren = item.gameObject.transform.GetComponentsInChildren<UILabel>(true);
		string empty = string.Empty;
		int result = 0;
		int result2 = 0;
		empty = HRLogicDuplicate.GetInstance().GetNameByID(armyCorpShopPropsDataById.Id, ref result2, ref result);
		for (int num = componentsInChildren.Length - 1; num >= 0; num--)
		{
			UILabel uILabel = componentsInChildren[num];
			if (uILabel.name == "LabelName")
			{
				uILabel.text = empty;
			}
			else if (uILabel.name == "LabelNeddContribution")
			{
				uILabel.text = armyCorpShopPropsDataById.LossProv + PLocalization.Localize("UIArmyCorpMainScenelanbel13");
			}
			else if (uILabel.name == "LabelNum")
			{
				uILabel.text = armyCorpShopPropsDataById.Num.ToString();
			}
			else if (uILabel.name == "LabelSurplusNum")
			{
				uILabel.text = string.Format(PLocalization.Localize("UIArmyCorpPanelShopTreasure1"), HRLogicArmyCorp.GetInstance().GetShopPropsNum(armyCorpShopPropsDataById.Key));
			}
			else if (uILabel.name == "LabelOpenLevel")
			{
				// The lock text appears only when the item needs a higher shop level. For example,
				// with OpenLevel 5 and ShopLevel 3, it shows 5 in {0}.
				if (armyCorpShopPropsDataById.OpenLevel > HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().ShopLevel)
				{
					uILabel.gameObject.SetActive(true);
					uILabel.text = PLocalization.Localize("UIPanelArmycorpShop10").Replace("{0}", armyCorpShopPropsDataById.OpenLevel.ToString());
				}
				else
				{
					uILabel.gameObject.SetActive(false);
				}
			}
		}
		UISprite[] componentsInChildren2 = item.gameObject.transform.GetComponentsInChildren<UISprite>();
		UISprite uISprite = null;
		UISprite uISprite2 = null;
		for (int num2 = componentsInChildren2.Length - 1; num2 >= 0; num2--)
		{
			UISprite uISprite3 = componentsInChildren2[num2];
			if (uISprite3.name == "BtnProps")
			{
				uISprite = uISprite3;
			}
			else if (uISprite3.name == "SpriteQuality")
			{
				uISprite2 = uISprite3;
			}
			else if (uISprite3.name == "SpriteFlag")
			{
				uISprite3.transform.parent.gameObject.SetActive(false);
			}
		}
		// Missing sprites are logged only when DebugLogSwitch is on, and the icon call runs either
		// way.
		if (uISprite == null)
		{
			if (DebugLogSwitch)
			{
				Debug.LogError("spriteIcon == null");
			}
		}
		else if (uISprite2 == null && DebugLogSwitch)
		{
			Debug.LogError("spriteQuality == null");
		}
		HRSceneManager.GetInstance().SetPublicIconImage(armyCorpShopPropsDataById.Id, uISprite, result, uISprite2, result2, true);
	}

	private void OnClickPanelButton(GameObject click)
	{
		mCurrentClickObj = click.gameObject.transform.parent.gameObject;
		key = mCurrentClickObj.name;
		int index = int.Parse(key.Split('_')[0]);
		int lvpos = int.Parse(key.Split('_')[1]);
		if (click.name == "BtnConvert")
		{
			string strContents = PLocalization.Localize("UIArmyCorpShopSubmit");
			PublicClass.ArmyCorpData selfArmyCorpData = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData();
			int contribution = HRLogicArmyCorp.GetInstance().GetContribution();
			int shopPropsNum = HRLogicArmyCorp.GetInstance().GetShopPropsNum(key);
			PublicClass.ArmyCorpShopPropsData armyCorpShopPropsDataById = HRXmlArmyCorp.GetInstance().GetArmyCorpShopPropsDataById(key);
			// A props purchase also needs ShopLevel to be at least OpenLevel. On failure a single
			// warning is shown, checking level first, then stock, then contribution.
			if (contribution >= armyCorpShopPropsDataById.LossProv && selfArmyCorpData.ShopLevel >= armyCorpShopPropsDataById.OpenLevel && shopPropsNum > 0)
			{
				HRSceneManager.GetInstance().ShowScenePromptText(strContents, "SendArmyCorpShopBuyPropsThis");
			}
			else
			{
				if (selfArmyCorpData.ShopLevel < armyCorpShopPropsDataById.OpenLevel)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpLvNoEnough"));
					return;
				}
				if (shopPropsNum <= 0)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpSumNoEnough"));
					return;
				}
				if (contribution < armyCorpShopPropsDataById.LossProv)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpContributionNoEnough"));
				}
				return;
			}
		}
		if (click.name == "BtnProps")
		{
			HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.ArmyCorp, index, lvpos);
		}
	}

	private void SendArmyCorpShopBuyPropsThis()
	{
		HRLogicArmyCorp.GetInstance().SendArmyCorpShopBuyProps(key, "ReturnSendArmyCorpShopBuyProps");
	}

	private void ReturnSendArmyCorpShopBuyProps(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		if (resultData.Result != 0)
		{
			// On failure, a fixed localized message is shown rather than the reply's Detail.
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPanelArmycorpShop2"));
			return;
		}
		HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPanelArmycorpShop1"));
		if (mCurrentClickObj != null)
		{
			UILabel[] componentsInChildren = mCurrentClickObj.GetComponentsInChildren<UILabel>(true);
			foreach (UILabel uILabel in componentsInChildren)
			{
				if (uILabel != null && uILabel.name == "LabelSurplusNum")
				{
					uILabel.text = PLocalization.Localize("UIArmyCorpPanelShopTreasure1").Replace("{0}", HRLogicArmyCorp.GetInstance().GetShopPropsNum(mCurrentClickObj.name).ToString());
				}
			}
		}
	}
}
