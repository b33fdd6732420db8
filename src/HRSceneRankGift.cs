/*
 * Shows a scrollable list of level gift packs and lets the player preview a pack's rewards or
 * claim it. OnInitMsgData registers the notification observers and then asks the gift logic to
 * load the list. The "ReturnInitRankGift" reply either destroys the scene or sets the message
 * flag. OnInitSceneData sets up the shared main UI frame and calls FindGameObject, which sorts the
 * list, picks the first unclaimed row and gives the wrap content its callbacks for drawing rows,
 * handling clicks and finishing moves. A row click sends a claim request; its "ReturnGetRankGift"
 * reply builds the reward list, shows it or closes the guide, and rebuilds the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;
using PublicClass;

public class HRSceneRankGift : GTScene
{
    /// <summary>
    /// Holds the JALTENORWrapContent that draws the rows; it is looked up in OnInitSceneData and
    /// must be set before FindGameObject runs.
    /// </summary>
    protected GameObject mItems;
    /// <summary>
    /// Stays false until a claim reply succeeds; FindGameObject then passes false instead of true
    /// as the first Reset argument.
    /// </summary>
    protected bool mRankbol = false;
    protected GameObject mBtnClose;
    /// <summary>
    /// Found in OnInitSceneData and handed to the main UI so its scroll bar follows this list.
    /// </summary>
    protected UIScrollView mUIScrollView;

    public HRSceneRankGift()
    {

    }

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

        // Stops any coroutines still running on this component when the scene is torn down.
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
        // Base button clicks go through the same handler the wrap content uses, so close, icon and
        // row clicks are all handled in one method.
        DealClickUIButtonLevel(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/GiftPack/PanelRegistration.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before the request is sent, so "ReturnInitRankGift", the name
        // passed to SendInitLevelGift, already has a receiver when the reply comes back.
        RegisterMessage();
        HRLogicGiftPack.GetInstance().SendInitLevelGift("ReturnInitRankGift");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // Both paths are relative to mUI, the root loaded from the scene path set in
        // OnInitScenePath.
        mItems = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelList/Items").gameObject;
        mUIScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelList");

        // Configures the shared main UI frame for this panel: chat and mail hidden, bottom buttons
        // and black sprite on, a localized top title, and the left, right and center bottom
        // buttons set with no handlers.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIGiftPackLabelLevelGift"));
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", null);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", null);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
        HRLogicMainUI.GetInstance().ShowPublicScene();

        // First build of the list, made while mRankbol is still false.
        FindGameObject();
       
    }

    void RegisterMessage()
    {
        // Ties notifications posted under these names to this scene; the init and claim requests
        // below pass the matching names as their reply targets.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitRankGift");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnOnclickBtnGet");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneRankGiftOpenNoviceGuide");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGetRankGift");
    }

    void ReturnInitRankGift(Notification ev)
    {
        // The waiting indicator is hidden before the result is checked, so it is cleared on both
        // failure and success.
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData resultdata = (ResultData)ev.data;

        // A nonzero Result destroys the scene and returns without setting the message flag.
        if (resultdata.Result != 0)
        {
            GTSceneManager.GetInstance().DestoryScene(this);
            return;
        }

        SetMsgOverFlag(true);
    }

    void ReturnGetRankGift(Notification ev)
    {
        // A nonzero result only hides the waiting indicator; the list is not rebuilt.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData res = (ResultData)ev.data;
        if (res.Result == 0)
        {
            // The claimed level comes from the gift logic, not from the notification, and selects
            // the pack definition whose goods are listed.
            int level = HRLogicGiftPack.GetInstance().GetLevelGiftGetLevel();
            GiftRankData Gift = HRXmlGiftPack.GetInstance().GetGiftPackDataforLevels(level);
            List<PublicRewardData> data = new List<PublicRewardData>();
            data.Clear();
            if (Gift == null)
            {
                Debug.LogError("mListGoodss=NULL");
            }

            // Each goods entry becomes one PublicRewardData. GetTipsTypeforID chooses which table
            // supplies the name, quality and image. For a type outside the four branches, only Id
            // and Num are set.
            for (int row = 0; row < Gift.GiftList.Count; row++)
            {
                PublicRewardData data1 = new PublicRewardData();
                TIPSTYPE item = HRLogicTips.GetInstance().GetTipsTypeforID(Gift.GiftList[row].GoodsId);

                if (item == TIPSTYPE.Equipment)
                {
                    EquipmentData equipdata;
                    equipdata = HRXmlEquipment.GetInstance().GetEquipmentDataforID(Gift.GiftList[row].GoodsId);
                    // Equipment uses the record's ImageID, while the Treasure branch below reads
                    // IconID from the same equipment table.
                    int imageid = equipdata.ImageID;
                    data1.Level = equipdata.Quality;
                    data1.ImageId = imageid;
                    data1.Name = equipdata.EquipName;
                }
                else if (item == TIPSTYPE.Generals)
                {
                    MilitaryGeneralData miliitydata = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(Gift.GiftList[row].GoodsId);
                    int imageid1 = miliitydata.IconImageID;
                    data1.Name = miliitydata.Name;
                    data1.Level = miliitydata.Quality;
                    data1.ImageId = imageid1;
                }
                else if (item == TIPSTYPE.Props)
                {
                    PropsData propsdata = HRXmlProps.GetInstance().GetPropsDataForID(Gift.GiftList[row].GoodsId);
                    // The props image is resolved through the tips logic with the PropIcon asset
                    // type rather than read from the props record.
                    int imageid2 = HRLogicTips.GetInstance().GetPropsImageIDForID(propsdata.ItemID, MakeAssetType.PropIcon);
                    data1.Level = propsdata.Quality;
                    data1.ImageId = imageid2;
                    data1.Name = propsdata.Name;
                }
                else if (item == TIPSTYPE.Treasure)
                {
                    EquipmentData treasuredata;
                    treasuredata = HRXmlEquipment.GetInstance().GetEquipmentDataforID(Gift.GiftList[row].GoodsId);
                    int imageid = treasuredata.IconID;
                    data1.Name = treasuredata.EquipName;
                    data1.Level = treasuredata.Quality;
                    data1.ImageId = imageid;
                }


                data1.Id = Gift.GiftList[row].GoodsId;
                data1.Num = Gift.GiftList[row].GoodsNum;

                data.Add(data1);
            }

            int currenteventid = HRLogicNoviceGuide.GetInstance().GetCurrentEventId();

            // When the current guide event id equals 1026, the guide is closed and the reward
            // popup is skipped. Otherwise the popup opens with an empty string as its second
            // argument.
            if (currenteventid == 1026)
            {
                HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            }
            else
            {
                HRSceneManager.GetInstance().ShowSceneGetRewardList(data, string.Empty);
            }

            // Set before rebuilding, so the Reset below runs with false as its first argument.
            mRankbol = true;

            FindGameObject();
        }
    }

    void ReturnOnclickBtnGet()
    {

    }

    void FindGameObject()
    {
        // Sorts by Levels ascending in place; for levels 30, 10, 20 the order becomes 10, 20, 30,
        // and row indices below follow this order.
        List<GiftRankData> list = HRLogicGiftPack.GetInstance().GetGiftRankDataList();
        list.Sort((a, b) => a.Levels.CompareTo(b.Levels));

        // Ends as the position of the first non-null entry whose GetGift is not Geted. For states
        // Geted, Geted, CanGet, CanNotGet it is 2. It stays 0 when every entry is claimed or the
        // list is empty.
        int index = 0;

        for (int i = 0; i < list.Count; i++)
        {
            GiftRankData item = list[i];

            if (item != null&&item.GetGift!=(int)GIFTTYPE.Geted)
            {
                index = i;
                break;
            }
        }

        // Asks for the level guide step without a target. If it is shown, a waiting overlay is
        // raised, and LevelItemMoveFinishBack hides it once row 0 finishes moving.
        bool result = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDE.GuideSceneLevel, null, Vector2.zero, false, false);

        if (result)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true, false);
        }

        // With no gift entries the player is sent back to the home scene, the guide is closed and
        // a home refresh is posted. The code below still runs, with maxNum 0.
        if (HRLogicGiftPack.GetInstance().GetGiftRankDataList().Count == 0)
        {
            HRLogicMainUI.GetInstance().SetCurrentMainUIButtonType(MAINUIBUTTONTYPE.BtnHome);
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome),PANELTYPE.PanelScene,true);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
        }

        JALTENORWrapContent jalteNorWrapContent = mItems.GetComponent<JALTENORWrapContent>();
        // maxNum sets how many data rows the wrap content may draw, and first is the row it should
        // bring into view.
        jalteNorWrapContent.maxNum = HRLogicGiftPack.GetInstance().GetGiftRankDataList().Count;
        jalteNorWrapContent.first = index;
        jalteNorWrapContent.updateItemCallback = new JALTENORWrapContent.Callback(InitLevelItemDatas);
        jalteNorWrapContent.clickCallback = new UIEventListener.VoidDelegate(DealClickUIButtonLevel);
        jalteNorWrapContent.moveEffectFinishCallback = new JALTENORWrapContent.Callback(LevelItemMoveFinishBack);

        // Reset gets true as its first argument on the first build and false after a successful
        // claim.
        if (mRankbol)
        {
            jalteNorWrapContent.Reset(false, true);
        }
        else
        {
            jalteNorWrapContent.Reset(true, true);
        }
    }

    /// <summary>
    /// Wrap content callback for each visible row; index is the position in the sorted gift list. A
    /// null item is skipped.
    /// </summary>
    void InitLevelItemDatas(GameObject item, int index)
    {
        if (item == null)
        {
            return;
        }

        List<GiftRankData> list = HRLogicGiftPack.GetInstance().GetGiftRankDataList();
        UILabel labelname = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelName");
        UILabel labeltext = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelText");
        GameObject btnbacksprite = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelRmb").gameObject;
        UILabel labeltext1 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "BtnSpritePanel/LabelText1");
        UISprite spritegiftget = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SepritGet");
        UISprite spriteicon = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SpriteIcon");
        GameObject button1 = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel").gameObject;
        UISprite spritequlity = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel/SpriteIcon/SpriteIconQulity");
        UISprite button = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "BtnSpritePanel");

        // Every part is switched on before the state checks below, so a recycled row carries
        // nothing over from the data it showed before.
        labelname.enabled = true;
        labeltext.enabled = true;
        btnbacksprite.SetActive(true);
        labeltext1.enabled = true;
        spritegiftget.enabled = true;
        spritequlity.enabled = true;
        spriteicon.enabled = true;

        HRSceneManager.GetInstance().SetUISpriteName(button, "panel_list_1");
        // Every row gets the same icon setup, with the constants 203021 and 4 passed as they
        // stand.
        HRSceneManager.GetInstance().SetPublicIconImage(0, spriteicon, 203021, spritequlity, 4, true);

        spritegiftget.enabled = false;
        // Each localized template has "{0}" replaced. For Levels 30, the LabelText line gets
        // "30/80".
        labelname.text = PLocalization.Localize("UIGiftPackBtn6").Replace("{0}", list[index].Levels.ToString());
        labeltext.text = PLocalization.Localize("UIGiftPackBtn3").Replace("{0}", list[index].Levels + "/" + 80);
        labeltext1.text = PLocalization.Localize("UIGiftPackBtn7").Replace("{0}", list[index].Levels.ToString());

        // A claimed row hides LabelRmb, shows the claimed sprite moved to x 260, and disables the
        // row collider so it can't be clicked again.
        if (list[index].GetGift == (int)GIFTTYPE.Geted)
        {
            btnbacksprite.SetActive(false);
            spritegiftget.enabled = true;
            spritegiftget.transform.localPosition = new Vector3(260f, 0f, 0f);
            HRSceneManager.GetInstance().SetUISpriteName(spritegiftget, "label_138_2");
            button1.GetComponent<BoxCollider>().enabled = false;
        }
        else if (list[index].GetGift == (int)GIFTTYPE.CanGet)
        {
            btnbacksprite.SetActive(false);
            spritegiftget.enabled = true;
            HRSceneManager.GetInstance().SetUISpriteName(spritegiftget, "label_138_1");
            button1.GetComponent<BoxCollider>().enabled = true;
        }
        else if (list[index].GetGift == (int)GIFTTYPE.CanNotGet)
        {
            btnbacksprite.SetActive(true);
            spritegiftget.enabled = false;
            button1.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Called when a row finishes moving; only row 0 is handled.
    /// </summary>
    private void LevelItemMoveFinishBack(GameObject item, int index)
    {
        if (index == 0)
        {
            BoxCollider button = PublicFunction.GetComponentByLocalPath<BoxCollider>(item.gameObject, "BtnSpritePanel");
            BoxCollider button1 = PublicFunction.GetComponentByLocalPath<BoxCollider>(item.gameObject, "BtnSpritePanel/SpriteIcon");
            // If the guide step is shown, pointing at the row's BtnSpritePanel with its collider
            // size, the overlay from FindGameObject is hidden. The icon collider and drag
            // scrolling are then turned off, so only the row button takes input.
            bool result = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide((int)NOVICEGUIDE.GuideSceneLevel, button.transform, button.size, false, true);

            if (result)
            {
                HRSceneManager.GetInstance().ShowWaitingScene(false);
                button1.enabled = false;
                UIDragScrollView DragScrollView = button.GetComponent<UIDragScrollView>();

                if (DragScrollView != null)
                {
                    DragScrollView.enabled = false;
                }
            }
            else
            {
                // When no guide step is shown, the icon collider stays usable for reward previews.
                button1.enabled = true;
            }
        }
    }

    private void DealClickUIButtonLevel(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }

        // The three name checks are separate ifs, so each click is tested against all of them.
        if (clickBtn.name.Equals("BtnClose"))
        {
            // Close shuts the guide, destroys this scene and posts "StartMainUINoviceTask" for the
            // main UI.
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            GTSceneManager.GetInstance().DestoryScene(this);
            NotificationCenter.DefaultCenter().PostNotification(this, "StartMainUINoviceTask");
        }

        if (clickBtn.name.Equals("SpriteIcon"))
        {
            int index = 0;
            // The icon sits under BtnSpritePanel, which sits under the row, so the row's name is
            // the list index. If the name doesn't parse, index stays 0.
            int.TryParse(clickBtn.transform.parent.parent.name, out index);

            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + index + "物体名字叫" + index);
            }

            List<GiftRankData> list = HRLogicGiftPack.GetInstance().GetGiftRankDataList();
            // The pack is looked up by the clicked row's Levels, and its goods are converted with
            // the same steps as in ReturnGetRankGift.
            GiftRankData Gift = HRXmlGiftPack.GetInstance().GetGiftPackDataforLevels(list[index].Levels);
            List<PublicRewardData> data = new List<PublicRewardData>();
            data.Clear();
            if (Gift == null)
            {
                Debug.LogError("mListGoodss=NULL");
            }

            for (int row = 0; row < Gift.GiftList.Count; row++)
            {
                PublicRewardData data1 = new PublicRewardData();
                TIPSTYPE item = HRLogicTips.GetInstance().GetTipsTypeforID(Gift.GiftList[row].GoodsId);

                if (item == TIPSTYPE.Equipment)
                {
                    EquipmentData equipdata;
                    equipdata = HRXmlEquipment.GetInstance().GetEquipmentDataforID(Gift.GiftList[row].GoodsId);
                    int imageid = equipdata.ImageID;
                    data1.Level = equipdata.Quality;
                    data1.ImageId = imageid;
                    data1.Name = equipdata.EquipName;
                }
                else if (item == TIPSTYPE.Generals)
                {
                    MilitaryGeneralData miliitydata = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(Gift.GiftList[row].GoodsId);
                    int imageid1 = miliitydata.IconImageID;
                    data1.Name = miliitydata.Name;
                    data1.Level = miliitydata.Quality;
                    data1.ImageId = imageid1;
                }
                else if (item == TIPSTYPE.Props)
                {
                    PropsData propsdata = HRXmlProps.GetInstance().GetPropsDataForID(Gift.GiftList[row].GoodsId);
                    int imageid2 = HRLogicTips.GetInstance().GetPropsImageIDForID(propsdata.ItemID, MakeAssetType.PropIcon);
                    data1.Level = propsdata.Quality;
                    data1.ImageId = imageid2;
                    data1.Name = propsdata.Name;
                }
                else if (item == TIPSTYPE.Treasure)
                {
                    EquipmentData treasuredata;
                    treasuredata = HRXmlEquipment.GetInstance().GetEquipmentDataforID(Gift.GiftList[row].GoodsId);
                    int imageid = treasuredata.IconID;
                    data1.Name = treasuredata.EquipName;
                    data1.Level = treasuredata.Quality;
                    data1.ImageId = imageid;
                }


                data1.Id = Gift.GiftList[row].GoodsId;
                data1.Num = Gift.GiftList[row].GoodsNum;

                data.Add(data1);
            }

            // Opens the gift preview box and fills it with the goods count, the converted list and
            // the constants 2 and 1.
            GTScene scene = GTSceneManager.GetInstance().ShowScene(typeof(HRSceneGetOpenGift),PANELTYPE.PanelBox);
            HRSceneGetOpenGift panel = scene.GetComponent<HRSceneGetOpenGift>();
            panel.mNum = Gift.GiftList.Count;
            panel.mList = data;
            panel.mLablebol = 2;
            panel.mBackScene = 1;
        }

        if (clickBtn.name.Equals("BtnSpritePanel"))
        {
            int index = 0;
            // BtnSpritePanel's parent is the row, so its name gives the list index, or 0 if the
            // name doesn't parse.
            int.TryParse(clickBtn.transform.parent.name, out index);

            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + index + "物体名字叫" + index);
            }

            List<GiftRankData> list = HRLogicGiftPack.GetInstance().GetGiftRankDataList();

            GiftRankData temp = list[index];

            // The claim request is sent only when JudgeBagIfFullByData returns false; when it
            // returns true, nothing more happens here.
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            { }
            else
            {
                // Requests the claim for the row's level, with "ReturnGetRankGift" as the
                // notification name for the reply.
                HRLogicGiftPack.GetInstance().SendLevelGiftGet("ReturnGetRankGift", temp.Levels);
            }
        }
    }
}
