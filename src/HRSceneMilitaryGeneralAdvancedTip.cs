/*
 * Shows one general's stats as two columns side by side, queues a floating text for each stat that
 * went up, and loops three arrow sprites. OnInitScenePath names the prefab. OnInitSceneData then
 * binds the labels, sprites and the ShowTime object by child name and calls InitData, which fills
 * everything from the HRLogicMilitaryGeneral singleton. OnUpdate drives the arrow loop from one
 * float counter. Pressing BtnBack posts a notification, destroys the scene and clears the queued
 * floating texts.
 */
using UnityEngine;
using System;
using ProtoBuf;

public class HRSceneMilitaryGeneralAdvancedTip : GTScene
{

    /// <summary>
    /// Phase counter for the arrow loop; it grows by 3 per second, so each whole-number band lasts
    /// about a third of a second.
    /// </summary>
    private float mTimesLessData = 0.0f;

    /// <summary>
    /// Bound in OnInitSceneData from SpriteArrow11/12/13; OnUpdate toggles all three every frame
    /// without null checks.
    /// </summary>
    protected UISprite mSpriteArrow11 = null;

    protected UISprite mSpriteArrow12 = null;

    protected UISprite mSpriteArrow13 = null;


    protected UITexture mSpriteTreasureIcon = null;

	protected UISprite mSpriteCardQulityLast = null;


	/// <summary>
	/// This column is filled from the record returned by GetReturnMilitaryGeneralAdvancedData,
	/// except the level label.
	/// </summary>
	protected UILabel mLabelAdvancedText1 = null;//等级
	
	protected UILabel mLabelAdvancedText2 = null;//生命
	
	protected UILabel mLabelAdvancedText3 = null;//攻击
	
	protected UILabel mLabelAdvancedText4 = null;//防御
	
	protected UILabel mLabelAdvancedText5 = null;//魔防
	

	
	/// <summary>
	/// This column is filled from the general whose id GetMainAdvancedMilitaryGeneralId returns.
	/// </summary>
	protected UILabel mLabelAdvancedText1s = null;//等级
	
	protected UILabel mLabelAdvancedText2s = null;//生命
	
	protected UILabel mLabelAdvancedText3s = null;//攻击
	
	protected UILabel mLabelAdvancedText4s = null;//防御
	
	protected UILabel mLabelAdvancedText5s = null;//魔防
    /// <summary>
    /// Shows a gift name with a lock prefix, or an empty string when no gift applies.
    /// </summary>
    protected UILabel mLabelLock = null;

    /// <summary>
    /// Passed to HRLogicCombat.PlayVictory0 once the general's record is found.
    /// </summary>
    protected GameObject mShowTime = null;
    #region GTSceneOverride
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
        // Example: at 60 fps each frame adds 0.05. That gives one arrow up to 1, two up to 2,
        // three up to 3 and none up to 4; the next band resets the counter, so a full cycle takes
        // a little over 4/3 of a second.
        mTimesLessData += 3f * Time.deltaTime;

        if (mTimesLessData <= 1f)
        {
            mSpriteArrow11.enabled = true;
            mSpriteArrow12.enabled = false;
            mSpriteArrow13.enabled = false;
        
        }
        else if (mTimesLessData <= 2f)
        {
            mSpriteArrow11.enabled = true;
            mSpriteArrow12.enabled = true;
            mSpriteArrow13.enabled = false;
        }
        else if (mTimesLessData <= 3f)
        {
            mSpriteArrow11.enabled = true;
            mSpriteArrow12.enabled = true;
            mSpriteArrow13.enabled = true;
        }
        else if (mTimesLessData <= 4f)
        {
            mSpriteArrow11.enabled = false;
            mSpriteArrow12.enabled = false;
            mSpriteArrow13.enabled = false;
        }
        else if (mTimesLessData <= 5f)
        {
            // Reset happens on the first frame past 4, so the loop restarts with only the first
            // arrow shown.
            mTimesLessData = 0;
     
        }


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
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }
    #endregion
    #region 场景初始化

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MilitaryGeneral/PanelMilitaryGeneralAdvancedTip.prefab");
    }
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        SetMsgOverFlag(true);
    }
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // Without a loaded UI nothing is bound and InitData is skipped.
        if (mUI != null)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            // Without the includeInactive flag, only active children are returned, so inactive
            // ones are never bound. If two children share a name, the one met later wins.
            Transform[] gj = mUI.GetComponentsInChildren<Transform>();

            foreach (Transform g in gj)
            {
                if (g.gameObject.name == "Label1Lv")
                {
                    mLabelAdvancedText1 = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "Label2Hp")
                {
                    mLabelAdvancedText2 = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "Label3Atk")
                {
                    mLabelAdvancedText3 = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "Label4Def")
                {
                    mLabelAdvancedText4 = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "Label5MagDef")
                {
                    mLabelAdvancedText5 = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "Label1Lvs")
                {
                    mLabelAdvancedText1s = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "Label2Hps")
                {
                    mLabelAdvancedText2s = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "Label3Atks")
                {
                    mLabelAdvancedText3s = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "Label4Defs")
                {
                    mLabelAdvancedText4s = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "Label5MagDefs")
                {
                    mLabelAdvancedText5s = g.GetComponent<UILabel>();
                } 
                else if (g.gameObject.name == "LabelLock")
                {
                    mLabelLock = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "SpriteTreasureIcon")
                {
                    mSpriteTreasureIcon = g.GetComponent<UITexture>();
                }
                else if (g.gameObject.name == "SpriteCardQulityLast")
                {
                    mSpriteCardQulityLast = g.GetComponent<UISprite>();
                }
                else if (g.gameObject.name == "SpriteArrow11")
                {
                    mSpriteArrow11 = g.GetComponent<UISprite>();
                }
                else if (g.gameObject.name == "SpriteArrow12")
                {
                    mSpriteArrow12 = g.GetComponent<UISprite>();
                }
                else if (g.gameObject.name == "SpriteArrow13")
                {
                    mSpriteArrow13 = g.GetComponent<UISprite>();
                }
                else if (g.gameObject.name == "ShowTime")
                {
                    mShowTime = g.gameObject;
                }
            }
            // Must run after the binding loop, because InitData writes straight into the bound
            // labels and sprites.
            InitData();

            // The arrows start hidden; OnUpdate turns them back on from the current counter band.
            mSpriteArrow11.enabled = false;
            mSpriteArrow12.enabled = false;
            mSpriteArrow13.enabled = false;
        }
        
    }
    private void RegisterMessage()
    {
        
    }

    #endregion

    #region 逻辑方法
    private void InitData()
    {

        // If no record exists for the id, an error is logged and the labels keep their prefab
        // text.
        int i = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryGeneralId();
        PublicClass.MilitaryGeneralData mLoginMilitaryGeneral = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(i);
        if (mLoginMilitaryGeneral == null)
        {
            Debug.LogError("未取到对应数据，唯一ID=" + i);

            return;
        }
        HRLogicCombat.GetInstance().PlayVictory0(mShowTime);

		int mTreasureId = HRLogicTips.GetInstance().GetPropsImageIDForID(mLoginMilitaryGeneral.GeneralId, 1);

        // For these two GeneralId values the card image comes from the role's sex and star instead
        // of the props image table.
        if (mLoginMilitaryGeneral.GeneralId == 99998 || mLoginMilitaryGeneral.GeneralId == 99999)
        {
            mTreasureId = HRLogicRole.GetInstance().GetRoleCardImageId(HRLogicRole.GetInstance().GetRoleSexById(mLoginMilitaryGeneral.GeneralId), mLoginMilitaryGeneral.Star);
        }
		HRSceneManager.GetInstance ().SetPublicCardImage (mSpriteTreasureIcon, mTreasureId, 1f);
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryGeneralCardDatas(mSpriteCardQulityLast, mLoginMilitaryGeneral.Id, true);

		// Concatenating with an empty string turns each numeric stat into its decimal text.
		mLabelAdvancedText1s.text = "" + mLoginMilitaryGeneral.Lv;
		mLabelAdvancedText2s.text = "" + mLoginMilitaryGeneral.HP;
		mLabelAdvancedText3s.text = "" + mLoginMilitaryGeneral.Atk;
		mLabelAdvancedText4s.text = "" + mLoginMilitaryGeneral.Def;
		mLabelAdvancedText5s.text = "" + mLoginMilitaryGeneral.MagDef;


		PublicClass.MilitaryGeneralData mMainMilitaryGeneral = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetReturnMilitaryGeneralAdvancedData();
		// Both level labels show mLoginMilitaryGeneral.Lv, so the two level values always match.
		mLabelAdvancedText1.text = "" + mLoginMilitaryGeneral.Lv;
		mLabelAdvancedText2.text = "" + mMainMilitaryGeneral.HP;
		mLabelAdvancedText3.text = "" + mMainMilitaryGeneral.Atk;
		mLabelAdvancedText4.text = "" + mMainMilitaryGeneral.Def;
		mLabelAdvancedText5.text = "" + mMainMilitaryGeneral.MagDef;

        // A floating text is queued only for stats that rose. Example: HP 1000 before and 1200 now
        // puts "200" into the {0} slot of the localized template, with NGUI's "[b]" bold prefix.
        // An equal or lower value queues nothing.
        if (mMainMilitaryGeneral.HP < mLoginMilitaryGeneral.HP)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIEquipmentTipeSuitHP").Replace("{0}", (mLoginMilitaryGeneral.HP - mMainMilitaryGeneral.HP).ToString()));
        }
        if (mMainMilitaryGeneral.Atk < mLoginMilitaryGeneral.Atk)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIEquipmentTipeSuitAtk").Replace("{0}", (mLoginMilitaryGeneral.Atk - mMainMilitaryGeneral.Atk).ToString()));

        }
        if (mMainMilitaryGeneral.Def < mLoginMilitaryGeneral.Def)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIEquipmentTipeSuitDef").Replace("{0}", (mLoginMilitaryGeneral.Def - mMainMilitaryGeneral.Def).ToString()));
        }
        if (mMainMilitaryGeneral.MagDef < mLoginMilitaryGeneral.MagDef)
        {
            HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIEquipmentTipeSuitMagDef").Replace("{0}", (mLoginMilitaryGeneral.MagDef - mMainMilitaryGeneral.MagDef).ToString()));
        }
        // The lock text appears only when a gift level above zero exists for the general's LvUp
        // and no HRSceneDestiny scene is currently open.
        int level = HRXmlMilitaryGeneral.GetInstance().GetUnlockGiftByLevel(mLoginMilitaryGeneral.GeneralId, mLoginMilitaryGeneral.LvUp);
        GTScene temp = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneDestiny));
        if (level > 0 && temp == null)
        {
            mLabelLock.text = PLocalization.Localize("UIEquipmentTypeIconSignClock") + HRXmlMilitaryGeneral.GetInstance().GetMilitaryGeneralGiftForID(level).GiftName;
        }
        else
        {
            mLabelLock.text = string.Empty;
        }
    }
    #endregion
    #region 按钮效果

    private void DealClickUIButton(GameObject clickBtn)
    {
        // The queued floating texts are cleared after the scene is destroyed, so none of them
        // outlive the popup.
        if (clickBtn.name.Equals("BtnBack"))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "StartMainUINoviceTask");
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
            HRSceneManager.GetInstance().ClearUpFlyTextList();
        }
    }


 
    #endregion
}
