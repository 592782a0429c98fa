/*
 * Delegate type for handlers that are passed one hero duplicate album slot.
 */
using UnityEngine;

public delegate void HeroDuplicateAlbumActiveSlot(BaseHeroDuplicateAlbumSlot activeSlot);
