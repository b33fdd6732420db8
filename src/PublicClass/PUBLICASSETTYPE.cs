namespace PublicClass
{
    /// <summary>
    /// Shared assets; a widget whose GameObject tag is one of these names uses that asset.
    /// </summary>
    public enum PUBLICASSETTYPE
    {
        PublicUI,
        DynamicFont1,
        DynamicFont2
    }
}
