/*
 * Drives a recruitment panel that shows a strip of recruitable character cards, a ranking list,
 * reward texts, currency, and free and activity countdowns, and sends free or gold draw requests.
 * Setup runs in order: OnInitMsgData registers the notification names and requests init data,
 * ReturnGodWillInit stores that data, then OnInitSceneData calls Initata to build the labels,
 * cards and a once-per-second timer. Later notifications replace mGodWillRecruitReturnInitData or
 * mGodWillTopDataList and rebuild the matching parts through SetInfo and ColneRankingList. The
 * isFreeCountdown and mReturnLotteryResults fields link the timer, button clicks and draw results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;

public class HRSceneGodWill : GTScene
{
    /// <summary>
    /// Set to 1 before a free draw request and to 0 before a gold one; ReturnGodWillInits and
    /// ReturnLotteryResults read it to tell which kind of draw the reply follows. It is not cleared
    /// afterwards, so it keeps the last draw type.
    /// </summary>
    private int mReturnLotteryResults = 0;
    private GameObject mItemsRold;
    private UILabel mRoleLabelName;
    private UILabel mActivityTime;
    private UILabel mFreeTime;
    private UILabel mActivityTimeCount;
    private UILabel mGoldNums;
    private UILabel mNumber;
    private UILabel mRanking;
    private UILabel mIntegral;
    private UILabel mGold;
    private UILabel mN01;
    private UILabel mN02;
    private UILabel mN03;
    private UILabel mN04;
    private GameObject mS1;
    private UILabel mContentLabel;
    private UILabel mContentLabelNums;
    private UIFont mUIFont;
    private GameObject mGenerals0;
    private GameObject mNowGodWill;
    private UICenterOnChild mUICenterOnChild;
    private JALTENORImageButton mBtnFree;
    private JALTENORImageButton mBtnGold;
    private UICenterOnChild mDragSlider;
    /// <summary>
    /// Row counter used while ColneRankingList runs: names and vertically places each row, and is
    /// reset to 0 at the end of every call.
    /// </summary>
    private int NowID;
    private GameObject cntentLabel;
    private GameObject contentLabelNums;
    /// <summary>
    /// Count of cards cloned so far; it sets each card's x offset and is never reset, so a repeated
    /// CloneGodWill call would place its cards after the earlier ones.
    /// </summary>
    private int GodWillNums;
    /// <summary>
    /// Seconds left until the free draw; OnSecondFunction counts it down to -1, where it stays
    /// until it is reassigned.
    /// </summary>
    private int mFreeCountdown;
    /// <summary>
    /// Seconds left in the activity; a negative value ends the timer and disables both draw
    /// buttons.
    /// </summary>
    private Int64 mActivityCountdown;
    /// <summary>
    /// Only true lets BtnFree send a request; set when the free countdown reaches zero and cleared
    /// after a successful free draw or when the activity ends.
    /// </summary>
    private bool isFreeCountdown = false;
    //默认属性
    private PublicClass.GodWillRecruitReturnInitData mGodWillRecruitReturnInitData = new PublicClass.GodWillRecruitReturnInitData();
    private List<PublicClass.GodWillTopData> mGodWillTopDataList = new List<PublicClass.GodWillTopData>();
    /// <summary>
    /// Caches the localized prompt after its first lookup so SetInfo can reuse it when filling in
    /// the count.
    /// </summary>
    private string str1 = string.Empty;
    /// <summary>
    /// Keyed by row index; an index is only added when missing, so each key keeps the first row
    /// object stored under it.
    /// </summary>
    Dictionary<int, GameObject> RankingDic = new Dictionary<int, GameObject>();

    #region Unity生命周期

    protected override void OnStart()
    {
        base.OnStart();
        if(DebugLogSwitch)
            Logger.Log2("HRSceneGodWill OnStart");
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        this.StopAllCoroutines();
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
    /// <summary>
    /// refresh ui data every frame
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }
    /// <summary>
    /// initialize scene path,should implemented in sub classes
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/MysteryShop/PanelGodWill.prefab");
    }
    /// <summary>
    /// initialize scene message data, should implemented in sub classes
    /// </summary>
    protected override void OnInitMsgData()
    {
        // The registered names have to exist before the init request goes out, because the reply
        // comes back under "ReturnGodWillInit".
        base.OnInitMsgData();

        RegisterMessage();
        // The waiting overlay stays up until ReturnGodWillInit hides it.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicMysteryShop.GetInstance().SendGodWillInit("ReturnGodWillInit");
    }
    /// <summary>
    /// initialize scene data
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        //data init
        if (mUI != null)
        {
            // Initata reads mGodWillRecruitReturnInitData, so the countdowns and reward texts it
            // sets come from what ReturnGodWillInit stored before this point.
            Initata(mUI);
            // Every child with a BoxCollider, including the cards' Texture objects, routes its
            // clicks into DealClickUIButton through OnClickUIButton, which tells them apart by
            // object name.
            BoxCollider[] arr = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider item in arr)
            {
                UIEventListener UIEventListener = UIEventListener.Get(item.gameObject);
                UIEventListener.onClick = ClickUIButton;
            }
        }
    }
    /// <summary>
    /// press the button
    /// </summary>
    void OnPress()
    {

    }
    #endregion

    #region 初始化

    /// <summary>
    /// register message notification to center
    /// </summary>
    private void RegisterMessage()
    {
        //监听 神将招募资料初始化回复
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGodWillInit");
        //监听 神将招募资料更新
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGodWillInits");
        //监听 神将招募排名列表
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGodWillRanking");
        //监听 货币数据刷新
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");
        //监听 神将招募结果
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnLotteryResults");
        //监听 关闭S1Cgukd层
        NotificationCenter.DefaultCenter().AddObserver(this, "DestoryS1Cgukd");
        //监听 监听金币值刷新
        NotificationCenter.DefaultCenter().AddObserver(this, "SetGoldNums");
        //监听 活动强制刷新
        NotificationCenter.DefaultCenter().AddObserver(this, "Returnfreash");
    }
    #endregion

    #region 按钮回调

    /// <summary>
    /// 回复神将招募资料初始化
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnGodWillInit(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // Marks the message stage as finished; the data is copied on the next line.
        SetMsgOverFlag(true);
        mGodWillRecruitReturnInitData = HRLogicMysteryShop.GetInstance().GetGodWillRecruitReturnInitData();
    }
    /// <summary>
    /// 回复神将招募资料更新
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnGodWillInits(Notification ev)
    {
        mGodWillRecruitReturnInitData = HRLogicMysteryShop.GetInstance().GetGodWillRecruitReturnInitData();
        // After a free draw the free countdown restarts from the server value; after a gold draw
        // the running countdown is kept.
        if (mReturnLotteryResults == 1)
        {
            mFreeCountdown = mGodWillRecruitReturnInitData.FreeCountdown;
        }
        SetInfo();
        ColneRankingList();
    }
    /// <summary>
    /// 回复神将招募活动强制刷新
    /// </summary>
    /// <param name="ev"></param>
    private void Returnfreash(Notification ev)
    {
        // Takes the list kept by the shop logic rather than copying the notification's payload.
        mGodWillTopDataList = HRLogicMysteryShop.GetInstance().mGodWillTopDataList;
        // A forced refresh clears the old ranking rows before rebuilding
        // them.
        PublicFunction.DestoryTargeAllChildren(mS1);
        ColneRankingList();
    }
    /// <summary>
    /// 回复神将招募排名
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnGodWillRanking(Notification ev)
    {
        mGodWillTopDataList = HRLogicMysteryShop.GetInstance().mGodWillTopDataList;
        ColneRankingList();
    }
    /// <summary>
    /// 回复神将招募结果
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnLotteryResults(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // A Result of 0 counts as success; for any other value only the waiting overlay is hidden.
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            if (mReturnLotteryResults == 1)
            {
                // Blocks another free draw until OnSecondFunction sees the countdown reach zero
                // again.
                isFreeCountdown = false;
            }
            HRLogicCombat.GetInstance().ShowGetEffect(5,"GetGodReturn");
            // The current open scene list is passed along with the two new scenes so the scene
            // manager can open the effect and result panels over what is already showing.
            List<GTScene> openSceneList = GTSceneManager.GetInstance().GetOpenSceneList();
            List<Type> openTypeList = new List<Type>();
            List<PANELTYPE> panelTypeList = new List<PANELTYPE>();
            openTypeList.Add(typeof(HRSceneGetEffect)); panelTypeList.Add(PANELTYPE.PanelBoxNoEffect);
            openTypeList.Add(typeof(HRSceneGodWillRecruitReturn)); panelTypeList.Add(PANELTYPE.PanelBoxNoEffect);
            GTSceneManager.GetInstance().ShowScene(openTypeList, panelTypeList, openSceneList, false);
        }
    }
    /// <summary>
    /// 销毁S1
    /// </summary>
    /// <param name="ev"></param>
    private void DestoryS1Cgukd(Notification ev)
    {
    }
    private void Initata(GameObject ui)
    {
        // Looks up every widget by a fixed path under this object; a changed prefab path makes the
        // lookup fail, and several of these fields are then used without a null check.
        mItemsRold = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelGodWill/PanelRoleMove/Items").gameObject;
        //拿到UI文本
        mFreeTime = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/FreeTime");
        mGoldNums = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/GoldNums");
        mNumber = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/Number");
        mGold = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/Gold");
        mRanking = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/Ranking");
        mIntegral = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/Integral");
        mN01 = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/N01");
        mN02 = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/N02");
        mN03 = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/N03");
        mN04 = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/N04");
        mContentLabel = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/CenterButtomS/PanelMove/Items/ContentLabel");
        mContentLabelNums = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/CenterButtomS/PanelMove/Items/ContentLabel/ContentLabelNums");
        mS1 = PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelGodWill/CenterButtomS/PanelMove/Items/S1").gameObject;
        mGenerals0 = PublicFunction.GetComponentByLocalPath<Transform>(this.gameObject, "PanelGodWill/PanelRoleMove/Items/Generals0").gameObject;
        mActivityTime = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterTop/ActivityTimeTitle/ActivityTime");
        mActivityTimeCount = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelGodWill/PanelFront/CenterTop/ActivityTimeCountTitle/ActivityTimeCount");
        mBtnFree = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/BtnFree");
        mBtnGold = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(this.gameObject, "PanelGodWill/PanelFront/CenterButtom/BtnGold");

        // The template row's font is cached and then cleared on the template below;
        // ColneRankingList gives the cached font back to each clone.
        mUIFont = mContentLabel.bitmapFont;
        mDragSlider = PublicFunction.GetComponentByLocalPath<UICenterOnChild>(this.gameObject, "PanelGodWill/PanelRoleMove/Items");
        
        // The ranking reply arrives as "ReturnGodWillRanking" and fills the list through
        // ColneRankingList.
        HRLogicMysteryShop.GetInstance().SendGodWillRank("ReturnGodWillRanking");
        // Calls OnSecondFunction at once and then every second, until it cancels itself when the
        // activity ends.
        InvokeRepeating("OnSecondFunction", 0.0f, 1);
        mFreeCountdown = mGodWillRecruitReturnInitData.FreeCountdown;
        mActivityCountdown = mGodWillRecruitReturnInitData.Countdown;
        mContentLabel.bitmapFont = null;
        mContentLabelNums.bitmapFont = null;
        // This component lives on the same Items object as mDragSlider, so both fields point at
        // one UICenterOnChild.
        mUICenterOnChild = mItemsRold.GetComponent<UICenterOnChild>();
        if (mActivityTime != null)
        {
            mActivityTime.text = mGodWillRecruitReturnInitData.AcitvityTime;
        }
        if (mN01 != null)
        {
            mN01.text = PLocalization.Localize("UIGodWillContentNo1");
            string str = string.Empty;
            // TryGetValue sets str to null when the key is missing, and Replace with a null new
            // value deletes "{0}", so the text is shown with no reward value.
            mGodWillRecruitReturnInitData.Reward.TryGetValue(1, out str);
            mN01.text = mN01.text.Replace("{0}", str);
        }
        if (mN02 != null)
        {
            mN02.text = PLocalization.Localize("UIGodWillContentNo2");
            // Each label after the first is stacked under the previous one: y = previous y minus
            // (previous height + 10). For example, N01 at y 0 with height 40 puts N02 at y -50.
            mN02.transform.localPosition = new Vector3(mN02.transform.localPosition.x, mN01.transform.localPosition.y - (mN01.localSize.y + 10), mN02.transform.localPosition.z);
            string str = string.Empty;
            mGodWillRecruitReturnInitData.Reward.TryGetValue(2, out str);
            mN02.text = mN02.text.Replace("{0}", str);
        }
        if (mN03 != null)
        {
            mN03.text = PLocalization.Localize("UIGodWillContentNo3");
            mN03.transform.localPosition = new Vector3(mN03.transform.localPosition.x, mN02.transform.localPosition.y - (mN02.localSize.y + 10), mN03.transform.localPosition.z);
            string str = string.Empty;
            mGodWillRecruitReturnInitData.Reward.TryGetValue(4, out str);
            mN03.text = mN03.text.Replace("{0}", str);
        }
        if (mN04 != null)
        {
            mN04.text = PLocalization.Localize("UIGodWillContentNo4");
            mN04.transform.localPosition = new Vector3(mN04.transform.localPosition.x, mN03.transform.localPosition.y - (mN03.localSize.y + 10), mN04.transform.localPosition.z);
            string str = string.Empty;
            mGodWillRecruitReturnInitData.Reward.TryGetValue(21, out str);
            mN04.text = mN04.text.Replace("{0}", str);
        }
        SetInfo();
        // Cards are built once, here; later data updates refresh only texts and the ranking.
        CloneGodWill();
    }

    /// <summary>
    /// Fills the currency, remaining-count, rank and score labels from the latest data, then sets
    /// the shared main UI frame state for this panel.
    /// </summary>
    private void SetInfo()
    {
        if (mGold != null)
        {
            mGold.text = PLocalization.Localize("UIGodWillContentRanking3");
            mGold.text = mGold.text.Replace("{0}", HRLogicRole.GetInstance().GetMainRoleGoldString());
        }
        if (mNumber != null)
        {
            // A positive count fills the cached prompt, zero shows a different prompt, and a
            // negative count leaves the label unchanged.
            int num = HRLogicMysteryShop.GetInstance().mAlsoNum;
            if (num > 0)
            {
                if (str1 == string.Empty)
                {
                    str1 = PLocalization.Localize("UIGodWillRecruitReturnLabelPrompt1");
                }
                mNumber.text = str1.Replace("{0}", num.ToString());
            }
            else if(num == 0 )
            {
                mNumber.text = PLocalization.Localize("UIGodWillRecruitReturnLabelPrompt");
            }
        }
        if (mRanking != null)
        {
            mRanking.text = PLocalization.Localize("UIGodWillContentRanking1");
            mRanking.text = mRanking.text.Replace("{0}", mGodWillRecruitReturnInitData.Ranking.ToString());
        }
        if (mIntegral != null)
        {
            mIntegral.text = PLocalization.Localize("UIGodWillContentRanking2");
            mIntegral.text = mIntegral.text.Replace("{0}", mGodWillRecruitReturnInitData.Integral.ToString());
        }


        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(false);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        HRLogicMainUI.GetInstance().SetScrollBarState(null);

        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);

        HRLogicMainUI.GetInstance().SetTopTitleState(string.Empty);
        HRLogicMainUI.GetInstance().SetBottomTextState(string.Empty);
        // The left and right bottom buttons are wired to ClickBtnLeftState and ClickBtnRightState.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ClickBtnLeftState);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ClickBtnRightState);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
        HRLogicMainUI.GetInstance().ShowPublicScene();
        HRLogicMainUI.GetInstance().SetTopButtonState(null);
        // SetGoldNums does not use its notification argument, so null is passed for a direct
        // refresh.
        SetGoldNums(null);
    }

    /// <summary>
    /// Shows the gold price when the free-of-charge value is 0, otherwise a localized text in its
    /// place.
    /// </summary>
    private void SetGoldNums(Notification ev)
    {
        if (mGoldNums != null)
        {
            if (HRLogicMysteryShop.GetInstance().mGoldFreeOfCharge == 0)
            {
                mGoldNums.text = mGodWillRecruitReturnInitData.NeedGold.ToString();
            }
            else 
            {
                mGoldNums.text = PLocalization.Localize("UIGodWillFreeExtraction3");
            }
        }
    }

    private void ColneRankingList()
    {
        // Adds one cloned label row under S1 for each ranking entry. Rows already under S1 are
        // removed first, so a repeated call does not add a second set of rows.
        PublicFunction.DestoryTargeAllChildren(mS1);
        for (int i = 0,j = mGodWillTopDataList.Count; i < j;i++ )
        {
            // Each row is a copy of the template label with its ContentLabelNums child, so its
            // layout and style follow the template.
            cntentLabel = (GameObject)UnityEngine.Object.Instantiate(mContentLabel.gameObject);
            Transform[] arr = cntentLabel.GetComponentsInChildren<Transform>(true);

            // If more than one descendant has that name, the last match is used.
            foreach (Transform item in arr)
            {
                if (item.gameObject.name == "ContentLabelNums")
                {
                    contentLabelNums = item.gameObject;
                }
            }
            cntentLabel.name = NowID.ToString(); 
            cntentLabel.transform.parent = mS1.transform;
            cntentLabel.transform.localScale = mContentLabel.transform.localScale;
            cntentLabel.transform.localEulerAngles = mContentLabel.transform.localEulerAngles;

            // Puts the number label directly under its row, even if it had been nested deeper in
            // the copy.
            contentLabelNums.transform.parent = cntentLabel.transform;
            contentLabelNums.transform.localEulerAngles = mContentLabelNums.transform.localEulerAngles;
            contentLabelNums.transform.localScale = mContentLabelNums.transform.localScale;

            UILabel contentLabelText = cntentLabel.GetComponent<UILabel>();
            UILabel contentLabelInts = contentLabelNums.GetComponent<UILabel>();
            contentLabelText.bitmapFont = mUIFont;
            contentLabelInts.bitmapFont = mUIFont;
            contentLabelText.text = mGodWillTopDataList[i].Ranking + "." + mGodWillTopDataList[i].Name;
            contentLabelInts.text = mGodWillTopDataList[i].Integral.ToString();
            contentLabelInts.enabled = true;

            // Rows go down by 25 units from y -12, so row 0 sits at -12, row 1 at -37 and row 2 at
            // -62.
            cntentLabel.transform.localPosition = new Vector3(-94, -12 - NowID *25, 0);
            contentLabelNums.transform.localPosition = new Vector3(180, 3, 0);
            if (!RankingDic.ContainsKey(i))
            {
                RankingDic.Add(i, cntentLabel);
            }
            NowID ++;

        }
        // Resetting here lets the next rebuild start naming and placing rows from zero.
        NowID = 0;
    }

    /// <summary>
    /// Clones the Generals0 template once per Military entry into the same parent, spaced 750 units
    /// apart on x, so card i sits at x = 750 * i on the first build.
    /// </summary>
    private void CloneGodWill()
    {
        for (int i = 0,j = mGodWillRecruitReturnInitData.Military.Count; i < j; i++)
        {
            GameObject mgod = null;
            mgod = (GameObject)UnityEngine.Object.Instantiate(mGenerals0.gameObject);
            mgod.transform.parent = mGenerals0.transform.parent;
            mgod.transform.localEulerAngles = mGenerals0.transform.localEulerAngles;
            mgod.transform.localScale = Vector3.one;
            // The index stored as the name is how OnGodWillPress maps a centered card back to its
            // Military entry.
            mgod.name = i.ToString();
            mgod.transform.localPosition = new Vector3(0 + (750 * GodWillNums), 95, 0);

            UITexture conditionSprite = PublicFunction.GetComponentByLocalPath<UITexture>(mgod.gameObject, "TextureAll/Texture");
            UISprite starSprite = PublicFunction.GetComponentByLocalPath<UISprite>(mgod.gameObject, "GroupStarSprite");
            UILabel lebleText = PublicFunction.GetComponentByLocalPath<UILabel>(mgod.gameObject, "RoleLabelName");
            UISprite spritebk = PublicFunction.GetComponentByLocalPath<UISprite>(mgod.gameObject, "TextureAll/Bk");
            UISprite spriteCamp = PublicFunction.GetComponentByLocalPath<UISprite>(mgod.gameObject, "SpriteCamp");
            SelfGeneralsGodWill mSelfGeneralsGodWill = PublicFunction.GetComponentByLocalPath<SelfGeneralsGodWill>(mgod.gameObject, "TextureAll/Texture");

            int texID = HRLogicTips.GetInstance().GetPropsImageIDForID(mGodWillRecruitReturnInitData.Military[i].GeneralId, 1);
            HRSceneManager.GetInstance().SetPublicCardImage(conditionSprite, texID);
            HRSceneManager.GetInstance().SetGeneralCardPanel(spritebk , mGodWillRecruitReturnInitData.Military[i].Quality);
            if (lebleText != null)
            {
                lebleText.text = mGodWillRecruitReturnInitData.Military[i].Name;
            }
            if (starSprite != null)
            {
                // Height grows with the star count at 32 per star; for example, 3 stars gives a 32
                // by 96 sprite.
                starSprite.SetDimensions(32, mGodWillRecruitReturnInitData.Military[i].Star * 32);
            }
            if (mSelfGeneralsGodWill != null)
            {
                mSelfGeneralsGodWill.GeneralID = mGodWillRecruitReturnInitData.Military[i].GeneralId;
                mSelfGeneralsGodWill.PrivateGeneralID = mGodWillRecruitReturnInitData.Military[i].Id;
            }
            HRSceneManager.GetInstance().SetPublicCampType(spriteCamp, mGodWillRecruitReturnInitData.Military[i].Camp);
            UIEventListener UIEventListener = UIEventListener.Get(conditionSprite.gameObject);
            // The press handler sits on the card's texture, which is also the object named
            // "Texture" that DealClickUIButton sends to ClickTexture.
            UIEventListener.onPress = OnGodWillPress;
            GodWillNums++;
        }
        // The template is hidden so only the clones show, and it is renamed "0", the same name as
        // the first clone.
        mGenerals0.SetActive(false);
        mGenerals0.name = 0 + "";
    }

    private void OnGodWillPress(GameObject obj, bool state)
    {
        if ( state)
        {

        }
        else
        {
            // On release the centering component is switched off and on; NGUI's UICenterOnChild
            // recenters when enabled, so the strip snaps to the nearest card.
            mDragSlider.enabled = false;
            mDragSlider.enabled = true;
        }
         
        // Only reacts when the centered card has changed since the last press.
        if (mUICenterOnChild != null && mUICenterOnChild.centeredObject != mNowGodWill)
        {
            mNowGodWill = mUICenterOnChild.centeredObject;
            int _num = 0;
            // The card name is parsed back to its Military index; a name that fails to parse gives
            // index 0.
            int.TryParse(mNowGodWill.name,out _num);
            GroupStarSprite(mGodWillRecruitReturnInitData.Military[_num].Star);
        }
    }

    private void GroupStarSprite(int num)
    {


    }
    #endregion

    #region 每秒执行方法
    /// <summary>
    /// 每秒执行方法
    /// </summary>
    void OnSecondFunction()
    {
        // Free countdown: positive values tick down and show the time; at exactly 0 it drops to
        // -1, shows the free-ready text and allows a free draw; below 0 nothing further happens.
        if (mFreeCountdown > 0)
        {
            mFreeCountdown--;
            string fT = PublicFunction.TransTimeSecondIntToString(mFreeCountdown);
            mFreeTime.text = fT;
        }
        else if (mFreeCountdown == 0)
        {
            mFreeCountdown--;
            mFreeTime.text = PLocalization.Localize("UIGodWillFreeExtraction1");
            isFreeCountdown = true;
        }
        // Activity countdown takes one extra tick to close: from 1 it shows 0, the next tick only
        // moves it to -1, and the tick after that runs the closing branch.
        if (mActivityCountdown > 0)
        {
            mActivityCountdown--;
            string fT = PublicFunction.TransTimeSecondIntToString(mActivityCountdown);
            mActivityTimeCount.text = "[b]" + fT;
        }
        else if (mActivityCountdown == 0)
        {
            mActivityCountdown--;
        }
        else
        {
            mActivityTimeCount.text = PLocalization.Localize("UIGodWillFreeExtraction2");
            // After closing, both buttons are disabled, the free draw is blocked, the free timer
            // text is hidden and the repeating call is cancelled, so this branch runs once.
            mBtnFree.currentType = JALTENORImageButton.BTNTYPE.Disabled;
            mBtnGold.currentType = JALTENORImageButton.BTNTYPE.Disabled; 
            isFreeCountdown = false;
            mFreeTime.gameObject.SetActive(false);
            CancelInvoke("OnSecondFunction");
        }
    }
    #endregion

    #region 按钮事件处理
    private void DealClickUIButton(GameObject click)
    {
        if (click.name.Equals("BtnInstructions"))
        {
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneGllodWillExplain), PANELTYPE.PanelBox);
        }
        else if (click.name.Equals("BtnFree"))
        { 
            if(isFreeCountdown == true )
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                // Recorded before sending so the reply handlers know this was a free draw.
                mReturnLotteryResults = 1;
                HRLogicMysteryShop.GetInstance().SendGodWillFree("ReturnLotteryResults");
            }
            else
            {
                // A free click before the countdown ends, or after the activity ends, only shows a
                // warning.
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIGodWillViewError"));
            }
        }
        else if (click.name.Equals("BtnGold"))
        {
            mReturnLotteryResults = 0;
            // When gold is short, nothing is sent from here and the waiting overlay is not shown.
            if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(mGodWillRecruitReturnInitData.NeedGold))
            {
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                HRLogicMysteryShop.GetInstance().SendGodWillGold("ReturnLotteryResults");
            }
        }
        else if (click.name.Equals("Texture"))
        {
            ClickTexture(click);
        }
    }

    private void ClickTexture(GameObject click)
    {
        // Only card textures carry this component; a "Texture" click on anything else does
        // nothing.
        SelfGeneralsGodWill _comp = click.GetComponent<SelfGeneralsGodWill>();
        if (_comp != null)
        {
            HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Activity, _comp.GeneralID, 0);
        }
    }

    private void ClickBtnLeftState(GameObject click)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneReward), PANELTYPE.PanelBoxNoEffect, true);
    }

    private void ClickBtnRightState(GameObject click)
    {
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true);
        // Tells the home scene to refresh after switching to it.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }
    #endregion
}
