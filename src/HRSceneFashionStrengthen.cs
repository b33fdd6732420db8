/*
 * Shows one owned fashion item, chosen by HRLogicTips.mFashionID, with its seven stats, level,
 * star strip, card art and the gold and item costs of the next level, and lets the player level it
 * up. No init request is sent: OnInitMsgData sets the message-done flag at once and registers the
 * level-up reply handler. OnInitSceneData caches widgets by name, sets up the main UI shell with
 * both bottom buttons routed to DealClickUIButton, and fills the view through InitData. A level-up
 * click sends a request. A success reply starts PlayEffect, which shows a copy of the Maya2 effect
 * and refreshes the view one second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ZalveFen;

public class HRSceneFashionStrengthen : GTScene
{
    /// <summary>
    /// Value labels of the seven stat rows; each is the LabelData1 child of one of SpriteData1 to
    /// SpriteData7.
    /// </summary>
    protected UILabel mLabelCommond;
    protected UILabel mLabelName;
    protected UILabel mLabelInts;
    protected UILabel mLabelStr;
    protected UILabel mLabelAtk;
    protected UILabel mLabelHP;
    protected UILabel mLabelDef;
    protected UILabel mLabelMagDef;

    /// <summary>
    /// Next-level gold cost, next-level item cost and the number of items owned.
    /// </summary>
    protected UILabel mLabelTakeGold;
    protected UILabel mLabelTakeSoul;
    protected UILabel mLabelHaveSoul;
    protected UILabel mLabelLevel;
    /// <summary>
    /// Template effect object; PlayEffect only ever shows clones of it.
    /// </summary>
    protected GameObject mMaya2;

    private UISprite mSpriteIdentity;
    private UILabel mLabelIdentity;

    private UILabel mLabelEquipmentName;

    protected int mMainEquipmentId;

    private UISprite mSpriteStar1;
    private UISprite mPanelEquipmentIconBox;
    private UITexture mSpriteEquipmentIcon;
    private UISprite mSpriteRace;

    public HRSceneFashionStrengthen()
    {

    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops PlayEffect if the scene is destroyed during its one-second wait, so InitData does
        // not run after that.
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
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // A refresh reads the bag and the table again, so the view matches the current level.
        InitData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Fashion/PanelFashionStrengthen.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // The flag is set straight away because this screen sends no init request and draws from
        // local bag and table data.
        SetMsgOverFlag(true);
        RegisterMessage();
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // Walks every Transform, inactive ones included, and a later name match overwrites an
            // earlier one. SpriteData1 to SpriteData7 map in order to mLabelCommond, mLabelInts,
            // mLabelStr, mLabelAtk, mLabelHP, mLabelDef and mLabelMagDef.
            Transform[] trans = mUI.GetComponentsInChildren<Transform>(true);
            foreach (Transform tran in trans)
            {
                if (tran.gameObject.name == "LabelName")
                {
                    mLabelName = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "SpriteData1")
                {
                    mLabelCommond = PublicFunction.GetComponentByLocalPath<UILabel>(tran.gameObject, "LabelData1");
                }
                else if (tran.gameObject.name == "SpriteData2")
                {
                    mLabelInts = PublicFunction.GetComponentByLocalPath<UILabel>(tran.gameObject, "LabelData1");
                }
                else if (tran.gameObject.name == "SpriteData3")
                {
                    mLabelStr = PublicFunction.GetComponentByLocalPath<UILabel>(tran.gameObject, "LabelData1");
                }
                else if (tran.gameObject.name == "SpriteData4")
                {
                    mLabelAtk = PublicFunction.GetComponentByLocalPath<UILabel>(tran.gameObject, "LabelData1");
                }
                else if (tran.gameObject.name == "SpriteData5")
                {
                    mLabelHP = PublicFunction.GetComponentByLocalPath<UILabel>(tran.gameObject, "LabelData1");
                }
                else if (tran.gameObject.name == "SpriteData6")
                {
                    mLabelDef = PublicFunction.GetComponentByLocalPath<UILabel>(tran.gameObject, "LabelData1");
                }
                else if (tran.gameObject.name == "SpriteData7")
                {
                    mLabelMagDef = PublicFunction.GetComponentByLocalPath<UILabel>(tran.gameObject, "LabelData1");
                }
                else if (tran.gameObject.name == "LabelHaveSoul")
                {
                    mLabelHaveSoul = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "LabelNextSoul")
                {
                    mLabelTakeSoul = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "LabelNextGold")
                {
                    mLabelTakeGold = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "Labellevel2")
                {
                    mLabelLevel = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "LabelIdentity")
                {
                    mLabelIdentity = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "LabelEquipmentName")
                {
                    mLabelEquipmentName = tran.GetComponent<UILabel>();
                }
                else if (tran.gameObject.name == "Maya2")
                {
                    // Found by the scan that includes inactive objects; PlayEffect activates each
                    // clone explicitly.
                    mMaya2 = tran.gameObject;
                }
            }
        }

        UISprite[] uiSprites = mUI.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite uiSprite in uiSprites)
        {
            // SpriteStar is skipped; only SpriteStar1 is kept, and InitData sets its height from
            // the star count.
            if (uiSprite.gameObject.name == "SpriteStar")
            {
                continue;
            }
            else if (uiSprite.gameObject.name == "SpriteStar1")
            {
                mSpriteStar1 = uiSprite;
            }
            else if (uiSprite.gameObject.name == "PanelEquipmentIconBox")
            {
                mPanelEquipmentIconBox = uiSprite;
            }
            else if (uiSprite.gameObject.name == "SpriteRace")
            {
                mSpriteRace = uiSprite;
            }
            else if (uiSprite.gameObject.name == "mSpriteIdentity")
            {
                mSpriteIdentity = uiSprite;
            }
        }

        // Unlike the two scans above, this call passes no includeInactive argument, so an inactive
        // SpriteEquipmentIcon is not found.
        UITexture[] uiTextures = mUI.GetComponentsInChildren<UITexture>();
        foreach (UITexture uiTexture in uiTextures)
        {
            if (uiTexture.gameObject.name == "SpriteEquipmentIcon")
            {
                mSpriteEquipmentIcon = uiTexture;
            }
        }

        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIFashionTips12"));
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        // Both bottom buttons call DealClickUIButton, which handles them under the names
        // BottomBtnLeft and BottomBtnRight.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", DealClickUIButton);
        HRLogicMainUI.GetInstance().ShowPublicScene();

        //设置界面文字
        InitData();
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnFashionStrengthenFuntion");
    }

    private void InitData()
    {
        // The item shown is the bag entry whose id is stored in HRLogicTips, and the level-up
        // request uses the same id.
        int FashionId = HRLogicTips.GetInstance().mFashionID;
        PublicClass.FashionBag fashionBag = HRLogicFashion.GetInstance().GetFashionBagByID(FashionId);

        PublicClass.FashionData fashion = HRXmlEquipment.GetInstance().GetFashionDataforID(fashionBag.FashionID);

        if (fashion != null)
        {
            // Each stat is the base value plus level times the per-level increment, formatted by
            // CountNumType. For example, HP 100 with HPAdd 20 at level 4 gives 180.
            mLabelCommond.text = HRLogicFashion.GetInstance().CountNumType(fashion.Command + fashionBag.Level * fashion.CommandAdd);
            mLabelInts.text = HRLogicFashion.GetInstance().CountNumType(fashion.Ints + fashionBag.Level * fashion.IntsAdd);
            mLabelStr.text = HRLogicFashion.GetInstance().CountNumType(fashion.Str + fashionBag.Level * fashion.StrAdd);
            mLabelAtk.text = HRLogicFashion.GetInstance().CountNumType(fashion.Atk + fashionBag.Level * fashion.AtkAdd);
            mLabelHP.text = HRLogicFashion.GetInstance().CountNumType(fashion.HP + fashionBag.Level * fashion.HPAdd);
            mLabelDef.text = HRLogicFashion.GetInstance().CountNumType(fashion.Def + fashionBag.Level * fashion.DefAdd);
            mLabelMagDef.text = HRLogicFashion.GetInstance().CountNumType(fashion.Magdef + fashionBag.Level * fashion.MagDefAdd); ;
            // Costs come from the level table entry for the next level: at level 4, entry 5
            // supplies Numb2 as the gold cost and Numb1 as the item cost. The owned count uses the
            // item ID from the current level's entry, here entry 4.
            mLabelTakeGold.text = HRXmlEquipment.GetInstance().GetFashionLevelforID(fashionBag.Level + 1).Numb2.ToString(); ;
            mLabelTakeSoul.text = HRXmlEquipment.GetInstance().GetFashionLevelforID(fashionBag.Level + 1).Numb1.ToString(); ;
            mLabelHaveSoul.text = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(HRXmlEquipment.GetInstance().GetFashionLevelforID(fashionBag.Level).Item1ID).ToString();
        }

        // Sets the card art, the frame (stars minus one), the camp type and the identity type for
        // the fashion item.
        HRSceneManager.GetInstance().SetPublicCardImage(mSpriteEquipmentIcon, fashion.ImageID);
        HRSceneManager.GetInstance().SetEquipCardPanel(mPanelEquipmentIconBox, fashion.Stars - 1);
        HRSceneManager.GetInstance().SetPublicCampType(mSpriteRace, (int)HRLogicPublicBase.CampType.Fashion);
        HRSceneManager.GetInstance().SetPublicIconType(mSpriteIdentity, mLabelIdentity, (int)HRLogicPublicBase.IdentityType.Equipment);
        mLabelEquipmentName.text = fashion.Fashion;
        // The level label reads, for example, "Lv.4".
        mLabelLevel.text = "Lv." + fashionBag.Level.ToString();
        // The star strip is 16 per star, so 4 stars give a height of 64.
        mSpriteStar1.height = fashion.Stars * 16;
    }

    private void ReturnFashionStrengthenFuntion(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        // Only a Result of 0 plays the effect and refreshes the view; any other result leaves the
        // view unchanged.
        if (result.Result == 0)
        {
            StartCoroutine(PlayEffect());
        }
    }

    private IEnumerator PlayEffect()
    {
        // The clone takes the template's parent, local rotation, local scale and world position.
        // Its render queue is then reset through the nearest PFixParticle among its parents before
        // it is shown.
        GameObject mObjClone1 = Instantiate(mMaya2) as GameObject;
        mObjClone1.transform.parent = mMaya2.transform.parent;
        mObjClone1.transform.localEulerAngles = mMaya2.transform.localEulerAngles;
        mObjClone1.transform.localScale = mMaya2.transform.localScale;
        mObjClone1.transform.position = mMaya2.transform.position;
        PFixParticle pfix = NGUITools.FindInParents<PFixParticle>(mObjClone1.gameObject);
        pfix.ResetRenderQueue();
        mObjClone1.SetActive(true);
        // The clone is destroyed after three seconds, while the view refreshes after one second,
        // so the effect is still playing when the labels update.
        Destroy(mObjClone1, 3);

        yield return new WaitForSeconds(1);

        InitData();
    }

    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        // BtnClose and BottomBtnLeft both return to HRSceneFashion without an opening effect.
        if (clickBtn.name.Equals("BtnClose"))
        {

            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFashion), PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (clickBtn.name.Equals("BtnCardStrengthen"))
        {
            int FashionId = HRLogicTips.GetInstance().mFashionID;
            // This only sends the request; the view changes when ReturnFashionStrengthenFuntion
            // receives the reply.
            HRLogicFashion.GetInstance().SendFashionLevelUPData(FashionId, "ReturnFashionStrengthenFuntion");
        }
        else if (clickBtn.name.Equals("BottomBtnRight"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelBox, true);
            // After switching to home, this scene posts a ReturnRefreshHomeScene notification.
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
        }
        else if (clickBtn.name.Equals("BottomBtnLeft"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFashion), PANELTYPE.PanelBoxNoEffect, true);
        }
    }
}
