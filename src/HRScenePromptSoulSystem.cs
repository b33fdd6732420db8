/*
 * Shows a prompt panel whose label is filled with a localized text about lacking space, with one
 * button that closes it and one that opens HRSceneSoulBag. During message init it adds itself as
 * an observer of ReturnPromptSoulSystemBack and then posts that same notification; the handler
 * sets the message-over flag. Both buttons destroy the scene, and BtnArrange opens the bag first.
 */
using UnityEngine;
using ZalveFen;

/// <summary>
/// 背包已满提示框
/// </summary>
public class HRScenePromptSoulSystem : GTScene
{
    #region 控制类成员变量
    #endregion

    #region 视图类成员变量

    private UILabel mContentLabel;

    #endregion

    #region 生命周期函数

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

    #endregion

    #region 消息处理相关函数

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    #endregion

    #region OnInitXXX相关函数

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/SoulSystem/PanelPromptSoulSystem.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        RegisterMessage();

        // Posted only after RegisterMessage so this scene is already listed as an observer.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnPromptSoulSystemBack");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        
        InitXmlData(mUI);
    }

    #endregion

    #region 消息监听相关函数

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnPromptSoulSystemBack");
    }

    /// <summary>
    /// The method name matches the notification name given to AddObserver.
    /// </summary>
    void ReturnPromptSoulSystemBack(Notification ev)
    {
        SetMsgOverFlag(true);
    }

    #endregion

    #region click响应函数

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.Equals("BtnArrange"))
        {
            // The bag scene is opened before this prompt is destroyed.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSoulBag), PANELTYPE.PanelBoxNoEffect, true, null, true);

            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    #endregion

    #region init data

    private void InitXmlData(GameObject ui)
    {
        // Without includeInactive, inactive children are skipped; if several children are named
        // LabelText, the last one found is used.
        Transform[] transforms = ui.GetComponentsInChildren<Transform>();

        foreach (Transform trans in transforms)
        {
            if (trans.gameObject.name == "LabelText")
            {
                mContentLabel = trans.gameObject.GetComponent<UILabel>();
            }
        }

        // If no LabelText is found, the panel keeps its prefab text.
        if (mContentLabel != null)
        {
            mContentLabel.text = PLocalization.Localize("UISoulSystemLabelUnEnoughPlacePrompt");
        }
    }

    #endregion

    #region 自定义函数
    #endregion
}
