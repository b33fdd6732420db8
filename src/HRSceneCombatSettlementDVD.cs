/*
 * Shows a simpler combat settlement panel that only switches on the victory or failure group
 * according to HRLogicCombat's result and dispatches button clicks by name. BtnOK either destroys
 * the combat and settlement scenes directly for PVEPeople battles or hands closing to
 * HRLogicCombat. BtnOther opens the array of whichever combat participant is not the main role.
 */
using System;
using UnityEngine;

public class HRSceneCombatSettlementDVD : GTScene
{
    public UILabel mLabelFailure;
    public UILabel mLabelTheme;
    public GameObject mFailure;
    public GameObject mVictory;
    public UISprite mSprite0;
    public UISprite mSprite1;
    public PublicClass.COMBATTYPE mType;
    
    public bool VictoryOrFailure;
    /// <summary>
    /// Scene初始化
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        if (DebugLogSwitch)
        {

        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();

        // 是否处理中断
        base.StopAllCoroutines();

        // 打开等待
        HRSceneManager.GetInstance().ShowWaitingScene(false);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    protected override void OnLateUpdate()
    {
        base.OnLateUpdate();
    }

    /// <summary>
    /// OnClick
    /// </summary>
    /// <param name="click"></param>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);

        // 响应
        DealClickUIButton(click);
    }

    /// <summary>
    /// OnSecondUpdate
    /// </summary>
    protected override void OnSecondUpdate()
    {
        base.OnSecondUpdate();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    /// <summary>
    /// OnInitScenePath
    /// </summary>
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();

        SetScenePath("UI/Combat/PanelCombatSettlementDVD.prefab");
    }

    /// <summary>
    /// OnInitMsgData
    /// </summary>
    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        SetMsgOverFlag(true);
    }

    /// <summary>
    /// OnInitSceneData
    /// </summary>
    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // 初始化数据
        if (mUI != null)
        {
            // Every collider in the UI routes clicks through OnClickUIButton into
            // DealClickUIButton.
            BoxCollider[] childTargets = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider gam in childTargets)
            {
                UIEventListener listener = UIEventListener.Get(gam.gameObject);
                listener.onClick = this.OnClickUIButton;
            }

            HRLogicCombat.GetInstance().SetmIsCombatIng(false);


            // 加载组件
            Transform[] childrens = this.transform.GetComponentsInChildren<Transform>();
            foreach (Transform c in childrens)
            {
                if (c.name == "LabelTheme")
                {
                    mLabelTheme = c.GetComponentInChildren<UILabel>();
                }
                else if (c.name == "LabelFailure")
                {
                    mLabelFailure = c.GetComponentInChildren<UILabel>();
                }
                else if (c.name == "Failure")
                {
                    mFailure = c.gameObject;
                }
                else if (c.name == "Victory")
                {
                    mVictory = c.gameObject;
                }
                else if (c.name == "Sprite0")
                {
                    mSprite0 = c.GetComponent<UISprite>();
                }
                else if (c.name == "Sprite1")
                {
                    mSprite1 = c.GetComponent<UISprite>();
                }
            }
            // Both groups are hidden first, then exactly one is shown for the result. Failure also
            // gets a localized message.
            NGUITools.SetActive(mVictory, false);
            NGUITools.SetActive(mFailure, false);
            VictoryOrFailure = HRLogicCombat.GetInstance().GetmResult();
            if (VictoryOrFailure)
            {
                NGUITools.SetActive(mVictory, true);
            }
            else
            {
                NGUITools.SetActive(mFailure, true);
                mLabelFailure.text = PLocalization.Localize("UICombatFailureExp");
            }
        }
        // These resets run even when mUI is null. The time scale goes back to normal speed before
        // the theme plays.
        HRLogicRole.GetInstance().SetDelaySaveMainRoleDataFlag(false);
        HRLogicBag.GetHRLogicBag().SetCombatType(false);
        Time.timeScale = 1f;
        // 开始主题播放
        ThemePlay theme = GetComponentInChildren<ThemePlay>();
        if (theme != null)
        {
            theme.PlayV();
        }
    }

    /// <summary>
    /// RegisterMessage
    /// </summary>
    private void RegisterMessage()
    {
    }


    /// <summary>
    /// 备用
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnUILoadingBack(Notification ev)
    {

    }

    /// 响应按钮
    private void DealClickUIButton(GameObject clickBtn)
    {
        // 处理跳入关卡
        if (clickBtn.name.Equals("BtnTrainingWillBe"))
        {
        }

        else if (clickBtn.name.Equals("BtnOK"))
        {
            PublicClass.COMBATTYPE m = HRLogicCombat.GetInstance().GetmType();
            // PVEPeople battles are closed here: the HRSceneCombat scene found through
            // GTSceneManager is passed to Destroy, then this scene destroys itself, bypassing
            // OnEndPlayCombatClick.
            if (m == PublicClass.COMBATTYPE.PVEPeople)
            {
                GTScene scene = ZalveFen.GTSceneManager.GetInstance().GetGTSceneByType(typeof(HRSceneCombat));
                if (scene != null)
                {
                    Destroy(scene);
                }
                // 销毁Scene
                Destroy(gameObject);
            }
            else
            {
                // 结算确定响应
                HRLogicCombat.GetInstance().OnEndPlayCombatClick(gameObject);
            }
        }
        else if (clickBtn.name.Equals("BtnOther"))
        {
            // Compares the first combat ID with the main role's RoleId and shows the other
            // participant's array: ID1 when it is not the main role, otherwise ID2.
            if (HRLogicCombat.GetInstance().GetmID1() != HRLogicRole.GetInstance().GetMainRoleData().RoleId)
            {
                HRLogicArray.GetInstance().ShopOtherArray(HRLogicCombat.GetInstance().GetmID1());
            }
            else
            {
                HRLogicArray.GetInstance().ShopOtherArray(HRLogicCombat.GetInstance().GetmID2());
            }
            
        }
        // 处理跳入宠物
        else if (clickBtn.name.Equals("BtnPets"))
        {

        }
        // 处理重播
        else if (clickBtn.name.Equals("BtnRePlay"))
        {
            // Posts the replay notification before destroying this scene, so the sender is still
            // alive when observers receive it.
            NotificationCenter.DefaultCenter().PostNotification(this, "OnReplayCombatClicked");
            // 销毁Scene
            UnityEngine.Object.Destroy(gameObject);
        }

        else if (clickBtn.name.Equals("BtnGeneralsStrengthen"))
        {

        }

        else if (clickBtn.name.Equals("BtnEquipmentStrengthen"))
        {

        }

        else if (clickBtn.name.Equals("BtnShare"))
        {
            HRLogicSetting.GetInstance().SharingOurGameToEveryBody();
        }
    }
}
