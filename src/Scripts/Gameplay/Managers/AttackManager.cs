using UnityEngine;
using System.Collections.Generic;
using ParhelionTools.Assertions;

// Manages attacks and tower combat.
public class AttackManager
{
	List<Battle> m_BattleList = new List<Battle>();                     // Resulting battles in the current turn.

    private ResourceManager m_ResourceManager;
    private CardManager m_CardManager;                                  // The card manager, for calculating attacks.
	private AttackCoundown m_sAttackCountdown;                          // UI class for displaying when the next attack will be.

	private int m_nAttackTurnCounter;                                   // Current game turn.
    private int m_nCurrentAttackDelay = 10;                             // The current number of turns between attacks.

	private int[] m_anAttackDelay = new int[11];		                // The number of turns until the next attack for each individual
									                                    // level of Threat, indexed by the Threat.
	private int[] m_anEasyAttacks = new int[11];	                    // Number of easy attacks at each level of Threat.

	private int[] m_anMediumAttacks = new int[11];	                    // Number of medium attacks at each level of Threat.

	private int[] m_anHardAttacks = new int[11];	                    // Number of hard attacks at each level of Threat.

	private bool m_bAttacksEnabled = true;                              // Whether enemies can attack.

    private static readonly int m_nBaseStrength = 1;                    // Base strength of defense or threat.
    private static readonly int m_nStrengthPerCombat = 2;               // Strength per combat of card.
    private static readonly int m_nHitChancePerStrength = 3;            // Increase in chance to hit per strength.
    private bool m_bDefaultsLoaded = false;

    /// <summary>
    /// Fallback values for each Threat level from 0 to GameRules.m_nMaxThreat, assuming the maximum
    /// is at most 10 because the arrays hold 11 entries. The delay uses integer division, so Threat
    /// 5 gives 6-(5/2)=4 turns. Each level gets one attack of each difficulty.
    /// </summary>
    public AttackManager()
    {
        for (int i=0; i<=GameRules.m_nMaxThreat; i++)
        {
            m_anAttackDelay[i] = 6-(i/2);
            m_anEasyAttacks[i] = 1;
            m_anMediumAttacks[i] = 1;
            m_anHardAttacks[i] = 1;
        }
    }

	// Called from GameManager.
	public void Init(AttackCoundown sCountdown)
	{
		m_sAttackCountdown = sCountdown;

        var gameManager = GameManager.GetInstance();

        m_ResourceManager = gameManager.GetResourceManager();
        m_CardManager = gameManager.GetCardManager();

        // The first delay comes from the current Threat surplus, so the resource manager must
        // already exist.
        CalculateAttackDelay();
	}

	public void Update()
	{
		// Update the countdown UI.
		if (m_sAttackCountdown)
		{
            int nThreat = m_ResourceManager.GetSurplus(EResource.Threat);

            if (nThreat < GameRules.m_nMinThreat)              nThreat = GameRules.m_nMinThreat;
			else if (nThreat > GameRules.m_nMaxThreat)		nThreat = GameRules.m_nMaxThreat;

			// Turns left before CheckForAttack fires. This reaches 0 on the attack turn and can be
			// -1 for the turn after, until the counter resets.
			int nTurnDiff = m_nCurrentAttackDelay - m_nAttackTurnCounter;

			// Update the flashing attack countdown icon.
			m_sAttackCountdown.SetAttackDelay(nTurnDiff, m_nCurrentAttackDelay);
		}
	}

    public void IncreaseTurnNumber()
    {
        // While attacks are disabled the countdown freezes rather than resets.
        if (m_bAttacksEnabled == false) return;

        m_nAttackTurnCounter += 1;
    }
    
    // Called from the ActionThreat state.
    public void CheckForAttack()
    {
        Assert.Valid(m_CardManager);

        // An attack starts only when the counter equals the delay exactly. If a setter lowers the
        // delay below the counter, the next check resets without attacking.
        if (m_nAttackTurnCounter == m_nCurrentAttackDelay)
        {
            m_CardManager.StartAttack(null);
        }

        if (m_nAttackTurnCounter > m_nCurrentAttackDelay)
        {
            m_nAttackTurnCounter = 0;
            // Threat is re-read only at the reset and in the setters, so Threat changes mid-cycle
            // don't move the pending attack.
            CalculateAttackDelay();
        }
    }

    void CalculateAttackDelay()
    {
        Assert.Valid(m_ResourceManager);

        int nThreat = m_ResourceManager.GetSurplus(EResource.Threat);

        // Clamp so the surplus can index the per-Threat tables. A surplus out of range uses the
        // nearest end.
        if (nThreat < GameRules.m_nMinThreat)              nThreat = GameRules.m_nMinThreat;
        else if (nThreat > GameRules.m_nMaxThreat)		nThreat = GameRules.m_nMaxThreat;
        
        m_nCurrentAttackDelay = m_anAttackDelay[nThreat];
    }

	/// <summary>
	/// Runs once, and later calls are ignored. Columns are Threat, delay, easy, medium, hard:
	/// higher Threat gives shorter delays and harder attacks.
	/// </summary>
	public void LoadDefaults()
	{
        if (m_bDefaultsLoaded)
            return;

		SetThreatScale( 0, 10, 1, 0, 0 );
		SetThreatScale( 1, 9, 2, 0, 0 );
		SetThreatScale( 2, 8, 2, 0, 0 );
		SetThreatScale( 3, 7, 3, 0, 0 );
		SetThreatScale( 4, 6, 2, 1, 0 );
		SetThreatScale( 5, 5, 2, 1, 0 );
		SetThreatScale( 6, 5, 1, 2, 0 );
		SetThreatScale( 7, 5, 1, 1, 1 );
		SetThreatScale( 8, 4, 0, 2, 1 );
		SetThreatScale( 9, 4, 0, 1, 2 );
		SetThreatScale( 10, 4, 0, 0, 3 );

        m_bDefaultsLoaded = true;
	}

	public void SetThreatScale( int nThreat, int nAttackDelay, int nEasyAttacks, int nMediumAttacks, int nHardAttacks )
	{
        // An out-of-range Threat changes nothing, but the current delay is still recomputed.
        if (nThreat >= GameRules.m_nMinThreat && nThreat <= GameRules.m_nMaxThreat)
        {
            m_anAttackDelay[nThreat] = nAttackDelay;

            m_anEasyAttacks[nThreat] = nEasyAttacks;
            m_anMediumAttacks[nThreat] = nMediumAttacks;
            m_anHardAttacks[nThreat] = nHardAttacks;
        }

        CalculateAttackDelay();
    }

	/// <summary>
	/// These setters do no range check, so nThreat must be a valid table index (0 to 10).
	/// </summary>
	public void SetAttackDelay( int nThreat, int nAttackDelay )
	{
		m_anAttackDelay[nThreat] = nAttackDelay;

        CalculateAttackDelay();
    }

	public void SetEasyAttacks( int nThreat, int nAttacks )
	{
		m_anEasyAttacks[nThreat] = nAttacks;
	}

	public void SetMediumAttacks( int nThreat, int nAttacks )
	{
		m_anMediumAttacks[nThreat] = nAttacks;
	}

	public void SetHardAttacks( int nThreat, int nAttacks )
	{
		m_anHardAttacks[nThreat] = nAttacks;
	}

	/// <summary>
	/// Counts use the Threat surplus at call time, clamped the same way as the delay.
	/// </summary>
	public int GetEasyAttacks()
	{
        Assert.Valid(m_ResourceManager);

        int surplus = m_ResourceManager.GetSurplus(EResource.Threat);

		if (surplus < GameRules.m_nMinThreat)
			surplus = GameRules.m_nMinThreat;
		else if (surplus > GameRules.m_nMaxThreat)
			surplus = GameRules.m_nMaxThreat;

		return m_anEasyAttacks[surplus];
	}

	public int GetMediumAttacks()
	{
        Assert.Valid(m_ResourceManager);

        int surplus = m_ResourceManager.GetSurplus(EResource.Threat);

        if (surplus < GameRules.m_nMinThreat)
			surplus = GameRules.m_nMinThreat;
		else if (surplus > GameRules.m_nMaxThreat)
			surplus = GameRules.m_nMaxThreat;
			
		return m_anMediumAttacks[surplus];
	}

	public int GetHardAttacks()
	{
        Assert.Valid(m_ResourceManager);

        int surplus = m_ResourceManager.GetSurplus(EResource.Threat);

        if (surplus < GameRules.m_nMinThreat)
			surplus = GameRules.m_nMinThreat;
		else if (surplus > GameRules.m_nMaxThreat)
			surplus = GameRules.m_nMaxThreat;
			
		return m_anHardAttacks[surplus];
	}

	public void SetAttackTimeVisible(bool bVisible)
	{
		m_sAttackCountdown.SetAttackDelayVisible(bVisible);
	}

	/// <summary>
	/// Strength is 1 + 2×Combat skill, plus Defence for the player's side or Threat for the
	/// enemy's. Example: an enemy with Combat 2 at Threat 3 has 1+4+3=8, and a player card with
	/// Combat 1 at Defence 4 has 1+2+4=7, so 8&gt;=7 deals 1 damage.
	/// </summary>
	public static CombatHit CalculateAttack( GameObject oAttacker, GameObject oDefender, int nTargetIndex, bool bPlayerAttack )
	{
        var resourceMan = GameManager.GetInstance().GetResourceManager();
        Assert.Valid(resourceMan);

        Card sAttack = oAttacker.GetComponent<Card>();
		Card sDefend = oDefender.GetComponent<Card>();

		CardData attackData = sAttack.GetCardData();
		CardData defendData = sDefend.GetCardData();

		// Get the number of combat skills for each card.
		int nAttackCardCombat = attackData.GetSkillTotal(ESkill.Combat);
		int nDefendCardCombat = defendData.GetSkillTotal(ESkill.Combat);

        int nThreat = resourceMan.GetSurplus(EResource.Threat);
        // Only Threat is clamped below; Defence is used as returned.
        int nDefence = resourceMan.GetSurplus(EResource.Defence);

        // Damage to deal.
        int nDamage = 0;

		// Avoid negative numbers.
		if (nThreat < GameRules.m_nMinThreat)
			nThreat = GameRules.m_nMinThreat;

		if (nThreat > GameRules.m_nMaxThreat)
			nThreat = GameRules.m_nMaxThreat;
		
		// Calculuate each side's strength. A player attack uses their defense and the opponents threat.
		// An enemy attack uses it's threat and the player's defense.
		int nAttackStrength = (m_nBaseStrength + nAttackCardCombat * m_nStrengthPerCombat);
		int nDefendStrength = (m_nBaseStrength + nDefendCardCombat * m_nStrengthPerCombat);

		// Factor in the matching resource strength.
		if (bPlayerAttack)
		{
			nAttackStrength += nDefence;
			nDefendStrength += nThreat;
		}
		else
		{
			nAttackStrength += nThreat;
			nDefendStrength += nDefence;
		}
		
		// Equal strengths means a hit.
		if (nAttackStrength >= nDefendStrength)
		{
			nDamage = 1;
		}

		// Determine whether a critical hit was made. The base chance of a critical hit is 50%, modified by the
		// difference in each side's strength.
		int nHitChance = 50 + (nAttackStrength - nDefendStrength) * m_nHitChancePerStrength;

		// Always allow a critical hit, however remote.
		if (nHitChance < 10)
			nHitChance = 10;

		// Roll the dice.
		int nRand = Rand.GetInt(0, 100);

		// This roll is independent of the strength check, so damage is 0, 1 or 2, and a weaker
		// side can still deal 1.
		if (nRand < nHitChance)
		{
			// Critical hit.
			nDamage += 1;
		}

		return new CombatHit
		{
			m_nTargetIndex = nTargetIndex,
			m_nDamageDealt = nDamage
		};
	}

	/// <summary>
	/// Buildings ignore strengths and resources: the attack deals 1 damage, or 2 when the attacker
	/// has 4 or more Combat skill.
	/// </summary>
	public static CombatHit CalculateAttackAgainstBuilding( GameObject oAttacker, GameObject oDefender, int nTargetIndex )
	{
		Card sAttack = oAttacker.GetComponent<Card>();
		CardData attackData = sAttack.GetCardData();

		int nDamage = 1;
		int combat = attackData.GetSkillTotal(ESkill.Combat);
		
		if (combat >= 4)
			nDamage = 2;

		return new CombatHit
		{
			m_nTargetIndex = nTargetIndex,
			m_nDamageDealt = nDamage
		};
	}

	/// <summary>
	/// The same list instance is returned every call and cleared at the start, so callers must not
	/// keep it across calls.
	/// </summary>
	public List<Battle> CalculateCombat()
	{
		// Clear past battles.
		m_BattleList.Clear();

		int attackers = m_CardManager.GetAttackCardCount();
		
		for( int i = 0; i < attackers; i++ )
		{
			// Get each attacker.
			GameObject oAttacker = m_CardManager.GetAttackCard(i); 
			
			// Occasionally this might be null.
		if( oAttacker )
		{
				// Create a new battle between the attackers and defenders on the table.
				// The General's card is always the first card in the play area. This is no longer a safe assumption,
                // due to card draw. The defender, if he exists at all, will be in the player play area.
				Battle newbattle = new Battle( m_CardManager, oAttacker );
				
				// Calculate the results.
				newbattle.CalculateResult();
				
				// Check for any existing battles.
				bool bShouldCreateNew = true;
				
				// Attackers sharing a first defender join the first matching battle with room
				// below GameRules.m_nMaxAttackers. Overflow starts another battle against the same
				// defender.
				for( int j = 0; j < m_BattleList.Count; j++ )
				{
					// Compare the defender.
					if( newbattle.m_aDefenders[ 0 ] == m_BattleList[ j ].m_aDefenders[ 0 ] )
				{
						// Found a matching battle, avoid merging too many attackers. Arbitrary number.
						if( m_BattleList[ j ].m_nAttackerCount < GameRules.m_nMaxAttackers )
						{
						m_BattleList[ j ].Merge( newbattle );
							
							bShouldCreateNew = false;
							break;
						}
						}
					}
					
				// We found no conflicts, add the new battle to the list.
				if( bShouldCreateNew )
				m_BattleList.Add( newbattle );
				}
			}
			
		// Return the list.
		return m_BattleList;
	}
	
	// Whether enemies can attack.
	public void SetAttacksEnabled( bool bEnabled )
	{
		// This only freezes the counter in IncreaseTurnNumber. CheckForAttack does not read this
		// flag.
		m_bAttacksEnabled = bEnabled;
	}
}
