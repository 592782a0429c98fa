/// <summary>
/// Where an asset comes from: the Resources folder shipped with the game, or a downloaded bundle.
/// </summary>
public enum ENUM_AssetLocation
{
    Resource = 0,
    AssetBundle,
}
