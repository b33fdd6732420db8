/*
 * Shows an introduction window with five tabs, one per SOULSTATE. Each tab sets a pearl icon, a
 * localized name and introduction, and a three-column grid of rule items built from a list loaded
 * once from HRXmlSoulSystem. On scene data init the panels and labels are located, the OfTrue tab
 * is marked selected and its grid is built, and then the type, icon and text are set for OfTrue.
 * Each tab click runs a fixed sequence: move the selection highlight, store the new type, refresh
 * the text and icon, and rebuild the grid. Every grid item is named with its rule id, and a click
 * on its BtnRule reads that name back to open the rule's information view.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

//----------------------------------------------------------------------------
// 系        列：证道系统
// 内        容：证道介绍窗口
//----------------------------------------------------------------------------
public class HRSceneSoulIntroduction : GTScene
{
    /// <summary>
    /// Found by name in SearchForGameObject; CreateRule resets its scroll view after every rebuild,
    /// so it must be set before any grid is built.
    /// </summary>
    private UIPanel                                 mPanelMove;
    private UIScrollView                            mPanelMoveView;
    /// <summary>
    /// Hidden template row: CreateRule clones it under its own parent for each rule, while the
    /// template itself stays inactive.
    /// </summary>
    private GameObject                              mItem;
    /// <summary>
    /// The currently selected tab button. Its collider stays disabled while it is selected, and
    /// SetMenuBtnActive goes through its parent to reach all five tab buttons.
    /// </summary>
    private WUILabelButton                          mBtnLastMenu;
    private UILabel                                 mLabelCurrentPearlName;
    private UILabel                                 mLabelPearlIntroduction;
    private UISprite                                mSpritePearl;
    private string                                  mSpritePearlName;
    /// <summary>
    /// Decides which icon and which localization keys SetSpritePearlName and
    /// UpDateSoulIntroductionWindowInfo apply; it is changed only through AssignCurrentMenuType.
    /// </summary>
    private PublicClass.SOULSTATE                   mCurrentMenuType = PublicClass.SOULSTATE.OfTrue;
    /// <summary>
    /// The rule lists for the five tabs are replaced by HRXmlSoulSystem's lists in
    /// SearchForGameObject and are reused on every tab switch without being reloaded.
    /// </summary>
    private List<PublicClass.XmlRuleNameData>       mListOfTrueData = new List<PublicClass.XmlRuleNameData>();
    private List<PublicClass.XmlRuleNameData>       mListVirtualCentsData = new List<PublicClass.XmlRuleNameData>();
    private List<PublicClass.XmlRuleNameData>       mListYuenSinData = new List<PublicClass.XmlRuleNameData>();
    private List<PublicClass.XmlRuleNameData>       mListWangXianData = new List<PublicClass.XmlRuleNameData>();
    private List<PublicClass.XmlRuleNameData>       mListEmperorXianData = new List<PublicClass.XmlRuleNameData>();

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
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
        // Buttons reported by the base scene reach the same handler as the rule buttons, which
        // CreateRule wires to it directly.
        DealClickUIButton(click);
    }

    //-----------------------------------------------------------------
    //功能:    刷新场景。
    //-----------------------------------------------------------------
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    //-----------------------------------------------------------------
    //功能:    初始化者窗口路径。
    //-----------------------------------------------------------------
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetMsgOverFlag(true);
        SetScenePath("UI/SoulSystem/PanelSoulIntroduction.prefab");
    }

    //-----------------------------------------------------------------
    //功能:    是否请求消息。
    //-----------------------------------------------------------------
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
    }

    //-----------------------------------------------------------------
    //功能:    初始化窗口中欲显示的数据。
    //-----------------------------------------------------------------
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // Order matters here. SearchForGameObject finds the labels and sprite that the next two
        // calls write to, and InitSoulIntroductionWindowInfo stores the type that the text update
        // then reads.
        if (mUI != null)
        {
            SearchForGameObject();
            InitSoulIntroductionWindowInfo();
            UpDateSoulIntroductionWindowInfo();
        }
        else if (DebugLogSwitch.Equals(true))
        {
            Debug.LogError("mUI is null");
        }
    }

    //-----------------------------------------------------------------
    //功能:    查找窗口的物体。
    //-----------------------------------------------------------------
    private void SearchForGameObject()
    {
        mItem = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove/Items/Item").gameObject;
        // The template is hidden so that only its clones appear in the grid.
        mItem.SetActive(false);
        //加载进来，动态生成九颗珠子的规则XmlRuleSoulData
        mListOfTrueData = HRXmlSoulSystem.GetInstance().GetListOfTrueData();
        mListVirtualCentsData = HRXmlSoulSystem.GetInstance().GetListVirtualCentsData();
        mListYuenSinData = HRXmlSoulSystem.GetInstance().GetListYuenSinData();
        mListWangXianData = HRXmlSoulSystem.GetInstance().GetListWangXianData();
        mListEmperorXianData = HRXmlSoulSystem.GetInstance().GetListEmperorXianData();
        UIPanel panelMoveScroll = null;
        UIPanel panelPearlWindow = null;
        // Panels are matched by exact GameObject name. If the menu or show panel is not found, its
        // variable stays null and its setup block below is skipped.
        UIPanel[] panelScrolls = mUI.GetComponentsInChildren<UIPanel>();
        foreach (UIPanel each in panelScrolls)
        {
            if (each.name.Equals("PanelMenu"))
            {
                panelMoveScroll = each;
            }
            else if (each.name.Equals("PanelMove"))
            {
                mPanelMove = each;
            }
            else if (each.name.Equals("PanelShow"))
            {
                panelPearlWindow = each;
            }
        }

        if (panelMoveScroll != null)
        {
            UIScrollView panelMoveUIScrollView = panelMoveScroll.GetComponent<UIScrollView>();
            if (panelMoveUIScrollView != null)
            {
                // Returns the tab menu's scroll view to its starting position when the window
                // opens.
                panelMoveUIScrollView.ResetPosition();
            }
            WUILabelButton btn = PublicFunction.GetComponentByLocalPath<WUILabelButton>(panelMoveScroll.gameObject, "BtnOfTrue");
            if (btn != null)
            {
                // BtnOfTrue starts as the selected tab, matching the OfTrue type set right after
                // this method. Its collider is turned off so it can't be clicked while selected,
                // which is the same rule SetMenuBtnActive keeps for later selections.
                mBtnLastMenu = btn;
                btn.SetLabel(true);
            }

            BoxCollider btnBoxCollider = mBtnLastMenu.GetComponent<BoxCollider>();
            if (btnBoxCollider != null)
            {
                btnBoxCollider.enabled = false;
            }
        }

        if (panelPearlWindow != null)
        {
            mLabelCurrentPearlName = PublicFunction.GetComponentByLocalPath<UILabel>(panelPearlWindow.gameObject, "GroupCurrentPearl/LabelCurrentPearlName");
            mLabelPearlIntroduction = PublicFunction.GetComponentByLocalPath<UILabel>(panelPearlWindow.gameObject, "GroupMove/LabelPearlIntroduction");
            mSpritePearl = PublicFunction.GetComponentByLocalPath<UISprite>(panelPearlWindow.gameObject, "GroupCurrentPearl/SpritePearl");
        }

        // The OfTrue grid is built here, before the type is stored, so the window opens with grid,
        // icon and text all on OfTrue.
        CreateRule(mListOfTrueData);
    }

    //-----------------------------------------------------------------
    //功能:    初始化界面信息。
    //-----------------------------------------------------------------
    private void InitSoulIntroductionWindowInfo()
    {
        // The type is stored first because SetSpritePearlName and the later text update both
        // switch on it.
        AssignCurrentMenuType(PublicClass.SOULSTATE.OfTrue);
        SetSpritePearlName();
    }

    //-----------------------------------------------------------------
    //功能:    根据现在的菜单的类型，改变珠子的名字。
    //-----------------------------------------------------------------
    private void SetSpritePearlName()
    {
        if (mSpritePearl != null)
        {
            // Each of the five states maps to its own fixed icon id. A state outside these cases
            // leaves the sprite as it was.
            switch (mCurrentMenuType)
            {
                case PublicClass.SOULSTATE.OfTrue:
                    HRSceneManager.GetInstance().SetPublicIconImage(0, mSpritePearl, 10001, null, 0, true);
                    break;
                case PublicClass.SOULSTATE.VirtualCents:
                    HRSceneManager.GetInstance().SetPublicIconImage(0, mSpritePearl, 10002, null, 0, true);
                    break;
                case PublicClass.SOULSTATE.YuenSin:
                    HRSceneManager.GetInstance().SetPublicIconImage(0, mSpritePearl, 10003, null, 0, true);
                    break;
                case PublicClass.SOULSTATE.WangXian:
                    HRSceneManager.GetInstance().SetPublicIconImage(0, mSpritePearl, 10004, null, 0, true);
                    break;
                case PublicClass.SOULSTATE.EmperorXian:
                    HRSceneManager.GetInstance().SetPublicIconImage(0, mSpritePearl, 10005, null, 0, true);
                    break;
            }
        }
    }

    //-----------------------------------------------------------------
    //功能:    更新窗口信息。
    //-----------------------------------------------------------------
    private void UpDateSoulIntroductionWindowInfo()
    {
        // Picks the localization key pair for the current tab's name and introduction; a type with
        // no case leaves both labels unchanged.
        switch (mCurrentMenuType)
        {
            case PublicClass.SOULSTATE.OfTrue:
                AssignSoulNameAndIntroduction("UISoulSystemLabelBtnOfTrue", "UISoulIntroductionLabelOfTrueIntro");
                break;
            case PublicClass.SOULSTATE.VirtualCents:
                AssignSoulNameAndIntroduction("UISoulSystemLabelVirtualCents", "UISoulIntroductionLabelVirtualCentsIntro");
                break;
            case PublicClass.SOULSTATE.YuenSin:
                AssignSoulNameAndIntroduction("UISoulSystemLabelYuenSin", "UISoulIntroductionLabelYuenSinIntro");
                break;
            case PublicClass.SOULSTATE.WangXian:
                AssignSoulNameAndIntroduction("UISoulSystemLabelWangXian", "UISoulIntroductionLabelWangXianIntro");
                break;
            case PublicClass.SOULSTATE.EmperorXian:
                AssignSoulNameAndIntroduction("UISoulSystemLabelEmperorXian", "UISoulIntroductionLabelEmperorXianIntro");
                break;
        }
    }

    //-----------------------------------------------------------------
    //功能:    动态生成珠子的规则。
    //-----------------------------------------------------------------
    private void CreateRule(List<PublicClass.XmlRuleNameData> ruleList)
    {
        // Runs before any clone for this list is made and receives the container together with the
        // template. Every call, including each tab switch, goes through this step first.
        PublicFunction.DestoryTargeAllChildren(mItem.transform.parent.gameObject, mItem);
        for (int n = 0; n < ruleList.Count; n++)
        {
            PublicClass.XmlRuleNameData data = ruleList[n];
            // Attributes are looked up by rule id, and their fields are read below without a null
            // check, so every listed RuleId must resolve.
            PublicClass.XmlRuleAttributeData attributeData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(data.RuleId);
            GameObject obj = (GameObject)Instantiate(mItem);
            obj.transform.parent = mItem.transform.parent;
            obj.transform.localScale = Vector2.one;
            float x = 0;
            float y = 0;
            // Lays out three items per row: the columns sit at x -180, 0 and 180, and row r (r = n
            // / 3) sits at y = -150 - 140 * r. For n = 2, (n+1)%3 is 0, so x = 180 and pos = 1
            // gives y = -150. For n = 3, x = -180 + 180 * 0 = -180 and pos = 1 gives y = -290,
            // which starts the second row.
            if (((n + 1) % 3) == 0)
            {
                x = 180;
                int pos = (n + 1) / 3;
                y = -150 - 140 * (pos - 1);
            }
            else
            {
                x = -180 + 180 * ((float)((n + 1) % 3) - 1);
                int pos = (n + 1) / 3;
                y = -150 - 140 * (pos);
            }
            obj.transform.localPosition = new Vector2(x, y);
            obj.SetActive(true);
            UISprite spriteRule = PublicFunction.GetComponentByLocalPath<UISprite>(obj, "BtnRule/SpriteRule");
            UILabel labelRuleLevel = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "LabelRuleLevel");
            UILabel labelRuleName = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "LabelRuleName");
            UIEventListener btnRule = PublicFunction.GetComponentByLocalPath<UIEventListener>(obj, "BtnRule");
            if (spriteRule != null)
            {
                HRSceneManager.GetInstance().SetPublicIconImage(attributeData.RuleId, spriteRule, attributeData.ImageId, null, 1, true);
            }
            if (labelRuleLevel != null)
            {
                // The level number is inserted into the shared localized level format.
                labelRuleLevel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), attributeData.Level);
            }
            if (labelRuleName != null)
            {
                labelRuleName.text = attributeData.Name;
                int stars = attributeData.Stars;
                // The star count is lowered by one before StarConditions, and the value it returns
                // sets the name label's color.
                stars -= 1;
                //判断超越阶数
                stars = PublicFunction.StarConditions(stars);

                HRSceneManager.GetInstance().SetPublicLabelColor(labelRuleName, stars);
            }
            if (btnRule != null)
            {
                // Rule buttons call DealClickUIButton directly, and it handles them in its BtnRule
                // branch.
                btnRule.onClick = DealClickUIButton;
            }
            // The clone is named with its rule id. The BtnRule branch parses this name from the
            // button's parent to tell which rule was clicked.
            obj.name = attributeData.RuleId.ToString();
        }
        // mPanelMove is located in SearchForGameObject, so this rebuild depends on that search
        // having run first.
        mPanelMove.GetComponent<UIScrollView>().ResetPosition();
    }

    //-----------------------------------------------------------------
    //功能:    将名称，和介绍分配到UI。
    //-----------------------------------------------------------------
    private void AssignSoulNameAndIntroduction(string nameKey, string introKey)
    {
        if (mLabelCurrentPearlName != null)
        {
            mLabelCurrentPearlName.text = PLocalization.Localize(nameKey);
        }
        if (mLabelPearlIntroduction != null)
        {
            mLabelPearlIntroduction.text = PLocalization.Localize(introKey);
        }
    }

    //-----------------------------------------------------------------
    //功能:    根据选择的标签，改变菜单规则。
    //-----------------------------------------------------------------
    private void SetMenuBtnActive(GameObject btn)
    {
        // Deselects the old tab: its label state is cleared and its collider is re-enabled so it
        // can be clicked again.
        if (mBtnLastMenu != null)
        {
            mBtnLastMenu.SetLabel(false);
            BoxCollider btnBoxCollider = mBtnLastMenu.GetComponent<BoxCollider>();
            if (btnBoxCollider != null)
            {
                btnBoxCollider.enabled = true;
            }
        }

        // All five effect labels are found as siblings of the previous tab, which needs
        // mBtnLastMenu to be set on entry. All of them are hidden before the new tab's effect is
        // shown.
        UILabel labelEmperorXian = PublicFunction.GetComponentByLocalPath<UILabel>(mBtnLastMenu.transform.parent.gameObject, "BtnEmperorXian/LabelEffect");
        UILabel labelWangXian = PublicFunction.GetComponentByLocalPath<UILabel>(mBtnLastMenu.transform.parent.gameObject, "BtnWangXian/LabelEffect");
        UILabel labelYuenSin = PublicFunction.GetComponentByLocalPath<UILabel>(mBtnLastMenu.transform.parent.gameObject, "BtnYuenSin/LabelEffect");
        UILabel labelVirtualCents = PublicFunction.GetComponentByLocalPath<UILabel>(mBtnLastMenu.transform.parent.gameObject, "BtnVirtualCents/LabelEffect");
        UILabel labelOfTrue = PublicFunction.GetComponentByLocalPath<UILabel>(mBtnLastMenu.transform.parent.gameObject, "BtnOfTrue/LabelEffect");
        labelEmperorXian.gameObject.SetActive(false);
        labelWangXian.gameObject.SetActive(false);
        labelYuenSin.gameObject.SetActive(false);
        labelVirtualCents.gameObject.SetActive(false);
        labelOfTrue.gameObject.SetActive(false);
        // Cleared so that a null btn leaves no tab selected.
        mBtnLastMenu = null;

        if (btn != null)
        {
            mBtnLastMenu = btn.GetComponent<WUILabelButton>();
            if (mBtnLastMenu != null)
            {
                mBtnLastMenu.SetLabel(true);
                UILabel labelEffect = PublicFunction.GetComponentByLocalPath<UILabel>(mBtnLastMenu.gameObject, "LabelEffect");
                labelEffect.gameObject.SetActive(true);
            }
            BoxCollider btnBoxCollider = btn.GetComponent<BoxCollider>();
            if (btnBoxCollider != null)
            {
                // The selected tab's collider is disabled, so clicking the current tab again does
                // nothing until another tab is chosen.
                btnBoxCollider.enabled = false;
            }
        }
    }

    //-----------------------------------------------------------------
    //功能:    分配现在状态的枚举字符串。
    //-----------------------------------------------------------------
    private void AssignCurrentMenuType(PublicClass.SOULSTATE type)
    {
        mCurrentMenuType = type;
    }

    //-----------------------------------------------------------------
    //功能:    处理按钮点击事件。
    //-----------------------------------------------------------------
    private void DealClickUIButton(GameObject btn)
    {
        // Every tab branch follows the same order: highlight, store the type, then refresh the
        // text, icon and grid, which read the stored type or the matching list.
        if (btn.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (btn.name.Equals("BtnOfTrue"))
        {
            SetMenuBtnActive(btn);
            AssignCurrentMenuType(PublicClass.SOULSTATE.OfTrue);
            UpDateSoulIntroductionWindowInfo();
            SetSpritePearlName();
            CreateRule(mListOfTrueData);
        }
        else if (btn.name.Equals("BtnVirtualCents"))
        {
            SetMenuBtnActive(btn);
            AssignCurrentMenuType(PublicClass.SOULSTATE.VirtualCents);
            UpDateSoulIntroductionWindowInfo();
            SetSpritePearlName();
            CreateRule(mListVirtualCentsData);
        }
        else if (btn.name.Equals("BtnYuenSin"))
        {
            SetMenuBtnActive(btn);
            AssignCurrentMenuType(PublicClass.SOULSTATE.YuenSin);
            UpDateSoulIntroductionWindowInfo();
            SetSpritePearlName();
            CreateRule(mListYuenSinData);
        }
        else if (btn.name.Equals("BtnWangXian"))
        {
            SetMenuBtnActive(btn);
            AssignCurrentMenuType(PublicClass.SOULSTATE.WangXian);
            UpDateSoulIntroductionWindowInfo();
            SetSpritePearlName();
            CreateRule(mListWangXianData);
        }
        else if (btn.name.Equals("BtnEmperorXian"))
        {
            SetMenuBtnActive(btn);
            AssignCurrentMenuType(PublicClass.SOULSTATE.EmperorXian);
            UpDateSoulIntroductionWindowInfo();
            SetSpritePearlName();
            CreateRule(mListEmperorXianData);
        }
        else if (btn.name.Equals("BtnRule"))
        {
            int result = 0;
            // The button's parent is a grid clone that CreateRule named with its rule id. A name
            // that is not an integer leaves the click ignored.
            if (int.TryParse(btn.transform.parent.name, out result).Equals(true))
            {
                // Opens the information view for the parsed rule, with FromSoulIntro as the
                // opening way and no string argument.
                HRLogicSoulSystem.GetInstance().OpenSoulInformationView(PublicClass.OPENSOULINFOWAY.FromSoulIntro, result, (string)null);
            }
        }
    }
}
