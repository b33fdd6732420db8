/*
 * Purchase dialog for one shop item. The caller sets GoodsID and GoodsItem; OnInitSceneData then
 * loads the item's XML info, caches labels by name and fills them in InitData with quantity 1. The
 * plus and minus buttons keep mNum between 1 and mLimit, and ChangeNum recomputes mTotalPrice. For
 * goods 20015/20016 and 20007/20008, the unit price rises with mTimes, the count already bought.
 * BtnEnter sends the purchase naming ReturnGoodsBuy, which is registered in OnInitScenePath. That
 * handler refreshes mTimes, rewrites the labels on GoodsItem, shows the reply text and closes the
 * dialog.
 */
using UnityEngine;
using System;
#pragma warning disable 414

public class HRSceneShopping : GTScene
{

    protected UILabel mLabelHave;
    protected UILabel mLabelName;
    protected UILabel mLabelNum;
    protected UILabel mLabelPrice;
    protected UILabel mLabelWill;
    protected UISprite mSpriteJB;

    protected int mNum;     //数量
    protected int mPrice;   //单价
    protected int mTotalPrice;   //总价
    /// <summary>
    /// Upper bound for mNum. It is 999 when the item's Vip0 is 0 or less, otherwise the value from
    /// GetmLimitByID.
    /// </summary>
    protected int mLimit;   //当前可达到的限制数量
    /// <summary>
    /// Earlier purchases read from shop logic; the rising prices start at purchase number mTimes +
    /// 1.
    /// </summary>
    protected int mTimes;   //该神兵已购买次数
    public int GoodsID;     //商品ID

    /// <summary>
    /// Item in the calling panel whose LabelCanBuy and LabelPrice are rewritten after a successful
    /// purchase. It must be set before a reply arrives.
    /// </summary>
    public GameObject GoodsItem;    //大包父级
    protected PublicClass.ShopPropsXmlInfo GoodsInfo = new PublicClass.ShopPropsXmlInfo();
    public bool IsProps = true;

    public HRSceneShopping()
    {

    }

    protected override  void OnStart()
    {
        base.OnStart();

        if (DebugLogSwitch)
        {
        }
    }
	
	protected override  void OnOnDestroy()
	{
		base.OnOnDestroy();
		StopAllCoroutines();
	}
	
	protected override  void OnUpdate()
	{
		base.OnUpdate();
	}
	
	protected override  void OnLateUpdate()
	{
		base.OnLateUpdate();
	}
	
	protected override  void OnSecondUpdate()
	{
		base.OnSecondUpdate();
	}
	
	protected override  void OnClickUIButton(GameObject click)
	{
		base.OnClickUIButton(click);
        ButtonEvent(click);
	}
	protected override  void OnRefreshData()
	{
		base.OnRefreshData();
	}

    protected override void OnInitScenePath()
    {
        // Registering ahead of the base setup puts the observer in place before BtnEnter can send
        // a purchase.
        RegisterMessage();
        base.OnInitScenePath();
        SetScenePath("UI/Shop/PanelBuyProps.prefab");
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
            // With no true argument, only active colliders get ClickUIButton.
            BoxCollider[] bos = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider bc in bos)
            {
                UIEventListener listener = UIEventListener.Get(bc.gameObject);
                listener.onClick = ClickUIButton;
            }
            //商品基础信息
            GoodsInfo = HRXmlShop.GetInstance().GetShopXmlInfoBuyID(GoodsID);
            //组件数据初始化
            FindChildrens();
        }
      
    }
    /// <summary>
    /// 注册消息
    /// </summary>

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGoodsBuy");
    }
    /// <summary>
    /// 获取节点
    /// </summary>

    private void FindChildrens()
    {
        // mTimes is read before the labels are cached because InitData, called at the end, needs
        // it for the first unit price.
        mTimes = HRLogicShop.GetInstance().GetShopPropsInfoByID(GoodsID).PropsNum;
        //获取预制件上的引用
        Transform[] tfs = mUI.GetComponentsInChildren<Transform>(true);
        // If the prefab repeats a name, the last match wins. A name that is absent leaves that
        // field unset.
        foreach (Transform tf in tfs)
        {
            if (tf.name == "LabelHave")
            {
                mLabelHave = tf.GetComponent<UILabel>();
            }
            else if (tf.name == "LabelName")
            {
                mLabelName = tf.GetComponent<UILabel>();
            }
            else if (tf.name == "LabelNum")
            {
                mLabelNum = tf.GetComponent<UILabel>();
            }
            else if (tf.name == "LabelPrice")
            {
                mLabelPrice = tf.GetComponent<UILabel>();
            }
            else if (tf.name == "SpriteJB")
            {
                mSpriteJB = tf.GetComponent<UISprite>();
            }
            else if (tf.name == "LabelWill")
            {
                mLabelWill = tf.GetComponent<UILabel>();
            }
        }
        InitData();
    }
    /// <summary>
    /// 初始化数据
    /// </summary>

    private void InitData()
    {
        mNum = 1;
        //单价
        if (GoodsInfo != null)
        {
            mPrice = GoodsInfo.Basic;
        }

        // mbuyTimes is the number of the next purchase. With mPrice 100 and mTimes 2, goods
        // 20015/20016 cost 100 × 3 = 300, goods 20007/20008 cost 100 + 2 × 50 = 200, and others
        // cost 100.
        int mbuyTimes = mTimes + 1;
        int mdanjia = 0;
        if (GoodsID == 20015 || GoodsID == 20016)
        {
            if (mbuyTimes > 0)
            {
                mdanjia = mPrice * mbuyTimes;//购买几本价格翻几倍
            }
            else
            {
                mdanjia = mPrice;
            }
        }
        else if (GoodsID == 20007 || GoodsID == 20008)
        {
            if (mbuyTimes > 0)
            {
                // mPrice / 2 is integer division, so an odd price such as 25 adds 12 per earlier
                // purchase.
                mdanjia = mPrice + (mbuyTimes - 1) * (mPrice / 2);//购买几本加几次
            }
            else
            {
                mdanjia = mPrice;
            }
        }
        else
        {
            mdanjia = mPrice;
        }
        // With mNum at 1, this equals the first term of ChangeNum's sum, so BtnEnter has a correct
        // total before any count button is pressed.
        mTotalPrice = mdanjia;
        //数量
        mLabelNum.text = mNum.ToString();


        string c = string.Format(PLocalization.Localize("UIShopLabelPrice"), mdanjia);
        //价格
        mLabelPrice.text = c;
        //拥有
        mLabelHave.text = string.Format(PLocalization.Localize("UIShopLabelHave"), HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(GoodsInfo.GoodsID));
        //名称
        mLabelName.text = string.Format(PLocalization.Localize("UIShopLabelChangeNum"), GoodsInfo.GoodsName);

        //限制
        if (GoodsInfo.Vip0 <= 0)
        {
            // 999 serves as the cap when the item has no Vip0 limit.
            mLimit = 999;
        }
        else//非Vip条件下的
        {
            mLimit = HRLogicShop.GetInstance().GetmLimitByID(GoodsID);
        }
    }

    /// <summary>
    /// 改变数量
    /// </summary>

    private void ChangeNum()
    {
        // The total is rebuilt from zero on each call, adding one unit price per item being
        // bought.
        mTotalPrice = 0;
        // Covers mLimit being 0: a plus button then clamps mNum to 0, and this lifts it back to 1.
        if (mNum == 0)
        {
            mNum = 1;
        }
        //神兵冲生价格翻翻
        if (GoodsID == 20015 || GoodsID == 20016)
        {
            // Only i above mTimes is added, which covers purchases mTimes+1 through mTimes+mNum.
            // With mPrice 100, mTimes 2 and mNum 3, the total is 300 + 400 + 500 = 1200.
            for (int i = 1; i <= mNum + mTimes; i++)
            {
                if (i > mTimes)
                {
                    mTotalPrice += mPrice * i;
                }
            }

        }
        //招财灵妖强化价格翻翻
        else if (GoodsID == 20007 || GoodsID == 20008)
        {
            for (int i = 1; i <= mNum + mTimes; i++)
            {
                if (i > mTimes)
                {
                    // Same range of purchases. With mPrice 100, mTimes 2 and mNum 3, the total is
                    // 200 + 250 + 300 = 750.
                    mTotalPrice += mPrice + ((i - 1) * (mPrice / 2));
                }
            }
        }
        else
        {
            mTotalPrice = mPrice * mNum;
        }
        mLabelNum.text = mNum.ToString();
        string c = PLocalization.Localize("UIShopLabelPrice");
        mLabelPrice.text = string.Format(c, mTotalPrice);
        // The coin sprite follows the label width while keeping its y; a label 80 wide puts it at
        // x 83.
        mSpriteJB.transform.localPosition = new Vector2(-mLabelPrice.width / 2f + 123, mSpriteJB.transform.localPosition.y);
    }

    /// <summary>
    /// 按钮事件
    /// </summary>
    private void ButtonEvent(GameObject button)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + button.name);
        }

        if (button.name.Equals("BtnClose") || button.name.Equals("BtnClean"))
        {
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (button.name.Equals("Btn+10"))
        {
            mNum += 10;
            // Clamped to mLimit: with mLimit 999 and mNum 995, the result is 999 rather than 1005.
            if (mNum > mLimit)
            {
                mNum = mLimit;
            }
            ChangeNum();
        }
        else if (button.name.Equals("Btn-10"))
        {
            mNum -= 10;
            // The minus buttons never take the quantity below 1.
            if (mNum < 1)
            {
                mNum = 1;
            }
            ChangeNum();
        }
        else if (button.name.Equals("BtnDown"))
        {
            mNum--;
            if (mNum < 1)
            {
                mNum = 1;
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
            // The gold check uses mTotalPrice for the current mNum. A full bag also stops the
            // purchase before anything is sent.
            if (!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(mTotalPrice))
            {
                return;
            }
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return; 
            }
            HRLogicShop.GetInstance().ShopGoodsBuy(GoodsID, mNum, "ReturnGoodsBuy");
        }
    }
    /// <summary>
    /// 更新商品次数
    /// </summary>
    private void ReturnGoodsBuy(Notification ev)
    {
        // mTimes is re-read, and mdanjia becomes the unit price of the next single purchase, using
        // the same rules as InitData.
        mTimes = HRLogicShop.GetInstance().GetShopPropsInfoByID(GoodsID).PropsNum;
        int mbuyTimes = mTimes + 1;
        int mdanjia = 0;
        //神兵冲生
        if (GoodsID == 20015 || GoodsID == 20016)
        {
            mdanjia = mPrice * mbuyTimes;//购买几本价格翻几倍
        }
        //招财灵妖强化
        else if (GoodsID == 20007 || GoodsID == 20008)
        {
            mdanjia = mPrice + ((mbuyTimes - 1) * (mPrice / 2));//购买几本加几次
        }
        else
        {
            mdanjia = mPrice;
        }
        ResultData rd = (ResultData)ev.data;
        if (rd != null)
        {
            if (rd.Result == 0)
            {
                // Labels inside GoodsItem are matched by name, inactive ones included. LabelCanBuy
                // gets the current GetmLimitByID value.
                UILabel[] labels = GoodsItem.GetComponentsInChildren<UILabel>(true);
                foreach (UILabel label in labels)
                {
                    if (label.name == "LabelCanBuy")
                    {
                        label.text = PLocalization.Localize("UIShopLabelCanBuy").Replace("{0}",HRLogicShop.GetInstance().GetmLimitByID(GoodsID).ToString());
                    }
                    else if (label.name == "LabelPrice")
                    {
                        label.text = mdanjia.ToString();
                    }
                }
                //刷新背包
                NotificationCenter.DefaultCenter().PostNotification(this, "RefreshList");
            }
            else
            {
            }
        }
        // Runs whether or not Result is 0: the reply detail is shown and the dialog closes.
        HRSceneManager.GetInstance().AddDisplayWarmingText(rd.Detail);
        ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
    }
};  
