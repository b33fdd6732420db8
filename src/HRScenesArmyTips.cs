using System;
using UnityEngine;
using ZalveFen;

/// <summary>
/// Scene for the army tips panel: it loads its prefab, registers for three notifications, and
/// routes clicks from its BoxCollider children to one name-based handler.
/// </summary>
public class HRScenesArmyTips : GTScene
{
    public HRScenesArmyTips()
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
        // Stops every coroutine this component started, so none keep running after the scene is
        // torn down.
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
        // Prefab path for this scene, set during path initialization.
        SetScenePath("UI/ArmyCorpDuplicate/PaneArmyTips.prefab");
    }


    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered first, and the message-over flag is set afterwards.
        RegisterMessage();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        InitXmlData(mUI);
        if (mUI != null)
        {
            // Each child with a BoxCollider becomes a clickable button wired to ClickUIButton; a
            // child without a collider gets no click handler.
            BoxCollider[] b = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (var tran in b)
            {
                UIEventListener ue = UIEventListener.Get(tran.gameObject);
                ue.onClick = ClickUIButton;
            }
        }
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUnchartedTreasureInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnDig");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGiftShow");
    }


    //管道寻宝初始化
    private void ReturnUnchartedTreasureInit(Notification ev)
    {
        // Handles the observed notification of the same name by setting the message-over flag
        // again.
        SetMsgOverFlag(true);
    }


    /// <summary>
    /// Dispatches on the clicked object's name using an exact, case-sensitive Equals; a name
    /// matching none of the three branches does nothing.
    /// </summary>
    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        if (click.name.Equals("BtnClose"))//关闭界面
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.Equals("BtnGetTask"))//领取考核任务
        {
            // Opens HRSceneTroops through the main UI as a PanelBoxNoEffect panel; this scene is
            // not destroyed here.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneTroops), PANELTYPE.PanelBoxNoEffect, true, null, true);
        }
        else if (click.name.Equals("BtnGiftLook"))//查看奖励
        {
        }
    }




    private void InitXmlData(GameObject ui)
    {
    }

   





    private void UnchartenInit()
    {
        
    }
}
