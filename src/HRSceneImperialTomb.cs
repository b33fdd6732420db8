/*
 * Opens the imperial tomb panel from its prefab. On message init it registers one observer, shows
 * the waiting scene and posts ReturnImperialTombInit to itself; the handler then hides the waiting
 * scene and sets the message-over flag.
 */
using UnityEngine;
using ZalveFen;

public class HRSceneImperialTomb : GTScene
{
	public HRSceneImperialTomb()
	{

	}
	
	protected override void OnStart()
	{
		base.OnStart();
		
		if(DebugLogSwitch == true ) { }
		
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
		SetScenePath("UI/MysteryShop/PanelImperialTomb.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		
		RegisterMessage();
		
		HRSceneManager.GetInstance().ShowWaitingScene(true);
		// Posted after RegisterMessage, so this scene's own handler receives the post.
		NotificationCenter.DefaultCenter().PostNotification(this, "ReturnImperialTombInit");
		
	}
	
	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		
		if (this.mUI != null) {
			// Every BoxCollider under the UI, including those on inactive objects, gets the base
			// ClickUIButton as its click handler, so button clicks reach DealClickUIButton by
			// object name.
			BoxCollider[] boxList = mUI.GetComponentsInChildren<BoxCollider> (true);
			
			foreach(BoxCollider box in boxList)
			{
				UIEventListener handler = UIEventListener.Get (box.gameObject);
				handler.onClick = ClickUIButton;
			}
		}		
	}
	
	private void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnImperialTombInit");
	}
	
	private void DealClickUIButton(GameObject click)
	{
		if(click.name == "BtnTreasure")
		{
			
		}
	}
	
	
	
	void ReturnImperialTombInit(Notification ev)
	{
		HRSceneManager.GetInstance().ShowWaitingScene(false);
		SetMsgOverFlag(true);
	}
}
