using UnityEngine;
using System;
using System.Collections;
using MelroLor;

public class UnfoldingRaidRoom : MonoBehaviour
{
	private const float ISLAND_HEIGHT = 5f;
	
	public RaidRoomComponent RoomComponent
	{
		get
		{
			// The parent's component is looked up once and cached. With no parent the method logs
			// a warning and returns null, and it repeats the lookup on the next call.
			if(null == roomComponent)
			{
				if(null != transform.parent)
				{
					roomComponent = transform.parent.GetComponent<RaidRoomComponent>();
				}
				else
				{
					Debug.LogWarning("probably not a raid room");
				}
			}
			return roomComponent;
		}
	}
	/// <summary>
	/// Raises the room from below ground to its current spot over 2 seconds while it shakes and
	/// dust plays, then calls finishCallback when the tween ends. The start height is the room's Y
	/// scale times ISLAND_HEIGHT below zero, so a room with scale.y 2 starts at y = -10. The
	/// curve's start tangent of 2 and flat end tangent make the rise fast at first and slow near
	/// the end. The lava skirt is searched under the parent, so it also needs a parent, and it gets
	/// the same duration so the two finish together.
	/// </summary>
	public void StartAnimation(Action finishCallback, Vector3 fxShape)
	{
		isShaking = true;
		unfoldingTime = 2f;
		animationFinishedCallback = finishCallback;
		Vector3 startPosition = new Vector3(transform.localPosition.x, -transform.localScale.y * ISLAND_HEIGHT, transform.localPosition.z);
		TweenPosition position = gameObject.AddComponent<TweenPosition>();
		position.from = startPosition;
		position.to = transform.localPosition;
		position.duration = unfoldingTime;
		position.animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f));
		position.SetOnFinished(OnAnimationFinished);
		transform.localPosition = startPosition;
		position.PlayForward();
		StartCoroutine(Shake());
		StartRollingStones(fxShape);
		UnfoldingLavaSkirt lavaSkirt = transform.parent.GetComponentInChildren<UnfoldingLavaSkirt>();
		if(null != lavaSkirt)
		{
			lavaSkirt.StartAnimation(unfoldingTime);
		}
	}

	private void StartRollingStones(Vector3 shape)
	{
		if(null != RaidManager.Instance.UnfoldingPSObject)
		{
			Transform particles = RaidManager.Instance.UnfoldingPSObject.transform;
			// The single shared particle object is reparented under this room, so it moves from
			// whichever room used it last.
			particles.parent = transform;
			// The scale is divided by the room's own scale so the particle area tracks the given
			// shape and not the room's scaling; for example shape.x 50 with scale.x 2 gives 50 / 2
			// * 0.04 = 1.
			particles.localScale = new Vector3(shape.x / transform.localScale.x * 0.04f, 0.1f, shape.z / transform.localScale.z * 0.04f);
			particles.localPosition = Vector3.back;
			particles.GetComponent<ParticleSystem>().Play();
		}
	}

	private IEnumerator Shake()
	{
		const float timeStep = 0.05f;
		// With a 2 second unfold and 0.05 s steps, totalCount is 40, so fading drops from 39/40
		// toward zero over the unfold.
		float totalCount = unfoldingTime / timeStep;
		const float A = 0.4f;
		float count = 0f;
		// The loop stops only when OnAnimationFinished clears isShaking, and it exits at its next
		// step after that.
		while(isShaking)
		{
			count++;
			float fading = (totalCount - count) / totalCount;
			float shake = A * fading * Mathf.Sin(Time.time);
			float x = UnityEngine.Random.Range(-1,1) * shake;
			float y = 0f;
			float z = UnityEngine.Random.Range(-1,1) * shake;
			transform.localPosition += new Vector3(x,y,z);
			yield return new WaitForSeconds(timeStep);
		}
	}
	public void OnAnimationFinished()
	{
		if (null != animationFinishedCallback)
		{
			// The callback runs before shaking stops, so the room may still move once more after
			// the callback returns.
			animationFinishedCallback();
		}
		isShaking = false;
	}
	private Action animationFinishedCallback;
	private bool isShaking = false;
	private float unfoldingTime = 0f;
	private RaidRoomComponent roomComponent = null;
}
