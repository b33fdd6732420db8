/// <summary>
/// Reply codes (ResultData.Result).
/// </summary>
public enum MESSAGERESULT
{
    OK = 0
}
