using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

using ParhelionTools.Assertions;

// Combat Tray exposes all the variables needed to display combat at precise times. A timeline should
// be exported to this object. 
public class CombatTray : MonoBehaviour 
{
    /// <summary>
    /// Idle covers both fully shown and fully hidden. GetAnimating treats every other state as
    /// busy.
    /// </summary>
    public enum EVisibilityState
    {
        Idle = 0,
        Showing = 1,
        Hidding = 2
    }

    // PUBLIC
    public GameObject       m_oCombatCamera;     // Camera specific to the combat tray.
    public GameObject       m_oWall;             // The wall behind the cards in combat.
    public GameObject       m_oTurret;           // The turret behind cards, only for using projectiles from the top.

    public GameObject       m_oAttackAnimPrefab; // Attack animation to use.
    public GameObject       m_oDropShadowPrefab; // Prefab for drop shadows of cards.
    public Transform        m_tAnimationMarker;  // The center animation point.
    public TimelineAsset    m_TimelineShoot;     // The timeline for the projectile attack.
    public TimelineAsset    m_TimelineClaw;      // The timeline for the melee attack.
    public RuntimeAnimatorController m_ShootAnimation;  // The animation for the projectile's impact.
    public RuntimeAnimatorController m_ClawAnimation;   // The animation for a melee impact.

    // PRIVATE
    UIManager               m_sUIManager;       // Needed to update the visibility of the UI.
    CardFactory             m_sCardFactory;     // Needed to create dummy cards for combat.
    AssetManager            m_AssetManager;
    PlayableDirector        m_sDirector;        // The timeline director.

    /// <summary>
    /// Never reassigned, so the tray opens from and closes toward zero.
    /// </summary>
    Vector3                 m_v3StartPos = Vector3.zero;
    Vector3                 m_v3EndPos = Vector3.zero;
    Vector3                 m_v3EndScale = Vector3.zero;

    EVisibilityState        m_eState;           // Is the tray moving into or out of view?
	float                   m_fSpeed = 5.0f;    // Speed to change visibility.
    float                   m_fTime;            // Time lerp variable for moving into and out of view.
	
	float                   m_fAttackerOffsetY = 2.0f;  // Y-location for attackers.
	float                   m_fDefenderOffsetY = -2.0f; // Y-location for defenders.
	float                   m_fCardOffsetX = 1.5f;      // Spread of multiple attackers or defenders.
	float                   m_fBattleSpacing = 5.2f;    // Spread of battles.
	
	Vector3                 m_v3CardScale = new Vector3(1.2f, 1.2f, 1.0f);  // Overall scale of the cards in combat.
	
	SpriteRenderer          m_sWallSprite;      // Sprite for the wall in combat.
    SoundManager            m_sSoundManager;    // To play animation sounds.

    /// <summary>
    /// A slot is taken per shown hit and freed for reuse only in ShowCombat. One combat can show at
    /// most 27 effects; later ones are skipped.
    /// </summary>
    const int               m_nMaxAnimations = 27;  // Max number of simultaneous animations.
    GameObject[]            m_aAttackOverlays  = new GameObject[m_nMaxAnimations];   // Pool of overlays to play animations.
    Animator[]              m_aAttackAnimators = new Animator[m_nMaxAnimations];     // Pool of animators for each combat overlay.
    int                     m_nNextAnimIndex;   // Next free overlay.

    float m_fAnimOffsetX = 0.2f;                // Animation offset for battles.
    float m_fAnimOffsetY = -0.3f;               // Animation offset for battles.
    readonly float m_fAnimOffsetZ = -0.1f;      // Animation offset for battles.
    readonly float m_fCurveScale = 7.853982f;   // Scale factor for oscillating animations.
    Vector3 m_v3AnimOffset = Vector3.zero;      // Animation offset vector.

    /// <summary>
    /// Each later battle starts this many seconds behind the previous one. Start times are negative
    /// and count up toward the timeline.
    /// </summary>
    float m_fBattleDelay = 1.0f;                // Initial animation time for battles.
    float m_fAttackDelay = -0.5f;               // Initial animation time for attacks in battles.

    List<Battle> m_CombatResults;               // Battle results.

    /// <summary>
    /// m_v3EndPos is captured here, so the tray must sit at its shown position in the scene.
    /// </summary>
    void Awake()
    {
        // Cache the timeline director.
        m_sDirector = GetComponent<PlayableDirector>();

        // Cache the wall object.
        m_sWallSprite = m_oWall.GetComponent<SpriteRenderer>();

        // Cache the resting position and scale.
        m_v3EndPos = transform.position;
        m_v3EndScale = transform.localScale;

        // Hide the combat camera until combat is shown.
        m_oCombatCamera.SetActive(false);
    }

    void Start()
    {
        var gameManager = GameManager.GetInstance();

        m_sUIManager = UIManager.GetInstance();

        m_sCardFactory = gameManager.GetCardFactory();
        m_AssetManager = gameManager.GetAssetManager();

        m_sSoundManager = gameManager.GetSoundManager();

        // Build a pool of animation objects.
        for (int i=0; i<m_nMaxAnimations; i++)
        {
            m_aAttackOverlays[i] = Instantiate(m_oAttackAnimPrefab);
            m_aAttackAnimators[i] = m_aAttackOverlays[i].GetComponent<Animator>();

            m_aAttackOverlays[i].transform.parent = transform;
            m_aAttackOverlays[i].SetActive(false);
        }
    }

    void Update()
    {
        switch(m_eState)
        {
            case EVisibilityState.Showing:
            {
                // Move the tray to 1.0.
                m_fTime += Time.deltaTime * m_fSpeed;

                if (m_fTime >= 1.0f)
                {
                    // Open and resting.
                    m_fTime = 1.0f;
                    m_eState = EVisibilityState.Idle;
                }

                // Set the tray scale position based on the time value.
                transform.localPosition = Vector3.Lerp(m_v3StartPos, m_v3EndPos, m_fTime);
                transform.localScale = Vector3.Lerp(Vector3.zero, m_v3EndScale, m_fTime);

            }
            break;

            case EVisibilityState.Hidding:
            {
                // Advance the closing animation.
                m_fTime += Time.deltaTime * m_fSpeed;

                // Prevent the tray from moving past the closed positions.
                if (m_fTime >= 1.0f)
                {
                    // Close and resting.
                    m_fTime = 1.0f;
					
					// Reset the tray once it is hidden.
					ResetTray();
				}
				else
				{
					// Set the tray scale position based on the time value.
					transform.localPosition = Vector3.Lerp(m_v3EndPos, m_v3StartPos, m_fTime);
                    transform.localScale = Vector3.Lerp(m_v3EndScale, Vector3.zero, m_fTime);
                }
            }
            break;
        }

        // Deactivate finished attack animations.
        for (int i=0; i<m_nMaxAnimations; i++)
        {
            GameObject overlay = m_aAttackOverlays[i];

            if (overlay.activeInHierarchy == false)
                continue;

            // Overlays are returned to the tray so that destroying a dummy card doesn't destroy a
            // pooled overlay with it.
            if (m_aAttackAnimators[i].GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                overlay.SetActive(false);
                overlay.transform.parent = transform;
            }
        }
	}
	
	// Restore the tray after it has been hidden and remove the combat cards.
	void ResetTray()
	{
        m_oCombatCamera.SetActive(false);

        // Destroy all the dummy cards.
		DestroyCombatActors();
		
		// Stop any lingering animations.
		m_eState = EVisibilityState.Idle;
		
		// Cleared only after DestroyCombatActors has walked the list. AdvanceActors and
		// DestroyCombatActors need a new ShowCombat before running again.
		m_CombatResults = null;
		
		transform.localPosition = m_v3EndPos;
        transform.localScale = m_v3EndScale;
    }

	// Create dummy cards, which are cards that will play the animations without effecting the play area.
	void CreateCombatActors()
	{
		// Always offset the cards depending on how many battles, centering the cards on the tray.
		float fBattleOffsetX = -((m_CombatResults.Count-1) * m_fBattleSpacing * 0.5f);
		
		// For each battle to be fought...
		for (int i=0; i<m_CombatResults.Count; i++)
		{
			Battle battle = m_CombatResults[i];
			
			// Always offset the cards depending on how many attackers there are, making sure they are centered.
			float fAttackerOffsetX = -((battle.m_nAttackerCount-1) * m_fCardOffsetX * 0.5f);
			
			// Centred per battle. Three attackers start at -(2×1.5×0.5)=-1.5 and sit at -1.5, 0
			// and 1.5 around the battle offset.
			for (int j=0; j<battle.m_nAttackerCount; j++)
			{
				// Create a new dummy card based on the index.
                GameObject oAttackerCard = m_sCardFactory.CreateDummyCard(battle.m_aAttacker[j]);
				oAttackerCard.transform.parent = transform;
				
				// Offset slightly.
				battle.m_av3AttackerOffsets[j] = new Vector3(fBattleOffsetX+fAttackerOffsetX, m_fAttackerOffsetY, m_fAnimOffsetZ);
				// Stored on the battle because AdvanceActors rewrites the position from it every
				// frame.
				oAttackerCard.transform.position = battle.m_av3AttackerOffsets[j];
				oAttackerCard.transform.localScale = m_v3CardScale;
				oAttackerCard.SetLayer(LayerMask.NameToLayer("Combat"));

				// Example start time: the second battle (i=1), third card (j=2) starts at -0.5×2 -
				// 1×1.0 = -2.0 s.
				battle.m_aDummyAttackers[j] = oAttackerCard;
				
				// Delay the attack by the card's index.
				battle.m_afAttackerAnimTime[j] = (m_fAttackDelay * j) - (i * m_fBattleDelay);
				
				fAttackerOffsetX += m_fCardOffsetX;

                // The shadow is a child of the dummy, so it is destroyed with it.
                var shadow = Instantiate(m_oDropShadowPrefab);
                shadow.transform.SetParent(oAttackerCard.transform, false);
            }
			
			// Always offset the cards depending on how many defenders there are, making sure they are centered.
			float fDefenderOffsetX = -((battle.m_nDefenderCount-1) * m_fCardOffsetX * 0.5f);
			
			for (int j=0; j<battle.m_nDefenderCount; j++)
			{
				// Create a new dummy card based on the index.
                GameObject oDefenderCard = m_sCardFactory.CreateDummyCard(battle.m_aDefenders[j]);
				oDefenderCard.transform.parent = transform;
				
				// Offset slightly.
				battle.m_av3DefenderOffsets[j] = new Vector3(fBattleOffsetX+fDefenderOffsetX, m_fDefenderOffsetY, m_fAnimOffsetZ);
				oDefenderCard.transform.position = battle.m_av3DefenderOffsets[j];
				oDefenderCard.transform.localScale = m_v3CardScale;
                oDefenderCard.SetLayer(LayerMask.NameToLayer("Combat"));

                // Defenders get the same start times as attackers at the same index.
                battle.m_aDummyDefenders[j] = oDefenderCard;
				
				// Delay the attack by the card's index.
				battle.m_afDefenderAnimTime[j] = (m_fAttackDelay * j) - (i * m_fBattleDelay); 
				
				fDefenderOffsetX += m_fCardOffsetX;

                var shadow = Instantiate(m_oDropShadowPrefab);
                shadow.transform.SetParent(oDefenderCard.transform, false);
            }
			
			// Move the battle offset to the right.
			fBattleOffsetX += m_fBattleSpacing;
		}
	}
	
	// Destroy all dummy cards.
	void DestroyCombatActors()
	{
        // Deactivate all animations.
        for (int i=0; i<m_nMaxAnimations; i++)
        {
            GameObject overlay = m_aAttackOverlays[i];

            // Overlays may still be children of dummies about to be destroyed. Reparenting first
            // keeps them in the pool.
            if (overlay.activeInHierarchy)
            {
                overlay.SetActive(false);
                overlay.transform.parent = transform;
            }
        }

        // Destroy all battle objects.
        foreach( Battle oBattle in m_CombatResults )
		{
			// Destroy attacker dummy objects.
			for (int i=0; i<oBattle.m_nAttackerCount; i++)
			{
				// Nulled so the battle no longer refers to the destroyed dummy.
				Destroy( oBattle.m_aDummyAttackers[i] );
				oBattle.m_aDummyAttackers[i] = null;
			}
			
			// Destroy defender dummy objects.
			for( int i=0; i<oBattle.m_nDefenderCount; i++ )
			{
				Destroy( oBattle.m_aDummyDefenders[i] );
				oBattle.m_aDummyDefenders[i] = null;
			}
        }
    }
	
	// Start the entrance animation, create all the combat actors.
	public void ShowCombat(List<Battle> results)
	{
		// Must be set before CreateCombatActors, which reads it. The scale starts at zero and
		// grows in Update.
		m_CombatResults = results;
        CreateCombatActors();

        transform.localScale = Vector3.zero;

        m_oCombatCamera.SetActive(true);
        m_eState = EVisibilityState.Showing;
        m_fTime = 0.0f;

        // Frees the whole overlay pool for this combat.
        m_nNextAnimIndex = 0;

        m_sUIManager.SetUIVisible(false);
    }

	// Start the exit animation.
	public void HideCombat()
	{
		// Close out the tray.
        m_eState = EVisibilityState.Hidding;
        m_fTime = 0.0f;
		
		m_sUIManager.SetUIVisible(true);
	}
	
	// Whether the tray is animating.
	public bool GetAnimating()
	{
		return m_eState != EVisibilityState.Idle;
	}
	
	public void SetWall(string szWallSprite)
	{
		// An empty name hides the wall. A name with no matching sprite leaves the current sprite
		// and visibility unchanged.
		if (szWallSprite.Length > 0)
		{
			Sprite sprWall = m_AssetManager.GetSprite(szWallSprite);
			
			if (sprWall)
			{
				m_sWallSprite.sprite = sprWall;
				m_oWall.SetActive(true);
			}
		}
		else
		{
			m_oWall.SetActive(false);
		}
	}
	
	public void SetTurretVisible(bool bVisible)
	{
		m_oTurret.SetActive(bVisible);
	}

    string GetAttackAnimName(GameObject oActor)
    {
        return oActor.GetComponent<Card>().GetCardData().GetAttackAnimName();
    }

    string GetAttackSound(GameObject oActor)
    {
        return oActor.GetComponent<Card>().GetCardData().GetAttackSound();
    }

    TimelineAsset GetTimeline(GameObject oActor)
    {
        string szAnimName = GetAttackAnimName(oActor);

        // Only "AttackClaw" selects the melee timeline; every other name uses the projectile one.
        if (szAnimName == "AttackClaw")
            return m_TimelineClaw;

        return m_TimelineShoot;
    }

    RuntimeAnimatorController GetAnimation(string szAnimName)
    {
        if (szAnimName == "AttackClaw")
            return m_ClawAnimation;

        return m_ShootAnimation;
    }

	// Step all the actors forward in the timeline.
	public bool AdvanceActors()
	{
		// Our exit case is when the timelines are done.
		bool bIsDone = true;

        // For all battles...
		foreach( Battle oBattle in m_CombatResults )
		{
			for( int i = 0; i < oBattle.m_nAttackerCount; i++ )
			{
				// UpdateAnimation must run before CheckForAttack for each actor. Both use the one
				// shared director, and the check reads whichever timeline was assigned last.
				GameObject oActor = oBattle.m_aDummyAttackers[i];
				
				// Time is advanced first so the same window is used for both the evaluation and
				// the marker check.
				float currentTime = oBattle.m_afAttackerAnimTime[i];
                float newTime = currentTime + Time.deltaTime;
				oBattle.m_afAttackerAnimTime[i] = newTime;
				
				// Step the timeline forward.
				if (UpdateAnimation( oActor, currentTime, newTime ) == false)
					bIsDone = false;

				// Check for the attack flag.
				if (CheckForAttack( currentTime, newTime ))
				{
					// Damage the defender.
					ProcessAttack( oBattle, i, true );
				}

                // Manually offset the attacker because we modified it's oiriginal position to offset the battles.
                oActor.transform.position = oBattle.m_av3AttackerOffsets[i] - m_tAnimationMarker.transform.position;
            }
			
			// Only let the defenders attack back if blocked.
			if (oBattle.m_bAttackBlocked)
			{
				// When the attack is not blocked, defender times don't advance and don't affect
				// bIsDone.
				for( int i = 0; i < oBattle.m_nDefenderCount; i++ )
				{
					GameObject oActor = oBattle.m_aDummyDefenders[i];
					
					float currentTime = oBattle.m_afDefenderAnimTime[i];
                    float newTime = currentTime + Time.deltaTime;
					oBattle.m_afDefenderAnimTime[i] = newTime;
					
					// Step the timeline forward.
					if (UpdateAnimation( oActor, currentTime, newTime ) == false)
						bIsDone = false;

					// Check for the attack flag.
					if (CheckForAttack( currentTime, newTime ))
					{
						// Damage the attacker.
						ProcessAttack( oBattle, i, false );
					}

                    // Manually offset the defender because we modified it's oiriginal position to offset the battles.
                    oActor.transform.position = oBattle.m_av3DefenderOffsets[i] + m_tAnimationMarker.transform.position;
				}
			}
		}

        // True only when every advanced actor's new time has reached its timeline's duration.
        return bIsDone;
    }
	
	// Update the animation on the dummy card.
	public bool UpdateAnimation( GameObject oActor, float fPrevTime, float fNewTime )
	{
        // Setting the time and calling Evaluate poses the dummy at that moment. Negative start
        // times fall before the timeline begins.
        m_sDirector.playableAsset = GetTimeline(oActor);

        // Animation needs to be in beginning, not post last animation.
        m_sDirector.time = fNewTime;
        m_sDirector.Evaluate();
		
		return fNewTime >= m_sDirector.duration;
    }

	// Check for the attack flag.
	public bool CheckForAttack( float fPrevTime, float fNewTime )
	{
        var timelineAsset = (TimelineAsset)m_sDirector.playableAsset;
        var markerTrack = timelineAsset.markerTrack;

        foreach (var iMarker in markerTrack.GetMarkers())
        {
            var marker = (Marker)iMarker;

            // The window is half-open, so a marker on a frame boundary fires once, not twice.
            if (marker.time >= fPrevTime && marker.time < fNewTime)
            {
                return true;
            }
        }

        return false;
	}

	// Damage the target.
	public void ProcessAttack( Battle battle, int nActiveIndex, bool bIsAttacker )
	{
		GameObject oActor = null;
		GameObject oTarget = null;
		CombatHit oData = null;
		int totalAttacks = 0;

		// Save pointers based on attacker flag.
		if (bIsAttacker)
		{
			totalAttacks = battle.m_nAttackerCount;
			oActor = battle.m_aDummyAttackers[nActiveIndex];
			oData = battle.m_aAttackerHits[nActiveIndex];
			
			// A null hit leaves no target, so there is no animation, sound or damage.
			if (oData != null)
				oTarget = battle.m_aDummyDefenders[oData.m_nTargetIndex];
		}
		else
		{
			totalAttacks = battle.m_nDefenderCount;
			oActor = battle.m_aDummyDefenders[nActiveIndex];
			oData = battle.m_aDefenderHits[nActiveIndex];
			
			if (oData != null)
				oTarget = battle.m_aDummyAttackers[oData.m_nTargetIndex];
		}
		
		// Play the animation.
		if (oTarget)
		{
			string szAttackAnimName = GetAttackAnimName(oActor);

            PlayAnimation(nActiveIndex, totalAttacks, oTarget, szAttackAnimName);
			
			// Play the attack sound.
			{
				string szAttackSound = GetAttackSound(oActor);
				m_sSoundManager.PlaySound(szAttackSound, ESoundType.Combat);
			}
			
			// Apply damage to the target card.
			var card = oTarget.GetComponent<Card>();
			var cardData = card.GetCardData();

			// Zero damage still plays the animation and sound.
			for (int i=0; i<oData.m_nDamageDealt; i++)
			{
				cardData.AddCondition(ECondition.Damage);
			}
		}
    }

    void PlayAnimation(int nActiveIndex, int nTotalAttacks, GameObject oTarget, string szAnimName)
    {
        // When the pool is exhausted only the effect is skipped. Sound and damage still apply in
        // ProcessAttack.
        if (Assert.True(m_nNextAnimIndex < m_aAttackOverlays.Length, "CombatTray ran out of animations.") == false)
            return;

        if (oTarget == null)
            return;

        var animFX = m_aAttackOverlays[m_nNextAnimIndex];
        var animFXAnimator = m_aAttackAnimators[m_nNextAnimIndex];

        animFX.SetActive(true);

        animFXAnimator.runtimeAnimatorController = GetAnimation(szAnimName);
        animFXAnimator.Play("Attack");

        // use X, Y to offset the position of the hit effect.
        m_v3AnimOffset.x = -((nTotalAttacks - 1) * m_fAnimOffsetX * 0.5f) + (m_fAnimOffsetX * nActiveIndex);
        switch (nTotalAttacks)
        {
            case 2:
                m_v3AnimOffset.y = 0.15f + (m_fAnimOffsetY * nActiveIndex);
                break;
            case 3:
                m_v3AnimOffset.y = m_fAnimOffsetY + (Mathf.Sin(m_v3AnimOffset.x * m_fCurveScale + Mathf.PI * 0.5f) * 0.5f);
                break;
            default:
                m_v3AnimOffset.y = 0.0f;
                break;
        }
        m_v3AnimOffset.z = m_fAnimOffsetZ;

        // Parented so the effect follows the target. Update or DestroyCombatActors returns it to
        // the tray before reuse.
        animFX.transform.parent = oTarget.transform;
        animFX.transform.localPosition = m_v3AnimOffset;

        m_nNextAnimIndex++;
    }
}
