/*
 * Pop-up panel for editing the army corps declaration. On init it shows the current declaration,
 * or the localized default if the declaration is empty. Confirm sends the text and leaves the
 * panel open until this panel's own reply notification reports success, and only then does it
 * close.
 */
using UnityEngine;
using ZalveFen;

public class HRSceneArmyCorpDeclarationEditor : GTScene
{
	 private UIInput mInputDeclaration;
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
	protected override void  OnLateUpdate()
	{ 
		base.OnLateUpdate();
	}
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }



    /// <summary>
    /// Confirm with empty input fills the input with the default text and sends that. Input longer
    /// than 20 characters is rejected and nothing is sent. Any other button closes the panel at
    /// once.
    /// </summary>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        if (click.name == "BtnDetermine")
        {
            if (mInputDeclaration.value == string.Empty)
            {
                mInputDeclaration.value = mInputDeclaration.defaultText;
            }
            else if(mInputDeclaration.value.Length > 20)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize( "UIEliteDuplicateRewardThree105"));
                return;
            }
            HRLogicArmyCorp.GetInstance().SendArmyChangeDeclaration(mInputDeclaration.value,
                "ReturnArmyChangeDeclaration");
        }
        else
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/ArmyCorp/PanelArmyCorpDeclarationEditor.prefab");
    }

    protected override void OnInitMsgData()
    {
        RegisterMessage();
        base.OnInitMsgData();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // If the component is not at this path, the next line throws, because
            // mInputDeclaration is used without a null test.
            mInputDeclaration = PublicFunction.GetComponentByLocalPath<UIInput>(gameObject, "PanelArmyCorpDeclarationEditor/InputDeclaration");
                mInputDeclaration.value =HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Manifesto;
            mInputDeclaration.defaultText =   PLocalization.Localize("UIArmyCorpDeclarationEditor5");
            // Showing the default as the actual value means a confirm without edits sends the
            // default text.
            if (mInputDeclaration.value == string.Empty)
            {
                mInputDeclaration.value = mInputDeclaration.defaultText;
            }
            
        }
    }
    //函数定义--------------------------------------------------------------------------------------------------

    //消息注册
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyChangeDeclaration");

    }

    //消息接收
    void ReturnArmyChangeDeclaration(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if(data.Result== 0)
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        
    }
}
