/*
 * Shows the equipped fashion item: once the server answers an init request, it fills an item slot,
 * seven stat labels, a character card and a particle effect from the fashion bag and the fashion
 * data table. OnInitMsgData registers the reply handler and sends the request. The handler hides
 * the waiting screen and sets the message-done flag. OnInitSceneData then sets up the shared main
 * UI shell, caches widgets through SearchForGameObject and draws everything in
 * UpDateDestinyTheSameInfo, which relies on the fields that search fills in. Button clicks go to
 * DealClickUIButton, which opens item selection, item tips or the home scene.
 */
using System;
using UnityEngine;

using ZalveFen;

public class HRSceneFashion : GTScene
{
    /// <summary>
    /// Stat labels found by name in SearchForGameObject; any label the prefab lacks stays null, so
    /// every use below checks for null first.
    /// </summary>
    private UILabel mLabelCommander;
    private UILabel mLabelForce;
    private UILabel mLabelIntelligence;
    private UILabel mLabelAttack;
    private UILabel mLabelPhysicalDefense;
    private UILabel mLabelLife;
    private UILabel mLabelMagicDefense;

    /// <summary>
    /// Parent for the instantiated fashion effect; its PFixParticle component, if present, has its
    /// render queue reset after a child is added.
    /// </summary>
    protected GameObject mPanelEffect;
    /// <summary>
    /// Group for the item slot; it is hidden when the equipped fashion has no table entry.
    /// </summary>
    protected GameObject mFashion;

    public HRSceneFashion()
    {

    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnOnDestroy()
    {
        base.OnOnDestroy();
        // Fly texts are cleared when this scene goes away, and coroutines running on this
        // behaviour stop with it.
        HRSceneManager.GetInstance().ClearUpFlyTextList();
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
        // Base handling runs first, then this scene's own dispatch by button name.
        DealClickUIButton(click);
    }

    protected override void OnRefreshData()
    {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        // Prefab loaded for this scene's panel.
        SetScenePath("UI/Fashion/PanelFashion.prefab");
    }

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        RegisterMessage();

        LogManager.Log(this ,"初始化请求发送");
        HRSceneManager.GetInstance().ShowWaitingScene(true);
        // The string passed is the notification name the reply is posted under, and it matches the
        // observer registered above. Registering comes first so the handler is in place before the
        // request goes out. The waiting screen stays up until ReturnSceneInitFashionResult hides
        // it.
        HRLogicFashion.GetInstance().SendGetFashionListInitData("ReturnSceneInitFashionResult");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            // Configures the shared main UI shell for this screen: chat and mail panes off, bottom
            // bar and black backdrop on, top line off, and the three bottom buttons set with false
            // flags and no click callback.
            HRLogicMainUI.GetInstance().SetHomeChatSceneState(false);
            HRLogicMainUI.GetInstance().SetHomeMailSceneState(false);
            HRLogicMainUI.GetInstance().SetBottomBtnState(true);
            HRLogicMainUI.GetInstance().SetSpriteBlackState(true);
            HRLogicMainUI.GetInstance().SetSceneIsBigPanel(false);
            HRLogicMainUI.GetInstance().SetLeftRightArrowState(false);
            HRLogicMainUI.GetInstance().SetScrollBarState(null);
            HRLogicMainUI.GetInstance().SetTopLineState(false);
            HRLogicMainUI.GetInstance().SetTopTitleState(null);
            HRLogicMainUI.GetInstance().SetTopButtonState(null);
            HRLogicMainUI.GetInstance().SetBottomTextState(null);
            HRLogicMainUI.GetInstance().SetBottomBtnLeftState(false, false, "返回", null);
            HRLogicMainUI.GetInstance().SetBottomBtnRightState(false, false, "主页", null);
            HRLogicMainUI.GetInstance().SetBottomBtnCenterState(false, "开始", null);
            HRLogicMainUI.GetInstance().ShowPublicScene();
            
            // The waiting screen is hidden here as well as in the reply handler.
            HRSceneManager.GetInstance().ShowWaitingScene(false);
            // Must run before UpDateDestinyTheSameInfo, which reads mFashion, mPanelEffect and the
            // stat labels that this call assigns.
            SearchForGameObject();
            UpDateDestinyTheSameInfo();
        }
        else
        {
            // The error is logged only when the debug switch is on; otherwise a missing panel
            // leaves the scene unfilled without any message.
            if (DebugLogSwitch.Equals(true))
            {
                Debug.LogError("PanelDestiny is null");
            }
        }
    }

    private void RegisterMessage()
    {
        // The observer name is the same as the handler method below, and the reply to the init
        // request is routed to that method.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnSceneInitFashionResult");
    }

    private void ReturnSceneInitFashionResult(Notification ev)
    {
        // Any reply hides the waiting screen and sets the message-done flag; no field of the
        // result is checked.
        HRSceneManager.GetInstance().ShowWaitingScene(false);
        ResultData result = (ResultData)ev.data;
        SetMsgOverFlag(true);
    }

    private void ReturnSceneInitDestinyResult2(Notification ev)
    {

    }

    private void SearchForGameObject()
    {
        // Passing true includes inactive children. If a name matches twice, the last match wins;
        // labels with other names are ignored.
        UILabel[] uiLabels = mUI.transform.GetComponentsInChildren<UILabel>(true);
        foreach (UILabel uiLabel in uiLabels)
        {
            if (uiLabel.name.Equals("LabelCommander"))
            {
                mLabelCommander = uiLabel;
            }
            else if (uiLabel.name.Equals("LabelForce"))
            {
                mLabelForce = uiLabel;
            }
            else if (uiLabel.name.Equals("LabelIntelligence"))
            {
                mLabelIntelligence = uiLabel;
            }
            else if (uiLabel.name.Equals("LabelAttack"))
            {
                mLabelAttack = uiLabel;
            }
            else if (uiLabel.name.Equals("LabelPhysicalDefense"))
            {
                mLabelPhysicalDefense = uiLabel;
            }
            else if (uiLabel.name.Equals("LabelLife"))
            {
                mLabelLife = uiLabel;
            }
            else if (uiLabel.name.Equals("LabelMagicDefense"))
            {
                mLabelMagicDefense = uiLabel;
            }
        }

        // The background texture, the effect parent and the fashion slot are fetched by fixed
        // paths under mUI, and the texture is then given a fixed background image.
        PAutoUITexture texture = PublicFunction.GetComponentByLocalPath<PAutoUITexture>(mUI, "PanelShow/TextureBG");
        mPanelEffect = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelEffect").gameObject;
        mFashion = PublicFunction.GetComponentByLocalPath<Transform>(mUI, "PanelShow/AnchorButtom/GroupButtom/Fashion").gameObject;
        texture.InitData("Texture/BackGround/Bg_113.jpg", true);
    }

    private void UpDateDestinyTheSameInfo()
    {
        // fashionBag supplies the owned item's table ID and its level; fashion holds the base
        // stats, per-level increments, stars and icon data from the table.
        PublicClass.FashionBag fashionBag = HRLogicFashion.GetInstance().GetWhereFashionBag();

        PublicClass.FashionData fashion = HRXmlEquipment.GetInstance().GetFashionDataforID(fashionBag.FashionID);
        
        if (fashion == null)
        {
            // When there is no table entry, a default FashionData is created so the stat lines and
            // the IconID check below can still read fields; the slot itself is hidden.
            fashion = new PublicClass.FashionData();
            NGUITools.SetActive(mFashion, false);
        }
        else
        {
            UILabel LabelName = PublicFunction.GetComponentByLocalPath<UILabel>(mFashion, "LabelName");
            UISprite SpriteIcon = PublicFunction.GetComponentByLocalPath<UISprite>(mFashion, "SpriteIcon");
            UISprite SpriteIconQulity = PublicFunction.GetComponentByLocalPath<UISprite>(mFashion, "SpriteIcon/SpriteIconQulity");
            UILabel LabelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(mFashion, "SpriteIcon/LabelLevel");

            // Quality for the icon frame: 1 or 2 stars give 1, and more stars give stars minus
            // one, so 5 stars give 4.
            int nQuality = 0;
            if (fashion.Stars <= 2)
            {
                nQuality = 1;
            }
            else
            {
                nQuality = fashion.Stars - 1;
            }

            if (fashionBag != null)
            {
                // The level text is a localized format string whose only argument is the bag
                // level.
                LabelLevel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), fashionBag.Level);
            }
            LabelName.text = fashion.Fashion;

            HRSceneManager.GetInstance().SetPublicIconImage(fashion.FashionID, SpriteIcon, fashion.IconID, SpriteIconQulity, nQuality);

            // The icon's collider is switched off, so the icon on this screen takes no clicks.
            BoxCollider boxCollider = SpriteIcon.GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = false;
            }
        }

        // Each stat is the base value plus level times the per-level increment, passed to
        // CountNumType for display. For example, Command 10 with CommandAdd 2 at level 3 gives 16.
        // The first three stats are wrapped in bold tags; the rest are not.
        if (mLabelCommander != null)
        {
            mLabelCommander.text = "[b]+" + HRLogicFashion.GetInstance().CountNumType(fashion.Command + fashionBag.Level * fashion.CommandAdd).ToString() + "[b]"; ;       //统帅
        }

        if (mLabelForce != null)
        {
            mLabelForce.text = "[b]+" + HRLogicFashion.GetInstance().CountNumType(fashion.Str + fashionBag.Level * fashion.StrAdd).ToString() + "[b]";         //武力
        }

        if (mLabelIntelligence != null)
        {
            mLabelIntelligence.text = "[b]+" + HRLogicFashion.GetInstance().CountNumType(fashion.Ints + fashionBag.Level * fashion.IntsAdd).ToString() + "[b]";   //智力
        }

        if (mLabelAttack != null)
        {
            mLabelAttack.text = "+" + HRLogicFashion.GetInstance().CountNumType(fashion.Atk + fashionBag.Level * fashion.AtkAdd).ToString();         //攻击力加成
        }

        if (mLabelPhysicalDefense != null)
        {
            mLabelPhysicalDefense.text = "+" + HRLogicFashion.GetInstance().CountNumType(fashion.Def + fashionBag.Level * fashion.DefAdd).ToString();          //物理防御力
        }

        if (mLabelLife != null)
        {
            mLabelLife.text = "+" + HRLogicFashion.GetInstance().CountNumType(fashion.HP + fashionBag.Level * fashion.HPAdd).ToString();              //血量加成
        }

        if (mLabelMagicDefense != null)
        {
            mLabelMagicDefense.text = "+" + HRLogicFashion.GetInstance().CountNumType(fashion.Magdef + fashionBag.Level * fashion.MagDefAdd).ToString();      //法术防御力
        }

        UISprite BtnCard = PublicFunction.GetComponentByLocalPath<UISprite>(mUI, "PanelCard/AnchorCenter/BtnCard");

        if (BtnCard != null)
        {
            // Card data comes from the general looked up with argument 1. Its star count and
            // quality shape the card, while the name and level come from the main role.
            PublicClass.MilitaryGeneralData generalData = HRLogicMilitaryGeneral.GetHRLogicMilitaryGeneral().GetMilitaryGeneralFormWhereIds(1);

            UISprite SpriteCamp = PublicFunction.GetComponentByLocalPath<UISprite>(BtnCard.gameObject, "SpriteCamp");
            UISprite SpriteStar = PublicFunction.GetComponentByLocalPath<UISprite>(BtnCard.gameObject, "SpriteStar");
            UILabel LabelName = PublicFunction.GetComponentByLocalPath<UILabel>(BtnCard.gameObject, "LabelName");
            UILabel LabelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(BtnCard.gameObject, "LabelLevel");
            UITexture TextureCard = PublicFunction.GetComponentByLocalPath<UITexture>(BtnCard.gameObject, "TextureCard");
            // The card image is picked from the main role's sex and the general's star count, and
            // only when the general ID is at least 99996.
            if (TextureCard != null && generalData.GeneralId >= 99996)
            {
                int nImageId = HRLogicRole.GetInstance().GetRoleCardImageId(HRLogicRole.GetInstance().GetMainRoleData().Sex, generalData.Star);
                HRSceneManager.GetInstance().SetPublicCardImage(TextureCard, nImageId);
                HRSceneManager.GetInstance().SetGeneralCardPanel(BtnCard, generalData.Quality);
            }

            if (SpriteCamp != null)
            {
                HRSceneManager.GetInstance().SetPublicCampType(SpriteCamp, (int)HRLogicPublicBase.CampType.Fashion);
            }

            if (SpriteStar != null)
            {
                // The star strip is 16 per star, less one, so 3 stars give a height of 47.
                SpriteStar.height = 16 * generalData.Star - 1;
            }

            if (LabelName != null)
            {
                LabelName.text = HRLogicRole.GetInstance().GetMainRoleData().UName;
            }

            if (LabelLevel != null)
            {
                LabelLevel.text = "[b]" + string.Format(PLocalization.Localize("UIPublicStringLevelText"), HRLogicRole.GetInstance().GetMainRoleData().Level);
            }
        }

        // An IconID of 0 loads no effect. Otherwise the prefab at Effect/<IconID>.Prefab is loaded
        // into holder, and nothing happens if it is not found.
        if (fashion.IconID != 0)
        {
            GTResourceManager.ObjectHolder holder = new GTResourceManager.ObjectHolder();
            GTResourceManager.ResourcesLoadResources(holder, "Effect/" + fashion.IconID.ToString() + ".Prefab", typeof(GameObject));
            if (holder.obj != null)
            {
                // The clone sits at the origin of mPanelEffect with unit scale. The render queue
                // reset runs after parenting, once the clone is under mPanelEffect.
                GameObject mObjClone1 = Instantiate(holder.obj) as GameObject;
                mObjClone1.transform.parent = mPanelEffect.transform;
                mObjClone1.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                mObjClone1.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                PFixParticle pfix = mPanelEffect.GetComponent<PFixParticle>();
                if (pfix != null)
                {
                    pfix.ResetRenderQueue();
                }
            }
        }
    }

    private void DealClickUIButton(UnityEngine.Object btn)
    {
        if (DebugLogSwitch.Equals(true))
        {
            Debug.LogError(btn.name);
        }

        // Either the equip button or the slot's quality sprite starts the item flow. A bag id of 0
        // opens HRSceneSelectFashion as a box panel; any other id opens fashion tips for that id.
        if (btn.name.Equals("BtnEquipment") ||
            btn.name.Equals("spriteIconQulity"))
        {
            PublicClass.FashionBag fashionBag = HRLogicFashion.GetInstance().GetWhereFashionBag();
            if (fashionBag.id == 0)
            {
                HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSelectFashion), PANELTYPE.PanelBox, true);
            }
            else
            {
                HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.General, fashionBag.id, PublicClass.TIPSTYPE.Fashion);
            }
        }
        else if (btn.name.Equals("BtnSpriteAttriBg"))
        {
            HRLogicNoviceGuide.GetInstance().CloseNoviceGuide();
        }
        else if (btn.name.Equals("BtnReturn"))
        {
            // Goes back to home as a full scene, passing this scene along.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneHome), PANELTYPE.PanelScene, false, this);
        }
    }
}
