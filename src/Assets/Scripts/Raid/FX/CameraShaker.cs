/*
 * Nudges the object by a fixed offset in a short tween. Start builds a 0.2-second position
 * tweener, so it must run before PowerStrikeShake, which restarts the tween from the current local
 * position to that position plus powerStrikeShake.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour {
	public Vector3 powerStrikeShake;
	
	public TweenPosition powerStrikeTweener;
	public AnimationCurve powerStrikeCurve;
	
	void Start ()
	{
		powerStrikeTweener = gameObject.AddComponent<TweenPosition>();
		powerStrikeTweener.duration = 0.2f;
		powerStrikeTweener.animationCurve = powerStrikeCurve;
	}
	
	public void PowerStrikeShake()
	{
		powerStrikeTweener.from = gameObject.transform.localPosition;
		powerStrikeTweener.to = gameObject.transform.localPosition + powerStrikeShake;
		powerStrikeTweener.enabled = true; //In case something else is disabling the tweener...
		powerStrikeTweener.ResetToBeginning();
		powerStrikeTweener.PlayForward();
	}
}
