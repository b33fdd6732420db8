// <summary>
// 副本扫荡
// </summary>
using ZalveFen;
using System;
using UnityEngine;
using PublicClass;
/// <summary>
/// Builds the sweep result screen: one panel per challenge run, each cloned from a hidden "Item"
/// template and stacked vertically, showing that run's experience, soul, silver and reward icons.
/// CloneItems loops over the run count from HRLogicDuplicate and offsets each panel by the previous
/// run's reward rows. InitItems fills the labels and places rewards through CreateReward in a
/// five-column grid. Reward icons are named "id_count", which OnIconClick parses to open item tips.
/// Clicking the black backdrop closes the screen, and when the continuous combat flag is set and no
/// novice guide is active, it first opens the treasures scene.
/// </summary>
public class HRSceneContinuousCombatReward : GTScene
{
    public HRSceneContinuousCombatReward()
        : base()
    {
    }

    /// <summary>
    /// officeAll.y is the fixed height of a panel. iconOffice is the spacing of reward icons and
    /// adds height for each row of rewards beyond the first in the 5-column grid.
    /// </summary>
    Vector2 officeAll = new Vector2(0.0f, 400.0f);
    Vector2 iconOffice = new Vector2(111.0f, 111.0f);
    /// <summary>
    /// Running vertical offset shared across panels. It only grows more negative, and its starting
    /// value of 0 puts the first panel on the template.
    /// </summary>
    float mOffset = 0.0f;
    /// <summary>
    /// Reward icon template of the panel most recently filled; InitItems sets it before
    /// CreateReward clones it.
    /// </summary>
    GameObject mRewardModle;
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
        if (click.name == "BtnSpriteBlack")
        {
            // The treasures scene opens before this scene is destroyed, and the destroy happens in
            // either case.
            if(HRLogicDuplicate.GetInstance().FloagContinuousCombat && !HRLogicNoviceGuide.GetInstance().HaveNoviceGuide())
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneNormalDuplicateTreasures), PANELTYPE.PanelBox, false);
            }
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    ///////////////////////////Scene Manager
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/Duplicate/PanelContinuousCombatReward.prefab");
    }

    protected override void OnInitMsgData()
    {
        RegisterMessage();
        base.OnInitMsgData();

        // No server replies are awaited, so the message phase ends at once.
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            // Only the first scroll view found is searched. Each collider object named Item is
            // hidden and used as a template, and each one produces a full set of panels.
            UIScrollView panel = mUI.GetComponentInChildren<UIScrollView>();
            BoxCollider[] cols = panel.transform.GetComponentsInChildren<BoxCollider>();
            for (int i = 0; i < cols.Length; i++)
            {
                if (cols[i].gameObject.name == "Item")
                {
                    cols[i].gameObject.SetActive(false);
                    CloneItems(cols[i].gameObject);
                }
            }
        }
        else
        {
            Debug.LogError("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
        }
    }

    protected void CloneItems(GameObject item)
    {
        for (int i = 0; i < HRLogicDuplicate.GetInstance().GetCurrentChallengesNum(); i++)
        {
            GameObject objClone = Instantiate(item) as GameObject;
            objClone.SetActive(true);
            objClone.transform.name = i.ToString();
            objClone.transform.parent = item.transform.parent;
            // Each panel sits below the previous one by 400 plus 111 for each reward row beyond the
            // first in the previous run. For example, 13 rewards give 400 + 2*111 = 622.
            if (i > 0)
            {
                DuplicateLienSettledAward perty = HRLogicDuplicate.GetInstance().GetDuplicateLienSettledAward(i - 1);
                if (perty != null && perty.DicCards.Count + perty.DicGoods.Count > 0)
                {
                    mOffset -= officeAll.y;
                    // Integer division happens before the multiply, so 5 rewards add (5-1)/5 = 0
                    // rows of height and 6 rewards add 1 row.
                    mOffset -= ((perty.DicCards.Count + perty.DicGoods.Count - 1) / 5 * iconOffice.y);
                }
                else
                {
                    mOffset -= officeAll.y;
                }
            }
            objClone.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y + mOffset, 0);
            objClone.transform.localEulerAngles = Vector3.zero;
            objClone.transform.localScale = Vector3.one;

            // A null award destroys this clone inside InitItems, but the next panel's offset still
            // advances by the fixed 400.
            InitItems(objClone, i, HRLogicDuplicate.GetInstance().GetDuplicateLienSettledAward(i));
        }
    }

    protected void InitItems(GameObject objClone, int index, DuplicateLienSettledAward data)
    {
        if (data == null)
        {
            if (objClone != null)
            {
                Destroy(objClone);
            }
            return;
        }
        // The title uses the location data for the current pass at difficulty 1 and wave 1, so
        // every panel shows the same name.
        DuplicatePassLocationData DPLD = HRXmlDuplicate.GetInstance().GetDuplicatePassLocationDataByPassIdAndDifficultyIdAndWaveNum(HRLogicDuplicate.GetInstance().GetCurrentInPassId(), 1, 1);
        UILabel name = PublicFunction.GetComponentByLocalPath<UILabel>(objClone, "SpriteTitle/LabelName");
        if (name)
        {
            name.text = DPLD.Name;
        }
        UILabel Num = PublicFunction.GetComponentByLocalPath<UILabel>(objClone, "LabelNum");
        if (Num)
        {
            // Runs are numbered from 1 in the label, so index 0 shows 1.
            Num.text = string.Format(PLocalization.Localize("UIPanelContinuousCombatReward8"),(index + 1).ToString());
        }
        UILabel exp = PublicFunction.GetComponentByLocalPath<UILabel>(objClone, "LabelExp");
        if (exp)
        {
            exp.text = data.Exp.ToString();
        }
        UILabel soul = PublicFunction.GetComponentByLocalPath<UILabel>(objClone, "LabelSoul");
        if (soul)
        {
            soul.text = data.Soul.ToString();
        }
        UILabel silver = PublicFunction.GetComponentByLocalPath<UILabel>(objClone, "LabelSilver");
        if (silver)
        {
            silver.text = data.Gold.ToString();
        }
        UISprite expImage = PublicFunction.GetComponentByLocalPath<UISprite>(objClone, "SpriteBar/SpriteBar");
        if (expImage)
        {
            // The bar divides the role's current experience by the experience required for its
            // level, read at display time, so every panel shows the same fill.
            expImage.fillAmount = (float)HRLogicRole.GetInstance().GetMainRoleData().Exp / (float)HRXmlTips.GetInstance().GetRoleUpLevelDataByLevel(HRLogicRole.GetInstance().GetMainRoleData().Level).Exp;
        }
        UILabel lv = PublicFunction.GetComponentByLocalPath<UILabel>(objClone, "LabelLv");
        if (lv)
        {
            lv.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), HRLogicRole.GetInstance().GetMainRoleData().Level);
        }
        GameObject groupReward = PublicFunction.GetComponentByLocalPath<Transform>(objClone, "GroupReward").gameObject;
        // Overwritten for each panel, so the CreateReward calls below clone this panel's own
        // template.
        mRewardModle = PublicFunction.GetComponentByLocalPath<Transform>(objClone, "GroupReaw/SpriteIcon").gameObject;
        mRewardModle.SetActive(false);

        UISprite bg = PublicFunction.GetComponentByLocalPath<UISprite>(objClone, "SpriteBg");
        // The background grows by 111 for each reward row beyond the first, matching the offset used
        // in CloneItems.
        bg.height += (int)((data.DicCards.Count + data.DicGoods.Count - 1) / 5 * iconOffice.y);

        if (data != null)
        {
            // A run with no cards and no goods hides the reward group and returns before any icon
            // is made.
            if (data.DicCards.Count <= 0 && data.DicGoods.Count<=0)
            {
                groupReward.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            groupReward.gameObject.SetActive(false);
            return;
        }
        // onum keeps counting across both dictionaries, so goods continue the grid after the
        // cards; with 3 cards, the first goods icon takes slot 3.
        int onum = 0;
        foreach (int id in data.DicCards.Keys)
        {
            int dicvalue;
            dicvalue = data.DicCards[id];
            CreateReward(onum,id, dicvalue);
            onum = onum + 1;
        }

        foreach (int id in data.DicGoods.Keys)
        {
            int dicvalue;
            dicvalue = data.DicGoods[id];
            CreateReward(onum,id,dicvalue);
            onum = onum + 1;
        }
    }

    protected void CreateReward(int index,int id, int dicValue)
    {
        GameObject item = Instantiate(mRewardModle)as GameObject;
        item.SetActive(true);
        item.name = string.Format("{0}_{1}",id,dicValue);
        item.transform.parent = mRewardModle.transform.parent;
        item.transform.localScale = Vector3.one;
        item.transform.localEulerAngles = Vector3.zero;
		item.transform.localPosition = mRewardModle.transform.localPosition;
        // Slot index maps to row index/5 and column index%5. For example, slot 7 is row 1, column
        // 2, offset (222, -111) from the template. Slot 0 keeps the template position.
        if (index!=0)
        {
            int h = index / 5;
            int w = index % 5;
            item.transform.localPosition += new Vector3(iconOffice.x * w, -1.0f * iconOffice.y * h, 0.0f);
        }
        else
        {
            item.transform.localPosition = mRewardModle.transform.localPosition;
        }
        // The id_count name set above is what OnIconClick splits to open the tips.
        UIEventListener.Get(item).onClick = OnIconClick;
        int quality = 0;
        int type = 0;
        UISprite icon = item.GetComponent<UISprite>();
        UISprite qulityIcon = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteQuality");
        // type and quality are filled by reference from the id before the icon image is set.
        HRLogicDuplicate.GetInstance().GetNameByID(id, ref type, ref quality);
        HRSceneManager.GetInstance().SetPublicIconImage(id, icon, quality, qulityIcon, type, true);
    }
    private void RegisterMessage()
    {
    }

    private void OnIconClick(GameObject btn)
    {
        // Only icons made in CreateReward get this listener, and their names are built as
        // id_count, so both parts are integers.
        int id = int.Parse(btn.name.Split('_')[0]);
        int count = int.Parse(btn.name.Split('_')[1]);
        HRLogicTips.GetInstance().OpenTips(MAINUITYPE.Duplicate, id, count);
    }
}
