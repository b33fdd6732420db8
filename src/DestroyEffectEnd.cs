/// <summary>
/// 特效销毁回调
/// Called by destroyEffect when it destroys its effect.
/// </summary>
public delegate void DestroyEffectEnd();
