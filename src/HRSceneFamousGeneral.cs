/*
 * Runs a Unity scene where gift items raise a general's favour. It loads its panel, finds child
 * widgets by name and binds three JALTENORWrapContent lists through update callbacks: generals,
 * gifts from bag goods type 2, and one property line per level. When a general card is centered,
 * OnButtonPress stores its index in HRLogicFamousGeneral.LastLocation and refreshes the crit, exp
 * and property widgets. When a gift whose name parses as an integer is clicked, an upgrade request
 * is sent, and ReturnFamousGeneralUpgrade redraws the widgets, rebuilds the gift list and drops a
 * gift that has run out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;

/// <summary>
/// The GTScene overrides set the prefab path, register the observers and look up the widgets, and
/// the handlers below then drive the scene.
/// </summary>
public class HRSceneFamousGeneral : GTScene {

	/// <summary>
	/// Goods ID of the last clicked gift, parsed from the item's name; the upgrade reply uses it to
	/// find the gift's text and its remaining count.
	/// </summary>
	private int mGiftID;
	private UILabel mLabelGiftNum;

	/// <summary>
	/// Generals for the general list, indexed by LastLocation; InitData assigns it and
	/// OnButtonPress assigns it again on each new center.
	/// </summary>
	public List<PublicClass.FamousGeneralXmlInfo> mFamousGeneralList = new List<PublicClass.FamousGeneralXmlInfo>();
	/// <summary>
	/// Holds one line per favour level: entry i is shown on row i+1, and rows above mGoodLevel are
	/// dimmed.
	/// </summary>
	private List<string> mFamousGeneralPropertyList = new List<string>();
	/// <summary>
	/// Bag goods of type 2 with GoodFeel filled from the favour gift table, sorted by GoodFeel from
	/// highest; the gift wrap content's item indices point into it.
	/// </summary>
	private List<PublicClass.BagData> mGiftList = new List<PublicClass.BagData>();
	/// <summary>
	/// Level of the selected general captured before an upgrade is sent; the reply compares the new
	/// level against it to choose the level-up or favour-up message.
	/// </summary>
	private int mNlevel = 0;

	public UIScrollView mGeneralView;
	private UIScrollView mGiftView;
	private UIScrollView mPropertyView;
	private GameObject mPropertyItem;
	private GameObject mGiftItem;
    public GameObject mItem;

	private UILabel mLabelCrit;
	private UILabel mLabelExp;
	private UISprite mSpriteExp;
	private UILabel mLabelAdd;

	private GameObject mPanelFrontProperty;
	private GameObject mCenterGameObject;
    private int mGeneralID;
    public bool IsOnCenter = false;

	/// <summary>
	/// Index into mFamousGeneralList read from HRLogicFamousGeneral.LastLocation at init, used to
	/// fill the labels before any card is centered.
	/// </summary>
	private int mLastLocation;
 
	private GameObject mBtnShop;
	private GameObject mBtnArena;
	private GameObject mLabelGoto;

	private GameObject mGroupDot;

	private JALTENORWrapContent mGeneralWrapContent;
	private JALTENORWrapContent mGiftWrapContent;
	private JALTENORWrapContent mPropertyWrapContent;

	private TweenPosition mFrontPropertyTween;
	private TweenPosition mPropertyViewTween;

	/// <summary>
	/// Level that the property rows are compared against: row n is highlighted only when mGoodLevel
	/// &gt;= n.
	/// </summary>
	private int mGoodLevel = 0;
	/// <summary>
	/// Gift item object from the last click, removed from the gift wrap content once its count
	/// reaches zero.
	/// </summary>
	private GameObject mClickedGift;

	protected override void OnStart() {
		base.OnStart();
		// The waiting overlay and the cleared allow-over flag stay until OpenThisScene, started at
		// the end of InitData, reverses both.
		HRSceneManager.GetInstance().ShowWaitingScene(true, false);
		SetAllowOverFlag(false);
	}

	protected override void OnOnDestroy() {
		base.OnOnDestroy();
		// Stops ReCenterGeneral, OpenThisScene and RemoveData so none of them resumes after the
		// scene is destroyed.
		StopAllCoroutines();
	}

	protected override void OnUpdate() {
		base.OnUpdate();
	}

	protected override void OnLateUpdate() {
		base.OnLateUpdate();
	}

	protected override void OnSecondUpdate() {
		base.OnSecondUpdate();
	}

    protected override void OnClickUIButton(GameObject click) {
		base.OnClickUIButton(click);
		// Clicks routed through the base class reach the same handler that the wrap contents and
		// the bottom buttons use.
		DealClickUIButton(click);
	}

	protected override void OnRefreshData()
    {
        base.OnRefreshData();
	}
	
	// 接口调用，初始化路径
	protected override void OnInitScenePath()
    {
		base.OnInitScenePath();
		SetScenePath("UI/FamousGeneral/PanelFamousMain.prefab");
	}
	
	// 重载接口调用，初始化逻辑数据
	protected override void OnInitMsgData() {
		base.OnInitMsgData();
		// Observers are registered here, before InitData can send any request whose reply arrives
		// as one of these notifications.
		RegisterMessage();
		SetMsgOverFlag(true);
	}
	
	// 重载接口调用，初始化场景数据
	protected override void OnInitSceneData() {
		base.OnInitSceneData();
		// The three scroll views must be found before InitData, which reads their Items children
		// and tweens.
		if (mUI != null) {
			mGeneralView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelGeneralMove");
			mGiftView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "AchorCenterButom/PanelGiftMove");
			mPropertyView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelRight/CenterTop/GroupMove/PanelPropertyMove");
			InitData(mUI);
		}
	}
	
	IEnumerator DestoryThisScene() {
		yield return 1;
		if (HRLogicRole.GetInstance().GetMainRoleData().Level < 18) {
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHomeLabelClickImmortals"));
			GTSceneManager.GetInstance().DestoryScene(this);
			yield return 1;
		}
	}

	IEnumerator OpenThisScene() {
		// Runs 0.1 s after InitData, hides the waiting overlay and sets the allow-over flag so the
		// scene can finish opening.
		yield return new WaitForSeconds(0.1f);
		HRSceneManager.GetInstance().ShowWaitingScene(false, false);
		SetAllowOverFlag(true);
	}

	/// <summary>
	/// 注册消息容器
	/// </summary>
	private void RegisterMessage() {
		// Each name matches a handler method in this class; SendUpgrade and SendArenaInit pass two
		// of these names as the reply target.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnFamousGeneralInit");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnFamousGeneralUpgrade");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");
		NotificationCenter.DefaultCenter().AddObserver(this, "WhenLocalComplete");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArenaInit");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnFamousGeneralPromptText");
	}

	private void ReturnFamousGeneralInit(Notification ev) {
		ResultData dataVerify = (ResultData)ev.data;
		// A Result of 0 means success; any other result shows the server's detail text and closes
		// this scene.
		if (dataVerify != null && dataVerify.Result == 0) {
			HRSceneManager.GetInstance().ShowWaitingScene(false);
		} else {
			HRSceneManager.GetInstance().AddDisplayWarmingText(dataVerify.Detail);
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}

	private void ReturnFamousGeneralUpgrade(Notification ev) {
		ResultData dataVerify = (ResultData)ev.data;
		if (dataVerify != null && dataVerify.Result == 0) {
			// Reads the general's data again after the reply; the crit, exp and level widgets
			// below are filled from it.
			PublicClass.FamousGeneralXmlInfo famous = HRLogicFamousGeneral.GetInstance().GetFamousGeneralByID(mGeneralID);
			mLabelCrit.text = PLocalization.Localize("UIFamousGeneralGoodCritLabel").Replace("{0}", famous.Crit.ToString());
			mLabelExp.text = string.Format("{0}/{1}", famous.NowExp, famous.Exp);
			UILabel levelLabel = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelFront/AchorCenterButom/GroupHide/LabelFeelLevel");
			UISprite expSprite = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelFront/AchorCenterButom/GroupHide/SpriteEXP");
			UILabel critLabel = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelFront/AchorCenterButom/GroupHide/LabelCrit");
			levelLabel.text = famous.Level.ToString();
			expSprite.fillAmount = (float)((float)famous.NowExp / (float)famous.Exp);
			critLabel.text = string.Format(PLocalization.Localize("UIFamousGeneralCondition2"), famous.Crit);
			// When GetIsCrit is 1 the message includes the gift's text, with the level-up variant
			// used if the level rose above mNlevel from click time; otherwise a fixed message is
			// shown.
			if (HRLogicFamousGeneral.GetInstance().GetIsCrit == 1) {
				if (famous.Level > mNlevel) {
					string levelUpString = string.Empty;
					// Scans the gift list for the clicked ID; the last match wins, and the text
					// stays empty if the gift is not in the list.
					for (var i=0; i < mGiftList.Count; i++) {
						if(mGiftList[i].GoodsId == mGiftID){
							levelUpString = HRXmlFamousGeneral.GetInstance().GetDicFamousGiftByID(mGiftList[i].GoodsId).GoodsText;
						}
					}
					HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UIFamousGeneralDetail1"), levelUpString, famous.Level.ToString()));
				} else {
					string goodUpString = string.Empty;
					for (var i=0; i < mGiftList.Count; i++) {
						if(mGiftList[i].GoodsId == mGiftID){
							goodUpString = HRXmlFamousGeneral.GetInstance().GetDicFamousGiftByID(mGiftList[i].GoodsId).GoodsText;
						}
					}
					HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(PLocalization.Localize("UIFamousGeneralDetail2"), goodUpString));
				}
			} else {
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIFamousGeneralDetail5"));
			}
			// At level 50 or above the exp label is overwritten with 0/0.
			if (famous.Level >= 50) {
				mLabelExp.text = string.Format("{0}/{1}", 0, 0);
			}
			// The gift list is rebuilt from the bag after the reply, so counts and GoodFeel order
			// come from the bag's current data.
			mGiftList.Clear();
			// Property lines are reloaded, and RefreshProperty recolors the existing row objects
			// in place against the new level.
			mFamousGeneralPropertyList = HRXmlFamousGeneral.GetInstance().GetPropertyByGeneralID(mGeneralID);
			mLabelAdd.text = PLocalization.Localize("UIFamousGeneralShow2");
			if (mFamousGeneralPropertyList != null) {
				mGoodLevel = famous.Level;
				RefreshProperty();
			}
			// A new List copy is made here, while InitData keeps the list object the bag returns.
			mGiftList = new List<PublicClass.BagData>(HRLogicBag.GetHRLogicBag().GetBagDataByGoodsType(2));
			for (var i=0; i < mGiftList.Count; i++) {
				mGiftList[i].GoodFeel = HRXmlFamousGeneral.GetInstance().GetDicFamousGiftByID(mGiftList[i].GoodsId).GoodFeel;
			}
			mGiftList.Sort(SortGift);
			// Called before the count is read, so num is what the bag reports after this call.
			HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(mGiftID, 1);
			int num = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(mGiftID);
			// The shop, arena and goto hints are hidden while more than one gift remains or the
			// clicked gift still has stock; for example, one list entry with num 0 shows them.
			if (mGiftList.Count > 1 || num > 0) {
				mBtnShop.SetActive(false);
				mBtnArena.SetActive(false);
				mLabelGoto.SetActive(false);
			} else {
				mBtnShop.SetActive(true);
				mBtnArena.SetActive(true);
				mLabelGoto.SetActive(true);
			}
			// When the clicked gift runs out, its entry leaves mGiftList at once and its item
			// object leaves one frame later through RemoveData.
			if (num == 0) {
				for (var i=0; i < mGiftList.Count; i++) {
					if(mGiftList[i].GoodsId == mGiftID){
						mGiftList.RemoveAt(i);
						StartCoroutine(RemoveData(i));
						break;
					}
				}
			}
			// mLabelGiftNum is the LabelNum child of the clicked gift, found at click time.
			mLabelGiftNum.text = string.Format("x{0}", num);
		} else {
			HRSceneManager.GetInstance().AddDisplayWarmingText(dataVerify.Detail);
		}
	}

	IEnumerator RemoveData(int index) {
		// Waits one frame, then removes mClickedGift from the gift wrap content.
		yield return 1;
		mGiftWrapContent.RemoveItem(mClickedGift);
	}

	private void ReturnAutoRefreshRoleData(Notification ev) {
	}

	private void ReturnArenaInit (Notification ev) {
		// Hides the overlay that BtnArena showed; on success the arena shop opens with this scene
		// passed to MainShowScene.
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		ResultData dataVerify = (ResultData)ev.data;
		if (dataVerify != null && dataVerify.Result == 0) {
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArenaShop), PANELTYPE.PanelBoxNoEffect, false, this, true);
		} else {
			HRSceneManager.GetInstance().AddDisplayWarmingText(dataVerify.Detail);
		}
	}

	private void ReturnFamousGeneralPromptText(Notification ev) {
		// ev.data carries an int code: 1 opens the shop, 2 or 3 closes this scene, and any other
		// value does nothing.
		int num = (int)ev.data;
		if (num == 1) {
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneShop), PANELTYPE.PanelBoxNoEffect, true, null, true);
		} else if (num == 2 || num == 3) {
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}

	private void InitData(GameObject ui) {
		// mLastLocation indexes this list below, so the saved LastLocation must be within its
		// range.
		mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralList;
		// Sets up the shared main UI: chat and mail hidden, bottom bar and black sprite shown, and
		// bottom buttons wired to DealClickUIButton.
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
		HRLogicMainUI.GetInstance().SetBottomBtnState(true);
		HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
		HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
		HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
		HRLogicMainUI.GetInstance().SetScrollBarState(null);
		HRLogicMainUI.GetInstance().SetTopLineState(false);
		HRLogicMainUI.GetInstance().SetTopTitleState(null);
		HRLogicMainUI.GetInstance().SetTopButtonState(null);
		HRLogicMainUI.GetInstance().SetBottomTextState(null);
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", DealClickUIButton);
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", DealClickUIButton);
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "[b]确定", DealClickUIButton);
		HRLogicMainUI.GetInstance().ShowPublicScene();
		mLastLocation = HRLogicFamousGeneral.GetInstance().LastLocation;
		// FindChildrens has to run before any label or the shop and arena buttons are used below.
		FindChildrens();
		// When the bag has gifts, each gets its GoodFeel and the list is sorted from highest; when
		// it has none, the shop, arena and goto hints are shown instead.
		mGiftList = HRLogicBag.GetHRLogicBag().GetBagDataByGoodsType(2);
		if (mGiftList != null && mGiftList.Count > 0) {
			for (var i=0; i<mGiftList.Count; i++) {
				mGiftList[i].GoodFeel = HRXmlFamousGeneral.GetInstance().GetDicFamousGiftByID(mGiftList[i].GoodsId).GoodFeel;
			}
			mBtnShop.SetActive(false);
			mBtnArena.SetActive(false);
			mLabelGoto.SetActive(false);
			mGiftList.Sort(SortGift);
		} else {
			mBtnShop.SetActive(true);
			mBtnArena.SetActive(true);
			mLabelGoto.SetActive(true);
		}
		// Template item of the general list; its parent holds the JALTENORWrapContent.
		mItem = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelGeneralMove/Items/Item").gameObject;
		if (mFamousGeneralList != null && mFamousGeneralList.Count > 0) {
			// Selects the general at the saved location, and the wrap content starts on the same
			// index through first.
			mGeneralID = mFamousGeneralList[mLastLocation].GeneralID;
			mFamousGeneralPropertyList = HRXmlFamousGeneral.GetInstance().GetPropertyByGeneralID(mGeneralID);
			mGeneralWrapContent = mItem.transform.parent.GetComponent<JALTENORWrapContent>();
			mGeneralWrapContent.maxNum = mFamousGeneralList.Count;
			mGeneralWrapContent.first = HRLogicFamousGeneral.GetInstance().LastLocation;
			mGeneralWrapContent.clickCallback = DealClickUIButton;
			mGeneralWrapContent.updateItemCallback = InitGeneral;
			mGeneralWrapContent.centerCallback = this.OnButtonPress;
			mGeneralWrapContent.Reset(false, true);
		} else {
			// With no generals, the template and the property button are hidden and a notice is
			// shown.
			mItem.SetActive(false);
			PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelRight/CenterTop/BtnProperty").gameObject.SetActive(false);
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIFamousGeneralDetail7"));
		}
		// The gift wrap content gets maxNum 0 when the bag returned null.
		mGiftWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mGiftView.gameObject, "Items");
		int giftNum = 0;
		if (mGiftList != null) {
			giftNum = mGiftList.Count;
		}
		mGiftWrapContent.maxNum = giftNum;
		mGiftWrapContent.clickCallback = DealClickUIButton;
		mGiftWrapContent.updateItemCallback = InitGift;
		mGiftWrapContent.moveEffectFinishCallback = InitGiftFinish;
		mGiftWrapContent.Reset(false, true);
		mPropertyWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mPropertyView.gameObject, "Items");
		// One property row for each entry in the list, filled by InitProperty.
		mPropertyWrapContent.maxNum = mFamousGeneralPropertyList.Count;
		mPropertyWrapContent.clickCallback = DealClickUIButton;
		mPropertyWrapContent.updateItemCallback = InitProperty;
		mPropertyWrapContent.Reset(false, true);
		// Seeds the labels from the saved general so they show before the delayed ReCenterGeneral
		// runs.
		if (mFamousGeneralList != null && mFamousGeneralList.Count > 0) {
			mLabelCrit.text = string.Format(PLocalization.Localize("UIFamousGeneralCondition2"), mFamousGeneralList[mLastLocation].Crit);
			mLabelExp.text = string.Format("{0}/{1}", mFamousGeneralList[mLastLocation].NowExp, mFamousGeneralList[mLastLocation].Exp);
			mLabelAdd.text = PLocalization.Localize("UIFamousGeneralShow2");
			mGoodLevel = mFamousGeneralList[mLastLocation].Level;
			if (mFamousGeneralList[mLastLocation].Level >= 50) {
				mLabelExp.text = string.Format("{0}/{1}", new object[] { 0, 0,0,0});
			}
		}
		// The red dot shows GetAddNumss when it is above zero and is hidden otherwise;
		// BtnDirectory also hides it.
		if (HRLogicFamousGeneral.GetInstance().GetAddNumss > 0){
			UILabel groupDotLabel = PublicFunction.GetComponentByLocalPath<UILabel>(mGroupDot, "LabelDot");
			if (groupDotLabel != null) {
				groupDotLabel.text = HRLogicFamousGeneral.GetInstance().GetAddNumss.ToString();
			}
		} else {
			mGroupDot.SetActive(false);
		}
		// Both tweens go from the front panel's current position to a point 250 further along x
		// over 0.1 s; for example, x 70 gives from 70 to 320.
		TweenPosition tweenPosition1 = mPanelFrontProperty.GetComponent<TweenPosition>();
		TweenPosition tweenPosition2 = mPropertyView.transform.parent.GetComponent<TweenPosition>();
		Vector2 from = new Vector2(mPanelFrontProperty.transform.localPosition.x, mPanelFrontProperty.transform.localPosition.y);
		Vector2 to = new Vector2(mPanelFrontProperty.transform.localPosition.x + 250, mPanelFrontProperty.transform.localPosition.y);
		float duration = 0.1f;
		tweenPosition1.from = from;
		tweenPosition2.from = from;
		tweenPosition1.to = to;
		tweenPosition2.to = to;
		tweenPosition1.duration = duration;
		tweenPosition2.duration = duration;
		StartCoroutine(ReCenterGeneral());
		StartCoroutine(OpenThisScene());
	}

	IEnumerator ReCenterGeneral() {
		// Waits four frames after InitData, then recenters the general list.
		yield return 1;
		yield return 1;
		yield return 1;
		yield return 1;
		mGeneralWrapContent.ReCenter();
	}

	private int SortGift(PublicClass.BagData a, PublicClass.BagData b) {
		// Sorts by GoodFeel from highest, because b is compared to a: GoodFeel 30 comes before 10.
		return b.GoodFeel.CompareTo(a.GoodFeel);
	}

	private void FindChildrens() {
		// Includes inactive children; if two children share a name, the later one in traversal
		// order wins, and LabelLevel is matched but ignored.
		foreach (Transform child in mUI.GetComponentsInChildren<Transform>(true)) {
			if (child.name == "LabelCrit") {
				mLabelCrit = child.GetComponent<UILabel>();
			} else if (child.name == "LabelExp") {
				mLabelExp = child.GetComponent<UILabel>();
				continue;
			} else if (child.name == "LabelLevel") {
				continue;
			} else if (child.name == "LabelAdd") {
				mLabelAdd = child.GetComponent<UILabel>();
			} else if (child.name == "SpriteEXP") {
				mSpriteExp = child.GetComponent<UISprite>();
			} else if (child.name == "PanelFrontProperty") {
				mPanelFrontProperty = child.gameObject;
			} else if (child.name == "BtnShop") {
				mBtnShop = child.gameObject;
			} else if (child.name == "BtnArena") {
				mBtnArena = child.gameObject;
			} else if (child.name == "LabelGoto") {
				mLabelGoto = child.gameObject;
			} else if (child.name == "GroupDot") {
				mGroupDot = child.gameObject;
			}
		}
	}

	private void DealClickUIButton(GameObject click) {
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
		if (DebugLogSwitch) {
			Debug.Log("Click=" + click.name);
		}
		
		HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
		if (click.name.Equals("BtnProperty")) {

		} 
		else if (click.name.Equals("BtnIn")) {
			// Sets both tweens to run from (134,30) to (125,30) over 0.1 s and to call
			// WhenTweenFinshIn on this object when they end.
			TweenPosition tweenPosition1 = mPropertyView.gameObject.GetComponent<TweenPosition>();
			TweenPosition tweenPosition2 = mPanelFrontProperty.GetComponent<TweenPosition>();
			Vector2 to = new Vector2(125, 30);
			Vector2 from = new Vector2(134, 30);
			float duration = 0.1f;
			string callWhenFinished = "WhenTweenFinshIn";
			tweenPosition1.from = from;
			tweenPosition2.from = from;
			tweenPosition1.to = to;
			tweenPosition2.to = to;
			tweenPosition1.duration = tweenPosition2.duration = duration;
			tweenPosition1.eventReceiver = tweenPosition2.eventReceiver = this.gameObject;
			tweenPosition1.callWhenFinished = tweenPosition2.callWhenFinished = callWhenFinished;
		}
		else if (click.name.Equals("BtnDirectory")) {
			// Opens the roster with a reference back to this scene, then hides the red dot.
			HRSceneRoster hrSceneRoster = (HRSceneRoster)HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneRoster), PANELTYPE.PanelBoxNoEffect, false, this, true);
			hrSceneRoster.HRSceneFamous = this;
			mGroupDot.SetActive(false);
		}
		else if (click.name.Equals("BtnAchievement")) {
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFamousAchievement), PANELTYPE.PanelBox, false, null, true);
		}
		else if (click.name.Equals("BtnShop")) {
			HRLogicShop.GetInstance().OpenShopProps();
		} else if (click.name.Equals("BtnArena")) {
			// The overlay stays until ReturnArenaInit hides it.
			HRSceneManager.GetInstance().ShowWaitingScene(true);
			HRLogicArena.GetInstance().SendArenaInit("ReturnArenaInit");
		}
		int result = 0;
		// InitGift names gift items with their goods ID, and they sit two levels under
		// PanelGiftMove; other numeric names, such as general cards, are ignored here.
		if (int.TryParse(click.name, out result) && click.transform.parent.parent.name == "PanelGiftMove") {
			mGiftID = result;
			mClickedGift = click;
			// mNlevel keeps the level before the upgrade for the reply's level-up check.
			mNlevel = mFamousGeneralList[HRLogicFamousGeneral.GetInstance().LastLocation].Level;
			mLabelGiftNum = PublicFunction.GetComponentByLocalPath<UILabel>(click, "LabelNum");
			// The reply arrives as ReturnFamousGeneralUpgrade.
			HRLogicFamousGeneral.GetInstance().SendUpgrade(mGeneralID, result, "ReturnFamousGeneralUpgrade");
			HRMusicManager.GetInstance().PlayVoice("ui_004");
		}
	}

	private void WhenTweenFinshOut() {
		TweenPosition tweenPosition = mPanelFrontProperty.GetComponent<TweenPosition>();
		TweenPosition tweenPosition2 = mPropertyView.GetComponent<TweenPosition>();
		if (mPanelFrontProperty.transform.localPosition.x == 70) {
			if (tweenPosition != null) {
				Destroy(tweenPosition);
			}
		} else if (mPanelFrontProperty.transform.localPosition.x == 70 && tweenPosition2 != null) {
			Destroy(tweenPosition2);
		}
	}

	private void WhenTweenFinshIn() {
		// Called by name when the BtnIn tweens end; it destroys the front panel's tween only when
		// the panel rests at x 235.
		TweenPosition tweenPosition = mPanelFrontProperty.GetComponent<TweenPosition>();
		TweenPosition tweenPosition2 = mPropertyView.GetComponent<TweenPosition>();
		if (mPanelFrontProperty.transform.localPosition.x == 235) {
			if (tweenPosition != null) {
				Destroy(tweenPosition);
			}
		} else if (mPanelFrontProperty.transform.localPosition.x == 235 && tweenPosition2 != null) {
			Destroy(tweenPosition2);
		}
	}

    public void OnButtonPress(GameObject button)
    {
		// Ignores the object that is already centered and the texture child; nothing changes
		// unless the name parses as a general ID.
		if (mCenterGameObject != button && button.name != "TextureGeneral") {
			mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralList;
			mCenterGameObject = button;
			int generalID = 0;
			if (int.TryParse(button.name, out generalID)) {
				mGeneralID = generalID;
				int nowLevel = 0;
				// Loops over the whole list; for the matching general it saves its index as
				// LastLocation and refreshes crit, exp text, exp fill and level.
				for (var i = 0; i < mFamousGeneralList.Count; i++) {
					PublicClass.FamousGeneralXmlInfo famous = mFamousGeneralList[i];
					if (famous.GeneralID == generalID) {
						HRLogicFamousGeneral.GetInstance().LastLocation = i;
						mLabelCrit.text = PLocalization.Localize("UIFamousGeneralCondition2").Replace("{0}", famous.Crit.ToString());
						mLabelExp.text = string.Format("{0}/{1}", famous.NowExp, famous.Exp);
						UILabel levelLabel = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelFront/AchorCenterButom/GroupHide/LabelFeelLevel");
						// Fill is NowExp/Exp, so 30 of 120 gives 0.25; at level 50 or above the
						// text becomes 0/0 and the bar is full.
						float num = (float)((float)famous.NowExp / (float)famous.Exp);
						mSpriteExp.fillAmount = num;
						levelLabel.text = famous.Level.ToString();
						mNlevel = famous.Level;
						nowLevel = famous.Level;
						if (famous.Level >= 50) {
							mLabelExp.text = string.Format("{0}/{1}", 0, 0);
							mSpriteExp.fillAmount = 1f;
						}
					}
				}
				// Recolors the existing property rows for the new general, because the property
				// wrap content is not reset here.
				mFamousGeneralPropertyList = HRXmlFamousGeneral.GetInstance().GetPropertyByGeneralID(generalID);
				if (mLabelAdd != null) {
					mLabelAdd.text = PLocalization.Localize("UIFamousGeneralShow2");
				}
				if (mFamousGeneralPropertyList != null) {
					mGoodLevel = nowLevel;
					RefreshProperty();
				} 
			}
			// Set after any new center, whether or not the name parsed.
			IsOnCenter = true;
		}
    }

    private void InitGeneral(GameObject item, int index) {
		// Fills one general card for the given list index; the card is renamed to the general's ID
		// so that centering can parse it back.
		PublicClass.MilitaryGeneralData military = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mFamousGeneralList[index].GeneralID);
		UITexture generalTexture = PublicFunction.GetComponentByLocalPath<UITexture>(item, "TextureGeneral");
		UISprite starQuality = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteStar");
		UISprite sourceQuality = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteQuality");
		UISprite camp = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteCamp");
		UILabel generalName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
		UILabel generalLevel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelLv");
		// The card image is loaded only for generals of star 4 or above. Lower ones show no
		// texture.
		if (military.Star >= 4){
			HRSceneManager.GetInstance().SetPublicCardImage(generalTexture, mFamousGeneralList[index].CardImageID, 1.0f);
		} else {
			generalTexture.mainTexture = null;
		}
		sourceQuality.enabled = true;
		generalName.text = military.Name;
		generalLevel.enabled = false;
		HRSceneManager.GetInstance().SetEquipCardPanel(sourceQuality, military.Quality);
		// The star sprite grows 16 in height per star, so 5 stars give 80.
		starQuality.height = military.Star * 16;
		HRSceneManager.GetInstance().SetPublicCampType(camp, mFamousGeneralList[index].Camp);
		camp.enabled = true;
		item.name = mFamousGeneralList[index].GeneralID.ToString();
	}

	private void InitGift(GameObject item, int index) {
		UISprite giftImage = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteMain");
		UISprite quality = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteQuality");
		UILabel goodNum = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelGood");
		UILabel giftCount = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelNum");
		UILabel indexLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelIndex");
		// The index is stored in LabelIndex, which ties the item to its entry in mGiftList.
		indexLabel.text = index.ToString();
		if (mGiftList != null) {
			HRSceneManager.GetInstance().SetPublicIconImage(mGiftList[index].GoodsId, giftImage, HRLogicTips.GetInstance().GetPropsImageIDForID(mGiftList[index].GoodsId, MakeAssetType.PropIcon), quality, mGiftList[index].GoodsStar, true);
			goodNum.text = HRXmlFamousGeneral.GetInstance().GetDicFamousGiftByID(mGiftList[index].GoodsId).GoodsText;
			giftCount.text = string.Format("x{0}", mGiftList[index].GoodsNum);
			// DealClickUIButton parses this goods-ID name when the gift is clicked.
			item.name = mGiftList[index].GoodsId.ToString();
		}
		// The first gift also shows novice guide 1095 over its collider, and InitGiftFinish shows
		// it again after the move effect ends.
		if (index == 0) {
			BoxCollider box = item.GetComponent<BoxCollider>();
			HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1095, box.transform, (Vector2)box.size, false, true);
		}
	}
	
	private void InitGiftFinish(GameObject item, int index) {
		if (index == 0) {
			BoxCollider box = item.GetComponent<BoxCollider>();
			HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1095, box.transform, (Vector2)box.size, false, true);
		}
	}

	private void RefreshGift() {
		for (var i = 0; i < transform.childCount; i++) {
			if (transform.GetChild(i).name == "Items") {
				for (var j = 0; j < transform.GetChild(i).childCount; j++) {
					Transform child = transform.GetChild(i).GetChild(j);
					if (child.name != "Item") {
						UISprite giftImage = PublicFunction.GetComponentByLocalPath<UISprite>(child.gameObject, "SpriteMain");
						UISprite quality = PublicFunction.GetComponentByLocalPath<UISprite>(child.gameObject, "SpriteQuality");
						UILabel goodNum = PublicFunction.GetComponentByLocalPath<UILabel>(child.gameObject, "LabelGood");
						UILabel giftCount = PublicFunction.GetComponentByLocalPath<UILabel>(child.gameObject, "LabelNum");
						UILabel indexLabel = PublicFunction.GetComponentByLocalPath<UILabel>(child.gameObject, "LabelIndex");
						int label = 0;
						if (mGiftList != null && int.TryParse(indexLabel.text, out label)) {
							HRSceneManager.GetInstance().SetPublicIconImage(mGiftList[label].GoodsId, giftImage, HRLogicTips.GetInstance().GetPropsImageIDForID(mGiftList[label].GoodsId, MakeAssetType.PropIcon), quality, mGiftList[label].GoodsStar, true);
							goodNum.text = HRXmlProps.GetInstance().GetPropsDataForID(mGiftList[label].GoodsId).Function;
							giftCount.text = string.Format("x{0}", mGiftList[label].GoodsNum);
							child.name = mGiftList[label].GoodsId.ToString();
						}
					}
				}
			}
		}
	}

	private void InitProperty(GameObject item, int index) {
		// No rows are filled when the property list is null or empty.
		if (mFamousGeneralPropertyList == null || mFamousGeneralPropertyList.Count <= 0) {
			return;
		}
		UISprite bgSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBG");
		UILabel[] labels = item.GetComponentsInChildren<UILabel>(true);
		foreach( UILabel label in labels ){
			if( label.name == "LabelLv" ) {
				label.text = (index + 1).ToString();
				// Row n (index+1) is greyed when mGoodLevel < n; for example, mGoodLevel 3
				// highlights rows 1 to 3 and dims row 4 onward.
				if (mGoodLevel < (index + 1)) {
					label.color = new Color(0.49411765F, 0.49411765F, 0.49411765F);
				} else {
					label.color = Color.white;
				}
			} else if( label.name == "LabelProperty" ) {
				label.text = mFamousGeneralPropertyList[index];
				if (mGoodLevel < (index + 1)) {
					label.color = new Color(0.49411765F, 0.49411765F, 0.49411765F);
					// The {0} and {1} placeholders in the property text get one pair of strings
					// for locked rows and another pair for rows already reached.
					label.text = label.text.Replace("{0}", "ffffff").Replace("{1}", "ffffff");
				} else {
					label.color = Color.white;
					label.text = label.text.Replace("{0}", "CD6D00").Replace("{1}", "00B700");
				}
			}
		}
		// The background shows on even indices only, so rows alternate.
		if (index % 2 != 0) {
			bgSprite.enabled = false;
		} else {
			bgSprite.enabled = true;
		}
	}

	private void RefreshProperty() {
		// Walks the existing row objects under Items, skipping the template and the Start and End
		// markers, and refills each from the level number in its LabelLv.
		for (var i = 0; i < mPropertyView.transform.childCount; i++) {
			Transform child1 = mPropertyView.transform.GetChild(i);
			if (child1.name == "Items") {
				for (var j = 0; j < child1.childCount; j++) {
					Transform child = child1.GetChild(j);
					if (child.name != "Item" && !child.name.Equals("End") && !child.name.Equals("Start")) {
						UILabel indexLabel = PublicFunction.GetComponentByLocalPath<UILabel>(child.gameObject, "LabelLv");
						UILabel level = PublicFunction.GetComponentByLocalPath<UILabel>(child.gameObject, "LabelProperty");
						int label = 0;
						if (mFamousGeneralPropertyList != null && int.TryParse(indexLabel.text, out label)) {
							// LabelLv holds index+1 as InitProperty wrote it, so label-1 is the
							// list index: LabelLv 4 reads entry 3.
							level.text = mFamousGeneralPropertyList[label - 1];
						}
						// Uses the same lock rule as InitProperty, and here the level label's
						// color is set as well.
						if (mGoodLevel < label) {
							level.color = new Color(0.49411765F, 0.49411765F, 0.49411765F);
							indexLabel.color = new Color(0.49411765F, 0.49411765F, 0.49411765F);
							level.text = level.text.Replace("{0}", "ffffff").Replace("{1}", "ffffff");
						} else {
							level.color = Color.white;
							indexLabel.color = Color.white;
							level.text = level.text.Replace("{0}", "CD6D00").Replace("{1}", "00B700");
						}
					}	
				}
			}
		}
	}
}
