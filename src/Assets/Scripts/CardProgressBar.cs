/*
 * Shows a card's progress as one of a set of sprites chosen by tenths of completion. A text
 * counter beside it shows the turns remaining, capped at 99.
 */
using TMPro;
using UnityEngine;

public class CardProgressBar : MonoBehaviour
{
	public TextMeshPro	m_ProgressCounter;
	public Sprite[]		m_ProgressBar;

	SpriteRenderer	m_SpriteRenderer;

	// Use this for initialization
	void Awake () 
	{
		m_SpriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void SetProgress( int nProgress, int nMax, int nLabourPerTurn )
	{
		if( !m_SpriteRenderer )
		{
			return;
		}

		if( nMax == 0 )
		{
			nMax = 1;
		}

		if( nLabourPerTurn == 0 )
		{
			nLabourPerTurn = 1;
		}

		// Progress maps to tenths: 37 of 50 is 7.4, shown as sprite 7. Any nonzero progress shows
		// at least sprite 1, and the index is clamped to the last sprite.
		int percent = Mathf.RoundToInt( (float)nProgress / (float)nMax * 10 );

		if( percent == 0 && nProgress > 0 )
		{
			percent = 1;
		}

		if( percent > m_ProgressBar.Length -1 )
		{
			percent = m_ProgressBar.Length - 1;
		}

		m_SpriteRenderer.sprite = m_ProgressBar[percent];

		// Rounds up, so 13 labour left at 5 per turn shows 3; the zero replacements above keep
		// both divisions defined.
		int turns = (int)(Mathf.Ceil( (float)(nMax - nProgress) / (float)nLabourPerTurn ));

		if( turns > 99 )
		{
			turns = 99;
		}

		m_ProgressCounter.text = turns.ToString();
	}
}
