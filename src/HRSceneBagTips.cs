/*
 * Shows a scrollable list of the reward entries held by HRLogicBag in a pop-up bag panel, and
 * either back button closes it. OnInitScenePath names the prefab. OnInitSceneData acts only when
 * mUI is set: it finds the row template, the row container, the scroll view and the frame pieces
 * by name or local path, then calls InitPropsList. InitPropsList enlarges the frame when there are
 * two or more rewards and passes the reward count to a wrap-content component. That component
 * calls InitItemData for each row it draws; InitItemData reads the reward list again and fills the
 * icon, name, count and usage tip for its index.
 */
#region using

using System;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;

#endregion

// === 透明背包界面

/// <summary>
/// UI panel bag tips scene.
/// </summary>
public class HRSceneBagTips : GTScene
{
    //界面UI元素
    protected UnityEngine.GameObject mPanelMove;
    protected UnityEngine.GameObject mGameObjectItem;
    protected UnityEngine.GameObject mGameObjectItems;
    protected UnityEngine.GameObject mGameObjectViews;

    protected int mWearNum;
    protected int mWearMaxNum;
    protected UIScrollView mUIScrollView;
    protected UIPanel mPanelFirst;
    protected Vector2 mMainVector2;
    protected UISprite mSpritePanel1;
    protected UISprite mSpritePanel;
    protected UILabel mLabelTips;

    protected GameObject mBtnBack;
    protected GameObject mBtnBack1;
    //界面数据
    protected int mMainSellId;

    //界面数据
    protected List<PublicClass.PublicRewardData> mListBagData = new List<PublicClass.PublicRewardData>();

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
        // Stops coroutines started on this component so none keep running once the scene is torn
        // down.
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
        // Clicks from the base scene go to the same handler that the wrap content gets for row
        // clicks.
        this.DealClickUIButton(click);
    }

    //当程序调用了刷新任务通知后，只运行一次
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    //界面需要调用的路径
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        // The frame lookups in OnInitSceneData use paths that begin with PanelBagTip, the root of
        // this prefab.
        SetScenePath("UI/Bag/PanelBagTip.prefab");
    }

    //消息反射－自己实现
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // The observer must be registered before SetMsgOverFlag(true) marks message setup as done.
        RegisterMessage();

        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // With no mUI nothing is looked up and InitPropsList never runs.
        if (mUI != null)
        {
            //获取 预制体 下所有 UI 的transform
            var ts = mUI.GetComponentsInChildren<Transform>();

            // Nodes are matched by exact GameObject name, so if several share a name the last one
            // visited wins.
            foreach (var obj in ts)
            {
                if (obj.gameObject.name == "Items")
                {
                    mGameObjectItems = obj.gameObject;
                }
                else if (obj.gameObject.name == "BtnGoodsData")
                {
                    // The row template is the parent of the node named BtnGoodsData, not that node
                    // itself.
                    mGameObjectItem = obj.transform.parent.gameObject;
         
                    // mGameObjectViews is set only in this branch, so the UIPanel lookup below
                    // needs a BtnGoodsData node and a UIScrollView under mUI.
                    if (mUI.GetComponentInChildren<UIScrollView>() != null)
                    {
                        mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
                        
                        mGameObjectViews = mUIScrollView.gameObject;
                    }
                }
                else if (obj.gameObject.name == "PanelMove")
                {
                    mPanelMove = obj.gameObject;
                }

            }

            // These paths are relative to the scene's own gameObject, not to mUI.
            mSpritePanel1 =
                PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelBagTip/PanelBg/SpritePanel1");
            mSpritePanel =
                PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelBagTip/PanelBg/SpritePanel");
            mLabelTips =
            PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelBagTip/PanelBg/LabelTips");
            // The result is dereferenced without a check, so both back buttons must exist at these
            // paths.
            mBtnBack1 =
                PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelBagTip/PanelBg/BtnBack1")
                    .gameObject;
            mBtnBack =
                PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelBagTip/PanelBg/BtnBack")
                    .gameObject;
            mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();
            mMainVector2 = mPanelFirst.clipOffset;
            // This runs last because InitPropsList uses the panel, sprites, label, buttons and
            // views found above.
            InitPropsList();
        }
    }
    //接收逻辑层发送的通知
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnBagDataInitBack");
    }
    // 初始化界面的道具列表
    private void InitPropsList()
    {
        List<PublicClass.PublicRewardData> mListBagDataInt = new List<PublicClass.PublicRewardData>();
       

            // Only Count is taken from this list here; each row reads the list again when it is
            // drawn.
            mListBagDataInt=
            HRLogicBag.GetHRLogicBag().GetListPublicRewardData();


        // With two or more rewards the frame switches to a taller layout: a 600x500 clip region, a
        // 565x515 inner sprite, a 651x750 outer sprite, the tips label at y 310, BtnBack at (310,
        // 365) and BtnBack1 at y -300. With zero or one reward the prefab's own layout stays.
        if (mListBagDataInt.Count>=2)
        {


            // mPanelMove must have been found as a child named PanelMove, because GetComponent is
            // called on it unchecked.
            UIPanel mPanelMove1 = mPanelMove.GetComponent<UIPanel>();
            if (mPanelMove1 != null)
            {
                mPanelMove1.transform.localPosition=new Vector3(0, 10, 0);
                mPanelMove1.clipOffset=new Vector2(0, 0);
                mPanelMove1.baseClipRegion=new Vector4(0, 0,
                    600, 500);
            }
            if (mSpritePanel1!=null)
            {
                mSpritePanel1.SetDimensions(565,
                    515);
            }
            if (mSpritePanel != null)
            {
                mSpritePanel.SetDimensions(651,
                        750);
                }

            if (mLabelTips!=null)
            {

                mLabelTips.transform.localPosition=new Vector3(0, 310, 0);
            }

            if (mBtnBack!=null)
            {
                mBtnBack.transform.localPosition=new Vector3(310, 365, 0);
            }

            if (mBtnBack1!=null)
            {
                mBtnBack1.transform.localPosition=new Vector3(0, -300, 0);
            }

        }

        // Removes any SpringPanel, the NGUI component that animates a panel toward a target
        // position, from the scroll view before the list is reset.
        var vScroll = mGameObjectViews.GetComponent<SpringPanel>();
                if (vScroll != null)
                {
                    Destroy(vScroll);
                }



        var reslut = mListBagDataInt.Count;
        if (DebugLogSwitch)
        {
            Debug.Log("开始创建 ，个数为 " + reslut);
        }
        //填充数据
        InitData();

                    //开始刷新数据
        var wrap = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        // The row count is the reward count read above, and rows start at index 0.
        wrap.maxNum = reslut;
        wrap.first = 0;

        // The wrap content calls InitItemData with each row's GameObject and data index.
        wrap.updateItemCallback = InitItemData;
        wrap.clickCallback = DealClickUIButton;


                    // Reset runs after the count and both callbacks are assigned, so the rows it
                    // lays out use them.
                    wrap.Reset(false,true);

        //等待连接成功界面关闭
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    //填充界面数据
    public void InitData()
    {
        mListBagData.Clear();
        //赋初始值

            mListBagData =
                HRLogicBag.GetHRLogicBag().GetListPublicRewardData(); //获取背包数据
    }

    //3DUI填充函数: Item 生成或者刷新时 的数据填充函数,根据序列号递增1进行赋值
    private void InitItemData(GameObject item, int index)
    {
        //数据
        if (item == null)
        {
            return;
        }
        // Reading the list again for each row means a row shows the logic layer's list as it is
        // when the row is drawn.
        mListBagData =
            HRLogicBag.GetHRLogicBag().GetListPublicRewardData();
        // An empty list is only logged and no return follows, so callers must pass an index inside
        // the list.
        if (mListBagData.Count == 0)
        {
            Debug.LogError("逻辑层奖励个数：" +
                            HRLogicBag.GetHRLogicBag().GetListPublicRewardData().Count);
        }
        // index must lie in 0 to Count - 1.
        var lBag = mListBagData[index];
        
        UISprite mUISpriteGoods = null;
        UISprite mUISpriteGoodsCase = null;

        UILabel mLableName = null;
        UILabel mLableNum = null;
        UILabel mLableText = null;
        if (DebugLogSwitch)
        {
            Debug.Log("mLoginBag == " + lBag.Id);
        }
        // The row is renamed to the reward Id, so a row click that reaches DealClickUIButton
        // matches neither back button.
        item.name = lBag.Id.ToString();
       
        mLableName =
            PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelName");
        mLableNum =
            PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelNum");
        mLableText =
            PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "LabelText");

        mUISpriteGoods = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteGoods");
        mUISpriteGoodsCase = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteGoodsCase");
        int mQualityLevel=0;
        int mImageId=0;
        // Quality level and image id come back through ref, both starting at 0, and are passed on
        // as they return.
        HRLogicDuplicate.GetInstance().GetNameByID(
            lBag.Id,ref mQualityLevel, ref mImageId);
        HRSceneManager.GetInstance().SetPublicIconImage(lBag.Id, mUISpriteGoods,
            mImageId,mUISpriteGoodsCase,mQualityLevel, true);
        // Both sprites are used here without null checks, unlike the labels, so every row needs
        // SpriteGoods and SpriteGoodsCase.
        mUISpriteGoods.transform.localScale = new Vector3(1.1f, 1.1f, 1);
        mUISpriteGoodsCase.transform.localScale=new Vector3(1.1f, 1.1f, 1);
        if (mLableName != null)
        {
            mLableName.text = lBag.Name; //名称
            // The name colour follows the quality level from the lookup above.
            HRSceneManager.GetInstance().SetPublicLabelColor(mLableName, mQualityLevel);
        }
        if (mLableNum != null)
        {
            // The localized template has its {0} replaced by the count, so a count of 5 puts "5"
            // where {0} stood.
            mLableNum.text = PLocalization.Localize("UIPropsLabelTextType5").Replace("{0}", lBag.Num.ToString());
    }
    //物品使用tips
        var mPropsTips = HRLogicTips.GetInstance().GetPropsTextForID(lBag.Id);
        // The usage tip is looked up by reward Id.
        if (mLableText!=null)
        {
            mLableText.text = mPropsTips;
        }
    }         
    


    // 响应 3D Button 接传发送的函数
    // 完全根据 界面调用编辑器制作的接口界面，摆放元素，然后在程序中获取 按钮的名称，执行相关操作
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        // The two back buttons are tested separately, but one name cannot match both, so the scene
        // is destroyed at most once.
        if (clickBtn.name.Equals("BtnBack"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }

        if (clickBtn.name.Equals("BtnBack1"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
}
