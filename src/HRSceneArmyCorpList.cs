/*
 * Shows a scrollable list of army corps in which the player can search by name, load further
 * pages, join or cancel a join request, and see a cooldown timer. OnInitMsgData subscribes to nine
 * reply notifications and requests page 1. Its reply sets mInitFlag on success or destroys the
 * scene on failure, then marks the message phase done. OnInitSceneData caches the UI components,
 * sets up the shared main-UI frame and calls InitPanelList, which sizes mWrap to the logic's list
 * and binds OnInitMoveItemData to fill each visible row. Each row is renamed to its corps id, so
 * click handlers parse that id back from the row name. mDicItems lets the join and cancel replies
 * relabel the right row's button.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;
using Ionic.Zip;
using LitJson;

/// <summary>
/// 军团相关的列表
/// </summary>
public class HRSceneArmyCorpList : GTScene 
{
	// 滑动列表组件
	private UIScrollView mUIScrollView;
	// 查找军团名称的文本输入框
	private UIInput mInputFindArmyCorpName;
	// item物体
	private GameObject mItem;
	// 更多Item按钮
	private GameObject mBtnItemMore;
	// 保存当前UI显示的item
	private Dictionary<int, GameObject> mDicItems = new Dictionary<int, GameObject>();
	// 保存当前UI显示的item对应关系
	private Dictionary<int, int> mDicIdAndIndex = new Dictionary<int, int>();
	// 军团CD时间
	private UILabel mLabelCDTime;
	private UILabel mLabelTimeTitle;
	// 军团List
	private JALTENORWrapContent mWrap;
	// 初始消息完毕
	private bool mInitFlag = false;
	// 军团排名
	private UISprite mRank;

	protected override void OnStart()
	{
		base.OnStart();
		
		if(DebugLogSwitch)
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

		// The labels stay visible while the logic reports a cooldown string and are hidden when it
		// returns null.
		if(mLabelCDTime != null && HRLogicArmyCorp.GetInstance().GetArmyCorpCDTime() != null)
		{
			if(!mLabelCDTime.gameObject.activeSelf)
			{
				mLabelCDTime.gameObject.SetActive(true);
			}
			if(!mLabelTimeTitle.gameObject.activeSelf)
			{
				mLabelTimeTitle.gameObject.SetActive(true);
			}
			mLabelCDTime.text = HRLogicArmyCorp.GetInstance().GetArmyCorpCDTime();
		}
		else if(mLabelCDTime != null)
		{
			// This branch dereferences both labels, so it runs only once OnInitSceneData has
			// assigned them.
			if(mLabelCDTime.gameObject.activeSelf)
			{
				mLabelCDTime.gameObject.SetActive(false);
			}
			if(mLabelTimeTitle.gameObject.activeSelf)
			{
				mLabelTimeTitle.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 响应UI物体点击事件
	/// </summary>
	/// <param name="click">Click.</param>
	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
		
		// An empty search box shows a warning and sends nothing; otherwise page 1 of the search is
		// requested and the reply rebuilds the whole list.
		if(click.name == "BtnFind")
		{
			string value = mInputFindArmyCorpName.value;
			if(value == string.Empty)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRSceneArmyCorpList3"));
				return;
			}
			HRLogicArmyCorp.GetInstance().SendArmyCorpFindListData(1, value, "ReturnArmyCorpFindListData");
		}
		else if(click.name == "BtnItemMore")
		{
			// The next page number is the logic's sent-page count plus ADD_ONE; in search mode the
			// stored search name is sent again, so paging stays within the search results.
			if(HRLogicArmyCorp.GetInstance().GetIsFindFlag())
			{
				HRLogicArmyCorp.GetInstance().SendArmyCorpFindListData(HRLogicArmyCorp.GetInstance().GetSendArmyCorpNum() + HRDefine.ADD_ONE, 
				                                                       HRLogicArmyCorp.GetInstance().GetFinArmyCorpName(), "ReturnMoreArmyCorpList");
			}
			else
			{
				HRLogicArmyCorp.GetInstance().SendArmyCorpListInitData(HRLogicArmyCorp.GetInstance().GetSendArmyCorpNum() + HRDefine.ADD_ONE, "ReturnMoreArmyCorpList");
			}
		}
	}

	private void ReturnShowSceneCreate(Notification ev)
	{
		// Reply from the create dialog: the corps main scene is loaded in place of this list.
		HRLogicArmyCorp.GetInstance().LoadArmyCorpMainScene(this);
	}

	private void ReturnArmyCorpFindListData(Notification ev)
	{
		InitPanelList();
	}

	private void ReturnMoreArmyCorpList(Notification ev)
	{
		if(mUIScrollView != null)
		{
			// 这个地方因为wrap的要求，一次加载一定的数量到list中，此方法可行，但是，如果一次加载，超过maxnum，则不会再增加item。故，确定wrap的maxNum是必要条件
			for(int i = 0; i < HRLogicArmyCorp.GetInstance().GetCreateArmyCorpListNum(); i++)
			{
				mWrap.AppentItem(1);
			}
			// The "more" button stays visible only while the logic reports that further corps can
			// be loaded.
			if(HRLogicArmyCorp.GetInstance().JudgeArmyCorpIsCreate())
			{
				if(mBtnItemMore != null)
				{
					mBtnItemMore.SetActive(true);
				}
			}
			else
			{
				if(mBtnItemMore != null)
				{
					mBtnItemMore.SetActive(false);
				}
			}
		}
	}
	
	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	/// <summary>
	/// 初始化场景
	/// </summary>
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/ArmyCorp/PanelArmycorpList.prefab");
		// Registers as the list scene type only when the player already belongs to a corps
		// (non-zero id).
		if(HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Id != 0)
		{
			HRLogicArmyCorp.GetInstance().SetArmycorpSceneType(PublicClass.ARMYCORPSCENETYPE.ARMYCORPLIST, this);
		}
		else
		{
		}

	}
	
	protected override void OnInitMsgData()
	{
		RegisterMessage();
		base.OnInitMsgData();
		
		// Requests page 1; the reply is ReturnArmyCorpInitData.
		HRLogicArmyCorp.GetInstance().SendArmyCorpListInitData(1, "ReturnArmyCorpInitData");
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if(mUI != null)
		{
			// If the initial reply has already arrived with a failure, the scene is destroyed
			// before any UI is touched; ReturnArmyCorpInitData covers the case where the UI
			// already exists when the failure arrives.
			if(GetMsgOverFlag() && !mInitFlag)
			{
				GTSceneManager.GetInstance().DestoryScene(this);
				return;
			}
			// These child paths must exist in the prefab, because the results are dereferenced
			// below without null checks.
			mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove/Items");
			mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
			mInputFindArmyCorpName = mUI.GetComponentInChildren<UIInput>();
			mInputFindArmyCorpName.defaultText = PLocalization.Localize("UIArmyCorpAdministrationAddFriends105");
			mItem = PublicFunction.GetComponentByLocalPath<Transform>(mUIScrollView.gameObject, "Items/Item").gameObject;
			mBtnItemMore = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove/BtnItemMore").gameObject;
			mLabelCDTime = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "GroupBottom/LabelCDTime");
			mLabelTimeTitle = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "GroupBottom/LabelTimeTitle");
			// The cooldown labels start hidden; OnSecondUpdate shows them once the logic has a
			// cooldown string.
			mLabelCDTime.gameObject.SetActive(false);
			mLabelTimeTitle.gameObject.SetActive(false);
			JALTENORImageButton[] imageBtns = mUI.GetComponentsInChildren<JALTENORImageButton>();
			for(int i = imageBtns.Length - HRDefine.SUBTRACT_ONE; i >= 0; i--)
			{
				JALTENORImageButton item = imageBtns[i];
				// The create button is hidden when the player already has a corps id.
				if(item.name == "BtnCreate")
				{
					if(HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Id != 0)
					{
						item.gameObject.SetActive(false);
					}
					else
					{
						item.gameObject.SetActive(true);
					}
				}
			}
			
			HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
			HRLogicMainUI.GetInstance().SetBottomBtnState(false);
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
			HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
			HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
			HRLogicMainUI.GetInstance().SetTopLineState(true);
			HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIArmyCorpMainScenelanbel18"));
			HRLogicMainUI.GetInstance().SetTopButtonState(null);
			HRLogicMainUI.GetInstance().SetBottomTextState(null);
			// The back and home buttons both end in ReturnBack.
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ReturnBack);
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ReturnHome);
			int state = HRLogicArmyCorp.GetInstance().GetOtherState();
			// The centre create button is interactive only when the logic's other-state is 0; its
			// callback opens the create dialog.
			if(state == 0)
			{
				HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UIArmyCorpMainScenelanbel29"), Create);
			}
			else
			{
				HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, PLocalization.Localize("UIArmyCorpMainScenelanbel29"), Create);
			}
			HRLogicMainUI.GetInstance().ShowPublicScene();
			
			InitPanelList();
		}
	}

	/// <summary>
	/// 注册消息，监听消息中心的消息
	/// </summary>
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpInitData");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMoreArmyCorpList");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpFindListData");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnShowSceneCreate");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnCancelArmyCorp");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendAddArmyCorp");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendArmyCorpListInitData");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnCancelArmyCorp1");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendAddArmyCorp1");
	}

	/// <summary>
	/// Success of a join sent with this reply name reloads page 1, and
	/// ReturnSendArmyCorpListInitData rebuilds the list.
	/// </summary>
	private void ReturnSendAddArmyCorp(Notification ev)
	{
		ResultData resu = (ResultData)(ev.data);
		if(resu.Result == 0)
		{
			HRLogicArmyCorp.GetInstance().SendArmyCorpListInitData(1, "ReturnSendArmyCorpListInitData");
		}
	}

	/// <summary>
	/// Same reload as ReturnSendAddArmyCorp, for the cancel-join reply.
	/// </summary>
	private void ReturnCancelArmyCorp(Notification ev)
	{
		ResultData resu = (ResultData)(ev.data);
		if(resu.Result == 0)
		{
			HRLogicArmyCorp.GetInstance().SendArmyCorpListInitData(1, "ReturnSendArmyCorpListInitData");
		}
	}

	/// <summary>
	/// 返回军团列表
	/// </summary>
	/// <param name="ev">Ev.</param>
	private void ReturnSendArmyCorpListInitData(Notification ev)
	{
		ResultData resu = (ResultData)(ev.data);
		if(resu.Result == 0)
		{
			InitPanelList();
		}
	}

	private void ReturnBack(GameObject obj)
	{
		// 如果军团状态是待加入或未创建,那么点返回时,返回到首页
		int state = HRLogicArmyCorp.GetInstance().GetOtherState();
		// A player without a corps always goes back to the home scene, whatever the other-state
		// says.
		if(HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Id == 0)
		{
			state = 0;
		}
		if(state == 0)
		{
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, this, true);
			HRLogicMainUI.GetInstance().ClosePublicScene();
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(true);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(true);
			HRLogicMainUI.GetInstance().SetBottomBtnState(true);
			HRLogicMainUI.GetInstance().SetSpriteBlackState(false);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
			HRLogicMainUI.GetInstance().SetScrollBarState(null);
			HRLogicMainUI.GetInstance().SetTopLineState(false);
			HRLogicMainUI.GetInstance().SetTopTitleState(null);
			HRLogicMainUI.GetInstance().SetTopButtonState(null);
			HRLogicMainUI.GetInstance().SetBottomTextState(null);
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "btn_130_n", null);
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "btn_131_n", null);
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
		}
		else
		{
			// Any other state returns to the corps main scene, keeps chat visible and also hides
			// the main top bar.
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpMainScene), PANELTYPE.PanelScene, true, this, true);
			HRLogicMainUI.GetInstance().ClosePublicScene();
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(true);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
			HRLogicMainUI.GetInstance().SetBottomBtnState(false, true);
			HRLogicMainUI.GetInstance().SetSpriteBlackState(false);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
			HRLogicMainUI.GetInstance().SetScrollBarState(null);
			HRLogicMainUI.GetInstance().SetTopLineState(false);
			HRLogicMainUI.GetInstance().SetTopTitleState(null);
			HRLogicMainUI.GetInstance().SetTopButtonState(null);
			HRLogicMainUI.GetInstance().SetBottomTextState(null);
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "btn_130_n", null);
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "btn_131_n", null);
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
			HRLogicMainUI.GetInstance().SetMainTopSceneState(false);
		}
		
	}

	private void ReturnHome(GameObject obj)
	{
		// Home behaves exactly like back.
		ReturnBack(obj);
	}

	private void Create(GameObject obj)
	{
		// The create dialog replies with ReturnShowSceneCreate.
		HRLogicArmyCorpBoxManager.GetInstance().ShowSceneCreate("ReturnShowSceneCreate");
	}

	/// <summary>
	/// 返回军团初始化面板列表的信息.
	/// </summary>
	/// <param name="ev">Ev.</param>
	private void ReturnArmyCorpInitData(Notification ev)
	{
		ResultData resu = (ResultData)(ev.data);
		if(resu.Result == 0)
		{
			mInitFlag = true;
		}
		else
		{
			// On failure the scene is destroyed right away only if its UI is already loaded;
			// otherwise the check in OnInitSceneData destroys it.
			mInitFlag = false;
			if(mUI != null)
			{
				GTSceneManager.GetInstance().DestoryScene(this);
			}
		}
		// Set in both outcomes so scene initialisation is not held back by a failed request.
		SetMsgOverFlag(true);
	}
	
	/// <summary>
	/// 刷新屏幕上军团列表的信息
	/// </summary>
	private void InitPanelList()
	{
		if(mUIScrollView != null)
		{
			if(mWrap != null)
			{
				// The wrap's row capacity is set to the current list count; appending more rows
				// than this capacity later has no effect.
				mWrap.maxNum = HRLogicArmyCorp.GetInstance().GetListArmyCorpData().Count;
				mWrap.first = 0.0f;
				mWrap.updateItemCallback = OnInitMoveItemData;
				mWrap.clickCallback = OnClickPanelButton;
				if(HRLogicArmyCorp.GetInstance().JudgeArmyCorpIsCreate())
				{
					// When more corps can be loaded, the "more" button is attached after the last
					// row and shown; otherwise it is detached and hidden.
					mWrap.groupAfterEnd = mBtnItemMore.transform;
					mBtnItemMore.SetActive(true);
				}
				else
				{
					mWrap.groupAfterEnd = null;
					mBtnItemMore.SetActive(false);
				}
				mWrap.Reset(true, true);
			}

			if(mItem != null)
			{
				JALTENORImageButton btn = mItem.GetComponentInChildren<JALTENORImageButton>();
				if(btn != null)
				{
					// The template row's join button is shown only to players without a corps.
					if(HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Id == 0)
					{
						btn.gameObject.SetActive(true);
					}
					else
					{
						btn.gameObject.SetActive(false);
					}
				}
			}
			if(HRLogicArmyCorp.GetInstance().JudgeArmyCorpIsCreate())
			{
				if(mBtnItemMore != null)
				{
					mBtnItemMore.SetActive(true);
				}
			}
			else
			{
				if(mBtnItemMore != null)
				{
					mBtnItemMore.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// 滚动条滑动回调
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="index">Index.</param>
	private void OnInitMoveItemData(GameObject item, int index)
	{
		List<PublicClass.ArmyCorpData> armyCorpList = HRLogicArmyCorp.GetInstance().GetListArmyCorpData();
		// An index at or past the list count has no data behind it, so the row is removed from the
		// wrap instead of being filled.
		if(armyCorpList.Count > index)
		{
			PublicClass.ArmyCorpData armyCorp = HRLogicArmyCorp.GetInstance().GetArmyCorpDataByArmyCorpId(armyCorpList[index].Id);
			if(armyCorp != null)
			{
				// Adds or overwrites the mapping so the join and cancel replies can find the row
				// currently showing this corps.
				if(!mDicItems.ContainsKey(armyCorp.Id))
				{
					mDicItems.Add(armyCorp.Id, item);
					mDicIdAndIndex.Add(armyCorp.Id, index);
				}
				else
				{
					mDicItems[armyCorp.Id] = item;
					mDicIdAndIndex[armyCorp.Id] = index;
				}
				
				// If the row has no SpriteRank, mRank keeps the previous row's sprite and the rank
				// switch below changes that sprite.
				UISprite[] sprites = item.GetComponentsInChildren<UISprite>();
				for(int j = 0; j < sprites.Length; j++)
				{
					if(sprites[j].gameObject.name == "SpriteRank")
					{
						mRank = sprites[j];
					}
				}

				UILabel[] labels = item.GetComponentsInChildren<UILabel>(true);
				// The row takes the corps id as its name; OnClickPanelButton reads it back from
				// the clicked button's parent, so buttons must sit directly under the row.
				item.name = armyCorp.Id.ToString();
				JALTENORImageButton btn = item.GetComponentInChildren<JALTENORImageButton>();
				if(btn != null && btn.label != null)
				{
					// StateFlag 0 shows the join text; any other value shows the cancel text.
					// OnClickPanelButton branches on the same flag.
					if(armyCorp.StateFlag == 0)
					{
						btn.label.text = PLocalization.Localize("UIHRPanelArmyCorpList1");
					}
					else
					{
						btn.label.text = PLocalization.Localize("UIHRPanelArmyCorpList2");
					}
				}

				for(int i = labels.Length - HRDefine.SUBTRACT_ONE; i >= 0; i--)
				{
					UILabel label = labels[i];
					if(label.name == "LabelName")
					{
						label.text = armyCorp.Name;
					}
					else if(label.name == "LabelMemberNum")
					{
						// Shows online over total members, for example "12/30".
						label.text = armyCorp.OnlineMemberNum + "/" + armyCorp.MemberNum;
					}
					else if(label.name == "BtnLabelArmyChiefName")
					{
						label.text = armyCorp.HeadName;
					}
					else if(label.name == "LabelId")
					{
						label.text = "第" + armyCorp.Rank.ToString() + "名";
						// The rank text is hidden for ranks below 3. For example, rank 2 shows
						// only the sprite label_143_2, rank 3 shows both the sprite and the text,
						// and rank 5 shows only the text.
						if(armyCorp.Rank < 3)
						{
							label.enabled = false;
						}
						else
						{
							label.enabled = true;
						}
					}
					else if(label.name == "Labelmanifesto")
					{
						label.text = armyCorp.Manifesto;
					}
					else if(label.name == "LabelLevel")
					{
						label.text = armyCorp.Level.ToString();
					}
					else if(label.name == "LabelLevelChief")
					{
						label.text = armyCorp.HeadLevel.ToString();
					}
					else if(label.name == "LabelFightNum")
					{
						label.text = armyCorp.TotalFightValue;
					}
				}

				// 刷新军团排名
				switch(armyCorp.Rank)
				{
				case 1:
					mRank.enabled = true;
					HRSceneManager.GetInstance().SetUISpriteName(mRank, "label_143_1");
					break;
				case 2:
					mRank.enabled = true;
					HRSceneManager.GetInstance().SetUISpriteName(mRank, "label_143_2");
					break;
				case 3:
					mRank.enabled = true;
					HRSceneManager.GetInstance().SetUISpriteName(mRank, "label_143_3");
					break;
				default:
					mRank.enabled = false;
					break;
				}
			}
			else
			{
				if(DebugLogSwitch)
				{
					// Logged only when the debug switch is on; the row is otherwise left as it
					// was.
					Debug.LogError("DEV:当前军团信息不存在军团ID:" + armyCorpList[index].Id);
				}
			}
		}
		else
		{
			// Rows with no backing data are dropped from the wrap.
			mWrap.RemoveItem(item);
		}
		
	}

	/// <summary>
	/// 界面上的UI按钮被点击事件
	/// </summary>
	/// <param name="click">Click.</param>
	private void OnClickPanelButton(GameObject click)
	{
		int index = 0;
		// If the parent name is not a number, TryParse leaves index at 0, and the lookup below may
		// return null.
		int.TryParse(click.gameObject.transform.parent.name, out index);
		PublicClass.ArmyCorpData corp = HRLogicArmyCorp.GetInstance().GetArmyCorpDataByArmyCorpId(index);
		if(click.name == "BtnAdd")
		{
			PublicClass.ArmyCorpData btnRes = HRLogicArmyCorp.GetInstance().GetArmyCorpDataByArmyCorpId(index);
			if(btnRes != null)
			{
				// The waiting overlay stays until the matching reply handler hides it; join or
				// cancel is chosen from the corps' current StateFlag.
				HRSceneManager.GetInstance().ShowWaitingScene(true);
				if(btnRes.StateFlag == 0)
				{
					HRLogicArmyCorp.GetInstance().SendAddArmyCorp(index, "ReturnSendAddArmyCorp1");
				}
				else
				{
					HRLogicArmyCorp.GetInstance().SendCancelArmyCorp(index, "ReturnCancelArmyCorp1");
				}
			}
		}
		else if(click.name == "BtnItemMore")
		{
			// Same paging rule as the BtnItemMore case in OnClickUIButton.
			if(HRLogicArmyCorp.GetInstance().GetIsFindFlag())
			{
				HRLogicArmyCorp.GetInstance().SendArmyCorpFindListData(HRLogicArmyCorp.GetInstance().GetSendArmyCorpNum() + HRDefine.ADD_ONE, 
				                                                       HRLogicArmyCorp.GetInstance().GetFinArmyCorpName(), "ReturnMoreArmyCorpList");
			}
			else
			{
				HRLogicArmyCorp.GetInstance().SendArmyCorpListInitData(HRLogicArmyCorp.GetInstance().GetSendArmyCorpNum() + HRDefine.ADD_ONE, "ReturnMoreArmyCorpList");
			}
		}
		else if(click.name == "BtnLabelArmyChiefName")
		{
			// Clicking the player's own name opens the role tips box; any other chief's name opens
			// that player's info.
			if(corp.HeadId == HRLogicRole.GetInstance().GetMainRoleData().RoleId)
			{
				GTSceneManager.GetInstance().ShowScene(typeof(HRSceneMainUIRoleTips), PANELTYPE.PanelBox);
				return;
			}
			HRLogicChat.GetInstance().OpenFriendInfo(corp.HeadId);
		}
	}

	/// <summary>
	/// 加入军团或取消加入状态回调
	/// </summary>
	/// <param name="ev">Ev.</param>
	private void ReturnSendAddArmyCorp1(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		// The target id comes from the logic's stored last join id, not from the notification; the
		// row is relabelled only if that id has been bound.
		int id = HRLogicArmyCorp.GetInstance().GetCurrentAddId();
		ResultData resu = (ResultData)(ev.data);
		if(resu.Result == 0)
		{
			if(mDicItems.ContainsKey(id))
			{
				JALTENORImageButton button = mDicItems[id].GetComponentInChildren<JALTENORImageButton>();
				if(button != null && button.label != null)
				{
					// After a successful join the button shows the cancel text, matching the label
					// chosen when StateFlag is non-zero.
					button.label.text = PLocalization.Localize("UIHRPanelArmyCorpList2");
				}
			}
			mWrap.RefreshList();
		}
	}
	
	private void ReturnCancelArmyCorp1(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		// Mirrors ReturnSendAddArmyCorp1 for cancellation, using the stored last cancel id and
		// switching the button back to the join text.
		int id = HRLogicArmyCorp.GetInstance().GetCurrentCancelId();
		ResultData resu = (ResultData)(ev.data);
		if(resu.Result == 0)
		{
			if(mDicItems.ContainsKey(id))
			{
				JALTENORImageButton button = mDicItems[id].GetComponentInChildren<JALTENORImageButton>();
				if(button != null && button.label != null)
				{
					button.label.text = PLocalization.Localize("UIHRPanelArmyCorpList1");
				}
			}
			mWrap.RefreshList();
		}
	}
}
