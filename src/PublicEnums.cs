/// <summary>
/// 背景音乐，名字即音乐文件名 Music_名字
/// </summary>
public enum MUSICTYPE
{
	Login,
	Home,
	PK,
}

namespace PublicClass
{
	/// <summary>
	/// 发行平台，数值为平台Id
	/// </summary>
	public enum PLATFORMTYPE
	{
		IOS_APP,
		IOS_PP,
		IOS_KY,
		IOS_DJ,
		IOS_AS,
		IOS_JBMCC,
		IOS_ITUNESMCC,
		Android_MCC,
		Android_DK,
		Android_MMY,
		Android_YYH,
	}

	/// <summary>
	/// 游戏类型，数值为游戏Id
	/// </summary>
	public enum PUBLICGAMETYPE
	{
		MagicNvshen = 1,
		FangKaiNaYaoJing,
		DigitalBaby,
		MagicTitan,
		GameVietnam,
		FengShenBang3D,
	}

	/// <summary>
	/// 激活码请求类型，数值随请求发给服务器
	/// </summary>
	public enum LOGINACTIVECODESTATE
	{
		Verification,	// 验证
		Activating,		// 激活
	}

	/// <summary>
	/// 服务器状态，数值由服务器下发；数值也是登录界面状态文字的键尾 UILoginServerStateText数值
	/// </summary>
	public enum LOGINSERVERSTATE
	{
		New,			// 新服
		Normal,			// 流畅
		Hot,			// 火爆
		Maintain,		// 维护
		Main,			// 公共登录服
		Voice,			// 语音服（不显示）
		GMBug,			// GM服（不显示）
		Announcement,	// 公告服（不显示）
	}

	/// <summary>
	/// 版本更新类型，数值由服务器下发
	/// </summary>
	public enum LOGINUPDATETYPE
	{
		Null = -1,			// 尚未检查
		None,				// 无需更新
		NonForcedUpdate,	// 可选更新
		ForcedUpdate,		// 强制更新
	}
}
