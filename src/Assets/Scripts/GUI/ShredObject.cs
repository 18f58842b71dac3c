/*
 * Shreds the selected monster on click: plays the dispose effect and sound on it, clears the
 * selection, tells the server to remove it, and removes the local state after 5 seconds.
 */
using UnityEngine;
using System.Collections;
using MelroLor;
using PNetU;

public class ShredObject : MonoBehaviour 
{
	void OnClick()
	{
		if(null == TownManager.Instance || null == TownManager.Instance.SelectedObject)
		{
			Debug.LogError("Can not deconstruct null object");
			return;
		}
		FarmDungeonObject obj = TownManager.Instance.SelectedObject.DungeonObject;
		// Only monster states can be shredded; anything else logs and stops.
		if(!(obj.StateOfObject is BasicMonsterState))
		{
			Debug.LogError("Attempt to shred object which is not a monster");
			return;
		}

		var deconFX = Instantiate(Resources.Load("Prefabs/Farm/FX/SummonFX/DisposeFX", typeof(GameObject))) as GameObject;
		var disposeFXController = deconFX.GetComponent<ShredFXController>();
		if(null != disposeFXController)
		{
			// Parenting the effect to the monster keeps it on the monster's position.
			disposeFXController.transform.parent = obj.transform;
			disposeFXController.transform.localPosition = Vector3.zero;
			disposeFXController.Play(obj.GetComponent<FarmMonsterObject>());
		}

		SoundManager.Instance.PlaySound("Farm/BuildUpgradeShred/shred_monster");

		TownManager.Instance.SelectedObject = null;

		// The RPC is sent through obj.netView before that component is destroyed, and the state is
		// registered as temporary ahead of the delayed removal.
		MelroLor.Rpc.Api.ObjectsRpcApi.SendRemoveObject(obj.netView, UnityEngine.RPCMode.Server);
		Destroy(obj.GetComponent<PNetU.NetworkView>());
		obj.StateOfObject.RegisterAsTemporary();
		// The coroutine runs on the monster object, so it is tied to that object's lifetime rather
		// than this button's.
		obj.StartCoroutine(removeCoroutine(obj,5.0f));
	}
	IEnumerator removeCoroutine(FarmDungeonObject obj, float removeDelay)
	{
		yield return new WaitForSeconds(removeDelay);
		obj.StateOfObject.Remove();
	}
}
