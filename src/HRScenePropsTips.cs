/*
 * A popup scene that shows one prop's name, count, description and icon. OnInitScenePath sets the
 * prefab path, and OnInitMsgData registers for "ReturnUIPropsTipsBack" before posting that same
 * notification. OnRefreshData re-runs OnInitSceneData, which attaches a click handler to every
 * BoxCollider in mUI. InitData then finds labels and sprites by object name, and
 * InitTreasureTipsData fills them from HRLogicTips. Clicks pass through OnClickUIButton to
 * DealClickUIButton, where only "BtnClose" destroys the scene.
 */
using UnityEngine;
using ZalveFen;

/// <summary>
/// 道具提示界面
/// </summary>
public class HRScenePropsTips : GTScene
{
    private UILabel mLabelSceneName = null;                                            // 宝箱名称

    private UILabel LabelPropsName = null;                                             // 宝物名字
    private UILabel LabelPropsNum = null;                                              // 宝物的数量
    private UILabel mLabelPropsSynopsis = null;                                        // 道具的简介

    private UISprite mSpritePropsIcon = null;                                          // 道具图片
    private UISprite mSpriteQualityBox = null;                                         // 道具的白色图片


    /// <summary>
    /// Starts as an empty instance and is replaced by whatever HRLogicTips returns in
    /// InitTreasureTipsData.
    /// </summary>
    private PublicClass.PropsData mPropsData = new PublicClass.PropsData();         // 道具的基本信息

    // Start is called before the first frame update
    protected override void OnStart()
    {
        base.OnStart ();

        if( DebugLogSwitch )
        {
        }
    }

    /// <summary>
    /// 在场景被移除时被系统调用.
    /// </summary>
    protected override void OnOnDestroy ()
    {
        base.OnOnDestroy ();

        // Stops coroutines started on this component once the scene is torn down.
        base.StopAllCoroutines ();                  // 停止场景中所有的协程
    }

    /// <summary>
    /// 逻辑Updata函数.
    /// </summary>
    protected override void OnUpdate ()
    {
        base.OnUpdate ();
    }

    /// <summary>
    /// 逻辑OnLarteUpdate函数.
    /// </summary>
    protected override void OnLateUpdate ()
    {
        base.OnLateUpdate ();
    }

    /// <summary>
    /// 秒更新函数.
    /// </summary>
    protected override void OnSecondUpdate ()
    {
        base.OnSecondUpdate ();
    }

    /// <summary>
    /// 快速响应函数块函数
    /// </summary>
    /// <param name="click"></param>
    protected override void OnClickUIButton (GameObject click)
    {
        base.OnClickUIButton (click);
        // The base class handles the click first, then this scene checks for its own close button.
        DealClickUIButton(click);
    }

    protected override void OnRefreshData ()
    {
        base.OnRefreshData ();

        // Each refresh repeats the full setup, so handlers are reattached and label and sprite
        // fields are looked up again.
        OnInitSceneData ();
    }

    /// <summary>
    /// 初始化场景路径.
    /// </summary>
    protected override void OnInitScenePath ()
    {
        base.OnInitScenePath ();

        SetScenePath ("UI/MainUI/PanelPropsTips.prefab");
    }

    /// <summary>
    /// 初始化消息数据.
    /// </summary>
    protected override void OnInitMsgData ()
    {
        base.OnInitMsgData ();

        // The observer is registered before the notification below is posted.
        RegisterMessage ();

        // 关闭ScenePropsShow
        NotificationCenter.DefaultCenter ().PostNotification (this, "ReturnUIPropsTipsBack");
    }

    /// <summary>
    /// 初始化场景数据.
    /// </summary>
    protected override void OnInitSceneData ()
    {
        base.OnInitSceneData ();

        if (mUI != null)
        {
            // Passing true includes inactive children, so colliders hidden at this point also get
            // the click handler.
            BoxCollider[] boxClids = mUI.GetComponentsInChildren<BoxCollider>(true);

            foreach (BoxCollider box in boxClids)
            {
                // 添加标记
                UIEventListener listener = UIEventListener.Get(box.gameObject);

                // Assignment replaces any earlier onClick, so repeated refreshes do not stack
                // handlers on the same object.
                listener.onClick = ClickUIButton;
            }

            // 初始化UI数据
            InitData (mUI);
        }
    }
    #region Message 消息


    /// <summary>
    /// 注册消息.
    /// </summary>
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter ().AddObserver (this, "ReturnUIPropsTipsBack");
    }

    /// <summary>
    /// 返回主界面消息
    /// </summary>
    /// <param name="ev">Ev.</param>
    private void ReturnUIPropsTipsBack (Notification ev)
    {
        // Only sets the message-over flag and does nothing else with the notification.
        SetMsgOverFlag (true);
    }
    #endregion

    /// <summary>
    /// 初始化UI数据.
    /// </summary>
    /// <param name="ui">Ui.</param>
    private void InitData( GameObject ui )
    {
        if (ui != null)
        {
            // Labels are matched by GameObject name. If several share a name, the last one found
            // wins, and a name with no match leaves its field unchanged.
            UILabel[] uiLabels = ui.GetComponentsInChildren<UILabel> (true);

            foreach (UILabel label in uiLabels)
            {
                if (label.gameObject.name == "LabelPropsName")      // 宝物名称
                {
                    LabelPropsName = label;
                }
                else if (label.gameObject.name == "LabelPropsNum")  // 宝物数量
                {
                    LabelPropsNum = label;
                }
                else if (label.gameObject.name == "LabelPropsSynopsis")   // 道具的描述 简介
                {
                    mLabelPropsSynopsis = label;
                }
            }

            // 查找UISprite
            UISprite[] sprites = ui.GetComponentsInChildren<UISprite> ();

            foreach (UISprite sprite in sprites)
            {
                if (sprite.gameObject.name == "SpriteQualityBox")   // 图片背景
                {
                    mSpriteQualityBox = sprite;
                }
                else if (sprite.gameObject.name == "SpritePropsIcon")
                {
                    mSpritePropsIcon = sprite;
                }
            }
        }

        // Runs even when ui is null, using whatever label and sprite fields are already set.
        InitTreasureTipsData ();
    }

    /// <summary>
    /// 初始化宝物提示界面
    /// </summary>
    private void InitTreasureTipsData()
    {
        // 初始化道具的TIps
        mPropsData = HRLogicTips.GetInstance ().GetPropsdataForID ();

        // 设置道具名称的颜色
        HRSceneManager.GetInstance ().SetPublicLabelColor (LabelPropsName, mPropsData.Quality);
        LabelPropsName.text = mPropsData.Name;
        // 设置道具的数量
        LabelPropsNum.text = PLocalization.Localize ("UITreasureTipsLabelNum").Replace ("{0}", HRLogicTips.GetInstance ().GetPropsNum().ToString());

        // 设置道具描述
        mLabelPropsSynopsis.text = mPropsData.Depict;

        // The item ID, icon ID and quality are passed together with both sprites, so the icon and
        // its quality frame are set in one call.
        HRSceneManager.GetInstance ().SetPublicIconImage (mPropsData.ItemID, mSpritePropsIcon, mPropsData.IconID, mSpriteQualityBox, mPropsData.Quality, true);
    }

    /// <summary>
    /// 处理UI按钮
    /// </summary>
    /// <param name="click">Click.</param>
    private void DealClickUIButton(GameObject click)
    {
        if( DebugLogSwitch )
        {
            UnityEngine.Debug.Log ( string.Format ( "Click={0}",click.name));
        }

        // Only the object named "BtnClose" triggers an action. Clicks on any other collider are at
        // most logged.
        if( click.name.Equals ( "BtnClose"))
        {
            // 返回界面
            GTSceneManager.GetInstance ().DestoryScene (this);
        }
    }
}
