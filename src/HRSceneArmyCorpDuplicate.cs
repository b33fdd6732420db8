/*
 * Shows the player's army corps duplicates as a recycled scroll list and routes taps on its rows.
 * When message data starts, the scene registers its notifications, then asks HRLogicGiftPack for
 * the duplicate data of the corps with the player's corps Id. The reply only sets the message-over
 * flag. OnInitSceneData then wires colliders to ClickUIButton, sets up the shared main UI frame
 * and calls InitData. InitData fills the header labels and hands the list to a
 * JALTENORWrapContent, which calls InitItemDatas for each row it draws and DealClickUIButton for
 * row clicks. mList is reloaded from HRLogicGiftPack whenever a row is drawn, and click handling
 * indexes into it.
 */
using ZalveFen;
using LitJson;
using PublicClass;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HRSceneArmyCorpDuplicate : GTScene
{
	/// <summary>
	/// Row template: the collider named "Item" found in OnInitSceneData. If several colliders share
	/// that name, the last one found is kept.
	/// </summary>
	protected GameObject mItem;

	protected GameObject mItems;

	protected int mNum;

	protected UIScrollView mUIScrollView;

	protected UILabel mLabelBtnTextGet;

	/// <summary>
	/// Starts true, so the first InitData call resets the wrap with true as its first argument.
	/// InitData clears it afterwards, so later rebuilds pass false.
	/// </summary>
	private bool mRefashbol = true;

	/// <summary>
	/// Replaced by HRLogicGiftPack's duplicate list each time a row is drawn. DealClickUIButton
	/// looks entries up by the row index parsed from the clicked row's name.
	/// </summary>
	protected List<ArmyCorpDuplicateData> mList = new List<ArmyCorpDuplicateData>();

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
	}

	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
		// Base handling runs first, then this scene routes the click by button name.
		this.DealClickUIButton(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		base.SetScenePath("UI/ArmyCorpDuplicate/PanelArmyCorpDuplicate.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		// Observers are registered before the request goes out, so the reply finds this scene
		// already listening.
		this.RegisterMessage();
		// The string is the notification that ReturnInitArmyCorpDuplicate is registered for. The
		// corps Id selects whose duplicates are fetched.
		HRLogicGiftPack.GetInstance().SendInitArmyCorpDuplicate("ReturnInitArmyCorpDuplicate", HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Id);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (this.mUI != null)
		{
			// The true argument includes inactive children, so hidden buttons are wired too.
			// Assigning onClick replaces any earlier handler rather than adding one.
			BoxCollider[] colliders = this.mUI.GetComponentsInChildren<BoxCollider>(true);
			for (int i = 0; i < colliders.Length; i++)
			{
				BoxCollider boxCollider = colliders[i];
				UIEventListener listener = UIEventListener.Get(boxCollider.gameObject);
				listener.onClick = new UIEventListener.VoidDelegate(this.ClickUIButton);
				if (boxCollider.gameObject.name == "Item")
				{
					this.mItem = boxCollider.gameObject;
				}
			}
		}
		// This scroll view is passed to the main UI's scroll bar further down.
		this.mUIScrollView = this.mUI.GetComponentInChildren<UIScrollView>();
		this.mItems = PublicFunction.GetComponentByLocalPath<Transform>(base.gameObject, "PanelArmyCorpDuplicate/PanelList/Items").gameObject;
		// Sets up the shared main UI frame before ShowPublicScene is called: chat and mail hidden,
		// backdrop and top line shown, arrows off, bottom buttons set and a localized title.
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
		HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
		HRLogicMainUI.GetInstance().SetScrollBarState(this.mUIScrollView);
		HRLogicMainUI.GetInstance().SetTopLineState(true);
		HRLogicMainUI.GetInstance().SetBottomBtnState(false, true);
		HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIArmyCorpDuplicate18", null));
		HRLogicMainUI.GetInstance().SetBottomTextState(null);
		HRLogicMainUI.GetInstance().SetTopButtonState(null);
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", null);
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", null);
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
		HRLogicMainUI.GetInstance().ShowPublicScene();
		// InitData needs mItems, which is found above.
		this.InitData();
	}

	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitArmyCorpDuplicate");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnOnClickDalilyTaskGift");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis1");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis2");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis3");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis4");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis5");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis6");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis7");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis8");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis9");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunDestoryThis10");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitArmyCorpDuplicateRefash");
	}

	private void ReturnInitArmyCorpDuplicate(Notification ev)
	{
		// Only marks message data complete. The list itself is read from HRLogicGiftPack later, in
		// InitData and InitItemDatas.
		this.SetMsgOverFlag(true);
	}

	private void ReturnInitArmyCorpDuplicateRefash(Notification ev)
	{
		// After the initial build, a refresh reaches Reset with false as its first argument,
		// because InitData has already cleared mRefashbol.
		this.InitData();
		this.mRefashbol = false;
	}

	private void InitData()
	{
		UILabel labelCurrentCredit = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelArmyCorpDuplicate/PanelBack/AchorTop/LabelCurrentCredit");
		UILabel labelNum = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelArmyCorpDuplicate/PanelBack/AchorTop/LabelNum");
		UILabel labelAll = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelArmyCorpDuplicate/PanelBack/AchorTop/LabelAll");
		UILabel labelArmyCorpDuplicate = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelArmyCorpDuplicate/PanelBack/AchorTop/LabelArmyCorpDuplicate");
		UILabel labelAssistanceNum = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelArmyCorpDuplicate/PanelBack/Achor/LabelAssistanceNum");
		UILabel labelUseNum = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelArmyCorpDuplicate/PanelBack/Achor/LabelUseNum");
		// Numbers are spliced in by replacing the literal "{0}" in each localized template, not by
		// string.Format, so only that placeholder is filled.
		labelAssistanceNum.text = PLocalization.Localize("UIArmyCorpDuplicate43", null).Replace("{0}", HRLogicGiftPack.GetInstance().GetArmyCorpDuplicateNum().ToString());
		labelUseNum.text = PLocalization.Localize("UIArmyCorpDuplicate44", null).Replace("{0}", HRLogicGiftPack.GetInstance().GetHelpNum().ToString());
		labelCurrentCredit.text = PLocalization.Localize("UIArmyCorpDuplicate58", null).Replace("{0}", HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().FBLevel.ToString());
		labelNum.text = HRLogicArmyCorp.GetInstance().GetContribution().ToString();
		// Value comes from the corps XML table for id 4 at the corps' current Level.
		labelArmyCorpDuplicate.text = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(4, HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level).ToString();
		labelAll.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build.ToString();
		List<ArmyCorpDuplicateData> duplicateList = HRLogicGiftPack.GetInstance().GetArmyCorpDuplicateData();
		// Finds the row the list opens at: the first entry whose State is neither 135 nor 136.
		// States [136, 135, 0] stop at index 2. With [136, 136] nothing qualifies, allFinished
		// stays true and firstIndex becomes 2, the count. With [135, 136] the 135 clears
		// allFinished, so firstIndex stays 0. An empty list gives 0.
		int firstIndex = 0;
		bool allFinished = true;
		for (int i = 0; i < duplicateList.Count; i++)
		{
			ArmyCorpDuplicateData duplicateData = duplicateList[i];
			if (duplicateData != null && duplicateData.State != 135 && duplicateData.State != 136)
			{
				firstIndex = i;
				allFinished = false;
				break;
			}
			if (duplicateData.State != 136)
			{
				allFinished = false;
			}
		}
		if (allFinished)
		{
			firstIndex = duplicateList.Count;
		}
		// The wrap content draws rows on demand. It receives the start index computed above, the
		// row count and both callbacks.
		JALTENORWrapContent wrap = this.mItems.GetComponent<JALTENORWrapContent>();
		wrap.first = (float)firstIndex;
		wrap.maxNum = duplicateList.Count;
		wrap.updateItemCallback = new JALTENORWrapContent.Callback(this.InitItemDatas);
		wrap.clickCallback = new UIEventListener.VoidDelegate(this.DealClickUIButton);
		// Only the first argument differs between the initial build and later rebuilds; the second
		// is always true.
		if (this.mRefashbol)
		{
			wrap.Reset(true, true);
		}
		else
		{
			wrap.Reset(false, true);
		}
		this.mRefashbol = false;
	}

	private void InitItemDatas(GameObject item, int index)
	{
		if (item == null)
		{
			return;
		}
		UILabel labelSchedule = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelSchedule");
		UILabel labelAll = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelAll");
		UILabel labelRank = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelRank");
		UILabel labelDuplicate = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelDuplicate");
		UISprite spriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SpriteIcon");
		UISprite spriteIconQuality = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SpriteIcon/SpriteIconQulity");
		UISprite spritePanel = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel");
		UISprite spriteBack = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SpriteBack");
		// Re-fetching here keeps mList in step with the data the visible rows were drawn from.
		this.mList = HRLogicGiftPack.GetInstance().GetArmyCorpDuplicateData();
		// States 135 and 136 share one layout: the panel_list_1 background at 710×124, with the
		// team-number label shown. 136 also shows labelAll, while 135 hides it. Every other state
		// uses the darker label_127_1 panel at 700×110 and shows the schedule text instead.
		if (this.mList[index].State == 135 || this.mList[index].State == 136)
		{
			if (this.mList[index].State == 136)
			{
				labelAll.enabled = true;
				labelSchedule.enabled = false;
			}
			else
			{
				labelAll.enabled = false;
				labelSchedule.enabled = false;
			}
			spriteBack.enabled = false;
			labelAll.text = PLocalization.Localize("UIArmyCorpDuplicate60", null);
			labelRank.enabled = true;
			HRSceneManager.GetInstance().SetUISpriteName(spritePanel, "panel_list_1");
			spritePanel.color = new Color(255f, 255f, 255f, 255f);
			spritePanel.width = 710;
			spritePanel.height = 124;
		}
		else
		{
			spriteBack.enabled = true;
			labelSchedule.enabled = true;
			labelRank.enabled = false;
			HRSceneManager.GetInstance().SetUISpriteName(spritePanel, "label_127_1");
			spritePanel.color = new Color(0.29333332f, 0.28f, 0.27555555f);
			spritePanel.width = 700;
			spritePanel.height = 110;
			labelAll.enabled = false;
		}
		labelRank.text = PLocalization.Localize("UIArmyCorpDuplicate66", null).Replace("{0}", this.mList[index].TeamNum.ToString());
		// The name, schedule text and icon come from the VIP XML table entry for the row's CopyId,
		// not from the server list.
		ArmyCorpDuplicateData copyData = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(this.mList[index].CopyId);
		labelDuplicate.text = copyData.CopyName;
		labelSchedule.text = copyData.CopyOpen1;
		HRSceneManager.GetInstance().SetPublicIconImage(copyData.Iconid, spriteIcon, copyData.Iconid, spriteIconQuality, 4, true);
	}

	private void DealClickUIButton(GameObject clickBtn)
	{
		if (this.DebugLogSwitch)
		{
			Debug.Log("Click=" + clickBtn.name);
		}
		if (clickBtn.name.Equals("BtnClose"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if (clickBtn.name.Equals("BtnSpritePanel"))
		{
			int index = 0;
			// The parent row's name is parsed as the list index. If it does not parse, TryParse
			// leaves index at 0 and the first entry is used.
			int.TryParse(clickBtn.transform.parent.name, out index);
			ArmyCorpDuplicateData copyData = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(this.mList[index].CopyId);
			// States 135 and 136 open HRSceneTroops and fill its id, icon and mSiverNum fields
			// from the XML entry. The copy id is stored on HRLogicGiftPack before Clean is called.
			// States 0, 30, 5 and 35 warn with CopyOpen2; 100 and 105 warn with CopyOpen1. Any
			// state not listed does nothing.
			if (this.mList[index].State == 135 || this.mList[index].State == 136)
			{
				GTScene exScene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTroops), PANELTYPE.PanelBoxNoEffect, false, null, true);
				HRSceneTroops troops = exScene.GetComponent<HRSceneTroops>();
				troops.mDulipID = this.mList[index].CopyId;
				troops.mIconID = copyData.Iconid;
				troops.mIconName = copyData.IconName;
				troops.mSiverNum = copyData.Siver;
				HRLogicGiftPack.GetInstance().SetCopyID(this.mList[index].CopyId);
				HRLogicGiftPack.GetInstance().Clean();
			}
			else if (this.mList[index].State == 0)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate59", null) + copyData.CopyOpen2);
			}
			else if (this.mList[index].State == 100)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate59", null) + copyData.CopyOpen1);
			}
			else if (this.mList[index].State == 30)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate59", null) + copyData.CopyOpen2);
			}
			else if (this.mList[index].State == 5)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate59", null) + copyData.CopyOpen2);
			}
			else if (this.mList[index].State == 35)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate59", null) + copyData.CopyOpen2);
			}
			else if (this.mList[index].State == 105)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate59", null) + copyData.CopyOpen1);
			}
			else if (this.mList[index].State == 130)
			{
				// State 130 uses a separate template, with CopyOpen3 filling {0}.
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate71", null).Replace("{0}", copyData.CopyOpen3.ToString()));
			}
		}
		else if (clickBtn.name.Equals("BtnGroup"))
		{
			int parentId = 0;
			int.TryParse(clickBtn.transform.parent.name, out parentId);
			int tipsType = 0;
			int tipsId = 0;
			// The parent's name is read as "type-id"; for example, "3-17" opens tips of type 3
			// with id 17.
			string[] parts = clickBtn.transform.parent.name.Split(new char[]
			{
				'-'
			});
			int.TryParse(parts[0], out tipsType);
			int.TryParse(parts[1], out tipsId);
			HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Home, tipsType, tipsId);
		}
	}
}
