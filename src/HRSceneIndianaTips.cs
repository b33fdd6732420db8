/*
 * Shows a tip panel for the main treasure chip: its name, text, quality, icon and how many of it
 * remain. OnInitSceneData wires colliders, finds the widgets, shows a novice guide on BtnGet and
 * fills them through InitPropsList, which OnRefreshData runs again. When no chips remain, BtnGet
 * appears and BtnBack moves aside. BtnGet closes the scene and the guide, then posts
 * "FromeIndianaGotoSceneIndianaIng". BtnBack only closes the scene.
 */
using ZalveFen;
using UnityEngine;

public class HRSceneIndianaTips : GTScene
{
	/// <summary>
	/// These fields are only assigned when mUI is non-null in OnInitSceneData, and InitPropsList
	/// depends on all of them.
	/// </summary>
	protected GameObject mBtnGet;
	protected GameObject mBtnBack;
	protected UILabel mLabelMainText;
	protected UILabel mLabelName;
	protected UILabel mLabelPromptText;
	protected UILabel mLabelPrompt;
	protected UISprite mSpriteStar;
	protected UISprite mSpriteGoods;
	protected UISprite mSpriteGoodsCase;

	public HRSceneIndianaTips()
		: base()
	{
	}

	protected override void OnStart()
	{
		base.OnStart();
		if (base.DebugLogSwitch) ;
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
		// Refilling on refresh keeps the remaining count and the BtnGet state current.
		InitPropsList();
	}

	protected override void OnInitScenePath()
	{
		base.OnInitScenePath();
		base.SetScenePath("UI/Indiana/PanelIndianaTips.prefab");
	}

	protected override void OnInitMsgData()
	{
		base.OnInitMsgData();
		RegisterMessage();
		base.SetMsgOverFlag(true);
	}

	protected override void OnInitSceneData()
	{
		base.OnInitSceneData();
		if (mUI != null)
		{
			// Without the includeInactive argument only active colliders are returned, so inactive
			// children get no click handler.
			BoxCollider[] BoxColliders = mUI.GetComponentsInChildren<BoxCollider>();
			foreach (BoxCollider Collider in BoxColliders)
			{
				UIEventListener.Get(Collider.gameObject).onClick = ClickUIButton;
			}

			mBtnBack = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndianaTips/PanelBack/BtnBack").gameObject;
			mBtnGet = PublicFunction.GetComponentByLocalPath<Transform>(gameObject, "PanelIndianaTips/PanelBack/BtnGet").gameObject;
			mLabelMainText = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelIndianaTips/PanelBack/LabelMainText");
			mLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelIndianaTips/PanelBack/LabelName");
			mLabelPromptText = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelIndianaTips/PanelBack/LabelPromptText");
			mLabelPrompt = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "PanelIndianaTips/PanelBack/LabelPrompt");
			mSpriteGoods = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelIndianaTips/PanelBack/SpriteGoods");
			mSpriteGoodsCase = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelIndianaTips/PanelBack/SpriteGoodsCase");
			mSpriteStar = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "PanelIndianaTips/PanelBack/SpriteStar");

			// The guide is anchored on BtnGet, using the size of its collider; the BtnGet handler
			// closes the guide again.
			HRLogicNoviceGuide.GetInstance().ShowNoviceGuide(1063, mBtnGet.transform, mBtnGet.GetComponentInChildren<BoxCollider>().size);
			
			InitPropsList();
		}
	}

	void RegisterMessage()
	{
		NotificationCenter.DefaultCenter().AddObserver(this, "GotoSceneIndianaIng");
	}

	void GotoSceneIndianaIng(Notification ev)
	{
	}

	void InitPropsList()
	{
		int mainIndianaChiepID = HRLogicIndiana.GetHRLogicIndiana().GetMainIndianaChipId();
		PublicClass.IndianaChipData data = HRLogicIndiana.GetHRLogicIndiana().GetListIndianaChipData(mainIndianaChiepID);
		// When no chip record exists for the id, an error is logged and the widgets keep their
		// prefab contents.
		if (data != null)
		{
			int wheneNum = data.ChipNum;//碎片还剩多少个
			// Both branches write the same prompt texts. Only the button layout differs: at zero
			// or fewer, BtnGet is shown and BtnBack sits at x 120, otherwise BtnGet is hidden and
			// BtnBack is at x 0.
			if (wheneNum <= 0)
			{
				mBtnBack.transform.localPosition = new Vector3(120, mBtnBack.transform.localPosition.y, mBtnBack.transform.localPosition.z);
				mBtnGet.SetActive(true);
				mLabelPromptText.text = PLocalization.Localize("UIBagMainTypeTextShowWithIndiana1");
				mLabelPrompt.text = PLocalization.Localize("UIBagMainTypeTextShowWithIndiana2").Replace("{0}", wheneNum.ToString());
			}
			else
			{
				mBtnBack.transform.localPosition = new Vector3(0, mBtnBack.transform.localPosition.y, mBtnBack.transform.localPosition.z);
				mBtnGet.SetActive(false);
				mLabelPromptText.text = PLocalization.Localize("UIBagMainTypeTextShowWithIndiana1");
				mLabelPrompt.text = PLocalization.Localize("UIBagMainTypeTextShowWithIndiana2").Replace("{0}", wheneNum.ToString());
			}
			mLabelName.text = data.ChipName;
			mLabelMainText.text = data.ChipText;
			// The looked-up quality sets the name colour and the star strip width, (quality + 1) *
			// 35 by 32: quality 2 gives 105 by 32.
			int quality = HRLogicTips.GetInstance().GetPropsQualityForID(data.ChipID);
			HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, quality);
			mSpriteStar.SetDimensions((quality + 1) * 35, 32);
			int imageid = HRLogicTips.GetInstance().GetPropsImageIDForID(data.ChipID, MakeAssetType.PropIcon);
			// The icon frame uses the record's ChipQuality, while the name colour uses the quality
			// looked up by ChipID.
			HRSceneManager.GetInstance().SetPublicIconImage(data.ChipID, mSpriteGoods, imageid, mSpriteGoodsCase, data.ChipQuality, true);
		}
		else
		{
			Debug.LogError("宝物碎片的id异常" + mainIndianaChiepID);
		}
	}

	void DealClickUIButton(GameObject clickBtn)
	{
		if (DebugLogSwitch)
			Debug.Log("Click=" + clickBtn.name);
		if (clickBtn.name.Equals("BtnGet"))
		{
			// The scene is destroyed first, then the guide is closed, then the notification is
			// posted with a null sender.
			GTSceneManager.GetInstance().DestoryScene(this);
			HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
			NotificationCenter.DefaultCenter().PostNotification(null, "FromeIndianaGotoSceneIndianaIng");
		}
		else if (clickBtn.name.Equals("BtnBack"))
		{
			GTSceneManager.GetInstance().DestoryScene(this);
		}
	}
}
