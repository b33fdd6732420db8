namespace TpNetSpace
{
    /// <summary>
    /// Gets the JSON text of a "php" reply (protocol 10000); returns a status, 0 for handled.
    /// </summary>
    public delegate int PhpDelegate(string strRequest);

    /// <summary>
    /// Gets a decoded protobuf message.
    /// </summary>
    public delegate void PluginDelegate<T>(T t);

    /// <summary>
    /// Called when the server says another login took this account over.
    /// </summary>
    public delegate void ForceOffDelegate();
}
