/*
 * Shows the famous-general achievements in a scrolling list and closes on its close button. When
 * the scene data initializes, the achievement rows are loaded from the XML table. InitData then
 * hooks UpdateItem and DealClickUIButton into the wrap content, which asks for each row by index.
 * Each row compares mSun, read from HRLogicFamousGeneral, with the achievement's Condition and is
 * drawn either as locked with a progress bar or as completed.
 */
using UnityEngine;
using System.Collections.Generic;
using PublicClass;
using ZalveFen;

public class HRSceneFamousAchievement : GTScene
{
    private JALTENORWrapContent mJALTENORWrapContent;
    private List<AchievementXmlInfo> mAchievementXmlInfoList = new List<AchievementXmlInfo>();

    /// <summary>
    /// Read once when this scene object is created; later changes to the logic's value do not reach
    /// rows this instance draws afterwards.
    /// </summary>
    private int mSun = HRLogicFamousGeneral.GetInstance().GetGoodSun;//好感度

    protected override void OnStart()
    {
        base.OnStart();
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
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/FamousGeneral/PanelFamousAchievement.prefab");
    }

    protected override void OnInitMsgData()
    {
        // This scene registers no messages, so the message stage is marked done at once.
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // Rows are built only once the prefab instance exists; the achievement list is taken
        // straight from the XML table.
        if (mUI != null)
        {
            mAchievementXmlInfoList = HRXmlFamousGeneral.GetInstance().GetAchievementXmlInfoList;
            InitData(mUI);
        }
    }
    #region 消息注册、处理函数

    private void RegisterMessage()
    {

    }
    #endregion

    private void InitData(GameObject ui)
    {
        UIScrollView mUIScrollView = PublicFunction.GetComponentByLocalPath<UIScrollView>(mUI, "PanelMove");
        mJALTENORWrapContent = PublicFunction.GetComponentByLocalPath<JALTENORWrapContent>(mUIScrollView.gameObject, "Items");
        // The wrap content gets the row count, UpdateItem to fill each row and DealClickUIButton
        // for clicks inside rows, and is then reset.
        mJALTENORWrapContent.maxNum = mAchievementXmlInfoList.Count;
        mJALTENORWrapContent.clickCallback = new UIEventListener.VoidDelegate(DealClickUIButton);
        mJALTENORWrapContent.updateItemCallback = new JALTENORWrapContent.Callback(UpdateItem);
        mJALTENORWrapContent.Reset(true, true);
    }
    
    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        // Reached both from scene button clicks and from clicks inside list rows; only BtnClose
        // acts, and it destroys this scene.
        if (click.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    private void UpdateItem(GameObject item, int index)
    {
        UILabel LabelComplete = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelCompleted");
        UILabel LabelCondition = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelCondition");
        UILabel LabelName = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelName");
        UILabel LabelNum = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelNum");
        UILabel LabelExpValue = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelExp");
        UILabel LabelReward = PublicFunction.GetComponentByLocalPath<UILabel>(item, "LabelReward");
        UISprite SpriteComplete = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteCompleted");
        UISprite SpriteExp = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteExp");
        UISprite SpriteExpBg = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteExpBg");
        UISprite SpriteHeart = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteHeart");
        UISprite SpriteMain = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteMain");
        UISprite SpriteQuality = PublicFunction.GetComponentByLocalPath<UISprite>(item, "SpriteQuality");

        if (mAchievementXmlInfoList != null)
        {
            AchievementXmlInfo AchievementInfo = mAchievementXmlInfoList[index];
            LabelName.text = AchievementInfo.Name;
            LabelExpValue.text = string.Format("{0}/{1}", mSun, AchievementInfo.Condition);
            LabelNum.text = AchievementInfo.Condition.ToString();
            LabelCondition.text = PLocalization.Localize("UIFamousGeneralCondition").Replace("{0}", AchievementInfo.Condition.ToString());
            LabelReward.text = PLocalization.Localize("UIFamousGeneralReward").Replace("{0}", AchievementInfo.Reward.ToString());
            // Places the heart just right of the condition text: the label's x plus its width plus
            // 18. For example, x -100 and width 150 put the heart at 68.
            float SpriteHeartpoint = LabelCondition.transform.localPosition.x + LabelCondition.width + 18;
            SpriteHeart.transform.localPosition = new Vector2(SpriteHeartpoint, SpriteHeart.transform.localPosition.y);
            // The progress fill is capped at 1. Below that it is mSun divided by Condition: 30 of
            // 120 gives 0.25, and equal values give 1 through the division.
            if (mSun > AchievementInfo.Condition)
            {
                SpriteExp.fillAmount = 1;
            }
            else
            {
                SpriteExp.fillAmount = (float)mSun / AchievementInfo.Condition;
            }
            // All progress and completion parts are re-enabled first because each branch below
            // hides only some of them; without this, a row object drawn earlier in the other state
            // would keep those parts hidden.
            LabelExpValue.enabled = true;
            SpriteExp.enabled = true;
            SpriteExpBg.enabled = true;
            SpriteComplete.enabled = true;
            LabelComplete.enabled = true;

            // Not yet reached: every label and sprite in the row, inactive ones included, is
            // greyed to 200/255. The completion mark is hidden and the icon call gets false.
            if (mSun < AchievementInfo.Condition)
            {

                foreach (UILabel temp in item.GetComponentsInChildren<UILabel>(true))
                {
                    temp.color = new Color(200.0f / 255.0f, 200.0f / 255.0f, 200.0f / 255.0f);
                }
                foreach (UISprite temp in item.GetComponentsInChildren<UISprite>(true))
                {
                    temp.color = new Color(200.0f / 255.0f, 200.0f / 255.0f, 200.0f / 255.0f);
                }
                SpriteComplete.enabled = false;
                LabelComplete.enabled = false;
                HRSceneManager.GetInstance().SetPublicIconImage(0, SpriteMain, 10012, SpriteQuality, 1, false);
            }
            else
            {
                // Reached: the progress bar is hidden and the row is set back to white. The
                // completion mark and text are drawn red, and the icon call gets true.
                LabelExpValue.enabled = false;
                SpriteExp.enabled = false;
                SpriteExpBg.enabled = false;
                foreach (UILabel temp in item.GetComponentsInChildren<UILabel>(true))
                {
                    temp.color = Color.white;
                }
                foreach (UISprite temp in item.GetComponentsInChildren<UISprite>(true))
                {
                    temp.color = Color.white;
                }
                SpriteComplete.color = Color.red;
                LabelComplete.color = Color.red;
                HRSceneManager.GetInstance().SetPublicIconImage(0, SpriteMain, 10012, SpriteQuality, 1, true);
            }
        }
    }

}
