/*
 * Builds a roster screen that lists famous generals by camp in a five-column scrolling grid.
 * InitData sets up the shared HRLogicMainUI chrome, adds four top tab buttons, shows a badge count
 * per camp, and loads camp 3 first. Every tab click, whether it comes through a tab callback or a
 * DealClickUIButton name branch, does the same steps: it hides that tab's badge dot, marks one
 * button Downed, fetches the camp list again from HRLogicFamousGeneral, clears and rebuilds the
 * background rows, and starts the CreateItems coroutine. That coroutine reuses, clones or hides
 * cells under mItem's parent. Each item cell is named "index_GeneralID", so a click on it can be
 * parsed back into an id and opened in HRSceneFamousGeneral.
 */
using ZalveFen;
using PublicClass;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs as a GTScene, so all of its work enters through the overridden On* hooks.
/// </summary>
public class HRSceneRoster : GTScene
{
    /// <summary>
    /// Template cell for the grid. It is also one of its parent's children, so CreateItems counts
    /// it among the slots it reuses or hides.
    /// </summary>
    private GameObject mItem;
    /// <summary>
    /// Template background row, kept inactive between builds. CreateItemsBG activates it only while
    /// cloning it.
    /// </summary>
    private GameObject mItemBG;

    /// <summary>
    /// Shows localized text filled in with GetGoodSun. Its width decides where the heart sprite is
    /// placed.
    /// </summary>
    private UILabel mLabelSun;

    /// <summary>
    /// Badge count labels for the four camps, each read by path under PanelBg/AnchorTop. The object
    /// that gets hidden is each label's parent dot, not the label itself.
    /// </summary>
    private UILabel mGuangLabel;
    private UILabel mAnLabel;
    private UILabel mZiLabel;
    private UILabel mShiLabel;

    /// <summary>
    /// Generals of the camp currently selected. It is replaced on every tab change and may be null,
    /// in which case the callers build one empty background row.
    /// </summary>
    List<FamousGeneralXmlInfo> mFamousGeneralList = new List<FamousGeneralXmlInfo>();
    /// <summary>
    /// NGUI scroll view, reset at the start and at the end of CreateItems so the rebuilt list is
    /// shown from its start.
    /// </summary>
    private UIScrollView mPanelMove;

    /// <summary>
    /// Must be assigned from outside before any item cell is clicked. The item-click branch of
    /// DealClickUIButton looks up clicked ids in this scene's mFamousGeneralList, not in this
    /// roster's own list.
    /// </summary>
    public HRSceneFamousGeneral HRSceneFamous;

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any CreateItems coroutine still running, so it does not keep editing cells after
        // the scene is torn down.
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
        // Sends every click the base class receives into the same name-based dispatcher that the
        // bottom buttons and item cells use.
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        // The prefab the base class loads as mUI. Every child path used in InitData is relative to
        // its root.
        SetScenePath("UI/FamousGeneral/PanelFamousGeneral.prefab");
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
        // InitData reads many children of the prefab, so it only runs once mUI has been loaded.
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
        // Sets the shared main-UI chrome for this screen: chat, mail and bottom bar hidden; black
        // backdrop and top line shown; arrows and scroll bar off.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        //顶部按钮

        List<LabButtonData> labButton = new List<LabButtonData>();

        // The first tab starts Downed because InitData loads camp 3, which is the list this
        // button's handler also loads. The other three tabs start Normal.
        LabButtonData btnLight = new LabButtonData();
        btnLight.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        btnLight.ClickCallback = DealClickGuang;
        btnLight.BtnName = PLocalization.Localize("UIFamousGeneralLabelCamp1");

        LabButtonData btnDark = new LabButtonData();
        btnDark.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        btnDark.ClickCallback = DealClickAn;
        btnDark.BtnName = PLocalization.Localize("UIFamousGeneralLabelCamp2");

        LabButtonData btnNatural = new LabButtonData();
        btnNatural.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        btnNatural.ClickCallback = DealClickYuan;
        btnNatural.BtnName = PLocalization.Localize("UIFamousGeneralLabelCamp3");

        LabButtonData btnSpatiotemporal = new LabButtonData();
        btnSpatiotemporal.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        btnSpatiotemporal.ClickCallback = DealClickShi;
        btnSpatiotemporal.BtnName = PLocalization.Localize("UIFamousGeneralLabelCamp4");

        // Tabs are passed in the order of the Guang, An, Yuan and Shi handlers, which load camps
        // 3, 2, 1 and 4.
        labButton.Add(btnLight);
        labButton.Add(btnDark);
        labButton.Add(btnNatural);
        labButton.Add(btnSpatiotemporal);
        HRLogicMainUI.GetInstance().SetTopButtonState(labButton);
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        // The left and right bottom buttons use the given sprite names and report back to
        // DealClickUIButton. There, BottomBtnLeft opens HRSceneFamousGeneral and BottomBtnRight
        // returns home. The center button is hidden.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "确定", DealClickUIButton);

        HRLogicMainUI.GetInstance().ShowPublicScene();
        // Camp 3 matches the tab that starts Downed.
        mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralListByCamp(3);
        mPanelMove = PublicFunction.GetComponentByLocalPath<UIScrollView>(ui, "PanelMove");
        // The template cell is activated so that the clones CreateItems makes from it start
        // active.
        mItem = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMove/Items/Item").gameObject;
        mItem.SetActive(true);
        mItemBG = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelMove/ItemBG/SpriteBG").gameObject;
        mLabelSun = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelBg/AnChor/LabelSun");
        UISprite spriteHeart = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "PanelBg/SpriteHeart");
        mGuangLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelBg/AnchorTop/GuangDot/LabelDot");
        // Each badge shows its pending count. When the count is zero or negative the whole dot is
        // hidden: AddDark 0 hides AnDot, while AddDark 3 shows "3".
        if (mGuangLabel != null)
        {
            int light = HRLogicFamousGeneral.GetInstance().AddLight;
            mGuangLabel.text = light.ToString();
            if (light <= 0)
            {
                mGuangLabel.transform.parent.gameObject.SetActive(false);
            }
        }
        mAnLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelBg/AnchorTop/AnDot/LabelDot");
        if (mAnLabel != null)
        {
            int dark = HRLogicFamousGeneral.GetInstance().AddDark;
            mAnLabel.text = dark.ToString();
            if (dark <= 0)
            {
                mAnLabel.transform.parent.gameObject.SetActive(false);
            }
        }
        mZiLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelBg/AnchorTop/YuanDot/LabelDot");
        if (mZiLabel != null)
        {
            int natural = HRLogicFamousGeneral.GetInstance().AddNatural;
            mZiLabel.text = natural.ToString();
            if (natural <= 0)
            {
                mZiLabel.transform.parent.gameObject.SetActive(false);
            }
        }
        mShiLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelBg/AnchorTop/ShiDot/LabelDot");
        if (mShiLabel != null)
        {
            int spatiotemporal = HRLogicFamousGeneral.GetInstance().AddSpatiotemporal;
            mShiLabel.text = spatiotemporal.ToString();
            if (spatiotemporal <= 0)
            {
                mShiLabel.transform.parent.gameObject.SetActive(false);
            }
        }
        // The listener must be added to the template before CreateItems runs. Each clone reuses
        // its copied UIEventListener through GetComponent rather than adding its own.
        mItem.AddComponent<UIEventListener>().onClick = DealClickUIButton;
        // CreateItems may still be filling cells after InitData returns, while the background rows
        // below are built at once.
        StartCoroutine(CreateItems(mFamousGeneralList));
        if (mFamousGeneralList == null)
        { 
            CreateItemsBG(0);
        }
        else
        {
            CreateItemsBG(mFamousGeneralList.Count);
        }
        mLabelSun.text = string.Format(PLocalization.Localize("UIFamousGeneralRosterSun"), HRLogicFamousGeneral.GetInstance().GetGoodSun);
        // Places the heart half the label width plus 20 from the label's local origin along x. For
        // example, width 180 gives x = 110. The heart's y is kept.
        spriteHeart.transform.localPosition = new Vector2(mLabelSun.width / 2 + 20, spriteHeart.transform.localPosition.y);
        // The light count is zeroed only after its badge text was set from it, so the badge still
        // shows the value read above.
        HRLogicFamousGeneral.GetInstance().AddLight = 0;
    }

    #region 标签选中就直接添加。
    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="click"></param>
    private void DealClickGuang(GameObject click)
    {
        // Selecting this tab hides its badge dot first, then reloads camp 3 with the same steps as
        // the BtnGuang branch of DealClickUIButton.
        mGuangLabel.transform.parent.gameObject.SetActive(false);
        // The search includes inactive objects. Every button whose name differs from the clicked
        // one becomes Normal, so only the clicked one ends up Downed.
        JALTENORImageButton[] btnAll = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
        foreach (var item in btnAll)
        {
            if (item.name != click.name)
            {
                item.currentType = JALTENORImageButton.BTNTYPE.Normal;
            }
            else
            {
                item.currentType = JALTENORImageButton.BTNTYPE.Downed;
            }
        }
        mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralListByCamp(3);
        // Clears what sits under the background template's parent, passing the template itself,
        // before CreateItemsBG adds rows for the new count.
        PublicFunction.DestoryTargeAllChildren(mItemBG.transform.parent.gameObject, mItemBG);
        StartCoroutine(CreateItems(mFamousGeneralList));
        // A null list still gets one background row, because CreateItemsBG(0) builds one.
        if (mFamousGeneralList == null)
        {
            CreateItemsBG(0);
        }
        else
        {
            CreateItemsBG(mFamousGeneralList.Count);
        }
    }
    /// <summary>
    /// Same steps as DealClickGuang, but for camp 2, and it then zeroes AddDark after the grid has
    /// been started.
    /// </summary>
    private void DealClickAn(GameObject click)
    {
        mAnLabel.transform.parent.gameObject.SetActive(false);
        JALTENORImageButton[] btnAll = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
        foreach (var item in btnAll)
        {
            if (item.name != click.name)
            {
                item.currentType = JALTENORImageButton.BTNTYPE.Normal;
            }
            else
            {
                item.currentType = JALTENORImageButton.BTNTYPE.Downed;
            }
        }
        mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralListByCamp(2);
        PublicFunction.DestoryTargeAllChildren(mItemBG.transform.parent.gameObject, mItemBG);
        StartCoroutine(CreateItems(mFamousGeneralList));
        if (mFamousGeneralList == null)
        {
            CreateItemsBG(0);
        }
        else
        {
            CreateItemsBG(mFamousGeneralList.Count);
        }
        HRLogicFamousGeneral.GetInstance().AddDark = 0;
    }
    /// <summary>
    /// Same steps for camp 1, then zeroes AddNatural.
    /// </summary>
    private void DealClickYuan(GameObject click)
    {
        mZiLabel.transform.parent.gameObject.SetActive(false);
        JALTENORImageButton[] btnAll = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
        foreach (var item in btnAll)
        {
            if (item.name != click.name)
            {
                item.currentType = JALTENORImageButton.BTNTYPE.Normal;
            }
            else
            {
                item.currentType = JALTENORImageButton.BTNTYPE.Downed;
            }
        }
        mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralListByCamp(1);
        PublicFunction.DestoryTargeAllChildren(mItemBG.transform.parent.gameObject, mItemBG);
        StartCoroutine(CreateItems(mFamousGeneralList));
        if (mFamousGeneralList == null)
        {
            CreateItemsBG(0);
        }
        else
        {
            CreateItemsBG(mFamousGeneralList.Count);
        }
        HRLogicFamousGeneral.GetInstance().AddNatural = 0;
    }
    /// <summary>
    /// Same steps for camp 4, then zeroes AddSpatiotemporal.
    /// </summary>
    private void DealClickShi(GameObject click)
    {
        mShiLabel.transform.parent.gameObject.SetActive(false);
        JALTENORImageButton[] btnAll = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
        foreach (var item in btnAll)
        {
            if (item.name != click.name)
            {
                item.currentType = JALTENORImageButton.BTNTYPE.Normal;
            }
            else
            {
                item.currentType = JALTENORImageButton.BTNTYPE.Downed;
            }
        }
        mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralListByCamp(4);
        PublicFunction.DestoryTargeAllChildren(mItemBG.transform.parent.gameObject, mItemBG);
        StartCoroutine(CreateItems(mFamousGeneralList));
        if (mFamousGeneralList == null)
        {
            CreateItemsBG(0);
        }
        else
        {
            CreateItemsBG(mFamousGeneralList.Count);
        }
        HRLogicFamousGeneral.GetInstance().AddSpatiotemporal = 0;
    }
    #endregion

    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="click"></param>
    private void DealClickUIButton(GameObject click)
    {
        // Receives the general id parsed from an item cell's name.
        int id = 0;
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        // Names are compared in order. The back and tab branches return early, while the bottom
        // and item branches run to the end of the method.
        if (click.name.Equals("BtnBack"))
        {
            // The return notification is posted before this scene is destroyed.
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainUIInitScene");
            GTSceneManager.GetInstance().DestoryScene(this);
            return;
        }
        else if (click.name.Equals("BtnGuang"))
         {
            // Handles the BtnGuang name with the same steps as DealClickGuang: hide the dot, set
            // button states, load camp 3, rebuild.
            mGuangLabel.transform.parent.gameObject.SetActive(false);
            JALTENORImageButton[] btnAll = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
            foreach (var item in btnAll)
            {
                if (item.name != click.name)
                {
                    item.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
                else
                {
                    item.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
            }
            mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralListByCamp(3);
            PublicFunction.DestoryTargeAllChildren(mItemBG.transform.parent.gameObject, mItemBG);
            StartCoroutine(CreateItems(mFamousGeneralList));
            if (mFamousGeneralList == null)
            {
                CreateItemsBG(0);
            }
            else
            {
                CreateItemsBG(mFamousGeneralList.Count);
            }
            return;
        }
        else if (click.name.Equals("BtnAn"))
        {
            // BtnAn loads camp 2 and zeroes AddDark, as DealClickAn does.
            mAnLabel.transform.parent.gameObject.SetActive(false);
            JALTENORImageButton[] btnAll = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
            foreach (var item in btnAll)
            {
                if (item.name != click.name)
                {
                    item.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
                else
                {
                    item.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
            }
            mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralListByCamp(2);
            PublicFunction.DestoryTargeAllChildren(mItemBG.transform.parent.gameObject, mItemBG);
            StartCoroutine(CreateItems(mFamousGeneralList));
            if (mFamousGeneralList == null)
            {
                CreateItemsBG(0);
            }
            else
            {
                CreateItemsBG(mFamousGeneralList.Count);
            }
            HRLogicFamousGeneral.GetInstance().AddDark = 0;
            return;
        }
        else if (click.name.Equals("BtnYuan"))
        {
            // BtnYuan loads camp 1 and zeroes AddNatural, as DealClickYuan does.
            mZiLabel.transform.parent.gameObject.SetActive(false);
            JALTENORImageButton[] btnAll = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
            foreach (var item in btnAll)
            {
                if (item.name != click.name)
                {
                    item.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
                else
                {
                    item.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
            }
            mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralListByCamp(1);
            PublicFunction.DestoryTargeAllChildren(mItemBG.transform.parent.gameObject, mItemBG);
            StartCoroutine(CreateItems(mFamousGeneralList));
            if (mFamousGeneralList == null)
            {
                CreateItemsBG(0);
            }
            else
            {
                CreateItemsBG(mFamousGeneralList.Count);
            }
            HRLogicFamousGeneral.GetInstance().AddNatural = 0;
            return;
        }
        else if (click.name.Equals("BtnShi"))
        {
            // BtnShi loads camp 4 and zeroes AddSpatiotemporal, as DealClickShi does.
            mShiLabel.transform.parent.gameObject.SetActive(false);
            JALTENORImageButton[] btnAll = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
            foreach (var item in btnAll)
            {
                if (item.name != click.name)
                {
                    item.currentType = JALTENORImageButton.BTNTYPE.Normal;
                }
                else
                {
                    item.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
            }
            mFamousGeneralList = HRLogicFamousGeneral.GetInstance().GetFamousGeneralListByCamp(4);
            PublicFunction.DestoryTargeAllChildren(mItemBG.transform.parent.gameObject, mItemBG);
            StartCoroutine(CreateItems(mFamousGeneralList));
            if (mFamousGeneralList == null)
            {
                CreateItemsBG(0);
            }
            else
            {
                CreateItemsBG(mFamousGeneralList.Count);
            }
            HRLogicFamousGeneral.GetInstance().AddSpatiotemporal = 0;
            return;
        }
        else if (click.name.Equals("BottomBtnLeft"))
        {
            // Opens the general scene with true as the third argument. The item-click path instead
            // passes false plus this scene.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFamousGeneral), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BottomBtnCenter"))
        {
        }
        else if (click.name.Equals("BottomBtnRight"))
        {
            // After switching to the home scene, posts ReturnRefreshHomeScene.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelBoxNoEffect, true);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
        }
        else if (int.TryParse(click.name.Replace(click.name.Substring(0, click.name.IndexOf("_") + 1), string.Empty), out id))
        {
            // Item cells are named "index_GeneralID". Everything up to and including the first
            // underscore is stripped, so "3_1024" leaves "1024" and id becomes 1024. A name that
            // does not parse to an int does nothing.
            for (int i = 0; i < HRSceneFamous.mFamousGeneralList.Count; i++)
            {
                // There is no break, so every entry with a matching GeneralID preloads its card
                // image and shows the scene. LastLocation ends as the index of the last match.
                if (HRSceneFamous.mFamousGeneralList[i].GeneralID == id)
                {
                    HRSceneManager.GetInstance().DelayLoadPublicCardImage(HRSceneFamous.mFamousGeneralList[i].CardImageID.ToString());
                    // The stored index is a position in HRSceneFamous's list, not in this roster's
                    // list.
                    HRLogicFamousGeneral.GetInstance().LastLocation = i;
                    HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFamousGeneral), ZalveFen.PANELTYPE.PanelBoxNoEffect, false, this);
                }
            }
        }
    }

    /// <summary>
    /// Fills the grid cells under mItem's parent for the given list. It picks one of three paths by
    /// comparing the parent's child count with list.Count. Children whose names start with
    /// "SpriteBG" are never filled. Callers start it with StartCoroutine.
    /// </summary>
    protected IEnumerator CreateItems(List<FamousGeneralXmlInfo> list)
    {
        mPanelMove.ResetPosition();
        if (list != null)
        {
            // More generals than children: existing slots are reused and mItem is cloned for the
            // rest.
            if (mItem.transform.parent.childCount < list.Count)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    GameObject obj = null;
                    // An index at or past the current child count needs a new clone. Each clone
                    // joins the same parent, so childCount grows by one and the next index lands
                    // here again.
                    if (i >= mItem.transform.parent.childCount)
                    {
                        // Before each clone, the template itself is renamed with index 0 and the
                        // first general's id. The clone is renamed right after.
                        mItem.name = string.Format("{0}_{1}", 0, list[0].GeneralID);
                        obj = Instantiate(mItem) as GameObject;
                        obj.name = string.Format("{0}_{1}", i, list[i].GeneralID);
                        obj.GetComponent<UIEventListener>().onClick = DealClickUIButton;

                        obj.transform.parent = mItem.transform.parent;
                        obj.transform.localScale = new Vector3(1, 1, 1);
                        // Grid spot comes from the index. For example, i = 7 sits two columns
                        // right of and one row below mItem.
                        obj.transform.localPosition = CalculateItemPosition(i);
                    }
                    else
                    {
                        // A reused child whose name starts with SpriteBG is skipped, and the
                        // general for that index is not shown in any cell.
                        if (!mItem.transform.parent.GetChild(i).name.StartsWith("SpriteBG"))
                        {
                            obj = mItem.transform.parent.GetChild(i).gameObject;
                            obj.name = string.Format("{0}_{1}", i, list[i].GeneralID);
                        }
                        else
                        {
                            continue;
                        }
                    }

                    obj.SetActive(true);
                    // Name, quality and icon come from HRXmlMilitaryGeneral by id, while the level
                    // comes from the list entry.
                    MilitaryGeneralData GeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(list[i].GeneralID);
                    UILabel mLabelName = null;
                    UILabel mLabelLv = null;
                    UISprite mSpriteMain = null;
                    UISprite mSpriteQuality = null;
                    // Finds the four named parts by scanning all descendants, inactive ones
                    // included. If two parts share a name, the last one found wins.
                    foreach (Transform tran in obj.GetComponentsInChildren<Transform>(true))
                    {
                        if (tran.name == "LabelName")
                        {
                            mLabelName = tran.GetComponent<UILabel>();
                        }
                        else if (tran.name == "SpriteMain")
                        {
                            mSpriteMain = tran.GetComponent<UISprite>();
                        }
                        else if (tran.name == "SpriteQuality")
                        {
                            mSpriteQuality = tran.GetComponent<UISprite>();
                        }
                        else if (tran.name == "LabelLv")
                        {
                            mLabelLv = tran.GetComponent<UILabel>();
                        }
                    }
                    // Only the level label is null-checked here. If it is missing, the cell name
                    // is logged and the rest of the cell is still filled.
                    if (mLabelLv != null)
                    {
                        mLabelLv.text = (list[i].Level).ToString();
                    }
                    else
                    {
                        Debug.Log("mLabelLv is Null ." + obj.name);
                    }
                    mLabelName.text = GeneralData.Name;
                    HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, GeneralData.Quality);
                    HRSceneManager.GetInstance().SetPublicIconImage(GeneralData.GeneralId, mSpriteMain, GeneralData.IconImageID, mSpriteQuality, GeneralData.Quality);
                    // A higher NGUI depth draws on top, so the icon sits above its quality frame.
                    mSpriteMain.depth = 3;
                    mSpriteQuality.depth = 2;
                    // From index 25 on, the coroutine waits a frame after every fifth cell (25,
                    // 30, 35, ...), spreading long lists over several frames.
                    if (i > 20 && (i % 5) == 0)
                    {
                        yield return 1;
                    }
                }
            }
            else if (mItem.transform.parent.childCount > list.Count)
            {
                // Fewer generals than children: every child is visited. Index i below list.Count
                // is filled from list[i], and the rest are hidden.
                for (int i = 0; i < mItem.transform.parent.childCount; i++)
                {
                    GameObject obj = null;
                    if (!mItem.transform.parent.GetChild(i).name.StartsWith("SpriteBG"))
                    {
                        obj = mItem.transform.parent.GetChild(i).gameObject;
                    }
                    else
                    {
                        // Among SpriteBG-named children, only the one named exactly "SpriteBG"
                        // survives; others, such as a "SpriteBG(Clone)", are destroyed. Destroy
                        // takes effect at the end of the frame, so childCount does not shrink
                        // during this loop.
                        if (mItem.transform.parent.GetChild(i).name != "SpriteBG")
                        {
                            GameObject.Destroy(mItem.transform.parent.GetChild(i).gameObject);
                        }
                        continue;
                    }

                    if (i < list.Count)
                    {
                        obj.name = string.Format("{0}_{1}", i, list[i].GeneralID);
                        obj.SetActive(true);
                        MilitaryGeneralData GeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(list[i].GeneralID);
                        UILabel mLabelName = null;
                        UILabel mLabelLv = null;
                        UISprite mSpriteMain = null;
                        UISprite mSpriteQuality = null;
                        foreach (Transform tran in obj.GetComponentsInChildren<Transform>(true))
                        {
                            if (tran.name == "LabelName")
                            {
                                mLabelName = tran.GetComponent<UILabel>();
                            }
                            else if (tran.name == "SpriteMain")
                            {
                                mSpriteMain = tran.GetComponent<UISprite>();
                            }
                            else if (tran.name == "SpriteQuality")
                            {
                                mSpriteQuality = tran.GetComponent<UISprite>();
                            }
                            else if (tran.name == "LabelLv")
                            {
                                mLabelLv = tran.GetComponent<UILabel>();
                            }
                        }
                        mLabelLv.text = (list[i].Level).ToString();
                        mLabelName.text = GeneralData.Name;
                        HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, GeneralData.Quality);
                        HRSceneManager.GetInstance().SetPublicIconImage(GeneralData.GeneralId, mSpriteMain, GeneralData.IconImageID, mSpriteQuality, GeneralData.Quality);
                        mSpriteMain.depth = 3;
                        mSpriteQuality.depth = 2;
                    }
                    else
                    {
                        if (!obj.name.StartsWith("SpriteBG"))
                        {
                            obj.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                // Equal counts: each non-SpriteBG child i is filled from list[i].
                for (int i = 0; i < mItem.transform.parent.childCount; i++)
                {
                    GameObject obj = null;
                    if (!mItem.transform.parent.GetChild(i).name.StartsWith("SpriteBG"))
                    {
                        obj = mItem.transform.parent.GetChild(i).gameObject;
                    }
                    else
                    {
                        continue;
                    }

                    obj.name = string.Format("{0}_{1}", i, list[i].GeneralID);
                    obj.SetActive(true);
                    MilitaryGeneralData GeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(list[i].GeneralID);
                    UILabel mLabelName = null;
                    UILabel mLabelLv = null;
                    UISprite mSpriteMain = null;
                    UISprite mSpriteQuality = null;
                    foreach (Transform tran in obj.GetComponentsInChildren<Transform>(true))
                    {
                        if (tran.name == "LabelName")
                        {
                            mLabelName = tran.GetComponent<UILabel>();
                        }
                        else if (tran.name == "SpriteMain")
                        {
                            mSpriteMain = tran.GetComponent<UISprite>();
                        }
                        else if (tran.name == "SpriteQuality")
                        {
                            mSpriteQuality = tran.GetComponent<UISprite>();
                        }
                        else if (tran.name == "LabelLv")
                        {
                            mLabelLv = tran.GetComponent<UILabel>();
                        }
                    }
                    mLabelLv.text = (list[i].Level).ToString();
                    mLabelName.text = GeneralData.Name;
                    HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, GeneralData.Quality);
                    HRSceneManager.GetInstance().SetPublicIconImage(GeneralData.GeneralId, mSpriteMain, GeneralData.IconImageID, mSpriteQuality, GeneralData.Quality);
                    mSpriteMain.depth = 3;
                    mSpriteQuality.depth = 2;
                }
            }
            // Waits one frame before the final ResetPosition, but only when a list was given.
            yield return 1;
        }
        else
        {
            // Null list: every cell except SpriteBG-named children is hidden, and no frame is
            // waited.
            for (int i = 0; i < mItem.transform.parent.childCount; i++)
            {
                if (!mItem.transform.parent.GetChild(i).name.StartsWith("SpriteBG"))
                {
                    mItem.transform.parent.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        mPanelMove.ResetPosition();
    }

    /// <summary>
    /// Builds ceil(listcount / 5) background rows, with a minimum of one: 0 or 3 gives 1, 10 gives
    /// 2, 12 gives 3.
    /// </summary>
    private void CreateItemsBG(int listcount)
    {
        // The template is active only while cloning, so the clones come out active. It is hidden
        // again at the end.
        mItemBG.SetActive(true);
        int count = 0;
        if (listcount < 5)
        {
            count = 1;
        }
        else if (listcount % 5 == 0)
        {
            count = listcount / 5;
        }
        else if ((listcount % 5) != 0)
        {
            count = (listcount / 5) + 1;
        }
        // Every row, including a single one, is a clone named by index and placed 200 units
        // apart.
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject obj = null;
                obj = Instantiate(mItemBG) as GameObject;
                obj.transform.parent = mItemBG.transform.parent;
                obj.transform.localScale = new Vector3(1, 1, 1);
                // Rows start at y = 148 and step down 200 per row, the same row step
                // CalculateItemPosition uses: row 0 at 148, row 2 at -252.
                obj.transform.localPosition = new Vector2(0, 148 - (i * 200));
                obj.name = i.ToString();
            }
        }
        mItemBG.SetActive(false);
    }

    /// <summary>
    /// 计算Localposition
    /// </summary>
    /// <returns></returns>
    private Vector2 CalculateItemPosition(int count)
    {
        // Lays out five columns 142 apart and rows 200 apart, measured from mItem's local
        // position. Index 0 returns that position unchanged.
        Vector2 tempPosition = mItem.transform.localPosition;
        if (count == 0)
            return tempPosition;
        else if (count <= 4)
        {
            float x = 0;
            float y = tempPosition.y;
            // Indexes 1 to 4 stay on the first row; for example, 3 gives x + 426.
            x = tempPosition.x + 142 * count;
            return new Vector2(x, y);
        }
        else if (count % 5 == 0)
        {
            float x = tempPosition.x;
            float y = 0;
            // Multiples of five start a new row at the first column; for example, 10 gives y -
            // 400.
            y = tempPosition.y - 200 * (count / 5);
            return new Vector2(x, y);
        }
        else
        {
            float x = 0;
            float y = 0;
            // For any other index, the column is the index minus five times the row. For example,
            // 13 is row 2, column 3, giving x + 426 and y - 400.
            int countTemp = count / 5;
            x = tempPosition.x + (count - (5 * countTemp)) * 142;
            y = tempPosition.y - (count / 5) * 200;
            return new Vector2(x, y);
        }
    }
}
