/*
 * Holds the names and add-rate value for one star entry, and shows or hides the object assigned to
 * StartGameObj.
 */
using UnityEngine;



public class BoxStarName
{
    public string StarName;
    public string BoxName;
    public string BoxOpenName;
    public int AddRate;

    /// <summary>
    /// The constructor leaves this null, so it must be assigned before SetVisible or
    /// SetStartAndBoxVisible is called.
    /// </summary>
    public GameObject StartGameObj;  //Start 使用

    public BoxStarName(string strStarName, string strBoxName, string strBoxOpenName, int iAddRate)
    {
        StarName = strStarName;
        BoxName = strBoxName;
        BoxOpenName = strBoxOpenName;
        AddRate = iAddRate;
    }

    public void SetVisible(bool bValue)
    {
        StartGameObj.SetActive(bValue);
    }

    public void SetStartAndBoxVisible(bool bValue)
    {
        StartGameObj.SetActive(bValue);
    }

    public void SetBoxVisible(bool bValue)
    {
    }

    public void SetBoxOpenVisible(bool bValue)
    {
    }

}
