/*
 * Builds the mystery gift pack page. On entry it registers "ReturnMysteryGiftBagInit", shows the
 * waiting screen and asks HRLogicShop for shop data; the reply only ends the wait. InitData takes
 * the pack list from HRXmlShop, and each row reads its bought state from HRLogicShop by pack id,
 * so rows reflect the shop data at the time they are drawn. A buy button opens HRSceneBuyGift and
 * passes it the pack id stored in the row's name.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// 神秘礼包
/// Activity page listing the VIP gift packs with their price, VIP level and whether they were
/// bought; a pack opens the buy box. The shop state is asked for on entry.
/// </summary>
public class HRSceneMysteryGiftBag : GTScene
{
    /// <summary>
    /// Found in OnInitSceneData. InitData leaves the rows untouched while it is null.
    /// </summary>
    private JALTENORWrapContent mWrap;
    private List<PublicClass.ShopGiftXmlInfo> mListGift = new List<PublicClass.ShopGiftXmlInfo>();

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        StopAllCoroutines();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    /// <summary>
    /// A refresh redraws from the current shop and pack data without sending a new request.
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        InitData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MysteryShop/PanelMysteryGiftBag.prefab");
    }

    protected override void OnInitMsgData()
    {
        // The observer is in place before the request is sent.
        RegisterMessage();
        base.OnInitMsgData();
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicShop.GetInstance().InitShopData("ReturnMysteryGiftBagInit");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove/Items");
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(false);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove"));
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIMysteryGiftBag1"));
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ClickBtnLeftState);
            // Left goes back to the reward screen, and right goes home.
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ClickBtnRightState);
            // The center button is hidden on this page.
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            InitData();
        }
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMysteryGiftBagInit");
    }

    private void ReturnMysteryGiftBagInit(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        SetMsgOverFlag(true);
    }

    private void InitData()
    {
        // The pack list is read from the XML data each time, so a refresh picks up whatever
        // HRXmlShop returns then.
        mListGift = HRXmlShop.GetInstance().GetGiftXmlInfolList;
        // If the wrap content is missing or the pack list is null, the previous rows stay as
        // drawn.
        if (mWrap != null && mListGift != null)
        {
            mWrap.maxNum = mListGift.Count;
            mWrap.first = 0;
            mWrap.updateItemCallback = InitItem;
            mWrap.clickCallback = DealClickUIButton;
            mWrap.Reset(false, true);
        }
    }

    private void InitItem(GameObject item, int index)
    {
        PublicClass.ShopGiftXmlInfo info = mListGift[index];
        // The row is named by the pack id that the buy button reads back.
        item.name = info.GiftID.ToString();
        PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName").text = info.GiftName;
        PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelPrice").text = info.Value.ToString();
        // The explanation shows the pack's Vip value in its {0} placeholder.
        PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelExplanation").text = PLocalization.Localize("UIShopPackLabelExplanation").Replace("{0}", info.Vip.ToString());

        // Status 2 is bought: the bought label shows and the buy button is hidden.
        PublicClass.ShopGiftInfo state = HRLogicShop.GetInstance().GetShopGiftInfoByID(info.GiftID);
        // A pack with no shop entry counts as not bought.
        bool bought = (state != null && state.GiftStatus == 2);
        PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelType").enabled = bought;
        PublicFunction.GetComponentByLocalPath<Transform>(item, "BtnBuyGift").gameObject.SetActive(!bought);

        PublicClass.PropsData giftData = HRXmlProps.GetInstance().GetPropsDataForID(info.GiftID);
        // The icon is set only when the pack id is also found in the props data; otherwise the
        // sprites keep what they last showed.
        if (giftData != null)
        {
            HRSceneManager.GetInstance().SetPublicIconImage(info.GiftID, PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteMain"),
                giftData.IconID, PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteMain/SpriteQuality"), giftData.Quality, true);
        }
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnBuyGift"))
        {
            int giftID = 0;
            // The parent row's name holds the pack id; a name that does not parse opens nothing.
            if (!int.TryParse(click.transform.parent.name, out giftID))
            {
                return;
            }
            GTScene scene = GTSceneManager.GetInstance().ShowScene(typeof(HRSceneBuyGift), PANELTYPE.PanelBox);
            // A null scene means no box was shown, so the values are not passed.
            if (scene != null)
            {
                HRSceneBuyGift buyScene = scene.gameObject.GetComponent<HRSceneBuyGift>();
                buyScene.GiftID = giftID;
                // The pressed button is passed along with the id, so the buy box gets it directly.
                buyScene.GoodsBtn = click.GetComponent<JALTENORImageButton>();
            }
        }
    }

    private void ClickBtnLeftState(GameObject obj)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    private void ClickBtnRightState(GameObject obj)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, null, true);
    }
}
