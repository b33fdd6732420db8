/*
 * Shows the advancement (diamond level) panel for the bag item whose id HRLogicBag reports through
 * GetMainBagRefiningId. OnInitSceneData binds widgets by scanning the prefab's child transforms by
 * name, sets up the shared main UI frame and then calls InitData, which fills the two item cards,
 * the gold cost, the material count and the diamond bars. Pressing BtnAdvanced sends the request
 * through HRLogicBag with the message name "ReturnBagTreasureAdvanced", which RegisterMessage
 * subscribed to in OnInitMsgData. ReturnBagTreasureAdvanced then shows the stat gain as fly text
 * and calls InitData again. InitData stores the next level's material id and count in mProNeedId
 * and mProNeedNum for the material tooltip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HRSceneBagTreasureAdvanced : GTScene
{
    /// <summary>
    /// Gold cost label, set by InitData to the next level's NeedGold or to "-" when there is
    /// nothing to show.
    /// </summary>
    protected UILabel mLabelCose;
    /// <summary>
    /// Set to Disabled by InitData when the item has fewer than 3 stars.
    /// </summary>
    protected JALTENORImageButton mBtnAdvanced;
    protected UISprite mSpriteGoods;
    protected UISprite mSpriteGoodsCase;
    protected UILabel mLabelNum;

    protected UILabel mLabelLvUp;
    protected UILabel mLabelLvUps;
    /// <summary>
    /// Card for the current diamond level; mSpriteCardQulityLast shows the next level, or the
    /// current one again at level 10 and above.
    /// </summary>
    protected UISprite mSpriteCardQulityFirst;
    protected UISprite mSpriteCardQulityLast;

    /// <summary>
    /// Current-level diamond bars: each level adds 50 px of width, up to 250 px (five levels) per
    /// sprite, so two sprites cover ten levels.
    /// </summary>
    protected UISprite mSpriteDiamond1;
    protected UISprite mSpriteDiamond2;
    /// <summary>
    /// Next-level diamond bars, sized the same way as the current-level pair but for DiamondsLv +
    /// 1.
    /// </summary>
    protected UISprite mSprite2Diamond1;
    protected UISprite mSprite2Diamond2;

    /// <summary>
    /// Material id and count for the next refine level. InitData overwrites them only when that
    /// level has a refine row, so otherwise they keep earlier values. At 0, SetIcons clears the
    /// icon.
    /// </summary>
    protected int mProNeedId = 0;
    protected int mProNeedNum = 0;

    protected UISprite mSpritePanelIcon1;
    protected UISprite mSpritePanelIcon2;
    protected UISprite mSpritePanelIcon3;
    protected UISprite mSpritePanelIcon4;
    protected UISprite mSpritePanelIcon5;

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
        // Stops any coroutines this behaviour started, so none keep running after the panel is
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
    }

    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // The base handler runs first, then the name-based routing for this panel.
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // Refreshing re-reads the bag item, so cards, cost and bars follow any change in its
        // level.
        InitData(false);
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/Bag/PanelBagTreasureAdvanced.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Subscribes before the message flag is set, so a reply to an advance request reaches
        // ReturnBagTreasureAdvanced.
        RegisterMessage();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // If the prefab did not load, no widgets are bound and InitData is not called here.
        if (mUI == null)
        {
            return;
        }

        // GetComponentsInChildren without includeInactive returns only active objects (the root
        // included). A widget on an inactive object stays null and would fail when InitData uses
        // it.
        Transform[] transforms = mUI.GetComponentsInChildren<Transform>();
        foreach (Transform c in transforms)
        {
            if (c.gameObject.name == "SpritePanelIcon1")
            {
                this.mSpritePanelIcon1 = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "SpritePanelIcon2")
            {
                this.mSpritePanelIcon2 = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "SpritePanelIcon3")
            {
                this.mSpritePanelIcon3 = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "SpritePanelIcon4")
            {
                this.mSpritePanelIcon4 = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "SpritePanelIcon5")
            {
                this.mSpritePanelIcon5 = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "BtnAdvanced")
            {
                this.mBtnAdvanced = c.GetComponent<JALTENORImageButton>();
                continue;
            }
            if (c.gameObject.name == "LabelCose")
            {
                this.mLabelCose = c.GetComponent<UILabel>();
                continue;
            }
            if (c.gameObject.name == "SpriteGoods")
            {
                this.mSpriteGoods = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "SpriteGoodsCase")
            {
                this.mSpriteGoodsCase = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "LabelNum")
            {
                this.mLabelNum = c.GetComponent<UILabel>();
                continue;
            }
            if (c.gameObject.name == "SpriteCardQulityFirst")
            {
                this.mSpriteCardQulityFirst = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "SpriteCardQulityLast")
            {
                this.mSpriteCardQulityLast = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "SpriteDiamond1")
            {
                this.mSpriteDiamond1 = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "SpriteDiamond2")
            {
                this.mSpriteDiamond2 = c.GetComponent<UISprite>();
                continue;
            }
            // Objects whose names start with "2" are the next-level diamond bars.
            if (c.gameObject.name == "2SpriteDiamond1")
            {
                this.mSprite2Diamond1 = c.GetComponent<UISprite>();
                continue;
            }
            if (c.gameObject.name == "2SpriteDiamond2")
            {
                this.mSprite2Diamond2 = c.GetComponent<UISprite>();
                continue;
            }
        }


        // Hides home chat, mail and the bottom button bar, shows the black backdrop, the top line
        // and the localized title, and clears the scroll bar, top button and bottom text.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIBagMainTypeText6"));
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        HRLogicMainUI.GetInstance().SetBottomTextState(null);


        // The left bottom button goes to OnClickBtn3 and the right one to OnClickBtn4; the center
        // button is hidden.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", OnClickBtn3);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", OnClickBtn4);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty , null);

        HRLogicMainUI.GetInstance().ShowPublicScene();


        InitData(false);
    }


    void OnClickBtn3(GameObject go)
    {
        // When getRootNum is 0, opens the equipment scene with type 3 and the move-first flag set;
        // otherwise opens the team equipment scene.
        if (HRLogicEquipment.GetHRLogicEquipment().getRootNum() == 0)
        {
            HRLogicEquipment.GetHRLogicEquipment().SetEquipmentType1(3);
            HRLogicEquipment.GetHRLogicEquipment().setIsMoveFirst(true);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEquipment), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null , true);
        }
        else
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeamEquip), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
    }



    void OnClickBtn4(GameObject go)
    {
        // Closes the novice guide, then shows the home scene and posts ReturnRefreshHomeScene so
        // the home scene reloads its data.
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene, true, null, true);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }


    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagTreasureAdvanced");
    }

    private void ReturnBagTreasureAdvanced(Notification ev)
    {
        // A Result of 0 is the only case handled. Any other result shows nothing and leaves the
        // panel unchanged.
        ResultData resData = (ResultData)ev.data;
        if (resData.Result == 0)
        {
            // The item is read again after the server reply, so DiamondsLv is already the new
            // level.
            int id = HRLogicBag.GetHRLogicBag().GetMainBagRefiningId();
            PublicClass.BagData bagdata = HRLogicBag.GetHRLogicBag().GetOneBag2Data(id);
            string MsgAPP = string.Empty;
            // At new level 1, the whole level-1 value is shown as the gain. At higher levels, the
            // gain is the new row minus the previous row, e.g. AppAtk 150 at the new level and 120
            // at the old one shows "+30".
            if (bagdata.DiamondsLv == 1)
            {
                PublicClass.BagRefine bagRefine = HRXmlProps.GetInstance().GetRefineDataForID(bagdata.GoodsId, bagdata.DiamondsLv);
                if (bagRefine.AppAtk != 0)
                {
                    MsgAPP = bagRefine.AppAtk.ToString();
                    HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelAttackName") + " +" + MsgAPP);
                }
                else
                {
                    MsgAPP = bagRefine.AppHP.ToString();
                    HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelLifeName") + " +" + MsgAPP);
                }
            }
            else
            {
                //获取属性
                PublicClass.BagRefine bagRefineOld = HRXmlProps.GetInstance().GetRefineDataForID(bagdata.GoodsId, bagdata.DiamondsLv - 1);
                PublicClass.BagRefine bagRefineNow = HRXmlProps.GetInstance().GetRefineDataForID(bagdata.GoodsId, bagdata.DiamondsLv);

                // The stat type comes from the previous row: a nonzero AppAtk means attack,
                // otherwise life (HP).
                if (bagRefineOld.AppAtk != 0)
                {
                    MsgAPP = (bagRefineNow.AppAtk - bagRefineOld.AppAtk).ToString();
                    HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelAttackName") + " +" + MsgAPP);
                }
                else
                {
                    MsgAPP = (bagRefineNow.AppHP - bagRefineOld.AppHP).ToString();
                    HRSceneManager.GetInstance().AddUpFlyTextToList("[b]" + PLocalization.Localize("UIDestinyLabelLifeName") + " +" + MsgAPP);
                }
            }
            // Redraws the cards, cost, material count and bars for the new level.
            InitData(false);

            return;
        }
        else
        {
        }
    }

    private void InitData(bool bol)
    {
        // Reads the selected bag item. When it is missing, logs an error and returns with every
        // widget unchanged.
        int id = HRLogicBag.GetHRLogicBag().GetMainBagRefiningId();
        PublicClass.BagData bagdata = HRLogicBag.GetHRLogicBag().GetOneBag2Data(id);
        if (bagdata == null)
        {
            Debug.LogError("未取到对应数据，唯一ID=" + id + "，武将id=" + HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(id).GeneralId);
            return;
        }
        // Refine row for the next level. When it is null, the stored material need keeps its
        // earlier value.
        PublicClass.BagRefine bagRefine = HRXmlProps.GetInstance().GetRefineDataForID(bagdata.GoodsId, bagdata.DiamondsLv + 1);
        if (bagRefine != null)
        {
            mProNeedId = bagRefine.NeedId;
            mProNeedNum = bagRefine.NeedNum;
        }


        int EquipLv = bagdata.GoodsStar - 1;
        if (EquipLv <= 1)
        {
            EquipLv = 1;
        }
        // From level 10 up, both cards show the current level; below that, the second card shows
        // the next one, e.g. level 4 gives "+4" and "+5".
        if (bagdata.DiamondsLv >= 10)
        {
            SetMilitaryGeneralCardDatas(mSpriteCardQulityFirst, bagdata.Id, bagdata.DiamondsLv);// 当前
            SetMilitaryGeneralCardDatas(mSpriteCardQulityLast, bagdata.Id, bagdata.DiamondsLv);
        }
        else
        {
            SetMilitaryGeneralCardDatas(mSpriteCardQulityFirst, bagdata.Id, bagdata.DiamondsLv);// 当前
            SetMilitaryGeneralCardDatas(mSpriteCardQulityLast, bagdata.Id, bagdata.DiamondsLv + 1);
        }



        if (bagRefine != null)
        {
            PublicClass.EquipmentData equipdata = HRXmlEquipment.GetInstance().GetEquipmentDataforID(bagRefine.NeedId);
            int EquipLv1 = equipdata.EquipSTARlEVEL - 1;
            if (EquipLv1 <= 1)
            {
                EquipLv1 = 1;
            }
        }
        //强化显消耗
        if (bagdata.GoodsStar >= 3)
        {
            if (bagdata.DiamondsLv >= 10)
            {
                mLabelCose.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType8Add").Replace("{0}", "-");
            }
            else if (bagRefine != null)
            {
            mLabelCose.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType8Add").Replace("{0}", bagRefine.NeedGold.ToString());
            }
        }
        else
        {
            mBtnAdvanced.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mLabelCose.text = PLocalization.Localize("UIMilitaryGeneralStrengthenType8Add").Replace("{0}", "-");
            return;
        }

        // Shows the stored material need with the player's owned count.
        SetIcons(mSpritePanelIcon1, mProNeedId, mProNeedNum);
        // Current-level bars: level 0 hides both; 1 to 5 sets the first to 50 px per level (3
        // gives 150); 6 to 10 fills the first to 250 and sets the second to 50 × (lv − 5) (7 gives
        // 100); above 10 both are full.
        if (bagdata.DiamondsLv == 0)
        {
            mSpriteDiamond1.enabled = false;
            mSpriteDiamond2.enabled = false;
        }
        else if (bagdata.DiamondsLv <= 5)
        {
            mSpriteDiamond1.SetDimensions(50 * bagdata.DiamondsLv, 35);
            mSpriteDiamond1.enabled = true;
            mSpriteDiamond2.enabled = false;
        }
        else if (bagdata.DiamondsLv <= 10)
        {
            mSpriteDiamond1.SetDimensions(250, 35);
            mSpriteDiamond2.SetDimensions(50 * (bagdata.DiamondsLv - 5), 35);
            mSpriteDiamond1.enabled = true;
            mSpriteDiamond2.enabled = true;
        }
        else
        {
            mSpriteDiamond1.SetDimensions(250, 35);
            mSpriteDiamond2.SetDimensions(250, 35);
            mSpriteDiamond1.enabled = true;
            mSpriteDiamond2.enabled = true;
        }
        // Next-level bars use DiamondsLv + 1, and DiamondsLv − 4 is that value minus 5, e.g. level
        // 6 gives next 7 and a second bar of 100 px. There is no hidden case, since the next level
        // is at least 1 for a non-negative level.
        if ((bagdata.DiamondsLv + 1) <= 5)
        {
            mSprite2Diamond1.SetDimensions(50 * (bagdata.DiamondsLv + 1), 35);
            mSprite2Diamond1.enabled = true;
            mSprite2Diamond2.enabled = false;
        }
        else if ((bagdata.DiamondsLv + 1) <= 10)
        {
            mSprite2Diamond1.SetDimensions(250, 35);
            mSprite2Diamond2.SetDimensions(50 * (bagdata.DiamondsLv - 4), 35);
            mSprite2Diamond1.enabled = true;
            mSprite2Diamond2.enabled = true;
        }
        else
        {
            mSprite2Diamond1.SetDimensions(250, 35);
            mSprite2Diamond2.SetDimensions(250, 35);
            mSprite2Diamond1.enabled = true;
            mSprite2Diamond2.enabled = true;
        }
    }

    public void SetMilitaryGeneralCardDatas(UISprite card, int id, int LvUp)
    {
        // Looks up the card's child widgets by local path under the given sprite. The bag item is
        // looked up by id, and if it is missing the card is left as it was.
        UITexture CardTexture = card.gameObject.GetComponentByLocalPath<UITexture>("TextureCard");
        UILabel LabelCamp = card.gameObject.GetComponentByLocalPath<UILabel>("SpriteCamp");
        UISprite SpriteStar = card.gameObject.GetComponentByLocalPath<UISprite>("SpriteStar");

        UILabel LabelName = card.gameObject.GetComponentByLocalPath<UILabel>("LabelName");
        UILabel LabelLevel = card.gameObject.GetComponentByLocalPath<UILabel>("LabelLevel");


        PublicClass.BagData data = HRLogicBag.GetHRLogicBag().GetOneBag2Data(id);
        if (data != null)
        {
            LabelCamp.text = data.GoodsQuality.ToString();
            LabelCamp.MakePixelPerfect();
            // The star strip is 18 px wide and 17 px tall per star, e.g. 4 stars gives 17 × 4 =
            // 68.
            SpriteStar.SetDimensions(18, 17 * data.GoodsStar);
            LabelLevel.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", data.GoodsLv.ToString());
            //设置头像
            int imageid = HRLogicTips.GetInstance().GetPropsImageIDForID(data.GoodsId, 1);
            HRSceneManager.GetInstance().SetPublicCardImage(CardTexture, imageid);
            // Frame color index is stars − 1, clamped to at least 1: 1 or 2 stars give 1, and 4
            // stars give 3, which selects sprite "label_190_3".
            int girdcolor = data.GoodsStar - 1;
            if (girdcolor <= 1)
            {
                girdcolor = 1;
            }
            HRSceneManager.GetInstance().SetGeneralCardPanel(card, girdcolor);
            HRSceneManager.GetInstance().SetUISpriteName(card, "label_190_" + girdcolor);
            // The name shows the passed level in green, so the same item can show the current or
            // next level.
            LabelName.text = data.GoodsName + "[00FF00]+" + LvUp;
        }
    }

    /**
* 素材显示
*/
    private void SetIcons(UISprite spr, int goodid, int num)
    {
        // Shows the material icon and an owned/needed count. goodid 0 clears the icon and label
        // and returns.
        UISprite SpriteIcon = spr.gameObject.GetComponentByLocalPath<UISprite>("SpriteIcon");
        UISprite SpriteIcons = spr.gameObject.GetComponentByLocalPath<UISprite>("SpriteIcons");
        UILabel LabelIcon = spr.gameObject.GetComponentByLocalPath<UILabel>("LabelIcon");

        int typeId = 0;
        int atlasId = 0;
        // Fills typeId and atlasId by ref; these choose the icon type and atlas.
        HRLogicDuplicate.GetInstance().GetNameByID(goodid, ref typeId, ref atlasId);

        if (goodid == 0)
        {
            SpriteIcon.atlas = null;
            SpriteIcons.atlas = null;
            LabelIcon.text = string.Empty;
            return;
        }

        HRSceneManager.GetInstance().SetPublicIconImage(goodid, SpriteIcon, atlasId, SpriteIcons, typeId);
        int havenum = 0;
        int thisEquipmentId = HRLogicBag.GetHRLogicBag().GetMainBagRefiningId(); //基础装备

        PublicClass.BagData thisEquipmentBagData = HRLogicBag.GetHRLogicBag().GetOneBag2Data(thisEquipmentId);

        List<PublicClass.BagData> listEquipment = HRLogicBag.GetHRLogicBag().GetListBag2Data();
        // The required item id for counting is taken from the next refine row of the selected
        // item, not from goodid. If that row is null, the owned count stays 0.
        PublicClass.BagRefine refierdata = HRXmlProps.GetInstance().GetRefineDataForID(thisEquipmentBagData.GoodsId, thisEquipmentBagData.DiamondsLv + 1);    //d获取是几号物品

        if (refierdata != null)
        {
            for (int i = 0; i < listEquipment.Count; i++)
            {
                // Counts only spare copies: same goods id as the need, not the item being refined,
                // WhereId and EquipmentId 0, and no level or diamond level above 0.
                if (listEquipment[i].GoodsId == refierdata.NeedId 
                    && listEquipment[i].Id != thisEquipmentId 
                    && listEquipment[i].WhereId == 0 && listEquipment[i].EquipmentId == 0 && listEquipment[i].GoodsLv <= 0 && listEquipment[i].DiamondsLv <= 0)
                {
                    havenum++;
                }
            }
        }
        // Green when enough are owned, red otherwise, e.g. owning 1 of 2 shows a red "1/2".
        if (havenum >= num)
        {
            LabelIcon.text = string.Format("[00FF00]{0}/{1}[-]",  havenum.ToString(), num.ToString());
        }
        else
        {
            LabelIcon.text = string.Format("[FF0000]{0}/{1}[-]",  havenum.ToString(), num.ToString());
        }
    }

    private void DealClickUIButton(GameObject clickBtn)
    {
        // Buttons are told apart only by their GameObject name.
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }

        if (clickBtn.name.Equals("BtnBack"))
        {
        }
        else if (clickBtn.name.Equals("BtnTagSwitch1"))
        {
        }
        else if (clickBtn.name.Equals("BtnAdvanced"))
        {
            // The reply comes back as the "ReturnBagTreasureAdvanced" notification handled above.
            HRLogicBag.GetHRLogicBag().SendBagTreasureAdvanced("ReturnBagTreasureAdvanced");

        }
        else if (clickBtn.name.Equals("BtnGoodsData"))
        {
            // Opens the tooltip for the stored material need. Both values are 0 until InitData
            // finds a next-level row.
            HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Home, mProNeedId, mProNeedNum);
        }
    }
}
