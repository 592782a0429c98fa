/*
 * Defines the contract for per-type resource tables, plus two helpers that build table entries.
 * Each helper chooses between two element classes: R for the Developer resource type and A
 * otherwise. The new element is named with the given ID or name. For non-Developer types,
 * CreateResource still falls back to R when the resource is in the pack and A's version is not
 * newer than ResourcePackTime.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lookup key passed to GetResource, where ID selects the entry.
/// </summary>
public class ResourceQuery
{
    public string ID;

    public ResourceQuery()
    {
    }
    public ResourceQuery(string ID)
    {
        this.ID = ID;
    }
}
public abstract class       IResourceDB
{
    public abstract bool            InitDB(ENUM_ResourceType RType);
    public abstract IAssetElement   GetResource(ResourceQuery Query);
    public abstract void            GetNeedReDownLoadAsset(List<IAssetElement> pList);
    public abstract void            GetPreLoadAsset(List<IAssetElement> pList);
    public abstract int             GetPreLoadAssetSize();
    public IResourceDB()
    {
    }

    public virtual void             ReleaseAssetBundle()
    {
        Debug.LogWarning("子類叨別沒有實作");
    }

    /// <summary>
    /// An A is built and named even when R is returned, because the version that decides the choice
    /// is read from A after SetName.
    /// </summary>
    public T        CreateResource<T, R, A>(ENUM_ResourceType RType, bool bInResource, 
        int ResourcePackTime, string ResourceName)
        where T : IAssetElement
        where R : IAssetElement , new()
        where A : IAssetElement , new()
    {
        bool bNeedCreate = false;
        if (RType == ENUM_ResourceType.Developer)
        {
            bNeedCreate = true;
        }
        else
        {
            A newResourceElement = new A();
            newResourceElement.SetName(ResourceName);

            if (bInResource == false)
            {
                return newResourceElement as T;
            }
            // Version 12 with pack time 10 returns the A element. Version 10 or lower falls
            // through to a new R.
            if (newResourceElement.GetAssetVersionInt() > ResourcePackTime)
            {
                return newResourceElement as T;
            }
            bNeedCreate = true;
        }
        if (bNeedCreate == true)
        {
            R newResourceElement = new R();
            newResourceElement.SetName(ResourceName);
            return newResourceElement as T;
        }
        return null;
    }

    /// <summary>
    /// Unlike CreateResource, this ignores pack state and versions. Dictionary.Add throws if the ID
    /// is already present.
    /// </summary>
    public void     AddResource<T, R, A>(ENUM_ResourceType RType, string ID, Dictionary<string, T> ResourceDB)
        where T : IAssetElement
        where R : IAssetElement, new()
        where A : IAssetElement, new()
    {
        if (RType == ENUM_ResourceType.Developer)
        {
            R newResourceElement = new R();
            newResourceElement.SetName(ID);
            ResourceDB.Add(ID, newResourceElement as T);
        }
        else
        {
            A newResourceElement = new A();
            newResourceElement.SetName(ID);
            ResourceDB.Add(ID, newResourceElement as T);
        }

    }
}
