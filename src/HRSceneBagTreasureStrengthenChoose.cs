/*
 * Shows the treasures that HRLogicBag offers for strengthening in a scrolling list, lets the
 * player tick up to six of them, and keeps a hint label updated with the number ticked, the list
 * size and the summed NowExp of the ticked entries. OnInitSceneData finds the UI nodes by name,
 * saves the scroll panel's starting clip offset and calls InitPropsList. InitPropsList resets the
 * scroll view, reloads the list and gives InitItemData and DealClickUIButton to the wrap component
 * as its row callbacks. Each row's GameObject is renamed to its list index, and a click handler
 * parses the parent's name back into an index into mListBagTreasureStrengthenData. Ticking or
 * unticking calls ChangeMainBagStrengthenId and then posts "InitDataStrengthenChoose", which this
 * scene observes in order to recount from the Choose flags HRLogicBag returns.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using ZalveFen;

/// <summary>
/// 宝物强化 选择 场景
/// </summary>
public class HRSceneBagTreasureStrengthenChoose : GTScene
{
    //-------ui---------
    protected UILabel mLabelText1;  //界面提示一
    protected GameObject mPanelMove;  //剧本item滑动
    protected GameObject mGameObjectItem;  //元件物体
    protected GameObject mGameObjectItems; //元件集合
    protected GameObject mGameObjectViews;  //滑动视图
    protected UIScrollView mUIScrollView;   //UIScrollView组件
    protected UIPanel mPanelFirst;   //组件
    /// <summary>
    /// Clip offset of the scroll panel as found at scene setup; InitPropsList(true) puts the panel
    /// back to this value.
    /// </summary>
    protected Vector2 mMainVector2;   //默认值
    //-------------
    protected int mMainSellId;   //使用的道具ID
    /// <summary>
    /// Reloaded from HRLogicBag at each recount and each list rebuild; InitDataStrengthenChoose
    /// reads its Choose flags and NowExp, and InitPropsList reads its Count.
    /// </summary>
    protected List<PublicClass.BagData> mListMilitaryGeneralData = new List<PublicClass.BagData>();   //宝物信息列表
    //----------可取值-------------
    protected List<PublicClass.BagData> mListBagTreasureStrengthenData = new List<PublicClass.BagData>();  //数据

	/// <summary>
	/// 构造函数。
	/// </summary>
	public HRSceneBagTreasureStrengthenChoose()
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
        // Every refresh takes the reset path, so the list is rebuilt and scrolled back to the
        // saved clip offset.
        InitPropsList(true);
    }

    /// <summary>
    /// 初始化场景Uer界面所依赖的资源。
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath( "UI/Bag/PanelBagTreasureStrengthenChoose.prefab" );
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
            // Every node that carries a BoxCollider gets the scene's ClickUIButton as its click
            // handler.
            BoxCollider[] mChildUITransforms = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider mChildUITransform in mChildUITransforms)
            {
                UIEventListener listener = UIEventListener.Get(mChildUITransform.gameObject);
                listener.onClick = this.ClickUIButton;
                // The row template is found through its BtnGoodsData button, whose parent is the
                // row; mGameObjectViews is set only in this branch, and the steps below read it.
                if (mChildUITransform.gameObject.name == "BtnGoodsData")
                {
                    mGameObjectItem = mChildUITransform.transform.parent.gameObject;   //元件
                    if (mUI.GetComponentInChildren<UIScrollView>() != null)
                    {
                        mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
                        mGameObjectViews = mUIScrollView.gameObject;   //滑动物体
                    }
                }
            }

            // A second pass over all transforms picks nodes by exact name; if several share a
            // name, the last one visited is kept.
            Transform[] mChildUITransform1 = mUI.GetComponentsInChildren<Transform>();
            foreach (Transform mChildUITransform in mChildUITransform1)
            {
                if (mChildUITransform.gameObject.name == "Items")
                {
                    mGameObjectItems = mChildUITransform.gameObject;
                }
                else if (mChildUITransform.gameObject.name == "PanelMove")
                {
                    mPanelMove = mChildUITransform.gameObject;   //元件滑动
                }
                else if (mChildUITransform.gameObject.name == "LabelText1")
                {
                    mLabelText1 = mChildUITransform.GetComponent<UILabel>();   //提示界面
                }
            }

            // The clip offset is saved before any scrolling has happened, so it records the
            // panel's starting position for later resets.
            mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();
            mMainVector2 = mPanelFirst.clipOffset;

            // true selects the reset path: restore the saved offset and move PanelMove back to its
            // default position.
            InitPropsList(true);
        }
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    void RegisterMessage()
    {
        // Each registered name matches a method of this scene; DealClickUIButton and InitPropsList
        // post these names instead of calling the methods directly.
        NotificationCenter.DefaultCenter().AddObserver(this, "DestroyThisGrnrealChooseStrengthenScene");
        NotificationCenter.DefaultCenter().AddObserver(this, "InitDataStrengthenChoose");
    }

    /// <summary>
    /// 删除本场景
    /// </summary>
    void DestroyThisGrnrealChooseStrengthenScene()
    {
        // Posted before DestoryScene, so observers of this name run while this scene still exists.
        NotificationCenter.DefaultCenter().PostNotification(null, "InitBagTreasureStrengthenDataChoose");
        GTSceneManager.GetInstance().DestoryScene(this);
    }

    /// <summary>
    /// 统计已选择的数量和经验并刷新提示
    /// </summary>
    void InitDataStrengthenChoose()
    {
        // Reloaded instead of reusing the cached list, so selection changes made through
        // HRLogicBag since the last call are counted.
        mListMilitaryGeneralData = HRLogicBag.GetHRLogicBag().GetListBagDataStrengthenData();
        int mExpNum = 0;  //经验数量
        int mExpAmend = 0;  //经验数量修正
        // Example: three entries, the first and third chosen with NowExp 100 and 40, give
        // mExpAmend 2 and mExpNum 140, and the label is filled with {0}=2, {1}=3, {2}=140.
        for (int i = 0; i < mListMilitaryGeneralData.Count; i++)
        {
            if (mListMilitaryGeneralData[i].Choose)
            {
                mExpNum = mExpNum + mListMilitaryGeneralData[i].NowExp;
                mExpAmend = mExpAmend + 1;
            }
        }
        // The localized template is filled by plain text replacement; a placeholder the template
        // lacks simply does not appear.
        mLabelText1.text = PLocalization.Localize("UIMilitaryChooseGeneralSellByToHaveExp").Replace("{0}", mExpAmend.ToString()).Replace("{1}", mListMilitaryGeneralData.Count.ToString()).Replace("{2}", mExpNum.ToString());
    }

    /// <summary>
    /// 初始化物品
    /// </summary>
    void InitPropsList(bool bol)
    {
        // A SpringPanel left on the view by an earlier spring movement is destroyed first, so it
        // cannot keep moving the panel after the reset.
        SpringPanel mSpringPanel = mGameObjectViews.GetComponent<SpringPanel>();
        if (mSpringPanel != null)
        {
            Destroy(mSpringPanel);
        }

        if (bol)
        {
            // The clip offset and PanelMove's position are restored together; the code's own note
            // marks them as linked.
            mPanelFirst.clipOffset = mMainVector2;   //联动滑动刷新框
            mPanelMove.transform.localPosition = new Vector3(0, -60, 0); //滑动默认值
        }

        mListMilitaryGeneralData = HRLogicBag.GetHRLogicBag().GetListBagDataStrengthenData();  //获得上个场景可以选择的宝物集合
        // The count sets how many rows the wrap component exposes; an empty list gives maxNum 0.
        int mCount = mListMilitaryGeneralData.Count;

        // The list that InitItemData reads is refreshed before Reset, so any row filled during
        // Reset sees current data.
        InitData();

        JALTENORWrapContent mJALTENORWrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        mJALTENORWrapContent.maxNum = mCount;
        mJALTENORWrapContent.first = 0.0f;
        // Row clicks use DealClickUIButton, the same handler as the scene-level buttons, so row
        // buttons are told apart by name.
        mJALTENORWrapContent.updateItemCallback = this.InitItemData;
        mJALTENORWrapContent.clickCallback = DealClickUIButton;
        mJALTENORWrapContent.Reset(bol, true);

        // Recounting through the notification keeps the hint label in step with the list just
        // loaded.
        NotificationCenter.DefaultCenter().PostNotification(null, "InitDataStrengthenChoose");
    }

    /// <summary>
    /// Points mListBagTreasureStrengthenData at the list HRLogicBag currently returns; InitItemData
    /// and the click handler index into it.
    /// </summary>
    public void InitData()
    {
        mListBagTreasureStrengthenData.Clear();
        mListBagTreasureStrengthenData = HRLogicBag.GetHRLogicBag().GetListBagDataStrengthenData();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    void InitItemData(GameObject item, int index)
    {
        // Rows handed over as null are skipped.
        if(item == null)
        {
            return;
        }

        PublicClass.BagData mData = null;
        // The row's name becomes its data index; DealClickUIButton parses this back from the
        // clicked button's parent.
        item.name = index.ToString();
        mData = mListBagTreasureStrengthenData[index];

        // Tier from star rating, never below 1: GoodsStar 4 gives 3, while GoodsStar 2, 1 or 0 all
        // give 1.
        int mTreasureRow = mData.GoodsStar - 1;
        if (mTreasureRow <= 1)
        {
            mTreasureRow = 1;
        }

        UISprite mSpriteIconWeathPictureImage = null;
        UISprite mSpriteWeathPictureImage = null;
        // true includes inactive children, so nodes in a hidden part of the row are still found
        // and set.
        Transform[] mChildUITransform = item.GetComponentsInChildren<Transform>(true);
        foreach (Transform mChildUITransform1 in mChildUITransform)
        {
            if (mChildUITransform1.name == "SpriteHook")
            {
                // The hook shows the Choose flag; DealClickUIButton later uses this sprite's
                // enabled state to pick remove or add, so the two must agree.
                if (mData.Choose)
                {
                    mChildUITransform1.GetComponent<UISprite>().enabled = true;   //选择标志
                }
                else
                {
                    mChildUITransform1.GetComponent<UISprite>().enabled = false;   //选择标志
                }
            }
            else if (mChildUITransform1.name == "LabelName")
            {
                mChildUITransform1.GetComponent<UILabel>().text = mData.GoodsName;   //名称

                HRSceneManager.GetInstance().SetPublicLabelColor(mChildUITransform1.GetComponent<UILabel>(), mTreasureRow);
            }
            else if (mChildUITransform1.name == "LabelText2")
            {
                mChildUITransform1.GetComponent<UILabel>().text = mData.GoodsText;  //信息
            }
            else if (mChildUITransform1.name == "LabelExp")
            {
                mChildUITransform1.GetComponent<UILabel>().text = mData.NowExp.ToString();   //经验
            }
            else if (mChildUITransform1.name == "LabelLv")
            {
                mChildUITransform1.GetComponent<UILabel>().text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", mData.GoodsLv.ToString());    //等级
            }
            else if (mChildUITransform1.gameObject.name == "BtnGoodsData")
            {
                // Both sprites are used after the loop, so the row must contain a BtnGoodsData and
                // a SpriteGoodsCase node.
                mSpriteIconWeathPictureImage = mChildUITransform1.GetComponent<UISprite>();
            }
            else if (mChildUITransform1.gameObject.name == "SpriteGoodsCase")
            {
                mSpriteWeathPictureImage = mChildUITransform1.GetComponent<UISprite>();
            }
        }

        //图片
        int mPropsImageId1 = HRLogicTips.GetInstance().GetPropsImageIDForID(mData.GoodsId, MakeAssetType.PropIcon);
        // The icon image ID is looked up by GoodsId as a PropIcon asset and passed on together
        // with both sprites and the tier.
        HRSceneManager.GetInstance().SetPublicIconImage(mData.GoodsId, mSpriteIconWeathPictureImage, mPropsImageId1, mSpriteWeathPictureImage, mTreasureRow, true);

        //锁定播放特效时因为放大是 播放特效会错位
        mSpriteIconWeathPictureImage.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        mSpriteWeathPictureImage.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log ("Click=" + clickBtn.name);
        }

        // BtnBack closes by posting the notification, so the scene's notify-then-destroy sequence
        // runs; the checks below do not match this name.
        if (clickBtn.name.Equals("BtnBack"))
        {
            NotificationCenter.DefaultCenter().PostNotification(null, "DestroyThisGrnrealChooseStrengthenScene");
        }

        if (clickBtn.name == "BtnGoodsData")
        {
            int mNum = 0;
            // The parent's name is the index set in InitItemData; TryParse leaves 0 if the name is
            // not a number, which selects the first entry.
            int.TryParse(clickBtn.transform.parent.name, out mNum);
            if (DebugLogSwitch)
            {
                UnityEngine.Debug.Log("使用的物体ID = " + mNum + "物体名字叫" + mNum);
            }

            // Opens the tips view for the clicked entry's GoodsId.
            HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.General, mListBagTreasureStrengthenData[mNum].GoodsId, 1);  //打开Items
        }
        else if (clickBtn.name == "BtnChooseCase")
        {
            int mNum = 0;
            int.TryParse(clickBtn.transform.parent.name, out mNum);
            if (DebugLogSwitch)
            {
                UnityEngine.Debug.Log("使用的物体ID = " + mNum + "物体名字叫" + mNum);
            }

            UISprite mSpriteConquerInfoBg = null;   //选择标志
            // Searches only the clicked row, including inactive children.
            Transform[] mChildUITransform = clickBtn.transform.parent.GetComponentsInChildren<Transform>(true);
            foreach (Transform mChildUITransform1 in mChildUITransform)
            {
                if (mChildUITransform1.name == "SpriteHook")
                {
                    mSpriteConquerInfoBg = mChildUITransform1.GetComponent<UISprite>();   //选择标志
                }
            }

            // The visible hook state, not the data's Choose flag, decides whether this click
            // removes or adds.
            if (mSpriteConquerInfoBg.enabled)
            {
                mSpriteConquerInfoBg.enabled = false;   //选择标志
                //移除
                HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(false, mListBagTreasureStrengthenData[mNum].Id);
            }
            else
            {
                int mDataTest = 0;
                //判断保障没有超出
                mListBagTreasureStrengthenData = HRLogicBag.GetHRLogicBag().GetListBagDataStrengthenData();
                for (int i = 0; i < mListBagTreasureStrengthenData.Count; i++)
                {
                    if (mListBagTreasureStrengthenData[i].Choose)
                    {
                        mDataTest = mDataTest + 1;
                    }
                }

                // At most six entries: with six already chosen the add is refused and only a
                // warning appears; with five chosen, the sixth is accepted.
                if (mDataTest >= 6)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIEquipmentTextError2"));//提示已达选择上限
                }
                else
                {
                    mSpriteConquerInfoBg.enabled = true;   //选择标志
                    //添加
                    HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(true, mListBagTreasureStrengthenData[mNum].Id);
                }
            }

            // Posted after either branch, including a refused add, so the hint label always
            // recounts.
            NotificationCenter.DefaultCenter().PostNotification(null, "InitDataStrengthenChoose");
        }
    }
}
