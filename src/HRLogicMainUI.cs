/*
 * Keeps one shared controller for the main game interface. It caches each feature's badge value in
 * a dictionary, slides the shared top, side and bottom widgets on and off screen, and opens scenes
 * on top of the home and main UI scenes. Widget references arrive through the Init methods, which
 * must run before the matching Set methods; most Set methods return without effect while their
 * reference is still null. Badge values are read from each feature's logic singleton, either all
 * at once in InitSupersceipt or one at a time when a "ReturnAutoMainuiSuperscript" notification
 * names a type, and both paths end by posting "ReturnMainuiSuperscript" with the type. The novice
 * guide is checked against the bottom and top buttons whenever the public scene is shown or
 * "StartMainUINoviceTask" arrives, and the checks stop at the first guide call that returns true.
 */
using System;
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

public class HRLogicMainUI : GTLogic
{
    /// <summary>
    /// Filled lazily by GetInstance through InstanceLogic and then reused by every later call.
    /// </summary>
    protected static HRLogicMainUI mInstance;

    /// <summary>
    /// Badge value per main UI feature, written only by InitSupersceipt and
    /// ReturnAutoMainuiSuperscript. Within this class a negative value means no marker: the getter
    /// returns -1 for a missing key, REWARD is -1 only when all its parts are negative, and top
    /// button points show only for values of 0 or more.
    /// </summary>
    private Dictionary<PublicClass.MAINUISUPERSCRIPT, int> MainUISupersceipt = new Dictionary<PublicClass.MAINUISUPERSCRIPT, int>();

    /// <summary>
    /// Only SetSecondPage writes this flag and only GetSecondPage reads it; nothing else in the
    /// class depends on it.
    /// </summary>
    protected bool mSecondPage = false;

    #region 组件

    /// <summary>
    /// Hidden by moving it to x = -1000 in ClosePublicScene and shown by returning it to the
    /// origin, so its children keep their own active states in between.
    /// </summary>
    private Transform mTranPublicScene;         // 公共顶部界面
    /// <summary>
    /// Moved by PSpringPosition in SetMainTopSceneState: to the origin when shown, 200 units up
    /// when hidden.
    /// </summary>
    private GameObject mTranMainTopScene;       // 主界面顶部界面

    /// <summary>
    /// When hidden, chat slides out to the left (x = -1000) and mail, below, slides to the right (x
    /// = 1000).
    /// </summary>
    private GameObject mHomeChat;
    private GameObject mHomeMail;

    /// <summary>
    /// Both bottom groups hide at y = -200, and SetBottomBtnState shows at most one of them at a
    /// time.
    /// </summary>
    private GameObject mBottomBtnGroup;         // 主界面底部按钮
    private GameObject mBottomGroupArmyCorp;

    /// <summary>
    /// SetSpriteBlackState changes only the alpha; the RGB set on the sprite is kept.
    /// </summary>
    private UISprite mSpriteBlack;              // 界面背景半透黑
    /// <summary>
    /// These three are found on or under mSpriteScenePanel by InitSpriteScenePanel;
    /// SetSceneIsBigPanel changes the adaptation base height and realigns the side sprites.
    /// </summary>
    private PAutoAdaptation mSpriteScenePanelAdaptation;
    private UISprite mSpriteScenePanelLeft;
    private UISprite mSpriteScenePanelRight;
    private UISprite mSpriteScenePanel;         // 界面内容背景区域
    /// <summary>
    /// Also read by the private bottom button helper, which places bottom buttons at y = 90 for the
    /// normal panel and y = 60 for the big one.
    /// </summary>
    private bool mSceneIsBigPanel;

    /// <summary>
    /// The right arrow is looked up as the child "SpriteArrowRight" of the left arrow. Both are
    /// toggled through UISprite.enabled, not by activating GameObjects.
    /// </summary>
    private UISprite mSpriteArrowLeft;          // 左右按钮箭头
    private UISprite mSpriteArrowRight;

    /// <summary>
    /// Shared bar that SetScrollBarState hands to vertical scroll views and hides in every other
    /// case.
    /// </summary>
    private UIScrollBar mUIScrollBar;           // 滑动条

    private UISprite mSpriteLine;               // 主界面顶部分割线

    private UILabel mLabelTopTitle;             // 副界面顶部标题

    //获取顶部
    private List<JALTENORImageButton> mListButton = new List<JALTENORImageButton>();
    /// <summary>
    /// Index 0 is the template button from InitTopButton. SetTopButtonState appends clones of it
    /// and never removes them, so surplus entries stay in the list but are hidden.
    /// </summary>
    private List<JALTENORImageButton> mListTopButton = new List<JALTENORImageButton>();
    private JALTENORImageButton mTopButton;          // 副界面顶部按钮
    /// <summary>
    /// Total width split evenly among the visible top buttons and centred on x = 0, so button
    /// positions span -360 to 360.
    /// </summary>
    private float mTopButtonPanelLength = 720;

    private UILabel mLabelBottomText;           // 主界面底部文字
    private JALTENORImageButton mBottomBtnLeft;      // 副界面底部左按钮
    private JALTENORImageButton mBottomBtnRight;     // 副界面底部右按钮
    private JALTENORImageButton mBottomBtnCenter;    // 副界面底部 居中 单按钮

    private JALTENORImageButton mBtnInvitation;      // 主界面 邀请 按钮

    /// <summary>
    /// Set by SetCurrentMainUIButtonType and by SetBottomBtnState when it presses the army corp
    /// tab; until then it holds the enum's default (zero) value.
    /// </summary>
    private PublicClass.MAINUIBUTTONTYPE mCurrentMainUIButtonType;  // 主界面按钮点击类型

    #endregion

    /// <summary>
    /// Creates the single instance on first use; later calls return the cached object.
    /// </summary>
    public static HRLogicMainUI GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = InstanceLogic<HRLogicMainUI>();
        }
        return mInstance;
    }

    protected override void OnClearData()
    {
        base.OnClearData();

        if (DebugLogSwitch)
        {
        }
    }

    /// <summary>
    /// Runs the base registration first, then adds this class's observers.
    /// </summary>
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();

        RegisterMessage();
    }

    private void RegisterMessage()
    {
        // The observer names ReturnAutoMainuiSuperscript and StartMainUINoviceTask match private
        // handler methods of this class, so each string and its method name must stay identical.
        NotificationCenter.DefaultCenter().AddObserver(this, "ProcessAccountMainUIBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoMainuiSuperscript");
        NotificationCenter.DefaultCenter().AddObserver(this, "StartMainUINoviceTask");
    }

    public void RegisterOnlyReceiveMessage()
    {
    }

    /// <summary>
    /// Returns the cached value without asking the feature logic. It returns -1 when the type has
    /// not yet been stored by InitSupersceipt or by the notification handler.
    /// </summary>
    public int GetMainUISupersceipt(PublicClass.MAINUISUPERSCRIPT type)
    {
        if (MainUISupersceipt.ContainsKey(type))
        {
            return MainUISupersceipt[type];
        }
        return -1;
    }

    /// <summary>
    /// Recomputes every cached badge from its feature's logic singleton, then posts one
    /// "ReturnMainuiSuperscript" per type, so listeners get fresh values for the whole main UI in
    /// one pass. Each entry uses Add the first time and the indexer afterwards, because
    /// Dictionary.Add throws on an existing key; repeated calls therefore only overwrite.
    /// </summary>
    public void InitSupersceipt()
    {
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.DAYTASKS))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.DAYTASKS, HRLogicDailyTasks.GetInstance().GetDailytaskBol());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.DAYTASKS] = HRLogicDailyTasks.GetInstance().GetDailytaskBol();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.TREVIFOUNTAIN))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.TREVIFOUNTAIN, HRLogicDestiny.GetInstance().ReturnDestinyAble());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.TREVIFOUNTAIN] = HRLogicDestiny.GetInstance().ReturnDestinyAble();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.WAREHOUSE))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.WAREHOUSE, HRLogicBag.GetHRLogicBag().GetMainUIBagNewNum());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.WAREHOUSE] = HRLogicBag.GetHRLogicBag().GetMainUIBagNewNum();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.MAIL))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.MAIL, HRLogicMail.GetInstance().MailSignType);
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.MAIL] = HRLogicMail.GetInstance().MailSignType;
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.DAYTASK))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.DAYTASK, HRLogicGiftPack.GetInstance().GetRewardGiftBol());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.DAYTASK] = HRLogicGiftPack.GetInstance().GetRewardGiftBol();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.SERVERREWARD))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.SERVERREWARD, HRLogicGiftPack.GetInstance().GetOpenGiftBol());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.SERVERREWARD] = HRLogicGiftPack.GetInstance().GetOpenGiftBol();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.LEVELREWARD))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.LEVELREWARD, HRLogicGiftPack.GetInstance().GetLevelGiftBol());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.LEVELREWARD] = HRLogicGiftPack.GetInstance().GetLevelGiftBol();
        // REWARD summarizes the three gift pack values: it is -1 only if all three are negative,
        // otherwise 0. For example, reward -1, open-server 2 and level -1 give REWARD 0, because
        // one part is non-negative.
        if (HRLogicGiftPack.GetInstance().GetRewardGiftBol() < 0 && HRLogicGiftPack.GetInstance().GetOpenGiftBol() < 0 && HRLogicGiftPack.GetInstance().GetLevelGiftBol() < 0)
        {
            if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.REWARD))
                MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.REWARD, -1);
            else
                MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.REWARD] = -1;
        }
        else
        {
            if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.REWARD))
                MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.REWARD, 0);
            else
                MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.REWARD] = 0;
        }
        // MYSTERYTRADERS is always stored as -1 here, whatever the feature's state.
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.MYSTERYTRADERS))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.MYSTERYTRADERS, -1);
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.MYSTERYTRADERS] = -1;
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.DAIMON))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.DAIMON, HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainUIMilitaryGeneralNewNum());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.DAIMON] = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainUIMilitaryGeneralNewNum();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.ATHLETICS))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.ATHLETICS, HRLogicTrialTower.GetInstance().GetHaveResetSweepTimes());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.ATHLETICS] = HRLogicTrialTower.GetInstance().GetHaveResetSweepTimes();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.COPY))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.COPY, HRLogicDuplicate.GetInstance().GetDuplicateFlage());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.COPY] = HRLogicDuplicate.GetInstance().GetDuplicateFlage();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.ASSOCIATION))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.ASSOCIATION, HRLogicArmyCorp.GetInstance().GetArmyCorpMark());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.ASSOCIATION] = HRLogicArmyCorp.GetInstance().GetArmyCorpMark();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.ASSOCIATIONMEMBER))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.ASSOCIATIONMEMBER, HRLogicArmyCorp.GetInstance().ArmyCorpArmyApplyNumMark());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.ASSOCIATIONMEMBER] = HRLogicArmyCorp.GetInstance().ArmyCorpArmyApplyNumMark();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.DRAGONTREASURE))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.DRAGONTREASURE, HRLogicAstrologyForum.GetInstance().GetAstrologyAward());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.DRAGONTREASURE] = HRLogicAstrologyForum.GetInstance().GetAstrologyAward();
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.FAMOUSGENERAL))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.FAMOUSGENERAL, HRLogicFamousGeneral.GetInstance().GetAddNum);
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.FAMOUSGENERAL] = HRLogicFamousGeneral.GetInstance().GetAddNum;
        if (!MainUISupersceipt.ContainsKey(PublicClass.MAINUISUPERSCRIPT.SHOP))
            MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.SHOP, HRLogicShop.GetInstance().GetIsShopFree());
        else
            MainUISupersceipt[PublicClass.MAINUISUPERSCRIPT.SHOP] = HRLogicShop.GetInstance().GetIsShopFree();

        // Posted only after every entry is written, so a listener that reads other types through
        // GetMainUISupersceipt sees this pass's values. The type travels as the notification data.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATION);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ASSOCIATIONMEMBER);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.ATHLETICS);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.COPY);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.DAIMON);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.DAYTASKS);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.DRAGONTREASURE);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.FAMOUSGENERAL);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.MAIL);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.DAYTASK);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.SERVERREWARD);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.LEVELREWARD);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.MYSTERYTRADERS);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.REWARD);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.TREVIFOUNTAIN);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.WAREHOUSE);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", PublicClass.MAINUISUPERSCRIPT.SHOP);
    }

    /// <summary>
    /// Refreshes the single cached badge named by the notification data and reposts it as
    /// "ReturnMainuiSuperscript". It is the per-type counterpart of InitSupersceipt, with the same
    /// sources and the same REWARD rule.
    /// </summary>
    private void ReturnAutoMainuiSuperscript(Notification ev)
    {
        // The data is unboxed as int, so the sender must pass a boxed int; unboxing null or a
        // value of another boxed type throws.
        PublicClass.MAINUISUPERSCRIPT type = (PublicClass.MAINUISUPERSCRIPT)((int)ev.data);
        switch (type)
        {
            case PublicClass.MAINUISUPERSCRIPT.DAYTASKS:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicDailyTasks.GetInstance().GetDailytaskBol());
                else
                    MainUISupersceipt[type] = HRLogicDailyTasks.GetInstance().GetDailytaskBol();
                break;
            case PublicClass.MAINUISUPERSCRIPT.TREVIFOUNTAIN:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicDestiny.GetInstance().ReturnDestinyAble());
                else
                    MainUISupersceipt[type] = HRLogicDestiny.GetInstance().ReturnDestinyAble();
                break;
            case PublicClass.MAINUISUPERSCRIPT.WAREHOUSE:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(PublicClass.MAINUISUPERSCRIPT.WAREHOUSE, HRLogicBag.GetHRLogicBag().GetMainUIBagNewNum());
                else
                    MainUISupersceipt[type] = HRLogicBag.GetHRLogicBag().GetMainUIBagNewNum();
                break;
            case PublicClass.MAINUISUPERSCRIPT.MAIL:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicMail.GetInstance().MailSignType);
                else
                    MainUISupersceipt[type] = HRLogicMail.GetInstance().MailSignType;
                break;
            case PublicClass.MAINUISUPERSCRIPT.DAYTASK:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicGiftPack.GetInstance().GetRewardGiftBol());
                else
                    MainUISupersceipt[type] = HRLogicGiftPack.GetInstance().GetRewardGiftBol();
                break;
            case PublicClass.MAINUISUPERSCRIPT.SERVERREWARD:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicGiftPack.GetInstance().GetOpenGiftBol());
                else
                    MainUISupersceipt[type] = HRLogicGiftPack.GetInstance().GetOpenGiftBol();
                break;
            case PublicClass.MAINUISUPERSCRIPT.LEVELREWARD:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicGiftPack.GetInstance().GetLevelGiftBol());
                else
                    MainUISupersceipt[type] = HRLogicGiftPack.GetInstance().GetLevelGiftBol();
                break;
            // Recomputes only the REWARD summary from fresh gift pack values. The DAYTASK,
            // SERVERREWARD and LEVELREWARD entries keep their old values until their own types are
            // refreshed.
            case PublicClass.MAINUISUPERSCRIPT.REWARD:
                if (HRLogicGiftPack.GetInstance().GetRewardGiftBol() < 0 && HRLogicGiftPack.GetInstance().GetOpenGiftBol() < 0 && HRLogicGiftPack.GetInstance().GetLevelGiftBol() < 0)
                {
                    if (!MainUISupersceipt.ContainsKey(type))
                        MainUISupersceipt.Add(type, -1);
                    else
                        MainUISupersceipt[type] = -1;
                }
                else
                {
                    if (!MainUISupersceipt.ContainsKey(type))
                        MainUISupersceipt.Add(type, 0);
                    else
                        MainUISupersceipt[type] = 0;
                }
                break;
            case PublicClass.MAINUISUPERSCRIPT.MYSTERYTRADERS:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, -1);
                else
                    MainUISupersceipt[type] = -1;
                break;
            case PublicClass.MAINUISUPERSCRIPT.DAIMON:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainUIMilitaryGeneralNewNum());
                else
                    MainUISupersceipt[type] = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainUIMilitaryGeneralNewNum();
                break;
            case PublicClass.MAINUISUPERSCRIPT.ATHLETICS:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicTrialTower.GetInstance().GetHaveResetSweepTimes());
                else
                    MainUISupersceipt[type] = HRLogicTrialTower.GetInstance().GetHaveResetSweepTimes();
                break;
            case PublicClass.MAINUISUPERSCRIPT.COPY:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicDuplicate.GetInstance().GetDuplicateFlage());
                else
                    MainUISupersceipt[type] = HRLogicDuplicate.GetInstance().GetDuplicateFlage();
                break;
            case PublicClass.MAINUISUPERSCRIPT.ASSOCIATION:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicArmyCorp.GetInstance().GetArmyCorpMark());
                else
                    MainUISupersceipt[type] = HRLogicArmyCorp.GetInstance().GetArmyCorpMark();
                break;
            case PublicClass.MAINUISUPERSCRIPT.ASSOCIATIONMEMBER:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicArmyCorp.GetInstance().ArmyCorpArmyApplyNumMark());
                else
                    MainUISupersceipt[type] = HRLogicArmyCorp.GetInstance().ArmyCorpArmyApplyNumMark();
                break;
            case PublicClass.MAINUISUPERSCRIPT.DRAGONTREASURE:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicAstrologyForum.GetInstance().GetAstrologyAward());
                else
                    MainUISupersceipt[type] = HRLogicAstrologyForum.GetInstance().GetAstrologyAward();
                break;
            case PublicClass.MAINUISUPERSCRIPT.FAMOUSGENERAL:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicFamousGeneral.GetInstance().GetAddNum);
                else
                    MainUISupersceipt[type] = HRLogicFamousGeneral.GetInstance().GetAddNum;
                break;
            case PublicClass.MAINUISUPERSCRIPT.SHOP:
                if (!MainUISupersceipt.ContainsKey(type))
                    MainUISupersceipt.Add(type, HRLogicShop.GetInstance().GetIsShopFree());
                else
                    MainUISupersceipt[type] = HRLogicShop.GetInstance().GetIsShopFree();
                break;
        }
        // Posted for every incoming type, including one without a case above. In that case no
        // entry changes, and listeners read the old value, or -1 if none exists.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnMainuiSuperscript", type);
    }

    public void SetSecondPage(bool value)
    {
        mSecondPage = value;
    }

    public bool GetSecondPage()
    {
        return mSecondPage;
    }

    /// <summary>
    /// Convenience overload for one scene that wraps the type and panel type in one-element lists
    /// for the list overload. When the target is the home scene, the open main UI's home button is
    /// first set to Downed so the bottom bar marks home as selected. The path string must match the
    /// main UI hierarchy, and this step is skipped if the main UI is not open or the button is
    /// missing.
    /// </summary>
    public GTScene MainShowScene(System.Type sceneType, PANELTYPE panelType = PANELTYPE.PanelBoxNoEffect, bool destroyAll = true, GTScene destroy = null, bool loadMainUI = true)
    {
        if (sceneType == typeof(HRSceneHome))
        {
            GTScene scenemainui = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneMainUI));
            if (scenemainui != null && scenemainui.gameObject != null)
            {
                JALTENORImageButton btn = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(scenemainui.gameObject, "PanelMainUIGroup/GroupMainUI/AnchorBottom/BottomBtnGroup/BtnHome");
                if (btn != null)
                {
                    btn.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
            }
        }

        List<System.Type> listIn = new List<System.Type>();
        List<PANELTYPE> listPanelType = new List<PANELTYPE>();
        listIn.Add(sceneType);
        listPanelType.Add(panelType);
        return MainShowScene(listIn, listPanelType, destroyAll, destroy, loadMainUI);
    }

    /// <summary>
    /// Opens the requested scenes, prefixed by home and main UI when loadMainUI is true. It closes
    /// either every open scene except a kept set (destroyAll) or only destroy. The two input lists
    /// must have the same length and order, because they are appended side by side. Returns the
    /// last scene in the manager's result, or null if the manager returns null or an empty list.
    /// </summary>
    public GTScene MainShowScene(List<System.Type> sceneType, List<PANELTYPE> panelType, bool destroyAll, GTScene destroy = null, bool loadMainUI = true)
    {
        List<System.Type> listIn = new List<System.Type>();
        List<PANELTYPE> listPanelType = new List<PANELTYPE>();
        List<GTScene> listOut = new List<GTScene>();

        // With destroyAll, the close list starts as every open scene and the kept ones are taken
        // out. Scenes are matched by GameObject name against the type name, so each scene object
        // must be named after its class.
        if (destroyAll)
        {
            listOut = GTSceneManager.GetInstance().GetOpenSceneList(null);
            if (listOut != null && listOut.Count > 0)
            {
                /* 删除所有界面，除了主界面 */
                int i = listOut.Count - 1;
                // Walks backwards so RemoveAt only shifts entries already visited. For example,
                // [A, Home, B] checks B, removes Home at index 1 leaving [A, B], then checks A at
                // index 0 without skipping anything.
                for (int j = i; j >= 0; j--)
                {
                    if (listOut[j].name == typeof(HRSceneHome).Name)
                    {
                        listOut.RemoveAt(j);
                    }
                    else if (listOut[j].name == typeof(HRSceneMainUI).Name)
                    {
                        listOut.RemoveAt(j);
                    }
                    else if (listOut[j].name == typeof(HRSceneNoviceGuide).Name)
                    {
                        listOut.RemoveAt(j);
                    }
                    else if (listOut[j].name == typeof(HRSceneArmyCorpMainScene).Name)
                    {
                        // The army corp main scene stays open unless the caller passes that same
                        // scene (matched by name) as destroy; under destroyAll that is the only
                        // way to close it.
                        if (destroy == null || destroy.name != typeof(HRSceneArmyCorpMainScene).Name)
                        {
                            listOut.RemoveAt(j);
                        }
                    }
                }
            }
        }
        else
        {
            // Without destroyAll only destroy is closed, and a null destroy closes nothing.
            if (destroy != null)
            {
                listOut.Add(destroy);
            }
        }

        if (loadMainUI)
        {
            // Home and main UI go in front of the requested scenes with their own panel types,
            // which keeps listIn and listPanelType index-aligned.
            listIn.Add(typeof(HRSceneHome));
            listPanelType.Add(PANELTYPE.PanelScene);
            listIn.Add(typeof(HRSceneMainUI));
            listPanelType.Add(PANELTYPE.PanelMainUI);
        }

        listIn.AddRange(sceneType);
        listPanelType.AddRange(panelType);

        GTScene showScene = null;
        List<GTScene> list = GTSceneManager.GetInstance().ShowScene(listIn, listPanelType, listOut, false);
        if (list != null && list.Count > 0)
        {
            showScene = list[list.Count - 1];
        }

        return showScene;
    }


    private void SetDemo()
    {
        GetInstance().SetHomeChatSceneState(true);
        GetInstance().SetHomeMailSceneState(true);

        GetInstance().SetBottomBtnState(true);

        GetInstance().SetSpriteBlackState(true);
        GetInstance().SetSceneIsBigPanel(false);
        GetInstance().SetLeftRightArrowState(true, 0);
        GetInstance().SetScrollBarState(null);
        GetInstance().SetTopLineState(true);
        GetInstance().SetTopTitleState(PLocalization.Localize("UIPublicTextNewSystem1001"));

        GetInstance().SetTopButtonState(null);

        GetInstance().SetBottomTextState(null);
        GetInstance().SetBottomBtnLeftState(true, false, PLocalization.Localize("UIFriendLabelBtnReturn "), null);
        GetInstance().SetBottomBtnRightState(true, false, PLocalization.Localize("UIHomeLabel0"), null);
        GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UIStartMainUI"), null);

        GetInstance().ShowPublicScene();
    }

    /// <summary>
    /// Returns the num-th top button counting from the left (1-based) by sorting a scratch copy of
    /// mListTopButton on local x, so creation order does not matter. Null entries are skipped but
    /// hidden ones are not, so callers check activeSelf. For example, buttons at x = 240, -240, 0
    /// give num 1 → -240 and num 2 → 0. A num of 0, a negative num or one past the count returns
    /// null.
    /// </summary>
    private JALTENORImageButton GetButtonByNum(int num)
    {
        mListButton.Clear();
        for (int j = 0; j < mListTopButton.Count; j++)
        {
            JALTENORImageButton btn = mListTopButton[j];
            if (btn != null)
            {
                mListButton.Add(btn);
            }
        }
        if (mListButton.Count > 0 && num > 0 && num <= mListButton.Count)
        {
            mListButton.Sort((JALTENORImageButton a, JALTENORImageButton b) =>
            {
                return a.transform.localPosition.x.CompareTo(b.transform.localPosition.x);
            });
            return mListButton[num - 1];
        }
        return null;
    }

    /// <summary>
    /// Notification handler that ignores its payload and reruns the guide check against the current
    /// widgets.
    /// </summary>
    private void StartMainUINoviceTask(Notification ev)
    {
        NoviceMainUIPublicScene();
    }

    /// <summary>
    /// Tries novice guide steps in a fixed priority order: the centre bottom button first, then the
    /// left bottom button, then the first and second top buttons from the left. Each group is tried
    /// only while its widget is active. The method stops at the first ShowNoviceGuide call that
    /// returns true, so an earlier step in this list wins when several could apply. Every call
    /// passes the widget's transform and collider size.
    /// </summary>
    private void NoviceMainUIPublicScene()
    {
        if (mBottomBtnCenter != null && mBottomBtnCenter.gameObject.activeSelf)
        {
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1006, mBottomBtnCenter.transform, mBottomBtnCenter.boxCollider.size, false, true))
            {
                return;
            }
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1010, mBottomBtnCenter.transform, mBottomBtnCenter.boxCollider.size, false, true))
            {
                return;
            }
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1021, mBottomBtnCenter.transform, mBottomBtnCenter.boxCollider.size, false, true))
            {
                return;
            }
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1034, mBottomBtnCenter.transform, mBottomBtnCenter.boxCollider.size, false, true))
            {
                return;
            }
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1043, mBottomBtnCenter.transform, mBottomBtnCenter.boxCollider.size, false, true))
            {
                return;
            }
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1065, mBottomBtnCenter.transform, mBottomBtnCenter.boxCollider.size, false, true))
            {
                return;
            }
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1071, mBottomBtnCenter.transform, mBottomBtnCenter.boxCollider.size, false, true))
            {
                return;
            }
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1132, mBottomBtnCenter.transform, mBottomBtnCenter.boxCollider.size, false, true))
            {
                return;
            }
        }
        if (mBottomBtnLeft != null && mBottomBtnLeft.gameObject.activeSelf)
        {
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1017, mBottomBtnLeft.transform, mBottomBtnLeft.boxCollider.size, false, true))
            {
                return;
            }
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1039, mBottomBtnLeft.transform, mBottomBtnLeft.boxCollider.size, false, true))
            {
                return;
            }
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1057, mBottomBtnLeft.transform, mBottomBtnLeft.boxCollider.size, false, true))
            {
                return;
            }
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1133, mBottomBtnLeft.transform, mBottomBtnLeft.boxCollider.size, false, true))
            {
                return;
            }
        }
        // Top buttons are found by visual order, so these steps target whichever tab is leftmost
        // (then second) after SetTopButtonState has laid them out.
        JALTENORImageButton btn1 = GetButtonByNum(1);
        if (btn1 != null && btn1.gameObject.activeSelf)
        {
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1124, btn1.transform, btn1.boxCollider.size, false, true))
            {
                return;
            }
        }
        JALTENORImageButton btn2 = GetButtonByNum(2);
        if (btn2 != null && btn2.gameObject.activeSelf)
        {
            if (HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1086, btn2.transform, btn2.boxCollider.size, false, true))
            {
                return;
            }
        }
    }

    #region 提供外部调用的方法

    /// <summary>
    /// Stores the public top interface and hides it at once, so it stays off screen until
    /// ShowPublicScene.
    /// </summary>
    public void InitTranPublicScene(Transform tran)
    {
        mTranPublicScene = tran;
        ClosePublicScene();
    }
    /// <summary>
    /// Brings the public interface back to the origin and, since its buttons are now visible,
    /// checks whether a novice guide step should point at one. Does nothing before
    /// InitTranPublicScene.
    /// </summary>
    public void ShowPublicScene()
    {
        if (mTranPublicScene != null)
        {
            mTranPublicScene.localPosition = Vector3.zero;

            // 新手引导
            NoviceMainUIPublicScene();
        }
    }
    /// <summary>
    /// Hides by moving to x = -1000 rather than deactivating, so the object stays active and its
    /// components keep running.
    /// </summary>
    public void ClosePublicScene()
    {
        if (mTranPublicScene != null)
        {
            mTranPublicScene.localPosition = new Vector3(-1000f, 0f, 0f);
        }
    }

    public void InitMainTopScene(GameObject obj)
    {
        mTranMainTopScene = obj;
    }
    /// <summary>
    /// Showing springs to the origin with 10 as the last argument, and hiding springs 200 units up
    /// with 1000. Every slide method in this class uses the same pair of values.
    /// </summary>
    public void SetMainTopSceneState(bool enable)
    {
        if (mTranMainTopScene != null)
        {
            if (enable)
            {
                PSpringPosition.Begin(mTranMainTopScene, new Vector3(0f, 0f, 0f), 10f);
            }
            else
            {
                PSpringPosition.Begin(mTranMainTopScene, new Vector3(0f, 200f, 0f), 1000f);
            }
        }
    }

    public void InitHomeChatSceneBtn(GameObject obj)
    {
        mHomeChat = obj;
    }
    public void InitHomeMailSceneBtn(GameObject obj)
    {
        mHomeMail = obj;
    }
    /// <summary>
    /// Shows chat by springing it to the origin and hides it by springing it to x = -1000, off the
    /// left side.
    /// </summary>
    public void SetHomeChatSceneState(bool enable)
    {
        if (mHomeChat != null)
        {
            if (enable)
            {
                PSpringPosition.Begin(mHomeChat, new Vector3(0f, 0f, 0f), 10f);
            }
            else
            {
                PSpringPosition.Begin(mHomeChat, new Vector3(-1000f, 0f, 0f), 1000f);
            }
        }
    }
    /// <summary>
    /// Mail hides to the right, at x = 1000, mirroring chat.
    /// </summary>
    public void SetHomeMailSceneState(bool enable)
    {
        if (mHomeMail != null)
        {
            if (enable)
            {
                PSpringPosition.Begin(mHomeMail, new Vector3(0f, 0f, 0f), 10f);
            }
            else
            {
                PSpringPosition.Begin(mHomeMail, new Vector3(1000f, 0f, 0f), 1000f);
            }
        }
    }

    public void InitMainUIBottomBtnGroup(GameObject btnGroup, GameObject groupArmyCorp)
    {
        mBottomBtnGroup = btnGroup;
        mBottomGroupArmyCorp = groupArmyCorp;
    }
    /// <summary>
    /// The single-argument form never shows the army corp group: with haveArmyCorp false, that
    /// group is always sent down.
    /// </summary>
    public void SetBottomBtnState(bool enable)
    {
        SetBottomBtnState(enable, false);
    }
    /// <summary>
    /// Shows or hides the main bottom bar. Only while that bar is hidden and haveArmyCorp is true
    /// does the army corp bar come up instead. Enable true hides the army corp bar; enable false
    /// with haveArmyCorp false hides both bars.
    /// </summary>
    public void SetBottomBtnState(bool enable, bool haveArmyCorp)
    {
        if (mBottomBtnGroup != null)
        {
            if (!enable)
            {
                PSpringPosition.Begin(mBottomBtnGroup, new Vector3(0f, -200f, 0f), 1000f);
            }
            else
            {
                PSpringPosition.Begin(mBottomBtnGroup, new Vector3(0f, 0f, 0f), 10f);
            }
        }
        if (mBottomGroupArmyCorp != null)
        {
            if (!enable && haveArmyCorp)
            {
                // If the current tab is not one of the four army corp tabs, BtnArmyCorp is pressed
                // and recorded so the army corp bar opens with a tab selected. If it already is
                // one of them, the selection is left as is. The recorded type changes only when
                // the button is found.
                PublicClass.MAINUIBUTTONTYPE type = GetCurrentMainUIButtonType();
                if (type != PublicClass.MAINUIBUTTONTYPE.BtnArmyCorp
                    && type != PublicClass.MAINUIBUTTONTYPE.BtnMember
                    && type != PublicClass.MAINUIBUTTONTYPE.BtnLeaveMessage
                    && type != PublicClass.MAINUIBUTTONTYPE.BtnDynamic)
                {
                    JALTENORImageButton btn = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(mBottomGroupArmyCorp.gameObject, "BtnArmyCorp");
                    if (btn != null)
                    {
                        btn.currentType = JALTENORImageButton.BTNTYPE.Downed;
                        SetCurrentMainUIButtonType(PublicClass.MAINUIBUTTONTYPE.BtnArmyCorp);
                    }
                }
                PSpringPosition.Begin(mBottomGroupArmyCorp, new Vector3(0f, 0f, 0f), 10f);
            }
            else
            {
                PSpringPosition.Begin(mBottomGroupArmyCorp, new Vector3(0f, -200f, 0f), 1000f);
            }
        }
    }

    public void InitSpriteBlack(UISprite sprite)
    {
        mSpriteBlack = sprite;
    }
    /// <summary>
    /// Alpha drops to 1/255 (not fully zero) when disabled and rises to 160/255, about 0.63, when
    /// enabled.
    /// </summary>
    public void SetSpriteBlackState(bool enable)
    {
        if (mSpriteBlack != null)
        {
            if (!enable)
            {
                mSpriteBlack.color = new Color(mSpriteBlack.color.r, mSpriteBlack.color.g, mSpriteBlack.color.b, 1f / 255f);
            }
            else
            {
                mSpriteBlack.color = new Color(mSpriteBlack.color.r, mSpriteBlack.color.g, mSpriteBlack.color.b, 160f / 255f);
            }
        }
    }

    /// <summary>
    /// sprite must not be null, because it is dereferenced at once. The adaptation component and
    /// the "SpriteLeft" and "SpriteRight" children are cached for SetSceneIsBigPanel.
    /// </summary>
    public void InitSpriteScenePanel(UISprite sprite)
    {
        mSpriteScenePanel = sprite;
        mSpriteScenePanelAdaptation = mSpriteScenePanel.GetComponent<PAutoAdaptation>();
        mSpriteScenePanelLeft = PublicFunction.GetComponentByLocalPath<UISprite>(mSpriteScenePanel.gameObject, "SpriteLeft");
        mSpriteScenePanelRight = PublicFunction.GetComponentByLocalPath<UISprite>(mSpriteScenePanel.gameObject, "SpriteRight");
    }
    /// <summary>
    /// The flag is stored even when the panel widgets are missing, because the bottom button helper
    /// reads it too. Call this before configuring bottom buttons: their height is chosen when they
    /// are set and is not updated here.
    /// </summary>
    public void SetSceneIsBigPanel(bool isBig)
    {
        mSceneIsBigPanel = isBig;

        if (mSpriteScenePanel != null && mSpriteScenePanelAdaptation != null)
        {
            // Normal panel: centre y 0 and base height 650, so the edges sit at 325 and -325. Big
            // panel: centre y -37.5 and base height 725, so the edges sit at 325 and -400. In base
            // units the top edge stays put and the panel grows 75 downward. Reset is called so the
            // new base size takes effect.
            if (!mSceneIsBigPanel)
            {
                mSpriteScenePanel.transform.localPosition = new Vector3(mSpriteScenePanel.transform.localPosition.x, 0f, mSpriteScenePanel.transform.localPosition.z);
                mSpriteScenePanelAdaptation.baseSize = new Vector2(mSpriteScenePanelAdaptation.baseSize.x, 650f);
                mSpriteScenePanelAdaptation.Reset();
            }
            else
            {
                mSpriteScenePanel.transform.localPosition = new Vector3(mSpriteScenePanel.transform.localPosition.x, -37.5f, mSpriteScenePanel.transform.localPosition.z);
                mSpriteScenePanelAdaptation.baseSize = new Vector2(mSpriteScenePanelAdaptation.baseSize.x, 725f);
                mSpriteScenePanelAdaptation.Reset();
            }
            // Side sprites move down by half the extra height, read after Reset. Height 650 gives
            // y = -186, and height 725 gives -186 - 37.5 = -223.5, matching the panel's centre
            // shift. The right sprite copies the left one's y.
            mSpriteScenePanelLeft.transform.localPosition = new Vector3(mSpriteScenePanelLeft.transform.localPosition.x, -186f - ((mSpriteScenePanel.height - 650f) / 2), mSpriteScenePanelLeft.transform.localPosition.z);
            mSpriteScenePanelRight.transform.localPosition = new Vector3(mSpriteScenePanelRight.transform.localPosition.x, mSpriteScenePanelLeft.transform.localPosition.y, mSpriteScenePanelRight.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Caches the left arrow and its "SpriteArrowRight" child and turns both off, so no arrow shows
    /// until SetLeftRightArrowState asks for one.
    /// </summary>
    public void InitSpriteArrowLeft(UISprite sprite)
    {
        mSpriteArrowLeft = sprite;
        if (mSpriteArrowLeft != null)
        {
            mSpriteArrowRight = PublicFunction.GetComponentByLocalPath<UISprite>(mSpriteArrowLeft.gameObject, "SpriteArrowRight");
        }
        if (mSpriteArrowLeft != null)
        {
            mSpriteArrowLeft.enabled = false;
        }
        if (mSpriteArrowRight != null)
        {
            mSpriteArrowRight.enabled = false;
        }
    }
    /// <summary>
    /// A type of -1 shows only the left arrow, 1 only the right, and 2 both. With enable true, any
    /// other type, including the default 0, leaves both arrows as they were. Disabling always hides
    /// both. Nothing happens unless both arrows are cached.
    /// </summary>
    public void SetLeftRightArrowState(bool enable, int type = 0)
    {
        if (mSpriteArrowLeft != null && mSpriteArrowRight != null)
        {
            if (!enable)
            {
                mSpriteArrowLeft.enabled = false;
                mSpriteArrowRight.enabled = false;
            }
            else
            {
                if (type == -1)
                {
                    mSpriteArrowLeft.enabled = true;
                    mSpriteArrowRight.enabled = false;
                }
                else if (type == 1)
                {
                    mSpriteArrowLeft.enabled = false;
                    mSpriteArrowRight.enabled = true;
                }
                else if (type == 2)
                {
                    mSpriteArrowLeft.enabled = true;
                    mSpriteArrowRight.enabled = true;
                }
            }
        }
    }

    public void InitUIScrollBar(UIScrollBar bar)
    {
        mUIScrollBar = bar;
    }
    /// <summary>
    /// Links a vertical scroll view to the shared bar, shown only while dragging, and hides the bar
    /// for horizontal views or null. Any non-null view also gets the content panel's
    /// UIDragScrollView pointed at it, reusing an existing component rather than adding a second,
    /// so drags on the panel background scroll that view. Passing null hides the bar but leaves the
    /// drag component aimed at the last view.
    /// </summary>
    public void SetScrollBarState(UIScrollView scrollView = null)
    {
        if (mUIScrollBar != null)
        {
            if (scrollView != null)
            {
                if (scrollView.movement == UIScrollView.Movement.Vertical)
                {
                    scrollView.showScrollBars = UIScrollView.ShowCondition.WhenDragging;
                    scrollView.verticalScrollBar = mUIScrollBar;
                    mUIScrollBar.gameObject.SetActive(true);
                }
                else
                {
                    mUIScrollBar.gameObject.SetActive(false);
                }

                if (mSpriteScenePanel != null)
                {
                    UIDragScrollView dsview = mSpriteScenePanel.gameObject.GetComponent<UIDragScrollView>();
                    if (dsview == null)
                        dsview = mSpriteScenePanel.gameObject.AddComponent<UIDragScrollView>();
                    dsview.scrollView = scrollView;
                }
            }
            else
            {
                mUIScrollBar.gameObject.SetActive(false);
            }
        }
    }

    public void InitSpriteLine(UISprite sprite)
    {
        mSpriteLine = sprite;
    }
    /// <summary>
    /// Calls SetActive only when the state actually differs.
    /// </summary>
    public void SetTopLineState(bool enable)
    {
        if (mSpriteLine != null && mSpriteLine.gameObject.activeSelf != enable)
        {
            mSpriteLine.gameObject.SetActive(enable);
        }
    }

    public void InitLabelTopTitle(UILabel label)
    {
        mLabelTopTitle = label;
    }
    /// <summary>
    /// A null or empty name hides the label's parent, the whole title group, and leaves the old
    /// text in place. Otherwise the text is set and the group is shown.
    /// </summary>
    public void SetTopTitleState(string name = null)
    {
        if (mLabelTopTitle != null)
        {
            if (!string.IsNullOrEmpty(name))
            {
                mLabelTopTitle.text = name;
                mLabelTopTitle.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                mLabelTopTitle.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// btn must not be null. The template is hidden and the list is reset to hold just it, so
    /// SetTopButtonState clones from it later.
    /// </summary>
    public void InitTopButton(JALTENORImageButton btn)
    {
        mTopButton = btn;
        mTopButton.gameObject.SetActive(false);
        mListTopButton.Clear();
        mListTopButton.Add(mTopButton);
    }

    /// <summary>
    /// index counts in mListTopButton creation order, not the left-to-right order GetButtonByNum
    /// uses. Out-of-range indices and hidden buttons are ignored. A promptNum of 0 or more shows
    /// the point; a negative one hides it.
    /// </summary>
    public void SetTopButtonPointState(int index, int promptNum)
    {
        if (mListTopButton != null && mListTopButton.Count > 0 && index >= 0 && index < mListTopButton.Count)
        {
            JALTENORImageButton btn = mListTopButton[index];
            if (btn.gameObject.activeSelf)
            {
                UISprite point = PublicFunction.GetComponentByLocalPath<UISprite>(btn.gameObject, "SpritePoint");
                if (point != null)
                {
                    if (promptNum >= 0)
                    {
                        point.gameObject.SetActive(true);
                    }
                    else
                    {
                        point.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lays out one top button per entry across the 720-unit strip, cloning the template under the
    /// same parent when more buttons are needed. Entries past the end of listBtns are hidden, a
    /// null or empty list hides them all, and nothing happens before InitTopButton.
    /// </summary>
    public void SetTopButtonState(List<PublicClass.LabButtonData> listBtns = null)
    {
        if (mTopButton != null)
        {
            if (listBtns != null && listBtns.Count > 0)
            {
                if (listBtns.Count > mListTopButton.Count)
                {
                    // Grows the list by exactly the shortfall: with 2 existing buttons and 5
                    // requested, it creates 3 clones. A clone without a JALTENORImageButton is
                    // added as null and skipped later.
                    int count = listBtns.Count - mListTopButton.Count;
                    for (int i = 0; i < count; i++)
                    {
                        GameObject obj = NGUITools.AddChild(mTopButton.transform.parent.gameObject, mTopButton.gameObject);
                        JALTENORImageButton btn = obj.GetComponent<JALTENORImageButton>();
                        mListTopButton.Add(btn);
                    }
                }
                if (listBtns.Count <= mListTopButton.Count)
                {
                    // Each button gets width w = 720 / count and centre x = -360 + w/2 + w*i.
                    // Three buttons give w = 240 at x = -240, 0, 240; four give w = 180 at -270,
                    // -90, 90, 270.
                    float width = mTopButtonPanelLength / listBtns.Count;
                    for (int i = 0; i < mListTopButton.Count; i++)
                    {
                        if (i < listBtns.Count)
                        {
                            float x = -mTopButtonPanelLength / 2 + width / 2 + width * i;
                            PublicClass.LabButtonData data = listBtns[i];
                            JALTENORImageButton btn = mListTopButton[i];
                            if (data != null && btn != null)
                            {
                                btn.label.text = data.BtnName;
                                btn.boxCollider.size = new Vector3(width, btn.boxCollider.size.y, btn.boxCollider.size.z);
                                // The sprite width is truncated to int while the collider keeps
                                // the float. For example, 720 / 7 = 102.857 gives a 102-wide
                                // sprite and a 102.857-wide collider.
                                btn.target.width = (int)width;
                                btn.transform.localPosition = new Vector3(x, mTopButton.transform.localPosition.y, mTopButton.transform.localPosition.z);
                                btn.gameObject.SetActive(true);
                                // The pressed state comes from each entry's BtnType, so the caller
                                // chooses which tab starts selected.
                                btn.currentType = data.BtnType;

                                UISprite point = PublicFunction.GetComponentByLocalPath<UISprite>(btn.gameObject, "SpritePoint");
                                if (point != null)
                                {
                                    // The point sits 12 units inside the button's right edge; for
                                    // w = 240 it goes to x = 108. It follows the same >= 0 show
                                    // rule as SetTopButtonPointState.
                                    point.transform.localPosition = new Vector3(width / 2 - 12, point.transform.localPosition.y, point.transform.localPosition.z);
                                    if (data.PromptNum >= 0)
                                    {
                                        point.gameObject.SetActive(true);
                                    }
                                    else
                                    {
                                        point.gameObject.SetActive(false);
                                    }
                                }

                                // Assignment replaces the previous click handler, so rebuilding
                                // the buttons does not stack callbacks, and a null ClickCallback
                                // clears the handler.
                                UIEventListener.Get(btn.gameObject).onClick = data.ClickCallback;
                            }
                        }
                        else
                        {
                            JALTENORImageButton btn = mListTopButton[i];
                            if (btn != null)
                            {
                                btn.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < mListTopButton.Count; i++)
                {
                    JALTENORImageButton btn = mListTopButton[i];
                    if (btn != null)
                    {
                        btn.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Asks the first top button (the template) for the last clicked button and marks that button
    /// Downed again. Nothing happens if the list is empty or no button is returned.
    /// </summary>
    public void ReBackTopButtonLastClickState()
    {
        if (mListTopButton.Count > 0)
        {
            JALTENORImageButton mainButton = mListTopButton[0];
            if (mainButton != null)
            {
                JALTENORImageButton btn = mainButton.GetLastClickButton();
                if (btn != null)
                {
                    btn.currentType = JALTENORImageButton.BTNTYPE.Downed;
                }
            }
        }
    }

    public void InitLabelBottomText(UILabel label)
    {
        mLabelBottomText = label;
    }
    /// <summary>
    /// Same rule as the title: null or empty hides the parent group and keeps the old text.
    /// </summary>
    public void SetBottomTextState(string text = null)
    {
        if (mLabelBottomText != null)
        {
            if (!string.IsNullOrEmpty(text))
            {
                mLabelBottomText.text = text;
                mLabelBottomText.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                mLabelBottomText.transform.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// imageBtn must not be null. Its parent is anchored to the bottom centre of the main camera by
    /// SetAnchorByType, and then its local x is reset to 0, so only the vertical position comes
    /// from the anchor.
    /// </summary>
    public void InitBottomBtnLeft(JALTENORImageButton imageBtn)
    {
        mBottomBtnLeft = imageBtn;
        SetAnchorByType(mBottomBtnLeft.transform.parent.gameObject, UIAnchor.Side.Bottom);
        mBottomBtnLeft.transform.parent.localPosition = new Vector3(0f, mBottomBtnLeft.transform.parent.localPosition.y, mBottomBtnLeft.transform.parent.localPosition.z);
    }
    /// <summary>
    /// Delegates to the shared helper with the button's own sprite, so isImage can switch it
    /// between a sprite name and a text label.
    /// </summary>
    public void SetBottomBtnLeftState(bool enable, bool isImage, string name, UIEventListener.VoidDelegate clickCallback = null)
    {
        if (mBottomBtnLeft != null)
        {
            SetBottomBtnState(mBottomBtnLeft.target, mBottomBtnLeft.label, mBottomBtnLeft.boxCollider, enable, isImage, name, clickCallback);
        }
    }

    public void InitBottomBtnRight(JALTENORImageButton imageBtn)
    {
        mBottomBtnRight = imageBtn;
    }
    /// <summary>
    /// Same as the left button: the right button's sprite is passed, so it too can show either an
    /// image or text.
    /// </summary>
    public void SetBottomBtnRightState(bool enable, bool isImage, string name, UIEventListener.VoidDelegate clickCallback = null)
    {
        if (mBottomBtnRight != null)
        {
            SetBottomBtnState(mBottomBtnRight.target, mBottomBtnRight.label, mBottomBtnRight.boxCollider, enable, isImage, name, clickCallback);
        }
    }

    public void InitBottomBtnCenter(JALTENORImageButton imageBtn)
    {
        mBottomBtnCenter = imageBtn;
    }
    /// <summary>
    /// Passes no sprite and isImage false, so the centre button always shows text. With the default
    /// arguments (enable false, empty name) it is hidden.
    /// </summary>
    public void SetBottomBtnCenterState(bool enable = false, string name = "", UIEventListener.VoidDelegate clickCallback = null)
    {
        if (mBottomBtnCenter != null)
        {
            SetBottomBtnState(null, mBottomBtnCenter.label, mBottomBtnCenter.boxCollider, enable, false, name, clickCallback);
        }
    }

    // 统一设置不同位置的按钮
    private void SetBottomBtnState(UISprite sprite, UILabel label, BoxCollider box, bool enable, bool isImage, string name, UIEventListener.VoidDelegate clickCallback)
    {
        // box is the button's root: its GameObject is what gets shown, hidden, moved and given the
        // click listener. A null box makes the call do nothing.
        if (box != null)
        {
            // An enabled button with a null or empty name is treated as disabled and hidden. With
            // isImage, the name is a sprite name set through HRSceneManager and the label is
            // turned off; otherwise the sprite is turned off and the name becomes the label text.
            if (enable && !string.IsNullOrEmpty(name))
            {
                if (isImage)
                {
                    if (sprite != null)
                    {
                        sprite.enabled = true;
                        HRSceneManager.GetInstance().SetUISpriteName(sprite, name);
                    }
                    if (label != null)
                    {
                        label.enabled = false;
                    }
                }
                else
                {
                    if (sprite != null)
                    {
                        sprite.enabled = false;
                    }
                    if (label != null)
                    {
                        label.enabled = true;
                        label.text = name;
                    }
                }
            }
            else
            {
                enable = false;
            }

            if (enable)
            {
                // 根据不同底部类型，设置与下边缘距离
                if (!mSceneIsBigPanel)
                {
                    box.transform.localPosition = new Vector3(box.transform.localPosition.x, 90f, box.transform.localPosition.z);
                }
                else
                {
                    box.transform.localPosition = new Vector3(box.transform.localPosition.x, 60f, box.transform.localPosition.z);
                }
                if (box.gameObject.activeSelf != enable)
                {
                    box.gameObject.SetActive(enable);
                }

                // A null callback keeps whatever click handler the button already had; a non-null
                // one replaces it.
                if (clickCallback != null)
                {
                    UIEventListener listener = UIEventListener.Get(box.gameObject);
                    listener.onClick = clickCallback;
                }
            }
            else
            {
                if (box.gameObject.activeSelf != enable)
                {
                    box.gameObject.SetActive(enable);
                }
            }
        }
    }

    /**
     * 根据类型获取 UIAnchor 位置
     */
    private void SetAnchorByType(GameObject go, UIAnchor.Side side)
    {
        // Computes the screen point for side within the main camera's pixel rect, converts it to
        // world space at the object's current camera depth, and moves the object there. For Bottom
        // with a 1280 by 720 rect starting at 0, the point is (640, 0). Nothing happens when the
        // camera or go is null.
        Camera cam = HRSceneManager.GetInstance().GetMainCamera();
        if (cam != null && go != null)
        {
            Rect rect = cam.pixelRect;
            float x = (rect.xMin + rect.xMax) * 0.5f;
            float y = (rect.yMin + rect.yMax) * 0.5f;

            Vector3 v = new Vector3(x, y, 0f);

            // Center keeps the rect midpoint on both axes.
            if (side != UIAnchor.Side.Center)
            {
                // Right-side values take xMax, Top and Bottom keep the midpoint, and the left-side
                // values fall through to xMin.
                if (side == UIAnchor.Side.Right || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.BottomRight)
                {
                    v.x = rect.xMax;
                }
                else if (side == UIAnchor.Side.Top || side == UIAnchor.Side.Center || side == UIAnchor.Side.Bottom)
                {
                    v.x = x;
                }
                else if (side == UIAnchor.Side.CenterTop || side == UIAnchor.Side.CenterBottom)
                {
                    v.x = x;
                }
                else if (side == UIAnchor.Side.CenterLeft)
                {
                    v.x = (x + rect.xMax) * 0.5f;
                }
                else if (side == UIAnchor.Side.CenterRight)
                {
                    v.x = (x + rect.xMin) * 0.5f;
                }
                else
                {
                    v.x = rect.xMin;
                }

                // Top values take yMax, Left and Right keep the midpoint, and the bottom values
                // fall through to yMin.
                if (side == UIAnchor.Side.Top || side == UIAnchor.Side.TopRight || side == UIAnchor.Side.TopLeft)
                {
                    v.y = rect.yMax;
                }
                else if (side == UIAnchor.Side.Left || side == UIAnchor.Side.Center || side == UIAnchor.Side.Right)
                {
                    v.y = y;
                }
                else if (side == UIAnchor.Side.CenterLeft || side == UIAnchor.Side.CenterRight)
                {
                    v.y = y;
                }
                else if (side == UIAnchor.Side.CenterTop)
                {
                    v.y = (y + rect.yMax) * 0.5f;
                }
                else if (side == UIAnchor.Side.CenterBottom)
                {
                    v.y = (y + rect.yMin) * 0.5f;
                }
                else
                {
                    v.y = rect.yMin;
                }
            }

            // An orthographic camera gets whole-pixel coordinates; Mathf.Round sends halves to the
            // even neighbour, so 640.5 becomes 640.
            if (cam.orthographic)
            {
                v.x = Mathf.Round(v.x);
                v.y = Mathf.Round(v.y);
            }

            // Using the object's own screen depth keeps its distance from the camera unchanged
            // when the screen point is converted back to world space.
            v.z = cam.WorldToScreenPoint(go.transform.position).z;
            v = cam.ScreenToWorldPoint(v);

            // Writes the position only when it actually changes.
            if (go.transform.position != v)
            {
                go.transform.position = v;
            }
        }
    }

    /// <summary>
    /// btn must not be null; the invitation button starts hidden.
    /// </summary>
    public void InitBtnInvitation(JALTENORImageButton btn)
    {
        mBtnInvitation = btn;
        mBtnInvitation.gameObject.SetActive(false);
    }
    /// <summary>
    /// The active state changes only when it differs. The click handler is replaced only when
    /// enabling with a non-null callback, so hiding keeps the old handler.
    /// </summary>
    public void SetBtnInvitation(bool enable, UIEventListener.VoidDelegate clickCallback)
    {
        if (mBtnInvitation != null)
        {
            if (mBtnInvitation.gameObject.activeSelf != enable)
            {
                mBtnInvitation.gameObject.SetActive(enable);
            }

            if (enable && clickCallback != null)
            {
                UIEventListener listener = UIEventListener.Get(mBtnInvitation.gameObject);
                listener.onClick = clickCallback;
            }
        }
    }

    public PublicClass.MAINUIBUTTONTYPE GetCurrentMainUIButtonType() { return mCurrentMainUIButtonType; }
    public void SetCurrentMainUIButtonType(PublicClass.MAINUIBUTTONTYPE type) { mCurrentMainUIButtonType = type; }

    #endregion
}
