using UnityEngine;

/// <summary>
/// 日志管理
/// Writes to the Unity console with the sender in front, e.g. "[HRLogicLogin] NoticeUrl=...".
/// Log and LogWarning print only while flag is on; errors always print.
/// </summary>
public static class LogManager
{
	// HRServerManager sets this from its debug switch at start.
	public static bool flag;

	// args, when given, fill the {0}-style places of message, as in string.Format.
	public static void Log(object sender, object message, params object[] args)
	{
		if (flag)
		{
			if (args != null && args.Length > 0)
			{
				message = string.Format(message.ToString(), args);
			}
			Debug.Log(Format(sender, message));
		}
	}

	public static void LogWarning(object sender, object message)
	{
		if (flag)
		{
			Debug.LogWarning(Format(sender, message));
		}
	}

	public static void LogError(object sender, object message)
	{
		Debug.LogError(Format(sender, message));
	}

	// The sender is shown by its type name. Some callers pass a leading text instead of a
	// sender, e.g. ("ID missing, Place = ", 5), which is printed followed by the value.
	private static string Format(object sender, object message)
	{
		if (sender is string)
		{
			return (string)sender + message;
		}
		System.Type type = sender as System.Type ?? sender.GetType();
		return string.Format("[{0}] {1}", type.Name, message);
	}
}
