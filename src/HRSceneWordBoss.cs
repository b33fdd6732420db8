/*
 * Drives the world boss panel, switching between two views by the state that HRLogicWordBoss
 * reports. In state 2 only Group1 is shown, with the countdown, the last killer and three role
 * names. In any other state Group2 and Group3 are shown, with the attack and resurrection buttons,
 * the boss health bar and the player's damage and rank. Requests go to the HRLogicWordBoss
 * singleton with a reply notification name, and the handlers registered in RegisterMessage read
 * the updated values back from it. OnUpdate polls the timers every frame, rewrites the labels and
 * may trigger the one-shot re-init and the auto attack request.
 */
using System;
using UnityEngine;
using ZalveFen;

public class HRSceneWordBoss : GTScene
{
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Coroutines are stopped after base teardown, so nothing this scene started, such as the
        // rank request flow, keeps running on a destroyed panel.
        StopAllCoroutines();
    }
    protected override void OnUpdate()
    {
        base.OnUpdate();

        // State 2 is the countdown view. The remaining time is re-read every frame and
        // InitTimeData is called, which switches to the attack view at the frame the time reaches
        // exactly 0. Outside state 2 the countdown field is set to -1.
        if (HRLogicWordBoss.GetInstance().GetState() == 2)
        {
            mLesstimes = HRLogicWordBoss.GetInstance().GetLessTime();
            InitTimeData();
        }
        else
        {
            mLesstimes = -1;
        }
        // These timers are re-read from the singleton every frame. The cooldown label is cleared
        // whenever the cooldown is 0 or below, so a stale time never stays on the silver button.
        mRfalseTime = HRLogicWordBoss.GetInstance().GetSmilTime();
        mCoolingtimess = HRLogicWordBoss.GetInstance().GetCoolingtime();
        mResurrectionTime = HRLogicWordBoss.GetInstance().GetResurrection();

        mLabelRemainingTime.text = PublicFunction.TransTimeSecondIntToString(mLesstimes);
        mLabelActivetime.text = PublicFunction.TransTimeSecondIntToString(mRfalseTime);


        if (mCoolingtimess > 0)
        {
            mLabelSiverTime.text = PublicFunction.TransTimeSecondIntToString(mCoolingtimess);
        }
        else
        {
            mLabelSiverTime.text = null;
        }

        // The resurrection countdown is cached as text so that ReturnInitWordBoss1 can put it on
        // the attack button without formatting it again.
        mResurreTimeData = PublicFunction.TransTimeSecondIntToString(mResurrectionTime);

        // Runs every frame, so the button states follow the resurrection timer and an auto attack
        // can be sent as soon as the timer runs out; the mAutoAttck guard keeps this to one
        // request in flight.
        AutoAttckTimedata();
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
    /// <summary>
    /// Resets every cached field and flag to its default, including turning off the auto attack
    /// toggle. It then re-requests init data with the ReturnInitWordBoss2 reply, whose handler
    /// hides the waiting screen and rebuilds both the view and the timers.
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        HRSceneManager.GetInstance().ShowWaitingScene(true);

        mState = 0;
        mBonusdamage = 0;
        mCoolingtimess = 0;
        mRfalseTime = 0;
        mResurrectionTime = 0;
        mRank = 0;

        mNeedtype = 0;
        mBlood = 0;
        mCurrnrtblood = 0;
        mWordbossNum = 0;
        mWordbossHurt = 0;

        mInitWordBossBol = false;
        mEndWordBossBol = false;

        mAutoAttck = false;
        mAutoAttckType = false;

        mEndboss = false;
        mBegainboss = false;
        HRLogicWordBoss.GetInstance().SendInitWordboss("ReturnInitWordBoss2");
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/WorldBoss/PanelWordBoss.prefab");
    }

    /// <summary>
    /// RegisterMessage must run before the init request, so the "ReturnInitWordBoss" observer is in
    /// place before any reply can be posted.
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        RegisterMessage();
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicWordBoss.GetInstance().SendInitWordboss("ReturnInitWordBoss");


    }

    /// <summary>
    /// Every BoxCollider under mUI, inactive ones included, gets ClickUIButton, so a click reaches
    /// DealClickUIButton keyed by the GameObject's name. FindGameObject has to run before InitData
    /// and InitTimeData, because both write to the labels and buttons that it looks up.
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            BoxCollider[] boxes = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider b in boxes)
            {
                UIEventListener.Get(b.gameObject).onClick = ClickUIButton;
            }
        }
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);

        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);

        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIWordBossBtn12"));
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        HRLogicMainUI.GetInstance().SetTopButtonState(null);

        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false,true,"btn_130_n", null);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false,true,"btn_131_n", null);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false,string.Empty, null);

        HRLogicMainUI.GetInstance().ShowPublicScene();
        FindGameObject();

        InitData();
        InitTimeData();
    }

    /// <summary>
    /// Each name matches a handler method in this class except ReturnAutoRefreshRoleData and
    /// ReturnCombatBeagin. ReturnCombatBeagin is also posted by this scene's own attack button.
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitWordBoss");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitWordBoss1");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitWordBoss2");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnLableRefresh");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnWordBossClose");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnResurrection");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInspiration");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInspirationGold");
        NotificationCenter.DefaultCenter().AddObserver(this, "RetrunOpenWordbossRward");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoAttck");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitHurtRank");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnWordBossBegain");

        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");
        NotificationCenter.DefaultCenter().AddObserver(this, "OnApplicationFocusTrueBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnCombatBeagin");
    }
    /// <summary>
    /// Mirrors HRLogicWordBoss.GetState(); 2 selects the countdown view, and ReturnInitWordBoss1
    /// checks for 1 to set the attack button.
    /// </summary>
    protected int mState;
    protected int mBonusdamage;
    protected int mCoolingtimess;
    protected int mWordbossNum;
    /// <summary>
    /// Countdown in seconds while in state 2; -1 otherwise.
    /// </summary>
    protected int mLesstimes;
    protected int mRfalseTime;
    protected int mResurrectionTime;
    protected int mRank;
    protected double mWordbossHurt;
    protected UILabel mLabelGoldNum1;
    protected UILabel mLabelGoldNum2;
    private UILabel mLabelBlood;
    private UILabel mLabelLevelss;
    private UILabel mLabelNum;
    private UILabel mLabelRank;
    private UILabel mLabelResurrection;
    private UILabel mLabelKill;
    private UILabel mLabelFastTime;
    protected UILabel mLabelRoleWordbossName;
    protected UILabel mLabelWordBossLevel;
    private UILabel mLabelLevel;
    /// <summary>
    /// Copied from GetNeedType in AutoAttckTimedata; in state 1, 0 enables the attack button and
    /// any other value shows the resurrection countdown on it.
    /// </summary>
    protected int mNeedtype;
    protected string mResurreTimeData;
    private UILabel mLabelRemainingTime;

    private UILabel mLabelRoleName;
    private UILabel mLabelAutoAttck;


    private JALTENORImageButton mBtnAttack;
    private JALTENORImageButton mBtnResurrection;
    /// <summary>
    /// Maximum boss health; the divisor for both the health bar fill and the damage percentage.
    /// </summary>
    protected double mBlood;
    protected double mCurrnrtblood;
    /// <summary>
    /// Guard for Wordbossjump so the re-init is sent once; ReturnInitWordBoss1 clears it after a
    /// successful reply.
    /// </summary>
    protected bool mInitWordBossBol;
    protected bool mEndWordBossBol;

    private UILabel mLabelGoldTime;
    private UILabel mLabelSiverTime;
    private GameObject mLabelChang;
    private UILabel mLabelAttack;
    private UILabel mLabelActivetime;

    private GameObject mGroup2;
    private GameObject mGroup1;
    private GameObject mGroup3;
    private GameObject mGroup4;

    /// <summary>
    /// True while an auto attack request is waiting for its ReturnAutoAttck reply.
    /// </summary>
    protected bool mAutoAttck;
    /// <summary>
    /// The auto attack toggle, switched by BtnAutoAttack for VIP level 5 and above.
    /// </summary>
    protected bool mAutoAttckType;
    protected UISprite mSpriteChang;

    protected bool mEndboss;
    protected bool mBegainboss;

    /// <summary>
    /// Reply to the first init request. The waiting screen is always hidden, but SetMsgOverFlag is
    /// only set when the result is 0.
    /// </summary>
    private void ReturnInitWordBoss(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = (ResultData)ev.data;
        if (rd.Result != 0)
        {
            return;
        }
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// Reply to the re-init sent by Wordbossjump. On success the guard flags are cleared and the
    /// view is rebuilt. Whatever the result, state 1 then sets the attack button from mNeedtype.
    /// </summary>
    private void ReturnInitWordBoss1(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            mInitWordBossBol = false;
            mEndWordBossBol = false;
            InitData();
        }

        if (mState == 1)
        {
            if (mNeedtype == 0)
            {
                mLabelAttack.text = PLocalization.Localize("UIWordBossBtn7");
                mBtnAttack.currentType = JALTENORImageButton.BTNTYPE.Normal;
            }
            else
            {
                mLabelAttack.text = mResurreTimeData;
                mBtnAttack.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            }
        }
    }
    /// <summary>
    /// Shared reply for OnRefreshData and the return-from-background path; on success it rebuilds
    /// both the view and the timer handling.
    /// </summary>
    private void ReturnInitWordBoss2(Notification ev)
    {
        if (DebugLogSwitch)
        {
            Debug.LogError("data断线重连初始化");
        }
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = (ResultData)ev.data;
        if (rd.Result == 0)
        {
            InitData();
            InitTimeData();
        }
    }
    /// <summary>
    /// 后台返回 初始化
    /// </summary>
    private void OnApplicationFocusTrueBack()
    {
        if (DebugLogSwitch)
        {
            Debug.LogError("后台返回初始化");
        }
        // Uses the same reply name as OnRefreshData, so returning from background rebuilds the
        // panel the same way, but without resetting the cached fields.
        HRLogicWordBoss.GetInstance().SendInitWordboss("ReturnInitWordBoss2");
    }
    /// <summary>
    /// Handles one hit: updates the health text and bar and spawns floating damage text. It is also
    /// called with null from InitTimeData, since the notification argument is never read.
    /// </summary>
    private void ReturnLableRefresh(Notification ev)
    {
        mCurrnrtblood = HRLogicWordBoss.GetInstance().GetCurrentblood();
        // Negative health is shown as 0.
        if (mCurrnrtblood <= 0)
        {
            mCurrnrtblood = 0;
        }

        mLabelChang.GetComponent<UILabel>().bitmapFont = GTResourceManager.GetCombatNumFont("3");
        mLabelBlood.text = mCurrnrtblood.ToString() + "/" + mBlood.ToString() ;

        string skillname = HRLogicWordBoss.GetInstance().GetCurrentRoleName();
        int hurt = HRLogicWordBoss.GetInstance().GetCurrentHurt();

        GameObject hurtlable = null;
        // Int Random.Range excludes its maximum, so the text lands at x in -150..149 and y in
        // -100..199 around the template's parent.
        int randomnumx = UnityEngine.Random.Range(-150, 150);
        int randomnumy = UnityEngine.Random.Range(-100, 200);

        // The template mLabelChang is cloned rather than moved, so several hits can float at once.
        // Each clone scales from 0.5 to 1 over 0.1 seconds and is destroyed after 1 second.
        hurtlable = Instantiate(mLabelChang) as GameObject;
        hurtlable.name = hurtlable.ToString();
        hurtlable.transform.parent = mLabelChang.transform.parent;
        hurtlable.transform.localEulerAngles = hurtlable.transform.localEulerAngles;

        TweenScale hurtscale = hurtlable.AddComponent<TweenScale>();
        hurtscale.from = new Vector3(0.5f, 0.5f, 1);
        hurtscale.to = new Vector3(1, 1, 1);
        hurtscale.duration = 0.1f;
        hurtlable.GetComponent<UILabel>().text = hurt+"\n"+skillname;
        hurtlable.transform.localPosition = new Vector3(randomnumx, randomnumy, 0);
        Destroy(hurtlable, 1);

        // Fill is current over maximum health, for example 2500 / 10000 gives 0.25. With mBlood at
        // 0 the double division gives NaN or infinity instead of throwing.
        mSpriteChang.fillAmount =(float)( mCurrnrtblood / mBlood);
    }
    /// <summary>
    /// Resurrection reply. The attack button is re-enabled only when the timer is now 0. The cost
    /// label falls back to 10 when the reported cost is 0, the same rule as WordBossType1.
    /// </summary>
    private void ReturnResurrection(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result != 0)
        {
            return;
        }

        mResurrectionTime = HRLogicWordBoss.GetInstance().GetResurrection();
        if (mResurrectionTime == 0)
        {
            mLabelAttack.text = PLocalization.Localize("UIWordBossBtn7");
            mBtnAttack.currentType = JALTENORImageButton.BTNTYPE.Normal;
        }
        int num = HRLogicWordBoss.GetInstance().GetResurreGold();
        if (num != 0)
        {
            mLabelResurrection.text = PLocalization.Localize("UIWordBossBtn6").Replace("{0}", num.ToString());
        }
        else
        {
            mLabelResurrection.text = PLocalization.Localize("UIWordBossBtn6").Replace("{0}", 10.ToString());
        }
    }
    /// <summary>
    /// The silver and gold inspiration replies do the same thing: refresh the damage bonus and
    /// rewrite the bonus/rank label with the cached mRank.
    /// </summary>
    private void ReturnInspiration(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result != 0)
        {
            return;
        }

        mBonusdamage = HRLogicWordBoss.GetInstance().GetBonudamage();
        mLabelRank.text = PLocalization.Localize("UIWordBossLable9").Replace("{0}", mBonusdamage.ToString()).Replace("{1}", mRank.ToString());
    }
    private void ReturnInspirationGold(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result != 0)
        {
            return;
        }

        mBonusdamage = HRLogicWordBoss.GetInstance().GetBonudamage();
        mLabelRank.text = PLocalization.Localize("UIWordBossLable9").Replace("{0}", mBonusdamage.ToString()).Replace("{1}", mRank.ToString());
    }
    /// <summary>
    /// Clears the in-flight flag, then WordBossType1 reloads the stats and ends in
    /// AutoAttckTimedata. That call sends the next auto attack while the toggle is on and no
    /// resurrection timer runs, so auto attacks chain reply by reply.
    /// </summary>
    private void ReturnAutoAttck(Notification ev)
    {
        ResultData rd = (ResultData)ev.data;
        if (rd.Result != 0)
        {
            return;
        }
        mAutoAttck = false;
        WordBossType1();
    }

    /// <summary>
    /// Called with null from InitData, so it must not touch ev. It clears the logic-side attack
    /// flag before opening the reward scene, so the next InitData does not open it again.
    /// </summary>
    private void ReturnWordBossClose(Notification ev)
    {

        HRLogicWordBoss.GetInstance().SetAttckWordbossbol(false);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneWordBossRward), PANELTYPE.PanelBoxNoEffect, true,null, true);
    }
    private void RetrunOpenWordbossRward()
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivity), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }
    /// <summary>
    /// On failure, running coroutines are stopped; on success nothing else happens in this handler.
    /// </summary>
    private void ReturnInitHurtRank(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = (ResultData)ev.data;
        if (rd.Result != 0)
        {
            StopAllCoroutines();
            return;
        }

    }

    protected JALTENORImageButton mBtnManoeuvering;
    /// <summary>
    /// All paths are relative to this scene's GameObject and must match the PanelWordBoss prefab
    /// hierarchy. Group1 and Group2 sit under AnchorBottm and Group3 under AnchorTopUp.
    /// </summary>
    private void FindGameObject()
    {
        mBtnAttack = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(this.gameObject,"PanelWordBoss/PanelBg/AnchorBottm/Group2/BtnAttack");
        mBtnResurrection = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(this.gameObject, "PanelWordBoss/PanelBg/AnchorBottm/Group2/BtnResurrection");
        mLabelBlood = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBoss/PanelBg/AnchorTopUp/Group3/LabelBlood");
        mLabelLevelss = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBoss/PanelBg/AnchorTopUp/Group3/LabelLevelss");
        mLabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBoss/PanelBg/AnchorBottm/Group2/LabelNum");
        mLabelRank  = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBoss/PanelBg/AnchorBottm/Group2/LabelRank");
        mLabelResurrection = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBoss/PanelBg/AnchorBottm/Group2/BtnResurrection/LabelResurrection");
        mLabelKill = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBoss/PanelBg/AnchorBottm/Group1/LabelKill");
        mLabelRemainingTime = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBoss/PanelBg/AnchorBottm/Group1/LabelRemainingTime");

        mLabelRoleName = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBoss/PanelBg/AnchorBottm/Group1/LabelRoleName");
        
        mGroup2 = PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelWordBoss/PanelBg/AnchorBottm/Group2").gameObject;
        mGroup1 = PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelWordBoss/PanelBg/AnchorBottm/Group1").gameObject;
        mLabelSiverTime = PublicFunction.GetComponentByLocalPath<UILabel>( this.gameObject,"PanelWordBoss/PanelBg/AnchorBottm/Group2/BtnSilver/LabelSiverTime");
        mLabelChang = PublicFunction.GetComponentByLocalPath<UILabel>( this.gameObject,"PanelWordBoss/PanelBg/GroupLable/LabelChang").gameObject;
        mLabelAttack = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBoss/PanelBg/AnchorBottm/Group2/BtnAttack/LabelAttack");
        mLabelActivetime = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject,"PanelWordBoss/PanelBg/AnchorTopUp/Group3/LabelActivetime");

        mGroup3 = PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelWordBoss/PanelBg/AnchorTopUp/Group3").gameObject;
        mSpriteChang = PublicFunction.GetComponentByLocalPath<UISprite>(this.gameObject, "PanelWordBoss/PanelBg/AnchorTopUp/Group3/SpriteChang");
        mLabelAutoAttck = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject,"PanelWordBoss/PanelBg/AnchorBottm/Group2/BtnAutoAttack/LabelAutoAttck");

        mBtnManoeuvering = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(this.gameObject, "PanelWordBoss/PanelBg/AnchorTopUp/Group3/BtnManoeuvering");
    }

    private void InitData()
    {
        // If the logic reports the player still flagged as attacking, the reward scene is opened
        // first, then the view for the current state is built.
        if (HRLogicWordBoss.GetInstance().GetAttckWordbossbol())
        {
            ReturnWordBossClose(null);
        }
        
        mState = HRLogicWordBoss.GetInstance().GetState();
        if (mState == 2)
        {
            WordBossType();
        }
        else
        {
            WordBossType1();
        }
        
    }
   
    /// <summary>
    /// Countdown view: only Group1 is shown. The killer line uses a fixed literal when the name is
    /// empty.
    /// </summary>
    private void WordBossType()
    {

        mGroup1.SetActive(true);
        mGroup2.SetActive(false);
        mGroup3.SetActive(false);
        
        string hname = HRLogicWordBoss.GetInstance().GetRoleName();
        if (hname == HRLogicWordBoss.GetInstance().GetRoleName())
        {
            if (hname == string.Empty)
            {
                mLabelKill.text = PLocalization.Localize("UIWordBossLable5").Replace("{0}", "暂无");
            }
            else
            {
                mLabelKill.text = PLocalization.Localize("UIWordBossLable5").Replace("{0}", hname);
            }

        }

        // Each of the three names falls back to the UIWordBossLable28 text when empty, so the
        // label always has three comma-separated entries.
        string str1 = HRLogicWordBoss.GetInstance().GetReturnRoleName1();
        string str2 = HRLogicWordBoss.GetInstance().GetReturnRoleName2();
        string str3 = HRLogicWordBoss.GetInstance().GetReturnRoleName3();

        if (str1 == "")
        {
            str1 = PLocalization.Localize("UIWordBossLable28");
        }
        if (str2 == "")
        {
            str2 = PLocalization.Localize("UIWordBossLable28");
        }
        if (str3 == "")
        {
            str3 = PLocalization.Localize("UIWordBossLable28");
        }
        mLabelRoleName.text = str1 + "," + str2 + "," + str3;
    }

    /// <summary>
    /// Runs every frame in state 2. When the remaining time is exactly 0, it sends the one-shot
    /// re-init and sets the time to -1 so the next frame does not trigger again. It then switches
    /// to the attack view and, if the player's damage is nonzero, refreshes the health labels.
    /// </summary>
    private void InitTimeData()
    {
        mState = HRLogicWordBoss.GetInstance().GetState();
        
        if (HRLogicWordBoss.GetInstance().GetLessTime() == 0)
        {
            Wordbossjump();
            HRLogicWordBoss.GetInstance().SetLessTime(-1);
            WordBossType1();
            if (HRLogicWordBoss.GetInstance().GetCurrentMyHurt() != 0)
            {
                ReturnLableRefresh(null);
            }
        }
        return;
    }
    
    /// <summary>
    /// Attack view: hides Group1, shows Group2 and Group3, and fills every stat label from the
    /// singleton before the button states are updated.
    /// </summary>
    private void WordBossType1()
    {
        mGroup1.SetActive(false);
        mGroup2.SetActive(true);
        mGroup3.SetActive(true);
        if (mGroup2)
        {
           
            mLabelAttack.text = PLocalization.Localize("UIWordBossBtn7");

            mBlood = HRLogicWordBoss.GetInstance().GetBolld();
            mCurrnrtblood = HRLogicWordBoss.GetInstance().GetCurrentblood();
            mLabelBlood.text = mCurrnrtblood.ToString() + "/" + mBlood.ToString() ;

            int num =HRLogicWordBoss.GetInstance().GetLevelsNum();
            mLabelLevelss.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", num.ToString());

            // A reported resurrection cost of 0 is shown as 10.
            int gold = HRLogicWordBoss.GetInstance().GetResurreGold();
            mLabelResurrection.text = PLocalization.Localize("UIWordBossBtn6").Replace("{0}", gold.ToString());
            if (gold != 0)
            {
                mLabelResurrection.text = PLocalization.Localize("UIWordBossBtn6").Replace("{0}", gold.ToString());
            }
            else
            {
                mLabelResurrection.text = PLocalization.Localize("UIWordBossBtn6").Replace("{0}", 10.ToString());
            }
            

            mWordbossNum = HRLogicWordBoss.GetInstance().GetNumAttack();
            mWordbossHurt = HRLogicWordBoss.GetInstance().GetAttackHurt();
            mRank = HRLogicWordBoss.GetInstance().GetCurrentRank();

            // The damage share is truncated to three decimals. For example, 1234 / 10000 = 0.1234
            // becomes 123, then 0.123, shown as 12.3%.
            double temp = (mWordbossHurt / mBlood);
            int tempshow = (int)(temp * 1000);
            temp = tempshow / 1000.000;

            mBonusdamage = HRLogicWordBoss.GetInstance().GetBonudamage();
            mLabelNum.text = PLocalization.Localize("UIWordBossLable8").Replace("{0}", mWordbossNum.ToString()).Replace("{1}", mWordbossHurt.ToString()).Replace("{2}","(" + (float)temp * 100f + "%" + ")");
            mLabelRank.text = PLocalization.Localize("UIWordBossLable9").Replace("{0}", mBonusdamage.ToString()).Replace("{1}", mRank.ToString());
            mSpriteChang.fillAmount = (float)(mCurrnrtblood / mBlood);

          

        }
        else
        {
            return;
        }
        AutoAttckTimedata();
    }
    /// <summary>
    /// If the resurrection timer is 0 or below, attack is enabled and resurrection disabled.
    /// Otherwise the attack button shows the countdown and is disabled, and resurrection is
    /// enabled. Either way it ends by trying to send an auto attack.
    /// </summary>
    private void AutoAttckTimedata()
    {
        mNeedtype = HRLogicWordBoss.GetInstance().GetNeedType();
        mResurrectionTime = HRLogicWordBoss.GetInstance().GetResurrection();
        mCurrnrtblood = HRLogicWordBoss.GetInstance().GetCurrentblood();
        if (mResurrectionTime <= 0)
        {
            mLabelAttack.text = PLocalization.Localize("UIWordBossBtn7");

            mBtnAttack.currentType = JALTENORImageButton.BTNTYPE.Normal;
            mBtnResurrection.currentType = JALTENORImageButton.BTNTYPE.Disabled;

        }
        else
        {
            
            mLabelAttack.text = PublicFunction.TransTimeSecondIntToString(mResurrectionTime);
            mBtnAttack.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mBtnResurrection.currentType = JALTENORImageButton.BTNTYPE.Normal;
        }
        SendWordbossAutoAttck();
    }
    private void SendWordbossAutoAttck()
    {
        // Sends only when the toggle is on, no resurrection timer runs and no earlier request is
        // waiting, so at most one request is in flight.
        if (mAutoAttckType && mResurrectionTime <= 0 && mAutoAttck ==false)
        {
            HRLogicWordBoss.GetInstance().SendAutoAttack("ReturnAutoAttck");
            mAutoAttck = true;
        }
    }
    private void Wordbossjump()
    {

        // One re-init per countdown end; the flag stays set until ReturnInitWordBoss1 succeeds.
        if (!mInitWordBossBol)
        {
            HRLogicWordBoss.GetInstance().SendInitWordboss("ReturnInitWordBoss1");
            mInitWordBossBol = true;
        }
    }
    #region 点击响应
    /// <summary>
    /// Dispatches clicks by the clicked GameObject's name; the names must match the prefab objects.
    /// </summary>
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        if (clickBtn.name.Equals("BtnEnter"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivity), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        else if (clickBtn.name.Equals("BtnRank"))
        {
            HRLogicWordBoss.GetInstance().SendInitRankList("ReturnInitHurtRank");
            HRSceneManager.GetInstance().ShowWaitingScene(true);
        }
        else if (clickBtn.name.Equals("BtnAttack"))
        {
            // Posts the combat start notification instead of calling a method, so any registered
            // observer, this scene included, can react.
            NotificationCenter.DefaultCenter().PostNotification(this,"ReturnCombatBeagin");

        }
        else if (clickBtn.name.Equals("BtnManoeuvering"))
        {
            HRLogicArray.GetInstance().OpenHRSceneEmbattle(false, typeof(HRSceneWordBoss), string.Empty, true);
        }
        else if (clickBtn.name.Equals("BtnAutoAttack"))
        {
            // Auto attack needs VIP level 5 or above. Switching it on calls AutoAttckTimedata
            // right away, so the first request can go out at once.
            if (HRLogicVip.GetInstance().GetVIPLevel() >= 5)
            {
                if (mAutoAttckType == false)
                {

                    mLabelAutoAttck.text = PLocalization.Localize("UIWordBossBtn10");
                    mAutoAttckType = true;
                    AutoAttckTimedata();
                }
                else
                {
                    mLabelAutoAttck.text = PLocalization.Localize("UIWordBossBtn11");
                    mAutoAttckType = false;
                }
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIWordBossBtn9"));
            }

        }
        else if (clickBtn.name.Equals("BtnGold"))
        {
            // Gold inspiration checks for 10 gold and sends type 1; the silver variant below sends
            // type 0 with no check here.
            if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(10))
            {
                HRLogicWordBoss.GetInstance().SendInspiration("ReturnInspirationGold",1);
            }
        }
        else if (clickBtn.name.Equals("BtnResurrection"))
        {
            // The gold check uses the raw reported cost, even though the label shows 10 when that
            // cost is 0.
            int gold = HRLogicWordBoss.GetInstance().GetResurreGold();
            if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(gold))
            {
                HRLogicWordBoss.GetInstance().SendResurrection("ReturnResurrection");
            }
        }
        else if (clickBtn.name.Equals("BtnSilver"))
        {
            HRLogicWordBoss.GetInstance().SendInspiration("ReturnInspiration",0);
        }
    }
    #endregion
}
