/*
 * Drives the day-by-day gift claim panel. OnInitMsgData registers for the server replies and
 * requests the gift state, and the reply to that request sets the message-done flag.
 * OnInitSceneData wires every collider to the click handler, sets up the shared main UI frame and
 * calls InitData. InitData sorts the gift list by day, starts at the first unclaimed entry and
 * lets InitItemOpenDatas draw each row from its claim state. Clicking a row sends a claim for that
 * day, and a successful reply shows the day's rewards and redraws the list; clicking a row's icon
 * opens HRSceneGetOpenGift with a preview of that day's rewards.
 */
using ZalveFen;
using PublicClass;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HRSceneOpenGift : GTScene
{
	protected GameObject mItem;
	protected GameObject mItems;
	protected UIScrollView mUIScrollView;
	protected int mNum;
	/// <summary>
	/// Set to true after a successful claim. InitData then resets the wrap content with false
	/// instead of true as its first argument.
	/// </summary>
	protected bool mPanelBol;
	public HRSceneOpenGift()
	{
	}
	//GTScene Method
	protected override void OnStart()
	{
		base.OnStart();
		if (this.DebugLogSwitch)
		{
		}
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
		this.DealClickUIButtonOpenGift(click);
	}
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		base.SetScenePath("UI/GiftPack/PanelRegistration.prefab");
	}
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		this.RegisterMessage();
		// The reply name passed here is one of the names registered just above, so
		// ReturnInitOpenGift receives the answer.
		HRLogicGiftPack.GetInstance().SendInitServerOpen("ReturnInitOpenGift");
	}

	protected override void OnInitSceneData()//初始化数据
	{
		base.OnInitSceneData();
		if (this.mUI != null)
		{
			BoxCollider[] componentsInChildren = this.mUI.GetComponentsInChildren<BoxCollider>(true);//查找所有 BoxCollider 组件
			foreach (BoxCollider boxCollider in componentsInChildren)
			{
				UIEventListener uIEventListener = UIEventListener.Get(boxCollider.gameObject);//获得碰撞区物体
				uIEventListener.onClick = new UIEventListener.VoidDelegate(this.ClickUIButton);
				if (boxCollider.gameObject.name == "Item")
				{
					this.mItem = boxCollider.gameObject;
				}
			}
			this.mItems = PublicFunction.GetComponentByLocalPath<Transform>(base.gameObject, "PanelRegistration/PanelList/Items").gameObject;
			this.mUIScrollView = this.mUI.GetComponentInChildren<UIScrollView>();
			// Sets up the shared main UI around this panel: chat and mail are hidden, the bottom
			// bar and black backdrop are on, the scroll bar is bound to this panel's scroll view,
			// and the localized open-gift title is shown at the top.
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
			HRLogicMainUI.GetInstance().SetBottomBtnState(true);
			HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
			HRLogicMainUI.GetInstance().SetScrollBarState(this.mUIScrollView);
			HRLogicMainUI.GetInstance().SetTopLineState(true);
			HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIGiftPackLabelOpenGift"));
			HRLogicMainUI.GetInstance().SetBottomTextState(null);
			HRLogicMainUI.GetInstance().SetTopButtonState(null);
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", null);
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", null);
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
			HRLogicMainUI.GetInstance().ShowPublicScene();
		}
		this.InitData();
	}
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitOpenGift");

		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnOnClickOpenGift");

		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGetOpenGift");
	}
	private void ReturnInitOpenGift(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		// The message-done flag is set only here, after the server answer arrives; the waiting
		// screen is hidden first.
		this.SetMsgOverFlag(true);
	}
	private void ReturnGetOpenGift(Notification ev)//领取奖励返回
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData resulDatade = (ResultData)ev.data;
		// Any nonzero result returns with the waiting screen hidden, no rewards shown and the list
		// left as it was.
		if (resulDatade.Result != 0 ) //判断是否能领取
		{
			return;
		}
		// The rewards shown come from the gift definition for the current day, not from the day
		// carried by the clicked row.
		int giftdata = HRLogicGiftPack.GetInstance().GetCurrentDay();
		GiftRankData list2 = HRXmlGiftPack.GetInstance().GetGiftPackDataforDays(giftdata);

		List<PublicRewardData> mlist = new List<PublicRewardData>();
		mlist.Clear();
		if(list2==null)
		{
			Debug.LogError("mListGoodss=NULL");
			return;
		}
		// Each goods id is looked up by its type. Types other than the four handled keep Name,
		// Level and ImageId at their defaults, while Id and Num are always copied.
		for (int i = 0; i < list2.GiftList.Count; i++)
		{
			PublicClass.PublicRewardData mData = new PublicClass.PublicRewardData();
			PublicClass.TIPSTYPE TipsType = HRLogicTips.GetInstance().GetTipsTypeforID(list2.GiftList[i].GoodsId);
			
			if (TipsType == PublicClass.TIPSTYPE.Equipment)
			{
				PublicClass.EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(list2.GiftList[i].GoodsId);
				mData.Level = data.Quality;
				mData.ImageId = data.IconID;
				mData.Name = data.EquipName;
			}
			else if (TipsType == PublicClass.TIPSTYPE.Generals)
			{
				PublicClass.MilitaryGeneralData data = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(list2.GiftList[i].GoodsId);
				mData.Name = data.Name;
				mData.Level = data.Quality;
				mData.ImageId = data.IconImageID;
			}
			else if (TipsType == PublicClass.TIPSTYPE.Props)
			{
				PublicClass.PropsData data = HRXmlProps.GetInstance().GetPropsDataForID(list2.GiftList[i].GoodsId);
				mData.Level = data.Quality;
				mData.ImageId = HRLogicTips.GetInstance().GetPropsImageIDForID(data.ItemID, MakeAssetType.PropIcon);
				mData.Name = data.Name;
			}
			else if (TipsType == PublicClass.TIPSTYPE.Treasure)
			{
				PublicClass.EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(list2.GiftList[i].GoodsId);
				mData.Name = data.EquipName;
				mData.Level = data.Quality;
				mData.ImageId = data.IconID;
			}
			mData.Id = list2.GiftList[i].GoodsId;
			mData.Num = list2.GiftList[i].GoodsNum;
			mlist.Add(mData);
		}
		
		// After the reward list is shown, mPanelBol is raised and the list is rebuilt to show the
		// new claim state.
		HRSceneManager.GetInstance().ShowSceneGetRewardList(mlist, string.Empty); //布局界面
		this.mPanelBol = true;
		this.InitData();
	}
	private void ReturnOnClickOpenGift(Notification ev)
	{
	}
	private void InitData()
	{
		List<PublicClass.GiftRankData> mlistinfo = HRLogicGiftPack.GetInstance().GetGiftOpenDataList();
		
		// Sorted by Days ascending so that row order follows day order.
		mlistinfo.Sort((GiftRankData a, GiftRankData b) => a.Days.CompareTo(b.Days));
		int firstNum = 0;
		// Finds the first non-null entry that is not yet Picked. For example, states Picked,
		// Picked, OnlyPickup give firstNum 2. If every entry is Picked or null, firstNum stays 0.
		for (int i = 0; i < mlistinfo.Count; i++)
		{
			PublicClass.GiftRankData data = mlistinfo[i];
			if (data == null)
			{
				continue;
			}
			if (GiftRankData.GetGifts.Picked != (PublicClass.GiftRankData.GetGifts)data.GetGift)
			{
				firstNum = i;
				break;	
			}
		}
		// With no gifts left, the main view goes back to the home scene and a
		// ReturnRefreshHomeScene notification is posted. The wrap content below is still set up,
		// with zero rows.
		if (HRLogicGiftPack.GetInstance().GetGiftOpenDataList().Count == 0)
		{
			HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnHome);
			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, null, true);
			NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
		}

		JALTENORWrapContent component = this.mItems.GetComponent<JALTENORWrapContent>();
		component.maxNum = HRLogicGiftPack.GetInstance().GetGiftOpenDataList().Count;
		// first is the row to start from, so the list opens at the first unclaimed day.
		component.first = firstNum;
		component.updateItemCallback = new JALTENORWrapContent.Callback(this.InitItemOpenDatas);
		component.clickCallback = new UIEventListener.VoidDelegate(DealClickUIButtonOpenGift);
		if (this.mPanelBol)
		{
			component.Reset(false, true);
		}
		else
		{
			component.Reset(true, true);
		}
	}
	private void InitItemOpenDatas(GameObject item, int index)//listUI显示
	{
		if (item == null)
		{
			return;
		}
		List<PublicClass.GiftRankData> mlistinfo = HRLogicGiftPack.GetInstance().GetGiftOpenDataList();
		GameObject btnSystemSprite = PublicFunction.GetComponentByLocalPath<Transform>(item.gameObject, "BtnSpritePanel").gameObject;
		UILabel Menutxt = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelName");
		UILabel Action = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelText");
		GameObject Actionright = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelRmb").gameObject;
		UILabel KeepFree = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelText1");
		UISprite ReceiveFree = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SepritGet");
		UISprite Rewardicon = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SpriteIcon");
		UISprite Rewardqulity = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SpriteIcon/SpriteIconQulity");
		UISprite bgfff = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel");
		// Rows are reused across indexes, so every part a state branch may hide is turned back on
		// before the state is applied. The claim stamp is then hidden until a branch needs it.
		Menutxt.enabled = true;
		Action.enabled = true;
		Actionright.SetActive(true);
		KeepFree.enabled = true;
		ReceiveFree.enabled = true;
		Rewardqulity.enabled = true;
		Rewardicon.enabled = true;
		HRSceneManager.GetInstance().SetUISpriteName(bgfff, "panel_list_1");
		// Every row shows the same fixed icon and quality frame, whatever its day.
		HRSceneManager.GetInstance().SetPublicIconImage(0, Rewardicon, 203022, Rewardqulity, 4, true);
		ReceiveFree.enabled = false;
		
		// Both labels replace {0} with the row's Days value, so day 3 fills in 3.
		Menutxt.text = PLocalization.Localize("UIGiftPackLabel2").Replace("{0}", mlistinfo[index].Days.ToString());
		KeepFree.text = PLocalization.Localize("UIGiftPackBtn4").Replace("{0}", mlistinfo[index].Days.ToString());
		// Picked: the price label is hidden, stamp label_138_2 is shown at x 260, the row collider
		// is turned off so the row can no longer be clicked, and progress reads 1/1.
		if (GiftRankData.GetGifts.Picked == (PublicClass.GiftRankData.GetGifts)mlistinfo[index].GetGift)
		{
			Actionright.SetActive(false);
			ReceiveFree.enabled = true;
			ReceiveFree.transform.localPosition = new Vector3(260, 0, 0);
			HRSceneManager.GetInstance().SetUISpriteName(ReceiveFree, "label_138_2");
			btnSystemSprite.GetComponent<BoxCollider>().enabled = false;
			Action.text = PLocalization.Localize("UIGiftPackBtn3").Replace("{0}", 1 + "/" + 1);
		}
		else if (GiftRankData.GetGifts.OnlyPickup == (PublicClass.GiftRankData.GetGifts)mlistinfo[index].GetGift)
		{
			// OnlyPickup: stamp label_138_1 is shown instead of the price label, the collider is
			// on so a click can claim the gift, and progress reads 0/1.
			Actionright.SetActive(false);
			ReceiveFree.enabled = true;
			HRSceneManager.GetInstance().SetUISpriteName(ReceiveFree, "label_138_1");
			btnSystemSprite.GetComponent<BoxCollider>().enabled = true;
			Action.text = PLocalization.Localize("UIGiftPackBtn3").Replace("{0}", 0 + "/" + 1);
		}
		else if (GiftRankData.GetGifts.Without == (PublicClass.GiftRankData.GetGifts)mlistinfo[index].GetGift)
		{
			// Without: the price label is shown with no stamp, the collider is on, and progress
			// reads 0/1. Any other state keeps the defaults set above and leaves the collider as
			// it was.
			Actionright.SetActive(true);
			ReceiveFree.enabled = false;
			btnSystemSprite.GetComponent<BoxCollider>().enabled = true;
			Action.text = PLocalization.Localize("UIGiftPackBtn3").Replace("{0}", 0 + "/" + 1);

		}
		
	}
	private void DealClickUIButtonOpenGift(GameObject clickBtn)
	{
		if (this.DebugLogSwitch)
		{
			UnityEngine.Debug.Log("Click=" + clickBtn.name);
		}
		// BtnClose destroys this scene, and BtnGet does nothing.
		if (clickBtn.name.Equals("BtnClose"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else
		{
			if (clickBtn.name.Equals("BtnGet"))
			{
				
			}
			else if (clickBtn.name.Equals("BtnSpritePanel"))
			{
				int myGiftindex = 0;
				// The row's parent name is read as the list index. If it does not parse, TryParse
				// leaves 0 and the first entry is used. For example, a parent named 4 claims the
				// Days value of entry 4.
				int.TryParse(clickBtn.transform.parent.name, out myGiftindex);
				if (DebugLogSwitch)
				{
					UnityEngine.Debug.Log("使用的物体ID = " + myGiftindex + "物体名字叫" + myGiftindex);
				}
				GiftRankData mlistinfo = HRLogicGiftPack.GetInstance().GetGiftOpenDataList()[myGiftindex];

				// A full bag stops the claim before any request is sent.
				if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
				{
					return;
				}
				// The reply comes back through ReturnGetOpenGift, which hides the waiting screen
				// shown next.
				HRLogicGiftPack.GetInstance().SendServerDraw("ReturnGetOpenGift", mlistinfo.Days);
				HRSceneManager.GetInstance().ShowWaitingScene(true);
			}
			else if (clickBtn.name.Equals("SpriteIcon"))
			{
				int myGiftindex = 0;
				// The icon sits two levels below the row, so the grandparent name gives the index.
				// The preview is looked up by that index plus one, so a row named 2 previews day
				// 3.
				int.TryParse(clickBtn.transform.parent.parent.name, out myGiftindex);
				if (DebugLogSwitch)
				{
					UnityEngine.Debug.Log("使用的物体ID = " + myGiftindex + "物体名字叫" + myGiftindex);
				}


				GiftRankData mlistinfo = HRXmlGiftPack.GetInstance().GetGiftPackDataforDays(myGiftindex+1);
				List<GiftPackData> mitemlist = mlistinfo.GiftList;
				List<PublicClass.PublicRewardData> mlist = new List<PublicClass.PublicRewardData>();
				mlist.Clear();
				// A null gift list logs an error and opens no preview.
				if (mitemlist == null)
				{
					Debug.LogError("mListGoodss=NULL");
					return;
				}
				// Builds the preview entries the same way ReturnGetOpenGift does for a claim.
				for (int i = 0; i < mlistinfo.GiftList.Count; i++)
				{
					PublicClass.PublicRewardData mGiftRankData = new PublicClass.PublicRewardData();
					PublicClass.TIPSTYPE TipsType = HRLogicTips.GetInstance().GetTipsTypeforID(mlistinfo.GiftList[i].GoodsId);

					if (TipsType == PublicClass.TIPSTYPE.Equipment)
					{
						PublicClass.EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mlistinfo.GiftList[i].GoodsId);
						mGiftRankData.Level = data.Quality;
						mGiftRankData.ImageId = data.IconID;
						mGiftRankData.Name = data.EquipName;
					}
					else if (TipsType == PublicClass.TIPSTYPE.Generals)
					{
						PublicClass.MilitaryGeneralData data = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mlistinfo.GiftList[i].GoodsId);
						mGiftRankData.Name = data.Name;
						mGiftRankData.Level = data.Quality;
						mGiftRankData.ImageId = data.IconImageID;
					}
					else if (TipsType == PublicClass.TIPSTYPE.Props)
					{
						PublicClass.PropsData data = HRXmlProps.GetInstance().GetPropsDataForID(mlistinfo.GiftList[i].GoodsId);
						mGiftRankData.Level = data.Quality;
						mGiftRankData.ImageId = HRLogicTips.GetInstance().GetPropsImageIDForID(data.ItemID, MakeAssetType.PropIcon);
						mGiftRankData.Name = data.Name;
					}
					else if (TipsType == PublicClass.TIPSTYPE.Treasure)
					{
						PublicClass.EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mlistinfo.GiftList[i].GoodsId);
						mGiftRankData.Name = data.EquipName;
						mGiftRankData.Level = data.Quality;
						mGiftRankData.ImageId = data.IconID;
					}
					mGiftRankData.Id = mlistinfo.GiftList[i].GoodsId;
					mGiftRankData.Num = mlistinfo.GiftList[i].GoodsNum;
					mlist.Add(mGiftRankData);
				}
				// The reward scene's fields are filled after it is shown. mNum matches the entry
				// count, mLablebol 2 picks its second title, and mBackScene 1 makes its confirm
				// button just close it.
				GTScene loseScene = ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneGetOpenGift), PANELTYPE.PanelBoxNoEffect);
				HRSceneGetOpenGift hRSceneGetOpenGift = loseScene.GetComponent<HRSceneGetOpenGift>();
				hRSceneGetOpenGift.mNum = mlistinfo.GiftList.Count;
				hRSceneGetOpenGift.mList = mlist;
				hRSceneGetOpenGift.mLablebol = 2;
				hRSceneGetOpenGift.mBackScene = 1;
			}
		}
	}
}
