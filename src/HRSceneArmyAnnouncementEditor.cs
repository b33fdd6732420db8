/*
 * Pop-up panel for editing the army corps bulletin. On init it fills the input with the current
 * bulletin and sets a localized placeholder. On confirm it sends the text to HRLogicArmyCorp with
 * the return-notification name that HRLogicArmyCorpBoxManager stored when the panel was opened.
 */
using UnityEngine;
using ZalveFen;

public class HRSceneArmyAnnouncementEditor : GTScene
{
	private UIInput mUIInputBulletin;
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
    /// Any button closes the panel, including confirm once the text has been sent. The only case
    /// that keeps the panel open is input longer than 20 characters: it shows a warning and returns
    /// first.
    /// </summary>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        if (click.name == "BtnDetermine")
        {
            // Empty input sends the placeholder text. For example, clearing the box and confirming
            // sends the localized default instead of an empty bulletin.
            string str = mUIInputBulletin.defaultText;
            if (mUIInputBulletin.value != string.Empty)
            {
                str = mUIInputBulletin.value;

            }
            // The limit is measured with string.Length, in UTF-16 code units, on the typed value
            // only, so the placeholder is never checked against it.
            if (mUIInputBulletin.value.Length > 20)
            {
                HRSceneManager.GetInstance().AddDisplayWarmingText(PLocalization.Localize( "UIEliteDuplicateRewardThree106"));
                return;
            }
            HRLogicArmyCorp.GetInstance().SendArmyChangeNotice(str, HRLogicArmyCorpBoxManager.GetInstance().GetShowSceneRetunFunctinon());
        }

        GTSceneManager.GetInstance().DestoryScene(this);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/ArmyCorp/PanelArmyCorpAnnouncementEditor.prefab");
    }

    /// <summary>
    /// The message flag is set right away, because this panel waits on no server reply before it
    /// shows.
    /// </summary>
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
            // All later setup depends on this component being found. If it is missing,
            // mUIInputBulletin stays null.
            UIInput Input = PublicFunction.GetComponentByLocalPath<UIInput>(gameObject, "PanelArmyCorpAnnouncementEditor/InputNotice");
            if (Input != null)
            {
                mUIInputBulletin = Input;
                string Text = PLocalization.Localize("UIArmyCorpDeclarationEditor6");
				Input.defaultText = Text;
                Input.value =HRLogicArmyCorp.GetInstance().GetSelfArmyCorpData().Bulletin; 
            }
        }
    }
    //函数定义--------------------------------------------------------------------------------------------------

    //消息注册
    private void RegisterMessage()
    {
      

    }
}
