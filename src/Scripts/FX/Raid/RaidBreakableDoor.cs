/*
 * Raid door component backed by a RaidDoorState. After the state has been deserialized, the first
 * Update hides a door that has nothing to unfold. Later Updates open the door once nothing is left
 * to unfold. Open acts only once: it plays the sound, disables the collider, clears the selection
 * if this door is selected, and then starts the break visuals.
 */
using UnityEngine;
using MelroLor;
using System.Collections;

public class RaidBreakableDoor : RaidObjectComponent
{
    [SerializeField]
	GameObject breakObject;
	[SerializeField]
	GameObject idleObject;
	
	private bool opened = false;
	/// <summary>
	/// Distinguishes doors that are already clear at load, which are hidden silently, from doors
	/// that clear during play, which play the full Open sequence.
	/// </summary>
	private bool firstCheckCompleted = false;
	public RaidDoorState StateOfRaidObject
	{
		get { return raidObjectState as RaidDoorState; }
	}
	protected override RaidBaseState CreateStateOfObject()
	{
		return new RaidDoorState(RaidClient.Instance.Context, transform);
	}
	
	[PNet.Rpc(0)]
	protected override void InstantiationFinished(Lidgren.Network.NetIncomingMessage netIncomingMessage)
	{
	   base.InstantiationFinished(netIncomingMessage);
	}
	
	public GameObject RoomObject
	{
		get { return StateOfRaidObject.RaidRoomState.Owner.gameObject; }
	}
	
	public GameObject CorridorObject
	{
		get { return StateOfRaidObject.RaidCorridorState.Owner.gameObject; }
	}
	
	protected override void Awake()
	{
		base.Awake();
		// Preloading lets the sound played in Open start without a load.
		SoundManager.Instance.PreloadSound("Raid/door_portal_destruction");
	}
	
	public bool Opened { get { return opened; }}
	
	public void Open()
	{
		if (!opened)
		{
            
			opened = true;
			SoundManager.Instance.PlaySound("Raid/door_portal_destruction", 2, 0.0f, gameObject);
			// With the collider disabled, the opened door can no longer be hit by clicks or
			// selection.
			collider.enabled = false;

			if (this == RaidManager.Instance.SelectedObject)
			{
				RaidManager.Instance.SelectedObject = null;
			}
			
			StartCoroutine(breachCoroutine());
		}
	}

	void Update()
	{
		// Every check waits until the network state has arrived.
		if (!StateOfRaidObject.Deserialized)
		{
			return;
		}
		if (!firstCheckCompleted)
		{
			firstCheckCompleted = true;
			if (!StateOfRaidObject.HasSomethingToUnfold)
			{
				gameObject.SetActive(false);
				opened = true;
			}
		}
		else  if (!StateOfRaidObject.HasSomethingToUnfold)
		{
			Open();
		}
	}
	
	private IEnumerator breachCoroutine()
	{
		// Emission is switched off and playback sped up 25 times, so the idle particles clear
		// quickly while the break object appears.
		foreach (ParticleSystem ps in idleObject.GetComponentsInChildren<ParticleSystem>())
		{
			ps.enableEmission = false;
			ps.playbackSpeed = 25.0f;
		}
		breakObject.SetActive(true);

		yield return null;
	}
}
