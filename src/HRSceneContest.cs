/*
 * Drives the contest panel. It loads the panel prefab, binds its labels, sprites, textures and
 * groups by GameObject name, and shows either the contest view with up to three rivals or the
 * enemies list. Data comes from the HRLogicContest singleton: the scene registers notification
 * observers, sends requests tagged with the same names, and redraws when
 * ReturnContestDataInitBack, ReturnContestEnemiesBack or ReturnContestRefresh fire. mClosedTime
 * decides two things: whether rival slots are filled by rank, and whether rival clicks open a
 * lineup or start an inspection. Clicks from bound colliders and from enemy list items all end in
 * DealClickUIButton, which dispatches on the clicked object's name.
 */
using System;
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;


public class HRSceneContest : GTScene
{
	/// <summary>
	/// Height each rival star adds to the star sprite; ContestDateRefresh sets the height to mStrL
	/// times Star, so 3 stars give 16 * 3 = 48.
	/// </summary>
	int mStrL = 16;
	/// <summary>
	/// Rival list last read from HRLogicContest in ContestDateRefresh; DealClickUIButton indexes it
	/// by position or searches it by Rank, so clicks act on whatever list the last redraw loaded.
	/// </summary>
	List<PublicClass.Contest> mContest = new List<PublicClass.Contest>(); 
	public List<int> i = new List<int>();
	
	protected override void OnStart()
	{
		base.OnStart ();
		// The waiting overlay stays up until the end of OnInitSceneData, after the panel is bound
		// and the first data is drawn.
		HRSceneManager.GetInstance().ShowWaitingScene(true);	
	}
	
	//当场景物件被销毁时，GTScene类自动调用本方法进行场景数据清理
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		
		//停止本类场景包含的所有协程
		StopAllCoroutines();
	}
	
	//本方法每帧调用一次，更新游戏中各种数据处理
	protected override void OnUpdate()
	{
        base.OnUpdate();
		
	}
	
	//本方法在UPDATE全部执行完成后，统一进行逻辑更新
	protected override void OnLateUpdate()
	{
		base.OnLateUpdate();
	}
	
	//本方法每秒执行一次，进行场景内数据量的自动加减，动态效果等需要定时变化的显示进行处理
	protected override void OnSecondUpdate()
	{
        base.OnSecondUpdate();
		RefreshTimeShow();	
	}
	
	//界面上图片、标签等对象被点击时，通知逻辑类
	//输入：被点击的ZalveFen/UI/GT对象：GameObject/NGUI Panel GameObject	
	protected override void OnClickUIButton(GameObject click)
	{
		//基类方法，本行代码不能删除
		base.OnClickUIButton(click);

		//由专门的方法统一处理Click事件
		DealClickUIButton(click);
	}

	//外部系统通知本类，需要进行数据更新
	protected override void OnRefreshData()
	{
        //基类方法，本行代码不能删除
        base.OnRefreshData();
		
		// Re-requests the contest data under the same reply name used in OnInitMsgData, so
		// ReturnContestDataInitBack handles it again and removes the scene if the reply is missing
		// or has a non-zero Result.
		HRLogicContest.GetInstance().SendContestDataInit("ReturnContestDataInitBack");
	}
	
	//设置本界面的资源加载路径
	protected override void OnInitScenePath()
	{
		//基类方法，本行代码不能删除
		base.OnInitScenePath();
		
		//设置需要打开的Prefab对象的Resource路径
		SetScenePath("UI/MainUI/PanelContest.prefab");
	}
	
    //初始化本界面的数据信息
    protected override void OnInitMsgData()
    {
        //基类方法，本行代码不能删除
        base.OnInitMsgData();

        //注册本场景处理的消息内容

        /*
         * !!注意
         * 消息注册不要写在OnStart方法中，该方法会被调用多次
         * 消息注册写在相应的函数中，并且只注册一次
         * 把RegisterMessage方法中的内容换成自己需要处理的方法即可
         * 
         */
		RegisterMessage();
		// Sent after RegisterMessage so the observer for ReturnContestDataInitBack is in place
		// before any reply arrives.
		HRLogicContest.GetInstance().SendContestDataInit("ReturnContestDataInitBack");

    }

	//初始化本界面的显示数据信息
	protected override void OnInitSceneData()
	{
		//基类方法，本行代码不能删除
		base.OnInitSceneData();
		
		//先查找对象，并绑定点击事件
		//查找UI的所有可点击对象加Box Collider的方法如下，然后为每个对象增加一个点击事件
		//如果不需要对单个对象进行精细控制，那么不需要查找该对象，就不需要进行控件绑定
		//如果界面上某个对象是以数量形式存在，可以通过Prefab方式增加到界面上，再动态加载即可完成控件绑定
		if(mUI != null)
		{
			//每种类型控件点击事件都不一样，需要先获取控件类型
			BoxCollider[] mBtnObject = mUI.GetComponentsInChildren<BoxCollider>(true);
			// Every collider under the panel, inactive ones included, gets the base class's
			// ClickUIButton as its handler; OnClickUIButton then forwards to DealClickUIButton. A
			// clickable object without a BoxCollider gets no handler.
			foreach(BoxCollider obj in mBtnObject)
			{
				//获取对象的UIEventListener控件，动态绑定点击方法
				UIEventListener button_listener = UIEventListener.Get(obj.gameObject);
				button_listener.onClick = ClickUIButton;
			}
				
				
			// Labels are picked by exact GameObject name; passing true includes inactive children,
			// so labels inside hidden groups are still found. If two labels share a name, the
			// later one in hierarchy order wins.
			UILabel[] mLabelObject = mUI.GetComponentsInChildren<UILabel> (true);
			foreach(UILabel obj in mLabelObject)
			{
				if(obj.gameObject.name == "LabelEndurance")				//体力
				{
					mLabelEndurance = obj;
					continue;
				}
				
				if(obj.gameObject.name == "LabelRank")				//排名
				{
					mLabelRank = obj;
					continue;
				}
				if(obj.gameObject.name == "LabelIntegration")				//积分
				{
					mLabelIntegration = obj;
					continue;
				}
				if(obj.gameObject.name == "LabelRefreshTime")				//刷新时间
				{
					mLabelRefreshTime = obj;
					continue;
				}
				if(obj.gameObject.name == "LabelIntegration1")				//玩家1积分
				{
					mLabelIntegration1 = obj;
					continue;
				}
				if(obj.gameObject.name == "LabelIntegration2")				//玩家2积分
				{
					mLabelIntegration2 = obj;
					continue;
				}
				if(obj.gameObject.name == "LabelIntegration3")				//玩家3积分
				{
					mLabelIntegration3 = obj;
					continue;
				}
				if(obj.gameObject.name == "LabelName1")						//玩家1姓名
				{
					mLabelName1 = obj;
					continue;
				}
				if(obj.gameObject.name == "LabelName2")						//玩家2姓名
				{
					mLabelName2 = obj;
					continue;
				}
				if(obj.gameObject.name == "LabelName3")						//玩家3姓名
				{
					mLabelName3 = obj;
					continue;
				}
				if(obj.gameObject.name == "Labellevel1")							//玩家1等级
				{
					mLabellevel1 = obj;
					continue;
				}
				if(obj.gameObject.name == "Labellevel2")							//玩家2等级
				{
					mLabellevel2 = obj;
					continue;
				} 
				if(obj.gameObject.name == "Labellevel3")							//玩家3等级
				{
					mLabellevel3 = obj;
					continue; 
				}
			}
			
			// Star sprites whose height ContestDateRefresh scales by the rival's star count.
			UISprite[] mSpriteObject = mUI.GetComponentsInChildren<UISprite>(true);
			foreach(UISprite obj in mSpriteObject)
			{
				if(obj.gameObject.name == "SpriteStar1")						//玩家1精灵
				{
					mSpriteStar1 = obj;
					continue;
				}
				if(obj.gameObject.name == "SpriteStar2")						//玩家2精灵
				{
					mSpriteStar2 = obj;
					continue;
				}
				if(obj.gameObject.name == "SpriteStar3")						//玩家3精灵
				{
					mSpriteStar3 = obj;
					continue;
				}
			}
			
			///<summary>
			/// 活动可选时的显示层
			/// </summary>
			Transform[] mTransCon = mUI.GetComponentsInChildren<Transform>(true);
			// Transforms cover every child, so the view groups and the three rival buttons are
			// found even while inactive.
			foreach(Transform obj in mTransCon)
			{
				if(obj.gameObject.name == "ContestGroup")		//活动
				{
					mContestModle = obj.gameObject;
					continue;
				}
				else if(obj.gameObject.name == "ClosetGroup")			//排行版
				{
					mClosetGroup = obj.gameObject;
					continue;
				}
				else if(obj.gameObject.name == "NotClosetGroup")		//没有结束
				{
					mNotClosetGroup = obj.gameObject;
					continue;
				}
				else if(obj.gameObject.name == "EnemiesGroup")		//仇人
				{
					mEnemiesModle = obj.gameObject;
					continue;
				}
				else if(obj.gameObject.name == "BtnRival1")		//玩家1(对手)
				{
					mBtnRival1 = obj.gameObject;
					continue;
				}
				else if(obj.gameObject.name == "BtnRival2")		//玩家2(对手)
				{
					mBtnRival2 = obj.gameObject;
					continue;
				}
				else if(obj.gameObject.name == "BtnRival3")		//玩家3(对手)
				{
					mBtnRival3 = obj.gameObject;
					continue;
				}
				else if(obj.gameObject.name == "Item")
				{
					// The Item branch only moves on to the next object.
					continue;
				}
			}
			
			// Portrait textures filled through SetPublicCardImage in ContestDateRefresh.
			UITexture[] mTextureObject = mUI.GetComponentsInChildren<UITexture> (true);
			foreach(UITexture obj in mTextureObject)
			{
				if(obj.gameObject.name == "TextureIcon1")						//玩家1形象
				{
					mTextureIcon1 = obj;
					continue;
				}
				if(obj.gameObject.name == "TextureIcon2")						//玩家2形象
				{
					mTextureIcon2 = obj;
					continue;
				}
				if(obj.gameObject.name == "TextureIcon3")						//玩家3形象
				{
					mTextureIcon3 = obj;
					continue;
				}
			}
			// Only the scroll view named PanelContestEnemies is kept; EnemiesDateRefresh does
			// nothing while this stays null.
			UIScrollView[] mPanelObject = mUI.GetComponentsInChildren<UIScrollView>(true);
			foreach(UIScrollView obj in mPanelObject)
			{
				if(obj.gameObject.name == "PanelContestEnemies")						//列表
				{
					mPanelContestEnemies = obj;
					continue;
				}
			}
		}
		
		//进行战场界面数据初始化
		ContestInitData ();
		//活动刷新时间
		RefreshTimeShow();
		// Closes the waiting overlay opened in OnStart, after ContestInitData and RefreshTimeShow
		// have drawn the first data.
		HRSceneManager.GetInstance().ShowWaitingScene(false);

	}
	/// <summary>
	/// Handles ReturnAutoRefreshRoleData, whose data is a ROLEDATATYPE value. Only Pati changes
	/// anything here: it rewrites the endurance label as current/limit, for example 8/20, without
	/// the colour tag ContestDateRefresh adds. Every other listed type has no effect.
	/// </summary>
	private void ReturnAutoRefreshRoleData(Notification ev)
	{
		int RoleDataType = (int)ev.data;
		switch (RoleDataType) 
		{
		case (int)PublicClass.ROLEDATATYPE.Gold:
			
			break;
		case (int)PublicClass.ROLEDATATYPE.Silver:
			break;
		case (int)PublicClass.ROLEDATATYPE.GenerSoul:
			break;	
		case (int)PublicClass.ROLEDATATYPE.JadeSoul:
				break;	
		case (int)PublicClass.ROLEDATATYPE.LegionContr:
				break;	
		case (int)PublicClass.ROLEDATATYPE.Pati:
			mLabelEndurance.text = string.Format("{0}{1}{2}", HRLogicContest.GetInstance().GetEndurance().ToString(), "/", HRLogicContest.GetInstance().GetEnduranceLimit().ToString());
			break;	
		case (int)PublicClass.ROLEDATATYPE.Phy:
				break;	
		case (int)PublicClass.ROLEDATATYPE.Popular:
				break;	
		case (int)PublicClass.ROLEDATATYPE.Exp:
				break;
		case (int)PublicClass.ROLEDATATYPE.Level:
				break;	
		}
	}

    //注册本界面处理的信息（消息）
    private void RegisterMessage()
    {
		//活动信息初始化
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnContestDataInitBack");
		//仇人数据
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnContestEnemiesBack");
		//刷新数据
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnContestRefresh");
		// Role data changes reach ReturnAutoRefreshRoleData through this observer; each of the
		// four names registered here matches a private method of the same name.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");
    }
	
	//##活动信息初始化
	private void ReturnContestDataInitBack(Notification ev)
	{
		// The reply's data is a ResultData, and Result 0 is the only success case. A null or
		// failed reply removes the whole scene through GTSceneManager instead of showing empty
		// data.
		ResultData result = (ResultData)ev.data;
		if(result != null && result.Result == 0)
		{
			//数据请求回来之后，才进行数据显示
			SetMsgOverFlag(true);
		}
		else
			GTSceneManager.GetInstance().DestoryScene(this);
	}
	//### 仇人列表
	private void ReturnContestEnemiesBack(Notification ev)
	{
		//ui显示
		//公共UI
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
		HRLogicMainUI.GetInstance().SetBottomBtnState(true);
		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
		HRLogicMainUI.GetInstance().SetLeftRightArrowState(false);
		HRLogicMainUI.GetInstance().SetScrollBarState(null);
		HRLogicMainUI.GetInstance().SetTopLineState(true);
		HRLogicMainUI.GetInstance().SetTopTitleState(null);
		//公用界面按钮
		List<PublicClass.LabButtonData> mLabButtonData = new List<PublicClass.LabButtonData>(); 
		
		PublicClass.LabButtonData LabButtonData = new PublicClass.LabButtonData();
		LabButtonData.BtnName = PLocalization.Localize(PLocalization.Localize("UIContestLabelContestBtn"));
		LabButtonData.BtnType = JALTENORImageButton.BTNTYPE.Normal;
		LabButtonData.ClickCallback = OnClickBtn1;
		mLabButtonData.Add(LabButtonData);
		
		PublicClass.LabButtonData LabButtonData1 = new PublicClass.LabButtonData();
		LabButtonData1.BtnName = PLocalization.Localize(PLocalization.Localize("UIContestLabelEnemiesBtn"));
		LabButtonData1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
		LabButtonData1.ClickCallback = OnClickBtn2;
		mLabButtonData.Add(LabButtonData1);
		// Both tabs are handed over together; the enemies tab is Downed and the contest tab
		// Normal, the reverse of ContestDateRefresh, so the highlighted tab follows the open view.
		HRLogicMainUI.GetInstance().SetTopButtonState(mLabButtonData);
		
		HRLogicMainUI.GetInstance().SetBottomTextState(null);
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true,"btn_130_n",null);
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n",null);
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false,"开始",null);
		HRLogicMainUI.GetInstance().ShowPublicScene();
		
		ResultData result = (ResultData)ev.data;
		// The list is redrawn on success and failure alike, so a failed request still redraws from
		// whatever GetContestEnemies currently holds.
		if(result != null && result.Result == 0)
		{
			EnemiesDateRefresh();
		}
		else
		{
			EnemiesDateRefresh();
			// The no-enemies warning is skipped when the scene mode is 2, the mode in which
			// ContestInitData opens the enemies view directly.
			if(HRLogicContest.GetInstance().GetIsContestOrEnemiesScene() ==2)
				return;
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIContestLabelNotEnemies"));
		}
	}
	//### 刷新
	private void ReturnContestRefresh(Notification ev)
	{
		// Only a successful refresh redraws the rivals; a failed one leaves the current display as
		// it was.
		ResultData result = (ResultData)ev.data;
		if(result != null && result.Result == 0)
		{
			ContestDateRefresh();
		}
	}
	/// <summary>
	/// Contest tab callback. It shows the contest group with the closed or open sub-group per
	/// mClosedTime, hides enemies and redraws, repeating the mode 1 branch of ContestInitData
	/// without re-reading mClosedTime.
	/// </summary>
	private void OnClickBtn1(GameObject go)
	{
		mContestModle.SetActive (true);
		if (mClosedTime == 1) 
		{
			mNotClosetGroup.SetActive(false);
			mClosetGroup.SetActive(true);
		} 
		else 
		{
			mNotClosetGroup.SetActive(true);
			mClosetGroup.SetActive(false);
		}
		mEnemiesModle.SetActive (false);
		ContestDateRefresh ();
	}
	/// <summary>
	/// Enemies tab callback. It switches groups at once and leaves drawing the list to
	/// ReturnContestEnemiesBack when the reply to SendContestEnemies arrives.
	/// </summary>
	private void OnClickBtn2(GameObject go)
	{
		mContestModle.SetActive (false);
		mEnemiesModle.SetActive (true);
		HRLogicContest.GetInstance().SendContestEnemies("ReturnContestEnemiesBack");

	}
	/// <summary>
	/// 活动数据初始化
	/// </summary>
	private void ContestInitData()
	{
		// mClosedTime is only assigned here, so a later change in the contest's closed state is
		// not seen until the scene is initialised again.
		mClosedTime = HRLogicContest.GetInstance().GetClosed();
		// Mode 1 opens the contest view and mode 2 the enemies view; any other value toggles
		// neither group and leaves them as the prefab set them.
		if(HRLogicContest.GetInstance().GetIsContestOrEnemiesScene() == 1)
		{
			mContestModle.SetActive (true);
			if (mClosedTime == 1) 
			{
				mNotClosetGroup.SetActive(false);
				mClosetGroup.SetActive(true);
			} 
			else 
			{
				mNotClosetGroup.SetActive(true);
				mClosetGroup.SetActive(false);
			}
			mEnemiesModle.SetActive (false);
			ContestDateRefresh ();
		}
		else if(HRLogicContest.GetInstance().GetIsContestOrEnemiesScene() == 2)
		{
			mContestModle.SetActive (false);
			mEnemiesModle.SetActive (true);
			HRLogicContest.GetInstance().SendContestEnemies("ReturnContestEnemiesBack");
		}
		
		// The earned-points message appears at most once: the flag is cleared whether or not a
		// non-zero amount was found. The amount replaces the literal {0} in the localized text, so
		// Num 15 turns {0} into 15.
		if(HRLogicContest.GetInstance().GetShowEarnPoints() == true)
		{
			PublicClass.CombatGet mData = HRLogicCombat.GetInstance().GetPropByType(7);
			if(mData != null && mData.Num != 0)
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIContestLabelPanelbattleIntegration").Replace("{0}", mData.Num.ToString()));
			HRLogicContest.GetInstance().SetShowEarnPoints(false);
		}
		// Cached as the format string for RefreshTimeShow; OnInitSceneData calls ContestInitData
		// before RefreshTimeShow, so the string is set before its first use.
		mStrRefreshTime = PLocalization.Localize("UIContestLabelRefreshTime");
	}
	///<summary>
	/// 活动刷新
	/// </summary>
	private void ContestDateRefresh()
	{
		//ui显示
		//公共UI
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
		HRLogicMainUI.GetInstance().SetBottomBtnState(true);
		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
		HRLogicMainUI.GetInstance().SetLeftRightArrowState(false);
		HRLogicMainUI.GetInstance().SetScrollBarState(null);
		HRLogicMainUI.GetInstance().SetTopLineState(true);
		HRLogicMainUI.GetInstance().SetTopTitleState(null);
		//公用界面按钮
		List<PublicClass.LabButtonData> mLabButtonData = new List<PublicClass.LabButtonData>(); 
		
		PublicClass.LabButtonData LabButtonData = new PublicClass.LabButtonData();
		LabButtonData.BtnName = PLocalization.Localize(PLocalization.Localize("UIContestLabelContestBtn"));
		// Here the contest tab is Downed and the enemies tab Normal, so the contest view
		// highlights its own tab.
		LabButtonData.BtnType = JALTENORImageButton.BTNTYPE.Downed;
		LabButtonData.ClickCallback = OnClickBtn1;
		mLabButtonData.Add(LabButtonData);
		
		PublicClass.LabButtonData LabButtonData1 = new PublicClass.LabButtonData();
		LabButtonData1.BtnName = PLocalization.Localize(PLocalization.Localize("UIContestLabelEnemiesBtn"));
		LabButtonData1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
		LabButtonData1.ClickCallback = OnClickBtn2;
		mLabButtonData.Add(LabButtonData1);
		HRLogicMainUI.GetInstance().SetTopButtonState(mLabButtonData);
		
		HRLogicMainUI.GetInstance().SetBottomTextState(null);
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true,"btn_130_n",null);
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n",null);
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false,"开始",null);
		HRLogicMainUI.GetInstance().ShowPublicScene();
		
		//ui显示
		//活动UI
		mLabelEndurance.text = string.Format("[ff0000]{0}{1}{2}", HRLogicContest.GetInstance().GetEndurance().ToString(), "/", HRLogicContest.GetInstance().GetEnduranceLimit().ToString());

		// Rank and points carry NGUI colour tags like the endurance line above; the numbers come
		// straight from HRLogicContest.
		mLabelRank.text = string.Format("[00ffff]{0}", HRLogicContest.GetInstance().GetRank().ToString());
		mLabelIntegration.text = string.Format("[00ff00]{0}", HRLogicContest.GetInstance().GetIntegration().ToString());
		// Replaces the cached list, so later rival clicks in DealClickUIButton act on the rivals
		// shown by this draw.
		mContest = HRLogicContest.GetInstance().GetContestList();
		
		// Each slot n (1 to 3) is shown only when at least n rivals exist; otherwise its button is
		// hidden, so two rivals hide BtnRival3.
		if(mContest.Count >= 1)
		{
			// While the contest runs, slot 1 shows list position 0. Once it is closed, slot 1
			// shows the entry whose Rank is 1: if several match, the last one wins, and if none
			// matches it stays at position 0. With ranks [3,1,2], position 1 goes to slot 1.
			int index = 0;
			if(mClosedTime == 1)
			{
				for (int i=0; i<mContest.Count;i++)
				{
					if(mContest[i].Rank == 1)
					{
						index = i;
					}
				}
			}
			mBtnRival1.SetActive(true);
			mLabelName1.text = string.Format("{0}", mContest[index].RoleName);
			mLabellevel1.text = string.Format("LV.{0}", mContest[index].RoleLevel.ToString());
			// Star sprite height grows linearly with Star, so Star 5 gives 80.
			mSpriteStar1.height = mStrL * mContest[index].Star;
			/// <summary>
			/// 显示玩家1形象
			/// </summary>
			HRSceneManager.GetInstance().SetPublicCardImage(mTextureIcon1, HRLogicRole.GetInstance().GetRoleCardImageId(mContest[index].Sex,mContest[index].Star), 1.0f);
			mTextureIcon1.name="60019";
			// The points label shows a localized tier from GetIntegrationLevel, not the raw
			// RoleIntegration number.
			mLabelIntegration1.text = GetIntegrationLevel(mContest[index].RoleIntegration);
		}
		else
		{
			mBtnRival1.SetActive(false);
		}
		
		if(mContest.Count >= 2)
		{
			///<summary>
			/// 显示玩家2
			/// </summary>
			
			int index = 1;
			// Same rule for slot 2: position 1 by default, or the Rank 2 entry once closed; with
			// ranks [3,1,2] that is position 2.
			if(mClosedTime == 1)
			{
				for (int i=0; i<mContest.Count;i++)
				{
					if(mContest[i].Rank == 2)
					{
						index = i;
					}
				}
			}
			mBtnRival2.SetActive(true);
			mLabelName2.text = string.Format("{0}", mContest[index].RoleName);
			mLabellevel2.text = string.Format("LV.{0}", mContest[index].RoleLevel.ToString());
			mSpriteStar2.height = mStrL * mContest[index].Star;
			/// <summary>
			/// 显示玩家2形象
			/// </summary>
			HRSceneManager.GetInstance().SetPublicCardImage(mTextureIcon2, HRLogicRole.GetInstance().GetRoleCardImageId(mContest[index].Sex,mContest[index].Star), 1.0f);
			mTextureIcon2.name="60019";
			mLabelIntegration2.text = GetIntegrationLevel(mContest[index].RoleIntegration);
		}
		else
		{
			mBtnRival2.SetActive(false);
		}
		
		if(mContest.Count >= 3)
		{
			///<summary>
			/// 显示玩家3
			/// </summary>
			
			int index = 2;
			// Slot 3 defaults to position 2 or takes the Rank 3 entry once closed; with ranks
			// [3,1,2] that is position 0.
			if(mClosedTime == 1)
			{
				for (int i=0; i<mContest.Count;i++)
				{
					if(mContest[i].Rank == 3)
					{
						index = i;
					}
				}
			}
			
			mBtnRival3.SetActive(true);
			mLabelName3.text = string.Format("{0}", mContest[index].RoleName);
			mLabellevel3.text = string.Format("LV.{0}", mContest[index].RoleLevel.ToString());
			mSpriteStar3.height = mStrL * mContest[index].Star;
			/// <summary>
			/// 显示玩家3形象
			/// </summary>
			HRSceneManager.GetInstance().SetPublicCardImage(mTextureIcon3, HRLogicRole.GetInstance().GetRoleCardImageId(mContest[index].Sex,mContest[index].Star), 1.0f);	
			mTextureIcon3.name="60019";
			mLabelIntegration3.text = GetIntegrationLevel(mContest[index].RoleIntegration);
		}
		else
		{
			mBtnRival3.SetActive(false);
		}
	}
	/// <summary>
	/// Maps tiers 1 to 4 to localized labels; any other value, such as 0 or 5, falls back to the
	/// tier 1 label.
	/// </summary>
	private string GetIntegrationLevel(int lv)
	{
		switch (lv) 
		{
		case 1:
			return PLocalization.Localize("UIContestLabelGetIntegrationLower");	
		case 2:
			return PLocalization.Localize("UIContestLabelGetIntegrationGeneral");	
		case 3:
			return PLocalization.Localize("UIContestLabelGetIntegrationHigher");	
		case 4:
			return PLocalization.Localize("UIContestLabelGetIntegrationHigh");	
		default:
			return PLocalization.Localize("UIContestLabelGetIntegrationLower");	
		}
	}
	/// <summary>
	/// 仇人数据刷新
	/// </summary>
	private void EnemiesDateRefresh()
	{
		// The enemy list is drawn through a wrap content that reuses item objects: maxNum sets how
		// many entries exist, and updateItemCallback fills each item by index.
		List<PublicClass.ContestEnemies> Enemies = HRLogicContest.GetInstance().GetContestEnemies();
		if(mPanelContestEnemies != null)
		{
			int num = 0;
			// A count of zero or less becomes 0, so the list is given no entries.
			if(Enemies.Count <= 0 )
			{
				num = 0;
			}
			else
			{
				num = Enemies.Count;
			}
			// The wrap content sits on the child named Items under the scroll view.
			GameObject ItemStart = PublicFunction.FindChildByNameInTager(mPanelContestEnemies.gameObject, "Items");
			JALTENORWrapContent ItemStartItem = ItemStart.GetComponent<JALTENORWrapContent>();
			ItemStartItem.maxNum = num;

			ItemStartItem.first = 0;
			ItemStartItem.updateItemCallback = Initdata;
			// Item clicks bypass OnClickUIButton and go straight to DealClickUIButton, where
			// BtnRevenge is handled.
			ItemStartItem.clickCallback = DealClickUIButton;
			ItemStartItem.Reset(true);
		}

	}
	/// <summary>
	/// Fills one reused list item for the enemy at index. The item is renamed to the enemy's RoleId
	/// so that BtnRevenge can recover the id from its parent's name.
	/// </summary>
	private void Initdata(GameObject item, int index)
	{
		// The list is re-read on every call, so index refers to the logic class's current list
		// rather than the one seen in EnemiesDateRefresh.
		List<PublicClass.ContestEnemies> Enemies = HRLogicContest.GetInstance().GetContestEnemies();
		item.name = Enemies[index].RoleId.ToString ();
		
		UILabel[] mLabelObject = item.GetComponentsInChildren<UILabel>(true);
		foreach(UILabel obj in mLabelObject)
		{
			if(obj.gameObject.name == "LabelLv")				//等级
			{
				obj.text = string.Format("Lv.{0}",Enemies[index].RoleLevel);
				continue;
			}
			else if(obj.gameObject.name == "LabelName")			//名字
			{
				obj.text = Enemies[index].RoleName;
				continue;
			}
			else if(obj.gameObject.name == "LabelCombat")			//战力
			{
				obj.text = Enemies[index].EnemiesCombat.ToString();
				continue;
			}
		}
		// The general and icon fields are shared by all items. Each call rebinds them to this
		// item's children before use, so they only point at the item filled last.
		Transform[] mTransCon = item.GetComponentsInChildren<Transform>(true);
		foreach(Transform obj in mTransCon)
		{
			if(obj.gameObject.name == "MilitaryGeneral1")				//武将1
			{
				mMilitaryGeneral1 = obj.gameObject;
				continue;
			}
			else if(obj.gameObject.name == "MilitaryGeneral2")			//武将2
			{
				mMilitaryGeneral2 = obj.gameObject;
				continue;
			}
			else if(obj.gameObject.name == "MilitaryGeneral3")			//武将3
			{
				mMilitaryGeneral3 = obj.gameObject;
				continue;
			}
	
		}
		UISprite[] mSpriteObject = item.GetComponentsInChildren<UISprite>(true);
		foreach(UISprite obj in mSpriteObject)
		{
			if(obj.gameObject.name == "Sprite1")				//1图标
			{
				mSpripeIcon1 = obj;
				continue;
			}
			else if(obj.gameObject.name == "Sprite2")			//2图标
			{
				mSpripeIcon2 = obj;
				continue;
			}
			else if(obj.gameObject.name == "Sprite3")			//3图标
			{
				mSpripeIcon3 = obj;
				continue;
			}
			else if(obj.gameObject.name == "Spritebox1")			//1品质框
			{
				mSpripeIconbox1 = obj;
				continue;
			}
			else if(obj.gameObject.name == "Spritebox2")			//2品质框
			{
				mSpripeIconbox2 = obj;
				continue;
			}
			else if(obj.gameObject.name == "Spritebox3")			//3品质框
			{
				mSpripeIconbox3 = obj;
				continue;
			}
		}
		
		// A null Enemieslist leaves the three general slots as they were on the reused item.
		// Otherwise each slot is shown when enough generals exist; with a count of 2, generals 1
		// and 2 are shown and general 3 is hidden.
		if (Enemies [index].Enemieslist != null) {
			if(Enemies [index].Enemieslist.Count <= 0)
			{
				mMilitaryGeneral1.SetActive(false);
			}
			if(Enemies [index].Enemieslist.Count >= 1)
			{
				mMilitaryGeneral1.SetActive(true);
				// The first general's icon id comes from GetRoleIconImageId with the enemy's sex
				// and the general's star. The second and third instead look up IconImageID by
				// general id.
				HRSceneManager.GetInstance().SetPublicIconImage(Enemies [index].Enemieslist[0].id,mSpripeIcon1,HRLogicRole.GetInstance().GetRoleIconImageId(Enemies[index].RoleSex,Enemies[index].Enemieslist[0].star),mSpripeIconbox1,Enemies[index].Enemieslist[0].star,true);
			}
			else
			{
				mMilitaryGeneral2.SetActive(false);
			}
			if(Enemies [index].Enemieslist.Count >= 2)
			{
				mMilitaryGeneral2.SetActive(true);
				HRSceneManager.GetInstance().SetPublicIconImage(Enemies [index].Enemieslist[1].id,mSpripeIcon2,HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(Enemies[index].Enemieslist[1].id).IconImageID,mSpripeIconbox2,Enemies[index].Enemieslist[1].star,true);
			}
			else
			{
				mMilitaryGeneral2.SetActive(false);
			}
			if(Enemies [index].Enemieslist.Count >= 3)
			{
				mMilitaryGeneral3.SetActive(true);
				HRSceneManager.GetInstance().SetPublicIconImage(Enemies [index].Enemieslist[2].id,mSpripeIcon3,HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(Enemies[index].Enemieslist[2].id).IconImageID,mSpripeIconbox3,Enemies[index].Enemieslist[2].star,true);
			}
			else
			{
				mMilitaryGeneral3.SetActive(false);
			}

		}

	}
	/// <summary>
	/// 活动刷新倒计时
	/// </summary>
	private void RefreshTimeShow()
	{
		// Fills the format string cached by ContestInitData with the remaining refresh seconds as
		// text. OnInitSceneData calls this once, and OnSecondUpdate calls it every second after
		// that.
		mLabelRefreshTime.text = string.Format(mStrRefreshTime,PublicFunction.TransTimeSecondIntToString(HRLogicContest.GetInstance().GetRefreshTime()));
	}
	
	/// <summary>
	/// 处理战场界面点击UI方法
	/// </summary>
	void DealClickUIButton(GameObject clickBtn)
	{
		// Dispatches by the clicked object's exact name; names that match no branch are ignored.
		if(DebugLogSwitch)
			Debug.Log(string.Format("Click={0}",clickBtn.name));
		//click玩家1
		if (clickBtn.name.Equals("BtnRival1")) 
		{
			// Once the contest is closed, a rival click opens the lineup of every entry whose Rank
			// matches the slot. While it runs, JudgeRolePatiIfEnough(2) must pass; the click then
			// starts an inspection against the rival at list position 0, 1 or 2.
			if(mClosedTime == 1)
			{
				for(int i=0; i<mContest.Count;i++)
				{
					if(mContest[i].Rank == 1)
					{
						HRLogicArray.GetInstance().ShopOtherArray(mContest[i].RoleId);
					}
				}
			}
			else
			{
				if(HRLogicRole.GetInstance().JudgeRolePatiIfEnough(2) == true)
				{
					// Uses list position rather than Rank, matching the slot order
					// ContestDateRefresh uses while the contest runs. SetTheCenterType(1) here,
					// versus 2 for BtnRevenge, tells the two inspection paths apart.
					HRLogicContest.GetInstance().SetTheEnemiesID(mContest[0].RoleId);
					HRLogicContest.GetInstance().SetTheCenterType(1);
					HRLogicContest.GetInstance().SetEnemiesName(mContest[0].RoleName);
					HRLogicContest.GetInstance().SendContestInspection("ReturnContestInspection");
				}
			}

		} 
		//点击玩家2
		else if (clickBtn.name.Equals("BtnRival2")) 
		{
			if(mClosedTime == 1)
			{
				for(int i=0; i<mContest.Count;i++)
				{
					if(mContest[i].Rank == 2)
					{
						HRLogicArray.GetInstance().ShopOtherArray(mContest[i].RoleId);
					}
				}
			}
			else
			{
				if(HRLogicRole.GetInstance().JudgeRolePatiIfEnough(2) == true)
				{
					HRLogicContest.GetInstance().SetTheEnemiesID(mContest[1].RoleId);
					HRLogicContest.GetInstance().SetTheCenterType(1);
					HRLogicContest.GetInstance().SetEnemiesName(mContest[1].RoleName);
					HRLogicContest.GetInstance().SendContestInspection("ReturnContestInspection");
				}
			}
		} 
		//点击玩家3
		else if (clickBtn.name.Equals("BtnRival3")) 
		{
			if(mClosedTime == 1)
			{
				for(int i=0; i<mContest.Count;i++)
				{
					if(mContest[i].Rank == 3)
					{
						HRLogicArray.GetInstance().ShopOtherArray(mContest[i].RoleId);
					}
				}
			}
			else
			{
				if(HRLogicRole.GetInstance().JudgeRolePatiIfEnough(2) == true)
				{
					HRLogicContest.GetInstance().SetTheEnemiesID(mContest[2].RoleId);
					HRLogicContest.GetInstance().SetTheCenterType(1);
					HRLogicContest.GetInstance().SetEnemiesName(mContest[2].RoleName);
					HRLogicContest.GetInstance().SendContestInspection("ReturnContestInspection");
				}
			}
		}
		//Click活动领奖
		else if (clickBtn.name.Equals("BtnReward"))
		{
			// Reward and ranking each open as a separate box panel.
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneContestReward),PANELTYPE.PanelBox);
		}
		//Click活动排行
		else if (clickBtn.name.Equals("BtnRanking"))
		{
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneContestRank),PANELTYPE.PanelBox);
		}
			//点击复仇
		else if (clickBtn.name.Equals("BtnRevenge")) 
		{
			if(HRLogicRole.GetInstance().JudgeRolePatiIfEnough(2) == true)
			{
				HRLogicContest.GetInstance().SetTheCenterType(2);
				// BtnRevenge has to sit directly under the list item: the enemy name is read from
				// the item's LabelName, and the id from the item's name, which Initdata set to
				// RoleId.
				HRLogicContest.GetInstance().SetEnemiesName(PublicFunction.GetComponentByLocalPath<UILabel>(clickBtn.transform.parent.gameObject, "LabelName").text);
				long enemiesid = 0;
				// TryParse leaves enemiesid at 0 if the parent name is not a number.
				long.TryParse(clickBtn.transform.parent.name,out enemiesid);
				HRLogicContest.GetInstance().SetTheEnemiesID(enemiesid);
				HRLogicContest.GetInstance().SendContestInspection("ReturnContestInspection");
			}
		}		//点击刷新
		else if (clickBtn.name.Equals("BtnRefresh")) 
		{
			// The reply lands in ReturnContestRefresh, which redraws only on success.
			HRLogicContest.GetInstance().SendContestRefresh("ReturnContestRefresh");
		}
		else if (clickBtn.name.Equals("BtnArraySelf")) 
		{
			HRLogicArray.GetInstance().OpenHRSceneEmbattle(false, typeof(HRSceneContest), "ReturnEmbattle",true);
		}
	}
	//静态界面显示
	GameObject mContestModle = null;		//活动的父物体
	/// <summary>
	/// 1 means the contest has ended: the ranking group is shown, slots follow Rank and rival
	/// clicks open lineups. Any other value counts as still running.
	/// </summary>
	int mClosedTime = 0;		//是否结束
	GameObject mNotClosetGroup = null;		//没有结束
	GameObject mClosetGroup = null;			//排行版
	/// <summary>
	/// After either tab callback, only one of this group and mContestModle is active.
	/// </summary>
	GameObject mEnemiesModle = null;		//仇人的父物体
	
	//动态态界面显示
	//&&活动
	UILabel mLabelEndurance = null;
	UILabel mLabelRank = null;
	UILabel mLabelIntegration = null;
	
	UILabel mLabelIntegration1 = null;
	UILabel mLabelIntegration2 = null;
	UILabel mLabelIntegration3 = null;
	
	
	UILabel mLabelName1 = null;
	UILabel mLabelName2 = null;
	UILabel mLabelName3 = null;
	
	UILabel mLabellevel1 = null;
	UILabel mLabellevel2 = null;
	UILabel mLabellevel3 = null;
	
	UISprite mSpriteStar1 = null;
	UISprite mSpriteStar2 = null;
	UISprite mSpriteStar3 = null;
	
	UITexture mTextureIcon1 = null;
	UITexture mTextureIcon2 = null;
	UITexture mTextureIcon3 = null;
	
	//活动刷新倒计时
	UILabel mLabelRefreshTime;
	/// <summary>
	/// Localized format text cached by ContestInitData for RefreshTimeShow.
	/// </summary>
	string mStrRefreshTime;
	
	/// <summary>
	/// Rival slot roots; ContestDateRefresh hides each one whose slot number exceeds the rival
	/// count.
	/// </summary>
	GameObject mBtnRival1 = null;
	GameObject mBtnRival2 = null;
	GameObject mBtnRival3 = null;
	
	
	//仇人
	UIScrollView mPanelContestEnemies = null;
	/// <summary>
	/// Per-item controls, rebound on each Initdata call before use.
	/// </summary>
	UISprite mSpripeIcon1 = null;
	UISprite mSpripeIcon2 = null;
	UISprite mSpripeIcon3 = null;
	UISprite mSpripeIconbox1 = null;
	UISprite mSpripeIconbox2 = null;
	UISprite mSpripeIconbox3 = null;	
	
	GameObject mMilitaryGeneral1 = null;
	GameObject mMilitaryGeneral2 = null;
	GameObject mMilitaryGeneral3 = null;
}
