/*
 * Shows either the guild members or the join requests, and runs their actions. The mode comes from
 * HRLogicArmyCorp when message setup starts. Every later step branches on it: the request sent,
 * the title, the bottom button, which row group is shown and which list rows are read from. Setup
 * registers the observers, then sends the list request, naming the reply notification. That reply
 * sets mInitFlag and the message-over flag, and the scene-data step then closes on failure or
 * builds the header and list. Row and bottom-button actions send requests whose replies redraw the
 * list from the logic's data. Sort type and rank are shared with HRLogicArmyCorp and the sort box.
 */
using System;
using UnityEngine;

using ZalveFen;

/// <summary>
/// Guild members (member scene type 1) or join requests (type 2, opened from the manager menu).
/// A member row opens the military affairs box for that member; a request row can be accepted
/// or refused. The scene closes itself if its first request fails.
/// </summary>
public class HRSceneArmyMember : GTScene
{
    private UIScrollView mUIScrollView = null;
    private JALTENORWrapContent mWrap = null;
    /// <summary>
    /// Set true only by a successful first reply. OnInitSceneData reads it to decide whether the
    /// screen stays open.
    /// </summary>
    protected bool mInitFlag = false;
    /// <summary>
    /// 1 is the member list and 2 the request list. The default holds only until OnInitMsgData
    /// reads the real mode.
    /// </summary>
    private int mMemberSceneType = 1;

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        this.StopAllCoroutines();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        if (click.name.Equals("BtnSort"))
        {
            // Passes the notification name the sort box posts when an order is picked. It arrives
            // at ReturnArmySortType, which redraws the list.
            HRLogicArmyCorpBoxManager.GetInstance().ShowSortTypeBox("ReturnArmySortType");
        }
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // A refresh uses its own reply name, so it redraws the list without touching mInitFlag or
        // closing the screen.
        SendInitData("ReturnArmyCorpMemberRefreshData");
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/ArmyCorp/PanelArmycorpMember.prefab");
        // Tells HRLogicArmyCorp that this scene is the open member screen.
        HRLogicArmyCorp.GetInstance().SetArmycorpSceneType(PublicClass.ARMYCORPSCENETYPE.MEMBER, this);
    }

    protected override void OnInitMsgData()
    {
        // Observers are added before any request goes out, so no reply is posted before they
        // exist.
        RegisterMessage();
        base.OnInitMsgData();
        // The mode must be known before SendInitData, which picks the request by it.
        mMemberSceneType = HRLogicArmyCorp.GetInstance().GetMemberSceneType();
        SendInitData("ReturnArmyCorpMemberInitData");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            // The reply came back but was not a success, so the screen closes.
            if (GetMsgOverFlag() && (mInitFlag == false))
            {
                // Covers a failed reply that came in before the UI existed, when
                // ReturnArmyCorpMemberInitData could not close the screen itself.
                GTSceneManager.GetInstance().DestoryScene(this);
            }

            mUIScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove");
            mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove/Items");
            Transform btnSort = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "BtnSort");
            if (btnSort != null)
            {
                // Sorting is offered for the request list only.
                btnSort.gameObject.SetActive(mMemberSceneType == 2);
            }

            HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(false, true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            // The title key follows the mode: UIArmyMember2 for requests and UIArmyMember1 for
            // members.
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize(mMemberSceneType == 2 ? "UIArmyMember2" : "UIArmyMember1"));
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "btn_130_n", null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "btn_131_n", null);
            // Members may leave the guild; the request list can refuse everyone at once.
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(true, PLocalization.Localize(mMemberSceneType == 2 ? "UIArmyMember5" : "UIArmyMember3"), ClickBottomCenter);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            // Draws the list from the logic's data, which the first reply has already filled.
            InitPanel();
        }
    }

    private void RegisterMessage()
    {
        // Each name here matches a handler method of the same name below.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpMemberInitData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpMemberRefreshData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpMemberListChange");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpLeavePrompt");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpLeave");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmySortType");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmySendArmyCorpKicketOut");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyMemberChange");
    }

    private void SendInitData(string returnFunction)
    {
        // Both requests take the reply name, so one method serves both the first load and
        // refreshes.
        if (mMemberSceneType == 2)
        {
            HRLogicArmyCorp.GetInstance().SendArmyCorpApplyList(returnFunction);
        }
        else
        {
            HRLogicArmyCorp.GetInstance().SendArmyCorpMemberListInitData(returnFunction);
        }
    }

    private void ReturnArmyCorpMemberInitData(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        // A Result of 0 is success, and any other value is a failure.
        if (data.Result == 0)
        {
            mInitFlag = true;
            SetSelfMemberType();
        }
        else
        {
            mInitFlag = false;
            if (mUI != null)
            {
                // Once the UI is built the screen is closed here. Before that, the check in
                // OnInitSceneData closes it.
                GTSceneManager.GetInstance().DestoryScene(this);
            }
        }
        // Set on both success and failure, so the scene-data step always goes on to its flag
        // check.
        SetMsgOverFlag(true);
    }

    private void ReturnArmyCorpMemberRefreshData(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        // A failed refresh changes nothing, and the list drawn before stays on screen.
        if (data.Result == 0)
        {
            SetSelfMemberType();
            InitPanel();
        }
    }

    /// <summary>
    /// The member list puts the player first, so row 0 gives the player's own rank.
    /// </summary>
    private void SetSelfMemberType()
    {
        // Row 0 of the request list is an applicant, not the player, so the rank is not taken from
        // it.
        if (mMemberSceneType != 2)
        {
            PublicClass.ArmyCorpMemberData self = HRLogicArmyCorp.GetInstance().GetArmyCorpMemberDataByIndex(0);
            if (self != null)
            {
                HRLogicArmyCorp.GetInstance().SetArmycorpMenberType(self.MemberType);
            }
        }
    }

    /// <summary>
    /// Reply of accept, refuse and refuse-all: the logic has already updated its list.
    /// </summary>
    private void ReturnArmyCorpMemberListChange(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        // The warning is shown only on failure. The list is redrawn either way, because the
        // logic's list may already have changed.
        if (data.Result != 0)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(data.Detail);
        }
        InitPanel();
    }

    /// <summary>
    /// Reply of the kick-out box: the logic has already taken the member out of its list.
    /// </summary>
    private void ReturnArmySendArmyCorpKicketOut(Notification ev)
    {
        ReturnArmyCorpMemberListChange(ev);
    }

    /// <summary>
    /// A rank changed in the military affairs box, so the member list is asked for again.
    /// </summary>
    private void ReturnArmyMemberChange(Notification ev)
    {
        // The reply goes to the refresh handler, which also re-reads the player's own rank from
        // row 0.
        SendInitData("ReturnArmyCorpMemberRefreshData");
    }

    private void ReturnArmySortType(Notification ev)
    {
        // The sort box has already stored the new order in HRLogicArmyCorp, so a redraw reads the
        // list in that order.
        InitPanel();
    }

    private void ReturnArmyCorpLeavePrompt(Notification ev)
    {
        // The prompt box posts an int, and only 1 sends the leave request.
        if ((int)ev.data == 1)
        {
            HRLogicArmyCorp.GetInstance().SendArmyCorpLeave("ReturnArmyCorpLeave");
        }
    }

    /// <summary>
    /// After leaving, the player goes back home, as after disbanding.
    /// </summary>
    private void ReturnArmyCorpLeave(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
            // This scene is passed as the one being left when home opens.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, true, this, true);
        }
        else
        {
            // On failure the player stays on this screen and sees the server's detail text.
            HRSceneManager.GetInstance().AddDisplayWarmingText(data.Detail);
        }
    }

    private void ClickBottomCenter(GameObject obj)
    {
        // In request mode the centre button refuses every request at once. In member mode it asks
        // for confirmation before leaving.
        if (mMemberSceneType == 2)
        {
            HRLogicArmyCorp.GetInstance().SendArmyCorpOnKeyRef("ReturnArmyCorpMemberListChange");
        }
        else
        {
            HRSceneManager.GetInstance().ShowScenePromptText(PLocalization.Localize("UIArmyMember4"), "ReturnArmyCorpLeavePrompt");
        }
    }

    private void InitPanel()
    {
        // Replies can arrive before OnInitSceneData finds the wrap. Until then no list is drawn.
        if (mWrap == null)
        {
            return;
        }
        // The request list is sorted by the chosen sort type when it is read.
        mWrap.maxNum = (mMemberSceneType == 2) ? HRLogicArmyCorp.GetInstance().GetArmyCorpApplyList().Count
            : HRLogicArmyCorp.GetInstance().GetListArmyCorpMemberData().Count;
        // Drawing restarts from the first row after each change of data.
        mWrap.first = 0;
        mWrap.updateItemCallback = UpdateItemData;
        mWrap.clickCallback = OnClickItemButton;
        mWrap.Reset(false, true);
    }

    private void UpdateItemData(GameObject item, int index)
    {
        PublicClass.ArmyCorpMemberData data = (mMemberSceneType == 2) ? HRLogicArmyCorp.GetInstance().GetArmyCorpApplyMemberDataByIndex(index)
            : HRLogicArmyCorp.GetInstance().GetArmyCorpMemberDataByIndex(index);
        // Without data for the index, the recycled row keeps its old content and name.
        if (data == null)
        {
            return;
        }

        // "RoleID_index", parsed back by the click handler.
        item.name = data.Id + "_" + index;

        Transform groupMember = PublicFunction.GetComponentByLocalPath<Transform>(item, "GroupMember");
        Transform groupApply = PublicFunction.GetComponentByLocalPath<Transform>(item, "GroupApply");
        if (groupMember != null)
        {
            // Only the group for the current mode is shown, so the wrong buttons never appear.
            groupMember.gameObject.SetActive(mMemberSceneType != 2);
        }
        if (groupApply != null)
        {
            groupApply.gameObject.SetActive(mMemberSceneType == 2);
        }

        UISprite btnTexIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnTexIcon");
        UISprite spriteLevel = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteLevel");
        // The sprite index is one below the star level, so star 3 uses index 2.
        HRSceneManager.GetInstance().SetPublicIconImage(HRLogicRole.GetInstance().GetRoleHeroId(data.Sex, data.StarLevel), btnTexIcon,
            HRLogicRole.GetInstance().GetRoleIconImageId(data.Sex, data.StarLevel), spriteLevel, data.StarLevel - 1, true);

        // Inactive labels are included, so the labels in the hidden group are filled too.
        UILabel[] labels = item.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel label in labels)
        {
            if (label.name == "LabelName")
            {
                label.text = data.Name;
            }
            else if (label.name == "LabelLevel")
            {
                label.text = data.Level.ToString();
            }
            else if (label.name == "LabelCombat")
            {
                label.text = data.Combat.ToString();
            }
            else if (label.name == "LabelRank")
            {
                label.text = data.Rank.ToString();
            }
            else if (label.name == "LabelTitle")
            {
                label.text = HRLogicArmyCorp.GetInstance().GetArmyCorpTitleByType(data.MemberType);
            }
            else if (label.name == "LabelContribution")
            {
                label.text = data.AllContribution.ToString();
            }
            else if (label.name == "LabelOnline")
            {
                label.text = data.OnlineDescription;
            }
            else if (label.name == "LabelBulid")
            {
                label.text = data.BulidDescription;
            }
        }
    }

    private void OnClickItemButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        // Row buttons sit in a group under the row, whose name starts with the role id.
        Transform row = click.transform.parent;
        // A button nested in a group climbs past the group to the first ancestor with '_' in its
        // name. For example, BtnAgree under GroupApply reaches the row "1024_3".
        while (row != null && row.name.IndexOf('_') < 0)
        {
            row = row.parent;
        }
        long roleId = 0;
        // Takes the part before the first '_', so "1024_3" gives 1024. If there is no such
        // ancestor or no number, the click is ignored.
        if (row == null || !long.TryParse(row.name.Split('_')[0], out roleId))
        {
            return;
        }

        if (click.name.Equals("BtnItem") || click.name.Equals("BtnTexIcon"))
        {
            // The player's own row goes to ShopOtherArray, and any other member's row opens the
            // military affairs box for that role.
            if (roleId == HRLogicRole.GetInstance().GetMainRoleData().RoleId)
            {
                HRLogicArray.GetInstance().ShopOtherArray(roleId);
            }
            else
            {
                HRLogicArmyCorpBoxManager.GetInstance().SetArmyCorpMenberType(roleId);
            }
        }
        else if (click.name.Equals("BtnAgree"))
        {
            // The accept and refuse replies both go to ReturnArmyCorpMemberListChange, which warns
            // on failure and redraws.
            HRLogicArmyCorp.GetInstance().SendArmyCorpApply(roleId, "ReturnArmyCorpMemberListChange");
        }
        else if (click.name.Equals("BtnRefuse"))
        {
            HRLogicArmyCorp.GetInstance().SendArmyCorpRefApply(roleId, "ReturnArmyCorpMemberListChange");
        }
    }
}
