using UnityEngine;
using MoonSharp.Interpreter;
using ParhelionTools.Assertions;

//Provides details about the work being done on the card, and the workers.
public class ModuleWork : ModuleBase
{
	private CardData m_CardData;

	//INTERFACE*****************************************************************************************
	[MoonSharpHidden]
	public ModuleWork(CardData cardData)
	{
		m_szModuleName = "Work";
		m_CardData = cardData;
	}

	//PUBLIC METHODS************************************************************************************
	//Interface for determining to how many workers are in the job. Worker skills are 1 = labourer, 2 = sailor
	//3 = soldier, 4 = engineer, 5 = civilian. Values outside this range will return 0.
	public int GetAssignedSkillCount(string szSkill)
	{
		// Skills that map to None return 0 and do not raise an error.
		ESkill eSkill = StaticData.StringToSkill(szSkill);

		if(eSkill != ESkill.None)
		{
			return m_CardData.GetCurrentWorkerSkills(eSkill);
		}
		return 0;
	}

	//Get the average amount of work from this skill provided per turn. Use SKILL_DEFAULT for all skills.
	public float GetAverageWorkBySkill(string szSkill)
	{
		ESkill eSkill = StaticData.StringToSkill(szSkill);

		if(eSkill != ESkill.None)
		{
			int nTotalWork = m_CardData.GetTotalWorkerSkills(eSkill);
			int nTurns = m_CardData.GetTurnsWorked();

			// Guards the division, so the result is 0 before any turn is worked. Example: 12 total
			// work over 4 turns gives 3.0.
			if(nTurns > 0)
			{
				return (float)nTotalWork / (float)nTurns;
			}
		}
		return 0;
	}

	//Adjust the number of workers allowed on the project.
	public void	SetMaxWorkers(int nMaxWorkers)
	{
		// The cap is GameRules.m_nMaxWorkers; a larger value fails the assert and leaves the
		// override unchanged. No lower bound is checked.
		if(Assert.True(nMaxWorkers <= GameRules.m_nMaxWorkers, "Card_WorkersAllowed: Cannot be higher than 3", m_CardData.GetDisplayName()))
		{
			m_CardData.SetOverrideWorkersAllowed(nMaxWorkers);
		}
	}

	public int GetWorkerCount()
	{
		// Requires the script's card to have a CardJob component; this chain has no null check.
		return m_CardData.GetCard().GetComponent<CardJob>().GetWorkerCount();
	}

	public int GetWorkerInstanceID(int nWorkerIndex)
	{
		GameObject worker = m_CardData.GetCard().GetComponent<CardJob>().GetWorkerByCounter(nWorkerIndex);

		if(worker)
		{
			return worker.GetComponent<Card>().GetInstanceID();
		}
		// 0 is returned for an index that has no worker.
		return 0;
	}

	public int GetRandomWorkerInstanceID()
	{
		GameObject worker = m_CardData.GetCard().GetComponent<CardJob>().GetRandomWorker();

		if(worker)
		{
			Card card = worker.GetComponent<Card>();
			if(card)
			{
				return card.GetInstanceID();
			}
		}
		return 0;
	}

	public int GetJobInstanceID()
	{
		GameObject job = m_CardData.GetCard().GetComponent<CardJob>().GetWorkProject();

		if(job)
		{
			return job.GetComponent<Card>().GetInstanceID();
		}
		return 0;
	}
}
