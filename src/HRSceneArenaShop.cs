/*
 * Builds the arena exchange shop: a grid of item tiles from HRLogicArena's props list, the current
 * Popular balance, and the shared main-UI chrome with three top tabs. InitData configures
 * HRLogicMainUI, clones one tile per entry and then resets the scroll view. A tile's BtnBuy checks
 * that purchases remain and that the bag is not full, then opens HRSceneArenaBuy and hands it the
 * tile's "ID_Num" name and object. Role-data and exchange notifications refresh the balance label,
 * and the Athletics and Ranking tabs open HRSceneArena with different OpenFromOther flags.
 */
using System.Collections.Generic;
using ZalveFen;
using UnityEngine;

/// <summary>
/// 竞技场商店界面
/// </summary>
public class HRSceneArenaShop : GTScene
{

    private GameObject mItem;
    private UILabel mLabelPrestige;
    private UILabel mLabelGirl;
    /// <summary>
    /// Counts clicks on the girl sprite; the text starts changing from the fourth click.
    /// </summary>
    private int mClickGirlNum = 0;
    private UISprite mSprite;
    /// <summary>
    /// Width of the price label, used as the sprite's x offset.
    /// </summary>
    private float mSpriteX;

    /// <summary>
    /// List reference taken from HRLogicArena; tile order follows it.
    /// </summary>
    List<PublicClass.ArenaPropsInfo> mArenaPropsInfo = new List<PublicClass.ArenaPropsInfo>();


    protected override void OnStart()
    {
        base.OnStart();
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

        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/Arena/PanelArenaShop.prefab");
    }

    protected override void OnInitMsgData()
    {
        RegisterMessage();

        base.OnInitMsgData();

        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        

        if (mUI != null)
        {
            InitData();
        }
    }

    void RegisterMessage()
    {
        // Both messages are handled by the methods of the same names below.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArenaExchange");
    }

    void ReturnAutoRefreshRoleData(Notification ev)
    {
        // The payload is an int naming which role field changed; only the Popular case updates
        // this scene.
        PublicClass.ROLEDATATYPE tType = (PublicClass.ROLEDATATYPE)(int)ev.data;
        switch (tType)
        {
            case PublicClass.ROLEDATATYPE.Popular:
                mLabelPrestige.text = string.Format(PLocalization.Localize("UIArenaLabelNowPrestige"), HRLogicRole.GetInstance().GetMainRoleData().Popular.ToString());
                break;
        }
    }

    void ReturnArenaExchange(Notification ev)
    {
        ResultData tResult = (ResultData)ev.data;

        // Only a zero Result refreshes the balance; the Detail message is shown for every reply.
        if (tResult != null && tResult.Result == 0)
        {
            mLabelPrestige.text = string.Format(PLocalization.Localize("UIArenaLabelNowPrestige"), HRLogicRole.GetInstance().GetMainRoleData().Popular.ToString());

        }
        HRSceneManager.GetInstance().AddDisplayWarmingText(tResult.Detail);
    }


    void InitData()
    {
        mArenaPropsInfo = HRLogicArena.GetInstance().GetArenaPropsInfoList;
        // The template tile is hidden and kept as the source for clones.
        mItem = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove/Items/Item").gameObject;
        mItem.SetActive(false);

        mLabelPrestige = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorTop/PanelContent/LabelPrestige");
        mLabelGirl = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "AnchorTop/PanelContent/LabelGirl");
        mSprite = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "AnchorTop/PanelContent/LabelPrestige/Sprite");

        mLabelPrestige.text = string.Format(PLocalization.Localize("UIArenaLabelNowPrestige"), HRLogicRole.GetInstance().GetMainRoleData().Popular.ToString());
        mLabelGirl.text = PLocalization.Localize("UIArenaShopLabelGirl1");

        UIScrollView tUIScrollView = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove").GetComponent<UIScrollView>();

        // Places the sprite just after the price label, offset by the label's width.
        mSpriteX = mLabelPrestige.width;

        mSprite.transform.localPosition = new Vector3(mSpriteX, 0, 0);

        // 屏蔽主界面
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);

        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);// 左右箭头
        HRLogicMainUI.GetInstance().SetScrollBarState(null);      // 滑动条
        HRLogicMainUI.GetInstance().SetTopLineState(true);        // 顶部灰线
        HRLogicMainUI.GetInstance().SetTopTitleState(null);       // 上方左侧显示标题的状态
        // Three tabs in the order Athletics, Ranking, Exchange; Exchange, whose callback does
        // nothing here, is Downed, and the other two are Normal.
        List<PublicClass.LabButtonData> tLabButtonDataList = new List<PublicClass.LabButtonData>();
        PublicClass.LabButtonData tDataAthletics = new PublicClass.LabButtonData();
        tDataAthletics.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        tDataAthletics.ClickCallback = DealClickAthletics;
        tDataAthletics.BtnName = PLocalization.Localize("UIArenaLabelAthletics");
        PublicClass.LabButtonData tDataRanking = new PublicClass.LabButtonData();
        tDataRanking.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        tDataRanking.ClickCallback = DealClickRanking;
        tDataRanking.BtnName = PLocalization.Localize("UIArenaLabelRanking");
        PublicClass.LabButtonData tDataExchange = new PublicClass.LabButtonData();
        tDataExchange.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        tDataExchange.ClickCallback = DealClickExchange;
        tDataExchange.BtnName = PLocalization.Localize("UIArenaLabelExchange");
        tLabButtonDataList.Add(tDataAthletics);
        tLabButtonDataList.Add(tDataRanking);
        tLabButtonDataList.Add(tDataExchange);
        HRLogicMainUI.GetInstance().SetTopButtonState(tLabButtonDataList); // 顶部标签按钮
        HRLogicMainUI.GetInstance().SetBottomTextState(null);      // 底部文本内容
        // The bottom buttons are passed DealClickUIButton, so their clicks reach the same handler
        // as the tiles.
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", DealClickUIButton);     // 底部左侧按钮
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", DealClickUIButton);   // 底部右侧按钮
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "[b]确定", DealClickUIButton);   // 底部中间按钮
        HRLogicMainUI.GetInstance().ShowPublicScene();

        // The tiles must exist before the scroll view resets, so that its bounds include all of
        // them.
        CreateCommodity();

        tUIScrollView.restrictWithinPanel = true;
        tUIScrollView.ResetPosition();

    }

    void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
            Debug.Log("Click=" + click.name);

        if (click.name.Equals("BtnSpriteGirl"))
        {
            mClickGirlNum++;

            // Clicks 1 to 3 keep the first line; from click 4, each click picks a key from
            // UIArenaShopLabelGirl1 to UIArenaShopLabelGirl5, since the int overload of
            // Random.Range excludes its upper bound of 6.
            if (mClickGirlNum > 3)
            {
                int tNum = 0;
                tNum = Random.Range(1, 6);
                mLabelGirl.text = PLocalization.Localize(string.Format("UIArenaShopLabelGirl{0}", tNum));
            }
        }
        else if (click.name.Equals("BtnBuy"))
        {
            int tID = 0;
            int tNum = 0;

            // The tile was named "ID_Num" in CreateCommodity; for example, "20001_5" parses to ID
            // 20001 and Num 5.
            string[] tArr = click.transform.parent.name.Split('_');
            if (!int.TryParse(tArr[0], out tID))
            {
            }

            if (!int.TryParse(tArr[1], out tNum))
            {
            }

            foreach (PublicClass.ArenaPropsInfo item in HRLogicArena.GetInstance().GetArenaPropsInfoList)
            {
                // An entry with no purchases left shows a warning and stops before the buy panel
                // opens.
                if (item.ID == tID && item.Num == tNum && item.BuyNum < 1)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArenaPropsNo"));
                    return;
                }
            }

            // When the bag is judged full, no buy panel opens.
            if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
            {
                return;
            }

            GTScene tScene = GTSceneManager.GetInstance().ShowScene(typeof(HRSceneArenaBuy), PANELTYPE.PanelBox);
            HRSceneArenaBuy tSceneMes = tScene.GetComponent<HRSceneArenaBuy>();
            // These must be set before the buy scene initialises its data, because its
            // FindChildrens and InitData read them.
            tSceneMes.GoodsInfo = click.transform.parent.name;
            tSceneMes.GoodsItem = click.transform.parent.gameObject;
        }
    }

    void DealClickAthletics(GameObject click)
    {
        // Athletics and Ranking both open HRSceneArena and differ only in the flag passed to
        // OpenFromOther.
        GTScene tScene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArena), PANELTYPE.PanelBoxNoEffect, false, this, true);
        HRSceneArena tSceneArena = (HRSceneArena)(object)tScene;
        tSceneArena.OpenFromOther(false);
    }


    void DealClickRanking(GameObject click)
    {
        GTScene tScene = HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArena), PANELTYPE.PanelBoxNoEffect, false, this, true);
        HRSceneArena tSceneArena = (HRSceneArena)(object)tScene;
        tSceneArena.OpenFromOther(true);
    }

    void DealClickExchange(GameObject click)
    {
    }

    /// <summary>
    /// 创建商品
    /// </summary>
    void CreateCommodity()
    {        
        for (int i = 0; i < mArenaPropsInfo.Count; i++)
        {
            PublicClass.ArenaPropsInfo tInfo = mArenaPropsInfo[i];
            // Clones share the template's parent, so they sit in the Items container under the
            // scrolled PanelMove.
            GameObject tItem = Instantiate(mItem) as GameObject;
            tItem.transform.parent = mItem.transform.parent;
            tItem.transform.localScale = Vector2.one;
            float tX = 0;
            float tY = 0;
            // Four columns 164 apart and rows 176 apart, starting at (-246, -18); all three
            // branches give column i % 4 and row i / 4. Example: i = 6 gives x = -246 + 2*164 = 82
            // and y = -18 - 176 = -194.
            if (i < 4)
            {
                tY = -18;
                tX = -246 + i * 164;
            }
            else if (i % 4 == 0)
            {
                tX = -246;
                tY = -18 - (i / 4) * 176;
            }
            else
            {
                int j = i / 4;
                tX = -246 + (i - 4 * j) * 164;
                tY = -18 - (i / 4) * 176;
            }
            tItem.transform.localPosition = new Vector2(tX, tY);
            // This name is the key that BtnBuy parses and that the buy scene receives as
            // GoodsInfo.
            tItem.name = string.Format("{0}_{1}", tInfo.ID, tInfo.Num);

            UILabel tLabelPrestige = PublicFunction.GetComponentByLocalPath<UILabel>(tItem, "ContentData/Sprite/LabelHonours");
            UILabel tLabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(tItem, "ContentData/LabelNum");
            UILabel tLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(tItem, "LabelName");
            UISprite tSpriteGoods = PublicFunction.GetComponentByLocalPath<UISprite>(tItem, "SpriteGoods");
            UISprite tSpriteGoodsCase = PublicFunction.GetComponentByLocalPath<UISprite>(tItem, "SpriteGoodsCase");
            UISprite tSpriteEmpty = PublicFunction.GetComponentByLocalPath<UISprite>(tItem, "SpriteSoldOut");
            UIEventListener tBuy = PublicFunction.GetComponentByLocalPath<UIEventListener>(tItem, "BtnBuy");

            // Each tile's buy button routes to DealClickUIButton, which finds the tile through the
            // button's parent.
            if (tBuy != null)
            {
                tBuy.onClick = DealClickUIButton;
            }

            if (tLabelPrestige != null)
            {
                tLabelPrestige.text = tInfo.Prestige.ToString();
            }

            if (tLabelNum != null)
            {
                // A count of 1 is left blank; larger stacks show their number.
                if (tInfo.Num != 1)
                {
                    tLabelNum.text = tInfo.Num.ToString();
                }
                else
                {
                    tLabelNum.text = string.Empty;
                }

            }

            // The ID range decides which table supplies the name and icon: 20001–24999 props,
            // 10001–17999 equipment, 60001–69999 generals. Any other ID, or a missing entry,
            // leaves the template's name and icon.
            if (tInfo.ID > 20000 && tInfo.ID <= 24999)
            {
                PublicClass.PropsData tData = HRXmlProps.GetInstance().GetPropsDataForID(tInfo.ID);
                if (tData != null)
                {
                    // The name is wrapped in NGUI colour and underline markup.
                    tLabelName.text = string.Format("[FF1493][u]{0}[/u][-]", tData.Name);
                    int tImageID = HRLogicTips.GetInstance().GetPropsImageIDForID(tData.ItemID, MakeAssetType.PropIcon);
                    HRSceneManager.GetInstance().SetPublicIconImage(tData.FinishedProductID, tSpriteGoods, tImageID, tSpriteGoodsCase, tData.Quality, true);
                }
            }
            else if (tInfo.ID > 10000 && tInfo.ID <= 17999)
            {
                PublicClass.EquipmentData tData = HRXmlEquipment.GetInstance().GetEquipmentDataforID(tInfo.ID);
                if (tData != null)
                {
                    tLabelName.text = string.Format("[FF1493][u]{0}[/u][-]", tData.EquipName);
                    int tImageID = HRLogicTips.GetInstance().GetPropsImageIDForID(tData.EquipMainId, MakeAssetType.PropIcon);
                    HRSceneManager.GetInstance().SetPublicIconImage(tData.EquipMainId, tSpriteGoods, tImageID, tSpriteGoodsCase, tData.Quality, true);
                }
            }
            else if (tInfo.ID > 60000 && tInfo.ID <= 69999)
            {
                PublicClass.MilitaryGeneralData tData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(tInfo.ID);
                if (tData != null)
                {
                    tLabelName.text = string.Format("[FF1493][u]{0}[/u][-]", tData.Name);
                    int tImageID = HRLogicTips.GetInstance().GetPropsImageIDForID(tData.GeneralId, MakeAssetType.PropIcon);
                    HRSceneManager.GetInstance().SetPublicIconImage(tData.GeneralId, tSpriteGoods, tImageID, tSpriteGoodsCase, tData.Quality, true);
                }
            }

            // The sold-out sprite is disabled when at least one purchase remains; otherwise it
            // keeps the template's state.
            if (tSpriteEmpty != null && tInfo.BuyNum >= 1)
            {
                tSpriteEmpty.enabled = false;
            }

            tItem.SetActive(true);
        }
    }
}
