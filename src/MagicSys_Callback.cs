/// <summary>
/// 魔法，动作结束播放魔法回调函数
/// </summary>
public delegate void MagicEffectFinichCallback();
