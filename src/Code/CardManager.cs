/*
 * Keeps the registry of cards on the board and drives their life cycle from spawn to destruction,
 * plus the turn-based pollution, rebellion, strike and attack events that act on them. Every card
 * in play sits in one master list and, when it has a Card component, in an instance-ID map and in
 * the building, colonist or attack list that matches its type. Spawning asks the factory for the
 * object, queues its arrival animation with the action manager and registers it at once. Removal
 * is split: cards leave every list immediately but are only deactivated, and the objects are
 * destroyed later in one batch. Init must run before any method that touches another manager,
 * since those references are only fetched there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using ParhelionTools.Assertions;

public class	CardManager
{	
	private	GameManager				m_sGameManager;
	private	CardFactory				m_CardFactory;
	private	DeckManager				m_DeckManager;
	private	ActionManager			m_ActionManager;
	private	LocationManager			m_LocationManager;
	private	ResourceManager			m_ResourceManager;
	private	AttackManager			m_AttackManager;
	private	SpeechManager			m_SpeechManager;
	private	SoundManager			m_sSoundManager;
	private	LuaEventManager			m_LuaEventManager;
	private UIManager				m_sUIManager;

	/// <summary>
	/// Each roll from these bags is compared with a chance value from GameRules; a bag is reset
	/// whenever its event fires or the surplus leaves the range that can trigger it.
	/// </summary>
	private	ShuffleBag				m_PollutionRand;
	private	ShuffleBag				m_MoraleRand;

	/// <summary>
	/// Master list of cards on the board; the building, colonist and attack lists below are subsets
	/// of it, filtered by card type.
	/// </summary>
	private	List<GameObject>		m_CardsInPlay = new List<GameObject>();
	/// <summary>
	/// Keyed by the Card component's Unity instance ID, which is the handle Lua calls use; hidden
	/// cards stay in this map so ShowCard can find them again.
	/// </summary>
	private	Dictionary<int, GameObject> m_CardsByInstanceID = new Dictionary<int, GameObject>();
	private List<GameObject>		m_BuildingCards = new List<GameObject>();
	private List<GameObject>		m_ColonistCards = new List<GameObject>();
	private List<GameObject>		m_AttackCards = new List<GameObject>();
	/// <summary>
	/// Colonists currently on strike, in the order they were put on strike; UpdateStrike releases
	/// them from the front.
	/// </summary>
	private List<GameObject>		m_StrikeList = new List<GameObject>();
	/// <summary>
	/// Cards already taken out of play and deactivated, waiting for DestroyPendingCards.
	/// </summary>
	private	List<GameObject>		m_PendingDestruction = new List<GameObject>();

	private	int						m_nMaxSpawns = 3;
	/// <summary>
	/// Raised at the start of SpawnCard and CloneCard and set back to 0 when they finish; both
	/// refuse to spawn once it reaches m_nMaxSpawns.
	/// </summary>
	private	int						m_nSpawnedCardCount;
	/// <summary>
	/// Calls of ProcessPollution since the last pollution card, or since pollution last left the
	/// triggering range.
	/// </summary>
	private	int						m_nTurnsSincePollution;
	private	int						m_nTurnsSinceMorale;

	/// <summary>
	/// One of these names is picked at random when an attack starts while the attack cap still has
	/// room, alongside one danger sting.
	/// </summary>
	private string[]				m_aCombatRoar = {"CombatRoar1", "CombatRoar2", "CombatRoar3"};
	private string[]				m_aDangerSound = {"Immediate_Danger-00", "Immediate_Danger-01", "Immediate_Danger-02", "Immediate_Danger-03"};

	/// <summary>
	/// Only the random bags are built here; every manager reference stays null until Init runs.
	/// </summary>
	public	CardManager()
	{
		m_PollutionRand = new ShuffleBag(1, 100, 1);
		m_MoraleRand = new ShuffleBag(1, 100, 1);
	}

	// -- Init
	public	void	Init()
	{
		// GameManager must already exist and have built its managers, because each reference is
		// copied once here and never refreshed.
		m_sGameManager	= GameManager.GetInstance();		
		m_ResourceManager	= m_sGameManager.GetResourceManager();
		m_LocationManager = m_sGameManager.GetLocationManager();
		m_ActionManager		= m_sGameManager.GetActionManager();
		m_DeckManager		= m_sGameManager.GetDeckManager();
		m_CardFactory		= m_sGameManager.GetCardFactory();
		m_AttackManager		= m_sGameManager.GetAttackManager();
		m_SpeechManager = m_sGameManager.GetSpeechManager();
		m_LuaEventManager	= m_sGameManager.GetLuaEventManager();
		m_sSoundManager		= m_sGameManager.GetSoundManager();
		m_sUIManager		= UIManager.GetInstance();
	}

	// -- Card flow
	public	void	ResetPlay()
	{
		// Iterates over a copy because AddToDiscardList removes the card from m_CardsInPlay, and
		// changing a List during foreach throws.
		foreach (GameObject oCard in new List<GameObject>(m_CardsInPlay))
		{
			AddToDiscardList(oCard);
		}
	}

	// -- Card flow
	public	void	PutCardIntoPlay(GameObject oCard)
	{
		// A card is added to the master list even without a Card component, but only cards that
		// have one get a type list and an ID entry.
		m_CardsInPlay.Add(oCard);
		Card sCard = oCard.GetComponent<Card>();
		if (sCard)
		{
			ECardType ecardType = sCard.GetCardData().GetCardType();
			if (ecardType == ECardType.Building)
			{
				AddCardToList(m_BuildingCards, oCard);
			}
			if (ecardType == ECardType.Colonist)
			{
				AddCardToList(m_ColonistCards, oCard);
			}
			if (ecardType == ECardType.Attack)
			{
				AddCardToList(m_AttackCards, oCard);
			}

			// EntersPlay runs after the type lists are filled and before the ID is registered.
			sCard.EntersPlay();

			int nInstanceID = sCard.GetInstanceID();
			// Dictionary.Add throws on a duplicate key, so a card must not be put into play again
			// while its ID is still registered.
			m_CardsByInstanceID.Add(nInstanceID, oCard);
		}
	}

	// -- Card flow
	private	void	RemoveCardFromPlay(GameObject oCard)
	{
		// Requires both a Card and a CardJob component on the object.
		Card sCard = oCard.GetComponent<Card>();
		CardJob	sJob = oCard.GetComponent<CardJob>();
		int nInstanceID = sCard.GetInstanceID();

		// Lua is told the card is gone before any list changes, so scripts stop addressing this
		// instance ID.
		sCard.LeavesPlay();
		m_LuaEventManager.RemoveCard(nInstanceID);
		
		// Hide the speech bubble if this card was speaking
		GameObject oSpeaker = m_SpeechManager.GetSpeaker();
		if (oCard == oSpeaker)
		{
			m_SpeechManager.HideSpeech();
		}

		// Remove workers (reverse snap)
		GameObject oWorkingOn = sJob.GetWorkProject();
		if (oWorkingOn)
		{
			oWorkingOn.GetComponent<CardJob>().RemoveWorker(oCard, false);
			sJob.SetWorkProject(null);
		}
		sJob.RemoveAllWorkers();

		if (sCard && m_CardsByInstanceID.ContainsKey(nInstanceID))
		{
			m_CardsByInstanceID.Remove(nInstanceID);
		}

		m_CardsInPlay.Remove(oCard);

		ECardType ecardType = sCard.GetCardData().GetCardType();
		if (ecardType == ECardType.Building)
		{
			m_BuildingCards.Remove(oCard);
		}
		if (ecardType == ECardType.Colonist)
		{
			m_ColonistCards.Remove(oCard);
			// Every colonist leaving play through here counts as a death and every attack card as
			// an enemy killed, whatever caused the removal.
			ScoreManager.IncreaseColonistDeaths();
		}
		if (ecardType == ECardType.Attack)
		{
			m_AttackCards.Remove(oCard);
			ScoreManager.IncreaseEnemiesKilled();
		}

		if (m_StrikeList.Contains(oCard))
		{
			m_StrikeList.Remove(oCard);
		}
	}

	// Card Effects

	public	void	ProcessPollution()
	{
		Assert.Valid(m_ResourceManager);
		// The positive surplus indexes the GameRules pollution tables, so each table needs an
		// entry for every value from 1 to m_nMaxPollution.
		int nNetPollution = m_ResourceManager.GetSurplus(EResource.Pollution);
		if (nNetPollution > 0 && nNetPollution <= GameRules.m_nMaxPollution)
		{
			// A zero minimum disables pollution at that surplus. Example with min 2, max 5, chance
			// 30: on calls where the counter is 0 or 1 nothing happens, from 2 to 4 a roll of 30
			// or less fires, and at 5 the card is forced.
			if	(m_nTurnsSincePollution >= GameRules.m_anPollutionMin[nNetPollution] && GameRules.m_anPollutionMin[nNetPollution] > 0)
			{
				int nRand = m_PollutionRand.GetNumber();
				if ((m_nTurnsSincePollution >= GameRules.m_anPollutionMax[nNetPollution] && GameRules.m_anPollutionMax[nNetPollution] > 0)
					|| nRand <= GameRules.m_anPollutionChance[nNetPollution])
				{
					// After firing the counter is zeroed and then incremented below, so the next
					// call starts from 1.
					m_nTurnsSincePollution = 0;
					m_PollutionRand.Reset();
					DrawCard(null, "Pollution");
				}
			}
			m_nTurnsSincePollution++;		// Count upwards
		}
		else
		{
			m_nTurnsSincePollution = 0;		// Reset to 0
			m_PollutionRand.Reset();
		}
	}

	public	void	ProcessMorale()
	{
		Assert.Valid(m_ResourceManager);
		// Rebellion is checked when net morale is at or below m_nRebellionStart; the tables are
		// indexed by its magnitude, so a surplus of -4 reads index 4 and the tables must cover
		// every magnitude that can be reached.
		int nNetMorale = m_ResourceManager.GetSurplus(EResource.Morale);
		int nAbsNetMorale = Mathf.Abs(nNetMorale);
		if (nNetMorale <= GameRules.m_nRebellionStart)
		{
			// Same gate as pollution: a zero minimum disables the event, reaching a nonzero
			// maximum forces it, and in between a roll at or below the chance triggers it.
			if	(m_nTurnsSinceMorale >= GameRules.m_anMoraleMin[nAbsNetMorale] && GameRules.m_anMoraleMin[nAbsNetMorale] > 0)
			{
				int nRand = m_MoraleRand.GetNumber();
				if ((m_nTurnsSinceMorale >= GameRules.m_anMoraleMax[nAbsNetMorale] && GameRules.m_anMoraleMax[nAbsNetMorale] > 0)
					|| nRand <= GameRules.m_anMoraleChance[nAbsNetMorale])
				{
					m_nTurnsSinceMorale = 0;
					m_MoraleRand.Reset();
					DrawCard(null, "Rebellion");
				}
			}
			m_nTurnsSinceMorale++;		// Count upwards
		}
		else
		{
			m_nTurnsSinceMorale = 0;		// Reset to 0
			m_MoraleRand.Reset();
		}
	}

	// -- Does bulk destruction once per turn to minimize spikes
	public	void	DestroyPendingCards()
	{
		// Every card here was deactivated and removed from all lists by AddToDiscardList, so
		// nothing else still refers to them through this manager.
		foreach (GameObject oCard in m_PendingDestruction)
		{
			Object.Destroy(oCard);
		}

		m_PendingDestruction.Clear();
	}

	// -- Add to the cleanup
	public	void	AddToDiscardList(GameObject oCard)
	{
		Assert.Valid(m_ResourceManager);
		// Removal is immediate so counts, lookups and Lua stop seeing the card right away, even
		// though the object survives until DestroyPendingCards.
		RemoveCardFromPlay(oCard);		// Remove now
		oCard.SetActive(false);
		// AddCardToList skips duplicates, so discarding the same card twice queues one
		// destruction.
		AddCardToList(m_PendingDestruction, oCard);
		// Resources are recomputed after the card has left the lists, so its production and upkeep
		// no longer count.
		m_ResourceManager.UpdateResources(false);
	}

	// -- Destroy via action queue
	public	void	DestroyCardByAction(GameObject oCard)
	{
		Assert.Valid(m_ActionManager);
		// A card already flagged for destruction is not queued again; the flag is read here, not
		// set.
		bool bDestructionPending = oCard.GetComponent<Card>().GetCardData().GetDestructionPending();
		if (!bDestructionPending)
		{
			m_ActionManager.AddAction_Discard(oCard);
		}
	}

	// -- (Un)Lock Card
	public	void	UnlockCard(string szPrototypeName)
	{
		Assert.Valid(m_CardFactory);
		// Changes the prototype data held by the factory, which affects cards created from it
		// afterwards.
		CardData sData = m_CardFactory.GetCardData(szPrototypeName);

		if (sData)	// Will be null where card lives in another branch
		{
			sData.SetUnlocked(true);
			// Shows the icon that marks a newly unlocked card.
			m_sUIManager.SetNewIconVisible();
		}
		else
		{
			Debug.Log("Attempting to unlock unknown card " + szPrototypeName);
		}
	}

	public	void	UnlockUpgrade(string szPrototypeName)
	{
		Assert.Valid(m_CardFactory);
		CardData sData = m_CardFactory.GetCardData(szPrototypeName);

		// Set the value on the base card
		if (sData)	// Will be null where card lives in another branch
		{
			sData.UnlockUpgrade(true);

			// Update the card in play
			foreach (GameObject oCard in m_CardsInPlay)
			{
				CardData sPlayData = oCard.GetComponent<Card>().GetCardData();
				if (sPlayData.GetPrototypeName() == szPrototypeName)
				{
					sPlayData.UnlockUpgrade(true);
				}
			}
		}
		else
		{
			Debug.Log("Attempting to unlock upgrade on unknown card " + szPrototypeName);
		}
	}

	// -- BEGIN SPAWN REGION
	private	int SpawnCard(Card sActiveCard, string szPrototypeName, Vector3 v3Pos)
	{
		Assert.Valid(m_CardFactory);
		Assert.Valid(m_ActionManager);
		// Refusals and failures return 0, which callers treat as no card.
		if (m_nSpawnedCardCount >= m_nMaxSpawns)
		{
			Debug.Log("Error: Too many cards spawning at once");
			return 0;
		}
		
		// Max 3 attack cards
		if (m_CardFactory.GetCardData(szPrototypeName)?.GetCardType() == ECardType.Attack)
		{
			if (GetAttackCardCount() >= GameRules.m_nMaxAttackers)
			{
				return 0;
			}
		}

		// Spawning from the board, decks fork this logic first
		m_nSpawnedCardCount++;
		int nInstanceID = 0;
		GameObject oCard = m_CardFactory.CreateCard(szPrototypeName);

		if (oCard)
		{
			nInstanceID = GetCardInstanceID(oCard);
			Card sCard = oCard.GetComponent<Card>();
			// The arrival animation is queued first and the card is registered at once, so it
			// counts as in play before the animation plays.
			m_ActionManager.AddAction_EntersPlay(sActiveCard, sCard, v3Pos);
			PutCardIntoPlay(oCard);
		}
		else
		{
			Debug.Log("Attempting to spawn an invalid card: " + szPrototypeName);
		}

		m_nSpawnedCardCount = 0;
		return nInstanceID;
	}

	// -- Basic Spawning - Lua calls
	public	int SpawnCard(Card sActiveCard, string szPrototypeName)
	{
		Assert.Valid(m_CardFactory);
		Assert.Valid(m_LocationManager);
		CardData sCardData = m_CardFactory.GetCardData(szPrototypeName);
		if (Assert.Valid(sCardData, "SpawnCard - Requested card does not exist:", szPrototypeName))
		{
			// The target slot is chosen by card type.
			return SpawnCard(sActiveCard, szPrototypeName, m_LocationManager.FindEmptyPosition(sCardData.GetCardType()));
		}
		
		return 0;
	}

	public	int SpawnCard(Card sActiveCard, string szPrototypeName, int nSnapX, int nSnapY, LocationManager.EAlignment eAlignment)
	{
		Assert.Valid(m_LocationManager);
		// The target slot is searched from the given snap coordinates using the given alignment.
		return SpawnCard(sActiveCard, szPrototypeName, m_LocationManager.FindEmptyPosition(nSnapX, nSnapY, eAlignment));
	}

	public	int	GetCardInstanceID(GameObject oCard)
	{
		Card sCard = oCard.GetComponent<Card>();
		if (sCard)
		{
			return sCard.GetInstanceID();
		}
			
		// Returns -1 when there is no Card component, unlike the spawn methods, which return 0 for
		// no card.
		return -1;
	}

	public GameObject GetCardByInstanceID(int nInstanceID)
	{
		if (m_CardsByInstanceID.ContainsKey(nInstanceID))
		{
			return m_CardsByInstanceID[nInstanceID];
		}

		return null;
	}

	// -- END SPAWN REGION

	public	void	AddCondition(GameObject oCard, ECondition eCondition)
	{
		// None and All are ignored here.
		if ((eCondition == ECondition.None) || (eCondition == ECondition.All))
		{
			return;
		}

		Card sCard = oCard.GetComponent<Card>();
		if (sCard)
		{
			sCard.GetCardData().AddCondition(eCondition);
		}
	}

	public	void	AddCondition(int nInstanceID, string szCondition)
	{
		GameObject oCard = GetCardByInstanceID(nInstanceID);
		if (oCard)
		{
			// An unknown instance ID does nothing; the string is converted before the ECondition
			// overload applies it.
			ECondition eCondition = StaticData.StringToCondition(szCondition);
			AddCondition(oCard, eCondition);
		}
	}

	public	GameObject	GetRandomBuilding()
	{
		if (m_BuildingCards.Count <= 0)
		{
			return null;
		}

		int nIndex = Rand.GetInt(0, m_BuildingCards.Count);
		return m_BuildingCards[nIndex];
	}

	public	void	DamageRandomBuilding(int nCardCount)
	{
		int nMax = m_BuildingCards.Count;
		if (nMax <= 0) 
		{
			return;
		}
		// Indices come from a bag over 0 to nMax - 1, one per requested card.
		ShuffleBag sRand = new ShuffleBag(0, nMax-1, 1);
		for (int i=0; i<nCardCount; i++)
		{ 
			int nIndex = sRand.GetNumber();
			GameObject oCard = m_BuildingCards[nIndex];
			AddCondition(oCard, ECondition.Damage);
		}
	}

	public	GameObject	GetRandomColonist()
	{
		if (m_ColonistCards.Count <= 0)
		{
			return null;
		}

		int nIndex = Rand.GetInt(0, m_ColonistCards.Count);
		return m_ColonistCards[nIndex];
	}

	public	void		DamageRandomColonist(int nCardCount, ECondition eCondition)
	{
		int nMax = m_ColonistCards.Count;
		if (nMax <= 0) 
		{
			return;
		}

		ShuffleBag sRand = new ShuffleBag(0, nMax-1, 1);
		for (int i=0; i<nCardCount; i++)
		{ 
			int nIndex = sRand.GetNumber();
			GameObject oCard = m_ColonistCards[nIndex];
			AddCondition(oCard, eCondition);
		}
	}

	public	void	DamageOtherColonist(GameObject oThisCard, ECondition eCondition)
	{
		// Needs at least two colonists so that some colonist other than this one can be picked.
		if (m_ColonistCards.Count <= 1) return;

		// Totally random, will miss more often than not
		int nIndex = Rand.GetInt(0, m_ColonistCards.Count);

		// Skip if you picked this one
		if (m_ColonistCards[nIndex] == oThisCard)
		{
			return;
		}

		Card sCard = m_ColonistCards[nIndex].GetComponent<Card>();	
		if (sCard)
		{
			CardData sCardData = sCard.GetCardData();
			// Unlike AddCondition, a condition the target already has is not added again.
			if (!sCardData.GetConditionByType(eCondition))
			{
				sCardData.AddCondition(eCondition);
			}
		}
	}

	public	void	DiscardRandomColonist(int nCardCount)
	{
		int nMax = m_ColonistCards.Count;
		ShuffleBag sRand = new ShuffleBag(0, nMax-1, 1);
		if (nMax <= 0) 
		{
			return;
		}
		for (int i=0; i<nCardCount; i++)
		{ 
			int nIndex = sRand.GetNumber();
			GameObject oCard = m_ColonistCards[nIndex];
			// Destruction only goes through the action queue, so m_ColonistCards keeps its indices
			// for the whole loop.
			DestroyCardByAction(oCard);
		}
	}

	public	void	ProcessPowerShortage(int nPowerDeficit)
	{
		List<Card> sPowerDownList = new List<Card>();
		for (int i=0; i<m_BuildingCards.Count; i++)
		{
			Card sCard = m_BuildingCards[i].GetComponent<Card>();
			CardData sCardData = sCard.GetCardData();
			// Candidates can power down, are powered now and consume power; buildings with zero
			// consumption would not help cover the deficit.
			if ((sCardData.GetCanPowerDown()) && (sCardData.GetPowerEnabled()) && 
				(sCardData.GetStat(EResource.Power, EChange.Consumption) != 0))
			{
				sPowerDownList.Add(sCard);
			}
		}

		if (sPowerDownList.Count <= 0)
		{
			return;
		}

		ShuffleBag sRand = new ShuffleBag(0, sPowerDownList.Count-1, 1);
		// One draw per unit of deficit; a deficit of 0 or less disables nothing.
		for (int i=0; i<nPowerDeficit; i++)
		{
			int nIndex = sRand.GetNumber();
			sPowerDownList[nIndex].GetCardData().SetPowerEnabled(false);
		}
	}

	public	void	UpdateStrike()
	{
		Assert.Valid(m_ResourceManager);
		int nNetMorale = m_ResourceManager.GetSurplus(EResource.Morale);
		int nNumberNeeded = 0;
		if (nNetMorale <= GameRules.m_nStrikesStart)
		{
			// Integer division gives one striker at the threshold and one more per
			// m_nStrikeFrequency below it. Example with start -2 and frequency 3: morale -7 gives
			// |-5| / 3 + 1 = 2 strikers, and morale -2 gives 1.
			nNumberNeeded = Mathf.Abs(nNetMorale - GameRules.m_nStrikesStart) / GameRules.m_nStrikeFrequency + 1;
		}
		int nNumberExisting = m_StrikeList.Count;

		if	(nNumberNeeded > nNumberExisting)
		{
			// Put some cards on strike
			for (int i=0; i<nNumberNeeded-nNumberExisting; i++)
			{
				// Each missing striker is the first colonist in list order that can strike and
				// isn't already striking; if none qualifies, fewer than needed go on strike.
				for (int j=0; j<m_ColonistCards.Count; j++)
				{
					GameObject oCard = m_ColonistCards[j];
					CardJob sJob = oCard.GetComponent<CardJob>();
					// Check if they can strike and are not already striking
					CardData sCardData = sJob.GetCardData();
					if (sCardData.GetCanStrike() && (!m_StrikeList.Contains(oCard)))
					{
						// A striking colonist is pulled off its work project before being flagged.
						GameObject oWorkingOn = sJob.GetWorkProject();
						if (oWorkingOn)
						{
							oWorkingOn.GetComponent<CardJob>().RemoveWorker(oCard, false);
							sJob.SetWorkProject(null);
						}
						sCardData.SetOnStrike(true);
						AddCardToList(m_StrikeList, oCard);
						break;
					}
				}
			}
		}
		else if (nNumberNeeded < nNumberExisting)
		{
			// Take some cards off strike
			int nRemove = nNumberExisting - nNumberNeeded;
			// Iterates over a copy because strikers are removed from m_StrikeList inside the loop;
			// the earliest strikers are released first.
			List<GameObject> sList = new List<GameObject>(m_StrikeList);
			for (int i=0; i<nRemove; i++)
			{
				GameObject oStriker = sList[i];
				oStriker.GetComponent<CardJob>().GetCardData().SetOnStrike(false);
				m_StrikeList.Remove(oStriker);
			}
		}
	}

	public	bool	GetIsCardOnStrike(GameObject oCard)
	{
		return m_StrikeList.Contains(oCard);
	}

	public	int	GetCardsInPlayCount()
	{
		return m_CardsInPlay.Count;
	}

	public	GameObject	GetCardInPlay(int nIndex)
	{
		// nIndex must be in 0 to GetCardsInPlayCount() - 1.
		return m_CardsInPlay[nIndex];
	}

	public	void	StartAttack(Card sActiveCard)
	{
		Assert.Valid(m_sGameManager);

		bool bFirstAttack = false;
		// Read before any attack card is drawn, so the sounds below play only if the attack cap
		// still had room when the attack began.
		if (GetAttackCardCount() < GameRules.m_nMaxAttackers)
		{
			bFirstAttack = true;
		}

		int nEasyAttacks = m_AttackManager.GetEasyAttacks();
		int nMediumAttacks = m_AttackManager.GetMediumAttacks();
		int nHardAttacks = m_AttackManager.GetHardAttacks();

		// Each draw goes through SpawnCard, so the attack cap and spawn limit can drop some of
		// these cards.
		for (int i=0; i<nEasyAttacks; i++)
		{
			DrawCard(sActiveCard, "EasyAttack");
		}

		for (int i=0; i<nMediumAttacks; i++)
		{
			DrawCard(sActiveCard, "MediumAttack");
		}

		for (int i=0; i<nHardAttacks; i++)
		{
			DrawCard(sActiveCard, "HardAttack");
		}

		if (nEasyAttacks > 0 || nMediumAttacks > 0 || nHardAttacks > 0)
		{
			// Counted once per call that requested any attack card, however many cards were drawn.
			ScoreManager.IncreaseAttacks();

			if (bFirstAttack)
			{
				// Play combat audio
				int len = m_aCombatRoar.Length;
				if(len > 0)
				{
					int roarIndex = UnityEngine.Random.Range(0, len);
					m_sSoundManager.PlaySound(m_aCombatRoar[roarIndex], ESoundType.Combat);
				}
				len = m_aDangerSound.Length;
				if(len > 0)
				{
					int stingIndex = UnityEngine.Random.Range(0, len);
					m_sSoundManager.PlaySound(m_aDangerSound[stingIndex], ESoundType.Sting);
				}
			}

			// After the increment above, a count of 1 means this is the first attack recorded by
			// ScoreManager.
			if (ScoreManager.GetAttacks() == 1)
			{
				m_ActionManager.AddAction_Delay(null, 0.5f);	// Space out from collection visual
				m_ActionManager.AddAction_ShowTutorial(4);
			}
		}
	}

	public bool GetUniqueGroupInPlay(string szGroup)
	{
		// An empty group means the card has no unique grouping, so it never clashes.
		if (szGroup == "") 
		{
			return false;
		}

		for (int i=0; i<m_CardsInPlay.Count; i++)
		{
			// Only m_CardsInPlay is checked, so hidden cards do not count toward their group.
			Card sCard = m_CardsInPlay[i].GetComponent<Card>();
			if (sCard)
			{
				if (sCard.GetCardData().GetUniqueGrouping() == szGroup)
				{
					return true;
				}
			}
		}

		return false;
	}

	// Building Card
	public	void	UpgradeCard(Card sCardToUpgrade)
	{
		Assert.Valid(m_CardFactory);
		Assert.Valid(m_ResourceManager);

		GameObject	oCardToUpgrade = sCardToUpgrade.gameObject;	
		CardData	sCardData = sCardToUpgrade.GetCardData();
		// This neither checks nor charges resources; BuyUpgrade handles the cost separately.
		if (!sCardData.GetUpgradeAvailable())
		{
			return;
		}

		string szNewCardName = sCardData.GetUpgradeCard();
		// The old card leaves play at once but is only deactivated, so its transform can still be
		// read below for the new card's position.
		AddToDiscardList(oCardToUpgrade);
		GameObject oNewCard = m_CardFactory.CreateCard(szNewCardName);
		PutCardIntoPlay(oNewCard);
		oNewCard.transform.position = oCardToUpgrade.transform.position;
		// The upgraded card is completed immediately instead of starting as a blueprint.
		oNewCard.GetComponent<CardJob>().InstantComplete(false);
		ScoreManager.IncreaseUpgraded();
	}

	public	int	ReplaceCard(Card sActiveCard, string szNewCardName)
	{
		Assert.Valid(m_CardFactory);
		Assert.Valid(m_ActionManager);

		if (!m_CardFactory.GetCardExists(szNewCardName))
		{
			Debug.Log("Attempting to spawn an invalid card: " + szNewCardName);
			return 0;
		}

		ECardType eNewType = m_CardFactory.GetCardData(szNewCardName).GetCardType();
		ECardType eActiveType = sActiveCard.GetCardData().GetCardType();

		// The attack cap only blocks a replacement that turns a non-attack card into an attack
		// card.
		if ((eNewType == ECardType.Attack) && (eActiveType != ECardType.Attack) && 
			(GetAttackCardCount() >= GameRules.m_nMaxAttackers))
		{
			return 0;
		}

		GameObject oNewCard = m_CardFactory.CreateCard(szNewCardName);
		Card sNewCard = oNewCard.GetComponent<Card>();

		// Queue up new card
		m_ActionManager.AddAction_Replace(sActiveCard, sNewCard);

		// Update the card
		PutCardIntoPlay(oNewCard);
		return GetCardInstanceID(oNewCard);
	}

	public	int	CloneCard(Card sActiveCard, Card sOriginal)
	{
		Assert.Valid(m_CardFactory);
		Assert.Valid(m_ActionManager);
		Assert.Valid(m_LocationManager);

		// Limit number of cards that can be spawned at once
		if (m_nSpawnedCardCount >= m_nMaxSpawns)
		{
			Debug.Log("Error: Too many cards spawning at once");
			return 0;
		}

		// Max 3 attack cards
		if (sOriginal.GetCardData().GetCardType() == ECardType.Attack)
		{
			if (GetAttackCardCount() >= GameRules.m_nMaxAttackers)
			{
				Debug.Log("Error: There is a limit of 3 attack cards in play at a time.");
				return 0;
			}
		}

		// Spawning from the board, decks fork this logic first
		m_nSpawnedCardCount++;

		int nInstanceID = 0;
		GameObject oCard = m_CardFactory.CloneCard(sOriginal);

		// Queue up arriving
		if (oCard)
		{
			// Starting point of the clone before the queued entry action moves it to v3Pos.
			oCard.transform.position = new Vector3(0f, 7f, 0f);
			nInstanceID = GetCardInstanceID(oCard);
			Card sCard = oCard.GetComponent<Card>();
			CardData sCardData = sCard.GetCardData();
			Vector3 v3Pos = m_LocationManager.FindEmptyPosition(sCardData.GetCardType());		// This is when we care about location
			m_ActionManager.AddAction_EntersPlay(sActiveCard, sCard, v3Pos);
			PutCardIntoPlay(oCard);
		}
		else
		{
			Debug.Log("Attempting to spawn an invalid card");
		}

		m_nSpawnedCardCount = 0;
		return nInstanceID;
	}

	public	void	DrawCard(Card sActiveCard, string szDeckName)
	{
		Assert.Valid(m_DeckManager);
		string szCardName = m_DeckManager.DrawCard(szDeckName);
		// An empty name means the deck gave no card, and nothing is spawned.
		if (szCardName != "")
		{
			// Goes through the public overload, so the card type picks the slot and an unknown
			// name fails its assertion.
			SpawnCard(sActiveCard, szCardName);
		}
	}

	public	int GetRequiredHousesCount()
	{
		int nCount = 0;
		for (int i=0; i<m_ColonistCards.Count; i++)
		{
			Card sCard = m_ColonistCards[i].GetComponent<Card>();
			if (sCard)
			{
				CardData sCardData = sCard.GetCardData();
				// Sums the houses each colonist requires.
				nCount += sCardData.GetRequiredHouses();
			}
		}
		return nCount;
	}

	public	int	GetAttackCardCount()
	{
		return m_AttackCards.Count;
	}

	public	void ValidateAttacks()
	{
		for (int i=0; i<m_AttackCards.Count; i++)
		{
			// Unity's overloaded == treats destroyed objects as null, so this drops attack cards
			// destroyed without being removed from the list.
			if (m_AttackCards[i] == null)
			{
				Debug.LogError("Invalid attack card in queueu");
				m_AttackCards.RemoveAt(i);
				// Steps back so the element shifted into slot i is checked as well.
				i--;
			}
		}
	}

	public	GameObject	GetAttackCard(int nIndex)
	{
		return m_AttackCards[nIndex];
	}

	public	int	GetColonistCardCount()
	{
		return m_ColonistCards.Count;
	}

	public	int	GetBuildingCardCount()
	{
		return m_BuildingCards.Count;
	}

	public	GameObject	GetColonistCard(int nIndex)
	{
		return m_ColonistCards[nIndex];
	}

	// -- Economy related
	
	public	void	SellCard(GameObject oCard)
	{
		Card sCard = oCard.GetComponent<Card>();
		if (Assert.Valid(sCard, "Attempting to sell invalid card"))
		{
			CardData sCardData = sCard.GetCardData();
			int nMaterialsCost = sCardData.GetMaterialsCost();
			int nPolymersCost = sCardData.GetPolymersCost();
			// The full build cost is returned at once, although the card is only destroyed when
			// its queued discard action runs.
			m_ResourceManager.AddStockpile(EResource.Materials, nMaterialsCost);
			m_ResourceManager.AddStockpile(EResource.Polymers, nPolymersCost);
			DestroyCardByAction(oCard);		// Will be asynch action
			ScoreManager.IncreaseDemolished();

			// Play destoyed sound
			string szSoundFX = sCardData.GetDestructionSound();
			m_sSoundManager.PlaySound(szSoundFX, ESoundType.Combat);
		}
	}

	public	bool	GetCanAffordUpgrade(CardData cardData)
	{
		CardData	upgradeData = GetCardUpgrade(cardData);
		// False when there is no upgrade or its data can't be found.
		return (upgradeData != null) ? m_ResourceManager.GetCanAffordCard(upgradeData) : false;
	}

	public	CardData	GetCardUpgrade(CardData cardData)
	{
		string szUpgradeName = cardData.GetUpgradeCard();
		// An empty upgrade name means no upgrade; an unknown name returns whatever the factory
		// gives for it.
		if (szUpgradeName != "")
		{
			return m_CardFactory.GetCardData(szUpgradeName);
		}

		return null;
	}

	public	void	BuyUpgrade(CardData cardData)
	{
		CardData	upgradeData = GetCardUpgrade(cardData);
		// Does nothing if the upgrade can't be afforded; costs are removed by adding negative
		// amounts.
		if (upgradeData != null && m_ResourceManager.GetCanAffordCard(upgradeData))
		{
			int nMaterialsCost = upgradeData.GetMaterialsCost();
			int nPolymersCost = upgradeData.GetPolymersCost();
			m_ResourceManager.AddStockpile(EResource.Materials, -nMaterialsCost);
			m_ResourceManager.AddStockpile(EResource.Polymers, -nPolymersCost);
		}
	}

	public	void	RefundUpgrade(CardData cardData)
	{
		// Adds the upgrade's costs back without any check, undoing BuyUpgrade.
		CardData	upgradeData = GetCardUpgrade(cardData);
		if (upgradeData != null)
		{
			int nMaterialsCost = upgradeData.GetMaterialsCost();
			int nPolymersCost = upgradeData.GetPolymersCost();
			m_ResourceManager.AddStockpile(EResource.Materials, nMaterialsCost);
			m_ResourceManager.AddStockpile(EResource.Polymers, nPolymersCost);
		}
	}

	public	bool	GetCardExists(string szPrototypeName)
	{
		return m_CardFactory.GetCardExists(szPrototypeName);
	}

	// Don't call RemoveFromPlay - it flags with the lua invalidation
	public	void	HideCard(int nInstanceID)
	{
		GameObject oCard = GetCardByInstanceID(nInstanceID);
		// Only visible cards still in m_CardsInPlay are hidden; the ID map and Lua registration
		// are kept so ShowCard can restore the card.
		if (oCard && m_CardsInPlay.Contains(oCard))
		{
			Card sCard = oCard.GetComponent<Card>();
			CardData sData = sCard.GetCardData();

			if (sData.GetVisible())
			{
				CardJob	sJob = oCard.GetComponent<CardJob>();
				sJob.RemoveAllWorkers();
				GameObject oWorkingOn = sJob.GetWorkProject();
				if (oWorkingOn)
				{
					oWorkingOn.GetComponent<CardJob>().RemoveWorker(oCard, false);
				}

				// Take out of the lists, but don't destroy
				ECardType ecardType = sData.GetCardType();
				if (ecardType == ECardType.Building)
				{
					m_BuildingCards.Remove(oCard);
				}
				if (ecardType == ECardType.Colonist)
				{
					m_ColonistCards.Remove(oCard);
				}
				if (ecardType == ECardType.Attack)
				{
					m_AttackCards.Remove(oCard);
				}
				m_CardsInPlay.Remove(oCard);

				if (m_StrikeList.Contains(oCard))
				{
					m_StrikeList.Remove(oCard);
					// Unlike plain removal, hiding also clears the strike flag on the card's data.
					sData.SetOnStrike(false);
				}

				if (m_SpeechManager.GetSpeaker() == oCard)
				{
					m_SpeechManager.HideSpeech();
				}

				sCard.SetVisible(false);
			}
		}
	}

	public	void	ShowCard(int nInstanceID)
	{
		GameObject oCard = GetCardByInstanceID(nInstanceID);
		if (oCard)
		{
			Card sCard = oCard.GetComponent<Card>();
			CardData sData = sCard.GetCardData();

			if (!sData.GetVisible())
			{
				ECardType ecardType = sData.GetCardType();
				if (ecardType == ECardType.Building)
				{
					// Re-entry into the type lists mirrors PutCardIntoPlay, but EntersPlay is not
					// called again.
					AddCardToList(m_BuildingCards, oCard);
				}
				if (ecardType == ECardType.Colonist)
				{
					AddCardToList(m_ColonistCards, oCard);
				}
				if (ecardType == ECardType.Attack)
				{
					AddCardToList(m_AttackCards, oCard);
				}
				m_CardsInPlay.Add(oCard);

				// The slot is searched from the card's current position, and the entry is queued
				// with no active card.
				Vector3 v3Pos = m_LocationManager.FindEmptyPosition(oCard.transform.position);
				m_ActionManager.AddAction_EntersPlay(null, sCard, v3Pos);

				sCard.SetVisible(true);
			}
		}
	}

	public void ChangeCardType(Card sCard, ECardType ePrevType)
	{
		GameObject oCard = sCard.gameObject;
		CardData sData = sCard.GetCardData();
		ECardType eCurrentType = sData.GetCardType();

		// The caller changes the type on the card data first and passes the old one; matching
		// types mean nothing to move.
		if (eCurrentType == ePrevType)
		{
			return;
		}

		CardJob	sJob = oCard.GetComponent<CardJob>();
		sJob.RemoveAllWorkers();
		GameObject oWorkingOn = sJob.GetWorkProject();
		if (oWorkingOn)
		{
			oWorkingOn.GetComponent<CardJob>().RemoveWorker(oCard, false);
		}

		if (ePrevType == ECardType.Building)
		{
			m_BuildingCards.Remove(oCard);
		}
		if (ePrevType == ECardType.Colonist)
		{
			m_ColonistCards.Remove(oCard);
		}
		if (ePrevType == ECardType.Attack)
		{
			m_AttackCards.Remove(oCard);
		}

		// A card that changes type leaves the strike list; its strike flag on the data is not
		// touched here.
		if (m_StrikeList.Contains(oCard))
		{
			m_StrikeList.Remove(oCard);
		}

		// Add to the new
		if (eCurrentType == ECardType.Building)
		{
			AddCardToList(m_BuildingCards, oCard);
		}
		if (eCurrentType == ECardType.Colonist)
		{
			AddCardToList(m_ColonistCards, oCard);
		}
		if (eCurrentType == ECardType.Attack)
		{
			AddCardToList(m_AttackCards, oCard);
		}
	
		// Colonist changing into an attack
		if ((ePrevType == ECardType.Colonist) && (eCurrentType == ECardType.Attack))
		{
			// Counts as a colonist death, as if the colonist had left play.
			ScoreManager.IncreaseColonistDeaths();
		}

		// Update UI
		CardUI	sCardUI = oCard.GetComponent<CardUI>();
		sCardUI.LoadCardMaterial();
		if (eCurrentType == ECardType.Building && !sData.GetComplete())
		{
			// An unfinished building shows the blueprint material over the regular one.
			sCardUI.LoadBlueprintMaterial();
		}
	}

	// Lua calls
	public	CardData	GetCardDataByInstanceID(int nInstanceID)
	{
		// Returns null for IDs not in the map, including cards already removed from play.
		GameObject oCard = GetCardByInstanceID(nInstanceID);
		if (oCard)
		{
			Card sCard = oCard.GetComponent<Card>();
			if (sCard)
			{
				return sCard.GetCardData();
			}
		}

		return null;
	}

	public	void GetCardLocation(Card sCard, out int nIndexX, out int nIndexY)
	{
		Vector3 v3Pos = sCard.transform.position;
		// Converts the card's world position into slot indices through LocationManager.
		m_LocationManager.GetSlotByPos(v3Pos, out nIndexX, out nIndexY);
	}

	// Private
	private void AddCardToList(List<GameObject> list, GameObject oCard)
	{
		// Contains is a linear scan; it keeps each card at most once in a list.
		if (!list.Contains(oCard))
		{
			list.Add(oCard);
		}
	}
}
