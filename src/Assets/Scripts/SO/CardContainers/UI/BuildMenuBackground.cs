/*
 * Builds a ribbon mesh behind the fanned build-menu cards, taking two vertices from the rotated
 * corners of each card and joining neighbouring pairs into quads. BuildPanel calls UpdateMesh with
 * its card list after positioning the cards. UpdateMesh regenerates vertices, triangles and UVs,
 * then rescales this object by card count and divides out the root canvas scale. Awake creates the
 * mesh and Start caches the root canvas transform, so UpdateMesh depends on both having run.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildMenuBackground : MonoBehaviour
{
	//----------------------------------------------------------------------------------------------------
	public Material m_Material;

	private RectTransform m_CanvasTransform;
	private RectTransform m_RectTransform;
	private CanvasRenderer m_Renderer;
	private Mesh m_Mesh;

	/// <summary>
	/// Added to every card corner before rotation, moving the background edges 15 local units down.
	/// </summary>
	private readonly Vector3 m_v3Offset = new ( 0.0f, -15.0f, 0.0f );

	//==================================================================================================================
	private void Awake()
	{
		m_RectTransform = GetComponent<RectTransform>();
		m_Renderer = GetComponent<CanvasRenderer>();
		m_Mesh = new Mesh();
	}

	//================================================================================================================== 
	private void Start()
	{ 
		m_CanvasTransform = transform.root.GetComponent<RectTransform>();
	}

	//================================================================================================================== 
	public void UpdateMesh( List<BuildMenuCard> cardList )
	{
		int nCardCount = cardList.Count;
		// An empty list leaves the previous mesh and scale untouched.
		if ( nCardCount == 0 ) { return; }

		// Two vertices per card plus a leading pair; 3 cards give 8 vertices, 3 quads, 6 triangles
		// and 18 indices (nRectCount counts triangles).
		int nVertexCount = ( nCardCount * 2 ) + 2;
		int nRectCount = nCardCount * 2;
		int nTriangleCount = nRectCount * 3;

		// Update Vertices
		Vector3[] av3Vertices = new Vector3[ nVertexCount ];
		int[] anTriangles = new int[ nTriangleCount ];
		Vector2[] av2UVs = new Vector2[ nVertexCount ];

		Vector3[] av3Corners = new Vector3[ 4 ];

		int nVertexIndex = 0;
		// Cards are walked from last to first; the first one handled also supplies the leading
		// edge from local corners 0 and 1, the bottom-left and top-left in GetLocalCorners order.
		for ( int i = cardList.Count - 1; i >= 0; --i ) {
			RectTransform rtCard = cardList[ i ].GetComponent<RectTransform>();
			rtCard.GetLocalCorners( av3Corners );

			// Corners are local to each card's pivot and are rotated but not translated, so the
			// fan shape comes through the pivots and rotations that BuildPanel sets.
			Quaternion qCardRot = rtCard.rotation;

			if ( nVertexIndex == 0 ) {
				av3Corners[ 0 ] = (qCardRot * ( av3Corners[ 0 ] + m_v3Offset ));
				av3Corners[ 1 ] = (qCardRot * ( av3Corners[ 1 ] + m_v3Offset ));

				av3Vertices[ 0 ] = av3Corners[ 0 ];
				av3Vertices[ 1 ] = av3Corners[ 1 ];

				av2UVs[ 0 ].x = 0.0f;
				av2UVs[ 0 ].y = 0.0f;
				av2UVs[ 1 ].x = 0.0f;
				av2UVs[ 1 ].y = 1.0f;
			}

			av3Corners[ 2 ] = (qCardRot * (av3Corners[ 2 ] + m_v3Offset));
			av3Corners[ 3 ] = (qCardRot * (av3Corners[ 3 ] + m_v3Offset));

			// Bottom-right goes to the even slot and top-right to the odd slot, keeping even
			// vertices on the bottom edge and odd vertices on the top.
			av3Vertices[ nVertexIndex + 2 ] = av3Corners[ 3 ];
			av3Vertices[ nVertexIndex + 3 ] = av3Corners[ 2 ];

			// U is 0 on the leading edge, 0.5 on every inner edge and 1 on the far edge, set after
			// the loop; V is 0 on the bottom edge and 1 on the top.
			av2UVs[ nVertexIndex + 2 ].x = 0.5f;
			av2UVs[ nVertexIndex + 2 ].y = 0.0f;
			av2UVs[ nVertexIndex + 3 ].x = 0.5f;
			av2UVs[ nVertexIndex + 3 ].y = 1.0f;

			nVertexIndex += 2;
		}

		av2UVs[ nVertexCount - 1 ].x = 1.0f;
		av2UVs[ nVertexCount - 2 ].x = 1.0f;

		int nTriangleIndex = 0;
		// Each quad joins edge pair i, i+1 to the next pair i+2, i+3 using triangles (i, i+1, i+3)
		// and (i, i+3, i+2).
		for ( int i = 0; i < nRectCount; i += 2 ) {
			anTriangles[nTriangleIndex + 0] = i;
			anTriangles[nTriangleIndex + 1] = i+1;
			anTriangles[nTriangleIndex + 2] = i+3;

			anTriangles[nTriangleIndex + 3] = i;
			anTriangles[nTriangleIndex + 4] = i+3;
			anTriangles[nTriangleIndex + 5] = i+2;

			nTriangleIndex += 6;
		}

		m_Mesh.Clear();

		m_Mesh.vertices = av3Vertices;
		m_Mesh.triangles = anTriangles;
		// The coordinates are written to the second UV channel, not the first.
		m_Mesh.uv2 = av2UVs;
		m_Mesh.RecalculateBounds();

		m_Renderer.SetMesh( m_Mesh );
		m_Renderer.SetMaterial(m_Material, null);

		Vector3 v3Scale = m_RectTransform.localScale;
		// Worked example: with 1 card, x = ((1-16.9)/20)^8 + 1.02 ≈ 0.16 + 1.02 = 1.18; with 10
		// cards, x ≈ 0.0002 + 1.02 ≈ 1.02 and y = ((10-8)/28.3)^2 + 1.05 ≈ 1.055.
		v3Scale.x = Mathf.Pow( ( nCardCount - 16.9f ) / 20.0f, 8.0f ) + 1.02f;
		v3Scale.y = 1.06f;

		if ( nCardCount > 4 ) {
			v3Scale.y = Mathf.Pow( ( nCardCount - 8.0f ) / 28.3f, 2.0f ) + 1.05f;
		}

		Vector3 v3CanvasScale = m_CanvasTransform.localScale;
		// Dividing by the root canvas scale cancels that scale; a zero axis skips the division
		// entirely.
		if (v3CanvasScale.x != 0.0f &&  v3CanvasScale.y != 0.0f) {
			v3Scale.x *= 1.0f / v3CanvasScale.x;
			v3Scale.y *= 1.0f / v3CanvasScale.y;
		}

		m_RectTransform.localScale = v3Scale;
	}
}
