/*
 * Shows a guild member's name and rank title and the actions open to the player, then sends those
 * actions. The target's id and rank come from HRLogicArmyCorpBoxManager, and the player's own rank
 * from HRLogicArmyCorp. InitData hides or shows each button by comparing the two ranks. Promote,
 * demote and impeach send their requests with "ReturnArmyMilitaryAffairs" as the reply name.
 * Transfer and kick-out pass the work to other boxes and close this one.
 */
using UnityEngine;
using PublicClass;
using ZalveFen;

/// <summary>
/// 军务处理框
/// Box for one guild member, opened by HRLogicArmyCorpBoxManager.SetArmyCorpMenberType. It shows
/// the buttons the player's rank allows on that member: view, private chat, appoint or dismiss
/// the deputy, hand over the guild, kick out, impeach the head. A change of rank is reported to
/// the member list with "ReturnArmyMemberChange".
/// </summary>
public class HRSceneArmyMilitaryAffairs : GTScene
{
    /// <summary>
    /// Id of the member the box acts on, set in InitData and used by every button.
    /// </summary>
    private long mRoleId;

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
        SetScenePath("UI/ArmyCorp/PanelArmyCorpMilitaryAffairs.prefab");
    }

    protected override void OnInitMsgData()
    {
        // The reply observer is added before the base setup, so a request sent from this box
        // always has a handler.
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            InitData(mUI);
        }
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyMilitaryAffairs");
    }

    /// <summary>
    /// Ranks compare by their number: MEMBER 0, DEPUTYHEAD 1, HEAD 2.
    /// </summary>
    private void InitData(GameObject ui)
    {
        mRoleId = HRLogicArmyCorpBoxManager.GetInstance().GetRoleId();
        ARMYCORPMEMBERTYPE selfType = HRLogicArmyCorp.GetInstance().GetArmycorpMenberType();
        ARMYCORPMEMBERTYPE memberType = HRLogicArmyCorpBoxManager.GetInstance().GetArmyCorpMenberType();
        ArmyCorpMemberData data = HRLogicArmyCorp.GetInstance().GetArmyCorpMemberDataById(mRoleId);

        UILabel labelName = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "LabelName");
        if (labelName != null && data != null)
        {
            labelName.text = data.Name;
        }
        UILabel labelTitle = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "LabelTitle");
        if (labelTitle != null)
        {
            labelTitle.text = HRLogicArmyCorp.GetInstance().GetArmyCorpTitleByType(memberType);
        }

        SetButtonActive(ui, "BtnPostUp", selfType == ARMYCORPMEMBERTYPE.HEAD && memberType == ARMYCORPMEMBERTYPE.MEMBER);
        SetButtonActive(ui, "BtnPostDown", selfType == ARMYCORPMEMBERTYPE.HEAD && memberType == ARMYCORPMEMBERTYPE.DEPUTYHEAD);
        // Transfer is shown to the head whatever the target's rank.
        SetButtonActive(ui, "BtnTransfer", selfType == ARMYCORPMEMBERTYPE.HEAD);
        // Kick-out needs a strictly higher rank. A head (2) may remove a deputy (1) or a member
        // (0), and a deputy (1) only a member (0). Equal ranks never see it.
        SetButtonActive(ui, "BtnKickOut", (int)selfType > (int)memberType);
        // Impeach depends only on the target's rank, so every viewer sees it whenever the target
        // is the head.
        SetButtonActive(ui, "BtnImpeach", memberType == ARMYCORPMEMBERTYPE.HEAD);
    }

    private void SetButtonActive(GameObject ui, string path, bool active)
    {
        Transform btn = PublicFunction.GetComponentByLocalPath<Transform>(ui, path);
        if (btn != null)
        {
            btn.gameObject.SetActive(active);
        }
    }

    private void ReturnArmyMilitaryAffairs(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            // A successful reply is passed on unchanged to the member list, and then the box
            // closes. A failure keeps the box open and shows data.Detail as a warning.
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnArmyMemberChange", data);
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(data.Detail);
        }
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnInfo"))
        {
            // Viewing the member's line-up leaves this box open.
            HRLogicArray.GetInstance().ShopOtherArray(mRoleId);
        }
        else if (click.name.Equals("BtnChat"))
        {
            // Chat opens on the private tab while this box is still open; opening it closes the
            // box.
            ArmyCorpMemberData data = HRLogicArmyCorp.GetInstance().GetArmyCorpMemberDataById(mRoleId);
            HRLogicChat.GetInstance().SetChatType(CHATTYPE.Private);
            // If the member record is missing, an empty name is sent.
            HRLogicChat.GetInstance().SendPrivateName(data != null ? data.Name : string.Empty);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneChat), PANELTYPE.PanelBoxNoEffect, true);
        }
        else if (click.name.Equals("BtnPostUp"))
        {
            // The box stays open until the reply reaches ReturnArmyMilitaryAffairs, which closes
            // it only on success.
            HRLogicArmyCorp.GetInstance().SendArmyCorpPostUp(mRoleId, "ReturnArmyMilitaryAffairs");
        }
        else if (click.name.Equals("BtnPostDown"))
        {
            HRLogicArmyCorp.GetInstance().SendArmyCorpPostDown(mRoleId, "ReturnArmyMilitaryAffairs");
        }
        else if (click.name.Equals("BtnImpeach"))
        {
            HRLogicArmyCorp.GetInstance().SendArmyCorpImpeach(mRoleId, "ReturnArmyMilitaryAffairs");
        }
        else if (click.name.Equals("BtnTransfer"))
        {
            // The password box (type 2, hand over) sends the transfer for GetRoleId.
            HRLogicArmyCorpBoxManager.GetInstance().ShowSceneMessageBox(2, "ReturnArmyMemberChange");
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.Equals("BtnKickOut"))
        {
            // The confirmation box kicks GetRoleId out; the member list hears its reply.
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneArmyCorpMembersAdministration), PANELTYPE.PanelBox);
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else
        {
            // Any button not named above just closes the box.
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
}
