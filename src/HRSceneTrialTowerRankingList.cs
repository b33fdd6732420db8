/*
 * Shows the trial tower ranking panel: on message init it registers for a reply notification,
 * shows a waiting screen and asks HRLogicTrialTower for the ranking list, and the reply handler
 * hides the waiting screen and, on Result 0, marks message loading as done. Scene-data init then
 * finds the panels and labels in the prefab, writes the player's own rank and highest floor, and
 * hands the ranking list to a JALTENORWrapContent that calls InitItemData for each visible row.
 * Each row's GameObject is renamed to the role id it shows, so a tap on its role icon can recover
 * that id and open the other player's lineup.
 */
using System;
using System.Collections.Generic;
using PublicClass;
using LitJson;

using UnityEngine;

using ZalveFen;

public class HRSceneTrialTowerRankingList : GTScene {

    // UI控件
    private UISprite spriteItemBg;
    /// <summary>
    /// These hold the widgets of the row most recently filled by InitItemData; they are looked up
    /// again for every row and are not tied to any single item.
    /// </summary>
    private UILabel labelRoleLevel;
    private UILabel labelRoleName;
    private UILabel labelItemRanking;
    private UILabel labelItemLayers;
    private UISprite spriteRoleRank;
    private UISprite spriteRanking;
    private UISprite spriteRole;
    private UISprite spriteQuilty;
    private UILabel labelRoleArmy;

    // -----非UI数据
    private List<LogicClimpTowerData> mListLogicClimpTowerData = new List<LogicClimpTowerData>();

    //-------------------------------------场景模版函数（必须有）

    // Use this for initialization
    protected override void OnStart() {
        base.OnStart();
    }
    protected override void OnOnDestroy() {
        base.OnOnDestroy();
        // Stops coroutines started on this scene so none keep running after it is torn down.
        StopAllCoroutines();
    }
    protected override void OnUpdate() {
        base.OnUpdate();
    }
    protected override void OnLateUpdate() {
        base.OnLateUpdate();
    }
    protected override void OnSecondUpdate() {
        base.OnSecondUpdate();
    }

    // 处理界面按钮事件
    protected override void OnClickUIButton(GameObject click) {
        base.OnClickUIButton(click);
        // Base handling runs first, then this scene's own buttons are checked by name.
        DealClickUIButton(click);
    }
    protected override void OnRefreshData() {
        base.OnRefreshData();
    }
    protected override void OnInitScenePath() {
        base.OnInitScenePath();
        // This is the prefab path the base scene loads, so it must match the asset name exactly,
        // spelling included.
        SetScenePath("UI/TrialTower/PanelTrialTowerRankingLsit.prefab");
    }

    // 场景需要初始化的消息数据
    protected override void OnInitMsgData() {
        base.OnInitMsgData();
        // The observer is registered before the request goes out so the reply cannot arrive
        // unheard; the string passed to the request is the same name registered here and matches
        // the handler method below.
        RegisterMessage();
        // The waiting screen stays up until ReturnSceneInitTrialTowerRankingLsitData hides it,
        // whatever the result.
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicTrialTower.GetInstance().SendLogicGetInitClimpTowerRankingListData("ReturnSceneInitTrialTowerRankingLsitData");
    }

    // 初始化场景数据
    protected override void OnInitSceneData() {
        base.OnInitSceneData();
        // mUI is the loaded prefab instance; without it no widgets can be found, and the error is
        // logged only when DebugLogSwitch is on.
        if (mUI != null) {
            SearchForGameObject();
            
        } else if (DebugLogSwitch.Equals(true)) {
            Debug.LogError("mUI is null");
        }
    }

    // 注册消息监听
    private void RegisterMessage() {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneInitTrialTowerRankingLsitData");
    }

    // 监听结果
    private void ReturnSceneInitTrialTowerRankingLsitData(Notification ev) {
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData data = (ResultData)ev.data;
        // Result 0 sets the message flag; any other result still hides the waiting screen but
        // leaves the flag unset.
        if (data.Result == 0) {
            SetMsgOverFlag(true);
        }
    }

    // 查找游戏物体
    private void SearchForGameObject() {
        UIPanel panelBack = null;
        UIPanel panelMove = null;
        // 获取界面面板对象
        UIPanel[] arrayPanel = mUI.GetComponentsInChildren<UIPanel>(true);
        // The array includes inactive children because of the true argument; panels are matched by
        // exact name, and if names repeat the last one found wins.
        foreach (UIPanel panel in arrayPanel) {
            if (panel.name.Equals("PanelBack")) {
                panelBack = panel;
            } else if (panel.name.Equals("PanelMove")) {
                panelMove = panel;
            }
        }

        UILabel labelRanking = null;
        UILabel labelLayers = null;
        // 获取背景面板上的控件
        if (panelBack != null) {
            // Labels are searched across the whole prefab, not only under PanelBack; PanelBack
            // only has to exist for the search to run, and if it is missing both labels stay null
            // and their texts are skipped.
            UILabel[] arrayLabel = mUI.GetComponentsInChildren<UILabel>(true);
            foreach (UILabel label in arrayLabel) {
                if (label.name.Equals("LabelRanking")) {
                    labelRanking = label;
                } else if (label.name.Equals("LabelLayers")) {
                    labelLayers = label;
                }
            }
        }

        // 初始化奖励面板信息
        InitClimbTowerRewardWindowInfo(panelMove, labelRanking, labelLayers);
    }

    // 初始化奖励面板信息
    private void InitClimbTowerRewardWindowInfo(UIPanel panelMove, UILabel labelRanking, UILabel labelLayers) {
        // When ClimpTowerRankingFlag is 0 the rank number is formatted into the localized text;
        // any other flag shows a second fixed localized string instead. [b] and the hex tag are
        // NGUI bold and colour markup, closed by [-].
        if (labelRanking != null) {
            if (HRLogicTrialTower.GetInstance().ClimpTowerRankingFlag == 0) {
                labelRanking.text = "[b][F5F57D]" + string.Format(PLocalization.Localize("UITrialTowerRankingLsitLabelRangkingValue0"), HRLogicTrialTower.GetInstance().ClimpTowerRanking.ToString()) + "[-]";
            } else {
                labelRanking.text = "[b][F5F57D]" + PLocalization.Localize("UITrialTowerRankingLsitLabelRangkingValue1") + "[-]";
            }
        }
        if (labelLayers != null) {
            // Builds, for example, the localized prefix, then highest floor 37, then the localized
            // floor unit, with the colour tag wrapping the number and the unit.
            labelLayers.text = "[b]" + PLocalization.Localize("UITrialTowerRankingLsitLabelClimpTowerLayers") + "[64FF00]" + HRLogicTrialTower.GetInstance().GetLogicTrialTowerData().HighestLayers.ToString() + PLocalization.Localize("UITrialTowerRankingLsitLabelLayers") + "[-]";
        }

        // 刷新item列表
        UIScrollView uiScrollView = panelMove.GetComponentInChildren<UIScrollView>();
        // PanelMove has to exist in the prefab, since it is used without a null check to find the
        // scroll view; the rows are set up only when a scroll view is found.
        if (uiScrollView != null) {
            // The list is cached before the wrap content can call InitItemData, which reads only
            // this cached copy.
            GetListLogicClimpTowerData();
            JALTENORWrapContent jaltenorWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "PanelMove/Items");
            // The row count comes from the same getter used to fill the cache, so InitItemData's
            // index guard trips only if that list changes afterwards.
            jaltenorWrapContent.maxNum = HRLogicTrialTower.GetInstance().GetListLogicClimpTowerData().Count;
            jaltenorWrapContent.first = 0;
            jaltenorWrapContent.updateItemCallback = InitItemData;
            jaltenorWrapContent.clickCallback = DealClickItemsButton;
            // The callbacks are assigned before Reset so the rebuild can already fill rows and
            // route taps; first set to 0 starts from the top of the list.
            jaltenorWrapContent.Reset(false, true);
        }
    }

    // 处理界面按钮
    private void DealClickUIButton(UnityEngine.Object btn) {
        if (btn.name.Equals("BtnClose")) {
            // BtnClose is the only button this scene handles itself.
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    // 获取排行榜角色列表
    public void GetListLogicClimpTowerData() {
        mListLogicClimpTowerData = HRLogicTrialTower.GetInstance().GetListLogicClimpTowerData();
    }

    // 刷新每一个item信息
    private void InitItemData(GameObject item, int index) {
        LogicClimpTowerData tempLogicClimpTowerData = null;
        // Guard for an index beyond the cached list: it logs both values and leaves the row
        // untouched.
        if (mListLogicClimpTowerData.Count <= index) {
            Debug.LogError("mListLogicClimpTowerData.Count=" + mListLogicClimpTowerData.Count);
            Debug.LogError("index=" + index);
            return;
        }
        tempLogicClimpTowerData = mListLogicClimpTowerData[index];

        // Renames the row to its role id, for example "10023", which DealClickItemsButton later
        // parses from the icon button's parent.
        item.name = tempLogicClimpTowerData.RoleId.ToString();
        // The widgets are fetched by child path on every call because the wrap content reuses row
        // objects; each update below is skipped when its widget is null.
        spriteItemBg = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteItemBg");
        labelRoleLevel = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelRoleLevel");
        labelRoleName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelRoleName");
        labelItemRanking = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelItemRanking");
        labelItemLayers = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelItemLayers");
        spriteRoleRank = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteRolerank");
        spriteRanking = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteRanking");
        spriteRole = PublicFunction.GetComponentByLocalPath<UISprite>(item, "BtnSpriteRole");
        spriteQuilty = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteQuilty");
        labelRoleArmy = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelRoleArmy");

        // 刷新玩家所在的军团名
        if (labelRoleArmy != null) {
            // An empty army name clears the label so a reused row doesn't keep a previous player's
            // army; otherwise the name is shown in square brackets.
            if (tempLogicClimpTowerData.ArmyName != string.Empty) {
                labelRoleArmy.text = "[" + tempLogicClimpTowerData.ArmyName + "]";
            } else {
                labelRoleArmy.text = string.Empty;
            }
        }

        // 刷新自己的角色名的指示图片
        if (spriteRoleRank != null) {
            // The marker is turned on only for the row whose role id equals the main role's, and
            // turned off explicitly otherwise because rows are reused.
            if (tempLogicClimpTowerData.RoleId == HRLogicRole.GetInstance().GetMainRoleData().RoleId){
                spriteRoleRank.gameObject.SetActive(true);
            }else{
                spriteRoleRank.gameObject.SetActive(false);
            }
        }

        // 刷新角色图标
        if (spriteRole != null && spriteQuilty != null) {
            // The hero id and the icon id are both derived from sex and MGStars; the same star
            // value also goes to the quality frame.
            HRSceneManager.GetInstance().SetPublicIconImage(HRLogicRole.GetInstance().GetRoleHeroId(tempLogicClimpTowerData.Sex, tempLogicClimpTowerData.MGStars), spriteRole, HRLogicRole.GetInstance().GetRoleIconImageId(tempLogicClimpTowerData.Sex, tempLogicClimpTowerData.MGStars), spriteQuilty, tempLogicClimpTowerData.MGStars, true);
        }

        if (labelRoleLevel != null) {
            labelRoleLevel.text = tempLogicClimpTowerData.Level.ToString();
        }
        if (labelRoleName != null) {
            labelRoleName.text = tempLogicClimpTowerData.Name;
        }

        if (labelItemLayers != null) {
            labelItemLayers.text = tempLogicClimpTowerData.Floor.ToString() + PLocalization.Localize("UITrialTowerRankingLsitLabelLayers");
        }

        if (labelItemRanking != null) {
            // The rank text is cleared first so a reused row keeps no old text; only indexes 3 and
            // above write a new one below.
            labelItemRanking.text = string.Empty;
        }

        // 刷新名次
        if (spriteItemBg != null && spriteRanking != null) {
            // Styling depends on the list position, not on the Ranking value. Indexes 0 to 2 show
            // a ranking sprite and their own background colour. Indexes 3, 4 and beyond follow the
            // same path, hiding the sprite and writing Ranking into the label, so Ranking 6 gives
            // 第6名.
            switch (index) {
                case 0:
                    spriteRanking.enabled = true;
                    spriteItemBg.color = new Color32(218, 180, 57, 255);
                    HRSceneManager.GetInstance().SetUISpriteName(spriteRanking, "label_143_1");
                    break;
                case 1:
                    spriteRanking.enabled = true;
                    spriteItemBg.color = new Color32(217, 92, 164, 255);
                    HRSceneManager.GetInstance().SetUISpriteName(spriteRanking, "label_143_2");
                    break;
                case 2:
                    spriteRanking.enabled = true;
                    spriteItemBg.color = new Color32(105, 58, 172, 255);
                    HRSceneManager.GetInstance().SetUISpriteName(spriteRanking, "label_143_3");
                    break;
                case 3:
                    spriteItemBg.color = new Color32(66, 78, 100, 255);
                    spriteRanking.enabled = false;
                    if (labelItemRanking != null) {
                        labelItemRanking.text = "第" + tempLogicClimpTowerData.Ranking.ToString() + "名";
                    }
                    break;
                case 4:
                    spriteRanking.enabled = false;
                    spriteItemBg.color = new Color32(66, 78, 100, 255);
                    if (labelItemRanking != null) {
                        labelItemRanking.text = "第" + tempLogicClimpTowerData.Ranking.ToString() + "名";
                    }
                    break;
                default:
                    spriteItemBg.color = new Color32(66, 78, 100, 255);
                    spriteRanking.enabled = false;
                    if (labelItemRanking != null) {
                        labelItemRanking.text = "第" + tempLogicClimpTowerData.Ranking.ToString() + "名";
                    }
                    break;
            }
        }
    }

    // 处理列表按键事件
    private void DealClickItemsButton(GameObject click) {
        if (DebugLogSwitch) {
            Debug.Log(click.name);
        }
        // Only taps on the role icon are handled; the parent row's name holds the role id set in
        // InitItemData, and a name that doesn't parse as a long is ignored.
        if (click.name.Equals("BtnSpriteRole")) {
            long roleId = 0;
            if (long.TryParse(click.transform.parent.name, out roleId).Equals(true)) {
                if (DebugLogSwitch) {
                    Debug.Log(roleId);
                }
                HRLogicArray.GetInstance().ShopOtherArray(roleId);
            }
        }
    }
}
