/*
 * Runs a shop panel for a single or a ten-times recruit, loaded from the given prefab path.
 * RegisterMessage subscribes this panel to the two reply names before the scene loads.
 * OnInitSceneData routes every collider's clicks through OnClickUIButton to ButtonEvent and then
 * fills the widgets in InitData. The buttons send requests through HRLogicShop. The reply handlers
 * open HRSceneRecruit on success, show the result's Detail text and then destroy this panel.
 */
using System;
using ZalveFen;
using UnityEngine;

public class HRSceneGod : GTScene
{
	protected UILabel mLabelPrompt;
	protected UILabel mLabelOnce;
	protected UISprite mSpriteGold;
	protected UISprite mSpriteLabel;
	protected UISprite mSpriteNum;

	/// <summary>
	/// Read from HRLogicShop.GetGodTimes in InitData; the value 9 switches the panel to the variant
	/// without a number sprite.
	/// </summary>
	protected int mRecruitTimes; //招募次数

	protected override void OnStart ()
	{
		base.OnStart ();
	}
	
	protected override void OnOnDestroy ()
	{
		base.OnOnDestroy ();
		
		//关闭所有协程
		StopAllCoroutines ();
	}

	protected override void OnUpdate ()
	{
		base.OnUpdate ();
	}

	protected override void OnLateUpdate ()
	{
		base.OnLateUpdate ();
	}

	protected override void OnSecondUpdate ()
	{
		base.OnSecondUpdate ();
	}

	protected override void OnClickUIButton (GameObject click)
	{
		base.OnClickUIButton (click);

		ButtonEvent(click);
	}

	protected override void OnRefreshData ()
	{
		base.OnRefreshData ();
	}

	protected override void OnInitScenePath ()
	{
		//通知监听
		RegisterMessage ();

		base.OnInitScenePath ();

		SetScenePath ("UI/Shop/PaneGod.prefab");
	}

	protected override void OnInitMsgData ()
	{
		base.OnInitMsgData ();

		SetMsgOverFlag (true);
	}

	protected override void OnInitSceneData ()
	{
		base.OnInitSceneData ();

		if(mUI != null)
		{
			// Any child with a BoxCollider gets the click handler, but ButtonEvent only acts on
			// the three button names it checks, so other colliders do nothing.
			BoxCollider[] bcs = mUI.GetComponentsInChildren<BoxCollider>();
			foreach(BoxCollider bc in bcs)
			{
				UIEventListener el = UIEventListener.Get(bc.gameObject);
				el.onClick = ClickUIButton;
			}
			
			//更新窗口数据
			InitData();
		}
	}

	//通知监听
	private void RegisterMessage()
	{
		// These names must match the reply names passed to HRLogicShop in ButtonEvent and the
		// handler method names below.
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodOnce");
		NotificationCenter.DefaultCenter().AddObserver(this, "ReturnRecruitGodTen");
	}

	//更新Data数据
	private void InitData()
	{
		mRecruitTimes = HRLogicShop.GetInstance().GetGodTimes;

		// Passing true includes inactive children, so hidden widgets are still found; a field
		// keeps its old value if no child has the matching name.
		Transform [] tfs = mUI.GetComponentsInChildren<Transform>(true);
		foreach(Transform tf in tfs)
		{
			if(tf.name == "LabelPrompt") mLabelPrompt = tf.GetComponent<UILabel>();
			else if(tf.name == "LabelOnce") mLabelOnce = tf.GetComponent<UILabel>();
			else if(tf.name == "SpriteGold") mSpriteGold = tf.GetComponent<UISprite>();
			else if(tf.name == "SpriteLabel") mSpriteLabel = tf.GetComponent<UISprite>();
			else if(tf.name == "SpriteNum") mSpriteNum = tf.GetComponent<UISprite>();
		}

		// For example, mRecruitTimes 4 gives number 5, which selects sprite "text_n_5" and
		// replaces {1} in the prompt with "5"; at 9 the number sprite is disabled instead.
		int number = 9 - mRecruitTimes;
		if(mRecruitTimes != 9)
		{
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteLabel, "text_311_2");
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteNum, string.Format("text_n_{0}", number));
			mSpriteLabel.MakePixelPerfect();	
			mLabelPrompt.text = PLocalization.Localize("UIShopGodLabelPrompt1").Replace("{1}", number.ToString());
		}
		else
		{
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteLabel, "text_311_3");
			mSpriteNum.enabled = false;
			mSpriteLabel.MakePixelPerfect();	
			mLabelPrompt.text = PLocalization.Localize("UIShopGodLabelPrompt2");
		}

		//当次探索时免费
		if(HRLogicShop.GetInstance().GetGodTime > 0)
		{
			// A GetGodTime above zero shows the gold icon and the price in a yellow colour tag;
			// otherwise the gold icon is hidden and the free text is shown in green.
			mLabelOnce.text = "[ffff00]280";
		}
		else
		{
			mSpriteGold.enabled = false;
			mLabelOnce.text = "[00C500]" + PLocalization.Localize("UIShopGodLabelFree");
		}
	}
	
	//处理按钮事件
	private void ButtonEvent(GameObject button)
	{
		if(DebugLogSwitch)
		{
			Debug.Log("Click=" + button.name);
		}

		//关闭面板
		if(button.name.Equals("BtnClose"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
		else if(button.name.Equals("BtnOnce"))
		{
			// The same 3 is assigned to RecruitType when the single reply opens the result scene.
			HRLogicShop.GetInstance().ShopRecruit(3, "ReturnRecruitGodOnce");
		}
		else if(button.name.Equals("BtnTen"))
		{
            HRLogicShop.GetInstance().SendShopRecruitTen("ReturnRecruitGodTen");
		}
	}
	
	//返回网络请求获得：探索神将
	private void ReturnRecruitGodOnce(Notification _notification)
	{
		// The shop scene is looked up by its object name and refreshed before the result panel
		// opens.
		HRSceneShop hrScene = GameObject.Find("HRSceneShop").GetComponent<HRSceneShop>();
		ResultData result = (ResultData)_notification.data;
		if(result != null && result.Result == 0)
		{
			hrScene.InitData();
			
			GTScene scene = null;
			{
				//创建场景
				scene = GTSceneManager.GetInstance().ShowScene(typeof(HRSceneRecruit), PANELTYPE.PanelBox);
				HRSceneRecruit HRScene = scene.GetComponent<HRSceneRecruit>();
				HRScene.IsOnce = true;
				HRScene.IsGog = true;
				HRScene.RecruitType = 3;
			}
		}

		// Detail is shown for both success and failure, and the panel is destroyed even when
		// result is null.
		if(result != null)
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(result.Detail);
		}
		GTSceneManager.GetInstance().DestoryScene(this);
	}

	//返回网络请求获得：探索神将(连续)
	private void ReturnRecruitGodTen(Notification _notification)
	{
		// Unlike the single reply, this does not refresh the shop scene or set RecruitType, and it
		// sets IsOnce to false.
		ResultData result = (ResultData)_notification.data;
		if(result != null && result.Result == 0)
		{	
			GTScene scene = null;
			{
				//创建场景
				scene = GTSceneManager.GetInstance().ShowScene(typeof(HRSceneRecruit), PANELTYPE.PanelBox);
				HRSceneRecruit HRScene = scene.GetComponent<HRSceneRecruit>();
				HRScene.IsOnce = false;
				HRScene.IsGog = true;
			}
		}
		
		if(result != null)
		{
			HRSceneManager.GetInstance().AddDisplayWarmingText(result.Detail);
		}
        GTSceneManager.GetInstance().DestoryScene(this);
	}
}
