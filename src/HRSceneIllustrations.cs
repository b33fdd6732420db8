/*
 * Shows a scrollable collection browser with three categories: heroes, equipment and treasures.
 * Each category has sub-menus, and each sub-menu's entries are grouped by star value into stacked
 * rows of icons. During message init the scene registers for and requests the list of activated
 * ids; once the reply stores that list, scene setup finds the UI parts, builds the top category
 * buttons with activated/total counts and fills the hero rows. Switching category destroys the
 * rows and clones them again from a template item, one row per star group, while switching
 * sub-menu refills the existing rows. Each row is filled by UpdateItemInfo, which reuses shared
 * per-row fields, so rows must be processed in index order. An icon's object name carries its id,
 * negative until it is matched against the activated list, and only positive names open a tips
 * panel when clicked.
 */
using PublicClass;
using ZalveFen;
using System.Collections.Generic;
using UnityEngine;

public class HRSceneIllustrations : GTScene
{
	private UIPanel mPanelMove;
	/// <summary>
	/// Template row, cloned once per star group; the clones are parented beside it under the scroll
	/// view's content.
	/// </summary>
	private GameObject mItem;
	/// <summary>
	/// Live row clones in display order: row i shows star group i, counting down from the highest
	/// star value.
	/// </summary>
	private List<GameObject> mListIllAllItems = new List<GameObject>();
	/// <summary>
	/// Number of rows wanted for the current sub-menu, equal to its number of star groups; rows at
	/// or past this index are hidden.
	/// </summary>
	private int mAddItemsAmount;
	private UIScrollView mView;
	/// <summary>
	/// Second-level button currently pressed, released by SetMenuBtnClickState when another one is
	/// pressed.
	/// </summary>
	private JALTENORImageButton mBtnLastSecondLevelMenu;
	private JALTENORImageButton mBtnSecondAryMenu1;
	private JALTENORImageButton mBtnSecondAryMenu2;
	private JALTENORImageButton mBtnSecondAryMenu3;
	private JALTENORImageButton mBtnSecondAryMenu4;
	public GameObject mGroupSecondLevelMenu;
	private UILabel mLabelCollect;
	private UISprite mSpriteCollect;
	/// <summary>
	/// Snapshot of the row list length that bounds the loop in UpdateIllAllItemsActive.
	/// </summary>
	private int mIllItemsCount;
	private int totalcount;
	private int activecount;
	/// <summary>
	/// Per-row parts overwritten by SearchForItemGameObject each time a row is filled; they refer
	/// only to the row being updated at that moment.
	/// </summary>
	private UISprite mSpriteStar1;
	private UISprite mSpriteStar2;
	private UISprite mSpriteStar3;
	private UISprite mSpriteStar4;
	private UISprite mSpriteStar5;
	private UISprite mSpriteItemBg;
	private UISprite mSpriteItemFg;
	private UILabel mLabelActivationScale;
	/// <summary>
	/// Icon template inside the current row, hidden when found; mGroupIcons holds that row's icon
	/// clones.
	/// </summary>
	private GameObject mIconModel;
	private GameObject mGroupIcons;
	/// <summary>
	/// Grid spacing set to (130, -135) in GetLogicListIllustrationsId: x step between columns, y
	/// step between lines of five, and also the line height used for row sizing.
	/// </summary>
	private Vector2 mIocnOffset = default(Vector2);
	private int mItemFgVHeight;
	private int mItemBgVHeight;
	private int mSpriteItemFgHeight;
	/// <summary>
	/// Background height and local position of the last row laid out; the next row is placed below
	/// them.
	/// </summary>
	private int mLastSpriteItemBgHeight;
	private Vector3 mLastSpriteItemPos;
	/// <summary>
	/// Lines of five icons in the current row, rounded up.
	/// </summary>
	private int mItemVCount;
	/// <summary>
	/// Active category: 1 uses hero data, 2 equipment data, 3 treasure data, as the branches below
	/// select.
	/// </summary>
	private int mCurrentFirstLevelMenuType;
	/// <summary>
	/// Index of the row being filled; row 0 keeps its position and later rows stack below the
	/// previous one.
	/// </summary>
	private int mItemNumber = -1;
	/// <summary>
	/// Star value of the current row; stays 0 when the star group lookup misses.
	/// </summary>
	private int mItemStars;
	/// <summary>
	/// Icon count of the current row; below 1 the row is hidden.
	/// </summary>
	private int mItemAllIconsCount;
	private UILabel mLabelItemCollect;
	/// <summary>
	/// Star value to entries for the current sub-menu, replaced by GetXmlIllustrationsData; its key
	/// count is the number of rows.
	/// </summary>
	private Dictionary<int, List<IllustrationsHeroData>> mDicIllHeroData = new Dictionary<int, List<IllustrationsHeroData>>();
	private Dictionary<int, List<IllustrationsEquipmentData>> mDicIllEquipmentData = new Dictionary<int, List<IllustrationsEquipmentData>>();
	private Dictionary<int, List<IllustrationsTreasureData>> mDicIllTreasureData = new Dictionary<int, List<IllustrationsTreasureData>>();
	/// <summary>
	/// Entries of the current row's star group; TryGetValue leaves these null when the star value
	/// is absent.
	/// </summary>
	private List<IllustrationsHeroData> mListIllHeroByStarsData = new List<IllustrationsHeroData>();
	private List<IllustrationsEquipmentData> mListIllEquipmentByStarsData = new List<IllustrationsEquipmentData>();
	private List<IllustrationsTreasureData> mListIllTreasureByStarsData = new List<IllustrationsTreasureData>();
	/// <summary>
	/// Sub-menu value as passed to GetXmlIllustrationsData, kept before the treasure remap.
	/// </summary>
	private int mCurrentSecoundLevelMenuType;
	/// <summary>
	/// Ids of activated entries; an icon whose id appears here gets a positive name and a coloured
	/// label.
	/// </summary>
	private List<int> mListIllustrationsId = new List<int>();
	/// <summary>
	/// Activated and total counts for the current row's star value, shown on LabelItemCollect.
	/// </summary>
	private int activeNum;
	private int totalNum;
	/// <summary>
	/// Quality of the icon last named by SetIconName, read by UpdateItemIconInfo for the label
	/// colour.
	/// </summary>
	private int mIconQuality;
	/// <summary>
	/// Row index to the local position of the last icon created in that row, so later refills
	/// continue the grid; cleared whenever the rows are rebuilt.
	/// </summary>
	private Dictionary<int, Vector3> mDicIconPos = new Dictionary<int, Vector3>();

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
		// Base handling runs first, then dispatch by button name.
		this.DealClickUIButton(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
		// The id list is replaced before the data request is sent again; the reply fills it. The
		// rows stay in their list, so the next category rebuild destroys them.
		this.mListIllustrationsId = new List<int>();
		this.mCurrentFirstLevelMenuType = 0;
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicIllustrations.GetInstance().SendGetInitIllustrationsData("ReturnSceneInitIllustrationsData");
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		base.SetScenePath("UI/Illustrations/PanelIllustrations.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		// The observer is registered before the request goes out, so the handler is in place when
		// the reply is posted; the name passed to the request matches the observer name and the
		// handler method below.
		this.RegisterMessage();
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		HRLogicIllustrations.GetInstance().SendGetInitIllustrationsData("ReturnSceneInitIllustrationsData");
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (this.mUI != null)
		{
			// Hides shared main-UI parts this scene does not use and wires the bottom left and
			// right buttons to ReturnBack and ReturnHome; ReturnHome restores these parts.
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
			HRLogicMainUI.GetInstance().SetBottomBtnState(false);
			HRLogicMainUI.GetInstance().SetSpriteBlackState(false);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
			HRLogicMainUI.GetInstance().SetScrollBarState(null);
			HRLogicMainUI.GetInstance().SetTopLineState(true);
			HRLogicMainUI.GetInstance().SetTopTitleState(null);
			HRLogicMainUI.GetInstance().SetBottomTextState(null);
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", new UIEventListener.VoidDelegate(this.ReturnBack));
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", new UIEventListener.VoidDelegate(this.ReturnHome));
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
			HRLogicMainUI.GetInstance().ShowPublicScene();
			// The lookup must come first, because InitIllustrationsWindowInfo uses the found
			// buttons and the row template.
			this.SearchForGameObject();
			this.InitIllustrationsWindowInfo();
			if (this.mView != null && this.mItem != null)
			{
				// Fills the top collect label for the default view, heroes sub-menu 1, which is
				// the view InitIllustrationsWindowInfo builds.
				this.SetLabelCollectState(1, 1);
			}
		}
		else
		{
			Debug.LogError("mUI is null");
		}
	}

	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneInitIllustrationsData");
	}

	private void ReturnSceneInitIllustrationsData(Notification ev)
	{
		if (base.DebugLogSwitch.Equals(true))
		{
			Debug.LogError("图鉴数据已经返回");
		}
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		// The id list is stored before the over flag is set, so the row icons built afterwards can
		// test activation against it.
		this.mListIllustrationsId = HRLogicIllustrations.GetInstance().GetListIllustrationsId();
		base.SetMsgOverFlag(true);
	}

	private void ReturnBack(GameObject obj)
	{
		// Opens settings as a box panel, sets its return state to 0 and then destroys this scene.
		GTSceneManager.GetInstance().ShowScene(typeof(HRSceneSetting), this, PANELTYPE.PanelBoxNoEffect);
		HRLogicSetting.GetInstance().SetReturnSettingState(0);
		GTSceneManager.GetInstance().DestoryScene(this);
	}

	private void ReturnHome(GameObject obj)
	{
		// Undoes the main-UI changes from OnInitSceneData, clears both bottom side buttons and
		// closes the public scene before showing home and destroying this scene.
		HRLogicMainUI.GetInstance().SetHomeChatSceneState(true);
		HRLogicMainUI.GetInstance().SetHomeMailSceneState(true);
		HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
		HRLogicMainUI.GetInstance().SetBottomBtnState(true);
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, null, null);
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, null, null);
		HRLogicMainUI.GetInstance().ClosePublicScene();
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, null, true);
		GTSceneManager.GetInstance().DestoryScene(this);
	}

	private void SearchForGameObject()
	{
		this.mLabelCollect = PublicFunction.GetComponentByLocalPath<UILabel>(this.mUI, "PanelBack/AnchorTop/Group/GroupCollect/LabelCollect");
		this.mSpriteCollect = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelBack/AnchorTop/Group/GroupCollect/SpriteCollect");
		UIPanel[] componentsInChildren = this.mUI.GetComponentsInChildren<UIPanel>(true);
		// The scroll view is taken from the PanelMove child; the labels above are found by fixed
		// paths.
		this.mView = PublicFunction.GetComponentByLocalPath<UIScrollView>(this.mUI, "PanelMove");
		UIPanel[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			UIPanel uIPanel = array[i];
			if (uIPanel.name.Equals("PanelMove"))
			{
				this.mPanelMove = uIPanel;
				// The template is the first child of PanelMove's first child, and is used only
				// when it is named Item; otherwise mItem stays null and no rows are built.
				Transform child = uIPanel.transform.GetChild(0).GetChild(0);
				if (child.name.Equals("Item"))
				{
					this.mItem = child.gameObject;
				}
			}
		}
		JALTENORImageButton[] componentsInChildren2 = this.mUI.GetComponentsInChildren<JALTENORImageButton>(true);
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			JALTENORImageButton jalteNorImageButton = componentsInChildren2[j];
			// The hero top button starts pressed. Sub-menu 1 also starts pressed and is recorded
			// as the last pressed second-level button, so the first switch releases it.
			if (jalteNorImageButton.name.Equals("BtnMilitaryGeneral"))
			{
				jalteNorImageButton.currentType = JALTENORImageButton.BTNTYPE.Downed;
			}
			else if (jalteNorImageButton.name.Equals("BtnSecondAryMenu1"))
			{
				this.mBtnSecondAryMenu1 = jalteNorImageButton;
				this.mBtnLastSecondLevelMenu = jalteNorImageButton;
				this.mGroupSecondLevelMenu = jalteNorImageButton.transform.parent.gameObject;
				jalteNorImageButton.currentType = JALTENORImageButton.BTNTYPE.Downed;
			}
			else if (jalteNorImageButton.name.Equals("BtnSecondAryMenu2"))
			{
				this.mBtnSecondAryMenu2 = jalteNorImageButton;
			}
			else if (jalteNorImageButton.name.Equals("BtnSecondAryMenu3"))
			{
				this.mBtnSecondAryMenu3 = jalteNorImageButton;
			}
			else if (jalteNorImageButton.name.Equals("BtnSecondAryMenu4"))
			{
				this.mBtnSecondAryMenu4 = jalteNorImageButton;
			}
		}
	}

	private void InitIllustrationsWindowInfo()
	{
		if (this.mPanelMove != null && this.mView != null)
		{
		}
		this.mCurrentFirstLevelMenuType = 1;
		this.AssignLabelMenuValue(this.mCurrentFirstLevelMenuType);
		this.SetSecondLevelMenuBtnActive(true, this.mCurrentFirstLevelMenuType);
		// Refreshes the activated ids and sets mIocnOffset; this must run before any row is laid
		// out, because icon placement and row heights read that offset.
		this.GetLogicListIllustrationsId();
		// Placeholder count; GetXmlIllustrationsData replaces it below before any row is built.
		this.mAddItemsAmount = 4;
		// Without a template there is nothing to clone, so the top buttons and rows are not built.
		if (this.mItem == null)
		{
			return;
		}
		List<LabButtonData> list = new List<LabButtonData>();
		int num = 0;
		int num2 = 0;
		// Each top button reads the localized category name followed by activated/total, for
		// example 12 of 40 gives "...12/40"; its callback switches to that category.
		num = HRXmlIllustrations.GetInstance().GetActivatIllHeroAmount(this.mListIllustrationsId);
		num2 = HRXmlIllustrations.GetInstance().GetDicIllHeroDataCount();
		LabButtonData item = new LabButtonData();
		item.BtnName = PLocalization.Localize("UIPublicTextPropTypeName3") + num + "/" + num2;
		item.BtnType = JALTENORImageButton.BTNTYPE.Downed;
		item.ClickCallback = new UIEventListener.VoidDelegate(this.ClickBtnMilitaryGeneral);
		list.Add(item);
		num = HRXmlIllustrations.GetInstance().GetActivatIllEqAmount(this.mListIllustrationsId);
		num2 = HRXmlIllustrations.GetInstance().GetDicIllEquipmentDataCount();
		LabButtonData item2 = new LabButtonData();
		item2.BtnName = PLocalization.Localize("UIPublicTextPropTypeName7") + num + "/" + num2;
		item2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
		item2.ClickCallback = new UIEventListener.VoidDelegate(this.ClickBtnEquipment);
		list.Add(item2);
		num = HRXmlIllustrations.GetInstance().GetActivatIllTreasureAmount(this.mListIllustrationsId);
		num2 = HRXmlIllustrations.GetInstance().GetDicIllTreasureDataCount();
		LabButtonData item3 = new LabButtonData();
		item3.BtnName = PLocalization.Localize("UIPublicTextPropTypeName8") + num + "/" + num2;
		item3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
		item3.ClickCallback = new UIEventListener.VoidDelegate(this.ClickBtnTreasure);
		list.Add(item3);
		HRLogicMainUI.GetInstance().SetTopButtonState(list);
		this.SetMenuBtnClickState(this.mBtnSecondAryMenu1.gameObject, this.mBtnLastSecondLevelMenu, 2);
		this.SetSecondLevelMenuBtnActive(true, 1);
		this.mCurrentFirstLevelMenuType = 1;
		this.AssignLabelMenuValue(this.mCurrentFirstLevelMenuType);
		// One row per star group of hero sub-menu 1.
		this.mAddItemsAmount = this.GetXmlIllustrationsData(this.mCurrentFirstLevelMenuType, 1);
		// Old clones are destroyed and the list is emptied, so only the new clones are tracked.
		for (int i = 0; i < this.mListIllAllItems.Count; i++)
		{
			UnityEngine.Object.Destroy(this.mListIllAllItems[i]);
		}
		this.mListIllAllItems.Clear();
		for (int j = 0; j < this.mAddItemsAmount; j++)
		{
			// Clones are named by index and parented beside the template with a zeroed local
			// transform; SetItemFgAndBgHeight later moves every row except row 0.
			GameObject gameObject = UnityEngine.Object.Instantiate(this.mItem) as GameObject;
			gameObject.name = j.ToString();
			gameObject.transform.parent = this.mItem.transform.parent;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localEulerAngles = Vector3.zero;
			this.mListIllAllItems.Add(gameObject);
		}
		this.UpdateIllAllItemsActive();
	}

	/// <summary>
	/// Shows the first mAddItemsAmount rows and fills them in index order, hiding the rest; the
	/// order matters because each row is placed under the previous one. It only shows or hides
	/// existing clones and creates none.
	/// </summary>
	private void UpdateIllAllItemsActive()
	{
		if (this.mItem != null)
		{
			this.mIllItemsCount = this.mListIllAllItems.Count;
		}
		for (int i = 0; i < this.mIllItemsCount; i++)
		{
			GameObject gameObject = this.mListIllAllItems[i];
			if (i < this.mAddItemsAmount)
			{
				if (gameObject.activeSelf.Equals(false))
				{
					gameObject.SetActive(true);
				}
				// UpdateItemInfo can still hide this row if its star group has no icons.
				this.UpdateItemInfo(gameObject, i);
			}
			else if (gameObject.activeSelf.Equals(true))
			{
				gameObject.SetActive(false);
			}
		}
		if (this.mView != null)
		{
			// The scroll view is reset after the rows have been resized and moved.
			this.mView.ResetPosition();
		}
	}

	/// <summary>
	/// Sub-menu buttons refill the existing rows without destroying them and keep mDicIconPos, so
	/// icons added to a row continue from that row's stored last position.
	/// </summary>
	private void DealClickUIButton(GameObject btn)
	{
		if (base.DebugLogSwitch.Equals(true))
		{
			Debug.Log(btn.name);
		}
		if (btn.name.Equals("BtnReturn"))
		{
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSetting), PANELTYPE.PanelScene, false, this, true);
		}
		else if (btn.name.Equals("BtnSecondAryMenu1"))
		{
			this.SetMenuBtnClickState(btn, this.mBtnLastSecondLevelMenu, 2);
			this.mAddItemsAmount = this.GetXmlIllustrationsData(this.mCurrentFirstLevelMenuType, 1);
			// For treasures, sub-menu buttons 1 and 2 count by types 5 and 6, the same values
			// GetXmlIllustrationsData maps them to.
			if (this.mCurrentFirstLevelMenuType == 3)
			{
				this.SetLabelCollectState(this.mCurrentFirstLevelMenuType, 5);
			}
			else
			{
				this.SetLabelCollectState(this.mCurrentFirstLevelMenuType, 1);
			}
			this.UpdateIllAllItemsActive();
		}
		else if (btn.name.Equals("BtnSecondAryMenu2"))
		{
			this.SetMenuBtnClickState(btn, this.mBtnLastSecondLevelMenu, 2);
			this.mAddItemsAmount = this.GetXmlIllustrationsData(this.mCurrentFirstLevelMenuType, 2);
			if (this.mCurrentFirstLevelMenuType == 3)
			{
				this.SetLabelCollectState(this.mCurrentFirstLevelMenuType, 6);
			}
			else
			{
				this.SetLabelCollectState(this.mCurrentFirstLevelMenuType, 2);
			}
			this.UpdateIllAllItemsActive();
		}
		else if (btn.name.Equals("BtnSecondAryMenu3"))
		{
			this.SetMenuBtnClickState(btn, this.mBtnLastSecondLevelMenu, 2);
			this.mAddItemsAmount = this.GetXmlIllustrationsData(this.mCurrentFirstLevelMenuType, 3);
			this.SetLabelCollectState(this.mCurrentFirstLevelMenuType, 3);
			this.UpdateIllAllItemsActive();
		}
		else if (btn.name.Equals("BtnSecondAryMenu4"))
		{
			this.SetMenuBtnClickState(btn, this.mBtnLastSecondLevelMenu, 2);
			this.mAddItemsAmount = this.GetXmlIllustrationsData(this.mCurrentFirstLevelMenuType, 4);
			this.SetLabelCollectState(this.mCurrentFirstLevelMenuType, 4);
			this.UpdateIllAllItemsActive();
		}
	}

	/// <summary>
	/// Releases the previous button and presses thisBtn's JALTENORImageButton; only level 2 records
	/// it in mBtnLastSecondLevelMenu, because assigning lastBtn changes only the local copy. If
	/// thisBtn is null or has no such component, the previous button is released and none is
	/// pressed.
	/// </summary>
	private void SetMenuBtnClickState(GameObject thisBtn, JALTENORImageButton lastBtn, int menuLevel)
	{
		if (lastBtn != null)
		{
			lastBtn.currentType = JALTENORImageButton.BTNTYPE.Normal;
		}
		lastBtn = null;
		if (thisBtn != null)
		{
			lastBtn = thisBtn.GetComponent<JALTENORImageButton>();
			if (lastBtn == null)
			{
				return;
			}
			lastBtn.currentType = JALTENORImageButton.BTNTYPE.Downed;
			if (menuLevel != 1)
			{
				if (menuLevel == 2)
				{
					this.mBtnLastSecondLevelMenu = lastBtn;
				}
			}
		}
	}

	/// <summary>
	/// Toggles only sub-menu buttons 3 and 4, while buttons 1 and 2 stay shown; the treasure
	/// category passes false because it uses two sub-menus. The activeSelf check skips redundant
	/// SetActive calls.
	/// </summary>
	private void SetSecondLevelMenuBtnActive(bool actvieFlag, int mCurrentFirstLevelMenuType)
	{
		if (this.mBtnSecondAryMenu3 != null && this.mBtnSecondAryMenu3.gameObject.activeSelf != actvieFlag)
		{
			this.mBtnSecondAryMenu3.gameObject.SetActive(actvieFlag);
		}
		if (this.mBtnSecondAryMenu4 != null && this.mBtnSecondAryMenu4.gameObject.activeSelf != actvieFlag)
		{
			this.mBtnSecondAryMenu4.gameObject.SetActive(actvieFlag);
		}
	}

	/// <summary>
	/// Retitles the sub-menu buttons for the category and does nothing unless all four buttons and
	/// their labels exist; category 3 retitles only the first two.
	/// </summary>
	private void AssignLabelMenuValue(int menuType)
	{
		if (this.mBtnSecondAryMenu1 == null || this.mBtnSecondAryMenu2 == null || this.mBtnSecondAryMenu3 == null || this.mBtnSecondAryMenu4 == null)
		{
			return;
		}
		if (this.mBtnSecondAryMenu1.label == null || this.mBtnSecondAryMenu2.label == null || this.mBtnSecondAryMenu3.label == null || this.mBtnSecondAryMenu4.label == null)
		{
			return;
		}
		if (menuType == 1)
		{
			this.mBtnSecondAryMenu1.label.text = PLocalization.Localize("UIIllustrationsLabelMenuName1");
			this.mBtnSecondAryMenu2.label.text = PLocalization.Localize("UIIllustrationsLabelMenuName2");
			this.mBtnSecondAryMenu3.label.text = PLocalization.Localize("UIIllustrationsLabelMenuName3");
			this.mBtnSecondAryMenu4.label.text = PLocalization.Localize("UIIllustrationsLabelMenuName4");
		}
		else if (menuType == 2)
		{
			this.mBtnSecondAryMenu1.label.text = PLocalization.Localize("UIIllustrationsLabelMenuName5");
			this.mBtnSecondAryMenu2.label.text = PLocalization.Localize("UIIllustrationsLabelMenuName6");
			this.mBtnSecondAryMenu3.label.text = PLocalization.Localize("UIIllustrationsLabelMenuName7");
			this.mBtnSecondAryMenu4.label.text = PLocalization.Localize("UIIllustrationsLabelMenuName8");
		}
		else if (menuType == 3)
		{
			this.mBtnSecondAryMenu1.label.text = PLocalization.Localize("UIIllustrationsLabelMenuName9");
			this.mBtnSecondAryMenu2.label.text = PLocalization.Localize("UIIllustrationsLabelMenuName10");
		}
	}

	/// <summary>
	/// Switches to heroes: updates the collect label, presses sub-menu 1, shows all four sub-menus
	/// and clears the stored icon positions, since the rows are destroyed and cloned again from the
	/// template.
	/// </summary>
	private void ClickBtnMilitaryGeneral(GameObject obj)
	{
		this.SetLabelCollectState(1, 1);
		this.SetMenuBtnClickState(this.mBtnSecondAryMenu1.gameObject, this.mBtnLastSecondLevelMenu, 2);
		this.SetSecondLevelMenuBtnActive(true, 1);
		this.mCurrentFirstLevelMenuType = 1;
		this.AssignLabelMenuValue(this.mCurrentFirstLevelMenuType);
		this.mDicIconPos.Clear();
		this.mAddItemsAmount = this.GetXmlIllustrationsData(this.mCurrentFirstLevelMenuType, 1);
		for (int i = 0; i < this.mListIllAllItems.Count; i++)
		{
			UnityEngine.Object.Destroy(this.mListIllAllItems[i]);
		}
		this.mListIllAllItems.Clear();
		for (int j = 0; j < this.mAddItemsAmount; j++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.mItem) as GameObject;
			gameObject.name = j.ToString();
			gameObject.transform.parent = this.mItem.transform.parent;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localEulerAngles = Vector3.zero;
			this.mListIllAllItems.Add(gameObject);
		}
		this.UpdateIllAllItemsActive();
	}

	/// <summary>
	/// Same rebuild as for heroes but with equipment data, sub-menu 1 and all four sub-menus shown.
	/// </summary>
	private void ClickBtnEquipment(GameObject obj)
	{
		this.SetLabelCollectState(2, 1);
		this.SetMenuBtnClickState(this.mBtnSecondAryMenu1.gameObject, this.mBtnLastSecondLevelMenu, 2);
		this.SetSecondLevelMenuBtnActive(true, 2);
		this.mCurrentFirstLevelMenuType = 2;
		this.AssignLabelMenuValue(this.mCurrentFirstLevelMenuType);
		this.mDicIconPos.Clear();
		this.mAddItemsAmount = this.GetXmlIllustrationsData(this.mCurrentFirstLevelMenuType, 1);
		for (int i = 0; i < this.mListIllAllItems.Count; i++)
		{
			UnityEngine.Object.Destroy(this.mListIllAllItems[i]);
		}
		this.mListIllAllItems.Clear();
		for (int j = 0; j < this.mAddItemsAmount; j++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.mItem) as GameObject;
			gameObject.name = j.ToString();
			gameObject.transform.parent = this.mItem.transform.parent;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localEulerAngles = Vector3.zero;
			this.mListIllAllItems.Add(gameObject);
		}
		this.UpdateIllAllItemsActive();
	}

	/// <summary>
	/// Same rebuild for treasures, with sub-menus 3 and 4 hidden; type 5 is passed directly, which
	/// GetXmlIllustrationsData leaves as it is.
	/// </summary>
	private void ClickBtnTreasure(GameObject obj)
	{
		this.SetLabelCollectState(3, 5);
		this.SetMenuBtnClickState(this.mBtnSecondAryMenu1.gameObject, this.mBtnLastSecondLevelMenu, 2);
		this.SetSecondLevelMenuBtnActive(false, 3);
		this.mCurrentFirstLevelMenuType = 3;
		this.AssignLabelMenuValue(this.mCurrentFirstLevelMenuType);
		this.mDicIconPos.Clear();
		this.mAddItemsAmount = this.GetXmlIllustrationsData(this.mCurrentFirstLevelMenuType, 5);
		for (int i = 0; i < this.mListIllAllItems.Count; i++)
		{
			UnityEngine.Object.Destroy(this.mListIllAllItems[i]);
		}
		this.mListIllAllItems.Clear();
		for (int j = 0; j < this.mAddItemsAmount; j++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(this.mItem) as GameObject;
			gameObject.name = j.ToString();
			gameObject.transform.parent = this.mItem.transform.parent;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
			gameObject.transform.localEulerAngles = Vector3.zero;
			this.mListIllAllItems.Add(gameObject);
		}
		this.UpdateIllAllItemsActive();
	}

	/// <summary>
	/// Sets the top label to activated/total for category first and sub-menu second, and the bar
	/// fill to their ratio plus 0.001; for example 3 of 10 gives "3/10" and a fill of 0.301. Any
	/// other first value reuses the previous counts.
	/// </summary>
	private void SetLabelCollectState(int first, int second)
	{
		switch (first)
		{
		case 1:
			this.totalcount = HRXmlIllustrations.GetInstance().GetDicIllHeroByCampAmount(second);
			this.activecount = HRXmlIllustrations.GetInstance().GetActivatIllHeroByCampAmount(second);
			break;
		case 2:
			this.totalcount = HRXmlIllustrations.GetInstance().GetDicIllEquipmentByPlaceAmount(second);
			this.activecount = HRXmlIllustrations.GetInstance().GetActivateIllEqByPlaceAmount(second);
			break;
		case 3:
			this.totalcount = HRXmlIllustrations.GetInstance().GetDicIllTreasureByPlaceAmount(second);
			this.activecount = HRXmlIllustrations.GetInstance().GetActivateIllTreasureByTypeAmount(second);
			break;
		}
		this.mLabelCollect.text = this.activecount + "/" + this.totalcount;
		this.mSpriteCollect.fillAmount = (float)this.activecount / (float)this.totalcount + 0.001f;
	}

	/// <summary>
	/// Extra heights added in SetItemFgAndBgHeight: this one to the foreground height, the next one
	/// on top of that for the background.
	/// </summary>
	public int GetItemFgVHeight
	{
		get;
		set;
	}

	public int GetItemBgVHeight
	{
		get;
		set;
	}

	public int GetXmlIllustrationsData(int firstLevelMenuType)
	{
		// Uses 0 as the sub-menu value.
		return this.GetXmlIllustrationsData(firstLevelMenuType, 0);
	}

	/// <summary>
	/// Loads the star-grouped data for the category and sub-menu and returns the number of star
	/// groups, which is the row count; for example hero entries at 3, 4 and 5 stars give 3 rows.
	/// The current menu fields are set even for an unknown category, which returns 0.
	/// </summary>
	public int GetXmlIllustrationsData(int firstLevelMenuType, int secondLevelMenuType)
	{
		this.mCurrentFirstLevelMenuType = firstLevelMenuType;
		this.mCurrentSecoundLevelMenuType = secondLevelMenuType;
		if (firstLevelMenuType.Equals(1))
		{
			this.mDicIllHeroData = HRXmlIllustrations.GetInstance().GetDicIllHeroByStarsDataByCamp(secondLevelMenuType);
			return this.mDicIllHeroData.Count;
		}
		if (firstLevelMenuType.Equals(2))
		{
			this.mDicIllEquipmentData = HRXmlIllustrations.GetInstance().GetDicIllEquipmentByStarsDataByPlace(secondLevelMenuType);
			return this.mDicIllEquipmentData.Count;
		}
		if (firstLevelMenuType.Equals(3))
		{
			// Treasure sub-menus 1 and 2 map to types 5 and 6; any other value passes unchanged.
			if (secondLevelMenuType == 1)
			{
				secondLevelMenuType = 5;
			}
			else if (secondLevelMenuType == 2)
			{
				secondLevelMenuType = 6;
			}
			this.mDicIllTreasureData = HRXmlIllustrations.GetInstance().GetDicIllTreasureByStarsDataByType(secondLevelMenuType);
			return this.mDicIllTreasureData.Count;
		}
		return 0;
	}

	public void GetLogicListIllustrationsId()
	{
		// Icon grid step, also read by SetItemFgAndBgHeight as the line height.
		this.mIocnOffset = new Vector2(130f, -135f);
		this.mListIllustrationsId.Clear();
		this.mListIllustrationsId = HRLogicIllustrations.GetInstance().GetListIllustrationsId();
	}

	/// <summary>
	/// Stores the row's parts into the shared fields by name, searching inactive children too;
	/// GroupIcons and Icon are looked for only among direct children. A part that is not found
	/// keeps whatever the previous row set.
	/// </summary>
	private void SearchForItemGameObject(GameObject item)
	{
		if (item == null)
		{
			Debug.LogError("item is null");
			return;
		}
		UISprite[] componentsInChildren = item.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			UISprite uISprite = componentsInChildren[i];
			if (uISprite.name.Equals("SpriteStar1"))
			{
				this.mSpriteStar1 = uISprite;
			}
			else if (uISprite.name.Equals("SpriteStar2"))
			{
				this.mSpriteStar2 = uISprite;
			}
			else if (uISprite.name.Equals("SpriteStar3"))
			{
				this.mSpriteStar3 = uISprite;
			}
			else if (uISprite.name.Equals("SpriteStar4"))
			{
				this.mSpriteStar4 = uISprite;
			}
			else if (uISprite.name.Equals("SpriteStar5"))
			{
				this.mSpriteStar5 = uISprite;
			}
			else if (uISprite.name.Equals("SpriteItemBg"))
			{
				this.mSpriteItemBg = uISprite;
			}
			else if (uISprite.name.Equals("SpriteItemFg"))
			{
				this.mSpriteItemFg = uISprite;
			}
		}
		UILabel[] componentsInChildren2 = item.GetComponentsInChildren<UILabel>(true);
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			UILabel uILabel = componentsInChildren2[j];
			if (uILabel.name.Equals("LabelActivationScale"))
			{
				this.mLabelActivationScale = uILabel;
			}
			else if (uILabel.name.Equals("LabelItemCollect"))
			{
				this.mLabelItemCollect = uILabel;
			}
		}
		for (int k = 0; k < item.transform.childCount; k++)
		{
			GameObject gameObject = item.transform.GetChild(k).gameObject;
			if (gameObject.name.Equals("GroupIcons"))
			{
				this.mGroupIcons = gameObject;
			}
			else if (gameObject.name.Equals("Icon"))
			{
				this.mIconModel = gameObject;
				// The template icon is hidden so that only its clones show.
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Maps a row number to its star value, loads that star group's entries and counts them; for
	/// example star keys {3, 4, 5} with number 0 give 5 stars. Stars and count are reset first, so
	/// a missing group yields zero icons and the row is hidden.
	/// </summary>
	private void GetItemAllIconsData(int number)
	{
		this.mItemStars = 0;
		this.mItemAllIconsCount = 0;
		if (this.mCurrentFirstLevelMenuType == 1)
		{
			if (number == 0)
			{
				HRXmlIllustrations.GetInstance().GetDicIllHeroByCampAmount(this.mCurrentSecoundLevelMenuType);
				HRXmlIllustrations.GetInstance().GetActivatIllHeroByCampAmount(this.mCurrentSecoundLevelMenuType);
			}
			int stars = this.GetStarsByIndex(this.mDicIllHeroData, number);
			this.GetListIllHeroByStarsData(stars);
			this.activeNum = HRXmlIllustrations.GetInstance().GetActivatIllHeroByStarsAmount(stars);
			this.totalNum = HRXmlIllustrations.GetInstance().GetDicIllHeroByStarAmount(stars);
			if (this.mListIllHeroByStarsData != null)
			{
				this.mItemAllIconsCount = this.mListIllHeroByStarsData.Count;
			}
		}
		else if (this.mCurrentFirstLevelMenuType == 2)
		{
			int stars = this.GetStarsByIndex(this.mDicIllEquipmentData, number);
			this.GetListIllEquipmentByStarsData(stars);
			this.activeNum = HRXmlIllustrations.GetInstance().GetActivateIllEqByStarsAmount(stars);
			this.totalNum = HRXmlIllustrations.GetInstance().GetDicIllEquipmentByStarAmount(stars);
			if (this.mListIllEquipmentByStarsData != null)
			{
				this.mItemAllIconsCount = this.mListIllEquipmentByStarsData.Count;
			}
		}
		else if (this.mCurrentFirstLevelMenuType == 3)
		{
			int stars = this.GetStarsByIndex(this.mDicIllTreasureData, number);
			this.GetListIllTreasureByStarsData(stars);
			this.activeNum = HRXmlIllustrations.GetInstance().GetActivateIllTreasureByStarsAmount(stars);
			this.totalNum = HRXmlIllustrations.GetInstance().GetDicIllTreasureByStarAmount(stars);
			if (this.mListIllTreasureByStarsData != null)
			{
				this.mItemAllIconsCount = this.mListIllTreasureByStarsData.Count;
			}
		}
	}

	/// <summary>
	/// Returns the number-th key in descending order: keys {2, 5, 3} sort to [2, 3, 5], reverse to
	/// [5, 3, 2], and number 1 gives 3. An out-of-range number gives 0.
	/// </summary>
	private int GetStarsByIndex<T>(Dictionary<int, T> dic, int number)
	{
		List<int> keys = new List<int>(dic.Keys);
		keys.Sort();
		keys.Reverse();
		if (number < 0 || number >= keys.Count)
		{
			return 0;
		}
		return keys[number];
	}

	private void GetListIllHeroByStarsData(int stars)
	{
		// The new list is overwritten by TryGetValue's out value, which is the found list or null
		// when the star value is absent; mItemStars is set only on a hit.
		this.mListIllHeroByStarsData = new List<IllustrationsHeroData>();
		if (this.mDicIllHeroData.TryGetValue(stars, out this.mListIllHeroByStarsData).Equals(true))
		{
			this.mItemStars = stars;
		}
	}

	private void GetListIllEquipmentByStarsData(int stars)
	{
		this.mListIllEquipmentByStarsData = new List<IllustrationsEquipmentData>();
		if (this.mDicIllEquipmentData.TryGetValue(stars, out this.mListIllEquipmentByStarsData).Equals(true))
		{
			this.mItemStars = stars;
		}
	}

	private void GetListIllTreasureByStarsData(int stars)
	{
		this.mListIllTreasureByStarsData = new List<IllustrationsTreasureData>();
		if (this.mDicIllTreasureData.TryGetValue(stars, out this.mListIllTreasureByStarsData).Equals(true))
		{
			this.mItemStars = stars;
		}
	}

	public void UpdateItemInfo(GameObject item, int index)
	{
		if (item == null)
		{
			Debug.LogError("Item is null");
			return;
		}
		// Item index selects the star group, counted down from the highest star value present.
		this.GetItemAllIconsData(index);
		if (this.mItemAllIconsCount < 1)
		{
			item.SetActive(false);
			return;
		}
		item.SetActive(true);
		this.mItemNumber = index;
		this.SearchForItemGameObject(item);
		// Builds the icons inside the mGroupIcons and mIconModel just found for this row.
		this.InstantiateIcon(this.mIconModel, index, this.mIocnOffset, this.mItemAllIconsCount);
		BoxCollider[] componentsInChildren = item.GetComponentsInChildren<BoxCollider>(true);
		BoxCollider[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			BoxCollider boxCollider = array[i];
			UIEventListener uIEventListener = UIEventListener.Get(boxCollider.gameObject);
			// Assigning onClick replaces any earlier handler, so refilling a reused row adds no
			// duplicates; every collider routes to DealClickItemsButton, which acts only on
			// BtnIcon.
			uIEventListener.onClick = new UIEventListener.VoidDelegate(this.DealClickItemsButton);
		}
		this.SetItemFgAndBgHeight(item, this.mItemAllIconsCount);
		if (this.mLabelActivationScale != null)
		{
			// NGUI markup colours the activated count green, followed by "/" and the row's icon
			// count, for example "[00FF00]2[-]/7"; the activated count is queried by star value
			// only.
			switch (this.mCurrentFirstLevelMenuType)
			{
			case 1:
				this.mLabelActivationScale.text = HRLogicSetting.GetStringFromStringBuilder(new string[]
				{
					"[00FF00]",
					HRXmlIllustrations.GetInstance().GetActivatIllHeroByStarsAmount(this.mItemStars).ToString(),
					"[-]",
					"/",
					this.mItemAllIconsCount.ToString()
				}, 8);
				break;
			case 2:
				this.mLabelActivationScale.text = HRLogicSetting.GetStringFromStringBuilder(new string[]
				{
					"[00FF00]",
					HRXmlIllustrations.GetInstance().GetActivateIllEqByStarsAmount(this.mItemStars).ToString(),
					"[-]",
					"/",
					this.mItemAllIconsCount.ToString()
				}, 8);
				break;
			case 3:
				this.mLabelActivationScale.text = HRLogicSetting.GetStringFromStringBuilder(new string[]
				{
					"[00FF00]",
					HRXmlIllustrations.GetInstance().GetActivateIllTreasureByStarsAmount(this.mItemStars).ToString(),
					"[-]",
					"/",
					this.mItemAllIconsCount.ToString()
				}, 8);
				break;
			}
		}
		// Shows the activated and total counts for this star value, read in GetItemAllIconsData.
		this.mLabelItemCollect.text = this.activeNum + "/" + this.totalNum;
		this.SetSpriteStarsActive(this.mItemStars);
	}

	/// <summary>
	/// Reuses the icon children of GroupIcons and clones more from the template as needed. When
	/// fewer are needed, the first ones are refilled and the rest hidden. When more are needed, all
	/// existing ones are refilled and the extra ones continue the grid from the template position,
	/// or from this row's stored last position.
	/// </summary>
	private void InstantiateIcon(GameObject iconModel, int index, Vector2 offset, int addIconsTotalAmount)
	{
		if (iconModel == null)
		{
			Debug.LogError("iconModel is null ");
			return;
		}
		int childCount = this.mGroupIcons.transform.childCount;
		if (addIconsTotalAmount < childCount)
		{
			for (int i = 0; i < childCount; i++)
			{
				GameObject gameObject = this.mGroupIcons.transform.GetChild(i).gameObject;
				if (i < addIconsTotalAmount)
				{
					this.SetIconName(gameObject, true, i);
				}
				else if (gameObject.activeSelf.Equals(true))
				{
					gameObject.SetActive(false);
				}
			}
		}
		else if (addIconsTotalAmount >= childCount)
		{
			for (int j = 0; j < childCount; j++)
			{
				GameObject obj = this.mGroupIcons.transform.GetChild(j).gameObject;
				this.SetIconName(obj, true, j);
			}
			if (addIconsTotalAmount == childCount)
			{
				return;
			}
			Vector3 localPosition = iconModel.transform.localPosition;
			float num = localPosition.x;
			float num2 = localPosition.y;
			if (this.mDicIconPos.ContainsKey(index).Equals(true))
			{
				num = this.mDicIconPos[index].x;
				num2 = this.mDicIconPos[index].y;
			}
			for (int k = childCount; k < addIconsTotalAmount; k++)
			{
				GameObject gameObject2 = UnityEngine.Object.Instantiate(iconModel) as GameObject;
				gameObject2.transform.parent = this.mGroupIcons.transform;
				gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
				gameObject2.transform.localEulerAngles = Vector3.zero;
				this.SetIconName(gameObject2, true, k);
				// Every fifth icon starts a new line, with x back to the template x and y moved by
				// -135. For example, 7 icons from no children: k=0 at the template, k=1..4 at
				// +130..+520 in x, k=5 at (x0, y0-135), k=6 at (x0+130, y0-135).
				if (k != 0 && k % 5 == 0)
				{
					num = localPosition.x;
					num2 += offset.y;
				}
				else if (k != 0)
				{
					num += offset.x;
				}
				gameObject2.transform.localPosition = new Vector3(num, num2, localPosition.z);
				// Only the last created icon's position is kept, so the next refill of this row
				// continues after it.
				if (k + 1 == addIconsTotalAmount)
				{
					if (this.mDicIconPos.ContainsKey(index).Equals(true))
					{
						this.mDicIconPos.Remove(index);
					}
					this.mDicIconPos.Add(index, gameObject2.transform.localPosition);
				}
			}
		}
	}

	/// <summary>
	/// Activates obj and names it with the negated id of entry index in the current star list,
	/// recording that entry's quality; UpdateItemIconInfo later flips the name positive if the id
	/// is activated. If index is beyond the list, the name is left unchanged and the quality is 0.
	/// </summary>
	private void SetIconName(GameObject obj, bool objActive, int index)
	{
		if (obj == null)
		{
			Debug.LogError("obj is null");
			return;
		}
		if (obj.activeSelf != objActive)
		{
			obj.SetActive(objActive);
		}
		this.mIconQuality = 0;
		if (this.mCurrentFirstLevelMenuType == 1 && this.mListIllHeroByStarsData.Count > index)
		{
			obj.name = (-this.mListIllHeroByStarsData[index].HeroId).ToString();
			this.mIconQuality = this.mListIllHeroByStarsData[index].Quality;
		}
		else if (this.mCurrentFirstLevelMenuType == 2 && this.mListIllEquipmentByStarsData.Count > index)
		{
			obj.name = (-this.mListIllEquipmentByStarsData[index].EquipId).ToString();
			this.mIconQuality = this.mListIllEquipmentByStarsData[index].Quality;
		}
		else if (this.mCurrentFirstLevelMenuType == 3 && this.mListIllTreasureByStarsData.Count > index)
		{
			obj.name = (-this.mListIllTreasureByStarsData[index].TreasureId).ToString();
			this.mIconQuality = this.mListIllTreasureByStarsData[index].Quality;
		}
		this.UpdateItemIconInfo(obj);
	}

	/// <summary>
	/// For 1 to 4 stars only the sprites above the count are disabled and the lower ones are left
	/// as they are; 5 enables all five; any other value, 0 included, changes nothing. It returns
	/// early if any star sprite is missing.
	/// </summary>
	private void SetSpriteStarsActive(int itemStars)
	{
		if (this.mSpriteStar5 == null || this.mSpriteStar4 == null || this.mSpriteStar3 == null || this.mSpriteStar2 == null || this.mSpriteStar1 == null)
		{
			return;
		}
		switch (itemStars)
		{
		case 1:
			this.mSpriteStar5.enabled = false;
			this.mSpriteStar4.enabled = false;
			this.mSpriteStar3.enabled = false;
			this.mSpriteStar2.enabled = false;
			break;
		case 2:
			this.mSpriteStar5.enabled = false;
			this.mSpriteStar4.enabled = false;
			this.mSpriteStar3.enabled = false;
			break;
		case 3:
			this.mSpriteStar5.enabled = false;
			this.mSpriteStar4.enabled = false;
			break;
		case 4:
			this.mSpriteStar5.enabled = false;
			break;
		case 5:
			this.mSpriteStar5.enabled = true;
			this.mSpriteStar4.enabled = true;
			this.mSpriteStar3.enabled = true;
			this.mSpriteStar2.enabled = true;
			this.mSpriteStar1.enabled = true;
			break;
		}
	}

	/// <summary>
	/// Reads the id from the BtnIcon's parent name, which is the negative id from SetIconName, and
	/// looks it up by absolute value. If that id is in the activated list, the value becomes
	/// positive; the target is renamed and the activation flag goes to SetPublicIconImage.
	/// </summary>
	private void UpdateItemIconInfo(GameObject target)
	{
		if (target == null)
		{
			Debug.LogError("target is null");
			return;
		}
		UISprite uISprite = null;
		UISprite uISprite2 = null;
		UILabel uILabel = null;
		UISprite[] componentsInChildren = target.transform.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			UISprite uISprite3 = componentsInChildren[i];
			if (uISprite3.name.Equals("BtnIcon"))
			{
				uISprite = uISprite3;
			}
			else if (uISprite3.name.Equals("TextureQuality"))
			{
				uISprite2 = uISprite3;
			}
		}
		UILabel[] componentsInChildren2 = target.transform.GetComponentsInChildren<UILabel>(true);
		for (int j = 0; j < componentsInChildren2.Length; j++)
		{
			UILabel uILabel2 = componentsInChildren2[j];
			if (uILabel2.name.Equals("LabelIconName"))
			{
				uILabel = uILabel2;
			}
		}
		int num = 0;
		// A name that fails to parse leaves num at 0, so no entry is matched and the label turns
		// grey.
		int.TryParse(uISprite.transform.parent.name, out num);
		if (uILabel != null)
		{
			switch (this.mCurrentFirstLevelMenuType)
			{
			case 1:
			{
				IllustrationsHeroData illustrationsHeroData = HRXmlIllustrations.GetInstance().GetIllustrationsHeroData(Mathf.Abs(num));
				if (illustrationsHeroData != null)
				{
					uILabel.text = illustrationsHeroData.Name;
					if (uISprite != null && uISprite2 != null)
					{
						bool hasActivate = false;
						foreach (int current in this.mListIllustrationsId)
						{
							if (current == Mathf.Abs(num))
							{
								num = current;
								hasActivate = true;
							}
						}
						// A name of -1005 becomes 1005 when 1005 is activated and stays -1005
						// otherwise; DealClickItemsButton opens tips only for positive names.
						target.name = num.ToString();
						HRSceneManager.GetInstance().SetPublicIconImage(illustrationsHeroData.HeroId, uISprite, illustrationsHeroData.IconId, uISprite2, illustrationsHeroData.Quality, hasActivate);
						// The quality frame is sized 100 by 100 and drawn above the icon, at depth
						// 19 over 18.
						uISprite2.SetDimensions(100, 100);
						uISprite.depth = 18;
						uISprite2.depth = 19;
					}
				}
				break;
			}
			case 2:
			{
				IllustrationsEquipmentData illustrationsEqData = HRXmlIllustrations.GetInstance().GetIllustrationsEqData(Mathf.Abs(num));
				if (illustrationsEqData != null)
				{
					uILabel.text = illustrationsEqData.Name;
					if (uISprite != null && uISprite2 != null)
					{
						bool hasActivate2 = false;
						foreach (int current2 in this.mListIllustrationsId)
						{
							if (current2 == Mathf.Abs(num))
							{
								num = current2;
								hasActivate2 = true;
							}
						}
						target.name = num.ToString();
						HRSceneManager.GetInstance().SetPublicIconImage(illustrationsEqData.EquipId, uISprite, illustrationsEqData.IconId, uISprite2, illustrationsEqData.Quality, hasActivate2);
						uISprite2.SetDimensions(100, 100);
						uISprite.depth = 18;
						uISprite2.depth = 19;
					}
				}
				break;
			}
			case 3:
			{
				IllustrationsTreasureData illustrationsTreasureData = HRXmlIllustrations.GetInstance().GetIllustrationsTreasureData(Mathf.Abs(num));
				if (illustrationsTreasureData != null)
				{
					uILabel.text = illustrationsTreasureData.Name;
					if (uISprite != null && uISprite2 != null)
					{
						bool hasActivate3 = false;
						foreach (int current3 in this.mListIllustrationsId)
						{
							if (current3 == Mathf.Abs(num))
							{
								num = current3;
								hasActivate3 = true;
							}
						}
						target.name = num.ToString();
						HRSceneManager.GetInstance().SetPublicIconImage(illustrationsTreasureData.TreasureId, uISprite, illustrationsTreasureData.IconId, uISprite2, illustrationsTreasureData.Quality, hasActivate3);
						uISprite2.SetDimensions(100, 100);
						uISprite.depth = 18;
						uISprite2.depth = 19;
					}
				}
				break;
			}
			}
		}
		if (uILabel != null)
		{
			// Icons that are not activated or not matched keep a negative value and get a grey
			// label; activated ones are coloured by the quality recorded in SetIconName.
			if (num < 0)
			{
				uILabel.color = new Color(160f / 255f, 160f / 255f, 160f / 255f, 255f);
			}
			else
			{
				HRSceneManager.GetInstance().SetPublicLabelColor(uILabel, this.mIconQuality);
			}
		}
	}

	private void SetItemFgAndBgHeight(GameObject item, int addIconsTotalAmount)
	{
		// Lines are the icon count divided by five, rounded up; for example 7 icons give 2 lines
		// and a foreground of 270 plus GetItemFgVHeight. Zero lines occur only for zero icons,
		// which UpdateItemInfo filters out earlier.
		this.mItemVCount = addIconsTotalAmount / 5;
		if (addIconsTotalAmount % 5 > 0)
		{
			this.mItemVCount++;
		}
		this.mSpriteItemFgHeight = Mathf.Abs((int)this.mIocnOffset.y) * this.mItemVCount + this.GetItemFgVHeight;
		if (this.mItemVCount == 0)
		{
			this.mSpriteItemFgHeight = this.mSpriteItemFg.height;
		}
		if (this.mSpriteItemFg != null)
		{
			this.mSpriteItemFg.height = this.mSpriteItemFgHeight;
		}
		if (this.mSpriteItemBg != null)
		{
			this.mSpriteItemBg.height = this.mSpriteItemFgHeight + this.GetItemBgVHeight;
		}
		// Each row after row 0 takes the previous row's x and z, with y lowered by the previous
		// background height plus 100; for example a previous row at y=0 with a background of 400
		// puts this row at y=-500. Hidden rows never reach this point, so the next row stacks
		// under the last one laid out.
		if (this.mItemNumber != 0)
		{
			item.transform.localPosition = new Vector3(this.mLastSpriteItemPos.x, this.mLastSpriteItemPos.y - (float)this.mLastSpriteItemBgHeight - 100f, this.mLastSpriteItemPos.z);
		}
		// Recorded for placing the next row.
		this.mLastSpriteItemBgHeight = this.mSpriteItemBg.height;
		this.mLastSpriteItemPos = item.transform.localPosition;
	}

	/// <summary>
	/// Only BtnIcon clicks act: the parent's name is the icon id, and a positive id opens the tips
	/// panel, while non-positive or unparsable names are ignored.
	/// </summary>
	private void DealClickItemsButton(GameObject click)
	{
		if (base.DebugLogSwitch)
		{
			Debug.Log(click.transform.parent.name);
		}
		if (click.name.Equals("BtnIcon"))
		{
			int num = 0;
			int.TryParse(click.transform.parent.name, out num);
			if (num > 0)
			{
				HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Illustrations, num, 0);
			}
		}
	}
}
