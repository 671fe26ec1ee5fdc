/*
 * Drives the power, destroy and upgrade buttons of the card info panel. Awake caches each button's
 * Image and Button, the upgrade button's tooltip trigger and the card manager, so the GameManager
 * instance must already exist. RefreshButtons is called with the shown card. It hides all three
 * buttons unless the card is a building. For a building it works out from the card data whether
 * each button is interactable and which sprite it shows, then rewrites the upgrade tooltip through
 * UpdateUpgradeTooltip.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelButtons : MonoBehaviour
{
    private CardManager m_sCardManager;

    //Button game objects
    public GameObject m_oPowerButton;
    public GameObject m_oDestroyButton;
    public GameObject m_oUpgradeButton;

    //Tooltip strings
    private string m_szUpgradeTooltip = "<b>Upgrade</b>";
    private string m_szUpgradeCantAffordTooltip = "Can't afford upgrade";
    private string m_szUpgradeCancelTooltip = "<b>Upgrade</b>\nCancel upgrade";        
    private string m_szUpgradeUnavailableTooltip = "<b>Upgrade</b>\nNo upgrades available";    
    private string m_szUpgradeHelp = "\nToggles whether this card will be upgraded at the end of the turn.";    

    //Button sprites
    public Sprite m_PowerOn;
    public Sprite m_PowerOff;
    public Sprite m_PowerUnavailable;
    public Sprite m_Destroy;
    public Sprite m_DestroyCancel;
    public Sprite m_DestroyUnavailable;
    public Sprite m_Upgrade;
    public Sprite m_UpgradeCancel;
    public Sprite m_UpgradeUnavailable;

    //Private components
    private Image m_sPowerImage;
    private Image m_sDestroyImage;
    private Image m_sUpgradeImage;
    private Button m_sPowerButton;
    private Button m_sDestroyButton;
    private Button m_sUpgradeButton;
    private TooltipTrigger2D m_sUpgradeButtonTooltip;

    //Unity Functions
    void Awake()
    {
        GameManager gameManager = GameManager.GetInstance();

        //Cache pointers
        m_sCardManager = gameManager.GetCardManager();

        //Cache components
        m_sPowerImage = m_oPowerButton.GetComponent<Image>();
        m_sDestroyImage = m_oDestroyButton.GetComponent<Image>();
        m_sUpgradeImage = m_oUpgradeButton.GetComponent<Image>();
        m_sPowerButton = m_oPowerButton.GetComponent<Button>();
        m_sDestroyButton = m_oDestroyButton.GetComponent<Button>();
        m_sUpgradeButton = m_oUpgradeButton.GetComponent<Button>();
        m_sUpgradeButtonTooltip = m_oUpgradeButton.GetComponent<TooltipTrigger2D>();
    }


    /// <summary>
    /// A null card or a non-building only hides the three buttons. Their interactable flags,
    /// sprites and tooltip keep their last values.
    /// </summary>
    public void RefreshButtons(Card sCard)
    {
        if (!sCard)
        {
            //Hide buttons
            m_oPowerButton.SetActive(false);
            m_oDestroyButton.SetActive(false);
            m_oUpgradeButton.SetActive(false);

            return;
        }

        CardData cardData = sCard.GetCardData();

        if (cardData.GetCardType() == ECardType.Building)
        {
            //Show buttons
            m_oPowerButton.SetActive(true);
            m_oDestroyButton.SetActive(true);
            m_oUpgradeButton.SetActive(true);

            //Setup flags for what options are viable
            bool bCanPower = cardData.GetCanPowerDown();
            bool bCanDestory = cardData.GetCanDemolish();
            bool bCanUpgrade = cardData.GetCanUpgrade();

            bool bPowerEnabled = cardData.GetPowerEnabled();
            bool bSufficientPower = sCard.GetSufficientPowerAvailable();
            bool bComplete = cardData.GetComplete();
            bool bDemolishing = cardData.GetDemolishing();
            bool bUpgradeAvailable = cardData.GetUpgradeAvailable();
            bool bUpgrading = cardData.GetUpgrading();
            // Affordability is queried on every refresh rather than stored.
            bool bCanAffordUpgrade = m_sCardManager.GetCanAffordUpgrade(cardData);

            //Power button enabled?
            bool bPowerButtonEnabled = bCanPower && (bComplete || bUpgrading) && !bDemolishing && (bPowerEnabled || bSufficientPower);

            m_sPowerButton.interactable = bPowerButtonEnabled;

            // Unavailable is checked first, so the On and Off sprites only appear on a usable
            // button.
            if (!bPowerButtonEnabled)
            {
                m_sPowerImage.sprite = m_PowerUnavailable;
            }
            else if (bPowerEnabled)
            {
                m_sPowerImage.sprite = m_PowerOn;
            }
            else
            {
                m_sPowerImage.sprite = m_PowerOff;
            }

            //Upgrade button enabled?
            bool bUpgradeButtonEnabled = ((bComplete || bUpgrading) && bUpgradeAvailable && (bUpgrading || bCanAffordUpgrade)) && bCanUpgrade && !bDemolishing;

            m_sUpgradeButton.interactable = bUpgradeButtonEnabled;

            if (!bUpgradeButtonEnabled)
            {
                m_sUpgradeImage.sprite = m_UpgradeUnavailable;
            }
            else if (bUpgrading)
            {
                m_sUpgradeImage.sprite = m_UpgradeCancel;
            }
            else
            {
                m_sUpgradeImage.sprite = m_Upgrade;
            }

            //Destroy button enabled?
            bool bDestroyButtonEnabled = !bUpgrading && bCanDestory;

            m_sDestroyButton.interactable = bDestroyButtonEnabled;

            if (!bDestroyButtonEnabled)
            {
                m_sDestroyImage.sprite = m_DestroyUnavailable;
            }
            else if (bDemolishing)
            {
                m_sDestroyImage.sprite = m_DestroyCancel;
            }
            else
            {
                m_sDestroyImage.sprite = m_Destroy;
            }

            //Update upgrade button tooltip
            UpdateUpgradeTooltip(cardData, bUpgradeAvailable, bCanAffordUpgrade, bUpgrading);
        }
        else
        {
            //Hide buttons
            m_oPowerButton.SetActive(false);
            m_oDestroyButton.SetActive(false);
            m_oUpgradeButton.SetActive(false);
        }
    }

    //Update the tooltips for the upgrade button
    private void UpdateUpgradeTooltip(CardData cardData, bool bUpgradeAvailable, bool bCanAfford, bool bUpgrading)
    {
        // Three cases: no upgrade gives the unavailable text, upgrading gives the cancel text, and
        // anything else gives a full description of the next upgrade.
        if (bUpgradeAvailable)
        {
            if (!bUpgrading)
            {
                // The name, production text and costs all come from the upgrade's card data, not
                // the current card's.
                CardData cardUpgradeData = m_sCardManager.GetCardUpgrade(cardData);

                string szUpgradeName = cardUpgradeData.GetDisplayName();

                //Resources Cost
                int nMaterialsCost = cardUpgradeData.GetMaterialsCost();
                int nPolymersCost = cardUpgradeData.GetPolymersCost();

                //Construct tooltip
                string szTooltip = m_szUpgradeTooltip;
                szTooltip += "\n" + szUpgradeName;
                string szProductionDesc = cardUpgradeData.GetProductionDescription();
                // An empty production description adds no line.
                if (szProductionDesc.Length > 0)
                {
                    szTooltip += "\n" + szProductionDesc;
                }
                // Together with the leading newline of the next part, this leaves a blank line
                // before the afford warning and the cost.
                szTooltip += "\n";

                if (!bCanAfford)
                {
                    szTooltip += "\n" + StaticData.FormatText(m_szUpgradeCantAffordTooltip, EColour.PrimaryNegative, true);
                }

                //Resources cost
                if (nMaterialsCost > 0 || nPolymersCost > 0)
                {
                    szTooltip += "\nCost: ";
                    if (nMaterialsCost > 0)
                    {
                        szTooltip += "<sprite name=\"Materials\">: " + nMaterialsCost;
                    }
                    if (nPolymersCost > 0)
                    {
                        if (nMaterialsCost > 0)
                        {
                            szTooltip += ", ";
                        }
                        szTooltip += "<sprite name=\"Polymers\">: " + nPolymersCost;
                    }
                }

                //Add extra help
                szTooltip += m_szUpgradeHelp;

                m_sUpgradeButtonTooltip.m_szText = szTooltip;
            }
            else
            {
                //Cancel upgrade tooltip
                m_sUpgradeButtonTooltip.m_szText = m_szUpgradeCancelTooltip;
            }
        }
        else
        {
            m_sUpgradeButtonTooltip.m_szText = m_szUpgradeUnavailableTooltip;
        }
    }
}
