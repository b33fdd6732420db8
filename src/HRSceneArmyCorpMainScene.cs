/*
 * Drives the main army corps panel. It loads its prefab, registers notification observers and asks
 * for the corps data. It then fills labels from HRLogicArmyCorp and decides which upgrade,
 * bulletin and management buttons the player may see. Clicks are routed by GameObject name in
 * OnClickUIButton. They either open other scenes through HRLogicMainUI or open upgrade and
 * bulletin boxes, whose replies come back as notifications named after the handler methods below.
 * OnInitSceneData caches labels and buttons in the fields, and the reply handlers later rewrite
 * only those cached references. The shared chrome that InitPublicSceneData hides is restored by
 * the BtnHome branch.
 */
using System;
using UnityEngine;

/// <summary>
/// 军团主界面
/// </summary>
public class HRSceneArmyCorpMainScene : GTScene 
{
	#region 成员变量
	// label组件
	private 	UILabel	mLabelLBulletin	=	null;												// 公告
	/// <summary>
	/// Shows the corps Level with a " Lv." prefix, because the hall level is the corps level
	/// itself; it is cached in OnInitSceneData and rewritten when an id 1 upgrade succeeds.
	/// </summary>
	private 	UILabel	mLabelHallLevel	=	null;												// 大厅等级
	private 	UILabel	mLanbelShopLevel	=	null;											// 商店等级
	/// <summary>
	/// Plain corps level number without prefix, kept in step with mLabelHallLevel by the upgrade
	/// reply.
	/// </summary>
	private 	UILabel	mArmyCorpLevel	=	null;												// 军团等级
	private 	UILabel	mTemplLevel	=	null;													// 武庙等级
	private 	UILabel	mFBLevel = null;														// 副本等级
	/// <summary>
	/// Build points label, rewritten after every successful upgrade reply.
	/// </summary>
	private 	UILabel	mLabelBuildNum = null;													// 军团建设度
	
	/// <summary>
	/// The four upgrade button fields are assigned only for players whose member type is not
	/// MEMBER; for ordinary members they keep their null start value.
	/// </summary>
	private JALTENORImageButton mBtnHallUpLevel	=	null;											// 升级大厅按钮
	private JALTENORImageButton mBtnGuanGongTempleUpLevel	=	null;									// 升级寺庙按钮
	private JALTENORImageButton mBtnShopUpLevel	=	null;											// 升级商店按钮
	private JALTENORImageButton mBtnManger = null;													// 管理按钮
	private JALTENORImageButton mBtnFBUpLevel = null;												// 副本升级
	/// <summary>
	/// Temple marker, shown only while GetVisitNum() is zero.
	/// </summary>
	private UISprite mSpriteMarkTemple	=	null;												// 标记
	/// <summary>
	/// Set by ReturnArmyCorpInitData, true only when the init request came back with Result 0.
	/// </summary>
	private 	bool	mInitFlag	=	false;														// 数据初始化标识
	#endregion
	
	#region 初始化
	public	HRSceneArmyCorpMainScene()
	{
	}
	/// <summary>
	/// 开始
	/// </summary>
	protected override void	OnStart()
	{		
		base.OnStart();
	}
	
	/// <summary>
	/// 结束
	/// </summary>
	protected override void	OnOnDestroy()
	{
		base.OnOnDestroy();
		// Stops any coroutines still running on this component once the scene is torn down.
		StopAllCoroutines();
	}
	#endregion
	
	#region 更新
	/// <summary>
	/// 更新
	/// </summary>
	protected override void OnUpdate()
	{
		base.OnUpdate();
	}
	
	/// <summary>
	/// 最后更新
	/// </summary>
	protected override void	OnLateUpdate()
	{
		base.OnLateUpdate();
	}
	
	/// <summary>
	/// 每秒更新
	/// </summary>
	protected override void OnSecondUpdate()
	{
		base.OnSecondUpdate();
	}
	#endregion
	
	#region 事件处理
	/// <summary>
	/// 点击按钮
	/// </summary>
	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
		
		// Branches compare click.name with object names in the prefab, so renaming a prefab button
		// disables its branch. Upgrade boxes take a building id (1 hall at corps Level, 2 shop, 3
		// temple, 4 duplicate) and that building's current level, and all of them reply to
		// ReturnSendArmyCorpUpLevel.
		if(click.name == "BtnOthe")
		{
			// The other-state value 1 is set before the list scene is shown.
			HRLogicArmyCorp.GetInstance().SetOtherState(1);
			// 打开军团列表界面
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpList),ZalveFen.PANELTYPE.PanelBoxNoEffect, false);
		}
		else if(click.name == "BtnHall")
		{
			// 打开军团大厅
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpHall),ZalveFen.PANELTYPE.PanelBoxNoEffect, false);
		}
		else if(click.name == "BtnHallUpLevel")
		{
			// 打开军团升级
			HRLogicArmyCorpBoxManager.GetInstance().ShowSceneUpLevelBox(1, HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level, "ReturnSendArmyCorpUpLevel");
		}
		else if(click.name == "BtnFBUpLevel")
		{
			// 打开军团升级
			HRLogicArmyCorpBoxManager.GetInstance().ShowSceneUpLevelBox(4, HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().FBLevel, "ReturnSendArmyCorpUpLevel");
		}
		else if(click.name == "BtnFB")
		{
			// An FBLevel below 1 means the duplicate is not open yet, so a warning text replaces
			// the scene; at FBLevel 1 or more it opens.
			if(HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().FBLevel < 1)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate48"));
			}
			else
			{
				// 打开军团副本
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpDuplicate),ZalveFen.PANELTYPE.PanelBoxNoEffect, false);
			}
		}
		else if(click.name == "BtnGuanGongTemple")
		{
			// 打开军团武庙
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpGuanGongTemple),ZalveFen.PANELTYPE.PanelBoxNoEffect, false);
		}
		else if(click.name == "BtnGuanGongTempleUpLevel")
		{
			// 打开军团升级
			HRLogicArmyCorpBoxManager.GetInstance().ShowSceneUpLevelBox(3, HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().TempleLevel, "ReturnSendArmyCorpUpLevel");
		}
		else if(click.name == "BtnShop")
		{
			// 打开军团商店
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpShop),ZalveFen.PANELTYPE.PanelBoxNoEffect, false);
		}
		else if(click.name == "BtnShopUpLevel")
		{
			// 打开军团升级
			HRLogicArmyCorpBoxManager.GetInstance().ShowSceneUpLevelBox(2, HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().ShopLevel, "ReturnSendArmyCorpUpLevel");
		}
		else if(click.name == "BtnChange")
		{
			// 修改公告
			HRLogicArmyCorpBoxManager.GetInstance().ShowSceneChangeBulletin("ReturnShowSceneChangeBulletin");
		}
		else if(click.name == "BtnManger")
		{
			// 打开管理按钮
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyManager),ZalveFen.PANELTYPE.PanelBox, false, null, true);
		}
		else if(click.name == "BtnHome")
		{
			// 打开主场景
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene, true);
			// Turns back on the top bar, bottom buttons, chat and mail that InitPublicSceneData
			// set for this panel.
			HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
			HRLogicMainUI.GetInstance().SetBottomBtnState(true);
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(true);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(true);
			
			// Notifies observers of ReturnRefreshHomeScene once the home scene has been requested.
			NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene"); 
		}
		else if(click.name == "BtnDynamic")
		{
			// Compares with the type last set through SetArmycorpSceneType; this panel sets
			// MAINUI, so the dynamic scene opens unless the type is already DYNAMIC.
			if(HRLogicArmyCorp.GetInstance().GetArmycorpSceneType() != PublicClass.ARMYCORPSCENETYPE.DYNAMIC)
			{
				HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
				// 打开军团动态
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyDynamic),ZalveFen.PANELTYPE.PanelBoxNoEffect, false);
			}
		}
		else if(click.name == "BtnChat")
		{
			// 打开聊天界面
			HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
			HRLogicMainUI.GetInstance().SetBottomBtnState(true);
			// The chat type is set to Legion before HRSceneChat is shown, so the chat scene starts
			// with that type.
			HRLogicChat.GetInstance().SetChatType(PublicClass.CHATTYPE.Legion);
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneChat),ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
		}
		else if(click.name == "BtnMember")
		{
			if(HRLogicArmyCorp.GetInstance().GetArmycorpSceneType() != PublicClass.ARMYCORPSCENETYPE.MEMBER)
			{
				// Member scene type 1 is set before the member scene is shown; the surrounding
				// check skips all of this when the current type is already MEMBER.
				HRLogicArmyCorp.GetInstance().SetMemberSceneType(1);
				// 打开军团成员界面
				HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
				HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyMember),ZalveFen.PANELTYPE.PanelBoxNoEffect, false);
			}
		}
		else if(click.name == "BtnLeaveMessage")
		{
			// 打开留言板界面
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyNote),ZalveFen.PANELTYPE.PanelBoxNoEffect, false,null, false);
		}
		else if(click.name == "BtnArmyCorp")
		{
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpMainScene), ZalveFen.PANELTYPE.PanelScene, true);
		}
	}
	#endregion
	
	#region 刷新数据
	/// <summary>
	/// 刷新数据
	/// </summary>
	protected override void	OnRefreshData()
	{
		base.OnRefreshData();
		
	}
	#endregion
	
	#region 场景Prefab
	/// <summary>
	/// 初始化场景Prefab路径
	/// </summary>
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		// Every local path used with GetComponentByLocalPath on mUI in this class is relative to
		// this prefab's hierarchy.
		SetScenePath("UI/ArmyCorp/PanelArmyCorpMainScene.prefab");
	}
	#endregion
	
	#region 场景消息
	/// <summary>
	/// 初始化场景消息
	/// </summary>
	protected override void OnInitMsgData()
	{
		// Observers are added before base.OnInitMsgData and before the init request, so the
		// ReturnArmyCorpInitData reply always finds its observer.
		RegisterMessage();
		base.OnInitMsgData();

		// The reply runs ReturnArmyCorpInitData, which sets mInitFlag and the message-over flag.
		HRLogicArmyCorp.GetInstance().SendArmyCorpInitData("ReturnArmyCorpInitData");  	//	获取军团初始化数据
	}
	#endregion

	#region 场景数据
	/// <summary>
	/// 初始化场景数据
	/// </summary>
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		
		// Without the instantiated prefab there is nothing to fill, so every label and button step
		// is skipped.
		if(mUI == null)
		{
			return;
		}
		
		// 打开军团副本
		if(HRLogicArmyCorp.GetInstance().GetArmyCorpDuplicateShow())
		{
			// A pending duplicate-show request opens HRSceneArmyCorpDuplicate on top of this
			// panel. The flag is then cleared so later passes of this method do not open it again.
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpDuplicate), ZalveFen.PANELTYPE.PanelBoxNoEffect, false);
			HRLogicArmyCorp.GetInstance().SetArmyCorpDuplicateShow(false);
		}

		// Resets the shared main UI chrome before this panel's own content is filled.
		InitPublicSceneData();
		
		// 军团人数
		int tMemberNum = 0;
		// Member cap is 20 plus half the corps level with integer division: Level 5 gives 20 + 2 =
		// 22, and Level 20 gives 30.
		tMemberNum = 20 + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level / 2;
	
		// 军团等级
    	PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorBottom/GroupBg/LabelLvNum").text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level.ToString();
		
		// 名字
    	PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorBottom/GroupBg/LabelName").text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Name;		
		
		// 累计贡献
    	PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorBottom/GroupBg/LabelContribution").text = HRLogicArmyCorp.GetInstance().GetContribution().ToString();

		// 军团建设度
    	PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorBottom/GroupBg/LabelArmyCorpBuild").text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build.ToString();
		
		// 成员列表
    	PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorBottom/GroupBg/LabelMemberNum").text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().MemberNum.ToString() + "/" + tMemberNum.ToString();



		// Snapshot used by the upgrade button checks below; the labels call GetSelfArmyCorpData()
		// again each time.
		PublicClass.ArmyCorpData cd = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData();

		// If the message phase is over but the init reply failed (mInitFlag false), the panel asks
		// to be destroyed; the rest of this method still runs on the current mUI.
		if(!mInitFlag)
		{
			if(GetMsgOverFlag())
			{
				ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
			}
		}

	    // First bulletin reference; the label loop below replaces it if the prefab also holds a
	    // LabelAnnouncement label.
	    mLabelLBulletin = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorTop/LabelNotice");

	    mLabelLBulletin.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Bulletin;
		
		mBtnManger = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mUI, "AnchorTop/BtnManger");
		
    	// Cached so ProcessAutoArmyCorpApplyMainUI can toggle the temple marker.
    	mSpriteMarkTemple = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "GroupBg/GuanGongTemple/SpriteMark");		
		
		// Passing true includes inactive objects, so upgrade buttons hidden in an earlier pass are
		// found and checked again.
		JALTENORImageButton[] Btns = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
		for (int i = Btns.Length - 1; i >= 0; i--) 
		{
			JALTENORImageButton btn = Btns[i];
			if(btn.gameObject.name.Contains("UpLevel"))
			{
				// Every UpLevel button starts hidden, and only a member type other than MEMBER can
				// turn one back on.
				btn.gameObject.SetActive(false);
				if(HRLogicArmyCorp.GetInstance().GetArmycorpMenberType() != PublicClass.ARMYCORPMEMBERTYPE.MEMBER)
				{
					if(btn.gameObject.name == "BtnHallUpLevel")
					{
						mBtnHallUpLevel = btn;
						
						
						int BuildNum = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(1, cd.Level + 1);
						
						// The hall needs the build cost of Level + 1 and a corps level below 20.
						// With Build 500 and a cost of 400, Level 19 shows the button, but Level
						// 20 keeps it hidden.
						if(cd.Build >= BuildNum && HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level < 20)//军团建设度满足升级要求
						{
							btn.gameObject.SetActive(true);
						}
					}
					else if(btn.gameObject.name == "BtnFBUpLevel")
					{
						mBtnFBUpLevel = btn;
						
						int BuildNum = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(4, cd.FBLevel + 1);
						
						// A building may not climb past the corps level. With Level 5 and FBLevel
						// 5 the button stays hidden whatever Build is; with FBLevel 4 it appears
						// once Build covers the cost of FBLevel 5.
						if(cd.Build >= BuildNum && cd.Level > cd.FBLevel)//军团建设度满足升级要求
						{
							btn.gameObject.SetActive(true);
						}
						
					}
					else if(btn.gameObject.name == "BtnGuanGongTempleUpLevel")
					{
						mBtnGuanGongTempleUpLevel = btn;
						
						int BuildNum = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(3, cd.TempleLevel + 1);
						
						if(cd.Build >= BuildNum && cd.Level > cd.TempleLevel)//军团建设度满足升级要求
						{
							btn.gameObject.SetActive(true);
						}
					}
					else if(btn.gameObject.name == "BtnShopUpLevel")
					{
						mBtnShopUpLevel = btn;
						
						int BuildNum = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(2, cd.ShopLevel + 1);
						
						if(cd.Build >= BuildNum && cd.Level > cd.ShopLevel)//军团建设度满足升级要求
						{
							btn.gameObject.SetActive(true);
						}
					}
				}
			}
			else if(btn.gameObject.name == "BtnChange")
			{
				// The bulletin change button is shown only to member types other than MEMBER.
				if(HRLogicArmyCorp.GetInstance().GetArmycorpMenberType() == PublicClass.ARMYCORPMEMBERTYPE.MEMBER)
				{
					btn.gameObject.SetActive(false);
				}
				else
				{
					btn.gameObject.SetActive(true);
				}
			}
		}
		
		// Labels are matched by object name, inactive ones included. Each match sets its text, and
		// the level and build labels are also cached for the upgrade reply handler.
		UILabel[] tLabels = mUI.GetComponentsInChildren<UILabel>(true);
		for(int l = tLabels.Length - 1; l >= 0; l--)
		{
			UILabel label = tLabels[l];
			if(label.gameObject.name == "LabelAnnouncement")		//	公告
			{
				label.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Bulletin;
				mLabelLBulletin	=	label;
			}
			else if(label.name == "LabelNameLevel")						// 军团名称
			{
				label.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Name;
			}
			else if(label.name == "LabelNameLevelLevel")					// 军团等级
			{
				mArmyCorpLevel	=	label;
				label.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level.ToString();
			}
			else if(label.name == "LabelMemberNum")					// 军团成员人数
			{
				// Every label named LabelMemberNum gets online over total members. That includes
				// the AnchorBottom/GroupBg one filled above with total over cap, because this loop
				// runs after that assignment.
				label.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().OnlineMemberNum + "/" + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().MemberNum;
			}
			else if(label.name == "LabelBuildNum")					// 建设度
			{
				mLabelBuildNum = label;
				label.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build.ToString();
			}
			else if(label.name == "LabelHallLevel")					// 军团大厅等级
			{
				mLabelHallLevel	=	label;
				// The hall label shows the corps Level, since id 1 upgrades raise Level itself.
				label.text = " Lv." + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level.ToString();
			}
			else if(label.name == "LabelTempleLevel")					// 武庙等级
			{
				mTemplLevel = label;
				label.text = " Lv." + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().TempleLevel.ToString();
			}
			else if(label.name == "LabelShopLevel")					// 商店等级
			{
				mLanbelShopLevel = label;
				label.text = " Lv." + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().ShopLevel.ToString();
			}
			else if(label.name == "LabelFB")					// 副本等级
			{
				mFBLevel = label;
				label.text = " Lv." + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().FBLevel.ToString();
			}
		}
		
		// Refreshes contribution and the temple marker; the ProcessAutoArmyCorpApplyMainUI
		// notification runs this same routine.
		ProcessAutoArmyCorpApplyMainUI();	// 请求之后处理主界面UI数据
		
		
		// Registers this panel as the current MAINUI scene. BtnDynamic and BtnMember compare
		// against this value.
		HRLogicArmyCorp.GetInstance().SetArmycorpSceneType(PublicClass.ARMYCORPSCENETYPE.MAINUI, this);
		
		//军团成员不能管理
		if(HRLogicArmyCorp.GetInstance().GetArmycorpMenberType() == PublicClass.ARMYCORPMEMBERTYPE.MEMBER)
		{
			// mBtnManger was cached from AnchorTop/BtnManger above; ordinary members get it
			// hidden.
			mBtnManger.gameObject.SetActive(false);
		}
		else
		{
			mBtnManger.gameObject.SetActive(true);
		}
		
		// 设置场景坐标
		if(HRSceneManager.GetInstance().GetMainCamera() != null)
		{
			// Moves the panel to the main camera's x and y while keeping its own z.
			Vector3 tPos = HRSceneManager.GetInstance().GetMainCamera().transform.localPosition;
			this.transform.localPosition = new Vector3(tPos.x, tPos.y, this.transform.localPosition.z);
		}
	}
	#endregion
	
	/// <summary>
	/// Puts the shared main UI into the state this panel needs. The top bar, mail, bottom buttons
	/// and black sprite are turned off and chat is left on. Titles, arrows, scroll bar and bottom
	/// texts and buttons are cleared with false, null or empty values.
	/// </summary>
	public void InitPublicSceneData()
	{
		HRLogicMainUI.GetInstance().ClosePublicScene();
		
		HRLogicMainUI.GetInstance().SetMainTopSceneState(false);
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
	}
	
	#region 消息注册
	// 消息注册
	private void RegisterMessage()
	{
		// 初始化军团数据
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpInitData");
		// 升级军团
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendArmyCorpUpLevel");
		// 改变公告
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnShowSceneChangeBulletin");
		// 打开军团主界面
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpOnRefreshData");
		
		//	刷新主界面
		NotificationCenter.DefaultCenter().AddObserver(this, "RefreshDataArmyCorpMainUI");

		// Same name as the private method below, which OnInitSceneData also calls directly.
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAutoArmyCorpApplyMainUI");
		
		// 军团解散
		NotificationCenter.DefaultCenter().AddObserver(this, "ProcessArmyCorpDisbandUpatae");

		// 延迟回到主界面
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnProcessArmyCorpDisbandUpataeShowScenePromptText1");
	}
	#endregion

	#region 消息处理
	/// <summary>
	/// Shows the temple marker only while GetVisitNum() is zero; it does nothing if the marker was
	/// never cached.
	/// </summary>
	private void ReturnArmyCorpMark()
	{
		if(mSpriteMarkTemple != null)
		{
			if(HRLogicArmyCorp.GetInstance().GetVisitNum() == 0)
			{
				mSpriteMarkTemple.gameObject.SetActive(true);
			}
			else
			{
				mSpriteMarkTemple.gameObject.SetActive(false);
			}
		}
	}


	// 军团主界面刷新数据
	private void ReturnArmyCorpOnRefreshData(Notification ev)
	{
		// Closes the waiting overlay and runs the full OnInitSceneData pass again. That pass
		// re-reads every value and caches the labels and buttons anew.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		OnInitSceneData();
	}
	
	// 修改公告
	private void ReturnShowSceneChangeBulletin(Notification ev)
	{
		// Only the cached bulletin label is updated, which is whichever bulletin label
		// OnInitSceneData stored last.
		if(mLabelLBulletin != null)
		{
			mLabelLBulletin.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Bulletin;
		}
	}
	
	// 初始化军团数据
	private void ReturnArmyCorpInitData(Notification ev)
	{
		// Result 0 is success. Any other result destroys the panel if its prefab is already
		// loaded. The message-over flag is set in both cases, and the mInitFlag check in
		// OnInitSceneData depends on it.
		ResultData tData = (ResultData)ev.data;
		if(tData.Result == 0)
		{
			mInitFlag = true;
		}
		else
		{
			mInitFlag = false;
			if(mUI != null)
			{
				ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
			}
		}
		SetMsgOverFlag(true);
	}
	
	// 升级军团
	private void ReturnSendArmyCorpUpLevel(Notification ev)
	{
		ResultData tData = (ResultData)ev.data;
		
		// On success, only the label of the building given by GetUpLevelId() is rewritten, using
		// the same ids as the upgrade boxes. For id 1 both the hall label and the plain corps
		// level change.
		if(tData.Result == 0) //成功
		{
			// 升级成功
			if(HRLogicArmyCorp.GetInstance().GetUpLevelId() == 1)
			{
				if(mLabelHallLevel != null)
				{
					mLabelHallLevel.text = " Lv." + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level.ToString();
				}
				if(mArmyCorpLevel != null)
				{
					mArmyCorpLevel.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level.ToString();
				}
			}
			else if(HRLogicArmyCorp.GetInstance().GetUpLevelId() == 2)
			{
				if(mLanbelShopLevel != null)
				{
					mLanbelShopLevel.text = " Lv." + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().ShopLevel.ToString();
				}
			}
			else if(HRLogicArmyCorp.GetInstance().GetUpLevelId() == 3)
			{
				if(mTemplLevel != null)
				{
					mTemplLevel.text = " Lv." + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().TempleLevel.ToString();
				}
			}
			else if(HRLogicArmyCorp.GetInstance().GetUpLevelId() == 4)
			{
				if(mFBLevel != null)
				{
					mFBLevel.text = " Lv." + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().FBLevel.ToString();
				}
			}
			
			if(mLabelBuildNum != null)
			{
				mLabelBuildNum.text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build.ToString();
			}
		}

		// Whatever the result, all four upgrade buttons are checked again with the rules
		// OnInitSceneData uses, now on fresh data. For example, Build 300 against a next-level
		// cost of 350 hides the button.
		int BuildNum = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(1, HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level + 1);
		
		if(HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build >= BuildNum && HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level < 20)//军团建设度满足升级要求
		{
			mBtnHallUpLevel.gameObject.SetActive(true);
		}
		else
		{
			mBtnHallUpLevel.gameObject.SetActive(false);
		}
		int RDBuildNum = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(3, HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().TempleLevel + 1);
		
		if(HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build >= RDBuildNum && HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level > HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().TempleLevel)//军团建设度满足升级要求
		{
			mBtnGuanGongTempleUpLevel.gameObject.SetActive(true);
		}
		else
		{
			mBtnGuanGongTempleUpLevel.gameObject.SetActive(false);
		}
		int SBuildNum = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(2, HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().ShopLevel + 1);
		
		if(HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build >= SBuildNum && HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level > HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().ShopLevel)//军团建设度满足升级要求
		{
			mBtnShopUpLevel.gameObject.SetActive(true);
		}
		else
		{
			mBtnShopUpLevel.gameObject.SetActive(false);
		}
		
		int FBuildNum = HRXmlArmyCorp.GetInstance().GetUpgradeLossConstrByIdAndLevel(4, HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().FBLevel + 1);
		
		LogManager.Log(this, "HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().FBLevel ===" + HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().FBLevel);
		if(HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build >= FBuildNum && HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Level > HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().FBLevel)//军团副本建设度满足升级要求
		{
			mBtnFBUpLevel.gameObject.SetActive(true);
		}
		else
		{
			mBtnFBUpLevel.gameObject.SetActive(false);
		}
		
		//刷新建设度
		PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorBottom/GroupBg/LabelArmyCorpBuild").text = HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Build.ToString();

	}
	
	// 请求之后处理主界面UI数据
	private void ProcessAutoArmyCorpApplyMainUI()
	{
		// Reads from mUI directly; it runs from OnInitSceneData after the mUI check and also as a
		// notification handler.
		PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorBottom/GroupBg/LabelContribution").text = HRLogicArmyCorp.GetInstance().GetContribution().ToString();

		if(mSpriteMarkTemple != null)
		{
			if(HRLogicArmyCorp.GetInstance().GetVisitNum() == 0)
			{
				mSpriteMarkTemple.gameObject.SetActive(true);
			}
			else
			{
				mSpriteMarkTemple.gameObject.SetActive(false);
			}
		}
	}
	
	// 军团解散数据
	private void ProcessArmyCorpDisbandUpatae(Notification ev)
	{
		// The prompt is shown whatever Result the disband reply carries, and its callback
		// notification returns to the home scene.
		ResultData tData = (ResultData)ev.data;
			if(tData.Result == 0)
		{
		}
		
		HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UIEliteDuplicateRewardThree104"), "ReturnProcessArmyCorpDisbandUpataeShowScenePromptText1");
	}

	private void ReturnProcessArmyCorpDisbandUpataeShowScenePromptText1(Notification ev)
	{
		// Unlike the BtnHome branch, this does not restore the top bar, bottom buttons, chat or
		// mail states, and it does not post ReturnRefreshHomeScene.
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene, true);
	}
	#endregion
}
