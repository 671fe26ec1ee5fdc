/*
 * Extends the resource display so the stat icon's sprite and tint follow a morale level.
 */
using UnityEngine;

public class ResourceUI_Morale : ResourceUI
{
    //Unity varaiables
    public Sprite m_HighMoraleIcon;
    public Sprite m_NormalMoraleIcon;
    public Sprite m_LowMoraleIcon;
    /// <summary>
    /// The tints default to white, so colours left unset leave the sprites untinted.
    /// </summary>
    public Color m_HighMoraleColor = Color.white;
    public Color m_NormalMoraleColor = Color.white;
    public Color m_LowMoraleColor = Color.white;

    //Functions
    public void SetMoraleLevel(EMorale eMorale)
    {
        switch (eMorale)
        {
            case EMorale.High:
            {
                m_StatIcon.sprite = m_HighMoraleIcon;
                m_StatIcon.color = m_HighMoraleColor;
            }
            break;
            case EMorale.Low:
            {
                m_StatIcon.sprite = m_LowMoraleIcon;
                m_StatIcon.color = m_LowMoraleColor;
            }
            break;
            // Every value other than High and Low falls through to the normal sprite and colour.
            default:
            {
                m_StatIcon.sprite = m_NormalMoraleIcon;
                m_StatIcon.color = m_NormalMoraleColor;
            }
            break;
        }
    }
};
