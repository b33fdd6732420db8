/*
 * Shows a list of players fetched through HRLogicGiftPack and sends SendInvitedPlayersId for the
 * role id of a tapped row. OnInitMsgData registers observers and then requests the list.
 * ReturnInvitedPlayerInits copies the list, hides the waiting scene and marks message data
 * complete. OnInitSceneData then sizes the wrap content to the list. InitItem renames each row to
 * its player's RoleID so that ClickInItem can recover it. An invite reply drops the clicked player
 * and redraws the list with one row fewer.
 */
using ZalveFen;
using PublicClass;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HRSceneInvitedPlayers : GTScene
{
	private JALTENORWrapContent mWrap;

	private List<ArmyCorpDuplicateData> mInvitedPlayersList = new List<ArmyCorpDuplicateData>();

	/// <summary>
	/// RoleID of the last row whose BtnInvited was tapped. ReturnInvited removes the list entries
	/// that match it.
	/// </summary>
	private long mClickRoleId;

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
		this.DealClickUIButton(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		base.SetScenePath("UI/ArmyCorpDuplicate/PanelInvitedPlayers.prefab");
	}

	protected override void OnInitMsgData()
	{
		// Registering first means the reply to the request below finds this scene listening.
		this.RegisterMessage();
		base.OnInitMsgData();
		HRLogicGiftPack.GetInstance().SendInvitedPlayers("ReturnInvitedPlayerInits");
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (this.mUI != null)
		{
			this.InitData(this.mUI);
		}
	}

	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInvitedPlayerInits");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInvited");
	}

	private void ReturnInvitedPlayerInits(Notification ev)
	{
		// The list is stored before SetMsgOverFlag, so it is already filled when InitData reads
		// its count.
		this.mInvitedPlayersList = HRLogicGiftPack.GetInstance().GetInvitedPlayersList();
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		this.SetMsgOverFlag(true);
	}

	private void ReturnInvited(Notification ev)
	{
		// Removes entries whose RoleID equals mClickRoleId, then decrements maxNum by one and
		// redraws.
		for (int i = 0; i < this.mInvitedPlayersList.Count; i++)
		{
			if (this.mInvitedPlayersList[i].RoleID == this.mClickRoleId)
			{
				this.mInvitedPlayersList.Remove(this.mInvitedPlayersList[i]);
			}
		}
		this.mWrap.maxNum--;
		this.mWrap.RefreshList();
	}

	private void InitData(GameObject ui)
	{
		if (ui != null)
		{
			this.mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(this.mUI, "PanelBg/PanelMove/Items");
			LogManager.Log(this, "mInvitedPlayersList = " + this.mInvitedPlayersList.Count);
			this.mWrap.maxNum = this.mInvitedPlayersList.Count;
			this.mWrap.updateItemCallback = new JALTENORWrapContent.Callback(this.InitItem);
			this.mWrap.clickCallback = new UIEventListener.VoidDelegate(this.ClickInItem);
			// Starts at the top row, with Reset's first argument false.
			this.mWrap.first = 0f;
			this.mWrap.Reset(false, true);
		}
	}

	private void ClickInItem(GameObject go)
	{
		if (go.name == "BtnInvited")
		{
			// The tapped button's parent carries the RoleID that InitItem gave it. long.Parse
			// throws if that name is not a number.
			long roleId = long.Parse(go.gameObject.transform.parent.name);
			this.mClickRoleId = roleId;
			HRLogicGiftPack.GetInstance().SendInvitedPlayersId("ReturnInvited", roleId);
		}
	}

	private void InitItem(GameObject item, int index)
	{
		LogManager.Log(this, "index === " + index);
		UISprite spritePlayer = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpritePlayer");
		UISprite spriteLevel = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteLevel");
		UILabel labelFight = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteFight/Label");
		UILabel labelArmyName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelArmyName");
		UILabel labelPlayerName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelPlayerName");
		ArmyCorpDuplicateData playerData = this.mInvitedPlayersList[index];
		labelFight.text = playerData.CombatNum.ToString();
		labelArmyName.text = "【" + playerData.RankDuplicaName + "】";
		labelPlayerName.text = string.Format(PLocalization.Localize("UIArmyCorpDuplicate26", null), playerData.RankName, playerData.RoleLevel.ToString());
		long id = playerData.RoleID;
		ROLESEXTYPE type = ROLESEXTYPE.None;
		// Sex values 1 and 2 are cast straight to ROLESEXTYPE; any other value falls back to Boy.
		if (playerData.Sex == 1 || playerData.Sex == 2)
		{
			type = (ROLESEXTYPE)playerData.Sex;
		}
		else
		{
			type = ROLESEXTYPE.Boy;
		}
		int quality = 0;
		// Stars map to icon quality as Stars − 1, so 3 stars gives quality 2. Zero stars gives
		// quality 4.
		if (playerData.Stars == 0)
		{
			quality = 4;
		}
		else
		{
			quality = playerData.Stars - 1;
		}
		// ClickInItem relies on this renaming to find the player's id.
		item.gameObject.name = id.ToString();
		HRSceneManager.GetInstance().SetPublicIconImage(HRLogicRole.GetInstance().GetRoleHeroId(type, quality), spritePlayer, HRLogicRole.GetInstance().GetRoleIconImageId(type, quality), spriteLevel, quality, true);
	}

	private void DealClickUIButton(GameObject click)
	{
		if (this.DebugLogSwitch)
		{
			Debug.Log("Click=" + click.name);
		}
		// Only BtnClose is handled here; BtnInvited reaches ClickInItem through the wrap's click
		// callback.
		if (click.name.Equals("BtnClose"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}
}
