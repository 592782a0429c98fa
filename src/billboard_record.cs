/*
 * Value struct for a billboard entry: a title, an image URL, and begin and end times as strings.
 */
using UnityEngine;

public struct billboard_record
{
    public string Title;
    public string ImageURL;
    public string BeginTime;
    public string EndTime;
}
