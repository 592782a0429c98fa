using System;

/**
 * Facebook调用函数完毕回调函数
 * ENUM_FaceBookCmd emCmd    枚举  调用命令
 * bool bResult              获取数据是否成功
 * Param                     获取的数据的数据结构对象
 **/
public delegate void FBFunctionFinish(ENUM_FaceBookCmd emCmd, bool bResult, object Param);

/**
 * Facebook调用函数完毕回调函数
 * String Msg    消息
 **/
public delegate void FBResultMessage(string Msg);
