/*
 * Bridges a slot object to the room it sits under: it passes slot-opened notifications to the
 * parent room component, if one exists, and plays the opening effects.
 */
using UnityEngine;

public class SlotRaidComponent : MonoBehaviour 
{
	private RaidRoomComponent roomComponent;
	
	[SerializeField]
	private GameObject openFXContainer;
	[SerializeField]
	private ParticleSystem[] psOpeningFx;
	
	private void Awake()
	{
		this.roomComponent = this.GetComponentInParent<RaidRoomComponent>();
	}
	
	public void OnSlotOpened()
	{
		if (null != this.roomComponent)
		{
			this.roomComponent.OnSlotOpened();
		}
	}

	public void RunOpenSlotFX()
	{
		// Plays the Show state only when the container has an Animator.
		Animator animation = this.openFXContainer.GetComponent<Animator>();
		if (animation)
		{
			animation.Play("Show");
		}
		
		foreach (ParticleSystem ps in psOpeningFx)
		{
			ps.Play();
		}
	}
}
