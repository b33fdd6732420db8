/*
 * Builds a screen with six avatar slots for generals and a scrolling list of correlation entries.
 * Each entry is a set of general or equipment ids, and it counts as complete when every member is
 * present. InitData splits the generals from GetGeneralsAreBattle(true) by the sign of
 * GeneralBattle: negative ones fill the avatar slots, and positive ones supply the entries.
 * LoadAllFatterList then reads up to six correlation ids from each positive general's static data.
 * It parses each entry's member ids and marks each one present or missing through GetActiveList,
 * so both general lists must already be filled. GetMoveActiveList splits the stored entries into
 * complete and incomplete ones, the two tab buttons choose which of these mItemsList holds, and
 * ItemInit reads mItemsList as the wrap content draws each row.
 */
using System.Collections.Generic;
using UnityEngine;

public class HRSceneFatter : GTScene
{
	/// <summary>
	/// Generals from GetGeneralsAreBattle(true) whose GeneralBattle is below zero, in the order
	/// returned; avatar slot j shows element j.
	/// </summary>
	private List<PublicClass.MilitaryGeneralData> mFatterList = new List<PublicClass.MilitaryGeneralData>();

	/// <summary>
	/// Generals whose GeneralBattle is above zero; their static data supplies the correlation
	/// entries, and GetActiveList also counts them as present members. Generals whose GeneralBattle
	/// is zero go in neither list.
	/// </summary>
	private List<PublicClass.MilitaryGeneralData> mBattleList = new List<PublicClass.MilitaryGeneralData>();

	/// <summary>
	/// Rebuilt by LoadAllFatterList from the generals whose GeneralBattle is above zero;
	/// mDicBattleEquipData gives each of them its 1-based position in this list.
	/// </summary>
	private List<PublicClass.MilitaryGeneralData> mBattleEquipList = new List<PublicClass.MilitaryGeneralData>();

	private Dictionary<PublicClass.MilitaryGeneralData, int> mDicBattleEquipData = new Dictionary<PublicClass.MilitaryGeneralData, int>();

	private List<PublicClass.FattersData> mActiveList = new List<PublicClass.FattersData>();

	private List<PublicClass.FattersData> mUnActiveList = new List<PublicClass.FattersData>();

	/// <summary>
	/// Correlation ids in the order they are first met while scanning mBattleList; this sets the
	/// row order of both tabs and holds the keys into mDicFatterData, which stores one entry per
	/// id.
	/// </summary>
	private List<int> mActiveAllList = new List<int>();

	/// <summary>
	/// The six avatar slot objects; index 0 to 5 matches mFatterList and the unlock levels in
	/// LockLevelString.
	/// </summary>
	private List<GameObject> mGameObjectList = new List<GameObject>();

	private Dictionary<int, PublicClass.FattersData> mDicFatterData = new Dictionary<int, PublicClass.FattersData>();

	private GameObject mFatter1;

	private GameObject mFatter2;

	private GameObject mFatter3;

	private GameObject mFatter4;

	private GameObject mFatter5;

	private GameObject mFatter6;

	private JALTENORWrapContent mWrap;

	private JALTENORImageButton mBtnActive;

	private JALTENORImageButton mBtnNoActive;

	private int mRoleLevel;

	/// <summary>
	/// Number of unlocked avatar slots, 0 to 6, set from the role level in InitData; it stays 0
	/// below level 25.
	/// </summary>
	private int mMax;

	/// <summary>
	/// Whichever of mActiveList or mUnActiveList is on screen; ItemInit indexes into it, so it must
	/// be assigned before the wrap content is reset.
	/// </summary>
	private List<PublicClass.FattersData> mItemsList;

	protected override void OnStart()
	{
		base.OnStart();
	}

	protected override void OnOnDestroy()
	{
		base.OnOnDestroy();
		// Stops any coroutines this component is running once the scene is torn down.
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
	}

	protected override void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
		// Base handling runs first, then the clicks this scene knows about are matched by object
		// name in DealClickUIButton.
		DealClickUIButton(click);
	}

	protected override void OnRefreshData()
	{
		base.OnRefreshData();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		SetScenePath("UI/Array/PanelFatter.prefab");
	}

	protected override void OnInitMsgData()
	{
		RegisterMessage();
		base.OnInitMsgData();
		SetMsgOverFlag(true);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		// InitData runs only once the panel object exists, since every lookup below is a path
		// under it.
		if (mUI != null)
		{
			InitData(mUI);
		}
	}

	private void RegisterMessage()
	{
	}

	private void InitData(GameObject ui)
	{
		if (ui != null)
		{
			// Sets up the shared main UI for this panel: it hides chat, mail and the bottom
			// buttons, shows the title, and wires the left and right bottom buttons to ClickBack
			// and ClickBackToMain. ClickBackToMain undoes these settings.
			HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
			HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
			HRLogicMainUI.GetInstance().SetBottomBtnState(false);
			HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
			HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
			HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
			HRLogicMainUI.GetInstance().SetScrollBarState(null);
			HRLogicMainUI.GetInstance().SetTopLineState(true);
			HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIArrayLabelFatter"));
			HRLogicMainUI.GetInstance().SetTopButtonState(null);
			HRLogicMainUI.GetInstance().SetBottomTextState(null);
			HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ClickBack);
			HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ClickBackToMain);
			HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "[b]确定");
			HRLogicMainUI.GetInstance().ShowPublicScene();
			mBtnActive = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mUI, "AnchorCenterTop/GroupTop/GroupButton/BtnActive");
			mBtnNoActive = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mUI, "AnchorCenterTop/GroupTop/GroupButton/BtnNoActive");
			// The active tab starts pressed because ShowActiveList is the list drawn at the end of
			// this method.
			mBtnActive.currentType = JALTENORImageButton.BTNTYPE.Downed;
			mBtnNoActive.currentType = JALTENORImageButton.BTNTYPE.Normal;
			mFatter1 = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterTop/GroupTop/GroupAvatar/BtnSpriteAvatar1").gameObject;
			mFatter2 = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterTop/GroupTop/GroupAvatar/BtnSpriteAvatar2").gameObject;
			mFatter3 = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterTop/GroupTop/GroupAvatar/BtnSpriteAvatar3").gameObject;
			mFatter4 = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterTop/GroupTop/GroupAvatar/BtnSpriteAvatar4").gameObject;
			mFatter5 = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterTop/GroupTop/GroupAvatar/BtnSpriteAvatar5").gameObject;
			mFatter6 = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterTop/GroupTop/GroupAvatar/BtnSpriteAvatar6").gameObject;
			mGameObjectList.Add(mFatter1);
			mGameObjectList.Add(mFatter2);
			mGameObjectList.Add(mFatter3);
			mGameObjectList.Add(mFatter4);
			mGameObjectList.Add(mFatter5);
			mGameObjectList.Add(mFatter6);
			mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove/Items");
			// Splits by the sign of GeneralBattle. For example, values -1, 0 and 2 put the first
			// general in mFatterList, skip the second and put the third in mBattleList. Both lists
			// must be filled before LoadAllFatterList, since GetActiveList checks membership in
			// them.
			List<PublicClass.MilitaryGeneralData> generalsAreBattle = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true);
			for (int i = 0; i < generalsAreBattle.Count; i++)
			{
				PublicClass.MilitaryGeneralData item = generalsAreBattle[i];
				if (item.GeneralBattle < 0)
				{
					mFatterList.Add(item);
				}
				else if (item.GeneralBattle > 0)
				{
					mBattleList.Add(item);
				}
			}
			mRoleLevel = HRLogicRole.GetInstance().GetMainRoleData().Level;
			// Unlocked slot count by level band, matching the levels printed by LockLevelString:
			// 25 to 29 gives 1, 30 to 39 gives 2, and so on up to 80 and above, which gives 6. For
			// example, level 45 gives 3.
			if (mRoleLevel >= 25 && mRoleLevel < 30)
			{
				mMax = 1;
			}
			else if (mRoleLevel >= 30 && mRoleLevel < 40)
			{
				mMax = 2;
			}
			else if (mRoleLevel >= 40 && mRoleLevel < 50)
			{
				mMax = 3;
			}
			else if (mRoleLevel >= 50 && mRoleLevel < 60)
			{
				mMax = 4;
			}
			else if (mRoleLevel >= 60 && mRoleLevel < 80)
			{
				mMax = 5;
			}
			else if (mRoleLevel >= 80)
			{
				mMax = 6;
			}
			// Occupied slots come first, one per mFatterList entry, whatever mMax is.
			for (int j = 0; j < mFatterList.Count; j++)
			{
				if (mFatterList[j] != null)
				{
					FatterShow(mGameObjectList[j], false, true, j);
				}
			}
			// Remaining slots up to six are empty if their index is below mMax and locked
			// otherwise. For example, level 45 (mMax 3) with one general leaves slots 1 and 2
			// empty and slots 3 to 5 locked, labelled 50, 60 and 80.
			for (int k = mFatterList.Count; k < 6; k++)
			{
				if (mMax > k)
				{
					FatterShow(mGameObjectList[k], true, true, k);
				}
				else
				{
					FatterShow(mGameObjectList[k], true, false, k);
				}
			}
			// Entries are built before the list is drawn, since ShowActiveList reads
			// mDicFatterData and mActiveAllList.
			LoadAllFatterList();
			ShowActiveList();
		}
	}

	private void ShowActiveList()
	{
		// Recomputed from mDicFatterData on each tab switch; the entries and their present flags
		// are built only by LoadAllFatterList.
		mActiveList = GetMoveActiveList(0);
		mItemsList = mActiveList;
		LogManager.Log(this, "已激活列表 ==" + mItemsList.Count);
		// An empty tab shows the warning text and still resets the wrap content to zero rows.
		if (mItemsList.Count == 0)
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArrayLabelFatter1"));
		}
		// maxNum and the callback are set before Reset so the rows rebuilt by the reset read the
		// new count and the new mItemsList.
		mWrap.maxNum = mActiveList.Count;
		mWrap.updateItemCallback = ItemInit;
		mWrap.first = 0f;
		mWrap.Reset(true, true);
	}

	private void ShowUnActiveList()
	{
		// Same flow as ShowActiveList, but with the entries that have at least one missing member.
		mUnActiveList = GetMoveActiveList(1);
		mItemsList = mUnActiveList;
		LogManager.Log(this, "未激活列表 ==" + mItemsList.Count);
		if (mItemsList.Count == 0)
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArrayLabelFatter2"));
		}
		mWrap.maxNum = mUnActiveList.Count;
		mWrap.updateItemCallback = ItemInit;
		mWrap.first = 0f;
		mWrap.Reset(true, true);
	}

	/// <summary>
	/// Callback the wrap content runs for each row it fills: index picks the entry from mItemsList,
	/// the labels get the entry's name and result text, and up to five box and image sprite pairs
	/// show its members.
	/// </summary>
	private void ItemInit(GameObject item, int index)
	{
		UILabel labelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelFettersName1");
		UILabel labelSay = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelFettersSay1");
		List<UISprite> boxList = new List<UISprite>();
		UISprite box1 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBox1");
		UISprite box2 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBox2");
		UISprite box3 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBox3");
		UISprite box4 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBox4");
		UISprite box5 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBox5");
		boxList.Add(box1);
		boxList.Add(box2);
		boxList.Add(box3);
		boxList.Add(box4);
		boxList.Add(box5);
		List<UISprite> imageList = new List<UISprite>();
		UISprite image1 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteImage1");
		UISprite image2 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteImage2");
		UISprite image3 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteImage3");
		UISprite image4 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteImage4");
		UISprite image5 = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteImage5");
		imageList.Add(image1);
		imageList.Add(image2);
		imageList.Add(image3);
		imageList.Add(image4);
		imageList.Add(image5);
		PublicClass.FattersData data = mItemsList[index];
		labelName.text = HRXmlMilitaryGeneral.GetInstance().GetCorrelationNameForID(data.FattersId);
		List<int> fatterMilitaryIdList = data.FatterMilitaryIdList;
		List<bool> isActiveList = data.IsActiveList;
		// MilitaryId holds the id of the general the entry came from. Above 99990, only the result
		// text is shown; otherwise an entry with a single member prefixes that text with the
		// general's name.
		if (data.MilitaryId > 99990)
		{
			labelSay.text = HRXmlMilitaryGeneral.GetInstance().GetCorrelationResultForID(data.FattersId);
		}
		else if (fatterMilitaryIdList.Count == 1)
		{
			labelSay.text = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.MilitaryId).Name + HRXmlMilitaryGeneral.GetInstance().GetCorrelationResultForID(data.FattersId);
		}
		else
		{
			labelSay.text = HRXmlMilitaryGeneral.GetInstance().GetCorrelationResultForID(data.FattersId);
		}
		// Several members are drawn as general icons, with isActiveList[i] passed for member i; a
		// single member is drawn as an equipment icon instead. An entry with no members leaves the
		// row's sprites as they were.
		if (fatterMilitaryIdList.Count > 1)
		{
			for (int i = 0; i < fatterMilitaryIdList.Count; i++)
			{
				PublicClass.MilitaryGeneralData generalDataForID = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(fatterMilitaryIdList[i]);
				HRSceneManager.GetInstance().SetPublicIconImage(fatterMilitaryIdList[i], boxList[i], generalDataForID.IconImageID, imageList[i], generalDataForID.Quality, isActiveList[i]);
				// Member icons get a white tint, which clears the dark tint a recycled row may
				// still carry from a placeholder.
				imageList[i].color = new Color(1f, 1f, 1f);
			}
			// Unused boxes are reset to the placeholder sprites and a dark tint so a recycled row
			// shows none of the previous entry's icons. For example, three members fill boxes 1 to
			// 3 and blank boxes 4 and 5.
			for (int j = fatterMilitaryIdList.Count; j < 5; j++)
			{
				HRSceneManager.GetInstance().SetUISpriteName(boxList[j], "label_103_3");
				HRSceneManager.GetInstance().SetUISpriteName(imageList[j], "label_120_2");
				imageList[j].color = new Color(0.161f, 0.188f, 0.259f);
			}
		}
		else if (fatterMilitaryIdList.Count == 1)
		{
			// The single member is looked up as equipment, so its icon and quality come from the
			// equipment data rather than the general data.
			PublicClass.EquipmentData equipmentDataforID = HRXmlEquipment.GetInstance().GetEquipmentDataforID(fatterMilitaryIdList[0]);
			HRSceneManager.GetInstance().SetPublicIconImage(fatterMilitaryIdList[0], box1, equipmentDataforID.IconID, image1, equipmentDataforID.Quality, isActiveList[0]);
			image1.color = new Color(1f, 1f, 1f);
			HRSceneManager.GetInstance().SetUISpriteName(box2, "label_103_3");
			HRSceneManager.GetInstance().SetUISpriteName(box3, "label_103_3");
			HRSceneManager.GetInstance().SetUISpriteName(box4, "label_103_3");
			HRSceneManager.GetInstance().SetUISpriteName(box5, "label_103_3");
			HRSceneManager.GetInstance().SetUISpriteName(image2, "label_120_2");
			HRSceneManager.GetInstance().SetUISpriteName(image3, "label_120_2");
			HRSceneManager.GetInstance().SetUISpriteName(image4, "label_120_2");
			HRSceneManager.GetInstance().SetUISpriteName(image5, "label_120_2");
			image2.color = new Color(0.161f, 0.188f, 0.259f);
			image3.color = new Color(0.161f, 0.188f, 0.259f);
			image4.color = new Color(0.161f, 0.188f, 0.259f);
			image5.color = new Color(0.161f, 0.188f, 0.259f);
		}
	}

	/// <summary>
	/// Rebuilds the entry tables from the current generals; the four shared collections are cleared
	/// first so a repeat call does not hit duplicate keys.
	/// </summary>
	private void LoadAllFatterList()
	{
		mBattleEquipList.Clear();
		mDicFatterData.Clear();
		mActiveAllList.Clear();
		mDicBattleEquipData.Clear();
		// Calls GetGeneralsAreBattle(true) again rather than reusing mBattleList, keeping the
		// generals whose GeneralBattle is above zero.
		foreach (PublicClass.MilitaryGeneralData generalsAreBattle in HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true))
		{
			if (generalsAreBattle.GeneralBattle > 0)
			{
				mBattleEquipList.Add(generalsAreBattle);
			}
		}
		for (int i = 0; i < mBattleEquipList.Count; i++)
		{
			mDicBattleEquipData.Add(mBattleEquipList[i], i + 1);
		}
		// For each battle general, each nonzero id among COR1ID to COR6ID names a correlation
		// entry; the six blocks below differ only in which id they read.
		for (int j = 0; j < mBattleList.Count; j++)
		{
			PublicClass.MilitaryGeneralData militaryGeneralData = mBattleList[j];
			PublicClass.MilitaryGeneralData generalDataForID = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(militaryGeneralData.GeneralId);
			if (generalDataForID.COR1ID != 0)
			{
				PublicClass.FattersData fattersData = new PublicClass.FattersData();
				// GetAllCorIDResultForID gives member ids joined by '-'; for example, "1001-2005"
				// becomes [1001, 2005]. int.Parse throws on any part that is not a whole number,
				// such as the empty part left by a doubled dash.
				string allCorIDResultForID = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(generalDataForID.COR1ID);
				fattersData.MilitaryId = militaryGeneralData.GeneralId;
				fattersData.FattersId = generalDataForID.COR1ID;
				string[] idParts = allCorIDResultForID.Split('-');
				List<int> idList = new List<int>();
				for (int k = 0; k < idParts.Length; k++)
				{
					idList.Add(int.Parse(idParts[k]));
				}
				fattersData.FatterMilitaryIdList = idList;
				// GeneralBattle is passed as the key whose worn items count as present for
				// equipment members.
				fattersData.IsActiveList = GetActiveList(idList, militaryGeneralData.GeneralBattle);
				// Only the first general met with a given correlation id stores it; later generals
				// sharing the id are skipped, so MilitaryId and the present flags come from the
				// first one.
				if (!mDicFatterData.ContainsKey(generalDataForID.COR1ID))
				{
					mDicFatterData.Add(generalDataForID.COR1ID, fattersData);
					mActiveAllList.Add(generalDataForID.COR1ID);
				}
			}
			if (generalDataForID.COR2ID != 0)
			{
				PublicClass.FattersData fattersData2 = new PublicClass.FattersData();
				string allCorIDResultForID2 = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(generalDataForID.COR2ID);
				fattersData2.MilitaryId = militaryGeneralData.GeneralId;
				fattersData2.FattersId = generalDataForID.COR2ID;
				string[] idParts2 = allCorIDResultForID2.Split('-');
				List<int> idList2 = new List<int>();
				for (int l = 0; l < idParts2.Length; l++)
				{
					idList2.Add(int.Parse(idParts2[l]));
				}
				fattersData2.FatterMilitaryIdList = idList2;
				fattersData2.IsActiveList = GetActiveList(idList2, militaryGeneralData.GeneralBattle);
				if (!mDicFatterData.ContainsKey(generalDataForID.COR2ID))
				{
					mDicFatterData.Add(generalDataForID.COR2ID, fattersData2);
					mActiveAllList.Add(generalDataForID.COR2ID);
				}
			}
			if (generalDataForID.COR3ID != 0)
			{
				PublicClass.FattersData fattersData3 = new PublicClass.FattersData();
				string allCorIDResultForID3 = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(generalDataForID.COR3ID);
				fattersData3.MilitaryId = militaryGeneralData.GeneralId;
				fattersData3.FattersId = generalDataForID.COR3ID;
				string[] idParts3 = allCorIDResultForID3.Split('-');
				List<int> idList3 = new List<int>();
				for (int m = 0; m < idParts3.Length; m++)
				{
					idList3.Add(int.Parse(idParts3[m]));
				}
				fattersData3.FatterMilitaryIdList = idList3;
				fattersData3.IsActiveList = GetActiveList(idList3, militaryGeneralData.GeneralBattle);
				if (!mDicFatterData.ContainsKey(generalDataForID.COR3ID))
				{
					mDicFatterData.Add(generalDataForID.COR3ID, fattersData3);
					mActiveAllList.Add(generalDataForID.COR3ID);
				}
			}
			if (generalDataForID.COR4ID != 0)
			{
				PublicClass.FattersData fattersData4 = new PublicClass.FattersData();
				string allCorIDResultForID4 = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(generalDataForID.COR4ID);
				fattersData4.MilitaryId = militaryGeneralData.GeneralId;
				fattersData4.FattersId = generalDataForID.COR4ID;
				string[] idParts4 = allCorIDResultForID4.Split('-');
				List<int> idList4 = new List<int>();
				for (int n = 0; n < idParts4.Length; n++)
				{
					idList4.Add(int.Parse(idParts4[n]));
				}
				fattersData4.FatterMilitaryIdList = idList4;
				fattersData4.IsActiveList = GetActiveList(idList4, militaryGeneralData.GeneralBattle);
				if (!mDicFatterData.ContainsKey(generalDataForID.COR4ID))
				{
					mDicFatterData.Add(generalDataForID.COR4ID, fattersData4);
					mActiveAllList.Add(generalDataForID.COR4ID);
				}
			}
			if (generalDataForID.COR5ID != 0)
			{
				PublicClass.FattersData fattersData5 = new PublicClass.FattersData();
				string allCorIDResultForID5 = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(generalDataForID.COR5ID);
				fattersData5.MilitaryId = militaryGeneralData.GeneralId;
				fattersData5.FattersId = generalDataForID.COR5ID;
				string[] idParts5 = allCorIDResultForID5.Split('-');
				List<int> idList5 = new List<int>();
				for (int o = 0; o < idParts5.Length; o++)
				{
					idList5.Add(int.Parse(idParts5[o]));
				}
				fattersData5.FatterMilitaryIdList = idList5;
				fattersData5.IsActiveList = GetActiveList(idList5, militaryGeneralData.GeneralBattle);
				if (!mDicFatterData.ContainsKey(generalDataForID.COR5ID))
				{
					mDicFatterData.Add(generalDataForID.COR5ID, fattersData5);
					mActiveAllList.Add(generalDataForID.COR5ID);
				}
			}
			// Last of the six id slots; an id repeated in several slots of the same general is
			// still stored once.
			if (generalDataForID.COR6ID != 0)
			{
				PublicClass.FattersData fattersData6 = new PublicClass.FattersData();
				string allCorIDResultForID6 = HRXmlMilitaryGeneral.GetInstance().GetAllCorIDResultForID(generalDataForID.COR6ID);
				fattersData6.MilitaryId = militaryGeneralData.GeneralId;
				fattersData6.FattersId = generalDataForID.COR6ID;
				string[] idParts6 = allCorIDResultForID6.Split('-');
				List<int> idList6 = new List<int>();
				for (int q = 0; q < idParts6.Length; q++)
				{
					idList6.Add(int.Parse(idParts6[q]));
				}
				fattersData6.FatterMilitaryIdList = idList6;
				fattersData6.IsActiveList = GetActiveList(idList6, militaryGeneralData.GeneralBattle);
				if (!mDicFatterData.ContainsKey(generalDataForID.COR6ID))
				{
					mDicFatterData.Add(generalDataForID.COR6ID, fattersData6);
					mActiveAllList.Add(generalDataForID.COR6ID);
				}
			}
		}
	}

	/// <summary>
	/// Splits entries by their present flags: type 0 keeps entries with no false flag, and any
	/// other type keeps those with at least one. Order follows mActiveAllList, and an entry with an
	/// empty flag list counts as complete. For example, flags [true, false] land in the second
	/// list.
	/// </summary>
	private List<PublicClass.FattersData> GetMoveActiveList(int type)
	{
		List<PublicClass.FattersData> result = new List<PublicClass.FattersData>();
		if (type == 0)
		{
			for (int i = 0; i < mActiveAllList.Count; i++)
			{
				List<bool> isActiveList = mDicFatterData[mActiveAllList[i]].IsActiveList;
				if (!isActiveList.Contains(false))
				{
					result.Add(mDicFatterData[mActiveAllList[i]]);
				}
			}
		}
		else
		{
			for (int j = 0; j < mActiveAllList.Count; j++)
			{
				List<bool> isActiveList2 = mDicFatterData[mActiveAllList[j]].IsActiveList;
				if (isActiveList2.Contains(false))
				{
					result.Add(mDicFatterData[mActiveAllList[j]]);
				}
			}
		}
		return result;
	}

	private void ClickBack(GameObject obj)
	{
		// Shows the team scene; unlike ClickBackToMain, it leaves the public scene and its
		// settings in place.
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeam), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
	}

	private void ClickBackToMain(GameObject obj)
	{
		// Goes to the home scene and restores the shared main UI that InitData changed: it closes
		// the public scene, re-shows chat, mail and the bottom buttons, and clears the title and
		// bottom texts.
		HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene, true);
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
		HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "btn_130_n");
		HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "btn_131_n");
		HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty);
	}

	/// <summary>
	/// Draws one avatar slot in one of three states: unlocked with a general (isNull false),
	/// unlocked and empty, or locked. The filled state reads mFatterList[index], so it is valid
	/// only for an index below that list's count.
	/// </summary>
	private void FatterShow(GameObject obj, bool isNull, bool isUnLock, int index)
	{
		UISprite spriteQuality = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteQuality");
		UISprite spriteFatter = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteFatter");
		UISprite spriteCamp = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteCamp");
		UISprite spriteAdd = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "SpriteAdd");
		UISprite sprite = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "Sprite");
		UILabel labelLv = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "LabelLv");
		if (isUnLock)
		{
			if (isNull)
			{
				spriteQuality.gameObject.SetActive(false);
				spriteFatter.gameObject.SetActive(false);
				spriteCamp.gameObject.SetActive(false);
				spriteAdd.gameObject.SetActive(true);
				HRSceneManager.GetInstance().SetUISpriteName(spriteAdd, "label_106_2");
				sprite.gameObject.SetActive(false);
				labelLv.text = string.Empty;
			}
			else
			{
				spriteQuality.gameObject.SetActive(true);
				spriteFatter.gameObject.SetActive(true);
				spriteCamp.gameObject.SetActive(true);
				spriteAdd.gameObject.SetActive(false);
				sprite.gameObject.SetActive(true);
				labelLv.text = string.Empty;
				PublicClass.MilitaryGeneralData data = mFatterList[index];
				HRSceneManager.GetInstance().SetPublicIconImage(data.GeneralId, spriteFatter, HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.GeneralId).IconImageID, spriteQuality, data.Quality);
				HRSceneManager.GetInstance().SetPublicCampType(spriteCamp, data.Camp);
			}
		}
		else
		{
			// The slot object holding SpriteQuality loses its BoxCollider so it no longer takes
			// clicks; no shown code turns the collider back on.
			spriteQuality.transform.parent.gameObject.GetComponent<BoxCollider>().enabled = false;
			spriteQuality.gameObject.SetActive(false);
			spriteFatter.gameObject.SetActive(false);
			spriteCamp.gameObject.SetActive(false);
			spriteAdd.gameObject.SetActive(true);
			HRSceneManager.GetInstance().SetUISpriteName(spriteAdd, "label_107_1");
			sprite.gameObject.SetActive(false);
			// The label shows the role level this slot needs.
			labelLv.text = LockLevelString(index);
		}
	}

	/// <summary>
	/// Unlock level text for each slot index, matching the bands that set mMax: index 1 needs 30, 2
	/// needs 40, 3 needs 50, 4 needs 60 and 5 needs 80. Index 0, and any index outside 0 to 5,
	/// gives an empty string.
	/// </summary>
	private string LockLevelString(int index)
	{
		string text = string.Empty;
		switch (index)
		{
		case 0:
			text = string.Empty;
			break;
		case 1:
			text = string.Format(PLocalization.Localize("UIArrayLabelLock"), "30");
			break;
		case 2:
			text = string.Format(PLocalization.Localize("UIArrayLabelLock"), "40");
			break;
		case 3:
			text = string.Format(PLocalization.Localize("UIArrayLabelLock"), "50");
			break;
		case 4:
			text = string.Format(PLocalization.Localize("UIArrayLabelLock"), "60");
			break;
		case 5:
			text = string.Format(PLocalization.Localize("UIArrayLabelLock"), "80");
			break;
		}
		return text;
	}

	/// <summary>
	/// Builds one present flag per member id. When JudgtPropIdType returns 1, the id is a general
	/// and is present if it is in mBattleList or mFatterList. When it returns 2, the id is
	/// equipment and is present if it is worn under key mid in either the equipment or the bag
	/// records. Ids of any other type add no flag, so the flag list can be shorter than the id
	/// list.
	/// </summary>
	private List<bool> GetActiveList(List<int> list, int mid)
	{
		List<bool> result = new List<bool>();
		for (int i = 0; i < list.Count; i++)
		{
			int propId = list[i];
			if (HRSceneManager.GetInstance().JudgtPropIdType(propId) == 1)
			{
				bool isGeneralActive = false;
				for (int j = 0; j < mBattleList.Count; j++)
				{
					// There is no early exit: a match anywhere sets the flag, and later items
					// cannot clear it.
					if (mBattleList[j].GeneralId == propId)
					{
						isGeneralActive = true;
					}
				}
				for (int k = 0; k < mFatterList.Count; k++)
				{
					if (mFatterList[k].GeneralId == propId)
					{
						isGeneralActive = true;
					}
				}
				result.Add(isGeneralActive);
			}
			else if (HRSceneManager.GetInstance().JudgtPropIdType(propId) == 2)
			{
				bool isEquipActive = false;
				// Both worn lists are fetched for each equipment member, keyed by mid, which is
				// the GeneralBattle value of the general the entry came from.
				List<PublicClass.EquipmentData> equipmentDatasByOnlyIdWithWearList = HRLogicEquipment.GetHRLogicEquipment().GetEquipmentDatasByOnlyIdWithWearList(mid);
				List<PublicClass.BagData> bagDatasByOnlyIdWithWearList = HRLogicBag.GetHRLogicBag().GetBagDatasByOnlyIdWithWearList(mid);
				for (int l = 0; l < equipmentDatasByOnlyIdWithWearList.Count; l++)
				{
					if (equipmentDatasByOnlyIdWithWearList[l].EquipMainId == propId)
					{
						isEquipActive = true;
					}
				}
				for (int m = 0; m < bagDatasByOnlyIdWithWearList.Count; m++)
				{
					if (bagDatasByOnlyIdWithWearList[m].GoodsId == propId)
					{
						isEquipActive = true;
					}
				}
				result.Add(isEquipActive);
			}
		}
		return result;
	}

	private void DealClickUIButton(GameObject click)
	{
		if (DebugLogSwitch)
		{
			Debug.Log("Click=" + click.name);
		}
		// Any avatar slot click opens the members scene; locked slots cannot reach this branch
		// because their collider is off.
		if (click.name.StartsWith("BtnSpriteAvatar"))
		{
			HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMembers), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
		}
		else if (click.name == "BtnActive")
		{
			// Tab clicks act only when that tab is in the Normal state, so pressing the tab
			// already shown does not rebuild the list; after a switch the two buttons always hold
			// opposite states.
			if (mBtnActive.currentType == JALTENORImageButton.BTNTYPE.Normal)
			{
				ShowActiveList();
				mBtnActive.currentType = JALTENORImageButton.BTNTYPE.Downed;
				mBtnNoActive.currentType = JALTENORImageButton.BTNTYPE.Normal;
			}
		}
		else if (click.name == "BtnNoActive" && mBtnNoActive.currentType == JALTENORImageButton.BTNTYPE.Normal)
		{
			ShowUnActiveList();
			mBtnActive.currentType = JALTENORImageButton.BTNTYPE.Normal;
			mBtnNoActive.currentType = JALTENORImageButton.BTNTYPE.Downed;
		}
	}
}
