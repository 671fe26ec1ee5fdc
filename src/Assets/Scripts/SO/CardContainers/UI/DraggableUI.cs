/*
 * Lets a build-menu card be dragged onto the board with the left button, or inspected with a right
 * click. Beginning a drag asks the card input manager to create a card of the button's type and
 * index, and hides the menu. During the drag, the mouse height decides whether the discard strip
 * or the placement grid is shown. Releasing above the strip ends the drag and rebuilds the menu,
 * while releasing inside it destroys the dragged card and shows the menu again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ParhelionTools.Assertions;

public class DraggableUI : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerClickHandler
{
	//----------------------------------------------------------------------------------------------------
	private LocationManager m_sLocationManager;
	private CardInputManager m_sCardInputManager;
	private SoundManager m_sSoundManager;
	private BuildMenuCard m_sCreateCardButton;

	/// <summary>
	/// Screen pixels measured from the bottom of the screen.
	/// </summary>
	private float m_fDiscardAreaSize = 80.0f;
	private bool m_bDragEnabled = true;

	//==================================================================================================================
	private void Start()
	{
		GameManager sGameManager = GameManager.GetInstance();
		m_sLocationManager      = sGameManager.GetLocationManager();
		m_sCardInputManager     = sGameManager.GetCardInputManager();
		m_sSoundManager         = sGameManager.GetSoundManager();

		m_sCreateCardButton = GetComponent<BuildMenuCard>();
	}

	//------------------------------------------------------------------------------------------------------------------
	public void OnBeginDrag( PointerEventData data )
	{
		if ( m_bDragEnabled == false ) { return; }

		Assert.Valid(m_sCardInputManager);
		// Drags with other buttons do nothing in any of these handlers.
		if ( data.button == PointerEventData.InputButton.Left ) {
			m_sCardInputManager.CreateCardByDrag(m_sCreateCardButton.GetCardType(),
												 m_sCreateCardButton.GetCardIndex() );

			BuildPanel menu = m_sCreateCardButton.GetParentMenu();
			if ( menu != null ) {
				menu.SetVisible( false );
			}
			m_sSoundManager.PlaySound( "CardHover", ESoundType.Card );
		}
	}

	//------------------------------------------------------------------------------------------------------------------
	public void OnDrag( PointerEventData data )
	{
		if ( m_bDragEnabled == false ) { return; }

		Assert.Valid(m_sLocationManager);
		if ( data.button == PointerEventData.InputButton.Left ) {
			BuildPanel buildMenu  = m_sCreateCardButton.GetParentMenu();
			Vector3    v3MousePos = Input.mousePosition;

			// At exactly y = 80 the discard strip hides and the grid shows, yet OnEndDrag's >
			// treats a release at 80 as a discard.
			buildMenu.SetDiscardVisible( v3MousePos.y < m_fDiscardAreaSize );
			m_sLocationManager.SetGridVisible( v3MousePos.y >= m_fDiscardAreaSize );
		}
	}

	//------------------------------------------------------------------------------------------------------------------
	public void OnEndDrag( PointerEventData data )
	{
		if ( m_bDragEnabled == false ) { return; }

		Assert.Valid(m_sCardInputManager);
		if ( data.button == PointerEventData.InputButton.Left ) {
			BuildPanel menu  = m_sCreateCardButton.GetParentMenu();

			if (Input.mousePosition.y > m_fDiscardAreaSize) {
				m_sCardInputManager.EndDrag();
				// The rebuild re-checks the unlock and unique-group filters after the drop and
				// destroys this button's object at the end of the frame; the menu stays hidden
				// afterwards.
				menu.UpdateList();
				menu.SetDiscardVisible( false );
			}
			else {
				m_sCardInputManager.DestroyDraggedCard();
				// Discarding reopens the menu that OnBeginDrag hid.
				menu.SetVisible( true );
				menu.SetDiscardVisible( false );
				m_sSoundManager.PlaySound( "CardDrop", ESoundType.Card );
			}
		}
	}

	//------------------------------------------------------------------------------------------------------------------
	public void OnPointerClick( PointerEventData data )
	{
		Assert.Valid(m_sCardInputManager);
		// A click can follow a drag, so both the event's flag and the input manager's own drag
		// state suppress the info box.
		if ( data.dragging == true ) { return; }
		if ( m_sCardInputManager.GetIsDragging() == true ) { return; }

		if ( data.dragging == false && data.button == PointerEventData.InputButton.Right ) {
			BuildPanel menu = m_sCreateCardButton.GetParentMenu();
			menu.ShowInfoBox( m_sCreateCardButton.GetCardType(),
							  m_sCreateCardButton.GetCardIndex() );
		}
	}

	//==================================================================================================================
	public void SetDragEnabled( bool bEnabled )
	{
		m_bDragEnabled = bEnabled;
	}
}
