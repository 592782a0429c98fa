/*
 * A fixed-size pool that hands out integer slot IDs for stored values. Free IDs wait in a FIFO
 * queue, each slot carries a status flag, and live IDs are kept in insertion order so
 * GetDataByOrder can walk them. InitResourcePool sets the capacity; before it runs, AddData finds
 * no free ID and returns -1.
 */
using UnityEngine;
using System.Collections.Generic;

//===========================================================================
public class C_ResourceMgr<T>
{
    protected List<int> m_ResourceInuse = new List<int>();
    protected T[] m_ResourcePool;
    protected Queue<int> m_UnuseID = new Queue<int>();
    protected int m_ResourcePool_Size;
    private List<int> m_UseID = new List<int>();
    /// <summary>
    /// Kept as a field so GetDataByOrder can resume between calls; it is reset on every add and
    /// delete, because a List enumerator throws once its list has changed.
    /// </summary>
    private List<int>.Enumerator m_UseIter;          

    //===========================================================================
    public C_ResourceMgr()
    {
        m_ResourcePool_Size = 0;
        m_UseIter = m_UseID.GetEnumerator();
    }

    //===========================================================================
    public void InitResourcePool(int MaxSize)
    {
        m_ResourcePool = new T[MaxSize];
        m_ResourcePool_Size = MaxSize;

        for (int i = 0; i < MaxSize; ++i)
        {
            m_ResourcePool[i] = default(T);
            m_ResourceInuse.Add((int)E_ResourceStatus.RS_Not_Use);
            m_UnuseID.Enqueue(i);
        }
    }

    public int AddData(T TValue)
    {
        int id = AddData();
        if (id < 0)
            return -1;

        m_ResourcePool[id] = TValue;

        ResetByOrder();

        return id;
    }

    private int AddData()
    {
        if (m_UnuseID.Count == 0)
        {
            return -1;
        }

        // IDs are reused oldest-freed first: in a pool of 3, adding twice gives 0 and 1, and after
        // deleting 0, adding twice more gives 2 and then 0.
        int RID = m_UnuseID.Dequeue();

        if (RID < 0 || RID >= m_ResourcePool_Size)
        {
            Debug.LogError("C_ResourceMgr<T>::AddData ->RID出錯 !! RID[" + RID + "]");
            return -1;
        }

        if ((int)E_ResourceStatus.RS_Is_Using_Update == m_ResourceInuse[RID])
        {
            return -1;
        }

        m_ResourceInuse[RID] = (int)E_ResourceStatus.RS_Is_Using_Update;
        m_ResourcePool[RID] = default(T);

        m_UseID.Add(RID);

        return RID;
    }

    public bool DelData(int RID)
    {
        if (RID < 0 || RID >= m_ResourcePool_Size)
        {
            return false;
        }

        // Rejects IDs that are already free, so a repeated delete cannot queue the same ID twice.
        if ((int)E_ResourceStatus.RS_Not_Use == m_ResourceInuse[RID])
        {
            return false;
        }

        m_ResourcePool[RID] = default(T);
        m_ResourceInuse[RID] = (int)E_ResourceStatus.RS_Not_Use;
        m_UnuseID.Enqueue(RID);

        m_UseID.Remove(RID);

        ResetByOrder();

        return true;
    }

    public T GetData(int RID)
    {
        if (RID < 0 || RID >= m_ResourcePool_Size)
        {
            return default(T);
        }

        if ((int)E_ResourceStatus.RS_Not_Use == m_ResourceInuse[RID])
        {
            return default(T);
        }

        return m_ResourcePool[RID];
    }

    public int Size()
    {
        return m_ResourcePool_Size;
    }

    public int UnUseSize()
    {
        return m_UnuseID.Count;
    }

    public int UseSize()
    {
        // Counts every slot not waiting in the free queue.
        return m_ResourcePool_Size - m_UnuseID.Count;
    }

    public void ResetByOrder()
    {
        m_UseIter = m_UseID.GetEnumerator();
    }

    public T GetDataByOrder()
    {
        // Returns default both past the end of the list and for a slot whose stored value is
        // default, so the result alone cannot tell the two apart.
        if (!m_UseIter.MoveNext())
        {
            return default(T);
        }
        int RID = m_UseIter.Current;
        return GetData(RID);
    }
}
