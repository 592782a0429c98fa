/*
 * Provides a constructor, Initialize and Update, all with empty bodies.
 */
using UnityEngine;

public class HotKeySystem
{
    public HotKeySystem()
    {
    }

    public void Initialize()
    {
    }


    public void Update()
    {

    }

}
