/// <summary>
/// Marker for the resource kinds (GameResourceType_*) that TDataAsset is typed by.
/// </summary>
public interface IGameResourceType
{
}
