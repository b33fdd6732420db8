/// <summary>
/// Result of HRLogicLogin.ReConnectServerAndRefreshData. HRServerManager reloads the server data
/// on Success and sends the player back to login on any value but 0 and 1.
/// </summary>
public enum RECONNECTSERVERSTATE
{
    Fail = -1,
    Success = 0,
    CreateRole = 2
}
