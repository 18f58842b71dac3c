/*
 * Plays a boss death effect. Play enables the ParticlesSelfDestruct component, waits 0.8 seconds
 * before starting the glow, then one more second before showing the wave mesh and restarting its
 * tween. The tween drives tProp, which maps each tweened value through two curves to the wave's
 * tint colour and to its X and Z scale.
 */
using UnityEngine;
using System.Collections;

public class BossDeathWave : MonoBehaviour {
	
	public GameObject wave;
	public ParticleSystem psGlow;
	public ParticlesSelfDestruct selfDestruct;
	public TweenFloatProperty tWave;

	public AnimationCurve sizeOfT;
	public Vector2 sizeRange;
	public AnimationCurve colOfT;
	public Color32 col0, col1;

	private Transform cTransform;
	private MeshRenderer cRenderer;
	private int colHash;
	private Material cMat;

	public void Awake () {
		cTransform = wave.transform;
		cRenderer = wave.GetComponent<MeshRenderer>();
		cMat = cRenderer.material;
		colHash = Shader.PropertyToID("_TintColor");

		// Replaces any tweener assigned in the inspector with the one on this object, and points
		// it at tProp by name.
		tWave = GetComponent<TweenFloatProperty>();
		tWave.component = this;
		tWave.PropertyName = "tProp";
	}

	public float tProp {
		set {
			cMat.SetColor(colHash, Color32.Lerp(col0, col1, colOfT.Evaluate(value)));
			float s = Mathf.Lerp(sizeRange.x, sizeRange.y, sizeOfT.Evaluate(value));
			newScale.x = s;
			newScale.z = s;
			cTransform.localScale = newScale;
		}
	}

	private Vector3 newScale;

	public void Play () {
		selfDestruct.enabled = true;
		StartCoroutine(playCoroutine());
	}

	IEnumerator playCoroutine() {
		yield return new WaitForSeconds(0.8f);
		psGlow.Play();
		yield return new WaitForSeconds(1f);
		wave.SetActive(true);
		FXUtils.RestartTweener(tWave);
	}
}
