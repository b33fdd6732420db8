/*
 * Drives the on-screen combat interface. After the prefab at UI/Combat/PanelCombatUI.prefab loads,
 * OnInitSceneData finds widgets by object name, zeroes the counters, and shows or hides controls
 * according to the combat type, trust flag and speed read from HRLogicCombat. From then on the
 * class reacts to the notification names registered in RegisterMessage, each matching one of its
 * own methods, to update round, damage and reward labels and to play tween-based effects such as
 * skill portraits, damage pop-ups and wave banners. Button clicks arrive through OnClickUIButton
 * and are routed by object name. Most handlers use the cached widget fields, so they expect
 * OnInitSceneData to have run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;
using PublicClass;

public class HRSceneCombatUI : GTScene
{
    /// <summary>
    /// Local copy of the auto-battle (trust) flag. OnTrustChooseClick refreshes it from
    /// HRLogicCombat before flipping it, so HRLogicCombat holds the value that counts.
    /// </summary>
    public bool mTrust = true;
    /// <summary>
    /// Current playback speed step: 1, 2 or 3. Initialised from HRLogicCombat.GetmFast0 and changed
    /// by OnSpeedFastClicked. It selects both Time.timeScale and the speed sprite name "text_113_"
    /// plus this value.
    /// </summary>
    public float mSpeed = 1;

    /// <summary>
    /// Combat type read from HRLogicCombat during OnInitSceneData. It decides which buttons, power
    /// groups and tree-monster labels are visible.
    /// </summary>
    public COMBATTYPE mType;

    public UILabel mLabelWave;

    public GameObject mCopyInfo1;
    public GameObject mCopyInfo2;
    public GameObject mSpriteNum;
    public GameObject mSpriteWave;
    public GameObject mSpriteCount;
    public GameObject mSpriteBack;
    public GameObject mSpriteFight;

    public GameObject mBtnTrust;
    public GameObject mBtnBegin;
    public GameObject mGroupFight1;
    public GameObject mGroupFight11;
    public GameObject mGroupFight2;
    public GameObject mGroupFight22;
    public GameObject mGroupSprite;
    public UILabel mLabelFight1;
    public UILabel mLabelFight2;

    public UISprite mSpriteSpeed;
    public UILabel mLabelTrust;
    public UILabel mLabelCount;
    public UILabel mLabelGold;
    public UILabel mLabelProp;
    public UILabel mLabelSoul;
    public UILabel mLabelSkillName;

    public GameObject mPanelUI;
    public GameObject mPanelEffect;
    public GameObject mPanelEffectBack;
    public GameObject mBtnBack;
    public GameObject mTexture;
    public GameObject mGroupSkillEffect;
    public GameObject mTextureBack;
    public GameObject mGroupHarmCout;
    public Transform mSpriteHurt;
    public UISprite mLabelExp;
    public UILabel mLabelHurtNum;
    public UILabel mLabelHarmNow;
    public UILabel mLabelGetGold;
    public UILabel mLabelCountLast;

    public UITexture mLabelTalk1;
    public UITexture mLabelTalk2;

    public GameObject mBtnTalk;

    /// <summary>
    /// Notification name posted when BtnTalk is clicked. PlayTalkShow stores it, so the talk prompt
    /// can hand control back to whichever caller opened it.
    /// </summary>
    public string mFunctionName;

    /// <summary>
    /// Card id forwarded to PPlaySkillEffect.PlayRoleImageEffect when a skill portrait is shown.
    /// SetCardID sets it, so it must arrive before OnSendShowPlaySkillEffect to show the intended
    /// card.
    /// </summary>
    public string mCardShowID = string.Empty;

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

		// Stops the talk, weather, skill and banner coroutines started by this object, so none of
		// them runs on against widgets being torn down.
		this.StopAllCoroutines();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // The base handler runs first, then the click is routed by the clicked object's name.
        DealClickUIButton(click);
    }

	protected override void OnSecondUpdate()
	{
        base.OnSecondUpdate();
	}

    //运行逻辑数据的时候
    protected override void OnRefreshData()
    {
        base.OnRefreshData();

        // Looks up whether a plot dialogue scene is currently open.
        GTScene scenePlot = GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRScenePlotDialogue));
        // The begin button is shown when no combat is playing, or when combat is playing but no
        // plot dialogue scene exists. It stays in its current state only when combat is playing
        // and a dialogue is open.
        if (!HRLogicCombat.GetInstance().GetmIsPlaying() || scenePlot == null)
        {
            NGUITools.SetActive(mBtnBegin.gameObject, true);
        }
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Combat/PanelCombatUI.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before the message flag is set, so the scene reports its
        // messages as ready only once every handler is hooked up.
        RegisterMessage();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
			// Every child with a BoxCollider gets its click routed to OnClickUIButton. A button
			// without a collider never reaches DealClickUIButton.
			BoxCollider[] colliders = mUI.GetComponentsInChildren<BoxCollider>();
			foreach (BoxCollider collider in colliders)
			{
				var evtlistener = UIEventListener.Get(collider.gameObject);
				evtlistener.onClick = OnClickUIButton;
			}
            // Only the direct children of the first child are scanned for the three panels, so a
            // panel nested deeper is not found here.
            int childCount = this.transform.GetChild(0).childCount;
            Transform tf = this.transform.GetChild(0);
            for (int index = 0; index < childCount; index++)
            {
                GameObject go = tf.GetChild(index).gameObject;
                if (go.name == "PanelUI")
                {
                    mPanelUI = go;
                }
                else if (go.name == "PanelEffect")
                {
                    mPanelEffect = go;
                }
                else if (go.name == "PanelEffectBack")
                {
                    mPanelEffectBack = go;
                }
            }

            // Labels are matched by exact object name. If two labels share a name, the later one
            // in the search order overwrites the earlier field. The names "LabelFigth1" and
            // "LabelFigth2" must match the prefab spelling as written.
            UILabel[] labels = this.transform.GetComponentsInChildren<UILabel>();
            foreach (UILabel label in labels)
            {

                if (label.name == "LabelTrust")
                {
                    mLabelTrust = label;
                }
                else if (label.name == "LabelCount")
                {
                    mLabelCount = label;
                }
                else if (label.name == "LabelGold")
                {
                    mLabelGold = label;
                }
                else if (label.name == "LabelSoul")
                {
                    mLabelSoul = label;
                }
                else if (label.name == "LabelProp")
                {
                    mLabelProp = label;
                }
                else if (label.name == "LabelFigth2")
                {
                    mLabelFight2 = label;
                }
                else if (label.name == "LabelFigth1")
                {
                    mLabelFight1 = label;
                }
                else if (label.name == "LabelSkillName")
                {
                    mLabelSkillName = label;

                }
                else if (label.name == "LabelHurtNum")
                {
                    mLabelHurtNum = label;

                }
                else if (label.name == "LabelHarmNow")
                {
                    mLabelHarmNow = label;

                }
                else if (label.name == "LabelCountLast")
                {
                    mLabelCountLast = label;
                }
                else if (label.name == "LabelGetGold")
                {
                    mLabelGetGold = label;

                }
                else if (label.name == "LabelWave")
                {
                    mLabelWave = label;
                }
            }

            // This search covers every Transform in the hierarchy, including this object itself,
            // and the matching follows the same last-match-wins rule as the label search. The
            // fields filled here are later dereferenced without null checks, for example mBtnBegin
            // and mGroupFight1, so the prefab must contain these names.
            Transform[] transforms = this.transform.GetComponentsInChildren<Transform>();
            foreach (Transform child in transforms)
            {
                if (child.name == "BtnBack")
                {
                    mBtnBack = child.gameObject;
                }
                else if (child.name == "SpriteSpeed")
                {
                    mSpriteSpeed = child.GetComponent<UISprite>();
                }
                else if (child.name == "SpriteHurt")
                {
                    mSpriteHurt = child;
                }
                else if (child.name == "LabelExp")
                {
                    mLabelExp = child.GetComponent<UISprite>();
                }
                else if (child.name == "BtnTalk")
                {
                    mBtnTalk = child.gameObject;
                    // The talk button starts hidden. PlayTalkShow shows it, and the BtnTalk click
                    // hides it again.
                    NGUITools.SetActive(mBtnTalk, false);
                }
                else if (child.name == "BtnTrust")
                {
                    mBtnTrust = child.gameObject;
                }
                else if (child.name == "GroupFight1")
                {
                    mGroupFight1 = child.gameObject;
                }
                else if (child.name == "GroupFight11")
                {
                    mGroupFight11 = child.gameObject;
                }
                else if (child.name == "GroupFight2")
                {
                    mGroupFight2 = child.gameObject;
                }
                else if (child.name == "GroupFight22")
                {
                    mGroupFight22 = child.gameObject;
                }
                else if (child.name == "GroupSprite")
                {
                    mGroupSprite = child.gameObject;
                }
                else if (child.name == "Texture")
                {
                    mTexture = child.gameObject;
                }
                else if (child.name == "GroupSkillEffect")
                {
                    mGroupSkillEffect = child.gameObject;
                }
                else if (child.name == "TextureBack")
                {
                    mTextureBack = child.gameObject;
                }
                else if (child.name == "GroupHarmCout")
                {
                    mGroupHarmCout = child.gameObject;
                }
                else if (child.name == "BtnBegin")
                {
                    mBtnBegin = child.gameObject;
                }
                else if (child.name == "SpriteBack2")
                {
                    mSpriteBack = child.gameObject;
                }
                else if (child.name == "SpriteFight")
                {
                    mSpriteFight = child.gameObject;
                }
                else if (child.name == "SpriteCount")
                {
                    mSpriteCount = child.gameObject;
                }
                else if (child.name == "CopyInfo1")
                {
                    mCopyInfo1 = child.gameObject;
                }
                else if (child.name == "CopyInfo2")
                {
                    mCopyInfo2 = child.gameObject;
                }
                else if (child.name == "SpriteNum")
                {
                    mSpriteNum = child.gameObject;
                }
                else if (child.name == "SpriteWave")
                {
                    mSpriteWave = child.gameObject;
                }
                else if (child.name == "LabelTalk1")
                {
                    mLabelTalk1 = child.GetComponent<UITexture>();
                }
                else if (child.name == "LabelTalk2")
                {
                    mLabelTalk2 = child.GetComponent<UITexture>();
                }
            }

            // The round display starts at "0/30". OnSendShowPlayRound later replaces the first
            // number with each reported round.
            int mCount = 0;
            int mMax = 30;
            mLabelCount.text = mCount + "/" + mMax;

            int mPropNum = 0;
            int mDropGold = 0;
            int mDropSoul = 0;
            // Reward labels start at "0". ShowLastGet, ShowLastGet2 and GetThings parse these
            // texts back as integers and add to them, so the labels themselves hold the running
            // totals.
            mLabelProp.text = mPropNum.ToString();
            mLabelGold.text = mDropGold.ToString();
            mLabelSoul.text = mDropSoul.ToString();

            NGUITools.SetActive(mSpriteFight, false);
            NGUITools.SetActive(mGroupFight1, false);
            NGUITools.SetActive(mGroupFight2, false);
            // The begin button starts hidden. OnRefreshData or the SetUIBeginShow notification
            // turns it on later.
            NGUITools.SetActive(mBtnBegin.gameObject, false);
            NGUITools.SetActive(mCopyInfo1, false);
            NGUITools.SetActive(mCopyInfo2, false);
            NGUITools.SetActive(mGroupHarmCout, false);

            //托管处理
            bool mTrustChoose = HRLogicCombat.GetInstance().GetmTrust();
            // The label names the action the button would take: while trust is on it shows the
            // cancel text, and while it is off it shows the trusteeship text. OnTrustChooseClick
            // keeps this pairing.
            if (mTrustChoose)
            {
                string str = PLocalization.Localize("UICombatCancelescrow");
                mLabelTrust.text = str;
            }
            else
            {
                string str = PLocalization.Localize("UICombatTrusteeship");
                mLabelTrust.text = str;
            }

            //战斗播放 倍速
            mSpeed = HRLogicCombat.GetInstance().GetmFast0();

            #region 不同战斗设置不同speed图标
            // Speed maps to time scale as 1 → 1.5, 2 → 3 and 3 → 3. Any other value leaves
            // Time.timeScale unchanged. Because Time.timeScale is global, the scale affects
            // everything in the game, not just this panel.
            HRSceneManager.GetInstance().SetUISpriteName(mSpriteSpeed, "text_113_" + mSpeed.ToString());
            if (mSpeed == 1)
            {
                Time.timeScale = 1.5f;
            }
            else if (mSpeed == 2)
            {
                Time.timeScale = 3;
            }
            else if (mSpeed == 3)
            {
                Time.timeScale = 3;
            }
            #endregion

            mType = HRLogicCombat.GetInstance().GetmType();

            // These three types hide the back button and keep trust. Every other type keeps back
            // and hides trust. Testtower is not in the first group, so it loses trust here and
            // back just below, leaving neither.
            if (mType == COMBATTYPE.SpecialMonster || mType == COMBATTYPE.ActivityMonster || mType == COMBATTYPE.Panda)
            {
                NGUITools.SetActive(mBtnBack, false);
            }
            else
            {
                NGUITools.SetActive(mBtnTrust, false);
            }

            if (mType == COMBATTYPE.Testtower)
            {
                NGUITools.SetActive(mBtnBack, false);
            }

            // For these four types both combat power values are shown. The side with strictly
            // greater power gets its highlight group (GroupFight11 for side 1). A tie, for example
            // 500 and 500, falls to the else branch and highlights side 2.
            if (mType == COMBATTYPE.Tournament || mType == COMBATTYPE.Arena || mType == COMBATTYPE.DVD || mType == COMBATTYPE.Plunder)
            {
                NGUITools.SetActive(mGroupFight1, true);
                NGUITools.SetActive(mGroupFight2, true);
                int fight1 = HRLogicCombat.GetInstance().GetmFigth1();
                int Fight2 = HRLogicCombat.GetInstance().GetmFigth2();
                mLabelFight1.text = fight1.ToString();
                mLabelFight2.text = Fight2.ToString();
                if (fight1 > Fight2)
                {
                    NGUITools.SetActive(mGroupFight11, true);
                    NGUITools.SetActive(mGroupFight22, false);
                }
                else
                {
                    NGUITools.SetActive(mGroupFight11, false);
                    NGUITools.SetActive(mGroupFight22, true);
                }
            }

            // Only TreeMonster shows the damage, reward and remaining-round labels, starting from
            // 0, 0 and "0/5". For other types the labels are disabled but their texts are still
            // updated by the round and damage handlers.
            if (mType == COMBATTYPE.TreeMonster)
            {
                mLabelCountLast.enabled = true;
                mLabelGetGold.enabled = true;
                mLabelHarmNow.enabled = true;

                mLabelHarmNow.text = PLocalization.Localize("UICombatHarmNow") + ":0";
                mLabelGetGold.text = PLocalization.Localize("UICombatWonTheSilver") + ":0";
                mLabelCountLast.text = PLocalization.Localize("UICombatCountLast") + ":0/5";

                NGUITools.SetActive(mGroupSprite, true);
            }
            else
            {
                mLabelCountLast.enabled = false;
                mLabelGetGold.enabled = false;
                mLabelHarmNow.enabled = false;

                NGUITools.SetActive(mGroupSprite, false);
            }
        }
    }

    //------------------注册消息
    private void RegisterMessage()
    {
        // Each name here is the name of a method in this class that handles the notification.
        // Renaming either the string or the method breaks the link without a compile error.
        NotificationCenter.DefaultCenter().AddObserver(this, "OnSendShowPlayRound"); // 战斗回合数
        NotificationCenter.DefaultCenter().AddObserver(this, "SetUIFightShow"); // 开启战力显示
        NotificationCenter.DefaultCenter().AddObserver(this, "SetUIBeginShow"); // 开始战斗按钮
        NotificationCenter.DefaultCenter().AddObserver(this, "OnSendShowPlaySkillEffect"); // 技能特效立绘
        NotificationCenter.DefaultCenter().AddObserver(this, "SetUIHarmCountShow"); // 累计伤害开启
        NotificationCenter.DefaultCenter().AddObserver(this, "SetUIHarmCountNow"); // 累计伤害数值赋值
        NotificationCenter.DefaultCenter().AddObserver(this, "OnSendNewListClicked"); // 开始战斗按钮不显示
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowLastGet"); // 显示本次战斗的耗费
        NotificationCenter.DefaultCenter().AddObserver(this, "ShowLastGet2"); // 显示本次战斗的耗费2
        NotificationCenter.DefaultCenter().AddObserver(this, "SetCardID"); // 设置卡牌图片
        NotificationCenter.DefaultCenter().AddObserver(this, "SetCopyNameShow"); // 显示副本名字
        NotificationCenter.DefaultCenter().AddObserver(this, "CloseAllOpen"); // 删除战斗场景
        NotificationCenter.DefaultCenter().AddObserver(this, "OnBeginCombatEffect"); // 播放战斗界面特效
        NotificationCenter.DefaultCenter().AddObserver(this, "SetWeatherShow"); // 设置天气效果
        NotificationCenter.DefaultCenter().AddObserver(this, "BeginPlayCombat"); // 自动显示界面
        NotificationCenter.DefaultCenter().AddObserver(this, "PlayBossEffect"); // 播放boss技能立绘
        NotificationCenter.DefaultCenter().AddObserver(this, "GetThings"); // 获得物品
    }

    private void ReturnUILoadingBack(Notification ev)
    {
    }

    private void DealClickUIButton(GameObject clickBtn)
    {
        if (clickBtn.name.Equals("BtnTrust"))
        {
            OnTrustChooseClick();
        }
        else if (clickBtn.name.Equals("BtnBegin"))
        {
            OnBeginCombatClicked();
        }
        else if (clickBtn.name.Equals("BtnSpeed"))
        {
            OnSpeedFastClicked();
            // After the speed changes, role movement timing is asked to refresh by notification.
            // The post happens even when the level check refused the change.
            NotificationCenter.DefaultCenter().PostNotification(this, "SetRoleMoveTime");
        }
        else if (clickBtn.name.Equals("BtnBack"))
        {
            OnJumpCombatPlayClick();
        }
        else if (clickBtn.name.Equals("BtnTalk"))
        {
            // Posts the stored callback name, then hides both talk textures and the button, so one
            // click dismisses the prompt.
            NotificationCenter.DefaultCenter().PostNotification(this, mFunctionName);
            mLabelTalk1.enabled = false;
            mLabelTalk2.enabled = false;
            NGUITools.SetActive(mBtnTalk, false);
        }
    }

    private void PlayBossEffect()
    {
        // Enables the portrait sprite and restarts the "Boss" clip from its beginning. Stop first
        // makes a clip already playing begin again.
        UISprite mTextureb = mTexture.GetComponent<UISprite>();
        if (mTextureb != null)
        {
            mTextureb.enabled = true;
        }

        Animation obj = mGroupSkillEffect.GetComponent<Animation>();
        if (obj != null)
        {
            obj.Stop();
            obj.Play("Boss");
        }
    }

    //---托管按钮点击
    private void OnTrustChooseClick()
    {
        // Reads the authoritative flag, inverts it, writes it back, and updates the label to match
        // the new state. For example, when the flag is true the click stores false and the label
        // shows "UICombatTrusteeship".
        mTrust = HRLogicCombat.GetInstance().GetmTrust();
        if (mTrust == true)
        {
            mTrust = false;
            HRLogicCombat.GetInstance().SetmTrust(mTrust);
            // 切换按钮标题
            string str = PLocalization.Localize("UICombatTrusteeship");
            mLabelTrust.text = str;
        }
        else
        {
            mTrust = true;
            HRLogicCombat.GetInstance().SetmTrust(mTrust);
            string str = PLocalization.Localize("UICombatCancelescrow");
            mLabelTrust.text = str;
        }
    }

    private void OnJumpCombatPlayClick()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "JumpCombatPlay");
    }

    //---加速按钮点击
    private void OnSpeedFastClicked()
    {
        // Cycles speed: 1 goes to 2 (time scale 3), while 2 and 3 both go back to 1. Going back
        // from 2 sets scale 1.5, but going back from 3 sets scale 1. The new step is saved through
        // SetmFast and redrawn as sprite "text_113_" plus the step, at depth 7.
        if (mSpeed == 1)
        {
            // Raising speed from 1 needs main role level 5 or higher, or test mode. Otherwise a
            // localized warning is shown and the speed stays unchanged.
            if (HRLogicRole.GetInstance().GetMainRoleData().Level >= 5 || HRLogicLogin.GetInstance().GetCurrentGameTestMode() == true)
            {
                mSpeed = 2;
                Time.timeScale = 3;
                HRLogicCombat.GetInstance().SetmFast(mSpeed);
                HRSceneManager.GetInstance().SetUISpriteName(mSpriteSpeed, "text_113_" + mSpeed.ToString());
                mSpriteSpeed.depth = 7;
            }
            else
            {
                string str = PLocalization.Localize("UICombatFastLimit1");
                HRSceneManager.GetInstance().AddDisplayWarmingText(str);
            }
        }
        else if (mSpeed == 2)
        {
            mSpeed = 1;
            Time.timeScale = 1.5f;
            HRLogicCombat.GetInstance().SetmFast(mSpeed);
            HRSceneManager.GetInstance().SetUISpriteName(mSpriteSpeed, "text_113_" + mSpeed.ToString());
            mSpriteSpeed.depth = 7;
        }
        else if (mSpeed == 3)
        {
            mSpeed = 1;
            Time.timeScale = 1;
            HRLogicCombat.GetInstance().SetmFast(mSpeed);
            HRSceneManager.GetInstance().SetUISpriteName(mSpriteSpeed, "text_113_" + mSpeed.ToString());
            mSpriteSpeed.depth = 7;
        }
    }

    private void OnBeginCombatClicked()
    {
        // The begin click is turned into a broadcast. This class also observes that name, so
        // OnSendNewListClicked hides the button as part of the same notification.
        NotificationCenter.DefaultCenter().PostNotification(this, "OnSendNewListClicked");
    }

    private void OnBeginCombatEffect()
    {
        if (mPanelEffect != null)
        {
        }
    }

    private void OnSendNewListClicked()
    {
        NGUITools.SetActive(mBtnBegin.gameObject, false);
    }

    private void BeginPlayCombat()
    {
    }

    private void OnSendShowPlayRound(Notification ev)
    {
        if (mLabelCount != null)
        {
            // The data must be an int, or the cast throws. For round 3 the texts become "3/30" and
            // "<localized>:3/5".
            int label = (int)ev.data;
            int mCount = label;
            int mMax = 30;
            mLabelCount.text = mCount + "/" + mMax;
            mLabelCountLast.text = PLocalization.Localize("UICombatCountLast") + ":" + mCount + "/5";
        }
    }

    private void SetUIBeginShow(Notification ev)
    {
        if (mBtnBegin != null)
        {
            // The data must be a bool, which sets the begin button's active state directly.
            bool b = (bool)ev.data;
            NGUITools.SetActive(mBtnBegin.gameObject, b);
        }
    }

    private void SetUIFightShow(Notification ev)
    {
        if (mLabelFight1 != null)
        {
            bool b = (bool)ev.data;
            // Both power labels follow the same flag. Only mLabelFight1 is null-checked, so
            // mLabelFight2 is assumed to exist alongside it.
            mLabelFight1.enabled = b;
            mLabelFight2.enabled = b;
        }
    }

    private void SetCardID(Notification ev)
    {
        mCardShowID = (string)ev.data;
    }

    //播放技能图片表演
    private void OnSendShowPlaySkillEffect(Notification ev)
    {
        if (mGroupSkillEffect != null)
        {
            // The data is a skill id. If the skill is not found in the table, the name label keeps
            // its previous text, but the portrait and tweens still play.
            int idx = (int)ev.data;
            NGUITools.SetActive(mGroupSkillEffect, true);
            MilitaryGeneralSkill skill = HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralSkillForID(idx);
            if (skill != null)
            {
                mLabelSkillName.text = skill.SkillName;
            }
            // The skill effect component is added on first use. The portrait it plays uses
            // mCardShowID, and the texture is then forced to 778 by 524.
            PPlaySkillEffect script0 = mTexture.GetComponent<PPlaySkillEffect>();
            if (script0 == null)
            {
                script0 = mTexture.gameObject.AddComponent<PPlaySkillEffect>();
            }
            if (script0 != null)
            {
                script0.PlayRoleImageEffect(mCardShowID.ToString());
                UITexture t0 = mTexture.GetComponent<UITexture>();
                if (t0 != null) 
                {
                    t0.height = 524;
                    t0.width = 778;
                }
            }

            if (mLabelSkillName != null)
            {
                // From and to are the same point, so this tween moves nothing. It works as a 0.25
                // s timer whose finish calls OnSendShowPlaySkillEffectBack by name on this object,
                // which starts the exit sequence.
                TweenPosition script1 = mLabelSkillName.GetComponent<TweenPosition>();
                if (script1 != null)
                {
                    script1.enabled = true;
                    script1.from = new Vector2(0, -111);
                    script1.to = new Vector2(0, -111);
                    script1.duration = 0.25f;
                    script1.ResetToBeginning();
                    script1.callWhenFinished = "OnSendShowPlaySkillEffectBack";
                    script1.eventReceiver = this.gameObject;
                    script1.Play(true);
                }
            }

            if (mLabelSkillName != null)
            {
                TweenColor script2 = mLabelSkillName.GetComponent<TweenColor>();
                if (script2 != null)
                {
                    script2.enabled = true;
                    // Keeps the RGB of the tween's existing start colour and animates only the
                    // alpha, from 0 to 1 over 0.2 s.
                    Vector4 color = script2.from;
                    script2.from = new Vector4(color.x, color.y, color.z, 0);
                    script2.to = new Vector4(color.x, color.y, color.z, 1);
                    script2.duration = 0.2f;
                    script2.ResetToBeginning();
                    script2.Play(true);
                }
            }

            if (mTexture != null)
            {
                // The portrait slides from x -20 to 0 over 0.5 s while fading in over 0.1 s, and
                // its backdrop fades in alongside it. Tweens missing from these objects are added
                // on the spot.
                TweenPosition script3 = mTexture.GetComponent<TweenPosition>();
                if (script3 == null)
                {
                    script3 = mTexture.AddComponent<TweenPosition>();
                }
                if (script3 != null)
                {
                    script3.enabled = true;
                    script3.from = new Vector2(-20, 0);
                    script3.to = new Vector2(0, 0);
                    script3.duration = 0.5f;
                    script3.ResetToBeginning();
                    script3.callWhenFinished = string.Empty;
                    script3.eventReceiver = this.gameObject;
                    script3.Play(true);
                }
            }

            if (mTexture != null)
            {
                TweenColor script6 = mTexture.GetComponent<TweenColor>();
                if (script6 == null)
                {
                    script6 = mTexture.AddComponent<TweenColor>();
                }
                if (script6 != null)
                {
                    script6.enabled = true;
                    Vector4 color = script6.from;
                    script6.from = new Vector4(color.x, color.y, color.z, 0);
                    script6.to = new Vector4(color.x, color.y, color.z, 1);
                    script6.duration = 0.1f;
                    script6.ResetToBeginning();
                    script6.Play(true);
                }
            }

            if (mTextureBack != null)
            {
                TweenColor script7 = mTextureBack.GetComponent<TweenColor>();
                if (script7 == null)
                {
                    script7 = mTextureBack.AddComponent<TweenColor>();
                }
                if (script7 != null)
                {
                    script7.enabled = true;
                    Vector4 color = script7.from;
                    script7.from = new Vector4(color.x, color.y, color.z, 0);
                    script7.to = new Vector4(color.x, color.y, color.z, 1);
                    script7.duration = 0.1f;
                    script7.ResetToBeginning();
                    script7.Play(true);
                }
            }
        }
    }

    //天气效果
    private void SetWeatherShow(Notification ev)
    {
        // The data must be a float. The work is deferred to a coroutine, so a weather message that
        // arrives before the panels are cached is not lost.
        float weather = (float)ev.data;
        StartCoroutine(SetWeatherShow0(weather));
    }

    /// <summary>
    /// Stores the callback name, then waits in a coroutine until the talk textures exist. Text 1 or
    /// 2 selects which texture to show, while any other value shows only the button.
    /// </summary>
    public void PlayTalkShow(int text, string FunctionName)
    {
        mFunctionName = FunctionName;
        StartCoroutine(PlayTalkShow0(text));
    }

    IEnumerator PlayTalkShow0(int text)
    {
        // Yields one frame at a time until OnInitSceneData has cached both talk textures.
        while (mLabelTalk1 == null)
        {
            yield return 1;
        }
        while (mLabelTalk2 == null)
        {
            yield return 1;
        }

        if (text == 1)
        {
            mLabelTalk1.enabled = true;
        }
        else if (text == 2)
        {
            mLabelTalk2.enabled = true;
        }
        NGUITools.SetActive(mBtnTalk, true);
    }

    IEnumerator SetWeatherShow0(float type)
    {
        // Waits frame by frame for the background panel. Type 1 enables "bg_leaf" and type 2
        // enables "bg_rain" under its first child. Other values enable nothing, and an effect that
        // is not found is skipped.
        while (mPanelEffectBack == null)
        {
            yield return 1;
        }
        if (type == 1)
        {
            GameObject obj = PublicFunction.FindChildByNameInTager(mPanelEffectBack.transform.GetChild(0).gameObject, "bg_leaf");
            if (obj != null)
            {
                NGUITools.SetActive(obj, true); 
            }
        }
        else if (type == 2)
        {
            GameObject obj = PublicFunction.FindChildByNameInTager(mPanelEffectBack.transform.GetChild(0).gameObject, "bg_rain");
            if (obj != null)
            {
                NGUITools.SetActive(obj, true);
            }
        }
    }

    /// <summary>
    /// Called by name as the finish callback of the skill name's position tween.
    /// </summary>
    private void OnSendShowPlaySkillEffectBack()
    {
        StartCoroutine(PlaySkillEffectBack());
    }

    IEnumerator PlaySkillEffectBack()
    {
        // The skill name stays on screen for 0.5 s, then slides left to x -265 over 0.25 s. It and
        // both portrait layers then fade from alpha 1 to 0. The position tween clears its callback
        // so the sequence does not repeat.
        yield return new WaitForSeconds(0.5f);
        if (mLabelSkillName != null)
        {
            TweenPosition script1 = mLabelSkillName.GetComponent<TweenPosition>();
            if (script1 != null)
            {
                script1.enabled = true;
                script1.to = new Vector2(-265, -111);
                script1.from = new Vector2(0, -111);
                script1.duration = 0.25f;
                script1.ResetToBeginning();
                script1.callWhenFinished = string.Empty;
                script1.eventReceiver = this.gameObject;
                script1.Play(true);
            }
        }

        if (mLabelSkillName != null)
        {
            TweenColor script2 = mLabelSkillName.GetComponent<TweenColor>();
            if (script2 != null)
            {
                script2.enabled = true;
                Vector4 color = script2.from;
                script2.to = new Vector4(color.x, color.y, color.z, 0);
                script2.from = new Vector4(color.x, color.y, color.z, 1);
                script2.duration = 0.1f;
                script2.ResetToBeginning();
                script2.Play(true);
            }
        }

        if (mTexture != null)
        {
            TweenColor script6 = mTexture.GetComponent<TweenColor>();
            if (script6 == null)
            {
                script6 = mTexture.AddComponent<TweenColor>();
            }
            if (script6 != null)
            {
                script6.enabled = true;
                Vector4 color = script6.from;
                script6.to = new Vector4(color.x, color.y, color.z, 0);
                script6.from = new Vector4(color.x, color.y, color.z, 1);
                script6.duration = 0.1f;
                script6.ResetToBeginning();
                script6.Play(true);
            }
        }

        if (mTextureBack != null)
        {
            TweenColor script7 = mTextureBack.GetComponent<TweenColor>();
            if (script7 == null)
            {
                script7 = mTextureBack.AddComponent<TweenColor>();
            }
            if (script7 != null)
            {
                script7.enabled = true;
                Vector4 color = script7.from;
                script7.to = new Vector4(color.x, color.y, color.z, 0);
                script7.from = new Vector4(color.x, color.y, color.z, 1);
                script7.duration = 0.1f;
                script7.ResetToBeginning();
                script7.Play(true);
            }
        }
    }

    //伤害计数
    private void SetUIHarmCountShow(Notification ev)
    {
        // Shows the damage pop-up with the int in the data as its value, drawn in the combat
        // number font "3". The label sprite slides 0 → -150 while the hurt sprite slides -150 → 0,
        // and both fade in over 0.25 s. The label's finish callback starts the hold-and-exit
        // sequence.
        if (mLabelHurtNum != null)
        {
            NGUITools.SetActive(mGroupHarmCout, true);

            int label = (int)ev.data;
            mLabelHurtNum.enabled = true;

            mLabelHurtNum.text = label.ToString();
            mLabelHurtNum.bitmapFont = GTResourceManager.GetCombatNumFont("3");
            mLabelExp.enabled = true;
          
            PlayHarmCoutShow3(mSpriteHurt.gameObject, string.Empty, true);
            PlayHarmCoutShow(mLabelExp.gameObject, "WaitPlayHarmCoutShowBack", true);
            PlayHarmCoutShow2(mLabelExp.gameObject, true);
            PlayHarmCoutShow2(mSpriteHurt.gameObject, true);
          
        }
    }

    /// <summary>
    /// Reuses or adds a position tween on obj. With active true it slides 0 → -150, and with false
    /// it slides -150 → -300, both over 0.25 s. FunctionName is sent to this object when the tween
    /// finishes, and an empty name sends nothing.
    /// </summary>
    private void PlayHarmCoutShow(GameObject obj, string FunctionName, bool active)
    {
        TweenPosition script = obj.transform.GetComponent<TweenPosition>();
        if (script == null)
        {
            script = obj.AddComponent<TweenPosition>();
        }
        script.enabled = true;
        if (active == true)
        {
            script.from = new Vector3(0, 0, 0);
            script.to = new Vector3(-150, 0, 0);
            script.callWhenFinished = FunctionName;
            script.eventReceiver = this.gameObject;
        }
        else
        {
            script.to = new Vector3(-300, 0, 0);
            script.from = new Vector3(-150, 0, 0);
            script.callWhenFinished = FunctionName;
            script.eventReceiver = this.gameObject;
        }
        script.duration = 0.25f;
        script.ResetToBeginning();
        script.Play(true);
    }

    /// <summary>
    /// The mirror of PlayHarmCoutShow: active true slides -150 → 0 and false slides 0 → -150, over
    /// 0.25 s.
    /// </summary>
    private void PlayHarmCoutShow3(GameObject obj, string FunctionName, bool active)
    {
        TweenPosition script = obj.transform.GetComponent<TweenPosition>();
        if (script == null)
        {
            script = obj.AddComponent<TweenPosition>();
        }
        script.enabled = true;
        if (active == true)
        {
            script.from = new Vector3(-150, 0, 0);
            script.to = new Vector3(0, 0, 0);
            script.callWhenFinished = FunctionName;
            script.eventReceiver = this.gameObject;
        }
        else
        {
            script.to = new Vector3(-150, 0, 0);
            script.from = new Vector3(0, 0, 0);
            script.callWhenFinished = FunctionName;
            script.eventReceiver = this.gameObject;
        }
        script.duration = 0.25f;
        script.ResetToBeginning();
        script.Play(true);
    }

    /// <summary>
    /// Fades obj in (active true) or out (false) over 0.25 s, keeping the widget's current RGB.
    /// Without a UIWidget the tween keeps whatever endpoints it already had.
    /// </summary>
    private void PlayHarmCoutShow2(GameObject obj, bool active)
    {
        TweenColor script = obj.transform.GetComponent<TweenColor>();
        if (script == null)
        {
            script = obj.AddComponent<TweenColor>();
        }
        script.enabled = true;
        if (active == true)
        {
            UIWidget obj1 = obj.GetComponent<UIWidget>();
            if (obj1 != null)
            {
                script.from = new Color(obj1.color.r, obj1.color.g, obj1.color.b, 0);
                script.to = new Color(obj1.color.r, obj1.color.g, obj1.color.b, 1);
            }
        }
        else
        {
            UIWidget obj1 = obj.GetComponent<UIWidget>();
            if (obj1 != null)
            {
                script.to = new Color(obj1.color.r, obj1.color.g, obj1.color.b, 0);
                script.from = new Color(obj1.color.r, obj1.color.g, obj1.color.b, 1);
            }
        }
        script.duration = 0.25f;
        script.ResetToBeginning();
        script.Play(true);
    }

    private void WaitPlayHarmCoutShowBack()
    {
        StartCoroutine(PlayHarmCoutShowBack());
    }

    IEnumerator PlayHarmCoutShowBack()
    {
        // Holds the pop-up for 1 s, then slides and fades both parts out. The label's tween
        // finishes into ResetHarmCount, which deactivates the whole group.
        yield return new WaitForSeconds(1);
        PlayHarmCoutShow(mLabelExp.gameObject, "ResetHarmCount", false);
        PlayHarmCoutShow2(mLabelExp.gameObject, false);
        PlayHarmCoutShow3(mSpriteHurt.gameObject, string.Empty, false);
        PlayHarmCoutShow2(mSpriteHurt.gameObject, false);
    }

    private void ResetHarmCount()
    {
        NGUITools.SetActive(mGroupHarmCout, false);
    }

    /// <summary>
    /// Running total of damage from SetUIHarmCountNow. It only grows for the lifetime of this
    /// object.
    /// </summary>
    public int hurt;
    private void SetUIHarmCountNow(Notification ev)
    {
        if (mLabelHarmNow != null)
        {
            // Adds this hit to the total and redraws both the damage text and the reward computed
            // from the new total.
            hurt += (int)ev.data;
            mLabelHarmNow.text = PLocalization.Localize("UICombatHarmNow") + ":" + hurt;
            mLabelGetGold.text = PLocalization.Localize("UICombatWonTheSilver") + ":" + CouutGetGoldNum(hurt);
        }
    }

    private void GetThings()
    {
        // Adds one to the prop count shown in the label. This relies on the label text being a
        // plain integer, as set in OnInitSceneData.
        int GetNumber = int.Parse(mLabelProp.text);
        GetNumber ++;
        mLabelProp.text = GetNumber.ToString();
    }

    private void SetUIRoundCountNow(Notification ev)
    {
        if (mLabelCountLast != null)
        {
            int round = (int)ev.data;
            mLabelCountLast.text = PLocalization.Localize("UICombatCountLast") + ":" + round + "/5";
        }
    }

    /// <summary>
    /// The reward is the sum of every reward whose damage threshold is at or below harm, plus harm
    /// / 10 with integer division. For example, with thresholds {100:5, 200:10, 500:20} and harm
    /// 250, this gives 5 + 10 + 25 = 40.
    /// </summary>
    private int CouutGetGoldNum(int harm)
    {
        int num = 0;
        Dictionary<int, int> dic = HRXmlDuplicate.GetInstance().GetmMoneyRewardDic();
        foreach (int key in dic.Keys)
        {
            if (harm >= key)
            {
                num = (num + dic[key]);
            }
        }
        return num + harm / 10;
    }

    private void ShowLastGet()
    {
        // Adds this combat's gold and soul from HRLogicCombat to the values already shown, so
        // repeated calls accumulate across waves.
        int mNum = HRLogicCombat.GetInstance().GetmGold();
        int mNum1 = HRLogicCombat.GetInstance().GetmSoulNum();
        int mNum2 = int.Parse(mLabelGold.text);
        int mNum3 = int.Parse(mLabelSoul.text);
        mLabelGold.text = (mNum + mNum2).ToString();
        mLabelSoul.text = (mNum1 + mNum3).ToString();
    }

    private void ShowLastGet2()
    {
        int mNum = HRLogicCombat.GetInstance().GetmGold();
        int mNum1 = HRLogicCombat.GetInstance().GetmSoulNum();
        int mNum2 = int.Parse(mLabelGold.text);
        int mNum3 = int.Parse(mLabelSoul.text);
        // Same as ShowLastGet, but also adds the prop count from HRLogicCombat to the prop label.
        int mNum4 = int.Parse(mLabelProp.text);
        mLabelProp.text = (HRLogicCombat.GetInstance().GetmPropNum() + mNum4).ToString();
        mLabelGold.text = (mNum + mNum2).ToString();
        mLabelSoul.text = (mNum1 + mNum3).ToString();
    }

    private void SetCopyNameShow(Notification ev)
    {
        // The data carries the copy's Id and its total wave count, All. The current wave number
        // comes from HRLogicCombat.
        CombatCopyName mWaveCout = (CombatCopyName)ev.data;
        if (mWaveCout != null)
        {
            string mName = string.Empty;
            int mWaveNow = HRLogicCombat.GetInstance().GetmCopyNameAndWave(mWaveCout.Id, out mName);
            int mNum = mWaveCout.All;

            NGUITools.SetActive(mCopyInfo2, true);
            // The copy title block and its "Boss" clip play only on wave 1. The second info block
            // appears on every wave.
            if (mWaveNow == 1)
            {
                NGUITools.SetActive(mCopyInfo1, true);
                Animation Anim1 = mCopyInfo1.GetComponent<Animation>();
                if (Anim1 != null)
                {
                    Anim1.Stop();
                    Anim1.Play("Boss");
                }
            }

            SetLabelpear(mSpriteBack);

            UISprite labelnum = mSpriteNum.GetComponent<UISprite>();
            UISprite labelcount = mSpriteCount.GetComponent<UISprite>();
            if (labelnum != null)
            {
                // The total wave count is drawn twice, once as a "text_128_" sprite and once as a
                // "text_127_" sprite. The current wave also uses the "text_127_" family. For
                // example, wave 2 of 5 uses "text_127_5" and "text_127_2".
                HRSceneManager.GetInstance().SetUISpriteName(labelnum, "text_128_" + mNum.ToString());
            }
            if (labelcount != null)
            {
                HRSceneManager.GetInstance().SetUISpriteName(labelcount, "text_127_" + mNum.ToString());
            }

            UISprite labelwave = mSpriteWave.GetComponent<UISprite>();
            if (labelwave != null)
            {
                HRSceneManager.GetInstance().SetUISpriteName(labelwave, "text_127_" + mWaveNow.ToString());
            }

            // The count and wave sprites are set to enter from x offsets of +1000 and -1000, the
            // second 0.1 s later. They fade out after a 1 s delay together with the backdrop, and
            // an enlarging copy of each is spawned 0.1 s and 0.2 s later.
            SetLabelMove(mSpriteCount.gameObject, 1, 0);
            SetLabelMove(mSpriteWave.gameObject, -1, 0.1f);
            SetLabelDispear(mSpriteCount.gameObject);
            SetLabelDispear(mSpriteWave.gameObject);
            SetLabelDispear(mSpriteBack);

            StartCoroutine(SetLabelMove1(mSpriteCount.gameObject, 0.1f));
            StartCoroutine(SetLabelMove1(mSpriteWave.gameObject, 0.2f));
        }
    }

    /// <summary>
    /// Reuses or adds a position tween ending at the object's current local position. Its start is
    /// shifted by k × 1000 on x, and it lasts 0.1 s after a delay of time0 seconds. The tween is
    /// enabled here but Play is not called.
    /// </summary>
    private void SetLabelMove(GameObject label0, int k, float time0)
    {
        if (label0 != null)
        {
            TweenPosition script = label0.GetComponent<TweenPosition>();
            if (script == null)
            {
                script = label0.AddComponent<TweenPosition>();
            }
            script.enabled = true;
            script.to = label0.transform.localPosition;
            script.from = script.from + new Vector3(k * 1000, 0, 0);
            script.ResetToBeginning();
            script.duration = 0.1f;
            script.delay = time0;
        }
    }

    IEnumerator SetLabelMove1(GameObject label0, float time0)
    {
        yield return new WaitForSeconds(time0);
        if (label0 != null)
        {
            // A copy is placed on top of the original under the same parent. It scales from 1 to 5
            // (z to 2) over 0.5 s and fades to alpha 0 from 0.1 s. It is destroyed after 0.3 s, so
            // only part of each tween is seen.
            GameObject obj = Instantiate(label0, label0.transform.position, label0.transform.rotation) as GameObject;
            obj.transform.parent = label0.transform.parent;
            obj.transform.position = label0.transform.position;
            obj.transform.localScale = label0.transform.localScale;
            TweenScale script = obj.GetComponent<TweenScale>();
            if (script == null)
            {
                script = obj.AddComponent<TweenScale>();
            }

            script.enabled = true;
            script.to = new Vector3(5, 5, 2);
            script.from = new Vector3(1, 1, 1);
            script.ResetToBeginning();
            script.duration = 0.5f;

            TweenColor script1 = obj.GetComponent<TweenColor>();
            if (script1 == null)
            {
                script1 = obj.AddComponent<TweenColor>();
            }
            script1.enabled = true;
            script1.to = new Color(1, 1, 1, 0);
            script1.from = new Color(1, 1, 1, 1);
            script1.ResetToBeginning();
            script1.duration = 0.4f;
            script1.delay = 0.1f;
            script1.Play(true);

            Destroy(obj, 0.3f);
        }
    }

    /// <summary>
    /// Fades the object from alpha 0 to 1 over 0.2 s, starting after a 1 s delay.
    /// </summary>
    private void SetLabelpear(GameObject label0)
    {
        if (label0 != null)
        {
            TweenColor script = label0.GetComponent<TweenColor>();
            if (script == null)
            {
                script = label0.AddComponent<TweenColor>();
            }
            script.enabled = true;
            script.to = new Color(1, 1, 1, 1);
            script.from = new Color(1, 1, 1, 0);
            script.ResetToBeginning();
            script.duration = 0.2f;
            script.delay = 1;
        }
    }

    /// <summary>
    /// The reverse of SetLabelpear: fades the object from alpha 1 to 0 over 0.2 s after a 1 s
    /// delay.
    /// </summary>
    private void SetLabelDispear(GameObject label0)
    {
        if (label0 != null)
        {
            TweenColor script = label0.GetComponent<TweenColor>();
            if (script == null)
            {
                script = label0.AddComponent<TweenColor>();
            }
            script.enabled = true;
            script.from = new Color(1, 1, 1, 1);
            script.to = new Color(1, 1, 1, 0);
            script.ResetToBeginning();
            script.duration = 0.2f;
            script.delay = 1;
        }
    }

    private void SetLabelDispear0(GameObject label0)
    {
        if (label0 != null)
        {
            TweenColor script = label0.GetComponent<TweenColor>();
            if (script == null)
            {
                script = label0.AddComponent<TweenColor>();
            }
            script.from = new Color(0, 0, 0, 100f / 255);
            script.to = new Color(0, 0, 0, 0);
            script.ResetToBeginning();
            script.duration = 0.5f;
            script.delay = 0.5f;
            script.enabled = true;
        }
    }

    private void CloseAllOpen()
    {
        // Destroys the whole combat UI object after 0.2 s. OnOnDestroy then stops any coroutines
        // still running.
        Destroy(this.gameObject, 0.2f);
    }
}
