/*
 * Recruitment shop panel: loads the PanelShopGeneral prefab, shows how many single recruits remain
 * and the price line, and sends single or ten recruit requests from its buttons. OnInitSceneData
 * wires the colliders, caches the count and price widgets and fills them in InitDataVip.
 * OnClickUIButton forwards clicks to DealClickUIButton, which checks the free flag or gold and
 * calls the shop logic with a callback name. RegisterMessage subscribes this scene under those
 * same names. ReturnRecruitGodOnce and ReturnRecruitGodTen hide the waiting screen and, on Result
 * 0, play the get effect and open the result scenes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
#pragma warning disable 414
//神将招募商店
public class HRSceneShopGeneral : GTScene
{
    protected GTScene mScene = null;

    protected UILabel mLableNum ;//当前次数
    protected UILabel mLable280 ; //神将一次钱
    protected UISprite  mSprite280;
    public HRSceneShopGeneral()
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
        SetScenePath("UI/Shop/PanelShopGeneral.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        // Registers under the two names that DealClickUIButton passes to ShopRecruit and
        // SendShopRecruitTen as the reply names.
        RegisterMessage();
        SetMsgOverFlag(true);
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();

        if (mUI != null)
        {
            // The true argument includes inactive children, so buttons hidden at load time still
            // get ClickUIButton as their click handler.
            BoxCollider[] bos = mUI.GetComponentsInChildren<BoxCollider>(true);
            foreach (BoxCollider bc in bos)
            {
                UIEventListener listener = UIEventListener.Get(bc.gameObject);
                listener.onClick = ClickUIButton; 
            }
            // These paths are relative to this scene's gameObject, not mUI. InitDataVip reads
            // these widgets, so it has to run after the lookups.
            mLableNum = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelShopGeneral/PanelBack/LabelNum");
            mLable280 = PublicFunction.GetComponentByLocalPath<UILabel>(this.gameObject, "PanelShopGeneral/PanelBack/Sprite280Tile/Label280");
            mSprite280 = PublicFunction.GetComponentByLocalPath<UISprite>(this.gameObject, "PanelShopGeneral/PanelBack/Sprite280Tile/Sprite280");
        }

        InitDataVip();
    }

    /// <summary>
    /// 注册消息
    /// </summary>

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodTen");
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodOnce");
    }
    /// <summary>
    /// 初始化VIP信息
    /// </summary>

    private void ReturnInitVip(Notification ev)
    {
    }
    /// <summary>
    /// 进入十次
    /// </summary>
    private void ReturnRecruitGodTen(Notification ev)
    {
        // The waiting screen is hidden whatever the reply holds. When rd is null or Result is
        // non-zero, nothing else is shown.
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData rd = (ResultData)ev.data;
        if (rd != null)
        {
            if (rd.Result == 0)//十次
            {
                HRLogicCombat.GetInstance().ShowGetEffect(4, "GetShowScene");
                // The two lists are read as pairs by position: HRSceneGetEffect then
                // HRSceneMerchants, both with PanelBoxNoEffect.
                List<Type> mUIScripts = new List<Type>();
                List<ZalveFen.PANELTYPE> mUITypes = new List<ZalveFen.PANELTYPE>();
                mUIScripts.Add(typeof(HRSceneGetEffect));                     // UI自身的Event Script
                mUITypes.Add(ZalveFen.PANELTYPE.PanelBoxNoEffect);
                mUIScripts.Add(typeof(HRSceneMerchants));                     // UI自身的Event Script
                mUITypes.Add(ZalveFen.PANELTYPE.PanelBoxNoEffect);
                ZalveFen.GTSceneManager.GetInstance().ShowScene(mUIScripts, mUITypes);
            }
        }
    }
    /// <summary>
    /// 进入一次
    /// </summary>
    private void ReturnRecruitGodOnce(Notification ev)
    {
        HRSceneManager.GetInstance().ShowWaitingScene(false);

        ResultData rd = (ResultData)ev.data;
        if (rd != null)
        {
            if (rd.Result == 0)//一次
            {
                HRLogicCombat.GetInstance().ShowGetEffect(3, "GetShowScene1");

                List<Type> mUIScripts = new List<Type>();
                List<ZalveFen.PANELTYPE> mUITypes = new List<ZalveFen.PANELTYPE>();

                mUIScripts.Add(typeof(HRSceneGetEffect));                     // UI自身的Event Script
                mUITypes.Add(ZalveFen.PANELTYPE.PanelBoxNoEffect);
                mUIScripts.Add(typeof(HRSceneMerchants));                     // UI自身的Event Script
                mUITypes.Add(ZalveFen.PANELTYPE.PanelBoxNoEffect);
                if (mUIScripts.Count < 2)
                {
                    return;
                }
                // Index 1 is taken as the HRSceneMerchants scene, the second entry added above. A
                // null there returns before its flags are set.
                List<GTScene> mScenes = ZalveFen.GTSceneManager.GetInstance().ShowScene(mUIScripts, mUITypes);
                if (mScenes[1] == null)
                {
                    return;
                }
                HRSceneMerchants hsm = mScenes[1].GetComponent<HRSceneMerchants>();
                // Unlike the ten recruit reply, this marks the merchants scene with IsOnce and
                // ReuitrType 3, the same 3 that ShopRecruit is sent.
                hsm.IsOnce = true;
                hsm.ReuitrType = 3;
            }
        }
    }
    /// <summary>
    /// vip和神将次数数据
    /// </summary>

    private void InitDataVip()
    {
        if (mLableNum != null)
        {
            // shengyu is 9 minus GetGodTimes and fills the {0} of the first prompt; GetGodTimes 4
            // shows 5. At exactly 9, the second prompt, with no number, is shown instead.
            int shengyu = 9 - HRLogicShop.GetInstance().GetGodTimes;
            if (HRLogicShop.GetInstance().GetGodTimes != 9)
            {
                mLableNum.text = PLocalization.Localize("UIShopGodLabelPrompt1").Replace("{0}", shengyu.ToString());
            }
            else
            {
                mLableNum.text = PLocalization.Localize("UIShopGodLabelPrompt2");
            }
        }
        // GetGodTime is a separate member from GetGodTimes. At 0, the label moves left to x -56,
        // takes a localized text and the sprite is hidden. Otherwise the sprite sits at x -29
        // beside the label at x 0.
        if (HRLogicShop.GetInstance().GetGodTime == 0)
        {
            mLable280.transform.localPosition = new Vector3(-56, 5, 0);
            mLable280.text = PLocalization.Localize("UIDailyTasksLable28");
            mSprite280.enabled = false;
            mLable280.color = new Color(0, 255, 0, 255);
        }
        else
        {
            mSprite280.enabled = true;
            mLable280.transform.localPosition = new Vector3(0, 5, 0);
            mSprite280.transform.localPosition = new Vector3(-29, 5, 0);
            mLable280.color = new Color(255, 255, 255, 255);
        }
    }
    /// <summary>
    /// 按钮事件
    /// </summary>
    private void DealClickUIButton(GameObject clickBtn)
    {
        // Buttons are told apart only by GameObject name, so a renamed prefab button falls through
        // every branch.
        if (clickBtn.name.Equals("BtnClose"))
        {
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (clickBtn.name.Equals("BtnGeneral"))//神将一次
        {
            // A free recruit is sent with no gold check and no waiting screen, though the reply
            // handler still hides it. Otherwise the gold check for 280 must pass first.
            if (HRLogicShop.GetInstance().GetIsFree)
            {
                HRLogicShop.GetInstance().ShopRecruit(3, "ReturnRecruitGodOnce");
            }
            else if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(280))
            {
                HRLogicShop.GetInstance().ShopRecruit(3, "ReturnRecruitGodOnce");
                HRSceneManager.GetInstance().ShowWaitingScene(true); 
            }
        }
        else if (clickBtn.name.Equals("BtnGod"))//神将十次
        {
            // Nothing is sent when JudgeRoleGoldIfEnough returns false for 2680.
            if (HRLogicRole.GetInstance().JudgeRoleGoldIfEnough(2680))
            {
                HRLogicShop.GetInstance().SendShopRecruitTen("ReturnRecruitGodTen");
                HRSceneManager.GetInstance().ShowWaitingScene(true);
            }
        }
        else if(clickBtn.name.Equals("BtnSpritePanel"))
        {
        }
    }
};  
