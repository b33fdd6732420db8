/*
 * Shows the world boss result panel with the player's damage, rank, combined prestige and silver
 * rewards, and the killer's name. Its single observer is registered in OnInitScenePath.
 * OnInitMsgData then asks HRLogicWordBoss to end the event with the ReturnWordBossRward reply,
 * which sets the message flag. OnInitSceneData wires the click handlers, finds the labels and
 * fills them from the singleton. BtnEnter opens the activity scene and destroys this one.
 */
using System;
using UnityEngine;
using ZalveFen;

public class HRSceneWordBossRward : GTScene
{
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
        // Registering here, ahead of OnInitMsgData's request, ensures the ReturnWordBossRward
        // observer exists before any reply can be posted.
        RegisterMessage();
        base.OnInitScenePath();

        SetScenePath("UI/WorldBoss/PanelWordBossRward.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        HRLogicWordBoss.GetInstance().SendWordBossEnd("ReturnWordBossRward");
    }

    /// <summary>
    /// Every BoxCollider under mUI, inactive ones included, routes clicks to ClickUIButton.
    /// FindChildrens then looks up the labels and fills them itself.
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        base.OnInitSceneData();
        if (mUI != null)
        {
            BoxCollider[] boxes = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider b in boxes)
            {
                UIEventListener.Get(b.gameObject).onClick = ClickUIButton;
            }
        }
        FindChildrens();
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnWordBossRward");
    }

    /// <summary>
    /// Sets the message flag without checking a result.
    /// </summary>
    private void ReturnWordBossRward(Notification ev)
    {
        SetMsgOverFlag(true);
    }

    protected UILabel mLabelHurt;
    protected UILabel mLabelRank;

    protected UILabel mLabelRewardNum;
    protected UILabel mLabelRewardNum1;

    protected UILabel mLabelSiver;
    protected UILabel mLabelSiver1;

    protected GameObject mBtnEnter;
    protected UILabel mLabelRoleName;

    private void FindChildrens()
    {
        // The button is found through its JALTENORImageButton component but kept only as its
        // GameObject.
        mBtnEnter = PublicFunction.GetComponentByLocalPath<JALTENORImageButton>(this.gameObject, "PanelWordBossRward/PanelBg/BtnEnter").gameObject;
        mLabelHurt = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBossRward/PanelBg/GroupSpend/LabelHurt");
        mLabelRank = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBossRward/PanelBg/GroupSpend/LabelRank");
        mLabelRewardNum = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBossRward/PanelBg/GroupSpend/LabelRewardNum");

        mLabelSiver = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBossRward/PanelBg/GroupSpend/LabelSiver");

        mLabelRoleName = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelWordBossRward/PanelBg/GroupSpend/LabelRoleName");

        InitUI();
    }
    /// <summary>
    /// Rewards are sums of rank and kill values, for example 300 rank prestige plus 200 kill
    /// prestige shows "500". An empty killer name shows the UIWordBossLable28 text.
    /// </summary>
    private void InitUI()
    {
        mLabelHurt.text = HRLogicWordBoss.GetInstance().GetHurtkill().ToString();
        mLabelRank.text = HRLogicWordBoss.GetInstance().GetHurtRank().ToString();
        mLabelRewardNum.text =( HRLogicWordBoss.GetInstance().GetRankPrestige() + HRLogicWordBoss.GetInstance().GetKillPrestige()).ToString();

        mLabelSiver.text = (HRLogicWordBoss.GetInstance().GetRankSiver() + HRLogicWordBoss.GetInstance().GetKillSiver()).ToString();

        if (HRLogicWordBoss.GetInstance().GetKillName() == string.Empty)
        {
            mLabelRoleName.text = PLocalization.Localize("UIWordBossLable28");
        }
        else
        {
            mLabelRoleName.text = HRLogicWordBoss.GetInstance().GetKillName();
        }
        
    }

    #region 点击响应
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
        if (clickBtn.name.Equals("BtnEnter"))
        {
            // Opens the activity scene first, then destroys this scene through the scene manager.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneActivity), PANELTYPE.PanelBoxNoEffect, true, null, true);
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
    #endregion
}
