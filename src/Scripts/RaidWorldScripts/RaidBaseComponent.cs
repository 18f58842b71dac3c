/*
 * Networked base class for raid world objects. Each subclass creates its state in Awake, and the
 * instantiation RPC then fills that state from the network message. Setting Visible switches
 * unfolding controllers and colliders on or off, including those on inactive children. Select and
 * Deselect show and hide an optional child overlay.
 */
using Lidgren.Network;
using MelroLor;
using UnityEngine;

public abstract class RaidBaseComponent : NetBehaviour
{
	private AnimatedOverlay animatedOverlay;
	
	protected RaidBaseState raidObjectState;

	public RaidBaseState StateOfRaidObject {get{ return raidObjectState; }}
	
	private bool visible = true;
	

	public bool Visible
	{
		get
		{
			return visible;
		}
		set
		{
			// Passing true includes inactive children, so hidden parts are switched as well.
			foreach(var unfolding in GetComponentsInChildren<UnfoldingVisibilityController>(true))
			{
				unfolding.SetVisibility(value);
			}

			foreach(var collider in GetComponentsInChildren<Collider>(true))
			{
				collider.enabled = value;
			}

			visible = value;
		}
	}
	
	protected abstract RaidBaseState CreateStateOfObject();
	
	protected virtual void Awake()
	{
		raidObjectState = CreateStateOfObject();
		
		animatedOverlay = GetComponentInChildren<AnimatedOverlay>();
		if (null != animatedOverlay)
		{
			// The overlay is set to white and hidden until Select is called.
			animatedOverlay.renderer.material.color = Color.white;
			animatedOverlay.gameObject.SetActive(false);
		}
	}
	
	[PNet.Rpc(0)]
	protected virtual void InstantiationFinished(NetIncomingMessage netIncomingMessage)
	{
		// Network data is applied to the state created in Awake, so Awake must run first.
		raidObjectState.OnDeserialize(netIncomingMessage);
	}
	
	public virtual void Select()
	{
		if (null != animatedOverlay && !animatedOverlay.gameObject.activeSelf)
		{
			animatedOverlay.gameObject.SetActive(true);
		}
	}
	
	public virtual void Deselect()
	{
		if (null != animatedOverlay && animatedOverlay.gameObject.activeSelf)
		{
			animatedOverlay.gameObject.SetActive(false);
		}
	}

	public virtual void PlayUnfoldVisuals(){}
}
