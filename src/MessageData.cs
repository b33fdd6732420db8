using System;

/// <summary>
/// A request for HRServerManager: the message id, the observer method that gets the reply, and
/// the JSON body. Key is the id's name, the key replies are matched by. IsWaitBack false lets the
/// same key be sent again while a reply is still due. ServerId 0 means the server logged in to.
/// </summary>
public class MessageData
{
    public SERVERMESSAGE MsgKey;
    public string Key;
    public string ProcessName;
    public string Content;
    public bool IsWaitBack;
    public int ServerId;
    public int ServerIndex;
    public string ContentCombination;
    public byte[] ByteList;

    public MessageData(SERVERMESSAGE msgKey, string processName, string content) : this(msgKey, processName, content, true)
    {
    }

    public MessageData(SERVERMESSAGE msgKey, string processName, string content, bool isWaitBack)
    {
        MsgKey = msgKey;
        Key = msgKey.ToString();
        ProcessName = processName;
        Content = content;
        IsWaitBack = isWaitBack;
        ServerId = 0;
        ServerIndex = 0;
        ContentCombination = string.Empty;
    }
}
