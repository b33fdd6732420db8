/*
 * Runs the screen where one main bag item is levelled up by consuming other chosen bag items as
 * experience material. On setup it binds UI widgets by child name, wires every collider to the
 * shared click handler, configures the shared main UI frame and calls InitData. InitData
 * recomputes experience, level gain, cost, the six material slots, the unlock text and the
 * progress bars from the bag logic's current choice flags. Clicking strengthen sends a request;
 * when the reply's Result is 0, per-slot particle coroutines play and then WhenMayaOverDoThings
 * calls InitData again. The fields mAllExpNum, mUpLvNum, mMyExp and mTotalExp are written by
 * InitData and read later by the click and reply handlers, so InitData must have run before those
 * handlers act.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;

//强化宝物，强化增加等级用的

public class HRSceneBagTreasureStrengthen : GTScene
{
	/// <summary>
	/// Separator appended after every entry that InitTreasureUnlock writes, so all unlock entries
	/// sit in one label string divided by three spaces rather than by line breaks.
	/// </summary>
	private const string Linefeed = "   ";
    
    protected UITexture mSpriteTreasureIcon;//宝物图标
    protected UISprite mSpriteTreasureIconCase;//宝物背景
    protected UILabel mSpriteTreasureIconCase1;//宝物 类型
    protected UISprite mSpriteTreasureIconCase2;//宝物 星星级数
    protected UISprite mSpriteTreasureIconCase3;//宝物 等级
    protected UILabel mLabelLevel1;
    protected UILabel mLabelCoseGold;//花费宝物文字
    protected UILabel mLabelCoseExp;//花费经验文字
    protected UILabel mLabelLevel;//提升之前的等级
    protected PTweenColorLabel mLabelLevelAdd;//提升之后的等级
    protected PTweenColorLabel mLabelPropertyTextAdd;//属性之后的等级
    protected UILabel mLabelPropertyText1;//介绍文字
    protected UILabel mLabelPropertyText2;//宝物解锁属性文字
    /// <summary>
    /// mMaya, mMaya2 and mMaya3 serve as templates: the animation coroutines clone them with
    /// Instantiate, then place and activate the clones while the originals stay where they are;
    /// mMaya itself is hidden during scene setup.
    /// </summary>
    protected GameObject mMaya;//魔法粒子1
    protected GameObject mMaya2;//魔法粒子2
    protected GameObject mMaya3;//克隆物体 发射出去的粒子
    protected UILabel mLabelLock;//宝物解锁属性
    protected GameObject mBtnTypeCase;//选择类型
    protected GameObject mBtnTypeCase1;//选择类型 星级数
    protected GameObject mBtnTypeCase2;//选择类型 文字
    protected UISprite mSpriteEnergy;//经验条白色
    protected UISprite mSpriteEnergyFull;//经验条黄色
    protected GameObject mBtnCardAdd;//一键添加
    protected GameObject mBtnCardStrengthen;//强化按钮
    /// <summary>
    /// Slots 1 to 6 are filled in the order the chosen materials appear in the bag list; InitData
    /// shows as many icon and backdrop pairs as there are chosen materials, capped at six, and
    /// hides the rest.
    /// </summary>
    protected UISprite mSpriteGoods1;//宝物图片
    protected UISprite mSpriteGoods2;//宝物图片
    protected UISprite mSpriteGoods3;//宝物图片
    protected UISprite mSpriteGoods4;//宝物图片
    protected UISprite mSpriteGoods5;//宝物图片
    protected UISprite mSpriteGoods6;//宝物图片
    protected UISprite mSpriteGoodsCase1;//宝物背景
    protected UISprite mSpriteGoodsCase2;//宝物背景
    protected UISprite mSpriteGoodsCase3;//宝物背景
    protected UISprite mSpriteGoodsCase4;//宝物背景
    protected UISprite mSpriteGoodsCase5;//宝物背景
    protected UISprite mSpriteGoodsCase6;//宝物背景
    
    /// <summary>
    /// Sum of NowExp over every chosen item other than the main one, rebuilt from zero on each
    /// InitData call; it feeds both cost labels and the overflow check on the strengthen button.
    /// </summary>
    protected int mAllExpNum = 0;//所有经验
    /// <summary>
    /// Computed in InitData as GetLevelByExp with the materials minus GetLevelByExp without them;
    /// the strengthen request sends this value, so it must come from the latest InitData run.
    /// </summary>
    protected int mUpLvNum = 0;//本次提升几级

    /// <summary>
    /// Main item's experience above its base equipment experience (NowExp minus eData.Exp), stored
    /// before the per-level subtraction in InitData; the strengthen button adds it to mAllExpNum
    /// for the overflow test.
    /// </summary>
    private int mMyExp = 0;
    /// <summary>
    /// Cumulative TreExp for levels 0 through 40 of the main item's star row; the strengthen button
    /// compares mAllExpNum plus mMyExp against it to decide whether a confirmation prompt comes
    /// first.
    /// </summary>
    private int mTotalExp = 0;

    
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
        // Stops every coroutine this scene started, so no animation or delayed refresh resumes
        // after the scene is destroyed.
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
        // Base handling runs first, then the name-based dispatch in DealClickUIButton.
        base.OnClickUIButton(click);
        DealClickUIButton(click);//处理按钮点击
    }
    
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        //从每个场景跳回来都初始化一次
        List<PublicClass.BagData> ll = HRLogicBag.GetHRLogicBag().GetListBag2Data();
        // Runs each time the scene is shown again: false is passed for every bag entry through
        // ChangeMainBagStrengthenId, then InitData rebuilds the screen. The same pair of steps
        // appears in scene setup and after a successful strengthen.
        for (int i = 0; i < ll.Count; i++)
        {
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(false, ll[i].Id);
        }
        InitData();
    }
    
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Bag/PanelBagTreasureStrengthen.prefab");
    }
    
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before SetMsgOverFlag(true), so all four notification names are
        // in place when the flag is raised.
        RegisterMessage();
        SetMsgOverFlag(true);
    }
    
    /// <summary>
    /// Binds widgets by exact child name, inactive children included. A name not found in the
    /// prefab leaves its field null, and InitData and the animation code use these fields directly,
    /// so every named child must exist.
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // The true argument includes inactive children, so buttons hidden at startup still get
            // the handler; assigning onClick replaces any handler already on that listener rather
            // than adding to it.
            BoxCollider[] mAllBoxBtns = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider box in mAllBoxBtns)
            {
                UIEventListener uiListener = UIEventListener.Get(box.gameObject);
                uiListener.onClick = ClickUIButton;
            }
            
            // Each match simply assigns, so if two children share a name the later one in the
            // traversal ends up in the field.
            Transform[] allObjs = mUI.GetComponentsInChildren<Transform>(true);
            foreach (Transform tran in allObjs)
            {
                if (tran.gameObject.name == "LabelPropertyText1")//介绍内容
                {
                    mLabelPropertyText1 = tran.GetComponent<UILabel>();
                } else if (tran.gameObject.name == "LabelPropertyText2")//解锁内容
                {
                    mLabelPropertyText2 = tran.GetComponent<UILabel>();
                } else if (tran.gameObject.name == "LabelLevel")//当前等级
                {
                    mLabelLevel = tran.GetComponent<UILabel>();
                } else if (tran.gameObject.name == "LabelLevelAdd")//增加等级
                {
                    mLabelLevelAdd = tran.GetComponent<PTweenColorLabel>();
                } else if (tran.gameObject.name == "LabelPropertyTextAdd")//升级百分比
                {
                    mLabelPropertyTextAdd = tran.GetComponent<PTweenColorLabel>();
                } else if (tran.gameObject.name == "BtnTypeCase")//选择背景
                {
                    mBtnTypeCase = tran.gameObject;
                } else if (tran.gameObject.name == "BtnTypeCase1")//选择宝物等级
                {
                    mBtnTypeCase1 = tran.gameObject;
                } else if (tran.gameObject.name == "BtnTypeCase2")//选择宝物类型
                {
                    mBtnTypeCase2 = tran.gameObject;
                } else if (tran.gameObject.name == "SpriteEnergyFull")//进度条黄色
                {
                    mSpriteEnergyFull = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteEnergy")//进度条白色
                {
                    mSpriteEnergy = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "LabelLock")//宝物解锁属性
                {
                    mLabelLock = tran.GetComponent<UILabel>();
                } else if (tran.gameObject.name == "SpriteGoods1")//宝物图片
                {
                    mSpriteGoods1 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoods2")//宝物图片
                {
                    mSpriteGoods2 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoods3")//宝物图片
                {
                    mSpriteGoods3 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoods4")//宝物图片
                {
                    mSpriteGoods4 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoods5")//宝物图片
                {
                    mSpriteGoods5 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoods6")//宝物图片
                {
                    mSpriteGoods6 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoodsCase1")//宝物背景
                {
                    mSpriteGoodsCase1 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoodsCase2")//宝物背景
                {
                    mSpriteGoodsCase2 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoodsCase3")//宝物背景
                {
                    mSpriteGoodsCase3 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoodsCase4")//宝物背景
                {
                    mSpriteGoodsCase4 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoodsCase5")//宝物背景
                {
                    mSpriteGoodsCase5 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteGoodsCase6")//宝物背景
                {
                    mSpriteGoodsCase6 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "BtnCardAdd")//一键添加
                {
                    mBtnCardAdd = tran.gameObject;
                } else if (tran.gameObject.name == "BtnCardStrengthen")//强化
                {
                    mBtnCardStrengthen = tran.gameObject;
                } else if (tran.gameObject.name == "LabelCoseGold")//消耗宝物
                {
                    mLabelCoseGold = tran.GetComponent<UILabel>();
                } else if (tran.gameObject.name == "LabelCoseExp")//消耗经验
                {
                    mLabelCoseExp = tran.GetComponent<UILabel>();
                } else if (tran.gameObject.name == "SpriteTreasureIcon")//宝物阵容图片
                {
                    mSpriteTreasureIcon = tran.GetComponent<UITexture>();
                } else if (tran.gameObject.name == "SpriteTreasureIconCase")//宝物阵容背景
                {
                    mSpriteTreasureIconCase = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteTreasureIconCase1")//宝物类型
                {
                    mSpriteTreasureIconCase1 = tran.GetComponent<UILabel>();
                } else if (tran.gameObject.name == "SpriteTreasureIconCase2")//宝物星级
                {
                    mSpriteTreasureIconCase2 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "SpriteTreasureIconCase3")//宝物等级
                {
                    mSpriteTreasureIconCase3 = tran.GetComponent<UISprite>();
                } else if (tran.gameObject.name == "LabelLevel1")//宝物等级
                {
                    mLabelLevel1 = tran.GetComponent<UILabel>();
                } else if (tran.gameObject.name == "Maya1")//魔法粒子1
                {
                    mMaya = tran.gameObject;
                } else if (tran.gameObject.name == "Maya2")//魔法粒子2
                {
                    mMaya2 = tran.gameObject;
                } else if (tran.gameObject.name == "Maya3")//克隆物体 发射出去的粒子
                {
                    mMaya3 = tran.gameObject;
                }
            }
            

            // mMaya is only a clone template for CloneGameObjectMaya, where each clone is
            // activated explicitly, so the original is hidden here.
            mMaya.SetActive(false);

            // Same false pass as in OnRefreshData; it runs before InitData, which counts entries
            // whose Choose flag is set.
            List<PublicClass.BagData> ll = HRLogicBag.GetHRLogicBag().GetListBag2Data();
            for (int i = 0; i < ll.Count; i++)
            {
                HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(false, ll[i].Id);
            }

            // Configures the shared main UI frame for this screen: chat, mail, arrows and the
            // bottom bar are switched off, the black sprite, top line and title are on, and the
            // bottom left and right buttons are bound to OnClickBtn3 and OnClickBtn4 before
            // ShowPublicScene is called.
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(false);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false);
            HRLogicMainUI.GetInstance().SetScrollBarState();
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIPropsMilitaryBagthenTip1"));//宝物强化
            HRLogicMainUI.GetInstance().SetTopButtonState();
            HRLogicMainUI.GetInstance().SetBottomTextState();
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", OnClickBtn3);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", OnClickBtn4);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState();
            HRLogicMainUI.GetInstance().ShowPublicScene();

            InitData();

        }
    }
    
    /// <summary>
    /// Bottom-left button. When getRootNum() returns 0 it sets equipment type 3 and the move-first
    /// flag before opening HRSceneEquipment; any other value opens HRSceneTeamEquip with no setters
    /// called.
    /// </summary>
    private void OnClickBtn3(GameObject go) 
    {
        if (HRLogicEquipment.GetHRLogicEquipment().getRootNum() == 0)
        {
            HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(3);
            HRLogicEquipment.GetHRLogicEquipment().setIsMoveFirst(true);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        else
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeamEquip), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
    }
    
    /// <summary>
    /// Bottom-right button: closes the novice guide, opens the home scene, then posts
    /// ReturnRefreshHomeScene with this scene as sender.
    /// </summary>
    private void OnClickBtn4(GameObject go) 
    {
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, null, true);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");//通知主页面做相应处理，打开和关闭小红点
    }
    
    private void RegisterMessage()
    {
        // InitBagTreasureStrengthenDataChoose, ReturnBagTreasureStrengthenWithUpLv and
        // ReturnBagHighTotalExpResultData match methods of this class; the two Return names are
        // also passed as reply names to the send and prompt calls below.
        NotificationCenter.DefaultCenter().AddObserver(this, "InitBagTreasureStrengthenDataChoose");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagTreasureStrengthenWithUpLv");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");//刷新道具数量
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagHighTotalExpResultData");//是否继续强化
    }
    
    /// <summary>
    /// Answer from the prompt the strengthen button shows when experience would pass the level-40
    /// total. ev.data is cast to int and only 1 sends the request; any other value changes nothing.
    /// The level count sent is the mUpLvNum from the last InitData run.
    /// </summary>
    void ReturnBagHighTotalExpResultData(Notification ev)
    {
        int clickSure = (int)ev.data;
        if (clickSure == 1)
        {
            HRLogicBag.GetHRLogicBag().SendBagTreasureStrengthenWithUpLv(mUpLvNum, "ReturnBagTreasureStrengthenWithUpLv");//强化一个宝物
        }
    }
    
    /// <summary>
    /// Handler for the InitBagTreasureStrengthenDataChoose notification; it takes no argument and
    /// rebuilds the screen from the current choice flags.
    /// </summary>
    private void InitBagTreasureStrengthenDataChoose()
    {
        InitData();
    }
    
    /// <summary>
    /// Reply to the strengthen request. Only Result 0 acts: the waiting overlay goes up, one
    /// CloneGameObjectMaya coroutine starts per visible material slot, the sound plays, and
    /// WhenMayaOverDoThings starts, which later rebuilds the screen and lowers the overlay. Any
    /// other Result leaves the screen unchanged.
    /// </summary>
    void ReturnBagTreasureStrengthenWithUpLv(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);

            // InitData set slot visibility to match the chosen materials, so the effect plays once
            // per consumed material, up to six. Only slot 1 passes true, and the coroutines run
            // side by side rather than one after another.
            if (mSpriteGoods1.gameObject.activeSelf)
            {
                //播放宝物特效动画
                StartCoroutine(CloneGameObjectMaya(mSpriteGoods1.transform, true));
            }
            if (mSpriteGoods2.gameObject.activeSelf)
            {
                //播放宝物特效动画
                StartCoroutine(CloneGameObjectMaya(mSpriteGoods2.transform, false));
            }
            if (mSpriteGoods3.gameObject.activeSelf)
            {
                //播放宝物特效动画
                StartCoroutine(CloneGameObjectMaya(mSpriteGoods3.transform, false));
            }
            if (mSpriteGoods4.gameObject.activeSelf)
            {
                //播放宝物特效动画
                StartCoroutine(CloneGameObjectMaya(mSpriteGoods4.transform, false));
            }
            if (mSpriteGoods5.gameObject.activeSelf)
            {
                //播放宝物特效动画
                StartCoroutine(CloneGameObjectMaya(mSpriteGoods5.transform, false));
            }
            if (mSpriteGoods6.gameObject.activeSelf)
            {
                //播放宝物特效动画
                StartCoroutine(CloneGameObjectMaya(mSpriteGoods6.transform, false));
            }
            // WhenMayaOverDoThings doesn't wait for the slot coroutines; it uses its own fixed
            // delays, while each slot coroutine first waits for the effect asset to load.
            HRMusicManager.GetInstance().PlayVoice("kpqh");//播放声音
            StartCoroutine(WhenMayaOverDoThings());
        }
    }
    
    /// <summary>
    /// Animates one material slot: waits for the ui_box effect asset, plays it from a clone of
    /// mMaya3 placed on the slot, fades the slot sprite out, then sends a clone of mMaya from the
    /// slot to the main item's backdrop.
    /// </summary>
    private IEnumerator CloneGameObjectMaya(Transform tran, bool bol)//克隆Maya
    {
        List<string> listEffectName = new List<string>();
        listEffectName.Add("ui_box");
        // Yielding on the nested coroutine holds this one until DelayLoadCombatEffectAsset
        // finishes, so nothing below runs before the load completes.
        yield return StartCoroutine(GTResourceManager.DelayLoadCombatEffectAsset(listEffectName));//加载攻击特效
        
        // The clone copies the template's parent, rotation and scale, but its world position comes
        // from the slot, so the burst appears on the material being consumed.
        GameObject mObjClone = Instantiate(mMaya3) as GameObject;
        mObjClone.transform.parent = mMaya3.transform.parent;
        mObjClone.transform.localEulerAngles = mMaya3.transform.localEulerAngles;
        mObjClone.transform.localScale = mMaya3.transform.localScale;
        mObjClone.transform.position = tran.transform.position;
        mObjClone.SetActive(true);
        
        //启动粒子效果
        PPlaySkillEffect script = mObjClone.transform.GetChild(0).GetComponent<PPlaySkillEffect>();
        // Overrides the copied scale with a fixed (2, 2, 1), after the first child has been looked
        // up.
        mObjClone.transform.localScale = new Vector3(2,2,1);
        // If the first child lacks PPlaySkillEffect one is added, so PlayEffect always has a
        // component to call; the clone must have at least one child for GetChild(0).
        if (script == null)
        {
            script = mObjClone.transform.GetChild(0).gameObject.AddComponent<PPlaySkillEffect>();
        }
        script.PlayDeltaTime = 0.025f;
        script.PlayEffect(mObjClone, "ui_box", 1, 1, 50, 15);
        yield return new WaitForSeconds(0.5f);//播放完之后延时让克隆出的物体消失

        // Fades the slot sprite from opaque white to fully transparent over 0.5 s, reusing a
        // TweenColor already on it when present. SetActiveTypeBig in InitData later snaps the
        // alpha back to 1; without that the slot would stay invisible on the next refresh.
        TweenColor tween = tran.GetComponent<TweenColor>();
        if (tween == null)
        {
            tween = tran.gameObject.AddComponent<TweenColor>();
        }
        tween.from = new Color(1, 1, 1, 1);
        tween.to = new Color(1, 1, 1, 0);
        tween.duration = 0.5f;
        tween.Play(true);

        // This clone keeps mMaya's local position; TweenTransform then moves it from the slot's
        // transform to mSpriteTreasureIconCase over 1 s, and Destroy at 1.1 s removes it just
        // after the tween ends.
        GameObject mObjClone1 = Instantiate(mMaya) as GameObject;
        mObjClone1.transform.parent = mMaya.transform.parent;
        mObjClone1.transform.localEulerAngles = mMaya.transform.localEulerAngles;
        mObjClone1.transform.localScale = mMaya.transform.localScale;
        mObjClone1.transform.localPosition = mMaya.transform.localPosition;
        mObjClone1.SetActive(true);
        
        TweenTransform self = mObjClone1.AddComponent<TweenTransform>();
        self.from = tran;
        self.to = mSpriteTreasureIconCase.transform;
        self.duration = 1.0f;
        Destroy(mObjClone1, 1.1f);//延时让克隆出的物体消失
    }
    
    /// <summary>
    /// Final phase of a successful strengthen, started once per reply alongside the slot
    /// coroutines. About 1 s in it spawns a clone of mMaya2; about 2 s in it passes false for every
    /// bag entry, rebuilds the screen with InitData and hides the waiting overlay shown by the
    /// reply handler.
    /// </summary>
    private IEnumerator WhenMayaOverDoThings()//魔法动画之后刷新数据
    {
        yield return new WaitForSeconds(1.0f);//延时让动画播放完
        GameObject mObjClone1 = Instantiate(mMaya2) as GameObject;
        // The clone goes under mMaya's parent but takes mMaya2's world position, rotation and
        // scale.
        mObjClone1.transform.parent = mMaya.transform.parent;
        mObjClone1.transform.localEulerAngles = mMaya2.transform.localEulerAngles;
        mObjClone1.transform.localScale = mMaya2.transform.localScale;
        mObjClone1.transform.position = mMaya2.transform.position;
        
        // FindInParents starts at the clone itself, so PFixParticle may sit on the clone or an
        // ancestor; its render queue is reset before the clone is activated.
        PFixParticle pfix = NGUITools.FindInParents<PFixParticle>(mObjClone1.gameObject);//克隆物设置渲染顺序
        pfix.ResetRenderQueue();
        mObjClone1.SetActive(true);
        
        // The clone lives 3 s, longer than the remaining 1 s wait, so it is still on screen when
        // the data refreshes.
        Destroy(mObjClone1, 3);//延时让动画播放完之后 克隆出的物体消失
        yield return new WaitForSeconds(1.0f);//延时让动画播放完
        
        // The false pass comes before InitData, which builds the slot list from entries whose
        // Choose flag is set.
        List<PublicClass.BagData> ll = HRLogicBag.GetHRLogicBag().GetListBag2Data();
        for (int i = 0; i < ll.Count; i++)
        {
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(false, ll[i].Id);
        }

        InitData();

        // Lowered only here, so the overlay covers the whole two-second sequence; if the scene is
        // destroyed first, StopAllCoroutines in OnOnDestroy ends this coroutine before this line.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        yield return 1;
    }


    /// <summary>
    /// Recomputes all screen state from the bag logic. It zeroes mAllExpNum and mUpLvNum, takes the
    /// main item from GetMainBagStrengthenId, sums NowExp of every other chosen entry, then derives
    /// the experience inside the current level, the level-40 total, the levels gained, the cost,
    /// the slot images, the unlock text and either the progress bars or the level-up preview.
    /// Setup, refresh, auto-add, the choose notification and the post-animation step all end here.
    /// </summary>
    private void InitData()
    {
        mAllExpNum = 0;
        mUpLvNum = 0;
        
        int id = HRLogicBag.GetHRLogicBag().GetMainBagStrengthenId();
        PublicClass.BagData bagData = HRLogicBag.GetHRLogicBag().GetOneBag2Data(id);
        List<PublicClass.BagData> mBagAllData = HRLogicBag.GetHRLogicBag().GetListBag2Data();
        
        // Materials keep bag-list order, which fixes which item lands in which slot; the main item
        // is excluded even when its Choose flag is set.
        List<PublicClass.BagData> mLBData = new List<PublicClass.BagData>();//保存一个共有几个被选中的 
        for (int i = 0; i < mBagAllData.Count; i++)
        {
            if (mBagAllData[i].Choose && mBagAllData[i].Id != id)
            {
                mLBData.Add(mBagAllData[i]);
                mAllExpNum += mBagAllData[i].NowExp;
            }
        }

        HRSceneManager.GetInstance().SetPublicCardImage(mSpriteTreasureIcon, HRLogicTips.GetInstance().GetPropsImageIDForID(bagData.GoodsId, 1));//宝物阵容图片
        // Star minus one selects the backdrop, so a 4-star item passes 3.
        HRSceneManager.GetInstance().SetGeneralCardPanel(mSpriteTreasureIconCase, bagData.GoodsStar - 1);//宝物背景颜色=星级
        
        HRLogicEquipment.GetHRLogicEquipment().SetEquipmentDataCardDatas(mSpriteTreasureIconCase1, mSpriteTreasureIconCase2, mSpriteTreasureIconCase3, bagData.GoodsId);
        // The {0} placeholder in the localized level pattern is replaced with the current level.
        mLabelLevel1.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", bagData.GoodsLv.ToString());

        // equipLimitExp is the item's base experience from the equipment table; NowExp includes
        // it, so it is subtracted before any level lookup.
        PublicClass.EquipmentData eData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(bagData.GoodsId);
        int equipLimitExp = 0;//宝物的基础经验
        equipLimitExp = eData.Exp;
        int condition = bagData.NowExp - equipLimitExp;//当前经验 - 宝物经验  
        mMyExp = condition;
        // Walks levels 0 through GoodsLv, subtracting each level's TreExp while the remainder
        // stays non-negative, which leaves the experience earned inside the current level.
        // Example: NowExp 150, base 50, TreExp 20 at level 0 and 30 at level 1, GoodsLv 1: 100
        // becomes 80, then 50. A level whose TreExp exceeds the remainder is skipped rather than
        // ending the loop.
        for (int i = 0; i <= bagData.GoodsLv; i++)
        {
            PublicClass.BagStreng data = HRXmlProps.GetInstance().GetStrengDataForID(bagData.GoodsStar, i);
            // A missing table row is logged with its level index.
            if (data == null)
            {
                Debug.LogError("ii异常=" + i);
            }
            if (condition - data.TreExp >= 0)
            {
                condition -= data.TreExp;//当前经验 减去当前等级使用的经验就是 要计算的经验 （配置表为累计算法）
            }
        }
        
        int allExpNum = 0;
        // Loops 0 through 40 inclusive, 41 rows, giving the cumulative experience up to level 40
        // for this star; CountAllExpByLevel(40, star) yields the same sum.
        for (int i = 0; i <= 40;i++)
        {
            PublicClass.BagStreng data = HRXmlProps.GetInstance().GetStrengDataForID(bagData.GoodsStar, i);
            allExpNum += data.TreExp;
        }
        mTotalExp = allExpNum;
        
        // Yellow bar numerator: experience already inside the current level plus all chosen
        // materials. Continuing the example above, 50 plus 20 from materials gives 70.
        int totalExp = mAllExpNum + condition;//下一级需要的总经验 = 全部材料经验 + 当前等级已使用经验

        // Both calls use the same table, so only their difference matters. With cumulative totals
        // 10, 30, 60, 100 for levels 0 to 3, own experience 35 maps to level 1 and 35 plus 40 from
        // materials to level 2, so mUpLvNum is 1. With no materials both calls match and mUpLvNum
        // is 0.
        int upLv1 = GetLevelByExp(bagData.NowExp + mAllExpNum - equipLimitExp, bagData.GoodsStar);//最后升到几级
        int upLv2 = GetLevelByExp(bagData.NowExp - equipLimitExp, bagData.GoodsStar);//升级之前等级
        mUpLvNum = upLv1 - upLv2;//本次可以提升的等级 
        
        // Cost per experience point depends on the main item's star: 15 at 5 stars, 10 at 4, 5 for
        // anything else. Example: 120 material experience on a 4-star item shows 1200.
        if (bagData.GoodsStar == 5)
        {
            mLabelCoseGold.text = (mAllExpNum * 15).ToString();//强化消耗星币
        }
        else if (bagData.GoodsStar == 4)
        {
            mLabelCoseGold.text = (mAllExpNum * 10).ToString();//强化消耗星币
        }
        else
        {
            mLabelCoseGold.text = (mAllExpNum * 5).ToString();//强化消耗星币
        }
        // The experience label shows the raw material sum, without the main item's own experience.
        mLabelCoseExp.text = mAllExpNum.ToString();//强化所需经验


        #region 如果选择了几个强化材料 那么就显示几个材料 宝物背景 如果没有选择材料 则不显示
        // Each branch shows the first N icon and backdrop pairs and hides the rest, with N the
        // material count capped at six; materials beyond the sixth are still counted in mAllExpNum
        // but get no slot.
        if (mLBData.Count >= 6)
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


            int imageID1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[0].GoodsId, MakeAssetType.PropIcon);
            int imageID2 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[1].GoodsId, MakeAssetType.PropIcon);
            int imageID3 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[2].GoodsId, MakeAssetType.PropIcon);
            int imageID4 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[3].GoodsId, MakeAssetType.PropIcon);
            int imageID5 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[4].GoodsId, MakeAssetType.PropIcon);
            int imageID6 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[5].GoodsId, MakeAssetType.PropIcon);

            // Backdrop index is quality minus one, raised to at least 1, so qualities 1 and 2 both
            // give 1, quality 3 gives 2 and quality 4 gives 3.
            int con1 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[0].GoodsId) - 1;
            int con2 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[1].GoodsId) - 1;
            int con3 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[2].GoodsId) - 1;
            int con4 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[3].GoodsId) - 1;
            int con5 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[4].GoodsId) - 1;
            int con6 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[5].GoodsId) - 1;
            if (con1 <= 1)
            {
                con1 = 1;
            }
            if (con2 <= 1)
            {
                con2 = 1;
            }
            if (con3 <= 1)
            {
                con3 = 1;
            }
            if (con4 <= 1)
            {
                con4 = 1;
            }
            if (con5 <= 1)
            {
                con5 = 1;
            }
            if (con6 <= 1)
            {
                con6 = 1;
            }

            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[0].GoodsId, mSpriteGoods1, imageID1, mSpriteGoodsCase1, con1, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[1].GoodsId, mSpriteGoods2, imageID2, mSpriteGoodsCase2, con2, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[2].GoodsId, mSpriteGoods3, imageID3, mSpriteGoodsCase3, con3, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[3].GoodsId, mSpriteGoods4, imageID4, mSpriteGoodsCase4, con4, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[4].GoodsId, mSpriteGoods5, imageID5, mSpriteGoodsCase5, con5, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[5].GoodsId, mSpriteGoods6, imageID6, mSpriteGoodsCase6, con6, true);
            if (DebugLogSwitch)
            {
                Debug.LogError("+==============" + mLBData.Count);
            }
            
        }
        else if (mLBData.Count >= 5)
        {
            // Five materials: slots 1 to 5 shown, slot 6 hidden; the lower branches follow the
            // same pattern with fewer slots.
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, true);
            SetActiveType(mSpriteGoods3.gameObject, true);
            SetActiveType(mSpriteGoods4.gameObject, true);
            SetActiveType(mSpriteGoods5.gameObject, true);
            
            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, true);
            SetActiveType(mSpriteGoodsCase3.gameObject, true);
            SetActiveType(mSpriteGoodsCase4.gameObject, true);
            SetActiveType(mSpriteGoodsCase5.gameObject, true);
            SetActiveType(mSpriteGoods6.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);


            int imageID1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[0].GoodsId, MakeAssetType.PropIcon);
            int imageID2 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[1].GoodsId, MakeAssetType.PropIcon);
            int imageID3 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[2].GoodsId, MakeAssetType.PropIcon);
            int imageID4 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[3].GoodsId, MakeAssetType.PropIcon);
            int imageID5 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[4].GoodsId, MakeAssetType.PropIcon);

            int con1 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[0].GoodsId) - 1;
            int con2 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[1].GoodsId) - 1;
            int con3 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[2].GoodsId) - 1;
            int con4 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[3].GoodsId) - 1;
            int con5 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[4].GoodsId) - 1;
            if (con1 <= 1)
            {
                con1 = 1;
            }
            if (con2 <= 1)
            {
                con2 = 1;
            }
            if (con3 <= 1)
            {
                con3 = 1;
            }
            if (con4 <= 1)
            {
                con4 = 1;
            }
            if (con5 <= 1)
            {
                con5 = 1;
            }
            
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[0].GoodsId, mSpriteGoods1, imageID1, mSpriteGoodsCase1, con1, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[1].GoodsId, mSpriteGoods2, imageID2, mSpriteGoodsCase2, con2, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[2].GoodsId, mSpriteGoods3, imageID3, mSpriteGoodsCase3, con3, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[3].GoodsId, mSpriteGoods4, imageID4, mSpriteGoodsCase4, con4, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[4].GoodsId, mSpriteGoods5, imageID5, mSpriteGoodsCase5, con5, true);
            if (DebugLogSwitch)
            {
                Debug.LogError("+==============" + mLBData.Count);
            }
            
        }
        else if (mLBData.Count >= 4)
        {
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, true);
            SetActiveType(mSpriteGoods3.gameObject, true);
            SetActiveType(mSpriteGoods4.gameObject, true);
            SetActiveType(mSpriteGoods5.gameObject, false);
            
            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, true);
            SetActiveType(mSpriteGoodsCase3.gameObject, true);
            SetActiveType(mSpriteGoodsCase4.gameObject, true);
            SetActiveType(mSpriteGoodsCase5.gameObject, false);
            SetActiveType(mSpriteGoods6.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);


            int imageID1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[0].GoodsId, MakeAssetType.PropIcon);
            int imageID2 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[1].GoodsId, MakeAssetType.PropIcon);
            int imageID3 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[2].GoodsId, MakeAssetType.PropIcon);
            int imageID4 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[3].GoodsId, MakeAssetType.PropIcon);
            
            int con1 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[0].GoodsId) - 1;
            int con2 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[1].GoodsId) - 1;
            int con3 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[2].GoodsId) - 1;
            int con4 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[3].GoodsId) - 1;
            if (con1 <= 1)
            {
                con1 = 1;
            }
            if (con2 <= 1)
            {
                con2 = 1;
            }
            if (con3 <= 1)
            {
                con3 = 1;
            }
            if (con4 <= 1)
            {
                con4 = 1;
            }
            
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[0].GoodsId, mSpriteGoods1, imageID1, mSpriteGoodsCase1, con1, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[1].GoodsId, mSpriteGoods2, imageID2, mSpriteGoodsCase2, con2, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[2].GoodsId, mSpriteGoods3, imageID3, mSpriteGoodsCase3, con3, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[3].GoodsId, mSpriteGoods4, imageID4, mSpriteGoodsCase4, con4, true);
            if (DebugLogSwitch)
            {
                Debug.LogError("+==============" + mLBData.Count);
            }
            
        }
        else if (mLBData.Count >= 3)
        {
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, true);
            SetActiveType(mSpriteGoods3.gameObject, true);
            SetActiveType(mSpriteGoods4.gameObject, false);
            SetActiveType(mSpriteGoods5.gameObject, false);
            
            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, true);
            SetActiveType(mSpriteGoodsCase3.gameObject, true);
            SetActiveType(mSpriteGoodsCase4.gameObject, false);
            SetActiveType(mSpriteGoodsCase5.gameObject, false);
            SetActiveType(mSpriteGoods6.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);


            int imageID1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[0].GoodsId, MakeAssetType.PropIcon);
            int imageID2 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[1].GoodsId, MakeAssetType.PropIcon);
            int imageID3 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[2].GoodsId, MakeAssetType.PropIcon);


            int con1 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[0].GoodsId) - 1;
            int con2 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[1].GoodsId) - 1;
            int con3 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[2].GoodsId) - 1;
            if (con1 <= 1)
            {
                con1 = 1;
            }
            if (con2 <= 1)
            {
                con2 = 1;
            }
            if (con3 <= 1)
            {
                con3 = 1;
            }
            
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[0].GoodsId, mSpriteGoods1, imageID1, mSpriteGoodsCase1, con1, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[1].GoodsId, mSpriteGoods2, imageID2, mSpriteGoodsCase2, con2, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[2].GoodsId, mSpriteGoods3, imageID3, mSpriteGoodsCase3, con3, true);
            if (DebugLogSwitch)
            {
                Debug.LogError("+==============" + mLBData.Count);
            }
            
        }
        else if (mLBData.Count >= 2)
        {
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, true);
            SetActiveType(mSpriteGoods3.gameObject, false);
            SetActiveType(mSpriteGoods4.gameObject, false);
            SetActiveType(mSpriteGoods5.gameObject, false);
            
            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, true);
            SetActiveType(mSpriteGoodsCase3.gameObject, false);
            SetActiveType(mSpriteGoodsCase4.gameObject, false);
            SetActiveType(mSpriteGoodsCase5.gameObject, false);
            SetActiveType(mSpriteGoods6.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);
            
            int imageID1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[0].GoodsId, MakeAssetType.PropIcon);
            int imageID2 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[1].GoodsId, MakeAssetType.PropIcon);
            
            int con1 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[0].GoodsId) - 1;
            int con2 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[1].GoodsId) - 1;
            if (con1 <= 1)
            {
                con1 = 1;
            }
            if (con2 <= 1)
            {
                con2 = 1;
            }
            
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[0].GoodsId, mSpriteGoods1, imageID1, mSpriteGoodsCase1, con1, true);
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[1].GoodsId, mSpriteGoods2, imageID2, mSpriteGoodsCase2, con2, true);
            if (DebugLogSwitch)
            {
                Debug.LogError("+==============" + mLBData.Count);
            }
            
        }
        else if (mLBData.Count >= 1)
        {
            SetActiveType(mSpriteGoods1.gameObject, true);
            SetActiveType(mSpriteGoods2.gameObject, false);
            SetActiveType(mSpriteGoods3.gameObject, false);
            SetActiveType(mSpriteGoods4.gameObject, false);
            SetActiveType(mSpriteGoods5.gameObject, false);
            
            SetActiveType(mSpriteGoodsCase1.gameObject, true);
            SetActiveType(mSpriteGoodsCase2.gameObject, false);
            SetActiveType(mSpriteGoodsCase3.gameObject, false);
            SetActiveType(mSpriteGoodsCase4.gameObject, false);
            SetActiveType(mSpriteGoodsCase5.gameObject, false);
            SetActiveType(mSpriteGoods6.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);
            
            int imageID1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mLBData[0].GoodsId, MakeAssetType.PropIcon);

            int con1 = HRLogicTips.GetInstance().GetPropsQualityForID(mLBData[0].GoodsId) - 1;
            if (con1 <= 1)
            {
                con1 = 1;
            }
            
            HRSceneManager.GetInstance().SetPublicIconImage(mLBData[0].GoodsId, mSpriteGoods1, imageID1, mSpriteGoodsCase1, con1, true);
            if (DebugLogSwitch)
            {
                Debug.LogError("+==============" + mLBData.Count);
            }
            
        }
        else
        {
            // No materials: all twelve slot objects are hidden, so a later strengthen reply starts
            // no slot animation.
            SetActiveType(mSpriteGoods1.gameObject, false);
            SetActiveType(mSpriteGoods2.gameObject, false);
            SetActiveType(mSpriteGoods3.gameObject, false);
            SetActiveType(mSpriteGoods4.gameObject, false);
            SetActiveType(mSpriteGoods5.gameObject, false);
            
            SetActiveType(mSpriteGoodsCase1.gameObject, false);
            SetActiveType(mSpriteGoodsCase2.gameObject, false);
            SetActiveType(mSpriteGoodsCase3.gameObject, false);
            SetActiveType(mSpriteGoodsCase4.gameObject, false);
            SetActiveType(mSpriteGoodsCase5.gameObject, false);
            SetActiveType(mSpriteGoods6.gameObject, false);
            SetActiveType(mSpriteGoodsCase6.gameObject, false);
            if (DebugLogSwitch)
            {
                Debug.LogError("+==============" + mLBData.Count);
            }
            
        }

        // Runs on all twelve slot objects, visible or not, so any sprite faded by
        // CloneGameObjectMaya returns to full opacity and scale 1 before it is shown again.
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
        #endregion

        mLabelPropertyText1.text = bagData.GoodsText;
        int colorNum = bagData.GoodsStar - 1;
        if (colorNum <= 1)
        {
            colorNum = 1;
        }
        // The unlock label is filled only when the name lookup found it.
        if (mLabelPropertyText2 != null)
        {
            mLabelPropertyText2.text = InitTreasureUnlock(bagData);
        }

        // With no level gain the bars show partial progress toward the next level; with a gain,
        // RefreshPropertiesBox fills the yellow bar and shows the level preview instead.
        if (mUpLvNum <= 0)
        {
            PublicClass.BagStreng bagS = null;
            // At level 40 or below the next level's row is read; above 40 the current level's row
            // is used.
            if (bagData.GoodsLv <= 40)
            {
                bagS = HRXmlProps.GetInstance().GetStrengDataForID(bagData.GoodsStar, bagData.GoodsLv + 1);
            }
            else
            {
                bagS = HRXmlProps.GetInstance().GetStrengDataForID(bagData.GoodsStar, bagData.GoodsLv);
            }

            int limitExp = bagS.TreExp;//宝物等级提升 需要的经验
            // Both fractions use the next level's TreExp as denominator and are clamped into 0.001
            // to 1, so a zero or negative ratio becomes 0.001. Example: 50 inside the level, 20
            // from materials, TreExp 100: the white bar gets 0.5 and the yellow bar 0.7.
            float exp1 = (float) condition / limitExp;
            float exp2 = (float) totalExp / limitExp;
            
            if (exp1 <= 0)
            {
                exp1 = 0.001f;
            }
            if (exp2 <= 0)
            {
                exp2 = 0.001f;
            }
            if (exp1 > 1)
            {
                exp1 = 1;
            }
            if (exp2 > 1)
            {
                exp2 = 1;
            }
            mSpriteEnergy.fillAmount = exp1;
            mSpriteEnergyFull.fillAmount = exp2;
            RefreshPropertiesBox(false, 0);
        }
        else
        {
            RefreshPropertiesBox(true, mUpLvNum);
        }
    }
    
    /// <summary>
    /// Cumulative TreExp from level 0 through level inclusive for one star, walking the table from
    /// the start on every call. Example: TreExp 10, 20, 30 for levels 0 to 2 gives 60 for level 2.
    /// </summary>
    private int CountAllExpByLevel(int level, int star)//根据等级算出整个等级需要的经验
    {
        int allExp = 0;
        for (int i = 0; i <= level; i++)
        {
            PublicClass.BagStreng bagS = HRXmlProps.GetInstance().GetStrengDataForID(star, i);
            allExp += bagS.TreExp;
        }

        return allExp;
    }
    

    /// <summary>
    /// Returns the first level i in 0..99 whose cumulative total reaches exp, or the level i where
    /// cum(i) &lt; exp &lt; cum(i+1). With totals 10, 30, 60: exp 5 gives 0, exp 35 gives 1, and
    /// exp exactly 30 gives 1 because the strict test on cum(i+1) moves past level 0. If no level
    /// matches, the result stays 0. Each step calls CountAllExpByLevel, so the work grows with the
    /// square of the level.
    /// </summary>
    private int GetLevelByExp(int exp, int star)//根据经验算出等级
    {
        int allLevel = 0;
        for (int i = 0; i < 100; i++)
        {
            if (CountAllExpByLevel(i, star) < exp)
            {
                if (CountAllExpByLevel(i+1, star) > exp)
                {
                    allLevel = i;
                    break;
                }
                else
                {
                    continue;
                }
            }
            else
            {
                allLevel = i;
                break;
            }
        }
        return allLevel;
    }

    /// <summary>
    /// Restores a slot object to scale 1 and, when it has a TweenColor, plays an opaque-to-opaque
    /// tween over 0.01 s, which sets its color back to opaque white almost at once and undoes the
    /// fade from CloneGameObjectMaya.
    /// </summary>
    private void SetActiveTypeBig(GameObject obj)
    {
        obj.transform.localScale = new Vector3(1, 1, 1);
        TweenColor tweenColor = obj.GetComponent<TweenColor>();
        if (tweenColor != null)
        {
            tweenColor.from = new Color(1, 1, 1, 1);
            tweenColor.to = new Color(1, 1, 1, 1);
            tweenColor.enabled = true;
            tweenColor.ResetToBeginning();
            tweenColor.duration = 0.01f;
            tweenColor.Play(true);
        }
    }
    
    /// <summary>
    /// Builds one label string listing every non-zero unlock bonus in the item's record: Hp20,
    /// Atk20, dmg20 and Redmg20 unlock at level 20, seven more at level 40. A reached threshold
    /// writes the entry with the NGUI color tag [FCE7AC]; otherwise it uses [999999] with the
    /// localized unlock-level note appended. No record yields an empty string.
    /// </summary>
    private string InitTreasureUnlock(PublicClass.BagData data)
    {
        string text = string.Empty;
        PublicClass.TreasureUnlock tuData = HRXmlTips.GetInstance().GetTreasureUnlock(data.GoodsId);
        if (tuData == null)
        {
            return text;
        }
        if (tuData.Hp20 != 0)
        {
            // The test is >= 20, so a level-20 item already shows this entry as unlocked.
            if (data.GoodsLv >= 20)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelAppHP1").Replace("{0}", tuData.Hp20.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelAppHP1").Replace("{0}", tuData.Hp20.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 20.ToString()) + Linefeed;
            }
        }
        if (tuData.Atk20 != 0)
        {
            if (data.GoodsLv >= 20)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelAppAtk1").Replace("{0}", tuData.Atk20.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelAppAtk1").Replace("{0}", tuData.Atk20.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 20.ToString()) + Linefeed;
            }
        }
        if (tuData.dmg20 != 0)
        {
            if (data.GoodsLv >= 20)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelReDMG").Replace("{0}", tuData.dmg20.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelReDMG").Replace("{0}", tuData.dmg20.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 20.ToString()) + Linefeed;
            }
        }
        if (tuData.Redmg20 != 0)
        {
            if (data.GoodsLv >= 20)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelReMagDMG").Replace("{0}", tuData.Redmg20.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelReMagDMG").Replace("{0}", tuData.Redmg20.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 20.ToString()) + Linefeed;
            }
        }
        // From here the threshold is 40; the order of these checks fixes the order of entries in
        // the text.
        if (tuData.Blok40 != 0)
        {
            if (data.GoodsLv >= 40)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelBlock").Replace("{0}", tuData.Blok40.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelBlock").Replace("{0}", tuData.Blok40.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 40.ToString()) + Linefeed;
            }
        }
        if (tuData.Crit40 != 0)
        {
            if (data.GoodsLv >= 40)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelCrit").Replace("{0}", tuData.Crit40.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelCrit").Replace("{0}", tuData.Crit40.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 40.ToString()) + Linefeed;
            }
        }
        if (tuData.DeBlok40 != 0)
        {
            if (data.GoodsLv >= 40)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelDeBlock").Replace("{0}", tuData.DeBlok40.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelDeBlock").Replace("{0}", tuData.DeBlok40.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 40.ToString()) + Linefeed;
            }
        }
        if (tuData.DeCrit40 != 0)
        {
            if (data.GoodsLv >= 40)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelDeCrit").Replace("{0}", tuData.DeCrit40.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelDeCrit").Replace("{0}", tuData.DeCrit40.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 40.ToString()) + Linefeed;
            }
        }
        if (tuData.Dod40 != 0)
        {
            if (data.GoodsLv >= 40)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelDod").Replace("{0}", tuData.Dod40.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelDod").Replace("{0}", tuData.Dod40.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 40.ToString()) + Linefeed;
            }
        }
        if (tuData.Heal40 != 0)
        {
            if (data.GoodsLv >= 40)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelApHeal").Replace("{0}", tuData.Heal40.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelApHeal").Replace("{0}", tuData.Heal40.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 40.ToString()) + Linefeed;
            }
        }
        if (tuData.Hit40 != 0)
        {
            if (data.GoodsLv >= 40)
            {
                text += "[FCE7AC]" + PLocalization.Localize("UITipsLabelHIT").Replace("{0}", tuData.Hit40.ToString()) + Linefeed;
            }
            else
            {
                text += "[999999]" + PLocalization.Localize("UITipsLabelHIT").Replace("{0}", tuData.Hit40.ToString()) + PLocalization.Localize("UITipsLabelTreasureUnlockLevel").Replace("{0}", 40.ToString()) + Linefeed;
            }
        }
        return text;
    }
    
    /// <summary>
    /// Auto-add passes false for every entry of the strengthen list, collects candidates in four
    /// passes, marks up to the first six with true and then rebuilds the screen. Pass order sets
    /// priority: 4-star with quality at most 3, then 5-star with quality at most 3, then 2-star or
    /// lower with quality above 3, then 3-star with quality above 3. The main item and GoodsIds
    /// 16000, 15000 and 15001 are never taken.
    /// </summary>
    private void InitAddFiveCardData()//自动添加强化材料
    {
        List<PublicClass.BagData> bagAll = HRLogicBag.GetHRLogicBag().GetListBagDataStrengthenData();
        for (int i = 0; i < bagAll.Count; i++)
        {
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(false, bagAll[i].Id);
        }

        int id = HRLogicBag.GetHRLogicBag().GetMainBagStrengthenId();//主卡ID
        List<PublicClass.BagData> mZB10 = new List<PublicClass.BagData>();
        #region 
        // The star and quality tests of the four passes don't overlap, so no candidate is added
        // twice; items outside all four groups, such as a 3-star item of quality 3, are never
        // offered.
        for (int i = 0; i < bagAll.Count; i++)
        {
            if (bagAll[i].GoodsStar == 4 && bagAll[i].GoodsQuality <= 3 && bagAll[i].Id != id && bagAll[i].GoodsId != 16000 && bagAll[i].GoodsId != 15000 && bagAll[i].GoodsId != 15001)
            {
                mZB10.Add(bagAll[i]);
            }
        }
        for (int i = 0; i < bagAll.Count; i++)
        {
            if (bagAll[i].GoodsStar == 5 && bagAll[i].GoodsQuality <= 3 && bagAll[i].Id != id && bagAll[i].GoodsId != 16000 && bagAll[i].GoodsId != 15000 && bagAll[i].GoodsId != 15001)
            {
                mZB10.Add(bagAll[i]);
            }
        }
        for (int i = 0; i < bagAll.Count; i++)
        {
            if (bagAll[i].GoodsStar <= 2 && bagAll[i].GoodsQuality > 3 && bagAll[i].Id != id && bagAll[i].GoodsId != 16000 && bagAll[i].GoodsId != 15000 && bagAll[i].GoodsId != 15001)
            {
                mZB10.Add(bagAll[i]);
            }
        }
        for (int i = 0; i < bagAll.Count; i++)
        {
            if (bagAll[i].GoodsStar == 3 && bagAll[i].GoodsQuality > 3 && bagAll[i].Id != id && bagAll[i].GoodsId != 16000 && bagAll[i].GoodsId != 15000 && bagAll[i].GoodsId != 15001)
            {
                mZB10.Add(bagAll[i]);
            }
        }
        #endregion
        
        // Takes the first min(count, 6) candidates in list order; an empty candidate list shows a
        // warning instead, and InitData still runs.
        if (mZB10.Count >= 6)
        {
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[0].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[1].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[2].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[3].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[4].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[5].Id);
        }
        else if (mZB10.Count >= 5)
        {
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[0].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[1].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[2].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[3].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[4].Id);
        }
        else if (mZB10.Count >= 4)
        {
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[0].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[1].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[2].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[3].Id);
        }
        else if (mZB10.Count >= 3)
        {
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[0].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[1].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[2].Id);
        }
        else if (mZB10.Count >= 2)
        {
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[0].Id);
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[1].Id);
        }
        else if (mZB10.Count >= 1)
        {
            HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mZB10[0].Id);
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError2"));
        }

        InitData();
    }
    
    private void SetActiveType(GameObject obj, bool bol)
    {
        obj.SetActive(bol);
    }

    /// <summary>
    /// When bol is false the preview labels are cleared and mLabelLevel shows the current level.
    /// When true, mLabelLevel is cleared, the tweened label shows current and raised level, and the
    /// yellow bar is enabled and filled. The percentage line appears only for quality above 5 at 3,
    /// 4 or 5 stars, at 0.5, 0.8 or 1.0 percent per level. Example: a 4-star item at level 7
    /// gaining 2 shows level 7 to 9 and +1.6%.
    /// </summary>
    private void RefreshPropertiesBox(bool bol, int lv)
    {
        // Reads the main item again through the bag logic rather than taking it from InitData.
        int id = HRLogicBag.GetHRLogicBag().GetMainBagStrengthenId();
        PublicClass.BagData bagData = HRLogicBag.GetHRLogicBag().GetOneBag2Data(id);
        
        if (bol == false)
        {
            mLabelPropertyTextAdd.text1 = string.Empty;
            mLabelPropertyTextAdd.text2 = string.Empty;
            mLabelLevel.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", bagData.GoodsLv.ToString());
            mLabelLevelAdd.text1 = string.Empty;
            mLabelLevelAdd.text2 = string.Empty;
            
        } else 
        {
            if (bagData.GoodsStar == 3 && bagData.GoodsQuality > 5)
            {
                mLabelPropertyTextAdd.text1 = "+" + 0.5 * lv + "%";
                mLabelPropertyTextAdd.text2 = "+" + 0.5 * lv + "%";
            }
            else if (bagData.GoodsStar == 4 && bagData.GoodsQuality > 5)
            {
                mLabelPropertyTextAdd.text1 = "+" + 0.8 * lv + "%";
                mLabelPropertyTextAdd.text2 = "+" + 0.8 * lv + "%";
            }
            else if (bagData.GoodsStar == 5 && bagData.GoodsQuality > 5)
            {
                mLabelPropertyTextAdd.text1 = "+" + 1.0f * lv + "%";
                mLabelPropertyTextAdd.text2 = "+" + 1.0f * lv + "%";
            }
            else
            {
                mLabelPropertyTextAdd.text1 = string.Empty;
                mLabelPropertyTextAdd.text2 = string.Empty;
            }
            mLabelLevelAdd.text1 = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", bagData.GoodsLv.ToString());
            mLabelLevelAdd.text2 = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", (bagData.GoodsLv + lv).ToString());
            mLabelLevel.text = string.Empty;
            mSpriteEnergyFull.enabled = true;
            mSpriteEnergyFull.fillAmount = 1;
        }
    }
    
    /// <summary>
    /// Routes clicks by the clicked object's name; any other name falls through with no effect.
    /// </summary>
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }

		if (clickBtn.name.Equals("BtnBack"))
		{//返回上个界面
            // The scene's destruction is requested first, then the main item id is set to 0.
            GTSceneManager.GetInstance().DestoryScene(this);
            HRLogicBag.GetHRLogicBag().SetMainBagStrengthenId(0);//选择类型
        }
		else if (clickBtn.name.Equals("BtnOpenCardStrengthenChoose"))
		{//选择锻造材料
			GTSceneManager.GetInstance().ShowScene(typeof(HRSceneBagTreasureStrengthenChoose), PANELTYPE.PanelBoxNoEffect);
        }
		else if (clickBtn.name.Equals("BtnCardAdd"))
		{//一键添加
			InitAddFiveCardData();
        }
		else if (clickBtn.name.Equals("BtnCardStrengthen"))//强化
		{
			// This count reads Choose on all entries without excluding the main id, unlike the
			// material list in InitData.
			List<PublicClass.BagData> mLBData = HRLogicBag.GetHRLogicBag().GetListBag2Data();
			List<PublicClass.BagData> mLBDataChoose = new List<PublicClass.BagData>();
			for (int i = 0; i < mLBData.Count; i++)
			{
				if (mLBData[i].Choose == true)
				{
					mLBDataChoose.Add(mLBData[i]);
				}
			}
			if (mLBDataChoose.Count >= 1)
			{
                // If material plus own experience would exceed the level-40 total, a prompt asks
                // first and its answer arrives in ReturnBagHighTotalExpResultData; otherwise the
                // request goes out at once with mUpLvNum from the last InitData. Example: total
                // 5000, own 4800, materials 300 gives 5100, so the prompt appears.
                if (mAllExpNum + mMyExp > mTotalExp)
                {
                    HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UIEquipmentTextError5"), "ReturnBagHighTotalExpResultData");
                }
                else
                {
                    HRLogicBag.GetHRLogicBag().SendBagTreasureStrengthenWithUpLv(mUpLvNum, "ReturnBagTreasureStrengthenWithUpLv");//强化一个宝物
                }
			}
			else
			{
				// With nothing chosen only a warning is shown and no request is sent.
				HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIEquipmentTextError4"));
			}
		}
	}
}
