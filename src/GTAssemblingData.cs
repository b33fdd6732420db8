/// <summary>
/// Kinds of the combat drops (CombatGet.Type, the "a" of each drop in a combat reply).
/// </summary>
public static class GTAssemblingData
{
    public static class PW_COMBATGET_TYPE
    {
        public const int PW_COMBATGET_TYPE_SURPRISE_REWARD = 8;
    }
}
