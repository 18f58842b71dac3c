/*
 * Reconfigures the attached monster's model for its level whenever the player character finishes
 * an upgrade, subscribing in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;
using MelroLor;

public class HumanMonsterUpgradeTracker : MonoBehaviour
{
	public FarmMonsterObject creatureComponent;
	
	public void Start()
	{
		FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished += updateModel;
	}

	private void updateModel()
	{
		BaseDungeonObject.ConfigureModelForObjectLevel(creatureComponent.StateOfObject, transform);
	}

	public void OnDestroy()
	{
		if (null != FarmClient.Instance)
		{
			FarmClient.Instance.Context.PlayerCharacter.OnUpgradeFinished -= updateModel;
		}
	}
}
