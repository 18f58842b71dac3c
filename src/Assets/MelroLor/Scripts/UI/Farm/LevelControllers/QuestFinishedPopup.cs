/*
 * Present spawns one popup at a time with a sound; its Start plays the child animation, polls each
 * frame until it stops, then clears the shared instance and flag and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class QuestFinishedPopup : MonoBehaviour {
	
	Animation animation;
	public static bool AnimationIsPlaying;
	
	// Use this for initialization	
	public IEnumerator Start() {
		animation = GetComponentInChildren<Animation>();
		animation.Play();
		while(animation.isPlaying){
			yield return null;
		}
		staticInstance = null;
		AnimationIsPlaying = false;
		Destroy(gameObject);
	}
	
	static QuestFinishedPopup staticInstance = null;
	public static QuestFinishedPopup Instantiate() {
		GameObject instance = Instantiate(Resources.Load("Prefabs/UI/QuestFinishedPopup")) as GameObject;
		return instance.GetComponentInChildren<QuestFinishedPopup>();
	}
	
	public static void Present() {
		// Set even when a popup already exists; that popup's Start resets it once its animation
		// ends.
		AnimationIsPlaying = true;
		if(null != staticInstance) {
			return;
		}
		staticInstance = QuestFinishedPopup.Instantiate();
        SoundManager.Instance.PlaySound("Farm/levelup_completed");
	}
}
