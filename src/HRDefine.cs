/// <summary>
/// Steps used by list paging and reverse loops.
/// </summary>
public static class HRDefine
{
    public const int ADD_ONE = 1;
    public const int SUBTRACT_ONE = 1;
}
