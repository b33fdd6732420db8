/*
 * Sets up one formation slot from public fields that have to be set before InitData runs. InitData
 * finds children by name, then shows one of three states: locked, empty unlocked, or a member
 * card. A slot is locked when IsLock is set or no SpriteLock child exists; in that case its
 * BoxCollider is turned off and nothing else changes. An empty slot reuses the lock sprite as a
 * placeholder and destroys the camp icon.
 */
using System;
using UnityEngine;
public class SelfMembers : MonoBehaviour
{
    private UISprite mSpriteCamp;
    private UISprite mSpriteLock;
	private UISprite mSpriteDot;
    private UILabel mLabelLevel;
	private UILabel mLabelUnlock;
    private UITexture mTextureCard;   
    public int Location;         //阵法所在位置
    public int DaimonID;         //武将ID 
    public int PrivateID;            //武将私有id
    public int CardID;                   //武将卡牌图片ID
    public int Level;                    //武将等级
    public int Camp;                     //武将阵营
    public int StarLevel;                //武将星级
	public int sex;
    public bool IsLock;                  //位置是否锁定
    /// <summary>
    /// Formatted into the UIArraySoulLock text while children are found, so it has to be set before
    /// InitData.
    /// </summary>
    public int UnlockLevel;            //解锁所需等级
    public void InitData()
    {
        Transform[] trans = GetComponentsInChildren<Transform>(true);
        foreach (Transform child in trans)
        {
            if (child.name.Equals("SpriteCamp"))
            {
                mSpriteCamp = child.GetComponent<UISprite>();
                mSpriteCamp.enabled = false;
                continue;
            }

            if (child.name.Equals("SpriteLock"))
            {
                mSpriteLock = child.GetComponent<UISprite>();
                continue;
            }
			if (child.name.Equals("SpriteDot"))
            {
                mSpriteDot = child.GetComponent<UISprite>();
                continue;
            }
            if (child.name.Equals("LabelLvevl"))
            {
                mLabelLevel = child.GetComponent<UILabel>();
                mLabelLevel.text = string.Empty;
                continue;
            }
            if (child.name.Equals("TextureCard"))
            {
                mTextureCard = child.GetComponent<UITexture>();
                
            }
            if (child.name.Equals("LabelUnlock"))
            {
				mLabelUnlock = child.GetComponent<UILabel>();
				mLabelUnlock.text = string.Format(PLocalization.Localize("UIArraySoulLock"), UnlockLevel);
            }
        }
        // The unlocked path hides the lock image by clearing its atlas and shows the camp icon;
        // mSpriteCamp and mLabelUnlock are used here without null checks.
        if (!IsLock && mSpriteLock != null)
        {
            mSpriteLock.atlas = null;
            mSpriteCamp.enabled = true;
			mLabelUnlock.enabled = false;
			HRSceneManager.GetInstance().SetUISpriteName(mSpriteDot,"label_126_1");
        }
        else
        {
            GetComponent<BoxCollider>().enabled = false;
            return;
        }
        // DaimonID 0 or less counts as an empty slot: the lock sprite is renamed and sized to its
        // graphic, and the camp object is destroyed.
        if (DaimonID <= 0)
        {
            HRSceneManager.GetInstance().SetUISpriteName(mSpriteLock, "label_106_2");
            mSpriteLock.MakePixelPerfect();
            Destroy(mSpriteCamp.gameObject);
            return;
        }
        // IDs of 99996 and above build the card from sex, cast to the role sex type, and
        // StarLevel; lower IDs use CardID.
        if (DaimonID >= 99996)
        {
            int cardid = HRLogicRole.GetInstance().GetRoleCardImageId((PublicClass.ROLESEXTYPE)sex, StarLevel);
            HRSceneManager.GetInstance().SetPublicCardImage(mTextureCard, cardid, 1f);
        }
        else
        {
            HRSceneManager.GetInstance().SetPublicCardImage(mTextureCard, CardID, 1f);
        }
        // Shows the level with a fixed prefix, so Level 12 reads "Lv.12".
        mLabelLevel.text = string.Format("Lv.{0}", Level);
        HRSceneManager.GetInstance().SetPublicCampType(mSpriteCamp, Camp);
    }
}
