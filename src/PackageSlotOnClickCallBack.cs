/// <summary>
/// Three delegate types share one cUIPackageSlot parameter; one method fits all three, but
/// instances don't convert between them.
/// </summary>
public delegate void PackageSlotOnClickCallBack(cUIPackageSlot pSlot);
public delegate void PackageSlotOnLongPressCallBack(cUIPackageSlot pSlot);
public delegate void FunBtnOnClickCallBack(cUIPackageSlot pSlot);
