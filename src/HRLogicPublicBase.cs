/// <summary>
/// Shared numbers that screens pass to HRSceneManager's public icon helpers.
/// </summary>
public static class HRLogicPublicBase
{
    /// <summary>
    /// Camp badge number for SetPublicCampType (sprite "text_101_{n}").
    /// </summary>
    public enum CampType
    {
        Fashion = 6,
    }

    /// <summary>
    /// Identity corner number for SetPublicIconType (text "UIPublicTextPropTypeName{n}").
    /// </summary>
    public enum IdentityType
    {
        Equipment = 18,
    }
}
