/// <summary>
/// 隐藏特效结束回调
/// Called by ConcealEffect when its time is up.
/// </summary>
public delegate void ConcealEffectEnd();
