/*
 * Animates a panel in and out. Show activates it at zero scale and enters ShowPending; Update then
 * moves it from the given position to its parent's origin while scaling it up to one. Hide runs
 * the reverse and deactivates the panel once finished. Progress uses unscaled time at speed 5, so
 * each transition takes about 0.2 seconds even when the game's time scale is zero.
 */
using UnityEngine;
using ParhelionTools.Assertions;

public class PopupPanel : MonoBehaviour
{
    //Enums
    private enum EPanelState
    {
        /// <summary>
        /// Hidden is the first member, so it is the default value of m_ePanelState and a new panel
        /// starts in this state.
        /// </summary>
        Hidden,
        Shown,
        HidePending,
        ShowPending
    }

    //Unity variables
    public GameObject m_Panel;

    //Private variables
    private Vector3 m_v3ScalePos = Vector3.zero;
    private float m_fScaleSpeed = 5.0f; //speed at which the panel shows/hides
    /// <summary>
    /// Transition progress from 0 to 1. Both Show and Hide reset it to 0.
    /// </summary>
    private float m_fScaleTime;
    private EPanelState m_ePanelState;

    void Awake()
    {
        Assert.Valid(m_Panel);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Hides the panel object at startup so nothing is seen until Show is called.
        m_Panel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        //Show/Hide animation
        switch (m_ePanelState)
        {
            case EPanelState.HidePending:
            {
                //Get displacement
                m_fScaleTime += Time.unscaledDeltaTime * m_fScaleSpeed;

                //Clamp time
                if (m_fScaleTime >= 1)
                {
                    // Clamping to 1 makes the lerps below land exactly on their end values: zero
                    // scale at the popup position.
                    m_fScaleTime = 1;
                    
                    //Finished pending state
                    m_ePanelState = EPanelState.Hidden;

                    //Deactivate 
                    m_Panel.SetActive(false);
                }

                //Update position
                m_Panel.transform.localPosition = Vector3.Lerp(Vector3.zero, m_v3ScalePos, m_fScaleTime);
                m_Panel.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_fScaleTime);
            }
            break;
            case EPanelState.ShowPending:
            {
                //Get displacement
                m_fScaleTime += Time.unscaledDeltaTime * m_fScaleSpeed;

                //Clamp time
                if (m_fScaleTime >= 1)
                {
                    m_fScaleTime = 1;

                    //Finished pending state
                    m_ePanelState = EPanelState.Shown;
                }

                //Update position
                m_Panel.transform.localPosition = Vector3.Lerp(m_v3ScalePos, Vector3.zero, m_fScaleTime);
                m_Panel.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_fScaleTime);
            }
            break;
            default: break;
        }
    }

    //==========
    //Public functions
    //==========
    public void Show(Vector3 v3ScalePos)
    {
        m_Panel.transform.localScale = Vector3.zero;

        m_v3ScalePos = v3ScalePos;
        m_fScaleTime = 0.0f;

        //Activate 
        m_Panel.SetActive(true);

        //Set state
        m_ePanelState = EPanelState.ShowPending;
    }

    /// <summary>
    /// Restarts progress from 0, and the hide lerp always starts from full scale at the origin.
    /// Hiding part-way through a show therefore snaps the panel to full size first.
    /// </summary>
    public void Hide()
    {
        m_fScaleTime = 0.0f;

        //Set state
        m_ePanelState = EPanelState.HidePending;
    }

    public bool GetIsShownAndReady()
    {
        return m_ePanelState == EPanelState.Shown;
    }

    /// <summary>
    /// Also true during both pending states, so callers can refuse a new show until a hide has
    /// fully finished.
    /// </summary>
    public bool GetIsVisible()
    {
        return m_ePanelState != EPanelState.Hidden;
    }
}
