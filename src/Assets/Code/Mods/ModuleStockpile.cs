/*
 * Lets Lua scripts read and change the colony's resource totals under the module name "Stockpile",
 * passing each call to the ResourceManager fetched once in the constructor. Four resources
 * (materials, polymers, food, water) can be added to, set and read as stockpiles. Eight more
 * (power, food and water storage, houses, morale, pollution, defence, threat) can only be read, as
 * surpluses. Every method asserts the manager before using it.
 */
using UnityEngine;
using MoonSharp.Interpreter;
using ParhelionTools.Assertions;

//Interface for Stockpile. Handles Total values within the game.
public class ModuleStockpile : ModuleBase
{
	/// <summary>
	/// Cached once at construction and shared by every method below, so all scripts' calls reach
	/// the same ResourceManager.
	/// </summary>
	private ResourceManager m_sResourceManager;
	
	//INTERFACE*****************************************************************************************
	[MoonSharpHidden]
	public ModuleStockpile()
	{
		GameManager GM = GameManager.GetInstance();

		m_sResourceManager = GM.GetResourceManager();

		// Module name stored for ModuleBase; the other modules set their own names the same way.
		m_szModuleName = "Stockpile";
	}

	//PUBLIC METHODS************************************************************************************
	public void AddMaterials(int nAmount)
	{
		Assert.Valid(m_sResourceManager);
		// nAmount is passed through unchanged, and its sign is not checked here.
		m_sResourceManager.AddStockpile(EResource.Materials, nAmount);
	}
	
	public void AddPolymers(int nAmount)
	{
		Assert.Valid(m_sResourceManager);
		m_sResourceManager.AddStockpile(EResource.Polymers, nAmount);
	}
	
	public void AddFood(int nAmount)
	{
		Assert.Valid(m_sResourceManager);
		m_sResourceManager.AddStockpile(EResource.Food, nAmount);
	}
	
	public void AddWater(int nAmount)
	{
		Assert.Valid(m_sResourceManager);
		m_sResourceManager.AddStockpile(EResource.Water, nAmount);
	}

	/// <summary>
	/// Reads the same Materials stockpile that AddMaterials and SetMaterials change.
	/// </summary>
	public int GetTotalMaterials()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetStockpile(EResource.Materials);
	}
	
	public int GetTotalPolymers()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetStockpile(EResource.Polymers);
	}
	
	public int GetTotalFood()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetStockpile(EResource.Food);
	}
	
	public int GetTotalWater()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetStockpile(EResource.Water);
	}
	
	/// <summary>
	/// This and the getters below read GetSurplus rather than GetStockpile, and no method in this
	/// module changes these values.
	/// </summary>
	public int GetTotalPower()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetSurplus(EResource.Power);
	}
	
	public int GetTotalFoodStorage()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetSurplus(EResource.FoodStorage);
	}
	
	public int GetTotalWaterStorage()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetSurplus(EResource.WaterStorage);
	}
	
	public int GetTotalHouses()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetSurplus(EResource.Houses);
	}
	
	public int GetTotalMorale()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetSurplus(EResource.Morale);
	}
	
	public int GetTotalPollution()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetSurplus(EResource.Pollution);
	}
	
	public int GetTotalDefence()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetSurplus(EResource.Defence);
	}
	
	public int GetTotalThreat()
	{
		Assert.Valid(m_sResourceManager);
		return m_sResourceManager.GetSurplus(EResource.Threat);
	}

	//Set a stockpile level. Modifies total and ignores current production/consumption.
	public void SetMaterials(int nAmount)
	{
		// Unlike AddMaterials, this replaces the stored total rather than adding to it.
		Assert.Valid(m_sResourceManager);
		m_sResourceManager.SetStockpile(EResource.Materials, nAmount);
	}

	public void SetPolymers(int nAmount)
	{
		Assert.Valid(m_sResourceManager);
		m_sResourceManager.SetStockpile(EResource.Polymers, nAmount);
	}

	public void SetFood(int nAmount)
	{
		Assert.Valid(m_sResourceManager);
		m_sResourceManager.SetStockpile(EResource.Food, nAmount);
	}

	public void SetWater(int nAmount)
	{
		Assert.Valid(m_sResourceManager);
		m_sResourceManager.SetStockpile(EResource.Water, nAmount);
	}
}
