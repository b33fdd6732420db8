/*
 * Shows the recharge panel: the player's progress toward the next VIP level and a swipeable set of
 * pages, one per VIP level, listing that level's privileges. OnInitSceneData wires click and press
 * listeners onto the colliders and looks up the panel's widgets by path. It then calls InitData,
 * which reads level and experience from HRLogicVip and the per-level tables from HRXmlVip.
 * InitData clones one indicator dot per page and hands paging to a wrap-content component, which
 * calls InitItemData to fill each page and DealClickUIButton for clicks. Pages and dots share
 * index names, which is how the dot for the centered page is found after a swipe.
 */
using ZalveFen;
using Ionic.Zlib;
using System;
using System.Collections.Generic;
using UnityEngine;
using PublicClass;
public class HRSceneRecharge : GTScene
{
    protected UILabel mLableMoney;
    protected UILabel mLableRechargeNum;
    protected UISprite mSpriteCharge;
    protected UISprite mSpritePanel;
    protected GameObject mItem;
    private GameObject mItems;
    protected GameObject mGroup;
    public int mPointss;
    /// <summary>
    /// Player's VIP level, read once in InitData when the panel is set up.
    /// </summary>
    protected int mLeve;
    protected UILabel mLableVIP;
    /// <summary>
    /// Added at runtime to the parent of the page template. Re-enabling it makes it recenter the
    /// page list.
    /// </summary>
    protected UICenterOnChild mCenter;
    protected GameObject mCenterGameobj;
    /// <summary>
    /// Experience target used as the denominator of the progress bar and label. It is chosen in
    /// InitData.
    /// </summary>
    protected int mLevelExp;
    /// <summary>
    /// Holds one entry per VIP level page. Its Count sets both the number of dots and the
    /// wrap-content page count.
    /// </summary>
    protected List<VipDic> mList = new List<VipDic>();
    public HRSceneRecharge()
    {

    }

    protected override void OnStart()
    {
        base.OnStart();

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

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/VIP/PanelRecharge.prefab");
    }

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
            // Passing true includes inactive children, so colliders on hidden widgets also get
            // listeners. Every collider gets both handlers, and OnDragFinished and
            // DealClickUIButton filter by object name.
            BoxCollider[] bcs = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider bc in bcs)
            {
                UIEventListener curUIEventListener = UIEventListener.Get(bc.gameObject);
                curUIEventListener.onClick = ClickUIButton;
                curUIEventListener.onPress = OnDragFinished;
            }
            // These paths must match the PanelRecharge prefab's hierarchy. InitData uses each of
            // these fields without null checks.
            mLableMoney = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelRecharge/PanelBack/LabelMoney");
            mLableVIP = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelRecharge/PanelBack/LabelViPLevel");
            mLableRechargeNum = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelRecharge/PanelBack/LabelRechargeNum");
            mSpriteCharge = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelRecharge/PanelBack/SpriteChange");
            mSpritePanel = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelRecharge/PanelBack/Group/SpritePoint");
            mItem = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelRecharge/PanelShow/Items/Item").gameObject;
            mGroup = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelRecharge/PanelBack/Group").gameObject;
            mItems = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelRecharge/PanelShow/Items").gameObject;

        }
        InitData();
    }


    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRechargeCharge");
    }

    private void InitData()
    {
        //获得充值VIP文本
        mList = HRXmlVip.GetInstance().GetReachargeLable();
        // The centering component goes on the page template's parent, the container whose children
        // are the pages.
        mCenter = mItem.transform.parent.gameObject.AddComponent<UICenterOnChild>();
        int exp = HRLogicVip.GetInstance().GetVIPExp();
        mLeve = HRLogicVip.GetInstance().GetVIPLevel();
        List<VipDic> vip = new List<VipDic>();
        vip = HRXmlVip.GetInstance().GetVipDic();
        // Picks the target: for level L this is vip[L].LevelsExp, so level 2 uses vip[2]. At level
        // 10, every later entry also overwrites it, so the table's last entry wins. If the level
        // matches no index and is not 10, mLevelExp keeps its previous value.
        for (int i = 0; i < vip.Count; i++)
        {
            if (mLeve == i)
            {
                mLevelExp = vip[i].LevelsExp;
            }
            else if (mLeve == 10)
            {
                mLevelExp = vip[i].LevelsExp;
            }
        }
        // Zero experience is handled separately so the bar is exactly empty, not the small nonzero
        // fill the 0.001 offsets would give.
        if (exp == 0)
        {
            mSpriteCharge.fillAmount = 0f;
            mLableMoney.text = string.Format("{0}{1}{2}", 0, "/", mLevelExp);
        }
        else
        {
            // Experience is capped at 200000 for both the bar and the remaining amount.
            if (exp>200000)
            {
                exp = 200000;
            }
                // The 0.001 added to both sides keeps the divisor nonzero when mLevelExp is 0. For
                // example, exp 120 with target 500 gives a fill of about 0.24 and the text
                // "120/500".
                mSpriteCharge.fillAmount = (float)(exp + 0.001f) / (mLevelExp + 0.001f);
                mLableMoney.text = string.Format("{0}{1}{2}", exp.ToString(), "/", mLevelExp.ToString());
        }
        mLableVIP.text = PLocalization.Localize("UIRechargeLable3").Replace("{0}", mLeve.ToString());
        // {0} receives the experience still needed, and {1} and {2} the next level. For example,
        // 120 of 500 at level 2 shows 380 for level 3.
        mLableRechargeNum.text = (PLocalization.Localize("UIRechargeLable22").Replace("{0}", (mLevelExp - exp).ToString())).Replace("{1}", (mLeve + 1).ToString()).Replace("{2}", (mLeve + 1).ToString());
        // At level 10 the text names level 10 instead of 11, and a negative remainder is shown as
        // 0.
        if (mLeve == 10)
        {
            if (mLevelExp - exp <0)
			{
			 mLableRechargeNum.text = PLocalization.Localize("UIRechargeLable22").Replace("{0}", 0.ToString()).Replace("{1}", 10.ToString());
			}else{
            mLableRechargeNum.text = (PLocalization.Localize("UIRechargeLable22").Replace("{0}", (mLevelExp - exp).ToString())).Replace("{1}", 10.ToString()).Replace("{2}", 10.ToString());
			}
        }

        for (int i = 0; i < mList.Count; i++)//初始化界面_Panel_point
        {
            ClongSpritePoint(mSpritePanel.gameObject, i);
        }
        // The template stays as a hidden child of Group, and only its clones show as dots.
        mSpritePanel.gameObject.SetActive(false);
        // Highlights dot 0 to match the page shown first, since first is set to 0 below.
        WhenFish("0");
        JALTENORWrapContent go = mItems.GetComponent<JALTENORWrapContent>();
        // The callbacks are assigned before Reset, so any page it lays out is filled through
        // InitItemData.
        go.maxNum = mList.Count;
        go.first = 0;
        go.updateItemCallback = InitItemData;
        go.clickCallback = DealClickUIButton;
        go.Reset();
    }

    /// <summary>
    /// 滑动结束时设置当前按钮变色
    /// </summary>

    void OnDragFinished(GameObject clickBtn, bool at)
    {
        // This is the press handler of every collider, but it acts only on the release (at false)
        // of the object named SpriteBack.
        if (clickBtn.name.Equals("SpriteBack"))
        {
            if (!at)
            {
                mCenter.enabled = false;//可能点击的话，会自己刷回去了。。。需要刷下确定下点击后中心是谁
                mCenter.enabled = true;
                // centeredObject is a page whose name InitItemData set to its index, so it matches
                // the dot of the same name.
                WhenFish(mCenter.centeredObject.name);
            }
            else
            {
                return;
            }
        }
    }
    /// <summary>
    /// 多个点
    /// </summary>

    void ClongSpritePoint(GameObject game, int num)
    {
        // Clones the dot template under the same parent and names the clone by page index so
        // WhenFish can find it. Dots sit 20 units apart starting at x = -103, y = -274, so page 3
        // lands at x = -43.
        GameObject itemgo = null;
        itemgo = UnityEngine.Object.Instantiate(game) as GameObject;
        itemgo.transform.parent = game.transform.parent;
        itemgo.transform.localPosition = new Vector3(num * 20 - 103, -274, 0);
        itemgo.transform.localEulerAngles = itemgo.transform.localEulerAngles;
        itemgo.transform.localScale = game.transform.localScale;
        itemgo.name = num.ToString();
    }

    void WhenFish(string point)
    {
        // GetComponentInChildren<Transform> returns Group's own Transform, and enumerating a
        // Transform visits its direct children. So every dot, the hidden template included, is
        // recolored, and the loop expects each direct child to carry a UISprite.
        foreach (Transform item in mGroup.GetComponentInChildren<Transform>())
        {
            if (item.name == point)
            {
                item.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            }
            else
            {
                item.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }
    }

    private void InitItemData(GameObject item, int index)
    {
        if (item == null)
        {
            return;
        }
        // The level is read again on every call, so a page's privilege line reflects the cached
        // level at the moment the page is filled.
        int vipLevel = HRLogicVip.GetInstance().GetVIPLevel();
        List<VipDic> vip = new List<VipDic>();
        vip = HRXmlVip.GetInstance().GetVipDic();

        // Naming the page by its index lets OnDragFinished match the centered page to its dot.
        item.name = index.ToString();
        List<VipDic> dic = HRXmlVip.GetInstance().GetReachargeLable();
        UILabel lableDes1 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes1");
        UILabel lableDes2 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes2");
        UILabel lableDes3 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes3");
        UILabel lableDes4 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes4");
        UILabel lableDes5 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes5");
        UILabel lableDes6 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes6");
        UILabel lableDes7 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes7");
        UILabel lableDes8 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes8");
        UILabel lableDes9 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes9");
        UILabel lableDes10 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes10");
        UILabel lableDes11 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes11");
        UILabel lableDes12 = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelDes12");
        UILabel lablePrivilege = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelPrivilege");
        // Levels the player has reached, the current one included, use UIRechargeLable26, and
        // higher levels use UIRechargeLable25.
        if (vipLevel >= index)
        {
            lablePrivilege.text = PLocalization.Localize("UIRechargeLable26").Replace("{0}", index.ToString());
        }
        else
        {
            lablePrivilege.text = PLocalization.Localize("UIRechargeLable25").Replace("{0}", index.ToString());
        }
        List<UILabel> VipLable = new List<UILabel>();
        VipLable.Add(lableDes1);
        VipLable.Add(lableDes2);
        VipLable.Add(lableDes3);
        VipLable.Add(lableDes4);
        VipLable.Add(lableDes5);
        VipLable.Add(lableDes6);
        VipLable.Add(lableDes7);
        VipLable.Add(lableDes8);
        VipLable.Add(lableDes9);
        VipLable.Add(lableDes10);
        VipLable.Add(lableDes11);
        VipLable.Add(lableDes12);

        UILabel lableRecharge = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelRecharge");
        // Page N shows level N-1's experience entry as the amount needed to reach level N, so page
        // 3 uses vip[2].LevelsExp. This matches InitData's choice of vip[L] as the target for
        // level L+1. Page 0 shows 0.
        if (index > 0)
        {
            lableRecharge.text = (PLocalization.Localize("UIRechargeLable22").Replace("{0}", vip[index - 1].LevelsExp.ToString())).Replace("{1}", index.ToString());
        }
        else
        {
            lableRecharge.text = (PLocalization.Localize("UIRechargeLable22").Replace("{0}", 0.ToString())).Replace("{1}", 0.ToString());
        }
        List<string> vipReward = new List<string>();

        // Each level's reward list fills the description labels in order. At most 12 labels exist,
        // and labels beyond the list are cleared.
        vipReward = dic[index].Vipdic;
        for (int i = 0; i < VipLable.Count; i++)
        {
            VipLable[i].text = i < vipReward.Count ? vipReward[i] : "";
        }

    }

    private void DealClickUIButton(GameObject clickBtn)
    {
        // Reached both from OnClickUIButton and from the wrap content's clickCallback. Only the
        // BtnClose and BtnRecharge names do anything.
        if (clickBtn.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (clickBtn.name.Equals("BtnRecharge"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneVip), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
    }
}
