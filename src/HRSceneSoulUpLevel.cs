/*
 * Screen for levelling up one soul by consuming other souls as experience. The scene loads the
 * target's data (found by HRLogicSoulSystem's GetIdOnly) and the list of all other souls.
 * SearchForGameObject configures the shared main UI, looks up widgets and lists the candidates
 * three per row. InitUpgradeData draws the target's current state. Item clicks add or remove
 * candidates and call EXPGrowth to preview the resulting experience and level gain. The selection
 * lives in mSelectedRulesList and is mirrored into HRLogicSoulSystem's selected list and hit-rule
 * ids. The confirm button validates, may ask for confirmation through a prompt that answers by
 * notification, and sends the request; the result notification reloads everything.
 */
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;

public class HRSceneSoulUpLevel : GTScene
{
    /// <summary>
    /// Target soul whose Type, Stars, Level, ExpNow and ExpTotal drive every preview; it is
    /// replaced by the XML lookup, so later code checks it for null.
    /// </summary>
    private PublicClass.SoulSystemData mDataMySelf = new PublicClass.SoulSystemData();
    /// <summary>
    /// Candidates chosen for consumption; after changes it is assigned back to HRLogicSoulSystem's
    /// GetSelectedRulesList, and the confirm button reads that property.
    /// </summary>
    private List<PublicClass.SoulSystemData> mSelectedRulesList = new List<PublicClass.SoulSystemData>();
    /// <summary>
    /// Every soul except the target, reversed in place by SearchForGameObject; entry i is drawn in
    /// row i / 3 of the wrap content.
    /// </summary>
    private List<PublicClass.SoulSystemData> mSoulSystemDataList = new List<PublicClass.SoulSystemData>();
    private TweenAlpha[] mArraryTweenAlpha = new TweenAlpha[0];
    /// <summary>
    /// Preview experience: ExpNow plus, for each selected entry, its base exp from
    /// GetRuleExpBuyRuleId plus its AllExp. ExpNow 100 plus one entry with base 50 and AllExp 20
    /// gives 170.
    /// </summary>
    private int mIncreaseEXP;
    /// <summary>
    /// Sum of per-level experience over levels 0 to 49 for the target's type and stars; the confirm
    /// button compares the target's AllExp against it.
    /// </summary>
    private int mExpTotalThisRule;

    public HRSceneSoulUpLevel() { }

    protected override void OnStart()
    {
        base.OnStart();
    }
    
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Clears the shared hit-rule state held by the logic singleton, so selections from this
        // screen do not carry over after it closes.
        HRLogicSoulSystem.GetInstance().ClearListHitRuleStars();
        HRLogicSoulSystem.GetInstance().ClearListHitRuleId();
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
        DealClickUIButton(click);
    }
    
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // Starts each refresh with nothing selected, both locally and in the logic singleton.
        mSelectedRulesList.Clear();
        HRLogicSoulSystem.GetInstance().ClearListHitRuleStars();
        HRLogicSoulSystem.GetInstance().ClearListHitRuleId();
    }
    
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetMsgOverFlag(true);
        // Prefab that is loaded as mUI, the root for every widget path in SearchForGameObject.
        SetScenePath("UI/SoulSystem/PanelSoulUpLevel.prefab");
    }
    
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers must be registered before the prompts and requests below can answer by name.
        RegisterMessage();
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // Every widget lookup is a path under mUI, so nothing can be built without it; a missing
        // root is only logged when DebugLogSwitch is on.
        if (mUI != null)
        {
            mSoulSystemDataList = HRLogicSoulSystem.GetInstance().GetAllListSoulSystemData(false);
            mDataMySelf = HRXmlSoulSystem.GetInstance().GetRuleAttriDataByIdOnly(HRLogicSoulSystem.GetInstance().GetIdOnly);
            // SearchForGameObject must run first because InitUpgradeData writes into the widget
            // fields it fills.
            SearchForGameObject();
            InitUpgradeData();
        }
        else
        {
            if (DebugLogSwitch.Equals(true))
            {
                Debug.LogError("mUI is null");
            }
        }
    }
    
    void RegisterMessage()
    {
        // Each name matches a method below; the same names are passed as callback names to
        // ShowScenePromptText and SendSoulSystemUpLevel.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneInitSoulUpLevelData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneSoulUpLevelResultData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneChoseRuleNoticeData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneIsOrDevourRuleResultData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneDevourRuleExpHighThanTotalExpResultData");
    }

    void ReturnSceneDevourRuleExpHighThanTotalExpResultData(Notification ev)
    {
        // Answer to the prompt shown when the target's AllExp exceeds mExpTotalThisRule; 1 means
        // confirm and sends the upgrade with the shared selection, any other value does nothing.
        int index = (int)ev.data;
        if (index == 1)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicSoulSystem.GetInstance().SendSoulSystemUpLevel(HRLogicSoulSystem.GetInstance().GetIdOnly, HRLogicSoulSystem.GetInstance().GetSelectedRulesList, "ReturnSceneSoulUpLevelResultData");
        }
    }

    //点击 确定 按钮 的  确定升级吗 
    void ReturnSceneIsOrDevourRuleResultData(Notification ev)
    {
        // Answer to the prompt for selections that contain a soul of 4 or more stars. Confirming
        // sends the request here, without going on to the AllExp comparison that DealClickUIButton
        // would make next.
        int index = (int)ev.data;
        if (index == 1)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicSoulSystem.GetInstance().SendSoulSystemUpLevel(HRLogicSoulSystem.GetInstance().GetIdOnly, HRLogicSoulSystem.GetInstance().GetSelectedRulesList, "ReturnSceneSoulUpLevelResultData");
        }
    }

    void ReturnSceneSoulUpLevelResultData(Notification ev)
    {
        // The selection is emptied and pushed to the logic singleton before the rebuild, so no
        // consumed soul stays selected.
        mSelectedRulesList.Clear();
        mDataMySelf = HRXmlSoulSystem.GetInstance().GetRuleAttriDataByIdOnly(HRLogicSoulSystem.GetInstance().GetIdOnly);
        HRLogicSoulSystem.GetInstance().GetSelectedRulesList = mSelectedRulesList;
        mSoulSystemDataList = HRLogicSoulSystem.GetInstance().GetAllListSoulSystemData(false);
        // Remove inside foreach works only because break leaves the loop at once; continuing to
        // enumerate after Remove would throw InvalidOperationException.
        foreach (PublicClass.SoulSystemData SSD in mSoulSystemDataList)
        {
            if (HRLogicSoulSystem.GetInstance().GetIdOnly == SSD.Id)
            {
                mSoulSystemDataList.Remove(SSD);
                break;
            }
        }
        // The view is rebuilt from the reloaded list whatever the result code is; only a result of
        // 0 also clears hit state and refreshes the main role's fight value.
        SearchForGameObject();
        InitUpgradeData();
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            HRLogicSoulSystem.GetInstance().ClearListHitRuleStars();
            HRLogicSoulSystem.GetInstance().ClearListHitRuleId();
            HRLogicRole.GetInstance().RefreshMainRoleFight();
        }
    }
    
    //选择自动选取
    public void ReturnSceneChoseRuleNoticeData(List<int> list)
    {
        mSoulSystemDataList = HRLogicSoulSystem.GetInstance().GetAllListSoulSystemData(false);
        mDataMySelf = HRXmlSoulSystem.GetInstance().GetRuleAttriDataByIdOnly(HRLogicSoulSystem.GetInstance().GetIdOnly);
        // Takes a list of star values. The selection becomes every non-target soul whose Stars
        // appears in it, so a star value listed twice adds its souls twice.
        foreach (PublicClass.SoulSystemData soulSystemData in mSoulSystemDataList)
        {
            if (HRLogicSoulSystem.GetInstance().GetIdOnly == soulSystemData.Id)
            {
                mSoulSystemDataList.Remove(soulSystemData);
                break;
            }
        }
        // An empty star list keeps the previous selection, which is then still counted in the
        // preview below.
        if (list.Count > 0)
        {
            mSelectedRulesList.Clear();
        }
        foreach (int Stars in list)
        {
            foreach (PublicClass.SoulSystemData soulSystemData in mSoulSystemDataList)
            {
                if (soulSystemData.Stars.Equals(Stars))
                {
                    mSelectedRulesList.Add(soulSystemData);
                }
            }
        }
        HRLogicSoulSystem.GetInstance().GetSelectedRulesList = mSelectedRulesList;
        mIncreaseEXP = mDataMySelf.ExpNow;
        SearchForGameObject();
        InitUpgradeData();
        // InitUpgradeData reset the preview to ExpNow, so the preview is summed again over the
        // whole shared selection.
        foreach (PublicClass.SoulSystemData mSSD in HRLogicSoulSystem.GetInstance().GetSelectedRulesList)
        {
            int RuleEXPByID = HRXmlSoulSystem.GetInstance().GetRuleExpBuyRuleId(mSSD.SoulId);
            mIncreaseEXP += RuleEXPByID + mSSD.AllExp;
        }
        // The float cast avoids integer division: 170 / 200 gives 0.85 rather than 0.
        mSpriteVirtualEXP.fillAmount = mIncreaseEXP / (float)mDataMySelf.ExpTotal;
        // Shown green only when the selection adds experience above the current value.
        if (mIncreaseEXP > mDataMySelf.ExpNow)
        {
            mLabelpExp.text = string.Format(PLocalization.Localize("UISoulUpLevelLabelExp"), "[09F709]" + mIncreaseEXP + "[-]", mDataMySelf.ExpTotal);
        }
        else
        {
            mLabelpExp.text = string.Format(PLocalization.Localize("UISoulUpLevelLabelExp"), mIncreaseEXP, mDataMySelf.ExpTotal);
        }
        // A level of 3 that would become 5 shows "+2"; no gain hides the label.
        int LevelByEXP = HRXmlSoulSystem.GetInstance().GetSoulLevelByEXP(mDataMySelf.Type, mIncreaseEXP, mDataMySelf.Stars, mDataMySelf.Level);
        if (LevelByEXP > mDataMySelf.Level)
        {
            mLabelRuleAddLevel.enabled = true;
            mLabelRuleAddLevel.text = "+" + (LevelByEXP - mDataMySelf.Level);
        }
        else
        {
            mLabelRuleAddLevel.enabled = false;
        }
        // Keeps the "+N" label 5 units to the right of the level label's right edge, at its own
        // height.
        mLabelRuleAddLevel.transform.localPosition = new Vector2(mLabelRuleLevel.transform.localPosition.x + mLabelRuleLevel.width + 5, mLabelRuleAddLevel.transform.localPosition.y);
    }

    /// <summary>
    /// Widgets resolved by path in SearchForGameObject; the other methods assume it has run.
    /// </summary>
    UISprite mSpriteMyRule, mSpriteEXP, mSpriteVirtualEXP, mSpriteStar;
    UILabel mLabelpExp, mLabelRuleName, mLabelAttriDesAddValue, mLabelAttriDescriptionValue, mLabelRuleLevel, mLabelRuleAddLevel, mLabelRuleType;

    JALTENORWrapContent mJALTENORWrapContent;

    void SearchForGameObject()
    {
        // Keeps the target out of the candidate list so it cannot be fed to itself.
        foreach (PublicClass.SoulSystemData soulSystemData in mSoulSystemDataList)
        {
            if (HRLogicSoulSystem.GetInstance().GetIdOnly == soulSystemData.Id)
            {
                mSoulSystemDataList.Remove(soulSystemData);
                break;
            }
        }
        // Reverse works in place, so each caller reloads mSoulSystemDataList before calling;
        // otherwise a second call would flip the order back.
        mSoulSystemDataList.Reverse();
        //显示底部 按钮
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UISoulUpLevelLabelUpLevel"));
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        // All three bottom buttons route to DealClickUIButton, which tells clicks apart by
        // GameObject name.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UISoulUpLevel2"), DealClickUIButton);
        HRLogicMainUI.GetInstance().ShowPublicScene();
        mSpriteMyRule = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorCenterTop/GroupTop/PanelShow/GroupRule/SpriteMyRule");
        mSpriteEXP = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorCenterTop/GroupTop/PanelShow/AnchorCenter/SpriteEXP");
        mSpriteVirtualEXP = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorCenterTop/GroupTop/PanelShow/AnchorCenter/SpriteVirtualEXP");
        mSpriteStar = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorCenterTop/GroupTop/PanelShow/AnchorCenter/SpriteStar");
        mLabelpExp = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterTop/GroupTop/PanelShow/AnchorCenter/LabelpExp");
        mLabelRuleName = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterTop/GroupTop/PanelShow/AnchorCenter/LabelRuleName");
        mLabelAttriDesAddValue = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterTop/GroupTop/PanelShow/Group/LabelAttriDesAddValue");
        mLabelAttriDescriptionValue = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterTop/GroupTop/PanelShow/Group/LabelAttriDescriptionValue");
        mLabelRuleLevel = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterTop/GroupTop/PanelShow/Group/LabelRuleLevel");
        mLabelRuleAddLevel = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterTop/GroupTop/PanelShow/Group/LabelRuleAddLevel");
        mLabelRuleType = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorCenterTop/GroupTop/PanelShow/Group/LabelRuleType");
        mJALTENORWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "AnchorCenterTop/GroupTop/PanelMove/Items");
        // Rows of three, rounded up: 7 souls need 3 rows, 6 need 2, an empty list needs 0.
        int CellCapacity = 0;
        if (mSoulSystemDataList.Count % 3 == 0)
        {
            CellCapacity = mSoulSystemDataList.Count / 3;
        }
        else
        {
            CellCapacity = mSoulSystemDataList.Count / 3 + 1;
        }
        // Row count and callbacks are assigned before Reset; UpdateItem fills each row.
        mJALTENORWrapContent.maxNum = CellCapacity;
        mJALTENORWrapContent.clickCallback = DealClickUIButton;
        mJALTENORWrapContent.updateItemCallback = UpdateItem;
        mJALTENORWrapContent.Reset();
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    void InitUpgradeData()
    {
        // Returns the view to the target's current state with no preview: both bars show the same
        // fill and mIncreaseEXP equals ExpNow.
        if (mDataMySelf != null)
        {
            mExpTotalThisRule = CalculateTheRuleExpTotal(mDataMySelf.Type, mDataMySelf.Stars);
            mIncreaseEXP = mDataMySelf.ExpNow;
            mSpriteVirtualEXP.fillAmount = 0;
            mSpriteEXP.fillAmount = 0;
            // The float cast avoids integer division; ExpNow 50 of ExpTotal 200 fills a quarter.
            mSpriteEXP.fillAmount = mDataMySelf.ExpNow / (float)mDataMySelf.ExpTotal;
            mSpriteVirtualEXP.fillAmount = mIncreaseEXP / (float)mDataMySelf.ExpTotal;
            mLabelRuleName.text = mDataMySelf.Name;
            // Stars minus one goes through StarConditions to choose the name label's colour.
            int StarInt = mDataMySelf.Stars - 1;
            StarInt = PublicFunction.StarConditions(StarInt);
            HRSceneManager.GetInstance().SetPublicLabelColor(mLabelRuleName, StarInt);
            mLabelRuleType.text = HRXmlSoulSystem.GetInstance().GetRuleTypeNameByTypeId(mDataMySelf.Type);
            mLabelpExp.text = string.Format(PLocalization.Localize("UISoulUpLevelLabelExp"), mDataMySelf.ExpNow, mDataMySelf.ExpTotal);
            if (mLabelRuleLevel != null)
            {
                mLabelRuleLevel.text = "[FFC800]" + PLocalization.Localize("UISoulInformationLabelRuleLevelName") + "[-]" + "[E3DACE]" + "Lv." + mDataMySelf.Level + "[-]";
            }
            if (mLabelAttriDescriptionValue != null)
            {
                // Type 9 shows no attribute line.
                if (mDataMySelf.Type == 9)
                {
                    mLabelAttriDescriptionValue.text = string.Empty;
                }
                else
                {
                    mLabelAttriDescriptionValue.text = "[FFC800]" + HRXmlSoulSystem.GetInstance().GetRuleAttriDescriptionByAttriId(mDataMySelf.AttriId) + "：" + "[-]" +
                                                   "[E3DACE]" + mDataMySelf.AttriValue + "[-]";
                }
            }
            mLabelAttriDesAddValue.enabled = false;
            // Same level check as in EXPGrowth; here the preview holds no selected experience.
            int LevelByEXP = HRXmlSoulSystem.GetInstance().GetSoulLevelByEXP(mDataMySelf.Type, mIncreaseEXP, mDataMySelf.Stars, mDataMySelf.Level);
            if (LevelByEXP > mDataMySelf.Level)
            {
                mLabelRuleAddLevel.enabled = true;
                mLabelRuleAddLevel.text = "+" + (LevelByEXP - mDataMySelf.Level);
            }
            else
            {
                mLabelRuleAddLevel.enabled = false;
            }
            mLabelRuleAddLevel.transform.localPosition = new Vector2(mLabelRuleLevel.transform.localPosition.x + mLabelRuleLevel.width + 5, mLabelRuleAddLevel.transform.localPosition.y);
            // Background index is Stars minus one with a floor of 1: 1 or 2 stars give 1, 5 stars
            // give 4.
            int backImageId = mDataMySelf.Stars - 1;
            if (backImageId < 1)
            {
                backImageId = 1;
            }
            HRSceneManager.GetInstance().SetPublicIconImage(mDataMySelf.ImageId, mSpriteMyRule, mDataMySelf.ImageId, null, backImageId);
            // 32 units of sprite width per star, so 3 stars make it 96 wide.
            mSpriteStar.width = mDataMySelf.Stars * 32;
        }
    }

    void SetArraryTweenAlphaActive(bool active)
    {
        // Plays each tween toward the requested state and sets its enabled flag, touching only
        // what differs from it.
        for (int i = 0; i < mArraryTweenAlpha.Length; ++i)
        {
            TweenAlpha item = mArraryTweenAlpha[i];
            if (!item.value.Equals(active))
            {
                item.Play(active);
            }
            if (!item.enabled.Equals(active))
            {
                item.enabled = active;
            }
        }
    }

    /// <summary>
    /// 計算指定蜂鳥最大經驗
    /// </summary>
    int CalculateTheRuleExpTotal(int type, int stars)
    {
        // Returns 0 without a target, even though type and stars are passed in.
        if (mDataMySelf == null)
        {
            return 0;
        }
        int level = 0;
        // Fifty calls, levels 0 to 49; if every level needed 100, the total would be 5000.
        for (int i = 0; i < 50; i++)
        {
            level += HRXmlSoulSystem.GetInstance().GetCurrentLevelExp(type, i, stars);
        }
        return level;
    }

    /// <summary>
    /// 处理按钮点击方法
    /// </summary>
    /// <param name="btn">按钮</param>
    void DealClickUIButton(GameObject btn)
    {
        // Confirm button. Checks run in order: an empty selection shows a warning; a target at or
        // above GetMaxLevelSoul shows a warning; any selected soul with 4 or more stars asks
        // first; a target AllExp above mExpTotalThisRule asks first; otherwise the request is sent
        // directly.
        if (btn.name.Equals("BottomBtnCenter"))
        {
            // Both references now point at the list the logic singleton holds.
            mSelectedRulesList = HRLogicSoulSystem.GetInstance().GetSelectedRulesList;
            if (mSelectedRulesList.Count < 1)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulUpLevelLabelSurePrompt"));
            }
            else if (mDataMySelf != null)
            {
                if (HRXmlSoulSystem.GetInstance().GetMaxLevelSoul() <= mDataMySelf.Level)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulUpLevelLabelDevourRulePrompt2"));
                    return;
                }
                for (int i = 0; i < mSelectedRulesList.Count; i++)
                {
                    PublicClass.SoulSystemData soulInfo = mSelectedRulesList[i];
                    if (soulInfo.Stars >= 4)
                    {
                        HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UISoulUpLevelLabelDevourHighQualityRulePrompt"), "ReturnSceneIsOrDevourRuleResultData");
                        return;
                    }
                }
                if (mDataMySelf.AllExp > mExpTotalThisRule)
                {
                    HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UISoulUpLevelLabelDevourRulePrompt0"), "ReturnSceneDevourRuleExpHighThanTotalExpResultData");
                }
                else
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                    HRLogicSoulSystem.GetInstance().SendSoulSystemUpLevel(HRLogicSoulSystem.GetInstance().GetIdOnly, mSelectedRulesList, "ReturnSceneSoulUpLevelResultData");
                }
            }
        }
        else if (btn.name.Equals("BtnAutoChoose"))
        {
            // Opens the soul chooser as a box and hands it the current candidate list.
            HRSceneChoseSoul hrsSubScene = (HRSceneChoseSoul)HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneChoseSoul), PANELTYPE.PanelBox, false);
            if (hrsSubScene != null)
            {
                hrsSubScene.SoulSystemDataList = mSoulSystemDataList;
            }
        }
        else if (btn.name.Equals("BtnSelect"))
        {
            // BtnSelect sits under the item, so the item component is taken from its parent.
            SelfSoulUpLevel selfSoulUpLv = btn.transform.parent.GetComponent<SelfSoulUpLevel>();
            // Deselecting undoes selecting: it removes the soul from the list and from the hit
            // ids, then subtracts its experience.
            if (selfSoulUpLv.IsSelected)
            {
                selfSoulUpLv.IsSelected = false;
                selfSoulUpLv.UpdateState();
                mSelectedRulesList.Remove(selfSoulUpLv.mSoulSystemData);
                HRLogicSoulSystem.GetInstance().RemoveHitRuleId(selfSoulUpLv.mSoulSystemData.Id);
                EXPGrowth(selfSoulUpLv.mSoulSystemData.SoulId, selfSoulUpLv.IsSelected, selfSoulUpLv.mSoulSystemData.AllExp);
            }
            else
            {
                // Only souls with no more stars than the target can be chosen; a 3-star target
                // accepts 1 to 3 stars and refuses a 4-star soul with a warning.
                if (selfSoulUpLv.mSoulSystemData.Stars <= mDataMySelf.Stars)
                {
                    selfSoulUpLv.IsSelected = true;
                    selfSoulUpLv.UpdateState();
                    mSelectedRulesList.Add(selfSoulUpLv.mSoulSystemData);
                    HRLogicSoulSystem.GetInstance().AddHitRuleId(selfSoulUpLv.mSoulSystemData.Id);
                    EXPGrowth(selfSoulUpLv.mSoulSystemData.SoulId, selfSoulUpLv.IsSelected, selfSoulUpLv.mSoulSystemData.AllExp);
                }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulSystemError2"));
                }
            }
        }
        else if (btn.name.Equals("BtnCancelChoose"))
        {
            // Cancels the whole selection, or only warns if nothing is selected.
            if (HRLogicSoulSystem.GetInstance().GetSelectedRulesList.Count < 1)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulUpLevelLabelSurePrompt2"));
            }
            else
            {
                // Resets labels and bars before the hit ids and the shared list are cleared.
                InitUpgradeData();
                foreach (PublicClass.SoulSystemData mSSD in HRLogicSoulSystem.GetInstance().GetSelectedRulesList)
                {
                    HRLogicSoulSystem.GetInstance().RemoveHitRuleId(mSSD.Id);
                }
                HRLogicSoulSystem.GetInstance().GetSelectedRulesList.Clear();
                // The true argument includes inactive items, so items that are not shown are also
                // unmarked.
                foreach (SelfSoulUpLevel obj in mUI.GetComponentsInChildren<SelfSoulUpLevel>(true))
                {
                    obj.IsSelected = false;
                    obj.UpdateState();
                }
                mIncreaseEXP = mDataMySelf.ExpNow;
                mSpriteVirtualEXP.fillAmount = mIncreaseEXP / (float)mDataMySelf.ExpTotal;
            }
            // Runs in both branches and points the shared property back at mSelectedRulesList.
            HRLogicSoulSystem.GetInstance().GetSelectedRulesList = mSelectedRulesList;
        }
        else if (btn.name.Equals("BottomBtnLeft"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulBag), PANELTYPE.PanelBoxNoEffect);
        }
        else if (btn.name.Equals("BottomBtnRight"))
        {
            // Returns home and posts ReturnRefreshHomeScene.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelBoxNoEffect);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
        }
    }

    void UpdateItem(GameObject item, int index)
    {
        // The row's child named "0" is the template; it stays hidden and only its clones are
        // shown.
        GameObject prefab = PublicFunction.GetComponentByLocalPath<Transform>(item, "0").gameObject;
        prefab.SetActive(false);
        PublicFunction.DestoryTargeAllChildren(item, prefab);
        // Row index maps to souls 3*index through 3*index+2; row 2 holds souls 6, 7 and 8, and the
        // last row stops at the list's end.
        int indexInt = (index + 1) * 3;
        int indexMin = indexInt - 3;
        for (int i = indexMin; i < indexInt; i++)
        {
            GameObject go = null;
            if (i > mSoulSystemDataList.Count - 1)
            {
                break;
            }
            PublicClass.SoulSystemData soulSystemData = mSoulSystemDataList[i];
            // Name and ImageId are copied from XML attribute data onto the soul entry before the
            // item draws it.
            PublicClass.XmlRuleAttributeData xrad = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(soulSystemData.SoulId);
            soulSystemData.Name = xrad.Name;
            soulSystemData.ImageId = xrad.ImageId;
            go = Instantiate(prefab) as GameObject;
            go.transform.parent = item.transform;
            go.transform.localScale = Vector2.one;
            // Column 1 to 3 from the index: soul 6 gives column 1 at x -130, soul 7 column 2 at 0,
            // and soul 8 gives 9 % 3 = 0, mapped to column 3 at 130.
            int localI = (i + 1) % 3;
            if ((i + 1) % 3 == 0)
            {
                localI = 3;
            }
            float localF = -130 + (localI - 1) * 130;
            go.transform.localPosition = new Vector2(localF, prefab.transform.localPosition.y);
            go.SetActive(true);
            SelfSoulUpLevel selfSoulUpLv = go.GetComponent<SelfSoulUpLevel>();
            selfSoulUpLv.mSoulSystemData = soulSystemData;
            // A rebuilt row marks souls already in the selection by Id.
            foreach (PublicClass.SoulSystemData PSSD in mSelectedRulesList)
            {
                if (PSSD.Id.Equals(soulSystemData.Id))
                {
                    selfSoulUpLv.IsSelected = true;
                }
            }
            selfSoulUpLv.UpdateRule();
            UIEventListener listener = PublicFunction.GetComponentByLocalPath<UIEventListener>(go, "BtnSelect");
            listener.onClick = DealClickUIButton;
            // The clone is named after its list index.
            go.name = i.ToString();
        }
    }

    void EXPGrowth(int id, bool growth, int AllExp)
    {
        // Adds or subtracts the soul's base exp plus its AllExp, so selecting and then deselecting
        // the same soul returns the preview to where it was.
        int RuleEXPByID = HRXmlSoulSystem.GetInstance().GetRuleExpBuyRuleId(id);
        if (growth)
        {
            mIncreaseEXP += RuleEXPByID + AllExp;
        }
        else
        {
            mIncreaseEXP -= RuleEXPByID + AllExp;
        }
        mSpriteVirtualEXP.fillAmount = mIncreaseEXP / (float)mDataMySelf.ExpTotal;
        if (mIncreaseEXP > mDataMySelf.ExpNow)
        {
            mLabelpExp.text = string.Format(PLocalization.Localize("UISoulUpLevelLabelExp"), "[09F709]" + mIncreaseEXP + "[-]", mDataMySelf.ExpTotal);
        }
        else
        {
            mLabelpExp.text = string.Format(PLocalization.Localize("UISoulUpLevelLabelExp"), mIncreaseEXP, mDataMySelf.ExpTotal);
        }
        // Refreshes the "+N" level label but does not move it.
        int LevelByEXP = HRXmlSoulSystem.GetInstance().GetSoulLevelByEXP(mDataMySelf.Type, mIncreaseEXP, mDataMySelf.Stars, mDataMySelf.Level);
        if (LevelByEXP > mDataMySelf.Level)
        {
            mLabelRuleAddLevel.enabled = true;
            mLabelRuleAddLevel.text = "+" + (LevelByEXP - mDataMySelf.Level);
        }
        else
        {

            mLabelRuleAddLevel.enabled = false;
        }
        // Pushes the local selection into the logic singleton, which the confirm button reads.
        HRLogicSoulSystem.GetInstance().GetSelectedRulesList = mSelectedRulesList;
    }
}
