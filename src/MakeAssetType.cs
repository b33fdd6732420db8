/// <summary>
/// Which image HRLogicTips.GetPropsImageIDForID picks (1 would be the large image).
/// </summary>
public static class MakeAssetType
{
    public const int PropIcon = 2;
}
