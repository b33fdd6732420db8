/*
 * Builds the sell screen for generals. InitList filters the logic's general list and clears the
 * sell tick on every kept entry through ChangeMainMilitaryGeneralId, then hands the result to the
 * wrap content. ClickItem flips one tick with the same call, and RefreshSellText sums the ticked
 * entries for the bottom line. ClickSell turns the ticked entries into MainSellData, stores them
 * and the sign on the logic, and opens the tip scene. The list is rebuilt on refresh and when the
 * sell reply arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// 出售武将
/// Lists the generals that may be sold (not in the line-up, not the main hero). Tapping a card
/// ticks it; Sell hands the ticked ones to the sell tip (sign 1), whose success comes back as
/// "ReturnMilitaryGeneralSellGoods".
/// </summary>
public class HRSceneMilitaryGeneralSell : GTScene
{
    /// <summary>
    /// The scroll view is handed to the main UI's scroll bar. Both fields stay null when mUI is
    /// null, and InitList then skips the wrap step.
    /// </summary>
    private UIScrollView mUIScrollView;
    private JALTENORWrapContent mWrap;
    private List<PublicClass.MilitaryGeneralData> mListSellData = new List<PublicClass.MilitaryGeneralData>();

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        StopAllCoroutines();
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        InitList();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MilitaryGeneral/PanelMilitaryGeneralSell.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // No request is needed before this scene can build, so message loading ends at once and
        // the observer is added right after.
        SetMsgOverFlag(true);
        RegisterMessage();
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            mUIScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove");
            mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove/Items");

            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(false);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIMilitaryGeneralSell1"));
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ClickReturn);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ClickHome);
            // The center button is the sell button and is shown whatever the tick count; an empty
            // choice is caught in ClickSell.
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize("UIMilitaryChooseGeneralTipsWhithSellb"), ClickSell);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            InitList();
        }
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMilitaryGeneralSellGoods");
    }

    /// <summary>
    /// The sold generals are gone from the logic's list, so the list is built again.
    /// </summary>
    private void ReturnMilitaryGeneralSellGoods(Notification ev)
    {
        InitList();
    }

    /// <summary>
    /// Ticks are kept on the logic's data (SellChoose), so a rebuilt list starts with none.
    /// </summary>
    private void InitList()
    {
        mListSellData.Clear();
        foreach (PublicClass.MilitaryGeneralData data in HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData(1, 1))
        {
            // Only non-null entries with GeneralBattle 0 are kept, and the two GeneralId values
            // checked here are never listed.
            if (data != null && data.GeneralBattle == 0 && data.GeneralId != 99999 && data.GeneralId != 99998)
            {
                // Passing false clears this general's tick. ClickItem uses the same call with the
                // flipped value.
                HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainMilitaryGeneralId(false, data.Id);
                mListSellData.Add(data);
            }
        }
        if (mWrap != null)
        {
            mWrap.maxNum = mListSellData.Count;
            mWrap.first = 0;
            mWrap.updateItemCallback = InitItem;
            mWrap.clickCallback = ClickItem;
            // first 0 and Reset start the list from its top after every rebuild.
            mWrap.Reset(false, true);
        }
        // The bottom text is refreshed last, after the ticks are cleared, so it starts from zero
        // chosen.
        RefreshSellText();
    }

    private void RefreshSellText()
    {
        int num = 0;
        int price = 0;
        // Example: ticked generals worth 120 and 80 give num 2 and price 200; unticked ones add
        // nothing.
        foreach (PublicClass.MilitaryGeneralData data in mListSellData)
        {
            if (data.SellChoose)
            {
                num++;
                price += data.Vaule;
            }
        }
        // The placeholders are filled with Replace. {0} is the chosen count, {1} is the total of
        // all generals the logic holds (not only the sellable ones), and {2} is the capacity. The
        // price text is appended after two spaces.
        HRLogicMainUI.GetInstance().SetBottomTextState(PLocalization.Localize("UIMilitaryChooseGeneralSellByToHave")
            .Replace("{0}", num.ToString())
            .Replace("{1}", HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetListMilitaryGeneralData().Count.ToString())
            .Replace("{2}", HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralTreasureCapacityMaxNum().ToString())
            + "  " + PLocalization.Localize("UIMilitaryGeneralStrengthenMainTextWithCheng2").Replace("{0}", price.ToString()));
    }

    private void InitItem(GameObject item, int index)
    {
        PublicClass.MilitaryGeneralData data = mListSellData[index];
        // The row is named by its index, which ClickItem parses back from the card's parent.
        item.name = index.ToString();
        UISprite btnGoods = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnGoodsData");
        UISprite spriteCase = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteGoodsCase");
        HRSceneManager.GetInstance().SetPublicIconImage(data.GeneralId, btnGoods, data.IconImageID, spriteCase, data.Quality, true);
        UILabel labelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
        if (labelName != null)
        {
            labelName.text = data.Name;
        }
        UILabel labelLv = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelLv");
        if (labelLv != null)
        {
            labelLv.text = PLocalization.Localize("UIPublicStringLevelText").Replace("{0}", data.Lv.ToString());
        }
        UILabel labelPrice = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelPrice");
        if (labelPrice != null)
        {
            labelPrice.text = data.Vaule.ToString();
        }
        UISprite spriteHook = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteHook");
        if (spriteHook != null)
        {
            // The hook sprite mirrors the entry's tick, so a redrawn row keeps its state.
            spriteHook.enabled = data.SellChoose;
        }
    }

    private void ClickItem(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        // Only the card button toggles; other clicks in the row are ignored.
        if (click.name.Equals("BtnGoodsData"))
        {
            int index = 0;
            // If the name does not parse, or the index is at or past the list count, the ticks
            // stay unchanged.
            if (int.TryParse(click.transform.parent.name, out index) && index < mListSellData.Count)
            {
                PublicClass.MilitaryGeneralData data = mListSellData[index];
                // The hook and the bottom text are then read from data.SellChoose, so they show
                // whatever this call left on the entry.
                HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().ChangeMainMilitaryGeneralId(!data.SellChoose, data.Id);
                UISprite spriteHook = PublicFunction.GetComponentByLocalPath<UISprite>(click.transform.parent.gameObject, "SpriteHook");
                if (spriteHook != null)
                {
                    spriteHook.enabled = data.SellChoose;
                }
                RefreshSellText();
            }
        }
    }

    private void ClickSell(GameObject obj)
    {
        List<PublicClass.MainSellData> sellList = new List<PublicClass.MainSellData>();
        foreach (PublicClass.MilitaryGeneralData data in mListSellData)
        {
            if (data.SellChoose)
            {
                PublicClass.MainSellData sell = new PublicClass.MainSellData();
                sell.Id = data.Id;
                sell.GoodsId = data.GeneralId;
                sell.Lv = data.Lv;
                // Each general is sold as a single unit at its own Vaule.
                sell.Num = 1;
                sell.Price = data.Vaule;
                sellList.Add(sell);
            }
        }
        if (sellList.Count > 0)
        {
            // The list and the sign are both set on the logic before the tip scene is opened.
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellDataList(sellList);
            HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().SetSellSign(1);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneralSellTip), PANELTYPE.PanelBox, false, null, false);
        }
        else
        {
            // With nothing ticked, no tip opens and only the warning text appears.
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIMilitaryGeneralSell2"));
        }
    }

    private void ClickReturn(GameObject obj)
    {
        // Goes back to the general screen rather than home.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMilitaryGeneral), PANELTYPE.PanelBoxNoEffect, true, null, true);
    }

    private void ClickHome(GameObject obj)
    {
        // Any running novice guide is closed before home opens, and home is then told to refresh.
        HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, null, true);
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnRefreshHomeScene");
    }
}
