/*
 * Drives the astrology forum panel. It finds its widgets by name, asks the astrology logic for
 * data, and draws five star buttons, up to four target stars, counters, a reward label and a star
 * progress bar. Requests name their reply handler by string, and the replies arrive as
 * notifications in the Return methods below; these either redraw the panel through StarInitData or
 * start the animation chain. After a successful star click, PlayEffectMove flies a clone toward
 * the bar, and PlayFinishMoveEffect then either redraws or flies the four collect effects. The
 * last collect effect calls PlayFinishCollectEffect, which arms the per-frame fill in OnUpdate.
 * The waiting overlay stays up through this chain, and each branch that ends the chain hides it.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

public class HRSceneAstrologyForum: GTScene
{
    PFixParticle mEffectFix;

    /// <summary>
    /// Glow on a star button whose ID matches a target that is still unlit (StarType 0). It uses
    /// the same indexes as mSpriteStar, and PlayEffectMove reads it to decide whether the clicked
    /// star animates.
    /// </summary>
    GameObject[] mSpriteEffectStar = new GameObject[5];
    /// <summary>
    /// Glow for each target slot. StarInitData shows it when that target's StarType is nonzero.
    /// </summary>
    GameObject[] mSpriteEffectTargetStar = new GameObject[4];
    /// <summary>
    /// The five star buttons. Slot i is filled from the child named BtnStar1 to BtnStar5 in order.
    /// </summary>
    JALTENORImageButton[] mSpriteStar = new JALTENORImageButton[5];
    UISprite[] mSpriteTargetStar = new UISprite[4];
    /// <summary>
    /// Scratch transform. The code moves it to the bar's world position, then reads its local
    /// position as the start of the bar.
    /// </summary>
    GameObject mSaveWorldPos;
    /// <summary>
    /// Template for the flying effect. It is kept reset and hidden, and only clones of it are
    /// played.
    /// </summary>
    TweenPosition mMoveEffect;
    /// <summary>
    /// Four tweens that fly into the bar once four targets are lit. PlayFinishCollectEffect is
    /// attached to the finish of the fourth one.
    /// </summary>
    TweenPosition[] mCollectStarEffect = new TweenPosition[4];
    /// <summary>
    /// Index, 0 to 4, of the last clicked star button. It is set before the click request and read
    /// when the reply arrives.
    /// </summary>
    int mMoveNum;

    GameObject mScheduleEffect;
    /// <summary>
    /// Count of lit targets. StarInitData recounts it, and PlayEffectMove raises it by one before
    /// PlayFinishMoveEffect compares it with 4.
    /// </summary>
    int LightNum;
    /// <summary>
    /// While mAddSchedule is true, this moves toward mEndStarNum by 0.8 per frame. Both values are
    /// star counts, and the bar fill is the count divided by 141.
    /// </summary>
    float mStartStarNum;
    float mEndStarNum;
    bool mAddSchedule;

    UISprite mFilledSchedule;
    UILabel mLabelTodayAstrologyNum;
    UILabel mLabelFreeRefreshNum;
    UILabel mLabelAdditionalReward;
    /// <summary>
    /// Bonus stars, read in StarInitData only when the reward is nonzero; otherwise the earlier
    /// value is kept.
    /// </summary>
    int mAdditionalRewardNum;
    UILabel mLabelNowStarNum;
    /// <summary>
    /// Star count read in the last StarInitData. PlayFinishCollectEffect starts the bar animation
    /// from it.
    /// </summary>
    int mNowStarNum;
    UILabel mLabelRefreshGold;
    UILabel mLabelAstrology;

    List<PublicClass.AstrologyForumBtn> AstrologyForumBtnList = new List<PublicClass.AstrologyForumBtn>();
    /// <summary>
    /// True when some button matches an unlit target, and while true the refresh button asks for
    /// confirmation first. StarInitData only ever sets it to true; the click-success and
    /// confirm-refresh handlers clear it.
    /// </summary>
    bool mEnterRefresh;

    /// <summary>
    /// Collider of the last button found to match an unlit target, used to anchor guide steps.
    /// StarInitData does not reset it, so it keeps an older button when no match is found.
    /// </summary>
    BoxCollider mNoviceStar;
    BoxCollider mNoviceAwards;
    UILabel mCrmyLable;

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
        StopAllCoroutines();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Animates the bar after the collect effects. Each frame adds 0.8 stars, sets the fill to
        // stars/141, and slides the marker to fill times width. Example: starting at 20 stars with
        // a reward of 10, the target is 30. After 12 frames the count is 29.6, on the 13th it is
        // 30.4, and the fill ends near 0.216. The speed depends on frame count, not on time.
        if (mAddSchedule)
        {
            mStartStarNum = mStartStarNum + 0.8f;
            mFilledSchedule.fillAmount = mStartStarNum / 141.0f;
            float num = mFilledSchedule.fillAmount * mFilledSchedule.width;
            mScheduleEffect.transform.localPosition = new Vector3(num, mScheduleEffect.transform.localPosition.y, mScheduleEffect.transform.localPosition.z);
            // Passing the target ends the animation. The panel is redrawn from logic data and the
            // waiting overlay, kept up since the click reply, is hidden.
            if (mStartStarNum >= mEndStarNum)
            {
                mAddSchedule = false;
                StarInitData();
                HRSceneManager.GetInstance().ShowWaitingScene(false, false);
            }
        }
    }

    protected override void OnLateUpdate() { base.OnLateUpdate(); }
    protected override void OnSecondUpdate() { base.OnSecondUpdate(); }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        // Running OnInitSceneData again repeats the name lookups and click binding before
        // StarInitData redraws.
        base.OnRefreshData();
        OnInitSceneData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/AstrologyForum/PanelAstrologyForum.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before the first request, so the init reply already has a
        // handler when it comes back.
        RegisterMessage();
        HRLogicAstrologyForum.GetInstance().SendAstrologyForumDataInit("ReturnAstrologyForumDataInitBack");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // The widget lookups run only when the panel's UI exists. StarInitData runs in either case
        // and reads every field filled here.
        if (mUI != null)
        {
            // Every collider under the panel, inactive ones included, gets the shared click
            // handler, so DealClickUIButton tells buttons apart by GameObject name. The awards
            // collider is kept as the anchor for one guide step.
            BoxCollider[] btnBoxCollider = mUI.GetComponentsInChildren<BoxCollider>(true);
            for (int i = 0; i < btnBoxCollider.Length; i++)
            {
                UIEventListener.Get(btnBoxCollider[i].gameObject).onClick = ClickUIButton;
                if (btnBoxCollider[i].gameObject.name == "BtnAwards")
                {
                    mNoviceAwards = btnBoxCollider[i];
                }
            }
            // Star slots are matched by exact child name. A name not listed is ignored, and a slot
            // with no matching child stays null.
            JALTENORImageButton[] imgBtn = mUI.GetComponentsInChildren<JALTENORImageButton>(true);
            for (int i = 0; i < imgBtn.Length; i++)
            {
                if (imgBtn[i].gameObject.name == "BtnStar1")
                {
                    mSpriteStar[0] = imgBtn[i];
                }
                else if (imgBtn[i].gameObject.name == "BtnStar2")
                {
                    mSpriteStar[1] = imgBtn[i];
                }
                else if (imgBtn[i].gameObject.name == "BtnStar3")
                {
                    mSpriteStar[2] = imgBtn[i];
                }
                else if (imgBtn[i].gameObject.name == "BtnStar4")
                {
                    mSpriteStar[3] = imgBtn[i];
                }
                else if (imgBtn[i].gameObject.name == "BtnStar5")
                {
                    mSpriteStar[4] = imgBtn[i];
                }
            }
            UILabel[] labelAll = mUI.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < labelAll.Length; i++)
            {
                if (labelAll[i].gameObject.name == "LabelTodayAstrologyNum")
                {
                    mLabelTodayAstrologyNum = labelAll[i];
                }
                else if (labelAll[i].gameObject.name == "LabelFreeRefreshNum")
                {
                    mLabelFreeRefreshNum = labelAll[i];
                }
                else if (labelAll[i].gameObject.name == "LabelNowStarNum")
                {
                    mLabelNowStarNum = labelAll[i];
                }
                else if (labelAll[i].gameObject.name == "LabelAdditionalReward")
                {
                    mLabelAdditionalReward = labelAll[i];
                }
                else if (labelAll[i].gameObject.name == "AstrologySuperscriptLabelNum")
                {
                    mLabelAstrology = labelAll[i];
                }
                else if (labelAll[i].gameObject.name == "LabelCrmy")
                {
                    mCrmyLable = labelAll[i];
                }
            }
            // Glow objects, the scratch transform and the bar marker are found through Transform,
            // which every GameObject has, so this search covers the whole hierarchy.
            Transform[] transAll = mUI.GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < transAll.Length; i++)
            {
                if (transAll[i].gameObject.name == "SpriteEffectTragetStar1")
                {
                    mSpriteEffectTargetStar[0] = transAll[i].gameObject;
                }
                else if (transAll[i].gameObject.name == "SpriteEffectTragetStar2")
                {
                    mSpriteEffectTargetStar[1] = transAll[i].gameObject;
                }
                else if (transAll[i].gameObject.name == "SpriteEffectTragetStar3")
                {
                    mSpriteEffectTargetStar[2] = transAll[i].gameObject;
                }
                else if (transAll[i].gameObject.name == "SpriteEffectTragetStar4")
                {
                    mSpriteEffectTargetStar[3] = transAll[i].gameObject;
                }
                else if (transAll[i].gameObject.name == "SaveWorldPos")
                {
                    mSaveWorldPos = transAll[i].gameObject;
                }
                else if (transAll[i].gameObject.name == "ScheduleEffect")
                {
                    mScheduleEffect = transAll[i].gameObject;
                }
                else if (transAll[i].gameObject.name == "SpriteEffectStar1")
                {
                    mSpriteEffectStar[0] = transAll[i].gameObject;
                }
                else if (transAll[i].gameObject.name == "SpriteEffectStar2")
                {
                    mSpriteEffectStar[1] = transAll[i].gameObject;
                }
                else if (transAll[i].gameObject.name == "SpriteEffectStar3")
                {
                    mSpriteEffectStar[2] = transAll[i].gameObject;
                }
                else if (transAll[i].gameObject.name == "SpriteEffectStar4")
                {
                    mSpriteEffectStar[3] = transAll[i].gameObject;
                }
                else if (transAll[i].gameObject.name == "SpriteEffectStar5")
                {
                    mSpriteEffectStar[4] = transAll[i].gameObject;
                }
            }
            // The flying and collect tweens start hidden and are shown only while an animation
            // plays.
            TweenPosition[] tpAll = mUI.GetComponentsInChildren<TweenPosition>(true);
            for (int i = 0; i < tpAll.Length; i++)
            {
                if (tpAll[i].gameObject.name == "MoveEffect")
                {
                    mMoveEffect = tpAll[i];
                    mMoveEffect.gameObject.SetActive(false);
                }
                else if (tpAll[i].gameObject.name == "Collect1")
                {
                    mCollectStarEffect[0] = tpAll[i];
                    mCollectStarEffect[0].gameObject.SetActive(false);
                }
                else if (tpAll[i].gameObject.name == "Collect2")
                {
                    mCollectStarEffect[1] = tpAll[i];
                    mCollectStarEffect[1].gameObject.SetActive(false);
                }
                else if (tpAll[i].gameObject.name == "Collect3")
                {
                    mCollectStarEffect[2] = tpAll[i];
                    mCollectStarEffect[2].gameObject.SetActive(false);
                }
                else if (tpAll[i].gameObject.name == "Collect4")
                {
                    mCollectStarEffect[3] = tpAll[i];
                    mCollectStarEffect[3].gameObject.SetActive(false);
                }
            }
            UISprite[] spriteAll = mUI.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < spriteAll.Length; i++)
            {
                if (spriteAll[i].gameObject.name == "SpriteTargetStar1")
                {
                    mSpriteTargetStar[0] = spriteAll[i];
                }
                else if (spriteAll[i].gameObject.name == "SpriteTargetStar2")
                {
                    mSpriteTargetStar[1] = spriteAll[i];
                }
                else if (spriteAll[i].gameObject.name == "SpriteTargetStar3")
                {
                    mSpriteTargetStar[2] = spriteAll[i];
                }
                else if (spriteAll[i].gameObject.name == "SpriteTargetStar4")
                {
                    mSpriteTargetStar[3] = spriteAll[i];
                }
                else if (spriteAll[i].gameObject.name == "FilledSchedule")
                {
                    mFilledSchedule = spriteAll[i];
                }
            }

            // The particle effect's render queue is reset here and again at the start of the click
            // and refresh reply handlers.
            mEffectFix = PublicFunction.GetComponentByLocalPath<PFixParticle>(mUI, "EffectFix");
            mEffectFix.ResetRenderQueue();
        }
        StarInitData();
    }

    private void RegisterMessage()
    {
        // Each notification name here equals the name of a handler method in this class. The same
        // strings are passed as callback names with the matching requests.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAstrologyForumDataInitBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAstrologyForumClickBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAstrologyForumRefreshBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAstrologyForumEnterRefreshBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAstrologyForumAwardsNumBack");
    }

    private void ReturnAstrologyForumDataInitBack(Notification ev)
    {
        ResultData tmpRet = (ResultData)ev.data;
        // A null payload or a nonzero Result counts as failure and destroys the scene. Success
        // only marks the message phase as done.
        if (tmpRet != null && tmpRet.Result == 0)
        {
            SetMsgOverFlag(true);
        }
        else
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    private void ReturnAstrologyForumClickBack(Notification ev)
    {
        mEffectFix.ResetRenderQueue();
        ResultData tmpRet = (ResultData)ev.data;
        // On success, mEnterRefresh is cleared and the overlay stays up while the animation chain
        // runs. On failure, the overlay is hidden and nothing animates.
        if (tmpRet != null && tmpRet.Result == 0)
        {
            mEnterRefresh = false;
            HRSceneManager.GetInstance().ShowWaitingScene(true, false);
            PlayEffectMove();
        }
        else
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
        }
    }

    private void ReturnAstrologyForumRefreshBack(Notification ev)
    {
        mEffectFix.ResetRenderQueue();
        ResultData tmpRet = (ResultData)ev.data;
        // Only a successful reply redraws the panel, but the overlay is hidden in both cases.
        if (tmpRet != null && tmpRet.Result == 0)
        {
            StarInitData();
        }
        else
        {
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    private void ReturnAstrologyForumAwardsNumBack(Notification ev)
    {
        // Only the award badge is redrawn, from the count the logic holds.
        AstrilogyShowNull();
    }

    private void ReturnAstrologyForumEnterRefreshBack(Notification ev)
    {
        // The prompt reply carries an int, and only 1 continues. It then runs the same checks as a
        // direct refresh: with no astrology count it warns and stops, and with no free refreshes
        // the player needs 10 gold or nothing is sent.
        int isEnterRefresh = (int)ev.data;
        if (isEnterRefresh == 1)
        {
            // This is cleared before the checks, so a refused refresh will not ask for
            // confirmation again until StarInitData finds a match.
            mEnterRefresh = false;
            if (HRLogicAstrologyForum.GetInstance().GetAstrologyNum() <= 0)
            {
                //星历不够
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIAstrologyForumAstrologyNum"));
                return;
            }
            if (HRLogicAstrologyForum.GetInstance().GetFreeRefreshNum() <= 0)
            {
                if (!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(10))
                {
                    return;
                }
            }
            HRLogicAstrologyForum.GetInstance().SendRefreshStarList("ReturnAstrologyForumRefreshBack");
            HRSceneManager.GetInstance().ShowWaitingScene(true);
        }
        else
        {
        }
    }

    private void StarInitData()
    {
        //底部底板边沿显示问题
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
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n");
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n");
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "开始");
        HRLogicMainUI.GetInstance().ShowPublicScene();

        // Every label is refilled from the logic's current counts, which makes this method the
        // common redraw point after replies and animations.
        mCrmyLable.text = PLocalization.Localize("UIShopLabelHave").Replace("{0}", HRLogicAstrologyForum.GetInstance().GetmCrystalBall().ToString());
        mLabelTodayAstrologyNum.text = string.Format(PLocalization.Localize("UIAstrologyForumTodayAstrology"), HRLogicAstrologyForum.GetInstance().GetAstrologyNum().ToString());
        mLabelFreeRefreshNum.text = string.Format(PLocalization.Localize("UIAstrologyForumFreeRefresh"), HRLogicAstrologyForum.GetInstance().GetFreeRefreshNum().ToString());

        mNowStarNum = HRLogicAstrologyForum.GetInstance().GetStarNum();
        mLabelNowStarNum.text = string.Format(PLocalization.Localize("UIAstrologyForumNowStar"), mNowStarNum.ToString());
        // A reward of 0 shows the finished text and leaves mAdditionalRewardNum at its earlier
        // value.
        if (HRLogicAstrologyForum.GetInstance().GetRewardStar() != 0)
        {
            mAdditionalRewardNum = HRLogicAstrologyForum.GetInstance().GetRewardStar();
            mLabelAdditionalReward.text = string.Format(PLocalization.Localize("UIAstrologyForumAdditionalReward"), mAdditionalRewardNum.ToString());
        }
        else
        {
            mLabelAdditionalReward.text = PLocalization.Localize("UIAstrologyForumOver");
        }

        // The button list is rebuilt on every call. The ID list must hold at least five entries,
        // because index i runs from 0 to 4 into it.
        AstrologyForumBtnList.Clear();
        List<int> tmpStarBtn = HRLogicAstrologyForum.GetInstance().GetAstrologyStarList();
        for (int i = 0; i < 5; i++)
        {
            PublicClass.AstrologyForumBtn tmpAF = new PublicClass.AstrologyForumBtn();
            tmpAF.StarBtn = mSpriteStar[i];
            // The pressed, down and disabled sprites are emptied. normalSprite then takes the
            // sprite name that SetPublicIconImage has just set on the button's target.
            tmpAF.StarBtn.pressedSprite = string.Empty;
            tmpAF.StarBtn.downedSprite = string.Empty;
            tmpAF.StarBtn.disabledSprite = string.Empty;
            tmpAF.StarBtnID = tmpStarBtn[i];
            AstrologyForumBtnList.Add(tmpAF);
            HRSceneManager.GetInstance().SetPublicIconImage(AstrologyForumBtnList[i].StarBtnID, AstrologyForumBtnList[i].StarBtn.target, AstrologyForumBtnList[i].StarBtnID);
            AstrologyForumBtnList[i].StarBtn.normalSprite = AstrologyForumBtnList[i].StarBtn.target.spriteName;
        }

        // The target list indexes the four-slot arrays, so it may hold at most four entries.
        // LightNum is reset and counts the targets with a nonzero StarType.
        List<PublicClass.TargetStar> tmpStarTarget = HRLogicAstrologyForum.GetInstance().GetTargetStarList();
        LightNum = 0;
        for (int i = 0; i < tmpStarTarget.Count; i++)
        {
            HRSceneManager.GetInstance().SetPublicIconImage(tmpStarTarget[i].StarID, mSpriteTargetStar[i], tmpStarTarget[i].StarID);
            if (tmpStarTarget[i].StarType == 0)
            {
                mSpriteEffectTargetStar[i].SetActive(false);
            }
            else
            {
                LightNum++;
                mSpriteEffectTargetStar[i].SetActive(true);
            }
        }

        // All button glows are cleared first. Then, for each unlit target, the first button with
        // the same ID gets a glow. Example: targets 7 (unlit) and 9 (lit) with buttons 3, 7, 9, 7,
        // 5 light only index 1; the break stops at the first 7, and index 2 stays dark because
        // target 9 is lit.
        for (int i = 0; i < 5; i++)
        {
            mSpriteEffectStar[i].SetActive(false);
        }
        for (int i = 0; i < tmpStarTarget.Count; i++)
        {
            for (int j = 0; j < AstrologyForumBtnList.Count; j++)
            {
                if (tmpStarTarget[i].StarID == AstrologyForumBtnList[j].StarBtnID)
                {
                    if (tmpStarTarget[i].StarType == 0)
                    {
                        mSpriteEffectStar[j].SetActive(true);
                        mNoviceStar = AstrologyForumBtnList[j].StarBtn.GetComponent<BoxCollider>();
                        mEnterRefresh = true;
                        break;
                    }
                }
            }
        }
        // The bar fill is the star count over 141, and the marker's x is fill times sprite width.
        // For example, 70 stars on a bar 400 wide give a fill of about 0.496 and an x of about
        // 198.6.
        mFilledSchedule.fillAmount = HRLogicAstrologyForum.GetInstance().GetStarNum() / 141.0f;
        float num = mFilledSchedule.fillAmount * mFilledSchedule.width;
        mScheduleEffect.transform.localPosition = new Vector3(num, mScheduleEffect.transform.localPosition.y, mScheduleEffect.transform.localPosition.z);
        // Guide steps 1111 to 1114 are anchored on the matched star only after a match has been
        // recorded. Step 1115 is always anchored on the awards button.
        if (mNoviceStar != null)
        {
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1111, mNoviceStar.transform, mNoviceStar.size);
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1112, mNoviceStar.transform, mNoviceStar.size);
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1113, mNoviceStar.transform, mNoviceStar.size);
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1114, mNoviceStar.transform, mNoviceStar.size);
        }
        HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1115, mNoviceAwards.transform, mNoviceAwards.size);
        AstrilogyShowNull();
    }

    private void AstrilogyShowNull()
    {
        int awardNum = HRLogicAstrologyForum.GetInstance().GetAstrologyAwardNum();
        // A count of zero or less hides the badge's parent object and clears the text. A positive
        // count shows the badge with that number.
        if (awardNum <= 0)
        {
            mLabelAstrology.transform.parent.gameObject.SetActive(false);
            mLabelAstrology.text = string.Empty;
        }
        else if (awardNum > 0)
        {
            mLabelAstrology.transform.parent.gameObject.SetActive(true);
            mLabelAstrology.text = awardNum.ToString();
        }
    }

    //添加几颗星星的效果
    private void PlayFinishCollectEffect()
    {
        // Runs when the fourth collect tween finishes. All collect tweens and the move template
        // are rewound and hidden. The bar animation is then armed from mNowStarNum up to
        // mNowStarNum plus mAdditionalRewardNum, and OnUpdate plays it.
        for (int i = 0; i < 4; i++)
        {
            mCollectStarEffect[i].ResetToBeginning();
            mCollectStarEffect[i].enabled = false;
            mCollectStarEffect[i].gameObject.SetActive(false);
        }

        mStartStarNum = mNowStarNum;
        mEndStarNum = mStartStarNum + mAdditionalRewardNum;
        mAddSchedule = true;

        mMoveEffect.ResetToBeginning();
        mMoveEffect.enabled = false;
        mMoveEffect.gameObject.SetActive(false);
    }

    private void PlayFinishMoveEffect()
    {
        // Runs when a cloned move tween finishes. PlayEffectMove has already raised LightNum, so
        // if three targets were lit before the click the count is 4 here and the collect effects
        // fly. Otherwise the panel is redrawn and the overlay hidden.
        if (LightNum >= 4)
        {
            for (int i = 0; i < 4; i++)
            {
                mCollectStarEffect[i].ResetToBeginning();
                mCollectStarEffect[3].onFinished.Add(new EventDelegate(this, "PlayFinishCollectEffect"));
                // Each collect tween is aimed at the filled end of the bar. The scratch transform
                // takes the bar's world position, and fill times width is added to its local x.
                mSaveWorldPos.transform.position = mFilledSchedule.transform.position;
                float num = mFilledSchedule.fillAmount * mFilledSchedule.width;
                mCollectStarEffect[i].to = new Vector3(mSaveWorldPos.transform.localPosition.x + num, mSaveWorldPos.transform.localPosition.y, mSaveWorldPos.transform.localPosition.z);
                mCollectStarEffect[i].gameObject.SetActive(true);
                mCollectStarEffect[i].Play();
            }
        }
        else
        {
            StarInitData();
            HRSceneManager.GetInstance().ShowWaitingScene(false, false);
        }
    }

    //播放动作效果
    private void PlayEffectMove()
    {
        // Only a star whose glow is showing animates. Any other clicked star redraws the panel and
        // hides the overlay straight away.
        if (mSpriteEffectStar[mMoveNum].activeSelf)
        {
            GameObject effectMove = null;
            mMoveEffect.ResetToBeginning();
            // The scratch object is placed at the bar's world position and then shifted along its
            // local x by fill times width. mPosition therefore holds the filled end of the bar in
            // that object's local coordinates.
            mSaveWorldPos.transform.position = mFilledSchedule.transform.position;
            float num = mFilledSchedule.fillAmount * mFilledSchedule.width;
            Vector3 mPosition = mSaveWorldPos.transform.localPosition = new Vector3(mSaveWorldPos.transform.localPosition.x + num, mSaveWorldPos.transform.localPosition.y, mSaveWorldPos.transform.localPosition.z);

            // A clone is tweened instead of the template, so the template stays reset and hidden.
            // The clone is destroyed one second after creation, whether or not its tween has
            // finished.
            effectMove = Object.Instantiate(mMoveEffect.gameObject) as GameObject;
            effectMove.name = 1.ToString();
            effectMove.transform.parent = mMoveEffect.transform.parent;
            effectMove.transform.localScale = Vector3.one;
            effectMove.transform.localPosition = mMoveEffect.transform.localPosition;
            // When the clone finishes, it calls PlayFinishMoveEffect, which continues the chain.
            effectMove.GetComponent<TweenPosition>().onFinished.Add(new EventDelegate(this, "PlayFinishMoveEffect"));
            effectMove.SetActive(true);
            effectMove.GetComponent<TweenPosition>().to = mPosition;
            effectMove.GetComponent<TweenPosition>().from = mSpriteEffectStar[mMoveNum].transform.localPosition;
            effectMove.GetComponent<TweenPosition>().Play();
            Destroy(effectMove, 1.0f);
            // Counting the newly lit target here lets PlayFinishMoveEffect decide whether all four
            // are now lit.
            LightNum++;
        }
        else
        {
            StarInitData();
            HRSceneManager.GetInstance().ShowWaitingScene(false, false);
        }
    }

    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        // Each star button stores its index in mMoveNum before the request, because the click
        // reply reads it to choose which star flies. The ID comes from the list built by
        // StarInitData.
        if (clickBtn.name.Equals("BtnStar1"))
        {
            mMoveNum = 0;
            int tmpNum = AstrologyForumBtnList[0].StarBtnID;
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicAstrologyForum.GetInstance().SendClickAstrologyDataInit("ReturnAstrologyForumClickBack", tmpNum);
            HRSceneManager.GetInstance().ShowWaitingScene(true);
        }
        else if (clickBtn.name.Equals("BtnStar2"))
        {
            mMoveNum = 1;
            int tmpNum = AstrologyForumBtnList[1].StarBtnID;
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicAstrologyForum.GetInstance().SendClickAstrologyDataInit("ReturnAstrologyForumClickBack", tmpNum);
            HRSceneManager.GetInstance().ShowWaitingScene(true);
        }
        else if (clickBtn.name.Equals("BtnStar3"))
        {
            mMoveNum = 2;
            int tmpNum = AstrologyForumBtnList[2].StarBtnID;
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicAstrologyForum.GetInstance().SendClickAstrologyDataInit("ReturnAstrologyForumClickBack", tmpNum);
            HRSceneManager.GetInstance().ShowWaitingScene(true);
        }
        else if (clickBtn.name.Equals("BtnStar4"))
        {
            mMoveNum = 3;
            int tmpNum = AstrologyForumBtnList[3].StarBtnID;
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicAstrologyForum.GetInstance().SendClickAstrologyDataInit("ReturnAstrologyForumClickBack", tmpNum);
            HRSceneManager.GetInstance().ShowWaitingScene(true);
        }
        else if (clickBtn.name.Equals("BtnStar5"))
        {
            mMoveNum = 4;
            int tmpNum = AstrologyForumBtnList[4].StarBtnID;
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicAstrologyForum.GetInstance().SendClickAstrologyDataInit("ReturnAstrologyForumClickBack", tmpNum);
            HRSceneManager.GetInstance().ShowWaitingScene(true);
        }
        else if (clickBtn.name.Equals("BtnExplanation"))
        {
            // The explanation opens as a box panel over this scene.
            GTSceneManager.GetInstance().ShowScene(typeof(HrSceneAstrologyForumExplanation), PANELTYPE.PanelBox);
        }
        else if (clickBtn.name.Equals("BtnAwards"))
        {
            // Any open guide is closed before the awards panel opens.
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneAstrologyForumAward), PANELTYPE.PanelBox);
        }
        else if (clickBtn.name.Equals("BtnRefresh"))
        {
            // While a button matches an unlit target, refresh first shows a prompt, and its reply
            // goes to ReturnAstrologyForumEnterRefreshBack.
            if (mEnterRefresh)
            {
                HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UIAstrologyForumEnterSay"), "ReturnAstrologyForumEnterRefreshBack");
            }
            else
            {
                // Direct refresh path with the same checks as the confirmed one. With no astrology
                // count it warns and stops; with no free refreshes the player must have 10 gold or
                // nothing is sent.
                if (HRLogicAstrologyForum.GetInstance().GetAstrologyNum() <= 0)
                {
                    //星历不够
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIAstrologyForumAstrologyNum"));
                    return;
                }
                if (HRLogicAstrologyForum.GetInstance().GetFreeRefreshNum() <= 0)
                {
                    if (!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(10))
                    {
                        return;
                    }
                }
                HRLogicAstrologyForum.GetInstance().SendRefreshStarList("ReturnAstrologyForumRefreshBack");
                HRSceneManager.GetInstance().ShowWaitingScene(true);
            }
        }
    }
}
