/*
 * Shows a tip panel for a single fashion item, chosen by the ID stored in HRLogicTips. The scene
 * base calls OnInitScenePath to set the prefab path, then OnInitMsgData, where the scene observes
 * a notification and posts it to itself so that SetMsgOverFlag(true) runs, then OnInitSceneData.
 * When the UI object exists, InitData binds clicks on active colliders and looks up widgets by
 * GameObject name. InitEquipmentTipsData then fills those widgets from the owned bag entry, or
 * from the config data when the item is not owned. Each button click goes to DealClickUIButton,
 * which destroys this scene and may open the selection or strengthen scene.
 */
using ZalveFen;
using System;
using UnityEngine;

public class HRSceneFashionTips : GTScene
{
    private UISprite mSpriteStar;
    private UISprite mSpriteStar1;
    private UILabel mLabelSceneName;
    private UILabel mLabelEquipmentName;
    private UILabel mLabelSynopsis;
    private UILabel mLabelLevel;
    private int StrengthenLv;
    private GameObject mBtnReplace;
    private GameObject mBtnStrengthen;
    private GameObject mBtnEnter;
    private UILabel mLabelGradeNum;
    private UILabel mLabelLevel1;
    private UILabel mLabelAtk;
    private UILabel mLabelHP;
    private UILabel mLabelDef;
    private UILabel mLabelMagDef;
    private UILabel mLabelCommond;
    private UILabel mLabelints;
    private UILabel mLabelStr;
    private UITexture mSpriteEquipmentIcon;
    private UISprite mPanelEquipmentIconBox;
    private UISprite mSpriteRace;
    private UISprite mSpriteIdentity;
    private UILabel mLabelIdentity;
    private BoxCollider mNoviceStrengthen;

    /// <summary>
    /// Prefab loaded for this scene; handed to SetScenePath in OnInitScenePath.
    /// </summary>
    private string mPrefabName = "UI/MainUI/PanelFashionTips.prefab";
    /// <summary>
    /// Replaced on every InitEquipmentTipsData call, which first sets it to null and then reloads
    /// it from config data.
    /// </summary>
    private PublicClass.FashionData mEquipmentData = new PublicClass.FashionData();
    public HRSceneFashionTips() : base()
    {
        
    }

    protected override void OnStart()
    { 
        base.OnStart();
        if (DebugLogSwitch)
        {
        }
    }
    protected override void OnOnDestroy() { base.OnOnDestroy(); StopAllCoroutines(); }
    protected override void OnUpdate() { base.OnUpdate(); }
    protected override void OnLateUpdate() { base.OnLateUpdate(); }
    protected override void OnSecondUpdate() { base.OnSecondUpdate(); }
    /// <summary>
    /// Runs the base handling first, then routes by the clicked object's name in DealClickUIButton.
    /// </summary>
    protected override void OnClickUIButton(GameObject click)
    {
        base.OnClickUIButton(click);
        DealClickUIButton(click);
    }

    protected override void OnRefreshData(){ base.OnRefreshData(); }
    
    protected override void OnInitScenePath()
    {
        base.OnInitScenePath();
        SetScenePath(mPrefabName);
    }

   

    protected override void OnInitMsgData()
    {
        base.OnInitMsgData();
        
        //注册消息
        RegisterMessage();

        // The scene sends this notification to itself; its only effect here is the flag set in
        // ReturnUIEquipmentTipsBack.
        NotificationCenter.DefaultCenter().PostNotification(this, "ReturnUIEquipmentTipsBack");
    }

    protected override void OnInitSceneData()
    {
        base.OnInitSceneData();
        if (mUI != null)
        {
            InitData(mUI);
        }
        

        
    }

    private void RegisterMessage()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnUIEquipmentTipsBack");
    }

    /// <summary>
    /// Reached through the self-posted notification from OnInitMsgData; marks the message stage of
    /// scene setup as finished.
    /// </summary>
    void ReturnUIEquipmentTipsBack(Notification ev)
    {
        SetMsgOverFlag(true);
    }

    void  InitData(GameObject ui)
    {
        if (ui != null)
        {
            // Searches mUI, not the ui parameter, and leaves out the includeInactive flag, so only
            // colliders active at this moment get the handler. Each handler's onClick is
            // overwritten, not added to.
            BoxCollider[] btns = mUI.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider btn in btns)
            {
                UIEventListener listener = UIEventListener.Get(btn.gameObject);
                listener.onClick = this.OnClickUIButton;
            }

            // Inactive labels are included. Names must match exactly and with the same case; if
            // two children share a name, the one met last in the hierarchy walk is kept.
            UILabel[] labels = ui.GetComponentsInChildren<UILabel>(true);
            foreach (UILabel label in labels)
            {
                if (label.gameObject.name == "LabelEquipmentName")
                {
                    mLabelEquipmentName = label;
                }
                else if (label.gameObject.name == "LabelSynopsis")
                {
                    mLabelSynopsis = label;
                }
                else if (label.gameObject.name == "Labellevel")
                {
                    mLabelLevel = label;
                }
                else if (label.gameObject.name == "LabelSceneName")
                {
                    mLabelSceneName = label;
                }
                else if (label.gameObject.name == "LabelGradeNum")
                {
                    mLabelGradeNum = label;
                }
                else if (label.gameObject.name == "LabelIdentity")
                {
                    mLabelIdentity = label;
                }
                else if (label.gameObject.name == "LabelLevel1")
                {
                    mLabelLevel1 = label;
                }
                else if (label.gameObject.name == "Labellevel2")
                {
                    mLabelLevel = label;
                }
                else if (label.gameObject.name == "LabelAtk")
                {
                    mLabelAtk = label;
                }
                else if (label.gameObject.name == "LabelHP")
                {
                    mLabelHP = label;
                }
                else if (label.gameObject.name == "LabelDef")
                {
                    mLabelDef = label;
                }
                else if (label.gameObject.name == "LabelMagDef")
                {
                    mLabelMagDef = label;
                }
                else if (label.gameObject.name == "LabelCommond")
                {
                    mLabelCommond = label;
                }
                else if (label.gameObject.name == "Labelints")
                {
                    mLabelints = label;
                }
                else if (label.gameObject.name == "LabelStr")
                {
                    mLabelStr = label;
                }
                

            }

            // Inactive sprites are included, so star and race sprites are found even while hidden.
            UISprite[] sprites = ui.GetComponentsInChildren<UISprite>(true);
            foreach (UISprite sprite in sprites)
            {
                if (sprite.gameObject.name == "SpriteStar")
                {
                    mSpriteStar = sprite;
                }
                else if (sprite.gameObject.name == "SpriteStar1")
                {
                    mSpriteStar1 = sprite;
                }
                
                else if (sprite.gameObject.name == "PanelEquipmentIconBox")
                {
                    mPanelEquipmentIconBox = sprite;
                }
                else if (sprite.gameObject.name == "SpriteRace")
                {
                    mSpriteRace = sprite;
                }
                else if (sprite.gameObject.name == "SpriteIdentity")
                {
                    mSpriteIdentity = sprite;
                }

            }

            // Scans Transforms so the three buttons can be kept as GameObjects for
            // NGUITools.SetActive and repositioning later.
            Transform[] trans = ui.GetComponentsInChildren<Transform>(true);
            foreach (Transform tran in trans)
            {
                if (tran.gameObject.name == "A_BtnReplace")
                {
                    mBtnReplace = tran.gameObject;
                }
                else if (tran.gameObject.name == "C_BtnStrengthen")
                {
                    mBtnStrengthen = tran.gameObject;
                }
                if (tran.gameObject.name == "E_BtnEnter")
                {
                    mBtnEnter = tran.gameObject;
                }
            }

            // Unlike the searches above, this one skips inactive objects, so the icon texture must
            // be active when the scene opens.
            UITexture[] spriteIcon = ui.GetComponentsInChildren<UITexture>();
            foreach (UITexture sprite in spriteIcon)
            {
                if (sprite.gameObject.name == "SpriteEquipmentIcon")
                {
                    mSpriteEquipmentIcon = sprite;
                }
               
            }
        }
        // Must run after the lookups, because it writes straight into the fields they fill.
        InitEquipmentTipsData();
        
    }
    private void InitEquipmentTipsData()
    {
        // A bag entry exists only when the player owns this fashion; its level then scales the
        // stats below.
        PublicClass.FashionBag fashionBag = HRLogicFashion.GetInstance().GetFashionBagByID(HRLogicTips.GetInstance().mFashionID);
        mEquipmentData = null;
        if (fashionBag != null)
        {
            mEquipmentData = HRXmlEquipment.GetInstance().GetFashionDataforID(fashionBag.FashionID);
        }
        // This branch is taken when the item is not owned, or when the owned entry has no config
        // data; the lookup falls back to the tip's raw ID.
        if (mEquipmentData == null)
        {
            mEquipmentData = HRXmlEquipment.GetInstance().GetFashionDataforID(HRLogicTips.GetInstance().mFashionID);
            NGUITools.SetActive(mBtnReplace, false);
            NGUITools.SetActive(mBtnEnter, true);
            NGUITools.SetActive(mBtnStrengthen, false);
            // Only Enter stays visible, so it takes the hidden Strengthen button's local position.
            mBtnEnter.transform.localPosition = mBtnStrengthen.transform.localPosition;
        }
        HRSceneManager.GetInstance().SetPublicCardImage(mSpriteEquipmentIcon, mEquipmentData.ImageID, 1f);

        // The frame index is the star count minus one; for example, 3 stars selects index 2.
        HRSceneManager.GetInstance().SetEquipCardPanel(mPanelEquipmentIconBox, mEquipmentData.Stars - 1);
        HRSceneManager.GetInstance().SetPublicCampType(mSpriteRace, 6);
        HRSceneManager.GetInstance().SetPublicIconType(mSpriteIdentity, mLabelIdentity, 18);

        mLabelGradeNum.text = mEquipmentData.EquipQualevel.ToString();
        // An unowned item counts as level 0, so each stat below shows only its base value.
        var level = fashionBag != null ? fashionBag.Level : 0;
        mLabelLevel1.text = level.ToString();
        mLabelLevel.text = "Lv." + level.ToString();

        // Each stat is the base value plus level times the per-level gain, formatted by
        // CountNumType; for example, Atk 100, AtkAdd 5 and level 3 give 115.
        mLabelAtk.text = HRLogicFashion.GetInstance().CountNumType(mEquipmentData.Atk + (level * mEquipmentData.AtkAdd));
        mLabelHP.text = HRLogicFashion.GetInstance().CountNumType(mEquipmentData.HP + (level * mEquipmentData.HPAdd));
        mLabelDef.text = HRLogicFashion.GetInstance().CountNumType(mEquipmentData.Def + (level * mEquipmentData.DefAdd));
        mLabelMagDef.text = HRLogicFashion.GetInstance().CountNumType(mEquipmentData.Magdef + (level * mEquipmentData.MagDefAdd));
        mLabelCommond.text = HRLogicFashion.GetInstance().CountNumType(mEquipmentData.Command + (level * mEquipmentData.CommandAdd));
        mLabelints.text = HRLogicFashion.GetInstance().CountNumType(mEquipmentData.Ints + (level * mEquipmentData.IntsAdd));
        mLabelStr.text = HRLogicFashion.GetInstance().CountNumType(mEquipmentData.Str + (level * mEquipmentData.StrAdd));

        // Description text goes on the first line and the attribute text on the second.
        mLabelSynopsis.text = mEquipmentData.AttrDepict + "\n" + mEquipmentData.Attr;
        // Star sprite sizes grow by 36 wide or 16 tall per star; for example, 4 stars give a width
        // of 144 and a height of 64.
        mSpriteStar.width = mEquipmentData.Stars * 36;
        mSpriteStar1.height = mEquipmentData.Stars * 16;
        // Both the item-name label and the scene title show the fashion's name.
        mLabelEquipmentName.text = mEquipmentData.Fashion;
        mLabelSceneName.text = mEquipmentData.Fashion;
        
    }

    private void DealClickUIButton(GameObject click)
    {
        if (DebugLogSwitch)
        {
            Debug.Log("Click=" + click.name);
        }
        // Replace closes this scene first, then opens fashion selection as a PanelBox.
        if (click.name.Equals("A_BtnReplace"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneSelectFashion), PANELTYPE.PanelBox, true);
        }
        else if (click.name.Equals("C_BtnStrengthen"))
        {
            // Strengthen opens the strengthen scene before destroying this one, the reverse of the
            // Replace order.
            HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneFashionStrengthen), PANELTYPE.PanelBoxNoEffect, true);

            GTSceneManager.GetInstance().DestoryScene(this);
        }
        else if (click.name.Equals("E_BtnEnter") || click.name.Equals("BtnClose"))
        {
            GTSceneManager.GetInstance().DestoryScene(this);
        }
        
    }
}
