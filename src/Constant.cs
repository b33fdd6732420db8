/// <summary>
/// Shared constants; OperationResult is the server's "cd" reply code.
/// </summary>
public static class Constant
{
    public enum OperationResult
    {
        SUCCEED = 0,
        FAILED = 1
    }
}
