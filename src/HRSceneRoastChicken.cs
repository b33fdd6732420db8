/*
 * Shows the roast chicken claim panel and drives it from server replies. Message init registers
 * observers, shows the waiting overlay and requests the current state. The reply stores GetCanEat
 * in mAllowBtn, which InitXmlData uses to decide whether the claim button appears. Clicking the
 * button sends the claim, and a result of 0 hides the button and posts "ReturnCknhiceBack". A data
 * refresh repeats the state request with a separate callback that rebuilds the panel itself.
 */
using UnityEngine;

/// <summary>
/// 烤鸡比武 
/// </summary>
public class HRSceneRoastChicken : GTScene 
{
    GameObject mBtnRkoastChicenYes;
    /// <summary>
    /// State value from GetCanEat; only 2 shows the claim button, and a successful claim sets it to
    /// 0.
    /// </summary>
    int mAllowBtn;
    UILabel mInstructions;
	#region Main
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

		// 停止当前的所有协成 否则出错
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
        NetworkErrorConnect();
    }

	#endregion


    #region Init Function
	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
        SetScenePath("UI/MysteryShop/PanelRoastChicken.prefab");
	}
	
	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		RegisterMessage();
        // 显示执行等待
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicMysteryShop.GetInstance().SendRoastChickenInit("ReturnRoastChickenInit");

	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
        if (mUI != null)
        {
            // Every BoxCollider under the panel routes its click to ClickUIButton, which ends in
            // DealClickUIButton.
            BoxCollider[] tmpBoxCollider = mUI.GetComponentsInChildren<BoxCollider>();
            for (int i = 0, length = tmpBoxCollider.Length; i < length; i++)
            {
                BoxCollider item = tmpBoxCollider[i];
                UIEventListener tmpEvent = UIEventListener.Get(item.gameObject);

                tmpEvent.onClick = ClickUIButton;
            }
        }
        InitXmlData(mUI);
	}

	#endregion



	void RegisterMessage()
	{
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRoastChickenInit");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRoastChickenInits");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnNetworkErrorRoastChickenInit");
        
    }

    /// <summary>
    /// Reply to the initial state request: marks message loading finished, hides the waiting
    /// overlay and records the state that InitXmlData checks.
    /// </summary>
    void ReturnRoastChickenInit(Notification ev)
    {
        SetMsgOverFlag(true);
        // 隐藏执行等待
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        mAllowBtn = HRLogicMysteryShop.GetInstance().GetCanEat();
    }
    /// <summary>
    /// Refresh reply: unlike the initial reply it does not set the message-over flag, and it
    /// rebuilds the panel at once by searching this scene's own GameObject.
    /// </summary>
    void ReturnNetworkErrorRoastChickenInit(Notification ev)
    {
        // 隐藏执行等待
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        mAllowBtn = HRLogicMysteryShop.GetInstance().GetCanEat();
        InitXmlData(this.gameObject);

    }

    void ReturnRoastChickenInits(Notification ev)
    {
        ResultData tmpData = (ResultData)ev.data;

        // Only result 0 changes anything; other results leave the button and mAllowBtn as they
        // were.
        if (tmpData.Result == 0)
        {
            mAllowBtn = 0;
            mBtnRkoastChicenYes.SetActive(false);
            NotificationCenter.DefaultCenter().PostNotification(this, "ReturnCknhiceBack");
        }
        
    }


    void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        if (click.name.Equals("BtnRkoastChicenYes"))
        {
            HRLogicMysteryShop.GetInstance().SendRoastChicken("ReturnRoastChickenInits");
        }
    }


    void InitXmlData(GameObject ui)
    {
        // Passing true includes inactive objects, so the button is found again on refresh even
        // after a claim has hidden it.
        Transform[] tmpObject = ui.GetComponentsInChildren<Transform>(true);
        for (int i = 0, length = tmpObject.Length; i < length; i++)
        {
            Transform item = tmpObject[i];

            if (item.gameObject.name == "BtnRkoastChicenYes")
            {
                mBtnRkoastChicenYes = item.gameObject;
                // Hidden first and shown only when mAllowBtn is 2 (claimable), so a claimed or unknown state
                // keeps it off.
                mBtnRkoastChicenYes.SetActive(false);
            }else if (item.gameObject.name == "Instructions")
            {
                mInstructions = item.gameObject.GetComponent<UILabel>();
            }
        }
        if(mInstructions != null)
        {
            // The label shows the logic's mStartTime string as it is.
            mInstructions.text = HRLogicMysteryShop.GetInstance().mStartTime;
        }

        if(mAllowBtn == 2)
        {
            mBtnRkoastChicenYes.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the waiting overlay until ReturnNetworkErrorRoastChickenInit hides it.
    /// </summary>
    void NetworkErrorConnect()
    {
        // 显示执行等待
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        HRLogicMysteryShop.GetInstance().SendRoastChickenInit("ReturnNetworkErrorRoastChickenInit");
    }
}
