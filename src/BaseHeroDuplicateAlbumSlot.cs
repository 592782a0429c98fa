/// <summary>
/// Base of the slots of the hero duplicate album; HeroDuplicateAlbumActiveSlot passes the slot
/// that became active.
/// </summary>
public class BaseHeroDuplicateAlbumSlot : cUISlotBase
{
}
