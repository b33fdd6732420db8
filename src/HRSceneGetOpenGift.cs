/*
 * Shows a read-only list of rewards passed in by another scene, then closes or moves on when the
 * player confirms. The caller fills mList, mNum, mLablebol and mBackScene on the component.
 * InitData picks the title from mLablebol and sets the wrap-content list to mNum rows, and
 * InitItemDatas fills each row from the matching mList entry. A BtnEnter click either destroys
 * this scene or opens the mail system scene, depending on mBackScene.
 */
using System;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;
using UnityEngine;

public class HRSceneGetOpenGift : GTScene
{
	protected GameObject mItem;
	protected GameObject mItems;
	protected UILabel mLabletitle;
	/// <summary>
	/// Title selector read by InitData: 1 and 2 choose two fixed localized titles, and any other
	/// value chooses the generic reward-list title.
	/// </summary>
	public int mLablebol;
	/// <summary>
	/// Row count for the list. InitItemDatas reads mList[index] for each index below it, so it must
	/// not exceed mList.Count. OnRefreshData sets it back to 0.
	/// </summary>
	public int mNum;
	/// <summary>
	/// A value of 1 makes BtnEnter just destroy this scene; any other value opens the mail system
	/// scene instead.
	/// </summary>
	public int mBackScene;
	public List<PublicClass.PublicRewardData> mList = new List<PublicClass.PublicRewardData>();
	public HRSceneGetOpenGift()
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
		this.DealClickUIButton(click);
	}
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
		this.mNum = 0;
	}
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		base.SetScenePath("UI/GiftPack/PanelGetOpenGift.prefab");
	}
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		this.RegisterMessage();
		// The message-done flag is set at once, because this scene sends no request and waits for
		// no reply.
		base.SetMsgOverFlag(true);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (this.mUI != null)
		{
			// Passing true includes inactive children, so colliders under hidden objects are wired
			// too. If several are named Item, the last one found is kept.
			BoxCollider[] componentsInChildren = this.mUI.GetComponentsInChildren<BoxCollider>(true);
			foreach (BoxCollider boxCollider in componentsInChildren)
			{
				UIEventListener uIEventListener = UIEventListener.Get(boxCollider.gameObject);
				uIEventListener.onClick = new UIEventListener.VoidDelegate(this.ClickUIButton);
				if (boxCollider.gameObject.name == "Item")
				{
					this.mItem = boxCollider.gameObject;
				}
			}
		}
		this.mItems = PublicFunction.GetComponentByLocalPath<Transform>(base.gameObject, "PanelGetOpenGift/PanelMove/Items").gameObject;
		this.mLabletitle = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelGetOpenGift/PanelBg/LabelText/LabelTitle");
		this.InitData();
	}
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitDailyTasks");

		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnTaskGift");

		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnTaskGift1");

		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnTaskGift2");
	}
	private void ReturnInitDailyTasks(Notification ev)
	{
	}
	private void InitData()
	{
		if (mLablebol == 1)
		{
			mLabletitle.text = PLocalization.Localize("UIDailyTasksLable37");
		}
		else if (mLablebol == 2)
		{
			mLabletitle.text = PLocalization.Localize("UIDailyTasksLable21");
		}
		else
		{
			mLabletitle.text = PLocalization.Localize("UIPublicLabelGetRewardListTitle");
		}
		JALTENORWrapContent component = this.mItems.GetComponent<JALTENORWrapContent>();
		// The list starts at row 0 and holds mNum rows, so with mNum 3 the valid indexes are 0 to
		// 2.
		component.first = 0f;
		component.maxNum = this.mNum;
		component.updateItemCallback = new JALTENORWrapContent.Callback(this.InitItemDatas);
		component.clickCallback = new UIEventListener.VoidDelegate(DealClickUIButton);
		component.Reset(false, true);

	}
	private void InitItemDatas(GameObject item, int index)
	{
		if (item == null)
		{
			return;
		}
		// LabelNum is used without a null check, while LabelName and the two sprites are optional.
		UILabel componentByLocalPath = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelNum");
		UILabel componentByLocalPath5 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelName");
		UISprite componentByLocalPath2 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "TexLevel");
		UISprite componentByLocalPath3 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "TexIcon");
		componentByLocalPath.text = this.mList[index].Num.ToString();

		if (componentByLocalPath5 != null)
		{
			componentByLocalPath5.text = mList[index].Name;
			HRSceneManager.GetInstance().SetPublicLabelColor(componentByLocalPath5, mList[index].Level);
		}
		// The icon and its quality frame are set together, so both sprites must be found.
		if (componentByLocalPath3 != null && componentByLocalPath2 != null)
		{
			
			HRSceneManager.GetInstance().SetPublicIconImage(this.mList[index].Id, componentByLocalPath3, this.mList[index].ImageId, componentByLocalPath2, this.mList[index].Level,true);
		}
	}
	private void DealClickUIButton(GameObject clickBtn)
	{
		if (this.DebugLogSwitch)
		{
			UnityEngine.Debug.Log("Click=" + clickBtn.name);
		}
		if (clickBtn.name.Equals("BtnEnter"))
		{
			if (mBackScene == 1)
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
			else
			{
				// This scene stays in place while the main view switches to the mail system, and
				// the new scene is recorded in the mail logic.
				HRLogicMail.GetInstance().SetMailMenuTypeDefaultVale();
				GTScene gTScene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMailMailSystem), PANELTYPE.PanelBoxNoEffect, true, null, true);
				HRLogicMail.GetInstance().mNowGTScene = gTScene;
			}
		}
		else
		{
			if (clickBtn.name.Equals("BtnGetTask") || clickBtn.name.Equals("BtnGroup"))
			{
			}
		}
	}
}
