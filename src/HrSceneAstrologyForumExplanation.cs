/*
 * Shows a static explanation panel with a localized title and description and a close button.
 * OnInitMsgData posts its own notification right after registering for it. As a result, the
 * message phase completes at once, with no request to the logic layer. OnInitSceneData then wires
 * every collider to the click handler and fills both labels by object name.
 */
using System;
using ZalveFen;
using UnityEngine;

public class HrSceneAstrologyForumExplanation : GTScene
{
	private UILabel mLabelSceneName;

	private UILabel mLabelAstrologyForumSynopsis;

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
		base.OnRefreshData();
		OnInitSceneData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/AstrologyForum/PanelAstrologyForumSay.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		RegisterMessage();
		// Posting the notification it has just observed makes ReturnUIAstrologyForumSayBack set
		// the msg-over flag immediately.
		NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIAstrologyForumSayBack");
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (mUI != null)
		{
			BoxCollider[] componentsInChildren = mUI.GetComponentsInChildren<BoxCollider>(true);
			foreach (BoxCollider boxCollider in componentsInChildren)
			{
				UIEventListener uIEventListener = UIEventListener.Get(boxCollider.gameObject);
				// All colliders are wired to the click handler, but only BtnClose does anything.
				uIEventListener.onClick = ClickUIButton;
			}
			InitData(mUI);
		}
	}

	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUIAstrologyForumSayBack");
	}

	private void ReturnUIAstrologyForumSayBack(Notification ev)
	{
		SetMsgOverFlag(true);
	}

	private void InitData(GameObject ui)
	{
		if (ui != null)
		{
			UILabel[] componentsInChildren = ui.GetComponentsInChildren<UILabel>(true);
			foreach (UILabel uILabel in componentsInChildren)
			{
				if (uILabel.gameObject.name == "LabelAstrologyForumSynopsis")
				{
					mLabelAstrologyForumSynopsis = uILabel;
				}
				else if (uILabel.gameObject.name == "LabelSceneName")
				{
					mLabelSceneName = uILabel;
				}
			}
		}
		// InitTreasureTipsData writes to both labels, so the prefab must contain objects named
		// LabelSceneName and LabelAstrologyForumSynopsis.
		InitTreasureTipsData();
	}

	private void InitTreasureTipsData()
	{
		mLabelSceneName.text = PLocalization.Localize("UIAstrologyForumExplanation");
		mLabelAstrologyForumSynopsis.text = PLocalization.Localize("UIAstrologyForumSay");
	}

	private void DealClickUIButton(GameObject click)
	{
		if (DebugLogSwitch)
		{
			Debug.Log("Click=" + click.name);
		}
		if (click.name.Equals("BtnClose"))
		{
			// Closing destroys the scene and posts no notification.
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}
}
