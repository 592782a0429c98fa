/// <summary>
/// Groups the language, the connection setting URL and the resource type strings; as a struct, it
/// copies by value.
/// </summary>
public struct OperatorSetting
{
    public string Language;
    public string ConnectSettingURL;
    public string ResourceType;
}
