/*
 * A selection screen lists the strengthen-material entries held by the military general logic
 * singleton and lets the player tick up to six of them. OnInitSceneData finds the named children
 * in the loaded UI and records the scroll panel's clip offset. It then builds the list through a
 * JALTENORWrapContent, which calls InitItemData for each visible row and sends row clicks to
 * DealClickUIButton. Ticking or unticking a row changes the data through
 * ChangeMainAdvancedMilitaryStrengthenId and posts InitDataStrengthenChoose, which the scene
 * observes to recount chosen entries and rewrite the bottom label. Back posts
 * DestroyThisGrnrealChooseStrengthenScene, also observed here, which notifies
 * InitMilitaryGeneralStrengthenDataChoose and destroys the scene.
 */
using System;
using System.Collections.Generic;

using ZalveFen;

using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// Scene whose UI references are looked up by child name in OnInitSceneData rather than assigned
/// directly.
/// </summary>
public class HRSceneMilitaryGeneralStrengthenChoose : GTScene
{
    #region UnLua注入
    //UI菜单
    protected UILabel mLabelBottomText;
    /// <summary>
    /// Moved back to a fixed local position whenever the list is rebuilt with a reset.
    /// </summary>
    protected GameObject mPanelMove;
    /// <summary>
    /// Row template, taken as the parent of the BtnMilitaryData button.
    /// </summary>
    protected GameObject mGameObjectItem;
    protected GameObject mGameObjectItems;
    protected GameObject mGameObjectViews;
    protected UIScrollView mUIScrollView;
    /// <summary>
    /// UIPanel of the scroll view; its clipOffset is saved once and restored on every reset
    /// rebuild.
    /// </summary>
    protected UIPanel mPanelFirst;
    /// <summary>
    /// Clip offset captured at scene init, before any animation can shift it, and written back in
    /// InitPropsList(true).
    /// </summary>
    protected Vector2 mMainVector2;
    protected int mMainSellId;
    /// <summary>
    /// Rebound in InitData and in the selection branch of DealClickUIButton to the list returned by
    /// GetListMilitaryGeneralStrengthenData, so a row index is also an index into this list.
    /// </summary>
    protected List<PublicClass.MilitaryGeneralStrengthenData> mListMilitaryGeneralStrengthenData = new List<PublicClass.MilitaryGeneralStrengthenData>();
    //UI菜单结束
    #endregion

    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch)
        {
        }
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any coroutines started on this scene so none keep running after it is torn down.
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
        // Clicks routed by the base scene are handled by the same method the wrap content uses for
        // row clicks.
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // A refresh rebuilds the whole list with reset, so the scroll position returns to its
        // saved start.
        InitPropsList(true);
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MilitaryGeneral/PanelMilitaryGeneraStrengthenChoose.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before SetMsgOverFlag marks message setup as finished.
        RegisterMessage();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // All lookups below run only when the prefab's UI instance exists.
        if (mUI != null)
        {
            Transform[] tTran = mUI.GetComponentsInChildren<Transform>();
            foreach (Transform child in tTran)
            {
                if (child.gameObject.name == "Items")
                {
                    mGameObjectItems = child.gameObject;
                }
                else if (child.gameObject.name == "BtnMilitaryData")
                {
                    // The scroll view is looked up again each time a BtnMilitaryData child is
                    // found; the last match sets mGameObjectViews.
                    mGameObjectItem = child.parent.gameObject;

                    if (mUI.GetComponentInChildren<UIScrollView>() != null)
                    {
                        mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
                        mGameObjectViews = mUIScrollView.gameObject;
                    }
                }
                else if (child.gameObject.name == "PanelMove")
                {
                    mPanelMove = child.gameObject;
                }
                else if (child.gameObject.name == "LabelBottomText")
                {
                    mLabelBottomText = child.GetComponent<UILabel>();
                }
            }

            // Needs mGameObjectViews, which is set only if a BtnMilitaryData child was found and
            // the UI holds a UIScrollView.
            mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();

            /// 把panel的clipOffset赋值为main，由于某个动画后，clipoffset会突然和值会变成20。（一开始我记录main是4，第一次点击会出错）
            mMainVector2 = mPanelFirst.clipOffset;

            /// 由于第一次添加了拖动区域，所以必须最后执行。
            InitPropsList(true);
        }
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
        // Both observed names match private methods of this scene with the same names.
        NotificationCenter.DefaultCenter().AddObserver(this, "DestroyThisGrnrealChooseStrengthenScene");
        NotificationCenter.DefaultCenter().AddObserver(this, "InitDataStrengthenChoose");
    }

    /// <summary>
    /// 销毁自己
    /// </summary>
    private void DestroyThisGrnrealChooseStrengthenScene()
    {
        // The notification is posted before DestoryScene removes this scene.
        NotificationCenter.DefaultCenter().PostNotification(null, "InitMilitaryGeneralStrengthenDataChoose");
        GTSceneManager.GetInstance().DestoryScene(this);
    }

    /// <summary>
    /// 初始化选择的材料数据
    /// </summary>
    private void InitDataStrengthenChoose()
    {
        List<PublicClass.MilitaryGeneralStrengthenData> tListMilitaryGeneralStrengthenData = new List<PublicClass.MilitaryGeneralStrengthenData>();
        // The new list made on the line above is replaced straight away by the logic's list.
        tListMilitaryGeneralStrengthenData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();

        int tNumber = 0;
        int tNumberS = 0;

        // Counts entries marked Choose and sums their AllExp; with three entries of which two are
        // chosen, tNumberS ends at 2.
        for (int i = 0; i < tListMilitaryGeneralStrengthenData.Count; i++)
        {
            if (tListMilitaryGeneralStrengthenData[i].Choose)
            {
                tNumber += tListMilitaryGeneralStrengthenData[i].AllExp;
                tNumberS += 1;
            }
        }

        // Fills the localized template with {0} the chosen count, {1} the fixed cap of 6 also
        // enforced in DealClickUIButton, {2} the total entry count and {3} the treasure capacity
        // maximum; two chosen of ten entries gives {0}=2 and {2}=10.
        mLabelBottomText.text = PLocalization.Localize("UIMilitaryChooseGeneralSellByToHave1").Replace("{0}", tNumberS.ToString()).Replace("{1}", "6").Replace("{2}", tListMilitaryGeneralStrengthenData.Count.ToString()).Replace("{3}", HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTreasureCapacityMaxNum().ToString());
    }

    /// <summary>
    /// 构建列表信息
    /// </summary>
    private void InitPropsList(bool bol)
    {
        /// 奖这个动画效果去掉才行,如不去掉，拉回去效果不会生效
        SpringPanel tTempSpringPanel = mGameObjectViews.GetComponent<SpringPanel>();

        if (tTempSpringPanel != null)
        {
            // Removing the SpringPanel stops it from moving the panel after the clip offset is
            // written below.
            Object.Destroy(tTempSpringPanel);
        }

        if (bol)
        {
            // Restores the saved clip offset and puts PanelMove at (0, -29, 0), so the list starts
            // from the top.
            mPanelFirst.clipOffset = mMainVector2;
            mPanelMove.transform.localPosition = new Vector3(0, -29, 0);
        }

        int tNumber;
        List<PublicClass.MilitaryGeneralStrengthenData> tListMilitaryGeneralStrengthenData = new List<PublicClass.MilitaryGeneralStrengthenData>();

        tListMilitaryGeneralStrengthenData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();

        tNumber = tListMilitaryGeneralStrengthenData.Count;

        // InitData must run before the wrap content is reset, because the InitItemData callbacks
        // read mListMilitaryGeneralStrengthenData by index.
        InitData();

        JALTENORWrapContent tUIWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        // The wrap content shows one row per entry starting at index 0, fills rows through
        // InitItemData and sends their clicks to DealClickUIButton.
        tUIWrapContent.maxNum = tNumber;
        tUIWrapContent.first = 0;
        tUIWrapContent.updateItemCallback = InitItemData;
        tUIWrapContent.clickCallback = DealClickUIButton;
        tUIWrapContent.Reset(bol, true);

        // Posting this makes InitDataStrengthenChoose recount the selection and update the bottom
        // label after each rebuild.
        NotificationCenter.DefaultCenter().PostNotification(null, "InitDataStrengthenChoose");
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        // Observers are registered again on every rebuild, not only in OnInitMsgData.
        RegisterMessage();

        mListMilitaryGeneralStrengthenData.Clear();
        mListMilitaryGeneralStrengthenData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();
    }

    /// <summary>
    /// 初始化item数据
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    private void InitItemData(GameObject item, int index)
    {
        if (item == null)
        {
            return;
        }
        // The row is named after its index so DealClickUIButton can parse the index back from the
        // row's name.
        item.name = index.ToString();

        PublicClass.MilitaryGeneralStrengthenData tDatas = null;
        tDatas = mListMilitaryGeneralStrengthenData[index];

        /// 获取品质来显示名字的颜色 + 武将排列(角色为定值)
        int tNumberCard = 0;
        // Star minus one, floored at 1, picks the name colour: Star 1 or 2 gives 1, and Star 4
        // gives 3.
        tNumberCard = tDatas.Star - 1;
        if (tNumberCard <= 1)
        {
            tNumberCard = 1;
        }

        if(DebugLogSwitch)
        {
            Debug.Log("Datas == " + tDatas.GeneralId);
        }

        UISprite tUISpriteType = null; 
        UILabel tUILabelType = null;
        UISprite tUISpriteGoods = null;
        UILabel Tlabelgrade = null;
        Transform[] tTran = item.GetComponentsInChildren<Transform>(true);

        foreach (Transform child in tTran)
        {
            if (child.name == "SpriteCamp")
            {
                /// 1蜀国
                /// 2魏国
                /// 3吴国
                if (tDatas.Camp == 1)
                {
                    // The camp sprite is shown for camp values 1, 2 and 3 and hidden for any other
                    // value.
                    child.gameObject.SetActive(true);
                }
                else if (tDatas.Camp == 2)
                {
                    child.gameObject.SetActive(true);
                }
                else if (tDatas.Camp == 3)
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (child.name == "SpriteHook")
            {
                // The hook sprite mirrors the entry's Choose flag; DealClickUIButton later reads
                // this sprite's enabled state as the selection state.
                if(tDatas.Choose)
                {
                    child.GetComponent<UISprite>().enabled = true;
                }
                else
                {
                    child.GetComponent<UISprite>().enabled = false;
                }
            }
            else if (child.name == "LabelName")
            {
                child.GetComponent<UILabel>().text = tDatas.Name;
                HRSceneManager.GetInstance().SetPublicLabelColor(child.GetComponent<UILabel>(), tNumberCard);
            }
            else if (child.name == "LabelExp")
            {
                child.GetComponent<UILabel>().text = tDatas.AllExp.ToString();
            }
            else if (child.gameObject.name == "GroupData")
            {
                // The GroupData child is filled by the logic class from the entry's Id.
                HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCardData(child.gameObject, tDatas.Id);
            }
            else if (child.gameObject.name == "SpriteType")
            {
                tUISpriteType = child.GetComponent<UISprite>();
            }
            else if (child.gameObject.name == "LabelType")
            {
                tUILabelType = child.GetComponent<UILabel>();
            }
            else if (child.gameObject.name == "LabelGrade")
            {
                Tlabelgrade = child.GetComponent<UILabel>();
            }
            else if (child.gameObject.name == "BtnGoodsData")
            {
                tUISpriteGoods = child.GetComponent<UISprite>();
            }
        }

        // Full general data is fetched by the entry's Id for the grade, icon, level and camp shown
        // below.
        PublicClass.MilitaryGeneralData tMilitaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(tDatas.Id);

        // The grade label shows "+n" from the general data, for example "+3", when the entry's
        // LvUp is above 0, and is blank otherwise.
        if (tDatas.LvUp > 0)
        {
            Tlabelgrade.text = string.Format("+{0}", tMilitaryGeneralData.LvUp);
        }
        else
        {
            Tlabelgrade.text = string.Empty;
        }

        int tNumberPif = HRLogicTips.GetInstance().GetPropsImageIDForID(tMilitaryGeneralData.GeneralId, MakeAssetType.PropIcon);

        // GeneralIds of 99990 and above are shown as the hero type, with the icon id replaced by
        // the role icon chosen from that role's sex and star. Moster equal to 1 gives the monster
        // type, and anything else gives the general type.
        if (tMilitaryGeneralData.GeneralId >= 99990)
        {
            HRSceneManager.GetInstance().SetPublicIconType(tUISpriteType, tUILabelType, ((int)PublicClass.ICONTYPE.Hero));

            tNumberPif = HRLogicRole.GetInstance().GetRoleIconImageId(HRLogicRole.GetInstance().GetRoleSexById(tMilitaryGeneralData.GeneralId), tMilitaryGeneralData.Star);
        }
        else if (tMilitaryGeneralData.Moster == 1)
        {
            HRSceneManager.GetInstance().SetPublicIconType(tUISpriteType, tUILabelType, ((int)PublicClass.ICONTYPE.Monster));
        }
        else
        {
            HRSceneManager.GetInstance().SetPublicIconType(tUISpriteType, tUILabelType, ((int)PublicClass.ICONTYPE.General));
        }

        // Draws the card on the BtnGoodsData sprite using the chosen icon id and the colour value
        // worked out above.
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCard(tUISpriteGoods, tMilitaryGeneralData.GeneralId, tNumberPif, tNumberCard, tMilitaryGeneralData.Lv, tMilitaryGeneralData.Camp);
    }

    /// <summary>
    /// UI事件覆盖函数
    /// </summary>
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }

        if (clickBtn.name.Equals("BtnSell")) //出售
        {
            // BtnSell opens the sell scene on top; BtnBack posts the notification that makes this
            // scene close itself.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralSell), PANELTYPE.PanelBoxNoEffect);
        }

        else if (clickBtn.name.Equals("BtnBack"))//返回
        {
            NotificationCenter.DefaultCenter().PostNotification(null, "DestroyThisGrnrealChooseStrengthenScene");
        }

        // Row buttons are checked in a separate chain after the sell and back checks.
        if (clickBtn.name == "BtnGoodsData")
        {
            int tIDName = 0;
            // BtnGoodsData sits two levels below the row, whose name is its index; if parsing
            // fails, tIDName stays 0.
            int.TryParse(clickBtn.transform.parent.parent.name, out tIDName);

            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + tIDName + "物体名字叫" + tIDName);
            }

            HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.General, mListMilitaryGeneralStrengthenData[tIDName].GeneralId, 1);
        }
        else if (clickBtn.name == "BtnMilitaryData")
        {
            int tIDName = 0;
            // BtnMilitaryData is a direct child of the row, so its parent's name is the index.
            int.TryParse(clickBtn.transform.parent.name, out tIDName);

            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + tIDName + "物体名字叫" + tIDName);
            }

            UISprite tUISpriteType = null;
            // Finds the row's SpriteHook; its enabled state decides whether this click selects or
            // deselects the entry.
            Transform[] tTran = clickBtn.transform.parent.GetComponentsInChildren<Transform>(true);

            foreach (Transform child in tTran)
            {
                if (child.gameObject.name == "SpriteHook")
                {
                    tUISpriteType = child.GetComponent<UISprite>();
                }
            }

            if (tUISpriteType.enabled)
            {
                /// 选中就取消
                tUISpriteType.enabled = false;

                /// 修改数据
                HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(false, mListMilitaryGeneralStrengthenData[tIDName].Id);
            }
            else
            {
                int tNumberChooseEd = 0;

                // Reloads the list from the logic so the count below includes changes made since
                // the last rebuild.
                mListMilitaryGeneralStrengthenData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();

                for (int i = 0; i < mListMilitaryGeneralStrengthenData.Count; i++)
                {
                    if (mListMilitaryGeneralStrengthenData[i].Choose)
                    {
                        tNumberChooseEd += 1;
                    }
                }
                
                // With six entries already chosen, a warning is shown and the hook and data stay
                // unchanged; with five, the sixth is accepted.
                if (tNumberChooseEd >= 6)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIEquipmentTextError2"));
                }
                else
                {
                    /// 未选中就选上
                    tUISpriteType.enabled = true;

                    /// 修改数据
                    HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, mListMilitaryGeneralStrengthenData[tIDName].Id);
                }
            }

            // Posted on both the select and the deselect path, so the bottom label always reflects
            // the new count.
            NotificationCenter.DefaultCenter().PostNotification(null, "InitDataStrengthenChoose");
        }
    }
}
