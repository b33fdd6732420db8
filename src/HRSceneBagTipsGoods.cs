/*
 * Shows one buyable good in a tip panel, chosen by the bag logic's reward data type: type 1 shows
 * good 20007 and any other type shows 20008. InitPropsList fills the texts, owned count, price and
 * icon, and it runs from OnInitSceneData, from OnRefreshData and after a buy reply. BtnBuy asks
 * the shop for one unit when the role's gold covers the price. BtnUse finds the bag entry holding
 * the good and sends a use request, and the reply to that request closes the scene. mGoodsId and
 * mGoldNum carry the chosen good and its price from InitPropsList to the click handler.
 */
#region using

using System;
using UnityEngine;
using ZalveFen;

#endregion

/// <summary>
/// UI panel bag tips goods scene.
/// </summary>
public class HRSceneBagTipsGoods : GTScene
{
    //界面UI元素

    protected UISprite mSpriteGoods;
    protected UISprite mSpriteGoodsCase;
    protected UILabel mLabelText;
    protected UILabel mLabelTextAdd1;
    protected UILabel mLabelTextAdd2;
    protected UILabel mLabelTextAdd3;

    //界面数据
    protected int mGoodsId=0;
    /// <summary>
    /// The price computed in InitPropsList and checked against the role's gold before buying.
    /// </summary>
    protected int mGoldNum = 0;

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
    }

    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    //接收点击 3D UI Button 事件通知
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        this.DealClickUIButton(click);
    }

    //当程序调用了刷新任务通知后，只运行一次
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // Draws the panel again so the count and price match the current data.
        this.InitPropsList();
    }

    //界面需要调用的路径
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/Bag/PanelBagTipGoods.prefab");
    }

    //消息反射－自己实现
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        RegisterMessage();

        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            //为所有带碰撞体的子节点注册点击事件
            var ts = mUI.GetComponentsInChildren<BoxCollider>();

            foreach (var rObj in ts)
            {
                var eventListener = UIEventListener.Get(rObj.gameObject);
                eventListener.onClick = ClickUIButton;
            }

            // The labels and sprites are used without null checks in InitPropsList, so each must
            // exist at its path.
            mSpriteGoods= PublicFunction.GetComponentByLocalPath<UISprite>(gameObject,"PanelBagTipGoods/PanelBg/BtnSpriteGoods");
            mSpriteGoodsCase = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelBagTipGoods/PanelBg/SpriteGoodsCase");

            mLabelText= PublicFunction.GetComponentByLocalPath<UILabel>(gameObject,"PanelBagTipGoods/PanelBg/LabelText");
            mLabelTextAdd1 = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelBagTipGoods/PanelBg/LabelTextAdd1");
            mLabelTextAdd2 = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelBagTipGoods/PanelBg/LabelTextAdd2");
            mLabelTextAdd3 = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelBagTipGoods/PanelBg/LabelTextAdd3");
            InitPropsList();
        }
    }

    //接收逻辑层发送的通知
    private void RegisterMessage()
    {
        // The first name is the reply message passed to ShopGoodsBuy and the second is the one
        // passed to SendBagUseGoods.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneBagTipsGoodsBuy");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnDesBagTipsGoodsBuy");
    }
    private void ReturnSceneBagTipsGoodsBuy(Notification ev)
    {
        // After a purchase the panel is drawn again so the owned count and price change.
        InitPropsList();
    }

    private void ReturnDesBagTipsGoodsBuy(Notification ev)
    {
        // The waiting scene is hidden before this scene is destroyed once the use reply arrives.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
    }
    // 初始化界面的道具列表
    private void InitPropsList()
    {
        var mLoginType = HRLogicBag.GetHRLogicBag().GetPublicRewardDataType();
        // Type 1 uses good 20007 with the Goods1 and Goods4 texts; any other type uses 20008 with
        // Goods2 and Goods5; both fill Goods3's {0} with the owned count.
        if (mLoginType == 1)
        {
            mGoodsId = 20007;
            mLabelText.text = PLocalization.Localize("UIBagSceneTipsGoods1");
            mLabelTextAdd1.text = PLocalization.Localize("UIBagSceneTipsGoods4");
            var mNum= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(mGoodsId);
            mLabelTextAdd3.text = PLocalization.Localize("UIBagSceneTipsGoods3").Replace("{0}",
                mNum.ToString());
        }
        else
        {
            mGoodsId = 20008;
            mLabelText.text = PLocalization.Localize("UIBagSceneTipsGoods2");
            mLabelTextAdd1.text = PLocalization.Localize("UIBagSceneTipsGoods5");
            var mNum=HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(mGoodsId);
            mLabelTextAdd3.text = PLocalization.Localize("UIBagSceneTipsGoods3").Replace("{0}",
                mNum.ToString());
        }

        // The base price comes from the shop XML, and PropsNum from the shop logic for the same
        // id.
        var mXmlInfo = HRXmlShop.GetInstance().GetShopXmlInfoBuyID(mGoodsId);
        var mPropsInfo = HRLogicShop.GetInstance().GetShopPropsInfoByID(mGoodsId).PropsNum;
        var mBasePrice = mXmlInfo.Basic; //基础价格所需抛砖数
        // The result goes into an int, so the arithmetic is integral and Basic / 2 rounds down:
        // Basic 30 with PropsNum 2 gives 30 + 2 * 15 = 60, and Basic 25 gives 25 + 2 * 12 = 49.
        var mGoodsPrice = mBasePrice + mPropsInfo * (mBasePrice / 2);
        mGoldNum = mGoodsPrice;
        mLabelTextAdd2.text = mGoldNum.ToString();
        //刷新礼包图标
        var mQualityLevel = HRLogicTips.GetInstance().GetPropsQualityForID(mGoodsId)-1;
        if (mQualityLevel<=1)
        {
            mQualityLevel = 1;
        }
        var mPropsImageID=HRLogicTips.GetInstance().GetPropsImageIDForID(mGoodsId,MakeAssetType.PropIcon);
        HRSceneManager.GetInstance().SetPublicIconImage(mGoodsId, mSpriteGoods,
            mPropsImageID,mSpriteGoodsCase,mQualityLevel, true);
       // Icon and frame are drawn at 1.1 scale, as in the bag list rows.
       mSpriteGoods.transform.localScale=new Vector3(1.1f, 1.1f, 1);
       mSpriteGoodsCase.transform.localScale=new Vector3(1.1f, 1.1f, 1);





    }

    // 响应 3D Button 接传发送的函数
    // 完全根据 界面调用编辑器制作的接口界面，摆放元素，然后在程序中获取 按钮的名称，执行相关操作
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        if (clickBtn.name.Equals("BtnBack"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (clickBtn.name.Equals("BtnBuy"))
        {
            // When gold is short nothing happens here.
            if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(mGoldNum))
            {
                // Buys a single unit, and the reply message runs ReturnSceneBagTipsGoodsBuy.
                HRLogicShop.GetInstance().ShopGoodsBuy(mGoodsId, 1, "ReturnSceneBagTipsGoodsBuy");
            }
        }
        else if (clickBtn.name.Equals("BtnUse"))
        {
            var mId = 0;
            var listBagData = HRLogicBag.GetHRLogicBag()
                    .GetListBagData(); //获取背包数据
            // The loop keeps the last entry whose GoodsId matches; mId stays 0 when none matches,
            // and 0 means the good is not owned.
            for (var i = 0; i < listBagData.Count; i++)
            {
                if (listBagData[i].GoodsId==mGoodsId)
                {
                    mId = listBagData[i].Id;
                }
            }
            if (mId==0)
            {
                // The warning follows the same type test that chose the good.
                if (HRLogicBag.GetHRLogicBag().GetPublicRewardDataType() == 1)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError5"));
                }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMilitaryGeneralStrengthenAddTextError6"));
                }
                

            }
            else
            {
                // The request sends the bag entry Id, not the goods id.
                HRLogicBag.GetHRLogicBag().SendBagUseGoods(mId, "ReturnDesBagTipsGoodsBuy");
                
            }
        }
    }
}
