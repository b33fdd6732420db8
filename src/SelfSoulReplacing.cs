//===================================================
// << HR GAME >> 
// 灵魂置换替选面板
//===================================================
using UnityEngine;

/// <summary>
/// 灵魂置换替选面板
/// </summary>
public class SelfSoulReplacing : MonoBehaviour
{
    #region  共有数据
    public bool IsLock=false;
    public int UnlockLevel = 0;
    public string Name;
    public int RuleID = 0;
    public int PrivateID = 0;
    public int ImageID = 0;
    public int QuaLevel = 0;
    public int Level = 0;
    public int RuleType = 0;
    public int BattleSeat = 0;
    public int Location = 0;
    #endregion


    /// <summary>
    /// The fields must be set before this call. It picks one of three looks and lays out the icon
    /// and label for it: locked when IsLock is set, filled when RuleID is not 0, and empty
    /// otherwise.
    /// </summary>
    public void InitData()
    {
        UISprite _SpriteIco = PublicFunction.GetComponentByLocalPath<UISprite>(gameObject, "SpriteIco");
        UILabel _LabelLevel = PublicFunction.GetComponentByLocalPath<UILabel>(gameObject, "LabelLevel");
        // The label is re-enabled first because the empty case hides it, so a reused slot that
        // becomes filled or locked shows its text again.
        _LabelLevel.enabled = true;
        if (IsLock)
        {
            // Locked slots at Location 7 or above show a fixed not-open text with the label
            // centered. Lower slots show UnlockLevel in the localized lock text and lift the label
            // 15 units.
            if (Location >= 7)//解锁后的楼层 7层以后
            {
                _LabelLevel.text = PLocalization.Localize("UIArraySoulUnOpen");
                HRSceneManager.GetInstance().SetUISpriteName(_SpriteIco, "label_107_1");
                _SpriteIco.MakePixelPerfect();
                _SpriteIco.transform.localPosition = Vector2.zero;
                _LabelLevel.transform.localPosition = Vector2.zero;
            }
            else
            {
                _LabelLevel.text = string.Format(PLocalization.Localize("UIArraySoulLock2"), UnlockLevel);
                HRSceneManager.GetInstance().SetUISpriteName(_SpriteIco, "label_107_1");
                _SpriteIco.MakePixelPerfect();
                _SpriteIco.transform.localPosition = Vector2.zero;
                _LabelLevel.transform.localPosition = new Vector2(0, 15);
            }

        }
        else if(RuleID!=0)
        {
            // The text is bold and has two lines: the localized level text filled with Level, then
            // Name below it.
            _LabelLevel.text = string.Format("[b]{0}\n{1}", string.Format(PLocalization.Localize("UIPublicStringLevelText"), Level), Name);
            HRSceneManager.GetInstance().SetPublicIconImage(RuleID, _SpriteIco, ImageID, null, QuaLevel);
            _SpriteIco.MakePixelPerfect();
            _SpriteIco.transform.localPosition = new Vector2(3.0f, -3.0f);
            _LabelLevel.transform.localPosition = new Vector2(0, -10);
        }
        else
        {
            // An empty slot shows only the placeholder sprite, and its label is hidden.
            HRSceneManager.GetInstance().SetUISpriteName(_SpriteIco, "label_106_2");
            _SpriteIco.MakePixelPerfect();
            _SpriteIco.transform.localPosition = new Vector2(3.5f, -3.5f);
            _LabelLevel.enabled = false;
        }
    }
}
