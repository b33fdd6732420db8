/// <summary>
/// Indiana (treasure loot) values sent to the server.
/// </summary>
public class Indiana_Table_Pb
{
    /// <summary>
    /// How a truce is bought (the "a" of G_INDIANA_FREE_WAR): with gold, or with a truce token
    /// (item 20011), which uses one up.
    /// </summary>
    public enum Indiana_Operate
    {
        COIN_Operate = 1,
        FreeTime_Operate = 2
    }
}
