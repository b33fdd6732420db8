/*
 * Builds the soul-replacing panel for the generals currently in battle. On scene init it sets up
 * the shared main UI, collects the battle generals in position order, clones six avatar buttons
 * and then shows the card and soul slots of the selected position. Avatar buttons carry their
 * position in their name, so DealClickUIButton parses it into Location and calls RefreshData,
 * which also writes the position back to HRLogicSoulSystem. Slot clicks go through ClickSoul to
 * the soul info or replace scenes, while BtnEquip runs OneKeySoul, which fills slots from the bag
 * and sends one change request per filled slot.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// 更换魂灵
/// </summary>
public class HRSceneSoulReplacing : GTScene
{
    /// <summary>
    /// 阵位
    /// </summary>
    public int Location = 1;

    /// <summary>
    /// Holds the main role's level, taken in InitData; RefreshData compares it against each slot's
    /// unlock level.
    /// </summary>
    private int mRoleID;
    /// <summary>
    /// Battle generals in ascending position order; entry i feeds the i-th avatar button in
    /// CreatingAvatar, so the index is not the position itself.
    /// </summary>
    private List<PublicClass.MilitaryGeneralData> mGeneralDataList = new List<PublicClass.MilitaryGeneralData>();
    /// <summary>
    /// Souls reported as in use, fetched again on every RefreshData and then filtered by MilitaryId
    /// down to the shown position.
    /// </summary>
    private List<PublicClass.SoulSystemData> mUsedSoulSystemDataList = new List<PublicClass.SoulSystemData>();
    #region From GTScene

    // 初始化场景路径
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/SoulSystem/PanelReplacingSoul.prefab");
    }

    // 初始化消息数据
    protected override void OnInitMsgData()
    {
        //注册消息
        RegisterMessage();
        // The observers added in RegisterMessage are in place before the base init runs and before
        // the message flag is set.
        base.OnInitMsgData();

        //设置消息是否处理完毕（默认是false）
        //消息处理完毕后，必须调用该方法，否则该场景无法接受重复的打开
        SetMsgOverFlag(true);
    }

    // 初始化场景数据
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        //不可删除
        if (mUI != null)
        {
            // InitData looks up and clones children of mUI, so it only runs once the panel
            // instance exists.
            InitData();
        }
    }

    // 开始时调用
    protected override void OnStart()
    {
        base.OnStart();
    }

    // Destroy时调用
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any coroutine still running on this scene once it is destroyed.
        StopAllCoroutines();
    }

    // 每帧刷新
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    // 每帧最后调用
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    // 每秒调用
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();

    }

    // 点击场景性按钮
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        //请根据实际情况调用事件函数
        DealClickUIButton(click);
    }

    // 刷新数据（通过消息中心，直接拿到数据）
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    #endregion

    #region 消息处理

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
        //注册一键装备消息
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnOneKeySoul");
        // The names match the handlers ReturnOneKeySoul and ReturnSoulChange in this class;
        // ReturnSoulChange is also the callback name ClickSoul passes to OpenSoulInformationView.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSoulChange");
    }

    /// <summary>
    /// 一键魂灵继续
    /// </summary>
    private void ReturnOneKeySoul(Notification ev)
    {
        // Result 0 is treated as success; any other result shows the reply's Detail text instead.
        ResultData data = (ResultData)ev.data;

        if (data != null && data.Result == 0)
        {
            // Recomputes the main role's fight value after a successful soul change.
            HRLogicRole.GetInstance().RefreshMainRoleFight();
            //显示提示
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArrayWarningOneKeySoulOK"));
        }
        else if (data != null)
        {
            //显示提示
            HRSceneManager.GetInstance().AddDisplayWarmingText(data.Detail);
        }
        // Runs even when data is null, so the waiting overlay that OneKeySoul opens is closed on
        // every reply; OneKeySoul names this handler in each request it sends.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    #endregion

    #region 处理事件
    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        // 聊天
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        // 邮箱
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        // 底部按钮
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        // 底部蒙版
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        // 界面切换顺序
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        // 左右拖拽
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        // 滚动
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        // 顶部线条
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        // 顶部标题
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        // 顶部按钮
        List<PublicClass.LabButtonData> labbutton = new List<PublicClass.LabButtonData>();
        // Three top tabs: the middle one, this scene, is drawn as Downed and routes to
        // DealClickUIButton, while the outer two open the rule scene and the bag scene.
        PublicClass.LabButtonData lbd1 = new PublicClass.LabButtonData();
        lbd1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        lbd1.ClickCallback = DealClickClifford;
        lbd1.BtnName = PLocalization.Localize("UISoulClifford");
        PublicClass.LabButtonData lbd2 = new PublicClass.LabButtonData();
        lbd2.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        lbd2.ClickCallback = DealClickUIButton;
        lbd2.BtnName = PLocalization.Localize("UISoulReplacing");
        PublicClass.LabButtonData lbd3 = new PublicClass.LabButtonData();
        lbd3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        lbd3.ClickCallback = DealClickBag;
        lbd3.BtnName = PLocalization.Localize("UISoulBag");
        labbutton.Add(lbd1);
        labbutton.Add(lbd2);
        labbutton.Add(lbd3);
        HRLogicMainUI.GetInstance().SetTopButtonState(labbutton);
        // 底部文本
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        // 底部按钮
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", DealClickUIButton);
        // Like the left one, the right and center bottom buttons route to DealClickUIButton, which
        // acts only on numeric names, BtnSoul or BtnEquip.
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, PLocalization.Localize("UIShopLabelEnter"), DealClickUIButton);
        // 显示序列窗口
        HRLogicMainUI.GetInstance().ShowPublicScene();
        //获取人物等级
        mRoleID = HRLogicRole.GetInstance().GetMainRoleData().Level;
        // Keyed by GeneralBattle, so Dictionary.Add throws if two battle generals report the same
        // position; generals with position 0 or below are left out.
        Dictionary<int, PublicClass.MilitaryGeneralData> generalData = new Dictionary<int, PublicClass.MilitaryGeneralData>();
        List<PublicClass.MilitaryGeneralData> nGeneralDataList = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetGeneralsAreBattle(true);
        foreach (PublicClass.MilitaryGeneralData data in nGeneralDataList)
        {
            if (data.GeneralBattle > 0)
            {
                generalData.Add(data.GeneralBattle, data);
            }
        }
        // Positions are read in ascending order, so gaps such as {1,2,4} are allowed.
        List<int> positions = new List<int>(generalData.Keys);
        positions.Sort();
        foreach (int position in positions)
        {
            mGeneralDataList.Add(generalData[position]);
        }
        // Restores the position last selected here, which RefreshData writes back on every
        // refresh.
        Location = HRLogicSoulSystem.GetInstance().GetNowLocation;
        // CreatingAvatar needs mGeneralDataList filled first; RefreshData then shows the restored
        // position.
        CreatingAvatar();
        RefreshData(Location);
    }

    /// <summary>
    /// 处理点击按钮
    /// </summary>
    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        // TryParse writes straight into Location, so a non-numeric name such as BtnSoul sets
        // Location to 0, and a number above 6 stays in Location with no refresh. Avatar buttons
        // are named after their position, so a button named 4 shows position 4.
        if (int.TryParse(click.name, out Location))
        {
            if (Location > 6)
            {
                return;
            }
            RefreshData(Location);
        }
        else if (click.name.Equals("BtnSoul"))
        {
            ClickSoul(click);
        }
        else if (click.name.Equals("BtnEquip"))
        {
            OneKeySoul();
        }
    }

    /// <summary>
    /// 进入法则系统
    /// </summary>
    /// <param name="click"></param>
    private void DealClickClifford(GameObject click)
    {
        // Opens the rule scene from the first top tab.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulClifford), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    /// <summary>
    /// 进入魂灵背包
    /// </summary>
    /// <param name="click"></param>
    private void DealClickBag(GameObject click)
    {
        // Opens the soul bag scene from the third top tab.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulBag), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="location"></param>
    private void RefreshData(int location)
    {
        // Stores the field Location, not the parameter; both callers pass Location, so the two
        // agree, and InitData reads it back the next time the panel opens.
        HRLogicSoulSystem.GetInstance().GetNowLocation = Location;
        // A default instance is shown when no battle general sits at location; if several match,
        // the last one wins.
        PublicClass.MilitaryGeneralData generalData = new PublicClass.MilitaryGeneralData();
        for (int i = 0; i < mGeneralDataList.Count; i++)
        {
            if (mGeneralDataList[i].GeneralBattle == location)
            {
                generalData = mGeneralDataList[i];
            }
        }
        // Only souls whose MilitaryId equals the shown position are kept, e.g. position 2 keeps
        // souls with MilitaryId 2.
        mUsedSoulSystemDataList = HRLogicSoulSystem.GetInstance().GetAllListSoulSystemData(true);
        List<PublicClass.SoulSystemData> equips = new List<PublicClass.SoulSystemData>();
        foreach (PublicClass.SoulSystemData equipData in mUsedSoulSystemDataList)
        {
            if (equipData.MilitaryId == location)
            {
                equips.Add(equipData);
            }
        }
        //替换卡牌
        UISprite card = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorCenter/GroupButtons/BtnCard");
        if (card != null)
        {
            // The card frame follows the general's quality.
            HRSceneManager.GetInstance().SetEquipCardPanel(card, generalData.Quality);
            UISprite sprCamp = PublicFunction.GetComponentByLocalPath<UISprite>(card.gameObject, "SpriteCamp");
            UISprite sprStar = PublicFunction.GetComponentByLocalPath<UISprite>(card.gameObject, "SpriteStar");
            UILabel labName = PublicFunction.GetComponentByLocalPath<UILabel>(card.gameObject, "LabelName");
            UILabel labLv = PublicFunction.GetComponentByLocalPath<UILabel>(card.gameObject, "LabelLevel");
            UITexture texCard = PublicFunction.GetComponentByLocalPath<UITexture>(card.gameObject, "TextureCard");
            if (texCard != null)
            {
                // 如果武将是主角
                if (generalData.GeneralId >= 99996)
                {
                    // GeneralId 99996 and above takes its picture from the main role's sex and the
                    // general's star instead of CardImageID.
                    int re = HRLogicRole.GetInstance().GetRoleCardImageId(HRLogicRole.GetInstance().GetMainRoleData().Sex, generalData.Star);
                    HRSceneManager.GetInstance().SetPublicCardImage(texCard, re, 1f);
                }
                else
                {
                    HRSceneManager.GetInstance().SetPublicCardImage(texCard, generalData.CardImageID, 1f);
                }
            }
            if (sprCamp != null)
            {
                HRSceneManager.GetInstance().SetPublicCampType(sprCamp, generalData.Camp);
            }
            if (sprStar != null)
            {
                // The star strip grows 16 per star, e.g. 3 stars give a height of 48.
                sprStar.height = 16 * generalData.Star;
            }
            if (labName != null)
            {
                labName.text = generalData.Name;
            }
            //显示武将级别
            if (labLv != null)
            {
               labLv.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), generalData.Lv);
            }
        }

        //替换魂灵面板
        SelfSoulReplacing[] SelfSoulReplacing = mUI.GetComponentsInChildren<SelfSoulReplacing>(true);
        // Each slot view is first locked by role level, then reset and refilled with the souls of
        // the shown position.
        foreach (SelfSoulReplacing selfSoulReplacing in SelfSoulReplacing)
        {
            // Unlock levels by slot: 1 at 30, 2 at 40, 3 at 45, 4 at 50, 5 at 60, 6 at 70, 7 and 8
            // at 100. At level 42, for example, slots 1 and 2 stay open and slot 3 is locked with
            // UnlockLevel 45.
            if (selfSoulReplacing.Location == 1 && mRoleID < 30)
            {
                selfSoulReplacing.UnlockLevel = 30;
                selfSoulReplacing.IsLock = true;
            }
            else if (selfSoulReplacing.Location == 2 && mRoleID < 40)
            {
                selfSoulReplacing.UnlockLevel = 40;
                selfSoulReplacing.IsLock = true;
            }
            else if (selfSoulReplacing.Location == 3 && mRoleID < 45)
            {
                selfSoulReplacing.UnlockLevel = 45;
                selfSoulReplacing.IsLock = true;
            }
            else if (selfSoulReplacing.Location == 4 && mRoleID < 50)
            {
                selfSoulReplacing.UnlockLevel = 50;
                selfSoulReplacing.IsLock = true;
            }
            else if (selfSoulReplacing.Location == 5 && mRoleID < 60)
            {
                selfSoulReplacing.UnlockLevel = 60;
                selfSoulReplacing.IsLock = true;
            }
            else if (selfSoulReplacing.Location == 6 && mRoleID < 70)
            {
                selfSoulReplacing.UnlockLevel = 70;
                selfSoulReplacing.IsLock = true;
            }
            else if (selfSoulReplacing.Location == 7 && mRoleID < 100)
            {
                selfSoulReplacing.UnlockLevel = 100;
                selfSoulReplacing.IsLock = true;
            }
            else if (selfSoulReplacing.Location == 8 && mRoleID < 100)
            {
                selfSoulReplacing.UnlockLevel = 100;
                selfSoulReplacing.IsLock = true;
            }

            // RuleID 0 marks the slot empty, and this InitData redraws it empty before any soul is
            // applied, so souls shown for the previous position don't stay on screen.
            selfSoulReplacing.RuleID = 0;
            selfSoulReplacing.BattleSeat = location;

            selfSoulReplacing.InitData();
            foreach (PublicClass.SoulSystemData soulSystemData in equips)
            {
                //获取法则xml文件
                PublicClass.XmlRuleAttributeData ruleAttributeData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(soulSystemData.SoulId);
                // WhereId is the slot index the soul sits in, compared with the slot view's
                // Location.
                if (soulSystemData.WhereId == selfSoulReplacing.Location)
                {
                    // Star count maps to QuaLevel: 4 stars give 3, 2 stars and 1 star both give 1,
                    // and 0 or fewer give 0.
                    int quaLevel = 0;
                    if (soulSystemData.Stars > 1)
                    {
                        quaLevel = soulSystemData.Stars - 1;
                    }
                    else if (soulSystemData.Stars == 1)
                    {
                        quaLevel = 1;
                    }
                    selfSoulReplacing.RuleID = soulSystemData.SoulId;
                    selfSoulReplacing.PrivateID = soulSystemData.Id;
                    selfSoulReplacing.ImageID = ruleAttributeData.ImageId;
                    selfSoulReplacing.QuaLevel = quaLevel;
                    selfSoulReplacing.Name = ruleAttributeData.Name;
                    selfSoulReplacing.Level = soulSystemData.Lv;
                    selfSoulReplacing.RuleType = soulSystemData.Type;
                    // This second InitData redraws the slot with the soul just assigned.
                    selfSoulReplacing.InitData();
                }
            }
        }
    }

    /// <summary>
    /// 创建阵位
    /// </summary>
    private void CreatingAvatar()
    {
        // The template avatar button; if it is missing, no avatars are built and nothing is
        // hidden.
        Transform tianfu = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "AnchorCenterTop/SpriteAvatarBG/BtnSpriteAvatar");
        if (tianfu == null)
        {
            return;
        }
        // Six buttons are always built, whatever the number of battle generals.
        for (int i = 0; i < 6; i++)
        {
            GameObject objBtn = (GameObject)Instantiate(tianfu.gameObject);
            objBtn.transform.parent = tianfu.parent;
            objBtn.transform.localScale = Vector3.one;
            // Buttons are spaced 110 apart from -275, so x runs -275, -165, -55, 55, 165, 275.
            objBtn.transform.localPosition = new Vector2(-275 + (i * 110), +0);
            // Clicks come back to DealClickUIButton, which reads the position from the name set
            // below.
            objBtn.GetComponent<UIEventListener>().onClick = DealClickUIButton;
            UISprite sprAvatar = objBtn.GetComponent<UISprite>();
            UISprite sprQua = PublicFunction.GetComponentByLocalPath<UISprite>(objBtn, "SpriteQuality");
            UISprite sprCamp = PublicFunction.GetComponentByLocalPath<UISprite>(objBtn, "SpriteCamp");
            UISprite locked = PublicFunction.GetComponentByLocalPath<UISprite>(objBtn, "Sprite");
            UILabel lbLv = PublicFunction.GetComponentByLocalPath<UILabel>(objBtn, "LabelLv");
            // Button i shows the i-th general in position order, so with positions {1,2,4} the
            // third button is named 4.
            if (i <= mGeneralDataList.Count - 1)
            {
                if (sprAvatar != null && sprQua != null)
                {
                    // imageID is used only for generals below 99996; from 99996 up the role icon
                    // is chosen by sex and star.
                    int imageID = HRLogicTips.GetInstance().GetPropsImageIDForID(mGeneralDataList[i].GeneralId, MakeAssetType.PropIcon);
                    if (mGeneralDataList[i].GeneralId >= 99996)
                    {
                        int re = HRLogicRole.GetInstance().GetRoleIconImageId(HRLogicRole.GetInstance().GetMainRoleData().Sex, mGeneralDataList[i].Star);
                        HRSceneManager.GetInstance().SetPublicIconImage(mGeneralDataList[i].GeneralId, sprAvatar, re, sprQua, mGeneralDataList[i].Quality, true);
                    }
                    else
                    {
                        HRSceneManager.GetInstance().SetPublicIconImage(mGeneralDataList[i].GeneralId, sprAvatar, imageID, sprQua, mGeneralDataList[i].Quality, true);
                    }
                }
                if (sprCamp != null)
                {
                    HRSceneManager.GetInstance().SetPublicCampType(sprCamp, mGeneralDataList[i].Camp);
                }
                if (lbLv != null)
                {
                    lbLv.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), mGeneralDataList[i].Lv);
                    lbLv.transform.localPosition = new Vector2(-14, -34);
                }
                // The name lets DealClickUIButton parse the position; buttons with no general keep
                // their cloned name and fail the parse.
                objBtn.name = mGeneralDataList[i].GeneralBattle.ToString();
            }
            else
            {
                // Buttons past the last general hide their camp sprite and the child sprite named
                // Sprite.
                locked.enabled = false;
                sprCamp.enabled = false;
            }
        }
        // Hides the template so that only the clones show.
        tianfu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles a click on a soul slot; the button carries the SelfSoulReplacing state that
    /// RefreshData filled in.
    /// </summary>
    private void ClickSoul(GameObject button)
    {
        SelfSoulReplacing soul = button.GetComponent<SelfSoulReplacing>();
        if (soul != null)
        {
            if (soul.IsLock)
            {
                // Locked slots 7 and above get a fixed prompt; lower slots show their UnlockLevel
                // in the prompt.
                if (soul.Location >= 7)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UISoulUpLevelLabelDevourRulePrompt4"));
                }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(string.Format(
                        PLocalization.Localize("UISoulUpLevelLabelDevourRulePrompt3"), soul.UnlockLevel));
                }
                return;
            }
            // The clicked slot is stored in HRLogicSoulSystem before either path runs.
            HRLogicSoulSystem.GetInstance().GetNowPlaid = soul.Location;
            if (soul.RuleID != 0)
            {
                // A filled slot flags a replace, records its PrivateID as the soul to unload and
                // opens the soul's info view with ReturnSoulChange as the callback name that
                // RegisterMessage observes.
                HRLogicSoulSystem.GetInstance().SetIsRePlace(true);
                int id = soul.PrivateID;
                HRLogicSoulSystem.GetInstance().SetUnloadSoulId(id);
                HRLogicSoulSystem.GetInstance().OpenSoulInformationView(PublicClass.OPENSOULINFOWAY.FromEquipSoul, soul.PrivateID, "ReturnSoulChange");
            }
            else
            {
                //返回到选择更换的魂灵面板
                HRLogicSoulSystem.GetInstance().SetIsRePlace(false);
                // An empty slot goes straight to the replace scene.
                ReturnSoulChange();
            }
        }
    }

    /// <summary>
    /// 打开更换页面
    /// </summary>
    private void ReturnSoulChange()
    {
        // 显示和武将相关的界面
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulReplace), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    /// <summary>
    /// 一键装备魂灵
    /// </summary>
    private void OneKeySoul()
    {
        // The overlay stays up until ReturnOneKeySoul hides it, or until the end of this method
        // when no soul was placed.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        List<PublicClass.SoulSystemData> soulSystemDatas = HRLogicSoulSystem.GetInstance().GetAllListSoulSystemDataInBag();
        // Turns true once at least one soul has been placed and its request sent.
        bool isNullSoul = false;
        foreach (PublicClass.SoulSystemData data in soulSystemDatas)
        {
            // Souls already assigned to a general are skipped; only unassigned bag souls are
            // candidates.
            if (data.MilitaryId != 0)
            {
                continue;
            }
            // Slots are read again for every candidate, so placements made for earlier candidates
            // affect the later ones.
            SelfSoulReplacing[] SelfSoulReplacing = mUI.GetComponentsInChildren<SelfSoulReplacing>(true);
            foreach (SelfSoulReplacing self in SelfSoulReplacing)
            {
                if (self.IsLock)
                {
                    continue;
                }
                // A filled slot is replaced only by a better soul of the same Type.
                if (self.RuleID != 0)
                {
                    bool isReplace = false;
                    if (data.MilitaryId == 0)
                    {
                        // dataTwo is the slot's current soul, found in the bag list by its
                        // PrivateID.
                        PublicClass.SoulSystemData dataTwo = soulSystemDatas.Find(delegate (PublicClass.SoulSystemData msd) { return msd.Id == self.PrivateID; });

                        // Higher QuaLevel wins, and at equal QuaLevel higher Lv wins. A slot of
                        // type 2, QuaLevel 3, Lv 10 is replaced by type 2, QuaLevel 3, Lv 12, but
                        // not by a soul of any other type.
                        if (dataTwo.Type == data.Type && dataTwo.QuaLevel < data.QuaLevel)
                        {
                            isReplace = true;
                        }
                        else if (dataTwo.Type == data.Type && dataTwo.QuaLevel == data.QuaLevel
                             && dataTwo.Lv < data.Lv)
                        {
                            isReplace = true;
                        }
                    }
                    if (isReplace)
                    {
                        //获取法则xml文件
                        PublicClass.XmlRuleAttributeData ruleAttributeData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(data.SoulId);
                        // Same star-to-QuaLevel mapping as in RefreshData.
                        int quaLevel = 0;
                        if (data.Stars > 1)
                        {
                            quaLevel = data.Stars - 1;
                        }
                        else if (data.Stars == 1)
                        {
                            quaLevel = 1;
                        }
                        isNullSoul = true;
                        self.RuleID = data.SoulId;
                        self.PrivateID = data.Id;
                        self.ImageID = ruleAttributeData.ImageId;
                        self.QuaLevel = quaLevel;
                        self.Name = ruleAttributeData.Name;
                        self.Level = data.Lv;
                        self.RuleType = data.Type;
                        self.InitData();
                        // Updates the local record first, then sends the change request with
                        // ReturnOneKeySoul as the reply handler; this repeats for every slot
                        // filled.
                        HRLogicSoulSystem.GetInstance().SetOneSoulSystemDataWhereSit(data.Id, self.BattleSeat, self.Location);
                        HRLogicArray.GetInstance().SendSoulChange(data.Id, self.BattleSeat, self.Location, "ReturnOneKeySoul");
                    }
                }
                else
                {
                    bool isAll = true;
                    // An empty slot takes the soul only if no slot under the same parent already
                    // shows its Type, so a Type already present is not added again.
                    SelfSoulReplacing[] temps = self.transform.parent.GetComponentsInChildren<SelfSoulReplacing>(true);
                    foreach (SelfSoulReplacing temp in temps)
                    {
                        if (temp.RuleType == data.Type)
                        {
                            isAll = false;
                        }
                    }

                    if (isAll)
                    {
                        //获取法则xml文件
                        PublicClass.XmlRuleAttributeData ruleAttributeData = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(data.SoulId);
                        int quaLevel = 0;
                        if (data.Stars > 1)
                        {
                            quaLevel = data.Stars - 1;
                        }
                        else if (data.Stars == 1)
                        {
                            quaLevel = 1;
                        }
                        isNullSoul = true;
                        self.RuleID = data.SoulId;
                        self.PrivateID = data.Id;
                        self.ImageID = ruleAttributeData.ImageId;
                        self.QuaLevel = quaLevel;
                        self.Name = ruleAttributeData.Name;
                        self.Level = data.Lv;
                        self.RuleType = data.Type;
                        self.InitData();
                        // Same local update and change request as the replace path above.
                        HRLogicSoulSystem.GetInstance().SetOneSoulSystemDataWhereSit(data.Id, self.BattleSeat, self.Location);
                        HRLogicArray.GetInstance().SendSoulChange(data.Id, self.BattleSeat, self.Location, "ReturnOneKeySoul");
                    }
                }
            }
        }
        // Nothing was placed, so no reply will arrive; this warns and closes the overlay here.
        if (!isNullSoul)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArrayWarningOneKeySoul"));
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }
    }

    #endregion
}
