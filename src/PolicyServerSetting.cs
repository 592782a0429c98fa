/*
 * Value struct pairing a server IP string with a port number.
 */
using UnityEngine;

public struct PolicyServerSetting
{
    public string ServerIP;
    public int ServerPort;
}
