/*
 * Shows a quantity picker for one arena shop item and sends the exchange request. The opening
 * scene must set GoodsInfo (an "ID_Num" string) and GoodsItem before scene data is initialised.
 * FindChildrens parses GoodsInfo to find the matching entry in HRLogicArena's props list, and
 * InitData copies the item name out of GoodsItem. The buttons move mNum within 1..mLimit, and
 * ChangeNum recomputes mTotalPrice = mPrice * mNum and redraws. BtnEnter checks the role's Popular
 * against that total before sending, and the reply notification shows its detail text and closes
 * the scene.
 */
using ZalveFen;
using UnityEngine;

/// <summary>
/// 竞技场购买界面
/// </summary>
public class HRSceneArenaBuy : GTScene
{
    /// <summary>
    /// Item key in "ID_Num" form, taken from the shop tile's name and split on '_' in
    /// FindChildrens.
    /// </summary>
    public string GoodsInfo;
    public int GoodsID;
    public int Times;
    public GameObject GoodsItem;
    /// <summary>
    /// Remaining purchases for the item, copied from the matched props entry; FindChildrens also
    /// makes it the quantity cap mLimit.
    /// </summary>
    public int BuyNum;

    protected UILabel mLabelHave;
    protected UILabel mLabelName;
    protected UILabel mLabelBuyNum;
    protected UILabel mLabelNum;
    protected UILabel mLabelPrice;
    protected UISprite mSpriteJB;
    /// <summary>
    /// Chosen quantity; ChangeNum turns 0 into 1, so after any button press it is at least 1.
    /// </summary>
    protected int mNum;
    protected int mPrice;
    /// <summary>
    /// Unit price times mNum, the amount BtnEnter compares with the role's Popular.
    /// </summary>
    protected int mTotalPrice;
    protected int mLimit;

    /// <summary>
    /// Starts as a fresh instance, so later reads have an object even when no list entry matches
    /// GoodsInfo.
    /// </summary>
    protected PublicClass.ArenaPropsInfo mArenaPropsInfo = new PublicClass.ArenaPropsInfo();

    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch == true)
        {

        }
    }

    override protected void OnOnDestroy()
    {
        base.OnOnDestroy();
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
        ButtonEvent(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        // Subscribes to the exchange reply as the scene path is set up, so the response to
        // BtnEnter can reach ReturnArenaExchange.
        RegisterMessage();
        base.OnInitScenePath();
        SetScenePath("UI/Arena/PanelBuyArena.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // Every child with a BoxCollider gets ClickUIButton as its click handler, which leads
            // through OnClickUIButton to ButtonEvent.
            BoxCollider[] tBtns = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider item in tBtns)
            {
                UIEventListener tEventListener = UIEventListener.Get(item.gameObject);
                tEventListener.onClick = ClickUIButton;
            }

            FindChildrens();
        }
        
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArenaExchange");
    }


    /// <summary>
    /// 查找控件
    /// </summary>
    private void FindChildrens()
    {
        int tID = 0;
        int tNum = 0;

        // A parse failure leaves tID or tNum at 0, and then no entry is expected to match, so
        // mArenaPropsInfo stays the default instance.
        string[] tArr = GoodsInfo.Split('_');
        if (!int.TryParse(tArr[0], out tID))
        {
        }

        if (!int.TryParse(tArr[1], out tNum))
        {
        }

        GoodsID = tID;

        // Matches on both ID and Num, because the shop names tiles by the pair; if several entries
        // match, the last one wins.
        foreach (PublicClass.ArenaPropsInfo item in HRLogicArena.GetInstance().GetArenaPropsInfoList)
        {
            if (item.ID == GoodsID && item.Num == tNum)
            {
                mArenaPropsInfo = item;
            }
        }


        // Includes inactive children, so labels hidden in the prefab are still found.
        Transform[] tTrans = mUI.GetComponentsInChildren<Transform>(true);

        foreach (Transform item in tTrans)
        {
            if (item.name == "LabelHave")
            {
                mLabelHave = item.GetComponent<UILabel>();
            }
            else if (item.name == "LabelName")
            {
                mLabelName = item.GetComponent<UILabel>();
            }
            else if (item.name == "LabelBuyNum")
            {
                mLabelBuyNum = item.GetComponent<UILabel>();
            }
            else if (item.name == "LabelNum")
            {
                mLabelNum = item.GetComponent<UILabel>();
            }
            else if (item.name == "LabelPrice")
            {
                mLabelPrice = item.GetComponent<UILabel>();
            }
            else if (item.name == "SpriteJB")
            {
                mSpriteJB = item.GetComponent<UISprite>();
            }
        }

        mPrice = mArenaPropsInfo.Prestige;
        if (mArenaPropsInfo.AllLimit == 0)
        {
            mLimit = mArenaPropsInfo.DayLimit;
        }
        else
        {
            mLimit = mArenaPropsInfo.AllLimit;
        }

        BuyNum = mArenaPropsInfo.BuyNum;
        // The cap used by the + buttons is the remaining BuyNum: with BuyNum 5, pressing Btn+10
        // from 1 gives 11, which is clamped to 5.
        mLimit = BuyNum;

        InitData();
    }


    private void InitData()
    {
        mNum = 1;
        // Starts at one unit, so the total equals the unit price until a button changes mNum.
        mTotalPrice = mArenaPropsInfo.Prestige;

        mLabelNum.text = mNum.ToString();
        mLabelPrice.text = string.Format(PLocalization.Localize("UIArenaLabelPrice"), mPrice);
        // The owned count comes from the bag, looked up by the item's ID.
        mLabelHave.text = string.Format(PLocalization.Localize("UIShopLabelHave"), HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(mArenaPropsInfo.ID));
        mLabelBuyNum.text = string.Format(PLocalization.Localize("UIDailyTasksLable20"), mArenaPropsInfo.BuyNum);

        float tX = mLabelPrice.width;

        // The name is read from the clicked shop tile's LabelName child rather than looked up, so
        // it shows whatever the tile displays.
        UILabel[] tUILabel = GoodsItem.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel item in tUILabel)
        {
            if (item.name == "LabelName")
            {
                mLabelName.text = string.Format(PLocalization.Localize("UIShopLabelChangeNum"), item.text);
            }
        }

        // Places the currency sprite just after the price label, using the label's width as its x
        // offset.
        mSpriteJB.transform.localPosition = new Vector2(tX, mSpriteJB.transform.localPosition.y);
    }

    private void ChangeNum()
    {
        // The minus buttons clamp to 0 and this raises it to 1: from mNum 4, Btn-10 gives -6,
        // which is clamped to 0 and then shown as 1.
        if (mNum == 0)
        {
            mNum = 1;
        }

        mTotalPrice = 0;
        // Example: a price of 30 and mNum 4 give a total of 120.
        mTotalPrice = mPrice * mNum;

        mLabelNum.text = mNum.ToString();
        string tContent = PLocalization.Localize("UIArenaLabelPrice");
        mLabelPrice.text = string.Format(tContent, mTotalPrice);
        // Recentres the sprite against the new label width: a label 100 wide puts it at x = -50 +
        // 155 = 105.
        mSpriteJB.transform.localPosition = new Vector2(-mLabelPrice.width / 2f + 155f, mSpriteJB.transform.localPosition.y);
    }

    private void ButtonEvent(GameObject button)
    {
        if (DebugLogSwitch)
            Debug.Log("Click=" + button.name);

        if (button.name.Equals("BtnClose") || button.name.Equals("BtnClean"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (button.name.Equals("Btn+10"))
        {
            mNum += 10;
            if (mNum > mLimit)
            {
                mNum = mLimit;
            }

            ChangeNum();             
        }
        else if (button.name.Equals("Btn-10"))
        {
            mNum -= 10;
            if (mNum < 1)
            {
                mNum = 0;
            }

            ChangeNum();
        }
        else if (button.name.Equals("BtnDown"))
        {
            mNum--;
            if (mNum < 1)
            {
                mNum = 0;
            }

            ChangeNum();
        }
        else if (button.name.Equals("BtnUp"))
        {
            mNum++;
            if (mNum > mLimit)
            {
                mNum = mLimit;
            }

            ChangeNum();
        }
        else if (button.name.Equals("BtnEnter"))
        {
            // Stops on a quantity below one; InitData and ChangeNum keep mNum at 1 or more.
            if (mNum < 1) return;

            // Compares the role's Popular with the total for the current mNum, not with the unit
            // price.
            if (HRLogicRole.GetInstance().GetMainRoleData().Popular < mTotalPrice)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArenaPromptText3"));
                return;
            }

            // Sends the "ID_Num" string unchanged with the quantity; the last argument names the
            // notification the reply comes back on.
            HRLogicArena.GetInstance().SendArenaExchange(GoodsInfo, mNum, "ReturnArenaExchange");
        }
        else if (button.name.Equals("BtnTip"))
        {
            HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Shop, mArenaPropsInfo.ID, mArenaPropsInfo.Num);
        }
    }

    private void ReturnArenaExchange(Notification ev)
    {
        // The reply's Detail text is shown whether or not the exchange succeeded, and the scene
        // closes in both cases.
        ResultData tResult = (ResultData)ev.data;

        HRSceneManager.GetInstance().AddDisplayWarmingText(tResult.Detail);

        GTSceneManager.GetInstance().DestoryScene(this);
    }

}
