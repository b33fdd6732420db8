/*
 * Builds the friend gift tab of the mail area and the shared tab strip. On entry the scene
 * registers its reply names, shows the waiting screen and asks HRLogicFriend for the friend data.
 * The "ReturnMailFriendInitData" reply only ends the wait, and InitData then reads the rows from
 * the logic's gift list. Taking one gift or all of them is a request, and its reply sends a fresh
 * list request; "ReturnMailFriendRefresh" then rebuilds the rows. Rows are named by their index,
 * which is how a tapped take button finds its gift in mListFriendGoods.
 */
using UnityEngine;
using System.Collections.Generic;
using PublicClass;
using ZalveFen;

/// <summary>
/// 邮件好友界面
/// Entry of the mail area. It lays out the four mail tabs in the main UI (friend gifts, friends,
/// messages, system mail; the other screens only clear their tab's dot) and is itself the
/// friend gift tab: the stamina friends sent, taken one by one or all at once.
/// </summary>
public class HRSceneMailFriend : GTScene
{
    /// <summary>
    /// A copy of the logic's gift list, made in InitData. Row indexes and the take button's parsed
    /// index both point into it, so it must stay the list the wrap content was last reset with.
    /// </summary>
    private List<FriendData> mListFriendGoods = new List<FriendData>();

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        StopAllCoroutines();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Mail/PanelMailVit.prefab");
    }

    protected override void OnInitMsgData()
    {
        // Observers are added before the request goes out, so a quick reply still finds this scene
        // listening.
        RegisterMessage();
        base.OnInitMsgData();
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicFriend.GetInstance().ReceiveFriendInit("ReturnMailFriendInitData");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(false);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove"));
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(null);
            // Both bottom corner buttons run ReturnBack, so left and right act the same on this
            // screen.
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(true, true, "btn_130_n", ReturnBack);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(true, true, "btn_131_n", ReturnBack);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            InitData(mUI);
        }
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMailFriendInitData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMailFriendReceiveGoods");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMailFriendReceiveGoodsAll");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnMailFriendRefresh");
    }

    private void ReturnMailFriendInitData(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // Marks message loading as done for GTScene. The gift list is not touched here; InitData
        // reads it later.
        SetMsgOverFlag(true);
    }

    private void ReturnMailFriendReceiveGoods(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        // A Result of 0 is success. Any other result shows the server's Detail text and leaves the
        // rows as they are.
        if (result.Result == 0)
        {
            // The taken gift is left in the logic's list, so the list is asked for again.
            HRLogicFriend.GetInstance().ReceiveFriendInit("ReturnMailFriendRefresh");
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(result.Detail);
        }
    }

    /// <summary>
    /// The count box shows what was taken; the list is then asked for again.
    /// </summary>
    private void ReturnMailFriendReceiveGoodsAll(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData result = (ResultData)ev.data;
        if (result.Result == 0)
        {
            // Clears the friend flag on HRLogicPushMainAll once every gift has been taken.
            HRLogicPushMainAll.GetInstance().mFriendsState = false;
            // The count box opens on top while the refreshed list is requested behind it.
            GTSceneManager.GetInstance().ShowScene(typeof(SceneFriendNums), PANELTYPE.PanelBox);
            HRLogicFriend.GetInstance().ReceiveFriendInit("ReturnMailFriendRefresh");
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(result.Detail);
        }
    }

    private void ReturnMailFriendRefresh(Notification ev)
    {
        if (mUI != null)
        {
            InitData(mUI);
        }
    }

    private void InitData(GameObject ui)
    {
        // Tab 0 is the friend gift tab, so this scene's own tab is shown pressed each time the
        // rows are rebuilt.
        SetTopButton(0);
        mListFriendGoods = new List<FriendData>(HRLogicFriend.GetInstance().GetListFriends3());
        // The take-all button appears only while at least one gift is waiting. The bottom text
        // fills its placeholder with the count that GetHaveReceive returns.
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(mListFriendGoods.Count > 0, PLocalization.Localize("UIMailFriend2"), ClickReceiveAll);
        HRLogicMainUI.GetInstance().SetBottomTextState(string.Format(PLocalization.Localize("UIMailFriend3"), HRLogicFriend.GetInstance().GetHaveReceive()));

        GameObject errorSprite = PublicFunction.GetComponentByLocalPath<Transform>(ui, "PanelInfo/ErrorSprite").gameObject;
        UILabel errorLabel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "PanelInfo/ErrorSprite/Label");
        // The empty-state sprite shows only when the list has no gifts.
        errorSprite.SetActive(mListFriendGoods.Count == 0);
        errorLabel.text = PLocalization.Localize("UIMainError");

        JALTENORWrapContent wrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(ui, "PanelMove/Items");
        // maxNum is the row count and first restarts the list from the top. The callbacks fill
        // each visible row and send row clicks to DealClickUIButton, and Reset then redraws.
        wrap.maxNum = mListFriendGoods.Count;
        wrap.first = 0;
        wrap.updateItemCallback = InitItemData;
        wrap.clickCallback = DealClickUIButton;
        wrap.Reset();
    }

    /// <summary>
    /// The chosen tab is shown pressed. The dots follow the same markers as the main UI mail
    /// badge: 0 means something is waiting.
    /// </summary>
    private void SetTopButton(int selected)
    {
        List<LabButtonData> listBtns = new List<LabButtonData>();
        string[] names = { "UIMailFriend0", "UIMailFriend1", "UIMailBtnMessageMail", "UIMailBtnSystemMail" };
        UIEventListener.VoidDelegate[] clicks = { ClickTabFriendGoods, ClickTabFriend, ClickTabMessage, ClickTabSystem };
        // The dot counts are read from the logic singletons each time the strip is built. They
        // follow the same order as names and clicks, so index i of all three arrays is one tab.
        int[] points = { HRLogicFriend.GetInstance().GetFriendEndurance(), HRLogicMail.GetInstance().FriendCampType(),
            HRLogicMail.GetInstance().GetMessageMailData(), HRLogicMail.GetInstance().GetSystemsMail() };
        for (int i = 0; i < names.Length; i++)
        {
            LabButtonData btn = new LabButtonData();
            btn.BtnName = PLocalization.Localize(names[i]);
            // Exactly one tab is pressed for a value from 0 to 3; any other number leaves every
            // tab normal.
            btn.BtnType = (i == selected) ? JALTENORImageButton.BTNTYPE.Downed : JALTENORImageButton.BTNTYPE.Normal;
            btn.ClickCallback = clicks[i];
            btn.PromptNum = points[i];
            listBtns.Add(btn);
        }
        HRLogicMainUI.GetInstance().SetTopButtonState(listBtns);
    }

    private void InitItemData(GameObject item, int index)
    {
        FriendData data = mListFriendGoods[index];
        // The index is stored as the row name so that DealClickUIButton can parse it back from the
        // take button's parent.
        item.name = index.ToString();
        UISprite iconSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteIcon");
        PublicFunction.GetComponentByLocalPath<UILabel>(item, "RoldInfo/Lv").text = data.Quality.ToString();
        PublicFunction.GetComponentByLocalPath<UILabel>(item, "RoldInfo/Name").text = data.FriendName;
        PublicFunction.GetComponentByLocalPath<UILabel>(item, "RoldInfo/Info").text = data.GivingTime;
        // A Sex of 1 picks the boy head; every other value picks the girl head.
        HRLogicFriend.GetInstance().SetHeadSprite(iconSprite, data.Sex == 1 ? ROLESEXTYPE.Boy : ROLESEXTYPE.Girl);
        Transform btnAll = PublicFunction.GetComponentByLocalPath<Transform>(item, "BtnAll");
        btnAll.gameObject.SetActive(true);
        PublicFunction.GetComponentByLocalPath<UILabel>(item, "BtnAll/Label").text = PLocalization.Localize("UIMailMessageReceive");
        Transform read = PublicFunction.GetComponentByLocalPath<Transform>(item, "Read");
        if (read != null)
        {
            read.gameObject.SetActive(false);
        }
    }

    private void ClickReceiveAll(GameObject obj)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicFriend.GetInstance().ReceiveFriendGoodsAll("ReturnMailFriendReceiveGoodsAll");
    }

    private void ClickTabFriendGoods(GameObject obj)
    {
        // Shows this same scene type again through the main UI, which builds the gift tab afresh.
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneMailFriend), PANELTYPE.PanelBoxNoEffect, true);
    }

    private void ClickTabFriend(GameObject obj)
    {
        ShowMailScene(typeof(HRSceneFriend), 1);
    }

    private void ClickTabMessage(GameObject obj)
    {
        ShowMailScene(typeof(HRSceneMailMessage), 2);
    }

    private void ClickTabSystem(GameObject obj)
    {
        ShowMailScene(typeof(HRSceneMailMailSystem), 3);
    }

    private void ShowMailScene(System.Type sceneType, int tab)
    {
        // The mail screens keep these tabs; each clears its own dot when it opens.
        HRLogicMail.GetInstance().SetMailMenuTypeDefaultVale();
        // The strip is redrawn with the chosen tab pressed before the new screen opens. The
        // take-all button is then removed, since it belongs only to the gift tab.
        SetTopButton(tab);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
        // The scene returned by MainShowScene is kept on HRLogicMail as mNowGTScene.
        HRLogicMail.GetInstance().mNowGTScene = HRLogicMainUI.GetInstance().MainShowScene(sceneType, PANELTYPE.PanelBoxNoEffect, true);
    }

    private void ReturnBack(GameObject obj)
    {
        // Only an entry from home restores the home layout; for any other open way this click does
        // nothing here.
        if (HRLogicMail.GetInstance().GetOpenMailWay() == OPENMAILWAY.FromHome)
        {
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(true);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(true);
            HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, null, null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, null, null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            HRLogicMainUI.GetInstance().ClosePublicScene();
            // Home is shown only after the shared panel is closed and the bottom buttons, tab
            // strip and text are cleared.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, null, true);
        }
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnAll"))
        {
            int index = 0;
            // The parent is the row, named with its index in InitItemData. If that name does not
            // parse, or the index is at or past the current list's count, no request is sent.
            if (int.TryParse(click.transform.parent.name, out index) && index < mListFriendGoods.Count)
            {
                FriendData data = mListFriendGoods[index];
                HRSceneManager.GetInstance().ShowWaitingScene(true);
                // The friend id and role id are sent together with the row index and the gift's
                // OnlyID. The reply arrives as "ReturnMailFriendReceiveGoods".
                HRLogicFriend.GetInstance().ReceiveFriendGoods(data.FriendId, HRLogicRole.GetInstance().GetMainRoleData().RoleId,
                    index, "ReturnMailFriendReceiveGoods", data.OnlyID);
            }
        }
    }
}
