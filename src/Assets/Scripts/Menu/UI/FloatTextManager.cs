using System.Collections.Generic;
using UnityEngine;

using ParhelionTools.Assertions;


public class FloatTextManager : MonoBehaviour
{
	UIManager m_sUIManager = null;

	int m_nPoolSize = 100;
	public GameObject m_oFloatTextPrefab = null;
	List<GameObject> m_ObjectPool = null;
	List<GameObject> m_UsedPool = null;


	// Initialisation
	void Start()
	{
		m_sUIManager = UIManager.GetInstance();

		// The pool is created once at this size and never grows.
		m_ObjectPool = new List<GameObject>( m_nPoolSize );
		m_UsedPool = new List<GameObject>( m_nPoolSize );

		for( int i = 0; i < m_nPoolSize; i++ )
		{
			GameObject oObj = Instantiate( m_oFloatTextPrefab );
			oObj.transform.SetParent( transform, false );
			oObj.SetActive( false );
			m_ObjectPool.Add( oObj );
		}
	}

	// Gets an object from the pool offline list, adds it to the used list
	GameObject Allocate()
	{
		// Takes from the end for O(1) removal. There must be a free object, or the index is -1.
		int nIndex = m_ObjectPool.Count - 1;
		GameObject oObj = m_ObjectPool[nIndex];
		oObj.SetActive( true );
		m_ObjectPool.RemoveAt( nIndex );
		m_UsedPool.Add( oObj );

		return oObj;
	}

	// Removes the object from the used list, and adds it to the offline list
	public void Deallocate( GameObject oObj )
	{
		oObj.SetActive( false );
		// Linear search through the live list.
		m_UsedPool.Remove( oObj );
		m_ObjectPool.Add( oObj );
	}

	// Shows the floating text
	public void ShowWorldText( Vector3 v3WorldPos, string szText )
	{
		Assert.Valid( m_sUIManager );

		GameObject oActiveObject = Allocate();
		// Set as localPosition because pooled objects are children of this transform.
		oActiveObject.transform.localPosition = m_sUIManager.WorldToCanvasPos( v3WorldPos );
		oActiveObject.GetComponent<FloatText>().Show( szText );
	}
}
