/*
 * Holds Inspector-set references for an icon's selection marker, portrait, name and indicator.
 */
using UnityEngine;

public class SelfRefinFurnaceIco : MonoBehaviour 
{
	public GameObject Select;
	public UISprite mPortraitBkS;
	public UISprite mPortrait;
	public UILabel mMilitaryGeneralName;
	public GameObject mIcoChanging;
}
