/*
 * Forwards pointer events on a card object to the game's managers. Left-button drags start and end
 * a drag in the card input manager. A right click that is not part of a drag asks the action
 * manager to show card info. Manager and component references are fetched once in Awake from the
 * game manager instance, which is used there directly. The physics layer mask is also built in
 * Awake, for the downward card check.
 */
using ParhelionTools.Assertions;
using UnityEngine;
using UnityEngine.EventSystems;

// Common card script between all card types
public class CardDraggable : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler, IPointerClickHandler
{
    private CardInputManager    m_sCardInputManager = null;
    private ActionManager       m_ActionManager     = null;
    private SpeechManager       m_SpeechManager     = null;
    private UIManager           m_UIManager         = null;
    private BoxCollider         m_Collider          = null;

    private Card                m_sCard             = null;

    /// <summary>
    /// Bit mask with only the "Card" layer's bit set, so the box cast sees only other cards.
    /// </summary>
    private int                 m_nLayerMaskCard;

    // Use this for initialization
    void Awake()
    {
        GameManager sGameManager    = GameManager.GetInstance();

        m_ActionManager             = sGameManager.GetActionManager();
        m_sCardInputManager         = sGameManager.GetCardInputManager();
        m_SpeechManager             = sGameManager.GetSpeechManager();
        m_UIManager                 = UIManager.GetInstance();
        m_sCard                     = GetComponent<Card>();
        m_Collider                  = GetComponent<BoxCollider>();
        m_nLayerMaskCard            = 1 << LayerMask.NameToLayer("Card");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnBeginDrag(PointerEventData data)
    {
        Assert.Valid(m_sCardInputManager);

        if (data.button == PointerEventData.InputButton.Left)
        {
            m_sCardInputManager.BeginDrag(gameObject);
        }

        // Hides this card's speech bubble whichever mouse button started the drag, if the card is
        // the current speaker.
        if (m_SpeechManager.GetSpeaker() == gameObject)
        {
            m_SpeechManager.HideSpeech();
        }
    }

    public void OnDrag(PointerEventData data)
    {
    }

    public void OnEndDrag(PointerEventData data)
    {
        Assert.Valid(m_sCardInputManager);

        // drag has ended, drop the card
        if (data.button == PointerEventData.InputButton.Left)
        {
            m_sCardInputManager.EndDrag();
        }
    }

    public void OnPointerClick(PointerEventData data)
    {
        Assert.Valid(m_sCardInputManager);
        Assert.Valid(m_ActionManager);

        // Both the event's own drag flag and the input manager's drag state are checked, so
        // releasing a drag never counts as a click.
        if (data.dragging)
            return;
        if (m_sCardInputManager.GetIsDragging())
            return;

        if (data.button == PointerEventData.InputButton.Right)
        {
            // Info is queued only when the card has data and no actions or UI panels are active,
            // so right clicks during actions or open panels are ignored.
            if (m_sCard.GetCardData())
            {
                // add an action to display info if no other actions in progress
                if (m_ActionManager.GetActionsInProgress() == false
                    && m_UIManager.GetPanelsShowing() == false)
                {
                    m_ActionManager.AddAction_ShowCardInfo(m_sCard);
                }
            }
        }
    }

    /// <summary>
    /// Casts the collider's box along +z for up to 100 units against card-layer colliders and
    /// returns the z of the first hit point. It returns 0 when nothing is hit, so a miss and a hit
    /// at z 0 look the same. BoxCast does not report colliders already overlapping the box at its
    /// start.
    /// </summary>
    public float CheckCollisionBelow()
    {
        if (Physics.BoxCast(transform.position, m_Collider.bounds.extents, Vector3.forward, out RaycastHit hit, Quaternion.identity, 100f, m_nLayerMaskCard))
        {
            return hit.point.z;
        }

        return 0f;
    }
}
