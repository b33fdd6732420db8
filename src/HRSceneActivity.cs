/*
 * Lists the activity rows and opens the chosen activity's screen. The scene flags its message step
 * as done at once, because it sends no server request. The scene-data step then sets up the shared
 * header and bottom bar, and builds the list. InitData takes the activity table from
 * HRXmlActivity, orders it by unlock level and hands it to the wrap content. The wrap content
 * recycles rows through InitItem, which names each row by its activity id. A click reads that id
 * back, maps the activity's module number to a scene type with GetModuleScene, and opens that
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// 活动界面
/// List of the activities in the activity table (base_Activity_tb), lowest unlock level first.
/// A row opens its module's screen, which comes back here; GTSceneManager refuses a module the
/// role's level has not opened yet and shows the level text.
/// </summary>
public class HRSceneActivity : GTScene
{
    /// <summary>
    /// Recycling row container. It is set only when the UI exists, so InitData runs only after it
    /// has been found.
    /// </summary>
    private JALTENORWrapContent mWrap;
    /// <summary>
    /// Rows in display order. InitItem and the wrap's row count both index this same list, so the
    /// two stay in step.
    /// </summary>
    private List<PublicClass.ActivityInfoXml> mListActivity = new List<PublicClass.ActivityInfoXml>();

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops the icon loads that InitItem started for rows still loading when the screen
        // closes.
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
        SetScenePath("UI/Activity/PanelActivity.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // No reply is awaited, so the scene-data step may run straight away.
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // The novice guide may have raised the waiting screen before opening this one.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        // Without a built UI, nothing below runs and the list stays empty.
        if (mUI != null)
        {
            mWrap = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove/Items");
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false, 0);
            HRLogicMainUI.GetInstance().SetScrollBarState(PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove"));
            HRLogicMainUI.GetInstance().SetTopLineState(true);
            HRLogicMainUI.GetInstance().SetTopTitleState(PLocalization.Localize("UIActivity1"));
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, true, "btn_130_n", null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, true, "btn_131_n", null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, string.Empty, null);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            InitData();
        }
    }

    private void InitData()
    {
        mListActivity = HRXmlActivity.GetInstance().GetActivityInfoXml;
        // Orders ascending by unlock level, e.g. levels 30, 10, 20 become 10, 20, 30. List.Sort is
        // not stable, so activities with the same level may not keep table order.
        mListActivity.Sort((a, b) => a.ActivityLevel.CompareTo(b.ActivityLevel));
        // The wrap asks InitItem for indexes 0 to Count - 1 only, so an empty table gives no rows.
        mWrap.maxNum = mListActivity.Count;
        mWrap.first = 0;
        mWrap.updateItemCallback = InitItem;
        // Clicks on rows come through the same handler as the scene's own buttons.
        mWrap.clickCallback = DealClickUIButton;
        mWrap.Reset(true, true);
    }

    private void InitItem(GameObject item, int index)
    {
        PublicClass.ActivityInfoXml info = mListActivity[index];
        // The row is named by the activity id that the click reads back.
        item.name = info.ActivityID.ToString();
        PublicFunction.GetComponentByLocalPath<UILabel>(item, "BtnActivity/LabelName").text = info.ActivityName;
        PublicFunction.GetComponentByLocalPath<UILabel>(item, "BtnActivity/LabelText").text = info.Description;
        UILabel labelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "BtnActivity/LabelLevel");
        // A level 20 role sees an activity that needs level 25 as locked, and its level label is
        // shown. At level 25 or above the label is hidden.
        bool locked = HRLogicRole.GetInstance().GetMainRoleData().Level < info.ActivityLevel;
        labelLevel.gameObject.SetActive(locked);
        // The key carries the level, e.g. "UIActivityLevelDetail25", and any "{0}" in the text
        // becomes "25".
        labelLevel.text = PLocalization.Localize("UIActivityLevelDetail" + info.ActivityLevel).Replace("{0}", info.ActivityLevel.ToString());
        PAutoUITexture texture = PublicFunction.GetComponentByLocalPath<PAutoUITexture>(item, "BtnActivity/TextureIcon");
        if (texture != null)
        {
            // Each row starts its own icon coroutine. OnOnDestroy stops any that are still
            // running.
            StartCoroutine(texture.InitData(info.ImagePath, true));
        }
    }

    /// <summary>
    /// Module numbers of the activity table: 1 activity dungeons, 2 treasure snatching, 3 arena,
    /// 4 world boss, 5 trial tower, 6 tournament.
    /// </summary>
    private System.Type GetModuleScene(int moduleID)
    {
        switch (moduleID)
        {
            case 1: return typeof(HRSceneActivityDuplicatePass);
            case 2: return typeof(HRSceneIndiana);
            case 3: return typeof(HRSceneArena);
            case 4: return typeof(HRSceneWordBoss);
            case 5: return typeof(HRSceneTrialTower);
            case 6: return typeof(HRSceneContest);
        }
        // Any other module number gives null, and the click is then ignored.
        return null;
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        // Only the row button opens a module. Its parent is the row that InitItem named with the
        // activity id.
        if (click.name.Equals("BtnActivity"))
        {
            int activityID = 0;
            // If the row name is not a number, activityID stays 0.
            int.TryParse(click.transform.parent.name, out activityID);
            PublicClass.ActivityInfoXml info = HRXmlActivity.GetInstance().GetActivityInfoXmlByXml(activityID);
            // A missing activity or an unknown module leaves sceneType null, and nothing opens.
            System.Type sceneType = (info != null) ? GetModuleScene(info.ModuleID) : null;
            if (sceneType == null)
            {
                return;
            }
            // Any running novice guide is closed before this screen is left.
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
            if (sceneType == typeof(HRSceneActivityDuplicatePass))
            {
                // The dungeons come back to this list after a fight.
                HRLogicDuplicate.GetInstance().SetCurrentbackType(HRLogicDuplicate.BACKCOMBATTYPE.ACTIVE);
            }
            // Opens the module's screen as a box without the open effect.
            HRLogicMainUI.GetInstance().MainShowScene(sceneType, PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
    }
}
