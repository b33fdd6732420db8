/*
 * Shows an effect panel that closes itself. Once the scene is built, every collider is hooked to
 * the shared click handler, and the effect component at PanelMain/choupai is given destroyEnd as
 * its end callback. When that component reports its end, destroyEnd destroys the scene, so the
 * panel stays up only while the effect runs. Clicks get only the base handling.
 */
using UnityEngine;

public class HRSceneGlare : GTScene {

    public HRSceneGlare()
        : base()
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
        base.StopAllCoroutines();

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
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();

    }
//////////////module base function////////////////////////////////////////////////////////////////////////

    protected override void OnInitScenePath()
    {
        RegisterMessage();
        base.OnInitScenePath();
        SetScenePath("UI/Shop/PanelGlare.prefab");
    }

     //初始化数据
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

     //初始化场景;
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (this.mUI != null)
        {
            #region 获取界面对象

            //注册UI点击按钮事件
            foreach (BoxCollider btnChild in this.mUI.GetComponentsInChildren<BoxCollider>())
            {
                UIEventListener uiListener = UIEventListener.Get(btnChild.gameObject);
                uiListener.onClick = this.ClickUIButton;
            }
			
			// The component is used without a null check, so the prefab must contain it at this
			// path.
			destroyEffect effect = PublicFunction.GetComponentByLocalPath<destroyEffect>(mUI,"PanelMain/choupai");
			effect.destroyEnd = destroyEnd;

            #endregion

        }
    }
	
    #region 消息

    private void RegisterMessage()
    {
    }
	private void destroyEnd()
	{
		// The callback closes this scene through the scene manager as soon as the effect reports
		// its end.
		ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
	}
    #endregion  ///消息处理
}
