/// <summary>
/// Has the same parameters as ForEachPackageSlotCallBack but is a distinct type, so the two
/// delegates aren't interchangeable.
/// </summary>
public delegate void GameDataOnSelectedCallBack(int SlotPos, I_GameData pGameData);
