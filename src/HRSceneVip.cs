/*
 * Runs the VIP panel, which shows the player's VIP level and progress, a scrolling list of
 * recharge offers, a fixed card offer, and the purchase flows behind them. The scene registers its
 * reply names, asks the VIP logic for fresh data, and then builds the list from HRLogicVip's
 * recharge list once the UI exists. A purchase is a chain of asynchronous replies: server order,
 * platform SDK payment, optional server receipt check, and finally a VIP data re-request that
 * redraws the panel. The chain shares mCurrentPayGold, mCurrentPayName, mCurrentPayOrderString,
 * mSDKReturnSuccessFlag and the mCountTime countdown.
 */
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

public class HRSceneVip : GTScene
{
	/// <summary>
	/// Wrapping list that recycles row objects; it calls InitItemData to fill a row and OnClickItem
	/// when a row is clicked.
	/// </summary>
	private JALTENORWrapContent mJALTENORWrapContent;
	/// <summary>
	/// Cached copy of the logic layer's recharge offers; row index, click index and the entries at
	/// index 0 all refer into this list.
	/// </summary>
	private List<PublicClass.Recharge> mListRecharge = new List<PublicClass.Recharge>();
	/// <summary>
	/// Set when a non-receipt platform's SDK reports a payment; ReturnGoldChangeVipRefresh only
	/// shows success and refreshes while it is set.
	/// </summary>
	private bool mSDKReturnSuccessFlag;
	/// <summary>
	/// Gold and name of the offer last clicked, stored before the order request so ReturnVipPayBack
	/// can pass them to the SDK payment call.
	/// </summary>
	private int mCurrentPayGold;
	/// <summary>
	/// SDK payment string kept so ReturnAPPRechargeBack can close that exact payment after the
	/// server answers.
	/// </summary>
	private string mCurrentPayOrderString;
	/// <summary>
	/// -10 means no countdown is pending; ResetCountTime starts it at 5, SecondUpdateData counts it
	/// down once per second tick, and DealRefreshVipAndListData puts it back to -10.
	/// </summary>
	private int mCountTime = -10;
	private string mCurrentPayName = string.Empty;
	protected override void OnStart()
	{
		base.OnStart();
	}
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		base.StopAllCoroutines();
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
		// The per-second tick is what drives the post-payment countdown.
		this.SecondUpdateData();
	}
	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
		this.DealClickUIButton(click);
	}
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		// The prefab path under which the panel's UI is loaded; every local path used below is
		// relative to that prefab's root.
		base.SetScenePath("UI/VIP/PanelVip.prefab");
	}
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		// Observers are registered before the request so the "ReturnInitVip" reply name is already
		// watched when the answer arrives.
		this.RegisterMessage();
		HRLogicVip.GetInstance().SendInitVip("ReturnInitVip");
	}
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		// Everything below needs the loaded prefab, so nothing is configured when mUI is missing.
		if (this.mUI != null)
		{
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
			HRLogicMainUI.GetInstance().SetBottomBtnState(true);
			HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
			UIScrollView componentByLocalPath = PublicFunction.GetComponentByLocalPath<UIScrollView>(this.mUI, "PanelList");
			HRLogicMainUI.GetInstance().SetScrollBarState(componentByLocalPath);
			HRLogicMainUI.GetInstance().SetTopLineState(true);
			HRLogicMainUI.GetInstance().SetTopTitleState(null);
			// Four shared tab buttons; the first three open the shop on sub-pages 1 to 3, and the
			// fourth is drawn in the Downed state because it stands for this panel.
			List<PublicClass.LabButtonData> list = new List<PublicClass.LabButtonData>();
			PublicClass.LabButtonData labButtonData = new PublicClass.LabButtonData();
			labButtonData.BtnName = PLocalization.Localize("UIShopBtnTavern");
			labButtonData.BtnType = JALTENORImageButton.BTNTYPE.Normal;
			labButtonData.ClickCallback = new UIEventListener.VoidDelegate(this.OnClickBtn1);
			list.Add(labButtonData);
			PublicClass.LabButtonData labButtonData2 = new PublicClass.LabButtonData();
			labButtonData2.BtnName = PLocalization.Localize("UIShopBtnTavern1");
			labButtonData2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
			labButtonData2.ClickCallback = new UIEventListener.VoidDelegate(this.OnClickBtn2);
			list.Add(labButtonData2);
			PublicClass.LabButtonData labButtonData3 = new PublicClass.LabButtonData();
			labButtonData3.BtnName = PLocalization.Localize("UIShopBtnPacks");
			labButtonData3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
			labButtonData3.ClickCallback = new UIEventListener.VoidDelegate(this.OnClickBtn3);
			list.Add(labButtonData3);
			PublicClass.LabButtonData labButtonData4 = new PublicClass.LabButtonData();
			labButtonData4.BtnName = PLocalization.Localize("UIShopBtnTavern2");
			labButtonData4.BtnType = JALTENORImageButton.BTNTYPE.Downed;
			labButtonData4.ClickCallback = new UIEventListener.VoidDelegate(this.OnClickBtn4);
			list.Add(labButtonData4);
			HRLogicMainUI.GetInstance().SetBottomTextState(null);
			HRLogicMainUI.GetInstance().SetTopButtonState(list);
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", null);
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", null);
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
			HRLogicMainUI.GetInstance().ShowPublicScene();
			this.InitData();
		}
	}
	/// <summary>
	/// Each name registered here is also the name of a handler method in this class and is the
	/// callback name the send calls in this class pass.
	/// </summary>
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitVip");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnVipPayBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGoldChangeVipRefresh");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRefreshVipAndListData");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnVipRefresh");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRechargeBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGameSDKRechargeCallBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAPPRechargeBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAPPNoFinishOrderGetServerOrderIdBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAPPNoFinishOrderPromptButtonBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBuyCard");
		NotificationCenter.DefaultCenter().AddObserver(this, "SendBuyCardThis");
	}
	private void ReturnInitVip(Notification ev)
	{
		// Marks the initial data request as answered.
		base.SetMsgOverFlag(true);
	}
	/// <summary>
	/// Called only from OnInitSceneData after the panel UI exists; mListRecharge must have at least
	/// one entry because InitVietnamData reads entry 0.
	/// </summary>
	private void InitData()
	{
		this.RefreshVIPData();
		this.mListRecharge = HRLogicVip.GetInstance().GetListRecharge();
		this.mJALTENORWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(this.mUI, "PanelList/Items");
		// The wrapper shows one row per offer and starts at the top; Reset then calls InitItemData
		// for the visible rows.
		this.mJALTENORWrapContent.maxNum = this.mListRecharge.Count;
		this.mJALTENORWrapContent.first = 0f;
		this.mJALTENORWrapContent.updateItemCallback = new JALTENORWrapContent.Callback(this.InitItemData);
		this.mJALTENORWrapContent.clickCallback = new UIEventListener.VoidDelegate(this.OnClickItem);
		this.mJALTENORWrapContent.Reset(true, true);
		// Fills the second list layout for every platform, even when that layout ends up parked
		// off-screen.
		this.InitVietnamData();
		UIScrollView componentByLocalPath = PublicFunction.GetComponentByLocalPath<UIScrollView>(this.mUI, "PanelList");
		UIScrollView componentByLocalPath2 = PublicFunction.GetComponentByLocalPath<UIScrollView>(this.mUI, "PanelList1");
		// Only one of the two scroll views stays visible: the three MCC platform types use
		// PanelList1 and hide PanelList, every other platform does the opposite; both sit at y =
		// -96 and the hidden one is pushed to x = 1000.
		if (GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.Android_MCC || GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_JBMCC || GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_ITUNESMCC)
		{
			componentByLocalPath2.transform.localPosition = new Vector3(0f, -96f, 0f);
			componentByLocalPath.transform.localPosition = new Vector3(1000f, -96f, 0f);
			// PanelList1 has no scroll bar bound to it, so the shared scroll bar is cleared.
			HRLogicMainUI.GetInstance().SetScrollBarState(null);
		}
		else
		{
			componentByLocalPath.transform.localPosition = new Vector3(0f, -96f, 0f);
			componentByLocalPath2.transform.localPosition = new Vector3(1000f, -96f, 0f);
		}
	}
	/// <summary>
	/// Builds the alternative layout: entry 0 of mListRecharge goes into the single Item card, and
	/// a numbered text summary of entries 1 onward goes into Item2, stacked directly under it.
	/// </summary>
	private void InitVietnamData()
	{
		UISprite componentByLocalPath = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelList1/Item/SpriteIcon");
		UISprite componentByLocalPath2 = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelList1/Item/SpriteIcon/SpriteQulity");
		UILabel componentByLocalPath3 = PublicFunction.GetComponentByLocalPath<UILabel>(this.mUI, "PanelList1/Item/LabelText");
		UILabel componentByLocalPath4 = PublicFunction.GetComponentByLocalPath<UILabel>(this.mUI, "PanelList1/Item/LabelName");
		UILabel componentByLocalPath5 = PublicFunction.GetComponentByLocalPath<UILabel>(this.mUI, "PanelList1/Item/SpriteLabel/LabelRmb");
		UILabel componentByLocalPath6 = PublicFunction.GetComponentByLocalPath<UILabel>(this.mUI, "PanelList1/Item2/Label");
		UISprite componentByLocalPath7 = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelList1/Item");
		UISprite componentByLocalPath8 = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelList1/Item2");
		float height = PublicFunction.GetComponentByLocalPath<UIPanel>(this.mUI, "PanelList1").height;
		// Adding half the panel height moves Item to the top edge of the panel; Item2 is then
		// placed one Item height lower so the two stack without a gap.
		componentByLocalPath7.transform.localPosition += new Vector3(0f, height / 2f, 0f);
		componentByLocalPath8.transform.localPosition = componentByLocalPath7.transform.localPosition - new Vector3(0f, (float)componentByLocalPath7.height, 0f);
		PublicClass.Recharge recharge = this.mListRecharge[0];
		HRSceneManager.GetInstance().SetPublicIconImage(recharge.IconId, componentByLocalPath, recharge.IconId, componentByLocalPath2, 4, true);
		componentByLocalPath4.text = recharge.Name;
		componentByLocalPath3.text = recharge.Description;
		// The card price is a fixed 300, the same gold threshold that DealClickUIButton checks
		// before offering the card purchase.
		componentByLocalPath5.text = 300.ToString();
		string text = string.Empty;
		// Numbering starts at 1 because entry 0 is already shown on the card; each line reads
		// "index." plus a localized sentence.
		for (int i = 1; i < this.mListRecharge.Count; i++)
		{
			// State 1 entries format the sentence with Gold for both placeholders; the others take
			// their second value from the description.
			if (this.mListRecharge[i].State == 1)
			{
				string text2 = text;
				text = string.Concat(new object[]
				{
					text2,
					i,
					".",
					string.Format(PLocalization.Localize("UIVIPRecharge1"), this.mListRecharge[i].Gold, this.mListRecharge[i].Gold),
					"\n"
				});
			}
			else
			{
				string description = this.mListRecharge[i].Description;
				// The description is expected to contain a ']'; array[1] is the text between the
				// first ']' and the next one (or the end).
				string[] array = description.Split(new char[]
				{
					']'
				});
				string text3 = array[1];
				string text4 = string.Empty;
				char[] array2 = text3.ToCharArray();
				// Keeps only characters with codes 48 through 58, which covers the ASCII digits;
				// for example, "[x]Get 30 days" yields "Get 30 days" and then "30".
				for (int j = 0; j < array2.Length; j++)
				{
					char c = array2[j];
					if ((int)c >= 48 && (int)c <= 58)
					{
						text4 += c;
					}
				}
				string text2 = text;
				text = string.Concat(new object[]
				{
					text2,
					i,
					".",
					string.Format(PLocalization.Localize("UIVIPRecharge2"), this.mListRecharge[i].Gold, text4),
					"\n"
				});
			}
		}
		componentByLocalPath6.text = text;
		// Item2 is sized to its text plus 50 units of padding so the background fits the whole
		// summary.
		componentByLocalPath8.height = componentByLocalPath6.height + 50;
	}
	/// <summary>
	/// Fills the VIP header; the target experience comes from the VIP table entry whose LevelsNum
	/// is the next level.
	/// </summary>
	private void RefreshVIPData()
	{
		UILabel componentByLocalPath = PublicFunction.GetComponentByLocalPath<UILabel>(this.mUI, "PanelBack/Item0/LabelText");
		UILabel componentByLocalPath2 = PublicFunction.GetComponentByLocalPath<UILabel>(this.mUI, "PanelBack/Item0/LabelVIPExp");
		UILabel componentByLocalPath3 = PublicFunction.GetComponentByLocalPath<UILabel>(this.mUI, "PanelBack/Item0/LabelVIPLevel");
		UISprite componentByLocalPath4 = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelBack/Item0/SpriteAmount");
		int vipLevel = HRLogicVip.GetInstance().GetVIPLevel();
		int vipExp = HRLogicVip.GetInstance().GetVIPExp();
		int num = 0;
		List<PublicClass.VipDic> vipDic = HRXmlVip.GetInstance().GetVipDic();
		for (int i = 0; i < vipDic.Count; i++)
		{
			// Example: level 3 with 500 experience and a level-4 entry of 800 shows "300 to reach
			// 4", a 500/800 bar (0.625) and "500/800".
			if (vipLevel + 1 == vipDic[i].LevelsNum)
			{
				num = vipDic[i].LevelsExp;
				break;
			}
		}
		// A target of 0 means no next-level entry was found, which this code treats as the top
		// level and shows a different localized text.
		if (num == 0)
		{
			componentByLocalPath.text = PLocalization.Localize("UIRechargeLable27");
		}
		else
		{
			componentByLocalPath.text = string.Format(PLocalization.Localize("UIRechargeLable22"), (num - vipExp).ToString(), (vipLevel + 1).ToString());
		}
		if (num == 0)
		{
			// At the top level the bar is drawn full, since the target is set to the current
			// experience.
			num = vipExp;
		}
		componentByLocalPath4.fillAmount = (float)vipExp / (float)num;
		componentByLocalPath2.text = string.Format("{0}/{1}", vipExp.ToString(), num.ToString());
		componentByLocalPath3.text = string.Format(PLocalization.Localize("UIRechargeLable3"), vipLevel.ToString());
	}
	/// <summary>
	/// Re-reads the offer list and asks the wrapper to redraw its rows; the row count set in
	/// InitData is not changed here.
	/// </summary>
	private void RefreshListData()
	{
		this.mListRecharge = HRLogicVip.GetInstance().GetListRecharge();
		if (this.mJALTENORWrapContent != null)
		{
			this.mJALTENORWrapContent.RefreshList();
		}
	}
	private void InitItemData(GameObject item, int index)
	{
		// The wrapper may ask for indexes outside the list, and those rows are left untouched.
		if (item != null && index >= 0 && index < this.mListRecharge.Count)
		{
			UISprite componentByLocalPath = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteIcon");
			UISprite componentByLocalPath2 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteIcon/SpriteQulity");
			UISprite componentByLocalPath3 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteLabel");
			UISprite componentByLocalPath4 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteBlack");
			UILabel componentByLocalPath5 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelName");
			UILabel componentByLocalPath6 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelText");
			UILabel componentByLocalPath7 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelCanBuy");
			UILabel componentByLocalPath8 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelRmb");
			BoxCollider component = item.GetComponent<BoxCollider>();
			PublicClass.Recharge recharge = this.mListRecharge[index];
			HRSceneManager.GetInstance().SetPublicIconImage(recharge.IconId, componentByLocalPath, recharge.IconId, componentByLocalPath2, 4, true);
			componentByLocalPath5.text = recharge.Name;
			componentByLocalPath6.text = recharge.Description;
			componentByLocalPath8.text = recharge.Money;
			// State decides the overlays: 1 shows the SpriteLabel badge, 3 shows the LabelCanBuy
			// text, and every other state hides all of them; SpriteBlack is hidden in all cases.
			if (recharge.State == 1)
			{
				componentByLocalPath3.gameObject.SetActive(true);
				componentByLocalPath7.gameObject.SetActive(false);
				componentByLocalPath4.gameObject.SetActive(false);
				// The collider is enabled in every branch, so all rows stay clickable and
				// OnClickItem decides what a click does.
				component.enabled = true;
			}
			else if (recharge.State == 2)
			{
				componentByLocalPath3.gameObject.SetActive(false);
				componentByLocalPath7.gameObject.SetActive(false);
				componentByLocalPath4.gameObject.SetActive(false);
				component.enabled = true;
			}
			else if (recharge.State == 3)
			{
				componentByLocalPath3.gameObject.SetActive(false);
				componentByLocalPath7.gameObject.SetActive(true);
				componentByLocalPath4.gameObject.SetActive(false);
				component.enabled = true;
			}
			else
			{
				componentByLocalPath3.gameObject.SetActive(false);
				componentByLocalPath7.gameObject.SetActive(false);
				componentByLocalPath4.gameObject.SetActive(false);
				component.enabled = true;
			}
		}
	}
	/// <summary>
	/// Starts a purchase of the clicked offer, or explains why it cannot be bought.
	/// </summary>
	private void OnClickItem(GameObject click)
	{
		if (!HRLogicLogin.GetInstance().GetCurrentAccountAllowPaymentFlag())
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPropsLabelTextErrorMain"));
		}
		else
		{
			// On the IOS_APP platform, stored payment strings that were not yet confirmed block a
			// new purchase; the prompt's reply goes to ReturnAPPNoFinishOrderPromptButtonBack.
			if (GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_APP)
			{
				List<string> listPayCallBackString = GTSdkInformation.GetInstance().GetListPayCallBackString();
				if (listPayCallBackString.Count > 0)
				{
					HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UIRechargeHaveNoFinishOrderPrompt"), "ReturnAPPNoFinishOrderPromptButtonBack");
					return;
				}
			}
			int num = -1;
			// The row's GameObject name is read as its index into mListRecharge; only in-range
			// values proceed.
			int.TryParse(click.name, out num);
			if (num >= 0 && num < this.mListRecharge.Count)
			{
				PublicClass.Recharge recharge = this.mListRecharge[num];
				// A negative State is shown as a positive count in the month-card message, for
				// example State -12 shows 12.
				if (recharge.State < 0)
				{
					int num2 = -1 * recharge.State;
					string text = string.Format(PLocalization.Localize("UIPublicWarmingHaveBuyMonthCard"), num2.ToString());
					HRSceneManager.GetInstance().AddDisplayWarmingText(text);
				}
				else if (recharge.State == 4)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPublicWarmingHaveBuyMonthCard2"));
				}
				else
				{
					// Gold and name are stored here because the SDK payment happens later, in
					// ReturnVipPayBack.
					this.mCurrentPayGold = recharge.Gold;
					this.mCurrentPayName = recharge.Name;
					HRSceneManager.GetInstance().ShowWaitingScene(true);
					HRLogicVip.GetInstance().SendVipFastPay("ReturnVipPayBack", this.mCurrentPayGold, recharge.Type, HRLogicLogin.GetInstance().GetCurrentGameTestMode());
				}
			}
		}
	}
	/// <summary>
	/// Tab handlers 1 to 3 select the shop sub-page before opening the shop scene.
	/// </summary>
	private void OnClickBtn1(GameObject go)
	{
		HRLogicShop.GetInstance().SetShopShowScenc(1);
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneShop), PANELTYPE.PanelBoxNoEffect, true, null, true);
	}
	private void OnClickBtn2(GameObject go)
	{
		HRLogicShop.GetInstance().SetShopShowScenc(2);
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneShop), PANELTYPE.PanelBoxNoEffect, true, null, true);
	}
	private void OnClickBtn3(GameObject go)
	{
		HRLogicShop.GetInstance().SetShopShowScenc(3);
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneShop), PANELTYPE.PanelBoxNoEffect, true, null, true);
	}
	/// <summary>
	/// The fourth tab is this panel itself, so its click does nothing.
	/// </summary>
	private void OnClickBtn4(GameObject go)
	{
	}
	private void DealClickUIButton(GameObject click)
	{
		if (click.name.Equals("BtnPrivilege"))
		{
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneRecharge), PANELTYPE.PanelBox);
		}
		else if (click.name.Equals("BtnBuyCard"))
		{
			// The card button works on entry 0 of the offer list, the same entry shown on the Item
			// card.
			PublicClass.Recharge recharge = this.mListRecharge[0];
			if (recharge.State < 0)
			{
				int num = -1 * recharge.State;
				string text = string.Format(PLocalization.Localize("UIPublicWarmingHaveBuyMonthCard"), num.ToString());
				HRSceneManager.GetInstance().AddDisplayWarmingText(text);
			}
			else
			{
				LogManager.Log(this, "VIP ==" + HRLogicVip.GetInstance().GetVIPLevel() + "....gold ==" + HRLogicRole.GetInstance().GetMainRoleData().Gold, new object[0]);
				// The purchase needs VIP level 2 or more and at least 300 gold; only then is a
				// confirmation prompt shown, whose reply name "SendBuyCardThis" leads to
				// SendBuyCardThis.
				if (HRLogicVip.GetInstance().GetVIPLevel() < 2)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIShopVipError1"));
				}
				else if (HRLogicRole.GetInstance().GetMainRoleData().Gold < 300)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIShopVipError2"));
				}
				else
				{
					string text2 = PLocalization.Localize("UIArmyCorpShopSubmit");
					HRSceneManager.GetInstance().ShowScenePromptText(text2, "SendBuyCardThis", string.Empty, string.Empty);
				}
			}
		}
		else if (click.name.Equals("BtnRecharge"))
		{
			// A fast-pay request with 0 gold and an empty type; its reply goes through
			// ReturnVipPayBack like an offer purchase.
			HRLogicVip.GetInstance().SendVipFastPay("ReturnVipPayBack", 0, string.Empty, HRLogicLogin.GetInstance().GetCurrentGameTestMode());
		}
	}
	/// <summary>
	/// Sends the card purchase after confirmation, showing the waiting overlay until the reply.
	/// </summary>
	private void SendBuyCardThis()
	{
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicVip.GetInstance().SendBuyCard("ReturnBuyCard");
	}
	private void ReturnBuyCard(Notification ev)
	{
		// On success the VIP data is requested again through "ReturnVipRefresh", which leads on to
		// redrawing the panel; the waiting overlay is hidden either way.
		ResultData resultData = (ResultData)ev.data;
		if (resultData.Result == 0)
		{
			HRLogicVip.GetInstance().SendInitVip("ReturnVipRefresh");
		}
		HRSceneManager.GetInstance().ShowWaitingScene(false);
	}
	/// <summary>
	/// Starts the countdown only when none is pending, so repeated SDK callbacks do not restart it.
	/// </summary>
	private void ResetCountTime()
	{
		if (this.mCountTime == -10)
		{
			this.mCountTime = 5;
		}
	}
	/// <summary>
	/// From 5, five ticks bring the value to 0 and the sixth tick triggers the refresh, which sets
	/// the value back to -10 and stops the countdown.
	/// </summary>
	private void SecondUpdateData()
	{
		if (this.mCountTime > 0)
		{
			this.mCountTime--;
		}
		else if (this.mCountTime == 0)
		{
			this.DealRefreshVipAndListData();
		}
	}
	/// <summary>
	/// A gold-change notice after a flagged SDK payment refreshes at once; because the refresh
	/// clears the flag and the countdown, the timed refresh does not run as well.
	/// </summary>
	private void ReturnGoldChangeVipRefresh(Notification ev)
	{
		if (this.mSDKReturnSuccessFlag)
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRechargeResultSuccess"));
			this.DealRefreshVipAndListData();
		}
	}
	/// <summary>
	/// Common end of every purchase path: clears the pending state and re-requests VIP data, whose
	/// reply redraws the header and list.
	/// </summary>
	private void DealRefreshVipAndListData()
	{
		this.mSDKReturnSuccessFlag = false;
		this.mCountTime = -10;
		HRLogicVip.GetInstance().SendInitVip("ReturnRefreshVipAndListData");
	}
	private void ReturnRefreshVipAndListData(Notification ev)
	{
		// Redraws both the header and the offer rows, then hides the waiting overlay the purchase
		// flows left on.
		this.RefreshVIPData();
		this.RefreshListData();
		HRSceneManager.GetInstance().ShowWaitingScene(false);
	}
	private void ReturnRechargeBack(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		// On success the waiting overlay stays up; the refresh chain ending in
		// ReturnRefreshVipAndListData hides it.
		if (resultData.Result == 0)
		{
			HRLogicVip.GetInstance().SendInitVip("ReturnVipRefresh");
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
		}
	}
	private void ReturnVipRefresh(Notification ev)
	{
		this.DealRefreshVipAndListData();
	}
	private void ReturnVipPayBack(Notification ev)
	{
		// A result of 0 means the server created an order; its id is read from HRLogicVip and
		// handed with the stored gold and name to the SDK.
		ResultData resultData = (ResultData)ev.data;
		if (resultData.Result == 0)
		{
			LogManager.Log(this, string.Format("PayServerUrl={0}", HRLogicLogin.GetInstance().GetPublicPayServerUrl()), new object[0]);
			Debug.Log("ReturnVipPayBack-1");
			Debug.Log("ReturnVipPayBack-3");
			string currentOrderId = HRLogicVip.GetInstance().GetCurrentOrderId();
			// The test-mode flag is passed to the SDK as the string "1" or "0".
			string text = "0";
			if (HRLogicLogin.GetInstance().GetCurrentGameTestMode())
			{
				text = "1";
			}
			Debug.Log("ReturnVipPayBack-4");
			// The SDK result is reported back under this name, which reaches
			// ReturnGameSDKRechargeCallBack.
			GTSdkInformation.GetInstance().SetCallBackPayFunctionName("ReturnGameSDKRechargeCallBack");
			Debug.Log("ReturnVipPayBack-5");
			GTSdkInformation.GetInstance().Payment(this.mCurrentPayGold, currentOrderId, HRLogicLogin.GetInstance().GetPublicPayServerUrl(), text, this.mCurrentPayName);
			Debug.Log("ReturnVipPayBack-6");
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
		}
	}
	private void ReturnGameSDKRechargeCallBack(Notification ev)
	{
		// The SDK answer is a string: empty or null means failure, "Close" means the payment view
		// was closed, and anything else is treated as a payment result.
		string text = (string)ev.data;
		Debug.Log("data===========" + text);
		if (!string.IsNullOrEmpty(text))
		{
			Debug.Log("555555555555555555data==" + text);
			if (text.Equals("Close"))
			{
				Debug.Log("66666666666666");
				HRSceneManager.GetInstance().ShowWaitingScene(false);
			}
			else
			{
				Debug.Log("77777777777777777");
				// On these four platforms the SDK string is sent to the server with the order id
				// for checking, and the reply goes to ReturnAPPRechargeBack.
				if (GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_APP || GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.Android_MCC || GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_ITUNESMCC || GTSdkInformation.GetInstance().GetPlatformType() == PublicClass.PLATFORMTYPE.IOS_JBMCC)
				{
					this.mCurrentPayOrderString = text;
					Debug.Log("888888888888888 mCurrentPayOrderString===" + this.mCurrentPayOrderString);
					HRLogicVip.GetInstance().SendPaymentLogin(HRLogicVip.GetInstance().GetCurrentOrderId(), text, "ReturnAPPRechargeBack", true);
					Debug.Log(string.Format("999999999999999CurrentID={0}//data={1}", HRLogicVip.GetInstance().GetCurrentOrderId(), text));
				}
				else
				{
					Debug.Log("10101010101010");
					// Other platforms are not checked here; the flag and the 5-tick countdown make
					// sure the panel refreshes even if no gold-change notice arrives.
					this.mSDKReturnSuccessFlag = true;
					this.ResetCountTime();
					Debug.Log("111111111111111111111112222");
				}
			}
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRechargeResultFail"));
		}
	}
	private void ReturnAPPNoFinishOrderPromptButtonBack(Notification ev)
	{
		// Button 1 of the pending-order prompt asks the server for a fresh order id with 0 gold
		// and type "0" before the pending payment is resent.
		int num = (int)ev.data;
		if (num == 1)
		{
			HRSceneManager.GetInstance().ShowWaitingScene(true);
			HRLogicVip.GetInstance().SendVipFastPay("ReturnAPPNoFinishOrderGetServerOrderIdBack", 0, 0.ToString(), HRLogicLogin.GetInstance().GetCurrentGameTestMode());
		}
	}
	private void ReturnAPPNoFinishOrderGetServerOrderIdBack(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		if (resultData.Result == 0)
		{
			string currentOrderId = HRLogicVip.GetInstance().GetCurrentOrderId();
			List<string> listPayCallBackString = GTSdkInformation.GetInstance().GetListPayCallBackString();
			if (listPayCallBackString.Count > 0)
			{
				// Only the first stored payment string is submitted per prompt, and it is kept so
				// ReturnAPPRechargeBack can close it.
				this.mCurrentPayOrderString = listPayCallBackString[0];
				LogManager.Log(this, string.Format("PayServerUrl={0}", HRLogicLogin.GetInstance().GetPublicPayServerUrl()), new object[0]);
				HRLogicVip.GetInstance().SendPaymentLogin(currentOrderId, this.mCurrentPayOrderString, "ReturnAPPRechargeBack", true);
			}
			else
			{
				HRSceneManager.GetInstance().ShowWaitingScene(false);
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRechargeResultFail"));
			}
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
		}
	}
	private void ReturnAPPRechargeBack(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		// Result 0 closes the SDK payment, reports success and refreshes; result 1 also closes it
		// but shows the server's detail text; any other result shows the detail and leaves the
		// payment open.
		if (resultData.Result == 0)
		{
			GTSdkInformation.GetInstance().ClosePayment(0, this.mCurrentPayOrderString);
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRechargeResultSuccess"));
			this.DealRefreshVipAndListData();
		}
		else if (resultData.Result == 1)
		{
			GTSdkInformation.GetInstance().ClosePayment(0, this.mCurrentPayOrderString);
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			HRSceneManager.GetInstance().AddDisplayWarmingText(resultData.Detail);
		}
		else
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false);
			HRSceneManager.GetInstance().AddDisplayWarmingText(resultData.Detail);
		}
	}
}
