/*
 * CombatHit records the result of one attack. Battle collects one attacker card and its defenders,
 * computes hits through AttackManager, and can absorb attackers from other battles. When the
 * attacker card has workers, those workers defend and the attack counts as blocked. Otherwise a
 * random building is targeted, falling back to a random colonist.
 */
using UnityEngine;

public class CombatHit
{
    public int  m_nTargetIndex;
    public int  m_nDamageDealt;
};

public class Battle
{
    /// <summary>
    /// These are fixed-size arrays; m_nAttackerCount and m_nDefenderCount say how many entries are
    /// in use.
    /// </summary>
    public GameObject[] m_aAttacker = new GameObject[GameRules.m_nMaxAttackers];

    public GameObject[] m_aDefenders = new GameObject[GameRules.m_nMaxWorkers];
    
    public GameObject[] m_aDummyAttackers = new GameObject[GameRules.m_nMaxAttackers];
    
    public GameObject[] m_aDummyDefenders = new GameObject[GameRules.m_nMaxWorkers];
    
    public Vector3[] m_av3AttackerOffsets = new Vector3[GameRules.m_nMaxAttackers];

    public Vector3[] m_av3DefenderOffsets = new Vector3[GameRules.m_nMaxWorkers];

    public int m_nAttackerCount;
    public int m_nDefenderCount;

    public float[] m_afAttackerAnimTime = new float[GameRules.m_nMaxAttackers];
    public float[] m_afDefenderAnimTime = new float[GameRules.m_nMaxWorkers];

    public CombatHit[]	m_aAttackerHits = new CombatHit[GameRules.m_nMaxAttackers];
    public CombatHit[]	m_aDefenderHits = new CombatHit[GameRules.m_nMaxWorkers];
    /// <summary>
    /// True means the attacker fights people (workers or a colonist) and hits are exchanged; false
    /// means it strikes a building.
    /// </summary>
    public bool        m_bAttackBlocked;

    public Battle(CardManager cardManager, GameObject oAttacker)
    {
        m_aAttacker[0] = oAttacker;
        m_nAttackerCount = 1;
        m_nDefenderCount = 0;

        CardJob cardJob = oAttacker.GetComponent<CardJob>();

        if(cardJob.GetWorkerCount() > 0)
        {
            for(int i = 0; i < GameRules.m_nMaxWorkers; i++)
            {
                GameObject oWorker = cardJob.GetWorkerByIndex(i);
                if(oWorker)
                {
                    m_aDefenders[m_nDefenderCount] = oWorker;
                    m_nDefenderCount++;
                }
            }
            // Blocked by the Workers.
            m_bAttackBlocked = true;
        }
        else
        {
            // Attack either a random defence, or a random person.
            m_aDefenders[0] = cardManager.GetRandomBuilding();
            if(!m_aDefenders[0])
            {
                m_aDefenders[0] = cardManager.GetRandomColonist();
                m_bAttackBlocked = true; // Couldn't find a building, attacked a person instead.
            }
            // If neither a building nor a colonist is found, the defender count stays 0.
            if(m_aDefenders[0])
            {
                m_nDefenderCount = 1;
            }
        }
    }

    /// <summary>
    /// An unblocked attack makes one hit on the building, with no hit back. A blocked attack hits
    /// one random defender, and each defender then hits the attacker.
    /// </summary>
    public void CalculateResult()
    {
        if(!m_bAttackBlocked)
        {
            m_aAttackerHits[0] = AttackManager.CalculateAttackAgainstBuilding(m_aAttacker[0], m_aDefenders[0], 0);
        }
        else
        {
            // The chosen index is also stored in the hit as its target index.
            int nDefenderTarget = Rand.GetInt(0, m_nDefenderCount);

            m_aAttackerHits[0] = AttackManager.CalculateAttack(m_aAttacker[0], m_aDefenders[nDefenderTarget], nDefenderTarget, false);

            for(int i = 0; i < m_nDefenderCount; i++)
            {
                m_aDefenderHits[i] = AttackManager.CalculateAttack(m_aDefenders[i], m_aAttacker[0], 0, true);
            }
        }
    }

    /// <summary>
    /// Takes only the other battle's first attacker and its hit, so the other battle's
    /// CalculateResult should run first. The other battle's defenders and defender hits are not
    /// copied.
    /// </summary>
    public void Merge(Battle other)
    {
        m_aAttacker[m_nAttackerCount] = other.m_aAttacker[0];
        m_aAttackerHits[m_nAttackerCount] = other.m_aAttackerHits[0];
        m_nAttackerCount++;
    }
}
