/*
 * Component that holds a sorting layer name and order as inspector fields; its Update does
 * nothing.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class SortingLayerExposer : MonoBehaviour
{
    public string SortingLayerName = "Default";
    public int SortingOrder;

    void Update()
    {
    }
}
