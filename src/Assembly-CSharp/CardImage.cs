/*
 * Shows a card's picture as a stack of UI images. The base Image on this object gets the card's
 * main sprite, and four overlay Images for body, head, face and hair are filled or hidden from the
 * CardData. Awake caches the asset manager and the base Image, so LoadCardImage must not run
 * before Awake. LoadCardImage sets the base sprite and then always runs AddOverlays.
 */
using UnityEngine;
using UnityEngine.UI;
using ParhelionTools.Assertions;
using TMPro;

public class CardImage : MonoBehaviour
{
    public Image m_BodyOverlay;
    public Image m_HeadOverlay;
    public Image m_FaceOverlay;
    public Image m_HairOverlay;

    private AssetManager m_sAssetManager;
    private Image m_Image;


    void Awake()
    {
        GameManager sGameManager = GameManager.GetInstance();
        m_sAssetManager = sGameManager.GetAssetManager();
        m_Image = GetComponent<Image>();
    }

    public void LoadCardImage(CardData cardData)
    {
        Assert.Valid(m_sAssetManager);

        // An empty image name, or a sprite lookup that fails the assertion, leaves the previously
        // shown sprite in place.
        string szImageName = cardData.GetImageName();
        if (szImageName.Length > 0)
        {
            Sprite sSprite = m_sAssetManager.GetSprite(szImageName);
            if (Assert.Valid(sSprite, "Sprite not found:", szImageName))
            {
                m_Image.sprite = sSprite;
            }
        }

        AddOverlays(cardData);
    }


    /// <summary>
    /// Each layer is shown only when its overlay name is non-empty; an empty name disables that
    /// Image without touching its sprite or colour. The head, face and hair layers are also tinted
    /// from the card data, while the body layer keeps whatever colour it already has.
    /// </summary>
    void AddOverlays(CardData cardData)
    {
        Assert.Valid(m_sAssetManager);

        // Body
        string szBodyOverlay = cardData.GetBodyOverlay();
        if (szBodyOverlay.Length > 0)
        {
            m_BodyOverlay.sprite = null;    // Mono/Unity bug here where the wrong sprite name is loaded next frame
            m_BodyOverlay.sprite = m_sAssetManager.GetSprite(szBodyOverlay);
            Assert.Valid(m_BodyOverlay.sprite);
        }
        // Enabled state is set outside the if so that a layer used by an earlier card is hidden
        // again when the new card has no overlay for it.
        m_BodyOverlay.enabled = szBodyOverlay.Length > 0;

        // Head
        string szHeadOverlay = cardData.GetHeadOverlay();
        if (szHeadOverlay.Length > 0)
        {
            m_HeadOverlay.sprite = null;    // Mono/Unity bug here where the wrong sprite name is loaded next frame
            m_HeadOverlay.sprite = m_sAssetManager.GetSprite(szHeadOverlay);
            m_HeadOverlay.color = cardData.GetHeadColour();
            Assert.Valid(m_HeadOverlay.sprite);
        }
        m_HeadOverlay.enabled = szHeadOverlay.Length > 0;

        // Face
        string szFaceOverlay = cardData.GetFaceOverlay();
        if (szFaceOverlay.Length > 0)
        {
            m_FaceOverlay.sprite = null;    // Mono/Unity bug here where the wrong sprite name is loaded next frame
            m_FaceOverlay.sprite = m_sAssetManager.GetSprite(szFaceOverlay);
            m_FaceOverlay.color = cardData.GetFaceColour();
            Assert.Valid(m_FaceOverlay.sprite);
        }
        m_FaceOverlay.enabled = szFaceOverlay.Length > 0;

        // Hair
        string szHairOverlay = cardData.GetHairOverlay();
        if (szHairOverlay.Length > 0)
        {
            m_HairOverlay.sprite = null;    // Mono/Unity bug here where the wrong sprite name is loaded next frame
            m_HairOverlay.sprite = m_sAssetManager.GetSprite(szHairOverlay);
            m_HairOverlay.color = cardData.GetHairColour();
            Assert.Valid(m_HairOverlay.sprite);
        }
        m_HairOverlay.enabled = szHairOverlay.Length > 0;
    }
}
