/*
 * Runs the pass-selection screen of a normal duplicate. OnInitSceneData reads the current
 * duplicate's unlocked passes, fills the star total and the three reward-box buttons, and gives a
 * wrap-content list the callbacks that draw each pass row, handle clicks and report when a row's
 * move effect ends. The waiting overlay appears at start and is forced back every frame until
 * mMoveFinishNum, which UpdateItem raises and ItemMoveFinishBack lowers, falls to zero; row clicks
 * are ignored until then. Clicking a row runs local checks and then opens the embattle scene,
 * while a row's check button sends a multi-challenge sweep request. Server replies and prompt
 * answers come back as notifications named in RegisterMessage, and most of them end by refreshing
 * the list.
 */
using System.Collections.Generic;
using UnityEngine;

using ZalveFen;

using PublicClass;

public class HRSceneNormalDuplicatePass : GTScene
{
    /// <summary>
    /// Set once in OnInitSceneData. It is used for server pass lookups in UpdateItem and for box
    /// states, while other paths read the current duplicate id from HRLogicDuplicate again.
    /// </summary>
    private int mCurrentDuplicateId = 0;
    /// <summary>
    /// Found and wired in OnInitSceneData; the reply handlers that call RefreshList on it expect
    /// that setup to have run.
    /// </summary>
    private JALTENORWrapContent mJALTENORWrapContent = null;
    /// <summary>
    /// Check-button labels keyed by pass id. UpdateItem overwrites the entry for a pass id rather
    /// than adding a second key, and OnSecondUpdate rewrites every stored label while the cooldown
    /// is running.
    /// </summary>
    private Dictionary<int, UILabel> mListLabel = new Dictionary<int, UILabel>();
    /// <summary>
    /// Count of rows drawn whose move effect has not yet ended. For example, three rows drawn give
    /// 3, and after three finish callbacks it reaches 0, which releases the overlay.
    /// </summary>
    private int mMoveFinishNum = 0;
    /// <summary>
    /// Unlocked passes of mCurrentDuplicateId, indexed by the wrap list's row index in UpdateItem.
    /// </summary>
    private List<DuplicatePassData> mListPass = new List<DuplicatePassData>();
    /// <summary>
    /// Stays false until every row has finished moving; while it is false, UpdateCloseWaitingScene
    /// shows the overlay again each frame. Nothing in this class sets it back to false.
    /// </summary>
    private bool mAllowCloseWaitingSceneFlag = false;

    /// <summary>
    /// Becomes true once any guide call returns true. After that, ItemMoveFinishBack and
    /// ShowNoviceGuide try no further guides.
    /// </summary>
    private bool mHaveNoviceGuideFlag = false;

    /// <summary>
    /// Gate for OnItemClick. It opens at the same moment the overlay is released, so clicks during
    /// the entry animation are ignored.
    /// </summary>
    private bool mAllwItemClickFlag = false;

    protected override void OnStart()
    {
        base.OnStart();
        // The overlay covers the list until ItemMoveFinishBack has counted every drawn row.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops coroutines started on this component so none keep running after the scene is torn
        // down.
        StopAllCoroutines();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Puts the overlay back if something hid it before the rows settled.
        UpdateCloseWaitingScene();
    }

    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
        // Runs only while the shared cooldown is positive. When it hits zero, nothing is rewritten
        // here, and each label keeps its last text until UpdateItem draws the row again.
        if (HRLogicDuplicate.GetInstance().GetLienChanCdTime() > 0)
        {
            if (mListLabel != null && mListLabel.Count > 0)
            {
                Dictionary<int, UILabel>.KeyCollection keys = mListLabel.Keys;
                foreach (int id in keys)
                {
                    // Every cached label gets the same remaining time, in red and formatted by
                    // TransTimeSecondIntToString.
                    mListLabel[id].text = string.Format("[FF3333]{0}", PublicFunction.TransTimeSecondIntToString(HRLogicDuplicate.GetInstance().GetLienChanCdTime()));
                }
            }
        }
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // The button name minus "BtnReward" must parse as an int; for example, "BtnReward2" gives
        // 2. That is cast to OPENBOXTYPE, the same 1-based mapping ReturnUpdateBtnRewardState uses
        // for its buttons. A name that does not fit this pattern makes int.Parse throw.
        int boxType = int.Parse(click.name.Replace("BtnReward", string.Empty));
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
        HRLogicDuplicate.GetInstance().SetCurrentOpenBoxType((HRLogicDuplicate.OPENBOXTYPE)boxType);
        GTSceneManager.GetInstance().ShowScene(typeof(HRSceneNormalDuplicateUIReward), null, PANELTYPE.PanelBox);
    }

    /// <summary>
    /// Called by the wrap list when a row's move effect ends. It may attach a guide to the row, and
    /// in every case it counts the row as finished.
    /// </summary>
    private void ItemMoveFinishBack(GameObject item, int index)
    {
        if (item != null)
        {
            BoxCollider btn = item.GetComponent<BoxCollider>();
            // Guides are tried only on rows with a collider and only while no guide is up.
            if (btn != null && !mHaveNoviceGuideFlag)
            {
                // Row names are the server pass ids that UpdateItem wrote. Each id listed here has
                // its own guide, anchored on the raw collider size.
                if (item.name.Equals("80002"))
                {
                    //新手引导
                    if (!mHaveNoviceGuideFlag)
                    {
                        mHaveNoviceGuideFlag = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDEENUM.ID1009, btn.transform,
                            new Vector2(btn.size.x, btn.size.y));
                    }
                }
                else if (item.name.Equals("80003"))
                {
                    if (!mHaveNoviceGuideFlag)
                    {
                        mHaveNoviceGuideFlag = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDEENUM.ID1020, btn.transform,
                            new Vector2(btn.size.x, btn.size.y));
                    }
                }

                //强敌新手引导
                else if (item.name.Equals("80004"))
                {
                    if (!mHaveNoviceGuideFlag)
                    {
                        mHaveNoviceGuideFlag = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDEENUM.ID1123, btn.transform, new Vector2(btn.size.x, btn.size.y));
                    }
                }

                //活动引导
                    else if (item.name.Equals("80005"))
                {
                    if (!mHaveNoviceGuideFlag)
                    {
                        mHaveNoviceGuideFlag = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDEENUM.ID1042, btn.transform,
                            new Vector2(btn.size.x, btn.size.y));
                    }
                }

                // While a guide points at this row, its drag-scroll is disabled so the list can't
                // be dragged away from the highlighted row.
                if (mHaveNoviceGuideFlag)
                {
                    UIDragScrollView dragScrollView = btn.GetComponent<UIDragScrollView>();
                    if (dragScrollView != null)
                    {
                        dragScrollView.enabled = false;
                    }
                }
            }
        }
        // The decrement runs even for a null item, so every callback counts toward the release.
        mMoveFinishNum--;
        // Using <= means extra finish callbacks below zero still leave the overlay closed and
        // clicks open.
        if (mMoveFinishNum <= 0)
        {
            mAllowCloseWaitingSceneFlag = true;

            HRSceneManager.GetInstance().ShowWaitingScene(false);


            // Clicks are accepted only from here on, after the overlay is hidden.
            mAllwItemClickFlag = true;
        }
    }

    private void UpdateCloseWaitingScene()
    {
        // Once the flag is true this method does nothing.
        if (mAllowCloseWaitingSceneFlag == false)
        {
            if (HRSceneManager.GetInstance().GetWaitingSceneState() == false)
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true);
            }
        }
    }

    /// <summary>
    /// Tries a guide on the first reward-box button, and only for one duplicate id. If that fails,
    /// it tries several unanchored guides in turn.
    /// </summary>
    private void ShowNoviceGuide()
    {
        if (mHaveNoviceGuideFlag == true)
            return;

        int item = HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId();
        // No guide on this screen applies to any other duplicate id.
        if (item != 87000)
            return;

        // Anchored on a fixed path to the first reward button. The size passed is scaled by
        // localScale, unlike the raw collider sizes used for row guides.
        BoxCollider btn = PublicFunction.GetComponentByLocalPath<BoxCollider>(mUI, "PanelReward/Anchor/Item0/StarGroup1/BtnReward1");
        mHaveNoviceGuideFlag = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDEENUM.ID1045, btn.transform,
                            new Vector2(btn.size.x * btn.transform.localScale.x, btn.size.y * btn.transform.localScale.y));
        // On success, drag-scroll is disabled on the button, as it is for row guides.
        if (mHaveNoviceGuideFlag)
        {
            UIDragScrollView dragScrollView = btn.GetComponent<UIDragScrollView>();
            if (dragScrollView != null)
            {
                dragScrollView.enabled = false;
            }
        }
        else
        {
            // Fallback guides are tried in order until one returns true. That result is not stored
            // in mHaveNoviceGuideFlag, so ItemMoveFinishBack can still try its anchored row guides
            // later.
            bool ret = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDEENUM.ID1009, null, Vector2.zero, false, false);
            if (!ret)
            {
                ret = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDEENUM.ID1020, null, Vector2.zero, false, false);
            }
            if (!ret)
            {
                ret = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDEENUM.ID1123, null, Vector2.zero, false, false);
            }
            if (!ret)
            {
                ret = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDEENUM.ID1042, null, Vector2.zero, false, false);
            }
        }
    }

    /// <summary>
    /// Render callback for a list row. It sets the row's name, icon, cost, star bar, challenge
    /// count, check button and reward icons from config and server pass data.
    /// </summary>
    private void UpdateItem(GameObject item, int index)
    {
        // Counted before any check, so rows past the end of the list also raise the counter.
        mMoveFinishNum++;
        // Indexes beyond mListPass have no pass, so their row objects are destroyed.
        if (index >= mListPass.Count)
        {
            if (item)
            {
                Destroy(item);
            }
            return;
        }
        DuplicatePassData duplicatePassData = mListPass[index];
        DuplicateCommonServer.PassData duplicateCommonServerPassData = HRLogicDuplicate.GetInstance()
            .GetDuplicateCommonServerPassDataById(mCurrentDuplicateId, duplicatePassData.PassId);
        // Without server data for this pass, the row is left as it was, including its old name.
        if (duplicatePassData != null && duplicateCommonServerPassData != null)
        {
            // The row is named after the server pass id, which OnItemClick and ItemMoveFinishBack
            // later parse back.
            item.name = duplicateCommonServerPassData.Id.ToString();
            // Unlock info comes from the current duplicate id in HRLogicDuplicate; its Difficulty
            // serves below as the star maximum.
            DuplicateCommonUnlockInfo duplicateCommonUnlockInfo = HRXmlDuplicate.GetInstance().
                GetDuplicateCommonUnlockInfoByDuplicateId(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId());
            // Location data, which supplies the icon id and name, is always read for EASY
            // difficulty and wave ONE.
            DuplicatePassLocationData duplicatePassLocationData = HRXmlDuplicate.GetInstance().
                GetDuplicatePassLocationDataByPassIdAndDifficultyIdAndWaveNum(duplicateCommonServerPassData.Id, (int)DUPLICATEDIFFICULTY.EASY, (int)DUPLICATEWAVE.ONE);

            UISprite iconSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");

            UISprite qulitySprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon/SpriteIconQulity");
            int defaultIconId = duplicatePassLocationData.IconId;

            HRSceneManager.GetInstance().SetPublicIconImage(duplicateCommonServerPassData.Id, iconSprite,
                    defaultIconId, qulitySprite, duplicateCommonUnlockInfo.Difficulty);

            UILabel costLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelText");
            if (costLabel != null)
            {
                costLabel.text = string.Format(PLocalization.Localize("UIEliteDuplicateRewardTwo3"), duplicatePassData.Consume);
                // With no goods the label goes to x = -230. Otherwise x = -205 + 54 × count; for
                // example, two goods give -205 + 108 = -97.
                if (duplicatePassData.ListGoods.Count == 0)
                {
                    costLabel.gameObject.transform.localPosition = new Vector3(-230, costLabel.gameObject.transform.localPosition.y);
                }
                else
                {
                    costLabel.gameObject.transform.localPosition = new Vector3(-205 + (25 + 29) * duplicatePassData.ListGoods.Count, costLabel.gameObject.transform.localPosition.y);
                }
            }

            UISprite stateSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon/SpriteLabel");

            UILabel nameLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");

            if (stateSprite != null)
            {
                // The badge shows only once the pass's stars reach the duplicate's Difficulty.
                if (duplicateCommonServerPassData.StarNum >= duplicateCommonUnlockInfo.Difficulty)
                {
                    stateSprite.gameObject.SetActive(true);
                }
                else
                {
                    stateSprite.gameObject.SetActive(false);
                }
            }
            if (nameLabel)
            {
                nameLabel.text = duplicatePassLocationData.Name;
            }

            UILabel remainingChallengesNumLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelNum");
            if (remainingChallengesNumLabel)
            {
                remainingChallengesNumLabel.text = string.Format(PLocalization.Localize("UIPanelDuplicatePass8"), duplicateCommonServerPassData.ChallengesNum);
            }

            BoxCollider checkBtn = PublicFunction.GetComponentByLocalPath<BoxCollider>(item, "BtnCheck");

            UILabel hardInfoLabel = PublicFunction.GetComponentByLocalPath<UILabel>(checkBtn.gameObject, "Label");

            if (hardInfoLabel != null)
            {
                // The entry is replaced or added, so a redrawn row never adds a duplicate key.
                if (mListLabel.ContainsKey(duplicatePassData.PassId))
                {
                    mListLabel[duplicatePassData.PassId] = hardInfoLabel;
                }
                else
                {
                    mListLabel.Add(duplicatePassData.PassId, hardInfoLabel);
                }

                // The sweep count is the smaller of challenges left and SweepTime; for example, 5
                // left with SweepTime 3 gives 3. OnItemClick applies the same clamp.
                int num = duplicateCommonServerPassData.ChallengesNum;
                if (num > duplicatePassData.SweepTime)
                {
                    num = duplicatePassData.SweepTime;
                }


                // With nothing to sweep, the button is hidden and its collider disabled.
                if (num <= 0)
                {
                    checkBtn.enabled = false;
                    checkBtn.gameObject.SetActive(false);
                }
                else
                {
                    checkBtn.enabled = true;
                    checkBtn.gameObject.SetActive(true);
                    // During the cooldown the label shows the time in red; otherwise it shows the
                    // sweep count in white.
                    if (HRLogicDuplicate.GetInstance().GetLienChanCdTime() > 0)
                    {
                        hardInfoLabel.text = string.Format("[FF3333]{0}", PublicFunction.TransTimeSecondIntToString(HRLogicDuplicate.GetInstance().GetLienChanCdTime()));
                    }
                    else
                    {
                        hardInfoLabel.text = string.Format("[FFFFFF]{0}", string.Format(PLocalization.Localize("UIEliteDuplicateRewardTwo4"), num));
                    }
                }
            }

            Transform newFlag = PublicFunction.GetComponentByLocalPath<Transform>(item, "LabelNewFlag");

            // Runs after the sweep branch and overrides it. A pass with zero stars shows the new
            // flag and hides the check button even when challenges remain.
            if (duplicateCommonServerPassData.StarNum > 0)
            {
                newFlag.gameObject.SetActive(false);
            }
            else
            {
                newFlag.gameObject.SetActive(true);

                checkBtn.gameObject.SetActive(false);
            }

            UISprite starSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteStar");
            if (starSprite != null)
            {
                // Filled width is VALUEOFSTAR per earned star, and the panel behind it is
                // VALUEOFSTAR per possible star. For example, 2 of 3 stars gives 2 units over a
                // 3-unit panel.
                starSprite.width = (int)DUPLICATEWIDTHOFSTAR.VALUEOFSTAR * duplicateCommonServerPassData.StarNum;
            }

            UISprite starPanelSprite = PublicFunction.GetComponentByLocalPath<UISprite>(starSprite.gameObject, "SpriteStarPanel");
            if (starPanelSprite != null)
            {
                starPanelSprite.width = (int)DUPLICATEWIDTHOFSTAR.VALUEOFSTAR * duplicateCommonUnlockInfo.Difficulty;
            }

            //奖励开始
            Transform propsItem = PublicFunction.GetComponentByLocalPath<Transform>(item, "SpriteTreasure/SpriteTreasure");
            // The template stays hidden and serves only as the clone source.
            propsItem.gameObject.SetActive(false);

            // A recycled row still holds the last pass's icons, so every sibling of the template
            // is removed. Destroy is deferred to the end of the frame, so childCount does not
            // shrink while this loop runs.
            for (int i = 0; i < propsItem.parent.childCount; i++)
            {
                Transform child = propsItem.parent.GetChild(i);
                if (child != propsItem)
                {
                    Destroy(child.gameObject);
                }
            }
            // One clone per goods id, in list order.
            for (int i = 0; i < duplicatePassData.ListGoods.Count; i++)
            {
                int propsId = duplicatePassData.ListGoods[i];
                CreatePropsByPropsId(i, propsItem.gameObject, propsId);
            }
            //奖励结束
        }
    }

    /// <summary>
    /// Clones the hidden template for one reward and places it beside the template.
    /// </summary>
    private void CreatePropsByPropsId(int i, GameObject item, int propsId)
    {
        GameObject propsItem = Instantiate(item) as GameObject;
        propsItem.SetActive(true);

        // Assigning parent keeps the world transform, so local rotation and scale are reset
        // afterwards to match siblings.
        propsItem.transform.parent = item.transform.parent;
        propsItem.name = propsId.ToString();
        propsItem.transform.localEulerAngles = Vector3.zero;
        propsItem.transform.localScale = Vector3.one;
        // Each clone sits 100 units right of the last; for example, i = 2 sits at template x +
        // 200.
        propsItem.transform.localPosition = new Vector3(item.transform.localPosition.x + 100 * i, item.transform.localPosition.y);


        // These start as WHITE and 1, are passed by reference to GetNameByID, and whatever they
        // then hold goes to SetPublicIconImage.
        int propsPinZhiId = (int)ITEMPINZHIENUM.WHITE;
        int qulityId = 1;
        HRLogicDuplicate.GetInstance().GetNameByID(propsId, ref qulityId, ref propsPinZhiId);
        HRSceneManager.GetInstance().SetPublicIconImage(propsId, propsItem.GetComponent<UISprite>(), propsPinZhiId, null, qulityId);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    /// <summary>
    /// Handles clicks from the wrap list. The check button starts a sweep, and any other named row
    /// starts the check-fight path.
    /// </summary>
    private void OnItemClick(GameObject go)
    {
        // Ignored until every drawn row has finished moving.
        if (!mAllwItemClickFlag)
            return;

        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

        if (go.gameObject.name == "BtnCheck")
        {
            int passId = 0;
            // The pass id is the parent row's name. If parsing fails, passId stays 0 and the click
            // is ignored.
            int.TryParse(go.gameObject.transform.parent.gameObject.name, out passId);
            if (passId != 0)
            {
                // Set before the gates below, so the current pass stays changed even when one of
                // them returns.
                HRLogicDuplicate.GetInstance().SetCurrentInPassId(passId);

                //没买vip的判断
                int vipLevel = HRLogicVip.GetInstance().GetVIPLevel();
                // Blocked only when the player has no VIP level and is also below level 30.
                if (vipLevel <= 0 && HRLogicRole.GetInstance().GetMainRoleData().Level < 30)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("HRSceneDuplicateRewardThree3"));
                    return;
                }

                if (HRLogicDuplicate.GetInstance().GetLienChanCdTime() > 0)
                {
                    // During the cooldown the prompt shows a cost of (ChallengesNum + 1) × 10; for
                    // example, 2 gives 30. Confirming reaches
                    // ReturnChallengesNumShowScenePromptText1, which checks gold for the same
                    // amount.
                    int vipNeedNum = (HRLogicDuplicate.GetInstance().GetChallengesNum() + 1) * 10;
                    HRSceneManager.GetInstance().ShowScenePromptText(string.Format(PLocalization.Localize("HRSceneDuplicateRewardThree2"), vipNeedNum), "ReturnChallengesNumShowScenePromptText1");
                    return;
                }

                //判断背包是否满了
                if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
                    return;

                // Looked up with the current duplicate and pass ids just set, whereas the next
                // lookup uses mCurrentDuplicateId and the parsed passId.
                DuplicateCommonServer.PassData duplicateCommonUnlockInfoNormal = HRLogicDuplicate.GetInstance().
                    GetDuplicateCommonServerPassDataById(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId(), HRLogicDuplicate.GetInstance().GetCurrentInPassId());

                DuplicateCommonServer.PassData duplicateCommonServerPassData = HRLogicDuplicate.GetInstance()
                    .GetDuplicateCommonServerPassDataById(mCurrentDuplicateId, passId);

                DuplicatePassData duplicatePassData = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(duplicateCommonUnlockInfoNormal.Id);
                int num = duplicateCommonServerPassData.ChallengesNum;
                if (num > duplicatePassData.SweepTime)
                {
                    num = duplicatePassData.SweepTime;
                }
                // The clamped count is stored on HRLogicDuplicate and used both for the stamina
                // cost and for the request.
                HRLogicDuplicate.GetInstance().SendDuplicateCimnondManyChallengesNum = num;

                //判断体力是否够
                if (!HRLogicRole.GetInstance().JudgeRolePhyIfEnough(HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(duplicateCommonUnlockInfoNormal.Id).Consume * HRLogicDuplicate.GetInstance().SendDuplicateCimnondManyChallengesNum))
                    return;

                DuplicateCommonUnlockInfo duplicateCommonUnlockInfo = HRXmlDuplicate.GetInstance().
                    GetDuplicateCommonUnlockInfoByDuplicateId(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId());

                // The selected star level is the pass's stars, capped at the duplicate's
                // Difficulty.
                HRLogicDuplicate.GetInstance().CurrentSelectType = duplicateCommonUnlockInfoNormal.StarNum;
                if (HRLogicDuplicate.GetInstance().CurrentSelectType > duplicateCommonUnlockInfo.Difficulty)
                {
                    HRLogicDuplicate.GetInstance().CurrentSelectType = duplicateCommonUnlockInfo.Difficulty;
                }

                HRLogicDuplicate.GetInstance().SetCombatPassId(passId);

                // The reply arrives in ReturnSendDuplicateCimnondMany.
                HRLogicDuplicate.GetInstance().SendDuplicateCimnondMany(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId()
                    , HRLogicDuplicate.GetInstance().GetCurrentInPassId(), HRLogicDuplicate.GetInstance().CurrentSelectType, "ReturnSendDuplicateCimnondMany");
            }
        }
        else
        {
            int passId = 0;
            // Any other clicked object is a row whose name is the pass id.
            int.TryParse(go.gameObject.name, out passId);
            if (passId != 0)
            {
                //判断背包是否满了
                if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
                    return;

                DuplicatePassData duplicatePassData = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(passId);
                if (duplicatePassData == null)
                    return;

                //判断体力是否够
                if (!HRLogicRole.GetInstance().JudgeRolePhyIfEnough(duplicatePassData.Consume))
                    return;

                HRLogicDuplicate.GetInstance().SetCurrentInPassId(passId);

                //普通副本解锁文件
                DuplicateCommonUnlockInfo duplicateCommonUnlockInfo = HRXmlDuplicate.GetInstance().GetDuplicateCommonUnlockInfoByDuplicateId(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId());

                DuplicateCommonServer.PassData duplicateCommonServerPassData = HRLogicDuplicate.GetInstance()
                    .GetDuplicateCommonServerPassDataById(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId(), HRLogicDuplicate.GetInstance().GetCurrentInPassId());

                if (duplicateCommonUnlockInfo == null || duplicateCommonServerPassData == null)
                    return;

                // With no challenges left, a prompt shows the reset cost CDNum × 10 + 10 (0 gives
                // 10, 2 gives 30) and the VIGOR count; the answer goes to
                // ReturnResetChallengesNumShowScenePromptText.
                if (duplicateCommonServerPassData.ChallengesNum <= 0)
                {
                    int regainHard = duplicateCommonServerPassData.CDNum * 10 + 10;

                    int num = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId((int)MATERIAID.VIGOR);
                    HRSceneManager.GetInstance().ShowScenePromptText(string.Format(PLocalization.Localize("HRSceneDuplicateRewardThree1"), regainHard.ToString(), num), "ReturnResetChallengesNumShowScenePromptText");

                    return;
                }

                DuplicatePassData duplicatePassData2 = HRXmlDuplicate.GetInstance().GetDuplicatePassDataByPassId(duplicateCommonServerPassData.Id);


                // A second stamina check, on config data looked up by the server pass Id.
                if (!HRLogicRole.GetInstance().JudgeRolePhyIfEnough(duplicatePassData2.Consume))
                    return;

                // A selection above StarNum + 1 is dropped to StarNum. For example, with StarNum
                // 1, a selection of 3 becomes 1, while 2 stays 2; the result is then capped at
                // Difficulty.
                if (HRLogicDuplicate.GetInstance().CurrentSelectType > duplicateCommonServerPassData.StarNum + 1)
                {
                    HRLogicDuplicate.GetInstance().CurrentSelectType = duplicateCommonServerPassData.StarNum;
                }

                if (HRLogicDuplicate.GetInstance().CurrentSelectType > duplicateCommonUnlockInfo.Difficulty)
                {
                    HRLogicDuplicate.GetInstance().CurrentSelectType = duplicateCommonUnlockInfo.Difficulty;
                }

                // No request is sent. A success result is posted to this scene's own observer, so
                // ReturnSendDuplicateCheckFight opens the embattle scene.
                ResultData data = new ResultData();
                data.Result = (int)OPERATERESULTENUM.SUCCEED;

                NotificationCenter.DefaultCenter().PostNotification(this, "ReturnSendDuplicateCheckFight", data);

            }
        }
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Duplicate/PanelDuplicatePass.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Message data is marked ready at once, with no server fetch, before the observers are
        // added.
        SetMsgOverFlag(true);
        RegisterMessage();
    }

    /// <summary>
    /// Each name matches a handler method in this class. Several are also passed as reply names to
    /// HRLogicDuplicate requests or to prompts.
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendDuplicateCimnondMany");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnChallengesNumShowScenePromptText1");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendDuplicateCimnondClearMany");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnResetChallengesNumShowScenePromptText");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendDuplicateCheckFight");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUpdateBtnRewardState");
        NotificationCenter.DefaultCenter().AddObserver(this, "EnsureGetRewardListClickBack");

        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnLoginResetChallengesNumBack");
    }

    private void ReturnResetChallengesNumShowScenePromptText(Notification ev)
    {
        // Acts only when the prompt answer is 1.
        int type = (int)ev.data;
        if (type == 1)
        {
            int num = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId((int)MATERIAID.VIGOR);
            // With no VIGOR items, the player must afford the reset in gold at the prompt's rate
            // of CDNum × 10 + 10.
            if (num <= 0)
            {
                DuplicateCommonServer.PassData duplicateCommonServerPassData = HRLogicDuplicate.GetInstance()
                    .GetDuplicateCommonServerPassDataById(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId(), HRLogicDuplicate.GetInstance().GetCurrentInPassId());

                int regainHard = duplicateCommonServerPassData.CDNum * 10 + 10;
                if (!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(regainHard))
                    return;
            }

            // The reply arrives in ReturnLoginResetChallengesNumBack.
            HRLogicDuplicate.GetInstance().SendDuplicateCimnondReturnFight(HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId()
                    , HRLogicDuplicate.GetInstance().GetCurrentInPassId(), "ReturnLoginResetChallengesNumBack");
        }
    }

    private void ReturnLoginResetChallengesNumBack(Notification ev)
    {
        ResultData res = (ResultData)ev.data;
        if (res.Result != (int)OPERATERESULTENUM.SUCCEED)
        {
            return;
        }
        // Only a CLEAR fight type makes the VIGOR call below; any success then refreshes the list.
        int type = HRLogicDuplicate.GetInstance().GetDuplicateCimnondReturnFightType();
        if (type == (int)FIGHTTYPEENUM.CLEAR)
        {
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId((int)MATERIAID.VIGOR, 1);
        }

        RefreshDuplicatePassData();
    }

    /*
* 返回连够的战斗
*/
    private void ReturnSendDuplicateCimnondMany(Notification ev)
    {
        ResultData res = (ResultData)ev.data;
        if (res.Result != (int)OPERATERESULTENUM.SUCCEED)
        {
            return;
        }

        // Rows are refreshed first so counts are current, then the sweep reward panel opens.
        mJALTENORWrapContent.RefreshList();

        //连刷奖励开
        GTSceneManager.GetInstance().ShowScene(typeof(HRSceneContinuousCombatReward), null, PANELTYPE.PanelBox);
        //连刷奖励关
    }

    /*
* 返回检查战斗
*/
    private void ReturnSendDuplicateCheckFight(Notification ev)
    {
        ResultData res = (ResultData)ev.data;
        if (res.Result == (int)OPERATERESULTENUM.SUCCEED)
        {
            if (mJALTENORWrapContent != null)
            {
                // Saves the list's first index; OnInitSceneData passes it back to the list when
                // this scene opens again.
                HRLogicDuplicate.GetInstance().SetNormalDuplicatePassSaveFirst(mJALTENORWrapContent.GetCurrentFirst());
            }
            // The embattle scene gets this scene's type and a reply name.
            HRLogicArray.GetInstance().OpenHRSceneEmbattle(true, typeof(HRSceneNormalDuplicatePass), "ReturnDuplicatePassOpenHRSceneEmbattle");
        }
    }

    private void ReturnChallengesNumShowScenePromptText1(Notification ev)
    {
        int type = (int)ev.data;
        if (type == 1)
        {
            //vip判断
            if (!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough((HRLogicDuplicate.GetInstance().GetChallengesNum() + 1) * 10))
                return;

            HRLogicDuplicate.GetInstance().SendDuplicateCimnondClearMany("ReturnSendDuplicateCimnondClearMany");
        }
    }

    /*
* 发送连刷关卡
*/
    private void ReturnSendDuplicateCimnondClearMany(Notification ev)
    {
        ResultData res = (ResultData)ev.data;
        if (res.Result != (int)OPERATERESULTENUM.SUCCEED)
        {
            return;
        }

        // A successful clear only redraws the rows; OnSecondUpdate stops rewriting labels once the
        // cooldown is zero.
        RefreshDuplicatePassData();
    }

    private void RefreshDuplicatePassData()
    {
        // Assumes OnInitSceneData has already set the wrap list.
        mJALTENORWrapContent.RefreshList();
    }


    #region 页签部分

    /// <summary>
    /// Redraws the three reward-box buttons from each box's state for mCurrentDuplicateId; it does
    /// nothing if the UI is not loaded.
    /// </summary>
    private void ReturnUpdateBtnRewardState(Notification ev)
    {
        if (mUI != null)
        {
            List<DuplicateReward> listDuplicateReward = HRXmlDuplicate.GetInstance().GetListDuplicateRewardById(mCurrentDuplicateId);
            UISprite rewardButton1 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelReward/Anchor/Item0/StarGroup1/BtnReward1");
            UISprite rewardButton2 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelReward/Anchor/Item0/StarGroup2/BtnReward2");
            UISprite rewardButton3 = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelReward/Anchor/Item0/StarGroup3/BtnReward3");

            List<UISprite> listBtnReward = new List<UISprite>();
            listBtnReward.Add(rewardButton1);
            listBtnReward.Add(rewardButton2);
            listBtnReward.Add(rewardButton3);

            List<int> listIcon = new List<int>();
            listIcon.Add((int)DUPLICATEREWARDICONTYPE.SMALLBOXBG);
            listIcon.Add((int)DUPLICATEREWARDICONTYPE.MIDBOXBG);
            listIcon.Add((int)DUPLICATEREWARDICONTYPE.LARGEBOXBG);

            for (int i = 0; i < (int)DUPLICATEPASSPLCE.MAX; i++)
            {
                // Button i maps to box type i + 1, matching the number OnClickUIButton parses from
                // "BtnReward" names.
                HRLogicDuplicate.OPENBOXTYPE boxId = (HRLogicDuplicate.OPENBOXTYPE)(i + 1);
                UISprite item = listBtnReward[i];
                int defaultIconId = listIcon[i];
                int useState = HRLogicDuplicate.GetInstance().GetBoxStateByDuplicateId(mCurrentDuplicateId, boxId);
                // The first child is shown only in the CANGET state. GOT passes extra arguments to
                // the icon call, and any other state hides the whole star group.
                if (useState == (int)HRLogicDuplicate.DUPLICATEBOXSTATE.CANTGET)
                {
                    HRSceneManager.GetInstance().SetPublicIconImage(defaultIconId, item, defaultIconId);
                    if (item.transform.childCount > 0)
                    {
                        item.transform.GetChild(0).gameObject.SetActive(false);
                    }
                    item.transform.parent.gameObject.SetActive(true);
                }
                else if (useState == (int)HRLogicDuplicate.DUPLICATEBOXSTATE.CANGET)
                {
                    HRSceneManager.GetInstance().SetPublicIconImage(defaultIconId, item, defaultIconId);
                    if (item.transform.childCount > 0)
                    {
                        item.transform.GetChild(0).gameObject.SetActive(true);
                    }
                    item.transform.parent.gameObject.SetActive(true);
                }
                else if (useState == (int)HRLogicDuplicate.DUPLICATEBOXSTATE.GOT)
                {
                    HRSceneManager.GetInstance().SetPublicIconImage(defaultIconId, item, defaultIconId, null, 0, false);
                    if (item.transform.childCount > 0)
                    {
                        item.transform.GetChild(0).gameObject.SetActive(false);
                    }
                    item.transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    item.transform.parent.gameObject.SetActive(false);
                }

                // Star thresholds are written only for boxes that have a reward entry.
                if (listDuplicateReward.Count > i)
                {
                    UILabel labelText = PublicFunction.GetComponentByLocalPath<UILabel>(item.transform.parent.gameObject, "LabelStarNum");
                    if (labelText != null)
                    {
                        labelText.text = listDuplicateReward[i].Star.ToString();
                    }
                }
            }
        }
    }

    #endregion


    /// <summary>
    /// Sets up the shared main UI and tabs, loads pass data and star totals, then wires and resets
    /// the wrap list.
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        HRMusicManager.GetInstance().PlayMusic(MUSICTYPE.Home);
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);

        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);

        UIScrollView scrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelList");
        HRLogicMainUI.GetInstance().SetScrollBarState(scrollView);
        HRLogicMainUI.GetInstance().SetTopLineState(true);

        HRLogicMainUI.GetInstance().SetTopTitleState();

        List<LabButtonData> listBtnData = new List<LabButtonData>();

        LabButtonData button1 = new LabButtonData();
        button1.BtnName = PLocalization.Localize("UIDuplicateType2");
        // The ordinary tab starts pressed; the other two tabs switch scenes through the click
        // handlers below.
        button1.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        button1.ClickCallback = OnDuplicateOrdinaryClick;
        listBtnData.Add(button1);

        LabButtonData button2 = new LabButtonData();
        button2.BtnName = PLocalization.Localize("UIDuplicateType1");
        button2.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        button2.ClickCallback = OnDuplicateElicateClick;
        listBtnData.Add(button2);

        LabButtonData button3 = new LabButtonData();
        button3.BtnName = PLocalization.Localize("UIDuplicateType3");
        button3.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        button3.ClickCallback = OnActivitiesDuplicateClick;
        listBtnData.Add(button3);
        HRLogicMainUI.GetInstance().SetTopButtonState(listBtnData);
        HRLogicMainUI.GetInstance().SetBottomTextState();
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "返回");
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "主页");
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "确定");

        HRLogicMainUI.GetInstance().ShowPublicScene();

        HRLogicDuplicate.GetInstance().RefreshDuplicatePromptPointState();


        mCurrentDuplicateId = HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId();

        mListPass = HRLogicDuplicate.GetInstance().GetUnlockDuplicatePassListById(mCurrentDuplicateId);


        // Stars earned versus all stars of this duplicate, shown together in one label.
        int currentStarNum = HRLogicDuplicate.GetInstance().GetDuplicateCurrentGetStarNum(mCurrentDuplicateId);
        int allStarNum = HRXmlDuplicate.GetInstance().GetDuplicateAllStarByDuplicateId(mCurrentDuplicateId);

        //实时更新目前获得总星数
        UILabel starNumLabel = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelReward/Anchor/Item0/SpriteCurrentStarNum/LabelCurrentNum");
        if (starNumLabel != null)
        {
            starNumLabel.text = string.Format(PLocalization.Localize("UIDuplicateReward7"), currentStarNum.ToString(), allStarNum.ToString());
        }

        // Handled by ReturnUpdateBtnRewardState through the observer added in RegisterMessage.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUpdateBtnRewardState");

        //新手引导
        ShowNoviceGuide();


        // Callbacks, row count and saved first index are all set before Reset, so the first
        // drawing already goes through UpdateItem.
        mJALTENORWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelList/Items");
        mJALTENORWrapContent.clickCallback = OnItemClick;
        mJALTENORWrapContent.updateItemCallback = UpdateItem;
        mJALTENORWrapContent.moveEffectFinishCallback = ItemMoveFinishBack;
        mJALTENORWrapContent.maxNum = mListPass.Count;
        mJALTENORWrapContent.first = HRLogicDuplicate.GetInstance().GetNormalDuplicatePassSaveFirst();
        mJALTENORWrapContent.Reset(true, true);

        // The unlock notice appears once; the id is cleared before showing it.
        if (HRLogicDuplicate.GetInstance().GetIsUnlickNewDuplicateId() > 0)
        {
            HRLogicDuplicate.GetInstance().SetIsUnlickNewDuplicateId(0);

            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPanelDuplicateUnlock1"));
        }
    }

    private void OnDuplicateOrdinaryClick(GameObject btn)
    {
        // Closes the guide and switches to the HRSceneNormalDuplicate scene.
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide(false);
        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.DUPLICATE);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneNormalDuplicate), PANELTYPE.PanelBoxNoEffect);
    }

    private void OnDuplicateElicateClick(GameObject btn)
    {
        // Below level 15 a warning is shown and ReBackTopButtonLastClickState is called instead of
        // switching scenes.
        if (HRLogicRole.GetInstance().GetMainRoleData().Level < 15)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRPanelOrdinaryDuplicate9"));

            HRLogicMainUI.GetInstance().ReBackTopButtonLastClickState();
            return;
        }

        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.ELITS);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEliteDuplicate), PANELTYPE.PanelBoxNoEffect);
    }

    private void OnActivitiesDuplicateClick(GameObject btn)
    {
        // Below level 25 a warning is shown and ReBackTopButtonLastClickState is called instead of
        // switching scenes.
        if (HRLogicRole.GetInstance().GetMainRoleData().Level < 25)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRPanelOrdinaryDuplicate7"));

            HRLogicMainUI.GetInstance().ReBackTopButtonLastClickState();
            return;
        }

        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.ACTIVE);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivityDuplicatePass), PANELTYPE.PanelBoxNoEffect);
    }

    private void EnsureGetRewardListClickBack(Notification ev)
    {
        // ev.data must be an int click type; it is only logged.
        int type = (int)ev.data;
        int currentInDuplicateId = HRLogicDuplicate.GetInstance().GetCurrentInDuplicateId();
        LogManager.Log(this, "EnsureGetRewardListClickBack" + "/clickType=" + type.ToString() + "/duplicateId=" + currentInDuplicateId.ToString());
        // The guide is refreshed only for the same duplicate id that ShowNoviceGuide checks.
        if (currentInDuplicateId == 87000)
        {
            HRLogicNoviceGuide.GetInstance().RefreshNoviceGuide();
        }
    }
}
