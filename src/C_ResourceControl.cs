/// <summary>
/// The running build's resource settings; Project1ConfigReader.ReadConfig sets them from the config.
/// </summary>
public static class C_ResourceControl
{
    public static ENUM_LanguageType NowLanguageType = ENUM_LanguageType.TraditionalChinese;
    public static string NowOperatorType = "TEST";
    public static ENUM_ResourceType NowResourceType = ENUM_ResourceType.Developer;
}
