/*
 * Fades and scales a set of ray renderers. Awake adds a tweener that animates the Alpha property
 * from 0 to 0.2 over 2 seconds, and Play restarts it together with every child scale tween.
 */
using UnityEngine;

public class FXGodRays : MonoBehaviour {
    public Renderer[] rays;
    private TweenFloatProperty tAlpha;
    public AnimationCurve tCurve;
    private int colorHash;

    private TweenScale[] tScale;
	
	public float Alpha
	{
		get { return rays.Length > 0 ? rays[0].renderer.material.color.a : 0; }
		set
		{
			// Writes white with the clamped alpha into _TintColor of each ray, so a value of 1.5
			// is stored as 1.
			Vector4 color = Vector4.one;
			color.w = Mathf.Clamp01(value);
			foreach (Renderer ray in rays)
				ray.material.SetVector(colorHash, color);
		}
	}
	
	public void Awake()
	{
		colorHash = Shader.PropertyToID("_TintColor");
		tScale = GetComponentsInChildren<TweenScale>();
		tAlpha = gameObject.AddComponent<TweenFloatProperty>();
		tAlpha.enabled = false;
		// The tweener drives the Alpha property by name on this component.
		tAlpha.component = this;
		tAlpha.PropertyName = "Alpha";
		tAlpha.animationCurve = tCurve;
		tAlpha.from = 0;
		tAlpha.to = .2f;
		tAlpha.duration = 2f;
	}
	
	public void Play()
	{
		FXUtils.RestartTweener(tAlpha);
		
		foreach (TweenScale scaler in tScale)
		{
			FXUtils.RestartTweener(scaler);
		}
	}
}
