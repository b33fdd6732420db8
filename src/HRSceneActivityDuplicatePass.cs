// <summary>
// 
// (新)功能副本界面
// </summary>
using System.Collections.Generic;
using ZalveFen;
using System;
using PublicClass;
using UnityEngine;
/// <summary>
/// Activity-dungeon list screen: on open it sends the activity dungeon init request, and on success
/// it chains the judge init request. The message phase ends only after the second reply, or after a
/// failed first reply, which also closes the scene. Scene data setup configures the shared main UI
/// with three tab buttons, the third shown pressed, and binds a wrap-content list to the records
/// held in mListPass. UpdateItem fills each row from mListPass. OnItemClick gates ids 89000, 89001
/// and 89002 by role level, closed flag, remaining challenges and a full-bag check, then opens
/// either the money-tree reward panel or the formation scene.
/// </summary>
public class HRSceneActivityDuplicatePass : GTScene
{
    private int mCurrentDuplicateId = 0;

    /// <summary>
    /// Records copied in OnInitSceneData; UpdateItem indexes it directly, and the wrap content's
    /// maxNum is set from its count.
    /// </summary>
    private List<ActivitesDuplicateData> mListPass = new List<ActivitesDuplicateData>();
    // Use this for initialization
    public HRSceneActivityDuplicatePass()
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

        // If Kill Coroutines has any bug, please note this and delete it and try again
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
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    //场景管理
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Duplicate/PanelActivitiesDuplicatePass.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before the request goes out, and the callback name passed below
        // is one of the two registered names.
        RegisterMessage();

        HRLogicDuplicate.GetInstance().SendActivitiesDuplicateInit("RenturnSendActivitiesDuplicateInit");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        HRMusicManager.GetInstance().PlayMusic(MUSICTYPE.Home);
        HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
        HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
        HRLogicMainUI.GetInstance().SetBottomBtnState(true);
        HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
        HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
        HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
        UIScrollView stateTransParam = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelList");
        HRLogicMainUI.GetInstance().SetScrollBarState(stateTransParam);
        HRLogicMainUI.GetInstance().SetTopLineState(true);
        HRLogicMainUI.GetInstance().SetTopTitleState(null);
        // Three top tabs: the first opens the normal dungeon, the second opens the elite dungeon
        // behind a level 15 gate, and the third, marked Downed, is this screen.
        List<LabButtonData> topButtons = new List<LabButtonData>();
        LabButtonData lab0 = new LabButtonData();
        lab0.BtnName = PLocalization.Localize("UIDuplicateType2");
        lab0.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        lab0.ClickCallback = OnDuplicateOrdinaryClick;
        topButtons.Add(lab0);

        LabButtonData lab1 = new LabButtonData();
        lab1.BtnName = PLocalization.Localize("UIDuplicateType1");
        lab1.BtnType = JALTENORImageButton.BTNTYPE.Normal;
        lab1.ClickCallback = OnDuplicateElicateClick;
        topButtons.Add(lab1);

        LabButtonData lab2 = new LabButtonData();
        lab2.BtnName = PLocalization.Localize("UIDuplicateType3");
        lab2.BtnType = JALTENORImageButton.BTNTYPE.Downed;
        lab2.ClickCallback = OnActivitiesDuplicateClick;
        topButtons.Add(lab2);

        HRLogicMainUI.GetInstance().SetTopButtonState(topButtons);
        HRLogicMainUI.GetInstance().SetBottomTextState(null);
        HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "返回", null);
        HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "主页", null);
        HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "确定", null);
        HRLogicMainUI.GetInstance().ShowPublicScene();
        HRLogicDuplicate.GetInstance().RefreshDuplicatePromptPointState();
        // The callbacks and maxNum are set before Reset(true, true), so the reset already uses
        // this list's count and handlers.
        mListPass = HRLogicDuplicate.GetInstance().GetActivitesDuplicateDataList();
        JALTENORWrapContent content = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelList/Items");
        content.clickCallback = OnItemClick;
        content.updateItemCallback = UpdateItem;
        content.maxNum = mListPass.Count;
        content.Reset(true, true);
    }


    private void RenturnSendActivitiesDuplicateInit(Notification ev)
    {
        ResultData result = (ResultData)ev.data;
        // A Result of 0 chains the judge init request; any other value ends the message phase and
        // closes this scene.
        if (result.Result == 0)
        {
            HRLogicDuplicate.GetInstance().SendDuplicateJudgeInit("ReturnSceneActivityDuplicateJudgeInit");
        }
        else
        {
            SetMsgOverFlag(true);
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    private void ReturnSceneActivityDuplicateJudgeInit(Notification ev)
    {
        // The second reply only ends the message phase; its payload is not read.
        SetMsgOverFlag(true);
    }
    private void UpdateItem(GameObject item, int index)
    {
        // Row indexes past the data count get their object destroyed instead of filled.
        if (index >= mListPass.Count)
        {
            if (item)
            {
                Destroy(item);
            }
            return;
        }
        ActivitesDuplicateData infoData = mListPass[index];
        string name = infoData.Id.ToString();

        item.name = name;
        UILabel numLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelNum");       
        UILabel openLabel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "SpriteOpenFlag/LabelOpenFlag");
        UISprite bgSprit = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteBg");
        if (bgSprit)
        {
            // The background sprite comes from the static config record's ImageID for the same id,
            // not from the runtime record.
            HRSceneManager.GetInstance().SetUISpriteName(bgSprit,HRXmlDuplicate.GetInstance().GetActivitesDuplicateDataByID(infoData.Id).ImageID.ToString());
        }
        if (openLabel)
        {
            // flag 0 shows UIActivitiesDuplicate4 on a yellow parent sprite, and any other value
            // shows UIActivitiesDuplicate3 on red. OnItemClick treats flag 1 as closed for 89001
            // and 89002.
            if (infoData.flag==0)
            {
                openLabel.text = PLocalization.Localize("UIActivitiesDuplicate4");
                openLabel.parent.gameObject.GetComponent<UISprite>().color = Color.yellow;
            }
            else
            {
                openLabel.text = PLocalization.Localize("UIActivitiesDuplicate3");
                openLabel.parent.gameObject.GetComponent<UISprite>().color = Color.red;
            }
        }
        if (numLabel != null)
        {
            if (infoData.Id == 89000)
            {
                // For 89000 the row shows challenges left and the bag count of goods 20065, capped
                // at LeaveNum. If LeaveNum is non-negative and below the bag count, the excess
                // goes to ChangeMainBagStrengthenId first. For example, LeaveNum 2 with 5 in the
                // bag passes 3 and displays 2. A negative LeaveNum leaves the bag count as is.
                int yqsNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20065);
                if (infoData.LeaveNum >= 0 && infoData.LeaveNum < yqsNum)
                {
                    HRLogicBag.GetHRLogicBag().ChangeMainBagStrengthenId(20065, yqsNum - infoData.LeaveNum);
                    yqsNum = infoData.LeaveNum;
                }
                numLabel.text = string.Format(PLocalization.Localize("UIActivitiesDuplicate5"), infoData.ChallengingTimes.ToString(), yqsNum.ToString());
            }
            else
            {
                numLabel.text = string.Format(PLocalization.Localize("UIActivitiesDuplicate1"), infoData.ChallengingTimes.ToString());
            }
        }
    }

    private void OnItemClick(GameObject go)
    {
        int id = 0;
        // A row name that fails to parse leaves id at 0, which matches no branch, so the click
        // does nothing.
        int.TryParse(go.name, out id);
        if (id == 89000) //摇钱树
        {
            ActivitesDuplicateData dataA = HRXmlDuplicate.GetInstance().GetActivitesDuplicateDataByID(89000);
            // The money tree needs role level 25. Entry is then allowed if challenges remain or
            // the bag holds goods 20065, so having those goods alone is enough.
            if (HRLogicRole.GetInstance().GetMainRoleData().Level < 25)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRPanelOrdinaryDuplicate4"));
                return;
            }
            int ycs = HRLogicDuplicate.GetInstance().GetActivitesDuplicateDataById(89000).ChallengingTimes;
            int yqsNum = HRLogicBag.GetHRLogicBag().GetGoodsNumFromId(20065);
            if (ycs > 0 || yqsNum > 0)
            {
                // When JudgeBagIfFullByData returns true, entry stops here; the same check guards
                // the 89001 and 89002 branches.
                if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
                {
                    return;
                }
                // This opens the reward panel, not the formation scene; that panel's challenge
                // button sets pass 89000 and opens the formation scene.
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivitiesDuplicateMoneyTreeReward), PANELTYPE.PanelBoxNoEffect, false, null);
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpAdministrationAddFriends8").Replace("{0}", dataA.Name));
            }
         }
        else if (id == 89001)
        {
            ActivitesDuplicateData data = HRLogicDuplicate.GetInstance().GetActivitesDuplicateDataById(id);
            ActivitesDuplicateData dataA = HRXmlDuplicate.GetInstance().GetActivitesDuplicateDataByID(id);
            // The 89001 checks run only when logic data exists, and a null result ignores the
            // click. For both 89001 and 89002 the closed flag comes from the logic record.
            if (data != null)
            {
                // The level 30 gate is checked before the closed flag, so a low-level player sees
                // the level message first.
                if (HRLogicRole.GetInstance().GetMainRoleData().Level < 30)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRPanelOrdinaryDuplicate5"));
                    return;
                }
                if (data.flag == 1)
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPanelDuplicatePass9"));
                    return;
                }
                if (data.ChallengingTimes > 0)
                {
                    if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
                    {
                        return;
                    }
                    // The chosen id is stored on the shared logic before the formation scene
                    // opens, and its return message is routed back to this scene type.
                    HRLogicDuplicate.GetInstance().InActiveDuplicatePassId = id;
                    HRLogicArray.GetInstance().OpenHRSceneEmbattle(false, typeof(HRSceneActivityDuplicatePass), "ReturnOpenActivityDuplicatePassHRSceneEmbattle");
               }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpAdministrationAddFriends5").Replace("{0}", dataA.Name));
                }
            }

        }
        else if (id == 89002)
        {
            // 89002 checks level 35 before reading any record. The logic record then supplies the
            // closed flag and challenge count, and the config record only supplies the name for
            // the no-challenges message.
            if (HRLogicRole.GetInstance().GetMainRoleData().Level < 35)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRPanelOrdinaryDuplicate6"));
                return;
            }
            ActivitesDuplicateData dataB = HRLogicDuplicate.GetInstance().GetActivitesDuplicateDataById(id);
            ActivitesDuplicateData dataC = HRXmlDuplicate.GetInstance().GetActivitesDuplicateDataByID(id);
            if (dataB.flag == 1)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIPanelDuplicatePass9"));
                return;
            }
            if (dataB.ChallengingTimes>0)
            {
                if (HRSceneManager.GetInstance().JudgeBagIfFullByData())
                {
                    return;
                }
                HRLogicDuplicate.GetInstance().InActiveDuplicatePassId = id;
                HRLogicArray.GetInstance().OpenHRSceneEmbattle(false, typeof(HRSceneActivityDuplicatePass), "ReturnOpenActivityDuplicatePassHRSceneEmbattle");
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpAdministrationAddFriends5").Replace("{0}", dataC.Name));
            }
        }
    }

    private void RegisterMessage()
    {
        // These two names match the callback names passed to the send calls in OnInitMsgData and
        // the private handlers above.
        NotificationCenter.DefaultCenter().AddObserver( this, "RenturnSendActivitiesDuplicateInit");
        NotificationCenter.DefaultCenter().AddObserver( this, "ReturnSceneActivityDuplicateJudgeInit");
    }

    private void OnDuplicateOrdinaryClick(GameObject btn)
    {
        // The back type is set to DUPLICATE before the normal dungeon screen is shown; the elite
        // tab sets ELITS the same way.
        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.DUPLICATE);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneNormalDuplicate), PANELTYPE.PanelBoxNoEffect);
    }

    private void OnDuplicateElicateClick(GameObject btn)
    {
        // Below level 15 the elite tab is refused with a warning, and
        // ReBackTopButtonLastClickState is called before returning.
        if (HRLogicRole.GetInstance().GetMainRoleData().Level<15)
        {
            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRPanelOrdinaryDuplicate9"));
            HRLogicMainUI.GetInstance().ReBackTopButtonLastClickState();
            return; 
        }
        HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.ELITS);
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneEliteDuplicate), PANELTYPE.PanelBoxNoEffect);
    }

    /// <summary>
    /// The third tab is this screen itself, so its click does nothing.
    /// </summary>
    private void OnActivitiesDuplicateClick(GameObject btn)
    {

    }
}
