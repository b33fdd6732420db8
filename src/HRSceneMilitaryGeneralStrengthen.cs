/*
 * Runs the screen where one selected general is strengthened by using up to six chosen cards from
 * the strengthen list kept by HRLogicMilitaryGeneral. OnInitSceneData binds widgets by child name
 * and sets up the shared main UI frame. It then either draws the selected general through InitData
 * or shows an empty card through NoInitData. InitData is the main redraw path and runs again after
 * selection changes, refreshes and server replies. Clicking BtnCardStrengthen sends the strengthen
 * request. ReturnMilitaryGeneralStrengthenWithUpLv then plays fly-in effects through
 * CloneGameObjectMaya, and WhenMayaOverDoThings resets the choices, queues stat gains and redraws.
 * InitData and RefreshPropertiesBox write mUpLvNum, mTypeStrengthen, mTypeUpData and mNumLabel1 to
 * mNumLabel4, and the click handler, the request sender and SetLabelUpShow read them later, so
 * InitData must run before any of those.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// 武将强化
/// </summary>
public class HRSceneMilitaryGeneralStrengthen : GTScene
{
    #region 自定义变量区域
    /// <summary>
    /// Both case sprites are hidden by NoInitData when no general is selected and shown again on
    /// every InitData call.
    /// </summary>
    protected UISprite mLabelTextCase1;
    protected UISprite mLabelTextCase2;
    /// <summary>
    /// text1 holds the current level and text2 the projected level when the chosen cards raise it.
    /// mLabelLvOld holds the plain level otherwise, and RefreshPropertiesBox fills one side and
    /// empties the other.
    /// </summary>
    protected PTweenColorLabel mLabelLv;
    protected UILabel mLabelLvOld;

    /// <summary>
    /// Target of the novice guide started in OnInitSceneData; clicking it closes that guide and
    /// opens the general chooser.
    /// </summary>
    protected GameObject mBtnTagSwitch1;

    /// <summary>
    /// Parent for the active copies of mMaya and mMaya2 created by CloneGameObjectMaya and
    /// WhenMayaOverDoThings.
    /// </summary>
    protected GameObject mPanelBg2;
    /// <summary>
    /// Templates bound from children named Maya1, Maya2 and Maya3. OnInitSceneData deactivates
    /// them, and the coroutines instantiate copies and activate only those copies, so the templates
    /// themselves stay inactive here.
    /// </summary>
    protected GameObject mMaya;
    protected GameObject mMaya2;
    protected GameObject mMaya3;

    /// <summary>
    /// Both card buttons get the Disabled state and sprite in OnInitSceneData when no general is
    /// selected. Every InitData call switches them back to Normal.
    /// </summary>
    protected GameObject mBtnCardStrengthen;
    protected GameObject mBtnCardAdd;

    /// <summary>
    /// Card display filled by SetMilitaryCardData with the selected general's id, or with 0 in
    /// NoInitData.
    /// </summary>
    protected GameObject mGroupData;
    /// <summary>
    /// Card of the selected general. NoInitData shrinks it to 0.001 scale instead of deactivating
    /// it, InitData restores scale 1, and the mMaya copies move toward its position.
    /// </summary>
    protected UISprite mSpriteCardQulityLast;

    /// <summary>
    /// Each label is filled from a localized template by replacing {0}. NoInitData writes a dash,
    /// and InitData writes the role's GenerSoul or the experience still missing for the next level.
    /// </summary>
    protected UILabel mLabelHaveSoul;
    protected UILabel mLabelNeedGold;
    protected UILabel mLabelNextSoul;
    protected UILabel mLabelGetExp;

    protected UILabel mLabelLock;
    /// <summary>
    /// mSpriteEnergy shows progress into the current level, and mSpriteEnergyFull shows how far the
    /// chosen cards would take it. Both fill amounts are lifted to 0.001 instead of being set to 0
    /// or below.
    /// </summary>
    protected UISprite mSpriteEnergy;
    protected UISprite mSpriteEnergyFull;

    /// <summary>
    /// Six feed slots in order. InitData shows the first N for N chosen cards, capped at six, and
    /// hides the rest. The strengthen reply reads their active state to decide which slots play the
    /// effect.
    /// </summary>
    protected UISprite mSpriteGoods1;
    protected UISprite mSpriteGoods2;
    protected UISprite mSpriteGoods3;
    protected UISprite mSpriteGoods4;
    protected UISprite mSpriteGoods5;
    protected UISprite mSpriteGoods6;

    /// <summary>
    /// Frames paired by index with mSpriteGoods1 to mSpriteGoods6. They share the slot's visibility
    /// and receive the quality value passed to SetPublicIconImage.
    /// </summary>
    protected UISprite mSpriteGoodsCase1;
    protected UISprite mSpriteGoodsCase2;
    protected UISprite mSpriteGoodsCase3;
    protected UISprite mSpriteGoodsCase4;
    protected UISprite mSpriteGoodsCase5;
    protected UISprite mSpriteGoodsCase6;

    /// <summary>
    /// Sum of AllExp over the chosen feed cards. It is reset to 0 and rebuilt on each InitData
    /// call.
    /// </summary>
    protected int mAllExpNum = 0;
    /// <summary>
    /// Set true by RefreshPropertiesBox when the projected level would pass the main role's level.
    /// The strengthen click then asks for confirmation if the role is above level 5.
    /// </summary>
    protected bool mTypeUpData = false;
    /// <summary>
    /// True when InitData found no chosen feed card. In the server reply it decides between the
    /// per-slot effects and going straight to WhenMayaOverDoThings.
    /// </summary>
    protected bool mTypeStrengthen = false;
    /// <summary>
    /// Levels gained by adding mAllExpNum, computed in InitData.
    /// StartSendMilitaryGeneralStrengthenWithUpLv sends it as the second request argument.
    /// </summary>
    protected int mUpLvNum = 0;

    /// <summary>
    /// HP, Atk, Def and MagDef of the selected general as of the last InitData. SetLabelUpShow
    /// compares them with fresh data to report the gains.
    /// </summary>
    private int mNumLabel1 = 0;
    private int mNumLabel2 = 0;
    private int mNumLabel3 = 0;
    private int mNumLabel4 = 0;
    #endregion

    #region 自定义函数区域
    /// <summary>
    /// 初始化控件数据
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
    }

    /// <summary>
    /// 释放
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        // Stops the coroutines started on this scene, so the delayed steps in CloneGameObjectMaya
        // and WhenMayaOverDoThings do not go on after the scene is destroyed.
        StopAllCoroutines();
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// 迟后更新数据
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    /// <summary>
    /// 秒级更新数据
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    /// <summary>
    /// 按钮点击响应消息函数
    /// </summary>
    /// <param name="click"></param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        // Button names are matched in DealClickUIButton after the base handling has run.
        DealClickUIButton(click);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();

        // Calls ChangeMainAdvancedMilitaryStrengthenId with false for every entry before InitData
        // recounts the entries whose Choose is set. The same reset loop also runs in
        // OnInitSceneData, InitAddFiveCardData and WhenMayaOverDoThings.
        List<PublicClass.MilitaryGeneralStrengthenData> strengthenDatas = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();
        for (int i = 0; i < strengthenDatas.Count; i++)
        {
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(false, strengthenDatas[i].Id);
        }

        InitData();
    }

    /// <summary>
    /// 初始化场景UI路径
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        // Prefab loaded for this scene. Every child name searched for in OnInitSceneData has to
        // exist in it, or the matching field stays null.
        SetScenePath("UI/MilitaryGeneral/PanelMilitaryGeneralStrengthen.prefab");
    }

    /// <summary>
    /// 初始化场景消息数据
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // Adds the three notification names this scene listens for before SetMsgOverFlag(true) is
        // called. Each name matches a handler method below.
        RegisterMessage();

        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 初始化场景控件数据
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // Nothing is bound or drawn when the UI root is missing. Every later method that touches
        // the widget fields depends on this block having run.
        if (mUI != null)
        {
            // The true argument also returns inactive children, and fields are matched by exact
            // GameObject name. If two children share a name, the one later in the array overwrites
            // the field.
            Transform[] _array = mUI.GetComponentsInChildren<Transform>(true);
            foreach (Transform tran in _array)
            {
                if (tran.gameObject.name == "LabelLv")
                {
                    mLabelLv = tran.GetComponent<PTweenColorLabel>();
                }
                else if (tran.gameObject.name == "LabelLvOld")
                {
                    mLabelLvOld = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "PanelBg2")
                {
                    mPanelBg2 = tran.gameObject;
                }
                else if (tran.gameObject.name == "BtnCardStrengthen")
                {
                    mBtnCardStrengthen = tran.gameObject;
                }
                else if (tran.gameObject.name == "BtnCardAdd")
                {
                    mBtnCardAdd = tran.gameObject;
                }
                else if (tran.gameObject.name == "SpriteEnergyFull")
                {
                    mSpriteEnergyFull = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteEnergy")
                {
                    mSpriteEnergy = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "LabelLock")
                {
                    mLabelLock = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "SpriteGoods1")
                {
                    mSpriteGoods1 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoods2")
                {
                    mSpriteGoods2 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoods3")
                {
                    mSpriteGoods3 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoods4")
                {
                    mSpriteGoods4 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoods5")
                {
                    mSpriteGoods5 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoods6")
                {
                    mSpriteGoods6 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoodsCase1")
                {
                    mSpriteGoodsCase1 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoodsCase2")
                {
                    mSpriteGoodsCase2 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoodsCase3")
                {
                    mSpriteGoodsCase3 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoodsCase4")
                {
                    mSpriteGoodsCase4 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoodsCase5")
                {
                    mSpriteGoodsCase5 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteGoodsCase6")
                {
                    mSpriteGoodsCase6 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "SpriteCardQulityLast")
                {
                    mSpriteCardQulityLast = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "GroupData")
                {
                    mGroupData = tran.gameObject;
                }
                else if (tran.gameObject.name == "LabelTextCase1")
                {
                    mLabelTextCase1 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "LabelTextCase2")
                {
                    mLabelTextCase2 = tran.GetComponent<UISprite>();
                }
                else if (tran.gameObject.name == "LabelHaveSoul")
                {
                    mLabelHaveSoul = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "LabelNeedGold")
                {
                    mLabelNeedGold = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "LabelNextSoul")
                {
                    mLabelNextSoul = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "LabelGetExp")
                {
                    mLabelGetExp = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "Maya1")
                {
                    mMaya = tran.gameObject;
                }
                else if (tran.gameObject.name == "Maya2")
                {
                    mMaya2 = tran.gameObject;
                }
                else if (tran.gameObject.name == "Maya3")
                {
                    mMaya3 = tran.gameObject;
                }
                else if (tran.gameObject.name == "BtnTagSwitch1")
                {
                    mBtnTagSwitch1 = tran.gameObject;
                }
            }

            // The three effect templates start hidden; only their instantiated copies are
            // activated later.
            mMaya.SetActive(false);
            mMaya2.SetActive(false);
            mMaya3.SetActive(false);

            // Resets every strengthen entry with false, so the screen opens before any feed cards
            // are applied to the view.
            List<PublicClass.MilitaryGeneralStrengthenData> strengthenDatas = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();
            for (int i = 0; i < strengthenDatas.Count; i++)
            {
                HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(false, strengthenDatas[i].Id);
            }

            // Sets up the shared main UI frame: hides chat, mail and the bottom bar, shows the top
            // line and title, and wires the left and right bottom buttons to OnClickBtn3 and
            // OnClickBtn4.
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(false);

            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(null);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIMilitaryGeneralStrengthenTip"));
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", OnClickBtn3);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", OnClickBtn4);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            HRLogicMainUI.GetInstance().ShowPublicScene();

            // Sets the selected general id to 0. The check below reads the id back, and a value of
            // 0 leads to the empty-card branch.
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMainAdvancedMilitaryStrengthenId(0);

            int mainAdvancedMilitaryStrengthenId = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryStrengthenId();
            // With a non-zero id, InitData draws everything. Otherwise both card buttons are set
            // to Disabled with a disabled sprite, and NoInitData fills placeholders.
            if (mainAdvancedMilitaryStrengthenId != 0)
            {
                InitData();
            }
            else
            {
                JALTENORImageButton comBtnCardStrengthen=mBtnCardStrengthen.GetComponent<JALTENORImageButton>();
                JALTENORImageButton comBtnCardAdd = mBtnCardAdd.GetComponent<JALTENORImageButton>();
                comBtnCardStrengthen.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                comBtnCardStrengthen.target.spriteName = comBtnCardAdd.disabledSprite;
                comBtnCardAdd.currentType = JALTENORImageButton.BTNTYPE.Disabled;
                comBtnCardAdd.target.spriteName = comBtnCardAdd.disabledSprite;
                NoInitData();
            }

            // 新手引导
            HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1119, mBtnTagSwitch1.transform,
                                                                   mBtnTagSwitch1.GetComponentInChildren<BoxCollider>().size, false, true);
        }
    }

    /// <summary>
    /// Left bottom button: closes the guide, clears queued fly texts, sets GetLastBattleSeat to 1
    /// and opens HRSceneTeam.
    /// </summary>
    private void OnClickBtn3(GameObject go)
    {
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

        HRSceneManager.GetInstance().ClearUpFlyTextList();
        HRLogicArray.GetInstance().GetLastBattleSeat = 1;
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeam), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    /// <summary>
    /// Right bottom button: closes the guide, opens HRSceneHome and then posts
    /// ReturnRefreshHomeScene.
    /// </summary>
    private void OnClickBtn4(GameObject go)
    {
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, null, true);

        // 发送消息
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
        // StartSendMilitaryGeneralStrengthenWithUpLv is also the callback name given to the
        // confirmation prompt in DealClickUIButton.
        NotificationCenter.DefaultCenter().AddObserver(this, "InitMilitaryGeneralStrengthenDataChoose");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMilitaryGeneralStrengthenWithUpLv");
        NotificationCenter.DefaultCenter().AddObserver(this, "StartSendMilitaryGeneralStrengthenWithUpLv");
    }

    /// <summary>
    /// Handler for InitMilitaryGeneralStrengthenDataChoose; it redraws the whole view from the
    /// current selection.
    /// </summary>
    private void InitMilitaryGeneralStrengthenDataChoose()
    {
        InitData();
    }

    /// <summary>
    /// Sends the strengthen request with mUpLvNum from the last InitData, naming
    /// ReturnMilitaryGeneralStrengthenWithUpLv as the reply notification. The third argument is 1
    /// here and 2 in the no-card branch of DealClickUIButton.
    /// </summary>
    private void StartSendMilitaryGeneralStrengthenWithUpLv()
    {
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SendMilitaryGeneralStrengthenWithUpLv(0, mUpLvNum, 1, "ReturnMilitaryGeneralStrengthenWithUpLv");

    }

    /// <summary>
    /// Handles the strengthen reply. A Result other than 0 only redraws through InitData, with no
    /// effects.
    /// </summary>
    private void ReturnMilitaryGeneralStrengthenWithUpLv(Notification ev)
    {
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            // Cards were chosen: the waiting scene is shown and one effect coroutine starts per
            // active slot. Only slot 1 passes true, so only that coroutine schedules
            // WhenMayaOverDoThings, which also hides the waiting scene. InitData shows slot 1
            // whenever at least one card is chosen.
            if (!mTypeStrengthen)
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true, false);
                if (mSpriteGoods1.gameObject.activeSelf)
                    StartCoroutine(CloneGameObjectMaya(mSpriteGoods1.transform, true));
                if (mSpriteGoods2.gameObject.activeSelf)
                    StartCoroutine(CloneGameObjectMaya(mSpriteGoods2.transform, false));
                if (mSpriteGoods3.gameObject.activeSelf)
                    StartCoroutine(CloneGameObjectMaya(mSpriteGoods3.transform, false));
                if (mSpriteGoods4.gameObject.activeSelf)
                    StartCoroutine(CloneGameObjectMaya(mSpriteGoods4.transform, false));
                if (mSpriteGoods5.gameObject.activeSelf)
                    StartCoroutine(CloneGameObjectMaya(mSpriteGoods5.transform, false));
                if (mSpriteGoods6.gameObject.activeSelf)
                    StartCoroutine(CloneGameObjectMaya(mSpriteGoods6.transform, false));
                // 播放语音
                HRMusicManager.GetInstance().PlayVoice("kpqh", 1f);
            }
            else
            {
                // No card was chosen, so there are no slot effects and the finishing step runs
                // with no delay.
                StartCoroutine(WhenMayaOverDoThings(0));
            }
        }
        else
        {
            // On failure the view is redrawn from the current data.
            InitData();
        }
    }

    /// <summary>
    /// 克隆特效
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="bol"></param>
    /// <returns></returns>
    IEnumerator CloneGameObjectMaya(Transform tran, bool bol)
    {
        // 播放特效
        List<string> listEffectName = new List<string>();
        // The ui_box effect asset is loaded first, and the coroutine waits for the load before any
        // copy plays it.
        listEffectName.Add("ui_box");
        yield return StartCoroutine(GTResourceManager.DelayLoadCombatEffectAsset(listEffectName));

        // First copy, made from mMaya3, is placed over the slot at tran and plays the ui_box
        // effect. Its scale is copied from the template and then overwritten with 2, 2, 1.
        GameObject mObjClone = Instantiate(mMaya3) as GameObject;
        mObjClone.transform.parent = mMaya3.transform.parent;
        mObjClone.transform.localEulerAngles = mMaya3.transform.localEulerAngles;
        mObjClone.transform.localScale = mMaya3.transform.localScale;
        mObjClone.transform.position = tran.transform.position;
        mObjClone.SetActive(true);

        // The effect component lives on the copy's first child and is added if absent, so mMaya3
        // needs at least one child or GetChild(0) throws.
        PPlaySkillEffect script = mObjClone.transform.GetChild(0).GetComponent<PPlaySkillEffect>();
        mObjClone.transform.localScale = new Vector3(2f, 2f, 1);
        if (script == null)
        {
            script = mObjClone.transform.GetChild(0).gameObject.AddComponent<PPlaySkillEffect>();
        }
        script.PlayDeltaTime = 0.025f;
        script.PlayEffect(mObjClone, "ui_box", 1, 1, 50, 15);

        // Half a second of effect runs before the slot starts to fade.
        yield return new WaitForSeconds(0.5f);

        // 武将隐藏
        TweenColor tween = tran.GetComponent<TweenColor>();
        // Fades the slot from opaque to transparent over 0.5 s. SetActiveType restores full alpha
        // and disables this tween when InitData reuses the slot.
        if (tween == null)
        {
            tween = tran.gameObject.AddComponent<TweenColor>();
        }
        tween.from = new Color(1f, 1f, 1f, 1f);
        tween.to = new Color(1f, 1f, 1f, 0f);
        tween.duration = 0.5f;
        tween.Play(true);

        // Second copy, made from mMaya, starts at the slot and moves over 0.75 s toward a target
        // that PublicFunction.CountVector3FromObj1ToObj2 computes from mSpriteCardQulityLast.
        GameObject mObjClone1 = Instantiate(mMaya) as GameObject;
        mObjClone1.transform.parent = mPanelBg2.transform;
        mObjClone1.transform.localEulerAngles = mMaya.transform.localEulerAngles;
        mObjClone1.transform.localScale = mMaya.transform.localScale;
        mObjClone1.transform.position = tran.transform.position;
        mObjClone1.SetActive(true);

        TweenPosition Self = mObjClone1.AddComponent<TweenPosition>();
        Self.from = mObjClone1.transform.localPosition;
        Self.to = PublicFunction.CountVector3FromObj1ToObj2(mObjClone1, mSpriteCardQulityLast.gameObject);
        Self.duration = 0.750f;
        // Only the slot-1 call schedules the finishing step. Its 0.75 s delay equals the move
        // duration, so the redraw comes when the copy arrives.
        if (bol)
        {
            StartCoroutine(WhenMayaOverDoThings(0.75f));
        }

        // Resets the render queue of the PFixParticle found on the moving copy or its parents,
        // then destroys that copy 1.1 s later.
        PFixParticle pfix = NGUITools.FindInParents<PFixParticle>(mObjClone1.gameObject);
        pfix.ResetRenderQueue();
        Destroy(mObjClone1, 1.1f);
    }

    /// <summary>
    /// Finishing step after a strengthen: it waits time0 seconds, resets selections, queues stat
    /// gains, redraws, hides the waiting scene and shows an mMaya2 copy for 3 s.
    /// </summary>
    IEnumerator WhenMayaOverDoThings(float time0)
    {
        yield return new WaitForSeconds(time0);
        List<PublicClass.MilitaryGeneralStrengthenData> strengDatas = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();
        for (int i = 0; i < strengDatas.Count; i++)
        {
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(false, strengDatas[i].Id);
        }
        // SetLabelUpShow must run before InitData. InitData overwrites mNumLabel1 to mNumLabel4
        // with the new stats, after which no gain would be found.
        SetLabelUpShow();
        InitData();
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        // The mMaya2 copy is placed at the template's own world position, not at a slot. It is
        // activated only after its render queue is reset.
        GameObject mObjClone1 = Instantiate(mMaya2) as GameObject;
        mObjClone1.transform.parent = mPanelBg2.transform;
        mObjClone1.transform.localEulerAngles = mMaya2.transform.localEulerAngles;
        mObjClone1.transform.localScale = mMaya2.transform.localScale;
        mObjClone1.transform.position = mMaya2.transform.position;

        PFixParticle pfix = NGUITools.FindInParents<PFixParticle>(mObjClone1.gameObject);
        pfix.ResetRenderQueue();
        mObjClone1.SetActive(true);
        Destroy(mObjClone1, 3f);
    }


    /// <summary>
    /// 初始化空卡
    /// </summary>
    private void NoInitData()
    {
        // Placeholder view for when no general is selected: it hides the case sprites, sets both
        // bars to the 0.001 floor, writes a dash into each {0} template and shrinks the card
        // rather than deactivating it.
        mLabelTextCase1.enabled = false;
        mLabelTextCase2.enabled = false;
        mSpriteEnergy.fillAmount = 0.001f;
        mSpriteEnergyFull.fillAmount = 0.001f;
        mLabelHaveSoul.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType7").Replace("{0}", "-");
        mLabelNeedGold.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType8").Replace("{0}", "-");
        mLabelNextSoul.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType6").Replace("{0}", "-");
        mLabelGetExp.text = PLocalization.Localize("UIMilitaryGeneralStrengthenText5").Replace("{0}", "-");
        mSpriteCardQulityLast.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
        // Id 0 is passed so the card group is drawn with no general.
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCardData(mGroupData,0);
        mLabelLv.text1 = string.Empty;
        mLabelLv.text2 = string.Empty;
        mLabelLvOld.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", "-");
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    private void InitData()
    {
        // Every redraw first returns both card buttons to Normal with their normal sprites,
        // undoing the disabled look set in OnInitSceneData.
        JALTENORImageButton comBtnCardStrengthen = mBtnCardStrengthen.GetComponent<JALTENORImageButton>();
        JALTENORImageButton comBtnCardAdd = mBtnCardAdd.GetComponent<JALTENORImageButton>();
        comBtnCardStrengthen.currentType = JALTENORImageButton.BTNTYPE.Normal;
        comBtnCardStrengthen.target.spriteName = comBtnCardStrengthen.normalSprite;
        comBtnCardAdd.currentType = JALTENORImageButton.BTNTYPE.Normal;
        comBtnCardAdd.target.spriteName = comBtnCardAdd.normalSprite;

        // 新手引导
        HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1037, mBtnCardAdd.transform,
                                                               mBtnCardAdd.GetComponentInChildren<BoxCollider>().size, true, true);

        mLabelTextCase1.enabled = true;
        mLabelTextCase2.enabled = true;
        // Totals start from zero on each call, so repeated redraws do not add up.
        mAllExpNum = 0;
        mUpLvNum = 0;
        int militaryId = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryStrengthenId();             // 强化武将ID
        PublicClass.MilitaryGeneralData data = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(militaryId);                            // 强化武将数据
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCardData(mGroupData, militaryId);                                   // 选择卡UI、品阶
        // Restores the card scale that NoInitData shrank to 0.001.
        mSpriteCardQulityLast.transform.localScale = new Vector3(1f, 1f, 1f);
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralCardDatas(mSpriteCardQulityLast, data.Id, true);// 选择卡数据
        List<PublicClass.MilitaryGeneralStrengthenData> strengthenDatas = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();
        List<PublicClass.MilitaryGeneralStrengthenData> listData= new List<PublicClass.MilitaryGeneralStrengthenData>();
        // Collects chosen entries in list order; slot k shows listData[k-1]. Each chosen card adds
        // its AllExp to mAllExpNum.
        for (int i = 0; i < strengthenDatas.Count; i++)
        {
            if (strengthenDatas[i].Choose)
            {
                listData.Add(strengthenDatas[i]);
                mAllExpNum += strengthenDatas[i].AllExp;
            }
        }
        // mTypeStrengthen is true only when nothing is chosen. The reply handler and the label
        // branches at the end of this method both depend on it.
        if (listData.Count >= 1)
        {
            mTypeStrengthen = false;
        }
        else
        {
            mTypeStrengthen = true;
        }
        // haveNum is an offset subtracted from the general's Exp before the level math and is read
        // from the template data. It is 200, 300 or 400 for Star 2 to 4, 0 for Star 5 and 5000 for
        // GeneralId 20016, and any other Star keeps 0.
        PublicClass.MilitaryGeneralData modelData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(data.GeneralId);
        int haveNum = 0;
        if (modelData.GeneralId == 20016)
        {
            haveNum = 5000;
        }
        else if(modelData.Star == 2)
        {
            haveNum = 200;
        }
        else if (modelData.Star == 3)
        {
            haveNum = 300;
        }
        else if (modelData.Star == 4)
        {
            haveNum = 400;
        }
        else if (modelData.Star == 5)
        {
            haveNum = 0;
        }
        // Removes whole levels from the offset experience to leave progress into the current
        // level. Example: Exp 450 at Star 3 gives 450 - 300 = 150. With 100 per level and Lv 2,
        // level 1 leaves 50, and level 2 is skipped because 100 does not fit, so haveAllExp is 50.
        int haveAllExp = data.Exp - haveNum;
        for (int i = 1; i < (data.Lv + 1); i++)
        {
            // Rows are looked up with data.Star, while haveNum above came from the template's
            // Star.
            PublicClass.MilitaryGeneralStrengthenExpData cBMilitaryGeneralStrengthenExpData = HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataExpForQuaAndLv(data.Star, i);
            int levelExp = 0;
           
                levelExp = cBMilitaryGeneralStrengthenExpData.LevelExp;
            // Per-level cost overrides: GeneralId 20016 uses 999999, and entries with Moster equal
            // to 1 use 10. The same overrides are applied in CountAllExpByLevel and to needExp.
            if (data.GeneralId == 20016)
            {
                levelExp = 999999;
            }
            else if (data.Moster == 1)
            {
                levelExp = 10;
            }
            // A level is removed only when it fits. If Exp is below haveNum, haveAllExp starts
            // negative and no level is removed.
            if ((haveAllExp - levelExp) >= 0)
            {
                haveAllExp -= levelExp;
            }
        }

        // totalAllExp is current progress plus the chosen cards' experience and drives the preview
        // bar.
        int totalAllExp = mAllExpNum + haveAllExp;
        // Level gain compares the level reached with and without mAllExpNum. Example with 100 per
        // level: 150 maps to level 2, and 150 + 200 = 350 maps to level 3, so mUpLvNum is 1.
        int levelTotal = GetLevelByExp(data.Exp + mAllExpNum - haveNum, data.Star);
        int levelNow = GetLevelByExp(data.Exp - haveNum, data.Star);
        
        mUpLvNum = levelTotal - levelNow;

        // Branches by chosen count from six down to none. Each branch shows that many slots and
        // frames and hides the rest, and more than six chosen cards still fill only the six slots.
        if (listData.Count >= 6)
        {
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, true);
            SetActiveType(mSpriteGoods3.gameObject, true);
            SetActiveType(mSpriteGoods4.gameObject, true);
            SetActiveType(mSpriteGoods5.gameObject, true);
            SetActiveType(mSpriteGoods6.gameObject, true);

            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, true);
            SetActiveType(mSpriteGoodsCase3.gameObject, true);
            SetActiveType(mSpriteGoodsCase4.gameObject, true);
            SetActiveType(mSpriteGoodsCase5.gameObject, true);
            SetActiveType(mSpriteGoodsCase6.gameObject, true);

            // Slot icons come from each card's GeneralId. Quality is Star minus 1 with a floor of
            // 1, so Star 1 or 2 gives 1 and Star 4 gives 3.
            int image1 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[0].GeneralId, MakeAssetType.PropIcon);
            int image2 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[1].GeneralId, MakeAssetType.PropIcon);
            int image3 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[2].GeneralId, MakeAssetType.PropIcon);
            int image4 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[3].GeneralId, MakeAssetType.PropIcon);
            int image5 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[4].GeneralId, MakeAssetType.PropIcon);
            int image6 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[5].GeneralId, MakeAssetType.PropIcon);

            int qulity1 = listData[0].Star - 1;
            if (qulity1 <= 1)
            {
                qulity1 = 1;
            }
            int qulity2 = listData[1].Star - 1;
            if (qulity2 <= 1)
            {
                qulity2 = 1;
            }
            int qulity3 = listData[2].Star - 1;
            if (qulity3 <= 1)
            {
                qulity3 = 1;
            }
            int qulity4 = listData[3].Star - 1;
            if (qulity4 <= 1)
            {
                qulity4 = 1;
            }
            int qulity5 = listData[4].Star - 1;
            if (qulity5 <= 1)
            {
                qulity5 = 1;
            }
            int qulity6 = listData[5].Star - 1;
            if (qulity6 <= 1)
            {
                qulity6 = 1;
            }

            HRSceneManager.GetInstance().SetPublicIconImage(listData[0].GeneralId, mSpriteGoods1, image1, mSpriteGoodsCase1, qulity1, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[1].GeneralId, mSpriteGoods2, image2, mSpriteGoodsCase2, qulity2, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[2].GeneralId, mSpriteGoods3, image3, mSpriteGoodsCase3, qulity3, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[3].GeneralId, mSpriteGoods4, image4, mSpriteGoodsCase4, qulity4, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[4].GeneralId, mSpriteGoods5, image5, mSpriteGoodsCase5, qulity5, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[5].GeneralId, mSpriteGoods6, image6, mSpriteGoodsCase6, qulity6, true);

            if (DebugLogSwitch)
                Debug.LogError("+=============="+listData.Count);
        }
        else if (listData.Count >= 5)
        {
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, true);
            SetActiveType(mSpriteGoods3.gameObject, true);
            SetActiveType(mSpriteGoods4.gameObject, true);
            SetActiveType(mSpriteGoods5.gameObject, true);
            SetActiveType(mSpriteGoods6.gameObject, false);

            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, true);
            SetActiveType(mSpriteGoodsCase3.gameObject, true);
            SetActiveType(mSpriteGoodsCase4.gameObject, true);
            SetActiveType(mSpriteGoodsCase5.gameObject, true);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);

            int image1 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[0].GeneralId, MakeAssetType.PropIcon);
            int image2 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[1].GeneralId, MakeAssetType.PropIcon);
            int image3 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[2].GeneralId, MakeAssetType.PropIcon);
            int image4 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[3].GeneralId, MakeAssetType.PropIcon);
            int image5 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[4].GeneralId, MakeAssetType.PropIcon);

            int qulity1 = listData[0].Star - 1;
            if (qulity1 <= 1)
            {
                qulity1 = 1;
            }
            int qulity2 = listData[1].Star - 1;
            if (qulity2 <= 1)
            {
                qulity2 = 1;
            }
            int qulity3 = listData[2].Star - 1;
            if (qulity3 <= 1)
            {
                qulity3 = 1;
            }
            int qulity4 = listData[3].Star - 1;
            if (qulity4 <= 1)
            {
                qulity4 = 1;
            }
            int qulity5 = listData[4].Star - 1;
            if (qulity5 <= 1)
            {
                qulity5 = 1;
            }
            HRSceneManager.GetInstance().SetPublicIconImage(listData[0].GeneralId, mSpriteGoods1, image1, mSpriteGoodsCase1, qulity1, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[1].GeneralId, mSpriteGoods2, image2, mSpriteGoodsCase2, qulity2, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[2].GeneralId, mSpriteGoods3, image3, mSpriteGoodsCase3, qulity3, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[3].GeneralId, mSpriteGoods4, image4, mSpriteGoodsCase4, qulity4, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[4].GeneralId, mSpriteGoods5, image5, mSpriteGoodsCase5, qulity5, true);

            if (DebugLogSwitch)
                Debug.LogError("+==============" + listData.Count);
        }
        else if (listData.Count >= 4)
        {
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, true);
            SetActiveType(mSpriteGoods3.gameObject, true);
            SetActiveType(mSpriteGoods4.gameObject, true);
            SetActiveType(mSpriteGoods5.gameObject, false);
            SetActiveType(mSpriteGoods6.gameObject, false);

            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, true);
            SetActiveType(mSpriteGoodsCase3.gameObject, true);
            SetActiveType(mSpriteGoodsCase4.gameObject, true);
            SetActiveType(mSpriteGoodsCase5.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);

            int image1 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[0].GeneralId, MakeAssetType.PropIcon);
            int image2 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[1].GeneralId, MakeAssetType.PropIcon);
            int image3 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[2].GeneralId, MakeAssetType.PropIcon);
            int image4 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[3].GeneralId, MakeAssetType.PropIcon);

            int qulity1 = listData[0].Star - 1;
            if (qulity1 <= 1)
            {
                qulity1 = 1;
            }
            int qulity2 = listData[1].Star - 1;
            if (qulity2 <= 1)
            {
                qulity2 = 1;
            }
            int qulity3 = listData[2].Star - 1;
            if (qulity3 <= 1)
            {
                qulity3 = 1;
            }
            int qulity4 = listData[3].Star - 1;
            if (qulity4 <= 1)
            {
                qulity4 = 1;
            }
            HRSceneManager.GetInstance().SetPublicIconImage(listData[0].GeneralId, mSpriteGoods1, image1, mSpriteGoodsCase1, qulity1, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[1].GeneralId, mSpriteGoods2, image2, mSpriteGoodsCase2, qulity2, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[2].GeneralId, mSpriteGoods3, image3, mSpriteGoodsCase3, qulity3, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[3].GeneralId, mSpriteGoods4, image4, mSpriteGoodsCase4, qulity4, true);

            if (DebugLogSwitch)
                Debug.LogError("+==============" + listData.Count);
        }
        else if (listData.Count >= 3)
        {
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, true);
            SetActiveType(mSpriteGoods3.gameObject, true);
            SetActiveType(mSpriteGoods4.gameObject, false);
            SetActiveType(mSpriteGoods5.gameObject, false);
            SetActiveType(mSpriteGoods6.gameObject, false);

            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, true);
            SetActiveType(mSpriteGoodsCase3.gameObject, true);
            SetActiveType(mSpriteGoodsCase4.gameObject, false);
            SetActiveType(mSpriteGoodsCase5.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);

            int image1 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[0].GeneralId, MakeAssetType.PropIcon);
            int image2 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[1].GeneralId, MakeAssetType.PropIcon);
            int image3 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[2].GeneralId, MakeAssetType.PropIcon);

            int qulity1 = listData[0].Star - 1;
            if (qulity1 <= 1)
            {
                qulity1 = 1;
            }
            int qulity2 = listData[1].Star - 1;
            if (qulity2 <= 1)
            {
                qulity2 = 1;
            }
            int qulity3 = listData[2].Star - 1;
            if (qulity3 <= 1)
            {
                qulity3 = 1;
            }
            HRSceneManager.GetInstance().SetPublicIconImage(listData[0].GeneralId, mSpriteGoods1, image1, mSpriteGoodsCase1, qulity1, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[1].GeneralId, mSpriteGoods2, image2, mSpriteGoodsCase2, qulity2, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[2].GeneralId, mSpriteGoods3, image3, mSpriteGoodsCase3, qulity3, true);

            if (DebugLogSwitch)
                Debug.LogError("+==============" + listData.Count);
        }
        else if (listData.Count >= 2)
        {
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, true);
            SetActiveType(mSpriteGoods3.gameObject, false);
            SetActiveType(mSpriteGoods4.gameObject, false);
            SetActiveType(mSpriteGoods5.gameObject, false);
            SetActiveType(mSpriteGoods6.gameObject, false);

            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, true);
            SetActiveType(mSpriteGoodsCase3.gameObject, false);
            SetActiveType(mSpriteGoodsCase4.gameObject, false);
            SetActiveType(mSpriteGoodsCase5.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);
            int image1 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[0].GeneralId, MakeAssetType.PropIcon);
            int image2 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[1].GeneralId, MakeAssetType.PropIcon);

            int qulity1 = listData[0].Star - 1;
            if (qulity1 <= 1)
            {
                qulity1 = 1;
            }
            int qulity2 = listData[1].Star - 1;
            if (qulity2 <= 1)
            {
                qulity2 = 1;
            }
            HRSceneManager.GetInstance().SetPublicIconImage(listData[0].GeneralId, mSpriteGoods1, image1, mSpriteGoodsCase1, qulity1, true);
            HRSceneManager.GetInstance().SetPublicIconImage(listData[1].GeneralId, mSpriteGoods2, image2, mSpriteGoodsCase2, qulity2, true);

            if (DebugLogSwitch)
                Debug.LogError("+==============" + listData.Count);
        }
        else if (listData.Count >= 1)
        {
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, false);
            SetActiveType(mSpriteGoods3.gameObject, false);
            SetActiveType(mSpriteGoods4.gameObject, false);
            SetActiveType(mSpriteGoods5.gameObject, false);
            SetActiveType(mSpriteGoods6.gameObject, false);

            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, false);
            SetActiveType(mSpriteGoodsCase3.gameObject, false);
            SetActiveType(mSpriteGoodsCase4.gameObject, false);
            SetActiveType(mSpriteGoodsCase5.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);
            int image1 = HRLogicTips.GetInstance().GetPropsImageIDForID(listData[0].GeneralId, MakeAssetType.PropIcon);

            int qulity1 = listData[0].Star - 1;
            if (qulity1 <= 1)
            {
                qulity1 = 1;
            }
            HRSceneManager.GetInstance().SetPublicIconImage(listData[0].GeneralId, mSpriteGoods1, image1, mSpriteGoodsCase1, qulity1, true);

            if (DebugLogSwitch)
                Debug.LogError("+==============" + listData.Count);
        }
        else
        {
            SetActiveType(mSpriteGoods1.gameObject, false);
            SetActiveType(mSpriteGoods2.gameObject, false);
            SetActiveType(mSpriteGoods3.gameObject, false);
            SetActiveType(mSpriteGoods4.gameObject, false);
            SetActiveType(mSpriteGoods5.gameObject, false);
            SetActiveType(mSpriteGoods6.gameObject, false);

            SetActiveType(mSpriteGoodsCase1.gameObject, false);
            SetActiveType(mSpriteGoodsCase2.gameObject, false);
            SetActiveType(mSpriteGoodsCase3.gameObject, false);
            SetActiveType(mSpriteGoodsCase4.gameObject, false);
            SetActiveType(mSpriteGoodsCase5.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);
            if (DebugLogSwitch)
                Debug.LogError("+==============" + listData.Count);
        }

        // All twelve slot objects are scaled to 1.05 whether they are shown or hidden.
        SetActiveTypeBig(mSpriteGoods1.gameObject);
        SetActiveTypeBig(mSpriteGoods2.gameObject);
        SetActiveTypeBig(mSpriteGoods3.gameObject);
        SetActiveTypeBig(mSpriteGoods4.gameObject);
        SetActiveTypeBig(mSpriteGoods5.gameObject);
        SetActiveTypeBig(mSpriteGoods6.gameObject);

        SetActiveTypeBig(mSpriteGoodsCase1.gameObject);
        SetActiveTypeBig(mSpriteGoodsCase2.gameObject);
        SetActiveTypeBig(mSpriteGoodsCase3.gameObject);
        SetActiveTypeBig(mSpriteGoodsCase4.gameObject);
        SetActiveTypeBig(mSpriteGoodsCase5.gameObject);
        SetActiveTypeBig(mSpriteGoodsCase6.gameObject);
        if (data == null)
        {
            Debug.LogError("未取到对应数据，唯一ID=" + militaryId + "，武将id="+ HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(militaryId).GeneralId);
        }
        // Snapshot of the current stats, used by SetLabelUpShow after the next strengthen reply.
        mNumLabel1 = data.HP;
        mNumLabel2 = data.Atk;
        mNumLabel3 = data.Def;
        mNumLabel4 = data.MagDef;
        // needExp comes from the cost row for Lv + 1. It falls back to Lv and then Lv - 1 when the
        // table has no row for the higher level.
        PublicClass.MilitaryGeneralStrengthenExpData cBMilitaryGeneralStrengthenExpData1 = HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataExpForQuaAndLv(data.Star, (data.Lv + 1));
        if (cBMilitaryGeneralStrengthenExpData1 == null)
            cBMilitaryGeneralStrengthenExpData1 = HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataExpForQuaAndLv(data.Star, data.Lv);
        if(cBMilitaryGeneralStrengthenExpData1 == null)
            cBMilitaryGeneralStrengthenExpData1 = HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataExpForQuaAndLv(data.Star, (data.Lv - 1));
        if (cBMilitaryGeneralStrengthenExpData1 ==null)
        {
            Debug.LogError("该武将等级过高lv = "+ data.Lv);
        }
        int needExp = cBMilitaryGeneralStrengthenExpData1.LevelExp;
        if (data.GeneralId == 20016)
        {
            needExp = 999999;
        }
        else if (data.Moster == 1)
        {
            needExp = 10;
        }
        // Ratio of current progress to the next-level cost, e.g. 50 / 100 = 0.5. Results of zero
        // or below are lifted to 0.001.
        float useEnergyFull = ((float)haveAllExp / (float)needExp);
        if (useEnergyFull <= 0)
        {
            useEnergyFull = 0.001f;
        }
        // With cards chosen and no level gain, the full bar previews progress plus feed, e.g. (50
        // + 30) / 100 = 0.8. With a gain, RefreshPropertiesBox fills it to 1 and mSpriteEnergy is
        // not updated in this call.
        if (!mTypeStrengthen)
        {
            if (mUpLvNum <= 0)
            {
                float useEnergy = ((float)totalAllExp / (float)needExp);
                if (useEnergy <= 0)
                {
                    useEnergy = 0.001f;
                }
                mSpriteEnergy.fillAmount = useEnergyFull;
                mSpriteEnergyFull.fillAmount = useEnergy;

                RefreshPropertiesBox(false, 0);
            }
            else
            {
                RefreshPropertiesBox(true, mUpLvNum);
            }
            // The need and gain labels show needExp - haveAllExp, e.g. 100 - 50 = 50. The
            // next-soul label shows a dash while cards are chosen.
            mLabelHaveSoul.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType7").Replace("{0}", HRLogicRole.GetInstance().GetMainRoleData().GenerSoul.ToString());
            mLabelNeedGold.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType8").Replace("{0}", (needExp - haveAllExp).ToString());
            mLabelNextSoul.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType6").Replace("{0}", "-");
            mLabelGetExp.text = PLocalization.Localize("UIMilitaryGeneralStrengthenText5").Replace("{0}", (needExp - haveAllExp).ToString());
        }
        else
        {
            // No cards chosen: only current progress is drawn, and the next-soul label also shows
            // the missing experience.
            mSpriteEnergy.fillAmount = useEnergyFull;
            mSpriteEnergyFull.fillAmount = 0.001f;
            RefreshPropertiesBox(false, 0);
            mLabelHaveSoul.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType7").Replace("{0}", HRLogicRole.GetInstance().GetMainRoleData().GenerSoul.ToString());
            mLabelNeedGold.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType8").Replace("{0}", (needExp - haveAllExp).ToString());
            mLabelNextSoul.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType6").Replace("{0}", (needExp - haveAllExp).ToString());
            mLabelGetExp.text = PLocalization.Localize("UIMilitaryGeneralStrengthenText5").Replace("{0}", (needExp - haveAllExp).ToString());
        }
    }

    private void SetLabelUpShow()
    {
        // Reads the selected general again and queues one fly text for each of HP, Atk, Def and
        // MagDef that rose above the InitData snapshot, showing the difference. Stats that are
        // unchanged or lower add nothing.
        int militaryId = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryStrengthenId();
        PublicClass.MilitaryGeneralData data = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(militaryId);
        if (mNumLabel1 < data.HP)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIEquipmentTipeSuitHP").Replace("{0}", (data.HP - mNumLabel1).ToString()));
        }
        if (mNumLabel2 < data.Atk)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIEquipmentTipeSuitAtk").Replace("{0}", (data.Atk - mNumLabel2).ToString()));
        }
        if (mNumLabel3 < data.Def)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIEquipmentTipeSuitDef").Replace("{0}", (data.Def - mNumLabel3).ToString()));
        }
        if (mNumLabel4 < data.MagDef)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIEquipmentTipeSuitMagDef").Replace("{0}", (data.MagDef - mNumLabel4).ToString()));
        }
    }

    /// <summary>
    /// Total experience needed to reach level, summing one cost row per level from 1 for the given
    /// star. Levels from 80 up reuse the level-80 row, and the InitData overrides replace each
    /// row's cost. Example: 100 per level gives 300 for level 3.
    /// </summary>
    private int CountAllExpByLevel(int level, int star)
    {
        int haveAllExp = 0;
        for (int i = 1; i < (level+1); i++)
        {
            PublicClass.MilitaryGeneralStrengthenExpData cBMilitaryGeneralStrengthenExpData = null;
            // Row 80 stands in for every higher level, so the sum keeps growing by the level-80
            // cost past 80.
            if (i >= 80)
            {
                cBMilitaryGeneralStrengthenExpData = HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataExpForQuaAndLv(star, 80);
            }
            else
            {
                cBMilitaryGeneralStrengthenExpData = HRXmlMilitaryGeneral.GetInstance().GetCorrelationDataExpForQuaAndLv(star, i);
            }
            int levelExp = 0;
            
                levelExp = cBMilitaryGeneralStrengthenExpData.LevelExp;
            // The selected general is looked up again on each iteration to apply the GeneralId and
            // Moster overrides.
            int militaryId = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryStrengthenId();
            PublicClass.MilitaryGeneralData data = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(militaryId);
            if (data.GeneralId == 20016)
            {
                levelExp = 999999;
            }
            else if (data.Moster == 1)
            {
                levelExp = 10;
            }
            haveAllExp += levelExp;
        }
        return haveAllExp;
    }

    /// <summary>
    /// Returns the first level i whose cumulative cost reaches exp, or i when exp lies strictly
    /// between the totals for i and i + 1. Example with 100 per level: exp 250 gives 2, exp 300
    /// gives 3 and exp 0 gives 1. Each step calls CountAllExpByLevel twice, and each call loops
    /// over i levels.
    /// </summary>
    private int GetLevelByExp(int exp, int star)
    {
        int result = 0;
        int i = 1;
        while (i < 100)
        {
            if (CountAllExpByLevel(i, star) < exp)
            {
                if (CountAllExpByLevel(i + 1, star) > exp)
                {
                    result = i;
                    break;
                }
                else
                {
                    i++;
                }
            }
            else
            {
                result = i;
                break;
            }
            // Once i reaches 90 the result is 90, whatever exp is.
            if (i >= 90)
            {
                return 90;
            }
        }
        return result;
    }

    /// <summary>
    /// 设置伙伴大小
    /// </summary>
    /// <param name="obj"></param>
    private void SetActiveTypeBig(GameObject obj)
    {
        // Sets a fixed 1.05 scale without changing the object's active state.
        obj.transform.localScale = new Vector3(1.05f, 1.05f, 1);
    }

    /// <summary>
    /// 添加新卡
    /// </summary>
    private void InitAddFiveCardData()
    {
        // 新手引导
        HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1038, mBtnCardStrengthen.transform,
                                                               mBtnCardStrengthen.GetComponentInChildren<BoxCollider>().size, true, true);

        // Auto-fill: resets every selection, then marks up to six entries with Star 3 or lower,
        // scanning from the end of the list. With eight such entries at indices 0 to 7, it marks 7
        // down to 2.
        List<PublicClass.MilitaryGeneralStrengthenData> strengthenDatas = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();
        for (int i = 0; i < strengthenDatas.Count; i++)
        {
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(false, strengthenDatas[i].Id);
        }
        List<PublicClass.MilitaryGeneralStrengthenData> listData = new List<PublicClass.MilitaryGeneralStrengthenData>();
        for (int i = strengthenDatas.Count - 1; i >= 0; i--)
        {
            if (strengthenDatas[i].Star <= 3)
            {
                listData.Add(strengthenDatas[i]);
            }
        }
        // Marking passes true to ChangeMainAdvancedMilitaryStrengthenId. With no candidate a
        // warning text is shown, and InitData redraws in every case.
        if (listData.Count >= 6)
        {
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[0].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[1].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[2].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[3].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[4].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[5].Id);
        }
        else if (listData.Count >= 5)
        {
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[0].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[1].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[2].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[3].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[4].Id);
        }
        else if (listData.Count >= 4)
        {
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[0].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[1].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[2].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[3].Id);
        }
        else if (listData.Count >= 3)
        {
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[0].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[1].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[2].Id);
        }
        else if (listData.Count >= 2)
        {
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[0].Id);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[1].Id);
        }
        else if (listData.Count >= 1)
        {
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainAdvancedMilitaryStrengthenId(true, listData[0].Id);
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError1"));
        }

        InitData();
    }

    /// <summary>
    /// 设置GameObject状态
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="bol"></param>
    private void SetActiveType(GameObject obj, bool bol)
    {
        // Besides setting the active state, restores opaque white and stops any TweenColor,
        // undoing the fade that CloneGameObjectMaya applied to a reused slot.
        obj.SetActive(bol);
        UIWidget widget = obj.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.color = new Color(1f, 1f, 1f, 1f);
        }
        TweenColor tween = obj.GetComponent<TweenColor>();
        if (tween != null)
        {
            tween.enabled = false;
        }
    }

    /// <summary>
    /// 刷新等级显示
    /// </summary>
    /// <param name="bol"></param>
    private void RefreshPropertiesBox(bool bol, int lv)
    {
        // bol false shows only the plain current level and clears mTypeUpData. bol true previews
        // the old and new level and fills mSpriteEnergyFull to 1.
        int militaryId = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryStrengthenId();
        PublicClass.MilitaryGeneralData data = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(militaryId);
        if (!bol)
        {
            mLabelLv.text1 = string.Empty;
            mLabelLv.text2 = string.Empty;
            mLabelLvOld.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", data.Lv.ToString());
            mTypeUpData = false;
        }
        else
        {
            mSpriteEnergyFull.enabled = true; 
            mSpriteEnergyFull.fillAmount = 1f;
            // The preview is capped at the main role's level. Example: general Lv 10, role level
            // 12 and gain 5 give 15 > 12, so mTypeUpData becomes true and the gain shown is 2.
            if ((lv + data.Lv) > HRLogicRole.GetInstance().GetMainRoleData().Level)
            {
                mTypeUpData = true;
                lv = HRLogicRole.GetInstance().GetMainRoleData().Level - data.Lv;
            }
            else
            {
                mTypeUpData = false;
            }
            mLabelLv.text1 = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", data.Lv.ToString());
            // A gain of 0 after capping is shown as +1, so the preview always shows a higher level
            // than the current one.
            if (lv == 0)
            {
                lv = 1;
            }
            mLabelLv.text2 = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", (data.Lv + lv).ToString());
            mLabelLvOld.text = string.Empty;
        }
    }

    /// <summary>
    /// 点击按钮函数
    /// </summary>
    /// <param name="clickBtn"></param>
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
            Debug.Log("Click=" + clickBtn.name);
        // Back: sets the general logic flags, posts ReturnMainUIInitScene, returns to
        // HRSceneMilitaryGeneral, resets the selected id to 0 and clears queued fly texts.
        if (clickBtn.name.Equals("BtnBack"))
        {
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetChangeType(true);
            // 发送消息
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainUIInitScene");

            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralType(true);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneral), PANELTYPE.PanelBoxNoEffect, true, null, true);

            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMainAdvancedMilitaryStrengthenId(0);

            HRSceneManager.GetInstance().ClearUpFlyTextList();
        }
        else if (clickBtn.name.Equals("BtnOpenCardStrengthenChoose"))
        {
            // The feed chooser opens only when a general is selected; with id 0 the click does
            // nothing.
            int mainAdvancedMilitaryStrengthenId = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryStrengthenId();
            if (mainAdvancedMilitaryStrengthenId != 0)
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralStrengthenChoose), PANELTYPE.PanelBoxNoEffect, false, null, true);

            }
        }
        else if (clickBtn.name.Equals("BtnTagSwitch1"))
        {
            // Closes the guide shown on this button in OnInitSceneData before switching to the
            // general chooser.
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();

            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralChoose1), PANELTYPE.PanelBoxNoEffect, false, null, true);
        }
        else if (clickBtn.name.Equals("BtnCardAdd"))
        {
            // Auto-fills feed cards and redraws through InitAddFiveCardData.
            InitAddFiveCardData();
        }
        else if (clickBtn.name.Equals("BtnCardStrengthen"))
        {
            // Counts chosen entries directly from the list rather than reading mTypeStrengthen.
            List<PublicClass.MilitaryGeneralStrengthenData> listI = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralStrengthenData();
            List<PublicClass.MilitaryGeneralStrengthenData> list2 = new List<PublicClass.MilitaryGeneralStrengthenData>();
            for (int i = 0; i < listI.Count; i++)
            {
                if (listI[i].Choose)
                {
                    list2.Add(listI[i]);
                }
            }
            if (list2.Count >= 1)
            {
                int militaryId = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryStrengthenId();
                PublicClass.MilitaryGeneralData dataOne = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(militaryId);
                // A general already at or above the role level gets only a warning, and no request
                // is sent.
                if (dataOne.Lv >= HRLogicRole.GetInstance().GetMainRoleData().Level)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError3"));
                }
                else
                {
                    // When RefreshPropertiesBox capped the preview, a role above level 5 must
                    // confirm through a prompt whose callback name is
                    // StartSendMilitaryGeneralStrengthenWithUpLv. At level 5 or below the request
                    // is sent at once.
                    if (mTypeUpData)
                    {
                        if (HRLogicRole.GetInstance().GetMainRoleData().Level <= 5)
                        {
                            StartSendMilitaryGeneralStrengthenWithUpLv();
                        }
                        else
                        {
                            HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UIMilitaryGeneralLabelBtnTextAllUseError3"), "StartSendMilitaryGeneralStrengthenWithUpLv", string.Empty, string.Empty);
                        }
                    }
                    else
                    {
                        StartSendMilitaryGeneralStrengthenWithUpLv();
                    }
                }
            }
            else
            {
                // With no card chosen, the request goes out with 1 in place of mUpLvNum and 2 as
                // the third argument, and the level check above is skipped.
                HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SendMilitaryGeneralStrengthenWithUpLv(0, 1, 2, "ReturnMilitaryGeneralStrengthenWithUpLv");
            }
        }
    }

    #endregion
}
