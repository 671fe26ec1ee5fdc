/*
 * Holds one trait's definition: names, description, image, an assignable flag, a replacement flag,
 * integer modifiers and a list of Lua event registrations. Prototypes are built from a script's
 * file path. DeepCopy gives each card its own copy, bound to that card, and registers fresh event
 * defs with the LuaEventManager. AddEvent records an event and registers it at once only when the
 * owning card is already in play.
 */
using System.Collections.Generic;
using UnityEngine;

public class TraitData
{
	private LuaEventManager m_LuaEventManager;

	private CardData m_CardData;
	private string  m_szPrototypeName = "";
	private string  m_szDisplayName = "";
	private string  m_szDescription = "";
	private string  m_szImageName = "";
	private bool	m_bCanAssign = true;
	private bool 	m_bIsReplacement;
	
	private int 	m_nHousesModifier;
	private int 	m_nLabourModifier;
	private int 	m_nMoraleModifier;
	private int 	m_nConditionModifier;
	private int 	m_nMaxSkillModifier;

	private List<LuaEventDef> m_EventDefs = new List<LuaEventDef>();

	public TraitData(string szFilePath)
	{
		m_szPrototypeName = StaticData.FilePathToPrototypeName(szFilePath);

		GameManager gm = GameManager.GetInstance();
		m_LuaEventManager = gm.GetLuaEventManager();
	}

	/// <summary>
	/// MemberwiseClone shares every field with the prototype, so the event list is replaced to keep
	/// copies from sharing LuaEventDef objects. Every copied event is registered immediately,
	/// whether or not the card is in play.
	/// </summary>
	public TraitData DeepCopy(CardData parentData)
	{
		TraitData traitCopy = (TraitData)this.MemberwiseClone();

		traitCopy.m_CardData = parentData;

		traitCopy.m_EventDefs = new List<LuaEventDef>();
		foreach(LuaEventDef origEvent in m_EventDefs)
		{
			LuaEventDef newEvent = origEvent.DeepCopy();
			traitCopy.m_EventDefs.Add(newEvent);
			traitCopy.AddEventInternal(newEvent);
		}

		return traitCopy;
	}

	/// <summary>
	/// Lets a TraitData reference be used directly as a condition, for example if(trait).
	/// </summary>
	public static implicit operator bool(TraitData exists)
	{
		return exists != null;
	}

	public string GetPrototypeName()
	{
		return m_szPrototypeName;
	}

	public void SetDisplayName(string szName)
	{
		m_szDisplayName = szName;
	}
	
	/// <summary>
	/// An empty display name falls back to the prototype name.
	/// </summary>
	public string GetDisplayName()
	{
		if(m_szDisplayName != "")
			return m_szDisplayName;
		return m_szPrototypeName;
	}

	public void SetDescription(string szDescription)
	{
		m_szDescription = szDescription;
	}

	public string GetDescription()
	{
		return m_szDescription;
	}

	public void SetCanAssign(bool bAssign)
	{
		m_bCanAssign = bAssign;
	}

	public bool GetCanAssign()
	{
		return m_bCanAssign;
	}

	public void SetImageName(string szImage)
	{
		m_szImageName = szImage;
	}

	public string GetImageName()
	{
		return m_szImageName;
	}

	public int GetHousesModifier()
	{
		return m_nHousesModifier;
	}

	public void SetHousesModifier(int nAmount)
	{
		m_nHousesModifier = nAmount;
	}

	public int GetLabourModifier()
	{
		return m_nLabourModifier;
	}

	public void SetLabourModifier(int nAmount)
	{
		m_nLabourModifier = nAmount;
	}

	public int GetMoraleModifier()
	{
		return m_nMoraleModifier;
	}

	public void SetMoraleModifier(int nAmount)
	{
		m_nMoraleModifier = nAmount;
	}

	public int GetConditionModifier()
	{
		return m_nConditionModifier;
	}

	public void SetConditionModifier(int nAmount)
	{
		m_nConditionModifier = nAmount;
	}

	public int GetMaxSkillModifier()
	{
		return m_nMaxSkillModifier;
	}

	public void SetMaxSkillModifier(int nAmount)
	{
		m_nMaxSkillModifier = nAmount;
	}

	public CardData GetCardData()
	{
		return m_CardData;
	}

	public bool GetIsReplacement()
	{
		return m_bIsReplacement;
	}

	public void SetIsReplacement(bool bIsReplacement)
	{
		m_bIsReplacement = bIsReplacement;
	}

	// Lua event callbacks.
	public void AddEvent(string szEventName, int nDelay, bool bActiveOnly)
	{
		// The event is always stored. On a prototype with no card it is not registered here;
		// DeepCopy registers it for each copy later.
		LuaEventDef newEvent = new LuaEventDef();
		newEvent.m_szName = szEventName;
		newEvent.m_nDelay = nDelay;
		newEvent.m_bActiveOnly = bActiveOnly;
		m_EventDefs.Add(newEvent);

		if(m_CardData && m_CardData.GetIsInPlay())
		{
			AddEventInternal(newEvent);
		}
	}

	/// <summary>
	/// This trait is passed along with the event, so the manager can tie callbacks back to this
	/// instance.
	/// </summary>
	private void AddEventInternal(LuaEventDef eventDef)
	{
		m_LuaEventManager.AddTraitEvent(this, eventDef.m_szName, eventDef.m_nDelay, eventDef.m_bActiveOnly);
	}
}
