/*
 * Lets the player choose how many of one bag item to use and then sends the use request.
 * InitPropsList reads the item ID from HRLogicBag, writes the usable amount into the hint label
 * and restarts the chosen count at 1, after which SetLabelMainNum clamps that count and shows it.
 * The plus and minus buttons change mGoldNum by 1 or 10 and always re-run the clamp. BtnYes shows
 * the waiting scene and passes mGoldNum and mMainSellId to HRLogicBag. BtnBack or the
 * ReturnDesHRSceneBagUseGoods notification removes the scene.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using ZalveFen;

/// <summary>
/// 使用物品，挑选界面
/// </summary>
public class HRSceneBagUseGoods : GTScene
{
    //-------ui---------
    protected UILabel mLabelText1;  //提示1
    protected UILabel mLabelMainNum;  //数量
    //-------------
    protected int mGoldNum;  //数量
    /// <summary>
    /// Read from GetMainUseId on each InitPropsList and sent as the item ID when BtnYes is pressed.
    /// </summary>
    protected int mMainSellId;   //使用的道具ID

	/// <summary>
	/// 构造函数。
	/// </summary>
	public HRSceneBagUseGoods()
	{

    }

    /// <summary>
    /// 场景启动时调用。
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch)
        {

        }
    }

    /// <summary>
    /// 场景销毁时调用。
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        StopAllCoroutines();
    }

    /// <summary>
    /// 场景更新时调用。
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// 镜头更新后调用。
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    /// <summary>
    /// 每秒调用一次。
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    /// <summary>
    /// 点击UI按钮。
    /// </summary>
    /// <param name="click">点击的游戏对象。</param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    /// <summary>
    /// 刷新数据。
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // A refresh re-reads the item and restarts the chosen count at 1.
        InitPropsList();     
    }

    /// <summary>
    /// 初始化场景Uer界面所依赖的资源。
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath( "UI/Bag/PanelBagUseGoods.prefab" );
    }

    /// <summary>
    /// 初始化消息函数
    /// </summary>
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
            // Both labels are found by fixed paths under the scene object, so these paths must
            // match the prefab's hierarchy.
            mLabelText1 = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelBagUseGoods/PanelBg/LabelText1");
            mLabelMainNum = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelBagUseGoods/PanelBg/LabelMainNum");

            InitPropsList();
        }
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    void RegisterMessage()
    {
        // The handler ignores the Notification argument and only destroys this scene.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnDesHRSceneBagUseGoods");
    }

    /// <summary>
    /// 删除
    /// </summary>
    void ReturnDesHRSceneBagUseGoods(Notification ev)
    {
        GTSceneManager.GetInstance().DestoryScene(this);   
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitPropsList()
    {
        mMainSellId = HRLogicBag.GetHRLogicBag().GetMainUseId();
        // The count restarts at 1 on every load or refresh.
        mGoldNum = 1;
        PublicClass.BagData mData = HRLogicBag.GetHRLogicBag().GetOneBagData(mMainSellId);
        if (mData != null)
        {
            int mMainNum = 0;
            // mMainNum only feeds the hint text: it starts as the full stack size, and for the six
            // listed IDs it is capped by how many of the paired ID the bag holds, e.g. 12 of 20003
            // with 5 of 20004 shows 5.
            mMainNum = mData.GoodsNum;
            //如果该道具有特殊物品时，使用的数量不能超过其他的拥有数量，可以填补
            if(mData.GoodsId == 20001)
            {
                if (mMainNum >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20002))
                {
                    mMainNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20002);
                }
            }
            else if (mData.GoodsId == 20002)
            {
                if (mMainNum >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20001))
                {
                    mMainNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20001);
                }
            }
            else if (mData.GoodsId == 20003)
            {
                if (mMainNum >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20004))
                {
                    mMainNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20004);
                }
            }
            else if (mData.GoodsId == 20004)
            {
                if (mMainNum >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20003))
                {
                    mMainNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20003);
                }
            }
            else if (mData.GoodsId == 20005)
            {
                if (mMainNum >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20006))
                {
                    mMainNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20006);
                }
            }
            else if (mData.GoodsId == 20006)
            {
                if (mMainNum >= HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20005))
                {
                    mMainNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20005);
                }
            }
            // {2} is replaced by a newline, so the template's text breaks onto a new line at that
            // placeholder.
            mLabelText1.text = PLocalization.Localize("UIMilitaryGeneralLabelBtnTextAllUseError2").Replace("{0}", mMainNum.ToString()).Replace("{1}", mData.GoodsName.ToString()).Replace("{2}", "\n");
        }
        else
        {
            Debug.LogError("该道具id不存在：" + mMainSellId);
        }

        // The count is clamped and shown even when the item lookup failed; SetLabelMainNum then
        // only logs the error again.
        SetLabelMainNum();
    }

    /// <summary>
    /// 设置数量
    /// </summary>
    void SetLabelMainNum()
    {
        PublicClass.BagData mData = HRLogicBag.GetHRLogicBag().GetOneBagData(mMainSellId);
        if (mData != null)
        {
            // Clamp order is stack size, then the range 1 to 50, then the paired item. Example:
            // stack 80 with count 60 gives 60, then 50; stack 30 with count 45 gives 30; a stack
            // of 0 gives 0, which is then raised to 1.
            if (mGoldNum >= mData.GoodsNum)
            {
                mGoldNum = mData.GoodsNum;
            }

            if (mGoldNum >= 50)
            {
                mGoldNum = 50; //最多50个
            }
            else if (mGoldNum <= 1)
            {
                mGoldNum = 1;
            }

            //如果该道具有特殊物品时，使用的数量不能超过其他的拥有数量，可以填补
            if (mData.GoodsId == 20001)
            {
                // The paired cap runs last, so it can bring the count below 1: holding none of
                // 20002 turns a count of 1 into 0.
                if (mGoldNum > HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20002))
                {
                    mGoldNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20002);
                }
            }
            else if (mData.GoodsId == 20002)
            {
                if (mGoldNum > HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20001))
                {
                    mGoldNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20001);
                }
            }
            else if (mData.GoodsId == 20003)
            {
                if (mGoldNum > HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20004))
                {
                    mGoldNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20004);
                }
            }
            else if (mData.GoodsId == 20004)
            {
                if (mGoldNum > HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20003))
                {
                    mGoldNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20003);
                }
            }
            else if (mData.GoodsId == 20005)
            {
                if (mGoldNum > HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20006))
                {
                    mGoldNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20006);
                }
            }
            else if (mData.GoodsId == 20006)
            {
                if (mGoldNum > HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20005))
                {
                    mGoldNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20005);
                }
            }

            mLabelMainNum.text = mGoldNum.ToString();
        }
        else
        {
            Debug.LogError("该道具id不存在：" + mMainSellId);
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }

        if (clickBtn.name.Equals("BtnBack"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }         
        else if (clickBtn.name.Equals("BtnAdd"))
        {
            // Buttons only move the count and rely on SetLabelMainNum to pull it back into range;
            // 45 plus 10 becomes 50 when the stack allows, and 5 minus 10 becomes 1.
            mGoldNum = mGoldNum + 1;
            SetLabelMainNum();
        }
        else if (clickBtn.name.Equals("BtnAdd10"))
        {
            mGoldNum = mGoldNum + 10;
            SetLabelMainNum();
        }
        else if (clickBtn.name.Equals("BtnClose"))
        {
            mGoldNum = mGoldNum - 1;
            SetLabelMainNum();
        }
        else if (clickBtn.name.Equals("BtnClose10"))
        {
            mGoldNum = mGoldNum - 10;
            SetLabelMainNum();
        }
        else if (clickBtn.name.Equals("BtnYes"))
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            // Sends the count as clamped at its last change, with "ReturnBagUseGoods" as the third
            // argument; the scene is not destroyed here.
            HRLogicBag.GetHRLogicBag().SendBagUseGoods(mGoldNum, mMainSellId, "ReturnBagUseGoods");
        }
    }
}
