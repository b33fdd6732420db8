namespace ZalveFen
{
	/// <summary>
	/// 界面层级类型
	/// The layer a scene opens in. The name is also the tag of the scene's object, so
	/// GTSceneManager can tell the layers apart by tag.
	/// </summary>
	public enum PANELTYPE
	{
		PanelScene,			// 场景层
		PanelMainUI,		// 主界面层
		PanelBox,			// 弹框层（带滑入和淡入效果）
		PanelBoxNoEffect,	// 弹框层（无效果）
		PanelNetwork,		// 网络提示层
	}
}
