/*
 * Shows one general card. Start finds the background sprite, camp icon, star strip and name label
 * under this object's parent and sets an empty look. InitData then copies identity fields out of
 * GeneralData into the public fields, draws the card, sizes the frame and stores the world
 * position in position. Start has to run before InitData, because InitData uses the references
 * Start found.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelfGenerals : MonoBehaviour
{
    public Transform SceneArray;
	public int BattleSeat;
	public int GeneralID;
	public int PrivateGeneralID;
	public int CardID;
	public int Camp;
	public int quality;
	public string GeneralName;
	public bool IsOther ;
    /// <summary>
    /// When this is null, InitData shows the empty card and returns, so it has to be assigned
    /// before InitData is called.
    /// </summary>
    public PublicClass.MilitaryGeneralData GeneralData = new PublicClass.MilitaryGeneralData();
    public List<PublicClass.EquipmentData> EquipmentDataList = new List<PublicClass.EquipmentData>();
	public List<PublicClass.BagData> TreasureDataList = new List<PublicClass.BagData>();
    public List<PublicClass.SoulSystemData> SoulSystemDataList = new List<PublicClass.SoulSystemData>();
    protected UITexture mTexture;
    protected UISprite mSprite;
    protected UISprite mSpriteCamp;
    protected UISprite mSpriteStar;
    protected UILabel mLabelName;
    public Vector3 position;
    void Start()
    {
        mTexture = this.GetComponent<UITexture>();
        mSprite = PublicFunction.GetComponentByLocalPath<UISprite>(this.transform.parent.gameObject, "Sprite");
        mSpriteCamp = PublicFunction.GetComponentByLocalPath<UISprite>(this.transform.parent.gameObject, "SpriteCamp");
        mSpriteStar = PublicFunction.GetComponentByLocalPath<UISprite>(this.transform.parent.gameObject, "SpriteStar");
        mLabelName = PublicFunction.GetComponentByLocalPath<UILabel>(this.transform.parent.gameObject, "LabelName");

        HRSceneManager.GetInstance().SetUISpriteName(mSprite, "label_800_11");
        mSprite.height = 398;
        mSpriteCamp.enabled = false;
        mSpriteStar.width = 1;
    }

    void Update()
    {
    }

    public void InitData()
    {
        if (GeneralData == null)
        {
            HRSceneManager.GetInstance().SetUISpriteName(mSprite, "label_800_11");
            mSpriteStar.enabled = false;
            mLabelName.text = string.Empty;
            return;
        }
        GeneralID = GeneralData.GeneralId;
        PrivateGeneralID = GeneralData.Id;
		quality = GeneralData.Quality;
		GeneralName = GeneralData.Name;
        // The star strip is 30 units wide per star, so 5 stars give 150 by 29; it is hidden when
        // GeneralID is 0 or less.
        mSpriteStar.width = 30 * GeneralData.Star;
		mSpriteStar.height = 29;
        if(GeneralID <= 0)
        {
            mSpriteStar.enabled = false;
        }
        else
        {
            mSpriteStar.enabled = true;
        }
		CardID = GeneralData.CardImageID;
        HRSceneManager.GetInstance().SetEquipCardPanel(mSprite, GeneralData.Quality);

        // Appends the LvUp count in NGUI colour markup, for example a name with LvUp 3 becomes
        // "Name[00F000] +3".
        mLabelName.text = string.Format("{0}[00F000] +{1}", GeneralData.Name, GeneralData.LvUp);
        HRSceneManager.GetInstance().SetPublicCampType(mSpriteCamp, GeneralData.Camp);
		Camp = GeneralData.Camp;
        // IDs of 99996 and above take a card image built from a sex and Star: the other player's
        // sex when IsOther is set, and the main role's sex otherwise; lower IDs use CardImageID
        // directly.
        if (GeneralID >= 99996)
        {
            if (IsOther)
            {
                int cardid = HRLogicRole.GetInstance().GetRoleCardImageId(HRLogicArray.GetInstance().GetOtherRoleSex, GeneralData.Star);
                HRSceneManager.GetInstance().SetPublicCardImage(mTexture, cardid, 1f);
            }
            else
            {
                int cardid = HRLogicRole.GetInstance().GetRoleCardImageId(HRLogicRole.GetInstance().GetMainRoleData().Sex, GeneralData.Star);
                HRSceneManager.GetInstance().SetPublicCardImage(mTexture, cardid, 1f);
            }
        }
        else
        {
            HRSceneManager.GetInstance().SetPublicCardImage(mTexture, GeneralData.CardImageID, 1f);
        }
        mSpriteCamp.enabled = true;

        // Fixed sizes are set after the image, so the card ends at 256 by 384 inside a 426-high
        // frame.
        mTexture.width = 256;
        mTexture.height = 384;
        mSprite.height = 426;
        position = this.transform.position;
    }
}
