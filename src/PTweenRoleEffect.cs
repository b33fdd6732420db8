using UnityEngine;

/// <summary>
/// 创建角色人物前后切换效果
/// Moves a figure on the role creation screen between its place in front and its place behind:
/// position, scale and the tint of its widgets go together, so the figure in front is large and
/// bright and the one behind small and dark. PlayForward goes from the "from" state to the "to"
/// state, PlayReverse back.
/// </summary>
[AddComponentMenu("Custom/PTweenRoleEffect")]
public class PTweenRoleEffect : UITweener
{
	public Vector3 fromPosition;
	public Vector3 toPosition;
	public Vector3 fromScale = Vector3.one;
	public Vector3 toScale = Vector3.one;
	public Color fromColor = Color.white;
	public Color toColor = Color.white;

	private UIWidget[] mWidgets;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = Vector3.Lerp(fromPosition, toPosition, factor);
		transform.localScale = Vector3.Lerp(fromScale, toScale, factor);
		if (mWidgets == null)
		{
			mWidgets = GetComponentsInChildren<UIWidget>(true);
		}
		Color color = Color.Lerp(fromColor, toColor, factor);
		for (int i = 0; i < mWidgets.Length; i++)
		{
			mWidgets[i].color = color;
		}
	}
}
