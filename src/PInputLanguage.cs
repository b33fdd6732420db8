using UnityEngine;

/// <summary>
/// 输入框提示文字多语言
/// Gives the UIInput on this object its hint text (shown while the input is empty) from the
/// strings file. Turn it off to keep a hint set from code.
/// </summary>
[AddComponentMenu("Custom/PInputLanguage")]
[RequireComponent(typeof(UIInput))]
public class PInputLanguage : MonoBehaviour
{
	public string key;	// 提示文字的多语言键

	void Start()
	{
		GetComponent<UIInput>().defaultText = PLocalization.Localize(key);
	}

	/// <summary>
	/// Empties the input and shows the hint text again.
	/// </summary>
	public void ResetInput()
	{
		UIInput input = GetComponent<UIInput>();
		input.value = string.Empty;
		input.defaultText = PLocalization.Localize(key);
	}
}
