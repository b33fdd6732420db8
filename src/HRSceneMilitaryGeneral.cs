/*
 * Drives a scrollable list screen of military generals with two modes, chosen by the mode flag
 * held in HRLogicMilitaryGeneral and switched by the top tab buttons. Each refresh goes through
 * InitPropsList, which reads the list for the current mode, updates the carried-count text and
 * hands the list to a JALTENORWrapContent; that component calls InitItemData for each visible row.
 * InitItemData names each row after its list index, and the click handlers read that name back to
 * find the entry. Before leaving for another screen, the scroll position of PanelMove is saved in
 * HRLogicMilitaryGeneral, and PushMilitaryGeneralSizeAndTran springs back to it on the next
 * rebuild if the logic flags a change.
 */
using UnityEngine;
using System.Collections.Generic;
using PublicClass;
using ZalveFen;

public class HRSceneMilitaryGeneral : GTScene
{
	/// <summary>
	/// Its local position is what gets saved before leaving the screen. It is reset to (0, -29, 0)
	/// on a full list reset. It is also where BtnMilitaryData is looked up, as the template cloned
	/// into every row.
	/// </summary>
	protected GameObject mPanelMove = null;

	protected GameObject mGameObjectItem = null;

	/// <summary>
	/// The wrap-content container. InitPropsList clears it and repopulates it.
	/// </summary>
	protected GameObject mGameObjectItems = null;

	protected GameObject mGameObjectViews = null;
	//私服放倒角
	protected GameObject mPrivateCorner = null;

	/// <summary>
	/// Entry count for the current mode, refreshed on every list rebuild. Shown in the bottom text
	/// as mWearNum/mWearMaxNum, e.g. 3/20.
	/// </summary>
	protected int mWearNum = 0;

	protected int mWearMaxNum = 0;

	protected UIScrollView mUIScrollView = null;
	
	protected UIPanel mPanelFirst = null;
	
	/// <summary>
	/// The scroll panel's clip offset as captured at scene init. Restored by InitPropsList(true),
	/// so a reset list starts from the top.
	/// </summary>
	protected Vector2 mMainVector2 = Vector2.zero;

	/// <summary>
	/// Cached copy of the logic's mode flag, taken in InitData. InitItemData reads this cached
	/// value, not the logic, when choosing how to lay out each row.
	/// </summary>
	protected bool mMilitaryGeneralType = false;

	protected int mMainSellId = 0;
	//性格列表	
	public List<MilitaryGeneralData> mListMilitaryGeneralData = new List<MilitaryGeneralData>();    

	public HRSceneMilitaryGeneral()
	{
	}

	protected override void OnStart()
	{
		base.OnStart ();

		if (DebugLogSwitch)
		{
			
		}
	}
	
	protected override void OnOnDestroy()
	{
		base.OnOnDestroy ();

		// Stops any coroutines started on this scene so they do not run after teardown.
		StopAllCoroutines ();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate ();
	}

	protected override void OnLateUpdate()
	{
		base.OnLateUpdate ();
	}

	protected override void OnSecondUpdate()
	{
		base.OnSecondUpdate ();
	}

	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton (click);

		// 处理按钮事件
		DealClickUIButton (click);
	}
	

	protected override void OnRefreshData()
	{
		base.OnRefreshData ();	
		// A refresh rebuilds the rows but passes false, so the current scroll offset and PanelMove
		// position are kept.
		InitPropsList (false);
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath ();
		
		SetScenePath("UI/MilitaryGeneral/PanelMilitaryGeneral.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		RegisterMessage();
		// Message handlers are registered before the flag is set, so nothing signals readiness
		// while the observers are still missing.
		SetMsgOverFlag(true);
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData ();

		if (mUI != null)
		{
			Transform[] tran = mUI.GetComponentsInChildren<Transform> ();

			foreach (Transform var in tran)
			{	
				if (var.gameObject.name == "Items")
				{
					mGameObjectItems = var.gameObject;
				}
				else if (var.gameObject.name == "Item")
				{
					mGameObjectItem = var.transform.gameObject;	

					if (mUI.GetComponentInChildren<UIScrollView>() != null)
					{
						mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
						mGameObjectViews = mUIScrollView.gameObject;
					}
				}
				else if (var.gameObject.name == "PanelMove"){
					mPanelMove = var.gameObject;
				}
				else if (var.gameObject.name == "PrivateCorner"){
					mPrivateCorner = var.gameObject;
					// The corner object starts hidden. It is shown further down only when
					// JudgeCanGetMilitary returns true.
					NGUITools.SetActive(mPrivateCorner, false);
				}
			}

			mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();
			// Captures the scroll's starting offset once, for later resets.
			mMainVector2 = mPanelFirst.clipOffset;

			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
			HRLogicMainUI.GetInstance().SetBottomBtnState(false);
			
			HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
			HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
			HRLogicMainUI.GetInstance().SetTopLineState(true);
			HRLogicMainUI.GetInstance().SetTopTitleState(null);

			List<LabButtonData> tBtnList = new List<LabButtonData>();
			LabButtonData button = new LabButtonData();
			button.BtnName = PLocalization.Localize("UIMilitaryGeneralStrengthenType1");
			button.ClickCallback = OnClickBtn1;
			tBtnList.Add(button);
			LabButtonData button1 = new LabButtonData();
			button1.BtnName = PLocalization.Localize("UIMilitaryGeneralStrengthenType2");

			// The tab matching the current mode is drawn as Downed. With the flag true the first
			// tab is pressed, and counts are loaded first so the bottom text has real numbers.
			if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralType())
			{
				button.BtnType = JALTENORImageButton.BTNTYPE.Downed;
				button1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
				InitMilitaryGeneralCarryNumberData(null);
				
				// Format gives the localized label followed by count/max, e.g. label + "3/20". The
				// trailing [-] closes an NGUI color tag that the label can open.
				HRLogicMainUI.GetInstance().SetBottomTextState(string.Format("{0}{1}/{2}[-]",PLocalization.Localize("UIMilitaryGeneralLabelBtnTextNum"),mWearNum.ToString(),mWearMaxNum));
			}
			else
			{
				button.BtnType = JALTENORImageButton.BTNTYPE.Normal;
				button1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
				
				// In the second mode, the localized text has its {0} replaced by the entry count.
				// No maximum is shown.
				HRLogicMainUI.GetInstance().SetBottomTextState(PLocalization.Localize("UIMilitaryChooseGeneralSellByToHaveHave").Replace("{0}", mWearNum.ToString()));
			}
			button1.ClickCallback = OnClickBtn2;
			tBtnList.Add(button1);

			LabButtonData button2 = new LabButtonData();
			button2.BtnName = PLocalization.Localize("UIEquipmentText9NoBig");
			button2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
			button2.ClickCallback = OnClickBtn5;
			tBtnList.Add(button2);
			HRLogicMainUI.GetInstance().SetTopButtonState(tBtnList);

			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", OnClickBtn3);
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", OnClickBtn4);
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);

			HRLogicMainUI.GetInstance().ShowPublicScene();
			if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().JudgeCanGetMilitary())
			{
				NGUITools.SetActive(mPrivateCorner, true);
			}
			
			// First build of the list with a full reset of scroll position.
			InitPropsList (true);
		}
	}

	/// <summary>
	/// Subscribes this scene to the named messages on the shared NotificationCenter. Several names
	/// are passed elsewhere in this class as callback message names, e.g. to
	/// SendMilitaryGeneralRecruit and SendMilitaryGeneralExpansion.
	/// </summary>
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMilitaryGeneralDataInitBack");  //得到军将数据
		NotificationCenter.DefaultCenter().AddObserver(this, "InitMilitaryGeneralCarryNumberData");  //携带数
		
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMilitaryGeneralEquipmentDataInit");  //进阶得到数据完毕

		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMilitaryGeneralEquipmentDataInitPush");  //军将出售提示数据
		
		NotificationCenter.DefaultCenter().AddObserver(this, "SendExpansionBigDataToLogic");  //战术馆扩建

		NotificationCenter.DefaultCenter().AddObserver(this, "GoToSceneHRSceneMilitaryGeneralAdvanced");     //跳转到进阶
		NotificationCenter.DefaultCenter().AddObserver(this, "GoToSceneHRSceneMilitaryGeneralStrengthen");     //跳转到精炼
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMilitaryGeneralUseGoods");	//军将使用道具
		
	}

	private void GoToSceneHRSceneMilitaryGeneralAdvanced(Notification ev )
	{
		// Posted by the BtnStrengthen click after the advance target id has been stored in the
		// logic.
		HRLogicMainUI.GetInstance().MainShowScene (typeof(HRSceneMilitaryGeneralAdvanced),PANELTYPE.PanelBoxNoEffect, true);
		
	}

	private void GoToSceneHRSceneMilitaryGeneralStrengthen(Notification ev )
	{
		// Posted by the BtnRefining click after the strengthen target id has been stored.
		HRLogicMainUI.GetInstance().MainShowScene (typeof(HRSceneMilitaryGeneralStrengthen),PANELTYPE.PanelBoxNoEffect, true);
		
	}

	/// <summary>
	/// Callback named in the recruit request from BtnUseing. It re-checks the corner visibility and
	/// rebuilds the rows with false, keeping the user's scroll position.
	/// </summary>
	private void ReturnMilitaryGeneralEquipmentDataInit(Notification ev )
	{
		if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().JudgeCanGetMilitary())
		{
			NGUITools.SetActive(mPrivateCorner, true);
		}
		else
		{
			NGUITools.SetActive(mPrivateCorner, false);
		}
		InitPropsList (false);
	}

	/// <summary>
	/// Unlike the handler above, this forces the first mode before rebuilding. It passes true, so
	/// the list is reset to the top.
	/// </summary>
	private void ReturnMilitaryGeneralEquipmentDataInitPush(Notification ev )
	{
		if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().JudgeCanGetMilitary())
		{
			NGUITools.SetActive(mPrivateCorner, true);
		}
		else
		{
			NGUITools.SetActive(mPrivateCorner, false);
		}

		HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralType(true);
		
		InitPropsList (true);
	}

	private void ReturnMilitaryGeneralDataInitBack(Notification ev )
	{

	}
	
	/// <summary>
	/// Updates only the two count fields, using the same list choice as InitPropsList: first
	/// argument 1 when the mode flag is true, 2 otherwise. The ev argument is unused, so it is also
	/// called directly with null.
	/// </summary>
	private void InitMilitaryGeneralCarryNumberData(Notification ev )
	{
		List<MilitaryGeneralData> list = new List<MilitaryGeneralData>();
		if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralType())
		{
			list = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(1, 1);
			mWearNum = list.Count;
			mWearMaxNum = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTreasureCapacityMaxNum ();
		}
		else
		{
			list = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(2, 1);
			mWearNum = list.Count;
			mWearMaxNum = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTreasureCapacityMaxNum ();
		}
		if (DebugLogSwitch)
		{
			Debug.Log("携带数刷新 携带数:" + mWearNum + "/" + mWearMaxNum);
		}
	}

	/// <summary>
	/// Rebuilds the whole list. With bol true, the scroll offset and PanelMove position return to
	/// their starting values. With false, they are left where the user had them.
	/// </summary>
	private void InitPropsList(bool bol)
	{
		// Removes the earlier rows under the container before the new list is applied. The Item
		// object is passed to the helper along with the container.
		PublicFunction.DestoryTargeAllChildren (mGameObjectItems, mGameObjectItem);
		
		SpringPanel pan = mGameObjectViews.GetComponent<SpringPanel>();

		if (pan != null)
		{
			// A SpringPanel left from an earlier move would keep animating the scroll view after
			// the reset.
			Destroy(pan);
		}
		if (bol)
		{
			mPanelFirst.clipOffset = mMainVector2;
			mPanelMove.transform.localPosition = new Vector3(0, -29, 0);
		}

		bool bolMilitaryGeneral = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralType ();

		// When the logic reports a change, a spring is added to PanelMove, moving it back to the
		// position saved before leaving the screen.
		if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetChangeType())
		{
			PushMilitaryGeneralSizeAndTran();
		}
		
		int tCount = 0;
		List<MilitaryGeneralData> tRewardData = new List<MilitaryGeneralData>();    
		
		if (bolMilitaryGeneral)
		{
			//战术将
			tRewardData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(1, 1);
			tCount = tRewardData.Count;
			if (DebugLogSwitch)
			{
				Debug.Log("开始创建 ，个数为 " + tCount);
			}
			mWearNum = tCount;
			mWearMaxNum = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTreasureCapacityMaxNum ();
			HRLogicMainUI.GetInstance().SetBottomTextState(string.Format("{0}{1}/{2}[-]",PLocalization.Localize("UIMilitaryGeneralLabelBtnTextNum"),mWearNum.ToString(),mWearMaxNum));
		}
		else
		{
			//拆卸将
			tRewardData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(2, 1);
			tCount = tRewardData.Count;
			if (DebugLogSwitch)
			{ 
				Debug.Log("开始创建 ，个数为 " + tCount);
			}
			mWearNum = tCount;
			mWearMaxNum = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTreasureCapacityMaxNum ();
			HRLogicMainUI.GetInstance().SetBottomTextState(PLocalization.Localize("UIMilitaryChooseGeneralSellByToHaveHave").Replace("{0}", mWearNum.ToString()));
		}
		
		// The new list must be stored before the wrap content below is reset, since its callbacks
		// index this field.
		mListMilitaryGeneralData = tRewardData;

		// Also refreshes mMilitaryGeneralType, which InitItemData reads during Reset.
		InitData ();
		
		JALTENORWrapContent tGroup =  mGameObjectItems.GetComponent<JALTENORWrapContent>();
		// maxNum bounds the indices passed to InitItemData to 0..tCount-1. With tCount 0, no row
		// should be filled.
		tGroup.maxNum = tCount;
		tGroup.first = 0;
		tGroup.updateItemCallback =InitItemData;
		tGroup.clickCallback = DealClickUIButton;
		// Reset comes after all callbacks but two are set. groupAfterEnd and
		// moveEffectFinishCallback are assigned after it.
		tGroup.Reset(bol);
		tGroup.groupAfterEnd = null;
		tGroup.moveEffectFinishCallback = OnMoveFinishItemData;
	}


	/// <summary>
	/// Called when a row's move effect finishes. For the two GeneralId values checked here, the
	/// BtnStrengthen collider is moved to (302, -20, 0). Rows with other ids keep its prefab
	/// position.
	/// </summary>
	private void OnMoveFinishItemData(GameObject item, int index)
	{
		MilitaryGeneralData tData = mListMilitaryGeneralData[index];
		BoxCollider[] tColleder = item.GetComponentsInChildren<BoxCollider>(true);
		foreach (BoxCollider collider in tColleder)
		{
			if (collider.name == "BtnStrengthen")
			{
				if (tData.GeneralId == 99999 || tData.GeneralId == 99998)
				{
					collider.transform.localPosition = new Vector3(302, -20, 0);
				}
			}
		}
	}


	/// <summary>
	/// Reuses or adds a SpringPanel on PanelMove, targeting the vector saved by the click handlers,
	/// so the list springs back to where it was when the user left. Strength 1000 makes the move
	/// fast.
	/// </summary>
	public void PushMilitaryGeneralSizeAndTran()
	{
		SpringPanel target = mPanelMove.GetComponent<SpringPanel>();

		if (target == null)
		{
			target = mPanelMove.gameObject.AddComponent<SpringPanel>();
		}
		target.target = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral ().GetChangeVector ();

		target.strength = 1000;
	}

	
	//通用数据初始化
	public void InitData()
	{
		// Called on every list rebuild, so the observers are registered again each time.
		RegisterMessage();
		mMilitaryGeneralType = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralType ();
	}
	
	/// <summary>
	/// Returns the child of obj whose name equals tran's name; if several match, the last one wins.
	/// On a miss, it clones tran under obj, copying obj's local rotation and scale. It then hooks
	/// every BoxCollider under obj to DealClickUIButton. So each pooled row clones the template
	/// once and later calls reuse the clone.
	/// </summary>
	private GameObject SetItemsData(Transform tran, GameObject obj)
	{
		GameObject tResult = null;
		Transform tTran = obj.transform;
		for (int i = 0; i < tTran.childCount; i ++)
		{
			GameObject tBG = tTran.GetChild(i).gameObject;

			if (tBG.name == tran.name)
			{
				tResult = tBG;
			}
		}
		
		if (tResult == null)
		{
			tResult =(GameObject)Instantiate(tran.gameObject);

			tResult.transform.parent = obj.transform;
			tResult.transform.localEulerAngles = obj.transform.localEulerAngles;
			tResult.transform.localScale = obj.transform.localScale;
			tResult.transform.localPosition = Vector3.one;
			tResult.SetActive(true);
			
			tResult.name = tran.gameObject.name;

			BoxCollider[] ups = tResult.transform.parent.gameObject.GetComponentsInChildren<BoxCollider>();
			if (ups != null && ups.Length > 0)
			{
				for (int a = 0; a < ups.Length; a++)
				{
					UIEventListener.Get(ups[a].gameObject).onClick = DealClickUIButton;
					
				}
			}
		}
		return tResult;
	}
	
	/// <param name="item">The object associated with this item.</param>
	/// <param name="index">Index within the items array.</param>
	private void InitItemData(GameObject item, int index)
	{
		if (item == null)
			return;
		// The row's name stores its list index. The click handlers parse it back from the parents
		// of the clicked button.
		item.name = index.ToString ();
		MilitaryGeneralData tData = null;
		tData = mListMilitaryGeneralData[index];
		
		if (DebugLogSwitch)
		{
			Debug.Log("mLoginMilitaryGeneral == " + tData.GeneralId);
		}

		Transform tranBtn = PublicFunction.GetComponentByLocalPath<Transform> (mPanelMove.gameObject, "BtnMilitaryData");
		// The clone keeps the template's name, BtnMilitaryData, so the GetComponentByLocalPath
		// calls below resolve under the row.
		tranBtn = SetItemsData(tranBtn, item).transform;
		tranBtn.transform.localScale = new Vector3(1, 1, 1);
		
		Transform goodData = PublicFunction.GetComponentByLocalPath<Transform> (item.gameObject, "BtnMilitaryData/GoodData");
		Transform bagData = PublicFunction.GetComponentByLocalPath<Transform> (item.gameObject, "BtnMilitaryData/BagData");
		
		
		Transform btnUseing = PublicFunction.GetComponentByLocalPath<Transform> (item.gameObject, "BtnMilitaryData/GoodData/BtnUseing");
		UILabel labelText = PublicFunction.GetComponentByLocalPath<UILabel> (item.gameObject, "BtnMilitaryData/GoodData/LabelText");
		
		UILabel tUILabelRed = PublicFunction.GetComponentByLocalPath<UILabel> (item.gameObject, "BtnMilitaryData/BagData/LabelRedEquipment");
		UISprite tUISpriteRed = PublicFunction.GetComponentByLocalPath<UISprite> (item.gameObject, "BtnMilitaryData/BagData/SpriteRedEquipment");
		
		UISprite tUISpriteType = PublicFunction.GetComponentByLocalPath<UISprite> (item.gameObject, "BtnMilitaryData/BagData/SpriteType");
		UILabel tUILabelType = PublicFunction.GetComponentByLocalPath<UILabel> (item.gameObject, "BtnMilitaryData/BagData/LabelType");
		
		
		
		GameObject btnGroup = PublicFunction.GetComponentByLocalPath<Transform> (item.gameObject, "BtnMilitaryData/BagData/GroupData").gameObject;
		
		UILabel goodName = PublicFunction.GetComponentByLocalPath<UILabel> (item.gameObject, "BtnMilitaryData/LabelName");
		UILabel goodGrade = PublicFunction.GetComponentByLocalPath<UILabel> (item.gameObject, "BtnMilitaryData/LabelGrade");
		
		UISprite goodQuality = PublicFunction.GetComponentByLocalPath<UISprite> (item.gameObject, "BtnMilitaryData/SpriteStar1");
		UISprite goodIcon = PublicFunction.GetComponentByLocalPath<UISprite> (item.gameObject, "BtnMilitaryData/SpriteIcon");

		if (tData.LvUp > 0)
		{
			goodGrade.text = string.Format("+{0}", tData.LvUp);
		}
		else
		{
			goodGrade.text = string.Empty;
		}

		// The star sprite is 35 units wide per star, so 3 stars give 105 by 32.
		goodQuality.SetDimensions(tData.Star * 35, 32);
		
		goodName.text = tData.Name;

		// Quality is Star minus one, floored at 1. Stars 1 and 2 both give 1, and 5 stars give 4.
		// This drives the name color and the card frame.
		int tQualityID = tData.Star - 1;
		if (tQualityID <= 1)
		{
			tQualityID = 1;
		}
		HRSceneManager.GetInstance().SetPublicLabelColor(goodName, tQualityID);

		// The red marker label and sprite are shown only when GeneralBattle is non-zero.
		if (tData.GeneralBattle != 0)
		{
			tUILabelRed.enabled = true;
			tUISpriteRed.enabled = true;
		}
		else
		{
			tUILabelRed.enabled = false;
			tUISpriteRed.enabled = false;
		}
		
		if (mMilitaryGeneralType)
		{//战术将
			goodQuality.transform.localPosition = new Vector3(340,30,0);
			// Parts are hidden by shrinking them to a 0.001 scale rather than deactivating them.
			// Here GoodData and BtnUseing shrink and BagData and GroupData show.
			goodData.transform.localScale = new Vector3(0.001f, 0.001f, 1);
			bagData.transform.localScale = new Vector3(1, 1, 1);
			btnUseing.transform.localScale = new Vector3(0.001f, 0.001f, 1);
			btnGroup.transform.localScale = new Vector3(1, 1, 1);
			labelText.text = PLocalization.Localize("UIMilitaryGeneralTextSkeleton").Replace("{0}", tData.Skeleton.ToString());

			int tImageID = HRLogicTips.GetInstance().GetPropsImageIDForID(tData.GeneralId,MakeAssetType.PropIcon);
			// Ids from 99990 up take their icon from the role data, looked up by that role's sex
			// and star count, in place of the props table. They use icon type 9. Strong_Boss
			// entries use 10 and others use 3.
			if (tData.GeneralId >= 99990)
			{//女主
				HRSceneManager.GetInstance().SetPublicIconType(tUISpriteType, tUILabelType, 9);
				tImageID = HRLogicRole.GetInstance().GetRoleIconImageId(HRLogicRole.GetInstance().GetRoleSexById(tData.GeneralId),tData.Star);
			}
			else if (tData.Moster == (int)EMilitaryGeneralForce.Strong_Boss)
			{
				HRSceneManager.GetInstance().SetPublicIconType(tUISpriteType, tUILabelType, 10);
			}
			else
			{
				HRSceneManager.GetInstance().SetPublicIconType(tUISpriteType, tUILabelType, 3);
			}
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCardData(btnGroup,tData.Id);
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCard(goodIcon, tData.GeneralId, tImageID, tQualityID, tData.Lv, tData.Camp);
		}
		else
		{
			// In this mode the layout flips: GroupData and BagData shrink, GoodData shows and the
			// star row moves down to y -30. The icon comes from WuhunId rather than GeneralId.
			btnGroup.transform.localScale = new Vector3(0.001f, 0.001f, 1);
			goodQuality.transform.localPosition = new Vector3(340,-30,0);

			// The progress target is 30 for 5 stars and up, and 15 below that. The use button is
			// shown only when Star is exactly 5 or 4 and that target is reached. For other star
			// counts, the button is hidden.
			if (tData.Star >= 5)
			{
				labelText.text = PLocalization.Localize("UIMilitaryGeneralTextSchedule").Replace("{0}", string.Format("{0}/30",tData.Schedule));
			}
			else
			{
				labelText.text = PLocalization.Localize("UIMilitaryGeneralTextSchedule").Replace("{0}", string.Format("{0}/15",tData.Schedule));
			}

			bagData.transform.localScale = new Vector3(0.001f, 0.001f, 1);
			goodData.transform.localScale = new Vector3(1, 1, 1);

			if (tData.Star == 5)
			{//判定进阶
				if (tData.Schedule >= 30)
				{
					btnUseing.transform.localScale = new Vector3(1, 1, 1);
				}
				else
				{
					btnUseing.transform.localScale = new Vector3(0.001f, 0.001f, 1);
				}
			}
			else if (tData.Star == 4)
			{//判定精炼
				if (tData.Schedule >= 15)
				{
					btnUseing.transform.localScale = new Vector3(1, 1, 1);
				}
				else
				{
					btnUseing.transform.localScale = new Vector3(0.001f, 0.001f, 1);
				}
			}
			else
			{
				btnUseing.transform.localScale = new Vector3(0.001f, 0.001f, 1);
			}
			
			int tImageID = HRLogicTips.GetInstance().GetPropsImageIDForID(tData.WuhunId,MakeAssetType.PropIcon);
			
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCard(goodIcon, tData.WuhunId, tImageID, tQualityID, tData.Camp);
			
		}

	}

	private void DealClickUIButton(GameObject clickBtn)
	{
		if (DebugLogSwitch)
		{
			Debug.Log("Click=" + clickBtn.name);
		}

		// These two names are handled apart from the chain below, which matches other names.
		if (clickBtn.name.Equals("BtnSell"))
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowSceneToHRSceneMilitaryGeneralSell");
		}
		else if (clickBtn.name.Equals("BtnBig"))
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ShowSceneToHRSceneMilitaryGeneralExtended");
		}

		if (clickBtn.name == "BtnMilitaryData")
		{
			// The scroll position is stored before opening tips, so PushMilitaryGeneralSizeAndTran
			// can spring back to it when the logic's change flag is set.
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeVector(mPanelMove.transform.localPosition);

			int wuhun = 	0;
			// BtnMilitaryData is a direct child of the row, so its parent's name holds the index.
			// If parsing fails, wuhun stays 0 and the first entry is used.
			int.TryParse(clickBtn.transform.parent.name, out wuhun);

			if (!HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralType())
			{
				//带兵团武将点击直接出Tips
				if (DebugLogSwitch)
				{
					Debug.Log("使用的物体ID = " + mListMilitaryGeneralData[wuhun].WuhunId + "物体名字叫" + wuhun);
				}
				// The second mode opens tips with WuhunId and Schedule. The first mode opens them
				// with the entry's Id and the Generals tips type.
				HRLogicTips.GetInstance().OpenTips (MAINUITYPE.General, mListMilitaryGeneralData [wuhun].WuhunId, mListMilitaryGeneralData [wuhun].Schedule);

			}
			else
			{
				if (DebugLogSwitch)
				{
					Debug.Log("使用的物体ID = " + mListMilitaryGeneralData[wuhun].Id + "物体名字叫" + wuhun);
				}
				
				//战术将点击弹出tips
				HRLogicTips.GetInstance().OpenTips(MAINUITYPE.General, mListMilitaryGeneralData[wuhun].Id, TIPSTYPE.Generals);
			}
		}
		else if (clickBtn.name == "BtnUseing")
		{//带兵
			int wuhun = 	0;
			// The button sits at BtnMilitaryData/GoodData/BtnUseing, so three parents up is the
			// row named with its index.
			int.TryParse(clickBtn.transform.parent.parent.parent.name, out wuhun);
			if (DebugLogSwitch)
			{
				Debug.Log("使用的物体ID = " + wuhun + "物体名字叫" + wuhun);
			}
			

			// When the bag is full, no request is sent. Otherwise the recruit reply arrives as
			// ReturnMilitaryGeneralEquipmentDataInit, which rebuilds the list in place.
			if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
			{//若背包已满
			    return;
			}
			else
			{
				HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SendMilitaryGeneralRecruit(mListMilitaryGeneralData[wuhun].Id, mListMilitaryGeneralData[wuhun].GeneralId, "ReturnMilitaryGeneralEquipmentDataInit");
			}
		}
		else if (clickBtn.name == "BtnWay")
		{
			int wuhun = 	0;
			// This handler, and the two below it, read the index from three levels above the
			// button, as for BtnUseing.
			int.TryParse(clickBtn.transform.parent.parent.parent.name, out wuhun);
			if (DebugLogSwitch)
			{
				Debug.Log("使用的物体ID = " + wuhun + "物体名字叫" + wuhun);
			}

			HRLogicBag.GetHRLogicBag().SetMainWayToGetId(mListMilitaryGeneralData[wuhun].WuhunId);
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneWayToGet), PANELTYPE.PanelBox);
		}
		else if (clickBtn.name == "BtnStrengthen")
		{//跳转到军将进阶界面
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeVector(mPanelMove.transform.localPosition);
			int wuhun = 	0;
			int.TryParse(clickBtn.transform.parent.parent.parent.name, out wuhun);

			if (DebugLogSwitch)
			{
				Debug.Log("使用的物体ID = " + wuhun + "物体名字叫" + wuhun);
			}
			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
			// The two special ids are blocked from LvUp 6 on. Other entries need at least 4 stars
			// and LvUp below 7. For example, Star 5 with LvUp 6 passes, while Star 3 is always
			// blocked.
			if (mListMilitaryGeneralData[wuhun].GeneralId == 99999 || mListMilitaryGeneralData[wuhun].GeneralId == 99998)
			{//真汉,假汉
				if (mListMilitaryGeneralData[wuhun].LvUp >= 6)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMilitaryGeneralStrengthenGoUpClock"));
					return;
				}
			}
			else
			{
				if (mListMilitaryGeneralData[wuhun].Star < 4 || mListMilitaryGeneralData[wuhun].LvUp >= 7)
				{
					HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMilitaryGeneralStrengthenGoUpClock"));
					return;
				}
			}
			
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMainAdvancedMilitaryGeneralId(mListMilitaryGeneralData[wuhun].Id);
			// The id is stored in the logic before the message is posted, since the advanced scene
			// is opened by this message's handler.
			NotificationCenter.DefaultCenter().PostNotification(this, "GoToSceneHRSceneMilitaryGeneralAdvanced");
		}
		else if (clickBtn.name == "BtnRefining")
		{//跳转到精炼界面
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeVector(mPanelMove.transform.localPosition);
			int wuhun = 	0;
			int.TryParse(clickBtn.transform.parent.parent.parent.name, out wuhun);
			
			if (DebugLogSwitch)
			{
				Debug.Log("使用的物体ID = " + wuhun + "物体名字叫" + wuhun);
			}
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMainAdvancedMilitaryStrengthenId(mListMilitaryGeneralData[wuhun].Id);
			NotificationCenter.DefaultCenter().PostNotification(this, "GoToSceneHRSceneMilitaryGeneralStrengthen");
		}
	}
	

	/// <summary>
	/// Acts only when switching from the second mode to the first. The text set here uses the old
	/// counts, and InitPropsList overwrites it right after with the new ones.
	/// </summary>
	private void OnClickBtn1(GameObject go)
	{
		if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralType() == false)
		{
			HRLogicMainUI.GetInstance().SetBottomTextState(string.Format("{0}{1}/{2}[-]",PLocalization.Localize("UIMilitaryGeneralLabelBtnTextNum"),mWearNum.ToString(),mWearMaxNum));
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralType(true);
			InitPropsList(true);
		}
	}
	
	/// <summary>
	/// Acts only when leaving the first mode. The bottom text is cleared, then set again by
	/// InitPropsList for the new mode.
	/// </summary>
	private void OnClickBtn2(GameObject go)
	{
		if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralType() == true)
		{
			HRLogicMainUI.GetInstance().SetBottomTextState(null);
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralType(false);
			InitPropsList(true);
		}
	}

	private void OnClickBtn3(GameObject go)
	{//返回
		// Sets GetLastBattleSeat to 1 before showing HRSceneTeam.
		HRLogicArray.GetInstance().GetLastBattleSeat = 1;
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeam), PANELTYPE.PanelBoxNoEffect, true);
	}

	private void OnClickBtn4(GameObject go)
	{//主城
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true);
		// Posted after the home scene is shown.
		NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
		
	}

	private void OnClickBtn5(GameObject go)
	{//出售
		NotificationCenter.DefaultCenter().PostNotification(this, "ShowSceneToHRSceneMilitaryGeneralSell");
	}

	//战术馆扩建
	private void SendExpansionBigDataToLogic (Notification ev)
	{
		// The reply is routed to InitMilitaryGeneralCarryNumberData, which only updates the stored
		// counts.
		HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral ().SendMilitaryGeneralExpansion("InitMilitaryGeneralCarryNumberData");
	}
}
