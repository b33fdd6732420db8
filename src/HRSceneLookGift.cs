/*
 * Builds a grid of the goods the treasure dig can give, from the list already held by
 * HRLogicMysteryShop. No request is made at open. A hidden template row is cloned once per good
 * and placed in rows of four. Each clone gets its name, count and an icon and colour by star.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// 宝藏奖励预览
/// Grid of the goods the treasure dig can give, as loaded by
/// HRLogicMysteryShop.SendDigtreasureShow before this opens. Enter or Close go back to the dig.
/// </summary>
public class HRSceneLookGift : GTScene
{
    /// <summary>
    /// Template row, hidden and cloned for each good.
    /// </summary>
    protected GameObject mItem;
    /// <summary>
    /// Parent of the clones.
    /// </summary>
    protected GameObject mItems;

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        StopAllCoroutines();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        if (click.name.Equals("BtnEnter") || click.name.Equals("BtnClose"))
        {
            // Both buttons reopen the dig screen as a box without the open effect.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRScenUnchartenTreaure), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Indiana/PanelIndianaTenGift.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            mItem = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove/Items/Item").gameObject;
            mItems = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelMove/Items").gameObject;
            // Every good in the list gets its own clone, so an empty list leaves the grid empty.
            CreateItems(HRLogicMysteryShop.GetInstance().GetGiftLoolListStar());
        }
    }

    /// <summary>
    /// Rows of four, 115 apart across and 143 apart down, from the template's place.
    /// </summary>
    private void CreateItems(List<PublicClass.IndianaDataTen> list)
    {
        // The template itself stays hidden, so it never shows as an extra cell.
        mItem.SetActive(false);
        Vector3 start = mItem.transform.localPosition;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject obj = Instantiate(mItem) as GameObject;
            // Each clone is named by its list index.
            obj.name = i.ToString();
            obj.transform.parent = mItems.transform;
            obj.transform.localScale = Vector3.one;
            // Index 5 lands in column 1 of row 1, at start + (115, -143).
            obj.transform.localPosition = start + new Vector3(115 * (i % 4), -143 * (i / 4), 0);
            obj.SetActive(true);

            PublicClass.IndianaDataTen data = list[i];
            // Star 5 shows quality 4, the highest frame.
            int quality = Mathf.Clamp(data.Star - 1, 0, 4);
            UILabel labelName = PublicFunction.GetComponentByLocalPath<UILabel>(obj, "LabelName");
            labelName.text = data.PropsName;
            // The name's colour follows the same quality as the frame.
            HRSceneManager.GetInstance().SetPublicLabelColor(labelName, quality);
            PublicFunction.GetComponentByLocalPath<UILabel>(obj, "LabelNum").text = data.PropsNum.ToString();
            HRSceneManager.GetInstance().SetPublicIconImage(data.Propsid, PublicFunction.GetComponentByLocalPath<UISprite>(obj, "TexIcon"),
                data.Iconid, PublicFunction.GetComponentByLocalPath<UISprite>(obj, "TexLevel"), quality, true);
        }
    }
}
