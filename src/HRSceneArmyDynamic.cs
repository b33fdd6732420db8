/*
 * Shows the army corps member activity feed as a recycled scrolling list, and passes a row's role
 * ID to HRLogicArray.ShopOtherArray when that row's icon is clicked. OnInitMsgData subscribes to
 * the reply and requests the feed. The reply handler records success in mInitFlag and marks
 * messages done. OnInitSceneData then sets up the shared main UI frame and binds the list. The
 * list's row callback fills each item by index and names it so the click handler can recover the
 * role ID.
 */
using System;
using UnityEngine;

using ZalveFen;

public class HRSceneArmyDynamic : GTScene
{
    private UIScrollView mUIScrollView = null;
    /// <summary>
    /// Stays false until the feed request replies with Result 0; OnInitSceneData reads it together
    /// with the message-done flag to drop the scene after a failed request.
    /// </summary>
    protected bool mInitFlag = false;

    public HRSceneArmyDynamic()
    {
        
    }
    protected override void OnStart()
    {
        base.OnStart();

        if (DebugLogSwitch)
        {
        }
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

        if (click.name == "BtnTexIcon")
        {
            // The icon's parent is the row that UpdateItemData named "RoleID_index", so the text
            // before the first underscore is the role ID; a row named "10025_3" parses to 10025.
            long uIndex = long.Parse(click.transform.parent.gameObject.name.Split('_')[0]);
            HRLogicArray.GetInstance().ShopOtherArray(uIndex);
        }
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/ArmyCorp/PanelArmycorpDynamic.prefab");
        HRLogicArmyCorp.GetInstance().SetArmycorpSceneType(PublicClass.ARMYCORPSCENETYPE.DYNAMIC, this);
    }

    protected override void OnInitMsgData()
    {
        // The observer is added before the request goes out so the reply has a registered handler;
        // the callback name given to the request matches the registered name and the handler
        // method below.
        RegisterMessage();
        base.OnInitMsgData();

        HRLogicArmyCorp.GetInstance().SendArmyCorpMemberDynamicInitData("ReturnArmyCorpMemberDynamicInitData");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            // Covers a reply that arrived before the UI was loaded: messages are done but the
            // request failed, so the scene is destroyed. A failure arriving after loading is
            // handled in the reply handler itself.
            if (GetMsgOverFlag() && (mInitFlag == false))
            {
                GTSceneManager.GetInstance().DestoryScene(this);
            }

            mUIScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(gameObject, "PanelArmycorpDynamic/PanelMove");

            // Configures the shared main UI frame around this panel, with the title text taken
            // from localization, and shows it before InitPanel binds the list.
            HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(false, true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(mUIScrollView);
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIArmyCorpMainScenelanbel30"));
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "btn_130_n", null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "btn_131_n", null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            InitPanel();
        }
    }

    //注册消息响应处理
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyCorpMemberDynamicInitData");
    }

    private void ReturnArmyCorpMemberDynamicInitData(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        // Result 0 is the only success value; any other code marks the init as failed and destroys
        // the scene at once if its UI is already loaded. The done flag below is set on both paths.
        if (data.Result == 0)
        {
            mInitFlag = true;
        }
        else
        {
            mInitFlag = false;
            if (mUI != null)
            {
                GTSceneManager.GetInstance().DestoryScene(this);
            }
        }
        SetMsgOverFlag(true);
    }

    private void InitPanel()
    {
        // maxNum is the current count of feed entries, so an empty feed shows no rows; rows are
        // filled on demand through UpdateItemData, starting from index 0.
        JALTENORWrapContent PanelMove = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove/Items");

        PanelMove.maxNum = HRLogicArmyCorp.GetInstance().GetListArmyCorpDynamicData().Count;
        PanelMove.first = 0;
        PanelMove.updateItemCallback = UpdateItemData;
        PanelMove.clickCallback = null;
        PanelMove.Reset(false, true);
    }

    private void UpdateItemData(GameObject item, int index)
    {
        // Entries are fetched by list index; when none exists for the index, the row is left as it
        // was.
        PublicClass.ArmyCorpDynamicData ArmyCorpDynamicData = HRLogicArmyCorp.GetInstance().GetArmyCorpDynamicDataByIndex(index);
        if (ArmyCorpDynamicData == null)
        {
            return;
        }

        // Puts the role ID before the underscore so the click handler can parse it back.
        item.name = (ArmyCorpDynamicData.RoleID + "_" + index);

        UISprite BtnTexIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnTexIcon");
        UISprite SpriteLevel = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteLevel");
        // Icon and hero IDs both come from Sex and StarLevel; the level sprite gets StarLevel - 1,
        // so StarLevel 3 passes 2.
        HRSceneManager.GetInstance().SetPublicIconImage(HRLogicRole.GetInstance().GetRoleHeroId(ArmyCorpDynamicData.Sex, ArmyCorpDynamicData.StarLevel), BtnTexIcon, HRLogicRole.GetInstance().GetRoleIconImageId(ArmyCorpDynamicData.Sex, ArmyCorpDynamicData.StarLevel), SpriteLevel, ArmyCorpDynamicData.StarLevel - 1, true);

        UILabel LabelContent = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelContent");
        if (LabelContent != null)
        {
            LabelContent.text = ArmyCorpDynamicData.Content;
        }

        UILabel LabelTime = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelTime");
        if (LabelTime != null)
        {
            LabelTime.text = ArmyCorpDynamicData.Time;
        }

        UILabel LabelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelLevel");
        if (LabelLevel != null)
        {
            LabelLevel.text = ArmyCorpDynamicData.Level.ToString();
        }

        // Collects sprites including inactive children, because of the true argument, and sets the
        // icon again without a level sprite on each one named BtnTexIcon.
        UISprite[] roleIcon = item.GetComponentsInChildren<UISprite>(true);

        for (int i = 0; i < roleIcon.Length; i++)
        {
            if (roleIcon[i].name == "BtnTexIcon")
            {
                int iconID = HRLogicRole.GetInstance().GetRoleIconImageId(ArmyCorpDynamicData.Sex, ArmyCorpDynamicData.StarLevel);
                int heroID = HRLogicRole.GetInstance().GetRoleHeroId(ArmyCorpDynamicData.Sex, ArmyCorpDynamicData.StarLevel);

                HRSceneManager.GetInstance().SetPublicIconImage(heroID, roleIcon[i], iconID, null, 0, true);
            }
        }
    }
}
