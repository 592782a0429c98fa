using UnityEngine;

/// <summary>
/// Generate returns null until loading has finished, so callers should poll IsFinishLoading first.
/// </summary>
public interface IResourceCenerator
{
    /// <summary>
    /// 如果资源已准备好则返回已创建完毕的游戏对象，如果不行，则返回 null
    /// </summary>
    /// <returns></returns>
    GameObject Generate();
    GameObject GenerateFake();
    bool IsFinishLoading();

    /// <summary>
    /// 让 Resource Center 开始准备数据
    /// </summary>
    /// <param name="RoleObjDBFID"></param>
    /// <param name="PlayerAvatar"></param>
    void PrepareData(int RoleObjDBFID, S_PlayerAvatar PlayerAvatar);
}
