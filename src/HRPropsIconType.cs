// Kind of image asked of HRLogicTips.GetPropsImageIDForID: 1 is the card image, any other value
// the icon.
public enum HRPropsIconType
{
	PropsIconRole = 2,
}
