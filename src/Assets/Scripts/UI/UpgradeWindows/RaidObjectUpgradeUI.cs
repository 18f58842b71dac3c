/*
 * Watches the raid monster on the same object and starts the upgrade-in-progress particles once,
 * on the first frame its state reports it is being built.
 */
using UnityEngine;
using MelroLor;

public class RaidObjectUpgradeUI : MonoBehaviour {
	protected UpgradeParticlesController upgradeParticlesController;
	
	RaidMonsterComponent raidDungeonObject;
	/// <summary>
	/// Set after the particles start, so they are triggered only once.
	/// </summary>
	bool started = false;
	
	public void Start() {
		upgradeParticlesController = GetComponentInChildren<UpgradeParticlesController>();
		raidDungeonObject = GetComponent<RaidMonsterComponent>();
		if (raidDungeonObject == null) {
			Debug.LogError("Cannot find raid monster state object!", this);
		}
	}
	
	public void Update() {
		if (!started) {
			if ((raidDungeonObject.StateOfRaidObject as RaidMonsterState).IsBeingBuilt) {
				upgradeParticlesController.PlayUpgradeInProgressParticles();
				started = true;
			}
		}
	}
	
}
