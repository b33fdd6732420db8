/*
 * Lists the player's generals in a recycled scroll list and lets the player pick one as the main
 * advanced general. Initialization binds the prefab children, and InitPropsList gives
 * JALTENORWrapContent the list count and callbacks. InitItemData fills each recycled item by index
 * and names the item after that index, so the click handler can get the index back by parsing a
 * parent's name. Choosing BtnMilitaryData stores the chosen general's Id, then posts
 * DestroyThisGrnrealChooseScene, which this scene observes itself. Novice guide steps 1015 and
 * 1036 are tried at init and again when item 0 finishes its move effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HRSceneMilitaryGeneralChoose : GTScene
{
    //一级界面
    protected GameObject mBtnMilitaryData = null;
    /// <summary>
    /// PanelMove is put back at a fixed position whenever the list is reset.
    /// </summary>
    protected GameObject mPanelMove = null;
    //背包物品
    protected GameObject mGameObjectItem = null;
    protected GameObject mGameObjectItems = null;
    protected GameObject mGameObjectViews = null;
    protected UIScrollView mUIScrollView = null;


    protected UILabel mLabelText1 = null;
    /// <summary>
    /// mMainVector2 keeps the scroll panel's first clipOffset, so each reset restores the starting
    /// scroll position.
    /// </summary>
    protected UIPanel mPanelFirst = null;//用來獲取panel位置
    protected Vector2 mMainVector2 = new Vector2();//用來紀錄panel
    protected int mMainSellId = 0;
    /// <summary>
    /// Holds the list returned by GetListMilitaryGeneralDatas; item indexes from the wrap content
    /// index straight into it.
    /// </summary>
    protected List<PublicClass.MilitaryGeneralData> mListMilitaryGeneralData = new List<PublicClass.MilitaryGeneralData>();
    #region GTSceneOverride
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
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);

    }
    protected override void OnRefreshData()
    {
        base.OnRefreshData();

        // Each refresh rebuilds the list and scrolls it back to the start.
        InitPropsList(true);

    }
    #endregion
    #region 场景初始化

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MilitaryGeneral/PanelMilitaryGeneraChoose.prefab");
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
            Transform[] gj = mUI.GetComponentsInChildren<Transform>();

            foreach (Transform g in gj)
            {
                if (g.gameObject.name == "Items")
                {
                    mGameObjectItems = g.gameObject;
                }
                else if (g.gameObject.name == "PanelMove")
                {
                    mPanelMove = g.gameObject;
                }
                else if (g.gameObject.name == "LabelText1")
                {
                    mLabelText1 = g.GetComponent<UILabel>();
                }
                else if (g.gameObject.name == "BtnMilitaryData")
                {
                    mBtnMilitaryData = g.gameObject;
                    // The button's parent is the list item, so the item is where InitItemData
                    // later writes the index name.
                    mGameObjectItem = g.transform.parent.gameObject;


                    // The scroll view is looked up only once BtnMilitaryData is found; lines after
                    // this loop rely on both being present.
                    if (mUI.GetComponentInChildren<UIScrollView>() != null)
                    {
                        mUIScrollView = mUI.GetComponentInChildren<UIScrollView>();
                        mGameObjectViews = mUIScrollView.gameObject;
                    }

                }
            }

            mPanelFirst = mGameObjectViews.GetComponent<UIPanel>();

            // Captured before the first InitPropsList call, which writes it back.
            mMainVector2 = mPanelFirst.clipOffset;
            InitPropsList(true);

            //开启新手
            bool isNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1015, null, Vector2.zero, false, false);
            if (!isNoviceGuide)
            {
                isNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1036, null, Vector2.zero, false, false);
            }
            if (isNoviceGuide)
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true, false);
            }
        }

    }
    private void RegisterMessage()
    {
        // The message name is the same as the handler method below. Both BtnBack and
        // BtnMilitaryData post it.
        NotificationCenter.DefaultCenter().AddObserver(this, "DestroyThisGrnrealChooseScene");
    }


    private void DestroyThisGrnrealChooseScene()
    {
        // The advanced scene is told to reload only when a general has been chosen, meaning the id
        // is above zero.
        if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryGeneralId() > 0)
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "InitMilitaryGeneralAdvancedDataChoose");
        }
        ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
    }
    #endregion
    #region 逻辑方法

    void InitPropsList(bool bol)
    {
        if (bol)
        {
            // Scroll offset and PanelMove position are restored only on a full reset (bol true).
            mPanelFirst.clipOffset = mMainVector2;

            mPanelMove.transform.localPosition = new Vector3(0, -29, 0);



        }
        int goodNum;
        // This local list only supplies the count; InitData points the field at the logic's list
        // so callbacks index the same data.
        List<PublicClass.MilitaryGeneralData> mListMilitaryGeneralData = new List<PublicClass.MilitaryGeneralData>();
        mListMilitaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralDatas();
        goodNum = mListMilitaryGeneralData.Count;

        InitData();

        JALTENORWrapContent _wrapContent = mGameObjectItems.GetComponent<JALTENORWrapContent>();
        // maxNum sets how many items the wrap content will ask InitItemData for.
        _wrapContent.maxNum = goodNum;
        _wrapContent.first = 0;
        _wrapContent.updateItemCallback = InitItemData;
        _wrapContent.clickCallback = DealClickUIButton;
        _wrapContent.moveEffectFinishCallback = ItemMoveFinishBack;
        _wrapContent.Reset(bol, true);
    }

    private void ItemMoveFinishBack(GameObject item, int index)
    {
        // Only the first item, once its move effect ends, hides the waiting scene and retries the
        // guide, now using the item and its collider size.
        if (item != null && index == 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(false);

            BoxCollider boxTemp = item.GetComponentInChildren<BoxCollider>();
            bool isNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1015, item.transform, boxTemp.size, false, true);
            if (!isNoviceGuide)
            {
                isNoviceGuide = HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1036, item.transform, boxTemp.size, false, true);
            }

            if (isNoviceGuide)
            {
                // While a guide is showing, drag scrolling on that item is turned off so the list
                // stays where the guide points.
                UIDragScrollView tempClick = boxTemp.GetComponent<UIDragScrollView>();
                if (tempClick != null)
                {
                    tempClick.enabled = false;
                }
                
            }
            
        }
        
    }
    public void InitData()
    {
        mListMilitaryGeneralData.Clear();
        mListMilitaryGeneralData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralDatas();

    }
    void InitItemData(GameObject item, int index)
    {
        if (item == null)
        {
            return;
        }
        // Click handling parses this name back into the list index.
        item.name = index + "";
        PublicClass.MilitaryGeneralData mLoginMilitaryGeneral = null;
        mLoginMilitaryGeneral = mListMilitaryGeneralData[index];

        // Colour tier is Star minus one, but any value at or below GREEN is raised to GREEN.
        int mLoginRed = mLoginMilitaryGeneral.Star - 1;
        if (mLoginRed <= Convert.ToInt32(PublicClass.MilitaryGeneralRed.GREEN))
        {
            mLoginRed = Convert.ToInt32(PublicClass.MilitaryGeneralRed.GREEN);
        }
        if (DebugLogSwitch)
        {
            Debug.Log("mLoginMilitaryGeneral == " + mLoginMilitaryGeneral.GeneralId);
        }
        UISprite _mSpriteType = null;
        UILabel _mLabelType = null;
        UISprite _mSpriteImages = null;
        UILabel _mLabelGrade = null;
        //根据类型赋值
        GameObject mRedEquipment = null;

        // Passing true also returns inactive children, such as a hidden SpriteRedEquipment.
        Transform[] gj = item.GetComponentsInChildren<Transform>(true);
        foreach (Transform g in gj)
        {
            if (g.name == "SpriteHook")
            {
                // The hook is shown only on the general currently chosen as the main advanced one.
                if (HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMainAdvancedMilitaryGeneralId() == mLoginMilitaryGeneral.Id)
                {
                    g.GetComponent<UISprite>().enabled = true;
                }
                else
                {
                    g.GetComponent<UISprite>().enabled = false;
                }
            }
            else if (g.name == "LabelName")
            {
                g.GetComponent<UILabel>().text = mLoginMilitaryGeneral.Name;
                HRSceneManager.GetInstance().SetPublicLabelColor(g.GetComponent<UILabel>(), mLoginRed);
            }
            else if (g.gameObject.name == "GroupData")
            {
                HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCardData(g.gameObject, mLoginMilitaryGeneral.Id);
            }
            else if (g.gameObject.name == "SpriteType")
            {
                _mSpriteType = g.GetComponent<UISprite>();
            }
            else if (g.gameObject.name == "LabelType")
            {
                _mLabelType = g.GetComponent<UILabel>();
            }

            else if (g.gameObject.name == "LabelGrade")
            {
                _mLabelGrade = g.GetComponent<UILabel>();
            }

            else if (g.gameObject.name == "BtnGoodsData")
            {
                _mSpriteImages = g.GetComponent<UISprite>();
            }
                      
            

            else if (g.gameObject.name == "SpriteRedEquipment")
            {
                mRedEquipment = g.gameObject;
            }

        }

        if (mLoginMilitaryGeneral.LvUp > 0)
        {
            // Example: LvUp 3 shows "+3"; zero or less shows nothing.
            _mLabelGrade.text = string.Format("+{0}", mLoginMilitaryGeneral.LvUp);
        }
        else
        {
            _mLabelGrade.text = string.Empty;
        }

        int mLoginImageId = HRLogicTips.GetInstance().GetPropsImageIDForID(mLoginMilitaryGeneral.GeneralId, MakeAssetType.PropIcon);
        // Ids at or above 99990 use the MENGJIANG type and a role icon chosen by sex and star.
        // Otherwise the Moster field picks monster or general.
        if (mLoginMilitaryGeneral.GeneralId >= 99990)//猛将传的玩家
        {
            HRSceneManager.GetInstance().SetPublicIconType(_mSpriteType, _mLabelType, Convert.ToInt32(PublicClass.MAINUITYPE.MENGJIANG));
            mLoginImageId = HRLogicRole.GetInstance().GetRoleIconImageId(HRLogicRole.GetInstance().GetRoleSexById(mLoginMilitaryGeneral.GeneralId), mLoginMilitaryGeneral.Star);
        }
        else if (mLoginMilitaryGeneral.Moster == Convert.ToInt32(PublicClass.MONSTERORPLAYER.MONSTER))//怪物
        {
            HRSceneManager.GetInstance().SetPublicIconType(_mSpriteType, _mLabelType, Convert.ToInt32(PublicClass.MAINUITYPE.MONSTER));
        }
        else
        {
            HRSceneManager.GetInstance().SetPublicIconType(_mSpriteType, _mLabelType, Convert.ToInt32(PublicClass.MAINUITYPE.GENERAL));
        }



        // Any nonzero GeneralBattle shows the red marker.
        if (mLoginMilitaryGeneral.GeneralBattle != 0)
        {
            NGUITools.SetActive(mRedEquipment, true);
        }
        else
        {
            NGUITools.SetActive(mRedEquipment, false);
        }
        
        HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMilitaryCard(_mSpriteImages, mLoginMilitaryGeneral.GeneralId, mLoginImageId, mLoginRed, mLoginMilitaryGeneral.Lv, mLoginMilitaryGeneral.Camp);
    }
    #endregion
    #region 按钮效果

    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        else if (clickBtn.name.Equals("BtnBack"))
        {
            NotificationCenter.DefaultCenter().PostNotification(null, "DestroyThisGrnrealChooseScene");
            
        }
        if (clickBtn.name == "BtnGoodsData")
        {
            // Tips open only while no novice guide is active.
            bool isNoviceGuide = HRLogicNoviceGuide.GetInstance().HaveNoviceGuide();
            if (!isNoviceGuide)
            {
                //所在物体的名称查询游戏物体序列

                int index = 0;
                // BtnGoodsData sits two levels below the item named with its index. If the parse
                // fails, index stays 0.
                int.TryParse(clickBtn.transform.parent.parent.name, out index);
                if (DebugLogSwitch)
                {
                    Debug.Log("使用的物体ID = " + index + "物体名字叫" + index);
                }
                HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.General, mListMilitaryGeneralData[index].GeneralId, (Convert.ToInt32(PublicClass.MAINUITYPE.TIPS_OTHER)));
            }
        }
        else if (clickBtn.name == "BtnMilitaryData")//升级按钮
        {
            //所在物体的名称查询游戏物体序列
            

            int index = 0;
            // BtnMilitaryData is a direct child of the index-named item.
            int.TryParse(clickBtn.transform.parent.name, out index);
            if (DebugLogSwitch)
            {
                Debug.Log("使用的物体ID = " + index + "物体名字叫" + index);
            }
            //使用武将->改变强化武将的id，跳转回强化界面
            
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetMainAdvancedMilitaryGeneralId(mListMilitaryGeneralData[index].Id);
            NotificationCenter.DefaultCenter().PostNotification(null, "DestroyThisGrnrealChooseScene");
        }
    }


    #endregion
}
