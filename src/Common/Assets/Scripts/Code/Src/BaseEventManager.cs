/*
 * Runs fixed-step client logic. Start forces the time source and disables the component when no
 * NetworkClient instance exists. Update then runs UpdateLogic once per pending tick, advancing
 * TimeManager after each pass. Each pass finishes upgrades, updates skill factories and completes
 * finished research across the context registry.
 */
using UnityEngine;
using MelroLor;

// main loop for raid/farm client
public abstract class BaseEventManager: MonoBehaviour
{
	public virtual void Start()
	{
        TimeManager.ForceSetTime();
        if (null == NetworkClient.Instance)
        {
            Debug.LogError("Failed to find NetworkClient instance", this);
			
			enabled = false;
        }
	}

	public virtual void Update()
	{
        // Loops until no tick is pending, so several logic passes can run in one frame to catch
        // up.
        while(MelroLor.TimeManager.ShouldTick())
        {
            // processing raid logic
            UpdateLogic();
            MelroLor.TimeManager.Tick();
        }
	}

	public virtual void UpdateLogic()
	{
		// Iterates a copied list so registry changes made during the pass do not break the
		// enumeration.
		foreach(GridObjectState obj in new System.Collections.Generic.List<GridObjectState>(NetworkClient.Instance.Context.Registry.Values))
		{
			if(obj is DungeonObjectState)
			{
				if (false == (obj as DungeonObjectState).IsUpgrading())
					(obj as DungeonObjectState).FinishUpgrade();
			}
			if (obj is RoomSkillFactoryState)
			{
				(obj as RoomSkillFactoryState).Update();
			}

			if (obj is LaboratoryState && (obj as LaboratoryState).ResearchProcess != null && (obj as LaboratoryState).ResearchProcess.IsFinished())
			{
				(obj as LaboratoryState).FinishResearch();
			}
		}
	}
}
