/*
 * Pop-up that lists the temple reward rows from HRXmlArmyCorp in a recycling JALTENORWrapContent.
 * Each time the wrap content shows a row, UpdateItemData fills that row's labels and icons. Only
 * BtnBack does anything on click, and it closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using PublicClass;
using ZalveFen;
public class HRSceneArmyCorpGuanGongTempleReward : GTScene
{
    private UILabel mLabelPrestige;
    private UILabel mLabelSilverCoin;
    /// <summary>
    /// Maps a reward level to the row object currently showing it. Recycling reuses row objects, so
    /// an existing key is overwritten and no duplicate is added.
    /// </summary>
    Dictionary<int, GameObject> mDicItems = new Dictionary<int, GameObject>();

    /// <summary>
    /// Read once when the scene object is created. The wrap content's maxNum and all label values
    /// come from this snapshot.
    /// </summary>
    List<ArmyCorpTempleRewardData> list = HRXmlArmyCorp.GetInstance().GetArmyCorpTempleRewardDataList();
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
        if (click.name == "BtnBack")
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }

    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/ArmyCorp/PanelArmyCorpGuanGongTempleReward.prefab");

    }

    protected override void OnInitMsgData()
    {
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// Sizes the wrap content to the list, starts at index 0, hooks up the fill and click
    /// callbacks, and then calls Reset so the visible rows are built.
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        JALTENORWrapContent wrapContentItems = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUI, "MovePanel/Items");
        wrapContentItems.maxNum = list.Count;

        wrapContentItems.first = 0;
        wrapContentItems.updateItemCallback = UpdateItemData;

        wrapContentItems.clickCallback = DealClickUIButton;
        wrapContentItems.Reset(false, true);
    }
    //函数定义--------------------------------------------------------------------------------------------------

    //消息注册
    private void RegisterMessage()
    {

    }
    /// <summary>
    /// The row's existence is checked by looking up the reward data whose level equals the row
    /// index, and that data's Level keys mDicItems. The values shown on the labels are read from
    /// list[index].
    /// </summary>
    private void UpdateItemData(GameObject item, int index)
    {
        if (list.Count >= index)
        {

            ArmyCorpTempleRewardData data = HRXmlArmyCorp.GetInstance().GetArmyCorpTempleRewardDataByLevel(index);
            if (data != null)
            {
                if (!mDicItems.ContainsKey(data.Level))
                {
                    mDicItems.Add(data.Level, item);
                }
                else
                {
                    mDicItems[data.Level] = item;
                }

                UILabel[] UiLabels = item.GetComponentsInChildren<UILabel>(true);
                for (int i = 0, imax = UiLabels.Length; i < imax; i++)
                {
                    UILabel UiLabel = UiLabels[i];
                    if (UiLabel.name == "LabelPhysical")
                    {
                        UiLabel.text = string.Format(PLocalization.Localize("UIArmyCorpGuanGongTempleReward2"), list[index].Phy.ToString());
                    }
                    else if (UiLabel.name == "LabelPrestigeNum")
                    {
                        UiLabel.text = list[index].Prestige.ToString();
                    }
                    else if (UiLabel.name == "LabelSilverCoinNum")
                    {
                        UiLabel.text = list[index].Silver.ToString();
                    }
                    else if (UiLabel.name == "LabelTitle" && index != 0)
                    {
                        UiLabel.text = string.Format(PLocalization.Localize("UIArmyCorpGuanGongTempleReward3"), list[index].Level.ToString());
                    }
                    else if (UiLabel.name == "LabelTitle" && index == 0)
                    {
                        UiLabel.text = PLocalization.Localize("UIArmyCorpGuanGongTempleReward7");
                    }
                    else if (UiLabel.name == "LabelPrestige")
                    {
                        // These fields keep the last matching labels found, so the coloring below
                        // applies to this row's labels when the row has them.
                        mLabelPrestige = UiLabel;
                    }
                    else if (UiLabel.name == "LabelSilverCoin")
                    {
                        mLabelSilverCoin = UiLabel;
                    }
                }
                UISprite[] UiSprites = item.GetComponentsInChildren<UISprite>(true);
                UISprite SpritePrestige = null;
                UISprite SpriteSliver = null;
                UISprite SpriteQuality1 = null;
                UISprite SpriteQuality2 = null;
                for (int i = 0, imax = UiSprites.Length; i < imax; i++)
                {
                    UISprite UiSprite = UiSprites[i];
                    if (UiSprite.name == "SpritePrestige")
                    {
                        SpritePrestige = UiSprite;
                    }
                    else if (UiSprite.name == "SpriteSliver")
                    {
                        SpriteSliver = UiSprite;
                    }
                    else if (UiSprite.name == "SpriteQuality1")
                    {
                        SpriteQuality1 = UiSprite;
                    }
                    else if (UiSprite.name == "SpriteQuality2")
                    {
                        SpriteQuality2 = UiSprite;
                    }
                }
                // Applies fixed icon and quality frames for props 24006 and 24001 to this row's
                // sprites, using each prop's quality from HRXmlProps.
                HRSceneManager.GetInstance().SetPublicIconImage(24006, SpritePrestige, 203384, SpriteQuality1, HRXmlProps.GetInstance().GetPropsDataForID(24006).Quality, true);
                HRSceneManager.GetInstance().SetPublicIconImage(24001, SpriteSliver, 203376, SpriteQuality2, HRXmlProps.GetInstance().GetPropsDataForID(24001).Quality, true);

                // Colors the two amount captions by the same prop qualities, through the fields
                // set in the label loop above.
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabelPrestige, HRXmlProps.GetInstance().GetPropsDataForID(24006).Quality);
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabelSilverCoin, HRXmlProps.GetInstance().GetPropsDataForID(24001).Quality);
            }
            else
            {
                // When no reward row exists for this level, the row is left unfilled, and the
                // error is logged only when DebugLogSwitch is on.
                if (DebugLogSwitch)
                {
                    Debug.LogError("QKT:当前等级奖励信息部存在:" + list[index].Level);
                }
            }
        }
    }
    /// <summary>
    /// Wrap content click callback. It has no body, so clicks on rows have no effect.
    /// </summary>
    private void DealClickUIButton(GameObject obj)
    {

    }
}
