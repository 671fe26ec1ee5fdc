/*
 * One fanned build menu for a single card type. Init_CreateCardMenu must run first to cache
 * managers and transforms. UpdateList destroys the old buttons and builds one for each unlocked
 * prototype whose unique group is not already in play, then sorts, parents and positions them and
 * regenerates the background mesh. Each frame, Update relays fan positions and affordability to
 * the buttons. Showing and hiding slide the panel and its background vertically, and seen card IDs
 * persist across rebuilds to drive the new icons.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using ParhelionTools.Assertions;

public class BuildPanel : MonoBehaviour
{
	//----------------------------------------------------------------------------------------------------
	public ECardType m_eCardType = ECardType.None;

	public GameObject m_oDiscardArea;
	public GameObject m_oBackground;
	public GameObject m_oButtonPrefab;

	/// <summary>
	/// Degrees of rotation between neighbouring cards in the fan.
	/// </summary>
	public float m_fAngle = 2.0f;
	/// <summary>
	/// Pivot units, meaning fractions of a card's width, because the value is added to the pivot.
	/// </summary>
	public float m_fSpacing = 0.9f;
	/// <summary>
	/// Scales the squared angle into a pivot drop in y.
	/// </summary>
	public float m_fParabolaRatio = 0.0025f;
	public float m_fYPos = -20.0f;
	public float m_fXPos;

	private CardFactory m_sCardFactory;
	private CardInputManager m_sCardInputManager;
	private CardManager m_sCardManager;
	private ActionManager m_ActionManager;
	private UIManager m_UIManager;
	private ResourceManager m_ResourceManager;

	private RectTransform m_RectTransform;
	/// <summary>
	/// The background's initial anchored position, reapplied as an offset so it moves with the
	/// panel.
	/// </summary>
	private Vector2 m_v2BackgroundOffset = Vector2.zero;

	private BuildMenuBackground m_sBackground;
	private RectTransform m_BackgroundTransform;

	private readonly List<BuildMenuCard> m_ButtonList = new();
	/// <summary>
	/// Prototype names that have been hovered; nothing here removes them.
	/// </summary>
	private readonly HashSet<string> m_SeenCardIDs = new();

	/// <summary>
	/// Anchored y used while hidden.
	/// </summary>
	private readonly float m_fHiddenPos = -300.0f;
	private bool m_bVisible = true;

	//================================================================================================================== 
	public void Init_CreateCardMenu()
	{
		GameManager sGameManager = GameManager.GetInstance();
		m_sCardManager     = sGameManager.GetCardManager();
		m_ActionManager    = sGameManager.GetActionManager();
		m_sCardInputManager = sGameManager.GetCardInputManager();
		m_sCardFactory     = sGameManager.GetCardFactory();
		m_ResourceManager  = sGameManager.GetResourceManager();
		m_UIManager        = UIManager.GetInstance();

		m_RectTransform    = GetComponent<RectTransform>();

		m_sBackground		 = m_oBackground.GetComponent<BuildMenuBackground>();
		m_BackgroundTransform = m_oBackground.GetComponent<RectTransform>();
		// Must be captured before any SetVisible, which overwrites the background position.
		m_v2BackgroundOffset  = m_BackgroundTransform.anchoredPosition;

		SetDiscardVisible( false );
	}

	//================================================================================================================== 
	private void Update()
	{
		UpdateCardPositions();
		UpdateCardsAffordable();
	}

	//------------------------------------------------------------------------------------------------------------------
	public void UpdateList()
	{
		Assert.Valid(m_sCardFactory);
		Assert.Valid(m_sCardManager);

		// Delete old cards
		for (int i = 0; i < m_ButtonList.Count; ++i) {
			Destroy(m_ButtonList[i].gameObject);
		}
		m_ButtonList.Clear();

		int nNumCards = m_sCardFactory.GetPrototypeCountByType( m_eCardType );
		int nActualIndex = 0;
		for ( int i = 0; i < nNumCards; ++i ) {
			// i is the factory index and is stored on the button, so skipped prototypes leave gaps
			// in stored indices.
			CardData cardData = m_sCardFactory.GetCardData( m_eCardType, i );

			// Locked prototypes, and those whose unique group already has a card in play, get no
			// button.
			if ( cardData.GetUnlocked() == false ||
				 m_sCardManager.GetUniqueGroupInPlay(cardData.GetUniqueGrouping()) == true )
			{ continue; }

			GameObject oButton = Instantiate( m_oButtonPrefab );
			oButton.name = "UICard" + cardData.GetDisplayName();

			BuildMenuCard button = oButton.GetComponent<BuildMenuCard>();
			if (Assert.Valid(button, "Button script missing.")) {
				m_ButtonList.Add(button);

				button.SetCardData( cardData );
				button.SetCardIndex( i );
				button.SetCardType( m_eCardType );
				button.SetParentMenu( this );

				bool bCardSeen = m_SeenCardIDs.Contains( cardData.GetPrototypeName() );
				button.SetNewIconVisible( !bCardSeen );

				int nMaterialCost = cardData.GetMaterialsCost();
				int nPolymerCost = cardData.GetPolymersCost();
				// Example: display name X, production P, materials 3, polymers 0 gives
				// "<b>X</b>\nP\n\nCost: <sprite name=\"Materials\">: 3" in TextMeshPro rich text.
				string szTooltip = "<b>" + cardData.GetDisplayName() + "</b>\n";

				string szProduction = cardData.GetProductionDescription();
				if ( szProduction.Length > 0 ) {
					szTooltip += szProduction + "\n";
				}

				szTooltip += "\nCost: ";
				if (nMaterialCost > 0)
				{
					szTooltip += "<sprite name=\"Materials\">: " + nMaterialCost;
				}
				if (nPolymerCost > 0)
				{
					// The comma appears only when both costs are shown; with both costs zero the
					// tooltip ends in "Cost: ".
					if (nMaterialCost > 0) {
						szTooltip += ", ";
					}

					szTooltip += "<sprite name=\"Polymers\">: " + nPolymerCost;
				}

				button.SetTooltip( szTooltip );
			}

			++nActualIndex;
		}
		// Descending by display name, because y is compared to x.
		SortCards();

		foreach (BuildMenuCard button in m_ButtonList)
		{
			RectTransform buttonTransform = button.GetComponent<RectTransform>();
			buttonTransform.SetParent(transform);
			// Moving each button to first sibling in descending order leaves siblings in ascending
			// name order, and later siblings draw on top.
			buttonTransform.SetAsFirstSibling();
		}

		UpdateCardPositions();
		UpdateCardsAffordable();
		// The mesh is rebuilt after UpdateCardPositions because it reads the pivots and rotations
		// set there.
		m_sBackground.UpdateMesh( m_ButtonList );
	}

	//================================================================================================================== 
	private void SortCards()
	{
		// Sort Cards
		m_ButtonList.Sort( delegate( BuildMenuCard x, BuildMenuCard y ) {
			return string.Compare( y.GetDisplayName(), x.GetDisplayName() );
		});
	}

	//------------------------------------------------------------------------------------------------------------------
	private void UpdateCardPositions()
	{
		if ( m_ButtonList.Count == 0 ) {
			return;
		}

		for ( int i = 0; i < m_ButtonList.Count; ++i ) {
			RectTransform buttonTransform = m_ButtonList[i].GetComponent<RectTransform>();

			// Example with 3 cards, angle 2 and spacing 0.9: angles are -2, 0 and 2, pivot x
			// values are -0.4, 0.5 and 1.4, and the outer pivots drop by 4 × 0.0025 = 0.01 in y.
			float fXAngle = -( m_fAngle * ( m_ButtonList.Count - 1 ) * 0.5f ) + ( m_fAngle * i );
			float fXDist = -( m_fSpacing * ( m_ButtonList.Count - 1 ) * 0.5f ) + ( m_fSpacing * i );
			float fYPos = (fXAngle * fXAngle) * m_fParabolaRatio;

			buttonTransform.pivot = new Vector2( 0.5f + fXDist, -fYPos );
			// Every card gets the same target, so the spread comes only from pivot and rotation;
			// the Vector3 converts to Vector2.
			m_ButtonList[ i ].UpdatePosition(new Vector3(m_fXPos, m_fYPos));
			buttonTransform.localRotation = Quaternion.Euler( 0.0f, 0.0f, fXAngle );
		}
	}

	//------------------------------------------------------------------------------------------------------------------
	public void UpdateCardsAffordable()
	{
		for (int i = 0; i < m_ButtonList.Count; ++i) {
			BuildMenuCard button = m_ButtonList[i];

			int     nCardIndex = button.GetCardIndex();
			// Relies on the stored factory index still matching the factory's order for this type.
			CardData   cardData = m_sCardFactory.GetCardData( m_eCardType, nCardIndex );

			bool bAffordable = m_ResourceManager.GetCanAffordCard( cardData );

			button.SetEnabled( bAffordable );
		}
	}


	//------------------------------------------------------------------------------------------------------------------
	public void SetCardSeen(string szCardID)
	{
		m_SeenCardIDs.Add( szCardID );
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetVisible( bool bVisible )
	{
		Vector2 v2Pos = m_RectTransform.anchoredPosition;

		m_bVisible = bVisible;

		if ( bVisible == true ) {
			v2Pos.y = 0.0f;
		}
		else {
			v2Pos.y = m_fHiddenPos;
		}

		// An empty list forces the hidden state whatever was requested, so GetVisible reports
		// false.
		if ( m_ButtonList.Count == 0 ) {
			v2Pos.y = m_fHiddenPos;
			m_bVisible = false;
		}

		m_RectTransform.anchoredPosition = v2Pos;
		// The background follows the panel while keeping its initial offset.
		m_BackgroundTransform.anchoredPosition = v2Pos + m_v2BackgroundOffset;
	}

	//------------------------------------------------------------------------------------------------------------------
	public bool GetVisible()
	{
		return m_bVisible;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void ShowInfoBox(ECardType eCardType, int nCardIndex) {
		Assert.Valid(m_sCardFactory);
		Assert.Valid(m_sCardInputManager);
		Assert.Valid(m_ActionManager);

		CardData cardData    = m_sCardFactory.GetCardData( eCardType, nCardIndex );
		Vector3  v3MousePos  = m_sCardInputManager.GetMouseWorldPos();

		// While actions run or UI panels are open, the request is dropped rather than queued.
		if ( m_ActionManager.GetActionsInProgress() == false &&
		     m_UIManager.GetPanelsShowing()         == false )
		{
			m_ActionManager.AddAction_ShowCardInHand( cardData, v3MousePos );
		}
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetDiscardVisible( bool bVisible )
	{
		m_oDiscardArea.SetActive( bVisible );
	}
}
