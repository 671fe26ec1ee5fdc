/*
 * Maps table positions to the slots of a fixed grid of cards and finds the free slot nearest a
 * wanted place. A slot is taken when a non-worker card in play lies on it, or when an earlier
 * search handed it out. Those handouts stay pending until ResetPendingBlocks, so cards placed one
 * after another get different slots even before they move. The three FindEmptyPosition forms turn
 * a world point, an aligned slot offset or a card type into a point, and all of them end in
 * FindNearestFree.
 */
using System.Collections.Generic;
using UnityEngine;
using ParhelionTools.Assertions;

public class LocationManager
{
	public enum EAlignment
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Centre
	}

	// The grid is centred on the table's origin, one card plus a gap per slot
	private const int		m_nGridWidth = 41;
	/// <summary>
	/// Odd sizes give a true centre slot: 41 / 2 = 20 and 17 / 2 = 8 are the column and row at the
	/// origin.
	/// </summary>
	private const int		m_nGridHeight = 17;
	private const float		m_fGap = 0.1f;
	private const float		m_fSlotWidth = GameRules.m_fCardWidth + m_fGap;
	private const float		m_fSlotHeight = GameRules.m_fCardHeight + m_fGap;

	private GameObject		m_oGrid;
	private List<int>		m_lPendingBlocks = new List<int>();

	public	LocationManager()
	{
		m_oGrid = new GameObject("Grid");
		m_oGrid.SetActive(GameRules.m_bAlwaysShowGrid);
	}

	public	static EAlignment StringToAlignment(string szAlignment)
	{
		// Any other string, "TopLeft" or null included, falls through to TopLeft.
		switch (szAlignment)
		{
			case "TopRight":	return EAlignment.TopRight;
			case "BottomLeft":	return EAlignment.BottomLeft;
			case "BottomRight":	return EAlignment.BottomRight;
			case "Centre":		return EAlignment.Centre;
		}
		return EAlignment.TopLeft;
	}

	public	void	SetGridVisible(bool bVisible)
	{
		// The rules flag wins over a request to hide.
		m_oGrid.SetActive(bVisible || GameRules.m_bAlwaysShowGrid);
	}

	public	void	ResetPendingBlocks()
	{
		m_lPendingBlocks.Clear();
	}

	// Slots count from the top left of the grid, x to the right and y downwards
	public	void	GetSlotByPos(Vector3 v3Pos, out int nX, out int nY)
	{
		// Rounding picks the nearest slot centre, and clamping sends points off the table to an
		// edge slot. Example: x of 3.2 slot widths gives 3 + 20 = column 23; y of -1.6 slot
		// heights gives 8 - (-2) = row 10.
		nX = Mathf.Clamp(Mathf.RoundToInt(v3Pos.x / m_fSlotWidth) + m_nGridWidth / 2, 0, m_nGridWidth - 1);
		nY = Mathf.Clamp(m_nGridHeight / 2 - Mathf.RoundToInt(v3Pos.y / m_fSlotHeight), 0, m_nGridHeight - 1);
	}

	public	void	SnapToGrid(Vector3 v3Pos, out Vector3 v3Snapped)
	{
		int nX, nY;
		GetSlotByPos(v3Pos, out nX, out nY);
		v3Snapped = GetSlotPos(nX, nY);
	}

	public	Vector3	FindEmptyPosition(Vector3 v3Pos)
	{
		// Slot positions lie at z 0, so the point is brought to that plane first.
		v3Pos.z = 0f;
		return FindNearestFree(v3Pos);
	}

	public	Vector3	FindEmptyPosition(int nX, int nY, EAlignment eAlignment)
	{
		// Corner alignments mirror the offsets from that corner, while Centre measures them from
		// the centre slot. Example: TopRight with (2, 1) becomes column 41 - 1 - 2 = 38, row 1.
		switch (eAlignment)
		{
			case EAlignment.TopRight:
				nX = m_nGridWidth - 1 - nX;
				break;
			case EAlignment.BottomLeft:
				nY = m_nGridHeight - 1 - nY;
				break;
			case EAlignment.BottomRight:
				nX = m_nGridWidth - 1 - nX;
				nY = m_nGridHeight - 1 - nY;
				break;
			case EAlignment.Centre:
				nX += m_nGridWidth / 2;
				nY += m_nGridHeight / 2;
				break;
		}
		// Offsets past the edge are clamped to the border slot, and the search starts from there.
		nX = Mathf.Clamp(nX, 0, m_nGridWidth - 1);
		nY = Mathf.Clamp(nY, 0, m_nGridHeight - 1);
		return FindNearestFree(GetSlotPos(nX, nY));
	}

	// Each card type gathers around its own home slot, offset from the centre
	public	Vector3	FindEmptyPosition(ECardType eCardType)
	{
		// Types not listed keep offset (0, 0), the centre slot. Rows count downwards, so a y of -3
		// is three rows above the centre: row 8 - 3 = 5.
		int nX = 0;
		int nY = 0;
		switch (eCardType)
		{
			case ECardType.Colonist:
				nX = -6;
				break;
			case ECardType.Tech:
			case ECardType.Expedition:
			case ECardType.Discovery:
				nX = 6;
				break;
			case ECardType.Event:
				nX = 6;
				nY = -3;
				break;
			case ECardType.Attack:
				nY = -3;
				break;
		}
		return FindEmptyPosition(nX, nY, EAlignment.Centre);
	}

	// Private
	private	Vector3	GetSlotPos(int nX, int nY)
	{
		// Inverse of GetSlotByPos: column 20, row 8 lands on the origin.
		return new Vector3((nX - m_nGridWidth / 2) * m_fSlotWidth, (m_nGridHeight / 2 - nY) * m_fSlotHeight, 0f);
	}

	private	Vector3	FindNearestFree(Vector3 v3Pos)
	{
		// Rebuilt on every call, first from the pending handouts and then from the cards in play;
		// the index is row * width + column.
		bool[] aTaken = new bool[m_nGridWidth * m_nGridHeight];
		foreach (int nBlock in m_lPendingBlocks)
		{
			aTaken[nBlock] = true;
		}

		CardManager sCardManager = GameManager.GetInstance().GetCardManager();
		Assert.Valid(sCardManager);
		for (int i = 0; i < sCardManager.GetCardsInPlayCount(); i++)
		{
			GameObject oCard = sCardManager.GetCardInPlay(i);
			CardJob sJob = oCard.GetComponent<CardJob>();
			// Worker cards are left out, so the slots they lie on count as free.
			if (sJob && sJob.GetIsWorker())
			{
				continue;
			}
			int nCardX, nCardY;
			GetSlotByPos(oCard.transform.position, out nCardX, out nCardY);
			// Each other card marks the slot it rounds to; a card off the grid marks the clamped
			// edge slot.
			aTaken[nCardY * m_nGridWidth + nCardX] = true;
		}

		int nBest = -1;
		float fBestDist = float.MaxValue;
		// The scan runs in index order with a strict less-than, so on equal distances the slot
		// earliest in row order wins, top row first and then leftmost.
		for (int i = 0; i < aTaken.Length; i++)
		{
			if (aTaken[i])
			{
				continue;
			}
			Vector3 v3Diff = GetSlotPos(i % m_nGridWidth, i / m_nGridWidth) - v3Pos;
			// Squared distance is enough for comparing, so no square root is taken.
			float fDist = v3Diff.x * v3Diff.x + v3Diff.y * v3Diff.y;
			if (fDist < fBestDist)
			{
				fBestDist = fDist;
				nBest = i;
			}
		}

		// Reached only when every slot is taken. The snapped slot is then returned even though it
		// is taken, and nothing is added to the pending list.
		if (nBest < 0)
		{
			Debug.Log("LocationManager: no free slot left on the table");
			Vector3 v3Snapped;
			SnapToGrid(v3Pos, out v3Snapped);
			return v3Snapped;
		}

		// Reserved until ResetPendingBlocks, so later searches skip it.
		m_lPendingBlocks.Add(nBest);
		return GetSlotPos(nBest % m_nGridWidth, nBest / m_nGridWidth);
	}
}
