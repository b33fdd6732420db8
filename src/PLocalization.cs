using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 多语言文字表
/// Reads the strings file XML/Language/Chinese from Resources, one "key=text" per line (lines
/// starting with '#' are comments, "\n" in a text is a line break), and looks texts up by key.
/// </summary>
public class PLocalization
{
	private const string TxtPath = "XML/Language/Chinese";

	private static PLocalization mInstance;

	private Dictionary<string, string> mDicText = new Dictionary<string, string>();
	private bool mLoadOverFlag;

	public static PLocalization GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new PLocalization();
			mInstance.ReloadTxt();
		}
		return mInstance;
	}

	/// <summary>
	/// The text for key. A key missing from the file reads as defaultText, or as the key itself
	/// when no default is given.
	/// </summary>
	public static string Localize(string key, string defaultText = null)
	{
		string text;
		if (key != null && GetInstance().mDicText.TryGetValue(key, out text))
		{
			return text;
		}
		return defaultText ?? key;
	}

	/// <summary>
	/// Reads the strings file again, e.g. after an update replaced it. Until the read ends,
	/// GetLoadOverFlag is false.
	/// </summary>
	public void ReloadTxt()
	{
		mLoadOverFlag = false;
		mDicText.Clear();
		TextAsset asset = Resources.Load(TxtPath, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError(string.Format("PLocalization: {0} not found", TxtPath));
		}
		else
		{
			string[] lines = asset.text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].TrimEnd('\r');
				int index = line.IndexOf('=');
				// The key is kept exactly as written, spaces included, since some callers ask
				// for keys that end with a space.
				if (index <= 0 || line.StartsWith("#"))
				{
					continue;
				}
				mDicText[line.Substring(0, index)] = line.Substring(index + 1).Replace("\\n", "\n");
			}
		}
		mLoadOverFlag = true;
	}

	public bool GetLoadOverFlag()
	{
		return mLoadOverFlag;
	}
}
