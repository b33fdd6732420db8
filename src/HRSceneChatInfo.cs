/*
 * Shows another player's profile panel: name, level, gang, power, head icon and six general card
 * slots, with buttons laid out by friendship state. OnInitMsgData registers the notification
 * handlers and requests the player info. ReturnPanelChatInfoInit copies the reply into
 * mChatPlayInfo and marks message loading done. InitXmlData, run from OnInitSceneData, reads
 * mChatPlayInfo, so it shows whatever that holds at that moment. OnUpdate calls CheckIsOK every
 * frame, which hides the waiting overlay and allows the scene to finish once the filled slots have
 * textures. Clicks are routed by button name in DealClickUIButton.
 */
using System;
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

public class HRSceneChatInfo : GTScene
{
	private UILabel mLabelGang;

	private UILabel mLabelName;

	private UILabel mLabelLevel;

	private UILabel mLabelCombatEffectiveness;

	private UISprite mHeadPortrait;

	private GameObject mBtnSpriteCard1;

	private GameObject mBtnSpriteCard2;

	private GameObject mBtnSpriteCard3;

	private GameObject mBtnSpriteCard4;

	private GameObject mBtnSpriteCard5;

	private GameObject mBtnSpriteCard6;

	private JALTENORImageButton mBtnChatInfoAddFriend;

	private JALTENORImageButton mBtnChatInfoPrivate;

	private JALTENORImageButton mBtnChatClose;

	private JALTENORImageButton mBtnMessage;

	private JALTENORImageButton mBtnDelate;

	/// <summary>
	/// Starts as an empty instance and is replaced with the logic singleton's copy only on a zero
	/// result.
	/// </summary>
	private PublicClass.ChatPlayInfo mChatPlayInfo = new PublicClass.ChatPlayInfo();

	private List<PublicClass.MilitaryGeneralData> mGeneralDataList = new List<PublicClass.MilitaryGeneralData>();

	/// <summary>
	/// Read from HRLogicChat in InitXmlData. A value of 1 makes BtnChatClose reopen the friend
	/// scene.
	/// </summary>
	private int mWindowsType;

	public HRSceneChatInfo()
		: base()
	{
	}

	protected override void OnStart()
	{
		base.OnStart();
		// The overlay shown here, and the blocked completion flag below, are lifted together in
		// CheckIsOK.
		HRSceneManager.GetInstance().ShowWaitingScene(true, false);
		base.SetAllowOverFlag(false);
		if (base.DebugLogSwitch)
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
		// Runs on every frame, including after the panel is ready, so the ready path repeats.
		CheckIsOK();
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
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/Chat/PanelChatInfo.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		RegisterMessage();
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		// The string is the notification name the reply arrives on. It matches an observer added
		// in RegisterMessage, which has to run before this request.
		HRLogicChat.GetInstance().SendPlayerInfoInit("ReturnPanelChatInfoInit");
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (mUI != null)
		{
			InitXmlData(mUI);
		}
	}

	private void RegisterMessage()
	{
		// Each registered name matches a handler method of this class.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnPanelChatInfoInit");
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessChatInfo");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReceiveFriendDeleteReturn");
	}

	private void ReturnPanelChatInfoInit(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		// Set even on a failed result, so the scene continues with the default data.
		SetMsgOverFlag(true);
		ResultData resultData = (ResultData)ev.data;
		if (resultData.Result == 0)
		{
			mChatPlayInfo = HRLogicChat.GetInstance().mChatPlayInfo;
		}
	}

	private void InitXmlData(GameObject ui)
	{
		// This is the viewed player's level, compared below against slot unlock levels.
		long roleId = mChatPlayInfo.Level;
		mWindowsType = HRLogicChat.GetInstance().mChatInfoType;
		// Takes the same list object held by mChatPlayInfo, not a copy.
		mGeneralDataList = mChatPlayInfo.mNowFriendMilitaryArrayList;
		List<GameObject> list = new List<GameObject>();
		mLabelCombatEffectiveness = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelChatInfo/Info/LabelPower");
		mBtnChatInfoAddFriend = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(base.gameObject, "PanelChatInfo/BtnChatInfoAddFriend");
		mBtnChatInfoPrivate = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(base.gameObject, "PanelChatInfo/BtnChatInfoPrivate");
		GameObject gameObject = PublicFunction.GetComponentByLocalPath<Transform>(base.gameObject, "PanelChatInfo/BtnChatClose").gameObject;
		mBtnMessage = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(base.gameObject, "PanelChatInfo/BtnMessage");
		mBtnDelate = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(base.gameObject, "PanelChatInfo/BtnDelate");
		mLabelGang = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelChatInfo/Info/LabelGang");
		mLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelChatInfo/Info/LabelName");
		mLabelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(base.gameObject, "PanelChatInfo/Info/LabelLevel");
		mHeadPortrait = PublicFunction.GetComponentByLocalPath<UISprite>(base.gameObject, "PanelChatInfo/Info/HeadPortrait");
		mBtnSpriteCard1 = PublicFunction.GetComponentByLocalPath<Transform>(base.gameObject, "PanelChatInfo/GroupCard/BtnSpriteCard1").gameObject;
		mBtnSpriteCard2 = PublicFunction.GetComponentByLocalPath<Transform>(base.gameObject, "PanelChatInfo/GroupCard/BtnSpriteCard2").gameObject;
		mBtnSpriteCard3 = PublicFunction.GetComponentByLocalPath<Transform>(base.gameObject, "PanelChatInfo/GroupCard/BtnSpriteCard3").gameObject;
		mBtnSpriteCard4 = PublicFunction.GetComponentByLocalPath<Transform>(base.gameObject, "PanelChatInfo/GroupCard/BtnSpriteCard4").gameObject;
		mBtnSpriteCard5 = PublicFunction.GetComponentByLocalPath<Transform>(base.gameObject, "PanelChatInfo/GroupCard/BtnSpriteCard5").gameObject;
		mBtnSpriteCard6 = PublicFunction.GetComponentByLocalPath<Transform>(base.gameObject, "PanelChatInfo/GroupCard/BtnSpriteCard6").gameObject;
		// Only slots that were found are queued, in order 1 to 6.
		if (mBtnSpriteCard1 != null)
		{
			list.Add(mBtnSpriteCard1);
		}
		if (mBtnSpriteCard2 != null)
		{
			list.Add(mBtnSpriteCard2);
		}
		if (mBtnSpriteCard3 != null)
		{
			list.Add(mBtnSpriteCard3);
		}
		if (mBtnSpriteCard4 != null)
		{
			list.Add(mBtnSpriteCard4);
		}
		if (mBtnSpriteCard5 != null)
		{
			list.Add(mBtnSpriteCard5);
		}
		if (mBtnSpriteCard6 != null)
		{
			list.Add(mBtnSpriteCard6);
		}
		// When GetIsFriend returns 1, close, add-friend and private-chat sit at x = -220, 0 and
		// 220, and delete and message are hidden. Otherwise delete and message are shown,
		// add-friend is hidden and private-chat moves to a fixed position.
		if (HRLogicChat.GetInstance().GetIsFriend() == 1)
		{
			gameObject.SetActive(true);
			gameObject.transform.localPosition = new Vector3(-220f, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
			mBtnChatInfoAddFriend.gameObject.transform.localPosition = new Vector3(0f, mBtnChatInfoAddFriend.gameObject.transform.localPosition.y, mBtnChatInfoAddFriend.gameObject.transform.localPosition.z);
			mBtnChatInfoPrivate.gameObject.transform.localPosition = new Vector3(220f, mBtnChatInfoPrivate.gameObject.transform.localPosition.y, mBtnChatInfoPrivate.gameObject.transform.localPosition.z);
			mBtnDelate.gameObject.SetActive(false);
			mBtnMessage.gameObject.SetActive(false);
		}
		else
		{
			mBtnDelate.gameObject.SetActive(true);
			mBtnMessage.gameObject.SetActive(true);
			gameObject.SetActive(true);
			mBtnChatInfoAddFriend.gameObject.SetActive(false);
			mBtnChatInfoPrivate.gameObject.transform.localPosition = new Vector3(256f, -326f, 0f);
		}
		for (int i = 0; i < list.Count; i++)
		{
			SelfMembers selfMembers = list[i].AddComponent<SelfMembers>();
			// The slot number comes from the object name: "BtnSpriteCard3" gives 3. A name that
			// fails to parse gives 0.
			int.TryParse(list[i].name.Replace("BtnSpriteCard", string.Empty), out selfMembers.Location);
			int count = mGeneralDataList.Count;
			for (int j = 0; j < count; j++)
			{
				PublicClass.MilitaryGeneralData militaryGeneralData = mGeneralDataList[j];
				// The first general whose Classes equals the slot number fills the slot. Later
				// matches are skipped by the break.
				if (!militaryGeneralData.Classes.Equals(selfMembers.Location))
				{
					continue;
				}
				selfMembers.DaimonID = militaryGeneralData.GeneralId;
				selfMembers.PrivateID = militaryGeneralData.Id;
				selfMembers.StarLevel = militaryGeneralData.Star;
				selfMembers.Level = militaryGeneralData.Lv;
				selfMembers.Camp = militaryGeneralData.Camp;
				selfMembers.CardID = militaryGeneralData.CardImageID;
				selfMembers.sex = mChatPlayInfo.Sex;
				UISprite component = list[i].GetComponent<UISprite>();
				UISprite component2 = PublicFunction.GetComponentByLocalPath<UISprite>(component.gameObject, "Sprite");
				UISprite component3 = PublicFunction.GetComponentByLocalPath<UISprite>(component.gameObject, "SpriteBottomBg");
				SetQspriteByColor(component2, militaryGeneralData.Star);
				SetQspriteBottomByColor(component3, militaryGeneralData.Star);
				break;
			}
			// Unlock levels are slot 2 at level 2, 3 at 5, 4 at 12, 5 at 16 and 6 at 22. A
			// level-12 player has slots 2–4 open and 5–6 locked. Slot 1 gets neither value here,
			// and IsLock is only ever set to true.
			switch (selfMembers.Location)
			{
			case 2:
				selfMembers.UnlockLevel = 2;
				if (roleId < 2)
				{
					selfMembers.IsLock = true;
				}
				break;
			case 3:
				selfMembers.UnlockLevel = 5;
				if (roleId < 5)
				{
					selfMembers.IsLock = true;
				}
				break;
			case 4:
				selfMembers.UnlockLevel = 12;
				if (roleId < 12)
				{
					selfMembers.IsLock = true;
				}
				break;
			case 5:
				selfMembers.UnlockLevel = 16;
				if (roleId < 16)
				{
					selfMembers.IsLock = true;
				}
				break;
			case 6:
				selfMembers.UnlockLevel = 22;
				if (roleId < 22)
				{
					selfMembers.IsLock = true;
				}
				break;
			}
			// Runs after the general and lock fields are filled, so it sees them.
			selfMembers.InitData();
		}
		if (mLabelCombatEffectiveness != null)
		{
			// Appends to the label's existing prefab text instead of replacing it. The level and
			// gang labels do the same, while the name label is overwritten.
			mLabelCombatEffectiveness.text += mChatPlayInfo.CombatEffectiveness;
		}
		if (mLabelName != null)
		{
			mLabelName.text = mChatPlayInfo.Name;
		}
		if (mLabelLevel != null)
		{
			mLabelLevel.text += mChatPlayInfo.Level;
		}
		if (mLabelGang != null)
		{
			mLabelGang.text += mChatPlayInfo.Gang;
		}
		if (mHeadPortrait != null)
		{
			PublicClass.ROLESEXTYPE sexType = PublicClass.ROLESEXTYPE.Boy;
			// Sex 1 maps to Boy and any other value to Girl, overwriting the initial Boy.
			sexType = ((mChatPlayInfo.Sex != 1) ? PublicClass.ROLESEXTYPE.Girl : PublicClass.ROLESEXTYPE.Boy);
			// Star and quality come from HRLogicMilitaryGeneral's general with id 1, not from
			// mChatPlayInfo.
			int star = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1).Star;
			HRSceneManager.GetInstance().SetPublicIconImage(HRLogicRole.GetInstance().GetRoleHeroId(sexType, star), mHeadPortrait, HRLogicRole.GetInstance().GetRoleIconImageId(sexType, star), null, HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1).Quality);
		}
	}

	private void SetQspriteByColor(UISprite sprite, int star)
	{
		// Stars 1 and 2 share a colour, and 3 to 5 each get their own. Any other star leaves the
		// sprite colour unchanged.
		switch (star)
		{
		case 1:
			sprite.color = new Color(1f, 1f, 1f);
			break;
		case 2:
			sprite.color = new Color(1f, 1f, 1f);
			break;
		case 3:
			sprite.color = new Color(0f, 200f / 255f, 1f);
			break;
		case 4:
			sprite.color = new Color(230f / 255f, 0f, 1f);
			break;
		case 5:
			sprite.color = new Color(1f, 170f / 255f, 0f);
			break;
		}
	}

	/// <summary>
	/// Stars 3 to 5 use the same colours as the top sprite. Stars 1 and 2 use a different shared
	/// tint.
	/// </summary>
	private void SetQspriteBottomByColor(UISprite sprite, int star)
	{
		switch (star)
		{
		case 1:
			sprite.color = new Color(157f / 255f, 166f / 255f, 186f / 255f);
			break;
		case 2:
			sprite.color = new Color(157f / 255f, 166f / 255f, 186f / 255f);
			break;
		case 3:
			sprite.color = new Color(0f, 200f / 255f, 1f);
			break;
		case 4:
			sprite.color = new Color(230f / 255f, 0f, 1f);
			break;
		case 5:
			sprite.color = new Color(1f, 170f / 255f, 0f);
			break;
		}
	}

	private void DealClickUIButton(GameObject clickBtn)
	{
		// The first branch whose name test matches handles the click.
		if (clickBtn.name.Equals("BtnCloseMessage"))
		{
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFriend), PANELTYPE.PanelBoxNoEffect, true);
		}
		else if (clickBtn.name.Equals("BtnChatInfoAddFriend"))
		{
			// The reply arrives on ProcessChatInfo.
			HRLogicFriend.GetInstance().SendFriendsSendFriendInvitation("ProcessChatInfo", 1L, mChatPlayInfo.id, PLocalization.Localize("UIFriendLabelInvitationContent"));
		}
		else if (clickBtn.name.Equals("BtnChatInfoPrivate"))
		{
			// Both branches set private chat mode and the target name and then close this panel.
			// The chat scene is opened only when no loading scene exists.
			GTScene gTSceneByType = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneLoading));
			if (gTSceneByType == null)
			{
				HRLogicChat.GetInstance().SetChatType(PublicClass.CHATTYPE.Private);
				HRLogicChat.GetInstance().SendPrivateNameTo(mChatPlayInfo.Name);
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneChat), PANELTYPE.PanelBoxNoEffect, true);
				GTSceneManager.GetInstance().DestoryScene(this);
			}
			else
			{
				HRLogicChat.GetInstance().SetChatType(PublicClass.CHATTYPE.Private);
				HRLogicChat.GetInstance().SendPrivateNameTo(mChatPlayInfo.Name);
				GTSceneManager.GetInstance().DestoryScene(this);
			}
		}
		else if (clickBtn.name.StartsWith("BtnSpriteCard"))
		{
			OnClickCard(clickBtn.GetComponent<SelfMembers>());
		}
		else if (clickBtn.name.Equals("BtnClose"))
		{
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFriend), PANELTYPE.PanelBoxNoEffect, false);
		}
		else if (clickBtn.name.Equals("BtnChatClose"))
		{
			// Type 1 closes this panel, reopens the friend scene and sets its mFriendType to 3.
			// Other types only close the panel.
			if (mWindowsType == 1)
			{
				GTSceneManager.GetInstance().DestoryScene(this);
				GTScene gTScene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFriend), PANELTYPE.PanelBoxNoEffect, false);
				HRSceneFriend component = gTScene.GetComponent<HRSceneFriend>();
				component.mFriendType = 3;
			}
			else
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
		}
		else if (clickBtn.name.Equals("BtnMessage"))
		{
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFriendMessage), PANELTYPE.PanelBoxNoEffect, false);
		}
		else if (clickBtn.name.Equals("BtnDelate"))
		{
			// Sends the local role id and HRLogicChat.mViewID. The reply is handled by
			// ReceiveFriendDeleteReturn.
			HRLogicFriend.GetInstance().SendFriendsSendFriendDelete("ReceiveFriendDeleteReturn", HRLogicRole.GetInstance().GetMainRoleData().RoleId, HRLogicChat.GetInstance().mViewID);
		}
	}

	private void ProcessChatInfo(Notification ev)
	{
		ResultData resultData = (ResultData)ev.data;
		// Only reads the result, and neither outcome changes the UI.
		if (resultData.Result != 0)
		{
			return;
		}
	}

	private void ReceiveFriendDeleteReturn(Notification ev)
	{
		// Closes the panel before checking the result. The friend list is re-requested only on
		// success, but the friend scene opens either way.
		GTSceneManager.GetInstance().DestoryScene(this);
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData resultData = (ResultData)ev.data;
		if (resultData.Result == 0)
		{
			HRLogicFriend.GetInstance().SendFriendsInit("FriendsSceneInit", true);
		}
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFriend), PANELTYPE.PanelBoxNoEffect, false);
	}

	private void OnClickCard(SelfMembers self)
	{
		// Tips open only for an unlocked slot whose DaimonID is nonzero and at most 99990.
		if (!self.IsLock && self.DaimonID <= 99990 && self.DaimonID != 0)
		{
			HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Home, self.DaimonID, 0);
		}
	}

	private void CheckIsOK()
	{
		UITexture componentInChildren = mBtnSpriteCard1.GetComponentInChildren<UITexture>();
		UITexture componentInChildren2 = mBtnSpriteCard2.GetComponentInChildren<UITexture>();
		UITexture componentInChildren3 = mBtnSpriteCard3.GetComponentInChildren<UITexture>();
		UITexture componentInChildren4 = mBtnSpriteCard4.GetComponentInChildren<UITexture>();
		UITexture componentInChildren5 = mBtnSpriteCard5.GetComponentInChildren<UITexture>();
		UITexture componentInChildren6 = mBtnSpriteCard6.GetComponentInChildren<UITexture>();
		List<UITexture> list = new List<UITexture>();
		list.Add(componentInChildren);
		list.Add(componentInChildren2);
		list.Add(componentInChildren3);
		list.Add(componentInChildren4);
		list.Add(componentInChildren5);
		list.Add(componentInChildren6);
		bool flag = true;
		// Checks the first mGeneralDataList.Count slots in slot order, so 3 generals require
		// textures in slots 1–3. With no generals the check passes at once.
		for (int i = 0; i < mGeneralDataList.Count; i++)
		{
			if (list[i].mainTexture == null)
			{
				flag = false;
			}
		}
		if (flag)
		{
			HRSceneManager.GetInstance().ShowWaitingScene(false, false);
			SetAllowOverFlag(true);
		}
	}
}
