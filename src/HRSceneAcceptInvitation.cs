/*
 * Shows a scrollable list of army-corps duplicate entries the player was invited to and lets the
 * player join one of them. OnInitMsgData registers the reply observer and then requests the
 * invited players list. The reply handler keeps the invited entries from HRLogicGiftPack whose
 * TeamId appears in HRLogicArmyCorp's team list, one entry per team, and stores them in mList.
 * OnInitSceneData then binds mList to the wrap content: its count sets the row total, InitItem
 * fills each row and ClickInItem handles the row buttons. Destroying the scene stops its
 * coroutines and clears the invited data held by HRLogicGiftPack.
 */
using ZalveFen;
using UnityEngine;
using System.Collections.Generic;
using PublicClass;

public class HRSceneAcceptInvitation : GTScene
{
    /// <summary>
    /// Team ids read from HRLogicArmyCorp when the reply arrives; a first element of -1 counts as
    /// having no valid team.
    /// </summary>
    List<int> mTeamList;
    /// <summary>
    /// Each entry here has a distinct TeamId.
    /// </summary>
    List<ArmyCorpDuplicateData> mList;//邀请入军团后的军团副本攻击排行数据列表
    /// <summary>
    /// Raw invited entries from HRLogicGiftPack; one team may appear in several of them.
    /// </summary>
    List<ArmyCorpDuplicateData> mAcceptInvitationList = new List<ArmyCorpDuplicateData>();

    public HRSceneAcceptInvitation()
        : base()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        base.StopAllCoroutines();
        // The invited data list lives in HRLogicGiftPack, so it is cleared here when the scene
        // goes away.
        HRLogicGiftPack.GetInstance().ClearInvitedDataList();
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
        SetScenePath("UI/ArmyCorpDuplicate/PanelAcceptInvitation.prefab");
    }

    protected override void OnInitMsgData()
    {
        // The observer is added before the request is sent, and the string passed to AddObserver
        // matches this class's handler method name.
        RegisterMessage();
        base.OnInitMsgData();
        HRLogicArmyCorp.GetInstance().SendInvitedPlayersList("ReturnAcceptInvitationInits");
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
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAcceptInvitationInits");
    }

    /// <summary>
    /// Builds mList only when Result is 0. Example: team list [5, 7] and invited TeamIds 7, 3, 7
    /// give an mList holding just the first entry with TeamId 7. For any non-zero Result, no field
    /// is changed and SetMsgOverFlag is not called.
    /// </summary>
    private void ReturnAcceptInvitationInits(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            mTeamList = HRLogicArmyCorp.GetInstance().GetTeamList();

            // An empty team list, or one that starts with -1, goes to the else branch, which shows
            // the same warning as the no-match case.
            if (mTeamList.Count > 0 && mTeamList[0]!= -1)
            {
                mList = new List<ArmyCorpDuplicateData>();

                mAcceptInvitationList = HRLogicGiftPack.GetInstance().GetInvitedDataList();
                for (int i = 0; i < mAcceptInvitationList.Count; i++)
                {
                    int teamId = mAcceptInvitationList[i].TeamId;
                    for (int j = 0; j < mTeamList.Count; j++)
                    {
                        if (mTeamList[j] == teamId)
                        {
                            // A TeamId already in mList is skipped, so the first invited entry for
                            // each team wins.
                            if (mList.Count > 0)
                            {
                                bool exists = false;
                                for (int k = 0; k < mList.Count; k++)
                                {
                                    if (mList[k].TeamId == teamId)
                                    {
                                        exists = true;
                                        break;
                                    }
                                }
                                if (!exists)
                                {
                                    mList.Add(mAcceptInvitationList[i]);
                                }

                            }
                            else
                            {
                                mList.Add(mAcceptInvitationList[i]);
                            }
                        }
                    }
                }
               

                // SetMsgOverFlag(true) is called on every path taken when Result is 0; only the
                // empty result also shows a warning.
                if (mList.Count > 0)
                {
                    SetMsgOverFlag(true);
                }
                else
                {
                    SetMsgOverFlag(true);
                    //弹出提示:没有找到您要的军团
                    mList = new List<ArmyCorpDuplicateData>();
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate73"));
                }
            }
            else
            {
                SetMsgOverFlag(true);
                mList = new List<ArmyCorpDuplicateData>();
                //接受邀请而当时没有任何数据, 没有有效的军团Id
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpDuplicate73"));
            }
        }
    }

    #region CreateMessage

    JALTENORWrapContent mWrap;
    /// <summary>
    /// Reads mList.Count, so mList must already have been assigned by ReturnAcceptInvitationInits.
    /// </summary>
    void InitData(GameObject ui)
    {
        if (ui != null)
        {
            mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelBg/PanelMove/Items");

            mWrap.maxNum = mList.Count;
            mWrap.updateItemCallback = InitItem;
            mWrap.clickCallback = ClickInItem;
            mWrap.first = 0;
            mWrap.Reset(false, true);
        }
    }

    long mClickRoleId;
    private int mIndex;
    private void ClickInItem(GameObject go)
    {
        if (go.name == "BtnOk")//点击确定按钮参加军团副本
        {
            // The row index comes from parsing the clicked button's parent object name as an int,
            // and it is then used to index mList.
            int index = int.Parse(go.gameObject.transform.parent.name);
            mIndex = index;
            HRLogicGiftPack.GetInstance().SetArmyDupli(2); //本次参加是 1:排行  2:列表  3:邀请函  4:邀请码
            HRLogicArmyCorp.GetInstance().SetArmyCorpDuplicateShow(true);
            int CopyId = mList[index].CopyId;
            // TeamId and CopyId are both read from mList, the list the rows are built from.
            HRLogicGiftPack.GetInstance().OpenRankScene(mList[mIndex].TeamId, null, CopyId);
        }
    }

    private void InitItem(GameObject item, int index)
    {
        LogManager.Log(this, "index === " + index);
        UISprite headSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpritePlayer");//头像
        UISprite levelSprite = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteLevel");//等级
        UILabel fightLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteFight/Label");//战力
        UILabel armycorpName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelArmyName");//军团名称
        UILabel roleName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelPlayerName");//玩家名称
        UILabel duplicateName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteTitle/ArmyDuplicateLabel");//副本名称
        ArmyCorpDuplicateData tempData = mList[index];//一组里所有的数据

        // The duplicate's display name comes from the HRXmlVip table looked up by CopyId, not from
        // the invitation entry.
        ArmyCorpDuplicateData DuplicataData = HRXmlVip.GetInstance().GetArmyCorpDuplicatedataForid(tempData.CopyId);
        duplicateName.text = DuplicataData.CopyName;

        fightLabel.text = tempData.CombatNum.ToString();
        armycorpName.text = "【" + tempData.RankDuplicaName + "】";
        // The localized format string receives the creator name as argument 0 and the role level
        // as argument 1.
        roleName.text = string.Format(PLocalization.Localize("UIArmyCorpDuplicate26"), tempData.RankCreatName, tempData.RoleLevel.ToString());

        long roleId = tempData.RoleID;
        ROLESEXTYPE roleSex = ROLESEXTYPE.None;
        // Only Sex values 0 and 1 are cast directly to ROLESEXTYPE; any other value falls back to
        // Boy.
        if (tempData.Sex == 0 || tempData.Sex == 1)
        {
            roleSex = (ROLESEXTYPE)tempData.Sex;
        }
        else
        {
            roleSex = ROLESEXTYPE.Boy;
        }
        int stars = 0;
        // Stars is mapped so that 0 becomes 4 and every other value is shifted down by one, e.g.
        // Stars 3 gives 2.
        if (tempData.Stars == 0)
        {
            stars = 4;
        }
        else
        {
            stars = tempData.Stars - 1;
        }


        // Each row object is renamed to its entry's RoleID.
        item.gameObject.name = roleId.ToString();
        HRSceneManager.GetInstance().SetPublicIconImage(HRLogicRole.GetInstance().GetRoleHeroId(roleSex, stars),
                                       headSprite, HRLogicRole.GetInstance().GetRoleIconImageId(roleSex, stars), levelSprite, stars, true);


    }

    #endregion
    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        // Only BtnClose is handled here; it destroys this scene. Row buttons go through
        // ClickInItem instead.
        if (click.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
}
