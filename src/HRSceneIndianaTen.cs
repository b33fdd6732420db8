/*
 * Shows the results of a ten-attempt snatch as a scrolling list and lets the player open a gift
 * view or close the panel. OnInitSceneData wires every collider to the click handler, finds the
 * list container and tip label, then InitXmlData fills the tip from HRLogicIndiana's counts and
 * sets up the wrap content. The wrap content then calls InitItemDatas for each visible row.
 * AddScene waits for the scene's load flag before running the role's delayed level-up display.
 * BtnBack1 turns the ten gift list into display rewards and hands them, with mListBool 1, to a new
 * HRSceneIndiandTenGift.
 */
using ZalveFen;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HRSceneIndianaTen : GTScene {

	/// <summary>
	/// Holds the JALTENORWrapContent that InitXmlData configures, so it must be assigned before
	/// InitXmlData runs.
	/// </summary>
	private GameObject mItems;
	private UILabel mLabelTips;

	public HRSceneIndianaTen()
		: base()
	{
	}

	protected override void OnStart()
	{
		base.OnStart();
		if (base.DebugLogSwitch) ;
	}

	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		// Also stops AddScene if the scene is destroyed while it is still waiting for the load
		// flag.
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
		// Collider clicks wired in OnInitSceneData arrive here; wrap content row clicks go to
		// DealClickUIButton directly through clickCallback.
		DealClickUIButton(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		// The child paths looked up in OnInitSceneData, such as "PanelIndianaTen/PanelMove/Items",
		// assume this prefab's hierarchy.
		base.SetScenePath("UI/Indiana/PanelIndianaTen.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		// Observers are registered by message name; "ReturnUILoadingBack" matches the method of
		// the same name below.
		RegisterMessage();
		base.SetMsgOverFlag(true);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (mUI != null)
		{
			BoxCollider[] BoxColliders;
			int i;
			// Passing true includes inactive children, so colliders on hidden objects also get the
			// handler.
			BoxColliders = mUI.GetComponentsInChildren<BoxCollider>(true);
			for (i = 0; i < BoxColliders.Length; i++)
			{
				BoxCollider Collider = BoxColliders[i];
				// Assigning onClick replaces any handler already on that listener rather than
				// adding another.
				UIEventListener.Get(Collider.gameObject).onClick = ClickUIButton;
			}
		}
		mItems = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndianaTen/PanelMove/Items").gameObject;
		mLabelTips = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelIndianaTen/PanelBg/LabelTips");
		// Runs last because InitXmlData reads mItems and mLabelTips, which are found just above.
		InitXmlData(mUI);
	}

	void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUILoadingBack");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReceiveDeleteReturn");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReceiveFriendDeleteReturn");
	}

	private void ReturnUILoadingBack(Notification ev)
	{
		SetMsgOverFlag(true);
	}

	void DealClickUIButton(GameObject click)
	{
		if (DebugLogSwitch)
			Debug.Log("Click=" + click.name);
		if (click.name.Equals("BtnBack1"))
		{
			// Each gift's Propsid is classified by tips type, and the name, quality and icon come
			// from the matching table. A type outside these four still gets Id and Num, with the
			// other fields left at their defaults.
			List<PublicClass.IndianaDataTen> giftlist = HRLogicIndiana.GetHRLogicIndiana().GetTenGiftList();
			List<PublicClass.PublicRewardData> mlist = new List<PublicClass.PublicRewardData>();
			mlist.Clear();
			for (int i = 0; i < giftlist.Count; i++)
			{
				PublicClass.PublicRewardData mdata = new PublicClass.PublicRewardData();
				PublicClass.TIPSTYPE type = HRLogicTips.GetInstance().GetTipsTypeforID(giftlist[i].Propsid);
				if (type == PublicClass.TIPSTYPE.Equipment)
				{
					PublicClass.EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(giftlist[i].Propsid);
					int id = data.IconID;
					mdata.Level = data.Quality;
					mdata.ImageId = id;
					mdata.Name = data.EquipName;
				}
				else if (type == PublicClass.TIPSTYPE.Generals)
				{
					PublicClass.MilitaryGeneralData data = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(giftlist[i].Propsid);
					int id = data.IconImageID;
					mdata.Name = data.Name;
					mdata.Level = data.Quality;
					mdata.ImageId = id;
				}
				else if (type == PublicClass.TIPSTYPE.Props)
				{
					PublicClass.PropsData data = HRXmlProps.GetInstance().GetPropsDataForID(giftlist[i].Propsid);
					// For props the icon id comes from a separate lookup by ItemID and icon asset
					// type, not from a field of the props record.
					int id = HRLogicTips.GetInstance().GetPropsImageIDForID(data.ItemID, MakeAssetType.PropIcon);
					mdata.Level = data.Quality;
					mdata.ImageId = id;
					mdata.Name = data.Name;
				}
				else if (type == PublicClass.TIPSTYPE.Treasure)
				{
					// Treasure entries are read from the equipment table, the same as equipment.
					PublicClass.EquipmentData data = HRXmlEquipment.GetInstance().GetEquipmentDataforID(giftlist[i].Propsid);
					int id = data.IconID;
					mdata.Name = data.EquipName;
					mdata.Level = data.Quality;
					mdata.ImageId = id;
				}
				mdata.Id = giftlist[i].Propsid;
				mdata.Num = giftlist[i].PropsNum;
				mlist.Add(mdata);
			}
			// The rewards are handed over after the scene is opened. mListBool 1 makes the gift
			// scene take its entries from GetTenGiftList, the same list converted here, so reward
			// i and gift i describe the same item.
			GTScene scene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneIndiandTenGift), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
			HRSceneIndiandTenGift fScene = scene.GetComponent<HRSceneIndiandTenGift>();
			fScene.mList = mlist;
			fScene.mListBool = 1;
		}
		else if (click.name.Equals("BtnReturn"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if (click.name.Equals("BtnFriendDelete"))
		{
		}
		else if (click.name.Equals("BtnCloseDelete"))
		{
		}
		else if (click.name.Equals("BtnInfo"))
		{
		}
		else if (click.name.Equals("BtnMessage"))
		{
		}
	}

	void InitXmlData(GameObject ui)
	{
		int snatchtimes = HRLogicIndiana.GetHRLogicIndiana().GetSnatchtimes();
		int debrisnum = HRLogicIndiana.GetHRLogicIndiana().GetDebrisNum();
		int mainIndianaChiepID = HRLogicIndiana.GetHRLogicIndiana().GetMainIndianaChipId();
		PublicClass.IndianaChipData data = HRLogicIndiana.GetHRLogicIndiana().GetListIndianaChipData(mainIndianaChiepID);
		// With no debris a fixed message is placed at x -74. Otherwise the template is filled and
		// placed at x -200: for snatchtimes 10 and debrisnum 2, {0} becomes "10", {1} becomes "2"
		// and {2} becomes the main chip's name.
		if (debrisnum == 0)
		{
			mLabelTips.text = PLocalization.Localize("UIArmyCorpDuplicate40");
			mLabelTips.transform.localPosition = new Vector3(-74, 184, 0);
		}
		else
		{
			mLabelTips.transform.localPosition = new Vector3(-200, 184, 0);
			mLabelTips.text = PLocalization.Localize("UIDailyTasksLable35").Replace("{0}", snatchtimes.ToString()).Replace("{1}", debrisnum.ToString()).Replace("{2}", data.ChipName);
		}
		JALTENORWrapContent mJALTENORWrapContent = mItems.GetComponent<JALTENORWrapContent>();
		// maxNum is the length of GetTenList, which InitItemDatas indexes too, so a row index
		// stays within that list.
		mJALTENORWrapContent.maxNum = HRLogicIndiana.GetHRLogicIndiana().GetTenList().Count;
		mJALTENORWrapContent.first = 0;
		mJALTENORWrapContent.updateItemCallback = new JALTENORWrapContent.Callback(InitItemDatas);
		mJALTENORWrapContent.clickCallback = DealClickUIButton;
		// Reset runs after the count and both callbacks are set, so the rebuilt rows use them.
		mJALTENORWrapContent.Reset();
		StartCoroutine(AddScene());
	}

	IEnumerator AddScene()
	{
		// Checks once per frame until the base scene reports that loading has finished.
		while (GetLoadOverFlag() == false)
		{
			yield return 1;
		}
		// The delay-save flag is cleared before the deferred level-up display is shown.
		HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(false);
		HRLogicRole.GetInstance().DelayShowSceneRoleUpLevel();
	}

	/// <summary>
	/// The wrap content calls this with a row object and its index into GetTenList. A null row is
	/// ignored.
	/// </summary>
	void InitItemDatas(GameObject item, int index)
	{
		if (item == null)
		{
			return;
		}
		UILabel mLabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelSiver");
		UILabel mLabelNum1 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelExp");
		UILabel mLabelNum2 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LableEndurance");
		UILabel mLabelNum3 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelViews");
		List<PublicClass.IndianaDataTen> list = HRLogicIndiana.GetHRLogicIndiana().GetTenList();
		mLabelNum.text = list[index].SlverNum.ToString();
		mLabelNum1.text = list[index].ExpNum.ToString();
		mLabelNum2.text = PLocalization.Localize("UIDailyTasksLable32");
		// The attempt label is one-based: row index 0 shows "1".
		mLabelNum3.text = PLocalization.Localize("UIDailyTasksLable34").Replace("{0}", (index + 1).ToString());
	}

}
