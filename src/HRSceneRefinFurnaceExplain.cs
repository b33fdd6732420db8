/*
 * Shows an explanation popup whose one label gets one of two localized texts, chosen by the
 * refining-furnace logic's tag, and closes on any click. OnInitScenePath names the prefab.
 * OnInitMsgData registers for "ReturnUILoadingBack" and then posts it, so the handler sets the
 * message-over flag. OnInitSceneData then wires every collider to the click handler and fills the
 * label.
 */
using UnityEngine;
using ZalveFen;

/// <summary>
/// 军械制造释义
/// </summary>
public class HRSceneRefinFurnaceExplain : GTScene
{
    // 内容内容
    private UILabel mContentLabel = null;

    // ***********************场景需要继承的类方法***********************//
    /// <summary>
    /// 构造
    /// </summary>
    public HRSceneRefinFurnaceExplain()
    {
    }
    /// <summary>
    /// 场景开始时调用
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch)
        {
        }
    }
    /// <summary>
    /// 场景结束时调用
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        base.StopAllCoroutines();
    }
    /// <summary>
    /// 每帧被调用
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
    /// <summary>
    /// 在OnUpdate()之后调用
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }
    /// <summary>
    /// 每秒调用一次
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }
    /// <summary>
    /// 鼠标、手指点击UI
    /// 在GTScene中已经响应了事件
    /// 如果派生类需要对事件给出不同的反应
    /// 可以重载该函数
    /// </summary>
    /// <param name="click">点击的UI</param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // The base class handles the click first, then DealClickUIButton closes the panel.
        DealClickUIButton(click);
    }
    /// <summary>
    /// 当数据被更新的时候被调用
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }
    /// <summary>
    /// bundle中的模型显示之前加载的东西
    /// 即可在这里添加初始化模型节点的信息
    /// 注意，这里是指模型
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/RefinFurnace/PanelRefinFurnaceExplain.prefab");
    }
    /// <summary>
    /// 模型创建完成后被调用
    /// 用户可以在这里初始化消息和模型信息
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();

        // This must run before the post below, so this scene is already an observer when the
        // notification is sent.
        RegisterMessage();

        // 场景已经创建完成，将Loading界面销毁
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUILoadingBack");
    }
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // Passing true includes inactive children, so colliders on hidden objects also get click
        // handlers.
        BoxCollider[] colliders = mUI.GetComponentsInChildren<BoxCollider>(true);
        foreach (BoxCollider collider in colliders)
        {
            UIEventListener listener = UIEventListener.Get(collider.gameObject);
            // This assignment replaces any onClick handler already set on that object's listener.
            listener.onClick = ClickUIButton;
        }

        InitXmlData(mUI);
    }
    // ***********************内部函数***********************//
    // 注册消息
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUILoadingBack");
    }

    // ***********************消息响应函数***********************//
    // 接受消息
    private void ReturnUILoadingBack(Notification ev)
    {
        // This is reached through the notification that OnInitMsgData posts right after
        // registering.
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// 处理鼠标、手指点击UI
    /// </summary>
    /// <param name="click">点击的UI</param>
    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        // Whichever collider is clicked, the whole scene is destroyed; the clicked object's name
        // is only logged.
        GTSceneManager.GetInstance().DestoryScene(this);
    }    
    /// <summary>
    /// 初始化XML数据
    /// </summary>
    private void InitXmlData(GameObject ui)
    {
        //1.1 从游戏物体中找到需要设定数据的UI组件
        Transform[] children = ui.GetComponentsInChildren<Transform>();
        // Without true, inactive children are skipped; if several objects are named ContentLabel,
        // the last one found is kept.
        foreach (Transform child in children)
        {
            if (child.gameObject.name == "ContentLabel")
            {
                mContentLabel = child.gameObject.GetComponent<UILabel>();
            }
        }

        //2.1 相应的数据进行设置
        if (mContentLabel != null)
        {
            // Tag 1 and tag 2 pick the text; any other tag, or no label found, leaves the prefab's
            // own text.
            int tag = HRLogicRefinFurnace.GetInstance().mTag;
            if (tag == 1)
            {
                mContentLabel.text = PLocalization.Localize("UIRefinFurnaceLabeInstructionsContent");
            }
            else if (tag == 2)
            {
                mContentLabel.text = PLocalization.Localize("UIRefinFurnaceLabeInstructionsContent2");
            }
        }
    }
}
