/*
 * Builds the welfare and reward center screen. On entry it sends five requests that all answer to
 * "ReturnInitRegistrationData", and the scene is marked ready when the counter reaches zero.
 * InitData then redraws the two-tab strip and fills the shared wrap content from one of two lists,
 * chosen by mShowRegistration; InitItem fills the same row layout for either tab. A tapped row
 * either sends the matching welfare request through ClaimGiftRward or claims one reward center
 * entry. The reward replies show the goods noted in mListGetReward beforehand, and every claim
 * reply rebuilds the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using PublicClass;
using ZalveFen;

/// <summary>
/// 福利与奖励中心
/// Two tabs on the shared gift list panel. The welfare tab lists the daily claims (VIP welfare,
/// the meal, the month card, the online pack and the sign-in days) as built by
/// HRLogicRwardCenter.GetGiftRewardDataList; the reward center tab lists the rewards the server
/// holds, each with its time left. mIsRegustration (set by the daily button) opens on the
/// welfare tab, otherwise the reward center opens. A row is claimed by tapping it.
/// </summary>
public class HRSceneRegistration : GTScene
{
    /// <summary>
    /// Read once in OnInitSceneData, so it must be set before the scene data is built; later
    /// changes do not switch tabs.
    /// </summary>
    public bool mIsRegustration = false;

    /// <summary>
    /// True shows the welfare list and false the reward center. The tab buttons, row count, row
    /// content and per-second redraw all follow it.
    /// </summary>
    private bool mShowRegistration = true;
    /// <summary>
    /// Counts the replies still missing; it must equal the number of requests sent in
    /// OnInitMsgData.
    /// </summary>
    private int mWaitBackNum = 0;
    private GameObject mItems;
    private UIScrollView mUIScrollView;
    private List<GiftRward> mListGiftRward = new List<GiftRward>();
    private List<RwardCeter> mListRwardCenter = new List<RwardCeter>();
    /// <summary>
    /// Filled just before a reward center request and shown when its reply succeeds.
    /// </summary>
    private List<PublicRewardData> mListGetReward = new List<PublicRewardData>();

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        StopAllCoroutines();
    }

    /// <summary>
    /// The reward center rows show a countdown, so the list is redrawn each second.
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
        // The welfare tab has no countdown, so it is not redrawn.
        if (!mShowRegistration && mItems != null)
        {
            mItems.GetComponent<JALTENORWrapContent>().Reset(false, true);
        }
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/GiftPack/PanelRegistration.prefab");
    }

    /// <summary>
    /// Every state the lists read is asked for; the scene is ready when all five replies are in.
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // All five sends below answer with the same name, so adding or removing a request means
        // changing this number too.
        mWaitBackNum = 5;
        HRLogicRwardCenter.GetInstance().SendInitRegistration("ReturnInitRegistrationData");
        HRLogicGiftPack.GetInstance().SendInitMonthGift("ReturnInitRegistrationData");
        HRLogicGiftPack.GetInstance().SendInitOnlineReward("ReturnInitRegistrationData");
        HRLogicGiftPack.GetInstance().SendVipWelfareInit("ReturnInitRegistrationData");
        HRLogicRwardCenter.GetInstance().SendInitRwardCenter("ReturnInitRegistrationData");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // The list is looked up from this scene's own object rather than from mUI.
            mItems = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelRegistration/PanelList/Items").gameObject;
            mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
            mShowRegistration = mIsRegustration;
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            // The main bottom buttons are set true here, where the other screens set them false,
            // and both corner buttons are given a null callback.
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", null);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            InitData();
        }
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnInitRegistrationData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRegistrationGetBack");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRwardCenterGetBack");
    }

    private void ReturnInitRegistrationData(Notification ev)
    {
        mWaitBackNum--;
        // Example: five replies take the counter from 5 to 0, and only the fifth ends the wait. An
        // extra reply pushes it below zero, which still counts as ready.
        if (mWaitBackNum <= 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            SetMsgOverFlag(true);
        }
    }

    private void ReturnRegistrationGetBack(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIRegistration3"));
            // Posted only on success, so the home screen can update its button.
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIHomeButtonShow");
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(result.Detail);
        }
        // The rows are rebuilt whether the claim worked or not, so the badges follow the logic's
        // data.
        InitData();
    }

    /// <summary>
    /// The claimed goods were noted before the request, as the logic drops the reward on success.
    /// </summary>
    private void ReturnRwardCenterGetBack(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            HRSceneManager.GetInstance().ShowSceneGetRewardList(mListGetReward, string.Empty);
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(result.Detail);
        }
        // As with the welfare reply, the rows are rebuilt on failure too.
        InitData();
    }

    private void InitData()
    {
        List<LabButtonData> listBtns = new List<LabButtonData>();
        LabButtonData btn1 = new LabButtonData();
        // The two tab buttons mirror each other: mShowRegistration decides which one is pressed.
        btn1.BtnType = mShowRegistration ? JALTENORImageButton.BTNTYPE.Downed : JALTENORImageButton.BTNTYPE.Normal;
        btn1.ClickCallback = DealClickRegistration;
        btn1.BtnName = PLocalization.Localize("UIRegistration1");
        LabButtonData btn2 = new LabButtonData();
        btn2.BtnType = mShowRegistration ? JALTENORImageButton.BTNTYPE.Normal : JALTENORImageButton.BTNTYPE.Downed;
        btn2.ClickCallback = DealClickRwardCenter;
        btn2.BtnName = PLocalization.Localize("UIRegistration2");
        listBtns.Add(btn1);
        listBtns.Add(btn2);
        HRLogicMainUI.GetInstance().SetTopButtonState(listBtns);

        mListGiftRward = HRLogicRwardCenter.GetInstance().GetGiftRewardDataList();
        mListRwardCenter = HRLogicRwardCenter.GetInstance().GetGiftRwardDataList();
        // Take-all shows only on the reward center tab, and only while it has entries.
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(!mShowRegistration && mListRwardCenter.Count > 0,
            PLocalization.Localize("UIRegistration4"), DealClickGetAll);

        JALTENORWrapContent wrap = mItems.GetComponent<JALTENORWrapContent>();
        // The row count follows the open tab, although both lists are fetched every time.
        wrap.maxNum = mShowRegistration ? mListGiftRward.Count : mListRwardCenter.Count;
        wrap.first = 0;
        wrap.updateItemCallback = InitItem;
        wrap.clickCallback = DealClickUIButton;
        wrap.Reset(true, true);
    }

    private void DealClickRegistration(GameObject obj)
    {
        mShowRegistration = true;
        InitData();
    }

    private void DealClickRwardCenter(GameObject obj)
    {
        mShowRegistration = false;
        InitData();
    }

    private void DealClickGetAll(GameObject obj)
    {
        // A fresh list is started so goods from an earlier claim are not shown again.
        mListGetReward = new List<PublicRewardData>();
        foreach (RwardCeter rward in mListRwardCenter)
        {
            // The goods of all entries are gathered into one list, then a single take-all request
            // is sent.
            AddRewardData(rward.GiftList);
        }
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicRwardCenter.GetInstance().SendRwardCenterGetAll("ReturnRwardCenterGetBack");
    }

    private void InitItem(GameObject item, int index)
    {
        // The row name holds the index that DealClickUIButton parses from the panel's parent.
        item.name = index.ToString();
        UILabel labelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "BtnSpritePanel/LabelName");
        UILabel labelText = PublicFunction.GetComponentByLocalPath<UILabel>(item, "BtnSpritePanel/LabelText");
        UILabel labelText1 = PublicFunction.GetComponentByLocalPath<UILabel>(item, "BtnSpritePanel/LabelText1");
        UISprite spriteGet = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnSpritePanel/SepritGet");
        UISprite spriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnSpritePanel/SpriteIcon");
        UISprite spriteQulity = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnSpritePanel/SpriteIcon/SpriteIconQulity");
        BoxCollider box = PublicFunction.GetComponentByLocalPath<BoxCollider>(item, "BtnSpritePanel");

        if (mShowRegistration)
        {
            GiftRward data = mListGiftRward[index];
            labelName.text = data.title;
            labelText.text = data.Description;
            labelText1.text = string.Empty;
            // Welfare rows use one fixed icon and quality whatever the claim type.
            HRSceneManager.GetInstance().SetPublicIconImage(0, spriteIcon, 203022, spriteQulity, 4, true);
            // 2 is claimable and shows the claim badge; other states cannot be claimed now.
            spriteGet.enabled = (data.Getgift == 2);
            HRSceneManager.GetInstance().SetUISpriteName(spriteGet, "label_138_1");
            // The collider follows the badge, so a row that cannot be claimed takes no taps.
            box.enabled = (data.Getgift == 2);
        }
        else
        {
            RwardCeter data = mListRwardCenter[index];
            labelName.text = data.Des;
            labelText.text = GetGoodsText(data.GiftList);
            // The time left is looked up by RwardId and turned into text each time the row is
            // drawn, and the per-second redraw keeps it current.
            labelText1.text = PublicFunction.TransTimeSecondIntToString(HRLogicRwardCenter.GetInstance().GetLastTimeById(data.RwardId));
            // A reward with no goods keeps the icon the row last showed.
            if (data.GiftList.Count > 0)
            {
                int goodsId = data.GiftList[0].GoodsId;
                HRSceneManager.GetInstance().SetPublicIconImage(goodsId, spriteIcon, HRLogicTips.GetInstance().GetPropsImageIDForID(goodsId, MakeAssetType.PropIcon),
                    spriteQulity, HRLogicTips.GetInstance().GetPropsQualityForID(goodsId), true);
            }
            // Reward center rows can always be tapped, so the badge and collider are always on.
            spriteGet.enabled = true;
            HRSceneManager.GetInstance().SetUISpriteName(spriteGet, "label_138_1");
            box.enabled = true;
        }
    }

    private string GetGoodsText(List<GiftPackData> list)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        foreach (GiftPackData goods in list)
        {
            // Example: goods named A with 3 and B with 1 give "A x3  B x1  ", with each entry
            // ending in two spaces.
            sb.Append(GetGoodsName(goods.GoodsId)).Append(" x").Append(goods.GoodsNum).Append("  ");
        }
        return sb.ToString();
    }

    private string GetGoodsName(int id)
    {
        // Equipment and treasure share the equipment lookup; any other tips type gives an empty
        // name.
        switch (HRLogicTips.GetInstance().GetTipsTypeforID(id))
        {
            case TIPSTYPE.Equipment:
            case TIPSTYPE.Treasure:
                return HRXmlEquipment.GetInstance().GetEquipmentDataforID(id).EquipName;
            case TIPSTYPE.Generals:
                return HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(id).Name;
            case TIPSTYPE.Props:
                return HRXmlProps.GetInstance().GetPropsDataForID(id).Name;
        }
        return string.Empty;
    }

    private void AddRewardData(List<GiftPackData> list)
    {
        // Appends to mListGetReward. Callers start a new list first, so earlier claims are not
        // mixed in.
        foreach (GiftPackData goods in list)
        {
            PublicRewardData data = new PublicRewardData();
            data.Id = goods.GoodsId;
            data.Num = goods.GoodsNum;
            data.Name = GetGoodsName(goods.GoodsId);
            data.ImageId = HRLogicTips.GetInstance().GetPropsImageIDForID(goods.GoodsId, MakeAssetType.PropIcon);
            data.Level = HRLogicTips.GetInstance().GetPropsQualityForID(goods.GoodsId);
            mListGetReward.Add(data);
        }
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnClose"))
        {
            // Closing destroys this scene through GTSceneManager.
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.Equals("BtnSpritePanel"))
        {
            int index = 0;
            int.TryParse(click.transform.parent.name, out index);
            if (mShowRegistration)
            {
                ClaimGiftRward(mListGiftRward[index]);
            }
            else
            {
                // A full bag sends no request.
                if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
                {
                    return;
                }
                // Only this reward's goods are noted, then its RwardId is sent.
                mListGetReward = new List<PublicRewardData>();
                AddRewardData(mListRwardCenter[index].GiftList);
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicRwardCenter.GetInstance().SendRwardCenterGet("ReturnRwardCenterGetBack", mListRwardCenter[index].RwardId);
            }
        }
    }

    private void ClaimGiftRward(GiftRward data)
    {
        // Each welfare type sends its own request, and all of them answer to
        // "ReturnRegistrationGetBack". Types not listed here do nothing on tap.
        switch ((RewardType)data.Rwardtype)
        {
            case RewardType.BluePackage:
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicGiftPack.GetInstance().SendVipWelfareGet("ReturnRegistrationGetBack");
                break;
            case RewardType.MysteryShop:
                // The meal is taken on its own screen.
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneRoastChicken), PANELTYPE.PanelBoxNoEffect, true, null, true);
                break;
            case RewardType.MonthCard:
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicGiftPack.GetInstance().SendGetMonthGift("ReturnRegistrationGetBack");
                break;
            case RewardType.ActiveViewButton:
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                // The online pack claim sends the pack number the logic holds.
                HRLogicGiftPack.GetInstance().SendRewardDraw("ReturnRegistrationGetBack", HRLogicGiftPack.GetInstance().GetGiftPackNum());
                break;
            case RewardType.signInData:
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                // The sign-in claim sends the row's Days value.
                HRLogicRwardCenter.GetInstance().SendRegistrationDraw("ReturnRegistrationGetBack", data.Days);
                break;
        }
    }
}
