/*
 * A single card button in the build menu. BuildPanel fills it through SetCardData, SetCardIndex,
 * SetCardType and SetParentMenu, and each frame sends a target through UpdatePosition. Update
 * glides the anchored position toward that target at a fixed speed, and the target is raised while
 * the card is hovered. Hovering also records the card as seen in the parent panel and hides its
 * new icon. SetEnabled greys the text and image and switches dragging through the DraggableUI on
 * the same object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ParhelionTools.Assertions;
using TMPro;

public class BuildMenuCard : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	//----------------------------------------------------------------------------------------------------
	public TextMeshProUGUI m_Text;
	public GameObject m_oNewIcon;

	private AssetManager m_sAssetManager;
	private Image m_Image;
	private RectTransform m_RectTransform;

	private TooltipTrigger2D m_TooltipTrigger;
	private UISaturation m_UISaturation;
	private DraggableUI m_DraggableButton;

	private ECardType m_eCardType = ECardType.None;
	/// <summary>
	/// Stays -1 until BuildPanel sets the factory index; DraggableUI and UpdateCardsAffordable
	/// fetch card data with it.
	/// </summary>
	private int m_nCardIndex = -1;
	/// <summary>
	/// Prototype name, used as the key in the parent panel's seen set.
	/// </summary>
	private string m_szCardID = "";
	private string m_szDisplayName = "";
	private BuildPanel m_Menu;

	//----------------------------------------------------------------------------------------------------
	private Vector2 m_v2DestPosition = Vector2.zero;
	private bool m_bHovered = false;
	/// <summary>
	/// Added to the target's y while hovered.
	/// </summary>
	private float m_fHoveredOffset = 20.0f;
	/// <summary>
	/// Anchored units per second; a 20-unit hover lift takes 0.1 s.
	/// </summary>
	private float m_fMoveSpeed = 200.0f;

	//----------------------------------------------------------------------------------------------------
	private float m_fEnabledSaturation = 1.0f;
	private Color m_EnabledColour;
	private Color m_DisabledColour;
	private float m_fDisabledSaturation;

	//==================================================================================================================
	private void Awake()
	{
		GameManager sGameManager = GameManager.GetInstance();
		m_sAssetManager = sGameManager.GetAssetManager();

		m_Image = GetComponent<Image>();
		m_RectTransform = GetComponent<RectTransform>();
		m_TooltipTrigger = GetComponent<TooltipTrigger2D>();
		m_UISaturation = GetComponent<UISaturation>();
		m_DraggableButton = GetComponent<DraggableUI>();

		// The text colour set on the object at load becomes the enabled colour.
		m_EnabledColour = m_Text.color;

		Vector3 v3EnabledColour = new Vector3(m_EnabledColour.r, m_EnabledColour.g, m_EnabledColour.b);
		// Luma weights; pure red (1, 0, 0) becomes grey 0.30. The three-argument Color constructor
		// gives the grey an alpha of 1.
		Vector3 v3GreyWeights = new Vector3(0.30f, 0.59f, 0.11f);
		float fGrey = Vector3.Dot( v3EnabledColour, v3GreyWeights );

		m_DisabledColour = new Color( fGrey, fGrey, fGrey );
	}

	//----------------------------------------------------------------------------------------------------
	private void Start()
	{
		// Snaps straight to the target, so a card given its position right after being
		// instantiated appears in place instead of gliding in.
		m_RectTransform.anchoredPosition = m_v2DestPosition;
	}

	//----------------------------------------------------------------------------------------------------
	private void Update()
	{
		// MoveTowards never overshoots the target.
		m_RectTransform.anchoredPosition = Vector2.MoveTowards(m_RectTransform.anchoredPosition, m_v2DestPosition, m_fMoveSpeed * Time.deltaTime);
	}


	//================================================================================================================== 
	public void SetCardData( CardData cardData )
	{
		Assert.Valid(m_sAssetManager);

		m_szCardID = cardData.GetPrototypeName();
		m_szDisplayName = cardData.GetDisplayName();
		m_Text.text = m_szDisplayName;

		string szImageName = cardData.GetImageName();
		Sprite sprImage = m_sAssetManager.GetSprite( szImageName );
		// The sprite is replaced only when found; otherwise the prefab's sprite stays.
		if ( Assert.Valid( sprImage, "Sprite not found:", szImageName ) == true ) {
			m_Image.sprite = sprImage;
		}
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetCardIndex(int nIndex)
	{
		m_nCardIndex = nIndex;
	}

	//------------------------------------------------------------------------------------------------------------------
	public int GetCardIndex()
	{
		return m_nCardIndex;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetCardType(ECardType eCardType)
	{
		m_eCardType = eCardType;
	}

	//------------------------------------------------------------------------------------------------------------------
	public ECardType GetCardType()
	{
		return m_eCardType;
	}

	//------------------------------------------------------------------------------------------------------------------
	public string GetDisplayName()
	{
		return m_szDisplayName;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetParentMenu(BuildPanel menu )
	{
		m_Menu = menu;
	}

	//------------------------------------------------------------------------------------------------------------------
	public BuildPanel GetParentMenu()
	{
		return m_Menu;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetTooltip(string szText)
	{
		m_TooltipTrigger.m_szText = szText;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void UpdatePosition( Vector2 v2Pos )
	{
		m_v2DestPosition = v2Pos;
		if ( m_bHovered == true ) {
			// The lift is applied when the target is set, so a hover change shows on the next
			// UpdatePosition, which BuildPanel calls each frame.
			m_v2DestPosition.y += m_fHoveredOffset;
		}
	}

	//================================================================================================================== 
	public void OnPointerEnter(PointerEventData eventData)
	{
		m_bHovered = true;

		// Needs SetParentMenu first; seen state lives in the panel, so it survives the rebuilds
		// that recreate these buttons.
		m_Menu.SetCardSeen( m_szCardID );
		SetNewIconVisible( false );
	}

	//------------------------------------------------------------------------------------------------------------------
	public void OnPointerExit(PointerEventData eventData)
	{
		m_bHovered = false;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetNewIconVisible( bool bVisible ) {
		m_oNewIcon.SetActive( bVisible );
	}

	//------------------------------------------------------------------------------------------------------------------
	public void SetEnabled( bool bEnabled )
	{
		// Enabled uses saturation 1, which gives the enabled colour. Disabled uses
		// m_fDisabledSaturation, which nothing here assigns, so it holds 0 and the text becomes
		// the grey.
		float fSaturation = m_fEnabledSaturation;

		if ( bEnabled == false ) {
			fSaturation = m_fDisabledSaturation;
		}

		m_Text.color = Color.Lerp( m_DisabledColour, m_EnabledColour, fSaturation );
		m_UISaturation.SetSaturation( fSaturation );

		// Disabling blocks all drag callbacks, while the right-click info in DraggableUI still
		// works.
		m_DraggableButton.SetDragEnabled( bEnabled );
	}
}
