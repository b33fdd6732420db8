/*
 * Drives the battle playback screen. Once its UI prefab has loaded, it binds panels by child name,
 * fits layout offsets to the screen, loads the map layers and fills each formation slot with one
 * card object. It then replays the combat record, a list of CombatNews, entry by entry with
 * movement, skill effects, sounds, buffs and damage. A battle may hold several waves whose battle
 * IDs come from HRLogicCombat: mPlayCout counts the waves whose playback has started and indexes
 * the next ID, and when no wave remains PlayListCombatNewsReturn opens a settlement scene chosen
 * by combat type. Most steps are coroutines that wait on GetLoadOverFlag, and many continuations
 * are handed to dialogue, prompt and network calls as method-name strings that match the observers
 * registered in RegisterMessage.
 */
using UnityEngine;
using ZalveFen;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// 战斗场景
/// </summary>
public class HRSceneCombat : GTScene
{
    public HRSceneCombat()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch == true)
        {

        }
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        
        // Stops every coroutine started on this behaviour, such as waits on load flags or a
        // playback still in progress, so none of them resumes against panels that are being
        // destroyed.
        StopAllCoroutines();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();

        // Camera follow runs in LateUpdate, after this frame's Update calls, so it reads the
        // player group's position after this frame's movement.
        UpdateCameraFollowPlayer();
    }

    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }


    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        // Names the UI prefab loaded for this scene. WiteLoadOver waits for it through
        // GetLoadUIFlag and then binds PanelPlay, PanelBack, PanelFiont, PanelBackEffect,
        // PanelLabel and PanelSkillEffect by exact name inside it.
        SetScenePath("UI/Combat/PanelCombat.prefab");
    }

    protected override void OnInitMsgData()
    {
        // The waiting overlay goes up before anything else. WiteLoadOver closes it once the map,
        // cards and load flags are ready, and PlayListCombatNews closes it again after each combat
        // list request has reopened it.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        base.OnInitMsgData();
        // Observers are registered before the load coroutine starts, so callbacks named in strings
        // during loading, dialogues or requests already have a handler.
        RegisterMessage();
        StartCoroutine(WiteLoadOver());
    }

    /// <summary>
    /// Vertical offset computed in WiteLoadOver as 512 * (height / width) / (1024 / 768). A
    /// 768x1024 screen gives 512, and a 1080x2340 screen gives 512 * 2.1667 / 1.3333 ≈ 832. It
    /// places the top group at +mMoveZ and the bottom group at -mMoveZ, and it bounds how far the
    /// camera may sit above the player group.
    /// </summary>
    public float mMoveZ = 0;
    /// <summary>
    /// Screen size, halved once when the width is above 770. The code uses it only as mScreenY *
    /// 768 / mScreenX, which is the screen height in a 768-wide design space, so the halving leaves
    /// that value unchanged: 768x1024 and 1536x2048 both give 1024.
    /// </summary>
    public float mScreenX = 0;
    public float mScreenY = 0;
    /// <summary>
    /// Cached combat type. Most methods re-read it from HRLogicCombat just before branching, so
    /// this copy only reflects the last method that read it.
    /// </summary>
    public PublicClass.COMBATTYPE mType;
    /// <summary>
    /// Card ID and card script saved by SendCardRevive and read by ReturnSendCardRevive once the
    /// player confirms the prompt. A second request before confirmation overwrites both.
    /// </summary>
    public int mCardIDRevive;
    public SelfCombatPlayer mSelfCombatPlayerRevive;
    /// <summary>
    /// Battle ID of the wave being set up or played. SetMonsterIDAndPlay sets it, and it keys card
    /// lists, combat config, dialogues and the special handling of 9901, 9902, 9904 and 9905.
    /// </summary>
    public int mPlayCombatID;
    /// <summary>
    /// Walk mode copied from the out parameter of GetmListMonsterCardAll. StartWatiForBeginWalk
    /// lets the player group walk forward only when it is 2 and at least one wave has been played.
    /// </summary>
    public int mTypeWalk;
    /// <summary>
    /// Templates bound by name during loading and hidden right after. mPrefab (child "01" of
    /// PanelPlay) is cloned for each new card, and mPrefabName (child "3" of the label panel) is
    /// cloned for skill-name labels.
    /// </summary>
    public GameObject mPrefabName;
    public GameObject mPrefabSprite;
    public GameObject mPrefabLabel;
    public GameObject mPrefab;
    /// <summary>
    /// Panel roots bound by exact child name. The first child of PanelBack holds map layers "0" to
    /// "3", the first child of PanelBackEffect holds map effects and objects named "dead", and the
    /// first child of PanelFiont is slid by SetMapLoading2Move.
    /// </summary>
    public GameObject mPanelPlay;
    public GameObject mPanelBack;
    public GameObject mPanelFiont;
    public GameObject mPanelSkillEffect;
    public GameObject mPanelBackEffect;
    public GameObject mPanelLabel;
    /// <summary>
    /// Child "Camera" of PanelPlay's "Button" child. Its y is set to half the design height, and
    /// its MotionBlur child is switched off after each attack.
    /// </summary>
    public GameObject mCamera;
    /// <summary>
    /// Bottom slot group "ButtonGroup". Its parent is the object whose anchor is switched off, that
    /// is tweened forward and that the camera follows. mTop, the first child of "Top", holds the
    /// other camp's slots.
    /// </summary>
    public GameObject mButton;
    public GameObject mTop;
    public GameObject mBtnBack;

    /// <summary>
    /// 等待加载完成
    /// </summary>
    /// <returns></returns>
    IEnumerator WiteLoadOver()
    {
        // Messages are marked done, and scene switching is blocked for the whole setup. Switching
        // is allowed again just before the final load-over wait, so a scene change cannot
        // interrupt panel binding or map loading.
        SetMsgOverFlag(true);
        SetAllowOverFlag(false);//设置不允许跳转场景
        // yield return 1 waits one frame, so this loops once per frame until the UI prefab has
        // been instantiated.
        while (GetLoadUIFlag() != true)//等待ui加载完成
            yield return 1;

        // Binding, layout, map loading and the start of the first wave all need mUI.
        if (mUI != null)
        {
            //  手动删除碰撞体
            Rigidbody[] bodys = mUI.GetComponentsInChildren<Rigidbody>();
            // Removes the Rigidbody of every active object under the loaded UI, since
            // GetComponentsInChildren skips inactive objects by default. PlayPanel and PanelBack
            // get a separate check below.
            foreach (var item in bodys)
            {
                Destroy(item);
            }
            // The scene root's first child holds the panels, each matched by exact name. The
            // layout must provide every one of these names, because later steps use the fields
            // without null checks.
            Transform tran = transform.GetChild(0);
            {
                for (int i = 0, max = tran.childCount; i < max; ++i)
                {
                    GameObject obj = tran.GetChild(i).gameObject;

                    if (obj.name == "PanelPlay")
                    {
                        mPanelPlay = obj;
                    }
                    else if (obj.name == "PanelBack")
                    {
                        mPanelBack = obj;
                    }
                    else if (obj.name == "PanelFiont")
                    {
                        mPanelFiont = obj;
                    }
                    else if (obj.name == "PanelBackEffect")
                    {
                        mPanelBackEffect = obj;
                    }
                    else if (obj.name == "PanelLabel")
                    {
                        mPanelLabel = obj;
                        // PanelLabel's first child holds the label templates named "1" and "3".
                        // The sprite template below is taken as the first child of "BackGroup"
                        // inside PanelSkillEffect.
                        mPrefabLabel = PublicFunction.FindChildByNameInTager(mPanelLabel.transform.GetChild(0).gameObject, "1");
                        mPrefabName = PublicFunction.FindChildByNameInTager(mPanelLabel.transform.GetChild(0).gameObject, "3");
                    }
                    else if (obj.name == "PanelSkillEffect")
                    {
                        mPanelSkillEffect = obj;
                        mPrefabSprite = PublicFunction.FindChildByNameInTager(mPanelSkillEffect, "BackGroup").transform.GetChild(0).gameObject;
                    }
                }
            }

            // Second pass, over PanelPlay's direct children; it needs mPanelPlay from the first
            // pass.
            tran = mPanelPlay.transform;
            Rigidbody body = mPanelPlay.GetComponent<Rigidbody>();
            if (body != null)
            {
                Destroy(body);
            }
            body = mPanelBack.GetComponent<Rigidbody>();
            if (body != null)
            {
                Destroy(body);
            }
            {
                for (int i = 0, max = tran.childCount; i < max; ++i)
                {
                    GameObject obj = tran.GetChild(i).gameObject;

                    // "Button" supplies both the bottom slot group and the camera, "Top" supplies
                    // the top slot group as its first child, and "01" is the card template.
                    if (obj.name == "Button")
                    {
                        mButton = PublicFunction.FindChildByNameInTager(obj, "ButtonGroup");
                        mCamera = PublicFunction.FindChildByNameInTager(obj, "Camera");
                    }
                    else if (obj.name == "Top")
                    {
                        mTop = obj.transform.GetChild(0).gameObject;
                    }
                    else if (obj.name == "01")
                    {
                        mPrefab = obj;
                    }
                }
            }

            // Example: 1536x2048 is halved to 768x1024, while 750x1334 stays as it is because 750
            // is not above 770.
            mScreenX = HRSceneManager.GetCurrentScreenSize().x;
            mScreenY = HRSceneManager.GetCurrentScreenSize().y;
            if (mScreenX > 770f)
            {
                mScreenX = mScreenX / 2;
                mScreenY = mScreenY / 2;
            }
            // Y1 is the raw height/width ratio and Y2 the 1024/768 reference ratio. mMoveZ = 512 *
            // Y1 / Y2, so a 3:4 portrait screen yields exactly 512 and taller screens yield more.
            float Y1 = HRSceneManager.GetCurrentScreenSize().y / HRSceneManager.GetCurrentScreenSize().x;
            float Y2 = 1024 / 768f;
            mMoveZ = 512 * Y1 / Y2;
            NGUITools.SetActive(mPrefab, false);
            NGUITools.SetActive(mPrefabSprite, false);
            // The bottom group's parent is what moves between waves. mPlayerPosY stores its
            // starting y plus mMoveZ as the baseline UpdateCameraFollowPlayer compares against,
            // and mPlayCout restarts at 0.
            mTranPlayer = mButton.transform.parent;
            mPlayerPosY = mTranPlayer.transform.localPosition.y + mMoveZ;
            mPlayCout = 0;
            // The camera sits at half the design height: for 768x1024 that is 1024 * 768 / 768 / 2
            // = 512. SetMapLoading writes the same value again.
            mCamera.transform.localPosition = new Vector3(0, mScreenY * 768f / mScreenX / 2, 0);
            // Must run after mMoveZ is computed, because it places both group parents at ±mMoveZ.
            ReSetButtonTopPos();
            NGUITools.SetActive(mPrefabLabel, false);
            NGUITools.SetActive(mPrefabName, false);
            ShowAllRoleBackActive(false);
            // The wave ID list must be read before SetMapLoading, which offsets the background by
            // its Count. The map load is awaited so the textures exist before cards are placed.
            mListPlayID = HRLogicCombat.GetInstance().GetmBattleListID();
            yield return StartCoroutine(SetMapLoading(HRLogicCombat.GetInstance().GetmCopy()));
            
            // With a wave list, setup of wave 0 starts without being awaited. Without one, the
            // loop waits until HRLogicCombat reports its news complete, then sets up battle ID 0
            // and waits for that setup.
            if (mListPlayID != null && mListPlayID.Count > 0)
            {
                if (mListPlayID.Count > mPlayCout)
                {
                    StartCoroutine(SetMonsterIDAndPlay(mListPlayID[mPlayCout]));
                }
            }
            else
            {
                while (!HRLogicCombat.GetInstance().GetmNewsIsOver())
                {
                    yield return 1;
                }
                yield return StartCoroutine(SetMonsterIDAndPlay(0));
            }

        }

        // Camera alignment example: with mMoveZ 512 the bottom group sits at y -512. A camera at y
        // 0 is 512 above it, which is not more than mMoveZ, so it is moved to -512 + 512 = 0. A
        // camera further above is set to 0.
        float mTop_mY = mTranPlayer.localPosition.y;
        List<GTScene> listscene = new List<GTScene>();
        listscene.Add(this);

        mCameraPos = HRSceneManager.GetInstance().GetMainCamera().transform.localPosition;
        if (mCameraPos.y - mTop_mY <= mMoveZ)
        {
            HRSceneManager.GetInstance().ModifyCameraPosition(0, mMoveZ + mTop_mY);
        }
        else
        {
            HRSceneManager.GetInstance().ModifyCameraPosition(0, 0);
        }
        // Clearing mPause releases PlayListCombatNews, which waits for both the load flag and an
        // unpaused scene before its first round.
        mPause = false;
        SetAllowOverFlag(true);
        while (GetLoadOverFlag() != true)
            yield return 1;

        // After loading, two frames and 0.4 s pass before the waiting overlay closes. It is then
        // shown again with its second argument false for 0.1 s while the PK music starts, closed
        // again, and the sunny panel is closed last.
        yield return 1;
        yield return 1;
        //宣传语关闭
        yield return new WaitForSeconds(0.4f);
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        HRSceneManager.GetInstance().ShowWaitingScene(true,false);
        HRMusicManager.GetInstance().PlayMusic(MUSICTYPE.PK);
        yield return new WaitForSeconds(0.1f);
        HRSceneManager.GetInstance().ShowWaitingScene(false, false);
        HRSceneManager.GetInstance().ClosePanelSunny();

        // Mover activation is the final step, after both overlays are gone.
        HRLogicCombat.GetInstance().SetMoverActive(true);
        
    }

    /// <summary>
    /// 设置位置重置
    /// </summary>
    /// <param name="active">Active.</param>
    private void SetPosReset(bool active)
    {
        // Turns off the UIAnchor on both group parents, so NGUI anchoring does not reposition them
        // over the manual placements and tweens that follow.
        UIAnchor uibum = mButton.transform.parent.GetComponent<UIAnchor>();
        if (uibum != null)
        {
            uibum.enabled = false;
        }
        UIAnchor uitop = mTop.transform.parent.GetComponent<UIAnchor>();
        if (uitop != null)
        {
            uitop.enabled = false;
        }
    }

    /// <summary>
    /// 销毁碰撞体
    /// </summary>
    public void DestoryBodys()
    {
        // 销毁碰撞体
        Rigidbody[] bodys = mUI.GetComponentsInChildren<Rigidbody>();
        // Removes the Rigidbodies of active objects under mUI, like the first step of
        // WiteLoadOver; mUI must already be loaded.
        foreach (var item in bodys)
        {
            Destroy(item);
        }
    }

    /// <summary>
    /// 设置位置重置
    /// </summary>
    IEnumerator SetPosReset0()
    {
        yield return 1;
        yield return 1;
        yield return 1;
        yield return 1;
        UIAnchor uibum = mButton.transform.parent.GetComponent<UIAnchor>();
        if (uibum != null)
        {
            uibum.enabled = false;
        }
        UIAnchor uitop = mTop.transform.parent.GetComponent<UIAnchor>();
        if (uitop != null)
        {
            uitop.enabled = false;
        }
    }

    //重置上当前可以出场的英雄为待机状态
    private void RestAllMonsterCard()
    {
        // Between waves, top-group cards whose camp is SIDE_TOP return to their reset state
        // through InitResetData. Bottom cards of camp SIDE_BODY only have their stored angry value
        // set to 0. Cards whose camp does not match their group are left untouched.
        Transform tran = mTop.transform;
        {
            SelfCombatPlayer[] c_self = tran.GetComponentsInChildren<SelfCombatPlayer>();
            foreach (SelfCombatPlayer item in c_self)
            {
                if (item.mCombatCard.Camp == (int)PublicClass.COMBATSIDE.SIDE_TOP)
                {
                    item.InitResetData();
                }
            }
        }
        tran = mButton.transform;
        {
            SelfCombatPlayer[] c_self = tran.GetComponentsInChildren<SelfCombatPlayer>();
            foreach (SelfCombatPlayer item in c_self)
            {
                if (item.mCombatCard.Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
                {
                    item.mCombatCard.LastAngry = 0;
                }
            }
        }

        
    }

    /// <summary>
    /// Sets the m monster I.
    /// </summary>
    /// <param name="ID">I.</param>
    private IEnumerator SetMonsterIDAndPlay(int ID)
    {
        // Sets up one wave by battle ID. ActivityMonster, SpecialMonster, Panda, NomerMonster and
        // Testtower place cards without waiting and lead into SetMonsterAndPlayRoleMove, either
        // directly or, for 9905, through a talk callback. Arena, Fiend, Plunder, Tournament,
        // TreeMonster and DVD load every card of the ID-less list one after another, fully
        // initialized, and start no walk-in from here.
        ShowAllRoleBackActive(false);
        mPlayCombatID = ID;
        mType = HRLogicCombat.GetInstance().GetmType();
        List<PublicClass.CombatCard> list0 = null;
        if (mType == PublicClass.COMBATTYPE.ActivityMonster)
        {
            // Only the first wave creates card objects, placed without initialization through the
            // InitData0 path. Later waves reuse the existing slot objects: top cards are reset,
            // and InitData runs again on every bottom card.
            if (mPlayCout == 0)
            {
                list0 = HRLogicCombat.GetInstance().GetmListCardAll(ID);
                for (int j = 0, max = list0.Count; j < max; j++)
                {
                    StartCoroutine(LoadPrefabByClass(list0[j], j, ID, false, false));
                }
            }
            else
            {
                //重置魔王 怪物的上阵英雄状态 展示第二波怪物上阵
                RestAllMonsterCard();
                ReSetAllRoleButton();
            }

            SetMonsterAndPlayRoleMove();
        }
        else if (mType == PublicClass.COMBATTYPE.Arena)
        {
            list0 = HRLogicCombat.GetInstance().GetmListCardAll();
            for (int j = 0, max = list0.Count; j < max; j++)
            {
                // Each load is awaited, so cards initialize one at a time in list order, and the
                // coroutine ends only after the last one.
                yield return StartCoroutine(LoadPrefabByClass(list0[j], j, ID, true, true));
            }
        }
        else if (mType == PublicClass.COMBATTYPE.Fiend)
        {
            list0 = HRLogicCombat.GetInstance().GetmListCardAll();
            for (int j = 0, max = list0.Count; j < max; j++)
            {
                yield return StartCoroutine(LoadPrefabByClass(list0[j], j, ID, true, true));
            }
        }
        else if (mType == PublicClass.COMBATTYPE.NomerMonster)
        {
                // For battle 9905 the middle SIDE_BODY card is initialized at once, and all other
                // cards are only placed. The walk-in is not called here but named as the callback
                // of talk 1 on the combat UI; the coroutine then waits for the load flag and one
                // more second.
                if (ID == 9905)
                {
                    list0 = HRLogicCombat.GetInstance().GetmListCardAll(ID);
                    for (int j = 0, max = list0.Count; j < max; j++)
                    {
                        if (list0[j].Positon == (int)PublicClass.COMBATROLEPOSITION.POS_ZHONGJIAN && list0[j].Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
                        {
                            StartCoroutine(LoadPrefabByClass(list0[j], j, ID, true, true));
                        }
                        else
                        {
                            StartCoroutine(LoadPrefabByClass(list0[j], j, ID, false, false));
                        }
                    }
                    GTScene scene = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatUI));
                    if (scene != null)
                    {
                        HRSceneCombatUI combatui = scene.GetComponent<HRSceneCombatUI>();
                        if (combatui != null)
                        {
                            combatui.PlayTalkShow(1, "SetMonsterAndPlayRoleMove");
                            
                        }
                    }

                    while (GetLoadOverFlag() != true)
                    {
                        yield return 1;
                    }
                    yield return new WaitForSeconds(1f);

                }
                else
                {
                    if (mPlayCout == 0)
                    {
                        list0 = HRLogicCombat.GetInstance().GetmListCardAll(ID);
                        for (int j = 0, max = list0.Count; j < max; j++)
                        {
                            // Other NomerMonster battles place only SIDE_BODY cards whose
                            // OutOfTheWay is 0. On the first wave they stay uninitialized. On
                            // later waves InitRightNow is true and IsOut false, which in
                            // LoadPrefabByClass means InitData for these SIDE_BODY cards.
                            if (list0[j].OutOfTheWay == 0 && list0[j].Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
                            {
                                StartCoroutine(LoadPrefabByClass(list0[j], j, ID, false, false));
                            }
                        }
                    }
                    else
                    {
                        list0 = HRLogicCombat.GetInstance().GetmListCardAll(ID);
                        for (int j = 0, max = list0.Count; j < max; j++)
                        {
                            if (list0[j].OutOfTheWay == 0 && list0[j].Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
                            {
                                StartCoroutine(LoadPrefabByClass(list0[j], j, ID, true, false));
                            }
                        }
                    }
                    // Angry display is hidden on both groups before the reset and walk-in;
                    // PlayListCombatNews shows it again before the first round.
                    PlayRoleAngry(false);
                    RestAllMonsterCard();
                    SetMonsterAndPlayRoleMove();
                }
        }
        else if (mType == PublicClass.COMBATTYPE.SpecialMonster)
        {
            if (mPlayCout == 0)
            {
                list0 = HRLogicCombat.GetInstance().GetmListCardAll(ID);
                for (int j = 0, max = list0.Count; j < max; j++)
                {
                    StartCoroutine(LoadPrefabByClass(list0[j], j, ID, false, false));
                }
            }
            else
            {
                //重置魔王 怪物的上阵英雄状态 展示第二波怪物上阵
                RestAllMonsterCard();
                //展示玩家上阵英雄状态
                ReSetAllRoleButton();
            }
            SetMonsterAndPlayRoleMove();
        }
        else if (mType == PublicClass.COMBATTYPE.Plunder)
        {
            list0 = HRLogicCombat.GetInstance().GetmListCardAll();
            for (int j = 0, max = list0.Count; j < max; j++)
            {
                yield return StartCoroutine(LoadPrefabByClass(list0[j], j, ID, true, true));
            }
        }
        else if (mType == PublicClass.COMBATTYPE.Testtower)
        {
            // Testtower places every card of the battle uninitialized on every wave, with no
            // first-wave distinction, and then starts the walk-in.
            list0 = HRLogicCombat.GetInstance().GetmListCardAll(ID);
            for (int j = 0, max = list0.Count; j < max; j++)
            {
                StartCoroutine(LoadPrefabByClass(list0[j], j, ID, false, false));
            }
            SetMonsterAndPlayRoleMove();
        }
        else if (mType == PublicClass.COMBATTYPE.Tournament)
        {
            list0 = HRLogicCombat.GetInstance().GetmListCardAll();
            for (int j = 0, max = list0.Count; j < max; j++)
            {
                yield return StartCoroutine(LoadPrefabByClass(list0[j], j, ID, true, true));
            }
        }
        else if (mType == PublicClass.COMBATTYPE.TreeMonster)
        {
            list0 = HRLogicCombat.GetInstance().GetmListCardAll();
            for (int j = 0, max = list0.Count; j < max; j++)
            {
                yield return StartCoroutine(LoadPrefabByClass(list0[j], j, ID, true, true));
            }
        }
        else if (mType == PublicClass.COMBATTYPE.DVD)
        {
            list0 = HRLogicCombat.GetInstance().GetmListCardAll();
            for (int j = 0, max = list0.Count; j < max; j++)
            {
                yield return StartCoroutine(LoadPrefabByClass(list0[j], j, ID, true, true));
            }
        }
        else if (mType == PublicClass.COMBATTYPE.Panda)
        {
            if (mPlayCout == 0)
            {
                list0 = HRLogicCombat.GetInstance().GetmListCardAll(ID);
                for (int j = 0, max = list0.Count; j < max; j++)
                {
                    StartCoroutine(LoadPrefabByClass(list0[j], j, ID, false, false));
                }
            }
            else
            {
                //重置魔王 怪物的上阵英雄状态 展示第二波怪物上阵
                RestAllMonsterCard();
                //展示玩家上阵英雄状态
                ReSetAllRoleButton();
            }
            SetMonsterAndPlayRoleMove();
        }
        yield return 1;
    }


    /// <summary>
    /// Sends the card revive.
    /// </summary>
    /// <param name="cardid">Cardid.</param>
    /// <param name="script">Script.</param>
    public void SendCardRevive(int cardid,SelfCombatPlayer script)
    {
        // The cost shown is mReviveCout * 200: 200 for the first revive and 400 after one
        // successful revive, because only a successful result raises the count. The "{0}"
        // placeholder in the localized text is replaced with this cost, and the prompt's callback
        // name is registered in RegisterMessage.
        mCardIDRevive = cardid;
        mSelfCombatPlayerRevive = script;
        string total = PLocalization.Localize("UICombatRevive");
        total = total.Replace("{0}", (mReviveCout * 200).ToString());
        HRSceneManager.GetInstance().ShowScenePromptText(total, "ReturnSendCardRevive");
    }

    /// <summary>
    /// Returns the send card revive.
    /// </summary>
    private void ReturnSendCardRevive()
    {
        // Sends the card saved by SendCardRevive. The server answer is routed to
        // ReturnSendCardReviveResult by name.
        HRLogicCombat.GetInstance().SendCombatRevive(mCardIDRevive, mSelfCombatPlayerRevive, "ReturnSendCardReviveResult");
    }

    /// <summary>
    /// Returns the send card revive result.
    /// </summary>
    /// <param name="ev">Ev.</param>
    private void ReturnSendCardReviveResult(Notification ev)
    {
        // Result 0 is treated as success, and only then does the cost of the next revive rise; any
        // other result leaves it unchanged.
        ResultData res = ev.data as ResultData;
        if (res.Result == 0)
        {
            mReviveCout += 1;
        }
    }

    /// <summary>
    /// Starts at 1, so the first revive prompt shows 200. Nothing in this class resets it, so the
    /// cost keeps rising for the life of the scene.
    /// </summary>
    public int mReviveCout = 1; 
    public List<Vector2> mListPositon1 = new List<Vector2>();
    public List<Vector2> mListPositon2 = new List<Vector2>();
    /// <summary>
    /// Stays true until WiteLoadOver finishes its setup; while it is true, PlayListCombatNews keeps
    /// waiting.
    /// </summary>
    public bool mPause = true;

    /// <summary>
    /// 设置 怪物和角色的动画
    /// </summary>
    private void SetMonsterAndPlayRoleMove()
    {
        // Stays 0 unless the first-wave entrance effects below run; it is the delay before
        // WatiForBeginWalk0.
        float time = 0;

        int mTypeWalk_0 = 2;
        // The out value replaces the initial 2. In both branches, only cards with camp value 2
        // from the returned list are placed, through the InitData0 path; the walk mode only
        // decides the extra steps.
        List<PublicClass.CombatCard> list0 = HRLogicCombat.GetInstance().GetmListMonsterCardAll(mPlayCombatID,out mTypeWalk_0);
        mTypeWalk = mTypeWalk_0;

        if (mTypeWalk_0 == 2)
        {
            if (list0 != null)
            {
                for (int i = 0, max = list0.Count; i < max; i++)
                {
                    if (list0[i].Camp == 2)
                    {
                        StartCoroutine(LoadPrefabByClass(list0[i], i, mPlayCombatID, false));
                    }
                }
            }

            // First wave only, and never for battle 9905: slots 1 to 6 of the bottom group are
            // scanned, and each card with a positive show ID plays its entrance effect with a
            // running index 1, 2, 3 and so on.
            if (mPlayCout == 0 && mPlayCombatID != 9905)
            {
                int Index = 1;
                for (int i = 1; i <= 6; i++)
                {
                    GameObject tager = PublicFunction.FindChildByNameInTager(mButton, i.ToString());
                    if (tager != null)
                    {
                        SelfCombatPlayer SelfPlayer = tager.GetComponentInChildren<SelfCombatPlayer>();
                        if (SelfPlayer != null)
                        {
                            if (SelfPlayer.mCombatCard.CardShowID > 0)
                            {
                                SelfPlayer.PlayGetOutEffect(Index);
                                Index++;
                            }
                            // Delay = i * 0.4 + 0.5 for the last slot that has a card script, even
                            // one whose show ID is 0. With a script in slot 6, the walk waits 6 *
                            // 0.4 + 0.5 = 2.9 s.
                            time = i * 0.4f + 0.5f;
                        }
                    }
                }
            }

            // On later waves the top group's parent is raised by (2560 - design height) / 3, where
            // design height = mScreenY * 768 / mScreenX. On a 768x1024 screen that is (2560 -
            // 1024) / 3 = 512, the same step the bottom group later walks.
            SetPosReset(false);
            Vector3 pos = mTop.transform.parent.localPosition;
            if (mPlayCout != 0)
            {
                mTop.transform.parent.localPosition = new Vector3(pos.x, pos.y + (2560f - mScreenY * 768f / mScreenX) / 3, pos.z);
            }
            // Both the begin UI and the fight UI are hidden while the wave is prepared.
            // PlayRoleMoveToTagerBack0 shows the begin UI again for the manual-start types.
            NotificationCenter.DefaultCenter().PostNotification(this, "SetUIBeginShow", false);
            NotificationCenter.DefaultCenter().PostNotification(this, "SetUIFightShow", false);
        }
        else
        {
            if (list0 != null)
            {
                for (int i = 0, max = list0.Count; i < max; i++)
                {
                    if (list0[i].Camp == 2)
                    {
                        StartCoroutine(LoadPrefabByClass(list0[i], i, mPlayCombatID, false));
                    }
                }
            }
            NotificationCenter.DefaultCenter().PostNotification(this, "SetUIBeginShow", false);
            NotificationCenter.DefaultCenter().PostNotification(this, "SetUIFightShow", false);
        }

        StartCoroutine(WatiForBeginWalk0(time));
    }

    /// <summary>
    /// Wati for begin walk0.
    /// </summary>
    /// <returns>The for begin walk0.</returns>
    IEnumerator WatiForBeginWalk0(float time)
    {
        // Waits for the entrance delay, then the load flag, then one frame. The first wave
        // continues through WatiForBeginWalk1 (for 9905 only after talk 2 on the combat UI, one
        // second later) and switches on fashion display for bottom cards with a show ID. Later
        // waves go straight to StartWatiForBeginWalk.
        yield return new WaitForSeconds(time);
        while (GetLoadOverFlag() != true)
        {
            yield return 1;
        }
        yield return 1;
        if (mPlayCout == 0)
        {
            if (mPlayCombatID == 9905)
            {
                yield return new WaitForSeconds(1f);
                GTScene scene = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatUI));
                if (scene != null)
                {
                    HRSceneCombatUI combatui = scene.GetComponent<HRSceneCombatUI>();
                    if (combatui != null)
                    {
                        combatui.PlayTalkShow(2, "WatiForBeginWalk1");

                    }
                }
            }
            else
            {
                WatiForBeginWalk1();
            }
            for (int k = 1; k <= 6; k++)
            {
                GameObject tager = PublicFunction.FindChildByNameInTager(mButton, k.ToString());
                if (tager != null)
                {
                    SelfCombatPlayer SelfPlayer = tager.GetComponentInChildren<SelfCombatPlayer>();
                    if (SelfPlayer != null)
                    {
                        if (SelfPlayer.mCombatCard.CardShowID > 0)
                        {
                            SelfPlayer.SetFashionActive(true);
                        }
                    }
                }
            }
        }
        else
        {
            StartWatiForBeginWalk();
        }
    }

    /// <summary>
    /// Wati for begin walk1.
    /// </summary>
    private void WatiForBeginWalk1()
    {

        //新手引导打0怪物宣传语忽略
        if (HRLogicCombat.GetInstance().GetmIsFirst() && HRLogicCombat.GetInstance().GetmLevel() == 1)
        {
            // Only a first-time run at level 1 tries a CombatStart plot dialogue keyed on the
            // copy. When that dialogue starts, StartWatiForBeginWalk is left to its callback; in
            // every other case it is called at once.
            if (HRLogicPlotDialogue.GetInstance().PlayPlotDialogue(HRLogicCombat.GetInstance().GetmCopy(), PublicClass.PLOTDIALOGUEEVENTTYPE.CombatStart, "StartWatiForBeginWalk") == true)
            {
                return;
            }
            StartWatiForBeginWalk();
        }
        else
        {
            StartWatiForBeginWalk();
        }
    }

    /// <summary>
    /// Starts the wati for begin walk.
    /// </summary>
    private void StartWatiForBeginWalk()
    {
        // Here mPlayCout is the number of waves already played, so the walk happens only from the
        // second wave on and only when the walk mode is 2. Otherwise the groups stay where they
        // are, and PlayRoleMoveToTagerBack brings on the top cards immediately.
        if ((mTypeWalk == 2) && (mPlayCout != 0))
        {
            StartCoroutine(WatiForBeginWalk());
        }
        else
        {
            PlayRoleMoveToTagerBack();
        }
    }

    /// <summary>
    /// Wati for begin walk.
    /// </summary>
    IEnumerator WatiForBeginWalk()
    {

        // Waits for loading and then one second before the bottom group starts moving.
        while (GetLoadOverFlag() != true)
        {
            yield return 1;
        }
        yield return new WaitForSeconds(1);
        PlayRoleMoveToTager();
    }
    
    /// <summary>
    /// 设置怪物出现不移动
    /// </summary>
    private void SetMonsterAndNoMove()
    {
        ReSetButtonTopPos();
        OnPlayCombatClicked();
    }

    /// <summary>
    /// 判断是否有英雄上阵
    /// </summary>
    /// <returns><c>true</c>, if first have role was judged, <c>false</c> otherwise.</returns>
    private bool JudgeFirstHaveRole()
    {
        // Returns true when any of formation places 1 to 3 holds a general with a nonzero ID.
        for (int i = 1;i <= 3;i++)
        {
            PublicClass.MilitaryGeneralData tempMilitary = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereId(i);
            if (tempMilitary.GeneralId != 0)
            {
                return true;
            }
        }
        return false;
        
    }

    /// <summary>
    /// 置顶重置
    /// </summary>
    private void ReSetButtonTopPos()
    {
        // Places the bottom group's parent at -mMoveZ and the top group's parent at +mMoveZ (-512
        // and 512 when mMoveZ is 512), and zeroes both groups' local positions. For the four
        // monster types a negative mPlayCout lowers the bottom parent further: by 440 when
        // formation places 1 to 3 hold a general, by 200 otherwise.
        mType = HRLogicCombat.GetInstance().GetmType();
        if (mType == PublicClass.COMBATTYPE.SpecialMonster || mType == PublicClass.COMBATTYPE.ActivityMonster || mType == PublicClass.COMBATTYPE.Panda || mType == PublicClass.COMBATTYPE.NomerMonster)
        {
            if (mPlayCout < 0)
            {
                if (JudgeFirstHaveRole() == true)
                {
                    mButton.transform.parent.localPosition = new Vector3(0, -mMoveZ - 440f, 0);
                }
                else
                {
                    mButton.transform.parent.localPosition = new Vector3(0, -mMoveZ - 200f, 0);
                }

            }
            else
            {
                mButton.transform.parent.localPosition = new Vector3(0, -mMoveZ, 0);
            }
        }
        else
        {
            mButton.transform.parent.localPosition = new Vector3(0, -mMoveZ, 0);
        }

        mTop.transform.parent.localPosition = new Vector3(0, mMoveZ, 0);
        mButton.transform.localPosition = Vector3.zero;
        mTop.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
        // Each of the 20 names equals a private method of this class, and every callback name
        // passed as a string elsewhere in this class appears in this list.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnPlayCombatClicked");
        NotificationCenter.DefaultCenter().AddObserver(this, "SetAllBackShowfalse");
        NotificationCenter.DefaultCenter().AddObserver(this, "JumpCombatPlay");
        NotificationCenter.DefaultCenter().AddObserver(this, "SetRoleMoveTime");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnPlayCombatClickedBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "BeginPlayCombat");
        NotificationCenter.DefaultCenter().AddObserver(this, "PlayListCombatNewsReturn");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnReplayCombatClicked");
        NotificationCenter.DefaultCenter().AddObserver(this, "SetCameraStop");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnSendNewListClicked");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendCardRevive");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSendCardReviveResult");
        NotificationCenter.DefaultCenter().AddObserver(this, "SetMonsterAndPlayRoleMove");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnPlayCombatClickedAftePlay");
        NotificationCenter.DefaultCenter().AddObserver(this, "StartWatiForBeginWalk");
        NotificationCenter.DefaultCenter().AddObserver(this, "PlayCombatMonsterEnd");
        NotificationCenter.DefaultCenter().AddObserver(this, "WaitTimeShowNpc");
        NotificationCenter.DefaultCenter().AddObserver(this, "PlayRoleMoveToTagerBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "WatiForBeginWalk1");
        NotificationCenter.DefaultCenter().AddObserver(this, "CloseAllOpen");

    }

    /// <summary>
    /// 调线程加载界面完成回调
    /// </summary>
    /// <param name="ev">Ev.</param>
    private void ReturnUILoadingBack(Notification ev)
    {
    }

    /// <summary>
    /// 处理完事件将缓存释放
    /// </summary>
    /// <param name="clickBtn">Click button.</param>
    private void DealClickUIButton(GameObject clickBtn)
    {
        
    }

    /// <summary>
    /// Loads the prefab by class.
    /// </summary>
    /// <returns>The prefab by class.</returns>
    /// <param name="Card">Card.</param>
    private IEnumerator LoadPrefabByClass(PublicClass.CombatCard Card, int i, int MonsterID, bool InitRightNow)
    {
        // Forwards with IsOut false and awaits the call, so callers of this overload get the same
        // completion as the five-argument form.
        yield return StartCoroutine(LoadPrefabByClass(Card, i, MonsterID, InitRightNow, false));
    }

    private IEnumerator LoadPrefabByClass(PublicClass.CombatCard Card, int i, int MonsterID, bool InitRightNow, bool IsOut)
    {
        // A clone is made first, then destroyed again when the slot already holds a "0" card,
        // which is reused instead. Each slot therefore keeps at most one card object, and repeated
        // loads for a slot refresh its data rather than stacking cards.
        GameObject obj = Instantiate(mPrefab) as GameObject;

        // Camp picks the group: SIDE_BODY goes to mButton and any other camp value to mTop.
        // Positon names the slot child, so position 3 looks for a child named "3".
        if (Card.Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
        {
            GameObject tager =  PublicFunction.FindChildByNameInTager(mButton, Card.Positon.ToString());
            if (tager != null)
            {
                if (PublicFunction.FindChildByNameInTager(tager, "0") != null)
                {
                    Destroy(obj);
                    obj = PublicFunction.FindChildByNameInTager(tager, "0");
                }
                else
                {
                    NGUITools.SetActive(obj, true);
                    obj.transform.parent = PublicFunction.FindChildByNameInTager(mButton, Card.Positon.ToString()).transform;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.localPosition = Vector3.zero;
                    // The name "0" is what every later lookup in a slot searches for: playback,
                    // reset, skip and angry display.
                    obj.transform.name = 0.ToString();
                }
            }

        }
        else
        {
            GameObject tager = PublicFunction.FindChildByNameInTager(mTop, Card.Positon.ToString());
            if (tager != null)
            {
                if (PublicFunction.FindChildByNameInTager(tager, "0") != null)
                {
                    Destroy(obj);
                    obj = PublicFunction.FindChildByNameInTager(tager, "0");
                }
                else
                {
                    NGUITools.SetActive(obj, true);
                    obj.transform.parent = PublicFunction.FindChildByNameInTager(mTop, Card.Positon.ToString()).transform;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.name = 0.ToString();
                }
            }
        }

        NGUITools.SetActive(obj, true);
        SelfCombatPlayer script = obj.GetComponent<SelfCombatPlayer>();
        if (script != null)
        {
            // Values are copied field by field into the card's own mCombatCard, so the changes
            // below to IsLive, LastAngry and Fullblood do not write into Card's fields.
            script.mCombatCard.Camp = Card.Camp;
            script.mCombatCard.LastAngry = Card.LastAngry;
            script.mCombatCard.CardID = Card.CardID;
            script.mCombatCard.CardShowID = Card.CardShowID;
            script.mCombatCard.Fullblood = Card.Fullblood;
            script.mCombatCard.IsBig = Card.IsBig;
            script.mCombatCard.IsLive = Card.IsLive;
            script.mCombatCard.Lastblood = Card.Lastblood;
            script.mCombatCard.ListBuff = Card.ListBuff;
            script.mCombatCard.OutOfTheWay = Card.OutOfTheWay;
            script.mCombatCard.Positon = Card.Positon;
            script.mCombatCard.Quality = Card.Quality;
            script.mCombatCard.sex = Card.sex;
            script.mCombatCard.Type = Card.Type;
            script.mCombatCard.Fashion = Card.Fashion;
            // Except in SpecialMonster, ActivityMonster and Panda, which keep the record's IsLive,
            // each placed card is marked alive both on the card and in HRLogicCombat's live table.
            mType = HRLogicCombat.GetInstance().GetmType();
            if (mType != PublicClass.COMBATTYPE.SpecialMonster && mType != PublicClass.COMBATTYPE.ActivityMonster && mType != PublicClass.COMBATTYPE.Panda)
            {
                script.mCombatCard.IsLive = (int)PublicClass.COMBATSTATE.IS_LIVE;
                HRLogicCombat.GetInstance().SetCardIdLiveOrDeath(script.mCombatCard.CardShowID, (int)PublicClass.COMBATSTATE.IS_LIVE);
            }
            // When MonsterID has combat config, a card whose show ID is a configured monster gets
            // LastAngry 2 and Fullblood equal to the monster's HP, and any other card gets
            // Fullblood 1000. Without combat config, the record's values stay.
            PublicClass.CombatBase info0 = HRXmlCombat.GetInstance().GetCombatBaseForID(MonsterID);
            if (info0 != null)
            {
                PublicClass.Monster info = HRXmlCombat.GetInstance().GetMonsterForID(Card.CardShowID);
                if (info != null)
                {
                    script.mCombatCard.LastAngry = 2;
                    script.mCombatCard.Fullblood = info.HP;
                }
                else
                {
                    script.mCombatCard.Fullblood = 1000;
                }
            }
            // InitRightNow false always ends in InitData0. Otherwise OutOfTheWay decides. NORMAL
            // uses InitData (awaited) when IsOut is true or the card is SIDE_BODY, and InitData4
            // otherwise. DIE uses InitData4, GETOUT_NOMAL and GETOUT use InitData2 (awaited), and
            // any other status uses InitData4. So loads with (true, true) give every NORMAL card
            // InitData.
            if (InitRightNow == true)
            {

                if (Card.OutOfTheWay == (int)PublicClass.COMBATCARDSTATUS.NORMAL)
                {
                    if (IsOut == false)
                    {
                        if (script.mCombatCard.Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
                        {
                            yield return StartCoroutine(script.InitData());
                        }
                        else
                        {
                            script.InitData4();
                        }
                    }
                    else
                    {
                        yield return StartCoroutine(script.InitData());
                    }
                }
                else if (Card.OutOfTheWay == (int)PublicClass.COMBATCARDSTATUS.DIE)
                {
                    script.InitData4();
                }
                else if (Card.OutOfTheWay == (int)PublicClass.COMBATCARDSTATUS.GETOUT_NOMAL || Card.OutOfTheWay == (int)PublicClass.COMBATCARDSTATUS.GETOUT)
                {
                    yield return StartCoroutine(script.InitData2());
                }
                else
                {
                    script.InitData4();
                }
            }
            else
            {
                script.InitData0();
            }
            // Each placed card ends with its back hidden; ShowAllRoleBackActive turns the backs on
            // later for a manual start.
            script.SetBackShow(false);
        }
    }

    private void ReSetAllRoleButton()
    {
        // Runs InitData again on every bottom card at once. The coroutines are not awaited, so the
        // caller moves on while they run.
        Transform tran = mButton.transform;
        SelfCombatPlayer[] c_self = tran.GetComponentsInChildren<SelfCombatPlayer>();
        foreach (SelfCombatPlayer item in c_self)
        {
            StartCoroutine(item.InitData());
        }
    }

    /// <summary>
    /// Loads the prefab by class.
    /// </summary>
    /// <returns>The prefab by class.</returns>
    /// <param name="Card">Card.</param>
    private IEnumerator LoadPrefabByClass0(PublicClass.CombatCard Card, int i, int MonsterID)
    {
        GameObject obj = Instantiate(mPrefab) as GameObject;

        if (Card.Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
        {
            GameObject tager = PublicFunction.FindChildByNameInTager(mButton, Card.Positon.ToString());
            if (tager != null)
            {
                if (PublicFunction.FindChildByNameInTager(tager, "0") != null)
                {
                    Destroy(obj);
                    obj = PublicFunction.FindChildByNameInTager(tager, "0");
                }
                else
                {
                    NGUITools.SetActive(obj, true);
                    obj.transform.parent = PublicFunction.FindChildByNameInTager(mButton, Card.Positon.ToString()).transform;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.name = 0.ToString();
                }
            }

        }
        else
        {
            GameObject tager = PublicFunction.FindChildByNameInTager(mTop, Card.Positon.ToString());
            if (tager != null)
            {
                if (PublicFunction.FindChildByNameInTager(tager, "0") != null)
                {
                    Destroy(obj);
                    obj = PublicFunction.FindChildByNameInTager(tager, "0");
                }
                else
                {
                    NGUITools.SetActive(obj, true);
                    obj.transform.parent = PublicFunction.FindChildByNameInTager(mTop, Card.Positon.ToString()).transform;
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.name = 0.ToString();
                }
            }
        }

        NGUITools.SetActive(obj, true);
        SelfCombatPlayer script = obj.GetComponent<SelfCombatPlayer>();
        if (script != null)
        {
            HRLogicCombat.GetInstance().SetCardIdLiveOrDeath(script.mCombatCard.CardShowID, (int)PublicClass.COMBATSTATE.IS_LIVE);
            script.mCombatCard = Card;
            mType = HRLogicCombat.GetInstance().GetmType();
            if (mType != PublicClass.COMBATTYPE.SpecialMonster && mType != PublicClass.COMBATTYPE.ActivityMonster && mType != PublicClass.COMBATTYPE.Panda)
            {
                script.mCombatCard.IsLive = (int)PublicClass.COMBATSTATE.IS_LIVE;
            }
            PublicClass.CombatBase info0 = HRXmlCombat.GetInstance().GetCombatBaseForID(MonsterID);
            if (info0 != null)
            {
                PublicClass.Monster info = HRXmlCombat.GetInstance().GetMonsterForID(Card.CardShowID);
                if (info != null)
                {
                    script.mCombatCard.LastAngry = 2;
                    script.mCombatCard.Fullblood = info.HP;
                }
                else
                {
                    script.mCombatCard.Fullblood = 1000;
                }
            }
            StartCoroutine(script.InitData3());
            script.SetBackShow(false);
        }
        

        yield return 1;
    }

    /// <summary>
    /// 设置所有背景图片不可见
    /// </summary>
    private void SetAllBackShowfalse()
    {
        // Searches inactive children too. Every sprite named "BackShow" loses its sprite, its
        // BoxCollider and its TweenColor, so card backs can no longer be seen or clicked. Each
        // such sprite must carry a BoxCollider.
        UISprite[] component = gameObject.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite item in component)
        {
            if (item.name == "BackShow")
            {
                item.enabled = false;
                item.GetComponent<BoxCollider>().enabled = false;
                TweenColor tweencolor = item.GetComponent<TweenColor>();
                if (tweencolor != null)
                {
                    tweencolor.enabled = false;
                    tweencolor.ignoreTimeScale = false;
                }
                
            }
        }
    }

    /// <summary>
    /// 发送新的队伍出来 
    /// </summary>
    private void OnSendNewListClicked()
    {
        // Builds six entries for locations 1 to 6 from the bottom slots, using the card's show ID
        // or 0 when a slot has no card. Cards only in slots 2 and 5 yield [0, id2, 0, 0, id5, 0].
        // The server answer continues in OnPlayCombatClicked.
        List<PublicClass.EmbattleInfo> list = new List<PublicClass.EmbattleInfo>();
        for (int i = 1; i <= 6; i++)
        {
            PublicClass.EmbattleInfo temp = new PublicClass.EmbattleInfo();
            temp.GeneralsID = 0;
            temp.LocationID = i;
            GameObject tager = PublicFunction.FindChildByNameInTager(mButton, i.ToString());
            if (tager != null)
            {
                SelfCombatPlayer SelfPlayer = tager.GetComponentInChildren<SelfCombatPlayer>();
                if (SelfPlayer != null)
                {
                    temp.GeneralsID = SelfPlayer.mCombatCard.CardShowID;
                }
            }
            list.Add(temp);
        }
        HRLogicArray.GetInstance().SendEmbattleChange(list, "OnPlayCombatClicked");
    }

    /// <summary>
    /// Befors the wait time show NPC.
    /// </summary>
    private void BeforWaitTimeShowNpc()
    {
        // NomerMonster gate before combat. Only a first-time level-1 run with combat config stores
        // the config's GetReward as the ID requested later, forces mType0 to Player and the result
        // to true, and then shows NPCs. That happens either after a CombatCallNPC dialogue, with
        // WaitTimeShowNpc as its callback, or at once. Every other case goes straight to
        // OnPlayCombatClicked.
        SetPosReset(true);
        PublicClass.CombatBase info = HRXmlCombat.GetInstance().GetCombatBaseForID(mPlayCombatID);
        if (info != null)
        {
            PublicClass.COMBATTYPE type = HRLogicCombat.GetInstance().GetmType();
            mType0 = HRLogicCombat.GetInstance().GetmType();
            if (type == PublicClass.COMBATTYPE.NomerMonster)
            {
                if (HRLogicCombat.GetInstance().GetmIsFirst() && HRLogicCombat.GetInstance().GetmLevel() == 1)
                {
                    mPlayCombatID0 = info.GetReward;
                    if (HRLogicPlotDialogue.GetInstance().PlayPlotDialogue(mPlayCombatID, PublicClass.PLOTDIALOGUEEVENTTYPE.CombatCallNPC, "WaitTimeShowNpc") == true)
                    {
                        mType0 = PublicClass.COMBATTYPE.Player;
                        HRLogicCombat.GetInstance().SetmResult(true);
                    }
                    else
                    {
                        mType0 = PublicClass.COMBATTYPE.Player;
                        HRLogicCombat.GetInstance().SetmResult(true);
                        WaitTimeShowNpc();
                    }
                }
                else
                {
                    OnPlayCombatClicked();
                }

            }
            else
            {
                OnPlayCombatClicked();
            }
        }
        else
        {
            OnPlayCombatClicked();
        }
    }
    
    /// <summary>
    /// Waits the time show npc.
    /// </summary>
    private void WaitTimeShowNpc()
    {
        SetPosReset(true);
        
        // Places and initializes every card of this battle whose OutOfTheWay is GETOUT. If at
        // least one is found, the start of combat waits 1 s; otherwise it starts immediately.
        List<PublicClass.CombatCard> list = HRLogicCombat.GetInstance().GetmListCardAll(mPlayCombatID);
        float time = 0;
        for (int j = 0, max = list.Count; j < max; j++)
        {
            if (list[j].OutOfTheWay == (int)PublicClass.COMBATCARDSTATUS.GETOUT)
            {
                StartCoroutine(LoadPrefabByClass(list[j], j, mPlayCombatID, true));
                time = 1f;
            }

        }
        StartCoroutine(WaitTimeOnPlayCombatClicked(time));
    }

    private IEnumerator WaitTimeOnPlayCombatClicked(float times)
    {
        yield return new WaitForSeconds(times);
        OnPlayCombatClicked();
    }

    private void OnPlayCombatClicked()
    {
        // Same gate as BeforWaitTimeShowNpc, but with a CombatMonsterStart dialogue whose callback
        // is OnPlayCombatClickedAftePlay. mPlayCombatID0 is set to GetReward on the first-time
        // level-1 NomerMonster path and to mPlayCombatID when the battle has no combat config; on
        // other paths it keeps its earlier value.
        SetAllBackShowfalse();
        PublicClass.CombatBase info = HRXmlCombat.GetInstance().GetCombatBaseForID(mPlayCombatID);
        if (info != null)
        {
            PublicClass.COMBATTYPE type = HRLogicCombat.GetInstance().GetmType();
            mType0 = HRLogicCombat.GetInstance().GetmType();
            if (type == PublicClass.COMBATTYPE.NomerMonster)
            {
                if (HRLogicCombat.GetInstance().GetmIsFirst() && HRLogicCombat.GetInstance().GetmLevel() == 1)
                {
                    mPlayCombatID0 = info.GetReward;
                    if (HRLogicPlotDialogue.GetInstance().PlayPlotDialogue(mPlayCombatID, PublicClass.PLOTDIALOGUEEVENTTYPE.CombatMonsterStart, "OnPlayCombatClickedAftePlay") == true)
                    {
                        mType0 = PublicClass.COMBATTYPE.Player;
                        HRLogicCombat.GetInstance().SetmResult(true);
                    }
                    else
                    {
                        mType0 = PublicClass.COMBATTYPE.Player;
                        HRLogicCombat.GetInstance().SetmResult(true);
                        OnPlayCombatClickedAftePlay();
                    }
                }
                else
                {
                    OnPlayCombatClickedAftePlay();
                }

            }
            else { OnPlayCombatClickedAftePlay(); }
        }
        else
        {
            mPlayCombatID0 = mPlayCombatID;
            PublicClass.COMBATTYPE type = HRLogicCombat.GetInstance().GetmType();
            mType0 = HRLogicCombat.GetInstance().GetmType();
            if (type == PublicClass.COMBATTYPE.NomerMonster)
            {
                if (HRLogicCombat.GetInstance().GetmIsFirst() && HRLogicCombat.GetInstance().GetmLevel() == 1)
                {
                    if (HRLogicPlotDialogue.GetInstance().PlayPlotDialogue(mPlayCombatID, PublicClass.PLOTDIALOGUEEVENTTYPE.CombatMonsterStart, "OnPlayCombatClickedAftePlay") == true)
                    {
                    }
                    else
                    {
                        OnPlayCombatClickedAftePlay();
                    }
                }
                else
                {
                    OnPlayCombatClickedAftePlay();
                }
            }
            else { OnPlayCombatClickedAftePlay(); }
        }
    }

    /// <summary>
    /// Raises the play combat clicked afte play event.
    /// </summary>
    private void OnPlayCombatClickedAftePlay()
    {
        // Non-NomerMonster types always request the combat list with ID mPlayCombatID0 and the
        // live type. NomerMonster requests it with mType0 only when mPlayCombatID0 is nonzero, and
        // otherwise plays the news already held. The reply chain is OnPlayCombatClickedBack, then
        // the news request, then BeginPlayCombat.
        PublicClass.COMBATTYPE type = HRLogicCombat.GetInstance().GetmType();
        if (type != PublicClass.COMBATTYPE.NomerMonster)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicCombat.GetInstance().SendCombatListGet(mPlayCombatID0, type, "OnPlayCombatClickedBack");
        }
        else
        {
            if (mPlayCombatID0 != 0)
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicCombat.GetInstance().SendCombatListGet(mPlayCombatID0, mType0, "OnPlayCombatClickedBack");
            }
            else
            {
                BeginPlayCombat();
            }
        }
    }

    /// <summary>
    /// Returns the play combat clicked.
    /// </summary>
    private void OnPlayCombatClickedBack()
    {
        // Backs are hidden again before the news list is requested for the combat ID from the
        // previous reply; BeginPlayCombat runs when it arrives.
        SetAllBackShowfalse();
        int combatListID = HRLogicCombat.GetInstance().GetmCombatID();
        HRLogicCombat.GetInstance().SendCombatNewsListGetStart(combatListID, "BeginPlayCombat");
    }

    /// <summary>
    /// 重出卡牌
    /// </summary>
    private void ResetRoleActive()
    {
        // Reloads every card of the ID-less list, fully initialized. Existing slot objects are
        // reused, so each card is refreshed to the state the record starts from.
        List<PublicClass.CombatCard> list = HRLogicCombat.GetInstance().GetmListCardAll();
        for (int j = 0, max = list.Count; j < max; j++)
        {
            StartCoroutine(LoadPrefabByClass(list[j], j, mPlayCombatID, true, true));
        }
    }


    /// <summary>
    /// Returns the play combat clicked back.
    /// </summary>
    private void BeginPlayCombat()
    {
        List<PublicClass.CombatNews> listall = new List<PublicClass.CombatNews>();
        listall = (HRLogicCombat.GetInstance().GetmDicAllNews());
        SetAllBackShowfalse();
        // Neither step is awaited. The card coroutines and PlayListCombatNews run side by side,
        // and PlayListCombatNews waits only for the load flag and mPause.
        ResetRoleActive();
        StartCoroutine(PlayListCombatNews(listall));
    }

    /// <summary>
    /// Returns the play combat clicked.
    /// </summary>
    private void OnReplayCombatClicked()
    {
        // The time scale changes only when GetmFast0 is exactly 1, 2 or 3; any other value leaves
        // it unchanged. Setup for battle ID 0 and playback then start together without waiting on
        // each other.
        float fast = HRLogicCombat.GetInstance().GetmFast0();
        if (fast == 1f)
        {
            Time.timeScale = 1f;
        }
        else if (fast == 2f)
        {
            Time.timeScale = 2f;
        }
        else if (fast == 3f)
        {
            Time.timeScale = 3f;
        }
        StartCoroutine(SetMonsterIDAndPlay(0));
        BeginPlayCombat();
    }

    /// <summary>
    /// Counts the waves whose playback has started. It is 0 during setup of the first wave and is
    /// raised by PlayListCombatNews before each playback, so after wave n it equals n and
    /// mListPlayID[mPlayCout] is the next wave. With three IDs, the wave after the first is index
    /// 1.
    /// </summary>
    public int mPlayCout = 0;//已经完成几波战斗

    /// <summary>
    /// ID and type sent with the combat list request in OnPlayCombatClickedAftePlay. mType0 is
    /// overwritten to Player on the first-time level-1 NomerMonster paths.
    /// </summary>
    private int mPlayCombatID0 = 0;
    private PublicClass.COMBATTYPE mType0 = PublicClass.COMBATTYPE.Player;
    public bool IsMove;
    /// <summary>
    /// True while the bottom group walks forward. UpdateCameraFollowPlayer follows only while it is
    /// set, and PlayRoleMoveToTagerBack0 and SetCameraStop clear it.
    /// </summary>
    private bool mMoveCameraFlag;
    /// <summary>
    /// The bottom group's parent, its start y plus mMoveZ, and the camera position last read for
    /// alignment.
    /// </summary>
    private Transform mTranPlayer;
    private float mPlayerPosY;
    private Vector3 mCameraPos;
    /// <summary>
    /// Battle IDs of all waves, read again from HRLogicCombat before each use.
    /// </summary>
    public List<int> mListPlayID = new List<int>();

    /// <summary>
    /// Plays the list combat news.
    /// </summary>
    /// <returns>The list combat news.</returns>
    private IEnumerator PlayListCombatNews(List<PublicClass.CombatNews> list0)
    {
        // Playback waits for both loading and mPause, so a call made before WiteLoadOver has
        // finished is held here.
        while (GetLoadOverFlag() != true || mPause == true)
        {
            yield return 1;
        }
        // Bottom cards get blood bars and lose any death display; top cards only get blood bars.
        Transform tran = mButton.transform;
        {
            for (int i = 0, max = tran.childCount; i < max; ++i)
            {
                GameObject obj = PublicFunction.FindChildByNameInTager(tran.GetChild(i).gameObject, "0");
                if (obj != null)
                {
                    SelfCombatPlayer script = obj.GetComponent<SelfCombatPlayer>();
                    if (script != null)
                    {
                        script.SetBloodSpriteActive(true);
                        script.CloseDeathShow();
                    }
                }
            }
        }
        tran = mTop.transform;
        {
            for (int i = 0, max = tran.childCount; i < max; ++i)
            {
                GameObject obj = PublicFunction.FindChildByNameInTager(tran.GetChild(i).gameObject, "0");
                if (obj != null)
                {
                    SelfCombatPlayer script = obj.GetComponent<SelfCombatPlayer>();
                    if (script != null)
                    {
                        script.SetBloodSpriteActive(true);
                    }
                }
            }
        }

        PlayRoleAngry(true);
        float time = 0;
        // Raised before the round loop, so for the rest of this coroutine mPlayCout is the 1-based
        // number of the wave being played.
        mPlayCout += 1;
        // When the wave has combat config, the record passed in is replaced:
        // "XML/base_combat_<CombatID>.xml" is parsed, the list object passed in is cleared, and
        // the news parsed by HRXmlCombat is used instead.
        PublicClass.CombatBase info = HRXmlCombat.GetInstance().GetCombatBaseForID(mPlayCombatID);
        if (info != null)
        {
            yield return StartCoroutine(HRXmlCombat.GetInstance().ReadXmlDataAsync3("XML/base_combat_" + info.CombatID + ".xml"));
            list0.Clear();
            list0 = HRXmlCombat.GetInstance().GetmDicAllNews();
        }
        // The playing flag is set only after the record is final. JumpCombatPlay refuses to skip
        // while the flag is false, and it reuses this same parsed record.
        HRLogicCombat.GetInstance().SetmIsPlaying(true);
        // Buff effect assets for every entry are loaded before the first round, so rounds do not
        // pause to load them.
        yield return StartCoroutine(GetBuffEffect(list0));
        PublicClass.COMBATTYPE type = HRLogicCombat.GetInstance().GetmType();
        // These six types wait one extra second before the first round.
        if (type == PublicClass.COMBATTYPE.Arena || type == PublicClass.COMBATTYPE.DVD || type == PublicClass.COMBATTYPE.Fiend || type == PublicClass.COMBATTYPE.Plunder || type == PublicClass.COMBATTYPE.Tournament || type == PublicClass.COMBATTYPE.TreeMonster)
        {
            yield return new WaitForSeconds(1);
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        for (int i = 0, max = list0.Count; i < max; i++)
        {
            PublicClass.CombatNews CombatNewsTest0 = (list0[i]);
            // Each entry posts its round number for the UI; the attacker's card is then found by
            // camp group and attack position.
            NotificationCenter.DefaultCenter().PostNotification(this, "OnSendShowPlayRound", CombatNewsTest0.Round);
            SelfCombatPlayer script = null;
            GameObject obj = null;
            script = null;
            if (CombatNewsTest0.Attacker.Camp == (int)(PublicClass.COMBATSIDE.SIDE_BODY))
            {
                obj = PublicFunction.FindChildByNameInTager(mButton, CombatNewsTest0.Attacker.AttackPosion.ToString());
            }
            else
            {
                obj = PublicFunction.FindChildByNameInTager(mTop, CombatNewsTest0.Attacker.AttackPosion.ToString());
            }
            if (obj != null)
            {
                script = obj.GetComponentInChildren<SelfCombatPlayer>();
            }
            else
            {
                // A missing attacker slot is only logged, with the entry index and the position.
                Debug.LogError("i = " + i);
                Debug.LogError("AttackPosion = " + CombatNewsTest0.Attacker.AttackPosion.ToString());
            }
            //播放攻击者卡牌出现动作
            //播放攻击者卡牌攻击
            if (CombatNewsTest0.ListAttacked.Count > 0)
            {
                // Skill 30008 used by a card with show ID 99998 is rewritten to 30076 in the entry
                // itself. The asset preload, angry check, effect config and effect playback that
                // follow all see 30076.
                if (CombatNewsTest0.Attacker.Skill == 30008 && script.mCombatCard.CardShowID ==  99998)
                {
                    CombatNewsTest0.Attacker.Skill = 30076;
                }
                // The skill's effect images and sounds are loaded before anything is shown, and
                // the buffs carried into the turn are applied before the attack.
                yield return StartCoroutine(GetNeedEffectBySkillID(CombatNewsTest0.Attacker.Skill, script.mCombatCard.CardShowID));
                script.UpdataOldBuffWhenStart(CombatNewsTest0.Attacker.buff);
                bool skillshow = false;
                // An angry skill, as judged by JudgeIsAngrySkill, first plays the pre-skill effect
                // and shows the skill name over the card for one second; the label is destroyed
                // after that second.
                if (JudgeIsAngrySkill(CombatNewsTest0.Attacker.Skill) == true)
                {
                    skillshow = true;
                    script.SetPlaySkillEffectBefore();
                    GameObject skillshowobj = null;
                    skillshowobj = ShowSkillNameNomal(CombatNewsTest0.Attacker.Skill, script.mTexture.gameObject);
                    Destroy(skillshowobj, 1f);
                    yield return new WaitForSeconds(1f);
                }

                // The attacker's approach runs first and is waited out. The hand animation starts
                // next, and its time is not waited separately.
                time = PlayAttackSkillType(CombatNewsTest0, script);
                yield return new WaitForSeconds(time);
                time = PlayAttackSkillAnimation(CombatNewsTest0, script);
                // Voice lines come from the card's image ID: a random attack voice for normal
                // skills, or a random angry voice after a shown angry skill. Empty lists play
                // nothing.
                PublicClass.CardSound sound = HRXmlCombat.GetInstance().GetCardSoundForID(script.ReturnImageIDByShowID(script.mCombatCard.CardShowID));
                if (sound != null)
                {
                    if (skillshow == false)
                    {
                        //攻击音效
                        int index = NGUITools.RandomRange(0, sound.AtkSound.Count - 1);
                        if (sound.AtkSound.Count > 0)
                            HRMusicManager.GetInstance().PlayVoice(sound.AtkSound[index]);
                    }
                    else
                    {
                        //大招音效
                        int index = NGUITools.RandomRange(0, sound.AngrySound.Count - 1);
                        if (sound.AngrySound.Count > 0)
                            HRMusicManager.GetInstance().PlayVoice(sound.AngrySound[index]);
                    }

                }

                //被攻击者-----------------------
                if (CountAttackerNews(CombatNewsTest0) == false)
                {
                    // When the attacker is not also one of the targets, its own angry value from
                    // the entry is shown here; when it is a target, this step is skipped.
                    script.SetAngryShowSelf(CombatNewsTest0.Attacker);
                }

                //播放攻击效果
                time = PlayAttackSpellSkill(CombatNewsTest0, script);
                // Spell and effect start together. When the skill has effect config, targets are
                // hit one after another, TimeEach apart, and the wait becomes TimeWait.
                time = PlayAttackSkillEffect(CombatNewsTest0, script);
                PublicClass.CombatEffect skillinfo = HRXmlCombat.GetInstance().GetCombatEffectForID(CombatNewsTest0.Attacker.Skill);
                if (skillinfo != null)
                {
                    yield return StartCoroutine(PlayAttackedSkillEffect(CombatNewsTest0, script, skillinfo.TimeEach));
                    time = skillinfo.TimeWait;
                }
                // The wait after the hits is at least 1.2 s: a TimeWait of 0.5 waits 1.2 s, and a
                // TimeWait of 2 waits 2 s.
                if (time <= 1.2f)
                {
                    time = 1.2f;
                }
                yield return new WaitForSeconds(time);


                time = 0;
                // New buffs are shown, and the longest buff time is kept. Times 0.3 and 0.8 give a
                // wait of 0.8 + 0.1 = 0.9 s after the motion blur is turned off.
                for (int j = 0, max0 = CombatNewsTest0.Attacker.buffNew.Count; j < max0; j++)
                {
                    float timenew = script.ShowDefenceBuff(CombatNewsTest0.Attacker.buffNew[j].ToString());
                    if (timenew >= time)
                    {
                        time = timenew;
                    }
                }
                script.UpdataNewBuffWhenStart(CombatNewsTest0.Attacker.buffNew);
                MotionBlur mo = mCamera.GetComponentInChildren<MotionBlur>();
                if (mo != null)
                {
                    mo.enabled = false;
                }
                //显示结束状态
                yield return new WaitForSeconds(time + 0.1f);
                // The move-back time is waited at the end of the entry, after the damage count has
                // been posted.
                time = script.ShowAtteckMoveBack();
            }
            else
            {
                //播放buff
                time = PlayAttackBuff(CombatNewsTest0);
                // An entry with no targets is a buff tick. Numbers are shown on the attacker, and
                // its old and new buff IDs, in that order, are merged into one list that replaces
                // the card's buff state.
                List<int> listAll = new List<int>();
                {
                    for (int j = 0, max0 = CombatNewsTest0.Attacker.buff.Count; j < max0; j++)
                    {
                        listAll.Add(CombatNewsTest0.Attacker.buff[j]);
                    }
                }

                {
                    for (int j = 0, max0 = CombatNewsTest0.Attacker.buffNew.Count; j < max0; j++)
                    {
                        listAll.Add(CombatNewsTest0.Attacker.buffNew[j]);
                    }
                }
                script.UpdataAllBuffWhenEnd(listAll);

            }
            // A damage total is considered after every entry; the helper decides which entries
            // count.
            PlayAttackedSkillHarmCount(CombatNewsTest0);
            yield return new WaitForSeconds(time);
        }
        // After the last entry the playing flag is cleared, the last-get UI is notified, and 0.2 s
        // later the next wave or the settlement is chosen.
        HRLogicCombat.GetInstance().SetmIsPlaying(false);
        NotificationCenter.DefaultCenter().PostNotification(this, "ShowLastGet");
        StartCoroutine(PlayNextCombat(0.2f));
        yield return 1;

    }

    /// <summary>
    /// 跳关脚本
    /// </summary>
    private void JumpCombatPlay()
    {
        // Battles 9901, 9902 and 9904 are not skipped in place. Normal speed is restored, the
        // sunny panel plays, and two seconds later the role-create scene opens.
        if (mPlayCombatID == 9901 || mPlayCombatID == 9902 || mPlayCombatID == 9904)
        {
            Time.timeScale = 1;
            StartCoroutine(HRSceneManager.GetInstance().DelayPlayPanelSunny());
            StartCoroutine(WaitSunnyPlay());
        }
        else
        {
            // Outside test mode, a first-time NomerMonster battle cannot be skipped, and neither
            // can a battle that is not currently playing. Both cases only show a localized
            // warning.
            if(HRLogicLogin.GetInstance().GetCurrentGameTestMode() != true)
            {
                if (HRLogicCombat.GetInstance().GetmIsFirst() && HRLogicCombat.GetInstance().GetmType() == PublicClass.COMBATTYPE.NomerMonster)
                {
                    string total = PLocalization.Localize("UICombatIsFirst");
                    HRSceneManager.GetInstance().AddDisplayWarmingText(total);
                    return;
                }
            }

            if (HRLogicCombat.GetInstance().GetmIsPlaying() == false)
            {
                string total = PLocalization.Localize("UICombatIsNoPlaying");
                HRSceneManager.GetInstance().AddDisplayWarmingText(total);
                return;
            }
            else
            {
                HRLogicCombat.GetInstance().SetmIsPlaying(false);
            }
            // Stopping every coroutine cancels the playback mid-entry, and the whole record is
            // then applied at once. The config check mirrors playback, so the same parsed record
            // is used.
            StopAllCoroutines();
            List<PublicClass.CombatNews> listall = new List<PublicClass.CombatNews>();
            listall = (HRLogicCombat.GetInstance().GetmDicAllNews());
            PublicClass.CombatBase info = HRXmlCombat.GetInstance().GetCombatBaseForID(mPlayCombatID);
            if (info != null)
            {
                listall.Clear();
                listall = HRXmlCombat.GetInstance().GetmDicAllNews();
            }
            // For each entry, every target's hurt is applied through CountAllHurtBlood, or the
            // attacker's own change when there are no targets. time0 keeps the out value from the
            // last call only.
            float time0 = 0;
            for (int i = 0, max = listall.Count; i < max; i++)
            {
                PublicClass.CombatNews CombatNewsTest0 = listall[i];
                List<PublicClass.AttackedNews> listed0 = new List<PublicClass.AttackedNews>();
                listed0 = CombatNewsTest0.ListAttacked;
                if (listed0.Count > 0)
                {
                    for (int j = 0, max0 = listed0.Count; j < max0; j++)
                    {
                        GameObject obj = null;
                        if (listed0[j].Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
                        {
                            obj = PublicFunction.FindChildByNameInTager(mButton, listed0[j].AttackPosion.ToString());
                        }
                        else
                        {
                            obj = PublicFunction.FindChildByNameInTager(mTop, listed0[j].AttackPosion.ToString());
                        }
                        if (obj != null)
                        {
                            SelfCombatPlayer script1 = obj.GetComponentInChildren<SelfCombatPlayer>();
                            script1.CountAllHurtBlood(listed0[j], out time0);

                        }
                    }
                }
                else
                {
                    GameObject obj = null;
                    if (CombatNewsTest0.Attacker.Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
                    {
                        obj = PublicFunction.FindChildByNameInTager(mButton, CombatNewsTest0.Attacker.AttackPosion.ToString());
                    }
                    else
                    {
                        obj = PublicFunction.FindChildByNameInTager(mTop, CombatNewsTest0.Attacker.AttackPosion.ToString());
                    }
                    SelfCombatPlayer script = obj.GetComponentInChildren<SelfCombatPlayer>();
                    script.CountAllHurtBlood(CombatNewsTest0.Attacker, out time0);
                }
            }
            // Positions 1 to 6 of both groups then refresh their blood display and reset their
            // card positions.
            for (int i = (int)PublicClass.COMBATROLEPOSITION.POS_1; i <= (int)PublicClass.COMBATROLEPOSITION.POS_6; i++)
            {
                GameObject obj = null;
                obj = PublicFunction.FindChildByNameInTager(mButton, i.ToString());
                if (obj != null)
                {
                    SelfCombatPlayer script = obj.GetComponentInChildren<SelfCombatPlayer>();
                    if (script != null)
                    {
                        script.PlayAllBloodShow();
                        script.ResetCardPos();
                    }
                }
                obj = PublicFunction.FindChildByNameInTager(mTop, i.ToString());
                if (obj != null)
                {
                    SelfCombatPlayer script = obj.GetComponentInChildren<SelfCombatPlayer>();
                    if (script != null)
                    {
                        script.PlayAllBloodShow();
                        script.ResetCardPos();
                    }
                }
            }
            NotificationCenter.DefaultCenter().PostNotification(this, "ShowLastGet2");
            // The next step waits 0.8 s plus that last time, for example 1.3 s when the last call
            // reported 0.5.
            StartCoroutine(PlayNextCombat(0.8f + time0));
        }
    }

    /// <summary>
    /// Plays the combat monster end.
    /// </summary>
    private void PlayCombatMonsterEnd()
    {
        // Continuation after the monster-end dialogue started in WaitShowTalkCallNPC: the wave
        // list is read again and wave mPlayCout is set up.
        mListPlayID = HRLogicCombat.GetInstance().GetmBattleListID();
        StartCoroutine(SetMonsterIDAndPlay(mListPlayID[mPlayCout]));
    }

    /// <summary>
    /// Plays the next combat.
    /// </summary>
    IEnumerator PlayNextCombat(float time0)
    {
        // Objects named "dead" are removed from the first child of PanelBackEffect. Destroy takes
        // effect at the end of the frame, so the index loop over the children is not disturbed.
        yield return new WaitForSeconds(time0);
        {
            for (int i = 0, max = mPanelBackEffect.transform.GetChild(0).childCount; i < max; ++i)
            {
                GameObject obj = mPanelBackEffect.transform.GetChild(0).GetChild(i).gameObject;
                if (obj != null)
                {
                    if (obj.name == "dead")
                    {
                        Destroy(obj);
                    }
                }
            }
        }
        mListPlayID = HRLogicCombat.GetInstance().GetmBattleListID();
        // Another wave follows only when the list holds more IDs than waves played and the result
        // is a win; three IDs with mPlayCout 1 start mListPlayID[1]. First-time runs first bring
        // on the GETOUT_NOMAL cards of the finished battle, waiting 1 s when there are any, and
        // then play a dialogue.
        if (mListPlayID != null && mListPlayID.Count > mPlayCout && HRLogicCombat.GetInstance().GetmResult() == true)
        {
            if (HRLogicCombat.GetInstance().GetmIsFirst() == true)
            {
                List<PublicClass.CombatCard> list0 = HRLogicCombat.GetInstance().GetmListCardAll(mPlayCombatID);
                float time = 0;
                for (int j = 0, max = list0.Count; j < max; j++)
                {
                    if (list0[j].OutOfTheWay == (int)PublicClass.COMBATCARDSTATUS.GETOUT_NOMAL)
                    {
                        time = 1f;
                        StartCoroutine(LoadPrefabByClass(list0[j], j, mPlayCombatID, true));
                    }

                }
                StartCoroutine(WaitShowTalkCallNPC(time));
            }
            else
            {
                StartCoroutine(SetMonsterIDAndPlay(mListPlayID[mPlayCout]));
            }

        }
        else
        {
            // With no wave left, a first-time level-1 win plays an end dialogue before
            // PlayListCombatNewsReturn: CombatMonsterEnd keyed on 9904 for that battle, CombatEnd
            // keyed on the copy otherwise. When no dialogue starts, or in any other case, the
            // return runs at once.
            if (HRLogicCombat.GetInstance().GetmIsFirst() && HRLogicCombat.GetInstance().GetmLevel() == 1 && HRLogicCombat.GetInstance().GetmResult() == true)
            {
                if (mPlayCombatID == 9904)
                {
                    if (HRLogicPlotDialogue.GetInstance().PlayPlotDialogue(9904, PublicClass.PLOTDIALOGUEEVENTTYPE.CombatMonsterEnd, "PlayListCombatNewsReturn") == true)
                    {
                            
                    }
                    else
                    {
                        PlayListCombatNewsReturn();
                    }
                }
                else
                {
                    if (HRLogicPlotDialogue.GetInstance().PlayPlotDialogue(HRLogicCombat.GetInstance().GetmCopy(), PublicClass.PLOTDIALOGUEEVENTTYPE.CombatEnd, "PlayListCombatNewsReturn") == true)
                    {

                    }
                    else
                    {
                        PlayListCombatNewsReturn();
                    }
                }
            }
            else
            {
                PlayListCombatNewsReturn();
            }
        }
    }

    /// <summary>
    /// Waits the show talk call NPC.
    /// </summary>
    /// <returns>The show talk call NPC.</returns>
    IEnumerator WaitShowTalkCallNPC(float time0)
    {
        yield return new WaitForSeconds(time0);
        // mListPlayID[mPlayCout - 1] is the wave just played, because mPlayCout was raised when
        // its playback started. The next wave runs from the dialogue callback
        // PlayCombatMonsterEnd, or at once when no dialogue starts.
        if ( HRLogicPlotDialogue.GetInstance().PlayPlotDialogue(mListPlayID[mPlayCout - 1], PublicClass.PLOTDIALOGUEEVENTTYPE.CombatMonsterEnd, "PlayCombatMonsterEnd") == true)
        {
        }
        else
        {
            StartCoroutine(SetMonsterIDAndPlay(mListPlayID[mPlayCout]));
        }
    }

    /// <summary>
    /// Waits the sunny play.
    /// </summary>
    /// <returns>The sunny play.</returns>
    IEnumerator WaitSunnyPlay()
    {
        // The two seconds let the sunny panel play before the role-create scene opens.
        yield return new WaitForSeconds(2f);
        ZalveFen.GTSceneManager.GetInstance().GotoScene(typeof(HRSceneRoleCreate), ZalveFen.PANELTYPE.PanelMainUI);
    }

    /// <summary>
    /// Plays the list combat news return.
    /// </summary>
    private void PlayListCombatNewsReturn()
    {
        // Battle 9904 leads to role creation instead of a settlement. For other battles,
        // NomerMonster, SpecialMonster, Panda and TreeMonster first report the result to
        // HRLogicDuplicate, and then the settlement panel is chosen by type.
        if (mPlayCombatID == 9904)
        {
            Time.timeScale = 1;
            StartCoroutine(HRSceneManager.GetInstance().DelayPlayPanelSunny());
            StartCoroutine(WaitSunnyPlay());
        }
        else
        {
            mType = HRLogicCombat.GetInstance().GetmType();
            if (mType == PublicClass.COMBATTYPE.NomerMonster || mType == PublicClass.COMBATTYPE.SpecialMonster || mType == PublicClass.COMBATTYPE.Panda || mType == PublicClass.COMBATTYPE.TreeMonster)
            {
                HRLogicDuplicate.GetInstance().BackCombat(HRLogicCombat.GetInstance().GetmResult());
            }
            

            // HRSceneCombatSettlementCopy serves ActivityMonster, NomerMonster, SpecialMonster,
            // Testtower (after the trial tower is told the result) and Panda.
            // HRSceneCombatSettlementPVP serves Arena, Plunder and Tournament, and an existing one
            // is moved back to the origin instead of opening another. Fiend and TreeMonster get
            // HRSceneCombatSettlementResult, DVD gets its own panel, and other types open nothing.
            if (mType == PublicClass.COMBATTYPE.ActivityMonster)
            {
                ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementCopy), ZalveFen.PANELTYPE.PanelBox);
            }
            else if (mType == PublicClass.COMBATTYPE.Arena)
            {
                GTScene scene = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatSettlementPVP));
                if (scene == null)
                {
                    ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementPVP), ZalveFen.PANELTYPE.PanelBox);
                }
                else
                {
                    scene.transform.localPosition = new Vector2(0, 0);
                }
            }
            else if (mType == PublicClass.COMBATTYPE.Fiend)
            {
                ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementResult), ZalveFen.PANELTYPE.PanelBox);
            }
            else if (mType == PublicClass.COMBATTYPE.NomerMonster)
            {
                ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementCopy), ZalveFen.PANELTYPE.PanelBox);
            }
            else if (mType == PublicClass.COMBATTYPE.SpecialMonster)
            {
                ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementCopy), ZalveFen.PANELTYPE.PanelBox);
            }
            else if (mType == PublicClass.COMBATTYPE.Plunder)
            {
                GTScene scene = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatSettlementPVP));
                if (scene == null)
                {
                    ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementPVP), ZalveFen.PANELTYPE.PanelBox);
                }
                else
                {
                    scene.transform.localPosition = new Vector2(0, 0);
                }
            }
            else if (mType == PublicClass.COMBATTYPE.Testtower)
            {
                HRLogicTrialTower.GetInstance().AssignEnterTrialTowerType(HRLogicCombat.GetInstance().GetmResult());
                ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementCopy), ZalveFen.PANELTYPE.PanelBox);
            }
            else if (mType == PublicClass.COMBATTYPE.Tournament)
            {
                GTScene scene = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombatSettlementPVP));
                if (scene == null)
                {
                    ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementPVP), ZalveFen.PANELTYPE.PanelBox);
                }
                else
                {
                    scene.transform.localPosition = new Vector2(0, 0);
                }
            }
            else if (mType == PublicClass.COMBATTYPE.TreeMonster)
            {
                ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementResult), ZalveFen.PANELTYPE.PanelBox);
            }
            else if (mType == PublicClass.COMBATTYPE.DVD)
            {
                ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementDVD), ZalveFen.PANELTYPE.PanelBox);
            }
            else if (mType == PublicClass.COMBATTYPE.Panda)
            {
                ZalveFen.GTSceneManager.GetInstance().ShowScene(typeof(HRSceneCombatSettlementCopy), ZalveFen.PANELTYPE.PanelBox);
            }
        }
        
    }

    /// <summary>
    /// Sets the role move.
    /// </summary>
    /// <returns>The role move time.</returns>
    /// <param name="active">If set to <c>true</c> active.</param>
    private float PlayRoleMove(bool active)
    {
        // Applies the move state to every bottom card and shows fashion only while not moving. The
        // returned time is that of the last card found in child order, not the longest: 1.0, 1.5
        // and 0.8 yield 0.8.
        float time = 0f;
        IsMove = active;
        Transform tran = mButton.transform;
        for (int i = 0, max = tran.childCount; i < max; ++i)
        {
            GameObject obj = PublicFunction.FindChildByNameInTager(tran.GetChild(i).gameObject, "0");
            if (obj != null)
            {
                SelfCombatPlayer script = obj.GetComponent<SelfCombatPlayer>();
                if (script !=null)
                {
                    time = script.SetBloodSpriteActiveAndRoleMove(active);
                    script.SetBackShow(false);
                    script.SetFashionActive(!active);
                    
                }
            }
        }
        
        return time;
    }

    /// <summary>
    /// 播放魔王头像震动
    /// </summary>
    /// <param name="active"></param>
    private void PlayRoleAngry(bool active)
    {
        // Shows or hides the angry display on every card of both groups.
        Transform tran = mButton.transform;
        for (int i = 0, max = tran.childCount; i < max; ++i)
        {
            GameObject obj = PublicFunction.FindChildByNameInTager(tran.GetChild(i).gameObject, "0");
            if (obj != null)
            {
                SelfCombatPlayer script = obj.GetComponent<SelfCombatPlayer>();
                if (script != null)
                {
                    script.ShowWhenMoveHiddenAngry(active);
                }
            }
        }
        tran = mTop.transform;
        for (int i = 0, max = tran.childCount; i < max; ++i)
        {
            GameObject obj = PublicFunction.FindChildByNameInTager(tran.GetChild(i).gameObject, "0");
            if (obj != null)
            {
                SelfCombatPlayer script = obj.GetComponent<SelfCombatPlayer>();
                if (script != null)
                {
                    script.ShowWhenMoveHiddenAngry(active);
                }
            }
        }
    }

    /// <summary>
    /// Shows all role bac.
    /// </summary>
    /// <param name="active">Active.</param>
    private void ShowAllRoleBackActive(bool active)
    {
        // Toggles the backs of bottom cards only.
        Transform tran = mButton.transform;
        for (int i = 0, max = tran.childCount; i < max; ++i)
        {
            GameObject obj = PublicFunction.FindChildByNameInTager(tran.GetChild(i).gameObject, "0");

            if (obj != null)
            {
                SelfCombatPlayer script = obj.GetComponent<SelfCombatPlayer>();
                if (script != null)
                {
                    script.SetBackShow(active);
                }
            }
        }
    }

    /// <summary>
    /// Sets the role move time.
    /// </summary>
    private void SetRoleMoveTime()
    {

    }


    /// <summary>
    /// Sets the role move all time.
    /// </summary>
    private void SetRoleMoveAllTime()
    {
        if (IsMove == true)
        {

        }
    }

    /// <summary>
    /// 播放角色移动到目标的位置
    /// </summary>
    private void PlayRoleMoveToTager()
    {
        // Cards start their own move first, the group tween starts after the time returned for
        // them, and camera follow is switched on.
        float time = PlayRoleMove(true);
        mMoveCameraFlag = true;
        StartCoroutine(WatiTimeForPlayRoleMoveToTager(time));
        
    }

    /// <summary>
    /// Plaies the monster dispear.
    /// </summary>
    private void PlayMonsterDispear()
    {
        StartCoroutine(SetMonsterDisPear(0.5f));
    }

    /// <summary>
    /// Wati the time for play role move to tager.
    /// </summary>
    /// <returns>The time for play role move to tager.</returns>
    /// <param name="time">Time.</param>
    IEnumerator WatiTimeForPlayRoleMoveToTager(float time)
    {
        // Reuses or adds a TweenPosition on the bottom group's parent and moves it from its
        // current y up by (2560 - design height) / 3, for example from -512 to 0 on a 768x1024
        // screen. The duration is 3 * GetmFast seconds.
        yield return new WaitForSeconds(time);
        TweenPosition twp = mButton.transform.parent.GetComponent<TweenPosition>();
        if (twp == null)
        {
            twp = mButton.transform.parent.gameObject.AddComponent<TweenPosition>();
        }
        twp.ignoreTimeScale = false;
        Vector3 olPos0 = mButton.transform.parent.localPosition;
        twp.from = olPos0;
        twp.ignoreTimeScale = false;
        if (mPlayCout < 0)
        {
            twp.to = new Vector3(olPos0.x, -mMoveZ + (2560f - mScreenY * 768f / mScreenX) / 3, olPos0.z);
        }
        else
        {
            twp.to = new Vector3(olPos0.x, olPos0.y + (2560f - mScreenY * 768f / mScreenX) / 3, olPos0.z);
        }
        twp.duration = 3 * HRLogicCombat.GetInstance().GetmFast();
        twp.ResetToBeginning();
        twp.enabled = true;
        twp.Play(true);
        // When the tween finishes, NGUI sends PlayRoleMoveToTagerBack to this gameObject, which
        // brings on the top cards and leads into combat.
        twp.callWhenFinished = "PlayRoleMoveToTagerBack";
        twp.eventReceiver = gameObject;
        // The front layer slides down over the same duration.
        SetMapLoading2Move();
        // The camera gets its own tween of the same step only when mPlayCout is 0. Its empty
        // callback name means nothing is called when that tween ends.
        if (mPlayCout == 0)
        {
            TweenPosition twpc = HRSceneManager.GetInstance().GetMainCamera().transform.GetComponent<TweenPosition>();
            if (twpc == null)
            {
                twpc = HRSceneManager.GetInstance().GetMainCamera().transform.gameObject.AddComponent<TweenPosition>();
            }
            twpc.ignoreTimeScale = false;
            Vector3 olPosc0 = twpc.transform.parent.localPosition;
            twpc.from = olPosc0;
            twpc.ignoreTimeScale = false;
            twpc.to = new Vector3(olPosc0.x, olPosc0.y + (2560f - mScreenY * 768f / mScreenX) / 3, olPosc0.z);
            twpc.duration = 3 * HRLogicCombat.GetInstance().GetmFast();
            twpc.ResetToBeginning();
            twpc.enabled = true;
            twpc.Play(true);
            twpc.callWhenFinished = "";
            twpc.eventReceiver = gameObject;
        }
        

    }

    /// <summary>
    /// Sets the monster dis pear.
    /// </summary>
    /// <returns>The monster dis pear.</returns>
    /// <param name="time">Time.</param>
    IEnumerator SetMonsterDisPear(float time)
    {
        while (GetLoadOverFlag() != true)
        {
            yield return 1;
        }

        yield return new WaitForSeconds(time);
        Transform tran = mTop.transform;
        for (int i = 0, max = tran.childCount; i < max; ++i)
        {
            GameObject obj = PublicFunction.FindChildByNameInTager(tran.GetChild(i).gameObject, "0");
            if (obj != null)
            {
                SelfCombatPlayer script = obj.GetComponent<SelfCombatPlayer>();
                if (script != null)
                {
                    script.InitData4();
                }
            }
        }
        PlayRoleMoveToTagerBack();
    }

    /// <summary>
    /// Plays the role move to tager back.
    /// </summary>
    private void PlayRoleMoveToTagerBack()
    {
        // Two coroutines start together: one resets the groups and starts combat after 0.8 s, the
        // other brings on the top cards at once.
        StartCoroutine(PlayRoleMoveToTagerBack0(0.8f));//原版时间0.8f
        StartCoroutine(WatiTimeForPlayCardOut(0));
    }

    /// <summary>
    /// Wait for play card out.
    /// </summary>
    /// <returns></returns>
    IEnumerator WatiTimeForPlayCardOut(float time0)
    {
        // Top slots 1 to 6 are taken in order. A normal card runs InitData2 with 0.1 s before the
        // next; a card with IsBig 1 plays its entrance effect with 0.02 s before the next. Five
        // normal cards therefore start across 0.4 s.
        yield return new WaitForSeconds(time0);
        for (int i = 1; i <= 6; i++)
        {
            GameObject obj = PublicFunction.FindChildByNameInTager(mTop, i.ToString());
            if (obj != null)
            {
                SelfCombatPlayer script = obj.GetComponentInChildren<SelfCombatPlayer>();
                if (script != null)
                {
                    if (script.mCombatCard.IsBig != 1)
                    {
                        StartCoroutine(script.InitData2());
                        yield return new WaitForSeconds(0.1f);
                    }
                    else
                    {
                        script.PlayGetOutEffect2(0);
                        yield return new WaitForSeconds(0.02f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the role move to tager back0.
    /// </summary>
    /// <returns>The role move to tager back0.</returns>
    IEnumerator PlayRoleMoveToTagerBack0(float time0)
    {
        // Anchors are turned off and cards stop moving. After two frames the bottom group's local
        // position is reset and camera follow stops.
        SetPosReset(true);
        PlayRoleMove(false);
        yield return 1;
        yield return 1;
        mButton.transform.localPosition = new Vector3(0, 0, 0);
        mMoveCameraFlag = false;
        mType = HRLogicCombat.GetInstance().GetmType();
        yield return new WaitForSeconds(time0);
        // Except for battles 9901, 9902 and 9904, the five monster types announce the wave for 1.5
        // s. On the last wave they show the boss effect; otherwise they show the copy name with
        // the battle ID, the total wave count and mPlayCout as the wave. With three IDs and
        // mPlayCout 2, the wave to come is the last.
        if (mPlayCombatID != 9901 && mPlayCombatID != 9902 && mPlayCombatID != 9904)
        {
            PublicClass.CombatCopyName copyinfo = new PublicClass.CombatCopyName();
            copyinfo.Id = mPlayCombatID;
            copyinfo.All = HRLogicCombat.GetInstance().GetmBattleListID().Count;
            copyinfo.Wave = mPlayCout;
            if (mType == PublicClass.COMBATTYPE.ActivityMonster || mType == PublicClass.COMBATTYPE.NomerMonster || mType == PublicClass.COMBATTYPE.Testtower || mType == PublicClass.COMBATTYPE.Panda || mType == PublicClass.COMBATTYPE.SpecialMonster)
            {
                if (mListPlayID.Count != 0 && mListPlayID.Count == (mPlayCout + 1))
                {
                    NotificationCenter.DefaultCenter().PostNotification(this, "PlayBossEffect");
                    yield return new WaitForSeconds(1.5f);
                }
                else
                {
                    NotificationCenter.DefaultCenter().PostNotification(this, "SetCopyNameShow", copyinfo);
                    yield return new WaitForSeconds(1.5f);
                }
            }
        }
        
        // ActivityMonster, SpecialMonster and Panda wait for the player when GetmTrust is false,
        // showing the begin UI and the card backs, and start at once otherwise. NomerMonster goes
        // through the NPC gate, and the other listed types start combat directly.
        if (mType == PublicClass.COMBATTYPE.ActivityMonster)
        {
            if (HRLogicCombat.GetInstance().GetmTrust() == false)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "SetUIBeginShow", true);
                ShowAllRoleBackActive(true);
            }
            else
            {
                OnPlayCombatClicked();
            }
        }
        else if (mType == PublicClass.COMBATTYPE.Arena)
        {
            OnPlayCombatClicked();
        }
        else if (mType == PublicClass.COMBATTYPE.Fiend)
        {
            OnPlayCombatClicked();
        }
        else if (mType == PublicClass.COMBATTYPE.NomerMonster)
        {
            BeforWaitTimeShowNpc();
        }
        else if (mType == PublicClass.COMBATTYPE.SpecialMonster)
        {
            if (HRLogicCombat.GetInstance().GetmTrust() == false)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "SetUIBeginShow", true);
                ShowAllRoleBackActive(true);
            }
            else
            {
                OnPlayCombatClicked();
            }
        }
        else if (mType == PublicClass.COMBATTYPE.Plunder)
        {
            OnPlayCombatClicked();
        }
        else if (mType == PublicClass.COMBATTYPE.Testtower)
        {
            OnPlayCombatClicked();
        }
        else if (mType == PublicClass.COMBATTYPE.Tournament)
        {
            OnPlayCombatClicked();
        }
        else if (mType == PublicClass.COMBATTYPE.TreeMonster)
        {
            OnPlayCombatClicked();
        }
        else if (mType == PublicClass.COMBATTYPE.Panda)
        {
            if (HRLogicCombat.GetInstance().GetmTrust() == false)
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "SetUIBeginShow", true);
                ShowAllRoleBackActive(true);
            }
            else
            {
                OnPlayCombatClicked();
            }
        }
    }

    /// <summary>
    /// 更新角色镜头移动
    /// </summary>
    private void UpdateCameraFollowPlayer()
    {
        // No following happens before the first playback. While the walk flag is on, the group has
        // left its baseline and the role flag is set, a camera that is not more than mMoveZ above
        // the group is moved to exactly mMoveZ above it. With mMoveZ 512, the group at -300 and
        // the camera at 0, the gap is 300, so the camera moves to 212.
        if (mPlayCout == 0)
        {
            return;
        }

        if (mMoveCameraFlag&&mTranPlayer!=null)
        {
            if (mTranPlayer.localPosition.y != mPlayerPosY && HRLogicRole.GetInstance().GetDelaySaveMainRoleDataFlag() == true)
            {
                float mTop_mY = mTranPlayer.localPosition.y;
                mCameraPos = HRSceneManager.GetInstance().GetMainCamera().transform.localPosition;
                if (mCameraPos.y - mTop_mY <= mMoveZ)
                {
                    HRSceneManager.GetInstance().ModifyCameraPosition(0, mMoveZ + mTop_mY);
                }
            }
        }
    }

    /// <summary>
    /// Judges the is angry skill.
    /// </summary>
    /// <returns><c>true</c>, if is angry skill was judged, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    private bool JudgeIsAngrySkill(int id)
    {
        // A skill counts as angry when its ConsAng is at least the BIGSKILL value; a skill with no
        // config does not.
        PublicClass.MilitaryGeneralSkill info = HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralSkillForID(id);
        if (info != null)
        {
            if (info.ConsAng >= (float)PublicClass.COMBATSKILLTYPE.BIGSKILL)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Judges the is boss or player.
    /// </summary>
    /// <returns><c>true</c>, if is boss or player was judged, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    private bool JudgeIsBossOrPlayer(long id)
    {
        if (id == HRLogicRole.GetInstance().GetMainRoleData().RoleId)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否为5星武将或者魔王
    /// </summary>
    /// <returns><c>true</c>, if is boss or player was judged, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    private bool JudgeIsStar5(int id)
    {
        PublicClass.MilitaryGeneralData info = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id);
        if (info != null)
        {
            if (info.Star >= 5)
            {
                return true;
            }
        }

        if (id == 99999 || id == 99998)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Plaies the attack spell skill.
    /// </summary>
    /// <param name="CombatNewsTest0">Combat news test0.</param>
    private float PlayAttackSpellSkill(PublicClass.CombatNews CombatNewsTest0,SelfCombatPlayer script)
    {
        float time = 0f;
        // The card plays its spell display for the attacker entry and reports how long it takes.
        time = script.PlayCombatShowSpell(CombatNewsTest0.Attacker);
        return time;
    }

    /// <summary>
    /// 播放攻击技能动画 如举手 愤怒等
    /// </summary>
    /// <param name="script"></param>
    /// <returns></returns>
    private float PlayAttackSkillAnimation(PublicClass.CombatNews CombatNewsTest0, SelfCombatPlayer script)
    {
        float time = 0f;
        time = script.PlayCombatShowHand(CombatNewsTest0.Attacker);
        return time;
    }

    /// <summary>
    /// Plaies the attack skill type.
    /// </summary>
    /// <param name="CombatNewsTest0">Combat news test0.</param>
    private float PlayAttackSkillType(PublicClass.CombatNews CombatNewsTest0, SelfCombatPlayer script)
    {
        // Approach by SkillType. Type 1 stays put (0 s). Types 2 and 5 move toward the first
        // target, or to the middle position when there are no targets. Type 3 always moves to the
        // middle position, and type 4 moves toward the first target. Playback calls this only for
        // entries with targets. Unknown skills are logged and take 0 s.
        float time = 0f;
        List<PublicClass.AttackedNews> listed0 = new List<PublicClass.AttackedNews>();
        listed0 = (CombatNewsTest0.ListAttacked);
        PublicClass.CombatEffect info = HRXmlCombat.GetInstance().GetCombatEffectForID(CombatNewsTest0.Attacker.Skill);
        if (info != null)
        {
            if (info.SkillType == 1)
            {
                time = 0;
            }
            else if (info.SkillType == 2)
            {
                if (listed0.Count > 0)
                {
                    time = script.ShowAtteckMoveToTager(CombatNewsTest0.Attacker, listed0[0].AttackPosion, info.SkillType);
                }
                else
                {
                    time = script.ShowAtteckMoveToTager(CombatNewsTest0.Attacker, (int)PublicClass.COMBATROLEPOSITION.POS_ZHONGJIAN, info.SkillType);
                }
            }
            else if (info.SkillType == 3)
            {
                time = script.ShowAtteckMoveToTager(CombatNewsTest0.Attacker, (int)PublicClass.COMBATROLEPOSITION.POS_ZHONGJIAN, info.SkillType);
            }
            else if (info.SkillType == 4)
            {
                time = script.ShowAtteckMoveToTager(CombatNewsTest0.Attacker, listed0[0].AttackPosion, info.SkillType);
            }
            else if (info.SkillType == 5)
            {
                if (listed0.Count > 0)
                {
                    time = script.ShowAtteckMoveToTager(CombatNewsTest0.Attacker, listed0[0].AttackPosion, info.SkillType);
                }
                else
                {
                    time = script.ShowAtteckMoveToTager(CombatNewsTest0.Attacker, (int)PublicClass.COMBATROLEPOSITION.POS_ZHONGJIAN, info.SkillType);
                }
            }
        }
        else
        {
            LogManager.LogError(this, "技能ID = " + CombatNewsTest0.Attacker.Skill + " 在技能配置表中没有找到");
        }
        return time;
    }

    /// <summary>
    /// 播放伤害数字
    /// </summary>
    /// <param name="CombatNewsTest0"></param>
    /// <returns></returns>
    private float PlayAttackBuff(PublicClass.CombatNews CombatNewsTest0)
    {
        // Shows the attacker's numbers for a buff tick; returns 0 s when its slot is not found.
        float time = 0f;
        GameObject obj = null;
        if (CombatNewsTest0.Attacker.Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
        {
            obj = PublicFunction.FindChildByNameInTager(mButton, CombatNewsTest0.Attacker.AttackPosion.ToString());
        }
        else
        {
            obj = PublicFunction.FindChildByNameInTager(mTop, CombatNewsTest0.Attacker.AttackPosion.ToString());
        }
        if (obj != null)
        {
            SelfCombatPlayer  self0 = obj.GetComponentInChildren<SelfCombatPlayer>();
            time = self0.PlayCombatShowBlood(CombatNewsTest0.Attacker);
        }
        
        return time;
    }

    /// <summary>
    /// 播放技能效果
    /// </summary>
    /// <returns><c>true</c>, if attack skill effect was played, <c>false</c> otherwise.</returns>
    /// <param name="CombatNewsTest0">Combat news test0.</param>
    private float PlayAttackSkillEffect(PublicClass.CombatNews CombatNewsTest0, SelfCombatPlayer self0)
    {
        // Collects the texture object of each target card that is found. Slots without a card are
        // skipped, so the list can be shorter than the target list.
        float time = 0f;
        List<PublicClass.AttackedNews> listed0 = new List<PublicClass.AttackedNews>();
        listed0 = (CombatNewsTest0.ListAttacked);
        List<GameObject> tager = new List<GameObject>();
        if (listed0.Count > 0)
        {
            GameObject obj = null;
            for (int j = 0, max0 = listed0.Count; j < max0; j++)
            {
                if (listed0[j].Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
                {
                    obj = PublicFunction.FindChildByNameInTager(mButton, listed0[j].AttackPosion.ToString());
                }
                else
                {
                    obj = PublicFunction.FindChildByNameInTager(mTop, listed0[j].AttackPosion.ToString());
                }

                SelfCombatPlayer script = obj != null ? obj.GetComponentInChildren<SelfCombatPlayer>() : null;
                if (obj != null && script != null)
                {
                    tager.Add(script.mTexture.gameObject);
                }
            }
        }
        int skillid = CombatNewsTest0.Attacker.Skill;
        PublicClass.CombatEffect info = HRXmlCombat.GetInstance().GetCombatEffectForID(skillid);
        //播放技能音效
        if (info != null)
        {
            List<PublicClass.SkillMusic> skill_music = info.ListSkillMusic;
            for (int i = 0, max = skill_music.Count; i < max; i++)
            {

                // Skill sounds with ID "0" or empty are skipped. The others get the speed factor,
                // their wait and start time, and a length of end minus start: start 0.2 and end
                // 1.0 give 0.8.
                if (skill_music[i].SkillMusicID != string.Empty && skill_music[i].SkillMusicID != "0")
                {

                    HRMusicManager.GetInstance().PlayVoice(skill_music[i].SkillMusicID.ToString()
                                                          , HRLogicCombat.GetInstance().GetmFast()
                                                          , skill_music[i].MusicWaitTime
                                                          , skill_music[i].MusicStartTime
                                                          , skill_music[i].MusicEndTime - skill_music[i].MusicStartTime);
                }
            }
        }

        if (self0 != null)
        {
            // Style 0 plays one effect from the attacker to all targets at once. Style 1 chains:
            // the attacker hits the first target, and each later target is hit from the previous
            // target's card after TimeEach * i, so TimeEach 0.3 gives 0.3 s and 0.6 s for the
            // second and third. The returned time comes from the first call only.
            if (info.Style == 0)
            {
                time = self0.PlayCombatShowSkill(CombatNewsTest0.Attacker, tager);
            }
            else if (info.Style == 1)
            {
                for (int i = 0; i < tager.Count; i++)
                {
                    if (i == 0)
                    {
                        List<GameObject> tager1 = new List<GameObject>();
                        tager1.Add(tager[i]);
                        time = self0.PlayCombatShowSkill(CombatNewsTest0.Attacker, tager1);
                    }
                    else
                    {
                        List<GameObject> tager1 = new List<GameObject>();
                        tager1.Add(tager[i]);
                        SelfCombatPlayer script = NGUITools.FindInParents<SelfCombatPlayer>(tager[i - 1]);
                        if (script != null)
                        {
                            StartCoroutine(script.PlayCombatShowSkill0(CombatNewsTest0.Attacker, tager[i], info.TimeEach * i));
                        }
                    }
                }
            }

        }
        return time;
    }

    /// <summary>
    /// 播放被攻击的效果
    /// </summary>
    /// <param name="CombatNewsTest0"></param>
    /// <param name="script"></param>
    /// <returns></returns>
    private IEnumerator PlayAttackedSkillEffect(PublicClass.CombatNews CombatNewsTest0, SelfCombatPlayer script, float time)
    {
        // Targets are hit in list order, with the given time waited after each one, the last
        // included; three targets at 0.2 take 0.6 s.
        List<PublicClass.AttackedNews> listed0 = new List<PublicClass.AttackedNews>();
        listed0 = (CombatNewsTest0.ListAttacked);
        if (listed0.Count > 0)
        {
            for (int j = 0; j < listed0.Count; j++)
            {
                GameObject obj = null;
                if (listed0[j].Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
                {
                    obj = PublicFunction.FindChildByNameInTager(mButton, listed0[j].AttackPosion.ToString());
                }
                else
                {
                    obj = PublicFunction.FindChildByNameInTager(mTop, listed0[j].AttackPosion.ToString());
                }
                if (obj != null)
                {
                    SelfCombatPlayer script1 = obj.GetComponentInChildren<SelfCombatPlayer>();
                    script1.PlayCombatShowAtked(listed0[j], CombatNewsTest0.Attacker.Skill);
                }
                yield return new WaitForSeconds(time);
            }
        }
        
    }

    /// <summary>
    /// 播放被攻击到数值
    /// </summary>
    /// <param name="CombatNewsTest0"></param>
    private void PlayAttackedSkillHarmCount(PublicClass.CombatNews CombatNewsTest0)
    {
        
        int skillid = CombatNewsTest0.Attacker.Skill;
        PublicClass.CombatEffect info = HRXmlCombat.GetInstance().GetCombatEffectForID(skillid);
        if (info != null)
        {
            
        }

        // Only SIDE_BODY attacks with targets count. Every Harms value of every target is summed
        // and posted, so harms [100, 50] and [30] post 180.
        if (CombatNewsTest0.ListAttacked.Count >= 1 && CombatNewsTest0.Attacker.Camp == (int)PublicClass.COMBATSIDE.SIDE_BODY)
        {
            int count = 0;
            for (int j = 0, max = CombatNewsTest0.ListAttacked.Count; j < max; j++)
            {
                for (int h = 0, max0 = CombatNewsTest0.ListAttacked[j].Harms.Count; h < max0; h++)
                {
                    count += CombatNewsTest0.ListAttacked[j].Harms[h];
                }
            }
            NotificationCenter.DefaultCenter().PostNotification(this, "SetUIHarmCountNow", count);
        }
        
    }

    /// <summary>
    /// Sets the camera stop.
    /// </summary>
    private void SetCameraStop()
    {
        mMoveCameraFlag = false;
    }

    /// <summary>
    /// Shows the skill name nomal.
    /// </summary>
    /// <returns>The skill name nomal.</returns>
    /// <param name="id">Identifier.</param>
    private GameObject ShowSkillNameNomal(int id, GameObject tager)
    {
        // The clone shares the template's parent and takes the target's world position, so the
        // skill name appears over the card; the caller destroys it.
        GameObject obj = Instantiate(mPrefabName) as GameObject;
        obj.transform.parent = mPrefabName.transform.parent;
        obj.transform.position = tager.transform.position;
        obj.transform.localScale = Vector3.one;
        obj.name = "ShowSkillNameNomal";
        NGUITools.SetActive(obj, true);
        UILabel label = obj.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            PublicClass.MilitaryGeneralSkill info1 = HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralSkillForID(id);
            if (info1 != null)
            {
                label.text = info1.SkillName;
            }
        }
        return obj;
    }

    /// <summary>
    /// Sets the map loading.
    /// </summary>
    /// <returns>The map loading.</returns>
    /// <param name="id">Identifier.</param>
    IEnumerator SetMapLoading(int id)
    {
        PAutoUITexture mTexture_0 = null;
        PAutoUITexture mTexture_1 = null;
        PAutoUITexture mTexture_2 = null;
        GameObject map3 = null;
        Transform tran=mPanelBack.transform.GetChild(0);
        Vector3 pos = tran.transform.localPosition;
        if (mListPlayID != null)
        {
            // With step = (2560 - design height) / 3, which is 512 for 768x1024, the background
            // goes to -step when there are at least four waves or the type is Testtower. Otherwise
            // it goes to (waves - 3) * step - step, which is -1536, -1024 and -512 for one, two
            // and three waves. The effect layer gets the same value minus (design height / 2 -
            // 512), which is 0 for a design height of 1024.
            float translationMode = (2560f - mScreenY * 768f / mScreenX) / 3;
            if (mListPlayID.Count >= 4 || HRLogicCombat.GetInstance().GetmType() == PublicClass.COMBATTYPE.Testtower)
            {
                tran.transform.localPosition = new Vector3(pos.x, 0 - (2560f - mScreenY * 768f / mScreenX) / 3, pos.z);
                mPanelBackEffect.transform.GetChild(0).localPosition = new Vector3(pos.x, -(mScreenY * 768f / mScreenX / 2 - 512) - (2560f - mScreenY * 768f / mScreenX) / 3, pos.z);
            }
            else
            {
                tran.transform.localPosition = new Vector3(pos.x, (-3 + mListPlayID.Count) * translationMode - (2560f - mScreenY * 768f / mScreenX) / 3, pos.z);
                mPanelBackEffect.transform.GetChild(0).localPosition = new Vector3(pos.x, (-3 + mListPlayID.Count) * translationMode - (mScreenY * 768f / mScreenX / 2 - 512) - (2560f - mScreenY * 768f / mScreenX) / 3, pos.z);
            }
        }
        {
            // Layers "0", "1" and "2" sit at fixed heights minus half the design height; for 1024
            // that is 369, 778 and 1177. Layer "3" is kept for the weather step.
            for (int i = 0, max = tran.childCount; i < max; ++i)
            {
                GameObject obj = tran.GetChild(i).gameObject;
                if (obj.name == "0")
                {
                    mTexture_0 = obj.GetComponent<PAutoUITexture>();
                    mTexture_0.transform.localPosition = new Vector3(0, 880 - mScreenY * 768f / mScreenX / 2 + 1, 0);
                    mCamera.transform.localPosition = new Vector3(0, mScreenY * 768f / mScreenX / 2, 0);
                    
                }
                else if (obj.name == "1")
                {
                    
                    mTexture_1 = obj.GetComponent<PAutoUITexture>();
                    mTexture_1.transform.localPosition = new Vector3(0, 430 - mScreenY * 768f / mScreenX / 2 + 430 * 2, 0);
                    mCamera.transform.localPosition = new Vector3(0, mScreenY * 768f / mScreenX / 2, 0);
                }
                else if (obj.name == "2")
                {
                    mTexture_2 = obj.GetComponent<PAutoUITexture>();
                    mTexture_2.transform.localPosition = new Vector3(0, 430 - mScreenY * 768f / mScreenX / 2 + 430 * 2 + 850 - 451, 0);
                    mCamera.transform.localPosition = new Vector3(0, mScreenY * 768f / mScreenX / 2, 0);
                }
                else if (obj.name == "3")
                {
                    map3 = obj;
                }
            }
        }
        // Map ID: NomerMonster and SpecialMonster use the copy ID passed in, and every other type
        // uses the numeric value of its combat type.
        mType = HRLogicCombat.GetInstance().GetmType();
        if (mType != PublicClass.COMBATTYPE.NomerMonster && mType != PublicClass.COMBATTYPE.SpecialMonster)
        {
            id = (int)mType;
        }
        PublicClass.Map info = HRXmlCombat.GetInstance().GetMapForID(id);
        if (info != null)
        {
            // Map3, Map2 and Map1 fill layers 0, 1 and 2 in that order, each only when its name is
            // not empty, and each load is awaited.
            if (info.Map3 != string.Empty)
            {
                yield return StartCoroutine(mTexture_0.InitData("Texture/Map/Combat/" + info.Map3 + ".jpg", true));
            }
            if (info.Map2 != string.Empty)
            {
                yield return StartCoroutine(mTexture_1.InitData("Texture/Map/Combat/" + info.Map2 + ".jpg", true));
            }
            if (info.Map1 != string.Empty)
            {
                yield return StartCoroutine(mTexture_2.InitData("Texture/Map/Combat/" + info.Map1 + ".jpg", true));
            }
            PublicClass.MapEffect effect = HRXmlCombat.GetInstance().GetmDicMapEffectForID(info.EffectID);
            if (effect != null)
            {
                for (int i = 0; i < effect.listMapEffectInfo.Count; i++)
                {
                    ZalveFen.GTResourceManager.ObjectHolder objHolder = new ZalveFen.GTResourceManager.ObjectHolder();
                    // Each map effect is loaded from "Effect/<id>" and placed at its configured X
                    // and Y with uniform scale Size; an effect that fails to load is skipped.
                    ZalveFen.GTResourceManager.ResourcesLoadResources(objHolder, "Effect/" + effect.listMapEffectInfo[i].MapEffectID, typeof(GameObject));
                    if (objHolder.obj != null)
                    {
                        GameObject t_obj = Instantiate(objHolder.obj) as GameObject;
                        t_obj.transform.parent = mPanelBackEffect.transform.GetChild(0);
                        t_obj.transform.localPosition = new Vector3(effect.listMapEffectInfo[i].MapX, effect.listMapEffectInfo[i].MapY, 0);
                        t_obj.transform.localScale = new Vector3(effect.listMapEffectInfo[i].Size, effect.listMapEffectInfo[i].Size, 1);
                    }
                }
                // Any weather type other than WEATHER4 is posted to the UI, and layer "3" is
                // hidden.
                if (effect.Type != (int)PublicClass.COMBATMAPWEATHERTYPE.WEATHER4)
                {
                    NotificationCenter.DefaultCenter().PostNotification(this, "SetWeatherShow", effect.Type);
                    NGUITools.SetActive(map3, false);
                }
                else
                {
                    int index = NGUITools.RandomRange(1, 3);
                    if (index == 0)
                    {
                        NotificationCenter.DefaultCenter().PostNotification(this, "SetWeatherShow", effect.Type);
                        SelfPlayer1 self = map3.GetComponent<SelfPlayer1>();
                        self.enabled = true;
                        self.mOpen = true;
                    }
                    else
                    {
                        NGUITools.SetActive(map3, false);
                    }
                }
            }
            // Render queues are reset after the effects have been added.
            PFixParticle pfix = mPanelBackEffect.GetComponent<PFixParticle>();
            if (pfix != null)
            {
                pfix.ResetRenderQueue();
            }
        }
        else
        {
            // Without map config, fixed default textures load into layers 0 and 1. Layer 2 only
            // gets its path set, and not at all for Arena, Plunder or Tournament.
            yield return StartCoroutine(mTexture_0.InitData("Texture/Map/Combat/" + "80001_3" + ".jpg", true));
            yield return StartCoroutine(mTexture_1.InitData("Texture/Map/Combat/" + "80001_2" + ".jpg", true));
            mType = HRLogicCombat.GetInstance().GetmType();
            if (mType != PublicClass.COMBATTYPE.Arena && mType != PublicClass.COMBATTYPE.Plunder && mType != PublicClass.COMBATTYPE.Tournament)
            {
                mTexture_2.TexPath = "Texture/Map/Combat/" + "80001_1" + ".jpg";
            }
        }
        // Layers are stretched by 1.03 (layer 1 only horizontally), and layer 0 is pivoted at its
        // top.
        mTexture_1.transform.localScale = new Vector3(1.03f, 1f, 1f);
        UITexture tex = mTexture_0.GetComponent<UITexture>();
        if (tex != null)
        {
            tex.pivot = UIWidget.Pivot.Top;
        }
        
        mTexture_0.transform.localScale = new Vector3(1.03f, 1.03f, 1f);
        mTexture_2.transform.localScale = new Vector3(1.03f, 1.03f, 1f);
        yield return 1;
    }

    /// <summary>
    /// Sets the map loading move.
    /// </summary>
    private void SetMapLoading2Move()
    {
        // The front layer's first child slides down by a tenth of the screen height, 102.4 for a
        // height of 1024, over 3 * GetmFast seconds, alongside the group tween.
        TweenPosition tp = mPanelFiont.transform.GetChild(0).gameObject.GetComponent<TweenPosition>();
        if (tp == null)
        {
            tp = mPanelFiont.transform.GetChild(0).gameObject.AddComponent<TweenPosition>();
        }
        tp.ignoreTimeScale = false;
        Vector3 olPos = tp.transform.localPosition;
        tp.from = olPos;
        tp.to = new Vector3(olPos.x, olPos.y - HRSceneManager.GetCurrentScreenSize().y / 10, olPos.z);
        tp.ResetToBeginning();
        tp.enabled = true;
        tp.duration = 3 * HRLogicCombat.GetInstance().GetmFast();
        tp.Play(true);
    }

    /// <summary>
    /// Sets the map loading.
    /// </summary>
    /// <returns>The map loading.</returns>
    /// <param name="id">Identifier.</param>
    IEnumerator SetMapLoading2(int id)
    {
        int AllNum = 5;
        GameObject perfab = null;
        Transform tran = mPanelFiont.transform.GetChild(0);
        List<GameObject> listobj = new List<GameObject>();
        {
            for (int i = 0, max = tran.childCount; i < max; ++i)
            {
                GameObject obj = tran.GetChild(i).gameObject;
                if (obj.name == "0")
                {
                    perfab = obj;
                    listobj.Add(perfab);
                }
            }
        }
        for (int i = 1; i < AllNum; i++)
        {
            GameObject obj = Instantiate(perfab) as GameObject;
            obj.transform.parent = perfab.transform.parent;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            listobj.Add(obj);
        }
        {
            for (int i = 0, max = listobj.Count; i < max; ++i)
            {
                GameObject obj = listobj[i];
                PAutoUITexture mTexture0 = obj.GetComponent<PAutoUITexture>();
                if (mTexture0 != null)
                {
                    yield return StartCoroutine(mTexture0.InitData("Texture/Map/Combat/" + "80009_tree" + ".png", true));
                }
                int newi = i % 2;
                obj.GetComponent<UITexture>().MakePixelPerfect();
                mTexture0.transform.localPosition = new Vector3(384 - 768 * newi, -HRSceneManager.GetCurrentScreenSize().y / 2 + mMoveZ * i, 0);
                mTexture0.transform.localEulerAngles = new Vector3(0, 180 * newi, 0);
            }
        }
    }

    private void LoadMapDecoration(List<GameObject> listobj)
    {
    }

    /// <summary>
    /// Returns the quality by show I.
    /// </summary>
    /// <returns>The quality by show I.</returns>
    /// <param name="ID">I.</param>
    private int ReturnQualityByShowID(int ID)
    {
        PublicClass.Monster info = HRXmlCombat.GetInstance().GetMonsterForID(ID);
        if (info != null)
        {
            return info.Quality;
        }
        PublicClass.MilitaryGeneralData info0 = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(ID);
        if (info0 != null)
        {
            return info0.Star;
        }
        if (ID == 99999)
        {
            return HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereId(1).Star;
            
        }
        if (ID == 99998)
        {
            return HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereId(1).Star;
        }
        return 1;
    }
    
    /// <summary>
    /// Gets the need effect by skill I.
    /// </summary>
    /// <returns>The need effect by skill I.</returns>
    /// <param name="skillid">Skillid.</param>
    IEnumerator GetNeedEffectBySkillID(int skillid, int CombatCardID)
    {
        // Gathers the image IDs of the skill's main, attack and spell effects and the IDs of its
        // skill music and sounds, skipping "0" and empty IDs, then loads both sets and waits. An
        // unknown skill loads nothing and only waits a frame.
        PublicClass.CombatEffect info = HRXmlCombat.GetInstance().GetCombatEffectForID(skillid);
        if (info != null)
        {
            List<string> listEffectName = new List<string>();
            List<string> listMusicName = new List<string>();
            PublicClass.CombatEffectBasics info_base = HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(info.SkillEffect);
            if (info_base != null)
            {
                listEffectName.Add(info_base.ImageID.ToString());
            }
            for (int j = 0, max = info.ListSkillMusic.Count; j < max; j++)
            {
                if (info.ListSkillMusic[j].SkillMusicID != "0" && info.ListSkillMusic[j].SkillMusicID != string.Empty)
                {
                    listMusicName.Add(info.ListSkillMusic[j].SkillMusicID);
                }
            }
            for (int i = 0, max = info.ListSound.Count; i < max; i++)
            {
                if (info.ListSound[i].SoundID != "0" && info.ListSound[i].SoundID != string.Empty)
                {
                    listMusicName.Add(info.ListSound[i].SoundID);
                }
            }
            for (int i = 0, max = info.ListAttack.Count; i < max; i++)
            {
                PublicClass.CombatEffectBasics info1 = HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(info.ListAttack[i].AtkEffect);
                if (info1 != null)
                {
                    listEffectName.Add(info1.ImageID.ToString());
                }
            }
            for (int i = 0, max = info.ListSpell.Count; i < max; i++)
            {
                PublicClass.CombatEffectBasics info1 = HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(info.ListSpell[i].SpellEffect);
                if (info1 != null)
                {
                    listEffectName.Add(info1.ImageID.ToString());
                }
            }
            yield return StartCoroutine(GTResourceManager.DelayLoadCombatEffectAsset(listEffectName));
            yield return StartCoroutine(HRMusicManager.GetInstance().DelayLoadTempVoiceAsset(listMusicName));
        }
        
        yield return 1;
    }

    private IEnumerator GetAngryEffect()
    {
        List<string> listEffectName = new List<string>();
        listEffectName.Add("nuqi");
        yield return StartCoroutine(GTResourceManager.DelayLoadCombatEffectAsset(listEffectName));
    }

    /// <summary>
    /// Gets the buff effect.
    /// </summary>
    /// <returns>The buff effect.</returns>
    /// <param name="Allnews">Allnews.</param>
    IEnumerator GetBuffEffect(List<PublicClass.CombatNews> Allnews)
    {
        // The dictionary serves as a set of effect keys, so each buff effect is collected once
        // across all entries. It covers attacker buffs and new buffs, each target's buffs and new
        // buffs, and "1002" when any target result is CRIT.
        Dictionary<string, string> dicEffectName = new Dictionary<string, string>();

        List<string> listEffectName = new List<string>();
        for (int j = 0, max0 = Allnews.Count; j < max0; j++)
        {
            PublicClass.CombatNews news = Allnews[j];
            {
                for (int i = 0, max = news.Attacker.buff.Count; i < max; i++)
                {
                    PublicClass.CombatBuff info = HRXmlCombat.GetInstance().GetCombatBuffForID(news.Attacker.buff[i].ToString());
                    if (info != null && info.Effect != string.Empty && !dicEffectName.ContainsKey(info.Effect))
                    {
                        dicEffectName.Add(info.Effect, info.Effect);
                    }
                }
            }
            {
                for (int i = 0, max = news.Attacker.buffNew.Count; i < max; i++)
                {
                    PublicClass.CombatBuff info = HRXmlCombat.GetInstance().GetCombatBuffForID(news.Attacker.buffNew[i].ToString());
                    if (info != null && info.Effect != string.Empty && !dicEffectName.ContainsKey(info.Effect))
                    {
                        dicEffectName.Add(info.Effect, info.Effect);
                    }
                }
            }
            for (int k = 0, max = news.ListAttacked.Count; k < max; k++)
            {
                {
                    for (int i = 0; i < news.ListAttacked[k].buff.Count; i++)
                    {
                        PublicClass.CombatBuff info = HRXmlCombat.GetInstance().GetCombatBuffForID(news.ListAttacked[k].buff[i].ToString());
                        if (info != null && info.Effect != string.Empty && !dicEffectName.ContainsKey(info.Effect))
                        {
                            dicEffectName.Add(info.Effect, info.Effect);
                        }
                    }
                }
                {
                    for (int i = 0; i < news.ListAttacked[k].buffNew.Count; i++)
                    {
                        PublicClass.CombatBuff info = HRXmlCombat.GetInstance().GetCombatBuffForID(news.ListAttacked[k].buffNew[i].ToString());
                        if (info != null && info.Effect != string.Empty && !dicEffectName.ContainsKey(info.Effect))
                        {
                            dicEffectName.Add(info.Effect, info.Effect);
                        }
                    }
                }
                {
                    for (int i = 0; i < news.ListAttacked[k].Type.Count; i++)
                    {
                        if (news.ListAttacked[k].Type[i] == (int)PublicClass.COMBATRESULT.CRIT && !dicEffectName.ContainsKey("1002"))
                        {
                            dicEffectName.Add("1002", "1002");
                        }
                    }
                }
            }
        }
        // Keys are turned into image IDs through the effect basics config, and keys without config
        // are dropped; "1009" is always added before loading.
        foreach (var item in dicEffectName.Keys)
        {
            PublicClass.CombatEffectBasics info = HRXmlCombat.GetInstance().GetCombatEffectBasicsForID(item);
            if (info != null)
            {
                listEffectName.Add(info.ImageID);
            }
        }
        listEffectName.Add("1009");
        yield return StartCoroutine(GTResourceManager.DelayLoadCombatEffectAsset(listEffectName));
    }

    /// <summary>
    /// 数列表中已经有了
    /// </summary>
    /// <returns><c>true</c>, if attacker news was counted, <c>false</c> otherwise.</returns>
    /// <param name="news">News.</param>
    private bool CountAttackerNews(PublicClass.CombatNews news)
    {
        // Returns true when any target has the attacker's camp and attack position, that is, when
        // the attacker is among its own targets.
        PublicClass.AttackedNews info = news.Attacker;
        
        for (int i = 0, max = news.ListAttacked.Count; i < max; i++)
        {
            if (news.ListAttacked[i].Camp == info.Camp && news.ListAttacked[i].AttackPosion == news.Attacker.AttackPosion)
            {
                return true;
            }
        }
        return false;
    }


    private void CloseAllOpen()
    {
        // Registered as an observer; removes the whole scene object 0.2 s later.
        Destroy(gameObject, 0.2f);
    }
}
