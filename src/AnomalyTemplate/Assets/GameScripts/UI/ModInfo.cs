/*
 * Wraps serialized mod info and mod version records. SModInfoPlaceholder also carries a list of
 * version wrappers, which its constructor creates empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Parhelion.Serialize.XML;

public delegate void OnEntryClicked(GameObject oObject);

public struct SModVersionPlaceholder
{
    public SModVersion mSerialized;
    public SModVersionPlaceholder(SModVersion serialized)
    {
        mSerialized = serialized;
    }
}//End of SModVersionPlaceholder

public struct SModInfoPlaceholder
{
    public SModInfo mSerialized;
    public List<SModVersionPlaceholder> mVersions;
    public SModInfoPlaceholder(SModInfo serialized)
    {
        mSerialized = serialized;
        mVersions = new List<SModVersionPlaceholder>();
    }
}//End of SModInfoPlaceholder
