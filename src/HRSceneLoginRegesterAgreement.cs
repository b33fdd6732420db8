/*
 * Shows the registration agreement text from its prefab, with no data or messages of its own.
 * BtnClose destroys the panel. Every other click, and every other lifecycle hook, does nothing
 * beyond its base call.
 */
using UnityEngine;
using System;
using ZalveFen;

/// <summary>
/// 账号注册协议界面
/// </summary>
public class HRSceneLoginRegesterAgreement : GTScene
{
	public HRSceneLoginRegesterAgreement()
        : base()
    {
    }
	
	protected override void OnStart()
    {
        base.OnStart();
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
        SetScenePath("UI/Login/PanelRegesterAgreement.prefab");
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
		
		if (this.mUI != null)
		{
			InitData(this.mUI);
		}
    }
	
	
	/// <summary>
	/// No notifications are needed, so this is empty, but OnInitMsgData still calls
	/// SetMsgOverFlag(true) after it to finish message setup.
	/// </summary>
	private void RegisterMessage()
	{
	}
	
	private void InitData(GameObject ui)
	{
		if (ui != null)
		{
		}
	}
	
	private void DealClickUIButton(GameObject click)
	{
		if (click.name.Equals("BtnClose")) 
		{
			// Opened on top of the registration panel, which stays open, so closing only destroys
			// this panel.
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}
}
