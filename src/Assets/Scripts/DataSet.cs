/*
 * Holds a list of items and hands them out in shuffled order through a ShuffleBag over the indices
 * 0 to Count-1, so every item is drawn once before any item repeats. Add items with AddData, then
 * call EndInitialisation to build the bag. If that step is skipped, GetRandom reports it through
 * the assertion and builds the bag itself. An empty set returns default(T).
 */
using System.Collections.Generic;
using ParhelionTools.Assertions;
using UnityEngine;

public class DataSet<T>
{
    List<T> m_DataSet = new List<T>();
    ShuffleBag m_shuffleBag;

    public DataSet()
    {
    }

    public void Clear()
    {
        m_DataSet.Clear();
        m_shuffleBag = null;
    }

    public void AddData(T data)
    {
        m_DataSet.Add(data);

        // Once the bag exists, each later AddData rebuilds it so the new index can be drawn; this
        // also starts a fresh cycle.
        if(m_shuffleBag != null)
        {
            m_shuffleBag = new ShuffleBag(0, m_DataSet.Count -1);
        }
    }

    public void EndInitialisation()
    {
        m_shuffleBag = new ShuffleBag(0, m_DataSet.Count - 1);
    }

    public T GetRandom()
    {
        T data = default(T);

        if(m_DataSet.Count > 0)
        {
            if(!Assert.Valid(m_shuffleBag, "DataSet - Initialisation not complete."))
            {
                m_shuffleBag = new ShuffleBag(0, m_DataSet.Count - 1);
            }

            int nIndex = m_shuffleBag.GetNumber();
            data = m_DataSet[nIndex];
        }

        return data;
    }
}
