/*
 * Stores the picked order in HRLogicArmyCorp, closes, then posts the opener's notification with
 * the order's int value. Any button other than the four order buttons closes the box with no
 * change. On open, the toggle whose name equals "Btn" plus the current order's name is ticked.
 */
using UnityEngine;

/// <summary>
/// 排序方式选择框
/// Picks the order of the guild join requests (time, level, combat power or rank), then posts
/// the notification the opener gave HRLogicArmyCorpBoxManager.ShowSortTypeBox.
/// </summary>
public class HRSceneArmySort : GTScene
{
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        StopAllCoroutines();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        if (click.name == "BtnTime")
        {
            SetSortType(HRLogicArmyCorp.SORTTYPE.TIME);
        }
        else if (click.name == "BtnLevel")
        {
            SetSortType(HRLogicArmyCorp.SORTTYPE.LEVEL);
        }
        else if (click.name == "BtnCombat")
        {
            SetSortType(HRLogicArmyCorp.SORTTYPE.COMBAT);
        }
        else if (click.name == "BtnRank")
        {
            SetSortType(HRLogicArmyCorp.SORTTYPE.RANK);
        }
        else
        {
            // Any other button, such as a close button, leaves the order unchanged.
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/ArmyCorp/PanelArmyCorpSort.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // No request is made, so the box shows at once.
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // The current order is shown ticked.
            UIToggle[] toggles = mUI.GetComponentsInChildren<UIToggle>(true);
            string current = "Btn" + HRLogicArmyCorp.GetInstance().GetSortType().ToString();
            foreach (UIToggle toggle in toggles)
            {
                // SORTTYPE.TIME gives "BtnTIME", which matches a toggle named BtnTime because case
                // is ignored. All other toggles are unticked.
                toggle.value = string.Equals(toggle.name, current, System.StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    private void SetSortType(HRLogicArmyCorp.SORTTYPE type)
    {
        HRLogicArmyCorp.GetInstance().SetSortType(type);
        ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        // The order is stored first, so the opener's redraw reads the new one.
        NotificationCenter.DefaultCenter().PostNotification(this, HRLogicArmyCorpBoxManager.GetInstance().GetShowSceneRetunFunctinon(), (int)type);
    }
}
