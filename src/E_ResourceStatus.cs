/// <summary>
/// Slot state in C_ResourceMgr.
/// </summary>
public enum E_ResourceStatus
{
    RS_Not_Use = 0,
    RS_Is_Using_Update,
}
