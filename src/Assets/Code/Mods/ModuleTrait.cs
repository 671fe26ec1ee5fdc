using UnityEngine;
using MoonSharp.Interpreter;

//Used by Traits to customize how this trait affects cards.
public class ModuleTrait : ModuleBase
{
	/// <summary>
	/// Every setter writes into this TraitData, so each trait keeps its own values.
	/// </summary>
	private TraitData		m_ActiveTrait;

	//INTERFACE*****************************************************************************************
	[MoonSharpHidden]
	public ModuleTrait(TraitData trait)
	{
		m_szModuleName = "Trait";
		m_ActiveTrait = trait;
	}

	//PUBLIC METHODS************************************************************************************
	//Give this trait a visible name in the game's UI.
	public void SetName(string szName)
	{
		m_ActiveTrait.SetDisplayName(szName);
	}

	//Give this trait a visible description in the game's UI.
	public void SetDescription(string szInfo)
	{
		m_ActiveTrait.SetDescription(szInfo);
	}

	//Give this trait a visible image in the game's UI: Not yet implemented
	public void SetImage(string szImage)
	{
		m_ActiveTrait.SetImageName(szImage);
	}

	//Control whether or not this trait can be assigned to vacancies. Can be unique for each card.
	public void SetCanAssign(bool bAssign)
	{
		// Stored on this TraitData, so the value can differ for each card.
		m_ActiveTrait.SetCanAssign(bAssign);
	}

	//Add a permanent modifier to affect the number of houses built. Wont affect traits on other cards. Not yet implemented.
	public void SetHousesModifier(int nAmount)
	{
		m_ActiveTrait.SetHousesModifier(nAmount);
	}

	//Add a permanent modifier to affect the number of vacencies for each of this card's skill requirements.
	public void SetLabourModifier(int nAmount)
	{
		m_ActiveTrait.SetLabourModifier(nAmount);
	}

	//Add a permanent modifier to affect morale color determination of a down-stream colonist.
	public void SetMoraleModifier(int nAmount)
	{
		m_ActiveTrait.SetMoraleModifier(nAmount);
	}

	public void SetHealthModifier(int nAmount)
	{
		// Script-facing "health" is the trait's condition modifier, the same quantity
		// GetCardHealth reads as max conditions.
		m_ActiveTrait.SetConditionModifier(nAmount);
	}

	public void SetMaxSkillModifier(int nAmount)
	{
		m_ActiveTrait.SetMaxSkillModifier(nAmount);
	}

	//When a trait is loaded the first time, it will attempt to load the scripts related to its name, (Soldier.lua). Use this
	//function to prevent that, and prevent Soldier.lua from loading in this scenario.
	public void LoadAsReplacement()
	{
		// Only ever sets the flag to true; no script call clears it.
		m_ActiveTrait.SetIsReplacement(true);
	}

	//Load a small script that will run at the beginning of the day cycle for this card. Use for periodic effects like plague, or
	//destruction.
	public void AddEvent(string szEventName, int nDelay, bool bActiveOnly)
	{
		// The event name, delay and active-only flag are all stored on the trait unchecked.
		m_ActiveTrait.AddEvent(szEventName, nDelay, bActiveOnly);
	}

	//This version of the function to support adding functions with default parameters
	public void AddEvent(string szEventName, int nDelay)
	{
		// Lua callers that leave out bActiveOnly get this overload, which passes false.
		m_ActiveTrait.AddEvent(szEventName, nDelay, false);
	}
}
