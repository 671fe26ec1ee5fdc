using UnityEngine;

public class CombatHit
{
    public int  m_nTargetIndex;
    public int  m_nDamageDealt;
};

public class Battle
{
    public GameObject[] m_aAttacker = new GameObject[3];

    public GameObject[] m_aDefenders = new GameObject[3];
    
    public GameObject[] m_aDummyAttackers = new GameObject[3];
    
    public GameObject[] m_aDummyDefenders = new GameObject[3];
    
    public Vector3[] m_av3AttackerOffsets = new Vector3[3];

    public Vector3[] m_av3DefenderOffsets = new Vector3[3];

    public int m_nAttackerCount;
    public int m_nDefenderCount;

    public float[] m_afAttackerAnimTime = new float[3];
    public float[] m_afDefenderAnimTime = new float[3];

    public CombatHit[]	m_aAttackerHits = new CombatHit[3];
    public CombatHit[]	m_aDefenderHits = new CombatHit[3];
    public bool        m_bAttackBlocked;

    public Battle(CardManager cardManager, GameObject oAttacker)
    {
        m_aAttacker[0] = oAttacker;
        m_nAttackerCount = 1;
        m_nDefenderCount = 0;

        CardJob cardJob = oAttacker.GetComponent<CardJob>();

        if(cardJob.GetWorkerCount() > 0)
        {
            for(int i = 0; i < 3; i++)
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
            if(m_aDefenders[0])
            {
                m_nDefenderCount = 1;
            }
        }
    }

    public void CalculateResult()
    {
        if(!m_bAttackBlocked)
        {
            CombatHit attackHit = AttackManager.CalculateAttackAgainstBuilding(m_aAttacker[0], m_aDefenders[0], 0);
            m_aAttackerHits[0] = attackHit;
        }
        else
        {
            int nDefenderTarget = Rand.GetInt(0, m_nDefenderCount);

            CombatHit attackHit = AttackManager.CalculateAttack(m_aAttacker[0], m_aDefenders[nDefenderTarget], nDefenderTarget, false);
            m_aAttackerHits[0] = attackHit;

            for(int i = 0; i < m_nDefenderCount; i++)
            {
                CombatHit defendHit = AttackManager.CalculateAttack(m_aDefenders[i], m_aAttacker[0], 0, true);
                m_aDefenderHits[i] = defendHit;
            }
        }
    }

    public void Merge(Battle other)
    {
        m_aAttacker[m_nAttackerCount] = other.m_aAttacker[0];
        m_aAttackerHits[m_nAttackerCount] = other.m_aAttackerHits[0];
        m_nAttackerCount++;
    }
}
