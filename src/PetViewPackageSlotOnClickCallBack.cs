/*
 * Delegate type for handlers that are passed one pet view package slot.
 */
using UnityEngine;

public delegate void PetViewPackageSlotOnClickCallBack(cUIPetViewPackageSlot pSlot);
