/*
 * Loads the guild notes and shows them with the day's remaining note count, and sends new notes.
 * Message setup registers two observers and asks for page 1. The reply to that request sets
 * mInitFlag and the message-over flag. The scene-data step then closes the screen on failure, or
 * finds its widgets and draws. Rows and the remaining count are read from HRLogicArmyCorp each
 * time InitPanel runs. Sending checks that the input is not empty and posts the text. A successful
 * send clears the input and redraws from the logic's updated list.
 */
using System;
using UnityEngine;

using ZalveFen;

/// <summary>
/// Guild message board: loads every page of notes on init (the scene closes itself if that
/// fails), lists them and lets the player leave a note while the day's count lasts.
/// </summary>
public class HRSceneArmyNote : GTScene
{
    private UIScrollView mUIScrollView = null;
    private JALTENORWrapContent mWrap = null;
    private UIInput mInputContent = null;
    private UILabel mLabelRemain = null;
    /// <summary>
    /// Becomes true only when the first notes reply reports success.
    /// </summary>
    protected bool mInitFlag = false;

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any coroutines still running on this scene when it closes.
        this.StopAllCoroutines();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        if (click.name == "BtnSend")
        {
            // A missing input field counts as empty text, so it gets the warning too.
            string content = (mInputContent != null) ? mInputContent.value : string.Empty;
            if (string.IsNullOrEmpty(content))
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyNote2"));
                return;
            }
            // The text is sent as typed, with the reply going to ReturnArmyCorpSendNote.
            HRLogicArmyCorp.GetInstance().SendArmyCorpMessage("ReturnArmyCorpSendNote", content);
        }
        else if (click.name == "BtnTexIcon")
        {
            // Rows are named "RoleID_index" in UpdateItemData.
            long roleId = long.Parse(click.transform.parent.gameObject.name.Split('_')[0]);
            // Passes the id of the note's author.
            HRLogicArray.GetInstance().ShopOtherArray(roleId);
        }
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/ArmyCorp/PanelArmycorpNote.prefab");
        // Tells HRLogicArmyCorp that this scene is the open note screen.
        HRLogicArmyCorp.GetInstance().SetArmycorpSceneType(PublicClass.ARMYCORPSCENETYPE.NOTE, this);
    }

    protected override void OnInitMsgData()
    {
        // Observers come first, so the reply cannot be posted before they exist.
        RegisterMessage();
        base.OnInitMsgData();
        // Page 1 clears the stored notes; the logic asks for the later pages itself.
        HRLogicArmyCorp.GetInstance().SendArmyCorpMessageInit("ReturnArmyCorpNoteInitData", 1);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            // A failed reply that came in before the UI existed closes the screen here.
            if (GetMsgOverFlag() && (mInitFlag == false))
            {
                GTSceneManager.GetInstance().DestoryScene(this);
            }

            mUIScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove");
            mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove/Items");
            mInputContent = PublicFunction.GetComponentByLocalPath<UIInput>(mUI, "GroupBottom/InputContent");
            mLabelRemain = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "GroupBottom/LabelRemain");

            HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(false, true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIArmyNote0"));
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "btn_130_n", null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "btn_131_n", null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            InitPanel();
        }
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpNoteInitData");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpSendNote");
    }

    private void ReturnArmyCorpNoteInitData(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        // A Result of 0 is success, and any other value is a failure.
        if (data.Result == 0)
        {
            mInitFlag = true;
        }
        else
        {
            mInitFlag = false;
            if (mUI != null)
            {
                // Once the UI is built the screen closes straight away. Otherwise OnInitSceneData
                // closes it.
                GTSceneManager.GetInstance().DestoryScene(this);
            }
        }
        // Set in both cases, so the scene-data step always reaches its check.
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// The logic adds the new note to its list on success, so the list is only redrawn.
    /// </summary>
    private void ReturnArmyCorpSendNote(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            if (mInputContent != null)
            {
                // The input is cleared only on success, so text that failed to send stays there to
                // resend.
                mInputContent.value = string.Empty;
            }
            InitPanel();
        }
        else
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(data.Detail);
        }
    }

    private void InitPanel()
    {
        if (mLabelRemain != null)
        {
            // The remaining count fills the format's {0}.
            mLabelRemain.text = string.Format(PLocalization.Localize("UIArmyNote1"), HRLogicArmyCorp.GetInstance().GetRemainMessageNum());
        }
        if (mWrap != null)
        {
            mWrap.maxNum = HRLogicArmyCorp.GetInstance().GetListMessage().Count;
            mWrap.first = 0;
            mWrap.updateItemCallback = UpdateItemData;
            // The wrap forwards no clicks. The icon button is handled in OnClickUIButton instead.
            mWrap.clickCallback = null;
            mWrap.Reset(false, true);
        }
    }

    private void UpdateItemData(GameObject item, int index)
    {
        PublicClass.ArmycorpNoteData noteData = HRLogicArmyCorp.GetInstance().GetArmycorpNoteDataByIndex(index);
        if (noteData == null)
        {
            return;
        }

        // The name is read back as "RoleID_index" when the icon is clicked.
        item.name = (noteData.RoleId + "_" + index);

        UISprite btnTexIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnTexIcon");
        UISprite spriteLevel = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteLevel");
        HRSceneManager.GetInstance().SetPublicIconImage(HRLogicRole.GetInstance().GetRoleHeroId(noteData.Sex, noteData.StraLevel), btnTexIcon,
            HRLogicRole.GetInstance().GetRoleIconImageId(noteData.Sex, noteData.StraLevel), spriteLevel, noteData.StraLevel - 1, true);

        // Inactive labels are included, so hidden parts of the row are filled too.
        UILabel[] labels = item.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel label in labels)
        {
            if (label.name == "LabelName")
            {
                label.text = noteData.RoleName;
            }
            else if (label.name == "LabelLevel")
            {
                label.text = noteData.Level.ToString();
            }
            else if (label.name == "LabelTitle")
            {
                label.text = HRLogicArmyCorp.GetInstance().GetArmyCorpTitleByType(noteData.type);
            }
            else if (label.name == "LabelVip")
            {
                label.text = "VIP" + noteData.VIP.ToString();
            }
            else if (label.name == "LabelContent")
            {
                label.text = noteData.Content;
            }
            else if (label.name == "LabelTime")
            {
                label.text = noteData.time;
            }
        }
    }
}
