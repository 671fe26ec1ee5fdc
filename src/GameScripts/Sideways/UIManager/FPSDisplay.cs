/*
 * Declares a MonoBehaviour with no members, so it adds no behaviour to its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour 
{ 
    
}
