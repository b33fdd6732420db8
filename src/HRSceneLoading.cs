using UnityEngine;
using ZalveFen;

/// <summary>
/// 加载场景
/// </summary>
public class HRSceneLoading : GTScene
{
}
