/*
 * Pop-up panel for creating an army corps, paid for with either gold or silver. A click first
 * checks that the player has enough of the chosen currency, then that the name uses only allowed
 * characters and has a length from 4 to 10. Only then does it send the create request. The panel
 * listens for its own reply notification, and on success it closes and posts the return name
 * stored in HRLogicArmyCorpBoxManager.
 */
using System;
using UnityEngine;
using ZalveFen;

public class HRSceneArmyCorpCreate : GTScene
{
	 private UIInput mUIInputName;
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



    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        // BtnGold and BtnSilver submit the request, and any other button closes the panel.
        if (click.name == "BtnGold" || click.name == "BtnSilver")
        {
            string Name = mUIInputName.defaultText;
            // 1 means silver and 2 means gold. This value is passed as the create type to
            // SendCreateArmyCorp.
            int Type = 1;
            if (click.name == "BtnGold")
            {
                Type = 2;
            }
            // Empty input only shows a warning, so the placeholder text is never sent as a name.
            if (mUIInputName.value != string.Empty)
            {
                // The currency check comes before the name checks. A player short of currency gets
                // that check's result and no name warning. Gold needs 500 and silver needs 500000.
                if (Type == 2)
                {
                    if (!HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(500))
                    {
                        return;
                    }
                }
                else
                {
                    if (!HRLogicRole.GetInstance().JudgeRoleSilverIfEnough(500000, true))
                    {
                        return;
                    }
                }
                Name = mUIInputName.value;
                if (PublicFunction.IsNumAndEnChAndChineseCh(Name))
                {
                    // The length uses UIInput.GetStringLength and not string.Length. Names
                    // measuring 4 to 10 pass. For example, 3 is rejected with a warning and 4 is
                    // sent.
                    if (UIInput.GetStringLength(Name) < 4 || UIInput.GetStringLength(Name) > 10)
                    {

                            HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpCreateCipher7"));
                            return;
                    }
                    else
                    {
                        // The fixed reply name "ReturnArmyChangeNotice" makes the server response
                        // come back to this panel's own handler. The panel stays open until that
                        // reply arrives.
                        HRLogicArmyCorp.GetInstance().SendCreateArmyCorp(Type, Name, "ReturnArmyChangeNotice");
                    }
                   
                }
                else
                {
                    HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpCreateCipher6"));
                    return;
                }
            }
            else
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIHRSceneArmyCorpCreate2"));
                return;
            }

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
        SetScenePath("UI/ArmyCorp/PanelArmyCorpCreate.prefab");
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
            UIInput Input = PublicFunction.GetComponentByLocalPath<UIInput>(gameObject, "PanelArmyCorpCreate/InputName");
            if (Input != null)
            {
                mUIInputName = Input;
                string Text = PLocalization.Localize("UIHRSceneArmyCorpCreate1");
                Input.defaultText = Text;
            }
        }

    }
    //函数定义--------------------------------------------------------------------------------------------------

    //消息注册
    private void RegisterMessage()
    {
          // The observer matches the name passed in SendCreateArmyCorp, so the reply reaches
          // ReturnArmyChangeNotice.
          NotificationCenter.DefaultCenter().AddObserver(this, "ReturnArmyChangeNotice");

    }

    //消息接收
    void ReturnArmyChangeNotice(Notification ev)
    {
        ResultData data = (ResultData)ev.data;
        if (data.Result == 0)
        {
            GTSceneManager.GetInstance().DestoryScene(this);
            NotificationCenter.DefaultCenter().PostNotification(this, HRLogicArmyCorpBoxManager.GetInstance().GetShowSceneRetunFunctinon(),string.Empty );
        }
        
    }
}
