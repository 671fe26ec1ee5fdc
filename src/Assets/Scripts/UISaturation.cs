/*
 * Gives the Image its own copy of its material in Awake, so that setting "_Saturation" changes
 * only this image, and destroys that copy when the component is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISaturation : MonoBehaviour
{
    UnityEngine.UI.Image m_Image;

    void Awake()
    {
        m_Image = GetComponent<UnityEngine.UI.Image>();
        m_Image.material = Object.Instantiate(m_Image.material);
    }

    void Update()
    {
        
    }

    void OnDestroy()
    {
        Destroy(m_Image.material);
    }

    public void SetSaturation(float fSaturation)
    {
        m_Image.material.SetFloat("_Saturation", fSaturation);
    }
}
