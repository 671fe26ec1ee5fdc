/*
 * Manages the colonist cards assigned as workers to a job card and turns their work into progress.
 * Workers sit in a fixed array of slots and are re-parented under the job card. Every frame they
 * are laid out in a row below it, and their summed skills are written into the job's card data.
 * ProcessWorkers adds morale-adjusted labour to a treatable condition or to the job itself.
 * UpdateState then sells, upgrades or completes the card and flags whether workers must go;
 * CheckForWorkerEjection acts on that flag in a later call.
 */
using ParhelionTools.Assertions;
using UnityEngine;
using UnityEngine.EventSystems;

public class CardJob : MonoBehaviour
{
    private CardManager     m_sCardManager;
    private LocationManager m_sLocationManager;
    private Card            m_sCard;
    private Table           m_sTable;
    BoxCollider             m_Collider      = null;

    /// <summary>
    /// Number of occupied slots in m_aWorkerList. AddWorker, RemoveWorker and RemoveAllWorkers keep
    /// it in step with the array.
    /// </summary>
    private int             m_nWorkerCount  = 0;
    /// <summary>
    /// Empty slots are null, and a worker keeps its slot index until removed, which also fixes its
    /// x position.
    /// </summary>
    private GameObject[]    m_aWorkerList   = new GameObject[GameRules.m_nMaxWorkers];

    /// <summary>
    /// Set by UpdateState when the job allows no workers; cleared once CheckForWorkerEjection has
    /// removed them.
    /// </summary>
    private bool            m_bEjectWorkersPending = false;

    /// <summary>
    /// Layout of assigned workers: uniform scale, horizontal spacing, a multiple of the collider's
    /// vertical extent below the centre, and a local z offset.
    /// </summary>
    private const float     m_fWorkerScale = 0.2f;
    private const float     m_fWorkerOffsetX = 0.25f;
    private const float     m_fWorkerOffsetY = 1.0f;
    private const float     m_fWorkerOffsetZ = -0.3f;

    /// <summary>
    /// The job card this card is currently working on, or null. A job's AddWorker sets it, and
    /// RemoveWorker or RemoveAllWorkers clear it.
    /// </summary>
    private GameObject      m_oWorkProject  = null;
    private CardData        m_CardData = null;

    // Use this for initialization
    void Awake()
    {
        GameManager sGameManager    = GameManager.GetInstance();

        m_sCardManager      = sGameManager.GetCardManager();
        m_sLocationManager  = sGameManager.GetLocationManager();
        m_sTable            = sGameManager.GetTable();
        m_sCard             = GetComponent<Card>();
        m_Collider          = GetComponent<BoxCollider>();

        for (int i = 0; i < m_aWorkerList.Length; i++)
        {
            m_aWorkerList[i] = null;
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
        // UpdateWorkers reads m_CardData, so SetCardData has to be called before this component's
        // first frame.
        UpdateWorkers();
    }

    public void SetCardData(CardData cardData)
    {
        m_CardData = cardData;
    }

    public CardData GetCardData()
    {
        return m_CardData;
    }

    private void UpdateWorkers()
    {
        int engineering = 0;
        int research = 0;
        int combat = 0;

        int nMaxWorkers = m_CardData.GetWorkersAllowed();
        // Centres the row. The start is minus the spacing times half the allowed count rounded
        // down, moved right half a spacing for even counts. With 4 allowed: -0.5 + 0.125 = -0.375,
        // giving slots at -0.375, -0.125, 0.125, 0.375. With 3, the slots are -0.25, 0, 0.25.
        float fWorkerOffsetX = -m_fWorkerOffsetX * (int)(nMaxWorkers * 0.5f);

        if (nMaxWorkers % 2 == 0)
            fWorkerOffsetX += (m_fWorkerOffsetX * 0.5f);

        for (int workerIdx = 0; workerIdx < m_aWorkerList.Length; ++workerIdx)
        {
            GameObject worker = m_aWorkerList[workerIdx];

            if (worker == null)
                continue;

            CardData workerData = worker.GetComponent<Card>().GetCardData();

            engineering += workerData.GetSkillTotal(ESkill.Engineering);
            research += workerData.GetSkillTotal(ESkill.Research);
            combat += workerData.GetSkillTotal(ESkill.Combat);

            // Scale the worker down when assigned
            worker.transform.localScale = new Vector3(m_fWorkerScale, m_fWorkerScale, m_fWorkerScale);
            
            Vector3 v3WorkerOffset = m_Collider.bounds.extents;

            // x comes from the slot index, not the worker's rank, so an empty slot leaves a
            // visible gap.
            float offsetX = fWorkerOffsetX + (m_fWorkerOffsetX * workerIdx);
            
            worker.transform.localPosition = new Vector3(offsetX, -v3WorkerOffset.y * m_fWorkerOffsetY, m_fWorkerOffsetZ);
        }

        // Totals are overwritten, not added, so the data always matches the current workers; with
        // none, all three become 0.
        m_CardData.SetCurrentWorkerSkills(ESkill.Engineering, engineering);
        m_CardData.SetCurrentWorkerSkills(ESkill.Research, research);
        m_CardData.SetCurrentWorkerSkills(ESkill.Combat, combat);
    }

    /// <summary>
    /// Rejects in order: a non-colonist card, this card working on another project itself, a
    /// candidate with workers of its own, and a candidate on strike. After those checks, it allows
    /// the worker only while the count is below GetWorkersAllowed.
    /// </summary>
    public bool IsWorkerAllowed(GameObject oNewWorker)
    {
        Assert.Valid(m_sCardManager);

        Card sCard = oNewWorker.GetComponent<Card>();
        CardJob sCardJob = sCard.GetComponent<CardJob>();

        // only colonists can do jobs
        if (sCard.GetCardData().GetCardType() != ECardType.Colonist)
        {
            return false;
        }

        // if is currently a worker on a delivery job, do not remove
        if (m_oWorkProject)
        {
            return false;
        }

        // colonist can only be a worker on one construction project at a time
        if (sCardJob.GetWorkerCount() > 0)
        {
            return  false;
        }

        // colonist on strike cannot do work
        if (m_sCardManager.GetIsCardOnStrike(oNewWorker))
        {
            return false;
        }

        // does this job have a free worker slot?
        if (GetWorkerCount() < m_CardData.GetWorkersAllowed())
        {
            return true;
        }
    
        return false;
    }

    /// <summary>
    /// The result only tells whether the card has a CardJob. The worker is parented and linked
    /// before the slot scan, and it is stored and counted only if a null slot is found.
    /// </summary>
    public bool AddWorker(GameObject oWorker)
    {
        CardJob sCardJob = oWorker.GetComponent<CardJob>();

        // only card with jobs are... errrr jobs (researchers, engineers, etc)
        if (sCardJob == null)
        {
            return false;
        }

        // card now lives as a child of this card
        oWorker.transform.parent = transform;
        sCardJob.SetWorkProject(gameObject);

        // place worker in an open slot
        for (int i = 0; i < m_aWorkerList.Length; i++)
        {
            if (m_aWorkerList[i] == null)
            {
                m_aWorkerList[i] = oWorker;
                m_nWorkerCount++;
                break;
            }
        }

        return true;
    }

    /// <summary>
    /// The count drops only if the worker is found in a slot. With bDraggedOff the worker stays
    /// where it was dropped. Otherwise it goes to the nearest empty spot the location manager finds
    /// one card height below the job, and sprites there are cleared.
    /// </summary>
    public void RemoveWorker(GameObject oWorker, bool bDraggedOff = false)
    {
        // remove worker from the job by scanning the list
        for (int i = 0; i < m_aWorkerList.Length; i++)
        {
            if (m_aWorkerList[i] == oWorker)
            {
                m_aWorkerList[i] = null;
                m_nWorkerCount--;
                break;
            }
        }

        oWorker.transform.localScale = new Vector3(1f, 1f, 1f);

        // unparent from this card
        oWorker.transform.parent = null;

        // set back to position above job card, find a free spot
        if (bDraggedOff == false)
        {
            Vector3 v3WorkerPos = transform.position;
            v3WorkerPos.y -= GameRules.m_fCardHeight;
            oWorker.transform.position = m_sLocationManager.FindEmptyPosition(v3WorkerPos);

            m_sTable.ClearSpritesAtPos(oWorker.transform.position);
        }
        
        CardJob sWorkerCardJob = oWorker.GetComponent<CardJob>();

        if (sWorkerCardJob)
        {
            sWorkerCardJob.SetWorkProject(null);
        }
    }

    /// <summary>
    /// Does the same release as RemoveWorker without bDraggedOff for every occupied slot, then
    /// zeroes the count outright.
    /// </summary>
    public void RemoveAllWorkers()
    {
        Assert.Valid(m_sLocationManager);

        // remove worker from the job by scanning the list
        for (int i = 0; i < m_aWorkerList.Length; ++i)
        {
            GameObject oWorker = m_aWorkerList[i];

            if (oWorker != null)
            {
                oWorker.transform.localScale = new Vector3(1f, 1f, 1f);

                // unparent from this card
                oWorker.transform.parent = null;

                // set back to position above job card, find a free spot
                Vector3 v3WorkerPos = transform.position;
                v3WorkerPos.y -= GameRules.m_fCardHeight;
                oWorker.transform.position = m_sLocationManager.FindEmptyPosition(v3WorkerPos);
                m_sTable.ClearSpritesAtPos(oWorker.transform.position);

                CardJob sWorkerCardJob = oWorker.GetComponent<CardJob>();

                if (sWorkerCardJob)
                {
                    sWorkerCardJob.SetWorkProject(null);
                }

                m_aWorkerList[i] = null;
            }
        }

        m_nWorkerCount = 0;
    }

    public void SetWorkProject(GameObject oProject)
    {
        m_oWorkProject = oProject;
    }

    public GameObject GetWorkProject()
    {
        return m_oWorkProject;
    }

    public bool GetIsWorker()
    {
        return (m_oWorkProject != null);
    }

	/// <summary>
	/// Sums what each worker's data reports for this job's card type; workers without a Card
	/// component add nothing.
	/// </summary>
	public int CalculateLabourPerTurn()
    {
        int nCompletedLabour = 0;

        foreach (GameObject worker in m_aWorkerList)
        {
            if (worker == null)
                continue;

            Card card = worker.GetComponent<Card>();

            if (card != null)
            {
                int nLabourProduced = card.GetCardData().GetLabourProduced(m_CardData.GetCardType());

                nCompletedLabour += nLabourProduced;
            }
        }

        return nCompletedLabour;
    }

    /// <summary>
    /// Keeps running skill totals across worked turns for the end-of-job bonus. Each worked call
    /// adds the current workers' skills to the stored totals and increments turns worked. For
    /// example, a stored 3 plus workers bringing 2 gives 5. Once the job is complete, the totals
    /// are reset instead.
    /// </summary>
    private void CalculateTotalWorkerSkills(bool bBeingWorked)
    {
        // all work is done, reset total worker skill count
        if (m_CardData.GetComplete())
        {
            m_CardData.ResetTotalWorkerSkills();
            return;
        }

        // track total skills so we can multiply by turns worked
        if (bBeingWorked)
        {
            int[] skilltotals = new int[(int)ESkill.Count - 1];

            for (int i = 0; i < m_aWorkerList.Length; i++)
            {
                GameObject worker = m_aWorkerList[i];

                if (worker == null)
                    continue;

                CardData workerData = worker.GetComponent<Card>().GetCardData();

                for (int j = 0; j < (int)ESkill.Count - 1; ++j)
                {
                    skilltotals[j] += workerData.GetSkillTotal((ESkill)j);
                }
            }

            for (int i = 0; i < (int)ESkill.Count - 1; ++i)
            {
                skilltotals[i] += m_CardData.GetTotalWorkerSkills((ESkill)i);

                // update total so we can multiply by turns worked
                m_CardData.SetTotalWorkerSkills((ESkill)i, skilltotals[i]);
            }

            int nTurnsWorked = m_CardData.GetTurnsWorked();
            nTurnsWorked++;
            m_CardData.SetTurnsWorked(nTurnsWorked);
        }

    }

    public void ProcessWorkers()
    {
        // attack cards dont process labour
        if (m_CardData.GetCardType() == ECardType.Attack)
        {
            return;
        }

        Condition cond = m_CardData.GetTreatableCondition();
        int completedLabour = m_CardData.GetCompletedLabour();
        int labourPerTurn = CalculateLabourPerTurn();

        // Morale is checked only when some labour is produced. High doubles it and low halves it
        // with integer division, so 5 becomes 10 or 2, and 1 becomes 0 at low morale.
        if( m_CardData.GetCardType() != ECardType.Attack && labourPerTurn > 0 )
        {
            EMorale morale = m_sCard.CheckMorale();

            switch( morale )
            {
                case EMorale.High:
                {
                    labourPerTurn = labourPerTurn * 2;
                    break;
                }
                case EMorale.Low:
                {
                    labourPerTurn = labourPerTurn / 2;
                    break;
                }
            }
        }

        // Count up this turns skills for end of job bonus, if any
        CalculateTotalWorkerSkills(labourPerTurn > 0);

        // Demolishing jobs gain nothing. Otherwise labour goes to the treatable condition if there
        // is one, else to the job, never to both.
        if (!m_CardData.GetDemolishing())
        {
            if (cond)
            {
                // a condition is being treated, work on that
                cond.m_nTotalLabour += labourPerTurn;
            }
            else
            {
                completedLabour += labourPerTurn;
            }
        }

        // Condition labour is stored on the condition object directly; only the job's own labour
        // is written back here.
        m_CardData.SetCompletedLabour(completedLabour);
    }

    /// <summary>
    /// Demolishing takes priority over upgrading, and either one skips condition and completion
    /// handling.
    /// </summary>
    public void UpdateState()
    {
        Assert.Valid(m_sCardManager);

        int nCurrentLabour = m_CardData.GetCompletedLabour();

        m_bEjectWorkersPending = false;

        bool bComplete = m_CardData.GetComplete();
        bool bDemolish = m_CardData.GetDemolishing();
        bool bUpgrade = m_CardData.GetUpgrading();

        if (bDemolish)
        {
            // destroy self
            m_sCardManager.SellCard(gameObject);
        }
        else if (bUpgrade)
        {
            // destroy self and spawn upgrade
            m_sCardManager.UpgradeCard(m_sCard);
        }
        else
        {
            // Handle treatable conditions
            Condition cond = m_CardData.GetTreatableCondition();

            if (cond)
            {
                // A treated condition is removed once its accumulated labour reaches
                // CardData.m_nRepairLabourRequired.
                if (cond.m_nTotalLabour >= CardData.m_nRepairLabourRequired)
                {
                    m_CardData.RemoveCondition(cond);
                }
            }

            // work completion logic
            int nRequiredLabour = m_CardData.GetLabourCost();

            if (nCurrentLabour >= nRequiredLabour)
            {
                nCurrentLabour = nRequiredLabour;

                // mark that we have completed it
                if (bComplete == false)
                {
                    m_CardData.SetComplete(true);
                    m_sCard.ProcessUnlockList();
                    m_sCard.Complete(true);
                }
            }
        }

        // Computed on every path, including sell and upgrade; removal is deferred to
        // CheckForWorkerEjection.
        m_bEjectWorkersPending = (m_CardData.GetWorkersAllowed() == 0);
    }

    public void CheckForWorkerEjection()
    {
        if (m_bEjectWorkersPending)
        {
            RemoveAllWorkers();
            m_bEjectWorkersPending = false;
        }
    }

    /// <summary>
    /// Skips labour entirely: workers are released first, then the job is marked complete and
    /// unlocks are processed, with the caller choosing the Complete flag.
    /// </summary>
    public void InstantComplete(bool bIncreaseScore)
    {
        RemoveAllWorkers();

        m_CardData.SetComplete(true);
        m_sCard.ProcessUnlockList();
        m_sCard.Complete(bIncreaseScore);
    }

    public int GetWorkerCount()
    {
        return m_nWorkerCount;
    }

    /// <summary>
    /// Returns the raw slot, which is null for an empty slot or an index past the array.
    /// </summary>
    public GameObject GetWorkerByIndex(int nIndex)
    {
        if (nIndex < m_aWorkerList.Length)
            return m_aWorkerList[nIndex];

        return null;
    }

    /// <summary>
    /// nTarget is a rank among occupied slots only: with slots [A, null, B], target 1 returns B. A
    /// target at or beyond the number of workers returns null.
    /// </summary>
    public GameObject GetWorkerByCounter(int nTarget)
    {
        int nCounter = 0;

        for (int i = 0; i < m_aWorkerList.Length; ++i)
        {
            if (m_aWorkerList[i])
            {
                if (nCounter == nTarget)
                {
                    return m_aWorkerList[i];
                }

                nCounter++;
            }
        }

        return null;
    }

    public GameObject GetRandomWorker()
    {
        // grab a target
        int nTarget = Rand.GetInt(0, GetWorkerCount());

        // With no workers, GetWorkerByCounter finds no occupied slot and returns null whatever
        // rank was drawn.
        return GetWorkerByCounter(nTarget);
    }
}
