//===================================================
// << HR GAME >> 
// 灵魂强化
//===================================================
using UnityEngine;

/// <summary>
/// This is one row of a soul upgrade list. mSoulSystemData must be assigned before UpdateRule,
/// which copies its ids into PrivateID and SoulID and fills in the icon, name and level.
/// UpdateState redraws only the selection mark after IsSelected changes.
/// </summary>
public class SelfSoulUpLevel : MonoBehaviour
{
    #region  共有数据
    public bool IsSelected = false;
    public int PrivateID = 0;
    public int SoulID = 0; 
    public PublicClass.SoulSystemData mSoulSystemData;
    #endregion

    // Use this for initialization
    void Start()
    {
    }

    public void UpdateRule()
    {
        UISprite _SpriteRule = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "SpriteRule");
        UISprite _BtnSelect = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "BtnSelect");
        UILabel _LabelRuleLevel = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "LabelRuleLevel");
        UILabel _LabelRuleName = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "LabelRuleName");

        PrivateID = mSoulSystemData.Id;
        SoulID = mSoulSystemData.SoulId;
        if (_BtnSelect != null)
        {
            // When unselected, the alpha is 1/255, which leaves the select sprite almost invisible
            // rather than at exactly 0.
            if (IsSelected)
                _BtnSelect.alpha = 1;
            else
                _BtnSelect.alpha = 1f / 255f;
        }
        if (_SpriteRule != null)
        {
            // Quality is the star count minus one, kept at 1 or more: Stars 0 or 1 give 1, and
            // Stars 4 gives 3. The name color below uses the same mapping.
            int quality = mSoulSystemData.Stars - 1;
            if (quality < 1)
            {
                quality = 1;
            }
            HRSceneManager.GetInstance().SetPublicIconImage(mSoulSystemData.SoulId, _SpriteRule, mSoulSystemData.SoulId, null, quality);
        }  
        if (_LabelRuleLevel != null)
        {
            // The name and its color come from the rule attribute entry looked up by SoulId. When
            // no entry exists, the name label keeps its previous text and color.
            PublicClass.XmlRuleAttributeData rdata = HRXmlSoulSystem.GetInstance().GetRuleAttributeValueByRuleId(mSoulSystemData.SoulId);
            if (rdata != null)
            {
                _LabelRuleName.text = rdata.Name;
                int quality = rdata.Stars - 1;
                if (quality < 1)
                {
                    quality = 1;
                }
                HRSceneManager.GetInstance().SetPublicLabelColor(_LabelRuleName, quality);
            }
        }
        if (_LabelRuleLevel != null)
        {
            _LabelRuleLevel.text = string.Format(PLocalization.Localize("UIPublicStringLevelText"), mSoulSystemData.Level);
        }
    }
    /// <summary>
    /// Call this after changing IsSelected on a row that is already filled; it touches only the
    /// selection sprite.
    /// </summary>
    public void UpdateState()
    {
        UISprite _BtnSelect = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "BtnSelect");
        if (_BtnSelect != null)
        {
            if (IsSelected)
                _BtnSelect.alpha = 1;
            else
                _BtnSelect.alpha = 1f / 255f;
        }
    }
}
