using System;

/// <summary>
/// A reply as handed to the observer: Result is the server's "cd" (0 is success, -1 no connection,
/// -100 HTTP error), Detail its "dt" text, JsonData the reply JSON, KeyMsg the message id's name.
/// </summary>
public class ResultData
{
    public int Result;
    public string Detail;
    public string JsonData;
    public string KeyMsg;
    public byte[] ByteList;

    public ResultData()
    {
        Result = 0;
        Detail = string.Empty;
        JsonData = string.Empty;
        KeyMsg = string.Empty;
    }

    public ResultData(int result, string detail, string jsonData)
    {
        Result = result;
        Detail = detail;
        JsonData = jsonData;
        KeyMsg = string.Empty;
    }
}
