/*
 * Makes this object pulse in scale until its first click, then resets its scale and removes both
 * the pulse and its tween.
 */
using UnityEngine;

[RequireComponent(typeof(TweenScale))]
public class RaidPulser : MonoBehaviour {
	private TweenScale scaler;
	private UIButtonScale buttonScaler;
	
	public void Start() {
		buttonScaler = GetComponent<UIButtonScale>();
		if (buttonScaler != null) {
			// The button's own scaling is turned off while pulsing, so it does not also change the
			// scale.
			buttonScaler.enabled = false;
		}
		
		scaler = GetComponent<TweenScale>();
		
		UIEventListener.Get(gameObject).onClick += OnButtonClick;
		
		scaler.style = UITweener.Style.PingPong;
		scaler.to = new Vector3(1.1f, 1.1f, 1.1f);
		scaler.duration = 0.3f;
		
		scaler.PlayForward();
	}
	
	void OnDisable () {
		if (buttonScaler != null) {
			buttonScaler.enabled = true;
		}
	}
	
	void OnButtonClick(GameObject go) {
		UIEventListener.Get(gameObject).onClick -= OnButtonClick;
		scaler.enabled = false;
		
		// The tween may have stopped partway through a pulse, such as at 1.05, so the scale is set
		// back to 1.
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		// Destroying this component runs OnDisable, which turns the button's own scaling back on.
		Destroy(this);
		Destroy(scaler);
	}
}
