/*
 * Adds one resource element to a dictionary. It uses R for the Developer type and otherwise A,
 * except that R is added when the resource is in the pack and A's version is not newer than
 * ResourcePackTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceTools
{

    public ResourceTools()
    {

    }

    public void     Add<T, R, A>(ENUM_ResourceType RType, string ID, bool bInResource, 
                        int ResourcePackTime, 
                        Dictionary<string, T> ResourceDB)
                    where T : IAssetElement
                    where R : IAssetElement, new()
                    where A : IAssetElement, new()
    {
        bool bNeedCreate = false;
        if (RType == ENUM_ResourceType.Developer)
        {
            bNeedCreate = true;
        }
        else
        {
            A newResourceElement = new A();
            newResourceElement.SetName(ID);
            if (true == bInResource)
            {                
                // Version 8 with pack time 7 keeps A. Version 7 falls through to R. In every
                // branch Dictionary.Add throws on a duplicate ID.
                if (newResourceElement.GetAssetVersionInt() > ResourcePackTime)
                {
                    ResourceDB.Add(ID, newResourceElement as T);
                }
                else
                {
                    bNeedCreate = true;
                }
            }
            else
            {
                // A resource outside the pack always keeps the A element, whatever its version.
                ResourceDB.Add(ID, newResourceElement as T);
            }
        }

        if ( bNeedCreate == true)
        {
            R newResourceElement = new R();
            newResourceElement.SetName(ID);
            ResourceDB.Add(ID, newResourceElement as T);
        }
    }

}
