/*
 * Value struct holding the URL setting for the patch server.
 */
using UnityEngine;

public struct PatchServerSetting
{
    public string ServerURL;
}
