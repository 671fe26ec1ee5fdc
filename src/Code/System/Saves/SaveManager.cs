/*
 * Debug hotkeys that snapshot and restore play through DebugSave, checked in Update each frame.
 * Keypad minus records the prototype name of each card in play, plus each prototype whose card or
 * upgrade is unlocked across all card types, and writes the file. Keypad plus resets play, reads
 * the file, respawns the recorded cards and reapplies both kinds of unlock.
 */
using UnityEngine;
using ParhelionTools.Assertions;

//Debug saving and loading of the cards in play and unlocked cards.
public class SaveManager
{
	private CardFactory			m_sCardFactory;
	private CardManager			m_sCardManager;

	//INTERFACE****************************************************************************************************
	public SaveManager()
	{
		GameManager GM = GameManager.GetInstance();

		m_sCardManager = GM.GetCardManager();
		m_sCardFactory = GM.GetCardFactory();
	}
	
	//PUBLIC METHODS***********************************************************************************************
	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.KeypadMinus))
		{
			Assert.Valid(m_sCardFactory);

			DebugSave save = new DebugSave();

			//Save card list
			int nCount = m_sCardManager.GetCardsInPlayCount();
			for(int i = 0; i < nCount; i++)
			{
				// Assumes every card in play carries a Card component.
				CardData Data = m_sCardManager.GetCardInPlay(i).GetComponent<Card>().GetCardData();
				save.m_CardList.Add(Data.GetPrototypeName());
			}

			//Save unlocked cards
			for(int i = 0; i < (int)ECardType.Count; i++)
			{
				// ECardType.Count bounds the loop, so each type index from 0 to Count-1 is
				// visited.
				nCount = m_sCardFactory.GetPrototypeCountByType((ECardType)i);
				for(int k = 0; k < nCount; k++)
				{
					CardData Data = m_sCardFactory.GetCardData((ECardType)i, k);

					if(Data.GetUnlocked())
					{
						save.m_UnlockedList.Add(Data.GetPrototypeName());
					}

					// A prototype with both flags lands in both lists.
					if(Data.GetUpgradeUnlocked())
					{
						save.m_UpgradesList.Add(Data.GetPrototypeName());
					}
				}
			}

			save.Serialize();
		}

		if(Input.GetKeyDown(KeyCode.KeypadPlus))
		{
			// Play is cleared first so restored cards replace, rather than join, those already in
			// play.
			m_sCardManager.ResetPlay();

			DebugSave save = new DebugSave();
			save.Deserialize();

			foreach(var szName in save.m_CardList)
			{
				// A null source card uses the overload without a position, as ModuleGame's
				// single-argument SpawnCard does.
				int nID = m_sCardManager.SpawnCard(null, szName);
				CardJob Job = m_sCardManager.GetCardByInstanceID(nID).GetComponent<CardJob>();

				if(Job)
				{
					Job.InstantComplete(false);
				}
			}

			foreach(var szName in save.m_UnlockedList)
			{
				m_sCardManager.UnlockCard(szName);
			}

			foreach(var szName in save.m_UpgradesList)
			{
				m_sCardManager.UnlockUpgrade(szName);
			}
		}
	}
}
