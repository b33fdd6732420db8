/*
 * Keeps the state that the army corps pop-up panels need between the moment a caller opens one and
 * the moment the panel reads it back. Each ShowScene or Set method first stores its arguments in
 * fields and then opens its panel as a PanelBox through HRLogicMainUI.MainShowScene. The panel
 * then reads those values through the matching getter. One return-notification name field is
 * shared by all of these methods, so only the most recent caller's name is kept.
 */
using UnityEngine;
using System;
using PublicClass;
using ZalveFen;


//单例模式--------------------class begin
public class HRLogicArmyCorpBoxManager : GTLogic
{
    /// <summary>
    /// Created lazily by GetInstance through GTLogic.InstanceLogic and reused after that.
    /// </summary>
    protected static HRLogicArmyCorpBoxManager mInstance = null;
    /// <summary>
    /// Building id and level passed to ShowSceneUpLevelBox, kept so the upgrade panel can read them
    /// back.
    /// </summary>
    private int mUpLevelId = 0;
    private int mUpLevel = 0;
    /// <summary>
    /// Notification name that the opened panel posts or forwards when it finishes. Each Show method
    /// overwrites it, so opening a second box before the first has used it replaces the first
    /// caller's name.
    /// </summary>
    private string mShowSceneRetunFunctinon;
    /// <summary>
    /// Cached type of the member chosen through SetArmyCorpMenberType. GetArmyCorpMenberType
    /// refreshes it from live member data.
    /// </summary>
    private ARMYCORPMEMBERTYPE mArmyCorpMenberType;
    private long mMenberId;
    /// <summary>
    /// Starts at 1, and OnClearData puts it back to 1. ShowSceneMessageBox replaces it with the
    /// caller's type.
    /// </summary>
    private int mShowSceneMessageBoxType = 1;
    public static HRLogicArmyCorpBoxManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = GTLogic.InstanceLogic<HRLogicArmyCorpBoxManager>();
        }

        return mInstance;
    }

    /// <summary>
    /// Resets the box type, return name and upgrade id and level. The chosen member id and member
    /// type are left as they are.
    /// </summary>
    protected override void OnClearData()
    {
        base.OnClearData();
        if (DebugLogSwitch)
        {
        }
        mShowSceneMessageBoxType = 1;
        mShowSceneRetunFunctinon = string.Empty;
        mUpLevel = 0;
        mUpLevelId = 0;
    }
    protected override void OnRegesterNotification()
    {
        base.OnRegesterNotification();
        RegisterMessage();
    }
    //注册消息接收函数
    private void  RegisterMessage()
    {	
       
    }
    public void RegisterOnlyReceiveMessage()
    {
		
    }
	
    public int GetUpLevelId()
    {
        return mUpLevelId;
    }
    public int GetUpLevel()
    {
        return mUpLevel;
    }
    /// <summary>
    /// Maps an ARMYCORPBULID value to its localized display name with the literal "[b]" marker
    /// removed. Any id not in the four cases gives an empty string.
    /// </summary>
    public string GetBulidNameByBulidId(int id)
    {
        switch(id)
        {
            case (int)PublicClass.ARMYCORPBULID.FLAG://军团大厅
                {
                    return PLocalization.Localize("UIArmyCorpMainScenelanbel5").Replace("[b]", string.Empty);
                }
            case (int)PublicClass.ARMYCORPBULID.MELART://军团商店
                {
                    return PLocalization.Localize("UIArmyCorpMainScenelanbel4").Replace("[b]", string.Empty);
                }
            case (int)PublicClass.ARMYCORPBULID.CENTUN://军团副本
                {
                    return PLocalization.Localize("UIArmyCorpMainScenelanbel6").Replace("[b]", string.Empty);
                }
            case (int)PublicClass.ARMYCORPBULID.HALL://关公庙
                {
                    return PLocalization.Localize("UIArmyCorpMainScenelanbel").Replace("[b]", string.Empty);
                }
        }
      return string.Empty;
    }
	public string GetShowSceneRetunFunctinon()
    {
        return mShowSceneRetunFunctinon;
    }
	/// <summary>
	/// Stores the building id, level and return name before opening the upgrade panel. The panel
	/// needs them to be set first, because it reads them through GetUpLevelId and GetUpLevel.
	/// </summary>
	public void  ShowSceneUpLevelBox(int id, int level, string RetunFunctinon)
    {
        mShowSceneRetunFunctinon = RetunFunctinon;
        mUpLevel = level;
        mUpLevelId = id;
        
       HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpUpLevel), ZalveFen.PANELTYPE.PanelBox, false);
    }
    public void ShowSceneChangeBulletin(string RetunFunctinon)
    {
        mShowSceneRetunFunctinon = RetunFunctinon;
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyAnnouncementEditor), ZalveFen.PANELTYPE.PanelBox, false);
    }
    public void ShowSceneCreate(string returnFunction)
    {
        mShowSceneRetunFunctinon = returnFunction;
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpCreate), ZalveFen.PANELTYPE.PanelBox, false);
    }
    public int GetShowSceneMessageBoxType()
    {
        return mShowSceneMessageBoxType;
    }
    /// <summary>
    /// The type is stored before the panel opens, so the message panel can read it through
    /// GetShowSceneMessageBoxType.
    /// </summary>
    public void ShowSceneMessageBox(int type, string returnFunction)
    {
        mShowSceneMessageBoxType = type;
        mShowSceneRetunFunctinon = returnFunction;
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyCorpMessage), ZalveFen.PANELTYPE.PanelBox, false);
    }
    public void ShowSortTypeBox(string returnFunction)
    {
        mShowSceneRetunFunctinon = returnFunction;
         HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmySort), ZalveFen.PANELTYPE.PanelBox, false);
    }
    /// <summary>
    /// Looks up the member with the stored id again on each call. If the member is no longer found,
    /// it returns the type cached earlier, which is the enum default if no member was ever set.
    /// </summary>
    public  ARMYCORPMEMBERTYPE GetArmyCorpMenberType()
    {
        ArmyCorpMemberData data = HRLogicArmyCorp.GetInstance().GetArmyCorpMemberDataById(mMenberId);
        if (data != null)
        {
            mArmyCorpMenberType = data.MemberType;
        }
       
        return mArmyCorpMenberType;
    }
    public long GetRoleId()
    {
        return mMenberId;
    }
    /// <summary>
    /// If the id matches no member, it returns early, so no panel opens and the previous id and
    /// type stay. Otherwise it stores the id and type before opening the military affairs panel,
    /// which reads them back through GetRoleId and GetArmyCorpMenberType.
    /// </summary>
    public void SetArmyCorpMenberType(long id)
    {
        ArmyCorpMemberData data = HRLogicArmyCorp.GetInstance().GetArmyCorpMemberDataById(id);
        if (data == null)
        {
            return;
        }
        mArmyCorpMenberType = data.MemberType;
        mMenberId = id;
        HRLogicMainUI.GetInstance().MainShowScene(typeof(HRSceneArmyMilitaryAffairs), ZalveFen.PANELTYPE.PanelBox, false);

    }




}
