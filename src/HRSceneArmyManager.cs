/*
 * Army corps management menu that routes each button to a follow-up scene or a dissolve
 * confirmation and then closes itself. Password change and dissolution are limited to the corps
 * head. The dissolve confirmation replies through ReturnShowSceneMessageBox, which returns to the
 * home scene on Result 0.
 */
using UnityEngine;

using ZalveFen;
using PublicClass;

public class HRSceneArmyManager : GTScene
{
    public HRSceneArmyManager()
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

        if (click.name == "BtnCipher")
        {
            // A non-head member gets a warning, and the early return keeps this menu open.
            if (HRLogicArmyCorp.GetInstance().GetArmycorpMenberType() != ARMYCORPMEMBERTYPE.HEAD)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpAdministrationAddFriends117"));
                return;
            }

            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneArmyCorpModifyPassworld), this, ZalveFen.PANELTYPE.PanelBox);
        }
        else if (click.name == "BtnDeclaration")
        {
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneArmyCorpDeclarationEditor), this, PANELTYPE.PanelBox);
            
        }
        else if (click.name == "BtnDissolution")
        {
            if (HRLogicArmyCorp.GetInstance().GetArmycorpMenberType() != ARMYCORPMEMBERTYPE.HEAD)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize("UIArmyCorpAdministrationAddFriends118"));
                return;
            }

            // Opens confirmation box type 1; its answer arrives through the
            // ReturnShowSceneMessageBox notification registered in OnInitMsgData.
            HRLogicArmyCorpBoxManager.GetInstance().ShowSceneMessageBox(1, "ReturnShowSceneMessageBox");
        }
        else if (click.name == "BtnExamine")
        {
            // Member scene type 2 is set before the member scene opens. Its parent is the scene
            // stored in HRLogicArmyCorp rather than this menu, which is destroyed below.
            HRLogicArmyCorp.GetInstance().SetMemberSceneType(2);
            GTSceneManager.GetInstance().ShowScene(typeof(HRSceneArmyMember), HRLogicArmyCorp.GetInstance().GetOpenArmycorpCurrentScene(), ZalveFen.PANELTYPE.PanelBoxNoEffect);
        }

        // Reached by every click that did not return early, including clicks on buttons not
        // handled above, so the menu closes after any action.
        GTSceneManager.GetInstance().DestoryScene(this);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/ArmyCorp/PanelArmyCorpManager.prefab");
    }

    protected override void OnInitMsgData()
    {
        RegisterMessage();
        base.OnInitMsgData();

        // No request is sent, so messages are marked done at once.
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            return;
        }
    }

    //注册消息响应处理
    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnShowSceneMessageBox");
    }

    private void ReturnShowSceneMessageBox(Notification ev)
    {
        ResultData data = (ResultData)ev.data;

        Debug.Log("data.Result=" + data.Result);
        LogManager.Log(this,"消息返回====" + data.Result);

        // Only Result 0 dissolves; any other answer leaves the current scenes as they are.
        if (data.Result == 0)
        {
            //解散军团
            HRLogicMainUI.GetInstance().SetMainTopSceneState(true);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), ZalveFen.PANELTYPE.PanelScene, true, this, true);
            return;
        }
    }
}
