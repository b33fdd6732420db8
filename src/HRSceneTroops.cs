/*
 * Runs the team-forming screen for a legion dungeon. It loads its prefab, registers for server
 * notifications, and then requests the initial team data for the dungeon ID taken from
 * HRLogicGiftPack. It switches between two views based on HRLogicGiftPack.GetArmyNum(). State 1
 * shows the list of open teams (PanelShow/Items), and any other state shows the current team's
 * members (PanelMove/Items). Each server reply goes to a handler named after its notification. The
 * handler usually stores the new state with SetArmyDupli(1 or 2) and calls InitData to rebuild the
 * view. Clicks from the scene's colliders and from both wrap-content lists all end in
 * DealClickUIButton, which finds a row's index from the name of the clicked button's parent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using ZalveFen;
using PublicClass;

/**
 * @Desc    ：军团副本组队界面的逻辑控制类，收发数据消息
*/
public class HRSceneTroops : GTScene
{
	protected UnityEngine.GameObject mItem = null;
	/// <summary>
	/// Holds the wrap content for the open-team list; InitData rebinds it only in state 1.
	/// </summary>
	protected UnityEngine.GameObject mItems = null;
	/// <summary>
	/// Holds the wrap content for the current team's member rows; InitData and ReturnChangeSequence
	/// rebind it.
	/// </summary>
	protected UnityEngine.GameObject mMoveItems = null;
	/// <summary>
	/// Hidden in OnInitSceneData and shown by InitData only in the team view.
	/// </summary>
	protected UnityEngine.GameObject mAchorTopRole = null;//需要移动的头部
	protected UnityEngine.GameObject mBtnClose = null;//关闭按钮
	protected int mNum = 0;//军团副本的数量个数
	protected UIScrollView mUIScrollView = null;
	protected UnityEngine.GameObject mPanelMove=null;//PanelMove
	protected UnityEngine.GameObject mPanelShow=null;//PanelShow
	/// <summary>
	/// Set in OnInitMsgData and passed with every request and config lookup here, so it must be
	/// assigned before any handler or click runs.
	/// </summary>
	public int mDulipID = 0;//玩法ID
	/// <summary>
	/// mSiverNum, mIconID and mIconName are read only by InitData to fill the header.
	/// </summary>
	public int mSiverNum = 0;//银币数量
	public int mIconID = 0;
	public string mIconName;
	private UnityEngine.GameObject mBtnEnter = null;
	private UnityEngine.GameObject mBtnChart = null;
	/// <summary>
	/// Holds the button group (AchorButton) that is visible only in the team view.
	/// </summary>
	private UnityEngine.GameObject Anchor = null;
	protected List<DailyTasks> mList = new List<DailyTasks>();
	private UISprite mSpriteCheck;
	protected UILabel mLabelBtnTextGet;
	/// <summary>
	/// Holds the member rows indexed by InitMoveItemDatas; it is replaced on each InitData and by
	/// ReturnChangeSequence.
	/// </summary>
	private List<ArmyCorpDuplicateData> mRankList = null;
	/// <summary>
	/// Toggled by BtnCharts; while true, binding row 0 of a full team sends the combat start
	/// request automatically.
	/// </summary>
	protected bool mChckBol = false;
	protected override void OnStart ()
	{
		base.OnStart ();
	}

	protected override void OnOnDestroy()
	{
		base.OnOnDestroy ();
		// Stops a pending Add coroutine so it cannot send a join request after the scene is gone.
		StopAllCoroutines ();
	}

	protected override void OnUpdate ()
	{
		base.OnUpdate ();
	}

	protected override void OnLateUpdate ()
	{
		base.OnLateUpdate ();
	}

	// 开启每秒钟更新一次
	protected override void OnSecondUpdate()
	{
		base.OnSecondUpdate();
	}

	protected override void OnClickUIButton (GameObject click)
	{
		base.OnClickUIButton (click);
		// Collider clicks and wrap-content row clicks share the same dispatcher.
		DealClickUIButton (click);
	}

	protected override void OnRefreshData ()
	{
		base.OnRefreshData ();
		// Only in the team view (state 2) and with a nonzero stored team ID, it asks the server to
		// refresh that team; the reply is handled by ReturnRefashData.
		if (HRLogicGiftPack.GetInstance ().GetAddUpdataRankid () != 0&&HRLogicGiftPack.GetInstance().GetArmyNum()==2) {
			HRLogicGiftPack.GetInstance ().SendRefashRankData ("ReturnRefashData", HRLogicGiftPack.GetInstance().GetAddUpdataRankid());
		} 
	}

	/**
	 * @desc : 加载资源
	 */
	protected override void OnInitScenePath ()
	{
		base.OnInitScenePath ();
		SetScenePath ("UI/ArmyCorpDuplicate/Paneltroops.prefab");
	}

	protected override void OnInitMsgData ()
	{
		base.OnInitMsgData ();
		// Observers are registered before the first request is sent, so the reply already has a
		// receiver.
		RegisterMessage ();
		mDulipID = HRLogicGiftPack.GetInstance ().GetCopyID ();
		// The string names the notification, and therefore the handler, that receives the reply.
		HRLogicGiftPack.GetInstance ().SendInitTroops ("ReturnInitTroops", mDulipID);
	}

	protected override void OnInitSceneData ()
	{
		base.OnInitSceneData ();
		#region 绑定UI事件

		if (mUI != null) {
			// Searches inactive children as well, so every collider in the prefab routes its click
			// to ClickUIButton and then to DealClickUIButton by object name.
			BoxCollider[] components = mUI.GetComponentsInChildren<BoxCollider> (true);
			foreach (BoxCollider mBox in components) {
				UIEventListener m_event = UIEventListener.Get (mBox.gameObject);
				m_event.onClick = ClickUIButton;
				if (mBox.gameObject.name == "Item") {
					mItem=mBox.gameObject;
				}
			}
		}
		#endregion
		// These fixed prefab paths must exist; a missing node throws when .gameObject is read.
		mItems =PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "Paneltroops/PanelShow/Items").gameObject;
		mPanelShow = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "Paneltroops/PanelShow").gameObject;
		mPanelMove = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "Paneltroops/PanelMove").gameObject;
		mUIScrollView=mPanelShow.GetComponent<UIScrollView>();
		mMoveItems=PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "Paneltroops/PanelMove/Items").gameObject;
		mBtnEnter=PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(gameObject, "Paneltroops/PanelBack/BtnEnter").gameObject;
		mBtnClose=PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(gameObject, "Paneltroops/PanelBack/BtnClose").gameObject;
		Anchor=PublicFunction.GetComponentByLocalPath<Transform>(gameObject,"Paneltroops/PanelBack/AchorButton").gameObject;
		mAchorTopRole=PublicFunction.GetComponentByLocalPath<Transform> (gameObject,"Paneltroops/PanelBack/AchorTopRole").gameObject;
		// Both team-view parts start hidden, and InitData decides which view to show.
		Anchor.SetActive (false);
		mAchorTopRole.SetActive (false);
		// InitData needs every field above to be assigned, so it runs last.
		InitData ();
	}

	/**
	 * @desc : 注册需要接收的消息
	 */
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnInitTroops");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnCreatRank");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnAddRank");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnDimiss");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnGreatRankUpadata");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnAddRankUpadata");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnKiceOut");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnGoAway");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnOutRankdata");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnDisRank");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnKiceRankdata");
		NotificationCenter.DefaultCenter().AddObserver(this,"RetrunDestoryThis9");
		NotificationCenter.DefaultCenter().AddObserver(this,"RetrunDestoryThis10");
		NotificationCenter.DefaultCenter().AddObserver(this,"RetrunDestoryThis11");
		NotificationCenter.DefaultCenter().AddObserver(this,"ReturnChangeSequence");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRefashData");
	}


	// 接受初始化数据消息
	private void ReturnInitTroops(Notification ev)
	{
		// Only signals the base scene that the initial reply has arrived; the payload is not read.
		SetMsgOverFlag (true);
	}

	//踢除成员
	private void ReturnKiceOut(Notification ev)
	{
		ResultData mData=(ResultData)ev.data;
		// A nonzero result leaves the view unchanged; success switches to the team view and
		// redraws it.
		if (mData.Result == 0) {
			HRLogicGiftPack.GetInstance().SetArmyDupli(2);
			InitData();
		}
	}
	//排队
	private void ReturnChangeSequence(Notification ev)
	{
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			// Rebinds only the member list with the new order; InitData is not called, so the
			// header and the buttons keep their current values.
			mRankList=HRLogicGiftPack.GetInstance().GetNewSequenceRankList();
			JALTENORWrapContent mWrapContents = mMoveItems.GetComponent<JALTENORWrapContent> ();
			mWrapContents.first = 0;
			mWrapContents.maxNum = mRankList.Count;
			mWrapContents.updateItemCallback = InitMoveItemDatas;
			mWrapContents.clickCallback = DealClickUIButton;
			mWrapContents.Reset(false, true);
		}
	}

	//创建队伍
	private void ReturnCreatRank(Notification ev)
	{
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			HRLogicGiftPack.GetInstance().SetArmyDupli(2);
			InitData();
		}
	}

	//加入队伍
	private void ReturnAddRank(Notification ev)
	{
		// Hides the waiting overlay before the result is checked, because BtnAdd and Add show it
		// before sending.
		HRSceneManager.GetInstance ().ShowWaitingScene (false);
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			// On a successful join, clears the stored invitations and switches to the team view.
			HRLogicGiftPack.GetInstance ().ClearInvitedDataList ();
			HRLogicGiftPack.GetInstance().SetArmyDupli(2);
			InitData();
		}
	}
	//加入队伍刷新个人信息
	private void ReturnRefashData(Notification ev)
	{
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			// When GetTrooRank() returns 0 the screen falls back to the team list (state 1);
			// otherwise it shows the member view (state 2).
			if(HRLogicGiftPack.GetInstance().GetTrooRank()==0)
			{
				HRLogicGiftPack.GetInstance().SetArmyDupli(1);
				InitData();
			}else{
				HRLogicGiftPack.GetInstance().SetArmyDupli(2);
				InitData();
			}
		} else 
		{
			// Any failed refresh also falls back to the team list.
			HRLogicGiftPack.GetInstance().SetArmyDupli(1);
			InitData();
		}
	}

	//解散队伍
	private void ReturnDimiss(Notification ev)
	{
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			HRLogicGiftPack.GetInstance().SetArmyDupli(1);
			InitData();
		} else if(mData.Result==1){
			HRLogicGiftPack.GetInstance().SetArmyDupli(1);
			InitData();
		}
	}

	//队员升级的推送
	private void ReturnGreatRankUpadata(Notification ev)
	{
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			// Redraws in the current state without changing it.
			InitData();
		} 
	}

	//有队员加入的推送
	private void ReturnAddRankUpadata(Notification ev)
	{
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			// Uses the same GetTrooRank() rule as ReturnRefashData: 0 gives state 1, and anything
			// else gives state 2.
			if(HRLogicGiftPack.GetInstance().GetTrooRank()==0)
			{
				HRLogicGiftPack.GetInstance().SetArmyDupli(1);
				InitData();
			}else{
				HRLogicGiftPack.GetInstance().SetArmyDupli(2);
				InitData();
			}
		} 
	}
	//离开队伍的消息
	private void ReturnGoAway(Notification ev)
	{
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			// Leaving succeeded, so the screen goes back to the open-team list.
			HRLogicGiftPack.GetInstance().SetArmyDupli(1);
			InitData();
		} 

	}

	//有队员离开
	private void ReturnDisRank(Notification ev) {
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			// Picks the view by GetTrooRank(), the same way as ReturnAddRankUpadata.
			if(HRLogicGiftPack.GetInstance().GetTrooRank()==0)
			{
				HRLogicGiftPack.GetInstance().SetArmyDupli(1);
				InitData();
			}else{
				HRLogicGiftPack.GetInstance().SetArmyDupli(2);
				InitData();
			}
		}
	}
	//被踢除的推送
	private void ReturnOutRankdata(Notification ev) {
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			// Picks the view by GetTrooRank(), the same way as ReturnAddRankUpadata.
			if(HRLogicGiftPack.GetInstance().GetTrooRank()==0)
			{
				HRLogicGiftPack.GetInstance().SetArmyDupli(1);
				InitData();
			}else{
				HRLogicGiftPack.GetInstance().SetArmyDupli(2);
				InitData();
			}
		}
	}
	//有队员被踢除
	private void ReturnKiceRankdata(Notification ev) {
		ResultData mData=(ResultData)ev.data;
		if (mData.Result == 0) {
			// Always returns to the team list after a success result.
			HRLogicGiftPack.GetInstance().SetArmyDupli(1);
			InitData();
		}
	}
	/**
	 * @desc: 数据的加载
	 */
	private void InitData()
	{
		// Looks up every label again on each call, so InitData can run any number of times from
		// the handlers.
		UILabel mLabelName=PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "Paneltroops/PanelBack/AchorTop/LabelName");
		UILabel mLabelSiver=PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "Paneltroops/PanelBack/AchorTop/LabelSiver");
		UISprite mSpriteIcon=PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "Paneltroops/PanelBack/AchorTop/SpriteIcon");
		UISprite mSpriteIconQulity=PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "Paneltroops/PanelBack/AchorTop/SpriteIcon/SpriteIconQulity");
		UILabel mLabelRoleName=PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "Paneltroops/PanelBack/AchorTopRole/LabelRoleName");
		UILabel mLabelTips=PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "Paneltroops/PanelBack/LabelTips");
		UILabel mLabelBtnText=PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "Paneltroops/PanelBack/AchorButton/BtnDismiss/Label");
		UILabel mLabelMoster=PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "Paneltroops/PanelBack/AchorTop/LabelMoster");
		mBtnChart=PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(gameObject,"Paneltroops/PanelBack/AchorButton/BtnCharts").gameObject;
		UILabel mRankNum=PublicFunction.GetComponentByLocalPath<UILabel>(gameObject,"Paneltroops/PanelBack/AchorTopRole/LabelRanNums");
		//军团的名称
		mLabelName.text = mIconName;
		//军团的银币数
		mLabelSiver.text = mSiverNum.ToString ();
		mLabelTips.enabled = false;
		//boos血量
		ArmyCorpDuplicateData mData2 = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(mDulipID);
		// Replaces the {0} placeholder in the localized text with the configured RankMonster
		// value.
		mLabelMoster.text = PLocalization.Localize("UIArmyCorpDuplicate76").Replace("{0}",mData2.RankMonster.ToString ());
		HRSceneManager.GetInstance ().SetPublicIconImage (mIconID, mSpriteIcon, mIconID, mSpriteIconQulity, 4, true);
		//军团队伍的list
		List<ArmyCorpDuplicateData> mDataList = HRLogicGiftPack.GetInstance().GetTroopList();
		// The "no teams" tip shows only when the open-team list is empty and PanelShow still
		// exists.
		if (mDataList.Count == 0&& mPanelShow)
		{
			mLabelTips.enabled = true;
		}
		else
		{
			mLabelTips.enabled = false;
		}
		//队伍基本信息的list
		List<ArmyCorpDuplicateData> mDataList2 = HRLogicGiftPack.GetInstance().GetRankList();
		mRankList = mDataList2;
		// State 1 is the open-team list, where the enter and close buttons are visible and the
		// team-view parts are hidden.
		if (HRLogicGiftPack.GetInstance().GetArmyNum() == 1) {
			mBtnEnter.SetActive(true);
			mBtnClose.SetActive(true);
			Anchor.SetActive(false);
			mPanelShow.SetActive(true);
			mPanelMove.SetActive(false);
			mAchorTopRole.SetActive(false);
			JALTENORWrapContent mWrapContents = mItems.GetComponent<JALTENORWrapContent>();
			mWrapContents.first = 0;
			// The list length comes from GetTroopList, which InitItemDatas indexes again by row.
			mWrapContents.maxNum =mDataList.Count;
			mWrapContents.updateItemCallback =InitItemDatas;
			mWrapContents.clickCallback = DealClickUIButton;
			mWrapContents.Reset(false, true);
		}else {
			// The leader's row supplies the role name. The count label is rewritten on every pass,
			// so the last row's RankNum is shown, for example "3/5" when that row has RankNum 3
			// and AllRankNum is 5.
			for(int i=0;i<mDataList2.Count;i++)
			{
				if(mDataList2[i].Isleader==1)
				{
					mLabelRoleName.text =mDataList2[i].RankName;
				}
				mRankNum.text=string.Format("{0}{1}{2}",mDataList2[i].RankNum,"/",mData2.AllRankNum);
			}
			mBtnEnter.SetActive(false);
			mBtnClose.SetActive(false);
			Anchor.SetActive(true);
			mPanelShow.SetActive(false);
			mPanelMove.SetActive(true);
			mAchorTopRole.SetActive(true);
			bool mTips = false;
			for(int m=0;m<mDataList2.Count;m++)
			{
				// mTips becomes true only when a leader row was created by the local player's
				// role.
				if(mDataList2[m].Isleader==1&&mDataList2[m].RoleCreatID==HRLogicRole.GetInstance().GetMainRoleData().RoleId)
				{
					mTips=true;
				} 
			}
			if (mTips)
			{
				// The leader sees one button text (UIArmyCorpDuplicate9) and other members see
				// another (UIArmyCorpDuplicate21); BtnDismiss uses the same leader test to choose
				// between dismissing and leaving.
				mLabelBtnText.text = PLocalization.Localize("UIArmyCorpDuplicate9");
			}else
			{
				mLabelBtnText.text = PLocalization.Localize("UIArmyCorpDuplicate21");
			}
			JALTENORWrapContent mWrapContents = mMoveItems.GetComponent<JALTENORWrapContent>();
			mWrapContents.first = 0;
			mWrapContents.maxNum = mDataList2.Count;
			mWrapContents.updateItemCallback = InitMoveItemDatas;
			mWrapContents.clickCallback = DealClickUIButton;
			mWrapContents.Reset(false, true);
		}
		// A pending invitation is turned into a join request only after the view has been built.
		if (HRLogicGiftPack.GetInstance().GetInviteBol()) {
			StartCoroutine(Add());
		}
	}
	
	//邀请玩家后的加入按钮
	private IEnumerator Add()
	{
		// Waits 0.1 seconds before showing the overlay and sending.
		yield return new WaitForSeconds(0.1f);
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicGiftPack.GetInstance ().SendAddRank ("ReturnAddRank", HRLogicArmyCorp.GetInstance ().GetSelfArmyCorpData ().Id,HRLogicGiftPack.GetInstance().GetInviteRankid(),HRLogicGiftPack.GetInstance().GetInvitecopyID());
		// The flag is cleared right after sending, so the InitData run by ReturnAddRank does not
		// start Add again.
		HRLogicGiftPack.GetInstance().SetInviteBol(false);
	}
	/** 
	 * @desc:初始化itemscrollView
	 */
	private void InitItemDatas(GameObject item, int index)
	{
		// Wrap content can pass a null item, and binding is skipped then.
		if (item == null)
		{
			return;
		}
		UILabel mLabelRankName = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelRankName");
		UILabel mLabelArmyCorpDuplicate = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelArmyCorpDuplicate");
		UILabel mLabelPeoPle = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelPeoPle");
		UILabel mLabelPeoPleName = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelPeoPleName");
		UISprite mSpriteIconQulity = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteIcon/SpriteIconQulity");
		// Reads the list fresh from HRLogicGiftPack; index must be below the maxNum set in
		// InitData, or the indexing throws.
		List<ArmyCorpDuplicateData> mList = HRLogicGiftPack.GetInstance().GetTroopList();
		ArmyCorpDuplicateData mData =HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(mDulipID);
		//关卡的名称
		mLabelRankName.text = mList[index].RankName;
		//关卡副本
		mLabelArmyCorpDuplicate.text = mList[index].RankDuplicaName;
		//人数
		mLabelPeoPle.text = string.Format("{0}{1}{2}{3}",PLocalization.Localize("UIArmyCorpDuplicate14"),mList[index].RankNum,"/",mData.AllRankNum);
		//说明
		mLabelPeoPleName.text = PLocalization.Localize("UIArmyCorpDuplicate13").Replace("{0}",mList[index].RankName);
		// Any Sex value other than 1, including 0, gets the girl head sprite.
		if (mList[index].Sex != 1) {
			HRLogicFriend.GetInstance().SetHeadSprite(mSpriteIconQulity ,PublicClass.ROLESEXTYPE.Girl);
		}
		else
		{
			HRLogicFriend.GetInstance().SetHeadSprite(mSpriteIconQulity ,PublicClass.ROLESEXTYPE.Boy);
		}
	}

	/** 
	 * @desc:初始化队伍相关信息
	 */
	private void InitMoveItemDatas(GameObject item, int index)
	{
		if (item == null)
		{
			return;
		}
		UILabel Anchor_LabelRankName = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelRankName");
		UILabel Anchor_LabelArmyCorpDuplicate = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelArmyCorpDuplicate");
		UILabel Anchor_LabelPeoPle = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelPeoPle");
		UILabel mLabelRoleLevel = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelRoleLevel");
		UILabel mLabelBtnText=PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnBegin/Label");
		UnityEngine.GameObject mBtnBegin=PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(item.gameObject, "BtnBegin").gameObject;
		UnityEngine.GameObject mBtnShot=PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(item.gameObject, "BtnShot").gameObject;
		UISprite mSpriteIconQulity = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteIcon/SpriteIconQulity");
		// Logs the creator ID and the leader flag of each bound row.
		LogManager.Log(this, "mRankList[index].RoleCreatID ==" + mRankList [index].RoleCreatID + "---" +
			"mRankList[index].Isleader ==" + mRankList [index].Isleader);
		// On the local player's own row, the begin button's collider is enabled; the leader gets
		// BtnBegin and a non-leader gets BtnShot.
		if (mRankList [index].RoleCreatID == HRLogicRole.GetInstance ().GetMainRoleData ().RoleId) {
			// mBtnChart is shown or hidden each time a row is bound, based on whether that row
			// belongs to the local player.
			mBtnChart.SetActive(true);
			mLabelBtnText.text = PLocalization.Localize ("UIArmyCorpDuplicate17");
			mBtnBegin.GetComponent<BoxCollider> ().enabled = true;
			if (mRankList [index].Isleader == 1) {
				mBtnBegin.SetActive (true);
				mBtnShot.SetActive (false);
			} else {
				mBtnBegin.SetActive (false);
				mBtnShot.SetActive (true);
			}
		} else {
			mBtnChart.SetActive(false);
			mLabelBtnText.text=PLocalization.Localize ("UIArmyCorpDuplicate31");
			// On other players' rows the begin button cannot be clicked, and no kick button is
			// shown.
			mBtnBegin.GetComponent<BoxCollider> ().enabled = false;
			if (mRankList [index].Isleader == 1) {
				mBtnBegin.SetActive (true);
				mBtnShot.SetActive (false);
			} else {
				mBtnBegin.SetActive (false);
				mBtnShot.SetActive (false);
			}
		} 

		ArmyCorpDuplicateData mData =HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(mDulipID);
		// Auto-start fires only for row 0, while mChckBol is on, and when the team is full, for
		// example RankNum 5 with AllRankNum 5; rebinding that row sends the request again.
		if (mRankList[index].RankNum == mData.AllRankNum&&mChckBol&&index==0) {
			HRLogicCombat.GetInstance ().SendCombatPeopleBegin (mDulipID, mRankList [index].Rankid, COMBATTYPE.PVEPeople,string.Empty);
		}
		//关卡的名称
		Anchor_LabelRankName.text = mRankList[index].RankName;
		//关卡副本
		Anchor_LabelArmyCorpDuplicate.text = mRankList[index].RankDuplicaName;
		//人数
		Anchor_LabelPeoPle.text = mRankList[index].CombatNum.ToString();
		//说明
		mLabelRoleLevel.text = PLocalization.Localize ("UIPublicStringLevelText").Replace("{0}",mRankList[index].RoleLevel.ToString ());
		if (mRankList[index].Sex != 1) {
			HRLogicFriend.GetInstance().SetHeadSprite(mSpriteIconQulity ,PublicClass.ROLESEXTYPE.Girl);
		}
		else
		{
			HRLogicFriend.GetInstance().SetHeadSprite(mSpriteIconQulity ,PublicClass.ROLESEXTYPE.Boy);
		}
	}
	//处理点击事件
	private void DealClickUIButton(GameObject clickBtn)
	{
		if (DebugLogSwitch)
		{
			Debug.Log("Click=" + clickBtn.name);
		}
		// For a button inside a row, the row index is the parent's name parsed as an integer; a
		// name that does not parse leaves Rand at 0, the first row.
		if (clickBtn.name.Equals("BtnBegin"))
		{
			int Rand = 0;
			int.TryParse(clickBtn.transform.parent.name,out Rand);
			List<ArmyCorpDuplicateData> mDataList2 = HRLogicGiftPack.GetInstance().GetRankList();
			ArmyCorpDuplicateData mData =HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(mDulipID);
			// Starting is refused while the team is short, for example AllRankNum 5 with RankNum 4
			// shows the warning; with RankNum 5 the request is sent.
			if(mData.AllRankNum>mDataList2[Rand].RankNum)
			{
				HRSceneManager.GetInstance ().AddDisplayWarmingText (PLocalization.Localize ("UIArmyCorpDuplicate72"));
			}else
			{
				HRLogicCombat.GetInstance ().SendCombatPeopleBegin (mDulipID, mDataList2 [Rand].Rankid, COMBATTYPE.PVEPeople,string.Empty);
			}
		}
		else if (clickBtn.name.Equals("BtnEnter"))
		{
			// The warning shows when GetArmyCorpDuplicateNum() is 0 and GetHelpNum() is nonzero,
			// and the create request below is sent in either case.
			if(HRLogicGiftPack.GetInstance().GetArmyCorpDuplicateNum()==0&&HRLogicGiftPack.GetInstance().GetHelpNum()!=0)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate62"));
			}																											
			int Rand = 0;
			int.TryParse(clickBtn.transform.parent.name,out Rand);
			HRLogicGiftPack.GetInstance().SendCreatRank("ReturnCreatRank",HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Id, mDulipID);

		}else if (clickBtn.name.Equals("BtnClose"))
		{
			// Closes this scene through the scene manager.
			GTSceneManager.GetInstance().DestoryScene(this);
		}else if (clickBtn.name.Equals("BtnAdd"))
		{
			// The same count check as BtnEnter, with a different text (UIArmyCorpDuplicate74); the
			// join request below still depends only on the team size.
			if(HRLogicGiftPack.GetInstance().GetArmyCorpDuplicateNum()==0&&HRLogicGiftPack.GetInstance().GetHelpNum()!=0)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate74"));
			}
			int Rand = 0;
			int.TryParse(clickBtn.transform.parent.name,out Rand);
			List<ArmyCorpDuplicateData> mDataList = HRLogicGiftPack.GetInstance().GetTroopList();
			ArmyCorpDuplicateData mData =HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(mDulipID);
			// A team counts as full when RankNum reaches AllRankNum, for example 5 of 5; only a
			// smaller count sends the join request.
			if(mData.AllRankNum<=mDataList[Rand].RankNum)
			{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate37"));
			}else
			{
				// The overlay stays up until ReturnAddRank hides it.
				HRSceneManager.GetInstance().ShowWaitingScene(true);
				HRLogicGiftPack.GetInstance ().SendAddRank ("ReturnAddRank", HRLogicArmyCorp.GetInstance ().GetSelfArmyCorpData ().Id,mDataList [Rand].Rankid,mDulipID);
			}
		}else if(clickBtn.name.Equals("BtnShot"))
		{
			int Rand= 0;
			int.TryParse(clickBtn.transform.parent.name,out Rand);
			List<ArmyCorpDuplicateData> mList = HRLogicGiftPack.GetInstance().GetRankList();
			// Kicks the role in the clicked member row; the reply goes to ReturnKiceOut.
			HRLogicGiftPack.GetInstance().SendKickedout("ReturnKiceOut",mList[Rand].Rankid,mList[Rand].RoleID,mDulipID);
		}else if(clickBtn.name.Equals("BtnDismiss"))
		{
			List<ArmyCorpDuplicateData> mDataList = HRLogicGiftPack.GetInstance().GetRankList();
			bool mBool = false;
			for(int i= 0;i<mDataList.Count;i++)
			{
				if(mDataList[i].Isleader==1&&mDataList[i].RoleCreatID==HRLogicRole.GetInstance ().GetMainRoleData ().RoleId)
				{
					mBool=true;
				}
			}
			// The leader dismisses the team and any other member leaves it; both use the Rankid of
			// the first row.
			if (mBool) {
				HRLogicGiftPack.GetInstance().SendDissMiss("ReturnDimiss",mDataList[0].Rankid, mDulipID);
			}else
			{
				HRLogicGiftPack.GetInstance().SendGoaway("ReturnGoAway",mDataList[0].Rankid, mDulipID);
			}

        }else if(clickBtn.name.Equals("BtnLook"))
		{
			List<ArmyCorpDuplicateData> mList = HRXmlVip.GetInstance().GetReward(mDulipID);
			List<PublicRewardData> mRewardsList = new List<PublicRewardData>();
			mRewardsList.Clear();
			for(int i=0;i<mList.Count;i++)
			{
				PublicRewardData mData = new PublicRewardData();
				// Each reward ID is sorted by tip type into equipment, general, prop or treasure
				// data; an ID of any other type is still added, with only Id and Num set.
				TIPSTYPE m_type = HRLogicTips.GetInstance().GetTipsTypeforID(mList[i].proprsID);
				if (m_type== TIPSTYPE.Equipment)
				{
					EquipmentData mData2 = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mList[i].proprsID);
					int mIcon = mData2.IconID;
					mData.Level = mData2.Quality;
					mData.ImageId = mIcon;
					mData.Name = mData2.EquipName;
				} else if (m_type == TIPSTYPE.Generals)
				{
					MilitaryGeneralData mTMilitaryGeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mList[i].proprsID);
					int mIcon = mTMilitaryGeneralData.IconImageID;
					mData.Name = mTMilitaryGeneralData.Name;
					mData.Level = mTMilitaryGeneralData.Quality;
					mData.ImageId = mIcon;
				} else if (m_type == TIPSTYPE.Props)
				{
					PropsData m_mPropsData = HRXmlProps.GetInstance().GetPropsDataForID(mList[i].proprsID);
					// Props take their icon from HRLogicTips by ItemID, not from a field on the
					// config row.
					int m_id1 = HRLogicTips.GetInstance().GetPropsImageIDForID(m_mPropsData.ItemID, MakeAssetType.PropIcon);
					mData.Level = m_mPropsData.Quality;
					mData.ImageId = m_id1;
					mData.Name = m_mPropsData.Name;
				} else if (m_type == TIPSTYPE.Treasure)
				{
					//宝物的数据
					EquipmentData m_mPropsData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mList[i].proprsID);
					int m_id2 = m_mPropsData.IconID;
					mData.Name = m_mPropsData.EquipName;
					mData.Level = m_mPropsData.Quality;
					mData.ImageId = m_id2;
				}
				mData.Id=mList[i].proprsID;
				// Every reward entry is shown with a count of 1.
				mData.Num=1;
				mRewardsList.Add(mData);

			}
			// Opens the reward scene and then hands it the list and the dungeon ID through its
			// public fields.
			GTScene mScene = HRLogicMainUI.GetInstance ().MainShowScene (typeof(HRSceneArmyGift), PANELTYPE.PanelBoxNoEffect, false, null, true);
			HRSceneArmyGift mHRSceneArmyGift=mScene.GetComponent<HRSceneArmyGift>();
			mHRSceneArmyGift.mList = mRewardsList;
			mHRSceneArmyGift.mListBool = mDulipID;
		}else if(clickBtn.name.Equals("BtnInvite"))
		{
			// Shows the waiting overlay before opening the invite scene.
			HRSceneManager.GetInstance().ShowWaitingScene(true);
			HRLogicMainUI.GetInstance ().MainShowScene (typeof(HRSceneInvitedPlayers), PANELTYPE.PanelBoxNoEffect, false, null, true);
		}else if(clickBtn.name.Equals("BtnOut"))
		{
			List<ArmyCorpDuplicateData> mDataList = HRLogicGiftPack.GetInstance().GetRankList();
			bool mBool = false;
			for(int i= 0;i<mDataList.Count;i++)
			{
				if(mDataList[i].Isleader==1&&mDataList[i].RoleCreatID==HRLogicRole.GetInstance ().GetMainRoleData ().RoleId)
				{
					mBool=true;
				}
			}
			// Only the leader can open the reordering scene; whose replies arrive here as
			// ReturnChangeSequence; others get a warning.
			if (mBool) {
				HRLogicMainUI.GetInstance ().MainShowScene (typeof(HRSceneSequencePlayers), PANELTYPE.PanelBox, false, null, true);
			}else{
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate35"));
			}

		}else if(clickBtn.name.Equals("BtnCharts"))
		{
			// Searches all descendants, inactive ones included, for SpriteCheck; if more than one
			// matches, the last one found is used.
			foreach (Transform box in GetComponentsInChildren<Transform>(true))
			{
				if (box.name == "SpriteCheck")
				{
					mSpriteCheck = box.GetComponent<UISprite>();
				}
			}
			// Flips the auto-start flag and shows the check mark to match.
			if (mChckBol == false) {
				mChckBol=true;
				mSpriteCheck.enabled=true;
			}else{
				mChckBol=false;
				mSpriteCheck.enabled=false;
			}
			//初始化军团副本的信息
			HRLogicGiftPack.GetInstance().SetArmyDupli(2);
			InitData();
		}
	}
}
