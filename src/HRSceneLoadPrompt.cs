/*
 * Shows a prompt with the size of a pending resource download and lets the player either quit or
 * continue. The caller passes the byte count and a continue callback through SetDownloadSize,
 * which converts the size to megabytes and stores it. InitData later writes that stored value into
 * the size label when scene data initialises. The enter button runs the stored callback and then
 * destroys this scene; the cancel button quits the application.
 */
using UnityEngine;
using ZalveFen;

/// <summary>
/// 资源下载提示场景
/// </summary>
public class HRSceneLoadPrompt : GTScene
{
    /// <summary>
    /// 下载的Size
    /// </summary>
    double mDownloadSize = 0;

    /// <summary>
    /// 回调
    /// </summary>
    GTUpdateManager.CallBackDelegate mClickEnterCallBack;


    /**************************************************************************/
    //protected override
    /// <summary>
    /// 开始
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();

        RegisterMessage();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        StopAllCoroutines();
    }

    /// <summary>
    /// 更新
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// 延迟更新
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    /// <summary>
    /// One秒更新
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    /// <summary>
    /// 点击UI按钮
    /// </summary>
    /// <param name="click"></param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        // 处理点击按钮
        DealClickUIButton(click);
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    /// <summary>
    /// 初始化场景PATH
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("Local/PanelLoadPrompt.prefab", false);
    }

    /// <summary>
    /// 初始化消息数据
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // Marks the message stage as finished right away, because this scene waits for nothing;
        // the loading and login scenes set this flag only after their coroutines end.
        SetMsgOverFlag(true);

    }

    /// <summary>
    /// 初始化场景数据
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            InitData(mUI);
        }
    }

    /// <summary>
    /// 注册消息
    /// </summary>
    void RegisterMessage()
    {

    }


    /// <summary>
    /// 设置资源更新下载大小
    /// </summary>
    /// <param name="size"></param>
    public void SetDownloadSize(long size, GTUpdateManager.CallBackDelegate clickEnterCallBack)
    {
        mClickEnterCallBack = clickEnterCallBack;

        // 这里获得下载量的大小是按MB计算
        double baseSize = 1024.0f * 1024.0f;
        // Bytes are divided by 1,048,576 to get megabytes, then rounded to two places: 3,500,000
        // bytes gives 3.33786, stored as 3.34. The log line prints both the rounded and the
        // unrounded value.
        double downloadSize = (size / baseSize);
        mDownloadSize = System.Math.Round(downloadSize, 2);

        LogManager.Log(this, string.Format("Need DownloadSize={0}/{1}MB", mDownloadSize.ToString(), downloadSize.ToString()));
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="ui"></param>
    void InitData(GameObject ui)
    {
        if (ui != null)
        {
            UILabel label = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "LabelSize");
            if (label != null)
            {
                // The label is written only here, from the value SetDownloadSize stored, so a size
                // set after scene data is initialised is not shown; with no size set it reads
                // 0.00.
                label.text = string.Format("{0:N2}", mDownloadSize);
            }
        }
    }

    /// <summary>
    /// 处理UI按钮的事件
    /// </summary>
    /// <param name="click"></param>
    void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }

        if (click.name.Equals("BtnCancel"))
        {
            // Cancel ends the whole application rather than returning to an earlier scene.
            Application.Quit();
        }
        else if (click.name.Equals("BtnEnter"))
        {
            if (mClickEnterCallBack != null)
            {
                // The callback runs before the scene is destroyed; if none was passed, an error is
                // logged and the scene still closes.
                mClickEnterCallBack();
            }
            else
            {
                Debug.LogError("mClickEnterCallBack Is Null");
            }

            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
}
