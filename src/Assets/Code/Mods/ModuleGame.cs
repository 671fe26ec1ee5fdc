using UnityEngine;
using MoonSharp.Interpreter;
using ParhelionTools.Assertions;

//Module for interacting with the game.
public class ModuleGame : ModuleBase
{
	private GameManager m_sGameManager;
	private CardManager m_CardManager;
	private ResourceManager m_ResourceManager;
	private ActionManager m_ActionManager;
	private AttackManager m_AttackManager;
	private MusicManager m_sMusicManager;
	private TraitFactory m_TraitFactory;
	private CardData m_CardData;			//Active CardData if this script is a card based script. Otherwise null.

	//INTERFACE*****************************************************************************************
	[MoonSharpHidden]
	public ModuleGame(CardData cardData)
	{
		// Managers are fetched once here, so every later call reuses the references held at
		// construction.
		m_sGameManager = GameManager.GetInstance();

		m_CardManager = m_sGameManager.GetCardManager();
		m_ResourceManager = m_sGameManager.GetResourceManager();
		m_ActionManager = m_sGameManager.GetActionManager();
		m_AttackManager = m_sGameManager.GetAttackManager();
		m_sMusicManager = m_sGameManager.GetMusicManager();
		m_TraitFactory = m_sGameManager.GetTraitFactory();

		m_szModuleName = "Game";
		m_CardData = cardData;
	}

	//PUBLIC METHODS************************************************************************************
	//Spawn a card and return the instanceID for future interaction.
	public int SpawnCard(string szPrototypeName, int nSnapX, int nSnapY, string szAlignment)
	{
		Assert.Valid(m_CardManager);
		
		//Get the Card instance if this script is card based.
		Card ThisCard = null;
		// m_CardData is null for scripts not tied to a card; ThisCard then stays null and is
		// passed on as the spawn source.
		if(m_CardData)
		{
			ThisCard = m_CardData.GetCard();
		}
		
		//If this is a card based script, and the requested spawn is "Card" aligned we use the cards aligned location, spawning
		//the new card in relation with the Lua scripts calling card.
		LocationManager.EAlignment eAlign = LocationManager.EAlignment.TopLeft;
		// With "Card" the offsets are relative to the calling card and the alignment stays
		// TopLeft, e.g. a card at (2,3) with offsets (1,0) spawns at (3,3). Any other string is
		// converted by StringToAlignment and the offsets are passed unchanged.
		if(szAlignment == "Card")
		{
			int nSourceX, nSourceY;
			m_CardManager.GetCardLocation(ThisCard, out nSourceX, out nSourceY);
			nSnapX += nSourceX;
			nSnapY += nSourceY;
		}
		else
		{
			eAlign = LocationManager.StringToAlignment(szAlignment);
		}
		
		return m_CardManager.SpawnCard(ThisCard, szPrototypeName, nSnapX, nSnapY, eAlign);
	}

	//Spawn a card at the default location
	public int SpawnCard(string szPrototypeName)
	{
		Assert.Valid(m_CardManager);
		
		//Get the Card instance if this script is card based.
		Card ThisCard = null;
		if(m_CardData)
		{
			ThisCard = m_CardData.GetCard();
		}
		
		return m_CardManager.SpawnCard(ThisCard, szPrototypeName);
	}

	//Spawn a card and instantly complete it.
	public int SpawnCompleteCard(string szPrototypeName, int nSnapX, int nSnapY, string szAlignment)
	{
		// The completion uses the ID returned by the spawn; if no card has that ID,
		// SetCardComplete does nothing.
		int nID = SpawnCard(szPrototypeName, nSnapX, nSnapY, szAlignment);
		
		SetCardComplete(nID);
		
		return nID;
	}
	
	//Replace one Card with another, return new CardID
	public int ReplaceCard(int nInstanceID, string szPrototypeName)
	{
		Assert.Valid(m_CardManager);
		
		GameObject GO = m_CardManager.GetCardByInstanceID(nInstanceID);
		
		if(GO)
		{
			Card oldCard = GO.GetComponent<Card>();
			return m_CardManager.ReplaceCard(oldCard, szPrototypeName);
		}
		// 0 means no card has the given instance ID, as in the other lookups in this module.
		return 0;
	}

	//Spawn a Card on top of another.
	public int CloneCard(int nInstanceID)
	{
		Assert.Valid(m_CardManager);
		
		Card ThisCard = null;
		if(m_CardData)
		{
			ThisCard = m_CardData.GetCard();
		}
		
		GameObject GO = m_CardManager.GetCardByInstanceID(nInstanceID);
		
		if(GO)
		{
			Card OriginalCard = GO.GetComponent<Card>();
			return m_CardManager.CloneCard(ThisCard, OriginalCard);
		}
		return 0;
	}

	//Mark a card as complete, allowing traits to take effect.
	public void SetCardComplete(int nInstanceID)
	{
		Assert.Valid(m_CardManager);

		GameObject GO = m_CardManager.GetCardByInstanceID(nInstanceID);

		if(GO)
		{
			CardJob Job = GO.GetComponent<CardJob>();

			// Only incomplete jobs are completed, so a second call, or a card without a CardJob,
			// changes nothing.
			if(Job && Job.GetCardData().GetComplete() == false)
			{
				Job.InstantComplete(true);
			}
		}
	}

	//Add Condition to Card
	public void AddCardCondition(int nInstanceID, string szCondition)
	{
		Assert.Valid(m_CardManager);
		m_CardManager.AddCondition(nInstanceID, szCondition);
	}

	//Get the name of a particular card
	public string GetCardName(int nInstanceID)
	{
		CardData Data = m_CardManager.GetCardDataByInstanceID(nInstanceID);
		if(Data)
		{
			return Data.GetDisplayName();
		}
		return "";
	}

	//Unlock a card.
	public void UnlockCard(string szPrototypeName)
	{
		Assert.Valid(m_CardManager);
		m_CardManager.UnlockCard(szPrototypeName);
	}

	//Hide a card instance
	public void HideCard(int nInstanceID)
	{
		m_CardManager.HideCard(nInstanceID);
	}

	//Show a hidden card instance
	public void ShowCard(int nInstanceID)
	{
		m_CardManager.ShowCard(nInstanceID);
	}

	//Get the max conditions allowed for the Card.
	public int GetCardHealth(int nInstanceID)
	{
		CardData Data = m_CardManager.GetCardDataByInstanceID(nInstanceID);
		if(Data)
		{
			return Data.GetModifiedMaxConditions();
		}
		return 0;
	}

	//Get condition count for card
	public int GetCardConditionCount(int nInstanceID, string szCondition)
	{
		CardData Data = m_CardManager.GetCardDataByInstanceID(nInstanceID);
		if(Data)
		{
			return Data.GetConditionTypeCount(szCondition);
		}
		return 0;
	}

	//Unlock the upgrades for a card.
	public void UnlockCardUpgrade(string szPrototypeName)
	{
		Assert.Valid(m_CardManager);
		m_CardManager.UnlockUpgrade(szPrototypeName);
	}

	//Damage the given number of random buildings
	public void DamageRandomBuildings(int nCount)
	{
		Assert.Valid(m_CardManager);
		m_CardManager.DamageRandomBuilding(nCount);
	}

	//Damage the given number of random colonists
	public void DamageRandomColonists(int nCount, string szCondition)
	{
		Assert.Valid(m_CardManager);
		ECondition cond = StaticData.StringToCondition(szCondition);
		// Strings that map to None or All are ignored without an error, since neither names a
		// single condition to apply.
		if(cond != ECondition.None && cond != ECondition.All)
		{
			m_CardManager.DamageRandomColonist(nCount, cond);
		}
	}

	//Remove the given number of random colonists
	public void DiscardRandomColonists(int nCount)
	{
		Assert.Valid(m_CardManager);
		m_CardManager.DiscardRandomColonist(nCount);
	}

	//Kill a card for the given condition.
	public void KillCard(int nInstanceID, string szCondition)
	{
		ECondition condition = StaticData.StringToCondition(szCondition);
		if(condition != ECondition.None && condition != ECondition.All)
		{
			GameObject GO = m_CardManager.GetCardByInstanceID(nInstanceID);

			if(GO)
			{
				Card c = GO.GetComponent<Card>();

				if(c)
				{
					CardData Data = c.GetCardData();

					// Adds the condition once per point of the modified maximum, e.g. a maximum of
					// 3 adds it 3 times. When the maximum is 0 or less the loop is skipped but the
					// card is still destroyed.
					for(int i = Data.GetModifiedMaxConditions(); i > 0; i--)
					{
						Data.AddCondition(condition);
					}

					m_CardManager.DestroyCardByAction(GO);
				}
			}
		}
	}

	//Remove a card
	public void DiscardCard(int nInstanceID)
	{
		GameObject GO = m_CardManager.GetCardByInstanceID(nInstanceID);

		if(GO)
		{
			m_CardManager.DestroyCardByAction(GO);
		}
	}

	//Add a trait to a card instance
	public void AddTraitToCard(int nInstanceID, string szTraitName)
	{
		CardData Data = m_CardManager.GetCardDataByInstanceID(nInstanceID);
		if(Data)
		{
			Data.AddTrait(szTraitName);
		}
	}

	public void StartAttack()
	{
		Assert.Valid(m_CardManager);

		Card ThisCard = null;
		if(m_CardData)
		{
			ThisCard = m_CardData.GetCard();
		}

		m_CardManager.StartAttack(ThisCard);
	}

	public void SetAttackTimerVisible(bool bEnable)
	{
		Assert.Valid(m_sGameManager);
		m_AttackManager.SetAttackTimeVisible(bEnable);
	}

	//Enable or disable the Morale system.
	public void SetMoraleEnabled(bool bEnable)
	{
		Assert.Valid(m_ResourceManager);
		m_ResourceManager.SetMoraleEnabled(bEnable);
	}

	//returns a random number between Min and MaxExclusive
	public int GetRandomNumber(int nMinInclusive, int nMaxExclusive)
	{
		// Per the parameter names the minimum is included and the maximum excluded, e.g. (1, 7)
		// gives 1 to 6.
		return Rand.GetInt(nMinInclusive, nMaxExclusive);
	}

	//Returns the instance ID of a random in play colonist.
	public int GetRandomColonistID()
	{
		GameObject GO = m_CardManager.GetRandomColonist();

		// 0 is returned when no colonist is in play.
		if(!GO)
		{
			return 0;
		}

		return m_CardManager.GetCardInstanceID(GO);
	}

	//Get number of colonists in play.
	public int GetColonistCount()
	{
		return m_CardManager.GetColonistCardCount();
	}
	
	//For Message Actions
	public void ShowMessage(string szTitle, string szText)
	{
		Assert.Valid(m_ActionManager);
		
		//Get the Card instance if this script is card based.
		Card ThisCard = null;
		if(m_CardData)
		{
			ThisCard = m_CardData.GetCard();
		}
		
		// A message needs a source card; scripts not tied to a card stop here after the assert.
		if(!Assert.Valid(ThisCard, "ShowMessage() must be called from a card's script."))
		{
			return;
		}
		
		m_ActionManager.AddAction_Message(ThisCard.gameObject, szTitle, szText);
	}
	
	//For Choice Actions. Select a lua function to load. Items with empty strings will not be displayed.
	public void ShowChoice(string szDesc, string szChoice0, string szChoice1, string szChoice2, string szCallback)
	{
		// The callback name and the choice checks both run before the card check; each failure
		// returns without queuing anything.
		Assert.Valid(m_ActionManager);

		//Ensure the callback name is allowed.
		if(!Assert.True(StaticData.IsEventNameValid(szCallback), "Invalid callback for ShowChoice, that name is reserved.", szCallback))
		{
			return;
		}

		//Ensure some choices were provided
		if(!Assert.True(szChoice0.Length > 0 || szChoice1.Length > 0 || szChoice2.Length > 0, "ShowChoice() must provide at least one choice."))
		{
			return;
		}

		//Get the Card instance if this script is card based.
		Card ThisCard = null;
		if(m_CardData)
		{
			ThisCard = m_CardData.GetCard();
		}
		
		// A choice needs a source card, whose script receives the callback.
		if(!Assert.Valid(ThisCard, "ShowChoice() must be called from a card's script."))
		{
			return;
		}
		
		m_ActionManager.AddAction_ShowChoice(ThisCard, szDesc, szChoice0, szChoice1, szChoice2, szCallback);
	}
	
	//Enable or disable attacks
	public void SetAttacksEnabled(bool bEnabled)
	{
		m_AttackManager.SetAttacksEnabled(bEnabled);
	}

	//Enable or disable tutorials.
	public void SetTutorialsEnabled(bool bEnabled)
	{
		SettingsManager.SetTutorialsEnabled(bEnabled);
	}

	//Return true if a card exists with that instanceID
	public bool GetCardExists(int nInstanceID)
	{
		return m_CardManager.GetCardByInstanceID(nInstanceID) != null;
	}

	//Set the type for the given card.
	public void SetCardType(int nInstanceID, string szType)
	{
		CardData Data = m_CardManager.GetCardDataByInstanceID(nInstanceID);
		ECardType Type = StaticData.StringToCardType(szType);
		
		// The type is checked before the card lookup, so a bad type string is logged even when no
		// card has that instance ID.
		if(Type == ECardType.None)
		{
			Debug.LogError("Error in Lua script: Type " + szType + " is not valid");
			return;
		}

		if(!Data)
		{
			return;
		}

		ECardType PrevType = Data.GetCardType();
		
		Data.SetCardType(Type);

		// The new type is already set when ChangeCardType receives the previous one; if the
		// previous type was None it is not called.
		if(PrevType != ECardType.None)
		{
			Card c = Data.GetCard();
			m_CardManager.ChangeCardType(c, PrevType);
		}
	}
	
	//Show the build button on the HUD
	public void ShowBuildButton()
	{
		Assert.Valid(m_ActionManager);
		m_ActionManager.AddAction_ShowBuildButton();
	}

	//Fail the current scenario and return to the menu
	public void GameOver()
	{
		Assert.Valid(m_ActionManager);
		m_ActionManager.AddAction_GameOver();
	}

	//Complete the current scenario and return to the menu
	public void Victory()
	{
		Assert.Valid(m_ActionManager);
		m_ActionManager.AddAction_Victory();
	}

	//Change the scale used to determine morale chance as a %: Player Morale - Threat / (Scale / 100)
	//If the scale produces a pecentage above 100, a strike will occur
	public void SetMoraleScale(int nScale)
	{
		// This and the setters below write static GameRules fields, so they affect the whole game,
		// not only this script's card.
		GameRules.m_nMoraleChance = nScale;
	}

	//Set the chance threshold for strikes. Values below start will not cause strikes.
	public void SetStrikeThreshold(int nStart, int nFrequency)
	{
		GameRules.m_nStrikesStart = nStart;
		GameRules.m_nStrikeFrequency = nFrequency;
	}

	//Set the chance threshold for rebellions. Values below start will not cause rebellions.
	public void SetRebellionThreshold(int nStart)
	{
		GameRules.m_nRebellionStart = nStart;
	}

	//Set the threat thresholds between 0 - 100
	public void SetThreatThreshold(int nFromPollution, int nFromPopulation, int nFromBuildings)
	{
		GameRules.m_nThreatFromPollution = nFromPollution;
		GameRules.m_nThreatFromPopulation = nFromPopulation;
		GameRules.m_nThreatFromBuildings = nFromBuildings;
	}

	//Set a random chance for a colonist's hair to be replaced by the override hair. Use 0 to disable this feature.
	public void SetRandomHairChance(int nChance)
	{
		GameRules.m_nRandomHairOverride = nChance;
	}
	
	//Add a delay before other actions
	public void DelayActions(float fDelay)
	{
		// Passes null as the source, so the delay is not tied to this script's card.
		m_ActionManager.AddAction_Delay(null, fDelay);
	}

	//Show one of the tutorial screens. This will overlap with all other tutorials.
	public void ShowTutorial(int nScreenIndex)
	{
		m_ActionManager.AddAction_ShowTutorial(nScreenIndex);
	}
}
