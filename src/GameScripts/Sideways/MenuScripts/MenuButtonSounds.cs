/*
 * Forwards pointer enter and pointer down on a menu button to MenuSoundManager's static hover and
 * click methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuButtonSounds : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
{ 
    public void OnPointerEnter(PointerEventData ped)
    {
        MenuSoundManager.PlayButtonHover();
    }

    public void OnPointerDown(PointerEventData ped)
    {
        MenuSoundManager.PlayButtonClick();
    }
}
