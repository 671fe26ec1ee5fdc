/*
 * Drives a card's on-screen look from its CardData and CardJob: name text, art, character
 * overlays, a status icon, a progress bar, and rows of skill, condition and worker-slot icons.
 * Awake caches the managers and sibling components and checks the icon arrays against the CardData
 * limits. Start hides every optional element, and Update then re-reads card state each frame and
 * reveals only what that state needs. SetCardData must be called before the first Update and
 * before LoadCardMaterial, because both read m_CardData directly. When the card turns into a
 * worker, its face is swapped for a worker icon and the per-frame icon updates stop.
 */
using ParhelionTools.Assertions;
using UnityEngine;

public class CardUI : MonoBehaviour
{
	private AssetManager m_sAssetManager;
	private CardFactory	m_sCardFactory;
	private SoundManager m_sSoundManager;

	private CardJob		m_sCardJob;
	private GlowObject	m_sGlowScript;
	private TooltipTrigger3D m_sToolTip;

	[Header("Sprite Renderers")]
	public SpriteRenderer	m_CardArt;
	public TMPro.TextMeshPro	m_NameText;
	public SpriteRenderer	m_StatusImage;
	public SpriteRenderer	m_ProgressBar;
    public FadeIcon         m_FadeIcon;
	
	public GameObject		m_oWorkerIcon;
	public GameObject		m_oUpgradeIcon;
	public SpriteRenderer[]	m_SkillIcon;
	public SpriteRenderer[]	m_ConditionIcon;
	public SpriteRenderer[]	m_WorkerSlots;

	private CardData			m_CardData;
	private CardProgressBar		m_CardProgressBar;
	private TooltipTrigger3D[]	m_SkillTooltips;
	private TooltipTrigger3D[]	m_ConditionTooltips;

	private Vector2 m_v2CardTextureSize;
	private bool	m_bMouseHovering = false;

	/// <summary>
	/// Local position shared by all four character overlays; SetOverlay keeps its x and y and
	/// replaces z with the layer's own offset.
	/// </summary>
	private Vector3 m_v3OverlayOffset = new Vector3(0.0f, -0.16f, 0.0f);
	/// <summary>
	/// The z offsets step 0.001 more negative per layer (body -0.02, head -0.021, face -0.022, hair
	/// -0.023), which gives the overlays a fixed depth order.
	/// </summary>
	private float	m_fBodyOffsetZ = -0.02f;
	private float	m_fHeadOffsetZ = -0.021f;
	private float	m_fFaceOffsetZ = -0.022f;
	private float	m_fHairOffsetZ = -0.023f;
	/// <summary>
	/// These are created the first time AddCharacterOverlays needs them and reused on later loads,
	/// so each stays null until its layer has a texture name.
	/// </summary>
	private GameObject m_oBodyOverlay;
	private GameObject m_oHeadOverlay;
	private GameObject m_oFaceOverlay;
	private GameObject m_oHairOverlay;

	/// <summary>
	/// Spacing on x between worker slot icons; UpdateWorkerIcons uses it to centre the row on the
	/// card.
	/// </summary>
	private float	m_fWorkerSlotOffset = 0.25f;

	/// <summary>
	/// Holds the last worker state that was applied, so UpdateIcons runs UpdateWorkerOverlay only
	/// when the state changes. Because it starts true, a non-worker card gets one
	/// UpdateWorkerOverlay(false) on its first Update, which re-enables the face elements that
	/// Start hid.
	/// </summary>
	private bool m_bIsWorker = true;

	void Awake()
	{
		GameManager gm = GameManager.GetInstance();
		m_sCardFactory	= gm.GetCardFactory();
		m_sAssetManager = gm.GetAssetManager();
		m_sSoundManager = gm.GetSoundManager();
		
		m_sCardJob		= GetComponent<CardJob>();
		m_sGlowScript	= GetComponent<GlowObject>();
		m_sToolTip		= GetComponent<TooltipTrigger3D>();

		// These checks only log. The tooltip arrays below are sized from the actual icon counts,
		// so they always line up with the icon arrays index for index.
		if(m_SkillIcon.Length != CardData.m_nTotalMaxSkills)
		{
			Debug.LogError("Cards must have exactly " + CardData.m_nTotalMaxSkills + " skill icons");
		}

		if(m_ConditionIcon.Length != CardData.m_nTotalMaxConditions)
		{
			Debug.LogError("Cards must have exactly " + CardData.m_nTotalMaxConditions + " condition icons");
		}

		// Each skill and condition icon is expected to carry its own TooltipTrigger3D, which the
		// update methods rewrite every frame.
		m_SkillTooltips = new TooltipTrigger3D[m_SkillIcon.Length];
		for(int i = 0; i < m_SkillIcon.Length; i++)
		{
			m_SkillTooltips[i] = m_SkillIcon[i].GetComponent<TooltipTrigger3D>();
		}

		m_ConditionTooltips = new TooltipTrigger3D[m_ConditionIcon.Length];
		for(int i = 0; i < m_ConditionIcon.Length; i++)
		{
			m_ConditionTooltips[i] = m_ConditionIcon[i].GetComponent<TooltipTrigger3D>();
		}

		m_CardProgressBar = m_ProgressBar.gameObject.GetComponent<CardProgressBar>();
	}

	private void Start()
	{
		m_ProgressBar.gameObject.SetActive(false);
		m_StatusImage.gameObject.SetActive(false);
		m_oWorkerIcon.SetActive(false);
		m_oUpgradeIcon.SetActive(false);

		foreach(SpriteRenderer skillSprite in m_SkillIcon)
			skillSprite.gameObject.SetActive(false);

		foreach(SpriteRenderer conditionSprite in m_ConditionIcon)
			conditionSprite.gameObject.SetActive(false);

		foreach(SpriteRenderer slotSprite in m_WorkerSlots)
			slotSprite.gameObject.SetActive(false);
	}

	private void Update()
	{
		UpdateIcons();
		UpdateCardName();
	}

	private void UpdateCardName()
	{
		m_NameText.text = m_CardData.GetDisplayName();
	}

	private void UpdateIcons()
	{
		bool bWorker = m_sCardJob.GetIsWorker();
		if(m_bIsWorker != bWorker)
		{
			m_bIsWorker = bWorker;
			UpdateWorkerOverlay(bWorker);
		}

		// The tooltip is rebuilt for workers as well. The updates after the early return touch
		// only elements that UpdateWorkerOverlay hides for workers.
		UpdateTooltip();

		if(bWorker)
			return;

		UpdateUpgradeAvailableIcon();
		UpdateProgressBar();
		UpdateSkillIcons();
		UpdateConditionIcons();
		UpdateWorkerIcons();
		UpdateStatusImage();
	}

	/// <summary>
	/// Shows the worker icon and the card's own tooltip only for workers, and sets every card-face
	/// element to the opposite state. Overlays are null-checked because they exist only after
	/// LoadCardMaterial has created them.
	/// </summary>
	private void UpdateWorkerOverlay(bool bWorker)
	{
		m_oWorkerIcon.SetActive(bWorker);
		m_sToolTip.SetVisible(bWorker);
		if(m_oBodyOverlay)
			m_oBodyOverlay.SetActive(!bWorker);
		if(m_oHeadOverlay)
			m_oHeadOverlay.SetActive(!bWorker);
		if(m_oFaceOverlay)
			m_oFaceOverlay.SetActive(!bWorker);
		if(m_oHairOverlay)
			m_oHairOverlay.SetActive(!bWorker);
		
		m_CardArt.enabled = !bWorker;
		m_NameText		.gameObject.SetActive(!bWorker);
		m_ProgressBar	.gameObject.SetActive(!bWorker);
		m_FadeIcon		.gameObject.SetActive(!bWorker);

		foreach(SpriteRenderer skillSprite in m_SkillIcon)
			skillSprite.gameObject.SetActive(!bWorker);

		foreach(SpriteRenderer conditionSprite in m_ConditionIcon)
			conditionSprite.gameObject.SetActive(!bWorker);

		foreach(SpriteRenderer slotSprite in m_WorkerSlots)
			slotSprite.gameObject.SetActive(!bWorker);
	}

	private void UpdateUpgradeAvailableIcon()
	{
		bool bUpgradeAvailable = m_CardData.GetUpgradeAvailable();
		m_oUpgradeIcon.SetActive(bUpgradeAvailable);
	}

	/// <summary>
	/// The art and text colour change only when Assert.Valid accepts the sprite; otherwise the
	/// previous art stays.
	/// </summary>
	public void LoadBlueprintMaterial()
	{
		Assert.Valid(m_sAssetManager);

		Sprite sprite = m_sAssetManager.GetSprite("Card_Blueprint");

		if(Assert.Valid(sprite, "Sprite not found: Card_Blueprint"))
		{
			m_CardArt.sprite = sprite;
			m_NameText.color = StaticData.GetBlueprintTextColor();
		}
	}

	/// <summary>
	/// An empty image name leaves the current art and colour as they are, but the character
	/// overlays are still rebuilt.
	/// </summary>
	public void LoadCardMaterial()
	{
		Assert.Valid(m_sAssetManager);

		string szImageName = m_CardData.GetImageName();
		if(szImageName.Length > 0)
		{
			Sprite sprite = m_sAssetManager.GetSprite(szImageName);

			if(Assert.Valid(sprite, "Sprite not found:", szImageName))
			{
				m_CardArt.sprite = sprite;
				ECardType eCardType = m_CardData.GetCardType();
				m_NameText.color = StaticData.GetPrimaryTextColour(eCardType);
			}
		}

		AddCharacterOverlays();
	}

	/// <summary>
	/// Reparents the overlay to this card, renames it after its texture, and places it at the
	/// shared offset with the given z and a fixed 0.343 scale. Nothing changes if the overlay, its
	/// SpriteRenderer or the sprite is missing.
	/// </summary>
	private void SetOverlay(GameObject oOverlay, string szTextureName, float fOffsetZ)
	{
		Assert.Valid(m_sAssetManager);

		if(Assert.Valid(oOverlay, "Overlay not found."))
		{
			SpriteRenderer sr = oOverlay.GetComponent<SpriteRenderer>();

			if(sr)
			{
				Sprite sprite = m_sAssetManager.GetSprite(szTextureName);

				if(Assert.Valid(sprite, "Sprite not found:", szTextureName))
				{
					sr.sprite = sprite;

					oOverlay.transform.SetParent(transform);
					oOverlay.name = szTextureName;
					Vector3 v3OverlayPos = m_v3OverlayOffset;
					v3OverlayPos.z = fOffsetZ;
					oOverlay.transform.localPosition = v3OverlayPos;
					oOverlay.transform.localScale = new Vector3(0.343f, 0.343f, 1.0f);
				}
			}
		}
	}

	/// <summary>
	/// All four layers follow the same rule. A non-empty name creates the overlay once, applies the
	/// sprite and shows it, and head, face and hair also take their tint from CardData. An empty
	/// name hides an existing overlay but never destroys it.
	/// </summary>
	private void AddCharacterOverlays()
	{
		Assert.Valid(m_sCardFactory);

		string szBodyOverlay		= m_CardData.GetBodyOverlay();
		string szHeadOverlay		= m_CardData.GetHeadOverlay();
		string szFaceOverlay		= m_CardData.GetFaceOverlay();
		string szHairOverlay		= m_CardData.GetHairOverlay();

		if(szBodyOverlay.Length > 0)
		{
			if(m_oBodyOverlay == null)
				m_oBodyOverlay = m_sCardFactory.CreateCharacterSprite();

			SetOverlay(m_oBodyOverlay, szBodyOverlay, m_fBodyOffsetZ);
			m_oBodyOverlay.SetActive(true);
		}
		else if(m_oBodyOverlay)
		{
			m_oBodyOverlay.SetActive(false);
		}

		if(szHeadOverlay.Length > 0)
		{
			if(m_oHeadOverlay == null)
				m_oHeadOverlay = m_sCardFactory.CreateCharacterSprite();

			SetOverlay(m_oHeadOverlay, szHeadOverlay, m_fHeadOffsetZ);
			m_oHeadOverlay.GetComponent<SpriteRenderer>().color = m_CardData.GetHeadColour();
			m_oHeadOverlay.SetActive(true);
		}
		else if(m_oHeadOverlay)
		{
			m_oHeadOverlay.SetActive(false);
		}

		if(szFaceOverlay.Length > 0)
		{
			if(m_oFaceOverlay == null)
				m_oFaceOverlay = m_sCardFactory.CreateCharacterSprite();

			SetOverlay(m_oFaceOverlay, szFaceOverlay, m_fFaceOffsetZ);
			m_oFaceOverlay.GetComponent<SpriteRenderer>().color = m_CardData.GetFaceColour();
			m_oFaceOverlay.SetActive(true);
		}
		else if(m_oFaceOverlay)
		{
			m_oFaceOverlay.SetActive(false);
		}

		if(szHairOverlay.Length > 0)
		{
			if(m_oHairOverlay == null)
				m_oHairOverlay = m_sCardFactory.CreateCharacterSprite();

			SetOverlay(m_oHairOverlay, szHairOverlay, m_fHairOffsetZ);
			m_oHairOverlay.GetComponent<SpriteRenderer>().color = m_CardData.GetHairColour();
			m_oHairOverlay.SetActive(true);
		}
		else if(m_oHairOverlay)
		{
			m_oHairOverlay.SetActive(false);
		}
	}

	/// <summary>
	/// Only one status icon is shown, picked in this priority: demolishing, no power, upgrading,
	/// strike. For example, a card that is both demolishing and unpowered shows FX_Deconstruct.
	/// </summary>
	private void UpdateStatusImage()
	{
		Assert.Valid(m_sAssetManager);

		bool bDemolishing = m_CardData.GetDemolishing();
		bool bUpgrading = m_CardData.GetUpgrading();
		bool bNoPower = !m_CardData.GetPowerEnabled();
		bool bStriking = m_CardData.GetOnStrike();
		if(bDemolishing)
		{
			m_StatusImage.sprite = m_sAssetManager.GetSprite("FX_Deconstruct");
			m_StatusImage.gameObject.SetActive(true);
		}
		else if(bNoPower)
		{
			m_StatusImage.sprite = m_sAssetManager.GetSprite("FX_NoPower");
			m_StatusImage.gameObject.SetActive(true);
		}
		else if(bUpgrading)
		{
			m_StatusImage.sprite = m_sAssetManager.GetSprite("FX_Upgrade");
			m_StatusImage.gameObject.SetActive(true);
		}
		else if(bStriking)
		{
			m_StatusImage.sprite = m_sAssetManager.GetSprite("FX_Strike");
			m_StatusImage.gameObject.SetActive(true);
		}
		else
		{
			m_StatusImage.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// For a staffed card that is not an Attack card, the bar shows, in order of preference: repair
	/// of a treatable condition toward CardData.m_nRepairLabourRequired, unfinished build labour,
	/// or the timeout on a completed card. An unstaffed completed card with a timeout still shows
	/// its counter, passing 1 as the per-turn amount.
	/// </summary>
	private void UpdateProgressBar()
	{
		ECardType cardType = m_CardData.GetCardType();
		bool bComplete = m_CardData.GetComplete();
		int nTimeoutDelay = m_CardData.GetTimeoutDelay();
		int nTimeoutCounter = m_CardData.GetTimeoutCounter();

		if(m_sCardJob.GetWorkerCount() > 0 &&
			cardType != ECardType.Attack)
		{
			Condition treatableCondition = m_CardData.GetTreatableCondition();

			if(treatableCondition)
			{
				int nLabourPerTurn = m_sCardJob.CalculateLabourPerTurn();
				m_CardProgressBar.SetProgress(treatableCondition.m_nTotalLabour, CardData.m_nRepairLabourRequired, nLabourPerTurn);
				m_ProgressBar.gameObject.SetActive(true);
			}
			else if(!bComplete)
			{
				int nTotalLabour = m_CardData.GetLabourCost();
				int nLabourPerTurn = m_sCardJob.CalculateLabourPerTurn();
				int nCompletedLabour = m_CardData.GetCompletedLabour();
				m_CardProgressBar.SetProgress(nCompletedLabour, nTotalLabour, nLabourPerTurn);
				m_ProgressBar.gameObject.SetActive(true);
			}
			else if(nTimeoutDelay > 0)
			{
				int nLabourPerTurn = m_sCardJob.CalculateLabourPerTurn();
				int nCompletedLabour = m_CardData.GetCompletedLabour();
				// Example: counter 2, completed labour 1, delay 5 and labour per turn 3 give
				// SetProgress(3, 5, 4).
				m_CardProgressBar.SetProgress(nTimeoutCounter + nCompletedLabour, nTimeoutDelay, nLabourPerTurn + 1);
				m_ProgressBar.gameObject.SetActive(true);
			}
			else
			{
				m_ProgressBar.gameObject.SetActive(false);
			}
		}
		else if(bComplete && nTimeoutDelay > 0)
		{
			m_CardProgressBar.SetProgress(nTimeoutCounter, nTimeoutDelay, 1);
			m_ProgressBar.gameObject.SetActive(true);
		}
		else
		{
			m_ProgressBar.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Only Colonist and Attack cards show skill icons; every other type hides all slots each
	/// frame. Example with 2 skills, a maximum of 3 and 4 icons: icons 0 and 1 show the skills,
	/// icon 2 shows the empty icon only while hovered, and icon 3 stays hidden.
	/// </summary>
	private void UpdateSkillIcons()
	{
		Assert.Valid(m_sAssetManager);

		ECardType cardType = m_CardData.GetCardType();
		int nSkillCount = m_CardData.GetSkillCount();
		int nMaxSkillCount = m_CardData.GetMaxSkill();
		for(int i = 0; i < m_SkillIcon.Length; i++)
		{
			GameObject oSpriteHolder = m_SkillIcon[i].gameObject;
			switch(cardType)
			{
				case ECardType.Colonist:
				case ECardType.Attack:
				break;

				default:
					oSpriteHolder.SetActive(false);
				continue;
			}

			if(i < nSkillCount)
			{
				ESkill skill = m_CardData.GetSkillByIndex(i);
				string szIconName = StaticData.GetSkillIconName(skill);
				m_SkillIcon[i].sprite = m_sAssetManager.GetSprite(szIconName);
				oSpriteHolder.SetActive(true);
				m_SkillTooltips[i].m_szText = StaticData.GetSkillTooltip(skill);
			}
			else
			{
				string szIconName = StaticData.GetSkillIconName(ESkill.None);
				m_SkillIcon[i].sprite = m_sAssetManager.GetSprite(szIconName);
				oSpriteHolder.SetActive(i < nMaxSkillCount && m_bMouseHovering);
				m_SkillTooltips[i].m_szText = "";
			}
		}
	}

	/// <summary>
	/// Condition icons are shown for every card type and use the modified maximum for empty slots.
	/// A null condition inside the count leaves that slot as it was.
	/// </summary>
	private void UpdateConditionIcons()
	{
		Assert.Valid(m_sAssetManager);

		ECardType eCardType = m_CardData.GetCardType();
		int nConditionCount = m_CardData.GetConditionCount();
		int nMaxCondition = m_CardData.GetModifiedMaxConditions();

		for(int i = 0; i < m_ConditionIcon.Length; i++)
		{
			GameObject oSpriteHolder = m_ConditionIcon[i].gameObject;

			// An index below the count is treated as filled even if the condition is null.
			if(i < nConditionCount)
			{
				Condition condition = m_CardData.GetConditionByIndex(i);
				if(condition)
				{
					string szIconName = StaticData.GetConditionIconName(condition.m_eConditionType);
					m_ConditionIcon[i].sprite = m_sAssetManager.GetSprite(szIconName);
					oSpriteHolder.SetActive(true);
					m_ConditionTooltips[i].m_szText = StaticData.GetConditionTooltip(eCardType, condition.m_eConditionType);
				}
			}
			else
			{
				string szIconName = StaticData.GetConditionIconName(ECondition.None);
				m_ConditionIcon[i].sprite = m_sAssetManager.GetSprite(szIconName);
				oSpriteHolder.SetActive(i < nMaxCondition && m_bMouseHovering);
				m_ConditionTooltips[i].m_szText = "";
			}
		}
	}

	/// <summary>
	/// Centres the row on x = 0. The start is -offset × (slots / 2, truncated), shifted back half a
	/// step when the count is even. With 3 slots the positions are -0.25, 0 and 0.25; with 4 slots
	/// they are -0.375, -0.125, 0.125 and 0.375.
	/// </summary>
	private void UpdateWorkerIcons()
	{
		Assert.Valid(m_sAssetManager);

		int nMaxWorkerSlots = m_CardData.GetWorkersAllowed();
		float fStartPos = -m_fWorkerSlotOffset * (int)(nMaxWorkerSlots * 0.5f);
		if((nMaxWorkerSlots % 2) == 0)
		{
			// Move back slightly.
			fStartPos += m_fWorkerSlotOffset * 0.5f;
		}

		for(int i = 0; i < m_WorkerSlots.Length; i++)
		{
			GameObject oSpriteHolder = m_WorkerSlots[i].gameObject;
			// An occupied slot is shown whether or not the mouse is hovering or the index is
			// within the allowed count.
			if(m_sCardJob.GetWorkerByIndex(i) != null)
			{
				m_WorkerSlots[i].sprite = m_sAssetManager.GetSprite("Worker_Full");
				oSpriteHolder.SetActive(true);
			}
			else
			{
				m_WorkerSlots[i].sprite = m_sAssetManager.GetSprite("Worker_Empty");
				
				bool bShouldBeActive = (i < nMaxWorkerSlots && m_bMouseHovering);
				if(bShouldBeActive != oSpriteHolder.activeInHierarchy)
				{
					oSpriteHolder.SetActive(bShouldBeActive);
				}
			}

			Vector3 newPosition = m_WorkerSlots[i].transform.localPosition;
			newPosition.x = fStartPos + m_fWorkerSlotOffset * i;
			m_WorkerSlots[i].transform.localPosition = newPosition;
		}
	}
	
	/// <summary>
	/// Builds rich text: the bold display name, then a "Skills:" line and a "Conditions:" line of
	/// TextMesh Pro sprite tags. Each tag is named with the enum value's ToString name, so the
	/// sprite asset needs entries under those names.
	/// </summary>
	private void UpdateTooltip()
	{
		string szTooltipText = "<b>" + m_CardData.GetDisplayName() + "</b>";

		int nSkillCount = m_CardData.GetSkillCount();
		if(nSkillCount > 0)
		{
			 szTooltipText += "\nSkills: ";
		}

		for(int i = 0; i < nSkillCount; i++)
		{
			ESkill skill = m_CardData.GetSkillByIndex(i);
			szTooltipText +=  "<sprite name=\"" + skill + "\">";
		}

		int nConditionCount = m_CardData.GetConditionCount();
		if(nConditionCount > 0)
		{
			 szTooltipText += "\nConditions: ";
		}

		for(int i = 0; i < nConditionCount; i++)
		{
			Condition cond = m_CardData.GetConditionByIndex(i);
			szTooltipText +=  "<sprite name=\"" + cond.m_eConditionType + "\">";
		}

		m_sToolTip.m_szText = szTooltipText;
	}

	/// <summary>
	/// Must be called before this component's first Update, because Update reads the data without a
	/// null check.
	/// </summary>
	public void SetCardData(CardData cardData)
	{
		m_CardData = cardData;
	}

	public void ShowHighMorale()
	{
		m_FadeIcon.ShowHighMorale();
	}

	public void ShowLowMorale()
	{
		m_FadeIcon.ShowLowMorale();
	}

	public void ShowDeath()
	{
		m_FadeIcon.ShowDeath();
	}

	public void PlayAttackAnim(string szAnimName)
	{
		m_FadeIcon.PlayAttackAnim(szAnimName);
	}

	/// <summary>
	/// The hover flag decides whether empty skill, condition and worker slots are shown from the
	/// next Update on.
	/// </summary>
	public void SetMouseOver(bool bMouseOver)
	{
		m_bMouseHovering = bMouseOver;
		m_sGlowScript.SetMouseOver(m_bMouseHovering);
	}
}
