/*
 * Shows a purchasable gift chosen by GiftID and buys it through HRLogicShop. Setting up the scene
 * registers the ReturnPacksBuy listener, loads the gift prefab, reads the gift's XML row, hooks
 * every collider to the click handler, and fills the labels and icon. BtnEnter checks gold and bag
 * space, then calls ShopPacksBuy with ReturnPacksBuy as the reply name. That handler reopens the
 * shop on success, shows the reply text, and closes this scene.
 */
using UnityEngine;

public class HRSceneBuyGift : GTScene {
    /// <summary>
    /// Must be set before scene data is initialised, because OnInitSceneData reads the XML row with
    /// it.
    /// </summary>
    public int GiftID = 0;
    public JALTENORImageButton GoodsBtn;

    protected UILabel mLabelName = null;
    protected UILabel mLabelExplanation = null;
    protected UILabel mLabelPrice = null;
    protected UISprite mSpriteG = null;
    protected UISprite mSpriteMain = null;
    protected UISprite mSpriteQuality = null;

    /// <summary>
    /// Replaced in OnInitSceneData by the row for GiftID; InitData skips filling the panel when
    /// that lookup gives null.
    /// </summary>
    protected PublicClass.ShopGiftXmlInfo mShopGiftXmlInfo = new PublicClass.ShopGiftXmlInfo();

    public HRSceneBuyGift() : base()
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
        base.StopAllCoroutines();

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
        ButtonEvent(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();

    }
//////////////module base function////////////////////////////////////////////////////////////////////////

    protected override void OnInitScenePath()
    {
        // The listener is registered during path setup, ahead of any click, so the reply to
        // ShopPacksBuy reaches ReturnPacksBuy.
        RegisterMessage();
        base.OnInitScenePath();
        SetScenePath("UI/Shop/PanelVipGift.prefab");
    }

     //初始化数据
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // The panel needs no server data before it is shown, so message loading is marked finished
        // at once.
        SetMsgOverFlag(true);
    }

     //初始化场景;
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (this.mUI != null)
        {
            mShopGiftXmlInfo = HRXmlShop.GetInstance().GetGiftXmlInfoBuyID(GiftID);
            //注册UI点击按钮事件
            foreach (BoxCollider btnChild in this.mUI.GetComponentsInChildren < BoxCollider >())
            {
                UIEventListener uiListener = UIEventListener.Get(btnChild.gameObject);
                uiListener.onClick = this.ClickUIButton;
            }
            // Runs after mShopGiftXmlInfo is set, because FindChildrens ends by calling InitData.
            FindChildrens();
        }
    }

    #region 消息

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnPacksBuy");
    }

    #endregion  ///消息处理

    #region 信息展示

    private void FindChildrens()
    {
        // Passing true includes inactive children, so labels on hidden objects are still found; if
        // several children share a name, the last one found wins.
        foreach (Transform child in mUI.GetComponentsInChildren<Transform>(true))
        {
            if (child.name == "LabelName")
            {
                this.mLabelName = child.GetComponent<UILabel>();
            }
            else
            if (child.name == "LabelExplanation")
            {
                this.mLabelExplanation = child.GetComponent<UILabel>();
            }
            else
                  if (child.name == "LabelPrice")
            {
                this.mLabelPrice = child.GetComponent<UILabel>();
            }
            else
                        if (child.name == "SpriteG")
            {
                this.mSpriteG = child.GetComponent<UISprite>();
            }
            else
                              if (child.name == "SpriteMain")
            {
                this.mSpriteMain = child.GetComponent<UISprite>();
            }
            else
                                    if (child.name == "SpriteQuality")
            {
                this.mSpriteQuality = child.GetComponent<UISprite>();
            }
            
        }
        InitData();

    }
    private void InitData()
    {
        if (mShopGiftXmlInfo != null)
        {
            // The gift id is also used as a props id to get the icon and quality. Every label and
            // sprite must have been found, since they are used without null checks.
            PublicClass.PropsData data = HRXmlProps.GetInstance().GetPropsDataForID(mShopGiftXmlInfo.GiftID);
            
            mLabelName.text = mShopGiftXmlInfo.GiftName;
            // The explanation shows the VIP requirement, and the price label shows the VIP
            // requirement and the gold value.
            mLabelExplanation.text = string.Format(PLocalization.Localize("UIShopPackLabelExplanation"), mShopGiftXmlInfo.Vip);
            mLabelPrice.text = string.Format(PLocalization.Localize("UIShopBuyPackLabelPrice"), mShopGiftXmlInfo.Vip, mShopGiftXmlInfo.Value);
            HRSceneManager.GetInstance().SetPublicIconImage(mShopGiftXmlInfo.GiftID, mSpriteMain, data.IconID, mSpriteQuality, data.Quality, true);// iconID改唯一ID
        }
    }

    private int CalculateNumberDigits(float num)
    {
        // Counts how many times num stays above 1 when divided by growing powers of ten, adds one,
        // and caps the result at 10. For example, 250 gives 3 and 5 gives 1, while 10 also gives 1
        // because 10/10 is not above 1.
        int count = 0;
        float f = 10f;
        for (int i = 0; i < 10; i++)
        {
            if (num / f > 1f)
            {
                f = f * 10f;
                count++;
            }
            else
            {
                count++;
                break;
            }
        }

        return count;
    }


    /// <summary>
    /// 按钮事件
    /// </summary>
    /// <param name="button"></param>
    private void ButtonEvent(GameObject button)
    {
        if (button.name == "BtnCloes" || button.name == "BtnCancel")
        {
            //返回
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
        else
        if (button.name == "BtnEnter")
        {
            // Not enough gold for the gift's Value, or a full bag, stops the purchase before any
            // request is sent.
            if (!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(mShopGiftXmlInfo.Value))
            {
                return;
            }
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            { 
                return;
            }
            // ReturnPacksBuy is passed as the notification name, so HRLogicShop posts the reply to
            // this scene's listener.
            HRLogicShop.GetInstance().ShopPacksBuy(GiftID, "ReturnPacksBuy");
        }
    }
	private void ReturnPacksBuy(Notification ev)
	{
        // The overlay is hidden here as well as in ProcessPacksBuy.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = (ResultData)ev.data;
        if (rd != null && rd.Result == 0)
        {
            // On success the shop is reopened in view 2, and RefreshList tells listeners to
            // redraw.
            HRLogicShop.GetInstance().SetShopShowScenc(2);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneShop), global::ZalveFen.PANELTYPE.PanelBoxNoEffect, false, null, true);
            NotificationCenter.DefaultCenter().PostNotification(this, "RefreshList");
        }
        // The warning text is shown only when reply data arrived.
        if (rd != null) HRSceneManager.GetInstance().AddDisplayWarmingText(rd.Detail);
        // The scene closes on every reply, whether or not the purchase succeeded.
        ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
	}
    #endregion  ///信息展示///////////////////////////////
}
