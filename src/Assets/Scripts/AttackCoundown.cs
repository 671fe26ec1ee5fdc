using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ParhelionTools.Assertions;

/// <summary>
/// Shows the turns until the next attack as text, tooltip and sprite. The last entry of m_Sprites
/// is reserved for the unknown state.
/// </summary>
public class AttackCoundown : MonoBehaviour
{
    /// <summary>
    /// Added before truncation, so a ratio that lands just below a whole number still picks that
    /// sprite.
    /// </summary>
    private float m_fEpsilon = 0.00001F;
    
    //Number of turns before the colony is attacked
    int m_nAttackDelay = 10;

    //Max attack delay
    int m_nAttackMax = 10;

    //Unity Variables
    public TextMeshProUGUI m_Text;
    
    //Sprites that each symbolise how close the attack is, the last one is used when the countdown is unknown
    public Sprite[] m_Sprites;

    //Private Variables
    private TooltipTrigger2D m_Tooltip;
    private Image m_sImage;
    private bool m_bShowAttackCountdown;

    void Awake()
    {
        //Cache Components
        m_Tooltip = GetComponent<TooltipTrigger2D>();
        m_sImage = GetComponent<Image>();        
    }

    void Update()
    {
        //If populated, set the text to match the attack delay
        if (m_Text)
        {
            if (m_bShowAttackCountdown)
            {
                m_Text.text = m_nAttackDelay.ToString();

                m_Tooltip.m_szText = "The colony will be attacked in " + m_nAttackDelay + " turns. We should prepare.";
            }
            else
            {
                m_Text.text = "?";

                m_Tooltip.m_szText = "We have no information about pending attacks.";
            }            
        }

        int nSprites = m_Sprites.Length;

        if (!Assert.True(nSprites > 0, "No sprites assigned to attack countdown"))
        {
            return;
        }

        if (m_bShowAttackCountdown)
        {
            //Set image to match attack delay if sprites are assigned, if not
            //the chance that the index will go out of bounds is high
            float fSlice = 1.0f / (nSprites - 2);
            // With 6 sprites fSlice is 0.25. A delay of 10 of 10 gives index 0, 5 of 10 gives
            // index 2 and 0 of 10 gives index 4, so the last sprite is never picked here.
            float fSmileFaceFrac = ((float)m_nAttackDelay / (float)m_nAttackMax);
            int nIndex = (int)(((1.0f - fSmileFaceFrac) / fSlice) + m_fEpsilon);
            // An out-of-range index, such as a delay above the max, keeps the previous sprite.
            if (nIndex >= 0 && nIndex < nSprites - 1)
            {
                m_sImage.sprite = m_Sprites[nIndex];
            }
        }
        else
        {
            m_sImage.sprite = m_Sprites[nSprites - 1];
        }
    }

    //Set attack delay
    public void SetAttackDelay(int nDelay, int nMax)
    {
        m_nAttackDelay = nDelay;
        m_nAttackMax = nMax;
    }    

    public void SetAttackDelayVisible(bool bVisible)
    {
        m_bShowAttackCountdown = bVisible;
    }
}
