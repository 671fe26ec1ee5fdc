/*
 * Shows tutorial popups by index and watches for one tutorial step to finish. ShowScreen(0) hides
 * the end-turn control and takes the first card in play whose data has conditions as the
 * generator. Update then checks that card's worker slots each frame and, once a worker with
 * Engineering skill is assigned, queues tutorial screen 1 through the action manager. HideScreen
 * makes end-turn visible again when screen 1 is closed.
 */
using UnityEngine;
using ParhelionTools.Assertions;

public class TutorialManager : MonoBehaviour
{
    public PopupPanel[] m_aScreens;

    private CardManager m_CardManager; //Cached for performance
    private ActionManager m_ActionManager;
    private UIManager m_UIManager;

    /// <summary>
    /// Set by ShowScreen(0) and cleared once an engineer is found, so screen 1 is queued only once
    /// per watch.
    /// </summary>
    private bool m_bRepairingGenerator;
    private CardJob m_sGenerator;

    private int m_nCurrentScreen = -1;

    // Start is called before the first frame update
    void Start()
    {
        GameManager sGameManager = GameManager.GetInstance();
        m_CardManager = sGameManager.GetCardManager();
        m_ActionManager = sGameManager.GetActionManager();
        m_UIManager = UIManager.GetInstance();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bRepairingGenerator)
        {
            // Checks every slot index below GameRules.m_nMaxWorkers. A missing or destroyed worker
            // tests false through Unity's object-to-bool conversion and is skipped.
            for (int nWorker = 0; nWorker < GameRules.m_nMaxWorkers; ++nWorker)
            {
                GameObject oWorker = m_sGenerator.GetWorkerByIndex(nWorker);
                if (oWorker)
                {
                    Card sCard = oWorker.GetComponent<Card>();
                    CardData sData = sCard.GetCardData();

                    // Any Engineering skill total above zero counts. The break stops the scan
                    // after the first match.
                    if (sData.GetSkillTotal(ESkill.Engineering) > 0)
                    {
                        m_ActionManager.AddAction_ShowTutorial(1);
                        m_bRepairingGenerator = false;
                        break;
                    }
                }
            }
        }
    }

    public void ShowScreen(int nIndex)
    {
        // An index past the end of m_aScreens is ignored and leaves the current screen unchanged.
        if (nIndex >= m_aScreens.Length)
        {
            return;
        }

        if(nIndex == 0)
        {
            m_UIManager.SetEndTurnVisible(false);
            m_bRepairingGenerator = true;

            int nMaxCards = m_CardManager.GetCardsInPlayCount();
            for (int nCard = 0; nCard < nMaxCards; ++nCard)
            {
                GameObject oCard = m_CardManager.GetCardInPlay(nCard);
                CardJob sJob = oCard.GetComponent<CardJob>();

                // Only the first card in play with at least one condition is taken as the
                // generator.
                if(sJob.GetCardData().GetConditionCount() > 0)
                {
                    m_sGenerator = sJob;
                    break;
                }
            }
        }

        m_nCurrentScreen = nIndex;
        m_aScreens[nIndex].Show(Vector3.zero);
    }

    public void HideScreen()
    {
        // -1 means no screen is showing, so there is nothing to hide.
        if (m_nCurrentScreen < 0)
        {
            return;
        }
        if (m_nCurrentScreen >= m_aScreens.Length)
        {
            return;
        }

        // Restores the end-turn control that ShowScreen(0) hid.
        if (m_nCurrentScreen == 1)
        {
            m_UIManager.SetEndTurnVisible(true);
        }

        m_aScreens[m_nCurrentScreen].Hide();
        m_nCurrentScreen = -1;
    }

    /// <summary>
    /// True from ShowScreen until HideScreen, since HideScreen resets the index to -1.
    /// </summary>
    public bool GetTutorialShowing()
    {
        return (m_nCurrentScreen >= 0);
    }
}
