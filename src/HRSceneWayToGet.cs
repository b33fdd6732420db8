using System.Net.Sockets;
using ZalveFen;

/// <summary>
/// 获取道具场景
/// </summary>
public class HRSceneWayToGet : GTScene
{
}
