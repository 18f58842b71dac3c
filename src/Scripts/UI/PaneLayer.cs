using UnityEngine;

public class PaneLayer : MonoBehaviour {

	public Transform objectToFollow;

	private float startX;
	public float speedMultiplier = 1f;

	// Use this for initialization
	void Start () {
		startX = objectToFollow.localPosition.x;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 newPos = transform.localPosition;
		newPos.x = (objectToFollow.localPosition.x - startX) * speedMultiplier;
		transform.localPosition = newPos;
	}
}
