/****************************************************
    文件：WUILabelButton.cs
	功能：Label跳动按钮
*****************************************************/

using UnityEngine;

/// <summary>
/// Swaps the button's text: Start shows only bgLabel. SetLabel(true) shows fgLabel and labelEffect
/// and hides bgLabel, and SetLabel(false) returns to the start state.
/// </summary>
public class WUILabelButton : MonoBehaviour
{
    public UILabel bgLabel;
    public UILabel fgLabel;
    public UILabel labelEffect;

    // Use this for initialization
	void Start () 
    {
        if (null != bgLabel)
            bgLabel.enabled = true;

        if (null != fgLabel)
            fgLabel.enabled = false;

        if (null != labelEffect)
            labelEffect.enabled = false;
	}

    public void SetLabel(bool flag)
    {
        // Each label is written only when its state differs, and any label left unassigned is
        // skipped.
        if (null != fgLabel && !fgLabel.enabled.Equals(flag))
            fgLabel.enabled = flag;

        if (null != labelEffect && !labelEffect.enabled.Equals(flag))
            labelEffect.enabled = flag;

        if (null != bgLabel && bgLabel.enabled.Equals(flag))
            bgLabel.enabled = !flag;
    }
}
