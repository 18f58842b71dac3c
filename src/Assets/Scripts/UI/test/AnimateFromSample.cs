/*
 * In Awake, copies every UITweener on a sample object onto this object and leaves the copies
 * disabled, so they run only when started.
 */
using UnityEngine;
using System.Reflection;

public class AnimateFromSample : MonoBehaviour {
	public GameObject AnimationSample = null;

	void Awake() {
		if (null == AnimationSample) {
			return;
		}

		UITweener[] tweeners = AnimationSample.GetComponents<UITweener>();

		foreach (UITweener tweener in tweeners) {
			UITweener copy = CopyComponent<UITweener>(tweener, gameObject);
			copy.enabled = false;
		}
	}

	/// <summary>
	/// Adds a component of the original's exact runtime type and copies each public field by
	/// reflection; properties and non-public fields are not copied.
	/// </summary>
	private T CopyComponent<T>(T original, GameObject destination) where T : Component {
		
		System.Type type = original.GetType();
		Component copy = destination.AddComponent(type);
		
		FieldInfo[] fields = type.GetFields();
		foreach (FieldInfo field in fields) {
			field.SetValue(copy, field.GetValue(original));
		}
		
		return copy as T;
	}
}
