// Enums used without the PublicClass namespace by files that don't import it.

// Any value but 1 asks GetPropsImageIDForID for the icon rather than the card image.
public enum GoodsType
{
	GoodsTypeGeneral = 2,
}

// Icon types: equipment places 1 to 4 are 11 to 14; treasures of place 6 and 5 are 15 and 16.
public enum PublicIconType
{
	PublicIconTypeWuqi = 11,
	PublicIconTypeKuijia = 12,
	PublicIconTypeToukui = 13,
	PublicIconTypeXiezi = 14,
	PublicIconTypeWuxue = 15,
	PublicIconTypeDaoju = 16,
}

// Star 1 is index 0, star n is n - 1.
public enum PublicStarLevel
{
	PublicStarLevel1 = 0,
}

public enum RewardType
{
	BluePackage, MysteryShop, MonthCard, ActiveViewButton, signInData,
}

// Compared with RoleMessage.Sex, so a sex value rather than an enum of its own.
public static class LB_SEX
{
	public const PublicClass.ROLESEXTYPE LB_SEX_FEMALE = PublicClass.ROLESEXTYPE.Girl;
}
