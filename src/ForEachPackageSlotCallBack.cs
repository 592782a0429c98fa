/// <summary>
/// Callback signature taking a slot position and the I_GameData value paired with it.
/// </summary>
public delegate void ForEachPackageSlotCallBack(int SlotPos, I_GameData pGameData);
