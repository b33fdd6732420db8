 /*
  * Drives the home screen. Scene setup binds the main camera's draggable-camera component to the
  * town background and to nine building colliders, caches the corner badge sprites, and then runs
  * InitData, InitPanel and InitImageAnim in that order. InitData and InitPanel run again on
  * refresh notifications. Badge counts arrive through ReturnMainuiSuperscript and are read back
  * from HRLogicMainUI. Button presses go to DealClickUIButton, which matches the clicked object's
  * name and opens the matching scene, usually after an unlock check. The novice guide links
  * InitData and the click handler: a guided building loses drag forwarding in InitData and gets it
  * back when clicked.
  */
 using System;
using ZalveFen;
using UnityEngine;

/// <summary>
/// 主界面
/// </summary>
public class HRSceneHome : GTScene
{
    /// <summary>
    /// 整个画面效果容器
    /// </summary>
    private GameObject mGameobjectEffectGroup;
    /// <summary>
    /// 视口拖动
    /// </summary>
    private JALTENORDraggableCamera mDraggableCamera;
    /// <summary>
    /// 新手引导拖动裂纹
    /// </summary>
    private BoxCollider mNoviceRefinFurnace;
    /// <summary>
    /// 新手引导拖动修炼道场
    /// </summary>
    private BoxCollider mNoviceAstrologyForum;
    /// <summary>
    /// 新手引导拖动名将殿
    /// </summary>
    private BoxCollider mNoviceFamousGeneral;
    /// <summary>
    /// 新手引导拖动命运之路
    /// </summary>
    private BoxCollider mNoviceDestiny;
    /// <summary>
    /// 角上数字的Background
    /// </summary>
    private UISprite mDragonTreasureSuperscript;
    /// <summary>
    /// 角上数字的Background
    /// </summary>
    private UISprite mDailyTasksSuperscript;
    /// <summary>
    /// 角上数字的Background
    /// </summary>
    private UISprite mTreviFountainSuperscript;
    /// <summary>
    /// 角上数字的Background
    /// </summary>
    private UISprite mWarehouseSuperscript;
    /// <summary>
    /// 角上数字的Background
    /// </summary>
    private UISprite mMysteriousSuperscript;
    /// <summary>
    /// 角上数字的Background
    /// </summary>
    private UISprite mUnionSuperscript;
    /// <summary>
    /// 角上数字的Background
    /// </summary>
    private UISprite mFamousGeneralSuperscript;

    #region 执行函数

    /// <summary>
    /// ReturnContractionControl is posted here and again in OnOnDestroy, so listeners hear it both
    /// when this scene opens and when it closes. Cached resources are cleared only after the base
    /// start has run.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnContractionControl");
        GTResourceManager.ClearCachedResource();
    }

    protected override void OnOnDestroy()
    {
        // The contraction message goes out before base teardown and before coroutines stop, so it
        // is posted while the scene is still intact.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnContractionControl");
        base.OnOnDestroy();
        StopAllCoroutines();

        // The draggable camera sits on the shared main camera, not on this scene's UI, so it is
        // destroyed here by hand. This also removes an instance that OnInitSceneData found already
        // attached rather than added.
        if(mDraggableCamera != null)
        {
            GameObject.Destroy(mDraggableCamera);
        }
    }

    /// <summary>
    /// The update, late-update and per-second hooks only forward to the base scene, so no per-frame
    /// work happens in this class.
    /// </summary>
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
    /// The base scene handles the click first, then DealClickUIButton routes it by object name.
    /// </summary>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    /// <summary>
    /// A data refresh reruns only InitData, which reloads badges and re-evaluates the novice guide
    /// but leaves the shared top and bottom bars as they are. InitPanel runs only at setup and on
    /// ReturnRefreshHomeScene.
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        InitData();
    }
    #endregion
    #region 初始化
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MainUI/PanelHome.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are added before the post below, so this scene's own ReturnUIHomeBack handler
        // is among the receivers and can set the message-over flag.
        RegisterMessage();
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIHomeBack");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        SetAllowDestoryFlag(false);
        // Everything InitData, InitPanel and InitImageAnim use is cached in this block, which is
        // why those three are called at its end rather than from elsewhere during setup.
        if (this.mUI != null)
        {
            // An existing draggable camera on the main camera is reused, and one is added only
            // when none is found, so this code never puts a second instance there.
            this.mDraggableCamera = HRSceneManager.GetInstance().GetMainCamera().GetComponent<JALTENORDraggableCamera>();
            if (this.mDraggableCamera == null)
            {
                this.mDraggableCamera = HRSceneManager.GetInstance().GetMainCamera().gameObject.AddComponent<JALTENORDraggableCamera>();
            }

            if(this.mDraggableCamera != null)
            {
                // The background root both forwards drags to the camera and becomes its
                // rootForBounds.
                Transform draggableCameraRoot = PublicFunction.GetComponentByLocalPath<Transform>(this.mUI, "PanelButtonGroup/DragBGGroup/BaseDragScale");

                // Each building collider gets a JALTENORDragCamera pointing at the shared camera, so
                // pressing a building can still pan the town instead of swallowing the drag.
                JALTENORDragCamera.Get(draggableCameraRoot.gameObject).draggableCamera = this.mDraggableCamera;
                this.mDraggableCamera.enabled = true;
                this.mDraggableCamera.rootForBounds = draggableCameraRoot;
                // Drag settings: scale (1, 0) weights x by 1 and y by 0, and momentumAmount 50 and
                // outScale 0.01 go with the Momentum drag effect.
                this.mDraggableCamera.scale = new Vector2(1, 0);
                this.mDraggableCamera.dragEffect = UIDragObject.DragEffect.Momentum;
                this.mDraggableCamera.smoothDragStart = true;
                this.mDraggableCamera.momentumAmount = 50;
                this.mDraggableCamera.outScale = 0.01f;
            }


            // The four guided buildings keep their colliders in fields because InitData hands each
            // transform and collider size to the novice guide and toggles that building's drag
            // forwarder.
            this.mNoviceRefinFurnace = PublicFunction.GetComponentByLocalPath<BoxCollider>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnRefinFurnace");
            this.mNoviceAstrologyForum = PublicFunction.GetComponentByLocalPath<BoxCollider>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnAstrologyForum");
            this.mNoviceDestiny = PublicFunction.GetComponentByLocalPath<BoxCollider>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnDestiny");
            this.mNoviceFamousGeneral = PublicFunction.GetComponentByLocalPath<BoxCollider>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnFamousGeneral");

            JALTENORDragCamera.Get(this.mNoviceRefinFurnace.gameObject).draggableCamera = this.mDraggableCamera;
            JALTENORDragCamera.Get(this.mNoviceAstrologyForum.gameObject).draggableCamera = this.mDraggableCamera;
            JALTENORDragCamera.Get(this.mNoviceDestiny.gameObject).draggableCamera = this.mDraggableCamera;
            JALTENORDragCamera.Get(this.mNoviceFamousGeneral.gameObject).draggableCamera = this.mDraggableCamera;

            // These five buildings are looked up only to forward drags, so their colliders stay
            // local.
            BoxCollider boxcollider = PublicFunction.GetComponentByLocalPath<BoxCollider>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnEveryDay");
            BoxCollider boxcollider1 = PublicFunction.GetComponentByLocalPath<BoxCollider>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnArmyCorp");
            BoxCollider boxcollider2 = PublicFunction.GetComponentByLocalPath<BoxCollider>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnEquipment");
            BoxCollider boxcollider3 = PublicFunction.GetComponentByLocalPath<BoxCollider>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnMysteryShop");
            BoxCollider boxcollider4 = PublicFunction.GetComponentByLocalPath<BoxCollider>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnSermon");

            JALTENORDragCamera.Get(boxcollider.gameObject).draggableCamera = this.mDraggableCamera;
            JALTENORDragCamera.Get(boxcollider1.gameObject).draggableCamera = this.mDraggableCamera;
            JALTENORDragCamera.Get(boxcollider2.gameObject).draggableCamera = this.mDraggableCamera;
            JALTENORDragCamera.Get(boxcollider3.gameObject).draggableCamera = this.mDraggableCamera;
            JALTENORDragCamera.Get(boxcollider4.gameObject).draggableCamera = this.mDraggableCamera;

            // The effect group is cached so that InitData can put it back at its local origin on
            // every refresh.
            this.mGameobjectEffectGroup = PublicFunction.GetComponentByLocalPath<Transform>(this.mUI, "PanelEffectGroup").gameObject;
            PFollowCamera follow = PublicFunction.GetComponentByLocalPath<PFollowCamera>(mUI, "PanelButtonGroup/DragBGGroup/Bg3/FollowGroup");

            // MoveFactor is one third, about 0.333, and the follow layer is given the main camera
            // and this scene as its references.
            follow.MoveFactor = 1f / 3f;
            follow.Cam = HRSceneManager.GetInstance().GetMainCamera();
            follow.SelfScene = this;

            // Each badge is the Subscript child of a building. The field names do not match the
            // button names one to one: mDragonTreasureSuperscript belongs to BtnAstrologyForum,
            // mTreviFountainSuperscript to BtnDestiny, mWarehouseSuperscript to BtnEquipment and
            // mUnionSuperscript to BtnArmyCorp, and ReturnMainuiSuperscript writes through these
            // fields.
            this.mDragonTreasureSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnAstrologyForum/Subscript");
            this.mDailyTasksSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnEveryDay/Subscript");
            this.mTreviFountainSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnDestiny/Subscript");
            this.mWarehouseSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnEquipment/Subscript");
            this.mMysteriousSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnMysteryShop/Subscript");
            this.mUnionSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnArmyCorp/Subscript");
            this.mFamousGeneralSuperscript = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnFamousGeneral/Subscript");
            // InitData must come after the lookups above because it uses the effect group and the
            // guided colliders.
            InitData();
            InitPanel();
            InitImageAnim();
        }
    }

    private void RegisterMessage()
    {
        // Each registered name matches a method of this class that takes a Notification with the
        // same name: ReturnUIHomeBack, ReturnMainuiSuperscript, ReturnRefreshHomeScene and
        // StartMainUINoviceTask.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUIHomeBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMainuiSuperscript");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRefreshHomeScene");
        NotificationCenter.DefaultCenter().AddObserver(this, "StartMainUINoviceTask");
    }

    private void ReturnRefreshHomeScene(Notification ev)
    {
        // A full home refresh reruns both the data and the shared bars, unlike OnRefreshData.
        InitData();
        InitPanel();
    }

    private void StartMainUINoviceTask(Notification ev)
    {
        // Starting a home novice task needs only InitData, which decides again which guide step,
        // if any, to show.
        InitData();
    }

    /// <summary>
    /// 处理返回主界面的消息
    /// </summary>
    /// <param name="ev"></param>
    void ReturnUIHomeBack(Notification ev)
    {
        // Marks message setup as finished once the post from OnInitMsgData reaches this scene.
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 初始化重点数据
    /// </summary>
    public void InitPanel()
    {
        // Puts the shared main UI into the home layout. The public panel is closed and the top
        // bar, chat, mail and bottom buttons are shown. The black sprite, big-panel state, side
        // arrows and top line are turned off, and the scroll bar, title, top buttons and bottom
        // text are cleared with null.
        HRLogicMainUI.GetInstance().ClosePublicScene();
        HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(true);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(true);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(false);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(false);

        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        HRLogicMainUI.GetInstance().SetTopButtonState(null);

        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        // The left, right and centre bottom buttons are each passed false as their first argument
        // together with their label text.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "返回", null);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "主页", null);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "开始", null);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        // Badge data is reinitialised first, and then the effect group is moved back to local
        // zero.
        HRLogicMainUI.GetInstance().InitSupersceipt();

        this.mGameobjectEffectGroup.transform.localPosition = Vector3.zero;

        //新手引导
        if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1090, this.mNoviceRefinFurnace.transform, mNoviceRefinFurnace.size))
        {
            // The guide ids are tried in a fixed order (1090, 1094, 1099, 1110), and the else-if
            // chain stops at the first ShowNoviceGuide call that returns true, so at most one
            // building is guided per call. That building's drag forwarder is disabled, so a press
            // on it no longer reaches the shared camera. The matching branch of DealClickUIButton
            // enables it again.
            JALTENORDragCamera pc = this.mNoviceRefinFurnace.GetComponent<JALTENORDragCamera>();
            if (pc != null)
            {
                pc.enabled = false;
            }
        }
        else if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1094, this.mNoviceFamousGeneral.transform, mNoviceFamousGeneral.size))
        {
            JALTENORDragCamera pc = this.mNoviceFamousGeneral.GetComponent<JALTENORDragCamera>();
            if (pc != null)
            {
                pc.enabled = false;
            }
        }
        else if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1099, this.mNoviceDestiny.transform, mNoviceDestiny.size))
        {
            JALTENORDragCamera pc = this.mNoviceDestiny.GetComponent<JALTENORDragCamera>();
            if (pc != null)
            {
                pc.enabled = false;
            }
        }
        else if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1110, this.mNoviceAstrologyForum.transform, mNoviceAstrologyForum.size))
        {
            // The astrology forum is checked last, so if any earlier id returns true this one is
            // never asked.
            JALTENORDragCamera pc = this.mNoviceAstrologyForum.GetComponent<JALTENORDragCamera>();
            if (pc != null)
            {
                pc.enabled = false;
            }
        }
    }

    /// <summary>
    /// 初始化资源动画
    /// </summary>
    private void InitImageAnim()
    {
        // InitImageAnim is called only from OnInitSceneData. That matters because each call adds
        // new animation components rather than reusing existing ones.
        if (this.mUI != null)
        {
            UISprite spriteSeawave = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/SpriteSeaWave");
            if (spriteSeawave != null)
            {
                JALTENORSpriteAnimation spriteAnimation = spriteSeawave.gameObject.AddComponent<JALTENORSpriteAnimation>();
                // The sea wave plays at 3 frames per second in ping-pong, with frame prefix
                // SeaWave1_ and Snap off.
                spriteAnimation.FPS = 3;
                spriteAnimation.LoopType = JALTENORSpriteAnimation.LOOPTYPE.PingPong;
                spriteAnimation.MultiAtlas = false;
                spriteAnimation.Prefix = "SeaWave1_";
                spriteAnimation.Snap = false;
            }

            UISprite spriteBtnFamousGeneral = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnFamousGeneral/Sprite");
            UISprite spriteBtnMysteryShop = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnMysteryShop/Sprite");
            // Both building sprites must be found before either one gets its animation. They share
            // the btn_106_anim_ frames at 7 frames per second with Snap on.
            if (spriteBtnFamousGeneral != null && spriteBtnMysteryShop != null)
            {
                JALTENORSpriteAnimation spriteAnimation = spriteBtnFamousGeneral.gameObject.AddComponent<JALTENORSpriteAnimation>();
                spriteAnimation.FPS = 7;
                spriteAnimation.LoopType = JALTENORSpriteAnimation.LOOPTYPE.PingPong;
                spriteAnimation.MultiAtlas = false;
                spriteAnimation.Prefix = "btn_106_anim_";
                spriteAnimation.Snap = true;

                JALTENORSpriteAnimation spriteAnimation2 = spriteBtnMysteryShop.gameObject.AddComponent<JALTENORSpriteAnimation>();
                spriteAnimation2.FPS = 7;
                spriteAnimation2.LoopType = JALTENORSpriteAnimation.LOOPTYPE.PingPong;
                spriteAnimation2.MultiAtlas = false;
                spriteAnimation2.Prefix = "btn_106_anim_";
                spriteAnimation2.Snap = true;
            }

            UISprite spriteBtnAstrologyForum = PublicFunction.GetComponentByLocalPath<UISprite>(this.mUI, "PanelButtonGroup/DragBGGroup/GroupBuild/BtnAstrologyForum/Sprite");

            if (spriteBtnAstrologyForum != null)
            {
                // The astrology forum uses its own btn_104_anim_ frames with the same 7 fps
                // ping-pong settings.
                JALTENORSpriteAnimation spriteAnimation = spriteBtnAstrologyForum.gameObject.AddComponent<JALTENORSpriteAnimation>();
                spriteAnimation.FPS = 7;
                spriteAnimation.LoopType = JALTENORSpriteAnimation.LOOPTYPE.PingPong;
                spriteAnimation.MultiAtlas = false;
                spriteAnimation.Prefix = "btn_104_anim_";
                spriteAnimation.Snap = true;
            }
        }
    }
    #endregion
    #region 角上数组倒计时信节
    /// <summary>
    /// 处理角上数字
    /// </summary>
    /// <param name="ev"></param>
    void ReturnMainuiSuperscript(Notification ev)
    {
        // ev.data must hold a boxed int, or an enum value backed by int, because it is unboxed to
        // int before the cast; any other boxed type throws InvalidCastException. A value outside
        // the listed cases falls through the switch and changes nothing.
        PublicClass.MAINUISUPERSCRIPT supersript = (PublicClass.MAINUISUPERSCRIPT)((int)ev.data);
        switch (supersript)
        {
            case PublicClass.MAINUISUPERSCRIPT.DRAGONTREASURE:
                // Each case reads the current count for the same enum value from HRLogicMainUI and
                // writes it to that building's badge.
                SetGameObjectLabelNum(mDragonTreasureSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(supersript));
                break;
            case PublicClass.MAINUISUPERSCRIPT.DAYTASKS:
                SetGameObjectLabelNum(mDailyTasksSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(supersript));
                break;
            case PublicClass.MAINUISUPERSCRIPT.TREVIFOUNTAIN:
                SetGameObjectLabelNum(mTreviFountainSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(supersript));
                break;
            case PublicClass.MAINUISUPERSCRIPT.WAREHOUSE:
                SetGameObjectLabelNum(mWarehouseSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(supersript));
                break;
            case PublicClass.MAINUISUPERSCRIPT.MYSTERYTRADERS:
                SetGameObjectLabelNum(mMysteriousSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(supersript));
                break;
            case PublicClass.MAINUISUPERSCRIPT.ASSOCIATION:
                SetGameObjectLabelNum(mUnionSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(supersript));
                break;
            case PublicClass.MAINUISUPERSCRIPT.FAMOUSGENERAL:
                SetGameObjectLabelNum(mFamousGeneralSuperscript, HRLogicMainUI.GetInstance().GetMainUISupersceipt(supersript));
                break;

        }
    }

    private void SetGameObjectLabelNum(UISprite spr, int num)
    {
        if (spr != null)
        {
            // The count decides the badge state. For 3 the badge shows with text "3", for 0 it
            // shows with empty text, and for -1 or any other negative value it is hidden and its
            // label set to "-1". A null sprite is skipped.
            UILabel gameLabel = PublicFunction.GetComponentByLocalPath<UILabel>(spr.gameObject, "SubscriptLabel");
            if (num > 0)
            {
                spr.transform.gameObject.SetActive(true);
                gameLabel.text = num.ToString();
            }
            else if (num == 0)
            {
                spr.transform.gameObject.SetActive(true);
                gameLabel.text = string.Empty;
            }
            else
            {
                spr.transform.gameObject.SetActive(false);
                gameLabel.text = "-1";
            }
        }
    }
    #endregion

    #region 处理点击事件
    private void DealClickUIButton(GameObject click)
    {
        // Routing uses the exact GameObject name, so renaming a button in the prefab stops its
        // branch from running, and any name not listed here does nothing.
        if (click.name.Equals("BtnArmyCorp"))
        {
            // The army corps opens only at role level 20 or above. At level 19, for example, the
            // localized UIHomeLabelClickMartial warning is shown instead.
            if (HRLogicRole.GetInstance().GetMainRoleData().Level >= 20)
            {
                HRLogicArmyCorp.GetInstance().LoadArmyCorpMainScene(null);
            }
            else 
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText((string)PLocalization.Localize("UIHomeLabelClickMartial"));
            }
        }
        else if (click.name.Equals("BtnAstrologyForum"))
        {            
            // Guided buildings close the guide and re-enable the drag forwarder that InitData
            // disabled. This happens before the unlock check, so dragging comes back even when the
            // module stays locked.
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            JALTENORDragCamera pc = click.GetComponent<JALTENORDragCamera>();
            if (pc != null)
            {
                pc.enabled = true;
            }

            if (GTSceneManager.GetInstance().JudgeMoudleIfUnlock(typeof(HRSceneAstrologyForum)))//判断开没开启
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneAstrologyForum), PANELTYPE.PanelBoxNoEffect, true);
            }
        }
        else if (click.name.Equals("BtnRefinFurnace"))
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            JALTENORDragCamera pc = click.GetComponent<JALTENORDragCamera>();
            if (pc != null)
            {
                pc.enabled = true;
            }

            if (GTSceneManager.GetInstance().JudgeMoudleIfUnlock(typeof(HRSceneRefinFurnace)))//判断开没开启
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneRefinFurnace), PANELTYPE.PanelBoxNoEffect, true);
            }

        }
        else if (click.name.Equals("BtnSermon"))
        {
            // Sermon and daily tasks only check the unlock and have no guide handling.
            if (GTSceneManager.GetInstance().JudgeMoudleIfUnlock(typeof(HRSceneSoulClifford)))//判断开没开启
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulClifford), PANELTYPE.PanelBoxNoEffect, true);
            }
        }
        else if (click.name.Equals("BtnDestiny"))
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            JALTENORDragCamera pc = click.GetComponent<JALTENORDragCamera>();
            if (pc != null)
            {
                pc.enabled = true;
            }

            if (GTSceneManager.GetInstance().JudgeMoudleIfUnlock(typeof(HRSceneDestiny)))//判断开没开启
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneDestiny), PANELTYPE.PanelBoxNoEffect, true);
            }
        }
        else if (click.name.Equals("BtnEquipment"))
        {
            // Equipment opens the bag without an unlock check. The bag type is set to 1, the
            // new-item count is set to zero, and ReturnAutoMainuiSuperscript is posted with the
            // WAREHOUSE enum value before the bag scene is shown.
            HRLogicBag.GetHRLogicBag().SetBagType1(1);
            HRLogicBag.GetHRLogicBag().SetMainUIBagNewNum(0);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnAutoMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.WAREHOUSE);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneBag), PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnFamousGeneral"))
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            JALTENORDragCamera pc = click.GetComponent<JALTENORDragCamera>();
            if (pc != null)
            {
                pc.enabled = true;
            }

            if (GTSceneManager.GetInstance().JudgeMoudleIfUnlock(typeof(HRSceneFamousGeneral)))//判断开没开启
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFamousGeneral), PANELTYPE.PanelBoxNoEffect, true);
            }
        }
        else if (click.name.Equals("BtnEveryDay"))
        {
            if (GTSceneManager.GetInstance().JudgeMoudleIfUnlock(typeof(HRSceneDailyTasks)))//判断开没开启
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneDailyTasks), PANELTYPE.PanelBoxNoEffect, true);
            }
        }
        else if (click.name.Equals("BtnMysteryShop"))
        {
            // The mystery shop and fashion open directly with no unlock check. BtnFashion has no
            // collider lookup in OnInitSceneData, so it gets no drag forwarder.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMysteryShop), PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnFashion"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFashion), PANELTYPE.PanelBoxNoEffect, true);
        }
    }
    #endregion
}
