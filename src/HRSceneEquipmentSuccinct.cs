/*
 * Builds and runs the equipment Succinct panel. It loads the PanelEquipmentSuccinct prefab, binds
 * its controls by GameObject name, sets up the shared main UI frame, and then fills four stat
 * slots from the equipment record whose id HRLogicEquipment returns from GetMainSuccinctId.
 * InitData is the one method that draws the panel; it runs at scene setup, from OnRefreshData, and
 * from the handlers of the ReturnEquipmentSuccinctFuntion and
 * ReturnEquipmentSuccinctAutomaticFuntion notifications. Clicks send Succinct, accept or (after a
 * prompt) discard requests, and each of them names ReturnEquipmentSuccinctFuntion as its reply
 * notification, so a reply leads back into InitData. The layout depends on the equipment's Place,
 * which picks the stats for the slots, and on whether its Succinct data is empty, holds current
 * values only, or carries a pending preview.
 */
using System;

using UnityEngine;

using ZalveFen;

/// <summary>
/// 装备洗练界面.
/// </summary>
public class HRSceneEquipmentSuccinct : GTScene {

	//---------属性---------
	
	protected UILabel mLabelLv;				// 装备Lv
	protected UILabel mLabelLv1;			// 洗练符Lv
	/// <summary>
	/// Filled with EquipName and then coloured by SetPublicLabelColor using the clamped star level
	/// that InitData computes, so a higher star level changes the colour but never the text.
	/// </summary>
	protected UILabel mLabelName;			// 名字
	/// <summary>
	/// InitData writes "×N" here, where N is GetPurificationStoneNum(); a count of 12 shows as ×12.
	/// The label is null-checked, so a prefab without it only skips this text and nothing else
	/// fails.
	/// </summary>
	protected UILabel mLabelNum;			// 道具拥有个数

	/// <summary>
	/// Filled by SetPublicCardImage with the image id that GetPropsImageIDForID returns for the
	/// equipment's EquipMainId, drawn at scale 1f.
	/// </summary>
	protected UITexture mSpriteTreasureIcon;				// 宝物的ICON
	/// <summary>
	/// Receives the quality frame from SetEquipCardPanel, using the same clamped star level that
	/// colours the name label.
	/// </summary>
	protected UISprite mSpriteTreasureIconCase;				// 装备的外框
	/// <summary>
	/// This label and the two sprites after it are passed together, with EquipMainId, to
	/// SetEquipmentDataCardDatas. The field is typed UILabel, so the child named
	/// SpriteTreasureIconCase1 has to carry a UILabel component; otherwise GetComponent stores null
	/// here.
	/// </summary>
	protected UILabel mSpriteTreasureIconCase1;				// 装备的数量
	protected UISprite mSpriteTreasureIconCase2;				// 物品ICON的颜色图标
	protected UISprite mSpriteTreasureIconCase3;				// 物品ICON的类型图标

	/// <summary>
	/// The three repeat buttons are arranged only by changing their local x, with y and z copied
	/// back unchanged. With no pending preview they sit at -200, 0 and 200; with a preview, the one
	/// whose count matches equipmentData.SuccinctType goes to 0 and the other two go to 5000.
	/// </summary>
	protected GameObject mBtnSuccinct1;						// 洗练1次按钮
	protected GameObject mBtnSuccinct5;						// 洗练5次按钮
	protected GameObject mBtnSuccinct10;					// 洗练10次按钮
	/// <summary>
	/// Accept and discard are placed at x 5000 while no preview is pending and at 200 and -200
	/// respectively once one is; like the repeat buttons, only x changes.
	/// </summary>
	protected GameObject mBtnSuccinctDo;					// 使用洗练后的数值
	protected GameObject mBtnSuccinctNo;					// 舍弃洗练后的数值
	/// <summary>
	/// Clicking any of the three choose buttons stores its number in mSuccinctType and moves
	/// mBtnChooseCase to that button's localPosition; InitData never repositions these buttons.
	/// </summary>
	protected GameObject mBtnChoose1;						// 洗练方式1按钮
	protected GameObject mBtnChoose2;						// 洗练方式2按钮
	protected GameObject mBtnChoose3;						// 洗练方式3按钮
	/// <summary>
	/// Follows the last clicked choose button by copying its localPosition, so it marks the current
	/// mSuccinctType. Nothing in InitData moves it, so the mark stays where it was across refreshes
	/// and replies.
	/// </summary>
	protected GameObject mBtnChooseCase;					// 选中框

	/// <summary>
	/// Root of slot 1. When Place is 1 to 4, InitData activates it on every path; slots 2 to 4 are
	/// switched on or off per Place and per data state.
	/// </summary>
	protected GameObject mSuccinctLv1;						// 洗练栏1有开没
	/// <summary>
	/// Current-stat text: the template's base value plus its per-level growth times GoodsLv for the
	/// stat that has one in this slot, otherwise an empty string.
	/// </summary>
	protected UILabel mLabelProperty1;						// 洗练栏1内容
	/// <summary>
	/// Shows the localized UIEquipmentEquipmentSuccinctMax text with {0} replaced by the stat's
	/// limit while no preview is pending, and is emptied while a preview is shown.
	/// </summary>
	protected UILabel mLabelPropertyMax1;					// 洗练栏1上限
	protected UILabel mLabelPropertyText1;					// 洗练栏1名字
	/// <summary>
	/// Holds the Succinct value in parentheses behind NGUI colour tags; during a preview it also
	/// shows the pending change, or a localized marker once the current value has reached the
	/// limit.
	/// </summary>
	protected UILabel mLabelPropertyWill1;					// 洗练栏1预览数值
	/// <summary>
	/// Up and Down for a slot are set from the sign of the pending Add value, so at most one of the
	/// pair is active; both are off when no preview is pending or when the stat has reached its
	/// limit with a non-negative Add.
	/// </summary>
	protected GameObject mSpritePropertyUp1;				// 向上标
	/// <summary>
	/// Active only in the preview state and only when this slot's Add value is negative; the limit
	/// check never clears it, because that check requires Add to be zero or more.
	/// </summary>
	protected GameObject mSpritePropertyDown1;				// 向下标
	
	/// <summary>
	/// Slot 2 carries MagDef for Place 1, Def for Place 2 and 4, and Atk for Place 3. For Place 2
	/// and 3 it stays inactive until the Succinct data holds some nonzero value.
	/// </summary>
	protected GameObject mSuccinctLv2;						// 洗练栏2有开没
	protected UILabel mLabelProperty2;						// 洗练栏2内容
	protected UILabel mLabelPropertyMax2;					// 洗练栏2上限
	protected UILabel mLabelPropertyText2;					// 洗练栏2名字
	protected UILabel mLabelPropertyWill2;					// 洗练栏2预览数值
	protected GameObject mSpritePropertyUp2;				// 向上标
	protected GameObject mSpritePropertyDown2;				// 向下标
	
	/// <summary>
	/// Slot 3 carries FinDMG for Place 1, 3 and 4 and MagDef for Place 2. Every path that writes it
	/// sets its current-value label to an empty string, and it is inactive in the empty-data layout
	/// of every Place.
	/// </summary>
	protected GameObject mSuccinctLv3;						// 洗练栏3有开没
	protected UILabel mLabelProperty3;						// 洗练栏3内容
	protected UILabel mLabelPropertyMax3;					// 洗练栏3上限
	protected UILabel mLabelPropertyText3;					// 洗练栏3名字
	protected UILabel mLabelPropertyWill3;					// 洗练栏3预览数值
	protected GameObject mSpritePropertyUp3;				// 向上标
	protected GameObject mSpritePropertyDown3;				// 向下标
	
	/// <summary>
	/// Slot 4 carries FinReDMG for Place 1, 3 and 4 and Atk for Place 2; like slot 3 it never shows
	/// a current value and is inactive in the empty-data layout.
	/// </summary>
	protected GameObject mSuccinctLv4;						// 洗练栏4有开没
	protected UILabel mLabelProperty4;						// 洗练栏4内容
	protected UILabel mLabelPropertyMax4;					// 洗练栏4上限
	protected UILabel mLabelPropertyText4;					// 洗练栏4名字
	protected UILabel mLabelPropertyWill4;					// 洗练栏4预览数值
	protected GameObject mSpritePropertyUp4;				// 向上标
	protected GameObject mSpritePropertyDown4;				// 向下标
	
	/// <summary>
	/// Re-read from GetMainSuccinctId at the start of every InitData and passed as the equipment id
	/// in each Succinct, accept and discard request, so requests use the id read by the most recent
	/// InitData, even when that call stopped early because no record was found.
	/// </summary>
	protected int mMainEquipmentId;							// 装备的Id
	/// <summary>
	/// Mode chosen with BtnChoose1 to 3 (values 1, 2 or 3), starting at 1 and sent with every
	/// repeat request; only mode 3 makes DealClickUIButton check an amount first. It is separate
	/// from equipmentData.SuccinctType, which InitData reads as 1, 5 or 10 to pick the visible
	/// repeat button, and InitData never resets it.
	/// </summary>
	protected int mSuccinctType = 1;						// 洗练类型

	//---------方法---------
	
	/// <summary>
	/// 界面初始化.
	/// </summary>
	protected override void OnStart() {
		// Defers entirely to the base start-up; controls and data are set up in OnInitSceneData
		// instead.
		base.OnStart();

		if (DebugLogSwitch) {
		}
	}
	
	/// <summary>
	/// release call back.
	/// </summary>
	protected override void OnOnDestroy() {
		// Base teardown runs first, then every coroutine started on this component is stopped.
		base.OnOnDestroy();
		
		// 停止所有协同.
		StopAllCoroutines();
	}
	
	/// <summary>
	/// 界面个性刷新.
	/// </summary>
	protected override void OnUpdate() {
		// The per-frame, late and per-second hooks add nothing to the base behaviour; the panel
		// redraws through InitData rather than on a timer.
		base.OnUpdate();
	}
	
	/// <summary>
	/// 界面个性后刷新.
	/// </summary>
	protected override void OnLateUpdate() {
		base.OnLateUpdate();
	}
	
	/// <summary>
	/// 每秒刷新.
	/// </summary>
	protected override void OnSecondUpdate() {
		base.OnSecondUpdate();
	}
	
	/// <summary>
	/// 按键处理.
	/// </summary>
	/// <param name="click">按下的按键</param>
	protected override void OnClickUIButton(GameObject click) {
		// Base handling runs first, then the click is routed by GameObject name in
		// DealClickUIButton.
		base.OnClickUIButton(click);

		// 按键.
		DealClickUIButton(click);
	}
	
	/// <summary>
	/// ui数据重刷.
	/// </summary>
	protected override void OnRefreshData() {
		// A data refresh re-runs InitData, which re-reads the main Succinct id, so a refresh also
		// picks up a change of target equipment, not just changed values.
		base.OnRefreshData();
		
		// 刷新数据.
		InitData();
	}

	/// <summary>
	/// 初始化界面path.
	/// </summary>
	protected override void OnInitScenePath() {
		// Sets the prefab this scene loads; every control name searched for in OnInitSceneData has
		// to exist in that prefab for its field to be bound.
		base.OnInitScenePath();

		// 加载的UI.
		SetScenePath("UI/Equipment/PanelEquipmentSuccinct.prefab");
	}

	/// <summary>
	/// 初始化消息数据.
	/// </summary>
	protected override void OnInitMsgData() {
		// Observers are registered before SetMsgOverFlag(true) marks message setup as done, so the
		// flag is raised only after all four notification names are hooked.
		base.OnInitMsgData();

		// 注册消息
		RegisterMessage();

		// 消息初始化完毕.
		SetMsgOverFlag(true);
	}
	
	/// <summary>
	/// 初始化界面数据.
	/// </summary>
	protected override void OnInitSceneData() {
		// Base setup runs first. The search below needs mUI; if it is null no control is bound,
		// and the unchecked button, slot and arrow accesses in InitData then throw as soon as a
		// Place branch runs.
		base.OnInitSceneData();

		// 查找界面控件.
		if (mUI != null) {
			// GetComponentsInChildren without arguments returns the root's own Transform plus
			// active descendants only, so a control under an inactive parent at this moment stays
			// unbound. Matching is by exact name, and if two children share a name the one visited
			// later overwrites the earlier.
			foreach (Transform trans in mUI.GetComponentsInChildren<Transform>()) {
				
				if (trans.gameObject.name == "LabelName") {
					mLabelName = trans.GetComponent<UILabel>();

				} else if (trans.gameObject.name == "LabelLv") {
					mLabelLv = trans.GetComponent<UILabel>();

				} else if (trans.gameObject.name == "LabelLv1") {
					mLabelLv1 = trans.GetComponent<UILabel>();

				} else if (trans.gameObject.name == "LabelNum") {
					mLabelNum = trans.GetComponent<UILabel>();

				} else if (trans.gameObject.name == "BtnChoose1") {
					mBtnChoose1 = trans.gameObject;

				} else if (trans.gameObject.name == "BtnChoose2") {
					mBtnChoose2 = trans.gameObject;

				} else if (trans.gameObject.name == "BtnChoose3") {
					mBtnChoose3 = trans.gameObject;

				} else if (trans.gameObject.name == "BtnChooseCase") {
					mBtnChooseCase = trans.gameObject;

				} else if (trans.gameObject.name == "BtnSuccinct1") {
					mBtnSuccinct1 = trans.gameObject;

				} else if (trans.gameObject.name == "BtnSuccinct5") {
					mBtnSuccinct5 = trans.gameObject;

				} else if (trans.gameObject.name == "BtnSuccinct10") {
					mBtnSuccinct10 = trans.gameObject;

				} else if (trans.gameObject.name == "BtnSuccinctDo") {
					mBtnSuccinctDo = trans.gameObject;
					
				} else if (trans.gameObject.name == "BtnSuccinctNo") {
					mBtnSuccinctNo = trans.gameObject;

				} else if (trans.gameObject.name == "SuccinctLv1") {
					mSuccinctLv1 = trans.gameObject;

				} else if (trans.gameObject.name == "SuccinctLv2") {
					mSuccinctLv2 = trans.gameObject;

				} else if (trans.gameObject.name == "SuccinctLv3") {
					mSuccinctLv3 = trans.gameObject;
					
				} else if (trans.gameObject.name == "SuccinctLv4") {
					mSuccinctLv4 = trans.gameObject;

				} else if (trans.gameObject.name == "LabelProperty1") {
					mLabelProperty1 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyMax1") {
					mLabelPropertyMax1 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyText1") {
					mLabelPropertyText1 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyWill1") {
					mLabelPropertyWill1 = trans.GetComponent<UILabel>();

				} else if (trans.gameObject.name == "SpritePropertyUp1") {
					mSpritePropertyUp1 = trans.gameObject;
					
				} else if (trans.gameObject.name == "SpritePropertyDown1") {
					mSpritePropertyDown1 = trans.gameObject;

				} else if (trans.gameObject.name == "LabelProperty2") {
					mLabelProperty2 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyMax2") {
					mLabelPropertyMax2 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyText2") {
					mLabelPropertyText2 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyWill2") {
					mLabelPropertyWill2 = trans.GetComponent<UILabel>();

				} else if (trans.gameObject.name == "SpritePropertyUp2") {
					mSpritePropertyUp2 = trans.gameObject;
					
				} else if (trans.gameObject.name == "SpritePropertyDown2") {
					mSpritePropertyDown2 = trans.gameObject;

				} else if (trans.gameObject.name == "LabelProperty3") {
					mLabelProperty3 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyMax3") {
					mLabelPropertyMax3 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyText3") {
					mLabelPropertyText3 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyWill3") {
					mLabelPropertyWill3 = trans.GetComponent<UILabel>();

				} else if (trans.gameObject.name == "SpritePropertyUp3") {
					mSpritePropertyUp3 = trans.gameObject;
					
				} else if (trans.gameObject.name == "SpritePropertyDown3") {
					mSpritePropertyDown3 = trans.gameObject;

				} else if (trans.gameObject.name == "LabelProperty4") {
					mLabelProperty4 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyMax4") {
					mLabelPropertyMax4 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyText4") {
					mLabelPropertyText4 = trans.GetComponent<UILabel>();
					
				} else if (trans.gameObject.name == "LabelPropertyWill4") {
					mLabelPropertyWill4 = trans.GetComponent<UILabel>();

				} else if (trans.gameObject.name == "SpritePropertyUp4") {
					mSpritePropertyUp4 = trans.gameObject;
					
				} else if (trans.gameObject.name == "SpritePropertyDown4") {
					mSpritePropertyDown4 = trans.gameObject;

				} else if (trans.gameObject.name == "SpriteTreasureIcon") {
					mSpriteTreasureIcon = trans.GetComponent<UITexture>();

				} else if (trans.gameObject.name == "SpriteTreasureIconCase") {
					mSpriteTreasureIconCase = trans.GetComponent<UISprite>();

				} else if (trans.gameObject.name == "SpriteTreasureIconCase1") {
					mSpriteTreasureIconCase1 = trans.GetComponent<UILabel>();

				} else if (trans.gameObject.name == "SpriteTreasureIconCase2") {
					mSpriteTreasureIconCase2 = trans.GetComponent<UISprite>();

				} else if (trans.gameObject.name == "SpriteTreasureIconCase3") {
					mSpriteTreasureIconCase3 = trans.GetComponent<UISprite>();

				} else if (trans.gameObject.name == "LabelCoseText4") {
					// The LabelCoseText4 to 8 labels get fixed numbers once here and are not kept
					// in fields; the amounts that mode 3 checks in DealClickUIButton are separate
					// literals and do not read these labels.
					trans.GetComponent<UILabel>().text = (2).ToString();

				} else if (trans.gameObject.name == "LabelCoseText5") {
					trans.GetComponent<UILabel>().text = (3000).ToString();

				} else if (trans.gameObject.name == "LabelCoseText6") {
					trans.GetComponent<UILabel>().text = (1).ToString();

				} else if (trans.gameObject.name == "LabelCoseText7") {
					trans.GetComponent<UILabel>().text = (5).ToString();

				} else if (trans.gameObject.name == "LabelCoseText8") {
					trans.GetComponent<UILabel>().text = (1).ToString();

				}
			}
		}

		// 主界面设置.
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
		// These calls configure the shared main UI frame owned by HRLogicMainUI: chat, mail and
		// the bottom button bar are switched off for this panel.
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
		HRLogicMainUI.GetInstance().SetBottomBtnState(false);

		// The remaining frame settings turn the SpriteBlack and top line states on, mark the panel
		// as not big, clear the arrows, scroll bar, top button and bottom text, and set the title
		// from the UIMilitaryGeneralStrengthenMainText6 key.
		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
		HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
		HRLogicMainUI.GetInstance().SetScrollBarState(null);
		HRLogicMainUI.GetInstance().SetTopLineState(true);
		HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIMilitaryGeneralStrengthenMainText6"));
		HRLogicMainUI.GetInstance().SetTopButtonState(null);
		HRLogicMainUI.GetInstance().SetBottomTextState(null);

		// Left and right bottom buttons are enabled with their sprite names and call OnClickBtn3
		// and OnClickBtn4 respectively.
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", new UIEventListener.VoidDelegate(OnClickBtn3));
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", new UIEventListener.VoidDelegate(OnClickBtn4));
		// The centre bottom button is disabled and given no handler.
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);

		// Shown only after every frame setting above has been applied, and before InitData fills
		// the panel's own controls.
		HRLogicMainUI.GetInstance().ShowPublicScene();

		// 初始化数据.
		InitData();
	}

	/// <summary>
	/// 底部按键处理.
	/// </summary>
	/// <param name="go">点击按键的对象</param>
	private void OnClickBtn3(GameObject go) {
		// Left bottom button. When getRootNum() is 0 it sets the equipment type to 1 and the
		// move-first flag, then opens HRSceneEquipment; any other value opens HRSceneTeamEquip
		// instead. Both switches use PanelBoxNoEffect with the same flags.
		if (HRLogicEquipment.GetHRLogicEquipment().getRootNum() == 0) {
			// Both setters run before MainShowScene, so the values are already in HRLogicEquipment
			// when the scene switch is requested.
			HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(1);
			HRLogicEquipment.GetHRLogicEquipment().setIsMoveFirst(true);
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment), PANELTYPE.PanelBoxNoEffect, true, null, true);
		} else {
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeamEquip), PANELTYPE.PanelBoxNoEffect, true, null, true);
		}
	}
	
	/// <summary>
	/// 底部按键处理.
	/// </summary>
	/// <param name="go">点击按键的对象</param>
	private void OnClickBtn4(GameObject go) {
		// Right bottom button: closes any novice guide, switches to the home scene as PanelScene,
		// and only then posts ReturnRefreshHomeScene.
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, null, true);
		NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
	}
	
	/// <summary>
	/// 监听消息.
	/// </summary>
	private void RegisterMessage() {

		// 返回装备洗练
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEquipmentSuccinctFuntion");

		// 重刷洗练数据
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnEquipmentSuccinctAutomaticFuntion");

		// 废弃洗练接受
		NotificationCenter.DefaultCenter().AddObserver(this, "StartSendEquipmentSuccinctUseNo");

		// 销毁界面
		NotificationCenter.DefaultCenter().AddObserver(this, "DestroyEquipmentSuccinctsFuntion");
	}
	#region 消息处理
	
	/// <summary>
	/// 界面注销.
	/// </summary>
	/// <param name="ev">消息.</param>
	private void DestroyEquipmentSuccinctsFuntion(Notification ev) {

		// 重置装备类型
		HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(1);
	}
	
	/// <summary>
	/// 接收洗练消息.
	/// </summary>
	/// <param name="ev">消息.</param>
	private void ReturnEquipmentSuccinctFuntion(Notification ev) {
		// Reply path for Succinct, accept and discard requests, each of which names this
		// notification; the panel is rebuilt from whatever data HRLogicEquipment now holds.
		InitData();
	}

	/// <summary>
	/// 接受洗练重刷.
	/// </summary>
	/// <param name="ev">消息.</param>
	private void ReturnEquipmentSuccinctAutomaticFuntion(Notification ev) {
		// Redraws exactly as the reply handler above, from the current data and current main
		// Succinct id.
		InitData();
	}
	
	/// <summary>
	/// 洗练废弃发送消息.
	/// </summary>
	/// <param name="ev">消息.</param>
	private void StartSendEquipmentSuccinctUseNo(Notification ev) {
		// The prompt opened by BtnSuccinctNo is given this notification name, and this handler is
		// what sends the discard request, again naming ReturnEquipmentSuccinctFuntion so a reply
		// redraws the panel.
		HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSuccinctUseNo(mMainEquipmentId, "ReturnEquipmentSuccinctFuntion");
	}
	
	#endregion

	/// <summary>
	/// 初始化数据.
	/// </summary>
	private void InitData() {
		// The id is fetched fresh on each call and stored before any check, so a failed lookup
		// below still leaves mMainEquipmentId holding the new id.
		mMainEquipmentId = HRLogicEquipment.GetHRLogicEquipment().GetMainSuccinctId();
		PublicClass.EquipmentData equipmentData = HRLogicEquipment.GetHRLogicEquipment().GetListEquipmentData(mMainEquipmentId);
		// No owned record for the id: logs the id and returns without touching any control, so the
		// panel keeps whatever the previous call drew.
		if (equipmentData == null) {
			Debug.LogError("洗练的装备id异常 = " + mMainEquipmentId);
			return;
		}

		// Template record for the equipment's EquipMainId, separate from the owned record; it
		// supplies the base stats and per-level growth used for current values. A missing template
		// also returns before any control is written.
		PublicClass.EquipmentData samMainEquipmentData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(equipmentData.EquipMainId);
		if (samMainEquipmentData == null) {
			Debug.LogError("装备id异常 = " + equipmentData.EquipMainId);
			return;
		}

		// The Place branches read this object's fields directly, so the owned record must carry
		// Succinct data whenever Place is 1 to 4.
		PublicClass.EquipmentSuccinctData equipmentSuccinctData = equipmentData.SuccinctDatas;

		// 名字的颜色
		int starlevel = equipmentData.EquipSTARlEVEL - 1;
		// Star level is reduced by one and floored at 1: star 1 gives 0, raised to 1; star 2 also
		// gives 1; star 4 gives 3. The result drives both the name colour and the card frame.
		if (starlevel <= 1) {
			starlevel = 1;
		}

		// 装备等级
		if (mLabelLv != null) {
			// Replace swaps the literal {0} in the UIPublicStringLevelText text for GoodsLv, so
			// GoodsLv 7 puts 7 where {0} was; a localized text without {0} is shown unchanged.
			mLabelLv.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", equipmentData.GoodsLv.ToString());
		}

		// 装备洗练等级
		if (mLabelLv1 != null) {
			mLabelLv1.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", equipmentData.GoodsLv.ToString());
		}

		// 名字的修改
		if (mLabelName != null) {
			mLabelName.text = equipmentData.EquipName;
			HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, starlevel);
		}

		if (mLabelNum != null) {
			mLabelNum.text = string.Format("×{0}", HRLogicEquipment.GetHRLogicEquipment().GetPurificationStoneNum());
		}

		// 物品的ID
		int equipmentID = HRLogicTips.GetInstance().GetPropsImageIDForID(equipmentData.EquipMainId, 1);
		// Image id comes from GetPropsImageIDForID with EquipMainId and 1; the frame and card
		// details below use the same EquipMainId and clamped star level.
		HRSceneManager.GetInstance().SetPublicCardImage(mSpriteTreasureIcon, equipmentID, 1f);					// 设置装备ICON
		HRSceneManager.GetInstance().SetEquipCardPanel(mSpriteTreasureIconCase, starlevel);						// 设置装备品质
		HRLogicEquipment.GetHRLogicEquipment().SetEquipmentDataCardDatas(
			mSpriteTreasureIconCase1, mSpriteTreasureIconCase2, mSpriteTreasureIconCase3, equipmentData.EquipMainId);	// 设置装备信息

		// Place picks which stats fill the four slots. Within each Place the Succinct data falls
		// into one of three states: empty (every Now and Add value zero and SuccinctType 0),
		// current values only (every Add zero and SuccinctType 0 but some Now nonzero), and
		// preview (any Add nonzero or SuccinctType nonzero). Only mLabelLv, mLabelLv1, mLabelName
		// and mLabelNum were null-checked above; the buttons, slots, labels and arrows from here
		// on are used directly.
		if (equipmentData.Place == 1) {

			// 不在属性的范围内
			if (equipmentSuccinctData.HPLimitNow == 0 && equipmentSuccinctData.AtkLimitNow == 0 
				&& equipmentSuccinctData.DefLimitNow == 0 && equipmentSuccinctData.MagDefLimitNow == 0
				&& equipmentSuccinctData.FinDMGLimitNow == 0 && equipmentSuccinctData.FinReDMGLimitNow == 0
				&& equipmentSuccinctData.HPLimitAdd == 0 && equipmentSuccinctData.AtkLimitAdd == 0 
				&& equipmentSuccinctData.DefLimitAdd == 0 && equipmentSuccinctData.MagDefLimitAdd == 0
				&& equipmentSuccinctData.FinDMGLimitAdd == 0 && equipmentSuccinctData.FinReDMGLimitAdd == 0
				&& equipmentData.SuccinctType == 0) {
				// Empty state: all three repeat buttons are offered at x -200, 0 and 200, while
				// accept and discard are moved to x 5000.
				mBtnSuccinct1.transform.localPosition = new Vector3(-200, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
				mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
				mBtnSuccinct10.transform.localPosition = new Vector3(200, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
				mBtnSuccinctDo.transform.localPosition = new Vector3(5000, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
				mBtnSuccinctNo.transform.localPosition = new Vector3(5000, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);

				// 关闭特效
				mSuccinctLv1.SetActive(true);
				// Place 1 shows slots 1 and 2 in the empty state and leaves slots 3 and 4
				// inactive.
				mSuccinctLv2.SetActive(true);
				mSuccinctLv3.SetActive(false);
				mSuccinctLv4.SetActive(false);

				// 关闭预览图
				mSpritePropertyUp1.SetActive(false);
				// All eight arrows are switched off because no Add value is pending in this state.
				mSpritePropertyUp2.SetActive(false);
				mSpritePropertyUp3.SetActive(false);
				mSpritePropertyUp4.SetActive(false);
				mSpritePropertyDown1.SetActive(false);
				mSpritePropertyDown2.SetActive(false);
				mSpritePropertyDown3.SetActive(false);
				mSpritePropertyDown4.SetActive(false);

				// Current HP is base plus growth times level: HP 100, AppHP 10 and GoodsLv 5 give
				// 150.
				mLabelProperty1.text = (samMainEquipmentData.HP + samMainEquipmentData.AppHP * equipmentData.GoodsLv).ToString();		// 当前属性
				// The limit label puts HPLimit into the localized max text, so an HPLimit of 300
				// replaces {0} with 300.
				mLabelPropertyMax1.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.HPLimit.ToString());					// 属性上限
				mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");					// 属性名字
				// A plus sign is added only for values of zero or more, because a negative number
				// already prints its minus: 12 gives (+12), -3 gives (-3). In this state every Now
				// is zero, so the label reads (+0).
				if (equipmentSuccinctData.HPLimitNow >= 0) {
					mLabelPropertyWill1.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.HPLimitNow);	// 属性预览加
				} else {
					mLabelPropertyWill1.text = string.Format("[00FF02]({0})", equipmentSuccinctData.HPLimitNow);	// 属性预览加
				}

				// Slot 2 on Place 1 is MagDef, computed the same way from MagDef and AppMagDef
				// times GoodsLv.
				mLabelProperty2.text = (samMainEquipmentData.MagDef + samMainEquipmentData.AppMagDef * equipmentData.GoodsLv).ToString();	// 当前属性
				mLabelPropertyMax2.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.MagDefLimit.ToString());				// 属性上限
				mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText2");				// 属性名字
				if (equipmentSuccinctData.MagDefLimitNow >= 0) {
					mLabelPropertyWill2.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.MagDefLimitNow);	// 属性预览加
				} else {
					mLabelPropertyWill2.text = string.Format("[00FF02]({0})", equipmentSuccinctData.MagDefLimitNow);	// 属性预览加
				}

			} else {
				// 开启特效
				mSuccinctLv1.SetActive(true);
				// Once the data holds any nonzero value, all four slots are active, whichever of
				// the two remaining states follows.
				mSuccinctLv2.SetActive(true);
				mSuccinctLv3.SetActive(true);
				mSuccinctLv4.SetActive(true);


				// 不在预览属性的范围内
				if (equipmentSuccinctData.HPLimitAdd == 0 && equipmentSuccinctData.AtkLimitAdd == 0 
				    && equipmentSuccinctData.DefLimitAdd == 0 && equipmentSuccinctData.MagDefLimitAdd == 0
				    && equipmentSuccinctData.FinDMGLimitAdd == 0 && equipmentSuccinctData.FinReDMGLimitAdd == 0
					&& equipmentData.SuccinctType == 0) {
					// Current-values state: the buttons are placed as in the empty state, with all
					// three repeat counts offered and accept and discard at x 5000.
					mBtnSuccinct1.transform.localPosition = new Vector3(-200, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
					mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
					mBtnSuccinct10.transform.localPosition = new Vector3(200, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
					mBtnSuccinctDo.transform.localPosition = new Vector3(5000, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
					mBtnSuccinctNo.transform.localPosition = new Vector3(5000, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);

					// Slot labels are redrawn in full, each preview label in the (+Now) form; an
					// HPLimitNow of 40 shows (+40).
					mLabelProperty1.text = (samMainEquipmentData.HP + samMainEquipmentData.AppHP * equipmentData.GoodsLv).ToString();		// 当前属性
					mLabelPropertyMax1.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.HPLimit.ToString());					// 属性上限
					mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");					// 属性名字
					mLabelPropertyWill1.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.HPLimitNow);	// 属性预览加

					mLabelProperty2.text = (samMainEquipmentData.MagDef + samMainEquipmentData.AppMagDef * equipmentData.GoodsLv).ToString();	// 当前属性
					mLabelPropertyMax2.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.MagDefLimit.ToString());				// 属性上限
					mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText2");				// 属性名字
					mLabelPropertyWill2.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.MagDefLimitNow);	// 属性预览加

					// 这两部分属性特殊对待
					mLabelProperty3.text = string.Empty;
					// Slots 3 and 4 have no template base value, so only their limit, name and
					// Succinct value are filled.
					mLabelPropertyMax3.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.FinDMGLimit.ToString());				// 属性上限
					mLabelPropertyText3.text = PLocalization.Localize("UIEquipmentPropertyText5");				// 属性名字
					mLabelPropertyWill3.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.FinDMGLimitNow);	// 属性预览加

					mLabelProperty4.text = string.Empty;
					mLabelPropertyMax4.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.FinReDMGLimit.ToString());				// 属性上限
					mLabelPropertyText4.text = PLocalization.Localize("UIEquipmentPropertyText6");				// 属性名字
					mLabelPropertyWill4.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.FinReDMGLimitNow);	// 属性预览加

					// Every Add value is zero in this state, so every arrow is switched off.
					mSpritePropertyUp1.SetActive(false);
					mSpritePropertyUp2.SetActive(false);
					mSpritePropertyUp3.SetActive(false);
					mSpritePropertyUp4.SetActive(false);
					mSpritePropertyDown1.SetActive(false);
					mSpritePropertyDown2.SetActive(false);
					mSpritePropertyDown3.SetActive(false);
					mSpritePropertyDown4.SetActive(false);

				} else {

					// Preview state: only the repeat button whose count equals
					// equipmentData.SuccinctType stays, at x 0, and the other two go to x 5000.
					// SuccinctType 5, for example, leaves only BtnSuccinct5 in the centre.
					if (equipmentData.SuccinctType == 1) {
						mBtnSuccinct1.transform.localPosition = new Vector3(0, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);

					} else if (equipmentData.SuccinctType == 5) {
						mBtnSuccinct1.transform.localPosition = new Vector3(5000, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);

					} else if (equipmentData.SuccinctType == 10) {
						mBtnSuccinct1.transform.localPosition = new Vector3(5000, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(0, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);

					} else {
						// Any other SuccinctType, including 0 when the preview comes from nonzero
						// Add values alone, is logged and falls back to the single-run button at x
						// 0.
						Debug.Log("洗练类型异常 = " + equipmentData.SuccinctType);
						mBtnSuccinct1.transform.localPosition = new Vector3(-0f, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
					}

					// Accept and discard are placed at x 200 and -200 in every preview case,
					// whichever repeat button is visible.
					mBtnSuccinctDo.transform.localPosition = new Vector3(200, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
					mBtnSuccinctNo.transform.localPosition = new Vector3(-200, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);

					// 上升
					if (equipmentSuccinctData.HPLimitAdd > 0) {
						// Each slot's arrow pair follows the sign of its Add value: positive
						// lights Up, negative lights Down, zero leaves both off. Place 1 checks
						// HP, MagDef, FinDMG and FinReDMG in slot order.
						mSpritePropertyUp1.SetActive(true);
						mSpritePropertyDown1.SetActive(false);

					// 下降
					} else if (equipmentSuccinctData.HPLimitAdd < 0) {
						mSpritePropertyUp1.SetActive(false);
						mSpritePropertyDown1.SetActive(true);

					// 没动
					} else {
						mSpritePropertyUp1.SetActive(false);
						mSpritePropertyDown1.SetActive(false);
					}

					// 上升
					if (equipmentSuccinctData.MagDefLimitAdd > 0) {
						mSpritePropertyUp2.SetActive(true);
						mSpritePropertyDown2.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.MagDefLimitAdd < 0) {
						mSpritePropertyUp2.SetActive(false);
						mSpritePropertyDown2.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp2.SetActive(false);
						mSpritePropertyDown2.SetActive(false);
					}

					// 上升
					if (equipmentSuccinctData.FinDMGLimitAdd > 0) {
						mSpritePropertyUp3.SetActive(true);
						mSpritePropertyDown3.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.FinDMGLimitAdd < 0) {
						mSpritePropertyUp3.SetActive(false);
						mSpritePropertyDown3.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp3.SetActive(false);
						mSpritePropertyDown3.SetActive(false);
					}

					// 上升
					if (equipmentSuccinctData.FinReDMGLimitAdd > 0) {
						mSpritePropertyUp4.SetActive(true);
						mSpritePropertyDown4.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.FinReDMGLimitAdd < 0) {
						mSpritePropertyUp4.SetActive(false);
						mSpritePropertyDown4.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp4.SetActive(false);
						mSpritePropertyDown4.SetActive(false);
					}

					// Current HP is computed as in the other states, but the limit text is cleared
					// while a preview is shown.
					mLabelProperty1.text = (samMainEquipmentData.HP + samMainEquipmentData.AppHP * equipmentData.GoodsLv).ToString();		// 当前属性
					mLabelPropertyMax1.text = string.Empty;					// 属性上限
					mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.HPLimitNow >= 0) {
						// Both Now and Add are shown: Now 30 with Add 8 gives [00FF02](+30
						// [00FF01]+8); Add -5 switches the second tag to [FF0000] and prints -5
						// with its own minus and no added plus.
						if (equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = string.Format("[00FF02](+{0}   [00FF01]+{1})", 
								equipmentSuccinctData.HPLimitNow, equipmentSuccinctData.HPLimitAdd);
						} else {
							mLabelPropertyWill1.text = string.Format("[00FF02](+{0}   [FF0000]{1})", 
								equipmentSuccinctData.HPLimitNow, equipmentSuccinctData.HPLimitAdd);
						}

						// When Now has reached the limit and Add is not negative, the text becomes
						// Now plus the localized UIEquipmentEquipmentIconSignType5 string and both
						// arrows are turned off. This runs after the arrow block, so it overrides
						// it: Now 200, HPLimit 200, Add 15 first lights Up, then turns it off
						// here.
						if (equipmentSuccinctData.HPLimitNow >= equipmentSuccinctData.HPLimit && equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = string.Format("[00FF02](+{0}   [00FF01]+{1})", 
								equipmentSuccinctData.HPLimitNow, PLocalization.Localize("UIEquipmentEquipmentIconSignType5"));								// 属性预览加
							mSpritePropertyUp1.SetActive(false);
							mSpritePropertyDown1.SetActive(false);
						}

					} else {
						// 属性预览加
						if (equipmentSuccinctData.HPLimitAdd >= 0) {
							// Negative Now is printed without an added plus: Now -4 with Add 3
							// gives [00FF02](-4   [00FF01]+3).
							mLabelPropertyWill1.text = string.Format("[00FF02]({0}   [00FF01]+{1})", 
								equipmentSuccinctData.HPLimitNow, equipmentSuccinctData.HPLimitAdd);
						} else {
							mLabelPropertyWill1.text = string.Format("[00FF02]({0}   [FF0000]{1})", 
								equipmentSuccinctData.HPLimitNow, equipmentSuccinctData.HPLimitAdd);
						}

						// The same limit test is applied in the negative-Now branch and produces
						// the same replacement text as the branch above.
						if (equipmentSuccinctData.HPLimitNow >= equipmentSuccinctData.HPLimit && equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = string.Format("[00FF02](+{0}   [00FF01]+{1})", 
								equipmentSuccinctData.HPLimitNow, PLocalization.Localize("UIEquipmentEquipmentIconSignType5"));								// 属性预览加
							mSpritePropertyUp1.SetActive(false);
							mSpritePropertyDown1.SetActive(false);
						}
					}


					// Slot 2 repeats the slot 1 pattern for MagDef, with its own limit test
					// against MagDefLimit.
					mLabelProperty2.text = (samMainEquipmentData.MagDef + samMainEquipmentData.AppMagDef * equipmentData.GoodsLv).ToString();	// 当前属性
					mLabelPropertyMax2.text = string.Empty;				// 属性上限
					mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText2");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.MagDefLimitNow >= 0) {
						if (equipmentSuccinctData.MagDefLimitAdd >= 0) {
							mLabelPropertyWill2.text = string.Format("[00FF02](+{0}   [00FF01]+{1})", 
								equipmentSuccinctData.MagDefLimitNow, equipmentSuccinctData.MagDefLimitAdd);
						} else {
							mLabelPropertyWill2.text = string.Format("[00FF02](+{0}   [FF0000]{1})", 
								equipmentSuccinctData.MagDefLimitNow, equipmentSuccinctData.MagDefLimitAdd);
						}

						if (equipmentSuccinctData.MagDefLimitNow >= equipmentSuccinctData.MagDefLimit && equipmentSuccinctData.MagDefLimitAdd >= 0) {
							mLabelPropertyWill2.text = string.Format("[00FF02](+{0}   [00FF01]+{1})", 
								equipmentSuccinctData.MagDefLimitNow, PLocalization.Localize("UIEquipmentEquipmentIconSignType5"));								// 属性预览加
							mSpritePropertyUp2.SetActive(false);
							mSpritePropertyDown2.SetActive(false);
						}

					} else {
						// 属性预览加
						if (equipmentSuccinctData.MagDefLimitAdd >= 0) {
							// Plain concatenation here gives the same text as the string.Format
							// calls above; MagDefLimitNow -2 with MagDefLimitAdd -1 gives
							// [00FF02](-2   [FF0000]-1).
							mLabelPropertyWill2.text = "[00FF02](" + equipmentSuccinctData.MagDefLimitNow + "   [00FF01]+" + equipmentSuccinctData.MagDefLimitAdd + ")";
						} else {
							mLabelPropertyWill2.text = "[00FF02](" + equipmentSuccinctData.MagDefLimitNow + "   [FF0000]" + equipmentSuccinctData.MagDefLimitAdd + ")";
						}

						if (equipmentSuccinctData.MagDefLimitNow >= equipmentSuccinctData.MagDefLimit && equipmentSuccinctData.MagDefLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.MagDefLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp2.SetActive(false);
							mSpritePropertyDown2.SetActive(false);
						}
					}

					// 这两部分属性特殊对待
					mLabelProperty3.text = string.Empty;
					// Slot 3 on Place 1 is FinDMG, with an empty current value and its limit text
					// cleared during the preview.
					mLabelPropertyMax3.text = string.Empty;				// 属性上限
					mLabelPropertyText3.text = PLocalization.Localize("UIEquipmentPropertyText5");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.FinDMGLimitNow >= 0) {
						// FinDMG follows the same rules: Now 6 with Add 0 gives [00FF02](+6
						// [00FF01]+0), unless 6 is at or above FinDMGLimit, in which case the
						// localized marker replaces the 0.
						if (equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						}

						if (equipmentSuccinctData.FinDMGLimitNow >= equipmentSuccinctData.FinDMGLimit && equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp3.SetActive(false);
							mSpritePropertyDown3.SetActive(false);
						}

					} else {
						// 属性预览加
						if (equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill3.text = "[00FF02](" + equipmentSuccinctData.FinDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						}

						if (equipmentSuccinctData.FinDMGLimitNow >= equipmentSuccinctData.FinDMGLimit && equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp3.SetActive(false);
							mSpritePropertyDown3.SetActive(false);
						}
					}

					mLabelProperty4.text = string.Empty;
					// Slot 4 on Place 1 is FinReDMG, laid out exactly like slot 3.
					mLabelPropertyMax4.text = string.Empty;				// 属性上限
					mLabelPropertyText4.text = PLocalization.Localize("UIEquipmentPropertyText6");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.FinReDMGLimitNow >= 0) {
						if (equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							// A negative FinReDMGLimitAdd keeps the Down arrow set above, since
							// the limit test below only applies when Add is zero or more.
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						}

						if (equipmentSuccinctData.FinReDMGLimitNow >= equipmentSuccinctData.FinReDMGLimit && equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp4.SetActive(false);
							mSpritePropertyDown4.SetActive(false);
						}

					} else {
						// 属性预览加
						if (equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill4.text = "[00FF02](" + equipmentSuccinctData.FinReDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						}

						if (equipmentSuccinctData.FinReDMGLimitNow >= equipmentSuccinctData.FinReDMGLimit && equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp4.SetActive(false);
							mSpritePropertyDown4.SetActive(false);
						}
					}
				}
			}

		} else if (equipmentData.Place == 2) {
			
			// 不在属性的范围内
			if (equipmentSuccinctData.HPLimitNow == 0 && equipmentSuccinctData.AtkLimitNow == 0 
			    && equipmentSuccinctData.DefLimitNow == 0 && equipmentSuccinctData.MagDefLimitNow == 0
			    && equipmentSuccinctData.FinDMGLimitNow == 0 && equipmentSuccinctData.FinReDMGLimitNow == 0
			    && equipmentSuccinctData.HPLimitAdd == 0 && equipmentSuccinctData.AtkLimitAdd == 0 
			    && equipmentSuccinctData.DefLimitAdd == 0 && equipmentSuccinctData.MagDefLimitAdd == 0
			    && equipmentSuccinctData.FinDMGLimitAdd == 0 && equipmentSuccinctData.FinReDMGLimitAdd == 0
				&& equipmentData.SuccinctType == 0) {
				// Place 2 empty state: same button placement as the other Places, but only slot 1
				// is shown.
				mBtnSuccinct1.transform.localPosition = new Vector3(-200, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
				mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
				mBtnSuccinct10.transform.localPosition = new Vector3(200, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
				mBtnSuccinctDo.transform.localPosition = new Vector3(5000, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
				mBtnSuccinctNo.transform.localPosition = new Vector3(5000, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);
				
				// 关闭特效
				mSuccinctLv1.SetActive(true);
				// Slots 2 to 4 stay inactive for Place 2 until the Succinct data holds a nonzero
				// value.
				mSuccinctLv2.SetActive(false);
				mSuccinctLv3.SetActive(false);
				mSuccinctLv4.SetActive(false);
				
				// 关闭预览图
				mSpritePropertyUp1.SetActive(false);
				mSpritePropertyUp2.SetActive(false);
				mSpritePropertyUp3.SetActive(false);
				mSpritePropertyUp4.SetActive(false);
				mSpritePropertyDown1.SetActive(false);
				mSpritePropertyDown2.SetActive(false);
				mSpritePropertyDown3.SetActive(false);
				mSpritePropertyDown4.SetActive(false);
				
				// Concatenating with string.Empty turns the sum into text; the parentheses make
				// the arithmetic run first, otherwise HP 100 and a growth product of 50 would be
				// joined as 10050.
				mLabelProperty1.text = string.Empty + (samMainEquipmentData.HP + samMainEquipmentData.AppHP * equipmentData.GoodsLv);		// 当前属性
				mLabelPropertyMax1.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.HPLimit.ToString());					// 属性上限
				mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");				// 属性名字
				if (equipmentSuccinctData.HPLimitNow >= 0) {
					mLabelPropertyWill1.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.HPLimitNow);	// 属性预览加
				} else {
					mLabelPropertyWill1.text = string.Format("[00FF02]({0})", equipmentSuccinctData.HPLimitNow);	// 属性预览加
				}
				
			} else {
				// 开启特效
				mSuccinctLv1.SetActive(true);
				mSuccinctLv2.SetActive(true);
				mSuccinctLv3.SetActive(true);
				mSuccinctLv4.SetActive(true);
				
				
				// 不在预览属性的范围内
				if (equipmentSuccinctData.HPLimitAdd == 0 && equipmentSuccinctData.AtkLimitAdd == 0 
				    && equipmentSuccinctData.DefLimitAdd == 0 && equipmentSuccinctData.MagDefLimitAdd == 0
				    && equipmentSuccinctData.FinDMGLimitAdd == 0 && equipmentSuccinctData.FinReDMGLimitAdd == 0
					&& equipmentData.SuccinctType == 0) {
					// Place 2 current-values state: slot 1 shows HP with its base value, and slots
					// 2 to 4 show Def, MagDef and Atk with empty current values.
					mBtnSuccinct1.transform.localPosition = new Vector3(-200, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
					mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
					mBtnSuccinct10.transform.localPosition = new Vector3(200, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
					mBtnSuccinctDo.transform.localPosition = new Vector3(5000, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
					mBtnSuccinctNo.transform.localPosition = new Vector3(5000, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);
					
					mLabelProperty1.text = string.Empty + (samMainEquipmentData.HP + samMainEquipmentData.AppHP * equipmentData.GoodsLv);		// 当前属性
					mLabelPropertyMax1.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.HPLimit.ToString());					// 属性上限
					mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");					// 属性名字
					mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + ")";	// 属性预览加
					
					// Def has no template base value on this Place; only its limit and Succinct
					// value are filled.
					mLabelProperty2.text = string.Empty;
					mLabelPropertyMax2.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.DefLimit.ToString());					// 属性上限
					mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText3");				// 属性名字
					mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.DefLimitNow + ")";	// 属性预览加

					mLabelProperty3.text = string.Empty;
					mLabelPropertyMax3.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.MagDefLimit.ToString());				// 属性上限
					mLabelPropertyText3.text = PLocalization.Localize("UIEquipmentPropertyText2");				// 属性名字
					mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.MagDefLimitNow + ")";	// 属性预览加
					
					mLabelProperty4.text = string.Empty;
					// Slot 4 on Place 2 is attack, using AtkLimit for the limit text and
					// AtkLimitNow for the value.
					mLabelPropertyMax4.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.AtkLimit.ToString());				// 属性上限
					mLabelPropertyText4.text = PLocalization.Localize("UIEquipmentPropertyText1");				// 属性名字
					mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.AtkLimitNow + ")";	// 属性预览加
					
					mSpritePropertyUp1.SetActive(false);
					mSpritePropertyUp2.SetActive(false);
					mSpritePropertyUp3.SetActive(false);
					mSpritePropertyUp4.SetActive(false);
					mSpritePropertyDown1.SetActive(false);
					mSpritePropertyDown2.SetActive(false);
					mSpritePropertyDown3.SetActive(false);
					mSpritePropertyDown4.SetActive(false);
					
				} else {

					// The preview button choice is the same as on Place 1: a SuccinctType of 1, 5
					// or 10 picks the single visible repeat button, and any other value falls back
					// to single runs.
					if (equipmentData.SuccinctType == 1) {
						mBtnSuccinct1.transform.localPosition = new Vector3(0, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
						
					} else if (equipmentData.SuccinctType == 5) {
						mBtnSuccinct1.transform.localPosition = new Vector3(5000, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
						
					} else if (equipmentData.SuccinctType == 10) {
						mBtnSuccinct1.transform.localPosition = new Vector3(5000, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(0, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
						
					} else {
						Debug.Log("洗练类型异常 = " + equipmentData.SuccinctType);
						mBtnSuccinct1.transform.localPosition = new Vector3(0, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
					}

					mBtnSuccinctDo.transform.localPosition = new Vector3(200, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
					mBtnSuccinctNo.transform.localPosition = new Vector3(-200, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);
					
					// 上升
					if (equipmentSuccinctData.HPLimitAdd > 0) {
						// Place 2 arrow order is HP, Def, MagDef, Atk, matching the stat names
						// written into slots 1 to 4 below.
						mSpritePropertyUp1.SetActive(true);
						mSpritePropertyDown1.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.HPLimitAdd < 0) {
						mSpritePropertyUp1.SetActive(false);
						mSpritePropertyDown1.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp1.SetActive(false);
						mSpritePropertyDown1.SetActive(false);
					}
					
					// 上升
					if (equipmentSuccinctData.DefLimitAdd > 0) {
						mSpritePropertyUp2.SetActive(true);
						mSpritePropertyDown2.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.DefLimitAdd < 0) {
						mSpritePropertyUp2.SetActive(false);
						mSpritePropertyDown2.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp2.SetActive(false);
						mSpritePropertyDown2.SetActive(false);
					}
					
					// 上升
					if (equipmentSuccinctData.MagDefLimitAdd > 0) {
						mSpritePropertyUp3.SetActive(true);
						mSpritePropertyDown3.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.MagDefLimitAdd < 0) {
						mSpritePropertyUp3.SetActive(false);
						mSpritePropertyDown3.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp3.SetActive(false);
						mSpritePropertyDown3.SetActive(false);
					}
					
					// 上升
					if (equipmentSuccinctData.AtkLimitAdd > 0) {
						// Slot 4 arrows follow AtkLimitAdd on this Place.
						mSpritePropertyUp4.SetActive(true);
						mSpritePropertyDown4.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.AtkLimitAdd < 0) {
						mSpritePropertyUp4.SetActive(false);
						mSpritePropertyDown4.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp4.SetActive(false);
						mSpritePropertyDown4.SetActive(false);
					}
					
					// Slot 1 is the only slot on Place 2 with a current value, HP from the
					// template plus growth times GoodsLv.
					mLabelProperty1.text = string.Empty + (samMainEquipmentData.HP + samMainEquipmentData.AppHP * equipmentData.GoodsLv);		// 当前属性
					mLabelPropertyMax1.text = string.Empty;					// 属性上限
					mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.HPLimitNow >= 0) {
						if (equipmentSuccinctData.HPLimitAdd >= 0) {
							// HP preview text, e.g. Now 12 with Add -3 gives [00FF02](+12
							// [FF0000]-3), with the Down arrow left on.
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" + equipmentSuccinctData.HPLimitAdd + ")";
						} else {
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [FF0000]" + equipmentSuccinctData.HPLimitAdd + ")";
						}

						// HP at or above its limit with a non-negative Add swaps in the localized
						// marker and clears both arrows, overriding the arrow block above.
						if (equipmentSuccinctData.HPLimitNow >= equipmentSuccinctData.HPLimit && equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp1.SetActive(false);
							mSpritePropertyDown1.SetActive(false);
						}

					} else {
						// 属性预览加
						if (equipmentSuccinctData.HPLimitAdd >= 0) {
							// Negative HP Now prints its own minus: Now -6 with Add 2 gives
							// [00FF02](-6   [00FF01]+2).
							mLabelPropertyWill1.text = "[00FF02](" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" + equipmentSuccinctData.HPLimitAdd + ")";
						} else {
							mLabelPropertyWill1.text = "[00FF02](" + equipmentSuccinctData.HPLimitNow + "   [FF0000]" + equipmentSuccinctData.HPLimitAdd + ")";
						}

						if (equipmentSuccinctData.HPLimitNow >= equipmentSuccinctData.HPLimit && equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp1.SetActive(false);
							mSpritePropertyDown1.SetActive(false);
						}
					}
					
					// Slot 2 shows Def with no current value; its preview and limit rules match
					// slot 1 but compare DefLimitNow with DefLimit.
					mLabelProperty2.text = string.Empty;
					mLabelPropertyMax2.text = string.Empty;				// 属性上限
					mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText3");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.DefLimitNow >= 0) {
						if (equipmentSuccinctData.DefLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.DefLimitNow + "   [00FF01]+" + equipmentSuccinctData.DefLimitAdd + ")";
						} else {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.DefLimitNow + "   [FF0000]" + equipmentSuccinctData.DefLimitAdd + ")";
						}
						
						// Def at DefLimit with DefLimitAdd 0 shows the marker, so a maxed Def
						// never reads +0.
						if (equipmentSuccinctData.DefLimitNow >= equipmentSuccinctData.DefLimit && equipmentSuccinctData.DefLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.DefLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp2.SetActive(false);
							mSpritePropertyDown2.SetActive(false);
						}
						
					} else {
						// 属性预览加
						if (equipmentSuccinctData.DefLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](" + equipmentSuccinctData.DefLimitNow + "   [00FF01]+" + equipmentSuccinctData.DefLimitAdd + ")";
						} else {
							mLabelPropertyWill2.text = "[00FF02](" + equipmentSuccinctData.DefLimitNow + "   [FF0000]" + equipmentSuccinctData.DefLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.DefLimitNow >= equipmentSuccinctData.DefLimit && equipmentSuccinctData.DefLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.DefLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp2.SetActive(false);
							mSpritePropertyDown2.SetActive(false);
						}
					}
					
					// Slot 3 on Place 2 is MagDef with an empty current value, unlike Place 1
					// where MagDef sits in slot 2 with a computed one.
					mLabelProperty3.text = string.Empty;
					mLabelPropertyMax3.text = string.Empty;				// 属性上限
					mLabelPropertyText3.text = PLocalization.Localize("UIEquipmentPropertyText2");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.MagDefLimitNow >= 0) {
						if (equipmentSuccinctData.MagDefLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.MagDefLimitNow + "   [00FF01]+" + equipmentSuccinctData.MagDefLimitAdd + ")";
						} else {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.MagDefLimitNow + "   [FF0000]" + equipmentSuccinctData.MagDefLimitAdd + ")";
						}
						
						// MagDef at or above MagDefLimit with a non-negative Add shows the marker
						// and clears slot 3's arrows.
						if (equipmentSuccinctData.MagDefLimitNow >= equipmentSuccinctData.MagDefLimit && equipmentSuccinctData.MagDefLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.MagDefLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp3.SetActive(false);
							mSpritePropertyDown3.SetActive(false);
						}
						
					} else {
						// 属性预览加
						if (equipmentSuccinctData.MagDefLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](" + equipmentSuccinctData.MagDefLimitNow + "   [00FF01]+" + equipmentSuccinctData.MagDefLimitAdd + ")";
						} else {
							mLabelPropertyWill3.text = "[00FF02](" + equipmentSuccinctData.MagDefLimitNow + "   [FF0000]" + equipmentSuccinctData.MagDefLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.MagDefLimitNow >= equipmentSuccinctData.MagDefLimit && equipmentSuccinctData.MagDefLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.MagDefLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp3.SetActive(false);
							mSpritePropertyDown3.SetActive(false);
						}
					}
					
					// Slot 4 shows attack; AtkLimitNow 20 at AtkLimit 20 with AtkLimitAdd 0 shows
					// the localized marker instead of +0.
					mLabelProperty4.text = string.Empty;
					mLabelPropertyMax4.text = string.Empty;				// 属性上限
					mLabelPropertyText4.text = PLocalization.Localize("UIEquipmentPropertyText1");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.AtkLimitNow >= 0) {
						if (equipmentSuccinctData.AtkLimitAdd >= 0) {
							// Attack preview text, e.g. Now 9 with Add 4 gives [00FF02](+9
							// [00FF01]+4) with the Up arrow on.
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.AtkLimitNow + "   [00FF01]+" + equipmentSuccinctData.AtkLimitAdd + ")";
						} else {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.AtkLimitNow + "   [FF0000]" + equipmentSuccinctData.AtkLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.AtkLimitNow >= equipmentSuccinctData.AtkLimit && equipmentSuccinctData.AtkLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.AtkLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp4.SetActive(false);
							mSpritePropertyDown4.SetActive(false);
						}
						
					} else {
						// 属性预览加
						if (equipmentSuccinctData.AtkLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](" + equipmentSuccinctData.AtkLimitNow + "   [00FF01]+" + equipmentSuccinctData.AtkLimitAdd + ")";
						} else {
							mLabelPropertyWill4.text = "[00FF02](" + equipmentSuccinctData.AtkLimitNow + "   [FF0000]" + equipmentSuccinctData.AtkLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.AtkLimitNow >= equipmentSuccinctData.AtkLimit && equipmentSuccinctData.AtkLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.AtkLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp4.SetActive(false);
							mSpritePropertyDown4.SetActive(false);
						}
					}
				}
			}

		} else if (equipmentData.Place == 3) {

			// 不在属性的范围内
			if (equipmentSuccinctData.HPLimitNow == 0 && equipmentSuccinctData.AtkLimitNow == 0 
			    && equipmentSuccinctData.DefLimitNow == 0 && equipmentSuccinctData.MagDefLimitNow == 0
			    && equipmentSuccinctData.FinDMGLimitNow == 0 && equipmentSuccinctData.FinReDMGLimitNow == 0
			    && equipmentSuccinctData.HPLimitAdd == 0 && equipmentSuccinctData.AtkLimitAdd == 0 
			    && equipmentSuccinctData.DefLimitAdd == 0 && equipmentSuccinctData.MagDefLimitAdd == 0
			    && equipmentSuccinctData.FinDMGLimitAdd == 0 && equipmentSuccinctData.FinReDMGLimitAdd == 0
				&& equipmentData.SuccinctType == 0) {
				// Place 3 empty state: a single slot, filled with attack rather than HP.
				mBtnSuccinct1.transform.localPosition = new Vector3(-200, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
				mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
				mBtnSuccinct10.transform.localPosition = new Vector3(200, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
				mBtnSuccinctDo.transform.localPosition = new Vector3(5000, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
				mBtnSuccinctNo.transform.localPosition = new Vector3(5000, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);

				// 关闭特效
				mSuccinctLv1.SetActive(true);
				mSuccinctLv2.SetActive(false);
				mSuccinctLv3.SetActive(false);
				mSuccinctLv4.SetActive(false);

				// 关闭预览图
				mSpritePropertyUp1.SetActive(false);
				mSpritePropertyUp2.SetActive(false);
				mSpritePropertyUp3.SetActive(false);
				mSpritePropertyUp4.SetActive(false);
				mSpritePropertyDown1.SetActive(false);
				mSpritePropertyDown2.SetActive(false);
				mSpritePropertyDown3.SetActive(false);
				mSpritePropertyDown4.SetActive(false);

				// Current attack is template Atk plus AppAtk times GoodsLv: Atk 50, AppAtk 4 and
				// GoodsLv 10 give 90.
				mLabelProperty1.text = string.Empty + (samMainEquipmentData.Atk + samMainEquipmentData.AppAtk * equipmentData.GoodsLv);		// 当前属性
				mLabelPropertyMax1.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.AtkLimit.ToString());					// 属性上限
				mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText1");				// 属性名字
				// Sign handling as in the other empty states, applied here to AtkLimitNow.
				if (equipmentSuccinctData.AtkLimitNow >= 0) {
					mLabelPropertyWill1.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.AtkLimitNow);	// 属性预览加
				} else {
					mLabelPropertyWill1.text = string.Format("[00FF02]({0})", equipmentSuccinctData.AtkLimitNow);	// 属性预览加
				}

			} else {
				// 开启特效
				mSuccinctLv1.SetActive(true);
				mSuccinctLv2.SetActive(true);
				mSuccinctLv3.SetActive(true);
				mSuccinctLv4.SetActive(true);


				// 不在预览属性的范围内
				if (equipmentSuccinctData.HPLimitAdd == 0 && equipmentSuccinctData.AtkLimitAdd == 0 
				    && equipmentSuccinctData.DefLimitAdd == 0 && equipmentSuccinctData.MagDefLimitAdd == 0
				    && equipmentSuccinctData.FinDMGLimitAdd == 0 && equipmentSuccinctData.FinReDMGLimitAdd == 0
					&& equipmentData.SuccinctType == 0) {
					mBtnSuccinct1.transform.localPosition = new Vector3(-200, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
					mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
					mBtnSuccinct10.transform.localPosition = new Vector3(200, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
					mBtnSuccinctDo.transform.localPosition = new Vector3(5000, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
					mBtnSuccinctNo.transform.localPosition = new Vector3(5000, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);

					// In the current-values state Place 3 moves attack to slot 2 and puts HP in
					// slot 1 without a current value.
					mLabelProperty1.text = string.Empty;		// 当前属性
					mLabelPropertyMax1.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.HPLimit.ToString());					// 属性上限
					mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");					// 属性名字
					mLabelPropertyWill1.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.HPLimitNow);	// 属性预览加

					// Attack keeps its computed current value, now shown in slot 2.
					mLabelProperty2.text = string.Empty + (samMainEquipmentData.Atk + samMainEquipmentData.AppAtk * equipmentData.GoodsLv);		// 当前属性
					mLabelPropertyMax2.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.AtkLimit.ToString());					// 属性上限
					mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText1");				// 属性名字
					mLabelPropertyWill2.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.AtkLimitNow);	// 属性预览加

					// 这两部分属性特殊对待
					mLabelProperty3.text = string.Empty;
					// Slots 3 and 4 hold FinDMG and FinReDMG, as on Place 1 and 4.
					mLabelPropertyMax3.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.FinDMGLimit.ToString());				// 属性上限
					mLabelPropertyText3.text = PLocalization.Localize("UIEquipmentPropertyText5");				// 属性名字
					mLabelPropertyWill3.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.FinDMGLimitNow);	// 属性预览加

					mLabelProperty4.text = string.Empty;
					mLabelPropertyMax4.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.FinReDMGLimit.ToString());				// 属性上限
					mLabelPropertyText4.text = PLocalization.Localize("UIEquipmentPropertyText6");				// 属性名字
					mLabelPropertyWill4.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.FinReDMGLimitNow);	// 属性预览加

					mSpritePropertyUp1.SetActive(false);
					mSpritePropertyUp2.SetActive(false);
					mSpritePropertyUp3.SetActive(false);
					mSpritePropertyUp4.SetActive(false);
					mSpritePropertyDown1.SetActive(false);
					mSpritePropertyDown2.SetActive(false);
					mSpritePropertyDown3.SetActive(false);
					mSpritePropertyDown4.SetActive(false);

				} else {

					// The preview button choice repeats the Place 1 rules.
					if (equipmentData.SuccinctType == 1) {
						mBtnSuccinct1.transform.localPosition = new Vector3(0, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
						
					} else if (equipmentData.SuccinctType == 5) {
						mBtnSuccinct1.transform.localPosition = new Vector3(5000, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
						
					} else if (equipmentData.SuccinctType == 10) {
						mBtnSuccinct1.transform.localPosition = new Vector3(5000, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(0, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
						
					} else {
						Debug.Log("洗练类型异常 = " + equipmentData.SuccinctType);
						mBtnSuccinct1.transform.localPosition = new Vector3(0, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
					}

					mBtnSuccinctDo.transform.localPosition = new Vector3(200, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
					mBtnSuccinctNo.transform.localPosition = new Vector3(-200, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);
					
					// 上升
					if (equipmentSuccinctData.HPLimitAdd > 0) {
						// Place 3 arrow order is HP, Atk, FinDMG, FinReDMG, matching the stat
						// names written below.
						mSpritePropertyUp1.SetActive(true);
						mSpritePropertyDown1.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.HPLimitAdd < 0) {
						mSpritePropertyUp1.SetActive(false);
						mSpritePropertyDown1.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp1.SetActive(false);
						mSpritePropertyDown1.SetActive(false);
					}
					
					// 上升
					if (equipmentSuccinctData.AtkLimitAdd > 0) {
						// Slot 2 arrows follow AtkLimitAdd on this Place.
						mSpritePropertyUp2.SetActive(true);
						mSpritePropertyDown2.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.AtkLimitAdd < 0) {
						mSpritePropertyUp2.SetActive(false);
						mSpritePropertyDown2.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp2.SetActive(false);
						mSpritePropertyDown2.SetActive(false);
					}
					
					// 上升
					if (equipmentSuccinctData.FinDMGLimitAdd > 0) {
						mSpritePropertyUp3.SetActive(true);
						mSpritePropertyDown3.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.FinDMGLimitAdd < 0) {
						mSpritePropertyUp3.SetActive(false);
						mSpritePropertyDown3.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp3.SetActive(false);
						mSpritePropertyDown3.SetActive(false);
					}
					
					// 上升
					if (equipmentSuccinctData.FinReDMGLimitAdd > 0) {
						mSpritePropertyUp4.SetActive(true);
						mSpritePropertyDown4.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.FinReDMGLimitAdd < 0) {
						mSpritePropertyUp4.SetActive(false);
						mSpritePropertyDown4.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp4.SetActive(false);
						mSpritePropertyDown4.SetActive(false);
					}
					
					// HP has no current value on Place 3, and its limit text is cleared during the
					// preview.
					mLabelProperty1.text = string.Empty;		// 当前属性
					mLabelPropertyMax1.text = string.Empty;					// 属性上限
					mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.HPLimitNow >= 0) {
						if (equipmentSuccinctData.HPLimitAdd >= 0) {
							// HP preview text and limit rule match the other Places, compared
							// against HPLimit.
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" + equipmentSuccinctData.HPLimitAdd + ")";
						} else {
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [FF0000]" + equipmentSuccinctData.HPLimitAdd + ")";
						}

						if (equipmentSuccinctData.HPLimitNow >= equipmentSuccinctData.HPLimit && equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp1.SetActive(false);
							mSpritePropertyDown1.SetActive(false);
						}

					} else {
						// 属性预览加
						if (equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = "[00FF02](" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" + equipmentSuccinctData.HPLimitAdd + ")";
						} else {
							mLabelPropertyWill1.text = "[00FF02](" + equipmentSuccinctData.HPLimitNow + "   [FF0000]" + equipmentSuccinctData.HPLimitAdd + ")";
						}

						if (equipmentSuccinctData.HPLimitNow >= equipmentSuccinctData.HPLimit && equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp1.SetActive(false);
							mSpritePropertyDown1.SetActive(false);
						}
					}
					
					// Slot 2 attack keeps its computed current value during the preview, so the
					// player sees base plus growth beside the Succinct values.
					mLabelProperty2.text = string.Empty + (samMainEquipmentData.Atk + samMainEquipmentData.AppAtk * equipmentData.GoodsLv);		// 当前属性
					mLabelPropertyMax2.text = string.Empty;				// 属性上限
					mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText1");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.AtkLimitNow >= 0) {
						if (equipmentSuccinctData.AtkLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.AtkLimitNow + "   [00FF01]+" + equipmentSuccinctData.AtkLimitAdd + ")";
						} else {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.AtkLimitNow + "   [FF0000]" + equipmentSuccinctData.AtkLimitAdd + ")";
						}
						
						// Attack at or above AtkLimit with a non-negative Add shows the marker and
						// clears slot 2's arrows.
						if (equipmentSuccinctData.AtkLimitNow >= equipmentSuccinctData.AtkLimit && equipmentSuccinctData.AtkLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.AtkLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp2.SetActive(false);
							mSpritePropertyDown2.SetActive(false);
						}
						
					} else {
						// 属性预览加
						if (equipmentSuccinctData.AtkLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](" + equipmentSuccinctData.AtkLimitNow + "   [00FF01]+" + equipmentSuccinctData.AtkLimitAdd + ")";
						} else {
							mLabelPropertyWill2.text = "[00FF02](" + equipmentSuccinctData.AtkLimitNow + "   [FF0000]" + equipmentSuccinctData.AtkLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.AtkLimitNow >= equipmentSuccinctData.AtkLimit && equipmentSuccinctData.AtkLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.AtkLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp2.SetActive(false);
							mSpritePropertyDown2.SetActive(false);
						}
					}
					
					// 这两部分属性特殊对待
					mLabelProperty3.text = string.Empty;
					mLabelPropertyMax3.text = string.Empty;				// 属性上限
					mLabelPropertyText3.text = PLocalization.Localize("UIEquipmentPropertyText5");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.FinDMGLimitNow >= 0) {
						if (equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							// FinDMG preview text and limit rule match the other Places.
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.FinDMGLimitNow >= equipmentSuccinctData.FinDMGLimit && equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp3.SetActive(false);
							mSpritePropertyDown3.SetActive(false);
						}
						
					} else {
						// 属性预览加
						if (equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill3.text = "[00FF02](" + equipmentSuccinctData.FinDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.FinDMGLimitNow >= equipmentSuccinctData.FinDMGLimit && equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp3.SetActive(false);
							mSpritePropertyDown3.SetActive(false);
						}
					}
					
					mLabelProperty4.text = string.Empty;
					mLabelPropertyMax4.text = string.Empty;				// 属性上限
					mLabelPropertyText4.text = PLocalization.Localize("UIEquipmentPropertyText6");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.FinReDMGLimitNow >= 0) {
						if (equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							// FinReDMG preview text and limit rule match the other Places; a
							// negative Add keeps the Down arrow on.
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.FinReDMGLimitNow >= equipmentSuccinctData.FinReDMGLimit && equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp4.SetActive(false);
							mSpritePropertyDown4.SetActive(false);
						}
						
					} else {
						// 属性预览加
						if (equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill4.text = "[00FF02](" + equipmentSuccinctData.FinReDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.FinReDMGLimitNow >= equipmentSuccinctData.FinReDMGLimit && equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp4.SetActive(false);
							mSpritePropertyDown4.SetActive(false);
						}
					}
				}
			}

		} else if (equipmentData.Place == 4) {
			
			// 不在属性的范围内
			if (equipmentSuccinctData.HPLimitNow == 0 && equipmentSuccinctData.AtkLimitNow == 0 
			    && equipmentSuccinctData.DefLimitNow == 0 && equipmentSuccinctData.MagDefLimitNow == 0
			    && equipmentSuccinctData.FinDMGLimitNow == 0 && equipmentSuccinctData.FinReDMGLimitNow == 0
			    && equipmentSuccinctData.HPLimitAdd == 0 && equipmentSuccinctData.AtkLimitAdd == 0 
			    && equipmentSuccinctData.DefLimitAdd == 0 && equipmentSuccinctData.MagDefLimitAdd == 0
			    && equipmentSuccinctData.FinDMGLimitAdd == 0 && equipmentSuccinctData.FinReDMGLimitAdd == 0
				&& equipmentData.SuccinctType == 0) {
				// Place 4 empty state: slots 1 and 2 are shown, holding HP and defence.
				mBtnSuccinct1.transform.localPosition = new Vector3(-200, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
				mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
				mBtnSuccinct10.transform.localPosition = new Vector3(200, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
				mBtnSuccinctDo.transform.localPosition = new Vector3(5000, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
				mBtnSuccinctNo.transform.localPosition = new Vector3(5000, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);
				
				// 关闭特效
				mSuccinctLv1.SetActive(true);
				mSuccinctLv2.SetActive(true);
				mSuccinctLv3.SetActive(false);
				mSuccinctLv4.SetActive(false);
				
				// 关闭预览图
				mSpritePropertyUp1.SetActive(false);
				mSpritePropertyUp2.SetActive(false);
				mSpritePropertyUp3.SetActive(false);
				mSpritePropertyUp4.SetActive(false);
				mSpritePropertyDown1.SetActive(false);
				mSpritePropertyDown2.SetActive(false);
				mSpritePropertyDown3.SetActive(false);
				mSpritePropertyDown4.SetActive(false);
				
				// HP current value is computed as on the other Places.
				mLabelProperty1.text = string.Empty + (samMainEquipmentData.HP + samMainEquipmentData.AppHP * equipmentData.GoodsLv);		// 当前属性
				mLabelPropertyMax1.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.HPLimit.ToString());					// 属性上限
				mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");				// 属性名字
				if (equipmentSuccinctData.HPLimitNow >= 0) {
					mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + ")";	// 属性预览加
				} else {
					mLabelPropertyWill1.text = "[00FF02](" + equipmentSuccinctData.HPLimitNow + ")";	// 属性预览加
				}

				// Defence is template Def plus AppDef times GoodsLv: Def 40, AppDef 6 and GoodsLv
				// 5 give 70.
				mLabelProperty2.text = string.Empty + (samMainEquipmentData.Def + samMainEquipmentData.AppDef * equipmentData.GoodsLv);		// 当前属性
				mLabelPropertyMax2.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.DefLimit.ToString());					// 属性上限
				mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText3");				// 属性名字
				// Defence value gets a plus only when it is zero or more.
				if (equipmentSuccinctData.DefLimitNow >= 0) {
					mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.DefLimitNow + ")";	// 属性预览加
				} else {
					mLabelPropertyWill2.text = "[00FF02](" + equipmentSuccinctData.DefLimitNow + ")";	// 属性预览加
				}
				
			} else {
				// 开启特效
				mSuccinctLv1.SetActive(true);
				mSuccinctLv2.SetActive(true);
				mSuccinctLv3.SetActive(true);
				mSuccinctLv4.SetActive(true);
				
				
				// 不在预览属性的范围内
				if (equipmentSuccinctData.HPLimitAdd == 0 && equipmentSuccinctData.AtkLimitAdd == 0 
				    && equipmentSuccinctData.DefLimitAdd == 0 && equipmentSuccinctData.MagDefLimitAdd == 0
				    && equipmentSuccinctData.FinDMGLimitAdd == 0 && equipmentSuccinctData.FinReDMGLimitAdd == 0
					&& equipmentData.SuccinctType == 0) {
					// Current-values state on Place 4: slots 1 and 2 keep their current values,
					// and slots 3 and 4 show FinDMG and FinReDMG without one.
					mBtnSuccinct1.transform.localPosition = new Vector3(-200, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
					mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
					mBtnSuccinct10.transform.localPosition = new Vector3(200, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
					mBtnSuccinctDo.transform.localPosition = new Vector3(5000, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
					mBtnSuccinctNo.transform.localPosition = new Vector3(5000, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);
					
					mLabelProperty1.text = string.Empty + (samMainEquipmentData.HP + samMainEquipmentData.AppHP * equipmentData.GoodsLv);		// 当前属性
					mLabelPropertyMax1.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.HPLimit.ToString());					// 属性上限
					mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");					// 属性名字
					mLabelPropertyWill1.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.HPLimitNow);	// 属性预览加
					
					// Defence is recomputed here the same way as in the empty state.
					mLabelProperty2.text = string.Empty + (samMainEquipmentData.Def + samMainEquipmentData.AppDef * equipmentData.GoodsLv);		// 当前属性
					mLabelPropertyMax2.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.DefLimit.ToString());					// 属性上限
					mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText3");				// 属性名字
					mLabelPropertyWill2.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.DefLimitNow);	// 属性预览加			

					// 这两部分属性特殊对待
					mLabelProperty3.text = string.Empty;
					mLabelPropertyMax3.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.FinDMGLimit.ToString());				// 属性上限
					mLabelPropertyText3.text = PLocalization.Localize("UIEquipmentPropertyText5");				// 属性名字
					mLabelPropertyWill3.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.FinDMGLimitNow);	// 属性预览加
					
					mLabelProperty4.text = string.Empty;
					mLabelPropertyMax4.text = PLocalization.Localize("UIEquipmentEquipmentSuccinctMax").Replace("{0}", equipmentSuccinctData.FinReDMGLimit.ToString());				// 属性上限
					mLabelPropertyText4.text = PLocalization.Localize("UIEquipmentPropertyText6");				// 属性名字
					mLabelPropertyWill4.text = string.Format("[00FF02](+{0})", equipmentSuccinctData.FinReDMGLimitNow);	// 属性预览加
					
					mSpritePropertyUp1.SetActive(false);
					mSpritePropertyUp2.SetActive(false);
					mSpritePropertyUp3.SetActive(false);
					mSpritePropertyUp4.SetActive(false);
					mSpritePropertyDown1.SetActive(false);
					mSpritePropertyDown2.SetActive(false);
					mSpritePropertyDown3.SetActive(false);
					mSpritePropertyDown4.SetActive(false);
					
				} else {
					
					// Preview buttons follow the Place 1 rules.
					if (equipmentData.SuccinctType == 1) {
						mBtnSuccinct1.transform.localPosition = new Vector3(0, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
						
					} else if (equipmentData.SuccinctType == 5) {
						mBtnSuccinct1.transform.localPosition = new Vector3(5000, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(0, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
						
					} else if (equipmentData.SuccinctType == 10) {
						mBtnSuccinct1.transform.localPosition = new Vector3(5000, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(0, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
						
					} else {
						Debug.Log("洗练类型异常 = " + equipmentData.SuccinctType);
						mBtnSuccinct1.transform.localPosition = new Vector3(0, mBtnSuccinct1.transform.localPosition.y, mBtnSuccinct1.transform.localPosition.z);
						mBtnSuccinct5.transform.localPosition = new Vector3(5000, mBtnSuccinct5.transform.localPosition.y, mBtnSuccinct5.transform.localPosition.z);
						mBtnSuccinct10.transform.localPosition = new Vector3(5000, mBtnSuccinct10.transform.localPosition.y, mBtnSuccinct10.transform.localPosition.z);
					}

					mBtnSuccinctDo.transform.localPosition = new Vector3(200, mBtnSuccinctDo.transform.localPosition.y, mBtnSuccinctDo.transform.localPosition.z);
					mBtnSuccinctNo.transform.localPosition = new Vector3(-200, mBtnSuccinctNo.transform.localPosition.y, mBtnSuccinctNo.transform.localPosition.z);
					
					// 上升
					if (equipmentSuccinctData.HPLimitAdd > 0) {
						// Place 4 arrow order is HP, Def, FinDMG, FinReDMG.
						mSpritePropertyUp1.SetActive(true);
						mSpritePropertyDown1.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.HPLimitAdd < 0) {
						mSpritePropertyUp1.SetActive(false);
						mSpritePropertyDown1.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp1.SetActive(false);
						mSpritePropertyDown1.SetActive(false);
					}
					
					// 上升
					if (equipmentSuccinctData.DefLimitAdd > 0) {
						mSpritePropertyUp2.SetActive(true);
						mSpritePropertyDown2.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.DefLimitAdd < 0) {
						mSpritePropertyUp2.SetActive(false);
						mSpritePropertyDown2.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp2.SetActive(false);
						mSpritePropertyDown2.SetActive(false);
					}
					
					// 上升
					if (equipmentSuccinctData.FinDMGLimitAdd > 0) {
						mSpritePropertyUp3.SetActive(true);
						mSpritePropertyDown3.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.FinDMGLimitAdd < 0) {
						mSpritePropertyUp3.SetActive(false);
						mSpritePropertyDown3.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp3.SetActive(false);
						mSpritePropertyDown3.SetActive(false);
					}
					
					// 上升
					if (equipmentSuccinctData.FinReDMGLimitAdd > 0) {
						mSpritePropertyUp4.SetActive(true);
						mSpritePropertyDown4.SetActive(false);
						
						// 下降
					} else if (equipmentSuccinctData.FinReDMGLimitAdd < 0) {
						mSpritePropertyUp4.SetActive(false);
						mSpritePropertyDown4.SetActive(true);
						
						// 没动
					} else {
						mSpritePropertyUp4.SetActive(false);
						mSpritePropertyDown4.SetActive(false);
					}
					
					// HP keeps its current value and its limit text is cleared during the preview.
					mLabelProperty1.text = string.Empty + (samMainEquipmentData.HP + samMainEquipmentData.AppHP * equipmentData.GoodsLv);		// 当前属性
					mLabelPropertyMax1.text = string.Empty;					// 属性上限
					mLabelPropertyText1.text = PLocalization.Localize("UIEquipmentPropertyText4");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.HPLimitNow >= 0) {
						if (equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" + equipmentSuccinctData.HPLimitAdd + ")";
						} else {
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [FF0000]" + equipmentSuccinctData.HPLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.HPLimitNow >= equipmentSuccinctData.HPLimit && equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp1.SetActive(false);
							mSpritePropertyDown1.SetActive(false);
						}
						
					} else {
						// 属性预览加
						if (equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = "[00FF02](" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" + equipmentSuccinctData.HPLimitAdd + ")";
						} else {
							mLabelPropertyWill1.text = "[00FF02](" + equipmentSuccinctData.HPLimitNow + "   [FF0000]" + equipmentSuccinctData.HPLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.HPLimitNow >= equipmentSuccinctData.HPLimit && equipmentSuccinctData.HPLimitAdd >= 0) {
							mLabelPropertyWill1.text = "[00FF02](+" + equipmentSuccinctData.HPLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp1.SetActive(false);
							mSpritePropertyDown1.SetActive(false);
						}
					}
					
					// Def keeps its current value; its preview compares DefLimitNow with DefLimit.
					mLabelProperty2.text = string.Empty + (samMainEquipmentData.Def + samMainEquipmentData.AppDef * equipmentData.GoodsLv);		// 当前属性
					mLabelPropertyMax2.text = string.Empty;				// 属性上限
					mLabelPropertyText2.text = PLocalization.Localize("UIEquipmentPropertyText3");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.DefLimitNow >= 0) {
						if (equipmentSuccinctData.DefLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.DefLimitNow + "   [00FF01]+" + equipmentSuccinctData.DefLimitAdd + ")";
						} else {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.DefLimitNow + "   [FF0000]" + equipmentSuccinctData.DefLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.DefLimitNow >= equipmentSuccinctData.DefLimit && equipmentSuccinctData.DefLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.DefLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp2.SetActive(false);
							mSpritePropertyDown2.SetActive(false);
						}
						
					} else {
						// 属性预览加
						if (equipmentSuccinctData.DefLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](" + equipmentSuccinctData.DefLimitNow + "   [00FF01]+" + equipmentSuccinctData.DefLimitAdd + ")";
						} else {
							mLabelPropertyWill2.text = "[00FF02](" + equipmentSuccinctData.DefLimitNow + "   [FF0000]" + equipmentSuccinctData.DefLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.DefLimitNow >= equipmentSuccinctData.DefLimit && equipmentSuccinctData.DefLimitAdd >= 0) {
							mLabelPropertyWill2.text = "[00FF02](+" + equipmentSuccinctData.DefLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp2.SetActive(false);
							mSpritePropertyDown2.SetActive(false);
						}
					}
					
					// 这两部分属性特殊对待
					mLabelProperty3.text = string.Empty;
					mLabelPropertyMax3.text = string.Empty;				// 属性上限
					mLabelPropertyText3.text = PLocalization.Localize("UIEquipmentPropertyText5");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.FinDMGLimitNow >= 0) {
						if (equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							// FinDMG preview text and limit rule match the other Places.
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.FinDMGLimitNow >= equipmentSuccinctData.FinDMGLimit && equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp3.SetActive(false);
							mSpritePropertyDown3.SetActive(false);
						}
						
					} else {
						// 属性预览加
						if (equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill3.text = "[00FF02](" + equipmentSuccinctData.FinDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinDMGLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.FinDMGLimitNow >= equipmentSuccinctData.FinDMGLimit && equipmentSuccinctData.FinDMGLimitAdd >= 0) {
							mLabelPropertyWill3.text = "[00FF02](+" + equipmentSuccinctData.FinDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp3.SetActive(false);
							mSpritePropertyDown3.SetActive(false);
						}
					}
					
					mLabelProperty4.text = string.Empty;
					mLabelPropertyMax4.text = string.Empty;				// 属性上限
					mLabelPropertyText4.text = PLocalization.Localize("UIEquipmentPropertyText6");					// 属性名字
					// 属性预览加
					if (equipmentSuccinctData.FinReDMGLimitNow >= 0) {
						if (equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							// FinReDMG preview text and limit rule match the other Places.
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.FinReDMGLimitNow >= equipmentSuccinctData.FinReDMGLimit && equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp4.SetActive(false);
							mSpritePropertyDown4.SetActive(false);
						}
						
					} else {
						// 属性预览加
						if (equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						} else {
							mLabelPropertyWill4.text = "[00FF02](" + equipmentSuccinctData.FinReDMGLimitNow + "   [FF0000]" + equipmentSuccinctData.FinReDMGLimitAdd + ")";
						}
						
						if (equipmentSuccinctData.FinReDMGLimitNow >= equipmentSuccinctData.FinReDMGLimit && equipmentSuccinctData.FinReDMGLimitAdd >= 0) {
							mLabelPropertyWill4.text = "[00FF02](+" + equipmentSuccinctData.FinReDMGLimitNow + "   [00FF01]+" 
								+ PLocalization.Localize("UIEquipmentEquipmentIconSignType5") + ")";								// 属性预览加
							mSpritePropertyUp4.SetActive(false);
							mSpritePropertyDown4.SetActive(false);
						}
					}
				}
			}

		} else {
			// A Place outside 1 to 4 is logged and leaves every slot, arrow and button as the
			// previous call left them; only the name, level, count and icon above have been
			// updated.
			Debug.LogError("装备类型异常");
		}
	}
	
	/// <summary>
	/// 按键的处理.
	/// </summary>
	private void DealClickUIButton(GameObject clickBtn) {
		// Buttons are told apart by GameObject name, so renaming a prefab object detaches it from
		// its action here. The name is logged when DebugLogSwitch is on.
		if (DebugLogSwitch) {
			Debug.Log("Click=" + clickBtn.name);
		}

		// Close sets the change-type flag on HRLogicMilitaryGeneral and posts
		// DestroyEquipmentSuccinctsFuntion, which this panel also observes; its handler resets the
		// equipment type to 1.
		if (clickBtn.name.Equals("BtnClose")) {
			HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeType(true);
			NotificationCenter.DefaultCenter().PostNotification(this, "DestroyEquipmentSuccinctsFuntion");

		// 1次
		} else if (clickBtn.name.Equals("BtnSuccinct1")) {
			// Mode 3 first passes 5 to JudgeRoleGoldIfEnough for a single run, and sends nothing
			// when that returns false; modes 1 and 2 send directly. The request carries the run
			// count, mode, equipment id and the reply notification name.
			if (mSuccinctType == 3) {
				if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(5) == true) {
					HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSuccinct(1, mSuccinctType, mMainEquipmentId, "ReturnEquipmentSuccinctFuntion");
				}
			} else {
				HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSuccinct(1, mSuccinctType, mMainEquipmentId, "ReturnEquipmentSuccinctFuntion");
			}

		// 5次
		} else if (clickBtn.name.Equals("BtnSuccinct5")) {
			if (mSuccinctType == 3) {
				// Five runs in mode 3 check 25, five times the single-run amount.
				if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(25) == true) {
					HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSuccinct(5, mSuccinctType, mMainEquipmentId, "ReturnEquipmentSuccinctFuntion");
				}
			} else {
				HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSuccinct(5, mSuccinctType, mMainEquipmentId, "ReturnEquipmentSuccinctFuntion");
			}

		// 10次
		} else if (clickBtn.name.Equals("BtnSuccinct10")) {
			if (mSuccinctType == 3) {
				// Ten runs in mode 3 check 50, ten times the single-run amount.
				if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(50) == true) {
					HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSuccinct(10, mSuccinctType, mMainEquipmentId, "ReturnEquipmentSuccinctFuntion");
				}
			} else {
				HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSuccinct(10, mSuccinctType, mMainEquipmentId, "ReturnEquipmentSuccinctFuntion");
			}
			
		// 使用洗练后的数值
		} else if (clickBtn.name.Equals("BtnSuccinctDo")) {
			// Accept is sent without a prompt, naming the same reply notification whose handler
			// redraws the panel.
			HRLogicEquipment.GetHRLogicEquipment().SendEquipmentSuccinctUse(mMainEquipmentId, "ReturnEquipmentSuccinctFuntion");

		// 舍弃洗练后的数值
		} else if (clickBtn.name.Equals("BtnSuccinctNo")) {
			// Discard goes through a prompt with the UIBagSceneTipsGoodsWashToUse text; the prompt
			// is given StartSendEquipmentSuccinctUseNo, the observed name whose handler sends the
			// discard request.
			HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UIBagSceneTipsGoodsWashToUse"), "StartSendEquipmentSuccinctUseNo", string.Empty, string.Empty);
			
		// 洗练方式1
		} else if (clickBtn.name.Equals("BtnChoose1")) {
			// The chooser frame moves to the clicked button's local position and the mode becomes
			// 1; this changes only later repeat requests, not the current display.
			mBtnChooseCase.transform.localPosition = clickBtn.transform.localPosition;
			mSuccinctType = 1;

		// 洗练方式2
		} else if (clickBtn.name.Equals("BtnChoose2")) {
			mBtnChooseCase.transform.localPosition = clickBtn.transform.localPosition;
			// Mode 2 is sent without any amount check, like mode 1.
			mSuccinctType = 2;

		// 洗练方式3
		} else if (clickBtn.name.Equals("BtnChoose3")) {
			mBtnChooseCase.transform.localPosition = clickBtn.transform.localPosition;
			// Mode 3 makes every later repeat request check the JudgeRoleGoldIfEnough amount
			// before sending.
			mSuccinctType = 3;
		}
	}
}
