using UnityEngine;
using MoonSharp.Interpreter;
using ParhelionTools.Assertions;

/// <summary>
/// Lua module "Setup", for attack tables and random character textures. Managers are fetched once
/// at construction.
/// </summary>
public class ModuleSetup : ModuleBase
{
	private GameManager m_sGameManager;
	private AssetManager m_AssetManager;
	private AttackManager m_AttackManager;

	//INTERFACE*****************************************************************************************
	[MoonSharpHidden]
	public ModuleSetup()
	{
		m_sGameManager = GameManager.GetInstance();

		m_AssetManager = m_sGameManager.GetAssetManager();
		m_AttackManager = m_sGameManager.GetAttackManager();

		m_szModuleName = "Setup";
	}

	//PUBLIC METHODS************************************************************************************
	//Load the default Character Textures and Attack Table.
	public void LoadDefaults()
	{
		// Loads attack table defaults first, then asset defaults; the two go through separate
		// managers.
		m_AttackManager.LoadDefaults();
		m_AssetManager.LoadDefaults();
	}

	/*Control the threat parameters. Threat levels are the 
		total threat (Pollution + Building)
		the turn where attacks start
		time between sets of attacks
		level of threat for each type of attack.*/
	public void SetDifficulty(int nThreat, int nTurnDelay, int nSmallAttacks,
							   int nMediumAttacks, int nLargeAttacks)
	{
		Assert.Valid(m_AttackManager);
		m_AttackManager.SetThreatScale(nThreat, nTurnDelay, nSmallAttacks, nMediumAttacks, nLargeAttacks);
	}

	//Control the delay in CardTurns between attack sets for a given threat level (10-time)
	public void SetAttackDelay(int nThreat, int nAttackDelay)
	{
		// nThreat picks the threat level being set; both values are passed to AttackManager
		// unchecked.
		m_AttackManager.SetAttackDelay(nThreat, nAttackDelay);
	}

	//Control the number of attacks during Easy for a given threat level (10-time)
	public void SetEasyAttacks(int nThreat, int nAttacks)
	{
		m_AttackManager.SetEasyAttacks(nThreat, nAttacks);
	}

	//Control the number of attacks during Medium for a given threat level (10-time)
	public void SetMediumAttacks(int nThreat, int nAttacks)
	{
		m_AttackManager.SetMediumAttacks(nThreat, nAttacks);
	}

	//Control the number of attacks during Hard for a given threat level (10-time)
	public void SetHardAttacks(int nThreat, int nAttacks)
	{
		m_AttackManager.SetHardAttacks(nThreat, nAttacks);
	}

	//Add a random body/head/face/hair texture for a character. If no textures are provided, the default resources are used.
	//Do not include extension.
	public void AddCharacterBody(string szTextureName)
	{
		// Each texture type has its own list, and names are passed without any check.
		m_AssetManager.AddRandTexture(AssetManager.ERandTextureType.Body, szTextureName);
	}

	/// <summary>
	/// Same as AddCharacterBody, but for the head list.
	/// </summary>
	public void AddCharacterHead(string szTextureName)
	{
		m_AssetManager.AddRandTexture(AssetManager.ERandTextureType.Head, szTextureName);
	}

	/// <summary>
	/// Same as AddCharacterBody, but for the face list.
	/// </summary>
	public void AddCharacterFace(string szTextureName)
	{
		m_AssetManager.AddRandTexture(AssetManager.ERandTextureType.Face, szTextureName);
	}

	/// <summary>
	/// Same as AddCharacterBody, but for the hair list.
	/// </summary>
	public void AddCharacterHair(string szTextureName)
	{
		m_AssetManager.AddRandTexture(AssetManager.ERandTextureType.Hair, szTextureName);
	}

	//Add a random soldier hair texture
	public void AddSoldierHair(string szTextureName)
	{
		m_AssetManager.AddRandTexture(AssetManager.ERandTextureType.SoldierHair, szTextureName);
	}

	//Add a random soldier body texture
	public void AddSoldierBody(string szTextureName)
	{
		m_AssetManager.AddRandTexture(AssetManager.ERandTextureType.SoldierBody, szTextureName);
	}

	//Add a random engineer hair texture: Hats are not a feature yet.
	public void AddEngineerHair(string szTextureName)
	{
		m_AssetManager.AddRandTexture(AssetManager.ERandTextureType.EngineerHair, szTextureName);
	}
}
