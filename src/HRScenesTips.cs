/*
 * Shows a tips panel with a localized message and a button that opens the VIP scene. It follows
 * the scene lifecycle: OnInitScenePath names the prefab, OnInitMsgData registers observers and
 * sets the message flag without waiting for a reply, and OnInitSceneData wires collider clicks and
 * sets the text, with clicks dispatched by name in DealClickUIButton.
 */
using System;
using UnityEngine;
using ZalveFen;

/// <summary>
/// 类名：道具提示
/// </summary>
public class HRScenesTips : GTScene
{

    #region  Unity引擎提供的函数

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

    #endregion


    #region  回调函数

    // 点击UI按钮
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }
    // 刷新数据
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    // 加载场景的PREFAB路径
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/GiftPack/PanelTips.prefab");
    }

    // 加载场景相关信息
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Observers are registered before the flag is set, so they exist from the start of the
        // message phase.
        RegisterMessage();
        // 不一定必须要有数据
        SetMsgOverFlag(true);

    }

    // 初始化场景数据
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        InitXmlData(mUI);
        if (mUI != null)
        {
            // Without includeInactive only active colliders are found, so a button hidden at this
            // point gets no click handler.
            BoxCollider[] boxClider = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider item in boxClider)
            {
                //基本方法加载
                UIEventListener onClick = UIEventListener.Get(item.gameObject);
                onClick.onClick = ClickUIButton;
            }
        }
        // The message text comes from the localized key UIRechargeLabletext23 regardless of what
        // opened the panel.
        UILabel label = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelTips/PanelBack/Labeltext");
        label.text=PLocalization.Localize("UIRechargeLabletext23");
    }

    #endregion

    #region  自定义函数

    /// <summary>
    /// 事件注册  消息处理
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUnchartedTreasureInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnDig");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGiftShow");


    }


    /// <summary>
    /// 初始化数据返回
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnUnchartedTreasureInit(Notification ev)
    {
        // Sets the same flag that OnInitMsgData has already set.
        SetMsgOverFlag(true);
    }




    #endregion

    #region  自定义处理处理UI事件的通用方法，通常所有的按钮点击都会通过它来处理

    /// <summary>
    /// 点击处理UI按钮事件，处理UI事件的通用方法，通常所有的按钮点击都会通过它来处理
    /// </summary>
    /// <param name="click">点击的按钮</param>
    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        // BtnClose destroys this scene; BtnGetTask opens HRSceneVip through HRLogicMainUI with
        // PanelBoxNoEffect and leaves this panel open.
        if (click.name.Equals("BtnClose"))
        {
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.Equals("BtnGetTask"))
        {
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneVip), ZalveFen.PANELTYPE.PanelBoxNoEffect, true, null, true);

        }
        else if (click.name.Equals("BtnGiftLook"))
        {
        }


    }
    #endregion 

    #region 初始化界面数据


    private void InitXmlData(GameObject ui)
    {
    }


    private void UnchartenInit()
    {
    }


    #endregion 

}
