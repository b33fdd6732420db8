/*
 * Shows the soul system cover panel for a short time. Path init sets the message flag and the
 * prefab path; scene data init then starts a coroutine that destroys the panel half a second
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalveFen;

/// <summary>
/// 魂灵界面
/// </summary>
public class HRSceneSoulSystemCover : GTScene
{
    #region From GTScene

    // 初始化场景路径
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        //设置消息是否处理完毕（默认是false）
        //消息处理完毕后，必须调用该方法，否则该场景无法接受重复的打开
        SetMsgOverFlag(true);

        SetScenePath("UI/SoulSystem/PanelSoulSystemCover.prefab");
    }

    // 初始化消息数据
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
    }

    // 初始化场景数据
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        // The coroutine removes this scene by itself; nothing else here closes it.
        StartCoroutine(yeldReturn());
    }

    // 开始时调用
    protected override void OnStart()
    {
        base.OnStart();
    }

    // Destroy时调用
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // If the object is destroyed earlier, the pending coroutine is stopped.
        StopAllCoroutines();
    }

    // 每帧刷新
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    // 每帧最后调用
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    // 每秒调用
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();

    }

    // 点击场景性按钮
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
    }

    // 刷新数据（通过消息中心，直接拿到数据）
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    #endregion

    #region 私有方法

    private IEnumerator yeldReturn()
    {
        // WaitForSeconds counts scaled game time, so a paused time scale delays the removal.
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    #endregion
}
