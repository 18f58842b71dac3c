/*
 * Animates a set of child trail renderers as a brief streak. Play shows the trails at full alpha,
 * grows their trail time from 0 to 0.6 while a position tween moves the object, and after 0.32
 * seconds shrinks the time back to 0 and fades alpha to 0. Two float tweeners created in Awake
 * drive the trailTime and trailAlpha properties by name. Abort cancels all of this and leaves the
 * trails hidden at the origin.
 */
using UnityEngine;
using System.Collections;

public class SpiralTrails : MonoBehaviour {

	public TrailRenderer[] trails;

	public TweenFloatProperty tTimeTweener;
	public TweenFloatProperty tAlphaTweener;

	public TweenPosition tPos;

	public AnimationCurve alphaCurve;

	private int colHash;

	private float tTimeMax = 0.6f;
	public AnimationCurve tTimeCurve;

	public float trailTime {
		get {
			// Reads only the first trail; the setter gives every trail the same value, so the
			// first stands for all.
			return trails[0].time;
		}

		set {
			foreach (var t in trails) {
				t.time = value;
			}
		}
	}

	public float trailAlpha {
		get {
			return trails[0].material.GetColor(colHash).a;
		}
		set {
			// The colour is taken from the first trail's material, so every trail receives that
			// trail's RGB together with the new alpha.
			Vector4 col = trails[0].material.GetVector(colHash);
			col.w = value;
			foreach (var t in trails) {
				t.material.SetVector(colHash, col);
			}
		}
	}

	void Awake () {
		colHash = Shader.PropertyToID("_TintColor");
		trails = GetComponentsInChildren<TrailRenderer>();

		tTimeTweener = gameObject.AddComponent<TweenFloatProperty>();
		tTimeTweener.enabled = false;
		tTimeTweener.component = this;
		tTimeTweener.PropertyName = "trailTime";
		tTimeTweener.duration = 0.2f;
		tTimeTweener.animationCurve = tTimeCurve;
		tTimeTweener.ignoreTimeScale = false;

		tAlphaTweener = gameObject.AddComponent<TweenFloatProperty>();
		tAlphaTweener.enabled = false;
		tAlphaTweener.component = this;
		tAlphaTweener.PropertyName = "trailAlpha";
		tAlphaTweener.duration = 0.25f;
		tAlphaTweener.animationCurve = tTimeCurve;
		tAlphaTweener.ignoreTimeScale = false;
		tAlphaTweener.animationCurve = alphaCurve;

		tPos = GetComponent<TweenPosition>();
		tPos.enabled = false;
		// When the position tween finishes, reset snaps the object back to its local origin, ready
		// for the next Play.
		tPos.onFinished.Add(new EventDelegate(reset));

		// A trail time of 0 leaves the trails empty until Play grows them.
		trailTime = 0f;

	}

	void reset () {
		transform.localPosition = Vector3.zero;
	}

	public void Play () {
		trailAlpha = 1f;
		trailTime = 0f;

		tTimeTweener.enabled = false;
		tTimeTweener.ResetToBeginning();
		tTimeTweener.delay = 0f;
		tTimeTweener.from = 0f;
		tTimeTweener.to = tTimeMax;
		tTimeTweener.enabled = true;
		tTimeTweener.PlayForward();

		FXUtils.RestartTweener(tPos);

		StartCoroutine(hideTrails(0.32f));
		
	}



	IEnumerator hideTrails (float delay) {

		yield return new WaitForSeconds(delay);

		tTimeTweener.enabled = false;
		tTimeTweener.duration = 0.25f;
		tTimeTweener.ResetToBeginning();
		tTimeTweener.from = tTimeMax;
		tTimeTweener.to = 0f;
		tTimeTweener.enabled = true;
		tTimeTweener.PlayForward();

		tAlphaTweener.enabled = false;
		tAlphaTweener.from = 1f;
		tAlphaTweener.to = 0f;
		tAlphaTweener.ResetToBeginning();
		tAlphaTweener.enabled = true;
		tAlphaTweener.PlayForward();
	}

	public void Abort () {
		// Stopping coroutines first keeps a pending hideTrails from restarting the tweeners after
		// the abort.
		StopAllCoroutines();

		transform.localPosition = Vector3.zero;
		tPos.enabled = false;

		tTimeTweener.enabled = false;
		tAlphaTweener.enabled = false;
		trailTime = 0f;
		trailAlpha = 0f;
		
	}
}
