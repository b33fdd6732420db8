/*
 * Fills a popup about a single soul rule (star row, icon, name, type, level and an attribute
 * bonus) and routes its buttons. How the popup was opened, read from HRLogicSoulSystem, drives
 * everything: whether the rule data is looked up by rule id or by IdOnly, which button group is
 * shown, the button captions, and what the left and right buttons do. OnInitSceneData runs its
 * steps in a fixed order. It finds the widgets, loads the data into mXmlRuleAttributeData, fills
 * the widgets from it, and finally writes the IdOnly into the writable group's name. Star clones
 * are tracked in mListSpriteStar so that a later fill can destroy them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Text = Localization;
using ZalveFen;

public class HRSceneSoulInformation : GTScene
{
    //五个基本属性的UILabel
    private UILabel mLabelRuleName = null;
    private UILabel mLabelRuleType = null;
    private UILabel mLabelRuleLevel = null;
    /// <summary>
    /// Its position is not fixed in the prefab. InitSoulInfoWindowInfo moves it so that it sits
    /// just to the right of mLabelAttriDescriptionName.
    /// </summary>
    private UILabel mLabelAttriDescriptionValue = null;
    private UILabel mLabelAttriDescriptionName = null;
    //"★"的字符贴图UISprite
    private UISprite mSpriteStar = null;
    //"★"字符贴图的父级Table
    private Transform mGroupStars = null;
    //可操作的Window的内容
    private Transform mGroupCanWrite = null;
    //专属技能图标图片
    private UISprite mSpriteRule = null;
    //专属技能品质框图片
    private UISprite mSpriteQuality = null;
    //根据传入的RuleId和IdOnly值计算出该专属技能下的ATTRIID
    private PublicClass.XmlRuleAttributeData mXmlRuleAttributeData = new PublicClass.XmlRuleAttributeData();
    //存储克隆出来的SpriteStar
    private List<GameObject> mListSpriteStar = new List<GameObject>();

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        //关掉协同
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

    /// <summary>
    /// Base handling runs first. The real dispatch happens in DealClickUIButton, which switches on
    /// the clicked GameObject's name.
    /// </summary>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // A fresh empty data object replaces the previous rule's values. If
        // GetXmlRuleAttributeData hits its default case, later steps then read this empty object
        // instead of stale data.
        mXmlRuleAttributeData = new PublicClass.XmlRuleAttributeData();
        mListSpriteStar.Clear();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetMsgOverFlag(true);
        //设置场景资源目录
        SetScenePath("UI/SoulSystem/PanelSoulInformation.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // The order matters. Filling needs both the widgets and the data, and
        // UpDateSoulInfoWindowInfo needs the mGroupCanWrite found during the search. When mUI is
        // null nothing is filled, and the error is logged only while DebugLogSwitch is true.
        if (mUI != null)
        {
            //查找所有游戏对象
            SearchForGameObject();
            //通过RuleId和IdOnly查找相应的专属技能数据
            GetXmlRuleAttributeData();
            //每次进入进行初始化
            InitSoulInfoWindowInfo();
            //刷新专属技能信息
            UpDateSoulInfoWindowInfo();
        }
        else { if (DebugLogSwitch.Equals(true)) { Debug.LogError("mUI is null"); } }
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
        //专属技能升级成功后刷新信息
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneInitSoulInfoData");
    }

    /// <summary>
    /// 通过传进来的RuleId和IdOnly获取XML中的数据
    /// </summary>
    private void GetXmlRuleAttributeData()
    {
        //打开专属技能的途径分三种
        switch (HRLogicSoulSystem.GetInstance().GetOpenSoulInfoWay())
        {
            // The intro entry describes a rule by its rule id alone, so the data comes from the
            // rule-id lookup. The other three entries hold a specific owned instance and look it
            // up by IdOnly.
            case PublicClass.OPENSOULINFOWAY.FromSoulIntro:
                //根据传入的RuleId计算出该专属技能的AttriId
                mXmlRuleAttributeData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(HRLogicSoulSystem.GetInstance().GetRuleId());
                break;
            case PublicClass.OPENSOULINFOWAY.FromSoulList:
            case PublicClass.OPENSOULINFOWAY.FromSoulBag:
            case PublicClass.OPENSOULINFOWAY.FromEquipSoul:
                //根据传入的IdOnly计算出该专属技能的AttriId
                mXmlRuleAttributeData = HRXmlSoulSystem.GetInstance().GetRuleAttriDataByIdOnly(HRLogicSoulSystem.GetInstance().GetIdOnly);
                break;
            // An unknown entry leaves mXmlRuleAttributeData as it was, which is normally the empty
            // object from OnRefreshData or the field initializer.
            default:
                break;
        }
    }

    /// <summary>
    /// 查找物体
    /// </summary>
    private void SearchForGameObject()
    {
        // Every later path is resolved relative to the first UIPanel under mUI. If there is none,
        // all widget fields stay null and every later fill step skips its widget.
        UIPanel uiPanel = mUI.GetComponentInChildren<UIPanel>();
        if (uiPanel == null) { return; }
        Transform mGroupReadOnly = null;
        Transform mGroupCanvWrite = null;
        //遍历父级Panel底下的所有子集
        for (int i = 0; i < uiPanel.transform.childCount; i++)
        {
            Transform trans = uiPanel.transform.GetChild(i);
            // The writable group is kept both locally, for the visibility switch below, and in the
            // field, for UpDateSoulInfoWindowInfo.
            if (trans.name.Equals("GroupCanWrite")) { mGroupCanvWrite = trans; this.mGroupCanWrite = trans; }
            else if (trans.name.Equals("GroupReadOnly")) { mGroupReadOnly = trans; }
        }
        //如果是从强化界面或背包进入
        switch (HRLogicSoulSystem.GetInstance().GetOpenSoulInfoWay())
        {
            // Owned rules opened from the list or bag show the writable group and hide the
            // read-only one. The left caption becomes upgrade and the right becomes close, which
            // matches what DealClickUIButton does for these entries.
            case PublicClass.OPENSOULINFOWAY.FromSoulList: case PublicClass.OPENSOULINFOWAY.FromSoulBag:
                if (mGroupCanvWrite != null)
                {
                    mGroupCanvWrite.gameObject.SetActive(true);
                    mGroupReadOnly.gameObject.SetActive(false);
                    //替换左右按钮下的文字
                    UILabel label1 = PublicFunction.GetComponentByLocalPath<UILabel>(uiPanel.gameObject, "GroupCanWrite/BtnLeft/Label");
                    UILabel label2 = PublicFunction.GetComponentByLocalPath<UILabel>(uiPanel.gameObject, "GroupCanWrite/BtnRight/Label");
                    if (label1 != null) { label1.text = PLocalization.Localize("UISoulBagLabelBtnUpLevel"); }
                    if (label2 != null) { label2.text = PLocalization.Localize("UISoulInformationLabelBtnClose"); }
                }
                break;
            //如果是从介绍界面进入
            case PublicClass.OPENSOULINFOWAY.FromSoulIntro:
                // The intro view shows only the read-only group. The writable group is found again
                // by its path and hidden, so the upgrade buttons cannot be clicked.
                if (mGroupReadOnly != null)
                {
                    mGroupReadOnly.gameObject.SetActive(true);
                    Transform groupRight = PublicFunction.GetComponentByLocalPath<Transform>(uiPanel.gameObject, "GroupCanWrite");
                    if (groupRight != null) { groupRight.gameObject.SetActive(false); }
                }
                break;
            //如果是从卡牌界面进入
            case PublicClass.OPENSOULINFOWAY.FromEquipSoul:
                // From the equip view only the read-only group is hidden, and the writable group
                // keeps its prefab state. The left caption becomes change rule and the right
                // becomes upgrade, matching DealClickUIButton.
                if (mGroupReadOnly != null)
                {
                    mGroupReadOnly.gameObject.SetActive(false);
                    UILabel label1= PublicFunction.GetComponentByLocalPath<UILabel>(uiPanel.gameObject, "GroupCanWrite/BtnLeft/Label");
                    UILabel label2 = PublicFunction.GetComponentByLocalPath<UILabel>(uiPanel.gameObject, "GroupCanWrite/BtnRight/Label");
                    if (label1 != null ) { label1.text = PLocalization.Localize("UISoulInformationLabelBtnChangeRule"); }
                    if (label2 != null ) { label2.text = PLocalization.Localize("UISoulBagLabelBtnUpLevel"); }
                }
                break;
            default: break;
        }
        //左侧内容的组件
        mSpriteStar = PublicFunction.GetComponentByLocalPath<UISprite>(uiPanel.gameObject, "GroupLeft/GroupStars/SpriteStar");
        mSpriteRule = PublicFunction.GetComponentByLocalPath<UISprite>(uiPanel.gameObject, "GroupLeft/GroupRule/SpriteRule");
        mSpriteQuality = PublicFunction.GetComponentByLocalPath<UISprite>(uiPanel.gameObject, "GroupLeft/GroupRule/SpriteQuality");
        // The star sprite is only a template. It is hidden and moved up to the parent of
        // GroupStars, so the grid's Reposition lays out only the active clones and the template
        // stays outside the stars group.
        if (mSpriteStar != null)
        {
            //存储原先星级的父级Table
            this.mGroupStars = mSpriteStar.transform.parent;
            //禁用原先的星级Sprite
            mSpriteStar.gameObject.SetActive(false);
            //将原先的星级Sprite临时重设父级以免被删除
            mSpriteStar.transform.parent = mGroupStars.parent;
        }

        //右侧内容的组件
        mLabelRuleName = PublicFunction.GetComponentByLocalPath<UILabel>(uiPanel.gameObject, "LabelRuleName");
        // LabelRuleName is looked up at the panel root, while the remaining right-side labels are
        // looked up under GroupRight.
        mLabelRuleType = PublicFunction.GetComponentByLocalPath<UILabel>(uiPanel.gameObject, "GroupRight/LabelRuleType");
        mLabelRuleLevel = PublicFunction.GetComponentByLocalPath<UILabel>(uiPanel.gameObject, "GroupRight/LabelRuleLevel");
        mLabelAttriDescriptionValue = PublicFunction.GetComponentByLocalPath<UILabel>(uiPanel.gameObject, "GroupRight/LabelAttriDescriptionValue");
        mLabelAttriDescriptionName = PublicFunction.GetComponentByLocalPath<UILabel>(uiPanel.gameObject, "GroupRight/LabelAttriDescriptionName");
    }

    /// <summary>
    /// 初始化Window的信息
    /// </summary>
    private void InitSoulInfoWindowInfo()
    {
        // Every fill step depends on the data object. Each widget is then checked separately, so a
        // missing widget skips only its own part.
        if (mXmlRuleAttributeData != null)
        {
            #region 左侧内容
            //星星图片
            if (mSpriteStar != null)
            {
                // One active clone is made per star. For example, Stars = 3 gives three clones
                // under mGroupStars, while Stars of 0 or less gives none because the clone loop
                // never runs.
                CloneSpriteStar(mSpriteStar.gameObject, mXmlRuleAttributeData.Stars);
                ResetSpriteStarsPostion(mGroupStars);
            }
            //专属技能图标图片
            if (mSpriteRule != null && mSpriteQuality != null)
            {
                // Both icon sprites must be present. The grade passed in is zero-based, so a
                // 3-star rule passes 2.
                HRSceneManager.GetInstance().SetPublicIconImage(mXmlRuleAttributeData.ImageId, mSpriteRule, mXmlRuleAttributeData.RuleId,null, mXmlRuleAttributeData.Stars - 1);
            }
            #endregion

            #region 右侧内容
            //该专属技能下属性说明名称（究竟是属性值还是经验值）
            string ruleAttriDescription = HRXmlSoulSystem.GetInstance().GetRuleAttriDescriptionByAttriId(mXmlRuleAttributeData.AttriId);
            // When the attribute id has no description, the localized experience caption is used
            // instead.
            if (string.IsNullOrEmpty(ruleAttriDescription))
            {
                ruleAttriDescription = PLocalization.Localize("UISoulInformationLabelExp");
            }
            if (mLabelAttriDescriptionName != null && mLabelAttriDescriptionValue != null)
            {
                mLabelAttriDescriptionName.text = ruleAttriDescription + "：";
                // The value label goes at the name label's x plus its widget width, on the same y
                // and with z 0. For example, a name at x = -100 with width 80 puts the value at x
                // = -20.
                mLabelAttriDescriptionValue.transform.localPosition = new Vector3(mLabelAttriDescriptionName.transform.localPosition.x + mLabelAttriDescriptionName.width, mLabelAttriDescriptionName.transform.localPosition.y, 0);
                //根据打开专属技能的途径来赋值
                switch (HRLogicSoulSystem.GetInstance().GetOpenSoulInfoWay())
                {
                    //从背包，强化界面进入时
                    case PublicClass.OPENSOULINFOWAY.FromSoulList: case PublicClass.OPENSOULINFOWAY.FromSoulBag:
                        // The value is shown with a leading plus sign, so an AttriValue of 25
                        // displays as "+25".
                        mLabelAttriDescriptionValue.text = "+" + mXmlRuleAttributeData.AttriValue.ToString();
                        break;
                    //从专属技能介绍界面进入时
                    case PublicClass.OPENSOULINFOWAY.FromSoulIntro:
                        // For rules of type 9 the intro view does not use AttriValue. It shows the
                        // number that GetRuleExpBuyRuleId returns for the rule id instead.
                        if (mXmlRuleAttributeData.Type == 9)
                        {
                            mLabelAttriDescriptionValue.text = "+" + HRXmlSoulSystem.GetInstance().GetRuleExpBuyRuleId(mXmlRuleAttributeData.RuleId).ToString();
                        }
                        else
                        {
                            mLabelAttriDescriptionValue.text = "+" + mXmlRuleAttributeData.AttriValue.ToString();
                        }
                        break;
                    //从装备卡牌界面进入
                    case PublicClass.OPENSOULINFOWAY.FromEquipSoul:
                        mLabelAttriDescriptionValue.text = "+" + mXmlRuleAttributeData.AttriValue.ToString();
                        break;
                    default: break;
                }
            }
            //规则名称
            if (mLabelRuleName != null)
            {
                mLabelRuleName.text = mXmlRuleAttributeData.Name;
                //规则名称颜色
                int star = mXmlRuleAttributeData.Stars - 1;
                star = PublicFunction.StarConditions(star);
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabelRuleName, star);
            }
            //规则类型
            if (mLabelRuleType != null)
            {
                mLabelRuleType.text = HRXmlSoulSystem.GetInstance().GetRuleTypeNameByTypeId(mXmlRuleAttributeData.Type);
            }
            //规则等级
            if (mLabelRuleLevel != null)
            {
                // The level is shown with an "Lv." prefix, so level 12 displays as "Lv.12".
                mLabelRuleLevel.text = "Lv." + mXmlRuleAttributeData.Level.ToString();
            }
            #endregion
        }
    }

    /// <summary>
    /// 更新技能的信息
    /// </summary>
    private void UpDateSoulInfoWindowInfo()
    {
        if (mGroupCanWrite != null && mXmlRuleAttributeData != null)
        {
            // The writable group's name is replaced by the IdOnly as text. For example, IdOnly
            // 1005 renames the group to "1005".
            mGroupCanWrite.name = mXmlRuleAttributeData.IdOnly.ToString();
        }
    }

    /// <summary>
    /// 摧毁存储克隆物体集合内储存的所有克隆物体
    /// </summary>
    private void DestroyAllSpriteStars()
    {
        foreach (GameObject item in mListSpriteStar)
        {
            // DestroyImmediate removes each clone at once rather than at the end of the frame.
            // That way the old stars are gone before the new clones are added and the grid is
            // repositioned.
            UnityEngine.Object.DestroyImmediate(item);
        }
    }

    /// <summary>
    /// 克隆SpriteStars 第一个参数是原物体，第二个参数是克隆的数量
    /// </summary>
    /// <param name="item"></param>
    /// <param name="amount"></param>
    private void CloneSpriteStar(GameObject item, int amount)
    {
        // A null template leaves the existing stars untouched, because the destroy step is never
        // reached.
        if (item == null) { return; }
        //摧毁克隆出来的所有物体
        DestroyAllSpriteStars();
        for (int i = 0; i < amount; i++)
        {
            //克隆出item,并重设父级，设置缩放，坐标等
            GameObject obj = UnityEngine.Object.Instantiate(item) as GameObject;
            // Setting parent keeps the clone's world position. The local scale, rotation and
            // position are therefore reset right after, so each clone starts at the grid origin
            // until Reposition places it.
            obj.transform.parent = mGroupStars.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localPosition = Vector3.zero;
            obj.gameObject.SetActive(true);
            //将新克隆出来的物体存储在集合中
            mListSpriteStar.Add(obj);
        }
    }

    /// <summary>
    /// 重设克隆物体的位置
    /// </summary>
    /// <param name="item"></param>
    private void ResetSpriteStarsPostion(Transform item)
    {
        if (item == null) { return; }
        // Layout happens only when the stars group has a UIGrid. Without one, every clone stays at
        // the local origin.
        UIGrid mUIGrid = item.GetComponent<UIGrid>();
        if (mUIGrid != null) { mUIGrid.Reposition(); }
    }

    /// <summary>
    /// 处理按钮的回调函数
    /// </summary>
    /// <param name="btn"></param>
    private void DealClickUIButton(GameObject btn)
    {
        
        //关闭窗口
        if (btn.name.Equals("BtnClose"))
        {
            // BtnClose and BtnCancel both just close this scene.
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        //关闭窗口
        else if (btn.name.Equals("BtnCancel"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        //如果是左边按钮
        else if (btn.name.Equals("BtnLeft"))
        {
            //从强化界面进入或背包进入
            switch (HRLogicSoulSystem.GetInstance().GetOpenSoulInfoWay())
            {
                // The IdOnly is stored in HRLogicSoulSystem before the level check, so it is saved
                // even when the upgrade is refused. For example, a rule at level 50 only shows the
                // warning, while one at level 49 opens HRSceneSoulUpLevel.
                case PublicClass.OPENSOULINFOWAY.FromSoulList: case PublicClass.OPENSOULINFOWAY.FromSoulBag:
                    //保存该专属技能的IdOnly数据
                    HRLogicSoulSystem.GetInstance().GetIdOnly = this.mXmlRuleAttributeData.IdOnly;
                    if (mXmlRuleAttributeData != null && mXmlRuleAttributeData.Level >= 50)
                    {
                        HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulUpLevelLabelDevourRulePrompt2"));
                        return;
                    }
                    HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulUpLevel), PANELTYPE.PanelBoxNoEffect);
                    break;
                //装备专属技能界面进入
                case PublicClass.OPENSOULINFOWAY.FromEquipSoul:
                    // From the equip view, the left button posts the notification name supplied by
                    // GetRetrnFuntion with argument 1, then closes this popup.
                    NotificationCenter.DefaultCenter().PostNotification(this, HRLogicSoulSystem.GetInstance().GetRetrnFuntion(), 1);
                    GTSceneManager.GetInstance().DestoryScene(this);
                    break;
                default:break;
            }
        }
        else if (btn.name.Equals("BtnRight"))
        {
            //从强化界面进入或背包进入
            switch (HRLogicSoulSystem.GetInstance().GetOpenSoulInfoWay())
            {
                // For list and bag entries the right button only closes the popup.
                case PublicClass.OPENSOULINFOWAY.FromSoulList: case PublicClass.OPENSOULINFOWAY.FromSoulBag:
                    GTSceneManager.GetInstance().DestoryScene(this);
                    break;
                //装备专属技能界面进入
                case PublicClass.OPENSOULINFOWAY.FromEquipSoul:
                    //保存该专属技能的IdOnly数据
                    HRLogicSoulSystem.GetInstance().GetIdOnly = this.mXmlRuleAttributeData.IdOnly;
                    // The right button here applies the same level-50 limit as the left button
                    // does for list and bag entries, warning instead of opening the upgrade scene.
                    if (mXmlRuleAttributeData != null && mXmlRuleAttributeData.Level >= 50)
                    {
                        HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulUpLevelLabelDevourRulePrompt2"));
                        return;
                    }
                    //打开升级专属技能的界面
                    HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulUpLevel), PANELTYPE.PanelBoxNoEffect);
                    break;
                default: break;
            }
        }
    }
}
