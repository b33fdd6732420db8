/*
 * Shows one recruitable general as a card. Start caches child widgets by their exact object names,
 * including inactive children. InitData then looks up the general by GeneraID and sets the quality
 * frame, camp icon, star strip, card image and name. GeneraID must be set and Start must have run
 * before InitData, because InitData uses the looked-up data and the cached widgets without null
 * checks.
 */
using UnityEngine;
using PublicClass;

public class SelfRecruitGeneral :MonoBehaviour {

	protected UILabel mLabelaName; 

	protected UITexture mTexture; 

	protected UISprite mSpriteStars; 

	protected UISprite mSpriteCamp; 

	protected UISprite mSpriteQuality; 

	public MilitaryGeneralData mGeneralData;

	protected string mColor;

	public int GeneraID;

	public int CardImageID;
	
	public SelfRecruitGeneral ()
	{
		
	}
	
	
	
	void Start () {

		// Children are matched by name, so when two share a name the one found last wins.
		foreach (Transform trans in this.GetComponentsInChildren<Transform>(true))
		{
			if (trans.name == "LabelaName") {
				
				mLabelaName = trans.GetComponent <UILabel> ();
				
			}
			else if (trans.name == "Texture")
			{
				
				mTexture = trans.GetComponent<UITexture> ();
				
			}
			else if (trans.name == "SpriteStars")
			{
				
				mSpriteStars = trans.GetComponent<UISprite> ();
			}
			else if (trans.name == "SpriteCamp")
			{
				
				mSpriteCamp = trans.GetComponent<UISprite> ();
			}	
			else if (trans.name == "SpriteQuality")
			{
				
				mSpriteQuality = trans.GetComponent<UISprite> ();
			}
		}

	}

	
	void Update () {

	}
	public void InitData()
	{
		mGeneralData = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID( GeneraID );
		if(  mSpriteQuality == null )
		{
			Debug.LogError("-------------" + 1111111);
		}
		// Stars 1 to 5 choose a frame sprite and a color format string; any other value hides the
		// frame.
		switch( mGeneralData.Star ) 
		{
		case 1:
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality, "label_191_1");
			mColor = "[ffffff]{0}";
			mSpriteQuality.enabled = true;
			break;
		case 2:
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality, "label_191_2");
			mColor = "[ffffff]{0}";
			mSpriteQuality.enabled = true;
			break;
		case 3:
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality, "label_191_2");
			mColor = "[00DD00]{0}";
			mSpriteQuality.enabled = true;
			break;
		case 4:
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality, "label_191_2");
			mColor = "[00DDFF]{0}";
			mSpriteQuality.enabled = true;
			break;
		case 5:
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteQuality, "label_191_4");
			mColor = "[FF00FF]{0}";
			mSpriteQuality.enabled = true;
			break;
		default:
			mSpriteQuality.enabled = false;
			break;
		}
		
		HRSceneManager.GetInstance().SetEquipCardPanel(mSpriteQuality, mGeneralData.Quality);

		HRSceneManager.GetInstance().SetPublicCampType(mSpriteCamp, mGeneralData.Camp);

		mSpriteQuality.width = 135;
		
		// The star strip grows 25 pixels per star; for example, 4 stars give a height of 100.
		mSpriteStars.height = 25 * mGeneralData.Star;
		
		HRSceneManager.GetInstance().SetPublicCardImage(mTexture, mGeneralData.CardImageID, 0.6f); 

		// Copies the image id into a public field so other code can read it.
		CardImageID = mGeneralData.CardImageID;

		mLabelaName.text = mGeneralData.Name;
		
		mTexture.width = 128;
		mTexture.height = 192; 
	}

}
