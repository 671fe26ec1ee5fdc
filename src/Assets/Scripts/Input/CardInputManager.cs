/*
 * Handles mouse picking and drag-and-drop of cards on the table. Init must run after construction
 * to fetch the managers from GameManager. Update then moves the dragged card with the mouse and
 * refreshes the hover targets through raycasts. BeginDrag, or CreateCardByDrag for a card being
 * bought, sets the dragged card, and EndDrag decides where it lands. It can become a worker on a
 * target's job, go to the snapped grid cell with the target pushed to an empty slot, or be
 * destroyed when the purchase fails.
 */
using ParhelionTools.Assertions;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class CardInputManager
{
    GameManager m_sGameManager;
    CardFactory m_CardFactory;
    CardManager m_CardManager;
    LocationManager m_LocationManager;
    ResourceManager m_ResourceManager;
    SoundManager m_sSoundManager;
    UIManager m_sUIManager;
    Table m_sTable;

    public CardInputManager()
    {
        // Bit masks for the Table and Card layers, used to limit the raycasts.
        m_nLayerMaskTable = 1 << LayerMask.NameToLayer("Table");
        m_nLayerMaskCard = 1 << LayerMask.NameToLayer("Card");
    }

    public void Init()
    {
        m_sGameManager = GameManager.GetInstance();
        m_CardManager = m_sGameManager.GetCardManager();
        m_ResourceManager = m_sGameManager.GetResourceManager();
        m_LocationManager = m_sGameManager.GetLocationManager();
        m_CardFactory = m_sGameManager.GetCardFactory();
        m_sSoundManager = m_sGameManager.GetSoundManager();
        m_sTable = m_sGameManager.GetTable();
        m_sUIManager = UIManager.GetInstance();
    }

    public void Update()
    {
        if (m_oDraggable)
        {
            CardDraggable sDraggable = m_oDraggable.GetComponent<CardDraggable>();

            Vector3 v3WorldPos = GetMouseWorldPos();
            float fTable = sDraggable.CheckCollisionBelow();
            // The z is the table height under the card plus -1, pushing the card toward lower z,
            // which the nearest-hit test treats as the front. The grab offset from BeginDrag is
            // added afterwards.
            v3WorldPos.z = fTable + m_fDraggedHeight;
            m_oDraggable.transform.position = v3WorldPos + m_v3DragOffset;
        }
        UpdateMouseTargets();
    }

    private void UpdateMouseTargets()
    {
        Assert.Valid(m_LocationManager);

        // Returns before any raycast when the main phase is inactive, the game is paused or the
        // tutorial is shown. The target lists, hover state and mouse world position then keep
        // their last values.
        if (!m_sGameManager.GetMainPhaseActive())
        {
            return;
        }

        if (m_sGameManager.GetGamePaused())
        {
            return;
        }

        if(m_sUIManager.GetTutorialVisible())
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        RaycastHit sTableHit;
        // If the ray misses the table, the mouse world position keeps its previous value.
        if (Physics.Raycast(ray, out sTableHit, 100f, m_nLayerMaskTable))
        {
            m_v3MouseWorldPos = sTableHit.point;
        }


        RaycastHit[] targetList = Physics.RaycastAll(ray, 100f, m_nLayerMaskCard);

        m_TargetList.Clear();
        m_SnappedTargetList.Clear();

        GameObject oNearestHit = null;
        foreach (RaycastHit r in targetList)
        {
            GameObject target = r.collider.gameObject;
            // Hits on icon colliders are redirected to the parent card object.
            if(target.tag == "CardIcon")
            {
                target = target.transform.parent.gameObject;
            }
            // The smallest z counts as nearest, and the dragged card is never picked as the
            // primary target. It can still enter the lists, which GetDragMouseTarget handles by
            // skipping it.
            if (!oNearestHit || (target.transform.position.z < oNearestHit.transform.position.z))
            {
                if (target != m_oDraggable)
                    oNearestHit = target;
            }
            CardJob sJob = target.GetComponent<CardJob>();
            // Cards whose job reports them as workers are left out of both lists, while cards
            // without a CardJob are kept.
            if(!sJob || !sJob.GetIsWorker()) // Is worker so hide it
            {
                m_TargetList.Add(target);
                m_SnappedTargetList.Add(target);
            }
        }

        // Moves the mouse-over flag from the old primary target to the new one only when the
        // target changes.
        if (oNearestHit != m_oPrimaryTarget)
        {
            CardUI sCardUI;
            if (m_oPrimaryTarget)
            {
                sCardUI = m_oPrimaryTarget.GetComponent<CardUI>();
                if (sCardUI)
                {
                    sCardUI.SetMouseOver(false);
                }
            }


            m_oPrimaryTarget = oNearestHit;

            if (m_oPrimaryTarget)
            {
                sCardUI = m_oPrimaryTarget.GetComponent<CardUI>();
                if (sCardUI)
                {
                    sCardUI.SetMouseOver(true);
                }
            }
            
        }
        
        Debug.DrawLine(ray.origin, ray.origin + ray.direction * 100f, Color.red);

        Vector3 v3SnappedOrigin;
        // The second ray aims from the camera at the grid-snapped point under the mouse, or under
        // the dragged card while dragging, to find cards in the cell where a drop would land.
        m_LocationManager.SnapToGrid(m_v3MouseWorldPos, out v3SnappedOrigin);
        if(m_oDraggable)
            m_LocationManager.SnapToGrid(m_oDraggable.transform.position, out v3SnappedOrigin);
        ray.direction = v3SnappedOrigin - ray.origin;
        ray.direction.Normalize();
        RaycastHit[] snapTargetList = Physics.RaycastAll(ray, 100f, m_nLayerMaskCard);


        // Adds to the snapped list, which already holds the direct-ray hits, so a card can appear
        // twice. Icons are skipped here rather than redirected.
        foreach (RaycastHit r in snapTargetList)
        {
            GameObject target = r.collider.gameObject;
            if (target.tag == "CardIcon")
                continue;
            CardJob sJob = target.GetComponent<CardJob>();
            if (!sJob || !sJob.GetIsWorker()) // Is worker so hide it
            {
                m_SnappedTargetList.Add(target);
            }
        }

        Debug.DrawLine(ray.origin, ray.origin + ray.direction * 100f, Color.green);

    }

    /// <summary>
    /// Returns the first entry in the snapped list that is not the dragged card, in raycast result
    /// order, which is not sorted by distance.
    /// </summary>
    public GameObject GetDragMouseTarget(GameObject oDraggedCard)
    {
        List<GameObject> list = GetTargetList(true);
        for(int i = 0; i < list.Count; ++i)
        {
            if (list[i] != oDraggedCard)
            {
                return list[i];
            }
        }
        return null;
    }

    public void BeginDrag(GameObject oCard)
    {
        Assert.Valid(m_LocationManager);

        if (!m_sGameManager.GetMainPhaseActive())
        {
            return;
        }

        m_oDraggable = oCard;

        // With snapping on, the card centres on the mouse; otherwise it keeps the offset from
        // where it was grabbed.
        if(GameRules.m_bSnapCardToMouse)
            m_v3DragOffset = Vector3.zero;
        else
            m_v3DragOffset = (oCard.transform.position - GetMouseWorldPos());

        // A worker being picked up is first removed from the job it was working on.
        GameObject oWorkProject = oCard.GetComponent<CardJob>().GetWorkProject();
        if(oWorkProject)
        {
            CardJob sJob = oWorkProject.GetComponent<CardJob>();
            if(sJob)
            {
                sJob.RemoveWorker(m_oDraggable, true);
            }
        }

        m_sSoundManager.PlaySound("CardHover", ESoundType.Card);
        m_LocationManager.SetGridVisible(true);
    }


    public void EndDrag()
    {
        Assert.Valid(m_CardManager);
        Assert.Valid(m_LocationManager);
        Assert.Valid(m_ResourceManager);
        
        GameObject oCard = m_oDraggable;

        if (!oCard)
        {
            return;
        }

        Card sCard = oCard.GetComponent<Card>();
        CardData oCardData = sCard.GetCardData();

        GameObject oCardTarget = GetDragMouseTarget(oCard);
        // A purchase the player cannot afford takes the else branch: the card is placed, then the
        // buy below fails and destroys it.
        if (oCardTarget && (!m_bBuyingCard || m_ResourceManager.GetCanAffordCard(oCardData)))
        {
            CardJob sJob = oCardTarget.GetComponent<CardJob>();
            // With no job, or a job that refuses this card, the dropped card takes the snapped
            // cell. The target is then moved to an empty position found from its own slot.
            if (sJob && sJob.IsWorkerAllowed(oCard))
            {
                sJob.AddWorker(oCard);
            }
            else
            {
                Vector3 v3SnappedPos;
                Vector3 v3MouseWorldPos = GetMouseWorldPos();
                m_LocationManager.SnapToGrid(v3MouseWorldPos, out v3SnappedPos);
                SetCardPosition(oCard, v3SnappedPos);

                // Find new position
                int nSlotX = 0;
                int nSlotY = 0;
                m_LocationManager.GetSlotByPos(oCardTarget.transform.position, out nSlotX, out nSlotY);
                Vector3 v3TargetPos = m_LocationManager.FindEmptyPosition(nSlotX, nSlotY, LocationManager.EAlignment.TopLeft);
                SetCardPosition(oCardTarget, v3TargetPos);


            }
        }
        else
        {
            Vector3 v3SnappedPos;
            Vector3 v3MouseWorldPos = GetMouseWorldPos();
            m_LocationManager.SnapToGrid(v3MouseWorldPos, out v3SnappedPos);
            SetCardPosition(oCard, v3SnappedPos);
        }

        // Check for buy card
        if (m_bBuyingCard)
        {
            // The cost is charged only here, at the end of a drag started by CreateCardByDrag.
            if (m_ResourceManager.AttemptBuyCard(sCard.GetCardData()))
            {
                m_CardManager.PutCardIntoPlay(oCard);
            }
            else
            {
                Debug.Log("Can't afford card");
                DestroyDraggedCard();
            }
        }

        m_bBuyingCard = false;


        m_oDraggable = null;

        m_sSoundManager.PlaySound("CardDrop", ESoundType.Card);
        m_LocationManager.SetGridVisible(false);

        // Clears pending blocks only after the drop has placed and moved cards.
        m_LocationManager.ResetPendingBlocks();
    }

    /// <summary>
    /// Starts a purchase drag without BeginDrag, so it skips BeginDrag's main-phase check, offset
    /// setup and hover sound.
    /// </summary>
    public void CreateCardByDrag(ECardType eCardType, int nCardIndex)
    {
        Assert.Valid(m_CardFactory);
        Assert.Valid(m_LocationManager);
        Vector3 v3MouseWorldPos = GetMouseWorldPos();

        GameObject oCard = m_CardFactory.CreateCard(eCardType, nCardIndex);
        oCard.transform.position = v3MouseWorldPos;

        m_oDraggable = oCard;
        m_bBuyingCard = true;

        m_LocationManager.SetGridVisible(true);
    }

    public void DestroyDraggedCard()
    {
        Assert.Valid(m_LocationManager);
        // m_oDraggable is not cleared here; EndDrag clears it after this call.
        GameObject.Destroy(m_oDraggable);
        m_bBuyingCard = false;
        m_LocationManager.SetGridVisible(false);
    }

    public Vector3 GetMouseWorldPos()
    {
        return m_v3MouseWorldPos;
    }

    public List<GameObject> GetTargetList(bool bSnapTarget = false)
    {
        if (bSnapTarget)
            return m_SnappedTargetList;
        else
            return m_TargetList;
    }

    public bool GetIsDragging()
    {
        return (m_oDraggable != null);
    }

    /// <summary>
    /// Moves the card and clears the table sprites at its destination.
    /// </summary>
    public void SetCardPosition(GameObject oCard, Vector3 v3Pos)
    {
        oCard.transform.position = v3Pos;
        m_sTable.ClearSpritesAtPos(v3Pos);
    }

    List<GameObject> m_TargetList = new List<GameObject>();
    List<GameObject> m_SnappedTargetList = new List<GameObject>();
    int m_nLayerMaskTable;
    int m_nLayerMaskCard;
    Vector3 m_v3MouseWorldPos;
    /// <summary>
    /// The card that currently has its mouse-over flag set.
    /// </summary>
    GameObject m_oPrimaryTarget;    
    GameObject m_oDraggable;
    bool m_bBuyingCard = false;

    /// <summary>
    /// A negative z offset lifts the dragged card toward the front, above the table.
    /// </summary>
    float m_fDraggedHeight = -1f;
    Vector3 m_v3DragOffset = Vector3.zero;
}
