/*
 * Runs the mystery shop panel: a list of the current goods, a refresh countdown, the remaining
 * refresh count and the jade soul balance, all read from HRLogicMysteryShop. The reply to the init
 * request sent in OnInitMsgData starts a once-per-second OnSecondFunction timer. That timer counts
 * mTime down and requests fresh goods at zero. Replies to timer and button refreshes both arrive
 * as ReturnMysteryShopInits, which updates the counts and calls InitXmlData to redraw labels and
 * rows. InitItemDatas fills each row and encodes price data into the buy button's name. A BtnBuyTo
 * click stores that name on HRLogicMysteryShop before opening the buy dialog.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using ZalveFen;

//神秘商店
public class HRSceneMysteryShop : GTScene
{
    private UILabel mTimeLabel;
    /// <summary>
    /// Seconds until the next automatic refresh. At 0 OnSecondFunction sends a refresh request, and
    /// at -1 it reloads the value from HRLogicMysteryShop.
    /// </summary>
    private int mTime;
    private UILabel mHaveRefreshLabel;
    /// <summary>
    /// Refresh count as last read from HRLogicMysteryShop, shown through the {0} of the localized
    /// HaveRefreshLabel text.
    /// </summary>
    private int mHaveRefresh;
    private UILabel mSoulOfJadeNumsLabel;
    private int mSoulOfJadeNums;
    private GameObject mS1;
    private UISprite mSprite;
    /// <summary>
    /// Width of the jade soul label, reused as the icon's x position.
    /// </summary>
    private float mSpriteX;
    /// <summary>
    /// Set when the countdown sent the refresh request, so ReturnMysteryShopInits resets the
    /// countdown state. Button refreshes leave it false.
    /// </summary>
    private bool mIsTime;
    /// <summary>
    /// Localized template with a {0} placeholder for the jade soul amount. It is empty until
    /// InitXmlData loads it.
    /// </summary>
    private string mSoulOfJadeNumsString = string.Empty;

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

    // UI按钮点击事件
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        DealClickUIButton(click);
    }

    // 数据刷新
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    // 场景路径初始化
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MysteryShop/PanelMySterShop.prefab");
    }

    // 场景消息数据初始化
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        // Any novice guide is closed before the shop request goes out. The overlay shown here is
        // hidden in ReturnMysteryShopInit.
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicMysteryShop.GetInstance().SendMysteryShopInit("ReturnMysteryShopInit");
    }

    // 场景文件数据初始化
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            // Builds labels and rows from whatever HRLogicMysteryShop holds now. The init reply
            // does not call InitXmlData again.
            InitXmlData(mUI);
        }
    }

    // 注册消息
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMysteryShopInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMysteryShopInitNetwork");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMysteryShopInits");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSoulOfJadeNumsInits");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");
    }

    //自动刷新
    private void ReturnAutoRefreshRoleData(Notification ev)
    {
        // The notification data is an int role-data type. Only JadeSoul changes this panel: the
        // balance label is rewritten from the main role's JadeSoul through the {0} template. Every
        // other type is ignored.
        PublicClass.ROLEDATATYPE dataType = (PublicClass.ROLEDATATYPE)(int)ev.data;

        switch(dataType)
        {
		case PublicClass.ROLEDATATYPE.Gold:
			break;
		case PublicClass.ROLEDATATYPE.Silver:
			break;
		case PublicClass.ROLEDATATYPE.GenerSoul:
			break;
		case PublicClass.ROLEDATATYPE.JadeSoul:

            mSoulOfJadeNumsLabel.text = mSoulOfJadeNumsString.Replace("{0}",HRLogicRole.GetInstance().GetMainRoleData().JadeSoul.ToString());
			break;
		case PublicClass.ROLEDATATYPE.LegionContr:
			break;
		case PublicClass.ROLEDATATYPE.Pati:
			break;
		case PublicClass.ROLEDATATYPE.Phy:
			break;
		case PublicClass.ROLEDATATYPE.Popular:
			break;
		case PublicClass.ROLEDATATYPE.Exp:
			break;
		case PublicClass.ROLEDATATYPE.Level:
			break;
        }
    }

    // 神秘商店
    private void ReturnMysteryShopInit(Notification ev)
    {
        // Starting the timer in the reply means the countdown runs only after shop data has
        // arrived. InvokeRepeating with no initial delay and a 1 second period drives
        // OnSecondFunction.
        SetMsgOverFlag(true);

        InvokeRepeating("OnSecondFunction", 0, 1);

        //秒数
        mTime = HRLogicMysteryShop.GetInstance().GetMysteryShopRefreshTime();

        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    // 神秘商店刷新
    private void ReturnMysteryShopInits(Notification ev)
    {
        // The overlay is hidden whatever the result. On Result 0 the counts and label are updated,
        // and InitXmlData then redraws everything and reloads mTime.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData rd = (ResultData) ev.data;
        if (rd.Result == 0)
        {
            mSoulOfJadeNums = HRLogicMysteryShop.GetInstance().GetMysteryShopSoulOfJadeNum();

            if (mIsTime)
            {
                mTime = -1;
                mIsTime = false;
            }

            mHaveRefresh = HRLogicMysteryShop.GetInstance().GetMysteryShopRefreshNums();

            if (mHaveRefreshLabel != null)
            {
                mHaveRefreshLabel.text = 
                    PLocalization.Localize("UIMySterySHopLabelHave");
                    mHaveRefreshLabel.text = mHaveRefreshLabel.text.Replace("{0}", mHaveRefresh.ToString());
            }
          
            InitXmlData(mUI);
        }
    }

    // 神秘商店网络超时
    private void ReturnMysteryShopInitNetwork(Notification ev)
    {
        // The panel is redrawn from the data HRLogicMysteryShop already holds.
        InitXmlData(mUI);
    }

    // 碎玉
    private void ReturnSoulOfJadeNumsInits(Notification ev)
    {
        // Only the cached count changes. The label shows it on the next InitXmlData call.
        mSoulOfJadeNums = HRLogicMysteryShop.GetInstance().GetMysteryShopSoulOfJadeNum();
    }

    // scene数据初始化
    private void InitXmlData(GameObject ui)
    {
        // Sets up the shared main UI for this panel. The bottom bar is shown, its three buttons
        // are hidden with no handlers, and chat and mail are hidden.
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState();
        HRLogicMainUI.GetInstance().SetTopLineState(false);
        HRLogicMainUI.GetInstance().SetTopTitleState(string.Empty);
        HRLogicMainUI.GetInstance().SetTopButtonState();
        HRLogicMainUI.GetInstance().SetBottomTextState();
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "返回", null);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "主页", null);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "开始", null);
        HRLogicMainUI.GetInstance().ShowPublicScene();

        // Found by fixed path, then placed after the balance label further down.
        mSprite = PublicFunction.GetComponentByLocalPath<UISprite>(ui, "PanelContent/CeterTop/SoulOfJadeNumsLabel/Sprite");

        // Caches labels and the Items node by exact name over every descendant, inactive ones
        // included. When names repeat, the last match wins.
        Transform[] mRoleInfo = ui.GetComponentsInChildren<Transform>(true);
        foreach (Transform go in mRoleInfo)
        {
            if (go.gameObject.name == "TimeLabel")
            {
                mTimeLabel = go.gameObject.GetComponent<UILabel>();
            }
            else if(go.gameObject.name == "HaveRefreshLabel")
            {
                mHaveRefreshLabel = go.gameObject.GetComponent<UILabel>();
            }
            else if(go.gameObject.name == "SoulOfJadeNumsLabel")
            {
                mSoulOfJadeNumsLabel = go.gameObject.GetComponent<UILabel>();
            }
            else if (go.gameObject.name == "PanelMove")
            {
                continue;
            }
            else if (go.gameObject.name == "Items")
            {
                // In this panel the Items node is stored in mS1. It carries the JALTENORWrapContent
                // used below.
                mS1 = go.gameObject;
            }
        }
        //碎玉
        mSoulOfJadeNumsString = PLocalization.Localize("UIMySterySHopLabelSoulOfJadeNums");

        // Counts and the countdown are reread on every call, so each redraw restarts mTime from
        // the value HRLogicMysteryShop reports.
        mSoulOfJadeNums = HRLogicMysteryShop.GetInstance().GetMysteryShopSoulOfJadeNum();

        mHaveRefresh = HRLogicMysteryShop.GetInstance().GetMysteryShopRefreshNums();

        //秒数
        mTime = HRLogicMysteryShop.GetInstance().GetMysteryShopRefreshTime();

        if (mHaveRefreshLabel != null)
        {
            mHaveRefreshLabel.text = PLocalization.Localize("UIMySterySHopLabelHave");
            mHaveRefreshLabel.text = mHaveRefreshLabel.text.Replace("{0}", mHaveRefresh.ToString());
        }
        if (mSoulOfJadeNumsLabel != null)
        {
            mSoulOfJadeNumsLabel.text = mSoulOfJadeNumsString.Replace("{0}",mSoulOfJadeNums.ToString());
        }

        List<PublicClass.MysteryShopData> mMysteryShopDataList  = HRLogicMysteryShop.GetInstance().GetNowMysteryShopList();

        // The icon's local x is set to the label's width, so it moves with the length of the
        // balance text.
        mSpriteX = mSoulOfJadeNumsLabel.width;
        mSprite.transform.localPosition = new Vector3(mSpriteX, 0, 0);

        // Rows map one to one to the current shop list, starting at index 0. InitItemDatas fills
        // each row, and row clicks go to DealClickUIButton, the same handler as the panel buttons.
        JALTENORWrapContent mUIWrapContent = mS1.GetComponent<JALTENORWrapContent>();
        mUIWrapContent.maxNum = mMysteryShopDataList.Count;
        mUIWrapContent.first = 0;
        mUIWrapContent.updateItemCallback = InitItemDatas;
        mUIWrapContent.clickCallback = DealClickUIButton;
        mUIWrapContent.Reset(true,true);
    }


    //每秒刷新倒计时
    private void OnSecondFunction()
	{
        // Example: mTime 2 shows 1 and then 0 on the next two ticks. On the tick after that, at 0,
        // a refresh request goes out and its reply arrives as ReturnMysteryShopInits.
        if (mTime > 0)
        {
            mTime--;
            if (mTimeLabel != null)
            {
                String mMinute = PublicFunction.TransTimeSecondIntToString(mTime);
                mTimeLabel.text = mMinute;
            }
        }
        else if (mTime == 0)
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            HRLogicMysteryShop.GetInstance().SendMysteryShopInit("ReturnMysteryShopInits");
            mIsTime = true;
        }
        else if (mTime == -1)
        {
            // Reloads the countdown without displaying it. The label updates on the following
            // tick.
            mTime = HRLogicMysteryShop.GetInstance().GetMysteryShopRefreshTime();
        }
	}

    // UI点击按钮处理
    private void DealClickUIButton(GameObject clickBtn)
    {
        // A free refresh (type 1) is sent while HRLogicMysteryShop reports any left. Otherwise a
        // paid refresh (type 2) is sent only if JudgeRoleGoldIfEnough(20) passes. Both replies
        // arrive as ReturnMysteryShopInits with mIsTime false.
        if (clickBtn.name.Equals("BtnRefreshGo"))
        {
            int mHaveTimes = HRLogicMysteryShop.GetInstance().GetMysteryShopRefreshNums();
            if (mHaveTimes > 0)
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicMysteryShop.GetInstance().SendMysteryShopRefresh("ReturnMysteryShopInits", 1);
            }
            else
            {
                if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(20))
                {
                    HRSceneManager.GetInstance().ShowWaitingScene(true);
                    HRLogicMysteryShop.GetInstance().SendMysteryShopRefresh("ReturnMysteryShopInits", 2);
                }
            }
        }
        else if (clickBtn.name.Equals("BtnGoRefining"))
        {

        }
        else if (clickBtn.name.StartsWith("BtnBuyTo"))
        {
            
            // Stores the grandparent's name joined by an underscore to the button name, plus the
            // clicked object, before HRSceneMysteryShopBuy opens. InitItemDatas builds the button
            // name as BtnBuyTo_{row+1}_{1 or 2}_{price}_{count}.
            HRLogicMysteryShop.GetInstance().mNowDownMysteryShopButBtn = clickBtn.transform.parent.parent.name + "_" + clickBtn.name;
            HRLogicMysteryShop.GetInstance().mNowDownMysteryShopButObj = clickBtn.gameObject;
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMysteryShopBuy), PANELTYPE.PanelBox, false);
        }
    }

    // 初始化item数据
    private void InitItemDatas(GameObject item, int index)
    {
        // Rows handed over without an object are skipped.
        if(item == null)
        {
            return;
        }

        GameObject mBtnBuyTo = null;
        // mBtnBuyTo ends as the last descendant, in traversal order, whose name starts with B.
        Transform[] mRoleInfo = item.GetComponentsInChildren<Transform>(true);
        foreach (Transform tr in mRoleInfo)
        {
            if(tr.gameObject.name.StartsWith("B"))
            {
                mBtnBuyTo = tr.gameObject.GetComponent<UISprite>().gameObject;
            }
        }

        //图片
        UISprite mSpriteGoods = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "Sprite/SpriteGoods");
        //图片框
        UISprite mSpriteGoodsCase = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "Sprite/SpriteGoodsCase");
        UISprite mSoulOfJade = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "Sprite/ContentData/SoulOfJade");
        //个数
        UILabel mPropsNums = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "Sprite/ContentData/PropsNums");
        UILabel mSoulOfJadeNums = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "Sprite/ContentData/SoulOfJade/SoulOfJadeNums");
        UILabel mNameLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item.gameObject, "Sprite/ContentData/NameLabel");

        // The row index selects the entry in the current shop list. The config list supplies the
        // name and prices.
        List<PublicClass.MysteryShopData> mMysteryShopDataDataList = HRLogicMysteryShop.GetInstance().GetNowMysteryShopList();
        //神秘商店的数据
        List<PublicClass.MysteryShopData> mList = HRXmlCumulative.GetInstance().GetMysteryShopData();

        // Renames the row S{index}_{Id}. Example: row 0 holding id 1001 becomes S0_1001.
        item.name = "S" + index.ToString() + "_" + mMysteryShopDataDataList[index].Id;
        for (int i = 0; i < mList.Count; i++)
        {
            // A config entry matches only when both Id and Nums equal the shop entry's, so one
            // item offered in different amounts matches different config rows.
            if (mMysteryShopDataDataList[index].Id == mList[i].Id && mMysteryShopDataDataList[index].Nums == mList[i].Nums)
            {
                if (mNameLabel != null)
                {
                    mNameLabel.text = mList[i].Name;
                }

                if (mPropsNums != null && mList[i].Nums > 1)
                {
                    mPropsNums.text = mList[i].Nums.ToString();
                }
                
                // Typ 1 prices the row in Jade with sprite label_102_13 and tags the button name
                // with 1. Any other Typ uses RoleMoney, label_102_4 and 2. Example: row index 2,
                // Typ 1, Jade 50, Nums 3 gives BtnBuyTo_3_1_50_3.
                if (mMysteryShopDataDataList[index].Typ == 1)
                {
                    HRSceneManager.GetInstance().SetUISpriteName(mSoulOfJade, "label_102_13");
                    mSoulOfJadeNums.text = mList[i].Jade.ToString();

                    StringBuilder sb11 = new StringBuilder("BtnBuyTo");
                    sb11.Append("_");
                    sb11.Append((index + 1).ToString());
                    sb11.Append("_");
                    sb11.Append("1");
                    sb11.Append("_");
                    sb11.Append(mList[i].Jade.ToString());
                    sb11.Append("_");
                    sb11.Append(mList[i].Nums.ToString());
                    mBtnBuyTo.name = sb11.ToString();
                }
                else
                {
                    HRSceneManager.GetInstance().SetUISpriteName(mSoulOfJade, "label_102_4");
                    mSoulOfJadeNums.text = mList[i].RoleMoney.ToString();

                    StringBuilder sb22 = new StringBuilder("BtnBuyTo");
                    sb22.Append("_");
                    sb22.Append((index + 1).ToString());
                    sb22.Append("_");
                    sb22.Append("2");
                    sb22.Append("_");
                    sb22.Append(mList[i].RoleMoney.ToString());
                    sb22.Append("_");
                    sb22.Append(mList[i].Nums.ToString());
                    mBtnBuyTo.name = sb22.ToString();
                }
            }

            //已购买
            if (mMysteryShopDataDataList[index].BuyNum > 0)
            {
                // A row with BuyNum above 0 loses its collider, so clicks stop, and its sprite is
                // dimmed to 0.5 alpha. Otherwise the collider is re-enabled and the alpha set to
                // 0.003, nearly invisible but still clickable.
                UISprite m = mBtnBuyTo.GetComponent<UISprite>();
                BoxCollider mBoxCollider = mBtnBuyTo.GetComponent<BoxCollider>();
                mBoxCollider.enabled = false;
                if (m!= null)
                {
                    m.alpha = 0.5f;
                }
            }
            else
            {
                UISprite m = mBtnBuyTo.GetComponent<UISprite>();
                BoxCollider mBoxCollider = mBtnBuyTo.GetComponent<BoxCollider>();
                mBoxCollider.enabled = true;
                if (m != null)
                {
                    m.alpha = 0.003f;
                }
            }

            // From the bought-state check on, the loop body runs for every config entry, matched
            // or not, and depends only on the shop entry. This line replaces the count set from
            // config with the shop entry's own Nums.
            mPropsNums.text = mMysteryShopDataDataList[index].Nums.ToString();

            int mQuality = 0;
            int mProID = 0;
            int mNameID = 0;
            string mNameString = null;
            // The item kind decides which table supplies quality, icon id and name. Other kinds
            // get quality 4, icon id 0 and a null name.
            PublicClass.TIPSTYPE mTipsType = HRLogicTips.GetInstance().GetTipsTypeforID(mMysteryShopDataDataList[index].Id);
            if (mTipsType == PublicClass.TIPSTYPE.Props)
            {
                PublicClass.PropsData mPropsData = HRXmlProps.GetInstance().GetPropsDataForID(mMysteryShopDataDataList[index].Id);
                mQuality = mPropsData.Quality;
                mNameID = mPropsData.ItemID;
                mNameString = mPropsData.Name;
            }
            else if (mTipsType == PublicClass.TIPSTYPE.Generals)
            {
                PublicClass.MilitaryGeneralData mMilitaryGeneral = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mMysteryShopDataDataList[index].Id);
                mQuality = mMilitaryGeneral.Quality;
                mNameID = mMilitaryGeneral.GeneralId;
                mNameString = mMilitaryGeneral.Name;
            }
            else if (mTipsType == PublicClass.TIPSTYPE.Equipment)
            {
                PublicClass.EquipmentData mEquipment = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mMysteryShopDataDataList[index].Id);
                mQuality = mEquipment.Quality;
                mNameID = mEquipment.EquipMainId;
                mNameString = mEquipment.EquipName;
            }
            else
            {
                mQuality = 4;
            }

            // mNameString replaces the config name set in the match branch. Quality sets the count
            // label's colour and, with the icon id, the icon and its frame.
            mProID = HRLogicTips.GetInstance().GetPropsImageIDForID(mNameID, MakeAssetType.PropIcon);
            mNameLabel.text = mNameString;
            HRSceneManager.GetInstance().SetPublicLabelColor(mPropsNums, mQuality);
            HRSceneManager.GetInstance().SetPublicIconImage(mNameID, mSpriteGoods, mProID, mSpriteGoodsCase, mQuality,true);
        }
    }
}
