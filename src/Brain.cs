/*
 * Runs a character's behaviour as a stack of Routine objects where index 0 is the one acting. Each
 * Update acts on the front routine, ends it once it reports success or failure, and starts the
 * next one. When the list is empty, an idle routine is queued. At night a new routine waits behind
 * the current one instead of taking over.
 */
using UnityEngine;
using System.Collections.Generic;

public class Brain : MonoBehaviour {

	public List<Routine> activeRoutines = new List<Routine>();
	Routine currentRoutine;

	[Header("Current Action")]
	public string currentAction = string.Empty;

	[Header("Display Reference")]
	public IconManager icon;

	Character localCharacter;
	bool HasCheckedEndOfDay;

	void Awake()
	{
		localCharacter = GetComponent<Character>();
		icon = GetComponentInChildren<IconManager>();
	}

	void Update()
	{
		updateBehaviour();
	}

	/// <summary>
	/// Ends every active routine in order before adding the new one. Each FinishRoutine briefly
	/// starts the next routine before ending it.
	/// </summary>
	public void SetExclusiveRoutine(Routine newRoutine)
	{
		while(activeRoutines.Count > 0)
		{
			FinishRoutine();
		}

		SetRoutine(newRoutine);
	}

	public void SetRoutine(Routine newRoutine)
	{
		// By day the new routine preempts the current one, which is kept and resumes later; a
		// routine already in the list is not added again.
		if(DayNightCycle.phase != DayNightCycle.DayPhase.Night)
		{
			if(activeRoutines.Contains(newRoutine) == false)
			{
				activeRoutines.Insert(0 ,newRoutine);
				activeRoutines[0].start();
			}

		}
		else
		{
			if(activeRoutines.Count > 0)
			{
				// At night the routine is queued second without being started, and there is no
				// duplicate check.
				activeRoutines.Insert(1, newRoutine);
			}
			else
			{
				activeRoutines.Insert(0, newRoutine);
				activeRoutines[0].start();
			}
		}
	}
	/// <summary>
	/// Needs at least one routine. Ends and removes the front one, then starts the one that comes
	/// up next.
	/// </summary>
	public void FinishRoutine()
	{
		activeRoutines[0].End();
		activeRoutines.RemoveAt(0);

		if(activeRoutines.Count > 0)
		{			
			activeRoutines[0].start();
		}
	}

	public void updateBehaviour()
	{
		if(activeRoutines.Count == 0 || activeRoutines[0] == null)
		{
			GetNewRoutine();
			return;
		}

		if(activeRoutines[0].IsSuccess() || activeRoutines[0].IsFailure())
		{
			FinishRoutine();

			if(activeRoutines.Count == 0)
			{	
				GetNewRoutine();
			}
		}		
		else
		{
			activeRoutines[0].Act();
			currentAction = activeRoutines[0].routineName;
		}
	}


   /// <summary>
   /// Either branch queues an idle routine with 5f as its argument.
   /// </summary>
   void GetNewRoutine()
     {      
	    if(activeRoutines.Count > 0 && activeRoutines[0] != null && activeRoutines[0].IsFailure())
	    {

		    SetRoutine(Routines.idle(5f));
	    }
	    else
	    {
		   	SetRoutine(Routines.idle(5f));
	    }

         
     }
}
