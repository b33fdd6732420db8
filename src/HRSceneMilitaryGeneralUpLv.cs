/*
 * A short transitional scene loads its prefab and shows the waiting overlay while its scene path
 * is set. After two second-ticks it opens HRSceneMilitaryGeneralAdvancedTip as a box panel and
 * destroys itself.
 */
using System;

using ZalveFen;

using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class HRSceneMilitaryGeneralUpLv : GTScene
{
    /// <summary>
    /// 加载记时
    /// </summary>
    private float mNumTime;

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

        // Once the counter reaches 2, setting it to -999 keeps it from reaching 2 again for about
        // a thousand more ticks, so InitPropsList runs only once.
        mNumTime += 1;
        if (mNumTime >= 2)
        {
            mNumTime = -999; //注意, 这里赋值是为了防止报错
            InitPropsList();
        }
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

        SetScenePath("UI/MilitaryGeneral/Maya1.prefab");

        // The waiting overlay is shown as soon as the scene path is set, before the UI data is
        // ready.
        HRSceneManager.GetInstance().ShowWaitingScene(true, false);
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
            
        }
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    private void RegisterMessage()
    {
        
    }

    /// <summary>
    /// 构建列表信息
    /// </summary>
    private void InitPropsList()
    {
        // The tip scene is shown before this scene destroys itself.
        GTSceneManager.GetInstance().ShowScene(typeof(HRSceneMilitaryGeneralAdvancedTip), PANELTYPE.PanelBoxNoEffect);
        GTSceneManager.GetInstance().DestoryScene(this);
    }

    /// <summary>
    /// UI事件覆盖函数
    /// </summary>
    private void DealClickUIButton(GameObject clickBtn)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + clickBtn.name);
        }
    }
}
