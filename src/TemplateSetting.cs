/*
 * Value struct pairing a template name with its path string.
 */
using UnityEngine;

public struct TemplateSetting
{
    public string name;
    public string path;
}
