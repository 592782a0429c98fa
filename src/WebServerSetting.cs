/*
 * Value struct holding the URL setting for the web server.
 */
using UnityEngine;

public struct WebServerSetting
{
    public string ServerURL;
}
