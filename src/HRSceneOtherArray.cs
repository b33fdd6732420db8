/*
 * Shows another player's lineup in a panel the viewer cannot change. OnInitScenePath starts
 * SendInitMessage, which waits until a caller sets RoleID and then asks HRLogicArray for that
 * role's formation, naming "ReturnOtherArrayInit" as the reply. RegisterMessage subscribes to that
 * same name. If the reply's Result is 0, ReturnOtherArrayInit copies the other role's generals
 * into mMilitaryGeneralDataList and raises the message-done flag; any other reply destroys the
 * scene. InitData then reads that list to build one SelfMembers per card slot, and fills the
 * header labels and icon from the general in slot 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZalveFen;

public class HRSceneOtherArray : GTScene {

    #region Local
    /// <summary>
    /// The code that opens the scene must set this to a nonzero value. SendInitMessage checks it
    /// once per frame and sends no request while it is 0.
    /// </summary>
    public Int64 RoleID;

    /// <summary>
    /// 角色等级
    /// </summary>
    private int mRoleLevel;
    /// <summary>
    /// 玩家名称
    /// </summary>
    private string mRoleName;
    /// <summary>
    /// 图标
    /// </summary>
    private UISprite mSpriteIcon;
    /// <summary>
    /// 品质
    /// </summary>
    private UISprite mSpriteQuality;
    /// <summary>
    /// 类型
    /// </summary>
    private UISprite mSpriteType;
    /// <summary>
    /// 选中武将
    /// </summary>
    private SelfGenerals mSelfGenerals;
    /// <summary>
    /// 武将列表
    /// </summary>
    private List<PublicClass.MilitaryGeneralData> mMilitaryGeneralDataList = new List<PublicClass.MilitaryGeneralData>();

    #endregion

    #region Action

    /// <summary>
    /// 请求后服务器相应后，调用这个
    /// </summary>
    /// <param name="ev"></param>
    private void ReturnOtherArrayInit(Notification ev) {
        // A null payload casts to null and takes the destroy branch, the same as a nonzero Result.
        ResultData msgData = (ResultData)ev.data;
        if (msgData != null && msgData.Result == 0) {
            // InitData builds every card slot and the header from this list.
            mMilitaryGeneralDataList = HRLogicArray.GetInstance().GetOtherGeneralInfo;

            // This flag is raised only on success; a failed reply destroys the scene instead.
            SetMsgOverFlag(true);
        }
        else {
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData() {
        UILabel mLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelBg/LabelName");
        UILabel mLabelGang = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelBg/LabelGang");
        UILabel mLabelCombat = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelBg/LabelCombat");
        UILabel mLabelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelBg/LabelLevel");
        UILabel mLabelLevelAvatar = PublicFunction.GetComponentByLocalPath<UILabel>(mUI, "PanelBg/SpriteIcon/Label");

        PublicClass.MilitaryGeneralData mGeneralData = new PublicClass.MilitaryGeneralData();

        int tempStarLv = 0;
        // Slot 1 is the centre position in the slot key below. Its general supplies the header
        // name, the level used for slot unlocking, and the star. If no general sits there,
        // mGeneralData stays a blank instance, mRoleLevel keeps its earlier value (0 by default)
        // and tempStarLv stays 0.
        foreach (PublicClass.MilitaryGeneralData slotOneData in mMilitaryGeneralDataList) {
            if (slotOneData.GeneralBattle == 1) {
                mGeneralData = slotOneData;
                mRoleLevel = slotOneData.Lv;
                mRoleName = slotOneData.Name;
                tempStarLv = slotOneData.Star;
                break;
            }
        }
        // Walks every sprite that GetListSprite returns. Card sprites get a SelfMembers component;
        // the sprites named SpriteIcon, SpriteQuality and SpriteType are kept for the header icon,
        // quality frame and camp type that are set at the end.
        foreach (UISprite item in GetListSprite()) {
            if (item.name.StartsWith("BtnSpriteCard")) {
                SelfMembers mSelfMember = item.gameObject.AddComponent<SelfMembers>();
                // The slot number is the name suffix, so BtnSpriteCard3 gives 3. A suffix that
                // does not parse leaves Location at 0, which falls to the default case of the
                // switch and is never locked.
                int.TryParse(item.name.Replace("BtnSpriteCard", string.Empty), out mSelfMember.Location);

                // Takes the first general whose GeneralBattle equals the slot number, then stops.
                // A slot with no matching general keeps the SelfMembers defaults, apart from the
                // lock fields set below.
                foreach (PublicClass.MilitaryGeneralData mMilitaryGeneralData in mMilitaryGeneralDataList) {
                    if (mMilitaryGeneralData.GeneralBattle.Equals(mSelfMember.Location)) {
                        mSelfMember.DaimonID = mMilitaryGeneralData.GeneralId;
                        mSelfMember.PrivateID = mMilitaryGeneralData.Id;
                        mSelfMember.StarLevel = mMilitaryGeneralData.Star;
                        mSelfMember.Level = mMilitaryGeneralData.Lv;
                        mSelfMember.Camp = mMilitaryGeneralData.Camp;
                        mSelfMember.CardID = mMilitaryGeneralData.CardImageID;
                        // Sex comes from the viewed role, not from the general, so every card gets
                        // the same value.
                        mSelfMember.sex = (int)HRLogicArray.GetInstance().GetOtherRoleSex;


                        UISprite temp_mSpriteQuality = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "Sprite");
                        UISprite temp_mSpriteBottomQuality = PublicFunction.GetComponentByLocalPath<UISprite>(item.gameObject, "SpriteBottomBg");

                        // Both frames are tinted from the general's star. A star outside 1 to 5
                        // leaves the sprite colours unchanged.
                        SetQspriteByColor(temp_mSpriteQuality, mMilitaryGeneralData.Star);
                        SetQspriteBottomByColor(temp_mSpriteBottomQuality, mMilitaryGeneralData.Star);

                        break;
                    }
                    else if (mMilitaryGeneralData.GeneralBattle == 1) {
                        mGeneralData = mMilitaryGeneralData;
                        mRoleLevel = mMilitaryGeneralData.Lv;
                        mRoleName = mMilitaryGeneralData.Name;
                        tempStarLv = mMilitaryGeneralData.Star;
                    }
                }

                // 1中军,2左偏将,3右偏将,4左前锋,5右前锋,6后卫
                switch (mSelfMember.Location) {
                    case 2:
                        mSelfMember.UnlockLevel = 2;
                        if (mRoleLevel < 2) {
                            mSelfMember.IsLock = true;
                        }
                        break;
                    case 3:
                        mSelfMember.UnlockLevel = 5;
                        if (mRoleLevel < 5) {
                            mSelfMember.IsLock = true;
                        }
                        break;
                    case 4:
                        mSelfMember.UnlockLevel = 12;
                        if (mRoleLevel < 12) {
                            mSelfMember.IsLock = true;
                        }
                        break;
                    case 5:
                        mSelfMember.UnlockLevel = 16;
                        if (mRoleLevel < 16) {
                            mSelfMember.IsLock = true;
                        }
                        break;
                    case 6:
                        mSelfMember.UnlockLevel = 22;
                        if (mRoleLevel < 22) {
                            mSelfMember.IsLock = true;
                        }
                        break;
                    default:
                        break;
                }
                // This is called only after Location, the general fields and the lock state have
                // all been set on the component.
                mSelfMember.InitData();
            }
            else if (item.name.Equals("SpriteIcon")) {
                mSpriteIcon = item;
            }
            else if (item.name.Equals("SpriteQuality")) {
                mSpriteQuality = item;
            }
            else if (item.name.Equals("SpriteType")) {
                mSpriteType = item;
            }
        }

        mLabelName.text = mRoleName;
        // The stored star is lowered by one before StarConditions maps it to the level used to
        // colour the name label. For example, star 3 passes 2; with no slot-1 general, -1 is
        // passed.
        tempStarLv--;
        tempStarLv = PublicFunction.StarConditions(tempStarLv);

        HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, tempStarLv);

        // Both level labels show the viewed role's level from HRLogicArray. This can differ from
        // the general's level that decides slot unlocking.
        mLabelLevel.text = string.Format(PLocalization.Localize("UIArrayLabelLevel2"), HRLogicArray.GetInstance().GetOtherRoleLevel);
        mLabelLevelAvatar.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), HRLogicArray.GetInstance().GetOtherRoleLevel);

        // When the legion name is empty, the gang format is filled with the localized
        // UIArrayLabelGangNull text instead.
        if (HRLogicArray.GetInstance().GetOtherLegionName.Length < 1) {
            mLabelGang.text = string.Format(PLocalization.Localize("UIArrayLabelGang"), PLocalization.Localize("UIArrayLabelGangNull"));
        }
        else {
            mLabelGang.text = string.Format(PLocalization.Localize("UIArrayLabelGang"), HRLogicArray.GetInstance().GetOtherLegionName);
        }

        mLabelCombat.text = string.Format(PLocalization.Localize("UIArrayLabelCombat"), HRLogicArray.GetInstance().GetOtherCombatValue);


        // This is looked up for every general but used only when the general ID is below 99996.
        int imageId = HRLogicTips.GetInstance().GetPropsImageIDForID(mGeneralData.GeneralId, (int)GoodsType.GoodsTypeGeneral);

        // General IDs at or above 99996 take their icon from HRLogicRole, chosen by the viewed
        // role's sex and the general's star, instead of from GetPropsImageIDForID.
        if (mGeneralData.GeneralId >= 99996) {
            int tempid = HRLogicRole.GetInstance().GetRoleIconImageId(HRLogicArray.GetInstance().GetOtherRoleSex, mGeneralData.Star);
            HRSceneManager.GetInstance().SetPublicIconImage(mGeneralData.GeneralId, mSpriteIcon,
                tempid, mSpriteQuality, mGeneralData.Quality, true);
        }
        else {
            HRSceneManager.GetInstance().SetPublicIconImage(mGeneralData.GeneralId, mSpriteIcon,
                imageId, mSpriteQuality, mGeneralData.Quality, true);
        }

        HRSceneManager.GetInstance().SetPublicCampType(mSpriteType, mGeneralData.Camp);
    }

    /// <summary>
    /// 处理点击函数
    /// </summary>
    /// <param name="click"></param>
    private void DealClickUIButton(GameObject click) {
        if (DebugLogSwitch) {
            Debug.Log("Click=" + click.name);
        }

        // BtnLeft is the only button handled here. It closes the panel by destroying the scene
        // through the scene manager.
        if (click.name.Equals("BtnLeft")) {
            ZalveFen.GTSceneManager.GetInstance().DestoryScene(this);
        }
    }

    /// <summary>
    /// 设置品阶颜色
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="star"></param>
    private void SetQspriteByColor(UISprite sprite, int star) {
        // Stars 1 and 2 share one colour, and stars 3, 4 and 5 each have their own. Any other
        // value leaves sprite.color untouched. Each channel is a 0 to 255 value divided down to
        // Unity's 0 to 1 range.
        switch (star) {
            case 1:
                sprite.color = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
                break;
            case 2:
                sprite.color = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
                break;
            case 3:
                sprite.color = new Color(0.0f / 255.0f, 200.0f / 255.0f, 1.0f * 255.0f / 255.0f);
                break;
            case 4:
                sprite.color = new Color(230.0f / 255.0f, 0.0f / 255.0f, 1.0f * 255.0f / 255.0f);
                break;
            case 5:
                sprite.color = new Color(255.0f / 255.0f, 170.0f / 255.0f, 0.0f / 255.0f);
                break;
        }
    }

    /// <summary>
    /// 设置下面品阶颜色
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="star"></param>
    private void SetQspriteBottomByColor(UISprite sprite, int star) {
        // Stars 3 to 5 use the same colours as the top frame in SetQspriteByColor. Stars 1 and 2
        // share a separate colour for the bottom background. Other values leave the colour
        // unchanged.
        switch (star) {
            case 1:
                sprite.color = new Color(157.0f / 255.0f, 166.0f / 255.0f, 186.0f / 255.0f);
                break;
            case 2:
                sprite.color = new Color(157.0f / 255.0f, 166.0f / 255.0f, 186.0f / 255.0f);
                break;
            case 3:
                sprite.color = new Color(0.0f / 255.0f, 200.0f / 255.0f, 1.0f * 255.0f / 255.0f);
                break;
            case 4:
                sprite.color = new Color(230.0f / 255.0f, 0.0f / 255.0f, 1.0f * 255.0f / 255.0f);
                break;
            case 5:
                sprite.color = new Color(255.0f / 255.0f, 170.0f / 255.0f, 0.0f / 255.0f);
                break;
        }
    }

    #endregion

    #region Interface
    protected override void OnStart() {
        base.OnStart();
    }

    protected override void OnOnDestroy() {
        base.OnOnDestroy();
        // Stops SendInitMessage if the scene is destroyed while it is still waiting for RoleID, so
        // no request is sent for a closed panel.
        StopAllCoroutines();
    }

    protected override void OnUpdate() {
        base.OnUpdate();

    }

    protected override void OnLateUpdate() {
        base.OnLateUpdate();
    }

    protected override void OnSecondUpdate() {
        base.OnSecondUpdate();
    }

    protected override void OnClickUIButton(GameObject click) {
        base.OnClickUIButton(click);

        DealClickUIButton(click);
    }

    protected override void OnRefreshData() {
        base.OnRefreshData();
    }

    protected override void OnInitScenePath() {
        // The request coroutine starts here, before the prefab path is set. It idles until RoleID
        // is assigned.
        StartCoroutine(SendInitMessage());
        base.OnInitScenePath();
        SetScenePath("UI/Array/PanelOtherArray.prefab");
    }

    protected override void OnInitMsgData() {
        RegisterMessage();
        base.OnInitMsgData();
    }

    protected override void OnInitSceneData() {
        base.OnInitSceneData();
        // InitData runs only when the prefab instance exists.
        if (mUI != null) {
            InitData();
        }
    }

    void RegisterMessage() {
        // This name must stay identical to the callback name SendInitMessage passes to
        // SendArrayInit and to the handler method's name.
        NotificationCenter.DefaultCenter().AddObserver(this, "ReturnOtherArrayInit");
    }

    System.Collections.IEnumerator SendInitMessage() {
        // yield return 1 waits one frame per check, so the loop polls every frame until RoleID
        // becomes nonzero.
        while (RoleID == 0) {
            yield return 1;
        }
        HRLogicArray.GetInstance().SendArrayInit(RoleID, "ReturnOtherArrayInit");
    }
    #endregion
}
