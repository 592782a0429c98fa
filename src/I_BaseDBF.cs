/// <summary>
/// 策划配置文档的抽象接口
/// </summary>
public interface I_BaseDBF
{
    /// <summary>
    /// 读取配置文件里的GUID值
    /// </summary>
    /// <returns>GUID值等于1说明这个DBF是无效的，该函数一般由Sys_XXXDBF::GetRecordByGUID自动被调用用于验证该DBF的有效性</returns>
    int GetGUID();

    /// <summary>
    /// 将JsonString的数据解析后保存到 Record 中
    /// </summary>
    /// <param name="JsonString"></param>
    /// <param name="Record"></param>
    void ParseJson(string JsonString, I_BaseDBF Record);
}
