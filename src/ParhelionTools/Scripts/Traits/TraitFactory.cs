/*
 * Loads trait scripts from a mod folder into prototype TraitData objects. It keeps each prototype
 * with its LuaDef in parallel lists, maps prototype names to list indices, and draws random traits
 * for cards. LoadTraits must run before any lookup or random draw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ParhelionTools.Assertions;

public class TraitFactory
{
	private ScriptLoader m_ScriptLoader;

	private List<TraitData> m_TraitDataPrototypes = new List<TraitData>();
	private List<LuaDef> m_TraitLuaDefs = new List<LuaDef>();
	/// <summary>
	/// Maps a prototype name to an index that is valid in both parallel lists.
	/// </summary>
	private Dictionary<string, int> m_TraitPrototypeDictionary = new Dictionary<string, int>();
	private DataSet<int> m_TraitRandomiser = new DataSet<int>();

	public TraitFactory()
	{
		GameManager gm = GameManager.GetInstance();
		m_ScriptLoader = gm.GetScriptLoader();
	}

	public void LoadTraits(string szModFolder)
	{
		List<LuaDef> traitLuaDefs = new List<LuaDef>();
		m_ScriptLoader.LoadTraits(szModFolder, ref traitLuaDefs);
		for(int i = 0; i < traitLuaDefs.Count; i++)
		{
			// The index the new trait will have once it is appended below.
			int nTraitIndex = m_TraitDataPrototypes.Count;

			TraitData traitData = new TraitData(traitLuaDefs[i].m_szFileName);
			// Init runs before the replacement and assign flags are read, so any values it sets on
			// traitData apply to those checks.
			TraitLua traitLua = new TraitLua(traitLuaDefs[i].m_szLuaCode, traitLuaDefs[i].m_szFileName, traitData);
			traitLua.Init();
			
			m_TraitDataPrototypes.Add(traitData);
			m_TraitLuaDefs.Add(traitLuaDefs[i]);

			string szPrototypeName = traitData.GetPrototypeName();
			// The first trait loaded under a name wins unless a later one is marked as a
			// replacement. A duplicate is still appended to both lists and can still enter the
			// randomiser.
			if(!m_TraitPrototypeDictionary.ContainsKey(szPrototypeName))
			{
				m_TraitPrototypeDictionary.Add(szPrototypeName, nTraitIndex);
			}
			else if(traitData.GetIsReplacement())
			{
				m_TraitPrototypeDictionary[szPrototypeName] = nTraitIndex;
			}
			else
			{
				Debug.Log("Trait " + szPrototypeName + " already exists.");
			}

			if(traitData.GetCanAssign())
			{
				m_TraitRandomiser.AddData(nTraitIndex);
			}
		}

		// Called once after all indices for this load have been added.
		m_TraitRandomiser.EndInitialisation();
	}

	public int GetTraitIndex(string szTraitName)
	{
		if(m_TraitPrototypeDictionary.ContainsKey(szTraitName))
			return m_TraitPrototypeDictionary[szTraitName];
		return -1;
	}

	/// <summary>
	/// If GetInt(0, 100) draws 0–99 evenly, a card gets 1 trait 95% of the time, 2 traits 4.95% of
	/// the time and 3 traits 0.05% of the time.
	/// </summary>
	public void AddRandomTraits(CardData cardData)
	{
		int nTraitChance = Rand.GetInt(0, 100);
		int nTraitCount = 1;

		if(nTraitChance < 5)
		{
			nTraitChance = Rand.GetInt(0, 100);
			if(nTraitChance < 1)
			{
				nTraitCount = 3;
			}
			else
			{
				nTraitCount = 2;
			}
		}

		// Each draw is independent, so the same trait can be drawn twice. AddTrait takes a name,
		// which resolves through the dictionary and may not be the index that was drawn.
		for(int i = 0; i < nTraitCount; i++)
		{
			int randNum = m_TraitRandomiser.GetRandom();
			if(randNum < m_TraitDataPrototypes.Count)
			{
				TraitData traitData = m_TraitDataPrototypes[randNum];
				cardData.AddTrait(traitData.GetPrototypeName());
			}
		}
	}

	/// <summary>
	/// Both outputs are null when the name is unknown.
	/// </summary>
	public void GetTraitPrototype(string szPrototypeName, out TraitData traitData, out LuaDef luaDef)
	{
		int nTrait = GetTraitIndex(szPrototypeName);
		if(nTrait >= 0)
		{
			traitData = m_TraitDataPrototypes[nTrait];
			luaDef = m_TraitLuaDefs[nTrait];
		}
		else
		{
			traitData = null;
			luaDef = null;
		}
	}
}
