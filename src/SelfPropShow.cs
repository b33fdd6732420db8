/*
 * Fills an item slot with a name, a count and an icon. InitData looks mID up in the props table,
 * then equipment, then generals, and uses the first match for the icon, the quality background and
 * the name color. A click opens a tips view for the same id and count.
 */
using UnityEngine;
public class SelfPropShow : MonoBehaviour {

    public UILabel mLabelName;          //名字
    public UISprite mUITexture;       //icon图片
    public UISprite mUITextureBack;          //背景图片
    public int mID;
    public int mNum;
    public string mName;
    public UILabel mLabelNum;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitData()
    {
        if (mLabelName != null)
        {
            mLabelName.text = mName;
        }
        if (mLabelNum != null)
        {
            // A count of zero or less hides the number instead of showing it.
            if (mNum > 0)
            {
                mLabelNum.text = mNum.ToString();
                mLabelNum.enabled = true;
            }
            else
            {
                mLabelNum.enabled = false;
            }
        }

        // The table lookup runs only when both sprites are assigned, so a slot without them shows
        // just its name and count.
        if (mUITexture != null && mUITextureBack != null)
        {
            PublicClass.PropsData   mDataPropX = HRXmlProps.GetInstance().GetPropsDataForID(mID);
            if (mDataPropX != null)
            {
                HRSceneManager.GetInstance().SetPublicIconImage(mID, mUITexture, mDataPropX.IconID, mUITextureBack, mDataPropX.Quality, true);
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, mDataPropX.Quality);
                return;
            }
            PublicClass.EquipmentData mDataEuipmentX = HRXmlEquipment.GetInstance().GetEquipmentDataforID(mID);
            if (mDataEuipmentX != null)
            {
                HRSceneManager.GetInstance().SetPublicIconImage(mID, mUITexture, mDataEuipmentX.IconID, mUITextureBack, mDataEuipmentX.Quality, true);
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, mDataEuipmentX.Quality);
                return;
            }
            PublicClass.MilitaryGeneralData mDataGeneralX = HRXmlMilitaryGeneral.GetInstance().GetGeneralDataForID(mID);
            if (mDataGeneralX != null)
            {
                HRSceneManager.GetInstance().SetPublicIconImage(mID, mUITexture, mDataGeneralX.IconImageID, mUITextureBack, mDataGeneralX.Quality, true);
                HRSceneManager.GetInstance().SetPublicLabelColor(mLabelName, mDataGeneralX.Quality);
                return;
            }
            // When no table knows mID, the name label falls back to the numeric id.
            mLabelName.text = mID.ToString();
            Debug.LogError("mID is null mID = " + mID);
        }
    }

    void OnBtnShowClicked()
    {
        // Passes the slot's id and count with the Duplicate menu type.
        HRLogicTips.GetInstance().OpenTips(PublicClass.MAINUITYPE.Duplicate, mID, mNum);

    }
}
