/*
 * Value struct grouping a server URL, port, delay, connect, world ID and an ID and password.
 */
using UnityEngine;

public struct ServerSetting
{
    public string ServerURL;
    public int ServerPort;
    public int Delay;
    public int Connect;
    public int WorldID;
    public string ID;
    public string Password;
}
