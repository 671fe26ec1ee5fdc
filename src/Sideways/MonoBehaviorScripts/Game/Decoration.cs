/*
 * Scenery sprite that takes a random horizontal flip on Awake, records its visual centre on Start
 * and can dissolve away. DissolveSprite starts a counter at 0. Update then raises it by
 * m_fDissolveSpeed per second and writes it to the material's _DissolveAmount; a negative value
 * means no dissolve is running.
 */
using UnityEngine;

public class Decoration : MonoBehaviour 
{ 
    public GameObject m_oSprite;
    private SpriteRenderer m_SpriteRenderer;
    private Material m_Material;

    private Vector3 m_v3CentrePos = Vector3.zero;
    private float m_fDissolveAmount = -1.0f;
    private float m_fDissolveSpeed = 1.0f;

    private void Awake()
    {
        m_SpriteRenderer = m_oSprite.GetComponent<SpriteRenderer>();
        // Reading .material gives this renderer its own material instance, so dissolving one
        // decoration leaves the others unchanged.
        m_Material = m_SpriteRenderer.material;
        if (Rand.GetInt(0, 2) == 1)
            m_SpriteRenderer.flipX = true;
    }

    private void Start()
    {
        m_v3CentrePos = transform.position;
        // The centre is the root position raised by half the sprite's height.
        m_v3CentrePos.y += m_SpriteRenderer.bounds.extents.y;
    }

    private void Update()
    {
        if (m_fDissolveAmount >= 0.0f)
        {
            m_fDissolveAmount += Time.deltaTime * m_fDissolveSpeed;
            m_Material.SetFloat("_DissolveAmount", m_fDissolveAmount);
        }
    }

    public void SetSprite(Sprite sprite)
    {
        m_SpriteRenderer.sprite = sprite;

        Vector3 pos = m_oSprite.transform.localPosition;
        pos.y += m_SpriteRenderer.bounds.extents.y;
        m_oSprite.transform.localPosition = pos;
    }

    public void DissolveSprite()
    {
        if (m_fDissolveAmount < 0)
            m_fDissolveAmount = 0;
    }

    public Vector3 GetCentrePos()
    {
        return m_v3CentrePos;
    }
}
