/*
 * Shows an explanation popup that needs no server data. OnInitMsgData registers its own
 * notification name and posts it at once, so the handler marks the message stage done straight
 * away. Every collider, active or not, is wired to ClickUIButton, and the close button destroys
 * this scene.
 */
using UnityEngine;
using System;
using PublicClass;
using ZalveFen;

public class HRSceneGllodWillExplain : GTScene
{		     	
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
        this.StopAllCoroutines();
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
		SetScenePath("UI/MysteryShop/PanelGodWillExplain.prefab");
	}
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        // Posted locally right after RegisterMessage, so ReturnGllodWillExplain runs with no
        // network round trip.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnGllodWillExplain");
    }
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        //初始化按钮送事件
        if (mUI != null)
        {
            // Passing true includes inactive colliders, so buttons hidden at load still get
            // handlers.
            BoxCollider[] temp = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider btncol in temp)
            {
                UIEventListener uil = UIEventListener.Get(btncol.gameObject);
                uil.onClick = ClickUIButton;
            }
        }
    }

    #region 数据处理

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnGllodWillExplain");
    }

    private void ReturnGllodWillExplain(Notification ev)
    {
        SetMsgOverFlag(true);
    }
	#endregion

    #region 私有函数
    private void DealClickUIButton(GameObject click)
    {
		if (DebugLogSwitch)
		{
			Debug.Log("Click="+click.name);
		}
        if (click.name.Equals("BtnCloseExplain"))
        {
            // Closing destroys the scene outright through GTSceneManager rather than opening
            // another scene.
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }
    #endregion
}
