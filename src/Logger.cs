using UnityEngine;

/// <summary>
/// 调试输出
/// </summary>
public static class Logger
{
	public static void Log2(string message)
	{
		Debug.Log(message);
	}
}
