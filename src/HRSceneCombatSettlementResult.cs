/*
 * Shows the combat settlement result panel once a fight ends. When scene data is set up, it routes
 * clicks from every collider under the UI to its own handler and clears the combat-in-progress
 * flag. It then finds its labels and sprite by child name and fills them from the combat logic
 * according to the combat type. Afterwards it resets role, bag and time-scale state. BtnOK hands
 * control back to the combat logic, while BtnRePlay posts a replay notification and destroys the
 * panel.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class HRSceneCombatSettlementResult : GTScene
{
    public UISprite mSprite0;
    public UILabel mLabelFailure;
    public UILabel mLabelTheme;
    public UILabel mLabel1;
    public UILabel mLabel2;
    public UILabel mLabel3;

    public PublicClass.COMBATTYPE mType;
    protected override void OnStart()
    {
        base.OnStart();
    }
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Coroutines are stopped and the waiting scene is hidden whenever the panel is torn down,
        // including after a replay click destroys it.
        this.StopAllCoroutines();
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/Combat/PanelCombatSettlementResult.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // Any child with a BoxCollider becomes a button: its onClick is replaced, not added
            // to, so it goes through OnClickUIButton to DealClickUIButton.
            BoxCollider[] btns = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (var btn in btns)
            {
                UIEventListener lis = UIEventListener.Get(btn.gameObject);
                lis.onClick = OnClickUIButton;
            }

            HRLogicCombat.GetInstance().SetmIsCombatIng(false);
            // The exact-name lookup overwrites any inspector-assigned fields it matches; a child
            // that is not found leaves its field unchanged, so a null label would throw below.
            Transform[] trs = transform.GetComponentsInChildren<Transform>();
            foreach (Transform tr in trs)
            {
                if (tr.name == "LabelTheme")
                    mLabelTheme = tr.GetComponentInChildren<UILabel>();
                else if (tr.name == "Label1")
                    mLabel1 = tr.GetComponentInChildren<UILabel>();
                else if (tr.name == "Label2")
                    mLabel2 = tr.GetComponentInChildren<UILabel>();
                else if (tr.name == "Label3")
                    mLabel3 = tr.GetComponentInChildren<UILabel>();
                else if (tr.name == "Sprite0")
                    mSprite0 = tr.GetComponent<UISprite>();
            }
            mType = HRLogicCombat.GetInstance().GetmType();
            // TreeMonster fights show gold and harm with the first reward text; every other type
            // shows GetNumByID(24006), swaps the sprite and uses the second reward text.
            if (mType == PublicClass.COMBATTYPE.TreeMonster)
            {
                mLabel2.text = HRLogicCombat.GetInstance().GetmGold().ToString();
                mLabel1.text = HRLogicCombat.GetInstance().GetmHarm().ToString();
                mLabel3.text = PLocalization.Localize("UICombatChallengeReward1");
            }
            else
            {
                mLabel2.text = HRLogicCombat.GetInstance().GetNumByID(24006).ToString();
                HRSceneManager.GetInstance().SetUISpriteName(mSprite0, "label_229");
                mLabel3.text = PLocalization.Localize("UICombatChallengeReward2");
                mLabel1.text = HRLogicCombat.GetInstance().GetmHarm().ToString();
            }
        }

        // These resets run even when mUI is null, so game speed returns to normal regardless.
        HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(false);
        HRLogicBag.GetHRLogicBag().SetCombatType(false);
        Time.timeScale = 1;
    }
    //--------Private---------------
    private void RegisterMessage()
    {
    }

    private void ReturnUILoadingBack(Notification ev)
    {
    }
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (clickBtn.name.Equals("BtnOK"))
        {
            HRLogicCombat.GetInstance().OnEndPlayCombatClick(gameObject);
        }
        // Separate ifs with case-sensitive exact names; clicks on any other collider do nothing
        // here.
        if (clickBtn.name.Equals("BtnRePlay"))
        {
            NotificationCenter.DefaultCenter().PostNotification(this, "OnReplayCombatClicked");
            Destroy(gameObject);
        }
    }


}
