/*
 * Shows a popup panel of the main role's stats: name, VIP level, level, combat power, experience
 * against the next-level requirement, currencies, and two capped resources with countdowns until
 * they are full. The overridden hooks set the prefab path, register for the
 * "ReturnAutoRefreshRoleData" message and call RefreshMainRoleFight, then fill the labels through
 * InitData once mUI exists. InitData caches labels and localized format strings, then raises
 * mAllowCountTimeFlag. That flag gates both the per-second countdown refresh and the notification
 * handler, so neither writes to labels that haven't been looked up yet. Clicking BtnClose destroys
 * the scene.
 */
using UnityEngine;

public class HRSceneMainUIRoleTips : GTScene
{
    /// <summary>
    /// Stays false until InitData has cached every label and format string; SecondUpdataPhy and
    /// ReturnAutoRefreshRoleData return early while it is false.
    /// </summary>
    private bool mAllowCountTimeFlag = false;
    private string mStringPhyFullTime;
    private string mStringPatiFullTime;
    private UILabel mLabelPhyFullTime;
    private UILabel mLabelPatiFullTime;
    /// <summary>
    /// Localized templates with {0} as the current value and {1} as the maximum, shared by InitData
    /// and the notification handler so both render the same text.
    /// </summary>
    private string mModelTextPati;
    private string mModelTextPhy;

    private UILabel mLabelPati;
    private UILabel mLabelPhy;


    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Stops any coroutines running on this behaviour when the scene is torn down.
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
        // Runs once per second to redraw both countdown labels.
        SecondUpdataPhy();
    }

    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
        // A data refresh reruns the whole initialization, so every label is re-read from the
        // current role data.
        OnInitSceneData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath("UI/MainUI/PanelMainUIRoleDataTips.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();
        SetMsgOverFlag(true);

        HRLogicRole.GetInstance().RefreshMainRoleFight();
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        // mUI can still be null here, so labels are filled only once the panel object exists.
        if (null != mUI)
        {
            InitData(mUI);
        }
    }

    private void RegisterMessage()
    {
        // Registers for the message that shares its name with the ReturnAutoRefreshRoleData
        // handler below.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnAutoRefreshRoleData");
    }

    private void InitData(GameObject ui)
    {
        if (ui == null)
        {
            return;
        }

        // Paths are relative to the panel root and must match the prefab hierarchy.
        UILabel labelName = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelName");
        UILabel labelVIP = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelVIP");
        UILabel labelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelLevel");
        UILabel labelCombat = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelCombat");
        UILabel labelExp = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelExpNum");
        UILabel labelGold = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelGoldNum");
        UILabel labelSilver = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelSilverNum");
        UILabel labelGeneralsSoul = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelGeneralsSoulNum");
        UILabel labelSoulJade = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelSoulJadeNum");
        // These four labels go into fields because they are rewritten after initialization; the
        // others are set once.
        mLabelPhy = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelPhy");
        mLabelPhyFullTime = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelPhyFullTime");
        mLabelPati = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelPati");
        mLabelPatiFullTime = PublicFunction.GetComponentByLocalPath<UILabel>(ui, "SpritePanel/LabelPatiFullTime");

        PublicClass.RoleMessage roleMessage = HRLogicRole.GetInstance().GetMainRoleData();

        labelName.text = roleMessage.UName;
        labelVIP.text = string.Format("VIP {0}", HRLogicVip.GetInstance().GetVIPLevel().ToString());
        labelLevel.text = roleMessage.Level.ToString();
        labelCombat.text = roleMessage.Fight.ToString();
        // Required experience comes from the level-up table for the current level, so Exp 120 at a
        // level needing 500 shows "120/500".
        labelExp.text = string.Format("{0}/{1}", roleMessage.Exp.ToString(), HRXmlTips.GetInstance().GetRoleUpLevelDataByLevel(HRLogicRole.GetInstance().GetMainRoleData().Level).Exp.ToString());
        labelGold.text = roleMessage.Gold.ToString();
        labelSilver.text = roleMessage.Silver.ToString();
        labelGeneralsSoul.text = roleMessage.GenerSoul.ToString();
        labelSoulJade.text = roleMessage.JadeSoul.ToString();

        mModelTextPhy = PLocalization.Localize("UIMainUIRoleDataTipsPhy");
        mModelTextPati = PLocalization.Localize("UIMainUIRoleDataTipsPati");

        // If the template were "{0}/{1}", Phy 45 with PhyMaxLimit 120 would render "45/120".
        mLabelPhy.text = string.Format(mModelTextPhy, roleMessage.Phy.ToString(), roleMessage.PhyMaxLimit.ToString());
        mLabelPati.text = string.Format(mModelTextPati, roleMessage.Pati.ToString(), roleMessage.PatiMaxLimit.ToString());

        mStringPhyFullTime = PLocalization.Localize("UIMainUIRoleDataTipsPhyFullTime");
        mStringPatiFullTime = PLocalization.Localize("UIMainUIRoleDataTipsPatiFullTime");

        // The flag is raised only after all fields are cached. The immediate call shows the
        // countdowns without waiting for the next second tick.
        mAllowCountTimeFlag = true;
        SecondUpdataPhy();
    }

    private void SecondUpdataPhy()
    {
        if (!mAllowCountTimeFlag)
        {
            return;
        }

        // Nothing is decremented here; the text changes only as the role data's remaining times
        // change.
        int time1 = HRLogicRole.GetInstance().GetMainRoleData().PhyBackFullTime;
        int time2 = HRLogicRole.GetInstance().GetMainRoleData().PatiBackFullTime;

        // Negative remaining times are clamped, so -3 is formatted the same as 0.
        if (time1 <= 0)
        {
            time1 = 0;
        }

        if (time2 <= 0)
        {
            time2 = 0;
        }
        
        mLabelPhyFullTime.text = string.Format(mStringPhyFullTime, PublicFunction.TransTimeSecondIntToString(time1));
        mLabelPatiFullTime.text = string.Format(mStringPatiFullTime, PublicFunction.TransTimeSecondIntToString(time2));
    }

    private void DealClickUIButton(GameObject click)
    {
        // Only BtnClose is handled; other clicks do nothing here.
        if (click.name.Equals("BtnClose"))
        {
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
            return;
        }
    }

    private void ReturnAutoRefreshRoleData(Notification ev)
    {
        if (!mAllowCountTimeFlag)
        {
            return;
        }

        // ev.data must be a boxed int, because unboxing any other type throws before the enum
        // cast.
        PublicClass.ROLEDATATYPE changeType = (PublicClass.ROLEDATATYPE)((int)ev.data);
        PublicClass.RoleMessage roleMessage = HRLogicRole.GetInstance().GetMainRoleData();

        // Only Pati and Phy relabel. Every other change, including the max limits, leaves its
        // label as the last InitData left it.
        switch (changeType)
        {
            case PublicClass.ROLEDATATYPE.Gold:
                break;
            case PublicClass.ROLEDATATYPE.Silver:
                break;
            case PublicClass.ROLEDATATYPE.GenerSoul:
                break;
            case PublicClass.ROLEDATATYPE.JadeSoul:
                break;
            case PublicClass.ROLEDATATYPE.LegionContr:
                break;
            case PublicClass.ROLEDATATYPE.Pati:
                mLabelPati.text = string.Format(mModelTextPati, roleMessage.Pati.ToString(), roleMessage.PatiMaxLimit.ToString());
                break;
            case PublicClass.ROLEDATATYPE.Phy:
                mLabelPhy.text = string.Format(mModelTextPhy, roleMessage.Phy.ToString(), roleMessage.PhyMaxLimit.ToString());
                break;
            case PublicClass.ROLEDATATYPE.Popular:
                break;
            case PublicClass.ROLEDATATYPE.Exp:
                break;
            case PublicClass.ROLEDATATYPE.Level:
                break;
            case PublicClass.ROLEDATATYPE.PatiMaxLimit:
                break;
            case PublicClass.ROLEDATATYPE.PhyMaxLimit:
                break;            
            default:
                break;
        }
    }
}
