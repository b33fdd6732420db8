/*
 * Shows an ordered list of players in a scrolling wrap list, lets the user reorder or remove them,
 * and sends the resulting order when the panel is closed. OnInitMsgData registers two
 * notifications and fills mSequencePlayersList from HRLogicGiftPack. InitData then binds the wrap
 * so that InitItem draws each row from that list and ClickInItem edits it in place before
 * refreshing. Closing builds a dash-joined id string and sends it, and the ReturnChange
 * notification then hides the waiting scene and destroys this scene.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

public class HRSceneSequencePlayers : GTScene
{
    private JALTENORWrapContent mWrap;
    /// <summary>
    /// Row order on screen follows this list's order; every click handler edits it in place and
    /// InitItem reads it by wrap index.
    /// </summary>
    private List<PublicClass.ArmyCorpDuplicateData> mSequencePlayersList = new List<PublicClass.ArmyCorpDuplicateData>();

    #region RunSceneOverride
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any coroutines still running on this scene as it is torn down.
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
        SetScenePath("UI/ArmyCorpDuplicate/PanelSequencePlayers.prefab");
    }

    protected override void OnInitMsgData()
    {
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true);

        // The flag from HRLogicGiftPack picks which source list fills the panel; the result
        // replaces the field's initial empty list.
        if (HRLogicGiftPack.GetInstance().GetisSequence())
        {
            mSequencePlayersList = HRLogicGiftPack.GetInstance().GetNewSequenceRankList();
        }
        else
        {
            mSequencePlayersList = HRLogicGiftPack.GetInstance().GetRankList();
        }
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            InitData(mUI);
        }
    }
    #endregion


    void RegisterMessage()
    {
        // The notification names match the handler methods ReturnSequencePlayerListChange and
        // ReturnChange below.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSequencePlayerListChange");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnChange");
    }

    void ReturnSequencePlayerListChange(Notification ev)
    {
        // Reloads from GetRankList whichever source OnInitMsgData chose, then resizes the wrap to
        // the new count before redrawing.
        mSequencePlayersList = HRLogicGiftPack.GetInstance().GetRankList();
        mWrap.maxNum = mSequencePlayersList.Count;
        mWrap.RefreshList();
    }

    void ReturnChange(Notification ev)
    {
        // Reply to the order sent from DealClickUIButton: clears the waiting scene shown there and
        // closes this panel.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        GTSceneManager.GetInstance().DestoryScene(this);
    }

    void InitData(GameObject ui)
    {
        if (ui != null)
        {
            // mWrap is assigned only here, so the notification and click handlers depend on
            // InitData having run.
            mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelBg/PanelMove/Items");
            mWrap.maxNum = mSequencePlayersList.Count;
            mWrap.updateItemCallback = InitItem;
            mWrap.clickCallback = ClickInItem;
            mWrap.first = 0.0f;
            mWrap.Reset(false, true);
        }
    }

    void ClickInItem(GameObject go)
    {
        if (go.name == "BtnInvited")
        {
            // The invite button's parent is named with the player's RoleID, so the row is found by
            // id rather than by index.
            long RoleId = long.Parse(go.gameObject.transform.parent.name);
            for (int i = 0; i < mSequencePlayersList.Count; i++)
            {
                if (mSequencePlayersList[i].RoleID == RoleId)
                {
                    mSequencePlayersList.Remove(mSequencePlayersList[i]);
                }
            }
            // The wrap count drops by one to match a single removal before redrawing.
            mWrap.maxNum -= 1;
            mWrap.RefreshList();
        }
        else if (go.name.Equals("BtnUp"))
        {
            // For the move buttons the parent name holds the list index. BtnUp is shown only from
            // row 2 on, so index - 1 is at least 1. Example: [A,B,C,D] with BtnUp on row 2 becomes
            // [A,B,D], then [A,C,B,D].
            int index = int.Parse(go.gameObject.transform.parent.name);
            PublicClass.ArmyCorpDuplicateData player = mSequencePlayersList[index];
            mSequencePlayersList.RemoveAt(index);
            mSequencePlayersList.Insert(index - 1, player);

            for (int i = 0; i < mSequencePlayersList.Count; i++)
            {
                LogManager.Log(this, "Name ===" + mSequencePlayersList[i].RankName + "/id=" + mSequencePlayersList[i].RoleID);
            }
            mWrap.RefreshList();
        }
        else if (go.name.Equals("BtnDown"))
        {
            int index = int.Parse(go.gameObject.transform.parent.name);
            
            // Inserting the copy at index + 2 before removing places it after the next row; Remove
            // then drops the first occurrence, the original at index. Example with index 1:
            // [A,B,C,D] becomes [A,B,C,B,D], then [A,C,B,D]. BtnDown is hidden on the last row, so
            // index + 2 never exceeds Count.
            mSequencePlayersList.Insert(index + 2, mSequencePlayersList[index]);
            mSequencePlayersList.Remove(mSequencePlayersList[index]);
            for (int i = 0; i < mSequencePlayersList.Count; i++)
            {
                LogManager.Log(this, "Name ===" + mSequencePlayersList[i].RankName + "/id=" + mSequencePlayersList[i].RoleID);
            }
            mWrap.RefreshList();
        }
    }

    void InitItem(GameObject item, int index)
    {
        UISprite RoleIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpritePlayer");
        UISprite ServerIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteLevel");
        UILabel combat = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteFight/Label");
        UILabel roleName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelPlayerName");

       GameObject UpBtnLabel= PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(item, "BtnUp").gameObject;
        GameObject DownBtnLabel = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(item, "BtnDown").gameObject;
        // With fewer than three rows no reordering is offered. Row 0 never gets buttons and row 1
        // can only move down, so nothing moves into row 0; the last row can only move up.
        if (mSequencePlayersList.Count < 3)
        {
            UpBtnLabel.SetActive(false);
            DownBtnLabel.SetActive(false);
        }
        else
        {
            if (index == 0)
            {
                UpBtnLabel.SetActive(false);
                DownBtnLabel.SetActive(false);
            }
            else if (index == 1)
            {
                UpBtnLabel.SetActive(false);
                DownBtnLabel.SetActive(true);
            }
            else if ((index + 1) == mSequencePlayersList.Count)
            {
                UpBtnLabel.SetActive(true);
                DownBtnLabel.SetActive(false);
            }
            else
            {
                UpBtnLabel.SetActive(true);
                DownBtnLabel.SetActive(true);
            }
        }




        PublicClass.ArmyCorpDuplicateData mData = mSequencePlayersList[index];
        combat.text = mData.CombatNum.ToString();
        // The localized format receives the name and the level as its two arguments.
        roleName.text = string.Format(PLocalization.Localize("UIArmyCorpDuplicate26"), mData.RankName, mData.RoleLevel.ToString());

        PublicClass.ROLESEXTYPE roleSex = PublicClass.ROLESEXTYPE.None;
        // Sex values other than 0 or 1 fall back to Boy.
        if (mData.Sex == 0 || mData.Sex == 1)
        {
            roleSex = (PublicClass.ROLESEXTYPE)mData.Sex;
        }
        else
        {
            roleSex = PublicClass.ROLESEXTYPE.Boy;
        }
        int tmpStars = 0;
        // A star count of 0 is shown as 4 stars; the same value picks both the hero id and the
        // icon image.
        if (mData.Stars == 0)
        {
            tmpStars = 4;
        }
        else
        {
            tmpStars = mData.Stars;
        }
        HRSceneManager.GetInstance().SetPublicIconImage(HRLogicRole.GetInstance().GetRoleHeroId(roleSex, tmpStars),
            RoleIcon,
            HRLogicRole.GetInstance().GetRoleIconImageId(roleSex, tmpStars),
            ServerIcon,
            tmpStars,
            true);
    }


    void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        if (click.name.Equals("BtnClose"))
        {
            HRSceneManager.GetInstance().ShowWaitingScene(true);
            // The string starts with the main role's id, not entry 0's RoleID; the loop from 1
            // appends the rest with "-". Example: main role 7 and entries with ids 9, 3, 5 give
            // "7-3-5".
            string str = HRLogicRole.GetInstance().GetMainRoleData().RoleId.ToString();
            for (int i = 1; i < mSequencePlayersList.Count; i++)
            {
                str += "-" + mSequencePlayersList[i].RoleID.ToString();
            }
            for (int i = 0; i < mSequencePlayersList.Count; i++)
            {
                LogManager.Log(this, "Name ===" + mSequencePlayersList[i].RankName);
            }
            LogManager.Log(this, "str ===" + str);
            // The waiting scene shown above stays up until the ReturnChange notification arrives
            // and closes this scene.
            HRLogicGiftPack.GetInstance().SendChangePlayerSecquence("ReturnChange", str);
        }
    }
}
