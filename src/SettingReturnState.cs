/// <summary>
/// Which tab the settings screen opens on.
/// </summary>
public enum SettingReturnState
{
    System = 0,
    Function = 1,
    Notice = 2
}
