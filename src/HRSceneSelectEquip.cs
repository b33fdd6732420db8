/*
 * Lets the player pick one item for a position, either a bag treasure or a piece of equipment. The
 * mode depends on which of BagList or EquipmentList the caller fills; if both or neither are set,
 * the list is empty and the centre button sends nothing. InitData sets up the shared main-UI bars
 * and drives the wrap list through InitItem, which renames each row to its item ID so a toggle
 * click can recover that ID into mPrivateID. The centre button sends that ID with Location.
 * ReturnChangeEquip applies the change locally and returns to HRSceneTeamEquip, and destroying the
 * scene posts ReturnRefreshData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// Callers set BagList or EquipmentList, plus Location and GeneralName. Location goes into every
/// change request and into the reopened team scene. GeneralName is used only in the local data
/// update after a successful change.
/// </summary>
public class HRSceneSelectEquip : GTScene {

    #region Local

    /// <summary>
    /// 列表
    /// </summary>
    public List<PublicClass.BagData> BagList;
    /// <summary>
    /// 装备列表
    /// </summary>
    public List<PublicClass.EquipmentData> EquipmentList;
    /// <summary>
    /// Position number
    /// </summary>
    public int Location;

    /// <summary>
    /// General name
    /// </summary>
    public string GeneralName;

    /// <summary>
    /// UIWrap列表
    /// </summary>
    private JALTENORWrapContent mWrapContent;

    /// <summary>
    /// ID
    /// </summary>
    private int mPrivateID;
    #endregion

    #region Action

    /// <summary>
    /// 返回数据
    /// </summary>
    void ReturnChangeEquip(Notification ev) {
        // A null payload skips both the local update and the warning text.
        ResultData msgData = (ResultData)ev.data;
        if (msgData != null && msgData.Result == 0) {

            // Local bag or equipment data is updated only after the server reports Result 0. The
            // update uses the same mPrivateID and Location that the centre button sent, plus
            // GeneralName.
            if (BagList != null && EquipmentList == null) {
                HRLogicBag.GetHRLogicBag().SetBag2DataUseByIDAndLocation(mPrivateID, Location, GeneralName);
            }
            else if (BagList == null && EquipmentList != null) {
                HRLogicEquipment.GetHRLogicEquipment().SetEquipmentUseByIDAndLocation(mPrivateID, Location, GeneralName);
            }

            // On success the code always returns to HRSceneTeamEquip at the same Location. The
            // left bottom button does the same without sending anything.
            HRSceneTeamEquip scene = (HRSceneTeamEquip)HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeamEquip), PANELTYPE.PanelBoxNoEffect, true);
            if (scene != null) {
                scene.Location = Location;
            }
        }
        // The server's Detail text is shown for both success and failure.
        if (msgData != null) {
            HRSceneManager.GetInstance().AddDisplayWarmingText(msgData.Detail);
        }
    }


    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitData() {
        // The wrap content's parent must carry the UIScrollView that is handed to the main UI's
        // scroll bar below.
        mWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelList/Items");

        #region 界面前期准备
        // 备注:这个界面,默认底部按钮 出现
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);

        // 隐藏左右翻箭头
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);

        // 滑动条状态
        HRLogicMainUI.GetInstance().SetScrollBarState(mWrapContent.transform.parent.GetComponent<UIScrollView>());

        // 设置顶部条状态
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        // 标题
        HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UISelectEquipment"));

        // 顶部右按钮状态隐藏
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        // 底部文字状态隐藏
        HRLogicMainUI.GetInstance().SetBottomTextState(null);

        // 默认赋值底部按钮
        // 左按钮:取消
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", DealClickUIButton);
        // 右按钮:刷新
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", DealClickUIButton);
        // 中间按钮:按钮
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UIChatSend"), DealClickUIButton);


        // 底部按钮状态
        HRLogicMainUI.GetInstance().ShowPublicScene();

        #endregion


        // total stays 0 unless exactly one list is set. For example, a BagList of 12 items with no
        // EquipmentList gives 12 rows.
        int total = 0;
        if (BagList != null && EquipmentList == null) {
            total = BagList.Count;
        }
        else if (BagList == null && EquipmentList != null) {
            total = EquipmentList.Count;
        }
        // Guide 1131 is first requested with no target. If it starts, a waiting overlay is shown.
        // ItemMoveFinishBack later requests the guide again on the first row's toggle and hides
        // the overlay when that call also returns true.
        bool isplotStart = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1131, null, Vector2.zero, false, false);
        if (isplotStart) {
            HRSceneManager.GetInstance().ShowWaitingScene(true, false);
        }
        mWrapContent.updateItemCallback = InitItem;
        mWrapContent.moveEffectFinishCallback = ItemMoveFinishBack;
        // Row clicks, including the BtnToggle inside each row, are routed to the same handler as
        // the bottom buttons.
        mWrapContent.clickCallback = DealClickUIButton;
        mWrapContent.maxNum = total;
        mWrapContent.Reset(true, true);
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    /// <param name="click"></param>
    private void DealClickUIButton(GameObject click) {
        // InitItem names each row after its item ID, so the toggle's parent name parses back to
        // that ID. A name that does not parse keeps the previous selection. Any click on a toggle
        // also closes the open novice guide.
        if (click.name.Equals("BtnToggle")) {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            int id = 0;
            if (int.TryParse(click.transform.parent.name, out id)) {
                mPrivateID = id;
            }
        }
        else if (click.name.Equals("BottomBtnLeft")) {
            // Returns to HRSceneTeamEquip at the same Location without sending a change.
            HRSceneTeamEquip scene = (HRSceneTeamEquip)HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTeamEquip), PANELTYPE.PanelBoxNoEffect, true);
            if (scene != null) {
                scene.Location = Location;
            }
        }
        else if (click.name.Equals("BottomBtnCenter")) {
            // Sends mPrivateID, which holds the last toggled ID or 0 if no toggle has been
            // clicked, as a treasure or equipment change depending on the mode. The reply arrives
            // under ReturnChangeEquip.
            if (BagList != null && EquipmentList == null) {
                HRLogicArray.GetInstance().SendTreasureChange(Location, mPrivateID, "ReturnChangeEquip");
            }
            else if (BagList == null && EquipmentList != null) {
                HRLogicArray.GetInstance().SendEquipChange(Location, mPrivateID, "ReturnChangeEquip");
            }
        }
        else if (click.name.Equals("BottomBtnRight")) {
            // Switches to HRSceneHome and posts ReturnRefreshHomeScene for that scene's observers.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelBox, true);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
        }
    }

    /// <summary>
    /// 初始化wrapcontent数据
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    private void InitItem(GameObject item, int index) {
        // Fills the row for the list entry at index. At the end the row is renamed to that entry's
        // ID, which DealClickUIButton reads back.
        UILabel mLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
        UILabel mLabelUse = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelUse");
        UILabel mLabelGrade = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelGrade");
        UILabel mLabelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteIcon/LabelLevel");
        UILabel mLabelData1 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/SpriteData1/LabelData1");
        UILabel mLabelData2 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/SpriteData2/LabelData2");
        UILabel mLabelDescription = PublicFunction.GetComponentByLocalPath<UILabel>(item, "GroupData/LabelDescription");
        UILabel mLabelType = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteType/Label");
        UISprite mSpriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");
        UISprite mSpriteQuality = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon/SpriteIconQulity");
        UISprite mSpriteType = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteType");
        UIToggle mToggle = PublicFunction.GetComponentByLocalPath<UIToggle>(item, "BtnToggle");
        if (BagList != null && EquipmentList == null) {

            if (mToggle != null) {
                // The toggle is switched off before it is compared with mPrivateID, so a row
                // reused for a different entry is checked only when that entry is the current
                // selection.
                mToggle.optionCanBeNone = true;
                mToggle.enabled = true;
                mToggle.value = false;
                if (BagList[index].Id == mPrivateID) {
                    mToggle.value = true;
                }
            }
            if (mLabelName != null) {
                mLabelName.text = BagList[index].GoodsName;
            }
            if (mLabelUse != null) {
                mLabelUse.enabled = false;
                // A nonzero WhereId turns on the use label, showing the name of the general that
                // GetMilitaryGeneralFormWhereIds returns. That name is cached into Equipment. A
                // null lookup leaves whatever Equipment already held.
                if (BagList[index].WhereId != 0) {
                    mLabelUse.enabled = true;
                    PublicClass.MilitaryGeneralData mMilitaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(BagList[index].WhereId);
                    if (mMilitaryGeneralData != null) {
                        BagList[index].Equipment = mMilitaryGeneralData.Name;
                    }

                    mLabelUse.enabled = true;
                    mLabelUse.text = PLocalization.Localize("UIArrayLabelUseIn").Replace("{0}", BagList[index].Equipment);
                }
            }
            if (mLabelGrade != null) {
                // The placeholder is filled with Replace on "{0}" rather than string.Format, so
                // the localized text needs no other format syntax.
                mLabelGrade.text = PLocalization.Localize("UIArrayLabelGrade").Replace("{0}", BagList[index].GoodsQuality.ToString());

            }
            if (mLabelLevel != null) {
                mLabelLevel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), BagList[index].GoodsLv);
            }

            if (mSpriteType != null && mLabelType != null) {
                // GoodsType 3 and 4 each select a type icon. Any other type leaves the type sprite
                // as the prefab or an earlier row left it.
                switch (BagList[index].GoodsType) {
                    case 3:
                        HRSceneManager.GetInstance().SetPublicIconType(mSpriteType, mLabelType, (int)PublicIconType.PublicIconTypeDaoju);
                        break;
                    case 4:
                        HRSceneManager.GetInstance().SetPublicIconType(mSpriteType, mLabelType, (int)PublicIconType.PublicIconTypeWuxue);
                        break;
                    default:
                        break;
                }
            }

            if (mSpriteIcon != null && mSpriteQuality != null) {
                int imageId = HRLogicTips.GetInstance().GetPropsImageIDForID(BagList[index].GoodsId, (int)GoodsType.GoodsTypeGeneral);
                int star = 0;
                // The star is lowered by one for display, with a floor at PublicStarLevel1. For
                // example, GoodsStar 4 gives 3, while GoodsStar 0 or 1 gives PublicStarLevel1.
                if (BagList[index].GoodsStar <= 1) {
                    star = (int)PublicStarLevel.PublicStarLevel1;
                }
                else {
                    star = BagList[index].GoodsStar - 1;
                }
                HRSceneManager.GetInstance().SetPublicIconImage(BagList[index].GoodsId, mSpriteIcon,
                    imageId, mSpriteQuality, star, true, true);
            }

            if (mLabelData1 != null && mLabelData2 != null) {
                // Bag rows hide both stat groups and show GoodsText in the description.
                mLabelData1.transform.parent.gameObject.SetActive(false);
                mLabelData2.transform.parent.gameObject.SetActive(false);

                mLabelDescription.text = BagList[index].GoodsText;

            }

            // The row name carries the bag Id, which the toggle click and the mPrivateID
            // comparison above rely on.
            item.name = BagList[index].Id.ToString();
        }
        else if (BagList == null && EquipmentList != null) {

            if (mToggle != null) {
                mToggle.optionCanBeNone = true;
                mToggle.enabled = true;
                mToggle.value = false;
                if (EquipmentList[index].EquipID == mPrivateID) {
                    mToggle.value = true;
                }
                else {
                    mToggle.value = false;
                }

            }
            if (mLabelName != null) {
                mLabelName.text = EquipmentList[index].EquipName;
            }
            if (mLabelUse != null) {
                mLabelUse.enabled = false;
                // Uses the same lookup of the general holding the item as bag mode, keyed by
                // EquipmentID.
                if (EquipmentList[index].EquipmentID != 0) {
                    mLabelUse.enabled = true;
                    PublicClass.MilitaryGeneralData mMilitaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(EquipmentList[index].EquipmentID);
                    if (mMilitaryGeneralData != null) {
                        EquipmentList[index].Equipment = mMilitaryGeneralData.Name;
                    }

                    mLabelUse.enabled = true;
                    mLabelUse.text = PLocalization.Localize("UIArrayLabelUseIn").Replace("{0}", EquipmentList[index].Equipment);
                }
            }
            if (mLabelGrade != null) {
                mLabelGrade.text = PLocalization.Localize("UIArrayLabelGrade").Replace("{0}", EquipmentList[index].EquipQuaLevel.ToString());

            }
            if (mLabelLevel != null) {
                mLabelLevel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), EquipmentList[index].GoodsLv);
            }

            if (mSpriteType != null && mLabelType != null) {
                // Place values 1 to 4 each select a type icon. Other values leave the sprite
                // unchanged.
                switch (EquipmentList[index].Place) {
                    case 1:
                        HRSceneManager.GetInstance().SetPublicIconType(mSpriteType, mLabelType, (int)PublicIconType.PublicIconTypeWuqi);
                        break;
                    case 2:
                        HRSceneManager.GetInstance().SetPublicIconType(mSpriteType, mLabelType, (int)PublicIconType.PublicIconTypeKuijia);
                        break;
                    case 3:
                        HRSceneManager.GetInstance().SetPublicIconType(mSpriteType, mLabelType, (int)PublicIconType.PublicIconTypeToukui);
                        break;
                    case 4:
                        HRSceneManager.GetInstance().SetPublicIconType(mSpriteType, mLabelType, (int)PublicIconType.PublicIconTypeXiezi);
                        break;
                    default:
                        break;
                }
            }

            if (mSpriteIcon != null && mSpriteQuality != null) {
                int imageId = HRLogicTips.GetInstance().GetPropsImageIDForID(EquipmentList[index].EquipMainId, (int)GoodsType.GoodsTypeGeneral);
                int star = 0;
                // Uses the same star rule as bag mode; for example, EquipSTARlEVEL 5 gives 4.
                if (EquipmentList[index].EquipSTARlEVEL <= 1) {
                    star = (int)PublicStarLevel.PublicStarLevel1;
                }
                else {
                    star = EquipmentList[index].EquipSTARlEVEL - 1;
                }
                HRSceneManager.GetInstance().SetPublicIconImage(EquipmentList[index].EquipMainId, mSpriteIcon,
                    imageId, mSpriteQuality, star, true, true);
            }

            if (mLabelData1 != null && mLabelData2 != null) {
                mLabelData1.text = EquipmentList[index].Atk.ToString();
                mLabelData2.text = EquipmentList[index].HP.ToString();

                // Destroy removes the description UILabel component from this row; equipment rows
                // show attack and HP in its place.
                Destroy(mLabelDescription);

            }

            // The row name becomes EquipID, the same field the toggle comparison above matches
            // against mPrivateID.
            item.name = EquipmentList[index].EquipID.ToString();
        }



    }

    /// <summary>
    /// Items the move finish back.
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="index">Index.</param>
    private void ItemMoveFinishBack(GameObject item, int index) {
        // Only the row at index 0 anchors guide 1131, sized to its toggle's BoxCollider. If the
        // guide starts, the waiting overlay from InitData is closed and the toggle's
        // UIDragScrollView is disabled.
        if (item != null) {
            if (index == 0) {
                BoxCollider toggle = PublicFunction.GetComponentByLocalPath<BoxCollider>(item, "BtnToggle");
                if (toggle != null) {
                    bool isplotStart = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1131, toggle.transform, new Vector2(toggle.size.x, toggle.size.y), false, true);
                    if (isplotStart) {
                        HRSceneManager.GetInstance().ShowWaitingScene(false);
                        UIDragScrollView draog = toggle.GetComponent<UIDragScrollView>();
                        if (draog != null) {
                            draog.enabled = false;
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region Interface
    protected override void OnStart() {
        base.OnStart();
    }

    protected override void OnOnDestroy() {
        base.OnOnDestroy();
        // Posts ReturnRefreshData whenever the scene is destroyed, whichever button or reply
        // closed it.
        StopAllCoroutines();
        //发送通知
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshData", null);
    }

    protected override void OnUpdate() {
        base.OnUpdate();
    }

    protected override void OnLateUpdate() {
        base.OnLateUpdate();
    }

    protected override void OnSecondUpdate() {
        base.OnSecondUpdate();
    }

    protected override void OnClickUIButton(GameObject click) {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData() {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath() {
        base.OnInitScenePath();
        SetScenePath("UI/Array/PanelSelectEquip.prefab");
    }

    protected override void OnInitMsgData() {
        // Subscribes to the name that both centre-button requests pass as their reply.
        RegisterMessage();
        base.OnInitMsgData();
        // No request is needed to open this scene, so the message-done flag is raised at once,
        // unlike HRSceneOtherArray, which waits for its reply.
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData() {
        base.OnInitSceneData();
        // InitData runs only when the prefab instance was created.
        if (mUI != null) {
            InitData();
        }
    }

    private void RegisterMessage() {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnChangeEquip");
    }
    #endregion
}
