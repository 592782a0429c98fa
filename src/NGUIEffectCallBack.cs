/// <summary>
/// 播放特效运行完毕回调函数
/// </summary>
/// <param name="ID"></param>
public delegate void NGUIEffectCallBack(int ID);
