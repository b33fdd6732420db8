/*
 * Runs a three-tab social screen: friend mail, recommended or searched players, and the player's
 * friend list. When it opens, it registers notification observers, shows a waiting overlay and
 * asks for mail. It then looks up the prefab's UI nodes, clones one template row into each list
 * and draws the tab in mFriendType. A tab click restyles the menu through SetMenuTypeStytle and
 * sends a request with a callback name; that handler copies the new data into a list and calls
 * InitItem, which resets a JALTENORWrapContent with InitItemData as its row painter. Button clicks
 * map back to list entries through the row's name, and the reply handlers then change the row that
 * was last clicked.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PublicClass;

/// <summary>
/// Social screen with three tabs, kept in mType: 1 friend mail, 2 recommended or searched players,
/// 3 the friend list. Rows are recycled by JALTENORWrapContent, and row buttons find their data by the
/// row's index.
/// </summary>
public class HRSceneFriend : GTScene
{
	// 列表按钮
	JALTENORImageButton mNowDownMenuBtn = null;

	/// <summary>
	/// Row container under PanelMove, shared by tabs 1 and 3. DeleteItem destroys its children and
	/// its JALTENORWrapContent is reset by InitItem.
	/// </summary>
	GameObject mGameObjectItems;
	GameObject mItem;
	/// <summary>
	/// Same node as mGameObjectItems, since both come from "PanelMove/Items". CloneItem puts its
	/// template copies here.
	/// </summary>
	GameObject mItems;

	JALTENORImageButton mBtnFriend1;

	/// <summary>
	/// The tab currently shown. InitItemData and DealClickUIButton both branch on it, so it must be
	/// set before rows are drawn or clicked.
	/// </summary>
	int mType = 1;

	/// <summary>
	/// Sent as the third argument of the first mail request. It becomes 10 after a successful first
	/// reply and goes back to 0 when the mail tab is clicked.
	/// </summary>
	int mLastMailAmount = 0;

	GameObject mErrorSprite;
	UILabel mErrorSpriteLabel;

	List<FriendData> mListFriendData = new List<FriendData>();

	GameObject mInfo;

	GameObject mSearch;
	UIInput mInputMessage;

	/// <summary>
	/// Null until SetType or AddItemReturn copies it from HRLogicMail. Mail rows and
	/// BtnSmall1/BtnSmall2 clicks index into it.
	/// </summary>
	List<LogicMailData> mListMailData;

	/// <summary>
	/// Rows of tab 2. RecommendedSceneInit refills it for both recommendation and search replies.
	/// </summary>
	List<FriendData> mListFriendTuan = new List<FriendData>();

	/// <summary>
	/// Public so the caller can choose the first tab before scene data is set up. SetType reads it
	/// once.
	/// </summary>
	public int mFriendType = 1;

	/// <summary>
	/// Invite button of the row last clicked. ReturnFriendInvitation disables it when the reply
	/// succeeds.
	/// </summary>
	GameObject mNowDownBtnSmall3;

	/// <summary>
	/// Gift button last clicked on tab 3. GivingFriendGoodsReturn greys it out.
	/// </summary>
	GameObject mBtnAll;

	GameObject mPanelList;
	GameObject mGameObjectPanel;
	GameObject mPanelListItems;
	GameObject mPanelListItem;

	/// <summary>
	/// Row whose accept or refuse button was clicked last. Both camp reply handlers rewrite this
	/// row's buttons and labels.
	/// </summary>
	GameObject mNowBtnObj;

	JALTENORImageButton btnSmall1;
	JALTENORImageButton btnSmall2;
	JALTENORImageButton btnSmall3;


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

		// Stops any DeleteItem coroutine still waiting out its one-frame yield, so it cannot clone
		// a row into a scene being torn down.
		StopAllCoroutines();

		// 结束时清理下
		HRLogicFriend.GetInstance().mInTheDelete = false;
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

		// Row clicks also reach this method directly, because InitItem sets it as the wrap
		// content's clickCallback.
		DealClickUIButton(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();

		SetScenePath("UI/Friend/PanelFriendList.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();

		// 注册消息
		RegisterMessage();

		// The overlay stays up until RetrunFriendInitData, the handler named in the request, hides
		// it.
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicMail.GetInstance().SendGetMailInitData("RetrunFriendInitData", 13, mLastMailAmount);

		HRLogicMail.GetInstance().mFriendCampTupe = -1;

		HRLogicMainUI.GetInstance().SetTopButtonPointState(1, -1);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();

		// InitData needs the loaded prefab root. If mUI is missing, no nodes are looked up and no
		// list is drawn.
		if (mUI != null)
		{
			InitData(mUI);
		}
	}

	// 注册消息
	private void RegisterMessage()
	{
		// Each name registered here is also the name of a handler method below and the callback
		// string passed with the matching request.
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunFriendInitData");
		NotificationCenter.DefaultCenter().AddObserver(this, "AddItemReturn");
		NotificationCenter.DefaultCenter().AddObserver(this, "RecommendedSceneInit");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnFriendInvitation");
		NotificationCenter.DefaultCenter().AddObserver(this, "RetrunFriendListInitData");
		NotificationCenter.DefaultCenter().AddObserver(this, "GivingFriendGoodsReturn");
		NotificationCenter.DefaultCenter().AddObserver(this, "AddItemRetuanFor");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneAgreedAleadlyData");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneRefusedAleadlyData");
	}

	private void RetrunFriendInitData(Notification ev)
	{
		ResultData p_result = (ResultData)ev.data;

		if (DebugLogSwitch)
		{
			Debug.Log(p_result.JsonData);
		}

		// Only a successful reply changes mLastMailAmount. A failed reply leaves it at its old
		// value.
		if (p_result.Result == 0)
		{
			mLastMailAmount = 10;			
		}

		HRSceneManager.GetInstance().ShowWaitingScene(false);
		// Runs whatever the result was, so the scene still finishes loading after a failed mail
		// request.
		SetMsgOverFlag(true);
	}

	private void AddItemReturn(Notification ev)
	{
		ResultData p_result = (ResultData)ev.data;

		if (p_result.Result == 0)
		{
			// Refreshes the list before InitItem(1), because mail rows read mListMailData by
			// index.
			mListMailData = HRLogicMail.GetInstance().GetListMailData();

			StringBuilder _st = new StringBuilder(PLocalization.Localize("UIMailBtnFriendMail"));
			_st.Append(":");
			_st.Append(mListMailData.Count.ToString());
			_st.Append("/");
			// The cap shown is a fixed 100. For example, 7 mails give "<localized text>:7/100".
			_st.Append(100.ToString());

			HRLogicMainUI.GetInstance().SetBottomTextState(_st.ToString());
		}

		// Clears the old rows now and clones a fresh template after one frame. InitItem(1) runs
		// even when the result was not 0, using whatever mail data is held.
		StartCoroutine(DeleteItem());
		InitItem(1);

		HRSceneManager.GetInstance().ShowWaitingScene(false);
	}

	private void RecommendedSceneInit(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);

		ResultData p_result = (ResultData)ev.data;

		if (p_result.Result == 0)
		{
			// Serves both the recommendation request and the search request, so search results
			// replace the recommended players.
			mListFriendTuan = HRLogicFriend.GetInstance().GetListFriends2();

			HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);
			InitItem(2);
		}
	}

	private void ReturnFriendInvitation(Notification ev)
	{
		ResultData p_result = (ResultData)ev.data;

		if (p_result.Result == 0)
		{
			// mNowDownBtnSmall3 was stored by the BtnSmall3 click before the request went out.
			// Disabling it marks that player as invited.
			JALTENORImageButton _jaltenor = mNowDownBtnSmall3.GetComponent<JALTENORImageButton>();

			_jaltenor.currentType = JALTENORImageButton.BTNTYPE.Disabled;
		}
	}

	private void RetrunFriendListInitData(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData p_result = (ResultData)ev.data;

		if (p_result.Result == 0)
		{
			// Stored before InitItem(3), which takes its row count from mListFriendData.
			mListFriendData = HRLogicFriend.GetInstance().GetListFriends();

			HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);

			StartCoroutine(DeleteItem());
			InitItem(3);

			StringBuilder _st = new StringBuilder(PLocalization.Localize("UIMailBtnFriendNum"));
			_st.Append(":");
			// The friend count comes from HRLogicFriend's list, which is the same source just
			// copied into mListFriendData.
			_st.Append(HRLogicFriend.GetInstance().GetListFriends().Count.ToString());
			_st.Append("/");
			_st.Append(100.ToString());

			HRLogicMainUI.GetInstance().SetBottomTextState(_st.ToString());
		}
	}

	private void GivingFriendGoodsReturn(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData p_result = (ResultData)ev.data;

		if (p_result.Result == 0)
		{
			// Stays null until a BtnAll click on tab 3 sets it.
			if (mBtnAll != null)
			{
				JALTENORImageButton _jaltenor = mBtnAll.GetComponent<JALTENORImageButton>();
				// Uses the same disabled sprite and hides the same "endurance" child as
				// InitItemData uses for a friend with IsEndurance == 1, so the button looks the
				// same after a redraw.
				_jaltenor.disabledSprite = "label_130_4";
				GameObject _ge = PublicFunction.GetComponentByLocalPath<Transform>(_jaltenor.gameObject, "endurance").gameObject;
				_jaltenor.currentType = JALTENORImageButton.BTNTYPE.Disabled;

				if (_ge != null)
				{
					_ge.SetActive(false);
				}
			}
		}
	}

	// 同意邀请好友到阵营里
	private void ReturnSceneAgreedAleadlyData(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData p_result = (ResultData)ev.data;

		if (p_result.Result == 0)
		{
			JALTENORImageButton _jaltenorImageButton1 = null;
			JALTENORImageButton _jaltenorImageButton2 = null;
			JALTENORImageButton _jaltenorImageButton3 = null;

			// All look-ups here are relative to mNowBtnObj, the row stored by the BtnSmall1 click.
			UILabel infoLable = PublicFunction.GetComponentByLocalPath<UILabel>(mNowBtnObj, "RoldInfo/Info");

			UILabel lableText = PublicFunction.GetComponentByLocalPath<UILabel>(mNowBtnObj, "BtnSmall3/Label");

			// Passing true includes inactive children, so buttons that are hidden can still be
			// found.
			Transform[] _Transform = mNowBtnObj.GetComponentsInChildren<Transform>(true);

			Transform _trans = null;

			// Matches on the name prefix, so a child whose name only starts with "BtnSmall1" also
			// counts. If several match, the last one wins.
			for (int i = 0, max = _Transform.Length; i < max; i++)
			{
				_trans = _Transform[i];
				
				if (_trans.gameObject.name.StartsWith("BtnSmall1"))
				{
					_jaltenorImageButton1 = _trans.gameObject.GetComponent<JALTENORImageButton>();
				}
				else if (_trans.gameObject.name.StartsWith("BtnSmall2"))
				{
					_jaltenorImageButton2 = _trans.gameObject.GetComponent<JALTENORImageButton>();
				}
				else if (_trans.gameObject.name.StartsWith("BtnSmall3"))
				{
					_jaltenorImageButton3 = _trans.gameObject.GetComponent<JALTENORImageButton>();
				}
			}

			if (_jaltenorImageButton3 == null)
			{
				Debug.LogError("你所寻找的按钮为空" + 10086);
			}

			// Leaves only a disabled BtnSmall3 with the agreed text, the same look InitItemData
			// gives an EMAILTYPE_ADDALLYHAVE mail.
			_jaltenorImageButton1.gameObject.SetActive(false);
			_jaltenorImageButton2.gameObject.SetActive(false);
			_jaltenorImageButton3.gameObject.SetActive(true);

			DeleteItem();

			infoLable.text = PLocalization.Localize("UIBottonContent1");
			lableText.text = PLocalization.Localize("UIBottonContent5");
			_jaltenorImageButton3.currentType = JALTENORImageButton.BTNTYPE.Disabled;
		}
	}

	// 拒绝邀请好友加入阵营
	private void ReturnSceneRefusedAleadlyData(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData p_result = (ResultData)ev.data;

		if (p_result.Result == 0)
		{
			JALTENORImageButton _jaltenorImageButton1 = null;
			JALTENORImageButton _jaltenorImageButton2 = null;
			// Found first by its exact path. The loop below replaces it with any child whose name
			// starts with "BtnSmall3".
			JALTENORImageButton _jaltenorImageButton3 = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mNowBtnObj, "BtnSmall3");

			UILabel infoLable = PublicFunction.GetComponentByLocalPath<UILabel>(mNowBtnObj, "RoldInfo/Info");

			UILabel lableText = PublicFunction.GetComponentByLocalPath<UILabel>(mNowBtnObj, "BtnSmall3/Label");

			Transform[] _Transform = mNowBtnObj.GetComponentsInChildren<Transform>(true);

			Transform _trans = null;
			
			for (int i = 0, max = _Transform.Length; i < max; i++)
			{
				_trans = _Transform[i];
				
				if (_trans.gameObject.name.StartsWith("BtnSmall1"))
				{
					_jaltenorImageButton1 = _trans.gameObject.GetComponent<JALTENORImageButton>();
				}
				else if (_trans.gameObject.name.StartsWith("BtnSmall2"))
				{
					_jaltenorImageButton2 = _trans.gameObject.GetComponent<JALTENORImageButton>();
				}
				else if (_trans.gameObject.name.StartsWith("BtnSmall3"))
				{
					_jaltenorImageButton3 = _trans.gameObject.GetComponent<JALTENORImageButton>();
				}
			}


			// Gives the row the look InitItemData uses for an EMAILTYPE_ADDALLYREFUSE mail: one
			// disabled button with the refused text.
			_jaltenorImageButton1.gameObject.SetActive(false);
			_jaltenorImageButton2.gameObject.SetActive(false);
			_jaltenorImageButton3.gameObject.SetActive(true);

			infoLable.text = PLocalization.Localize("UIBottonContent1");
			lableText.text = PLocalization.Localize("UIBottonContent6");
			_jaltenorImageButton3.currentType = JALTENORImageButton.BTNTYPE.Disabled;
		}
	}
	
	private void InitData(GameObject ui)
	{
		// PanelMove hosts the tab 1 and tab 3 lists, and PanelList hosts the tab 2 list. Each has
		// its own template Item and Items container.
		mGameObjectPanel = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMove").gameObject;
		mPanelListItem = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelList/Item").gameObject;
		mPanelListItems = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelList/Items").gameObject;
		mPanelList = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelList").gameObject; 

		mGameObjectItems = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMove/Items").gameObject;
		mItem = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMove/Item").gameObject;
		mItems = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMove/Items").gameObject;

		mBtnFriend1 = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(ui, "PanelMenu/AnchorTop/BtnFriend1");

		mErrorSprite = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMenu/AnchorTop/ErrorSprite").gameObject;
		mErrorSpriteLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelMenu/AnchorTop/ErrorSprite/Label");

		mInfo = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMenu/AnchorButtom/Info").gameObject;

		mSearch = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMenu/AnchorTop/Search").gameObject;
		mInputMessage = PublicFunction.GetComponentByLocalPath<UIInput>(ui, "PanelMenu/AnchorTop/Search/InputMessage");

		// Tab 2's panel stays hidden until InitItem(2) shows it.
		mPanelList.SetActive(false);

		// Each container gets one template copy before any wrap content is reset.
		ClonePanelListItem();
		CloneItem();

		if (mSearch != null)
		{
			mSearch.SetActive(false);
		}

		// The mail tab starts pressed. mNowDownMenuBtn remembers it so SetMenuTypeStytle can
		// release it on the next tab switch.
		if (mBtnFriend1 != null)
		{
			mBtnFriend1.currentType = JALTENORImageButton.BTNTYPE.Downed;
			mNowDownMenuBtn = mBtnFriend1;
		}

		SetType();
	}

	private void SetType()
	{
		// Shows the mail count line even when mFriendType picks tab 2 or 3.
		mListMailData = HRLogicMail.GetInstance().GetListMailData();

		StringBuilder _st = new StringBuilder(PLocalization.Localize("UIMailBtnFriendMail"));
		_st.Append(":");
		_st.Append(mListMailData.Count.ToString());
		_st.Append("/");
		_st.Append(100.ToString());

		HRLogicMainUI.GetInstance().SetBottomTextState(_st.ToString());

		// mType is set before InitItem so that InitItemData draws rows for the same tab.
		mType = mFriendType;
		InitItem(mFriendType);
	}

	/// <summary>
	/// Changes only the menu look, mType and the error and search widgets. The caller sends the
	/// data request that fills the list afterwards.
	/// </summary>
	private void SetMenuTypeStytle(int type, GameObject click)
	{
		DeleteItem();

		if (mNowDownMenuBtn != null)
		{
			mNowDownMenuBtn.currentType = JALTENORImageButton.BTNTYPE.Normal;
		}

		if (click != null)
		{
			JALTENORImageButton _btn = click.GetComponent<JALTENORImageButton>();
			
			if (_btn != null)
			{
				_btn.currentType = JALTENORImageButton.BTNTYPE.Downed;
				mNowDownMenuBtn = _btn;
			}
			else
			{
				Debug.LogError("Jaltenor Null");
			}
		}
		
		// The mail count comes from HRLogicMail's current list, which may still be the old one
		// until AddItemReturn arrives. With 0 mails the error sprite shows the UIFriendError text.
		if (type == 1)
		{
			mType = 1;
			int listMailDataValue = 0;
			listMailDataValue = HRLogicMail.GetInstance().GetListMailData().Count;
			
			if (listMailDataValue > 0)
			{
				mErrorSprite.SetActive(false);
			}
			else
			{
				mErrorSprite.SetActive(true);
				mErrorSpriteLabel.text = PLocalization.Localize("UIFriendError");
			}
		}
		else if (type == 2)
		{
			mType = 2;
			mErrorSprite.SetActive(false);
		}
		else if (type == 3)
		{
			mType = 3;
			mErrorSprite.SetActive(false);
		}
		
		// The search box replaces the bottom info node on tab 2 only.
		if (type == 2)
		{
			mInfo.SetActive(false);
			mSearch.SetActive(true);
		}
		else
		{
			mInfo.SetActive(true);
			mSearch.SetActive(false);
		}
	}

	/// <summary>
	/// Tabs 1 and 3 share the PanelMove wrap content, which is set up only when itemMaxNum &gt; 0.
	/// Tab 2 leaves itemMaxNum at 0, so only its own PanelList block runs, even for an empty list.
	/// </summary>
	private void InitItem(int type)
	{
		int itemMaxNum = 0;
		if (type == 1)
		{
			mPanelList.SetActive(false);
			mGameObjectPanel.SetActive(true);

			// Counts HRLogicMail's list while rows index mListMailData. Callers fill both from the
			// same GetListMailData call just before.
			itemMaxNum = HRLogicMail.GetInstance().GetListMailData().Count;
			
			if (itemMaxNum > 0)
			{
				mErrorSprite.SetActive(false);
			}
			else
			{
				// Only the text is set here. Showing the sprite for an empty mailbox is left to
				// SetMenuTypeStytle.
				mErrorSpriteLabel.text = PLocalization.Localize("UIFriendError");
			}
		}
		else if (type == 2)
		{
			mPanelList.SetActive(true);
			mGameObjectPanel.SetActive(false);

			mErrorSprite.SetActive(false);

			JALTENORWrapContent jaltenor = mPanelListItems.GetComponent<JALTENORWrapContent>();
			
			// RecommendedSceneInit assigned mListFriendTuan from this same call just before, so
			// the count matches the rows InitItemData reads.
			jaltenor.maxNum = HRLogicFriend.GetInstance().GetListFriends2().Count;
			jaltenor.first = 0;
			// first = 0 starts the list at index 0. Setting the callbacks on each reset routes row
			// painting and clicks back into this class.
			jaltenor.updateItemCallback = InitItemData;
			jaltenor.clickCallback = DealClickUIButton;
			jaltenor.Reset(false,true);
		}
		else
		{
			mErrorSprite.SetActive(false);
			mPanelList.SetActive(false);
			mGameObjectPanel.SetActive(true);

			itemMaxNum = mListFriendData.Count;
		}

		if (itemMaxNum > 0)
		{
			JALTENORWrapContent jaltenor = mGameObjectItems.GetComponent<JALTENORWrapContent>();

			// Clears the PanelMove rows before the wrap content is reset with the new count.
			StartCoroutine(DeleteItem());
			
			jaltenor.maxNum = itemMaxNum;
			jaltenor.first = 0;
			jaltenor.updateItemCallback = InitItemData;
			jaltenor.clickCallback = DealClickUIButton;
			jaltenor.Reset(false,true);
		}
	}
	

	/// <summary>
	/// Called by JALTENORWrapContent for each visible row, with index into the current tab's list.
	/// btnSmall1 to btnSmall3 are fields that are overwritten for every row, so they only point to
	/// the row being drawn.
	/// </summary>
	private void InitItemData(GameObject item, int index)
	{
		// Searches inactive children too, because the previous use of this recycled row may have
		// hidden a button.
		foreach (Transform _trans in item.GetComponentsInChildren<Transform>(true))
		{
			if (_trans.name == "BtnSmall1")
			{
				btnSmall1 = _trans.GetComponent<JALTENORImageButton>();
			}
			else if (_trans.name == "BtnSmall2")
			{
				btnSmall2 = _trans.GetComponent<JALTENORImageButton>();
			}
			else if (_trans.name == "BtnSmall3")
			{
				btnSmall3 = _trans.GetComponent<JALTENORImageButton>();
			}
		}

		GameObject BtnAll = PublicFunction.GetComponentByLocalPath<Transform>(item, "BtnAll").gameObject;

		UISprite spriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");
		UILabel lableLv = PublicFunction.GetComponentByLocalPath<UILabel>(item, "RoldInfo/Lv");
		UILabel lableName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "RoldInfo/Name");
		UILabel lableInfo = PublicFunction.GetComponentByLocalPath<UILabel>(item, "RoldInfo/Info");
		UILabel lableCombat = PublicFunction.GetComponentByLocalPath<UILabel>(item, "Combat");
		GameObject endurance = PublicFunction.GetComponentByLocalPath<Transform>(item, "BtnAll/endurance").gameObject;
		UILabel lableText = PublicFunction.GetComponentByLocalPath<UILabel>(item, "BtnSmall3/Label");

		// Combat and endurance start hidden on every draw. Only the tab branches that need them
		// turn them back on.
		lableCombat.gameObject.SetActive(false);
		endurance.gameObject.SetActive(false);

		if (mType == 1)
		{
			// 邮件类型
			LogicMailData data = mListMailData[index];

			// The row's name is how clicks find their data. Row 4 is named "4", so a BtnSmall1
			// click inside it parses "4" from its parent and reads mListMailData[4].
			item.name = index.ToString();

			// Mail types that match no branch below keep all three buttons hidden.
			btnSmall1.gameObject.SetActive(false);
			btnSmall2.gameObject.SetActive(false);
			btnSmall3.gameObject.SetActive(false);

			// 20请求加入阵营
			if (data.MailTypeId == (int)EMAILTYPE.EMAILTYPE_ADDALLY)
			{
				btnSmall1.gameObject.SetActive(true);
				btnSmall2.gameObject.SetActive(true);
				btnSmall3.gameObject.SetActive(false);

				lableInfo.text = PLocalization.Localize("UIBottonContent1");
			}
			// 21同意请求好友加入阵营
			else if (data.MailTypeId == (int)EMAILTYPE.EMAILTYPE_ADDALLYHAVE)
			{
				lableInfo.text = PLocalization.Localize("UIBottonContent1");
				lableText.text = PLocalization.Localize("UIBottonContent5");
				btnSmall3.currentType = JALTENORImageButton.BTNTYPE.Disabled;

				btnSmall1.gameObject.SetActive(false);
				btnSmall2.gameObject.SetActive(false);
				btnSmall3.gameObject.SetActive(true);
			}
			// 22拒绝请求好友加入阵营
			else if (data.MailTypeId == (int)EMAILTYPE.EMAILTYPE_ADDALLYREFUSE)
			{
				lableInfo.text = PLocalization.Localize("UIBottonContent1");
				lableText.text = PLocalization.Localize("UIBottonContent6");
				btnSmall3.currentType = JALTENORImageButton.BTNTYPE.Disabled;

				btnSmall1.gameObject.SetActive(false);
				btnSmall2.gameObject.SetActive(false);
				btnSmall3.gameObject.SetActive(true);
			}
			// 23赠送体力
			else if (data.MailTypeId == (int)EMAILTYPE.EMAILTYPE_GIVEGOODS)
			{
				string _stt = PLocalization.Localize("UIBottonContent2");
				// GetContentParamFromList returns null when the parameter is missing, and
				// string.Format writes a null argument as an empty string.
				lableInfo.text = string.Format(_stt, GetContentParamFromList(data.ListContentParam, 0));
			}
			// 25扣除体力
			else if (data.MailTypeId == (int)EMAILTYPE.EMAILTYPE_SUBGOODS)
			{
				string _st2 = PLocalization.Localize("UIBottonContent3");
				lableInfo.text = string.Format(_st2, GetContentParamFromList(data.ListContentParam, 0));
			}
			// 26给了1点体力
			else if (data.MailTypeId == (int)EMAILTYPE.EMAILTYPE_ACTIVITY)
			{
				string _st3 = PLocalization.Localize("UIBottonContent4");
				lableInfo.text = string.Format(_st3, GetContentParamFromList(data.ListContentParam, 0));
			}
			
			BtnAll.SetActive(false);
			// "[b]" is NGUI's bold markup. The name comes from the first content parameter, the
			// same value used in the message text.
			lableName.text = "[b]" + GetContentParamFromList(data.ListContentParam, 0);
			lableLv.text = "[b]" + data.Lv;
			// Boy is set first and then replaced when Sex is anything but 1. For example, Sex 0 or
			// 2 ends up as Girl.
			HRLogicFriend.GetInstance().SetHeadSprite(spriteIcon, ROLESEXTYPE.Boy);
			if (data.Sex != 1)
			{
				HRLogicFriend.GetInstance().SetHeadSprite(spriteIcon, ROLESEXTYPE.Girl);
			}
		}
		else if (mType == 2)
		{
			FriendData data = mListFriendTuan[index];
			BtnAll.SetActive(false);
			btnSmall1.gameObject.SetActive(false);
			btnSmall2.gameObject.SetActive(false);
			btnSmall3.gameObject.SetActive(true);
			lableCombat.gameObject.SetActive(true);
			lableCombat.text = PLocalization.Localize("UIFriendCombat");
			lableName.text = data.FriendName;
			lableLv.text = data.Quality.ToString();
			// Shows Damage after a colon. The Combat label is switched on just above to go with
			// it.
			lableInfo.text = "     :" + data.Damage.ToString();

			item.name = index.ToString();

			if (data.Sex == 1)
			{
				HRLogicFriend.GetInstance().SetHeadSprite(spriteIcon, ROLESEXTYPE.Boy);
			}
			else
			{
				HRLogicFriend.GetInstance().SetHeadSprite(spriteIcon, ROLESEXTYPE.Girl);
			}

			// Reset on every draw, because a recycled row may still hold the Disabled state left
			// by an invitation on another player.
			JALTENORImageButton jaltenor = btnSmall3.GetComponent<JALTENORImageButton>();
			jaltenor.currentType = JALTENORImageButton.BTNTYPE.Normal;
		}
		else if (mType == 3)
		{
			// Friend rows show only the gift button BtnAll, plus its endurance marker.
			BtnAll.SetActive(true);
			btnSmall3.gameObject.SetActive(false);
			btnSmall1.gameObject.SetActive(false);
			btnSmall2.gameObject.SetActive(false);
			endurance.SetActive(true);

			FriendData data = mListFriendData[index];
			
			lableName.text = data.FriendName;
			lableLv.text = data.Quality.ToString();

			// Only Online == 1 counts as online; any other value shows the second label.
			if (data.Online == 1)
			{
				lableInfo.text = PLocalization.Localize("UIFriendLabelOnline1");
			}
			else
			{
				lableInfo.text = PLocalization.Localize("UIFriendLabelOnline2");
			}

			item.name = index.ToString();
			
			if (data.Sex == 1)
			{
				HRLogicFriend.GetInstance().SetHeadSprite(spriteIcon, ROLESEXTYPE.Boy);
			}
			else
			{
				HRLogicFriend.GetInstance().SetHeadSprite(spriteIcon, ROLESEXTYPE.Girl);
			}

			// 是否已经送过友情点
			if (data.IsEndurance == 1)
			{
				JALTENORImageButton jaltenor = BtnAll.GetComponent<JALTENORImageButton>();
				jaltenor.disabledSprite = "label_130_4";
				GameObject _ge = PublicFunction.GetComponentByLocalPath<Transform>(jaltenor.gameObject, "endurance").gameObject;
				jaltenor.currentType = JALTENORImageButton.BTNTYPE.Disabled;

				if (_ge != null)
				{
					_ge.SetActive(false);
				}
			}
			else
			{
				JALTENORImageButton jaltenor = BtnAll.GetComponent<JALTENORImageButton>();
				jaltenor.currentType = JALTENORImageButton.BTNTYPE.Normal;
				
				GameObject _ge = PublicFunction.GetComponentByLocalPath<Transform>(jaltenor.gameObject, "endurance").gameObject;

				if (_ge != null)
				{
					_ge.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// 此方法用来删掉WrapContent的子物体
	/// 删除排序列表
	/// </summary>
	/// <returns></returns>
	private IEnumerator DeleteItem()
	{
		// Waits one frame after destroying the old rows, then clones a new template copy.
		PublicFunction.DestoryTargeAllChildren(mGameObjectItems);

		yield return 1;
		
		CloneItem();
	}

	private void CloneItem()
	{
		// Setting transform.parent keeps the world transform, so the local position, scale and
		// rotation are copied from the template afterwards to put the clone where the template
		// sits.
		if (mItem != null)
		{
			GameObject ge = Instantiate(mItem) as GameObject;
			ge.transform.parent = mItems.transform;
			ge.transform.localPosition = mItem.transform.localPosition;
			ge.transform.localScale = mItem.transform.localScale;
			ge.transform.localEulerAngles = mItem.transform.localEulerAngles;
		}
	}

	private void ClonePanelListItem()
	{
		if (mPanelListItem != null)
		{
			GameObject ge = Instantiate(mPanelListItem) as GameObject;
			ge.transform.parent = mPanelListItems.transform;
			ge.transform.localPosition = mPanelListItem.transform.localPosition;
			ge.transform.localScale = mPanelListItem.transform.localScale;
			ge.transform.localEulerAngles = mPanelListItem.transform.localEulerAngles;
		}
	}

	/// <summary>
	/// Returns null for a null list or an index out of range. For example, key 0 on an empty list
	/// gives null.
	/// </summary>
	private string GetContentParamFromList(List<string> listContentParam, int key)
	{
		if (listContentParam == null)
		{
			return null;
		}

		if ((key >= 0) && (key < listContentParam.Count))
		{
			return listContentParam[key];
		}

		return null;
	}

	/// <summary>
	/// Handles menu clicks and the row clicks forwarded by JALTENORWrapContent. Row buttons read their
	/// index from the parent row's name. If int.TryParse fails, value stays 0.
	/// </summary>
	private void DealClickUIButton(GameObject click)
	{
		// 推荐好友
		if (click.name.Equals("BtnFriend2"))
		{
			// Clicking the tab that is already shown sends no second request.
			if (mType == 2)
			{
				return;
			}
			
			SetMenuTypeStytle(2, click);
			
			// The reply fills mListFriendTuan and draws tab 2 through RecommendedSceneInit.
			HRLogicFriend.GetInstance().RecommendedFriendInit("RecommendedSceneInit");
		}
		// 邮件列表
		else if (click.name.Equals("BtnFriend1"))
		{
			StartCoroutine(DeleteItem());

			SetMenuTypeStytle(1, click);
			mLastMailAmount = 0;
			// Always asks with an amount of 0. The reply is handled by AddItemReturn, not by the
			// first-load handler.
			HRLogicMail.GetInstance().SendGetMailInitData("AddItemReturn", 13, 0);
		}
        // 我的好友
        else if (click.name.Equals("BtnFriend3"))
		{
			StartCoroutine(DeleteItem());
 
 			SetMenuTypeStytle(3, click);
 			HRLogicFriend.GetInstance().SendFriendsInit("RetrunFriendListInitData", true);
		}
		// 邀请好友
		else if (click.name.Equals("BtnSmall3"))
		{
			int value = 0;
			int.TryParse(click.transform.parent.name, out value);

			// Stored so that ReturnFriendInvitation knows which button to disable.
			mNowDownBtnSmall3 = click;

			HRLogicFriend.GetInstance().SendFriendsSendFriendInvitation("ReturnFriendInvitation", 0, mListFriendTuan[value].FriendId, string.Empty);
		}
		// 搜索好友
		else if (click.name.Equals("BtnSearch"))
		{
			UILabel uiLabel = mInputMessage.label;

			if (uiLabel != null)
			{
				// If the input label still shows the UIFriendLabelNicknames1 text, no search is
				// sent and a warning appears.
				if (uiLabel.text == PLocalization.Localize("UIFriendLabelNicknames1"))
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIFriendLabelNicknames2"));
				}
				else
				{
					// The search reply goes to RecommendedSceneInit, so the matches replace tab
					// 2's rows.
					HRLogicFriend.GetInstance().SetSearchTag(1);
					DeleteItem();
					HRLogicFriend.GetInstance().SendFriendsSendFriendSearch("RecommendedSceneInit", uiLabel.text);
				}
			}
		}
		// 赠送友情点
		else if (click.name.Equals("BtnAll"))
		{
			// Gifts are only sent from tab 3, whose rows are the only ones showing BtnAll.
			if (mType == 3)
			{
				int value = 0;
				int.TryParse(click.transform.parent.name, out value);

				mBtnAll = click.transform.gameObject;

				if (mListFriendData[value] != null)
				{
					HRLogicFriend.GetInstance().SetDownFriendData(mListFriendData[value]);
					
					// The row index is sent together with both role ids. GivingFriendGoodsReturn
					// later restyles mBtnAll.
					HRLogicFriend.GetInstance().GivingFriendGoods(mListFriendData[value].FriendId, HRLogicRole.GetInstance().GetMainRoleData().RoleId, value, "GivingFriendGoodsReturn");
				}
			}
		}
		else if (click.name.StartsWith("BtnSmall1"))
		{
			int value = 0;
			// The overlay is hidden by ReturnSceneAgreedAleadlyData.
			HRSceneManager.GetInstance().ShowWaitingScene(true);
			int.TryParse(click.transform.parent.name, out value);
			LogicMailData data = mListMailData[value];
			HRLogicFriend.GetInstance().SendFriendAgreeToInvite(HRLogicRole.GetInstance().GetMainRoleData().RoleId, data.PlayerOrCombatOrUnionId, "ReturnSceneAgreedAleadlyData", data.MailId);

			// The clicked row is stored so the reply handler can rewrite it.
			mNowBtnObj = click.transform.parent.gameObject;
		}
		// 拒绝加入阵营
		else if (click.name.StartsWith("BtnSmall2"))
		{
			int value = 0;
			HRSceneManager.GetInstance().ShowWaitingScene(true);
			int.TryParse(click.transform.parent.name, out value);
			
			LogicMailData data = mListMailData[value];
			HRLogicFriend.GetInstance().SendFriendRefusedToRequests(HRLogicRole.GetInstance().GetMainRoleData().RoleId, data.PlayerOrCombatOrUnionId, "ReturnSceneRefusedAleadlyData", data.MailId);

			mNowBtnObj = click.transform.parent.gameObject;
		}
		// 发送消息
		else if (click.name.Equals("BtnMessage"))
		{
			int value = 0;
			int.TryParse(click.transform.parent.name, out value);

			// The message button does nothing on the mail tab.
			if (mType == 1)
			{
				return;
			}
			else if (mType == 2)
			{
				// 推荐好友
				HRLogicChat.GetInstance().OpenFriendInfo(mListFriendTuan[value].FriendId);
				// Recommended players open through OpenFriendInfo with chat info type 2. Friends
				// are first stored with SetDownFriendData and open through OpenFriendInfos with
				// type 1.
				HRLogicChat.GetInstance().mChatInfoType = 2;
			}
			else
			{
				// 私聊
				HRLogicFriend.GetInstance().SetDownFriendData(mListFriendData[value]);
				HRLogicChat.GetInstance().OpenFriendInfos(mListFriendData[value].FriendId);
				HRLogicChat.GetInstance().mChatInfoType = 1;
			}
		}
	}
}
