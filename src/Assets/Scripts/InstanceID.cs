/*
 * Hands out increasing integer IDs starting at 1, so Invalid (0) is never issued after a Reset.
 * GetState and SetState let the counter be saved and restored, so that IDs issued later do not
 * collide with restored ones.
 */
using UnityEngine;

public static class InstanceID
{
    private static int m_nNextID = 0;
    public const int Invalid = 0;

    public static void Reset()
    {
        m_nNextID = 0;
    }

    public static int NewID()
    {
        m_nNextID++;
        return m_nNextID;
    }

    public static int GetState()
    {
        return m_nNextID;
    }

    public static void SetState(int nState)
    {
        m_nNextID = nState;
    }
}
