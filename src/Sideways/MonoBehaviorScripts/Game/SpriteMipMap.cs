/*
 * Sharpens sprites when the main camera is zoomed in: each frame, if the orthographic size is 7 or
 * less, the sprite texture's mip-map bias is set to -0.5; otherwise it is set back to 0.
 */
using UnityEngine;
using ParhelionTools.Assertions;

public class SpriteMipMap : MonoBehaviour 
{
    private float m_fAdjustedBias = -0.5f;
    private float m_fCameraDistance = 7;
    private SpriteRenderer m_sSpriteRenderer;
    private Camera m_sMainCamera;

    private void Awake()
    {
        m_sSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        m_sMainCamera = Camera.main;
    }

    private void Update()
    {
        if (!Assert.Valid(m_sSpriteRenderer, "No SpriteRenderer on", gameObject))
            return;
        if (!Assert.Valid(m_sMainCamera, "No main camera found"))
            return;

        Sprite sprite = m_sSpriteRenderer.sprite;
        if (sprite)
        {
            Texture texture = sprite.texture;
            if (texture)
            {
                // The bias is set on the texture asset, so every sprite sharing that texture is
                // affected.
                if (m_sMainCamera.orthographicSize <= m_fCameraDistance)
                    texture.mipMapBias = m_fAdjustedBias;
                else
                    texture.mipMapBias = 0.0f;
            }
        }
    }
}
