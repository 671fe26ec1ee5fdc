/*
 * Plays a click sound for in-game buttons on pointer down, picking one of two clips with equal
 * odds and sending it to the SoundManager's UI source; pointer enter plays nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ParhelionTools.Assertions;

public class GameButtonSounds : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
{
    private SoundManager m_sSoundManager;

    private void Start ()
    {
        GameManager gameManager = GameManager.GetInstance();
        m_sSoundManager = gameManager.GetSoundManager();
    }

    public void OnPointerEnter(PointerEventData ped)
    {
    }

    public void OnPointerDown(PointerEventData ped)
    {
        // The integer Random.Range excludes its upper bound, so this gives 0 or 1.
        if (Random.Range(0, 2) == 0)
            m_sSoundManager.PlaySound("ButtonClick1", ESoundType.UI);
        else
            m_sSoundManager.PlaySound("ButtonClick2", ESoundType.UI);
    }
}
