/*
 * Scatters decorations at random over the table's box collider when the table starts, and later
 * dissolves those whose centres lie inside a card-sized rectangle around a given point.
 */
using System.Collections.Generic;
using UnityEngine;

public class Table : MonoBehaviour
{
    public GameObject m_oDecorationPrefab;
    public Sprite[] m_aDecorationSprites;
    public int m_nDecorationCount = 60;

    private List<Decoration> m_lDecorations = new List<Decoration>();

    private void Start()
    {
        // Scatter the decorations over the table's surface
        Bounds bounds = GetComponent<BoxCollider>().bounds;
        // A count of zero or less places no decorations.
        for (int i = 0; i < m_nDecorationCount; i++)
        {
            GameObject oDecoration = Instantiate(m_oDecorationPrefab);
            oDecoration.transform.SetParent(transform);
            oDecoration.transform.position = new Vector3(Rand.GetFloat(bounds.min.x, bounds.max.x), Rand.GetFloat(bounds.min.y, bounds.max.y), bounds.min.z);

            Decoration sDecoration = oDecoration.GetComponent<Decoration>();
            sDecoration.SetSprite(m_aDecorationSprites[Rand.GetInt(0, m_aDecorationSprites.Length)]);
            m_lDecorations.Add(sDecoration);
        }
    }

    // Dissolve the decorations under a card placed at this position
    public void ClearSpritesAtPos(Vector3 v3Pos)
    {
        // The test is inclusive. For example, with a card width of 2, the half width is 1, so a
        // decoration centred exactly 1 unit to the side still counts if it is also within the half
        // height vertically. Decorations already dissolved stay in the list and get DissolveSprite
        // again.
        float fHalfWidth = GameRules.m_fCardWidth * 0.5f;
        float fHalfHeight = GameRules.m_fCardHeight * 0.5f;
        foreach (Decoration sDecoration in m_lDecorations)
        {
            Vector3 v3Centre = sDecoration.GetCentrePos();
            if (Mathf.Abs(v3Centre.x - v3Pos.x) <= fHalfWidth && Mathf.Abs(v3Centre.y - v3Pos.y) <= fHalfHeight)
            {
                sDecoration.DissolveSprite();
            }
        }
    }
}
